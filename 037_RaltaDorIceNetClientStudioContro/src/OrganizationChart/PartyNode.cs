using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    /// <summary>
    /// A party (user, group or role) on the organization chart; written as node type "Party".
    /// </summary>
    public class PartyNode : Node, INode
    {
        #region variables
        private OrganizationChartControl m_pChartControl;
        internal const string ImageIdUser = "System-User";
        internal const string ImageIdGroup = "System-Group";
        internal const string ImageIdRole = "System-Role";
        private const float c_defaultWidth = 70.0f;
        private const float c_defaultHeight = 85.0f;
        private string m_id;
        private string m_name;
        private PartyType m_type;
        private string m_description;
        private int m_hiddenImageIndex = -1;
        #endregion

        #region constructors
        public PartyNode(OrganizationChartControl pChartControl, string id, string name, PartyType type, string description, int hiddenImageIndex)
        {
            m_pChartControl = pChartControl;
            m_id = id;
            m_name = name;
            m_type = type;
            m_description = description;
            m_hiddenImageIndex = hiddenImageIndex;
            StandardAppearance();
            RefreshAppearance();
        }

        public PartyNode(OrganizationChartControl pChartControl)
        {
            m_pChartControl = pChartControl;
            StandardAppearance();
        }
        #endregion

        #region properties
        internal string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        internal string Name
        {
            get { return m_name; }
            set { m_name = value; RefreshAppearance(); }
        }

        internal PartyType Type
        {
            get { return m_type; }
            set { m_type = value; m_hiddenImageIndex = m_pChartControl.GetImageIndex(GetImageId(value)); RefreshAppearance(); }
        }

        internal string Description
        {
            get { return m_description; }
            set { m_description = value; RefreshAppearance(); }
        }

        internal static SizeF DefaultSize
        {
            get { return new SizeF(c_defaultWidth, c_defaultHeight); }
        }

        /// <summary>
        /// The image of a party type.
        /// </summary>
        internal static string GetImageId(PartyType type)
        {
            switch (type)
            {
                case PartyType.Group: return ImageIdGroup;
                case PartyType.Role: return ImageIdRole;
                default: return ImageIdUser;
            }
        }
        #endregion

        #region private methods
        private void StandardAppearance()
        {
            Size = DefaultSize;
            Shape = m_pChartControl.Chart.DefNodeProp.Shape;
            Font = m_pChartControl.Chart.DefNodeProp.Font;
        }

        internal void RefreshAppearance()
        {
            RefreshAppearance(RefreshItem.All);
        }

        internal void RefreshAppearance(RefreshItem refreshItem)
        {
            if (refreshItem == RefreshItem.All || refreshItem == RefreshItem.Texts || refreshItem == RefreshItem.Properties || refreshItem == RefreshItem.Offline)
            {
                Text = m_name;
                Tooltip = m_description;
            }
            if (refreshItem == RefreshItem.All || refreshItem == RefreshItem.Images || refreshItem == RefreshItem.Offline)
                ImageIndex = m_pChartControl.Chart.ShowImages ? m_hiddenImageIndex : -1;
        }
        #endregion

        #region INode Members
        public string WriteType
        {
            get { return "Party"; }
        }

        public void WriteData(System.Xml.XmlElement pXmlCustomData)
        {
            Append(pXmlCustomData, "Id", m_id);
            Append(pXmlCustomData, "Name", m_name);
            Append(pXmlCustomData, "Type", ((int)m_type).ToString());
            Append(pXmlCustomData, "Description", m_description);
            Append(pXmlCustomData, "HiddenImageIndex", m_hiddenImageIndex.ToString());
        }

        public void ReadData(System.Xml.XmlElement pXmlCustomData)
        {
            m_id = pXmlCustomData.SelectSingleNode("Id")?.InnerText;
            m_name = pXmlCustomData.SelectSingleNode("Name")?.InnerText;
            m_type = (PartyType)int.Parse(pXmlCustomData.SelectSingleNode("Type")?.InnerText ?? "0");
            m_description = pXmlCustomData.SelectSingleNode("Description")?.InnerText;
            m_hiddenImageIndex = int.Parse(pXmlCustomData.SelectSingleNode("HiddenImageIndex")?.InnerText ?? "-1");
            RefreshAppearance();
        }

        private static void Append(System.Xml.XmlElement pXmlParent, string name, string value)
        {
            System.Xml.XmlElement pXml = pXmlParent.OwnerDocument.CreateElement(name);
            pXml.InnerText = value;
            pXmlParent.AppendChild(pXml);
        }

        internal bool GetContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            aMenuItem = new List<ToolStripItem>().ToArray();
            return true;
        }
        #endregion
    }
}
