/*
 * Wraps a repository object as a unit dimension, with two string attributes, CatalogSymbol and
 * CatalogName, and the links that unit objects hold to it. Attribute access goes through the base
 * class's TryGetAttrValue and SetAttrValue, keyed by object type name and attribute name, so no
 * state is kept in fields here. SetAttributes and GetAttributes move Id, Name, Description and
 * both attributes in one batch through a UnitDimensionAttributeSet. The relationship members query
 * links of one type name in the reverse direction, where the unit is the ObjectFrom end.
 */
using System;
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
	public abstract class CUnitDimensionImplBase : CObjectImplBase, IUnitDimensionBase
	{
		public CUnitDimensionImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}
		
		// <summary>
        // Get or Set attribute CatalogSymbol value.
        // </summary>
		public string CatalogSymbol
		{
			get
			{
				string loValue;
				// The found flag is discarded, so an unassigned attribute returns whatever
				// TryGetAttrValue leaves in the out value; use TryGetCatalogSymbol or
				// IsCatalogSymbolAssigned to tell the cases apart.
				TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", out loValue);
				return loValue;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", value);
			}
		}
		
		// <summary>
        // Try to get attribute CatalogSymbol value.
        // </summary>
		public bool TryGetCatalogSymbol(out string value)
		{
			return TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", out value);
		}
		
		// <summary>
        // Indicates if attribute CatalogSymbol has value assigned.
        // </summary>
		public bool IsCatalogSymbolAssigned
		{
			get
			{
				string loValue;
				return TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", out loValue);
			}
			set
			{
				// Setting true keeps an existing value and fills only a missing one with
				// ModelUtils' string default; setting false writes null. With CatalogSymbol
				// already "L", setting true leaves "L" untouched.
				if (value)
				{
					if (!IsCatalogSymbolAssigned)
					{
						SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", ModelUtils.GetDefaultValue(AttrValueType.String));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol", null);
				}
			}
		}
		
		// <summary>
        // Get or Set attribute CatalogName value.
        // </summary>
		public string CatalogName
		{
			get
			{
				string loValue;
				TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", out loValue);
				return loValue;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", value);
			}
		}
		
		// <summary>
        // Try to get attribute CatalogName value.
        // </summary>
		public bool TryGetCatalogName(out string value)
		{
			return TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", out value);
		}
		
		// <summary>
        // Indicates if attribute CatalogName has value assigned.
        // </summary>
		public bool IsCatalogNameAssigned
		{
			get
			{
				string loValue;
				return TryGetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", out loValue);
			}
			set
			{
				if (value)
				{
					if (!IsCatalogNameAssigned)
					{
						SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", ModelUtils.GetDefaultValue(AttrValueType.String));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.UnitDimension", "CatalogName", null);
				}
			}
		}
		
		// <summary>
        // Set attribute values.
        // </summary>
		public void SetAttributes(UnitDimensionAttributeSet pAttributes)
		{
			// A null or empty Id skips this check, so such a set can be applied to any object; a
			// non-empty Id must equal this object's Id.
			if (!string.IsNullOrEmpty(pAttributes.Id))
			{
				if (pAttributes.Id != Id)
				{
					ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
				}
			}
			
			// Slot 0 takes CatalogSymbol and slot 1 CatalogName; each slot's AttrDef stays null
			// until the loop finds its definition, which the checks after the loop rely on.
			AttrValue[] loAttrValues = new AttrValue[2];
			
			// Set internals
			
			if (!string.IsNullOrEmpty(pAttributes.Name))
			{
				if (Name != pAttributes.Name)
				{
					Name = pAttributes.Name;
				}
			}

			// Unlike Name, which is skipped when empty, Description is applied for any non-null
			// value including the empty string, so Description can be cleared but Name cannot.
			if (pAttributes.Description != null)
			{
				if (Description != pAttributes.Description)
				{
					Description = pAttributes.Description;
				}
			}

			// Set externals
			
			IObjType loObjType = Repository.GetObjTypeByName("IceNet.UnitOfMeasure.UnitDimension");
			// Name and Description are already written here, so they stay changed if the check
			// after the loop stops the update.
			IAttrDef[] loAttrDefs = loObjType.GetAttrDefs(true); 
			IAttrDef loSearchAttrDef;
			for (int i = 0; i < loAttrDefs.Length; i++)
			{
				loSearchAttrDef = loAttrDefs[i];
				
				// Both the owning type name and the attribute name must match, so a same-named
				// attribute owned by another type in the list is not taken.
				if (loSearchAttrDef.ObjType.Name == "IceNet.UnitOfMeasure.UnitDimension" && loSearchAttrDef.Name == "CatalogSymbol")
				{
					loAttrValues[0].AttrDef = loSearchAttrDef;
					loAttrValues[0].Value = pAttributes.CatalogSymbol;
					loAttrValues[0].IsValueAssigned = pAttributes.IsCatalogSymbolAssigned;
				}
				else if (loSearchAttrDef.ObjType.Name == "IceNet.UnitOfMeasure.UnitDimension" && loSearchAttrDef.Name == "CatalogName")
				{
					loAttrValues[1].AttrDef = loSearchAttrDef;
					loAttrValues[1].Value = pAttributes.CatalogName;
					loAttrValues[1].IsValueAssigned = pAttributes.IsCatalogNameAssigned;
				}
			}

			// Only the first missing definition is reported; when both are absent, only
			// CatalogSymbol is named.
			if (loAttrValues[0].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.UnitDimension", "CatalogSymbol");
			}
			else if (loAttrValues[1].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.UnitDimension", "CatalogName");
			}

			SetAttrValues(loAttrValues);
		}
		
		// <summary>
        // Get attribute values.
        // </summary>
		public UnitDimensionAttributeSet GetAttributes()
		{
			UnitDimensionAttributeSet loAttributes = new UnitDimensionAttributeSet();
			// Values are identified by type and attribute name, not by position; attributes not
			// returned leave the set's fields at their defaults.
			AttrValue[] loAttrValues = GetAttrValues();

			loAttributes.Id = Id;
			loAttributes.Name = Name;
			loAttributes.Description = Description;

			for (int i = 0; i < loAttrValues.Length; i++)
			{
				if (loAttrValues[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.UnitDimension" && loAttrValues[i].AttrDef.Name == "CatalogSymbol")
				{
					loAttributes.CatalogSymbol = (string)loAttrValues[i].Value;
					loAttributes.IsCatalogSymbolAssigned = loAttrValues[i].IsValueAssigned;
				}
				else if (loAttrValues[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.UnitDimension" && loAttrValues[i].AttrDef.Name == "CatalogName")
				{
					loAttributes.CatalogName = (string)loAttrValues[i].Value;
					loAttributes.IsCatalogNameAssigned = loAttrValues[i].IsValueAssigned;
				}
			}

			return loAttributes;
		}
		
		// <summary>
        // Gets an array of IUnit objects related to this one over relationship for property UnitDimension specified in definition.
        // </summary>
		public IUnit[] UnitDimensionReverse
		{
			get
			{
				// Reverse direction makes this dimension the ObjectTo end, so each unit is read
				// from ObjectFrom; with no links the result is an empty array.
				IRelationship[] loRelationships = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Reverse);
				IUnit[] loObjectsArray = new IUnit[loRelationships.Length];
				for (int i = 0; i < loRelationships.Length; i++)
				{
					loObjectsArray[i] = loRelationships[i].ObjectFrom.Cast<IUnit>();
				}
				return loObjectsArray;
			}
		}
		
		// <summary>
        // Adds new relationship to IUnit object connected to this one over UnitDimension.
        // Relationship is created in Repository.
        // </summary>
		public IRelationship AddUnitDimensionReverse(IUnit pItem)
		{
			IRelType loRelType = Repository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitDimension");
			IRelationship loRel = loRelType.CreateRelationship(pItem, this, "");
			return loRel;
		}
		
		// <summary>
        // Removes relationship to specified IUnit object which is connected to this object over UnitDimension.
        // </summary>
		public int RemoveUnitDimensionReverse(IUnit pItem)
		{
			IRelationship[] loRelationships = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Reverse);
			int loRemovedCount = 0;
			foreach (IRelationship loDef in loRelationships)
			{
				// Units are matched by Id, not reference, and every matching link is destroyed, so
				// the count includes duplicates and is 0 when the unit is not linked.
				if (loDef.ObjectFrom.Id == pItem.Id)
				{
					loDef.Destroy();
					loRemovedCount++;
				}
			}
			return loRemovedCount;
		}

		// <summary>
        // Removes all relationship to IUnit object which is connected to this object over UnitDimension.
        // </summary>
		public void ClearUnitDimensionReverse()
		{
			IRelationship[] loRelationships = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Reverse);
			foreach (IRelationship loDef in loRelationships)
			{
				loDef.Destroy();
			}
		}
		
		// <summary>
        // Indicates if specified IUnit is connected to this one over UnitDimension.
        // </summary>
		public bool ContainsUnitDimensionReverse(IUnit pItem)
		{
			IRelationship[] loRelationships = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Reverse);
			foreach (IRelationship loRel in loRelationships)
			{
				if (loRel.ObjectFrom.Id == pItem.Id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
