using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Menus;

namespace RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser
{
    /// <summary>
    /// The folder browser panel: the repository's folder tree (folders, objects and their
    /// relationships) over the service and main form of ControlsConfig, with an optional tool bar
    /// the host fills through ToolBarRequested. The tree's events are passed on unchanged.
    /// </summary>
    public class FolderBrowserControl : BaseControl, IFolderBrowserControl
    {
        private readonly FolderTreeControl m_pFolderTree;
        private readonly bool m_displayToolBar;
        private ToolStrip m_pToolBar;

        public event FolderEventHandler FolderDoubleClick;
        public event FolderEventHandler FolderSelected;
        public event ObjectEventHandler ObjectDoubleClick;
        public event ObjectEventHandler ObjectSelected;
        public event RelationshipEventHandler RelationshipSelected;
        public event ObjectEventHandler RelationshipDoubleClick;
        /// <summary>
        /// Hides the base class's MenuRequested: handlers attached through a BaseControl reference
        /// go to the base event, not this one.
        /// </summary>
        public new event MenuRequestEventHandler MenuRequested;
        public event MenuRequestEventHandler ToolBarRequested;
        public event FileViewEventHandler FileViewRequested;
        public event FileEventHandler FileEditRequested;
        public event EventHandler ShowDetails;
        public event EventHandler ShowFolderContentInChart;
        public event EventHandler FindObjectInFolder;
        public event EventHandler NewBrowser;
        public event EventHandler ShowObjectInChart;
        public event EventHandler ViewImage;
        public event EventHandler LoadChart;
        /// <summary>Folders and objects renamed in the tree.</summary>
        public event ItemDetailsChangedHandler ItemDetailsChanged;

        /// <param name="displayToolBar">Whether the tool bar (filled by the host) is shown.</param>
        /// <param name="displayFileOps">Whether file operations (drops of outside files) are allowed.</param>
        public FolderBrowserControl(bool displayToolBar, bool displayFileOps, string id, string title)
            : base(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, id, title)
        {
            // Kept for OnLoad, where the tool bar is built.
            m_displayToolBar = displayToolBar;
            m_pFolderTree = new FolderTreeControl(Service, MainForm, false, true, true, true);
            m_pFolderTree.Dock = DockStyle.Fill;
            // Drops of outside files are accepted only when file operations were asked for;
            // CanDragDropExternal can change this later.
            m_pFolderTree.CanAcceptExternalDrop = displayFileOps;
            Controls.Add(m_pFolderTree);

            // These events are raised again with this panel as sender, so handlers see the panel
            // rather than the inner tree.
            m_pFolderTree.FolderDoubleClick += (s, e) => FolderDoubleClick?.Invoke(this, e);
            m_pFolderTree.FolderSelected += (s, e) => FolderSelected?.Invoke(this, e);
            m_pFolderTree.ObjectDoubleClick += (s, e) => ObjectDoubleClick?.Invoke(this, e);
            m_pFolderTree.ObjectSelected += (s, e) => ObjectSelected?.Invoke(this, e);
            m_pFolderTree.RelationshipSelected += (s, e) => RelationshipSelected?.Invoke(this, e);
            m_pFolderTree.RelationshipDoubleClick += (s, e) => RelationshipDoubleClick?.Invoke(this, e);
            m_pFolderTree.MenuRequested += (s, e) => MenuRequested?.Invoke(this, e);
            m_pFolderTree.FileViewRequested += (s, e) => FileViewRequested?.Invoke(this, e);
            m_pFolderTree.FileEditRequested += (s, e) => FileEditRequested?.Invoke(this, e);
            // Unlike the events above, these command events keep the tree's sender.
            m_pFolderTree.ShowDetails += (s, e) => ShowDetails?.Invoke(s, e);
            m_pFolderTree.ShowFolderContentInChart += (s, e) => ShowFolderContentInChart?.Invoke(s, e);
            m_pFolderTree.FindObjectInFolder += (s, e) => FindObjectInFolder?.Invoke(s, e);
            m_pFolderTree.NewBrowser += (s, e) => NewBrowser?.Invoke(s, e);
            m_pFolderTree.ShowObjectInChart += (s, e) => ShowObjectInChart?.Invoke(s, e);
            m_pFolderTree.ViewImage += (s, e) => ViewImage?.Invoke(s, e);
            m_pFolderTree.LoadChart += (s, e) => LoadChart?.Invoke(s, e);
            m_pFolderTree.ItemDetailsChanged += (s, e) => ItemDetailsChanged?.Invoke(this, e);
            // Locate requests from the tree are answered here and are not passed on to the host.
            m_pFolderTree.LocateFolder += (s, e) => LocateFolderNode(e.FolderId);
            m_pFolderTree.LocateObject += (s, e) => LocateObjectNode(e.ObjectId);
        }

        public override System.Drawing.Image Image
        {
            get { return RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-FolderBrowser"); }
        }

        /// <summary>The tree inside the panel.</summary>
        public FolderTreeControl FolderTree
        {
            get { return m_pFolderTree; }
        }

        public bool CanDragDropExternal
        {
            get { return m_pFolderTree.CanAcceptExternalDrop; }
            set { m_pFolderTree.CanAcceptExternalDrop = value; }
        }

        /// <summary>
        /// The tool bar is built when the panel loads: the host's items from ToolBarRequested
        /// (asked for the repository root, ItemType.Folder with an empty id).
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The null check keeps a second load from adding a second tool bar. If the host
            // supplies no items, none is built and the host is asked again on a later load.
            if (m_displayToolBar && m_pToolBar == null)
            {
                // The tool bar is asked for as for the repository root: a folder with an empty id.
                MenuRequestEventArgs request = new MenuRequestEventArgs(ItemType.Folder, string.Empty);
                ToolBarRequested?.Invoke(this, request);
                if (request.ToolStripMenuItems != null && request.ToolStripMenuItems.Length > 0)
                {
                    m_pToolBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
                    m_pToolBar.Items.AddRange(request.ToolStripMenuItems);
                    // Added after the tree so that docking gives the tool bar the top strip and
                    // the fill-docked tree the rest.
                    Controls.Add(m_pToolBar);
                }
            }
        }

        public void UpdateLockState(string objectId, bool locked)
        {
            m_pFolderTree.UpdateLockState(objectId, locked);
        }

        public void ItemRename(ItemType itemType, string itemId, string itemName)
        {
            m_pFolderTree.ItemRename(itemType, itemId, itemName);
        }

        public void LocateObjectNode(string objectId)
        {
            m_pFolderTree.LocateObjectNode(objectId);
        }

        public void LocateFolderNode(string folderId)
        {
            m_pFolderTree.LocateFolderNode(folderId);
        }

        public void RefreshFolderNode(string folderId)
        {
            m_pFolderTree.RefreshFolderNode(folderId);
        }
    }
}
