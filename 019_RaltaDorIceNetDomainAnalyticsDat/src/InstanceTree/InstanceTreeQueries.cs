/*
 * Defines a tree specification and its two query kinds. InstanceTreeSpecification holds named root
 * queries, which are find queries scoped to a folder, and named child queries, which are expand
 * queries anchored on a parent object. Each query compiles its spec on the first Execute under a
 * lock and reuses the compiled query afterwards. Result rows become InstanceTreeNodeData by
 * pairing the spec's field names with column positions. The shared base class maps id, caption and
 * type columns and formats captions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    public class InstanceTreeSpecification
    {
        #region fields
        string m_Name; // This name is only used for identification
        string m_Package;
        
        Dictionary<string, InstanceTreeRootNodeQuery> m_dctRootNodeQuerySpecs;
        /// <summary>
        /// Pairs of relation name and direction, filled from the TreeDeleteRelations section of the
        /// spec file.
        /// </summary>
        List<Sdk.Utils.Pair<string, RelDirection>> m_lstTreeDeleteRelations;
        
        Dictionary<string, InstanceTreeChildNodeQuery> m_dctChildNodeQuerySpecs;
        #endregion
        public InstanceTreeSpecification(string name, string package)
        {
            this.m_Name = name;
            this.m_Package = package;
        }

        /// <summary>
        /// Created on first access, so callers never see a null dictionary.
        /// </summary>
        public Dictionary<string, InstanceTreeRootNodeQuery> RootNodeQuerySpecs
        {
            get
            {
                if (m_dctRootNodeQuerySpecs == null)
                    m_dctRootNodeQuerySpecs = new Dictionary<string, InstanceTreeRootNodeQuery>();
                return m_dctRootNodeQuerySpecs;
            }
        }

        public List<Sdk.Utils.Pair<string, RelDirection>> TreeDeleteRelations
        {
            get
            {
                if (m_lstTreeDeleteRelations == null)
                    m_lstTreeDeleteRelations = new List<Sdk.Utils.Pair<string, RelDirection>>();
                return m_lstTreeDeleteRelations;
            }
        }

        /// <summary>
        /// Returns null when the name already exists, leaving the earlier query registered.
        /// </summary>
        public InstanceTreeRootNodeQuery AddRootNodeQuerySpec(string name, XmlElement xeQuery)
        {
            InstanceTreeRootNodeQuery result = null;
            if (!RootNodeQuerySpecs.ContainsKey(name))
            {
                result = new InstanceTreeRootNodeQuery(xeQuery);
                RootNodeQuerySpecs.Add(name, result);
            }

            return result;
        }

        public Dictionary<string, InstanceTreeChildNodeQuery> ChildNodeQuerySpecs
        {
            get
            {
                if (m_dctChildNodeQuerySpecs == null)
                    m_dctChildNodeQuerySpecs = new Dictionary<string, InstanceTreeChildNodeQuery>();

                return m_dctChildNodeQuerySpecs;
            }
        }

        public InstanceTreeChildNodeQuery AddChildNodeQuerySpec(string name, XmlElement xeQuery)
        {
            InstanceTreeChildNodeQuery result = null;
            if (!ChildNodeQuerySpecs.ContainsKey(name))
            {
                result = new InstanceTreeChildNodeQuery(xeQuery);
                ChildNodeQuerySpecs.Add(name, result);
            }

            return result;
        }

        /// <summary>
        /// Example: a query with parent types [Machine] and another with [*] both match "Machine",
        /// only the second matches "Tool", and "" matches both.
        /// </summary>
        public string[] GetChildQueriesByTypeName(string typename)
        {
            var lstNames = new List<string>();
            if (string.IsNullOrEmpty(typename))
            {
                lstNames.AddRange(ChildNodeQuerySpecs.Keys);
            }
            else
            {
                foreach (string key in ChildNodeQuerySpecs.Keys)
                {
                    InstanceTreeChildNodeQuery query = ChildNodeQuerySpecs[key];
                    // "*" is a wildcard for any parent type.
                    if (query.Parenttypes.Contains("*") || query.Parenttypes.Contains(typename))
                    {
                        if (!lstNames.Contains(key))
                        {
                            lstNames.Add(key);
                        }
                    }
                }
            }

            return lstNames.ToArray();
        }
    }

    /// <summary>
    /// Expand query that lists the objects related to an anchor object and records a relation id
    /// for each.
    /// </summary>
    public class InstanceTreeChildNodeQuery : InstanceTreeNodeQuery
    {
        private ExpandQuerySpecification m_ChildNodeQuerySpec;
        private ICompiledQuery m_ChildNodeQuery;
        private List<string> m_lstParenttypes;
        private Object m_pSyncObject = new object();

        public InstanceTreeChildNodeQuery(XmlElement xeQuery)
        {
            m_ChildNodeQuerySpec = QuerySpecXmlReader.ReadExpandSpec(xeQuery);
        }

        public List<string> Parenttypes
        {
            get
            {
                if (m_lstParenttypes == null)
                {
                    m_lstParenttypes = new List<string>();
                }
                return m_lstParenttypes;
            }
        }

        /// <summary>
        /// Runs the compiled expand query with anchorId as the anchor object and converts each
        /// returned row into a node.
        /// </summary>
        public InstanceTreeNodeData[] Execute(IDatabaseRepository pRepository, string anchorId)
        {
            // compile the query if it does not exist yet
            if (m_ChildNodeQuery == null)
            {
                lock (m_pSyncObject)
                {
                    // Checked again inside the lock so that only one thread compiles; the barrier
                    // makes sure the compiled object is fully written before other threads can see
                    // the field as non-null.
                    if (m_ChildNodeQuery == null)
                    {
                        ICompiledQuery query = pRepository.CompileQuery(m_ChildNodeQuerySpec);
                        Thread.MemoryBarrier();
                        m_ChildNodeQuery = query;
                    }
                }
            }

            // execute it
            var pParams = (ExpandQueryParameters)m_ChildNodeQuery.GetParameters();

            // The anchor is the parent object's id passed from GetChildNodes.
            pParams.AnchorObjectId = anchorId;

            DbTable pResult = (DbTable)pRepository.ExecuteQuery(m_ChildNodeQuery, pParams);

            // convert the result table into an array of nodes
            var res = new InstanceTreeNodeData[pResult.Rows.Count];

            for (int i = 0; i < pResult.Rows.Count; ++i)
            {
                var node = new InstanceTreeNodeData();
                // Column j is taken as the value of the spec's field j, so the result column order
                // must match the field order, and duplicate field names make Dictionary.Add throw.
                for (int j = 0; j < m_ChildNodeQuerySpec.Fields.Count; ++j)
                {
                    node.Fields.Add(m_ChildNodeQuerySpec.Fields[j].Name, (string)pResult[i][j]);
                }

                node.Id = node.Fields.ContainsKey(IdField) ? node.Fields[IdField] : "";
                node.Caption = node.Fields.ContainsKey(CaptionField) ? node.Fields[CaptionField] : "";
                node.Type = node.Fields.ContainsKey(TypeField) ? node.Fields[TypeField] : "";
                // An empty RelIdField or a missing column gives "".
                node.RelId = (!string.IsNullOrEmpty(RelIdField) && node.Fields.ContainsKey(RelIdField)) ? node.Fields[RelIdField] : "";
                node.ParentQuery = this;

                res[i] = node;
            }

            return res;
        }
    }

    /// <summary>
    /// Find query that lists the top-level nodes of a folder; the nodes it builds get no RelId.
    /// </summary>
    public class InstanceTreeRootNodeQuery : InstanceTreeNodeQuery
    {
        FindQuerySpecification m_RootNodeQuerySpec;
        ICompiledQuery m_RootNodeQuery;
        Object m_pSyncObject = new Object();

        public InstanceTreeRootNodeQuery(XmlElement xeQuery)
        {
            m_RootNodeQuerySpec = QuerySpecXmlReader.ReadFindSpec(xeQuery);
        }

        /// <summary>
        /// Uses the same lazy, locked compilation as the child query, then searches within
        /// folderId.
        /// </summary>
        public InstanceTreeNodeData[] Execute(IDatabaseRepository pRepository, string folderId)
        {
            // compile the query if it does not exist yet
            if (m_RootNodeQuery == null)
            {
                lock (m_pSyncObject)
                {
                    if (m_RootNodeQuery == null)
                    {
                        ICompiledQuery query = pRepository.CompileQuery(m_RootNodeQuerySpec);
                        Thread.MemoryBarrier();
                        m_RootNodeQuery = query;
                    }
                }
            }

            // execute it
            var pParams = (FindQueryParameters)m_RootNodeQuery.GetParameters();

            // Only the folder id varies between calls; the other parameters are set to the same
            // fixed values on every call.
            pParams.FolderId = folderId;
            pParams.MinAuthLevel = 0;
            pParams.PagingOffset = 0;
            pParams.MaxResults = -1;

            DbTable pResult = (DbTable)pRepository.ExecuteQuery(m_RootNodeQuery, pParams);
            
            // convert the result table into an array of nodes
            var res = new InstanceTreeNodeData[pResult.Rows.Count];

            for (int i = 0; i < pResult.Rows.Count; ++i)
            {
                var node = new InstanceTreeNodeData();
                for (int j = 0; j < m_RootNodeQuerySpec.Fields.Count; ++j)
                {
                    node.Fields.Add(m_RootNodeQuerySpec.Fields[j].Name, (string)pResult[i][j]);
                }

                node.Id = node.Fields.ContainsKey(IdField) ? node.Fields[IdField] : "";
                node.Caption = node.Fields.ContainsKey(CaptionField) ? node.Fields[CaptionField] : "";
                node.Type = node.Fields.ContainsKey(TypeField) ? node.Fields[TypeField] : "";
                // Linking the node back to this query lets GetCaption use this query's template.
                node.ParentQuery = this;

                res[i] = node;
            }

            return res;
        }
    }

    /// <summary>
    /// Shared column mapping and caption formatting for root and child queries.
    /// </summary>
    public abstract class InstanceTreeNodeQuery
    {
        public string IdField;
        public string CaptionField;
        public string TypeField;
        public string RelIdField;
        public string CaptionFormat;
        public List<string> FormatFields = new List<string>();

        /// <summary>
        /// Uses the template when one is set, and otherwise the node's Caption field value.
        /// </summary>
        public string GetCaption(InstanceTreeNodeData pRecord)
        {
            if (!string.IsNullOrEmpty(CaptionFormat))
            {
                var lstValues = new string[FormatFields.Count];
                int i;
                for(i = 0; i < FormatFields.Count; i++)
                {
                    // A format field missing from the row becomes "", so with fields [Name, Code]
                    // and no Code column, "{0} ({1})" yields "Pump ()".
                    lstValues[i] = pRecord.Fields.ContainsKey(FormatFields[i]) ? pRecord.Fields[FormatFields[i]] : "";
                }
                // A placeholder number at or above the count of format fields makes string.Format
                // throw a FormatException.
                return string.Format(CaptionFormat, lstValues);
            }

            return pRecord.Caption;
        }
    }
}
