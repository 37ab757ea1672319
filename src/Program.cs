/*
 * Parses the arguments against the known parameter list and echoes what it understood: the
 * command, then each parameter with its value. Without a parsable command it prints a usage
 * listing and exits with 1.
 */
using System;
using System.Collections.Generic;
using ManicTime.Client.Win.Migrator.CommandLineParsing;

namespace ManicTime.Client.Win.Migrator
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Registered before parsing or printing, so it is in place for any later assembly
            // load.
            AssemblyResolver.RegisterResolver();

            CommandLineParserResult result = CommandLineParser.Parse(args, CommandLineParameters.All);
            if (result == null)
            {
                Console.WriteLine("Usage: ManicTime.Client.Win.Migrator <command> [parameters]");
                foreach (CommandLineParameter parameter in CommandLineParameters.All)
                    Console.WriteLine(parameter.HasValue ? $"  {parameter.Name} <value>" : $"  {parameter.Name}");
                return 1;
            }

            Console.WriteLine(result.Command);
            foreach (KeyValuePair<string, string> parameter in result.Parameters)
                Console.WriteLine(parameter.Value.Length == 0 ? parameter.Key : $"{parameter.Key} {parameter.Value}");
            return 0;
        }
    }
}
