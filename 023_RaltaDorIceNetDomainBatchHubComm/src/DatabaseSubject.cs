using System;
using System.IO;
using System.Text;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
#if NETCOREAPP // the Oracle driver facade (055) runs on .NET only (Oracle.ManagedDataAccess.Core)
using RaltaDor.IceNet.Database.OracleMD.Setup;
#endif
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Domain.BatchHub.Command.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Setup;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;


namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Subject("database", Description = "BatchHub database commands.")]
	public class DatabaseSubject
	{
		#region "MSSQL related commands"

		[Command("configmssql", Description = "Updates the /configuration/ice.net/components/batchhub/database element of a .config file with an SQL Server database connection string.")]
		public class ConfigMSSqlCommand : ServiceCommandBase<ConfigMSSqlCommand.CommandLineArguments>
		{
			#region "Constructors"

			public ConfigMSSqlCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedMSSqlConnectionString<InstallMSSqlCommand.CommandLineArguments>(Arguments.EncryptedConnectionString,
						ref Arguments.Server, ref Arguments.Database, ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				if (!System.IO.File.Exists(Arguments.ConfigFile))
				{
					Console.WriteLine("Config file [{0}] not found.", Arguments.ConfigFile);

					return -1;    // ==>
				}

				// The full path is resolved only after the existence check, so the message printed
				// on a missing file shows the path as given.
				string strConfigFile = System.IO.Path.GetFullPath(Arguments.ConfigFile);

				Console.WriteLine("Updating config file [{0}]...", strConfigFile);

				// With a trusted connection the overload without user name and password is used,
				// so credentials passed on the command line are not written to the config file.
				if (Arguments.TrustedConnection)
				{
					ConfigFileUtils.AdaptConfigFileSql(strConfigFile,
						Arguments.Server, Arguments.Database, Arguments.DisableEncryption,
						Arguments.TrustedConnection, Arguments.Encrypted);
				}
				else
				{
					ConfigFileUtils.AdaptConfigFileSql(strConfigFile,
						Arguments.Server, Arguments.Database,
						Arguments.UserName, Arguments.Password, Arguments.DisableEncryption,
						Arguments.TrustedConnection, Arguments.Encrypted);
				}


				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "filepath", ShortName = "f", HelpText = "Config file path.")]
				public string ConfigFile;

				[Argument(ArgumentType.AtMostOnce, LongName = "encrypted", ShortName = "e", HelpText = "Encrypt the connection string. Default is [false].")]
				public bool Encrypted = false;
			}

			#endregion
		}

		[Command("configoracle", Description = "Updates the /configuration/ice.net/components/batchhub/database element of a .config file with an Oracle database connection string.")]
		public class ConfigOracleCommand : ServiceCommandBase<ConfigOracleCommand.CommandLineArguments>
		{
			#region "Constructors"

			public ConfigOracleCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedOracleConnectionString<InstallOracleCommand.CommandLineArguments>(Arguments.EncryptedConnectionString,
					ref Arguments.TnsName, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				if (!System.IO.File.Exists(Arguments.ConfigFile))
				{
					Console.WriteLine("Config file [{0}] not found.", Arguments.ConfigFile);

					return -1;    // ==>
				}

				string strConfigFile = System.IO.Path.GetFullPath(Arguments.ConfigFile);

				Console.WriteLine("Updating config file [{0}]...", strConfigFile);

				ConfigFileUtils.AdaptConfigFileOracle(strConfigFile,
					Arguments.TnsName, Arguments.UserName, Arguments.Password,
					Arguments.Encrypted, Arguments.Oci64Driver);


				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase
			{
				[Argument(ArgumentType.Required, LongName = "filepath", ShortName = "f", HelpText = "Config file path.")]
				public string ConfigFile;

				[Argument(ArgumentType.AtMostOnce, LongName = "encrypted", ShortName = "e", HelpText = "Encrypt the connection string. Default is [false].")]
				public bool Encrypted = false;
			}

			#endregion
		}

		#endregion


		#region "Nested Types"

		#region "Command Line arguments"

		public class MSSqlDatabaseCommandLineArgumentsBase : ServiceCommandLineArgumentsBase
		{
			[Argument(ArgumentType.AtMostOnce, LongName = "server", ShortName = "s", HelpText = "Database server name.")]
			public string Server;

			[Argument(ArgumentType.AtMostOnce, LongName = "database", ShortName = "d", HelpText = "Database name.")]
			public string Database;

			[Argument(ArgumentType.AtMostOnce, LongName = "trusted_connection", ShortName = "t", HelpText = "Login with trusted connection.")]
			public bool TrustedConnection = false;

			[Argument(ArgumentType.AtMostOnce, LongName = "username", ShortName = "u", HelpText = "Database user name.")]
			public string UserName;

			[Argument(ArgumentType.AtMostOnce, LongName = "password", ShortName = "p", HelpText = "Database user password.")]
			public string Password;

			[Argument(ArgumentType.AtMostOnce, LongName = "disableencryption", ShortName = "de", HelpText = "Disable encrypted communication.")]
			public bool DisableEncryption;

			[Argument(ArgumentType.AtMostOnce, LongName = "trustservercert", ShortName = "tsc", HelpText = "Trust server certificate without validation.")]
			public bool TrustServerCertificate;

			[Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring", ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
			public string EncryptedConnectionString;
		}

		public class OracleDatabaseCommandLineArgumentsBase : ServiceCommandLineArgumentsBase
		{
			[Argument(ArgumentType.AtMostOnce, LongName = "tnsname", ShortName = "t", HelpText = "Oracle TNS name.")]
			public string TnsName;

			[Argument(ArgumentType.AtMostOnce, LongName = "username", ShortName = "u", HelpText = "Oracle schema user name.")]
			public string UserName;

			[Argument(ArgumentType.AtMostOnce, LongName = "password", ShortName = "p", HelpText = "Oracle schema user password.")]
			public string Password;

			[Argument(ArgumentType.AtMostOnce, LongName = "oci64driver", ShortName = "oci", HelpText = "Use Oracle ODP.NET OCI 64bit Driver. Default is Oracle ODP.NET Managed Driver.")]
			public bool Oci64Driver;

			[Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring", ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
			public string EncryptedConnectionString;

			/// <summary>
			/// Connection strings and repositories are built from Oci64Driver only; this flag is
			/// not read anywhere in the commands here.
			/// </summary>
			[Argument(ArgumentType.AtMostOnce, LongName = "manageddriver", ShortName = "md", HelpText = "Use Oracle ODP.NET Managed Driver. This is the default.")]
			public bool ManagedDriver = true;
		}

		public class PostgresDatabaseCommandLineArgumentsBase : ServiceCommandLineArgumentsBase
		{
			[Argument(ArgumentType.AtMostOnce, LongName = "host", ShortName = "s", HelpText = "Host.")]
			public string Host;

			[Argument(ArgumentType.AtMostOnce, LongName = "database", ShortName = "d", HelpText = "Database name.")]
			public string Database;

			[Argument(ArgumentType.AtMostOnce, LongName = "username", ShortName = "u", HelpText = "Database user name.")]
			public string UserName;

			[Argument(ArgumentType.AtMostOnce, LongName = "password", ShortName = "p", HelpText = "Database user password.")]
			public string Password;

			[Argument(ArgumentType.AtMostOnce, LongName = "encryptedconnectionstring", ShortName = "ecs", HelpText = "The connection string encrypted with iceprotect.exe.")]
			public string EncryptedConnectionString;

			/// <summary>
			/// Kept as an int default so that omitting /port connects to the standard PostgreSQL
			/// port 5432.
			/// </summary>
			[Argument(ArgumentType.AtMostOnce, LongName = "port", ShortName = "pt", HelpText = "Port. Default is 5432.")]
			public int Port = 5432;
		}

		#endregion

		#endregion


		//
		// Installation and uninstallation
		//

		#region "Installation and uninstallation"

		[Command("installmssql", Description = "Installs the BatchHub database schema.")]
		public class InstallMSSqlCommand : ServiceCommandBase<InstallMSSqlCommand.CommandLineArguments>
		{
			#region "Constructors"

			public InstallMSSqlCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedMSSqlConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
						ref Arguments.Server, ref Arguments.Database, ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				// pRepository:

				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryMSSql(DatabaseSubject.GetMSSqlConnectionString(Arguments));

				// Called before the installer runs so that the repository is checked for design
				// mode first.
				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run installer:

				StringBuilder sbMessages = new StringBuilder();
				bool bResult;

				// The collected installer messages are printed in the finally block, so they also
				// appear when Install throws.
				try
				{
					bResult = new InstallAction().Install(pRepository, sbMessages);
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				if (bResult)
				{
					DatabaseSubject.WriteLine("BatchHub extension successfully installed.");
				}

				// return code:

				if (!bResult)
				{
					return -1;    // ==>
				}

				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("installoracle", Description = "Installs the BatchHub database schema.")]
		public class InstallOracleCommand : ServiceCommandBase<InstallOracleCommand.CommandLineArguments>
		{
			#region "Constructors"

			public InstallOracleCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedOracleConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
					ref Arguments.TnsName, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				// pRepository:

				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryOracle(DatabaseSubject.GetOracleConnectionString(Arguments), Arguments.Oci64Driver);

				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run installer:

				StringBuilder sbMessages = new StringBuilder();
				bool bResult;

				try
				{
					bResult = new InstallAction().Install(pRepository, sbMessages);
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				if (bResult)
				{
					DatabaseSubject.WriteLine("BatchHub extension successfully installed.");
				}

				// return code:

				if (!bResult)
				{
					return -1;    // ==>
				}

				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("installpostgres", Description = "Installs the BatchHub database schema.")]
		public class InstallPostgresCommand : ServiceCommandBase<InstallPostgresCommand.CommandLineArguments>
		{
			#region "Constructors"

			public InstallPostgresCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			/// <summary>
			/// The PostgreSQL commands accept no encrypted connection string handling; host,
			/// database and credentials must come from the plain arguments.
			/// </summary>
			protected override int DoExecute()
			{
				// pRepository:

				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryPostgres(DatabaseSubject.GetPostgresConnectionString(Arguments));

				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run installer:

				StringBuilder sbMessages = new StringBuilder();
				bool bResult;

				try
				{
					bResult = new InstallAction().Install(pRepository, sbMessages);
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				if (bResult)
				{
					DatabaseSubject.WriteLine("BatchHub extension successfully installed.");
				}

				// return code:

				if (!bResult)
				{
					return -1;    // ==>
				}

				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("migratelogs", Description = "Migrates logs from vault storage to table storage.")]
		public class MigrateLogsCommand : ServiceCommandBase<MigrateLogsCommand.CommandLineArguments>
		{
			#region "Constructors"

			public MigrateLogsCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				using (BatchHubApplication.RepositoryServiceScope pRSSMigrate = BatchHubApplication.AccessRepository())
				{
					// get log files:

					FindQuerySpecification pQSFind = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='LogsWithJob' ObjTypeName='IceNet.BatchHub.JobLog' IsExactType='true' Range='Global'>
			                <Constraint Name='JobObjectId_Constraint' ItemType='Object' FieldType='Id' ConstraintType='Symbol' AddStepRelTypeName='IceNet.BatchHub.JobLog' AddStepRelDirection='Reverse' />
			                <Field Name='LogId'       ItemType='Object' FieldType='Id' />
			                <Field Name='JobObjectId' ItemType='Object' FieldType='Id' AddStepRelTypeName='IceNet.BatchHub.JobLog' AddStepRelDirection='Reverse' />
		                </FindQuery>");

					// The query returns one row per job log, with the log id in column 0 and the
					// owning job object id in column 1, matching the Field order in the query
					// text.
					FindQueryParameters pQPFind = (FindQueryParameters)pQSFind.GetParameters();
					DbTable pTable = (DbTable)BatchHubApplication.Repository.ExecuteQuery(pQSFind, pQPFind);
					int iCount = pTable.Rows.Count;
					int iIndex = 0;

					// process log files:

					foreach (DbTableRow pRow in pTable.Rows)
					{
						// progress:

						iIndex++;

						// A null or non-string value in either column throws here and stops the
						// migration at this row, leaving earlier rows migrated.
						string strLogId = (string)pRow[0];
						string strJobObjId = (string)pRow[1];

						Console.WriteLine("[{0:00000}/{1:00000}] Migrating Log [ID={2}] of Job Object [ID={3}]...", iIndex, iCount, strLogId, strJobObjId);

						// get log file:

						IFile pLogFile = BatchHubApplication.Repository.Get<IFile>(strLogId);

						// read log file content:

						pLogFile.ReadContent(out byte[] abContent);
						// The stored log bytes are taken to be UTF-8 text before being appended to
						// table storage.
						string strContent = Encoding.UTF8.GetString(abContent);

						// migrate log file:

						BatchHubApplication.Repository.ExecuteTransaction(delegate ()
						{
							// append to table storage:

							AppendJobLogQuerySpecification pQSWrite = new AppendJobLogQuerySpecification();
							AppendJobLogQuerySpecification.Parameters pQPWrite = (AppendJobLogQuerySpecification.Parameters)pQSWrite.GetParameters();
							pQPWrite.ObjectId = strJobObjId;
							pQPWrite.LogEntry = strContent;
							BatchHubApplication.Repository.ExecuteQuery(pQSWrite, pQPWrite);

							// delete file storage log file:

							pLogFile.Destroy();
						});
					}
				}

				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : ServiceCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("uninstallmssql", Description = "Uninstalls the BatchHub database schema.")]
		public class UninstallMSSqlCommand : ServiceCommandBase<UninstallMSSqlCommand.CommandLineArguments>
		{
			#region "Constructors"

			public UninstallMSSqlCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedMSSqlConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
						ref Arguments.Server, ref Arguments.Database, ref Arguments.TrustedConnection, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				// pRepository:

				string strConnectionString = DatabaseSubject.GetMSSqlConnectionString(Arguments);
				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryMSSql(strConnectionString);

				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run uninstaller:

				StringBuilder sbMessages = new StringBuilder();

				try
				{
					// The uninstall query runs inside a transaction so that a failing step leaves
					// the schema as it was.
					pRepository.ExecuteTransaction(delegate ()
					{
						UninstallExtensionQuerySpecification pQSUninstall = new UninstallExtensionQuerySpecification(sbMessages);
						pRepository.ExecuteQuery(pQSUninstall, pQSUninstall.GetParameters());
					});
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				// Reached only when the transaction did not throw; unlike install, uninstall has
				// no result flag and reports failure only through an exception.
				DatabaseSubject.WriteLine("BatchHub extension successfully uninstalled.");


				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : MSSqlDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("uninstalloracle", Description = "Uninstalls the BatchHub database schema.")]
		public class UninstallOracleCommand : ServiceCommandBase<UninstallOracleCommand.CommandLineArguments>
		{
			#region "Constructors"

			public UninstallOracleCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// encrypted connection string handling:

				if (!DatabaseSubject.HandleEncryptedOracleConnectionString<CommandLineArguments>(Arguments.EncryptedConnectionString,
					ref Arguments.TnsName, ref Arguments.UserName, ref Arguments.Password))
				{
					return -1;    // ==>
				}

				// pRepository:

				string strConnectionString = DatabaseSubject.GetOracleConnectionString(Arguments);
				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryOracle(strConnectionString, Arguments.Oci64Driver);

				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run uninstaller:

				StringBuilder sbMessages = new StringBuilder();

				try
				{
					pRepository.ExecuteTransaction(delegate ()
					{
						UninstallExtensionQuerySpecification pQSUninstall = new UninstallExtensionQuerySpecification(sbMessages);
						pRepository.ExecuteQuery(pQSUninstall, pQSUninstall.GetParameters());
					});
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				DatabaseSubject.WriteLine("BatchHub extension successfully uninstalled.");


				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : OracleDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		[Command("uninstallpostgres", Description = "Uninstalls the BatchHub database schema.")]
		public class UninstallPostgresCommand : ServiceCommandBase<UninstallPostgresCommand.CommandLineArguments>
		{
			#region "Constructors"

			public UninstallPostgresCommand(string[] args)
				: base(args)
			{
			}

			#endregion


			#region "ServiceCommand overrides"

			protected override int DoExecute()
			{
				// pRepository:

				string strConnectionString = DatabaseSubject.GetPostgresConnectionString(Arguments);
				IDatabaseRepository pRepository = DatabaseSubject.CreateRepositoryPostgres(strConnectionString);

				RepositoryUtils.CheckRepositoryModeDesign(pRepository);

				// run uninstaller:

				StringBuilder sbMessages = new StringBuilder();

				try
				{
					pRepository.ExecuteTransaction(delegate ()
					{
						UninstallExtensionQuerySpecification pQSUninstall = new UninstallExtensionQuerySpecification(sbMessages);
						pRepository.ExecuteQuery(pQSUninstall, pQSUninstall.GetParameters());
					});
				}
				finally
				{
					DatabaseSubject.WriteLine(NewLine + sbMessages.ToString());
				}

				DatabaseSubject.WriteLine("BatchHub extension successfully uninstalled.");


				return 0;
			}

			#endregion


			#region "CommandLineArguments"

			public class CommandLineArguments : PostgresDatabaseCommandLineArgumentsBase
			{
			}

			#endregion
		}

		#endregion

		
		#region "Support"

		/// <summary>
		/// Debug messages go only to the log; all other messages are logged at info level and also
		/// written to the console.
		/// </summary>
		internal static void WriteLine(string message, bool debug = false)
		{
			if (debug)
			{
				s_pLog.Debug(message);

				return;
			}

			s_pLog.Info(message);

			Console.WriteLine(message);
		}

		/// <summary>
		/// Fills the SQL Server connection arguments from an encrypted connection string when one
		/// is given. Returns false only when neither complete plain arguments nor an encrypted
		/// string are present; a string that cannot be decrypted throws instead.
		/// </summary>
		internal static bool HandleEncryptedMSSqlConnectionString<TCommandLineArguments>(string encryptedConnectionString, ref string databaseServerName, ref string databaseName,
			ref bool trustedConnection, ref string databaseUser, ref string databasePassword)
		{
			// encrypted connection string handling:

			if (string.IsNullOrEmpty(databaseServerName) || string.IsNullOrEmpty(databaseName))
			{
				if (string.IsNullOrEmpty(encryptedConnectionString))
				{
					Console.WriteLine("Arguments error: either all of /server and /database or /encryptedconnectionstring must be provided.");
					Console.WriteLine();
					Console.WriteLine("Arguments:");
					Console.WriteLine();
					Console.WriteLine(Parser.ArgumentsUsage(typeof(TCommandLineArguments)));

					return false;    // ==>
				}
			}

			// A given encrypted connection string always wins: its server, database and
			// credentials overwrite whatever plain arguments were passed, even when those were
			// complete.
			if (!string.IsNullOrEmpty(encryptedConnectionString))
			{
				string strConnectionString;

				try
				{
					// The decryption uses the internal key store of this machine, so a string
					// encrypted on another computer fails here and is rethrown as an
					// ApplicationException carrying the original error as inner exception.
					strConnectionString = SecurityUtils.DpDecrypt(encryptedConnectionString, SecurityUtils.DpKeyStore.Machine);
				}
				catch (Exception pException1)
				{
					throw new ApplicationException("The encrypted connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", pException1);
				}

				SqlConnectionStringBuilder pCSB = new SqlConnectionStringBuilder(strConnectionString);

				databaseServerName = pCSB.DataSource;
				databaseName = pCSB.InitialCatalog;
				trustedConnection = pCSB.IntegratedSecurity;

				if (!trustedConnection)
				{
					// The user and password are taken from the decrypted string only for SQL
					// logins; with integrated security, any /username and /password given on the
					// command line are left as they are.
					databaseUser = pCSB.UserID;
					databasePassword = pCSB.Password;
				}
			}

			return true;
		}

		/// <summary>
		/// Oracle counterpart of HandleEncryptedMSSqlConnectionString: returns false after printing
		/// usage when arguments are incomplete and no encrypted string is given.
		/// </summary>
		internal static bool HandleEncryptedOracleConnectionString<TCommandLineArguments>(string encryptedConnectionString, ref string tnsName, ref string userName, ref string password)
		{
			// encrypted connection string handling:

			if (string.IsNullOrEmpty(tnsName) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
			{
				if (string.IsNullOrEmpty(encryptedConnectionString))
				{
					Console.WriteLine("Arguments error: either all of /tnsname, /username and /password or /encryptedconnectionstring must be provided.");
					Console.WriteLine();
					Console.WriteLine("Arguments:");
					Console.WriteLine();
					Console.WriteLine(Parser.ArgumentsUsage(typeof(TCommandLineArguments)));

					return false;    // ==>
				}
			}

			if (!string.IsNullOrEmpty(encryptedConnectionString))
			{
				string strConnectionString;

				try
				{
					strConnectionString = SecurityUtils.DpDecrypt(encryptedConnectionString, SecurityUtils.DpKeyStore.Machine);
				}
				catch (Exception pException1)
				{
					throw new ApplicationException("The encrypted connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", pException1);
				}

#if NETCOREAPP
				var pCSB = new Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder(strConnectionString);

				// The TNS name, user and password all come from the decrypted string, replacing
				// any values given on the command line.
				tnsName = pCSB.DataSource;
				userName = pCSB.UserID;
				password = pCSB.Password;
#else
				throw new PlatformNotSupportedException("The Oracle driver (OracleMD, on Oracle.ManagedDataAccess.Core) runs on .NET only, not in this .NET Framework build of icebatch.");
#endif
			}

			return true;
		}

		internal static string GetMSSqlConnectionString(MSSqlDatabaseCommandLineArgumentsBase args)
		{
			var databaseOptions = new SqlDatabaseSetupOptions()
			{
				DatabaseServer = args.Server,
				DatabaseName = args.Database,
				UseTrustedConnection = args.TrustedConnection,

				DisableEncryption = args.DisableEncryption,
				TrustServerCertificate = args.TrustServerCertificate
			};

			// User name and password are set only for SQL logins, so they never reach a connection
			// string that uses integrated security.
			if (!args.TrustedConnection)
			{
				databaseOptions.UserName = args.UserName;
				databaseOptions.Password = args.Password;
			}

			// Builds the SQL Server connection string from the options, including the encryption
			// and server-certificate flags.
			return SqlDatabaseSetup.GetConnectionString(databaseOptions, false);
		}

		internal static string GetOracleConnectionString(OracleDatabaseCommandLineArgumentsBase args)
		{
#if NETCOREAPP
			return OracleMDDatabaseSetup.GetConnectionString(args.TnsName, args.UserName, args.Password);
#else
			throw new PlatformNotSupportedException("The Oracle driver (OracleMD, on Oracle.ManagedDataAccess.Core) runs on .NET only, not in this .NET Framework build of icebatch.");
#endif
		}

		internal static string GetPostgresConnectionString(PostgresDatabaseCommandLineArgumentsBase args)
		{
			return PostgreSQLDatabaseSetup.GetConnectionString(args.Host, args.Port, args.Database, args.UserName, args.Password);
		}

		internal static IDatabaseRepository CreateRepositoryMSSql(string connectionString)
		{
			return RepositoryUtils.CreateRepository("SQLServer", connectionString);
		}

		internal static IDatabaseRepository CreateRepositoryOracle(string connectionString, bool isOci64Driver)
		{
			// The OCI 64-bit flag selects the repository type; otherwise the managed Oracle driver
			// type is used.
			return RepositoryUtils.CreateRepository(isOci64Driver ? "OracleOci64" : "OracleMD", connectionString);
		}

		internal static IDatabaseRepository CreateRepositoryPostgres(string connectionString)
		{
			return RepositoryUtils.CreateRepository("PostgreSQL", connectionString);
		}

		#endregion


		#region "Fields"

		internal static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");

		#endregion
	}
}
