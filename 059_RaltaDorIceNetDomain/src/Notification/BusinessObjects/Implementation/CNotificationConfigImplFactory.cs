/*
 * Registers a factory for "IceNet.Notification.NotificationConfig" objects under
 * INotificationConfig; CreateObject wraps the repository and base implementation in a new
 * CNotificationConfigImpl.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
    /// <see cref="INotificationConfig"/>
    [ObjectImpl(ObjTypeName = "IceNet.Notification.NotificationConfig", Interface = typeof(INotificationConfig))]
    public class CNotificationConfigImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CNotificationConfigImpl(pRepository, pBaseImpl);
        }
    }
}
