using System.Net;
using NUnit.Framework;

namespace StudioSite.Tests
{
    /// <summary>The Studio REST API (071) web-hosted in site A.</summary>
    [TestFixture]
    public class RestTests
    {
        [Test]
        public void VersionNamesTheStudioService()
        {
            var response = Http.Get("api/version");
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            StringAssert.Contains("\"service\":\"RaltaDor.IceNet.Studio\"", response.Body);
            StringAssert.Contains("\"version\":\"8.2.0.0\"", response.Body);
        }
    }
}
