using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    /// <summary>
    /// The frame around a chart: a panel with a sunken border that the chart fills.
    /// </summary>
    public class BorderPanel : Panel
    {
        public BorderPanel()
        {
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.Fixed3D;
        }
    }
}
