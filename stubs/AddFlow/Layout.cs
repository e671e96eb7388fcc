// Stand-in for the Lassalle AddFlow layout add-ons (Lassalle.Flow.Layout.*: HFlow, OFlow, SFlow,
// TFlow), written from the callers in 037: each places the nodes of an AddFlow and straightens
// its links.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Lassalle.Flow.Layout
{
    internal static class Layers
    {
        internal const float Gap = 40;

        /// <summary>Rank of each node: longest path from a node without incoming links (cycles broken).</summary>
        internal static List<List<Node>> Build(AddFlow flow)
        {
            var rank = new Dictionary<Node, int>();
            var open = new HashSet<Node>();
            int Rank(Node n)
            {
                if (rank.TryGetValue(n, out int r)) return r;
                if (!open.Add(n)) return 0;
                r = n.m_in.Where(l => l.Org != n).Select(l => Rank(l.Org) + 1).DefaultIfEmpty(0).Max();
                open.Remove(n);
                return rank[n] = r;
            }
            foreach (Node n in flow.m_nodes) Rank(n);
            return flow.m_nodes.GroupBy(n => rank[n]).OrderBy(g => g.Key).Select(g => g.ToList()).ToList();
        }

        /// <summary>Places each layer as a centred row, one row under the other.</summary>
        internal static void Place(List<List<Node>> layers, SizeF cell)
        {
            float width = layers.Max(l => l.Sum(n => Math.Max(cell.Width, n.Size.Width + Gap)));
            float y = Gap;
            foreach (List<Node> layer in layers)
            {
                float rowW = layer.Sum(n => Math.Max(cell.Width, n.Size.Width + Gap)), rowH = Math.Max(cell.Height, layer.Max(n => n.Size.Height) + Gap);
                float x = Gap + (width - rowW) / 2;
                foreach (Node n in layer)
                {
                    float w = Math.Max(cell.Width, n.Size.Width + Gap);
                    n.Location = new PointF(x + (w - n.Size.Width) / 2, y + (rowH - n.Size.Height) / 2);
                    x += w;
                }
                y += rowH;
            }
        }

        internal static void Straighten(AddFlow flow)
        {
            foreach (Link l in flow.m_links) if (l.Org != l.Dst) l.m_inner.Clear();
        }

        internal static void Done(AddFlow flow)
        {
            flow.Invalidate();
            flow.AutoScrollPosition = Point.Empty;
        }
    }
}

namespace Lassalle.Flow.Layout.Hierarchic
{
    /// <summary>Layered layout: every link points down to a lower row.</summary>
    public class HFlow
    {
        public void Layout(AddFlow flow)
        {
            if (flow.m_nodes.Count == 0) return;
            Layers.Place(Layers.Build(flow), SizeF.Empty);
            Layers.Straighten(flow);
            Layers.Done(flow);
        }
    }
}

namespace Lassalle.Flow.Layout.Orthogonal
{
    /// <summary>Layered layout on a grid of cells, links routed with horizontal and vertical segments.</summary>
    public class OFlow
    {
        public SizeF GridSize { get; set; } = new SizeF(100, 100);
        /// <summary>Largest share (percent) of a cell's width and height a node may take; larger nodes widen the cells.</summary>
        public int NodeSizeRatio { get; set; } = 50;

        public void Layout(AddFlow flow)
        {
            if (flow.m_nodes.Count == 0) return;
            float k = 100f / Math.Max(1, NodeSizeRatio);
            var cell = new SizeF(Math.Max(GridSize.Width, flow.m_nodes.Max(n => n.Size.Width) * k), Math.Max(GridSize.Height, flow.m_nodes.Max(n => n.Size.Height) * k));
            Layers.Place(Layers.Build(flow), cell);
            Layers.Straighten(flow);
            foreach (Link l in flow.m_links)
            {
                PointF a = l.Org.Center, b = l.Dst.Center;
                if (l.Org == l.Dst || a.X == b.X || a.Y == b.Y) continue;
                float midY = (a.Y + b.Y) / 2;
                l.m_inner.Add(new PointF(a.X, midY));
                l.m_inner.Add(new PointF(b.X, midY));
            }
            Layers.Done(flow);
        }
    }
}

namespace Lassalle.Flow.Layout.Symmetric
{
    /// <summary>Spring embedder: linked nodes settle about VertexDistance apart, others push away.</summary>
    public class SFlow
    {
        public int VertexDistance { get; set; } = 100;

        public void Layout(AddFlow flow)
        {
            List<Node> nodes = flow.m_nodes;
            int count = nodes.Count;
            if (count == 0) return;
            float d = Math.Max(1, VertexDistance);
            var pos = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                double a = 2 * Math.PI * i / count;
                pos[i] = new PointF((float)(Math.Cos(a) * d * count / 4), (float)(Math.Sin(a) * d * count / 4));
            }
            var index = nodes.Select((n, i) => new { n, i }).ToDictionary(x => x.n, x => x.i);
            for (int it = 0; it < 200; it++)
            {
                var move = new PointF[count];
                for (int i = 0; i < count; i++)
                    for (int j = 0; j < count; j++)
                    {
                        if (i == j) continue;
                        float dx = pos[i].X - pos[j].X, dy = pos[i].Y - pos[j].Y, dist = Math.Max(1, (float)Math.Sqrt(dx * dx + dy * dy));
                        float f = d * d / dist / dist;
                        move[i] = new PointF(move[i].X + dx * f, move[i].Y + dy * f);
                    }
                foreach (Link l in flow.m_links)
                {
                    int i = index[l.Org], j = index[l.Dst];
                    if (i == j) continue;
                    float dx = pos[j].X - pos[i].X, dy = pos[j].Y - pos[i].Y, dist = Math.Max(1, (float)Math.Sqrt(dx * dx + dy * dy));
                    float f = dist / d;
                    move[i] = new PointF(move[i].X + dx * f, move[i].Y + dy * f);
                    move[j] = new PointF(move[j].X - dx * f, move[j].Y - dy * f);
                }
                float step = d * (1 - it / 200f) / 4;
                for (int i = 0; i < count; i++)
                {
                    float len = Math.Max(1, (float)Math.Sqrt(move[i].X * move[i].X + move[i].Y * move[i].Y));
                    pos[i] = new PointF(pos[i].X + move[i].X / len * Math.Min(len, step), pos[i].Y + move[i].Y / len * Math.Min(len, step));
                }
            }
            float minX = Enumerable.Range(0, count).Min(i => pos[i].X - nodes[i].Size.Width / 2), minY = Enumerable.Range(0, count).Min(i => pos[i].Y - nodes[i].Size.Height / 2);
            for (int i = 0; i < count; i++)
                nodes[i].Location = new PointF(pos[i].X - nodes[i].Size.Width / 2 - minX + Layers.Gap, pos[i].Y - nodes[i].Size.Height / 2 - minY + Layers.Gap);
            Layers.Straighten(flow);
            Layers.Done(flow);
        }
    }
}

namespace Lassalle.Flow.Layout.Tree
{
    /// <summary>Tree layout: each node centred above the subtree of the nodes it links to.</summary>
    public class TFlow
    {
        public void Layout(AddFlow flow)
        {
            if (flow.m_nodes.Count == 0) return;
            var placed = new HashSet<Node>();
            float nextX = Layers.Gap;
            float Place(Node n, float y)
            {
                placed.Add(n);
                var kids = n.m_out.Select(l => l.Dst).Where(c => !placed.Contains(c)).Distinct().ToList();
                kids.ForEach(c => placed.Add(c));
                float childY = y + n.Size.Height + Layers.Gap, centre;
                if (kids.Count == 0)
                {
                    centre = nextX + n.Size.Width / 2;
                    nextX += n.Size.Width + Layers.Gap;
                }
                else
                {
                    var centres = kids.Select(c => Place(c, childY)).ToList();
                    centre = (centres.First() + centres.Last()) / 2;
                    nextX = Math.Max(nextX, centre + n.Size.Width / 2 + Layers.Gap);
                }
                n.Location = new PointF(centre - n.Size.Width / 2, y);
                return centre;
            }
            foreach (Node root in flow.m_nodes.Where(n => n.m_in.All(l => l.Org == n)).Concat(flow.m_nodes).ToList())
                if (!placed.Contains(root)) Place(root, Layers.Gap);
            Layers.Straighten(flow);
            Layers.Done(flow);
        }
    }
}
