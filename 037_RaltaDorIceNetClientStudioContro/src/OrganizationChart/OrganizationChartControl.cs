/*
 * Shows parties and their memberships as nodes and links in a chart hosted in a docked panel, with
 * a toolbar that picks the chart's action mode, and keeps that chart in step with the data
 * service. Display methods ask the service for party info, place a node, then draw links to the
 * party's parents and children. Mouse, key and drag events on the chart lead to context menus,
 * membership creation, deletion and party creation. Load and save move the chart as XML through
 * the service, and m_chartObjectId decides whether a save overwrites or asks for a name. Long
 * operations set ShowWaitCursor and ChartUpdate to true and reset them in finally blocks, while
 * the chart's Saved flag tracks unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Lassalle.Flow;

using ICSharpCode.SharpZipLib.Zip;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.ChartLib.ChartXml;

using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    /// <summary>
    /// Chart control displaying the organization (parties and their memberships).
    /// </summary>
    public class OrganizationChartControl : ChartControlBase, IOrganizationChartControl
    {
        #region events

        /// <summary>
        /// Raised only through OnContentChanged; nothing in this class calls that method itself.
        /// </summary>
        public event EventHandler ContentChanged;
        /// <summary>
        /// Raised on a right click over a party node, so outside code can append its own items to
        /// the context menu built by Chart_MouseUp.
        /// </summary>
        public event MenuRequestEventHandler MenuRequested;

        #endregion


        /// <summary>
        /// Fills the control and holds the BorderPanel that wraps the chart; it must exist before
        /// InitializeChartControl runs.
        /// </summary>
        private Panel m_pPanelChartPlaceholder;

        /// <summary>
        /// The chart every command works on; created once in the constructor and never replaced.
        /// </summary>
        private OrganizationChart m_pChart;
        /// <summary>
        /// Kept so ToolBar_ModeSelectionChanged can read the mode the user picked.
        /// </summary>
        private OrganizationChartToolBar m_pToolBar;

        /// <summary>
        /// Returned by the Version property.
        /// </summary>
        private const string c_version = "1.0.0";

        /// <summary>
        /// True only while LoadChart reads XML into the chart; the finally block there resets it
        /// even when reading fails. Other types can read or set it through IsLoading.
        /// </summary>
        private bool m_isLoading = false;

        /// <summary>
        /// Null until a chart is loaded or saved for the first time; while it is null or empty,
        /// ChartSave asks for a folder and a name and creates a new object.
        /// </summary>
        private string m_chartObjectId = null;

        /// <summary>
        /// True while the main form shows the wait cursor; changed only by the ShowWaitCursor
        /// setter.
        /// </summary>
        private bool m_showWaitCursor = false;
        /// <summary>
        /// Nesting count for ShowWaitCursor: each true adds one, each false removes one down to
        /// zero, so nested operations restore the cursor only when the outermost one ends.
        /// </summary>
        private int m_showWaitCursorScope = 0;


        /// <summary>
        /// Builds the placeholder panel first, then puts the chart into it, then adds the toolbar;
        /// the chart needs the panel to exist, so this order must stay.
        /// </summary>
        public OrganizationChartControl(IDataService pService, IMainForm pMainForm, string id, string title)
                                        : base(pService, pMainForm, id, title)
        {
            InitializeComponent();

            InitializeChartControl();
            InitializeToolbarControl();

            // Default title; LoadChart and ChartSave later replace it with the object's name.
            Title = L10n("Control.OrganizationChart");
        }


        /// <summary>
        /// Icon for this control, taken from the shared image helper.
        /// </summary>
        public override Image Image => CImageHelper.GetImage("System-OrganizationChart");


        /// <summary>
        /// Internal forwarder so other types in this assembly can report an exception through the
        /// base class handler.
        /// </summary>
        internal void manageException(string localMessage, Exception ex)
        {
            ManageException(localMessage, ex);
        }


        /// <summary>
        /// Internal forwarder to the base class error handler, for failures that carry only a
        /// message text.
        /// </summary>
        internal void manageError(string localMessage, string errorMessage)
        {
            ManageError(localMessage, errorMessage);
        }


        /// <summary>
        /// Layout code: the placeholder docks to fill the whole control, and both start at 344 by
        /// 336 until the host resizes them.
        /// </summary>
        private void InitializeComponent()
        {
            m_pPanelChartPlaceholder = new Panel();

            SuspendLayout();

            // m_pPanelChartPlaceholder
            m_pPanelChartPlaceholder.BackColor = SystemColors.ActiveCaption;
            m_pPanelChartPlaceholder.Dock = DockStyle.Fill;
            m_pPanelChartPlaceholder.Location = new Point(0, 0);
            m_pPanelChartPlaceholder.Name = "m_pPanelChartPlaceholder";
            m_pPanelChartPlaceholder.Size = new Size(344, 336);
            m_pPanelChartPlaceholder.TabIndex = 0;

            // ModelChartControl
            Controls.Add(m_pPanelChartPlaceholder);
            Name = "ModelChartControl";
            Size = new Size(344, 336);

            ResumeLayout(false);
        }


        private void InitializeChartControl()
        {
            // Grid and image visibility start from the stored settings; ShowGrid and ShowImages
            // change them later on the live chart.
            m_pChart = new OrganizationChart(this, OrganizationChartSettings.ShowGrid,
                                                   OrganizationChartSettings.ShowImages);

            // event handlers
            m_pChart.MouseUp += Chart_MouseUp;
            // Drop handling relies on DragEnter granting the Move effect; without it
            // Chart_DragDrop is not reached.
            m_pChart.DragEnter += Chart_DragEnter;
            m_pChart.DragDrop += Chart_DragDrop;
            // Lets this control stop the chart's own link drawing and create memberships through
            // the service.
            m_pChart.BeforeAddLink += Chart_BeforeAddLink;
            m_pChart.KeyDown += Chart_KeyDown;

            // The chart sits inside a BorderPanel, which in turn is placed in the placeholder
            // panel.
            BorderPanel pBorderPanel = new BorderPanel();
            pBorderPanel.Controls.Add(m_pChart);
            m_pPanelChartPlaceholder.Controls.Add(pBorderPanel);
        }


        private void InitializeToolbarControl()
        {
            // The toolbar gets this control so it can reach the chart and the host.
            OrganizationChartToolBar chartToolbar = new OrganizationChartToolBar(this);

            // event handlers
            chartToolbar.ModeSelectionChanged += ToolBar_ModeSelectionChanged;

            // Stored before it is added so the mode handler can read it.
            m_pToolBar = chartToolbar;

            Controls.Add(m_pToolBar);
        }


        #region IOrganizationChartControl implementation

        /// <summary>
        /// Shows one party with its membership links at the position GetAlignedPosition picks among
        /// existing party nodes. A false from GetAlignedPosition or from the service ends with
        /// false and no message; thrown errors are reported and also give false.
        /// </summary>
        public bool DisplayParty(string partyId)
        {
            try
            {
                // Batches chart changes while the node and its links are added; the finally block
                // always resets it.
                m_pChart.ChartUpdate = true;

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                // Unlike the batch methods below, no PartyDistance offset is added, so the node
                // sits exactly at the aligned position.
                return DisplayParty(partyId, true, sPositionAddFlow);
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayParty"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayParty"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;
            }

            return false;
        }


        /// <summary>
        /// Places several parties in a diagonal cascade. An empty array returns true with nothing
        /// drawn. The first failing party stops the loop with false, but parties already placed
        /// stay on the chart. Any exception ends in false without a message.
        /// </summary>
        public bool DisplayParties(string[] aPartyId)
        {
            try
            {
                // Wait cursor and ChartUpdate are both reset in finally, on every return path.
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                foreach (string partyId in aPartyId)
                {
                    // The offset is applied before each party, the first one too. Example: aligned
                    // start (100,50) and PartyDistance (20,30) place the first party at (120,80)
                    // and the second at (140,110).
                    sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PartyDistance.Width, sPositionAddFlow.Y + m_pChart.PartyDistance.Height);

                    // Uses the id overload, so each id costs one extra service call to fetch its
                    // info.
                    if (!DisplayParty(partyId, true, sPositionAddFlow))
                    {
                        return false;
                    }
                }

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
        /// Fetches every party from the service and places them in the same diagonal cascade as
        /// DisplayParties. Service errors are reported with the display party message.
        /// </summary>
        public bool DisplayAllParties()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // get all parties
                if (!Service.PartyGetList(PartyRole.All, string.Empty, out PartyInfo[] aParty))
                {
                    return false;
                }

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                // Stops at the first party that cannot be displayed; nodes already placed remain.
                foreach ( PartyInfo sParty in aParty)
                {
                    // Each node moves one PartyDistance step right and down from the previous one,
                    // starting one step from the aligned position.
                    sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PartyDistance.Width, sPositionAddFlow.Y + m_pChart.PartyDistance.Height);

                    if ( !DisplayParty(sParty, true, sPositionAddFlow))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayParty"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayParty"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }


        /// <summary>
        /// Same cascade as DisplayAllParties, limited to parties the service returns for the Group
        /// role.
        /// </summary>
        public bool DisplayAllGroups()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // get all groups
                if (!Service.PartyGetList(PartyRole.Group, string.Empty, out PartyInfo[] aGroup))
                {
                    return false;
                }

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                foreach (PartyInfo sGroup in aGroup)
                {
                    // Same diagonal step as the other batch methods: one PartyDistance per party.
                    sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PartyDistance.Width, sPositionAddFlow.Y + m_pChart.PartyDistance.Height);

                    if (!DisplayParty(sGroup, true, sPositionAddFlow))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayTeam"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayTeam"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }


        /// <summary>
        /// Same cascade for parties returned under the Role filter; failures use the same team
        /// message as groups.
        /// </summary>
        public bool DisplayAllRoles()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // get all roles
                if (!Service.PartyGetList(PartyRole.Role, string.Empty, out PartyInfo[] aRole))
                {
                    return false;
                }

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                foreach (PartyInfo sRole in aRole)
                {
                    // Each role node is shifted by PartyDistance from the one before.
                    sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PartyDistance.Width, sPositionAddFlow.Y + m_pChart.PartyDistance.Height);

                    if (!DisplayParty(sRole, true, sPositionAddFlow))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayTeam"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayTeam"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }


        /// <summary>
        /// Same cascade for parties returned under the User filter, with the display user error
        /// message.
        /// </summary>
        public bool DisplayAllUsers()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // get all users
                if (!Service.PartyGetList(PartyRole.User, string.Empty, out PartyInfo[] aUser))
                {
                    return false;
                }

                // get start position
                if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, new Type[] { typeof(PartyNode) }, out PointF sPositionAddFlow))
                {
                    return false;
                }

                foreach (PartyInfo sUser in aUser)
                {
                    // Each user node is shifted by PartyDistance from the one before.
                    sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PartyDistance.Width, sPositionAddFlow.Y + m_pChart.PartyDistance.Height);

                    if (!DisplayParty(sUser, true, sPositionAddFlow))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayUser"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayUser"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }

        #endregion

        #region IChartControl implementation

        /// <summary>
        /// Loads the chart XML stored as the content of objectId. The object id is remembered
        /// only after the read, so a later Save never writes a chart that failed to load over
        /// this object.
        /// </summary>
        public bool LoadChart(string objectId)
        {
            // Stays null until the object details are known, so the finally block closes the
            // dialog and resets the cursor only if they were set.
            ProgressDialog pProgress = null;

            try
            {
                // get object details
                if (!Service.ObjectGetDetails(objectId, out ObjectDetail sObject))
                {
                    return false;
                }

                // wait messagebox
                pProgress = new ProgressDialog(sObject.ObjInfo.Name);
                pProgress.Show();
                pProgress.TopLevel = true;
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // read model
                MemoryStream pContentStream = new MemoryStream();
                // Reads the whole stored content into memory; a false result returns false, and
                // the finally block still closes the dialog.
                if (!Service.FileRead(objectId, true, 0, pContentStream, pProgress.UpdateProgress))
                {
                    return false;
                }
                // Copies the read bytes out, so a fresh stream can be given to the XML reader.
                byte[] aData = pContentStream.ToArray();

                // set title
                Title = sObject.ObjInfo.Name;

                if (aData != null)
                {
                    // Marks the chart as being rebuilt from XML for the length of the read; the
                    // finally block clears it.
                    m_isLoading = true;
                    m_pChart.ChartUpdate = true;

                    MemoryStream pSourceStream = new MemoryStream(aData);

                    using (pSourceStream)
                    {
                        // The reader builds party nodes and membership links through factories
                        // that get this control and the service, so loaded items are tied to the
                        // same data source.
                        XmlChartReader pReader = new XmlChartReader(pSourceStream, m_pChart,
                            new PartyNodeFactory(this, Service), new MembershipLinkFactory(this, Service));

                        // read data
                        pReader.Read();

                        pSourceStream.Close();
                    }

                    // Rebuilds the chart's lookup tables after reading, so the Party table used by
                    // Synchronize and drag-and-drop holds the loaded nodes.
                    m_pChart.RefreshHashtables();
                }

                // Set once the content is read, so ChartSave will overwrite this object rather
                // than ask for a new name.
                m_chartObjectId = objectId;

                // chart is saved
                m_pChart.Saved = true;

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotLoadChart"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotLoadChart"), ex);
            }
            finally
            {
                // Reset on every path, including failures after the dialog was shown.
                m_pChart.ChartUpdate = false;

                m_isLoading = false;

                if (pProgress != null)
                {
                    // Closing the dialog and dropping one wait cursor level happen only when this
                    // call opened them.
                    pProgress.Close();
                    ShowWaitCursor = false;
                    m_pChart.ChartUpdate = false;
                }
            }

            return false;
        }


        /// <summary>
        /// Overwrites the current object when one is known; otherwise ChartSave asks for a folder
        /// and a name.
        /// </summary>
        public bool Save()
        {
            return ChartSave(false);
        }


        /// <summary>
        /// Always asks for a name and creates a new object, which then becomes the target of later
        /// Save calls.
        /// </summary>
        public bool SaveAs()
        {
            return ChartSave(true);
        }


        /// <summary>
        /// Reflects the chart's Saved flag, which loads and saves set and edits, zooms and syncs
        /// clear.
        /// </summary>
        public bool IsSaved => m_pChart.Saved;


        /// <summary>
        /// Reloads type and description for every party node from the service and redraws each one
        /// with its links. Preview mode throws before any state changes. The method returns true
        /// even after a handled exception, so callers learn of a failure only from the shown
        /// message.
        /// </summary>
        public bool Synchronize(bool preview = false)
        {
            if (preview)
            {
                throw new NotImplementedException("Preview mode is not implemented for organization chart control");
            }

            try
            {
                ShowWaitCursor = true;

                // Rebuilds the lookup tables first, so the loop walks the nodes now on the chart.
                m_pChart.RefreshHashtables();

                // The Party table maps a party id to its PartyNode.
                foreach (System.Collections.DictionaryEntry item in m_pChart.Party)
                {
                    string key = (string)item.Key;

                    PartyNode nodeParty = (PartyNode)item.Value;

                    // Parties the service returns no info for are skipped and left on the chart as
                    // they are.
                    if (Service.PartyGetInfo(key, out PartyInfo sPartyInfo))
                    {
                        nodeParty.Type = sPartyInfo.PartyType;
                        nodeParty.Description = sPartyInfo.Description;

                        // The public overload fetches the party again and redraws its parent and
                        // child links at the aligned position.
                        DisplayParty(key);
                    }
                }
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotSyncChart"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotSyncChart"), ex);
            }
            finally
            {
                // force invalidation of image sizes 
                m_pChart.ChartUpdate = false;
                // A sync always counts as an edit, even when no party changed.
                m_pChart.Saved = false;
                // Repaint so changed types and images show at once.
                m_pChart.Invalidate();

                ShowWaitCursor = false;
            }

            return true;
        }


        /// <summary>
        /// Passes straight through to the chart; the attribute keeps the designer from writing this
        /// value into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowGrid
        {
            get { return m_pChart.ShowGrid; }
            set { m_pChart.ShowGrid = value; }
        }


        /// <summary>
        /// Passes straight through to the chart; GetImageIndex returns -1 for every image while
        /// this is false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowImages
        {
            get { return m_pChart.ShowImages; }
            set { m_pChart.ShowImages = value; }
        }


        /// <summary>
        /// Default is replaced by the layout mode stored in OrganizationChartSettings; any other
        /// mode is used as given. Exceptions are reported and give false.
        /// </summary>
        public bool Layout(ChartLayoutMode mode)
        {
            try
            {
                ShowWaitCursor = true;

                return Layout(m_pChart, (mode == ChartLayoutMode.Default ? OrganizationChartSettings.LayoutMode : mode));
            }
            catch (Exception ex)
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
        /// Zooms by the chart's own ZoomChange step and marks the chart unsaved, so zoom counts as
        /// an edit for IsSaved. Any exception gives false with no message.
        /// </summary>
        public bool ZoomIn()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                ZoomIn(m_pChart, m_pChart.ZoomChange);

                // chart is unsaved
                m_pChart.Saved = false;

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
        /// Mirror of ZoomIn using the same step; it also marks the chart unsaved.
        /// </summary>
        public bool ZoomOut()
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                ZoomOut(m_pChart, m_pChart.ZoomChange);

                // chart is unsaved
                m_pChart.Saved = false;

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
        /// Copies the chart to the clipboard as an enhanced metafile, using this control's window
        /// handle. Any exception gives false with no message.
        /// </summary>
        public bool CopyMeta()
        {
            try
            {
                // create metafile of the template
                Metafile pMeta = m_pChart.ExportMetafile(false, false, false);

                // put it on the clipboard
                CClipboardMetafileHelper.PutEnhMetafileOnClipboard(Handle, pMeta);

                return true;
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Delegates to the base class export for this chart.
        /// </summary>
        public bool Export()
        {
            return Export(m_pChart);
        }


        /// <summary>
        /// Delegates to the base class; any exception turns into false with no message.
        /// </summary>
        public bool Print()
        {
            try
            {
                Print(m_pChart);

                return true;
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Same pattern as Print, for the preview window.
        /// </summary>
        public bool PrintPreview()
        {
            try
            {
                PrintPreview(m_pChart);

                return true;
            }
            catch
            {
            }

            return false;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Delete removes the selection through RemoveSelected; unlike the Delete menu command it
        /// does not go through DeleteItems, so no confirmation is shown here.
        /// </summary>
        private void Chart_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && m_pChart.SelectedItem != null)
            {
                m_pChart.RemoveSelected();
            }
        }


        /// <summary>
        /// The chart's own link is always cancelled. A membership is created only when both ends
        /// are party nodes, and then AddMembership draws the link itself after the service accepts
        /// it; drags between any other items leave nothing behind.
        /// </summary>
        private void Chart_BeforeAddLink(object sender, BeforeAddLinkEventArgs e)
        {
            // cancel dragging lines
            e.Cancel.Cancel = true;

            // check item types
            if ((e.Org is PartyNode) && (e.Dst is PartyNode))
            {
                // add new membership link
                AddMembership((PartyNode)e.Org, (PartyNode)e.Dst);
            }
        }


        /// <summary>
        /// A left click in Party mode on empty space creates a party; a right click builds a
        /// context menu that depends on what is pointed at and what is selected.
        /// </summary>
        private void Chart_MouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                // In Party mode with no item under the pointer a party is created; every other
                // left click only asks the chart to repaint.
                case MouseButtons.Left:
                {
                    // party action mode and empty area pressed
                    if (m_pChart.PointedItem == null && m_pChart.ActionMode == OrganizationChartActionMode.Party)
                    {
                        // get current mouse position
                        Point sPosition = new Point(m_pChart.ScrollPosition.X + e.X, m_pChart.ScrollPosition.Y + e.Y);

                        // create party node
                        UserActionPartyCreate(sPosition);

                        // return in empty action mode
                        m_pChart.ActionMode = OrganizationChartActionMode.Empty;

                        return;
                    }

                    // make sure the chart is repainted
                    m_pChart.ChartGraphicsHasChanged();
                }
                break;

                // The menu's image list must be set so the ImageIndex values of the items resolve.
                case MouseButtons.Right:
                {
                    // prepare context menu
                    ContextMenuStrip menu = new ContextMenuStrip()
                    {
                        ImageList = CImageHelper.ImageList
                    };

                    // context menu according to selected items
                    if (m_pChart.PointedItem != null &&
                        (m_pChart.SelectedItems.Count <= 0 ||
                         (m_pChart.SelectedItems.Count == 1 && m_pChart.PointedItem == m_pChart.SelectedItems[0])))
                    {
                        // get model chart item context menu
                        if (GetSingleContextMenuItems(out ToolStripItem[] aMenuItem))
                        {
                            menu.Items.AddRange(aMenuItem);
                        }
                    }
                    else
                    {
                        // Otherwise a selection, plus the pointed item, gets the multi-item menu;
                        // with no selection and nothing pointed, the empty-area menu is used.
                        if (m_pChart.SelectedItems.Count > 0)
                        {
                            // get model chart item context menu
                            if (GetMultiContextMenuItems(out ToolStripItem[] aMenuItem))
                            {
                                menu.Items.AddRange(aMenuItem);
                            }
                        }
                        else
                        {
                            // get model chart context menu
                            if (GetEmptyContextMenuItems(out ToolStripItem[] aMenuItem))
                            {
                                menu.Items.AddRange(aMenuItem);
                            }
                        }
                    }

                    // request context menu items for pointed item
                    if ( (MenuRequested != null) && (m_pChart.PointedItem != null) && (m_pChart.PointedItem is PartyNode) )
                    {
                        PartyNode pPartyNode = (PartyNode) m_pChart.PointedItem;
                        MenuRequestEventArgs eventArgs = new MenuRequestEventArgs(ItemType.Party, pPartyNode.Id);

                        MenuRequested(this, eventArgs);

                        if ( (eventArgs.ToolStripMenuItems != null) && (eventArgs.ToolStripMenuItems.Length > 0) )
                        {
                            // The separator is added only when this control already put items in
                            // the menu, so the menu never starts with one.
                            if (menu.Items.Count > 0)
                                menu.Items.Add(new ToolStripSeparator());

                            menu.Items.AddRange(eventArgs.ToolStripMenuItems);
                        }
                    }

                    // show context menu
                    if (menu.Items.Count > 0)
                    {
                        menu.Show(m_pChart.PointToScreen(new Point(e.X, e.Y)));
                    }
                }
                break;
            }
        }


        /// <summary>
        /// Builds the menu for one item. A party gets its own items plus Color; a link gets its own
        /// items plus Linearize. Delete, Remove and Order follow. Always returns true, even when
        /// the pointed item is neither kind.
        /// </summary>
        private bool GetSingleContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            List<ToolStripItem> aMenu = new List<ToolStripItem>();

            // add commands for pointed item
            PartyNode pPartyNode = null;
            MembershipLink pLinkNode = null;

            if (m_pChart.PointedItem is PartyNode)
            {
                pPartyNode = (PartyNode)m_pChart.PointedItem;

                // Color_Click expects an array, so one party is wrapped in an array of one and
                // single and multi menus share the handler.
                PartyNode[] aContextParty = new PartyNode[] { pPartyNode };

                // get command items from item
                if (pPartyNode.GetContextMenuItems(out ToolStripItem[] aMenuItems))
                {
                    aMenu.AddRange(aMenuItems);
                }

                // color commands
                ToolStripMenuItem pMenuColor = new ToolStripMenuItem(L10n("ContextMenu.Color"))
                {
                    ImageIndex = CImageHelper.GetIndex("Chart-Colors"),
                    Tag = aContextParty
                };

                pMenuColor.Click += Color_Click;
                aMenu.Add(pMenuColor);
            }
            else if (m_pChart.PointedItem is MembershipLink)
            {
                pLinkNode = (MembershipLink)m_pChart.PointedItem;

                // get command items from item
                if (pLinkNode.GetContextMenuItems(out ToolStripItem[] aMenuItems))
                {
                    aMenu.AddRange(aMenuItems);
                }

                // Tagged with a one-element array, since Linearize_Click walks an array of links.
                ToolStripMenuItem pMenuLinearize = new ToolStripMenuItem(L10n("ContextMenu.Linearize"))
                {
                    ImageIndex = CImageHelper.GetIndex("Chart-Linearize"),
                    Tag = new MembershipLink[] { pLinkNode }
                };

                pMenuLinearize.Click += Linearize_Click;
                aMenu.Add(pMenuLinearize);
            }

            // common items
            if (GetCommonContextMenuItems(pPartyNode == null ? null : new PartyNode[] { pPartyNode },
                                          pLinkNode == null ? null : new MembershipLink[] { pLinkNode },
                                                                     out ToolStripItem[] aMenuDefaultItems))
            {
                // A separator comes before the common items when a party is pointed at or any
                // items were added above.
                if ((pPartyNode != null) || (aMenu.Count > 0))
                {
                    aMenu.Add(new ToolStripSeparator());
                }

                aMenu.AddRange(aMenuDefaultItems);
            }
            aMenuItem = aMenu.ToArray();
            return true;
        }


        /// <summary>
        /// Builds the menu for a selection. Selected parties and links are sorted into two lists
        /// and other item kinds are ignored. The pointed item is added when it is not selected, so
        /// a right click on an unselected item acts on it and the selection together. Always
        /// returns true.
        /// </summary>
        private bool GetMultiContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            List<PartyNode> aContextParty = new List<PartyNode>();
            List<MembershipLink> aContextMembership = new List<MembershipLink>();

            foreach (Item item in m_pChart.SelectedItems)
            {
                // check selection type
                if (item is PartyNode)
                {
                    aContextParty.Add((PartyNode)item);
                }
                else if (item is MembershipLink)
                {
                    aContextMembership.Add((MembershipLink)item);
                }
            }

            // include current pointed item which is not included in selected items
            if (m_pChart.PointedItem != null)
            {
                // Contains prevents the pointed item from being listed twice when it is already
                // selected.
                if (m_pChart.PointedItem is PartyNode)
                {
                    // check if it's not included in the selection
                    if (!aContextParty.Contains((PartyNode)m_pChart.PointedItem))
                    {
                        aContextParty.Add((PartyNode)m_pChart.PointedItem);
                    }
                }
                else if (m_pChart.PointedItem is MembershipLink)
                {
                    // check if it's not included in the selection
                    if (!aContextMembership.Contains((MembershipLink)m_pChart.PointedItem))
                    {
                        aContextMembership.Add((MembershipLink)m_pChart.PointedItem);
                    }
                }
            }

            // create menu
            List<ToolStripItem> aMenu = new List<ToolStripItem>();

            // party commands
            if (aContextParty.Count > 0)
            {
                // One array is shared as the Tag of Align, Color and Remove.
                PartyNode[] aPartyArray = aContextParty.ToArray();

                // Align appears only when at least two parties are involved; one party has nothing
                // to align with.
                if (aContextParty.Count > 1)
                {
                    ToolStripMenuItem pMenuAlign = new ToolStripMenuItem(L10n("ContextMenu.Align"));
                    pMenuAlign.DropDown.ImageList = CImageHelper.ImageList;
                    // The align sub-items come from CreateAlignCommands; Align_Click reads the
                    // parties from this parent item's Tag.
                    pMenuAlign.DropDownItems.AddRange(CreateAlignCommands(Align_Click));
                    pMenuAlign.Tag = aPartyArray;

                    aMenu.Add(pMenuAlign);
                }

                ToolStripMenuItem pMenuColor = new ToolStripMenuItem(L10n("ContextMenu.Color"))
                {
                    ImageIndex = CImageHelper.GetIndex("Chart-Colors"),
                    Tag = aPartyArray
                };
                
                pMenuColor.Click += Color_Click;

                // add color command
                aMenu.Add(pMenuColor);

                ToolStripMenuItem pMenuRemove = new ToolStripMenuItem(L10n("ContextMenu.Remove"))
                {
                    ImageIndex = CImageHelper.GetIndex("System-Remove"),
                    Tag = aPartyArray
                };
                
                pMenuRemove.Click += Remove_Click;

                aMenu.Add(pMenuRemove);
            }

            // link comamnds
            if (aContextMembership.Count > 0)
            {
                // add separation if parties are selected
                if (aContextParty.Count > 0)
                {
                    // Separates party commands from link commands only when both are present.
                    aMenu.Add(new ToolStripSeparator());
                }

                // add the new command
                ToolStripMenuItem pMenuLinearize = new ToolStripMenuItem(L10n("ContextMenu.Linearize"))
                {
                    ImageIndex = CImageHelper.GetIndex("Chart-Linearize"),
                    Tag = aContextMembership.ToArray()
                };

                pMenuLinearize.Click += Linearize_Click;

                aMenu.Add(pMenuLinearize);
            }

            // add common commands
            if (GetCommonContextMenuItems(aContextParty.ToArray(), aContextMembership.ToArray(), out ToolStripItem[] aMenuDefaultItems))
            {
                // add separation if parties or links are selected
                if (aContextParty.Count > 0 || aContextMembership.Count > 0)
                {
                    // A separator comes before the common commands when any party or link command
                    // was added.
                    aMenu.Add(new ToolStripSeparator());
                }

                // add default commands
                aMenu.AddRange(aMenuDefaultItems);
            }

            aMenuItem = aMenu.ToArray();

            return true;
        }


        /// <summary>
        /// Builds Delete, Remove and Order. Delete and Order share one Tag object holding the party
        /// array and the link array, either of which may be null. Always returns true.
        /// </summary>
        private bool GetCommonContextMenuItems(PartyNode[] aContextParty, MembershipLink[] aContextMembership, out ToolStripItem[] aMenuItem)
        {
            // create menu
            List<ToolStripItem> aMenu = new List<ToolStripItem>();

            // create extra data object
            object oExtraData = new object[] { aContextParty, aContextMembership };

            // add the delete command
            ToolStripMenuItem pMenuDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"))
            {
                ImageIndex = CImageHelper.GetIndex("System-Delete"),
                Tag = oExtraData
            };
            pMenuDelete.Click += Delete_Click;

            aMenu.Add(pMenuDelete);

            // add the remove command
            ToolStripMenuItem pMenuRemove = new ToolStripMenuItem(L10n("ContextMenu.Remove"))
            {
                ImageIndex = CImageHelper.GetIndex("System-Remove")
            };
            // This Remove item has no Tag; Remove_Click acts on the chart's current selection.
            pMenuRemove.Click += Remove_Click;

            aMenu.Add(pMenuRemove);

            // add the order command
            ToolStripMenuItem pMenuOrder = new ToolStripMenuItem(L10n("ContextMenu.Order"))
            {
                ImageIndex = CImageHelper.GetIndex("Chart-Order")
            };
            // Each sub-item carries an ItemZOrder in its Tag, and Order_Click reads the affected
            // items from this parent item's Tag.
            pMenuOrder.DropDownItems.AddRange(CreateOrderCommands(Order_Click));
            pMenuOrder.DropDown.ImageList = CImageHelper.ImageList;
            pMenuOrder.Tag = oExtraData;

            aMenu.Add(pMenuOrder);

            aMenuItem = aMenu.ToArray();

            return true;
        }


        #region commands

        /// <summary>
        /// Align items.
        /// 
        /// Currently only parties are supported.
        /// </summary>
        private void Align_Click(object sender, EventArgs e)
        {
            // The sub-item's Tag holds an alignment name as text, and the parent item's Tag holds
            // the parties.
            ToolStripMenuItem pMenuItem = (ToolStripMenuItem)sender;

            // extract relative align parameter
            ChartAlignment eAlignment;

            // Names are compared exactly; "Left" and any unknown text fall to Left.
            switch (pMenuItem.Tag.ToString())
            {
                case "Center":  eAlignment = ChartAlignment.CenterX; break;
                case "Right":   eAlignment = ChartAlignment.Right; break;
                case "Top":     eAlignment = ChartAlignment.Top; break;
                case "Middle":  eAlignment = ChartAlignment.CenterY; break;
                case "Bottom":  eAlignment = ChartAlignment.Bottom; break;

                default:        eAlignment = ChartAlignment.Left; break;
            }

            // get party items
            PartyNode[] aNode = (PartyNode[])pMenuItem.OwnerItem.Tag;

            // do alignment
            m_pChart.ChartAlign(aNode, eAlignment);
        }


        /// <summary>
        /// Unpacks the shared Tag pair and hands it to DeleteItems, which asks for confirmation.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            // get parameter data
            object[] aData = (object[])((ToolStripMenuItem)sender).Tag;

            // extract parameter data
            PartyNode[] aCtxParties = (aData[0] == null) ? new PartyNode[] { } : (PartyNode[])aData[0];
            // A null side of the pair becomes an empty array, so DeleteItems never gets null
            // arrays from this menu.
            MembershipLink[] aCtxMemberships = (aData[1] == null) ? new MembershipLink[] { } : (MembershipLink[])aData[1];

            DeleteItems(aCtxParties, aCtxMemberships);
        }

        /// <summary>
        /// Deletes the given parties and memberships after confirmation.
        /// </summary>
        internal bool DeleteItems(PartyNode[] aParty, MembershipLink[] aMembership)
        {
            // True only after confirmation, so the finally block resets ChartUpdate only when this
            // call set it; cancelled or empty calls leave the chart's update state alone.
            bool bChartUpdate = false;

            try
            {
                // confirm
                if (aParty.Length > 0 && aMembership.Length > 0)
                {
                    if (MessageBox.Show(this,
                        string.Format(L10n("InfoPopup.DeleteNPartiesNMemberships"),
                        aParty.Length,
                        aMembership.Length), L10n("InfoPopup.ConfirmDelete"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        return false;
                    }
                }
                else if (aParty.Length > 0)
                {
                    if (MessageBox.Show(this,
                        aParty.Length == 1
                            ? string.Format(L10n("InfoPopup.DeletePartyN"), aParty[0].Id)
                            : string.Format(L10n("InfoPopup.DeleteNParties"), aParty.Length),
                        L10n("InfoPopup.ConfirmDelete"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        return false;
                    }
                }
                else if (aMembership.Length > 0)
                {
                    if (MessageBox.Show(this,
                        aMembership.Length == 1
                            ? L10n("InfoPopup.DeletePartyMembership")
                            : string.Format(L10n("InfoPopup.DeleteNPartyMemberships"),aMembership.Length), L10n("InfoPopup.ConfirmDelete"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                    {
                        return false;
                    }
                }
                else
                {
                    // Nothing to delete returns false with no prompt.
                    return false;
                }

                m_pChart.ChartUpdate = true;
                bChartUpdate = true;

                // delete parties
                foreach (PartyNode node in aParty)
                {
                    if (!DeleteParty(node.Id))
                    {
                        return false;
                    }
                }

                // delete memberships
                foreach (MembershipLink link in aMembership)
                {
                    // Null entries in the link array are skipped.
                    if (link != null)
                    {
                        if (!DeleteMembership(link))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteItems"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDeleteItems"), ex);
            }
            finally
            {
                if (bChartUpdate)
                {
                    m_pChart.ChartUpdate = false;
                }
            }

            return false;
        }


        /// <summary>
        /// The membership is stored in the service first; the link is drawn only when the service
        /// accepts it, so the chart never shows a membership the service refused.
        /// DisplayMembershipLink gets the member first and the parent second, the same order
        /// DisplayParty uses for its parent links.
        /// </summary>
        private bool AddMembership(PartyNode pPartyFrom, PartyNode pPartyTo)
        {
            try
            {
                // include party
                if (Service.PartyInclude(pPartyTo.Id, pPartyFrom.Id))
                {
                    // display membership
                    if (m_pChart.DisplayMembershipLink(pPartyFrom.Id, pPartyTo.Id, false))
                    {
                        return true;
                    }
                }
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotCreatePartyMembership"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotCreatePartyMembership"), ex);
            }

            return false;
        }


        /// <summary>
        /// Removes a link from the chart only after the service has removed the membership. A link
        /// without party nodes at both ends returns false with no message.
        /// </summary>
        private bool DeleteMembership(MembershipLink pMembership)
        {
            try
            {
                // check types
                if ((pMembership.Org is PartyNode) && (pMembership.Dst is PartyNode))
                {
                    PartyNode pDstParty = (PartyNode)pMembership.Dst;
                    PartyNode pOrgParty = (PartyNode)pMembership.Org;

                    // exclude member from party
                    if (Service.PartyRemove(pOrgParty.Id, pDstParty.Id))
                    {
                        // remove from chart
                        pMembership.Remove();

                        // chart is unsaved
                        m_pChart.Saved = false;

                        return true;
                    }
                }
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDeletePartyMembership"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDeletePartyMembership"), ex);
            }

            return false;
        }


        /// <summary>
        /// Deletes the party in the service, then takes its node off the chart. If the service
        /// succeeds but the chart has no such node, the result is still false.
        /// </summary>
        private bool DeleteParty(string partyId)
        {
            try
            {
                // delete party
                if (Service.PartyDelete(partyId))
                {
                    // remove node
                    if (m_pChart.RemoveParty(partyId))
                    {
                        return true;
                    }
                }
            }
            catch (ServiceErrorException ex)
            {
                ManageException(string.Format(L10n("ErrorMsg.CannotDeletePartyN"), partyId), ex);
            }
            catch (Exception ex)
            {
                ManageException(string.Format(L10n("ErrorMsg.CannotDeletePartyN"), partyId), ex);
            }

            return false;
        }


        /// <summary>
        /// Works on the chart's current selection, not on the menu item's Tag.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e)
        {
            m_pChart.RemoveSelected();
        }


        /// <summary>
        /// Straightens each link in the Tag array and stops at the first link the chart fails to
        /// straighten. ChartUpdate is set and cleared around the loop without a finally block.
        /// </summary>
        private void Linearize_Click(object sender, EventArgs e)
        {
            MembershipLink[] aContextItem = (MembershipLink[])((ToolStripMenuItem)sender).Tag;

            m_pChart.ChartUpdate = true;

            // do linearization
            foreach (MembershipLink item in aContextItem)
            {
                if (!m_pChart.MembershipLinkLinearize(item))
                {
                    break;
                }
            }

            m_pChart.ChartUpdate = false;
        }


        /// <summary>
        /// The sub-item gives the z-order, and the parent Order item's Tag gives the parties and
        /// links.
        /// </summary>
        private void Order_Click(object sender, EventArgs e)
        {
            ToolStripItem pItem = (ToolStripMenuItem)sender;

            // extract parameter data
            ItemZOrder eOrder = (ItemZOrder)(pItem.Tag);

            // get parameter data
            object[] aData = (object[])pItem.OwnerItem.Tag;

            // extract parameter data
            PartyNode[] aCtxParties = (aData[0] == null) ? new PartyNode[] { } : (PartyNode[])aData[0];
            // Null sides become empty arrays before the chart is asked to reorder.
            MembershipLink[] aCtxMemberships = (aData[1] == null) ? new MembershipLink[] { } : (MembershipLink[])aData[1];

            // do order
            m_pChart.ChartOrder(aCtxParties, aCtxMemberships, eOrder);
        }


        /// <summary>
        /// The dialog starts with the first party's fill color, and every party in the array gets
        /// the chosen one. Cancelling changes nothing and leaves the Saved flag as it was.
        /// </summary>
        private void Color_Click(object sender, EventArgs e)
        {
            PartyNode[] aItems = (PartyNode[])((ToolStripMenuItem)sender).Tag;

            ColorDialog colorDialog = new ColorDialog
            {
                Color = aItems[0].FillColor
            };

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (PartyNode item in aItems)
                {
                    item.FillColor = colorDialog.Color;
                }

                // chart is unsaved
                m_pChart.Saved = false;
            }
        }

        #endregion


        /// <summary>
        /// Empty space has no menu items of its own; returning false keeps the menu empty.
        /// </summary>
        private bool GetEmptyContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            aMenuItem = null;
            return false;
        }


        /// <summary>
        /// The drop point is converted from screen to client to chart coordinates, so nodes land
        /// where the mouse was released whatever the scroll or zoom.
        /// </summary>
        private void Chart_DragDrop(object sender, DragEventArgs e)
        {
            Point pToClient = m_pChart.PointToClient(new Point(e.X, e.Y));
            Point pToAddFlow = m_pChart.PointToAddFlow(pToClient);

            // single data dragging
            if (e.Data.GetData(typeof(CDragSingleItemData)) is CDragSingleItemData sSingleData)
            {
                // A single dragged item is placed exactly at the drop point, with update set to
                // false.
                InsertSingleItemData(new DragItemInfo(sSingleData.ItemType,
                                                      sSingleData.ItemStructure), false, pToAddFlow);
            }
            // multiple data dragging
            else
            {
                // Anything that is not single-item data is treated as multiple-item data.
                CDragMultipleItemData sMultipleData = (CDragMultipleItemData)e.Data.GetData(typeof(CDragMultipleItemData));

                foreach (DragItemInfo entry in sMultipleData.DragItems)
                {
                    // shift new object NodeSize
                    pToAddFlow = new Point(pToAddFlow.X + (int)m_pChart.PartyDistance.Width, pToAddFlow.Y + (int)m_pChart.PartyDistance.Height);

                    if (InsertSingleItemData(entry, true, pToAddFlow))
                    {
                        // shifting the next new object 5 pixles for better visability
                        pToAddFlow = new Point(pToAddFlow.X + 5, pToAddFlow.Y + 5);
                    }
                    else
                    {
                        // The first item that cannot be placed ends the loop; items already placed
                        // remain.
                        break;
                    }
                }
            }

        }


        /// <summary>
        /// Any drag over the chart is offered as a move, whatever the data; Chart_DragDrop decides
        /// what is accepted.
        /// </summary>
        private void Chart_DragEnter(object sender, DragEventArgs e)
        {
            // allow move dragging
            e.Effect = DragDropEffects.Move;
        }

        #endregion


        #region properties

        /// <summary>
        /// Internal access for the toolbar and other helpers in this assembly.
        /// </summary>
        internal OrganizationChart Chart => m_pChart;

        internal OrganizationChartToolBar ToolBar => m_pToolBar;

        /// <summary>
        /// Returns the constant c_version.
        /// </summary>
        internal string Version => c_version;


        /// <summary>
        /// Hidden from designer serialization; settable from outside, although LoadChart sets and
        /// clears it itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsLoading
        {
            get { return m_isLoading; }
            set { m_isLoading = value; }
        }
        #endregion


        #region internal methods

        /// <summary>
        /// Internal lookup of localized text straight from CL10nHelper.
        /// </summary>
        internal string l10n(string textId) => CL10nHelper.L10n(textId);


        /// <summary>
        /// Works as a counter, not a flag: true adds one, false removes one but never goes below
        /// zero, and the main form's cursor changes only when the count moves between zero and
        /// non-zero. Example: an outer true gives 1 and shows the cursor, a nested true gives 2,
        /// the nested false gives 1 with no change, and the outer false gives 0 and restores the
        /// default. The getter reports whether the wait cursor is shown, not the last value set.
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
                    m_showWaitCursorScope = (m_showWaitCursorScope > 0 ? m_showWaitCursorScope - 1 : 0);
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
        /// Creates new event args and does nothing when no handler is attached.
        /// </summary>
        internal void OnContentChanged()
        {
            ContentChanged?.Invoke(this, new EventArgs());
        }
        
        #endregion


        #region private methods

        /// <summary>
        /// Handles party, group, role and user items whose structure is a PartyInfo; any other drop
        /// gives false. After display, the node is moved to the exact drop point, since
        /// DisplayParty may leave an existing node elsewhere.
        /// </summary>
        private bool InsertSingleItemData(DragItemInfo sSingleData, bool update, Point sPositionAddFlow)
        {
            switch (sSingleData.ItemType)
            {
                case ItemType.Group:
                case ItemType.Role:
                case ItemType.User:
                case ItemType.Party:
                {
                    // cast to correct structure
                    if (sSingleData.ItemStructure is PartyInfo)
                    {
                        PartyInfo sParty = (PartyInfo)sSingleData.ItemStructure;

                        // insert party
                        if (DisplayParty(sParty, update, sPositionAddFlow))
                        {
                            // True only when the party's node can be found in the Party table;
                            // otherwise false even though the display succeeded.
                            if (m_pChart.Party.Contains(sParty.Id))
                            {
                                ((PartyNode)m_pChart.Party[sParty.Id]).Location = sPositionAddFlow;

                                return true;
                            }
                        }
                    }
                }
                break;
            }

            return false;
        }


        /// <summary>
        /// Shows the parents of a party above the pointed node, or above (70,70) when no party node
        /// is pointed. A false list result skips the display and still returns true. The first
        /// party that fails stops with false; parents already placed remain.
        /// </summary>
        internal bool DisplayPartyMemberships(string partyId)
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // Parent asks the service for the parties that partyId belongs to.
                if (Service.PartyGetList(PartyRole.Parent, partyId, out PartyInfo[] aParty))
                {
                    PartyNode pPartyNode = null;

                    // extract current pointed item
                    if (m_pChart.PointedItem is PartyNode)
                    {
                        pPartyNode = (PartyNode)m_pChart.PointedItem;
                    }

                    // get location
                    PointF pLocation = pPartyNode != null ? pPartyNode.Location : new PointF(70f, 70f);

                    // get start location
                    PointF sPositionAddFlow = GetStartLocation(pLocation, aParty.Length, PartyNode.DefaultSize,
                              m_pChart.PartyDistance.Width, m_pChart.PartyDistance.Height, ObjLayout.Top);

                    foreach (PartyInfo sParty in aParty)
                    {
                        if (!DisplayParty(sParty, true, sPositionAddFlow))
                        {
                            return false;
                        }

                        // get next location
                        sPositionAddFlow = GetNextLocation(sPositionAddFlow, PartyNode.DefaultSize,
                              m_pChart.PartyDistance.Width, m_pChart.PartyDistance.Height, ObjLayout.Top);
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayPartyMemberships"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayPartyMemberships"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }


        /// <summary>
        /// Mirror of DisplayPartyMemberships: lists the children of the party and lays them out on
        /// the Bottom side of the pointed node or of (70,70).
        /// </summary>
        internal bool DisplayPartyMembers(string partyId)
        {
            try
            {
                ShowWaitCursor = true;
                m_pChart.ChartUpdate = true;

                // Child asks the service for the members of partyId.
                if (Service.PartyGetList(PartyRole.Child, partyId, out PartyInfo[] aParty))
                {
                    PartyNode pPartyNode = null;

                    // extract current pointed item
                    if (m_pChart.PointedItem is PartyNode)
                    {
                        pPartyNode = (PartyNode)m_pChart.PointedItem;
                    }

                    // get location
                    PointF pLocation = pPartyNode != null ? pPartyNode.Location : new PointF(70f, 70f);

                    // get start location
                    PointF sPositionAddFlow = GetStartLocation(pLocation, aParty.Length, PartyNode.DefaultSize,
                              m_pChart.PartyDistance.Width, m_pChart.PartyDistance.Height, ObjLayout.Bottom);

                    foreach (PartyInfo sParty in aParty)
                    {
                        if (!DisplayParty(sParty, true, sPositionAddFlow))
                        {
                            return false;
                        }

                        // get next location
                        sPositionAddFlow = GetNextLocation(sPositionAddFlow, PartyNode.DefaultSize,
                              m_pChart.PartyDistance.Width, m_pChart.PartyDistance.Height, ObjLayout.Bottom);
                    }
                }

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayPartyMembers"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotDisplayPartyMembers"), ex);
            }
            finally
            {
                m_pChart.ChartUpdate = false;

                ShowWaitCursor = false;
            }

            return false;
        }


        /// <summary>
        /// Fetches the party by id and then uses the PartyInfo overload; an unknown id gives false
        /// before anything is drawn.
        /// </summary>
        private bool DisplayParty(string partyId, bool update, PointF sPositionAddFlow)
        {
            if (!Service.PartyGetInfo(partyId, out PartyInfo sParty))
            {
                return false;
            }

            // set start position
            return DisplayParty(sParty, update, sPositionAddFlow);
        }


        /// <summary>
        /// Places or updates the node, then draws a link to each parent and from each child, both
        /// with the member first. A false from either list call returns false after the node, and
        /// possibly the parent links, were already drawn.
        /// </summary>
        private bool DisplayParty(PartyInfo sParty, bool update, PointF sPositionAddFlow)
        {
            // insert node
            if (!m_pChart.DisplayPartyNode(sParty.Id, sParty.PartyType, sParty.Name, sParty.Description,
                                                                            update, sPositionAddFlow))
            {
                return false;
            }

            // get parent memberships
            if (!Service.PartyGetList(PartyRole.Parent, sParty.Id, out PartyInfo[] aParent))
            {
                return false;
            }

            // insert parent membership
            foreach (PartyInfo sParent in aParent)
            {
                // The results of the link calls are not checked, so a link that cannot be drawn
                // does not stop the rest.
                m_pChart.DisplayMembershipLink(sParty.Id, sParent.Id, true);
            }

            // get child memberships
            if (!Service.PartyGetList(PartyRole.Child, sParty.Id, out PartyInfo[] aChild))
            {
                return false;
            }

            // insert child membership links
            foreach (PartyInfo sChild in aChild)
            {
                m_pChart.DisplayMembershipLink(sChild.Id, sParty.Id, true);
            }

            return true;
        }


        /// <summary>
        /// Returns the chart's image list index for an image id, or -1 when images are hidden or
        /// anything fails. Group, role and user images are added once and their index is stored on
        /// the chart. For other ids no index is stored; each call adds the image again and returns
        /// the new last index.
        /// </summary>
        internal int GetImageIndex(string imageId)
        {
            if (!m_pChart.ShowImages)
            {
                return -1;
            }

            try
            {
                Image image = null;

                // The three built-in ids check their stored index first. Example: with 3 images in
                // the list and no group index yet, the group image goes in at index 3, is stored,
                // and later calls return 3 without adding.
                if (imageId == PartyNode.ImageIdGroup)
                {
                    if (m_pChart.ImageIndexPartyGroupNode > -1)
                    {
                        return m_pChart.ImageIndexPartyGroupNode;
                    }
                    else
                    {
                        image = CImageHelper.GetImage(imageId);
                    }
                }
                else if (imageId == PartyNode.ImageIdRole)
                {
                    if (m_pChart.ImageIndexPartyRoleNode > -1)
                    {
                        return m_pChart.ImageIndexPartyRoleNode;
                    }
                    else
                    {
                        image = CImageHelper.GetImage(imageId);
                    }
                }
                else if (imageId == PartyNode.ImageIdUser)
                {
                    if (m_pChart.ImageIndexPartyUserNode > -1)
                    {
                        return m_pChart.ImageIndexPartyUserNode;
                    }
                    else
                    {
                        image = CImageHelper.GetImage(imageId);
                    }
                }
                else
                {
                    // internal (hard coded) image
                    if (CImageHelper.Contains(imageId))
                    {
                        image = CImageHelper.GetImage(imageId);
                    }
                    // external image
                    else
                    {
                        Service.ServiceGetImage(imageId, out image);

                        // The fetched image is registered with CImageHelper, so the next call for
                        // this id takes the branch above instead of asking the service.
                        CImageHelper.AddImage(imageId, image);
                    }
                }

                // A null image falls through to -1.
                if (image != null)
                {
                    // add image to the chart
                    m_pChart.Images.Add(image);

                    // get image index
                    int nIndex = m_pChart.Images.Count - 1;

                    // store hard coded context images internally
                    if (imageId == PartyNode.ImageIdGroup)
                    {
                        m_pChart.ImageIndexPartyGroupNode = nIndex;
                    }
                    else if (imageId == PartyNode.ImageIdRole)
                    {
                        m_pChart.ImageIndexPartyRoleNode = nIndex;
                    }
                    else if (imageId == PartyNode.ImageIdUser)
                    {
                        m_pChart.ImageIndexPartyUserNode = nIndex;
                    }

                    return nIndex;
                }
            }
            catch
            {
            }

            return -1;
        }


        /// <summary>
        /// Looks up the id of the object type whose name is in Service.PackageChart.
        /// </summary>
        private string PackageChartTypeId
        {
            get
            {
                Service.ObjTypeGetInfoByName(Service.PackageChart, out ObjectTypeInfo pObjType);

                return pObjType.Id;
            }
        }


        /// <summary>
        /// Object type id for organization charts, fetched from the service on every read;
        /// ChartSave uses it when creating a new object.
        /// </summary>
        private string OrganizationChartTypeId
        {
            get
            {
                Service.ObjTypeGetInfoByName(Service.OrganizationChart, out ObjectTypeInfo pObjType);

                return pObjType.Id;
            }
        }


        /// <summary>
        /// Serializes the chart to XML and writes it as the content of m_chartObjectId. The name
        /// step runs when asked for or when no object is known; otherwise the name, vault and
        /// description come from the stored content versions.
        /// </summary>
        private bool ChartSave(bool askForFileName)
        {
            ProgressDialog pProgress = null;

            try
            {
                string fileName;
                string vaultName;
                string fileDescription;

                // An empty or null object id means no object is known yet, so a new one must be
                // created.
                if (askForFileName || (m_chartObjectId == null) || (m_chartObjectId == string.Empty))
                {
                    // check current folder
                    if ((Service.CurrentFolder == null) || (Service.CurrentFolder == string.Empty))
                    {
                        // select current working node
                        CurrentFolderSetTreeDialog currentFolderDialog = new CurrentFolderSetTreeDialog();

                        // Cancelling the folder dialog or the name dialog returns false before
                        // anything is created.
                        if (currentFolderDialog.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                    }

                    // ask for new file name
                    ObjectGetNameDialog nameDialog = new ObjectGetNameDialog();

                    // The name dialog is prefilled with the current title.
                    nameDialog.ObjectName = Title;

                    if (nameDialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    // extract new file name
                    fileName = nameDialog.ObjectName;
                    vaultName = nameDialog.VaultName;

                    // create the file
                    Service.ObjectCreate(Service.CurrentFolder, fileName, OrganizationChartTypeId, string.Empty, out ObjectInfo sObjInfo);
                    m_chartObjectId = sObjInfo.Id;
                    fileDescription = sObjInfo.Description;
                }
                else
                {
                    // extract attributes
                    if (!Service.FileGetContentVersions(m_chartObjectId, out ContentVersionInfo[] aContentVersion))
                    {
                        return false;
                    }

                    // extract most recent version
                    ContentVersionInfo sContentVersion = aContentVersion[aContentVersion.Length - 1];

                    vaultName = sContentVersion.VaultName;
                    fileName = sContentVersion.FileName;
                    fileDescription = sContentVersion.Description;
                }

                // progress messagebox
                pProgress = new ProgressDialog(fileName);
                pProgress.Show();
                pProgress.TopLevel = true;
                ShowWaitCursor = true;

                // package meta model file
                byte[] aData;
                MemoryStream pContentStream = new MemoryStream();
                using (pContentStream)
                {
                    // The writer serializes the chart into the memory stream, and the bytes are
                    // taken out before the stream is closed.
                    XmlChartWriter pWriter = new XmlChartWriter(m_pChart);

                    // write data
                    pWriter.Write(pContentStream);

                    aData = pContentStream.ToArray();
                    pContentStream.Close();
                }

                // write content
                if (!Service.FileWrite(m_chartObjectId, fileDescription, vaultName, fileName, aData, 
                                                                   false, pProgress.UpdateProgress, out _))
                {
                    return false;
                }

                // set title
                Title = fileName;

                // chart is saved
                m_pChart.Saved = true;

                return true;
            }
            catch (ServiceErrorException ex)
            {
                ManageException(L10n("ErrorMsg.CannotSaveChart"), ex);
            }
            catch (Exception ex)
            {
                ManageException(L10n("ErrorMsg.CannotSaveChart"), ex);
            }
            finally
            {
                // Closes the dialog and drops one wait cursor level only when this call opened
                // them.
                if (pProgress != null)
                {
                    pProgress.Close();
                    ShowWaitCursor = false;
                }
            }

            return false;
        }


        /// <summary>
        /// Asks for the new party's details, creates it through the service and places its node
        /// centred on the click point. Cancelling the dialog or a null id from the service draws
        /// nothing.
        /// </summary>
        private void UserActionPartyCreate(Point p)
        {
            try
            {
                string sPartyId = null;

                // ask for node creation
                UserCreateDialog dlg = new UserCreateDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The user button gives a User party; any other choice gives a Role.
                    PartyType eType = (dlg.m_pRadioButtonUser.Checked ? PartyType.User : PartyType.Role);
                    string sName = dlg.m_pTextBoxUserName.Text;
                    string sDescription = dlg.m_pTextBoxDescription.Text;
                    string sExternalId = dlg.m_pTextBoxExternalId.Text;
                    bool bInactive = dlg.m_pCheckBoxIsInactive.Checked;
                    bool bNoPassword = dlg.checkBoxNoPassword.Checked;
                    string sPassword = dlg.m_pTextBoxPassword.Text;

                    sPartyId = Service.PartyCreate(sName, eType, sDescription, sPassword, bNoPassword, sExternalId, bInactive);

                    // display node into chart
                    if (sPartyId != null)
                    {
                        // The node's top-left is set half its default size up and left of the
                        // click. Example: a node 80 by 40 clicked at (230,140) gets its top-left
                        // at (190,120).
                        PointF pPos = new PointF((float)(p.X - (PartyNode.DefaultSize.Width / 2.0)), (float)(p.Y - (PartyNode.DefaultSize.Height / 2.0)));
                        m_pChart.DisplayPartyNode(sPartyId, eType, sName, sDescription, true, pPos);
                    }
                }
            }
            catch (ServiceErrorException ex)
            {
                ManageException("ErrorMsg.CannotCreateObjectType", ex);
            }
            catch (Exception ex)
            {
                ManageException("ErrorMsg.CannotCreateObjectType", ex);
            }
        }


        /// <summary>
        /// Copies the toolbar's mode to the chart, where Chart_MouseUp reads it for the next left
        /// click.
        /// </summary>
        private void ToolBar_ModeSelectionChanged(object sender, EventArgs e)
        {
            // just forward to the chart component
            m_pChart.ActionMode = m_pToolBar.ActionMode;
        }

        #endregion
    }
}
