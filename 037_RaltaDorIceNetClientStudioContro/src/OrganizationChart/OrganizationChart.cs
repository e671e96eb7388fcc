/*
 * Displays an organization chart on the AddFlow diagram control, with party nodes kept in a
 * hashtable keyed by id and membership links drawn between them. Parties and links are added or
 * updated through DisplayPartyNode and DisplayMembershipLink, and every change sets Saved to
 * false. Unless the owning control is loading, that flags the content as changed on the control.
 * Batch operations such as alignment, z ordering and appearance refresh run inside the nested
 * ChartUpdate scope, which wraps BeginUpdate and EndUpdate. Optional grid snapping moves and
 * resizes nodes to grid multiples. The chart is saved to XML as version, image flag and a base64
 * PNG preview, and only version 1.0.0 can be read back.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    /// <summary>
    /// Also implements IChart, whose members here are WriteType, WriteData and ReadData for the XML
    /// custom-data block.
    /// </summary>
    public class OrganizationChart : Lassalle.Flow.AddFlow , IChart
    {
        /// <summary>
        /// Owning control: supplies version, localized messages, image indexes, the toolbar, the
        /// wait cursor and exception handling, and receives content-changed notices.
        /// </summary>
        private OrganizationChartControl m_pChartControl;

        private bool m_showGrid;

        /// <summary>
        /// Maps party id to its PartyNode. DisplayPartyNode and RemoveParty keep it in step with
        /// Nodes, and RefreshHashtables rebuilds it from Nodes.
        /// </summary>
        private Hashtable m_pHtParty;

        /// <summary>
        /// Undo item and action recorded at the last reset. ChartResetChangeState always sets them
        /// to null and None, so ChartGraphicsHasChanged reports any undo entry the control has
        /// recorded since then.
        /// </summary>
        private Lassalle.Flow.Item m_pChangedItem;
        private Lassalle.Flow.Action m_changeAction;
        private bool m_chartUpdate;
        /// <summary>
        /// Nesting depth of ChartUpdate requests. m_chartUpdate only tells whether BeginUpdate is
        /// currently in effect.
        /// </summary>
        private int m_chartUpdateScope;

        private const double c_zoomChange = 0.15;
        private readonly SizeF c_partyDistance = new SizeF(10.0f, 10.0f);
        private const ChartAlignment c_chartAlignment = ChartAlignment.Right | ChartAlignment.Bottom;

        private string m_version;
        private bool m_showImages;
        private OrganizationChartActionMode m_actionMode;

        /// <summary>
        /// Image indexes start at -1 and are only stored and returned in this class.
        /// </summary>
        private int m_imageIndexPartyUserNode = -1;
        private int m_imageIndexPartyGroupNode = -1;
        private int m_imageIndexPartyRoleNode = -1;

        /// <summary>
        /// Starts true, so a new or freshly loaded chart counts as saved until an edit sets it
        /// false.
        /// </summary>
        private bool m_saved = true;

        public OrganizationChart(OrganizationChartControl pOrganizationChartControl, bool showGrid, bool showImages)
        {
            StandardAppearance();
            m_pHtParty = new Hashtable();
            this.m_pChartControl = pOrganizationChartControl;
            m_showGrid = showGrid;
            m_showImages = showImages;
            // SetShowGrid reads m_showGrid rather than its argument, so the field has to be
            // assigned first. With the grid on, it also snaps existing nodes, which uses
            // m_pChartControl, assigned just above.
            this.SetShowGrid(m_showGrid);
            // Clears the undo history and the change snapshot, so construction-time setup is not
            // reported by ChartGraphicsHasChanged.
            ChartResetChangeState();
        }

        internal double ZoomChange
        {
            get
            {
                return c_zoomChange;
            }
        }

        internal SizeF PartyDistance
        {
            get
            {
                return c_partyDistance;
            }
        }

        internal ChartAlignment ChartAlignment
        {
            get
            {
                return c_chartAlignment;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal OrganizationChartActionMode ActionMode
        {
            get
            {
                return this.m_actionMode;
            }
            set
            {
                // Acts only on a real change. The toolbar is synced first, then mouse behaviour is
                // switched through SetActionMode.
                if (m_actionMode != value)
                {
                    m_actionMode = value;
                    m_pChartControl.ToolBar.ActionMode = m_actionMode;

                    SetActionMode(m_actionMode);
                }
            }
        }

        /// <summary>
        /// Reads the ActionMode property rather than its argument. This works because the setter
        /// assigns m_actionMode before calling it. Party mode means mouse selection with link
        /// drawing disabled, and every other mode means zoom with link drawing enabled.
        /// </summary>
        private void SetActionMode(OrganizationChartActionMode actionMode)
        {
            if (ActionMode == OrganizationChartActionMode.Party)
            {
                MouseAction = MouseAction.Select;
            }
            else
            {
                MouseAction = MouseAction.Zoom;
            }

            if (ActionMode == OrganizationChartActionMode.Party)
            {
                CanDrawLink = false;
            }
            else
            {
                CanDrawLink = true;
            }

            // force repaint
            // N.B. Item Commands like: item.Refresh() ... item.Update() ... ChartControl.Update() ... don't work; only way: force new event
            Item[] itemsOld = new Item[SelectedItems.Count];
            // The selection is copied first, because toggling Selected changes SelectedItems while
            // it would otherwise be enumerated. Only nodes are toggled, so selected links keep
            // their state.
            SelectedItems.CopyTo(itemsOld, 0);
            foreach (Item item in itemsOld)
            {
                if (item is Node)
                {
                    item.Selected=false;
                    item.Selected=true;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowGrid
        {
            get
            {
                return this.m_showGrid;
            }
            set
            {
                if (m_showGrid != value)
                {
                    m_showGrid = value;
                    this.SetShowGrid(m_showGrid);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool Saved
        {
            get
            {
                return m_saved;
            }
            set
            {
                // A change to unsaved is ignored while the control is loading, which keeps m_saved
                // true. In that case the reset below still runs and clears the undo history
                // recorded during the load.
                if (m_saved != value)
                {
                    if (value == false)
                    {
                        if (m_pChartControl.IsLoading == false)
                        {
                            m_saved = false;
                            m_pChartControl.OnContentChanged();
                        }
                    }
                    else
                    {
                        m_saved = true;
                    }
                }
                // Runs on every assignment while saved, even when nothing changed. Marking the
                // chart saved therefore always discards undo/redo history.
                if (m_saved == true)
                {
                    ChartResetChangeState();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ChartUpdate
        {
            get
            {
                return m_chartUpdate;
            }
            // Calls nest: true, true, false leaves the scope at 1 and still updating, and a second
            // false reaches 0 and calls EndUpdate. Extra false calls clamp at 0, so EndUpdate is
            // never called without a matching BeginUpdate.
            set
            {
                // internal updating by chart adding and removing chart elements
                // increase/decrease chart updating scope handling
                if (value == true)
                {
                    m_chartUpdateScope++;
                }
                else
                {
                    m_chartUpdateScope = (m_chartUpdateScope > 0) ? (m_chartUpdateScope - 1) : 0;
                }
                if (m_chartUpdateScope > 0)
                {
                    if (m_chartUpdate == false)
                    {
                        // begin update
                        base.BeginUpdate();
                        m_chartUpdate = true;
                    }
                }
                else
                {
                    if (m_chartUpdate == true)
                    {
                        // end update
                        base.EndUpdate();
                        m_chartUpdate = false;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int ImageIndexPartyUserNode
        {
            get
            {
                return m_imageIndexPartyUserNode;
            }
            set
            {
                if (m_imageIndexPartyUserNode != value)
                {
                    m_imageIndexPartyUserNode = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int ImageIndexPartyGroupNode
        {
            get
            {
                return m_imageIndexPartyGroupNode;
            }
            set
            {
                if (m_imageIndexPartyGroupNode != value)
                {
                    m_imageIndexPartyGroupNode = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal int ImageIndexPartyRoleNode
        {
            get
            {
                return m_imageIndexPartyRoleNode;
            }
            set
            {
                if (m_imageIndexPartyRoleNode != value)
                {
                    m_imageIndexPartyRoleNode = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Hashtable Party
        {
            get
            {
                return m_pHtParty;
            }
            set
            {
                // Replaces the table without checking it against Nodes. RefreshHashtables is the
                // way to rebuild it from the chart.
                m_pHtParty = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                if (m_version != value)
                {
                    m_version = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowImages
        {
            get
            {
                return m_showImages;
            }
            set
            {
                if (m_showImages != value)
                {
                    // Every party node redraws its images, and the flag change counts as an
                    // unsaved edit.
                    m_showImages = value;
                    RefreshAppearance(RefreshItem.Images);
                    Saved = false;
                }
            }
        }

        /// <summary>
        /// Fixed layout and behaviour settings. CanDrawNode and label editing are off, so nodes
        /// only appear through DisplayPartyNode, and links cannot have their origin or destination
        /// changed by the mouse.
        /// </summary>
        private void StandardAppearance()
        {
            AllowDrop = true;
            AntiAliasing = true;
            AutoScroll = true;
            AutoScrollMinSize = new System.Drawing.Size(523, 402);
            BackColor = System.Drawing.SystemColors.Window;
            PageUnit = GraphicsUnit.Pixel;
            CanChangeDst = false;
            CanChangeOrg = false;
            CanDrawNode = false;
            CanLabelEdit = false;
            Dock = System.Windows.Forms.DockStyle.Fill;
            LinkCreationMode = LinkCreationMode.MiddleHandle;
            LinkHandleSize = HandleSize.Small;
            MouseAction = MouseAction.Zoom;
            Name = "m_pChart";
            Location = new System.Drawing.Point(0, 28);
            Size = new System.Drawing.Size(360, 292);
            TabIndex = 1;

            // bold default node font
            DefNodeProp.Font = new System.Drawing.Font(DefNodeProp.Font, FontStyle.Bold);
        }

        public string WriteType
        {
            get
            {
                // Type tag identifying this chart kind in the saved data.
                return "OrganizationChart";
            }
        }

        public void WriteData(System.Xml.XmlElement pXmlCustomData)
        {
            XmlElement pVersion = pXmlCustomData.OwnerDocument.CreateElement("Version");
            XmlElement pShowImages = pXmlCustomData.OwnerDocument.CreateElement("ShowImages");
            pXmlCustomData.AppendChild(pVersion);
            pXmlCustomData.AppendChild(pShowImages);
            // The version written is the control's current version, not m_version read from a
            // file.
            pVersion.InnerText = m_pChartControl.Version;
            pShowImages.InnerText = m_showImages.ToString();

            // Preview is always written. Its Image child is appended only when the metafile export
            // and PNG conversion succeed, so Preview can be empty.
            XmlElement xePreview = pXmlCustomData.OwnerDocument.CreateElement("Preview");
            pXmlCustomData.AppendChild(xePreview);
            XmlElement xeImageThumbnail = pXmlCustomData.OwnerDocument.CreateElement("Image");
            if (ChartImageToXml(xeImageThumbnail))
            {
                xePreview.AppendChild(xeImageThumbnail);
            }
        }

        public void ReadData(XmlElement pXmlCustomData)
        {
            // Version
            XmlElement pVersion = (XmlElement)pXmlCustomData.SelectSingleNode("Version");
            // With no Version element the message is formatted with the previously held m_version,
            // because the file supplied none.
            if (pVersion == null)
            {
                // unknown version of Chart file
                throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
            }
            m_version = pVersion.InnerText;

            // Flags
            XmlElement pShowImages = (XmlElement)pXmlCustomData.SelectSingleNode("ShowImages");
            // Only 1.0.0 is accepted. ShowImages is assigned to the field directly, so no image
            // refresh or Saved change happens here.
            if (this.m_version == "1.0.0")
            {
                this.m_showImages = bool.Parse(pShowImages.InnerText);
                return;
            }
            // System.Version throws if either string cannot be parsed. For example, control 1.2.0
            // with file 1.3 gives the newer-version message, while file 1.1.0 falls through to the
            // unknown-version message.
            Version vVersion = new Version(m_pChartControl.Version);
            Version vVersionFile = new Version(m_version);
            if (vVersion < vVersionFile)
            {
                // newer version of Chart file
                throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartNewerVersion"), "\n", m_version, m_pChartControl.Version));
            }
            // unknown version of Chart file
            throw new Exception(string.Format(m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
        }

        internal bool DisplayPartyNode(string id, RaltaDor.IceNet.Client.Studio.WebProxy.PartyType type, string name, string description, bool update, System.Drawing.PointF sPositionAddFlow)
        {
            // An existing id with update false is rejected as a duplicate. With update true, the
            // node's data is overwritten and its position and image index are kept, so
            // sPositionAddFlow is ignored.
            if (m_pHtParty.Contains(id))
            {
                if (update == false)
                {
                    // duplicate not allowed
                    return false;
                }
                if ((m_pHtParty[id] is PartyNode) == false)
                {
                    // somehow a non-party node in hashtable
                    return false;
                }
                // overwrite existing party node, maintain current position
                PartyNode pCurNode = ((PartyNode)m_pHtParty[id]);
                pCurNode.Id = id;
                pCurNode.Name = name;
                pCurNode.Type = type;
                pCurNode.Description = description;
            }
            else
            {
                // A new node gets its image index from the control for its party type, is placed
                // at the given position, and is registered in both Nodes and the table.
                PartyNode pNewNode = new PartyNode(m_pChartControl, id, name, type, description, m_pChartControl.GetImageIndex(PartyNode.GetImageId(type)));
                pNewNode.Location = sPositionAddFlow;
                Nodes.Add(pNewNode);
                m_pHtParty.Add(id, pNewNode);
            }
            // Reached by both the update and the create paths, so either one marks the chart
            // unsaved.
            Saved = false;
            return true;
        }

        internal bool DisplayMembershipLink(string partyFromId, string partyToId, bool update)
        {
            // Both parties must already be displayed; otherwise nothing is drawn and false is
            // returned.
            if ((m_pHtParty.Contains(partyFromId) == false) ||
                (m_pHtParty.Contains(partyToId) == false))
            {
                // error
                return false;
            }
            if ((m_pHtParty[partyFromId] is PartyNode) == false)
            {
                // somehow non-party node in hashtable
                return false;
            }
            PartyNode partyNodeFrom = ((PartyNode)m_pHtParty[partyFromId]);

            if ((m_pHtParty[partyToId] is PartyNode) == false)
            {
                // somehow non-party node in hashtable
                return false;
            }
            PartyNode partyNodeTo = ((PartyNode)m_pHtParty[partyToId]);

            // Every in-link of the from party is cast to MembershipLink. The loop detects an
            // existing link whose origin is the to party, which matches how links are created
            // below.
            foreach (Link pLink in partyNodeFrom.InLinks)
            {
                if (((MembershipLink)pLink).Org == partyNodeTo)
                {
                    // already connected: not connect multiple times
                    return update;
                }
            }
            // establish new membership between parties
            partyNodeTo.Links.Add(new MembershipLink(m_pChartControl), partyNodeFrom);
            Saved = false;
            return true;
        }

        internal void RefreshAppearance(RefreshItem refreshItem)
        {
            ChartUpdate = true;

            // Every node is cast to PartyNode. All redraws share one update scope, so they are
            // painted once at the end.
            foreach (PartyNode item in this.Nodes)
            {
                item.RefreshAppearance(refreshItem);
            }
            ChartUpdate = false;
        }

        internal bool ChartGraphicsHasChanged()
        {
            // Any undo entry recorded since the last reset differs from the null/None snapshot.
            // The reset below then starts a new interval, so each call reports only changes since
            // the previous call.
            bool bChanged = (m_pChangedItem != this.UndoItem || m_changeAction != this.UndoCode);
            if (bChanged)
            {
                Saved = false;
            }
            ChartResetChangeState();

            return bChanged;
        }

        internal void UpdateNodeAlignment()
        {
            m_pChartControl.ShowWaitCursor = true;
            ChartUpdate = true;

            // Snapping happens only when a grid exists and is drawn.
            if (Grid != Lassalle.Flow.Grid.None && Grid.Draw == true)
            {
                foreach (Node node in this.Nodes)
                {
                    AlignNodeToGrid(node);
                }
            }

            ChartUpdate = false;
            m_pChartControl.ShowWaitCursor = false;
        }

        internal void UpdateNodeAlignment(Node pNode)
        {
            if (Grid != Lassalle.Flow.Grid.None && Grid.Draw == true)
            {
                AlignNodeToGrid(pNode);
            }
        }

        internal bool MembershipLinkLinearize(MembershipLink pMembership)
        {
            // Two points are the plain origin-to-destination line. Anything more is cleared, and
            // only then is the chart marked unsaved. The method always returns true.
            if (pMembership.Points.Count > 2)
            {
                pMembership.Points.Clear();
                Saved = false;
            }
            return true;
        }

        internal bool ChartAlign(PartyNode[] aParty, ChartAlignment alignment)
        {
            try
            {
                m_pChartControl.ShowWaitCursor = true;
                ChartUpdate = true;

                // Array covariance lets the PartyNode array pass as Node[] without copying.
                Node[] nodeSelected = aParty;
                CAlignmentHelper pAH = new CAlignmentHelper(nodeSelected);
                pAH.Align(alignment);
                Saved = false;
                return true;
            }
            catch (System.Exception exc)
            {
                // On failure, the error is reported through the control and false is returned. The
                // finally block closes the update scope and wait cursor on both paths.
                m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotAlignElements"), exc);
            }
            finally
            {
                ChartUpdate = false;
                m_pChartControl.ShowWaitCursor = false;
            }
            return false;
        }

        internal void RemoveSelected()
        {
            // The selection is split into lists before anything is removed, so removals do not
            // change SelectedItems while it is enumerated.
            List<PartyNode> aParty = new List<PartyNode>();
            List<MembershipLink> aMembership = new List<MembershipLink>();
            
            // split selection content
            foreach (Item item in SelectedItems)
            {
                if (item is PartyNode)
                {
                    aParty.Add((PartyNode)item);
                }
                else if (item is MembershipLink)
                {
                    aMembership.Add((MembershipLink)item);
                }
            }
            
            // selected parties first, then membership links
            foreach (PartyNode party in aParty)
            {
                // Parties go through RemoveParty, so they also leave the id table.
                RemoveParty(party.Id);
            }
            foreach (MembershipLink membership in aMembership)
            {
                RemoveMembership(membership);
            }            
            
            // delete unselected item pointed to with delete key
            if  (PointedItem is PartyNode)
            {
                RemoveParty(((PartyNode)PointedItem).Id);
            }
            else if (PointedItem is MembershipLink)
            {
                RemoveMembership((MembershipLink)PointedItem);
            }
        }

        private void RemoveMembership(MembershipLink pNode)
        {
            pNode.Remove();
            Saved = false;
        }

        /// <summary>
        /// The argument is used as the table key, i.e. the party id.
        /// </summary>
        internal bool RemoveParty(string partyName)
        {
            try
            {
                if (m_pHtParty.Contains(partyName))
                {
                    // The cast throws if the entry is not a PartyNode. The catch reports that
                    // error with the id and returns false.
                    PartyNode pNode = (PartyNode)m_pHtParty[partyName];
            
                    // Removes the entry from the table before removing the node from the chart. An
                    // unknown id returns false without any message.
                    m_pHtParty.Remove(partyName);
                    pNode.Remove();
                    Saved = false;
                    return true;
                }
            }
            catch (System.Exception exc)
            {
                m_pChartControl.manageException(string.Format(m_pChartControl.l10n("ErrorMsg.CannotRemovePartyN"), partyName), exc);
            }
            return false;
        }

        internal bool ChartOrder(PartyNode[] aParty, MembershipLink[] aMembership, ItemZOrder zOrder)
        {
            // z order only for selected items
            m_pChartControl.ShowWaitCursor = true;
            ChartUpdate = true;
            // With None, the switch cases for Front and Back cannot match, so items keep their z
            // order. The chart is still marked unsaved.
            if (zOrder == ItemZOrder.None)
            {
                // connectors in front or back of parties
                foreach (Item membership in aMembership)
                {
                    switch (zOrder)
                    {
                        case ItemZOrder.Front:
                            membership.ZOrder = this.Items.Count - 1;
                            break;
                        case ItemZOrder.Back:
                            membership.ZOrder = 0;
                            break;
                        default:
                            break;
                    }                    
                }
                foreach (Item party in aParty)
                {
                    switch (zOrder)
                    {
                        case ItemZOrder.Front:
                            party.ZOrder = this.Items.Count - 1;
                            break;
                        case ItemZOrder.Back:
                            party.ZOrder = 0;
                            break;
                        default:
                            break;
                    }                    
                }
            }
            else
            {
                // all elements with same order
                foreach (Item party in aParty)
                {
                    switch (zOrder)
                    {
                        case ItemZOrder.Front:
                            // Front assigns the highest index, Items.Count - 1, and Back assigns
                            // 0. Parties are handled before membership links.
                            party.ZOrder = this.Items.Count - 1;
                            break;
                        case ItemZOrder.Back:
                            party.ZOrder = 0;
                            break;
                        default:
                            break;
                    }                    
                }
                foreach (Item membership in aMembership)
                {
                    switch (zOrder)
                    {
                        case ItemZOrder.Front:
                            membership.ZOrder = this.Items.Count - 1;
                            break;
                        case ItemZOrder.Back:
                            membership.ZOrder = 0;
                            break;
                        default:
                            break;
                    }                    
                }
            }
            // Reached for every zOrder value, so each call marks the chart unsaved and closes its
            // update scope and wait cursor.
            Saved = false;
            ChartUpdate = false;
            m_pChartControl.ShowWaitCursor = false;
            return true;
        }

        private void AlignNodeToGrid(Node pNode)
        {
            SizeF gridSize = new SizeF(Grid.Size.Width, Grid.Size.Height);
            
            // calculate new node location - grid
            PointF newPosition = pNode.Location;

            // X
            if (newPosition.X > gridSize.Width)
            {
                newPosition.X -= (newPosition.X % gridSize.Width);
            }
            else if (newPosition.X >= (gridSize.Width / 2))
            {
                newPosition.X = gridSize.Width;
            }
            else
            {
                newPosition.X = 0;
            }

            // Y
            if (newPosition.Y > gridSize.Height)
            {
                newPosition.Y -= (newPosition.Y % gridSize.Height);
            }
            else if (newPosition.Y >= (gridSize.Height / 2))
            {
                newPosition.Y = gridSize.Height;
            }
            else
            {
                newPosition.Y = 0;
            }

            // Saved is cleared only when the snapped position actually differs.
            if (pNode.Location != newPosition)
            {
                Saved = false;
            }
            pNode.Location = newPosition;

            // calculate new node size - grid
            newPosition.X = newPosition.X + pNode.Size.Width;
            newPosition.Y = newPosition.Y + pNode.Size.Height;
            SizeF remainingSize = new SizeF(newPosition.X % gridSize.Width, newPosition.Y % gridSize.Height);
            newPosition.X -= remainingSize.Width;
            newPosition.Y -= remainingSize.Height;
            SizeF newSize = new SizeF(newPosition.X - pNode.Location.X, newPosition.Y - pNode.Location.Y);

            if (pNode.Size != newSize)
            {
                Saved = false;
            }
            pNode.Size = newSize;
        }

        /// <summary>
        /// Exports the chart as a vector metafile and stores it as base64 PNG text. Any exception
        /// returns false, and WriteData then leaves the preview empty.
        /// </summary>
        private bool ChartImageToXml(System.Xml.XmlElement xeElementImage)
        {
            try
            {
                // The metafile is the Vector graphics format, i.e. a description of the drawing, in this case of the flow chart
                System.Drawing.Imaging.Metafile metaChartImage = this.ExportMetafile(false, false, false);

                // as xml text
                xeElementImage.InnerText = MetafileUtils.ToBase64Png(metaChartImage);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void ChartResetChangeState()
        {
            // Pending window messages are processed first, so event handlers already queued run
            // before the undo history and the change snapshot are cleared.
            Application.DoEvents();
            this.ResetUndoRedo();
            m_pChangedItem = null;
            m_changeAction = Lassalle.Flow.Action.None;
        }

        private void SetShowGrid(bool showGrid)
        {
            if (m_showGrid)
            {
                // A dotted 10 by 10 grid, which AlignNodeToGrid uses as its cell size.
                Grid = new Lassalle.Flow.Grid(true, true, GridStyle.Dotted, System.Drawing.Color.Black, new System.Drawing.Size(10, 10));

                // Apply new alignment to existing parties
                UpdateNodeAlignment();
            }
            else
            {
                Grid = Lassalle.Flow.Grid.None;
            }
        }

        internal void RefreshHashtables()
        {
            // Rebuilds the id table from the nodes now in the chart. Every node is cast to
            // PartyNode, and a repeated id makes Hashtable.Add throw.
            m_pHtParty.Clear();

            foreach (PartyNode pParty in Nodes)
            {
                m_pHtParty.Add(pParty.Id, pParty);
            }
        }
    }
}
