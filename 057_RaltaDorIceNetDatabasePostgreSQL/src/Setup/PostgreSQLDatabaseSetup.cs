using System;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.PostgreSQL.Setup
{
    using Database = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    /// <summary>
    /// The PostgreSQL package database setup service.
    /// </summary>
    public class PostgreSQLDatabaseSetup : IDatabaseSetup
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILogger s_pLog = qwqhmi.semqkr("ic.db.pg.sp");

        /// <summary>
        /// This class only passes calls on to the inner setup object and raises its events again
        /// with itself as the sender.
        /// </summary>
        private readonly Database.PostgreSQLDatabaseSetup m_pSetup;

        /// <summary>
        /// Messages intended for display to end user.
        /// </summary>
        public event EventHandler<MessageEventArgs> DisplayMessage;

        /// <summary>
        /// Time for application to preform configuration operations.
        /// </summary>
        public event EventHandler<EventArgs> TimeForApplicationEvents;

        /// <summary>
        /// Initializes a new instance of the PostgreSQLDatabaseSetup class.
        /// </summary>
        /// <param name="connectionString">The connection string of database to be handled by the factory.</param>
        public PostgreSQLDatabaseSetup(string connectionString)
        {
            // Handlers are attached in the constructor, so messages raised by any later call reach
            // this object's subscribers.
            m_pSetup = new Database.PostgreSQLDatabaseSetup(connectionString);
            m_pSetup.DisplayMessage += fn_DisplayMessage;
            m_pSetup.TimeForApplicationEvents += fn_TimeForApplicationEvents;
        }

        /// <summary>
        /// Constructs a PostgreSQL connection string.
        /// </summary>
        /// <param name="server">PostgreSQL server name.</param>
        /// <param name="port">PostgreSQL server port.</param>
        /// <param name="database">Database name.</param>
        /// <param name="userName">Login name.</param>
        /// <param name="password">Password.</param>
        /// <returns>PostgreSQL connection string.</returns>
        public static string GetConnectionString(string server, int port, string database, string userName, string password)
        {
            // Building and splitting the connection string both use the inner class, so the two
            // stay inverse to each other.
            return Database.PostgreSQLDatabaseSetup.GetConnectionString(server, port, database, userName, password);
        }

        /// <summary>
        /// Splits a connection string to a set of parameters.
        /// </summary>
        /// <param name="connectionString">The database connection string.</param>
        /// <param name="server">PostgreSQL server name.</param>
        /// <param name="port">PostgreSQL server port.</param>
        /// <param name="database">Database name.</param>
        /// <param name="userName">Login name.</param>
        /// <param name="password">Password.</param>
        public static void SplitConnectionString(string connectionString, out string server, out int port, out string database, out string userName, out string password)
        {
            // Every out value comes from the inner class unchanged, including the port as an int.
            Database.PostgreSQLDatabaseSetup.SplitConnectionString(connectionString, out server, out port, out database, out userName, out password);
        }

        /// <summary>
        /// Tests connection to a PostgreSQL server.
        /// </summary>
        /// <param name="errorMessage">The error message if method call fails.</param>
        /// <returns>True, if connection is successful. False, in otherwise.</returns>
        public bool TestServerConnection(out string errorMessage)
        {
            // Failures are reported through the return value and errorMessage rather than through
            // an exception.
            return m_pSetup.TestServerConnection(out errorMessage);
        }

        /// <summary>
        /// Gets generic or IceNet database status information.
        /// </summary>
        /// <param name="isIceNetDatabase">Output. True, if it's IceNet database, false otherwise.</param>
        /// <param name="databaseVersion">Output. Database version.</param>
        /// <param name="isMatching">Output. Does database match expected version?</param>
        /// <param name="isUpgradeable">Output. Database can be upgraded.</param>
        public void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
        {
            // isMatching and isUpgradeable are only meaningful together with isIceNetDatabase.
            m_pSetup.GetDatabaseStatus(out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable);
        }

        /// <summary>
        /// Upgrades the database. Must be handled inside a try...catch block.
        /// </summary>
        public void UpgradeDatabase()
        {
            // Exceptions from the inner setup pass through unchanged, so callers must catch them.
            m_pSetup.UpgradeDatabase();
        }

        /// <summary>
        /// Creates the database. Must be handled inside a try...catch block.
        /// </summary>
        public void CreateDatabase()
        {
            // CreateDatabase is also called by the test base during test setup.
            m_pSetup.CreateDatabase();
        }

        /// <summary>
        /// Drops the database. Must be handled inside a try...catch block. DESTROYS DATA.
        /// </summary>
        public void DropDatabase()
        {
            // This destroys data, and exceptions pass through to the caller.
            m_pSetup.DropDatabase();
        }

        /// <summary>
        /// A new MessageEventArgs is raised with this object as the sender, so subscribers never
        /// see the inner setup object.
        /// </summary>
        private void fn_DisplayMessage(object sender, MessageEventArgs e)
        {
            // This checks for subscribers so that no event is raised when nobody has attached a
            // handler.
            if (DisplayMessage != null)
                DisplayMessage(this, new MessageEventArgs(e.Message));
        }

        /// <summary>
        /// A fresh EventArgs is passed on with this object as the sender, in the same way as
        /// DisplayMessage.
        /// </summary>
        private void fn_TimeForApplicationEvents(object sender, EventArgs e)
        {
            if (TimeForApplicationEvents != null)
                TimeForApplicationEvents(this, new EventArgs());
        }
    }
}
