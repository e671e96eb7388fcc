/*
 * Binds IModelChart to CModelChartImplBase without adding behaviour; the constructor only passes
 * the repository and underlying object to the base.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  public class CModelChartImpl : CModelChartImplBase, IModelChart
  {
    public CModelChartImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

  }
}
