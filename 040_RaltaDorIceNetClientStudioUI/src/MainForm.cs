/*
 * Hosts pluggable IControl views in one main window, either as pages of a tab control or as
 * DevExpress dock panels (docked, tabbed or floating), and keeps each page or panel's caption and
 * icon matched to its control. A host is expected to call SetToolBar before anything touches
 * docking, because it creates the DockManager that every panel lookup uses, and to set DataService
 * before the form loads. Removal requests from the close button, Ctrl+W, hiding a panel or
 * RemoveControl are routed through BeforeControlRemove, which can cancel them. Maximize mode swaps
 * one control in for the main panel and snapshots the dock layout so the second call can restore
 * it, while the m_maximizing flag suppresses removal events during the swap.
 */
using System.ComponentModel;
using System.Security.Cryptography;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.UI;

public class MainForm : Form, IMainForm
{
    /// <summary>
    /// Builds the designer panel first, so the tab control can be added into it. The shared image
    /// list is created last and serves both the tab control and the dock manager.
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
        InitializeTabControl();

        m_contentImageList = new ImageList();
        m_contentImageList.ColorDepth = ColorDepth.Depth24Bit;
    }

    public event ControlEventHandler? SelectedTabChanged;
    public event ControlCancelEventHandler? BeforeControlRemove;
    public event ControlEventHandler? AfterControlAdded;

    /// <summary>
    /// Places a fill-docked tab control inside the main panel. Close-button and middle-click both
    /// end in the same close handler, and page changes are raised as SelectedTabChanged.
    /// </summary>
    public void InitializeTabControl()
    {
        m_pTabControl = new XtraTabControl();
        m_pTabControl.Dock = DockStyle.Fill;
        m_pTabControl.ClosePageButtonShowMode = ClosePageButtonShowMode.InActiveTabPageHeader;
        m_pTabControl.CloseButtonClick += m_pTabControl_CloseButtonClick;
        m_pTabControl.SelectedPageChanged += m_pTabControl_SelectedPageChanged;
        m_pTabControl.TabMiddleClick += m_pTabControl_MiddleMouseButtonClick;
        m_pTabControl.TabMiddleClickFiringMode = DevExpress.XtraTab.TabMiddleClickFiringMode.MouseDown;

        m_pMainPanel.Controls.Add(m_pTabControl);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebProxy.IDataService? DataService { get; set; }

    /// <summary>
    /// Ctrl+W closes the selected tab through the same path as the close button. The key is still
    /// passed to the base class, so it is not marked as handled.
    /// </summary>
    protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == (Keys.W | Keys.Control))//CTRL+W
        {
            m_pTabControl_CloseButtonClick(null, EventArgs.Empty);
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// A control counts as hosted when some tab page or dock panel has it as its first child. Null
    /// yields false.
    /// </summary>
    public Boolean Contains(IControl control)
    {
        return control is not null && (ControlGetTabPage(control) is not null || ControlGetDockPanel(control) is not null);
    }

    /// <summary>
    /// Tab-hosted controls come first, followed by dock-hosted ones; each property builds a fresh
    /// array on every call.
    /// </summary>
    public IControl[] AllControls
    {
        get
        {
            var controls = new List<IControl>(TabControls.Length + DockControls.Length);
            controls.AddRange(TabControls);
            controls.AddRange(DockControls);
            return controls.ToArray();
        }
    }

    public IControl[] TabControls
    {
        get
        {
            var controls = new List<IControl>();
            foreach (XtraTabPage page in m_pTabControl.TabPages)
            {
                if (page.Controls.Count > 0 && page.Controls[0] is IControl)
                {
                    controls.Add((IControl)page.Controls[0]);
                }
            }
            return controls.ToArray();
        }
    }

    /// <summary>
    /// Only the first child of each panel's container is considered, and only when it implements
    /// IControl. Panels with no container or an empty container are skipped.
    /// </summary>
    public IControl[] DockControls
    {
        get
        {
            var controls = new List<IControl>();
            foreach (DockPanel panel in m_pDockMng.Panels)
            {
                if (panel.ControlContainer is { } container && container.Controls.Count > 0 && container.Controls[0] is IControl)
                {
                    controls.Add((IControl)container.Controls[0]);
                }
            }
            return controls.ToArray();
        }
    }

    /// <summary>
    /// Returns null when no page is selected or the selected page's first child is not an IControl.
    /// </summary>
    public IControl? SelectedTabControl
    {
        get
        {
            if (m_pTabControl.SelectedTabPage != null && m_pTabControl.SelectedTabPage.Controls.Count > 0 && m_pTabControl.SelectedTabPage.Controls[0] is IControl)
            {
                return (IControl)m_pTabControl.SelectedTabPage.Controls[0];
            }
            return null;
        }
    }

    /// <summary>
    /// Opens the control in a new floating panel placed 100 pixels right of and below the form's
    /// location, with both docked and floating size set to s.
    /// </summary>
    public void DisplayControl(IControl c, Size s)
    {
        Point location = new Point(base.Location.X + 100, base.Location.Y + 100);
        var pPanel = m_pDockMng.AddPanel(location);
        pPanel.Size = s;
        pPanel.FloatSize = s;
        pPanel.Text = c.Title;
        c.Dock = DockStyle.Fill;
        pPanel.ControlContainer.Controls.Add((Control)c);

        // Images are appended to the shared list, so the new image's index is Count - 1; with two
        // images already present it gets index 2.
        if (c.Image is not null)
        {
            m_contentImageList.Images.Add(c.Image);
            m_pDockMng.Images = m_contentImageList;
            pPanel.ImageIndex = m_contentImageList.Images.Count - 1;
        }
    }

    /// <summary>
    /// Float places the control in a floating panel at offset 100,100; any other style wraps it in
    /// a new tab page that becomes the selected page.
    /// </summary>
    public void DisplayControl(IControl c, DisplayStyle displayStyle)
    {
        if (displayStyle == DisplayStyle.Float)
        {
            CreateFloatingPanelAt(c, 100, 100);
        }
        else
        {
            XtraTabPage pPage = new XtraTabPage();
            pPage.Text = c.Title;
            c.Dock = DockStyle.Fill;
            pPage.Controls.Add((Control)c);

            if (c.Image is not null)
            {
                m_contentImageList.Images.Add(c.Image);
                m_pTabControl.Images = m_contentImageList;
                pPage.ImageIndex = m_contentImageList.Images.Count - 1;
            }

            // Any exception from adding or selecting the page is swallowed, leaving the page
            // unadded or unselected without notice.
            try
            {
                m_pTabControl.TabPages.Add(pPage);
                m_pTabControl.SelectedTabPage = pPage;
            }
            catch { }
        }

        // Subscribed for both styles so later title changes update the caption of whichever page
        // or panel hosts the control.
        c.TitleChanged += Control_TitleChanged;
    }

    /// <summary>
    /// Each non-null side array becomes its own docked group; sides are filled in the order left,
    /// right, bottom.
    /// </summary>
    public void DisplayControls(CWindowOrder windowOrder)
    {
        if (windowOrder.Left is not null) { DisplayControls(windowOrder.Left, DockingStyle.Left); }
        if (windowOrder.Right is not null) { DisplayControls(windowOrder.Right, DockingStyle.Right); }
        if (windowOrder.Bottom is not null) { DisplayControls(windowOrder.Bottom, DockingStyle.Bottom); }
    }

    /// <summary>
    /// The first loop creates one panel per window: the first is docked to the given side and each
    /// later one is added to the previous panel. Left and right panels get width 250. ControlAdded
    /// is hooked before any control is inserted, so AfterControlAdded fires for every control
    /// placed here.
    /// </summary>
    private void DisplayControls(CWindow[] aWindow, DockingStyle state)
    {
        DockPanel? pPanel = null;
        List<DockPanel> panels = new List<DockPanel>();

        for (int i = 0; i < aWindow.Length; i++)
        {
            if (pPanel is null)
            {
                pPanel = m_pDockMng.AddPanel(state);
            }
            else
            {
                pPanel = pPanel.AddPanel();
            }
            if (state == DockingStyle.Left || state == DockingStyle.Right)
            {
                pPanel.Width = 250;
            }

            pPanel.ControlContainer.ControlAdded += pDockWindow_ControlAdded;
            panels.Add(pPanel);
        }

        // The first control of a window goes into that window's panel. Each further control gets a
        // new panel added to the previously filled one, and that panel's parent is marked Tabbed;
        // a window with three controls therefore yields three panels under tabbed parents.
        for (int a = 0; a < aWindow.Length; a++)
        {
            CWindow pWindow = aWindow[a];
            DockPanel? pChildPanel = null;

            for (int i = 0; i < pWindow.Controls.Length; i++)
            {
                IControl pControl = pWindow.Controls[i];
                Control? pSubControl = pControl as Control;
                if (pChildPanel is null)
                {
                    pChildPanel = panels[a];
                }
                else
                {
                    pChildPanel = pChildPanel.AddPanel();
                    pChildPanel.ParentPanel!.Tabbed = true;
                    pChildPanel.ControlContainer.ControlAdded += pDockWindow_ControlAdded;
                }

                pChildPanel.Text = pControl.Title;
                // The panel ID is the MD5 of the title, so equal titles yield equal IDs;
                // InformControlsHidenByLoadConfig later compares against this value.
                pChildPanel.ID = StringToGuid(pControl.Title);
                pSubControl!.Dock = DockStyle.Fill;
                pChildPanel.ControlContainer.Controls.Add(pSubControl);
                if (pControl.Image is not null)
                {
                    m_contentImageList.Images.Add(pControl.Image);
                    m_pDockMng.Images = m_contentImageList;
                    pChildPanel.ImageIndex = m_contentImageList.Images.Count - 1;
                }

                pControl.TitleChanged += Control_TitleChanged;
            }
        }
    }

    /// <summary>
    /// Cascades floating panels diagonally. The first lands at form location +100,+100, the next at
    /// +120,+120, and so on in 20-pixel steps.
    /// </summary>
    public void RestorePanels(List<IControl> controlsToRestore)
    {
        int offset = 100;
        foreach (IControl control in controlsToRestore)
        {
            CreateFloatingPanelAt(control, offset, offset);
            offset += 20;
        }
    }

    /// <summary>
    /// Offsets are relative to the form's location, not the screen origin. The ID derived from the
    /// title lets a panel still be matched after a layout is saved and restored.
    /// </summary>
    private void CreateFloatingPanelAt(IControl control, int x, int y)
    {
        Point location = new Point(base.Location.X + x, base.Location.Y + y);
        var panel = m_pDockMng.AddPanel(location);
        panel.Text = control.Title;
        panel.ID = StringToGuid(control.Title);
        control.Dock = DockStyle.Fill;
        panel.ControlContainer.Controls.Add((Control)control);

        if (control.Image is not null)
        {
            m_contentImageList.Images.Add(control.Image);
            m_pDockMng.Images = m_contentImageList;
            panel.ImageIndex = m_contentImageList.Images.Count - 1;
        }
    }

    /// <summary>
    /// Only tab pages are marked. Unsaved content adds one trailing asterisk, and saving strips a
    /// single trailing asterisk. Each step checks the last character first, so repeated calls with
    /// the same flag change nothing.
    /// </summary>
    public void ControlContentIsSaved(IControl? pControl, Boolean isSaved)
    {
        XtraTabPage? pPage = ControlGetTabPage(pControl);
        if (pPage is not null)
        {
            if (isSaved)
            {
                if (pPage.Text.EndsWith(c_isSavedSign.ToString()))
                {
                    pPage.Text = pPage.Text.Substring(0, pPage.Text.Length - 1);
                }
            }
            else
            {
                if (!pPage.Text.EndsWith(c_isSavedSign.ToString()))
                {
                    pPage.Text += "*";
                }
            }
        }
    }

    /// <summary>
    /// Wraps the page caption in parentheses. Calling this twice nests them, e.g. "Doc" becomes
    /// "((Doc))".
    /// </summary>
    public void ControlContentIsPreview(IControl? pControl)
    {
        XtraTabPage? pPage = ControlGetTabPage(pControl);
        if (pPage is not null)
        {
            pPage.Text = "(" + pPage.Text + ")";
        }
    }

    /// <summary>
    /// A tab page takes precedence: a control found as a page is selected, otherwise its dock panel
    /// is brought to front. Nothing happens if it is not hosted.
    /// </summary>
    public void SelectControl(IControl? pControl)
    {
        XtraTabPage? pPage = ControlGetTabPage(pControl);
        DockPanel? pPanel = ControlGetDockPanel(pControl);

        if (pPage != null)
        {
            m_pTabControl.SelectedTabPage = pPage;
        }
        else if (pPanel != null)
        {
            pPanel.BringToFront();
        }
    }

    /// <summary>
    /// BeforeControlRemove is raised only when the control is hosted, the event has subscribers and
    /// no maximize swap is in progress; a handler setting Cancel keeps the control. A tab page is
    /// removed in preference to a dock panel.
    /// </summary>
    public void RemoveControl(IControl? control)
    {
        XtraTabPage? pPage = ControlGetTabPage(control);
        DockPanel? pPanel = ControlGetDockPanel(control);

        if (pPage is not null || pPanel is not null)
        {
            bool pCancelClose = false;
            if (BeforeControlRemove is not null && !m_maximizing)
            {
                var pArguments = new ControlCancelEventArgs(control!);
                BeforeControlRemove(this, pArguments);
                pCancelClose = pArguments.Cancel;
            }

            if (!pCancelClose)
            {
                if (pPage is not null)
                {
                    m_pTabControl.TabPages.Remove(pPage);
                }
                else
                    m_pDockMng.RemovePanel(pPanel!);
            }
        }
    }

    /// <summary>
    /// Passing null makes MaximizeControl hide all panels without moving a control in. The tab area
    /// stays visible and the layout snapshot is taken, so a second call restores it.
    /// </summary>
    public void MaximizeTabControl()
    {
        MaximizeControl(null);
    }

    private const Char c_isSavedSign = '*';
    /// <summary>
    /// Layout snapshot taken on entering maximize mode and restored when leaving it.
    /// </summary>
    private Byte[]? m_pTmpConfig = null;
    private Boolean m_maximizeMode = false;
    /// <summary>
    /// True only while MaximizeControl runs. While it is set, remove and close paths skip
    /// BeforeControlRemove, so hiding panels for the swap neither asks the host nor removes panels.
    /// </summary>
    private Boolean m_maximizing = false;
    private IControl? m_pMaximizedControl = null;
    private DockPanel? m_pMaximizedControlPanel = null;

    public void BeginMaximize()
    {
        m_maximizing = true;
    }

    public void EndMaximize()
    {
        m_maximizing = false;
    }

    /// <summary>
    /// Toggles maximize mode. On entering, the layout is captured before HideAll, because hidden
    /// panels would otherwise be saved as hidden; the control then replaces the main panel inside
    /// the toolbar's content area. On leaving, the control goes back to its remembered dock panel,
    /// the main panel returns, and the saved layout is restored. The try/finally ensures
    /// m_maximizing is cleared even if a step throws.
    /// </summary>
    public void MaximizeControl(IControl? pControl)
    {
        BeginMaximize();
        try
        {
            if (!m_maximizeMode)
            {
                m_pTmpConfig = DesktopConfig;
                HideAll();
                if (pControl is not null)
                {
                    m_pMaximizedControlPanel = ControlGetDockPanel(pControl);
                    m_pToolBar.ContentPanel.Controls.Remove(m_pMainPanel);
                    m_pToolBar.ContentPanel.Controls.Add(pControl as Control);
                }
                m_maximizeMode = true;
                m_pMaximizedControl = pControl;
            }
            else
            {
                // restore window configuration
                if (!m_pToolBar.ContentPanel.Controls.Contains(m_pMainPanel))
                {
                    // Relies on the panel found when maximizing; a tab-hosted control has no dock
                    // panel, so this value was null for it.
                    m_pMaximizedControlPanel!.ControlContainer!.Controls.Add(m_pMaximizedControl as Control);
                    m_pToolBar.ContentPanel.Controls.Remove(m_pMaximizedControl as Control);
                    m_pToolBar.ContentPanel.Controls.Add(m_pMainPanel);
                }
                m_pMainPanel.BringToFront();

                if (m_pTmpConfig is not null)
                {
                    using (MemoryStream pStream = new MemoryStream(m_pTmpConfig))
                    {
                        m_pDockMng.RestoreLayoutFromStream(pStream);
                    }
                }
                m_maximizeMode = false;
            }
        }
        finally
        {
            EndMaximize();
        }
    }

    /// <summary>
    /// Removes the current menu strip before adding the new one at the top, so only one
    /// MainMenuStrip is ever attached.
    /// </summary>
    public void SetMenuStrip(MenuStrip pMenuStrip)
    {
        if (MainMenuStrip != null)
        {
            Controls.Remove(MainMenuStrip);
        }
        pMenuStrip.Dock = DockStyle.Top;
        Controls.Add(pMenuStrip);
        MainMenuStrip = pMenuStrip;
    }

    /// <summary>
    /// Replaces any previous status bar; the new control is docked to the bottom of the form.
    /// </summary>
    public void SetStatusBar(Control control)
    {
        if (m_pStatusBar != null)
        {
            Controls.Remove(m_pStatusBar);
        }
        control.Dock = DockStyle.Bottom;
        Controls.Add(control);
        m_pStatusBar = control;
    }

    /// <summary>
    /// The main panel is moved into the toolbar's content area, and a new DockManager is bound to
    /// it there. Every docking method depends on this DockManager, so this must run before any of
    /// them. Calling it again creates a second manager, and panels owned by the first are not
    /// carried over.
    /// </summary>
    public void SetToolBar(ToolStripContainer pToolBar)
    {
        if (m_pToolBar != null)
        {
            Controls.Remove(m_pToolBar);
        }
        pToolBar.Dock = DockStyle.Fill;
        Controls.Add(pToolBar);
        pToolBar.ContentPanel.Controls.Add(m_pMainPanel);

        m_pDockMng = new DockManager(m_pMainPanel);
        m_pDockMng.VisibilityChanged += m_pDockMng_VisibilityChanged;
        m_pDockMng.BeforeLoadLayout += m_pDockMng_BeforeLoadLayout;

        m_pToolBar = pToolBar;
    }

    public void HideAll()
    {
        int i = 0;
        while (i < m_pDockMng.RootPanels.Count)
        {
            m_pDockMng.RootPanels[i].Hide();
        }
    }

    /// <summary>
    /// Shows only panels with no parent panel, since nested panels follow their root.
    /// </summary>
    public void ShowAll()
    {
        for (int i = 0; i < m_pDockMng.Panels.Count; i++)
        {
            DockPanel pPanel = m_pDockMng.Panels[i];
            if (pPanel.ParentPanel is null)
            {
                pPanel.Show();
            }
        }
    }

    /// <summary>
    /// Linear search matching by reference against the first child of each panel's container;
    /// returns null when nothing matches.
    /// </summary>
    private DockPanel? ControlGetDockPanel(IControl? control)
    {
        foreach (DockPanel pPanel in m_pDockMng.Panels)
        {
            if (pPanel.ControlContainer is { } container &&
                container.Controls.Count > 0 &&
                container.Controls[0] == control)
            {
                return pPanel;
            }
        }
        return null;
    }

    private XtraTabPage? ControlGetTabPage(IControl? control)
    {
        foreach (XtraTabPage pPage in m_pTabControl.TabPages)
        {
            if (pPage.Controls.Count > 0 && pPage.Controls[0] == control)
            {
                return pPage;
            }
        }
        return null;
    }

    /// <summary>
    /// Dock layout as raw bytes through a memory stream; the setter applies a layout produced by
    /// the getter.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Byte[] DesktopConfig
    {
        get
        {
            using (MemoryStream pStream = new MemoryStream())
            {
                m_pDockMng.SaveLayoutToStream(pStream);
                return pStream.ToArray();
            }
        }
        set
        {
            using (MemoryStream pStream = new MemoryStream(value))
            {
                m_pDockMng.RestoreLayoutFromStream(pStream);
            }
        }
    }

    /// <summary>
    /// Skipped while maximized so the temporary layout with hidden panels is never written to the
    /// file.
    /// </summary>
    public void SaveConfig(String fileName)
    {
        if (!m_maximizeMode)
        {
            m_pDockMng.SaveLayoutToXml(fileName);
        }
    }

    /// <summary>
    /// Leaves maximize mode first so the restored layout is not overwritten later by the snapshot.
    /// Any failure while loading is swallowed, so a missing or broken file leaves the current
    /// layout unchanged.
    /// </summary>
    public void LoadConfig(String fileName)
    {
        try
        {
            if (m_maximizeMode)
            {
                MaximizeControl(m_pMaximizedControl);
            }
            m_pDockMng.RestoreLayoutFromXml(fileName);
            RestoreImageLists();
            InformControlsHidenByLoadConfig();
        }
        catch { }
    }

    /// <summary>
    /// Same sequence as the file overload, except that exceptions reach the caller.
    /// </summary>
    public void LoadConfig(Stream pStream)
    {
        if (m_maximizeMode)
        {
            MaximizeControl(m_pMaximizedControl);
        }
        m_pDockMng.RestoreLayoutFromStream(pStream);
        RestoreImageLists();
        InformControlsHidenByLoadConfig();
    }

    private List<IControl>? m_aDockControls = null;

    /// <summary>
    /// Records which controls were docked before the layout is replaced, so
    /// InformControlsHidenByLoadConfig can tell which ones the new layout dropped.
    /// </summary>
    private void m_pDockMng_BeforeLoadLayout(object? sender, DevExpress.Utils.LayoutAllowEventArgs e)
    {
        m_aDockControls = new List<IControl>(DockControls);
    }

    /// <summary>
    /// Restoring a layout drops panel images, so they are re-added from each hosted control. The
    /// shared list only grows, so each load appends another copy of every image.
    /// </summary>
    private void RestoreImageLists()
    {
        foreach (DockPanel pPanel in m_pDockMng.Panels)
        {
            if (pPanel.ControlContainer is { } container &&
                container.Controls.Count > 0 &&
                container.Controls[0] is IControl)
            {
                IControl control = (IControl)container.Controls[0];

                if (control is not null && control.Image is not null)
                {
                    m_contentImageList.Images.Add(control.Image);
                    m_pDockMng.Images = m_contentImageList;
                    pPanel.ImageIndex = m_contentImageList.Images.Count - 1;
                }
            }
        }
    }

    /// <summary>
    /// For each control docked before the load and no longer hosted, BeforeControlRemove is raised
    /// with no cancel honored. Empty panels are then removed only when their ID equals the MD5 of
    /// their caption, i.e. panels created here for a control that did not come back. The backwards
    /// loop keeps indexes valid while removing.
    /// </summary>
    private void InformControlsHidenByLoadConfig()
    {
        if (BeforeControlRemove is not null && !m_maximizing)
        {
            foreach (IControl control in m_aDockControls!)
            {
                if (!Contains(control))
                {
                    ControlCancelEventArgs pArguments = new ControlCancelEventArgs(control);
                    BeforeControlRemove(this, pArguments);
                }
            }

            // if control failed to restore, remove it
            for (int i = m_pDockMng.Panels.Count - 1; i >= 0; i--)
            {
                DockPanel p = m_pDockMng.Panels[i];
                if (p.ControlContainer is null || p.ControlContainer.Controls.Count == 0)
                {
                    if (p.ID == StringToGuid(p.Text))
                    {
                        m_pDockMng.RemovePanel(p);
                    }
                }
            }
        }
        m_aDockControls = null;
    }

    /// <summary>
    /// Designer-style setup of the main panel and form; it also hooks MainForm_Load, which needs
    /// DataService already assigned.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.m_pMainPanel = new System.Windows.Forms.UserControl();
        this.SuspendLayout();
        // 
        // m_pMainPanel
        // 
        this.m_pMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.m_pMainPanel.Location = new System.Drawing.Point(0, 0);
        this.m_pMainPanel.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
        this.m_pMainPanel.Name = "m_pMainPanel";
        this.m_pMainPanel.Size = new System.Drawing.Size(1113, 719);
        this.m_pMainPanel.TabIndex = 1;
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(1113, 719);
        this.Controls.Add(this.m_pMainPanel);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
        this.Name = "MainForm";
        this.Text = "MainForm";
        this.Load += MainForm_Load;
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Selects the clicked page first, because the close handler always acts on the selected page.
    /// </summary>
    private void m_pTabControl_MiddleMouseButtonClick(object sender, DevExpress.XtraTab.ViewInfo.PageEventArgs e)
    {
        m_pTabControl.SelectedTabPage = e.Page;

        m_pTabControl_CloseButtonClick(sender, e);
    }

    /// <summary>
    /// Closes the selected page, not necessarily the one whose button was clicked. The page is
    /// removed only when BeforeControlRemove has subscribers, maximizing is off and no handler
    /// cancels. Without subscribers, nothing is closed.
    /// </summary>
    private void m_pTabControl_CloseButtonClick(object? sender, EventArgs e)
    {
        if (m_pTabControl.SelectedTabPage is not null)
        {
            if (BeforeControlRemove is not null && !m_maximizing)
            {
                ControlCancelEventArgs pArguments = new ControlCancelEventArgs(m_pTabControl.SelectedTabPage.Controls[0] as IControl);
                BeforeControlRemove(this, pArguments);
                if (!pArguments.Cancel)
                {
                    m_pTabControl.TabPages.Remove(m_pTabControl.SelectedTabPage);
                }
            }
        }
    }

    /// <summary>
    /// Assumes the selected page's first child is an IControl; the cast throws otherwise.
    /// </summary>
    private void m_pTabControl_SelectedPageChanged(object? sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
        if (m_pTabControl.SelectedTabPage is not null && SelectedTabChanged is not null)
        {
            SelectedTabChanged(this, new ControlEventArgs((IControl)m_pTabControl.SelectedTabPage.Controls[0]));
        }
    }

    /// <summary>
    /// Dock panels are checked before tab pages. A sender that is not a hosted IControl leaves
    /// every caption unchanged.
    /// </summary>
    private void Control_TitleChanged(object? sender, EventArgs e)
    {
        IControl? control = sender as Control as IControl;
        DockPanel? dockPanel;
        if ((dockPanel = ControlGetDockPanel(control)) is not null)
        {
            dockPanel.Text = control!.Title;
        }
        else
        {
            XtraTabPage? pPage;
            if ((pPage = ControlGetTabPage(control)) is not null)
            {
                pPage.Text = control!.Title;
            }
        }
    }

    /// <summary>
    /// Hiding a panel that holds an IControl asks BeforeControlRemove. Cancel restores the previous
    /// visibility; otherwise the panel is removed outright, so a closed panel does not linger
    /// hidden. During maximize nothing is asked and hidden panels are kept for the restore.
    /// </summary>
    private void m_pDockMng_VisibilityChanged(object? sender, VisibilityChangedEventArgs e)
    {
        ControlContainer? pControlContainer = e.Panel.ControlContainer;

        if (pControlContainer is not null)
        {
            if (e.Visibility == DockVisibility.Hidden)
            {
                if (BeforeControlRemove is not null && !m_maximizing)
                {
                    Boolean pCancelClose = false;
                    if (pControlContainer.Controls.Count > 0 && pControlContainer.Controls[0] is IControl)
                    {
                        ControlCancelEventArgs pArguments = new ControlCancelEventArgs((IControl)pControlContainer.Controls[0]);
                        BeforeControlRemove(this, pArguments);
                        pCancelClose = pArguments.Cancel;
                    }

                    if (pCancelClose)
                    {
                        e.Panel.Visibility = e.OldVisibility;
                    }
                    else
                    {
                        m_pDockMng.RemovePanel(e.Panel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards controls inserted into dock containers set up by DisplayControls as
    /// AfterControlAdded; other children are ignored.
    /// </summary>
    private void pDockWindow_ControlAdded(object? sender, System.Windows.Forms.ControlEventArgs e)
    {
        if (AfterControlAdded is not null && e.Control is not null && e.Control is IControl)
        {
            AfterControlAdded(this, new ControlEventArgs((IControl)e.Control as IControl));
        }
    }

    public void ShowWaitCursor()
    {
        Cursor = Cursors.WaitCursor;
    }

    public void ShowDefaultCursor()
    {
        Cursor = Cursors.Default;
    }

    /// <summary>
    /// Applies the shared style and subscribes to dependency requests. The host answers with an
    /// OK/Cancel prompt, and Cancel sets e.Cancel.
    /// </summary>
    private void MainForm_Load(object? sender, EventArgs e)
    {
        this.ApplyStyle();

        DataService!.RequestPackageDependency += (sender, e) =>
        {
            if (MessageBox.Show(
            $"This action requires a Package Dependency from Package [Name={e.DependentPackageName}] to Package [Name={e.DependingPackageName}]. Do you want to create this Package Dependency?",
            "Package Dependency",
            MessageBoxButtons.OKCancel,
            MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        };
    }

    /// <summary>
    /// Hashes the text's bytes in the system default encoding with MD5; the 16-byte digest becomes
    /// the Guid. The same input always maps to the same Guid, which gives panels stable IDs across
    /// layout saves.
    /// </summary>
    private Guid StringToGuid(String input)
    {
        using (MD5 pMd5Hash = MD5.Create())
        {
            Byte[] data = pMd5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
            return new Guid(data);
        }
    }

    private System.Windows.Forms.UserControl m_pMainPanel;
    private DockManager m_pDockMng;
    private ImageList m_contentImageList;
    private System.ComponentModel.Container? components = null;

    private XtraTabControl m_pTabControl;
    private Control m_pStatusBar;
    private ToolStripContainer m_pToolBar;

    /// <summary>
    /// Explicit interface implementation that forwards to Form.Close.
    /// </summary>
    void IMainForm.Close()
    {
        this.Close();
    }
}
