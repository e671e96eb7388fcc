// Stand-in for DevExpress XtraTreeList's TreeList (assembly DevExpress.Stub), written from the Studio client's calls:
// a column header over an owner-drawn Windows Forms TreeView that shows the nodes' cells, keeps focus and
// selection, opens the repository editors in place and raises the tree list's events.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl
    {
        internal readonly TreeView View = new TreeView();
        private readonly Panel m_pHeader = new Panel();
        private Control m_pEditor;
        private int m_iLoad;
        private TreeListNode m_pFocusedNode;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            View.Dock = DockStyle.Fill;
            View.HideSelection = false;
            View.FullRowSelect = true;
            View.DrawMode = TreeViewDrawMode.OwnerDrawText;
            View.CheckBoxes = OptionsView.ShowCheckBoxes;
            OptionsView.Changed += () => { View.CheckBoxes = OptionsView.ShowCheckBoxes; View.ShowRootLines = OptionsView.ShowRoot; LayoutColumns(); };
            m_pHeader.Dock = DockStyle.Top;
            m_pHeader.Height = 20;
            Controls.Add(View);
            Controls.Add(m_pHeader);
            m_pHeader.Paint += (s, e) => PaintHeader(e.Graphics);
            View.DrawNode += (s, e) => PaintNode(e);
            // Mono's TreeView forgets its selected node with its handle (a closed dialog); the tree list keeps it.
            View.HandleDestroyed += (s, e) => m_pFocusedNode = Node(View.SelectedNode);
            View.BeforeExpand += (s, e) => e.Cancel = !Expanding(Node(e.Node));
            View.BeforeCollapse += (s, e) =>
            {
                var a = new BeforeCollapseEventArgs(Node(e.Node));
                BeforeCollapse?.Invoke(this, a);
                e.Cancel = !a.CanCollapse;
            };
            View.AfterSelect += (s, e) =>
            {
                EndEdit();
                if (!OptionsSelection.MultiSelect || (ModifierKeys & Keys.Control) == 0) Selection.Set(FocusedNode);
                else if (FocusedNode != null && !Selection.Contains(FocusedNode)) Selection.Add(FocusedNode);
                AfterFocusNode?.Invoke(this, new NodeEventArgs(FocusedNode));
            };
            View.NodeMouseDoubleClick += (s, e) => ShowEditor(Node(e.Node), ColumnAt(e.X));
            View.MouseDown += (s, e) => OnMouseDown(Shift(e));
            View.MouseUp += (s, e) => OnMouseUp(Shift(e));
            View.MouseMove += (s, e) => OnMouseMove(Shift(e));
            View.MouseClick += (s, e) => OnMouseClick(Shift(e));
            View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Shift(e));
            View.Click += (s, e) => OnClick(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.KeyUp += (s, e) => OnKeyUp(e);
            View.KeyPress += (s, e) => OnKeyPress(e);
            View.DragEnter += (s, e) => OnDragEnter(e);
            View.DragOver += (s, e) => OnDragOver(e);
            View.DragDrop += (s, e) => OnDragDrop(e);
            View.DragLeave += (s, e) => OnDragLeave(e);
            View.GiveFeedback += (s, e) => OnGiveFeedback(e);
            View.QueryContinueDrag += (s, e) => OnQueryContinueDrag(e);
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListViewInfo ViewInfo => new TreeListViewInfo(this);
        public TreeListColumn FocusedColumn { get; set; }
        /// <summary>
        /// Both image lists set the TreeView's single ImageList, so setting one replaces the other;
        /// DevExpress keeps state images and select images in separate lists.
        /// </summary>
        public ImageList StateImageList { get => View.ImageList; set => View.ImageList = value; }
        public ImageList SelectImageList { get => View.ImageList; set => View.ImageList = value; }

        public override bool AllowDrop { get => View.AllowDrop; set => View.AllowDrop = value; }

        public TreeListNode FocusedNode
        {
            get => View.IsHandleCreated ? Node(View.SelectedNode) : m_pFocusedNode;
            set { m_pFocusedNode = value; View.SelectedNode = value?.ViewNode; }
        }

        /// <summary>
        /// Indexes only root nodes in this stub, while DevExpress counts every visible node,
        /// including the children of expanded nodes.
        /// </summary>
        public int TopVisibleNodeIndex
        {
            get => View.TopNode == null ? 0 : View.TopNode.Index;
            set { if (value < View.Nodes.Count) View.TopNode = View.Nodes[value]; }
        }

        public event NodeEventHandler AfterFocusNode;
        public event EventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event CellValueChangedEventHandler CellValueChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event GetSelectImageEventHandler GetSelectImage;
        public event CompareNodeValuesEventHandler CompareNodeValues;
        /// <summary>
        /// Never raised in this stub; DevExpress raises the custom draw events as it paints each
        /// cell and node image.
        /// </summary>
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeImagesEventHandler CustomDrawNodeImages;

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, -1, -1, -1);
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, parentNodeId, -1, -1, -1);
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            TreeListNode node = AppendNode(nodeData, parentNode);
            node.Tag = tag;
            return node;
        }
        public TreeListNode AppendNode(object nodeData, int parentNodeId, object tag)
        {
            TreeListNode node = AppendNode(nodeData, parentNodeId);
            node.Tag = tag;
            return node;
        }
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
            => AppendNode(nodeData, FindNodeByID(parentNodeId), imageIndex, selectImageIndex, stateImageIndex);
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex, CheckState checkState)
        {
            TreeListNode node = AppendNode(nodeData, parentNodeId, imageIndex, selectImageIndex, stateImageIndex);
            // Indeterminate becomes unchecked in this stub; DevExpress keeps all three check
            // states on the node.
            node.Checked = checkState == CheckState.Checked;
            return node;
        }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            var node = new TreeListNode(this, nodeData as object[]) { ImageIndex = imageIndex, SelectImageIndex = selectImageIndex, StateImageIndex = stateImageIndex };
            (parentNode == null ? Nodes : parentNode.Nodes).Add(node);
            return node;
        }

        public void SetNodeIndex(TreeListNode node, int index) => (node.ParentNode == null ? Nodes : node.ParentNode.Nodes).Move(node, index);
        public void DeleteNode(TreeListNode node) => (node.ParentNode == null ? Nodes : node.ParentNode.Nodes).Remove(node);
        public void ClearNodes() => Nodes.Clear();
        public void MakeNodeVisible(TreeListNode node) => node.ViewNode.EnsureVisible();
        public void BeginUnboundLoad() { if (m_iLoad++ == 0) View.BeginUpdate(); }
        public void EndUnboundLoad() { if (--m_iLoad == 0) { View.EndUpdate(); Sort(); } }
        /// <summary>
        /// Shares the load counter, so the matching EndUpdate also sorts; in DevExpress BeginUpdate
        /// only suspends painting.
        /// </summary>
        public void BeginUpdate() => BeginUnboundLoad();
        public void EndUpdate() => EndUnboundLoad();
        public void UpdateLayout() { PerformLayout(); View.Invalidate(); m_pHeader.Invalidate(); }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var hit = new TreeListHitInfo();
            if (OptionsView.ShowColumns && pt.Y < m_pHeader.Height) { hit.HitInfoType = HitInfoType.ColumnButton; hit.Column = ColumnAt(pt.X); return hit; }
            TreeNode viewNode = View.GetNodeAt(View.PointToClient(PointToScreen(pt)));
            hit.Node = Node(viewNode);
            if (hit.Node != null) { hit.HitInfoType = HitInfoType.Cell; hit.Column = ColumnAt(pt.X); }
            return hit;
        }

        internal TreeListNode FindNodeByID(int id)
        {
            if (id < 0) return null;
            foreach (TreeNode n in Walk(View.Nodes)) if (Node(n)?.Id == id) return Node(n);
            return null;
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Walk(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes) { yield return n; foreach (TreeNode c in Walk(n.Nodes)) yield return c; }
        }

        internal static TreeListNode Node(TreeNode viewNode) => viewNode?.Tag as TreeListNode;
        internal void RaiseSelectionChanged() { View.Invalidate(); SelectionChanged?.Invoke(this, EventArgs.Empty); }
        internal void LayoutColumns() { m_pHeader.Visible = OptionsView.ShowColumns; m_pHeader.Invalidate(); View.Invalidate(); }

        internal bool Expanding(TreeListNode node)
        {
            var a = new BeforeExpandEventArgs(node);
            node.DropPlaceholder();
            BeforeExpand?.Invoke(this, a);
            return a.CanExpand;
        }

        internal TreeListColumn[] VisibleColumns => Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex).ToArray();

        private TreeListColumn ColumnAt(int x)
        {
            int right = 0;
            foreach (TreeListColumn c in VisibleColumns) { right += c.Width; if (x < right) return c; }
            return null;
        }

        private MouseEventArgs Shift(MouseEventArgs e)
        {
            Point pt = PointToClient(View.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
        }

        private void PaintHeader(Graphics g)
        {
            int x = 0;
            foreach (TreeListColumn c in VisibleColumns)
            {
                var r = new Rectangle(x, 0, c.Width, m_pHeader.Height - 1);
                ControlPaint.DrawButton(g, r, ButtonState.Flat);
                TextRenderer.DrawText(g, c.Caption, Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += c.Width;
            }
        }

        private void PaintNode(DrawTreeNodeEventArgs e)
        {
            TreeListNode node = Node(e.Node);
            if (node == null || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            bool selected = Selection.Contains(node) || e.Node == View.SelectedNode;
            var args = new GetSelectImageEventArgs(node) { NodeImageIndex = node.SelectImageIndex };
            GetSelectImage?.Invoke(this, args);
            if (args.NodeImageIndex >= 0 && args.NodeImageIndex != e.Node.ImageIndex) e.Node.ImageIndex = e.Node.SelectedImageIndex = args.NodeImageIndex;
            int x = e.Bounds.X, right = 0;
            foreach (TreeListColumn c in VisibleColumns)
            {
                right += c.Width;
                var r = new Rectangle(x, e.Bounds.Y, Math.Max(right - x, 0), e.Bounds.Height);
                e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, r);
                object value = node[c];
                if (value is Image img) e.Graphics.DrawImage(img, r.X, r.Y, Math.Min(img.Width, r.Width), Math.Min(img.Height, r.Height));
                else TextRenderer.DrawText(e.Graphics, node.GetDisplayText(c), c.AppearanceCell.Font ?? Font, r,
                    selected ? SystemColors.HighlightText : c.AppearanceCell.ForeColor.IsEmpty ? ForeColor : c.AppearanceCell.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                if (OptionsView.ShowVertLines) e.Graphics.DrawLine(SystemPens.ControlLight, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
                x = right;
            }
            if (OptionsView.ShowHorzLines) e.Graphics.DrawLine(SystemPens.ControlLight, e.Bounds.X, e.Bounds.Bottom - 1, x, e.Bounds.Bottom - 1);
        }

        private void ShowEditor(TreeListNode node, TreeListColumn column)
        {
            if (node == null || column == null || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly) return;
            FocusedColumn = column;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            var edit = new GetCustomNodeCellEditEventArgs(node, column) { RepositoryItem = new RepositoryItemTextEdit() };
            CustomNodeCellEdit?.Invoke(this, edit);
            m_pEditor = edit.RepositoryItem.CreateEditor(node[column]);
            int x = VisibleColumns.TakeWhile(c => c != column).Sum(c => c.Width);
            Rectangle b = node.ViewNode.Bounds;
            m_pEditor.Bounds = new Rectangle(x, b.Y, column.Width, Math.Max(b.Height, m_pEditor.Height));
            m_pEditor.Tag = new object[] { node, column, node[column] };
            m_pEditor.Leave += (s, e) => EndEdit();
            m_pEditor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) EndEdit(); else if (e.KeyCode == Keys.Escape) CloseEditor(); };
            View.Controls.Add(m_pEditor);
            m_pEditor.Focus();
            edit.RepositoryItem.RaiseEnter(m_pEditor);
        }

        private void EndEdit()
        {
            if (m_pEditor == null) return;
            var target = (object[])m_pEditor.Tag;
            var node = (TreeListNode)target[0];
            var column = (TreeListColumn)target[1];
            object value = RepositoryItem.EditValue(m_pEditor);
            CloseEditor();
            if (Equals(value, target[2])) return;
            node.SetValue(column, value);
            var args = new CellValueChangedEventArgs(node, column, value);
            CellValueChanged?.Invoke(this, args);
            if (!Equals(args.Value, value)) node.SetValue(column, args.Value);
        }

        private void CloseEditor()
        {
            Control editor = m_pEditor;
            m_pEditor = null;
            if (editor == null) return;
            View.Controls.Remove(editor);
            editor.Dispose();
            View.Focus();
        }

        /// <summary>Sorts at the end of a load; a sorter left on the view would sort each node in as it is
        /// appended, before its caller has set its Tag.</summary>
        private void Sort()
        {
            if (CompareNodeValues == null) return;
            View.TreeViewNodeSorter = new NodeComparer(this);
            View.Sort();
            View.TreeViewNodeSorter = null;
            View.Sorted = false;
        }

        private class NodeComparer : System.Collections.IComparer
        {
            private readonly TreeList m_pTree;
            public NodeComparer(TreeList tree) { m_pTree = tree; }
            public int Compare(object x, object y)
            {
                var a = new CompareNodeValuesEventArgs(Node((TreeNode)x), Node((TreeNode)y));
                m_pTree.CompareNodeValues(m_pTree, a);
                return a.Result != 0 ? a.Result : ((TreeNode)x).Index.CompareTo(((TreeNode)y).Index);
            }
        }
    }

    public class TreeListViewInfo
    {
        private readonly TreeList m_pTree;
        internal TreeListViewInfo(TreeList tree) { m_pTree = tree; }
        /// <summary>
        /// Fixed sizes in this stub; DevExpress measures the column panel and the border from the
        /// current paint style and font.
        /// </summary>
        public int ColumnPanelHeight => m_pTree.OptionsView.ShowColumns ? 20 : 0;
        public Size BorderSize => new Size(2, 2);
        public int GetTotalNodeHeight(TreeListNode node)
        {
            int height = m_pTree.View.ItemHeight;
            if (node.Expanded) foreach (TreeListNode child in node.Nodes) height += GetTotalNodeHeight(child);
            return height;
        }
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; } = HitInfoType.Empty;
        public bool InRow => Node != null;
    }

    public enum HitInfoType { Empty, Cell, ColumnButton }
    public enum DragNodesMode { None, Single, Multiple }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
}
