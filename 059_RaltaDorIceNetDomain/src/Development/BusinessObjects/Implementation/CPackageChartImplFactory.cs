/*
 * The ObjectImpl attribute ties this factory to IceNet.Development.PackageChart and IPackageChart,
 * and each CreateObject call returns a new CPackageChartImpl built from the given repository and
 * base implementation.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  [ObjectImpl(ObjTypeName="IceNet.Development.PackageChart",
    Interface=typeof(IPackageChart))]
  public class CPackageChartImplFactory: IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository,
      IObjectImpl pBaseImpl)
    {
      return new CPackageChartImpl(pRepository, pBaseImpl);
    }
  }
}
