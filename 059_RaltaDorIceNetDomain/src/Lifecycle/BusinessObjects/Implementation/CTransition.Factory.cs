/*
 * Creates transition objects: given a repository and a base implementation, it returns a new
 * CTransitionImpl wrapping them.
 */
using RaltaDor.IceNet.Domain.Lifecycle;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  #region CTransitionImpl Factory

  /// <summary>
  /// Ties the type name string to ITransition for this factory.
  /// </summary>
  [ObjectImpl(ObjTypeName = "IceNet.Lifecycle.Transition", Interface = typeof(ITransition))]
  public class CTransitionImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      return new CTransitionImpl(pRepository, pBaseImpl);
    }
  }
  #endregion
}
