/*
 * Checks the command-line path end to end: Main's console output and exit codes with and without
 * arguments, and the parser's matching rules. Main writes into a captured StringWriter, and
 * finally restores the original writer so later tests still write to the real console.
 */
using System;
using System.IO;
using ManicTime.Client.Win.Migrator.CommandLineParsing;
using Xunit;

namespace ManicTime.Client.Win.Migrator.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void Main_PrintsTheCommandAndItsParameters_OrTheUsageWithoutOne()
        {
            TextWriter console = Console.Out;
            try
            {
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                Assert.Equal(0, Program.Main(new[] { "migrate", "-source_db", "old.db", "-profiler" }));
                // Carriage returns are stripped so the expected text holds whatever newline the
                // platform writes.
                Assert.Equal("migrate\n-source_db old.db\n-profiler\n", output.ToString().Replace("\r", ""));

                output = new StringWriter();
                Console.SetOut(output);
                Assert.Equal(1, Program.Main(new string[0]));
                // Usage follows the order of CommandLineParameters.All and adds <value> to
                // parameters that take one.
                Assert.Equal("Usage: ManicTime.Client.Win.Migrator <command> [parameters]\n"
                    + "  -d <value>\n  -l <value>\n  -t <value>\n  -profiler\n  -password <value>\n  -source_db <value>\n",
                    output.ToString().Replace("\r", ""));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void Parse_MatchesNamesAnyCase_SkipsUnknownAndValuelessLast_KeepsTheFirstOfARepeat()
        {
            // Traced: -SOURCE_DB matches regardless of case and is stored under its declared name,
            // -x is unknown and dropped, the second -d is ignored, and the trailing -password has
            // no value so it is skipped.
            CommandLineParserResult result = CommandLineParser.Parse(
                new[] { "migrate", "-SOURCE_DB", "old.db", "-x", "-d", "data", "-profiler", "-d", "other", "-password" },
                CommandLineParameters.All);

            Assert.Equal("migrate", result.Command);
            Assert.Equal(new[] { "-source_db", "-d", "-profiler" }, result.Parameters.Keys);
            Assert.Equal(new[] { "old.db", "data", string.Empty }, result.Parameters.Values);
        }

        [Fact]
        public void Parse_WithoutArguments_ReturnsNull()
        {
            Assert.Null(CommandLineParser.Parse(new string[0], CommandLineParameters.All));
        }
    }
}
