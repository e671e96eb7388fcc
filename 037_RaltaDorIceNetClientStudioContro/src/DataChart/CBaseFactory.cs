using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    /// <summary>
    /// Base for builders that fill a chart from a data service; derived types use the two protected
    /// references set here.
    /// </summary>
    public abstract class CBaseFactory
    {
        #region constructor

        /// <summary>
        /// Both arguments are stored as given without checks; a null reaches derived builders
        /// unchanged.
        /// </summary>
        public CBaseFactory(DataChartControl pDataChart, IDataService pService)
        {
            this.m_pChart = pDataChart;
            this.m_pService = pService;
        }

        #endregion

        #region protected member

        /// <summary>
        /// holds reference to assigned chart control
        /// </summary>
        protected DataChartControl m_pChart;
        /// <summary>
        /// holds reference to assigned service
        /// </summary>
        protected IDataService m_pService;

        #endregion

    }
}
