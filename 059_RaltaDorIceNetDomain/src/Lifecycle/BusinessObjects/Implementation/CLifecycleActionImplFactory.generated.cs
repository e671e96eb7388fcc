/*
 * Builds business objects for the IceNet.Lifecycle.LifecycleAction type. The attribute pairs that
 * type name with ILifecycleAction, and each CreateObject call wraps its arguments in a new
 * CLifecycleActionImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation {
[ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.LifecycleAction", Interface = typeof(ILifecycleAction))]
public class CLifecycleActionImplFactory : IObjectImplFactory {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
        return new CLifecycleActionImpl(pRepository, pBaseImpl);
    }
}
} // namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
