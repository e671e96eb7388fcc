/*
 * Builds the lifecycle script action implementation object, passing the repository and base
 * implementation unchanged to its constructor.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  [ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.LifecycleScriptAction", Interface = typeof(ILifecycleScriptAction))]
  public class CLifecycleScriptActionImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      // Each call returns a fresh instance.
      return new CLifecycleScriptActionImpl(pRepository, pBaseImpl);
    }

  }
}
