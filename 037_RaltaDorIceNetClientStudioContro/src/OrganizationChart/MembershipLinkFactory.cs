/*
 * Builds chart links for the organization chart, handing each new membership link the chart
 * control that the base factory keeps.
 */
using System;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    public class MembershipLinkFactory : CBaseFactory, ILinkFactory
    {
        public MembershipLinkFactory(OrganizationChartControl pChartControl, IDataService pService) : base(pChartControl, pService){
        }
        
        public ILink CreateLink(string linkType)
        {
            if (linkType == "Membership")
            {
                return new MembershipLink(m_pChartControl);
            }

            // Any other string, including null or a different casing, throws instead of returning
            // null.
            throw new System.ApplicationException("Unknown link type!");
        }

     }
}
