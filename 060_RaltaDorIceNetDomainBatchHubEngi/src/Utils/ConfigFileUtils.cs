/*
 * Points the batchhub database element of an XML configuration file at a new Oracle or SQL Server
 * connection. Each entry point builds the real connection string plus a masked copy for the log.
 * If asked, it encrypts the real string with machine-scope DPAPI and Base64, then writes the
 * service, connectionString and encrypted attributes and saves the file formatted.
 * FindOrCreateMissingElements supplies the target element, creating any missing elements below the
 * document root on the configuration/ice.net/components/batchhub/database path. The SQL Server
 * overloads all end in AdaptConfigFileSqlInternal, while the Oracle method repeats the same steps
 * inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Database.Oracle;
using RaltaDor.IceNet.Sdk.Database.Sql;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Utils
{
	public static class ConfigFileUtils
	{
		#region Fields

		static private readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt");

		#endregion

		#region Public Methods

		/// <overloads>
		/// Adapt existing config file for new database connection
		/// </overloads>
		/// <summary>
		/// Adapt existing config file for new database connection
		/// </summary>
		static public void AdaptConfigFileOracle(string configFilePath,
			string dbTnsName, string dbUser, string dbPassword, bool encrypted = false)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			// Resets the file attributes, clearing read-only among them, so that the final
			// SaveFormatted call can overwrite the file.
			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument xdConfig = new XmlDocument();
			xdConfig.Load(configFilePath);

			string[] elements = new string[] {
				"configuration",
				"ice.net",
				"components",
				"batchhub",
				"database"
			};

			XmlElement xeDatabase =
				FindOrCreateMissingElements(xdConfig, elements);

			if (xeDatabase == null) {
				string message = string.Format(
					"Config file [{0}] does not contain a valid " +
					"<components>/<batchhub>/<database> element.",
					configFilePath);
				s_pLog.Error(message);
				throw new ApplicationException(message);
			}

			string connectionString =
				OracleDatabaseSetup.GetConnectionString(dbTnsName, dbUser, dbPassword);
			// The connection string is rebuilt with asterisks in place of the password so the log
			// never shows the secret; only the real string is written to the file.
			s_pLog.InfoFormat("Database connection string: [{0}].",
				OracleDatabaseSetup.GetConnectionString(dbTnsName, dbUser, "*****"));

			// LocalMachine scope ties the ciphertext to this machine rather than to the current
			// user, and the encrypted attribute written below tells readers whether to decode the
			// value.
			if (encrypted) {
				connectionString = Convert.ToBase64String(ProtectedData.Protect(
					Encoding.UTF8.GetBytes(connectionString), null,
					DataProtectionScope.LocalMachine
				));			
			}

			xeDatabase.SetAttribute("service", "Oracle");
			xeDatabase.SetAttribute("connectionString", connectionString);
			xeDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, xdConfig);
		}


		/// <overloads>
		/// Adapt existing config file for new database connection
		/// </overloads>
		static public void AdaptConfigFileSql(string configFilePath,
			string databaseServer, string databaseName,
			SqlDatabaseLogin databaseLogin,
			bool encrypted = false)
		{
			// Windows authentication carries no name or password, so it goes to the overload that
			// builds a credential-free connection string.
			if (databaseLogin.LoginKind == SqlDatabaseLoginKind.WindowsAuthentication) {
				AdaptConfigFileSql(configFilePath, databaseServer, databaseName,
					encrypted);
			} else {
				AdaptConfigFileSql(configFilePath, databaseServer, databaseName,
					databaseLogin.Name, databaseLogin.Password, encrypted);
			}
		}


		/// <summary>
		/// Adapt existing config file for new database connection
		/// </summary>
		static public void AdaptConfigFileSql(string configFilePath,
			string databaseServer, string databaseName,
			bool encrypted = false)
		{
			string connectionString =
				SqlDatabaseSetup.GetConnectionString(databaseServer, databaseName);
			// This connection string holds no password, so the same string is passed both for
			// writing and for logging.
			AdaptConfigFileSqlInternal(configFilePath, connectionString, connectionString, encrypted);
		}


		/// <summary>
		/// Adapt existing config file for new database connection
		/// </summary>
		static public void AdaptConfigFileSql(string configFilePath,
			string databaseServer, string databaseName,
			string databaseUserName, string databasePassword,
			bool encrypted = false)
		{
			string connectionString = SqlDatabaseSetup.GetConnectionString(databaseServer,
				databaseName, databaseUserName, databasePassword);
			string displayConnectionString = SqlDatabaseSetup.GetConnectionString(
				databaseServer, databaseName, databaseUserName, "******");
			AdaptConfigFileSqlInternal(configFilePath, connectionString, displayConnectionString, encrypted);
		}


		/// <summary>
		/// The SQL Server overloads share this method: displayConnectionString only goes to the
		/// log, and connectionString is the value that is optionally encrypted and stored.
		/// </summary>
		internal static void AdaptConfigFileSqlInternal(string configFilePath, string connectionString,
			string displayConnectionString,
			bool encrypted)
		{
			s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

			File.SetAttributes(configFilePath, FileAttributes.Normal);

			XmlDocument xdConfig = new XmlDocument();
			xdConfig.Load(configFilePath);

			string[] elements = new string[] {
				"configuration",
				"ice.net",
				"components",
				"batchhub",
				"database"
			};

			XmlElement xeDatabase = FindOrCreateMissingElements(xdConfig, elements);

			if (xeDatabase == null) {
				string message = string.Format(
					"Config file [{0}] does not contain a valid " +
					"<components>/<batchhub>/<database> element.",
					configFilePath);
				s_pLog.Error(message);
				throw new ApplicationException(message);
			}

			s_pLog.InfoFormat("Database connection string: [{0}].",
				displayConnectionString);

			if (encrypted) {
				connectionString = Convert.ToBase64String(ProtectedData.Protect(
					Encoding.UTF8.GetBytes(connectionString), null,
					DataProtectionScope.LocalMachine
				));
			}

			xeDatabase.SetAttribute("service", "SQLServer");
			xeDatabase.SetAttribute("connectionString", connectionString);
			xeDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

			XmlUtils.SaveFormatted(configFilePath, xdConfig);
		}


		public static XmlElement FindOrCreateMissingElements(XmlDocument xdDocument,
			params string[] elementNames
		)
		{
			List<string> elements = new List<string>(elementNames);
			// For the names configuration and ice.net this gives "/configuration/ice.net[1]",
			// where the index applies only to the last step.
			string xpath = string.Format("/{0}[1]", string.Join("/", elementNames));
			XmlElement xeElement = (xdDocument.SelectSingleNode(xpath)) as XmlElement;
			if (xeElement == null) {
				// With a single name, the missing element is the document root, which cannot be
				// added beside an existing root, so the structure is rejected.
				if (elements.Count == 1) {
					throw new ApplicationException(string.Format(
						"First xml element [{0}] not found, xml document has unexpected structure.",
						elementNames[0]));
				}
				string currentElement = elements[elements.Count - 1];
				elements.RemoveAt(elements.Count - 1);
				string parentXpath = string.Format("/{0}[1]", string.Join("/", elements));
				// The recursion creates the parent chain first. For example, if only
				// configuration/ice.net exists, components is created, then batchhub, then
				// database, each as the parent is found again.
				FindOrCreateMissingElements(xdDocument, elements.ToArray());
				XmlElement parentElement = (xdDocument.SelectSingleNode(parentXpath)) as XmlElement;
				// Each created element is appended as the last child of its parent and has no
				// attributes until the caller sets them.
				xeElement = parentElement.AppendChild(xdDocument.CreateElement(currentElement)) as XmlElement;
			}

			return xeElement;
		}
		#endregion
	}
}
