/*
 * Defines the database commands of the installer, which test connections, install or upgrade the
 * schema, write config files, set the repository mode, reset a user password and migrate data on
 * PostgreSQL, Oracle or SQL Server. Apart from the two migration commands, each command's
 * DoExecute first passes its parsed argument fields by reference to one of three static helpers. A
 * helper either confirms that the plain connection arguments are complete or overwrites them with
 * values read from a decrypted connection string. Only after the helper returns true does the
 * command use those same fields to build a setup object, a repository factory or a config file
 * update. A command returns -1 only after printing a message and returns 0 otherwise, while
 * exceptions from decryption or the database layers are not caught here.
 */
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.OracleOci64.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using RaltaDor.IceNet.Tools.InstallCmd.Database;

using RaltaDor.IceNet.Tools.Installation;
using System.Threading;
using Microsoft.Data.SqlClient;
using Npgsql;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// The database subject.
    /// </summary>
    [Subject("database", Description = "ice.NET database installation.")]
    public class DatabaseSubject
    {
        /// <summary>
        /// Obtains a connection string from an encrypted connection string.
        /// It writes the corresponding error message if there was a problem on the command line.
        /// </summary>
        /// <typeparam name="TCommandLineArguments">The command line argument type.</typeparam>
        /// <param name="encryptedConnectionString">The encrypted connection string.</param>
        /// <param name="server">The postgres server.</param>
        /// <param name="port">The port.</param>
        /// <param name="database">The database.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        internal static bool HandleEncryptedPostgresConnectionString<TCommandLineArguments>(
            string encryptedConnectionString,
            ref string server, ref int port,
            ref string database,
            ref string userName, ref string password)
        {
            // Check args
            if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(database) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                // Reached when at least one of the four plain values is missing. The encrypted
                // string can replace all four, so only its absence is an error. For example,
                // /server and /database without /username and with no /encryptedconnectionstring
                // print the usage text and return false.
                if (string.IsNullOrEmpty(encryptedConnectionString))
                {
                    // Nothing is thrown on this path. The false return value is what makes every
                    // caller's DoExecute return -1 at once, before any connection is attempted.
                    Console.WriteLine("Arguments error: either all of /server, /database, /username and /password or /encryptedconnectionstring must be provided.");
                    Console.WriteLine();
                    Console.WriteLine("Arguments:");
                    Console.WriteLine();
                    // Each caller passes its own nested CommandLineArguments type as
                    // TCommandLineArguments, so the usage printed here belongs to the command that
                    // failed and also lists that command's extra options.
                    Console.WriteLine(Parser.ArgumentsUsage(typeof(TCommandLineArguments)));
                    return false;
                }
            }

            // Get connection string from encrypted string
            if (!string.IsNullOrEmpty(encryptedConnectionString))
            {
                // Once an encrypted string is present it takes precedence over the explicit
                // arguments, even if all four were supplied, because the assignments below
                // overwrite the ref fields without any condition.
                string decryptedConnectionString;
                try
                {
                    // The text is decrypted with the local-machine key store, so only the machine
                    // that produced it can read it. The decrypted bytes are read as UTF-8, as
                    // dpencrypt wrote them.
                    decryptedConnectionString = Encoding.UTF8.GetString(SecurityUtils.DpDecrypt(Convert.FromBase64String(encryptedConnectionString), SecurityUtils.DpKeyStore.LocalMachine));
                }
                catch (Exception e)
                {
                    // Any failure in Base64 decoding, decryption or UTF-8 conversion is caught
                    // here and rethrown as an ApplicationException with the original exception as
                    // its inner exception. This path therefore throws and does not return false.
                    throw new ApplicationException("The encrypted connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", e);
                }
                // Parsing happens outside the try block. If the decrypted text is not a valid
                // Npgsql connection string, the builder's own exception propagates instead of the
                // decryption message above.
                var bdr = new NpgsqlConnectionStringBuilder(decryptedConnectionString);
                server = bdr.Host;
                database = bdr.Database;
                // The port is overwritten as well, so /port has no effect once an encrypted string
                // is used. The value becomes whatever the builder reports for the decrypted text.
                port = bdr.Port;
                userName = bdr.Username;
                password = bdr.Password;
            }

            // True means the ref fields can now build a connection, either from four supplied
            // plain values or from the decrypted string. Values taken from the decrypted string
            // are not checked for emptiness.
            return true;
        }

        /// <summary>
        /// Obtains a connection string from an encrypted connection string.
        /// It writes the corresponding error message if there was a problem on the command line.
        /// </summary>
        /// <typeparam name="TCommandLineArguments">The command line argument type.</typeparam>
        /// <param name="encryptedConnectionString">The encrypted connection string.</param>
        /// <param name="tnsName">The Oracle TNS name.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        internal static bool HandleEncryptedOracleConnectionString<TCommandLineArguments>(
            string encryptedConnectionString,
            ref string tnsName,
            ref string userName, ref string password)
        {
            // Check args
            if (string.IsNullOrEmpty(tnsName) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                // This helper has the same contract as the PostgreSQL one, but the required plain
                // trio is TNS name, user name and password, and there is no port or database name.
                if (string.IsNullOrEmpty(encryptedConnectionString))
                {
                    // The usage text comes from the calling command's argument type, so the help
                    // for the Oracle install command also lists /forceupgrade.
                    Console.WriteLine("Arguments error: either all of /tnsname, /username and /password or /encryptedconnectionstring must be provided.");
                    Console.WriteLine();
                    Console.WriteLine("Arguments:");
                    Console.WriteLine();
                    Console.WriteLine(Parser.ArgumentsUsage(typeof(TCommandLineArguments)));
                    return false;
                }
            }

            // Get connection string from encrypted string
            if (!string.IsNullOrEmpty(encryptedConnectionString))
            {
                // A non-empty encrypted string replaces all three plain values, even when they
                // were all given on the command line.
                string decryptedConnectionString;
                try
                {
                    // Decryption works exactly as in the PostgreSQL helper. Only the parsing of
                    // the resulting text differs.
                    decryptedConnectionString = Encoding.UTF8.GetString(SecurityUtils.DpDecrypt(Convert.FromBase64String(encryptedConnectionString), SecurityUtils.DpKeyStore.LocalMachine));
                }
                catch (Exception e)
                {
                    // Base64, decryption and UTF-8 errors are all rethrown with the same message
                    // and keep the original exception as the inner exception.
                    throw new ApplicationException("The encrypted connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", e);
                }
                // OracleMDConnectionStringParser parses the text for every Oracle command,
                // whatever /oci64driver says. Only the TNS name, user name and password are taken
                // from the result.
                OracleMDConnectionStringParser.OracleMDConnectionStringParameters cs = OracleMDConnectionStringParser.Parse(decryptedConnectionString);
                tnsName = cs.TnsName;
                userName = cs.UserName;
                password = cs.Password;
            }

            // Returns true either with the three plain arguments unchanged or with values parsed
            // from the decrypted string.
            return true;
        }

        /// <summary>
        /// Obtains a connection string from an encrypted connection string.
        /// It writes the corresponding error message if there was a problem on the command line.
        /// </summary>
        /// <typeparam name="TCommandLineArguments">The command line argument type.</typeparam>
        /// <param name="encryptedConnectionString">The encrypted connection string.</param>
        /// <param name="databaseServerName">The SQL server.</param>
        /// <param name="databaseName">The database.</param>
        /// <param name="trustedConnection">The trusted connection.</param>
        /// <param name="databaseUser">The user name.</param>
        /// <param name="databasePassword">The password.</param>
        /// <param name="disableEncryption">Whether to encrypt the communication with the server.</param>
        /// <param name="trustServerCertificate">Whether to trust the server certificate.</param>
        internal static bool HandleEncryptedMssqlConnectionString<TCommandLineArguments>(
            string encryptedConnectionString, 
            ref string databaseServerName, ref string databaseName,
            ref bool trustedConnection, ref string databaseUser, ref string databasePassword,
            ref bool disableEncryption, ref bool trustServerCertificate)
        {
            // Check args
            if (string.IsNullOrEmpty(databaseServerName) || string.IsNullOrEmpty(databaseName))
            {
                // For SQL Server only the server and database are required, because a trusted
                // connection needs no credentials. The user name and password are never checked
                // here, so a missing password with /trusted_connection off passes this test.
                if (string.IsNullOrEmpty(encryptedConnectionString))
                {
                    // Failing the check prints the usage of the calling command's argument type
                    // and returns false, so the caller returns -1.
                    Console.WriteLine("Arguments error: either all of /server and /database or /encryptedconnectionstring must be provided.");
                    Console.WriteLine();
                    Console.WriteLine("Arguments:");
                    Console.WriteLine();
                    Console.WriteLine(Parser.ArgumentsUsage(typeof(TCommandLineArguments)));
                    return false;
                }
            }

            // Get connection string from encrypted string
            if (!string.IsNullOrEmpty(encryptedConnectionString))
            {
                // When an encrypted string is given, every value below comes from it, and server,
                // database, security mode and both TLS flags are overwritten.
                string decryptedConnectionString;
                try
                {
                    decryptedConnectionString = Encoding.UTF8.GetString(SecurityUtils.DpDecrypt(Convert.FromBase64String(encryptedConnectionString), SecurityUtils.DpKeyStore.LocalMachine));
                }
                catch (Exception e)
                {
                    // All failures of Base64, decryption or UTF-8 conversion are rethrown here as
                    // one ApplicationException and are not reported through the return value.
                    throw new ApplicationException("The encrypted connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", e);
                }
                // SqlConnectionStringBuilder accepts the usual keyword aliases, so both Server and
                // Data Source fill DataSource, and both Database and Initial Catalog fill
                // InitialCatalog.
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(decryptedConnectionString);
                databaseServerName = csb.DataSource;
                databaseName = csb.InitialCatalog;
                // The string's IntegratedSecurity replaces /trusted_connection in both directions.
                // For example, Integrated Security=true turns a command-line false into true.
                trustedConnection = csb.IntegratedSecurity;
                // With integrated security the user name and password keep their command-line
                // values rather than being cleared. Every caller then ignores them on the trusted
                // path.
                if (!trustedConnection)
                {
                    databaseUser = csb.UserID;
                    databasePassword = csb.Password;
                }
                // Encrypt is inverted into the disableEncryption flag. For example, Encrypt=true
                // in the string yields disableEncryption false, and /disableencryption is
                // overwritten either way.
                disableEncryption = !(bool)csb.Encrypt;
                // The certificate trust setting is copied unchanged and replaces /trustservercert.
                trustServerCertificate = csb.TrustServerCertificate;
            }

            // True means the server and database are known. Credentials are meaningful only when
            // trustedConnection is false.
            return true;
        }

        /// <summary>
        /// Base class for Postgres CommandLineArguments.
        /// </summary>
        public class PostgresDatabaseCommandLineArgumentsBase<Args> : InstallCommandBase<Args>.CommandLineArgumentsBase where Args : InstallCommandBase<Args>.CommandLineArgumentsBase, new() // Args must be type of sub class
        {
            /// <summary>
            /// Server, database, user name and password are all optional as far as the parser is
            /// concerned. HandleEncryptedPostgresConnectionString enforces completeness later and
            /// accepts either all four or an encrypted string.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "server",
                ShortName = "s", HelpText = "The database server host.")]
            public string Server;

            [Argument(ArgumentType.AtMostOnce, LongName = "database",
                ShortName = "d", HelpText = "Database name.")]
            public string Database;

            [Argument(ArgumentType.AtMostOnce, LongName = "username",
                ShortName = "u", HelpText = "The user name.")]
            public string UserName;

            [Argument(ArgumentType.AtMostOnce, LongName = "password",
                ShortName = "p", HelpText = "The password.")]
            public string Password;

            /// <summary>
            /// When given, this field replaces Server, Database, UserName, Password and Port with
            /// the decrypted values, regardless of what was typed for them.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring",
                ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
            public string EncryptedConnectionString;

            /// <summary>
            /// The default of 5432 survives only when neither /port nor an encrypted string sets
            /// the port.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "port",
                ShortName = "pt", HelpText = "Port. Default is 5432.")]
            public int Port = 5432;
        }

        /// <summary>
        /// Base class for Oracle CommandLineArguments.
        /// </summary>
        public class OracleDatabaseCommandLineArgumentsBase<Args> : InstallCommandBase<Args>.CommandLineArgumentsBase where Args : InstallCommandBase<Args>.CommandLineArgumentsBase, new() // Args must be type of sub class
        {
            /// <summary>
            /// The TNS name, user name and password together form the plain alternative to
            /// /encryptedconnectionstring, and HandleEncryptedOracleConnectionString checks them as
            /// a group.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "tnsname",
                ShortName = "t", HelpText = "Oracle TNS name.")]
            public string TnsName;

            [Argument(ArgumentType.AtMostOnce, LongName = "username",
                ShortName = "u", HelpText = "Oracle schema user name.")]
            public string UserName;

            [Argument(ArgumentType.AtMostOnce, LongName = "password",
                ShortName = "p", HelpText = "Oracle schema user password.")]
            public string Password;

            /// <summary>
            /// The Oracle commands choose the driver from this flag alone. False selects the
            /// OracleMD setup or factory, true selects the OCI 64-bit ones, and the config commands
            /// pass it on to ConfigFileUtils.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "oci64driver",
                ShortName = "oci", HelpText = "Use Oracle ODP.NET OCI 64bit Driver. Default is Oracle ODP.NET Managed Driver.")]
            public bool Oci64Driver = false;

            /// <summary>
            /// A decrypted Oracle string supplies only the TNS name, user name and password. The
            /// driver choice still comes from /oci64driver.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring",
                ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
            public string EncryptedConnectionString;

            [Argument(ArgumentType.AtMostOnce, LongName = "manageddriver",
                ShortName = "md", HelpText = "Use Oracle ODP.NET Managed Driver. This is the default.")]
            public bool ManagedDriver = true;
        }

        /// <summary>
        /// Base class for MSSql CommandLineArguments.
        /// </summary>
        public class MSSqlDatabaseCommandLineArgumentsBase<Args> : InstallCommandBase<Args>.CommandLineArgumentsBase where Args : InstallCommandBase<Args>.CommandLineArgumentsBase, new() // Args must be type of sub class
        {
            /// <summary>
            /// Server and database are the only fields that HandleEncryptedMssqlConnectionString
            /// requires when no encrypted string is given.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "server",
                ShortName = "s", HelpText = "Database server name.")]
            public string Server;

            [Argument(ArgumentType.AtMostOnce, LongName = "database",
                ShortName = "d", HelpText = "Database name.")]
            public string Database;

            /// <summary>
            /// When this flag is true, UserName and Password are not passed on to setup options,
            /// config writers or repository factories. An encrypted string can switch this flag
            /// either way.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "trusted_connection",
                ShortName = "t", HelpText = "Login with trusted connection.")]
            public bool TrustedConnection = false;

            [Argument(ArgumentType.AtMostOnce, LongName = "username",
                ShortName = "u", HelpText = "Database user name.")]
            public string UserName;

            [Argument(ArgumentType.AtMostOnce, LongName = "password",
                ShortName = "p", HelpText = "Database user password.")]
            public string Password;

            /// <summary>
            /// Both TLS flags reach every SQL Server setup, factory and config writer in this
            /// class, and an encrypted connection string overwrites both.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "disableencryption",
                ShortName = "de", HelpText = "Disable encrypted communication.")]
            public bool DisableEncryption;

            [Argument(ArgumentType.AtMostOnce, LongName = "trustservercert",
                ShortName = "tsc", HelpText = "Trust server certificate without validation.")]
            public bool TrustServerCertificate;

            /// <summary>
            /// When set, this field overwrites the server, database, security mode and TLS flags,
            /// but it overwrites credentials only for non-integrated logins.
            /// </summary>
            [Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring",
                ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
            public string EncryptedConnectionString;
        }

        /// <summary>
        /// The test connection postgres command.
        /// </summary>
		[Command("testconnectionpostgres", Description = "Tests the connection to a PostgreSQL database.")]
        public class TestConnectionPostgresCommand : InstallCommandBase<TestConnectionPostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// This empty subclass closes the self-referencing generic, so parsing and usage output
            /// bind to this command's type.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<TestConnectionPostgresCommand.CommandLineArguments>
            {
            }

            public TestConnectionPostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Validates or decrypts the connection arguments and builds a PostgreSQL setup. It
            /// returns 0 when TestServerConnection reports success, and otherwise prints the
            /// reported error and returns -1.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<TestConnectionPostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // GetConnectionString runs after the helper, so it receives decrypted values when
                // an encrypted string was used.
                IDatabaseSetup sqlDatabaseSetup = new PostgreSQLDatabaseSetup(PostgreSQLDatabaseSetup.GetConnectionString(
                   Arguments.Server, Arguments.Port,
                   Arguments.Database,
                   Arguments.UserName, Arguments.Password));

                // The handler is attached before the first setup call, so messages raised during
                // the test reach the console.
                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                string errorMessage;
                // The error text is printed only on failure and comes from the setup object's out
                // parameter.
                if (sqlDatabaseSetup.TestServerConnection(out errorMessage))
                {
                    Console.WriteLine("Connecting PostgreSQL successful.");
                }
                else
                {
                    Console.WriteLine("Connecting PostgreSQL failed.");
                    Console.WriteLine("Error: " + errorMessage);
                    return -1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The install postgres command.
        /// </summary>
		[Command("installpostgres", Description = "Installs ice.NET on PostgreSQL database.")]
        public class InstallPostgresCommand : InstallCommandBase<InstallPostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds /forceupgrade on top of the shared PostgreSQL connection arguments.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<InstallPostgresCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "forceupgrade",
                    ShortName = "fu", HelpText = "Force executing the upgrade procedure even if the version check indicates that database is up to date. Use this to reload stored procedures.")]
                public bool ForceUpgrade;
            }

            public InstallPostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Chooses between create, nothing, forced upgrade, upgrade and refusal, based on the
            /// four status values reported by GetDatabaseStatus.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<InstallPostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                IDatabaseSetup sqlDatabaseSetup = new PostgreSQLDatabaseSetup(PostgreSQLDatabaseSetup.GetConnectionString(
                   Arguments.Server, Arguments.Port,
                   Arguments.Database,
                   Arguments.UserName, Arguments.Password));

                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                // Get database status
                bool databaseExists;
                string databaseSchemaVersion;
                bool databaseSchemaUpToDate;
                bool databaseSchemaUpgradable;
                // All four outputs are read before branching. The up-to-date and upgradable flags
                // matter only once databaseExists is true.
                sqlDatabaseSetup.GetDatabaseStatus(out databaseExists, out databaseSchemaVersion, out databaseSchemaUpToDate, out databaseSchemaUpgradable);

                // With a missing database, the database is created. With an existing, current
                // schema, nothing runs unless /forceupgrade is set. With an outdated but
                // upgradable schema, an upgrade runs. With an outdated schema that cannot be
                // upgraded, both versions are printed and -1 is returned.
                if (!databaseExists)
                {
                    Console.WriteLine("Creating database...");
                    sqlDatabaseSetup.CreateDatabase();
                }                
                else if (databaseSchemaUpToDate)
                {
                    Console.WriteLine("ice.NET database schema is up-to-date: version [" + databaseSchemaVersion + "].");
                    if (Arguments.ForceUpgrade)
                    {
                        Console.WriteLine("Force upgrade procedure...");
                        // Runs the normal upgrade routine against a schema that is already
                        // current.
                        sqlDatabaseSetup.UpgradeDatabase();
                    }
                }
                else
                {
                    if (!databaseSchemaUpgradable)
                    {
                        // The target version shown is the static
                        // SqlDatabaseSetup.DatabaseSchemaVersion, and the Oracle and SQL Server
                        // install commands print the same value.
                        Console.WriteLine("Database [" + Arguments.Database + "] already exists and and has database schema version [" + databaseSchemaVersion + "]. " +
                            "It cannot be upgraded to the current database schema version [" + SqlDatabaseSetup.DatabaseSchemaVersion + "].");
                        return -1;
                    }
                    Console.WriteLine("Upgrading from version [" + databaseSchemaVersion + "]...");
                    sqlDatabaseSetup.UpgradeDatabase();
                }

                return 0;
            }
        }

        /// <summary>
        /// The set configuration postgres Database command.
        /// </summary>
		[Command("configpostgres", Description = "Updates a .config file with an PostgreSQL database connection string.")]
        public class ConfigPostgresCommand : InstallCommandBase<ConfigPostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the target file path, which is required, and the option to store the connection
            /// string encrypted.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<ConfigPostgresCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigPostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Writes the PostgreSQL connection values into an existing config file. A missing file
            /// yields -1 and is never created.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<ConfigPostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                // Path.GetFullPath resolves a relative path against the current working directory,
                // and the resolved path is both printed and handed to the writer.
                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                // The values passed here are plain text, already decrypted if they came from
                // /encryptedconnectionstring. The Encrypted flag decides how
                // AdaptConfigFilePostgres stores them.
                ConfigFileUtils.AdaptConfigFilePostgres(configFile,
                    Arguments.Server, Arguments.Port, Arguments.Database, Arguments.UserName, Arguments.Password, 
                    Arguments.Encrypted);

                return 0;
            }
        }

        /// <summary>
        /// The set repository mode command.
        /// </summary>
		[Command("setmodepostgres", Description = "Sets the repository mode on a PostgreSQL installation.")]
        public class SetModePostgresCommand : InstallCommandBase<SetModePostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// /mode is required, so the parser rejects the command without it before DoExecute
            /// runs.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<SetModePostgresCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "mode",
                    ShortName = "m", HelpText = "The repository mode.")]
                public RepositoryMode Mode;
            }

            public SetModePostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection, builds a PostgreSQL repository factory and stores the
            /// requested repository mode through it.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<SetModePostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Setting repository mode to [" + Arguments.Mode.ToString() + "]...");

                // The factory receives the same five values the helper validated or decrypted,
                // port included.
                var factory = RepositoryBuilder.GetRepositoryFactoryPostgres(
                    Arguments.Server, Arguments.Port,
                    Arguments.Database,
                    Arguments.UserName, Arguments.Password);

                // The mode is written through the factory directly, with no repository instance or
                // transaction created here.
                factory.SetRepositoryMode(Arguments.Mode);

                // Allow the cache to expire
                Console.WriteLine("Waiting 5 seconds to allow the caches to expire...");
                // Blocks the thread for 5500 ms before the command returns 0.
                Thread.Sleep(TimeSpan.FromSeconds(5.5));

                return 0;
            }
        }

        /// <summary>
        /// The reset password command.
        /// </summary>
		[Command("resetpwdpostgres", Description = "Resets the password of a user on a PostgreSQL installation.")]
        public class ResetPwdPostgresCommand : InstallCommandBase<ResetPwdPostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the target user name, which defaults to Administrator, and two mutually
            /// relevant password options.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<ResetPwdPostgresCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "noicepassword",
                    ShortName = "nip", HelpText = "Indicates that the ice.NET password is to be removed (defaults to false).")]
                public bool NoIcePassword;

                /// <summary>
                /// The default applies whenever /iceuser is omitted, so a bare call resets the
                /// Administrator account.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "iceuser",
                    ShortName = "iu", HelpText = "The optional ice.NET user name (defaults to 'Administrator').")]
                public string IceUser = "Administrator";

                /// <summary>
                /// The default is an empty string, so without /icepassword the one-argument
                /// SetPassword receives an empty password.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "icepassword",
                    ShortName = "ip", HelpText = "The optional ice.NET password (defaults to empty password).")]
                public string IcePassword = "";
            }

            public ResetPwdPostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection and resets one user's password inside a single
            /// ExecuteTransaction call on a new repository.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<ResetPwdPostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Resetting password of user [" + Arguments.IceUser + "]...");

                var factory = RepositoryBuilder.GetRepositoryFactoryPostgres(
                    Arguments.Server, Arguments.Port,
                    Arguments.Database,
                    Arguments.UserName, Arguments.Password);

                // A fresh repository is created from the factory for this one operation.
                IDatabaseRepository repository = factory.CreateRepository();
                repository.ExecuteTransaction(delegate()
                {
                    // The lookup and the password change run inside the same delegate, so both
                    // happen under ExecuteTransaction.
                    IUser user = repository.GetUserByName(Arguments.IceUser);
                    // /noicepassword takes precedence over /icepassword. With it set, the
                    // two-argument overload receives two empty strings, and otherwise the
                    // one-argument overload receives IcePassword, which may be empty.
                    if (Arguments.NoIcePassword)
                        user.SetPassword("", "");
                    else
                        user.SetPassword(Arguments.IcePassword);
                });

                Console.WriteLine("Done.");

                return 0;
            }
        }

        /// <summary>
        /// The set configuration postgres Database command.
        /// </summary>
		[Command("configinstallerpostgres", Description = "Updates an 'iceinstall.exe.config' file with PostgreSQL database connection settings.")]
        public class ConfigInstallerPostgresCommand : InstallCommandBase<ConfigInstallerPostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// Uses the same arguments as the plain PostgreSQL config command, but the result goes
            /// to a different writer.
            /// </summary>
            public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase<ConfigInstallerPostgresCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string and set the 'encrypt' XML attribute in the 'iceinstall.exe.config' file. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigInstallerPostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Writes the PostgreSQL values through AdaptInstallerConfigFilePostgres instead of
            /// AdaptConfigFilePostgres. The validation and the missing-file check are the same as
            /// in the plain config command.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedPostgresConnectionString<ConfigInstallerPostgresCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port,
                    ref Arguments.Database,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                // The port is passed explicitly, so a port decrypted from the connection string
                // also reaches the file.
                ConfigFileUtils.AdaptInstallerConfigFilePostgres(configFile,
                    Arguments.Server, Arguments.Port, Arguments.Database, Arguments.UserName, Arguments.Password,
                    Arguments.Encrypted);

                return 0;
            }
        }

        /// <summary>
        /// The test connection oracle command.
        /// </summary>
		[Command("testconnectionoracle", Description = "Tests the connection to an Oracle database.")]
        public class TestConnectionOracleCommand : InstallCommandBase<TestConnectionOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// This empty subclass binds the shared Oracle arguments to this command for parsing
            /// and usage output.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<TestConnectionOracleCommand.CommandLineArguments>
            {
            }

            public TestConnectionOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the Oracle connection values, builds a setup object for the chosen driver
            /// and reports the connection test result as 0 or -1.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<TestConnectionOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform connection test
                IDatabaseSetup sqlDatabaseSetup;
                // Only Oci64Driver decides the setup type. Each setup class builds its own
                // connection string from the same TNS name, user name and password.
                if (!Arguments.Oci64Driver)
                {
                    sqlDatabaseSetup = new OracleMDDatabaseSetup(OracleMDDatabaseSetup.GetConnectionString(
                       Arguments.TnsName,
                       Arguments.UserName, Arguments.Password));
                }
                else
                {
                    sqlDatabaseSetup = new OracleOci64DatabaseSetup(OracleOci64DatabaseSetup.GetConnectionString(
                       Arguments.TnsName,
                       Arguments.UserName, Arguments.Password));
                }

                // The handler is attached before the test so that messages from either setup type
                // are printed.
                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                string errorMessage;
                if (sqlDatabaseSetup.TestServerConnection(out errorMessage))
                {
                    Console.WriteLine("Connecting Oracle successful.");
                }
                else
                {
                    Console.WriteLine("Connecting Oracle failed.");
                    Console.WriteLine("Error: " + errorMessage);
                    return -1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The install oracle command.
        /// </summary>
		[Command("installoracle", Description = "Installs ice.NET on Oracle database.")]
        public class InstallOracleCommand : InstallCommandBase<InstallOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds /forceupgrade to the shared Oracle arguments.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<InstallOracleCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "forceupgrade",
                    ShortName = "fu", HelpText = "Force executing the upgrade procedure even if the version check indicates that database is up to date. Use this to reload stored procedures.")]
                public bool ForceUpgrade;
            }

            public InstallOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Applies the same create, upgrade or refuse decision as the PostgreSQL install, using
            /// an Oracle setup for the chosen driver.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<InstallOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                IDatabaseSetup sqlDatabaseSetup;
                // Both branches assign sqlDatabaseSetup, so the status query below always has a
                // setup object.
                if (!Arguments.Oci64Driver)
                {
                    sqlDatabaseSetup = new OracleMDDatabaseSetup(OracleMDDatabaseSetup.GetConnectionString(
                       Arguments.TnsName,
                       Arguments.UserName, Arguments.Password));
                }
                else
                {
                    sqlDatabaseSetup = new OracleOci64DatabaseSetup(OracleOci64DatabaseSetup.GetConnectionString(
                       Arguments.TnsName,
                       Arguments.UserName, Arguments.Password));
                }

                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                // Get database status
                bool databaseExists;
                string databaseSchemaVersion;
                bool databaseSchemaUpToDate;
                bool databaseSchemaUpgradable;
                // The four status values are queried once, and the branches below rely only on
                // them.
                sqlDatabaseSetup.GetDatabaseStatus(out databaseExists, out databaseSchemaVersion, out databaseSchemaUpToDate, out databaseSchemaUpgradable);

                if (!databaseExists)
                {
                    Console.WriteLine("Creating database...");
                    sqlDatabaseSetup.CreateDatabase();
                }                
                else if (databaseSchemaUpToDate)
                {
                    Console.WriteLine("ice.NET database schema is up-to-date: version [" + databaseSchemaVersion + "].");
                    if (Arguments.ForceUpgrade)
                    {
                        Console.WriteLine("Force upgrade procedure...");
                        sqlDatabaseSetup.UpgradeDatabase();
                    }
                }
                else
                {
                    if (!databaseSchemaUpgradable)
                    {
                        // Oracle has no separate database name here, so the message identifies the
                        // schema as user@TNS name.
                        Console.WriteLine("Database [" + Arguments.UserName + "@" + Arguments.TnsName + "] already exists and and has database schema version [" + databaseSchemaVersion + "]. " +
                            "It cannot be upgraded to the current database schema version [" + SqlDatabaseSetup.DatabaseSchemaVersion + "].");
                        return -1;
                    }
                    Console.WriteLine("Upgrading from version [" + databaseSchemaVersion + "]...");
                    sqlDatabaseSetup.UpgradeDatabase();
                }

                return 0;
            }
        }

        /// <summary>
        /// The set configuration oracle Database command.
        /// </summary>
		[Command("configoracle", Description = "Updates a .config file with an Oracle database connection string.")]
        public class ConfigOracleCommand : InstallCommandBase<ConfigOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the required file path and the /encrypted option to the shared Oracle
            /// arguments.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<ConfigOracleCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Writes the Oracle connection values into an existing config file and returns -1 if
            /// the file does not exist.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<ConfigOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                // The driver flag is passed along with the values, so the written configuration
                // follows /oci64driver.
                ConfigFileUtils.AdaptConfigFileOracle(configFile,
                    Arguments.TnsName, Arguments.UserName, Arguments.Password, 
                    Arguments.Encrypted, Arguments.Oci64Driver);

                return 0;
            }
        }

        /// <summary>
        /// The set repository mode command.
        /// </summary>
		[Command("setmodeoracle", Description = "Sets the repository mode on an Oracle installation.")]
        public class SetModeOracleCommand : InstallCommandBase<SetModeOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// The repository mode is required and is parsed as a RepositoryMode value.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<SetModeOracleCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "mode",
                    ShortName = "m", HelpText = "The repository mode.")]
                public RepositoryMode Mode;
            }

            public SetModeOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the Oracle connection, stores the mode through a factory for the chosen
            /// driver, and waits before returning 0.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<SetModeOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Setting repository mode to [" + Arguments.Mode.ToString() + "]...");

                // Unlike the setup commands, the driver choice is passed to the factory builder as
                // a parameter rather than selecting a class here.
                var factory = RepositoryBuilder.GetRepositoryFactoryOracle(
                    Arguments.TnsName,
                    Arguments.UserName, Arguments.Password,
                    Arguments.Oci64Driver);

                factory.SetRepositoryMode(Arguments.Mode);

                // Allow the cache to expire
                Console.WriteLine("Waiting 5 seconds to allow the caches to expire...");
                // Waits 5500 ms after the mode is written and before the command returns 0.
                Thread.Sleep(TimeSpan.FromSeconds(5.5));

                return 0;
            }
        }

        /// <summary>
        /// The reset password command.
        /// </summary>
		[Command("resetpwdoracle", Description = "Resets the password of a user on an Oracle installation.")]
        public class ResetPwdOracleCommand : InstallCommandBase<ResetPwdOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// Uses the same user and password options as the PostgreSQL reset command, on top of
            /// the Oracle connection arguments.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<ResetPwdOracleCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "noicepassword",
                    ShortName = "nip", HelpText = "Indicates that the ice.NET password is to be removed (defaults to false).")]
                public bool NoIcePassword;

                [Argument(ArgumentType.AtMostOnce, LongName = "iceuser",
                    ShortName = "iu", HelpText = "The optional ice.NET user name (defaults to 'Administrator').")]
                public string IceUser = "Administrator";

                [Argument(ArgumentType.AtMostOnce, LongName = "icepassword",
                    ShortName = "ip", HelpText = "The optional ice.NET password (defaults to empty password).")]
                public string IcePassword = "";
            }

            public ResetPwdOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the Oracle connection, builds a factory for the chosen driver, and runs the
            /// lookup and password change through ExecuteTransaction.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<ResetPwdOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Resetting password of user [" + Arguments.IceUser + "]...");

                var factory = RepositoryBuilder.GetRepositoryFactoryOracle(
                    Arguments.TnsName,
                    Arguments.UserName, Arguments.Password,
                    Arguments.Oci64Driver);

                IDatabaseRepository repository = factory.CreateRepository();
                // Inside the delegate, /noicepassword selects the two-argument SetPassword with
                // empty strings, and otherwise IcePassword goes to the one-argument overload.
                repository.ExecuteTransaction(delegate()
                {
                    IUser user = repository.GetUserByName(Arguments.IceUser);
                    if (Arguments.NoIcePassword)
                        user.SetPassword("", "");
                    else
                        user.SetPassword(Arguments.IcePassword);
                });

                Console.WriteLine("Done.");

                return 0;
            }
        }

        /// <summary>
        /// The set configuration oracle Database command.
        /// </summary>
		[Command("configinstalleroracle", Description = "Updates an 'iceinstall.exe.config' file with Oracle database connection settings.")]
        public class ConfigInstallerOracleCommand : InstallCommandBase<ConfigInstallerOracleCommand.CommandLineArguments>
        {
            /// <summary>
            /// Uses the same arguments as the Oracle config command, but the result goes to the
            /// installer config writer.
            /// </summary>
            public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase<ConfigInstallerOracleCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string and set the 'encrypt' XML attribute in the 'iceinstall.exe.config' file. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigInstallerOracleCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Validates the arguments and checks that the file exists, then delegates to
            /// AdaptInstallerConfigFileOracle with the driver flag.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedOracleConnectionString<ConfigInstallerOracleCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName,
                    ref Arguments.UserName, ref Arguments.Password
                    ))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                ConfigFileUtils.AdaptInstallerConfigFileOracle(configFile,
                    Arguments.TnsName, Arguments.UserName, Arguments.Password, 
                    Arguments.Encrypted, Arguments.Oci64Driver);

                return 0;
            }
        }

        /// <summary>
        /// The test connection mssql command.
        /// </summary>
		[Command("testconnectionmssql", Description = "Tests the connection to an MS SQL Server database.")]
        public class TestConnectionMSSqlCommand : InstallCommandBase<TestConnectionMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// This empty subclass binds the shared SQL Server arguments to the connection test
            /// command.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<TestConnectionMSSqlCommand.CommandLineArguments>
            {
            }

            public TestConnectionMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Tests a SQL Server connection using a local database name in place of /database,
            /// then reports success with 0 or failure with -1.
            /// </summary>
            protected override int DoExecute()
            {
                // The test always starts from tempdb, and only an encrypted connection string
                // replaces it with its Initial Catalog. Because this name is non-empty, the
                // helper's check depends only on /server when no encrypted string is given.
                string databaseName = "tempdb";

                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<TestConnectionMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref databaseName,
                    ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password,
                    ref Arguments.DisableEncryption, ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // The options start as a trusted connection and are switched to a SQL login below
                // only when TrustedConnection is false.
                var setupOptions = new SqlDatabaseSetupOptions() {
                    DatabaseServer = Arguments.Server,
                    DatabaseName = databaseName,
                    UseTrustedConnection = true,
                    DisableEncryption = Arguments.DisableEncryption,
                    TrustServerCertificate = Arguments.TrustServerCertificate
                };
                // This order keeps credentials out of the options for trusted connections, even if
                // /username or /password were given.
                if (!Arguments.TrustedConnection)
                {
                    setupOptions.UseTrustedConnection = false;
                    setupOptions.UserName = Arguments.UserName;
                    setupOptions.Password = Arguments.Password;
                }
                // The test uses Install mode, the same mode the install command uses for its main
                // setup object.
                var sqlDatabaseSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Install, setupOptions);

                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                string errorMessage;
                if (sqlDatabaseSetup.TestServerConnection(out errorMessage))
                {
                    Console.WriteLine("Connecting MSSQL successful.");
                }
                else
                {
                    Console.WriteLine("Connecting MSSQL failed.");
                    Console.WriteLine("Error: " + errorMessage);
                    return -1;
                }

                return 0;
            }
        }

        /// <summary>
        /// The install mssql command.
        /// </summary>
		[Command("installmssql", Description = "Installs ice.NET on MS SQL Server database.")]
        public class InstallMSSqlCommand : InstallCommandBase<InstallMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the placement, sizing, isolation, extra access and force-upgrade options that
            /// the install command applies when it creates the database.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<InstallMSSqlCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "dbdirectory",
                    ShortName = "dir", HelpText = "Database directory (optional). Only used if the database is created.")]
                public string DbDirectory;

                [Argument(ArgumentType.AtMostOnce, LongName = "logdirectory",
                    ShortName = "ldir", HelpText = "Log file directory (optional). Defaults to /dbdirectory. Only used if the database is created.")]
                public string LogDirectory;

                /// <summary>
                /// A value of 0 counts as unset. Setting this, /initlogsize or /dbdirectory
                /// requires both initial sizes to be positive.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "initdbsize",
                    ShortName = "ids", HelpText = "Initial database size [MB] (optional). Only used if the database is created.")]
                public int InitDbSize;

                /// <summary>
                /// When this is 0 or negative, the growth size falls back to /initdbsize. For
                /// example, /initdbsize=500 alone gives a growth size of 500.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "dbgrowthsize",
                    ShortName = "dgs", HelpText = "Database growth size [MB] (optional). Defaults to /initdbsize. Only used if the database is created.")]
                public int DbGrowthSize;

                [Argument(ArgumentType.AtMostOnce, LongName = "initlogsize",
                    ShortName = "ils", HelpText = "Initial database log size [MB] (optional). Only used if the database is created.")]
                public int InitLogSize;

                /// <summary>
                /// Falls back to /initlogsize in the same way when it is not positive.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "loggrowthsize",
                    ShortName = "lgs", HelpText = "Database log growth size [MB] (optional). Defaults to /initlogsize. Only used if the database is created.")]
                public int LogGrowthSize;

                [Argument(ArgumentType.AtMostOnce, LongName = "snapshot",
                    ShortName = "snp", HelpText = "Sets the snapshot isolation mode instead of the read committed isolation mode.")]
                public bool SnapshotIsolation;

                /// <summary>
                /// Each entry becomes one SqlDatabaseLogin in DoExecute, by keyword or by
                /// comma-separated login and password.
                /// </summary>
                [Argument(ArgumentType.MultipleUnique, LongName = "access",
                    ShortName = "a", HelpText = "Access to database for additional user/group (optional, multiple). Predefined values: \"LocalUsers\" and \"LocalAspNet\". Format for Windows users: \"<Domain>\\<Windows login>\". Format for SQL logins: \"<SQL login>,<password>\". Only used if the database is created.")]
                public string[] Access;

                [Argument(ArgumentType.AtMostOnce, LongName = "forceupgrade",
                    ShortName = "fu", HelpText = "Force executing the upgrade procedure even if the version check indicates that database is up to date. Use this to reload stored procedures.")]
                public bool ForceUpgrade;
            }

            public InstallMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection, prepares logins and creation settings, and then creates,
            /// upgrades or leaves the database depending on whether it exists and which schema
            /// version it has.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<InstallMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform installation

                var sqlDatabaseSetupOptions = new SqlDatabaseSetupOptions()
                {
                    DatabaseServer = Arguments.Server,
                    DatabaseName = Arguments.Database,
                    UseTrustedConnection = true,
                    DisableEncryption = Arguments.DisableEncryption,
                    TrustServerCertificate = Arguments.TrustServerCertificate
                };
                // Credentials are copied into the options only for non-trusted logins, and the
                // options object is then shared by both setup instances below.
                if (!Arguments.TrustedConnection)
                {
                    sqlDatabaseSetupOptions.UseTrustedConnection = false;
                    sqlDatabaseSetupOptions.UserName = Arguments.UserName;
                    sqlDatabaseSetupOptions.Password = Arguments.Password;
                }
                // InitialSettings and the DisplayMessage handler are set on this Install-mode
                // instance only.
                var sqlDatabaseSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Install, sqlDatabaseSetupOptions);

                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                // Create logins
                List<SqlDatabaseLogin> logins = CollectionUtils.Convert(Arguments.Access, new List<SqlDatabaseLogin>(),
                    delegate(string login)
                    {
                        // The keyword LocalAspNet becomes a Windows-user login for the account
                        // returned by WebServerUtils.GetWebApplicationAccount, with ASPNET as its
                        // last argument.
                        if (login == "LocalAspNet")
                        {
                            return new SqlDatabaseLogin(SqlDatabaseLoginKind.WinUser, WebServerUtils.GetWebApplicationAccount(), null, "ASPNET");
                        }
                        // The keyword LocalUsers becomes a Windows-user login for the account
                        // returned by WindowsUtils.GetUsersGroupAccount, with ICERCUSER as its
                        // last argument.
                        if (login == "LocalUsers")
                        {
                            return new SqlDatabaseLogin(SqlDatabaseLoginKind.WinUser, WindowsUtils.GetUsersGroupAccount(), null, "ICERCUSER");
                        }
                        // Any other entry is split on commas. For example, a domain account entry
                        // gives one token, sqluser,secret gives two, and a,b,c gives three and
                        // fails.
                        var tokens = login.Split(',');
                        // A single token uses the one-argument constructor, and two tokens pass
                        // the login and password separately.
                        if (tokens.Length == 1)
                            return new SqlDatabaseLogin(tokens[0]);
                        if (tokens.Length == 2)
                            return new SqlDatabaseLogin(tokens[0], tokens[1]);
                        // More than two tokens throw an ApplicationException, which leaves
                        // DoExecute as an exception rather than -1.
                        throw new ApplicationException("Wrong database login format for additional access.");
                    });

                // Pass custom settings to setup instance
                if (!string.IsNullOrEmpty(Arguments.DbDirectory) ||
                    Arguments.InitDbSize > 0 || Arguments.InitLogSize > 0)
                {
                    // If any of the three triggers is set, both initial sizes must be positive.
                    // For example, /dbdirectory alone, or /initdbsize=500 without /initlogsize,
                    // prints this message and returns -1. Growth sizes and /logdirectory given
                    // without any trigger are not applied.
                    if (Arguments.InitDbSize <= 0 || Arguments.InitLogSize <= 0)
                    {
                        Console.WriteLine("If one of the arguments [dbdirectory, initdbsize, initlogsize] is set, all off [initdbsize, initlogsize] must be set.");
                        return -1;
                    }

                    // DbDirectory may be null or empty here when only the sizes triggered this
                    // block.
                    sqlDatabaseSetup.InitialSettings.DatabaseDirectory = Arguments.DbDirectory;
                    sqlDatabaseSetup.InitialSettings.InitialDatabaseSize = Arguments.InitDbSize;
                    // A worked example: /initdbsize=500 with no /dbgrowthsize gives a growth size
                    // of 500, while /dbgrowthsize=100 gives 100.
                    sqlDatabaseSetup.InitialSettings.DatabaseGrowthSize = Arguments.DbGrowthSize > 0 ? Arguments.DbGrowthSize : Arguments.InitDbSize;
                    // The log directory falls back to the database directory, which may itself be
                    // empty.
                    sqlDatabaseSetup.InitialSettings.LogFileDirectory = !string.IsNullOrEmpty(Arguments.LogDirectory) ? Arguments.LogDirectory : Arguments.DbDirectory;
                    sqlDatabaseSetup.InitialSettings.InitialLogSize = Arguments.InitLogSize;
                    sqlDatabaseSetup.InitialSettings.LogGrowthSize = Arguments.LogGrowthSize > 0 ? Arguments.LogGrowthSize : Arguments.InitLogSize;
                }

                // Apply snapshot option
                if (Arguments.SnapshotIsolation)
                {
                    // The flag is only switched on here and is never switched off, so the default
                    // of InitialSettings applies when /snapshot is absent.
                    sqlDatabaseSetup.InitialSettings.SnapshotIsolation = true;
                }

                // Checks whether the named database exists on the server before asking for the
                // schema status inside it.
                if (sqlDatabaseSetup.ExistsDatabase(Arguments.Database))
                {
                    // Get database status
                    bool databaseExists;
                    string databaseSchemaVersion;
                    bool databaseSchemaUpToDate;
                    bool databaseSchemaUpgradable;
                    // Inside an existing database, databaseExists reports whether the database
                    // structure itself is present.
                    sqlDatabaseSetup.GetDatabaseStatus(out databaseExists, out databaseSchemaVersion, out databaseSchemaUpToDate, out databaseSchemaUpgradable);

                    // An existing but empty database gets its structure from a separate
                    // Create-mode setup that shares the same options and the login list.
                    if (!databaseExists)
                    {
                        // Database structure does not exist.
                        var setup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Create, sqlDatabaseSetupOptions);
                        setup.CreateDatabase(logins);
                    }
                    else
                    {
                        // With a current schema, the upgrade runs only when /forceupgrade is set.
                        // With an outdated schema, it runs if the schema is upgradable and
                        // otherwise the command returns -1.
                        if (databaseSchemaUpToDate)
                        {
                            Console.WriteLine("ice.NET database schema is up-to-date: version [" + databaseSchemaVersion + "].");
                            if (Arguments.ForceUpgrade)
                            {
                                Console.WriteLine("Force upgrade procedure...");
                                sqlDatabaseSetup.UpgradeDatabase();
                            }
                        }
                        else
                        {
                            if (!databaseSchemaUpgradable)
                            {
                                // The message shows the found version next to the static target
                                // version before refusing with -1.
                                Console.WriteLine("Database [" + Arguments.Database + "] already exists and and has database schema version [" + databaseSchemaVersion + "]. " +
                                    "It cannot be upgraded to the current database schema version [" + SqlDatabaseSetup.DatabaseSchemaVersion + "].");
                                return -1;
                            }
                            Console.WriteLine("Upgrading from version [" + databaseSchemaVersion + "]...");
                            // The upgrade runs on the Install-mode instance, so its progress
                            // messages reach the console.
                            sqlDatabaseSetup.UpgradeDatabase();
                        }
                    }
                }
                else
                {
                    // Database does not exist.
                    sqlDatabaseSetup.CreateDatabase(logins);
                }

                return 0;
            }
        }

        /// <summary>
        /// The enable snapshot mode command.
        /// </summary>
		[Command("setsnapshotmssql", Description = "Sets the snapshot isolation mode on MS SQL Server database.")]
        public class SetSnapshotMSSqlCommand : InstallCommandBase<SetSnapshotMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// This empty subclass binds the shared SQL Server arguments to the snapshot command.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<SetSnapshotMSSqlCommand.CommandLineArguments>
            {
            }

            public SetSnapshotMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection, builds an Install-mode setup and calls SetSnapshotMode on
            /// the database named by /database or by the encrypted string.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<SetSnapshotMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform action
                var sqlDatabaseSetupOptions = new SqlDatabaseSetupOptions()
                {
                    DatabaseServer = Arguments.Server,
                    DatabaseName = Arguments.Database,
                    UseTrustedConnection = true,
                    DisableEncryption = Arguments.DisableEncryption,
                    TrustServerCertificate = Arguments.TrustServerCertificate
                };
                if (!Arguments.TrustedConnection)
                {
                    sqlDatabaseSetupOptions.UseTrustedConnection = false;
                    sqlDatabaseSetupOptions.UserName = Arguments.UserName;
                    sqlDatabaseSetupOptions.Password = Arguments.Password;
                }
                // Credentials are set on the options only for non-trusted logins, exactly as in
                // the install command.
                var sqlDatabaseSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.Install, sqlDatabaseSetupOptions);

                sqlDatabaseSetup.DisplayMessage += (s, e) => { Console.WriteLine(e.Message); };

                // This call returns nothing to check, so the command returns 0 unless it throws.
                sqlDatabaseSetup.SetSnapshotMode();

                return 0;
            }
        }

        /// <summary>
        /// The set configuration Database command.
        /// </summary>
		[Command("configmssql", Description = "Updates a .config file with an SQL Server database connection string.")]
        public class ConfigMSSqlCommand : InstallCommandBase<ConfigMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the required file path and the /encrypted option to the shared SQL Server
            /// arguments.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<ConfigMSSqlCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Writes SQL Server connection values into an existing config file, using an overload
            /// chosen by the security mode.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<ConfigMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                // The trusted overload receives no user or password at all, while the other
                // overload adds both between the database name and the TLS flags.
                if (Arguments.TrustedConnection)
                {
                    ConfigFileUtils.AdaptConfigFileSql(configFile, 
                        Arguments.Server, Arguments.Database, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate, 
                        Arguments.Encrypted);
                }
                else
                {
                    ConfigFileUtils.AdaptConfigFileSql(configFile, 
                        Arguments.Server, Arguments.Database, Arguments.UserName, Arguments.Password, 
                        Arguments.DisableEncryption,  Arguments.TrustServerCertificate, 
                        Arguments.Encrypted);
                }

                return 0;
            }
        }

        /// <summary>
        /// The set repository mode command.
        /// </summary>
		[Command("setmodemssql", Description = "Sets the repository mode on a SQL Server installation.")]
        public class SetmodeMSSqlCommand : InstallCommandBase<SetmodeMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// /mode is required and is parsed as a RepositoryMode value.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<SetmodeMSSqlCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "mode",
                    ShortName = "m", HelpText = "The repository mode.")]
                public RepositoryMode Mode;
            }

            public SetmodeMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection, builds a SQL Server factory for the chosen security mode,
            /// stores the repository mode and then waits.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<SetmodeMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Setting repository mode to [" + Arguments.Mode.ToString() + "]...");

                // Determine factory
                IDatabaseRepositoryFactory factory;
                // The credential-free GetRepositoryFactorySql overload is used for trusted
                // connections, so stray /username or /password values are never sent.
                if (Arguments.TrustedConnection)
                {
                    factory = RepositoryBuilder.GetRepositoryFactorySql(
                        Arguments.Server, Arguments.Database, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }
                else
                {
                    factory = RepositoryBuilder.GetRepositoryFactorySql(
                        Arguments.Server, Arguments.Database, 
                        Arguments.UserName, Arguments.Password, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }

                // The mode is written through the factory, and then the command waits 5500 ms
                // before returning 0.
                factory.SetRepositoryMode(Arguments.Mode);

                // Allow the cache to expire
                Console.WriteLine("Waiting 5 seconds to allow the caches to expire...");
                Thread.Sleep(TimeSpan.FromSeconds(5.5));

                return 0;
            }
        }

        /// <summary>
        /// The reset password command.
        /// </summary>
		[Command("resetpwdmssql", Description = "Resets the password of a user on an SQL Server installation.")]
        public class ResetPwdMSSqlCommand : InstallCommandBase<ResetPwdMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Adds the user name, which defaults to Administrator, and the password options to the
            /// SQL Server connection arguments.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<ResetPwdMSSqlCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "noicepassword",
                    ShortName = "nip", HelpText = "Indicates that the ice.NET password is to be removed (defaults to false).")]
                public bool NoIcePassword;

                [Argument(ArgumentType.AtMostOnce, LongName = "iceuser",
                    ShortName = "iu", HelpText = "The optional ice.NET user name (defaults to 'Administrator').")]
                public string IceUser = "Administrator";

                [Argument(ArgumentType.AtMostOnce, LongName = "icepassword",
                    ShortName = "ip", HelpText = "The optional ice.NET password (defaults to empty password).")]
                public string IcePassword = "";
            }

            public ResetPwdMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Resolves the connection, picks the factory overload by security mode, and resets the
            /// named user's password through ExecuteTransaction.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<ResetPwdMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform action
                Console.WriteLine("Resetting password of user [" + Arguments.IceUser + "]...");

                // Determine factory
                IDatabaseRepositoryFactory factory;
                // The choice of overload is the same as in the set-mode command: without
                // credentials for trusted connections, and with user name and password otherwise.
                if (Arguments.TrustedConnection)
                {
                    factory = RepositoryBuilder.GetRepositoryFactorySql(
                        Arguments.Server, Arguments.Database, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }
                else
                {
                    factory = RepositoryBuilder.GetRepositoryFactorySql(
                        Arguments.Server, Arguments.Database, 
                        Arguments.UserName, Arguments.Password, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }

                // Inside the delegate, /noicepassword selects the two-argument SetPassword with
                // empty strings, and otherwise IcePassword goes to the one-argument overload.
                IDatabaseRepository repository = factory.CreateRepository();
                repository.ExecuteTransaction(delegate ()
                {
                    IUser user = repository.GetUserByName(Arguments.IceUser);
                    if (Arguments.NoIcePassword)
                        user.SetPassword("", "");
                    else
                        user.SetPassword(Arguments.IcePassword);
                });

                Console.WriteLine("Done.");

                return 0;
            }
        }

        /// <summary>
        /// The set configuration Database command.
        /// </summary>
		[Command("configinstallermssql", Description = "Updates an 'iceinstall.exe.config' file with SQL Server database connection settings.")]
        public class ConfigInstallerMSSqlCommand : InstallCommandBase<ConfigInstallerMSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Uses the same arguments as the SQL Server config command, but the result goes to the
            /// installer config writer.
            /// </summary>
            public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase<ConfigInstallerMSSqlCommand.CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "filepath",
                    ShortName = "f", HelpText = "Config file path.")]
                public string ConfigFile;

                [Argument(ArgumentType.AtMostOnce, LongName = "encrypted",
                    ShortName = "e", HelpText = "Encrypt the connection string and set the 'encrypt' XML attribute in the 'iceinstall.exe.config' file. Default is [false].")]
                public bool Encrypted;
            }

            public ConfigInstallerMSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Validates the arguments and checks that the file exists, then calls
            /// AdaptInstallerConfigFileSql with or without credentials depending on
            /// TrustedConnection.
            /// </summary>
            protected override int DoExecute()
            {
                // Get all connection string relevant arguments.
                if (!HandleEncryptedMssqlConnectionString<ConfigInstallerMSSqlCommand.CommandLineArguments>(
                    Arguments.EncryptedConnectionString,
                    ref Arguments.Server, 
                    ref Arguments.Database,
                    ref Arguments.TrustedConnection, 
                    ref Arguments.UserName, 
                    ref Arguments.Password,
                    ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                // Perform installation

                if (!File.Exists(Arguments.ConfigFile))
                {
                    Console.WriteLine("Config file [" + Arguments.ConfigFile + "] not found.");
                    return -1;
                }

                string configFile = Path.GetFullPath(Arguments.ConfigFile);
                Console.WriteLine("Updating config file [" + configFile + "]...");

                if (Arguments.TrustedConnection)
                {
                    ConfigFileUtils.AdaptInstallerConfigFileSql(configFile, 
                        Arguments.Server, Arguments.Database, 
                        Arguments.DisableEncryption, Arguments.TrustServerCertificate, 
                        Arguments.Encrypted);
                }
                else
                {
                    ConfigFileUtils.AdaptInstallerConfigFileSql(configFile, 
                        Arguments.Server, Arguments.Database, Arguments.UserName, Arguments.Password, 
                        Arguments.DisableEncryption,  Arguments.TrustServerCertificate,
                        Arguments.Encrypted);
                }

                return 0;
            }
        }

        /// <summary>
        /// The Migrate from Oracle to MSSQL command.
        /// </summary>
        [Command("oracle2mssql", Description = "Copies data from an Oracle DB to an empty MS SQL Server DB.")]
        public class Oracle2MSSqlCommand : InstallCommandBase<Oracle2MSSqlCommand.CommandLineArguments>
        {
            /// <summary>
            /// Derives from the plain argument base, so neither connection string passes through
            /// the encrypted-string helpers and both are used as typed.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "ocs",
                    HelpText = "Oracle connection string.")]
                public string OracleConnectionString;

                [Argument(ArgumentType.Required, LongName = "mcs",
                    HelpText = "MS SQL Server connection string.")]
                public string MsSqlConnectionString;

                [Argument(ArgumentType.AtMostOnce, LongName = "batchhub",
                    ShortName = "bh", HelpText = "Include BatchHub data. Must be set to true to migrate a BatchHub database. Defaults to false.")]
                public bool IsBatchHub = false;

                /// <summary>
                /// The timeout is in seconds, so the default of 3600 allows one hour per command.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "timeout",
                    HelpText = "Command timeout [s]. Defaults to 3600.")]
                public int Timeout = 3600;

                /// <summary>
                /// Two chunk sizes are kept, 10000 for ordinary tables and 1000 for binary tables,
                /// and both are passed to the migration object.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "chunksize",
                    HelpText = "Chunk size for normal tables. Defaults to 10000.")]
                public int ChunkSize = 10000;

                [Argument(ArgumentType.AtMostOnce, LongName = "chunksizebin",
                    HelpText = "Chunk size for binary tables. Defaults to 1000.")]
                public int ChunkSizBinary = 1000;
            }

            public Oracle2MSSqlCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Runs four migration steps in a fixed order and returns 0. Any failure surfaces as an
            /// exception from the migration object.
            /// </summary>
            protected override int DoExecute()
            {
                // The object initializer sets the timeout, both chunk sizes and the BatchHub flag
                // before the first step runs.
                var migrationTool = new OracleSqlMigration(
                    Arguments.OracleConnectionString,
                    Arguments.MsSqlConnectionString)
                {
                    Timeout = Arguments.Timeout,
                    ChunkSizeData = Arguments.ChunkSize,
                    ChunkSizeBinary = Arguments.ChunkSizBinary,
                    IsBatchHub = Arguments.IsBatchHub
                };
                // The XPM tables are dropped and the target data deleted first, so the general
                // table copy and the final XPM migration both start from an emptied target.
                Console.WriteLine("Dropping XPM tables...");
                migrationTool.DropXpm();
                Console.WriteLine("Deleting data...");
                migrationTool.DeleteTables();
                Console.WriteLine("Migrating data...");
                migrationTool.MigrateTables();
                Console.WriteLine("Migrating XPM tables...");
                migrationTool.MigrateXpm();

                return 0;
            }
        }

        /// <summary>
        /// The Migrate postgres command.
        /// </summary>
        [Command("db2postgres", Description = "Copies data from a source DB to an empty PostgreSQL DB.")]
        public class Db2PostgresCommand : InstallCommandBase<Db2PostgresCommand.CommandLineArguments>
        {
            /// <summary>
            /// Like the Oracle migration, this command takes raw connection strings and adds a
            /// source service name, which goes to PostgresMigration first.
            /// </summary>
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// The service name is passed through unchanged, and PostgresMigration interprets
                /// it.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "ssn",
                    HelpText = "Source service name.")]
                public string SourceServiceName;

                [Argument(ArgumentType.Required, LongName = "scs",
                    HelpText = "Source connection string.")]
                public string SourceConnectionString;

                [Argument(ArgumentType.Required, LongName = "pcs",
                    HelpText = "PostgreSQL connection string.")]
                public string PostgresConnectionString;

                [Argument(ArgumentType.AtMostOnce, LongName = "batchhub",
                    ShortName = "bh", HelpText = "Include BatchHub data. Must be set to true to migrate a BatchHub database. Defaults to false.")]
                public bool IsBatchHub = false;

                [Argument(ArgumentType.AtMostOnce, LongName = "timeout",
                    HelpText = "Command timeout [s]. Defaults to 3600.")]
                public int Timeout = 3600;

                [Argument(ArgumentType.AtMostOnce, LongName = "chunksize",
                    HelpText = "Chunk size for normal tables. Defaults to 10000.")]
                public int ChunkSize = 10000;

                [Argument(ArgumentType.AtMostOnce, LongName = "chunksizebin",
                    HelpText = "Chunk size for binary tables. Defaults to 1000.")]
                public int ChunkSizBinary = 1000;
            }

            public Db2PostgresCommand(string[] args) : base(args)
            {
            }

            /// <summary>
            /// Runs the same drop, delete and copy sequence as the Oracle migration, adds a
            /// blob-table step and a reseed step, and prints Done before returning 0.
            /// </summary>
            protected override int DoExecute()
            {
                // The three strings are passed in the order service name, source string and
                // PostgreSQL string.
                var migrationTool = new PostgresMigration(
                    Arguments.SourceServiceName,
                    Arguments.SourceConnectionString,
                    Arguments.PostgresConnectionString)
                {
                    Timeout = Arguments.Timeout,
                    ChunkSizeData = Arguments.ChunkSize,
                    ChunkSizeBinary = Arguments.ChunkSizBinary,
                    IsBatchHub = Arguments.IsBatchHub
                };
                // The order is drop XPM tables, delete data, copy tables, copy blob tables, reseed
                // and migrate XPM tables, and each step starts only after the previous one
                // returns.
                Console.WriteLine("Dropping XPM tables...");
                migrationTool.DropXpm();
                Console.WriteLine("Deleting data...");
                migrationTool.DeleteTables();
                Console.WriteLine("Migrating data...");
                migrationTool.MigrateTables();
                // The blob-data tables are copied right after the regular tables and before the
                // reseed, under the same progress message.
                migrationTool.MigrateBlobDataTables();
                Console.WriteLine("Reseeding Id Columns in Tables");
                // Reseeding runs only after both copy steps have finished.
                migrationTool.ReseedTables();
                Console.WriteLine("Migrating XPM tables...");
                migrationTool.MigrateXpm();

                Console.WriteLine("Done.");
                return 0;
            }
        }
    }
}
