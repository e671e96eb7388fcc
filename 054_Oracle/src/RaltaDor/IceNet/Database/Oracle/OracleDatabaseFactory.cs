/*
 * Builds Oracle-backed IDatabase objects. A caller sets ConnectionString, then each CreateDatabase
 * call passes the string held at that moment to a new OracleDatabaseImpl.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Database.Oracle;

namespace RaltaDor.IceNet.Database.Oracle
{
	///-------------------------------------------------------------------------------
	///
	/// <summary>
	/// Creates Oracle database
	/// </summary>
	///
	///-------------------------------------------------------------------------------

	public class OracleDatabaseFactory : IDatabaseFactory
	{
		
		/// <summary>
		/// Starts as an empty string, so a CreateDatabase call before ConnectionString is set
		/// passes an empty string on; any value set, null included, is stored as given.
		/// </summary>
		private string m_connectionString = "";

		//============================================================
        // <T>Constructor.</T>
		//
		//============================================================

		public OracleDatabaseFactory()
		{
		}

		//===========================================================
		// <T>Set or get the database connection string.</T>
		//
		//===========================================================

		public string ConnectionString
		{
			get	
			{
				return m_connectionString;
			}
			set	
			{
				m_connectionString = value;
			}
		}

		//===========================================================
		// <T>Create database.</T>
		//
		//===========================================================

		public IDatabase CreateDatabase()
		{
			// A new implementation object is made on every call; later changes to ConnectionString
			// do not reach objects already created.
			return new OracleDatabaseImpl (m_connectionString);
		}
	}
}
