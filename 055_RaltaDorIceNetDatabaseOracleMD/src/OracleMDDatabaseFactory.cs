/*
 * Satisfies IDatabaseFactory by passing everything through to an inner DatabaseFactory. Both
 * properties read and write the inner factory's state directly rather than keeping a copy, so
 * CreateDatabase sees whatever was last assigned, starting from the empty connection string the
 * inner factory was built with.
 */
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Database.OracleMD
{
    public class OracleMDDatabaseFactory : IDatabaseFactory
    {
        private IDatabaseFactory m_pDatabaseFactory = new DatabaseFactory("");

        public string ConnectionString
        {
            get => m_pDatabaseFactory.ConnectionString;
            set => m_pDatabaseFactory.ConnectionString = value;
        }
        
        public ILicenseInfo LicenseInfo
        {
            get => m_pDatabaseFactory.LicenseInfo;
            set => m_pDatabaseFactory.LicenseInfo = value;
        }        
        
        public IDatabase CreateDatabase()
        {
            return m_pDatabaseFactory.CreateDatabase();
        }
    }
}
