/*
 * Implements IChart by passing the repository and object straight to CChartImplBase, adding no
 * members of its own.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    public class CChartImpl : CChartImplBase,IChart
    {
        public CChartImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }
    }
}
