/*
 * Exposes seven attributes of a Unit repository object as typed properties: the strings
 * CatalogSymbol and BaseUnit, the flag IsBaseUnit, and the doubles A, B, C and D. Each attribute
 * has the same trio of members: a plain property, a TryGet method and an Is...Assigned property.
 * All of them delegate to the base class's TryGetAttrValue and SetAttrValue with the type name and
 * the attribute name. SetAttributes checks that every expected definition exists and then writes a
 * UnitAttributeSet in a single SetAttrValues call. GetAttributes reads all stored values back into
 * a new set.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	using System;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Core.Model.Implementation;
	using RaltaDor.IceNet.Sdk.Implementation;

	public abstract class CUnitImplBase :
        CObjectImplBase,
        IUnitBase
    {
        public CUnitImplBase(IRepository pRepository, IObjectImpl pObject) :
            base(pRepository, pObject)
        { }

        /// <summary>
        /// Reads and writes the CatalogSymbol string. The getter ignores whether the attribute is
        /// assigned, so use TryGetCatalogSymbol or IsCatalogSymbolAssigned when an unassigned
        /// attribute must be told apart from a stored value.
        /// </summary>
        public string CatalogSymbol
        {
            get
            {
                string result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", value);
            }
        }

        public bool TryGetCatalogSymbol(out string value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", out value);
        }

        /// <summary>
        /// True when TryGetAttrValue finds the attribute; the value it reads is discarded.
        /// </summary>
        public bool IsCatalogSymbolAssigned
        {
            get
            {
                string objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", out objTemp);
            }
            set
            {
                // Setting true writes the String default only when the attribute is not yet
                // assigned, so an existing symbol survives; setting false writes null.
                if (value)
                {
                    if (!(this.IsCatalogSymbolAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", ModelUtils.GetDefaultValue (AttrValueType.String));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol", null);
            }
        }

        /// <summary>
        /// Reads and writes the IsBaseUnit flag. Its own assigned state is IsIsBaseUnitAssigned,
        /// while IsBaseUnitAssigned belongs to the BaseUnit string attribute.
        /// </summary>
        public bool IsBaseUnit
        {
            get
            {
                bool result;
                // The success flag is dropped, so a false read here cannot be told apart from an
                // unassigned flag without TryGetIsBaseUnit.
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", value);
            }
        }

        public bool TryGetIsBaseUnit(out bool value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", out value);
        }

        public bool IsIsBaseUnitAssigned
        {
            get
            {
                bool objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", out objTemp);
            }
            set
            {
                // Same rule as the other assigned setters, using the Bool default for this
                // attribute.
                if (value)
                {
                    if (!(this.IsIsBaseUnitAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", ModelUtils.GetDefaultValue (AttrValueType.Bool));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit", null);
            }
        }

        /// <summary>
        /// String attribute stored separately from the IsBaseUnit flag; nothing in this class keeps
        /// the two consistent.
        /// </summary>
        public string BaseUnit
        {
            get
            {
                string result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", value);
            }
        }

        public bool TryGetBaseUnit(out string value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", out value);
        }

        /// <summary>
        /// Refers to the BaseUnit string attribute. Setting true writes the String default only if
        /// no value is assigned yet, and setting false writes null.
        /// </summary>
        public bool IsBaseUnitAssigned
        {
            get
            {
                string objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", out objTemp);
            }
            set
            {
                if (value)
                {
                    if (!(this.IsBaseUnitAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", ModelUtils.GetDefaultValue (AttrValueType.String));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "BaseUnit", null);
            }
        }

        /// <summary>
        /// Double attribute A. The getter ignores the success flag, so an unassigned A reads as
        /// whatever TryGetAttrValue leaves in the out parameter.
        /// </summary>
        public double A
        {
            get
            {
                double result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", value);
            }
        }

        public bool TryGetA(out double value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", out value);
        }

        public bool IsAAssigned
        {
            get
            {
                double objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", out objTemp);
            }
            set
            {
                if (value)
                {
                    // The Real default is written only when A has no value, so an assigned A keeps
                    // its number.
                    if (!(this.IsAAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", ModelUtils.GetDefaultValue (AttrValueType.Real));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "A", null);
            }
        }

        /// <summary>
        /// B repeats A's pattern exactly, with the same Real default and the same assigned rules;
        /// only the attribute name differs.
        /// </summary>
        public double B
        {
            get
            {
                double result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", value);
            }
        }

        public bool TryGetB(out double value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", out value);
        }

        public bool IsBAssigned
        {
            get
            {
                double objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", out objTemp);
            }
            set
            {
                if (value)
                {
                    if (!(this.IsBAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", ModelUtils.GetDefaultValue (AttrValueType.Real));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "B", null);
            }
        }

        /// <summary>
        /// Same pattern as A and B, on attribute C.
        /// </summary>
        public double C
        {
            get
            {
                double result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", value);
            }
        }

        public bool TryGetC(out double value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", out value);
        }

        public bool IsCAssigned
        {
            get
            {
                double objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", out objTemp);
            }
            set
            {
                if (value)
                {
                    if (!(this.IsCAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", ModelUtils.GetDefaultValue (AttrValueType.Real));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "C", null);
            }
        }

        /// <summary>
        /// Same pattern as A and B, on attribute D.
        /// </summary>
        public double D
        {
            get
            {
                double result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", value);
            }
        }

        public bool TryGetD(out double value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", out value);
        }

        public bool IsDAssigned
        {
            get
            {
                double objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", out objTemp);
            }
            set
            {
                if (value)
                {
                    if (!(this.IsDAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", ModelUtils.GetDefaultValue (AttrValueType.Real));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.Unit", "D", null);
            }
        }

        /// <summary>
        /// Applies a whole attribute set in one call. A non-empty Id that differs from this
        /// object's Id is reported as a mismatch. Name is replaced only by a non-empty, different
        /// value, and Description by any non-null, different value. For example, Name "" leaves the
        /// current name, while Description "" clears a description.
        /// </summary>
        public void SetAttributes(UnitAttributeSet pAttributes)
        {
            // Id
            if (!String.IsNullOrEmpty (pAttributes.Id) && pAttributes.Id != base.Id)
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate (this.Id, pAttributes.Id);

            // Name
            if (!String.IsNullOrEmpty (pAttributes.Name) && this.Name != pAttributes.Name)
                this.Name = pAttributes.Name;

            // Description
            if (pAttributes.Description != null && this.Description != pAttributes.Description)
                this.Description = pAttributes.Description;

            // Fixed slot order: 0 CatalogSymbol, 1 IsBaseUnit, 2 BaseUnit, 3 A, 4 B, 5 C, 6 D. A
            // slot is filled in place only when a matching definition turns up.
            AttrValue[] values = new AttrValue[7];
            // Definitions are fetched from the repository's Unit type on every call.
            IAttrDef[] attrdefs = base.Repository.GetObjTypeByName ("IceNet.UnitOfMeasurement.Unit").GetAttrDefs (true); 
            foreach (IAttrDef attrdef in attrdefs)
            {
                // Requiring the owning type name as well as the attribute name keeps a same-named
                // attribute of another type out of the slots.
                if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "CatalogSymbol")
                {
                    values[0].AttrDef = attrdef;
                    values[0].Value = pAttributes.CatalogSymbol;
                    values[0].IsValueAssigned = pAttributes.IsCatalogSymbolAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "IsBaseUnit")
                {
                    values[1].AttrDef = attrdef;
                    // Each value travels with its own assigned flag from the set, so an unassigned
                    // attribute is passed with IsValueAssigned false rather than being dropped.
                    values[1].Value = pAttributes.IsBaseUnit;
                    values[1].IsValueAssigned = pAttributes.IsIsBaseUnitAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "BaseUnit")
                {
                    values[2].AttrDef = attrdef;
                    values[2].Value = pAttributes.BaseUnit;
                    values[2].IsValueAssigned = pAttributes.IsBaseUnitAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "A")
                {
                    values[3].AttrDef = attrdef;
                    values[3].Value = pAttributes.A;
                    values[3].IsValueAssigned = pAttributes.IsAAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "B")
                {
                    values[4].AttrDef = attrdef;
                    values[4].Value = pAttributes.B;
                    values[4].IsValueAssigned = pAttributes.IsBAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "C")
                {
                    values[5].AttrDef = attrdef;
                    values[5].Value = pAttributes.C;
                    values[5].IsValueAssigned = pAttributes.IsCAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && attrdef.Name == "D")
                {
                    values[6].AttrDef = attrdef;
                    values[6].Value = pAttributes.D;
                    values[6].IsValueAssigned = pAttributes.IsDAssigned;
                }
            }

            // Only the first missing definition in slot order is reported; if both A and C are
            // missing, the call names A.
            if (values[0].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "CatalogSymbol");
            else if (values[1].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "IsBaseUnit");
            else if (values[2].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "BaseUnit");
            else if (values[3].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "A");
            else if (values[4].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "B");
            else if (values[5].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "C");
            else if (values[6].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.Unit", "D");
            
            // All seven values go to the base class in one call.
            base.SetAttrValues(values);
        }

        /// <summary>
        /// Fills a fresh set. Id, Name and Description are copied first, then each stored value is
        /// matched by type name and attribute name, whatever its position in the array.
        /// </summary>
        public UnitAttributeSet GetAttributes()
        {
            UnitAttributeSet result = new UnitAttributeSet();
            AttrValue[] values = base.GetAttrValues ();
            result.Id = base.Id;
            result.Name = base.Name;
            result.Description = base.Description;
            for(int i=0; i<values.Length; i++)
            {
                if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "CatalogSymbol")
                {
                    result.CatalogSymbol = (string)values[i].Value;
                    result.IsCatalogSymbolAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "IsBaseUnit")
                {
                    // Value is cast to the property's type: bool here, string for CatalogSymbol
                    // and BaseUnit, double for A to D.
                    result.IsBaseUnit = (bool)values[i].Value;
                    result.IsIsBaseUnitAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "BaseUnit")
                {
                    result.BaseUnit = (string)values[i].Value;
                    result.IsBaseUnitAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "A")
                {
                    result.A = (double)values[i].Value;
                    result.IsAAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "B")
                {
                    result.B = (double)values[i].Value;
                    result.IsBAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "C")
                {
                    result.C = (double)values[i].Value;
                    result.IsCAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.Unit" && values[i].AttrDef.Name == "D")
                {
                    result.D = (double)values[i].Value;
                    result.IsDAssigned = values[i].IsValueAssigned;
                }
            }

            // Attributes absent from the stored array keep the set's initial field values and
            // assigned flags.
            return result;
        }
    }
}
