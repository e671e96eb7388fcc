using System;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.OracleMD;
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.PostgreSQL;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.Installation;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// The subject of commands that install directly on a database.
    /// </summary>
    [Subject("dbservice", Description = "ice.NET installation on hosted database serices.")]
    public class DBServiceSubject
    {
        /// <summary>
        /// Defines the type of database belonging to a connection string.
        /// </summary>
        public enum DatabaseService
        {
            /// <summary>
            /// Microsoft SQL Server.
            /// </summary>
            SQLServer = 0,

            /// <summary>
            /// Oracle DBMS using managed data access.
            /// </summary>
            OracleMD = 1,

            /// <summary>
            /// Postgres DBMS.
            /// </summary>
            PostgreSQL = 2
        }

        /// <summary>
        /// Extends the abstract base class <cref see="InstallCommandBase"/> and defines
        /// a generic command line argument class for install commands.
        /// </summary>
        public class DBServiceCommandLineArgumentsBase<Args> : InstallCommandBase<Args>.CommandLineArgumentsBase
            where Args : InstallCommandBase<Args>.CommandLineArgumentsBase, new()
        {
            // Defines the argument setting the DatabaseService property
            [Argument(ArgumentType.Required, LongName = "service", ShortName = "s",
                HelpText = "The database service name.")]
            public DatabaseService DatabaseService;

            // Defines the argument setting the DatabaseConnectionString property
            [Argument(ArgumentType.Required, LongName = "connectionstring", ShortName = "cs",
                HelpText = "The connection string.")]
            public string DatabaseConnectionString;
        }

        /// <summary>
        /// Returns the database setup object for a database service.
        /// </summary>
        /// <param name="service">The database service type.</param>
        /// <param name="connectionString">The database connection string.</param>
        /// <returns>The database setup object.</returns>
        private static IDatabaseSetup GetDbSetup(DatabaseService service, string connectionString)
        {
            // Every branch of the switch below either assigns the setup or throws, so the variable
            // is always set before the message handler is attached.
            IDatabaseSetup pSetup;
            switch (service)
            {
                case DatabaseService.SQLServer:
                    pSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Install, connectionString);
                    break;
                case DatabaseService.OracleMD:
                    pSetup = new OracleMDDatabaseSetup(connectionString);
                    break;
                case DatabaseService.PostgreSQL:
                    pSetup = new PostgreSQLDatabaseSetup(connectionString);
                    break;
                default:
                    throw new ApplicationException("Invalid DatabaseService.");
            }

            // The handler is attached before the setup is returned, so progress messages from
            // status checks, creation and upgrades reach the console for every command that goes
            // through this helper.
            pSetup.DisplayMessage += (_, e) => Console.WriteLine(e.Message);

            return pSetup;
        }

        /// <summary>
        /// Returns the repository factory for a database service.
        /// </summary>
        /// <param name="service">The database service type.</param>
        /// <param name="connectionString">The database connection string.</param>
        /// <returns>The database repository factory.</returns>
        private static IDatabaseRepositoryFactory GetRepositoryFactory(DatabaseService service, string connectionString)
        {
            // Keep this switch in step with GetDbSetup and GetDbServiceName; adding an enum value
            // means adding a case to all three, or the new value only fails at run time with
            // "Invalid DatabaseService."
            switch (service)
            {
                case DatabaseService.SQLServer:
                    return RepositoryBuilder.GetRepositoryFactorySql(connectionString);
                case DatabaseService.OracleMD:
                    // Oracle is the only service whose factory takes an extra flag, and it is
                    // passed as false here.
                    return RepositoryBuilder.GetRepositoryFactoryOracle(connectionString, false);
                case DatabaseService.PostgreSQL:
                    return RepositoryBuilder.GetRepositoryFactoryPostgres(connectionString);
                default:
                    throw new ApplicationException("Invalid DatabaseService.");
            }
        }

        /// <summary>
        /// Returns the logical name of a database service.
        /// </summary>
        /// <param name="service">The database service type.</param>
        /// <returns>The database service name.</returns>
        private static string GetDbServiceName(DatabaseService service)
        {
            // These names are what ConfigCommand writes into the config file, so they are kept
            // apart from the enum names even though they read the same; renaming an enum member
            // does not change the config output.
            switch (service)
            {
                case DatabaseService.SQLServer:
                    return "SQLServer";
                case DatabaseService.OracleMD:
                    return "OracleMD";
                case DatabaseService.PostgreSQL:
                    return "PostgreSQL";
                default:
                    throw new ApplicationException("Invalid DatabaseService.");
            }
        }

        /// <summary>
        /// Defines a command for testing the connection to a database service on a host.
        /// </summary>
        [Command("testconnection", Description = "Tests the connection to a database service.")]
        public class TestConnectionCommand : InstallCommandBase<TestConnectionCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the TestConnectionCommand's class.
            /// </summary>
            public TestConnectionCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // Only the server connection is tested; the database and its schema are not
                // checked here.
                IDatabaseSetup pSetup = GetDbSetup(Arguments.DatabaseService, Arguments.DatabaseConnectionString);

                // On failure the error text is printed and the command exits with -1, so scripts
                // can branch on the exit code.
                if (pSetup.TestServerConnection(out string sException))
                {
                    Console.WriteLine("Connecting database service successful.");
                }
                else
                {
                    Console.WriteLine("Connecting database service failed.");
                    Console.WriteLine("Error: " + sException);
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments for the installer.
            /// </summary>
            public class CommandLineArguments : DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
            }
        }

        /// <summary>
        /// Defines a command for installing ice.NET on a database host.
        /// </summary>
        [Command("install", Description = "Installs ice.NET on database specified with a connection string.")]
        public class InstallCommand : InstallCommandBase<InstallCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the InstallCommand's class.
            /// </summary>
            public InstallCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                IDatabaseSetup pSetup = GetDbSetup(Arguments.DatabaseService, Arguments.DatabaseConnectionString);

                // The status decides one of three paths: create when missing, upgrade or skip when
                // the schema exists, or refuse when no upgrade path exists.
                pSetup.GetDatabaseStatus(out bool bExists, out string sSchemaVersion, out bool bIsUpToDate,
                    out bool bCanUpgrade);
                // A newly created database is not upgraded in this run, and the force-upgrade flag
                // is ignored on this path.
                if (!bExists)
                {
                    Console.WriteLine("Creating database...");
                    pSetup.CreateDatabase();
                }
                else if (bIsUpToDate)
                {
                    Console.WriteLine("ice.NET database schema is up-to-date: version [" + sSchemaVersion + "].");
                    // Forcing an upgrade on a current schema reruns the upgrade procedure, which
                    // the option help says reloads stored procedures.
                    if (Arguments.ForceUpgrade)
                    {
                        Console.WriteLine("Force upgrade procedure...");
                        pSetup.UpgradeDatabase();
                    }
                }
                else
                {
                    // When the schema cannot be upgraded the database is left untouched and the
                    // command returns -1 instead of going on.
                    if (!bCanUpgrade)
                    {
                        // The target version printed here always comes from SqlDatabaseSetup,
                        // whichever service was chosen.
                        Console.WriteLine("Database already exists and and has database schema version [" +
                                          sSchemaVersion + "]. It cannot be upgraded to the current database schema version [" +
                                          SqlDatabaseSetup.DatabaseSchemaVersion + "].");
                        return -1;
                    }

                    Console.WriteLine("Upgrading from version [" + sSchemaVersion + "]...");
                    pSetup.UpgradeDatabase();
                }

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments for the installer.
            /// </summary>
            public class CommandLineArguments : DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
                // Defines the argument setting the ForceUpgrade property
                [Argument(ArgumentType.AtMostOnce, LongName = "forceupgrade", ShortName = "fu",
                    HelpText =
                        "Force executing the upgrade procedure even if the version check indicates that database is up to date. Use this to reload stored procedures.")]
                public bool ForceUpgrade;
            }
        }

        /// <summary>
        /// Defines a command that updates a config file with a db service connection string.
        /// </summary>
        [Command("config", Description = "Updates a .config file with a database connection string.")]
        public class ConfigCommand : InstallCommandBase<ConfigCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the ConfigCommand's class.
            /// </summary>
            public ConfigCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // The existence check runs on the path as given, so a relative path is resolved
                // against the current working directory.
                if (!System.IO.File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                // The full path is logged and passed on, so the file that is updated is the one
                // shown to the user.
                var sAbsoluteConfigFile = System.IO.Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + sAbsoluteConfigFile + "]...");

                // The final false is passed through to AdaptConfigFile unchanged for every
                // service.
                ConfigFileUtils.AdaptConfigFile(sAbsoluteConfigFile, GetDbServiceName(Arguments.DatabaseService),
                    Arguments.DatabaseConnectionString, false);

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments for the installer.
            /// </summary>
            public class CommandLineArguments : DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
                // Defines the argument setting the ConfigFile property
                [Argument(ArgumentType.Required, LongName = "filepath", ShortName = "f",
                    HelpText = "Config file path.")]
                public string ConfigFile;
            }
        }

        /// <summary>
        /// Defines a command setting the repository mode on a database installation.
        /// </summary>
        [Command("setmode", Description = "Sets the repository mode on a database  installation.")]
        public class SetModeCommand : InstallCommandBase<SetModeCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the SetModeCommand's class.
            /// </summary>
            public SetModeCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                Console.WriteLine("Setting repository mode to [" + Arguments.Mode + "]...");
                IDatabaseRepositoryFactory pFactory =
                    GetRepositoryFactory(Arguments.DatabaseService, Arguments.DatabaseConnectionString);
                // The mode is written straight through the factory; no repository instance is
                // created for this command.
                pFactory.SetRepositoryMode(Arguments.Mode);
                // The pause gives running caches time to expire, so the new mode is in effect when
                // the command returns; the actual wait is 5.5 seconds.
                Console.WriteLine("Waiting 5 seconds to allow the caches to expire...");
                Thread.Sleep(TimeSpan.FromSeconds(5.5));

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments for the setmode command.
            /// </summary>
            public class CommandLineArguments : DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
                // Defines the argument setting the Mode property
                [Argument(ArgumentType.Required, LongName = "mode", ShortName = "m",
                    HelpText = "The repository mode.")]
                public RepositoryMode Mode;
            }
        }

        /// <summary>
        /// Defines a command resetting the password of a user on a PostgreSQL installation.
        /// </summary>
        [Command("resetpwd", Description = "Resets the password of a user on a PostgreSQL installation.")]
        public class ResetPwdCommand : InstallCommandBase<ResetPwdCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the ResetPwdCommand's class.
            /// </summary>
            public ResetPwdCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                Console.WriteLine("Resetting password of user [" + Arguments.IceUser + "]...");
                IDatabaseRepositoryFactory pFactory =
                    GetRepositoryFactory(Arguments.DatabaseService, Arguments.DatabaseConnectionString);
                // The user lookup and the password change run inside a single transaction, so
                // either both take effect or neither does.
                IDatabaseRepository pRepository = pFactory.CreateRepository();
                pRepository.ExecuteTransaction(() =>
                {
                    IUser pUser = pRepository.GetUserByName(Arguments.IceUser);
                    // With the no-password flag the two-argument overload is called with empty
                    // strings, and any given password is ignored.
                    if (Arguments.NoIcePassword)
                        pUser.SetPassword("", "");
                    else
                        pUser.SetPassword(Arguments.IcePassword);
                });
                Console.WriteLine("Done.");

                return 0;
            }

            /// <summary>
            /// Defines the command line arguments.
            /// </summary>
            public class CommandLineArguments : DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
                // Defines the argument setting the NoIcePassword property
                [Argument(ArgumentType.AtMostOnce, LongName = "noicepassword", ShortName = "nip",
                    HelpText = "Indicates that the ice.NET password is to be removed (defaults to false).")]
                public bool NoIcePassword;

                // Defines the argument setting the IceUser property
                [Argument(ArgumentType.AtMostOnce, LongName = "iceuser", ShortName = "iu",
                    HelpText = "The optional ice.NET user name (defaults to 'Administrator').")]
                public string IceUser = "Administrator";

                // Defines the argument setting the IcePassword property
                [Argument(ArgumentType.AtMostOnce, LongName = "icepassword", ShortName = "ip",
                    HelpText = "The optional ice.NET password (defaults to empty password).")]
                public string IcePassword = "";
            }
        }

        /// <summary>
        /// Defines a command that sets snapshot mode, for Ms SQL Server databases only.
        /// </summary>
        [Command("setsnapshotmssql", Description = "Sets the snapshot isolation mode on MS SQL Server database.")]
        public class SetSnapshotMSSqlCommand : InstallCommandBase<SetSnapshotMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Initializes a new instance of the SetSnapshotMSSqlCommand's class.
            /// </summary>
            public SetSnapshotMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <returns>Zero if the command was executed without errors, otherwise a non-zero value.</returns>
            protected override int DoExecute()
            {
                // This command always builds a SQL Server setup and takes no service argument, so
                // its arguments derive from the plain base rather than
                // DBServiceCommandLineArgumentsBase.
                SqlDatabaseSetup pDbSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Install,
                    Arguments.DatabaseConnectionString);
                // The handler is attached before SetSnapshotMode so that its progress messages are
                // printed.
                pDbSetup.DisplayMessage += (s, e) => Console.WriteLine(e.Message);
                pDbSetup.SetSnapshotMode();
                return 0;
            }

            /// <summary>
            /// Defines the command line arguments for the installer.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                // Defines the argument setting the DatabaseConnectionString property
                [Argument(ArgumentType.Required, LongName = "connectionstring", ShortName = "cs",
                    HelpText = "The connection string.")]
                public string DatabaseConnectionString;
            }
        }
    }
}
