/*
 * Reads the "batchhub" section from the component XML held by IceNetConfig and fills either a
 * database or a web-service configuration, chosen by the section's mode attribute. When the
 * section is absent, Load falls back to the root icenet database settings, with a trailing space
 * appended to the connection string. In Database mode it reads the service and connection string,
 * decrypting the string through DPAPI when marked encrypted. In WebService mode it reads a URL
 * plus an optional authentication block: a 32-byte AES or HMAC key, X509 client certificates from
 * a file or the Windows store, or Integrated. The certificate helpers log failures and rethrow
 * them as ApplicationException with the cause kept as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.BatchHub
{
	/// <summary>
	/// Provides configuration settings class and handling for the BatchHub configuration.
	/// </summary>
	/// <remarks>
	/// Configuration settings are obtained upon first access to the <see cref="BatchHubConfig" /> instance.
	/// User must make use of advanced DAL scripts to persist changed settings.
	/// </remarks>
	[ConfigComponent(Section = "batchhub", IsValidWithDefault = true)]
	public class BatchHubConfig : XmlConfigBase<BatchHubConfig>
	{
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt");

		/// <summary>
		/// Load sets this in both branches: from the mode attribute, defaulting to Database when
		/// the attribute is missing, or to Database in the auto-configure fallback.
		/// </summary>
		public ServiceMode  Mode;	

		/// <summary>
		/// Load assigns this only in Database mode and in the fallback branch, so in WebService
		/// mode it stays null.
		/// </summary>
		public DatabaseConfig   Database;
		/// <summary>
		/// Load assigns this only in WebService mode, so in Database mode it stays null.
		/// </summary>
		public WebServiceConfig WebService;


		/// <summary>
		/// Load first checks whether a "batchhub" section exists; only a present section is parsed,
		/// and all of its failures surface as exceptions from this method.
		/// </summary>
		protected override void Load()
		{
			XmlElement	xeBatchHub;
			if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName, out xeBatchHub))
			{
				// A missing mode attribute yields Database; a present value is parsed into
				// ServiceMode by name.
				Mode = XmlUtils.GetOptionalAttribute(xeBatchHub, "mode", s => CollectionUtils.ParseEnum<ServiceMode>(s), ServiceMode.Database);

				if (Mode == ServiceMode.Database)
				{
					// The database child element is required in this mode, and its fields are
					// filled inside the callback.
					XmlUtils.ProcessRequiredElement(xeBatchHub, "database", (xeDatabase) => 
						{
							Database = new DatabaseConfig();
							Database.Service          = XmlUtils.GetRequiredAttribute(xeDatabase,               "service");
							Database.ConnectionString = XmlUtils.GetRequiredAttribute(xeDatabase,               "connectionString");

							// The encrypted attribute is required here; only "true", in any letter
							// case, triggers decryption. For example, "TRUE" decrypts the string,
							// while "yes" or "false" keep it as written.
							if (String.Equals(XmlUtils.GetRequiredAttribute(xeDatabase, "encrypted"), "true", StringComparison.OrdinalIgnoreCase))
							{
								Database.ConnectionString = Decrypt(Database.ConnectionString);
							}

							// Avoid unintended changes to <icenet> config section owned by the ICENET total manager.
							string sTotalManagerConnectString;
							// Reading the root connect string can throw ConfigurationException; it
							// is treated as an empty string, so the equality test below can then
							// match only an empty BatchHub connection string.
							try
							{
								sTotalManagerConnectString = IceNetConfig.Settings.DatabaseConnectString;
							}
							catch (ConfigurationException e) // Guard against error of missing component: <dmail> (throws ConfigurationException here)
							{
								ExceptionUtils.Touch(e);
								sTotalManagerConnectString = "";
							}
							// This is an exact ordinal comparison; when it matches, the appended
							// space makes the two strings differ by text, e.g. "Server=a" becomes
							// "Server=a ".
							if (String.Equals(sTotalManagerConnectString, Database.ConnectionString))
							{
								// Force DatabaseModeRuntimeManager by appending a white-space component to the <batchub> connection string
								Database.ConnectionString += " ";
							}
						});
				}
				else if (Mode == ServiceMode.WebService)
				{
					XmlUtils.ProcessRequiredElement(xeBatchHub, "webService", (xeWebService) => 
						{						
							WebService = new WebServiceConfig();
							WebService.Url = XmlUtils.GetRequiredAttribute(xeWebService, "url");

							// The authentication element is optional; without it AuthMode keeps
							// its default enum value, AuthenticationKey stays null and the
							// certificate list stays empty.
							XmlElement	xeAuthentication = xeWebService.SelectSingleNode("authentication") as XmlElement;
							if (xeAuthentication != null)
							{								
								// The default "Forms", like any other unmatched value, hits none
								// of the branches below, so AuthMode is left unassigned.
								string      sAuthenticationMode = XmlUtils.GetOptionalAttribute(xeAuthentication, "mode", "Forms");

								if (String.Equals(sAuthenticationMode, "AES", StringComparison.OrdinalIgnoreCase))
								{
                                    WebService.AuthMode          = WebConfig.ServiceAuthenticationMode.Aes;
									// The key is read as hex; 32 bytes equals 256 bits, which
									// means 64 hex digits. Any other length throws.
									WebService.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(xeAuthentication, "key"));		  
									if (WebService.AuthenticationKey.Length != 32) throw new ApplicationException("Wrong AES service authentication key length: 256 bit expected.");
								}
								else if (String.Equals(sAuthenticationMode, "HMAC", StringComparison.OrdinalIgnoreCase))
								{
                                    WebService.AuthMode = WebConfig.ServiceAuthenticationMode.Hmac;
									WebService.AuthenticationKey = CollectionUtils.ConvertFromHexString(XmlUtils.GetRequiredAttribute(xeAuthentication, "key"));		
									// The same 32-byte, or 64 hex digit, rule applies to the HMAC
									// key.
									if (WebService.AuthenticationKey.Length != 32) throw new ApplicationException("Wrong HMAC service authentication key length: 256 bit expected.");
								}
								else if (String.Equals(sAuthenticationMode, "X509", StringComparison.OrdinalIgnoreCase))
								{
                                    WebService.AuthMode = WebConfig.ServiceAuthenticationMode.X509;
									// In X509 mode the sslClientCertificate element is required,
									// and it must carry exactly one of @file or
									// @distinguishedName.
									XmlUtils.ProcessRequiredElement(xeAuthentication, "sslClientCertificate", 
										(xeSslClientCertificate) => 
									{
										string fileSpec = XmlUtils.GetOptionalAttribute(xeSslClientCertificate, "file", null);
										string distinguishedName = XmlUtils.GetOptionalAttribute(xeSslClientCertificate, "distinguishedName", null);

										if (fileSpec == null && distinguishedName == null)
											throw new ApplicationException("<sslClientCertificate> must contain either @file or @distinguishedName attribute.");
										if (fileSpec != null && distinguishedName != null)
											throw new ApplicationException("<sslClientCertificate> cannot contain both @file and @distinguishedName attribute.");

										if (fileSpec != null)
										{
											string password = XmlUtils.GetRequiredAttribute(xeSslClientCertificate, "password");							
											// The encrypted attribute is optional and defaults to
											// false; only "true", in any letter case, makes the
											// password go through DPAPI decryption.
											if (XmlUtils.GetOptionalAttribute(xeSslClientCertificate, "encrypted", s => String.Equals(s, "true", StringComparison.OrdinalIgnoreCase), false))
											{
												password = BatchHubConfig.Decrypt(password);
											}

											// File mode contributes exactly one certificate to the
											// list.
											WebService.SslClientCertificates.Add(ReadCertFromFile(fileSpec, password));
										}
										else if (distinguishedName != null)
										{
											// Unspecified store attributes default to LocalMachine
											// and My; given values are parsed by enum name.
											StoreLocation storeLocation = XmlUtils.GetOptionalAttribute(xeSslClientCertificate, "storeLocation", s => CollectionUtils.ParseEnum<StoreLocation>(s), StoreLocation.LocalMachine);
											StoreName     storeName     = XmlUtils.GetOptionalAttribute(xeSslClientCertificate, "storeName",     s => CollectionUtils.ParseEnum<StoreName>(s)    , StoreName.My);

											// Store mode can add several certificates, one per
											// matching entry.
											ReadCertsFromStore(storeLocation, storeName, distinguishedName, WebService.SslClientCertificates);
										}
									});
								}
								else if (String.Equals(sAuthenticationMode, "Integrated", StringComparison.OrdinalIgnoreCase))								
								{
                                    WebService.AuthMode = WebConfig.ServiceAuthenticationMode.Integrated;
								}
							}
						});
				}
				else
				{
					// Guards against any ServiceMode value other than the two declared members.
					throw new ApplicationException("Wrong ServiceMode.");
				}
			}
			else // auto-configure: same DB as in <icenet> root service
			{
				// The fallback sets only Database; WebService stays null.
				Mode = ServiceMode.Database;
				// Use the *same* database for <batchhub> as for <icenet> owning server.
				Database = new DatabaseConfig();
				Database.Service          = IceNetConfig.Settings.DatabaseService;
				Database.ConnectionString = IceNetConfig.Settings.DatabaseConnectString;

				// Force DBMM type for BatchHub repository setting independent (dbmm -> BatchHub only | smm,rmm -> total manager)
				Database.ConnectionString += " ";
			}
		}

		#region Sub-Object Definitions

		public class DatabaseConfig
		{
            public string Service;
            public string ConnectionString;
		}

		public class WebServiceConfig
		{
		    public string Url;
            #region Authentication
			public WebConfig.ServiceAuthenticationMode AuthMode;

			public byte[] AuthenticationKey;

			/// <summary>
			/// The list is created up front so the certificate helpers can add to it without a null
			/// check.
			/// </summary>
			public List<X509Certificate2> SslClientCertificates = new List<X509Certificate2>();
			#endregion
		}

		public class QueueConfig
		{
		}

        public enum ServiceMode
        {
            /// <summary>
			/// Direct operations on the <see cref="BatchHubRepository">BatchHub data repository</see>.
			/// </summary>
			Database,
            /// <summary>
            /// Operations via a BatchHub WebService Proxy.
            /// </summary>
            WebService		
        }

		#endregion


		/// <summary>
		/// Resolves a relative path against the application directory, then loads the certificate
		/// with the given password. Any load error is logged with the resolved path and rethrown as
		/// ApplicationException with the original as inner exception.
		/// </summary>
		X509Certificate2 ReadCertFromFile(string file, string password)
		{
			s_pLog.DebugFormat("BatchHubConfig: Reading SSL Client Certificate [File={0}]...", file);

			// Check for absolute path
			string fileSpec = PathUtils.GetAbsolutePathRelativeToApplication(file); 

			X509Certificate2 sslClientCertificate = null;
			try
			{
				sslClientCertificate = new X509Certificate2(fileSpec, password);
			}
			catch (Exception e)
			{
				s_pLog.ErrorFormat(e, "BatchHubConfig: Cannot load Client Certificate from file [Path={0}]. Ensure that the IIS application pool property [LoadUserProfile] is enabled.", fileSpec);
				throw new ApplicationException("Cannot load Client Certificate from file. See log for details.", e);
			}

			return sslClientCertificate;
		}

		/// <summary>
		/// Opens the named store only if it already exists. "*" selects every certificate in it;
		/// any other value is an exact subject distinguished-name match with validOnly false, so
		/// expired certificates are included too. All matches are appended to the caller's list.
		/// </summary>
		void ReadCertsFromStore(StoreLocation storeLocation, StoreName storeName, string distinguishedName, List<X509Certificate2> ltSslClientCertificates)
		{
			s_pLog.DebugFormat("BatchHubConfig: Retrieving SSL Client Certificate [DN={0}]...", distinguishedName);
			s_pLog.DebugFormat("--> Opening Certificate Store [Location={0}, Name={1}]...", storeLocation, storeName);

			X509Store store = null;
			try
			{
				store = new X509Store(storeName, storeLocation);
				store.Open(OpenFlags.OpenExistingOnly);

				s_pLog.DebugFormat("--> Searching for Certificates [DN={0}]...", distinguishedName);

				X509Certificate2Collection scc = null;
				if (distinguishedName == "*")
				{
					scc = store.Certificates;
				}
				else
				{
					scc = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, distinguishedName, false);
				}
				s_pLog.DebugFormat("--> found [{0}] Certificates.", scc.Count);

				if (scc.Count > 0)
				{
					// Several matches only produce a warning; every one of them is still added.
					if (scc.Count > 1)
						s_pLog.WarnFormat("BatchHubConfig: Found more than one SSL Client Certificate [DN={0}] in Store [Location={1}, Name={2}].", distinguishedName, storeLocation, storeName);

					var sccEnum = scc.GetEnumerator();                
					while(sccEnum.MoveNext())
					{
						X509Certificate2 c = sccEnum.Current;
						s_pLog.DebugFormat("--> Certificate: [Subject={0}] [HasPrivateKey={1}] [Valid Until={2}].", c.Subject, c.HasPrivateKey, c.NotAfter);
						ltSslClientCertificates.Add(c);
					}
				}
				else
				{
					s_pLog.ErrorFormat("BatchHubConfig: No Client Certificate [DN={0}] found in Store [Location={1}, Name={2}].", distinguishedName, storeLocation, storeName);
					// This throw sits inside the try block, so the catch below logs it again and
					// wraps it, and callers see the store-load message with this one as the inner
					// exception.
					throw new ApplicationException("SSL Client Certificate not found in Windows Certificate Store.");
				}
			}
			catch (Exception e)
			{
				s_pLog.ErrorFormat(e, "BatchHubConfig: Cannot load Client Certificate [DN={0}] from Windows Certificate Store [Location={1}, Name={2}]. Ensure that the IIS application pool property [LoadUserProfile] is enabled.", distinguishedName, storeLocation, storeName);
				throw new ApplicationException("Cannot load Client Certificate from Windows Certificate Store. See log for details.", e);
			}
			finally
			{
				// Runs on both success and failure; store is null only if the X509Store
				// constructor itself failed.
				if (store != null)
					store.Close();
			}
		}

		/// <summary>
		/// Input is Base64 of DPAPI data protected under the LocalMachine scope, so it only
		/// decrypts on a machine that can unprotect it. The result is read as UTF-8, as iceprotect
		/// encodes it.
		/// </summary>
		internal static string Decrypt(string encryptedString)
		{
			// A string that is not valid Base64 throws FormatException before Unprotect runs; no
			// extra entropy is passed, so only the machine scope protects the data.
			return System.Text.Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(System.Convert.FromBase64String(encryptedString), null, System.Security.Cryptography.DataProtectionScope.LocalMachine));
		}

	}
}
