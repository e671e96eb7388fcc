/*
 * Creates CSubscriptionConfigImpl objects for the object type named in the ObjectImpl attribute,
 * which ties that name to the ISubscriptionConfig interface.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
    /// <summary>
    /// Object Type "IceNet.Subscription.SubscriptionConfig" with class CSubscriptionConfigImpl
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Subscription.SubscriptionConfig", Interface = typeof(ISubscriptionConfig))]
    public class CSubscriptionConfigImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Constructor of object CSubscriptionConfigImpl's factory
        /// </summary>
        public CSubscriptionConfigImplFactory() : base()
        {
        }

        /// <summary>
        /// Each call returns a new CSubscriptionConfigImpl and passes the repository and base
        /// implementation to it unchanged.
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CSubscriptionConfigImpl(pRepository, pBaseImpl);
        }
    }
}
