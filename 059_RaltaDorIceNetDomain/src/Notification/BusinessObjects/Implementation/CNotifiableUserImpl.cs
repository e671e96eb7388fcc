/*
 * Gives user objects of type "IceNet.UserManagement.User" a notification inbox; the nested factory
 * is registered for that type under two interfaces and wraps the base implementation. Messages
 * live in a separate notification-messages object linked from the user by a forward
 * "IceNet.Notification.UserMessages" relationship. TryGetUserMessages finds that object, and
 * AddMessage creates it on first use. Reading messages and setting the send flag do nothing when
 * it is absent. On destroy, the linked object is removed too, but only when the notification
 * package exists.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Domain.UserManagement;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
    /// <see cref="INotifiableUser"/>
    public class CNotifiableUserImpl : CObjectImplBase, INotifiableUser
    {
        /// <see cref="INotifiableUser"/>
        [ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(INotifiableUser))]
        [ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(IObjectEventDestroyImpl))]
        public class CNotifiableUserImplFactory : IObjectImplFactory
        {
            public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
            {
                return new CNotifiableUserImpl(pRepository, pBaseImpl);
            }
        }

        /// <see cref="INotifiableUser"/>
        public CNotifiableUserImpl(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <see cref="INotifiableUser"/>
        public void BeforeDestroy()
        {
            INotificationMessages lMessages;
            // The && short-circuits, so the relationship lookup runs only when the notification
            // package is present.
            if (ModelUtils.ExistsPackageName(this.Repository, "IceNet.Notification")
                && TryGetUserMessages(out lMessages))
            {
                lMessages.Destroy();
            }
        }

        /// <see cref="INotifiableUser"/>
        public void AddMessage(Message pMessage)
        {
            // The first message for a user creates and links the messages object.
            getOrCreateMessages().AddMessage(pMessage);
        }

        /// <see cref="INotifiableUser"/>
        public void SendImmediately()
        {
            INotificationMessages lMessages;
            // With no messages object yet, the flag has nowhere to live and the call is a no-op.
            if (TryGetUserMessages(out lMessages))
            {
                lMessages.SendImmediately = true;
            }
        }

        /// <see cref="INotifiableUser"/>
        public List<Message> GetMessages()
        {
            INotificationMessages lMessages;
            if (TryGetUserMessages(out lMessages))
            {
                return lMessages.GetMessages();
            }

            // Callers get an empty list, never null, when the user has no messages object.
            return new List<Message>(0);
        }

        /// <see cref="INotifiableUser"/>
        public Boolean TryGetUserMessages(out INotificationMessages pMessages)
        {
            pMessages = null;
            IRelType lRelType = this.Repository.GetRelTypeByName("IceNet.Notification.UserMessages");
            IRelationship lRelationship;
            // Only the forward direction, from user to messages, is followed; pMessages stays null
            // unless a single relationship is found.
            if (TryGetSingleRelationship(lRelType, RelDirection.Forward, out lRelationship))
            {
                pMessages = lRelationship.ObjectTo.Cast<INotificationMessages>();
            }

            // Success is judged by pMessages, so a relationship whose target casts to null also
            // returns false.
            return pMessages != null;
        }

        private INotificationMessages getOrCreateMessages()
        {
            INotificationMessages lMessages = null;

            if (!TryGetUserMessages(out lMessages))
            {
                // The object goes in the user-management folder and is named after the user, e.g.
                // "Admin" gives "Admin Notification Messages".
                lMessages = this.Repository.GetObjTypeByName("IceNet.Notification.NotificationMessages").Create<INotificationMessages>(UserManagementUtils.GetUserManagementFolder((IDatabaseRepository)this.Repository), this.Name + " Notification Messages", "");
                // Linking right after creation lets later TryGetUserMessages calls find this
                // object instead of creating another.
                this.Repository.GetRelTypeByName("IceNet.Notification.UserMessages").CreateRelationship(this, lMessages, "");

            }

            return lMessages;
        }

    }
}
