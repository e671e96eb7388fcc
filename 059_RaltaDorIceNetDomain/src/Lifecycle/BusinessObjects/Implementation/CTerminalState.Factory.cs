/*
 * Creates terminal-state objects: given a repository and a base implementation, it returns a new
 * CTerminalStateImpl wrapping them.
 */
using RaltaDor.IceNet.Domain.Lifecycle;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  #region CTerminalStateImpl Factory

  [ObjectImpl(ObjTypeName = "IceNet.Lifecycle.TerminalState", Interface = typeof(ITerminalState))]
  public class CTerminalStateImplFactory : IObjectImplFactory
  {
    /// <summary>
    /// Each call yields a fresh instance, and the arguments are passed through unchecked.
    /// </summary>
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      return new CTerminalStateImpl(pRepository, pBaseImpl);
    }
  }
  #endregion
}
