/*
 * Marked by its attribute as the ISubscribable implementation factory for
 * IceNet.Folders.FolderInfo objects; CreateObject wraps the repository and the base implementation
 * in a new CSubscribableImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	[ObjectImplAttribute(ObjTypeName = "IceNet.Folders.FolderInfo",
		Interface = typeof(ISubscribable))]
	public class CSubscribableImplFactory2 : IObjectImplFactory
	{
		#region IObjectImplFactory Members

		public IObject CreateObject(IRepository pRepository, 
			IObjectImpl pBaseImpl)
		{
			return new CSubscribableImpl(pRepository, pBaseImpl);
		}

		#endregion
	}
}
