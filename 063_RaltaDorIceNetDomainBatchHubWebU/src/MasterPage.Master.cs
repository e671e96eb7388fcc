/*
 * Builds the shared page frame for the batch web UI. During Init it registers the jQuery scripts,
 * sets up the header banner and navigation links, adds five tabs, and highlights the tab whose
 * page group matches the requested file name. During Load it writes the service assembly's version
 * into the footer.
 */
using System;
using RaltaDor.IceNet.Web.UI;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

  [IceNetPage(EnableStylesheet = true,
              StylesheetColor = IceNetStylesheetColor.Orange)]
  public partial class MasterPage : IceNetWebMasterPage {

    /// <summary>
    /// Runs at Init, so the header's links and tabs exist before any content page renders.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e) {
      // Register javascript
      RegisterJQueryScript();
      RegisterJQueryUiScript();

      // Set header
      pageHeader.BackImageUrl = "~/images/banner_long.png";
      pageHeader.LogoUrl = "~/images/banner_right.png";
      pageHeader.HeaderHeight = Unit.Pixel(90);

      // Add buttons to navigation bar (in any case help section)
      if (System.Web.Security.FormsAuthentication.IsEnabled && !string.IsNullOrEmpty(IceNetUserName)) {
        // The logout link goes to the home page with a bare logout query key, and it is added only
        // under forms authentication when a user name is present.
        ImageLinkBarItem item = new ImageLinkBarItem(RaltaDor.IceNet.Web.WebTexts.Logout, "~/images/logout.gif", "~/default.aspx?logout");
        pageHeader.NavigationItems.Add(item);
      }
      ImageLinkBarItem infoItem = new ImageLinkBarItem(RaltaDor.IceNet.Web.WebTexts.Info, "~/images/help.gif", "~/info/info.aspx");
      // Opens the info page in a new browser window or tab.
      infoItem.Target = "_blank";
      pageHeader.NavigationItems.Add(infoItem);

      // Add tabs to navigation bar
      foreach (var page in new[] { 
        new { DisplayName = "Home", Url = "~/default.aspx" }, 
        new { DisplayName = "Queues", Url = "~/queues.aspx" }, 
        new { DisplayName = "Workers", Url = "~/workers.aspx" },
        new { DisplayName = "Configuration", Url = "~/config.aspx" },
        new { DisplayName = "Administration", Url = "~/admin.aspx" }}) {
        // The order of this list sets the tab indexes that the selection table below uses: 0 Home,
        // 1 Queues, 2 Workers, 3 Configuration, 4 Administration.
        pageHeader.TabItems.Add(page.DisplayName, page.Url);
      }

      // Search an appropriate tab to be selected
      var sp = new[] {
        new { Idx = 0, Filename = "default.aspx" }, 
        new { Idx = 1, Filename = "queues.aspx" },
        new { Idx = 1, Filename = "queue.aspx" },
        new { Idx = 1, Filename = "job.aspx" },
        new { Idx = 2, Filename = "workers.aspx" },
        new { Idx = 2, Filename = "worker.aspx" },
        new { Idx = 3, Filename = "config.aspx" },
        new { Idx = 3, Filename = "config_queue.aspx" },
        new { Idx = 3, Filename = "config_worker.aspx" },
        new { Idx = 4, Filename = "admin.aspx" }
      };
      // Only the file name is kept, so a request for /x/job.aspx gives the key job.aspx, and
      // detail pages select their list tab, here index 1 (Queues).
      var pagename = System.IO.Path.GetFileName(Request.Url.LocalPath);
      // Equals compares by exact case, so an unlisted name or a name in other casing selects no
      // tab. Each file name appears once, so SingleOrDefault cannot throw.
      var searchpage = sp.SingleOrDefault(page => page.Filename.Equals(pagename));

      // Select appropriate tab
      if (searchpage != null) {
        pageHeader.TabItems[searchpage.Idx].Selected = true;
      }
    }

    protected void Page_Load(object sender, EventArgs e) {
      // The version string is HTML-encoded before it goes into the footer span.
      var version = ReflectionUtils.AssemblyFileVersion<BatchHubService>.VersionWithExplicitBuildNumberAndDate;

      // Add footer content
      pageFooter.Controls.Add(new IceNetSpan("Version " + Server.HtmlEncode(version), "footer"));
    }

  }
}
