using System.Net;
using NUnit.Framework;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// The WebHost stand-in runs the test site: its Global derives from IceNetHttpApplication, web.config maps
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
