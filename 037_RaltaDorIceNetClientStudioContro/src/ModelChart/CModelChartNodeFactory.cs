namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart;

using System;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.Studio.WebProxy;

///<summary>
///A factory of chart nodes.
///</summary>
public class CModelChartNodeFactory : CBaseFactory, INodeFactory
{
    ///<summary>
    ///A constructor.
    ///</summary>
    public CModelChartNodeFactory(ModelChartControl pDataChart, IDataService pService) : base(pDataChart, pService)
    {
    }

    ///<summary>
    ///Creates a new model chart node.
    ///</summary>
    ///<param name="nodeType">A node type.</param>
    public INode CreateNode(string nodeType)
    {
        INode result;

        // Matching is exact and case-sensitive, so a null or differently cased name falls to the
        // default and throws.
        switch (nodeType)
        {
            case "ObjType":
                result = new CObjTypeNode(m_pChart);
                break;
            // "RelType" is also a link type name; which factory is asked decides whether it
            // becomes a node or a link.
            case "RelType":
                result = new CRelTypeNode(m_pChart);
                break;
            case "RelTypeSecondary":
                result = new CRelTypeSecondaryNode(m_pChart);
                break;
            default:
                throw new ApplicationException(string.Format("Unknown chart node type [{0}].", nodeType));
        }

        return result;
    }
}
