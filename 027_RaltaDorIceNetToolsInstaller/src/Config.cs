using System;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Xml;
using System.Threading;
using RaltaDor.IceNet.Sdk.Utils;
using System.Security.Cryptography;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Tools.Installation;
#if NETCOREAPP
// The Oracle facade (055) is built on .NET only (ODP.NET Core).
using RaltaDor.IceNet.Database.OracleMD.Setup;
#endif

namespace RaltaDor.IceNet.Tools.Installer
{
	public class ConfigUserInterface
	{
		public string Title;
		public UserInterfaceMode Mode;
	}

	public class ConfigVirtualDirectory
	{
		public string Name;
		public string Description;
		public string PhysicalPath;
		public bool IsConfigWithDatabaseEntry;
	}

	public class Config
	{
		public ConfigUserInterface UserInterface = new ConfigUserInterface();
		public string DefaultDatabaseServerName;
		public string DatabaseType;
		public string OracleTnsName;
		public string DatabaseUser;
		public string DatabasePassword;
		public string DatabaseName;
		public bool EncryptConnectionString;
		public List<SqlDatabaseLogin> SqlDatabaseLogins = new List<SqlDatabaseLogin>();
		public string DefaultWebSite;
		public string DefaultAppPool;
		public List<ConfigVirtualDirectory> VirtualDirectories = new List<ConfigVirtualDirectory>();
		public List<string> ConfigurationFiles = new List<string>();
		public string ControllerClass;
		public List<string> ImplementationAssemblies = new List<string>();
		public List<string> EventLogSources = new List<string>();

		public Config()
		{
			// The ice.net.install section must exist; if it is missing, the cast or the
			// SelectSingleNode call fails before any other setting is read.
			XmlElement pSection = (XmlElement)ConfigurationManager.GetSection("ice.net.install");

			XmlElement pUserInterface = (XmlElement)pSection.SelectSingleNode("userInterface");
			if (pUserInterface != null)
			{
				UserInterface.Title = XmlUtils.GetRequiredAttribute(pUserInterface, "title");
				UserInterface.Mode = CollectionUtils.ParseEnum<UserInterfaceMode>(XmlUtils.GetRequiredAttribute(pUserInterface, "mode"), false);
			}

			XmlElement pDatabase = (XmlElement)pSection.SelectSingleNode("database");
			if (pDatabase != null)
			{
				DatabaseType = pDatabase.GetAttribute("type");
				DefaultDatabaseServerName = pDatabase.GetAttribute("defaultServer");
				DatabaseName = pDatabase.GetAttribute("name");
				OracleTnsName = pDatabase.GetAttribute("tns");
				DatabaseUser = pDatabase.GetAttribute("user");
				DatabasePassword = pDatabase.GetAttribute("password");
				EncryptConnectionString = XmlUtils.GetOptionalAttribute<bool>(pDatabase, "encrypt", delegate(string s) { return Boolean.Parse(s); }, false);

				// decrypt optional encrypted connection string
				string encryptedConnectionString = pDatabase.GetAttribute("encryptedConnectionString");
				// Values from the decrypted string overwrite the plain server, name, user and
				// password attributes read above, so those attributes only matter when no
				// encrypted string is given.
				if (!String.IsNullOrEmpty(encryptedConnectionString))
				{
					string sConnectionString;
					try
					{
						// DPAPI with LocalMachine scope: the blob can only be unprotected on the
						// machine that created it, which is why the error below names the
						// same-computer rule. The result is decoded as UTF-8, as iceprotect encodes it.
						sConnectionString = System.Text.Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encryptedConnectionString), null, DataProtectionScope.LocalMachine));
					}
					catch (Exception ex)
					{
						throw new ApplicationException("Configuration Error:" + Environment.NewLine + Environment.NewLine + "The encrypted database connection string cannot be decrypted on this computer. The encryption with iceprotect.exe and the decryption with the installer must be performed on the same computer.", ex);
					}
					// The type match is case-insensitive; any type other than these three Oracle
					// names, including an empty one, is parsed as a SQL Server connection string.
					if (String.Equals(this.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase) ||
						String.Equals(this.DatabaseType, "OracleMD", StringComparison.OrdinalIgnoreCase) ||
						String.Equals(this.DatabaseType, "OracleOci64", StringComparison.OrdinalIgnoreCase))
					{
#if NETCOREAPP
						OracleMDConnectionStringParser.OracleMDConnectionStringParameters pParams = OracleMDConnectionStringParser.Parse(sConnectionString);
						this.OracleTnsName = pParams.TnsName;
						this.DatabaseUser = pParams.UserName;
						this.DatabasePassword = pParams.Password;
#endif
					}
					else
					{
						SqlConnectionStringBuilder pParams = new SqlConnectionStringBuilder(sConnectionString);
						this.DefaultDatabaseServerName = pParams.DataSource;
						this.DatabaseName = pParams.InitialCatalog;
						this.DatabaseUser = pParams.UserID;
						this.DatabasePassword = pParams.Password;
					}
				}

				// Each access element adds one login, so repeated elements produce duplicate
				// entries.
				foreach (XmlElement pAccess in pDatabase.SelectNodes("access"))
				{
					string sClient = XmlUtils.GetRequiredAttribute(pAccess, "client");
					// The client names are case-sensitive; any other value, including an empty
					// one, stops the whole configuration load with an exception.
					if (sClient == "Users")
					{
						SqlDatabaseLogins.Add(new SqlDatabaseLogin(SqlDatabaseLoginKind.Windows, WindowsUtils.GetUsersGroupAccount(), null, "ICERCUSER"));
					}
					else if (sClient == "AspNet")
					{
						SqlDatabaseLogins.Add(new SqlDatabaseLogin(SqlDatabaseLoginKind.Windows, WebServerUtils.GetWebApplicationAccount(), null, "ASPNET"));
					}
					else
					{
                        throw new ApplicationException("Unknown @client attribute in <access> element: [" + sClient + "].");
					}
				}
			}

			XmlElement pVirtualDirectories = (XmlElement)pSection.SelectSingleNode("virtualDirectories");
			if (pVirtualDirectories != null)
			{
				DefaultWebSite = pVirtualDirectories.GetAttribute("defaultWebSite");
				DefaultAppPool = pVirtualDirectories.GetAttribute("defaultAppPool");
			}

			foreach (XmlElement pVirtualDirectory in pSection.SelectNodes("virtualDirectories/virtualDirectory"))
			{
				ConfigVirtualDirectory cvd = new ConfigVirtualDirectory();
				cvd.Name = pVirtualDirectory.GetAttribute("name");
				cvd.Description = pVirtualDirectory.GetAttribute("description");
				cvd.PhysicalPath = pVirtualDirectory.GetAttribute("physicalPath");
				// Relative paths are resolved against the application, so the stored path is
				// always the absolute form.
				cvd.PhysicalPath = PathUtils.GetAbsolutePathRelativeToApplication(cvd.PhysicalPath);
				// set default value for db config to true to be backward compatible
				string strDBConfig = pVirtualDirectory.GetAttribute("database");
				// A missing or empty database attribute counts as true; any other value must parse
				// as a boolean, or Boolean.Parse throws.
				if (!String.IsNullOrEmpty(strDBConfig))
				{
					cvd.IsConfigWithDatabaseEntry = Boolean.Parse(strDBConfig);
				}
				else
				{
					cvd.IsConfigWithDatabaseEntry = true;
				}

				VirtualDirectories.Add(cvd);
			}

			foreach (XmlElement pConfigurationFile in pSection.SelectNodes("configurationFiles/configurationFile"))
			{
				string sPath = pConfigurationFile.GetAttribute("physicalPath");
				sPath = PathUtils.GetAbsolutePathRelativeToApplication(sPath);
				ConfigurationFiles.Add(sPath);
			}

			// A missing controller element leaves ControllerClass null.
			XmlNode pControllerClassAttribute = pSection.SelectSingleNode("controller/@class");
			if (pControllerClassAttribute != null)
			{
				ControllerClass = pControllerClassAttribute.Value;
			}

			foreach (XmlElement pImplementationAssembly in pSection.SelectNodes("businessObjects/implementationAssembly"))
			{
				ImplementationAssemblies.Add(pImplementationAssembly.GetAttribute("assemblyName"));
			}

			foreach (XmlElement pEventLogSource in pSection.SelectNodes("eventLogSources/eventLogSource"))
			{
				EventLogSources.Add(pEventLogSource.GetAttribute("name"));
			}
		}

		private static Config s_pSettings = null;
		private static object s_pSyncObject = new object();

		public static Config Settings
		{
			get
			{
				// Double-checked lazy load: the section is parsed once per process, and a
				// constructor that throws leaves the field null, so the next access tries again.
				if (s_pSettings == null)
				{
					lock (s_pSyncObject)
					{
						if (s_pSettings == null)
						{
							Config pSettings = new Config();
							// The barrier keeps the fully built Config from being published before
							// its fields are written, because the first null check runs outside
							// the lock.
							Thread.MemoryBarrier();
							s_pSettings = pSettings;
						}
					}
				}
				return s_pSettings;
			}
		}
	}
}
