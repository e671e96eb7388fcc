/*
 * Declares the notification service contract: reading and updating system message configuration,
 * listing, dispatching, deleting and marking messages, building attachment download URLs, and
 * reading notification status.
 */
namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Services for notification.
    /// </summary>
    public interface INotificationService
    {
        NotificationSystemMessageConfigInfo[] NotificationConfigSystemMessageGetList();
        void NotificationConfigSystemMessageUpdateAll(NotificationSystemMessageConfigInfo[] aSystemMessages);
        /// <summary>
        /// Delete and MarkAsRead take the same update filter type, while GetList takes a separate
        /// filter type.
        /// </summary>
        void NotificationMessageDelete(NotificationMessageUpdateFilterInfo messageFilter);
        void NotificationMessageDispatch(string[] aRecepients, NotificationMessageCreateInfo createInfo);
        string NotificationMessageGetDownloadUrl(string messageId, string attachmentContentUuid, string contentDisposition, string appServerVaultBaseUrl);
        NotificationMessageInfo[] NotificationMessageGetList(NotificationMessageFilterInfo messageFilter);
        void NotificationMessageMarkAsRead(NotificationMessageUpdateFilterInfo messageFilter);
        NotificationUserStatusInfo NotificationStatusGet();
        NotificationUserStatusInfo NotificationStatusGetUncached();
    }
}
