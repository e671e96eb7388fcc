#if NETCOREAPP // the Oracle driver facade (055) runs on .NET only (Oracle.ManagedDataAccess.Core)
using RaltaDor.IceNet.Database.OracleMD.Setup;
#endif
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.BatchHub.Command.Utils
{
    /// <summary>
    /// Writes database settings into the
    /// &lt;configuration&gt;/&lt;ice.net&gt;/&lt;components&gt;/&lt;batchhub&gt;/&lt;database&gt;
    /// element, creating missing elements below the root, and then saves the file formatted.
    /// </summary>
    public static class ConfigFileUtils
    {
        static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt");

        public static void AdaptConfigFileOracle(string configFilePath, string dbTnsName, string dbUser, string dbPassword, bool encrypted = false, bool isOci64Driver = false)
        {
            s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

            // Clears attributes such as read-only so the file can be saved over at the end.
            File.SetAttributes(configFilePath, FileAttributes.Normal);

            XmlDocument XDoc = new XmlDocument();
            XDoc.Load(configFilePath);

            string[] missingElements = { "configuration", "ice.net", "components", "batchhub", "database" };
            // The root element must already be present; FindOrCreateMissingElements throws if it
            // is not, and creates any lower element that is missing.
            XmlElement xDatabase = FindOrCreateMissingElements(XDoc, missingElements);
            if (xDatabase == null)
            {
                string message = $"Config file [{configFilePath}] does not contain a valid <components>/<batchhub>/<database> element.";
                s_pLog.Error(message);
                throw new ApplicationException(message);
            }

            // Create connection string:
#if NETCOREAPP
            string connectionString = OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, dbPassword);

            // The connection string is built a second time with a masked password so the real
            // password never reaches the log.
            s_pLog.InfoFormat("Database connection string: [{0}].", OracleMDDatabaseSetup.GetConnectionString(dbTnsName, dbUser, "*****"));
#else
            string connectionString = null;
            throw new PlatformNotSupportedException("The Oracle driver (OracleMD, on Oracle.ManagedDataAccess.Core) runs on .NET only, not in this .NET Framework build of icebatch.");
#endif

            // Encryption is applied after logging, so the log shows the plain, masked form.
            if (encrypted)
            {
                connectionString = SecurityUtils.DpEncrypt(connectionString);
            }

            // Only the service name depends on isOci64Driver; both driver choices get the same
            // connection string.
            xDatabase.SetAttribute("service", isOci64Driver ? "OracleOci64" : "OracleMD");
            xDatabase.SetAttribute("connectionString", connectionString);
            // The encrypted flag is written every time so a reader knows whether to decrypt
            // connectionString.
            xDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

            XmlUtils.SaveFormatted(configFilePath, XDoc);
        }

        public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, SqlDatabaseLogin databaseLogin, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
        {
            if (databaseLogin.LoginKind == SqlDatabaseLoginKind.WindowsLogin)
            {
                AdaptConfigFileSql(configFilePath, databaseServer, databaseName, disableEncryption, trustServerCertificate, encrypted);
            }
            else
            {
                AdaptConfigFileSql(configFilePath, databaseServer, databaseName, databaseLogin.Name, databaseLogin.Password, disableEncryption, trustServerCertificate, encrypted);
            }
        }

        public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
        {
            // Create connection string:
            string connectionString = SqlDatabaseSetup.GetConnectionString(new SqlDatabaseSetupOptions()
            {
                DatabaseServer = databaseServer,
                DatabaseName = databaseName,
                UseTrustedConnection = true,
                DisableEncryption = disableEncryption,
                TrustServerCertificate = trustServerCertificate,

            }, false);

            // An integrated-login string has no password, so the same string is used for both
            // storing and displaying.
            AdaptConfigFileSqlInternal(configFilePath, connectionString, connectionString, encrypted);
        }

        public static void AdaptConfigFileSql(string configFilePath, string databaseServer, string databaseName, string databaseUserName, string databasePassword, bool disableEncryption, bool trustServerCertificate, bool encrypted = false)
        {
            // Create connection string:
            SqlDatabaseSetupOptions setupOpts = new SqlDatabaseSetupOptions()
            {
                DatabaseServer = databaseServer,
                DatabaseName = databaseName,
                UseTrustedConnection = false,
                UserName = databaseUserName,
                Password = databasePassword,
                DisableEncryption = disableEncryption,
                TrustServerCertificate = trustServerCertificate,
            };

            string connectionString = SqlDatabaseSetup.GetConnectionString(setupOpts, false);

            // Mask password in string to show in console
            setupOpts.Password = "******";
            string maskedConnectionString = SqlDatabaseSetup.GetConnectionString(setupOpts, false);

            AdaptConfigFileSqlInternal(configFilePath, connectionString, maskedConnectionString, encrypted);
        }

        /// <summary>
        /// The given connection string is stored as it is and always marked as not encrypted.
        /// </summary>
        public static void AdaptConfigFile(string configFilePath, string dbService, string dbConnectionString)
        {
            s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

            File.SetAttributes(configFilePath, FileAttributes.Normal);

            XmlDocument XDoc = new XmlDocument();
            XDoc.Load(configFilePath);

            string[] missingElements = { "configuration", "ice.net", "components", "batchhub", "database" };
            XmlElement xDatabase = FindOrCreateMissingElements(XDoc, missingElements);
            if(xDatabase == null)
            {
                string message = $"Config file [{configFilePath}] does not contain a valid <components>/<batchhub>/<database> element.";
                s_pLog.Error(message);
                throw new ApplicationException(message);
            }

            xDatabase.SetAttribute("service", dbService);
            xDatabase.SetAttribute("connectionString", dbConnectionString);
            xDatabase.SetAttribute("encrypted", "false");

            XmlUtils.SaveFormatted(configFilePath, XDoc);
        }

        internal static void AdaptConfigFileSqlInternal(string configFilePath, string connectionString, string displayConnectionString, bool encrypted)
        {
            s_pLog.InfoFormat("Adapting configuration file [{0}]...", configFilePath);

            File.SetAttributes(configFilePath, FileAttributes.Normal);

            XmlDocument XDoc = new XmlDocument();
            XDoc.Load(configFilePath);

            string[] missingElements = { "configuration", "ice.net", "components", "batchhub", "database" };
            XmlElement xDatabase = FindOrCreateMissingElements(XDoc, missingElements);
            if (xDatabase == null)
            {
                string message = $"Config file [{configFilePath}] does not contain a valid <components>/<batchhub>/<database> element.";
                s_pLog.Error(message);
                throw new ApplicationException(message);
            }

            // Only the display string is logged; the real one may hold a password.
            s_pLog.InfoFormat("Database connection string: [{0}].", displayConnectionString);

            if (encrypted)
            {
                connectionString = SecurityUtils.DpEncrypt(connectionString);
            }

            xDatabase.SetAttribute("service", "SQLServer");
            xDatabase.SetAttribute("connectionString", connectionString);
            xDatabase.SetAttribute("encrypted", encrypted ? "true" : "false");

            XmlUtils.SaveFormatted(configFilePath, XDoc);
        }

        public static XmlElement FindOrCreateMissingElements(XmlDocument xdDocument, params string[] elementNames)
        {
            List<string> xmlPath = new List<string>(elementNames);

            // The [1] applies to the last step only, so it picks the first match of the full path.
            // For example, the names ("configuration","ice.net") give "/configuration/ice.net[1]".
            string xpath = $"/{string.Join("/", elementNames)}[1]";
            XmlElement xe = (XmlElement) xdDocument.SelectSingleNode(xpath);

            // XML element not found. Append children
            if(xe == null)
            {
                // The document root cannot be created here, so a missing first element means the
                // file is not a config of the expected form.
                if(xmlPath.Count == 1)
                {
                    throw new ApplicationException($"First xml element [{elementNames[0]}] not found, xml document has unexpected structure.");
                }
                
                string nodeAddition = xmlPath[xmlPath.Count - 1];
                xmlPath.RemoveAt(xmlPath.Count - 1);
                
                string xpathParent = $"/{string.Join("/", xmlPath)}[1]";
                // The recursive call makes sure every ancestor exists before the parent is looked
                // up again and the missing child is appended. Its return value is not used.
                FindOrCreateMissingElements(xdDocument, xmlPath.ToArray());

                // create missing element at the last step of recursion
                xe = (XmlElement) ((XmlElement) xdDocument.SelectSingleNode(xpathParent)).AppendChild(xdDocument.CreateElement(nodeAddition));
            }

            return xe;
        }
    }
}
