/*
 * Implements the connection subject's list, add and remove commands over the shared
 * ConnectionSettings store. Each command names its own argument class, which inherits the help
 * flag, as the generic parameter of a common base. The base's Execute runs the command's DoExecute
 * and turns any exception into a logged error, a console message and exit code -1, while success
 * returns 0. Add and remove report refusal by throwing and rely on that wrapper to print it.
 */
using System;
using System.Linq;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using static RaltaDor.IceNet.Sdk.Utils.ConnectionSettings;

namespace RaltaDor.IceNet.Tools.AdminCmd
{

	/// <summary>
	/// Operations on database connections.
	/// </summary>
	[Subject("connection", Description = "Operations on database connections.")]
	class ConnectionSubject
	{
		public ConnectionSubject()
		{
		}

		/// <summary>
		/// Common base for connection commands
		/// </summary>
		public abstract class ConnectionCommandBase<Args> : CommandBase<Args>
			where Args : ConnectionCommandBase<Args>.CommandLineArgumentsBase, new()
		{
			protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.ad.sc");

			public ConnectionCommandBase(string[] args)
				: base(args)
			{
			}

			/// <summary>
			/// Command line arguments
			/// </summary>
			public abstract class CommandLineArgumentsBase
			{
				/// <summary>
				/// Show command help
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
				public bool Help = false;
			}

			public override int Execute()
			{
				// Every failure from DoExecute ends here, so commands can throw instead of
				// printing and returning codes themselves.
				try
				{
					return DoExecute();
				}
				catch (IceNetException e)
				{
					// IceNetException is caught before the general Exception so its error code can
					// be printed as an ICE- prefixed code, for example "Error ICE-42: message" for
					// code 42.
					s_pLog.Error(e.Message, e);
					Console.WriteLine("Error ICE-{0}: {1}", e.ErrorCode, e.Message);
					return -1;
				}
				catch (Exception e)
				{
					// The ApplicationException thrown by add and remove lands here and prints as
					// "Error: message", with no code.
					s_pLog.Error(e.Message, e);
					Console.WriteLine("Error: {0}", e.Message);
					return -1;
				}
			}

			protected abstract int DoExecute();
		}

		/// <summary>
		/// List connections
		/// </summary>
		[Command("list", Description = "Lists available ice.NET database connections. Use the <add> command or ice.NET Studio to edit the connection settings.")]
		public class ListCommand : ConnectionCommandBase<ListCommand.CommandLineArguments>
		{
			public ListCommand(string[] args)
				: base(args)
			{
			}

			/// <summary>
			/// Command line arguments
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
			}

			protected override int DoExecute()
			{
				// The alignment -20 and -15 left-align and pad the first two columns. Longer
				// values are not cut off, so a 25-character name pushes the rest of its row to the
				// right.
				Console.WriteLine("{0,-20} {1,-15} {2}", "Name", "Connection Type", "Database");
				Console.WriteLine("{0,-20} {1,-15} {2}", "--------------------", "---------------", "----------------------------------------");

				foreach (Connection c in ConnectionSettings.Connections)
				{
					// Only Database-type connections are listed. Other types in the store are
					// skipped without notice.
					if (c.ConnectionType == ConnectionType.Database)
					{
						Console.WriteLine("{0,-20} {1,-15} {2}", c.Name, c.ConnectionType, c.DatabaseService);
					}
				}

				return 0;
			}
		}

		/// <summary>
		/// Add connection
		/// </summary>
		[Command("add", Description = "Adds or updates an ice.NET database connection.")]
		public class AddCommand : ConnectionCommandBase<AddCommand.CommandLineArguments>
		{
			public AddCommand(string[] args)
				: base(args)
			{
			}

			/// <summary>
			/// Command line arguments
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				/// <summary>
				/// Name of the connection to update
				/// </summary>
				[Argument(ArgumentType.Required, LongName = "name", ShortName = "n")]
				public string Name;

				/// <summary>
				/// Database service.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "databaseservice", ShortName = "dbs")]
				public string DatabaseService = "SQLServer";

				/// <summary>
				/// Database connection string
				/// </summary>
				[Argument(ArgumentType.Required, LongName = "databaseconnectionstring", ShortName = "dbc")]
				public string DatabaseConnectionString;

				/// <summary>
				/// Encrypted database connection string
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "encrypted", ShortName = "enc")]
				public bool Encrypted;

				/// <summary>
				/// Force update
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "forceupdate", ShortName = "f")]
				public bool ForceUpdate;
			}

			protected override int DoExecute()
			{
				// Names are compared with ==, which is exact and case-sensitive, so "Main" and
				// "main" count as different connections. An existing name is refused unless the
				// force-update flag is given.
				if (ConnectionSettings.Connections.Any(c => c.Name == this.Arguments.Name) && !this.Arguments.ForceUpdate)
				{
					throw new ApplicationException("Connection setting already exists. Use the /forceupdate argument to update.");
				}

				string dbConnstr = this.Arguments.DatabaseConnectionString;

				// With the encrypted flag, the supplied string is passed through
				// SecurityUtils.DpDecrypt before it is stored. Without the flag, it is stored
				// exactly as given.
				if (this.Arguments.Encrypted)
				{
					dbConnstr = SecurityUtils.DpDecrypt(dbConnstr);
				}

				// The connection type is always set to Database, so a stored connection of another
				// type with the same name is replaced as a Database connection when forced.
				ConnectionSettings.UpdateConnection(new Connection
				{
					Name = this.Arguments.Name,
					ConnectionType = ConnectionType.Database,
					DatabaseService = this.Arguments.DatabaseService,
					DatabaseConnectionString = dbConnstr
				});

				return 0;
			}
		}

		/// <summary>
		/// Remove connection
		/// </summary>
		[Command("remove", Description = "Removes an ice.NET database connection.")]
		public class RemoveCommand : ConnectionCommandBase<RemoveCommand.CommandLineArguments>
		{
			public RemoveCommand(string[] args)
				: base(args)
			{
			}

			/// <summary>
			/// Command line arguments
			/// </summary>
			public class CommandLineArguments : CommandLineArgumentsBase
			{
				/// <summary>
				/// Name of the connection to remove
				/// </summary>
				[Argument(ArgumentType.Required, LongName = "name", ShortName = "n")]
				public string Name;
			}

			protected override int DoExecute()
			{
				// A false result from RemoveConnection becomes an exception, so an unknown name
				// gives exit code -1 and a not-found message.
				if (!ConnectionSettings.RemoveConnection(this.Arguments.Name))
				{
					throw new ApplicationException(string.Format("Connection [Name={0}] not found.", this.Arguments.Name));
				}

				return 0;
			}
		}
	}
}
