/*
 * Puts a public API over an Oracle setup implementation object. The constructor stores the TNS
 * name, user and password, builds a connection string from them and gives it to the
 * implementation. It then subscribes to the implementation's message and application-events
 * notifications. The connection test, status query, create, upgrade and drop calls are passed
 * straight through to that object. Notifications are raised again with this wrapper as sender, and
 * messages are copied into the SDK's own MessageEventArgs, so callers never handle the
 * implementation's event types.
 */
using System;


using log4net;

namespace RaltaDor.IceNet.Sdk.Database.Oracle
{
	public class OracleDatabaseSetup
	{
		#region Variable declarations

		private DatabaseSetupImpl 		m_pImpl;

        private static readonly ILog s_pLog = LogManager.GetLogger("ic.db.or.sp");
 
		#endregion

		#region Object creation and destruction

        public OracleDatabaseSetup(string dbTnsName, string dbUser, string dbPassword)
		{
			DbTnsName = dbTnsName;
			DbUser = dbUser;
			DbPassword = dbPassword;

			// The connection string is read once here; the credential properties have private
			// setters, so the implementation keeps these values for its lifetime.
			m_pImpl = new DatabaseSetupImpl(ConnectionString);
			m_pImpl.OnMessage += new EventHandler<DatabaseSetupImpl.MessageEventArgs>(Impl_OnMessage);
			m_pImpl.TimeForApplicationEvents += new EventHandler<EventArgs>(Impl_TimeForApplicationEvents);
		}

		#endregion

		#region Properties

		public string DbTnsName { get; private set; }

		public string DbUser { get; private set; }

		public string DbPassword { get; private set; }

		public event EventHandler<MessageEventArgs> DisplayMessage;

		public event EventHandler<EventArgs> TimeForApplicationEvents;

		#endregion
		
		#region Member functions

		public static string GetConnectionString(string dbTnsName, string dbUser, string dbPassword)
		{
			return DatabaseSetupImpl.GetConnectionString(dbTnsName, dbUser, dbPassword);
		}

		public bool TestServerConnection(out string errorMessage)
		{
			return m_pImpl.TestServerConnection(out errorMessage);
		}

		public void GetDatabaseStatus(
			out Boolean isIceNetDatabase, out String databaseVersion, out Boolean isMatching, out Boolean isUpgradeable)
		{
			m_pImpl.GetDatabaseStatus(
				out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable);
		}

		public void UpgradeDatabase()
		{
			m_pImpl.UpgradeDatabase();
		}

		public void CreateDatabase()
		{
			m_pImpl.CreateDatabase();
		}

		public void DropDatabase()
		{
			m_pImpl.DropDatabase();
		}

		private string ConnectionString
		{
			get { return GetConnectionString(DbTnsName, DbUser, DbPassword); }
		}

		private void Impl_OnMessage(object sender, DatabaseSetupImpl.MessageEventArgs e)
		{
			// The event is raised only when a handler is attached, which avoids invoking a null
			// delegate; the text is copied into the SDK event type.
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
