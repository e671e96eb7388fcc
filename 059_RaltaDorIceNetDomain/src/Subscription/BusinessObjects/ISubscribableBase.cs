using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    /// <summary>
    ///  Defines a common interface for business classes that represent a subscribable object.
    /// </summary>
    public partial interface ISubscribableBase : IObject
    {
        #region Attribute Set Functions

        /// <summary>
        /// Sets the specified attribute set.
        /// </summary>
        void SetAttributes(SubscribableAttributeSet pAttributes);

        /// <summary>
        /// Gets the specified attribute set.
        /// </summary>
        SubscribableAttributeSet GetAttributes();

        #endregion Attribute Set Functions

        #region Relationship Subscribers

        /// <summary>
        /// Gets the related instances of class IUser.
        /// </summary>
        IUser[] Subscribers { get; }

        /// <summary>
        /// Adds the specified instance to this object's reference list.
        /// </summary>
        IRelationship AddSubscribers(IUser pItem);

        /// <summary>
        /// Removes the specified instance from this object's reference list.
        /// </summary>
        /// <returns>Returns the number of removed objects.</returns>
        int RemoveSubscribers(IUser pItem);

        /// <summary>
        /// Removes all instances from this object's reference list.
        /// </summary>
        void ClearSubscribers();

        /// <summary>
        /// Checks whether the specified instance is contained in this object's reference list.
        /// </summary>
        bool ContainsSubscribers(IUser pItem);

        #endregion Relationship Subscribers
    }
}
