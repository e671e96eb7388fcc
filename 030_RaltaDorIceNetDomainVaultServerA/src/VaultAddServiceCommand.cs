/*
 * Creates or replaces a stored service connection from command-line options. An existing name is
 * refused unless --forceupdate is set; then a connection of the requested type is built and saved
 * through ConnectionSettings.UpdateConnection. Only database and app-server types are accepted,
 * and the exit code is 0 on success and -1 for any other type.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.Linq;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("addservice", Description = "Adds a ice.NET service connection. ")]
    public class VaultAddServiceCommand : CommandBase<VaultAddServiceCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Required, LongName = "name", ShortName = "n")]
            public string Name;

            [Argument(ArgumentType.Optional, LongName = "databaseconnectionstring", ShortName = "dbc")]
            public string DatabaseConnectionString;

            [Argument(ArgumentType.Optional, LongName = "forceupdate", ShortName = "f")]
            public bool ForceUpdate = false;

            [Argument(ArgumentType.Optional, LongName = "help", ShortName = "h")]
            public bool Help = false;

            [Argument(ArgumentType.Optional, LongName = "connectiontype", ShortName = "c")]
            public ConnectionSettings.ConnectionType ConnectionType = ConnectionSettings.ConnectionType.AppServerService;

            [Argument(ArgumentType.Optional, LongName = "url")]
            public string Url = "";

            [Argument(ArgumentType.Optional, LongName = "databaseservice", ShortName = "dbs")]
            public string DatabaseService = "SQLServer";
        }

        public VaultAddServiceCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            // Names are compared with ordinary string equality, which is case-sensitive, so a name
            // differing only in case counts as new.
            if (ConnectionSettings.Connections.Any(c => ( c.Name == this.Arguments.Name ) ) && !this.Arguments.ForceUpdate)
            {
                throw new ApplicationException("Connection setting already exists. Use the /forceupdate argument to update.");
            }

            ConnectionSettings.Connection c = null;
            // Each connection type keeps only its own fields: database connections take the
            // service kind and connection string, app-server connections take the URL, and options
            // meant for the other type are ignored.
            if (this.Arguments.ConnectionType == ConnectionSettings.ConnectionType.DatabaseService)
            {
                c = new ConnectionSettings.Connection
                    {
                        Name = this.Arguments.Name,
                        ConnectionType = ConnectionSettings.ConnectionType.DatabaseService,
                        DatabaseService = this.Arguments.DatabaseService,
                        DatabaseConnectionString = this.Arguments.DatabaseConnectionString
                    };
            }
            else if (this.Arguments.ConnectionType == ConnectionSettings.ConnectionType.AppServerService)
            {
                c = new ConnectionSettings.Connection
                    {
                        Name = this.Arguments.Name,
                        ConnectionType = ConnectionSettings.ConnectionType.AppServerService,
                        WebServiceUrl = this.Arguments.Url
                    };
            }
            else
            {
                // Any other type, such as WebService, is rejected before anything is saved.
                Console.WriteLine("Only ConnectionTypes Database or RestService supported.");
                return -1;
            }

            // Reached only for the two accepted types, so c is never null here.
            ConnectionSettings.UpdateConnection(c);

            return 0;

        }
    }
}
