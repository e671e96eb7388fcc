/*
 * Exposes the generic IDatabaseFactory for this provider by delegating connection string, license
 * info and database creation to one inner DatabaseFactory. That inner factory holds all the state,
 * and this class only forwards to it.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Database.OracleMD;

namespace RaltaDor.IceNet.Database.OracleOci64
{
	#region [ OracleO64DatabaseFactory ]

	public class OracleOci64DatabaseFactory : IDatabaseFactory
	{
		#region [ Public Variables ]

		public string ConnectionString
		{
			get { return m_ceOracleO64DatabaseFactory.ConnectionString; }
			set { m_ceOracleO64DatabaseFactory.ConnectionString = value; }
		}

		public ILicenseInfo LicenseInfo
		{
			get { return m_ceOracleO64DatabaseFactory.LicenseInfo; }
			set { m_ceOracleO64DatabaseFactory.LicenseInfo = value; }
		}

		public IDatabase CreateDatabase()
			{ return m_ceOracleO64DatabaseFactory.CreateDatabase(); }

		#endregion

		#region [ Private Elements ]

		/// <summary>
		/// Both properties read and write this object, so it holds the only copy of the settings.
		/// </summary>
		DatabaseFactory m_ceOracleO64DatabaseFactory = new DatabaseFactory("");

		#endregion
	}

	#endregion
}
