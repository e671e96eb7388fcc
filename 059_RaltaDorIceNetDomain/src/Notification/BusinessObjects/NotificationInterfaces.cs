namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;

    /// <summary>
    /// IceNet.Notification package constants.
    /// </summary>
    /// <remarks>
    /// Generated from IceNet.Notification.
    /// </remarks>
    public static class NotificationConstants
    {
        /// <summary>
        /// Object type constants.
        /// </summary>
        public static class ObjType
        {
            /// <summary>
            /// IceNet.Notification.NotificationConfig
            /// </summary>
            public const string NotificationConfig = "IceNet.Notification.NotificationConfig";

            /// <summary>
            /// IceNet.Notification.NotificationMessages
            /// </summary>
            public const string NotificationMessages = "IceNet.Notification.NotificationMessages";
        }

        /// <summary>
        /// Package constants.
        /// </summary>
        public static class Package
        {
            /// <summary>
            /// Core
            /// </summary>
            public const string Core = "Core";

            /// <summary>
            /// IceNet.Notification
            /// </summary>
            public const string Notification = "IceNet.Notification";

            /// <summary>
            /// IceNet.UserManagement
            /// </summary>
            public const string UserManagement = "IceNet.UserManagement";
        }

        /// <summary>
        /// RelType constants.
        /// </summary>
        public static class RelType
        {
            /// <summary>
            /// IceNet.Notification.NotificationUserSettings
            /// </summary>
            public const string NotificationUserSettings = "IceNet.Notification.NotificationUserSettings";

            /// <summary>
            /// IceNet.Notification.SystemMessages
            /// </summary>
            public const string SystemMessages = "IceNet.Notification.SystemMessages";

            /// <summary>
            /// IceNet.Notification.UserMessages
            /// </summary>
            public const string UserMessages = "IceNet.Notification.UserMessages";
        }

        /// <summary>
        /// Object constants.
        /// </summary>
        public static class Object
        {
            /// <summary>
            /// Config.IceNet.Notification
            /// </summary>
            public const string NotificationConfig = "Config.IceNet.Notification";
        }

        /// <summary>
        /// AttrType constants.
        /// </summary>
        public static class AttrType
        {
            /// <summary>
            /// IceNet.Notification.CustomEmailFrequency
            /// </summary>
            public const string CustomEmailFrequency = "IceNet.Notification.CustomEmailFrequency";

            /// <summary>
            /// IceNet.Notification.EmailFrequency
            /// </summary>
            public const string EmailFrequency = "IceNet.Notification.EmailFrequency";

            /// <summary>
            /// IceNet.Notification.MessageCount
            /// </summary>
            public const string MessageCount = "IceNet.Notification.MessageCount";

            /// <summary>
            /// IceNet.Notification.MessageIdSet
            /// </summary>
            public const string MessageIdSet = "IceNet.Notification.MessageIdSet";

            /// <summary>
            /// IceNet.Notification.MessageText
            /// </summary>
            public const string MessageText = "IceNet.Notification.MessageText";

            /// <summary>
            /// IceNet.Notification.SendImmediately
            /// </summary>
            public const string SendImmediately = "IceNet.Notification.SendImmediately";

            /// <summary>
            /// IceNet.Notification.SeverityLevel
            /// </summary>
            public const string SeverityLevel = "IceNet.Notification.SeverityLevel";

            /// <summary>
            /// IceNet.Notification.Timestamp
            /// </summary>
            public const string Timestamp = "IceNet.Notification.Timestamp";

            /// <summary>
            /// IceNet.Notification.VaultName
            /// </summary>
            public const string VaultName = "IceNet.Notification.VaultName";
        }

        /// <summary>
        /// ObjAttrDef constants.
        /// </summary>
        public static class ObjAttrDef
        {
            /// <summary>
            /// IceNet.Notification.NotificationMessages
            /// </summary>
            public static class NotificationMessages
            {
                /// <summary>
                /// LastWriteDate
                /// </summary>
                public const string LastWriteDate = "LastWriteDate";

                /// <summary>
                /// LastReadDate
                /// </summary>
                public const string LastReadDate = "LastReadDate";

                /// <summary>
                /// LastSendDate
                /// </summary>
                public const string LastSendDate = "LastSendDate";

                /// <summary>
                /// RemovedMessages
                /// </summary>
                public const string RemovedMessages = "RemovedMessages";

                /// <summary>
                /// ReadMessages
                /// </summary>
                public const string ReadMessages = "ReadMessages";

                /// <summary>
                /// SendImmediately
                /// </summary>
                public const string SendImmediately = "SendImmediately";
            }
        }

        /// <summary>
        /// EnumValue constants.
        /// </summary>
        public static class EnumValue
        {
            /// <summary>
            /// IceNet.Notification.EmailFrequency
            /// </summary>
            public static class EmailFrequency
            {
                /// <summary>
                /// Never
                /// </summary>
                public const string Never = "Never";

                /// <summary>
                /// Weekly
                /// </summary>
                public const string Weekly = "Weekly";

                /// <summary>
                /// Daily
                /// </summary>
                public const string Daily = "Daily";

                /// <summary>
                /// Hourly
                /// </summary>
                public const string Hourly = "Hourly";

                /// <summary>
                /// Immediately
                /// </summary>
                public const string Immediately = "Immediately";

                /// <summary>
                /// Custom
                /// </summary>
                public const string Custom = "Custom";
            }
        }

        /// <summary>
        /// These names address attributes stored on relationships, not on objects.
        /// NotificationUserSettings holds the per-user delivery choices: MinimumSeverityLevel,
        /// which is compared with the MessageSeverityLevel scale of 0, 10, 20, 30 and 40;
        /// EmailFrequency, whose values are the EnumValue.EmailFrequency strings; and
        /// CustomEmailFrequency, which is read when that setting is Custom. SystemMessages holds
        /// SeverityLevel, MessageText and a validity window from EffectiveFrom to EffectiveTo.
        /// These strings must match the attribute definition names in the data model exactly, since
        /// lookups are done by name, so renaming one here without renaming it in the model breaks
        /// every read and write that uses it.
        /// </summary>
        public static class RelAttrDef
        {
            /// <summary>
            /// IceNet.Notification.NotificationUserSettings
            /// </summary>
            public static class NotificationUserSettings
            {
                /// <summary>
                /// MinimumSeverityLevel
                /// </summary>
                public const string MinimumSeverityLevel = "MinimumSeverityLevel";

                /// <summary>
                /// EmailFrequency
                /// </summary>
                public const string EmailFrequency = "EmailFrequency";

                /// <summary>
                /// CustomEmailFrequency
                /// </summary>
                public const string CustomEmailFrequency = "CustomEmailFrequency";
            }

            /// <summary>
            /// IceNet.Notification.SystemMessages
            /// </summary>
            public static class SystemMessages
            {
                /// <summary>
                /// SeverityLevel
                /// </summary>
                public const string SeverityLevel = "SeverityLevel";

                /// <summary>
                /// MessageText
                /// </summary>
                public const string MessageText = "MessageText";

                /// <summary>
                /// EffectiveFrom
                /// </summary>
                public const string EffectiveFrom = "EffectiveFrom";

                /// <summary>
                /// EffectiveTo
                /// </summary>
                public const string EffectiveTo = "EffectiveTo";
            }
        }
    }

    /// <summary>
    /// Defines an object of type NotificationConfigBase or a derived type.
    /// </summary>
    public interface INotificationConfigBase : IObject
    {
        /// <summary>
        /// IceNet.Notification.SystemMessages
        /// </summary>
        INotificationConfig[] SystemMessages { get; }

        /// <summary>
        /// Adds a item to the SystemMessages collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Notification.SystemMessages relationship.</returns>
        IceNet.Core.Model.IRelationship AddSystemMessages(INotificationConfig pItem);

        /// <summary>
        /// Removes a item from the SystemMessages collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveSystemMessages(INotificationConfig pItem);

        /// <summary>
        /// Clears the SystemMessages collection.
        /// </summary>
        void ClearSystemMessages();

        /// <summary>
        /// Checks whether the SystemMessages collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsSystemMessages(INotificationConfig pItem);

        /// <summary>
        /// IceNet.Notification.SystemMessagesReverse
        /// </summary>
        INotificationConfig[] SystemMessagesReverse { get; }

        /// <summary>
        /// Adds a item to the SystemMessagesReverse collection.
        /// </summary>
        /// <param name="pItem">The item to add.</param>
        /// <returns>The new IceNet.Notification.SystemMessages relationship.</returns>
        IceNet.Core.Model.IRelationship AddSystemMessagesReverse(INotificationConfig pItem);

        /// <summary>
        /// Removes a item from the SystemMessagesReverse collection.
        /// </summary>
        /// <param name="pItem">The item to remove.</param>
        /// <returns>The index of the removed item.</returns>
        int RemoveSystemMessagesReverse(INotificationConfig pItem);

        /// <summary>
        /// Clears the SystemMessagesReverse collection.
        /// </summary>
        void ClearSystemMessagesReverse();

        /// <summary>
        /// Checks whether the SystemMessagesReverse collection contains a given item.
        /// </summary>
        /// <param name="pItem">The item to look for.</param>
        /// <returns>True if the item is in the collection.</returns>
        bool ContainsSystemMessagesReverse(INotificationConfig pItem);

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(NotificationConfigAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        NotificationConfigAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type NotificationMessagesBase or a derived type.
    /// </summary>
    public interface INotificationMessagesBase : IObject
    {
        /// <summary>
        /// IceNet.Notification.UserMessagesReverse
        /// </summary>
        IUser UserMessagesReverse { get; set; }

        /// <summary>
        /// Date and time of last write access.
        /// </summary>
        DateTime LastWriteDate { get; set; }

        /// <summary>
        /// Gets the value of the LastWriteDate attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the LastWriteDate attribute.</param>
        /// <returns>True if the LastWriteDate attribute exist, otherwise false.</returns>
        bool TryGetLastWriteDate(out DateTime value);

        /// <summary>
        /// Whether the LastWriteDate attribute is assigned.
        /// </summary>
        bool IsLastWriteDateAssigned { get; set; }

        /// <summary>
        /// Date and time of last read access.
        /// </summary>
        DateTime LastReadDate { get; set; }

        /// <summary>
        /// Gets the value of the LastReadDate attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the LastReadDate attribute.</param>
        /// <returns>True if the LastReadDate attribute exist, otherwise false.</returns>
        bool TryGetLastReadDate(out DateTime value);

        /// <summary>
        /// Whether the LastReadDate attribute is assigned.
        /// </summary>
        bool IsLastReadDateAssigned { get; set; }

        /// <summary>
        /// Date and time of last notification by e-mail.
        /// </summary>
        DateTime LastSendDate { get; set; }

        /// <summary>
        /// Gets the value of the LastSendDate attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the LastSendDate attribute.</param>
        /// <returns>True if the LastSendDate attribute exist, otherwise false.</returns>
        bool TryGetLastSendDate(out DateTime value);

        /// <summary>
        /// Whether the LastSendDate attribute is assigned.
        /// </summary>
        bool IsLastSendDateAssigned { get; set; }

        /// <summary>
        /// List of messages that are marked for deletion.
        /// </summary>
        string RemovedMessages { get; set; }

        /// <summary>
        /// Gets the value of the RemovedMessages attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the RemovedMessages attribute.</param>
        /// <returns>True if the RemovedMessages attribute exist, otherwise false.</returns>
        bool TryGetRemovedMessages(out string value);

        /// <summary>
        /// Whether the RemovedMessages attribute is assigned.
        /// </summary>
        bool IsRemovedMessagesAssigned { get; set; }

        /// <summary>
        /// List of messages that are marked as "read".
        /// </summary>
        string ReadMessages { get; set; }

        /// <summary>
        /// Gets the value of the ReadMessages attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the ReadMessages attribute.</param>
        /// <returns>True if the ReadMessages attribute exist, otherwise false.</returns>
        bool TryGetReadMessages(out string value);

        /// <summary>
        /// Whether the ReadMessages attribute is assigned.
        /// </summary>
        bool IsReadMessagesAssigned { get; set; }

        /// <summary>
        /// Supersedes the users' e-mail frequency setting and sends a mail directly after the message has been generated.
        /// </summary>
        bool SendImmediately { get; set; }

        /// <summary>
        /// Gets the value of the SendImmediately attribute.
        /// </summary>
        /// <param name="value">When this method returns, contains the value of the SendImmediately attribute.</param>
        /// <returns>True if the SendImmediately attribute exist, otherwise false.</returns>
        bool TryGetSendImmediately(out bool value);

        /// <summary>
        /// Whether the SendImmediately attribute is assigned.
        /// </summary>
        bool IsSendImmediatelyAssigned { get; set; }

        /// <summary>
        /// Sets an object's attributes.
        /// </summary>
        /// <param name="pAttributes">The object's attribute sets.</param>
        void SetAttributes(NotificationMessagesAttributeSet pAttributes);

        /// <summary>
        /// Gets an object's attributes.
        /// </summary>
        /// <returns>The object's attributes.</returns>
        NotificationMessagesAttributeSet GetAttributes();
    }

    /// <summary>
    /// Defines an object of type NotifiableUser or a derived type.
    /// </summary>
    public interface INotifiableUser : IObject
    {
        /// <summary>
        /// Adds a message to the internal message database. Call Send() to make this message available in the notification tile.
        /// </summary>
        /// <param name="pMessage">The message to be added.</param>
        void AddMessage(Message pMessage);

        /// <summary>
        /// Gets a message from the internal backlog.
        /// </summary>
        /// <returns>A list of all available messages.</returns>
        List<Message> GetMessages();

        /// <summary>
        /// Updates the message base and forces all local messages containing HighPriority-messages to be sent immediately
        /// via e-mail.
        /// </summary>
        void SendImmediately();

        /// <summary>
        /// Looks for the n.user_id relationship and returns the matching IceNet.Notification.NotificationMessages object.
        /// </summary>
        /// <param name="pMessages">The messages object related to this user.</param>
        /// <returns>True if the messages object could be found, otherwise false.</returns>
        bool TryGetUserMessages(out INotificationMessages pMessages);
    }

    /// <summary>
    /// Defines an object that can be used with the Notification component.
    /// </summary>
    public interface INotificationMessages : INotificationMessagesBase, IObject
    {
        /// <summary>
        /// Adds a message to the internal message database. This method should be used by methods called in the Pool.Attach context.
        /// The database is written to disk by calling INotificationMessagesObject.Flush. This happens automatically during the
        /// unload phase of a Pool.Attached call.
        /// </summary>
        /// <param name="pMessage">The message to be added.</param>
        void AddMessage(Message pMessage);

        /// <summary>
        /// Marks the messages in the specified array as 'read.' Read messages will no longer appear in the tile and via e-mail.
        /// </summary>
        /// <param name="ltMessageIds">List of message IDs.</param>
        void MarkMessagesAsRead(List<string> ltMessageIds);

        /// <summary>
        /// Marks all messages which are older than the value of the olderThan argument as 'read.' Read messages will no longer
        /// appear in the tile and via e-mail.
        /// </summary>
        /// <param name="olderThan">Duration. All messages which are older than the specified duration are marked for deletion.</param>
        void MarkOlderMessagesAsRead(DateTime olderThan);

        /// <summary>
        /// Deletes messages with the specified IDs from the internal database.
        /// </summary>
        /// <param name="ltMessageIds">List of message IDs.</param>
        void DeleteMessages(List<string> ltMessageIds);

        /// <summary>
        /// Deletes all messages from the internal notification database.
        /// </summary>
        void DeleteAllMessages();

        /// <summary>
        /// Gets a message from the internal backlog.
        /// </summary>
        /// <returns>A list of all available messages.</returns>
        List<Message> GetMessages();

        /// <summary>
        /// Returns the notification packet as an XmlReader.
        /// </summary>
        /// <returns>An XmlReader.</returns>
        XmlReader GetXmlReader();
    }
}
