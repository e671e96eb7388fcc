using System;
using System.Collections.Generic;


using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;

using static RaltaDor.IceNet.Database.Sql.Setup.SqlDatabaseSetup;
using static RaltaDor.IceNet.Database.Sql.Setup.SqlDatabaseInitialSettings;

namespace RaltaDor.IceNet.Database.Sql.Setup
{
    //! <summary>
    //! DatabaseSetup object providing access to database setup functionality and properties.
    //! </summary>
    //! <version>8.5.0</version>
    public sealed class SqlDatabaseSetup : IDatabaseSetup
    {
        internal IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup m_pSetup;
        internal SqlDatabaseInitialSettings m_pInitialSettings;

        /// <version>8.5.0</version>
        public SqlDatabaseSetup(SqlDatabaseSetupMode mode, string connectionString)
        {
            // The wrapper shares the inner sizing object, so InitialSettings is also available
            // when the object is built from a connection string.
            m_pSetup = new IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup(ConvertSetupMode(mode), connectionString);
            m_pInitialSettings = new SqlDatabaseInitialSettings(m_pSetup.InitialDatabaseSizes);

            m_pSetup.DisplayMessage += OnDisplayMessage;
            m_pSetup.TimeForApplicationEvents += OnTimeForApplicationEvents;
        }

        /// <version>8.5.0</version>
        public SqlDatabaseSetup(SqlDatabaseSetupMode mode, SqlDatabaseSetupOptions options)
        {
            // The values are copied one by one, so changes made to options after construction have
            // no effect on this setup.
            IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SqlDatabaseSetupOptions sqlDatabaseSetupOptions = new IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SqlDatabaseSetupOptions()
            {
                DatabaseServer = options.DatabaseServer,
                DatabaseName = options.DatabaseName,
                UseTrustedConnection = options.UseTrustedConnection,
                UserName = options.UserName,
                Password = options.Password,
                DisableEncryption = options.DisableEncryption,
                TrustServerCertificate = options.TrustServerCertificate
            };

            m_pSetup = new IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup(ConvertSetupMode(mode), sqlDatabaseSetupOptions);
            // The wrapper shares the inner sizing object, so InitialSettings must be changed
            // before CreateDatabase is called to take effect.
            m_pInitialSettings = new SqlDatabaseInitialSettings(m_pSetup.InitialDatabaseSizes);

            // The inner events are re-raised with this wrapper as the sender, so subscribers never
            // see the inner setup object.
            m_pSetup.DisplayMessage += OnDisplayMessage;
            m_pSetup.TimeForApplicationEvents += OnTimeForApplicationEvents;
        }

        #region Public properties

        /// <summary>
        /// Current ICENet database schema version.
        /// </summary>
        /// <version>8.5.0</version>
        public static string DatabaseSchemaVersion
        {
            get
            {
                return IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.DatabaseSchemaVersion;
            }
        }

        /// <summary>
        /// Name of the database server.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-15 (based on 8.3.0)<br/>
        /// 5.32.0
        /// </version>
        [Obsolete]
        public string DatabaseServer
        {
            get
            {
                return m_pSetup.DatabaseOptions.DatabaseServer;
            }
        }

        /// <summary>
        /// Initial database setting object.
        /// </summary>
        /// <version>5.32.0</version>
        public SqlDatabaseInitialSettings InitialSettings
        {
            get
            {
                return m_pInitialSettings;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Fired for providing string message corresponding to an action currently executed and usually being displayed in a progress window <br/> 
        /// for information purposes to the user.
        /// Note that the setup continues caclulation in the same thread as this event is being fired.
        /// </summary>
        /// <version>5.32.0</version>
        public event EventHandler<MessageEventArgs>? DisplayMessage;

        /// <summary>
        /// Fired if the setup process allows for prcoessing some events.
        /// Note that the setup continues calculation in the same thread as this event is being fired.
        /// </summary>
        /// <version>5.32.0</version>
        public event EventHandler<EventArgs>? TimeForApplicationEvents;

        #endregion

        #region Public methods

        /// <summary>
        /// Return true in case of successful connection.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-15 (based on 8.3.0)<br/>
        /// 5.32.0
        /// </version>
        public bool TestServerConnection(out string errorMessage)
        {
            return m_pSetup.TestServerConnection(out errorMessage);
        }

        /// <summary>
        /// Check if database exists.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-15 (based on 8.3.0)<br/>
        /// 5.32.0
        /// </version>
        public bool ExistsDatabase(string databaseName)
        {
            return m_pSetup.ExistsDatabase(databaseName);
        }

        /// <summary>
        /// Check if login exists.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-15 (based on 8.3.0)<br/>
        /// 5.32.0
        /// </version>
        public bool ExistsLogin(string loginName)
        {
            return m_pSetup.ExistsLogin(loginName);
        }

        /// <summary>
        /// Check if database user exists.
        /// </summary>
        /// <version>
        /// 8.5.0, 2026-02-15 (based on 8.3.0)<br/>
        /// 5.32.0
        /// </version>
        public bool ExistsDatabaseUser(string userName)
        {
            return m_pSetup.ExistsDatabaseUser(userName);
        }

        /// <summary>
        /// Check if the current database schema matches the version expected by the current ICENet version being used, or if it is the opposite case, the database schema version used by an external software component.
        /// </summary>
        /// <version>8.5.0</version>
        public void GetDatabaseStatus(out bool isIceNetDatabase, out string? databaseVersion, out bool isMatching, out bool isUpgradeable)
        {
            m_pSetup.GetDatabaseStatus(out isIceNetDatabase, out databaseVersion, out isMatching, out isUpgradeable);
        }

        /// <summary>
        /// Create all database tables, stored procedures and sequences in a new database. (No database user table entries are being created.)
        /// </summary>
        /// <version>8.5.0</version>
        public void CreateDatabase()
        {
            CreateDatabase(new List<SqlDatabaseLogin>());
        }

        /// <summary>
        /// Create all database tables, stored procedures and sequences in a new database.
        /// Furthermore, the passed database logins are added to the database users table,
        /// so that these users can later on login to ICENet with SQL Server autentication. 
        /// </summary>
        /// <version>8.5.0</version>
        public void CreateDatabase(List<SqlDatabaseLogin> ltDatabaseUsers)
        {
            // Only WindowsLogin maps to the Windows kind; any other value, including an undefined
            // one, is treated as a SQL login.
            List<IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.Login> loginList = ltDatabaseUsers.ConvertAll(pLogin => new IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.Login(pLogin.LoginKind == SqlDatabaseLoginKind.WindowsLogin ? IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.LoginKind.WindowsLogin : IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.LoginKind.SqlLogin, pLogin.Name, pLogin.Password, pLogin.DatabaseUserName));

            m_pSetup.CreateDatabase(loginList);
        }

        /// <summary>
        /// Upgrade database to the ICENet version expected from this method. 
        /// </summary>
        /// <version>8.5.0</version>
        public void UpgradeDatabase()
        {
            m_pSetup.UpgradeDatabase();
        }

        /// <summary>
        /// Delete all database tables, stored procedures and sequences from a database.
        /// </summary>
        /// <version>8.5.0</version>
        public void DropDatabase()
        {
            m_pSetup.DropDatabase();
        }

        /// <summary>
        /// Modify the setup object so that it can be used for switching snapshot mode on or off on the database.
        /// </summary>
        /// <version>8.5.0</version>
        public void SetSnapshotMode()
        {
            m_pSetup.SetSnapshotMode();
        }

        /// <summary>
        /// Return a connection string corresponding to the database server options.
        /// </summary>
        /// <param name="options">Database server options; UseTrustedConnection: true=Windows AUT will be used, false=SQL Server AUT will be used.
        /// DisableEncryption: indicates whether or not to request SSL encryption (false = request encryption).
        /// TrustServerCertificate: indicates whether the channel should still be encrypted when this component does not validate the supplied server SSL certificate.</param>
        /// <param name="serverOnly">True to leave out the database name.</param>
        /// <version>8.5.0</version>
        public static string GetConnectionString(SqlDatabaseSetupOptions options, bool serverOnly = false)
        {
            // With Windows authentication the user and password are passed as null, so stored
            // credentials never end up in the string. With serverOnly set, the database name is
            // also passed as null.
            string connectionString = IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.GetConnectionString(
                options.DatabaseServer, 
                serverOnly ? null : options.DatabaseName, 
                options.UseTrustedConnection ? null : options.UserName, 
                options.UseTrustedConnection ? null : options.Password,
                options.DisableEncryption, 
                options.TrustServerCertificate);

            return connectionString;
        }

        #endregion

        #region Private methods

        private void OnDisplayMessage(object? sender, MessageEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the check and the call cannot cause a null call.
            EventHandler<MessageEventArgs>? pHandler = DisplayMessage;
            if (!ReferenceEquals(pHandler, null))
            {
                // A new MessageEventArgs is built with only the message text; other data from the
                // inner event is not passed on.
                pHandler(this, new MessageEventArgs(e.Message));
            }
        }

        private void OnTimeForApplicationEvents(object? sender, EventArgs e)
        {
            EventHandler<EventArgs>? pHandler = TimeForApplicationEvents;
            if (!ReferenceEquals(pHandler, null))
            {
                pHandler(this, new EventArgs());
            }
        }

        private IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SetupMode ConvertSetupMode(SqlDatabaseSetupMode mode)
        {
            IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SetupMode sqlDatabaseSetupMode;

            if (mode == SqlDatabaseSetupMode.ManagedDatabase)
            {
                sqlDatabaseSetupMode = IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SetupMode.ManagedDatabase;
            }
            else if (mode == SqlDatabaseSetupMode.SchemaOnly)
            {
                sqlDatabaseSetupMode = IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.SetupMode.SchemaOnly;
            }
            else
            {
                // Guards against integer values cast to the enum that match neither defined mode.
                throw new CoreException("Invalid SqlDatabaseSetupMode.");
            }

            return sqlDatabaseSetupMode;
        }

        #endregion

    }
}
