/*
 * Describes one recognised command-line switch: the literal token to match, and whether the next
 * argument is consumed as its value.
 */
namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public class CommandLineParameter
    {
        private readonly string _name;
        private readonly bool _hasValue;

        public string Name => _name;

        public bool HasValue => _hasValue;

        public CommandLineParameter(string name, bool hasValue)
        {
            _name = name;
            _hasValue = hasValue;
        }
    }
}
