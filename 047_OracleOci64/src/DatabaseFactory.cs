/*
 * Supplies Oracle database objects to the core runtime. The connection string comes from the
 * constructor or the property, and a licence must be assigned before CreateDatabase.
 * CreateDatabase checks that licence and then passes the current connection string to a new
 * OracleDatabase.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;


public class DatabaseFactory: IDatabaseFactory
{

	private ILicenseInfo licenseInfo;
	private const string FeatureId = "IceNet.Database.OracleMD";
	private string connectionString = "";

	public DatabaseFactory(string connectionString="")
	{
		this.connectionString = connectionString;
	}

	public string ConnectionString
	{
		get { return connectionString; }
		set { connectionString = value; }
	}

	public ILicenseInfo LicenseInfo {
		get { return licenseInfo;}
		set { licenseInfo = value; }
	}

	#region IDatabaseFactory Members

	public IDatabase CreateDatabase() 
	{
		// The licence must be present and carry the driver's feature, as for the PostgreSQL driver.
		if (licenseInfo == null)
		{
			ExceptionHelper.ThrowLicenseError1105(null, "Oracle Database Factory requires LicenseInfo property.");
		}
		if (!licenseInfo.IsFeatureLicensed(FeatureId))
		{
			ExceptionHelper.ThrowFeatureNotLicensed(null, FeatureId);
		}
		// The string value is passed at this call, so later assignments to ConnectionString do not
		// reach databases that were already created.
		return new OracleDatabase(connectionString);
	}
	#endregion
}
