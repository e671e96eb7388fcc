using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI.Menus;

namespace RaltaDor.IceNet.Client.Studio.UI
{
    /// <summary>
    /// A panel or document of the Studio shell (MainForm shows it docked, floating or as a tab page).
    /// </summary>
    public interface IControl
    {
        /// <summary>The panel's id (its type name for the shell's panels); restored panels are found by it.</summary>
        string Id { get; }
        string Title { get; set; }
        Image Image { get; }
        DockStyle Dock { get; set; }
        GuiAccess GuiAccess { get; }

        event EventHandler TitleChanged;
        event EventHandler ContentChanged;
        event MenuRequestEventHandler MenuRequested;
    }

    /// <summary>
    /// How MainForm.DisplayControl shows a control: Document as a tab page, Float as a floating panel.
    /// </summary>
    public enum DisplayStyle
    {
        Document,
        Float,
        // the spellings of the callers (037, 039): a document (tab page) ...
        Tooldocument = Document,
        ShowNew = Document,
        LocateContent = Document,
        ShowInMain = Document,
        NewTab = Document,
        ActiveFrame = Document,
        eNewTab = Document,
        TabbedDocument = Document,
        Tab = Document,
        TAB = Document,
        Switch = Document,
        Search = Document,
        PrimaryControl = Document,
        ItemDetails = Document,
        EmbeddedControl = Document,
        ElementView = Document,
        Content = Document,
        ChildControl = Document,
        // ... or a panel beside the documents, which MainForm shows floating
        DockedRight = Float,
        DockRight = Float,
        Dock = Float,
        AutoHide = Float,
        Window = Float,
        ToolWindow = Float
    }

    public delegate void ControlEventHandler(object sender, ControlEventArgs e);
    public delegate void ControlCancelEventHandler(object sender, ControlCancelEventArgs e);

    /// <summary>
    /// What a drop did with the dragged item, reported back to the drag source.
    /// </summary>
    public enum DropItemAction
    {
        Move,
        Copy,
        Creation
    }

    /// <summary>
    /// Called by the drop target so the drag source can update itself (e.g. remove a moved node).
    /// </summary>
    public delegate void DropFeedback(ItemType targetType, string targetId, DropItemAction action);
}

namespace RaltaDor.IceNet.Client.Studio.UI.Menus
{
    public delegate void MenuRequestEventHandler(object sender, MenuRequestEventArgs e);
}
