/*
 * Wraps a generic repository object as an audit trail with one string attribute, Extension, stored
 * under the attribute owner type "Core.File", and a single reverse link of relationship type
 * "IceNet.AuditTrail.AuditTrail" back to the ITraceable that owns it. The Extension accessors read
 * and write one value at a time through TryGetAttrValue and SetAttrValue. SetAttributes and
 * GetAttributes instead move a whole AuditTrailAttributeSet in one batch, matching attribute
 * definitions by both owner type name and attribute name. The relationship accessors count the
 * reverse links and route more than one link to a cardinality error.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    /// <summary>
	/// Implementation of the interface AuditTrail
	///
	/// </summary>
    public abstract class CAuditTrailImplBase : CObjectImplBase, IAuditTrailBase
    {
        #region Constructor

        public CAuditTrailImplBase(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        #endregion


        #region Attributes

        #region Extension

        /// <summary>
        /// The getter ignores the success flag of TryGetAttrValue and returns whatever out value it
        /// leaves behind, so an unassigned Extension cannot be told apart here; use TryGetExtension
        /// or IsExtensionAssigned for that.
        /// </summary>
        public String Extension
        {
            get
            {
                String rtnValue;
                base.TryGetAttrValue("Core.File", "Extension", out rtnValue);
                return rtnValue;
            }
            set
            {
                base.SetAttrValue("Core.File", "Extension", value);
            }
        }

        public bool TryGetExtension(out String value)
        {
            return base.TryGetAttrValue("Core.File", "Extension", out value);
        }

        /// <summary>
        /// Assigned means TryGetAttrValue succeeds. Setting true writes the default string value
        /// only when nothing is assigned yet, so an existing value is kept; setting false writes
        /// null.
        /// </summary>
        public Boolean IsExtensionAssigned
        {
            get
            {
                String rtnValue;
                return base.TryGetAttrValue("Core.File", "Extension", out rtnValue);
            }
            set
            {
                if (value)
                {
                    if (!IsExtensionAssigned)
                    {
                        base.SetAttrValue("Core.File", "Extension", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    base.SetAttrValue("Core.File", "Extension", null);
                }
            }
        }

        #endregion

        #endregion





        #region Public methods

        public void SetAttributes(AuditTrailAttributeSet pAttributes)
        {
            // An empty Id in the set stands for this object; a non-empty Id that differs from this
            // object's Id is routed to the mismatch error before anything is written.
            if ((!string.IsNullOrEmpty(pAttributes.Id)) && (pAttributes.Id != base.Id))
            {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(base.Id, pAttributes.Id);
            }

            /// Update object name if requested
            if (!String.IsNullOrEmpty(pAttributes.Name) && (base.Name != pAttributes.Name))
            {
                base.Name = pAttributes.Name;
            }

            // Description can be set to null or empty string as well, which is okay
            if (pAttributes.Description != null && base.Description != pAttributes.Description)
            {
                base.Description = pAttributes.Description;
            }

            // There is one slot, for the only Core.File attribute this wrapper handles
            // (Extension).
            AttrValue[] values = new AttrValue[1];

            // Definitions are matched on both the owner type name and the attribute name, so an
            // attribute called Extension that belongs to another owner type is not picked up.
            foreach (IAttrDef aAttrDef in base.Repository.GetObjTypeByName("IceNet.AuditTrail.AuditTrail").GetAttrDefs(true))
            {
                if (aAttrDef.ObjType.Name == "Core.File")
                {
                    switch (aAttrDef.Name)
                    {
                        case "Extension":
                            values[0].AttrDef = aAttrDef;
                            values[0].Value = pAttributes.Extension;
                            // The value and its assigned flag are both taken from the set, so the
                            // caller decides whether Extension counts as assigned after the batch
                            // update.
                            values[0].IsValueAssigned = pAttributes.IsExtensionAssigned;
                            break;
                    }
                }
            }

            // If no Core.File definition named Extension was found, the slot's AttrDef is still
            // unset and the model mismatch is reported instead of writing a half-filled value.
            if (values[0].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("Core.File", "Extension");
            }

            base.SetAttrValues(values);
        }

        public AuditTrailAttributeSet GetAttributes()
        {
            AuditTrailAttributeSet rtn = new AuditTrailAttributeSet();

            // Every stored value comes back; the loop keeps only Core.File/Extension, and if that
            // value is absent the result keeps its default Extension fields.
            AttrValue[] AttrValues = base.GetAttrValues();

            rtn.Id = base.Id;
            rtn.Name = base.Name;
            rtn.Description = base.Description;

            for (int i = 0; i < AttrValues.Length; i++)
            {
                if (AttrValues[i].AttrDef.ObjType.Name == "Core.File")
                {

                    switch (AttrValues[i].AttrDef.Name)
                    {
                        case "Extension":
                            // A stored value that is not a String makes this cast throw
                            // InvalidCastException.
                            rtn.Extension = (String)AttrValues[i].Value;
                            rtn.IsExtensionAssigned = AttrValues[i].IsValueAssigned;
                            break;
                    }
                }
            }

            return rtn;
        }

        #endregion

        #region Public members

        /// <summary>
        /// In the reverse direction this audit trail is the target, so the owning traceable is
        /// ObjectFrom. The getter expects exactly one link: none and several both go to cardinality
        /// errors.
        /// </summary>
        public ITraceable AuditTrailReverse
        {
            get
            {
                ITraceable item = null;

                IRelationship[] relations = base.GetRelationships("IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);

                if (relations.Length == 1)
                {
                    item = relations[0].ObjectFrom.Cast<ITraceable>();
                }
                else if (relations.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.Traceable", "IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);
                }

                if (item == null)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.Traceable", "IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);
                }

                return item;
            }
            set
            {
                IRelType relType = base.Repository.GetRelTypeByName("IceNet.AuditTrail.AuditTrail");

                // The existing link is destroyed before a new one is created, so at most one
                // remains. Example: linked to A, assigned B, then A's link is removed and B→this
                // is created; assigning null only removes.
                IRelationship[] relations = base.GetRelationships("IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);

                if (relations.Length == 1)
                {
                    relations[0].Destroy();
                }
                else if (relations.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.Traceable", "IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);
                }

                if (value != null)
                {
                    // The traceable is passed as the source and this trail as the target, which is
                    // the same direction that CTraceableImplBase.AuditTrail reads as Forward.
                    relType.CreateRelationship(value, this, "");
                }
            }
        }

        /// <summary>
        /// Unlike the getter, zero links give false instead of an error, and a source that TryCast
        /// cannot turn into ITraceable also gives false; several links still go to the cardinality
        /// error.
        /// </summary>
        public bool TryGetAuditTrailReverse(out ITraceable pItem)
        {
            pItem = null;

            IRelationship[] relations = base.GetRelationships("IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);

            if (relations.Length == 1)
            {
                relations[0].ObjectFrom.TryCast<ITraceable>(out pItem);
            }
            else if (relations.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.Traceable", "IceNet.AuditTrail.AuditTrail", RelDirection.Reverse);
            }

            return pItem != null;
        }

        #endregion
    }
}
