// Stand-in for Lassalle AddFlow (Lassalle.Flow): the collections of nodes, links, items, points
// and images, written from the callers in 036 and 037.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Lassalle.Flow
{
    public class NodeCollection : IEnumerable
    {
        private readonly AddFlow m_flow;
        internal NodeCollection(AddFlow flow) { m_flow = flow; }
        public int Count => m_flow.m_nodes.Count;
        public Node this[int index] => m_flow.m_nodes[index];
        public int Add(Node node) { m_flow.AddNode(node); return m_flow.m_nodes.Count - 1; }
        public void Remove(Node node) => m_flow.RemoveItem(node);
        public void Clear() { foreach (Node n in m_flow.m_nodes.ToArray()) m_flow.RemoveItem(n); }
        public IEnumerator GetEnumerator() => m_flow.m_nodes.ToArray().GetEnumerator();
    }

    /// <summary>A node's outgoing, incoming or all links; Add links the node to a destination.</summary>
    public class LinkCollection : IEnumerable
    {
        private readonly Node m_node;
        private readonly List<Link> m_links;
        internal LinkCollection(Node node, List<Link> links) { m_node = node; m_links = links; }
        public int Count => m_links.Count;
        public Link this[int index] => m_links[index];
        public void Add(Link link, Node dst)
        {
            if (m_node.m_flow == null || dst == null) throw new ArgumentException("Both nodes must belong to a chart.");
            m_node.m_flow.AddLink(link, m_node, dst);
        }
        public IEnumerator GetEnumerator() => m_links.ToArray().GetEnumerator();
    }

    /// <summary>Chart items in drawing order (Items) or in selection order (SelectedItems).</summary>
    public class ItemCollection : CollectionBase
    {
        internal ItemCollection() { }
        public Item this[int index] => (Item)InnerList[index];
        public bool Contains(Item item) => InnerList.Contains(item);
        public void CopyTo(Array array, int index) => InnerList.CopyTo(array, index);
        internal int IndexOf(Item item) => InnerList.IndexOf(item);
        internal void Insert(int index, Item item) => InnerList.Insert(index, item);
        internal void Add(Item item) => InnerList.Add(item);
        internal void Remove(Item item) => InnerList.Remove(item);
        internal Item[] ToArray() => (Item[])InnerList.ToArray(typeof(Item));
    }

    /// <summary>A link's points: the origin end, the inner points, the destination end.</summary>
    public class PointCollection : IEnumerable
    {
        private readonly Link m_link;
        internal PointCollection(Link link) { m_link = link; }
        public int Count => m_link.m_inner.Count + 2;
        public PointF this[int index]
        {
            get => m_link.GetPoints()[index];
            set { if (index > 0 && index <= m_link.m_inner.Count) m_link.m_inner[index - 1] = value; m_link.m_flow?.Invalidate(); }
        }
        /// <summary>Adds an inner point just before the destination end.</summary>
        public void Add(PointF point) { m_link.m_inner.Add(point); m_link.m_flow?.Invalidate(); }
        public void Remove(int index) { m_link.m_inner.RemoveAt(index - 1); m_link.m_flow?.Invalidate(); }
        public void Clear() { m_link.m_inner.Clear(); m_link.m_flow?.Invalidate(); }
        public IEnumerator GetEnumerator() => m_link.GetPoints().GetEnumerator();
    }

    public class ImageItem
    {
        internal ImageItem(Image image) { Image = image; }
        public Image Image { get; }
    }

    public class ImagesCollection
    {
        private readonly List<ImageItem> m_images = new List<ImageItem>();
        public int Count => m_images.Count;
        public ImageItem this[int index] => m_images[index];
        public int Add(Image image) { m_images.Add(new ImageItem(image)); return m_images.Count - 1; }
        public int Add(ImageItem item) => Add(item.Image);
        public void Clear() => m_images.Clear();
    }
}
