/*
 * Splits raw arguments into a command and a map of switch values. The first argument is the
 * command; later ones are matched case-insensitively against the supplied switches, and unmatched
 * ones are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public class CommandLineParser
    {
        public static CommandLineParserResult Parse(string[] args, params CommandLineParameter[] commandLineParameters)
        {
            // With no arguments there is no command, so null is returned instead of a result.
            if (args.Length < 1)
                return null;

            string command = args[0];
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int argIndex = 1, lastIndex = args.Length - 1; argIndex <= lastIndex; argIndex++)
            {
                string arg = args[argIndex];

                CommandLineParameter parameter = commandLineParameters
                    .FirstOrDefault(x => x.Name.Equals(arg, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                    continue;

                string parameterValue = null;
                if (!parameter.HasValue)
                {
                    parameterValue = string.Empty;
                }
                else if (args.Length > ++argIndex)
                {
                    parameterValue = args[argIndex];
                }

                // A value switch given as the last argument has nothing to take and is dropped.
                if (parameterValue == null)
                    continue;

                // A repeated switch keeps its first value.
                if (parameters.ContainsKey(parameter.Name))
                    continue;

                parameters[parameter.Name] = parameterValue;
            }

            return new CommandLineParserResult(command, parameters);
        }
    }
}
