/*
 * Builds database repositories for the install commands by turning server details into a
 * connection string and a database service name, then configuring a repository factory from the
 * SDK. The public methods form layers: each Create method calls the matching GetRepositoryFactory
 * method, which builds the connection string where needed. All of them end in
 * GetRepositoryFactory(service, connectionString), where the factory is configured. That method
 * wires three static event handlers that supply implementation factories, business object
 * assemblies and vault protocols, and it reads dependency enforcement from configuration.
 * BOAssemblyNames is static state that callers can fill before a repository loads its assemblies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    public static class RepositoryBuilder
    {
        /// <summary>
        /// Extra assembly names loaded after the configured ones. Because the list is static, names
        /// added here stay for every later repository in the process.
        /// </summary>
        public static List<string> BOAssemblyNames { get; } = new List<string>();

        #region SQLServer

        /// <summary>
        /// Trusted-connection variant: the connection string carries no user name or password.
        /// </summary>
        public static IDatabaseRepository CreateRepositorySql(string databaseServer, string databaseName, bool disableEncryption, bool trustServerCertificate)
        {
            return CreateRepositorySql(SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
            {
                DatabaseServer = databaseServer,
                DatabaseName = databaseName,
                UseTrustedConnection = true,
                DisableEncryption = disableEncryption,
                TrustServerCertificate = trustServerCertificate
            }, false));
        }

        /// <summary>
        /// Uses the given user name and password instead of a trusted connection.
        /// </summary>
        public static IDatabaseRepository CreateRepositorySql(string databaseServer, string databaseName, string databaseUser, string databasePassword, bool disableEncryption,
            bool trustServerCertificate)
        {
            return CreateRepositorySql(
                SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
                {
                    DatabaseServer = databaseServer,
                    DatabaseName = databaseName,
                    UseTrustedConnection = false,
                    UserName = databaseUser,
                    Password = databasePassword,
                    DisableEncryption = disableEncryption,
                    TrustServerCertificate = trustServerCertificate
                }, false));
        }

        public static IDatabaseRepositoryFactory GetRepositoryFactorySql(string databaseServer, string databaseName, bool disableEncryption, bool trustServerCertificate)
        {
            return GetRepositoryFactorySql(SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
            {
                DatabaseServer = databaseServer,
                DatabaseName = databaseName,
                UseTrustedConnection = true,
                DisableEncryption = disableEncryption,
                TrustServerCertificate = trustServerCertificate
            }, false));
        }

        public static IDatabaseRepositoryFactory GetRepositoryFactorySql(string databaseServer, string databaseName, string databaseUser, string databasePassword, bool disableEncryption,
            bool trustServerCertificate)
        {
            return GetRepositoryFactorySql(
                SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
                {
                    DatabaseServer = databaseServer,
                    DatabaseName = databaseName,
                    UseTrustedConnection = false,
                    UserName = databaseUser,
                    Password = databasePassword,
                    DisableEncryption = disableEncryption,
                    TrustServerCertificate = trustServerCertificate
                }, false));
        }

        /// <summary>
        /// Goes through the factory, so the repository receives every setting applied in
        /// GetRepositoryFactory.
        /// </summary>
        public static IDatabaseRepository CreateRepositorySql(string connectionString)
        {
            return GetRepositoryFactorySql(connectionString).CreateRepository();
        }

        /// <summary>
        /// The service name is fixed to "SQLServer" for all SQL Server overloads.
        /// </summary>
        public static IDatabaseRepositoryFactory GetRepositoryFactorySql(string connectionString)
        {
            return GetRepositoryFactory("SQLServer", connectionString);
        }

        #endregion

        #region Oracle

        public static IDatabaseRepository CreateRepositoryOracle(string tnsName, string user, string password, bool isOci64Driver)
        {
            return GetRepositoryFactoryOracle(tnsName, user, password, isOci64Driver).CreateRepository();
        }

        /// <summary>
        /// isOci64Driver defaults to false, which selects the "OracleMD" service.
        /// </summary>
        public static IDatabaseRepository CreateRepositoryOracle(string connectionString, bool isOci64Driver = false)
        {
            return GetRepositoryFactoryOracle(connectionString, isOci64Driver).CreateRepository();
        }

        public static IDatabaseRepositoryFactory GetRepositoryFactoryOracle(string tnsName, string user, string password, bool isOci64Driver = false)
        {
            return GetRepositoryFactoryOracle(OracleMDDatabaseSetup.GetConnectionString(tnsName, user, password), isOci64Driver);
        }

        /// <summary>
        /// The flag decides only the service name, "OracleMD" or "OracleOci64"; the connection
        /// string is passed on unchanged in both cases.
        /// </summary>
        public static IDatabaseRepositoryFactory GetRepositoryFactoryOracle(string connectionString, bool isOci64Driver)
        {
            string dbService;
            string dbConnectionString;
            if (!isOci64Driver)
            {
                dbService = "OracleMD";
                dbConnectionString = connectionString;
            }
            else
            {
                dbService = "OracleOci64";
                dbConnectionString = connectionString;
            }

            return GetRepositoryFactory(dbService, dbConnectionString);
        }

        #endregion

        #region PostgreSQL

        public static IDatabaseRepository CreateRepositoryPostgres(string server, int port, string database, string user, string password)
        {
            return GetRepositoryFactoryPostgres(server, port, database, user, password).CreateRepository();
        }

        public static IDatabaseRepository CreateRepositoryPostgres(string connectionString)
        {
            return GetRepositoryFactoryPostgres(connectionString).CreateRepository();
        }

        public static IDatabaseRepositoryFactory GetRepositoryFactoryPostgres(string server, int port, string database, string user, string password)
        {
            // PostgreSQLDatabaseSetup assembles the connection string from the separate parts, and
            // the service name used is "PostgreSQL".
            return GetRepositoryFactoryPostgres(PostgreSQLDatabaseSetup.GetConnectionString(server, port, database, user, password));
        }

        public static IDatabaseRepositoryFactory GetRepositoryFactoryPostgres(string connectionString)
        {
            return GetRepositoryFactory("PostgreSQL", connectionString);
        }

        #endregion

        public static IDatabaseRepository CreateRepository(string databaseService, string connectionString)
        {
            return GetRepositoryFactory(databaseService, connectionString).CreateRepository();
        }

        /// <summary>
        /// Every repository this class creates passes through here, so the license path, the fixed
        /// user name "Administrator" and the three event handlers apply to all database types
        /// alike.
        /// </summary>
        public static IDatabaseRepositoryFactory GetRepositoryFactory(string databaseService, string connectionString)
        {
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.DatabaseService = databaseService;
            factory.DatabaseConnectionString = connectionString;
            factory.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.InstallCmd.license.xml,iceinstcmd";
            factory.UserName = "Administrator";
            // The handlers run later, when the factory raises these requests, not during this
            // call.
            factory.RequestImplFactories += Factory_RequestImplFactories;
            factory.RequestImplAssemblies += Factory_RequestImplAssemblies;
            factory.RequestVaultProtocol += Factory_RequestVaultProtocol;
            factory.EnforceDependencies = GetEnforceDependenciesSettings();
            return factory;
        }

        private static void Factory_RequestImplFactories(object sender, RequestImplFactoriesEventArgs e)
        {
            // Supplies a single implementation factory, the file-based one from the SDK.
            e.Factories = new[] { IceNetSdk.GetFileImplFactory() };
        }

        private static void Factory_RequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            // The configured BOAssemblies are loaded first and then any names from
            // BOAssemblyNames, so the resulting array keeps that order.
            var list = new List<Assembly>();
            foreach (var assemblyName in IceNetConfig.Settings.BOAssemblies)
            {
                list.Add(ReflectionUtils.LoadAssembly(assemblyName));
            }

            list.AddRange(BOAssemblyNames.Select(assemblyName => ReflectionUtils.LoadAssembly(assemblyName)));
            e.Assemblies = list.ToArray();
        }

        private static void Factory_RequestVaultProtocol(object sender, RequestVaultProtocolEventArgs e)
        {
            // Looks up the vault protocol from configuration, using the repository and vault name
            // that the factory put in the event arguments.
            e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
        }

        /// <summary>
        /// Defaults to enforcing dependencies: if reading the setting throws a
        /// ConfigurationException, the result is true. Other exceptions are not caught here.
        /// </summary>
        private static bool GetEnforceDependenciesSettings()
        {
            bool enforceDependencies = true;
            try
            {
                enforceDependencies = IceNetConfig.Settings.EnforceDependencies;
            }
            catch (ConfigurationException ex)
            {
                ExceptionUtils.Touch(ex);
                enforceDependencies = true;
            }

            return enforceDependencies;
        }
    }
}
