/*
 * Base business object for a notification config, exposing its Name and Description and managing
 * its links in the SystemMessages relationship type, which connects configs to other configs.
 * SetAttributes and GetAttributes move Id, Name and Description between the object and a
 * NotificationConfigAttributeSet. The relationship members come in two mirrored groups: the plain
 * ones treat this object as the source and read ObjectTo, the Reverse ones treat it as the target
 * and read ObjectFrom. Each read or change queries the current relationships, and the class keeps
 * no fields of its own.
 */
using System;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
	public abstract class CNotificationConfigImplBase : RaltaDor.IceNet.Sdk.Implementation.CObjectImplBase, INotificationConfigBase, RaltaDor.IceNet.Core.Model.IObject
	{
		public CNotificationConfigImplBase(RaltaDor.IceNet.Core.Model.IRepository pRepository, RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl pObject) 
			: base(pRepository, pObject)
		{
		}

		public void SetAttributes(NotificationConfigAttributeSet pAttributes)
		{
			// An attribute set with a null or empty Id skips this check and applies to any object;
			// a non-empty Id must equal this object's Id or an exception is thrown before anything
			// changes.
			if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
				RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);


			// Name and Description differ on empty input: a null or empty Name keeps the current
			// name, while Description is skipped only when null, so an empty string clears it.
			if (!string.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name)
				this.Name = pAttributes.Name;
			if (pAttributes.Description != null && this.Description != pAttributes.Description)
				this.Description = pAttributes.Description;

			RaltaDor.IceNet.Core.Model.AttrValue[] vals = new RaltaDor.IceNet.Core.Model.AttrValue[]{};
			var objTyp = Repository.GetObjTypeByName("IceNet.Notification.NotificationConfig");
		    var attrDefs = objTyp.GetAttrDefs(true);

			SetAttrValues(vals);
		}

		public NotificationConfigAttributeSet GetAttributes()
		{
			NotificationConfigAttributeSet oAttSet = new NotificationConfigAttributeSet();

			GetAttrValues();

			oAttSet.Id = Id;
			oAttSet.Name = Name;
			oAttSet.Description = Description;

			return oAttSet;
		}




		public INotificationConfig[] SystemMessages
		{
			get
			{
				// One array entry per forward relationship of this type, in the order returned; an
				// item linked twice appears twice, and no links gives an empty array.
				RaltaDor.IceNet.Core.Model.IRelationship[] rels = GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward);
				INotificationConfig[] retArr = new INotificationConfig[rels.Length];
				for (int i = 0; i < rels.Length; i++)
				{
					retArr[i] = rels[i].ObjectTo.Cast<INotificationConfig>();
				}

				return retArr;
			}
		}

		public RaltaDor.IceNet.Core.Model.IRelationship AddSystemMessages(INotificationConfig pItem)
		{
			// There is no duplicate check, so calling this twice for the same item creates two
			// relationships, which RemoveSystemMessages would later count as 2.
			return Repository.GetRelTypeByName("IceNet.Notification.SystemMessages").CreateRelationship(this, pItem, "");
		}

		public int RemoveSystemMessages(INotificationConfig pItem)
		{
			RaltaDor.IceNet.Core.Model.IRelationship[] rels = GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward);
			int remCount = 0;
			// Matching is by Id, so every link to the item is destroyed and the return value says
			// how many; an item that is not linked returns 0.
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in rels)
				if (rel.ObjectTo.Id == pItem.Id)
				{
					rel.Destroy();
					remCount++;
				}

			return remCount;
		}

		public void ClearSystemMessages()
		{
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward))
				rel.Destroy();
		}
		
		public bool ContainsSystemMessages(INotificationConfig pItem)
		{
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward))
				if (rel.ObjectTo.Id == pItem.Id)
					return true;

			return false;
		}

		/// <summary>
		/// This mirrors SystemMessages: a.AddSystemMessages(b) and b.AddSystemMessagesReverse(a)
		/// both create the relationship from a to b, which b lists here.
		/// </summary>
		public INotificationConfig[] SystemMessagesReverse
		{
			get
			{
				RaltaDor.IceNet.Core.Model.IRelationship[] rels = GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Reverse);
				INotificationConfig[] retArr = new INotificationConfig[rels.Length];
				for (int i = 0; i < rels.Length; i++)
				{
					retArr[i] = rels[i].ObjectFrom.Cast<INotificationConfig>();
				}

				return retArr;
			}
		}

		public RaltaDor.IceNet.Core.Model.IRelationship AddSystemMessagesReverse(INotificationConfig pItem)
		{
			return Repository.GetRelTypeByName("IceNet.Notification.SystemMessages").CreateRelationship(pItem, this, "");
		}

		public int RemoveSystemMessagesReverse(INotificationConfig pItem)
		{
			RaltaDor.IceNet.Core.Model.IRelationship[] rels = GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Reverse);
			int remCount = 0;
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in rels)
				if (rel.ObjectFrom.Id == pItem.Id)
				{
					rel.Destroy();
					remCount++;
				}

			return remCount;
		}

		public void ClearSystemMessagesReverse()
		{
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Reverse))
				rel.Destroy();
		}
		
		public bool ContainsSystemMessagesReverse(INotificationConfig pItem)
		{
			foreach(RaltaDor.IceNet.Core.Model.IRelationship rel in GetRelationships("IceNet.Notification.SystemMessages", RaltaDor.IceNet.Core.Model.RelDirection.Reverse))
				if (rel.ObjectFrom.Id == pItem.Id)
					return true;

			return false;
		}

	}
}
