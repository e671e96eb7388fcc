/*
 * Reads expired completed jobs in batches, using the job id itself as the paging key rather than
 * an offset. Each row must match a Status and a CompletionStatus value, have a change time
 * strictly before the cutoff and an id at or above currentObjectId. Rows come back sorted by id
 * ascending and carry the id and the job object. The query is compiled from CreateSpecification on
 * the first Execute and shared through a static field by all instances. Each call binds its four
 * values by name and then turns the returned DbTable into result objects.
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
    /// One returned row: the job's id, or an empty string when that column is null, and the job
    /// object, or null.
    /// </summary>
    public class QueueGetExpiredCompletedJobsPagedQueryResult
    {
        public string JobObjectId;
        public IObject JobObject;
    }

    /// <summary>
    /// The specification sets IsPaged false and Execute sets PagingOffset to 0, so to move forward
    /// through the matches a caller has to pass a new currentObjectId on each call.
    /// </summary>
    public class QueueGetExpiredCompletedJobsPagedQuery
    {
        private IDatabaseRepository m_pRepository;

        public QueueGetExpiredCompletedJobsPagedQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// currentObjectId is an inclusive lower bound: if a batch ended with job id X and X is
        /// passed again, X comes back as the first row of the next batch, so the caller must skip
        /// it or pass a larger id.
        /// </summary>
        public QueueGetExpiredCompletedJobsPagedQueryResult[] Execute(string objTypeId, string status, string completionStatus, DateTime changedOn, string currentObjectId, int maxResults)
        {
            if (s_pCompiledQuery == null)
            {
                // Double-checked: only callers that find the field null reach the lock, and only
                // one of them compiles.
                lock (s_pSyncObject)
                {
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

            // Each Name must equal the Parameter0Name of one constraint in CreateSpecification;
            // these four names bind status, completionStatus, changedOn and currentObjectId to
            // constraints 0 to 3.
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
            // Stored as a DateTime and compared with the object's change time by a strict Less
            // constraint.
            pConVal2.Value = changedOn;
            pFQParams.ConstraintValues.Add(pConVal2);

            FindConstraintValue pConVal3 = new FindConstraintValue();
            pConVal3.Name = "currentObjectId";
            pConVal3.Value = currentObjectId;
            pFQParams.ConstraintValues.Add(pConVal3);

            pFQParams.ObjTypeId = objTypeId;
            pFQParams.FolderId = "";
            pFQParams.MaxFolderLevel = 0;
            pFQParams.SkipAuthCheck = false;
            pFQParams.UserName = "";
            pFQParams.MinAuthLevel = 0;
            // Stays 0 because progress is carried by currentObjectId, not by an offset.
            pFQParams.PagingOffset = 0;
            pFQParams.MaxResults = maxResults;

            // The specification is not a count, so the repository's result is cast to a row table.
            DbTable pResult = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pFQParams);
            // Sized to the row count; no matches give an empty array, never null.
            QueueGetExpiredCompletedJobsPagedQueryResult[] pResultArray = new QueueGetExpiredCompletedJobsPagedQueryResult[pResult.Rows.Count];
            for (int i=0; i < pResult.Rows.Count; i++)
            {
                QueueGetExpiredCompletedJobsPagedQueryResult pArrayItem = new QueueGetExpiredCompletedJobsPagedQueryResult();
                // Column indexes follow the order in which fields are added in
                // CreateSpecification: 0 is JobObjectId and 1 is JobObject.
                if (pResult[i][0] != null)
                {
                    pArrayItem.JobObjectId = (string) pResult[i][0];
                }
                else
                {
                    // A null id is returned as an empty string.
                    pArrayItem.JobObjectId = "";
                }
                if (pResult[i][1] != null)
                {
                    pArrayItem.JobObject = (IObject) pResult[i][1];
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

            pFQSpec.Name = "QueueGetExpiredCompletedJobsPaged";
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

            // Constraints 0 and 1 require exact matches on the Status and CompletionStatus
            // attributes of IceNet.BatchHub.Job.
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

            pFQSpec.Constraints.Add(new FindConstraint());
            pFQSpec.Constraints[2].Name = "";
            pFQSpec.Constraints[2].ItemType = FindItemType.Object;
            pFQSpec.Constraints[2].FieldType = FindFieldType.ChangedOn;
            pFQSpec.Constraints[2].AttrDefDeclTypeName = "";
            pFQSpec.Constraints[2].AttrDefName = "";
            pFQSpec.Constraints[2].Qualifications = null;
            // Strict: a job changed exactly at changedOn is excluded.
            pFQSpec.Constraints[2].ConstraintType = FindConstraintType.Less;
            pFQSpec.Constraints[2].Parameter0Name = "changedOn";
            pFQSpec.Constraints[2].Parameter1Name = "";

            pFQSpec.Constraints.Add(new FindConstraint());
            pFQSpec.Constraints[3].Name = "";
            pFQSpec.Constraints[3].ItemType = FindItemType.Object;
            pFQSpec.Constraints[3].FieldType = FindFieldType.Id;
            pFQSpec.Constraints[3].AttrDefDeclTypeName = "";
            pFQSpec.Constraints[3].AttrDefName = "";
            pFQSpec.Constraints[3].Qualifications = null;
            // Inclusive lower bound on the object id, which serves as the paging key.
            pFQSpec.Constraints[3].ConstraintType = FindConstraintType.GreaterOrEqual;
            pFQSpec.Constraints[3].Parameter0Name = "currentObjectId";
            pFQSpec.Constraints[3].Parameter1Name = "";

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[0].Name = "JobObjectId";
            pFQSpec.Fields[0].ItemType = FindItemType.Object;
            pFQSpec.Fields[0].FieldType = FindFieldType.Id;
            pFQSpec.Fields[0].AttrDefDeclTypeName = "";
            pFQSpec.Fields[0].AttrDefName = "";
            pFQSpec.Fields[0].Qualifications = null;
            // Sorting by id ascending is what makes the id lower bound work as a cursor; without
            // it, a batch of maxResults would not be the lowest ids above the bound.
            pFQSpec.Fields[0].SortPriority = 1;
            pFQSpec.Fields[0].SortOrder = SortOrder.Ascending;

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[1].Name = "JobObject";
            pFQSpec.Fields[1].ItemType = FindItemType.Object;
            // The second column carries the job object itself, which Execute casts to IObject.
            pFQSpec.Fields[1].FieldType = FindFieldType.Object;
            pFQSpec.Fields[1].AttrDefDeclTypeName = "";
            pFQSpec.Fields[1].AttrDefName = "";
            pFQSpec.Fields[1].Qualifications = null;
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
        /// Static and shared by all instances; it is compiled through whichever instance's
        /// repository runs first.
        /// </summary>
        private static RaltaDor.IceNet.Core.Database.Query.ICompiledQuery s_pCompiledQuery = null;
        private static object s_pSyncObject = new object();
    }
}
