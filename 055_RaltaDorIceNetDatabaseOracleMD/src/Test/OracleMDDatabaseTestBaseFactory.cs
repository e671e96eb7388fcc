/*
 * Creates OracleMDDatabaseTestBase instances from a mutable parameter map that callers fill
 * through Parameters before calling CreateDatabaseTestBase.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.OracleMD.Test
{
    public class OracleMDDatabaseTestBaseFactory : IDatabaseTestBaseFactory
    {
        private IDictionary<string, string> m_vParameters = new Dictionary<string, string>();
        
        public IDictionary<string, string> Parameters => m_vParameters;
        
        public IDatabaseTestBase CreateDatabaseTestBase()
        {
            // Reads the ConnectionString entry on every call; if that key was never added, the
            // dictionary indexer throws KeyNotFoundException.
            return new OracleMDDatabaseTestBase(m_vParameters["ConnectionString"]);
        }
    }
}
