using System.Net;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// The WebHost stand-in runs the test site: its Global derives from IceNetHttpApplication and routes a Web API
    /// controller, a page shows an ActionBox of the web base, web.config maps
    /// style/icenetcss.ashx to the web base's StylesheetHttpHandler and sets the colour and font of the "web" section.
    /// </summary>
    [TestFixture]
    public class WebHostTests
    {
        private WebHostProcess _host;

        [OneTimeSetUp]
        public void StartHost()
        {
            _host = WebHostProcess.Start();
        }

        [OneTimeTearDown]
        public void StopHost()
        {
            if (_host != null) _host.Dispose();
        }

        [Test]
        public void ServesStaticFile()
        {
            using (var response = _host.Get("hello.txt"))
            {
                string body = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, body);
                StringAssert.Contains("Hello from the ice.NET test site.", body);
            }
        }

        [Test]
        public void PageWithActionBoxServesTheBulletItNames()
        {
            string page;
            using (var response = _host.Get("actions.aspx"))
            {
                page = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, page);
            }
            StringAssert.Contains("Open the help", page);
            StringAssert.Contains("class=\"ice_separator\"", page);

            // The items' bullet is an embedded web resource of the web base, served through WebResource.axd.
            Match bullet = Regex.Match(page, @"url\((?<url>/WebResource\.axd\?[^)]+)\)");
            Assert.IsTrue(bullet.Success, page);
            using (var response = _host.Get(WebUtility.HtmlDecode(bullet.Groups["url"].Value).TrimStart('/')))
            {
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode);
                Assert.AreEqual("image/gif", response.ContentType);
            }
        }

        [Test]
        public void WebApiRouteReturnsTheResultEnvelope()
        {
            using (var response = _host.Get("api/result/passed"))
            {
                string body = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, body);
                StringAssert.StartsWith("application/json", response.ContentType);
                StringAssert.Contains("\"success\":true", body);
                StringAssert.Contains("\"errorCategory\":\"None\"", body);
            }
        }

        [Test]
        public void AnonymousRequestGetsNoUserFromTheIntegratedAuthentication()
        {
            using (var response = _host.Get("api/result/user"))
                Assert.AreEqual("\"\"", WebHostProcess.ReadBody(response));
        }

        [Test]
        public void StylesheetHandlerServesOneStylesheetPerColour()
        {
            string blue, red;
            using (var response = _host.Get("style/icenetcss.ashx?c=%232266aa"))
            {
                blue = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, blue);
                StringAssert.StartsWith("text/css", response.ContentType);
            }
            using (var response = _host.Get("style/icenetcss.ashx?c=%23aa3300"))
            {
                red = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, red);
            }

            // Each sheet has its own colour, and both the font and size of the web section (10 + 3 = 13pt titles).
            StringAssert.Contains("color: #2266aa", blue);
            StringAssert.DoesNotContain("#aa3300", blue);
            StringAssert.Contains("color: #aa3300", red);
            StringAssert.DoesNotContain("#2266aa", red);
            foreach (string css in new[] { blue, red })
            {
                StringAssert.Contains("font-family: Verdana", css);
                StringAssert.Contains("font-size: 13pt", css);
                StringAssert.DoesNotContain("[maincolor1]", css);
            }
        }
    }
}
