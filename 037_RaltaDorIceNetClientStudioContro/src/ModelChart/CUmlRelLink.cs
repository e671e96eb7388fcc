/*
 * Represents a UML relationship as a link between two object-type nodes on the model chart and
 * keeps its name, display name, description, cardinalities and role descriptions alongside the
 * drawing. Each property setter stores a changed value and calls RefreshAppearance with a
 * category. That method turns the stored values into link text, end arrows, tooltip and, in
 * constrained consistency mode, the hidden color. WriteData and ReadData store the same fields as
 * child elements of a custom-data XML element, and ReadData's handling depends on the chart's
 * version string. The link also supplies its own context menu, and LinkOptimize drops intermediate
 * points that lie almost on a straight line.
 */
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    class CUmlRelLink : Link, ILink
    {
        private ModelChartControl m_pChartControl;
        private string             m_name;
        private string             m_id;
        private string             m_displayName;
        private string             m_description;
        private Cardinality        m_cardinalityFrom;
        private Cardinality        m_cardinalityTo;
        private string             m_roleDescriptionFrom;
        private string             m_roleDescriptionTo;

        /// <summary>
        /// Color kept for the link when its relationship node is hidden; it starts as the chart's
        /// default node fill color and is replaced from the relationship node or the package color
        /// table.
        /// </summary>
        private Color              m_sHiddenColor;

        /// <summary>
        /// Stores all descriptive values and then refreshes everything, so text, arrows, tooltip
        /// and, in constrained mode, the hidden color are set up before the link is used.
        /// </summary>
        public CUmlRelLink(ModelChartControl modelChartControl, string id, string name, string displayName, string description, Cardinality cardinalityFrom, Cardinality cardinalityTo, string roleDescriptionFrom, string roleDescriptionTo)
        {
            m_pChartControl = modelChartControl;

            m_name = name;
            m_id = id;
            m_displayName = displayName;
            m_description = description;
            m_cardinalityFrom = cardinalityFrom;
            m_cardinalityTo = cardinalityTo;
            m_roleDescriptionFrom = roleDescriptionFrom;
            m_roleDescriptionTo = roleDescriptionTo;

            StandardAppearance();
            RefreshAppearance(RefreshItem.All);
        }

        /// <summary>
        /// Sets only the owner-draw flag and the default hidden color; the text fields stay null
        /// and the cardinalities keep their enum default until ReadData or the setters fill them,
        /// and no refresh runs here.
        /// </summary>
        internal CUmlRelLink(ModelChartControl modelChartControl)
        {
            m_pChartControl = modelChartControl;

            StandardAppearance();
        }

        /// <summary>
        /// gets the object type the roles connected to this link comes from
        /// </summary>
        internal CObjTypeNode ObjectTypeFrom
        {
            // A hard cast, so an origin that is not a CObjTypeNode throws InvalidCastException,
            // while a null origin returns null.
            get { return (CObjTypeNode)Org; }
        }

        /// <summary>
        /// gets the object type the roles connected to this link goes to
        /// </summary>
        internal CObjTypeNode ObjectTypeTo
        {
            get  { return (CObjTypeNode)Dst; }
        }

        /// <summary>
        /// Applies only to a self-link (origin equals destination) with more than four points; each
        /// pass removes the point at index 1, at most twice, so six points become four and five
        /// points become four.
        /// </summary>
        internal void RemoveGenericElements()
        {
            // Auto-Association exists with nested Generics -> remove the middle generic element.
            // Do this twice if we are too deeply nested.
            if (Org == Dst && Points.Count > 4)
            {
                Points.Remove(1);

                if (Points.Count > 4)
                {
                    Points.Remove(1);
                }
            }
        }

        /// <summary>
        /// Runs LinkOptimize on this link's points.
        /// </summary>
        internal void Optimize()
        {
            LinkOptimize();
        }

        /// <summary>
        /// Like the other text setters, this refreshes only when the value actually changes, so
        /// assigning the same string triggers no redraw work.
        /// </summary>
        internal string Name
        {
            get { return m_name; }
            set
            {
                if (m_name != value)
                {
                    m_name = value;
                    RefreshAppearance(RefreshItem.Texts);
                }
            }
        }

        internal string Id
        {
            get { return m_id; }
            set
            {
                if (m_id != value)
                {
                    m_id = value;
                    RefreshAppearance(RefreshItem.Texts);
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
                    RefreshAppearance(RefreshItem.Texts);
                }
            }
        }

        /// <summary>
        /// Description, cardinalities and role descriptions request a Properties refresh, which
        /// rebuilds text, arrows and tooltip but not the color.
        /// </summary>
        internal string Description
        {
            get { return m_description; }
            set
            {
                if (m_description != value)
                {
                    m_description = value;
                    RefreshAppearance(RefreshItem.Properties);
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
                    RefreshAppearance(RefreshItem.Properties);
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
                    RefreshAppearance(RefreshItem.Properties);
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
                    RefreshAppearance(RefreshItem.Properties);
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
                    RefreshAppearance(RefreshItem.Properties);
                }
            }
        }

        /// <summary>
        /// Setting this color does not call RefreshAppearance; the new value only shows up in later
        /// drawing or in WriteData output.
        /// </summary>
        internal Color HiddenColor
        {
            get { return m_sHiddenColor; }
            set
            {
                if (m_sHiddenColor != value)
                {
                    m_sHiddenColor = value;
                }
            }
        }

        private void StandardAppearance()
        {
            // The link is drawn by its owner
            OwnerDraw = true;

            // Default hidden color, taken from the chart's default node properties at construction
            // time.
            m_sHiddenColor = m_pChartControl.Chart.DefNodeProp.FillColor;
        }

        /// <summary>
        /// Each category is tested with ==, not as a bit flag, so only the exact values listed in
        /// each condition trigger that part of the refresh.
        /// </summary>
        internal void RefreshAppearance(RefreshItem refreshItem)
        {
            if (refreshItem == 0 || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All)
            {
                // TextStyle 0 shows the internal name; any other style shows the display name.
                Text = m_pChartControl.Chart.TextStyle == 0 ? m_name : m_displayName;
            }
            if (refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All)
            {
                // A OneOrMany cardinality puts the same arrow on either end; the other case
                // differs by end, with no arrow at the origin and a different arrow at the
                // destination.
                if (m_cardinalityFrom == Cardinality.OneOrMany)
                {
                    ArrowOrg = new Arrow((ArrowStyle)5, (ArrowSize)2, (ArrowAngle)1, false);
                }
                else
                {
                    ArrowOrg = Arrow.None;
                }

                if (m_cardinalityTo == Cardinality.OneOrMany)
                {
                    ArrowDst = new Arrow((ArrowStyle)5, (ArrowSize)2, (ArrowAngle)1, false);
                }
                else
                {
                    ArrowDst = new Arrow((ArrowStyle)2, (ArrowSize)1, 0, true);
                }

                Tooltip = m_description;
            }

            // The color is refreshed only in constrained mode and only for Colors or All, so
            // Offline and Properties refreshes leave a color read from XML untouched.
            if (m_pChartControl.Chart.ConsistencyMode == ModelChartConsistencyMode.Constrained)
            {
                if (refreshItem == RefreshItem.Colors || refreshItem == RefreshItem.All)
                {
                    // A visible relationship node supplies its own fill color as the hidden color.
                    if (m_pChartControl.Chart.RelTypes.Contains(m_name))
                    {
                        CRelTypeNode pRelTypeNode = (CRelTypeNode)m_pChartControl.Chart.RelTypes[m_name];
                        m_sHiddenColor = pRelTypeNode.FillColor;
                    }
                    else
                    {
                        // node is hidden so look at the package colors dictionary
                        string packageName = m_pChartControl.RelTypeGetPackageNameByName(m_name);
                        // If the package has no entry in the color table, the previous hidden
                        // color is kept.
                        if (m_pChartControl.Chart.PackageColors.Contains(packageName))
                            m_sHiddenColor = (Color)m_pChartControl.Chart.PackageColors[packageName];
                    }
                }
            }
        }

        #region ILink Member

        public string WriteType
        {
            get { return "UmlRelType"; }
        }

        /// <summary>
        /// Writes seven fixed child elements in order; cardinalities are stored as display values
        /// so ReadData can map them back through MapCardinality.
        /// </summary>
        public void WriteData(XmlElement xeCustomData)
        {
            XmlElement xeName          = xeCustomData.OwnerDocument.CreateElement("Name");
            XmlElement xeDisplayName   = xeCustomData.OwnerDocument.CreateElement("DisplayName");
            XmlElement xeDescription   = xeCustomData.OwnerDocument.CreateElement("Description");
            XmlElement xeCardinalityFrom = xeCustomData.OwnerDocument.CreateElement("CardinalityFrom");
            XmlElement xeCardinalityTo = xeCustomData.OwnerDocument.CreateElement("CardinalityTo");
            XmlElement xeRoleDescriptionFrom = xeCustomData.OwnerDocument.CreateElement("RoleDescriptionFrom");
            XmlElement xeRoleDescriptionTo = xeCustomData.OwnerDocument.CreateElement("RoleDescriptionTo");

            xeCustomData.AppendChild(xeName);
            xeCustomData.AppendChild(xeDisplayName);
            xeCustomData.AppendChild(xeDescription);
            xeCustomData.AppendChild(xeCardinalityFrom);
            xeCustomData.AppendChild(xeCardinalityTo);
            xeCustomData.AppendChild(xeRoleDescriptionFrom);
            xeCustomData.AppendChild(xeRoleDescriptionTo);

            xeName.InnerText = m_name;
            xeDisplayName.InnerText = m_displayName;
            xeDescription.InnerText = m_description;
            xeCardinalityFrom.InnerText = MapCardinality.GetDisplayValueFromCardinality(m_cardinalityFrom);
            xeCardinalityTo.InnerText = MapCardinality.GetDisplayValueFromCardinality(m_cardinalityTo);
            xeRoleDescriptionFrom.InnerText = m_roleDescriptionFrom;
            xeRoleDescriptionTo.InnerText = m_roleDescriptionTo;

            // The HiddenColor element is added only when WriteColorToXml yields a non-null string,
            // so it may be absent from the output.
            string sColor;
            m_pChartControl.Chart.WriteColorToXml(m_sHiddenColor, out sColor);
            if (sColor != null)
            {
                XmlElement xeHiddenColor = xeCustomData.OwnerDocument.CreateElement("HiddenColor");
                xeCustomData.AppendChild(xeHiddenColor);

                xeHiddenColor.InnerText = sColor;
            }
        }

        /// <summary>
        /// Looks up each value as a direct child element by name; a missing element gives null, and
        /// reading its InnerText then throws NullReferenceException.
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
            XmlElement xeHiddenColor = (XmlElement)xeCustomData.SelectSingleNode("HiddenColor");

            // The chart's version string chooses which elements are read; for a version not listed
            // here no field is assigned, but the Offline refresh below still runs on the current
            // values.
            switch (m_pChartControl.Chart.Version)
            {
                case "2.3.6":
                case "2.3.5":
                case "2.3.4":
                case "2.3.3":
                case "2.3.2":
                case "2.3.1":
                case "2.3.0":

                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    m_cardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    m_cardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;
                    // The 2.3.x versions also read HiddenColor, so that element must be present
                    // for them.
                    m_pChartControl.Chart.ReadColorFromXml(xeHiddenColor.InnerText, out m_sHiddenColor);

                    break;

                // Version 2.2.0 reads no HiddenColor, so the link keeps the default color set by
                // StandardAppearance.
                case "2.2.0":

                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    m_cardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityFrom.InnerText);
                    m_cardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(xeCardinalityTo.InnerText);
                    m_roleDescriptionFrom = xeRoleDescriptionFrom.InnerText;
                    m_roleDescriptionTo = xeRoleDescriptionTo.InnerText;

                    break;
            }

            // Offline rebuilds text, arrows and tooltip from the loaded values but leaves the
            // hidden color just read untouched.
            RefreshAppearance(RefreshItem.Offline);
        }

        /// <summary>
        /// Builds eight fresh items each call, with separators at indices 1, 4 and 6; each handler
        /// is bound to this link instance.
        /// </summary>
        internal ToolStripItem[] GetToolStripMenuItems()
        {
            ToolStripItem[] tsItems = new ToolStripItem[8];

            // Menu item AddAttributeDefinition
            tsItems[0] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.AttributeDefinitionAdd"));
            tsItems[0].ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
            tsItems[0].Click += MenuAddAttributeDefinition_Click;

            // Menu item separator
            tsItems[1] = new ToolStripSeparator();

            // Menu item Remove
            tsItems[2] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Remove"));
            tsItems[2].ImageIndex = CImageHelper.GetIndex("System-Remove");
            tsItems[2].Click += MenuRemove_Click;
            // Menu item Delete
            tsItems[3] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete"));
            tsItems[3].ImageIndex = CImageHelper.GetIndex("System-Delete");
            tsItems[3].Click += MenuDelete_Click;

            // Menu item separator
            tsItems[4] = new ToolStripSeparator();

            // Menu item Linearize
            tsItems[5] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Linearize"));
            tsItems[5].ImageIndex = CImageHelper.GetIndex("Chart-Linearize");
            tsItems[5].Click += MenuLinearize_Click;

            // Menu item separator
            tsItems[6] = new ToolStripSeparator();

            // Menu item Show Association Class
            tsItems[7] = new ToolStripMenuItem("Show Association Class");
            tsItems[7].ImageIndex = CImageHelper.GetIndex("System-ObjectType");
            tsItems[7].Click += MenuShowBox_Click;

            return tsItems;
        }

        private void MenuAddAttributeDefinition_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionCreateAttrDef(this);
        }

        private void MenuRemove_Click(object sender, EventArgs e)
        {
            // Removes the chart's current selection, which is not necessarily this link alone.
            m_pChartControl.Chart.RemoveSelected();
        }

        private void MenuDelete_Click(object sender, EventArgs e)
        {
            m_pChartControl.UserActionDeleteRole(this);
        }

        private void MenuLinearize_Click(object sender, EventArgs e)
        {
            // Clearing all points drops every intermediate bend.
            Points.Clear();
        }

        private void MenuShowBox_Click(object sender, EventArgs e)
        {
            m_pChartControl.ShowRelTypeSecondaryNode(this);
        }

        #endregion ILink Member

        #region Private Methods

        /// <summary>
        /// Walks the points from last to first, computing the slope from each point to the one
        /// after it (the previous source), and removes the middle point whenever two consecutive
        /// slopes differ by a small angle. Example: points (0,0),(10,1),(20,2) give slope 0.1
        /// twice; the angle is atan(0)=0, so (10,1) is removed.
        /// </summary>
        private void LinkOptimize()
        {
            m_pChartControl.Chart.ChartUpdate = true;
            // The last point is the first source; Points must hold at least one point here.
            PointF ptSource = Points[Points.Count - 1];
            double dfLastAlpha = 0;
            bool bNotFirst = false;
            // Removal happens at i+1, above the current index, so the downward walk never skips or
            // revisits an index.
            for (int i = Points.Count - 2; i >= 0; i--)
            {
                double ptX = Points[i].X - ptSource.X;
                double ptY = Points[i].Y - ptSource.Y;
                double dfAlpha;
                if (ptX != 0)
                {
                    dfAlpha = ptY / ptX;
                }
                else if (ptY != 0)
                {
                    // A vertical step gives ptY/|ptY| of plus or minus one, so the slope becomes
                    // plus or minus 9999999999 with the direction's sign.
                    dfAlpha = (ptY / Math.Abs(ptY)) * 9999999999;
                }
                else
                {
                    //mid and source are the same
                    dfAlpha = dfLastAlpha;
                }

                if (bNotFirst)
                {
                    // atan((a-b)/(1+ab)) is the angle between lines of slopes a and b, in radians;
                    // when 1+ab is zero the division gives infinity, the atan is pi/2, and the
                    // point stays.
                    if (Math.Abs(Math.Atan((dfAlpha - dfLastAlpha) / (1 + dfAlpha * dfLastAlpha))) <= 0.05353778)
                    {
                        Points.Remove(i + 1);
                    }
                }
                else
                {
                    bNotFirst = true;
                }

                // The current point becomes the next source even after its neighbor was removed,
                // so the next slope is measured from this point.
                ptSource = Points[i];
                dfLastAlpha = dfAlpha;
            }
            m_pChartControl.Chart.ChartUpdate = false;
        }

        #endregion Private Methods
    }
}
