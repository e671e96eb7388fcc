/*
 * Creates nodes for the package chart. Only the node type "Package" is recognised: it yields a
 * PackageNode bound to the chart control held by the base factory. Any other type name throws
 * ApplicationException.
 */
using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart
{
    public class PackageNodeFactory:CBaseFactory,RaltaDor.IceNet.Client.ChartLib.Chart.INodeFactory
    {
        public PackageNodeFactory(PackageChartControl pChartControl, RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService)
            : base(pChartControl, pService)
        { 
        }
        #region INodeFactory Members

        public RaltaDor.IceNet.Client.ChartLib.Chart.INode CreateNode(string nodeType)
        {
            // The match is exact and case-sensitive, so "package" is rejected.
            if (nodeType == "Package")
            {
                return new PackageNode(m_pChartControl);
            }
            else
            {
                throw new ApplicationException("Unknown node type!");
            }
        }
        #endregion
    }
}
