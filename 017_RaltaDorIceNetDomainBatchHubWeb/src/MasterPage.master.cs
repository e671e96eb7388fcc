/*
 * Builds the shared frame for the pages that use this master. In Page_Init it registers jQuery,
 * jQuery UI and the DataTables script, sets the header images and height, adds an info link that
 * opens in a new window and two tabs, and selects the tab matching the requested page. Page_Load
 * then puts the assembly version into the footer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
    [IceNetPage(EnableStylesheet = true, StylesheetColor = IceNetStylesheetColor.Grey)]
	public class MasterPage : IceNetWebMasterPage
	{
		protected ContentPlaceHolder head;
		protected HtmlForm form1;
		protected ScriptManager scriptManager;
		protected PageHeader pageHeader;
		protected ContentPlaceHolder contentPlaceHolderMain;
		protected PageFooter pageFooter;

		protected void Page_Init(object sender, EventArgs e)
		{
            // DataTables is a jQuery plugin, so it is added after both jQuery registrations.
            RegisterJQueryScript();
            RegisterJQueryUiScript();
            scriptManager.Scripts.Add(new ScriptReference("~/script/datatables/jquery.dataTables.js"));
			// Set the page header and logo
			pageHeader.BackImageUrl = "~/images/banner_long.png";
			pageHeader.LogoUrl = "~/images/banner_right.png";
			pageHeader.HeaderHeight = Unit.Pixel(90);

			ImageLinkBarItem pInfoLink;
            pInfoLink = new ImageLinkBarItem(WebTexts.Info, "~/images/help.gif", "~/info/info.aspx")
            {Target = "_blank"};

		    pageHeader.NavigationItems.Add(
				pInfoLink);

			// Set the tab strip items
			pageHeader.TabItems.Add("Queue Status", "~/default.aspx");
			pageHeader.TabItems.Add("Worker Status", "~/WorkerStatus.aspx");

			// The match is a substring test on the app-relative path, such as "~/default.aspx".
			// Indexes 0 and 1 follow the order of the two Add calls above. A path that matches
			// neither leaves no tab selected.
			if (Request.AppRelativeCurrentExecutionFilePath != null &&
				Request.AppRelativeCurrentExecutionFilePath.Contains("default.aspx"))
			{
				pageHeader.TabItems[0].Selected = true;
			}
			else if (Request.AppRelativeCurrentExecutionFilePath != null &&
				Request.AppRelativeCurrentExecutionFilePath.Contains("WorkerStatus.aspx"))
			{
				pageHeader.TabItems[1].Selected = true;
			}
		}

		/// <summary>
		/// The version text is HTML-encoded and placed in a span with the "footer" class.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Set the version string
			pageFooter.Controls.Add(new IceNetSpan(
				"Version " + HttpUtility.HtmlEncode(ReflectionUtils.AssemblyFileVersion<BatchProcessingService>.VersionWithExplicitBuildNumberAndDate), @"footer"));
		}
	}
}
