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
	/// Base for a worker status object. Its only reference is the incoming link from a worker
	/// configuration.
	/// </summary>
	public abstract class CWorkerStatusImplBase : CObjectImplBase, IWorkerStatusBase, IObject
	{
		public CWorkerStatusImplBase(IRepository pRepository, IObjectImpl pObject)
			: base(pRepository, pObject)
		{
		}

		/// <summary>
		/// Gets or sets the value of attribute LastActive.
		/// </summary>
		public DateTime LastActive
		{
			get
			{
				DateTime retVal;
				// An unassigned value reads as whatever default TryGetAttrValue yields. Check
				// IsLastActiveAssigned to tell the two cases apart.
				TryGetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", out retVal);
				return retVal;
			}
		    
			set
			{
				SetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", value);
			}
		}
	    
		/// <summary>
		/// Attempts to retrieve the value of attribute LastActive.
		/// </summary>
		/// <returns>True if the attribute value has been assigned and could be retrieved, otherwise false</returns>
		/// <param name="value">Variable that receives the attribute value or the default value if it is not assigned</param>
		public bool TryGetLastActive(out DateTime value)
		{
			return TryGetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", out value);
		}
		
		/// <summary>
		/// Gets or sets the state of value assignment of attribute LastActive
		/// </summary>
		public bool IsLastActiveAssigned
		{
			get
			{
				DateTime val;
				return TryGetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", out val);
			}
		    
			set
			{
				// True keeps an existing timestamp and writes the type default only when none is
				// assigned. False clears it.
				if (value && !IsLastActiveAssigned)
				{
					SetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
				}
				else if (!value)
				{
					SetAttrValue("IceNet.BatchHub.WorkerStatus", "LastActive", null);
				}
			}
		}
		
		/// <summary>
		/// Sets the attribute values.
		/// </summary>
		/// <param name="pAttributes">WorkerStatusAttributeSet that contains the values to be set</param>
		public void SetAttributes(WorkerStatusAttributeSet pAttributes)
		{
			// This follows the same rules as the configuration's SetAttributes. An empty Id skips
			// the check, and an empty Name or a null Description leaves those unchanged.
			if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
			{
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
			}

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

		    // AttrDef stays null unless the model defines LastActive. In that case the check below
		    // throws instead of writing an empty slot.
		    var attrValues = new AttrValue[1];

			foreach (var attrDef in Repository.GetObjTypeByName("IceNet.BatchHub.WorkerStatus").GetAttrDefs(true))
			{
				if (attrDef.ObjType.Name == "IceNet.BatchHub.WorkerStatus" && attrDef.Name == "LastActive")
				{
						attrValues[0].AttrDef = attrDef;
						attrValues[0].Value = pAttributes.LastActive;
						attrValues[0].IsValueAssigned = pAttributes.IsLastActiveAssigned;
				}
			}

		    if (attrValues[0].AttrDef == null)
		    {
		        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.WorkerStatus", "LastActive");
		    }

		    SetAttrValues(attrValues);
		}
	    
		/// <summary>
		/// Gets the attribute values that are mapped in an attribute set.
		/// </summary>
		/// <returns>An attribute set instance holding the attribute values</returns>
		public WorkerStatusAttributeSet GetAttributes()
		{
			var attrs = new WorkerStatusAttributeSet();

			var attrValues = GetAttrValues();

			attrs.Id = Id;
			attrs.Name = Name;
			attrs.Description = Description;

			for (var i = 0; i < attrValues.Length; i++)
			{
				if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.WorkerStatus" && attrValues[i].AttrDef.Name == "LastActive")
				{
					attrs.LastActive = (DateTime)attrValues[i].Value;
					attrs.IsLastActiveAssigned = attrValues[i].IsValueAssigned;
				}
			}

			return attrs;
		}


		/// <summary>
		/// Gets or sets the value of reference WorkerStatusReverse.
		/// </summary>
		public IWorkerConfig WorkerStatusReverse
		{
			get
			{
				IWorkerConfig retVal = null;
				// This is the same relationship type the configuration follows as outgoing, read
				// here from the other end.
				var rels = GetRelationships("IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);

				if (rels.Length == 1)
				{
					retVal = rels[0].ObjectFrom.Cast<IWorkerConfig>();
				}
				else if (rels.Length > 1)
				{
				    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerConfig", "IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);
				}

				// Unlike the configuration side, a missing link throws here, because a status must
				// have a configuration. Use TryGetWorkerStatusReverse where none may exist.
				if (retVal == null)
				{
				    ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerConfig", "IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);
				}

				return retVal;
			}
		    
			set
			{
				var reltype = Repository.GetRelTypeByName("IceNet.BatchHub.WorkerStatus");
				var rels = GetRelationships("IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);

				// The existing incoming link is removed before the new configuration is linked,
				// which keeps at most one.
				if (rels.Length == 1)
				{
					rels[0].Destroy();
				}
				else if (rels.Length > 1)
				{
				    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerConfig", "IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);
				}

				if (value != null)
				{
					// The configuration stays the source of the link, matching the direction its
					// WorkerStatus property reads.
					reltype.CreateRelationship(value, this, "");
				}
			}
		}
		
		/// <summary>
		/// Attempts to retrieve the value of reference WorkerStatusReverse.
		/// </summary>
		/// <returns>True if the reference value has been assigned and could be retrieved, otherwise false</returns>
		/// <param name="pItem">Variable that receives the referenced object</param>
		public bool TryGetWorkerStatusReverse(out IWorkerConfig pItem)
		{
			pItem = null;
			var rels = GetRelationships("IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);
			
			if (rels.Length == 1)
			{
				// This yields false when there is no link or the source is not an IWorkerConfig.
				// More than one link still throws.
				rels[0].ObjectFrom.TryCast<IWorkerConfig>(out pItem);
			}
			else if (rels.Length > 1)
			{
			    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.WorkerConfig", "IceNet.BatchHub.WorkerStatus", RelDirection.Reverse);
			}

			return (pItem != null);
		}
		
	}
}
