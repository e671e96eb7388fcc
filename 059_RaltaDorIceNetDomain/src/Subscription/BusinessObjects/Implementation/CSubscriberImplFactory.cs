/*
 * Registered through two ObjectImplAttribute entries for "IceNet.Subscription.Subscriber" (for
 * ISubscriber and IObjectEventDestroyImpl), this factory's CreateObject wraps the repository and
 * base implementation in a new CSubscriberImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
   	[ObjectImplAttribute(Interface = typeof(IObjectEventDestroyImpl), ObjTypeName = "IceNet.Subscription.Subscriber")]
	[ObjectImplAttribute(Interface = typeof(ISubscriber), ObjTypeName = "IceNet.Subscription.Subscriber")]
	public class CSubscriberImplFactory : IObjectImplFactory
	{
		public CSubscriberImplFactory()
		{
		}

		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
		{
			return new CSubscriberImpl(pRepository, pBaseImpl);
		}
	}
}
