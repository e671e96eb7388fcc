using System.Net;
using NUnit.Framework;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// imageitems.aspx shows an ActionBoxImageItem with the text "Tom &amp; &lt;Jerry&gt;".
    /// </summary>
    [TestFixture]
    public class ActionBoxImageItemTests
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
            // StartHost may have thrown before the host was set.
            if (_host != null) _host.Dispose();
        }

        [Test]
        public void TextIsWrittenEncoded()
        {
            using (var response = _host.Get("imageitems.aspx"))
            {
                string page = WebHostProcess.ReadBody(response);
                // The page is the failure message, so a server error page shows in the test
                // output.
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, page);
                StringAssert.Contains("Tom &amp; &lt;Jerry&gt;", page);
                // Makes sure the text is not also written raw next to its encoded form.
                StringAssert.DoesNotContain("<Jerry>", page);
            }
        }

        [Test]
        public void ShortcutWithoutNavigateUrlRenders()
        {
            using (var response = _host.Get("imageitems.aspx?shortcut=1"))
            {
                string page = WebHostProcess.ReadBody(response);
                Assert.AreEqual(HttpStatusCode.OK, response.StatusCode, page);
                StringAssert.Contains("Ctrl+K</span>", page);
            }
        }
    }
}
