using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using Npgsql;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Setup class for database setup and upgrade to the current database schema.
/// </summary>
public sealed class PostgreSQLDatabaseSetup : IDatabaseSetup
{
    // ****************************************************************************************
    // Private definitions
    // ****************************************************************************************

    #region Logger

    private static readonly ILogger sLogger = qwqhmi.semqkr( "ic.db.pg.sp" );

    #endregion

    private string mConnectionString;

    // ****************************************************************************************
    // IDatabaseSetup Interface
    // ****************************************************************************************

    #region Events
    
    /// <summary>
    /// Event: Display a message...
    /// </summary>
    public event EventHandler<MessageEventArgs> DisplayMessage;

    /// <summary>
    /// Event: Time to signal the application to absorb events, so it is not perceived to be stalled.
    /// </summary>
    public event EventHandler<EventArgs> TimeForApplicationEvents;
    #endregion
    #region Constants and Static Members, GetVersion

    /// <summary>
    /// Return the most recent compatible database version.
    /// </summary>
    public static string Version
    {
        get
        {
            return CDatabase.sVersion;
        }
    }

    #endregion
    #region Construction and Destruction

    /// <summary>
    /// Npgsql reads the switch at its first command, so a setup that runs before the factory sets
    /// it as well (see PostgreSQLDatabaseFactory).
    /// </summary>
    static PostgreSQLDatabaseSetup()
    {
        AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
    }

    /// <summary>
    /// Constructor for class CDatabaseSetup.
    /// </summary>
    /// <param name="connectionString">ADO.NET connection string</param>
    public PostgreSQLDatabaseSetup(string connectionString)
    {
        mConnectionString = connectionString;
    }

    /// <summary>
    /// Create a database connection string from the information provided.
    /// </summary>
    public static string GetConnectionString(string server, int port, string database, string userName, string password)
    {
        // The values are joined without escaping, so a value holding a semicolon changes the
        // string's meaning.
        return "Server=" + server + ";Port=" + port.ToString() + ";Database=" + database + ";User Id=" + userName + ";Password=" + password;
    }

    /// <summary>
    /// Create parts of a database connection string.
    /// </summary>
    public static void SplitConnectionString(string connectionString, out string server, out int port, out string database, out string userName, out string password)
    {
    //  Check if connectionString is provided

        if (String.IsNullOrEmpty(connectionString))
        {
            // An empty string is rejected before the Npgsql builder sees it.
            throw new ArgumentException("The connection string must not be empty.", "connectionString");
        }

    //  Split connectionString into its parts

        NpgsqlConnectionStringBuilder lConnectBuilder = new NpgsqlConnectionStringBuilder(connectionString);

        server = lConnectBuilder.Host;
        port = lConnectBuilder.Port;
        database = lConnectBuilder.Database;
        userName = lConnectBuilder.Username;
        password = lConnectBuilder.Password;
    }

    #endregion
    #region Database Connectivity and Status Checks

    /// <summary>
    /// Test database connection contained in class.
    /// </summary>
    /// <param name="errorMessage">error message from ADO.NET provider</param>
    /// <returns>true, when connection is successfully made</returns>
    public bool TestServerConnection(out string errorMessage)
    {
        sLogger.Debug("Enter CDatabaseSetup.TestServerConnection...");

        // Despite the name, true means the connection and query succeeded.
        bool lConnectException = true;
        errorMessage = "";

    //  Open connection

        try
        {
            using (NpgsqlConnection lPGConn = new NpgsqlConnection(mConnectionString))
            {
                lPGConn.Notification += this.OnPGNotification;
                lPGConn.Notice += this.OnPGMessage;

                lPGConn.Open();

                using (NpgsqlCommand lCommand = new NpgsqlCommand("SELECT 1", lPGConn))
                {
                    // SELECT 1 comes back as an integer, and this cast throws if a different type
                    // is returned.
                    int lRetval = (int)lCommand.ExecuteScalar();
                }
            }
        }
        catch (Exception e)
        {
            // Every failure, including bad credentials or an unreachable server, becomes a false
            // result with the provider's message.
            ExceptionHelper.IgnoreException(e);

            lConnectException = false;
            errorMessage = e.Message;
        }

        sLogger.DebugFormat("Leave CDatabaseSetup.TestServerConnection, return [{0}], errorMessage = [{1}].", lConnectException, errorMessage);

        return lConnectException;
    }

    /// <summary>
    /// Return the current database status.
    /// </summary>
    /// <param name="isIceNetDatabase">true, when database is a known ICE-Net database</param>
    /// <param name="databaseVersion">current database version</param>
    /// <param name="isMatching">true, when database version matches current application version</param>
    /// <param name="isUpgradeable">true, when database version is lower than current application</param>
    public void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
    {
        isIceNetDatabase = false;
        databaseVersion = "";
        isMatching = false;
        isUpgradeable = false;

    //  Open connection

        using (NpgsqlConnection lPGConn = new NpgsqlConnection(mConnectionString))
        {
            lPGConn.Notification += this.OnPGNotification;
            lPGConn.Notice += this.OnPGMessage;

            lPGConn.Open();

        //  Check if database is an ICE-Net database

            using (NpgsqlCommand lPGCommand = new NpgsqlCommand("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = 'public' AND table_name = 't_version'", lPGConn))
            {
                // A database is treated as an ICE-Net database when a t_version table exists in
                // the public schema.
                int result = Convert.ToInt32(lPGCommand.ExecuteScalar());

                isIceNetDatabase = result > 0;
            }

            if (isIceNetDatabase)
            {
            //  Get current version from database

                using (NpgsqlCommand lPGCommand = new NpgsqlCommand("SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'", lPGConn))
                {
                    object result = lPGCommand.ExecuteScalar();

                    // When no DBSCHEMA row exists, or its value is not a string, the version stays
                    // empty and both flags stay false.
                    if (result != null && result is string)
                    {
                        databaseVersion = (string)result;

                        // System.Version compares each part as a number, so "1.10" is higher than
                        // "1.9".
                        Version lDatabaseVersion = new Version(databaseVersion);
                        Version lAppVersion = new Version(Version);

                        isMatching = (lDatabaseVersion == lAppVersion ? true : false);
                        // A database newer than the application is neither matching nor
                        // upgradeable.
                        isUpgradeable = (lDatabaseVersion < lAppVersion ? true : false);
                    }
                }
            }
        }
    }
    #endregion
    #region CDatabaseSetup Interface: DatabaseSetup
    /// <summary>
    /// Upgrade database connecte by this class.
    /// </summary>
    public void UpgradeDatabase()
    {
        sLogger.Debug("===");
        sLogger.Debug("=== Upgrading database...");
        sLogger.Debug("===");

    //  Open connection

        using (NpgsqlConnection lPGConn = new NpgsqlConnection(mConnectionString))
        {
            lPGConn.Notification += this.OnPGNotification;
            lPGConn.Notice += this.OnPGMessage;

            lPGConn.Open();
            sLogger.DebugFormat("Upgrading database...");

        //  Run source
                
            RunSqlSource(lPGConn, "db_upgrade.sql");
            // Procedures are reloaded after the upgrade script, so they match the upgraded tables.
            RunSqlSource(lPGConn, "db_procs.sql");
                
        //  Load user cache

            RunSqlCommand(lPGConn, "SELECT up_spdm_user_cache_initialize()");
        }
    }

    /// <summary>
    /// Create a new database.
    /// </summary>
    public void CreateDatabase()
    {
        using (NpgsqlConnection lPGConn = new NpgsqlConnection(mConnectionString))
        {
            lPGConn.Notification += this.OnPGNotification;
            lPGConn.Notice += this.OnPGMessage;

            lPGConn.Open();
            
            sLogger.Debug("===");
            sLogger.Debug("=== Creating database schema and procedures...");
            sLogger.Debug("===");

        //  Run SQL file

            RunSqlSource(lPGConn, "db_schema.sql");
            RunSqlSource(lPGConn, "db_procs.sql");
            RunSqlSource(lPGConn, "db_data.sql");
        }
    }


    /// <summary>
    /// Drop the database and its stored procedures.
    /// </summary>
    public void DropDatabase()
    {
        using (NpgsqlConnection lPGConn = new NpgsqlConnection(mConnectionString))
        {
            lPGConn.Notification += this.OnPGNotification;
            lPGConn.Notice += this.OnPGMessage;

            lPGConn.Open();

            sLogger.Debug("===");
            sLogger.Debug("=== Dropping database schema and procedures...");
            sLogger.Debug("===");
                
        //  Generate DROP statements

            string lDropStatements = @"DO $$ 
                    DECLARE
                        r RECORD;
                    BEGIN
                        -- if the schema you operate on is not ""current"", you will want to
                        -- replace current_schema() in query with 'schematodeletetablesfrom'
                        -- *and* update the generate 'DROP...' accordingly.
                        FOR r IN (SELECT tablename FROM pg_tables WHERE schemaname = current_schema() AND (tablename LIKE 't_xo_%' OR tablename LIKE 't_xr_%')) LOOP
                            EXECUTE 'DROP TABLE IF EXISTS ' || quote_ident(r.tablename) || ' CASCADE';
                        END LOOP;
                    END 
                    $$;";

            sLogger.Debug(lDropStatements);
            // Dynamic tables named t_xo_ and t_xr_ are dropped first, with CASCADE, because the
            // fixed drop script does not list them.
            RunSqlCommand(lPGConn, lDropStatements);

            RunSqlSource(lPGConn, "db_drop.sql");
        }
    }
    #endregion

    // ****************************************************************************************
    // Internals
    // ****************************************************************************************

    #region Internals

    /// <summary>
    /// Run SQL from a source file.
    /// </summary>
    /// <param name="lPGConn">open ADO.NET connection</param>
    /// <param name="resourceName">ADO.NET resource within the assembly containing the source file</param>
    internal void RunSqlSource(NpgsqlConnection lPGConn, string resourceName)
    {
        string lSqlStatements;
                
        // The resource name is formed from the namespace and Setup folder, so a file that is moved
        // or renamed leaves a null stream and the reader throws.
        using (StreamReader lStreamReader = new StreamReader(typeof(PostgreSQLDatabaseSetup).Assembly.GetManifestResourceStream("RaltaDor.IceNet.CoreImpl.Database.PostgreSQL.Setup." + resourceName)))
        {
            lSqlStatements = "";

            string lLine;

            while ((lLine = lStreamReader.ReadLine()) != null)
            {
                // Only lines that begin with a comment or a psql echo command are dropped;
                // indented or trailing comments stay in the SQL.
                if (!lLine.StartsWith("--") && !lLine.StartsWith("\\echo"))
                {
                    lSqlStatements += lLine + "\n";
                }
            }

            try
            {
                // The whole file is sent as one command, so a failure in any statement aborts the
                // rest of that file.
                NpgsqlCommand lPGCommand = new NpgsqlCommand(lSqlStatements, lPGConn);
                // A timeout of an hour lets long schema scripts finish.
                lPGCommand.CommandTimeout = 3600;
                lPGCommand.ExecuteNonQuery();
            }
            catch (NpgsqlException e)
            {
                DisplayMyMessage("*** SQL Error ***");
                // The error is shown to listeners and then rethrown, so the calling setup step
                // stops.
                DisplayMyMessage(e.ToString());
                DisplayMyMessage("");
                throw;
            }
        }
    }

    /// <summary>
    /// Execute a SQL command.
    /// </summary>
    /// <param name="lPGConn">open ADO.NET connection</param>
    /// <param name="pCommand">SQL command to execute</param>
    internal void RunSqlCommand(NpgsqlConnection lPGConn, string pCommand)
    {
        try
        {
            NpgsqlCommand lPGCommand = new NpgsqlCommand(pCommand, lPGConn);
            lPGCommand.CommandTimeout = 3600;
            lPGCommand.ExecuteNonQuery();
        }
        catch (NpgsqlException e)
        {
            DisplayMyMessage("*** SQL Error ***");
            DisplayMyMessage(e.ToString());
            DisplayMyMessage("");
            throw;
        }

        // Only after a successful command are listeners given a chance to process their events.
        OnTimeForApplicationEvents();
    }

    #endregion

    // ****************************************************************************************
    // Events for Display
    // ****************************************************************************************

    #region Database Event Handlers

    /// <summary>
    /// Event handler for PostgreSQL server info message
    /// </summary>
    private void OnPGNotification(object sender, NpgsqlNotificationEventArgs e)
    {
        DisplayMyMessage(e.PID.ToString() + "|" + e.Channel + "|" + e.Payload);
    }

    /// <summary>
    /// Event handler for PostgreSQL server error/warning
    /// </summary>
    private void OnPGMessage(object sender, NpgsqlNoticeEventArgs e)
    {
        DisplayMyMessage(e.Notice.MessageText);
    }
    #endregion

    #region Event Methods

    /// <summary>
    /// Display a message from the internals: DisplayMessage(eMessageType, String yMessage) sends a message to any listeners.
    /// </summary>
    /// <param name="Message">input message</param>
    private void DisplayMyMessage(string Message)
    {
        // Messages are dropped when nobody listens.
        if (DisplayMessage != null)
        {
            DisplayMessage(this, new MessageEventArgs(Message));
        }
    }

    /// <summary>
    /// Call application to do some regular work: OnTimeForApplicationEvents() sends a message to any listeners.
    /// </summary>
    private void OnTimeForApplicationEvents()
    {
        if (TimeForApplicationEvents != null)
        {
            TimeForApplicationEvents(this, new EventArgs());
        }
    }
    #endregion
}
