/*
 * Reacts to events raised by the chart controls, the folder browser and the model navigator hosted
 * in the main form. When a hosted control is about to be removed, an unsaved chart prompts the
 * user, who may cancel the removal, and any cached panel or current-chart field pointing at that
 * control is cleared. The MenuRequested handlers store the clicked item's id and type in
 * m_tmpItemId and m_tmpItemType, and most later click handlers read the item from those fields
 * rather than from their own arguments, so a MenuRequested event must come first. Chart, image
 * viewer and file repository controls are created on first use and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.ImageLib;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.ImageViewer;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI.WebService;
using System.Drawing.Printing;
using System.Linq;


namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// Runs before the main form removes a hosted control. It does up to three things: for an
        /// unsaved chart it asks the user to save and can veto the removal through e.Cancel; it
        /// resets the current-chart state when that chart is the active one; and it nulls whichever
        /// cached panel field refers to the control. The four chart blocks are identical apart from
        /// the interface and the typed current-chart field they clear.
        /// </summary>
        private void MainForm_BeforeControlRemove(object sender, ControlCancelEventArgs e)
        {
            if (e.Control is IDataChartControl)
            {
                IDataChartControl control = (IDataChartControl)e.Control;

                if (!control.IsSaved)
                {
                    // Yes saves the chart, No lets the removal go ahead without saving, and Cancel
                    // vetoes the removal.
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        // A failed save sets e.Cancel without leaving the method, so the
                        // current-chart reset and field clearing below still run.
                        if (!control.Save())
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        // Returning here skips every later step, so the fields stay as they were
                        // while the control remains hosted.
                        e.Cancel = true;
                        return;
                    }
                }

                // Only the active chart clears the shared state. Removing a chart that is not
                // active leaves m_pChartCurrent, the chart menu and the toolbar toggles unchanged.
                if (e.Control == this.m_pChartCurrent)
                {
                    this.m_pChartCurrent = null;
                    this.m_pDataChartCurrent = null;
                    // With no active chart left, the chart menu is disabled and the show-images
                    // and show-grid toolbar buttons are set off.
                    EnableMenuChart(false);
                    ToolBar_SetShowImages(false);
                    ToolBar_SetShowGrid(false);
                }
            }

            // Same prompt-and-reset sequence as the data chart block. This one clears
            // m_pModelChartCurrent.
            if (e.Control is IModelChartControl)
            {
                IModelChartControl control = (IModelChartControl)e.Control;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if (e.Control == this.m_pChartCurrent)
                {
                    this.m_pChartCurrent = null;
                    this.m_pModelChartCurrent = null;
                    EnableMenuChart(false);
                    ToolBar_SetShowImages(false);
                    ToolBar_SetShowGrid(false);
                }
            }

            // Same sequence for package charts. It clears m_pPackageChartCurrent when this chart
            // is the active one.
            if (e.Control is IPackageChartControl)
            {
                IPackageChartControl control = (IPackageChartControl)e.Control;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if (e.Control == this.m_pChartCurrent)
                {
                    this.m_pChartCurrent = null;
                    this.m_pPackageChartCurrent = null;
                    EnableMenuChart(false);
                    ToolBar_SetShowImages(false);
                    ToolBar_SetShowGrid(false);
                }
            }

            // Same sequence for organization charts. It clears m_pOrganizationChartCurrent when
            // this chart is the active one.
            if (e.Control is IOrganizationChartControl)
            {
                IOrganizationChartControl control = (IOrganizationChartControl)e.Control;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                if (e.Control == this.m_pChartCurrent)
                {
                    this.m_pChartCurrent = null;
                    this.m_pOrganizationChartCurrent = null;
                    EnableMenuChart(false);
                    ToolBar_SetShowImages(false);
                    ToolBar_SetShowGrid(false);
                }
            }

            // Each cached panel field that matches the removed control is set to null. Handlers
            // such as FolderBrowser_ObjectSelected check these fields for null before use, and the
            // lazy creators in FolderBrowser_ViewImage and FolderBrowser_FileViewRequested build a
            // new control when the field is null. A stale reference would instead send calls to a
            // control that is no longer hosted.
            if (e.Control == this.m_pObjectAttributes)
            {
                this.m_pObjectAttributes = null;
            }
            else if (e.Control == this.m_pRelAttributes)
            {
                this.m_pRelAttributes = null;
            }
            else if (e.Control == this.m_pSysAuthNavigator)
            {
                this.m_pSysAuthNavigator = null;
            }
            else if (e.Control == this.m_pQualificationNavigator)
            {
                this.m_pQualificationNavigator = null;
            }
            else if (e.Control == this.m_pFileRepository)
            {
                this.m_pFileRepository = null;
            }
            else if (e.Control == this.m_pFolderBrowser)
            {
                this.m_pFolderBrowser = null;
            }
            else if (e.Control == this.m_pImageViewer)
            {
                this.m_pImageViewer = null;
            }
            else if (e.Control == this.m_pModelNavigator)
            {
                this.m_pModelNavigator = null;
            }
            else if (e.Control == this.m_pLogPanel)
            {
                this.m_pLogPanel = null;
            }
            else if (e.Control == this.m_pUserAdminBrowser)
            {
                this.m_pUserAdminBrowser = null;
            }
            else if (e.Control == this.m_pVaultsNavigatorControl)
            {
                this.m_pVaultsNavigatorControl = null;
            }
            else if (e.Control == this.m_pNumberRangeNavigator)
            {
                this.m_pNumberRangeNavigator = null;
            }
            else if (e.Control == this.m_pMarkupPreviewControl)
            {
                this.m_pMarkupPreviewControl = null;
            }
            else if (e.Control == this.m_pDatabaseStatusControl)
            {
                this.m_pDatabaseStatusControl = null;
            }
            else if (e.Control == this.m_pSearchResultControl)
            {
                this.m_pSearchResultControl = null;
            }
            else if (e.Control == this.m_pAnnotatedItemsSearchResultControl)
            {
                this.m_pAnnotatedItemsSearchResultControl = null;
            }
            else if (e.Control == this.m_pPolicyClassNavigator)
            {
                this.m_pPolicyClassNavigator = null;
            }
            else if (e.Control == this.m_pPolicyNavigator)
            {
                this.m_pPolicyNavigator = null;
            }

            // Runs for every removed control, including one whose removal was cancelled above. If
            // the control's GuiAccess reports GuiEnabled, its Enabled flag is set to true.
            if (e.Control.GuiAccess.GuiEnabled)
            {
                e.Control.GuiAccess.Enabled = true;
            }
        }

        // Before closing the application aks the user if he wants to save his chart
        private bool SaveChartsIfChanged()
        {
            // Stops at the first chart the user declines to release. For example, with three
            // unsaved charts where the user picks Cancel on the second, the method returns false
            // and the third chart is never prompted.
            foreach (IControl control in m_pMainForm.AllControls)
            {
                if(!SaveChartIfChanged(control))
                {
                    return false;
                }
            }
            return true;
        }

        // Before closing the application aks the user if he wants to save his chart
        private bool SaveChartIfChanged(IControl pControl)
        {
            // Each chart branch asks only when IsSaved is false. The method returns false when the
            // user picks Cancel or when Save fails, and true after a successful save or a No
            // answer.
            if (pControl is IDataChartControl)
            {
                IDataChartControl control = (IDataChartControl)pControl;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if(res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            return false;
                        }
                    }
                    else if(res == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pControl is IModelChartControl)
            {
                IModelChartControl control = (IModelChartControl)pControl;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            return false;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pControl is IPackageChartControl)
            {
                IPackageChartControl control = (IPackageChartControl)pControl;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            return false;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (pControl is IOrganizationChartControl)
            {
                IOrganizationChartControl control = (IOrganizationChartControl)pControl;

                if (!control.IsSaved)
                {
                    DialogResult res = MessageBox.Show(CL10nHelper.L10n("Message.SaveChart"), CL10nHelper.L10n("Message.IceDotNetStudioTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        if (!control.Save())
                        {
                            return false;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
                return true;
            }

            // A control that is none of the four chart types has nothing to save, so it never
            // blocks the caller.
            return true;
        }

        private void FolderBrowser_FolderDoubleClick(object sender, FolderEventArgs e)
        {
            // The new details control is stored in m_pFolderDetails, replacing any earlier
            // reference, and is displayed as a new view before its contents are filled for the
            // double-clicked folder.
            m_pFolderDetails = CreateFolderDetailsControl(e.FolderId);
            m_pMainForm.DisplayControl(m_pFolderDetails, DisplayStyle.ShowNew);
            m_pFolderDetails.ShowFolderContents(e.FolderId, false);
        }

        private void FolderBrowser_ObjectSelected(object sender, ObjectEventArgs e)
        {
            // The attributes panel may have been removed, in which case BeforeControlRemove set
            // this field to null, so selection updates are skipped rather than sent to a missing
            // control.
            if (m_pObjectAttributes != null)
            {
                m_pObjectAttributes.DisplayAttributes(e.ObjectId);
            }
        }

        private void FolderBrowser_ObjectDoubleClick(object sender, ObjectEventArgs e)
        {
            // Uses the item stored by the last MenuRequested event, not e.ObjectId. Chart items
            // are opened as charts, and every other item type opens a details view instead.
            if (m_tmpItemType == ItemType.DataChart || m_tmpItemType == ItemType.ModelChart || m_tmpItemType == ItemType.PackageChart || m_tmpItemType == ItemType.OrganizationChart)
            {
                FolderBrowser_LoadChart(sender, e);
                return;
            }

            // The stored item id is passed in both the first and last id positions of the
            // constructor.
            ItemDetailsControl pControl = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, m_tmpItemId, m_tmpItemType, m_tmpItemId);
            m_pMainForm.DisplayControl(pControl, DisplayStyle.ShowNew);
        }

        private void FolderBrowser_RelationshipSelected(object sender, RelationshipEventArgs e)
        {
            if(m_pRelAttributes != null)
            {
                m_pRelAttributes.DisplayAttributes(e.RelationshipId);
            }
        }

        private void FolderBrowser_MenuRequested(object sender, MenuRequestEventArgs e)
        {
            // Records the right-clicked item so that the context-menu handlers below (ShowDetails,
            // ViewImage, LoadChart and so on) know which item to act on.
            m_tmpItemId   = e.ItemId;
            m_tmpItemType = e.ItemType;
        }

        private void FolderBrowser_NewBrowser(object sender, EventArgs e)
        {
            IFolderBrowserControl pControl = CreateFolderBrowser();
            m_pMainForm.DisplayControl(pControl, DisplayStyle.ShowNew);
        }

        private void FolderBrowser_ShowDetails(object sender, EventArgs e)
        {
            ItemDetailsControl pControl = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, m_tmpItemId, m_tmpItemType, m_tmpItemId);
            m_pMainForm.DisplayControl(pControl, DisplayStyle.ShowNew);
        }

        private void FolderBrowser_ShowFolderContentInChart(object sender, EventArgs e)
        {
            // Uses the existing data chart if there is one and creates one only when none exists,
            // so repeated requests all go into the same chart.
            if(m_pDataChartCurrent == null)
            {
                m_pDataChartCurrent = CreateDataChart();
            }

            // Only the service call and the chart update are inside the try block. An exception
            // thrown while creating the chart above is not passed to ManageException.
            try
            {
                // m_tmpItemId is treated as a folder id here. The objects returned in the out
                // array are handed straight to the chart.
                m_pService.FolderGetObjects(m_tmpItemId, out ObjectInfo[] objs);
                m_pDataChartCurrent.ShowObjects(objs);
            }
            catch (Exception exp)
            {
                ManageException(exp);
            }
        }

        private void FolderBrowser_FindObjectInFolder(object sender, EventArgs e)
        {
            DisplaySearchObjectDialog(m_tmpItemId);
        }

        // Show the selected element in chart
        private void FolderBrowser_ShowObjectInChart(object sender, EventArgs e)
        {
            if(m_pDataChartCurrent == null)
            {
                m_pDataChartCurrent = CreateDataChart();
            }

            // Shows the item stored by the last MenuRequested event in the current data chart,
            // which is created first if none exists.
            m_pDataChartCurrent.ShowObject(m_tmpItemId);
        }

        private void FolderBrowser_ViewImage(object sender, EventArgs e)
        {
            if(m_pImageViewer == null)
            {
                // The viewer is created once and kept in m_pImageViewer. Later requests reuse it
                // until BeforeControlRemove clears the field.
                m_pImageViewer = CreateImageViewer();
            }

            m_pImageViewer.ShowImage(m_tmpItemId);
        }

        private void FolderBrowser_LoadChart(object sender, EventArgs e)
        {
            // The stored item must have a chart file behind it. Otherwise a warning is shown and
            // nothing is opened.
            if (WebServiceHelper.FileExists(m_tmpItemId))
            {
                switch (m_tmpItemType)
                {
                case ItemType.DataChart:
                    // The returned chart is not stored here; the next line calls through
                    // m_pDataChartCurrent, so that field must refer to a chart by the time it
                    // runs. The same pattern repeats for the other three chart types.
                    CreateDataChart();
                    m_pDataChartCurrent.LoadChart(m_tmpItemId);
                    // After loading, the toolbar's show-images and show-grid toggles are synced
                    // with the settings of the chart that was just loaded.
                    ToolBar_SetShowImages(m_pDataChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pDataChartCurrent.ShowGrid);
                    break;
                case ItemType.ModelChart:
                    CreateModelChart();
                    m_pModelChartCurrent.LoadChart(m_tmpItemId);
                    ToolBar_SetShowImages(m_pModelChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pModelChartCurrent.ShowGrid);
                    break;
                case ItemType.PackageChart:
                    CreatePackageChart();
                    m_pPackageChartCurrent.LoadChart(m_tmpItemId);
                    ToolBar_SetShowImages(m_pPackageChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pPackageChartCurrent.ShowGrid);
                    break;
                case ItemType.OrganizationChart:
                    CreateOrganizationChart();
                    m_pOrganizationChartCurrent.LoadChart(m_tmpItemId);
                    ToolBar_SetShowImages(m_pOrganizationChartCurrent.ShowImages);
                    ToolBar_SetShowGrid(m_pOrganizationChartCurrent.ShowGrid);
                    break;
                // Item types other than the four chart types do nothing, even when a file exists.
                default: break;
                }
            }
            else
            {
                MessageBox.Show("Chart object does not contains chart file.", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void FolderBrowser_FileViewRequested(object sender, FileViewEventArgs e)
        {
            if(m_pFileRepository == null)
            {
                // The repository control is created and displayed in the main area only once.
                // Later requests reuse it until its removal clears the field.
                m_pFileRepository = CreateFileRepository();
                m_pMainForm.DisplayControl(m_pFileRepository, DisplayStyle.ShowInMain);
            }

            ((Control)m_pFileRepository).Show();

            // The file id, view version and open flag come straight from the event arguments, not
            // from the stored menu item.
            m_pFileRepository.ViewFile(e.FileId, e.ViewVersion, e.OpenFile);
        }

        private void FolderBrowser_FileEditRequested(object sender, FileEventArgs e)
        {
            if (m_pFileRepository == null)
            {
                m_pFileRepository = CreateFileRepository();
                m_pMainForm.DisplayControl(m_pFileRepository, DisplayStyle.ShowInMain);
            }

            ((Control)m_pFileRepository).Show();

            // Same flow as the view handler, but it requests editing of the given file version.
            m_pFileRepository.EditFile(e.FileId, e.FileVersion, e.OpenFile);
        }

        private void ModelNavigator_MenuRequested(object sender, MenuRequestEventArgs e)
        {
            // Stores the right-clicked navigator item for the sort, show-in-chart and details menu
            // handlers that follow.
            m_tmpItemId = e.ItemId;
            m_tmpItemType = e.ItemType;
        }

        private void ModelNavigator_SortObjTypeAttrDefs(object sender, EventArgs e)
        {
            try
            {
                // The dialog is built for the stored item. This handler passes true, and the
                // relationship-type handler below is identical except that it passes false.
                AttrDefIndiciesSetDialog pDialog = new AttrDefIndiciesSetDialog(m_pService, m_tmpItemId, true);
                // The dialog is modal, so this handler returns only after it closes. Failures
                // while building or showing it go to ManageException.
                pDialog.ShowDialog();
            }
            catch (Exception exp)
            {
                ManageException(exp);
            }
        }

        private void ModelNavigator_SortRelTypeAttrDefs(object sender, EventArgs e)
        {
            try
            {
                AttrDefIndiciesSetDialog pDialog = new AttrDefIndiciesSetDialog(m_pService, m_tmpItemId, false);
                pDialog.ShowDialog();
            }
            catch (Exception exp)
            {
                ManageException(exp);
            }
        }

        private void ModelNavigator_ShowObjectTypeInChart(object sender, EventArgs e)
        {
            if (m_pModelChartCurrent == null)
            {
                // The model chart is created before the name lookup, so it exists even if the
                // lookup below finds no name.
                m_pModelChartCurrent = CreateModelChart();
            }

            string strObjTypeName = Service_ObjTypeGetNameById(m_tmpItemId);
            // A null or empty type name skips the display, so an unknown id adds nothing to the
            // chart.
            if(!string.IsNullOrEmpty(strObjTypeName))
            {
                m_pModelChartCurrent.DisplayObjectType(strObjTypeName, m_tmpItemId);
            }
        }

        private void ModelNavigator_ShowRelTypeInChart(object sender, EventArgs e)
        {
            if (m_pModelChartCurrent == null)
            {
                m_pModelChartCurrent = CreateModelChart();
            }

            string strRelTypeName = Service_RelTypeGetNameById(m_tmpItemId);
            // Same guard as for object types: nothing is drawn unless the relationship-type name
            // lookup returns text.
            if (!string.IsNullOrEmpty(strRelTypeName))
            {
                m_pModelChartCurrent.DisplayRelType(strRelTypeName, m_tmpItemId);
            }
        }

        private void ModelNavigator_DetailsRequested(object sender, EventArgs e)
        {
            // Unlike the other details handlers, this one reads the item from the clicked menu
            // item's Tag rather than from m_tmpItemId. The sender must be a ToolStripMenuItem
            // whose Tag holds a MenuRequestEventArgs; another sender type makes the cast throw,
            // and a null Tag makes the property access below throw.
            MenuRequestEventArgs item = (MenuRequestEventArgs)((ToolStripMenuItem)sender).Tag;

            IItemDetailsControl pControl = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, item.ItemId, item.ItemType, item.ItemId);
            m_pMainForm.DisplayControl(pControl, DisplayStyle.ShowNew);
        }

        private void DataChart_ObjectSelected(object sender, ObjectEventArgs e)
        {
            // As in the folder browser handler, selection updates are skipped while no attributes
            // panel is hosted.
            if(m_pObjectAttributes != null)
            {
                m_pObjectAttributes.DisplayAttributes(e.ObjectId);
            }
        }

        private void DataChart_RelationshipSelected(object sender, RelationshipEventArgs e)
        {
            if(m_pRelAttributes != null)
            {
                m_pRelAttributes.DisplayAttributes(e.RelationshipId);
            }
        }

        /// <summary>
        /// Fills the chart's context menu through e.ToolStripMenuItems and stores the clicked item
        /// for the click handlers. Relationships and objects each get a single Show Details entry,
        /// empty space (ItemType.None) gets a single New Chart entry, and any other item type gets
        /// an empty array.
        /// </summary>
        private void DataChart_MenuRequested(object sender, MenuRequestEventArgs e)
        {
            // These fields must be set before the menu is shown, because
            // DataChart_DetailsRequested reads the item from them when an entry is clicked.
            m_tmpItemId = e.ItemId;
            m_tmpItemType = e.ItemType;

            List<ToolStripMenuItem> tsmi = new List<ToolStripMenuItem>(4);

            switch (e.ItemType)
            {
            case ItemType.Rel:
            {
                ToolStripMenuItem newItem = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                newItem.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                newItem.Click += new EventHandler(DataChart_DetailsRequested);
                tsmi.Add(newItem);
            }
            break;
            case ItemType.Obj:
            {
                ToolStripMenuItem newItem = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                newItem.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                newItem.Click += new EventHandler(DataChart_DetailsRequested);
                tsmi.Add(newItem);
            }
            break;
            case ItemType.None:
            {
                ToolStripMenuItem newItem = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.NewChart"));
                newItem.ImageIndex = CImageHelper.GetIndex("System-DataChart");
                newItem.Click += new EventHandler(DataChart_NewChart);
                tsmi.Add(newItem);
            }
            break;
            }

            // Replaces whatever items the event already held with the list built here, which has
            // at most one entry.
            e.ToolStripMenuItems = tsmi.ToArray();
        }

        private void DataChart_NewChart(object sender, EventArgs e)
        {
            // The created chart is not kept here.
            CreateDataChart();
        }

        private void DataChart_DetailsRequested(object sender, EventArgs e)
        {
            // Opens details for the item stored by DataChart_MenuRequested, so it reflects the
            // most recently right-clicked chart element.
            ItemDetailsControl pControl = new ItemDetailsControl(m_pService, m_pMainForm, typeof(ItemDetailsControl).Name, m_tmpItemId, m_tmpItemType, m_tmpItemId);
            m_pMainForm.DisplayControl(pControl, DisplayStyle.ShowNew);
        }

    }
}
