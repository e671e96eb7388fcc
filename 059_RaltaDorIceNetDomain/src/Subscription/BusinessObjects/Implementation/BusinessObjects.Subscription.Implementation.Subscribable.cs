/*
 * Marks, through ObjectImplAttribute, a factory for the object type
 * IceNet.Subscription.Subscribable with interface ISubscribable; CreateObject wraps the given
 * repository and base implementation in a new CSubscribableImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	/// <summary>
	/// Factory for creating Subscribable objects.
	/// </summary>
	[ObjectImplAttribute(ObjTypeName = "IceNet.Subscription.Subscribable", Interface = typeof(ISubscribable))]
	public class CSubscribableImplFactory : IObjectImplFactory
	{
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
		{
			return new CSubscribableImpl(pRepository, pBaseImpl);
		}
	}
}
