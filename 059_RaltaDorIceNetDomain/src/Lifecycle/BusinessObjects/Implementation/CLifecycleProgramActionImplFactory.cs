/*
 * Builds the lifecycle program action implementation object, handing the repository and base
 * implementation straight to its constructor.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  [ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.LifecycleProgramAction", Interface = typeof(ILifecycleProgramAction))]
  public class CLifecycleProgramActionImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      // Each call constructs a new instance; nothing is cached.
      return new CLifecycleProgramActionImpl(pRepository, pBaseImpl);
    }

  }
}
