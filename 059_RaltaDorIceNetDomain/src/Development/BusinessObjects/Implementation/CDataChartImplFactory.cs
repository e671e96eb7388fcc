/*
 * Builds data chart objects from a repository and base implementation; the attribute pairs the
 * data chart type name with IDataChart.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    [ObjectImpl(ObjTypeName = "IceNet.Development.DataChart", Interface = typeof(IDataChart))]
    public class CDataChartImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Both arguments pass through unchecked, and each call returns a new instance.
            return new CDataChartImpl(pRepository, pBaseImpl);
        }

    } //class CDataChartImplFactory

}
