// Stand-in for DevExpress XtraTreeList's event arguments and handler delegates (assembly DevExpress.Stub),
// written from the Studio client's handlers.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }

    public class GetSelectImageEventArgs : NodeEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; }
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        /// <summary>The new value; a handler may set another one (e.g. the old one back) for the cell.</summary>
        public object Value { get; set; }
    }

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column) : base(node) { Column = column; }
        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class CompareNodeValuesEventArgs : EventArgs
    {
        public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2) { Node1 = node1; Node2 = node2; }
        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        /// <summary>
        /// Always Ascending in this stub; DevExpress gives the sort order of the column being
        /// sorted.
        /// </summary>
        public SortOrder SortOrder { get; } = SortOrder.Ascending;
        public int Result { get; set; }
    }

    /// <summary>
    /// Carries nothing here; DevExpress passes the graphics, bounds, node and column to draw.
    /// </summary>
    public class CustomDrawNodeCellEventArgs : EventArgs { }
    public class CustomDrawNodeImagesEventArgs : EventArgs { }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
}
