using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Represents a notification message.
    /// 
    /// </summary>
    [Description("Represents a notification message.")]
    public class NotificationMessageCreateInfo : NotificationMessageBaseInfo { }
}
