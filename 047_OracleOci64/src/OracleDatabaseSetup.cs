/*
 * Creates, upgrades, drops and checks this application's Oracle schema, working from a connection
 * string given at construction. Each public operation opens its own connection and hooks the
 * server's info messages to DisplayMessage. CreateDatabase and UpgradeDatabase first call
 * CheckPreRequisites, which must pass before any script runs. Scripts come from embedded resources
 * and go through ExecuteScriptResource, either split into statements or sent as a single command;
 * single commands go through ExecuteStatement. SQL errors are shown through DisplayMessage and
 * then rethrown, and TimeForApplicationEvents gives subscribers a hook after each statement that
 * succeeds.
 */
using System;
using System.IO;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public sealed class OracleDatabaseSetup : IDatabaseSetup
{
    // ----
    // Variables.
    // ----

    private string dbConnectionString;
    private static readonly ILogger logger = LoggerFactory.GetLogger("ic.db.or.sp");

    // ----
    // Events.
    // ----

    public event EventHandler<MessageEventArgs> DisplayMessage;
    /// <summary>
    /// Raised after each ExecuteStatement call and after each statement run in split mode; a script
    /// run in one go raises it no times.
    /// </summary>
    public event EventHandler<EventArgs> TimeForApplicationEvents;

    /// <summary>
    /// GetDatabaseStatus parses this with System.Version, so it must be in a form that class
    /// accepts or that method throws.
    /// </summary>
    public static string RequiredSchemaVersion { get
        {
            return OracleDatabase.SchemaVersion;
        }
    }

    /// <summary>
    /// Initializes a new instance of the OracleDatabaseSetup class.
    /// </summary>
	public OracleDatabaseSetup(string connectionString)
    {
        // Only the string is kept; each operation opens and disposes its own connection, so no
        // connection is held between calls.
        this.dbConnectionString = connectionString;
    }

	/// <summary>
	/// Null or empty TNS and user names are rejected, but an empty password passes; only a null
	/// password throws.
	/// </summary>
	public static string BuildConnectionString(string dbTnsName, string dbUser, string dbPassword)
    {
		if (string.IsNullOrEmpty(dbTnsName))
			throw new ArgumentException("TNS name must not be empty.", "dbTnsName");

		if (string.IsNullOrEmpty(dbUser))
			throw new ArgumentException("Oracle user name must not be empty.", "dbUser");

		if (dbPassword == null)
			throw new ArgumentException("Oracle password must not be null.", "dbPassword");

		// For example, TNS "ORCL", user "ice" and password "pw" give "Data Source=ORCL; User
		// Id=ice; Password=pw".
		return "Data Source=" + dbTnsName + "; User Id=" + dbUser + "; Password=" + dbPassword;
	}

    public static void ParseConnectionString(string connectionString, out string tnsName, out string userName, out string password)
    {
        if (string.IsNullOrEmpty(connectionString))
        {
            throw new ArgumentException("The connection string must not be empty.", "connectionString");
        }

        // The driver's own builder does the parsing, so it reads any string the driver accepts,
        // not only what BuildConnectionString produces.
        OracleConnectionStringBuilder oracleBuilder = new OracleConnectionStringBuilder(connectionString);
        tnsName = oracleBuilder.DataSource;
        userName = oracleBuilder.UserID;
        password = oracleBuilder.Password;
    }

    /// <summary>
    /// Failures come back as false plus the exception message instead of being thrown, except for
    /// whatever ErrorLogger.RethrowIfCritical rethrows.
    /// </summary>
    public bool TestServerConnection(out string errorMessage)
    {
        logger.Debug("Enter CDatabaseSetup.TestServerConnection...");

        bool isOk = true;
        errorMessage = "";

        try
        {
            using (OracleConnection lDbConnection = new OracleConnection(this.dbConnectionString))
            {
                // Setup events.
                lDbConnection.InfoMessage += new OracleInfoMessageEventHandler(OnDbMessage);

                // Open the connection to get a "handle" of the database.
                lDbConnection.Open();

                // Just do a simple query that works in all cases.
                using (var cmd = lDbConnection.CreateCommand())
                {
                    cmd.CommandText = "SELECT 1 FROM dual";
                    // The result is discarded; the query only shows that a round trip works.
                    // Oracle NUMBER values come back as decimal, hence the cast.
                    decimal val = (decimal)cmd.ExecuteScalar();
                }

                // Check for some required privileges.
                CheckPreRequisites(lDbConnection);
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.RethrowIfCritical(ex);

            isOk = false;
            errorMessage = ex.Message;
        }

        logger.DebugFormat("Leave CDatabaseSetup.TestServerConnection, return [{0}], errorMessage = [{1}].", isOk, errorMessage);
        return isOk;
    }

    /// <summary>
    /// All outputs start at false or empty, and they stay that way when the version row is missing.
    /// Connection and query errors are not caught and reach the caller.
    /// </summary>
    public void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable)
    {
        isIceNetDatabase = false;
        databaseVersion = "";
        isMatching = false;
        isUpgradeable = false;

        using (OracleConnection lDbConnection = new OracleConnection(this.dbConnectionString))
        {
            // Setup events.
            lDbConnection.InfoMessage += new OracleInfoMessageEventHandler(OnDbMessage);

            // Open the connection to get a "handle" of the database.
            lDbConnection.Open();

            // First query, just to try if the database contains any ICENet objects.
            // If not, then do not fire an OracleException, but return a decimal.Zero value.

            using (var cmd = lDbConnection.CreateCommand())
            {
                // user_tables lists only tables owned by the connected schema, so a T_VERSION
                // table owned by another schema does not count here. COUNT(*) never errors
                // when no tables exist; it just yields 0.
                cmd.CommandText = "SELECT COUNT(*) FROM user_tables WHERE table_name = 'T_VERSION'";
                // COUNT(*) always returns one NUMBER row, even with no tables, so this cast to
                // decimal does not see null.
                decimal val = (decimal)cmd.ExecuteScalar();
                isIceNetDatabase = (val > decimal.Zero);
            }

            if (isIceNetDatabase)
            {
                // To be sure, query the version table to get the version.
                using (OracleCommand cmd = new OracleCommand("SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'", lDbConnection))
                {
                    object val = cmd.ExecuteScalar();

                    // ExecuteScalar gives null when no row matches and DBNull when the column is
                    // null; the string test rules out both.
                    if (val != null && val is string)
                    {
                        databaseVersion = (string)val;

                        // Comparison is numeric per component, not textual. For example, stored
                        // "1.10" against required "1.9" counts as newer, so both isMatching and
                        // isUpgradeable stay false.
                        Version dbVersion = new Version(databaseVersion);
                        Version mdVersion = new Version(RequiredSchemaVersion);
                        isMatching = (dbVersion == mdVersion);
                        isUpgradeable = (dbVersion < mdVersion);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Steps run in a fixed order: prerequisites, the upgrade script, the package spec before its
    /// body (Oracle compiles a body against its spec), then a PL/SQL call on the rebuilt package.
    /// </summary>
    public void UpgradeDatabase()
    {
        logger.Debug("===");
        logger.Debug("=== Upgrading database...");
        logger.Debug("===");

        using (OracleConnection lDbConnection = new OracleConnection(this.dbConnectionString))
        {
            // Setup events.
            lDbConnection.InfoMessage += new OracleInfoMessageEventHandler(OnDbMessage);

            // Open the connection to get a "handle" of the database.
            lDbConnection.Open();

            // Checking prerequisites...

            logger.DebugFormat("Checking prerequisites...");
            CheckPreRequisites(lDbConnection);

            logger.DebugFormat("Upgrading database...");
            // These three resources are sent in one go, so each one goes to the server as a single
            // command.
            ExecuteScriptResource(lDbConnection, "spdm_upgrade.sql", true);
            ExecuteScriptResource(lDbConnection, "spdm_procs.spc", true);
            ExecuteScriptResource(lDbConnection, "spdm_procs.bdy", true);

            // Need to reset indexes, etc. so use pl/sql.
            ExecuteStatement(lDbConnection, "DECLARE BEGIN spdm_procs.up_spdm_user_cache_initialize; END;");
        }
    }

    /// <summary>
    /// The schema script runs split into statements. The package spec, body and base data each run
    /// in one go, and the spec comes before the body.
    /// </summary>
    public void CreateDatabase()
    {
        using (OracleConnection lDbConnection = new OracleConnection(this.dbConnectionString))
        {
            // Setup events.
            lDbConnection.InfoMessage += new OracleInfoMessageEventHandler(OnDbMessage);

            // Open the connection to get a "handle" of the database.
            lDbConnection.Open();

            // Checking prerequisites...
            logger.DebugFormat("Checking prerequisites...");
            CheckPreRequisites(lDbConnection);

            // Create database...
            logger.Debug("===");
            logger.Debug("=== Creating database schema and procedures...");
            logger.Debug("===");
            ExecuteScript(lDbConnection, "spdm_schema.pdc");
            ExecuteScriptResource(lDbConnection, "spdm_procs.spc", true);
            ExecuteScriptResource(lDbConnection, "spdm_procs.bdy", true);

            // Fill with base data...

            ExecuteScriptResource(lDbConnection, "spdm_data.pdc", true);
        }
    }

    public void DropDatabase()
    {
        using (OracleConnection lDbConnection = new OracleConnection(this.dbConnectionString))
        {
            // Setup events.
            lDbConnection.InfoMessage += new OracleInfoMessageEventHandler(OnDbMessage);

            // Open the connection to get a "handle" of the database.
            lDbConnection.Open();

            // Drop database...
            logger.Debug("===");
            logger.Debug("=== Dropping database schema and procedures...");
            logger.Debug("===");

            // In this verbatim string, doubled quotes become single ones, so names are quoted and
            // keep their exact case. CASCADE CONSTRAINTS drops foreign keys that point at a table,
            // so the drop order does not matter. A failure on one object is caught inside the loop
            // and only printed, so the loop goes on.
            string script = @"BEGIN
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

            // Oracle drop script.
            logger.Debug(script);
            ExecuteStatement(lDbConnection, script);

            // Runs after the block above, split into statements through ExecuteScript.
            ExecuteScript(lDbConnection, "spdm_drop.pdc");
        }
    }

    // ----
    // Private interface.
    // ----

    private void CheckPreRequisites(OracleConnection pDbConnection)
    {
        string lTest;

        // Creating and freeing a temporary BLOB needs execute rights on DBMS_LOB; any failure is
        // turned into the message below.
        lTest = @"DECLARE
    l_lob BLOB;
BEGIN
    dbms_lob.createtemporary(l_lob, TRUE, dbms_lob.session);
    dbms_lob.freetemporary(l_lob);
END;";

        logger.Debug(lTest);

        try
        {
             ExecuteStatement(pDbConnection, lTest);
        }
        catch (Exception exc)
        {
            // Only the original exception's message goes into the new exception.
            throw new ApplicationException("Prerequisite check failed, probably missing GRANT EXECUTE ON SYS.DBMS_LOB: " + exc.Message);
        }

        // The fixed name is hashed into 0..1048575 (base 0, size 1024*1024). An exclusive lock is
        // requested on that id and released only if the request returns 0, meaning it was granted.
        // Calling DBMS_LOCK at all tests for execute rights on it.
        lTest = @"DECLARE
    l_lock_id INTEGER;
    l_status INTEGER;
BEGIN
    l_lock_id := dbms_utility.get_hash_value('ice_lock_test', 0, 1024*1024);
    IF (dbms_lock.request(
        id => l_lock_id,
        lockmode => dbms_lock.x_mode,
        release_on_commit => TRUE ) = 0)
    THEN
        l_status := dbms_lock.release(id => l_lock_id);
    END IF;
END;";

        logger.Debug(lTest);

        try
        {
            ExecuteStatement(pDbConnection, lTest);
        }
        catch (Exception exc)
        {
            throw new ApplicationException("Prerequisite check failed, probably missing GRANT EXECUTE ON SYS.DBMS_LOCK: " + exc.Message);
        }
    }

    /// <summary>
    /// Split mode: each statement ending in ';' runs on its own.
    /// </summary>
    internal void ExecuteScript(OracleConnection pDbConnection, string pScriptName)
    {
        this.ExecuteScriptResource(pDbConnection, pScriptName, false);
    }

    /// <summary>
    /// The resource name is the fixed namespace prefix plus the script name. If no such resource
    /// exists, GetManifestResourceStream returns null and the StreamReader constructor throws.
    /// </summary>
    internal void ExecuteScriptResource(OracleConnection pDbConnection, string pScriptName, bool pExecInOneGo)
    {
        Assembly thisExe = Assembly.GetAssembly(typeof(OracleDatabaseSetup));

        using (StreamReader lScriptReader = new StreamReader(thisExe.GetManifestResourceStream("RaltaDor.IceNet.CoreImpl.Database.OracleMD.Setup." + pScriptName))) {
            string lqStatement = "";
            string lLine;

            while ((lLine = lScriptReader.ReadLine()) != null)
            {
                // Comments are cut only when the marker comes after column 0. A line that starts
                // with "--" stays whole so the StartsWith("--") checks below can skip it.
                int lIndex = lLine.IndexOf("--");
                int lIndex2 = lLine.IndexOf("/*");

                // For example, "DROP TABLE t; -- old" becomes "DROP TABLE t; " and then, after
                // trimming, ends with ';'.
                if (lIndex > 0) lLine = lLine.Substring(0, lIndex);
                if (lIndex2 > 0) lLine = lLine.Substring(0, lIndex2);

                lLine = lLine.Trim(new char[] { ' ', '\t' });

                // In split mode a line ending with ';' completes the buffered statement. Its
                // semicolons become spaces because the driver rejects a trailing ';' on a plain
                // SQL statement. For example, "CREATE TABLE t (" followed by "a NUMBER);" runs as
                // "CREATE TABLE t (\na NUMBER) ".
                if (!pExecInOneGo && lLine.EndsWith(";") && !lLine.StartsWith("--") && !lLine.StartsWith("PROMPT"))
                {
                    lqStatement += lLine.Replace(';', ' ');

                    try
                    {
                        using (var cmd = new OracleCommand(lqStatement, pDbConnection))
                        {
                            cmd.CommandTimeout = 3600;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        OnDisplayMessage("*** SQL Error ***");
                        OnDisplayMessage(ex.ToString());
                        OnDisplayMessage("");
                        throw;
                    }
                    
                    // The buffer is cleared only after a success; a failure rethrows above and
                    // never gets here.
                    lqStatement = "";
                    OnTimeForAppEvents();
                }
                else if (!lLine.StartsWith("--") && !lLine.StartsWith("PROMPT") && !lLine.Equals("/") && !lLine.Equals("EXIT") && !lLine.Equals("SET SERVEROUTPUT ON"))
                {
                    // SQL*Plus lines ("/", EXIT, SET SERVEROUTPUT ON, PROMPT) and comment lines
                    // are dropped, and every other line is added with a newline. In one-go mode
                    // lines ending in ';' also land here, so the whole resource becomes one
                    // command.
                    lqStatement = lqStatement + lLine + "\n";
                }
            }

            // Split mode has already run every statement inside the loop. Text after the last ';'
            // is left in the buffer and not run.
            if (pExecInOneGo)
            {
                try
                {
                    using (var cmd = new OracleCommand(lqStatement, pDbConnection))
                    {
                        cmd.CommandTimeout = 3600;
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (OracleException ex)
                {
                    OnDisplayMessage("*** SQL Error ***");
                    OnDisplayMessage(ex.ToString());
                    OnDisplayMessage("");
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// The 3600-second timeout allows one hour per statement. Only an OracleException is shown
    /// through DisplayMessage; other exceptions pass through silently, and in both cases
    /// TimeForApplicationEvents is not raised.
    /// </summary>
    internal void ExecuteStatement(OracleConnection pDbConnection, string pSqlCommand)
    {
        try
        {
            using (OracleCommand cmd = new OracleCommand(pSqlCommand, pDbConnection))
            {
                cmd.CommandTimeout = 3600;
                cmd.ExecuteNonQuery();
            }
        }
        catch (OracleException ex)
        {
            OnDisplayMessage("*** SQL Error ***");
            OnDisplayMessage(ex.ToString());
            OnDisplayMessage("");
            throw;
        }

        OnTimeForAppEvents();
    }

    /// <summary>
    /// Info messages from any connection opened by this class are passed on as display messages.
    /// </summary>
    private void OnDbMessage(object sender, OracleInfoMessageEventArgs e)
    {
        OnDisplayMessage(e.Message);
    }

    /// <summary>
    /// With no subscribers, the message is dropped.
    /// </summary>
    private void OnDisplayMessage(string msg)
    {
        if (DisplayMessage != null)
        {
            DisplayMessage(this, new MessageEventArgs(msg));
        }
    }

    private void OnTimeForAppEvents()
    {
        if (TimeForApplicationEvents != null)
        {
            TimeForApplicationEvents(this, new EventArgs());
        }
    }
}
