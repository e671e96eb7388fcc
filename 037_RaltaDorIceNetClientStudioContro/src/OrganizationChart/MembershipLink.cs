/*
 * Defines a chart link that is drawn dashed, with a filled triangle at its origin end and no arrow
 * at its destination, and is tagged "Membership" when written. It carries no custom data and
 * offers an empty context menu.
 */
using System.Collections.Generic;
using System.Drawing;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    internal class MembershipLink : Link, ILink
    {
        #region variables

        private OrganizationChartControl m_pChartControl;

        #endregion

        #region constructors

        public MembershipLink(OrganizationChartControl pOrganizationChartControl)
        {
            m_pChartControl = pOrganizationChartControl;

            StandardAppearance();
        }

        #endregion

        #region private methods

        private void StandardAppearance()
        {
            //define the standard format of the links in the chart
            DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            ArrowDst.Style = ArrowStyle.None;
            // Only the origin end gets an arrowhead, so the direction marker appears at the link's
            // source node.
            ArrowOrg.Style = ArrowStyle.FilledTriangle;
            ArrowOrg.Size = ArrowSize.Normal;
            Line.RoundedCorner = false;
        }

        #endregion

        #region ILink

        /// <summary>
        /// Fixed type tag written for every link of this kind.
        /// </summary>
        public string WriteType
        {
            get
            {
                return "Membership";
            }
        }

        /// <summary>
        /// Nothing is stored beyond the base link data, so both WriteData and ReadData leave the
        /// element untouched.
        /// </summary>
        public void WriteData(System.Xml.XmlElement pXmlCustomData)
        {

        }

        public void ReadData(System.Xml.XmlElement pXmlCustomData)
        {

        }

        /// <summary>
        /// Always returns true with an empty array, so membership links add no menu items of their
        /// own.
        /// </summary>
        internal bool GetContextMenuItems(out System.Windows.Forms.ToolStripItem[] aMenuItem)
        {
            List<System.Windows.Forms.ToolStripItem> items = new List<System.Windows.Forms.ToolStripItem>();
            aMenuItem = items.ToArray();
            return true;
        }

        #endregion
    }
}
