/*
 * Turns a link-type name into a chart link. Only the exact, case-sensitive name
 * "DataChartRelationship" yields a new CDataChartLink built on the base factory's m_pChart.
 */
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    public class CDataChartLinkFactory : CBaseFactory, ILinkFactory
    {
        public CDataChartLinkFactory(DataChartControl pDataChart, IDataService pService) :
            base(pDataChart, pService)
        {
        }

        public ILink CreateLink(string linkType)
        {
            if (linkType == "DataChartRelationship")
            {
                return new CDataChartLink(m_pChart);
            }

            // Any other name, null and empty included, ends in an exception.
            throw new Exception("Unknown link type!");
        }
    }
}
