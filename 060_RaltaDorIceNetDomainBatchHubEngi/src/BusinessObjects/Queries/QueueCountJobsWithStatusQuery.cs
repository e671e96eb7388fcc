/*
 * Counts objects of a caller-chosen type whose Status attribute, declared on IceNet.BatchHub.Job,
 * equals a given value. The compiled query is built from CreateSpecification on the first Execute,
 * kept in a static field shared by every instance, and reused afterwards. Each Execute binds the
 * status value by name to the constraint's parameter, sets the type id and result cap, runs the
 * query and returns the count.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class QueueCountJobsWithStatusQuery
    {
        /// <summary>
        /// Repository that compiles the specification once and runs each count.
        /// </summary>
        private IDatabaseRepository m_pRepository;

        public QueueCountJobsWithStatusQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public int Execute(string objTypeId, string status, int maxResults)
        {
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    // The second null check under the lock keeps racing threads from each
                    // compiling the query; later calls skip the lock entirely.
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

            FindConstraintValue pConVal0 = new FindConstraintValue();
            // The value is tied to the constraint through this name, which must stay equal to
            // Parameter0Name of the Status constraint in CreateSpecification.
            pConVal0.Name = "status";
            pConVal0.Value = status;
            pFQParams.ConstraintValues.Add(pConVal0);

            // The specification names no type, so the type comes only from this argument.
            pFQParams.ObjTypeId = objTypeId;
            pFQParams.FolderId = "";
            pFQParams.MaxFolderLevel = 0;
            pFQParams.SkipAuthCheck = false;
            pFQParams.UserName = "";
            pFQParams.MinAuthLevel = 0;
            pFQParams.PagingOffset = 0;
            pFQParams.MaxResults = maxResults;

            // A count result is expected here because IsCount is set in the specification.
            FindCountQueryResult pResult = (FindCountQueryResult) m_pRepository.ExecuteQuery(s_pCompiledQuery, pFQParams);
            return pResult.Count;
        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification pFQSpec;
            pFQSpec = IceNetSdk.CreateFindQuerySpecification();

            pFQSpec.Name = "QueueCountJobsWithStatus";
            pFQSpec.IsCount = true;
            pFQSpec.IsPaged = false;
            pFQSpec.IsDistinct = false;
            pFQSpec.ObjTypeName = "";
            pFQSpec.IsExactType = true;
            pFQSpec.Range = FindRange.Global;
            pFQSpec.CheckAuthorization = false;
            pFQSpec.AuthorizationTarget = AuthorizedItemType.Object;
            pFQSpec.CheckQualifications.AddRange(new string[0]);
            pFQSpec.QualificationTarget = AuthorizedItemType.Object;

            // A single equality constraint on the Job Status attribute; equality takes one
            // operand, so Parameter1Name stays empty.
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

            // The count is taken over one Id field named JobId.
            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[0].Name = "JobId";
            pFQSpec.Fields[0].ItemType = FindItemType.Object;
            pFQSpec.Fields[0].FieldType = FindFieldType.Id;
            pFQSpec.Fields[0].AttrDefDeclTypeName = "";
            pFQSpec.Fields[0].AttrDefName = "";
            pFQSpec.Fields[0].Qualifications = null;
            return pFQSpec;
        }

        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification pFQSpec = CreateSpecification();
            return m_pRepository.CompileQuery(pFQSpec);
        }

        /// <summary>
        /// Static and shared by all instances, so later instances reuse the query compiled through
        /// the first caller's repository.
        /// </summary>
        private static RaltaDor.IceNet.Core.Database.Query.ICompiledQuery s_pCompiledQuery = null;
        private static object s_pSyncObject = new object();
    }
}
