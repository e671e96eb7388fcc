/*
 * Registers a factory for "IceNet.BatchHub.QueueConfig" objects under both IQueueConfig and
 * IObjectEventUpdateImpl. CreateObject wraps the supplied repository and base implementation in a
 * new CQueueConfigImpl on every call.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
        [ObjectImplAttribute(ObjTypeName = "IceNet.BatchHub.QueueConfig", Interface = typeof(IQueueConfig))]
        [ObjectImplAttribute(ObjTypeName = "IceNet.BatchHub.QueueConfig", Interface = typeof(IObjectEventUpdateImpl))]
        public class CQueueConfigImplFactory: IObjectImplFactory
        {
                public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
                {
                        return new CQueueConfigImpl(pRepository, pBaseImpl);
                }
        }
}
