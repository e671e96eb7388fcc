/*
 * Creates links for the package chart. Only the link type "Dependency" is recognised: it yields a
 * DependencyLink bound to the chart control held by the base factory. Any other type name throws
 * ApplicationException.
 */
using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    public class DependencyLinkFactory:CBaseFactory,RaltaDor.IceNet.Client.ChartLib.Chart.ILinkFactory
    {
        public DependencyLinkFactory(PackageChartControl pChartControl, RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService)
            : base(pChartControl, pService)
        { 
        }
        #region ILinkFactory Members

        public RaltaDor.IceNet.Client.ChartLib.Chart.ILink CreateLink(string linkType)
        {
            // The match is exact and case-sensitive, so "dependency" is rejected.
            if (linkType == "Dependency")
            {
                return new DependencyLink(m_pChartControl);
            }
            else
            {
                throw new ApplicationException("Unknown link type!");
            }
        }
        #endregion
    }
}
