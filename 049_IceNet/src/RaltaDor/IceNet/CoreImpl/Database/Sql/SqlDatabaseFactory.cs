using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    /// <summary>
    /// Creates the SQL Server database objects for the facade RaltaDor.IceNet.Database.Sql (058),
    /// written after the PostgreSQL driver's factory: the licence must be present and carry the
    /// driver's feature.
    /// </summary>
    public class SqlDatabaseFactory : IDatabaseFactory
    {
        private const string FeatureId = "IceNet.Database.Sql";

        private string m_sConnectionString;
        private ILicenseInfo m_pLicenseInfo;

        public SqlDatabaseFactory(string connectionString = "")
        {
            m_sConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return m_sConnectionString; }
            set { m_sConnectionString = value; }
        }

        public ILicenseInfo LicenseInfo
        {
            get { return m_pLicenseInfo; }
            set { m_pLicenseInfo = value; }
        }

        public IDatabase CreateDatabase()
        {
            if (m_pLicenseInfo == null)
            {
                ExceptionHelper.ThrowLicenseError1105(null, "SQL Server Database Factory requires LicenseInfo property.");
            }
            if (!m_pLicenseInfo.IsFeatureLicensed(FeatureId))
            {
                ExceptionHelper.ThrowFeatureNotLicensed(null, FeatureId);
            }
            return new SqlDatabase(m_sConnectionString);
        }
    }
}
