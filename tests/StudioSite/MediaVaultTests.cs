/*
 * Checks that the media site serves a vault file only for a URL that MediaVaultUtils has signed.
 * One-time setup makes an RSA key pair and writes the public key into a copy of the media site
 * before starting it. It then creates a "Media" vault holding the site's URL and the private key,
 * records a five-byte content item and writes the matching file. Finally it asks MediaVaultUtils
 * for a signed URL, which all three tests share. The tests fetch that URL as it is, with an
 * altered signature, and without its query but with the ticket sent as a cookie.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.MediaVault;
using RaltaDor.IceNet.Sdk.Utils;

namespace StudioSite.Tests
{
    /// <summary>
    /// The media vault (site E, 067's mediasite folder) on the WebHost stand-in: a file of the vault "media" served for
    /// the ticket that 059's MediaVaultUtils signs with the vault's private key (its PrivateKey parameter), checked by
    /// 067's MediaAuthorizationModule with the public key that media.config names; the key pair is the test's own.
    /// </summary>
    [TestFixture]
    public class MediaVaultTests
    {
        /// <summary>
        /// Copied site folder, deleted in Stop.
        /// </summary>
        private string _site;
        /// <summary>
        /// Running host process; stays null if setup fails before StartHost returns.
        /// </summary>
        private Process _host;
        /// <summary>
        /// Signed URL shared by every test; it is valid for five minutes from setup.
        /// </summary>
        private string _mediaUrl;

        [OneTimeSetUp]
        public void Start()
        {
            // ToXmlString(false) exports only the public parameters; ToXmlString(true) also
            // exports the private ones.
            string publicKey, privateKey;
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                publicKey = rsa.ToXmlString(false);
                privateKey = rsa.ToXmlString(true);
            }
            _site = StudioSite.CopySite("mediasite", null, new[] { "RaltaDor.IceNet.Domain.Web.dll" }, false);
            File.WriteAllText(Path.Combine(_site, "media.rsapub"), publicKey);
            // StartHost also returns the site's base URL, which becomes the vault's MediaVaultUrl.
            _host = StudioSite.StartHost(_site, out string baseUrl);

            // The vault "Media" of the repository, with the media vault's URL and its private key, and the content
            // whose file the media vault holds.
            var repository = StudioSite.Repository;
            // The same uuid names the repository's content record and the file on disk.
            string uuid = Guid.NewGuid().ToString();
            repository.ExecuteTransaction(() =>
            {
                IVault vault = repository.CreateVault("Media", "Media", "", VaultType.DatabaseVault);
                // The trailing slash is dropped from the URL stored in the vault.
                vault.SetParameter("MediaVaultUrl", baseUrl.TrimEnd('/'));
                vault.SetParameter("PrivateKey", privateKey);
                // The length 5 matches the five characters of "movie" written below.
                repository.Database.FileContentCreate(vault.Id, uuid, 5, "", "", out string _);
                ConfigUtils.UpdatedConfig(repository);
            });
            // The file goes two folders deep, named by the uuid's first two and first four
            // characters: a uuid starting "3f2a9c" is stored at media/3f/3f2a/<uuid>.
            string folder = Path.Combine(_site, "media", uuid.Substring(0, 2), uuid.Substring(0, 4));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, uuid), "movie");

            // The ticket expires five minutes after this call, so the tests must run within that
            // window.
            _mediaUrl = MediaVaultUtils.GetMediaUrl(repository, uuid, TimeSpan.FromMinutes(5));
        }

        [OneTimeTearDown]
        public void Stop()
        {
            // Closing standard input comes first; the host is killed only if it has not exited
            // within 10 seconds.
            if (_host != null)
            {
                _host.StandardInput.Close();
                if (!_host.WaitForExit(10000))
                    _host.Kill();
                _host.Dispose();
            }
            // IOException is ignored, so a file still locked in the site folder does not fail the
            // teardown.
            try { Directory.Delete(_site, true); } catch (IOException) { }
        }

        [Test]
        public void FileIsServedForTheSignedTicket()
        {
            var response = Get(_mediaUrl);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            Assert.AreEqual("movie", response.Body);
        }

        /// <summary>
        /// The last four characters are replaced by "0000", or by "1111" when they already are
        /// "0000", so the URL always changes.
        /// </summary>
        [Test]
        public void AlteredTicketIsRefused()
        {
            // The same expiry with another signature.
            string url = _mediaUrl.Substring(0, _mediaUrl.Length - 4) + (_mediaUrl.EndsWith("0000") ? "1111" : "0000");
            var response = Get(url);
            Assert.AreEqual(HttpStatusCode.Forbidden, response.Status, response.Body);
            StringAssert.DoesNotContain("movie", response.Body);
        }

        [Test]
        public void TicketInACookieDoesNotOpenTheUrlWithoutTicket()
        {
            // The ticket is the text after "?t="; the URL before it is the bare file address.
            int query = _mediaUrl.IndexOf("?t=");
            string url = _mediaUrl.Substring(0, query);
            // The ticket sent as a cookie to the bare URL is accepted. The next request is built
            // fresh with no cookie container, so it carries no cookie at all and must get
            // BadRequest.
            Assert.AreEqual(HttpStatusCode.OK, Get(url, "t=" + _mediaUrl.Substring(query + 3)).Status);
            var response = Get(url);
            Assert.AreEqual(HttpStatusCode.BadRequest, response.Status, response.Body);
            StringAssert.DoesNotContain("movie", response.Body);
        }

        /// <summary>
        /// Returns the status and body for any HTTP status, so tests can assert on 403 and 400.
        /// Error statuses raise a WebException that carries the response, and that response is read
        /// instead. A failure with no response, such as a timeout, still throws.
        /// </summary>
        private static Http.Response Get(string url, string cookie = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 180000;
            if (cookie != null)
                request.Headers.Add(HttpRequestHeader.Cookie, cookie);
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
            // Disposing the response releases its connection after the body is read.
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return new Http.Response { Status = response.StatusCode, Body = reader.ReadToEnd() };
        }
    }
}
