/*
 * Builds common cache adapters on demand. Each CreateDatabase call constructs a new OracleDatabase
 * from the current ConnectionString and wraps it, so changing the string affects only databases
 * created afterwards.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;

namespace RaltaDor.IceNet.Database.OracleOci64.CommonCache
{
	public class OracleOci64CommonCacheDatabaseFactory : ICommonCacheDatabaseFactory
	{
		#region [ Public Methods ]

		public string ConnectionString
			{ get { return m_ceConnectionString; } set { m_ceConnectionString = value; } }

		public ICommonCacheDatabase CreateDatabase()
		{
			return new OracleOci64CommonCacheDatabase(new OracleDatabase(ConnectionString));
		}

		#endregion

		#region [ Private Elements ]

		private string m_ceConnectionString;

		#endregion
	}
}
