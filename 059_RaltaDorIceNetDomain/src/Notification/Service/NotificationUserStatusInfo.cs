using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// The notification status of a user.
    /// </summary>
    [Description("The notification status of a user.")]
    public class NotificationUserStatusInfo
    {
        /// <summary>
        /// This is the transfer form of the per-user status cache, combined with the current system
        /// messages.
        /// </summary>
        private bool _isAcknowledgementRequired;
        /// <summary>
        /// The unread and read counts together cover every message the cache scanned, so their sum
        /// is the user's total.
        /// </summary>
        private int _unreadMessagesCount;
        private int _readMessagesCount;
        /// <summary>
        /// This stays at DateTime.MinValue when the user has no messages, so callers cannot tell
        /// that from a real date.
        /// </summary>
        private DateTime _oldestMessageDate;
        /// <summary>
        /// Contexts are de-duplicated by name and sorted by display name when built from the cache.
        /// </summary>
        private NotificationMessageContextInfo[] _messageContexts;
        /// <summary>
        /// This holds every unread message that needs acknowledgement, plus other unread ones until
        /// ten are reached; it can be longer than ten.
        /// </summary>
        private NotificationMessageInfo[] _importantMessages;
        /// <summary>
        /// System messages are global, so every user's status carries the same list.
        /// </summary>
        private NotificationSystemMessageInfo[] _systemMessages;

        /// <summary>
        /// A flag that indicates that at least one message must be acknowledged.
        /// 
        /// </summary>
        [Description("A flag that indicates that at least one message must be acknowledged.")]
        public bool IsAcknowledgementRequired
        {
            get => _isAcknowledgementRequired;
            set => _isAcknowledgementRequired = value;
        }

        /// <summary>
        /// The number of unread messages.
        /// 
        /// </summary>
        [Description("The number of unread messages.")]
        public int UnreadMessagesCount
        {
            get => _unreadMessagesCount;
            set => _unreadMessagesCount = value;
        }

        /// <summary>
        /// The number of read messages.
        /// 
        /// </summary>
        [Description("The number of read messages.")]
        public int ReadMessagesCount
        {
            get => _readMessagesCount;
            set => _readMessagesCount = value;
        }

        /// <summary>
        /// The create date of the oldest message.
        /// 
        /// </summary>
        [Description("The create date of the oldest message.")]
        public DateTime OldestMessageDate
        {
            get => _oldestMessageDate;
            set => _oldestMessageDate = value;
        }

        /// <summary>
        /// The contexts of the available messages.
        /// 
        /// </summary>
        [Description("The contexts of the available messages.")]
        public NotificationMessageContextInfo[] MessageContexts
        {
            get => _messageContexts;
            set => _messageContexts = value;
        }

        /// <summary>
        /// The most relevant messages to be displayed.
        /// 
        /// </summary>
        [Description("The most relevant messages to be displayed.")]
        public NotificationMessageInfo[] ImportantMessages
        {
            get => _importantMessages;
            set => _importantMessages = value;
        }

        /// <summary>
        /// Current global system messages.
        /// </summary>
        [Description("Current global system messages.")]
        public NotificationSystemMessageInfo[] SystemMessages
        {
            get => _systemMessages;
            set => _systemMessages = value;
        }
    }
}
