/*
 * Reads the batchhub configuration section and turns it into one of two connection setups: a
 * database service with its connection string, or a REST or SOAP endpoint URL with an
 * authentication mode. Load picks the branch from the mode attribute and fills only the matching
 * object, leaving the other null. Without a section it copies the main IceNet database settings
 * instead. Encrypted connection strings and certificate passwords pass through
 * DecryptConnectionString. X509 client certificates come either from a file through
 * LoadCertificate, or from a Windows certificate store through RetrieveCertificate, which appends
 * every match to the shared certificate list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk; 
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils; 

namespace RaltaDor.IceNet.Domain.BatchHub 
{
    /// <summary>
    /// The else branch at the end of Load builds a complete database setup when the section is
    /// missing, so the component has usable values without any configuration.
    /// </summary>
    [ConfigComponent(Section = "batchhub", IsValidWithDefault = true)]
    public class BatchHubConfig : XmlConfigBase<BatchHubConfig>
    {
        /// <summary>
        /// Shared static logger for the certificate steps: it records each store lookup, and each
        /// failure before the exception is rethrown.
        /// </summary>
        private static readonly ILogger logger = LoggingUtils.GetLogger("ic.dm.bt"); 
        
        #region enums
        
        /// <summary>
        /// Decides which of the Database and WebService objects Load fills. LocalDatabase has the
        /// same value as Database, so the two names are interchangeable in code.
        /// </summary>
        public enum ServiceMode
        {
            Database = 0,
            RestService = 1,
            // the SOAP service mode of the BatchHub client (014): element <webService>, read like <restService>
            WebService = 2,
            // spelling of the BatchHub client (014)
            LocalDatabase = Database,
        }

        /// <summary>
        /// Load assigns only Hmac, X509 or Integrated. Hmac is 0, so a WebServiceConfig built
        /// without an &lt;authentication&gt; element also reports Hmac, while its AuthenticationKey
        /// stays null.
        /// </summary>
        public enum ServiceAuthenticationMode
        {
            Hmac = 0,
            X509 = 1,
            Integrated = 2,
            // the SOAP ticket modes of the BatchHub client (014); this section has no value for them
            Ticket = 3,
            Aes = 4,
            // spellings of the BatchHub client (014)
            SslClientCert = X509,
            IntegratedAuth = Integrated,
        }
        #endregion
        
        #region public objects
        /// <summary>
        /// Set first in Load; after loading, only the object matching this mode is non-null.
        /// </summary>
        public ServiceMode Mode;
        public DatabaseConfig Database;
        public WebServiceConfig WebService;
        #endregion
        
        #region loading
        public class DatabaseConfig 
        { 
            public string Service; 
            /// <summary>
            /// After Load this holds the final text: decrypted if marked encrypted, expanded if
            /// requested, and with one trailing blank if it equals the main IceNet connection
            /// string.
            /// </summary>
            public string ConnectionString; 
        }

        public class WebServiceConfig 
        {
            public string Url;
            public ServiceAuthenticationMode AuthMode;
            /// <summary>
            /// Starts empty so both certificate sources can append to it; one store lookup may add
            /// several certificates.
            /// </summary>
            public List<X509Certificate2> SslClientCertificates = new List<X509Certificate2>();
            /// <summary>
            /// Filled only in HMAC mode, and then exactly 32 bytes long; null in every other mode.
            /// </summary>
            public byte[] AuthenticationKey;
        }
        
        protected override void Load()
        {
            // load config definition
            IceNetConfig.ComponentConfigXml componentConfig;
            // A false result means the section is absent, and the else branch below applies the
            // defaults.
            var success = IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out componentConfig);
            
            if (success)
            {
                // mode
                var xml = componentConfig.ConfigXml;
                // A missing mode attribute selects Database.
                Mode = xml.GetOptionalAttribute<ServiceMode>("mode", s => s.ParseEnum<ServiceMode>(false), ServiceMode.Database);

                // database
                if (Mode == ServiceMode.Database)
                {
                    xml.ProcessRequiredElement("database", dbXml =>
                              {
                                  Database = new DatabaseConfig();
                                  Database.Service = dbXml.GetRequiredAttribute("service");
                                  Database.ConnectionString = dbXml.GetRequiredAttribute("connectionString");

                                  // The encrypted attribute is required here. Only the text
                                  // "true", in any letter case, triggers decryption; any other
                                  // value leaves the connection string as written.
                                  var connectionStringEncrypted = dbXml.GetRequiredAttribute("encrypted");
                                  if (connectionStringEncrypted.Equals("true", StringComparison.OrdinalIgnoreCase))
                                      Database.ConnectionString = DecryptConnectionString(Database.ConnectionString);

                                  // Expansion runs after decryption, so %NAME% tokens inside an
                                  // encrypted value are still replaced, and unknown variables are
                                  // left as they are. A value that is neither true nor false makes
                                  // bool.Parse throw.
                                  if (dbXml.GetOptionalAttribute("expandEnvironment", p => bool.Parse(p), false))
                                  {
                                      Database.Service = Environment.ExpandEnvironmentVariables(Database.Service);
                                      Database.ConnectionString = Environment.ExpandEnvironmentVariables(Database.ConnectionString);
                                  }

                                  // Append blank character to connection string to avoid exceptions 
                                  // if connection string is identical with main IceNet Database connection string.
                                  String mainConnectionString;
                                  // If the main connection string cannot be read, the comparison
                                  // runs against an empty string, so only an empty configured
                                  // value would then get the blank appended.
                                  try
                                  {
                                      mainConnectionString = IceNetConfig.Settings.DatabaseConnectionString;
                                  }
                                  catch (ConfigurationException ex)
                                  {
                                      ExceptionUtils.Touch(ex);
                                      mainConnectionString = String.Empty;
                                  }

                                  // Ordinal, case-sensitive comparison on the final text, after
                                  // decryption and expansion.
                                  if(string.Equals(mainConnectionString, Database.ConnectionString))
                                      Database.ConnectionString += " ";
                              }); 
                } 
                  
                // rest service (and the SOAP web service, whose element has the same layout)
                else if (Mode == ServiceMode.RestService || Mode == ServiceMode.WebService)
                {
                    // Both service modes read the same child layout; only the element name
                    // differs.
                    string path = Mode == ServiceMode.WebService ? "webService" : "restService";
                    xml.ProcessRequiredElement(path, ws =>
                              {
                                  WebService = new WebServiceConfig();
                                  WebService.Url = ws.GetRequiredAttribute("url");

                                  // The authentication element is optional; without it no key or
                                  // certificate is loaded and AuthMode keeps its default.
                                  var auth = (XmlElement) ws.SelectSingleNode("authentication");
                                  if (auth != null)
                                  {
                                      var mode = auth.GetRequiredAttribute("mode");
                                      // Mode names are compared ignoring case, so "hmac" and
                                      // "HMAC" both select this branch.
                                      if (mode.Equals("HMAC", StringComparison.OrdinalIgnoreCase))
                                      {
                                          WebService.AuthMode = ServiceAuthenticationMode.Hmac;
                                          var keyString = auth.GetRequiredAttribute("key");
                                          // Expansion, when requested, happens before conversion,
                                          // so an environment variable can hold the key text.
                                          if (auth.GetOptionalAttribute("expandEnvironment", p => bool.Parse(p), false))
                                              keyString = Environment.ExpandEnvironmentVariables(keyString);
                                          WebService.AuthenticationKey = keyString.ConvertFromHexString();
                                          // 256 bits means exactly 32 bytes after conversion; a
                                          // shorter or longer key stops loading with an exception.
                                          if (WebService.AuthenticationKey.Length != 32)
                                              throw new ApplicationException("Wrong HMAC service authentication key length: 256 bit expected.");
                                      }
                                      else if (mode.Equals("X509", StringComparison.OrdinalIgnoreCase))
                                      {
                                          WebService.AuthMode = ServiceAuthenticationMode.X509;
                                          auth.ProcessRequiredElement("sslClientCertificate", 
                                                       clientXml =>
                                                          {
                                                              // find configuration
                                                              var filePath = clientXml.GetOptionalAttribute("file", null);
                                                              var dn = clientXml.GetOptionalAttribute("distinguishedName", null);
                                                              // Exactly one certificate source is allowed: both
                                                              // attributes missing and both present are rejected.
                                                              if (filePath == null && dn == null)
                                                                  throw new ApplicationException("<sslClientCertificate> must contain either @file or @distinguishedName attribute.");
                                                              if (filePath != null && dn != null)
                                                                  throw new ApplicationException("<sslClientCertificate> cannot contain both @file and @distinguishedName attribute.");

                                                              if (filePath != null)
                                                              {
                                                                  // from file
                                                                  var password = clientXml.GetRequiredAttribute("password");
                                                                  // Unlike on the database element, encrypted is
                                                                  // optional here and defaults to false.
                                                                  if (clientXml.GetOptionalAttribute("encrypted", p => p.Equals("true", StringComparison.OrdinalIgnoreCase), false))
                                                                      password = DecryptConnectionString(password);
                                                                  // Relative file paths resolve against the context
                                                                  // directory of the section's configuration;
                                                                  // Path.Combine returns an absolute filePath
                                                                  // unchanged.
                                                                  var fullPath = Path.Combine(componentConfig.ContextDirectory, filePath);
                                                                  WebService.SslClientCertificates.Add(LoadCertificate(fullPath, password));
                                                              }
                                                              else if (dn != null) 
                                                              {
                                                                  // from X509 store
                                                                  var storeLocation = clientXml.GetOptionalAttribute("storeLocation", p => p.ParseEnum<StoreLocation>(false), StoreLocation.LocalMachine);
                                                                  // Store location defaults to LocalMachine and store
                                                                  // name to My, the personal store, when the
                                                                  // attributes are missing.
                                                                  var storeName = clientXml.GetOptionalAttribute("storeName", p => p.ParseEnum<StoreName>(false), StoreName.My);
                                                                  // Adds every matching certificate, not just the
                                                                  // first, to the same list that file loading uses.
                                                                  RetrieveCertificate(storeLocation, storeName, dn, WebService.SslClientCertificates);
                                                              }
                                                          }); 
                                      }
                                      else if (mode.Equals("Integrated", StringComparison.OrdinalIgnoreCase))
                                      {
                                          // Integrated mode needs no key or certificate. Any mode
                                          // text other than HMAC, X509 or Integrated throws below.
                                          WebService.AuthMode = ServiceAuthenticationMode.Integrated;
                                      }
                                      else
                                          throw new ApplicationException("BatchHubConfig: Invalid ServiceAuthenticationMode.");
                                  }
                              });
                }
                else
                    throw new ApplicationException("BatchHubConfig: Invalid ServiceMode.");
            }

            // default
            else
            {
                // Used when no batchhub section exists: the main IceNet database service and
                // connection string are reused.
                Mode = ServiceMode.Database;
                Database = new DatabaseConfig();
                Database.Service = IceNetConfig.Settings.DatabaseService;
                // Here the connection string always equals the main one, so the blank is appended
                // unconditionally.
                Database.ConnectionString = IceNetConfig.Settings.DatabaseConnectionString;

                // Append blank character to connection string to avoid exceptions 
                // if connection string is identical with main IceNet Database connection string.
                Database.ConnectionString += " ";
            }
        }

        #region certificates
        
        /// <summary>
        /// Loads a certificate from a password-protected file. Any failure is logged with the path
        /// and rethrown as an ApplicationException carrying the original as InnerException, so
        /// callers see one exception type.
        /// </summary>
        private X509Certificate2 LoadCertificate(string path, string password)
        {
            logger.DebugFormat("BatchHubConfig: Reading SSL Client Certificate [File={0}]...", path);
            X509Certificate2 clientCertificate = null;
            try
            {
                clientCertificate = new X509Certificate2(path, password);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat(ex, "BatchHubConfig: Cannot load Client Certificate from file [Path={0}]. Ensure that the IIS application pool property [LoadUserProfile] is enabled.", path);
                throw new ApplicationException("Cannot load Client Certificate from file. See log for details.", ex);
            }
            return clientCertificate;
        }

        /// <summary>
        /// Searches one Windows certificate store by subject distinguished name and appends all
        /// hits to destinationCertList. Zero hits is an error; more than one only logs a warning.
        /// </summary>
        private void RetrieveCertificate(StoreLocation storeLocation, StoreName storeName, string distinguishedName, List<X509Certificate2> destinationCertList)
        {
            logger.DebugFormat("BatchHubConfig: Retrieving SSL Client Certificate [DN={0}]...", distinguishedName);
            logger.DebugFormat("--> Opening Certificate Store [Location={0}, Name={1}]...", storeLocation, storeName);
            X509Store x509Store = null;
            try
            {
                // try to load certificate
                x509Store = new X509Store(storeName, storeLocation);
                // OpenExistingOnly makes Open fail instead of creating a missing store; that
                // failure is caught below.
                x509Store.Open(OpenFlags.OpenExistingOnly);
                logger.DebugFormat("--> Searching for Certificates [DN={0}]...", distinguishedName);
                X509Certificate2Collection certificates = null;
                // A distinguishedName of "*" takes every certificate in the store without
                // filtering. Otherwise validOnly: false keeps expired or untrusted certificates in
                // the result.
                if (distinguishedName == "*")
                    certificates = x509Store.Certificates;
                else
                    certificates = x509Store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, distinguishedName, validOnly: false);
                logger.DebugFormat("--> found [{0}] Certificates.", certificates.Count);

                if (certificates.Count > 0)
                {
                    if (certificates.Count > 1)
                        logger.WarnFormat("BatchHubConfig: Found more than one SSL Client Certificate [DN={0}] in Store [Location={1}, Name={2}].", distinguishedName, storeLocation, storeName);

                    foreach (X509Certificate2 cert in certificates)
                    {
                        logger.DebugFormat("--> Certificate: [Subject={0}] [HasPrivateKey={1}] [Valid Until={2}].", cert.Subject, cert.HasPrivateKey, cert.NotAfter);
                        destinationCertList.Add(cert);
                    }
                }
                else
                {
                    logger.ErrorFormat("BatchHubConfig: No Client Certificate [DN={0}] found in Store [Location={1}, Name={2}].", distinguishedName, storeLocation, storeName);
                    // This throw lands in the catch below, so the caller receives it as the
                    // InnerException of a second ApplicationException, after two error log
                    // entries.
                    throw new ApplicationException("SSL Client Certificate not found in Windows Certificate Store.");
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat(ex, "BatchHubConfig: Cannot load Client Certificate [DN={0}] from Windows Certificate Store [Location={1}, Name={2}]. Ensure that the IIS application pool property [LoadUserProfile] is enabled.", distinguishedName, storeLocation, storeName);
                throw new ApplicationException("Cannot load Client Certificate from Windows Certificate Store. See log for details.", ex);
            }
            finally
            {
                // Closes the store on every path, failures included; x509Store is null only when
                // the constructor itself threw.
                if (x509Store != null)
                    x509Store.Close();
            }
        }
        #endregion
        
        #region decryption
        
        /// <summary>
        /// Shared by connection strings and certificate passwords; decrypts with the Machine key
        /// store option of SecurityUtils.
        /// </summary>
        internal static string DecryptConnectionString(string s)
        {
            return SecurityUtils.DpDecrypt(s, SecurityUtils.DpKeyStore.Machine);
        }
        #endregion
        
        #endregion
    } 
} 
