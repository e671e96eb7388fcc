// Stand-in for Lassalle AddFlow (Lassalle.Flow.AddFlow), written from the callers in 036 and 037:
// a scrollable Windows Forms control that holds, draws and lets the user select, move, size,
// stretch, link and label-edit nodes and links, with a simple undo list and metafile export.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Lassalle.Flow
{
    public partial class AddFlow : ScrollableControl
    {
        internal readonly List<Node> m_nodes = new List<Node>();
        internal readonly List<Link> m_links = new List<Link>();
        private readonly Stack<Tuple<Action, Item, System.Action>> m_undo = new Stack<Tuple<Action, Item, System.Action>>();
        private readonly ToolTip m_toolTip = new ToolTip();
        private int m_updating;
        private Zoom m_zoom = new Zoom(1, 1);
        // Mouse drag state.
        private enum Drag { None, Move, Size, Stretch, Lasso, Link }
        private Drag m_drag;
        private PointF m_dragStart, m_dragNow;
        private Dictionary<Node, PointF> m_moveFrom;
        private int m_stretchIndex;
        private TextBox m_editBox;

        public AddFlow()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
            Nodes = new NodeCollection(this);
        }

        public NodeCollection Nodes { get; }
        public ItemCollection Items { get; } = new ItemCollection();
        public ItemCollection SelectedItems { get; } = new ItemCollection();
        /// <summary>The item selected last, null when nothing is selected.</summary>
        public Item SelectedItem => SelectedItems.Count > 0 ? SelectedItems[SelectedItems.Count - 1] : null;
        public ImagesCollection Images { get; set; } = new ImagesCollection();
        /// <summary>The item under the mouse at the last mouse event.</summary>
        public Item PointedItem { get; private set; }
        public Node DefNodeProp { get; } = new Node();
        public Link DefLinkProp { get; } = new Link();

        public Grid Grid { get; set; } = Grid.None;
        public Zoom Zoom { get => m_zoom; set { m_zoom = value; UpdateExtent(); Invalidate(); } }
        public Point ScrollPosition { get => new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y); set => AutoScrollPosition = value; }
        public float PageScale { get; set; } = 1;
        public GraphicsUnit PageUnit { get; set; } = GraphicsUnit.Pixel;
        public bool AntiAliasing { get; set; }
        public bool OwnerDraw { get; set; }
        public bool DisplayHandles { get; set; } = true;
        public HandleSize LinkHandleSize { get; set; } = HandleSize.Medium;
        public MouseAction MouseAction { get; set; }
        public LinkCreationMode LinkCreationMode { get; set; }
        public bool MultiSel { get; set; } = true;
        public bool CanChangeDst { get; set; } = true;
        public bool CanChangeOrg { get; set; } = true;
        public bool CanDragScroll { get; set; } = true;
        public bool CanDrawLink { get; set; } = true;
        public bool CanDrawNode { get; set; }
        public bool CanFireError { get; set; }
        public bool CanLabelEdit { get; set; }
        public bool CanMoveNode { get; set; } = true;
        public bool CanMultiLink { get; set; } = true;
        public bool CanReflexLink { get; set; } = true;
        public bool CanSizeNode { get; set; } = true;
        public bool CanStretchLink { get; set; } = true;
        /// <summary>Whether user actions are recorded for Undo.</summary>
        public bool CanUndoRedo { get; set; } = true;
        public bool CanUndo => m_undo.Count > 0;
        public bool CanRedo => false;
        public bool CycleMode { get; set; } = true;

        /// <summary>The item and the action of the last recorded (undoable) user action.</summary>
        public Item UndoItem => m_undo.Count > 0 ? m_undo.Peek().Item2 : null;
        public Action UndoCode => m_undo.Count > 0 ? m_undo.Peek().Item1 : Action.None;
        public void ResetUndoRedo() => m_undo.Clear();
        public void Undo()
        {
            if (m_undo.Count == 0) return;
            m_undo.Pop().Item3();
            UpdateExtent();
            Invalidate();
        }

        private void Record(Action code, Item item, System.Action undo)
        {
            if (CanUndoRedo) m_undo.Push(Tuple.Create(code, item, undo));
        }

        public void BeginUpdate() => m_updating++;
        public void EndUpdate()
        {
            if (m_updating > 0 && --m_updating == 0) { UpdateExtent(); Invalidate(); }
        }

        /// <summary>Client point to diagram coordinates (scroll position and zoom taken out).</summary>
        public Point PointToAddFlow(Point p) => Point.Round(ToDiagram(p));

        /// <summary>The topmost visible item at a diagram point, or null.</summary>
        public Item GetItemAt(Point p) => HitTest(p);

        private PointF ToDiagram(Point p) => new PointF((p.X - AutoScrollPosition.X) / m_zoom.X, (p.Y - AutoScrollPosition.Y) / m_zoom.Y);

        /// <summary>Draws the diagram (or only its selected items) into a new metafile sized to the drawing.</summary>
        public Metafile ExportMetafile(bool selectedOnly, bool withBackColor, bool fitToItems, bool keepZoom = false)
        {
            var items = Items.ToArray().Where(i => !selectedOnly || i.Selected).ToList();
            RectangleF bounds = Bounds(items);
            if (!fitToItems) bounds = RectangleF.FromLTRB(0, 0, bounds.Right, bounds.Bottom);
            float zx = keepZoom ? m_zoom.X : 1, zy = keepZoom ? m_zoom.Y : 1;
            var size = new RectangleF(0, 0, Math.Max(1, bounds.Width * zx), Math.Max(1, bounds.Height * zy));
            Metafile mf;
            using (var bmp = new Bitmap(1, 1))
            using (Graphics rg = Graphics.FromImage(bmp))
            {
                IntPtr hdc = rg.GetHdc();
                mf = new Metafile(hdc, size, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                rg.ReleaseHdc(hdc);
            }
            using (Graphics g = Graphics.FromImage(mf))
            {
                if (withBackColor) g.Clear(BackColor);
                g.ScaleTransform(zx, zy);
                g.TranslateTransform(-bounds.X, -bounds.Y);
                DrawItems(g, items, false);
            }
            return mf;
        }

        #region items

        internal void AddNode(Node node)
        {
            if (node.m_flow != null) throw new InvalidOperationException("The node already belongs to a chart.");
            node.m_flow = this;
            Items.Add(node);
            m_nodes.Add(node);
            Changed();
        }

        internal void AddLink(Link link, Node org, Node dst)
        {
            if (link.m_flow != null) throw new InvalidOperationException("The link already belongs to a chart.");
            if (dst.m_flow != this) throw new ArgumentException("The destination node is not in this chart.");
            link.m_flow = this;
            link.m_org = org;
            link.m_dst = dst;
            Items.Add(link);
            org.m_out.Add(link);
            dst.m_in.Add(link);
            m_links.Add(link);
            Changed();
        }

        internal void RemoveItem(Item item)
        {
            if (item.m_flow != this) return;
            item.Selected = false;
            if (item is Node n)
            {
                foreach (Link l in n.m_out.Concat(n.m_in).ToArray()) RemoveItem(l);
                m_nodes.Remove(n);
            }
            else if (item is Link l)
            {
                l.m_org.m_out.Remove(l);
                l.m_dst.m_in.Remove(l);
                m_links.Remove(l);
            }
            Items.Remove(item);
            if (PointedItem == item) PointedItem = null;
            item.m_flow = null;
            Changed();
        }

        private void Changed()
        {
            if (m_updating > 0) return;
            UpdateExtent();
            Invalidate();
        }

        private RectangleF Bounds(IEnumerable<Item> items)
        {
            RectangleF r = RectangleF.Empty;
            foreach (Item i in items)
            {
                RectangleF b;
                if (i is Node n) b = n.Rect;
                else
                {
                    PointF[] p = ((Link)i).GetPoints();
                    b = RectangleF.FromLTRB(p.Min(q => q.X), p.Min(q => q.Y), p.Max(q => q.X), p.Max(q => q.Y));
                }
                b.Inflate(8, 8);
                r = r.IsEmpty ? b : RectangleF.Union(r, b);
            }
            return r;
        }

        private void UpdateExtent()
        {
            RectangleF b = Bounds(Items.ToArray());
            AutoScrollMinSize = new Size((int)(b.Right * m_zoom.X), (int)(b.Bottom * m_zoom.Y));
        }

        private Item HitTest(PointF p)
        {
            foreach (Item i in Items.ToArray().Reverse())
            {
                if (i.Hidden) continue;
                if (i is Node n) { if (n.Rect.Contains(p)) return n; }
                else
                {
                    PointF[] pts = ((Link)i).GetPoints();
                    for (int k = 1; k < pts.Length; k++)
                        if (Distance(p, pts[k - 1], pts[k]) <= 4 / m_zoom.X) return i;
                }
            }
            return null;
        }

        private static float Distance(PointF p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        private void ClearSelection()
        {
            foreach (Item i in SelectedItems.ToArray()) i.Selected = false;
        }

        #endregion

        #region drawing

        private float HandleHalf => (3 + (int)LinkHandleSize) / m_zoom.X;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_updating > 0) return;
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            g.ScaleTransform(m_zoom.X, m_zoom.Y);
            if (Grid.Draw) DrawGrid(g);
            DrawItems(g, Items.ToArray(), DisplayHandles);
            using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dot })
            {
                if (m_drag == Drag.Lasso) g.DrawRectangle(pen, Rectangle.Round(Normalize(m_dragStart, m_dragNow)));
                else if (m_drag == Drag.Link) g.DrawLine(pen, m_dragStart, m_dragNow);
            }
            base.OnPaint(e);
        }

        private void DrawGrid(Graphics g)
        {
            RectangleF v = g.VisibleClipBounds;
            Size s = Grid.Size;
            using (var pen = new Pen(Color.FromArgb(60, Grid.Color)))
                for (float x = (float)Math.Floor(v.X / s.Width) * s.Width; x < v.Right; x += s.Width)
                    for (float y = (float)Math.Floor(v.Y / s.Height) * s.Height; y < v.Bottom; y += s.Height)
                        if (Grid.Style == GridStyle.Dotted) g.FillRectangle(pen.Brush, x, y, 1, 1);
                        else { g.DrawLine(pen, x, y, x + s.Width, y); g.DrawLine(pen, x, y, x, y + s.Height); }
        }

        private void DrawItems(Graphics g, IEnumerable<Item> items, bool handles)
        {
            g.SmoothingMode = AntiAliasing ? SmoothingMode.AntiAlias : SmoothingMode.Default;
            if (OwnerDraw) DiagramOwnerDraw?.Invoke(this, new DiagramOwnerDrawEventArgs(g));
            foreach (Item i in items)
            {
                if (i.Hidden) continue;
                if (i is Node n) DrawNode(g, n, handles); else DrawLink(g, (Link)i, handles);
            }
        }

        private static Pen ItemPen(Item i) => new Pen(i.DrawColor, i.DrawWidth) { DashStyle = i.DashStyle };

        private void DrawNode(Graphics g, Node n, bool handles)
        {
            RectangleF r = n.Rect;
            using (GraphicsPath path = n.Shape.GetPath(r))
            using (Pen pen = ItemPen(n))
            {
                if (n.Shadow.Style != ShadowStyle.None)
                    using (GraphicsPath sp = n.Shape.GetPath(new RectangleF(r.X + n.Shadow.Size.Width, r.Y + n.Shadow.Size.Height, r.Width, r.Height)))
                    using (var b = new SolidBrush(n.Shadow.Color)) g.FillPath(b, sp);
                if (!n.Transparent) using (var b = new SolidBrush(n.FillColor)) g.FillPath(b, path);
                g.DrawPath(pen, path);
            }
            var flags = NodeDrawFlags.DrawImage | NodeDrawFlags.DrawSize;
            if (n.OwnerDraw)
            {
                var e = new NodeOwnerDrawEventArgs(g, n, flags);
                NodeOwnerDraw?.Invoke(this, e);
                flags = e.Flags;
            }
            else
            {
                RectangleF tr = RectangleF.Inflate(r, -n.TextMargin.Width, -n.TextMargin.Height);
                var sf = new StringFormat { Trimming = n.Trimming };
                sf.Alignment = n.Alignment == Alignment.CenterMiddle || n.Alignment == Alignment.CenterTop ? StringAlignment.Center : StringAlignment.Near;
                sf.LineAlignment = n.Alignment == Alignment.CenterMiddle || n.Alignment == Alignment.LeftMiddle ? StringAlignment.Center : StringAlignment.Near;
                using (var b = new SolidBrush(n.TextColor)) g.DrawString(n.Text, n.Font, b, tr, sf);
            }
            if ((flags & NodeDrawFlags.DrawImage) != 0 && n.ImageIndex >= 0 && n.ImageIndex < Images.Count)
            {
                Image img = Images[n.ImageIndex].Image;
                PointF at = n.ImagePosition == ImagePosition.Top ? new PointF(r.X + (r.Width - img.Width) / 2, r.Y + 2)
                    : n.ImagePosition == ImagePosition.AboveOnCenter ? new PointF(r.X + (r.Width - img.Width) / 2, r.Y + (r.Height - img.Height) / 2)
                    : new PointF(r.X + n.ImageLocation.X, r.Y + n.ImageLocation.Y);
                g.DrawImage(img, at.X, at.Y, img.Width, img.Height);
            }
            if (handles && n.Selected && (flags & NodeDrawFlags.DrawSize) != 0)
                foreach (PointF p in new[] { r.Location, new PointF(r.Right, r.Y), new PointF(r.X, r.Bottom), new PointF(r.Right, r.Bottom), n.Center })
                    DrawHandle(g, p);
        }

        private void DrawHandle(Graphics g, PointF p)
        {
            float h = HandleHalf;
            g.FillRectangle(SystemBrushes.Highlight, p.X - h, p.Y - h, 2 * h, 2 * h);
        }

        private void DrawLink(Graphics g, Link l, bool handles)
        {
            PointF[] pts = l.GetPoints();
            using (Pen pen = ItemPen(l))
            {
                g.DrawLines(pen, pts);
                DrawArrow(g, pen, l.ArrowDst, pts[pts.Length - 2], pts[pts.Length - 1]);
                DrawArrow(g, pen, l.ArrowOrg, pts[1], pts[0]);
                int m = (pts.Length - 1) / 2;
                DrawArrow(g, pen, l.ArrowMid, pts[m], new PointF((pts[m].X + pts[m + 1].X) / 2, (pts[m].Y + pts[m + 1].Y) / 2));
            }
            var flags = LinkDrawFlags.Text;
            if (l.OwnerDraw)
            {
                var e = new LinkOwnerDrawEventArgs(g, l, flags);
                LinkOwnerDraw?.Invoke(this, e);
                flags = e.Flags;
            }
            if ((flags & LinkDrawFlags.Text) != 0 && !string.IsNullOrEmpty(l.Text))
            {
                int m = (pts.Length - 1) / 2;
                var c = new PointF((pts[m].X + pts[m + 1].X) / 2, (pts[m].Y + pts[m + 1].Y) / 2);
                SizeF s = g.MeasureString(l.Text, l.Font);
                if (l.BackMode == BackMode.Opaque) g.FillRectangle(Brushes.White, c.X - s.Width / 2, c.Y - s.Height / 2, s.Width, s.Height);
                using (var b = new SolidBrush(l.TextColor)) g.DrawString(l.Text, l.Font, b, c.X - s.Width / 2, c.Y - s.Height / 2);
            }
            if (handles && l.Selected) foreach (PointF p in pts) DrawHandle(g, p);
        }

        private static void DrawArrow(Graphics g, Pen pen, Arrow a, PointF from, PointF tip)
        {
            if (a.Style == ArrowStyle.None) return;
            double ang = Math.Atan2(tip.Y - from.Y, tip.X - from.X);
            float len = new[] { 6f, 9f, 12f, 8f }[(int)a.Size] + pen.Width;
            double half = new[] { 15.0, 25.0, 10.0, 20.0 }[(int)a.Angle] * Math.PI / 180;
            PointF P(double d, double l) => new PointF(tip.X - (float)(l * Math.Cos(ang + d)), tip.Y - (float)(l * Math.Sin(ang + d)));
            PointF[] head = a.Style == ArrowStyle.Rhomb
                ? new[] { tip, P(half, len), P(0, 2 * len * Math.Cos(half)), P(-half, len) }
                : new[] { P(half, len), tip, P(-half, len) };
            bool closed = a.Style == ArrowStyle.Triangle || a.Style == ArrowStyle.SolidTriangle || a.Style == ArrowStyle.FilledTriangle || a.Style == ArrowStyle.Hollow || a.Style == ArrowStyle.Rhomb;
            if (!closed) { g.DrawLines(pen, head); return; }
            bool filled = a.Style != ArrowStyle.Hollow && (a.Filled || a.Style == ArrowStyle.SolidTriangle || a.Style == ArrowStyle.FilledTriangle);
            using (var b = new SolidBrush(filled ? pen.Color : Color.White)) g.FillPolygon(b, head);
            g.DrawPolygon(pen, head);
        }

        private static RectangleF Normalize(PointF a, PointF b) => RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));

        #endregion

        #region mouse and label editing

        private static bool Near(PointF p, PointF q, float h) => Math.Abs(p.X - q.X) <= h && Math.Abs(p.Y - q.Y) <= h;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            PointF p = ToDiagram(e.Location);
            PointedItem = HitTest(p);
            m_dragStart = m_dragNow = p;
            m_drag = Drag.None;
            if (e.Button == MouseButtons.Left)
            {
                bool toggle = MultiSel && (ModifierKeys & Keys.Control) != 0;
                Item hit = PointedItem;
                if (hit is Node n && n.Selected && CanDrawLink && Near(p, n.Center, HandleHalf)) m_drag = Drag.Link;
                else if (hit is Node sn && sn.Selected && CanSizeNode && (sn.XSizeable || sn.YSizeable) && Near(p, new PointF(sn.Rect.Right, sn.Rect.Bottom), HandleHalf)) m_drag = Drag.Size;
                else if (hit != null && hit.Selectable)
                {
                    if (toggle) hit.Selected = !hit.Selected;
                    else if (!hit.Selected) { ClearSelection(); hit.Selected = true; }
                    if (hit is Link l && CanStretchLink && l.Stretchable)
                    {
                        PointF[] pts = l.GetPoints();
                        m_stretchIndex = Array.FindIndex(pts, 1, pts.Length - 2, q => Near(p, q, HandleHalf));
                        if (m_stretchIndex > 0) { m_drag = Drag.Stretch; m_moveFrom = new Dictionary<Node, PointF> { { l.Org, pts[m_stretchIndex] } }; }
                    }
                    else if (hit is Node && CanMoveNode)
                    {
                        m_drag = Drag.Move;
                        m_moveFrom = SelectedItems.ToArray().OfType<Node>().ToDictionary(x => x, x => x.Location);
                    }
                }
                else
                {
                    if (!toggle) ClearSelection();
                    if (MultiSel) m_drag = Drag.Lasso;
                }
                if (m_drag == Drag.Size) m_moveFrom = new Dictionary<Node, PointF> { { (Node)hit, new PointF(((Node)hit).Size.Width, ((Node)hit).Size.Height) } };
            }
            base.OnMouseDown(e);
        }

        private PointF Snap(PointF p)
        {
            if (!Grid.Snap) return p;
            return new PointF((float)Math.Round(p.X / Grid.Size.Width) * Grid.Size.Width, (float)Math.Round(p.Y / Grid.Size.Height) * Grid.Size.Height);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            PointF p = ToDiagram(e.Location);
            float dx = p.X - m_dragStart.X, dy = p.Y - m_dragStart.Y;
            m_dragNow = p;
            switch (m_drag)
            {
                case Drag.None:
                    Item pointed = HitTest(p);
                    if (pointed != PointedItem) m_toolTip.SetToolTip(this, pointed?.Tooltip);
                    PointedItem = pointed;
                    break;
                case Drag.Move:
                    foreach (var kv in m_moveFrom)
                        kv.Key.Location = Snap(new PointF(kv.Value.X + (kv.Key.XMoveable ? dx : 0), kv.Value.Y + (kv.Key.YMoveable ? dy : 0)));
                    break;
                case Drag.Size:
                    var sn = (Node)PointedItem;
                    PointF s0 = m_moveFrom[sn];
                    sn.Size = new SizeF(Math.Max(4, s0.X + (sn.XSizeable ? dx : 0)), Math.Max(4, s0.Y + (sn.YSizeable ? dy : 0)));
                    break;
                case Drag.Stretch:
                    ((Link)PointedItem).Points[m_stretchIndex] = Snap(p);
                    break;
            }
            if (m_drag != Drag.None) Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            PointF p = ToDiagram(e.Location);
            Drag drag = m_drag;
            m_drag = Drag.None;
            var from = m_moveFrom;
            switch (drag)
            {
                case Drag.Move when from.Keys.Any(n => n.Location != from[n]):
                    Record(Action.MoveNodes, from.Keys.First(), () => { foreach (var kv in from) kv.Key.Location = kv.Value; });
                    break;
                case Drag.Size:
                    var sn = (Node)PointedItem;
                    Record(Action.SizeNode, sn, () => sn.Size = new SizeF(from[sn].X, from[sn].Y));
                    break;
                case Drag.Stretch:
                    var sl = (Link)PointedItem;
                    int si = m_stretchIndex;
                    PointF old = from.Values.First();
                    Record(Action.StretchLink, sl, () => sl.Points[si] = old);
                    break;
                case Drag.Lasso:
                    RectangleF r = Normalize(m_dragStart, p);
                    foreach (Node n in m_nodes) if (n.Selectable && r.Contains(n.Rect)) n.Selected = true;
                    break;
                case Drag.Link:
                    var org = (Node)PointedItem;
                    if (HitTest(p) is Node dst && (dst != org || CanReflexLink) && (CanMultiLink || !org.m_out.Any(l => l.m_dst == dst)))
                    {
                        var args = new BeforeAddLinkEventArgs(org, dst);
                        BeforeAddLink?.Invoke(this, args);
                        if (!args.Cancel.Cancel)
                        {
                            var link = new Link();
                            link.CopyStyle(DefLinkProp);
                            AddLink(link, org, dst);
                            Record(Action.AddLink, link, () => RemoveItem(link));
                        }
                    }
                    break;
            }
            PointedItem = HitTest(p);
            UpdateExtent();
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (CanLabelEdit && PointedItem is Node n && n.LabelEdit && m_editBox == null) BeginEdit(n);
            base.OnDoubleClick(e);
        }

        private void BeginEdit(Node n)
        {
            BeforeEdit?.Invoke(this, new BeforeEditEventArgs(n));
            RectangleF r = n.Rect;
            m_editBox = new TextBox
            {
                Text = n.Text, Multiline = true, Font = n.Font,
                Bounds = Rectangle.Round(new RectangleF(r.X * m_zoom.X + AutoScrollPosition.X, r.Y * m_zoom.Y + AutoScrollPosition.Y, r.Width * m_zoom.X, r.Height * m_zoom.Y)),
            };
            m_editBox.KeyDown += (s, k) => { if (k.KeyCode == Keys.Escape) EndEdit(n, false); else if (k.KeyCode == Keys.Enter && !k.Shift) EndEdit(n, true); };
            m_editBox.LostFocus += (s, a) => EndEdit(n, true);
            Controls.Add(m_editBox);
            m_editBox.Focus();
            m_editBox.SelectAll();
        }

        private void EndEdit(Node n, bool accept)
        {
            TextBox box = m_editBox;
            if (box == null) return;
            m_editBox = null;
            Controls.Remove(box);
            if (accept)
            {
                var args = new AfterEditEventArgs(n, box.Text);
                AfterEdit?.Invoke(this, args);
                string old = n.Text;
                n.Text = args.Text;
                Record(Action.EditText, n, () => n.Text = old);
            }
            box.Dispose();
            Invalidate();
        }

        #endregion
    }
}
