using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

// The settings of the organization chart, kept like those of the package chart (PackageChartSettings.cs).

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    /// <summary>
    /// Defines package chart specific settings
    /// </summary>
    public class OrganizationChartSettings : RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings.ICustomSettings
    {
        #region properties

        public string TypeId
        {
            get
            {
                // The key is the runtime class name, so a subclass gets its own key. Example:
                // "OrganizationChartSettings" becomes "OrganizationChart"; a name without the suffix is used
                // whole.
                string id = GetType().Name;
                if (id.EndsWith("Settings"))
                {
                    // LastIndexOf cuts at the final "Settings", so only the trailing suffix is
                    // removed even if the word also appears earlier in the name.
                    return id.Remove(id.LastIndexOf("Settings"));
                }
                else
                {
                    return id;
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Writes the four static settings as child elements. Existing elements are reused rather
        /// than duplicated, so writing repeatedly into the same element keeps one entry per
        /// setting.
        /// </summary>
        public bool WriteData(System.Xml.XmlElement pXmlCustomSettings)
        {
            System.Xml.XmlElement elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(elem);
            }
            elem.InnerText = OrganizationChartSettings.ShowGrid.ToString();

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(elem);
            }
            // A TextStyle value outside these three cases leaves the element's previous text
            // unchanged.
            switch (OrganizationChartSettings.TextStyle)
            {
                case NameTextStyle.Name: elem.InnerText = "Name"; break;
                case NameTextStyle.DisplayName: elem.InnerText = "DisplayName"; break;
                case NameTextStyle.Presentation: elem.InnerText = "Presentation"; break;
            }

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(elem);
            }
            elem.InnerText = OrganizationChartSettings.ShowImages.ToString();

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(elem);
            }
            // A layout mode outside these four cases leaves the element's previous text unchanged.
            switch (OrganizationChartSettings.LayoutMode)
            {
                case ChartLayoutMode.Hierarchic: elem.InnerText = "Hierarchic"; break;
                case ChartLayoutMode.Orthogonal: elem.InnerText = "Orthogonal"; break;
                case ChartLayoutMode.Symmetric: elem.InnerText = "Symmetric"; break;
                case ChartLayoutMode.Tree: elem.InnerText = "Tree"; break;
            }

            return true;
        }

        /// <summary>
        /// Reads into the static settings. A missing element is created empty and appended, so
        /// reading also changes the passed XML. Empty or unknown values keep the current setting.
        /// </summary>
        public bool ReadData(System.Xml.XmlElement pXmlCustomSettings)
        {
            System.Xml.XmlElement elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(elem);
            }

            if (elem.InnerText != null && elem.InnerText != string.Empty)
            {
                // Boolean.Parse accepts only "True" or "False" in any case, with surrounding
                // whitespace. Any other text throws, and the settings after this one are not read.
                OrganizationChartSettings.ShowGrid = Boolean.Parse(elem.InnerText);
            }

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(elem);
            }
            if (elem.InnerText != null && elem.InnerText != string.Empty)
            {
                // Matching is exact and case-sensitive, so "name" is ignored and the current style
                // stays.
                switch (elem.InnerText)
                {
                    case "Name":
                        OrganizationChartSettings.TextStyle = NameTextStyle.Name;
                        break;
                    case "DisplayName":
                        OrganizationChartSettings.TextStyle = NameTextStyle.DisplayName;
                        break;
                    case "Presentation":
                        OrganizationChartSettings.TextStyle = NameTextStyle.Presentation;
                        break;
                }
            }

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("ShowImages");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("ShowImages");
                pXmlCustomSettings.AppendChild(elem);
            }

            if (elem.InnerText != null && elem.InnerText != string.Empty)
            {
                // Any text other than "True" or "False" throws here, and the layout mode is then
                // not read.
                OrganizationChartSettings.ShowImages = Boolean.Parse(elem.InnerText);
            }

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(elem);
            }
            if (elem.InnerText != null && elem.InnerText != string.Empty)
            {
                switch (elem.InnerText)
                {
                    case "Hierarchic":
                        OrganizationChartSettings.LayoutMode = ChartLayoutMode.Hierarchic;
                        break;
                    case "Orthogonal":
                        OrganizationChartSettings.LayoutMode = ChartLayoutMode.Orthogonal;
                        break;
                    case "Symmetric":
                        OrganizationChartSettings.LayoutMode = ChartLayoutMode.Symmetric;
                        break;
                    case "Tree":
                        OrganizationChartSettings.LayoutMode = ChartLayoutMode.Tree;
                        break;
                }
            }

            return true;
        }

        #endregion

        #region variables

        /// <summary>
        /// These settings are static, so every package chart in the process shares them. The values
        /// here are the defaults until ReadData replaces them.
        /// </summary>
        private static bool s_showGrid = false;
        private static NameTextStyle s_textStyle = NameTextStyle.DisplayName;
        private static bool s_showImages = false;
        private static ChartLayoutMode s_layoutMode = ChartLayoutMode.Hierarchic;

        #endregion

        #region internal properties

        /// <summary>
        /// Gets or sets if grid is drawn.
        /// </summary>
        internal static bool ShowGrid
        {
            get
            {
                return s_showGrid;
            }
            set
            {
                s_showGrid = value;
            }
        }

        /// <summary>
        /// Gets or sets which name and which text is displayed in the model's boxes.
        /// </summary>
        internal static NameTextStyle TextStyle
        {
            get
            {
                return s_textStyle;
            }
            set
            {
                s_textStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets if images are displayed in the model's boxes.
        /// </summary>
        internal static bool ShowImages
        {
            get
            {
                return s_showImages;
            }
            set
            {
                s_showImages = value;
            }
        }

        /// <summary>
        /// Gets or sets the layout mode of the chart.
        /// </summary>
        /// <value>The layout mode of the chart.</value>
        internal static ChartLayoutMode LayoutMode
        {
            get { return s_layoutMode; }
            set { s_layoutMode = value; }
        }

        #endregion
    }
}
