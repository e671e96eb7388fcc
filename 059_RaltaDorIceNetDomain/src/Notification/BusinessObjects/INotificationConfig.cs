using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in INotificationConfigBase.
    /// </summary>
    public interface INotificationConfig : INotificationConfigBase, IObject
    {
    }
}
