/*
 * Concrete class for terminal lifecycle states. It adds no members and takes the Id, Name and
 * Description conversion from CTerminalStateImplBase.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CTerminalStateImpl
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle state.
/// </summary>
////////////////////////////////////////////////////////////////////////
public class CTerminalStateImpl : CTerminalStateImplBase, ITerminalState
/*----------------------------------------------------------------------
  Begin of manually extendable area (CTerminalStateImpl.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CTerminalStateImpl.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    /// <summary>
    /// Passes the repository and the underlying object implementation straight to the base class.
    /// </summary>
    public CTerminalStateImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }
}
#endregion
