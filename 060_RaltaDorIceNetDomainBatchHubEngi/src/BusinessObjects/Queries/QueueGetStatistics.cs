/*
 * Counts the jobs of one object type for each combination of Status and CompletionStatus.
 * CreateSpecification asks for a count over object ids, grouped first by Status and then by
 * CompletionStatus, with no constraints. Execute compiles that once under a lock into a static
 * query shared by all instances. It then binds the type id and the row limit, runs the query, and
 * turns each row into a count with its two status values, replacing nulls with 0 or empty strings.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using System;
using System.Threading;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class QueueGetStatisticsQueryResult
    {
        public Int32 JobsCount;                                         //IceNet.BatchHub.Job
        public String? Status;                                          //IceNet.BatchHub.Job.Status
        public String? CompletionStatus;                                //IceNet.BatchHub.Job.CompletionStatus
    }

    public class QueueGetStatisticsQuery
    {
        private IDatabaseRepository m_pRepository;
        private static ICompiledQuery? s_pCompiledQuery = null;
        private static Object s_pSyncObject = new Object();

        public QueueGetStatisticsQuery(IDatabaseRepository pRepository)
        {
            this.m_pRepository = pRepository;
        }

        /// <summary>
        /// No constraint values are bound because the specification has none. maxResults defaults
        /// to -1 and is passed to the query unchanged.
        /// </summary>
        public QueueGetStatisticsQueryResult[] Execute(String objTypeId, Int32 maxResults = -1)
        {
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pCompiledQuery = this.CompileQuery();
                        // Makes the compiled query fully visible before setting the static field
                        // that unlocked readers test.
                        Thread.MemoryBarrier();
                        s_pCompiledQuery = pCompiledQuery;
                    }
                }
            }

            FindQueryParameters parameters = (FindQueryParameters)s_pCompiledQuery.GetParameters();
            parameters.ObjTypeId = objTypeId;
            parameters.FolderId = "";
            parameters.MaxFolderLevel = 0;
            parameters.SkipAuthCheck = false;
            parameters.UserName = "";
            parameters.MinAuthLevel = 0;
            parameters.PagingOffset = 0;
            parameters.MaxResults = maxResults;

            // Returns one row per group. For example, three jobs with Completed and Succeeded plus
            // one Running job with a null completion status give two rows: (3, Completed,
            // Succeeded) and (1, Running, "").
            DbTable result = (DbTable)this.m_pRepository.ExecuteQuery(s_pCompiledQuery, parameters);
            QueueGetStatisticsQueryResult[] results = new QueueGetStatisticsQueryResult[result.Rows.Count];
            for (Int32 i = 0; i < result.Rows.Count; i++)
            {
                QueueGetStatisticsQueryResult item = new QueueGetStatisticsQueryResult();
                if (result[i][0] != null)
                {
                    // The count cell must be a boxed Int32, because any other numeric type makes
                    // the unboxing throw InvalidCastException.
                    item.JobsCount = (Int32)result[i][0];
                }
                else
                {
                    item.JobsCount = 0;
                }
                if (result[i][1] != null)
                {
                    item.Status = (String)result[i][1];
                }
                else
                {
                    item.Status = "";
                }
                if (result[i][2] != null)
                {
                    item.CompletionStatus = (String)result[i][2];
                }
                else
                {
                    item.CompletionStatus = "";
                }
                results[i] = item;
            }
            return results;
        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "QueueGetStatistics";
            spec.IsCount = false;
            spec.IsPaged = false;
            spec.IsDistinct = false;
            spec.ObjTypeName = "";
            spec.IsExactType = true;
            spec.Range = FindRange.Global;
            spec.CheckAuthorization = false;
            spec.AuthorizationTarget = AuthorizedItemType.Object;
            spec.CheckQualifications.AddRange(new String[] { });
            spec.QualificationTarget = AuthorizedItemType.Object;
            spec.Fields.Add(new FindField());
            spec.Fields[0].Name = "JobsCount";
            spec.Fields[0].ItemType = FindItemType.Object;
            spec.Fields[0].FieldType = FindFieldType.Id;
            spec.Fields[0].AttrDefDeclTypeName = "";
            spec.Fields[0].AttrDefName = "";
            spec.Fields[0].Qualifications = null;
            // Counting ids turns this column into the number of jobs in each group instead of one
            // id per row.
            spec.Fields[0].Aggregation = Aggregation.Count;
            spec.Fields.Add(new FindField());
            spec.Fields[1].Name = "Status";
            spec.Fields[1].ItemType = FindItemType.Object;
            spec.Fields[1].FieldType = FindFieldType.AttributeValue;
            spec.Fields[1].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[1].AttrDefName = "Status";
            spec.Fields[1].Qualifications = null;
            // Status is the first grouping key and CompletionStatus the second, so each row stands
            // for one distinct pair of the two.
            spec.Fields[1].GroupPriority = 1;
            spec.Fields.Add(new FindField());
            spec.Fields[2].Name = "CompletionStatus";
            spec.Fields[2].ItemType = FindItemType.Object;
            spec.Fields[2].FieldType = FindFieldType.AttributeValue;
            spec.Fields[2].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            spec.Fields[2].AttrDefName = "CompletionStatus";
            spec.Fields[2].Qualifications = null;
            spec.Fields[2].GroupPriority = 2;
            return spec;
        }

        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification spec = this.CreateSpecification();
            return this.m_pRepository.CompileQuery(spec);
        }
    }
}
