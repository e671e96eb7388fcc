/*
 * Runs the ComponentsAsObjects expand query, which starts at a given anchor object and follows the
 * relation Test.CAD.AssemblyStructure forward, and maps each result row to a
 * ComponentsAsObjectsQueryResult. Four columns describe the object reached by that step: its id,
 * its name, the object itself and its type name. A fifth column holds the object reached from it
 * over Test.CAD.AssemblyRevisions. Execute(string, int) compiles the specification once into a
 * static field shared by all instances and sets the anchor and row limit per call. Execute(spec,
 * params), with GetParameters, runs a caller's specification, compiled each time. String columns
 * default to empty strings and object columns to null.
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
    /// Abfrage ComponentsAsObjects
    /// </summary>
    public class ComponentsAsObjectsQuery
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="pRepository">Datenbankrepository</param>
        public ComponentsAsObjectsQuery(IDatabaseRepository pRepository)
        {
            // Repository used for compiling and running; the cached compiled query comes from
            // whichever instance compiles first.
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Führt die Abfrage aus.
        /// </summary>
        public ComponentsAsObjectsQueryResult[] Execute(string anchorObjectId, int maxResults)
        {
            // Vorkompilierung (einmalig)
            if (s_pCompiledQuery == null)
                lock (s_pLock)
                    if (s_pCompiledQuery == null)
                    {
                        // Double-checked locking: only the first caller compiles, and later
                        // callers, including ones that waited on s_pLock, find the field already
                        // set.
                        var pCompiledQuery = CompileQuery();
                        // A full fence so the compiled query is completely built before other
                        // threads can observe it through the unlocked check.
                        System.Threading.Thread.MemoryBarrier();
                        s_pCompiledQuery = pCompiledQuery;
                    }
            // Expand parameters carry an anchor instead of find filters. anchorObjectId is passed
            // unchanged, while SkipAuthCheck false, an empty UserName and zero MinAuthLevel and
            // PagingOffset are fixed.
            ExpandQueryParameters pParams = (ExpandQueryParameters)s_pCompiledQuery.GetParameters();
            pParams.AnchorObjectId = anchorObjectId;
            pParams.SkipAuthCheck = false;
            pParams.UserName = "";
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = maxResults;
            // Cast to DbTable; the five columns below are read by position in the Fields order of
            // CreateSpecification.
            DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);
            ComponentsAsObjectsQueryResult[] aResults = new ComponentsAsObjectsQueryResult[pTable.Rows.Count];
            for (int i = 0; i < pTable.Rows.Count; ++i)
            {
                ComponentsAsObjectsQueryResult aRow = new ComponentsAsObjectsQueryResult();
                // Columns 0, 1 and 3 are strings and fall back to an empty string when null.
                // Columns 2 and 4 are IObject values and stay null when the cell is null. A cell
                // of another type throws InvalidCastException.
                if (pTable[i][0] != null)
                    aRow.ComponentMasterId = (string)pTable[i][0];
                else
                    aRow.ComponentMasterId = "";
                if (pTable[i][1] != null)
                    aRow.ComponentMasterName = (string)pTable[i][1];
                else
                    aRow.ComponentMasterName = "";
                if (pTable[i][2] != null)
                    aRow.ComponentMaster = (IObject)pTable[i][2];
                else
                    aRow.ComponentMaster = null;
                if (pTable[i][3] != null)
                    aRow.ComponentMasterType = (string)pTable[i][3];
                else
                    aRow.ComponentMasterType = "";
                // Column 4 is the object reached through the add step of Fields[4]. A null cell
                // there gives ComponentRevision null while the other four fields are still filled.
                if (pTable[i][4] != null)
                    aRow.ComponentRevision = (IObject)pTable[i][4];
                else
                    aRow.ComponentRevision = null;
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
        public ComponentsAsObjectsQueryResult[] Execute(ExpandQuerySpecification pQuerySpec, ExpandQueryParameters pParams)
        {
            // Compiles the given expand specification on every call without touching the static
            // cache, then applies the same five-column mapping, so the specification must keep the
            // field order and value types.
            var pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
            DbTable pTable = (DbTable) m_pRepository.ExecuteQuery(pCompiledQuery, pParams);
            ComponentsAsObjectsQueryResult[] aResults = new ComponentsAsObjectsQueryResult[pTable.Rows.Count];
            for (int i = 0; i < pTable.Rows.Count; ++i)
            {
                ComponentsAsObjectsQueryResult aRow = new ComponentsAsObjectsQueryResult();
                if (pTable[i][0] != null)
                    aRow.ComponentMasterId = (string)pTable[i][0];
                else
                    aRow.ComponentMasterId = "";
                if (pTable[i][1] != null)
                    aRow.ComponentMasterName = (string)pTable[i][1];
                else
                    aRow.ComponentMasterName = "";
                if (pTable[i][2] != null)
                    aRow.ComponentMaster = (IObject)pTable[i][2];
                else
                    aRow.ComponentMaster = null;
                if (pTable[i][3] != null)
                    aRow.ComponentMasterType = (string)pTable[i][3];
                else
                    aRow.ComponentMasterType = "";
                if (pTable[i][4] != null)
                    aRow.ComponentRevision = (IObject)pTable[i][4];
                else
                    aRow.ComponentRevision = null;
                aResults[i] = aRow;
            }
            return aResults;
        }

        /// <summary>
        /// Holt ein Standard-ParameterObjekt passend zur Abfragespezifikation.
        /// </summary>
        /// <returns>Parameterdaten zur Abfrageausführung</returns>
        public ExpandQueryParameters GetParameters(ExpandQuerySpecification pQuerySpec, string anchorObjectId, int maxResults)
        {
            // Reads the parameter object from the supplied specification and applies the values
            // Execute(string, int) uses, so an unchanged specification run through Execute(spec,
            // params) behaves like the cached path.
            ExpandQueryParameters pParams = (ExpandQueryParameters)pQuerySpec.GetParameters();
            pParams.AnchorObjectId = anchorObjectId;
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
        public ExpandQuerySpecification CreateSpecification()
        {
            ExpandQuerySpecification pQuerySpec = IceNetSdk.CreateExpandQuerySpecification();
            pQuerySpec.Name = "ComponentsAsObjects";
            pQuerySpec.IsCount = false;
            pQuerySpec.IsPaged = false;
            pQuerySpec.IsDistinct = false;
            // The anchor is not fixed here: AnchorType is Any, and the id arrives through
            // ExpandQueryParameters.AnchorObjectId.
            pQuerySpec.AnchorType = ExpandAnchorType.Any;
            pQuerySpec.CheckAuthorization = false;
            pQuerySpec.AuthorizationTarget = AuthorizedItemType.Object;
            pQuerySpec.CheckQualifications.AddRange(new string[]
            {
            });
            pQuerySpec.QualificationTarget = AuthorizedItemType.Object;
            // The single expand step follows Test.CAD.AssemblyStructure forward from the anchor,
            // with IsObjTypeRelevant false, an empty ObjTypeName and SortByPosition false.
            pQuerySpec.Steps.Add(new ExpandStep());
            pQuerySpec.Steps[0].RelTypeName = "Test.CAD.AssemblyStructure";
            pQuerySpec.Steps[0].RelDirection = RelDirection.Forward;
            pQuerySpec.Steps[0].IsObjTypeRelevant = false;
            pQuerySpec.Steps[0].ObjTypeName = "";
            pQuerySpec.Steps[0].SortByPosition = false;
            pQuerySpec.Fields.Add(new ExpandField());
            // Fields 0 to 3 all point at step 0 through StepRefIndex, so they describe the same
            // reached object four ways: its id, its name, the object itself and its type name.
            pQuerySpec.Fields[0].Name = "ComponentMasterId";
            pQuerySpec.Fields[0].StepRefIndex = 0;
            pQuerySpec.Fields[0].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[0].FieldType = ExpandFieldType.Id;
            pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[0].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[1].Name = "ComponentMasterName";
            pQuerySpec.Fields[1].StepRefIndex = 0;
            pQuerySpec.Fields[1].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[1].FieldType = ExpandFieldType.Name;
            pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[1].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[2].Name = "ComponentMaster";
            pQuerySpec.Fields[2].StepRefIndex = 0;
            pQuerySpec.Fields[2].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[2].FieldType = ExpandFieldType.Object;
            pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[2].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[3].Name = "ComponentMasterType";
            pQuerySpec.Fields[3].StepRefIndex = 0;
            pQuerySpec.Fields[3].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[3].FieldType = ExpandFieldType.TypeName;
            pQuerySpec.Fields[3].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[3].AttrDefName = "";
            pQuerySpec.Fields.Add(new ExpandField());
            pQuerySpec.Fields[4].Name = "ComponentRevision";
            // Field 4 also starts from step 0 but adds a forward step over
            // Test.CAD.AssemblyRevisions, so its value comes from the object reached from the
            // component rather than from the component itself.
            pQuerySpec.Fields[4].AddSteps = new List<ExpandAddStep>();
            pQuerySpec.Fields[4].AddSteps.Add(new ExpandAddStep());
            pQuerySpec.Fields[4].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
            pQuerySpec.Fields[4].AddSteps[0].RelDirection = RelDirection.Forward;
            pQuerySpec.Fields[4].StepRefIndex = 0;
            pQuerySpec.Fields[4].ItemType = ExpandItemType.Object;
            pQuerySpec.Fields[4].FieldType = ExpandFieldType.Object;
            pQuerySpec.Fields[4].AttrDefDeclTypeName = "";
            pQuerySpec.Fields[4].AttrDefName = "";
            return pQuerySpec;
        }

        /// <summary>
        /// Erstellt die vorkompilierte Form der Abfrage.
        /// </summary>
        /// <returns>Vorkompilierte Abfrage</returns>
        private ICompiledQuery CompileQuery()
        {
            ExpandQuerySpecification pQuerySpec = CreateSpecification();
            return m_pRepository.CompileQuery(pQuerySpec);
        }
        /// <summary>
        /// Static, shared by all instances and set once. Changes to CreateSpecification after the
        /// first compilation in a process have no effect on the cached path.
        /// </summary>
        private static ICompiledQuery s_pCompiledQuery = null;
        /// <summary>
        /// Serializes only the first compilation.
        /// </summary>
        private static object s_pLock = new object();
        private IDatabaseRepository m_pRepository;
    }
    /// <summary>
    /// Ergebniszeile von ComponentsAsObjects
    /// </summary>
    public class ComponentsAsObjectsQueryResult
    {
        /// <summary>
        /// Stammdatenverknüpfung Stammdaten-Id
        /// </summary>
        public string ComponentMasterId;
        /// <summary>
        /// Stammdatenverknüpfung Stammdaten-Bezeichnung
        /// </summary>
        public string ComponentMasterName;
        /// <summary>
        /// Stammdatenverknüpfung Stammdatenobjekt
        /// </summary>
        public IObject ComponentMaster;
        /// <summary>
        /// Stammdatenverknüpfung Objektart
        /// </summary>
        public string ComponentMasterType;
        /// <summary>
        /// Revision
        /// </summary>
        public IObject ComponentRevision;
    }
}
