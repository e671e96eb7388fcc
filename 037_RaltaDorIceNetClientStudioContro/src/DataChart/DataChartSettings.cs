/*
 * Keeps five chart display options in static fields, so every instance and the internal static
 * properties share one set of values. WriteData copies the current values into named child
 * elements of a given XML element, and ReadData loads them back from the same elements. Both
 * methods first create any child element that is missing, so after either call the element holds
 * all five children. Booleans are stored as their ToString text and enums as their member names,
 * which is exactly the text ReadData matches when loading.
 */
using System.Xml;
using RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    public class DataChartSettings : ICustomSettings
    {
        #region private data

        /// <summary>
        /// These are the defaults: grid off, display names, images off, advanced menu off and
        /// symmetric layout. They stay in effect until ReadData finds stored text or a property
        /// setter changes them, and any change is seen by all instances.
        /// </summary>
        private static bool s_showGrid = false;
        private static NameTextStyle s_textStyle = NameTextStyle.DisplayName;
        private static bool s_showImages = false;
        private static bool s_advancedMenu = false;
        private static ChartLayoutMode s_layoutMode = ChartLayoutMode.Symmetric;

        #endregion

        #region public functions

        #region ICustomSettings implementation

        //ICustomSettings Methoden
        //Name der Klasse ohne Namespace Settings
        public string TypeId
        {
            get
            {
                // GetType returns the runtime type, so a derived class gets its own name here. For
                // example, "DataChartSettings" ends with "Settings", and Remove at the last index
                // of "Settings" leaves "DataChart". A name without that suffix is returned
                // unchanged.
                string myName = this.GetType().Name;
                if (myName.EndsWith("Settings"))
                    return myName.Remove(myName.LastIndexOf("Settings"));
                return myName;
            }
        }

        /// <summary>
        /// Each value follows the same steps: find a direct child element by name, append a new
        /// empty one if there is none, then overwrite its text. Other children of the element are
        /// left alone, and the method returns true on every path that completes.
        /// </summary>
        public bool WriteData(XmlElement pXmlCustomSettings)
        {
            XmlElement xmlFilter;

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            // bool.ToString produces "True" or "False", and bool.Parse in ReadData accepts these
            // because it ignores case.
            xmlFilter.InnerText = s_showGrid.ToString();

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            // Only the three listed styles write text. Any other value leaves the element's text
            // as it was, which is empty for an element that was just created.
            switch (s_textStyle)
            {
                case NameTextStyle.Name:
                    xmlFilter.InnerText = "Name";
                    break;
                case NameTextStyle.DisplayName:
                    xmlFilter.InnerText = "DisplayName";
                    break;
                case NameTextStyle.Presentation:
                    xmlFilter.InnerText = "Presentation";
                    break;
            }

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            xmlFilter.InnerText = s_showImages.ToString();

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("AdvancedMenu");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("AdvancedMenu");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            xmlFilter.InnerText = s_advancedMenu.ToString();

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            // Works the same way as the text style switch: a layout mode outside the four cases
            // leaves the element's current text unchanged.
            switch (s_layoutMode)
            {
                case ChartLayoutMode.Hierarchic:
                    xmlFilter.InnerText = "Hierarchic";
                    break;
                case ChartLayoutMode.Orthogonal:
                    xmlFilter.InnerText = "Orthogonal";
                    break;
                case ChartLayoutMode.Symmetric:
                    xmlFilter.InnerText = "Symmetric";
                    break;
                case ChartLayoutMode.Tree:
                    xmlFilter.InnerText = "Tree";
                    break;
            }

            return (true);
        }

        /// <summary>
        /// Uses the same lookup as WriteData, so a missing element is added to the caller's XML
        /// even while reading. A value is only replaced when its element has non-empty text. A
        /// newly created element is empty, so the default or earlier value is kept.
        /// </summary>
        public bool ReadData(XmlElement pXmlCustomSettings)
        {
            XmlElement xmlFilter;

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            // bool.Parse throws FormatException for any text other than true or false, ignoring
            // case and surrounding whitespace. That exception leaves ReadData, and any settings
            // later in the method are not read.
            if (xmlFilter.InnerText != null && xmlFilter.InnerText != string.Empty)
                s_showGrid = bool.Parse(xmlFilter.InnerText);

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            if (xmlFilter.InnerText != null && xmlFilter.InnerText != string.Empty)
            {
                // The match is exact and case-sensitive. Text such as "name" or an unknown style
                // falls through and keeps the current s_textStyle.
                switch (xmlFilter.InnerText)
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

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            if (xmlFilter.InnerText != null && xmlFilter.InnerText != string.Empty)
                s_showImages = bool.Parse(xmlFilter.InnerText);

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("AdvancedMenu");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("AdvancedMenu");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            if (xmlFilter.InnerText != null && xmlFilter.InnerText != string.Empty)
                s_advancedMenu = bool.Parse(xmlFilter.InnerText);

            xmlFilter = (XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (xmlFilter == null)
            {
                //Falls der Knoten nicht vorhanden ist, einfach anlegen, damit Settings nicht komplett verworfen wird
                xmlFilter = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(xmlFilter);
            }
            if (xmlFilter.InnerText != null && xmlFilter.InnerText != string.Empty)
            {
                // Matches only the four exact names that WriteData produces. Any other text leaves
                // s_layoutMode unchanged and does not throw, unlike the boolean settings above.
                switch (xmlFilter.InnerText)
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

            return (true);
        }

        #endregion

        #endregion

        #region internal properties

        /// <summary>
        /// The internal static properties read and write the same fields that the XML methods use.
        /// A value set here is saved by the next WriteData call and replaced by the next ReadData
        /// call that finds non-empty text for it.
        /// </summary>
        internal static bool ShowGrid
        {
            get { return (s_showGrid); }
            set { s_showGrid = value; }
        }

        internal static NameTextStyle TextStyle
        {
            get { return (s_textStyle); }
            set { s_textStyle = value; }
        }

        internal static bool ShowImages
        {
            get { return (s_showImages); }
            set { s_showImages = value; }
        }

        internal static bool AdvancedMenu
        {
            get { return (s_advancedMenu); }
            set { s_advancedMenu = value; }
        }

        internal static ChartLayoutMode LayoutMode
        {
            get { return (s_layoutMode); }
            set { s_layoutMode = value; }
        }

        #endregion
    }
}
