/*
 * Turns batch-hub model objects such as time zones, queue types, job priorities and completion
 * statuses into the info objects the service returns, and runs filtered, paged job-list queries
 * against the repository. JobListQuery first builds a find-query specification named "JobList",
 * then takes its parameter object, sets the paging offset and maximum row count, and adds named
 * constraint values drawn from a BatchJobFilterInfo. Only then does it run the query. The returned
 * DbTable rows are mapped either into fixed Result records with typed members or into string
 * arrays that follow the caller's requested field list. The field-driven mapping reads table
 * columns through the index fields held on the JobListQuery instance, so the specification must be
 * built before the rows are read.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service {
    using System;
    using System.Collections.Generic;
    using System.Transactions;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.Resources;
    using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Sdk.Xml;

    public partial class BatchHubService : IceNetService, IBatchHubService {
        internal static partial class Cvt {
            /// <summary>
            /// Copies only the zone's Id and DisplayName into the schedule info. A null zone throws
            /// NullReferenceException when Id is read, because nothing checks for it.
            /// </summary>
            internal static BatchScheduleTimeZoneInfo ToTimeZoneInfo(
              TimeZoneInfo tz
            ) {
                return new BatchScheduleTimeZoneInfo {
                    TimeZoneId = tz.Id,
                    DisplayName = tz.DisplayName
                };
            }

            /// <summary>
            /// Builds a detailed queue list entry. Name, display name and description come from the
            /// queue type, and the polling and retention settings come from the config. A null
            /// queueConfig gives empty strings for every setting and false for SchedulingLock, so a
            /// queue with no stored configuration still appears in the list. queueType itself is
            /// not null-checked.
            /// </summary>
            internal static BatchQueueDetailedListItemInfo ToQueueDetailedListItem(
              IObjType queueType,
              QueueConfigsListQueryResult queueConfig
            ) {
                BatchQueueDetailedListItemInfo result = new BatchQueueDetailedListItemInfo {
                    Name = queueType.Name,
                    DisplayName = queueType.DisplayName,
                    Description = queueType.Description,
                    PollingInterval = queueConfig?.PollingInterval ?? "",
                    RetentionPeriod = queueConfig?.RetentionPeriod ?? "",
                    RetentionPeriodWarning = queueConfig?.RetentionPeriodWarning ?? "",
                    RetentionPeriodError = queueConfig?.RetentionPeriodError ?? "",
                    SchedulingLock = queueConfig?.SchedulingLock ?? false
                };
                return result;
            }

            /// <summary>
            /// Value is the priority's underlying integer as text, not the enum name. For example,
            /// a member whose value is 3 gives Value "3", and its display text comes from
            /// BatchHubUtils.GetPriorityText for that same integer.
            /// </summary>
            internal static BatchHubEnumerationValueInfo ToEnumerationValue(
              BatchJobPriority jobPriority
            ) {
                int priority = (int) jobPriority;
                return new BatchHubEnumerationValueInfo {
                    Value = priority.ToString(),
                    DisplayValue = BatchHubUtils.GetPriorityText(priority)
                };
            }

            /// <summary>
            /// Value is the enum member name from ToString. NotCompleted shows the fixed text
            /// "-/-", and the other three members use localized resource strings.
            /// </summary>
            internal static BatchHubEnumerationValueInfo ToEnumerationValue(
              BatchJobCompletionStatus completionStatus
            ) {
                string value = completionStatus.ToString();
                string displayValue;
                switch(completionStatus) {
                    case BatchJobCompletionStatus.NotCompleted: displayValue = "-/-"; break;
                    case BatchJobCompletionStatus.Success: displayValue = SR.T_CompletionStatusSuccess; break;
                    case BatchJobCompletionStatus.Warning: displayValue = SR.T_CompletionStatusWarning; break;
                    case BatchJobCompletionStatus.Error: displayValue = SR.T_CompletionStatusError; break;
                    // Reached only by an integer cast to the enum that matches none of the four
                    // members. The call fails with an internal error instead of returning an entry
                    // with no display value.
                    default: throw BatchHubEngineExceptionUtils.CreateInternalError(null, $"[{completionStatus}] is not a valid CompletionStatus value");
                }
                return new BatchHubEnumerationValueInfo {
                    Value = value,
                    DisplayValue = displayValue
                };
            }

            /// <summary>
            /// Pairs the raw enumeration value with the display text that ModelUtils looks up for
            /// that value on the given attribute type.
            /// </summary>
            internal static BatchHubEnumerationValueInfo ToEnumerationValue(
              IAttrType attrType,
              string enumValue
            ) {
                return new BatchHubEnumerationValueInfo {
                    Value = enumValue,
                    DisplayValue = ModelUtils.GetEnumDisplayValue(attrType, enumValue)
                };
            }
        }

        public partial class JobListQuery {
            private IDatabaseRepository m_pRepository;
            private BatchHubEngineConfig m_pConfig;
            /// <summary>
            /// Used by the field-driven Execute. Entry col holds the DbTable column index to read
            /// for fields[col], so its order must match the requested fields array.
            /// </summary>
            private List<int> m_ltFieldIndex;
            /// <summary>
            /// The queue name, status and scheduled-on column positions are read for every row that
            /// asks for ProcessingExpired, whatever column that field itself maps to.
            /// </summary>
            private int m_queueNameFieldIndex;
            private int m_statusFieldIndex;
            private int m_scheduledOnFieldIndex;

            /// <summary>
            /// The repository is used to run the query, to turn queue type ids into names, to find
            /// queue and attribute definitions for property filters, and to fetch per-queue
            /// settings.
            /// </summary>
            public JobListQuery(IDatabaseRepository pRepository) {
                m_pRepository = pRepository;
            }

            /// <summary>
            /// Returns one Result per row, in the fixed column order 0 to 12. The specification is
            /// marked paged only when offset is above zero, but MaxResults is always set, so an
            /// offset of 0 still caps the row count. The parameters come from the built
            /// specification, so building must come first.
            /// </summary>
            public Result[] Execute(BatchJobFilterInfo filter, int offset, int maxResults) {
                IQuerySpecification pSpecification = this.CreateSpecification(filter, offset > 0);
                FindQueryParameters pParams = (FindQueryParameters) pSpecification.GetParameters();
                pParams.PagingOffset = offset;
                pParams.MaxResults = maxResults;
                this.FillConstraintValues(pParams, filter);
                // The repository result is cast to DbTable, and rows and cells are then read by
                // position.
                DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(pSpecification, pParams);
                // The array is sized to the returned row count, so an empty result gives an empty
                // array, not null.
                Result[] pResult = new Result[pTable.Rows.Count];
                for (int i = 0; i < pTable.Rows.Count; i++) {
                    Result row = new Result();
                    // Column 0 holds an object type id, not a name. It is resolved through
                    // GetObjTypeById, and the queue name is that type's Name.
                    if (pTable[i][0] != null) {
                        row.QueueName = m_pRepository.GetObjTypeById((string) pTable[i][0]).Name;
                    } else {
                        row.QueueName = "";
                    }
                    if (pTable[i][1] != null) {
                        // Unboxing with (long) needs the cell to hold a boxed long exactly. A
                        // boxed int, for example, would throw InvalidCastException.
                        row.Lane = (long) pTable[i][1];
                    } else {
                        row.Lane = 0L;
                    }
                    if (pTable[i][2] != null) {
                        row.JobId = (string) pTable[i][2];
                    } else {
                        row.JobId = "";
                    }
                    if (pTable[i][3] != null) {
                        row.JobObjectId = (string) pTable[i][3];
                    } else {
                        row.JobObjectId = "";
                    }
                    if (pTable[i][4] != null) {
                        row.Description = (string) pTable[i][4];
                    } else {
                        row.Description = "";
                    }
                    if (pTable[i][5] != null) {
                        row.Status = (string) pTable[i][5];
                    } else {
                        row.Status = "";
                    }
                    if (pTable[i][6] != null) {
                        row.CompletionStatus = (string) pTable[i][6];
                    } else {
                        row.CompletionStatus = "";
                    }
                    if (pTable[i][7] != null) {
                        row.Priority = (long) pTable[i][7];
                    } else {
                        row.Priority = 0L;
                    }
                    if (pTable[i][8] != null) {
                        row.SubmittedOn = (DateTime) pTable[i][8];
                    } else {
                        // Missing dates are shown as DateTimeUtils.MinValueUtc instead of a
                        // nullable value, so callers must treat that value as "not set".
                        row.SubmittedOn = DateTimeUtils.MinValueUtc;
                    }
                    if (pTable[i][9] != null) {
                        row.SubmittedBy = (string) pTable[i][9];
                    } else {
                        row.SubmittedBy = "";
                    }
                    if (pTable[i][10] != null) {
                        row.ScheduledOn = (DateTime) pTable[i][10];
                    } else {
                        row.ScheduledOn = DateTimeUtils.MinValueUtc;
                    }
                    if (pTable[i][11] != null) {
                        row.ProcessedBy = (string) pTable[i][11];
                    } else {
                        row.ProcessedBy = "";
                    }
                    if (pTable[i][12] != null) {
                        row.CompletedOn = (DateTime) pTable[i][12];
                    } else {
                        row.CompletedOn = DateTimeUtils.MinValueUtc;
                    }
                    pResult[i] = row;
                }
                return pResult;
            }

            /// <summary>
            /// Returns one row per table row, with one string per requested field in the caller's
            /// order. Paging works as in the other overload. Each field type picks its own
            /// formatting, and nulls become empty strings.
            /// </summary>
            public BatchJobQueryResultRowInfo[] Execute(BatchJobFilterInfo filter, BatchJobQueryFieldInfo[] fields, int offset, int maxResults) {
                IQuerySpecification pSpecification = this.CreateSpecification(filter, fields, offset > 0);
                FindQueryParameters pParams = (FindQueryParameters) pSpecification.GetParameters();
                pParams.PagingOffset = offset;
                pParams.MaxResults = maxResults;
                this.FillConstraintValues(pParams, filter);
                DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(pSpecification, pParams);
                BatchJobQueryResultRowInfo[] pResult = new BatchJobQueryResultRowInfo[pTable.Rows.Count];
                for (int i = 0; i < pTable.Rows.Count; i++) {
                    pResult[i] = new BatchJobQueryResultRowInfo();
                    // The values array length always equals fields.Length, so column col of the
                    // output matches fields[col].
                    pResult[i].Values = new string[fields.Length];
                    for (int col = 0; col < fields.Length; col++) {
                        // Read through m_ltFieldIndex before the switch runs. The
                        // ProcessingExpired case ignores it and uses three other columns instead.
                        var value = pTable[i][m_ltFieldIndex[col]];
                        switch (fields[col].FieldType) {
                            case BatchJobQueryFieldType.Id:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.QueueName:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.Description:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.Lane:
                                // Lane is written as an integer in the XML attribute text format,
                                // so it uses the same formatting as other XML-serialized values.
                                pResult[i].Values[col] = value != null ? XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.Integer, value) : "";
                                break;
                            case BatchJobQueryFieldType.Priority:
                                // The priority is stored as long. It is narrowed to int and then
                                // cast to the enum, so the output is the member name. An undefined
                                // number comes back as its digits, because Enum.ToString does that
                                // for values with no matching member.
                                pResult[i].Values[col] = value != null ? ((BatchJobPriority) (int) (long) value).ToString() : "";
                                break;
                            case BatchJobQueryFieldType.Status:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.CompletionStatus:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.ProcessingExpired:
                                // Derived, not read. GetProcessingExpiredValue receives the row's
                                // queue name, status and scheduled-on cells, nulls included, and
                                // the result is formatted as an XML boolean. This case therefore
                                // never yields an empty string.
                                pResult[i].Values[col] = XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.Bool, GetProcessingExpiredValue(pTable[i][m_queueNameFieldIndex], pTable[i][m_statusFieldIndex], pTable[i][m_scheduledOnFieldIndex]));
                                break;
                            case BatchJobQueryFieldType.SubmittedBy:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.SubmittedOn:
                                pResult[i].Values[col] = value != null ? XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.DateTime, value) : "";
                                break;
                            case BatchJobQueryFieldType.ProcessedBy:
                                pResult[i].Values[col] = value != null ? (string) value : "";
                                break;
                            case BatchJobQueryFieldType.ScheduledOn:
                                pResult[i].Values[col] = value != null ? XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.DateTime, value) : "";
                                break;
                            case BatchJobQueryFieldType.CompletedOn:
                                pResult[i].Values[col] = value != null ? XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.DateTime, value) : "";
                                break;
                            case BatchJobQueryFieldType.Property:
                                // Dynamic job properties keep their stored runtime type. Strings
                                // pass through unchanged, and bool, long, double and DateTime are
                                // formatted with their matching XML attribute type. A value of any
                                // other type leaves that array slot at its default of null.
                                if (value != null) {
                                    if (value is string) {
                                        pResult[i].Values[col] = (string) value;
                                    } else if (value is bool) {
                                        pResult[i].Values[col] = XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.Bool, value);
                                    } else if (value is long) {
                                        pResult[i].Values[col] = XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.Integer, value);
                                    } else if (value is double) {
                                        pResult[i].Values[col] = XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.Real, value);
                                    } else if (value is DateTime) {
                                        pResult[i].Values[col] = XmlAttrValueConvert.ToXmlAttrValue(AttrValueType.DateTime, value);
                                    }
                                } else {
                                    pResult[i].Values[col] = "";
                                }
                                break;
                            default:
                                // An unhandled field type stops the whole query with an
                                // ApplicationException that names the type, so no partial rows are
                                // returned.
                                throw new ApplicationException("JobListQuery.Execute: Invalid field type [" + fields[col].FieldType.ToString() + "].");
                        }
                    }
                }
                return pResult;
            }

            /// <summary>
            /// Adds one named constraint value for each filter flag that is set. Range-capable
            /// filters always add a "_0" value, and add a "_1" upper value only when their
            /// constraint type is Between. Flags that are not set add nothing, so an empty filter
            /// leaves ConstraintValues as the parameters supplied it.
            /// </summary>
            private void FillConstraintValues(FindQueryParameters pParams, BatchJobFilterInfo filter) {
                if (filter.FilterLane) {
                    FindConstraintValue constraintLane = new FindConstraintValue();
                    constraintLane.Name = "lane";
                    constraintLane.Value = filter.Lane;
                    pParams.ConstraintValues.Add(constraintLane);
                }
                if (filter.FilterStatus) {
                    FindConstraintValue constraintStatus = new FindConstraintValue();
                    constraintStatus.Name = "status";
                    // Status and completion status are converted with Cvt before binding, so the
                    // constraint gets the repository's form and not the filter enum.
                    constraintStatus.Value = Cvt.ToBatchJobStatus(filter.Status);
                    pParams.ConstraintValues.Add(constraintStatus);
                }
                if (filter.FilterCompletionStatus) {
                    FindConstraintValue constraintCompletionStatus = new FindConstraintValue();
                    constraintCompletionStatus.Name = "completionStatus";
                    constraintCompletionStatus.Value = Cvt.ToBatchJobCompletionStatus(filter.CompletionStatus);
                    pParams.ConstraintValues.Add(constraintCompletionStatus);
                }
                // An expired job is one still in Processing whose scheduled time is older than the
                // queue's processing duration. This adds two constraints: status equal to
                // Processing, and scheduledOn before a computed cutoff.
                if (filter.FilterProcessingExpired) {
                    FindConstraintValue constraintProcessingExpired1 = new FindConstraintValue();
                    constraintProcessingExpired1.Name = "status_Processing";
                    constraintProcessingExpired1.Value = Cvt.ToBatchJobStatus(BatchJobStatus.Processing);
                    pParams.ConstraintValues.Add(constraintProcessingExpired1);

                    FindConstraintValue constraintProcessingExpired2 = new FindConstraintValue();
                    constraintProcessingExpired2.Name = "scheduledOn_Less";
                    // The cutoff is UTC now minus the processing duration for the filter's queue,
                    // or the default queue settings. For example, a 30-minute duration at 12:00
                    // UTC gives a cutoff of 11:30 UTC. The cutoff is computed on each call, so
                    // repeated queries can match different jobs.
                    constraintProcessingExpired2.Value = DateTime.UtcNow - RepositoryConfigBase<BatchHubEngineConfig>.Settings[m_pRepository].GetQueueOrDefault(filter.QueueName).ProcessingDuration;
                    pParams.ConstraintValues.Add(constraintProcessingExpired2);
                }
                if (filter.FilterPriority) {
                    FindConstraintValue constraintPriority1 = new FindConstraintValue();
                    constraintPriority1.Name = "priority_0";
                    constraintPriority1.Value = filter.Priority;
                    pParams.ConstraintValues.Add(constraintPriority1);
                    // For Between, Priority is the lower bound and PriorityUpper is the upper
                    // bound. For any other constraint type only the single "_0" value is supplied.
                    if (filter.PriorityFilterType == BatchJobFilterConstraintType.Between) {
                        FindConstraintValue constraintPriority2 = new FindConstraintValue();
                        constraintPriority2.Name = "priority_1";
                        constraintPriority2.Value = filter.PriorityUpper;
                        pParams.ConstraintValues.Add(constraintPriority2);
                    }
                }
                if (filter.FilterSubmittedBy) {
                    FindConstraintValue constraintSubmittedBy = new FindConstraintValue();
                    constraintSubmittedBy.Name = "submittedBy";
                    constraintSubmittedBy.Value = filter.SubmittedBy;
                    pParams.ConstraintValues.Add(constraintSubmittedBy);
                }
                if (filter.FilterSubmittedOn) {
                    FindConstraintValue constraintSubmittedBy1 = new FindConstraintValue();
                    constraintSubmittedBy1.Name = "submittedOn_0";
                    constraintSubmittedBy1.Value = filter.SubmittedOn;
                    pParams.ConstraintValues.Add(constraintSubmittedBy1);
                    if (filter.SubmittedOnFilterType == BatchJobFilterConstraintType.Between) {
                        FindConstraintValue constraintSubmittedBy2 = new FindConstraintValue();
                        constraintSubmittedBy2.Name = "submittedOn_1";
                        constraintSubmittedBy2.Value = filter.SubmittedOnUpper;
                        pParams.ConstraintValues.Add(constraintSubmittedBy2);
                    }
                }
                if (filter.FilterProcessedBy) {
                    FindConstraintValue constraintProcessedBy = new FindConstraintValue();
                    constraintProcessedBy.Name = "processedBy";
                    constraintProcessedBy.Value = filter.ProcessedBy;
                    pParams.ConstraintValues.Add(constraintProcessedBy);
                }
                if (filter.FilterScheduledOn) {
                    FindConstraintValue constraintScheduledOn1 = new FindConstraintValue();
                    constraintScheduledOn1.Name = "scheduledOn_0";
                    constraintScheduledOn1.Value = filter.ScheduledOn;
                    pParams.ConstraintValues.Add(constraintScheduledOn1);
                    if (filter.ScheduledOnFilterType == BatchJobFilterConstraintType.Between) {
                        FindConstraintValue constraintScheduledOn2 = new FindConstraintValue();
                        constraintScheduledOn2.Name = "scheduledOn_1";
                        constraintScheduledOn2.Value = filter.ScheduledOnUpper;
                        pParams.ConstraintValues.Add(constraintScheduledOn2);
                    }
                }
                if (filter.FilterCompletedOn) {
                    FindConstraintValue constraintCompletedOn1 = new FindConstraintValue();
                    constraintCompletedOn1.Name = "completedOn_0";
                    constraintCompletedOn1.Value = filter.CompletedOn;
                    pParams.ConstraintValues.Add(constraintCompletedOn1);
                    if (filter.CompletedOnFilterType == BatchJobFilterConstraintType.Between) {
                        FindConstraintValue constraintCompletedOn2 = new FindConstraintValue();
                        constraintCompletedOn2.Name = "completedOn_1";
                        constraintCompletedOn2.Value = filter.CompletedOnUpper;
                        pParams.ConstraintValues.Add(constraintCompletedOn2);
                    }
                }
                // The dependency filters each bind one job reference under a "_0" name and have no
                // upper bound.
                if (filter.FilterDependenciesOf) {
                    FindConstraintValue constraintDependenciesOf = new FindConstraintValue();
                    constraintDependenciesOf.Name = "dependenciesOf_0";
                    constraintDependenciesOf.Value = filter.DependenciesOf;
                    pParams.ConstraintValues.Add(constraintDependenciesOf);
                }
                if (filter.FilterDependingOn) {
                    FindConstraintValue constraintDependingOn = new FindConstraintValue();
                    constraintDependingOn.Name = "dependingOn_0";
                    constraintDependingOn.Value = filter.DependingOn;
                    pParams.ConstraintValues.Add(constraintDependingOn);
                }

                // The queue is looked up by the filter's QueueName so that each property name can
                // be resolved to its job attribute definition. The constraint name is built from
                // the attribute's name, not the property name. For example, a property mapped to
                // attribute Amount with Between 10 and 20 gives prop_Amount_0 = 10 and
                // prop_Amount_1 = 20.
                if (filter.Properties != null && filter.Properties.Length > 0) {
                    IObjType queueObjType = BatchHubUtils.GetQueueByName(m_pRepository, filter.QueueName);
                    foreach (BatchJobFilterPropertyInfo propertyFilter in filter.Properties) {
                        IAttrDef jobPropertyDefinition = BatchHubService.GetJobAttributeByPropertyName(queueObjType, propertyFilter.PropertyName);
                        FindConstraintValue constraintProperty1 = new FindConstraintValue();
                        constraintProperty1.Name = "prop_" + jobPropertyDefinition.Name + "_0";
                        // The filter holds XML-formatted text. It is converted to a model value of
                        // the attribute's value type, so it compares as the same type as the
                        // stored column.
                        constraintProperty1.Value = XmlAttrValueConvert.ToModelAttrValue(jobPropertyDefinition.AttrType.ValueType, propertyFilter.PropertyValue);
                        pParams.ConstraintValues.Add(constraintProperty1);
                        // Two filters on the same property would add constraint values with the
                        // same name, because the name depends only on the attribute.
                        if (propertyFilter.ConstraintType == BatchJobFilterConstraintType.Between) {
                            FindConstraintValue constraintProperty2 = new FindConstraintValue();
                            constraintProperty2.Name = "prop_" + jobPropertyDefinition.Name + "_1";
                            constraintProperty2.Value = XmlAttrValueConvert.ToModelAttrValue(jobPropertyDefinition.AttrType.ValueType, propertyFilter.PropertyValueUpper);
                            pParams.ConstraintValues.Add(constraintProperty2);
                        }
                    }
                }
            }

            /// <summary>
            /// Constraints are built before fields, with the same filter that later supplies the
            /// constraint values. The search range is global, not limited to one queue type. This
            /// overload builds the field layout read by the fixed-column Execute.
            /// </summary>
            private FindQuerySpecification CreateSpecification(BatchJobFilterInfo filter, bool isPaged) {
                FindQuerySpecification pSpecification = IceNetSdk.CreateFindQuerySpecification();
                pSpecification.Name = "JobList";
                pSpecification.Range = FindRange.Global;
                pSpecification.IsPaged = isPaged;
                this.BuildConstraints(pSpecification, filter);
                this.BuildFields(pSpecification);
                return pSpecification;
            }

            /// <summary>
            /// Same as the other overload except that BuildFields also gets the requested fields.
            /// The field-driven Execute then reads columns through m_ltFieldIndex and the three
            /// extra index fields.
            /// </summary>
            private FindQuerySpecification CreateSpecification(BatchJobFilterInfo filter, BatchJobQueryFieldInfo[] fields, bool isPaged) {
                FindQuerySpecification pSpecification = IceNetSdk.CreateFindQuerySpecification();
                pSpecification.Name = "JobList";
                pSpecification.Range = FindRange.Global;
                pSpecification.IsPaged = isPaged;
                this.BuildConstraints(pSpecification, filter);
                this.BuildFields(pSpecification, filter, fields);
                return pSpecification;
            }
        }
    }
}
