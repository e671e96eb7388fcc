/*
 * Lists users together with a minimum severity level taken from their notification settings.
 * CreateSpecification describes a find query rooted at the User type, with a constraint on the Id
 * of the NotificationUserSettings relationship followed forward, and two columns: the user's name
 * and the MinimumSeverityLevel attribute reached through that relationship. Execute compiles the
 * specification once into a static field shared by all instances, runs it with default parameters
 * and the caller's maxResults, and copies each row into a FindMinimumSeverityLevelsQueryResult,
 * mapping nulls to an empty string or zero.
 */
using System;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries
{    
    /// <summary>
    /// Column 0 of the query fills UserName and column 1 fills MinimumSeverityLevel, matching the
    /// order of the specification's fields.
    /// </summary>
    public class FindMinimumSeverityLevelsQueryResult
    {
        public string UserName;
        public long MinimumSeverityLevel;
    }
    
    /// <summary>
    /// This class encapsulates the query FindMinimumSeverityLevels. It can be used to execute the query on the database.
    /// </summary>
    public class FindMinimumSeverityLevelsQuery
    {
        /// <summary>
        /// Shared across instances and threads. It is compiled with the repository of the first
        /// instance to call Execute, and it stays null if compilation throws, so the next call
        /// retries.
        /// </summary>
        private static ICompiledQuery compiledQuery = null;
        private static Object syncRoot = new Object();
        private IDatabaseRepository repository;
        
        public FindMinimumSeverityLevelsQuery(IDatabaseRepository pRepository)
        {
            repository = pRepository;
        }
        
        public FindMinimumSeverityLevelsQueryResult[] Execute(int maxResults)
        {
            if (compiledQuery == null)
            {
                lock (syncRoot)
                {
                    // Because of this second check under the lock, a thread that waited for the
                    // lock does not compile again. The barrier below publishes the compiled query
                    // only after it is fully built.
                    if (compiledQuery == null)
                    {
                        ICompiledQuery localCompiledQuery = CreateSpecificationAndCompile();
                        System.Threading.Thread.MemoryBarrier();
                        compiledQuery = localCompiledQuery;
                    }
                }
            }
            // Apart from MaxResults, every parameter gets an empty string, zero or false on each
            // call.
            FindQueryParameters parameters = (FindQueryParameters)compiledQuery.GetParameters();
            parameters.ObjTypeId = "";
            parameters.FolderId = "";
            parameters.MaxFolderLevel = 0;
            parameters.SkipAuthCheck = false;
            parameters.UserName = "";
            parameters.MinAuthLevel = 0;
            parameters.PagingOffset = 0;
            parameters.MaxResults = maxResults;
            DbTable dbTable = (DbTable)repository.ExecuteQuery(compiledQuery, parameters);
            // Sized by the rows actually returned, so an empty table gives an empty array.
            FindMinimumSeverityLevelsQueryResult[] result = new FindMinimumSeverityLevelsQueryResult[dbTable.Rows.Count];
            for (int i = 0; i < dbTable.Rows.Count; i = i + 1)
            {
                FindMinimumSeverityLevelsQueryResult row = new FindMinimumSeverityLevelsQueryResult();
                if (dbTable[i][0] != null)
                {
                    row.UserName = (string)dbTable[i][0];
                }
                else
                {
                    row.UserName = "";
                }
                if (dbTable[i][1] != null)
                {
                    // The value must be boxed exactly as a long, or the unboxing cast throws. A
                    // null maps to 0, which looks the same as a stored zero.
                    row.MinimumSeverityLevel = (long)dbTable[i][1];
                }
                else
                {
                    row.MinimumSeverityLevel = 0;
                }
                result[i] = row;
            }
            return result;
        }
        
        /// <summary>
        /// Returns the query specification for this query.
        /// </summary>
        /// <returns>The query specification for this query</returns>
        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification specification = IceNetSdk.CreateFindQuerySpecification();
            specification.Name = "FindMinimumSeverityLevels";
            specification.IsCount = false;
            specification.IsPaged = false;
            specification.IsDistinct = false;
            specification.ObjTypeName = "IceNet.UserManagement.User";
            specification.IsExactType = true;
            specification.Range = FindRange.Global;
            specification.CheckAuthorization = false;
            specification.AuthorizationTarget = AuthorizedItemType.Object;
            specification.CheckQualifications.AddRange(new String[] {});
            specification.QualificationTarget = AuthorizedItemType.Object;
            // The constraint names the Id of the relationship reached by following
            // NotificationUserSettings forward from the user. It has Symbol type and empty
            // parameter names, so Execute passes no value for it.
            specification.Constraints.Add(new FindConstraint());
            specification.Constraints[0].Name = "RelId";
            specification.Constraints[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Constraints[0].AddSteps.Add(new FindAddStep());
            specification.Constraints[0].AddSteps[0].RelTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Constraints[0].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Constraints[0].ItemType = FindItemType.Relationship;
            specification.Constraints[0].FieldType = FindFieldType.Id;
            specification.Constraints[0].AttrDefDeclTypeName = "";
            specification.Constraints[0].AttrDefName = "";
            specification.Constraints[0].Qualifications = null;
            specification.Constraints[0].ConstraintType = FindConstraintType.Symbol;
            specification.Constraints[0].Parameter0Name = "";
            specification.Constraints[0].Parameter1Name = "";
            specification.Fields.Add(new FindField());
            specification.Fields[0].Name = "UserName";
            specification.Fields[0].ItemType = FindItemType.Object;
            specification.Fields[0].FieldType = FindFieldType.Name;
            specification.Fields[0].AttrDefDeclTypeName = "";
            specification.Fields[0].AttrDefName = "";
            specification.Fields[0].Qualifications = null;
            specification.Fields.Add(new FindField());
            // Reached through the same forward NotificationUserSettings step as the constraint,
            // with ItemType Relationship and the attribute declared on the
            // NotificationUserSettings type.
            specification.Fields[1].Name = "MinimumSeverityLevel";
            specification.Fields[1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[1].AddSteps.Add(new FindAddStep());
            specification.Fields[1].AddSteps[0].RelTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[1].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Fields[1].ItemType = FindItemType.Relationship;
            specification.Fields[1].FieldType = FindFieldType.Attribute;
            specification.Fields[1].AttrDefDeclTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[1].AttrDefName = "MinimumSeverityLevel";
            specification.Fields[1].Qualifications = null;
            return specification;
        }
        
        /// <summary>
        /// Invoked only from the locked block of Execute, using this instance's repository.
        /// </summary>
        private ICompiledQuery CreateSpecificationAndCompile()
        {
            FindQuerySpecification spec = CreateSpecification();
            return repository.CompileQuery(spec);
        }
    }
}
