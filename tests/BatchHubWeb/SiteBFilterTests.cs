using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace BatchHubWeb.Tests
{
    public partial class BatchHubSitesTests
    {
        [Test]
        public void TheJobsTabKeepsItsStatusFilterOnAPostback()
        {
            // One inactive job and one waiting job. The "inactive" filter must show only the
            // first.
            Icebatch("job", "create", "/q:Test.Ui", "/d:filter-inactive-job", "/ds");
            Icebatch("job", "create", "/q:Test.Ui", "/d:filter-waiting-job");
            // The UI site starts on first use and is shared with the other UI tests.
            ui = ui ?? SiteHost.Start("063_RaltaDorIceNetDomainBatchHubWebU/site", "icenet_batchhubwebtest");
            var cookies = new CookieContainer();
            string page = Request(ui.BaseUrl + "queue.aspx?name=Test.Ui&tab=jobs&filter=inactive", cookies, null, out string url);
            // Both passes check that the filter survives the login redirect and the jobs page's
            // own postback.
            for (int i = 0; i < 2; i++)
            {
                // First the login form, then the filtered jobs page, each posted back with its view state.
                var form = Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\"")
                    .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                if (i == 0)
                {
                    form["UserName"] = "Administrator";
                    form["Password"] = Password;
                    form["Submit1"] = "Login";
                }
                page = Request(url, cookies, form, out url);
                StringAssert.Contains("filter=inactive", url, page);
                StringAssert.Contains("filter-inactive-job", page);
                StringAssert.DoesNotContain("filter-waiting-job", page);
            }
        }
    }
}
