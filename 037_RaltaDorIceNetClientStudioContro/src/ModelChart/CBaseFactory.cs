/*
 * Holds the model chart control and data service that concrete factory subclasses share; the
 * constructor stores both references exactly as passed, with no null checks.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    public abstract class CBaseFactory
    {
        protected ModelChartControl m_pChart;
        protected IDataService m_pService;

        public CBaseFactory(ModelChartControl pModelChart, IDataService pService)
        {
            m_pChart = pModelChart;
            m_pService = pService;
        }
    }
}
