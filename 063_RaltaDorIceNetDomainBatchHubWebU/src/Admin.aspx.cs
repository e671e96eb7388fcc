/*
 * Builds an admin page whose content depends on the selected tab: user administration, vault
 * maintenance or database settings. Page_Init adds a tab strip to the phControl placeholder. It
 * then creates only the controls for the current tab and wires their event handlers there, so they
 * exist again on every postback before events are raised. The vaults tab picks an edit, create or
 * list view from the vid and action query values, and each save or delete ends with a redirect.
 * The database tab reads and changes the repository mode and shows statistics and parameters
 * controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components;
using RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Admin.UI.Controls;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

using TabControl = RaltaDor.IceNet.Web.UI.Controls.TabControl;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI
{
    public class Admin : BasePage
    {
        /// <summary>
        /// Holds the edit or create form so the submit handlers, which run after Page_Init has
        /// returned, can reach it.
        /// </summary>
        private VaultDetailsControl m_pDetailsControl;
        /// <summary>
        /// Holds the list so the delete action can read which vaults are checked.
        /// </summary>
        private VaultsListControl m_pListControl;
        protected PlaceHolder phControl;
        protected void Page_Init(object sender, EventArgs e)
        {
            var tab = new TabControl();
            tab.Items.AddRange(GetTabs());
            tab.Style.Add("width", "auto");

            phControl.Controls.Add(tab);

            // Values other than the three keys declared in GetTabInfos fall to default, which
            // leaves the tab strip without content.
            switch (SelectedTab)
            {
                case "users":
                {
                    var ctlUserAdmin = new UserAdministrationPageControl();
                    ctlUserAdmin.ShowProfiles = true;
                    ctlUserAdmin.ShowSystemProfiles = true;
                    ctlUserAdmin.ShowAclTab = true;
                    tab.ContentControls.Add(ctlUserAdmin);
                    break;
                }
                case "vaults":
                {
                    var actionBox = new ActionBox();
                    actionBox.Title = WebTexts.Actions;
                    actionBox.Width = Unit.Parse("15em");

                    tab.ContentControls.Add(
                        HtmlUtils.CreateVerticalAlignmentTable(new LiteralControl("<div style='width:100%'/>"), actionBox));

                    // A vid in the query string selects the edit view, and it wins over
                    // action=create when both are present.
                    if (Request["vid"] != null)
                    {
                        var pVault = Repository.GetVaultById(Request["vid"]);
                        m_pDetailsControl = new VaultDetailsControl(pVault);
                        m_pDetailsControl.Width = Unit.Point(500);
                        m_pDetailsControl.SubmitButton.Click += delegate
                        {
                            // Validates before saving; when the input is invalid, no redirect
                            // happens and the form is rendered again with its messages.
                            Page.Validate();
                            if (Page.IsValid)
                            {
                                // The save runs inside a repository transaction. The redirect to
                                // RawUrl then reloads the same edit view with a fresh GET, so
                                // refreshing the browser does not repost the form.
                                Repository.ExecuteTransaction(
                                    delegate { m_pDetailsControl.SaveVault(); }
                                    );

                                Response.Redirect(Request.RawUrl);
                            }
                        };

                        tab.ContentControls.Add(m_pDetailsControl);
                        actionBox.Items.Add("Back", "~/admin.aspx?tab=vaults");
                    }
                    else if (Request["action"] == "create")
                    {
                        m_pDetailsControl = new VaultDetailsControl();
                        m_pDetailsControl.Width = Unit.Point(500);
                        m_pDetailsControl.SubmitButton.Click += delegate
                        {
                            Page.Validate();
                            if (Page.IsValid)
                            {
                                // Assigned inside the transaction delegate and read after it
                                // returns, so the new vault's Id can go into the redirect URL. For
                                // example, an Id of 42 redirects to vid=42, the edit view for that
                                // vault.
                                IVault pVault = null;
                                Repository.ExecuteTransaction(
                                    delegate { pVault = m_pDetailsControl.CreateVault(); }
                                    );

                                Response.Redirect(string.Format("~/admin.aspx?tab=vaults&vid={0}", pVault.Id));
                            }
                        };

                        tab.ContentControls.Add(m_pDetailsControl);
                        actionBox.Items.Add("Back", "~/admin.aspx?tab=vaults");
                    }
                    else
                    {
                        m_pListControl = new VaultsListControl();
                        m_pListControl.ShowCheckBoxes = true;

                        m_pListControl.Width = Unit.Point(500);
                        // Uses the same vid query form as the create handler's redirect, so each
                        // row leads to the edit view.
                        m_pListControl.UrlTemplate = "~/admin.aspx?tab=vaults&vid={0}";

                        tab.ContentControls.Add(m_pListControl);

                        actionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Vault), "~/admin.aspx?tab=vaults&action=create");

                        actionBox.Items.Add(
                            WebTexts.DeleteItem(IceNetTexts.Vault),
                            delegate
                            {
                                // Deletes the checked rows, then redirects to the same URL so the
                                // list is rebuilt without them.
                                m_pListControl.DeleteSelectedVaults();
                                Response.Redirect(Request.RawUrl);
                            });
                    }
                    break;
                }

                case "database":
                {
                tab.ContentControls.Add(new IceNetLabel("Repository Mode", IceNetStyleClass.Heading));
                tab.ContentControls.Add(new IceNetLineBreak());

                var rblRepositoryMode = new RadioButtonList();
                rblRepositoryMode.RepeatDirection = RepeatDirection.Horizontal;
                rblRepositoryMode.RepeatLayout = RepeatLayout.Flow;
                rblRepositoryMode.Items.Add(new ListItem("Design", "design"));
                rblRepositoryMode.Items.Add(new ListItem("Runtime", "runtime"));
                tab.ContentControls.Add(rblRepositoryMode);

                // Reads the stored mode only on the first request. On postbacks the list keeps the
                // value the user picked, and the change handler below depends on that.
                if (!IsPostBack)
                {
                    var pRepository = Repository;
                    var eMode = RepositoryMode.Design;
                    var dtSetModeUtc = DateTime.UtcNow;
                    DateTime dtTimeoutUtc;
                    DateTime dtSetModeAnyUtc;
                    DateTime dtTimeoutAnyUtc;
                    RepositoryModeUtils.GetRepositoryStatus(pRepository, out eMode, out dtSetModeUtc, out dtTimeoutUtc, out dtSetModeAnyUtc, out dtTimeoutAnyUtc);
                    // Index 0 is Design and index 1 is Runtime, matching the order in which the
                    // items were added; any mode other than Design shows as Runtime.
                    rblRepositoryMode.SelectedIndex = eMode == RepositoryMode.Design ? 0 : 1;
                }
                // Each change of selection posts back at once, and the handler then writes the new
                // mode to the repository.
                rblRepositoryMode.AutoPostBack = true;

                rblRepositoryMode.SelectedIndexChanged += delegate
                {
                    // Maps the index back the same way: 0 gives Design, and any other index gives
                    // Runtime.
                    RepositoryModeUtils.SetRepositoryMode(Repository, rblRepositoryMode.SelectedIndex == 0 ? RepositoryMode.Design : RepositoryMode.Runtime);
                };

                tab.ContentControls.Add(new IceNetLineBreak());
                tab.ContentControls.Add(new IceNetLineBreak());
                tab.ContentControls.Add(new IceNetLabel("Statistics", IceNetStyleClass.Heading));
                tab.ContentControls.Add(new IceNetLineBreak());
                tab.ContentControls.Add(new DatabaseStatisticsControl());
                
                tab.ContentControls.Add(new IceNetLineBreak());
                tab.ContentControls.Add(new IceNetLabel("Parameters", IceNetStyleClass.Heading));
                tab.ContentControls.Add(new IceNetLineBreak());
                tab.ContentControls.Add(new DatabaseParametersControl());

                break;
                }

                default:
                {
                    break;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Declares the tab keys users, vaults and database, which are the values the switch in
        /// Page_Init handles.
        /// </summary>
        protected override TabInfo[] GetTabInfos()
        {
            return new[]
                       {
                           new TabInfo("users", "User Management", true), 
                           new TabInfo("vaults", "Vaults"),
                           new TabInfo("database", "Database")
                       };
        }
    }
}
