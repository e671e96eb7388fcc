#if !NETFRAMEWORK
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace Plugins.Tests
{
    /// <summary>
    /// The cloud vault plug-ins 012 (Azure blob on azurite) and 020 (S3 on s3rver), each loaded by the
    /// protocolFactory type string of its vault in the config file, with the repository's licence check.
    /// </summary>
    [TestFixture("azure", "Azure/Blob")]
    [TestFixture("s3", "AWS/S3")]
    public class VaultProtocolTests
    {
        readonly string vaultName, interfaceType;
        IVaultUrlBuilder vault;

        public VaultProtocolTests(string vaultName, string interfaceType)
        {
            this.vaultName = vaultName;
            this.interfaceType = interfaceType;
        }

        [OneTimeSetUp]
        public void LoadProtocol()
        {
            if (vaultName == "azure")
                new Azure.Storage.Blobs.BlobContainerClient(PluginsSetup.Servers.AzureConnectionString, LocalServers.Bucket).CreateIfNotExists();
            vault = (IVaultUrlBuilder)VaultUtils.RequestVaultProtocolFromConfig(PluginsSetup.Repository, vaultName);
        }

        static byte[] Data(int size) => Enumerable.Range(0, size).Select(i => (byte)(i * 13 + 7)).ToArray();

        [Test]
        public void ContentIsCreatedReadSizedListedAndDeleted()
        {
            Assert.IsTrue(vault.TestConnection(out string message), message);
            Assert.AreEqual(interfaceType, vault.VaultInterfaceType);
            string uuid = Guid.NewGuid().ToString();
            byte[] data = Data(3000);

            vault.CreateFileContent(uuid, data);

            Assert.AreEqual(3000, vault.GetFileContentSize(uuid));
            Assert.AreEqual(3000, vault.RetrieveFileContent(uuid, out byte[] read));
            CollectionAssert.AreEqual(data, read);
            Assert.AreEqual(3000, vault.RetrieveFileContentPart(uuid, 1000, 500, out byte[] part));
            CollectionAssert.AreEqual(data.Skip(1000).Take(500), part);
            Assert.AreEqual(3000, ListAll().Single(i => i.ContentUuid == uuid).ContentSize);

            vault.DeleteFileContent(uuid);
            Assert.IsFalse(ListAll().Any(i => i.ContentUuid == uuid));
            Assert.Throws<VaultProtocolException>(() => vault.GetFileContentSize(uuid));
        }

        [Test]
        public void ContentIsCreatedInParts()
        {
            string uuid = Guid.NewGuid().ToString();
            byte[] data = Data(6 * 1024 * 1024);
            int partSize = 5 * 1024 * 1024;

            string correlationId = vault.CreateFileContentPartStart(uuid);
            vault.CreateFileContentPartContinue(uuid, correlationId, 0, 0, data.Take(partSize).ToArray());
            vault.CreateFileContentPartContinue(uuid, correlationId, 1, partSize, data.Skip(partSize).ToArray());
            vault.CreateFileContentPartComplete(uuid, correlationId, 2);

            vault.RetrieveFileContent(uuid, out byte[] read);
            CollectionAssert.AreEqual(data, read);
        }

        [Test]
        public void DownloadUrlIsReadWithHttpClient()
        {
            string uuid = Guid.NewGuid().ToString();
            byte[] data = Data(2000);
            vault.CreateFileContent(uuid, data);

            string url = vault.BuildDownloadUrl(true, uuid, DateTime.UtcNow.AddMinutes(10), "report.bin", "application/x-test");

            using (var client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(url).Result)
            {
                Assert.IsTrue(response.IsSuccessStatusCode, response.ToString());
                CollectionAssert.AreEqual(data, response.Content.ReadAsByteArrayAsync().Result);
                Assert.AreEqual("application/x-test", response.Content.Headers.ContentType.MediaType);
                Assert.AreEqual("report.bin", response.Content.Headers.ContentDisposition.FileName.Trim('"'));
            }
        }

        [Test]
        public void MissingContentIsAVaultError()
        {
            var e = Assert.Throws<VaultProtocolException>(() => vault.RetrieveFileContent(Guid.NewGuid().ToString(), out _));
            StringAssert.Contains("RetrieveFileContent", e.Message);
        }

        List<FileContentListItem> ListAll()
        {
            var all = new List<FileContentListItem>();
            string token = null;
            bool more;
            do
            {
                all.AddRange(vault.ListFileContents(token, 2, out more, out token));
            }
            while (more);
            return all;
        }
    }

    public class AwsS3FactoryTests
    {
        [Test]
        public void RegionAndServiceUrlTogetherAreRefused()
        {
            var factory = ReflectionUtils.CreateInstance<IVaultProtocolFactory>("RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3");
            var parameters = new Dictionary<string, string>
            {
                ["Bucket"] = "b", ["AccessKey"] = "a", ["SecretKey"] = "s", ["Region"] = "eu-west-1", ["ServiceUrl"] = "http://127.0.0.1:1"
            };
            var e = Assert.Catch(() => factory.CreateVaultProtocol(null, "s3", parameters));
            StringAssert.Contains("allows only one of the [Region] or [ServiceUrl]", e.Message);
        }
    }
}
#endif
