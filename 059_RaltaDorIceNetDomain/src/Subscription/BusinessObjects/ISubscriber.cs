/*
 * Adds to ISubscriberBase two Notify overloads, for plain and localizable notifications.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects {
    public interface ISubscriber : ISubscriberBase, IObject {
        void Notify(Notification pNotification);
        void Notify(LocalizableNotification pNotification);
    }

}
