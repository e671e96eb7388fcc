/*
 * Customises an AddFlow diagram control for data charts and keeps the chart's settings, its
 * saved/unsaved state and the bookkeeping tables for chart objects (keyed by node Id) and
 * relations (keyed by link Id). Settings setters and user actions end by setting Saved to false,
 * which notifies the owning DataChartControl unless it is loading; setting Saved to true, or
 * keeping it true, clears the undo/redo history and the remembered change. ChartUpdate counts
 * nested batch scopes so that BeginUpdate and EndUpdate run once around any number of nested bulk
 * edits. WriteData and ReadData move the version, text style, image flag, per-type colors and a
 * preview image to and from an XML element. EstablishCompatibility upgrades charts older than
 * 2.2.1 after their version has been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;

using Lassalle.Flow;

using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    public class CDataChart : AddFlow, IChart
    {
        /// <summary>
        /// Owning control, used for the loading flag, change notification, toolbar sync, the
        /// current version, localized messages and exception reporting; the Saved setter
        /// dereferences it whenever Saved is set to false on a saved chart.
        /// </summary>
        private DataChartControl m_pChartControl;

        /// <summary>
        /// Object administration keyed by node Id; UserActionRemoveObject drops the entry before
        /// removing the node.
        /// </summary>
        private Hashtable m_htObjects = new Hashtable();
        /// <summary>
        /// Relation administration keyed by link Id; entries are dropped when a link or any node it
        /// touches is removed.
        /// </summary>
        private Hashtable m_htRelations = new Hashtable();

        // chart settings
        private bool m_showGrid;

        // Changes made
        private bool m_chartUpdate;
              /// <summary>
              /// Starts true, so a freshly built chart counts as unchanged until something sets
              /// Saved to false.
              /// </summary>
              private bool m_saved = true;
              /// <summary>
              /// Nesting depth of ChartUpdate scopes; the setter clamps it at 0 so an unmatched
              /// "false" cannot make it negative.
              /// </summary>
              private int m_chartUpdateScope;

              // item creation
              private PointF m_sObjectAppear = new PointF(70.0F, 70.0F);
              /// <summary>
              /// Maps an object type name to an index into Images; RemoveUnusedElements rebuilds it
              /// after compacting the image list.
              /// </summary>
              private Hashtable m_htImageIndex = new Hashtable();

              // display layout
              private Hashtable m_htObjectTypeColor = new Hashtable();

              // change recognition
              private Lassalle.Flow.Item m_pChangedItem;
        /// <summary>
        /// Remembered item and action that ChartGraphicsHasChanged compares against the library's
        /// UndoItem and UndoCode; ChartResetChangeState clears both to null and Action.None.
        /// </summary>
        private Lassalle.Flow.Action m_changeAction;

        // standard sizes
        private const double c_objBoxWidth = 80;
        private const double c_objBoxHeight = 60;
        private const double c_obj2objDistance = 10;
        private const double c_zoomChange = 0.2;
      /// <summary>
      /// Version string of the loaded chart as set by ReadData (or "2.1.0" when the XML has none);
      /// EstablishCompatibility parses it.
      /// </summary>
      private string m_version;
      private NameTextStyle m_textStyle;
      private bool m_showImages;
      private bool m_advancedMenu;

      /// <summary>
      /// Applies the fixed appearance first, then stores the settings, builds the grid from them
      /// and finally clears undo/redo, so nothing done during construction is remembered as a user
      /// change.
      /// </summary>
      public CDataChart( DataChartControl pChartControl, bool showGrid, NameTextStyle textStyle, bool showImages, bool advancedMenu )
        {
            StandardAppearance();

            m_pChartControl = pChartControl;

            m_showGrid = showGrid;
            m_advancedMenu = advancedMenu;
            m_textStyle = textStyle;
            m_showImages = showImages;

            // The grid choice is taken from m_showGrid, so the field must be assigned before this
            // call.
            SetShowGrid(m_showGrid);
            ChartResetChangeState();
        }

      /// <summary>
      /// Default node box of 80 x 60 units, returned as a new SizeF on each read.
      /// </summary>
      internal System.Drawing.SizeF ObjBoxSize
        {
            get { return new SizeF((float)c_objBoxWidth, (float)c_objBoxHeight); }
        }

        internal double Obj2ObjDistance
        {
            get { return c_obj2objDistance; }
        }

        internal double ZoomChange
        {
            get { return c_zoomChange; }
        }

        #region IChart

        // current chart settings
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowGrid
        {
            get { return m_showGrid; }
            set
            {
                // Only a real change rebuilds the grid and marks the chart unsaved; re-setting the
                // same value does nothing.
                if (m_showGrid != value)
                {
                    m_showGrid = value;
                    SetShowGrid(m_showGrid);

                    // changes made
                    Saved = false;
                }
            }
        }

        // changes were made
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool Saved
        {
            get { return m_saved; }
            set
            {
                // changes made
                if (m_saved != value)
                {
                    // A switch to unsaved is ignored while the control is loading, so edits made
                    // while a chart is read in do not raise OnContentChanged. OnContentChanged
                    // fires once, on the transition from saved to unsaved; later "false"
                    // assignments on an unsaved chart do nothing.
                    if (!value)
                    {
                        if (!m_pChartControl.IsLoading)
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

                // already saved
                if (m_saved)
                {
                    // Runs whenever m_saved is still true after the assignment, including a
                    // "false" ignored during loading and a repeated "true", so each of those
                    // clears the undo/redo history.
                    ChartResetChangeState();
                }
            }
        }

        // batch update
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ChartUpdate
        {
            get { return m_chartUpdate; }
            set
            {
                // Example: two nested "true" assignments raise the depth to 2 and call BeginUpdate
                // only on the first; the first "false" lowers it to 1 and keeps the batch open;
                // the second reaches 0 and calls EndUpdate. The getter reports whether a batch is
                // open, not its depth.
                if (value)
                {
                    m_chartUpdateScope++;
                }
                else
                {
                    m_chartUpdateScope = m_chartUpdateScope > 0 ? m_chartUpdateScope - 1 : 0;
                }

                if (m_chartUpdateScope > 0)
                {
                    if (!m_chartUpdate)
                    {
                        this.BeginUpdate();
                        m_chartUpdate = true;
                    }
                }
                else if (m_chartUpdate)
                {
                    this.EndUpdate();
                    m_chartUpdate = false;
                }
            }
        }

        // creation margin for the object if currently having no nodes
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal PointF ObjectAppear
        {
            // Position used for a new object while the chart has no nodes, (70, 70) by default.
            get { return m_sObjectAppear; }
            set { m_sObjectAppear = value; }
        }

        // general images associated with the chart
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Hashtable ImageIndex
        {
            get { return m_htImageIndex; }
            set { m_htImageIndex = value; }
        }

        // the objects represented
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Hashtable Objects
        {
            get { return m_htObjects; }
            set { m_htObjects = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Hashtable Relations
        {
            get { return m_htRelations; }
            set { m_htRelations = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string Version
        {
            get { return m_version; }
            set
            {
                // Only stores the value; unlike the other settings it neither redraws nor marks
                // the chart unsaved.
                if (m_version != value)
                {
                    m_version = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal NameTextStyle TextStyle
        {
            get { return m_textStyle; }
            set
            {
                // Keeps the toolbar in step with the chart, redraws every item's text and marks
                // the chart unsaved, in that order.
                if (m_textStyle != value)
                {
                    m_textStyle = value;
                    m_pChartControl.ToolBar.SetTextStyle(m_textStyle);

                    RefreshAppearance(RefreshItem.Texts);
                    Saved = false;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowImages
        {
            get { return m_showImages; }
            set
            {
                // Redraws node images for the new setting; links are not refreshed for images.
                if (m_showImages != value)
                {
                    m_showImages = value;
                    RefreshAppearance(RefreshItem.Images);
                    Saved = false;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool AdvancedMenu
        {
            get { return m_advancedMenu; }
            set
            {
                // Changes only the stored flag and the saved state; nothing is redrawn.
                if (m_advancedMenu != value)
                {
                    m_advancedMenu = value;
                    Saved = false;
                }
            }
        }

        // the object types and their current color scheme
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Hashtable ObjectTypeColors
        {
            get { return m_htObjectTypeColor; }
            set { m_htObjectTypeColor = value; }
        }

        #endregion IChart

        /// <summary>
        /// Fixed look and editing rules applied to every chart: default link and node styles, lasso
        /// selection, links created directly between nodes, and link ends and node drawing by mouse
        /// switched off through the library flags.
        /// </summary>
        private void StandardAppearance()
        {
            this.AllowDrop = true;
            this.AntiAliasing = true;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(523, 402);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.PageUnit = System.Drawing.GraphicsUnit.Pixel;

            this.CanChangeDst = false;
            this.CanChangeOrg = false;
            this.CanDrawNode = false;
            this.CanLabelEdit = true;
            this.DefLinkProp.ArrowDst.Filled = true;
            this.DefLinkProp.ArrowDst.Style = Lassalle.Flow.ArrowStyle.Triangle;
            this.DefLinkProp.BackMode = Lassalle.Flow.BackMode.Transparent;
            this.DefLinkProp.DrawColor = System.Drawing.Color.DarkBlue;
            this.DefLinkProp.DrawWidth = 0;
            this.DefLinkProp.OrientedText = true;
            this.DefNodeProp.DrawColor = System.Drawing.Color.MidnightBlue;
            this.DefNodeProp.DrawWidth = 0;
            this.DefNodeProp.FillColor = System.Drawing.SystemColors.Control;
            this.DefNodeProp.ImagePosition = Lassalle.Flow.ImagePosition.Top;
            this.DefNodeProp.LabelEdit = false;
            this.DefNodeProp.Shape.Style = Lassalle.Flow.ShapeStyle.RoundRect;

            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LinkCreationMode = Lassalle.Flow.LinkCreationMode.DirectNode;
            this.LinkHandleSize = Lassalle.Flow.HandleSize.Small;
            this.Location = new System.Drawing.Point(0, 28);
            this.MouseAction = MouseAction.Lasso;
            this.Name = "m_pChart";
            this.Size = new System.Drawing.Size(360, 292);
            this.TabIndex = 1;
        }


        /// <summary>
        /// Runs inside a ChartUpdate batch so all items redraw once; nodes receive every kind of
        /// refresh, links every kind except Images.
        /// </summary>
        internal void RefreshAppearance(RefreshItem refreshItem)
        {
            ChartUpdate = true;

            foreach (Lassalle.Flow.Item pItem in Items)
            {
                if (pItem is CDataChartNode)
                {
                    ((CDataChartNode)pItem).RefreshAppearance(refreshItem);
                }
                else if (pItem is CDataChartLink && refreshItem != RefreshItem.Images)
                {
                    ((CDataChartLink)pItem).RefreshAppearance(refreshItem);
                }
            }

            ChartUpdate = false;
        }


        // read/write chart data from/to xml
        public string WriteType
        {
            // Type tag under which this chart's custom data is written.
            get { return "DataChart"; }
        }

      /// <summary>
      /// Writes child elements in the order Version, TextStyle, ShowImages, ObjectTypeInfo,
      /// Preview. The version written is the running control's version, not m_version, so a saved
      /// chart is stamped with the current format and ReadData must have a case for that value.
      /// </summary>
      public void WriteData(XmlElement xeCustomData)
        {
            XmlElement xeVersion = xeCustomData.OwnerDocument.CreateElement("Version");
            XmlElement xeTextStyle = xeCustomData.OwnerDocument.CreateElement("TextStyle");
            XmlElement xeShowImages = xeCustomData.OwnerDocument.CreateElement("ShowImages");
            xeCustomData.AppendChild(xeVersion);
            xeCustomData.AppendChild(xeTextStyle);
            xeCustomData.AppendChild(xeShowImages);
            xeVersion.InnerText = m_pChartControl.Version;
            // A text style outside these three cases leaves the TextStyle element empty.
            switch (m_textStyle)
            {
                case (NameTextStyle.Name):
                    xeTextStyle.InnerText = "Name";
                    break;
                case (NameTextStyle.DisplayName):
                    xeTextStyle.InnerText = "DisplayName";
                    break;
                case (NameTextStyle.Presentation):
                    xeTextStyle.InnerText = "Presentation";
                    break;
            }
            xeShowImages.InnerText = ShowImages ? "true" : "false";

            // object type info
            XmlElement xeObjectTypeInfo = xeCustomData.OwnerDocument.CreateElement("ObjectTypeInfo");
            xeCustomData.AppendChild(xeObjectTypeInfo);
            foreach (object objectType in m_htObjectTypeColor.Keys)
            {
                // Colors are stored as the decimal ARGB integer; for example opaque white becomes
                // "-1". Keys of the color table must be strings because of the cast below.
                string colorValue; WriteColorToXml((Color)m_htObjectTypeColor[objectType], out colorValue);
                if (colorValue != null)
                {
                    XmlElement xeObjectType = xeCustomData.OwnerDocument.CreateElement("ObjectType");
                    xeObjectTypeInfo.AppendChild(xeObjectType);
                    xeObjectType.SetAttribute("name", (string)objectType);
                    xeObjectType.SetAttribute("color", colorValue);
                }
            }

            // Preview Image
            XmlElement xePreview = xeCustomData.OwnerDocument.CreateElement("Preview");
            xeCustomData.AppendChild(xePreview);
            XmlElement xeImage = xeCustomData.OwnerDocument.CreateElement("Image");
            // The Preview element is always written; its Image child is added only when the chart
            // could be rendered.
            if (ChartImageToXml(xeImage)) xePreview.AppendChild(xeImage);
        }

      /// <summary>
      /// A missing Version element is treated as 2.1.0. Each known version reads the TextStyle and
      /// ShowImages elements, which must then exist, and ShowImages must hold a bool.Parse text
      /// such as "true". Versions 2.2.3 and 2.2.4 also need ObjectTypeInfo and add its colors to
      /// the existing table. Any other version throws: a localized "newer version" message when it
      /// is above the control's version, otherwise an "unknown version" message.
      /// </summary>
      public void ReadData(XmlElement xeCustomData)
        {
            XmlElement xeVersion = (XmlElement)xeCustomData.SelectSingleNode("Version");
            if (xeVersion == null)
            {
                // establish compatible version
                m_version = "2.1.0";
            }
            else
            {
                m_version = xeVersion.InnerText;
            }

            XmlElement xeTextStyle = (XmlElement)xeCustomData.SelectSingleNode("TextStyle");
            XmlElement xeShowImages = (XmlElement)xeCustomData.SelectSingleNode("ShowImages");

            XmlElement xeObjectTypeInfo = (XmlElement)xeCustomData.SelectSingleNode("ObjectTypeInfo");
            XmlNodeList objectTypes = (xeObjectTypeInfo != null ? xeObjectTypeInfo.SelectNodes("ObjectType") : null);

            switch (m_version)
            {
                case "2.2.4":
                    // Version 2.2.4 stores all three styles by name; an unrecognised text keeps
                    // the current m_textStyle.
                    switch (xeTextStyle.InnerText)
                {
                    case "Name":
                            m_textStyle = NameTextStyle.Name;
                            break;
                        case "DisplayName":
                            m_textStyle = NameTextStyle.DisplayName;
                            break;
                        case "Presentation":
                            m_textStyle = NameTextStyle.Presentation;
                            break;
                    }
                    m_showImages = bool.Parse(xeShowImages.InnerText);

                    foreach (XmlElement xeObjectType in objectTypes)
                    {
                        Color objectTypeColor; ReadColorFromXml(xeObjectType.GetAttribute("color"), out objectTypeColor);
                        // Hashtable.Add throws ArgumentException if a type name repeats in the XML
                        // or is already in the table.
                        m_htObjectTypeColor.Add(xeObjectType.GetAttribute("name"), objectTypeColor);
                    }
                    return;
                case "2.2.3":
                    // Versions up to 2.2.3 knew only two styles: "DisplayName" maps to DisplayName
                    // and every other text to Name.
                    m_textStyle = (xeTextStyle.InnerText == "DisplayName" ? NameTextStyle.DisplayName : NameTextStyle.Name);
                    m_showImages = bool.Parse(xeShowImages.InnerText);

                    foreach (XmlElement xeObjectType in objectTypes)
                    {
                        Color objectTypeColor; ReadColorFromXml(xeObjectType.GetAttribute("color"), out objectTypeColor);
                        m_htObjectTypeColor.Add(xeObjectType.GetAttribute("name"), objectTypeColor);
                    }
                    return;
                case "2.2.2":
                    m_textStyle = (xeTextStyle.InnerText == "DisplayName" ? NameTextStyle.DisplayName : NameTextStyle.Name);
                    m_showImages = bool.Parse(xeShowImages.InnerText);
                    return;
                case "2.2.1":
                    m_textStyle = (xeTextStyle.InnerText == "DisplayName" ? NameTextStyle.DisplayName : NameTextStyle.Name);
                    m_showImages = bool.Parse(xeShowImages.InnerText);
                    return;
                case "2.2.0":
                    m_textStyle = (xeTextStyle.InnerText == "DisplayName" ? NameTextStyle.DisplayName : NameTextStyle.Name);
                    m_showImages = bool.Parse(xeShowImages.InnerText);
                    return;
                case "2.1.0":
                    m_textStyle = (xeTextStyle.InnerText == "DisplayName" ? NameTextStyle.DisplayName : NameTextStyle.Name);
                    m_showImages = bool.Parse(xeShowImages.InnerText);
                    return;
                default:
                    // Both strings must parse as System.Version or the constructor throws before
                    // any message is built; for example a chart saved as "9.0" read by an older
                    // control gets the newer-version message, while "1.5" gets the unknown-version
                    // message.
                    Version pVersion = new Version(m_pChartControl.Version);
                    Version pChartVersion = new Version(m_version);
                    if (pVersion < pChartVersion)
                    {
                throw new System.Exception(string.Format(
                            m_pChartControl.l10n("ErrorMsg.ChartNewerVersion"), "\n", m_version, m_pChartControl.Version));
                    }
                    else
                    {
                        throw new System.Exception(string.Format(
                            m_pChartControl.l10n("ErrorMsg.ChartUnknownVersion"), m_version));
                    }
            }
        }

        /// <summary>
        /// Selected nodes and links are copied into lists first so the removal calls do not run
        /// while SelectedItems is being enumerated. Links go before nodes, then the item under the
        /// mouse is removed as well, even when it was not selected.
        /// </summary>
        internal void RemoveSelected()
        {
            List<CDataChartNode> pSelectedNodesList = new List<CDataChartNode>();
            List<CDataChartLink> pSelectedLinksList = new List<CDataChartLink>();
            foreach (Lassalle.Flow.Item pItem in SelectedItems)
            {
                if (pItem is CDataChartNode)
                {
                    pSelectedNodesList.Add((CDataChartNode)pItem);
                }
                else if (pItem is CDataChartLink)
                {
                    pSelectedLinksList.Add((CDataChartLink)pItem);
                }
            }

            foreach (CDataChartLink pLink in pSelectedLinksList)
            {
                UserActionRemoveLink(pLink);
            }

            foreach (CDataChartNode pNode in pSelectedNodesList)
            {
                UserActionRemoveObject(pNode);
            }

            if (PointedItem is CDataChartNode)
            {
                UserActionRemoveObject((CDataChartNode)PointedItem);
            }
            else if (PointedItem is CDataChartLink)
            {
                UserActionRemoveLink((CDataChartLink)PointedItem);
            }
        }

        /// <summary>
        /// The relation entry is dropped before the visual link is removed; any exception is
        /// reported through the control with a localized message, and in that case Saved is left as
        /// it was.
        /// </summary>
        internal void UserActionRemoveLink(CDataChartLink pLink)
        {
            try
            {
                // erase relationship administration
                if (m_htRelations.Contains(pLink.Id))
                {
                    m_htRelations.Remove(pLink.Id);
                }

                // remove link
                pLink.Remove();
                Saved = false;
            }
            catch (Exception ex)
            {
                m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotRemoveItem"), ex);
            }
        }

        /// <summary>
        /// Clears the relation entries of every link attached to the node, then the object entry,
        /// then removes the node. The loop casts each attached link to CDataChartLink, so a link of
        /// another type throws and is reported like any other failure.
        /// </summary>
        internal void UserActionRemoveObject(CDataChartNode pNode)
        {
            try
            {
                // remove relationship administration
                foreach (CDataChartLink pLink in pNode.Links)
                {
                    if (m_htRelations.Contains(pLink.Id))
                    {
                        m_htRelations.Remove(pLink.Id);
                    }
                }

                // remove object administration
                if (m_htObjects.Contains(pNode.Id))
                {
                    m_htObjects.Remove(pNode.Id);
                }

                // remove visual item
                this.Nodes.Remove(pNode);
                Saved = false;
            }
            catch (Exception ex)
            {
                m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotRemoveItem"), ex);
            }
        }

        /// <summary>
        /// Recolors whole object types: the dialog starts with the pointed node's fill color, and
        /// on OK the type of the pointed node plus the types of all selected nodes are collected
        /// once each. Example: pointed node of type A, selected nodes of types A and B give {A, B},
        /// and every A and B node in the chart is refreshed, selected or not. Cancel changes
        /// nothing.
        /// </summary>
        internal void UserActionChangeSelectedObjectTypesColor()
        {
            ColorDialog colorDialog = new ColorDialog();

            CDataChartNode pNode = null;
            if (PointedItem is CDataChartNode)
            {
                pNode = (CDataChartNode)PointedItem;
                colorDialog.Color = pNode.FillColor;
            }

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                Hashtable pSelectedObjectTypeList = new Hashtable();
                if (pNode != null)
                {
                    // The Hashtable serves as a set of type names; the values stay null.
                    pSelectedObjectTypeList.Add(pNode.TypeName, null);
                }

                foreach (Lassalle.Flow.Item pItem in this.SelectedItems)
                {
                    if (pItem is CDataChartNode)
                    {
                        CDataChartNode pDataChartNode = (CDataChartNode)pItem;
                        if (!pSelectedObjectTypeList.Contains(pDataChartNode.TypeName))
                        {
                            pSelectedObjectTypeList.Add(pDataChartNode.TypeName, null);
                        }
                    }
                }

                foreach (string pTypeName in pSelectedObjectTypeList.Keys)
                {
                    // change the corresponding color
                    if (m_htObjectTypeColor.Contains(pTypeName))
                    {
                        // The per-type color is stored before the nodes refresh, since the Colors
                        // refresh of a node is what applies it.
                        m_htObjectTypeColor[pTypeName] = colorDialog.Color;
                    }
                    else
                    {
                        m_htObjectTypeColor.Add(pTypeName, colorDialog.Color);
                    }

                    // adjust all objects of this type
                    foreach (Node pChartNode in this.Nodes)
                    {
                        if (pChartNode is CDataChartNode)
                        {
                            CDataChartNode pDataChartNode = (CDataChartNode)pChartNode;
                            if (pDataChartNode.TypeName == pTypeName)
                            {
                                pDataChartNode.RefreshAppearance(RefreshItem.Colors);
                            }
                        }
                    }
                }

                // chart has been changed
                Saved = false;
            }
        }

        /// <summary>
        /// Recolors only the pointed node and the selected nodes; the per-type color table is not
        /// touched, so other nodes of the same type keep their colors.
        /// </summary>
        internal void UserActionChangeSelectedObjectsColor()
        {
            ColorDialog colorDialog = new ColorDialog();

            CDataChartNode pNode = null;
            if (PointedItem is CDataChartNode)
            {
                pNode = (CDataChartNode)PointedItem;
                colorDialog.Color = pNode.FillColor;
            }

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                if (pNode != null)
                {
                    pNode.FillColor = colorDialog.Color;
                }

                foreach (Lassalle.Flow.Item pItem in this.SelectedItems)
                {
                    if (pItem is CDataChartNode)
                    {
                        CDataChartNode pDataChartNode = (CDataChartNode)pItem;
                        pDataChartNode.FillColor = colorDialog.Color;
                    }
                }

                // chart has been changed
                Saved = false;
            }
        }

        /// <summary>
        /// Counts every selected Node, including ones that are not CDataChartNode; links are not
        /// counted.
        /// </summary>
        internal int SelectedNodeCount
        {
            get
            {
                // count selected objects
                int nodeCount = 0;
                foreach (Lassalle.Flow.Item pItem in SelectedItems)
                {
                    if (pItem is Node) nodeCount++;
                }
                return nodeCount;
            }
        }

        /// <summary>
        /// Returns only the CDataChartNode items, in the order of the Nodes collection.
        /// </summary>
        internal CDataChartNode[] GetObjectNodes()
        {
            List<CDataChartNode> pNodesList = new List<CDataChartNode>(Nodes.Count);
            foreach (Lassalle.Flow.Node pNode in Nodes)
            {
                if (pNode is CDataChartNode)
                {
                    pNodesList.Add((CDataChartNode)pNode);
                }
            }
            return pNodesList.ToArray();
        }

        /// <summary>
        /// Links are gathered through each node's OutLinks, so each link is listed once, under its
        /// origin node; a link whose origin is not a CDataChartNode is not returned. The
        /// Nodes.Count capacity is only an initial size.
        /// </summary>
        internal CDataChartLink[] GetRelationshipLinks()
        {
            List<CDataChartLink> pLinksList = new List<CDataChartLink>(Nodes.Count);
            foreach (CDataChartNode pNode in GetObjectNodes())
            {
                foreach (Lassalle.Flow.Link pLink in pNode.OutLinks)
                {
                    if (pLink is CDataChartLink)
                    {
                        pLinksList.Add((CDataChartLink)pLink);
                    }
                }
            }
            return pLinksList.ToArray();
        }

        #region convert color
        /// <summary>
        /// Round trip example: opaque blue, ARGB 0xFF0000FF, is written as "-16776961" and read
        /// back with Color.FromArgb. ReadColorFromXml throws FormatException when the text is not
        /// an integer.
        /// </summary>
        internal void WriteColorToXml(Color pColor, out string XmlColorValue)
        {
            XmlColorValue = pColor.ToArgb().ToString();
        }

        internal void ReadColorFromXml(string XmlColorValue, out Color pColor)
        {
            pColor = Color.FromArgb(int.Parse(XmlColorValue));
        }
        #endregion convert color

        internal bool ChartGraphicsHasChanged()
        {
            // A change is reported when the remembered item differs by reference from UndoItem or
            // the remembered action differs from UndoCode.
            bool hasChanged = (!object.ReferenceEquals(ChangedItem, UndoItem) || ChangeAction != UndoCode);

            if (hasChanged)
            {
                // chart has been changed
                Saved = false;
            }

            // reset memory for change recognition
            ChartResetChangeState();

            return hasChanged;
        }

        /// <summary>
        /// Selects every item, links as well as nodes.
        /// </summary>
        internal void SelectAll()
        {
            foreach (object pItem in Items)
            {
                ((Lassalle.Flow.Item)pItem).Selected = true;
            }
        }

        #region auto layout functionality

        /// <summary>
        /// Aligns only the selected CDataChartNode items. The batch is opened inside the try, but
        /// the finally closes it and hides the wait cursor on every path; if collecting nodes fails
        /// before the batch opens, the clamped counter keeps the extra "false" harmless. The chart
        /// is marked unsaved after any alignment that does not throw.
        /// </summary>
        internal void UserActionAlign(ChartAlignment alignment)
        {
            try
            {
                m_pChartControl.ShowWaitCursor = true;

                List<CDataChartNode> pNodes = new List<CDataChartNode>(SelectedItems.Count);
                foreach (Lassalle.Flow.Item pItem in SelectedItems)
                {
                    if (pItem is CDataChartNode)
                    {
                        pNodes.Add((CDataChartNode)pItem);
                    }
                }

                // start transaction
                ChartUpdate = true;

                Lassalle.Flow.Node[] pNodesArray = pNodes.ToArray();
                CAlignmentHelper alignmentHelper = new CAlignmentHelper(pNodesArray);
                alignmentHelper.Align(alignment);
                Saved = false;
            }
            catch (Exception ex)
            {
                m_pChartControl.manageException(m_pChartControl.l10n("ErrorMsg.CannotAlignElements"), ex);
            }
            finally
            {
                ChartUpdate = false;
                m_pChartControl.ShowWaitCursor = false;
            }
        }

        /// <summary>
        /// Brings the selected items and the item under the mouse to the front (Z order Items.Count
        /// - 1, e.g. 4 with five items) or to the back (Z order 0). An item both selected and
        /// pointed is in the list twice and simply gets the same value again.
        /// </summary>
        internal void UserActionOrder(ItemZOrder zOrder)
        {
            List<Lassalle.Flow.Item> pItemList = new List<Lassalle.Flow.Item>(SelectedItems.Count + 1);
            foreach (Lassalle.Flow.Item pItem in SelectedItems)
            {
                pItemList.Add(pItem);
            }
            if (PointedItem != null)
            {
                pItemList.Add(PointedItem);
            }

            foreach (Lassalle.Flow.Item pItem in pItemList)
            {
                switch (zOrder)
                {
                  case (ItemZOrder.Front):
                        pItem.ZOrder = ((System.Collections.CollectionBase)this.Items).Count - 1;
                        break;
                  case (ItemZOrder.Back):
                        pItem.ZOrder = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Snaps nodes only while a grid exists and is drawn; with Grid.None nodes keep their
        /// positions.
        /// </summary>
        internal void UpdateNodeAlignment()
        {
            if (Grid != Grid.None && Grid.Draw)
            {
                foreach (Node pNode in Nodes)
                {
                    AlignNodeToGrid(pNode);
                }
            }
        }

        internal void UpdateNodeAlignment(Node pNode)
        {
            if (Grid != Grid.None && Grid.Draw)
            {
                AlignNodeToGrid(pNode);
            }
        }

        #endregion auto layout functionality

        /// <summary>
        /// Compacts Images to those still used by nodes and renumbers the nodes. Example: four
        /// images, nodes with hidden indices 3, 1, 3 give usedImages [3, 1]; the new list is [old
        /// 3, old 1] and the nodes become 0, 1, 0. Nodes with -1 stay -1 because IndexOf finds no
        /// -1. With no used images the list becomes empty; with no images at all nothing changes.
        /// </summary>
        internal void RemoveUnusedElements()
        {
            ChartUpdate = true;
            // process images
              if (Images.Count > 0)
              {
                    List<int> usedImages = new List<int>(Images.Count);
                    Hashtable imageIndex = new Hashtable(Images.Count);

                    // pass all nodes to check their image index
                    foreach (Node pItem in Nodes)
                    {
                        if (pItem is CDataChartNode)
                        {
                            CDataChartNode pChartNode = (CDataChartNode)pItem;
                            // The hidden index is kept even while images are not shown, so it is
                            // the source of truth here, not ImageIndex.
                            int nImageIndex = pChartNode.HiddenImageIndex;
                            if (nImageIndex > -1)
                            {
                                if (!usedImages.Contains(nImageIndex))
                                {
                                    usedImages.Add(nImageIndex);
                                }
                                if (!imageIndex.Contains(pChartNode.TypeName))
                                {
                                    // The position in usedImages equals the image's new index
                                    // because the new list is filled in the same order; the first
                                    // node met for a type decides that type's index.
                                    imageIndex.Add(pChartNode.TypeName, usedImages.IndexOf(nImageIndex));
                                }
                            }
                        }
                    }

                // delete unused images
                ImagesCollection newImages = new ImagesCollection();
                if (usedImages.Count > 0)
                {
                    foreach (int nImageIndex in usedImages)
                    {
                        newImages.Add(Images[nImageIndex]);
                    }

                    // change images to last state, use nodes, cause HiddenImageIndex
                    foreach (Node pItem in Nodes)
                    {
                        if (pItem is CDataChartNode)
                        {
                            CDataChartNode pChartNode = (CDataChartNode)pItem;
                            // Remapped for every node regardless of ShowImages; the visible
                            // ImageIndex is set only when images are shown.
                            pChartNode.HiddenImageIndex = usedImages.IndexOf(pChartNode.HiddenImageIndex);

                            // show images
                            if (ShowImages)
                            {
                                pItem.ImageIndex = pChartNode.HiddenImageIndex;
                            }
                        }
                    }
                }

                // The type-to-image table is rebuilt from the renumbered indices before the
                // compacted list replaces Images.
                m_htImageIndex.Clear();
                foreach (string typeName in imageIndex.Keys)
                {
                    m_htImageIndex.Add(typeName, imageIndex[typeName]);
                }
                Images = newImages;
              }
              ChartUpdate = false;
        }

        /// <summary>
        /// Upgrades charts by version, after ReadData has set m_version. Below 2.2.1 each link's
        /// Text becomes its type name and display name; below 2.2.0 the node ImageIndex is also
        /// copied into HiddenImageIndex and images are compacted. Example: 2.1.0 runs both steps,
        /// 2.2.0 only the link step. The casts throw if a node or link is not a data chart item.
        /// </summary>
        internal void EstablishCompatibility()
        {
            // via categories to type management, 
            // safeguards here relationship management in Version 1.00 of the studio.
            Version chartVersion = new Version(m_version);
            if (chartVersion < new Version("2.2.1"))
            {
                // establish separated type management
                foreach (object oNode in this.Nodes)
                {
                    foreach (object oLink in ((Lassalle.Flow.Node)oNode).OutLinks)
                    {
                        CDataChartLink pLink = (CDataChartLink)(Lassalle.Flow.Link)oLink;
                        pLink.TypeName = pLink.Text;
                        pLink.TypeDisplayName = pLink.TypeName;
                    }
                }

                if (chartVersion < new Version("2.2.0"))
                {
                    // establish image sorting information
                    foreach (object oNode in this.Nodes)
                    {
                        CDataChartNode pNode = (CDataChartNode)(Lassalle.Flow.Node)oNode;
                        pNode.HiddenImageIndex = pNode.ImageIndex;
                    }
                    RemoveUnusedElements();
                }
            }
        }

        #region private functionality

        #region grid functionality

        /// <summary>
        /// Switching on creates a drawn 10 x 10 black grid and snaps every node to it, which can
        /// mark the chart unsaved; switching off removes the grid and leaves nodes where they are.
        /// </summary>
        private void SetShowGrid(bool showGrid)
        {
            if (m_showGrid)
            {
                Grid = new Grid(true, true, GridStyle.Default, Color.Black, new Size(10, 10));

                // align objects to new grid
                UpdateNodeAlignment();
            }
            else
            {
                Grid = Lassalle.Flow.Grid.None;
            }
        }

        #endregion grid functionality

        /// <summary>
        /// Renders the chart as a metafile and stores it as Base64 PNG; any failure returns false
        /// so WriteData omits the image instead of failing the save.
        /// </summary>
        private bool ChartImageToXml(XmlElement xeElementImage)
        {
            try
            {
                Metafile metafileImage = ExportMetafile(false, false, false);
                xeElementImage.InnerText = MetafileUtils.ToBase64Png(metafileImage);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Snaps the top-left corner down to the grid, except near the origin where it rounds to 0
        /// or one cell, then shrinks the size so the right and bottom edges land on grid lines.
        /// Example with a 10 grid: X 27 becomes 20, X 7 becomes 10, X 3 becomes 0, and X 10 stays
        /// 10; a node at 20 with width 85 ends at 105, which snaps to 100, giving width 80.
        /// </summary>
        private void AlignNodeToGrid(Lassalle.Flow.Node pNode)
        {
            SizeF dGridSize = new SizeF(Grid.Size.Width, Grid.Size.Height);
            // calculate new position
            PointF location = pNode.Location;
            if (location.X > dGridSize.Width)
            {
                location.X -= location.X % dGridSize.Width;
            }
            else if (location.X >= dGridSize.Width / 2)
            {
                location.X = dGridSize.Width;
            }
            else
            {
                location.X = 0;
            }
            if (location.Y > dGridSize.Height)
            {
                location.Y -= location.Y % dGridSize.Height;
            }
            else if (location.Y >= dGridSize.Height / 2)
            {
                location.Y = dGridSize.Height;
            }
            else
            {
                location.Y = 0;
            }
            // Compared before assigning so the chart is marked unsaved only when the node actually
            // moves; the same holds for the size below.
            if (pNode.Location != location)
            {
                // location has been changed
                Saved = false;
            }
            pNode.Location = location;

            // calculate new size
            location.X = location.X + pNode.Size.Width;
            location.Y = location.Y + pNode.Size.Height;
            SizeF vRelFrac = new SizeF(location.X % dGridSize.Width, location.Y % dGridSize.Height);
            location.X -= vRelFrac.Width;
            location.Y -= vRelFrac.Height;
            // The new size is the snapped far corner minus the already snapped location.
            SizeF dSize = new SizeF(location.X - pNode.Location.X, location.Y - pNode.Location.Y);

            if (pNode.Size != dSize)
            {
                // size has been changed
                Saved = false;
            }
            pNode.Size = dSize;
        }

        #endregion private functionality

        #region chart state recognition, private properties

        #region chart state properties

        /// <summary>
        /// Private wrappers over the remembered change item and action used by change recognition.
        /// </summary>
        private Lassalle.Flow.Item ChangedItem
        {
            get { return m_pChangedItem; }
            set { m_pChangedItem = value; }
        }

        private Lassalle.Flow.Action ChangeAction
        {
            get { return m_changeAction; }
            set { m_changeAction = value; }
        }

        #endregion chart state properties

        private void ChartResetChangeState()
        {
            // Empties the library's undo/redo history and forgets the remembered change, so after
            // a save or construction there is nothing to undo and nothing counts as changed.
            base.ResetUndoRedo();
            m_pChangedItem = null;
            m_changeAction = Lassalle.Flow.Action.None;
        }

        #endregion chart state recognition, private properties
    }
}
