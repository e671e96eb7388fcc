/*
 * Draws a dashed link that marks a dependency in the package chart. The constructor sets its fixed
 * look, and its ILink members report the type name "Dependency" while reading and writing no
 * custom XML data.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using Lassalle.Flow;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources;


namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    class DependencyLink : Link, ILink
    {
        #region member variables
        private PackageChartControl m_pChartControl;
        #endregion

        #region constructor / destructor
        public DependencyLink(PackageChartControl pPackageChartControl)
        {
            m_pChartControl = pPackageChartControl;
            // Appearance is set once during construction: a dashed line, an arrow at the
            // destination, a medium point at the origin and square corners.
            StandardAppearance();
        }
        #endregion

        #region private methods

        private void StandardAppearance()
        {
            this.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.ArrowDst.Style = ArrowStyle.Arrow5;
            this.ArrowOrg.Style = ArrowStyle.Point6;
            this.ArrowOrg.Size = ArrowSize.Medium;
            this.Line.RoundedCorner = false;
        }

        #endregion


        #region ILink Members

        public string WriteType
        {
            get { return "Dependency"; }
        }

        public void WriteData(System.Xml.XmlElement pXmlCustomData)
        {
        }

        public void ReadData(System.Xml.XmlElement pXmlCustomData)
        {
        }

        internal bool GetContextMenuItems(out ToolStripItem[] aMenuItem)
        {
            List<ToolStripItem> aMenu = new List<ToolStripItem>();

            // The list is never filled, so callers always get an empty array together with a true
            // result.
            aMenuItem = aMenu.ToArray();
            return true;
        }

        #endregion
    }
    

}
