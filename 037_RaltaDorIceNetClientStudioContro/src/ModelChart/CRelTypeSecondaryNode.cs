/*
 * Represents a relationship type as a chart node. It keeps its name, display name, description and
 * three parallel attribute-definition lists, and it draws its caption, tooltip and fill color from
 * the owning chart control's settings. Both constructors apply the standard appearance first; the
 * full constructor then also refreshes everything. WriteData and ReadData turn that state into
 * custom XML and back, and ReadData picks its parsing by the chart's file version. The context
 * menu sends adding and removing to the chart control.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using System.Collections.Generic;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart {
    /// <summary>
    /// Secondary node for a relationship type.
    /// </summary>
    internal class CRelTypeSecondaryNode : Node, INode {
        /// <summary>
        /// Owning control; every appearance step reads its chart settings, so it must be set before
        /// StandardAppearance or RefreshAppearance runs.
        /// </summary>
        private ModelChartControl m_pChartControl;
        private string m_id;
        private string m_name;
        private string m_displayName;
        private string m_description;

        /// <summary>
        /// Parallel lists: index i in all three describes the same attribute definition, and the
        /// lookups in AttributeDefinitionWithType and WriteData rely on that alignment.
        /// </summary>
        private List<string> m_lAttributeDefinitionName = new List<string>();
        private List<string> m_lAttributeDefinitionDisplayName = new List<string>();
        /// <summary>
        /// May be shorter than the name list, or empty, when the constructor got mismatched storage
        /// types; AttributeDefinitionWithType and WriteData both handle that case.
        /// </summary>
        private List<AttrStorageType> m_lAttributeDefinitionStorageType = new List<AttrStorageType>();
        /// <summary>
        /// This variable stores that name type we are viewing.
        /// This is necessary on the PrimaryNode for Roletypes to get the complete list of names.
        /// </summary>
        private NameTextStyle previousNameTextStyle;

        //--------------------------------------------------//
        //                      PROPERTIES                  //
        //--------------------------------------------------//

        #region PROPERTIES

        public CRelTypeSecondaryNode(ModelChartControl modelChartControl, string id, string name, string displayName,
                                    string description, string[] aAttributeDefinitionName, string[] aAttributeDefinitionDisplayName, AttrStorageType[] aAttributeDefinitionStorageType) {
            m_pChartControl = modelChartControl;
            m_id = id;
            m_name = name;
            m_displayName = displayName;
            m_description = description;
            // Attribute definitions are taken only when names and display names are both present
            // and equally long; otherwise the lists stay empty, so mismatched input drops all
            // attributes.
            if ((aAttributeDefinitionName != null) && (aAttributeDefinitionDisplayName != null)
                && (aAttributeDefinitionName.Length == aAttributeDefinitionDisplayName.Length)) {

                m_lAttributeDefinitionName.AddRange(aAttributeDefinitionName);
                m_lAttributeDefinitionDisplayName.AddRange(
                    aAttributeDefinitionDisplayName);

                // Storage types are copied only if their count also matches; otherwise the storage
                // list stays empty and no type prefixes are shown.
                if ((aAttributeDefinitionStorageType != null)
                    && (aAttributeDefinitionName.Length == aAttributeDefinitionStorageType.Length)) {
                    m_lAttributeDefinitionStorageType.AddRange(aAttributeDefinitionStorageType);
                }
            }
            // Appearance must be set before RefreshAppearance, which relies on the chart's font
            // and text style being in place.
            StandardAppearance();

            //Show Node
            RefreshAppearance(RefreshItem.All);
        }

        /// <summary>
        /// Special constructor for Chart user interaction only!
        /// </summary>
        /// <param name="modelChartControl"></param>
        internal CRelTypeSecondaryNode(ModelChartControl modelChartControl) {
            // Leaves id, names and description null and skips the refresh; ReadData or the
            // property setters are expected to fill them in before the node shows any text.
            m_pChartControl = modelChartControl;
            StandardAppearance();
        }

        // ------------------------------------------------- //
        internal string Name { get { return m_name; } set { if (m_name != value) { m_name = value; RefreshAppearance(RefreshItem.Texts); } } }
        /// <summary>
        /// Each setter refreshes only when the value really changes, and only the parts of the node
        /// that depend on that value.
        /// </summary>
        internal string Id { get { return m_id; } set { if (m_id != value) { m_id = value; RefreshAppearance(RefreshItem.Texts); } } }
        internal string DisplayName { get { return m_displayName; } set { if (m_displayName != value) { m_displayName = value; RefreshAppearance(RefreshItem.Texts); } } }
        /// <summary>
        /// The description only feeds the tooltip, so a Properties refresh is enough.
        /// </summary>
        internal string Description { get { return m_description; } set { if (m_description != value) { m_description = value; RefreshAppearance(RefreshItem.Properties); } } }
        
        /// <summary>
        /// AttributeDefinitions of the RelationShipType.
        /// </summary>
        internal List<string> AttributeDefinitionNames { get { return m_lAttributeDefinitionName; } set { m_lAttributeDefinitionName = value; } }
        /// <summary>
        /// AttributeDefinition-displayNames of the RelationShipType.
        /// </summary>
        internal List<string> AttributeDefinitionDisplayNames { get { return m_lAttributeDefinitionDisplayName; } set { m_lAttributeDefinitionDisplayName = value; } }

        /// <summary>
        /// These list properties return the live lists, so changes a caller makes to them reach the
        /// node directly, and assigning a list triggers no refresh.
        /// </summary>
        internal List<AttrStorageType> AttributeDefinitionStorageType { get { return m_lAttributeDefinitionStorageType; } set { m_lAttributeDefinitionStorageType = value; } }

        /// <summary>
        /// Builds one caption per attribute definition, prefixed by its storage type and using
        /// either the technical or the display name. Example: names [a, b], display names [A, B],
        /// storage types [Bulk], Technical style gives "[B] a" and "[?] b"; a non-technical style
        /// gives "[B] A" and "[?] B".
        /// </summary>
        public string[] AttributeDefinitionWithType(NameTextStyle nameTextStyle) {
            string[] list = new string[AttributeDefinitionNames.Count];
            string[] tmpList = null;
            if (!previousNameTextStyle.Equals(nameTextStyle)) {
                tmpList = null;
            }
            tmpList = new string[AttributeDefinitionNames.Count];

            // list is used only to fix the loop count; the texts come straight from the member
            // lists.
            AttributeDefinitionNames.CopyTo(list);
            for (int i = 0; i < list.Length; i++) {
                // Records the style last asked for; with no attribute definitions the loop never
                // runs and the stored style stays as it was.
                previousNameTextStyle = nameTextStyle;
                string typeString = "";
                // An empty storage list means no type data at all, so no prefix is added; Singular
                // also gets no prefix.
                if (m_lAttributeDefinitionStorageType.Count > 0) {
                    // A storage list shorter than the name list marks the missing entries with
                    // "[?] " instead of indexing past its end.
                    if (m_lAttributeDefinitionStorageType.Count <= i) {
                        typeString = "[?] ";
                    }
                    else if (m_lAttributeDefinitionStorageType[i] == AttrStorageType.Bulk) {
                        typeString = "[B] ";
                    }
                    else if (m_lAttributeDefinitionStorageType[i] == AttrStorageType.Table) {
                        typeString = "[T] ";
                    }
                }


                if (nameTextStyle == NameTextStyle.Technical) {
                    tmpList[i] = typeString + m_lAttributeDefinitionName[i];
                }
                else {
                    // Assumes the display-name list is at least as long as the name list, which
                    // the constructor's length check keeps true.
                    tmpList[i] = typeString + m_lAttributeDefinitionDisplayName[i];
                }
            }



            return tmpList;
        }

        #endregion PROPERTIES

        //--------------------------------------------------//
        //                      STANDARD APPEARANCE         //
        //--------------------------------------------------//

        #region STANDARD APPEARANCE

        private void StandardAppearance() {
            // Size and font come from the chart's defaults, so all nodes of a chart match.
            base.Size = m_pChartControl.Chart.ObjBoxSize;                                                   //used Node size

            this.Font = m_pChartControl.Chart.DefNodeProp.Font;                                             //used font
            base.Shape.Style = Lassalle.Flow.ShapeStyle.Rectangle;                                          //intended Node shape
            base.ImagePosition = Lassalle.Flow.ImagePosition.AboveOnCenter;                                 //intended position of the images
            // Turns on owner drawing, so the node is rendered by the chart's own drawing code
            // rather than by the library's default look.
            base.OwnerDraw = true;
        }

        #endregion STANDARD APPEARANCE

        //--------------------------------------------------//
        //                      CHANGE APPEARANCE           //
        //--------------------------------------------------//

        #region CHANGE APPEARANCE

        /// <summary>
        /// Refresh appearance.
        /// </summary>
        internal void RefreshAppearance(RefreshItem refreshItem) {
            //set Text
            if (refreshItem == RefreshItem.Texts || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All) {

                // The caption follows the chart-wide text style, so switching that style needs a
                // Texts refresh on every node to update the captions.
                if (m_pChartControl.Chart.TextStyle == NameTextStyle.Technical) {
                    this.Text = m_name;
                }
                else {
                    this.Text = m_displayName;
                }
            }

            // Properties and Offline refresh the tooltip as well as the text; Texts alone leaves
            // the tooltip unchanged.
            if (refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline || refreshItem == RefreshItem.All) {
                Tooltip = m_description;
            }

            if (refreshItem == RefreshItem.Colors || refreshItem == RefreshItem.All) {
                // Package coloring applies only in Unconstrained mode; a package with no entry in
                // PackageColors keeps the current fill color.
                if (m_pChartControl.Chart.ConsistencyMode == ModelChartConsistencyMode.Unconstrained) {
                    string packageName = m_pChartControl.RelTypeGetPackageNameByName(m_name);
                    if (m_pChartControl.Chart.PackageColors.Contains(packageName)) {
                        FillColor = (Color)m_pChartControl.Chart.PackageColors[packageName];
                    }
                }
            }
        }
        #endregion CHANGE APPEARANCE

        //--------------------------------------------------//
        //                      WRITE DATA                  //
        //--------------------------------------------------//

        #region WRITE DATA

        public string WriteType {
            // Constant tag for this node kind; it does not depend on the node's state.
            get { return "RelTypeSecondary"; }
        }

        public void WriteData(XmlElement xeCustomData) {
            // All elements are created from the owner document of the given element so they can be
            // appended to it.
            XmlElement xeName = xeCustomData.OwnerDocument.CreateElement("Name");
            XmlElement xeDisplayName = xeCustomData.OwnerDocument.CreateElement("DisplayName");
            XmlElement xeDescription = xeCustomData.OwnerDocument.CreateElement("Description");
            XmlElement xeAttrDefs = xeCustomData.OwnerDocument.CreateElement("AttributeDefinitions");

            xeCustomData.AppendChild(xeName);
            xeCustomData.AppendChild(xeDisplayName);
            xeCustomData.AppendChild(xeDescription);
            xeCustomData.AppendChild(xeAttrDefs);

            xeName.InnerText = m_name;
            xeDisplayName.InnerText = m_displayName;
            xeDescription.InnerText = m_description;

            // When fewer storage types than display names exist, one Singular entry is appended
            // per display name; for an empty storage list this gives the same length as the other
            // lists, so the indexing below stays in range.
            if (m_lAttributeDefinitionStorageType.Count < m_lAttributeDefinitionDisplayName.Count) {
                for (int i = 0; i < m_lAttributeDefinitionDisplayName.Count; i++) {
                    m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                }
            }
            //write all AttributeDefinitions
            foreach (string attrDefName in m_lAttributeDefinitionName) {
                XmlElement xeAttrDef = xeCustomData.OwnerDocument.CreateElement("AttributeDefinition");
                xeAttrDefs.AppendChild(xeAttrDef);

                xeAttrDef.SetAttribute("name", attrDefName);
                // Looks up the index by name, so duplicate names all take the display name and
                // storage type of the first match.
                xeAttrDef.SetAttribute("displayName", m_lAttributeDefinitionDisplayName[m_lAttributeDefinitionName.IndexOf(attrDefName)]);
                // The enum name is written as text; ReadData for 2.3.6 compares it with "Bulk" and
                // "Table" and maps anything else to Singular.
                xeAttrDef.SetAttribute("storageType", m_lAttributeDefinitionStorageType[m_lAttributeDefinitionName.IndexOf(attrDefName)].ToString());
            }
        }
        #endregion WRITE DATA

        //--------------------------------------------------//
        //                      READ DATA                   //
        //--------------------------------------------------//

        #region READ DATA

        public void ReadData(XmlElement xeCustomData) {

            // old data model
            XmlElement xeName = (XmlElement)xeCustomData.SelectSingleNode("Name");
            // Elements are found by name, not by position, so their order in the XML does not
            // matter.
            XmlElement xeDisplayName = (XmlElement)xeCustomData.SelectSingleNode("DisplayName");
            XmlElement xeDescription = (XmlElement)xeCustomData.SelectSingleNode("Description");
            // v2.2
            XmlElement xeIsAbstract = (XmlElement)xeCustomData.SelectSingleNode("IsAbstract");
            // Looked up here, but none of the version branches below read it.
            XmlElement xeHiddenImageIndex = (XmlElement)xeCustomData.SelectSingleNode("HiddenImageIndex");
            // v2.3.1
            XmlElement xeAttrDefs = (XmlElement)xeCustomData.SelectSingleNode("AttributeDefinitions");

            // The chart's file version decides which elements are expected; a version not listed
            // changes no fields and still refreshes.
            string chartFileVersion = m_pChartControl.Chart.Version;
            switch (chartFileVersion) {
                case "2.3.6":
                    // For this version and the ones down to 2.2.0, Name, DisplayName and
                    // Description must exist; a missing one throws when InnerText is read.
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    // Attributes are appended, not replaced, so reading into a node that already
                    // has definitions adds to them.
                    foreach (XmlElement xeAttrDef in xeAttrDefs.SelectNodes("AttributeDefinition")) {
                        m_lAttributeDefinitionName.Add(xeAttrDef.GetAttribute("name"));
                        m_lAttributeDefinitionDisplayName.Add(xeAttrDef.GetAttribute("displayName"));
                        // GetAttribute returns an empty string for a missing attribute, so such an
                        // entry goes to the else branch and becomes Singular.
                        if (xeAttrDef.GetAttribute("storageType") != null) {
                            if (xeAttrDef.GetAttribute("storageType") == "Bulk") {
                                m_lAttributeDefinitionStorageType.Add(AttrStorageType.Bulk);
                            } else if (xeAttrDef.GetAttribute("storageType") == "Table") {
                                m_lAttributeDefinitionStorageType.Add(AttrStorageType.Table);
                            } else {
                                m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                            }
                        }
                    }
                    break;
                // Files of this version carry no storage type, so each definition gets Singular to
                // keep the three lists aligned.
                case "2.3.5":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;

                    foreach (XmlElement xeAttrDef in xeAttrDefs.SelectNodes("AttributeDefinition")) {
                        m_lAttributeDefinitionName.Add(xeAttrDef.GetAttribute("name"));
                        m_lAttributeDefinitionDisplayName.Add(xeAttrDef.GetAttribute("displayName"));
                        m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                    }

                    break;
                // Same layout as 2.3.5: names and display names only, with Singular added for
                // each.
                case "2.3.4":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;

                    foreach (XmlElement xeAttrDef in xeAttrDefs.SelectNodes("AttributeDefinition")) {
                        m_lAttributeDefinitionName.Add(xeAttrDef.GetAttribute("name"));
                        m_lAttributeDefinitionDisplayName.Add(xeAttrDef.GetAttribute("displayName"));
                        m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                    }

                    break;
                // Same attribute handling as the 2.3.4 case.
                case "2.3.3":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;

                    foreach (XmlElement xeAttrDef in xeAttrDefs.SelectNodes("AttributeDefinition")) {
                        m_lAttributeDefinitionName.Add(xeAttrDef.GetAttribute("name"));
                        m_lAttributeDefinitionDisplayName.Add(xeAttrDef.GetAttribute("displayName"));
                        m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                    }
                    break;
                // Same attribute handling as the 2.3.3 case.
                case "2.3.2":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;

                    foreach (XmlElement xeAttrDef in xeAttrDefs.SelectNodes("AttributeDefinition")) {
                        m_lAttributeDefinitionName.Add(xeAttrDef.GetAttribute("name"));
                        m_lAttributeDefinitionDisplayName.Add(xeAttrDef.GetAttribute("displayName"));
                        m_lAttributeDefinitionStorageType.Add(AttrStorageType.Singular);
                    }
                    break;
                // From this version down, no attribute definitions are read, so the lists keep
                // their current contents.
                case "2.3.1":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    break;
                case "2.3.0":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    break;
                case "2.2.0":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    m_description = xeDescription.InnerText;
                    break;
                // Here Description may be absent; the display name then also serves as the
                // description and so as the tooltip.
                case "2.1.0":
                    m_name = xeName.InnerText;
                    m_displayName = xeDisplayName.InnerText;
                    if (xeDescription != null) {
                        m_description = xeDescription.InnerText;
                    }
                    else {
                        m_description = m_displayName;
                    }
                    break;
            }

            // Offline updates caption and tooltip from the loaded values but leaves the fill color
            // as it was.
            RefreshAppearance(RefreshItem.Offline);
        }
        #endregion READ DATA

        //--------------------------------------------------//
        //                      CONTEXT MENU                //
        //--------------------------------------------------//

        #region CONTEXT MENU

        /// <summary>
        /// Gets context Menu for a node
        /// </summary>
        internal ToolStripItem[] GetToolStripMenuItems() {
            // Three entries: add attribute definition, a separator, then remove.
            ToolStripItem[] xToolStripMenu = new ToolStripItem[3];

            xToolStripMenu[0] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.AttributeDefinitionAdd"));
            xToolStripMenu[0].ImageIndex = CImageHelper.GetIndex("System-AttributeDefinition");
            // Each call builds new items with their own handlers, so the menu reflects this node
            // at call time.
            xToolStripMenu[0].Click += new System.EventHandler(MenuAddAttributeDefinition_Click);

            xToolStripMenu[1] = new ToolStripSeparator();

            xToolStripMenu[2] = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Remove"));
            xToolStripMenu[2].ImageIndex = CImageHelper.GetIndex("System-Remove");
            xToolStripMenu[2].Click += new System.EventHandler(MenuRemove_Click);

            return xToolStripMenu;
        }

        /// <summary>
        /// Invokes create AttributeDefinition.
        /// </summary>
        private void MenuAddAttributeDefinition_Click(object sender, System.EventArgs e) {
            // Passes this node so the control knows which relationship type gets the new attribute
            // definition.
            m_pChartControl.UserActionCreateAttrDef(this);
        }

        /// <summary>
        /// Remove secondary node.
        /// </summary>
        private void MenuRemove_Click(object sender, System.EventArgs e) {
            // Removal goes through the chart's current selection instead of naming this node
            // directly.
            m_pChartControl.Chart.RemoveSelected();
        }

        #endregion CONTEXT MENU
    }
}
