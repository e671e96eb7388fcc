using System;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;

using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// Base for a worker configuration object. Subclasses supply the destroy, update and
	/// post-update hooks; the attribute and reference accessors here are shared.
	/// </summary>
	public abstract class CWorkerConfigImplBase : CObjectImplBase, IWorkerConfigBase, IObject
	, IObjectEventDestroyImpl
	, IObjectEventImpl
	, IObjectEventUpdateImpl
	{
		/// <summary>
		/// Causes the object to execute required actions before it is destroyed.
		/// </summary>
		public abstract void BeforeDestroy();

		/// <summary>
		/// Causes the object to execute required actions before it is updated.
		/// </summary>
		/// <param name="name">The new object name</param>
		/// <param name="description">The new object description</param>
		public abstract void BeforeUpdate(string name, string description);

		/// <summary>
		/// Handles all post attribute value updates made.
		/// </summary>
		/// <param name="aUpdates">An array holding the attribute value updates made</param>
		public abstract void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates);

		
		
		public CWorkerConfigImplBase(IRepository pRepository, IObjectImpl pObject)
			: base(pRepository, pObject)
		{
			
		}

		/// <summary>
		/// Gets or sets the value of attribute NotificationInterval.
		/// </summary>
		public string NotificationInterval
		{
			get
			{
				String retVal;
				// The result is ignored, so an unassigned value reads as whatever default
				// TryGetAttrValue yields. Use IsNotificationIntervalAssigned to tell the two cases
				// apart.
				TryGetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", out retVal);
				return retVal;
			}
		    
			set
			{
				SetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", value);
			}
		}
	    
		/// <summary>
		/// Attempts to retrieve the value of attribute NotificationInterval.
		/// </summary>
		/// <returns>True if the attribute value has been assigned and could be retrieved, otherwise false</returns>
		/// <param name="value">Variable that receives the attribute value or the default value if it is not assigned</param>
		public bool TryGetNotificationInterval(out String value)
		{
			return TryGetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", out value);
		}
		
		/// <summary>
		/// Gets or sets the state of value assignment of attribute NotificationInterval
		/// </summary>
		public bool IsNotificationIntervalAssigned
		{
			get
			{
				String val;
				return TryGetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", out val);
			}
		    
			set
			{
				// Setting true keeps an existing value and writes the type default only when
				// nothing is assigned. Setting false clears the value by writing null.
				if (value && !IsNotificationIntervalAssigned)
				{
					SetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", ModelUtils.GetDefaultValue(AttrValueType.String));
				}
				else if (!value)
				{
					SetAttrValue("IceNet.BatchHub.WorkerConfig", "NotificationInterval", null);
				}
			}
		}
		
		/// <summary>
		/// Sets the attribute values.
		/// </summary>
		/// <param name="pAttributes">WorkerConfigAttributeSet that contains the values to be set</param>
		public void SetAttributes(WorkerConfigAttributeSet pAttributes)
		{
			// A null or empty Id in the set skips this check, so such a set can be applied to any
			// object.
			if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
			{
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
			}

			// An empty Name leaves the name unchanged. Description differs: only null leaves it
			// alone, so an empty string clears it.
			if (!String.IsNullOrEmpty(pAttributes.Name))
			{
				if (Name != pAttributes.Name)
				{
					Name = pAttributes.Name;
				}
			}

			if (pAttributes.Description != null)
			{
				if (Description != pAttributes.Description)
				{
					Description = pAttributes.Description;
				}
			}

		    // One slot per mapped attribute. AttrDef stays null unless the model defines the
		    // attribute, which is checked below.
		    var attrValues = new AttrValue[1];

			foreach (var attrDef in Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig").GetAttrDefs(true))
			{
				// The owning-type check keeps only the definition declared on WorkerConfig itself.
				if (attrDef.ObjType.Name == "IceNet.BatchHub.WorkerConfig" && attrDef.Name == "NotificationInterval")
				{
						attrValues[0].AttrDef = attrDef;
						attrValues[0].Value = pAttributes.NotificationInterval;
						attrValues[0].IsValueAssigned = pAttributes.IsNotificationIntervalAssigned;
				}
			}

		    if (attrValues[0].AttrDef == null)
		    {
		        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.WorkerConfig", "NotificationInterval");
		    }

		    SetAttrValues(attrValues);
		}
	    
		/// <summary>
		/// Gets the attribute values that are mapped in an attribute set.
		/// </summary>
		/// <returns>An attribute set instance holding the attribute values</returns>
		public WorkerConfigAttributeSet GetAttributes()
		{
			var attrs = new WorkerConfigAttributeSet();

			var attrValues = GetAttrValues();

			attrs.Id = Id;
			attrs.Name = Name;
			attrs.Description = Description;

			// Only the mapped attribute is copied. If it is missing from the values, the set keeps
			// its defaults.
			for (var i = 0; i < attrValues.Length; i++)
			{
				if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.WorkerConfig" && attrValues[i].AttrDef.Name == "NotificationInterval")
				{
					attrs.NotificationInterval = (string)attrValues[i].Value;
					attrs.IsNotificationIntervalAssigned = attrValues[i].IsValueAssigned;
				}
			}

			return attrs;
		}


		/// <summary>
		/// Gets or sets the value of reference WorkerStatus.
		/// </summary>
		public IWorkerStatus WorkerStatus
		{
			get
			{
				IWorkerStatus retVal = null;
				var rels = GetRelationships("IceNet.BatchHub.WorkerStatus", RelDirection.Forward);

				// Zero relationships give null. More than one breaks the single-reference rule and
				// throws.
				if (rels.Length == 1)
				{
					retVal = rels[0].ObjectTo.Cast<IWorkerStatus>();
				}
				else if (rels.Length > 1)
				{
				    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerStatus", "IceNet.BatchHub.WorkerStatus", RelDirection.Forward);
				}

				return retVal;
			}
		    
			set
			{
				var reltype = Repository.GetRelTypeByName("IceNet.BatchHub.WorkerStatus");
				var rels = GetRelationships("IceNet.BatchHub.WorkerStatus", RelDirection.Forward);

				// The current link is removed first, so at most one outgoing link exists.
				// Assigning null only removes it.
				if (rels.Length == 1)
				{
					rels[0].Destroy();
				}
				else if (rels.Length > 1)
				{
				    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerStatus", "IceNet.BatchHub.WorkerStatus", RelDirection.Forward);
				}

				if (value != null)
				{
					reltype.CreateRelationship(this, value, "");
				}
			}
		}
		

	}
}
