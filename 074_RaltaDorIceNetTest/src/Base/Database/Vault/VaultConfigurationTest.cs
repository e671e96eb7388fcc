/*
 * Configures vaults of different kinds through repository parameters and checks that the settings
 * take effect. Each vault is created and given its parameters in a transaction.
 * ConfigUtils.UpdatedConfig is then called and the cached VaultsConfig is discarded before the
 * vault is used. A file system vault is pointed at a fresh temporary directory that SetUp creates
 * and TearDown deletes. The other two tests set up a vault that uses IceNetVaultProtocol with a
 * private key from an embedded resource, and they only write their results to the output.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.IO;
using System.Text;
using RaltaDor.IceNet.Domain.VaultServer;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class VaultConfigurationTest : DatabaseTestBase
    {
        /// <summary>
        /// A fresh folder named with a Guid under the system temp path for each test, created in
        /// SetUp and removed with everything in it in TearDown.
        /// </summary>
        private string testDir;
        public VaultConfigurationTest()
        {
        }
        [SetUp]
        protected void SetUp()
        {
            testDir = Path.Combine(Path.GetTempPath(), "icetest_vault_" + Guid.NewGuid().ToString());
            Directory.CreateDirectory(testDir);
        }
        [TearDown]
        protected void TearDown()
        {
            Directory.Delete(testDir, true);
        }
        [Test]
        public void SimpleVaultTest()
        {
            Repository.ExecuteTransaction(delegate
            {
                Repository.CreateVault("SimpleVault", "SimpleVault", "");
                // BasePath points the vault's storage at the test directory, so the stored files
                // can be counted there.
                Repository.GetVaultByName("SimpleVault").SetParameter("BasePath", testDir);
                ConfigUtils.UpdatedConfig(Repository);
            });
            // The cache is discarded after the transaction that changed the configuration and
            // before the next transaction uses the vault.
            RepositoryConfigBase<VaultsConfig>.DiscardCache();
            Repository.ExecuteTransaction(delegate
            {
                var f1Ref = Repository.GetObjTypeByName("Core.File").Create<RaltaDor.IceNet.Core.Model.File.IFile>(Repository.RootFolder, "F1");
                // Writing "F" and appending "1" in one transaction must leave exactly one file
                // under the directory, so the append extends the same stored content instead of
                // adding a second file.
                f1Ref.WriteContent(true, "description", "SimpleVault", "f1.txt", Encoding.ASCII.GetBytes("F"));
                f1Ref.AppendContent(Encoding.ASCII.GetBytes("1"));
            });
            Assert.AreEqual(1, Directory.GetFiles(testDir, "*.*", SearchOption.AllDirectories).Length, "One file content.");
        }

        [Test]
        public void IceVaultTest()
        {
            IVault testVault = null;
            Repository.ExecuteTransaction(delegate
            {
                testVault = Repository.CreateVault("IceVault", "IceVault", "");
                // The protocol factory is given as an assembly-qualified type name, and the
                // private key comes from a text resource embedded in this test assembly.
                testVault.SetParameter("ProtocolFactory", "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain");
                testVault.SetParameter("BaseUrl", "http://localhost/ice_p010/test/icevault.ashx");
                testVault.SetParameter("BaseClientUrl", "http://localhost/ice_p010/test/icevault.ashx");
                testVault.SetParameter("AuthorizationMethod", "RSA");
                testVault.SetParameter("PrivateKey", ReflectionUtils.GetTextResource(typeof(VaultConfigurationTest).Assembly, "RaltaDor.IceNet.Test.Base.Database.Vault.IceVault_AppServer.rsa"));
                testVault.SetParameter("MaxRequestSize", "1024");
                ConfigUtils.UpdatedConfig(Repository);
            });
            RepositoryConfigBase<VaultsConfig>.DiscardCache();
            RaltaDor.IceNet.Core.Database.FileContent content = default(RaltaDor.IceNet.Core.Database.FileContent);
            Repository.ExecuteTransaction(delegate
            {
                // Creates a record for 9999 bytes with an empty hash; no bytes are uploaded in
                // this test.
                content = testVault.CreateFileContent(9999, "");
            });
            // The cast is needed because BuildUrl belongs to IceNetVaultProtocol; the URL is built
            // for the "create" operation with a time one hour ahead in UTC, and it is only
            // printed.
            var url = ((IceNetVaultProtocol)testVault.GetProtocol()).BuildUrl(content.Uuid, "create", DateTime.UtcNow.AddHours(1));
            OutputText.WriteLine("URL: " + url);
        }

        [Test]
        public void IceVaultTestConnectionTest()
        {
            IVault testVault = null;
            Repository.ExecuteTransaction(delegate
            {
                testVault = Repository.CreateVault("IceVault.UT", "IceVault-UT", "");
                testVault.SetParameter("ProtocolFactory", "RaltaDor.IceNet.Domain.VaultServer.IceNetVaultProtocolFactory,RaltaDor.IceNet.Domain");
                testVault.SetParameter("BaseUrl", "https://localhost/icevault_r70/icevault.ashx");
                testVault.SetParameter("PrivateKey", ReflectionUtils.GetTextResource(typeof(VaultConfigurationTest).Assembly, "RaltaDor.IceNet.Test.Base.Database.Vault.IceVault_AppServer.rsa"));
                ConfigUtils.UpdatedConfig(Repository);
            });
            RepositoryConfigBase<VaultsConfig>.DiscardCache();
            bool connected;
            string resultText;
            // The result is printed without an assertion, so the test passes whether or not the
            // connection succeeds, as long as no exception is thrown.
            connected = testVault.GetProtocol().TestConnection(out resultText);
            OutputText.WriteLine("Connection success: " + connected + ", message: " + resultText);
        }
    }
}
