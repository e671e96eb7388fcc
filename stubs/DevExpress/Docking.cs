// Stand-in for DevExpress XtraBars.Docking (DockManager, DockPanel, ControlContainer and their events;
// assembly DevExpress.Stub), written from the Studio client's main form. Panels dock to a side of the host
// with a splitter, float in a tool window, nest as a stack or as tabs, and their layout (side, size,
// visibility) is saved to and restored from XML by panel ID.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Docking
{
    public class DockManager
    {
        private readonly ContainerControl m_pHost;
        private readonly List<DockPanel> m_aPanels = new List<DockPanel>();

        public DockManager(ContainerControl host) { m_pHost = host; }

        public ImageList Images { get; set; }
        public IList<DockPanel> Panels => m_aPanels.AsReadOnly();
        public IList<DockPanel> RootPanels => m_aPanels.Where(p => p.ParentPanel == null && p.Visibility != DockVisibility.Hidden).ToList();

        public event VisibilityChangedEventHandler VisibilityChanged;
        public event LayoutAllowEventHandler BeforeLoadLayout;

        public DockPanel AddPanel(DockingStyle dock)
        {
            DockPanel panel = Register(new DockPanel(this, null));
            panel.DockTo(m_pHost, dock);
            return panel;
        }

        public DockPanel AddPanel(Point floatLocation)
        {
            DockPanel panel = Register(new DockPanel(this, null));
            panel.Float(m_pHost.FindForm(), floatLocation);
            return panel;
        }

        internal DockPanel Register(DockPanel panel) { m_aPanels.Add(panel); return panel; }

        public void RemovePanel(DockPanel panel)
        {
            foreach (DockPanel child in panel.Children.ToArray()) RemovePanel(child);
            m_aPanels.Remove(panel);
            panel.Detach();
            panel.Dispose();
        }

        internal void RaiseVisibilityChanged(DockPanel panel, DockVisibility old) =>
            VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(panel, panel.Visibility, old));

        public void SaveLayoutToStream(Stream stream) => Layout().Save(stream);
        public void SaveLayoutToXml(string fileName) => Layout().Save(fileName);
        public void RestoreLayoutFromStream(Stream stream) => Restore(XDocument.Load(stream));
        public void RestoreLayoutFromXml(string fileName) => Restore(XDocument.Load(fileName));

        private XDocument Layout() => new XDocument(new XElement("layout", m_aPanels.Select(p => new XElement("panel",
            new XAttribute("id", p.ID), new XAttribute("text", p.Text ?? ""), new XAttribute("dock", p.DockingStyle),
            new XAttribute("width", p.Width), new XAttribute("height", p.Height), new XAttribute("visibility", p.Visibility)))));

        private void Restore(XDocument layout)
        {
            var allow = new LayoutAllowEventArgs();
            BeforeLoadLayout?.Invoke(this, allow);
            if (!allow.Allow) return;
            foreach (XElement e in layout.Root.Elements("panel"))
            {
                DockPanel panel = m_aPanels.FirstOrDefault(p => p.ID == Guid.Parse((string)e.Attribute("id")));
                if (panel == null) continue;
                if (panel.ParentPanel == null && panel.Parent != null && !(panel.Parent is Form))
                    panel.DockTo(m_pHost, (DockingStyle)Enum.Parse(typeof(DockingStyle), (string)e.Attribute("dock")));
                panel.Size = new Size((int)e.Attribute("width"), (int)e.Attribute("height"));
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("visibility"));
            }
        }
    }

    public class DockPanel : Panel
    {
        private readonly DockManager m_pManager;
        private readonly Label m_pCaption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption };
        private readonly TabControl m_pTabs = new TabControl { Dock = DockStyle.Fill };
        private Splitter m_pSplitter;
        private DockVisibility m_eVisibility = DockVisibility.Visible;
        private bool m_bTabbed;
        internal readonly List<DockPanel> Children = new List<DockPanel>();

        internal DockPanel(DockManager manager, DockPanel parent)
        {
            m_pManager = manager;
            ParentPanel = parent;
            var close = new Button { Text = "\u00d7", Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat };
            close.Click += (s, e) => Visibility = DockVisibility.Hidden;
            m_pCaption.Controls.Add(close);
            Controls.Add(ControlContainer);
            Controls.Add(m_pCaption);
        }

        public ControlContainer ControlContainer { get; } = new ControlContainer { Dock = DockStyle.Fill };
        public DockPanel ParentPanel { get; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public int ImageIndex { get; set; } = -1;
        public Size FloatSize { get; set; } = new Size(200, 200);
        public DockingStyle DockingStyle { get; private set; } = DockingStyle.Float;

        // A child shown as a tab of its parent names its tab too.
        public override string Text { get => base.Text; set { base.Text = value; m_pCaption.Text = value; if (m_pTabs.TabCount > 0) Retab(); if (Parent is TabPage page) page.Text = value; } }

        public bool Tabbed
        {
            get => m_bTabbed;
            set { m_bTabbed = value; Relayout(); }
        }

        public DockVisibility Visibility
        {
            get => m_eVisibility;
            set
            {
                if (m_eVisibility == value) return;
                DockVisibility old = m_eVisibility;
                m_eVisibility = value;
                Visible = value != DockVisibility.Hidden;
                if (m_pSplitter != null) m_pSplitter.Visible = Visible;
                if (Parent is Form floating) floating.Visible = Visible;
                m_pManager.RaiseVisibilityChanged(this, old);
            }
        }

        public new void Hide() => Visibility = DockVisibility.Hidden;
        public new void Show() => Visibility = DockVisibility.Visible;

        public DockPanel AddPanel()
        {
            DockPanel child = m_pManager.Register(new DockPanel(m_pManager, this));
            Children.Add(child);
            Relayout();
            return child;
        }

        internal void DockTo(Control host, DockingStyle dock)
        {
            Detach();
            DockingStyle = dock;
            Dock = (DockStyle)Enum.Parse(typeof(DockStyle), dock.ToString());
            m_pSplitter = new Splitter { Dock = Dock };
            // Controls added later dock first: the splitter goes in before the panel so it lies between panel and content.
            host.Controls.Add(m_pSplitter);
            host.Controls.Add(this);
            m_pSplitter.BringToFront();
            BringToFront();
            foreach (Control c in host.Controls) if (c.Dock == DockStyle.Fill) c.BringToFront();
        }

        internal void Float(Form owner, Point location)
        {
            Detach();
            var form = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.Manual, Location = location, Size = FloatSize, Owner = owner, ShowInTaskbar = false };
            Dock = DockStyle.Fill;
            form.Controls.Add(this);
            form.FormClosing += (s, e) => { e.Cancel = true; Visibility = DockVisibility.Hidden; };
            form.Show();
        }

        internal void Detach()
        {
            ParentPanel?.Children.Remove(this);
            ParentPanel?.Relayout();
            m_pSplitter?.Parent?.Controls.Remove(m_pSplitter);
            m_pSplitter = null;
            Form floating = Parent as Form;
            Parent?.Controls.Remove(this);
            floating?.Dispose();
        }

        private void Relayout()
        {
            SuspendLayout();
            Controls.Clear();
            m_pTabs.TabPages.Clear();
            if (Children.Count > 0 && m_bTabbed)
            {
                Retab();
                Controls.Add(m_pTabs);
            }
            else
            {
                Controls.Add(ControlContainer);
                foreach (DockPanel child in Children)
                {
                    child.Dock = DockStyle.Bottom;
                    child.Height = Math.Max(Height / (Children.Count + 1), 50);
                    Controls.Add(child);
                    Controls.Add(new Splitter { Dock = DockStyle.Bottom });
                }
                Controls.Add(m_pCaption);
            }
            ResumeLayout();
        }

        private void Retab()
        {
            m_pTabs.TabPages.Clear();
            AddTab(Text, ControlContainer);
            foreach (DockPanel child in Children) { child.Dock = DockStyle.Fill; AddTab(child.Text, child); }
        }

        private void AddTab(string text, Control content)
        {
            var page = new TabPage(text);
            page.Controls.Add(content);
            m_pTabs.TabPages.Add(page);
        }
    }

    public class ControlContainer : Panel { }

    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility, DockVisibility oldVisibility)
        {
            Panel = panel; Visibility = visibility; OldVisibility = oldVisibility;
        }
        public DockPanel Panel { get; }
        public DockVisibility Visibility { get; }
        public DockVisibility OldVisibility { get; }
    }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);
}

namespace DevExpress.Utils
{
    public class LayoutAllowEventArgs : EventArgs { public bool Allow { get; set; } = true; }
    public delegate void LayoutAllowEventHandler(object sender, LayoutAllowEventArgs e);
}
