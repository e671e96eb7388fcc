using System.Net;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace StudioSite.Tests
{
    /// <summary>The Studio REST API (071) web-hosted in site A, as the desktop client's REST connection calls it.</summary>
    [TestFixture]
    public class RestTests
    {
        [Test]
        public void VersionNamesTheStudioService()
        {
            var response = Http.Get("api/version");
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            StringAssert.Contains("\"service\":\"RaltaDor.IceNet.Studio\"", response.Body);
            // Pins the exact service name and version the site reports.
            StringAssert.Contains("\"version\":\"8.2.0.0\"", response.Body);
        }

        [Test]
        public void TicketOfTheLoginCreatesAndListsObjects()
        {
            string ticket = Login(StudioSite.AdminPassword);
            Assert.IsNotNull(ticket);

            // The JSON is built by concatenation, so ids and names must hold no quotes or
            // backslashes.
            var created = Call("api/objectCreate", "{\"folderId\":\"" + StudioSite.ChairsFolderId + "\",\"name\":\"Blue chair\",\"description\":\"\",\"objTypeId\":\"" + StudioSite.ChairTypeId + "\"}", ticket);
            StringAssert.Contains("\"success\":true", created.Body);
            StringAssert.Contains("\"name\":\"Blue chair\"", created.Body);

            var listed = Call("api/folderGetObjects", "{\"id\":\"" + StudioSite.ChairsFolderId + "\"}", ticket);
            StringAssert.Contains("\"success\":true", listed.Body);
            StringAssert.Contains("\"name\":\"Red chair\"", listed.Body);
            StringAssert.Contains("\"name\":\"Blue chair\"", listed.Body);
        }

        [Test]
        public void WrongPasswordIsRefused()
        {
            var response = Http.Post("api/login", "application/json", "{\"userName\":\"Administrator\",\"password\":\"wrong\"}");
            StringAssert.Contains("\"success\":false", response.Body);
            StringAssert.Contains("\"errorCategory\":\"NotAuthenticated\"", response.Body);
            // A refused login still answers with a body: success false, the NotAuthenticated
            // category and a null ticket.
            StringAssert.Contains("\"ticket\":null", response.Body);
        }

        [Test]
        public void CallWithoutTicketIsRefused()
        {
            // No Authorization header is sent, so the call carries no ticket at all.
            var response = Http.Post("api/folderGetObjects", "application/json", "{\"id\":\"" + StudioSite.ChairsFolderId + "\"}");
            StringAssert.Contains("\"success\":false", response.Body);
            StringAssert.DoesNotContain("Red chair", response.Body);
        }

        internal static string Login(string password)
        {
            // The password is put into the JSON unescaped. It must contain no quote or backslash.
            var response = Http.Post("api/login", "application/json", "{\"userName\":\"Administrator\",\"password\":\"" + password + "\"}");
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            StringAssert.Contains("\"success\":true", response.Body);
            return Regex.Match(response.Body, "\"ticket\":\"(?<t>[^\"]+)\"").Groups["t"].Value;
        }

        private static Http.Response Call(string route, string json, string ticket)
        {
            // The ticket goes in the Authorization header under the "ice" scheme, e.g. "ice "
            // followed by the ticket.
            var response = Http.Post(route, "application/json", json, "ice " + ticket);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            return response;
        }
    }
}
