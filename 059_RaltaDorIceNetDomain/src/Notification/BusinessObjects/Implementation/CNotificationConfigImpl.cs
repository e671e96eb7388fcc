/*
 * Concrete notification-config business object that adds nothing of its own; construction passes
 * the repository and underlying object straight to the base.
 */
namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
	public class CNotificationConfigImpl : CNotificationConfigImplBase, INotificationConfig, INotificationConfigBase, RaltaDor.IceNet.Core.Model.IObject
	{
		public CNotificationConfigImpl(RaltaDor.IceNet.Core.Model.IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) 
			: base(pRepository, pObject)
		{
		}
    }
}
