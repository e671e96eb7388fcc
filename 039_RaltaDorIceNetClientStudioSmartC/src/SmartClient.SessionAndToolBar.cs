/*
 * Handles session-file commands (new, open, save, save as) through the desktop service and keeps
 * the main form title in step with the session's file name and unsaved flag, both held in zipFile.
 * Opening runs SaveBeforeOpen when needed, then ClearAll, OpenFile, RefreshAll and a final title
 * update, in that order. Saves first call SaveChartsIfChanged and stop when it reports false. The
 * file also relays rename events between the folder browser, folder details and object attributes,
 * shows service log messages in the status bar, and routes toolbar chart commands to whichever
 * typed chart field matches m_pChartCurrent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using si = RaltaDor.IceNet.Client.ImageLib.CImages;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Controls.WebBrowser;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
    /// <summary>
    /// Define smartclient project.
    /// </summary>
    public partial class SmartClient : IProject
    {
        /// <summary>
        /// Unsaved changes trigger SaveBeforeOpen first, and a Cancel or a failed save there ends
        /// the command before any dialog appears. When a session file is already known, the dialog
        /// starts on that file and its folder.
        /// </summary>
        private void MenuStrip_Open(object sender, EventArgs e)
        {
            if (zipFile.Changed)
            {
                if (!SaveBeforeOpen())
                    return;
            }

            OpenFileDialog pDialog = new OpenFileDialog();

            pDialog.DefaultExt = "icestudioprj";
            pDialog.Filter = "Ice.NET session project (*.icestudioprj)|*.icestudioprj|All files (*.*)|*.*";
            pDialog.Title = "Open Ice.NET session project";

            if (!String.IsNullOrEmpty(zipFile.FileName))
            {
                pDialog.FileName = zipFile.FileName;
                pDialog.InitialDirectory = Path.GetDirectoryName(zipFile.FileName);
            }

            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                // Clearing before loading means a failed load leaves an empty new session rather
                // than the previous one.
                ClearAll();
                OpenFile(pDialog.FileName);

                // Runs only when the dialog was confirmed; the title takes the name set by a
                // successful load, or the new-session text when the load failed.
                RefreshAll();
                ChangeDesktopFileName(this.zipFile.FileName, false);
            }
        }

        /// <summary>
        /// Save current opened session (or choose one to save).
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arg</param>
        private void MenuStrip_Save(object sender, EventArgs e)
        {
            // SaveChartsIfChanged runs before anything else, and a false result skips the session
            // save entirely.
            bool changed = SaveChartsIfChanged();
            if (!changed)
                return;
            // A session that has never been saved has no file name, so Save falls back to the Save
            // As dialog.
            if (String.IsNullOrEmpty(zipFile.FileName))
            {
                SaveSessionAs();
                return;
            }
            SaveSession(this.zipFile.FileName);
        }

        /// <summary>
        /// Save current opened session (choosing file always).
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arg</param>
        private void MenuStrip_SaveAs(object sender, EventArgs e)
        {
            bool changed = SaveChartsIfChanged();
            if (!changed)
                return;
            SaveSessionAs();
        }

        /// <summary>
        /// Keeps the current name and marks the session unsaved. ChangeDesktopFileName returns
        /// early when the session is already unsaved under the same name, so repeated touches do
        /// not rewrite the title.
        /// </summary>
        private void TouchedEvent(object sender)
        {
            ChangeDesktopFileName(this.zipFile.FileName, true);
        }

        /// <summary>
        /// Open the session file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void OpenFile(string fileName)
        {
            // The wait cursor is disposed by hand on both the success and the failure path. On
            // success the title shows the file name as unchanged; on failure the error is shown
            // and zipFile keeps whatever name it had before, which is null after ClearAll.
            WaitCursor waitCursor = WaitCursor.Show((Form)m_pMainForm);
            try
            {
                ((CDesktopServiceImpl)m_pService).FileOpen(fileName);
                ChangeDesktopFileName(fileName, false);
                waitCursor.Dispose();
            }
            catch (Exception ex)
            {
                waitCursor.Dispose();
                GUIExceptionHelper.ManageException(m_pMainForm, "Error loading session", ex);
            }
        }

        /// <summary>
        /// Starts a new empty session.
        /// </summary>
        private bool ClearAll()
        {
            // The name is cleared before FileNew runs, so the title reads as a new session even
            // when FileNew throws; in that case the error is reported and false is returned.
            ChangeDesktopFileName(null, false);
            try
            {
                ((CDesktopServiceImpl)m_pService).FileNew();
            }
            catch (Exception ex)
            {
                GUIExceptionHelper.ManageException(m_pMainForm, "Error destroying models", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks to store opened model before opening new one 
        /// </summary>
        /// <returns></returns>
        private bool SaveBeforeOpen()
        {
            // Yes saves and returns the outcome of that save, No returns true so the caller goes
            // on without saving, and Cancel returns false.
            DialogResult result = MessageBox.Show((Form)m_pMainForm, "Do you want to store current session before openin new one?", CL10nHelper.L10n("General.Open"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
            if (result == DialogResult.Yes)
            {
                bool saved = false;
                // An unsaved session goes through Save As, otherwise it is saved under its current
                // name. MenuStrip_Open calls this only when Changed is true, so from that caller
                // the Save As branch is the one taken.
                if (zipFile.Changed)
                {
                    saved = SaveSessionAs();
                }
                else
                {
                    saved = SaveSession(zipFile.FileName);
                }
                return saved;
            }
            if (result == DialogResult.Cancel)
                return false;
            return true;
        }

        /// <summary>
        /// Saves the session creating a saveAs dialog
        /// </summary>
        /// <returns></returns>
        private bool SaveSessionAs()
        {
            // Unlike the open dialog, this one is shown with the main form as owner and starts on
            // the current file and folder when one is known.
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = "Save Ice.NET session project as...";
            saveFileDialog.Filter = "Ice.NET session project (*.icestudioprj)|*.icestudioprj|All files (*.*)|*.*";
            if (!String.IsNullOrEmpty(zipFile.FileName))
            {
                saveFileDialog.FileName = zipFile.FileName;
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(zipFile.FileName);
            }

            // The && short-circuit runs SaveSession only after OK, so a cancelled dialog returns
            // false without saving.
            return (saveFileDialog.ShowDialog((Form)m_pMainForm) == DialogResult.OK) 
                    && this.SaveSession(saveFileDialog.FileName);
        }

        /// <summary>
        /// Saves the session to the given file.
        /// </summary>
        /// <param name="fileName">name of the file to save the session to</param>
        /// <returns>saved</returns>
        private bool SaveSession(string fileName)
        {
            // The previous name and unsaved flag are captured so that a failed save can restore
            // both, together with the title.
            string previousFileName = this.zipFile.FileName;
            bool previousChanged = this.zipFile.Changed;

            // The new name is applied before writing, because FileSaveAs reads it back from
            // zipFile.FileName; the session is marked unchanged before the write has happened.
            ChangeDesktopFileName(fileName, false);

            WaitCursor waitCursor = WaitCursor.Show((Form)m_pMainForm);
            try
            {
                // "document" properties
                CDesktopServiceImpl desktopService = (CDesktopServiceImpl)m_pService;
                desktopService.FileProperties["Creator"] = "ice.NET Studio SmartClient";
                desktopService.FileProperties["Version"] = typeof(SmartClient).Assembly.GetName().Version.ToString(2);

                desktopService.FileSaveAs(this.zipFile.FileName);
                waitCursor.Dispose();
            }
            catch (Exception ex)
            {
                waitCursor.Dispose();
                GUIExceptionHelper.ManageException(m_pMainForm, "Error saving session", ex);

                // Puts back the name and flag captured on entry, so the title again shows the
                // state from before the failed save.
                ChangeDesktopFileName(previousFileName, previousChanged);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the name and flag, then builds the title. An empty or null name shows the
        /// localized new-session text, and an unsaved session gets a trailing "*". For example,
        /// "a.icestudioprj" marked changed is inserted into the title format as "a.icestudioprj*".
        /// </summary>
        private void ChangeDesktopFileName(string file, bool changed)
        {
            // Only an unsaved update with the same name and flag is skipped; updates that mark the
            // session unchanged always rewrite the title.
            if (changed && this.zipFile.FileName == file && this.zipFile.Changed == changed)
                return;
            this.zipFile.FileName = file;
            this.zipFile.Changed = changed;
            if (String.IsNullOrEmpty(file))
                file = CL10nHelper.L10n("General.New");
            if (changed)
                file = file + "*";
            ((Form)m_pMainForm).Text = string.Format(CL10nHelper.L10n("General.IceDotNetStudioDesktopTitle"),
                                        file);

        }

        /// <summary>
        /// Requests the report with a null parameter array and hands the bytes from the out
        /// parameter to ShowZippedHtml. Only ServiceErrorException is caught, and its ErrorMessage
        /// entry is shown; other exceptions propagate to the caller.
        /// </summary>
        private void MenuStrip_ReportsModelHappinessClick(object sender, EventArgs e)
        {
            try
            {
                ReportParam[] rp = null;
                byte[] b;
                m_pService.ReportCreate("ModelHappiness", rp, out b);
                WebBrowserControl.ShowZippedHtml(b, CL10nHelper.L10n("General.ReportOfModelHappiness"));
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't create report: " + ex.ServiceResult["ErrorMessage"].ToString());
            }
        }

        /// <summary>
        /// Same flow as the model-happiness report, but for the package-dependency report.
        /// </summary>
        private void MenuStrip_ReportsPackageDependenciesClick(object sender, EventArgs e)
        {
            try
            {
                ReportParam[] rp = null;
                byte[] b;
                m_pService.ReportCreate("PackageDependencies", rp, out b);
                WebBrowserControl.ShowZippedHtml(b, CL10nHelper.L10n("General.ReportOfPackageDependencies"));
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't create report: " + ex.ServiceResult["ErrorMessage"].ToString());
            }
        }

        /// <summary>
        /// Does nothing when there is no status bar. Each icon is converted to a bitmap on first
        /// use and cached in its field, so each kind is built at most once; unrecognized message
        /// types reuse the info icon.
        /// </summary>
        public void Service_Log(object sender, LogEventArgs e)
        {
            if (m_pStatusBar != null)
            {
                Image bitmap;
                switch (e.MessageType)
                {
                    case LogMsgType.Info:
                        if (m_pInfoBitmap == null)
                            m_pInfoBitmap = CImageHelper.GetSystemIcon(si.SystemIconType.Info).ToBitmap();
                        bitmap = m_pInfoBitmap;
                        break;
                    case LogMsgType.Warning:
                        if (m_pWarningBitmap == null)
                            m_pWarningBitmap = CImageHelper.GetSystemIcon(si.SystemIconType.Warning).ToBitmap();
                        bitmap = m_pWarningBitmap;
                        break;
                    case LogMsgType.Error:
                        if (m_pErrorBitmap == null)
                            m_pErrorBitmap = CImageHelper.GetSystemIcon(si.SystemIconType.Error).ToBitmap();
                        bitmap = m_pErrorBitmap;
                        break;
                    default:
                        if (m_pInfoBitmap == null)
                            m_pInfoBitmap = CImageHelper.GetSystemIcon(si.SystemIconType.Info).ToBitmap();
                        bitmap = m_pInfoBitmap;
                        break;
                }

                // The first status-bar item must be a ToolStripStatusLabel. Each message replaces
                // the previous icon and text.
                ToolStripStatusLabel label = (ToolStripStatusLabel)m_pStatusBar.Items[0];
                label.Image = bitmap;
                label.Text = e.Message;
            }
        }

        #region iceNET Folder details events

        /// <summary>
        /// Attribute renamed? -> inform Object Attributes.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arg</param>
        private void pFolderBrowser_ItemDetailsChanged(object sender, ItemRenameEventArgs e)
        {
            // Only attribute renames are forwarded, and only when the object attributes control
            // exists.
            if (e.ItemType == ItemType.Attribute)
            {
                if (m_pObjectAttributes != null)
                    m_pObjectAttributes.ObjectRename(e.Id, e.Name);
            }
        }

        /// <summary>
        /// Packages, entities, attributes renamed? -> inform Data Tree and Object Attributes.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arg</param>
        private void pFolderDetails_ItemDetailsChanged(object sender, ItemRenameEventArgs e)
        {
            // Attribute renames also go to the object attributes control, and every rename,
            // whatever its type, is mirrored in the folder browser.
            if (e.ItemType == ItemType.Attribute)
            {
                if (m_pObjectAttributes != null)
                    m_pObjectAttributes.ObjectRename(e.Id, e.Name);
            }

            if (m_pFolderBrowser != null)
                m_pFolderBrowser.ItemRename(e.ItemType, e.Id, e.Name);
        }

        /// <summary>
        /// Packages, entities, attributes renamed? -> inform Data Tree.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arg</param>
        private void ObjectAttributes_ItemDetailsChanged(object sender, ItemRenameEventArgs e)
        {
            // Renames made in the object attributes control are mirrored in the folder browser
            // when it exists.
            if (m_pFolderBrowser != null)
                m_pFolderBrowser.ItemRename(e.ItemType, e.Id, e.Name);
        }

        #endregion

        #region iceNET Folder

        /// <summary>
        /// Displays the package whose id is held in m_tmpItemId. When no model chart is current,
        /// one is created first; any error is shown through ManageException.
        /// </summary>
        private void OnPackageShowInModelChart(object sender, EventArgs e)
        {
            try
            {
                if (m_pModelChartCurrent == null)
                    this.CreateModelChart().DisplayPackage(m_tmpItemId);
                else
                    m_pModelChartCurrent.DisplayPackage(m_tmpItemId);
            }
            catch (Exception pEx)
            {
                this.ManageException(pEx);
            }
        }

        /// <summary>
        /// Reuses the current package chart, or creates one when there is none, and displays every
        /// package in it.
        /// </summary>
        private void OnPackagesShowAllInPackageChart(object sender, EventArgs e)
        {
            try
            {
                if (m_pPackageChartCurrent == null)
                    this.CreatePackageChart().DisplayAllPackages();
                else
                    m_pPackageChartCurrent.DisplayAllPackages();
            }
            catch (Exception pEx)
            {
                this.ManageException(pEx);
            }
        }

        /// <summary>
        /// Like OnPackageShowInModelChart, but the package with id m_tmpItemId is shown in a
        /// package chart.
        /// </summary>
        private void OnPackageShowInPackageChart(object sender, EventArgs e)
        {
            try
            {
                if (m_pPackageChartCurrent == null)
                    this.CreatePackageChart().DisplayPackage(m_tmpItemId);
                else
                    m_pPackageChartCurrent.DisplayPackage(m_tmpItemId);
            }
            catch (Exception pEx)
            {
                this.ManageException(pEx);
            }
        }

        #endregion

        #region AUX

        /// <summary>
        /// The read-only attribute is cleared first, because File.Delete fails on a read-only file.
        /// When the file does not exist, nothing happens.
        /// </summary>
        private void DeleteConfigFile()
        {
            string docking = Path.Combine(ConfigurationHelper.ConfigurationPath, "docking.xml");
            if (File.Exists(docking))
            {
                FileAttributes attributes = File.GetAttributes(docking);
                attributes &= ~FileAttributes.ReadOnly;
                File.SetAttributes(docking, attributes);
                File.Delete(docking);
            }
        }

        /// <summary>
        /// name is a manifest resource name in this assembly. A null stream means the resource is
        /// missing; an error box is shown and no configuration is loaded.
        /// </summary>
        private void LoadConfigByName(string name)
        {
            Stream pStream = Assembly.GetAssembly(typeof(SmartClient)).GetManifestResourceStream(name);
            if (pStream == null)
            {
                MessageBox.Show(string.Format(CL10nHelper.L10n("ErrorMsg.FileNNotFound"), name), CL10nHelper.L10n("ErrorMsg.FileNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_pMainForm.LoadConfig(pStream);
        }

        /// <summary>
        /// Both branches show ex.Message. Service errors get the server-error caption, and every
        /// other exception gets the unexpected-error caption.
        /// </summary>
        private void ManageException(Exception ex)
        {
            if (ex is ServiceErrorException)
            {
                MessageBox.Show(ex.Message, CL10nHelper.L10n("ErrorMsg.ServerError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(ex.Message, CL10nHelper.L10n("ErrorMsg.UnexpectedError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region ToolBar action methods

        #region File

        /// <summary>
        /// Starts with the stored user name. On OK it saves the entered name and sets the title to
        /// the user, the lower-cased connection type and the default connection, replacing any
        /// session-file title.
        /// </summary>
        private void ToolBar_Login_Click(object sender, EventArgs e)
        {
            LoginDialog pLoginDialog = new LoginDialog(m_pService, null);
            pLoginDialog.UserName = ControlsConfig.Settings.UserName;
            if (pLoginDialog.ShowDialog() == DialogResult.OK)
            {
                ControlsConfig.Settings.UserName = pLoginDialog.UserName;
                string connectionType = ControlsConfig.Settings.ConnectionType.ToLower();
                ((Form)m_pMainForm).Text = string.Format(CL10nHelper.L10n("General.IceDotNetStudioTitle"), ControlsConfig.Settings.UserName, connectionType, ConfigurationHelper.Service.General.DefaultConnection);
            }
        }

        /// <summary>
        /// Removes every control currently held by the main form.
        /// </summary>
        private void SmartClient_OnReconnect()
        {
            foreach (IControl pControl in m_pMainForm.AllControls)
                m_pMainForm.RemoveControl(pControl);
        }

        private void ToolBar_MaxTabControl_Click(object sender, EventArgs e)
        {
            m_pMainForm.MaximizeTabControl();
        }

        #region File

        /// <summary>
        /// The toolbar file buttons delegate to the menu handlers, so both routes share the same
        /// save and open behaviour.
        /// </summary>
        private void ToolBar_FileNew_Click(object sender, EventArgs e)
        {
            MenuStrip_New(sender, e);
        }

        private void ToolBar_FileOpen_Click(object sender, EventArgs e)
        {
            MenuStrip_Open(sender, e);
        }

        private void ToolBar_FileSave_Click(object sender, EventArgs e)
        {
            MenuStrip_Save(sender, e);
        }

        private void ToolBar_FileSaveAs_Click(object sender, EventArgs e)
        {
            MenuStrip_SaveAs(sender, e);
        }
        #endregion

        #region Chart

        /// <summary>
        /// Delegates to ChartSave, which dispatches on the type of the current chart.
        /// </summary>
        private void ToolBar_ChartSave_Click(object sender, EventArgs e)
        {
            ChartSave();
        }

        private void ToolBar_ChartSaveAs_Click(object sender, EventArgs e)
        {
            ChartSaveAs();
        }

        private void ToolBar_ChartCopyToClipboard_Click(object sender, EventArgs e)
        {
            ((IProject)this).ChartCopyToClipboard();
        }

        private void ToolBar_ChartPrintPreview_Click(object sender, EventArgs e)
        {
            ((IProject)this).ChartPrintPreview();
        }

        private void ToolBar_ChartPrint_Click(object sender, EventArgs e)
        {
            ((IProject)this).ChartPrint();
        }

        /// <summary>
        /// The type of m_pChartCurrent selects which typed field receives the call, so that field
        /// must refer to the same chart. With no current chart, or a chart of another kind, nothing
        /// happens.
        /// </summary>
        private void ToolBar_ChartZoomIn_Click(object sender, EventArgs e)
        {
            if (m_pChartCurrent is IModelChartControl)
                m_pModelChartCurrent.ZoomIn();
            else if (m_pChartCurrent is IDataChartControl)
                m_pDataChartCurrent.ZoomIn();
            else if (m_pChartCurrent is IPackageChartControl)
                m_pPackageChartCurrent.ZoomIn();
            else if (m_pChartCurrent is IOrganizationChartControl)
                m_pOrganizationChartCurrent.ZoomIn();
        }

        /// <summary>
        /// Same dispatch as zoom in, calling ZoomOut on the matching typed chart field.
        /// </summary>
        private void ToolBar_ChartZoomOut_Click(object sender, EventArgs e)
        {
            if (m_pChartCurrent is IModelChartControl)
                m_pModelChartCurrent.ZoomOut();
            else if (m_pChartCurrent is IDataChartControl)
                m_pDataChartCurrent.ZoomOut();
            else if (m_pChartCurrent is IPackageChartControl)
                m_pPackageChartCurrent.ZoomOut();
            else if (m_pChartCurrent is IOrganizationChartControl)
                m_pOrganizationChartCurrent.ZoomOut();
        }

        private void ToolBar_ShowGrid_PushedChanged(object sender, EventArgs e)
        {
            this.ToolBar_OnShowGridChanged();
        }

        private void ToolBar_ShowImages_PushedChanged(object sender, EventArgs e)
        {
            this.ToolBar_OnShowImagesChanged();
        }

        /// <summary>
        /// The layout mode comes from the clicked item's Tag; senders that are not tool strip
        /// items, or whose Tag is not a ChartLayoutMode, are ignored.
        /// </summary>
        private void ToolBar_Layout_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripItem)
            {
                ToolStripItem pTool = (ToolStripItem)sender;
                if (pTool.Tag is ChartLayoutMode)
                {
                    ChartLayoutMode pMode = (ChartLayoutMode)pTool.Tag;

                    if (m_pChartCurrent is IModelChartControl)
                        m_pModelChartCurrent.Layout(pMode);
                    else if (m_pChartCurrent is IDataChartControl)
                        m_pDataChartCurrent.Layout(pMode);
                    else if (m_pChartCurrent is IPackageChartControl)
                        m_pPackageChartCurrent.Layout(pMode);
                    else if (m_pChartCurrent is IOrganizationChartControl)
                        m_pOrganizationChartCurrent.Layout(pMode);
                }
            }
        }

        /// <summary>
        /// Calls Synchronize(false) on the typed field that matches the current chart's kind, and
        /// does nothing for other kinds.
        /// </summary>
        private void ToolBar_Synchronize_Click(object sender, EventArgs e)
        {
            if (m_pChartCurrent is IModelChartControl)
                m_pModelChartCurrent.Synchronize(false);
            else if (m_pChartCurrent is IDataChartControl)
                m_pDataChartCurrent.Synchronize(false);
            else if (m_pChartCurrent is IPackageChartControl)
                m_pPackageChartCurrent.Synchronize(false);
            else if (m_pChartCurrent is IOrganizationChartControl)
                m_pOrganizationChartCurrent.Synchronize(false);
        }

        /// <summary>
        /// Flips the grid setting on the current chart and copies the result back to the button.
        /// The guard flag stops the change event raised by that write-back from toggling the grid a
        /// second time. For example, a grid that is on becomes off and the button is unchecked.
        /// </summary>
        private void ToolBar_OnShowGridChanged()
        {
            if (!m_toolBarUpdatingChartShowGrid)
            {
                if (m_pChartCurrent is IModelChartControl)
                {
                    m_pModelChartCurrent.ShowGrid = !m_pModelChartCurrent.ShowGrid;
                    ToolBar_SetShowGrid(m_pModelChartCurrent.ShowGrid);
                }
                else if (m_pChartCurrent is IDataChartControl)
                {
                    m_pDataChartCurrent.ShowGrid = !m_pDataChartCurrent.ShowGrid;
                    ToolBar_SetShowGrid(m_pDataChartCurrent.ShowGrid);
                }
                else if (m_pChartCurrent is IPackageChartControl)
                {
                    m_pPackageChartCurrent.ShowGrid = !m_pPackageChartCurrent.ShowGrid;
                    ToolBar_SetShowGrid(m_pPackageChartCurrent.ShowGrid);
                }
                else if (m_pChartCurrent is IOrganizationChartControl)
                {
                    m_pOrganizationChartCurrent.ShowGrid = !m_pOrganizationChartCurrent.ShowGrid;
                    ToolBar_SetShowGrid(m_pOrganizationChartCurrent.ShowGrid);
                }
            }
        }

        /// <summary>
        /// The flag is raised only while Checked is written, so a user click afterwards toggles the
        /// grid again.
        /// </summary>
        private void ToolBar_SetShowGrid(bool showGrid)
        {
            m_toolBarUpdatingChartShowGrid = true;
            m_pBcChartShowGrid.Checked = showGrid;
            m_toolBarUpdatingChartShowGrid = false;
        }

        /// <summary>
        /// Same toggle-and-write-back pattern as the grid, using its own guard flag for images.
        /// </summary>
        private void ToolBar_OnShowImagesChanged()
        {
            if (!m_toolBarUpdatingChartShowImages)
            {
                if (m_pChartCurrent is IModelChartControl)
                {
                    m_pModelChartCurrent.ShowImages = !m_pModelChartCurrent.ShowImages;
                    ToolBar_SetShowImages(m_pModelChartCurrent.ShowImages);
                }
                else if (m_pChartCurrent is IDataChartControl)
                {
                    m_pDataChartCurrent.ShowImages = !m_pDataChartCurrent.ShowImages;
                    ToolBar_SetShowImages(m_pDataChartCurrent.ShowImages);
                }
                else if (m_pChartCurrent is IPackageChartControl)
                {
                    m_pPackageChartCurrent.ShowImages = !m_pPackageChartCurrent.ShowImages;
                    ToolBar_SetShowImages(m_pPackageChartCurrent.ShowImages);
                }
                else if (m_pChartCurrent is IOrganizationChartControl)
                {
                    m_pOrganizationChartCurrent.ShowImages = !m_pOrganizationChartCurrent.ShowImages;
                    ToolBar_SetShowImages(m_pOrganizationChartCurrent.ShowImages);
                }
            }
        }

        /// <summary>
        /// Sets the image button's state with the image guard raised, so the resulting change event
        /// is ignored.
        /// </summary>
        private void ToolBar_SetShowImages(bool showImages)
        {
            m_toolBarUpdatingChartShowImages = true;
            m_pBcChartShowImages.Checked = showImages;
            m_toolBarUpdatingChartShowImages = false;
        }

        /// <summary>
        /// The main form is told the control's content is saved only when the chart's own Save
        /// returns true.
        /// </summary>
        private void ChartSave()
        {
            if (m_pChartCurrent is IModelChartControl)
            {
                if (m_pModelChartCurrent.Save())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IDataChartControl)
            {
                if (m_pDataChartCurrent.Save())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IPackageChartControl)
            {
                if (m_pPackageChartCurrent.Save())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IOrganizationChartControl)
            {
                if (m_pOrganizationChartCurrent.Save())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
        }

        /// <summary>
        /// Same as ChartSave, but uses each chart's SaveAs, so the main form is told only when that
        /// call returns true.
        /// </summary>
        private void ChartSaveAs()
        {
            if (m_pChartCurrent is IModelChartControl)
            {
                if (m_pModelChartCurrent.SaveAs())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IDataChartControl)
            {
                if (m_pDataChartCurrent.SaveAs())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IPackageChartControl)
            {
                if (m_pPackageChartCurrent.SaveAs())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
            else if (m_pChartCurrent is IOrganizationChartControl)
            {
                if (m_pOrganizationChartCurrent.SaveAs())
                    m_pMainForm.ControlContentIsSaved(m_pChartCurrent, true);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
