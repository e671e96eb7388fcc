/*
 * Builds business objects for the IceNet.Lifecycle.Lifecycleable type. The attribute pairs that
 * type name with ILifecycleable, and each CreateObject call wraps its arguments in a new
 * CLifecycleableImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation {
[ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.Lifecycleable", Interface = typeof(ILifecycleable))]
public class CLifecycleableImplFactory : IObjectImplFactory {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
        return new CLifecycleableImpl(pRepository, pBaseImpl);
    }
}
} // namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
