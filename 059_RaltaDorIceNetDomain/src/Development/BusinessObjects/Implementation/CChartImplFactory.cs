/*
 * Builds chart objects from a repository and base implementation; the attribute pairs the chart
 * type name with IChart.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    [ObjectImpl(ObjTypeName = "IceNet.Development.Chart", Interface = typeof(IChart))]
    public class CChartImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Both arguments pass through unchecked, and each call returns a new instance.
            return new CChartImpl(pRepository, pBaseImpl);
        }

    } //class CChartImplFactory

}
