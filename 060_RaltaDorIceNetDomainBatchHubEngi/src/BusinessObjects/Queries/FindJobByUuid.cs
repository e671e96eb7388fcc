/*
 * Looks up BatchHub job objects whose object name equals a given string and returns each match as
 * a one-field result. CreateSpecification describes the search, and CompileQuery compiles it
 * through the repository. Execute compiles the query on first use, binds the name and the row
 * limit, runs it, and copies column 0 of each row into a FindJobByUuidQueryResult. The compiled
 * query is held in a static field, so it is built from the repository of the first instance that
 * runs Execute and is then reused by every instance.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using System;
using System.Threading;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class FindJobByUuidQueryResult
    {
        public IObject? JobObject;                                      //IceNet.BatchHub.Job
    }

    public class FindJobByUuidQuery
    {
        private IDatabaseRepository m_pRepository;
        /// <summary>
        /// Shared by all instances of this class. It is null until the first Execute compiles it,
        /// and this class never resets it.
        /// </summary>
        private static ICompiledQuery? s_pCompiledQuery = null;
        private static Object s_pSyncObject = new Object();

        public FindJobByUuidQuery(IDatabaseRepository pRepository)
        {
            this.m_pRepository = pRepository;
        }

        public FindJobByUuidQueryResult[] Execute(String name, Int32 maxResults)
        {
            // Double-checked locking: the unlocked test skips the lock once the query exists, and
            // the second test inside the lock stops two threads that both saw null from compiling
            // twice.
            if (s_pCompiledQuery == null)
            {
                lock (s_pSyncObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pCompiledQuery = this.CompileQuery();
                        // Keeps the writes made while compiling from moving after the publish
                        // below, so a thread reading the field without the lock never sees a
                        // partly built query.
                        Thread.MemoryBarrier();
                        s_pCompiledQuery = pCompiledQuery;
                    }
                }
            }

            FindQueryParameters parameters = (FindQueryParameters)s_pCompiledQuery.GetParameters();
            {
                FindConstraintValue constraintValue = new FindConstraintValue();
                constraintValue.Name = "name";
                constraintValue.Value = name;
                // The value is bound under the name "name", which must equal Parameter0Name of the
                // constraint in CreateSpecification.
                parameters.ConstraintValues.Add(constraintValue);
            }
            parameters.ObjTypeId = "";
            parameters.FolderId = "";
            parameters.MaxFolderLevel = 0;
            parameters.SkipAuthCheck = false;
            parameters.UserName = "";
            parameters.MinAuthLevel = 0;
            parameters.PagingOffset = 0;
            parameters.MaxResults = maxResults;

            // Columns of the returned table follow the order of spec.Fields, so column 0 is
            // JobObject.
            DbTable result = (DbTable)this.m_pRepository.ExecuteQuery(s_pCompiledQuery, parameters);
            // No matching rows gives an empty array, not null.
            FindJobByUuidQueryResult[] results = new FindJobByUuidQueryResult[result.Rows.Count];
            for (Int32 i = 0; i < result.Rows.Count; i++)
            {
                FindJobByUuidQueryResult item = new FindJobByUuidQueryResult();
                // A null cell yields a result whose JobObject is null.
                if (result[i][0] != null)
                {
                    item.JobObject = (IObject)result[i][0];
                }
                else
                {
                    item.JobObject = null;
                }
                results[i] = item;
            }
            return results;
        }

        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "FindJobByUuid";
            spec.IsCount = false;
            spec.IsPaged = false;
            spec.IsDistinct = false;
            spec.ObjTypeName = "IceNet.BatchHub.Job";
            spec.IsExactType = false;
            spec.Range = FindRange.Global;
            spec.CheckAuthorization = false;
            spec.AuthorizationTarget = AuthorizedItemType.Object;
            spec.CheckQualifications.AddRange(new String[] { });
            spec.QualificationTarget = AuthorizedItemType.Object;
            // A single Equal constraint on the object's built-in name, whose value is supplied at
            // execution time through the parameter "name".
            spec.Constraints.Add(new FindConstraint());
            spec.Constraints[0].Name = "";
            spec.Constraints[0].ItemType = FindItemType.Object;
            spec.Constraints[0].FieldType = FindFieldType.Name;
            spec.Constraints[0].AttrDefDeclTypeName = "";
            spec.Constraints[0].AttrDefName = "";
            spec.Constraints[0].Qualifications = null;
            spec.Constraints[0].ConstraintType = FindConstraintType.Equal;
            spec.Constraints[0].Parameter0Name = "name";
            spec.Constraints[0].Parameter1Name = "";
            spec.Fields.Add(new FindField());
            spec.Fields[0].Name = "JobObject";
            spec.Fields[0].ItemType = FindItemType.Object;
            spec.Fields[0].FieldType = FindFieldType.Object;
            spec.Fields[0].AttrDefDeclTypeName = "";
            spec.Fields[0].AttrDefName = "";
            spec.Fields[0].Qualifications = null;
            return spec;
        }

        /// <summary>
        /// Called only from Execute, inside the lock, the first time the query is needed.
        /// </summary>
        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification spec = this.CreateSpecification();
            return this.m_pRepository.CompileQuery(spec);
        }
    }
}
