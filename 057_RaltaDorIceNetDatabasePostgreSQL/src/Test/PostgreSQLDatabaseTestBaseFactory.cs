using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.PostgreSQL.Test
{
    /// <summary>
    /// Factory of test initialization and clean up service for PostgreSQL databases.
    /// </summary>
    public class PostgreSQLDatabaseTestBaseFactory : IDatabaseTestBaseFactory
    {
        /// <summary>
        /// The "ConnectionString" entry must be present before CreateDatabaseTestBase is called.
        /// </summary>
        private readonly IDictionary<string, string> m_pParameters = new Dictionary<string, string>();

        /// <summary>
        /// Parameters which should be provided by Setup or Test framework.
        /// Values should be provided by the user.
        /// </summary>
        public IDictionary<string, string> Parameters => m_pParameters;

        /// <summary>
        /// Creates database service.
        /// </summary>
        /// <returns>The IceNet PostgreSQL database service.</returns>
        public IDatabaseTestBase CreateDatabaseTestBase()
        {
            // The dictionary indexer throws KeyNotFoundException when "ConnectionString" has not
            // been provided.
            return new PostgreSQLDatabaseTestBase(m_pParameters["ConnectionString"]);
        }
    }
}
