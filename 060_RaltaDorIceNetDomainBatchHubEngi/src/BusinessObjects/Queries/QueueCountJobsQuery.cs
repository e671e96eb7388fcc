/*
 * Counts objects of one caller-chosen type through the repository's find-query engine, with no
 * condition besides the type. The query is compiled from CreateSpecification on the first Execute,
 * stored in a static field shared by every instance, and reused afterwards. Each call sets the
 * type id and result cap on the parameters taken from that compiled query and returns the Count of
 * the FindCountQueryResult.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class QueueCountJobsQuery
    {
        /// <summary>
        /// Repository that compiles the specification on first use and runs every count.
        /// </summary>
        private IDatabaseRepository m_pRepository;

        public QueueCountJobsQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public int Execute(string objTypeId, int maxResults)
        {
            // The unlocked check skips locking once the query exists; the second check inside the
            // lock stops two threads that both saw null from compiling twice.
            if (s_pCompiledQuery == null)
            {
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

            // The specification leaves ObjTypeName empty, so the counted type is set only here,
            // per call.
            pFQParams.ObjTypeId = objTypeId;
            pFQParams.FolderId = "";
            pFQParams.MaxFolderLevel = 0;
            pFQParams.SkipAuthCheck = false;
            pFQParams.UserName = "";
            pFQParams.MinAuthLevel = 0;
            pFQParams.PagingOffset = 0;
            pFQParams.MaxResults = maxResults;

            // The cast depends on IsCount being true in CreateSpecification; the row-returning
            // queries beside this one cast their result to DbTable instead.
            FindCountQueryResult pResult = (FindCountQueryResult) m_pRepository.ExecuteQuery(s_pCompiledQuery, pFQParams);
            return pResult.Count;
        }

        /// <summary>
        /// Builds an unpaged, global, exact-type count with no authorization check and a single Id
        /// field named JobId.
        /// </summary>
        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification pFQSpec;
            pFQSpec = IceNetSdk.CreateFindQuerySpecification();

            pFQSpec.Name = "QueueCountJobs";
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

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[0].Name = "JobId";
            pFQSpec.Fields[0].ItemType = FindItemType.Object;
            pFQSpec.Fields[0].FieldType = FindFieldType.Id;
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
        /// Shared by all instances, so it is compiled against the repository of whichever instance
        /// calls Execute first.
        /// </summary>
        private static RaltaDor.IceNet.Core.Database.Query.ICompiledQuery s_pCompiledQuery = null;
        private static object s_pSyncObject = new object();
    }
}
