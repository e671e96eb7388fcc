/*
 * Wraps an OracleDatabaseSetup bound to one connection string and offers its connection test,
 * status query, create, upgrade and drop operations through the IDatabaseSetup interface. The two
 * static helpers build a connection string from TNS name, user and password, or split one back
 * into those parts, without needing an instance. Message and application-event notifications
 * raised by the inner setup are re-raised from this object, so subscribers see this wrapper as the
 * sender.
 */
using System;

using Oracle.ManagedDataAccess.Client;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;

namespace RaltaDor.IceNet.Database.OracleOci64.Setup
{
	public class OracleOci64DatabaseSetup : IDatabaseSetup
	{
		#region [ Private Elements ]

		private static readonly ILogger s_log = qwqhmi.semqkr("ic.db.or.sp");
		private OracleDatabaseSetup m_ceOracleDatabaseSetup;
		#endregion

		#region [ Constructors & Destructors ]

		public OracleOci64DatabaseSetup(string connectionString)
		{
			m_ceOracleDatabaseSetup = new OracleDatabaseSetup(connectionString);
			// Subscribing here means notifications from any later operation reach this wrapper's
			// events, while outside handlers receive only events raised after they attach.
			m_ceOracleDatabaseSetup.DisplayMessage += OracleDatabaseSetup_DisplayMessage;
			m_ceOracleDatabaseSetup.TimeForApplicationEvents += OracleDatabaseSetup_TimeForApplicationEvents;
		}

		#endregion

		#region [ Public Elements ]

		/// <summary>
		/// Counterpart of SplitConnectionString, and like it delegates to the inner class's static
		/// methods.
		/// </summary>
		public static string GetConnectionString(string dbTnsName, string dbUser, string dbPassword)
			{ return OracleDatabaseSetup.BuildConnectionString(dbTnsName, dbUser, dbPassword); }

		public static void SplitConnectionString(string connectionString, out string dbTnsName, out string dbUser, out string dbPassword)
			{ OracleDatabaseSetup.ParseConnectionString(connectionString, out dbTnsName, out dbUser, out dbPassword); }

		public bool TestServerConnection(out string errorMessage)
			{ return m_ceOracleDatabaseSetup.TestServerConnection(out errorMessage); }

		public void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
			{ m_ceOracleDatabaseSetup.GetDatabaseStatus(out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable); }

		public void UpgradeDatabase()
			{ m_ceOracleDatabaseSetup.UpgradeDatabase(); }

		public void CreateDatabase()
			{ m_ceOracleDatabaseSetup.CreateDatabase(); }

		public void DropDatabase()
			{ m_ceOracleDatabaseSetup.DropDatabase(); }

		#endregion

		#region [ Private Methods ]

		private void OracleDatabaseSetup_DisplayMessage(object sender, MessageEventArgs e)
		{
			// Skips raising when there are no subscribers; otherwise forwards only the message
			// text in new arguments, with this wrapper as sender.
			if (DisplayMessage != null)
				DisplayMessage(this, new MessageEventArgs(e.Message));
		}

		private void OracleDatabaseSetup_TimeForApplicationEvents(object sender, EventArgs e)
		{
			if (TimeForApplicationEvents != null)
				TimeForApplicationEvents(this, new EventArgs());
		}
		#endregion

		#region [ Public Events ]

		public event EventHandler<MessageEventArgs> DisplayMessage;
		public event EventHandler<EventArgs> TimeForApplicationEvents;

		#endregion
	}
}
