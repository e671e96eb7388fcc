using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a subscribable object.
    /// </summary>
    public partial interface ISubscribable : ISubscribableBase, IObject
    {
        /// <summary>
        /// The overload without a name checks a user not given here, while the other checks the
        /// named user.
        /// </summary>
        bool IsSubscribed();
        bool IsSubscribed(string userName);
        void Subscribe(string userName);

        /// <summary>
        /// Passes the notification on to every subscriber of the object.
        /// </summary>
        void Notify(Notification pNotification);
    }
}
