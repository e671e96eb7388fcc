/*
 * Installs platform features into a database from the command line, with one command for each way
 * of naming the target: a generic service name plus connection string, PostgreSQL, Oracle or SQL
 * Server. Each command's DoExecute first resolves its connection values, then asks
 * RepositoryBuilder for a repository, then hands that repository to ExecutePlatformSetup.
 * ExecutePlatformSetup runs the setup action and turns the outcome into a process exit code of 0
 * or -1. Each nested CommandLineArguments class adds the same pause switch on top of its
 * database-specific base.
 */
using System;
using System.Reflection;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Platform.Setup;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("platform", Description = "ice.NET platform features installation.")]
    public class PlatformSubject
    {
        /// <summary>
        /// Returns 0 only when Install returned true without throwing; any exception or a false
        /// result gives -1. The message buffer is printed on every path, so text the setup wrote
        /// before failing still reaches the console.
        /// </summary>
        internal static int ExecutePlatformSetup(bool debugPause, IDatabaseRepository pRepository)
        {
            // Blocks before any database work so a debugger can be attached to the running process
            // first.
            if (debugPause)
            {
                Console.WriteLine("Press key to continue...");
                Console.ReadKey();
            }

            var pMessage = new StringBuilder();

            bool success = false;
            try
            {
                var pAction = new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction();
                // Install appends its progress text to pMessage and reports success through its
                // return value.
                success = pAction.Install(pRepository, pMessage);
            }
            catch (TargetInvocationException tie)
            {
                Console.WriteLine(pMessage.ToString());
                // Only the inner exception is printed, because the wrapper adds nothing but the
                // reflective call. This catch must stay before the general one, since C# rejects a
                // catch that an earlier, broader catch already covers.
                Console.WriteLine(tie.InnerException);
                return -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(pMessage.ToString());
                Console.WriteLine(ex);
                return -1;
            }

            Console.WriteLine(pMessage.ToString());

            // A setup that finishes without throwing can still report failure; that case also
            // exits with -1, after the messages are shown.
            if (!success)
            {
                Console.WriteLine("Platform setup has reported failure.");
                return -1;
            }

            return 0;
        }

        [Command("install", Description = "Installs platform features on a database with connection string.")]
        public class InstallCommand : InstallCommandBase<InstallCommand.CommandLineArguments>
        {
            public InstallCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                // The chosen database service value is passed by its name, which
                // GetRepositoryFactory stores as the factory's service string.
                var pRepository = RepositoryBuilder.CreateRepository(Arguments.DatabaseService.ToString(), Arguments.DatabaseConnectionString);
                return PlatformSubject.ExecutePlatformSetup(Arguments.DebugPause, pRepository);
            }

            public class CommandLineArguments : DBServiceSubject.DBServiceCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause;
            }
        }

        [Command("installpostgres", Description = "Installs platform features on an PostgreSQL installation.")]
        public class InstallPostgresCommand : InstallCommandBase<InstallPostgresCommand.CommandLineArguments>
        {
            public InstallPostgresCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                // The connection fields are passed by ref so the helper can replace them with
                // values taken from the encrypted connection string. A false result stops the
                // command with -1 before any repository is created.
                if (!DatabaseSubject.HandleEncryptedPostgresConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port, ref Arguments.Database, ref Arguments.UserName, ref Arguments.Password))
                {
                    return -1;
                }

                IDatabaseRepository pRepository = RepositoryBuilder.CreateRepositoryPostgres(Arguments.Server, Arguments.Port, Arguments.Database, Arguments.UserName, Arguments.Password);
                return PlatformSubject.ExecutePlatformSetup(Arguments.DebugPause, pRepository);
            }

            public class CommandLineArguments : DatabaseSubject.PostgresDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause;
            }
        }

        [Command("installoracle", Description = "Installs platform features on an Oracle installation.")]
        public class InstallOracleCommand : InstallCommandBase<InstallOracleCommand.CommandLineArguments>
        {
            public InstallOracleCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                // Same pattern as the PostgreSQL command, with the TNS name, user and password as
                // the fields that may be filled in.
                if (!DatabaseSubject.HandleEncryptedOracleConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName, ref Arguments.UserName, ref Arguments.Password))
                {
                    return -1;
                }

                // Oci64Driver selects which Oracle service name RepositoryBuilder assigns.
                IDatabaseRepository pRepository = RepositoryBuilder.CreateRepositoryOracle(Arguments.TnsName, Arguments.UserName, Arguments.Password, Arguments.Oci64Driver);
                return PlatformSubject.ExecutePlatformSetup(Arguments.DebugPause, pRepository);
            }

            public class CommandLineArguments : DatabaseSubject.OracleDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause;
            }
        }

        [Command("installmssql", Description = "Installs platform features on a SQL Server installation.")]
        public class InstallMSSqlCommand : InstallCommandBase<InstallMSSqlCommand.CommandLineArguments>
        {
            public InstallMSSqlCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                // TrustedConnection is among the ref fields, so the branch below reads it only
                // after the helper may have changed it.
                if (!DatabaseSubject.HandleEncryptedMssqlConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Database, ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password, ref Arguments.DisableEncryption,
                    ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }

                IDatabaseRepository pRepository;
                // A trusted connection uses the overload without user name and password; otherwise
                // the explicit credentials go into the connection string.
                if (Arguments.TrustedConnection)
                {
                    pRepository = RepositoryBuilder.CreateRepositorySql(Arguments.Server, Arguments.Database, Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }
                else
                {
                    pRepository = RepositoryBuilder.CreateRepositorySql(Arguments.Server, Arguments.Database, Arguments.UserName, Arguments.Password, Arguments.DisableEncryption,
                        Arguments.TrustServerCertificate);
                }

                return PlatformSubject.ExecutePlatformSetup(Arguments.DebugPause, pRepository);
            }

            public class CommandLineArguments : DatabaseSubject.MSSqlDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause;
            }
        }
    }
}
