/*
 * Gives tests their own Oracle database: SetUpDatabase creates it and TearDownDatabase drops it,
 * each through a new OracleOci64DatabaseSetup built from the stored connection string.
 * IsRestoreable reports false.
 */
using Oracle.ManagedDataAccess.Client;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.OracleOci64.Setup;

namespace RaltaDor.IceNet.Database.OracleOci64.Test
{
	public class OracleOci64DatabaseTestBase : IDatabaseTestBase
	{
		#region [ Public Methods ]

		public OracleOci64DatabaseTestBase(string connectionString) 
		{
			m_ceConnectionString = connectionString;
		}

		public void SetUpDatabase()
		{
			s_pLog.Info("OracleDatabaseTestBase.SetUpDatabase...");

			OracleOci64DatabaseSetup clSetup = new OracleOci64DatabaseSetup(m_ceConnectionString);

			clSetup.CreateDatabase();
		}

		public void TearDownDatabase()
		{
			s_pLog.Info("OracleDatabaseTestBase.TearDownDatabase...");

			OracleOci64DatabaseSetup clSetup = new OracleOci64DatabaseSetup(m_ceConnectionString);

			clSetup.DropDatabase();

			// Clears every managed-driver connection pool in the process, so pooled connections
			// opened before the drop are not reused by later tests.
			OracleConnection.ClearAllPools();
		}

		public bool IsRestoreable
		{
			get { return false; }
		}

		public void BackupDatabase()
		{
			throw new System.NotImplementedException();
		}

		public void RestoreDatabase()
		{
			throw new System.NotImplementedException();
		}

		#endregion

		#region [ Private Elements ]

		protected static readonly ILogger s_pLog = qwqhmi.semqkr("ic.db.or.ts");
		private string m_ceConnectionString;

		#endregion
	}
}
