/*
 * Defines a chart link that draws an inheritance edge with a large hollow arrowhead at its origin
 * end and no arrowhead at its destination. It reports the fixed type name "Inheritance" for
 * saving, and both its custom-data write and read do nothing. GetToolStripMenuItems builds a
 * two-item context menu: Delete hands the link to the owning chart control, and Linearize clears
 * the link's Points collection.
 */
using System;
using System.Xml;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using Lassalle.Flow;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    public class CInheritanceLink : Lassalle.Flow.Link, ILink
    {

        /// <summary>
        /// This is the owning chart control. The Delete menu item sends removal through it, so it
        /// must be non-null by the time that item is clicked.
        /// </summary>
        private ModelChartControl m_pChartControl;

        public CInheritanceLink(ModelChartControl pChartControl)
                : base()
        {
            m_pChartControl = pChartControl;
            // The hollow arrow is placed on the origin end, not the destination, so the arrowhead
            // marks the node the link starts from.
            ArrowOrg = new Lassalle.Flow.Arrow(Lassalle.Flow.ArrowStyle.Hollow, 
                Lassalle.Flow.ArrowSize.Large, 
                Lassalle.Flow.ArrowAngle.Small, false);
            ArrowDst = Lassalle.Flow.Arrow.None;
            Jump = Lassalle.Flow.Jump.Line;
        }

        #region ILink Members

        public string WriteType
        {
            get { return "Inheritance"; }
        }

        public void WriteData(XmlElement xeCustomData)
        {
        }

        public void ReadData(XmlElement xeCustomData)
        {

        }

        internal ToolStripMenuItem[] GetToolStripMenuItems()
        {
            // The order of the items matters because the lines below wire the handlers by index: 0
            // is Delete and 1 is Linearize. Each call creates new items and new click
            // subscriptions.
            ToolStripMenuItem[] arrRetVal = {
                new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete")), new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Linearize"))};

            arrRetVal[0].ImageIndex = CImageHelper.GetIndex("System-Delete");
            arrRetVal[0].Click += new EventHandler(MenuDelete_Click);

            arrRetVal[1].ImageIndex = CImageHelper.GetIndex("Chart-Linearize");
            arrRetVal[1].Click += new EventHandler(MenuLinearize_Click);

            return arrRetVal;
        }

        private void MenuDelete_Click(Object sender, EventArgs e)
        {
            m_pChartControl.UserActionDeleteInheritance(this);
        }

        private void MenuLinearize_Click(Object sender, EventArgs e)
        {
            // Only the Points collection is cleared; the link itself and the nodes it joins stay
            // unchanged.
            this.Points.Clear();
        }
        #endregion
    }
}
