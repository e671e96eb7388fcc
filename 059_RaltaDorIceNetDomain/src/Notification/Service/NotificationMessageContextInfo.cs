/*
 * Carries a message context's name and display name, with Description attributes supplying the
 * service-facing descriptions.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    [Description("Represents a message context.")]
    public class NotificationMessageContextInfo
    {
        [Description("The message context name.")]
        public string Name { get; set; }

        [Description("The message context display name.")]
        public string DisplayName { get; set; }
    }
}
