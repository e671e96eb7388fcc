/*
 * Registers, via ObjectImpl, the factory for the IceNet.Notification.NotificationMessages object
 * type. The factory wraps the given repository and base implementation in a new
 * CNotificationMessagesImpl on every call.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
    [ObjectImpl(ObjTypeName = "IceNet.Notification.NotificationMessages", Interface = typeof(INotificationMessages))]
    public class CNotificationMessagesImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CNotificationMessagesImpl(pRepository, pBaseImpl);
        }
    }
}
