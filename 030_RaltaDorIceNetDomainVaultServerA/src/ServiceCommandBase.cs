using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using static RaltaDor.IceNet.Sdk.VaultsConfig;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    /// <summary>
    /// Base for commands that talk to a configured service connection; Args must derive from the
    /// nested CommandLineArgumentsBase so every such command accepts the connection options.
    /// </summary>
    public abstract class ServiceCommandBase<Args> : CommandBase<Args>
        where Args : ServiceCommandBase<Args>.CommandLineArgumentsBase, new()
    {
        /// <summary>
        /// Set by Dot after a progress dot is written, cleared by NewLine, so the next message
        /// starts on its own line instead of after the dots.
        /// </summary>
        private bool m_needNewLine;

        public abstract class CommandLineArgumentsBase
        {
            [Argument(ArgumentType.Optional, LongName = "help", ShortName = "h")]
            public bool Help = false;

            [Argument(ArgumentType.Required, LongName = "service", ShortName = "s", HelpText = "The name of the service connection. Use the ice.NET Studio to edit the service connection settings.")]
            public string ServiceName = "";

            [Argument(ArgumentType.Optional, LongName = "user", ShortName = "u", HelpText = "Overwrites the user name in the connection settings (if set). Defaults to [Administrator] on database connections if no user name is specified in connection settings. User name is required on webservice connections and will be requested interactively if not available.")]
            public string UserName = "";

            [Argument(ArgumentType.Optional, LongName = "password", ShortName = "p", HelpText = "Overwrites the password in the connection settings (if set). Password is required on webservice connections and will be requested interactively if not available.")]
            public string Password = null;

            [Argument(ArgumentType.Optional, LongName = "clientcertfile", ShortName = "ccf", HelpText = "Client certificate file path.")]
            public string ClientCertFilePath = null;

            [Argument(ArgumentType.Optional, LongName = "clientcertpwd", ShortName = "ccp", HelpText = "Client certificate password.")]
            public string ClientCertPassword = null;

            [Argument(ArgumentType.Optional, LongName = "skipservercertvalidation", ShortName = "sscv", HelpText = "Skip server certificate validation.")]
            public bool SkipServerCertificateValidation = false;
        }

        public ServiceCommandBase(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Registers how the service implementation is created and, for AppServerService
        /// connections with a user, logs in. Prompts on the console for missing credentials, so it
        /// can block when no input is available.
        /// </summary>
        protected void Connect()
        {
            var c = ConnectionSettings.GetConnection(this.Arguments.ServiceName);

            // WebService connections are rejected; only AppServerService and the database branch
            // below are handled.
            if (c.ConnectionType == ConnectionSettings.ConnectionType.WebService)
            {
                throw new ApplicationException("Connect() error: ConnectionType.WebService not supported.");
            }

            string userName = this.Arguments.UserName;
            // No prompt when a client certificate file is given: the certificate alone is taken to
            // authenticate, and the login below is then skipped.
            if (string.IsNullOrEmpty(userName)
                && string.IsNullOrEmpty(this.Arguments.ClientCertFilePath)
                && c.ConnectionType == ConnectionSettings.ConnectionType.AppServerService
                )
            {
                Console.Write("User: ");
                userName = Console.ReadLine();
            }

            string password = this.Arguments.Password;
            // A null password means "not given" and triggers the prompt; an empty string passed
            // explicitly is used as is.
            if ((password == null)
                && !string.IsNullOrEmpty(userName)
                && c.ConnectionType == ConnectionSettings.ConnectionType.AppServerService
                )
            {
                Console.Write("Password for user [" + userName + "]: ");
                password = MaskedConsoleReader.ReadLine();
            }

            // The handler runs when the service is first requested, not now, so it reads userName
            // as it stands at that point, including the value filled in by the prompts above.
            StudioService.RequestServiceImpl += (sender, e) =>
            {
                if (c.ConnectionType == ConnectionSettings.ConnectionType.AppServerService)
                {
                    // ice.NET Web Serice client
                    e.Service = new StudioServiceRestServiceClient(c.WebServiceUrl);
                    var rsc = ((StudioServiceRestServiceClient)e.Service).Proxy;

                    if (c.ProxyLikeDefaultBrowser)
                    {
                        rsc.Proxy = WebRequest.DefaultWebProxy;
                    }
                    else if (!string.IsNullOrEmpty(c.ProxyUrl))
                    {
                        rsc.Proxy = new WebProxy(c.ProxyUrl);
                    }

                    if (!string.IsNullOrEmpty(this.Arguments.ClientCertFilePath))
                    {
                        X509Certificate2 cert = null;
                        try
                        {
                            cert = !string.IsNullOrEmpty(this.Arguments.ClientCertPassword)
                                   ? new X509Certificate2(this.Arguments.ClientCertFilePath, this.Arguments.ClientCertPassword)
                                   : new X509Certificate2(this.Arguments.ClientCertFilePath);
                        }
                        catch (Exception ex)
                        {
                            // Wraps any load failure (missing file, wrong password, bad format) so
                            // the message names the certificate file.
                            throw new ApplicationException("Cannot load Client Certificate from file: " + ex.Message, ex);
                        }

                        // The collection may be null on a fresh client, so it is created before
                        // the certificate is added.
                        if (rsc.ClientCertificates == null)
                        {
                            rsc.ClientCertificates = new X509CertificateCollection();
                        }
                        rsc.ClientCertificates.Add(cert);
                    }

                    if (this.Arguments.SkipServerCertificateValidation)
                    {
                        // Accepts every server certificate, whatever the policy errors; only taken
                        // when the skip option is set.
                        rsc.RemoteCertificateValidationCallback += (sender2, certificate2, chain2, policyErrors2) => { return true; };
                    }
                }
                else
                {
                    // Database and VaultStorage client

                    IceNetApplication.DatabaseService = c.DatabaseService;
                    IceNetApplication.DatabaseConnectionString = c.DatabaseConnectionString;

                    IceNetApplication.LicenseFilePath = @"builtinlicense://RaltaDor.IceNet.Domain.VaultServer.AdminTool.license.xml,icevaultadm";

                    // Database connections default to "Administrator" when no user was given by
                    // argument or prompt.
                    if (string.IsNullOrEmpty(userName))
                    {
                        userName = "Administrator";
                    }
                    IceNetApplication.IceNetUserName = userName;

                    IceNetApplication.RequestImplAssemblies += (sender2, e2) =>
                    {
                        // An empty array is supplied for the implementation assemblies.
                        e2.Assemblies = new System.Reflection.Assembly[] { };
                    };

                    IDictionary<string, VaultConfig> dicVaultConfigs = null;

                    // Vault settings stored with the connection take precedence; vaults not listed
                    // there fall back to configuration looked up by vault name in the handler
                    // below.
                    if (!string.IsNullOrEmpty(c.VaultsXmlSettings))
                    {
                        Console.WriteLine("Loading vault settings from ice.NET Studio connection settings...");
                        var dcxml = new XmlDocument();
                        dcxml.LoadXml(c.VaultsXmlSettings);
                        dicVaultConfigs = VaultUtils.CreateVaultConfiguration(dcxml.DocumentElement, PathUtils.GetApplicationBasePath());

                        foreach (var vkey in dicVaultConfigs.Keys)
                        {
                            Console.WriteLine("    " + vkey);
                        }
                        Console.WriteLine();
                    }

                    IceNetApplication.RequestVaultProtocol += (sender2, e2) =>
                    {
                        VaultConfig vc;
                        if (dicVaultConfigs != null && dicVaultConfigs.TryGetValue(e2.VaultName, out vc))
                        {
                            e2.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e2.Repository, vc);
                        }
                        else
                        {
                            e2.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e2.Repository, e2.VaultName);
                        }
                    };

                    e.Service = new StudioServiceDatabaseClient();
                }
            };

            // Login happens only for AppServerService with a user name; a certificate-only
            // connection never calls Login.
            if (c.ConnectionType == ConnectionSettings.ConnectionType.AppServerService
                && !string.IsNullOrEmpty(userName)
                )
            {
                using (StudioService.AccessService())
                {
                    CallChecked(StudioService.Instance.Login(userName, password));
                }
            }
        }

        /// <summary>
        /// Writes the developer details, then throws with the error message, so callers can treat a
        /// returned call as successful.
        /// </summary>
        protected void CallChecked(ServiceResult serviceResult)
        {
            if (!serviceResult.Success)
            {
                Console.WriteLine(this.NewLine + serviceResult.DeveloperDetails);
                throw new ApplicationException(serviceResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Each read resets the flag, so at most one line break is emitted per run of progress
        /// dots.
        /// </summary>
        protected string NewLine
        {
            get
            {
                if (m_needNewLine)
                {
                    m_needNewLine = false;
                    return Environment.NewLine;
                }
                return "";
            }
        }

        protected string Dot
        {
            get
            {
                m_needNewLine = true;
                return ".";
            }
        }
    }
}
