/*
 * Master page that applies the blue IceNet stylesheet and lets content pages pick the selected
 * main tab of the shared page header through SelectedMainTab. That property stores nothing itself
 * and passes the value straight to the spdmPageHeader control.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Studio.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web;
using System.Web.UI;

/// <summary>
/// This Master Page provides means such that pages may conveniently
/// select the main tab of the page header on all pages.
/// </summary>
[IceNetPage(EnableStylesheet = true, StylesheetColor = IceNetStylesheetColor.Blue)]
public class MasterPage : IceNetWebMasterPage, BasePage.IStudioMasterPage
{
	#region Protected instance members.
	#region Auto-generated member declarations.
	protected global::System.Web.UI.WebControls.ContentPlaceHolder aspContentPlaceHolderHead;
	protected global::System.Web.UI.HtmlControls.HtmlForm form1;
	protected global::RaltaDor.IceNet.Studio.Web.UI.UserControls.CPageHeader spdmPageHeader;
	protected global::System.Web.UI.WebControls.ContentPlaceHolder aspContentPlaceHolderBody;
	#endregion
	#endregion

	#region Control events.
	#region Event OnInit
	protected override void OnInit(EventArgs e)
	{
		// Subscribed before base.OnInit so the handler is registered ahead of the Load phase.
		this.Load += new System.EventHandler(this.Page_Load);
		
		base.OnInit(e);
	}
	#endregion
	#region Event Load
	protected void Page_Load(object sender, EventArgs e)
	{
	}
	#endregion
	#endregion

	// Document interface definition.
    public string SelectedMainTab
	{
		// Reads and writes the header control's TabId directly, so the value lives in that
		// control.
		get { return spdmPageHeader.TabId; }
		set { spdmPageHeader.TabId = value; }
	}
}
