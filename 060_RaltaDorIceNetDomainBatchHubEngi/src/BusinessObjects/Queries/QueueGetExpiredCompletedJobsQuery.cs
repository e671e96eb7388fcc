/*
 * Fetches job objects whose Status and CompletionStatus equal given values and whose change time
 * is before a cutoff, in a single capped batch. On the first Execute, the specification from
 * CreateSpecification is compiled and stored in a static field that all instances share, and later
 * calls reuse it. Each call binds the three values by name to the constraints, sets the type id
 * and result cap, runs the query and wraps each returned job object in a result item.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    /// <summary>
    /// Finds jobs whose Status and CompletionStatus match the given values and whose change time is
    /// earlier than a cutoff. Returns at most maxResults rows in one batch, without paging.
    /// </summary>
    public class QueueGetExpiredCompletedJobsQuery
    {
        /// <summary>
        /// Repository used to compile the query on first use and to run every call.
        /// </summary>
        private IDatabaseRepository m_pRepository;

        public QueueGetExpiredCompletedJobsQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Unlike the paged variant, this query sets no id lower bound or sort order, so row order
        /// is left to the repository and nothing here lets a later call start after rows already
        /// returned.
        /// </summary>
        public QueueGetExpiredCompletedJobsQueryResult[] Execute(string objTypeId, string status, string completionStatus, DateTime changedOn, int maxResults)
        {
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    // The second check inside the lock ensures only one thread compiles;
                    // afterwards the outer check skips the lock.
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pCompiledQuery = CompileQuery();

                        // This statement has no effect in Java, but is mandatory in C++ and .NET environments to make sure that s_pCompiledQuery
                        // has been written to memory & is valid. Otherwise, this process may reuse an uninitialized (null) copy of s_pCompiledQuery.
                        System.Threading.Thread.MemoryBarrier();

                        s_pCompiledQuery = pCompiledQuery;
                    }
                }
            }

            FindQueryParameters pFQParams = (FindQueryParameters) s_pCompiledQuery.GetParameters();

            // The names status, completionStatus and changedOn must match Parameter0Name of
            // constraints 0, 1 and 2 in CreateSpecification for the values to bind.
            FindConstraintValue pConVal0 = new FindConstraintValue();
            pConVal0.Name = "status";
            pConVal0.Value = status;
            pFQParams.ConstraintValues.Add(pConVal0);

            FindConstraintValue pConVal1 = new FindConstraintValue();
            pConVal1.Name = "completionStatus";
            pConVal1.Value = completionStatus;
            pFQParams.ConstraintValues.Add(pConVal1);

            FindConstraintValue pConVal2 = new FindConstraintValue();
            pConVal2.Name = "changedOn";
            pConVal2.Value = changedOn;
            pFQParams.ConstraintValues.Add(pConVal2);

            // The specification leaves ObjTypeName empty, so the job type is chosen here, per
            // call.
            pFQParams.ObjTypeId = objTypeId;
            pFQParams.FolderId = "";
            pFQParams.MaxFolderLevel = 0;
            pFQParams.SkipAuthCheck = false;
            pFQParams.UserName = "";
            pFQParams.MinAuthLevel = 0;
            // With no paging, the offset stays 0.
            pFQParams.PagingOffset = 0;
            pFQParams.MaxResults = maxResults;

            // The specification is not a count, so it yields a row table, hence the DbTable cast.
            DbTable pResult = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pFQParams);
            // One item per row; an empty result gives a zero-length array.
            QueueGetExpiredCompletedJobsQueryResult[] pResultArray = new QueueGetExpiredCompletedJobsQueryResult[pResult.Rows.Count];
            for (int i=0; i < pResult.Rows.Count; i++)
            {
                QueueGetExpiredCompletedJobsQueryResult pArrayItem = new QueueGetExpiredCompletedJobsQueryResult();
                // Column 0 is the only field, JobObject; a null value gives a result item whose
                // JobObject is null rather than dropping the item.
                if (pResult[i][0] != null)
                {
                    pArrayItem.JobObject = (IObject) pResult[i][0];
                }
                else
                {
                    pArrayItem.JobObject = null;
                }
                pResultArray[i] = pArrayItem;
            }
            return pResultArray;

        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification pFQSpec;
            pFQSpec = IceNetSdk.CreateFindQuerySpecification();

            pFQSpec.Name = "QueueGetExpiredCompletedJobs";
            pFQSpec.IsCount = false;
            pFQSpec.IsPaged = false;
            pFQSpec.IsDistinct = false;
            pFQSpec.ObjTypeName = "";
            pFQSpec.IsExactType = true;
            pFQSpec.Range = FindRange.Global;
            pFQSpec.CheckAuthorization = false;
            pFQSpec.AuthorizationTarget = AuthorizedItemType.Object;
            pFQSpec.CheckQualifications.AddRange(new string[0]);
            pFQSpec.QualificationTarget = AuthorizedItemType.Object;

            // Exact-match constraints on the Job Status and CompletionStatus attributes;
            // Parameter1Name is empty because equality takes one operand.
            pFQSpec.Constraints.Add(new FindConstraint());
            pFQSpec.Constraints[0].Name = "";
            pFQSpec.Constraints[0].ItemType = FindItemType.Object;
            pFQSpec.Constraints[0].FieldType = FindFieldType.Attribute;
            pFQSpec.Constraints[0].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            pFQSpec.Constraints[0].AttrDefName = "Status";
            pFQSpec.Constraints[0].Qualifications = null;
            pFQSpec.Constraints[0].ConstraintType = FindConstraintType.Equal;
            pFQSpec.Constraints[0].Parameter0Name = "status";
            pFQSpec.Constraints[0].Parameter1Name = "";

            pFQSpec.Constraints.Add(new FindConstraint());
            pFQSpec.Constraints[1].Name = "";
            pFQSpec.Constraints[1].ItemType = FindItemType.Object;
            pFQSpec.Constraints[1].FieldType = FindFieldType.Attribute;
            pFQSpec.Constraints[1].AttrDefDeclTypeName = "IceNet.BatchHub.Job";
            pFQSpec.Constraints[1].AttrDefName = "CompletionStatus";
            pFQSpec.Constraints[1].Qualifications = null;
            pFQSpec.Constraints[1].ConstraintType = FindConstraintType.Equal;
            pFQSpec.Constraints[1].Parameter0Name = "completionStatus";
            pFQSpec.Constraints[1].Parameter1Name = "";

            // This is a strict LessThan on the object's change time. A job changed exactly at
            // changedOn is not returned.
            pFQSpec.Constraints.Add(new FindConstraint());
            pFQSpec.Constraints[2].Name = "";
            pFQSpec.Constraints[2].ItemType = FindItemType.Object;
            pFQSpec.Constraints[2].FieldType = FindFieldType.ChangedOn;
            pFQSpec.Constraints[2].AttrDefDeclTypeName = "";
            pFQSpec.Constraints[2].AttrDefName = "";
            pFQSpec.Constraints[2].Qualifications = null;
            pFQSpec.Constraints[2].ConstraintType = FindConstraintType.Less;
            pFQSpec.Constraints[2].Parameter0Name = "changedOn";
            pFQSpec.Constraints[2].Parameter1Name = "";

            // Only the job object is returned, with no id column and no sort.
            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[0].Name = "JobObject";
            pFQSpec.Fields[0].ItemType = FindItemType.Object;
            pFQSpec.Fields[0].FieldType = FindFieldType.Object;
            pFQSpec.Fields[0].AttrDefDeclTypeName = "";
            pFQSpec.Fields[0].AttrDefName = "";
            pFQSpec.Fields[0].Qualifications = null;
            return pFQSpec;
        }

        /// <summary>
        /// If compiling throws, the static field stays null and the next Execute tries again.
        /// </summary>
        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification pFQSpec = CreateSpecification();
            return m_pRepository.CompileQuery(pFQSpec);
        }

        /// <summary>
        /// Static, so every instance shares the query compiled through the first caller's
        /// repository.
        /// </summary>
        private static RaltaDor.IceNet.Core.Database.Query.ICompiledQuery s_pCompiledQuery = null;
        private static object s_pSyncObject = new object();
    }
}
