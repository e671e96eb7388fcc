using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.Tree
{
    /// <summary>
    /// A mouse event on a node of a tree list (Node is null on empty space); X and Y in tree coordinates.
    /// </summary>
    public class TreeNodeEventArgs : EventArgs
    {
        public TreeNodeEventArgs(TreeListNode node, MouseButtons button, int x, int y)
        {
            Node = node;
            Button = button;
            X = x;
            Y = y;
        }

        public TreeListNode Node { get; private set; }
        public MouseButtons Button { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
    }

    /// <summary>
    /// Dragged data over or dropped on a node (Node is null on empty space); the handler sets Effect.
    /// </summary>
    public class TreeNodeDragEventArgs : EventArgs
    {
        public TreeNodeDragEventArgs(TreeListNode node, DragEventArgs e)
        {
            Node = node;
            Data = e.Data;
            KeyState = e.KeyState;
            Effect = e.Effect;
        }

        public TreeListNode Node { get; private set; }
        public IDataObject Data { get; private set; }
        public int KeyState { get; private set; }
        public DragDropEffects Effect { get; set; }
    }

    /// <summary>
    /// The mouse moved far enough with a button down on a node: the handler may start dragging it.
    /// </summary>
    public class DragTreeNodeDetectedEventArgs : EventArgs
    {
        public DragTreeNodeDetectedEventArgs(TreeListNode dragNode, bool multipleSelection)
        {
            DragNode = dragNode;
            MultipleSelection = multipleSelection;
        }

        public TreeListNode DragNode { get; private set; }
        public bool MultipleSelection { get; private set; }
    }
}
