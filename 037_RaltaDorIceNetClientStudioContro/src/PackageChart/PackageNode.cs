/*
 * Represents one package as a chart node that holds a name, display name, description and cached
 * image index, and turns them into the node's visible text, tooltip and image. The full
 * constructor and each property setter call RefreshAppearance with a flag naming what changed.
 * That method reads the chart's text style and image setting to decide what to show. WriteData and
 * ReadData store the four values as child elements of a custom data element, and the context menu
 * offers two commands that ask the chart control to show dependencies by this package's name.
 */
using System;
using System.Collections.Generic;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using System.Drawing;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    public class PackageNode : Node, INode
    {
        #region variables

        private PackageChartControl m_pChartControl;
        private const string c_imageId = "System-Package";
        /// <summary>
        /// Default node size of 70 wide by 85 high, returned by DefaultSize and applied in
        /// StandardAppearance.
        /// </summary>
        private const float c_defaultWidth = 70.0f;
        private const float c_defaultHeight = 85.0f;

        private string m_name;
        private string m_displayName;
        private string m_description;
        /// <summary>
        /// -1 means no image index has been resolved yet; RefreshAppearance looks the index up and
        /// caches it here the first time the node is shown with images on.
        /// </summary>
        private int m_hiddenImageIndex = -1;

        #endregion

        #region constructors

        #region full

        /// <summary>
        /// Stores all values, then applies the standard look and a full refresh, so text, tooltip
        /// and image are all set when construction ends.
        /// </summary>
        public PackageNode(PackageChartControl pModelChartControl, string name, string displayName, string description, int hiddenImageIndex)
        {
            m_pChartControl = pModelChartControl;

            m_name = name;
            m_displayName = displayName;
            m_description = description;
            m_hiddenImageIndex = hiddenImageIndex;

            StandardAppearance();
            RefreshAppearance(RefreshItem.All);
        }

        #endregion

        #region in chart

        /// <summary>
        /// Applies only the standard look; the fields stay null and -1 until ReadData fills them
        /// and refreshes the appearance.
        /// </summary>
        public PackageNode(PackageChartControl pPackageChartControl)
        {
            m_pChartControl = pPackageChartControl;

            StandardAppearance();
        }

        #endregion

        #endregion

        #region properties

        internal string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // Refreshes only when the value actually changes.
                if (m_name != value)
                {
                    m_name = value;
                    RefreshAppearance(RefreshItem.Texts);
                }
            }
        }

        internal string DisplayName
        {
            get
            {
                return m_displayName;
            }
            set
            {
                if (m_displayName != value)
                {
                    m_displayName = value;
                    RefreshAppearance(RefreshItem.Texts);
                }
            }
        }

        internal string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                if (m_description != value)
                {
                    m_description = value;
                    // The Properties flag also reapplies the text along with the tooltip, but not
                    // the image.
                    RefreshAppearance(RefreshItem.Properties);
                }
            }
        }

        internal int HiddenImageIndex
        {
            get
            {
                return m_hiddenImageIndex;
            }
            set
            {
                // Unlike the other setters, this one refreshes even when the value is unchanged;
                // setting -1 while images are shown makes RefreshAppearance look the index up
                // again.
                m_hiddenImageIndex = value;
                RefreshAppearance(RefreshItem.Images);
            }
        }

        internal static string ImageId
        {
            get
            {
                return c_imageId;
            }
        }

        internal static SizeF DefaultSize
        {
            get
            {
                return new SizeF(c_defaultWidth, c_defaultHeight);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Needs m_pChartControl to be set first, because the shape and font come from the chart's
        /// default node properties.
        /// </summary>
        private void StandardAppearance()
        {
            //define the standard format of the nodes in the chart
            Size = DefaultSize;
            Shape = m_pChartControl.Chart.DefNodeProp.Shape;
            Font = m_pChartControl.Chart.DefNodeProp.Font;
        }

        /// <summary>
        /// Each flag selects which parts to update. All and Offline update the text, tooltip and
        /// image, Texts only the text, Properties the text and tooltip, and Images only the image.
        /// For example, after Description changes, Properties sets Text from the current text style
        /// and Tooltip from m_description.
        /// </summary>
        internal void RefreshAppearance(RefreshItem refreshItem)
        {
            if (refreshItem == RefreshItem.All || refreshItem == RefreshItem.Texts
                || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline)
            {
                // Only NameTextStyle.Name shows the name; DisplayName and Presentation both show
                // the display name.
                Text = (m_pChartControl.Chart.TextStyle == NameTextStyle.Name ? m_name : m_displayName);
            }
            if (refreshItem == RefreshItem.All || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline)
            {
                Tooltip = m_description;
            }
            if (refreshItem == RefreshItem.All || refreshItem == RefreshItem.Images || refreshItem == RefreshItem.Offline)
            {
                if (m_pChartControl.Chart.ShowImages)
                {
                    if (m_hiddenImageIndex > -1)
                    {
                        ImageIndex = m_hiddenImageIndex;
                    }
                    else
                    {
 						// The resolved index is cached in m_hiddenImageIndex, so later refreshes
 						// and WriteData reuse it without another lookup.
 						m_hiddenImageIndex = m_pChartControl.GetImageIndex(c_imageId);
                        ImageIndex = m_hiddenImageIndex;
                    }
                }
                else
                {
                    // With images turned off the image is cleared, but the cached index is kept
                    // for when images are shown again.
                    ImageIndex = -1;
                }
            }
        }

        #endregion

        #region INode Members

        public string WriteType
        {
            get
            {
                return "Package";
            }
        }

        /// <summary>
        /// Appends new children rather than reusing existing ones, so it expects an empty element.
        /// The image index is saved as a decimal integer string.
        /// </summary>
        public void WriteData(System.Xml.XmlElement pXmlCustomData)
        {
            System.Xml.XmlElement pXmlName = pXmlCustomData.OwnerDocument.CreateElement("Name");
            System.Xml.XmlElement pXmlDisplayName = pXmlCustomData.OwnerDocument.CreateElement("DisplayName");
            System.Xml.XmlElement pXmlDescription = pXmlCustomData.OwnerDocument.CreateElement("Description");
            System.Xml.XmlElement pXmlHiddenImageIndex = pXmlCustomData.OwnerDocument.CreateElement("HiddenImageIndex");

            pXmlCustomData.AppendChild(pXmlName);
            pXmlCustomData.AppendChild(pXmlDisplayName);
            pXmlCustomData.AppendChild(pXmlDescription);
            pXmlCustomData.AppendChild(pXmlHiddenImageIndex);

            pXmlName.InnerText = m_name;
            pXmlDisplayName.InnerText = m_displayName;
            pXmlDescription.InnerText = m_description;
            pXmlHiddenImageIndex.InnerText = m_hiddenImageIndex.ToString();
        }

        public void ReadData(System.Xml.XmlElement pXmlCustomData)
        {
            System.Xml.XmlElement pXmlName = (System.Xml.XmlElement)pXmlCustomData.SelectSingleNode("Name");
            System.Xml.XmlElement pXmlDisplayName = (System.Xml.XmlElement)pXmlCustomData.SelectSingleNode("DisplayName");
            System.Xml.XmlElement pXmlDescription = (System.Xml.XmlElement)pXmlCustomData.SelectSingleNode("Description");
            System.Xml.XmlElement pXmlHiddenImageIndex = (System.Xml.XmlElement)pXmlCustomData.SelectSingleNode("HiddenImageIndex");

            // Values are read only when the chart's version string is "1.0.0"; for any other
            // version the fields keep their current values, but the appearance is still refreshed.
            // With that version, a missing child element causes a NullReferenceException and a
            // non-numeric image index causes a FormatException.
            if (m_pChartControl.Chart.Version == "1.0.0")
            {
                m_name = pXmlName.InnerText;
                m_displayName = pXmlDisplayName.InnerText;
                m_description = pXmlDescription.InnerText;
                m_hiddenImageIndex = int.Parse(pXmlHiddenImageIndex.InnerText);
            }

            RefreshAppearance(RefreshItem.Offline);
        }

        /// <summary>
        /// Always returns true with two items; each item's click handler passes this node's name to
        /// the chart control.
        /// </summary>
        internal bool GetContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();

            ToolStripMenuItem pitmDependences = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.ShowPackageDependencies"));
            pitmDependences.ImageIndex = CImageHelper.GetIndex("System-ArrowUp");
            pitmDependences.Click += new EventHandler(ShowDependencies_Click);
            items.Add(pitmDependences);

            ToolStripMenuItem pitmDependendPackages = new ToolStripMenuItem(m_pChartControl.l10n("ContextMenu.ShowDependendPackages"));
            pitmDependendPackages.ImageIndex = CImageHelper.GetIndex("System-ArrowDown");
            pitmDependendPackages.Click += new EventHandler(ShowDependend_Click);
            items.Add(pitmDependendPackages);

            aMenuItem = items.ToArray();
            return true;
        }

        private void ShowDependencies_Click(object sender, EventArgs e)
        {
            m_pChartControl.DisplayPackageDependendies(m_name);
        }

        private void ShowDependend_Click(object sender, EventArgs e)
        {
            m_pChartControl.DisplayDependendPackages(m_name);
        }

        #endregion
    }
}
