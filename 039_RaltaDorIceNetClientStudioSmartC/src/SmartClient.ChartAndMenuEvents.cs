/*
 * Handles context-menu requests and menu-strip commands for the studio's charts, browsers and
 * docked panels, turning each into opening, selecting or updating a control on the main form. The
 * menu-request handlers put ToolStrip items on the event args and save the clicked item's id, and
 * sometimes its type, in the shared m_tmpItemId and m_tmpItemType fields. The matching Click
 * handlers read those fields later, so a request must come before its click, and a newer request
 * overwrites the saved values. Panels and the current organization chart are created on first use
 * and kept in fields, so later commands reuse the same instance. Lock, unlock and find-by-key
 * events are passed on to every hosted folder browser. The reset and New commands remove all
 * controls, delete the config file, rebuild the controls and then reinitialize plugins.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls;
using RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.RelationshipAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.LogPanel;
using RaltaDor.IceNet.Client.Studio.Controls.FileRepository;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.PolicyClassNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.VaultsNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator;
using RaltaDor.IceNet.Client.Studio.Controls.MarkupPreview;
using RaltaDor.IceNet.Client.Studio.Controls.DatabaseStatus;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// Builds the model chart's context menu from the clicked element's item type. Only the id
        /// is saved to m_tmpItemId; the type is not saved here. For object and relationship types,
        /// the request args are attached to the menu item instead. Types without a case assign
        /// nothing, so e.ToolStripMenuItems keeps whatever the caller put there.
        /// </summary>
        private void ModelChart_MenuRequested(object sender, RaltaDor.IceNet.Client.Studio.UI.Menus.MenuRequestEventArgs e)
        {
            m_tmpItemId = e.ItemId;

            switch (e.ItemType)
            {
                // The enum's zero value gets a single entry that creates a new model chart through
                // ModelChart_NewChart.
                case default(ItemType):
                    e.ToolStripMenuItems = new ToolStripItem[1];
                    e.ToolStripMenuItems[0] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.NewChart"));
                    e.ToolStripMenuItems[0].ImageIndex = CImageHelper.GetIndex("System-ModelChart");
                    e.ToolStripMenuItems[0].Click += new EventHandler(ModelChart_NewChart);
                    break;

                // Object types and relationship types build the same single details entry, with
                // the same text, icon and Click handler.
                case ItemType.ObjectType:
                    e.ToolStripMenuItems = new ToolStripMenuItem[1];
                    e.ToolStripMenuItems[0] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                    e.ToolStripMenuItems[0].ImageIndex = CImageHelper.GetIndex("ModelChart-ShowDetails");
                    e.ToolStripMenuItems[0].Click += new EventHandler(ModelNavigator_DetailsRequested);
                    // The request args go into the item's Tag, so the Click handler can reach them
                    // from the sender menu item.
                    e.ToolStripMenuItems[0].Tag = e;
                    break;

                case ItemType.RelationshipType:
                    e.ToolStripMenuItems = new ToolStripMenuItem[1];
                    e.ToolStripMenuItems[0] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                    e.ToolStripMenuItems[0].ImageIndex = CImageHelper.GetIndex("ModelChart-ShowDetails");
                    e.ToolStripMenuItems[0].Click += new EventHandler(ModelNavigator_DetailsRequested);
                    e.ToolStripMenuItems[0].Tag = e;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens a details document for an object type. The id is passed both as the item id and as
        /// the last constructor argument. The control uses the Tooldocument style, like every
        /// details view in this file.
        /// </summary>
        private void ModelChart_ObjectTypeDetailsRequested(Object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectTypeEventArgs e)
        {
            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, e.ObjectTypeId, ItemType.ObjectType, e.ObjectTypeId);
            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
        }

        /// <summary>
        /// Same as the object-type handler, but for a relationship type, passing its id twice and
        /// ItemType.RelationshipType.
        /// </summary>
        private void ModelChart_RelationshipTypeDetailsRequested(Object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.RelationshipTypeEventArgs e)
        {
            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, e.RelationshipTypeId, ItemType.RelationshipType, e.RelationshipTypeId);
            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
        }

        /// <summary>
        /// The context-menu New Chart entry shares its creation path with the menu-strip command
        /// for model charts.
        /// </summary>
        private void ModelChart_NewChart(object sender, EventArgs e)
        {
            CreateModelChart();
        }

        /// <summary>
        /// Adds no entries, so the package chart's menu stays as the caller built it.
        /// </summary>
        private void PackageChart_MenuRequested(object sender, RaltaDor.IceNet.Client.Studio.UI.Menus.MenuRequestEventArgs e)
        {
        }

        /// <summary>
        /// Saves both id and type, because OrganizationChartDetails_Click gets nothing else from
        /// the click and reads these fields. Every item type gets the same single details entry.
        /// </summary>
        private void OrganizationChart_MenuRequested(object sender, RaltaDor.IceNet.Client.Studio.UI.Menus.MenuRequestEventArgs e)
        {
            m_tmpItemId = e.ItemId;
            m_tmpItemType = e.ItemType;

            ToolStripMenuItem itemDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
            itemDetails.ImageIndex = CImageHelper.GetIndex("ModelChart-ShowDetails");
            itemDetails.Click += new EventHandler(OrganizationChartDetails_Click);
            e.ToolStripMenuItems = new ToolStripItem[] { itemDetails };
        }

        /// <summary>
        /// Uses the id and type saved by the most recent OrganizationChart_MenuRequested call. If
        /// another menu request ran in between, the details shown are for that later item.
        /// </summary>
        private void OrganizationChartDetails_Click(object sender, EventArgs e)
        {
            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, m_tmpItemId, m_tmpItemType, m_tmpItemId);
            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
        }

        /// <summary>
        /// Sends the selected object's id to the attributes panel only if that panel already
        /// exists. While the panel has never been created, selections are dropped, not queued.
        /// </summary>
        private void FolderDetails_ObjectSelected(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs e)
        {
            if (m_pObjectAttributes != null)
            {
                m_pObjectAttributes.DisplayAttributes(e.ObjectId);
            }
        }

        /// <summary>
        /// Builds the user-administration browser's menu in a local list and assigns it once at the
        /// end. Because of this, cases that add nothing still set an empty array, except where an
        /// early return skips the assignment.
        /// </summary>
        private void UserAdminBrowser_MenuRequested(object sender, RaltaDor.IceNet.Client.Studio.UI.Menus.MenuRequestEventArgs e)
        {
            // A null id keeps the previously saved m_tmpItemId, and that value picks between the
            // whole-category entry and the single-item entries below. For example, a request with
            // ItemType.User and ItemId "" saves "" and produces one entry that calls
            // UserAdminBrowser_ShowUsersInOrganizationChart. A following request with
            // ItemType.User and a null id keeps "" and gives the same menu.
            if (e.ItemId != null)
            {
                m_tmpItemId = e.ItemId;
            }
            m_tmpItemType = e.ItemType;

            List<ToolStripItem> itemsMenu = new List<ToolStripItem>();
            switch (e.ItemType)
            {
                case ItemType.Role:
                    // An empty saved id yields one entry that shows all roles in the organization
                    // chart. Any other id yields three items: a show-this-party entry, a separator
                    // and a details entry.
                    if (m_tmpItemId == String.Empty)
                    {
                        ToolStripMenuItem menuItemShowRoles = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.RolesShowInOrganizationChart"));
                        menuItemShowRoles.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowRoles.Click += new EventHandler(UserAdminBrowser_ShowRolesInOrganizationChart);
                        itemsMenu.Add(menuItemShowRoles);
                    }
                    else
                    {
                        ToolStripMenuItem menuItemShowRole = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.RoleShowInOrganizationChart"));
                        menuItemShowRole.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowRole.Click += new EventHandler(UserAdminBrowser_ShowPartyInOrganizationChart);
                        itemsMenu.Add(menuItemShowRole);
                        itemsMenu.Add(new ToolStripSeparator());
                        ToolStripMenuItem itemDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                        itemDetails.ImageIndex = CImageHelper.GetIndex("UserAdminBrowser-ShowDetails");
                        itemDetails.Click += new EventHandler(UserAdminBrowser_ShowRoleDetails);
                        itemsMenu.Add(itemDetails);
                    }
                    break;
                // Teams follow the role layout. The all-teams entry calls the groups handler. The
                // single-team entries reuse the same party and details handlers that roles use.
                case ItemType.Team:
                    if (m_tmpItemId == String.Empty)
                    {
                        ToolStripMenuItem menuItemShowRoles = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.TeamsShowInOrganizationChart"));
                        menuItemShowRoles.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowRoles.Click += new EventHandler(UserAdminBrowser_ShowGroupsInOrganizationChart);
                        itemsMenu.Add(menuItemShowRoles);
                    }
                    else
                    {
                        ToolStripMenuItem menuItemShowRole = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.TeamShowInOrganizationChart"));
                        menuItemShowRole.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowRole.Click += new EventHandler(UserAdminBrowser_ShowPartyInOrganizationChart);
                        itemsMenu.Add(menuItemShowRole);
                        itemsMenu.Add(new ToolStripSeparator());
                        ToolStripMenuItem itemDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                        itemDetails.ImageIndex = CImageHelper.GetIndex("UserAdminBrowser-ShowDetails");
                        itemDetails.Click += new EventHandler(UserAdminBrowser_ShowRoleDetails);
                        itemsMenu.Add(itemDetails);
                    }
                    break;
                // Users follow the same pattern. The all-users entry calls the users handler, and
                // the single-user entries again share the party and details handlers.
                case ItemType.User:
                    if (m_tmpItemId == String.Empty)
                    {
                        ToolStripMenuItem menuItemShowUsers = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.UsersShowInOrganizationChart"));
                        menuItemShowUsers.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowUsers.Click += new EventHandler(UserAdminBrowser_ShowUsersInOrganizationChart);
                        itemsMenu.Add(menuItemShowUsers);
                    }
                    else
                    {
                        ToolStripMenuItem menuItemShowUser = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.UserShowInOrganizationChart"));
                        menuItemShowUser.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowUser.Click += new EventHandler(UserAdminBrowser_ShowPartyInOrganizationChart);
                        itemsMenu.Add(menuItemShowUser);
                        itemsMenu.Add(new ToolStripSeparator());
                        ToolStripMenuItem itemDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                        itemDetails.ImageIndex = CImageHelper.GetIndex("UserAdminBrowser-ShowDetails");
                        itemDetails.Click += new EventHandler(UserAdminBrowser_ShowRoleDetails);
                        itemsMenu.Add(itemDetails);
                    }
                    break;
                // This case adds no menu entries. It fetches the full list of system-authorization
                // items and opens one details document for each. If the service reports failure,
                // the method returns before the final assignment, so e.ToolStripMenuItems keeps
                // its previous value.
                case ItemType.SystemAuthorizationItem:
                    {
                        SysAuthItemInfo[] itemInfos;
                        if (!m_pService.SysAuthItemGetList(out itemInfos))
                        {
                            return;
                        }
                        foreach (SysAuthItemInfo item in itemInfos)
                        {
                            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, item.Id, ItemType.SystemAuthorizationItem, item.Id);
                            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
                        }
                        break;
                    }
                // Qualifications follow the same pattern: one details document per listed
                // qualification, and an early return that leaves the menu untouched when the fetch
                // fails.
                case ItemType.QualificationInstance:
                    {
                        QualificationInfo[] qualInfos;
                        if (!m_pService.QualificationGetList(out qualInfos))
                        {
                            return;
                        }
                        foreach (QualificationInfo qualInfo in qualInfos)
                        {
                            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, qualInfo.Id, ItemType.QualificationInstance, qualInfo.Id);
                            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
                        }
                        break;
                    }
                // The enum's zero value gets a single entry that shows every party in the
                // organization chart.
                case default(ItemType):
                    {
                        ToolStripMenuItem menuItemShowParties = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.PartiesShowAllInOrganizationChart"));
                        menuItemShowParties.ImageIndex = CImageHelper.GetIndex("System-OrganizationChart");
                        menuItemShowParties.Click += new EventHandler(UserAdminBrowser_ShowAllPartiesInOrganizationChart);
                        itemsMenu.Add(menuItemShowParties);

                        break;
                    }
                // These three types add nothing, so the array assigned below is empty for them.
                case ItemType.PlgtVault:
                    break;
                case ItemType.PlgtVaultCheckin_loc:
                    break;
                case ItemType.PlgtPolicyClassification:
                    break;
            }
            // Types without a case also arrive here with an empty list and get a zero-length
            // array.
            e.ToolStripMenuItems = itemsMenu.ToArray();
        }

        /// <summary>
        /// Shared by the role, team and user details entries. It relies on m_tmpItemType from the
        /// last request to open the matching kind of details, and on m_tmpItemId for which item.
        /// </summary>
        private void UserAdminBrowser_ShowRoleDetails(object sender, EventArgs e)
        {
            ItemDetailsControl c = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, m_tmpItemId, m_tmpItemType, m_tmpItemId);
            m_pMainForm.DisplayControl(c, DisplayStyle.Tooldocument);
        }

        /// <summary>
        /// Each show-in-chart handler checks m_pOrganizationChartCurrent first. If it is null, a
        /// chart is created and stored there, so repeated commands draw into one chart instead of
        /// creating one per click.
        /// </summary>
        private void UserAdminBrowser_ShowAllPartiesInOrganizationChart(object sender, EventArgs e)
        {
            if (m_pOrganizationChartCurrent == null)
            {
                m_pOrganizationChartCurrent = CreateOrganizationChart();
            }
            m_pOrganizationChartCurrent.DisplayAllParties();
        }

        /// <summary>
        /// Shows only the party whose id was saved by the last menu request. Roles, teams and users
        /// all reach this one handler.
        /// </summary>
        private void UserAdminBrowser_ShowPartyInOrganizationChart(object sender, EventArgs e)
        {
            if (m_pOrganizationChartCurrent == null)
            {
                m_pOrganizationChartCurrent = CreateOrganizationChart();
            }
            m_pOrganizationChartCurrent.DisplayParty(m_tmpItemId);
        }

        /// <summary>
        /// Shows all groups. The Team menu's all-items entry calls this handler.
        /// </summary>
        private void UserAdminBrowser_ShowGroupsInOrganizationChart(object sender, EventArgs e)
        {
            if (m_pOrganizationChartCurrent == null)
            {
                m_pOrganizationChartCurrent = CreateOrganizationChart();
            }
            m_pOrganizationChartCurrent.DisplayAllGroups();
        }

        /// <summary>
        /// Shows all roles, creating the chart on first use like the other show-in-chart handlers.
        /// </summary>
        private void UserAdminBrowser_ShowRolesInOrganizationChart(object sender, EventArgs e)
        {
            if (m_pOrganizationChartCurrent == null)
            {
                m_pOrganizationChartCurrent = CreateOrganizationChart();
            }
            m_pOrganizationChartCurrent.DisplayAllRoles();
        }

        /// <summary>
        /// Shows all users, with the same create-if-null step as its siblings.
        /// </summary>
        private void UserAdminBrowser_ShowUsersInOrganizationChart(object sender, EventArgs e)
        {
            if (m_pOrganizationChartCurrent == null)
            {
                m_pOrganizationChartCurrent = CreateOrganizationChart();
            }
            m_pOrganizationChartCurrent.DisplayAllUsers();
        }

        /// <summary>
        /// Passes the lock to every hosted control that is a folder browser, since any of them may
        /// show a node for the object. Controls of other kinds are skipped.
        /// </summary>
        private void FileRepository_ObjectLocked(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs e)
        {
            foreach (IControl c in m_pMainForm.AllControls)
            {
                if (c is IFolderBrowserControl)
                {
                    (c as IFolderBrowserControl).UpdateLockState(e.ObjectId, true);
                }
            }
        }

        /// <summary>
        /// Same pass over the hosted folder browsers, with false so each clears the lock state for
        /// the object.
        /// </summary>
        private void FileRepository_ObjectUnlocked(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs e)
        {
            foreach (IControl c in m_pMainForm.AllControls)
            {
                if (c is IFolderBrowserControl)
                {
                    (c as IFolderBrowserControl).UpdateLockState(e.ObjectId, false);
                }
            }
        }

        /// <summary>
        /// Asks every hosted folder browser to locate the object's node. With several browsers
        /// open, each one locates it in its own tree.
        /// </summary>
        private void Keys_ObjectFoundByKey(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs e)
        {
            foreach (IControl c in m_pMainForm.AllControls)
            {
                if (c is IFolderBrowserControl)
                {
                    (c as IFolderBrowserControl).LocateObjectNode(e.ObjectId);
                }
            }
        }

        /// <summary>
        /// Each New chart menu command creates a fresh chart of one kind on every click; none of
        /// these handlers reuses an existing chart.
        /// </summary>
        private void MenuStrip_ChartNewDataChart(object sender, EventArgs e)
        {
            CreateDataChart();
        }

        private void MenuStrip_ChartNewModelChart(object sender, EventArgs e)
        {
            CreateModelChart();
        }

        private void MenuStrip_ChartNewPackageChart(object sender, EventArgs e)
        {
            CreatePackageChart();
        }

        private void MenuStrip_ChartNewOrganizationChart(object sender, EventArgs e)
        {
            CreateOrganizationChart();
        }

        /// <summary>
        /// Exits by closing the main form.
        /// </summary>
        private void MenuStrip_ServerExit(object sender, EventArgs e)
        {
            m_pMainForm.Close();
        }

        /// <summary>
        /// Opens or focuses the docked panel named by the clicked menu item's Tag. The Tag must be
        /// a string equal to the panel class's type name. Each branch creates its panel on first
        /// use and stores it in its field, so repeated clicks reuse one instance. For example, a
        /// Tag of "LogPanelControl" with m_pLogPanel null creates the log panel, does not find it
        /// in AllControls and displays it. A second click finds it hosted and only selects it.
        /// </summary>
        private void MenuStrip_ViewPanel(object sender, EventArgs e)
        {
            // Senders that are not menu items, and tags that are not strings, do nothing.
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem itemMenu = (ToolStripMenuItem)sender;
                if (!(itemMenu.Tag is string))
                {
                    return;
                }
                IControl controlPanel;
                if ((string)itemMenu.Tag == typeof(FolderBrowserControl).Name)
                {
                    if (m_pFolderBrowser == null)
                    {
                        m_pFolderBrowser = CreateFolderBrowser();
                    }
                    controlPanel = m_pFolderBrowser;
                }
                else if ((string)itemMenu.Tag == typeof(ModelNavigatorControl).Name)
                {
                    if (m_pModelNavigator == null)
                    {
                        m_pModelNavigator = CreateModelNavigator();
                    }
                    controlPanel = m_pModelNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(ObjectAttributesControl).Name)
                {
                    if (m_pObjectAttributes == null)
                    {
                        m_pObjectAttributes = CreateObjectAttributes();
                    }
                    controlPanel = m_pObjectAttributes;
                }
                else if ((string)itemMenu.Tag == typeof(RelationshipAttributesControl).Name)
                {
                    if (m_pRelAttributes == null)
                    {
                        m_pRelAttributes = CreateRelationshipAttributes();
                    }
                    controlPanel = m_pRelAttributes;
                }
                else if ((string)itemMenu.Tag == typeof(UserAdminBrowserControl).Name)
                {
                    if (m_pUserAdminBrowser == null)
                    {
                        m_pUserAdminBrowser = CreateUserAdminBrowser();
                    }
                    controlPanel = m_pUserAdminBrowser;
                }
                else if ((string)itemMenu.Tag == typeof(LogPanelControl).Name)
                {
                    if (m_pLogPanel == null)
                    {
                        m_pLogPanel = CreateLogPanel();
                    }
                    controlPanel = m_pLogPanel;
                }
                else if ((string)itemMenu.Tag == typeof(FileRepositoryControl).Name)
                {
                    if (m_pFileRepository == null)
                    {
                        m_pFileRepository = CreateFileRepository();
                    }
                    controlPanel = m_pFileRepository;
                }
                else if ((string)itemMenu.Tag == typeof(SysAuthNavigator).Name)
                {
                    if (m_pSysAuthNavigator == null)
                    {
                        m_pSysAuthNavigator = CreateSysAuthNavigator();
                    }
                    controlPanel = m_pSysAuthNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(QualificationNavigator).Name)
                {
                    if (m_pQualificationNavigator == null)
                    {
                        m_pQualificationNavigator = CreateQualificationNavigator();
                    }
                    controlPanel = m_pQualificationNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(PolicyNavigator).Name)
                {
                    if (m_pPolicyNavigator == null)
                    {
                        m_pPolicyNavigator = CreatePolicyNavigator();
                    }
                    controlPanel = m_pPolicyNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(PolicyClassNavigator).Name)
                {
                    if (m_pPolicyClassNavigator == null)
                    {
                        m_pPolicyClassNavigator = CreatePolicyClassNavigator();
                    }
                    controlPanel = m_pPolicyClassNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(VaultsNavigatorControl).Name)
                {
                    if (m_pVaultsNavigatorControl == null)
                    {
                        m_pVaultsNavigatorControl = CreateVaultsNavigator();
                    }
                    controlPanel = m_pVaultsNavigatorControl;
                }
                else if ((string)itemMenu.Tag == typeof(RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator.NumberRangeNavigator).Name)
                {
                    if (m_pNumberRangeNavigator == null)
                    {
                        m_pNumberRangeNavigator = CreateNumberRangeNavigator();
                    }
                    controlPanel = m_pNumberRangeNavigator;
                }
                else if ((string)itemMenu.Tag == typeof(MarkupPreviewControl).Name)
                {
                    if (m_pMarkupPreviewControl == null)
                    {
                        m_pMarkupPreviewControl = CreateMarkupPreviewControl();
                    }
                    controlPanel = m_pMarkupPreviewControl;
                }
                else if ((string)itemMenu.Tag == typeof(DatabaseStatus).Name)
                {
                    if (m_pDatabaseStatusControl == null)
                    {
                        m_pDatabaseStatusControl = CreateDatabaseStatusControl();
                    }
                    controlPanel = m_pDatabaseStatusControl;
                }
                else
                {
                    return;
                }
                // If the factory produced no panel, nothing is selected or displayed.
                if (controlPanel == null)
                {
                    return;
                }
                // A panel already among the form's controls is selected and the method stops
                // there. Only a panel that is not yet hosted is displayed, using the default
                // display style.
                foreach (IControl existingControl in m_pMainForm.AllControls)
                {
                    if (existingControl == controlPanel)
                    {
                        m_pMainForm.SelectControl(controlPanel);
                        return;
                    }

                }
                m_pMainForm.DisplayControl(controlPanel, default(DisplayStyle));
            }
        }

        /// <summary>
        /// Hiding and showing all controls is left entirely to the main form.
        /// </summary>
        private void MenuStrip_ViewHideAll(object sender, EventArgs e)
        {
            m_pMainForm.HideAll();
        }

        private void MenuStrip_ViewShowAll(object sender, EventArgs e)
        {
            m_pMainForm.ShowAll();
        }

        /// <summary>
        /// Restoring the default layout runs the same full rebuild as starting a new desktop.
        /// </summary>
        private void MenuStrip_LoadDefault(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Removes every hosted control, deletes the config file, recreates the controls through
        /// DisplayControls, and only then reinitializes plugins with the service, main form and
        /// menu. Plugins are therefore set up after the new set of controls exists.
        /// </summary>
        private void RefreshAll()
        {
            foreach (IControl c in m_pMainForm.AllControls)
            {
                m_pMainForm.RemoveControl(c);
            }
            DeleteConfigFile();
            DisplayControls();
            SmartClient.PluginManager.InitializePlugins(m_pService, m_pMainForm, m_pMenu);
        }

        /// <summary>
        /// Calling through the IProject cast reaches the interface implementation even if it is
        /// explicit. The menu and any other IProject caller therefore share one code path for copy,
        /// export, print and preview.
        /// </summary>
        private void MenuStrip_ChartCopyToClipboard(object sender, EventArgs e)
        {
            ((IProject)this).ChartCopyToClipboard();
        }

        private void MenuStrip_ChartExport(object sender, EventArgs e)
        {
            ((IProject)this).ChartExport();
        }

        private void MenuStrip_ChartPrint(object sender, EventArgs e)
        {
            ((IProject)this).ChartPrint();
        }

        private void MenuStrip_ChartPrintPreview(object sender, EventArgs e)
        {
            ((IProject)this).ChartPrintPreview();
        }

        /// <summary>
        /// Picks the print setup for the current chart by the interface it implements. With no
        /// current chart, or a chart of none of these kinds, nothing happens.
        /// </summary>
        private void MenuStrip_PrintOptions(object sender, EventArgs e)
        {
            if (m_pChartCurrent is IModelChartControl)
            {
                (m_pChartCurrent as IModelChartControl).PrintSetup();
            }
            else if (m_pChartCurrent is IDataChartControl)
            {
                (m_pChartCurrent as IDataChartControl).PrintSetup();
            }
            else if (m_pChartCurrent is IPackageChartControl)
            {
                m_pPackageChartCurrent.PrintSetup();
            }
        }

        /// <summary>
        /// Save and Save As pass straight to the class's own chart-saving methods.
        /// </summary>
        private void MenuStrip_ChartSave(object sender, EventArgs e)
        {
            ChartSave();
        }

        private void MenuStrip_ChartSaveAs(object sender, EventArgs e)
        {
            ChartSaveAs();
        }

        /// <summary>
        /// Imports or updates the development model through the service. The success box appears
        /// only if the call returns without throwing. Any exception goes to ManageException instead
        /// of reaching the menu's event dispatch.
        /// </summary>
        private void MenuStrip_ImportDevelopment(object sender, EventArgs e)
        {
            try
            {
                m_pService.ServiceImportDevelopmentModel();
                MessageBox.Show("Development Data Model imported/updated successfully.", "Development Data Model import.", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ManageException(ex);
                return;
            }
        }

        /// <summary>
        /// Shows the SQL bridge views dialog modally, giving it only the service.
        /// </summary>
        private void MenuStrip_GenerateSqlBridgeViews(object sender, EventArgs e)
        {
            SqlBridgeViewsGenerateDialog sqlBridgeViewsGenerateDialog = new SqlBridgeViewsGenerateDialog(m_pService);
            sqlBridgeViewsGenerateDialog.ShowDialog();
        }

        /// <summary>
        /// The main form is cast through object to Form so the About box gets an owner window. This
        /// compiles whatever m_pMainForm's declared type is, and it throws at run time if the
        /// instance is not a Form.
        /// </summary>
        private void MenuStrip_AboutClick(object sender, EventArgs e)
        {
            FormAbout aboutBox = new FormAbout();
            aboutBox.InterfaceVersion = "RaltaDor.IceNet.Studio 8.2.0.0";
            aboutBox.ShowDialog((Form)(object)m_pMainForm);
        }

        /// <summary>
        /// Takes no action beyond an error-styled message box, whichever menu item it is attached
        /// to.
        /// </summary>
        private void MenuStrip_Todo(object sender, EventArgs e)
        {
            MessageBox.Show("TODO:", CL10nHelper.L10n("ErrorMsg.UnexpectedError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Starts a new desktop. If there are unsaved changes, SaveBeforeOpen must return true to
        /// continue; otherwise nothing is cleared. Next, ClearAll runs, RefreshAll rebuilds the
        /// controls and plugins, and the desktop file name is reset to null with the changed flag
        /// false.
        /// </summary>
        private void MenuStrip_New(object sender, EventArgs e)
        {
            if (zipFile.Changed)
            {
                if (!SaveBeforeOpen())
                {
                    return;
                }
            }

            ClearAll();
            RefreshAll();
            ChangeDesktopFileName(null, false);
        }
    }
}
