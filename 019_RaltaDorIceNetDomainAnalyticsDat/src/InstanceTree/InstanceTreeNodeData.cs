/*
 * Holds the data exchanged for instance tree nodes. InstanceTreeNodeData is one query result row
 * plus the values read out of it, and InstanceTreeNodeInfo is the lighter description that
 * GetNodes receives to look nodes up again.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.InstanceTree
{
    /// <summary>
    /// Result structure for AJAX-Query
    /// </summary>
    public enum InstanceTreeNodeState
    {
        OK = 0,
        Error = 1,
        NotFound = 2
    }

    public class InstanceTreeNodeData
    {
        /// <summary>
        /// Set by the query that produced the row; it stays null for placeholders built elsewhere.
        /// </summary>
        public InstanceTreeNodeQuery ParentQuery;

        private Dictionary<string, string> m_dctFields = new Dictionary<string, string>();

        /// <summary>
        /// Column name to string value for every field of the producing query.
        /// </summary>
        public Dictionary<string, string> Fields
        {
            get { return m_dctFields; }
        }

        public string Id;
        public string Caption;
        public string Type;
        public string RelId;

        public InstanceTreeNodeState State;

        public InstanceTreeNodeData()
        {
            // New nodes start as OK; only the generator's placeholder path sets NotFound.
            State = InstanceTreeNodeState.OK;
        }

        /// <summary>
        /// Rows from a query use that query's caption template, and otherwise the raw Caption is
        /// returned.
        /// </summary>
        public string GetCaption()
        {
            return (ParentQuery == null) ? Caption : ParentQuery.GetCaption(this);
        }
    }

    /// <summary>
    /// GetNodes reads only Id and ParentId from this struct.
    /// </summary>
    public struct InstanceTreeNodeInfo
    {
        public string Id;
        public string ParentId;
        public string TypeName;
        public string RelId;
        public string Path;
    }

}
