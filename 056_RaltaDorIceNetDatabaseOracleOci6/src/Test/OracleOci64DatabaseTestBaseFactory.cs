/*
 * Creates test bases from a parameter dictionary that callers fill through Parameters; only the
 * ConnectionString entry is read.
 */
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.OracleOci64.Test
{
	public class OracleOci64DatabaseTestBaseFactory : IDatabaseTestBaseFactory
	{
		#region [ Public Methods ]

		public IDictionary<string, string> Parameters { get { return m_ceParameters; } }

		/// <summary>
		/// A missing ConnectionString key makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public IDatabaseTestBase CreateDatabaseTestBase()
			{ return new OracleOci64DatabaseTestBase(m_ceParameters["ConnectionString"]); }

		#endregion

		#region [ Private Elements ]

		IDictionary<string, string> m_ceParameters = new Dictionary<string, string>();

		#endregion
	}
}
