#if NETFRAMEWORK
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using RaltaDor.PowerTools.VaultClient;
using Hash = RaltaDor.IceNet.Sdk.Utils.SecurityUtils.RsaSigningHash;

namespace RaltaDor.IceNet.Test.VaultServer
{
    [TestFixture]
    public class VaultClientTests
    {
        [Test]
        public void VaultClientUploadsAndDownloadsContentInChunks()
        {
            using (var server = new VaultServerProcess("<vaults><vault name='plain' basePath='plain' publicKeyFile='public.xml'/></vaults>"))
            {
                string id = Guid.NewGuid().ToString();
                string url = server.CommandUrl("/icevault", "{0}", "plain", id, VaultServerProcess.Ticket("plain", id, "cwr", Hash.Sha256));
                byte[] data = Enumerable.Range(0, 250000).Select(i => (byte)(i * 7)).ToArray();
                var client = new VaultClient("IceVault");
                client.CreateFileContent(id, new[] { url.Replace("{0}", "create"), url.Replace("{0}", "append") }, 100000, new MemoryStream(data));
                var output = new MemoryStream();
                client.ReadFileContent(url.Replace("{0}", "read"), output);
                CollectionAssert.AreEqual(data, output.ToArray());
            }
        }
    }
}
#endif
