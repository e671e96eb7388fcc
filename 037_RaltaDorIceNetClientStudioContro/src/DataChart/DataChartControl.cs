/*
 * Shows data objects as nodes and their relationships as links in a chart, and keeps that chart in
 * step with a data service. The chart's Objects and Relations hashtables map each object or
 * relationship id to its node or link, and most operations look items up through them. User
 * actions such as dropping items, drawing links, editing labels and using menus or keys call the
 * service first and change the chart only after the call returns. LoadChart reads chart XML from a
 * stored file and rebuilds the id maps, and SaveChart writes the XML back, creating a new object
 * first when saving under a new name. Synchronize asks the service which ids were deleted, changed
 * or added and either applies the changes or, in preview mode, only marks them. Batch changes
 * raise ChartUpdate and reset it in finally blocks, and ShowWaitCursor counts nested requests so
 * the cursor is restored only when the outermost request ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Lassalle.Flow;
using static Lassalle.Flow.AddFlow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.ChartLib.ChartXml;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Clipboard;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    /// <summary>
    /// Chart items are handled as CDataChartNode for data objects and CDataChartLink for
    /// relationships, and their ids are the keys of m_pChart.Objects and m_pChart.Relations. Casts
    /// to these two types occur throughout the handlers below.
    /// </summary>
    public class DataChartControl : ChartControlBase, IDataChartControl
    {
        private IContainer components;
        /// <summary>
        /// Docked to fill the control. It holds the BorderPanel that wraps the chart, so it must
        /// exist before InitializeChartComponent runs.
        /// </summary>
        private Panel m_pPanelChartPlaceholder;
        /// <summary>
        /// Created once by InitializeChartComponent. Every public operation below works on this
        /// single instance.
        /// </summary>
        private CDataChart m_pChart;
        private CDataChartToolbar m_pToolbar;
        private System.Windows.Forms.ColorDialog m_pColorDialog;

        /// <summary>
        /// While this flag is false, CreateInstance names a new object "New " plus the type display
        /// name without asking. When it is true, an ObjectCreateDialog asks for the name and
        /// description.
        /// </summary>
        private bool m_AskForNameFlag = false;
        /// <summary>
        /// Set to true while LoadChart reads a file and while the ShowGrid or ShowImages setters
        /// change the chart. Other classes read it through IsLoading.
        /// </summary>
        private bool m_isLoading = false;

        #region Properties
        /// <summary>
        /// Stays an empty string until LoadChart succeeds or a save-as creates a new object. Save
        /// uses that emptiness to decide between overwriting and asking for a name.
        /// </summary>
        public string ObjectId
        {
            get { return m_fileObjectId; }
        }

        /// <summary>
        /// Specifies id of file. Empty string if not file is specified.
        /// </summary>
        private string m_fileObjectId = string.Empty;

        /// <summary>
        /// Stored in chart (AddFlow) coordinates by m_pChart_MouseUp. UserActionCreateAndConnect
        /// places the object it creates one Obj2ObjDistance right of and below this point.
        /// </summary>
        private Point m_lastMouseRightClick = new Point(0, 0);

        /// <summary>
        /// True while the main form shows the wait cursor. It changes only when
        /// m_showWaitCursorScope moves between zero and nonzero.
        /// </summary>
        private bool m_showWaitCursor = false;
        /// <summary>
        /// Counts the open wait-cursor requests. It never goes below zero.
        /// </summary>
        private int m_showWaitCursorScope = 0;

        private const string c_version = "2.2.4";

        private const int c_maxToolStripMenuItems = 20;
        #endregion //Properties

        #region Construction and destruction
        /// <summary>
        /// The order of these calls matters. InitializeComponent creates the placeholder panel that
        /// InitializeChartComponent fills, and the toolbar is added to Controls afterwards.
        /// </summary>
        public DataChartControl()
        {
            InitializeComponent();

            InitializeChartComponent();

            InitializeToolbar();

            Title = L10n("Control.DataChart");
        }

        /// <summary>
        /// The title passed to the base constructor is replaced by the localized default below. The
        /// caption stays at that default until LoadChart or a save-as sets a real name.
        /// </summary>
        public DataChartControl(IDataService pService, RaltaDor.IceNet.Client.Studio.UI.IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            InitializeComponent();

            InitializeChartComponent();
            InitializeToolbar();

            Title = L10n("Control.DataChart");
        }
        #endregion //Construction and destruction

        #region Interface properties
        public override Image Image
        {
            get { return CImageHelper.GetImage("System-DataChart"); }
        }
        #endregion //Interface properties

        #region Component implementation and event handlers
        /// <summary>
        /// Only the components container is disposed here. The chart, toolbar and panels are
        /// children in the Controls collections, and the base Dispose releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the placeholder panel is sized, docked and added.
        /// ResumeLayout(false) then resumes layout without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            m_pColorDialog = new ColorDialog();
            m_pPanelChartPlaceholder = new Panel();
            SuspendLayout();

            // 
            // m_pPanelChart
            // 
            m_pPanelChartPlaceholder.Dock = DockStyle.Fill;
            m_pPanelChartPlaceholder.Location = new Point(0, 0);
            m_pPanelChartPlaceholder.Name = "m_pPanelChartPlaceholder";
            m_pPanelChartPlaceholder.Size = new Size(360, 320);
            m_pPanelChartPlaceholder.TabIndex = 0;
            Controls.Add(m_pPanelChartPlaceholder);

            // 
            // DataChartControl
            // 
            Name = "DataChartControl";
            Size = new Size(360, 320);

            ResumeLayout(false);
        }

        /// <summary>
        /// The chart takes its initial grid, text style, image and menu settings from
        /// DataChartSettings. Every mouse, key, drag and edit event the control reacts to is wired
        /// here, before the chart is placed inside a BorderPanel in the placeholder.
        /// </summary>
        private void InitializeChartComponent()
        {
            m_pChart = new CDataChart(this, DataChartSettings.ShowGrid,
                DataChartSettings.TextStyle, DataChartSettings.ShowImages, DataChartSettings.AdvancedMenu);
            m_pChart.DragDrop += new DragEventHandler(m_pChart_DragDrop);
            m_pChart.MouseUp += new MouseEventHandler(m_pChart_MouseUp);
            m_pChart.DragEnter += new DragEventHandler(m_pChart_DragEnter);
            m_pChart.MouseClick += new MouseEventHandler(m_pChart_MouseClick);
            m_pChart.BeforeEdit += new BeforeEditEventHandler(m_pChart_BeforeEdit);
            m_pChart.AfterEdit += new AfterEditEventHandler(m_pChart_AfterEdit);
            m_pChart.BeforeAddLink += new BeforeAddLinkEventHandler(m_pChart_BeforeAddLink);
            m_pChart.KeyDown += new KeyEventHandler(m_pChart_KeyDown);
            m_pChart.KeyUp += new KeyEventHandler(M_pChart_KeyUp);
            m_pChart.MouseWheel += new MouseEventHandler(M_pChart_MouseWheel);
            m_pChart.MouseEnter += new EventHandler(M_pChart_MouseEnter);

            BorderPanel pPanel = new BorderPanel();
            pPanel.Controls.Add(m_pChart);

            // 
            // m_pPanelChart
            // 
            m_pPanelChartPlaceholder.Controls.Add(pPanel);            
        }

        /// <summary>
        /// The three toolbar events change the chart's text style, toggle the advanced menu, or run
        /// a preview synchronization.
        /// </summary>
        private void InitializeToolbar()
        {
            m_pToolbar = new CDataChartToolbar(this);
            m_pToolbar.TextStyleSelectionChanged += new EventHandler(Toolbar_TextStyleSelectionChanged);
            m_pToolbar.AdvancedMenuSelectionChanged += new EventHandler(Toolbar_AdvancedMenuSelectionChanged);
            m_pToolbar.SynchronizePreviewClicked += new EventHandler(Toolbar_SynchronizePreviewClicked);

            Controls.Add(m_pToolbar);
        }
        #endregion

        #region IDataChartControl Members
        public event EventHandler ContentChanged;
        public event MenuRequestEventHandler MenuRequested;
        public event ObjectEventHandler ObjectSelected;
        public event RelationshipEventHandler RelationshipSelected;
        public event EventHandler PreviewModeEnabled;
        #endregion //IDataChartControl Members

        #region IChartControl Members

        /// <summary>
        /// A preview chart always counts as saved, because SaveChart refuses to write it. Otherwise
        /// the chart's own Saved flag decides.
        /// </summary>
        public bool IsSaved
        {
            get { return PreviewMode || m_pChart.Saved; }
        }

        /// <summary>
        /// Set only by Synchronize. Once it is true, only a later Synchronize(false) turns it off,
        /// and while it is true ContentChanged is not raised and saving is refused.
        /// </summary>
        public bool PreviewMode { get; private set; } = false;

        /// <summary>
        /// Should be used for new objects only. If former object has
        /// been deleted, the new object may have the same id.
        /// </summary>
        /// <param name="objectId">Id of object, which should be added to chart</param>
        public void ShowObject(string objectId)
        {
            // Fresh details are fetched from the service, and the node goes to
            // m_pChart.ObjectAppear. If the id is already on the chart, DisplayObjectAtCoordinates
            // adds nothing.
            try
            {
                ObjectDetail pObjectDetail;
                Service.ObjectGetDetails(objectId, out pObjectDetail);

                ObjectInfo pObjInfo = pObjectDetail.ObjInfo;
                DisplayObjectAtCoordinates(pObjInfo.Id, pObjInfo.Name, pObjInfo.Description,
                    pObjInfo.ObjTypeId, pObjInfo.ObjTypeName, pObjInfo.ObjTypeDisplayName,
                    GetImageIndex(pObjInfo.ObjTypeName), m_pChart.ObjectAppear);
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayItem"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayItem"), exc);
            }
        }

        /// <summary>
        /// A null array throws here, before any check. More than 10 objects need confirmation: 11
        /// objects ask first, while 10 are shown at once. Cancelling returns false and shows
        /// nothing.
        /// </summary>
        public bool ShowObjects(ObjectInfo[] aObjectInfo)
        {
            if (aObjectInfo.Length > 10)
            {
                DialogResult result =
                    MessageBox.Show(String.Format(L10n("InfoPopup.ObjectsShowInChart"), aObjectInfo.Length.ToString()),
                    L10n("InfoPopup.ObjectsShowInChartTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result != DialogResult.OK)
                {
                    return false;
                }
            }

            // Each object is placed at the current ObjectAppear, which DisplayObjectAtCoordinates
            // moves diagonally after each placement. New objects therefore step down and right,
            // while ids already on the chart are skipped without moving that point.
            for (int ii = 0; ii < aObjectInfo.Length; ii++)
            {
                DisplayObjectAtCoordinates(aObjectInfo[ii].Id, aObjectInfo[ii].Name, aObjectInfo[ii].Description,
                    aObjectInfo[ii].ObjTypeId, aObjectInfo[ii].ObjTypeName, aObjectInfo[ii].ObjTypeDisplayName,
                    GetImageIndex(aObjectInfo[ii].ObjTypeName), m_pChart.ObjectAppear);
            }

            return true;
        }

        /// <summary>
        /// A chart that was never loaded from or saved to an object has no id. It takes the save-as
        /// path, which asks for a name and vault.
        /// </summary>
        public bool Save()
        {
            if (m_fileObjectId != string.Empty)
            {
                return SaveChart(false);
            }
            else
            {
                return SaveChart(true);
            }
        }

        public bool SaveAs()
        {
            return SaveChart(true);
        }

        /// <summary>
        /// ChartLayoutMode.Default is replaced by the layout mode from DataChartSettings. Any other
        /// mode is passed through unchanged. The finally block closes the wait-cursor request even
        /// when the layout returns early or throws.
        /// </summary>
        public bool Layout(ChartLayoutMode mode)
        {
            try
            {
                ShowWaitCursor = true;

                ChartLayoutMode layoutMode = mode == ChartLayoutMode.Default
                    ? DataChartSettings.LayoutMode : mode;
                return Layout(m_pChart, layoutMode);
            }
            catch(Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotLayoutChart"), ex);
            }
            finally
            {
                ShowWaitCursor = false;
            }

            return false;
        }

        /// <summary>
        /// Loads chart information from underlying resources.
        /// </summary>
        /// <param name="objId">
        /// Id of object with representation
        /// </param>
        /// <returns>
        /// True if chart has been successfully loaded.
        /// </returns>
        public bool LoadChart(string objId)
        {
            // Declared outside the try block so the finally block can close the progress dialog if
            // an exception occurs after it was shown.
            ProgressDialog dlgProgress = null;
            try
            {
                byte[] aChartContent;
                string tempFile = "ChartContents";

                ObjectDetail objDetail;
                Service.ObjectGetDetails(objId, out objDetail);
                if (File.Exists(Path.GetTempPath() + tempFile))
                {
                    File.Delete(Path.GetTempPath() + tempFile);
                }

                // set the file information
                Title = objDetail.ObjInfo.Name;

                // get the file
                ContentVersionInfo[] aContentVersionInfo;
                Service.FileGetContentVersions(objId, out aContentVersionInfo);
                // FileRead reports transfer progress to this dialog through the
                // ContentTransferEventHandler while it fills the memory stream.
                dlgProgress = new ProgressDialog(Title);
                dlgProgress.Show();
                dlgProgress.TopLevel = true;

                MemoryStream ms = new MemoryStream();
                Service.FileRead(objId, true, 0, ms,
                    new ContentTransferEventHandler(dlgProgress.UpdateProgress));
                aChartContent = ms.ToArray();

                dlgProgress.Close();

                if (aChartContent != null)
                {
                    // Both flags stay raised while the reader creates nodes and links. The finally
                    // block lowers them on every path, including failed reads.
                    m_isLoading = true;
                    m_pChart.ChartUpdate = true;
                    MemoryStream ms1 = new MemoryStream(aChartContent);
                    // The factories bind each node and link the reader creates to this control and
                    // the service, so items read from the file behave like items created
                    // interactively.
                    XmlChartReader pReader = new XmlChartReader(ms1, m_pChart,
                        new CDataChartNodeFactory(this, Service),
                        new CDataChartLinkFactory(this, Service));

                    pReader.Read();

                    ms1.Close();

                    // The reader added the nodes and links directly to the chart, so the id maps
                    // are rebuilt from what the chart now holds. Duplicate checks, link
                    // maintenance and Synchronize all depend on those maps.
                    RefreshHashTables();

                    m_pChart.EstablishCompatibility();
                }

                // The toolbar is set to the text style read from the file, so its selection
                // matches the chart's labels.
                m_pToolbar.SetTextStyle(m_pChart.TextStyle);

                // Set once the content is read, so a chart that failed to load is never saved over
                // this object.
                m_fileObjectId = objId;

                // Marked as saved because the chart now matches the stored content, even though
                // building it set changes along the way.
                m_pChart.Saved = true;
                return true;
            }
            catch(ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotLoadChart"), ex);
            }
            catch(Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotLoadChart"), ex);
            }
            finally
            {
                // Cleared on every path, so a failed load does not leave the chart in update mode
                // or marked as loading.
                m_pChart.ChartUpdate = false;
                m_isLoading = false;
                if (dlgProgress != null)
                {
                    dlgProgress.Close();
                    ShowWaitCursor = false;
                    m_pChart.ChartUpdate = false;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets or sets grid visibility in the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowGrid
        {
            get { return m_pChart.ShowGrid; }
            set
            {
                // m_isLoading is raised only for the duration of the chart's own setter. Code
                // reacting to the change can read IsLoading to tell it apart from a content edit.
                m_isLoading = true;
                m_pChart.ShowGrid = value;
                m_isLoading = false;
            }
        }

        /// <summary>
        /// Gets or sets images visibility in the chart.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowImages
        {
            get { return m_pChart.ShowImages; }
            set
            {
                m_isLoading = true;
                m_pChart.ShowImages = value;
                m_isLoading = false;
            }
        }

        /// <summary>
        /// Any exception is swallowed and false is returned. The wait cursor and ChartUpdate are
        /// restored in finally either way. One call zooms by one ZoomChange step.
        /// </summary>
        public bool ZoomIn()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;
                ZoomIn(m_pChart, m_pChart.ZoomChange);

                return true;
            }
            catch
            {
            }
            finally
            {
                m_pChart.ChartUpdate = false;
                ShowWaitCursor = false;
            }

            return false;
        }

        /// <summary>
        /// Mirrors ZoomIn. Failures return false without a message.
        /// </summary>
        public bool ZoomOut()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;
                ZoomOut(m_pChart, m_pChart.ZoomChange);

                return true;
            }
            catch
            {
            }
            finally
            {
                m_pChart.ChartUpdate = false;
                ShowWaitCursor = false;
            }

            return false;
        }

        /// <summary>
        /// The chart is exported as an enhanced metafile and put on the clipboard using this
        /// control's window handle. Any failure returns false without a message.
        /// </summary>
        public bool CopyMeta()
        {
            try
            {
                System.Drawing.Imaging.Metafile pMetafile = m_pChart.ExportMetafile(false, false, false);

                CClipboardMetafileHelper.PutEnhMetafileOnClipboard(Handle, pMetafile);

                return true;
            }
            catch
            {
            }

            return false;
        }

        public bool Export()
        {
            return Export(m_pChart);
        }

        public bool Print()
        {
            return Print(Chart); 
        }
        
        public bool PrintPreview()
        {
            return PrintPreview(Chart);
        }

        /// <summary>
        /// The service compares the ids currently on the chart with its data and returns deleted
        /// ids, current object infos and relationship infos. With preview false the chart is
        /// changed to match. With preview true deletions and changes are only marked, and new
        /// relationships are added with a created appearance.
        /// </summary>
        public bool Synchronize(bool preview = false)
        {
            try
            {
                // Only a preview of an unsaved chart asks for confirmation. Cancelling returns
                // false before PreviewMode changes.
                if (!IsSaved & preview)
                {
                    DialogResult result =
                        MessageBox.Show(L10n("InfoPopup.PreviewChartNotSaved"),
                        L10n("General.Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                }

                // PreviewMode takes the requested value before the service is called and keeps it
                // even if the call fails. The id maps are then rebuilt, so the id lists sent
                // include every node and link now on the chart.
                PreviewMode = preview;
                ShowWaitCursor = true;

                //Check the chart children.
                RefreshHashTables();

                //Register the all objects and relationships as Ids
                //into two arrays and send it to IceNet Service.
                string[] aAvailableObjects = new string[m_pChart.Objects.Keys.Count];
                // The arrays are sized from the key counts, and the keys are copied into them. An
                // empty chart sends two empty arrays.
                string[] aAvailableRelationships = new string[m_pChart.Relations.Keys.Count];
                m_pChart.Objects.Keys.CopyTo(aAvailableObjects, 0);
                m_pChart.Relations.Keys.CopyTo(aAvailableRelationships, 0);

                if (!Service.GuiServiceSyncData(aAvailableObjects, aAvailableRelationships,
                    out string[] aObjDeleteIds, out string[] aRelDeleteIds,
                    out ObjectInfo[] aObjectInfos, out RelationshipInfo[] aRelInfo))
                {
                    return false;
                }

                //Update the chart, remove the deleted nodes, update the modificated and
                //add new nodes and link.
                m_pChart.ChartUpdate = true;

                //We should remove every image indexes, because we are removing images.
                foreach (Node pNode in m_pChart.Nodes)
                {
                    // Image indexes are reset because the image list and the ImageIndex map are
                    // emptied next. GetImageIndex then reloads images from index 0 as changed
                    // objects are processed, and their HiddenImageIndex gets the new positions.
                    pNode.ImageIndex = -1;
                }
                m_pChart.Images.Clear();
                m_pChart.ImageIndex.Clear();

                //Destroy the deleted objects.
                foreach (string deletedObj in aObjDeleteIds)
                {
                    // Ids not on the chart are ignored. Outside preview, UserActionRemoveObject
                    // only takes the node off the chart, because the service already reported the
                    // object as deleted.
                    if (m_pChart.Objects.Contains(deletedObj))
                    {
                        CDataChartNode pOtherNode = (CDataChartNode)m_pChart.Objects[deletedObj];
                        if (preview)
                        {
                            pOtherNode.DeletedAppearance();
                        }
                        else
                        {
                            m_pChart.UserActionRemoveObject(pOtherNode);
                        }
                    }
                }

                //Destroy the deleted relationships.
                foreach (string deletedRel in aRelDeleteIds)
                {
                    // Outside preview the link is removed from its nodes and from the Relations
                    // map, so later lookups by that id miss.
                    if (m_pChart.Relations.Contains(deletedRel))
                    {
                        CDataChartLink pLink = (CDataChartLink)m_pChart.Relations[deletedRel];
                        if (preview)
                        {
                            pLink.DeletedAppearance();
                        }
                        else
                        {
                            pLink.Remove();
                            m_pChart.Relations.Remove(deletedRel);
                        }
                    }
                }

                //Update the modificated objects.
                foreach (ObjectInfo modObjInfo in aObjectInfos)
                {
                    // Name, description, type and image are overwritten from the service data. In
                    // preview, the label text, description and type name captured beforehand are
                    // compared with the new values, and only a node that differs in at least one
                    // of them gets the changed appearance.
                    if (m_pChart.Objects.Contains(modObjInfo.Id))
                    {
                        CDataChartNode pModifiedNode = (CDataChartNode)m_pChart.Objects[modObjInfo.Id];
                        string textBefore = pModifiedNode.Text;
                        string descriptionBefore = pModifiedNode.Description;
                        string typeNameBefore = pModifiedNode.TypeName;

                        pModifiedNode.Name = modObjInfo.Name;
                        pModifiedNode.Description = modObjInfo.Description;
                        pModifiedNode.TypeName = modObjInfo.ObjTypeName;
                        pModifiedNode.TypeDisplayName = modObjInfo.ObjTypeDisplayName;
                        pModifiedNode.HiddenImageIndex = GetImageIndex(modObjInfo.ObjTypeName);
                        if(preview)
                        {
                            if (textBefore != pModifiedNode.Text ||
                                descriptionBefore != pModifiedNode.Description || typeNameBefore != pModifiedNode.TypeName)
                            {
                                pModifiedNode.ChangedAppearance();
                            }
                        }
                    }
                }

                //Update the modificated relationships and create new nodes and links.
                foreach (RelationshipInfo newRelInfo in aRelInfo)
                {
                    // A relationship already on the chart is updated in place. An unknown one is
                    // created only if both end objects are on the chart, and otherwise it is
                    // skipped.
                    if (m_pChart.Relations.Contains(newRelInfo.Id))
                    {
                        CDataChartLink pModifiedLink = (CDataChartLink)m_pChart.Relations[newRelInfo.Id];
                        string typeNameBefore = pModifiedLink.TypeName;
                        string descriptionBefore = pModifiedLink.Description;

                        pModifiedLink.TypeName = newRelInfo.RelTypeName;
                        pModifiedLink.TypeDisplayName = newRelInfo.RelTypeDisplayName;
                        pModifiedLink.Description = newRelInfo.Description;

                        if(preview)
                        {
                            if (typeNameBefore != pModifiedLink.TypeName ||
                                descriptionBefore != pModifiedLink.Description)
                            {
                                pModifiedLink.ChangedAppearance();
                            }
                        }
                    }
                    else if (m_pChart.Objects.Contains(newRelInfo.ObjectFrom.Id) &&
                        m_pChart.Objects.Contains(newRelInfo.ObjectTo.Id))
                    {
                        //The relationship is new, create it.
                        CDataChartLink pLink = new CDataChartLink(this, newRelInfo.Id,
                            newRelInfo.RelTypeName, newRelInfo.RelTypeDisplayName, newRelInfo.Description);
                        // In preview, the new link is marked as created before it is attached.
                        if(preview)
                        {
                            pLink.CreatedAppearance();
                        }
                        CDataChartNode pNodeFrom = (CDataChartNode)m_pChart.Objects[newRelInfo.ObjectFrom.Id];
                        CDataChartNode pNodeTo = (CDataChartNode)m_pChart.Objects[newRelInfo.ObjectTo.Id];
                        // The link is attached from the origin node to the destination node and
                        // then registered by id, so later syncs report it as present.
                        pNodeFrom.Links.Add(pLink, pNodeTo);

                        m_pChart.Relations.Add(newRelInfo.Id, pLink);
                    }
                }

                // A real sync changes the chart relative to its stored content, so the chart
                // becomes unsaved. A preview leaves Saved alone, because IsSaved already reports
                // true in preview.
                if (!preview)
                {
                    m_pChart.Saved = false;
                }

                // Raised only after a preview sync completes. Failed or cancelled syncs return
                // earlier.
                if (preview && PreviewModeEnabled != null)
                {
                    PreviewModeEnabled(this, new EventArgs());
                }
                
                return true;
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotSyncChart"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotSyncChart"), exception);
            }
            finally
            {
                m_pChart.ChartUpdate = false;
                ShowWaitCursor = false;
            }
            return false;
        }
        #endregion //IChartControl Members

        /// <summary>
        /// Exposes the chart to other classes in this assembly, for example Print and PrintPreview
        /// above.
        /// </summary>
        internal CDataChart Chart
        {
            get { return m_pChart; }
        }

        internal CDataChartToolbar ToolBar
        {
            get { return m_pToolbar; }
        }

        internal string Version
        {
            get { return c_version; }
        }

        #region Internal properties
        /// <summary>
        /// Lets other classes raise or lower the same flag that LoadChart and the grid and image
        /// setters use.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsLoading
        {
            get { return m_isLoading; }
            set { m_isLoading = value; }
        }
        #endregion //Internal properties

        #region Internally used methods
        /// <summary>
        /// Gets image index for given custom (any) image id.
        /// </summary>
        /// <param name="imageId">Id of custom (any) image</param>
        /// <returns></returns>
        internal int GetImageIndex(string imageId)
        {
            // With images hidden, -1 is returned for every id and nothing is loaded.
            if (!m_pChart.ShowImages)
            {
                return -1;
            }

            // The chart's ImageIndex map caches image positions by id. If the chart holds 3
            // images, a first request for a new id appends its image at index 3, records 3 under
            // that id and returns 3. Later requests for the same id return 3 from the map. A
            // missing image or any exception gives -1.
            try
            {
                System.Drawing.Image pImage = null;

                //Let's check if the image is already bound to the chart.
                if (m_pChart.ImageIndex.Contains(imageId))
                {
                    //Image exists within chart, let's return the image index.
                    return (int)m_pChart.ImageIndex[imageId];
                }
                else
                {
                    //Image cannot be found within chart, let's grab it.
                    pImage = CImageHelper.GetImage(imageId);
                }

                //Image is loaded?
                if (pImage != null)
                {
                    m_pChart.Images.Add(pImage);
                    // The image was just appended, so its index is Count - 1.
                    int newImageIndex = m_pChart.Images.Count - 1;
                    m_pChart.ImageIndex.Add(imageId, newImageIndex);

                    return newImageIndex;
                }

                //Image cannot be loaded, returning unknown index.
                return -1;
            }
            catch
            {
                //Unexpected error, returning unknown index.
                return -1;
            }
        }

        /// <summary>
        /// Confirmation is asked first. DeleteObject destroys the object on the service and removes
        /// the node from the chart only if the service reports success.
        /// </summary>
        internal void UserActionDeleteObject(CDataChartNode pNode)
        {
            try
            {
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteObjectN"), pNode.Name),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK)
                {
                    DeleteObject(pNode);
                }
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteObject"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteObject"), exc);
            }
        }

        /// <summary>
        /// ChartUpdate covers the whole batch. An exception stops the loop, objects deleted before
        /// it stay deleted, and the finally block still lowers ChartUpdate.
        /// </summary>
        internal void UserActionDeleteObjects(CDataChartNode[] aNodes)
        {
            try
            {
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteNObjects"), aNodes.Length),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK)
                {
                    m_pChart.ChartUpdate = true;

                    foreach(CDataChartNode pNode in aNodes)
                    {
                        DeleteObject(pNode);
                    }
                }
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteObjects"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteObjects"), exc);
            }
            finally
            {
                m_pChart.ChartUpdate = false;
            }
        }

        /// <summary>
        /// Same pattern as UserActionDeleteObjects, for links: one confirmation, then each
        /// relationship is destroyed on the service and removed from the chart.
        /// </summary>
        internal void UserActionDeleteRels(CDataChartLink[] aLinks)
        {
            try
            {
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteNRelationships"), aLinks.Length),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK)
                {
                    m_pChart.ChartUpdate = true;

                    foreach (CDataChartLink pLink in aLinks)
                    {
                        DeleteRelationship(pLink);
                    }
                }
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteRelationhips"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteRelationships"), exc);
            }
            finally
            {
                m_pChart.ChartUpdate = false;
            }
        }

        /// <summary>
        /// Builds one menu item per relationship type that can connect the object's type in the
        /// given direction. Under each, one sub-item is added per non-abstract object type at the
        /// other end. Clicking a sub-item creates an object of that type and connects it to the
        /// source object. A service failure gives an empty array.
        /// </summary>
        internal ToolStripMenuItem[] CreateRelatedObjectTypesCommand(string objectId, RelDirection direction)
        {
            try
            {
                ObjectDetail pSourceDetail;
                Service.ObjectGetDetails(objectId, out pSourceDetail);

                RelTypeInfo[] aRelTypeInfo;
                Service.ObjectTypeGetConnectableObjectTypes(pSourceDetail.ObjInfo.ObjTypeId, direction,
                    out aRelTypeInfo);
                List<ToolStripMenuItem> aItem = new List<ToolStripMenuItem>();
                foreach (RelTypeInfo pRelTypeInfo in aRelTypeInfo)
                {
                    // Labels follow the chart's text style. The Internal style shows internal
                    // names, and any other style shows display names.
                    ToolStripMenuItem pMenuItemRel = new ToolStripMenuItem(
                        m_pChart.TextStyle == ChartUtils.NameTextStyle.Internal ? 
                        pRelTypeInfo.Name : pRelTypeInfo.DisplayName);
                    pMenuItemRel.ImageIndex = ItemGetImageIndex(RaltaDor.IceNet.Client.Studio.Controls.ModelChart.CRelTypeNode.ImageId);

                    ObjectTypeInfo[] aObjInfo;
                    // For RelDirection.to the source object is the target, so the candidate types
                    // are the ObjTypesFrom list. Otherwise they are the ObjTypesTo list.
                    if (direction == RelDirection.to)
                    {
                        aObjInfo = pRelTypeInfo.ObjTypesFrom;
                    }
                    else
                    {
                        aObjInfo = pRelTypeInfo.ObjTypesTo;
                    }
                    foreach (ObjectTypeInfo pObjTypeInfo in aObjInfo)
                    {
                        if (!pObjTypeInfo.IsAbstract)
                        {
                            ToolStripMenuItem pMenuItemObj = new ToolStripMenuItem(
                                m_pChart.TextStyle == ChartUtils.NameTextStyle.Internal
                                ? pObjTypeInfo.Name : pObjTypeInfo.DisplayName);
                            pMenuItemObj.ImageIndex = ItemGetImageIndex(pObjTypeInfo.Name);
                            pMenuItemObj.Click += new EventHandler(Menu_ObjectTypeClick);
                            // Menu_ObjectTypeClick reads this array by position: type id, type
                            // display name, description, relationship type id, direction and
                            // source object id. The order must stay the same in both places.
                            pMenuItemObj.Tag = new object[] { pObjTypeInfo.Id, pObjTypeInfo.DisplayName,
                                pObjTypeInfo.Description, pRelTypeInfo.Id, direction, pSourceDetail.ObjInfo.Id};
                            pMenuItemRel.DropDownItems.Add(pMenuItemObj);
                            pMenuItemRel.DropDown.ImageList = CImageHelper.ImageList;
                        }
                    }

                    aItem.Add(pMenuItemRel);
                }

                return aItem.ToArray();
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayRelatedObjects"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayRelatedObjects"), exception);
            }
            return new ToolStripMenuItem[] { };
        }
        #endregion //Internally used methods

        #region Internal proxy functionality
        internal string l10n(string textId)
        {
            return CL10nHelper.L10n(textId);
        }

        /// <summary>
        /// Each true adds a request and each false removes one. Example: Layout sets true (count 1)
        /// and the wait cursor appears. A nested true makes 2 and the cursor does not change. The
        /// first false makes 1 and the cursor stays. The second false makes 0 and the default
        /// cursor returns. A false at 0 keeps 0. The getter reports whether the wait cursor is
        /// showing, not the last value assigned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowWaitCursor
        {
            get { return m_showWaitCursor; }
            set
            {
                if (value)
                {
                    m_showWaitCursorScope++;
                }
                else
                {
                    m_showWaitCursorScope = m_showWaitCursorScope > 0 ? m_showWaitCursorScope - 1 : 0;
                }

                if (m_showWaitCursorScope > 0)
                {
                    if (!m_showWaitCursor)
                    {
                        MainForm.ShowWaitCursor();
                        m_showWaitCursor = true;
                    }
                }
                else
                {
                    if (m_showWaitCursor)
                    {
                        MainForm.ShowDefaultCursor();
                        m_showWaitCursor = false;
                    }
                }
            }
        }

        /// <summary>
        /// Give other classes in this assembly access to the same error reporting the control uses.
        /// </summary>
        internal void manageException(string localMessage, Exception ex)
        {
            ManageException(localMessage, ex);
        }

        internal void manageError(string localMessage, string errorMessage)
        {
            ManageError(localMessage, errorMessage);
        }

        /// <summary>
        /// Suppressed in preview mode, so marking preview changes does not report the chart as
        /// edited.
        /// </summary>
        internal void OnContentChanged()
        {
            if(ContentChanged != null && !PreviewMode)
            {
                ContentChanged(this, new EventArgs());
            }
        }
        #endregion //Internal proxy functionality

        #region dataChart event handlers
        /// <summary>
        /// The chart's own link creation is always cancelled. A link appears only after the user
        /// picks a relationship type and the service creates the relationship, so every link on the
        /// chart has a service id. Both ends are cast to CDataChartNode.
        /// </summary>
        private void m_pChart_BeforeAddLink(object sender, BeforeAddLinkEventArgs e)
        {
            e.Cancel.Cancel = true; // cancel our automatic link creation

            CDataChartNode pOrgNode = (CDataChartNode)e.Org;
            CDataChartNode pDstNode = (CDataChartNode)e.Dst;

            //relationship is valid - create
            string id; string typeName; string typeDisplayName; string description;
            // On cancel, a failed service call or no compatible type, CreateRelationship returns
            // false and the drawn link is discarded.
            if (
                CreateRelationship(
                    pOrgNode.Id,
                    pDstNode.Id,
                    out id,
                    out typeName,
                    out typeDisplayName,
                    out description
                )
            )
            {
                CDataChartLink pLink = new CDataChartLink(this, id, typeName, typeDisplayName, description);
                pOrgNode.Links.Add(pLink, pDstNode); // add link between nodes
                m_pChart.Relations.Add(id, pLink);
            }
        }

        /// <summary>
        /// The drop point arrives in screen coordinates. It is converted to chart client
        /// coordinates and then to AddFlow coordinates before placement.
        /// </summary>
        private void dropObject(object obj, ItemType type, Point point)
        {
            Point clientPoint = m_pChart.PointToClient(point); 
            Point c = m_pChart.PointToAddFlow(new Point(clientPoint.X, clientPoint.Y));

            // A dropped object instance is shown at the drop point. A dropped object type creates
            // a new service object at that point. Any other item type is ignored.
            if (type == ItemType.object_instance)
            {
                //Display dropped item.
                ObjectInfo pObjInfo = (ObjectInfo)obj;
                DisplayObjectAtCoordinates(pObjInfo.Id, pObjInfo.Name, pObjInfo.Description,
                    pObjInfo.ObjTypeId, pObjInfo.ObjTypeName, pObjInfo.ObjTypeDisplayName,
                    GetImageIndex(pObjInfo.ObjTypeName), c);
            }
            else if (type == ItemType.object_type)
            {
                ObjectTypeInfo objectTypeStructure = (ObjectTypeInfo)obj;
                // add Instance
                string id;
                CreateInstance(objectTypeStructure.Id, objectTypeStructure.DisplayName, objectTypeStructure.Description,
                    c,
                    out id
                    );
            }
        }

        /// <summary>
        /// Single-item data takes precedence when both kinds are present.
        /// </summary>
        private void m_pChart_DragDrop(object sender, DragEventArgs e)
        {
            //Is single drag and drop.
            CDragSingleItemData pSingleDragData = (CDragSingleItemData)e.Data.GetData(
                typeof(CDragSingleItemData));
            //Is multiple drag and drop.
            CDragMultipleItemData pMultipleDragData = (CDragMultipleItemData)e.Data.GetData(
                typeof(CDragMultipleItemData));

            if (pSingleDragData != null)
            {
                dropObject(pSingleDragData.ItemStructure, pSingleDragData.ItemType, new Point(e.X, e.Y));
            }
            else if (pMultipleDragData != null)
            {
                // Items from a multiple drag are spread diagonally by 10 screen pixels. A drop at
                // (500, 300) with three items places them at (500, 300), (510, 310) and (520, 320)
                // before conversion to chart coordinates.
                int Xoffset = e.X;
                int Yoffset = e.Y;

                foreach (var item in pMultipleDragData.DragItems)
                {
                    dropObject(item.ItemStructure, item.ItemType, new Point(Xoffset, Yoffset));
                    Xoffset += 10;
                    Yoffset += 10;
                }
            }
        }

        /// <summary>
        /// Any drag over the chart is accepted as a move. The drop handler ignores data of
        /// unrecognized kinds.
        /// </summary>
        private void m_pChart_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// A right click builds a fresh context menu. Which items it gets depends on whether an
        /// item is under the pointer, how many items are selected and, on empty space, what the
        /// clipboard and the chart hold. Other buttons tell the chart that its graphics changed.
        /// </summary>
        private void m_pChart_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The wait cursor covers building the menu, which can call the service through
                // node commands and MenuRequested subscribers. It is reset before the menu is
                // shown.
                Cursor = Cursors.WaitCursor;
                Point point = new Point(e.X, e.Y);
                // Kept for UserActionCreateAndConnect, which places new objects relative to this
                // click.
                m_lastMouseRightClick = m_pChart.PointToAddFlow(new Point(point.X, point.Y));
                ContextMenuStrip pContextMenuStrip = new ContextMenuStrip();
                pContextMenuStrip.ImageList = CImageHelper.ImageList;
                if (m_pChart.PointedItem != null)
                {
                    // With at most one item selected, the menu targets the pointed node (its own
                    // commands) or the pointed link (delete relationship). Subscribers may add
                    // items for that id in both cases.
                    if (m_pChart.SelectedItems.Count <= 1)
                    {
                        if (m_pChart.PointedItem is CDataChartNode)
                        {
                            CDataChartNode pNode = (CDataChartNode)m_pChart.PointedItem;
                            pContextMenuStrip.Items.AddRange(pNode.GetCommands());
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, ItemType.object_instance, pNode.Id);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        else if (m_pChart.PointedItem is CDataChartLink)
                        {
                            CDataChartLink pLink = (CDataChartLink)m_pChart.PointedItem;
                            ToolStripMenuItem pMenuItemRemove = new ToolStripMenuItem(L10n("ContextMenu.DeleteRelationship"));
                            pMenuItemRemove.ImageIndex = CImageHelper.GetIndex("System-Delete");
                            pMenuItemRemove.Click += new EventHandler(OnDeleteRelationship);
                            pContextMenuStrip.Items.Add(pMenuItemRemove);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, ItemType.relationship_instance, pLink.Id);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                    }
                    else
                    {
                        // With several items selected, Remove takes them off the chart only, while
                        // Delete destroys them on the service after confirmation. A pointed node
                        // also gets an Align submenu.
                        ToolStripMenuItem pMenuItemRemoveSelected = new ToolStripMenuItem(L10n("ContextMenu.Remove"));
                        pMenuItemRemoveSelected.ImageIndex = CImageHelper.GetIndex("System-Remove");
                        pMenuItemRemoveSelected.Click += new EventHandler(RemoveSelected);
                        pContextMenuStrip.Items.Add(pMenuItemRemoveSelected);

                        ToolStripMenuItem pMenuItemDeleteSelected = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
                        pMenuItemDeleteSelected.ImageIndex = CImageHelper.GetIndex("System-Delete");
                        pMenuItemDeleteSelected.Click += new EventHandler(DeleteSelected);
                        pContextMenuStrip.Items.Add(pMenuItemDeleteSelected);

                        if (m_pChart.PointedItem is CDataChartNode)
                        {
                            CDataChartNode pNode = (CDataChartNode)m_pChart.PointedItem;
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            ToolStripMenuItem pMenuItemAlign = new ToolStripMenuItem(L10n("ContextMenu.Align"));
                            pMenuItemAlign.DropDownItems.AddRange(CreateAlignCommands(MenuAlign_Click));
                            pMenuItemAlign.DropDown.ImageList = CImageHelper.ImageList;
                            pContextMenuStrip.Items.Add(pMenuItemAlign);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, ItemType.object_instance, pNode.Id);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        else if (m_pChart.PointedItem is CDataChartLink)
                        {
                            CDataChartLink pLink = (CDataChartLink)m_pChart.PointedItem;
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, ItemType.relationship_instance, pLink.Id);
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                    }

                    // Order and Colors submenus are added for any pointed item. The color commands
                    // act on the chart's selection.
                    ToolStripMenuItem pMenuItemOrder = new ToolStripMenuItem(L10n("ContextMenu.Order"));
                    pMenuItemOrder.ImageIndex = CImageHelper.GetIndex("Chart-Order");
                    pContextMenuStrip.Items.Add(pMenuItemOrder);
                    pMenuItemOrder.DropDownItems.AddRange(CreateOrderCommands(MenuOrder_Click));
                    pMenuItemOrder.DropDown.ImageList = CImageHelper.ImageList;

                    ToolStripMenuItem pMenuItemColors = new ToolStripMenuItem(L10n("ContextMenu.Colors"));
                    pMenuItemColors.ImageIndex = CImageHelper.GetIndex("Chart-Colors");
                    pMenuItemColors.DropDown.ImageList = CImageHelper.ImageList;
                    pContextMenuStrip.Items.Add(pMenuItemColors);
                    ToolStripMenuItem pMenuItemColorsObjType = new ToolStripMenuItem(
                        L10n("General.ObjectType") + "...");
                    pMenuItemColorsObjType.ImageIndex = CImageHelper.GetIndex("System-Object");
                    pMenuItemColorsObjType.Click += new EventHandler(ContextMenu_ChangeObjectTypeColorClick);
                    pMenuItemColors.DropDownItems.Add(pMenuItemColorsObjType);
                    ToolStripMenuItem pMenuItemColorsObj = new ToolStripMenuItem(L10n("ContextMenu.Item"));
                    pMenuItemColorsObj.ImageIndex = CImageHelper.GetIndex("System-ObjectType");
                    pMenuItemColorsObj.Click += new EventHandler(ContextMenu_ChangeObjectColorClick);
                    pMenuItemColors.DropDownItems.Add(pMenuItemColorsObj);
                }
                else
                {
                    // On empty space the menu offers paste, clear chart and selection commands,
                    // then any items MenuRequested subscribers add for the whole chart.
                    ToolStripMenuItem pMenuItemPaste = new ToolStripMenuItem(L10n("ContextMenu.Paste"));
                    pMenuItemPaste.ImageIndex = CImageHelper.GetIndex("System-Paste");
                    pMenuItemPaste.Click += new EventHandler(ContextMenu_Paste);
                    pMenuItemPaste.Enabled = false;

                    // Paste is enabled only when the clipboard holds data that CDataClipboard
                    // recognizes.
                    if ((new CDataClipboard()).CheckForData())
                    {
                        pMenuItemPaste.Enabled = true;
                    }

                    ToolStripMenuItem pMenuItemClearChart = new ToolStripMenuItem(L10n("ContextMenu.ClearChart"));
                    pMenuItemClearChart.ImageIndex = CImageHelper.GetIndex("Chart-Clear");
                    pMenuItemClearChart.Click += new EventHandler(ContextMenu_ClearChart);

                    ToolStripMenuItem pMenuItemSelect = new ToolStripMenuItem("Select all objects");
                    pMenuItemSelect.DropDown.ImageList = CImageHelper.ImageList;
                    pMenuItemSelect.Click += new EventHandler(pSelectAll_Click);
                    pContextMenuStrip.Items.Add(pMenuItemSelect);

                    ToolStripMenuItem pMenuItemSelectObj = new ToolStripMenuItem("Select object");
                    pMenuItemSelectObj.DropDown.ImageList = CImageHelper.ImageList;
                    pContextMenuStrip.Items.Add(pMenuItemSelectObj);

                    // With no object nodes, both selection items are disabled. Otherwise each node
                    // gets an entry labelled with its name and with its id in Tag.
                    CDataChartNode[] pSelectObjArray = m_pChart.GetObjectNodes();
                    if (pSelectObjArray.Length < 1)
                    {
                        pMenuItemSelect.Enabled = false;
                        pMenuItemSelectObj.Enabled = false;
                    } else {
                        foreach (CDataChartNode pNodeInChart in pSelectObjArray)
                        {
                            ToolStripMenuItem pMenuItem = new ToolStripMenuItem(pNodeInChart.Name);
                            pMenuItem.Click += new EventHandler(pSelectObjectOnChart_Click);
                            pMenuItem.Tag = pNodeInChart.Id;
                            pMenuItemSelectObj.DropDownItems.Add(pMenuItem);
                        }
                    }

                    pContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                        pMenuItemPaste,
                        new ToolStripSeparator(),
                        pMenuItemClearChart,
                        new ToolStripSeparator(),
                        pMenuItemSelect,
                        pMenuItemSelectObj,
                        new ToolStripSeparator()
                    });

                    RequestToolStripMenuItems(pContextMenuStrip, ItemType.chart, null);
                }

                Cursor = Cursors.Default;
                // Subscribers may add no items, and the menu is shown only when it holds at least
                // one.
                if (pContextMenuStrip.Items.Count > 0)
                {
                    pContextMenuStrip.Show(PointToScreen(point));
                }
            }
            else
            {
                m_pChart.ChartGraphicsHasChanged();
            }
        }

        private void pSelectAll_Click(object sender, EventArgs e)
        {
            foreach (CDataChartNode pNode in m_pChart.GetObjectNodes())
            {
                pNode.Selected = true;
            }
        }

        /// <summary>
        /// Every node whose id matches the menu item's Tag is selected, and other selections are
        /// left as they are.
        /// </summary>
        private void pSelectObjectOnChart_Click(object sender, EventArgs e)
        {
            string objId = (string)((ToolStripMenuItem)sender).Tag;
            CDataChartNode[] aNodes = m_pChart.GetObjectNodes();
            foreach (CDataChartNode pNode in aNodes)
            {
                if (pNode.Id.Equals(objId))
                {
                    pNode.Selected = true;
                }
            }
        }

        /// <summary>
        /// ObjectSelected or RelationshipSelected is raised only if the service still knows the id.
        /// A service error is logged and no event is raised. Other exceptions are not caught here.
        /// </summary>
        private void m_pChart_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_pChart.SelectedItem != null)
            {
                if (m_pChart.SelectedItem is CDataChartNode)
                {
                    string id = ((CDataChartNode)m_pChart.SelectedItem).Id;

                    bool exists = false;
                    try
                    {
                        ObjectDetail pObjectDetail;
                        Service.ObjectGetDetails(id, out pObjectDetail);

                        exists = true;
                    }
                    catch (ServiceErrorException ex)
                    {
                        Service.LogMessage(LogMsgType.error, "Error selecting object: " + ex.Message);
                    }

                    if (exists && ObjectSelected != null)
                    {
                        ObjectSelected(this, new ObjectEventArgs(id));
                    }
                }
                else if (m_pChart.SelectedItem is CDataChartLink)
                {
                    string id = ((CDataChartLink)m_pChart.SelectedItem).Id;

                    bool exists = false;
                    try
                    {
                        RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo relInfo;
                        Service.RelationshipGetInfo(id, out relInfo);

                        exists = true;
                    }
                    catch (ServiceErrorException ex)
                    {
                        Service.LogMessage(LogMsgType.error, "Error selecting relationship: " + ex.Message);
                    }

                    if (exists && RelationshipSelected != null)
                    {
                        RelationshipSelected(this, new RelationshipEventArgs(id));
                    }
                }
            }
        }

        private void m_pChart_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A is handled before the switch. The switch has no case for A, so nothing else
            // happens for that key.
            if (e.KeyCode == Keys.A && e.Control)
            {
                m_pChart.SelectAll();
            }

            switch (e.KeyCode)
            {
                case Keys.Delete:
                    if (m_pChart.SelectedItem != null)
                    {
                        // Shift+Delete destroys the selection on the service after confirmation.
                        // Plain Delete calls RemoveSelected, which only takes items off the chart.
                        if (e.Shift)
                        {
                            ArrayList nodes = new ArrayList();
                            ArrayList relations = new ArrayList();
                            foreach (Lassalle.Flow.Item item in m_pChart.SelectedItems)
                            {
                                if (item is CDataChartNode)
                                {
                                    nodes.Add((CDataChartNode)item);
                                }
                                else if (item is CDataChartLink)
                                {
                                    relations.Add((CDataChartLink)item);
                                }
                            }

                            CDataChartNode[] objNodes = new CDataChartNode[nodes.Count];
                            nodes.CopyTo(objNodes);
                            CDataChartLink[] rels = new CDataChartLink[relations.Count];
                            relations.CopyTo(rels);

                            // The branches are tried in order. One or more nodes plus one or more
                            // links use the combined prompt. Two or more nodes alone use
                            // UserActionDeleteObjects, and two or more links alone use
                            // UserActionDeleteRels. A single link or a single node uses its own
                            // prompt.
                            if (objNodes.Length >= 1 && rels.Length >= 1)
                            {
                                UserActionDeleteObjectsAndRels(objNodes, rels);
                            }
                            else if (objNodes.Length > 1 && rels.Length == 0)
                            {
                                UserActionDeleteObjects(objNodes);
                            }
                            else if (rels.Length > 1 && objNodes.Length == 0)
                            {
                                UserActionDeleteRels(rels);
                            }
                            else if (rels.Length == 1)
                            {
                                UserActionDeleteRel(rels[0]);
                            }
                            else if (objNodes.Length == 1)
                            {
                                UserActionDeleteObject(objNodes[0]);
                            }
                        }
                        else
                        {
                            m_pChart.RemoveSelected();
                        }
                    }
                    break;

                case Keys.V:
                    if (e.Control)
                    {
                        UserActionPasteClipboardData();
                    }
                    break;

                // L runs a symmetric layout whatever modifier keys are held.
                case Keys.L:
                    Layout(ChartLayoutMode.Symmetric);
                    break;

                // AutoScroll is off while Control is held and comes back on key up. Meanwhile
                // M_pChart_MouseWheel zooms on the wheel.
                case Keys.ControlKey:
                    m_pChart.AutoScroll = false;
                    break;
            }
        }
        private void M_pChart_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                m_pChart.AutoScroll = true;
            }
        }

        /// <summary>
        /// One zoom step per wheel event, whatever the size of Delta. Only the sign chooses the
        /// direction.
        /// </summary>
        private void M_pChart_MouseWheel(object sender, MouseEventArgs e)
        {
            CDataChart pDataChart = (CDataChart)sender;
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                if (e.Delta > 0)
                {
                    ZoomIn(pDataChart, pDataChart.ZoomChange);
                }
                else
                {
                    ZoomOut(pDataChart, pDataChart.ZoomChange);
                }
            }
        }

        private void M_pChart_MouseEnter(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Editing starts from the node's Name rather than its current displayed Text.
        /// </summary>
        private void m_pChart_BeforeEdit(object sender, BeforeEditEventArgs e)
        {
            e.Node.Text = ((CDataChartNode)e.Node).Name;
        }

        /// <summary>
        /// The service object is updated first, and the node's Name changes only if the update
        /// succeeds.
        /// </summary>
        private void m_pChart_AfterEdit(object sender, AfterEditEventArgs e)
        {
            CDataChartNode pNode = (CDataChartNode)e.Node;
            try
            {
                ObjectDetail pObjectDetail;
                Service.ObjectGetDetails(pNode.Id, out pObjectDetail);
                pObjectDetail.ObjInfo.Name = e.Text;

                Service.ObjectUpdate(pObjectDetail.ObjInfo);

                pNode.Name = e.Text;
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.General"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.General"), exc);
            }
            finally
            {
                // The finally block refreshes the texts and puts the node's resulting Text back
                // into the edit result. After a failure the label returns to its old text.
                pNode.RefreshAppearance(RefreshItem.Texts);
                e.Text = pNode.Text;
            }
        }
        #endregion //dataChart event handlers

        #region Toolbar event handlers
        private void Toolbar_TextStyleSelectionChanged(object sender, EventArgs e)
        {
            NameTextStyle textStyle;
            m_pToolbar.GetTextStyle(out textStyle);
            m_pChart.TextStyle = textStyle;
        }

        /// <summary>
        /// The chart flag is flipped on every event, and the toolbar's state is not read.
        /// </summary>
        private void Toolbar_AdvancedMenuSelectionChanged(object sender, EventArgs e)
        {
            m_pChart.AdvancedMenu = !m_pChart.AdvancedMenu;
        }   

        /// <summary>
        /// Runs a preview synchronization. The chart stays in preview mode until a later
        /// Synchronize(false).
        /// </summary>
        private void Toolbar_SynchronizePreviewClicked(object sender, EventArgs e)
        {
            Synchronize(true);
        }

        #endregion Toolbar event handlers

        #region ContextMenu event handlers
        private void ContextMenu_Paste(object sender, EventArgs e)
        {
            UserActionPasteClipboardData();
        }

        /// <summary>
        /// Removes every node, link and id map entry from the chart only. Service objects are
        /// untouched and the image caches stay. The chart is marked unsaved.
        /// </summary>
        private void ContextMenu_ClearChart(object sender, EventArgs e)
        {
            m_pChart.Nodes.Clear();
            m_pChart.Objects.Clear();
            m_pChart.Relations.Clear();
            m_pChart.Saved = false;
        }

        private void ContextMenu_ChangeObjectTypeColorClick(object sender, EventArgs e)
        {
            m_pChart.UserActionChangeSelectedObjectTypesColor();
        }

        private void ContextMenu_ChangeObjectColorClick(object sender, EventArgs e)
        {
            m_pChart.UserActionChangeSelectedObjectsColor();
        }

        /// <summary>
        /// Tag holds the RelationshipInfo of the clicked entry. If the origin is missing, it is
        /// shown to the left. Otherwise, if the target is missing, it is shown to the right. If
        /// both are present, only the link is added. Showing an object also loads its
        /// relationships, which links it to the node already on the chart.
        /// </summary>
        private void Menu_ObjectClick(object sender, EventArgs e)
        {
            RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo =
                (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo)((ToolStripMenuItem)sender).Tag;
			// add other side
			if (!m_pChart.Objects.ContainsKey(pRelInfo.ObjectFrom.Id))
			{
				ShowObjects(new ObjectInfo[] { pRelInfo.ObjectFrom }, ObjLayout.Left);
			}
			else if (!m_pChart.Objects.ContainsKey(pRelInfo.ObjectTo.Id))
			{
				ShowObjects(new ObjectInfo[] { pRelInfo.ObjectTo }, ObjLayout.Right);
			}
			else
			{
				MaintainRelationships(pRelInfo);
			}
        }

        private void Menu_ObjectTypeClick(object sender, EventArgs e)
        {
            // Unpacks the array built in CreateRelatedObjectTypesCommand, in the same order.
            object[] values = (object[])((ToolStripMenuItem)sender).Tag;

            UserActionCreateAndConnect((string)values[0], (string)values[1], (string)values[2],
                (string)values[3], (Direction)values[4], (string)values[5]);
        }

        /// <summary>
        /// Objects are gathered by side first. The right-hand group is shown before the left, each
        /// laid out from the pointed node.
        /// </summary>
        /// <summary>
        /// The menu items of an object's relationships in one direction: "all" (its Tag holds every
        /// relationship), "select from list", and one item per relationship (Tag: the relationship)
        /// that shows the object at the other end.
        /// </summary>
        internal ToolStripItem[] CreateRelationshipCommands(string objectId, string name, string typeName, string typeDisplayName, RelDirection direction)
        {
            // Either ends up with "show all" first, then the select-from-list entry, then one
            // entry per relationship.
            List<ToolStripItem> items = new List<ToolStripItem>();
            RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo[] aRelationshipInfo;
            // A failed service call or a null array is treated as no relationships, so the menu
            // still gets a "show all" item, whose Tag is then an empty array.
            if (!Service.ObjectGetRelationships(objectId, string.Empty, direction, out aRelationshipInfo) || aRelationshipInfo == null)
                aRelationshipInfo = new RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo[0];

            ToolStripMenuItem pAll = new ToolStripMenuItem(l10n("General.ShowAll"));
            // Tag holds the relationships as an object array, which Menu_RelationshipShowAllClick
            // reads back.
            pAll.Tag = Array.ConvertAll(aRelationshipInfo, r => (object)r);
            pAll.Click += Menu_RelationshipShowAllClick;
            items.Add(pAll);
            if (aRelationshipInfo.Length > 0)
                items.Add(new CSelectRelatedObjectsToolStripMenuItem(Menu_SelectRelatedObjects, name, typeName, typeDisplayName, direction, aRelationshipInfo));

            foreach (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo in aRelationshipInfo)
            {
                // For outgoing relationships the other end is the target. For any other direction
                // it is the origin.
                ObjectInfo other = direction == RelDirection.Outgoing ? pRelInfo.ObjectTo : pRelInfo.ObjectFrom;
                ToolStripMenuItem pItem = new ToolStripMenuItem(pRelInfo.RelTypeDisplayName + ": " + other.Name);
                pItem.ImageIndex = ItemGetImageIndex(other.ObjTypeName);
                pItem.Tag = pRelInfo;
                pItem.Click += Menu_ObjectClick;
                items.Add(pItem);
            }
            return items.ToArray();
        }

        /// <summary>
        /// Each relationship puts the missing end into the left group (origin missing) or the right
        /// group (target missing). When both ends are present, only the link is added. Example:
        /// three relationships whose origins are missing put three objects into the left group.
        /// </summary>
        private void Menu_RelationshipShowAllClick(object sender, EventArgs e)
        {
            object[] values = (object[])((ToolStripMenuItem)sender).Tag;
            List<ObjectInfo> aObjInfoLeft = new List<ObjectInfo>();
            List<ObjectInfo> aObjInfoRight = new List<ObjectInfo>();
            foreach(object item in values)
            {
                if(item is RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo)
                {
                	RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo =
                        (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo)item;
					// add other side
					if (!m_pChart.Objects.ContainsKey(pRelInfo.ObjectFrom.Id))
					{
						aObjInfoLeft.Add(pRelInfo.ObjectFrom);
					}
					else if (!m_pChart.Objects.ContainsKey(pRelInfo.ObjectTo.Id))
					{
						aObjInfoRight.Add(pRelInfo.ObjectTo);
					}
					else
					{
						MaintainRelationships(pRelInfo);
					}
                }
            }
            // ShowObjects lays out each group from the pointed node when there is one. An empty
            // group places nothing.
            ShowObjects(aObjInfoRight.ToArray(), ObjLayout.Right);
            ShowObjects(aObjInfoLeft.ToArray(), ObjLayout.Left);
        }

        private void Menu_SelectRelatedObjects(object sender, EventArgs e)
        {
            CSelectRelatedObjectsToolStripMenuItem pMenuItem = (CSelectRelatedObjectsToolStripMenuItem)sender;
            UserActionShowRelatedObjects(
                pMenuItem.ObjectName,
                pMenuItem.ObjectTypeName, pMenuItem.ObjectTypeDisplayName,
                pMenuItem.Direction,
                pMenuItem.RelationshipInfo
            );
        }

        private void RemoveSelected(object sender, EventArgs e)
        {
            m_pChart.RemoveSelected();
        }

        /// <summary>
        /// Gathers the selected nodes and links, adds the pointed item if it is not already among
        /// them, and deletes everything through one combined confirmation.
        /// </summary>
        private void DeleteSelected(object sender, EventArgs e)
        {
            List<CDataChartNode> nodeList = new List<CDataChartNode>();
            List<CDataChartLink> linkList = new List<CDataChartLink>();

            foreach (Lassalle.Flow.Item item in m_pChart.SelectedItems)
            {
                if (item is CDataChartNode)
                {
                    nodeList.Add((CDataChartNode)item);
                }
                else if (item is CDataChartLink)
                {
                    linkList.Add((CDataChartLink)item);
                }
            }

            if (m_pChart.PointedItem is CDataChartNode)
            {
                CDataChartNode pPointedNode = (CDataChartNode)m_pChart.PointedItem;
                if (!nodeList.Contains(pPointedNode))
                {
                    nodeList.Add(pPointedNode);
                }
            } else if (m_pChart.PointedItem is CDataChartLink)
            {
                CDataChartLink pPointedLink = (CDataChartLink)m_pChart.PointedItem;
                if (!linkList.Contains(pPointedLink))
                {
                    linkList.Add(pPointedLink);
                }
            }

            UserActionDeleteObjectsAndRels(nodeList.ToArray(), linkList.ToArray());
        }

        /// <summary>
        /// Acts on the item under the pointer, which the context menu was built for.
        /// </summary>
        private void OnDeleteRelationship(object sender, EventArgs e)
        {
            UserActionDeleteRel((CDataChartLink)m_pChart.PointedItem);
        }

        private void MenuOrder_Click(object sender, EventArgs e)
        {
            m_pChart.UserActionOrder((ItemZOrder)((ToolStripMenuItem)sender).Tag);
        }

        /// <summary>
        /// The menu item's Tag is compared as a string. Any value other than Center, Right, Top,
        /// Middle or Bottom aligns to the left.
        /// </summary>
        private void MenuAlign_Click(object sender, EventArgs e)
        {
		string alignCommand = ((ToolStripMenuItem)sender).Tag.ToString();
		ChartAlignment alignMode;

		switch(alignCommand)
		{
			case "Center":
				alignMode = ChartAlignment.CenterX;
				break;

			case "Right":
				alignMode = ChartAlignment.Right;
				break;

			case "Top":
				alignMode = ChartAlignment.Top;
				break;

			case "Middle":
				alignMode = ChartAlignment.CenterY;
				break;

			case "Bottom":
				alignMode = ChartAlignment.Bottom;
				break;

			default: // Left
				alignMode = ChartAlignment.Left;
				break;
		}

		m_pChart.UserActionAlign(alignMode);
        }
        #endregion //ContextMenu event handlers

        #region Local helper methods
        /// <summary>
        /// Opens the selection dialog with the relationships already fetched. Only when the user
        /// confirms with a non-null selection are those objects shown, using the dialog's chosen
        /// layout.
        /// </summary>
        private void UserActionShowRelatedObjects(string objectName, string objectTypeName,
            string objectTypeDisplayName, RelDirection direction, RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo[] aRelationshipInfo)
        {
            SelectRelatedObjectsDialog pForm = new SelectRelatedObjectsDialog(Service, m_pChart.Objects, m_pChart.TextStyle, 
                objectName, objectTypeName, objectTypeDisplayName, direction, aRelationshipInfo);
            DialogResult result = pForm.ShowDialog();
            if(result == DialogResult.OK)
            {
                ObjectInfo[] aObjInfo = pForm.SelectedObjects;
                if(aObjInfo == null)
                {
                    return;
                }
                ShowObjects(aObjInfo, pForm.ObjectLayout);
                // Set here as well as by DisplayObjectAtCoordinates, so a confirmed selection
                // marks the chart unsaved even if every chosen object was already shown.
                m_pChart.Saved = false;
            }
        }

        /// <summary>
        /// Fetches the object's relationships and offers a dialog listing each relationship type
        /// once, all checked. The objects at the other end of the relationships whose type stays
        /// checked are then shown on the chosen side.
        /// </summary>
        private void UserActionShowRelatedObjects(string objectId,RelDirection direction)
        {
            try
            {
                RelationshipInfo[] aRelationshipInfo;
                Service.ObjectGetRelationships(objectId, string.Empty, direction, out aRelationshipInfo);

                CChartRelExpandDialog pRelDial = new CChartRelExpandDialog();
                pRelDial.SetDefaultRadioButton(direction);

                // Keyed by relationship type id. The first relationship of a type adds an entry,
                // and each further one increments that entry.
                Hashtable pCount = new Hashtable();
                foreach (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo in aRelationshipInfo)
                {
                    if (!pCount.Contains(pRelInfo.RelTypeId))
                    {
                        pCount.Add(pRelInfo.RelTypeId, new DummyArray(pRelInfo.RelTypeName,
                            pRelInfo.RelTypeId));
                    }
                    else
                    {
                        (pCount[pRelInfo.RelTypeId] as DummyArray).Increment();
                    }
                }

                foreach (object Obj in pCount.Values)
                {
                    RelComboItem rciItem = (Obj as DummyArray).ConvertToRCI();
                    pRelDial.checkedListBoxRels.Items.Add(rciItem, CheckState.Checked);
                }

                // With no relationships, the dialog is never shown and nothing happens.
                if (aRelationshipInfo.Length != 0 && pRelDial.ShowDialog() == DialogResult.OK)
                {
                    string s = String.Empty;
                    int count = pRelDial.checkedListBoxRels.CheckedItems.Count;
                    string[] aAllowableTypes = new String[count];
                    for (int ii = 0; ii < count; ii++)
                    {
                        s = (pRelDial.checkedListBoxRels.CheckedItems[ii] as RelComboItem).RelTypeId;
                        aAllowableTypes[ii] = s;
                    }

                    // Bottom is used when no radio button is checked.
                    ObjLayout layout = ObjLayout.Bottom;
                    if (pRelDial.radioButtonTop.Checked) 
                    {
                        layout = ObjLayout.Top; 
                    }
                    else if (pRelDial.radioButtonBottom.Checked) 
                    {
                        layout = ObjLayout.Bottom;
                    }
                    else if (pRelDial.radioButtonLeft.Checked) 
                    {
                        layout = ObjLayout.Left;
                    }
                    else if (pRelDial.radioButtonRight.Checked) 
                    {
                        layout = ObjLayout.Right;
                    }

                    List<ObjectInfo> aObjInfo = new List<ObjectInfo>();
                    s = string.Empty;
                    // Objects are gathered type by type in the order the types were checked. For
                    // RelDirection.from the targets are collected, and otherwise the origins. An
                    // object reached by two checked types is listed twice, and
                    // DisplayObjectAtCoordinates skips the second copy.
                    foreach (string num in aAllowableTypes)
                    {
                        foreach (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo in aRelationshipInfo)
                        {
                            if (pRelInfo.RelTypeId == num)
                            {
                                if(direction == RelDirection.from)
                                {
                                    aObjInfo.Add(pRelInfo.ObjectTo);
                                }
                                else
                                {
                                    aObjInfo.Add(pRelInfo.ObjectFrom);
                                }
                            }
                        }
                    }

                    ShowObjects(aObjInfo.ToArray(), layout);
                }
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotShowRelatedObjects"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotShowRelatedObjects"), exception);
            }
        }

        /// <summary>
        /// Returns true for success and false for cancel or failure. A preview chart is never
        /// written, but true is returned after the warning.
        /// </summary>
        private bool SaveChart(bool SaveAs)
        {
            if(PreviewMode)
            {
                MessageBox.Show("Can't save preview chart", "Save", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            try
            {
                // Unused elements are removed from the chart before anything is serialized.
                m_pChart.RemoveUnusedElements();

                // Overwriting uses the vault and file name of the last entry in the content
                // version list. A service result of false returns false. An empty list makes the
                // index -1 throw, which is reported below.
                if (!SaveAs && !String.IsNullOrEmpty(m_fileObjectId))
                {
                    ContentVersionInfo[] aContentVersionInfo;
                    if(!Service.FileGetContentVersions(m_fileObjectId, out aContentVersionInfo))
                        return false;
                    SubmitChart(aContentVersionInfo[aContentVersionInfo.Length - 1].VaultName, m_fileObjectId,
                        aContentVersionInfo[aContentVersionInfo.Length - 1].FileName, string.Empty);
                }
                else
                {
                    // Saving as a new object needs a current folder. Without one, the folder
                    // dialog is shown, and cancelling it abandons the save.
                    if (String.IsNullOrEmpty(Service.CurrentFolder))
                    {
                        CurrentFolderSetTreeDialog pApplicationFrameActionDialog
                            = new CurrentFolderSetTreeDialog();
                        if (DialogResult.Cancel == pApplicationFrameActionDialog.ShowDialog())
                        {
                            return false;
                        }
                    }

                    //Get the name and the vault, where we want store the file.
                    ObjectGetNameDialog pObjectGetNameDialog = new ObjectGetNameDialog();
                    // The name dialog starts with the current title. After it is confirmed, the
                    // title becomes the new name.
                    pObjectGetNameDialog.ObjectName = Title;
                    if(pObjectGetNameDialog.ShowDialog() == DialogResult.OK)
                    {
                        //Let's submit the new file as new object.
                        string fileName = pObjectGetNameDialog.ObjectName;
                        string vaultName = pObjectGetNameDialog.VaultName;
                        UserActionSaveFilesAs(vaultName, fileName);
                        Title = fileName;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotSaveChart"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotSaveChart"), exception);
            }

            return false;
        }

        /// <summary>
        /// Serializes the chart, uploads the bytes with progress shown and marks the chart saved.
        /// Exceptions pass up to SaveChart, so Saved stays unchanged when the upload throws.
        /// </summary>
        private void SubmitChart(string vaultName, string fileId, string filename, string title)
        {
            byte[] chartContent = SaveFile();
            if (chartContent == null)
            {
                throw new Exception("DataChart: Cannot allocate byte array!");
            }

            ProgressDialog dlgProgress = new ProgressDialog(title);
            dlgProgress.Show();
            dlgProgress.TopLevel = true;

            ContentVersionInfo objVersionInfo;
            Service.FileWrite(fileId, title, vaultName, filename, chartContent, false, new ContentTransferEventHandler(dlgProgress.UpdateProgress), out objVersionInfo);

            dlgProgress.Close();

            m_pChart.Saved = true;
        }

        /// <summary>
        /// Writes the chart XML into memory and returns the bytes. The bytes are copied out inside
        /// the using block, before the stream is disposed. The caller marks the chart saved once
        /// the bytes are uploaded.
        /// </summary>
        private byte[] SaveFile()
        {
            MemoryStream ms = new MemoryStream();
            // The writer serializes the chart as it is at this moment. SaveChart has already
            // removed unused elements.
            XmlChartWriter pWriter = new XmlChartWriter(m_pChart);
#pragma warning disable IDE0063 // Use simple 'using' statement
            using (ms)
            {
                pWriter.Write(ms);
                return ms.ToArray();
            }
#pragma warning restore IDE0063 // Use simple 'using' statement
        }

        /// <summary>
        /// Each read asks the service for the type registered under Service.DataChart, so every
        /// access is one service call.
        /// </summary>
        private string DataChartTypeId
        {
            get
            {
                ObjectTypeInfo objTypeInfo;
                Service.ObjTypeGetInfoByName(Service.DataChart, out objTypeInfo);
				return (objTypeInfo.Id);
            }
        }

        private void UserActionSaveFilesAs(string vaultName, string fileName)
        {
            //Create the iceNeT object.
            ObjectInfo objInfo;
            // The object is created in the current folder with the chart type and an empty
            // description.
            Service.ObjectCreate(Service.CurrentFolder, fileName, DataChartTypeId, string.Empty,
                out objInfo);
            // The id is recorded before the content is uploaded. If the upload fails, a later Save
            // still targets this new object.
            m_fileObjectId = objInfo.Id;

            //Store the content into that object.
            SubmitChart(vaultName, objInfo.Id, fileName, fileName);
        }

        /// <summary>
        /// Ids already on the chart are skipped, so each object has at most one node. A new node is
        /// placed, registered by id, aligned, and linked to every node already shown that the
        /// service reports a relationship with.
        /// </summary>
        private void DisplayObjectAtCoordinates(string id, string name, string description,
            string typeId, string typeName, string typeDisplayName, int hiddenImageIndex, PointF sPosition)
        {
            try
            {
                //prevent items duplicity
                if (!m_pChart.Objects.Contains(id))
                {
                    // The placement coordinates are written to the service log with the error
                    // message type.
                    Service.LogMessage(LogMsgType.error, 
                        "New: " + sPosition.X.ToString() + ", " + sPosition.Y.ToString());

                    CDataChartNode pNodeObject = new CDataChartNode(this, id, name, description,
                        typeId, typeName, typeDisplayName, hiddenImageIndex);
                    pNodeObject.Location = sPosition;
                    m_pChart.Nodes.Add(pNodeObject);
                    m_pChart.Objects.Add(id, pNodeObject);
                    m_pChart.UpdateNodeAlignment(pNodeObject);

                    RelationshipInfo[] aRelInfo;
                    // The service is asked for the relationships of this one id.
                    // MaintainRelationships adds only those whose other end is already on the
                    // chart.
                    Service.GuiServiceGetRelationships(new string[] { id }, new string[] { },
                        out aRelInfo);
                    foreach (RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo pRelInfo in aRelInfo)
                    {
                        MaintainRelationships(pRelInfo);
                    }

                    // ObjectAppear moves one Obj2ObjDistance down and right after every new node,
                    // even one placed at other coordinates. With a distance of 40, (100, 100)
                    // becomes (140, 140).
                    m_pChart.ObjectAppear = new PointF((float)(m_pChart.ObjectAppear.X + m_pChart.Obj2ObjDistance),
                        (float)(m_pChart.ObjectAppear.Y + m_pChart.Obj2ObjDistance));
                    m_pChart.Saved = false;
                }
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayItem"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayItem"), exception);
            }
        }

        /// <summary>
        /// The out values start empty, so they are empty whenever false is returned. False means no
        /// compatible type, a cancelled dialog or an error.
        /// </summary>
        private bool CreateRelationship(string fromId, string toId, out string id,
            out string typeName, out string typeDisplayName, out string description)
        {
            id = string.Empty;
            typeName = string.Empty;
            typeDisplayName = string.Empty;
            description = string.Empty;

            try
            {
                // Both ids are looked up in the Objects map. A missing id yields null from the
                // Hashtable, and the TypeId access then throws and is reported below.
                CDataChartNode pFromNode = (CDataChartNode)m_pChart.Objects[fromId];
                CDataChartNode pToNode = (CDataChartNode)m_pChart.Objects[toId];

                RelTypeInfo[] aRelTypeInfo;
                Service.RelTypeGetCompatibleList(pFromNode.TypeId, pToNode.TypeId, out aRelTypeInfo);
                
                // With no compatible relationship type, false is returned without any message.
                if (aRelTypeInfo.Length != 0)
                {
                    //Let's create the instance in IceNET and get relationship information.
                    RelTypeSelectDialog pCreateRelationshipDialog = new RelTypeSelectDialog();

                    foreach (RelTypeInfo pRelTypeInfo in aRelTypeInfo)
                    {
                        // Types with an empty Name are left out of the list, while the preset text
                        // below comes from the first type returned.
                        if (pRelTypeInfo.Name != string.Empty)
                            pCreateRelationshipDialog.comboBoxSelection.Items.Add(
                                new RelComboItem(pRelTypeInfo.Id, pRelTypeInfo.DisplayName));
                    }

                    //Preset linking item.
                    pCreateRelationshipDialog.comboBoxSelection.Text = aRelTypeInfo[0].DisplayName;

                    // The chosen type id is read from the selected combo item, so the dialog must
                    // return with an item selected.
                    DialogResult dlgResult = pCreateRelationshipDialog.ShowDialog(this);
                    if (dlgResult == DialogResult.OK)
                    {
                        string relationshipId = ((RelComboItem)pCreateRelationshipDialog.comboBoxSelection.
                            SelectedItem).RelTypeId;
                        RelationshipInfo relationshipStructure;
                        Service.RelationshipCreate(relationshipId, pFromNode.Id, pToNode.Id, out relationshipStructure);
                        id = relationshipStructure.Id;
                        typeName = relationshipStructure.RelTypeName;
                        typeDisplayName = relationshipStructure.RelTypeDisplayName;
                        description = relationshipStructure.Description;
                    }
                    else
                    {
                        return false;
                    }
                    pCreateRelationshipDialog.Dispose();
                    m_pChart.Saved = false;
                    return true;
                }
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateLink"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateLink"), exception);
            }

            return false;
        }

        /// <summary>
        /// The relationship is created on the service first. Its link is attached only when both
        /// ends are on the chart, but it is registered in Relations either way.
        /// </summary>
        private bool CreateRelationship(string relTypeId, string objFromId, string objToId)
        {
            try
            {
                RelationshipInfo relInfo;
                Service.RelationshipCreate(relTypeId, objFromId, objToId, out relInfo);

                CDataChartLink pLink = new CDataChartLink(this, relInfo.Id, relInfo.RelTypeName, 
                    relInfo.RelTypeDisplayName, relInfo.Description);
                if (m_pChart.Objects.Contains(objFromId) && m_pChart.Objects.Contains(objToId))
                {
                    ((CDataChartNode)m_pChart.Objects[objFromId]).Links.Add(pLink,
                        (CDataChartNode)m_pChart.Objects[objToId]);
                }

                m_pChart.Relations.Add(relInfo.Id, pLink);
                m_pChart.Saved = false;
                return true;
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateLink"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateLink"), exception);
            }

            return false;
        }

        /// <summary>
        /// Creates a new object beside the last right-click point and connects it to an existing
        /// object. If the connection fails, deleting the new object is offered.
        /// </summary>
        private void UserActionCreateAndConnect(string objTypeToInstantiateId, string objTypeToInstantiateDisplayName,
            string objTypeToInstantiateDescription, string relTypeToConnectId, Direction direction, string objToConnectId)
        {
            m_pChart.ObjectAppear = new PointF((float)(m_lastMouseRightClick.X + m_pChart.Obj2ObjDistance),
                (float)(m_lastMouseRightClick.Y + m_pChart.Obj2ObjDistance));
            string createdInstanceId;
            if (!CreateInstance(objTypeToInstantiateId, objTypeToInstantiateDisplayName,
                objTypeToInstantiateDescription, m_pChart.ObjectAppear, out createdInstanceId))
            {
                return;
            }

            // For Direction.to the new object is the origin and the existing object the target.
            // Otherwise the new object is the target.
            if (!CreateRelationship(relTypeToConnectId, direction == Direction.to ?
                createdInstanceId : objToConnectId,
                direction == Direction.to ? objToConnectId : createdInstanceId))
            {
                // Removal goes through UserActionDeleteObject, so the user is asked before the new
                // object is destroyed on the service.
                if (m_pChart.Objects.Contains(createdInstanceId))
                {
                    UserActionDeleteObject((CDataChartNode)m_pChart.Objects[createdInstanceId]);
                }
                return;
            }
            m_pChart.Saved = false;
        }

        /// <summary>
        /// Creates instance in IceNET
        /// </summary>
        private bool CreateInstance(string typeId, string typeDisplayName, string typeDescription,
            PointF sChartCoords, out string id)
        {
            // The id is null unless the service creates the object.
            id = null;
            try
            {
                // Only an empty current folder brings up the folder dialog. Any result other than
                // Cancel continues, with the folder read again from the service.
                if ((Service.CurrentFolder == string.Empty) &&
                    (new CurrentFolderSetTreeDialog()).ShowDialog() == DialogResult.Cancel)
                {
                    return false;
                }

                ObjectInfo objectInfo;

                if (m_AskForNameFlag)
                {
                    ObjectCreateDialog pCreateObjectDialog = new ObjectCreateDialog();
                    if (pCreateObjectDialog.ShowDialog() == DialogResult.OK)
                    {
                        string name = pCreateObjectDialog.m_pName.Text;
                        string description = pCreateObjectDialog.m_pDescr.Text;

                        Service.ObjectCreate(Service.CurrentFolder, name, typeId, description, out objectInfo);
                        DisplayObjectAtCoordinates(objectInfo.Id, objectInfo.Name,
                            objectInfo.Description, objectInfo.ObjTypeId, objectInfo.ObjTypeName,
                            objectInfo.ObjTypeDisplayName, GetImageIndex(objectInfo.ObjTypeName), sChartCoords);
                        id = objectInfo.Id;
                    }
                }
                else
                {
                    // Without the name dialog, the object is named "New " plus the type display
                    // name and gets the type's description.
                    string name = "New " + typeDisplayName;
                    Service.ObjectCreate(Service.CurrentFolder, name, typeId, typeDescription, out objectInfo);
                    DisplayObjectAtCoordinates(objectInfo.Id, objectInfo.Name,
                        objectInfo.Description, objectInfo.ObjTypeId, objectInfo.ObjTypeName,
                        objectInfo.ObjTypeDisplayName, GetImageIndex(objectInfo.ObjTypeName), sChartCoords);
                    id = objectInfo.Id;
                }
                m_pChart.Saved = false;
                return true;
            }
            catch (ServiceErrorException exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateObject"), exception);
            }
            catch (Exception exception)
            {
                ManageException(L10n("ErrorMsg.CannotCreateObject"), exception);
            }
            return false;
        }

        /// <summary>
        /// Asks for confirmation using the relationship's type name. True is returned once the user
        /// confirms and DeleteRelationship returns, and false on cancel or error.
        /// </summary>
        private bool UserActionDeleteRel(CDataChartLink pLink)
        {
            try
            {
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteRelationship"), pLink.TypeName),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK)
                {
                    DeleteRelationship(pLink);

                    return true;
                }
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteRelationship"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteRelationship"), exc);
            }

            return false;
        }

        /// <summary>
        /// The service is called first. The node is removed from the chart only when the service
        /// reports success, and a false result leaves the chart unchanged without a message.
        /// </summary>
        private void DeleteObject(CDataChartNode pObject)
        {
            if (Service.ObjectDestroy(pObject.Id))
            {
                m_pChart.UserActionRemoveObject(pObject);
                m_pChart.Saved = false;
            }
        }

        /// <summary>
        /// Once the service destroys the relationship, its id map entry is removed and the link is
        /// detached from the chart.
        /// </summary>
        private void DeleteRelationship(CDataChartLink pRelationship)
        {
            if (Service.RelationshipDestroy(pRelationship.Id))
            {
                if(m_pChart.Relations.Contains(pRelationship.Id))
                    m_pChart.Relations.Remove(pRelationship.Id);
                pRelationship.Remove();
                m_pChart.Saved = false;
            }
        }

        /// <summary>
        /// Links are destroyed before nodes, each with its own service call, under one confirmation
        /// and one ChartUpdate scope.
        /// </summary>
        private void UserActionDeleteObjectsAndRels(CDataChartNode[] aNodes, CDataChartLink[] aLinks)
        {
            try
            {
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteNObjectsNRelationships"),
                    aNodes.Length.ToString(), aLinks.Length.ToString()),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK)
                {
                    m_pChart.ChartUpdate = true;

                    foreach (CDataChartLink pLink in aLinks)
                    {
                        DeleteRelationship(pLink);
                    }

                    foreach (CDataChartNode pNode in aNodes)
                    {
                        DeleteObject(pNode);
                    }
                }
            }
            catch(ServiceErrorException exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteItems"), exc);
            }
            catch(Exception exc)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteItems"), exc);
            }
            finally
            {
                m_pChart.ChartUpdate = false;
            }

            return;
        }

        /// <summary>
        /// Retrieves all items in chart representing IceNET objects
        /// </summary>
        public ObjectInfo[] GetObjects()
        {
            // Each node's object is fetched again from the service. A node whose lookup returns
            // false is left out, so the result can be shorter than the number of nodes.
            System.Collections.Generic.List<ObjectInfo> objInfoList = new System.Collections.Generic.List<ObjectInfo>();

            CDataChartNode[] objectNodes = m_pChart.GetObjectNodes();
            foreach (CDataChartNode objectNode in objectNodes)
            {
                ObjectInfo pObjectInfo;
                if (Service.ObjectGetInfo(objectNode.Id, out pObjectInfo))
                {
                    //if user has necessary rights
                    objInfoList.Add(pObjectInfo);
                }
            }

            return objInfoList.ToArray();
        }

        private void ShowObjects(ObjectInfo[] aObjInfo, ObjLayout pos)
        {
            CDataChartNode pParentNode = null;
            if (m_pChart.PointedItem is CDataChartNode)
            {
                pParentNode = (CDataChartNode)m_pChart.PointedItem;
            }
            // Objects are laid out from the pointed node when one is under the pointer, and
            // otherwise from ObjectAppear.
            PointF positionParent = (pParentNode != null) ? pParentNode.Location : m_pChart.ObjectAppear;

            // The start point depends on the object count, box size, spacing and side.
            // GetNextLocation then steps from one object to the next.
            PointF actualPosition = GetStartLocation(
                positionParent,
                aObjInfo.Length,
                m_pChart.ObjBoxSize,
                m_pChart.Obj2ObjDistance,
                pos);

            // The position advances for every entry, including ids DisplayObjectAtCoordinates
            // skips because they are already shown.
            for (int ii = 0; ii < aObjInfo.Length; ii++)
            {
                ObjectInfo pObjInfo = aObjInfo[ii];
                DisplayObjectAtCoordinates(pObjInfo.Id, pObjInfo.Name, pObjInfo.Description,
                    pObjInfo.ObjTypeId, pObjInfo.ObjTypeName, pObjInfo.ObjTypeDisplayName, 
                    GetImageIndex(pObjInfo.ObjTypeName), actualPosition);
                actualPosition = GetNextLocation(actualPosition, m_pChart.ObjBoxSize,
                    m_pChart.Obj2ObjDistance, pos);
            }
        }

        /// <summary>
        /// Adds a link only for a relationship not yet on the chart whose two ends are both on the
        /// chart. Otherwise the chart is left unchanged.
        /// </summary>
        private void MaintainRelationships(RaltaDor.IceNet.Client.Studio.WebProxy.RelationshipInfo sRelInfo)
        {
            if (!m_pChart.Relations.ContainsKey(sRelInfo.Id))
            {
                // Hashtable returns null for a missing key, so a missing end gives a null node
                // here instead of an exception.
                Lassalle.Flow.Node pNodeFrom = (CDataChartNode)m_pChart.Objects[sRelInfo.ObjectFrom.Id];
                Lassalle.Flow.Node pNodeTo = (CDataChartNode)m_pChart.Objects[sRelInfo.ObjectTo.Id];

                if (pNodeFrom != null && pNodeTo != null)
                {
                    CDataChartLink pLink = new CDataChartLink(this, sRelInfo.Id,
                        sRelInfo.RelTypeName, sRelInfo.RelTypeDisplayName, sRelInfo.Description);

                    pNodeFrom.Links.Add(pLink, pNodeTo);
                    m_pChart.Relations.Add(sRelInfo.Id, pLink);
                    m_pChart.Saved = false;
                }
            }
        }

        /// <summary>
        /// Retrieves customized toolstripmenuitems for the toolstrip menu
        /// from the subscribed event listeners.
        /// </summary>
        /// <param name="pContextMenuStrip">ToolStrip where the items should be added.</param>
        /// <param name="itemType">Requestor ItemType</param>
        /// <param name="itemId">Requestor Id</param>
        private void RequestToolStripMenuItems(ContextMenuStrip pContextMenuStrip, ItemType itemType,
            string itemId)
        {
            // With no subscribers nothing is added. Items a subscriber supplies are appended after
            // the items already in the menu.
            if (MenuRequested != null)
            {
                MenuRequestEventArgs e = new MenuRequestEventArgs(itemType, itemId);
                MenuRequested(this, e);

                if (e != null && e.ToolStripMenuItems != null)
                {
                    pContextMenuStrip.Items.AddRange(e.ToolStripMenuItems);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Retrieves items and places them into a chart.
        /// </summary>
        private void UserActionPasteClipboardData()
        {
            // The clipboard content is read for the service's URL. Only object data is pasted, and
            // each object is shown through ShowObject with freshly fetched details.
            CDataClipboard pClipboard = new CDataClipboard();
            CDataClipboardObject pClipboardObj;
            pClipboard.GetSelectedFromClipboard(Service.Url, out pClipboardObj);

            if (pClipboardObj != null)
            {
                if (pClipboardObj.m_Action == ClipboardAction.ObjectAction)
                {
                    foreach (ObjectInfo pObjectInfo in pClipboardObj.ObjectInfo)
                    {
                        ShowObject(pObjectInfo.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves index of the image in the global image list.
        /// </summary>
        /// <param name="imageId">
        /// Id of the image or standard icon in the internal storage
        /// </param>
        /// <returns>
        /// Index of the image in the global image list
        /// </returns>
        private int ItemGetImageIndex(string imageId)
        {
            // Returns a position in the global CImageHelper image list used by menus. This is
            // separate from the chart's own image list that GetImageIndex fills.
            return CImageHelper.GetIndex(imageId);
        }

        /// <summary>
        /// Replaces both id maps with new ones built from the nodes and links the chart holds.
        /// </summary>
        private void RefreshHashTables()
        {
            m_pChart.Objects = new Hashtable();
            CDataChartNode[] aNode = m_pChart.GetObjectNodes();
            foreach (CDataChartNode pNode in aNode)
            {
                // The indexer overwrites existing keys, so if two nodes carry the same id, the map
                // keeps the last one.
                m_pChart.Objects[pNode.Id] = pNode;
            }

            m_pChart.Relations = new Hashtable();
            CDataChartLink[] aLink = m_pChart.GetRelationshipLinks();
            foreach (CDataChartLink pLink in aLink)
            {
                m_pChart.Relations[pLink.Id] = pLink;
            }
        }

        #endregion

    }
}
