/*
 * Turns a node-type name into a chart node. Only the exact, case-sensitive name "DataChartObject"
 * yields a new CDataChartNode built on the base factory's m_pChart.
 */
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    public class CDataChartNodeFactory : CBaseFactory, INodeFactory
    {
        public CDataChartNodeFactory(DataChartControl pDataChart, IDataService pService) :
            base(pDataChart, pService)
        {
        }

        public INode CreateNode(string nodeType)
        {
            if (nodeType == "DataChartObject")
            {
                return new CDataChartNode(m_pChart);
            }

            // Any other name, null and empty included, ends in an exception.
            throw new Exception("Unknown node type!");
        }
    }
}
