/*
 * Reads system messages linked to notification configuration objects. CreateSpecification
 * describes a find query rooted at NotificationConfig, constrained on the Id of the SystemMessages
 * relationship followed forward. It has four columns read from that relationship: a severity
 * level, the text, and an effective-from and an effective-to date. Execute compiles the
 * specification once into a static field shared by every instance, fills the parameters with
 * defaults plus the caller's maxResults, and runs the query through the repository. It then copies
 * each row into a FindSystemMessagesQueryResult, replacing nulls with zero, an empty string or
 * DateTimeUtils.MinValueUtc.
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
    /// This class encapsulates the query FindSystemMessages. It can be used to execute the query on the database.
    /// </summary>
    public class FindSystemMessagesQuery
    {
        /// <summary>
        /// One compiled query is shared by all instances. It is built with the repository of the
        /// instance that first reaches the lock, and it stays null if compilation throws, so the
        /// next call retries.
        /// </summary>
        private static ICompiledQuery compiledQuery = null;
        private static Object syncRoot = new Object();
        private IDatabaseRepository repository;
        
        public FindSystemMessagesQuery(IDatabaseRepository pRepository)
        {
            // Used both for the one-time compile, when this instance is first, and for every
            // execution.
            repository = pRepository;
        }
        
        /// <summary>
        /// Returns one result per row the repository returns, in table order. The array is sized by
        /// the row count, so it may be shorter than maxResults, and it is empty when nothing
        /// matches.
        /// </summary>
        public FindSystemMessagesQueryResult[] Execute(int maxResults)
        {
            if (compiledQuery == null)
            {
                lock (syncRoot)
                {
                    // The recheck inside the lock stops a thread that queued behind the first
                    // compiler from building a second compiled query.
                    if (compiledQuery == null)
                    {
                        ICompiledQuery localCompiledQuery = CreateSpecificationAndCompile();
                        // The barrier keeps the compiled query's construction from being reordered
                        // past its publication, so readers on the unlocked check see a complete
                        // object.
                        System.Threading.Thread.MemoryBarrier();
                        compiledQuery = localCompiledQuery;
                    }
                }
            }
            // Only MaxResults comes from the caller, and the rest are reset to empty or zero
            // values on each call.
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
            FindSystemMessagesQueryResult[] result = new FindSystemMessagesQueryResult[dbTable.Rows.Count];
            for (int i = 0; i < dbTable.Rows.Count; i = i + 1)
            {
                FindSystemMessagesQueryResult row = new FindSystemMessagesQueryResult();
                // Column indices follow the order of fields in CreateSpecification: 0 is
                // SeverityLevel, 1 is MessageText, 2 is EffectiveFrom and 3 is EffectiveTo.
                // Reordering one without the other would put values into the wrong fields or fail
                // the casts.
                if (dbTable[i][0] != null)
                {
                    // Unboxing requires the stored value to be exactly a long; an int would throw
                    // InvalidCastException. A null gives 0, the same as a stored zero.
                    row.SeverityLevel = (long)dbTable[i][0];
                }
                else
                {
                    row.SeverityLevel = 0;
                }
                if (dbTable[i][1] != null)
                {
                    row.MessageText = (string)dbTable[i][1];
                }
                else
                {
                    // A null text becomes an empty string, so callers never receive null here.
                    row.MessageText = "";
                }
                if (dbTable[i][2] != null)
                {
                    row.EffectiveFrom = (DateTime)dbTable[i][2];
                }
                else
                {
                    // A null start date becomes DateTimeUtils.MinValueUtc.
                    row.EffectiveFrom = DateTimeUtils.MinValueUtc;
                }
                if (dbTable[i][3] != null)
                {
                    row.EffectiveTo = (DateTime)dbTable[i][3];
                }
                else
                {
                    // A null EffectiveTo also becomes DateTimeUtils.MinValueUtc, the same value
                    // used for a null EffectiveFrom. A missing end date therefore cannot be told
                    // apart from an end date stored as that minimum.
                    row.EffectiveTo = DateTimeUtils.MinValueUtc;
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
            // Built fresh on each call, but Execute uses it only until the static compiled query
            // exists, so edits made later are not picked up by Execute.
            FindQuerySpecification specification = IceNetSdk.CreateFindQuerySpecification();
            specification.Name = "FindSystemMessages";
            specification.IsCount = false;
            specification.IsPaged = false;
            specification.IsDistinct = false;
            specification.ObjTypeName = "IceNet.Notification.NotificationConfig";
            specification.IsExactType = true;
            specification.Range = FindRange.Global;
            specification.CheckAuthorization = false;
            specification.AuthorizationTarget = AuthorizedItemType.Object;
            // Adding an empty array puts no qualification names into CheckQualifications.
            specification.CheckQualifications.AddRange(new String[] {});
            specification.QualificationTarget = AuthorizedItemType.Object;
            // The constraint targets the Id of the relationship reached by following
            // SystemMessages forward from the config object. It has Symbol type and empty
            // parameter names, so Execute passes nothing for it.
            specification.Constraints.Add(new FindConstraint());
            specification.Constraints[0].Name = "RelId";
            specification.Constraints[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Constraints[0].AddSteps.Add(new FindAddStep());
            specification.Constraints[0].AddSteps[0].RelTypeName = "IceNet.Notification.SystemMessages";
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
            // All four fields take the same single forward SystemMessages step, use ItemType
            // Relationship, and read attributes declared on the SystemMessages type, which is also
            // the relationship followed.
            specification.Fields[0].Name = "SeverityLevel";
            specification.Fields[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[0].AddSteps.Add(new FindAddStep());
            specification.Fields[0].AddSteps[0].RelTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[0].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Fields[0].ItemType = FindItemType.Relationship;
            specification.Fields[0].FieldType = FindFieldType.Attribute;
            specification.Fields[0].AttrDefDeclTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[0].AttrDefName = "SeverityLevel";
            specification.Fields[0].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[1].Name = "MessageText";
            specification.Fields[1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[1].AddSteps.Add(new FindAddStep());
            specification.Fields[1].AddSteps[0].RelTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[1].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Fields[1].ItemType = FindItemType.Relationship;
            specification.Fields[1].FieldType = FindFieldType.Attribute;
            specification.Fields[1].AttrDefDeclTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[1].AttrDefName = "MessageText";
            specification.Fields[1].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[2].Name = "EffectiveFrom";
            specification.Fields[2].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[2].AddSteps.Add(new FindAddStep());
            specification.Fields[2].AddSteps[0].RelTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[2].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Fields[2].ItemType = FindItemType.Relationship;
            specification.Fields[2].FieldType = FindFieldType.Attribute;
            specification.Fields[2].AttrDefDeclTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[2].AttrDefName = "EffectiveFrom";
            specification.Fields[2].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[3].Name = "EffectiveTo";
            specification.Fields[3].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[3].AddSteps.Add(new FindAddStep());
            specification.Fields[3].AddSteps[0].RelTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[3].AddSteps[0].RelDirection = RelDirection.Forward;
            specification.Fields[3].ItemType = FindItemType.Relationship;
            specification.Fields[3].FieldType = FindFieldType.Attribute;
            specification.Fields[3].AttrDefDeclTypeName = "IceNet.Notification.SystemMessages";
            specification.Fields[3].AttrDefName = "EffectiveTo";
            specification.Fields[3].Qualifications = null;
            return specification;
        }
        
        /// <summary>
        /// Called only inside the lock in Execute, and it compiles through this instance's
        /// repository.
        /// </summary>
        private ICompiledQuery CreateSpecificationAndCompile()
        {
            FindQuerySpecification spec = CreateSpecification();
            return repository.CompileQuery(spec);
        }
    }
}
