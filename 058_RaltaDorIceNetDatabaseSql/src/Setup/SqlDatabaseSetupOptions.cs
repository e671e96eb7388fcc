/*
 * Holds the server, database and authentication choices that SqlDatabaseSetup copies one by one
 * into its inner options object and that SqlDatabaseSetup.GetConnectionString turns into a
 * connection string. Each property is a plain get/set over its field with no checks, so a new
 * instance has null strings and false flags until they are set.
 */
namespace RaltaDor.IceNet.Database.Sql.Setup
{
    /// <version>8.5.0</version>
    public sealed class SqlDatabaseSetupOptions
    {
        private string m_sDatabaseServer;
        /// <summary>
        /// GetConnectionString passes null instead of this name when called with serverOnly true,
        /// as the test base does for its BACKUP and RESTORE commands.
        /// </summary>
        private string m_sDatabaseName;
        /// <summary>
        /// When true, GetConnectionString passes null for both user name and password, so any
        /// values stored in them are left out of the connection string.
        /// </summary>
        private bool m_bUseTrustedConnection;
        private string m_sUserName;
        private string m_sPassword;
        /// <summary>
        /// False, the default, requests encryption from the server.
        /// </summary>
        private bool m_bDisableEncryption;
        /// <summary>
        /// Keeps the channel encrypted without validating the server certificate; the test base
        /// always sets it true.
        /// </summary>
        private bool m_bTrustServerCertificate;

        /// <summary>
        /// Name of the database server. 
        /// </summary>
        /// <version>
        /// 8.5.0<br/>
        /// 5.32.0
        /// </version>
        public string DatabaseServer
        {
            get
            {
                return m_sDatabaseServer;
            }
            set
            {
                m_sDatabaseServer = value;
            }
        }

        /// <version>
        /// 8.5.0<br/>
        /// 5.32.0
        /// </version>
        public string DatabaseName
        {
            get
            {
                return m_sDatabaseName;
            }
            set
            {
                m_sDatabaseName = value;
            }
        }

        /// <version>
        /// 8.5.0<br/>
        /// 5.32.0
        /// </version>
        public bool UseTrustedConnection
        {
            get
            {
                return m_bUseTrustedConnection;
            }
            set
            {
                m_bUseTrustedConnection = value;
            }
        }

        /// <version>
        /// 8.5.0<br/>
        /// 5.32.0
        /// </version>
        public string UserName
        {
            get
            {
                return m_sUserName;
            }
            set
            {
                m_sUserName = value;
            }
        }

        /// <version>
        /// 8.5.0<br/>
        /// 5.32.0
        /// </version>
        public string Password
        {
            get
            {
                return m_sPassword;
            }
            set
            {
                m_sPassword = value;
            }
        }

        /// <version>8.5.0</version>
        public bool DisableEncryption
        {
            get
            {
                return m_bDisableEncryption;
            }
            set
            {
                m_bDisableEncryption = value;
            }
        }

        /// <version>8.5.0</version>
        public bool TrustServerCertificate
        {
            get
            {
                return m_bTrustServerCertificate;
            }
            set
            {
                m_bTrustServerCertificate = value;
            }
        }
    }
}
