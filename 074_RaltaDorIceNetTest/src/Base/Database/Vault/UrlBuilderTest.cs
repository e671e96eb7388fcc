/*
 * Checks that AppServerVaultUrlBuilder.CreateDownloadUrl builds download URLs once the platform
 * setup has run in the test repository. The URLs are only printed, so the test fails only if a
 * call throws.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using System;
using RaltaDor.IceNet.Domain.VaultServer;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class UrlBuilderTest : DatabaseTestBase
    {
        /// <summary>
        /// Passes "RaltaDor.IceNet.Domain" to the base class so the platform setup and the vault
        /// server types can be used in this test database.
        /// </summary>
        public UrlBuilderTest():base("RaltaDor.IceNet.Domain")
        {
        }
        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction(delegate
            {
                // Runs the full platform setup inside one transaction before every test, so each
                // URL is built against a repository that has been set up.
                var setup = new RaltaDor.IceNet.Domain.Platform.Setup.PlatformSetup(Repository, new System.Text.StringBuilder());
                setup.Setup();
            });
        }
        [Test]
        public void AppServerVaultUrlBuilderTest()
        {
            // The four calls go from the short form, to adding a file name, then a MIME type
            // looked up from the .zip extension, then the value "inline"; options that are not
            // used are passed as null.
            Console.WriteLine(AppServerVaultUrlBuilder.CreateDownloadUrl(Repository, "https://server:443/vault", "System.Database", Guid.NewGuid().ToString()));
            Console.WriteLine(AppServerVaultUrlBuilder.CreateDownloadUrl(Repository, "https://server:443/vault", "System.Database", Guid.NewGuid().ToString(), "test.zip", null, null));
            Console.WriteLine(AppServerVaultUrlBuilder.CreateDownloadUrl(Repository, "https://server:443/vault", "System.Database", Guid.NewGuid().ToString(), "test.zip", HttpUtils.GetMimeType("test.zip"), null));
            Console.WriteLine(AppServerVaultUrlBuilder.CreateDownloadUrl(Repository, "https://server:443/vault", "System.Database", Guid.NewGuid().ToString(), "test.zip", HttpUtils.GetMimeType("test.zip"), "inline"));
        }
    }
}
