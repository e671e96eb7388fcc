/*
 * Lists the jobs of one object type whose Status attribute equals a given value, ordered by
 * descending Priority and then ascending SubmittedOn, and returns one flat record per job.
 * CreateSpecification defines the constraint, the eleven returned columns and the sort, and
 * CompileQuery compiles it through the repository. Execute compiles the query on first use under a
 * lock, binds the type id, the status and the row limit, runs the query and converts each row.
 * Null cells become empty strings, zero or DateTimeUtils.MinValueUtc, so no field of a record from
 * Execute is left null. The compiled query is static and shared by all instances.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Threading;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    /// <summary>
    /// One job row. Field order mirrors the column order in CreateSpecification, and Execute sets
    /// every field.
    /// </summary>
    public class QueueGetJobsByStatusQueryResult
    {
        public String? JobId;                                           //IceNet.BatchHub.Job
        public String? JobObjectId;                                     //IceNet.BatchHub.Job
        public String? Description;                                     //IceNet.BatchHub.Job
        public String? Status;                                          //IceNet.BatchHub.Job.Status
        public String? CompletionStatus;                                //IceNet.BatchHub.Job.CompletionStatus
        /// <summary>
        /// The cell must arrive boxed as Int64, because unboxing any other numeric type throws
        /// InvalidCastException.
        /// </summary>
        public Int64 Priority;                                          //IceNet.BatchHub.Job.Priority
        public DateTime SubmittedOn;                                    //IceNet.BatchHub.Job.SubmittedOn
        public String? SubmittedBy;                                     //IceNet.BatchHub.Job.SubmittedBy
        public DateTime ScheduledOn;                                    //IceNet.BatchHub.Job.ScheduledOn
        public String? ProcessedBy;                                     //IceNet.BatchHub.Job.ProcessedBy
        public DateTime CompletedOn;                                    //IceNet.BatchHub.Job.CompletedOn
    }

    public class QueueGetJobsByStatusQuery
    {
        private IDatabaseRepository m_pRepository;
        /// <summary>
        /// Compiled once for the class from the first caller's repository and then reused by every
        /// instance, whatever repository they hold.
        /// </summary>
        private static ICompiledQuery? s_pCompiledQuery = null;
        private static Object s_pSyncObject = new Object();

        public QueueGetJobsByStatusQuery(IDatabaseRepository pRepository)
        {
            this.m_pRepository = pRepository;
        }

        /// <summary>
        /// objTypeId selects the job type at run time, because the specification leaves ObjTypeName
        /// empty. status is compared for equality with the job's Status attribute. maxResults is
        /// passed to the query unchanged.
        /// </summary>
        public QueueGetJobsByStatusQueryResult[] Execute(String objTypeId, String status, Int32 maxResults)
        {
            // Double-checked locking, so only one thread compiles and later calls skip the lock.
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pCompiledQuery = this.CompileQuery();
                        // Orders the writes made while compiling before the static field is
                        // published, so readers outside the lock see a complete query.
                        Thread.MemoryBarrier();
                        s_pCompiledQuery = pCompiledQuery;
                    }
                }
            }

            FindQueryParameters parameters = (FindQueryParameters)s_pCompiledQuery.GetParameters();
            {
                // Binds the status under the name "status", which must equal Parameter0Name of the
                // constraint in CreateSpecification.
                FindConstraintValue constraintValue = new FindConstraintValue();
                constraintValue.Name = "status";
                constraintValue.Value = status;
                parameters.ConstraintValues.Add(constraintValue);
            }
            // Supplies the object type that the specification's empty ObjTypeName leaves open. The
            // specification sets IsExactType to true.
            parameters.ObjTypeId = objTypeId;
            parameters.FolderId = "";
            parameters.MaxFolderLevel = 0;
            parameters.SkipAuthCheck = false;
            parameters.UserName = "";
            parameters.MinAuthLevel = 0;
            parameters.PagingOffset = 0;
            parameters.MaxResults = maxResults;

            // Rows come back in the order set by the specification's sort fields, and the loop
            // below keeps that order.
            DbTable result = (DbTable)this.m_pRepository.ExecuteQuery(s_pCompiledQuery, parameters);
            QueueGetJobsByStatusQueryResult[] results = new QueueGetJobsByStatusQueryResult[result.Rows.Count];
            for (Int32 i = 0; i < result.Rows.Count; i++)
            {
                QueueGetJobsByStatusQueryResult item = new QueueGetJobsByStatusQueryResult();
                // Column indices 0 to 10 follow spec.Fields. Adding, removing or reordering a
                // field in CreateSpecification needs the same change here, or a cast reads the
                // wrong column and can throw InvalidCastException.
                if (result[i][0] != null)
                {
                    item.JobId = (String)result[i][0];
                }
                else
                {
                    item.JobId = "";
                }
                if (result[i][1] != null)
                {
                    item.JobObjectId = (String)result[i][1];
                }
                else
                {
                    item.JobObjectId = "";
                }
                if (result[i][2] != null)
                {
                    item.Description = (String)result[i][2];
                }
                else
                {
                    item.Description = "";
                }
                if (result[i][3] != null)
                {
                    item.Status = (String)result[i][3];
                }
                else
                {
                    item.Status = "";
                }
                if (result[i][4] != null)
                {
                    item.CompletionStatus = (String)result[i][4];
                }
                else
                {
                    item.CompletionStatus = "";
                }
                // Unboxing to Int64 needs the cell to hold a boxed Int64. A null cell gives
                // priority 0.
                if (result[i][5] != null)
                {
                    item.Priority = (Int64)result[i][5];
                }
                else
                {
                    item.Priority = 0;
                }
                // A null date is replaced by DateTimeUtils.MinValueUtc, as are null ScheduledOn
                // and CompletedOn cells, so a date equal to that value may come from an empty
                // cell.
                if (result[i][6] != null)
                {
                    item.SubmittedOn = (DateTime)result[i][6];
                }
                else
                {
                    item.SubmittedOn = DateTimeUtils.MinValueUtc;
                }
                if (result[i][7] != null)
                {
                    item.SubmittedBy = (String)result[i][7];
                }
                else
                {
                    item.SubmittedBy = "";
                }
                if (result[i][8] != null)
                {
                    item.ScheduledOn = (DateTime)result[i][8];
                }
                else
                {
                    item.ScheduledOn = DateTimeUtils.MinValueUtc;
                }
                if (result[i][9] != null)
                {
                    item.ProcessedBy = (String)result[i][9];
                }
                else
                {
                    item.ProcessedBy = "";
                }
                if (result[i][10] != null)
                {
                    item.CompletedOn = (DateTime)result[i][10];
                }
                else
                {
                    item.CompletedOn = DateTimeUtils.MinValueUtc;
                }
                results[i] = item;
            }
            return results;
        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "QueueGetJobsByStatus";
            spec.IsCount = false;
            spec.IsPaged = false;
            spec.IsDistinct = false;
            // ObjTypeName stays empty, and the type comes from parameters.ObjTypeId in Execute.
            spec.ObjTypeName = "";
            spec.IsExactType = true;
            spec.Range = FindRange.Global;
            spec.CheckAuthorization = false;
            spec.AuthorizationTarget = AuthorizedItemType.Object;
            spec.CheckQualifications.AddRange(new String[] { });
            spec.QualificationTarget = AuthorizedItemType.Object;
            spec.Constraints.Add(new FindConstraint());
            spec.Constraints[0].Name = "";
            spec.Constraints[0].ItemType = FindItemType.Object;
            // Filters on an attribute value rather than a built-in object field. The attribute is
            // Status, declared by IceNet.BatchHub.Job.
            spec.Constraints[0].FieldType = FindFieldType.AttributeValue;
            spec.Constraints[0].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Constraints[0].AttrDefName = "Status";
            spec.Constraints[0].Qualifications = null;
            spec.Constraints[0].ConstraintType = FindConstraintType.Equal;
            spec.Constraints[0].Parameter0Name = "status";
            spec.Constraints[0].Parameter1Name = "";
            spec.Fields.Add(new FindField());
            // JobId is read from the object's name (FieldType Name), while JobObjectId below is
            // read from its id (FieldType Id).
            spec.Fields[0].Name = "JobId";
            spec.Fields[0].ItemType = FindItemType.Object;
            spec.Fields[0].FieldType = FindFieldType.Name;
            spec.Fields[0].AttrDefDeclTypeName = "";
            spec.Fields[0].AttrDefName = "";
            spec.Fields[0].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[1].Name = "JobObjectId";
            spec.Fields[1].ItemType = FindItemType.Object;
            spec.Fields[1].FieldType = FindFieldType.Id;
            spec.Fields[1].AttrDefDeclTypeName = "";
            spec.Fields[1].AttrDefName = "";
            spec.Fields[1].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[2].Name = "Description";
            spec.Fields[2].ItemType = FindItemType.Object;
            spec.Fields[2].FieldType = FindFieldType.Description;
            spec.Fields[2].AttrDefDeclTypeName = "";
            spec.Fields[2].AttrDefName = "";
            spec.Fields[2].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[3].Name = "Status";
            spec.Fields[3].ItemType = FindItemType.Object;
            spec.Fields[3].FieldType = FindFieldType.AttributeValue;
            spec.Fields[3].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[3].AttrDefName = "Status";
            spec.Fields[3].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[4].Name = "CompletionStatus";
            spec.Fields[4].ItemType = FindItemType.Object;
            spec.Fields[4].FieldType = FindFieldType.AttributeValue;
            spec.Fields[4].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[4].AttrDefName = "CompletionStatus";
            spec.Fields[4].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[5].Name = "Priority";
            spec.Fields[5].ItemType = FindItemType.Object;
            spec.Fields[5].FieldType = FindFieldType.AttributeValue;
            spec.Fields[5].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[5].AttrDefName = "Priority";
            spec.Fields[5].Qualifications = null;
            // Primary sort, higher Priority first. For example, jobs with priorities 5, 9 and 5
            // come back as 9, 5, 5.
            spec.Fields[5].SortPriority = 1;
            spec.Fields[5].SortOrder = SortOrder.Descending;
            spec.Fields.Add(new FindField());
            spec.Fields[6].Name = "SubmittedOn";
            spec.Fields[6].ItemType = FindItemType.Object;
            spec.Fields[6].FieldType = FindFieldType.AttributeValue;
            spec.Fields[6].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[6].AttrDefName = "SubmittedOn";
            spec.Fields[6].Qualifications = null;
            // Secondary sort, applied among equal priorities, with earlier SubmittedOn first. For
            // example, two priority-5 jobs submitted at 10:00 and 09:00 come back as 09:00, then
            // 10:00.
            spec.Fields[6].SortPriority = 2;
            spec.Fields[6].SortOrder = SortOrder.Ascending;
            spec.Fields.Add(new FindField());
            spec.Fields[7].Name = "SubmittedBy";
            spec.Fields[7].ItemType = FindItemType.Object;
            spec.Fields[7].FieldType = FindFieldType.AttributeValue;
            spec.Fields[7].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[7].AttrDefName = "SubmittedBy";
            spec.Fields[7].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[8].Name = "ScheduledOn";
            spec.Fields[8].ItemType = FindItemType.Object;
            spec.Fields[8].FieldType = FindFieldType.AttributeValue;
            spec.Fields[8].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[8].AttrDefName = "ScheduledOn";
            spec.Fields[8].Qualifications = null;
            spec.Fields.Add(new FindField());
            spec.Fields[9].Name = "ProcessedBy";
            spec.Fields[9].ItemType = FindItemType.Object;
            spec.Fields[9].FieldType = FindFieldType.AttributeValue;
            spec.Fields[9].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[9].AttrDefName = "ProcessedBy";
            spec.Fields[9].Qualifications = null;
            spec.Fields.Add(new FindField());
            // Last column, index 10, which Execute reads into CompletedOn.
            spec.Fields[10].Name = "CompletedOn";
            spec.Fields[10].ItemType = FindItemType.Object;
            spec.Fields[10].FieldType = FindFieldType.AttributeValue;
            spec.Fields[10].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[10].AttrDefName = "CompletedOn";
            spec.Fields[10].Qualifications = null;
            return spec;
        }

        /// <summary>
        /// Runs only inside the lock in Execute, the first time the query is needed.
        /// </summary>
        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification spec = this.CreateSpecification();
            return this.m_pRepository.CompileQuery(spec);
        }
    }
}
