using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// This interface represents a factory for creating new database interface objects.
/// </summary>
public interface IDatabaseFactory
{
    /// <summary>
    /// This attribute represents the connection string for accessing the database.
    /// </summary>
    string ConnectionString { get; set; }

    /// <summary>
    /// This attribute represents the license info.
    /// </summary>
    ILicenseInfo LicenseInfo { get; set; }

    /// <summary>
    /// This method creates a database instance.
    /// </summary>
    IDatabase CreateDatabase();
}
