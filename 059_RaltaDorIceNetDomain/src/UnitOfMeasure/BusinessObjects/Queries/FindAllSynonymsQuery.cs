/*
 * Lists units in a folder that have UnitSynonyms relationships, returning one flat record per
 * result row. Execute builds the query lazily on its first run: it calls CreateCompiledQuery,
 * which compiles the specification from CreateSpecification through the repository. The compiled
 * query is kept in a static field, so every instance shares it. Each call then fills a fresh
 * parameter object, runs the query and copies the four columns of each row into a
 * FindAllSynonymsQueryResult, with null columns turned into empty strings.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries
{
    using System;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.Sdk;

    public class FindAllSynonymsQuery
    {
        /// <summary>
        /// This repository compiles the shared query when this instance is the first to need it,
        /// and it runs the query on every call.
        /// </summary>
        private IDatabaseRepository PmDatabaseRepository;

        /// <summary>
        /// This field is shared by all instances and is assigned once, using the repository of
        /// whichever instance first reaches the compile step in Execute.
        /// </summary>
        private static ICompiledQuery PmQuery = null;
        /// <summary>
        /// This object is only a lock target, so that just one thread compiles the shared query.
        /// </summary>
        private static object dummy = new object();

        public FindAllSynonymsQuery(IDatabaseRepository pRepository)
        {
            PmDatabaseRepository = pRepository;
        }

        /// <summary>
        /// The result array holds one element per row, in row order, so an empty result table gives
        /// an empty array. The maxResults value is passed to the query parameters unchanged.
        /// </summary>
        public FindAllSynonymsQueryResult[] Execute(string  folderId, int maxResults = 0)
        {
            // create the parameters for the query execution
            if (PmQuery == null)
            {
                // This is double-checked locking. The outer check skips the lock once the query
                // exists, and the inner check stops a second thread that passed the outer check
                // from compiling again.
                lock (dummy)
                {
                    if (PmQuery == null)
                    {
                        // initialize the compiled query
                        ICompiledQuery tmp_PmQuery = CreateCompiledQuery();
                        // The barrier makes the compiled object fully visible before its reference
                        // is published, so a thread reading PmQuery outside the lock does not see
                        // a partly built query.
                        System.Threading.Thread.MemoryBarrier();
                        PmQuery = tmp_PmQuery;
                    }
                }
            }

            // The cast throws InvalidCastException if the compiled query's parameters are not
            // FindQueryParameters.
            FindQueryParameters queryParms = (FindQueryParameters)PmQuery.GetParameters();

            // transfer the parameter values
            queryParms.ObjTypeId = "";
            queryParms.FolderId = folderId;
            // Only folderId and maxResults come from the caller. The other parameters are fixed to
            // empty, zero or false, which fits a specification that is not paged and has
            // authorization checking turned off.
            queryParms.MaxFolderLevel = 0;
            queryParms.SkipAuthCheck = false;
            queryParms.UserName = "";
            queryParms.MinAuthLevel = 0;
            queryParms.PagingOffset = 0;
            queryParms.MaxResults = maxResults;

            // execute the query
            DbTable resultTable = (DbTable)PmDatabaseRepository.ExecuteQuery(PmQuery, queryParms);

            // Sizing the array to the row count lets each row be stored at its own index.
            FindAllSynonymsQueryResult[] resultArray = new FindAllSynonymsQueryResult[resultTable.Rows.Count];
            // create the result object array
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                FindAllSynonymsQueryResult result = new FindAllSynonymsQueryResult();

                // Columns 0 to 3 follow the field order in CreateSpecification (UnitId,
                // Description, CatalogSymbol, CatalogName), so reordering the fields there must be
                // mirrored here. A column that is not a string makes the cast throw.
                if (resultTable[i][0] != null)
                    result.UnitId = (string)resultTable[i][0];
                else
                    result.UnitId = "";

                if (resultTable[i][1] != null)
                    result.Description = (string)resultTable[i][1];
                else
                    result.Description = "";

                if (resultTable[i][2] != null)
                    result.CatalogSymbol = (string)resultTable[i][2];
                else
                    result.CatalogSymbol = "";

                if (resultTable[i][3] != null)
                    result.CatalogName = (string)resultTable[i][3];
                else
                    result.CatalogName = "";

                resultArray[i] = result;
            }

            return resultArray;
        }

        /// <summary>
        /// Execute uses this specification only once, through CreateCompiledQuery. Changing it has
        /// no effect after the shared query has been compiled in the running process.
        /// </summary>
        public FindQuerySpecification CreateSpecification()
        {
            // create specification
            FindQuerySpecification querySpecification = IceNetSdk.CreateFindQuerySpecification();
            // general
            querySpecification.Name = "FindAllSynonyms";
            // These flags make it a plain row query, with no count, paging or distinct.
            querySpecification.IsCount = false;
            querySpecification.IsPaged = false;
            querySpecification.IsDistinct = false;
            // main entity
            querySpecification.ObjTypeName = "IceNet.UnitOfMeasure.Unit";
            // IsExactType is set, so matching is limited to the named Unit type itself.
            querySpecification.IsExactType = true;
            // range
            querySpecification.Range = FindRange.Folder;
            // authorization
            querySpecification.CheckAuthorization = false;
            querySpecification.AuthorizationTarget = AuthorizedItemType.Object;
            // qualifications
            querySpecification.CheckQualifications.AddRange(new string[] {});
            querySpecification.QualificationTarget = AuthorizedItemType.Object;
            // constraints
            // constraint0
            querySpecification.Constraints.Add(new FindConstraint());
            // This constraint follows UnitSynonyms forward from the unit and uses the Symbol
            // constraint type, with both parameter names left empty.
            querySpecification.Constraints[0].Name = "SynonymsExist";
            // addsteps
            querySpecification.Constraints[0].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            // addstep0
            querySpecification.Constraints[0].AddSteps.Add(new FindAddStep());
            querySpecification.Constraints[0].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Constraints[0].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpecification.Constraints[0].ItemType = FindItemType.Object;
            querySpecification.Constraints[0].FieldType = FindFieldType.Id;
            querySpecification.Constraints[0].AttrDefDeclTypeName = "";
            querySpecification.Constraints[0].AttrDefName = "";
            querySpecification.Constraints[0].ConstraintType = FindConstraintType.Symbol;
            querySpecification.Constraints[0].Parameter0Name = "";
            querySpecification.Constraints[0].Parameter1Name = "";
            // fields
            // field0
            querySpecification.Fields.Add(new FindField());
            // Field 0 has no add steps and reads the unit's own Id.
            querySpecification.Fields[0].Name = "UnitId";
            querySpecification.Fields[0].ItemType = FindItemType.Object;
            querySpecification.Fields[0].FieldType = FindFieldType.Id;
            querySpecification.Fields[0].AttrDefDeclTypeName = "";
            querySpecification.Fields[0].AttrDefName = "";
            // field1
            querySpecification.Fields.Add(new FindField());
            // Fields 1 to 3 each follow UnitSynonyms forward and read from the relationship item
            // rather than the unit: its description here, then two attributes declared on
            // UnitSynonyms.
            querySpecification.Fields[1].Name = "Description";
            // addsteps
            querySpecification.Fields[1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            // addstep0
            querySpecification.Fields[1].AddSteps.Add(new FindAddStep());
            querySpecification.Fields[1].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Fields[1].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpecification.Fields[1].ItemType = FindItemType.Relationship;
            querySpecification.Fields[1].FieldType = FindFieldType.Description;
            querySpecification.Fields[1].AttrDefDeclTypeName = "";
            querySpecification.Fields[1].AttrDefName = "";
            // field2
            querySpecification.Fields.Add(new FindField());
            querySpecification.Fields[2].Name = "CatalogSymbol";
            // addsteps
            querySpecification.Fields[2].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            // addstep0
            querySpecification.Fields[2].AddSteps.Add(new FindAddStep());
            querySpecification.Fields[2].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Fields[2].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpecification.Fields[2].ItemType = FindItemType.Relationship;
            querySpecification.Fields[2].FieldType = FindFieldType.Attribute;
            querySpecification.Fields[2].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Fields[2].AttrDefName = "CatalogSymbol";
            // field3
            querySpecification.Fields.Add(new FindField());
            querySpecification.Fields[3].Name = "CatalogName";
            // addsteps
            querySpecification.Fields[3].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            // addstep0
            querySpecification.Fields[3].AddSteps.Add(new FindAddStep());
            querySpecification.Fields[3].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Fields[3].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpecification.Fields[3].ItemType = FindItemType.Relationship;
            querySpecification.Fields[3].FieldType = FindFieldType.Attribute;
            querySpecification.Fields[3].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.UnitSynonyms";
            querySpecification.Fields[3].AttrDefName = "CatalogName";
            return querySpecification;
        }

        /// <summary>
        /// This is called only inside the lock in Execute, and it compiles with this instance's
        /// repository.
        /// </summary>
        private ICompiledQuery CreateCompiledQuery()
        {
            FindQuerySpecification querySpecification = CreateSpecification();
            // prepare the query
            return PmDatabaseRepository.CompileQuery(querySpecification);
        }
    }
}
