#if !NETFRAMEWORK
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace Plugins.Tests
{
    /// <summary>
    /// The local servers, and the program's config file naming the plug-ins by their type strings (vaults,
    /// the domain's custom authentication, the LDAP section), then a fresh PostgreSQL repository
    /// (ICENET_PG_PLUGINS_CONNECTION, made by .ci/run) with the platform installed as 028's `platform install`
    /// does it, reached through the SDK's connect path with the test's own licence.
    /// </summary>
    [SetUpFixture]
    public class PluginsSetup
    {
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_PLUGINS_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_pluginstest;Username=icenet;Password=icenet";

        public const string LdapPassword = "jdoe-secret";
        public const string LdapAdminPassword = "ldap-admin";

        public static LocalServers Servers;
        public static IDatabaseRepository Repository;
        PostgreSQLDatabaseSetup setup;

        /// <summary>The test's own licence, handed in process to the connector's per-key licence cache.</summary>
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        [OneTimeSetUp]
        public void Start()
        {
            Servers = new LocalServers();
            Servers.StartMemcached();
            Servers.StartSlapd(("jdoe", LdapPassword), ("Administrator", LdapAdminPassword));
            Servers.StartAzurite();
            Servers.StartS3rver();

            string config = Path.Combine(Servers.Folder, "plugins-tests.config");
            File.WriteAllText(config, "<configuration><ice.net>"
                + "<database service='PostgreSQL' connectionString='" + Cs + "' encrypted='false'/>"
                + "<license path='plugins-tests'/>"
                + "<businessObjects><implementationAssembly assemblyName='RaltaDor.IceNet.Domain'/></businessObjects>"
                // The web texts the LDAP validator reads its refusal from (the core's texts hold that key).
                + "<texts><text component='Web' resourceBaseName='RaltaDor.IceNet.Core' resourceAssembly='RaltaDor.IceNet.Core'/></texts>"
                + "<vaults>"
                + "<vault name='azure' protocolFactory='RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob'>"
                + "<parameter name='ConnectionString' value='" + Servers.AzureConnectionString + "'/>"
                + "<parameter name='Container' value='" + LocalServers.Bucket + "'/><parameter name='KeyPrefix' value='icenet'/></vault>"
                + "<vault name='s3' protocolFactory='RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3'>"
                + "<parameter name='Bucket' value='" + LocalServers.Bucket + "'/><parameter name='KeyPrefix' value='icenet'/>"
                + "<parameter name='AccessKey' value='" + LocalServers.S3Key + "'/><parameter name='SecretKey' value='" + LocalServers.S3Key + "'/>"
                + "<parameter name='ServiceUrl' value='" + Servers.S3ServiceUrl + "'/></vault>"
                + "</vaults>"
                + "<components>"
                + "<userManagement><authentication customValidationClass='RaltaDor.IceNet.Ldap.LdapAuthenticationValidator,RaltaDor.IceNet.Ldap'/></userManagement>"
                + "<authentication.ldap><connectionString>ldap://127.0.0.1:" + Servers.LdapPort + "</connectionString></authentication.ldap>"
                + "</components>"
                + "</ice.net></configuration>");
            Environment.SetEnvironmentVariable("ICE_CONFIG_PATH", config);

            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            Repository = factory.CreateRepository();
            var log = new StringBuilder();
            Assert.IsTrue(new RaltaDor.IceNet.Domain.Platform.Setup.InstallAction().Install(Repository, log), log.ToString());
        }

        [OneTimeTearDown]
        public void Stop()
        {
            try
            {
                RepositoryConnector.ClearCaches();
                setup?.DropDatabase();
            }
            finally
            {
                Servers?.Dispose();
            }
        }
    }
}
#endif
