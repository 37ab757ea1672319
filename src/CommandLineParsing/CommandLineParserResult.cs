/*
 * Immutable holder for one parse: the command token and switch values keyed by each switch's
 * declared name. Switches without a value are stored with an empty string.
 */
using System.Collections.Generic;

namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public class CommandLineParserResult
    {
        private readonly string _command;
        private readonly IReadOnlyDictionary<string, string> _parameters;

        public string Command => _command;

        public IReadOnlyDictionary<string, string> Parameters => _parameters;

        public CommandLineParserResult(string command, IReadOnlyDictionary<string, string> parameters)
        {
            _command = command;
            _parameters = parameters;
        }
    }
}
