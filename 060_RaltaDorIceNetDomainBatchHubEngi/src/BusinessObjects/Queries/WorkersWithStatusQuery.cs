/*
 * Lists worker configurations of the exact type IceNet.BatchHub.WorkerConfig with their name,
 * description, NotificationInterval attribute and the LastActive value of a related WorkerStatus
 * object. The specification has no constraints, so every such worker is returned, up to
 * maxResults. The compiled query is built on the first Execute, kept in a static field shared by
 * all instances, and reused. Each call maps the four returned columns, in field order, onto result
 * objects, replacing nulls with empty strings or DateTimeUtils.MinValueUtc.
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
    /// One worker row; NotificationInterval is returned as a string and is not parsed.
    /// </summary>
    public class WorkersWithStatusQueryResult
    {
        public string Name;
        public string Description;
        public string NotificationInterval;
        public DateTime LastActive;
    }

    public class WorkersWithStatusQuery
    {
        private IDatabaseRepository m_pRepository;

        public WorkersWithStatusQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// maxResults defaults to -1 and is passed to the repository unchanged.
        /// </summary>
        public WorkersWithStatusQueryResult[] Execute(int maxResults = -1)
        {
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    // The second check under the lock keeps concurrent first callers from
                    // compiling twice.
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

            // The type is fixed by ObjTypeName in CreateSpecification, so no type id is supplied
            // here.
            pFQParams.ObjTypeId = "";
            pFQParams.FolderId = "";
            pFQParams.MaxFolderLevel = 0;
            pFQParams.SkipAuthCheck = false;
            pFQParams.UserName = "";
            pFQParams.MinAuthLevel = 0;
            pFQParams.PagingOffset = 0;
            pFQParams.MaxResults = maxResults;

            // The specification is not a count, so the result is a row table.
            DbTable pResult = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pFQParams);
            // One item per row; no workers gives a zero-length array.
            WorkersWithStatusQueryResult[] pResultArray = new WorkersWithStatusQueryResult[pResult.Rows.Count];
            for (int i=0; i < pResult.Rows.Count; i++)
            {
                WorkersWithStatusQueryResult pArrayItem = new WorkersWithStatusQueryResult();
                // Columns 0 to 3 follow the order of Fields in CreateSpecification: Name,
                // Description, NotificationInterval, LastActive.
                if (pResult[i][0] != null)
                {
                    pArrayItem.Name = (string) pResult[i][0];
                }
                else
                {
                    pArrayItem.Name = "";
                }
                if (pResult[i][1] != null)
                {
                    pArrayItem.Description = (string) pResult[i][1];
                }
                else
                {
                    pArrayItem.Description = "";
                }
                if (pResult[i][2] != null)
                {
                    pArrayItem.NotificationInterval = (string) pResult[i][2];
                }
                else
                {
                    pArrayItem.NotificationInterval = "";
                }
                // A null LastActive column is returned as DateTimeUtils.MinValueUtc, so callers
                // see a minimum timestamp instead of null.
                if (pResult[i][3] != null)
                {
                    pArrayItem.LastActive = (DateTime) pResult[i][3];
                }
                else
                {
                    pArrayItem.LastActive = DateTimeUtils.MinValueUtc;
                }
                pResultArray[i] = pArrayItem;
            }
            return pResultArray;

        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification pFQSpec;
            pFQSpec = IceNetSdk.CreateFindQuerySpecification();

            pFQSpec.Name = "WorkersWithStatus";
            pFQSpec.IsCount = false;
            pFQSpec.IsPaged = false;
            pFQSpec.IsDistinct = false;
            // Unlike the job queries, this one names its type here and marks it exact-type, so
            // Execute needs no type id.
            pFQSpec.ObjTypeName = "IceNet.BatchHub.WorkerConfig";
            pFQSpec.IsExactType = true;
            pFQSpec.Range = FindRange.Global;
            pFQSpec.CheckAuthorization = false;
            pFQSpec.AuthorizationTarget = AuthorizedItemType.Object;
            pFQSpec.CheckQualifications.AddRange(new string[0]);
            pFQSpec.QualificationTarget = AuthorizedItemType.Object;

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[0].Name = "Name";
            pFQSpec.Fields[0].ItemType = FindItemType.Object;
            pFQSpec.Fields[0].FieldType = FindFieldType.Name;
            pFQSpec.Fields[0].AttrDefDeclTypeName = "";
            pFQSpec.Fields[0].AttrDefName = "";
            pFQSpec.Fields[0].Qualifications = null;

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[1].Name = "Description";
            pFQSpec.Fields[1].ItemType = FindItemType.Object;
            pFQSpec.Fields[1].FieldType = FindFieldType.Description;
            pFQSpec.Fields[1].AttrDefDeclTypeName = "";
            pFQSpec.Fields[1].AttrDefName = "";
            pFQSpec.Fields[1].Qualifications = null;

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[2].Name = "NotificationInterval";
            pFQSpec.Fields[2].ItemType = FindItemType.Object;
            // Read from the worker configuration's own NotificationInterval attribute.
            pFQSpec.Fields[2].FieldType = FindFieldType.Attribute;
            pFQSpec.Fields[2].AttrDefDeclTypeName = "IceNet.BatchHub.WorkerConfig";
            pFQSpec.Fields[2].AttrDefName = "NotificationInterval";
            pFQSpec.Fields[2].Qualifications = null;

            pFQSpec.Fields.Add(new FindField());
            pFQSpec.Fields[3].Name = "LastActive";
            // LastActive is read from another object: one add step follows the
            // IceNet.BatchHub.WorkerStatus relation forward from the worker configuration, and the
            // attribute is taken from the object reached.
            pFQSpec.Fields[3].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            pFQSpec.Fields[3].AddSteps.Add(new FindAddStep());
            pFQSpec.Fields[3].AddSteps[0].RelTypeName = "IceNet.BatchHub.WorkerStatus";
            pFQSpec.Fields[3].AddSteps[0].RelDirection = RelDirection.Forward;
            pFQSpec.Fields[3].ItemType = FindItemType.Object;
            pFQSpec.Fields[3].FieldType = FindFieldType.Attribute;
            pFQSpec.Fields[3].AttrDefDeclTypeName = "IceNet.BatchHub.WorkerStatus";
            pFQSpec.Fields[3].AttrDefName = "LastActive";
            pFQSpec.Fields[3].Qualifications = null;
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
        /// repository calls Execute first.
        /// </summary>
        private static RaltaDor.IceNet.Core.Database.Query.ICompiledQuery s_pCompiledQuery = null;
        private static object s_pSyncObject = new object();
    }
}
