namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    /// <summary>
    /// Summary description for CBaseFactory.
    /// </summary>
    public abstract class CBaseFactory
    {
        /// <summary>
        /// Both references are stored as given without checks; derived factories use them for chart
        /// and data service access.
        /// </summary>
        public CBaseFactory( 
            PackageChartControl pChartControl,
            RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService
            )
        {
            m_pChartControl     = pChartControl;
            m_pService          = pService;
        }

        /// <summary>
        /// the chartcontrol which is accessed by the methods of CBaseFactory
        /// </summary>
        protected PackageChartControl   m_pChartControl;

        /// <summary>
        /// the service which is needed to perform the methods in CBaseFactory
        /// </summary>
        protected RaltaDor.IceNet.Client.Studio.WebProxy.IDataService m_pService;

    }
}
