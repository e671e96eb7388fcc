/*
 * Creates transition requirement objects, returning a new CTransitionRequirementImpl built from
 * the repository and base implementation it is handed.
 */
using RaltaDor.IceNet.Domain.Lifecycle;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  #region CTransitionRequirementImpl Factory

  /// <summary>
  /// Declares ITransitionRequirement as the interface for the type name this factory serves.
  /// </summary>
  [ObjectImpl(ObjTypeName = "IceNet.Lifecycle.TransitionRequirement", Interface = typeof(ITransitionRequirement))]
  public class CTransitionRequirementImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      return new CTransitionRequirementImpl(pRepository, pBaseImpl);
    }
  }
  #endregion
}
