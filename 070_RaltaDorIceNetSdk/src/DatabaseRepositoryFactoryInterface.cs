using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Database service to use for the repository.
    /// </summary>
    [Obsolete("This feature became obsolete with the Modular Database Model of ice.NET 6.2.")]
    public enum DatabaseService
    {
        /// <summary>
        /// The member names here match the string values that
        /// IDatabaseRepositoryFactory.DatabaseService documents, so renaming a member breaks that
        /// correspondence for callers still using this obsolete enum.
        /// </summary>
        SqlServer,
        /// <summary>
        /// No member has an explicit value, so SqlServer is 0 and Oracle is 1, and a
        /// default-initialized DatabaseService is SqlServer; reordering the members changes any
        /// stored numeric value.
        /// </summary>
        Oracle
    }

    /// <summary>
    /// Factory interface for creating IDatabaseRepository instances.
    /// </summary>
    public interface IDatabaseRepositoryFactory
    {
        /// <summary>
        /// The database service to use for the repository. Value must be one of SdkConstants.DatabaseService.SqlServer or SdkConstants.DatabaseService.Oracle.
        /// </summary>
        string DatabaseService { get; set; }

        /// <summary>
        /// The connection string to the database.
        /// </summary>
        string DatabaseConnectionString { get; set; }

        /// <summary>
        /// If true, the repository IsCoreEditable flag is set, else the the repository IsCoreEditable flag is cleared.
        /// </summary>
        bool IsCoreEditable { get; set; }

        /// <summary>
        /// If true, the repository EnforceDependencies flag is set, else the the repository EnforceDependencies flag is cleared.
        /// </summary>
        bool EnforceDependencies { get; set; }

        /// <summary>
        /// Path of the license file to use to access the repository.
        /// </summary>
        string LicenseFilePath { get; set; }

        /// <summary>
        /// The SQL bridge configuration to use for the repository.
        /// </summary>
        SqlBridgeConfiguration SqlBridgeConfiguration { get; set; }

        /// <summary>
        /// The user name to access the repository.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Event handler to request implementation assemblies dynamically.
        /// </summary>
        event RequestImplAssembliesEventHandler RequestImplAssemblies;

        /// <summary>
        /// Event handler to request implementation factories dynamically.
        /// </summary>
        event RequestImplFactoriesEventHandler RequestImplFactories;

        /// <summary>
        /// Event handler to request a vault protocol
        /// </summary>
        event RequestVaultProtocolEventHandler RequestVaultProtocol;

        /// <summary>
        /// Factory method for creating the IDatabaseRepository instance.
        /// RepositoryMode is ignored by the repository factory.
        /// </summary>
        /// <returns>An IDatabaseRepository instance.</returns>
        IDatabaseRepository CreateRepository();

        /// <summary>
        /// Set the repository mode and update repository flags accordingly.
        /// Actually the mode flags are taken into account only after locking the database.
        /// </summary>
        /// <param name="mode">The new repository mode</param>
        void SetRepositoryMode(RepositoryMode mode);

        /// <summary>
        /// Database status from DB_STATUS table. Only valid for SqlBridge based databases (MSSQL).
        /// </summary>
        void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp);
    }
}
