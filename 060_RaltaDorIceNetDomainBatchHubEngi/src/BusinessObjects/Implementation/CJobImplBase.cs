/*
 * Presents a repository object of type IceNet.BatchHub.Job as a typed job. It keeps no fields of
 * its own: every property reads or writes through the base class's TryGetAttrValue and
 * SetAttrValue, keyed by that type name and an attribute name. Each of the nine attributes comes
 * as a value property, a TryGet method and an assigned flag. SetAttributes and GetAttributes move
 * all nine between the repository and a JobAttributeSet in one pass, matching attribute
 * definitions by name. Attachment, dependency and log links are read, created and destroyed
 * through GetRelationships and the repository's relationship types, and the destroy and move hooks
 * are left abstract for a subclass.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    /// <summary>
    /// Implementation class for business object 'BatchHub.Job'.
    /// </summary>
    public abstract class CJobImplBase : CObjectImplBase, IJobBase, IObjectEventDestroyImpl, IObjectEventMoveImpl
    {
        /// <summary>
        /// Implementation class for IJobBase
        /// </summary>
        public CJobImplBase(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// Business object attribute 'Lane'.
        /// </summary>
        public Int64 Lane
        {
            // The getter discards TryGetAttrValue's result, so an unassigned Lane reads as
            // whatever the out parameter was set to rather than failing; callers that must tell a
            // real zero from no value should use TryGetLane or IsLaneAssigned.
            get {
                Int64 value;
                TryGetAttrValue("IceNet.BatchHub.Job", "Lane", out value);
                return value;
            }
            set {
                // The value is an Int64, so it is never null here; writing null, which unassigns
                // the attribute, is done only by the IsLaneAssigned setter.
                SetAttrValue("IceNet.BatchHub.Job", "Lane", value);
            }
        }

        /// <summary>
        /// Method for accessing value of Lane
        /// </summary>
        public bool TryGetLane(out System.Int64 value)
        {
            // Same lookup as the getter, but the returned flag tells the caller whether the
            // attribute holds a value.
            return TryGetAttrValue("IceNet.BatchHub.Job", "Lane", out value);
        }

        /// <summary>
        /// Uses the same TryGetAttrValue call as TryGetLane and keeps only its flag.
        /// </summary>
        public bool IsLaneAssigned
        {
            get {
                Int64 value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "Lane", out value);
            }
            // Setting true stores the model's default integer from ModelUtils only when no value
            // exists yet, so a Lane of 5 stays 5; setting false writes null to the attribute.
            set {
                if (value)
                {
                    // Without this check, marking an already assigned Lane as assigned would
                    // overwrite it with the default.
                    if (!IsLaneAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "Lane", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.Integer));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "Lane", null);
            }
        }

        /// <summary>
        /// Business object attribute 'Priority'.
        /// </summary>
        public Int64 Priority
        {
            // Like Lane, the getter ignores the assigned flag, so only TryGetPriority or
            // IsPriorityAssigned show whether a priority is really stored.
            get {
                Int64 value;
                TryGetAttrValue("IceNet.BatchHub.Job", "Priority", out value);
                return value;
            }
            set {
                SetAttrValue("IceNet.BatchHub.Job", "Priority", value);
            }
        }

        /// <summary>
        /// Method for accessing value of Priority
        /// </summary>
        public bool TryGetPriority(out System.Int64 value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "Priority", out value);
        }

        public bool IsPriorityAssigned
        {
            get {
                Int64 value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "Priority", out value);
            }
            // Turning the flag on keeps any existing priority and otherwise stores the integer
            // default; turning it off writes null.
            set {
                if (value)
                {
                    if (!IsPriorityAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "Priority", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.Integer));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "Priority", null);
            }
        }

        /// <summary>
        /// Business object attribute 'Status'.
        /// </summary>
        public System.String Status
        {
            // An unassigned Status reads as whatever TryGetAttrValue leaves in value, so test
            // TryGetStatus's result rather than the returned string.
            get {
                System.String value;
                TryGetAttrValue("IceNet.BatchHub.Job", "Status", out value);
                return value;
            }
            set {
                SetAttrValue("IceNet.BatchHub.Job", "Status", value);
            }
        }

        /// <summary>
        /// Method for accessing value of Status
        /// </summary>
        public bool TryGetStatus(out System.String value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "Status", out value);
        }

        public bool IsStatusAssigned
        {
            get {
                System.String value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "Status", out value);
            }
            // A true value fills Status with the model's string default only if it has none; false
            // writes null.
            set {
                if (value)
                {
                    if (!IsStatusAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "Status", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "Status", null);
            }
        }

        /// <summary>
        /// Business object attribute 'CompletionStatus'.
        /// </summary>
        public System.String CompletionStatus
        {
            // Status and CompletionStatus are stored under separate attribute names, so writing
            // one never changes the other.
            get {
                System.String value;
                TryGetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", out value);
                return value;
            }
            set {
                SetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", value);
            }
        }

        /// <summary>
        /// Method for accessing value of CompletionStatus
        /// </summary>
        public bool TryGetCompletionStatus(out System.String value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", out value);
        }

        public bool IsCompletionStatusAssigned
        {
            get {
                System.String value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", out value);
            }
            // Same rule as Status: existing text survives a true, and false writes null.
            set {
                if (value)
                {
                    if (!IsCompletionStatusAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "CompletionStatus", null);
            }
        }

        /// <summary>
        /// Business object attribute 'SubmittedBy'.
        /// </summary>
        public System.String SubmittedBy
        {
            get {
                System.String value;
                TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", out value);
                return value;
            }
            set {
                // Any string is written as given, with no check on its content here.
                SetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", value);
            }
        }

        /// <summary>
        /// Method for accessing value of SubmittedBy
        /// </summary>
        public bool TryGetSubmittedBy(out System.String value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", out value);
        }

        public bool IsSubmittedByAssigned
        {
            get {
                System.String value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", out value);
            }
            set {
                if (value)
                {
                    if (!IsSubmittedByAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "SubmittedBy", null);
            }
        }

        /// <summary>
        /// Business object attribute 'SubmittedOn'.
        /// </summary>
        public System.DateTime SubmittedOn
        {
            // DateTime is a value type, so an unassigned SubmittedOn still reads as a DateTime and
            // never as null; use TryGetSubmittedOn to detect absence.
            get {
                System.DateTime value;
                TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", out value);
                return value;
            }
            set {
                SetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", value);
            }
        }

        /// <summary>
        /// Method for accessing value of SubmittedOn
        /// </summary>
        public bool TryGetSubmittedOn(out System.DateTime value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", out value);
        }

        public bool IsSubmittedOnAssigned
        {
            get {
                System.DateTime value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", out value);
            }
            // The default for a true flag comes from ModelUtils for AttrValueType.DateTime, and it
            // is stored only if no date is present.
            set {
                if (value)
                {
                    if (!IsSubmittedOnAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "SubmittedOn", null);
            }
        }

        /// <summary>
        /// Business object attribute 'ScheduledOn'.
        /// </summary>
        public System.DateTime ScheduledOn
        {
            get {
                System.DateTime value;
                TryGetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", out value);
                return value;
            }
            set {
                // Nothing here compares ScheduledOn with SubmittedOn, so a schedule date earlier
                // than the submission date is written as given.
                SetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", value);
            }
        }

        /// <summary>
        /// Method for accessing value of ScheduledOn
        /// </summary>
        public bool TryGetScheduledOn(out System.DateTime value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", out value);
        }

        public bool IsScheduledOnAssigned
        {
            get {
                System.DateTime value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", out value);
            }
            set {
                if (value)
                {
                    if (!IsScheduledOnAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "ScheduledOn", null);
            }
        }

        /// <summary>
        /// Business object attribute 'ProcessedBy'.
        /// </summary>
        public System.String ProcessedBy
        {
            get {
                System.String value;
                TryGetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", out value);
                return value;
            }
            set {
                // Any string, empty included, is stored without a check.
                SetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", value);
            }
        }

        /// <summary>
        /// Method for accessing value of ProcessedBy
        /// </summary>
        public bool TryGetProcessedBy(out System.String value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", out value);
        }

        public bool IsProcessedByAssigned
        {
            get {
                System.String value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", out value);
            }
            set {
                if (value)
                {
                    if (!IsProcessedByAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "ProcessedBy", null);
            }
        }

        /// <summary>
        /// Business object attribute 'CompletedOn'.
        /// </summary>
        public System.DateTime CompletedOn
        {
            get {
                System.DateTime value;
                TryGetAttrValue("IceNet.BatchHub.Job", "CompletedOn", out value);
                return value;
            }
            set {
                // Setting CompletedOn does not touch Status or CompletionStatus; each of these
                // must be written on its own.
                SetAttrValue("IceNet.BatchHub.Job", "CompletedOn", value);
            }
        }

        /// <summary>
        /// Method for accessing value of CompletedOn
        /// </summary>
        public bool TryGetCompletedOn(out System.DateTime value)
        {
            return TryGetAttrValue("IceNet.BatchHub.Job", "CompletedOn", out value);
        }

        public bool IsCompletedOnAssigned
        {
            get {
                System.DateTime value;
                return TryGetAttrValue("IceNet.BatchHub.Job", "CompletedOn", out value);
            }
            set {
                if (value)
                {
                    if (!IsCompletedOnAssigned)
                        SetAttrValue("IceNet.BatchHub.Job", "CompletedOn", RaltaDor.IceNet.Sdk.Utils.ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                    SetAttrValue("IceNet.BatchHub.Job", "CompletedOn", null);
            }
        }
        /// <summary>
        /// Set all attributes on business object.
        /// </summary>
        public void SetAttributes(JobAttributeSet pAttributes)
        {
            // A null or empty Id in the set is accepted, so a freshly built set can be applied to
            // any job; only a different non-empty Id goes to
            // ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate, before anything is written.
            if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != this.Id) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
            // Name changes only for a non-empty value, so a set cannot blank the name, and an
            // equal value skips the write.
            if (!string.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name) { this.Name = pAttributes.Name; }
            // Description uses a null test instead, so an empty string in the set does replace the
            // current text.
            if ((pAttributes.Description != null) && this.Description != pAttributes.Description) { this.Description = pAttributes.Description; }

            // One slot per attribute at a fixed index, Lane at 0 through CompletedOn at 8; each
            // slot starts with a null AttrDef, which the checks after the loop read as a
            // definition that was not found.
            AttrValue[] attrValues = new AttrValue[9];
            // Each definition is matched on both its object type name and its attribute name, so a
            // definition of another type with the same attribute name is skipped, and definitions
            // not listed here are ignored.
            foreach (IAttrDef attrDef in Repository.GetObjTypeByName("IceNet.BatchHub.Job").GetAttrDefs(true))
            {
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "Lane")
                {
                    // Value and assigned flag are copied together, so SetAttrValues receives the
                    // set's own assigned flag next to the value rather than one worked out from
                    // it.
                    attrValues[0].AttrDef = attrDef;
                    attrValues[0].Value = pAttributes.Lane;
                    attrValues[0].IsValueAssigned = pAttributes.IsLaneAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "Priority")
                {
                    attrValues[1].AttrDef = attrDef;
                    attrValues[1].Value = pAttributes.Priority;
                    attrValues[1].IsValueAssigned = pAttributes.IsPriorityAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "Status")
                {
                    attrValues[2].AttrDef = attrDef;
                    attrValues[2].Value = pAttributes.Status;
                    attrValues[2].IsValueAssigned = pAttributes.IsStatusAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "CompletionStatus")
                {
                    attrValues[3].AttrDef = attrDef;
                    attrValues[3].Value = pAttributes.CompletionStatus;
                    attrValues[3].IsValueAssigned = pAttributes.IsCompletionStatusAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "SubmittedBy")
                {
                    attrValues[4].AttrDef = attrDef;
                    attrValues[4].Value = pAttributes.SubmittedBy;
                    attrValues[4].IsValueAssigned = pAttributes.IsSubmittedByAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "SubmittedOn")
                {
                    attrValues[5].AttrDef = attrDef;
                    attrValues[5].Value = pAttributes.SubmittedOn;
                    attrValues[5].IsValueAssigned = pAttributes.IsSubmittedOnAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "ScheduledOn")
                {
                    attrValues[6].AttrDef = attrDef;
                    attrValues[6].Value = pAttributes.ScheduledOn;
                    attrValues[6].IsValueAssigned = pAttributes.IsScheduledOnAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "ProcessedBy")
                {
                    attrValues[7].AttrDef = attrDef;
                    attrValues[7].Value = pAttributes.ProcessedBy;
                    attrValues[7].IsValueAssigned = pAttributes.IsProcessedByAssigned;
                    continue;
                }
                if (attrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrDef.Name == "CompletedOn")
                {
                    attrValues[8].AttrDef = attrDef;
                    attrValues[8].Value = pAttributes.CompletedOn;
                    attrValues[8].IsValueAssigned = pAttributes.IsCompletedOnAssigned;
                    continue;
                }
            }

            // Only the first missing definition is reported, because this is an else-if chain: if
            // both Priority and Status are absent from the model, only Priority is named.
            if (null == attrValues[0].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "Lane");
            else if (null == attrValues[1].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "Priority");
            else if (null == attrValues[2].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "Status");
            else if (null == attrValues[3].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "CompletionStatus");
            else if (null == attrValues[4].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "SubmittedBy");
            else if (null == attrValues[5].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "SubmittedOn");
            else if (null == attrValues[6].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "ScheduledOn");
            else if (null == attrValues[7].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "ProcessedBy");
            else if (null == attrValues[8].AttrDef) RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.Job", "CompletedOn");

            // All nine slots go to SetAttrValues in one call, after any Name and Description
            // writes above have already been made.
            SetAttrValues(attrValues);
        }

        /// <summary>
        /// Get all attributes on business object.
        /// </summary>
        public JobAttributeSet GetAttributes()
        {
            JobAttributeSet value = new JobAttributeSet();
            // Entries are matched by name, not position, so the order GetAttrValues returns them
            // in does not matter; every entry's AttrDef is dereferenced, so each must carry one.
            AttrValue[] attrValues = GetAttrValues();

            value.Id = this.Id;
            value.Name = this.Name;
            value.Description = this.Description;
            for (int i = 0; i < attrValues.Length; i++)
            {
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "Lane")
                {
                    // Value is unboxed to Int64, so the stored object must be a boxed Int64
                    // exactly.
                    value.Lane = (Int64)attrValues[i].Value;
                    value.IsLaneAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "Priority")
                {
                    value.Priority = (Int64)attrValues[i].Value;
                    value.IsPriorityAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "Status")
                {
                    // String values are cast rather than unboxed, so a stored null comes through
                    // as null.
                    value.Status = (System.String)attrValues[i].Value;
                    value.IsStatusAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "CompletionStatus")
                {
                    value.CompletionStatus = (System.String)attrValues[i].Value;
                    value.IsCompletionStatusAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "SubmittedBy")
                {
                    value.SubmittedBy = (System.String)attrValues[i].Value;
                    value.IsSubmittedByAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "SubmittedOn")
                {
                    value.SubmittedOn = (System.DateTime)attrValues[i].Value;
                    value.IsSubmittedOnAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "ScheduledOn")
                {
                    value.ScheduledOn = (System.DateTime)attrValues[i].Value;
                    value.IsScheduledOnAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "ProcessedBy")
                {
                    value.ProcessedBy = (System.String)attrValues[i].Value;
                    value.IsProcessedByAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
                if (attrValues[i].AttrDef.ObjType.Name == "IceNet.BatchHub.Job" && attrValues[i].AttrDef.Name == "CompletedOn")
                {
                    value.CompletedOn = (System.DateTime)attrValues[i].Value;
                    value.IsCompletedOnAssigned = attrValues[i].IsValueAssigned;
                    continue;
                }
            }
            // Attributes that GetAttrValues did not return keep whatever JobAttributeSet's
            // constructor gave them.
            return value;
        }

        /// <summary>
        /// Returns array of JobAttachments that are related to this Job.
        /// </summary>
        public IJobAttachment[] JobAttachments
        {
            get
            {
                // Forward links of this type have the job as source; the attachment is each link's
                // ObjectTo.
                IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobAttachments", RelDirection.Forward);
                // A new array is built on every read, in the order GetRelationships returns, so
                // changing it adds or removes no links.
                IJobAttachment[] value = new IJobAttachment[rels.Length];
                for (int i = 0; i < rels.Length; i++)
                    value[i] = rels[i].ObjectTo.Cast<IJobAttachment>();
                return value;
            }
        }

        /// <summary>
        /// Adds a relationship to pItem.
        /// </summary>
        public IRelationship AddJobAttachments(IJobAttachment pItem)
        {
            // Each call creates a new link with an empty third argument; nothing here checks for
            // an existing link, so call ContainsJobAttachments first if the same attachment must
            // not be linked twice.
            return Repository.GetRelTypeByName("IceNet.BatchHub.JobAttachments").CreateRelationship(this, pItem, "");
        }

        /// <summary>
        /// Removes the relationship(s) to pItem. Returns the number of relationship destroyed.
        /// </summary>
        public int RemoveJobAttachments(IJobAttachment pItem)
        {
            // The links are collected into an array before any is destroyed, so destroying inside
            // the loop does not disturb the enumeration.
            IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobAttachments", RelDirection.Forward);
            int value = 0;
            foreach (IRelationship rel in rels)
            {
                // Matching is by Id, so another instance of the same attachment still matches; if
                // two links point to it, both are destroyed and 2 is returned, while 0 means none
                // was found.
                if (rel.ObjectTo.Id == pItem.Id)
                {
                    rel.Destroy();
                    value++;
                }
            }
            return value;
        }

        /// <summary>
        /// Clears (removes all) the related JobAttachments to this Job.
        /// </summary>
        public void ClearJobAttachments()
        {
            // Only the links are destroyed; this method does not destroy the attachment objects
            // themselves.
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobAttachments", RelDirection.Forward))
                rel.Destroy();
        }

        /// <summary>
        /// Check if JobAttachments is contained by this Job.
        /// </summary>
        public bool ContainsJobAttachments(IJobAttachment pItem)
        {
            // Returns on the first link whose target Id matches, comparing Ids rather than
            // references.
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobAttachments", RelDirection.Forward))
                if (rel.ObjectTo.Id == pItem.Id) return true;
            return false;
        }
        /// <summary>
        /// Returns array of Jobs that are related to this Job.
        /// </summary>
        public IJob[] JobDependency
        {
            get
            {
                // Here the job is the source of each link and the other job is ObjectTo;
                // JobDependencyReverse reads the same relationship type from the other end.
                IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Forward);
                IJob[] value = new IJob[rels.Length];
                for (int i = 0; i < rels.Length; i++)
                    value[i] = rels[i].ObjectTo.Cast<IJob>();
                return value;
            }
        }

        /// <summary>
        /// Adds a relationship to pItem.
        /// </summary>
        public IRelationship AddJobDependency(IJob pItem)
        {
            // Adds a link with this job as source and pItem as target; nothing here stops a job
            // being linked to itself or twice to the same job.
            return Repository.GetRelTypeByName("IceNet.BatchHub.JobDependency").CreateRelationship(this, pItem, "");
        }

        /// <summary>
        /// Removes the relationship(s) to pItem. Returns the number of relationship destroyed.
        /// </summary>
        public int RemoveJobDependency(IJob pItem)
        {
            // Same collect-then-destroy loop and Id match as RemoveJobAttachments, counting every
            // link to pItem.
            IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Forward);
            int value = 0;
            foreach (IRelationship rel in rels)
            {
                if (rel.ObjectTo.Id == pItem.Id)
                {
                    rel.Destroy();
                    value++;
                }
            }
            return value;
        }

        /// <summary>
        /// Clears (removes all) the related JobDependency to this Job.
        /// </summary>
        public void ClearJobDependency()
        {
            // Removes only links where this job is the source; links from other jobs to this one
            // stay, and ClearJobDependencyReverse removes those.
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Forward))
                rel.Destroy();
        }

        /// <summary>
        /// Check if JobDependency is contained by this Job.
        /// </summary>
        public bool ContainsJobDependency(IJob pItem)
        {
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Forward))
                if (rel.ObjectTo.Id == pItem.Id) return true;
            return false;
        }
        /// <summary>
        /// JobLog related to this Job by this relationship.
        /// </summary>
        public IJobLog JobLog
        {
            // JobLog is a single reference: no link gives null, one link gives its target, and
            // more than one is passed to
            // ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference.
            get {
                IJobLog returnValue = null;
                IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobLog", RelDirection.Forward);
                if (rels.Length == 1)
                {
                    returnValue = rels[0].ObjectTo.Cast<IJobLog>();
                }
                else if (rels.Length > 1)
                {
                    RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.BatchHub.JobLog", "IceNet.BatchHub.JobLog", RelDirection.Forward);
                }
                return returnValue;
            }
            // Replacing the log destroys the current link first and then links value, so assigning
            // null only unlinks, and assigning the log already linked destroys and recreates its
            // link.
            set {
                IRelType relType = Repository.GetRelTypeByName("IceNet.BatchHub.JobLog");
                IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobLog", RelDirection.Forward);
                if (rels.Length == 1)
                    rels[0].Destroy();
                else if (rels.Length > 1)
                {
                    // With more than one existing link, none has been destroyed before this call.
                    RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.BatchHub.JobLog", "IceNet.BatchHub.JobLog", RelDirection.Forward);
                }
                // The previous log object is only unlinked here, not destroyed.
                if (value != null) { relType.CreateRelationship(this, value, ""); }
            }
        }

        /// <summary>
        /// Returns array of Jobs that are related via reverse direction.
        /// </summary>
        public IJob[] JobDependencyReverse
        {
            get
            {
                // Reverse links are those where this job is the target; the other job is each
                // link's ObjectFrom, so these are the jobs that list this one in their
                // JobDependency.
                IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Reverse);
                IJob[] value = new IJob[rels.Length];
                for (int i = 0; i < rels.Length; i++)
                    value[i] = rels[i].ObjectFrom.Cast<IJob>();
                return value;
            }
        }

        /// <summary>
        /// Adds a relationship to pItem in reverse direction.
        /// </summary>
        public IRelationship AddJobDependencyReverse(IJob pItem)
        {
            // Arguments are swapped compared with AddJobDependency, so
            // a.AddJobDependencyReverse(b) creates the same link as b.AddJobDependency(a).
            return Repository.GetRelTypeByName("IceNet.BatchHub.JobDependency").CreateRelationship(pItem, this, "");
        }

        /// <summary>
        /// Removes the relationship(s) to pItem in reverse direction and returns the number of relationships destroyed.
        /// </summary>
        public int RemoveJobDependencyReverse(IJob pItem)
        {
            IRelationship[] rels = GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Reverse);
            int value = 0;
            foreach (IRelationship rel in rels)
            {
                // Compares ObjectFrom, the other job's end, because this job is the target of
                // every reverse link.
                if (rel.ObjectFrom.Id == pItem.Id)
                {
                    rel.Destroy();
                    value++;
                }
            }
            return value;
        }

        /// <summary>
        /// Clears (removes all) the related JobDependency from the reverse direction to this Job.
        /// </summary>
        public void ClearJobDependencyReverse()
        {
            // Destroying these links removes this job from the JobDependency lists of every job
            // that pointed at it.
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Reverse))
                rel.Destroy();
        }

        /// <summary>
        /// Check if JobDependency contains this reverse itemset that includes this Job.
        /// </summary>
        public bool ContainsJobDependencyReverse(IJob pItem)
        {
            foreach (IRelationship rel in GetRelationships("IceNet.BatchHub.JobDependency", RelDirection.Reverse))
                if (rel.ObjectFrom.Id == pItem.Id) return true;
            return false;
        }

        /// <summary>
        /// Executed before the business object is destroyed.
        /// </summary>
        public abstract void BeforeDestroy();
        /// <summary>
        /// Executed after the business object has been moved.
        /// </summary>
        public abstract void AfterMove(IFolder pPreviousFolder);
    }
}
