using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Base;

namespace RaltaDor.IceNet.Database.Sql.Setup
{
    /// <summary>
    /// Database creation setup: login item.<br/>
    /// E.g. windows account UAC_USER\UAC_USER.<br/>
    /// E.g. SQL server account UAD_USER with password UAP_USER.
    /// </summary>
    /// <version>
    /// 8.5.0, 2026-02-16 (based on 8.3.0)<br/>
    /// 5.32.0
    /// </version>
    public sealed class SqlDatabaseLogin
    {
        private SqlDatabaseLoginKind m_eLoginKind;
        private string m_sName;
        private string m_sPassword;
        private string m_sDatabaseUserName;

        //! <summary>
        //! Constructor for windows login.
        //! </summary>
        /// <version>8.5.0</version>
        public SqlDatabaseLogin(string name)
            : this(SqlDatabaseLoginKind.WindowsLogin, name, "", "")
        {
        }

        //! <summary>
        //! Constructor for SQL Server login.
        //! </summary>
        /// <version>8.5.0</version>
        public SqlDatabaseLogin(string name, string password)
            : this(SqlDatabaseLoginKind.SqlLogin, name, password, "")
        {
        }

        //! <summary>
        //! Constructor.
        //! </summary>
        /// <version>8.5.0</version>
        public SqlDatabaseLogin(SqlDatabaseLoginKind loginKind, string name, string password, string databaseUserName)
        {
            m_eLoginKind = loginKind;
            m_sName = name;
            m_sPassword = password;
            m_sDatabaseUserName = databaseUserName;
        }

        #region Public properties

        //!/ <summary>
        //!/ Login type.
        //!/ </summary>
        //!/ <version>8.5.0</version>
        public SqlDatabaseLoginKind LoginKind
        {
            get
            {
                return m_eLoginKind;
            }
        }

        //!/ <summary>
        //!/ Windows or SQL account name.
        //!/ </summary>
        //!/ <version>8.5.0</version>
        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        //!/ <summary>
        //!/ SQL account password.
        //!/ </summary>
        //!/ <version>8.5.0</version>
        public string Password
        {
            get
            {
                return m_sPassword;
            }
        }

        //! <summary>
        //! DB user name. 
        //! </summary>
        //! <param name="DatabaseUserName">A user name colliding with a reserved SQL keyworkd must be written inside brackets, e.g. [user] rather than user.<br/>
        //! An empty string means to use the same name as Name.</param>
        //! <version>8.5.0</version>
        public string DatabaseUserName
        {
            get
            {
                return m_sDatabaseUserName;
            }
        }

        #endregion
    }
}
