using System.Collections.Generic;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
#if NETCOREAPP
// The Oracle facades (055, 056) are built on .NET only (ODP.NET Core).
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.OracleOci64.Setup;
#endif
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// Opens a repository for the installer with the built-in licence, acting as Administrator.
	/// </summary>
	public static class RepositoryBuilder
	{
		public static IDatabaseRepository CreateRepositorySql(string databaseServer, string databaseName)
		{
			// Windows integrated authentication; the server certificate is still validated.
			return CreateRepositorySql(SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions { DatabaseServer = databaseServer, DatabaseName = databaseName, UseTrustedConnection = true, TrustServerCertificate = false }, false));
		}

		public static IDatabaseRepository CreateRepositorySql(string databaseServer, string databaseName, string databaseUser, string databasePassword)
		{
			return CreateRepositorySql(SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions { DatabaseServer = databaseServer, DatabaseName = databaseName, UseTrustedConnection = false, UserName = databaseUser, Password = databasePassword, TrustServerCertificate = false }, false));
		}

		/// <summary>
		/// The SQL Server overloads all end here; the Oracle path repeats the same factory setup
		/// and must be kept in step.
		/// </summary>
		public static IDatabaseRepository CreateRepositorySql(string connectionString)
		{
			var factory = IceNetSdk.GetRepositoryFactory();
			factory.DatabaseService = "SQLServer";
			factory.DatabaseConnectionString = connectionString;
			// Licence comes from an embedded resource, so no licence file has to exist on disk
			// during setup.
			factory.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.Installer.license.xml,iceinstall";
			factory.UserName = "Administrator";

			// Handlers are attached before CreateRepository so they are in place when the factory
			// raises these requests.
			factory.RequestImplFactories += Factory_RequestImplFactories;
			factory.RequestImplAssemblies += Factory_RequestImplAssemblies;
			factory.RequestVaultProtocol += Factory_RequestVaultProtocol;
			factory.EnforceDependencies = GetEnforceDependenciesSettings();

			return factory.CreateRepository();
		}

#if NETCOREAPP
		public static IDatabaseRepository CreateRepositoryOracle(string tnsName, string user, string password, bool isOci64Driver)
		{
			var factory = IceNetSdk.GetRepositoryFactory();

			string databaseService;
			string connectionString;
			// The flag picks both the service name and its connection-string builder; the two must
			// match.
			if (!isOci64Driver)
			{
				databaseService = "OracleMD";
				connectionString = OracleMDDatabaseSetup.GetConnectionString(tnsName, user, password);
			}
			else
			{
				databaseService = "OracleOci64";
				connectionString = OracleOci64DatabaseSetup.GetConnectionString(tnsName, user, password);
			}

			factory.DatabaseService = databaseService;
			factory.DatabaseConnectionString = connectionString;
			factory.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.Installer.license.xml,iceinstall";
			factory.UserName = "Administrator";

			factory.RequestImplFactories += Factory_RequestImplFactories;
			factory.RequestImplAssemblies += Factory_RequestImplAssemblies;
			factory.RequestVaultProtocol += Factory_RequestVaultProtocol;
			factory.EnforceDependencies = GetEnforceDependenciesSettings();

			return factory.CreateRepository();
		}
#endif

		private static void Factory_RequestImplFactories(object sender, RequestImplFactoriesEventArgs e)
		{
			// note, the implementations are just used in this context to access FileFacet.
			// so we do not need to initialize it with appropriate settings, like file system folder.
			e.Factories = new IObjectImplFactory[] { IceNetSdk.GetFileImplFactory() };
		}

		private static void Factory_RequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
		{
			// note, the implementations are just used in this context to access FileFacet.
			// so we just need whatever implementations are installed for FileFacet.
			var assemblies = new List<Assembly>();
			// Business-object assemblies are loaded before implementation assemblies; a file that
			// fails to load aborts the whole request.
			foreach (var fileName in IceNetConfig.Settings.BOAssemblies)
				assemblies.Add(RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.LoadAssembly(fileName));
			foreach (var fileName in Config.Settings.ImplementationAssemblies)
				assemblies.Add(RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.LoadAssembly(fileName));
			e.Assemblies = assemblies.ToArray();
		}

		private static void Factory_RequestVaultProtocol(object sender, RequestVaultProtocolEventArgs e)
		{
			// vault protocol is not intended to be changed after installation, so we simply reqest it from 
			// ice.NET config.
			e.VaultProtocol = RaltaDor.IceNet.Sdk.Utils.VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
		}

		/// <summary>
		/// Falls back to true when reading the setting throws a configuration error; other
		/// exceptions propagate.
		/// </summary>
		private static bool GetEnforceDependenciesSettings()
		{
			var enforceDependencies = true;
			try
			{
				enforceDependencies = IceNetConfig.Settings.EnforceDependencies;
			}
			catch (RaltaDor.IceNet.Core.Runtime.ConfigurationException ex)
			{
				// Marks the exception as observed; the fallback below is the actual handling.
				RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.Touch(ex);

				// we won't have a problem to change tables later even when enforcing dependencies, so just use default setting here if
				// ice.NET is not configured yet.
				enforceDependencies = true;
			}

			return enforceDependencies;
		}
	}
}
