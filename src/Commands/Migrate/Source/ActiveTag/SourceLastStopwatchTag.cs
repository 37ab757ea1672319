/*
 * Keeps the last stopwatch tags and notes.
 */
namespace ManicTime.Client.Win.Migrator.Commands.Migrate.Source.ActiveTag
{
    public class SourceLastStopwatchTag
    {
        public string[] LastTags { get; set; }
        public string LastNotes { get; set; }
    }
}
