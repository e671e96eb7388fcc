// Stand-in for DevExpress XtraTreeList's TreeListColumn and TreeListColumnCollection (assembly DevExpress.Stub),
// written from the Studio client's calls. A column's place in the collection is the index of its value in a
// node's data; VisibleIndex (-1 hidden) orders the shown columns.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn : Component
    {
        private string m_sCaption;
        private int m_iVisibleIndex = -1;
        private int m_iWidth = 120;
        internal TreeList TreeList;

        public string Name { get; set; }
        public string Caption { get => m_sCaption; set { m_sCaption = value; TreeList?.LayoutColumns(); } }
        public int VisibleIndex { get => m_iVisibleIndex; set { m_iVisibleIndex = value; TreeList?.LayoutColumns(); } }
        public int Width { get => m_iWidth; set { m_iWidth = value; TreeList?.LayoutColumns(); } }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public void BestFit()
        {
            if (TreeList == null) return;
            int width = System.Windows.Forms.TextRenderer.MeasureText(Caption ?? "", TreeList.Font).Width;
            foreach (System.Windows.Forms.TreeNode n in TreeList.View.Nodes)
                width = System.Math.Max(width, System.Windows.Forms.TextRenderer.MeasureText(((Nodes.TreeListNode)n.Tag).GetDisplayText(this), TreeList.Font).Width);
            Width = width + 24;
        }

        public int AbsoluteIndex => TreeList == null ? -1 : TreeList.Columns.IndexOf(this);
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_aColumns = new List<TreeListColumn>();
        private readonly TreeList m_pTree;
        internal TreeListColumnCollection(TreeList tree) { m_pTree = tree; }

        public int Count => m_aColumns.Count;
        public TreeListColumn this[int index] => m_aColumns[index];
        public TreeListColumn this[string name] => m_aColumns.Find(c => c.Name == name);

        public TreeListColumn Add()
        {
            var column = new TreeListColumn();
            Add(column);
            return column;
        }

        public void Add(TreeListColumn column)
        {
            column.TreeList = m_pTree;
            m_aColumns.Add(column);
            m_pTree.LayoutColumns();
        }

        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }
        public int IndexOf(TreeListColumn column) => m_aColumns.IndexOf(column);
        public void Clear() { m_aColumns.Clear(); m_pTree.LayoutColumns(); }

        public IEnumerator<TreeListColumn> GetEnumerator() => m_aColumns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
