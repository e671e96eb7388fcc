namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>
/// This interface represents a factory for creating new database interface objects.
/// </summary>
public interface ICommonCacheDatabaseFactory
{
    /// <summary>
    /// Only a string is held here; the connection is opened by the database instance returned from
    /// CreateDatabase.
    /// </summary>
    string ConnectionString { get; set; }

    /// <summary>
    /// This method creates a database instance.
    /// </summary>
    ICommonCacheDatabase CreateDatabase();
}
