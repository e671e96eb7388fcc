namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart;

using System;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;

///<summary>
///A factory of edit links.
///</summary>
public class CModelChartLinkFactory : CBaseFactory, ILinkFactory
{
    ///<summary>
    ///A constructor.
    ///</summary>
    public CModelChartLinkFactory(ModelChartControl pDataChart, IDataService pService) : base(pDataChart, pService)
    {
    }

    ///<summary>
    ///Creates a new model chart edit link.
    ///</summary>
    ///<param name="linkType">A link type.</param>
    public ILink CreateLink(string linkType)
    {
        ILink result;

        // Each call builds a fresh link bound to the chart, and no instance is cached or shared
        // between callers.
        switch (linkType)
        {
            case "Inheritance":
                result = new CInheritanceLink(m_pChart);
                break;
            case "RelType":
                result = new CRelLink(m_pChart);
                break;
            case "UmlRelType":
                result = new CUmlRelLink(m_pChart);
                break;
            // Any other name, null included, throws rather than returning null, so callers never
            // receive a missing link.
            default:
                throw new ApplicationException(string.Format("Unknown chart link type [{0}].", linkType));
        }

        return result;
    }
}
