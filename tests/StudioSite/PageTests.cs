/*
 * Tests drive the Studio pages as a browser would. Login posts the login form with a new
 * CookieContainer, and that container carries the session through every later Page and PostBack
 * call. Forms are posted back by scraping the page's inputs with regular expressions, mainly the
 * hidden fields such as view state and the clicked button. Several tests first create their data
 * in a repository transaction, then check both the returned HTML and the repository's state after
 * the post. SaveReversedOrder, List and Options serve the two ordering tests by reading a page's
 * first select list.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;

namespace StudioSite.Tests
{
    /// <summary>The Studio pages (073) of site A behind the Forms login of login.aspx.</summary>
    [TestFixture]
    public class PageTests
    {
        [Test]
        public void LoggedInUserSeesFoldersObjectTypesAndUsers()
        {
            // The landing page is the body returned by the login post.
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string landing);
            StringAssert.Contains("User: Administrator", landing);

            string folders = Page("folder_details.aspx?fid=" + StudioSite.Repository.RootFolder.Id, cookies);
            StringAssert.Contains("Chairs", folders);
            StringAssert.Contains(">Create folder</a>", Page("commander.aspx", cookies));
            string root = StudioSite.Repository.RootFolder.Id, chairs = StudioSite.ChairsFolderId;
            string commander = Page("commander.aspx?fid_left=" + root + "&fid_right=" + chairs, cookies);
            // The link's ampersand must be HTML-encoded exactly once: "&amp;" appears, and
            // "&amp;amp;" would show double encoding.
            StringAssert.Contains("href=\"commander.aspx?fid_left=" + root + "&amp;fid_right=" + chairs + "\"", commander);
            StringAssert.DoesNotContain("&amp;amp;", commander);

            string types = Page("package_details.aspx?pid=" + StudioSite.PackageId, cookies);
            StringAssert.Contains("Furniture.Chair", types);

            string users = Page("administration.aspx", cookies);
            StringAssert.Contains("jdoe", users);
            StringAssert.Contains("Jane Doe", users);
        }

        [Test]
        public void PackagesNumberRangesAndVaultsAreListedAndDeletedByTheirCheckboxes()
        {
            var repository = StudioSite.Repository;
            string[] ids = null;
            // Six objects in one transaction; ids holds them in pairs (package A, B; range A, B;
            // vault A, B), so indices 1, 3 and 5 are the B objects.
            repository.ExecuteTransaction(() => ids = new[] {
                repository.CreatePackage("ListPackageA", "A").Id, repository.CreatePackage("ListPackageB", "B").Id,
                repository.CreateNumberRange("ListRangeA", "A", "", 1, 100).Id, repository.CreateNumberRange("ListRangeB", "B", "", 1, 100).Id,
                repository.CreateVault("ListVaultA", "A", "", RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault).Id,
                repository.CreateVault("ListVaultB", "B", "", RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault).Id });
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string _);

            // Each page prefixes its delete checkboxes with its own name, followed by the object
            // id.
            ListsBothAndDeletesB("model.aspx", "ListPackage", "del_pck_" + ids[1], "htmlBtnDeletePackage", cookies);
            ListsBothAndDeletesB("administration.aspx?tab=nr", "ListRange", "delnr_" + ids[3], "htmlBtnDeleteNumberRange", cookies);
            ListsBothAndDeletesB("administration.aspx?tab=vlt", "ListVault", "delvault_" + ids[5], "htmlBtnDeleteVault", cookies);
        }

        // The page lists <name>A and <name>B; posted back with B's checkbox and the delete button, it lists A only.
        private static void ListsBothAndDeletesB(string url, string name, string checkbox, string button, CookieContainer cookies)
        {
            // Opens the page, checks both items and B's checkbox, then posts the page back with
            // B's checkbox and the delete button.
            string page = Page(url, cookies);
            StringAssert.Contains(name + "A", page);
            StringAssert.Contains(name + "B", page);
            StringAssert.Contains("name=\"" + checkbox + "\"", page);
            var body = new StringBuilder();
            // The pattern expects hidden inputs rendered with name, id and value in that order.
            // Values are HTML-decoded and then URL-encoded, so entities in view state reach the
            // server as the original characters.
            foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"(?<n>[^\"]+)\" id=\"[^\"]*\" value=\"(?<v>[^\"]*)\""))
                body.Append(HttpUtility.UrlEncode(hidden.Groups["n"].Value)).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(hidden.Groups["v"].Value))).Append('&');
            // The button is found by a name ending in the given id, since server controls carry
            // naming-container prefixes. With no match, an empty name and value are posted.
            Match submit = Regex.Match(page, "<input[^>]*name=\"(?<n>[^\"]*" + button + ")\"[^>]*>");
            string value = Regex.Match(submit.Value, "value=\"(?<v>[^\"]*)\"").Groups["v"].Value;
            // "on" is what a browser sends for a checked checkbox without a value attribute.
            body.Append(checkbox).Append("=on&").Append(HttpUtility.UrlEncode(submit.Groups["n"].Value)).Append('=').Append(HttpUtility.UrlEncode(value));
            var response = Http.Post(url, "application/x-www-form-urlencoded", body.ToString(), cookies: cookies);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            StringAssert.Contains(name + "A", response.Body);
            StringAssert.DoesNotContain(name + "B", response.Body);
        }

        [Test]
        public void ModelReportListsInstancesOfAbstractTypes()
        {
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string _);
            // The report tab of model.aspx is fetched with the administrator's session.
            string report = Page("model.aspx?tab=report", cookies);
            StringAssert.Contains("Instances of abstract Object Types", report);
            StringAssert.Contains("<th class='ice_datatable'>Object Type Display Name</th>", report);
        }

        [Test]
        public void WrongPasswordIsRefused()
        {
            CookieContainer cookies = Login("wrong", out string page);
            // A refused login still returns 200, with the login form rendered again.
            StringAssert.Contains("id=\"aspUserName\"", page);
            // Still not logged in: a page sends the browser back to the login.
            StringAssert.Contains("id=\"aspUserName\"", Page("administration.aspx", cookies));
        }

        [Test]
        public void AddAttrDefListsTheNewAttributeDefinition()
        {
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string _);
            string url = "objtype_details.aspx?otid=" + StudioSite.ChairTypeId;
            string form = Page(url, cookies);
            // Takes the first option of the attribute type list; its id is posted, and its display
            // name must then appear in the attribute list.
            Match type = Regex.Match(form, "<select name=\"AddAttrDefTypeId\">\\s*<option value=\"(?<id>[^\"]+)\">(?<name>[^<]+)</option>");
            Assert.IsTrue(type.Success, form);

            // The fields use the controls' short names; PostBack maps each one onto the server
            // input whose name ends in "$" plus that name.
            string page = PostBack(url, form, "Add Attr Def", cookies, "AddAttrDefName=SeatHeight&AddAttrDefDispName=Seat+height&AddAttrDefTypeId=" + HttpUtility.UrlEncode(type.Groups["id"].Value));
            StringAssert.Contains(">SeatHeight</a>", page);
            StringAssert.Contains(">" + type.Groups["name"].Value + "</a>", page);
        }

        [Test]
        public void PartyExportIsRefusedToAUserWithoutRights()
        {
            // Logs in as the second test user rather than the administrator.
            CookieContainer cookies = Login("Jdoe-Test-1", out string _, "jdoe");
            string url = "administration.aspx?tab=xml";
            string admin = StudioSite.Repository.GetUserByName("Administrator").Id;
            // Exporting the administrator's party must fail with status 500 and an error naming
            // the missing profile.
            StringAssert.Contains("E_AuthorizationMissingProfileName_3 System.Management", PostBack(url, Page(url, cookies), "Export", cookies, "exp_pty_" + admin + "=on", HttpStatusCode.InternalServerError));
        }

        [Test]
        public void PartyImportIsRefusedToAUserWithoutRights()
        {
            CookieContainer cookies = Login("Jdoe-Test-1", out string _, "jdoe");
            // The multipart body uses "b" as its boundary; every part opens with "--b" and a
            // form-data header.
            string form = Page("administration.aspx?tab=xml", cookies), part = "--b\r\nContent-Disposition: form-data; name=\"";
            var body = new StringBuilder();
            // Multipart parts carry raw text, so hidden values are only HTML-decoded, not
            // URL-encoded.
            foreach (Match hidden in Regex.Matches(form, "<input type=\"hidden\" name=\"(?<n>[^\"]+)\" id=\"[^\"]*\" value=\"(?<v>[^\"]*)\""))
                body.Append(part + hidden.Groups["n"].Value + "\"\r\n\r\n" + HttpUtility.HtmlDecode(hidden.Groups["v"].Value) + "\r\n");
            // The import button's part and the uploaded XML file's part follow; "--b--" closes the
            // body.
            body.Append(part + Regex.Match(form, "name=\"([^\"]*aspButtonImport)\"").Groups[1].Value + "\"\r\n\r\nImport\r\n");
            body.Append(part + Regex.Match(form, "name=\"([^\"]*aspFileUpload)\"").Groups[1].Value + "\"; filename=\"admin.xml\"\r\nContent-Type: text/xml\r\n\r\n"
                + "<D5><Administration><Group Name=\"XmlImportGroup\"><Description>x</Description></Group></Administration></D5>\r\n--b--\r\n");
            var response = Http.Post("administration.aspx?tab=xml", "multipart/form-data; boundary=b", body.ToString(), cookies: cookies);
            // The group named in the upload must not exist after the post.
            Assert.IsFalse(StudioSite.Repository.TryGetPartyByName("XmlImportGroup", out _));
            StringAssert.Contains("E_AuthorizationMissingProfileName_3 System.Management", response.Body);
        }

        [Test]
        public void SubtypeIsRefusedInAPackageTheUserCannotWrite()
        {
            var repository = StudioSite.Repository;
            string target = null;
            repository.ExecuteTransaction(() =>
            {
                // The new package depends on the furniture package. The user gets Write on
                // System.Development and on the furniture package but not on the new one, so
                // creating a subtype there must be refused.
                IPackage package = repository.CreatePackage("SubtypeTarget", "SubtypeTarget"), furniture = repository.GetPackageById(StudioSite.PackageId);
                package.AddDependency(furniture);
                target = package.Id;
                repository.AddAuthorization("System.Development", "jdoe", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);
                repository.AddAuthorization(furniture, "jdoe", RaltaDor.IceNet.Core.Database.AuthorizationLevel.Write);
            });
            CookieContainer cookies = Login("Jdoe-Test-1", out string _, "jdoe");
            string url = "objtype_details.aspx?otid=" + StudioSite.ChairTypeId;
            // The refusal comes back as status 500 with an error naming the target package.
            StringAssert.Contains("E_AuthorizationMissingPackageName_3 SubtypeTarget", PostBack(url, Page(url, cookies), "Create subtype", cookies, "CreateSubtypeName=Furniture.Stool&CreateSubtypeDispName=Stool&CreateSubtypePackId=" + HttpUtility.UrlEncode(target), HttpStatusCode.InternalServerError));
            // No subtype may have been created despite the refused post.
            Assert.IsFalse(repository.TryGetObjTypeByName("Furniture.Stool", out _));
        }

        [Test]
        public void OrderEnumsPageSavesTheOrderOfItsList()
        {
            var repository = StudioSite.Repository;
            string id = null;
            repository.ExecuteTransaction(() =>
            {
                // The enum values are added in the order Red, Green, Blue, and the page lists them
                // as "enum_" plus the value.
                IAttrType colour = repository.CreateAttrType("Furniture.Colour", "Colour", "", AttrValueType.Enum, "", "", repository.GetPackageById(StudioSite.PackageId));
                foreach (string value in new[] { "Red", "Green", "Blue" })
                    colour.AddEnumValue(value);
                id = colour.Id;
            });
            // Saving the reversed list must give Blue, Green, Red when the page is read again.
            CollectionAssert.AreEqual(new[] { "enum_Blue", "enum_Green", "enum_Red" }, SaveReversedOrder("attrtype_orderenums.aspx?atid=" + id));
        }

        [Test]
        public void FolderPageSavesTheOrderOfItsSubfolderList()
        {
            var repository = StudioSite.Repository;
            string parent = null;
            string[] ids = null;
            repository.ExecuteTransaction(() =>
            {
                IFolder shelves = repository.RootFolder.CreateChild("Shelves", "");
                parent = shelves.Id;
                // ToArray runs the Select at once, so the three subfolders are created inside the
                // transaction; their option values are "subf_" plus the folder id.
                ids = new[] { "Top", "Middle", "Bottom" }.Select(name => "subf_" + shelves.CreateChild(name, "").Id).ToArray();
            });
            // Expects the subfolders read back as Bottom, Middle, Top.
            CollectionAssert.AreEqual(ids.Reverse(), SaveReversedOrder("folder_details.aspx?fid=" + parent + "&tab=sub&sub_order=true"));
        }

        [Test]
        public void CustomVaultSaveKeepsTheParametersBeyondItsTwelveSlots()
        {
            var repository = StudioSite.Repository;
            RaltaDor.IceNet.Core.Database.IVault vault = null;
            repository.ExecuteTransaction(() =>
            {
                vault = repository.CreateVault("CustomParamsVault", "Custom", "", RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault);
                vault.SetParameter("ProtocolFactory", "Test.CustomVaultProtocolFactory,Test");
                // The "00" format pads the number: 1 gives P01 and 13 gives P13, so the vault
                // holds 14 parameters including ProtocolFactory.
                for (int i = 1; i <= 13; i++)
                    vault.SetParameter("P" + i.ToString("00"), "v" + i);
            });
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string _);
            string url = "vault_details.aspx?vid=" + vault.Id, form = Page(url, cookies);
            // P12 must appear in the form before the save.
            StringAssert.Contains("value=\"P12\"", form);
            // The form as a browser posts it on Save: its hidden and text fields, the checked radio button, the button.
            var body = new StringBuilder();
            foreach (Match input in Regex.Matches(form, "<input[^>]*>"))
            {
                // Each input's type and HTML-decoded value are read from its attributes; an input
                // without a value attribute gets an empty value.
                string type = Regex.Match(input.Value, "type=\"([^\"]+)\"").Groups[1].Value, value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                // && binds tighter than ||, so this keeps hidden and text inputs, a radio button
                // only when it is checked, and a submit button only when its value is Save.
                if (type == "hidden" || type == "text" || type == "radio" && input.Value.Contains("checked") || type == "submit" && value == "Save")
                    body.Append(HttpUtility.UrlEncode(Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value)).Append('=').Append(HttpUtility.UrlEncode(value)).Append('&');
            }
            var response = Http.Post(url, "application/x-www-form-urlencoded", body.ToString(), cookies: cookies);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            // AreEquivalent ignores order; the save must leave all 14 names, including P13.
            CollectionAssert.AreEquivalent(new[] { "ProtocolFactory", "P01", "P02", "P03", "P04", "P05", "P06", "P07", "P08", "P09", "P10", "P11", "P12", "P13" },
                vault.GetParameters().Select(p => p.Name));
        }

        // The ordering page's list (its first) posted back reversed as doSubmit posts it (every option's value in list
        // order, as a multiple select sends them); gives the list as the page then shows it.
        private static string[] SaveReversedOrder(string url)
        {
            // Logs in on its own, so callers need no session.
            CookieContainer cookies = Login(StudioSite.AdminPassword, out string _);
            string form = Page(url, cookies);
            // The select's name is URL-encoded once and repeated for every value, as a multiple
            // select posts it.
            string select = HttpUtility.UrlEncode(List(form).Groups["n"].Value);
            // With options v1, v2, v3 the fields become "name=v3&name=v2&name=v1".
            PostBack(url, form, "Save order", cookies, string.Join("&", Options(form).Reverse().Select(value => select + "=" + HttpUtility.UrlEncode(value))));
            // The page is read again so the result shows the order that was saved.
            return Options(Page(url, cookies));
        }

        private static Match List(string page)
        {
            // Matches the page's first select only: Singleline lets . cross line breaks, and the
            // lazy .*? stops at the first </select>.
            return Regex.Match(page, "<select name=\"(?<n>[^\"]+)\"[^>]*>(?<o>.*?)</select>", RegexOptions.Singleline);
        }

        private static string[] Options(string page)
        {
            // Option values are HTML-decoded, so they compare equal to the values that were
            // created.
            return Regex.Matches(List(page).Groups["o"].Value, "value=\"([^\"]*)\"").Cast<Match>().Select(option => HttpUtility.HtmlDecode(option.Groups[1].Value)).ToArray();
        }

        /// <summary>
        /// Gets the login form for its hidden fields and the session cookie, then posts them with
        /// the user name, password and login button. Internal, so other fixtures can log in the
        /// same way.
        /// </summary>
        internal static CookieContainer Login(string password, out string page, string user = "Administrator")
        {
            var cookies = new CookieContainer();
            var form = Http.Get("login.aspx", cookies);
            Assert.AreEqual(HttpStatusCode.OK, form.Status, form.Body);
            var body = new StringBuilder();
            foreach (Match hidden in Regex.Matches(form.Body, "<input type=\"hidden\" name=\"(?<n>[^\"]+)\" id=\"[^\"]*\" value=\"(?<v>[^\"]*)\""))
                body.Append(HttpUtility.UrlEncode(hidden.Groups["n"].Value)).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(hidden.Groups["v"].Value))).Append('&');
            // The password is URL-encoded; the user name is appended as it is.
            body.Append("aspUserName=" + user + "&aspPassword=").Append(HttpUtility.UrlEncode(password)).Append("&aspLogin=Login");
            var response = Http.Post("login.aspx", "application/x-www-form-urlencoded", body.ToString(), cookies: cookies);
            // Status 200 is expected whether or not the login succeeds; the result shows in the
            // page and the cookies.
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            page = response.Body;
            return cookies;
        }

        /// <summary>Posts a page's form back with its hidden fields, the named button and the given fields (as they
        /// are, and for the page's server inputs whose name ends in theirs).</summary>
        private static string PostBack(string url, string form, string button, CookieContainer cookies, string fields, HttpStatusCode status = HttpStatusCode.OK)
        {
            // Only input elements are scanned; select and textarea values reach the server through
            // the plain fields appended at the end.
            var body = new StringBuilder();
            foreach (Match input in Regex.Matches(form, "<input[^>]*>"))
            {
                string name = Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value;
                string value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                // Hidden inputs are always posted, and so is the input whose value equals the
                // button text, which stands for the clicked button.
                if (input.Value.Contains("type=\"hidden\"") || value == button)
                    body.Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value)).Append('&');
                // Fields are matched by the name after the last "$": with
                // "AddAttrDefName=SeatHeight" and an input "ctl00$Main$AddAttrDefName", the body
                // gets "ctl00%24Main%24AddAttrDefName=SeatHeight". The value is appended
                // unchanged, so callers must URL-encode it themselves.
                foreach (string field in fields.Split('&'))
                    if (name.EndsWith("$" + field.Split('=')[0]))
                        body.Append(HttpUtility.UrlEncode(name)).Append('=').Append(field.Split('=')[1]).Append('&');
            }
            // The fields are also posted under their own names, for elements that are not inputs
            // or carry no prefix.
            body.Append(fields);
            var response = Http.Post(url, "application/x-www-form-urlencoded", body.ToString(), cookies: cookies);
            // The expected status defaults to 200; refusal tests pass 500.
            Assert.AreEqual(status, response.Status, response.Body);
            return response.Body;
        }

        private static string Page(string url, CookieContainer cookies)
        {
            // Gets the page with the session cookies and requires status 200.
            var response = Http.Get(url, cookies);
            Assert.AreEqual(HttpStatusCode.OK, response.Status, response.Body);
            return response.Body;
        }
    }
}
