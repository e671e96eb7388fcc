/*
 * Creates transition program requirement objects, returning a new
 * CTransitionProgramRequirementImpl built from the repository and base implementation it is
 * handed.
 */
using RaltaDor.IceNet.Domain.Lifecycle;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  #region CTransitionProgramRequirementImpl Factory

  [ObjectImpl(ObjTypeName = "IceNet.Lifecycle.TransitionProgramRequirement", Interface = typeof(ITransitionProgramRequirement))]
  public class CTransitionProgramRequirementImplFactory : IObjectImplFactory
  {
    /// <summary>
    /// Every call constructs a separate instance from the two arguments as given.
    /// </summary>
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      return new CTransitionProgramRequirementImpl(pRepository, pBaseImpl);
    }
  }
  #endregion
}
