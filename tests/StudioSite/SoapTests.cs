using System.Net;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace StudioSite.Tests
{
    /// <summary>The Studio SOAP service (072, StudioServiceWebService.asmx) of site A, SOAP 1.1 in the namespace of
    /// 041's proxy.</summary>
    [TestFixture]
    public class SoapTests
    {
        /// <summary>
        /// This must equal the service's namespace. It is both the default namespace of the call's
        /// element and the prefix of every SOAPAction, e.g. Ns + "/Login".
        /// </summary>
        private const string Ns = "http://ice.raltador.de/studio/7.2";

        [Test]
        public void TicketOfTheLoginCreatesAndListsObjects()
        {
            // Parameters are spliced in as raw XML, so the password must hold no '<' or '&'.
            var login = Call("Login", "<User>Administrator</User><Password>" + StudioSite.AdminPassword + "</Password>");
            StringAssert.Contains("<Success>true</Success>", login);
            string ticket = Regex.Match(login, "<AuthTicket>(?<t>[^<]+)</AuthTicket>").Groups["t"].Value;
            Assert.IsNotEmpty(ticket);

            var created = Call("ObjectCreate", "<AuthTicket>" + ticket + "</AuthTicket><FolderId>" + StudioSite.ChairsFolderId + "</FolderId>"
                + "<Name>Green chair</Name><Description /><ObjTypeId>" + StudioSite.ChairTypeId + "</ObjTypeId>");
            StringAssert.Contains("<Success>true</Success>", created);
            StringAssert.Contains("<Name>Green chair</Name>", created);

            var listed = Call("FolderGetObjects", "<AuthTicket>" + ticket + "</AuthTicket><Id>" + StudioSite.ChairsFolderId + "</Id>");
            StringAssert.Contains("<Success>true</Success>", listed);
            StringAssert.Contains("<Name>Red chair</Name>", listed);
            StringAssert.Contains("<Name>Green chair</Name>", listed);
        }

        [Test]
        public void WrongPasswordIsRefused()
        {
            var login = Call("Login", "<User>Administrator</User><Password>wrong</Password>");
            StringAssert.Contains("<Success>false</Success>", login);
            StringAssert.Contains("NotAuthenticated", login);
            // An AuthTicket element that is empty or absent passes. Only one holding text fails.
            StringAssert.DoesNotMatch("<AuthTicket>[^<]+</AuthTicket>", login);
        }

        private static string Call(string method, string parameters)
        {
            // The method element declares Ns as its default namespace. Its unprefixed parameter
            // elements inherit it, as the service expects.
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + method + " xmlns=\"" + Ns + "\">" + parameters + "</" + method + ">"
                + "</soap:Body></soap:Envelope>";
            // text/xml with UTF-8 is the SOAP 1.1 content type, matching the UTF-8 bytes Http.Post
            // sends.
            var response = Http.Post("StudioServiceWebService.asmx", "text/xml; charset=utf-8", envelope, soapAction: Ns + "/" + method);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            return response.Body;
        }
    }
}
