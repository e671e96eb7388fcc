using System.Diagnostics;
using System.IO;
using System.Net;
using NUnit.Framework;

namespace StudioSite.Tests
{
    /// <summary>Site A without the test's licence, as the README starts it: the repository refuses, and the site shows
    /// the refusal on its login page and in its services.</summary>
    [TestFixture]
    public class LicenceTests
    {
        private string _site;
        private Process _host;
        private string _baseUrl;

        [OneTimeSetUp]
        public void Start()
        {
            _site = StudioSite.CopySite(withTestLicence: false);
            _host = StudioSite.StartHost(_site, out _baseUrl);
        }

        [OneTimeTearDown]
        public void Stop()
        {
            _host.StandardInput.Close();
            if (!_host.WaitForExit(10000))
                _host.Kill();
            _host.Dispose();
            try { Directory.Delete(_site, true); } catch (IOException) { }
        }

        [Test]
        public void LoginIsRefusedForWantOfALicence()
        {
            var request = (HttpWebRequest)WebRequest.Create(_baseUrl + "api/login");
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 180000;
            byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"userName\":\"Administrator\",\"password\":\"" + StudioSite.AdminPassword + "\"}");
            using (var stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string json = reader.ReadToEnd();
                StringAssert.Contains("\"success\":false", json);
                // Code 1101: the licence file named in web.config cannot be read as a licence.
                StringAssert.Contains("\"platformErrorCode\":1101", json);
                StringAssert.Contains("\"ticket\":null", json);
            }
        }
    }
}
