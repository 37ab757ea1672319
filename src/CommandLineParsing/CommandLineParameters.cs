/*
 * Declares the fixed set of switches the migrator recognises, each with its token and whether it
 * takes a value. All gathers them so a caller can pass the whole set to CommandLineParser.Parse;
 * -profiler is the only flag here that takes no value.
 */
namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public static class CommandLineParameters
    {
        public static readonly CommandLineParameter DataDir = new CommandLineParameter("-d", hasValue: true);

        public static readonly CommandLineParameter LogsDir = new CommandLineParameter("-l", hasValue: true);

        public static readonly CommandLineParameter TempDir = new CommandLineParameter("-t", hasValue: true);

        public static readonly CommandLineParameter Profiler = new CommandLineParameter("-profiler", hasValue: false);

        public static readonly CommandLineParameter Password = new CommandLineParameter("-password", hasValue: true);

        public static readonly CommandLineParameter SourceDatabaseFile = new CommandLineParameter("-source_db", hasValue: true);

        /// <summary>
        /// Every token here is distinct, so the order of this array does not change parsing.
        /// </summary>
        public static readonly CommandLineParameter[] All = new[]
        {
            DataDir,
            LogsDir,
            TempDir,
            Profiler,
            Password,
            SourceDatabaseFile
        };
    }
}
