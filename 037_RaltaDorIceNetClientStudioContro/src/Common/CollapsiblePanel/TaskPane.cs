using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    /// <summary>
    /// A scrolling pane of collapsible sections (Expando) stacked from top to bottom, in the manner
    /// of the Windows XP explorer bar.
    /// </summary>
    public class TaskPane : Panel
    {
        public TaskPane()
        {
            Expandos = new ExpandoCollection(this);
            BackColor = SystemColors.Window;
        }

        public ExpandoCollection Expandos { get; private set; }

        internal void LayoutExpandos()
        {
            // AutoScrollPosition.Y is zero or negative, so the sections move with the scroll;
            // scrolled down by 50, the first section's top is -46.
            int y = AutoScrollPosition.Y + 4;
            foreach (Expando expando in Expandos)
            {
                // Clamped so a pane narrower than the two 4-pixel margins never gets a negative
                // width; each section keeps its own height.
                expando.SetBounds(4, y, Math.Max(0, ClientSize.Width - 8), expando.Height);
                // With heights 25 and 100, the tops come out at 4 and 33, and the next one at 137.
                y += expando.Height + 4;
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutExpandos();
        }

        public class ExpandoCollection : IEnumerable<Expando>
        {
            private readonly TaskPane m_pPane;
            private readonly List<Expando> m_aExpandos = new List<Expando>();

            internal ExpandoCollection(TaskPane pPane) { m_pPane = pPane; }

            public int Count => m_aExpandos.Count;
            public Expando this[int index] => m_aExpandos[index];

            public void Add(Expando expando)
            {
                m_aExpandos.Add(expando);
                // Collapsing or expanding changes the height, so the whole stack is placed again.
                expando.SizeChanged += (s, e) => m_pPane.LayoutExpandos();
                m_pPane.Controls.Add(expando);
                m_pPane.LayoutExpandos();
            }

            public void Clear()
            {
                foreach (Expando expando in m_aExpandos)
                    m_pPane.Controls.Remove(expando);
                m_aExpandos.Clear();
            }

            public IEnumerator<Expando> GetEnumerator() => m_aExpandos.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>
    /// A section with a title bar that expands to show its items or collapses to the title bar; a
    /// click on the title raises Click and then toggles the section.
    /// </summary>
    public class Expando : Panel
    {
        private const int c_headerHeight = 25;
        private readonly Label m_pHeader = new Label();
        private readonly Panel m_pItems = new Panel();
        private bool m_collapsed;
        private int m_expandedHeight = 100;

        public Expando()
        {
            m_pHeader.Dock = DockStyle.Top;
            m_pHeader.Height = c_headerHeight;
            m_pHeader.Font = new Font(Font, FontStyle.Bold);
            m_pHeader.BackColor = SystemColors.ActiveCaption;
            m_pHeader.ForeColor = SystemColors.ActiveCaptionText;
            m_pHeader.TextAlign = ContentAlignment.MiddleLeft;
            // Click is raised before the toggle, so its handlers still see the old state.
            m_pHeader.Click += (s, e) =>
            {
                OnClick(e);
                if (m_collapsed) Expand(); else Collapse();
            };
            m_pItems.Dock = DockStyle.Fill;
            Controls.Add(m_pItems);
            // Added after the Fill panel so it is docked first and the items fill only the space
            // below the header.
            Controls.Add(m_pHeader);
            Height = m_expandedHeight;
        }

        public override string Text
        {
            get { return m_pHeader.Text; }
            set { m_pHeader.Text = value; }
        }

        /// <summary>The controls shown in the section.</summary>
        public Control.ControlCollection Items => m_pItems.Controls;

        /// <summary>Sections open at once here; nothing animates.</summary>
        public bool Animating => false;

        public int ExpandedHeight
        {
            get { return m_expandedHeight; }
            set
            {
                // While collapsed, the new height is only stored and takes effect on the next
                // expand.
                m_expandedHeight = value;
                if (!m_collapsed)
                    Height = value;
            }
        }

        public bool Collapsed
        {
            get { return m_collapsed; }
            set
            {
                m_collapsed = value;
                m_pItems.Visible = !value;
                // A collapsed section is exactly as tall as its header.
                Height = value ? c_headerHeight : m_expandedHeight;
                (value ? StateChanged_Collapse : StateChanged_Expand)?.Invoke(this, new ExpandoEventArgs(this));
            }
        }

        public void Expand() { Collapsed = false; }
        public void Collapse() { Collapsed = true; }

        private event ExpandoEventHandler StateChanged_Expand;
        private event ExpandoEventHandler StateChanged_Collapse;
    }

    public class ExpandoEventArgs : EventArgs
    {
        public ExpandoEventArgs(Expando expando) { Expando = expando; }
        public Expando Expando { get; private set; }
        public bool Collapsed => Expando.Collapsed;
    }
}
