using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace BatchHubWeb.Tests
{
    public partial class BatchHubSitesTests
    {
        SiteHost ui;

        [Test]
        public void AnAdministratorLogsInToTheUiSiteAndSeesTheQueuesJob()
        {
            string job = Regex.Match(Icebatch("job", "create", "/q:Test.Ui", "/d:shown on the jobs page"), @"job \[([^\]]+)\]").Groups[1].Value;
            Assert.IsNotEmpty(job);
            ui = ui ?? SiteHost.Start("063_RaltaDorIceNetDomainBatchHubWebU/site", "icenet_batchhubwebtest");
            var cookies = new CookieContainer();
            string jobsPage = ui.BaseUrl + "queue.aspx?name=Test.Ui&tab=jobs";

            // Without a login the jobs page leads to the login page.
            string login = Request(jobsPage, cookies, null, out string url);
            StringAssert.Contains("login.aspx", url);

            // The login form posts back with its view state; the site sets the Forms cookie and returns to the jobs page.
            var form = Regex.Matches(login, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            form["UserName"] = "Administrator";
            form["Password"] = Password;
            form["Submit1"] = "Login";
            string page = Request(url, cookies, form, out url);
            StringAssert.Contains("queue.aspx", url, page);
            StringAssert.Contains("Test.Ui", page);
            StringAssert.Contains(job, page);
        }

        static string Request(string url, CookieContainer cookies, Dictionary<string, string> form, out string finalUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = cookies;
            request.Timeout = 120000;
            if (form != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(string.Join("&", form.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    finalUrl = response.ResponseUri.ToString();
                    return reader.ReadToEnd();
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    Assert.Fail(url + ": " + ((HttpWebResponse)ex.Response).StatusCode + "\n" + reader.ReadToEnd());
                throw;
            }
        }
    }
}
