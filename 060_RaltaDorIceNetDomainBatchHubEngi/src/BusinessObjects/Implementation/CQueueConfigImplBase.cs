/*
 * Exposes a QueueConfig business object's attributes as typed members, and reads and writes each
 * one through the inherited TryGetAttrValue and SetAttrValue calls, keyed by the type name
 * "IceNet.BatchHub.QueueConfig" and an attribute name. Seven scalar attributes each get a value
 * property, a TryGet method and an IsAssigned flag. SetAttributes and GetAttributes move all seven
 * at once through a QueueConfigAttributeSet, together with Id, Name and Description. The table
 * attribute is handled as rows in which SchedulingTimeslotDay, SchedulingTimeslotStart and
 * SchedulingTimeslotEnd have fixed fields, and every other table column travels in
 * AdditionalAttributes, matched by attribute definition Id.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

using System.Collections.Generic;
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// Holds no fields of its own: every attribute read and write goes to the base class, and a
	/// concrete subclass must supply the two update hooks declared at the end.
	/// </summary>
	public abstract class CQueueConfigImplBase: CObjectImplBase, IQueueConfigBase, IObjectEventUpdateImpl
        {
                public CQueueConfigImplBase(IRepository pRepository, IObjectImpl pObject): base(pRepository, pObject) {}
                /// <summary>
                /// The getter discards TryGetAttrValue's result and returns whatever it left in the
                /// out value, so this property cannot tell an unassigned attribute from an assigned
                /// one; use TryGetRetentionPeriod or IsRetentionPeriodAssigned for that. The other
                /// six value properties follow the same pattern.
                /// </summary>
                public String RetentionPeriod
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", value); }
                }
                /// <summary>
                /// Returns the same success flag that IsRetentionPeriodAssigned reports, together
                /// with the stored value.
                /// </summary>
                public Boolean TryGetRetentionPeriod(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", out value); 
                }

                /// <summary>
                /// Reading reports whether TryGetAttrValue succeeds. Writing true stores the String
                /// default from ModelUtils only when nothing is assigned yet, and writing false
                /// stores null. Example: with RetentionPeriod already "7d", setting this flag to
                /// true leaves "7d" in place.
                /// </summary>
                public Boolean IsRetentionPeriodAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", out value); }
                    set
                    {
                        if (value)
                        {
                            // This check stops a value that is already set from being overwritten
                            // by the default when the flag is set to true again.
                            if (!this.IsRetentionPeriodAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriod", null); }
                    }
                }
                /// <summary>
                /// RetentionPeriodWarning, RetentionPeriodError, PollingInterval and
                /// ProcessingDuration below repeat the RetentionPeriod pattern exactly, each on its
                /// own attribute name, and all are stored as strings.
                /// </summary>
                public String RetentionPeriodWarning
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", value); }
                }
                public Boolean TryGetRetentionPeriodWarning(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", out value); 
                }

                public Boolean IsRetentionPeriodWarningAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsRetentionPeriodWarningAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning", null); }
                    }
                }
                public String RetentionPeriodError
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", value); }
                }
                public Boolean TryGetRetentionPeriodError(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", out value); 
                }

                public Boolean IsRetentionPeriodErrorAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsRetentionPeriodErrorAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "RetentionPeriodError", null); }
                    }
                }
                /// <summary>
                /// PollingInterval is kept as a plain string; nothing in this class parses or
                /// range-checks it, and the same holds for ProcessingDuration.
                /// </summary>
                public String PollingInterval
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", value); }
                }
                public Boolean TryGetPollingInterval(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", out value); 
                }

                public Boolean IsPollingIntervalAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsPollingIntervalAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "PollingInterval", null); }
                    }
                }
                public String ProcessingDuration
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", value); }
                }
                public Boolean TryGetProcessingDuration(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", out value); 
                }

                public Boolean IsProcessingDurationAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsProcessingDurationAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "ProcessingDuration", null); }
                    }
                }
                /// <summary>
                /// SchedulingLock is the only Boolean among the seven, and its getter ignores the
                /// TryGet result, so use IsSchedulingLockAssigned to tell an unset lock from a set
                /// one.
                /// </summary>
                public Boolean SchedulingLock
                {
                    get { Boolean value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", value); }
                }
                public Boolean TryGetSchedulingLock(out Boolean value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", out value); 
                }

                public Boolean IsSchedulingLockAssigned
                {
                    get { Boolean value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsSchedulingLockAssigned)
                            {
                                // The default written here comes from AttrValueType.Bool, not
                                // String, to match this attribute's Boolean type.
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingLock", null); }
                    }
                }
                /// <summary>
                /// SchedulingTimeslotTimezone is a scalar attribute, unlike the
                /// SchedulingTimeslotDay, Start and End columns, which are table attributes read
                /// and written by the table methods below.
                /// </summary>
                public String SchedulingTimeslotTimezone
                {
                    get { String value; TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", out value); return value; } 
                    set { SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", value); }
                }
                public Boolean TryGetSchedulingTimeslotTimezone(out String value) 
                {
                     return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", out value); 
                }

                public Boolean IsSchedulingTimeslotTimezoneAssigned
                {
                    get { String value; return TryGetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", out value); }
                    set
                    {
                        if (value)
                        {
                            if (!this.IsSchedulingTimeslotTimezoneAssigned)
                            {
                                SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", ModelUtils.GetDefaultValue(AttrValueType.String));
                            }
                        }
                        else { SetAttrValue("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone", null); }
                    }
                }

                /// <summary>
                /// Writes a whole attribute set in one step. It checks the Id, updates Name and
                /// Description if they differ, resolves the seven attribute definitions from the
                /// repository's object type, and then hands all seven values to SetAttrValues, each
                /// with the assigned flag taken from pAttributes.
                /// </summary>
                public void SetAttributes(QueueConfigAttributeSet pAttributes)
                {
                        // A null or empty Id in the set skips this check, so a new set can be
                        // applied without copying the Id. A different non-empty Id goes to
                        // ThrowBoObjectIdMismatchOnAttrUpdate with both Ids.
                        if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
                        {
                                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
                        }
                        // Name changes only for a non-empty value, so an empty Name in the set
                        // leaves the current name as it is.
                        if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
                        {
                                Name = pAttributes.Name;
                        }
                        // Description is tested for null only, so an empty string does replace the
                        // current description.
                        if ((null != pAttributes.Description) && Description != pAttributes.Description)
                        {
                                Description = pAttributes.Description;
                        }

                        // Slots are fixed by position: 0 RetentionPeriod, 1
                        // RetentionPeriodWarning, 2 RetentionPeriodError, 3 PollingInterval, 4
                        // ProcessingDuration, 5 SchedulingLock, 6 SchedulingTimeslotTimezone. Each
                        // slot's AttrDef stays null until a matching definition is found.
                        AttrValue[] values = new AttrValue[7];
                        // Definitions are looked up on the repository by type name rather than
                        // taken from this object, and any definition not named below is ignored.
                        foreach (var attrDef in Repository.GetObjTypeByName("IceNet.BatchHub.QueueConfig").GetAttrDefs(true))
                        {
                                   
                                    // Both the owning type name and the attribute name must match,
                                    // so a same-named attribute that belongs to another type does
                                    // not fill a slot.
                                    if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "RetentionPeriod")
                                    {
                                            values[0].AttrDef = attrDef;
                                            values[0].Value = pAttributes.RetentionPeriod;
                                            values[0].IsValueAssigned = pAttributes.IsRetentionPeriodAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "RetentionPeriodWarning")
                                    {
                                            values[1].AttrDef = attrDef;
                                            values[1].Value = pAttributes.RetentionPeriodWarning;
                                            values[1].IsValueAssigned = pAttributes.IsRetentionPeriodWarningAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "RetentionPeriodError")
                                    {
                                            values[2].AttrDef = attrDef;
                                            values[2].Value = pAttributes.RetentionPeriodError;
                                            values[2].IsValueAssigned = pAttributes.IsRetentionPeriodErrorAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "PollingInterval")
                                    {
                                            values[3].AttrDef = attrDef;
                                            values[3].Value = pAttributes.PollingInterval;
                                            values[3].IsValueAssigned = pAttributes.IsPollingIntervalAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "ProcessingDuration")
                                    {
                                            values[4].AttrDef = attrDef;
                                            values[4].Value = pAttributes.ProcessingDuration;
                                            values[4].IsValueAssigned = pAttributes.IsProcessingDurationAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "SchedulingLock")
                                    {
                                            values[5].AttrDef = attrDef;
                                            values[5].Value = pAttributes.SchedulingLock;
                                            values[5].IsValueAssigned = pAttributes.IsSchedulingLockAssigned;
                                    }
                                    else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "SchedulingTimeslotTimezone")
                                    {
                                            values[6].AttrDef = attrDef;
                                            values[6].Value = pAttributes.SchedulingTimeslotTimezone;
                                            values[6].IsValueAssigned = pAttributes.IsSchedulingTimeslotTimezoneAssigned;
                                    }
                                    
                        }
                        // A null AttrDef means GetAttrDefs returned no matching definition. The
                        // else-if chain reports only the first gap in slot order: if slots 2 and 5
                        // are both empty, only RetentionPeriodError is named.
                        if (null == values[0].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "RetentionPeriod");
                        }
                        else if (null == values[1].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "RetentionPeriodWarning");
                        }
                        else if (null == values[2].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "RetentionPeriodError");
                        }
                        else if (null == values[3].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "PollingInterval");
                        }
                        else if (null == values[4].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "ProcessingDuration");
                        }
                        else if (null == values[5].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "SchedulingLock");
                        }
                        else if (null == values[6].AttrDef)
                        {
                            ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.BatchHub.QueueConfig", "SchedulingTimeslotTimezone");
                        }
                        
                        // All seven values go out in one SetAttrValues call rather than through
                        // the single-attribute setters above.
                        this.SetAttrValues(values);
                }

                /// <summary>
                /// Builds a QueueConfigAttributeSet from Id, Name, Description and the object's
                /// current attribute values, covering the same seven attributes that SetAttributes
                /// writes.
                /// </summary>
                public QueueConfigAttributeSet GetAttributes()
                {
                        QueueConfigAttributeSet result = new QueueConfigAttributeSet();
                        AttrValue[] values = this.GetAttrValues();
                        result.Id = Id;
                        result.Name = Name;
                        result.Description = Description;
                        // Each value is matched by owning type and attribute name, not by
                        // position. Values for other attributes are skipped, and any of the seven
                        // that is absent from the array keeps the set's default fields.
                        for(int i = 0; i < values.Length; i++)
                        {
                                if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "RetentionPeriod")
                                {
                                        result.RetentionPeriod = (string)values[i].Value;
                                        result.IsRetentionPeriodAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "RetentionPeriodWarning")
                                {
                                        result.RetentionPeriodWarning = (string)values[i].Value;
                                        result.IsRetentionPeriodWarningAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "RetentionPeriodError")
                                {
                                        result.RetentionPeriodError = (string)values[i].Value;
                                        result.IsRetentionPeriodErrorAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "PollingInterval")
                                {
                                        result.PollingInterval = (string)values[i].Value;
                                        result.IsPollingIntervalAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "ProcessingDuration")
                                {
                                        result.ProcessingDuration = (string)values[i].Value;
                                        result.IsProcessingDurationAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "SchedulingLock")
                                {
                                        // SchedulingLock is unboxed with a bool cast, while the
                                        // other six are cast to string.
                                        result.SchedulingLock = (bool)values[i].Value;
                                        result.IsSchedulingLockAssigned = values[i].IsValueAssigned;
                                }
                                else if (values[i].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && values[i].AttrDef.Name == "SchedulingTimeslotTimezone")
                                {
                                        result.SchedulingTimeslotTimezone = (string)values[i].Value;
                                        result.IsSchedulingTimeslotTimezoneAssigned = values[i].IsValueAssigned;
                                }
                                
                        }
                        return result;
                }

                
                /// <summary>
                /// Replaces the table rows with aTableRows. Each row starts as a copy of the
                /// object's template row, gets the three timeslot fields and any
                /// AdditionalAttributes written over it by column index, and the finished rows are
                /// then passed together to SetTableAttrValues.
                /// </summary>
                public void SetTableAttributes(System.Collections.Generic.ICollection<QueueConfigTableAttributeRow> aTableRows)
                {
                        List<AttrValue[]> tableRows = new List<AttrValue[]>(aTableRows.Count);
                        // With no rows the template is never read, and an empty list still goes to
                        // SetTableAttrValues.
                        if (aTableRows.Count > 0)
                        {
                                AttrValue[] templateRow = this.GetTableAttrTemplateRow();
                                // Positions 0, 1 and 2 hold the template column indices of
                                // SchedulingTimeslotDay, SchedulingTimeslotStart and
                                // SchedulingTimeslotEnd.
                                int[] mappedOptionalAttrIndices = new int[3];
                                int mappedOptionalAttrCount = 0;
                                // Every other template column is keyed by its attribute definition
                                // Id, so that AdditionalAttributes entries can find their column.
                                Dictionary<string, int> attrIdToTemplateRowIndex = new Dictionary<string, int>();
                                int expectedAdditionalRowCount = 0;
                                // Example: template columns [Day, Start, End, X, Y] give mapped
                                // indices {0,1,2} and the map {X.Id:3, Y.Id:4}; with [X, Day,
                                // Start, End] the mapped indices are {1,2,3} and X.Id maps to 0.
                                for (int j = 0; j < templateRow.Length; j++)
                                {
                                        if (templateRow[j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && templateRow[j].AttrDef.Name == "SchedulingTimeslotDay")
                                        {
                                            mappedOptionalAttrIndices[0] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else if (templateRow[j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && templateRow[j].AttrDef.Name == "SchedulingTimeslotStart")
                                        {
                                            mappedOptionalAttrIndices[1] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else if (templateRow[j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && templateRow[j].AttrDef.Name == "SchedulingTimeslotEnd")
                                        {
                                            mappedOptionalAttrIndices[2] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else
                                        {
                                                attrIdToTemplateRowIndex[templateRow[j].AttrDef.Id] = j;
                                                expectedAdditionalRowCount++;
                                        }
                                }
                                // Exactly three timeslot columns are required. A template that
                                // lacks one, or repeats one, gives a count other than 3, and the
                                // structure mismatch is raised with 3 expected and the count
                                // found.
                                if (mappedOptionalAttrCount != 3)
                                {
                                    ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure("IceNet.BatchHub.QueueConfig", 3, mappedOptionalAttrCount);
                                }
                                foreach (QueueConfigTableAttributeRow row in aTableRows)
                                {
                                        AttrValue[] values = new AttrValue[templateRow.Length];
                                        // Copying the template gives each row its own array, so
                                        // any column the row does not mention keeps the template's
                                        // value.
                                        Array.Copy(templateRow, values, templateRow.Length);

                                        // The timeslot values and flags are always taken from the
                                        // row object and override the template for these three
                                        // columns.
                                        values[mappedOptionalAttrIndices[0]].IsValueAssigned = row.IsSchedulingTimeslotDayAssigned;
                                        values[mappedOptionalAttrIndices[0]].Value = row.SchedulingTimeslotDay;
                                        values[mappedOptionalAttrIndices[1]].IsValueAssigned = row.IsSchedulingTimeslotStartAssigned;
                                        values[mappedOptionalAttrIndices[1]].Value = row.SchedulingTimeslotStart;
                                        values[mappedOptionalAttrIndices[2]].IsValueAssigned = row.IsSchedulingTimeslotEndAssigned;
                                        values[mappedOptionalAttrIndices[2]].Value = row.SchedulingTimeslotEnd;
                                        // A null AdditionalAttributes array is allowed and leaves
                                        // every other column at its template value.
                                        if (null != row.AdditionalAttributes)
                                        {
                                            for (int k = 0; k < row.AdditionalAttributes.Length; k++)
                                            {
                                                int templateRowIndex;
                                                // Entries are matched to columns by AttrDef.Id only.
                                                // An Id that is not among the template's other
                                                // columns, including the Id of a timeslot column,
                                                // goes to
                                                // ThrowBoObjectAdditionalTableAttributesMismatch.
                                                if (!attrIdToTemplateRowIndex.TryGetValue(row.AdditionalAttributes[k].AttrDef.Id, out templateRowIndex))
                                                {
                                                    ExceptionUtils.ThrowBoObjectAdditionalTableAttributesMismatch(row.AdditionalAttributes[k].AttrDef.ObjType.Name, row.AdditionalAttributes[k].AttrDef.Name);
                                                }
                                                values[templateRowIndex].IsValueAssigned = row.AdditionalAttributes[k].IsValueAssigned;
                                                values[templateRowIndex].Value = row.AdditionalAttributes[k].Value;
                                            }
                                        }

                                        tableRows.Add(values);
                                }

                        }
                        // All rows are handed over in one call, after every row has been built and
                        // checked.
                        SetTableAttrValues(tableRows);                            
                }
                
                /// <summary>
                /// Returns an empty row that describes the table layout. The three timeslot fields
                /// keep the row type's defaults, and AdditionalAttributes gets one entry per other
                /// table-stored attribute, unassigned and holding ModelUtils' default for its value
                /// type. A caller can fill it in and pass copies to SetTableAttributes.
                /// </summary>
                public QueueConfigTableAttributeRow GetTableAttributesTemplateRow()
                {
                        QueueConfigTableAttributeRow result = new QueueConfigTableAttributeRow();
                        // Definitions come from this object's ObjType here, whereas SetAttributes
                        // looks the type up by name on the repository.
                        IAttrDef[] attrDefs = ObjType.GetAttrDefs(true);
                        int matchedAttrs = 0;
                        List<int> indexAdditional = new List<int>(attrDefs.Length);
                        for (int i = 0; i < attrDefs.Length; i++)
                        {
                                var attrDef = attrDefs[i];
                                // Only attributes stored as Table take part; all others are
                                // skipped.
                                if (attrDef.StorageType == AttrStorageType.Table)
                                {
                                        if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name ==  "SchedulingTimeslotDay")
                                        {
                                            matchedAttrs++;
                                        }
                                        else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "SchedulingTimeslotStart")
                                        {
                                            matchedAttrs++;
                                        }
                                        else if (attrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && attrDef.Name == "SchedulingTimeslotEnd")
                                        {
                                            matchedAttrs++;
                                        }
                                        else
                                        {
                                                // The stored index points into attrDefs, not into a
                                                // table row, and is used only to fetch the
                                                // definition below.
                                                indexAdditional.Add(i);
                                        }
                                }
                        }
                        // Applies the same three-column rule as SetTableAttributes, but checks it
                        // against the definitions rather than against a template row.
                        if (matchedAttrs != 3)
                        {
                                ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure("IceNet.BatchHub.QueueConfig", 3, matchedAttrs);
                        }
                        
                        result.AdditionalAttributes = new AttrValue[indexAdditional.Count];
                        for (int i = 0; i < result.AdditionalAttributes.Length; i++)
                        {
                                result.AdditionalAttributes[i].AttrDef = attrDefs[indexAdditional[i]];
                                result.AdditionalAttributes[i].IsValueAssigned = false;
                                // The default comes from the attribute's declared value type, so
                                // each entry holds a value of that type while it is marked
                                // unassigned.
                                result.AdditionalAttributes[i].Value = ModelUtils.GetDefaultValue(attrDefs[indexAdditional[i]].AttrType.ValueType);
                        }
                        return result;
                }
                
                /// <summary>
                /// Reads the stored table rows and turns each one into a
                /// QueueConfigTableAttributeRow, using the same column layout rules as
                /// SetTableAttributes.
                /// </summary>
                public List<QueueConfigTableAttributeRow> GetTableAttributes()
                {
                        List<AttrValue[]> tableRows = this.GetTableAttrValues();
                        List<QueueConfigTableAttributeRow> result = new List<QueueConfigTableAttributeRow>(tableRows.Count);
                        // With no stored rows, the empty list is returned without any layout
                        // check.
                        if (tableRows.Count > 0)
                        {
                                int[] mappedOptionalAttrIndices = new int[3];
                                int mappedOptionalAttrCount = 0;
                                List<int> additionalAttrIndices = new List<int>(tableRows[0].Length - 3);
                                int additionalAttrCount = 0;
                                // The column layout is taken from the first row alone and applied
                                // to every row, so all rows are expected to share it.
                                for (int j = 0; j < tableRows[0].Length; j++)
                                {
                                        if (tableRows[0][j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && tableRows[0][j].AttrDef.Name == "SchedulingTimeslotDay")
                                        {
                                            mappedOptionalAttrIndices[0] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else if (tableRows[0][j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && tableRows[0][j].AttrDef.Name == "SchedulingTimeslotStart")
                                        {
                                            mappedOptionalAttrIndices[1] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else if (tableRows[0][j].AttrDef.ObjType.Name == "IceNet.BatchHub.QueueConfig" && tableRows[0][j].AttrDef.Name == "SchedulingTimeslotEnd")
                                        {
                                            mappedOptionalAttrIndices[2] = j;
                                            mappedOptionalAttrCount++;
                                        }
                                        else
                                        {
                                            additionalAttrIndices.Add(j);
                                            additionalAttrCount++;
                                        }
                                }
                                if (mappedOptionalAttrCount != 3)
                                {
                                    ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure("IceNet.BatchHub.QueueConfig", 3, mappedOptionalAttrCount);
                                }
                                foreach (var row in tableRows)
                                {
                                        QueueConfigTableAttributeRow rowToAdd = new QueueConfigTableAttributeRow();
                                        // Timeslot values are cast straight to string, so each of
                                        // these columns must hold a string or null.
                                        rowToAdd.SchedulingTimeslotDay = (string)row[mappedOptionalAttrIndices[0]].Value;
                                        rowToAdd.IsSchedulingTimeslotDayAssigned = row[mappedOptionalAttrIndices[0]].IsValueAssigned;
                                        rowToAdd.SchedulingTimeslotStart = (string)row[mappedOptionalAttrIndices[1]].Value;
                                        rowToAdd.IsSchedulingTimeslotStartAssigned = row[mappedOptionalAttrIndices[1]].IsValueAssigned;
                                        rowToAdd.SchedulingTimeslotEnd = (string)row[mappedOptionalAttrIndices[2]].Value;
                                        rowToAdd.IsSchedulingTimeslotEndAssigned = row[mappedOptionalAttrIndices[2]].IsValueAssigned;
                                        // AdditionalAttributes keeps the non-timeslot columns in
                                        // row order: row [Day, X, Start, End, Y] yields {X, Y}.
                                        rowToAdd.AdditionalAttributes = new AttrValue[additionalAttrCount];
                                        for (int k = 0; k < additionalAttrCount; k++)
                                        {
                                                // Whole AttrValue entries are copied, AttrDef
                                                // included, so each entry keeps the AttrDef whose Id
                                                // SetTableAttributes matches on.
                                                rowToAdd.AdditionalAttributes[k] = row[additionalAttrIndices[k]];
                                        }
                                        result.Add(rowToAdd);
                                }
                        }
                        return result;
                }

                /// <summary>
                /// Left abstract for the concrete subclass to implement; this class does not call
                /// it.
                /// </summary>
                public abstract void BeforeUpdate(String name, String description);

                /// <summary>
                /// Also abstract: the subclass decides how to react to a batch of attribute value
                /// updates.
                /// </summary>
                public abstract void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates);
                                                    
                                    }
}
