#region Using directives

using System;
using System.Text;
using System.IO;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Command.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Setup;

#endregion

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	/// <summary>
	/// The database install commands.
	/// </summary>
	[Subject("dbservice", Description="BatchHub DB service commands.")]
	public class DbServiceSubject
	{
		#region Diagnostics members

		internal static readonly ILogger
			s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");

		#endregion

		#region Nested class: ConfigCommand

		/// <summary>
		/// Updates a config file.
		/// </summary>
		[Command("config", Description="Updates the /configuration/ice.net/components/batchhub/database element of a .config file with a database service name and connection string.")]
		public class ConfigCommand : ServiceCommandBase<ConfigCommand.CommandLineArguments>
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="ConfigCommand"/> class.
			/// </summary>
			/// <param name="args">The args.</param>
			public ConfigCommand(String[] args)
				: base(args)
			{
			}

			#endregion

			#region ServiceCommandBase implementation

			/// <summary>
			/// Implements the execute logic.
			/// </summary>
			protected override Int32 DoExecute()
			{
				// A missing file stops the command with -1 before any write is tried.
				if(!File.Exists(this.Arguments.ConfigFile))
				{
					Console.WriteLine("Config file [" + this.Arguments.ConfigFile + "] not found.");
					return -1;
				}

				// Resolved after the existence check so the message and the update use the
				// absolute path even when a relative one was given.
				String strConfigFile = Path.GetFullPath(this.Arguments.ConfigFile);

				Console.WriteLine("Updating config file [" + strConfigFile + "]...");

				// The enum name, not its number, is written to the file, so renaming a
				// DatabaseService member changes what gets stored.
				ConfigFileUtils.AdaptConfigFile(strConfigFile, this.Arguments.DatabaseService.ToString(), this.Arguments.DatabaseConnectionString);

				return 0;
			}

			#endregion

			#region Nested class: CommandLineArguments

			/// <summary>
			/// Command line arguments.
			/// </summary>
			public class	CommandLineArguments
				:	DbServiceCommandLineArgumentsBase
			{
				#region Options

				/// <summary>
				/// Config file path.
				/// </summary>
				[Argument(ArgumentType.Required, LongName="filepath", ShortName="f", HelpText="Config file path.")]
				public String	ConfigFile;

				#endregion
			}

			#endregion
		}

		#endregion

		#region Nested class: DbServiceCommandLineArgumentsBase

		/// <summary>
		/// Command line arguments.
		/// </summary>
		public class DbServiceCommandLineArgumentsBase
			:	ServiceCommandLineArgumentsBase
		{
			#region Options

			/// <summary>
			/// DB service name option.
			/// </summary>
			[Argument(ArgumentType.Required, LongName="service", ShortName="s", HelpText="The database service name.")]
			public DatabaseService	DatabaseService;

			/// <summary>
			/// Connection string.
			/// </summary>
			[Argument(ArgumentType.Required, LongName="connectionstring", ShortName="cs", HelpText="The connection string.")]
			public String			DatabaseConnectionString;

			#endregion
		}

		#endregion

		#region Nested class: InstallCommand

		/// <summary>
		/// Installs the domain schema.
		/// </summary>
		[Command("install", Description="Installs the BatchHub database schema.")]
		public class InstallCommand : ServiceCommandBase<InstallCommand.CommandLineArguments>
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="InstallCommand"/> class.
			/// </summary>
			/// <param name="args">The args.</param>
			public InstallCommand(String[] args)
				: base(args)
			{
			}

			#endregion

			#region ServiceCommandBase implementation

			/// <summary>
			/// Implements the execute logic.
			/// </summary>
			protected override Int32 DoExecute()
			{
				// The enum is passed by name, so every DatabaseService member has to match a
				// service name that RepositoryUtils accepts.
				IDatabaseRepository pRepository = DbServiceSubject.CreateRepository(
					this.Arguments.DatabaseService.ToString(),
					this.Arguments.DatabaseConnectionString);

				// Checked before any schema change, so a repository in the wrong mode stops the
				// command before the database is touched.
				RepositoryUtils.CheckRepositoryModeDesign(pRepository);
				
				StringBuilder sbMessages = new StringBuilder();

				Boolean bResult;
	
				try
				{
					// Install reports failure through its return value as well as by throwing;
					// both paths still print the collected messages.
					bResult = new InstallAction().Install(pRepository, sbMessages);
				}
				finally
				{
					// Runs in finally so messages collected before a failure still reach the log
					// and console; the exception then continues to the caller.
					WriteLine(NewLine + sbMessages);
				}

				if(bResult)
				{
					WriteLine("BatchHub extension successfully installed.");
				}

				// A false install result maps to exit code -1, the same code the config command
				// uses for a missing file.
				return bResult == false ? -1 : 0;
			}

			#endregion

			#region Nested class: CommandLineArguments

			/// <summary>
			/// Command line arguments.
			/// </summary>
			public class	CommandLineArguments
				:	DbServiceCommandLineArgumentsBase
			{
			}

			#endregion
		}

		#endregion

		#region Nested class: UninstallCommand

		/// <summary>
		/// Uninstalls the domain schema.
		/// </summary>
		[Command("uninstall", Description="Uninstalls the BatchHub database schema.")]
		public class UninstallCommand : ServiceCommandBase<UninstallCommand.CommandLineArguments>
		{
			#region Constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="UninstallCommand"/> class.
			/// </summary>
			/// <param name="args">The args.</param>
			public UninstallCommand(String[] args)
				: base(args)
			{
			}

			#endregion
			
			#region ServiceCommandBase implementation

			/// <summary>
			/// Implements the execute logic.
			/// </summary>
			protected override Int32 DoExecute()
			{
				IDatabaseRepository pRepository = DbServiceSubject.CreateRepository(
					this.Arguments.DatabaseService.ToString(),
					this.Arguments.DatabaseConnectionString);

				// Checked before the transaction opens, so nothing is removed when the repository
				// is in the wrong mode.
				RepositoryUtils.CheckRepositoryModeDesign(pRepository);
				
				StringBuilder	sbMessages = new StringBuilder();
				
				try
				{
					// The uninstall script runs inside one transaction, so a failure part way
					// through goes back to the caller as an exception instead of a -1 exit code.
					pRepository.ExecuteTransaction(
						delegate
						{
							UninstallExtensionQuerySpecification	pUninstallScript =
								new UninstallExtensionQuerySpecification(sbMessages);

							pRepository.ExecuteQuery(pUninstallScript, pUninstallScript.GetParameters());
						});
				}
				finally
				{
					// Runs in finally so messages written by the uninstall script before a failure
					// are still shown; the exception then continues to the caller.
					WriteLine(NewLine + sbMessages);
				}

				// Reached only when the transaction returned without throwing, since this command
				// has no result flag to check.
				WriteLine("BatchHub extension successfully uninstalled.");
		
				return 0;
			}
		
			#endregion

			#region Nested class: CommandLineArguments

			/// <summary>
			/// Command line arguments.
			/// </summary>
			public class	CommandLineArguments
				:	DbServiceCommandLineArgumentsBase
			{
			}

			#endregion
		}
		
		#endregion

		/// <summary>
		/// Helper for output messages.
		/// </summary>
		internal static void WriteLine(String message, Boolean debug=false)
		{
			// Debug messages go to the log only; every other message goes to both the log and the
			// console.
			if(debug)
			{
				s_pLog.Debug(message);
			}
			else
			{
				s_pLog.Info(message);
			
				Console.WriteLine(message);
			}
		}

		/// <summary>
		/// The database service flags.
		/// </summary>
		public enum DatabaseService
		{
			/// <summary>
			/// Microsoft SQL Server.
			/// </summary>
			SQLServer,
			/// <summary>
			/// Oracle Managed Data.
			/// </summary>
			OracleMD,
			/// <summary>
			/// PostgreSQL.
			/// </summary>
			PostgreSQL
		}
		
		#region Utils

		/// <summary>
		/// Creates the repository.
		/// </summary>
		/// <param name="sDatabaseServiceName">Name of the database service.</param>
		/// <param name="strConnetionString">The connetion string.</param>
		internal static IDatabaseRepository CreateRepository(
			String sDatabaseServiceName,
			String strConnetionString)
		{
			// Kept as one shared entry point so install and uninstall build their repository in
			// the same way.
			return RepositoryUtils.CreateRepository(sDatabaseServiceName, strConnetionString);
		}
		
		#endregion
	}
}
