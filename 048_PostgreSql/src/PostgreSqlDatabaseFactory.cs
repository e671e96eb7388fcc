using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Factory class for creating PostgreSQL database instances.
/// Implements the IDatabaseFactory interface.
/// </summary>
public class PostgreSQLDatabaseFactory : IDatabaseFactory
{
    private string _connectionString = "";
    private RaltaDor.IceNet.Core.Runtime.ILicenseInfo _licenseInfo;

    private const string FeatureId = "IceNet.Database.PostgreSQL";

    /// <summary>
    /// Runs once before the first instance is created, so the switch is set before this factory's
    /// databases use Npgsql. Npgsql reads AppContext switches when it first needs them, and setting
    /// one afterwards may have no effect.
    /// </summary>
    static PostgreSQLDatabaseFactory()
    {
        // Enable stored procedure compatibility mode for PostgreSQL
        AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
    }

    /// <summary>
    /// Creates a new PostgreSqlDatabaseFactory instance
    /// </summary>
    /// <param name="connectionString">The PostgreSQL connection string</param>
    public PostgreSQLDatabaseFactory(string connectionString = "")
    {
        _connectionString = connectionString;
    }

    /// <summary>
    /// Gets or sets the connection string for PostgreSQL database operations
    /// </summary>
    public string ConnectionString
    {
        get { return _connectionString; }
        set { _connectionString = value; }
    }

    /// <summary>
    /// Gets or sets the feature license information for this factory.
    /// </summary>
    public RaltaDor.IceNet.Core.Runtime.ILicenseInfo LicenseInfo
    {
        get { return _licenseInfo; }
        set { _licenseInfo = value; }
    }

    /// <summary>
    /// Creates a new PostgreSQL database instance
    /// </summary>
    /// <returns>A PostgreSQL database instance</returns>
    public IDatabase CreateDatabase()
    {
        // The license must be present before the feature check below can be asked.
        if (_licenseInfo == null)
        {
            ExceptionHelper.ThrowLicenseError1105(null, "PostgreSQL Database Factory requires LicenseInfo property.");
        }

        if (!_licenseInfo.IsFeatureLicensed(FeatureId))
        {
            ExceptionHelper.ThrowFeatureNotLicensed(null, FeatureId);
        }

        // The connection string is passed as-is. An empty default or a null set through
        // ConnectionString is not rejected here.
        return new CDatabase(_connectionString);
    }
}
