/*
 * Runs a two-step expand query from an anchor object and returns the ids of the objects reached at
 * the second step. CreateSpecification builds the specification: step 0 follows one relationship
 * forward from the anchor, step 1 follows another in reverse, and a single Id field is read from
 * the objects step 1 reaches. CreateCompiledQuery compiles that specification through the
 * repository, and the result is cached in a static field shared by every instance, so the first
 * Execute call compiles it and later calls on any instance reuse it. Execute fills the parameters,
 * runs the query and maps column 0 of each row to a result object.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Queries
{
    // Query results
    public class LifecycleExpandReferencingLifecycleablesQueryResult
    {
        /// <summary>
        /// Copied from column 0 of a result row, or set to an empty string when that cell is null.
        /// </summary>
        public string LifecycleableId;
    }

    // Queries
    public class LifecycleExpandReferencingLifecycleablesQuery
    {
        #region Constructor

        /// <summary>
        /// The repository is used both to compile the query, only on the first Execute across all
        /// instances, and to run it on every call.
        /// </summary>
        public LifecycleExpandReferencingLifecycleablesQuery(IDatabaseRepository pRepository)
        {
            _repository = pRepository;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compiled form of the specification. It is built lazily on the first Execute and is
        /// assigned only inside the locked null check, so it is set at most once.
        /// </summary>
        private static ICompiledQuery? _expandQuery = null;
        /// <summary>
        /// Guards the one-time compilation so that concurrent first calls compile the query only
        /// once.
        /// </summary>
        private static object _expandQueryLock = new Object();

        public LifecycleExpandReferencingLifecycleablesQueryResult[] Execute( string anchorObjectId, int maxResults)
        {
            // Double-checked locking: the unlocked test avoids taking the lock once the query
            // exists, and the test inside the lock stops a thread that waited on the lock from
            // compiling a second time.
            if (_expandQuery == null)
            {
                lock (_expandQueryLock)
                {
                    if (_expandQuery == null)
                    {
                        ICompiledQuery octExpandQuery = CreateCompiledQuery();
                        // The barrier keeps the query's construction from being reordered after
                        // its assignment, so a thread that sees a non-null _expandQuery on the
                        // unlocked path does not see a partly built object.
                        System.Threading.Thread.MemoryBarrier();
                        _expandQuery = octExpandQuery;
                    }
                }
            }

            // The parameter object comes from the compiled query, is filled for this call and is
            // passed back with the query to ExecuteQuery.
            ExpandQueryParameters oepExpandQueryParams = (ExpandQueryParameters)_expandQuery.GetParameters();
            oepExpandQueryParams.AnchorObjectId = anchorObjectId;
            oepExpandQueryParams.SkipAuthCheck = false;
            oepExpandQueryParams.UserName = "";
            oepExpandQueryParams.MinAuthLevel = 0;
            oepExpandQueryParams.PagingOffset = 0;
            // maxResults is passed through unchanged, and the paging offset is always 0.
            oepExpandQueryParams.MaxResults = maxResults;
            // The result is cast to DbTable. Its row count sizes the output array, so zero rows
            // give an empty array rather than null.
            DbTable dbtExpand = (DbTable)_repository.ExecuteQuery(_expandQuery, oepExpandQueryParams);

            LifecycleExpandReferencingLifecycleablesQueryResult[] LifecycleableResults = new LifecycleExpandReferencingLifecycleablesQueryResult[dbtExpand.Rows.Count];
            for (Int32 i = 0; i < dbtExpand.Rows.Count; i++)
            {
                LifecycleExpandReferencingLifecycleablesQueryResult result = new LifecycleExpandReferencingLifecycleablesQueryResult();
                // Column 0 is the LifecycleableId field, the only field the specification
                // declares.
                if (dbtExpand[i][0] != null)
                {
                    result.LifecycleableId = (String)dbtExpand[i][0];
                }
                else
                {
                    result.LifecycleableId = "";
                }
                LifecycleableResults[i] = result;
            }

            return LifecycleableResults;
        }

        /// <summary>
        /// Builds a new specification object on every call. Execute only reaches this through
        /// CreateCompiledQuery, once.
        /// </summary>
        public ExpandQuerySpecification CreateSpecification()
        {
            ExpandQuerySpecification oepQuSpec = IceNetSdk.CreateExpandQuerySpecification();
            oepQuSpec.Name = "LifecycleExpandReferencingLifecycleables";
            oepQuSpec.IsCount = false;
            oepQuSpec.IsPaged = false;
            oepQuSpec.IsDistinct = false;
            oepQuSpec.AnchorType = ExpandAnchorType.Any;
            oepQuSpec.CheckAuthorization = false;
            oepQuSpec.AuthorizationTarget = AuthorizedItemType.Object;
            oepQuSpec.CheckQualifications.AddRange(new string[] { });
            oepQuSpec.QualificationTarget = AuthorizedItemType.Object;
            // Step 0 follows the first relationship type forward from the anchor, with no
            // object-type filter and no ordering by position.
            oepQuSpec.Steps.Add(new ExpandStep());
            oepQuSpec.Steps[0].RelTypeName = "IceNet.Lifecycle.LifecycleStates";
            oepQuSpec.Steps[0].RelDirection = RelDirection.Forward;
            oepQuSpec.Steps[0].IsObjTypeRelevant = false;
            oepQuSpec.Steps[0].ObjTypeName = "";
            oepQuSpec.Steps[0].SortByPosition = false;
            // Step 1 follows the second relationship type in reverse from the objects reached at
            // step 0, giving the objects that point at them.
            oepQuSpec.Steps.Add(new ExpandStep());
            oepQuSpec.Steps[1].RelTypeName = "IceNet.Lifecycle.LifecycleableState";
            oepQuSpec.Steps[1].RelDirection = RelDirection.Reverse;
            oepQuSpec.Steps[1].IsObjTypeRelevant = false;
            oepQuSpec.Steps[1].ObjTypeName = "";
            oepQuSpec.Steps[1].SortByPosition = false;

            oepQuSpec.Fields.Add(new ExpandField());
            oepQuSpec.Fields[0].Name = "LifecycleableId";
            // StepRefIndex 1 takes the id from the objects reached at step 1, the last step.
            oepQuSpec.Fields[0].StepRefIndex = 1;
            oepQuSpec.Fields[0].ItemType = ExpandItemType.Object;
            oepQuSpec.Fields[0].FieldType = ExpandFieldType.Id;
            oepQuSpec.Fields[0].AttrDefDeclTypeName = "";
            oepQuSpec.Fields[0].AttrDefName = "";

            return oepQuSpec;
        }

        /// <summary>
        /// Called only from Execute, under _expandQueryLock. It compiles with this instance's
        /// repository, and the cached result is then used by every instance.
        /// </summary>
        private ICompiledQuery CreateCompiledQuery()
        {
            ExpandQuerySpecification oepQuSpec = CreateSpecification();
            return _repository.CompileQuery(oepQuSpec);
        }

        #endregion

        #region Fields

        private IDatabaseRepository _repository;

        #endregion
    }

    /// <summary>
    /// Has the same single-field shape as LifecycleExpandReferencingLifecycleablesQueryResult but
    /// is a separate type.
    /// </summary>
    public class LifecycleStateExpandReferencingLifecycleablesQueryResult
    {
        public string LifecycleableId;
    }
}
