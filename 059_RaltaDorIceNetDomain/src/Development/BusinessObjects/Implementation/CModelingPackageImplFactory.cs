/*
 * The ObjectImpl attribute ties this factory to IceNet.Development.Package and IModelingPackage,
 * and each call builds a new CModelingPackageImpl from the given repository and base
 * implementation.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  [ObjectImpl(ObjTypeName="IceNet.Development.Package",
    Interface=typeof(IModelingPackage))]
  public class CModelingPackageImplFactory: IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository,
      IObjectImpl pBaseImpl)
    {
      return new CModelingPackageImpl(pRepository, pBaseImpl);
    }
  }
}
