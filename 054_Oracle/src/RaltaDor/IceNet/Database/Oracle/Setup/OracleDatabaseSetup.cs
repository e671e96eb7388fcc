/*
 * Exposes Oracle database setup tasks (connection test, status query, upgrade, create and drop) by
 * forwarding each call to one ImplementationBase object made in the constructor. The static
 * helpers pass the building and splitting of connection strings through to ImplementationBase
 * without needing a setup instance. Messages and application-event signals raised by the
 * implementation are raised again from this object, with itself as sender, so subscribers never
 * receive the inner object. Subscribers must be attached before calling an operation, because a
 * signal raised while no handler is attached is dropped.
 */
using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Database.Oracle;

namespace RaltaDor.IceNet.Database.Oracle.Setup
{
	///-------------------------------------------------------------------------------
	///
	/// <summary>
	/// Manages the setup of the database.
	/// </summary>
	///
	///-------------------------------------------------------------------------------

	public class OracleDatabaseSetup : Core.Database.Implementation.IDatabaseSetup
	{
		private static readonly ILogger s_pLog =
			LogManager.CreateInstance("ic.db.or.sp");

		/// <summary>
		/// Raised with this object as sender each time the implementation raises its own
		/// DisplayMessage, carrying a new MessageEventArgs with the same text.
		/// </summary>
		public event EventHandler <MessageEventArgs> DisplayMessage;

		public event EventHandler <EventArgs> TimeForApplicationEvents;

		//============================================================
		// <T>Get database connection string.</T>
		//
		// <P>dbTnsName</P>
		// <P>dbUser</P>
		// <P>dbPassword</P>
        // <R>Connection string.</R>
		//============================================================

		public static string GetConnectionString(
			string dbTnsName, 
			string dbUser, 
			string dbPassword)
		{
			return ImplementationBase.GetConnectionString (dbTnsName, dbUser, dbPassword);
		}

		//============================================================
		// <T>Split connection string.</T>
		//
		// <P>connectionString</P>
		// <P>dbTnsName</P>
		// <P>dbUser</P>
		// <P>dbPassword</P>
		//============================================================

		public static void SplitConnectionString(
			string connectionString, 
			out string dbTnsName, 
			out string dbUser, 
			out string dbPassword)
		{
			// The out values are assigned by ImplementationBase; how the string is parsed, and
			// what a malformed one yields, is decided there.
			ImplementationBase.SplitConnectionString (
				connectionString, 
				out dbTnsName, 
				out dbUser, 
				out dbPassword);
		}



		//============================================================
		// <T>Create setup object.</T>
		//
		// <P>connectionString - database connection string.</P>
		//============================================================

		public OracleDatabaseSetup(string connectionString)
		{
			// Every instance method forwards to this object, so it is created first; the
			// connection string is handed over as given, with no check here.
			m_pImpl = new ImplementationBase(connectionString);

			// Both events are hooked in the constructor, before any operation can run, so messages
			// raised during the first call already reach this class's subscribers.
			m_pImpl.DisplayMessage += new EventHandler<MessageEventArgs> (Impl_OnMessage);
			m_pImpl.TimeForApplicationEvents += new EventHandler<EventArgs> (Impl_TimeForApplicationEvents);
		}


		private ImplementationBase 	m_pImpl;

		//============================================================
		// <T>Query database setup.</T>
		//
		// <P>errorMessage - where to put error message on failure.</P>
        // <R>True if queried successfully. If a fatal error returns false.</R>
		//============================================================

		public bool TestServerConnection (out string errorMessage)
		{
			// The result and the error message are passed back unchanged, so all failure handling
			// happens inside ImplementationBase.
			return m_pImpl.TestServerConnection (out errorMessage);
		}

		//============================================================
		// <T>Get database version.</T>
		//
		// <P>isIceNetDatabase</P>
		// <P>databaseVersion</P>
		// <P>isMatching</P>
		// <P>isUpgradeable</P>
		//============================================================

		public void GetDatabaseStatus (out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
		{
			// All four out values come from the implementation and are returned without
			// interpretation; this class does not choose between UpgradeDatabase and
			// CreateDatabase.
			m_pImpl.GetDatabaseStatus (out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable);
		}

		//===========================================================
		// <T>Upgrade to new version.</T>
		//
		//===========================================================

		public void UpgradeDatabase ()
		{
			m_pImpl.UpgradeDatabase ();
		}

		//===========================================================
		// <T>Create database.</T>
		//
		// <P>Throws exception on failure.</P>
		//===========================================================

		public void CreateDatabase ()
		{
			// Any exception thrown by the implementation is not caught here and reaches the
			// caller.
			m_pImpl.CreateDatabase ();
		}

		//===========================================================
		// <T>Drop database.</T>
		//
		// <P>Throws exception on failure.</P>
		//===========================================================

		public void DropDatabase ()
		{
			m_pImpl.DropDatabase ();
		}

		//===========================================================
		// <T>Process message from implementation.</T>
		//
		//===========================================================

		private void Impl_OnMessage (Object sender, MessageEventArgs e)
		{
			// The event is raised only when a handler is attached; a new MessageEventArgs is built
			// from e.Message rather than forwarding e itself.
			if (DisplayMessage != null)
			{
				DisplayMessage (this, new MessageEventArgs (e.Message));
			}
		}

		//===========================================================
		// <T>Process message from implementation.</T>
		//
		//===========================================================

		private void Impl_TimeForApplicationEvents (Object sender, EventArgs e)
		{
			if (TimeForApplicationEvents != null)
			{
				// Both the sender and the argument are replaced: this object is sent with a new
				// empty EventArgs, so the implementation's own objects are not passed on.
				TimeForApplicationEvents (this, new EventArgs());
			}
		}
	}
}
