using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.Sql.Setup
{
    //! <summary>
    //! Initial settings used when creating a new database.
    //! </summary>
    //! <version>
    //! 8.5.0, 2026-02-16 (based on 7.9.0)<br/>
    //! 5.32.0
    //! </version>
    public class SqlDatabaseInitialSettings
    {
        /// <summary>
        /// Holds the inner settings object itself, so changes made here reach the setup that owns
        /// it.
        /// </summary>
        private IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.InitialSettings m_pSettings;

        internal SqlDatabaseInitialSettings(IceNet.CoreImpl.Database.Sql.Setup.SqlDatabaseSetup.InitialSettings sqlDatabaseInitialSettings)
        {
            m_pSettings = sqlDatabaseInitialSettings;
        }

        #region Public properties

        //! <summary>
        //! Initial database size in megabytes. 
        //! </summary>
        //! <version>8.5.0</version>
        public int InitialDatabaseSize
        {
            get
            {
                return m_pSettings.InitialDatabaseSize;
            }
            set
            {
                m_pSettings.InitialDatabaseSize = value;
            }
        }

        //! <summary>
        //! Initial log file size in megabytes. 
        //! </summary>
        //! <version>8.5.0</version>
        public int InitialLogSize
        {
            get
            {
                return m_pSettings.InitialLogSize;
            }
            set
            {
                m_pSettings.InitialLogSize = value;
            }
        }

        //! <summary>
        //! Database growth size in megabytes. 
        //! </summary>
        //! <version>8.5.0</version>
        public int DatabaseGrowthSize
        {
            get
            {
                return m_pSettings.DatabaseGrowthSize;
            }
            set
            {
                m_pSettings.DatabaseGrowthSize = value;
            }
        }

        //! <summary>
        //! Log file growth size in megabytes.
        //! </summary>
        //! <version>8.5.0</version>
        public int LogGrowthSize
        {
            get
            {
                return m_pSettings.LogGrowthSize;
            }
            set
            {
                m_pSettings.LogGrowthSize = value;
            }
        }

        //! <summary>
        //! Directory where to store the database file. 
        //! </summary>
        //! <version>8.5.0</version>
        public string DatabaseDirectory
        {
            get
            {
                return m_pSettings.DatabaseDirectory;
            }
            set
            {
                m_pSettings.DatabaseDirectory = value;
            }
        }

        //! <summary>
        //! Directory where to store the log file.
        //! </summary>
        //! <version>8.5.0</version>
        public string LogFileDirectory
        {
            get
            {
                return m_pSettings.LogFileDirectory;
            }
            set
            {
                m_pSettings.LogFileDirectory = value;
            }
        }

        //! <summary>
        //! Flag indicating if snapshot isolation mode must be used.
        //! <para>
        //! Use SnapshotIsolation only if the database is read-only (e.g. a development or live database) or the software really 
        //! does not want any read-only/insert/update/delete locks. Otherwise set this property to <b>false</b>.
        //! </para>
        //! </summary>
        //! <version>8.5.0</version>
        public bool SnapshotIsolation
        {
            get
            {
                return m_pSettings.SnapshotIsolation;
            }
            set
            {
                m_pSettings.SnapshotIsolation = value;
            }
        }

        #endregion
    }
}
