using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	/// <summary>
	/// Subscribable object: its subscribers are the user objects linked to it by
	/// "IceNet.Subscription.Subscription" (from the subscriber to the subscribed object, so they
	/// are read backward from here).
	/// </summary>
	public class CSubscribableImpl : CObjectImplBase, ISubscribable
	{
		public CSubscribableImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}

		#region Attribute Set Functions

		/// <summary>
		/// Null fields of the set leave the object's value as it is; the id cannot be set.
		/// </summary>
		public void SetAttributes(SubscribableAttributeSet pAttributes)
		{
			if (pAttributes.Name != null)
				Name = pAttributes.Name;
			if (pAttributes.Description != null)
				Description = pAttributes.Description;
		}

		public SubscribableAttributeSet GetAttributes()
		{
			return new SubscribableAttributeSet() { Id = Id, Name = Name, Description = Description };
		}

		#endregion

		#region Relationship Subscribers

		public IUser[] Subscribers
		{
			get
			{
				IRelationship[] vItemRels = GetRelationships(SubscriptionConstants.RelType.Subscription, RelDirection.Reverse);
				IUser[] vReturnList = new IUser[vItemRels.Length];
				for (int i = 0; i < vItemRels.Length; i++)
				{
					vReturnList[i] = vItemRels[i].ObjectFrom.Cast<IUser>();
				}
				return vReturnList;
			}
		}

		/// <summary>
		/// The link goes from the user to this object, as ISubscriber.AddSubscription makes it.
		/// </summary>
		public IRelationship AddSubscribers(IUser pItem)
		{
			IRelType vRelType = Repository.GetRelTypeByName(SubscriptionConstants.RelType.Subscription);
			return vRelType.CreateRelationship(pItem, this, "");
		}

		/// <summary>
		/// Users are compared by Id; returns how many links were destroyed.
		/// </summary>
		public int RemoveSubscribers(IUser pItem)
		{
			int vCountRemoved = 0;
			foreach (IRelationship vRel in GetRelationships(SubscriptionConstants.RelType.Subscription, RelDirection.Reverse))
			{
				if (vRel.ObjectFrom.Id == pItem.Id)
				{
					vRel.Destroy();
					vCountRemoved++;
				}
			}
			return vCountRemoved;
		}

		public void ClearSubscribers()
		{
			foreach (IRelationship vRel in GetRelationships(SubscriptionConstants.RelType.Subscription, RelDirection.Reverse))
			{
				vRel.Destroy();
			}
		}

		public bool ContainsSubscribers(IUser pItem)
		{
			foreach (IRelationship vRel in GetRelationships(SubscriptionConstants.RelType.Subscription, RelDirection.Reverse))
			{
				if (vRel.ObjectFrom.Id == pItem.Id)
					return true;
			}
			return false;
		}

		#endregion

		#region Subscription

		/// <summary>
		/// Checks the user of the current update context.
		/// </summary>
		public bool IsSubscribed()
		{
			return IsSubscribed(((IDatabaseRepository)Repository).UpdateContext.UserName);
		}

		/// <summary>
		/// A user without a user object has subscribed to nothing.
		/// </summary>
		public bool IsSubscribed(string userName)
		{
			IUser pUser;
			return UserManagementUtils.TryGetUserObject((IDatabaseRepository)Repository, userName, out pUser) && ContainsSubscribers(pUser);
		}

		/// <summary>
		/// Subscribing twice leaves one subscription.
		/// </summary>
		public void Subscribe(string userName)
		{
			IUser pUser = UserManagementUtils.GetUserObject((IDatabaseRepository)Repository, userName);
			if (!ContainsSubscribers(pUser))
				AddSubscribers(pUser);
		}

		public void Notify(Notification pNotification)
		{
			foreach (IRelationship vRel in GetRelationships(SubscriptionConstants.RelType.Subscription, RelDirection.Reverse))
			{
				vRel.ObjectFrom.Cast<ISubscriber>().Notify(pNotification);
			}
		}

		#endregion
	}
}
