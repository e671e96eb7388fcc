/*
 * Builds business objects for the IceNet.Lifecycle.Lifecycle type. The attribute pairs that type
 * name with ILifecycle, and each CreateObject call wraps the repository and base implementation in
 * a new CLifecycleImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation {
[ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.Lifecycle", Interface = typeof(ILifecycle))]
public class CLifecycleImplFactory : IObjectImplFactory {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
        return new CLifecycleImpl(pRepository, pBaseImpl);
    }
}
} // namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
