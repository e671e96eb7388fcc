/*
 * Declares the messages object of a subscriber. On top of the IMessagesBase attributes it adds,
 * lists, marks as read and removes Notification entries by id list, read state or date, and
 * exposes its content through an XmlReader.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects {
    
    public interface IMessages : IMessagesBase, IObject {
        void AddNotificationMessage(Notification pNotification);
        void RemoveNotificationMessages(List<string> ltNotificationIds);
        void RemoveMarkedAsReadNotificationMessages();
        void RemoveOldNotificationMessages(DateTime oldestToKeep);
        void MarkNotificationMessagesAsRead(List<string> ltNotificationIds);
        List<Notification> GetNotificationMessages();

        XmlReader GetXmlReader();
    }

}
