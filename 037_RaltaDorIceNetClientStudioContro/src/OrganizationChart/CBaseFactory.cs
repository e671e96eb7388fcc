/*
 * Abstract base that keeps the organization chart control and the data service from its
 * constructor in protected fields, so every derived factory works against the same two references.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    #region class CBaseFactory

    public abstract class CBaseFactory
    {
        #region variables

        protected OrganizationChartControl m_pChartControl;
        protected RaltaDor.IceNet.Client.Studio.WebProxy.IDataService m_pService;

        #endregion

        #region Konstruktoren

        public CBaseFactory(OrganizationChartControl pChartControl, RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService)
        {
            m_pChartControl = pChartControl;
            m_pService = pService;
        }

        #endregion
    }

    #endregion
}
