/*
 * Builds the administration page as a fixed row of tabs, each linking to administration.aspx with
 * a short "tab" code. Page_Init reads that code, marks the matching tab active and places one
 * content control in the tab strip's placeholder. A missing or unrecognised code shows the
 * users-and-teams tab. Page_Load does nothing beyond its postback check.
 */
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Web.Admin.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using System;

namespace RaltaDor.IceNet.Studio.Web.UI
{
  /// <summary>
  /// Klasse wird von der Verwaltung-Seite benötigt.
  /// </summary>
  public class AdministrationPage : BasePage
  {
    #region Methoden

    /// <summary>
    /// The handlers are attached before base.OnInit so that Page_Init runs when the Init event is
    /// raised.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      Init += new EventHandler(Page_Init);
      Load += new EventHandler(Page_Load);
      base.OnInit(e);
    }

    /// <summary>
    /// The controls are added during Init, which lets dynamically loaded controls take part in the
    /// rest of the ASP.NET page lifecycle, including postback handling.
    /// </summary>
    public void Page_Init(object sender, EventArgs e)
    {

      htmlTabStrip.AddItem(new TabStripControlItem("Users & Teams", "administration.aspx?tab=unt"));
      htmlTabStrip.AddItem(new TabStripControlItem("XML", "administration.aspx?tab=xml"));
      htmlTabStrip.AddItem(new TabStripControlItem("User Cache", "administration.aspx?tab=uc"));
      htmlTabStrip.AddItem(new TabStripControlItem(Sdk.IceNetTexts.Profiles, "administration.aspx?tab=sat"));
      htmlTabStrip.AddItem(new TabStripControlItem(Sdk.IceNetTexts.Qualifications, "administration.aspx?tab=qfn"));
      htmlTabStrip.AddItem(new TabStripControlItem("Policies", "administration.aspx?tab=pcy"));
      htmlTabStrip.AddItem(new TabStripControlItem(Sdk.IceNetTexts.Vaults, "administration.aspx?tab=vlt"));
      htmlTabStrip.AddItem(new TabStripControlItem(Sdk.IceNetTexts.NumberRanges, "administration.aspx?tab=nr"));
      htmlTabStrip.AddItem(new TabStripControlItem("DB Status", "administration.aspx?tab=dbs"));
      htmlTabStrip.AddItem(new TabStripControlItem("Software", "administration.aspx?tab=sw"));
      htmlTabStrip.AddItem(new TabStripControlItem("ASP.NET Cache", "administration.aspx?tab=ac"));

      // The codes compared below match the query strings of the tab items added above.
      string tab = Request.Params["tab"];

      SelectedMainTab = "Admin";

      if (tab == "dbs")
      {
        // ActiveTabText is set to the same text the matching tab item was created with.
        htmlTabStrip.ActiveTabText = "DB Status";
        var dbsTab = (AdminDbStatsControl)LoadControl("UserControls/AdminDbStatsControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(dbsTab);
      }
      else if (tab == "sat")
      {
        htmlTabStrip.ActiveTabText = Sdk.IceNetTexts.Profiles;
        var satTab = (AdminSystemAuthorizationsControl)LoadControl("UserControls/AdminSystemAuthorizationsControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(satTab);
      }
      else if (tab == "qfn")
      {
        htmlTabStrip.ActiveTabText = Sdk.IceNetTexts.Qualifications;
        var qfnTab = (AdminQualificationsControl)LoadControl("UserControls/AdminQualificationsControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(qfnTab);
      }
      else if (tab == "pcy")
      {
        htmlTabStrip.ActiveTabText = "Policies";
        // The variable is reused from the qualifications branch, but the control loaded here is
        // the policies control.
        var qfnTab = (AdminPoliciesControl)LoadControl("UserControls/AdminPoliciesControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(qfnTab);
      }
      else if (tab == "vlt")
      {
        htmlTabStrip.ActiveTabText = Sdk.IceNetTexts.Vaults;
        var vltTab = (AdminVaultsControl)LoadControl("UserControls/AdminVaultsControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(vltTab);
      }
      else if (tab == "nr")
      {
        htmlTabStrip.ActiveTabText = Sdk.IceNetTexts.NumberRanges;
        var vltTab = (AdminNumberRangesControl)LoadControl("UserControls/AdminNumberRangesControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(vltTab);
      }
      else if (tab == "xml")
      {
        htmlTabStrip.ActiveTabText = "XML";
        var xmlTab = (AdminXmlControl)LoadControl("UserControls/AdminXmlControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(xmlTab);
      }
      else if (tab == "uc")
      {
        htmlTabStrip.ActiveTabText = "User Cache";
        var ucTab = (AdminUserCacheControl)LoadControl("UserControls/AdminUserCacheControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(ucTab);
      }
      else if (tab == "sw")
      {

        htmlTabStrip.ActiveTabText = "Software";
        // The "sw" and "ac" tabs create their controls directly instead of loading a .ascx user
        // control.
        var swTab = new RunningAssembliesListControl();
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(swTab);

      }
      else if (tab == "ac")
      {
        htmlTabStrip.ActiveTabText = "ASP.NET Cache";
        var acTab = new DevelopmentInfoControl();
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(acTab);
      }
      else
      {
        // This branch handles "unt" as well as a missing or unknown tab value.
        htmlTabStrip.ActiveTabText = "Users & Teams";
        var unTab = (AdminUsersControl)LoadControl("UserControls/AdminUsersControl.ascx");
        htmlTabStrip.HtmlTabContentPlaceHolder.Controls.Add(unTab);
      }
    }

    /// <summary>
    /// Both the postback and the first-request paths end here without any further work.
    /// </summary>
    public void Page_Load(object sender, EventArgs E)
    {
      if (IsPostBack)
        return;
    }

    #endregion

    #region Felder

    /// <summary>
    /// Controll enthält alle Tabs für die Verwaltung.
    /// </summary>
    protected TabStripControl htmlTabStrip;

    #endregion
  }
}
