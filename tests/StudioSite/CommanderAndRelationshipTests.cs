using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;

namespace StudioSite.Tests
{
    /// <summary>The commander's delete over both lists and a relationship's date attribute saved from its page.</summary>
    [TestFixture]
    public class CommanderAndRelationshipTests
    {
        [Test]
        public void CommanderDeletesTheCheckedItemsOfBothLists()
        {
            var repository = StudioSite.Repository;
            string left = null, right = null, folder = null, stool = null;
            // The ids are copied out of the transaction for use in the page URLs.
            repository.ExecuteTransaction(() =>
            {
                IFolder attic = repository.RootFolder.CreateChild("Attic", "");
                left = attic.Id;
                folder = attic.CreateChild("Boxes", "").Id;
                IFolder cellar = repository.RootFolder.CreateChild("Cellar", "");
                right = cellar.Id;
                stool = repository.GetObjTypeById(StudioSite.ChairTypeId).CreateObject(cellar, "Old stool", "").Id;
            });
            CookieContainer cookies = PageTests.Login(StudioSite.AdminPassword, out string _);
            string url = "commander.aspx?fid_left=" + left + "&fid_right=" + right;
            // The checkbox values are the ids prefixed "f" for folders and "o" for objects, and
            // Post sends them as checked.
            string page = Post(url, Get(url, cookies), "Delete", cookies, "f" + folder, "o" + stool);

            // The commander is fetched again after the post, and the post's page is the failure
            // message.
            StringAssert.DoesNotContain("Old stool", Get(url, cookies), page);
        }

        [Test]
        public void TextThatIsNoDateIsRefusedWhenRelationshipAttributesAreSaved()
        {
            var repository = StudioSite.Repository;
            string rel = null;
            repository.ExecuteTransaction(() =>
            {
                IPackage package = repository.GetPackageById(StudioSite.PackageId);
                IObjType chair = repository.GetObjTypeById(StudioSite.ChairTypeId);
                IRelType pairs = repository.CreateRelType("Furniture.Pairs", "Pairs", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
                pairs.AddObjType(chair, Direction.From);
                pairs.AddObjType(chair, Direction.To);
                pairs.CreateAttrDef("PairedOn", "Paired on", "", repository.CreateAttrType("Furniture.Date", "Date", "", AttrValueType.DateTime, "", "", package));
                IFolder hall = repository.RootFolder.CreateChild("Hall", "");
                rel = pairs.CreateRelationship(chair.CreateObject(hall, "Left chair", ""), chair.CreateObject(hall, "Right chair", "")).Id;
            });
            CookieContainer cookies = PageTests.Login(StudioSite.AdminPassword, out string _);
            string url = "relationship_details.aspx?rid=" + HttpUtility.UrlEncode(rel);
            string form = Get(url, cookies);
            // The first text input's name is taken as the date box, so the page must show no other
            // text input before it.
            string box = Regex.Match(form, "<input type=\"text\"[^>]* name=\"([^\"]+)\"").Groups[1].Value;

            // "abc" is not a date, so the page refuses the save.
            StringAssert.Contains("Invalid attribute value.", Post(url, form, "Save attributes", cookies, box + "=abc"));
        }

        // Posts the page's form back with its hidden fields, the named button and the given fields (a bare value is
        // the checkbox that carries it, sent as checked).
        private static string Post(string url, string form, string button, CookieContainer cookies, params string[] fields)
        {
            var body = new StringBuilder();
            // Hidden inputs are always sent so the page gets its own postback state back. Of the
            // other inputs, only the clicked button and the named checkboxes are sent.
            foreach (Match input in Regex.Matches(form, "<input[^>]*>"))
            {
                string name = Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value;
                // Values are HTML-decoded because the page writes them encoded, then URL-encoded
                // afresh for the body.
                string value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                if (input.Value.Contains("type=\"hidden\"") || value == button || System.Array.IndexOf(fields, value) >= 0)
                    body.Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value)).Append('&');
            }
            // name=value entries are appended as given, after the page's own fields.
            foreach (string field in fields)
                if (field.Contains("="))
                    body.Append(HttpUtility.UrlEncode(field.Split('=')[0])).Append('=').Append(HttpUtility.UrlEncode(field.Split('=')[1])).Append('&');
            var response = Http.Post(url, "application/x-www-form-urlencoded", body.ToString(), cookies: cookies);
            // Any status other than OK fails the test and shows the response body.
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            return response.Body;
        }

        private static string Get(string url, CookieContainer cookies)
        {
            var response = Http.Get(url, cookies);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            return response.Body;
        }
    }
}
