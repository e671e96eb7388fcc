#if NETFRAMEWORK
using System;
using System.IO;
using System.Linq;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.PowerTools.VaultClient;

namespace Plugins.Tests
{
    /// <summary>
    /// 015's VaultClient (net48, on Mono) moves content through the pre-signed URLs that the cloud vault
    /// plug-ins build, against azurite and s3rver. The plug-ins are loaded by their protocolFactory type strings.
    /// </summary>
    public class VaultClientTests
    {
        LocalServers servers;

        [OneTimeSetUp]
        public void Start()
        {
            servers = new LocalServers();
            servers.StartAzurite();
            servers.StartS3rver();
            new Azure.Storage.Blobs.BlobContainerClient(servers.AzureConnectionString, LocalServers.Bucket).CreateIfNotExists();
        }

        [OneTimeTearDown]
        public void Stop()
        {
            servers?.Dispose();
        }

        IVaultUrlBuilder Vault(string xml)
        {
            var document = new XmlDocument();
            document.LoadXml("<vaults>" + xml + "</vaults>");
            var config = VaultUtils.CreateVaultConfiguration(document.DocumentElement, servers.Folder).Values.Single();
            return (IVaultUrlBuilder)VaultUtils.RequestVaultProtocolFromConfig(null, config);
        }

        static byte[] Data(int size) => Enumerable.Range(0, size).Select(i => (byte)(i * 31 + 3)).ToArray();

        [Test]
        public void AzureBlobContentIsUploadedInBlocksAndReadBack()
        {
            IVaultUrlBuilder vault = Vault("<vault name='azure' protocolFactory='RaltaDor.IceNet.Cloud.AzureBlob.AzureBlobVaultProtocolFactory,RaltaDor.IceNet.Cloud.AzureBlob'>"
                + "<parameter name='ConnectionString' value='" + servers.AzureConnectionString + "'/><parameter name='Container' value='" + LocalServers.Bucket + "'/></vault>");
            string uuid = Guid.NewGuid().ToString();
            byte[] data = Data(250000);
            DateTime expiration = DateTime.UtcNow.AddMinutes(10);
            var client = new VaultClient(vault.VaultInterfaceType);

            client.CreateFileContent(uuid, new[] { vault.BuildUploadUrl(true, uuid, expiration) }, 100000, new MemoryStream(data));

            Assert.AreEqual(data.Length, client.GetFileContentSize(vault.BuildGetSizeUrl(true, uuid, expiration)));
            var output = new MemoryStream();
            client.ReadFileContent(vault.BuildDownloadUrl(true, uuid, expiration), output);
            CollectionAssert.AreEqual(data, output.ToArray());
        }

        [Test]
        public void S3ContentIsUploadedInPartsAndReadBack()
        {
            IVaultUrlBuilder vault = Vault("<vault name='s3' protocolFactory='RaltaDor.IceNet.Cloud.AwsS3.AwsS3VaultProtocolFactory,RaltaDor.IceNet.Cloud.AwsS3'>"
                + "<parameter name='Bucket' value='" + LocalServers.Bucket + "'/><parameter name='AccessKey' value='" + LocalServers.S3Key + "'/>"
                + "<parameter name='SecretKey' value='" + LocalServers.S3Key + "'/><parameter name='ServiceUrl' value='" + servers.S3ServiceUrl + "'/></vault>");
            string uuid = Guid.NewGuid().ToString();
            byte[] data = Data(6 * 1024 * 1024);
            DateTime expiration = DateTime.UtcNow.AddMinutes(10);
            // The server's side of the multipart upload: start, complete and cancel by the protocol, parts by URL.
            var client = new VaultClient(vault.VaultInterfaceType) { MultipartCreateSupport = new S3Multipart(vault) };

            client.CreateFileContent(uuid, new[] { vault.BuildUploadUrl(true, uuid, expiration) }, (int)vault.PartSizeMin, new MemoryStream(data));

            Assert.AreEqual(data.Length, client.GetFileContentSize(vault.BuildGetSizeUrl(true, uuid, expiration)));
            var output = new MemoryStream();
            client.ReadFileContent(vault.BuildDownloadUrl(true, uuid, expiration), output);
            CollectionAssert.AreEqual(data, output.ToArray());
        }

        class S3Multipart : IMultipartCreateSupport
        {
            readonly IVaultUrlBuilder vault;
            public S3Multipart(IVaultUrlBuilder vault) { this.vault = vault; }
            public string CreateFileContentPartStart(string contentUuid) => vault.CreateFileContentPartStart(contentUuid);
            public string BuildMultipartUploadUrl(string contentUuid, string correlationId, int sequenceNumber, DateTime expiration)
                => vault.BuildMultipartUploadUrl(true, contentUuid, correlationId, sequenceNumber, expiration);
            public void CreateFileContentPartComplete(string contentUuid, string correlationId, int sequenceCount)
                => vault.CreateFileContentPartComplete(contentUuid, correlationId, sequenceCount);
            public void CreateFileContentPartCancel(string contentUuid, string correlationId, int sequenceCount)
                => vault.CreateFileContentPartCancel(contentUuid, correlationId, sequenceCount);
        }
    }
}
#endif
