/*
 * Creates the standard state implementation object from a repository and a base implementation,
 * both passed to its constructor unaltered.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
  [ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.StandardState", Interface = typeof(IStandardState))]
  public class CStandardStateImplFactory : IObjectImplFactory
  {
    public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
    {
      // No instance is reused between calls.
      return new CStandardStateImpl(pRepository, pBaseImpl);
    }

  }
}
