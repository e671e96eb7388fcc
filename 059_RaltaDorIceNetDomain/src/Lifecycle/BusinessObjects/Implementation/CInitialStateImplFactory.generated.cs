/*
 * Builds business objects for the IceNet.Lifecycle.InitialState type. The attribute pairs that
 * type name with IInitialState, and each CreateObject call wraps its arguments in a new
 * CInitialStateImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation {
[ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.InitialState", Interface = typeof(IInitialState))]
public class CInitialStateImplFactory : IObjectImplFactory {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl) {
        return new CInitialStateImpl(pRepository, pBaseImpl);
    }
}
} // namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
