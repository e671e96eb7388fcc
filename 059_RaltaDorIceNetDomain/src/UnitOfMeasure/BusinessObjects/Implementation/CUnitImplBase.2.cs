/*
 * Exposes a unit of measure as a typed business object on top of the generic attribute and
 * relationship storage inherited from CObjectImplBase. Every attribute accessor reads and writes
 * one named attribute of the object type "IceNet.UnitOfMeasure.Unit" through TryGetAttrValue and
 * SetAttrValue, and each has Try and Assigned companions. SetAttributes and GetAttributes move all
 * nine attributes at once between the object and a UnitAttributeSet, matching attribute
 * definitions by type and attribute name. Named relationship types link the unit to one dimension
 * and to synonym units in both directions.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model.Implementation;


namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
	/// <summary>
	/// Abstract base: the constructor only forwards the repository and the underlying object to
	/// CObjectImplBase, which supplies the attribute and relationship calls used below.
	/// </summary>
	public abstract class CUnitImplBase : CObjectImplBase, IUnitBase
	{
		public CUnitImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}

		public string CatalogSymbol
		{
			// The bool result of TryGetAttrValue is dropped, so the getter returns whatever was
			// left in the out parameter; use TryGetCatalogSymbol or IsCatalogSymbolAssigned to
			// tell whether a value is present.
			get
			{
				string value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", value);
			}
		}

		public bool TryGetCatalogSymbol(out string value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", out value);
		}

		public bool IsCatalogSymbolAssigned
		{
			// Reports only the bool that TryGetAttrValue returns; the fetched value is discarded.
			get
			{
				string value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", out value);
			}
			set
			{
   				// Setting true writes the String type default only when no value is present yet,
   				// so an existing symbol survives; setting false writes null.
   				if (value == true)
   				{
					if (IsCatalogSymbolAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", ModelUtils.GetDefaultValue(AttrValueType.String));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogSymbol", null);
				}
			}
		}

		public string CatalogName
		{
			// Same pattern as CatalogSymbol: the presence result is ignored and the out value is
			// returned as is.
			get
			{
				string value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", value);
			}
		}

		public bool TryGetCatalogName(out string value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", out value);
		}

		public bool IsCatalogNameAssigned
		{
			get
			{
				string value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", out value);
			}
			set
			{
   				// True keeps an existing name and fills a missing one with the String default;
   				// false writes null.
   				if (value == true)
   				{
					if (IsCatalogNameAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", ModelUtils.GetDefaultValue(AttrValueType.String));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "CatalogName", null);
				}
			}
		}

		public bool IsBaseUnit
		{
			// A bool attribute read with the same pattern, so when it is not assigned the caller
			// still gets a bool and can't tell that case from a stored value.
			get
			{
				bool value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", value);
			}
		}

		public bool TryGetIsBaseUnit(out bool value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", out value);
		}

		public bool IsIsBaseUnitAssigned
		{
			get
			{
				bool value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", out value);
			}
			set
			{
   				// True writes the Bool type default only if nothing is stored yet; false writes
   				// null.
   				if (value == true)
   				{
					if (IsIsBaseUnitAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", ModelUtils.GetDefaultValue(AttrValueType.Bool));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsBaseUnit", null);
				}
			}
		}

		public bool IsHidden
		{
			// Read the same way as IsBaseUnit, so a missing value and a stored value can't be told
			// apart here; use TryGetIsHidden for that.
			get
			{
				bool value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", value);
			}
		}

		public bool TryGetIsHidden(out bool value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", out value);
		}

		public bool IsIsHiddenAssigned
		{
			get
			{
				bool value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", out value);
			}
			set
			{
   				// True keeps a stored flag and fills a missing one with the Bool default; false
   				// writes null.
   				if (value == true)
   				{
					if (IsIsHiddenAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", ModelUtils.GetDefaultValue(AttrValueType.Bool));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "IsHidden", null);
				}
			}
		}

		public string BaseUnitSymbol
		{
			// String attribute read and written with the same pattern as CatalogSymbol.
			get
			{
				string value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", value);
			}
		}

		public bool TryGetBaseUnitSymbol(out string value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", out value);
		}

		public bool IsBaseUnitSymbolAssigned
		{
			get
			{
				string value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", out value);
			}
			set
			{
   				// True fills a missing value with the String default; false writes null.
   				if (value == true)
   				{
					if (IsBaseUnitSymbolAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", ModelUtils.GetDefaultValue(AttrValueType.String));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol", null);
				}
			}
		}

		public double A
		{
			// Real attribute stored under the name "A"; like the other getters it returns the out
			// value even when TryGetAttrValue reports no value.
			get
			{
				double value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "A", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "A", value);
			}
		}

		public bool TryGetA(out double value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "A", out value);
		}

		public bool IsAAssigned
		{
			get
			{
				double value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "A", out value);
			}
			set
			{
   				// True writes the Real type default only if no value is present; false writes
   				// null.
   				if (value == true)
   				{
					if (IsAAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "A", ModelUtils.GetDefaultValue(AttrValueType.Real));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "A", null);
				}
			}
		}

		public double B
		{
			// Real attribute "B", handled like A.
			get
			{
				double value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "B", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "B", value);
			}
		}

		public bool TryGetB(out double value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "B", out value);
		}

		public bool IsBAssigned
		{
			get
			{
				double value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "B", out value);
			}
			set
			{
   				// Same rule as IsAAssigned: true fills a missing value with the Real default,
   				// false writes null.
   				if (value == true)
   				{
					if (IsBAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "B", ModelUtils.GetDefaultValue(AttrValueType.Real));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "B", null);
				}
			}
		}

		public double C
		{
			// Real attribute "C", handled like A.
			get
			{
				double value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "C", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "C", value);
			}
		}

		public bool TryGetC(out double value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "C", out value);
		}

		public bool IsCAssigned
		{
			get
			{
				double value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "C", out value);
			}
			set
			{
   				// True keeps an existing value and fills a missing one with the Real default;
   				// false writes null.
   				if (value == true)
   				{
					if (IsCAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "C", ModelUtils.GetDefaultValue(AttrValueType.Real));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "C", null);
				}
			}
		}

		public double D
		{
			// Real attribute "D", handled like A.
			get
			{
				double value;
				TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "D", out value);
				return value;
			}
			set
			{
				SetAttrValue("IceNet.UnitOfMeasure.Unit", "D", value);
			}
		}

		public bool TryGetD(out double value)
		{
	      return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "D", out value);
		}

		public bool IsDAssigned
		{
			get
			{
				double value;
				return TryGetAttrValue("IceNet.UnitOfMeasure.Unit", "D", out value);
			}
			set
			{
   				// True fills a missing value with the Real default; false writes null.
   				if (value == true)
   				{
					if (IsDAssigned == false)
					{
						SetAttrValue("IceNet.UnitOfMeasure.Unit", "D", ModelUtils.GetDefaultValue(AttrValueType.Real));
					}
				}
				else
				{
					SetAttrValue("IceNet.UnitOfMeasure.Unit", "D", null);
				}
			}
		}

		/// <summary>
		/// Applies a whole UnitAttributeSet in one SetAttrValues call after checking identity and
		/// that the model defines all nine attributes.
		/// </summary>
		public void SetAttributes(UnitAttributeSet pAttributes)
		{
			// An empty or null Id in the set skips the identity check; any other Id must equal
			// this object's Id or ExceptionUtils reports the mismatch.
			if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
			// Name is changed only when the set carries a non-empty, different name, so this
			// method can't clear Name; Description is applied when it is non-null, so an empty
			// string does replace it.
			if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
			{
				Name = pAttributes.Name;
			}
			if (pAttributes.Description != null && Description != pAttributes.Description)
			{
				Description = pAttributes.Description;
			}
			// Slots are filled in place without constructing elements, so AttrValue is a value
			// type and every slot starts with a null AttrDef; slot order is fixed: 0
			// CatalogSymbol, 1 CatalogName, 2 IsBaseUnit, 3 IsHidden, 4 BaseUnitSymbol, 5 A, 6 B,
			// 7 C, 8 D.
			AttrValue[] avs = new AttrValue[9];
			foreach (IAttrDef ad in Repository.GetObjTypeByName("IceNet.UnitOfMeasure.Unit").GetAttrDefs(true))
			{
				// Matches on both owning type name and attribute name, so definitions belonging to
				// any other type are skipped; every slot carries its value together with its
				// Assigned flag, so unassigned attributes are sent too.
				if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "CatalogSymbol"){
				    avs[0].AttrDef = ad;
				    avs[0].Value = pAttributes.CatalogSymbol;
				    avs[0].IsValueAssigned = pAttributes.IsCatalogSymbolAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "CatalogName"){
				    avs[1].AttrDef = ad;
				    avs[1].Value = pAttributes.CatalogName;
				    avs[1].IsValueAssigned = pAttributes.IsCatalogNameAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "IsBaseUnit"){
				    avs[2].AttrDef = ad;
				    avs[2].Value = pAttributes.IsBaseUnit;
				    avs[2].IsValueAssigned = pAttributes.IsIsBaseUnitAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "IsHidden"){
				    avs[3].AttrDef = ad;
				    avs[3].Value = pAttributes.IsHidden;
				    avs[3].IsValueAssigned = pAttributes.IsIsHiddenAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "BaseUnitSymbol"){
				    avs[4].AttrDef = ad;
				    avs[4].Value = pAttributes.BaseUnitSymbol;
				    avs[4].IsValueAssigned = pAttributes.IsBaseUnitSymbolAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "A"){
				    avs[5].AttrDef = ad;
				    avs[5].Value = pAttributes.A;
				    avs[5].IsValueAssigned = pAttributes.IsAAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "B"){
				    avs[6].AttrDef = ad;
				    avs[6].Value = pAttributes.B;
				    avs[6].IsValueAssigned = pAttributes.IsBAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "C"){
				    avs[7].AttrDef = ad;
				    avs[7].Value = pAttributes.C;
				    avs[7].IsValueAssigned = pAttributes.IsCAssigned;
				} else if (ad.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && ad.Name == "D"){
				    avs[8].AttrDef = ad;
				    avs[8].Value = pAttributes.D;
				    avs[8].IsValueAssigned = pAttributes.IsDAssigned;
				}
			}
			// Any slot still lacking an AttrDef means the model has no such attribute; only the
			// first missing one in slot order is named, e.g. if both B and D are absent the report
			// names B.
			if (avs[0].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "CatalogSymbol");
			}
			else if (avs[1].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "CatalogName");
			}
			else if (avs[2].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "IsBaseUnit");
			}
			else if (avs[3].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "IsHidden");
			}
			else if (avs[4].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "BaseUnitSymbol");
			}
			else if (avs[5].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "A");
			}
			else if (avs[6].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "B");
			}
			else if (avs[7].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "C");
			}
			else if (avs[8].AttrDef == null)
			{
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UnitOfMeasure.Unit", "D");
			}
			// All nine values are handed over in one call, after the loop and the checks above.
			SetAttrValues(avs);
		}

		/// <summary>
		/// Builds a UnitAttributeSet from the object's Id, Name, Description and every attribute
		/// value returned by GetAttrValues.
		/// </summary>
		public UnitAttributeSet GetAttributes()
		{
			UnitAttributeSet attrs = new UnitAttributeSet();
			AttrValue[] avs = GetAttrValues();
			attrs.Id = Id;
			attrs.Name = Name;
			attrs.Description = Description;
			// Each returned value is matched by type and attribute name; values that match none of
			// the nine names are ignored, and a name that never appears leaves that field at the
			// set's initial value.
			for (int i = 0; i < avs.Length; i++)
			{
				if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "CatalogSymbol")
				{
					// The string casts pass null through; the bool and double casts below unbox,
					// so Value must hold a boxed bool or double there.
					attrs.CatalogSymbol = (string) (avs[i].Value);
					attrs.IsCatalogSymbolAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "CatalogName")
				{
					attrs.CatalogName = (string) (avs[i].Value);
					attrs.IsCatalogNameAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "IsBaseUnit")
				{
					attrs.IsBaseUnit = (bool) (avs[i].Value);
					attrs.IsIsBaseUnitAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "IsHidden")
				{
					attrs.IsHidden = (bool) (avs[i].Value);
					attrs.IsIsHiddenAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "BaseUnitSymbol")
				{
					attrs.BaseUnitSymbol = (string) (avs[i].Value);
					attrs.IsBaseUnitSymbolAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "A")
				{
					attrs.A = (double) (avs[i].Value);
					attrs.IsAAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "B")
				{
					attrs.B = (double) (avs[i].Value);
					attrs.IsBAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "C")
				{
					attrs.C = (double) (avs[i].Value);
					attrs.IsCAssigned = avs[i].IsValueAssigned;
				}
				else if (avs[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasure.Unit" && avs[i].AttrDef.Name == "D")
				{
					attrs.D = (double) (avs[i].Value);
					attrs.IsDAssigned = avs[i].IsValueAssigned;
				}
			}
 			return attrs;
		}

		
		/// <summary>
		/// Single-valued link held as forward relationships of type
		/// "IceNet.UnitOfMeasure.UnitDimension" from this unit.
		/// </summary>
		public RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.IUnitDimension UnitDimension
		{
			get
			{
				IUnitDimension value = null;
				IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward);
				// No relationship yields null; exactly one yields its target cast to
				// IUnitDimension; more than one is reported as a cardinality error.
				if (rels.Length == 1)
				{
					value = rels[0].ObjectTo.Cast<IUnitDimension>();
				}
				else if (rels.Length > 1)
				{
					ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.UnitOfMeasure.UnitDimension", "IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward);
				}
				return value;
			}
			set
			{
				// The relationship type is looked up before anything is destroyed, so the old link
				// is removed first and the new one is then created from this unit to value.
				IRelType relType = Repository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitDimension");
				IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward);
				// An existing single link is destroyed even when value is the same dimension, so
				// reassigning it replaces the link with a new one.
				if (rels.Length == 1)
				{
					rels[0].Destroy();
				}
				else if (rels.Length > 1)
				{
					ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.UnitOfMeasure.UnitDimension", "IceNet.UnitOfMeasure.UnitDimension", RelDirection.Forward);
				}
				// Assigning null only removes the current link.
				if (value != null)
				{
					relType.CreateRelationship(this, value, "");
				}
			}
		}
		
		/// <summary>
		/// Targets of all forward "IceNet.UnitOfMeasure.UnitSynonyms" relationships, one array
		/// entry per relationship, so a unit linked twice appears twice.
		/// </summary>
		public RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.IUnit[] UnitSynonyms
		{
			get
			{
				IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
				IUnit[] values = new IUnit[rels.Length];
				for (int i = 0; i < rels.Length; i++)
				{
					values[i] = rels[i].ObjectTo.Cast<IUnit>();
				}
				return values;
			}
		}
		/// <summary>
		/// Creates a new relationship from this unit to pItem without checking for an existing one,
		/// so repeated calls add duplicate links.
		/// </summary>
		public IRelationship AddUnitSynonyms(IUnit pItem)
		{
			IRelType relType = Repository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitSynonyms");
			return relType.CreateRelationship(this, pItem, "");
		}

		/// <summary>
		/// Compares by Id and destroys every matching link, returning how many were removed; e.g.
		/// two links to the same unit give 2, none gives 0.
		/// </summary>
		public int RemoveUnitSynonyms(IUnit pItem)
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
			int result = 0;
			foreach (IRelationship rel in rels)
			{
				if (rel.ObjectTo.Id == pItem.Id)
				{
					rel.Destroy();
					result++;
				}
			}
			return result;
		}

		/// <summary>
		/// Destroys every forward synonym link fetched at the time of the call.
		/// </summary>
		public void ClearUnitSynonyms()
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
			for(int i = 0; i < rels.Length; i++)
			{
				rels[i].Destroy();
			}
		}

		/// <summary>
		/// Compares by Id and stops at the first match.
		/// </summary>
		public bool ContainsUnitSynonyms(IUnit pItem)
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Forward);
			foreach (IRelationship rel in rels)
			{
				if (rel.ObjectTo.Id == pItem.Id)
				{
					return true;
				}
			}
			return false;
		}

		
		/// <summary>
		/// Same relationship type read in reverse: the sources of links whose target is this unit.
		/// </summary>
		public RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.IUnit[] UnitSynonymsReverse
		{
			get
			{
				IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Reverse);
				IUnit[] values = new IUnit[rels.Length];
				for (int i = 0; i < rels.Length; i++)
				{
					values[i] = rels[i].ObjectFrom.Cast<IUnit>();
				}
				return values;
			}
		}
		/// <summary>
		/// Mirror of AddUnitSynonyms: pItem becomes the source and this unit the target, again with
		/// no duplicate check.
		/// </summary>
		public IRelationship AddUnitSynonymsReverse(IUnit pItem)
		{
			IRelType relType = Repository.GetRelTypeByName("IceNet.UnitOfMeasure.UnitSynonyms");
			return relType.CreateRelationship(pItem, this, "");
		}

		/// <summary>
		/// Matches on the source object's Id and destroys every such link, returning the count
		/// removed.
		/// </summary>
		public int RemoveUnitSynonymsReverse(IUnit pItem)
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Reverse);
			int result = 0;
			foreach (IRelationship rel in rels)
			{
				if (rel.ObjectFrom.Id == pItem.Id)
				{
					rel.Destroy();
					result++;
				}
			}
			return result;
		}

		/// <summary>
		/// Destroys every reverse synonym link present when called; forward links are untouched.
		/// </summary>
		public void ClearUnitSynonymsReverse()
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Reverse);
			for(int i = 0; i < rels.Length; i++)
			{
				rels[i].Destroy();
			}
		}

		/// <summary>
		/// Returns true at the first reverse link whose source has pItem's Id.
		/// </summary>
		public bool ContainsUnitSynonymsReverse(IUnit pItem)
		{
			IRelationship[] rels = GetRelationships("IceNet.UnitOfMeasure.UnitSynonyms", RelDirection.Reverse);
			foreach (IRelationship rel in rels)
			{
				if (rel.ObjectFrom.Id == pItem.Id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
