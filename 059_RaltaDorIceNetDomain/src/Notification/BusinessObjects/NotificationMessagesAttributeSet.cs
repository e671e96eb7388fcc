/*
 * Carries the fields of a notification messages record, and each optional value after Description
 * is paired with a flag that says whether it was assigned.
 */
using System;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects
{
    public class NotificationMessagesAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public DateTime LastWriteDate;
        /// <summary>
        /// An unset DateTime still holds DateTime.MinValue, which looks like a real date, so this
        /// flag is what marks an assignment.
        /// </summary>
        public bool IsLastWriteDateAssigned;
        public DateTime LastReadDate;
        public bool IsLastReadDateAssigned;
        public DateTime LastSendDate;
        public bool IsLastSendDateAssigned;
        public string RemovedMessages;
        public bool IsRemovedMessagesAssigned;
        public string ReadMessages;
        public bool IsReadMessagesAssigned;
        public bool SendImmediately;
        public bool IsSendImmediatelyAssigned;
    }
}
