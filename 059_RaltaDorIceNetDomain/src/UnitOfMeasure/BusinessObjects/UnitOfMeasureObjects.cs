/*
 * Defines the attribute-set and query-result shapes for units of measure and their dimensions, and
 * two find-query classes that read them from the database repository. Each query class builds a
 * FindQuerySpecification that lists its result fields in a fixed order. It compiles that
 * specification through the repository once and caches the compiled query in a static field shared
 * by every instance of the class. Execute fills the compiled query's parameters with the caller's
 * folder id and result cap, runs it, and copies each result row into a typed result object by
 * column position. Null cells become empty strings, false or zero, and the column positions read
 * in Execute must stay in step with the field order in CreateSpecification.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    /// Holds a unit's attribute values. Each attribute after Id, Name and Description is paired
    /// with an Is...Assigned bool; those three have no such flag.
    /// </summary>
    public class UnitAttributeSet
    {
        public string Id; // string
        public string Name; // string
        public string Description; // string
        public string CatalogSymbol; // string
        public bool IsCatalogSymbolAssigned;
        public string CatalogName; // string
        public bool IsCatalogNameAssigned;
        public bool IsBaseUnit;
        public bool IsIsBaseUnitAssigned;
        public bool IsHidden;
        public bool IsIsHiddenAssigned;
        public string BaseUnitSymbol; // string
        public bool IsBaseUnitSymbolAssigned;
        public double A; // float
        public bool IsAAssigned;
        public double B; // float
        public bool IsBAssigned;
        public double C; // float
        public bool IsCAssigned;
        public double D; // float
        public bool IsDAssigned;
    }
}

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects
{
    /// <summary>
    /// Same pattern for a dimension: Id, Name and Description, plus catalog symbol and catalog
    /// name, each of the latter two with its own Is...Assigned flag.
    /// </summary>
    public class UnitDimensionAttributeSet
    {
        public string Id; // string
        public string Name; // string
        public string Description; // string
        public string CatalogSymbol; // string
        public bool IsCatalogSymbolAssigned;
        public string CatalogName; // string
        public bool IsCatalogNameAssigned;
    }
}

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries
{
    using RaltaDor.IceNet.Core.Database;

    /// <summary>
    /// One row of FindAllUnitsQuery. The first twelve members come from fields on the unit type,
    /// while DimensionId and IsDefaultUnit come from specification fields 12 and 13, which step
    /// over the UnitDimension relationship type.
    /// </summary>
    public class FindAllUnitsQueryResult
    {
        public string Id; // string
        public string Name; // string
        public string Description; // string
        public string CatalogSymbol; // string
        public string CatalogName; // string
        public bool IsBaseUnit;
        public string BaseUnitSymbol; // string
        public bool IsHidden;
        public double A; // float
        public double B; // float
        public double C; // float
        public double D; // float
        public string DimensionId; // string
        public bool IsDefaultUnit;
    }

    /// <summary>
    /// Finds units under a folder. The compiled query is static, so it is built with the repository
    /// of whichever instance executes first and then reused by every other instance, even one
    /// constructed with a different repository.
    /// </summary>
    public class FindAllUnitsQuery
    {
        /// <summary>
        /// Null until the first Execute completes its compile; assigned only inside the lock in
        /// Execute.
        /// </summary>
        private static ICompiledQuery CompiledQuery = null;

        /// <summary>
        /// Guards the one-time compile so that concurrent first calls do not each compile the
        /// specification.
        /// </summary>
        private static object LockObject = new object();

        /// <summary>
        /// Used to compile the query on the first call only, and to run it on every call.
        /// </summary>
        private IDatabaseRepository m_repository;

        public FindAllUnitsQuery(IDatabaseRepository pRepository)
        {
            this.m_repository = pRepository;
        }

        /// <summary>
        /// Returns one result per row in the order the repository returns them, or an empty array
        /// when no rows come back. maxResults is copied into the parameters unchanged; Load passes
        /// 0.
        /// </summary>
        public FindAllUnitsQueryResult[] Execute(string folderId, int maxResults = 0)
        {
            // Double-checked locking: the unlocked test keeps later calls from taking the lock at
            // all, and the repeated test inside the lock stops a thread that waited on the lock
            // from compiling a second time.
            if (CompiledQuery == null)
            {
                // Thread Safe Lock Pattern
                lock (LockObject)
                {
                    if (CompiledQuery == null)
                    {
                        ICompiledQuery compiledQuery = this.LoadQuery();
                        
                        // The full barrier keeps the writes that build the compiled query from
                        // being reordered after the store that publishes it. A thread that sees a
                        // non-null CompiledQuery through the unlocked check therefore sees a fully
                        // built object.
                        Thread.MemoryBarrier();

                        CompiledQuery = compiledQuery;
                    }
                }
            }
            
            // Every parameter is assigned on each call. Only FolderId and MaxResults depend on the
            // caller; the rest are fixed: no type id, no user name, folder level 0, paging offset
            // 0, and the auth check not skipped.
            FindQueryParameters qparam = (FindQueryParameters)CompiledQuery.GetParameters();
            qparam.ObjTypeId = "";
            qparam.FolderId = folderId;
            qparam.MaxFolderLevel = 0;
            qparam.SkipAuthCheck = false;
            qparam.UserName = "";
            qparam.MinAuthLevel = 0;
            qparam.PagingOffset = 0;
            qparam.MaxResults = maxResults;

            // pResult[_r][c] indexes row, then column, where column c is the c-th field added in
            // CreateSpecification.
            DbTable pResult = (DbTable)this.m_repository.ExecuteQuery(CompiledQuery, qparam);

            FindAllUnitsQueryResult[] result = new FindAllUnitsQueryResult[pResult.Rows.Count];

            for (int _r = 0; _r < pResult.Rows.Count; _r++)
            {
                // Each cell is null-checked before its cast. A null string cell becomes an empty
                // string, a null bool becomes false and a null number becomes 0, so result members
                // are never null.
                var row = new FindAllUnitsQueryResult();

                // Id: Id
                if (pResult[_r][0] != null)
                {
                    row.Id = (string)pResult[_r][0];
                }
                else
                {
                    row.Id = "";
                }

                // Name: Name
                if (pResult[_r][1] != null)
                {
                    row.Name = (string)pResult[_r][1];
                }
                else
                {
                    row.Name = "";
                }

                // Description: Description
                if (pResult[_r][2] != null)
                {
                    row.Description = (string)pResult[_r][2];
                }
                else
                {
                    row.Description = "";
                }

                // CatalogSymbol: IceNet.UnitOfMeasure.Unit.CatalogSymbol
                if (pResult[_r][3] != null)
                {
                    row.CatalogSymbol = (string)pResult[_r][3];
                }
                else
                {
                    row.CatalogSymbol = "";
                }

                // CatalogName: IceNet.UnitOfMeasure.Unit.CatalogName
                if (pResult[_r][4] != null)
                {
                    row.CatalogName = (string)pResult[_r][4];
                }
                else
                {
                    row.CatalogName = "";
                }

                // IsBaseUnit: IceNet.UnitOfMeasure.Unit.IsBaseUnit
                if (pResult[_r][5] != null)
                {
                    // The casts unbox, so a non-null cell must hold exactly a bool here, and
                    // exactly a double for A to D; any other boxed type throws
                    // InvalidCastException.
                    row.IsBaseUnit = (bool)pResult[_r][5];
                }
                else
                {
                    row.IsBaseUnit = false;
                }

                // BaseUnitSymbol: IceNet.UnitOfMeasure.Unit.BaseUnitSymbol
                if (pResult[_r][6] != null)
                {
                    row.BaseUnitSymbol = (string)pResult[_r][6];
                }
                else
                {
                    row.BaseUnitSymbol = "";
                }

                // IsHidden: IceNet.UnitOfMeasure.Unit.IsHidden
                if (pResult[_r][7] != null)
                {
                    row.IsHidden = (bool)pResult[_r][7];
                }
                else
                {
                    row.IsHidden = false;
                }

                // A: IceNet.UnitOfMeasure.Unit.A
                if (pResult[_r][8] != null)
                {
                    // A missing coefficient becomes 0. For C and D this matters: Unit divides by C
                    // + D·x, so a non-base unit with both cells null gets a zero denominator.
                    row.A = (double)pResult[_r][8];
                }
                else
                {
                    row.A = 0;
                }

                // B: IceNet.UnitOfMeasure.Unit.B
                if (pResult[_r][9] != null)
                {
                    row.B = (double)pResult[_r][9];
                }
                else
                {
                    row.B = 0;
                }

                // C: IceNet.UnitOfMeasure.Unit.C
                if (pResult[_r][10] != null)
                {
                    row.C = (double)pResult[_r][10];
                }
                else
                {
                    row.C = 0;
                }

                // D: IceNet.UnitOfMeasure.Unit.D
                if (pResult[_r][11] != null)
                {
                    row.D = (double)pResult[_r][11];
                }
                else
                {
                    row.D = 0;
                }

                // DimensionId: Id
                if (pResult[_r][12] != null)
                {
                    // Position 12 is the Id reached through the UnitDimension relationship step,
                    // not the unit's own Id at position 0. Load looks it up among the dimension
                    // ids and raises a configuration error when none matches.
                    row.DimensionId = (string)pResult[_r][12];
                }
                else
                {
                    row.DimensionId = "";
                }

                // IsDefaultUnit: IceNet.UnitOfMeasure.UnitDimension.IsDefaultUnit
                if (pResult[_r][13] != null)
                {
                    // Read from an attribute declared on the UnitDimension relationship type, with
                    // ItemType Relationship, rather than from the unit type.
                    row.IsDefaultUnit = (bool)pResult[_r][13];
                }
                else
                {
                    row.IsDefaultUnit = false;
                }
                

                result[_r] = row;
            }

            return result;
        }

        /// <summary>
        /// Builds the query description: exact object type IceNet.UnitOfMeasure.Unit over the
        /// FolderTree range, with no counting, paging or distinct, the authorization check off and
        /// no qualifications. It is public, so the specification can be inspected without compiling
        /// it; LoadQuery compiles the object it returns.
        /// </summary>
        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "FindAllUnits";
            spec.IsCount = false;
            spec.IsPaged = false;
            spec.IsDistinct = false;
            spec.ObjTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.IsExactType = true;
            spec.Range = FindRange.FolderTree;
            spec.CheckAuthorization = false;
            spec.AuthorizationTarget = AuthorizedItemType.Object;
            spec.CheckQualifications.AddRange(new string[] {
            });
            spec.QualificationTarget = AuthorizedItemType.Object;
            // Fields are added, then addressed by index, so each Fields[i] must follow exactly i
            // earlier Add calls. Inserting a field shifts every later index here and every column
            // position read in Execute.
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[0].Name = "Id";
            spec.Fields[0].ItemType = FindItemType.Object;
            spec.Fields[0].FieldType = FindFieldType.Id;
            spec.Fields[0].AttrDefDeclTypeName = "";
            spec.Fields[0].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[1].Name = "Name";
            spec.Fields[1].ItemType = FindItemType.Object;
            spec.Fields[1].FieldType = FindFieldType.Name;
            spec.Fields[1].AttrDefDeclTypeName = "";
            spec.Fields[1].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[2].Name = "Description";
            spec.Fields[2].ItemType = FindItemType.Object;
            spec.Fields[2].FieldType = FindFieldType.Description;
            spec.Fields[2].AttrDefDeclTypeName = "";
            spec.Fields[2].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[3].Name = "CatalogSymbol";
            spec.Fields[3].ItemType = FindItemType.Object;
            // From this field on, values come from attribute definitions declared on the unit type
            // and named by AttrDefName. The first three fields use built-in Id, Name and
            // Description field types with empty attribute names.
            spec.Fields[3].FieldType = FindFieldType.Attribute;
            spec.Fields[3].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[3].AttrDefName = "CatalogSymbol";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[4].Name = "CatalogName";
            spec.Fields[4].ItemType = FindItemType.Object;
            spec.Fields[4].FieldType = FindFieldType.Attribute;
            spec.Fields[4].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[4].AttrDefName = "CatalogName";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[5].Name = "IsBaseUnit";
            spec.Fields[5].ItemType = FindItemType.Object;
            spec.Fields[5].FieldType = FindFieldType.Attribute;
            spec.Fields[5].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[5].AttrDefName = "IsBaseUnit";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[6].Name = "BaseUnitSymbol";
            spec.Fields[6].ItemType = FindItemType.Object;
            spec.Fields[6].FieldType = FindFieldType.Attribute;
            spec.Fields[6].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[6].AttrDefName = "BaseUnitSymbol";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[7].Name = "IsHidden";
            spec.Fields[7].ItemType = FindItemType.Object;
            spec.Fields[7].FieldType = FindFieldType.Attribute;
            spec.Fields[7].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[7].AttrDefName = "IsHidden";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[8].Name = "A";
            spec.Fields[8].ItemType = FindItemType.Object;
            spec.Fields[8].FieldType = FindFieldType.Attribute;
            spec.Fields[8].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[8].AttrDefName = "A";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[9].Name = "B";
            spec.Fields[9].ItemType = FindItemType.Object;
            spec.Fields[9].FieldType = FindFieldType.Attribute;
            spec.Fields[9].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[9].AttrDefName = "B";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[10].Name = "C";
            spec.Fields[10].ItemType = FindItemType.Object;
            spec.Fields[10].FieldType = FindFieldType.Attribute;
            spec.Fields[10].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[10].AttrDefName = "C";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[11].Name = "D";
            spec.Fields[11].ItemType = FindItemType.Object;
            spec.Fields[11].FieldType = FindFieldType.Attribute;
            spec.Fields[11].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.Unit";
            spec.Fields[11].AttrDefName = "D";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[12].Name = "DimensionId";
            // AddSteps holds a single forward step over the IceNet.UnitOfMeasure.UnitDimension
            // relationship type. With ItemType Object and FieldType Id, the field yields the Id
            // reached through that step, which Execute reads as DimensionId.
            spec.Fields[12].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            spec.Fields[12].AddSteps.Add(
                   new FindAddStep()
            );
            spec.Fields[12].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.Fields[12].AddSteps[0].RelDirection = RelDirection.Forward;
            spec.Fields[12].ItemType = FindItemType.Object;
            spec.Fields[12].FieldType = FindFieldType.Id;
            spec.Fields[12].AttrDefDeclTypeName = "";
            spec.Fields[12].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[13].Name = "IsDefaultUnit";
            spec.Fields[13].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            spec.Fields[13].AddSteps.Add(
                   new FindAddStep()
            );
            spec.Fields[13].AddSteps[0].RelTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.Fields[13].AddSteps[0].RelDirection = RelDirection.Forward;
            // Unlike field 12, this field targets the relationship item and reads its
            // IsDefaultUnit attribute.
            spec.Fields[13].ItemType = FindItemType.Relationship;
            spec.Fields[13].FieldType = FindFieldType.Attribute;
            spec.Fields[13].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.Fields[13].AttrDefName = "IsDefaultUnit";
            return spec;
        }

        /// <summary>
        /// If CompileQuery throws, CompiledQuery stays null and the next Execute tries the compile
        /// again.
        /// </summary>
        private ICompiledQuery LoadQuery()
        {
            FindQuerySpecification spec = this.CreateSpecification();
            
            return this.m_repository.CompileQuery(spec);
        }
    }

    /// <summary>
    /// Row of FindAllDimensionsQuery; the five members match the five specification fields by
    /// position.
    /// </summary>
    public class FindAllDimensionsQueryResult
    {
        public string Id; // string
        public string Name; // string
        public string Description; // string
        public string CatalogSymbol; // string
        public string CatalogName; // string
    }

    /// <summary>
    /// Same structure as FindAllUnitsQuery, applied to IceNet.UnitOfMeasure.UnitDimension. It has
    /// its own static compiled query and lock, so the two caches share no state.
    /// </summary>
    public class FindAllDimensionsQuery
    {
        private static ICompiledQuery CompiledQuery = null;

        private static object LockObject = new object();

        private IDatabaseRepository m_repository;

        public FindAllDimensionsQuery(IDatabaseRepository pRepository)
        {
            this.m_repository = pRepository;
        }

        /// <summary>
        /// Five columns, each null cell mapped to an empty string; an empty array is returned when
        /// no rows come back.
        /// </summary>
        public FindAllDimensionsQueryResult[] Execute(string folderId, int maxResults = 0)
        {
            if (CompiledQuery == null)
            {
                // Thread Safe Lock Pattern
                lock (LockObject)
                {
                    if (CompiledQuery == null)
                    {
                        ICompiledQuery compiledQuery = this.LoadQuery();
                        
                        // Same publish order as in FindAllUnitsQuery: build the query, issue the
                        // barrier, then store it.
                        Thread.MemoryBarrier();

                        CompiledQuery = compiledQuery;
                    }
                }
            }
            
            FindQueryParameters qparam = (FindQueryParameters)CompiledQuery.GetParameters();
            qparam.ObjTypeId = "";
            qparam.FolderId = folderId;
            qparam.MaxFolderLevel = 0;
            qparam.SkipAuthCheck = false;
            qparam.UserName = "";
            qparam.MinAuthLevel = 0;
            qparam.PagingOffset = 0;
            qparam.MaxResults = maxResults;

            DbTable pResult = (DbTable)this.m_repository.ExecuteQuery(CompiledQuery, qparam);

            FindAllDimensionsQueryResult[] result = new FindAllDimensionsQueryResult[pResult.Rows.Count];

            for (int _r = 0; _r < pResult.Rows.Count; _r++)
            {
                var row = new FindAllDimensionsQueryResult();

                // Id: Id
                if (pResult[_r][0] != null)
                {
                    row.Id = (string)pResult[_r][0];
                }
                else
                {
                    row.Id = "";
                }

                // Name: Name
                if (pResult[_r][1] != null)
                {
                    row.Name = (string)pResult[_r][1];
                }
                else
                {
                    row.Name = "";
                }

                // Description: Description
                if (pResult[_r][2] != null)
                {
                    row.Description = (string)pResult[_r][2];
                }
                else
                {
                    row.Description = "";
                }

                // CatalogSymbol: IceNet.UnitOfMeasure.UnitDimension.CatalogSymbol
                if (pResult[_r][3] != null)
                {
                    row.CatalogSymbol = (string)pResult[_r][3];
                }
                else
                {
                    row.CatalogSymbol = "";
                }

                // CatalogName: IceNet.UnitOfMeasure.UnitDimension.CatalogName
                if (pResult[_r][4] != null)
                {
                    row.CatalogName = (string)pResult[_r][4];
                }
                else
                {
                    row.CatalogName = "";
                }
                

                result[_r] = row;
            }

            return result;
        }

        /// <summary>
        /// Selects only object fields: the three built-ins and two attributes declared on the
        /// dimension type, with no relationship steps.
        /// </summary>
        public FindQuerySpecification CreateSpecification()
        {
            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "FindAllDimensions";
            spec.IsCount = false;
            spec.IsPaged = false;
            spec.IsDistinct = false;
            spec.ObjTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.IsExactType = true;
            spec.Range = FindRange.FolderTree;
            spec.CheckAuthorization = false;
            spec.AuthorizationTarget = AuthorizedItemType.Object;
            spec.CheckQualifications.AddRange(new string[] {
            });
            spec.QualificationTarget = AuthorizedItemType.Object;
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[0].Name = "Id";
            spec.Fields[0].ItemType = FindItemType.Object;
            spec.Fields[0].FieldType = FindFieldType.Id;
            spec.Fields[0].AttrDefDeclTypeName = "";
            spec.Fields[0].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[1].Name = "Name";
            spec.Fields[1].ItemType = FindItemType.Object;
            spec.Fields[1].FieldType = FindFieldType.Name;
            spec.Fields[1].AttrDefDeclTypeName = "";
            spec.Fields[1].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[2].Name = "Description";
            spec.Fields[2].ItemType = FindItemType.Object;
            spec.Fields[2].FieldType = FindFieldType.Description;
            spec.Fields[2].AttrDefDeclTypeName = "";
            spec.Fields[2].AttrDefName = "";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[3].Name = "CatalogSymbol";
            spec.Fields[3].ItemType = FindItemType.Object;
            spec.Fields[3].FieldType = FindFieldType.Attribute;
            spec.Fields[3].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.Fields[3].AttrDefName = "CatalogSymbol";
            spec.Fields.Add(
                new FindField()
            );
            spec.Fields[4].Name = "CatalogName";
            spec.Fields[4].ItemType = FindItemType.Object;
            spec.Fields[4].FieldType = FindFieldType.Attribute;
            spec.Fields[4].AttrDefDeclTypeName = "IceNet.UnitOfMeasure.UnitDimension";
            spec.Fields[4].AttrDefName = "CatalogName";
            return spec;
        }

        private ICompiledQuery LoadQuery()
        {
            FindQuerySpecification spec = this.CreateSpecification();
            
            return this.m_repository.CompileQuery(spec);
        }
    }

    /// <summary>
    /// Row shape for synonyms. UnitId names the owning unit, and Load attaches each synonym to the
    /// unit whose Id matches it.
    /// </summary>
    public class FindAllSynonymsQueryResult
    {
        public string UnitId; // string
        public string Description; // string
        public string CatalogSymbol; // string
        public string CatalogName; // string
    }
}
