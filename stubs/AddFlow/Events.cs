// Stand-in for Lassalle AddFlow (Lassalle.Flow): event arguments and delegates, written from the
// callers in 036 and 037. The delegates are nested in AddFlow: callers name them as
// AddFlow.XxxEventHandler or, after `using static Lassalle.Flow.AddFlow;`, by their simple name.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Lassalle.Flow
{
    public class DiagramOwnerDrawEventArgs : EventArgs
    {
        internal DiagramOwnerDrawEventArgs(Graphics g) { Graphics = g; }
        public Graphics Graphics { get; }
    }

    public class NodeOwnerDrawEventArgs : EventArgs
    {
        internal NodeOwnerDrawEventArgs(Graphics g, Node node, NodeDrawFlags flags) { Graphics = g; Node = node; Flags = flags; }
        public Graphics Graphics { get; }
        public Node Node { get; }
        /// <summary>What the chart still draws after the handler; a handler clears what it drew itself.</summary>
        public NodeDrawFlags Flags { get; set; }
    }

    public class LinkOwnerDrawEventArgs : EventArgs
    {
        internal LinkOwnerDrawEventArgs(Graphics g, Link link, LinkDrawFlags flags) { Graphics = g; Link = link; Flags = flags; }
        public Graphics Graphics { get; }
        public Link Link { get; }
        public LinkDrawFlags Flags { get; set; }
    }

    public class BeforeAddLinkEventArgs : EventArgs
    {
        internal BeforeAddLinkEventArgs(Node org, Node dst) { Org = org; Dst = dst; }
        public Node Org { get; }
        public Node Dst { get; }
        /// <summary>Set Cancel.Cancel to stop the chart from adding the link the user drew.</summary>
        public CancelEventArgs Cancel { get; } = new CancelEventArgs();
    }

    public class BeforeEditEventArgs : EventArgs
    {
        internal BeforeEditEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }

    public class AfterEditEventArgs : EventArgs
    {
        internal AfterEditEventArgs(Node node, string text) { Node = node; Text = text; }
        public Node Node { get; }
        /// <summary>The edited text; the node takes it when the handlers return.</summary>
        public string Text { get; set; }
    }

    public partial class AddFlow
    {
        public delegate void DiagramOwnerDrawEventHandler(object sender, DiagramOwnerDrawEventArgs e);
        public delegate void NodeOwnerDrawEventHandler(object sender, NodeOwnerDrawEventArgs e);
        public delegate void LinkOwnerDrawEventHandler(object sender, LinkOwnerDrawEventArgs e);
        public delegate void BeforeAddLinkEventHandler(object sender, BeforeAddLinkEventArgs e);
        public delegate void BeforeEditEventHandler(object sender, BeforeEditEventArgs e);
        public delegate void AfterEditEventHandler(object sender, AfterEditEventArgs e);

        public event DiagramOwnerDrawEventHandler DiagramOwnerDraw;
        public event NodeOwnerDrawEventHandler NodeOwnerDraw;
        public event LinkOwnerDrawEventHandler LinkOwnerDraw;
        public event BeforeAddLinkEventHandler BeforeAddLink;
        public event BeforeEditEventHandler BeforeEdit;
        public event AfterEditEventHandler AfterEdit;
    }
}
