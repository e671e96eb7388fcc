/*
 * Serves as the abstract base for traceable objects. It passes id, name and description through
 * attribute sets and manages an optional forward link of relationship type
 * "IceNet.AuditTrail.AuditTrail" to at most one IAuditTrail. It takes part in the repository's
 * destroy and move events through IObjectEventDestroyImpl and IObjectEventMoveImpl, but leaves the
 * handlers abstract so that each concrete subclass such as CTraceableImpl supplies them.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    public abstract class CTraceableImplBase : CObjectImplBase, ITraceableBase,
        IObjectEventDestroyImpl, IObjectEventMoveImpl
    {

        #region Event methods

        /// <summary>
        /// Both hooks are abstract, so every concrete traceable type must define what happens to
        /// its data when it is destroyed or moved.
        /// </summary>
        public abstract void BeforeDestroy();
        public abstract void AfterMove(IFolder pPreviousFolder);

        #endregion

        #region Constructor

        public CTraceableImplBase(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Id, Name and Description follow the same rules as in the audit trail's SetAttributes; no
        /// type-specific attributes are copied.
        /// </summary>
        public void SetAttributes(TraceableAttributeSet pAttributes)
        {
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

            // An empty batch is passed, so SetAttrValues receives no values for this type.
            AttrValue[] values = new AttrValue[0];

            base.Repository.GetObjTypeByName("IceNet.AuditTrail.Traceable").GetAttrDefs(true);

            base.SetAttrValues(values);
        }

        public TraceableAttributeSet GetAttributes()
        {
            TraceableAttributeSet rtn = new TraceableAttributeSet();

            base.GetAttrValues();

            rtn.Id = base.Id;
            rtn.Name = base.Name;
            rtn.Description = base.Description;

            return rtn;
        }

        #endregion

        #region Public members



        /// <summary>
        /// In the forward direction this object is the source and the trail is ObjectTo. Unlike
        /// AuditTrailReverse, zero links return null rather than an error, and CTraceableImpl
        /// relies on that null to fall back to its own blob.
        /// </summary>
        public IAuditTrail AuditTrail
        {
            get
            {
                IAuditTrail item = null;

                IRelationship[] relations = base.GetRelationships("IceNet.AuditTrail.AuditTrail", RelDirection.Forward);

                if (relations.Length == 1)
                {
                    item = relations[0].ObjectTo.Cast<IAuditTrail>();
                }
                else if (relations.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.AuditTrail", "IceNet.AuditTrail.AuditTrail", RelDirection.Forward);
                }

                return item;
            }
            set
            {
                IRelType relType = base.Repository.GetRelTypeByName("IceNet.AuditTrail.AuditTrail");

                // Any existing link is destroyed first, keeping at most one; assigning null only
                // removes the link, after which CTraceableImpl reads and writes entries through
                // the blob again.
                IRelationship[] relations = base.GetRelationships("IceNet.AuditTrail.AuditTrail", RelDirection.Forward);

                if (relations.Length == 1)
                {
                    relations[0].Destroy();
                }
                else if (relations.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(base.Id, base.ObjType.Name, "IceNet.AuditTrail.AuditTrail", "IceNet.AuditTrail.AuditTrail", RelDirection.Forward);
                }

                if (value != null)
                {
                    // This object is passed as the source and the trail as the target, matching
                    // the reverse lookup in CAuditTrailImplBase.
                    relType.CreateRelationship(this, value, "");
                }
            }
        }
        #endregion
    }
}
