/*
 * Prints the configured service connections as a fixed-width table without connecting to any
 * service. The command derives from CommandBase rather than ServiceCommandBase, and its argument
 * class has only a help switch.
 */
using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("services", Description = "Lists available ice.NET service connections. Use the ice.NET Studio to edit the connection settings. ")]
    public class VaultServicesCommand : CommandBase<VaultServicesCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Optional, LongName = "help", ShortName = "h")]
            public bool Help = false;
        }

        #region Lifecycle ---------------------------------------------------------------

        public VaultServicesCommand(string[] args) : base(args)
        { }

        #endregion

        #region Implementation ----------------------------------------------------------

        public override int Execute()
        {
            // Columns are left-aligned at widths 20 and 15; longer values are not cut and push the
            // later columns to the right.
            Console.WriteLine("{0,-20} {1,-15} {2}", "Name", "Connection Type", "Database/URL");
            Console.WriteLine("{0,-20} {1,-15} {2}", "--------------------", "---------------", "----------------------------------------");
            foreach (var c in ConnectionSettings.Connections)
            {
                // The third column shows the database service for Direct connections and the web
                // service URL for every other connection type.
                Console.WriteLine("{0,-20} {1,-15} {2}", c.Name, c.ConnectionType, c.ConnectionType == ConnectionSettings.ConnectionType.Direct ? c.DatabaseService : c.WebServiceUrl);
            }

            return 0;
        }

        #endregion
    }
}
