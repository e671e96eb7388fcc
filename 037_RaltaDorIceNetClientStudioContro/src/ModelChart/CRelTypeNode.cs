/*
 * Represents a relationship type as a box node in the model chart. Links from source object types
 * come into the box and links to target object types go out of it. The node stores the names, the
 * description, and the cardinality and role text for each end. Setters that change a visible value
 * call RefreshAppearance or RefreshRelLinks, so the box and its links are redrawn from the stored
 * fields. WriteData and ReadData save and restore these fields as child elements of a custom-data
 * XML element. ReadData chooses which elements to read from the chart's Version string and then
 * runs an Offline refresh, and GetToolStripMenuItems builds a context menu whose handlers pass the
 * node to the owning ModelChartControl.
 */
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Cardinality = RaltaDor.IceNet.Client.Studio.WebProxy.Cardinality;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    /// <summary>
    /// Derives from the Lassalle.Flow Node, so InLinks, OutLinks, Links, Text, Tooltip, ImageIndex,
    /// Size, Font and FillColor are the library's node members, which this class fills from its own
    /// fields.
    /// </summary>
    internal class CRelTypeNode : Node, INode, IBaseInterface
    {
        #region Attributes

        /// <summary>
        /// Owning chart control. StandardAppearance and RefreshAppearance read the box size, font,
        /// text style, image switch and colours through its Chart, so it must be set before either
        /// of them runs.
        /// </summary>
        private ModelChartControl m_pChartControl;
        /// <summary>
        /// Key passed to GetImageIndex when the node has no cached image index yet.
        /// </summary>
        private const string c_imageId = "System-RelationshipType";
        private string m_id;
        private string m_name;
        private string m_displayName;
        private string m_description;
        private Cardinality m_cardinalityFrom;
        private Cardinality m_cardinalityTo;
        private string m_roleDescriptionFrom;
        private string m_roleDescriptionTo;
        private bool m_isExtended;
        /// <summary>
        /// Cached image index, where -1 means no index has been looked up yet. RefreshAppearance
        /// fills it on the first non-Offline image refresh while images are shown.
        /// </summary>
        private int m_hiddenImageIndex = -1;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Stores every field first, then applies the standard size, font and shape, then runs an
        /// All refresh so text, tooltip, image, colour and link styling match the given values. The
        /// link step does nothing while Links is null.
        /// </summary>
        public CRelTypeNode(ModelChartControl modelChartControl, string id, string name, string displayName,
                            string description, Cardinality cardinalityFrom, Cardinality cardinalityTo,
                            string roleDescriptionFrom, string roleDescriptionTo, int hiddenImageIndex,
                            bool isExtended)
        {
            this.m_pChartControl = modelChartControl;

            this.m_id = id;
            this.m_name = name;
            this.m_displayName = displayName;
            this.m_description = description;
            this.m_cardinalityFrom = cardinalityFrom;
            this.m_cardinalityTo = cardinalityTo;
            this.m_roleDescriptionFrom = roleDescriptionFrom;
            this.m_roleDescriptionTo = roleDescriptionTo;
            this.m_hiddenImageIndex = hiddenImageIndex;
            this.m_isExtended = isExtended;

            this.StandardAppearance();
            this.RefreshAppearance(ChartUtils.RefreshItem.All);
        }

        /// <summary>
        /// Used before ReadData: only the standard appearance is applied. Every field keeps its
        /// default (null strings, default cardinalities, image index -1) until ReadData assigns it.
        /// </summary>
        internal CRelTypeNode(ModelChartControl modelChartControl)
        {
            this.m_pChartControl = modelChartControl;
            this.StandardAppearance();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Exposes the image key so other code can resolve the same relationship-type image.
        /// </summary>
        internal static string ImageId
        {
            get { return c_imageId; }
        }

        /// <summary>
        /// One entry per incoming link, taken from each link's origin in InLinks order. With no
        /// incoming links the result is an empty array, and the cast throws if an origin is not a
        /// CObjTypeNode.
        /// </summary>
        internal CObjTypeNode[] ObjTypesFrom
        {
            get
            {
                CObjTypeNode[] objTypeNodes = new CObjTypeNode[this.InLinks.Count];
                int i = 0;
                foreach (Link link in this.InLinks)
                {
                    objTypeNodes[i] = (CObjTypeNode)link.Org;
                    i += 1;
                }
                return objTypeNodes;
            }
        }

        /// <summary>
        /// Built the same way as ObjTypesFrom, from the destination of each outgoing link.
        /// </summary>
        internal CObjTypeNode[] ObjTypesTo
        {
            get
            {
                CObjTypeNode[] objTypeNodes = new CObjTypeNode[this.OutLinks.Count];
                int i = 0;
                foreach (Link link in this.OutLinks)
                {
                    objTypeNodes[i] = (CObjTypeNode)link.Dst;
                    i += 1;
                }
                return objTypeNodes;
            }
        }

        internal string Id
        {
            get { return m_id; }
            set
            {
                // Only a real change triggers the refresh, so assigning the current value causes
                // no redraw. Most setters below follow the same pattern.
                if (m_id != value)
                {
                    m_id = value;
                    this.RefreshAppearance(ChartUtils.RefreshItem.Texts);
                }
            }
        }

        internal string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    this.RefreshAppearance(ChartUtils.RefreshItem.Texts);
                }
            }
        }

        internal string DisplayName
        {
            get { return m_displayName; }
            set
            {
                if (m_displayName != value)
                {
                    m_displayName = value;
                    this.RefreshAppearance(ChartUtils.RefreshItem.Texts);
                }
            }
        }

        internal string Description
        {
            get { return m_description; }
            set
            {
                if (m_description != value)
                {
                    m_description = value;
                    // A Properties refresh also resets the node text and restyles the attached
                    // links, not only the tooltip.
                    this.RefreshAppearance(ChartUtils.RefreshItem.Properties);
                }
            }
        }

        internal Cardinality CardinalityFrom
        {
            get { return m_cardinalityFrom; }
            set
            {
                if (m_cardinalityFrom != value)
                {
                    m_cardinalityFrom = value;
                    // Cardinalities and role texts are shown on the links, not on the box, so only
                    // the links are restyled.
                    this.RefreshRelLinks();
                }
            }
        }

        internal Cardinality CardinalityTo
        {
            get { return m_cardinalityTo; }
            set
            {
                if (m_cardinalityTo != value)
                {
                    m_cardinalityTo = value;
                    this.RefreshRelLinks();
                }
            }
        }

        internal string RoleDescriptionFrom
        {
            get { return m_roleDescriptionFrom; }
            set
            {
                if (m_roleDescriptionFrom != value)
                {
                    m_roleDescriptionFrom = value;
                    this.RefreshRelLinks();
                }
            }
        }

        internal string RoleDescriptionTo
        {
            get { return m_roleDescriptionTo; }
            set
            {
                if (m_roleDescriptionTo != value)
                {
                    m_roleDescriptionTo = value;
                    this.RefreshRelLinks();
                }
            }
        }

        internal int HiddenImageIndex
        {
            get { return m_hiddenImageIndex; }
            set
            {
                // This setter has no equality check, so every assignment triggers an Images
                // refresh. If images are shown and -1 is assigned, that refresh looks the image up
                // again by key and replaces the -1.
                m_hiddenImageIndex = value;
                this.RefreshAppearance(ChartUtils.RefreshItem.Images);
            }
        }

        internal bool IsExtended
        {
            get { return m_isExtended; }
            set
            {
                if (m_isExtended != value)
                {
                    // Only the stored flag changes and no refresh runs; nothing in
                    // RefreshAppearance reads this flag.
                    m_isExtended = value;
                }
            }
        }

        #endregion Properties

        #region Methods

        #region Appearance

        private void StandardAppearance()
        {
            // Takes the box size from the chart's RelBoxSize and the font from its default node
            // properties. Both constructors call this before any refresh.
            this.Size = this.m_pChartControl.Chart.RelBoxSize;
            this.Font = this.m_pChartControl.Chart.DefNodeProp.Font;
            this.Shape.Style = ShapeStyle.Standard01;
        }

        /// <summary>
        /// Restyles every CRelLink attached to this node and leaves other link types alone. An
        /// Org2Dst link takes its label from the From cardinality and role; a link with any other
        /// direction takes it from the To values.
        /// </summary>
        internal void RefreshRelLinks()
        {
            if (this.Links != null)
            {
                foreach (Link link in this.Links)
                {
                    if (link is CRelLink)
                    {
                        CRelLink relLink = (CRelLink)link;
                        if (relLink.Direction == WebProxy.Direction.Org2Dst)
                        {
                            // Default styling is no arrow at the origin and a small solid triangle
                            // at the destination. A CollectionMandatory cardinality then overrides
                            // one end.
                            relLink.ArrowOrg = Arrow.None;
                            relLink.ArrowDst = new Arrow(ArrowStyle.SolidTriangle, ArrowSize.Small, ArrowAngle.Deg10, true);
                            relLink.Text = this.m_pChartControl.Chart.GetLinkTextFromCardinality(this, this.m_cardinalityFrom, this.m_roleDescriptionFrom);
                            // CollectionMandatory on the From side puts a medium RightArrowHead at
                            // the origin, so the link gets marks at both ends.
                            if (this.m_cardinalityFrom == Cardinality.CollectionMandatory)
                            {
                                relLink.ArrowOrg = new Arrow(ArrowStyle.RightArrowHead, ArrowSize.Medium, ArrowAngle.Deg5, false);
                            }
                        }
                        else
                        {
                            relLink.ArrowOrg = Arrow.None;
                            relLink.ArrowDst = new Arrow(ArrowStyle.SolidTriangle, ArrowSize.Small, ArrowAngle.Deg10, true);
                            relLink.Text = this.m_pChartControl.Chart.GetLinkTextFromCardinality(this, this.m_cardinalityTo, this.m_roleDescriptionTo);
                            // On the To side the RightArrowHead replaces the destination triangle
                            // instead. Example: CardinalityTo = CollectionMandatory leaves
                            // ArrowOrg at None and sets ArrowDst to a medium RightArrowHead.
                            if (this.m_cardinalityTo == Cardinality.CollectionMandatory)
                            {
                                relLink.ArrowDst = new Arrow(ArrowStyle.RightArrowHead, ArrowSize.Medium, ArrowAngle.Deg5, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies only the parts that refreshItem names: Texts sets only the text; Properties sets
        /// text, tooltip and link styling; Images sets only the image; Colors sets only the fill
        /// colour. All does everything, and Offline does everything except colours. Example: a
        /// Description change (Properties) leaves the image and fill colour untouched.
        /// </summary>
        internal void RefreshAppearance(ChartUtils.RefreshItem refreshItem)
        {
            if (refreshItem == ChartUtils.RefreshItem.Texts || refreshItem == ChartUtils.RefreshItem.Properties ||
                refreshItem == ChartUtils.RefreshItem.Offline || refreshItem == ChartUtils.RefreshItem.All)
            {
                // The Name text style shows the technical name, every other style the display name.
                this.Text = this.m_pChartControl.Chart.TextStyle == ChartUtils.NameTextStyle.Name
                                ? this.m_name
                                : this.m_displayName;
            }
            if (refreshItem == ChartUtils.RefreshItem.Properties || refreshItem == ChartUtils.RefreshItem.Offline || refreshItem == ChartUtils.RefreshItem.All)
                this.Tooltip = this.m_description;
            if (refreshItem == ChartUtils.RefreshItem.Images || refreshItem == ChartUtils.RefreshItem.Offline || refreshItem == ChartUtils.RefreshItem.All)
            {
                // With images switched off, the displayed image is cleared but the cached index is
                // kept, so it can be reused when images are switched back on.
                if (this.m_pChartControl.Chart.ShowImages)
                {
                    // A cached index is reused without a lookup.
                    if (this.m_hiddenImageIndex > -1)
                    {
                        this.ImageIndex = this.m_hiddenImageIndex;
                    }
                    else if (refreshItem != ChartUtils.RefreshItem.Offline)
                    {
                        // An Offline refresh never looks the image up, so a node read with index
                        // -1 keeps its current ImageIndex until a later Images or All refresh. Any
                        // other refresh resolves the key and caches the result.
                        this.m_hiddenImageIndex = this.m_pChartControl.GetImageIndex(c_imageId);
                        this.ImageIndex = this.m_hiddenImageIndex;
                    }
                }
                else
                    this.ImageIndex = -1;
            }
            // Offline refreshes skip this block, so ReadData never sets the fill colour.
            if (refreshItem == ChartUtils.RefreshItem.Colors || refreshItem == ChartUtils.RefreshItem.All)
            {
                // a) UmlRelLink
                CUmlRelLink umlRelLink = m_pChartControl.Chart.GetUmlRelLinkByName(m_name);
                // A UML relationship link registered under this node's name takes precedence.
                // Otherwise the colour comes from the relationship type's package, and if that
                // package has no colour entry, FillColor is left as it was.
                if (umlRelLink != null)
                {
                    this.FillColor = umlRelLink.HiddenColor;
                }
                else
                {
                    string packageName = this.m_pChartControl.RelTypeGetPackageNameByName(this.m_name);
                    if (this.m_pChartControl.Chart.PackageColors.Contains(packageName))
                        this.FillColor = (Color)this.m_pChartControl.Chart.PackageColors[packageName];
                }
            }
            if (refreshItem == ChartUtils.RefreshItem.Properties || refreshItem == ChartUtils.RefreshItem.Offline || refreshItem == ChartUtils.RefreshItem.All)
            {
                // Runs last, so link labels use the current cardinality and role fields. Texts,
                // Images and Colors refreshes leave the links untouched.
                this.RefreshRelLinks();
            }
        }

        #endregion Appearance

        #region Datenhaltung

        #region Write

        public string WriteType
        {
            get { return "RelType"; }
        }

        /// <summary>
        /// Appends nine child elements, created from xeCustomData's owner document, in a fixed
        /// order; Id is not written. Cardinalities are stored as MapCardinality display values,
        /// which ReadData maps back. The flag is stored as bool.ToString text ("True"/"False"),
        /// which bool.Parse accepts.
        /// </summary>
        public void WriteData(XmlElement xeCustomData)
        {
            XmlElement xeName = xeCustomData.OwnerDocument.CreateElement("Name");
            XmlElement xeDisplayName = xeCustomData.OwnerDocument.CreateElement("DisplayName");
            XmlElement xeDescription = xeCustomData.OwnerDocument.CreateElement("Description");
            XmlElement xeCardinalityFrom = xeCustomData.OwnerDocument.CreateElement("CardinalityFrom");
            XmlElement xeCardinalityTo = xeCustomData.OwnerDocument.CreateElement("CardinalityTo");
            XmlElement xeRoleDescriptionFrom =xeCustomData.OwnerDocument.CreateElement("RoleDescriptionFrom");
            XmlElement xeRoleDescriptionTo = xeCustomData.OwnerDocument.CreateElement("RoleDescriptionTo");
            XmlElement xeHiddenImageIndex = xeCustomData.OwnerDocument.CreateElement("HiddenImageIndex");
            XmlElement xeIsExtended = xeCustomData.OwnerDocument.CreateElement("IsExtended");

            xeCustomData.AppendChild(xeName);
            xeCustomData.AppendChild(xeDisplayName);
            xeCustomData.AppendChild(xeDescription);
            xeCustomData.AppendChild(xeCardinalityFrom);
            xeCustomData.AppendChild(xeCardinalityTo);
            xeCustomData.AppendChild(xeRoleDescriptionFrom);
            xeCustomData.AppendChild(xeRoleDescriptionTo);
            xeCustomData.AppendChild(xeHiddenImageIndex);
            xeCustomData.AppendChild(xeIsExtended);

            xeName.InnerText = this.m_name;
            xeDisplayName.InnerText = this.m_displayName;
            xeDescription.InnerText = this.m_description;
            xeCardinalityFrom.InnerText = Utils.MapCardinality.GetDisplayValueFromCardinality(this.m_cardinalityFrom);
            xeCardinalityTo.InnerText = Utils.MapCardinality.GetDisplayValueFromCardinality(this.m_cardinalityTo);
            xeRoleDescriptionFrom.InnerText = this.m_roleDescriptionFrom;
            xeRoleDescriptionTo.InnerText = this.m_roleDescriptionTo;
            // Saving the cached index lets a reloaded node show its image under the Offline
            // refresh without a lookup.
            xeHiddenImageIndex.InnerText = this.m_hiddenImageIndex.ToString();
            xeIsExtended.InnerText = this.m_isExtended.ToString();
        }

        #endregion Write

        #region Read

        /// <summary>
        /// Reads the child elements by name, then copies fields according to the chart's Version
        /// string. A Version that matches no case copies nothing, so the node keeps its current
        /// values. Any case that uses an element throws a NullReferenceException if that element is
        /// missing, and unparsable number or flag text throws a FormatException.
        /// </summary>
        public void ReadData(XmlElement xeCustomData)
        {
            XmlElement xeName = (XmlElement)xeCustomData.SelectSingleNode("Name");
            XmlElement xeDisplayName = (XmlElement)xeCustomData.SelectSingleNode("DisplayName");
            XmlElement xeDescription = (XmlElement)xeCustomData.SelectSingleNode("Description");
            XmlElement xeCardinalityFrom = (XmlElement)xeCustomData.SelectSingleNode("CardinalityFrom");
            XmlElement xeCardinalityTo = (XmlElement)xeCustomData.SelectSingleNode("CardinalityTo");
            XmlElement xeRoleDescriptionFrom = (XmlElement)xeCustomData.SelectSingleNode("RoleDescriptionFrom");
            XmlElement xeRoleDescriptionTo = (XmlElement)xeCustomData.SelectSingleNode("RoleDescriptionTo");
            XmlElement xeHiddenImageIndex = (XmlElement)xeCustomData.SelectSingleNode("HiddenImageIndex");
            XmlElement xeIsExtended = (XmlElement)xeCustomData.SelectSingleNode("IsExtended");

            // Cases 2.3.6 to 2.3.3 read all nine fields. From 2.3.2 down, IsExtended is set to
            // true instead of being read. 2.3.0 also skips HiddenImageIndex, 2.2.0 reads only the
            // three texts, and 2.1.0 reads only the two names.
            switch (this.m_pChartControl.Chart.Version)
            {
                case "2.3.6":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = bool.Parse(xeIsExtended.InnerText);
                    break;
                case "2.3.5":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = bool.Parse(xeIsExtended.InnerText);
                    break;
                case "2.3.4":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = bool.Parse(xeIsExtended.InnerText);
                    break;
                case "2.3.3":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = bool.Parse(xeIsExtended.InnerText);
                    break;
                case "2.3.2":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = true;
                    break;
                case "2.3.1":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    this.m_hiddenImageIndex = int.Parse(xeHiddenImageIndex.InnerText);
                    this.m_isExtended = true;
                    break;
                case "2.3.0":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_cardinalityFrom = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    this.m_cardinalityTo = Utils.MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    this.m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    this.m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    // The image index is not read here. After the bare constructor it stays -1, so
                    // the Offline refresh shows no image until a later Images or All refresh.
                    this.m_isExtended = true;
                    break;
                // Cardinalities and role texts are not read here, so RefreshRelLinks labels the
                // links from whatever values the node already holds.
                case "2.2.0":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    this.m_description = xeDescription.InnerText;
                    this.m_isExtended = true;
                    break;
                case "2.1.0":
                    this.m_name = xeName.InnerText;
                    this.m_displayName = xeDisplayName.InnerText;
                    // The description is copied from the display name, so the tooltip shows the
                    // display name.
                    this.m_description = this.m_displayName;
                    this.m_isExtended = true;
                    break;
            }

            // The fields above are assigned directly, bypassing the property setters, so this
            // single refresh is what brings text, tooltip, cached image and link styling in line
            // with the values just read.
            this.RefreshAppearance(ChartUtils.RefreshItem.Offline);
        }

        #endregion Read

        #endregion Datenhaltung

        #region Menü

        /// <summary>
        /// Builds a new array of menu items on every call, with each click handler bound to this
        /// node instance. The labels come from CL10nHelper keys, except the last item, and the
        /// icons are resolved by CImageHelper keys.
        /// </summary>
        internal ToolStripItem[] GetToolStripMenuItems()
        {
            ToolStripMenuItem miShowObjTypesTo = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowObjTypesTo"));
            miShowObjTypesTo.ImageIndex = CImageHelper.GetIndex("System-ArrowRight");
            miShowObjTypesTo.Click += MenuShowObjTypesTo_Click;

            ToolStripMenuItem miShowObjTypesFrom = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowObjTypesFrom"));
            miShowObjTypesFrom.ImageIndex = CImageHelper.GetIndex("System-ArrowLeft");
            miShowObjTypesFrom.Click += MenuShowObjTypesFrom_Click;

            ToolStripSeparator tsMerker1 = new ToolStripSeparator();

            ToolStripMenuItem miAddAttributesDefinition =
                new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.AttributeDefinitionAdd"));
            miAddAttributesDefinition.ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
            miAddAttributesDefinition.Click += MenuAddAttributeDefinition_Click;

            ToolStripSeparator tsMerker2 = new ToolStripSeparator();
            ToolStripMenuItem miRemove = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Remove"));
            miRemove.ImageIndex = CImageHelper.GetIndex("System-Remove");
            miRemove.Click += MenuRemove_Click;

            ToolStripMenuItem miDelete = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete"));
            miDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
            miDelete.Click += MenuDelete_Click;

            ToolStripSeparator tsMerker3 = new ToolStripSeparator();
            // The only item whose label is a fixed string rather than a localised key.
            ToolStripMenuItem miShowBox = new ToolStripMenuItem("Show Association Class");
            miShowBox.ImageIndex = CImageHelper.GetIndex("System-ObjectType");
            miShowBox.Click += MenuShowBox_Click;

            return new ToolStripItem[] { miShowObjTypesTo, miShowObjTypesFrom, tsMerker1, 
                miAddAttributesDefinition, tsMerker2, miRemove, miDelete, tsMerker3, miShowBox };
        }

        /// <summary>
        /// Passes this node and Org2Dst to the control, which decides which object types to show.
        /// </summary>
        private void MenuShowObjTypesFrom_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionRelTypeShowObjTypes(this, Direction.Org2Dst);
        }

        /// <summary>
        /// Passes this node and Dst2Org to the same control method.
        /// </summary>
        private void MenuShowObjTypesTo_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionRelTypeShowObjTypes(this, Direction.Dst2Org);
        }

        private void MenuAddAttributeDefinition_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionCreateAttrDef(this);
        }

        private void MenuRemove_Click(object sender, EventArgs e)
        {
            // Acts on the chart's current selection, not explicitly on this node. Delete, by
            // contrast, passes this node to the control.
            m_pChartControl.Chart.RemoveSelected();
        }

        private void MenuDelete_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionDeleteRelType(this);
        }

        private void MenuShowBox_Click(object sender, EventArgs e)
        {
            // Like the other handlers, this keeps no state of its own and passes the node to the
            // control, which does the work.
            m_pChartControl.ShowRelTypeSecondaryNode(this);
        }

        #endregion Menü
        #endregion Methods
    }
}
