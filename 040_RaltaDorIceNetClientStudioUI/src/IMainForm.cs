using System.ComponentModel;

namespace RaltaDor.IceNet.Client.Studio.UI
{
    /// <summary>
    /// The Studio shell as the controls and the smart client see it (implemented by MainForm): it
    /// shows controls as tab pages or floating panels and keeps the window layout.
    /// </summary>
    public interface IMainForm
    {
        WebProxy.IDataService DataService { get; set; }

        IControl[] AllControls { get; }
        IControl[] TabControls { get; }
        IControl[] DockControls { get; }
        IControl SelectedTabControl { get; }
        bool Contains(IControl control);

        void DisplayControl(IControl c, Size s);
        void DisplayControl(IControl c, DisplayStyle displayStyle);
        void DisplayControls(CWindowOrder windowOrder);
        void RestorePanels(List<IControl> controlsToRestore);
        void ControlContentIsSaved(IControl pControl, bool isSaved);
        void ControlContentIsPreview(IControl pControl);
        void SelectControl(IControl pControl);
        void RemoveControl(IControl control);
        void MaximizeTabControl();
        void MaximizeControl(IControl pControl);

        void SetMenuStrip(MenuStrip pMenuStrip);
        void SetStatusBar(Control control);
        void SetToolBar(ToolStripContainer pToolBar);
        void HideAll();
        void ShowAll();
        void ShowWaitCursor();
        void ShowDefaultCursor();

        byte[] DesktopConfig { get; set; }
        void SaveConfig(string fileName);
        void LoadConfig(string fileName);
        void LoadConfig(Stream pStream);

        event ControlEventHandler SelectedTabChanged;
        /// <summary>
        /// A cancelable event, so a handler can keep a control from being removed.
        /// </summary>
        event ControlCancelEventHandler BeforeControlRemove;
        event ControlEventHandler AfterControlAdded;

        // the window itself
        string Text { get; set; }
        /// <summary>
        /// These match members of System.Windows.Forms.Form by name and type, so a Form
        /// implementing this interface gets them from its base class.
        /// </summary>
        FormWindowState WindowState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        void Show();
        void Close();
        event EventHandler Load;
        event CancelEventHandler Closing;
    }
}
