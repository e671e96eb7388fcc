/*
 * Creates the state implementation object; the attribute pairs the type name with IState, and
 * CreateObject wraps the given repository and base implementation.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  [ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.State", Interface = typeof(IState))]
  public class CStateImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      return new CStateImpl(pRepository, pBaseImpl);
    }

  }
}
