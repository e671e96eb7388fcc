using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.Tree
{
    /// <summary>
    /// Turns the mouse and drag events of a tree list into node events: which node was clicked,
    /// double-clicked, dragged over or dropped on, and separate events for the empty space.
    /// </summary>
    public class CTreeEventManager
    {
        private readonly TreeList m_pTree;
        private Point m_mouseDownLocation;
        private TreeListNode m_pMouseDownNode;

        public CTreeEventManager(TreeList pTree)
        {
            m_pTree = pTree;
            m_pTree.MouseDown += Tree_MouseDown;
            m_pTree.MouseUp += Tree_MouseUp;
            m_pTree.MouseMove += Tree_MouseMove;
            m_pTree.DoubleClick += Tree_DoubleClick;
            m_pTree.DragOver += Tree_DragOver;
            m_pTree.DragDrop += Tree_DragDrop;
        }

        public event TreeNodeEventHandler NodeMouseDown;
        public event TreeNodeEventHandler NodeMouseUp;
        public event TreeNodeEventHandler NodeMouseUpEmptySpace;
        public event TreeNodeEventHandler DoubleClick;
        public event TreeNodeDragEventHandler DragOver;
        public event TreeNodeDragEventHandler DragOverEmptySpace;
        public event TreeNodeDragEventHandler DragDrop;
        public event TreeNodeDragEventHandler DragDropEmptySpace;
        public event DragTreeNodeDetectedEventHandler DragTreeNodeDetected;

        private TreeListNode NodeAt(Point ptTree)
        {
            return m_pTree.CalcHitInfo(ptTree).Node;
        }

        private void Tree_MouseDown(object sender, MouseEventArgs e)
        {
            // Kept to tell a drag from a click in Tree_MouseMove.
            m_mouseDownLocation = e.Location;
            m_pMouseDownNode = NodeAt(e.Location);
            if (m_pMouseDownNode != null)
            {
                // A right click selects the node under the mouse, as the context menus act on the focused node.
                if (e.Button == MouseButtons.Right)
                    m_pTree.FocusedNode = m_pMouseDownNode;
                NodeMouseDown?.Invoke(m_pTree, new TreeNodeEventArgs(m_pMouseDownNode, e.Button, e.X, e.Y));
            }
        }

        private void Tree_MouseUp(object sender, MouseEventArgs e)
        {
            TreeListNode node = NodeAt(e.Location);
            // Cleared so a later move with the button up cannot start a drag from this press.
            m_pMouseDownNode = null;
            if (node != null)
                NodeMouseUp?.Invoke(m_pTree, new TreeNodeEventArgs(node, e.Button, e.X, e.Y));
            else
                NodeMouseUpEmptySpace?.Invoke(m_pTree, new TreeNodeEventArgs(null, e.Button, e.X, e.Y));
        }

        private void Tree_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button press that began on a node can start a drag.
            if (m_pMouseDownNode == null || e.Button != MouseButtons.Left)
                return;
            Size drag = SystemInformation.DragSize;
            // The drag starts once the mouse leaves the system drag rectangle on either axis; with
            // a 4 by 4 size, a move of 3 pixels both ways is still a click.
            if (Math.Abs(e.X - m_mouseDownLocation.X) < drag.Width && Math.Abs(e.Y - m_mouseDownLocation.Y) < drag.Height)
                return;
            TreeListNode node = m_pMouseDownNode;
            // Cleared before raising, so one press reports at most one drag.
            m_pMouseDownNode = null;
            // The flag is true when several nodes are selected, so the handler may drag the whole
            // selection.
            DragTreeNodeDetected?.Invoke(m_pTree, new DragTreeNodeDetectedEventArgs(node, m_pTree.Selection.Count > 1));
        }

        private void Tree_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no position, so the cursor's current position is used.
            Point pt = m_pTree.PointToClient(Control.MousePosition);
            TreeListNode node = NodeAt(pt);
            if (node != null)
                DoubleClick?.Invoke(m_pTree, new TreeNodeEventArgs(node, MouseButtons.Left, pt.X, pt.Y));
        }

        private void Tree_DragOver(object sender, DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates; the hit test needs tree client coordinates.
            TreeListNode node = NodeAt(m_pTree.PointToClient(new Point(e.X, e.Y)));
            TreeNodeDragEventArgs args = new TreeNodeDragEventArgs(node, e);
            if (node != null)
                DragOver?.Invoke(m_pTree, args);
            else
                DragOverEmptySpace?.Invoke(m_pTree, args);
            // The handler's choice of effect is passed back, which sets the drag cursor and
            // whether a drop is allowed.
            e.Effect = args.Effect;
        }

        private void Tree_DragDrop(object sender, DragEventArgs e)
        {
            TreeListNode node = NodeAt(m_pTree.PointToClient(new Point(e.X, e.Y)));
            TreeNodeDragEventArgs args = new TreeNodeDragEventArgs(node, e);
            if (node != null)
                DragDrop?.Invoke(m_pTree, args);
            else
                DragDropEmptySpace?.Invoke(m_pTree, args);
            // The effect chosen by the handler becomes the result of the drop.
            e.Effect = args.Effect;
        }
    }

    /// <summary>
    /// Calls a visitor for every node of a tree list, depth first.
    /// </summary>
    public static class CTreeNodeVisitor
    {
        public static void VisitTreeNodes(TreeList pTree, VisitTreeNode dVisit, object pData)
        {
            VisitTreeNodes(pTree.Nodes, dVisit, pData);
        }

        public static void VisitTreeNodes(TreeListNodes pNodes, VisitTreeNode dVisit, object pData)
        {
            // A copy, so the visitor may remove nodes.
            TreeListNode[] aNodes = new TreeListNode[pNodes.Count];
            // Each level is copied when reached, so children are read only after the visitor has
            // seen their parent.
            pNodes.CopyTo(aNodes, 0);
            foreach (TreeListNode pNode in aNodes)
            {
                // A parent is visited before its children.
                dVisit(pNode, pData);
                VisitTreeNodes(pNode.Nodes, dVisit, pData);
            }
        }
    }
}
