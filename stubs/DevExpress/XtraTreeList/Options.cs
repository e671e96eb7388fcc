// Stand-in for DevExpress XtraTreeList's option classes (assembly DevExpress.Stub), written from the Studio
// client's calls: the settings the TreeList stand-in reads when it draws, selects and edits.
using System.Drawing;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        private bool m_bShowColumns = true, m_bShowRoot = true, m_bShowCheckBoxes;
        internal event System.Action Changed;
        public bool ShowColumns { get => m_bShowColumns; set { m_bShowColumns = value; Changed?.Invoke(); } }
        public bool ShowRoot { get => m_bShowRoot; set { m_bShowRoot = value; Changed?.Invoke(); } }
        public bool ShowCheckBoxes { get => m_bShowCheckBoxes; set { m_bShowCheckBoxes = value; Changed?.Invoke(); } }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        /// <summary>
        /// Stored only: this stub draws no focus rectangle, where DevExpress draws one as this
        /// style sets.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }

    public class TreeListOptionsBehavior { public bool Editable { get; set; } = true; }
    public class TreeListOptionsCustomization { public bool AllowFilter { get; set; } = true; }
    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool ShowExpandCollapseItems { get; set; } = true;
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; } = DragNodesMode.None;
        public bool ExpandNodeOnDrag { get; set; } = true;
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool FixedWidth { get; set; }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Font Font { get; set; } = System.Windows.Forms.Control.DefaultFont;
        public Color ForeColor { get; set; }
    }
}
