#if NETCOREAPP
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;
using Hash = RaltaDor.IceNet.Sdk.Utils.SecurityUtils.RsaSigningHash;

namespace RaltaDor.IceNet.Test.VaultServer
{
    [TestFixture]
    public class VaultServerTests
    {
        private const string Vaults = "<vaults><vault name='plain' basePath='plain' publicKeyFile='public.xml'/><vault name='crypto' basePath='crypto' publicKeyFile='public.xml'/></vaults>";
        private VaultServerProcess m_server;

        [OneTimeSetUp]
        public void Start() { m_server = new VaultServerProcess(Vaults); }

        [OneTimeTearDown]
        public void Stop() { m_server.Dispose(); }

        private static HttpResponseMessage Send(VaultServerProcess server, string path, string command, string vault, string id, string extra = "", string body = null, Hash hash = Hash.Sha256, string keyPair = null)
        {
            string url = server.CommandUrl(path, command, vault, id, VaultServerProcess.Ticket(vault, id, "cwrdl", hash, keyPair)) + extra;
            var request = new HttpRequestMessage(body == null && command != "delete" ? HttpMethod.Get : HttpMethod.Post, url);
            if (body != null)
                request.Content = new ByteArrayContent(Encoding.ASCII.GetBytes(body));
            return VaultServerProcess.Http.SendAsync(request).GetAwaiter().GetResult();
        }

        private static string Text(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        private static string StoredFile(VaultServerProcess server, string vault, string id)
        {
            return Path.Combine(server.Dir, vault, id.Substring(0, 2), id.Substring(0, 4), id);
        }

        [Test]
        public void RootAnswersVersionText()
        {
            StringAssert.StartsWith("ice.NET Vault Server version ", VaultServerProcess.Http.GetStringAsync(m_server.Url + "/").GetAwaiter().GetResult());
        }

        [Test]
        public void IceVaultCreatesAppendsReadsListsAndDeletesContent()
        {
            string id = Guid.NewGuid().ToString();
            Assert.AreEqual(HttpStatusCode.Created, Send(m_server, "/icevault", "create", "plain", id, body: "Hello ").StatusCode);
            Assert.AreEqual(HttpStatusCode.OK, Send(m_server, "/icevault", "append", "plain", id, "&offset=6", "vault").StatusCode);
            Assert.AreEqual("Hello vault", Text(Send(m_server, "/icevault", "read", "plain", id)));
            Assert.AreEqual("vau", Text(Send(m_server, "/icevault", "readpart", "plain", id, "&offset=6&size=3")));
            var size = Send(m_server, "/icevault", "getsize", "plain", id);
            Assert.AreEqual("11", size.Headers.GetValues("ice_size").Single());
            StringAssert.Contains("<size>11</size>", Text(size));
            StringAssert.Contains(id, Text(Send(m_server, "/icevault", "list", "plain", Guid.Empty.ToString(), "&maxresults=100")));
            Assert.AreEqual(HttpStatusCode.OK, Send(m_server, "/icevault", "delete", "plain", id).StatusCode);
            Assert.AreEqual(HttpStatusCode.NotFound, Send(m_server, "/icevault", "getsize", "plain", id).StatusCode);
        }

        [Test]
        public void AppendAtWrongOffsetIsRefused()
        {
            string id = Guid.NewGuid().ToString();
            Send(m_server, "/icevault", "create", "plain", id, body: "abc");
            Assert.AreEqual(HttpStatusCode.BadRequest, Send(m_server, "/icevault", "append", "plain", id, "&offset=2", "def").StatusCode);
            Assert.AreEqual("abc", Text(Send(m_server, "/icevault", "read", "plain", id)));
        }

        [Test]
        public void ZippedTransferIsStoredPlainAndReadPacked()
        {
            string id = Guid.NewGuid().ToString();
            var packed = new MemoryStream();
            using (var gzip = new GZipStream(packed, CompressionMode.Compress, true))
                gzip.Write(Encoding.ASCII.GetBytes("zipped content"), 0, 14);
            string url = m_server.CommandUrl("/icevault", "create", "plain", id, VaultServerProcess.Ticket("plain", id, "c", Hash.Sha256)) + "&zip=true";
            Assert.AreEqual(HttpStatusCode.Created, VaultServerProcess.Http.PostAsync(url, new ByteArrayContent(packed.ToArray())).GetAwaiter().GetResult().StatusCode);
            Assert.AreEqual("zipped content", File.ReadAllText(StoredFile(m_server, "plain", id)));
            var read = Send(m_server, "/icevault", "read", "plain", id, "&zip=true").Content.ReadAsStreamAsync().GetAwaiter().GetResult();
            Assert.AreEqual("zipped content", new StreamReader(new GZipStream(read, CompressionMode.Decompress)).ReadToEnd());
        }

        [Test]
        public void CryptoVaultStoresEncryptedBytesAndReadsPlainOnes()
        {
            string id = Guid.NewGuid().ToString(), key = "&key=00112233445566778899aabbccddeeff", plain = "Encrypted content of the crypto vault";
            Assert.AreEqual(HttpStatusCode.Created, Send(m_server, "/cryptovault", "create", "crypto", id, key, plain, Hash.Sha1).StatusCode);
            byte[] stored = File.ReadAllBytes(StoredFile(m_server, "crypto", id));
            Assert.AreEqual(plain.Length, stored.Length);
            Assert.AreNotEqual(plain, Encoding.ASCII.GetString(stored));
            Assert.AreEqual(plain, Text(Send(m_server, "/cryptovault", "read", "crypto", id, key, hash: Hash.Sha1)));
            Assert.AreEqual(plain.Substring(13, 7), Text(Send(m_server, "/cryptovault", "readpart", "crypto", id, key + "&offset=13&size=7", hash: Hash.Sha1)));
        }

        [Test]
        public void TicketWithBadSignatureIsRefused()
        {
            string id = Guid.NewGuid().ToString();
            var response = Send(m_server, "/icevault", "create", "plain", id, body: "x", keyPair: SecurityUtils.RsaCreatePrivateKey(2048));
            Assert.AreEqual(HttpStatusCode.BadRequest, response.StatusCode);
            StringAssert.Contains("Invalid signature", Text(response));
            Assert.IsFalse(File.Exists(StoredFile(m_server, "plain", id)));
        }

        [Test]
        public void SecondServerFetchesContentFromFirstOnLocalMiss()
        {
            string id = Guid.NewGuid().ToString();
            Send(m_server, "/icevault", "create", "plain", id, body: "replicated content");
            using (var second = new VaultServerProcess("<vaults><vault name='plain' basePath='plain' publicKeyFile='public.xml'><distribution location='second'><replicationSource baseUrl='" + m_server.Url + "/icevault'/></distribution></vault></vaults>"))
            {
                var response = Send(second, "/icevault", "read", "plain", id);
                Assert.AreEqual("replicated content", Text(response));
                Assert.AreEqual("true", response.Headers.GetValues("ice_repl").Single());
                Assert.That(() => File.Exists(StoredFile(second, "plain", id)), Is.True.After(5000, 100));
            }
        }

        [Test]
        public void ReplicatedReadThatTheClientAbortsStoresNoTruncatedFile()
        {
            string id = Guid.NewGuid().ToString();
            const int size = 64 * 1024 * 1024;
            string source = StoredFile(m_server, "plain", id);
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllBytes(source, new byte[size]);
            using (var second = new VaultServerProcess("<vaults><vault name='plain' basePath='plain' publicKeyFile='public.xml'><distribution location='second'><replicationSource baseUrl='" + m_server.Url + "/icevault'/></distribution></vault></vaults>"))
            {
                string url = second.CommandUrl("/icevault", "read", "plain", id, VaultServerProcess.Ticket("plain", id, "r", Hash.Sha256));
                using (var response = VaultServerProcess.Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    Assert.AreEqual("true", response.Headers.GetValues("ice_repl").Single());
                    response.Content.ReadAsStreamAsync().GetAwaiter().GetResult().Read(new byte[1024], 0, 1024);
                }
                // the client has gone; the server ends the copy and moves or deletes its work file
                string stored = StoredFile(second, "plain", id);
                Assert.That(() => Directory.GetFiles(Path.GetDirectoryName(stored), "*.rep").Length, Is.Zero.After(20000, 100));
                Assert.IsFalse(File.Exists(stored) && new FileInfo(stored).Length != size, "a truncated copy is stored");
            }
        }
    }
}
#endif
