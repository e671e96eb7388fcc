/*
 * Wraps a repository object as a unit, with three string attributes (Definition, CatalogSymbol,
 * CatalogName) and a forward link to one unit dimension. Attribute access goes through the base
 * class's TryGetAttrValue and SetAttrValue using type, attribute-name and value-type constants
 * from Core.UnitOfMeasure.Model.CUnit, so nothing is stored in fields here. SetAttributes and
 * GetAttributes copy Id, Name, Description and all three attributes between the object and a
 * UnitAttributeSet in one batch. The UnitDimension property treats the forward relationship as
 * single-valued, replacing existing links when set.
 */
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
	public abstract class CUnitImplBase : CObjectImplBase, IUnitBase
	{
		public CUnitImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}
		
		// <summary>
        // Get or Set attribute Definition value.
        // </summary>
		public string Definition
		{
			get
			{
				string loValue;
				// The found flag is ignored, so an unassigned Definition returns whatever
				// TryGetAttrValue leaves in the out value; use TryGetDefinition or
				// IsDefinitionAssigned to tell the cases apart.
				TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, out loValue);
				return loValue;
			}
			set
			{
				SetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, value);
			}
		}
		
		// <summary>
        // Try to get attribute Definition value.
        // </summary>
		public bool TryGetDefinition(out string value)
		{
			return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, out value);
		}
		
		// <summary>
        // Indicates if attribute Definition has value assigned.
        // </summary>
		public bool IsDefinitionAssigned
		{
			get
			{
				string loValue;
				return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, out loValue);
			}
			set
			{
				// Setting true keeps an existing value and fills only a missing one with
				// ModelUtils' default for the attribute's value type; setting false writes null.
				// With Definition already "kg", true leaves it unchanged.
				if (value)
				{
					if (!IsDefinitionAssigned)
					{
						SetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, ModelUtils.GetDefaultValue(Core.UnitOfMeasure.Model.CUnit.Definition.AT));
					}
				}
				else
				{
					SetAttrValue(Core.UnitOfMeasure.Model.CUnit.Definition.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN, null);
				}
			}
		}
		
		// <summary>
        // Get or Set attribute CatalogSymbol value.
        // </summary>
		public string CatalogSymbol
		{
			get
			{
				string loValue;
				// Same pattern as Definition: the found flag is discarded.
				TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, out loValue);
				return loValue;
			}
			set
			{
				SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, value);
			}
		}
		
		// <summary>
        // Try to get attribute CatalogSymbol value.
        // </summary>
		public bool TryGetCatalogSymbol(out string value)
		{
			return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, out value);
		}
		
		// <summary>
        // Indicates if attribute CatalogSymbol has value assigned.
        // </summary>
		public bool IsCatalogSymbolAssigned
		{
			get
			{
				string loValue;
				return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, out loValue);
			}
			set
			{
				// Same rule as IsDefinitionAssigned: true only fills a missing value with the type
				// default, false writes null.
				if (value)
				{
					if (!IsCatalogSymbolAssigned)
					{
						SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, ModelUtils.GetDefaultValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AT));
					}
				}
				else
				{
					SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN, null);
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
				TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, out loValue);
				return loValue;
			}
			set
			{
				SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, value);
			}
		}
		
		// <summary>
        // Try to get attribute CatalogName value.
        // </summary>
		public bool TryGetCatalogName(out string value)
		{
			return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, out value);
		}
		
		// <summary>
        // Indicates if attribute CatalogName has value assigned.
        // </summary>
		public bool IsCatalogNameAssigned
		{
			get
			{
				string loValue;
				return TryGetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, out loValue);
			}
			set
			{
				if (value)
				{
					if (!IsCatalogNameAssigned)
					{
						SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, ModelUtils.GetDefaultValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.AT));
					}
				}
				else
				{
					SetAttrValue(Core.UnitOfMeasure.Model.CUnit.CatalogName.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN, null);
				}
			}
		}
		
		// <summary>
        // Set attribute values.
        // </summary>
		public void SetAttributes(UnitAttributeSet pAttributes)
		{
			// A null or empty Id skips the check; a non-empty Id must equal this object's Id
			// before anything is changed.
			if (!string.IsNullOrEmpty(pAttributes.Id))
			{
				if (pAttributes.Id != Id)
				{
					ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
				}
			}
			
			IObjType loObjType = Repository.GetObjTypeByName(Core.UnitOfMeasure.Model.CUnit.Schema.OT);
			// Slots 0, 1 and 2 take Definition, CatalogSymbol and CatalogName; a slot's AttrDef
			// remains null until the loop below finds its definition.
			AttrValue[] loAttrValues = new AttrValue[4];
			
			// Set internals
			
			if (!string.IsNullOrEmpty(pAttributes.Name))
			{
				// Name is applied only when non-empty and different, so an empty Name in the set
				// leaves the current Name in place.
				if (Name != pAttributes.Name)
				{
					Name = pAttributes.Name;
				}
			}

			// Description is applied for any non-null value, including the empty string, so it can
			// be cleared even though Name cannot.
			if (pAttributes.Description != null)
			{
				if (Description != pAttributes.Description)
				{
					Description = pAttributes.Description;
				}
			}

			// Set externals
			
			IAttrDef[] loAttrDefs = loObjType.GetAttrDefs(true); 
			// Name and Description are written before these definitions are searched, so they stay
			// changed if the check after the loop stops the update.
			IAttrDef loSearchAttrDef;
			for (int i = 0; i < loAttrDefs.Length; i++)
			{
				loSearchAttrDef = loAttrDefs[i];
				
				// Each slot is chosen by both the owning type constant and the attribute name
				// constant, so a same-named attribute from another type is not matched.
				if (loSearchAttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.Definition.OT && loSearchAttrDef.Name == Core.UnitOfMeasure.Model.CUnit.Definition.AN)
				{
					loAttrValues[0].AttrDef = loSearchAttrDef;
					loAttrValues[0].Value = pAttributes.Definition;
					loAttrValues[0].IsValueAssigned = pAttributes.IsDefinitionAssigned;
				}
				else if (loSearchAttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT && loSearchAttrDef.Name == Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN)
				{
					loAttrValues[1].AttrDef = loSearchAttrDef;
					loAttrValues[1].Value = pAttributes.CatalogSymbol;
					loAttrValues[1].IsValueAssigned = pAttributes.IsCatalogSymbolAssigned;
				}
				else if (loSearchAttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.CatalogName.OT && loSearchAttrDef.Name == Core.UnitOfMeasure.Model.CUnit.CatalogName.AN)
				{
					loAttrValues[2].AttrDef = loSearchAttrDef;
					loAttrValues[2].Value = pAttributes.CatalogName;
					loAttrValues[2].IsValueAssigned = pAttributes.IsCatalogNameAssigned;
				}
			}

			// Only the first missing definition is named, in slot order; the error uses the Schema
			// type constant rather than each attribute's own type constant.
			if (loAttrValues[0].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(Core.UnitOfMeasure.Model.CUnit.Schema.OT, Core.UnitOfMeasure.Model.CUnit.Definition.AN);
			}
			else if (loAttrValues[1].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(Core.UnitOfMeasure.Model.CUnit.Schema.OT, Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN);
			}
			else if (loAttrValues[2].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(Core.UnitOfMeasure.Model.CUnit.Schema.OT, Core.UnitOfMeasure.Model.CUnit.CatalogName.AN);
			}

			// The values are written in one call, each with its IsValueAssigned flag taken from
			// the attribute set.
			SetAttrValues(loAttrValues);
		}
		
		// <summary>
        // Get attribute values.
        // </summary>
		public UnitAttributeSet GetAttributes()
		{
			UnitAttributeSet loAttributes = new UnitAttributeSet();
			// Each returned value is identified by type and attribute name, not by position;
			// attributes absent from the result leave the set's fields at their defaults, and a
			// non-string value makes the cast throw InvalidCastException.
			AttrValue[] loAttrValues = GetAttrValues();

			loAttributes.Id = Id;
			loAttributes.Name = Name;
			loAttributes.Description = Description;

			for (int i = 0; i < loAttrValues.Length; i++)
			{
				if (loAttrValues[i].AttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.Definition.OT && loAttrValues[i].AttrDef.Name == Core.UnitOfMeasure.Model.CUnit.Definition.AN)
				{
					loAttributes.Definition = (string)loAttrValues[i].Value;
					loAttributes.IsDefinitionAssigned = loAttrValues[i].IsValueAssigned;
				}
				else if (loAttrValues[i].AttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.OT && loAttrValues[i].AttrDef.Name == Core.UnitOfMeasure.Model.CUnit.CatalogSymbol.AN)
				{
					loAttributes.CatalogSymbol = (string)loAttrValues[i].Value;
					loAttributes.IsCatalogSymbolAssigned = loAttrValues[i].IsValueAssigned;
				}
				else if (loAttrValues[i].AttrDef.ObjType.Name == Core.UnitOfMeasure.Model.CUnit.CatalogName.OT && loAttrValues[i].AttrDef.Name == Core.UnitOfMeasure.Model.CUnit.CatalogName.AN)
				{
					loAttributes.CatalogName = (string)loAttrValues[i].Value;
					loAttributes.IsCatalogNameAssigned = loAttrValues[i].IsValueAssigned;
				}
			}

			return loAttributes;
		}
		
		// <summary>
        // Gets the IUnitDimension object related to this one for relationship UnitDimension.
        // </summary>
		public IUnitDimension UnitDimension
		{
			get
			{
				// Only the first forward relationship is used, with the dimension at its ObjectTo
				// end; with none the getter returns null.
				IRelationship[] loRelationships = GetRelationships(Core.UnitOfMeasure.Model.CUnit.UnitDimension.OT, RelDirection.Forward);
				if (loRelationships.Length > 0)
				{
					IUnitDimension loRelObject = loRelationships[0].ObjectTo.Cast<IUnitDimension>();
					return loRelObject;
				}
				else
				{
					return null;
				}
				
			}
			set
			{
				// All existing forward links are destroyed before a new one is made, so this
				// setter leaves at most one dimension link and assigning null just clears them.
				// For example, linked to dimension A and set to B, the A link is removed and one
				// link to B is created.
				IRelationship[] loRelationships = GetRelationships(Core.UnitOfMeasure.Model.CUnit.UnitDimension.OT, RelDirection.Forward);
				foreach (IRelationship loRel in loRelationships)
				{
					loRel.Destroy();
				}

				if (value != null)
				{
					IRelTypeSdk loRelType = Repository.GetRelTypeByName(Core.UnitOfMeasure.Model.CUnit.UnitDimension.OT);
					IRelationship loRel = loRelType.CreateRelationship(this, value);
				}
			}
		}
		
		// <summary>
        // Indicates if specified IUnitDimension is connected over the UnitDimension to this one.
        // </summary>
		public bool ContainsUnitDimension(IUnitDimension pItem)
		{
			IRelationship[] loRelationships = GetRelationships(Core.UnitOfMeasure.Model.CUnit.UnitDimension.OT, RelDirection.Forward);
			foreach (IRelationship loRel in loRelationships)
			{
				// Dimensions are compared by Id, not reference; the first forward link whose
				// target has the same Id returns true.
				if (loRel.ObjectTo.Id == pItem.Id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
