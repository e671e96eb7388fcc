/*
 * Exposes the two string attributes ApplicationUnit and Format of a RelAttrUnit repository object
 * as typed properties, and links the object to at most one RelTypeUnits owner. Each attribute
 * property reads and writes through the base class's TryGetAttrValue and SetAttrValue, keyed by
 * the object type name and the attribute name. SetAttributes and GetAttributes move all values in
 * one batch between the object and a RelAttrUnitAttributeSet, matching attribute definitions by
 * type name and attribute name. The reverse relationship property reads the same
 * RelTypeHasAttrUnits links that CRelTypeUnitsImplBase keeps as its forward collection.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	using System;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Core.Model.Implementation;
	using RaltaDor.IceNet.Sdk.Implementation;

	public abstract class CRelAttrUnitImplBase :
        CObjectImplBase,
        IRelAttrUnitBase
    {
        public CRelAttrUnitImplBase(IRepository pRepository, IObjectImpl pObject) :
            base(pRepository, pObject)
        { }

        public string ApplicationUnit
        {
            get
            {
                string result;
                // The success flag is ignored, so an unassigned attribute yields whatever
                // TryGetAttrValue leaves in the out parameter. Use TryGetApplicationUnit or
                // IsApplicationUnitAssigned to tell that case apart from a stored value.
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", value);
            }
        }

        public bool TryGetApplicationUnit(out string value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", out value);
        }

        public bool IsApplicationUnitAssigned
        {
            get
            {
                string objTemp;
                // Assigned means TryGetAttrValue succeeds; the value it reads is thrown away.
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", out objTemp);
            }
            set
            {
                // Setting true keeps any existing value and writes the string default only when
                // nothing is assigned yet; setting false writes null into the attribute.
                if (value)
                {
                    if (!(this.IsApplicationUnitAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", ModelUtils.GetDefaultValue (AttrValueType.String));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit", null);
            }
        }

        /// <summary>
        /// Same read and write pattern as ApplicationUnit, applied to the Format attribute.
        /// </summary>
        public string Format
        {
            get
            {
                string result;
                base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", out result);
                return result;
            }
            set
            {
                base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", value);
            }
        }

        public bool TryGetFormat(out string value)
        {
            return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", out value);
        }

        public bool IsFormatAssigned
        {
            get
            {
                string objTemp;
                return base.TryGetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", out objTemp);
            }
            set
            {
                if (value)
                {
                    if (!(this.IsFormatAssigned))
                        base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", ModelUtils.GetDefaultValue (AttrValueType.String));
                }
                else
                    base.SetAttrValue ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format", null);
            }
        }

        /// <summary>
        /// Applies a whole attribute set in one call. A non-empty Id that differs from this
        /// object's Id is reported as a mismatch, and an empty Id skips the check. Name changes
        /// only for a non-empty, different value, so an empty Name never clears it. Description is
        /// applied for any non-null different value, including an empty string.
        /// </summary>
        public void SetAttributes(RelAttrUnitAttributeSet pAttributes)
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

            // Slot 0 holds ApplicationUnit and slot 1 holds Format. The slots are filled in place,
            // and a slot whose AttrDef stays null means the model has no such definition.
            AttrValue[] values = new AttrValue[2];
            IAttrDef[] attrdefs = base.Repository.GetObjTypeByName ("IceNet.UnitOfMeasurement.RelAttrUnit").GetAttrDefs (true); 
            foreach (IAttrDef attrdef in attrdefs)
            {
                // Both the owning type name and the attribute name must match, so a same-named
                // attribute from another type fills no slot.
                if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.RelAttrUnit" && attrdef.Name == "ApplicationUnit")
                {
                    values[0].AttrDef = attrdef;
                    values[0].Value = pAttributes.ApplicationUnit;
                    values[0].IsValueAssigned = pAttributes.IsApplicationUnitAssigned;
                }
                else if (attrdef.ObjType.Name == "IceNet.UnitOfMeasurement.RelAttrUnit" && attrdef.Name == "Format")
                {
                    values[1].AttrDef = attrdef;
                    values[1].Value = pAttributes.Format;
                    values[1].IsValueAssigned = pAttributes.IsFormatAssigned;
                }
            }

            // The else-if chain reports only the first missing definition in slot order; if both
            // are missing, only ApplicationUnit is named.
            if (values[0].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.RelAttrUnit", "ApplicationUnit");
            else if (values[1].AttrDef == null)
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound ("IceNet.UnitOfMeasurement.RelAttrUnit", "Format");
            
            // Both values go to the base class in one call, each carrying the assigned flag taken
            // from the set.
            base.SetAttrValues(values);
        }

        /// <summary>
        /// Copies Id, Name and Description, then scans every stored value and picks out the two
        /// attributes by type name and attribute name. Values of other types are skipped, and an
        /// attribute absent from the returned array leaves its fields at the set's initial values.
        /// </summary>
        public RelAttrUnitAttributeSet GetAttributes()
        {
            RelAttrUnitAttributeSet result = new RelAttrUnitAttributeSet();
            AttrValue[] values = base.GetAttrValues ();
            result.Id = base.Id;
            result.Name = base.Name;
            result.Description = base.Description;
            for(int i=0; i<values.Length; i++)
            {
                if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.RelAttrUnit" && values[i].AttrDef.Name == "ApplicationUnit")
                {
                    result.ApplicationUnit = (string)values[i].Value;
                    result.IsApplicationUnitAssigned = values[i].IsValueAssigned;
                }
                else if (values[i].AttrDef.ObjType.Name == "IceNet.UnitOfMeasurement.RelAttrUnit" && values[i].AttrDef.Name == "Format")
                {
                    result.Format = (string)values[i].Value;
                    result.IsFormatAssigned = values[i].IsValueAssigned;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Reads RelTypeHasAttrUnits in the reverse direction and returns the owning object
        /// (ObjectFrom) for a single link, or null when there is none. More than one link is
        /// reported as a cardinality error.
        /// </summary>
        public IRelTypeUnits RelTypeHasAttrUnitsReverse
        {
            get
            {
                IRelTypeUnits result = null;
                IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Reverse);
                if (rels.Length == 1)
                    result = rels[0].ObjectFrom.Cast<IRelTypeUnits>();
                else if (rels.Length > 1)
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UnitOfMeasurement.RelTypeUnits", "IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Reverse);
                return result;
            }
            set
            {
                // Replaces the owner. A single existing link is destroyed first, then a link from
                // value to this object is created, so assigning null only detaches the object.
                // More than one existing link is reported as a cardinality error.
                IRelType reltype = base.Repository.GetRelTypeByName ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits");
                IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Reverse);
                if (rels.Length == 1)
                    rels[0].Destroy();
                else if (rels.Length > 1)
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UnitOfMeasurement.RelTypeUnits", "IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Reverse);
                // The new link runs from the owner to this object with an empty third argument,
                // the same call AddRelTypeHasAttrUnits makes from the other side.
                if (value != null)
                    reltype.CreateRelationship (value, this, "");
            }

        }
    }
}
