/*
 * Builds chart nodes by type name for the organization chart, returning a party node wired to the
 * chart control that the base factory keeps.
 */
using System;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;

using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    public class PartyNodeFactory: CBaseFactory, RaltaDor.IceNet.Client.ChartLib.Chart.INodeFactory
    {
        public PartyNodeFactory(OrganizationChartControl pChartControl, IDataService pService) : base( pChartControl, pService){
        }


        // INodeFactory Members
        public RaltaDor.IceNet.Client.ChartLib.Chart.INode CreateNode(string nodeType)
        {
            if (nodeType == "Party")
            {
                return new PartyNode(m_pChartControl);
            }

            // Names other than exactly "Party", null included, throw instead of yielding null.
            throw new System.ApplicationException("Unknown node type!");
        }
    }
}
