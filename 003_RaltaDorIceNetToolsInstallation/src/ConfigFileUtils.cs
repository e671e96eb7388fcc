using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.Installation
{
	/// <summary>
	/// Helper methods for adapting configuration (and other) files to a specific DBMS/database.
	/// </summary>
	public static class ConfigFileUtils
	{
		/// <summary>
		/// Updates a XML configuration file with the given database service and connection string.
		/// </summary>
		public static void AdaptConfigFile(string configFilePath, string dbService, string dbConnectionString, bool encrypted = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}
			if (encrypted)
			{
				dbConnectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(dbConnectionString)));
			}
			eIceDatabase.SetAttribute("service", dbService);
			eIceDatabase.SetAttribute("connectionString", dbConnectionString);
			eIceDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

		/// <summary>
		/// Builds the PostgreSQL connection string itself and always writes service "PostgreSQL",
		/// for the runtime &lt;ice.net&gt; section. Throws ApplicationException when the first
		/// &lt;database&gt; element is missing.
		/// </summary>
		public static void AdaptConfigFilePostgres(string configFilePath, string dbServer, int dbPort, string dbName, string dbUser, string dbPassword, bool encrypted = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement eIceDatabase = (XmlElement)doc.SelectSingleNode("/configuration/ice.net/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			string dbConnectionString = PostgreSQLDatabaseSetup.GetConnectionString(dbServer, dbPort, dbName, dbUser, dbPassword);
			// Logs a second string built with "*****" as password so the real password never
			// reaches the log; the real string is built separately on the line before.
			s_pLog.InfoFormat("Database connection string: [{0}].", PostgreSQLDatabaseSetup.GetConnectionString(dbServer, dbPort, dbName, dbUser, "*****"));
			if (encrypted)
			{
				// UTF-8, as the runtime decodes it, so non-ASCII server, user or password values
				// survive encryption unchanged.
				dbConnectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(dbConnectionString)));
			}

			// Update version-dependent management database provider.
			string mdService = "PostgreSQL";

			eIceDatabase.SetAttribute("service", mdService);
			eIceDatabase.SetAttribute("connectionString", dbConnectionString);
			eIceDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

		/// <summary>
		/// Writes the installer section &lt;ice.net.install&gt;, which uses a different attribute
		/// layout (type/encrypt) than the runtime section (service/encrypted).
		/// </summary>
		public static void AdaptInstallerConfigFilePostgres(string configFilePath, string dbServer, int dbPort, string dbName, string dbUser, string dbPassword, bool encrypted = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net.install/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			s_pLog.InfoFormat("Database connection string: [{0}].", PostgreSQLDatabaseSetup.GetConnectionString(dbServer, dbPort, dbName, dbUser, "*****"));

			// All old attributes are dropped first so that a switch between encrypted and plain
			// mode leaves no stale password or encryptedConnectionString behind.
			eIceDatabase.RemoveAllAttributes();
			eIceDatabase.SetAttribute("type", "PostgreSQL");

			if (encrypted)
			{
				// In encrypted mode only the encrypted string is stored; name, server, port and
				// user are then not readable from the file.
				string dbConnectionString = PostgreSQLDatabaseSetup.GetConnectionString(dbServer, dbPort, dbName, dbUser, dbPassword);
				dbConnectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(dbConnectionString)));

				eIceDatabase.SetAttribute("encryptedConnectionString", dbConnectionString);
			}
			else
			{
				eIceDatabase.SetAttribute("name", dbName);
				eIceDatabase.SetAttribute("defaultServer", dbServer);
				// Invariant culture keeps the port free of group separators, e.g. 5432 stays
				// "5432" under every locale.
				eIceDatabase.SetAttribute("defaultPort", dbPort.ToString(CultureInfo.InvariantCulture));
				eIceDatabase.SetAttribute("user", dbUser);
				eIceDatabase.SetAttribute("password", dbPassword);
			}
			// The installer section spells the flag "encrypt", while the runtime section uses
			// "encrypted".
			eIceDatabase.SetAttribute("encrypt", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

#if NETCOREAPP
		// The Oracle settings go through the OracleMD facade (055), which is built on .NET only (ODP.NET Core).
		/// <summary>
		/// Updates a XML configuration file so that it matches a specific Oracle Managed Data Access database.
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="dbTnsName">Database network service name or Easy Connect string</param>
		/// <param name="dbUser">User name for database access</param>
		/// <param name="dbPassword">Password for database access</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		/// <param name="isOci64Driver">Use OCI64 driver (for Oracle 19 or higher)</param>
		public static void AdaptConfigFileOracle(string configFilePath, string dbTnsName, string dbUser, string dbPassword, bool encrypted = false, bool isOci64Driver = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			string dbConnectionString = RaltaDor.IceNet.Database.OracleMD.Setup.OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, dbPassword);
			s_pLog.InfoFormat("Database connection string: [{0}].", RaltaDor.IceNet.Database.OracleMD.Setup.OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, "*****"));
			if (encrypted)
			{
				dbConnectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(dbConnectionString)));
			}

			// Update version-dependent management database provider.
			string mdService;
			// The service name selects the provider the runtime loads; OCI64 and managed access
			// are distinct providers, not options of one.
			if (isOci64Driver)
			{
				mdService = "OracleOci64";
			}
			else
			{
				mdService = "OracleMD";
			}

			eIceDatabase.SetAttribute("service", mdService);
			eIceDatabase.SetAttribute("connectionString", dbConnectionString);
			eIceDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

		/// <summary>
		/// Installer-section variant for Oracle; as with PostgreSQL, attributes are cleared before
		/// the new set is written.
		/// </summary>
		public static void AdaptInstallerConfigFileOracle(string configFilePath, string dbTnsName, string dbUser, string dbPassword, bool encrypted = false, bool isOci64Driver = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net.install/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			s_pLog.InfoFormat("Database connection string: [{0}].", RaltaDor.IceNet.Database.OracleMD.Setup.OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, "*****"));

			// Clearing precedes writing "type" so a former SQL Server or PostgreSQL setup leaves
			// no extra attributes such as defaultServer or defaultPort.
			eIceDatabase.RemoveAllAttributes();

			string mdType;
			if (isOci64Driver)
			{
				mdType = "OracleOci64";
			}
			else
			{
				mdType = "OracleMD";
			}
			eIceDatabase.SetAttribute("type", mdType);

			if (encrypted)
			{
				string dbConnectionString = RaltaDor.IceNet.Database.OracleMD.Setup.OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, dbPassword);
				dbConnectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(dbConnectionString)));

				eIceDatabase.SetAttribute("encryptedConnectionString", dbConnectionString);
			}
			else
			{
				// Both "name" and "tns" receive the same TNS name or Easy Connect string; Oracle
				// has no separate database name here.
				eIceDatabase.SetAttribute("name", dbTnsName);
				eIceDatabase.SetAttribute("tns", dbTnsName);
				eIceDatabase.SetAttribute("user", dbUser);
				eIceDatabase.SetAttribute("password", dbPassword);
			}
			eIceDatabase.SetAttribute("encrypt", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}
#endif

		#region SQL Server

		/// <summary>
		/// Updates a XML configuration file so that it matches a specific SQL Server database.
		/// Uses integrated security or a SQL Server login, depending on the kind of the given login.
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="databaseServer">Database server</param>
		/// <param name="databaseName">Database name</param>
		/// <param name="databaseLogin">Database login to be used</param>
		/// <param name="disableEncryption">Whether or no to disable (SQL) connection encryption</param>
		/// <param name="trustServerCertificate">Whether or not to trust server certificate (only relevant if SQL connection encryption is enabled)</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, SqlDatabaseLogin databaseLogin, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
		{
			// Any login kind other than integrated security is treated as a SQL Server login,
			// whose name and password are then assumed to be non-null.
			switch (databaseLogin.LoginKind)
			{
				case SqlDatabaseLoginKind.WindowsIntegratedSecurity:
					AdaptConfigFileSql(configFilePath, databaseServer, databaseName, disableEncryption, trustServerCertificate, encrypted);
					break;
				default:
					AdaptConfigFileSql(configFilePath, databaseServer, databaseName, databaseLogin.Name!, databaseLogin.Password!, disableEncryption, trustServerCertificate, encrypted);
					break;
			}
		}

		/// <summary>
		/// Updates a XML configuration file so that it matches a specific SQL Server database.
		/// Convenience variant for setting up:
		/// - A database with integrated security.
		/// - A generic k4setup_*.xml config file (where the actual database server is only known to the installer).
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="databaseServer">Database server</param>
		/// <param name="databaseName">Database name</param>
		/// <param name="disableEncryption">Whether or no to disable (SQL) connection encryption</param>
		/// <param name="trustServerCertificate">Whether or not to trust server certificate (only relevant if SQL connection encryption is enabled)</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
		{
			string dbConnectionString = SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
			{
				DatabaseServer = databaseServer,
				DatabaseName = databaseName,
				UseTrustedConnection = true,
				DisableEncryption = disableEncryption,
				TrustServerCertificate = trustServerCertificate
			});
			// With integrated security the string holds no password, so the same string serves for
			// storing and for logging.
			AdaptConfigFileSqlInternal(configFilePath, dbConnectionString, dbConnectionString, encrypted);
		}

		/// <summary>
		/// Updates a XML configuration file so that it matches a specific SQL Server database.
		/// Convenience variant for setting up a database with SQL Server login.
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="databaseServer">Database server</param>
		/// <param name="databaseName">Database name</param>
		/// <param name="databaseUserName">Database login name</param>
		/// <param name="databasePassword">Database login password</param>
		/// <param name="disableEncryption">Whether or no to disable (SQL) connection encryption</param>
		/// <param name="trustServerCertificate">Whether or not to trust server certificate (only relevant if SQL connection encryption is enabled)</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, string databaseUserName, string databasePassword, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
		{
			SqlDatabaseSetupOptions options = new SqlDatabaseSetupOptions
			{
				DatabaseServer = databaseServer,
				DatabaseName = databaseName,
				UseTrustedConnection = false,
				UserName = databaseUserName,
				Password = databasePassword,
				DisableEncryption = disableEncryption,
				TrustServerCertificate = trustServerCertificate
			};
			string dbConnectionString = SqlDatabaseSetup.GetConnectionString(options);
			// The options object is reused after the real string has been built, so this order
			// matters: masking earlier would store "******" as the password.
			options.Password = "******";
			string dbConnectionStringDisplay = SqlDatabaseSetup.GetConnectionString(options);

			AdaptConfigFileSqlInternal(configFilePath, dbConnectionString, dbConnectionStringDisplay, encrypted);
		}

		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

		/// <summary>
		/// Shared tail of the SQL Server runtime variants. connectionString is stored,
		/// displayConnectionString is only logged and must not contain the password.
		/// </summary>
		internal static void AdaptConfigFileSqlInternal(string configFilePath, string connectionString, string displayConnectionString, bool encrypted)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			s_pLog.InfoFormat("Database connection string: [{0}].", displayConnectionString);
			if (encrypted)
			{
				connectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(connectionString)));
			}

			eIceDatabase.SetAttribute("service", "SQLServer");
			eIceDatabase.SetAttribute("connectionString", connectionString);
			eIceDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

		/// <summary>
		/// Updates a XML configuration file so that it matches a specific SQL Server database.
		/// Convenience variant for setting up a database with integrated security.
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="databaseServer">Database server</param>
		/// <param name="databaseName">Database name</param>
		/// <param name="disableEncryption">Whether or no to disable (SQL) connection encryption</param>
		/// <param name="trustServerCertificate">Whether or not to trust server certificate (only relevant if SQL connection encryption is enabled)</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		public static void AdaptInstallerConfigFileSql(string configFilePath, string databaseServer, string databaseName, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
		{
			string dbConnectionString = SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions
			{
				DatabaseServer = databaseServer,
				DatabaseName = databaseName,
				UseTrustedConnection = true,
				DisableEncryption = disableEncryption,
				TrustServerCertificate = trustServerCertificate
			});
			// Null user and password make the installer section omit the login attributes, which
			// marks integrated security.
			AdaptInstallerConfigFileSqlInternal(configFilePath, dbConnectionString, dbConnectionString, databaseServer, databaseName, null, null, encrypted);
		}

		/// <summary>
		/// Updates a XML configuration file so that it matches a specific SQL Server database.
		/// Convenience variant for setting up a database with SQL Server login.
		/// </summary>
		/// <param name="configFilePath">Path to config file</param>
		/// <param name="databaseServer">Database server</param>
		/// <param name="databaseName">Database name</param>
		/// <param name="databaseUserName">Database login name</param>
		/// <param name="databasePassword">Database login password</param>
		/// <param name="disableEncryption">Whether or no to disable (SQL) connection encryption</param>
		/// <param name="trustServerCertificate">Whether or not to trust server certificate (only relevant if SQL connection encryption is enabled)</param>
		/// <param name="encrypted">Whether to encrypt connection settings in the config file</param>
		public static void AdaptInstallerConfigFileSql(string configFilePath, string databaseServer, string databaseName, string databaseUserName, string databasePassword, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
		{
			SqlDatabaseSetupOptions options = new SqlDatabaseSetupOptions
			{
				DatabaseServer = databaseServer,
				DatabaseName = databaseName,
				UseTrustedConnection = false,
				UserName = databaseUserName,
				Password = databasePassword,
				DisableEncryption = disableEncryption,
				TrustServerCertificate = trustServerCertificate
			};
			string dbConnectionString = SqlDatabaseSetup.GetConnectionString(options);
			options.Password = "******";
			string dbConnectionStringDisplay = SqlDatabaseSetup.GetConnectionString(options);

			AdaptInstallerConfigFileSqlInternal(configFilePath, dbConnectionString, dbConnectionStringDisplay, databaseServer, databaseName, databaseUserName, databasePassword, encrypted);
		}

		/// <summary>
		/// In plain mode no port is written, unlike PostgreSQL; a port or instance must then be
		/// part of databaseServer.
		/// </summary>
		internal static void AdaptInstallerConfigFileSqlInternal(string configFilePath, string connectionString, string displayConnectionString, string databaseServer, string databaseName, string? databaseUserName, string? databasePassword, bool encrypted)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Remove "read only" flag (if any)
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument doc = new XmlDocument();
			doc.Load(configFilePath);

			XmlElement? eIceDatabase = (XmlElement?)doc.SelectSingleNode("/configuration/ice.net.install/database[1]");
			if (eIceDatabase == null)
			{
				string msg = string.Format("Config file [{0}] does not contain a valid <database> element.", configFilePath);
				s_pLog.Error(msg);
				throw new ApplicationException(msg);
			}

			s_pLog.InfoFormat("Database connection string: [{0}].", displayConnectionString);

			// Clearing first removes a user/password pair left by an earlier SQL login setup when
			// integrated security is now chosen.
			eIceDatabase.RemoveAllAttributes();
			eIceDatabase.SetAttribute("type", "SQLServer");

			if (encrypted)
			{
				// The encrypted connection string already carries server, database and
				// credentials, so no separate attributes are added.
				connectionString = Convert.ToBase64String(SecurityUtils.DpEncrypt(Encoding.UTF8.GetBytes(connectionString)));

				eIceDatabase.SetAttribute("encryptedConnectionString", connectionString);
			}
			else
			{
				eIceDatabase.SetAttribute("name", databaseName);
				eIceDatabase.SetAttribute("defaultServer", databaseServer);

				// User and password are written only as a pair; if either is null or empty neither
				// is written, and the section reads as integrated security.
				if (!string.IsNullOrEmpty(databaseUserName) && !string.IsNullOrEmpty(databasePassword))
				{
					eIceDatabase.SetAttribute("user", databaseUserName);
					eIceDatabase.SetAttribute("password", databasePassword);
				}
			}
			eIceDatabase.SetAttribute("encrypt", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, doc);
		}

		#endregion
	}
}
