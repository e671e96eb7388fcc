/*
 * Wraps a FolderTreeControl in docked panels and runs it either as a folder explorer, when a
 * folder id is set, or as a search-result list, when it is null. The constructor builds the tree
 * and subscribes to its events. The FolderTree_ handlers re-raise most of them through this
 * control's own events, with this control as sender, and some navigate first. Load adds an
 * optional tool bar and wires the host's handlers to further tree events. ShowFolderContents
 * records the current folder and object-only flag in fields that refresh, the up button and error
 * recovery read back, while the Show...Info methods clear the tree and fill it with supplied
 * items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser;
using RaltaDor.IceNet.Client.Studio.Controls.Search;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Clipboard;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.Controls.FolderExplorer
{
    /// <summary>
    /// Implements a folder explorer.
    /// </summary>
    public class FolderExploreControl : BaseControl, IFolderExploreControl, Search.ISearchResultControl
    {
        /// <summary>
        /// Selection, double-click, file and locate events are re-raised from the inner tree by the
        /// FolderTree_ handlers below. ObjectSelected fires on both object selection and object
        /// double-click, and RelationshipSelected fires on a relationship double-click.
        /// </summary>
        public event ObjectEventHandler ObjectSelected;
        public event ObjectEventHandler RelationshipSelected;
        public event FolderEventHandler FolderSelected;
        public event FolderEventHandler FolderDoubleClick;
        public event FileEventHandler FileEditRequested;
        public event FileViewEventHandler FileViewRequested;
        public event FolderEventHandler LocateFolder;
        public event ObjectEventHandler LocateObject;
        /// <summary>
        /// MenuRequested is forwarded from the tree. ToolBarRequested is raised once from
        /// DisplayToolBar so the host can supply extra tool strip items.
        /// </summary>
        public event MenuRequestEventHandler MenuRequested;
        public event MenuRequestEventHandler ToolBarRequested;
        /// <summary>
        /// These events are never raised by this control itself; at Load the tree's matching events
        /// are wired to the handlers they hold at that moment.
        /// </summary>
        public event EventHandler ShowDetails;
        public event EventHandler ShowFolderContentInChart;
        public event EventHandler FindObjectInFolder;
        public event EventHandler NewBrowser;
        public event EventHandler ShowObjectInChart;
        public event EventHandler ViewImage;
        public event EventHandler LoadChart;

        private System.ComponentModel.Container components = null;
        private ToolStripButton m_tbbtnUp;
        private ToolStripButton m_tbbtnDelete;
        private ToolStripButton m_tbbtnNew;
        private ToolStripButton m_tbbtnRefresh;
        private System.Windows.Forms.ToolStrip tbFolder;
        private ImageList m_pImages = new ImageList();
        private Hashtable m_imgIndex = new Hashtable();
        /// <summary>
        /// Current folder. Null selects search-result mode, which shows the search icon, builds no
        /// navigation buttons and reports double-clicked folders instead of opening them.
        /// </summary>
        private string m_folderId;
        /// <summary>
        /// Object-only flag from the last ShowFolderContents call. Refresh, double-click navigation
        /// and delete-error recovery pass it back in unchanged.
        /// </summary>
        private bool m_objectsOnly;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private Panel panelBackground;
        private Panel panelTreeContainer;
        private bool m_displayFileOps;
        /// <summary>
        /// Read only at Load, so the tool bar is built when the control first loads, not in the
        /// constructor.
        /// </summary>
        private bool m_displayToolBar;
        /// <summary>
        /// Created in the constructor and never replaced. Every display, delete and event path in
        /// this control goes through it.
        /// </summary>
        private FolderTreeControl m_pFolderTree;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="displayToolBar">Defines whether the tool bar should be displayed.</param>
        /// <param name="displayFileOps">Defines whether file operations should be allowed or not.</param>
        /// <param name="folderId">Folder id if any.</param>
        /// <param name="id">The controls id.</param>
        /// <param name="title">The controls title.</param>
        public FolderExploreControl(bool displayToolBar, bool displayFileOps, string folderId, string id, string title) : 
            base(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, id, title)
        {
            // Stored before anything else, so explorer or search-result mode is fixed before Load
            // builds the tool bar.
            m_folderId = folderId;
            // Creates panelTreeContainer and panelBackground, so it must run before the tree is
            // added to the container below.
            InitializeComponent();
            // Service and MainForm come from the base class, which was given the data service and
            // main frame from ControlsConfig.Settings.
            this.m_pFolderTree = new RaltaDor.IceNet.Client.Studio.Controls.FolderBrowser.FolderTreeControl(this.Service, base.MainForm, false, true, false, false);
            m_pFolderTree.Dock = DockStyle.Fill;
            this.m_pFolderTree.IsDisplayingDetails = true;
            // Each subscription routes a tree event to a FolderTree_ handler below. The handler
            // re-raises the event with this control as sender, or navigates first.
            this.m_pFolderTree.MenuRequested += new RaltaDor.IceNet.Client.Studio.UI.Menus.MenuRequestEventHandler(this.FolderTree_MenuRequested);
            this.m_pFolderTree.ObjectSelected += new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler(this.FolderTree_ObjectSelected);
            this.m_pFolderTree.ObjectDoubleClick += new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler(this.FolderTree_ObjectDoubleClick);
            this.m_pFolderTree.RelationshipDoubleClick += new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler(this.FolderTree_RelationshipDoubleClick);
            this.m_pFolderTree.FolderSelected += new RaltaDor.IceNet.Client.Studio.Controls.Common.FolderEventHandler(this.FolderTree_FolderSelected);
            this.m_pFolderTree.FolderDoubleClick += new RaltaDor.IceNet.Client.Studio.Controls.Common.FolderEventHandler(this.FolderTree_FolderDoubleClick);
            this.m_pFolderTree.FileEditRequested += new RaltaDor.IceNet.Client.Studio.Controls.Common.FileEventHandler(this.FolderTree_FileEditRequested);
            this.m_pFolderTree.FileViewRequested += new RaltaDor.IceNet.Client.Studio.Controls.Common.FileViewEventHandler(this.FolderTree_FileViewRequested);
            this.m_pFolderTree.LocateObject += new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler(this.FolderTree_LocateObject);
            this.m_pFolderTree.LocateFolder += new RaltaDor.IceNet.Client.Studio.Controls.Common.FolderEventHandler(this.FolderTree_LocateFolder);
            // The tree is docked to fill the container, so it takes the space left next to any
            // tool strip added at Load.
            panelTreeContainer.Controls.Add(m_pFolderTree);
            // Both flags are only stored here; Load reads m_displayToolBar.
            m_displayFileOps = displayFileOps;
            m_displayToolBar = displayToolBar;
            panelTreeContainer.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Displays the tool bar.
        /// </summary>
        private void DisplayToolBar()
        {
            // A new strip is created on each call, and Load makes the only call.
            tbFolder = new ToolStrip();
            // Navigation buttons need a current folder, so in search-result mode the strip holds
            // only host-supplied items, if any.
            if (m_folderId != null)
            {
                m_tbbtnUp = new ToolStripButton();
                m_tbbtnUp.ToolTipText = L10n("ToolTip.ParentFolder");
                m_tbbtnUp.Image = CImageHelper.GetImage("System-FolderUp");
                m_tbbtnUp.Click += new EventHandler(FolderUp_Click);

                m_tbbtnDelete = new ToolStripButton();
                m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeleteFolder");
                m_tbbtnDelete.Image = CImageHelper.GetImage("System-Delete");
                m_tbbtnDelete.Click += new EventHandler(FolderDelete_Click);

                m_tbbtnNew = new ToolStripButton();
                m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreateFolder");
                m_tbbtnNew.Image = CImageHelper.GetImage("System-FolderNew");
                m_tbbtnNew.Click += new EventHandler(FolderNew_Click);

                m_tbbtnRefresh = new ToolStripButton();
                m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
                m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
                m_tbbtnRefresh.Click += new EventHandler(Refresh_Click);

                // Button order on the strip is up, delete, new, refresh.
                tbFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    m_tbbtnUp,
                    m_tbbtnDelete,
                    m_tbbtnNew,
                    m_tbbtnRefresh});
            }
            // The request names the current folder so the host can supply items for it. Without a
            // folder it carries ItemType.Null and an empty id.
            MenuRequestEventArgs e = null;
            if (m_folderId != null)
            {
                e = new MenuRequestEventArgs(ItemType.Folder, m_folderId);
            }
            else
            {
                e = new MenuRequestEventArgs(ItemType.Null, "");
            }
            // Handlers run synchronously and fill e.ToolStripMenuItems, which is read right after
            // the call returns.
            if (ToolBarRequested != null)
            {
                ToolBarRequested(this, e);
            }
            if (e.ToolStripMenuItems != null && e.ToolStripMenuItems.Length > 0)
            {
                // A separator goes in only when built-in buttons and host items are both present.
                // For example, four buttons plus two host items give the four buttons, a
                // separator, then the two items.
                if (tbFolder.Items.Count > 0)
                {
                    tbFolder.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                }
                tbFolder.Items.AddRange(e.ToolStripMenuItems);
            }
            // The strip goes into panelBackground beside the container. A ToolStrip docks to the
            // top by default, and the filling container takes the rest.
            panelBackground.Controls.Add(tbFolder);
        }

        /// <summary>
        /// The folder up button has been clicked, so show the parent folder.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FolderUp_Click(object sender, EventArgs e)
        {
            try
            {
                // The root has no parent, so the click does nothing there. ShowFolderContents also
                // disables the button at the root.
                if (!m_folderId.Equals(Service.RootFolderId))
                {
                    FolderInfo folder;
                    FolderInfo parent;
                    FolderInfo[] path;
                    // Only the parent returned by the service is used; the folder itself and the
                    // path are not read.
                    Service.FolderGetDetails(m_folderId, out folder, out parent, out path);
                    // Passing false clears the object-only flag when moving up, and this overload
                    // does a full expand.
                    ShowFolderContents(parent.Id, false); 
                }
            }
            catch (ServiceErrorException ex)
            {
                // For service errors the message text is read from ServiceResult under the key
                // "ErrorMessage".
                MessageBox.Show("Can't show parent folder: " + ex.ServiceResult["ErrorMessage"].ToString());
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Can't show parent folder: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// The folder delete button has been clicked, so delete the selected item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FolderDelete_Click(object sender, EventArgs e)
        {
            DeleteSelected();
        }

        /// <summary>
        /// The folder new button has been clicked, so create a folder within the current folder.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FolderNew_Click(object sender, EventArgs e)
        {
            CreateNewFolder();
        }

        /// <summary>
        /// The refresh button has been clicked, so refresh the view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void Refresh_Click(object sender, EventArgs e)
        {
            // Reloads the same folder with the same flag but passes full as false, the same call
            // double-click navigation makes.
            ShowFolderContents(m_folderId, m_objectsOnly, false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the tree is a child control and goes
            // with the base disposal.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBackground = new System.Windows.Forms.Panel();
            this.panelTreeContainer = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panelBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBackground
            // 
            this.panelBackground.Controls.Add(this.panelTreeContainer);
            this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBackground.Location = new System.Drawing.Point(0, 0);
            this.panelBackground.Name = "panelBackground";
            this.panelBackground.Size = new System.Drawing.Size(496, 456);
            this.panelBackground.TabIndex = 1;
            // 
            // panelTreeContainer
            // 
            this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
            this.panelTreeContainer.Name = "panelTreeContainer";
            this.panelTreeContainer.Size = new System.Drawing.Size(496, 456);
            this.panelTreeContainer.TabIndex = 2;
            // 
            // FolderExploreControl
            // 
            this.Controls.Add(this.panelBackground);
            this.Name = "FolderExploreControl";
            this.Size = new System.Drawing.Size(496, 456);
            this.Load += new System.EventHandler(this.FolderExploreControl_Load);
            this.panelBackground.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Click is fired even if you just hit a node, so we
        /// need to check to make sure the user clicked inside a node.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void Tree_DoubleClick(Object sender, TreeNodeEventArgs e)
        {
            // In search-result mode a double-clicked folder is only reported through
            // FolderDoubleClick, and other nodes are ignored.
            if (m_folderId == null)
            {
                if (FolderDoubleClick != null && NodeGetIsFolder(e.Node))
                {
                    FolderDoubleClick(this, new FolderEventArgs(NodeGetId(e.Node)));
                }
                return;
            }
            // In explorer mode a folder node becomes the current folder, which also updates the
            // title.
            if (NodeGetIsFolder(e.Node))
            {
                ShowFolderContents(NodeGetId(e.Node), m_objectsOnly, false);
            }
            else if (NodeGetIsSeparator(e.Node))
            {
                // A node that is neither folder nor object is expanded with full set to true, and
                // the current folder stays the same.
                m_pFolderTree.ExpandFolder(NodeGetId(e.Node), null, true);
            }
        }

        /// <summary>
        /// Reads the id from the ObjectInfo in the node's TreeNodeData tag. For any other node type
        /// it returns a fixed message text, so the result is an id only after the type has been
        /// checked.
        /// </summary>
        private string NodeGetObjectId(TreeListNode pNode)
        {
            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            if (pTreeNodeData.NodeType == TreeNodeType.Object)
                return ((ObjectInfo)pTreeNodeData.ElementData).Id;
            else
                return "NodeGetObjectType: Node is not object!";
        }
        
        /// <summary>
        /// Same pattern as NodeGetObjectId, but for FolderInfo: folder nodes give their id, and
        /// others give a fixed text.
        /// </summary>
        private string NodeGetFolderId(TreeListNode pNode)
        {
            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            if (pTreeNodeData.NodeType == TreeNodeType.Folder)
                return ((FolderInfo)pTreeNodeData.ElementData).Id;
            else
                return "NodeGetFolderType: Node is not folder!";
        }
        
        /// <summary>
        /// Dispatches on node type so that folders and objects both yield their real id. A node
        /// that is neither yields a fixed text.
        /// </summary>
        private string NodeGetId(TreeListNode pNode)
        {
            if (NodeGetIsObject(pNode))
                return NodeGetObjectId(pNode);
            else if (NodeGetIsFolder(pNode))
                return NodeGetFolderId(pNode);
            else
                return "NodeGetObjectType: Node is nither object nor folder!";
        }

        /// <summary>
        /// The image to associate with the control.
        /// </summary>
        public override Image Image
        {
            get
            {
                // The icon follows the mode: the folder explorer image with a current folder, the
                // browser search image without one.
                if (m_folderId != null)
                    return CImageHelper.GetImage("System-FolderExplorer");
                else
                    return CImageHelper.GetImage("System-BrowserSearch");
            }
        }

        /// <summary>
        /// Deletes the selected items from the folder explorer.
        /// </summary>
        public void DeleteSelected()
        {
            // Selected nodes are split by type. Nodes of any other type are skipped and never
            // deleted.
            List<TreeListNode> folders = new List<TreeListNode>();
            List<TreeListNode> objects = new List<TreeListNode>();

            foreach (TreeListNode node in m_pFolderTree.Tree.Selection)
            {
                switch (NodeGetItemType(node))
                {
                    case TreeNodeType.Folder:
                        folders.Add(node);
                        break;
                    case TreeNodeType.Object:
                        objects.Add(node);
                        break;
                }
            }

            // With no folder or object selected, nothing is asked and nothing is deleted.
            if (folders.Count > 0 || objects.Count > 0)
            {
                DialogResult result = DialogResult.Cancel;
                // One item alone gets a prompt naming its id; any other mix gets counts. For
                // example, two objects and one folder give '2' selected objects and '1' folders.
                if (folders.Count == 1 && objects.Count == 0)
                {
                    result = MessageBox.Show(string.Format("Are you sure you want to delete folder with id '{0}'?", GetNodeId(folders[0])),
                        "Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }
                else if (objects.Count == 1 && folders.Count == 0)
                {
                    result = MessageBox.Show(string.Format("Are you sure you want to delete object with id '{0}'?", GetNodeId(objects[0])),
                        "Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }
                else
                {
                    result = MessageBox.Show(string.Format("Are you sure you want to delete '{0}' selected objects and '{1}' folders?", objects.Count, folders.Count),
                        "Delete?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                }
                // Folders are deleted first, then objects. Each helper catches its own errors, so
                // a failure in the folder pass does not stop the object pass.
                if (result == DialogResult.OK)
                {
                    UserActiCxtMenu_ItemsDeleteFolders(folders);
                    UserActiCxtMenu_ItemsDeleteObjects(objects);
                }
            }
        }

        /// <summary>
        /// Deletes the specified folders.
        /// </summary>
        /// <param name="aFolders"></param>
        private void UserActiCxtMenu_ItemsDeleteFolders(List<TreeListNode> aFolders)
        {
            // The try wraps the whole loop, so the first failure stops the remaining folders.
            // Folders already destroyed stay destroyed.
            try
            {
                foreach (TreeListNode node in aFolders)
                {
                    Service.FolderDestroy(GetNodeId(node));
                    // A node is removed only after its service call returned, keeping the tree in
                    // step with what the server deleted.
                    m_pFolderTree.Tree.DeleteNode(node);
                }
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can's delete folders: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                // After an error the current folder is reloaded with a full expand, so the tree
                // reflects the server's state again.
                ShowFolderContents(m_folderId, m_objectsOnly);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Can's delete folders: " + ex.Message, "Unexpected error:");
                ShowFolderContents(m_folderId, m_objectsOnly);
            }
        }

        /// <summary>
        /// Deletes the specified objects.
        /// </summary>
        /// <param name="aObjects"></param>
        private void UserActiCxtMenu_ItemsDeleteObjects(List<TreeListNode> aObjects)
        {
            try
            {
                // Same pattern as the folder pass: destroy on the service, then drop the node,
                // stopping at the first failure.
                foreach (TreeListNode node in aObjects)
                {
                    Service.ObjectDestroy(GetNodeId(node));
                    m_pFolderTree.Tree.DeleteNode(node);
                }
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can's delete objects: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
                // Reloads the current folder after a server error so nodes for undeleted objects
                // reappear.
                ShowFolderContents(m_folderId, m_objectsOnly);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Can's delete objects: " + ex.Message, "Unexpected error:");
                ShowFolderContents(m_folderId, m_objectsOnly);
            }
        }

        /// <summary>
        /// Associates an new folder within the current folder view.
        /// </summary>
        public void CreateNewFolder()
        {
            // Creation is handed entirely to the tree, which works out where the new folder goes.
            m_pFolderTree.UserActionCreateNewFolder();
        }

        /// <summary>
        /// Casts the tag without a check; a node whose Tag is not TreeNodeData makes the cast
        /// throw.
        /// </summary>
        private TreeNodeType NodeGetItemType(TreeListNode pNode)
        {
            return ((TreeNodeData)pNode.Tag).NodeType;
        }

        /// <summary>
        /// Gets the images representing the id.
        /// </summary>
        /// <param name="imageId">The id of a stored images.</param>
        /// <returns></returns>
        public int GetImageIndex(string imageId)
        {
            // Images are cached by id. A miss fetches the image from the service once and adds it,
            // so later calls for the same id take this first branch.
            if (CImageHelper.Contains(imageId))
            {
                return CImageHelper.GetIndex(imageId);
            }
            else
            {
                try
                {
                    Image image;
                    Service.ServiceGetImage(imageId, out image);
                    CImageHelper.AddImage(imageId, image);
                    return CImageHelper.GetIndex(imageId);
                }
                catch (Exception)
                {
                    // Any failure, in the fetch or in the add, falls back to the index of the
                    // generic System-Object image.
                    return CImageHelper.GetIndex("System-Object");
                }
            }
        }

        /// <summary>
        /// Determines whether the control can be closed or not.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool CanClose()
        {
            // No pending edit or state in this control holds up closing.
            return true;
        }

        /// <summary>
        /// Request to display the folder contents.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="objectsOnly">Displays only folder objects (i.e. no folders).</param>
        public void ShowFolderContents(string folderId, bool objectsOnly)
        {
            // Public callers always get a full expand; the internal navigation paths call the
            // private overload with false.
            ShowFolderContents(folderId, objectsOnly, true);
        }

        /// <summary>
        /// Request to display the folder contents.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <param name="objectsOnly">Displays only folder objects (i.e. no folders).</param>
        private void ShowFolderContents(string folderId, bool objectsOnly, bool full)
        {
            // Both fields are set before the tree is loaded, so refresh and error recovery reuse
            // them even if the expand throws.
            m_folderId = folderId;
            m_objectsOnly = objectsOnly;
            // The up button exists only when the tool bar was built in explorer mode. It is
            // disabled at the root, where there is no parent.
            if (m_tbbtnUp != null)
            {
                if (m_folderId.Equals(Service.RootFolderId))
                {
                    m_tbbtnUp.Enabled = false;
                }
                else
                {
                    m_tbbtnUp.Enabled = true;
                }
            }
            // The expand returns the folder's info, and its name becomes the control's title.
            FolderInfo folder = m_pFolderTree.ExpandFolder(folderId, null, full);
            this.Title = folder.Name;
        }

        /// <summary>
        /// Showing one object.
        /// </summary>
        /// <param name="sObjectInfo"></param>
        private void ShowObjectInfo(ObjectInfo sObjectInfo)
        {
            // Clears whatever was shown, then adds a node for the single object.
            m_pFolderTree.Tree.ClearNodes();
            m_pFolderTree.CreateObjectNode(sObjectInfo, null, null);
        }

        /// <summary>
        /// Show multi objects.
        /// </summary>
        /// <param name="aObjectInfos"></param>
        public void ShowObjectInfos(ObjectInfo[] aObjectInfos)
        {
            m_pFolderTree.Tree.ClearNodes();
            // BeginUnboundLoad and EndUnboundLoad batch the node adds, so the tree updates once at
            // the end rather than once per node.
            m_pFolderTree.Tree.BeginUnboundLoad();
            foreach (ObjectInfo objectInfo in aObjectInfos)		
            {
                m_pFolderTree.CreateObjectNode(objectInfo, null, null);
            }
            m_pFolderTree.Tree.EndUnboundLoad();
        }
        
        /// <summary>
        /// Dispatches on the item type, and sInfo must be of the matching type or the cast throws.
        /// Any other type, such as ItemType.Null, leaves the tree as it is.
        /// </summary>
        public void ShowInfo(ItemType pItemType, object sInfo)
        {
            if (pItemType == ItemType.Folder)
                ShowFolderInfo((FolderInfo)sInfo);
            else if (pItemType == ItemType.Object)
                ShowObjectInfo((ObjectInfo)sInfo);
            else if (pItemType == ItemType.Relationship)
                ShowRelationshipInfo((RelationshipInfo)sInfo);
        }

        /// <summary>
        /// Showing one RelationshipInfo.
        /// </summary>
        private void ShowRelationshipInfo(RelationshipInfo sRelationshipInfo)
        {
            // Replaces the tree contents with a node for the one relationship.
            this.m_pFolderTree.Tree.ClearNodes();
            this.m_pFolderTree.CreateRelationshipNode(sRelationshipInfo, null);
        }

        private void ShowFolderInfo(FolderInfo sFolderInfo)
        {
            this.m_pFolderTree.Tree.ClearNodes();
            // Replaces the tree contents with a single folder node, without changing m_folderId or
            // the title.
            this.m_pFolderTree.CreateFolderNode(sFolderInfo, null);
        }

        /// <summary>
        /// Shows multi relationship infos
        /// </summary>
        public void ShowRelationshipInfos(RelationshipInfo[] aRelationshipInfo)
        {
            m_pFolderTree.Tree.ClearNodes();
            // Same batching as ShowObjectInfos: all relationship nodes are added inside one
            // unbound load.
            m_pFolderTree.Tree.BeginUnboundLoad();
            foreach (RelationshipInfo relationInfo in aRelationshipInfo)
            {
                m_pFolderTree.CreateRelationshipNode(relationInfo, null);
            }
            m_pFolderTree.Tree.EndUnboundLoad();
        }

        /// <summary>
        /// Has a node been hit.
        /// </summary>
        /// <param name="pHitInfo"></param>
        /// <returns></returns>
        protected bool IsNodeHit(TreeListHitInfo pHitInfo)
        {
            // True only for a cell or column-button hit that has a node. A click on empty space
            // gives a null node and so counts as no hit.
            return (pHitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell ||
                pHitInfo.HitInfoType == DevExpress.XtraTreeList.HitInfoType.ColumnButton) &&
                pHitInfo.Node != null;
        }

        private bool NodeGetIsObject(TreeListNode pNode)
        {
            if (((TreeNodeData)pNode.Tag).NodeType == TreeNodeType.Object)
                return true;
            else
                return false;
        }

        /// <summary>
        /// True only for object nodes whose ObjectInfo reports IsFile; folders and other nodes are
        /// never files.
        /// </summary>
        private bool NodeGetIsFile(TreeListNode pNode)
        {
            if (NodeGetIsObject(pNode))
            {
                if (((ObjectInfo)((TreeNodeData)pNode.Tag).ElementData).IsFile) return true;
                else return false;
            }
            else return false;
        }
        private bool NodeGetIsFolder(TreeListNode pNode)
        {
            if (((TreeNodeData)pNode.Tag).NodeType == TreeNodeType.Folder)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Any node that is neither folder nor object counts as a separator, which Tree_DoubleClick
        /// expands in place.
        /// </summary>
        private bool NodeGetIsSeparator(TreeListNode pNode)
        {
            if (!NodeGetIsFolder(pNode) && !NodeGetIsObject(pNode))
                return true;
            else
                return false;
        }       

        /// <summary>
        /// Returns the ID of a specified node.
        /// </summary>
        /// <param name="pNode">The node to get the ID for.</param>
        /// <returns>Node ID.</returns>
        private string GetNodeId(TreeListNode pNode)
        {
            // Unlike NodeGetId, this gives null for a null node and an empty string for a node
            // that is neither folder nor object.
            if (pNode == null) 
                return null;
            string id = "";
            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            if (pTreeNodeData.NodeType == TreeNodeType.Folder)
                id = ((FolderInfo)pTreeNodeData.ElementData).Id;
            else if (pTreeNodeData.NodeType == TreeNodeType.Object)
                id = ((ObjectInfo)pTreeNodeData.ElementData).Id;

            return id;
        }

        /// <summary>
        /// Returns the node type for a specified node.
        /// </summary>
        /// <param name="pNode">Node to get the type for.</param>
        /// <returns>Type of node.</returns>
        private TreeNodeType GetNodeType(TreeListNode pNode)
        {
            // Same unchecked cast as NodeGetItemType; a node without a TreeNodeData tag throws.
            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            return pTreeNodeData.NodeType;
        }

        /// <summary>
        /// Returns the ObjectInfo for a specified node.
        /// </summary>
        /// <param name="pNode">Node to get the ObjectInfo for.</param>
        /// <returns>ObjectInfo.</returns>
        private ObjectInfo GetObjectInfo(TreeListNode pNode)
        {
            // default(ObjectInfo) is returned both for a null node and for a node that is not an
            // object.
            ObjectInfo objectInfo = default(ObjectInfo);

            if (pNode == null)
                return objectInfo;

            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            if (pTreeNodeData.NodeType == TreeNodeType.Object)
                objectInfo = (ObjectInfo)pTreeNodeData.ElementData;

            return objectInfo;
        }

        /// <summary>
        /// Returns the FolderInfo for the specified node.
        /// </summary>
        /// <param name="pNode">The node to get the folder info for.</param>
        /// <returns>FolderInfo</returns>
        private FolderInfo GetFolderInfo(TreeListNode pNode)
        {
            // default(FolderInfo) is returned both for a null node and for a node that is not a
            // folder.
            FolderInfo folderInfo = default(FolderInfo);

            if (pNode == null)
                return folderInfo;

            TreeNodeData pTreeNodeData = (TreeNodeData)pNode.Tag;
            if (pTreeNodeData.NodeType == TreeNodeType.Folder)
                folderInfo = (FolderInfo)pTreeNodeData.ElementData;

            return folderInfo;
        }

        /// <summary>
        /// Returns the node associated with the menu item.
        /// </summary>
        /// <param name="pToolStripMenuItem">Menu item to get the assoicate node for.</param>
        /// <returns>Node</returns>
        private TreeListNode ToolStripMenuItemGetNode(object pToolStripMenuItem)
        {
            // A sender that is not a ToolStripMenuItem makes the first cast null, and reading Tag
            // then throws NullReferenceException. A Tag that is not a TreeListNode gives null.
            return (pToolStripMenuItem as ToolStripMenuItem).Tag as TreeListNode;
        }

        /// <summary>
        /// TreeSelection to DataClipboardObject. 
        /// </summary>
        private CDataClipboardObject TreeSelectionToClipboardObject(ClipboardAction action, TreeListNode pNode)
        {
            // A null node yields no clipboard object at all, rather than one with empty arrays.
            if (null == pNode)
            {
                return null;
            }

            FolderInfo[] folders;
            ObjectInfo[] objects;
            TreeNodeType nodeType = GetNodeType(pNode);
            // Exactly one array gets the node's info. A separator node gives two empty arrays.
            if (nodeType == TreeNodeType.Folder)
            {
                folders = new FolderInfo[] { GetFolderInfo(pNode) };
                objects = new ObjectInfo[] { };
            }
            else if (nodeType == TreeNodeType.Object)
            {
                folders = new FolderInfo[] { };
                objects = new ObjectInfo[] { GetObjectInfo(pNode) };
            }
            else
            {
                folders = new FolderInfo[] { };
                objects = new ObjectInfo[] { };
            }
            // The service URL is stored with the items, tying the clipboard content to the server
            // they came from.
            return new CDataClipboardObject(action, Service.Url, folders, objects);
        }

        private void FolderExploreControl_Load(object sender, EventArgs e)
        {
            // The tool bar is built here rather than in the constructor, so ToolBarRequested
            // reaches handlers the host attached after construction.
            if (m_displayToolBar)
                DisplayToolBar();
            // Each wrap copies the invocation list this control's event holds right now, so the
            // host must attach its handlers before Load; handlers added later are not forwarded.
            // An event that has no handler at this point is not wrapped.
            if (ShowDetails != null)
                m_pFolderTree.ShowDetails += new EventHandler(ShowDetails);
            if (ShowFolderContentInChart != null)
                m_pFolderTree.ShowFolderContentInChart += new EventHandler(ShowFolderContentInChart);
            if (FindObjectInFolder != null)
                m_pFolderTree.FindObjectInFolder += new EventHandler(FindObjectInFolder);
            if (NewBrowser != null)
                m_pFolderTree.NewBrowser += new EventHandler(NewBrowser);
            if (ShowObjectInChart != null)
                m_pFolderTree.ShowObjectInChart += new EventHandler(ShowObjectInChart);
            if (ViewImage != null)
                m_pFolderTree.ViewImage += new EventHandler(ViewImage);
            if (LoadChart != null)
                m_pFolderTree.LoadChart += new EventHandler(LoadChart);
        }

        /// <summary>
        /// The same args object is passed on, so items the host sets on it are visible to the tree
        /// once the call returns.
        /// </summary>
        private void FolderTree_MenuRequested(object sender, MenuRequestEventArgs e)
        {
            if (MenuRequested != null)
                MenuRequested(this, e);
        }

        /// <summary>
        /// Forwarded unchanged with this control as sender; with no handler the selection is
        /// dropped.
        /// </summary>
        private void FolderTree_FolderSelected(object sender, FolderEventArgs e)
        {
            if (FolderSelected != null)
                FolderSelected(this, e);
        }

        private void FolderTree_FolderDoubleClick(object sender, FolderEventArgs e)
        {
            // In explorer mode a double-clicked folder becomes the current folder before the host
            // hears of it. A null folder id instead expands the tree in full.
            if (m_folderId != null)
            {
                if (e.FolderId != null)
                {
                    ShowFolderContents(e.FolderId, m_objectsOnly, false);
                }
                else
                {
                    m_pFolderTree.ExpandFolder(e.FolderId, null, true);
                }
            }
            // Raised in both modes, after any navigation, with the tree's own args.
            if (FolderDoubleClick != null)
                FolderDoubleClick(this, e);
        }

        /// <summary>
        /// Object selection is forwarded unchanged with this control as sender.
        /// </summary>
        private void FolderTree_ObjectSelected(object sender, ObjectEventArgs e)
        {
            if (ObjectSelected != null)
                ObjectSelected(this, e);
        }

        private void FolderTree_LocateObject(object sender, ObjectEventArgs e)
        {
            // Locate requests are only forwarded; this control does no locating itself.
            if (LocateObject != null)
                LocateObject(this, e);
        }

        private void FolderTree_LocateFolder(object sender, FolderEventArgs e)
        {
            // Folder locate requests are only forwarded, like LocateObject.
            if (LocateFolder != null)
                LocateFolder(this, e);
        }

        private void FolderTree_RelationshipDoubleClick(object sender, ObjectEventArgs e)
        {
            // A relationship double-click is reported to the host as RelationshipSelected.
            if (RelationshipSelected != null)
                RelationshipSelected(this, e);
        }

        private void FolderTree_ObjectDoubleClick(object sender, ObjectEventArgs e)
        {
            // A double-click raises the same ObjectSelected event as a selection, so the host
            // cannot tell the two apart by event.
            if (ObjectSelected != null)
                ObjectSelected(this, e);
        }

        private void FolderTree_FileEditRequested(object sender, FileEventArgs e)
        {
            // Edit requests are forwarded only when a handler exists; otherwise the request is
            // dropped.
            if (FileEditRequested != null)
            {
                FileEditRequested(this, e);
            }
        }

        private void FolderTree_FileViewRequested(object sender, FileViewEventArgs e)
        {
            // View requests follow the same rule: forwarded if a handler exists, otherwise
            // dropped.
            if (FileViewRequested != null)
            {
                FileViewRequested(this, e);
            }
        }
    }
}
