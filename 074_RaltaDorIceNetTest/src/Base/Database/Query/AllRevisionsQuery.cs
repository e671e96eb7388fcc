/*
 * Runs the AllRevisions find query over objects of type Test.CAD.AssemblyRevision and maps its
 * result table to AllRevisionsQueryResult rows holding Revision and Master strings.
 * CreateSpecification defines the query and CompileQuery compiles it through the repository. The
 * first Execute(int) call stores that compiled form in a static field, which later calls on every
 * instance reuse. For custom runs a caller takes CreateSpecification, gets parameters from
 * GetParameters and passes both to Execute(spec, params), which compiles anew each time. Both
 * Execute overloads read column 0 as Revision and column 1 as Master.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// Abfrage AllRevisions
    /// </summary>
    public class AllRevisionsQuery
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="pRepository">Datenbankrepository</param>
        public AllRevisionsQuery(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Führt die Abfrage aus.
        /// Erstes Ergebnisfeld: Revision
        /// Zweites Ergebnisfeld: Revisionsverknüpfung Stammdaten
        /// </summary>
        public AllRevisionsQueryResult[] Execute(int maxResults)
        {
            // Vorkompilierung (einmalig)
            if (s_pCompiledQuery == null)
                lock (s_pLock)
                    if (s_pCompiledQuery == null)
                    {
                        // Double-checked locking: the outer null test avoids the lock once the
                        // query is compiled, and the inner test under s_pLock stops a thread that
                        // waited for the lock from compiling a second time. Compiling into a local
                        // keeps the shared field null until the object is complete.
                        var pCompiledQuery = CompileQuery();
                        // The full fence stops the writes that build the compiled query from being
                        // reordered after its publication, so a thread passing the unlocked null
                        // test never sees a half-built object.
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pCompiledQuery;
                    }
            // Each call fills the parameter object from the compiled query. Apart from maxResults
            // every value is fixed here, with SkipAuthCheck false and ObjTypeId, FolderId and
            // UserName empty.
            FindQueryParameters pParams = (FindQueryParameters)s_pCompiledQuery.GetParameters();
            pParams.ObjTypeId = "";
            pParams.FolderId = "";
            pParams.MaxFolderLevel = 0;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            // The cast expects a DbTable; any other result type throws InvalidCastException.
            DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);
            // The array is sized to the row count, so an empty result gives an empty array, never
            // null.
            AllRevisionsQueryResult[] aResults = new AllRevisionsQueryResult[pTable.Rows.Count];
            for (int i = 0; i < pTable.Rows.Count; ++i)
            {
                AllRevisionsQueryResult aRow = new AllRevisionsQueryResult();
                // Column indexes follow the Fields order in CreateSpecification. A null cell
                // becomes an empty string, and a cell that is not a string throws
                // InvalidCastException.
                if (pTable[i][0] != null)
                    aRow.Revision = (string)pTable[i][0];
                else
                    aRow.Revision = "";
                if (pTable[i][1] != null)
                    aRow.Master = (string)pTable[i][1];
                else
                    aRow.Master = "";
                aResults[i] = aRow;
            }
            return aResults;
        }

        /// <summary>
        /// Führt die Abfrage aus.
        /// </summary>
        /// <param name="pQuerySpec">Abfragespezifikation</param>
        /// <param name="pParams">Rohe Parameterdaten zur Abfrageausführung</param>
        /// <returns>Ergebnismenge</returns>
        public AllRevisionsQueryResult[] Execute(FindQuerySpecification pQuerySpec, FindQueryParameters pParams)
        {
            // Bypasses the static cache and compiles the passed specification on every call, so a
            // modified specification takes effect. It must still deliver two string columns in
            // Revision, Master order for the mapping below.
            var pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
            DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(pCompiledQuery, pParams);
            AllRevisionsQueryResult[] aResults = new AllRevisionsQueryResult[pTable.Rows.Count];
            for (int i = 0; i < pTable.Rows.Count; ++i)
            {
                AllRevisionsQueryResult aRow = new AllRevisionsQueryResult();
                if (pTable[i][0] != null)
                    aRow.Revision = (string)pTable[i][0];
                else
                    aRow.Revision = "";
                if (pTable[i][1] != null)
                    aRow.Master = (string)pTable[i][1];
                else
                    aRow.Master = "";
                aResults[i] = aRow;
            }
            return aResults;
        }

        /// <summary>
        /// Holt ein Standard-ParameterObjekt passend zur Abfragespezifikation.
        /// </summary>
        /// <returns>Parameterdaten zur Abfrageausführung</returns>
        public FindQueryParameters GetParameters(FindQuerySpecification pQuerySpec, int maxResults)
        {
            // Takes the parameter object from the given specification rather than the cached
            // compiled query and applies the same values as Execute(int), ready for Execute(spec,
            // params).
            FindQueryParameters pParams = (FindQueryParameters)pQuerySpec.GetParameters();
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

        /// <summary>
        /// Erstellt eine Abfragespezifikation passend zur Abfrage.
        /// </summary>
        /// <returns>Abfragespezifikation</returns>
        public FindQuerySpecification CreateSpecification()
        {
            // Defines a global, unpaged, non-distinct, non-counting find over
            // Test.CAD.AssemblyRevision with IsExactType false, an empty qualification list and
            // CheckAuthorization off.
            FindQuerySpecification pQuerySpec = IceNetSdk.CreateFindQuerySpecification();
            pQuerySpec.Name = "AllRevisions";
            pQuerySpec.IsCount = false;
            pQuerySpec.IsPaged = false;
            pQuerySpec.IsDistinct = false;
            pQuerySpec.ObjTypeName = "Test.CAD.AssemblyRevision";
            pQuerySpec.IsExactType = false;
            pQuerySpec.Range = FindRange.Global;
            pQuerySpec.CheckAuthorization = false;
            pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec.CheckQualifications.AddRange(new string[]
            {
            });
            pQuerySpec.QualificationTarget = AuthorizedItemType.Object;
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[0].Name = "Revision";
            pQuerySpec.Fields[0].ItemType = FindItemType.Object;
            pQuerySpec.Fields[0].FieldType = FindFieldType.Attr;
            pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[0].AttrDefName = "";
            pQuerySpec.Fields[0].Qualifications = null;
            // Master is read after following Test.CAD.AssemblyRevisions in reverse direction from
            // each revision. It must stay the second field to match column 1.
            pQuerySpec.Fields.Add(new FindField());
            pQuerySpec.Fields[1].Name = "Master";
            pQuerySpec.Fields[1].AddSteps = new List<FindAddStep>();
            pQuerySpec.Fields[1].AddSteps.Add(new FindAddStep());
            pQuerySpec.Fields[1].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
            pQuerySpec.Fields[1].AddSteps[0].RelDirection = RelDirection.Reverse;
            pQuerySpec.Fields[1].ItemType = FindItemType.Object;
            pQuerySpec.Fields[1].FieldType = FindFieldType.Attr;
            pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[1].AttrDefName = "";
            pQuerySpec.Fields[1].Qualifications = null;
            return pQuerySpec;
        }

        /// <summary>
        /// Erstellt die vorkompilierte Form der Abfrage.
        /// </summary>
        /// <returns>Vorkompilierte Abfrage</returns>
        private ICompiledQuery CompileQuery()
        {
            FindQuerySpecification pQuerySpec = CreateSpecification();
            return m_pRepository.CompileQuery(pQuerySpec);
        }
        /// <summary>
        /// Static, so the compiled query is shared by every instance and compiled once per process,
        /// using the repository of whichever instance gets there first.
        /// </summary>
        private static ICompiledQuery s_pCompiledQuery = null;
        private static object s_pLock = new object();
        private IDatabaseRepository m_pRepository;
    }
    /// <summary>
    /// Ergebniszeile von AllRevisions
    /// </summary>
    public class AllRevisionsQueryResult
    {
        /// <summary>
        /// Revision
        /// </summary>
        public string Revision;
        /// <summary>
        /// Revisionsverknüpfung Stammdaten
        /// </summary>
        public string Master;
    }
}
