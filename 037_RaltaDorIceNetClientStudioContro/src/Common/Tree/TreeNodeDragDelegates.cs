/*
 * Delegates for tree node drag, drag detection and node events, plus a node visitor callback.
 */
#region Usings

using DevExpress.XtraTreeList.Nodes;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.Tree
{
    public delegate void TreeNodeDragEventHandler(object sender, TreeNodeDragEventArgs e);
    public delegate void DragTreeNodeDetectedEventHandler(object sender, DragTreeNodeDetectedEventArgs e);
    public delegate void TreeNodeEventHandler(object sender, TreeNodeEventArgs e);
    /// <summary>
    /// The visitor receives a DevExpress TreeListNode together with a caller-supplied data object.
    /// </summary>
    public delegate void VisitTreeNode(TreeListNode pNode, object pData);
}
