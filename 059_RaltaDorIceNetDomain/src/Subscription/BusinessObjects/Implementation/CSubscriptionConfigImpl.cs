/*
 * Concrete class that adds nothing to CSubscriptionConfigImplBase; its constructor passes the
 * repository and underlying object straight to the base.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	public class CSubscriptionConfigImpl : CSubscriptionConfigImplBase, ISubscriptionConfig, ISubscriptionConfigBase, IObject
	{
		public CSubscriptionConfigImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}
	}
}
