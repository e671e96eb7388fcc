/*
 * Keeps the model chart's display settings in static fields and moves them to and from an XML
 * settings element. WriteData turns each value into the text of a named child element, and
 * ReadData parses that text back into the same fields. Because the fields are static, every
 * instance shares one set of values. Other code in the assembly reads and changes them through the
 * internal static properties, and the next WriteData call saves whatever those properties last
 * set. The element names and text spellings used by WriteData must match the strings ReadData
 * switches on, or saved values are silently ignored when read back.
 */
using System.Xml;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    /// <summary>
    /// An instance holds no state of its own; it only provides the ICustomSettings entry points.
    /// Reading into one instance therefore changes the values seen through every other instance and
    /// through the static properties.
    /// </summary>
    public class ModelChartSettings :ICustomSettings 
    {
        /// <summary>
        /// Action mode of ModelChartControl
        /// </summary>
        private static ModelChartActionMode s_actionMode = ModelChartActionMode.Empty;
        /// <summary>
        /// Show's the grid at the model chart
        /// </summary>
        private static bool s_showGrid = false;
        /// <summary>
        /// Mode of ModelChartControl
        /// </summary>
        private static ModelChartMode s_mode = ModelChartMode.Uml;
        /// <summary>
        /// Text style of ModelChartControl
        /// </summary>
        private static NameTextStyle s_textStyle = NameTextStyle.DisplayName;
        /// <summary>
        /// Show images at Modelchart
        /// </summary>
        private static bool s_showImages = false;
        /// <summary>
        /// Show Attribute's definitions/names
        /// </summary>
        private static bool s_showAttributeDefinitions = false;
        /// <summary>
        /// Layout mode
        /// </summary>
        private static ChartLayoutMode s_layoutMode = ChartLayoutMode.Hierarchic;

        /// <summary>
        /// Gets a string containing the type name of this custom settings impl.
        /// This is the name of the class without the 'Settings' suffix, e.g. for
        /// the 'EditorSettings' class, the TypeId is 'Editor'.
        /// </summary>
        public string TypeId
        {
            get
            {
                // GetType() returns the runtime type, so a derived class would get its own TypeId
                // rather than this one.
                string result = GetType().Name;
                // Example: "ModelChartSettings" ends with "Settings", and removing from the last
                // occurrence to the end leaves "ModelChart". A name without the suffix is returned
                // unchanged.
                if (result.EndsWith("Settings"))
                    result = result.Remove(result.LastIndexOf("Settings"));
                return result;
            }
        }

        /// <summary>
        /// Writes the custom settings data to the given XML element. The prototype
        /// custom settings implementations could be used as a blueprint.
        /// </summary>
        /// <param name="pXmlCustomSettings">the XmlElement in which the custom
        /// settings will be written</param>
        /// <returns>true if the settings were written successful</returns>
        public bool WriteData(XmlElement pXmlCustomSettings)
        {
            //Attribute I - ActionMode
            XmlElement xmlActionModeSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("ActionMode");
            // SelectSingleNode with a bare name matches only direct child elements of that name,
            // and only the first match is used. Reusing an existing child lets repeated writes
            // update the same element in place instead of appending duplicates.
            if (xmlActionModeSettings == null)
            {
                // The new element is created through the owner document so it can be appended to
                // this element.
                xmlActionModeSettings = pXmlCustomSettings.OwnerDocument.CreateElement("ActionMode");
                pXmlCustomSettings.AppendChild(xmlActionModeSettings);
            }
            // The stored strings differ from the enum member names; for example, Empty is saved as
            // "Selection". ReadData maps these same strings back. A value not listed here leaves
            // the element's existing text unchanged.
            switch (s_actionMode)
            {
                case ModelChartActionMode.Empty:
                    xmlActionModeSettings.InnerText = "Selection";
                    break;
                case ModelChartActionMode.ObjType:
                    xmlActionModeSettings.InnerText = "ObjectTypeCreation";
                    break;
                case ModelChartActionMode.RelType:
                    xmlActionModeSettings.InnerText = "RelationshipTypeCreation";
                    break;
                case ModelChartActionMode.Inherit:
                    xmlActionModeSettings.InnerText = "InheritanceCreation";
                    break;
            }
            //Attribute II - ShowGrid
            XmlElement xmlShowGridSetting = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (xmlShowGridSetting == null)
            {
                xmlShowGridSetting = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(xmlShowGridSetting);
            }
            // bool.ToString writes "True" or "False", which bool.Parse in ReadData accepts.
            xmlShowGridSetting.InnerText = s_showGrid.ToString();
            //Attribute III - Mode
            XmlElement xmlModeSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("Mode");
            if (xmlModeSettings == null)
            {
                xmlModeSettings = pXmlCustomSettings.OwnerDocument.CreateElement("Mode");
                pXmlCustomSettings.AppendChild(xmlModeSettings);
            }
            // Unlike the other enums, Mode is stored by its enum name. ReadData recognises only
            // "Uml" and "IceNet", so any other member name written here is not restored on read.
            xmlModeSettings.InnerText = s_mode.ToString();
            //Attribute IV - TextStyle
            XmlElement xmlTextStyleSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (xmlTextStyleSettings == null)
            {
                xmlTextStyleSettings = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(xmlTextStyleSettings);
            }
            // The text style strings match the enum member names, and ReadData switches on exactly
            // these three.
            switch (s_textStyle)
            {
                case NameTextStyle.Name:
                    xmlTextStyleSettings.InnerText = "Name";
                    break;
                case NameTextStyle.DisplayName:
                    xmlTextStyleSettings.InnerText = "DisplayName";
                    break;
                case NameTextStyle.Presentation:
                    xmlTextStyleSettings.InnerText = "Presentation";
                    break;
            }
            //Attribute V - Show images
            XmlElement xmlShowImages = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (xmlShowImages == null)
            {
                xmlShowImages = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(xmlShowImages);
            }
            xmlShowImages.InnerText = s_showImages.ToString();
            //Attribute VI - Show attribute definitions
            XmlElement xmlShowAttributeDefinitions = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowAttributeDefinitions");
            if (xmlShowAttributeDefinitions == null)
            {
                xmlShowAttributeDefinitions = pXmlCustomSettings.OwnerDocument.CreateElement("ShowAttributeDefinitions");
                pXmlCustomSettings.AppendChild(xmlShowAttributeDefinitions);
            }
            xmlShowAttributeDefinitions.InnerText = s_showAttributeDefinitions.ToString();
            //Attribute VII - Layout mode
            XmlElement xmlLayoutMode = (XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (xmlLayoutMode == null)
            {
                xmlLayoutMode = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(xmlLayoutMode);
            }
            // The four layout names written here are the four strings ReadData accepts.
            switch (s_layoutMode)
            {
                case ChartLayoutMode.Hierarchic: xmlLayoutMode.InnerText = "Hierarchic";
                    break;
                case ChartLayoutMode.Orthogonal: xmlLayoutMode.InnerText = "Orthogonal";
                    break;
                case ChartLayoutMode.Symmetric: xmlLayoutMode.InnerText = "Symmetric";
                    break;
                case ChartLayoutMode.Tree: xmlLayoutMode.InnerText = "Tree";
                    break;
            }

            // The result is true whenever the method returns; any failure from the XML calls
            // surfaces as an exception instead.
            return true;
        }

        /// <summary>
        /// Reads the custom settings data from the given XML element and assigns the read
        /// data to the custom settings implementation. The prototype custom settings
        /// implementations could be used as a blueprint.
        /// </summary>
        /// <param name="pXmlCustomSettings">the XmlElement to read the data from</param>
        /// <returns>true if the settings were read successful</returns>
        public bool ReadData(XmlElement pXmlCustomSettings)
        {
            //Attribute I - ActionMode
            XmlElement xmlActionModeSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("ActionMode");
            // Reading also creates any missing child element. After ReadData, the passed element
            // has all seven children, and those that were absent are left empty.
            if (xmlActionModeSettings == null)
            {
                xmlActionModeSettings = pXmlCustomSettings.OwnerDocument.CreateElement("ActionMode");
                pXmlCustomSettings.AppendChild(xmlActionModeSettings);
            }
            // Empty text leaves the current static value as it was, so a missing setting keeps its
            // default or the value from an earlier read. An unrecognised string also changes
            // nothing, because the switch has no default case.
            if (xmlActionModeSettings.InnerText != null && xmlActionModeSettings.InnerText != string.Empty)
            {
                switch (xmlActionModeSettings.InnerText)
                {
                    case "Selection":
                        s_actionMode = ModelChartActionMode.Empty;
                        break;
                    case "ObjectTypeCreation":
                        s_actionMode = ModelChartActionMode.ObjType;
                        break;
                    case "RelationshipTypeCreation":
                        s_actionMode = ModelChartActionMode.RelType;
                        break;
                    case "InheritanceCreation":
                        s_actionMode = ModelChartActionMode.Inherit;
                        break;
                }
            }
            //Attribute II - ShowGrid
            XmlElement xmlShowGridSetting = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (xmlShowGridSetting == null)
            {
                xmlShowGridSetting = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(xmlShowGridSetting);
            }
            if (xmlShowGridSetting.InnerText != null && xmlShowGridSetting.InnerText != string.Empty)
            {
                // bool.Parse throws on text other than true or false. The exception leaves
                // ReadData at this point, so settings handled above are already applied and the
                // ones below are not read.
                s_showGrid = bool.Parse(xmlShowGridSetting.InnerText);
            }
            //Attribute III - Mode
            XmlElement xmlModeSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("Mode");
            if (xmlModeSettings == null)
            {
                xmlModeSettings = pXmlCustomSettings.OwnerDocument.CreateElement("Mode");
                pXmlCustomSettings.AppendChild(xmlModeSettings);
            }
            if (xmlModeSettings.InnerText != null && xmlModeSettings.InnerText != string.Empty)
            {
                // Only the two spellings below are understood; for example, "uml" in lowercase is
                // ignored, because the switch compares strings case-sensitively.
                switch (xmlModeSettings.InnerText)
                {
                    case "Uml":
                        s_mode = ModelChartMode.Uml;
                        break;
                    case "IceNet":
                        s_mode = ModelChartMode.IceNet;
                        break;
                }
            }
            //Attribute IV - TextStyle
            XmlElement xmlTextStyleSettings = (XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (xmlTextStyleSettings == null)
            {
                xmlTextStyleSettings = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(xmlTextStyleSettings);
            }
            if (xmlTextStyleSettings.InnerText != null && xmlTextStyleSettings.InnerText != string.Empty)
            {
                switch (xmlTextStyleSettings.InnerText)
                {
                    case "Name":
                        s_textStyle = NameTextStyle.Name;
                        break;
                    case "DisplayName":
                        s_textStyle = NameTextStyle.DisplayName;
                        break;
                    case "Presentation":
                        s_textStyle = NameTextStyle.Presentation;
                        break;
                }
            }
            //Attribute V - Show images
            XmlElement xmlShowImages = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (xmlShowImages == null)
            {
                xmlShowImages = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(xmlShowImages);
            }
            if (xmlShowImages.InnerText != null && xmlShowImages.InnerText != string.Empty)
            {
                // The same parse rule applies here: invalid text throws, and ActionMode, ShowGrid,
                // Mode and TextStyle have already been updated by then.
                s_showImages = bool.Parse(xmlShowImages.InnerText);
            }
            //Attribute VI - Show attribute definitions
            XmlElement xmlShowAttributeDefinitions = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowAttributeDefinitions");
            if (xmlShowAttributeDefinitions == null)
            {
                xmlShowAttributeDefinitions = pXmlCustomSettings.OwnerDocument.CreateElement("ShowAttributeDefinitions");
                pXmlCustomSettings.AppendChild(xmlShowAttributeDefinitions);
            }
            if (xmlShowAttributeDefinitions.InnerText != null && xmlShowAttributeDefinitions.InnerText != string.Empty)
            {
                // The same applies here; a parse failure leaves LayoutMode unread.
                s_showAttributeDefinitions = bool.Parse(xmlShowAttributeDefinitions.InnerText);
            }
            //Attribute VII - Layout mode
            XmlElement xmlLayoutMode = (XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (xmlLayoutMode == null)
            {
                xmlLayoutMode = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(xmlLayoutMode);
            }
            if (xmlLayoutMode.InnerText != null && xmlLayoutMode.InnerText != string.Empty)
            {
                // The matching is case-sensitive and has no default, so an unknown layout name
                // keeps the previous layout mode.
                switch (xmlLayoutMode.InnerText)
                {
                    case "Hierarchic":
                        s_layoutMode = ChartLayoutMode.Hierarchic;
                        break;
                    case "Orthogonal":
                        s_layoutMode = ChartLayoutMode.Orthogonal;
                        break;
                    case "Symmetric":
                        s_layoutMode = ChartLayoutMode.Symmetric;
                        break;
                    case "Tree":
                        s_layoutMode = ChartLayoutMode.Tree;
                        break;
                }
            }

            // As in WriteData, true is returned whenever the method returns normally.
            return true;
        }

        /// <summary>
        /// Get/Set ModelChartActionMode
        /// </summary>
        internal static ModelChartActionMode ActionMode
        {
            // These static accessors share the fields that ReadData fills and WriteData saves. A
            // value set here is what the next WriteData call stores for every instance.
            get { return s_actionMode; }
            set { s_actionMode = value; }
        }
        /// <summary>
        /// Get/Set Show grid status
        /// </summary>
        internal static bool ShowGrid
        {
            get { return s_showGrid; }
            set { s_showGrid = value; }
        }
        /// <summary>
        /// Get/Set type of ModelChart
        /// </summary>
        internal static ModelChartMode Mode
        {
            get { return s_mode; }
            set { s_mode = value; }
        }
        /// <summary>
        /// Get/Set text style of ModelChart
        /// </summary>
        internal static NameTextStyle TextStyle
        {
            get { return s_textStyle; }
            set { s_textStyle = value; }
        }
        /// <summary>
        /// Get/Set show images
        /// </summary>
        internal static bool ShowImages
        {
            get { return s_showImages; }
            set { s_showImages = value; }
        }
        /// <summary>
        /// Get/Set show attribute definitions
        /// </summary>
        internal static bool ShowAttributeDefinitions
        {
            get { return s_showAttributeDefinitions; }
            set { s_showAttributeDefinitions = value; }
        }
        /// <summary>
        /// Get/Set ChartLayoutMode
        /// </summary>
        internal static ChartLayoutMode LayoutMode
        {
            // The class-qualified access reaches the same static field the other accessors use
            // without qualification.
            get { return ModelChartSettings.s_layoutMode; }
            set { ModelChartSettings.s_layoutMode = value; }
        }
    }
}
