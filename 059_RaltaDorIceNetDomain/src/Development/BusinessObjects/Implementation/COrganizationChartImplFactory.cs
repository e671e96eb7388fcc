/*
 * The ObjectImpl attribute ties this factory to IceNet.Development.OrganizationChart and
 * IOrganizationChart, and each CreateObject call returns a new COrganizationChartImpl wrapping the
 * given repository and base implementation.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  [ObjectImpl(ObjTypeName="IceNet.Development.OrganizationChart",
    Interface=typeof(IOrganizationChart))]
  public class COrganizationChartImplFactory: IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository,
      IObjectImpl pBaseImpl)
    {
      return new COrganizationChartImpl(pRepository, pBaseImpl);
    }
  }
}
