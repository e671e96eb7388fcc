/*
 * Gives typed access to a job log object's single file-extension attribute and to the one job it
 * belongs to, on top of the generic attribute and relationship calls of the base class.
 * Single-value reads and writes key the attribute by the owning type "Core.File" and the name
 * "Extension". Bulk transfer goes through a JobLogAttributeSet, matching attribute definitions by
 * owning type and name. The job link is a relationship of type "IceNet.BatchHub.JobLog" read in
 * reverse direction, so the job is the relationship's source and this log its target.
 */
using System;
using System.Linq;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    public abstract class CJobLogImplBase : CObjectImplBase, IJobLogBase
    {
        public CJobLogImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }
        /// <summary>
        ///Extension of the log file.
        /// 	
        /// Source: Core::File::Extension (type: AttrDef)
        ///</summary>
        public string Extension
        {
            get
            {
                // The success flag is ignored, so an unassigned attribute yields whatever the out
                // parameter holds after a failed lookup.
                TryGetAttrValue("Core.File", "Extension", out string value);
                return value;
            }
            set
            {
                SetAttrValue("Core.File", "Extension", value);
            }
        }
        /// <summary>
        ///Try to get the optional attribute value. 
        /// 	
        ///Extension of the log file.
        /// 	
        /// Source: Core::File::Extension (type: AttrDef)
        ///</summary>
        public bool TryGetExtension(out string value)
        {
            return TryGetAttrValue("Core.File", "Extension", out value);
        }
        public bool IsExtensionAssigned
        {
            get
            {
                // Assignment is judged only by whether the lookup succeeds; the value itself is
                // discarded.
                return TryGetAttrValue("Core.File", "Extension", out string _);
            }
            set
            {
                if (value)
                {
                    // Setting true on an attribute that is already assigned keeps its current
                    // value instead of overwriting it with the default.
                    if (!IsExtensionAssigned)
                    {
                        SetAttrValue("Core.File", "Extension", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    // Setting false writes null through the same setter used for real values.
                    SetAttrValue("Core.File", "Extension", null);
                }
            }
        }
        /// <summary>Set the attributes of the Object.</summary>
        public void SetAttributes(JobLogAttributeSet pAttributes)
        {
            // A null or empty Id in the set skips this check, so such a set can be applied to any
            // object; a different non-empty Id throws before anything is changed.
            if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
            {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
            }
            // Null or empty names are ignored, so Name cannot be cleared here; Description skips
            // only null, so an empty string is still applied.
            if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
            {
                Name = pAttributes.Name;
            }
            if (pAttributes.Description != null && Description != pAttributes.Description)
            {
                Description = pAttributes.Description;
            }

            // There is one slot for the single type-specific attribute; its AttrDef starts null,
            // which is what the check after the loop relies on.
            var lAttrValues = new AttrValue[1];

            foreach (var tAttrDef in Repository.GetObjTypeByName("IceNet.BatchHub.JobLog").GetAttrDefs(true))
            {
                // The match needs both the owning type and the attribute name, so an attribute
                // named Extension on another type is not picked up.
                if (tAttrDef.ObjType.Name == "Core.File" && tAttrDef.Name == "Extension")
                { lAttrValues[0].AttrDef = tAttrDef; lAttrValues[0].Value = pAttributes.Extension; lAttrValues[0].IsValueAssigned =pAttributes.IsExtensionAssigned;}
            }
            // If the JobLog type's model has no such definition, this throws before any value is
            // written.
            if (lAttrValues[0].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound( "Core.File", "Extension");
            }

            // The value and its assigned flag are written together in one call.
            SetAttrValues(lAttrValues);
        }

        /// <summary>Get the attributes of the object.</summary>
        public JobLogAttributeSet GetAttributes()
        {
            var aAttributes = new JobLogAttributeSet();
            var aAttrValues = GetAttrValues();

            aAttributes.Id = Id;
            aAttributes.Name = Name;
            aAttributes.Description = Description;

            for (var i = 0; i < aAttrValues.Length; i++)
            {
                // If no matching attribute comes back, Extension and IsExtensionAssigned keep the
                // defaults of a new JobLogAttributeSet.
                if (aAttrValues[i].AttrDef.ObjType.Name == "Core.File" && aAttrValues[i].AttrDef.Name == "Extension")
                { aAttributes.Extension = (string)aAttrValues[i].Value; aAttributes.IsExtensionAssigned = aAttrValues[i].IsValueAssigned; }
            }
            return aAttributes;
        }
        /// <summary>
        ///The Job this JobLog belongs to. Exactly one related Job is expected.
        ///</summary>
        public IJob JobLogReverse
        {
            get
            {
                IJob lResult = null;
                IRelationship[] lRelationships = GetRelationships("IceNet.BatchHub.JobLog", RelDirection.Reverse);
                if (lRelationships.Length == 1)
                {
                    // With exactly one reverse relationship, the owning job is its source object
                    // (ObjectFrom).
                    lResult = lRelationships[0].ObjectFrom.Cast<IJob>();
                }
                else if (lRelationships.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.Job",  "IceNet.BatchHub.JobLog", RelDirection.Reverse);
                }
                // This is reached with a null result when no relationship exists, so a log without
                // a job throws instead of returning null.
                if (lResult == null)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMissingReference(Id, ObjType.Name, "IceNet.BatchHub.Job", "IceNet.BatchHub.JobLog", RelDirection.Reverse);
                }
                return lResult;
            }
            set
            {
                // The relationship type is fetched first because it is needed to create the new
                // link after the old one is removed.
                var lRelType = Repository.GetRelTypeByName("IceNet.BatchHub.JobLog");
                IRelationship[] lRelationships = GetRelationships("IceNet.BatchHub.JobLog", RelDirection.Reverse);
                // The existing link is destroyed before a new one is created, so at most one
                // stays; more than one existing link throws before any change.
                if (lRelationships.Length == 1)
                {
                    lRelationships[0].Destroy();
                }
                else if (lRelationships.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.Job", "IceNet.BatchHub.JobLog", RelDirection.Reverse);
                }
                // Assigning null only removes the existing link, which leaves the log without a
                // job.
                if (value != null)
                {
                    // The job is passed as the source and this log as the target, matching the
                    // reverse-direction lookup used by the getter.
                    lRelType.CreateRelationship(value, this, "");
                }
            }
        }
        /// <summary>
        ///Try to get the related Job, if any. 
        ///</summary>
        public bool TryGetJobLogReverse(out IJob pItem)
        {
            pItem = null;
            IRelationship[] lRelationships = GetRelationships("IceNet.BatchHub.JobLog", RelDirection.Reverse);
            if (lRelationships.Length == 1)
            {
                lRelationships[0].ObjectFrom.TryCast<IJob>(out pItem);
            }
            else if(lRelationships.Length > 1)
            {
                ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "IceNet.BatchHub.Job", "IceNet.BatchHub.JobLog", RelDirection.Reverse);
            }
            // The result is true only when pItem ends up non-null; no relationship gives false,
            // while more than one still throws.
            return pItem != null;
        }
    }
}
