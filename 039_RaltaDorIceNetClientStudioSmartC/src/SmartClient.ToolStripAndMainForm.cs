/*
 * Wires the main window's menu and toolbar actions to the search dialogs, the chart buttons, a
 * keep-alive timer and the form's load and close events. The search handlers show a modal dialog
 * and only on OK pass its result to a result control. Each result control is created on first use
 * and then kept in a field for later searches. CreateToolStrip builds a general strip, which
 * differs between desktop and non-desktop service mode, and a chart strip, and EnableMenuChart
 * switches the chart items on or off. Load restores window and dock state and may reopen a session
 * file. Closing stops the ping timer, removes the chart panels, asks whether to save a changed
 * session, then saves configuration and dock state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    //
    // Note: the interface IProject is defined within the main UI assembly
    // as this is the only way to allow e.g. the ModelEditors assembly to
    // access SmartClient functionality such as attribute widget creation
    //
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// Any result other than OK leaves the result control untouched. On OK the control is
        /// created if it does not exist yet. The same m_pSearchResultControl is shared with
        /// SearchById, WhereUsed and DisplaySearchObjectDialog, so whichever of them runs first
        /// creates it.
        /// </summary>
        private void MenuStrip_SearchByKey(object sender, EventArgs e)
        {
            SearchByKeyDialog pDialog = new SearchByKeyDialog();

            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                // This lazy creation is repeated in each search handler, so none of them depends
                // on another having run first.
                if(m_pSearchResultControl == null)
                {
                    m_pSearchResultControl = CreateSearchResultControl();
                }

                m_pSearchResultControl.ShowInfo(pDialog.ItemType, pDialog.SearchResult);
            }
        }
        /// <summary>
        /// The dialog result is ignored and no result control is created or updated here. Whatever
        /// this search does happens inside the dialog itself.
        /// </summary>
        private void MenuStrip_SearchFileContents(object sender, EventArgs e)
        {
            SearchFileContentDialog pDialog = new SearchFileContentDialog();

            pDialog.ShowDialog();
        }
        /// <summary>
        /// Follows the same pattern as search by key and feeds the same shared result control
        /// through ShowInfo.
        /// </summary>
        private void MenuStrip_SearchById(object sender, EventArgs e)
        {
            SearchByIdDialog pDialog = new SearchByIdDialog();

            if(pDialog.ShowDialog() == DialogResult.OK)
            {
                if(m_pSearchResultControl == null)
                {
                    m_pSearchResultControl = CreateSearchResultControl();
                }

                m_pSearchResultControl.ShowInfo(pDialog.ItemType, pDialog.SearchResult);
            }
        }
        /// <summary>
        /// Uses the shared result control, but calls ShowRelationshipInfos instead of ShowInfo,
        /// since this dialog's SearchResult holds relationship data.
        /// </summary>
        private void MenuStrip_WhereUsed(object sender, EventArgs e)
        {
            WhereUsedDialog pDialog = new WhereUsedDialog();
            
            if(pDialog.ShowDialog() == DialogResult.OK)
            {
                if(m_pSearchResultControl == null)
                {
                    m_pSearchResultControl = CreateSearchResultControl();
                }

                m_pSearchResultControl.ShowRelationshipInfos(pDialog.SearchResult);
            }
        }
        /// <summary>
        /// Starts the type search at the service's root folder.
        /// </summary>
        private void MenuStrip_SearchByType(object sender, EventArgs e)
        {
            DisplaySearchObjectDialog(m_pService.RootFolderId);
        }
        /// <summary>
        /// The folder id is set before ShowDialog so the dialog opens scoped to that folder. The
        /// extra braces after the constructor are only a plain block scope.
        /// </summary>
        private void DisplaySearchObjectDialog(string folderId)
        {
            SearchObjectDialog pDialog = new SearchObjectDialog();
            {
                pDialog.FolderId = folderId;
            }

            if(pDialog.ShowDialog() == DialogResult.OK)
            {
                if(m_pSearchResultControl == null)
                {
                    m_pSearchResultControl = CreateSearchResultControl();
                }

                m_pSearchResultControl.ShowObjectInfos(pDialog.SearchResult);
            }
        }
        /// <summary>
        /// The dialog gets the service at construction, unlike the parameterless search dialogs.
        /// Its results go to a separate, lazily created control,
        /// m_pAnnotatedItemsSearchResultControl, not to the shared search result control.
        /// </summary>
        private void MenuStrip_SearchAnnotatedItems(object sender, EventArgs e)
        {
            SearchAnnotatedItemsDialog pDialog = new SearchAnnotatedItemsDialog(m_pService);

            if (pDialog.ShowDialog() != DialogResult.OK)
                return;

            if (m_pAnnotatedItemsSearchResultControl == null)
            {
                m_pAnnotatedItemsSearchResultControl = CreateAnnotationTargetSearchResultControl();
            }

            m_pAnnotatedItemsSearchResultControl.ShowItemInfos(pDialog.SearchResult);
        }
        /// <summary>
        /// Mirrors the annotated-items search but keeps its own third result control,
        /// m_pAnnotationsSearchResultControl, so the three result views never replace each other's
        /// field.
        /// </summary>
        private void MenuStrip_SearchAnnotations(object sender, EventArgs e)
        {
            SearchAnnotationsDialog pDialog = new SearchAnnotationsDialog(m_pService);

            if (pDialog.ShowDialog() != DialogResult.OK)
                return;

            if (m_pAnnotationsSearchResultControl == null)
            {
                m_pAnnotationsSearchResultControl = CreateAnnotationsSearchResultControl();
            }

            m_pAnnotationsSearchResultControl.ShowItemInfos(pDialog.SearchResult);
        }
        /// <summary>
        /// Returns null, not an empty array, when either argument is null. Otherwise it returns the
        /// direct drop-down items whose Tag is a string equal to the control's runtime type name
        /// (Name only, without the namespace). Items in nested submenus are not searched. For
        /// example, a control whose runtime type is named ModelChartControl matches every child
        /// tagged "ModelChartControl"; if none match, the result is an empty array.
        /// </summary>
        private ToolStripItem[] ControlGetAssociatedMenuItem(IControl pControl, ToolStripMenuItem pParent)
        {
            if ((pControl == null) || (pParent == null))
            {
                return null;
            }

            List<ToolStripItem> pMenuItems = new List<ToolStripItem>();
            string sControlType = pControl.GetType().Name;

            foreach (ToolStripItem pMenuItem in pParent.DropDownItems)
            {
                // An item whose Tag is not a string is skipped, even if its ToString would match.
                if (pMenuItem.Tag is string && pMenuItem.Tag.ToString() == sControlType)
                {
                    pMenuItems.Add(pMenuItem);
                }
            }
            return pMenuItems.ToArray();
        }

        // Tool bar
        private ToolStripContainer CreateToolStrip()
        {
            #region Item Creation
            // Desktop mode creates the four session file buttons and no login button; otherwise
            // only the login button is created. This method leaves the other mode's fields
            // unassigned.
            if(m_pService.IsDesktop())
            {
                m_pBcFileNew = new ToolStripButton();
                m_pBcFileNew.ToolTipText = CL10nHelper.L10n("General.NewSession");
                m_pBcFileNew.Image = CImageHelper.GetImage("New");
                m_pBcFileNew.Click += new EventHandler(ToolBar_FileNew_Click);

                m_pBcFileOpen = new ToolStripButton();
                m_pBcFileOpen.ToolTipText = CL10nHelper.L10n("General.OpenSession");
                m_pBcFileOpen.Image = CImageHelper.GetImage("FolderBrowser-LoadChart");
                m_pBcFileOpen.Click += new EventHandler(ToolBar_FileOpen_Click);

                m_pBcFileSave = new ToolStripButton();
                m_pBcFileSave.ToolTipText = CL10nHelper.L10n("General.SaveSession");
                m_pBcFileSave.Image = CImageHelper.GetImage("MainMenu-Save");
                m_pBcFileSave.Click += new EventHandler(ToolBar_FileSave_Click);

                m_pBcFileSaveAs = new ToolStripButton();
                m_pBcFileSaveAs.ToolTipText = CL10nHelper.L10n("General.SaveSessionAs");
                m_pBcFileSaveAs.Image = CImageHelper.GetImage("MainMenu-SaveAs");
                m_pBcFileSaveAs.Click += new EventHandler(ToolBar_FileSaveAs_Click);
            }
            else
            {
                m_pBcLogin = new ToolStripButton();
                m_pBcLogin.ToolTipText = CL10nHelper.L10n("General.Login");
                m_pBcLogin.Image = CImageHelper.GetImage("Login");
                m_pBcLogin.Click += new EventHandler(ToolBar_Login_Click);
            }

            // The maximize button and all chart buttons below are created in both modes.
            m_pBcMaxTabControl = new ToolStripButton();
            m_pBcMaxTabControl.ToolTipText = CL10nHelper.L10n("General.MaximizeTabPanel");
            m_pBcMaxTabControl.Image = CImageHelper.GetImage("System-WindowMaximize");
            m_pBcMaxTabControl.Click += new EventHandler(ToolBar_MaxTabControl_Click);
            
            m_pBcChartSave = new ToolStripButton();
            m_pBcChartSave.ToolTipText = CL10nHelper.L10n("General.SaveChart");
            m_pBcChartSave.Image = CImageHelper.GetImage("ChartSave");
            m_pBcChartSave.Click += new EventHandler(ToolBar_ChartSave_Click);

            m_pBcChartSaveAs = new ToolStripButton();
            m_pBcChartSaveAs.ToolTipText = CL10nHelper.L10n("General.SaveChartAs");
            m_pBcChartSaveAs.Image = CImageHelper.GetImage("ChartSaveAs");
            m_pBcChartSaveAs.Click += new EventHandler(ToolBar_ChartSaveAs_Click);

            m_pBcChartCopyToClipboard = new ToolStripButton();
            m_pBcChartCopyToClipboard.ToolTipText = CL10nHelper.L10n("ToolTip.ChartCopyToClipboard");
            m_pBcChartCopyToClipboard.Image = CImageHelper.GetImage("ToolBar-ChartCopyToClipboard");
            m_pBcChartCopyToClipboard.Click += new EventHandler(ToolBar_ChartCopyToClipboard_Click);

            m_pBcChartPrint = new ToolStripButton();
            m_pBcChartPrint.ToolTipText = CL10nHelper.L10n("General.Print");
            m_pBcChartPrint.Image = CImageHelper.GetImage("System-Print");
            m_pBcChartPrint.Click += new EventHandler(ToolBar_ChartPrint_Click);

            m_pBcChartPrintPreview = new ToolStripButton();
            m_pBcChartPrintPreview.ToolTipText = CL10nHelper.L10n("General.PrintPreview");
            m_pBcChartPrintPreview.Image = CImageHelper.GetImage("System-PrintPreview");
            m_pBcChartPrintPreview.Click += new EventHandler(ToolBar_ChartPrintPreview_Click);

            m_pBcChartZoomIn = new ToolStripButton();
            m_pBcChartZoomIn.ToolTipText = CL10nHelper.L10n("ToolTip.ChartZoomIn");
            m_pBcChartZoomIn.Image = CImageHelper.GetImage("ToolBar-ChartZoomIn");
            m_pBcChartZoomIn.Click += new EventHandler(ToolBar_ChartZoomIn_Click);

            m_pBcChartZoomOut = new ToolStripButton();
            m_pBcChartZoomOut.ToolTipText = CL10nHelper.L10n("ToolTip.ChartZoomOut");
            m_pBcChartZoomOut.Image = CImageHelper.GetImage("ToolBar-ChartZoomOut");
            m_pBcChartZoomOut.Click += new EventHandler(ToolBar_ChartZoomOut_Click);

            // CheckOnClick lets a click toggle Checked. The handler is bound to CheckedChanged,
            // not Click, so setting Checked from code raises it as well.
            m_pBcChartShowGrid = new ToolStripButton(CImageHelper.GetImage("Chart-Grid"));
            m_pBcChartShowGrid.CheckOnClick = true;
            m_pBcChartShowGrid.CheckedChanged += new EventHandler(ToolBar_ShowGrid_PushedChanged);
            m_pBcChartShowGrid.ToolTipText = CL10nHelper.L10n("ToolTip.SwitchGrid");

            m_pBcChartShowImages = new ToolStripButton(CImageHelper.GetImage("Chart-ShowImages"));
            m_pBcChartShowImages.CheckOnClick = true;
            m_pBcChartShowImages.CheckedChanged += new EventHandler(ToolBar_ShowImages_PushedChanged);
            m_pBcChartShowImages.ToolTipText = CL10nHelper.L10n("ToolTip.SwitchImages");

            // The split button's main part and all four drop-down items share
            // ToolBar_Layout_Click. Each sender's Tag holds the ChartLayoutMode to apply: Default
            // for a click on the main part, a specific mode for each item.
            m_pBcChartLayout = new ToolStripSplitButton(CImageHelper.GetImage("Chart-LayoutHierarchical"));
            m_pBcChartLayout.ButtonClick += new EventHandler(ToolBar_Layout_Click);
            m_pBcChartLayout.ToolTipText = CL10nHelper.L10n("ToolTip.LayoutChart");
            m_pBcChartLayout.Tag = ChartLayoutMode.Default;

            m_pBcChartLayoutHierarchic = new ToolStripMenuItem();
            m_pBcChartLayoutHierarchic.Click += new EventHandler(ToolBar_Layout_Click);
            m_pBcChartLayoutHierarchic.Text = CL10nHelper.L10n("ContextMenu.LayoutHierarchic");
            m_pBcChartLayoutHierarchic.Tag = ChartLayoutMode.Hierarchical;
            m_pBcChartLayout.DropDownItems.Add(m_pBcChartLayoutHierarchic);

            m_pBcChartLayoutOrthogonal = new ToolStripMenuItem();
            m_pBcChartLayoutOrthogonal.Click += new EventHandler(ToolBar_Layout_Click);
            m_pBcChartLayoutOrthogonal.Text = CL10nHelper.L10n("ContextMenu.LayoutOrthogonal");
            m_pBcChartLayoutOrthogonal.Tag = ChartLayoutMode.Orthogonal;
            m_pBcChartLayout.DropDownItems.Add(m_pBcChartLayoutOrthogonal);

            m_pBcChartLayoutSymmetric = new ToolStripMenuItem();
            m_pBcChartLayoutSymmetric.Click += new EventHandler(ToolBar_Layout_Click);
            m_pBcChartLayoutSymmetric.Text = CL10nHelper.L10n("ContextMenu.LayoutSymmetric");
            m_pBcChartLayoutSymmetric.Tag = ChartLayoutMode.Symmetric;
            m_pBcChartLayout.DropDownItems.Add(m_pBcChartLayoutSymmetric);

            m_pBcChartLayoutTree = new ToolStripMenuItem();
            m_pBcChartLayoutTree.Click += new EventHandler(ToolBar_Layout_Click);
            m_pBcChartLayoutTree.Text = CL10nHelper.L10n("ContextMenu.LayoutTree");
            m_pBcChartLayoutTree.Tag = ChartLayoutMode.Tree;
            m_pBcChartLayout.DropDownItems.Add(m_pBcChartLayoutTree);

            m_pBcChartSynchronize = new ToolStripButton(CImageHelper.GetImage("System-Refresh"));
            m_pBcChartSynchronize.Click += new EventHandler(ToolBar_Synchronize_Click);
            m_pBcChartSynchronize.ToolTipText = CL10nHelper.L10n("ToolTip.Refresh");
            #endregion

            // Relies on IsDesktop giving the same answer as in the first check, because each array
            // below lists only the buttons created in the matching branch above.
            if (m_pService.IsDesktop())
            {
                m_pToolBarGeneral = new ToolStrip(new ToolStripItem[]
                    {
                        m_pBcFileNew,
                        m_pBcFileOpen,
                        m_pBcFileSave,
                        m_pBcFileSaveAs,
                        new ToolStripSeparator(),
                        m_pBcMaxTabControl
                    });
            }
            else
            {
                m_pToolBarGeneral = new ToolStrip(new ToolStripItem[]
                    {
                        m_pBcLogin,
                        new ToolStripSeparator(),
                        m_pBcMaxTabControl
                    });
            }

            // Groups the chart commands as file and print, zoom, view toggles with layout, and
            // refresh, with separators between the groups.
            m_pToolBarChart = new ToolStrip(new ToolStripItem[]
                {
                    m_pBcChartSave,
                    m_pBcChartSaveAs,
                    m_pBcChartCopyToClipboard,
                    m_pBcChartPrintPreview,
                    m_pBcChartPrint,
                    new ToolStripSeparator(),
                    m_pBcChartZoomIn,
                    m_pBcChartZoomOut,
                    new ToolStripSeparator(),
                    m_pBcChartShowImages,
                    m_pBcChartShowGrid,
                    m_pBcChartLayout,
                    new ToolStripSeparator(),
                    m_pBcChartSynchronize
                });
            
            // Both strips go into the top panel in this order, general first. The container is
            // kept in m_pToolBar and also returned for the caller to place on the form.
            m_pToolBar = new ToolStripContainer();
            m_pToolBar.TopToolStripPanel.Controls.AddRange(
                new Control[]
                {
                    m_pToolBarGeneral,
                    m_pToolBarChart
                });

            return m_pToolBar;
        }

        /// <summary>
        /// When the tick arrives on a thread other than the main form's, the method queues itself
        /// on the form through BeginInvoke and returns at once. The queued call then passes the
        /// InvokeRequired check and does the work.
        /// </summary>
        private void m_pPingTimer_Tick(Object sender, EventArgs e)
        {
            // It seems that this code is the only way to let a windows form
            // perform an action as result of a Tick event raise by a timer
            // which resides on another windows form, in which the timer's
            // start methode has been called.
            if (((Control)m_pMainForm).InvokeRequired)
            {
                // The delegate wraps this same method, and the original sender and arguments are
                // passed through unchanged.
                OnPingTimerTickDelegate pDelegate = new OnPingTimerTickDelegate(m_pPingTimer_Tick);

                ((Control)m_pMainForm).BeginInvoke(pDelegate, new object[] { sender, e });
                return;
            }

            // Stopping the timer during the keep-alive call keeps further ticks from stacking up
            // while the call is still running.
            m_pPingTimer.Stop();

            try
            {
                // Only ServiceErrorException is caught and logged. Any other exception leaves the
                // method before Start, so the timer stays stopped.
                m_pService.ServiceKeepAlive();
            }
            catch (ServiceErrorException ex)
            {
                m_pService.LogMessage(LogMsgType.Error, "KeepAlive failed: " + ex.Message);
            }

            // Restarts the timer whether the keep-alive succeeded or failed with a logged
            // ServiceErrorException.
            m_pPingTimer.Start();
        }

        /// <summary>
        /// m_pService is assigned first from the main form. The search and toolbar handlers in this
        /// class read it, so they depend on Load having run.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            m_pService = m_pMainForm.DataService;

            DisplayControls();
            // Window size comes back before the dock layout, and a session is opened only after
            // both have been restored.
            LoadWindowState((MainForm)m_pMainForm);
            LoadDockState();
            // A null or empty FileName skips both OpenFile and RefreshAll.
            if (!string.IsNullOrEmpty(zipFile.FileName))
            {
                OpenFile(zipFile.FileName);
                RefreshAll();
            }
            // Plugins are initialized last, so they get the service, the form and the menu after
            // the layout and any session have been loaded.
            PluginManager.InitializePlugins(m_pService, m_pMainForm, m_pMenu);
        }

        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // stop this timer at the beginning, 
            // as the opening of the save dialog cause the FormClosing to be called for the main form multiple times, also the KeepAlive is a client/server reference??
            // and because the timer takes a little bit longer, than the opening of the save dialog => stop this timer first!!
            // fur additional information see: https://stackoverflow.com/questions/31024562/timer-is-still-used-after-disposing-and-after-application-exit 
            m_pPingTimer.Stop();

            // delete all UI Controls as they cause memory leaks, DiagramControl, AttributePanel
            if (!MainForm_ClosingControls())
            {
                // Cancelling here leaves the ping timer stopped, because nothing on this path
                // starts it again.
                e.Cancel = true;
                return;
            }

            // By the time this prompt appears, the chart panels have already been removed by
            // MainForm_ClosingControls, even if the user later chooses Cancel.
            if (zipFile.Changed)
            { 
                DialogResult pResult = MessageBox.Show(
                    (Form)m_pMainForm, 
                    "Current session has been changed. Do you want to save it before exiting the program?", 
                    CL10nHelper.L10n("General.Exit"),
                    MessageBoxButtons.YesNoCancel, 
                    MessageBoxIcon.Question);
            
                // Yes saves and continues closing. No falls through and closes without saving.
                // Cancel aborts the close.
                if (pResult == DialogResult.Yes)
                {
                    // A session that has never been saved has no file name, so it goes through
                    // SaveSessionAs instead of SaveSession.
                    if (string.IsNullOrEmpty(zipFile.FileName))
                    {
                       SaveSessionAs();
                    }
                    else
                    {
                       SaveSession(zipFile.FileName);
                    }
                }
                else if (pResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // These steps run only once the close is no longer cancelled. Configuration is saved
            // first, then the start form is closed, then the dock state is saved.
            ConfigurationHelper.Save();
            StartForm.Close();
            SaveDockState();
            
            // Each bitmap is set to null after Dispose, so if Closing runs again, the
            // null-conditional call skips it instead of disposing it a second time.
            m_pInfoBitmap?.Dispose();
            m_pInfoBitmap = null;
           
            m_pWarningBitmap?.Dispose();
            m_pWarningBitmap = null;
            
            m_pErrorBitmap?.Dispose();
            m_pErrorBitmap = null;
        }

        /// <summary>
        /// Window state is saved before any panel is removed, and it is saved even if the close is
        /// then cancelled.
        /// </summary>
        private bool MainForm_ClosingControls()
        {
            // first save the dimensions of the current MainForm
            SaveWindowState((MainForm)m_pMainForm);

            // Attention: iterate all open panels of the MainForm (instead of tracking all opened SmartClient panels, like ModelChartControls, DataChartControls etc.),es
            // because the docking environment might already contain one or more instances
            List<IControl> m_pControls = new List<IControl>(m_pMainForm.AllControls);

            // The loop walks a copy of AllControls, because RemoveControl changes the form's own
            // collection while the loop is still running. Only data, model, package and
            // organization chart controls are removed; all other panels are skipped.
            foreach (IControl pControl in m_pControls)
            {
                // clear all dynamic controls, created by the SmartClient
                if ((pControl is RaltaDor.IceNet.Client.Studio.Controls.DataChart.IDataChartControl) ||
                    (pControl is RaltaDor.IceNet.Client.Studio.Controls.ModelChart.IModelChartControl) ||
                    (pControl is RaltaDor.IceNet.Client.Studio.Controls.PackageChart.IPackageChartControl) ||
                    (pControl is RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart.IOrganizationChartControl))
                {
                    // now, remove the control and check if it's possible
                    m_pMainForm.RemoveControl(pControl);
                }
                else
                {
                    continue;
                }

                // this code is redundant within the ElementInstanceControl: prevent that the suer can close all non dynamic panels by getting rid of this check
                if (m_pMainForm.Contains(pControl))
                {
                    // If the form still contains a control after RemoveControl, the method returns
                    // false right away. Chart controls later in the list are then left in place,
                    // and the caller cancels the close.
                    return false;
                }
            }

            // everythings seems to be FINE
            return true;
        }

        /// <summary>
        /// Sets every chart menu entry and every chart toolbar button to the same Enabled value.
        /// The general strip's buttons are not affected. The four layout items are not set one by
        /// one; they sit inside m_pBcChartLayout, which is.
        /// </summary>
        private void EnableMenuChart(bool enable)
        {
	        m_pMcChartCopyPicture.Enabled = enable;    
	        m_pMcChartPrint.Enabled = enable;          
	        m_pMcChartPrintPreview.Enabled = enable;   
	        m_pMcChartPrintOptions.Enabled = enable;   
	        m_pMcChartSave.Enabled = enable;           
	        m_pMcChartSaveAs.Enabled = enable;         
	        m_pMcChartExport.Enabled = enable;		
            
            // the most important links
            m_pMcChartSave.Enabled = enable;
            m_pBcChartSave.Enabled = enable;
            m_pMcChartSaveAs.Enabled = enable;
            m_pBcChartSaveAs.Enabled = enable;

            // the toolbar items
            m_pBcChartCopyToClipboard.Enabled = enable;
            m_pBcChartZoomIn.Enabled = enable;
            m_pBcChartZoomOut.Enabled = enable;
            m_pBcChartPrintPreview.Enabled = enable;
            m_pBcChartPrint.Enabled = enable;
            m_pBcChartShowImages.Enabled = enable;
            m_pBcChartShowGrid.Enabled = enable;
            m_pBcChartLayout.Enabled = enable;
            m_pBcChartSynchronize.Enabled = enable;
	        
        }

        /// <summary>
        /// A chart tab becomes m_pChartCurrent, and it is also stored in the field for its own
        /// kind. The grid and image toggles are then synced from that control's ShowGrid and
        /// ShowImages.
        /// </summary>
        private void MainForm_SelectedTabChanged(object sender, RaltaDor.IceNet.Client.Studio.UI.ControlEventArgs e)
        {
            if ((e.Control is IDataChartControl) ||
                (e.Control is IModelChartControl) ||
                (e.Control is IPackageChartControl) ||
                (e.Control is IOrganizationChartControl))
            {
                // store the current control
                m_pChartCurrent = e.Control;

                EnableMenuChart(true);

                if (e.Control is IDataChartControl)
                {
                    // The per-kind fields are never cleared here, so each one keeps the last
                    // selected control of its kind after the user switches to another tab.
                    m_pDataChartCurrent = (IDataChartControl)e.Control;
                    ToolBar_SetShowImages(m_pDataChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pDataChartCurrent.ShowGrid);
                }
                else if (e.Control is IModelChartControl)
                {
                    m_pModelChartCurrent = (IModelChartControl)e.Control;
                    ToolBar_SetShowImages(m_pModelChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pModelChartCurrent.ShowGrid);
                }
                else if (e.Control is IPackageChartControl)
                {
                    m_pPackageChartCurrent = (IPackageChartControl)e.Control;
                    ToolBar_SetShowImages(m_pPackageChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pPackageChartCurrent.ShowGrid);
                }              
                else if (e.Control is IOrganizationChartControl)
                {
                    m_pOrganizationChartCurrent = (IOrganizationChartControl)e.Control;
                    ToolBar_SetShowImages(m_pOrganizationChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pOrganizationChartCurrent.ShowGrid);
                }
                
                // This repeats the EnableMenuChart(true) call made before the type checks.
                EnableMenuChart(true);
            }
            else
            {
                // clear the current control: no list, not model editor
                m_pChartCurrent = null;
                
                // we cannot copy to clipboard, as we don't have a diagram control
                EnableMenuChart(false);
            }
            
            // This check runs for every selected control, chart or not. When GuiEnabled is true,
            // GuiAccess.Enabled is set to false.
            if (e.Control.GuiAccess.GuiEnabled)
            {
                e.Control.GuiAccess.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the same GuiAccess rule as the tab change handler, but at the moment a control
        /// is added to the form.
        /// </summary>
        private void MainForm_AfterControlAdded(object sender, RaltaDor.IceNet.Client.Studio.UI.ControlEventArgs e)
        {
            if (e.Control.GuiAccess.GuiEnabled)
            {
                e.Control.GuiAccess.Enabled = false;
            }
        }
    }
}
