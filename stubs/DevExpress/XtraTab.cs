// Stand-in for DevExpress XtraTab (XtraTabControl, XtraTabPage and their events; assembly DevExpress.Stub),
// written from the Studio client's main form: a Windows Forms TabControl whose active header shows a close
// button and whose headers answer the middle mouse button.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
        private const int CloseSize = 14;

        public XtraTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            Padding = new Point(CloseSize, 3);
        }

        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public ImageList Images { get => ImageList; set => ImageList = value; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public TabMiddleClickFiringMode TabMiddleClickFiringMode { get; set; } = TabMiddleClickFiringMode.MouseUp;

        public event EventHandler CloseButtonClick;
        public event PageEventHandler TabMiddleClick;
        public event TabPageChangedEventHandler SelectedPageChanged;

        private Rectangle CloseBounds(int index)
        {
            Rectangle r = GetTabRect(index);
            return new Rectangle(r.Right - CloseSize - 2, r.Top + (r.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        private bool ShowsClose(int index) =>
            ClosePageButtonShowMode == ClosePageButtonShowMode.InAllTabPageHeaders ||
            (ClosePageButtonShowMode == ClosePageButtonShowMode.InActiveTabPageHeader && index == SelectedIndex);

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            TabPage page = TabPages[e.Index];
            Rectangle r = e.Bounds;
            if (ImageList != null && page.ImageIndex >= 0 && page.ImageIndex < ImageList.Images.Count)
            {
                e.Graphics.DrawImage(ImageList.Images[page.ImageIndex], r.Left + 2, r.Top + (r.Height - 16) / 2, 16, 16);
                r.X += 18; r.Width -= 18;
            }
            TextRenderer.DrawText(e.Graphics, page.Text, Font, r, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            if (ShowsClose(e.Index)) TextRenderer.DrawText(e.Graphics, "\u00d7", Font, CloseBounds(e.Index), ForeColor);
        }

        private int HeaderAt(Point pt)
        {
            for (int i = 0; i < TabCount; i++) if (GetTabRect(i).Contains(pt)) return i;
            return -1;
        }

        private void MiddleClick(MouseEventArgs e, TabMiddleClickFiringMode mode)
        {
            int i = HeaderAt(e.Location);
            if (e.Button == MouseButtons.Middle && i >= 0 && TabMiddleClickFiringMode == mode)
                TabMiddleClick?.Invoke(this, new PageEventArgs(TabPages[i] as XtraTabPage));
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); MiddleClick(e, TabMiddleClickFiringMode.MouseDown); }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MiddleClick(e, TabMiddleClickFiringMode.MouseUp);
            int i = HeaderAt(e.Location);
            if (e.Button == MouseButtons.Left && i >= 0 && ShowsClose(i) && CloseBounds(i).Contains(e.Location))
                CloseButtonClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            Invalidate();
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(SelectedTabPage));
        }
    }

    public class XtraTabPage : TabPage { }

    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders }
    public enum TabMiddleClickFiringMode { None, MouseDown, MouseUp }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }

    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
