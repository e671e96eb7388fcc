/*
 * Builds the object for the IceNet.BatchHub.BatchHubEngineConfig type by passing the repository
 * and base implementation to a new CBatchHubEngineConfigImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
[ObjectImpl(
   ObjTypeName = "IceNet.BatchHub.BatchHubEngineConfig",
   Interface   = typeof(IBatchHubEngineConfig)
   )]
public class CBatchHubEngineConfigImplFactory : IObjectImplFactory
{
   public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
   {
      return new CBatchHubEngineConfigImpl(pRepository, pBaseImpl);
   }
}
}
