/*
 * Prepares a SQL Server database for the application. It builds two connection strings, one for
 * the target database and one without a catalog for server-level work, or it takes a single given
 * string for both. It can then create logins, the database, its files and its users, run embedded
 * SQL scripts, upgrade, or drop. Each operation opens and disposes its own connection. Every
 * executed statement or script batch raises TimeForApplicationEvents, while SQL errors and server
 * info messages go out through DisplayMessage. Sizing and snapshot options must be set through
 * InitialDatabaseSizes before CreateDatabase reads them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using Microsoft.Data.SqlClient;

using RaltaDor.IceNet.Core.Runtime;


namespace RaltaDor.IceNet.CoreImpl.Database.Sql.Setup
{
    /// <summary>
    /// Holds the mode, both connection strings and the sizing settings that every operation below
    /// reads. Instances keep no open connection between calls.
    /// </summary>
    public sealed class SqlDatabaseSetup
    {
        /// <summary>
        /// ManagedDatabase also runs the server-level steps over the catalog-less connection:
        /// creating logins and the database, mapping users, and dropping the whole database.
        /// SchemaOnly works only inside an existing database.
        /// </summary>
        public enum SetupMode
        {
            ManagedDatabase,
            SchemaOnly
        }

        /// <summary>
        /// WindowsLogin creates the login FROM WINDOWS, and CreateDatabase then requires a
        /// DOMAIN\USER name for it. SqlLogin creates the login with a password.
        /// </summary>
        public enum LoginKind
        {
            WindowsLogin,
            SqlLogin
        }

        /// <summary>
        /// Used only by the options-based constructor. When UseTrustedConnection is true, UserName
        /// is dropped and the strings use integrated security; the password is still passed along.
        /// </summary>
        public class SqlDatabaseSetupOptions
        {
            private string mDatabaseServer;
            private string mDatabaseName;
            private bool mDatabaseCreate;
            private bool mUseTrustedConnection;
            private string mDatabaseLoginName;
            private string mDatabasePassword;
            private bool mDisableEncryption;
            private bool mTrustServerCertificate;

            public string DatabaseServer { get => mDatabaseServer; set => mDatabaseServer = value; }
            public string DatabaseName { get => mDatabaseName; set => mDatabaseName = value; }
            public bool DatabaseCreate { get => mDatabaseCreate; set => mDatabaseCreate = value; }
            public bool UseTrustedConnection { get => mUseTrustedConnection; set => mUseTrustedConnection = value; }
            /// <summary>
            /// This login name is what GetConnectionString receives; an empty value also leads to
            /// integrated security.
            /// </summary>
            public string UserName { get => mDatabaseLoginName; set => mDatabaseLoginName = value; }
            public string Password { get => mDatabasePassword; set => mDatabasePassword = value; }
            /// <summary>
            /// Each of these two flags only changes the builder when true; false keeps the driver's
            /// default for Encrypt or TrustServerCertificate.
            /// </summary>
            public bool DisableEncryption { get => mDisableEncryption; set => mDisableEncryption = value; }
            public bool TrustServerCertificate { get => mTrustServerCertificate; set => mTrustServerCertificate = value; }
        }

        /// <summary>
        /// File sizes and growth are in megabytes, and a value of zero leaves the server default.
        /// These settings are read only by CreateDatabase in ManagedDatabase mode. Callers get the
        /// instance only through InitialDatabaseSizes, because the constructor is internal.
        /// </summary>
        public class InitialSettings
        {
            private int mFilesizeDatabase;
            private int mFilesizeLog;
            private int mFilegrowthDatabase;
            private int mFilegrowthLog;
            private string mPathDatabase;
            private string mPathLog;
            private bool mOptionSnapshotIsolation;

            /// <summary>
            /// Zero sizes and empty directories mean no SIZE or FILEGROWTH clauses and no explicit
            /// file placement. SnapshotIsolation stays false.
            /// </summary>
            internal InitialSettings()
            {
                InitialDatabaseSize        = 0;
                InitialLogSize             = 0;
                DatabaseGrowthSize      = 0;
                LogGrowthSize           = 0;
                DatabaseDirectory            = "";
                LogFileDirectory                 = "";
            }

            public int InitialDatabaseSize { get => mFilesizeDatabase; set => mFilesizeDatabase = value; }
            public int InitialLogSize { get => mFilesizeLog; set => mFilesizeLog = value; }
            public int DatabaseGrowthSize { get => mFilegrowthDatabase; set => mFilegrowthDatabase = value; }
            public int LogGrowthSize { get => mFilegrowthLog; set => mFilegrowthLog = value; }
            public string DatabaseDirectory { get => mPathDatabase; set => mPathDatabase = value; }
            public string LogFileDirectory { get => mPathLog; set => mPathLog = value; }
            public bool SnapshotIsolation { get => mOptionSnapshotIsolation; set => mOptionSnapshotIsolation = value; }
        }

        /// <summary>
        /// Describes one login for CreateDatabase to create and then map to a database user.
        /// DatabaseUserName, when set, overrides the derived user name.
        /// </summary>
        public class Login
        {
            private LoginKind mLoginKind;
            private string mLoginName;
            private string mLoginPassword;
            private string mDatabaseUserName;

            /// <summary>
            /// LoginPassword and DatabaseUserName stay null here, so this overload fits
            /// WindowsLogin entries.
            /// </summary>
            public Login(LoginKind loginKind, string name)
            {
                LoginKind = loginKind;
                LoginName = name;
            }

            /// <summary>
            /// Always produces a SqlLogin with a password and no user-name override.
            /// </summary>
            public Login(string name, string password)
            {
                LoginKind = LoginKind.SqlLogin;
                LoginName = name;
                LoginPassword = password;
            }

            /// <summary>
            /// A null or empty databaseUserName falls back to the name derived from the login in
            /// CreateDatabase.
            /// </summary>
            public Login(LoginKind loginKind, string name, string password, string databaseUserName)
            {
                LoginKind = loginKind;
                LoginName = name;
                LoginPassword = password;
                DatabaseUserName = databaseUserName;
            }

            public LoginKind LoginKind { get => mLoginKind; set => mLoginKind = value; }
            public string LoginName { get => mLoginName; set => mLoginName = value; }
            public string LoginPassword { get => mLoginPassword; set => mLoginPassword = value; }
            public string DatabaseUserName { get => mDatabaseUserName; set => mDatabaseUserName = value; }
        }


        /// <summary>
        /// One logger shared by all instances; every debug trace in this class goes to it.
        /// </summary>
        private static readonly ILogger mLogger = qwqhmi.semqkr("ic.db.sq.sp");


        /// <summary>
        /// Chooses which steps CreateDatabase and DropDatabase take; it never changes after
        /// construction.
        /// </summary>
        internal SetupMode              mSetupMode;

        /// <summary>
        /// Points at the target catalog and is used for schema, user, status and upgrade work.
        /// </summary>
        internal string                 mConnectionStringDb;

        /// <summary>
        /// Carries no InitialCatalog, so statements such as CREATE LOGIN, CREATE DATABASE and DROP
        /// DATABASE run outside the target database.
        /// </summary>
        internal string                 mConnectionStringMaster;

        /// <summary>
        /// Null when the connection-string constructor was used. ManagedDatabase paths read
        /// DatabaseName from it.
        /// </summary>
        internal SqlDatabaseSetupOptions             mSetupLogin;

        /// <summary>
        /// Created with the instance, so InitialDatabaseSizes is never null.
        /// </summary>
        internal InitialSettings   mSetupDatabaseOptions = new InitialSettings();

        //********

        public SqlDatabaseSetup(SetupMode mode, SqlDatabaseSetupOptions setupLogin)
        {
            // Both checks run before any connection string is built. DatabaseServer is not
            // checked.
            if (setupLogin == null) {
                throw new ArgumentNullException("setupLogin");
            }

            if (string.IsNullOrEmpty(setupLogin.DatabaseName)) {
                throw new ArgumentException("setupLogin.DatabaseName must not be empty.", "setupLogin.DatabaseName");
            }

            mSetupMode = mode;
            
            mSetupLogin = setupLogin;

            // A trusted connection passes no login, so the connection strings use Windows authentication.
            string loginName                  = setupLogin.UseTrustedConnection ? null : setupLogin.UserName;
            // The two strings differ only in InitialCatalog. For example, database "Docs" appears
            // in the first string and is left out of the master one.
            mConnectionStringDb               = GetConnectionString(setupLogin.DatabaseServer, setupLogin.DatabaseName, loginName, setupLogin.Password, setupLogin.DisableEncryption, setupLogin.TrustServerCertificate);
            mConnectionStringMaster           = GetConnectionString(setupLogin.DatabaseServer, null, loginName, setupLogin.Password, setupLogin.DisableEncryption, setupLogin.TrustServerCertificate);
        }

        /// <summary>
        /// Takes the given string unchanged and uses it for both the database and the master
        /// connections.
        /// </summary>
        public SqlDatabaseSetup(SetupMode mode, string connectionString)
        {
            // An explicit connection string carries no SqlDatabaseSetupOptions, so only schema-only operation
            // is allowed. mSetupLogin stays null in that case.
            if (mode != SetupMode.SchemaOnly) {
                qwqhkm.gpnvzf(null, "SqlDatabaseSetup constructor parameter error: SetupMode.SchemaOnly required with explicit connection string.");
            }

            mSetupMode                  = mode;

            // Because the master string equals the database string, TestServerConnection,
            // ExistsDatabase, ExistsLogin and SetSnapshotMode connect with this same string.
            mConnectionStringDb         = connectionString;
            mConnectionStringMaster     = mConnectionStringDb;
        }

        //********

        public static string DatabaseSchemaVersion
        {
            [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Ausstehend>")]
            get {
                // The built-in schema version that GetDatabaseStatus compares against the version
                // stored in the database.
                return CDatabaseProgramVersion.databaseVersion;
            }
        }

        public SetupMode setupMode {
            [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Ausstehend>")]
            get {
                return mSetupMode;
            }
        }

        public string connectionString {
            [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Ausstehend>")]
            get {
                // Returns the database-level string, never the catalog-less one.
                return mConnectionStringDb;
            }
        }

        [Obsolete("Use constructor argument instead.")]
        public SqlDatabaseSetupOptions DatabaseOptions {
            [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Ausstehend>")]
            get {
                // Throws when the instance was built from a connection string, since no options
                // exist then.
                if (mSetupLogin == null) {
                    throw new System.InvalidOperationException("Error accessing SqlDatabaseSetup.SqlDatabaseSetupOptions property: the value was not provided to the constructor.");
                }
                return mSetupLogin;
            }
        }

        public InitialSettings InitialDatabaseSizes {
            [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "<Ausstehend>")]
            get {
                // Returns the same mutable instance each time, so changes made through it apply to
                // the next CreateDatabase call.
                return mSetupDatabaseOptions;
            }
        }



        //********


        private void DispatchMessage(string msg)
        {
            // With no subscribers the message is dropped. Handlers run synchronously on the thread
            // doing the SQL work.
            if (DisplayMessage != null) {
                DisplayMessage.Invoke(this, new MessageEventArgs(msg));
            }
        }

        /// <summary>
        /// Receives server info messages and the full text of SQL exceptions, followed by an empty
        /// line.
        /// </summary>
        public event EventHandler<MessageEventArgs> DisplayMessage;

        //********

        private void DispatchFireCommand()
        {
            // Raised after each successful statement or script batch. A failing command rethrows
            // first, so no event is raised for it.
            if (TimeForApplicationEvents != null) {
                TimeForApplicationEvents.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Lets a host count progress or service its own work between commands, because setup runs
        /// synchronously.
        /// </summary>
        public event EventHandler<EventArgs> TimeForApplicationEvents;

        //********

        public bool TestServerConnection(out string errorMessage)
        {
            mLogger.Debug("Enter SqlDatabaseSetup.TestServerConnection...");


            // Any exception, including a failed open, becomes a false return with its message
            // instead of propagating. On success errorMessage stays empty.
            bool ret = true;
            errorMessage = "";

            try {
                using (SqlConnection connection = new(mConnectionStringMaster)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    SqlCommand command = new("SELECT 1", connection);
                    // The cast checks that the scalar comes back as an int; the value itself is
                    // discarded.
                    _ = (int)command.ExecuteScalar();
                }
            } catch (Exception e) {
                qwqhkm.gpnvys(e);
                ret = false;
                errorMessage = e.Message;
            }

            mLogger.DebugFormat("Leave SqlDatabaseSetup.TestServerConnection, return [{0}], errorMessage = [{1}].", ret, errorMessage);
            return ret;
        }

        public bool ExistsDatabase(string databaseName)
        {
            if (string.IsNullOrEmpty(databaseName)) {
                throw new ArgumentException("databaseName must not be empty.", "databaseName");
            }

            // Uses the catalog-less connection. The method returns true only when exactly one
            // sysdatabases row has that name; zero rows give false.
            bool ret = false;

            try {
                using (SqlConnection connection = new SqlConnection(mConnectionStringMaster)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    var command = new SqlCommand("SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE name = @name", connection);
                    command.Parameters.AddWithValue("@name", databaseName);
                    // Lookups use 60 seconds, while setup commands below allow 3600.
                    command.CommandTimeout = 60;

                    ret = (((int)command.ExecuteScalar()) == 1);
                }
            } catch (Exception e) {
                // Unlike TestServerConnection, errors are reported to DisplayMessage and then
                // rethrown to the caller.
                WriteMessageLine("*** SQL Error ***");
                WriteMessageLine(e.ToString());
                WriteMessageLine("");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Prüft ob die übergebene SQL-Login bereits existiert.
        /// 
        /// https://learn.microsoft.com/en-us/sql/relational-databases/system-functions/suser-id-transact-sql?view=sql-server-ver17
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public bool ExistsLogin(string loginName) {

            if (string.IsNullOrEmpty(loginName)) {
                throw new ArgumentException("loginName must not be empty.", "loginName");
            }

            // Runs on the catalog-less connection. SUSER_ID gives NULL for an unknown login, which
            // arrives as DBNull and yields false.
            bool ret = false;

            try {
                using (SqlConnection connection = new SqlConnection(mConnectionStringMaster)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    // IsDBNull -> ja: kein Login gefunden
                    var command = new SqlCommand("SELECT SUSER_ID(@name)", connection);
                    command.Parameters.AddWithValue("@name", loginName);
                    command.CommandTimeout = 60;

                    ret = !Convert.IsDBNull(command.ExecuteScalar());
                }
            } catch (Exception e) {
                WriteMessageLine("*** SQL Error ***");
                WriteMessageLine(e.ToString());
                WriteMessageLine("");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Returns true if the user is created in the database.
        /// https://learn.microsoft.com/en-us/sql/t-sql/functions/database-principal-id-transact-sql?view=sql-server-ver17
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public bool ExistsDatabaseUser(string userName) {

            if (string.IsNullOrEmpty(userName)) {
                throw new ArgumentException("loginName must not be empty.", "userName");
            }

            // Runs on the database connection, so the lookup is scoped to the configured catalog.
            // Any database principal with that name, including a role, yields true.
            bool ret = false;

            try {
                using (SqlConnection connection = new SqlConnection(mConnectionStringDb)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    // DATABASE_PRINCIPAL_ID(['principal_name'])
                    //
                    // Returns NULL If invalid input was supplied.
                    //
                    var command = new SqlCommand("SELECT DATABASE_PRINCIPAL_ID(@name)", connection);
                    command.Parameters.AddWithValue("@name", userName);
                    command.CommandTimeout = 60;

                    ret = !Convert.IsDBNull(command.ExecuteScalar());
                }
            } catch (Exception e) {
                WriteMessageLine("*** SQL Error ***");
                WriteMessageLine(e.ToString());
                WriteMessageLine("");
                throw;
            }

            return ret;
        }


        public void GetDatabaseStatus(
            out bool isIceNetDatabase,
            out string databaseVersion,
            out bool isMatching,
            out bool isUpgradeable)
        {
            // All outputs start at "not this application's database". They stay so unless the
            // checks below succeed, and connection or query errors propagate without being caught.
            isIceNetDatabase = false;
            databaseVersion = "";
            isMatching = false;
            isUpgradeable = false;

            using (SqlConnection connection = new(mConnectionStringDb)) {
                connection.InfoMessage += OnInfoMessage;
                connection.Open();

                // A user table named t_version is what marks the database as belonging to this
                // application.
                var command = new SqlCommand("SELECT COUNT(*) FROM sysobjects WHERE type = 'U' AND name = 't_version'", connection);
                int count = (int)command.ExecuteScalar();
                isIceNetDatabase = count > 0;

                if (isIceNetDatabase) {
                    // If no DBSCHEMA row exists or its value is not a string, databaseVersion
                    // stays empty and both flags stay false.
                    command = new SqlCommand("SELECT c_version FROM t_version WHERE c_item = 'DBSCHEMA'", connection);
                    object value = command.ExecuteScalar();

                    if (value != null && value is string) {
                        databaseVersion = (string)value;

                        mLogger.DebugFormat("Detected database version: [{0}]", databaseVersion);
                        mLogger.DebugFormat("Built-in database version: [{0}]", CDatabaseProgramVersion.databaseVersion);

                        // The Version constructor throws on text it cannot parse. Example: stored
                        // "2.3" against built-in "2.4" gives isMatching false and isUpgradeable
                        // true; stored "2.5" gives both false.
                        Version actualVersion = new Version(databaseVersion);
                        Version minVersion = new Version(CDatabaseProgramVersion.databaseVersion);

                        isMatching = actualVersion == minVersion;
                        isUpgradeable = actualVersion < minVersion;
                    }
                }
            }
        }

        public void CreateDatabase()
        {
            // With an empty list no logins or users are created, only the database (in
            // ManagedDatabase mode) and the schema.
            CreateDatabase(new List<Login>());
        }

        public void CreateDatabase(List<Login> ltAuthorizedDatabaseLogins)
        {
            // Steps run in a fixed order: logins, database, file sizes, snapshot options, then
            // schema scripts, then users and roles. Users are mapped last because they need both
            // the logins and the database.
            if (ltAuthorizedDatabaseLogins == null) {
                throw new System.ArgumentNullException("ltAuthorizedDatabaseLogins");
            }


            // This server-level block needs mSetupLogin, which only the options-based constructor
            // sets.
            if (mSetupMode == SetupMode.ManagedDatabase) {

                using (SqlConnection connection = new SqlConnection(mConnectionStringMaster)) {

                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();


                    mLogger.Debug("===");
                    mLogger.Debug("=== Creating database logins...");
                    mLogger.Debug("===");

                    // The IF SUSER_ID(...) IS NULL guard skips logins that already exist, so
                    // repeated names or existing logins cause no error.
                    foreach (Login login in ltAuthorizedDatabaseLogins) {
                        mLogger.DebugFormat("Creating database login [{0}] of type [{1}]...", login.LoginName, login.LoginKind);

                        if (login.LoginKind == LoginKind.WindowsLogin) {

                            // The name is escaped twice: as a literal inside quotes and as an
                            // identifier inside brackets. Example: O'Neil becomes 'O''Neil', and
                            // a]b becomes [a]]b].
                            ExecuteSqlCommand(connection, "IF SUSER_ID('" + EscapeLiteral(login.LoginName) + "') IS NULL CREATE LOGIN [" + EscapeIdentifier(login.LoginName) + "] FROM WINDOWS");

                        } else {

                            ExecuteSqlCommand(connection, "IF SUSER_ID('" + EscapeLiteral(login.LoginName) + "') IS NULL CREATE LOGIN [" + EscapeIdentifier(login.LoginName) + "] WITH PASSWORD = '" + EscapeLiteral(login.LoginPassword) + "'");
                        }
                    }


                    mLogger.Debug("===");
                    mLogger.Debug("=== Creating database...");
                    mLogger.Debug("===");

                    mLogger.DebugFormat("Creating database [{0}]...", mSetupLogin.DatabaseName);

                    string dbName   = mSetupLogin.DatabaseName;
                    // Without a DatabaseDirectory, plain CREATE DATABASE leaves file placement to
                    // the server.
                    string sFile    = "CREATE DATABASE [" + EscapeIdentifier(dbName) + "]";
                    
                    // Explicit file placement only when a data path is given. The log goes into
                    // LogFileDirectory, or next to the data file when LogFileDirectory is empty. Example:
                    // DatabaseDirectory "D:\Data", name "Docs" gives D:\Data\Docs.mdf and
                    // D:\Data\Docs.ldf.
                    if (!string.IsNullOrEmpty(InitialDatabaseSizes.DatabaseDirectory)) {
                        string pathDb   = System.IO.Path.Combine(InitialDatabaseSizes.DatabaseDirectory, dbName + ".mdf");
                        string pathLog  = System.IO.Path.Combine((!string.IsNullOrEmpty(InitialDatabaseSizes.LogFileDirectory) ? InitialDatabaseSizes.LogFileDirectory : InitialDatabaseSizes.DatabaseDirectory), dbName + ".ldf");

                        // SIZE and FILEGROWTH are emitted only for values above zero and are in
                        // megabytes. Example: InitialDatabaseSize 500 adds ", SIZE = 500MB", while 0
                        // keeps the server default.
                        sFile = sFile
                            + (" ON")
                            + ("     ("
                                + " NAME = '" + EscapeLiteral(dbName) + "'"
                            +     ",     FILENAME = '" + EscapeLiteral(pathDb) + "'" + (InitialDatabaseSizes.InitialDatabaseSize > 0 ? (", SIZE = " + InitialDatabaseSizes.InitialDatabaseSize + "MB") : "") + (InitialDatabaseSizes.DatabaseGrowthSize > 0 ? (", FILEGROWTH = " + InitialDatabaseSizes.DatabaseGrowthSize + "MB") : "") + "") + ") LOG ON"
                            + " (" + " NAME = '" + EscapeLiteral(dbName) + "_log'"
                            + ", FILENAME = '" + EscapeLiteral(pathLog) + "'" + (InitialDatabaseSizes.InitialLogSize > 0 ? (", SIZE = " + InitialDatabaseSizes.InitialLogSize + "MB") : "") + (InitialDatabaseSizes.LogGrowthSize > 0 ? (", FILEGROWTH = " + InitialDatabaseSizes.LogGrowthSize + "MB") : "") + ")";
                    }

                    mLogger.DebugFormat("SQL command: [{0}].", new object[] { sFile });

                    ExecuteSqlCommand(connection, sFile);


                    // When no directory was given, sizes are applied after creation by ALTER
                    // DATABASE MODIFY FILE, using the logical names dbName and dbName_log. The
                    // branch runs only when InitialDatabaseSize is above zero; a log size on its
                    // own does not trigger it.
                    if (InitialDatabaseSizes.InitialDatabaseSize > 0 && string.IsNullOrEmpty(InitialDatabaseSizes.DatabaseDirectory)) {

                        // Example: name "Docs", size 500 and growth 0 give ALTER DATABASE [Docs]
                        // MODIFY FILE ( NAME = 'Docs', SIZE = 500MB).
                        string sDB = "ALTER DATABASE [" + EscapeIdentifier(dbName) + "] MODIFY FILE"
                            + " (" + " NAME = '" + EscapeLiteral(dbName) + "'"
                            + (InitialDatabaseSizes.InitialDatabaseSize > 0 ? (", SIZE = " + InitialDatabaseSizes.InitialDatabaseSize + "MB") : "") + (InitialDatabaseSizes.DatabaseGrowthSize > 0 ? (", FILEGROWTH = " + InitialDatabaseSizes.DatabaseGrowthSize + "MB") : "") + ")";

                        mLogger.DebugFormat("SQL command: [{0}].", new object[] { sDB });

                        ExecuteSqlCommand(connection, sDB);


                        string sLog = "ALTER DATABASE [" + EscapeIdentifier(dbName) + "] MODIFY FILE"
                            + " (" + " NAME = '" + EscapeLiteral(dbName) + "_log'"
                            + (InitialDatabaseSizes.InitialLogSize > 0 ? (", SIZE = " + InitialDatabaseSizes.InitialLogSize + "MB") : "") + (InitialDatabaseSizes.LogGrowthSize > 0 ? (", FILEGROWTH = " + InitialDatabaseSizes.LogGrowthSize + "MB") : "") + ")";

                        mLogger.DebugFormat("SQL command: [{0}].", new object[] { sLog });

                        ExecuteSqlCommand(connection, sLog);
                    }




                    // Both snapshot options are set together. WITH ROLLBACK IMMEDIATE rolls back
                    // other sessions' open transactions so that READ_COMMITTED_SNAPSHOT can be
                    // switched.
                    if (mSetupDatabaseOptions.SnapshotIsolation) {
                        // Serializable         : kein Wert entspricht OFF
                        // Snapshot             : ALLOW_SNAPSHOT_ISOLATION ON
                        // Read Committed Snap  : READ_COMMITTED_SNAPSHOT ON
                        

                        string sSnapshotIsolation = "ALTER DATABASE [" + EscapeIdentifier(dbName) + "] SET ALLOW_SNAPSHOT_ISOLATION ON";

                        mLogger.DebugFormat("SQL command: [{0}].", new object[] { sSnapshotIsolation });

                        ExecuteSqlCommand(connection, sSnapshotIsolation);
                        
                        

                        string sOptionMakesSense = "ALTER DATABASE [" + EscapeIdentifier(dbName) + "] SET READ_COMMITTED_SNAPSHOT ON WITH ROLLBACK IMMEDIATE";

                        mLogger.DebugFormat("SQL command: [{0}].", new object[] { sOptionMakesSense });

                        ExecuteSqlCommand(connection, sOptionMakesSense);
                    }


                }
            } else {
                // In SchemaOnly mode the target database must already exist; only the schema part
                // below runs.
                mLogger.Debug("Installation into empty database requested.");
            }

            // Runs in both modes on the database connection. In ManagedDatabase mode this is the
            // database just created.
            using (SqlConnection connection = new SqlConnection(mConnectionStringDb)) {
                connection.InfoMessage += OnInfoMessage;
                connection.Open();

                
                mLogger.Debug("===");
                mLogger.Debug("=== Creating database schema and procedures...");
                mLogger.Debug("===");
                
                // The role is created before the scripts run and later receives every mapped user.
                // If the role already exists the statement fails and the SqlException propagates.
                ExecuteSqlCommand(connection, "CREATE ROLE [spdm_user]");
                // Scripts run in this fixed order, each split into batches at its GO lines.
                WriteDatabaseSchema(connection, "db_schema.sql");
                WriteDatabaseSchema(connection, "db_procs.sql");
                WriteDatabaseSchema(connection, "db_data.sql");


                if (mSetupMode == SetupMode.ManagedDatabase) {

                    mLogger.Debug("===");
                    mLogger.Debug("=== Creating database users and role associations...");
                    mLogger.Debug("===");

                    foreach (Login login in ltAuthorizedDatabaseLogins) {
                        mLogger.DebugFormat("Creating database user for login [{0}] of type [{1}]...", login.LoginName, login.LoginKind);

                        string dbUserName;

                        if (login.LoginKind == LoginKind.WindowsLogin) {
                            // Example: "DOMAIN\USER" splits into two parts and gives user "USER".
                            // A name without a backslash, or one with empty parts such as "\USER",
                            // throws here, after the database and schema already exist.
                            string[] loginParts = login.LoginName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                            if (loginParts.Length != 2) {
                                throw new System.ArgumentException("Windows login must be in the format DOMAIN\\USER.");
                            }

                            dbUserName = loginParts[1]; // without the domain part
                        } else {
                            dbUserName = login.LoginName;
                        }

                        // An explicit DatabaseUserName wins over the name derived from the login.
                        if (!string.IsNullOrEmpty(login.DatabaseUserName)) {
                            dbUserName = login.DatabaseUserName;
                        }
                        mLogger.DebugFormat("Database user name is [{0}].", dbUserName);

                        // ExistsDatabaseUser opens its own connection to the target database, separate
                        // from the connection used here.
                        if (ExistsDatabaseUser(dbUserName)) {
                            mLogger.DebugFormat("Database user [{0}] already exists.", dbUserName);
                        } else {
                            // The user is mapped to the full login name, which keeps the domain
                            // for Windows logins.
                            ExecuteSqlCommand(connection, "CREATE USER [" + EscapeIdentifier(dbUserName) + "] FOR LOGIN [" + EscapeIdentifier(login.LoginName) + "]");
                        }
                        
                        // Role memberships are added for every listed login, including users that
                        // already existed.
                        ExecuteSqlCommand(connection, "EXEC sp_addrolemember 'spdm_user',     '" + EscapeLiteral(dbUserName) + "'");
                        ExecuteSqlCommand(connection, "EXEC sp_addrolemember 'db_datareader', '" + EscapeLiteral(dbUserName) + "'");
                        ExecuteSqlCommand(connection, "EXEC sp_addrolemember 'db_datawriter', '" + EscapeLiteral(dbUserName) + "'");
                    }
                }
            }
        }

        public void UpgradeDatabase()
        {
            // Applies no version check of its own. Callers decide through GetDatabaseStatus, for
            // example when isUpgradeable is true.
            mLogger.Debug("===");
            mLogger.Debug("=== Upgrading database...");
            mLogger.Debug("===");
            
            using (SqlConnection connection = new SqlConnection(mConnectionStringDb)) {
                connection.InfoMessage += OnInfoMessage;
                connection.Open();

                mLogger.DebugFormat("Upgrading database...");

                // The upgrade script runs first, then the procedure script is applied again on top
                // of it.
                WriteDatabaseSchema(connection, "db_upgrade.sql");
                WriteDatabaseSchema(connection, "db_procs.sql");
                
                
                // Both procedures must exist once the scripts have run; if not, the SqlException
                // is reported and rethrown.
                ExecuteSqlCommand(connection, "EXEC up_spdm_objtypecache_generate");
                ExecuteSqlCommand(connection, "EXEC up_spdm_user_cache_initialize");
            }
        }

        public void DropDatabase()
        {
            // ManagedDatabase drops the whole database through the catalog-less connection.
            // SchemaOnly removes only objects inside the database.
            if (mSetupMode == SetupMode.ManagedDatabase) {
                mLogger.Debug("===");
                mLogger.Debug("=== Dropping database...");
                mLogger.Debug("===");

                string dbName = mSetupLogin.DatabaseName;

                using (SqlConnection connection = new SqlConnection(mConnectionStringMaster)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    mLogger.DebugFormat("Dropping database [{0}]...", dbName);

                    // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions first, so
                    // DROP DATABASE is not blocked by open connections.
                    ExecuteSqlCommand(connection, "ALTER DATABASE [" + EscapeIdentifier(dbName) + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                    ExecuteSqlCommand(connection, "DROP DATABASE [" + EscapeIdentifier(dbName) + "]");
                }

            } else if (mSetupMode == SetupMode.SchemaOnly) {
                mLogger.Debug("===");
                mLogger.Debug("=== Dropping database schema...");
                mLogger.Debug("===");

                using (SqlConnection connection = new SqlConnection(mConnectionStringDb)) {
                    connection.InfoMessage += OnInfoMessage;
                    connection.Open();

                    mLogger.DebugFormat("Dropping database schema...");

                    // After the drop script, the batch below removes leftover tables matching the
                    // two name patterns.
                    WriteDatabaseSchema(connection, "db_drop.sql");

                    // ISNULL starts the list without a leading separator and joins later entries
                    // with CRLF. Example: tables t_xo_a and t_xo_b in schema dbo give "DROP TABLE
                    // [dbo].[t_xo_a];" and "DROP TABLE [dbo].[t_xo_b];" on two lines. When nothing
                    // matches, @sql stays NULL and nothing executes.
                    var sql = @"DECLARE @sql NVARCHAR(MAX);

                        SELECT @sql =  ISNULL(@sql + CHAR(13) + CHAR(10), '') + 'DROP TABLE [' + TABLE_SCHEMA + '].[' + TABLE_NAME + '];'
                        FROM INFORMATION_SCHEMA.TABLES
                        WHERE TABLE_TYPE = 'BASE TABLE'
                        AND TABLE_NAME LIKE 't_xo_%';

                        -- PRINT 'SQL1: ' + ISNULL(@sql, '');

                        IF NOT @sql IS NULL AND LEN(@sql) > 0 BEGIN
                            EXEC sp_executesql @sql;
                        END;

                        SELECT @sql = NULL;

                        SELECT @sql =  ISNULL(@sql + CHAR(13) + CHAR(10), '') + 'DROP TABLE [' + TABLE_SCHEMA + '].[' + TABLE_NAME + '];'
                        FROM INFORMATION_SCHEMA.TABLES
                        WHERE TABLE_TYPE = 'BASE TABLE'
                        AND TABLE_NAME LIKE 't_xr_%';

                        -- PRINT 'SQL2: ' + ISNULL(@sql, '');

                        IF NOT @sql IS NULL AND LEN(@sql) > 0 BEGIN
                            EXEC sp_executesql @sql;
                        END;";

                    ExecuteSqlCommand(connection, sql);
                }
            }
        }

        /// <summary>
        /// Reads the catalog name from the database string and runs the same two ALTER statements
        /// as CreateDatabase. It uses the catalog-less connection, so the target database is not
        /// the current one.
        /// </summary>
        public void SetSnapshotMode() {

            var currentConnStr  = new SqlConnectionStringBuilder(mConnectionStringDb);
            string catalog      = currentConnStr.InitialCatalog;

            using (SqlConnection connection = new(mConnectionStringMaster)) {
                connection.InfoMessage += OnInfoMessage;
                connection.Open();

                string sSnapshotIsolation = "ALTER DATABASE [" + EscapeIdentifier(catalog) + "] SET ALLOW_SNAPSHOT_ISOLATION ON";
                mLogger.DebugFormat("SQL command: [{0}].", new object[] { sSnapshotIsolation });
                ExecuteSqlCommand(connection, sSnapshotIsolation);

                string sOptionMakesSense = "ALTER DATABASE [" + EscapeIdentifier(catalog) + "] SET READ_COMMITTED_SNAPSHOT ON WITH ROLLBACK IMMEDIATE";
                mLogger.DebugFormat("SQL command: [{0}].", new object[] { sOptionMakesSense });
                ExecuteSqlCommand(connection, sOptionMakesSense);
            }
        }

        //******


        
        internal void WriteDatabaseSchema(SqlConnection connection, string name)
        {
            // Scripts are embedded resources under this namespace prefix. A missing resource
            // yields a null stream, and the StreamReader constructor then throws
            // ArgumentNullException.
            using (StreamReader reader = new StreamReader(typeof(SqlDatabaseSetup).Assembly.GetManifestResourceStream("RaltaDor.IceNet.CoreImpl.Database.Sql.Setup." + name))) {
                var sql = "";
                string line;
                while ((line = reader.ReadLine()) != null) {
                    // A line starting with "GO" ends a batch, and the text gathered so far runs as
                    // one command. Text after the last GO line is never executed, so each script
                    // must end with GO.
                    if (line.StartsWith("GO")) {
                        try {
                            var command = new SqlCommand(sql, connection);
                            // One hour per batch, the same as ExecuteSqlCommand.
                            command.CommandTimeout = 3600;
                            command.ExecuteNonQuery();
                        } catch (SqlException exc) {
                            WriteMessageLine("*** SQL Error ***");
                            WriteMessageLine(exc.ToString());
                            WriteMessageLine("");
                            throw;
                        }
                        sql = "";

                        // TimeForApplicationEvents is raised once per executed batch, so listeners can count
                        // progress.
                        DispatchFireCommand();
                    } else {
                        // Only whole-line comments (after leading spaces or tabs) are dropped;
                        // comments after code stay in the batch. Example: "CREATE TABLE t (", "
                        // -- x", "a int)", "GO" runs "CREATE TABLE t (\na int)\n".
                        if (!line.TrimStart(' ', '\t').StartsWith("--")) {
                            sql += line + "\n";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one statement with a one-hour timeout. Only a SqlException is reported to
        /// DisplayMessage before being rethrown; other exceptions propagate unreported.
        /// </summary>
        internal void ExecuteSqlCommand(SqlConnection connection, string sql)
        {
            try {
                var command = new SqlCommand(sql, connection);
                command.CommandTimeout = 3600;
                command.ExecuteNonQuery();
            } catch (SqlException exc) {
                WriteMessageLine("*** SQL Error ***");
                WriteMessageLine(exc.ToString());
                WriteMessageLine("");
                throw;
            }

            DispatchFireCommand();
        }


        /// <summary>
        /// Static, so callers can build strings without an instance. An empty database name leaves
        /// no catalog, and an empty login name switches to integrated security with no user or
        /// password. Encrypt and TrustServerCertificate are only set when their flags are true.
        /// </summary>
        public static string GetConnectionString(string databaseServer, string databaseName, string databaseLoginName, string databasePassword, bool disableEncryption, bool trustServerCertificate)
        {
            var builder                         = new SqlConnectionStringBuilder();
            builder.DataSource                  = databaseServer;

            if (!string.IsNullOrEmpty(databaseName)) {
                builder.InitialCatalog			= databaseName;
            }

            if (!string.IsNullOrEmpty(databaseLoginName)) {
                builder.UserID				    = databaseLoginName;
                builder.Password			    = databasePassword;
            } else {
                builder.IntegratedSecurity		= true;
            }

            if (disableEncryption) {
                builder.Encrypt = false;
            }

            if (trustServerCertificate) {
                builder.TrustServerCertificate = true;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Attached to every connection this class opens, so server info messages from the setup
        /// scripts reach DisplayMessage.
        /// </summary>
        internal void OnInfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            WriteMessageLine(e.Message);
        }

        private void WriteMessageLine(string msg)
        {
            DispatchMessage(msg);
        }

        /// <summary>
        /// Doubles each closing bracket so that a name stays inside [ ]. Null passes through and is
        /// concatenated as empty text.
        /// </summary>
        private static string EscapeIdentifier(string value)
        {
            return value?.Replace("]", "]]");
        }

        /// <summary>
        /// Doubles each single quote for use inside a T-SQL string literal. Null passes through
        /// unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
