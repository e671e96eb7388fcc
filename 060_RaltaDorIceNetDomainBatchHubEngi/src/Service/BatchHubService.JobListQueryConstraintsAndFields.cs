/*
 * Builds the find-query specification used to list batch jobs and works out a row's derived
 * processing-expired flag. BuildConstraints checks a BatchJobFilterInfo, picks the object type to
 * search (one queue's type exactly, or the base job type) and appends one named constraint per
 * enabled filter, each naming the parameter slots its values go in. One BuildFields overload adds
 * a fixed column set sorted by priority, then by submission time. The other turns caller-chosen
 * BatchJobQueryFieldInfo entries into columns named field_N, recording in m_ltFieldIndex,
 * m_queueNameFieldIndex, m_statusFieldIndex and m_scheduledOnFieldIndex where each one landed.
 * GetProcessingExpiredValue takes a row's queue name, status and scheduled-on values, the same
 * three columns that overload adds when ProcessingExpired is requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Implementation;
using System.Security.Cryptography;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public partial class BatchHubService : IceNetService, IBatchHubService
    {
        public partial class JobListQuery
        {
            /// <summary>
            /// Holds one listed job as public fields; the four date fields are non-nullable
            /// DateTime, so a missing date cannot be stored as null here.
            /// </summary>
            public class Result
            {
                public string QueueName;
                public long Lane;
                public string JobId;
                public string JobObjectId;
                public string Description;
                public string Status;
                public string CompletionStatus;
                public long Priority;
                public DateTime SubmittedOn;
                public string SubmittedBy;
                public DateTime ScheduledOn;
                public string ProcessedBy;
                public DateTime CompletedOn;
            }

            /// <summary>
            /// Checks the filter first, then sets pSpec's object type and appends constraints in a
            /// fixed order; only flags that are set add anything, so a filter with every flag off
            /// and no properties sets the type and adds no constraint.
            /// </summary>
            void BuildConstraints(
                FindQuerySpecification pSpec,
                BatchJobFilterInfo filter
            )
            {
                // Property filters are resolved further down against the named queue's own type,
                // so without a queue filter there is no type to look them up in; an empty
                // Properties array counts the same as null and passes.
                if (filter.Properties != null && filter.Properties.Length > 0 && !filter.FilterQueue)
                {
                    BatchHubEngineExceptionUtils.ThrowJobFilterError(null, "Property filters can only be used if Queue filter is used.");
                }
                // Expiry depends on a per-queue ProcessingDuration (see
                // GetProcessingExpiredValue), while the constraints below carry a single
                // scheduledOn_Less bound, which ties this filter to one queue.
                if (filter.FilterProcessingExpired && !filter.FilterQueue)
                {
                    BatchHubEngineExceptionUtils.ThrowJobFilterError(null, "ProcessingExpired filter can only be used if Queue filter is used.");
                }

                // With a queue, the search is pinned to exactly that queue's object type, and the
                // type name comes from the repository lookup rather than from the raw filter
                // string.
                if (filter.FilterQueue)
                {
                    pSpec.ObjTypeName = BatchHubUtils.GetQueueByName(m_pRepository, filter.QueueName).Name;
                    pSpec.IsExactType = true;
                }
                else
                {
                    // Without a queue, the search uses the base job type with IsExactType cleared,
                    // so it is not limited to objects of exactly that one type.
                    pSpec.ObjTypeName = "IceNet.BatchHub.Job";
                    pSpec.IsExactType = false;
                }

                // Equality filters fill only Parameter0Name and leave Parameter1Name empty; the
                // fixed constraints all use distinct Name and parameter names, so any mix of them
                // can be added together.
                if (filter.FilterLane)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_Lane",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "Lane",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "lane",
                        Parameter1Name = "",
                    });
                }
                if (filter.FilterStatus)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_Status",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "Status",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "status",
                        Parameter1Name = "",
                    });
                }
                if (filter.FilterCompletionStatus)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_CompletionStatus",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "CompletionStatus",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "completionStatus",
                        Parameter1Name = "",
                    });
                }

                // Adds two constraints: Status equal to status_Processing, and ScheduledOn less
                // than scheduledOn_Less. They use their own names, separate from Constraint_Status
                // and Constraint_ScheduledOn, so they sit beside a Status or ScheduledOn filter
                // instead of sharing its name or parameters.
                if (filter.FilterProcessingExpired)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_Status_Processing",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "Status",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "status_Processing",
                        Parameter1Name = "",
                    });
                    // The cutoff arrives through scheduledOn_Less; nothing here derives it from
                    // ProcessingDuration, so whatever supplies that parameter sets the expiry
                    // point.
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_ScheduledOn_Less",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "ScheduledOn",
                        ConstraintType = FindConstraintType.Less,
                        Parameter0Name = "scheduledOn_Less",
                        Parameter1Name = "",
                    });
                }

                // The comparison comes from filter.PriorityFilterType through
                // Cvt.ToConstraintType, and both parameter slots are named so that a comparison
                // taking two values has room for the second; SubmittedOn, ScheduledOn, CompletedOn
                // and property filters follow the same pattern.
                if (filter.FilterPriority)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_Priority",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "Priority",
                        ConstraintType = BatchHubService.Cvt.ToConstraintType(filter.PriorityFilterType),
                        Parameter0Name = "priority_0",
                        Parameter1Name = "priority_1",
                    });
                }
                if (filter.FilterSubmittedBy)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_SubmittedBy",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "SubmittedBy",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "submittedBy",
                        Parameter1Name = "",
                    });
                }
                if (filter.FilterSubmittedOn)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_SubmittedOn",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "SubmittedOn",
                        ConstraintType = BatchHubService.Cvt.ToConstraintType(filter.SubmittedOnFilterType),
                        Parameter0Name = "submittedOn_0",
                        Parameter1Name = "submittedOn_1",
                    });
                }
                if (filter.FilterProcessedBy)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_ProcessedBy",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "ProcessedBy",
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "processedBy",
                        Parameter1Name = "",
                    });
                }
                // Kept separate from Constraint_ScheduledOn_Less, so a ScheduledOn filter and the
                // ProcessingExpired filter can both be on at once, each with its own parameters.
                if (filter.FilterScheduledOn)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_ScheduledOn",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "ScheduledOn",
                        ConstraintType = BatchHubService.Cvt.ToConstraintType(filter.ScheduledOnFilterType),
                        Parameter0Name = "scheduledOn_0",
                        Parameter1Name = "scheduledOn_1",
                    });
                }
                if (filter.FilterCompletedOn)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_CompletedOn",
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Attribute,
                        AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                        AttrDefName = "CompletedOn",
                        ConstraintType = BatchHubService.Cvt.ToConstraintType(filter.CompletedOnFilterType),
                        Parameter0Name = "completedOn_0",
                        Parameter1Name = "completedOn_1",
                    });
                }

                // Instead of an attribute, this constraint adds a step over the JobDependency
                // relation in the forward direction and checks the Name field (the field the JobId
                // column reads) for equality with dependenciesOf_0.
                if (filter.FilterDependenciesOf)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_DependenciesOf",
                        AddSteps = new List<FindAddStep>
                        {
                            new FindAddStep()
                            {
                                RelTypeName = "IceNet.BatchHub.JobDependency",
                                RelDirection = RelDirection.Forward,
                            }
                        },
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Name,
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "dependenciesOf_0",
                        Parameter1Name = "",
                    });
                }
                // Mirror of DependenciesOf: the same JobDependency relation is walked in the
                // reverse direction and compared by Name against dependingOn_0.
                if (filter.FilterDependingOn)
                {
                    pSpec.Constraints.Add(new FindConstraint
                    {
                        Name = "Constraint_DependingOn",
                        AddSteps = new List<FindAddStep>
                        {
                            new FindAddStep()
                            {
                                RelTypeName = "IceNet.BatchHub.JobDependency",
                                RelDirection = RelDirection.Reverse,
                            }
                        },
                        ItemType = FindItemType.Object,
                        FieldType = FindFieldType.Name,
                        ConstraintType = FindConstraintType.Equal,
                        Parameter0Name = "dependingOn_0",
                        Parameter1Name = "",
                    });
                }

                // The check at the top guarantees that a queue filter is in use whenever this
                // runs. Each property adds one constraint whose names derive from the resolved
                // attribute: an attribute named Size yields Constraint_prop_Size with parameters
                // prop_Size_0 and prop_Size_1, so listing the same property twice yields two
                // constraints with identical names.
                if (filter.Properties != null && filter.Properties.Length > 0)
                {
                    IObjType thisQueue = BatchHubUtils.GetQueueByName(m_pRepository, filter.QueueName);
                    foreach (var prop in filter.Properties)
                    {
                        // The declaring type comes from the resolved attribute itself, not from
                        // the fixed job type used by the built-in filters, and the comparison is
                        // taken from each property entry.
                        var attrDef = BatchHubService.GetJobAttributeByPropertyName(thisQueue, prop.PropertyName);

                        pSpec.Constraints.Add(new FindConstraint
                        {
                            Name = "Constraint_prop_" + attrDef.Name,
                            ItemType = FindItemType.Object,
                            FieldType = FindFieldType.Attribute,
                            AttrDefDeclTypeName = attrDef.ObjType.Name,
                            AttrDefName = attrDef.Name,
                            ConstraintType = BatchHubService.Cvt.ToConstraintType(prop.ConstraintType),
                            Parameter0Name = "prop_" + attrDef.Name + "_0",
                            Parameter1Name = "prop_" + attrDef.Name + "_1",
                        });
                    }
                }
            }
            /// <summary>
            /// Adds a fixed column set in a set order, regardless of any caller choice; JobId is
            /// read from the object's Name and JobObjectId from its Id. Rows sort by Priority
            /// descending (SortPriority 1), then by SubmittedOn ascending (SortPriority 2), so of
            /// two priority-5 jobs the earlier-submitted one comes first, and a priority-7 job
            /// comes before both.
            /// </summary>
            void BuildFields(
                FindQuerySpecification pSpec
            )
            {
                // JobObjTypeId
                pSpec.Fields.Add(new FindField
                {
                    Name = "JobObjTypeId",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.TypeId,
                });
                // Lane
                pSpec.Fields.Add(new FindField
                {
                    Name = "Lane",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "Lane",
                });
                // JobId
                pSpec.Fields.Add(new FindField
                {
                    Name = "JobId",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Name,
                });
                // JobObjectId
                pSpec.Fields.Add(new FindField
                {
                    Name = "JobObjectId",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Id,
                });
                // Description
                pSpec.Fields.Add(new FindField
                {
                    Name = "Description",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Description,
                });
                // Status
                pSpec.Fields.Add(new FindField
                {
                    Name = "Status",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "Status",
                });
                // CompletionStatus
                pSpec.Fields.Add(new FindField
                {
                    Name = "CompletionStatus",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "CompletionStatus",
                });
                // Priority
                pSpec.Fields.Add(new FindField
                {
                    Name = "Priority",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "Priority",
                    SortPriority = 1,
                    SortOrder = SortOrder.Descending,
                });
                // SubmittedOn
                pSpec.Fields.Add(new FindField
                {
                    Name = "SubmittedOn",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "SubmittedOn",
                    SortPriority = 2,
                    SortOrder = SortOrder.Ascending,
                });
                // SubmittedBy
                pSpec.Fields.Add(new FindField
                {
                    Name = "SubmittedBy",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "SubmittedBy",
                });
                // ScheduledOn
                pSpec.Fields.Add(new FindField
                {
                    Name = "ScheduledOn",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "ScheduledOn",
                });
                // ProcessedBy
                pSpec.Fields.Add(new FindField
                {
                    Name = "ProcessedBy",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "ProcessedBy",
                });
                // CompletedOn
                pSpec.Fields.Add(new FindField
                {
                    Name = "CompletedOn",
                    ItemType = FindItemType.Object,
                    FieldType = FindFieldType.Attribute,
                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                    AttrDefName = "CompletedOn",
                });
            }
            /// <summary>
            /// Adds one or more columns per requested BatchJobQueryFieldInfo, each named field_N
            /// where N is a running column counter, and records where each request's columns start,
            /// since the field_N names carry no hint of what they hold.
            /// </summary>
            void BuildFields(
                FindQuerySpecification pSpec,
                BatchJobFilterInfo filter,
                BatchJobQueryFieldInfo[] fields
            )
            {
                // Rebuilt on every call; entry i is the position, counted from the first column
                // this method adds, of the first column added for fields[i].
                m_ltFieldIndex = new List<int>();

                // Counts the columns actually added, which can run ahead of i because
                // ProcessingExpired adds up to three; the field_N names use this counter, not i.
                int fieldIndex = 0;
                for (int i = 0; i < fields.Length; i++)
                {
                    // Worked example: for requests [Id, ProcessingExpired, Priority] with no
                    // QueueName, Status or ScheduledOn requested, Id becomes field_0,
                    // ProcessingExpired adds field_1 to field_3 (type name, Status, ScheduledOn),
                    // Priority becomes field_4, and m_ltFieldIndex ends as [0, 1, 4].
                    m_ltFieldIndex.Add(fieldIndex);

                    BatchJobQueryFieldInfo field = fields[i];
                    FindField findField = new FindField();

                    findField.Name = "field_" + i;
                    findField.ItemType = FindItemType.Object;
                    switch (field.FieldType)
                    {
                        // Id maps to the object's Name field, the same field the fixed layout
                        // returns as JobId. A SortPriority of zero or below is stored as -1, a
                        // rule every caller-visible column below repeats.
                        case BatchJobQueryFieldType.Id:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Name,
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.Description:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Description,
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        // The queue name is read from the object's type name, matching
                        // BuildConstraints, which searches by the queue's type; its position is
                        // stored so it can be found again, as is done for Status and ScheduledOn.
                        case BatchJobQueryFieldType.QueueName:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.TypeName,
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            m_queueNameFieldIndex = fieldIndex;
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.Lane:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "Lane",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.Priority:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "Priority",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.Status:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "Status",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            m_statusFieldIndex = fieldIndex;
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.CompletionStatus:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "CompletionStatus",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        // Adds no column of its own, only those supporting columns the request
                        // lacks, and gives them no sort settings.
                        case BatchJobQueryFieldType.ProcessingExpired:
                            // This is a "virtual" field only, which is evaluated through additional fields and property evaluation on server:

                            if (!fields.Any(f => f.FieldType == BatchJobQueryFieldType.QueueName))
                            {
                                // The check scans the whole request array, not just the entries
                                // before this one, so a QueueName requested later is left to its
                                // own case, which then sets m_queueNameFieldIndex.
                                pSpec.Fields.Add(new FindField
                                {
                                    Name = "field_" + fieldIndex,
                                    ItemType = FindItemType.Object,
                                    FieldType = FindFieldType.TypeName,
                                });
                                m_queueNameFieldIndex = fieldIndex;
                                fieldIndex++;
                            }

                            // A Status column is added here only when none was requested; either
                            // way, once this case runs, m_statusFieldIndex points at a Status
                            // column.
                            if (!fields.Any(f => f.FieldType == BatchJobQueryFieldType.Status))
                            {
                                pSpec.Fields.Add(new FindField
                                {
                                    Name = "field_" + fieldIndex,
                                    ItemType = FindItemType.Object,
                                    FieldType = FindFieldType.Attribute,
                                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                    AttrDefName = "Status",
                                });
                                m_statusFieldIndex = fieldIndex;
                                fieldIndex++;
                            }

                            // Same rule for ScheduledOn, which feeds m_scheduledOnFieldIndex.
                            if (!fields.Any(f => f.FieldType == BatchJobQueryFieldType.ScheduledOn))
                            {
                                pSpec.Fields.Add(new FindField
                                {
                                    Name = "field_" + fieldIndex,
                                    ItemType = FindItemType.Object,
                                    FieldType = FindFieldType.Attribute,
                                    AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                    AttrDefName = "ScheduledOn",
                                });
                                m_scheduledOnFieldIndex = fieldIndex;
                                fieldIndex++;
                            }

                            // When all three supporting columns were requested, nothing is added
                            // and fieldIndex stays put: for [QueueName, Status, ScheduledOn,
                            // ProcessingExpired] the columns are field_0 to field_2, and the
                            // ProcessingExpired entry of m_ltFieldIndex is 3, the index of
                            // whatever column would come next.
                            break;
                        case BatchJobQueryFieldType.SubmittedBy:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "SubmittedBy",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.SubmittedOn:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "SubmittedOn",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.ScheduledOn:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "ScheduledOn",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            m_scheduledOnFieldIndex = fieldIndex;
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.ProcessedBy:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "ProcessedBy",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        case BatchJobQueryFieldType.CompletedOn:
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = "IceNet.BatchHub.Job",
                                AttrDefName = "CompletedOn",
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        // Property columns need the queue filter because the attribute is resolved
                        // against that queue's type; the queue is looked up again for every
                        // property column requested.
                        case BatchJobQueryFieldType.Property:
                            if (!filter.FilterQueue)
                            {
                                BatchHubEngineExceptionUtils.ThrowJobFilterError(null, "Property fields can only be used if Queue filter is used.");
                            }

                            IObjType thisQueue = BatchHubUtils.GetQueueByName(m_pRepository, filter.QueueName);
                            var attrDef = BatchHubService.GetJobAttributeByPropertyName(thisQueue, field.PropertyName);
                            pSpec.Fields.Add(new FindField
                            {
                                Name = "field_" + fieldIndex,
                                ItemType = FindItemType.Object,
                                FieldType = FindFieldType.Attribute,
                                AttrDefDeclTypeName = attrDef.ObjType.Name,
                                AttrDefName = attrDef.Name,
                                SortPriority = field.SortPriority > 0 ? field.SortPriority : -1,
                                SortOrder = field.SortOrder,
                            });
                            fieldIndex++;
                            break;
                        // Any field type without a case above stops the build with an
                        // ApplicationException naming that type.
                        default:
                            throw new ApplicationException("JobListQuery.BuildFields: Invalid field type [" + field.FieldType.ToString() + "].");
                    }
                }
            }
            
            /// <summary>
            /// Returns true only when the status is exactly "Processing", a scheduled-on time is
            /// present, and that time plus the queue's ProcessingDuration is already before the
            /// current UTC time; for example, with a job scheduled at 10:00 and a 30-minute
            /// duration, it is expired at 10:45 but not at 10:20.
            /// </summary>
            bool GetProcessingExpiredValue(object queueNameValue, object statusValue, object scheduledOnValue)
            {
                // Settings are fetched from the repository on the first call and reused for later
                // rows.
                if (m_pConfig == null)
                {
                    m_pConfig = RepositoryConfigBase<BatchHubEngineConfig>.Settings[m_pRepository];
                }

                // A null status or scheduled-on value means not expired; beyond that the values
                // are cast directly, so they must arrive as a string and a DateTime or the casts
                // throw.
                if (scheduledOnValue != null
                 && statusValue != null
                 && (string)statusValue == "Processing")
                {
                    string queueName = (string)queueNameValue;
                    DateTime scheduledOn = (DateTime)scheduledOnValue;

                    // The duration is looked up by the row's queue name, so jobs in different
                    // queues can expire after different spans.
                    TimeSpan processingDuration = m_pConfig.GetQueueOrDefault(queueName).ProcessingDuration;

                    // The comparison is strict and made against DateTime.UtcNow, so ScheduledOn is
                    // read as UTC, and a job at exactly its deadline is not yet expired.
                    if (scheduledOn + processingDuration < DateTime.UtcNow)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
