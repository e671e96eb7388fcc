/*
 * Public SDK front end for setting up SQL Server databases. SqlDatabaseSetup creates an
 * implementation object for one server and wraps that object's setup login and initial settings in
 * SDK types. It passes existence checks, status queries, create, upgrade and drop calls to the
 * implementation, each by database name. An empty or null user name makes the implementation use a
 * trusted connection. Before a database is created, each SqlDatabaseLogin is turned into the
 * implementation's user type. Implementation events are raised again with this object as sender.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RaltaDor.IceNet.CoreImpl.Database.Sql;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Database.Sql
{
	/// <summary>
	/// Mirrors the implementation's setup login: every property reads or writes the wrapped
	/// SetupLogin directly.
	/// </summary>
	public class SqlDatabaseSetupLogin
	{
		#region Variable declarations

		private DatabaseSetupImpl.SetupLogin m_pImpl;

		#endregion

		#region Object creation and destruction

		/// <summary>
		/// Only assembly code creates this wrapper, as SqlDatabaseSetup does from its
		/// implementation's SetupLoginInfo.
		/// </summary>
		internal SqlDatabaseSetupLogin(DatabaseSetupImpl.SetupLogin pImpl)
		{
			m_pImpl = pImpl;
		}

		#endregion

		#region Properties

		public bool UseTrustedConnection
		{
			get { return m_pImpl.UseTrustedConnection; }
			set { m_pImpl.UseTrustedConnection = value; }
		}

		public string Name
		{
			get { return m_pImpl.Name; }
			set { m_pImpl.Name = value; }
		}

		public string Password
		{
			get { return m_pImpl.Password; }
			set { m_pImpl.Password = value; }
		}

		#endregion
	}

	public sealed class SqlDatabaseSetup
	{
		#region Variable declarations

		/// <summary>
		/// Assembly code can reach these; the constructor builds both wrappers from this
		/// implementation.
		/// </summary>
		internal DatabaseSetupImpl 		  	m_pImpl;
		internal SqlDatabaseSetupLogin		m_pSetupLogin;
		internal SqlDatabaseInitialSettings	m_pInitialSettings;

		#endregion

		#region Object creation and destruction

		/// <summary>
		/// Server-only overload: the empty user name and password lead to a trusted connection.
		/// </summary>
		public SqlDatabaseSetup(string databaseServer)
			: this(databaseServer, "", "")
		{
		}

		public SqlDatabaseSetup(string databaseServer, string userName, string password)
		{
			m_pImpl = new DatabaseSetupImpl(databaseServer);
			// The wrappers are built only after the implementation exists, because they read its
			// SetupLoginInfo and InitialSettingsInfo.
			m_pSetupLogin = new SqlDatabaseSetupLogin(m_pImpl.SetupLoginInfo);
			m_pInitialSettings = new SqlDatabaseInitialSettings(m_pImpl.InitialSettingsInfo);

			// Example: a userName of "" or null sets UseTrustedConnection to true, while any
			// non-empty name sets it to false and stores the name and password for a SQL login.
			m_pImpl.SetupLoginInfo.UseTrustedConnection = System.String.IsNullOrEmpty(userName);
			m_pImpl.SetupLoginInfo.Name = userName;
			m_pImpl.SetupLoginInfo.Password = password;

			m_pImpl.DisplayMessage += new EventHandler<DatabaseSetupImpl.MessageEventArgs>(Impl_DisplayMessage);
			m_pImpl.TimeForApplicationEvents += new EventHandler<EventArgs>(Impl_TimeForApplicationEvents);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The implementation's schema version, readable without an instance.
		/// </summary>
		public static string DatabaseSchemaVersion
		{
			get { return DatabaseSetupImpl.DatabaseSchemaVersion; }
		}

		public string DatabaseServer
		{
			get { return m_pImpl.DatabaseServer; }
		}

		public SqlDatabaseSetupLogin SetupLogin
		{
			get { return m_pSetupLogin; }
		}

		public SqlDatabaseInitialSettings InitialSettings
		{
			get { return m_pInitialSettings; }
		}

		public event EventHandler<MessageEventArgs> DisplayMessage;

		public event EventHandler<EventArgs> TimeForApplicationEvents;

		#endregion

		#region Member functions

		public bool TestServerConnection(out string errorMessage)
		{
			return m_pImpl.TestServerConnection(out errorMessage);
		}

		public bool ExistsDatabase(string databaseName)
		{
			return m_pImpl.ExistsDatabase(databaseName);
		}

		public bool ExistsLogin(string loginName)
		{
			return m_pImpl.ExistsLogin(loginName);
		}

		public bool ExistsDatabaseUser(string databaseName, string userName)
		{
			return m_pImpl.ExistsDatabaseUser(databaseName, userName);
		}

		public void GetDatabaseStatus(
			string databaseName, out Boolean isIceNetDatabase, out String databaseVersion, out Boolean isMatching,
			out Boolean isUpgradeable)
		{
			m_pImpl.GetDatabaseStatus(
				databaseName, out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable);
		}

		public void CreateDatabase(string databaseName)
		{
			// Passes an empty user list, so the implementation receives no logins.
			CreateDatabase(databaseName, new List<SqlDatabaseLogin>());
		}

		public void CreateDatabase(string databaseName, List<SqlDatabaseLogin> ltDatabaseUsers)
		{
			// Each SDK login becomes one implementation DatabaseUser, in the same order, in a list
			// sized to the input count; a null list throws when its Count is read.
			List<DatabaseSetupImpl.DatabaseUser> ltUsers = CollectionUtils.Convert(ltDatabaseUsers,
				new List<DatabaseSetupImpl.DatabaseUser>(ltDatabaseUsers.Count),
				new CollectionUtils.Conversion<SqlDatabaseLogin, DatabaseSetupImpl.DatabaseUser>(
				delegate(SqlDatabaseLogin x)
				{
                    // WindowsLogin maps to the implementation's WindowsLogin and any other kind to
                    // SqlLogin; the name, password and database user name are copied as they are.
                    return new DatabaseSetupImpl.DatabaseUser(
						(x.LoginKind == SqlDatabaseLoginKind.WindowsLogin) ?
							DatabaseSetupImpl.LoginKind.WindowsLogin : DatabaseSetupImpl.LoginKind.SqlLogin,
                        x.Name, x.Password, x.DatabaseUserName);
				})
			);

			m_pImpl.CreateDatabase(databaseName, ltUsers);
		}

		public void CreateDatabase(string databaseName, List<SqlDatabaseLogin> ltDatabaseUsers, bool installInEmptyDatabase)
		{
			// Same conversion as the two-argument overload; installInEmptyDatabase is passed to
			// the implementation unchanged.
			List<DatabaseSetupImpl.DatabaseUser> ltUsers = CollectionUtils.Convert(ltDatabaseUsers,
				new List<DatabaseSetupImpl.DatabaseUser>(ltDatabaseUsers.Count),
				new CollectionUtils.Conversion<SqlDatabaseLogin, DatabaseSetupImpl.DatabaseUser>(
				delegate(SqlDatabaseLogin x)
				{
                    return new DatabaseSetupImpl.DatabaseUser(
						(x.LoginKind == SqlDatabaseLoginKind.WindowsLogin) ?
						DatabaseSetupImpl.LoginKind.WindowsLogin : DatabaseSetupImpl.LoginKind.SqlLogin,
                        x.Name, x.Password, x.DatabaseUserName);
				})
			);

			m_pImpl.CreateDatabase(databaseName, ltUsers, installInEmptyDatabase);
		}

		public void UpgradeDatabase(string databaseName)
		{
			m_pImpl.UpgradeDatabase(databaseName);
		}

		public void DropDatabase(string databaseName)
		{
			m_pImpl.DropDatabase(databaseName);
		}

		/// <summary>
		/// Static, so it needs no instance; it returns the implementation's connection string for
		/// the server and database.
		/// </summary>
		public static string GetConnectionString(string databaseServer, string databaseName)
		{
			return DatabaseSetupImpl.GetConnectionString(databaseServer, databaseName);
		}

		/// <summary>
		/// Same as above but with explicit database credentials rather than the default form.
		/// </summary>
		public static string GetConnectionString(string databaseServer, string databaseName, string databaseUserName, string databasePassword)
		{
			return DatabaseSetupImpl.GetConnectionString(databaseServer, databaseName, databaseUserName, databasePassword);
		}

		private void Impl_DisplayMessage(object sender, DatabaseSetupImpl.MessageEventArgs e)
		{
			// Copies the message into the SDK event type; if no handler is attached, the message
			// is dropped.
			if (DisplayMessage != null)
				DisplayMessage(this, new MessageEventArgs(e.Message));
		}

		private void Impl_TimeForApplicationEvents(object sender, EventArgs e)
		{
			if (TimeForApplicationEvents != null)
				TimeForApplicationEvents(this, new EventArgs());
		}

		#endregion
	}
}
