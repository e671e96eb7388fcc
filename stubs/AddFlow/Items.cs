// Stand-in for Lassalle AddFlow (Lassalle.Flow): the chart items Item, Node and Link,
// written from the callers in 036 and 037.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lassalle.Flow
{
    public class Item
    {
        internal AddFlow m_flow;
        private bool m_selected;

        public string Text { get; set; } = "";
        public string Tooltip { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public Color DrawColor { get; set; } = Color.Black;
        public Color TextColor { get; set; } = Color.Black;
        public int DrawWidth { get; set; } = 1;
        public DashStyle DashStyle { get; set; }
        public bool Hidden { get; set; }
        public bool Logical { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool OwnerDraw { get; set; }

        /// <summary>Position in the chart's Items (drawing order); setting it moves the item there.</summary>
        public int ZOrder
        {
            get => m_flow == null ? -1 : m_flow.Items.IndexOf(this);
            set
            {
                if (m_flow == null) return;
                m_flow.Items.Remove(this);
                m_flow.Items.Insert(Math.Max(0, Math.Min(value, m_flow.Items.Count)), this);
                m_flow.Invalidate();
            }
        }

        public bool Selected
        {
            get => m_selected;
            set
            {
                if (m_selected == value || m_flow == null) return;
                m_selected = value;
                if (value) m_flow.SelectedItems.Add(this); else m_flow.SelectedItems.Remove(this);
                m_flow.Invalidate();
            }
        }

        /// <summary>Removes the item from its chart (a node takes its links with it).</summary>
        public void Remove() => m_flow?.RemoveItem(this);
    }

    public class Node : Item
    {
        internal readonly List<Link> m_out = new List<Link>(), m_in = new List<Link>();
        private Shape m_shape = new Shape();

        public PointF Location { get; set; }
        public SizeF Size { get; set; } = new SizeF(100, 50);
        public RectangleF Rect
        {
            get => new RectangleF(Location, Size);
            set { Location = value.Location; Size = value.Size; }
        }
        public Color FillColor { get; set; } = Color.White;
        public Shape Shape { get => m_shape; set => m_shape = value.Clone(); }
        public Shadow Shadow { get; set; } = new Shadow();
        public AutoSize AutoSize { get; set; }
        public Alignment Alignment { get; set; }
        public Size TextMargin { get; set; } = new Size(2, 2);
        public StringTrimming Trimming { get; set; }
        public bool Transparent { get; set; }
        public bool XMoveable { get; set; } = true;
        public bool YMoveable { get; set; } = true;
        public bool XSizeable { get; set; } = true;
        public bool YSizeable { get; set; } = true;
        public int ImageIndex { get; set; } = -1;
        public ImagePosition ImagePosition { get; set; }
        /// <summary>Image offset from the node's top-left corner, used for positions other than Top and AboveOnCenter.</summary>
        public PointF ImageLocation { get; set; }
        public bool LabelEdit { get; set; } = true;

        /// <summary>Position of the node in its chart's Nodes collection, -1 outside a chart.</summary>
        public int Index => m_flow == null ? -1 : m_flow.m_nodes.IndexOf(this);

        public LinkCollection OutLinks => new LinkCollection(this, m_out);
        public LinkCollection InLinks => new LinkCollection(this, m_in);
        /// <summary>Outgoing then incoming links (a reflexive link once).</summary>
        public LinkCollection Links
        {
            get
            {
                var all = new List<Link>(m_out);
                foreach (Link l in m_in) if (!all.Contains(l)) all.Add(l);
                return new LinkCollection(this, all);
            }
        }

        internal PointF Center => new PointF(Location.X + Size.Width / 2, Location.Y + Size.Height / 2);

        /// <summary>Point where the line from the centre towards <paramref name="to"/> leaves the node box.</summary>
        internal PointF Border(PointF to)
        {
            PointF c = Center;
            float dx = to.X - c.X, dy = to.Y - c.Y;
            if (dx == 0 && dy == 0) return c;
            float t = Math.Min(dx == 0 ? float.MaxValue : Size.Width / 2 / Math.Abs(dx), dy == 0 ? float.MaxValue : Size.Height / 2 / Math.Abs(dy));
            return t >= 1 ? c : new PointF(c.X + dx * t, c.Y + dy * t);
        }
    }

    public class Link : Item
    {
        internal Node m_org, m_dst;
        internal readonly List<PointF> m_inner = new List<PointF>();
        private Arrow m_arrowDst = new Arrow(ArrowStyle.Triangle, ArrowSize.Small, ArrowAngle.Normal, true), m_arrowMid = new Arrow(), m_arrowOrg = new Arrow();

        public Node Org => m_org;
        public Node Dst => m_dst;
        public PointCollection Points => new PointCollection(this);
        public Line Line { get; } = new Line();
        public Jump Jump { get; set; }
        public Arrow ArrowDst { get => m_arrowDst; set => m_arrowDst = value.Clone(); }
        public Arrow ArrowMid { get => m_arrowMid; set => m_arrowMid = value.Clone(); }
        public Arrow ArrowOrg { get => m_arrowOrg; set => m_arrowOrg = value.Clone(); }
        public bool OrientedText { get; set; }
        public bool Rigid { get; set; }
        public bool Stretchable { get; set; } = true;
        public bool AdjustOrg { get; set; }
        public bool AdjustDst { get; set; }
        public BackMode BackMode { get; set; }

        /// <summary>Drops inner points that repeat their neighbour or lie on the line through both neighbours.</summary>
        public void Optimize()
        {
            for (int i = 1; i < Points.Count - 1;)
            {
                PointF a = Points[i - 1], b = Points[i], c = Points[i + 1];
                float cross = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
                if (Math.Abs(cross) < 1f) m_inner.RemoveAt(i - 1); else i++;
            }
            m_flow?.Invalidate();
        }

        internal PointF[] GetPoints()
        {
            var pts = new PointF[m_inner.Count + 2];
            m_inner.CopyTo(pts, 1);
            if (m_inner.Count == 0 && m_org == m_dst && m_org != null)
            {
                // A reflexive link without points loops over the node's top-right corner.
                RectangleF r = m_org.Rect;
                m_inner.AddRange(new[] { new PointF(r.Right - r.Width / 4, r.Y - 20), new PointF(r.Right + 20, r.Y - 20), new PointF(r.Right + 20, r.Y + r.Height / 4) });
                return GetPoints();
            }
            pts[0] = m_org == null ? PointF.Empty : m_org.Border(m_inner.Count > 0 ? m_inner[0] : m_dst.Center);
            pts[pts.Length - 1] = m_dst == null ? PointF.Empty : m_dst.Border(m_inner.Count > 0 ? m_inner[m_inner.Count - 1] : m_org.Center);
            return pts;
        }

        internal void CopyStyle(Link from)
        {
            Font = from.Font; DrawColor = from.DrawColor; TextColor = from.TextColor; DrawWidth = from.DrawWidth; DashStyle = from.DashStyle;
            ArrowDst = from.ArrowDst; ArrowOrg = from.ArrowOrg; ArrowMid = from.ArrowMid; OrientedText = from.OrientedText; BackMode = from.BackMode;
        }
    }
}
