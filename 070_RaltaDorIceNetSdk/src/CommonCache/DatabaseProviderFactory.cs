namespace RaltaDor.IceNet.Sdk.CommonCache
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Implementation;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Utils;
    using System;

    /// <summary>
    /// An implementation of <see cref="ICommonCacheProviderFactory"/> that interfaces
    /// common data database table (not supported by sandbox/deployment manager).
    /// </summary>
    public class DatabaseProviderFactory : ICommonCacheProviderFactory
    {
        /// <summary>
        /// The <see cref="ILogger"/> used in this class.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.cc.db" );

        private string m_connectionString;

        /// <summary>
        /// Gets or sets the connection string specifying the database provider and database connection string.
        /// Format:
        /// {databaseprovider}|{connectionstring}
        /// Examples:
        /// Sql|Data Source=dbhost.example;Initial Catalog={database};User ID={user};Password={password}
        /// OracleMD|User ID={user};Password={password};Data Source={service}
        /// </summary>
        public string ConnectionString
        {
            get => m_connectionString;
            set => m_connectionString = value;
        }

        /// <see cref="ICommonCacheProviderFactory.CreateCacheProvider"/>
        public ICommonCacheProvider CreateCacheProvider()
        {
            string provider;
            string connectionString;
            if ( !string.IsNullOrEmpty( ConnectionString ) )
            {
                // Example: "Sql|Data Source=x" gives "Sql" and "Data Source=x". A '|' inside the
                // connection string yields more than two parts and a configuration error.
                string[] parts = ConnectionString.Split( new[] { '|' }, StringSplitOptions.RemoveEmptyEntries );
                if ( parts.Length != 2 )
                    ExceptionUtils.ThrowConfigurationError( null, "Invalid Common Cache connection string. Format: '<Database Service>|<Database Connection String>'." );
                provider = parts[0];
                connectionString = parts[1];
            }
            else
            {
                // Falls back to the global database settings from IceNetConfig.
                s_pLog.Debug( "DatabaseProviderFactory.CreateCacheProvider: Empty connection string, trying to get default from IceNetConfig." );
                provider = IceNetConfig.Settings.DatabaseService;
                connectionString = IceNetConfig.Settings.DatabaseConnectionString;
            }
            // "SQLServer" -> "Sql", "Oracle" -> "OracleMD"
            provider = string.Equals( provider, "SQLServer", StringComparison.OrdinalIgnoreCase ) ? "Sql"
                : ( string.Equals( provider, "Oracle", StringComparison.OrdinalIgnoreCase ) ? "OracleMD" : provider );

            // Database service specific implementation
            ICommonCacheDatabaseFactory factory = ReflectionUtils.CreateInstance<ICommonCacheDatabaseFactory>(
                string.Format( "RaltaDor.IceNet.Database.{0}.CommonCache.{0}CommonCacheDatabaseFactory,RaltaDor.IceNet.Database.{0}", provider ) );
            // The factory type is built from the mapped name. Example: "SQLServer" maps to "Sql",
            // which resolves to
            // RaltaDor.IceNet.Database.Sql.CommonCache.SqlCommonCacheDatabaseFactory in assembly
            // RaltaDor.IceNet.Database.Sql.
            factory.ConnectionString = connectionString;

            // A new factory and database are created on every call; none are reused between
            // providers.
            return new DatabaseProvider( factory.CreateDatabase() );
        }
    }
}
