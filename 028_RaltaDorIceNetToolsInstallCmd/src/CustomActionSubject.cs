/*
 * Runs a user-named custom installation action against a PostgreSQL, Oracle or SQL Server database
 * from the command line. Each command parses its nested CommandLineArguments, lets a
 * DatabaseSubject helper resolve an encrypted connection string into the separate connection
 * fields, adds any business-object assembly names to RepositoryBuilder, builds a repository for
 * its database kind and passes it to ExecuteCustomAction. ExecuteCustomAction creates the named
 * class by reflection and calls its Install(IDatabaseRepository, StringBuilder) method. It then
 * prints the collected log and turns the outcome into exit code 0 or -1.
 */
using System;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.Installation;
using RaltaDor.IceNet;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Database.PostgreSQL;
using System.Reflection;
using System.Text;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("customaction", Description = "ice.NET custom installation action.")]
    public class CustomActionSubject
    {
        [Command("installpostgres", Description = "Installs a custom action on an PostgreSQL installation.")]
        public class InstallPostgresCommand: InstallCommandBase<InstallPostgresCommand.CommandLineArguments>
        {           
            /// <summary>
            /// Connection fields such as Server, Port, Database, UserName, Password and
            /// EncryptedConnectionString come from the PostgreSQL base class; this class only adds
            /// the custom-action options.
            /// </summary>
            public class CommandLineArguments : DatabaseSubject.PostgresDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                /// <summary>
                /// The value goes to ReflectionUtils.CreateInstance, so it must name the type
                /// together with its assembly.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "customactionclass", ShortName = "c", HelpText = "Custom action class name, full qualified with assembly reference.")]
                public string CustomActionClass;

                /// <summary>
                /// Stays null when the option is absent, which DoExecute checks before copying the
                /// names.
                /// </summary>
                [Argument(ArgumentType.MultipleUnique, LongName = "boassembly", ShortName = "bo", HelpText = "Name of the assembly containing Business Object implementation. Multiple arguments possible.")]
                public string[] BOAssemblyNames = null;

                /// <summary>
                /// When set, ExecuteCustomAction blocks on a key press before loading the action
                /// class.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause = false;
            }

            public InstallPostgresCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                // The fields are passed by ref so the helper can fill them from the decrypted
                // connection string; a false result aborts the command.
                if (!DatabaseSubject.HandleEncryptedPostgresConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Port, ref Arguments.Database, ref Arguments.UserName, ref Arguments.Password))
                {
                    // Uses the same -1 failure code that ExecuteCustomAction returns.
                    return -1;
                }
                
                if (Arguments.BOAssemblyNames != null)
                {
                    // Appends to a static list on RepositoryBuilder, and does so before the
                    // repository is created below.
                    RepositoryBuilder.BOAssemblyNames.AddRange(Arguments.BOAssemblyNames);
                }
                IDatabaseRepository repository = RepositoryBuilder.CreateRepositoryPostgres(
                                                                                            Arguments.Server,
                                                                                            Arguments.Port,
                                                                                            Arguments.Database,
                                                                                            Arguments.UserName,
                                                                                            Arguments.Password);
                // The exit code of the whole command is the result of running the custom action.
                return CustomActionSubject.ExecuteCustomAction(Arguments.DebugPause, repository, Arguments.CustomActionClass);
            }
        }

        [Command("installoracle", Description = "Installs a custom action on an Oracle installation.")]
        public class InstallOracleCommand : InstallCommandBase<InstallOracleCommand.CommandLineArguments>
        {
            public class CommandLineArguments : DatabaseSubject.OracleDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "customactionclass", ShortName = "c", HelpText = "Custom action class name, full qualified with assembly reference.")]
                public string CustomActionClass;

                [Argument(ArgumentType.MultipleUnique, LongName = "boassembly", ShortName = "bo", HelpText = "Name of the assembly containing Business Object implementation. Multiple arguments possible.")]
                public string[] BOAssemblyNames = null;

                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause = false;
            }

            public InstallOracleCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                // Oracle connects through a TNS name, so only TnsName, UserName and Password can
                // be filled from the encrypted string.
                if (!DatabaseSubject.HandleEncryptedOracleConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.TnsName, ref Arguments.UserName, ref Arguments.Password))
                {
                    return -1;
                }
                
                if (Arguments.BOAssemblyNames != null)
                {
                    RepositoryBuilder.BOAssemblyNames.AddRange(Arguments.BOAssemblyNames);
                }
                // Oci64Driver is not passed to the helper, so it always comes straight from the
                // command line.
                IDatabaseRepository repository = RepositoryBuilder.CreateRepositoryOracle(
                                                                                          Arguments.TnsName,
                                                                                          Arguments.UserName,
                                                                                          Arguments.Password,
                                                                                          Arguments.Oci64Driver);
                return CustomActionSubject.ExecuteCustomAction(Arguments.DebugPause, repository, Arguments.CustomActionClass);
            }
        }

        [Command("installmssql", Description = "Installs a custom action on a SQL Server installation.")]
        public class InstallMSSqlCommand : InstallCommandBase<InstallMSSqlCommand.CommandLineArguments>
        {
            public class CommandLineArguments : DatabaseSubject.MSSqlDatabaseCommandLineArgumentsBase<CommandLineArguments>
            {
                [Argument(ArgumentType.Required, LongName = "customactionclass", ShortName = "c", HelpText = "Custom action class name, full qualified with assembly reference.")]
                public string CustomActionClass;

                [Argument(ArgumentType.MultipleUnique, LongName = "boassembly", ShortName = "bo", HelpText = "Name of the assembly containing Business Object implementation. Multiple arguments possible.")]
                public string[] BOAssemblyNames = null;

                [Argument(ArgumentType.AtMostOnce, LongName = "pause", HelpText = "Waits for keyboard input upon start to attach debugger.")]
                public bool DebugPause = false;
            }

            public InstallMSSqlCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                // TrustedConnection, DisableEncryption and TrustServerCertificate are also passed
                // by ref, so the branch below sees values taken from the decrypted string.
                if (!DatabaseSubject.HandleEncryptedMssqlConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
                    ref Arguments.Server, ref Arguments.Database, ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password, ref Arguments.DisableEncryption, ref Arguments.TrustServerCertificate))
                {
                    return -1;
                }
                
                if (Arguments.BOAssemblyNames != null)
                {
                    RepositoryBuilder.BOAssemblyNames.AddRange(Arguments.BOAssemblyNames);
                }
                IDatabaseRepository repository;
                // With a trusted connection the overload without UserName and Password is used, so
                // any credentials given are ignored.
                if (Arguments.TrustedConnection)
                {
                    repository = RepositoryBuilder.CreateRepositorySql(
                                                        Arguments.Server,
                                                        Arguments.Database, Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }
                else
                {
                    repository = RepositoryBuilder.CreateRepositorySql(
                                                        Arguments.Server,
                                                        Arguments.Database,
                                                        Arguments.UserName,
                                                        Arguments.Password, Arguments.DisableEncryption, Arguments.TrustServerCertificate);
                }
                return CustomActionSubject.ExecuteCustomAction(Arguments.DebugPause, repository, Arguments.CustomActionClass);
            }
        }

        /// <summary>
        /// Returns 0 only when Install runs without throwing and returns true; every other outcome
        /// returns -1, except a missing Install method or a class that cannot be created, which
        /// raise exceptions instead.
        /// </summary>
        internal static int ExecuteCustomAction(bool debugPause, IDatabaseRepository pRepository, string customActionClass)
        {
			// Gives time to attach a debugger before the custom action's assembly is loaded.
			if (debugPause)
			{
				Console.WriteLine("Press key to continue...");
				Console.ReadKey();
			}

			Object instance = ReflectionUtils.CreateInstance<Object>(customActionClass);
            // Parameter types must match exactly; an Install method with any other signature is
            // not found and yields null.
            MethodInfo methodInstall = instance.GetType().GetMethod("Install", new Type[] { typeof(IDatabaseRepository), typeof(StringBuilder) });
            if (methodInstall == null)
            {
                throw new ApplicationException(string.Format("Cannot retrieve [Install] Method from Custom Action Class [{0}].", customActionClass));
            }
            // Install writes its progress into this builder; it is printed on the success path and
            // in both failure catches.
            StringBuilder logger = new StringBuilder();
            bool result = false;
            try
            {
                // The return value is unboxed to bool; if Install returns void or a non-bool, the
                // cast throws and the general catch below handles it.
                result = (bool)methodInstall.Invoke(instance, new object[] { pRepository, logger });
            }
            catch (TargetInvocationException exInvoke)
            {
                Console.WriteLine(logger.ToString());
                Console.WriteLine(exInvoke.InnerException);
                return -1;
            }
            catch(Exception ex)
            {
                Console.WriteLine(logger.ToString());
                Console.WriteLine(ex);
                return -1;
            }
            // The log is printed before the result is checked, so it appears even when Install
            // returns false.
            Console.WriteLine(logger.ToString());

            // A false return is the custom action's own report of failure and is mapped to the
            // same -1 exit code as an exception.
            if (!result)
            {
                Console.WriteLine("Custom application setup has reported failure.");
                return -1;
            }
            return 0;
        }
    }
}
