using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Runs the "TopLevelAssembliesOfFolder" find query: assembly revisions in one folder whose
    /// objects are not picked up by the "ChildMasterIdsInSameFolder" subquery over the
    /// "Test.CAD.AssemblyStructure" relationship.
    /// </summary>
    public class TopLevelAssembliesOfFolderQuery
    {
        public TopLevelAssembliesOfFolderQuery(
            IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Each call takes fresh parameters from the shared compiled query, so concurrent callers
        /// do not overwrite each other's folder or limit. Returns an empty array when nothing
        /// matches.
        /// </summary>
        public TopLevelAssembliesOfFolderQueryResult[] Execute(
            string folderId, int maxResults)
        {
            // Compile query
            if (s_pCompiledQuery == null)
            {
                // The query is compiled once per process and shared by all instances through the
                // static field, so the compiled query stays bound to the repository of whichever
                // instance compiled it first.
                lock (s_pLockObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pNewCompiledQuery =
                            CreateCompiledQuery();
                        // The barrier keeps the compiled query fully built before other threads
                        // can see it through the unlocked null check above, so the double-checked
                        // lock never hands out a half-constructed object.
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pNewCompiledQuery;
                    }
                }
            }

            // Build parameters
            FindQueryParameters pParams =
                (FindQueryParameters)s_pCompiledQuery.GetParameters();
            pParams.ObjTypeId = "";
            pParams.FolderId = folderId;
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            // The subquery keeps its own parameter set under its specification name, so that key
            // must stay equal to the name given to the subquery in CreateSpecification, or the
            // lookup fails.
            FindQueryParameters pParams_1 =
                (FindQueryParameters)pParams.SubqueryParameters["ChildMasterIdsInSameFolder"];
            pParams_1.ObjTypeId = "";
            // The subquery's folder is left empty here because its SQL constraint compares against
            // the outer "FolderId" constraint instead.
            pParams_1.FolderId = "";
            pParams_1.MaxFolderLevel = 0;
            pParams_1.UserName = "";
            pParams_1.MinAuthLevel = 0;

            // Execute query and process searcherResults
            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
                s_pCompiledQuery, pParams);
            // Columns are read by position, so the order of fields added in CreateSpecification
            // decides what index 0, 1 and 2 hold; reordering the fields there shifts these values
            // silently.
            TopLevelAssembliesOfFolderQueryResult[] pQueryResults =
                new TopLevelAssembliesOfFolderQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                TopLevelAssembliesOfFolderQueryResult pQueryResult =
                    new TopLevelAssembliesOfFolderQueryResult();
                // A null column becomes an empty string, so callers never see null in the string
                // properties.
                if (pResult[i][0] != null)
                    pQueryResult.RevisionId = (string)pResult[i][0];
                else
                    pQueryResult.RevisionId = "";
                if (pResult[i][1] != null)
                    pQueryResult.RevisionName = (string)pResult[i][1];
                else
                    pQueryResult.RevisionName = "";
                if (pResult[i][2] != null)
                    pQueryResult.RevisionType = (string)pResult[i][2];
                else
                    pQueryResult.RevisionType = "";
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        /// <summary>
        /// Compiles the given specification on every call and bypasses the shared cache, so a
        /// changed specification can be tried without disturbing the static compiled query.
        /// </summary>
        public TopLevelAssembliesOfFolderQueryResult[] Execute(
            FindQuerySpecification pQuerySpec,
            FindQueryParameters pParams)
        {
            ICompiledQuery pCompiledQuery =
                m_pRepository.CompileQuery(pQuerySpec);

            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
                pCompiledQuery, pParams);
            TopLevelAssembliesOfFolderQueryResult[] pQueryResults =
                new TopLevelAssembliesOfFolderQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                TopLevelAssembliesOfFolderQueryResult pQueryResult =
                    new TopLevelAssembliesOfFolderQueryResult();
                if (pResult[i][0] != null)
                    pQueryResult.RevisionId = (string)pResult[i][0];
                else
                    pQueryResult.RevisionId = "";
                if (pResult[i][1] != null)
                    pQueryResult.RevisionName = (string)pResult[i][1];
                else
                    pQueryResult.RevisionName = "";
                if (pResult[i][2] != null)
                    pQueryResult.RevisionType = (string)pResult[i][2];
                else
                    pQueryResult.RevisionType = "";
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        /// <summary>
        /// Fills parameters with the same values as the cached Execute path, for use with the
        /// overload that takes its own specification.
        /// </summary>
        public FindQueryParameters GetParameters(
            FindQuerySpecification pQuerySpec,
            string folderId,
            int maxResults)
        {
            FindQueryParameters pParams = (FindQueryParameters)
                pQuerySpec.GetParameters();
            pParams.ObjTypeId = "";
            pParams.FolderId = folderId;
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            FindQueryParameters pParams_1 =
                (FindQueryParameters)pParams.SubqueryParameters["ChildMasterIdsInSameFolder"];
            pParams_1.ObjTypeId = "";
            pParams_1.FolderId = "";
            pParams_1.MaxFolderLevel = 0;
            pParams_1.UserName = "";
            pParams_1.MinAuthLevel = 0;
            return pParams;
        }

        private ICompiledQuery CreateCompiledQuery()
        {
            FindQuerySpecification pQuerySpec =
                CreateSpecification();
            return m_pRepository.CompileQuery(pQuerySpec);
        }

        public FindQuerySpecification CreateSpecification()
        {
            // Create query specification
            FindQuerySpecification pQuerySpec =
                RaltaDor.IceNet.Sdk.IceNetSdk.CreateFindQuerySpecification();
            pQuerySpec.Name = "TopLevelAssembliesOfFolder";
            pQuerySpec.IsCount = false;
            pQuerySpec.IsPaged = false;
            pQuerySpec.IsDistinct = false;
            pQuerySpec.ObjTypeName = "Test.CAD.AssemblyRevision";
            pQuerySpec.IsExactType = false;
            // Range Folder limits the outer query to the folder passed in as FolderId, while the
            // subquery below uses range All and filters by folder through SQL.
            pQuerySpec.Range = FindRange.Folder;
            pQuerySpec.CheckAuthorization = false;
            pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec.CheckQualifications.AddRange(new string[] {  });
            pQuerySpec.QualificationTarget = AuthorizedItemType.Object;

            // Create constraints
            pQuerySpec.Constraints.Add(new FindConstraint());
            pQuerySpec.Constraints[0].Name = "FolderId";
            pQuerySpec.Constraints[0].ItemType = FindItemType.Object;
            pQuerySpec.Constraints[0].FieldType = FindFieldType.FolderId;
            pQuerySpec.Constraints[0].AttrDefDeclTypeName = "";
            pQuerySpec.Constraints[0].AttrDefName = "";
            pQuerySpec.Constraints[0].Qualifications = null;
            pQuerySpec.Constraints[0].ConstraintType =
                FindConstraintType.Symbol;
            pQuerySpec.Constraints[0].Parameter0Name = "";
            pQuerySpec.Constraints[0].Parameter1Name = "";
            // The second constraint reaches the master through "Test.CAD.AssemblyRevisions" and
            // keeps only rows whose master id is not in the subquery result, so revisions of
            // masters that are children of an assembly in the folder are left out.
            pQuerySpec.Constraints.Add(new FindConstraint());
            pQuerySpec.Constraints[1].Name = "";
            pQuerySpec.Constraints[1].AddSteps = new List<FindAddStep>();
            pQuerySpec.Constraints[1].AddSteps.Add(new FindAddStep());
            pQuerySpec.Constraints[1].AddSteps[0].RelTypeName = 
                "Test.CAD.AssemblyRevisions";
            pQuerySpec.Constraints[1].AddSteps[0].RelDirection = 
                RelDirection.Reverse;
            pQuerySpec.Constraints[1].ItemType = FindItemType.Object;
            pQuerySpec.Constraints[1].FieldType =
                FindFieldType.Id;
            pQuerySpec.Constraints[1].AttrDefDeclTypeName = "";
            pQuerySpec.Constraints[1].AttrDefName = "";
            pQuerySpec.Constraints[1].Qualifications = null;
            pQuerySpec.Constraints[1].ConstraintType =
                FindConstraintType.IsExcludedFromSet;
            pQuerySpec.Constraints[1].Parameter0Name = "";
            pQuerySpec.Constraints[1].Parameter1Name = "";

            pQuerySpec.Constraints[1].Subquery = RaltaDor.IceNet.Sdk.IceNetSdk.CreateFindQuerySpecification();
            FindQuerySpecification pQuerySpec_1 = (FindQuerySpecification)
                pQuerySpec.Constraints[1].Subquery;
            pQuerySpec_1.Name = "ChildMasterIdsInSameFolder";
            pQuerySpec_1.IsCount = false;
            pQuerySpec_1.IsPaged = false;
            pQuerySpec_1.IsDistinct = false;
            pQuerySpec_1.ObjTypeName = "Test.CAD.AssemblyRevision";
            pQuerySpec_1.IsExactType = false;
            pQuerySpec_1.Range = FindRange.Global;
            pQuerySpec_1.CheckAuthorization = false;
            pQuerySpec_1.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec_1.CheckQualifications.AddRange(new string[] {  });
            pQuerySpec_1.QualificationTarget = AuthorizedItemType.Object;

            // Create constraints
            pQuerySpec_1.Constraints.Add(new FindConstraint());
            // The name "ParentFolderId" is referenced by the SQL expression below, so renaming it
            // here requires changing the placeholder too.
            pQuerySpec_1.Constraints[0].Name = "ParentFolderId";
            pQuerySpec_1.Constraints[0].ItemType = FindItemType.Object;
            pQuerySpec_1.Constraints[0].FieldType = FindFieldType.FolderId;
            pQuerySpec_1.Constraints[0].AttrDefDeclTypeName = "";
            pQuerySpec_1.Constraints[0].AttrDefName = "";
            pQuerySpec_1.Constraints[0].Qualifications = null;
            pQuerySpec_1.Constraints[0].ConstraintType =
                FindConstraintType.Symbol;
            pQuerySpec_1.Constraints[0].Parameter0Name = "";
            pQuerySpec_1.Constraints[0].Parameter1Name = "";

            // Create sqlConstraints
            pQuerySpec_1.SqlConstraints.Add(new FindSqlConstraint());
            // Placeholders in braces refer to constraint names; "{FolderId}" is the outer query's
            // constraint, which ties the subquery to the same folder as the outer query.
            pQuerySpec_1.SqlConstraints[0].SqlExpression =
                "({ParentFolderId} = {FolderId})";

            // Create fields
            pQuerySpec_1.Fields.Add(new FindField());
            pQuerySpec_1.Fields[0].Name =
                "ChildMasterId";
            pQuerySpec_1.Fields[0].AddSteps = new List<FindAddStep>();
            pQuerySpec_1.Fields[0].AddSteps.Add(new FindAddStep());
            // The child master id is reached by following "Test.CAD.AssemblyStructure" towards its
            // destination from each revision.
            pQuerySpec_1.Fields[0].AddSteps[0].RelTypeName = "Test.CAD.AssemblyStructure";
            pQuerySpec_1.Fields[0].AddSteps[0].RelDirection =
                RelDirection.Forward;
            pQuerySpec_1.Fields[0].ItemType = FindItemType.Object;
            pQuerySpec_1.Fields[0].FieldType = FindFieldType.Id;
            pQuerySpec_1.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec_1.Fields[0].AttrDefName = "";
            pQuerySpec_1.Fields[0].Qualifications = null;
            // Outer fields are added after the subquery is complete; their order here fixes the
            // column indexes read in Execute.
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[0].Name =
                "RevisionId";
            pQuerySpec.Fields[0].ItemType = FindItemType.Object;
            pQuerySpec.Fields[0].FieldType = FindFieldType.Id;
            pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[0].AttrDefName = "";
            pQuerySpec.Fields[0].Qualifications = null;
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[1].Name =
                "RevisionName";
            pQuerySpec.Fields[1].ItemType = FindItemType.Object;
            pQuerySpec.Fields[1].FieldType = FindFieldType.Name;
            pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[1].AttrDefName = "";
            pQuerySpec.Fields[1].Qualifications = null;
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[2].Name =
                "RevisionType";
            pQuerySpec.Fields[2].ItemType = FindItemType.Object;
            pQuerySpec.Fields[2].FieldType = FindFieldType.TypeName;
            pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[2].AttrDefName = "";
            pQuerySpec.Fields[2].Qualifications = null;

            return pQuerySpec;
        }

        private IDatabaseRepository m_pRepository = null;
        private static ICompiledQuery s_pCompiledQuery = null;
        private static Object s_pLockObject = new Object();
    }

    public class ComponentsOfTypeQueryResult
    {
        public Int64 ComponentOrder;
        public String ComponentId;
        public String ComponentName;
        public String ComponentType;
    }

    /// <summary>
    /// Runs the "ComponentsOfType" expand query from one anchor object along
    /// "Test.CAD.AssemblyStructure", filtered by a component type given at call time.
    /// </summary>
    public class ComponentsOfTypeQuery
    {
        public ComponentsOfTypeQuery(
            IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public ComponentsOfTypeQueryResult[] Execute(
            String anchorObjectId, String componentTypeId, int maxResults)
        {
            // Compile query
            if (s_pCompiledQuery == null)
            {
                // Same once-per-process compilation as the other queries; the barrier below
                // publishes the compiled query only after it is fully built.
                lock (s_pLockObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pNewCompiledQuery =
                            CreateCompiledQuery();
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pNewCompiledQuery;
                    }
                }
            }

            // Build Parameters
            ExpandQueryParameters pParams =
                (ExpandQueryParameters)s_pCompiledQuery.GetParameters();
            pParams.AnchorObjectId = anchorObjectId;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            // The constraint value is matched by name to Parameter0Name in the specification, so
            // "componentTypeId" must be spelled the same in both places.
            ExpandConstraintValue pExpandConstraintValue = new ExpandConstraintValue();
            pExpandConstraintValue.Name = "componentTypeId";
            pExpandConstraintValue.Value = componentTypeId;
            pParams.ConstraintValues.Add(pExpandConstraintValue);
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;

            // Execute query and process results
            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
               s_pCompiledQuery, pParams);
            ComponentsOfTypeQueryResult[] pQueryResults =
                new ComponentsOfTypeQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                ComponentsOfTypeQueryResult pQueryResult =
                    new ComponentsOfTypeQueryResult();
                // The order column is cast to Int64, so the repository has to return that exact
                // boxed type; a null order becomes 0.
                if (pResult[i][0] != null)
                    pQueryResult.ComponentOrder = (Int64)pResult[i][0];
                else
                    pQueryResult.ComponentOrder = 0;
                if (pResult[i][1] != null)
                    pQueryResult.ComponentId = (String)pResult[i][1];
                else
                    pQueryResult.ComponentId = "";
                if (pResult[i][2] != null)
                    pQueryResult.ComponentName = (String)pResult[i][2];
                else
                    pQueryResult.ComponentName = "";
                if (pResult[i][3] != null)
                    pQueryResult.ComponentType = (String)pResult[i][3];
                else
                    pQueryResult.ComponentType = "";
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        public ComponentsOfTypeQueryResult[] Execute(
            ExpandQuerySpecification pQuerySpec,
            ExpandQueryParameters pParams)
        {
            ICompiledQuery pCompiledQuery =
                m_pRepository.CompileQuery(pQuerySpec);

            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
                pCompiledQuery, pParams);
            ComponentsOfTypeQueryResult[] pQueryResults =
                new ComponentsOfTypeQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                ComponentsOfTypeQueryResult pQueryResult =
                    new ComponentsOfTypeQueryResult();
                if (pResult[i][0] != null)
                    pQueryResult.ComponentOrder = (Int64)pResult[i][0];
                else
                    pQueryResult.ComponentOrder = 0;
                if (pResult[i][1] != null)
                    pQueryResult.ComponentId = (String)pResult[i][1];
                else
                    pQueryResult.ComponentId = "";
                if (pResult[i][2] != null)
                    pQueryResult.ComponentName = (String)pResult[i][2];
                else
                    pQueryResult.ComponentName = "";
                if (pResult[i][3] != null)
                    pQueryResult.ComponentType = (String)pResult[i][3];
                else
                    pQueryResult.ComponentType = "";
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        /// <summary>
        /// A new constraint value is added each time this runs, so calling it twice on the same
        /// parameters object leaves two "componentTypeId" entries.
        /// </summary>
        public ExpandQueryParameters GetParameters(
            ExpandQuerySpecification pQuerySpec,
            String anchorObjectId, String componentTypeId, int maxResults)
        {
            ExpandQueryParameters pParams = (ExpandQueryParameters)
                pQuerySpec.GetParameters();
            pParams.AnchorObjectId = anchorObjectId;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            ExpandConstraintValue pExpandConstraintValue = new ExpandConstraintValue();
            pExpandConstraintValue.Name = "componentTypeId";
            pExpandConstraintValue.Value = componentTypeId;
            pParams.ConstraintValues.Add(pExpandConstraintValue);
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            return pParams;
        }

        private ICompiledQuery CreateCompiledQuery()
        {
            ExpandQuerySpecification pQuerySpec =
                CreateSpecification();
            return m_pRepository.CompileQuery(pQuerySpec);
        }

        public ExpandQuerySpecification CreateSpecification()
        {
            // Create query specification
            ExpandQuerySpecification pQuerySpec =
                RaltaDor.IceNet.Sdk.IceNetSdk.CreateExpandQuerySpecification();
            pQuerySpec.Name = "ComponentsOfType";
            pQuerySpec.IsCount = false;
            pQuerySpec.IsPaged = false;
            pQuerySpec.IsDistinct = false;
            pQuerySpec.AnchorType = ExpandAnchorType.Any;
            pQuerySpec.CheckAuthorization = false;
            pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec.CheckQualifications.AddRange(new string[] {  });
            pQuerySpec.QualificationTarget = AuthorizedItemType.Object;

            // Create steps
            pQuerySpec.Steps.Add(new ExpandStep());
            pQuerySpec.Steps[0].RelTypeName = "Test.CAD.AssemblyStructure";
            pQuerySpec.Steps[0].RelDirection = RelDirection.Forward;
            pQuerySpec.Steps[0].IsObjTypeRelevant = false;
            pQuerySpec.Steps[0].ObjTypeName = "";
            // Position sorting on the step is off; row order comes only from the ComponentOrder
            // field's sort priority below.
            pQuerySpec.Steps[0].SortByPosition = false;

            // Create constraints
            pQuerySpec.Steps[0].Constraints.Add(new ExpandConstraint());
            pQuerySpec.Steps[0].Constraints[0].Name = "";
            pQuerySpec.Steps[0].Constraints[0].ItemType = ExpandItemType.Object;
            pQuerySpec.Steps[0].Constraints[0].FieldType =
                ExpandFieldType.TypeId;
            pQuerySpec.Steps[0].Constraints[0].AttrDefDeclTypeName = "";
            pQuerySpec.Steps[0].Constraints[0].AttrDefName = "";
            pQuerySpec.Steps[0].Constraints[0].ConstraintType =
                ExpandConstraintType.TypeOf;
            pQuerySpec.Steps[0].Constraints[0].Parameter0Name = "componentTypeId";
            pQuerySpec.Steps[0].Constraints[0].Parameter1Name = "";

            // Create fields
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[0].Name =
                "ComponentOrder";
            // StepRefIndex 0 ties every field to the first and only step.
            pQuerySpec.Fields[0].StepRefIndex = 0;
            pQuerySpec.Fields[0].ItemType = ExpandItemType.Relationship;
            pQuerySpec.Fields[0].FieldType = ExpandFieldType.Position;
            pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[0].AttrDefName = "";
            // Rows are sorted ascending by relationship order, so results come back in assembly
            // position order.
            pQuerySpec.Fields[0].SortPriority = 1;
            pQuerySpec.Fields[0].SortOrder = SortOrder.Ascending;
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[1].Name =
                 "ComponentId";
            pQuerySpec.Fields[1].StepRefIndex = 0;
            pQuerySpec.Fields[1].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[1].FieldType = ExpandFieldType.Id;
            pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[1].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[2].Name =
                "ComponentName";
            pQuerySpec.Fields[2].StepRefIndex = 0;
            pQuerySpec.Fields[2].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[2].FieldType = ExpandFieldType.Name;
            pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[2].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[3].Name =
                "ComponentType";
            pQuerySpec.Fields[3].StepRefIndex = 0;
            pQuerySpec.Fields[3].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[3].FieldType = ExpandFieldType.TypeName;
            pQuerySpec.Fields[3].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[3].AttrDefName = "";

            return pQuerySpec;
        }

        private IDatabaseRepository m_pRepository = null;
        private static ICompiledQuery s_pCompiledQuery = null;
        private static Object s_pLockObject = new Object();
    }

    public class RevisionsAsObjectsQueryResult
    {
        public IObject Revision;
        public IObject Master;
    }

    /// <summary>
    /// Runs the "RevisionsAsObjects" find query over every assembly revision in all folders,
    /// returning each revision together with its master as whole objects.
    /// </summary>
    public class RevisionsAsObjectsQuery
    {
        public RevisionsAsObjectsQuery(
            IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        public RevisionsAsObjectsQueryResult[] Execute(
            int maxResults)
        {
            // Compile query
            if (s_pCompiledQuery == null)
            {
                lock (s_pLockObject)
                {
                    if (s_pCompiledQuery == null)
                    {
                        ICompiledQuery pNewCompiledQuery =
                            CreateCompiledQuery();
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pNewCompiledQuery;
                    }
                }
            }

            // Build parameters
            FindQueryParameters pParams =
                (FindQueryParameters)s_pCompiledQuery.GetParameters();
            pParams.ObjTypeId = "";
            pParams.FolderId = "";
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;

            // Execute query and process searcherResults
            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
                s_pCompiledQuery, pParams);
            RevisionsAsObjectsQueryResult[] pQueryResults =
                new RevisionsAsObjectsQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                RevisionsAsObjectsQueryResult pQueryResult =
                    new RevisionsAsObjectsQueryResult();
                // A null column stays null here rather than being replaced, so callers must check
                // Revision and Master before use.
                if (pResult[i][0] != null)
                    pQueryResult.Revision = (IObject)pResult[i][0];
                else
                    pQueryResult.Revision = null;
                if (pResult[i][1] != null)
                    pQueryResult.Master = (IObject)pResult[i][1];
                else
                    pQueryResult.Master = null;
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        public RevisionsAsObjectsQueryResult[] Execute(
            FindQuerySpecification pQuerySpec,
            FindQueryParameters pParams)
        {
            ICompiledQuery pCompiledQuery =
                m_pRepository.CompileQuery(pQuerySpec);

            DbTable pResult = (DbTable)m_pRepository.ExecuteQuery(
                pCompiledQuery, pParams);
            RevisionsAsObjectsQueryResult[] pQueryResults =
                new RevisionsAsObjectsQueryResult[pResult.Rows.Count];
            for (int i = 0; i < pResult.Rows.Count; i++)
            {
                RevisionsAsObjectsQueryResult pQueryResult =
                    new RevisionsAsObjectsQueryResult();
                if (pResult[i][0] != null)
                    pQueryResult.Revision = (IObject)pResult[i][0];
                else
                    pQueryResult.Revision = null;
                if (pResult[i][1] != null)
                    pQueryResult.Master = (IObject)pResult[i][1];
                else
                    pQueryResult.Master = null;
                pQueryResults[i] = pQueryResult;
            }
            return pQueryResults;
        }

        public FindQueryParameters GetParameters(
            FindQuerySpecification pQuerySpec,
            int maxResults)
        {
            FindQueryParameters pParams = (FindQueryParameters)
                pQuerySpec.GetParameters();
            pParams.ObjTypeId = "";
            pParams.FolderId = "";
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            return pParams;
        }

        private ICompiledQuery CreateCompiledQuery()
        {
            FindQuerySpecification pQuerySpec =
                CreateSpecification();
            return m_pRepository.CompileQuery(pQuerySpec);
        }

        public FindQuerySpecification CreateSpecification()
        {
            // Create query specification
            FindQuerySpecification pQuerySpec =
                RaltaDor.IceNet.Sdk.IceNetSdk.CreateFindQuerySpecification();
            pQuerySpec.Name = "RevisionsAsObjects";
            pQuerySpec.IsCount = false;
            pQuerySpec.IsPaged = false;
            pQuerySpec.IsDistinct = false;
            pQuerySpec.ObjTypeName = "Test.CAD.AssemblyRevision";
            pQuerySpec.IsExactType = false;
            pQuerySpec.Range = FindRange.Global;
            pQuerySpec.CheckAuthorization = false;
            pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec.CheckQualifications.AddRange(new string[] {  });
            pQuerySpec.QualificationTarget = AuthorizedItemType.Object;

            // Create fields
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[0].Name =
                "Revision";
            pQuerySpec.Fields[0].ItemType = FindItemType.Object;
            pQuerySpec.Fields[0].FieldType = FindFieldType.Object;
            pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[0].AttrDefName = "";
            pQuerySpec.Fields[0].Qualifications = null;
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[1].Name =
                "Master";
            // The master is reached by following "Test.CAD.AssemblyRevisions" towards its source,
            // the same link the folder query uses for its subquery constraint.
            pQuerySpec.Fields[1].AddSteps = new List<FindAddStep>();
            pQuerySpec.Fields[1].AddSteps.Add(new FindAddStep());
            pQuerySpec.Fields[1].AddSteps[0].RelTypeName = 
                "Test.CAD.AssemblyRevisions";
            pQuerySpec.Fields[1].AddSteps[0].RelDirection =
                RelDirection.Reverse;
            pQuerySpec.Fields[1].ItemType = FindItemType.Object;
            pQuerySpec.Fields[1].FieldType = FindFieldType.Object;
            pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[1].AttrDefName = "";
            pQuerySpec.Fields[1].Qualifications = null;

            return pQuerySpec;
        }

        private IDatabaseRepository m_pRepository = null;
        private static ICompiledQuery s_pCompiledQuery = null;
        private static Object s_pLockObject = new Object();
    }

#if QUERIES_REPEAT
    // Repeat of ComponentsAsObjectsQueryResult in ComponentsAsObjectsQuery.cs (the one built).
    /// <summary>
    /// Result row holding a component master with its id, name and type, plus a component revision.
    /// </summary>
    public class ComponentsAsObjectsQueryResult
    {
        public String ComponentMasterId;
        public String ComponentMasterName;
        public IObject ComponentMaster;
        public String ComponentMasterType;
        public IObject ComponentRevision;
    }
#endif
}
