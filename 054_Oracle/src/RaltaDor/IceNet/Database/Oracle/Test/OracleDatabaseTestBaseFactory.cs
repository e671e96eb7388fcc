/*
 * Creates OracleDatabaseTestBase instances from a parameter dictionary, which callers fill through
 * Parameters before calling CreateDatabaseTestBase.
 */
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.Database.Oracle.Test
{
	///-------------------------------------------------------------------------------
	///
	/// <summary>
	/// Creates Oracle database base for testing
	/// </summary>
	///
	///-------------------------------------------------------------------------------

	public class OracleDatabaseTestBaseFactory : IDatabaseTestBaseFactory
	{
		/// <summary>
		/// Starts empty and is never replaced; Parameters hands out this same dictionary, so
		/// callers add entries to it directly.
		/// </summary>
		private IDictionary<string, string> m_dcParameters = new Dictionary<string, string>();

		//============================================================
        // <T>Constructor.</T>
		//
		//============================================================

		public OracleDatabaseTestBaseFactory()
		{
		}

		//===========================================================
		// <T>The factory parameter collection.</T>
		//
		//===========================================================

		public IDictionary<string, string> Parameters
		{
			get	
			{
				return m_dcParameters;
			}
		}

		//===========================================================
		// <T>Create database test base.</T>
		//
		//===========================================================

		public IDatabaseTestBase CreateDatabaseTestBase()
		{
			// Uses the indexer, which throws KeyNotFoundException when the ConnectionString key is
			// absent; lookup uses the default case-sensitive string comparison, so
			// "connectionstring" would not match.
			return new OracleDatabaseTestBase (m_dcParameters["ConnectionString"]);
		}
	}
}
