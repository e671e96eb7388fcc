using System;
using System.Data.OracleClient;
using System.IO;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;

#pragma warning disable CS1591

namespace App.Data
{
	/// <summary>
	/// Implements the IDatabaseSetup interface using OracleClient and Oracle.
	/// </summary>
	public sealed class OracleDatabaseSetup : IDatabaseSetup
	{
		#region Public Events

		/// <summary>
		/// This event is raised for all messages that are printed by the SQL scripts.
		/// </summary>
		public event EventHandler<RaltaDor.IceNet.Core.Runtime.MessageEventArgs> DisplayMessage;

		/// <summary>
		/// This event is raised, when a time-consuming application event should be executed.
		/// </summary>
		public event System.EventHandler<EventArgs> TimeForApplicationEvents;

		#endregion


		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Database connection string.</param>
		public OracleDatabaseSetup(string connectionString)
		{
			// The string is not checked here. Each operation opens and disposes its own connection
			// built from it.
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Expected database version.
		/// </summary>
		public static string SchemaVersion { get { return OracleDatabase.SchemaVersion; } }

		/// <summary>
		/// Build connection string.
		/// </summary>
		/// <param name="dbTnsName">TNS name of Oracle server.</param>
		/// <param name="dbUser">Oracle user.</param>
		/// <param name="dbPassword">Password.</param>
		/// <returns>connection string.</returns>
		public static string BuildConnectionString(string dbTnsName, string dbUser, string dbPassword)
		{
			// The password may be empty but not null; the TNS name and user must be non-empty.
			// Example: ("ORCL", "app", "pw") gives "Data Source=ORCL; User Id=app; Password=pw".
			if (String.IsNullOrEmpty(dbTnsName))
			{
				throw new ArgumentException("TNS name must not be empty.", "dbTnsName");
			}
			if (String.IsNullOrEmpty(dbUser))
			{
				throw new ArgumentException("Oracle user name must not be empty.", "dbUser");
			}
			if (dbPassword == null)
			{
				throw new ArgumentException("Oracle password must not be null.", "dbPassword");
			}

			return String.Format
			(
				"Data Source={0}; User Id={1}; Password={2}",
				dbTnsName,
				dbUser,
				dbPassword
			);
		}

		/// <summary>
		/// Parse connection string.
		/// </summary>
		/// <param name="connectionString">Connection string.</param>
		/// <param name="dbTnsName">TNS name of Oracle server.</param>
		/// <param name="dbUser">Oracle user.</param>
		/// <param name="dbPassword">Password.</param>
		public static void ParseConnectionString(string connectionString, out string dbTnsName, out string dbUser, out string dbPassword)
		{
			if (String.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentException("The connection string must not be empty.", "connectionString");
			}

			// OracleConnectionStringBuilder throws ArgumentException if the string cannot be
			// parsed as key=value pairs.
			OracleConnectionStringBuilder connectionStringBuilder = new OracleConnectionStringBuilder(connectionString);
			dbTnsName = connectionStringBuilder.DataSource;
			dbUser = connectionStringBuilder.UserID;
			dbPassword = connectionStringBuilder.Password;
		}

		#endregion


		#region Implemented Methods (IDatabaseSetup)

		/// <summary>
		/// Try to open the database server and perform a simple test.
		/// </summary>
		/// <param name="errorMessage">This contains the error message, if the test has failed.</param>
		/// <returns>true, if successful.</returns>
		public bool TestServerConnection(out string errorMessage)
		{
			// Failures are reported through the return value and errorMessage instead of being
			// thrown.
			Log.Debug("Enter CDatabaseSetup.TestServerConnection...");

			bool ok = true;
			errorMessage = "";

			try
			{
				using (OracleConnection newConnection = new OracleConnection(this.connectionString))
				{
					//
					// Define an event handler for InfoMessages. The Oracle driver will not generate exceptions
					// for Oracle warnings, but rather raises this event. This event handler forwards the Oracle warning message
					// to the DisplayMessage event.
					//
					newConnection.InfoMessage += new OracleInfoMessageEventHandler(this.OnInfoMessage);
					
					newConnection.Open();

					// Test connection with some simple statement.
					using (OracleCommand newCommand = new OracleCommand("SELECT 1 FROM dual", newConnection))
					{
						// OracleClient returns an Oracle NUMBER as decimal. Any other result type
						// makes the cast throw, and the test reports failure.
						_ = (decimal)newCommand.ExecuteScalar();
					}
				}
			}
			catch (Exception e)
			{
				ErrorLogger.LogException(e);
				ok = false;
				errorMessage = e.Message;
			}

			Log.DebugFormat("Leave CDatabaseSetup.TestServerConnection, return [{0}], errorMessage = [{1}].", ok, errorMessage);

			return ok;
		}

		/// <summary>
		/// Retrieve the version of the database SQL-script for the database.
		/// </summary>
		/// <param name="isIceNetDatabase">true if the database is an IceNet-Database.</param>
		/// <param name="databaseVersion">string containing the database version.</param>
		/// <param name="isMatching">true if the database matches the expected version.</param>
		/// <param name="isUpgradeable">true if the database can be upgraded to the expected version.</param>
		public void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
		{
			// The caller gets these defaults when there is no T_VERSION table or no DBSCHEMA row.
			isIceNetDatabase = false;
			databaseVersion = "";
			isMatching = false;
			isUpgradeable = false;

			using (OracleConnection newConnection = new OracleConnection(this.connectionString))
			{
				//
				// Define an event handler for InfoMessages. The Oracle driver will not generate exceptions
				// for Oracle warnings, but rather raises this event. This event handler forwards the Oracle warning message
				// to the DisplayMessage event.
				//
				newConnection.InfoMessage += new OracleInfoMessageEventHandler(this.OnInfoMessage);

				newConnection.Open();

				//
				// Check the existence of at least one IceNet internal table to ensure, that we do NOT
				// attempt to upgrade any database.
				//
				using (OracleCommand newCommand = new OracleCommand(
					@"SELECT COUNT(*) FROM user_tables WHERE table_name = 'T_VERSION'", newConnection))
				{
					// user_tables lists only the tables of the connecting user's own schema. Unquoted
					// names are stored in upper case, hence 'T_VERSION'.
					decimal count = (decimal)newCommand.ExecuteScalar();
					isIceNetDatabase = count > 0;
				}

				//
				// If it really is an IceNet-database, get the database version and parse it.
				//
				if (isIceNetDatabase)
				{
					using (OracleCommand newCommand = new OracleCommand(
						@"SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'", newConnection))
					{
						// The result is null when no DBSCHEMA row exists and DBNull when c_version
						// is null. In both cases the defaults are kept.
						object result = newCommand.ExecuteScalar();
						if (result != null && result is System.String)
						{
							// new Version below throws if the stored text is not two to four
							// dotted numbers.
							databaseVersion = (string)result;

							// Check if we have the expected version!
							Version actualDbVersion = new Version(databaseVersion);
							// Version also compares Build and Revision, and an absent part counts
							// as -1. So a stored "1.2" against an expected "1.2.0" is not
							// matching, but it is upgradeable.
							isMatching = (actualDbVersion == new Version(SchemaVersion));
							isUpgradeable = actualDbVersion < new Version(SchemaVersion);
						}
					}
				}
			}
		}

		/// <summary>
		/// Upgrade the database from the actual db-version to the expected version.
		/// </summary>
		public void UpgradeDatabase()
		{
			Log.Debug("===");
			Log.Debug("=== Upgrading database...");
			Log.Debug("===");

			using (OracleConnection newConnection = new OracleConnection(this.connectionString))
			{
				//
				// Define an event handler for InfoMessages. The Oracle driver will not generate exceptions
				// for Oracle warnings, but rather raises this event. This event handler forwards the Oracle warning message
				// to the DisplayMessage event.
				//
				newConnection.InfoMessage += new OracleInfoMessageEventHandler(this.OnInfoMessage);
				
				newConnection.Open();

				Log.DebugFormat("Upgrading database...");

				// A package body compiles only after its spec, and the cache procedure can only be
				// called once both exist. All steps run on this one connection.
				this.ExecuteScriptFile(newConnection, "spdm_upgrade.sql", true);
				this.ExecuteScriptFile(newConnection, "spdm_procs.spc", true);
				this.ExecuteScriptFile(newConnection, "spdm_procs.bdy", true);
				this.ExecuteSql(newConnection, @"DECLARE BEGIN spdm_procs.up_spdm_user_cache_initialize; END;");
			}
		}

		/// <summary>
		/// Create the database.
		/// </summary>
		public void CreateDatabase()
		{
			using (OracleConnection newConnection = new OracleConnection(this.connectionString))
			{
				//
				// Define an event handler for InfoMessages. The Oracle driver will not generate exceptions
				// for Oracle warnings, but rather raises this event. This event handler forwards the Oracle warning message
				// to the DisplayMessage event.
				//
				newConnection.InfoMessage += new OracleInfoMessageEventHandler(this.OnInfoMessage);
				
				newConnection.Open();

				Log.Debug("===");
				Log.Debug("=== Creating database schema and procedures...");
				Log.Debug("===");

				// spdm_schema.pdc is sent statement by statement. The package and data scripts are
				// each sent as one command, so PL/SQL blocks keep their semicolons.
				this.ExecuteScriptFile(newConnection, "spdm_schema.pdc");
				this.ExecuteScriptFile(newConnection, "spdm_procs.spc", true);
				this.ExecuteScriptFile(newConnection, "spdm_procs.bdy", true);
				this.ExecuteScriptFile(newConnection, "spdm_data.pdc", true);
			}
		}

		/// <summary>
		/// Drop the database.
		/// </summary>
		public void DropDatabase()
		{
			using (OracleConnection newConnection = new OracleConnection(this.connectionString))
			{
				//
				// Define an event handler for InfoMessages. The Oracle driver will not generate exceptions
				// for Oracle warnings, but rather raises this event. This event handler forwards the Oracle warning message
				// to the DisplayMessage event.
				//
				newConnection.InfoMessage += new OracleInfoMessageEventHandler(this.OnInfoMessage);
				
				newConnection.Open();

				Log.Debug("===");
				Log.Debug("=== Dropping database schema and procedures...");
				Log.Debug("===");


				// Each drop runs in its own BEGIN/EXCEPTION block, so a failing object is printed
				// with DBMS_OUTPUT and the loop goes on. CASCADE CONSTRAINTS removes foreign keys
				// that point at a table, so the drop order of tables does not matter. Each "" in
				// this verbatim string is one double quote, so the name is used with its exact
				// case.
				string anonymousBlock = @"BEGIN
	                    FOR cur_rec IN (SELECT object_name FROM user_objects WHERE object_type = 'TABLE' AND (object_name LIKE 'T_XO_%' OR object_name LIKE 'T_XR_%')) LOOP
		                    BEGIN
			                    EXECUTE IMMEDIATE 'DROP TABLE ""' || cur_rec.object_name || '"" CASCADE CONSTRAINTS';
		                    EXCEPTION
			                    WHEN OTHERS	THEN
				                    DBMS_OUTPUT.put_line('FAILED: DROP TABLE ""' || cur_rec.object_name || '""');
			                    END;
	                    END LOOP;

	                    FOR cur_rec IN (SELECT object_name FROM user_objects WHERE object_type = 'SEQUENCE' AND (object_name LIKE 'SQ_XR_%')) LOOP
		                    BEGIN
			                    EXECUTE IMMEDIATE 'DROP SEQUENCE ""' || cur_rec.object_name || '""';
		                    EXCEPTION
			                    WHEN OTHERS	THEN
				                    DBMS_OUTPUT.put_line('FAILED: DROP SEQUENCE ""' || cur_rec.object_name || '""');
			                    END;
	                    END LOOP;
                    END;";

				Log.Debug(anonymousBlock);

				this.ExecuteSql(newConnection, anonymousBlock);
				this.ExecuteScriptFile(newConnection, "spdm_drop.pdc");
			}
		}
		#endregion


		#region Methods

		/// <summary>
		/// Execute a batch of SQL statements
		/// </summary>
		/// <param name="dbConn">Database connection.</param>
		/// <param name="scriptName">Name of batch to be executed.</param>
		internal void ExecuteScriptFile(OracleConnection dbConn, string scriptName)
		{
			// Statement-by-statement mode: each line ending in ';' closes one statement and sends
			// it.
			this.ExecuteScriptFile(dbConn, scriptName, false);
		}

		/// <summary>
		/// Execute a batch of SQL statements
		/// </summary>
		/// <param name="dbConn">database connection.</param>
		/// <param name="scriptName">name of batch to be executed.</param>
		/// <param name="wrap">true, if complete script should be executed as single command</param>
		internal void ExecuteScriptFile(OracleConnection dbConn, string scriptName, bool wrap)
		{
			OracleCommand execCmd;
			Stream sqlStream;

			// Open script file as a stream
			sqlStream = typeof(OracleDatabaseSetup).Assembly.GetManifestResourceStream("RaltaDor.IceNet.CoreImpl.Database.Oracle.Setup." + scriptName);
			// The resource name is the fixed prefix plus scriptName. An unknown name gives a null
			// stream, and StreamReader then throws ArgumentNullException.
			using (StreamReader reader = new StreamReader(sqlStream))
			{
				// Processing
				String sqlText = "";
				String rawLine;

				while ((rawLine = reader.ReadLine()) != null)
				{
					/*
					 * Line contains a End-of-Line-Comment (--), but comment
					 * character is not at first position. That means we need
					 * a additional check, if the End-of-Line-Comment is inside
					 * a String
					 */
					int indEndOfLineComment = rawLine.IndexOf("--");
					int indCStyleComment = rawLine.IndexOf("/*");
					if (indEndOfLineComment > 0)
					{
						rawLine = rawLine.Substring(0, indEndOfLineComment);
					}
					if (indCStyleComment > 0)
					{
						rawLine = rawLine.Substring(0, indCStyleComment);
					}

					// Remove whitespace
					rawLine = rawLine.Trim(' ', '\t');

					// Without wrap, a line ending in ';' closes the buffered statement and sends
					// it. With wrap, every kept line is only collected, semicolons included. Lines
					// starting with '--' or PROMPT, and lines equal to '/', 'EXIT' or 'SET
					// SERVEROUTPUT ON', are dropped.
					if (!wrap && rawLine.EndsWith(";") && !rawLine.StartsWith("--") && !rawLine.StartsWith("PROMPT"))
					{
						/*
						 * this is a single SQL command terminated by
						 * ';' - do not include this char in the final
						 * statement, here - otherwise the database will
						 * complain! For any reason the last comma is
						 * optional...
						 */
						sqlText = sqlText + rawLine.Replace(';', ' ');
						// Every ';' on the line becomes a space, not only the last one. The lines
						// buffered before it form the start of the statement.
						execCmd = new OracleCommand(sqlText, dbConn);
						execCmd.CommandTimeout = 3600;
						try
						{
							execCmd.ExecuteNonQuery();
						}
						catch (OracleException e)
						{
							// The server error is shown to the caller first, then rethrown, so the
							// rest of the script is not run.
							RaiseDisplayMessage(@"*** SQL Error ***");
							RaiseDisplayMessage(e.ToString());
							RaiseDisplayMessage("");

							throw;
						}

						// execute event loop
						this.RaiseTimeForApplicationEvents();

						// and reset the buffer
						sqlText = "";
					}
					else if (!rawLine.StartsWith("--") && !rawLine.StartsWith("PROMPT") && !rawLine.Equals("/") && !rawLine.Equals("EXIT") && !rawLine.Equals("SET SERVEROUTPUT ON"))
					{
						/*
						 * Just add the current line to the SQL text.
						 * Don't determine anything here - the logic
						 * above will handle this!
						 *
						 * Don't add PLSQL-keywords, too!
						 */
						sqlText = sqlText + rawLine + "\n";
					}
				}

				/*
				 * final check, if SQL text holds a wrapped command.
				 * In this case we really should execute this command
				 * as well ...
				 */
				if (wrap)
				{
					// With wrap, the whole script is sent here once as a single command. Without
					// wrap, lines after the last ';'-terminated line are not sent.
					try
					{
						execCmd = new OracleCommand(sqlText, dbConn);
						execCmd.CommandTimeout = 3600;
						execCmd.ExecuteNonQuery();
					}
					catch (OracleException e)
					{
						RaiseDisplayMessage(@"*** SQL Error ***");
						RaiseDisplayMessage(e.ToString());
						RaiseDisplayMessage("");

						throw;
					}
				}
			}
		}

		/// <summary>
		/// Execute a batch of SQL statements
		/// </summary>
		/// <param name="dbConn">Database connection.</param>
		/// <param name="statements">Statements to execute.</param>
		internal void ExecuteSql(OracleConnection dbConn, string statements)
		{
			try
			{
				OracleCommand execCmd = new OracleCommand(statements, dbConn);
				execCmd.CommandTimeout = 3600;
				execCmd.ExecuteNonQuery();
			}
			catch (OracleException e)
			{
				RaiseDisplayMessage(@"*** SQL Error ***");
				RaiseDisplayMessage(e.ToString());
				RaiseDisplayMessage("");

				throw;
			}

			// Gives the caller a turn after each executed statement. Without subscribers nothing
			// happens.
			this.RaiseTimeForApplicationEvents();
		}

		/// <summary>
		/// Event handler for OracleInfoMessageEventHandler events.
		/// </summary>
		/// <param name="sender">OracleConnection instance that produced the message.</param>
		/// <param name="e">Details about the notification.</param>
		private void OnInfoMessage(object sender, OracleInfoMessageEventArgs e)
		{
			// Forwards server info messages from the connection to DisplayMessage, so warnings
			// reach the caller.
			this.RaiseDisplayMessage(e.Message);
		}

		private void RaiseDisplayMessage(string aMessage)
		{
			if (this.DisplayMessage != null)
			{
				this.DisplayMessage(this, new RaltaDor.IceNet.Core.Runtime.MessageEventArgs(aMessage));
			}
		}

		private void RaiseTimeForApplicationEvents()
		{
			if (this.TimeForApplicationEvents != null)
			{
				this.TimeForApplicationEvents(this, new EventArgs());
			}
		}

		#endregion


		#region Members

		/// <summary>
		/// Logger of this class.
		/// </summary>
		private static readonly RaltaDor.IceNet.Core.Runtime.ILogger Log = LoggerFactory.GetLogger("ic.db.or.sp");

		#endregion

		private string connectionString;
	}
}

#pragma warning restore
