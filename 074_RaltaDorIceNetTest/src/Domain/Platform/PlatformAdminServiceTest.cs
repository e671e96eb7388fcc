/*
 * Round-trip tests for the platform admin service: each test reads a config object, changes it,
 * writes it back through the service, clears the config cache and reads the value back through
 * RepositoryConfigBase settings for the repository. SetUp imports the platform model inside a
 * transaction before each test.
 */
using NUnit.Framework;

using NLog;

using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Sdk.Test;

using DatabaseTestBase = RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;


using RaltaDor.IceNet.Domain.Platform.Service;

namespace RaltaDor.IceNet.Test.Domain.Platform
{
    [TestFixture]
    [Category("Database")]
    public class PlatformAdminServiceTest : DatabaseTestBase
    {
        private PlatformAdminService _service;
        
        public PlatformAdminServiceTest()
        {
            BOAssemblyNames.Add("RaltaDor.IceNet.Domain");            
        }
        
        [SetUp]
        protected void SetUp()
        {
            // Bound to this fixture by TestServiceAdapter and recreated in every SetUp.
            _service = TestServiceAdapter<PlatformAdminService>.Instance(this);

            // ------

            Repository.ExecuteTransaction(() => {                
                // Only the platform model is imported, read from the assembly that defines
                // PlatformConfig.
                ImportModel(typeof(RaltaDor.IceNet.Sdk.Platform.PlatformConfig).Assembly, "RaltaDor.IceNet.Sdk.Platform.ModelXml.IceNet.Platform.icemodel");
            });
        }

        /// <summary/>
        [Test]
        public void PlatformConfigRoundtripTest()
        {
            var platformConfigInfo = _service.PlatformAdminPlatformConfigGetInfo();
            platformConfigInfo.BaseClientUrl = "BCU";
            // Maps the "Administrators" membership to a client URL of its own, alongside the
            // default "BCU".
            platformConfigInfo.MembershipBaseClientUrls = new PlatformAdminMembershipBaseClientUrlInfo[]
                {
                    new PlatformAdminMembershipBaseClientUrlInfo()
                    {
                        Membership = "Administrators",
                        BaseClientUrl = "BCU-ADM",
                    },
                };

            _service.PlatformAdminPlatformConfigUpdate(platformConfigInfo);
            
            // Without clearing the cache, the settings read below could still hold the config from
            // before the update.
            ConfigUtils.DiscardConfigCache();
            
            // Resolves the base client URL for user "Administrator"; the result is only logged,
            // not asserted.
            string bcu = RepositoryConfigBase<RaltaDor.IceNet.Sdk.Platform.PlatformConfig>
                .Settings[Repository]
                .GetBaseClientUrl(Repository, "Administrator");
            s_pLog.Info("BCU: " + bcu);

            platformConfigInfo = _service.PlatformAdminPlatformConfigGetInfo();
        }

        [Test]
        public void CommonCacheConfigRoundtripTest()
        {
            var commonCacheConfigInfo = _service.PlatformAdminCommonCacheConfigGetInfo();
            commonCacheConfigInfo.ProviderFactoryClass = "RaltaDor.IceNet.Sdk.CommonCache.DatabaseProviderFactory,RaltaDor.IceNet.Sdk";
            // Joins the service name and connection string with "|" to form the provider
            // connection string.
            commonCacheConfigInfo.ProviderConnectionString = DatabaseSettings.Service + "|" + DatabaseSettings.ConnectionString;
            _service.PlatformAdminCommonCacheConfigUpdate(commonCacheConfigInfo);
            
            ConfigUtils.DiscardConfigCache();
            
            var providerFactoryClass = RepositoryConfigBase<RaltaDor.IceNet.Sdk.CommonCache.CommonCacheConfig>
                .Settings[Repository]
                .ProviderFactoryClassSpecification;
            
            // Checks that the factory class written through the admin service is the one the cache
            // config now reports.
            Assert.AreEqual(
                "RaltaDor.IceNet.Sdk.CommonCache.DatabaseProviderFactory,RaltaDor.IceNet.Sdk",
                providerFactoryClass,
                "ProviderFactoryClass mismatch.");
        }
    }
}
