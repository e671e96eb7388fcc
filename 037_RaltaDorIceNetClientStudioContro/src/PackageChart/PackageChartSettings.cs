/*
 * Keeps the package chart's display settings (grid, name text style, images, layout mode) in
 * static fields, saves them to and loads them from child elements of a settings XML element, and
 * supplies a toolbar toggle for the text style. The instance methods only read and write the
 * static values, so every instance and all other chart code see the same settings. WriteData and
 * ReadData both create any missing child element before using it, so after either call the element
 * has all four children. The toolbar mirrors the current text style in a check button and raises
 * an event when the user toggles it, but not while the style is being set from code.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    /// <summary>
    /// Defines package chart specific settings
    /// </summary>
    public class PackageChartSettings : RaltaDor.IceNet.Client.Studio.UI.Configuration.Settings.ICustomSettings
    {
        #region properties

        /// <summary>
        /// Derives the id from the runtime class name by cutting at the last "Settings": for
        /// "PackageChartSettings" this gives "PackageChart", while a class name without that suffix
        /// is returned unchanged.
        /// </summary>
        public string TypeId
        {
            get
            {
                string id = GetType().Name;
                if (id.EndsWith("Settings"))
                {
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
        /// Writes each setting as text into a child element named after it, reusing an existing
        /// child or appending a new one, so repeated writes overwrite rather than duplicate.
        /// Booleans are written by bool.ToString as True or False, which Boolean.Parse in ReadData
        /// accepts.
        /// </summary>
        public bool WriteData(System.Xml.XmlElement pXmlCustomSettings)
        {
            System.Xml.XmlElement elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("ShowGrid");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("ShowGrid");
                pXmlCustomSettings.AppendChild(elem);
            }
            elem.InnerText = PackageChartSettings.ShowGrid.ToString();

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(elem);
            }
            // Enum values are mapped to fixed strings; a value outside these three cases leaves
            // the element's text unchanged.
            switch (PackageChartSettings.TextStyle)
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
            elem.InnerText = PackageChartSettings.ShowImages.ToString();

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("LayoutMode");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("LayoutMode");
                pXmlCustomSettings.AppendChild(elem);
            }
            // The same string mapping for the layout mode; these strings must match the cases in
            // ReadData, or the stored value is ignored on reload.
            switch (PackageChartSettings.LayoutMode)
            {
                case ChartLayoutMode.Hierarchic: elem.InnerText = "Hierarchic"; break;
                case ChartLayoutMode.Orthogonal: elem.InnerText = "Orthogonal"; break;
                case ChartLayoutMode.Symmetric: elem.InnerText = "Symmetric"; break;
                case ChartLayoutMode.Tree: elem.InnerText = "Tree"; break;
            }

            return true;
        }

        /// <summary>
        /// Reads the four settings back into the static fields. A missing element is created empty,
        /// and an empty element keeps the current value, so the defaults hold for settings that
        /// were never saved. The passed element is modified when children are missing.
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
                // Boolean.Parse accepts True or False in any letter case and throws
                // FormatException on any other text, and that exception propagates out of
                // ReadData.
                PackageChartSettings.ShowGrid = Boolean.Parse(elem.InnerText);
            }

            elem = (System.Xml.XmlElement)pXmlCustomSettings.SelectSingleNode("TextStyle");
            if (elem == null)
            {
                elem = pXmlCustomSettings.OwnerDocument.CreateElement("TextStyle");
                pXmlCustomSettings.AppendChild(elem);
            }
            if (elem.InnerText != null && elem.InnerText != string.Empty)
            {
                // A string that matches no case leaves TextStyle as it was.
                switch (elem.InnerText)
                {
                    case "Name":
                        PackageChartSettings.TextStyle = NameTextStyle.Name;
                        break;
                    case "DisplayName":
                        PackageChartSettings.TextStyle = NameTextStyle.DisplayName;
                        break;
                    case "Presentation":
                        PackageChartSettings.TextStyle = NameTextStyle.Presentation;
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
                PackageChartSettings.ShowImages = Boolean.Parse(elem.InnerText);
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
                        PackageChartSettings.LayoutMode = ChartLayoutMode.Hierarchic;
                        break;
                    case "Orthogonal":
                        PackageChartSettings.LayoutMode = ChartLayoutMode.Orthogonal;
                        break;
                    case "Symmetric":
                        PackageChartSettings.LayoutMode = ChartLayoutMode.Symmetric;
                        break;
                    case "Tree":
                        PackageChartSettings.LayoutMode = ChartLayoutMode.Tree;
                        break;
                }
            }

            // Returns true on every path; bad values surface as exceptions, not as a false result.
            return true;
        }

        #endregion

        #region variables

        /// <summary>
        /// Static, so these four values apply to the whole process and every instance shares them.
        /// The defaults hold until ReadData or a setter changes them.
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

    /// <summary>
    /// Defines package chart specific toolbar
    /// </summary>
    internal class PackageChartToolBar : System.Windows.Forms.ToolStrip
    {
        #region variables

        private PackageChartControl m_pChartControl;
        private System.Windows.Forms.ToolStripButton m_pBcTextStyleSwitch;
        /// <summary>
        /// Set while SetTextStyle changes the button's check state, so the CheckedChanged handler
        /// does not report that change from code as a user selection.
        /// </summary>
        private bool m_updatingTextStyle = false;

        #endregion

        #region public events

        /// <summary>
        /// Text style selection changed event.
        /// </summary>
        internal event EventHandler TextStyleSelectionChanged;

        #endregion

        #region constructor

        /// <summary>
        /// Builds one check-on-click button and sets its state from the chart's current text style.
        /// The handler is attached before SetTextStyle runs, but the guard flag keeps this first
        /// sync from raising TextStyleSelectionChanged.
        /// </summary>
        internal PackageChartToolBar(PackageChartControl pChartControl)
            :
            base()
        {
            m_pChartControl = pChartControl;

            m_pBcTextStyleSwitch = new System.Windows.Forms.ToolStripButton(Resources.Images.Utils.CImageHelper.GetImage("Chart-SwitchNames"));
            m_pBcTextStyleSwitch.CheckOnClick = true;
            m_pBcTextStyleSwitch.CheckedChanged += new EventHandler(TextStyleSwitch_PushedChanged);
            m_pBcTextStyleSwitch.ToolTipText = Resources.Texts.CL10nHelper.L10n("ToolTip.SwitchNames");
            this.Items.Add(m_pBcTextStyleSwitch);

            SetTextStyle(m_pChartControl.Chart.TextStyle);
        }

        #endregion

        #region display name style

        private void TextStyleSwitch_PushedChanged(object sender, EventArgs e)
        {
            this.OnTextStyleSelectionChanged();
        }

        /// <summary>
        /// Raises the event only for user toggles and only when there is a subscriber; the event
        /// arguments carry no style value.
        /// </summary>
        private void OnTextStyleSelectionChanged()
        {
            if (!m_updatingTextStyle && TextStyleSelectionChanged != null)
            {
                TextStyleSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Checked stands for DisplayName. Name and Presentation both uncheck the button, so the
        /// toggle cannot tell those two apart.
        /// </summary>
        internal void SetTextStyle(NameTextStyle textStyle)
        {
            m_updatingTextStyle = true;
            if (textStyle == NameTextStyle.DisplayName)
            {
                m_pBcTextStyleSwitch.Checked = true;
            }
            else
            {
                m_pBcTextStyleSwitch.Checked = false;
            }
            m_updatingTextStyle = false;
        }
        #endregion
    }
}
