// Stand-in for DevExpress XtraTreeList's TreeListNode, TreeListNodes and TreeListMultiSelection
// (assembly DevExpress.Stub), written from the Studio client's calls. Each node owns the TreeView node that
// shows it; the collections keep both in step and enumerate the tree list's nodes.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private static int s_iNextId;
        private readonly TreeList m_pTree;
        private object[] m_aValues;
        private bool m_bHasChildren;
        private bool m_bVisible = true;
        internal readonly TreeNode ViewNode = new TreeNode();

        internal TreeListNode(TreeList tree, object[] values)
        {
            m_pTree = tree;
            m_aValues = values ?? new object[0];
            ViewNode.Tag = this;
            Nodes = new TreeListNodes(tree, this);
        }

        public int Id { get; } = s_iNextId++;
        public object Tag { get; set; }
        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNode RootNode => ParentNode == null ? this : ParentNode.RootNode;
        public TreeListNode FirstNode => Nodes.FirstNode;
        public TreeList TreeList => m_pTree;

        public int ImageIndex { get => ViewNode.ImageIndex; set => ViewNode.ImageIndex = value; }
        public int SelectImageIndex { get => ViewNode.SelectedImageIndex; set => ViewNode.SelectedImageIndex = value; }
        public int StateImageIndex
        {
            get => ViewNode.StateImageIndex;
            set { ViewNode.StateImageIndex = value; if (value >= 0) ViewNode.ImageIndex = ViewNode.SelectedImageIndex = value; }
        }

        public bool Expanded
        {
            get => ViewNode.IsExpanded;
            set { if (value) ViewNode.Expand(); else ViewNode.Collapse(); }
        }

        public bool HasChildren
        {
            get => Nodes.Count > 0 || m_bHasChildren;
            set
            {
                m_bHasChildren = value;
                // An empty TreeView node shows no expander: a placeholder child stands in until BeforeExpand fills it.
                if (value && Nodes.Count == 0 && ViewNode.Nodes.Count == 0) ViewNode.Nodes.Add(new TreeNode());
                else if (!value) DropPlaceholder();
            }
        }

        public bool Visible
        {
            get => m_bVisible;
            set
            {
                if (m_bVisible == value) return;
                m_bVisible = value;
                TreeNodeCollection siblings = ParentNode == null ? m_pTree.View.Nodes : ParentNode.ViewNode.Nodes;
                if (!value) ViewNode.Remove();
                else siblings.Insert(System.Math.Min((ParentNode == null ? m_pTree.Nodes : ParentNode.Nodes).VisibleIndexOf(this), siblings.Count), ViewNode);
            }
        }

        public object this[object columnID]
        {
            get { int i = Index(columnID); return i >= 0 && i < m_aValues.Length ? m_aValues[i] : null; }
            set => SetValue(columnID, value);
        }

        public object GetValue(object columnID) => this[columnID];
        /// <summary>
        /// Plain ToString of the value in this stub; DevExpress formats the text through the
        /// column's editor and display format.
        /// </summary>
        public string GetDisplayText(object columnID) => this[columnID]?.ToString() ?? string.Empty;

        public void SetValue(object columnID, object value)
        {
            int i = Index(columnID);
            if (i < 0) return;
            if (i >= m_aValues.Length) System.Array.Resize(ref m_aValues, i + 1);
            m_aValues[i] = value;
            m_pTree.View.Invalidate();
        }

        public bool Checked { get => ViewNode.Checked; set => ViewNode.Checked = value; }

        public bool Selected
        {
            get => m_pTree.Selection.Contains(this);
            set { if (value) m_pTree.Selection.Add(this); else m_pTree.Selection.Remove(this); }
        }

        public void ExpandAll() => ViewNode.ExpandAll();

        internal void DropPlaceholder()
        {
            for (int i = ViewNode.Nodes.Count - 1; i >= 0; i--) if (ViewNode.Nodes[i].Tag == null) ViewNode.Nodes.RemoveAt(i);
        }

        private int Index(object columnID)
        {
            if (columnID is TreeListColumn column) return column.AbsoluteIndex;
            if (columnID is int index) return index;
            TreeListColumn named = m_pTree.Columns[columnID as string];
            return named == null ? -1 : named.AbsoluteIndex;
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> m_aNodes = new List<TreeListNode>();
        private readonly TreeList m_pTree;
        private readonly TreeListNode m_pParent;

        internal TreeListNodes(TreeList tree, TreeListNode parent) { m_pTree = tree; m_pParent = parent; }

        private TreeNodeCollection ViewNodes => m_pParent == null ? m_pTree.View.Nodes : m_pParent.ViewNode.Nodes;

        public int Count => m_aNodes.Count;
        public TreeListNode this[int index] => m_aNodes[index];
        public TreeListNode FirstNode => m_aNodes.Count > 0 ? m_aNodes[0] : null;
        public TreeListNode ParentNode => m_pParent;

        internal void Add(TreeListNode node)
        {
            m_pParent?.DropPlaceholder();
            node.ParentNode = m_pParent;
            m_aNodes.Add(node);
            ViewNodes.Add(node.ViewNode);
        }

        public int IndexOf(TreeListNode node) => m_aNodes.IndexOf(node);

        /// <summary>Moves a node of this collection to another position (TreeList.SetNodeIndex).</summary>
        internal void Move(TreeListNode node, int index)
        {
            if (!m_aNodes.Remove(node)) return;
            index = System.Math.Max(0, System.Math.Min(index, m_aNodes.Count));
            m_aNodes.Insert(index, node);
            node.ViewNode.Remove();
            ViewNodes.Insert(index, node.ViewNode);
        }
        public void RemoveAt(int index) => Remove(m_aNodes[index]);

        public void Remove(TreeListNode node)
        {
            if (!m_aNodes.Remove(node)) return;
            node.ViewNode.Remove();
            if (m_pTree.Selection.Contains(node)) m_pTree.Selection.Remove(node);
        }

        public void Clear()
        {
            m_aNodes.Clear();
            ViewNodes.Clear();
            m_pTree.Selection.Clear();
        }

        public void CopyTo(TreeListNode[] array, int index) => m_aNodes.CopyTo(array, index);

        internal int VisibleIndexOf(TreeListNode node)
        {
            int n = 0;
            foreach (TreeListNode sibling in m_aNodes) { if (sibling == node) break; if (sibling.Visible) n++; }
            return n;
        }

        public IEnumerator<TreeListNode> GetEnumerator() => m_aNodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> m_aNodes = new List<TreeListNode>();
        private readonly TreeList m_pTree;
        internal TreeListMultiSelection(TreeList tree) { m_pTree = tree; }

        public int Count => m_aNodes.Count;
        public TreeListNode this[int index] => m_aNodes[index];
        public bool Contains(TreeListNode node) => m_aNodes.Contains(node);

        public void Add(TreeListNode node)
        {
            if (node == null || m_aNodes.Contains(node)) return;
            if (!m_pTree.OptionsSelection.MultiSelect) m_aNodes.Clear();
            m_aNodes.Add(node);
            m_pTree.RaiseSelectionChanged();
        }

        public void Remove(TreeListNode node) { if (m_aNodes.Remove(node)) m_pTree.RaiseSelectionChanged(); }

        public void Clear()
        {
            if (m_aNodes.Count == 0) return;
            m_aNodes.Clear();
            m_pTree.RaiseSelectionChanged();
        }

        public void Set(TreeListNode node)
        {
            m_aNodes.Clear();
            Add(node);
            if (node == null) m_pTree.RaiseSelectionChanged();
        }

        public IEnumerator<TreeListNode> GetEnumerator() => m_aNodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
