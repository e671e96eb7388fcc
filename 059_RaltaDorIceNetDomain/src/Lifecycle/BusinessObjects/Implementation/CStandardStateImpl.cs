/*
 * Concrete class for standard lifecycle states. It adds no members of its own and takes the Id,
 * Name and Description conversion from CStandardStateImplBase.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CStandardStateImpl
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle state.
/// </summary>
////////////////////////////////////////////////////////////////////////
public class CStandardStateImpl : CStandardStateImplBase, IStandardState
/*----------------------------------------------------------------------
  Begin of manually extendable area (CStandardStateImpl.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CStandardStateImpl.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    /// <summary>
    /// Passes the repository and the underlying object implementation straight to the base class.
    /// </summary>
    public CStandardStateImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }
}
#endregion
