/*
 * Holds the identifier, name and description of a notification configuration record.
 */
namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects
{
    public class NotificationConfigAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
