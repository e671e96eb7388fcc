/*
 * The ObjectImpl attribute ties this factory to the type name IceNet.Development.ModelChart and
 * the interface IModelChart, and CreateObject builds the matching CModelChartImpl from a
 * repository and a base implementation.
 */
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.CoreImpl;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;
using RaltaDor.IceNet.CoreImpl.Base;
using Enumerable = System.Linq.Enumerable;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  [ObjectImpl(ObjTypeName="IceNet.Development.ModelChart",
    Interface=typeof(IModelChart))]
  public class CModelChartImplFactory: IObjectImplFactory
  {
    /// <summary>
    /// Each call returns a new CModelChartImpl, with both arguments passed through unchanged.
    /// </summary>
    public IObject CreateObject(IRepository pRepository,
      IObjectImpl pBaseImpl)
    {
      return new CModelChartImpl(pRepository, pBaseImpl);
    }
  }
}
