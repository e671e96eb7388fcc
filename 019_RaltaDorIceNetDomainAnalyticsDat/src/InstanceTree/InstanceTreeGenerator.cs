/*
 * Builds tree node data for one InstanceTreeSpecification by running its compiled queries against
 * a repository. GetRootNodes runs every root query for a folder. GetChildNodes runs the child
 * queries that apply to a parent's type, with the parent id as anchor. GetNodes re-resolves a list
 * of known nodes by running child queries for their parents and root queries for the folder. It
 * returns one entry per input node and uses a NotFound placeholder where nothing matched.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    public class InstanceTreeGenerator
    {
        /// <summary>
        /// With no specification set, the root and child methods return empty arrays and GetNodes
        /// returns only placeholders.
        /// </summary>
        private InstanceTreeSpecification m_pSpec;

        #region properties
        public InstanceTreeSpecification Specification
        {
            get { return m_pSpec; }
            set { m_pSpec = value; }
        }
        #endregion

        /// <summary>
        /// Concatenates the rows of all root queries; the same object may appear twice if two
        /// queries return it.
        /// </summary>
        public InstanceTreeNodeData[] GetRootNodes(IDatabaseRepository pRepository, string folderId)
        {
            var res = new List<InstanceTreeNodeData>();

            if (m_pSpec != null)
            {
                foreach (var pRootNodeQuery in m_pSpec.RootNodeQuerySpecs.Values)
                {
                    res.AddRange(pRootNodeQuery.Execute(pRepository, folderId));
                }
            }
            return res.ToArray();
        }

        public InstanceTreeNodeData[] GetChildNodes(IDatabaseRepository pRepository, string parentType, string parentId)
        {
            var res = new List<InstanceTreeNodeData>();

            if (m_pSpec != null)
            {
                // An empty parentType selects every child query, while "*" in a query's parent
                // types matches any type.
                string[] queries = m_pSpec.GetChildQueriesByTypeName(parentType);
                foreach (string queryName in queries)
                {
                    // The name comes from the dictionary's own keys, so the indexer lookup cannot
                    // miss.
                    InstanceTreeNodeData[] data = m_pSpec.ChildNodeQuerySpecs[queryName].Execute(pRepository, parentId);
                    if (data.Length > 0)
                    {
                        res.AddRange(data);
                    }
                }
            }
            return res.ToArray();
        }

        /// <summary>
        /// The result array is aligned with the input list: res[i] describes nodes[i], and repeated
        /// ids share the same data object.
        /// </summary>
        public InstanceTreeNodeData[] GetNodes(IDatabaseRepository pRepository, List<InstanceTreeNodeInfo> nodes, string folderId)
        {
            var res = new InstanceTreeNodeData[nodes.Count];

            var objectids = new string[nodes.Count];

            var lstIds = new List<string>();
            var lstParentIds = new List<string>();

            var dctDataFound = new Dictionary<string, InstanceTreeNodeData>();

            // Collects the distinct ids and distinct non-empty parent ids; for nodes A(parent P),
            // B(no parent), A this gives ids [A, B] and parents [P].
            for (int i = 0; i < nodes.Count; i++)
            {
                InstanceTreeNodeInfo node = nodes[i];
                objectids[i] = node.Id;

                if (!lstIds.Contains(node.Id))
                {
                    lstIds.Add(node.Id);
                }

                if (!string.IsNullOrEmpty(node.ParentId) && !lstParentIds.Contains(node.ParentId))
                {
                    lstParentIds.Add(node.ParentId);
                }
            }

            if (m_pSpec != null)
            {
                foreach (string parentId in lstParentIds)
                {
                    // Passing "" runs every child query for each parent, since the parent's type
                    // is not carried in the distinct list.
                    foreach (var childNode in GetChildNodes(pRepository, "", parentId))
                    {
                        if (lstIds.Contains(childNode.Id) && !dctDataFound.ContainsKey(childNode.Id))
                        {
                            dctDataFound.Add(childNode.Id, childNode);
                        }
                    }
                }

                // Root matches are added after child matches, so when both find an id the child
                // result is kept.
                var rootNodes = GetRootNodes(pRepository, folderId);
                foreach (var rootNode in rootNodes)
                {
                    if (lstIds.Contains(rootNode.Id) && !dctDataFound.ContainsKey(rootNode.Id))
                    {
                        dctDataFound.Add(rootNode.Id, rootNode);
                    }
                }
            }

            // Fills each slot by its original id, so the order of the input list is preserved.
            for (int i = 0; i < nodes.Count; i++)
            {
                if (dctDataFound.ContainsKey(objectids[i]))
                {
                    res[i] = dctDataFound[objectids[i]];
                }
                else
                {
                    // Placeholder for an id no query returned, marked NotFound with empty
                    // identifiers and a fixed caption.
                    res[i] = new InstanceTreeNodeData();
                    res[i].Id = "";
                    res[i].Caption = "No Object in database";
                    res[i].State = InstanceTreeNodeState.NotFound;
                    res[i].Type = "";
                    res[i].RelId = "";
                }
            }

            return res;
        }
    }
}
