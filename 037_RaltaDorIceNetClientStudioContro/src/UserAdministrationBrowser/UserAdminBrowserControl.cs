/*
 * A WinForms control that lets users, groups and roles be browsed and edited as a DevExpress tree,
 * backed by the party calls of the data service. The constructor builds the designer panel, then
 * the tree and a toolbar; on Load three folder nodes are added, and a node's children are fetched
 * from the service only when it is first expanded. Toolbar buttons, right-click menu items and
 * drag and drop all lead into one set of actions (create, delete, include, exclude, set password,
 * refresh) that call the service and then patch the tree in place, except refresh, which rebuilds
 * it. Each node carries a NodeData in its Tag: its NodeType drives button states, menus and
 * queries, and its Data holds the PartyInfo that supplies ids for service calls. The focused node
 * and the current selection are the shared state these actions read, so a right-click first
 * refocuses the clicked node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Common;

namespace RaltaDor.IceNet.Client.Studio.Controls.UserAdministrationBrowser
{
    /// <summary>
    /// Provides an UserAdministrationBrowserControl-InterfaceControl
    /// </summary>
    public partial class UserAdminBrowserControl :
        BaseControl,
        IUserAdminBrowserControl
    {
        #region Private members

        /// <summary>
        /// Private DevExpress.XtraTreeList.TreeList member
        /// </summary>
        private DevExpress.XtraTreeList.TreeList m_pTree;

        /// <summary>
        /// Private column
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnlRoleId;

        /// <summary>
        /// Private column
        /// </summary>
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDescription;

        /// <summary>
        /// Private node
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_pTreeNodeGroups;

        /// <summary>
        /// Private node
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_pTreeNodeUsers;

        /// <summary>
        /// Private node
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode m_pTreeNodeRoles;

        /// <summary>
        /// Private ToolStrip data
        /// </summary>
        private ToolStrip m_pToolStrip;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pCreateUser;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pSetPass;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pDeleteUser;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pRefresh;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pIncludeUsers;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pExcludeUsers;

        /// <summary>
        /// Private ToolStripButton type
        /// </summary>
        private ToolStripButton m_pMaximize;

        /// <summary>
        /// imageListUsersAdmin ImageList type.
        /// </summary>
        private System.Windows.Forms.ImageList imageListUsersAdmin;

        /// <summary>
        /// components Container type.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer-created panel that fills the control; InitializeTreeControl docks the tree
        /// inside it, so the panel must exist before that method runs.
        /// </summary>
        private Panel m_pTreeHolderPanel;

        /// <summary>
        /// Raised while a context menu is being built, with the item type and id of the clicked
        /// node; handlers can put extra menu items into the event arguments, and these are appended
        /// after the built-in ones.
        /// </summary>
        public event Studio.UI.Menus.MenuRequestEventHandler MenuRequested;
        #endregion

        #region Construction
        /// <summary>
        /// Order matters: InitializeComponent creates m_pTreeHolderPanel, which
        /// InitializeTreeControl needs as the tree's host, and the toolbar is added to Controls
        /// only after the panel. The tree stays empty until the Load event calls InitList.
        /// </summary>
        public UserAdminBrowserControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            //create inside tree
            InitializeTreeControl();

            // create a ToolStrip.
            m_pToolStrip = CreateToolBar();

            // add to control list.
            this.Controls.Add(m_pToolStrip);

        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the tree and the columns
        /// </summary>
        private void InitializeTreeControl()
        {
            // create a DevExpress tree			
            m_pTree = TreeCreator.CreateTree();

            // create columns
            m_pColumnlRoleId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            // The first column shows the party name and the second its description;
            // CreateNodeObject supplies the row values in that same order.
            m_pColumnDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();

            // set the styles
            m_pTree.Dock = DockStyle.Fill;

            // Dropping is allowed, but the tree's own node moving is switched off below, so a drag
            // never moves a node; drags are started and dropped through the CTreeEventManager
            // handlers with custom data objects.
            m_pTree.AllowDrop = true;
            // Multi-selection feeds the multi-item drag path and lets delete and exclude act on
            // several parties at once.
            m_pTree.OptionsSelection.MultiSelect = true;
            m_pTree.OptionsCustomization.AllowFilter = false;
            m_pTree.OptionsMenu.ShowExpandCollapseItems = false;
            // With DragNodesMode None, a drop changes membership only through UserActionDragDrop,
            // never by moving a node inside the tree.
            m_pTree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.None;
            m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;
            // The indicator column and grid lines are hidden to keep the tree compact.
            m_pTree.OptionsView.ShowIndicator = false; // don't show handle box to the left side
            m_pTree.OptionsView.ShowHorzLines = false;
            m_pTree.OptionsView.ShowVertLines = false;

            // Column order here sets the positions of the values in each node's object array:
            // index 0 is the name and index 1 the description.
            m_pTree.Columns.AddRange(new TreeListColumn[] { m_pColumnlRoleId,
                                                            m_pColumnDescription});

            // Node icons are set by ImageIndex values from CImageHelper.GetIndex, so the tree must
            // use that same shared ImageList for the indices to point at the right images.
            m_pTree.SelectImageList = CImageHelper.ImageList;

            // column description
            m_pColumnlRoleId.Caption = "User name";
            // VisibleIndex 0 and 1 make both columns visible, in name-then-description order.
            m_pColumnlRoleId.VisibleIndex = 0;

            m_pColumnDescription.Caption = "Description";
            m_pColumnDescription.VisibleIndex = 1;

            // create Manager 
            CTreeEventManager pTreeManager = new CTreeEventManager(m_pTree);
            // attach events
            pTreeManager.DragTreeNodeDetected += new DragTreeNodeDetectedEventHandler(Tree_DragTreeNodeDetected);
            // DragOver only sets the effect; membership changes happen in DragDrop.
            pTreeManager.DragOver += new TreeNodeDragEventHandler(Tree_DragOver);
            pTreeManager.DragDrop += new TreeNodeDragEventHandler(Tree_DragDrop);
            // A right mouse-up on a node builds its context menu.
            pTreeManager.NodeMouseUp += new TreeNodeEventHandler(Tree_NodeMouseUp);
            // Mouse-up on empty space uses the same handler; with no usable node it goes to the
            // branch that only asks MenuRequested subscribers for items.
            pTreeManager.NodeMouseUpEmptySpace += new TreeNodeEventHandler(Tree_NodeMouseUp);
            // A double-click opens a details document for the party under the cursor.
            pTreeManager.DoubleClick += new TreeNodeEventHandler(Tree_NodeDoubleClick);

            // BeforeExpand drives lazy loading: a node's children are fetched the first time it is
            // expanded.
            m_pTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(Tree_BeforeExpand);
            m_pTree.BeforeCollapse += new DevExpress.XtraTreeList.BeforeCollapseEventHandler(Tree_BeforeCollapse);
            // Each focus change recomputes which toolbar buttons are enabled.
            m_pTree.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(Tree_AfterFocusNode);
            // Cancelling every editor keeps all cells read-only; names and descriptions change
            // only through the service.
            m_pTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(Tree_ShowingEditor);

            // add the tree to the right panel
            m_pTreeHolderPanel.Controls.Add(m_pTree);
        }

        /// <summary>
        /// CreateToolBar
        /// Creates the toolbar
        /// </summary>
        /// <returns>ToolStrip</returns>
        private ToolStrip CreateToolBar()
        {
            // save references
            m_pToolStrip = new ToolStrip();

            // create toolbar buttons
            m_pCreateUser = new ToolStripButton();
            // The field is assigned here and the same instance is returned, so the constructor's
            // assignment sets it to the same object again.
            m_pSetPass = new ToolStripButton();
            m_pDeleteUser = new ToolStripButton();
            m_pRefresh = new ToolStripButton();
            m_pIncludeUsers = new ToolStripButton();
            m_pExcludeUsers = new ToolStripButton();
            m_pMaximize = new ToolStripButton();

            // set the ImageList
            m_pToolStrip.ImageList = CImageHelper.ImageList;

            // set initial states
            m_pCreateUser.Enabled = true;
            // Only Create starts enabled; Set Password, Delete, Include and Exclude wait for
            // Tree_AfterFocusNode to enable them for the focused node's type. Refresh and Maximize
            // keep their default enabled state throughout.
            m_pSetPass.Enabled = false;
            m_pDeleteUser.Enabled = false;
            m_pIncludeUsers.Enabled = false;
            m_pExcludeUsers.Enabled = false;

            // section 1
            m_pCreateUser.Text = "";
            // Buttons are icon-only; their meaning is given by the tooltips and images set below.
            m_pSetPass.Text = "";
            m_pDeleteUser.Text = "";
            m_pRefresh.Text = "";

            // section 3
            m_pIncludeUsers.Text = "";
            m_pExcludeUsers.Text = "";

            // section 5
            m_pMaximize.Text = "";

            // tool tips
            m_pCreateUser.ToolTipText = L10n("ContextMenu.CreateUser");
            // Tooltips use the same localization keys as the matching context menu items, so
            // toolbar and menu read the same.
            m_pSetPass.ToolTipText = L10n("ContextMenu.SetPassword");
            m_pDeleteUser.ToolTipText = L10n("ContextMenu.DeleteUserTeam");
            m_pRefresh.ToolTipText = L10n("ToolTip.Refresh");
            m_pIncludeUsers.ToolTipText = L10n("ContextMenu.AddMember");
            m_pExcludeUsers.ToolTipText = L10n("ContextMenu.RemoveMember");
            m_pMaximize.ToolTipText = L10n("ToolTip.MaximizeWindow");

            // assign image indices
            m_pCreateUser.ImageIndex = CImageHelper.GetIndex("System-UserNew");
            // Image indices are looked up by name in the shared list attached to the ToolStrip
            // above.
            m_pSetPass.ImageIndex = CImageHelper.GetIndex("System-UserPassword");
            m_pDeleteUser.ImageIndex = CImageHelper.GetIndex("System-UserDelete");
            m_pRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");
            m_pIncludeUsers.ImageIndex = CImageHelper.GetIndex("System-UserAdd");
            m_pExcludeUsers.ImageIndex = CImageHelper.GetIndex("System-UserExclude");
            m_pMaximize.ImageIndex = CImageHelper.GetIndex("System-WindowMaximize");

            // add events
            m_pCreateUser.Click += new EventHandler(UserNew_Click);
            // Each button shares its Click handler with the matching context menu item, so both
            // routes run the same action.
            m_pSetPass.Click += new EventHandler(UserPassword_Click);
            m_pDeleteUser.Click += new EventHandler(UserDelete_Click);
            m_pRefresh.Click += new EventHandler(UserRefresh_Click);
            m_pIncludeUsers.Click += new EventHandler(UserAdd_Click);
            m_pExcludeUsers.Click += new EventHandler(UserExclude_Click);
            m_pMaximize.Click += new EventHandler(Maximize_Click);

            // add to the ToolStrip data
            m_pToolStrip.Items.AddRange(new ToolStripItem[] {   m_pCreateUser,
                                                                m_pSetPass,
                                                                m_pDeleteUser,
                                                                m_pRefresh,
                                                                new ToolStripSeparator(),
                                                                m_pIncludeUsers,
                                                                m_pExcludeUsers,
                                                                new ToolStripSeparator(),
                                                                m_pMaximize });
            // return the created ToolStrip
            return m_pToolStrip;
        }

        /// <summary>
        /// The toolbar and the context menu both route through these thin handlers; the actions
        /// themselves read the focused node and selection.
        /// </summary>
        private void UserAdd_Click(object sender, EventArgs e)
        {
            IncludeUsers();
        }

        /// <summary>
        /// Runs DeleteParty on the selected and focused party nodes.
        /// </summary>
        private void UserDelete_Click(object sender, EventArgs e)
        {
            DeleteParty();
        }

        /// <summary>
        /// Opens the create dialog; the focused node plays no part in creation.
        /// </summary>
        private void UserNew_Click(object sender, EventArgs e)
        {
            CreateParty();
        }
        
        /// <summary>
        /// Runs ExcludeUsers on the selected and focused nodes.
        /// </summary>
        private void UserExclude_Click(object sender, EventArgs e)
        {
            ExcludeUsers();
        }

        /// <summary>
        /// Rebuilds the whole tree from the service.
        /// </summary>
        private void UserRefresh_Click(object sender, EventArgs e)
        {
            RefreshUsers();
        }
        
        /// <summary>
        /// Acts on the focused node only.
        /// </summary>
        private void UserPassword_Click(object sender, EventArgs e)
        {
            UserActionSetPassword();
        }

        private void Maximize_Click(object sender, EventArgs e)
        {
            // Asks the main form to show this control maximized.
            MainForm.MaximizeControl(this);
        }

        #endregion

        #region Dispose
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the base class handles
            // the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support. 
        /// Don't modify the contents of this method using the code editor. 
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageListUsersAdmin = new System.Windows.Forms.ImageList(this.components);
            this.m_pTreeHolderPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // imageListUsersAdmin
            // 
            // The list\'s images were form resources that are not in the source tree; nothing shows this list.
            this.imageListUsersAdmin.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_pTreeHolderPanel
            // 
            this.m_pTreeHolderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pTreeHolderPanel.Location = new System.Drawing.Point(0, 0);
            this.m_pTreeHolderPanel.Name = "m_pTreeHolderPanel";
            this.m_pTreeHolderPanel.Size = new System.Drawing.Size(296, 384);
            this.m_pTreeHolderPanel.TabIndex = 5;
            // 
            // UserAdminBrowserControl
            // 
            this.Controls.Add(this.m_pTreeHolderPanel);
            this.Name = "UserAdminBrowserControl";
            this.Size = new System.Drawing.Size(296, 384);
            this.Load += new System.EventHandler(this.UserAdminBrowserControl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region TreeEvents
        /// <summary>
        /// Lazy loading: a node with HasChildren set but no child nodes has not been loaded yet, so
        /// its children are fetched now. Once loaded, Nodes.Count is no longer zero and later
        /// expands skip the fetch.
        /// </summary>
        private void Tree_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode pBaseNode = e.Node;

            try
            {
                // HasChildren is set on folders, groups and roles when they are created, so user
                // nodes, which never have it set, never trigger a fetch.
                if (pBaseNode.HasChildren)
                {
                    if (pBaseNode.Nodes.Count == 0)
                    {
                        // Focusing the node first updates the toolbar for it before the load
                        // starts.
                        m_pTree.FocusedNode = e.Node;
                        ExpandRoleNode(pBaseNode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown as a message box and the expand itself still goes ahead.
                MessageBox.Show(ex.Message);
            }
        }

        private void Tree_BeforeCollapse(object sender, DevExpress.XtraTreeList.BeforeCollapseEventArgs e)
        {
            // Collapsing a node also focuses it, so the toolbar follows the node the user last
            // touched.
            m_pTree.FocusedNode = e.Node;
        }

        /// <summary>
        /// Resets the four node-dependent buttons and enables only those that make sense for the
        /// focused node's type; Create and Refresh are never touched here.
        /// </summary>
        private void Tree_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // disable all buttons
            m_pDeleteUser.Enabled = false;
            m_pExcludeUsers.Enabled = false;
            m_pIncludeUsers.Enabled = false;
            m_pSetPass.Enabled = false;

            // Every node is created with a NodeData tag, so this cast relies on that; the folder
            // nodes carry one too.
            NodeData pNodeData = (NodeData)e.Node.Tag;

            switch (pNodeData.NodeType)
            {
                // Folder nodes land here and leave all four buttons disabled.
                default:
                    return;

                // A user can always be deleted or get a new password, but can be excluded only
                // when it is shown inside a role or group, not directly under the Users folder.
                case NodeType.User:
                        m_pDeleteUser.Enabled = true;
                        m_pSetPass.Enabled = true;

                        // User nodes are always appended under some parent (a folder, role or
                        // group), so ParentNode is not null here.
                        if (((NodeData)e.Node.ParentNode.Tag).NodeType == NodeType.Role || ((NodeData)e.Node.ParentNode.Tag).NodeType == NodeType.Group)
                            m_pExcludeUsers.Enabled = true;
                        break;

                // Roles and groups can be deleted, can receive members, and can be excluded;
                // ExcludeUsers later skips any node whose parent is not itself a role or group.
                case NodeType.Role:
                        m_pDeleteUser.Enabled = true;
                        m_pExcludeUsers.Enabled = true;
                        m_pIncludeUsers.Enabled = true;
                    break;

                case NodeType.Group:
                        m_pDeleteUser.Enabled = true;
                        m_pExcludeUsers.Enabled = true;
                        m_pIncludeUsers.Enabled = true;
                    break;
            }
        }

        private void Tree_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling every editor request keeps the tree read-only.
            e.Cancel = true;
        }

        #endregion

        #region DataLoadingFunctions

        /// <summary>
        /// Base page is loaded
        /// </summary> 
        private void UserAdminBrowserControl_Load(object sender, EventArgs e)
        {
            //apply style
            StyleExtender.ApplyStyle(this);

            //create inside tree
            InitList();
        }

        #endregion

        #region Drag&Drop
        /// <summary>
        /// Builds the drag payload. With several nodes selected, all must carry PartyInfo data or
        /// no drag starts; with a single node, folder roots are never dragged.
        /// </summary>
        private void Tree_DragTreeNodeDetected(object sender, DragTreeNodeDetectedEventArgs e)
        {
            // The multi path wraps each party in a DragItemInfo inside one CDragMultipleItemData;
            // the single path uses CDragSingleItemData. Tree_DragDrop tries the single type first.
            if (e.MultipleSelection)
            {
                // get each selected party to pass to the drop target
                List<Studio.UI.DragDrop.DragItemInfo> allDraggedNodes = new List<Studio.UI.DragDrop.DragItemInfo>(m_pTree.Selection.Count);

                // All-or-nothing: a folder node anywhere in the selection (its Data is null) sets
                // the list to null and cancels the whole drag.
                foreach (TreeListNode pSelNode in m_pTree.Selection)
                {
                    if (pSelNode.Tag is NodeData)
                    {
                        NodeData pData = (NodeData)pSelNode.Tag;
                        if (pData.Data is PartyInfo)
                        {
                            PartyInfo sInfo = (PartyInfo)pData.Data;
                            // The item type follows the party type; anything that is neither role
                            // nor group counts as a user.
                            ItemType itemType = ItemType.User;
                            if (sInfo.PartyType == PartyType.PartyType_Role)
                                itemType = ItemType.Role;
                            else if (sInfo.PartyType == PartyType.PartyType_Group)
                                itemType = ItemType.Group;

                            // The PartyInfo itself travels as the item structure; the drop handler
                            // reads its id, name, type and description.
                            allDraggedNodes.Add(new Studio.UI.DragDrop.DragItemInfo(itemType, sInfo));
                        }
                        else
                        {
                            allDraggedNodes = null;
                            break;
                        }
                    }
                    else
                    {
                        allDraggedNodes = null;
                        break;
                    }
                }

                if (allDraggedNodes != null)
                {
                    // The array keeps the selection order, which is the order Tree_DragDrop later
                    // includes the parties in.
                    Studio.UI.DragDrop.CDragMultipleItemData multipleDragData = new Studio.UI.DragDrop.CDragMultipleItemData(allDraggedNodes.ToArray(), null);

                    // The multi drag starts from the control while the single drag starts from the
                    // tree.
                    DoDragDrop(multipleDragData, DragDropEffects.All);
                }

            }
            else
            {
                // The single drag uses the node the manager reports as dragged, not the selection.
                TreeListNode dragNode = e.DragNode;


                Studio.UI.DragDrop.CDragSingleItemData dragData = null;
                if (dragNode != null)
                {
                    // Root nodes are the three folders, so only party nodes get a payload; a
                    // folder drag leaves dragData null and nothing starts.
                    if (dragNode.ParentNode != null)
                    {
                        // Non-root nodes are assumed to carry NodeData with a PartyInfo, which
                        // holds for every node CreatePartyNode and CreateParty append.
                        PartyInfo sInfo = (PartyInfo)((NodeData)dragNode.Tag).Data;
                        ItemType itemType = ItemType.User;
                        if (sInfo.PartyType == PartyType.PartyType_Role)
                            itemType = ItemType.Role;
                        else if (sInfo.PartyType == PartyType.PartyType_Group)
                            itemType = ItemType.Group;

                        dragData = new Studio.UI.DragDrop.CDragSingleItemData(itemType, sInfo, null);
                    }
                }

                if (dragData != null)
                {
                    // initiate DoDragDrop with my Tree Node as default data
                    m_pTree.DoDragDrop(dragData, DragDropEffects.All);
                }
            }
        }

        /// <summary>
        /// Any drag carrying data shows the full effect; whether the target accepts it is decided
        /// only on drop.
        /// </summary>
        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
        {
            // check if all needed data is supported
            if (e.Data != null)
            {
                // set drop effect
                e.Effect = DragDropEffects.All;
            }
        }

        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            // GetData returns null when the payload is not a single-item object, which routes the
            // drop to the multi-item branch below.
            Studio.UI.DragDrop.CDragSingleItemData dragData = (Studio.UI.DragDrop.CDragSingleItemData)e.Data.GetData(typeof(Studio.UI.DragDrop.CDragSingleItemData));

            TreeListNode targetNode = e.Node;
            // The drop target is assumed to be a node with a NodeData tag; folders and users fall
            // through the next check and the drop is ignored.
            NodeData pData = (NodeData)targetNode.Tag;

            // Only roles and groups accept members; dropping on a folder or a user does nothing.
            if (pData.NodeType == NodeType.Role ||
               pData.NodeType == NodeType.Group)
            {
                if (dragData == null)
                {
                    Studio.UI.DragDrop.CDragMultipleItemData multipleDragData = (Studio.UI.DragDrop.CDragMultipleItemData)e.Data.GetData(typeof(Studio.UI.DragDrop.CDragMultipleItemData));
                    if (multipleDragData != null)
                    {
                        Studio.UI.DragDrop.DragItemInfo[] selectedItemsInfo = multipleDragData.DragItems;
                        // Each dragged party is included separately; for example, dropping three
                        // users on a role makes three PartyInclude calls, and one failing shows
                        // its message without stopping the rest.
                        for (int n = 0; n < selectedItemsInfo.Length; ++n)
                        {
                            PartyInfo sInfo = (PartyInfo)selectedItemsInfo[n].ItemStructure;
                            // The target's NodeData is passed along so UserActionDragDrop can read
                            // the role or group id from it.
                            UserActionDragDrop(targetNode, sInfo.Id, sInfo.Name, sInfo.PartyType, sInfo.Description, pData);
                        }
                    }
                }
                else
                {
                    PartyInfo sInfo = (PartyInfo)dragData.ItemStructure;
                    UserActionDragDrop(targetNode, sInfo.Id, sInfo.Name, sInfo.PartyType, sInfo.Description, pData);
                }
            }
        }

        #endregion

        #region General
        /// <summary>
        /// Opens a details document for a party node; folders carry no PartyInfo and are ignored.
        /// </summary>
        private void Tree_NodeDoubleClick(object sender, TreeNodeEventArgs e)
        {
            NodeData pData = (NodeData)e.Node.Tag;

            if (pData.Data is PartyInfo)
            {
                PartyInfo sInfo = (PartyInfo)pData.Data;

                // The details control takes its service and main frame from the global
                // ControlsConfig settings, and the party id is passed both as the item id and as
                // the identifier argument.
                ItemDetails.IItemDetailsControl itemDetailsControl = new ItemDetails.ItemDetailsControl
                    (
                        Studio.UI.Configuration.ControlsConfig.Settings.DataService
                        , Studio.UI.Configuration.ControlsConfig.Settings.MainFrame
                        , typeof(ItemDetails.ItemDetailsControl).Name
                        , sInfo.Id
                        , ItemType.Party
                        , sInfo.Id
                    );

                // The details open as a document in the main frame, not inside this control.
                Studio.UI.Configuration.ControlsConfig.Settings.MainFrame.DisplayControl(itemDetailsControl, DisplayStyle.Document);
            }
        }

        /// <summary>
        /// Builds a fresh context menu on each right-click. On a node it adds the five built-in
        /// actions, enables them by node type, then appends subscriber items; on empty space only
        /// subscriber items are requested.
        /// </summary>
        private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A new menu is created each time, so item states never carry over from an earlier
                // click.
                ContextMenuStrip pContextMenuStrip = new ContextMenuStrip();

                pContextMenuStrip.ImageList = CImageHelper.ImageList;

                if (e.Node != null && e.Node.Tag is NodeData)
                {
                    // Clearing the selection and focusing the clicked node makes the menu actions
                    // apply to that node alone, since they read FocusedNode and Selection.
                    m_pTree.Selection.Clear();
                    m_pTree.FocusedNode = e.Node;

                    // Stays Invalid for node types the switch doesn't handle; then no separator or
                    // subscriber request is added.
                    ItemType itemType = ItemType.Invalid;

                    // Create stays enabled in every case; no branch below disables it.
                    ToolStripMenuItem pToolStripMenuItem1 = new ToolStripMenuItem(L10n("ContextMenu.CreateUser"));
                    pToolStripMenuItem1.ImageIndex = CImageHelper.GetIndex("System-UserNew");
                    pToolStripMenuItem1.Click += new EventHandler(UserNew_Click);
                    pContextMenuStrip.Items.Add(pToolStripMenuItem1);

                    ToolStripMenuItem pToolStripMenuItem2 = new ToolStripMenuItem(L10n("ContextMenu.SetPassword"));
                    pToolStripMenuItem2.ImageIndex = CImageHelper.GetIndex("System-UserPassword");
                    pToolStripMenuItem2.Click += new EventHandler(UserPassword_Click);
                    pContextMenuStrip.Items.Add(pToolStripMenuItem2);

                    ToolStripMenuItem pToolStripMenuItem4 = new ToolStripMenuItem(L10n("ContextMenu.DeleteUserTeam"));
                    pToolStripMenuItem4.ImageIndex = CImageHelper.GetIndex("System-UserDelete");
                    pToolStripMenuItem4.Click += new EventHandler(UserDelete_Click);
                    pContextMenuStrip.Items.Add(pToolStripMenuItem4);

                    ToolStripMenuItem pToolStripMenuItem5 = new ToolStripMenuItem(L10n("ContextMenu.AddMember"));
                    pToolStripMenuItem5.ImageIndex = CImageHelper.GetIndex("System-UserAdd");
                    pToolStripMenuItem5.Click += new EventHandler(UserAdd_Click);
                    pContextMenuStrip.Items.Add(pToolStripMenuItem5);

                    ToolStripMenuItem pToolStripMenuItem6 = new ToolStripMenuItem(L10n("ContextMenu.RemoveMember"));
                    pToolStripMenuItem6.ImageIndex = CImageHelper.GetIndex("System-UserExclude");
                    pToolStripMenuItem6.Click += new EventHandler(UserExclude_Click);
                    pContextMenuStrip.Items.Add(pToolStripMenuItem6);

                    // The enabling mirrors Tree_AfterFocusNode, except that folder nodes
                    // additionally request subscriber items with an empty id.
                    switch(((NodeData)e.Node.Tag).NodeType)
                    {
                        // A role has no password, so Set Password is off while delete, add member
                        // and remove member are on; the role's id is passed to subscribers.
                        case NodeType.Role:
                            pToolStripMenuItem2.Enabled = false;
                            pToolStripMenuItem4.Enabled = true;
                            pToolStripMenuItem5.Enabled = true;
                            pToolStripMenuItem6.Enabled = true;
                            itemType = ItemType.Role;

                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, GetNodeId(e.Node));

                            break;
                        case NodeType.Group:
                            pToolStripMenuItem2.Enabled = false;
                            pToolStripMenuItem4.Enabled = true;
                            pToolStripMenuItem5.Enabled = true;
                            pToolStripMenuItem6.Enabled = true;
                            itemType = ItemType.Group;

                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, GetNodeId(e.Node));

                            break;
                        case NodeType.User:
                            // A user directly under the Users folder cannot be removed from
                            // anything, so Remove Member is only enabled when the parent is a
                            // group or role; a user can never receive members.
                            if (e.Node.ParentNode != null)
                            {
                                if (((NodeData)e.Node.ParentNode.Tag).NodeType == NodeType.Group ||
                                   ((NodeData)e.Node.ParentNode.Tag).NodeType == NodeType.Role)
                                {
                                    pToolStripMenuItem6.Enabled = true;
                                    pToolStripMenuItem2.Enabled = true;
                                    pToolStripMenuItem4.Enabled = true;
                                    pToolStripMenuItem5.Enabled = false;
                                    pToolStripMenuItem1.Enabled = true;
                                }
                                else
                                {
                                    pToolStripMenuItem2.Enabled = true;
                                    pToolStripMenuItem4.Enabled = true;
                                    pToolStripMenuItem5.Enabled = false;
                                    pToolStripMenuItem6.Enabled = false;
                                }
                            }
                            itemType = ItemType.User;

                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, GetNodeId(e.Node));
                            
                            break;
                        // Folder nodes allow only Create; subscribers get the folder's item type
                        // with an empty id, because folders have no party id.
                        case NodeType.PartyNode_GroupsFolder:
                            pToolStripMenuItem2.Enabled = false;
                            pToolStripMenuItem4.Enabled = false;
                            pToolStripMenuItem5.Enabled = false;
                            pToolStripMenuItem6.Enabled = false;
                            itemType = ItemType.Group;

                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, String.Empty);

                            break;
                        case NodeType.PartyNode_RolesFolder:
                            pToolStripMenuItem2.Enabled = false;
                            pToolStripMenuItem4.Enabled = false;
                            pToolStripMenuItem5.Enabled = false;
                            pToolStripMenuItem6.Enabled = false;
                            itemType = ItemType.Role;
                            
                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, String.Empty);

                            break;
                        case NodeType.PartyNode_UsersFolder:
                            pToolStripMenuItem2.Enabled = false;
                            pToolStripMenuItem4.Enabled = false;
                            pToolStripMenuItem5.Enabled = false;
                            pToolStripMenuItem6.Enabled = false;
                            itemType = ItemType.User;

                            pContextMenuStrip.Items.Add(new ToolStripSeparator());
                            RequestToolStripMenuItems(pContextMenuStrip, itemType, String.Empty);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                   // Clicking empty space offers only what subscribers supply, with an Invalid
                   // item type and empty id.
                   RequestToolStripMenuItems(pContextMenuStrip, ItemType.Invalid, string.Empty);
                }

                // An empty menu is not shown, which happens on empty space when no subscriber adds
                // items.
                if (pContextMenuStrip.Items.Count > 0)
                    pContextMenuStrip.Show(this.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
            }
        }

        /// <summary>
        /// Raises MenuRequested with the type and id, then appends whatever items the handlers set
        /// on the arguments. With no subscriber nothing is added, so a node menu then ends with the
        /// separator added before the call.
        /// </summary>
        private void RequestToolStripMenuItems(ContextMenuStrip pContextMenuStrip, ItemType itemType, string itemId)
        {
            if(MenuRequested != null)
            {
                Studio.UI.Menus.MenuRequestEventArgs args = new Studio.UI.Menus.MenuRequestEventArgs(itemType, itemId);
                MenuRequested(this, args);

                // Handlers may leave ToolStripMenuItems null, meaning they add nothing.
                if (args != null && args.ToolStripMenuItems != null)
                {
                    pContextMenuStrip.Items.AddRange(args.ToolStripMenuItems);
                }
            }
        }

        /// <summary>
        /// The icon the main form shows for this control.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get
            {
                return CImageHelper.GetImage("System-UserAdministrationBrowser");
            }
        }

        #endregion

        #region Inner Logic
        /// <summary>
        /// InitList
        /// init base list and create hierarchy
        /// </summary>
        private void InitList()
        {
            // The folders are added inside an unbound-load block so the tree updates once at the
            // end.
            m_pTree.BeginUnboundLoad();

            // create groups parent node
            m_pTreeNodeGroups = m_pTree.AppendNode(CreateNodeObject(String.Empty, L10n("General.Group"), String.Empty), null);
            // The three roots are, in order, Groups, Users and Roles. None of them is expanded
            // here, so no party data is fetched until a folder is opened.
            m_pTreeNodeGroups.ImageIndex = CImageHelper.GetIndex("System-Folder");
            m_pTreeNodeGroups.SelectImageIndex = CImageHelper.GetIndex("System-Folder");
            // HasChildren on an empty node shows the expand button and marks it as not yet loaded
            // for Tree_BeforeExpand.
            m_pTreeNodeGroups.HasChildren = true;
            // Folder tags carry null Data; that is how GetNodeId and the drag code tell folders
            // from parties.
            m_pTreeNodeGroups.Tag = new NodeData(null, NodeType.PartyNode_GroupsFolder);

            // create users parent node
            m_pTreeNodeUsers = m_pTree.AppendNode(CreateNodeObject(String.Empty, L10n("General.Users"), String.Empty), null);
            m_pTreeNodeUsers.ImageIndex = CImageHelper.GetIndex("System-Folder");
            m_pTreeNodeUsers.SelectImageIndex = CImageHelper.GetIndex("System-Folder");
            m_pTreeNodeUsers.HasChildren = true;
            m_pTreeNodeUsers.Tag = new NodeData(null, NodeType.PartyNode_UsersFolder);

            // create roles parent node
            m_pTreeNodeRoles = m_pTree.AppendNode(CreateNodeObject(String.Empty, L10n("General.Role"), String.Empty), null);
            m_pTreeNodeRoles.ImageIndex = CImageHelper.GetIndex("System-Folder");
            m_pTreeNodeRoles.SelectImageIndex = CImageHelper.GetIndex("System-Folder");
            m_pTreeNodeRoles.HasChildren = true;
            m_pTreeNodeRoles.Tag = new NodeData(null, NodeType.PartyNode_RolesFolder);

            m_pTree.EndUnboundLoad();
        }

        /// <summary>
        /// CreateNodeObject
        /// Create specific node
        /// </summary>
        private Object CreateNodeObject(string id, string name, string descr)
        {
            // Only name and description become row values, matching the two columns; the id
            // argument is not used, and party ids are read from the node's Tag instead.
            return new object[] { name, descr };
        }

        /// <summary>
        /// Chooses the service query from the node type: groups and roles list their members by the
        /// node's party id, while each folder lists all parties of its kind. Children are appended
        /// only when the call reports success and returns an array.
        /// </summary>
        private void ExpandRoleNode(DevExpress.XtraTreeList.Nodes.TreeListNode pBaseNode)
        {
            bool result = false;
            PartyInfo[] partyInfoArray = null;

            NodeData pNodeData = (NodeData)pBaseNode.Tag;

            if (pNodeData.NodeType == NodeType.Group)
            {
                // A group and a role use the same member query; only the id differs.
                string strGueryId = GetNodeId(pBaseNode);

                result = Service.PartyGetList(PartyRole.PartyRole_Member, strGueryId, out partyInfoArray);
            }
            else if (pNodeData.NodeType == NodeType.Role)
            {
                string strGueryId = GetNodeId(pBaseNode);

                result = Service.PartyGetList(PartyRole.PartyRole_Member, strGueryId, out partyInfoArray);
            }
            else if (pNodeData.NodeType == NodeType.PartyNode_GroupsFolder)
            {
               // Folder queries pass a fixed text as the id argument; only the member queries pass
               // a real node id.
               result = Service.PartyGetList(PartyRole.PartyRole_Group, "Doesn't matter", out partyInfoArray);
            }
            else if (pNodeData.NodeType == NodeType.PartyNode_RolesFolder)
            {
                result = Service.PartyGetList(PartyRole.PartyRole_Role, "Doesn't matter", out partyInfoArray);
            }
            else if(pNodeData.NodeType == NodeType.PartyNode_UsersFolder)
            {
                result = Service.PartyGetList(PartyRole.PartyRole_User, "Doesn't matter", out partyInfoArray);
            }

            // The load block wraps the appends so the tree redraws once, even when nothing is
            // appended.
            m_pTree.BeginUnboundLoad();

            // append objects to tree

            if (partyInfoArray != null &&result)
            {
                foreach (PartyInfo sInfo in partyInfoArray)
                {
                    CreatePartyNode(sInfo, pBaseNode);
                }
            }

            m_pTree.EndUnboundLoad();
        }

        /// <summary>
        /// Turns one PartyInfo into a child of pBaseNode. Roles and groups are marked expandable so
        /// their members load lazily; users are leaves. Any type that is neither role nor user is
        /// shown as a group.
        /// </summary>
        private void CreatePartyNode(PartyInfo sInfo, DevExpress.XtraTreeList.Nodes.TreeListNode pBaseNode )
        {
            if (sInfo.PartyType == PartyType.PartyType_Role)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(sInfo.Id, sInfo.Name, sInfo.Description), pBaseNode);
                pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-Role");
                pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-Role");
                pCurrentNode.HasChildren = true;

                NodeData pNodeData = new NodeData(sInfo, NodeType.Role);
                // The PartyInfo goes into the node's NodeData; later deletes, excludes and drags
                // read the id from here.
                pCurrentNode.Tag = pNodeData;
            }
            else if (sInfo.PartyType == PartyType.PartyType_User)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(sInfo.Id, sInfo.Name, sInfo.Description), pBaseNode);
                pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-User");
                pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-User");
                pCurrentNode.HasChildren = false;

                NodeData pNodeData = new NodeData(sInfo, NodeType.User);
                pCurrentNode.Tag = pNodeData;
            }
            else
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(sInfo.Id, sInfo.Name, sInfo.Description), pBaseNode);
                pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-Group");
                pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-Group");
                pCurrentNode.HasChildren = true;

                NodeData pNodeData = new NodeData(sInfo, NodeType.Group);
                pCurrentNode.Tag = pNodeData;
            }
        }

        /// <summary>
        /// RefreshUsers
        /// refreshs the role and control data
        /// </summary>
        public void RefreshUsers()
        {
            try
            {
                // Clearing the nodes also drops any loaded members of groups and roles; they are
                // fetched again only when expanded.
                m_pTree.Nodes.Clear();
                InitList();

                // expand parent nodes
                m_pTreeNodeGroups.Expanded = true;
                m_pTreeNodeUsers.Expanded = true;
                m_pTreeNodeRoles.Expanded = true;
            }
            catch (ServiceErrorException sEx)
            {
                // Service errors show the server's message text; all other errors show the
                // exception message.
                MessageBox.Show("Can't update: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't update: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// CreateParty
        /// creates a user, group or role
        /// </summary>
        private void CreateParty()
        {
            // The party type comes from the radio buttons, and is User when neither Group nor Role
            // is checked. A null id from PartyCreate means nothing is added to the tree. Otherwise
            // the new node is appended under the matching folder node, unless that folder has not
            // been loaded yet, in which case its first expand loads the new party with the rest.
            try
            {
                // Holds the new party's id; it stays null if the dialog is cancelled.
                string result = null;

                Dialogs.UserCreateDialog dlg = new Dialogs.UserCreateDialog();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    PartyType partyType = PartyType.PartyType_User;

                    // Group is checked before Role, so if both were checked the party would be
                    // created as a group.
                    if (dlg.m_pRadioButtonGroup.Checked)
                        partyType = PartyType.PartyType_Group;

                    else if (dlg.m_pRadioButtonRole.Checked)
                        partyType = PartyType.PartyType_Role;

                    string partyName = dlg.m_pTextBoxUserName.Text;
                    string partyDescr = dlg.m_pTextBoxDescription.Text;
                    string partyExtId = dlg.m_pTextBoxExternalId.Text;
                    bool partyIsInactive = dlg.m_pCheckBoxIsInactive.Checked;
                    bool noPassword = dlg.checkBoxNoPassword.Checked;

                    // The confirm-password box supplies the password sent to the service.
                    result = Service.PartyCreate(partyName,
                                                 partyType,
                                                 partyDescr,
                                                 dlg.m_pTextBoxConfirmPassword.Text,
                                                 noPassword,
                                                 partyExtId,
                                                 partyIsInactive);

                    if (result != null)
                    {

                        // if result is not null, the create process was successful
                        // so change the password if it is a user, else add role
                        // create information structure
                        if (partyType == PartyType.PartyType_User)
                        {
                            // For users the password is set in a second call; if that call returns
                            // false no tree node is added, even though the user was already
                            // created.
                            if (Service.PartyChangePwd(result, dlg.m_pTextBoxConfirmPassword.Text, noPassword))
                            {
                                //create a tree node
                                if (!(m_pTreeNodeUsers.Expanded || m_pTreeNodeUsers.Nodes.Count != 0))
                                    return;
                                // The new user is appended under the Users folder even when that
                                // folder is collapsed but loaded, so it shows up the next time it
                                // is opened.
                                DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(result, partyName, partyDescr), m_pTreeNodeUsers);
                                pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-User");
                                pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-User");
                                pCurrentNode.HasChildren = false;

                                // A PartyInfo is built locally from the dialog values so the new
                                // node works with delete, exclude, drag and details without a
                                // reload.
                                PartyInfo sInfo = new PartyInfo();
                                sInfo.Id = result;
                                sInfo.Name = partyName;
                                sInfo.PartyType = PartyType.PartyType_User;
                                sInfo.Description = partyDescr;
                                sInfo.ExternalId = partyExtId;

                                NodeData pNodeData = new NodeData(sInfo, NodeType.User);
                                pCurrentNode.Tag = pNodeData;
                            }
                        }
                        else if (partyType == PartyType.PartyType_Role)
                        {

                            //create a tree node
                            if (!(m_pTreeNodeRoles.Expanded || m_pTreeNodeRoles.Nodes.Count != 0))
                                return;
                            // New roles are marked expandable with no children, so their empty
                            // member list is fetched on first expand.
                            DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(result, partyName, partyDescr), m_pTreeNodeRoles);
                            pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-Role");
                            pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-Role");
                            pCurrentNode.HasChildren = true;

                            PartyInfo sInfo = new PartyInfo();
                            sInfo.Id = result;
                            sInfo.Name = partyName;
                            sInfo.PartyType = PartyType.PartyType_Role;
                            sInfo.Description = partyDescr;
                            sInfo.ExternalId = partyExtId;

                            NodeData pNodeData = new NodeData(sInfo, NodeType.Role);
                            pCurrentNode.Tag = pNodeData;
                        }
                        else
                        {
                            //create a tree node
                            if (!(m_pTreeNodeGroups.Expanded || m_pTreeNodeGroups.Nodes.Count != 0))
                                return;
                            // Anything that is neither user nor role is added under the Groups
                            // folder.
                            DevExpress.XtraTreeList.Nodes.TreeListNode pCurrentNode = m_pTree.AppendNode(CreateNodeObject(result, partyName, partyDescr), m_pTreeNodeGroups);
                            pCurrentNode.ImageIndex = CImageHelper.GetIndex("System-Group");
                            pCurrentNode.SelectImageIndex = CImageHelper.GetIndex("System-Group");
                            pCurrentNode.HasChildren = true;

                            PartyInfo sInfo = new PartyInfo();
                            sInfo.Id = result;
                            sInfo.Name = partyName;
                            sInfo.PartyType = PartyType.PartyType_Group;
                            sInfo.Description = partyDescr;
                            sInfo.ExternalId = partyExtId;

                            NodeData pNodeData = new NodeData(sInfo, NodeType.Group);
                            pCurrentNode.Tag = pNodeData;
                        }
                    }
                }
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't create: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't create: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// DeleteParty
        /// deletes the selected parties
        /// </summary>
        private void DeleteParty()
        {
            // Gathers the selected nodes plus the focused one, leaving out roots so folders are
            // never deleted, then asks for one confirmation and deletes each party through the
            // service.
            try
            {
                List<DevExpress.XtraTreeList.Nodes.TreeListNode> selParties = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pSelNode in m_pTree.Selection)
                {
                    // Root nodes are the folders; anything with a parent is a party node.
                    if (pSelNode.ParentNode != null)
                        selParties.Add(pSelNode);
                }

                if (m_pTree.FocusedNode != null)
                {
                    if (m_pTree.FocusedNode.ParentNode != null)
                    {
                        // The focused node is added only if it is not already selected, so no
                        // party is deleted twice; for example, three selected users with focus on
                        // one of them gives a count of 3.
                        if (!selParties.Contains(m_pTree.FocusedNode))
                            selParties.Add(m_pTree.FocusedNode);
                    }
                }

                if (selParties.Count > 1)
                {
                    // Several parties share one confirmation that shows their count.
                    if (MessageBox.Show(this, String.Format(L10n("InfoPopup.DeleteNParties"), selParties.Count), L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pNode in selParties)
                        {
                            if (pNode != null)
                            {
                                
                                PartyInfo sInfo = (PartyInfo)((NodeData)pNode.Tag).Data;

                                // Parties are deleted in order and the first false result stops
                                // the loop, so later parties and their nodes stay as they are.
                                if (!Service.PartyDelete(sInfo.Id))
                                    return;

                                //delete node
                                m_pTree.DeleteNode(pNode);
                            }
                        }
                    }
                }
                else if (selParties.Count == 1)
                {
                    // A single party gets a confirmation showing its name.
                    TreeListNode pNode = selParties[0];

                    if (pNode != null)
                    {
                        PartyInfo sInfo = (PartyInfo)((NodeData)pNode.Tag).Data;

                        if (MessageBox.Show(this, String.Format(L10n("InfoPopup.DeletePartyN"), sInfo.Name), L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                        {
                            if (!Service.PartyDelete(sInfo.Id))
                                return;

                            //delete node
                            m_pTree.DeleteNode(pNode);
                        }
                    }
                }
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't delete: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't delete: " + ex.Message, "Unexpected error:");
            }

        }

        /// <summary>
        /// IncludeUsers
        /// includes users from pop up dialog
        /// </summary>
        private void IncludeUsers()
        {
            // Adds the parties picked in the include dialog as children of the focused group or
            // role. This method makes no service call of its own; it only mirrors
            // dlg.SelectedParties in the tree.
            try
            {

                // get the focused node
                DevExpress.XtraTreeList.Nodes.TreeListNode pParentNode = m_pTree.FocusedNode;
                // Only a focused group or role can receive members; otherwise nothing happens.
                if ((pParentNode != null) && (((NodeData)pParentNode.Tag).NodeType == NodeType.Group ||
                                             ((NodeData)pParentNode.Tag).NodeType == NodeType.Role))
                {

                    // The dialog receives the id of the group or role that members are added to.
                    Dialogs.UsersIncludeDialog dlg = new Dialogs.UsersIncludeDialog(((PartyInfo)((NodeData)pParentNode.Tag).Data).Id);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Nodes are appended only when the parent's members are already loaded,
                        // meaning it is expanded or collapsed with children. An unloaded parent
                        // gets its full member list, including the new ones, on first expand, so
                        // appending now would leave the tree half-loaded.
                        if (pParentNode.Expanded ||
                            (pParentNode.HasChildren && (pParentNode.Nodes.Count != 0) && !pParentNode.Expanded))
                        {
                            PartyInfo[] partyInfoArray = dlg.SelectedParties.ToArray();

                            foreach (PartyInfo sInfo in partyInfoArray)
                            {
                                CreatePartyNode(sInfo, pParentNode);
                            }
                        }
                    }
                }
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't include user: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't include user: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// UserActionDragDrop
        /// drag&drop a user/role to a role
        /// </summary>
        /// <param name="TreeListNode pTarget"> target node </param>
        /// <param name="string roleId"> role id </param>
        /// <param name="string roleName"> role name </param>
        /// <param name="string descr"> description </param>
        /// <summary>
        /// Removes the selected parties from the group or role they are shown under.
        /// </summary>
        private void ExcludeUsers()
        {
            // Removes each selected or focused node from the group or role it sits under, through
            // the service, and deletes its node on success.
            try
            {
                List<TreeListNode> selParties = new List<TreeListNode>();
                foreach (TreeListNode pSelNode in m_pTree.Selection)
                    selParties.Add(pSelNode);
                // The focused node is added once, even when it was not selected.
                if (m_pTree.FocusedNode != null && !selParties.Contains(m_pTree.FocusedNode))
                    selParties.Add(m_pTree.FocusedNode);

                foreach (TreeListNode pNode in selParties)
                {
                    TreeListNode pParentNode = pNode.ParentNode;
                    // Nodes directly under a folder have no group or role parent and are skipped,
                    // so excluding a role that sits under the Roles folder does nothing.
                    if (pParentNode == null || !(pParentNode.Tag is NodeData) ||
                        (((NodeData)pParentNode.Tag).NodeType != NodeType.Group && ((NodeData)pParentNode.Tag).NodeType != NodeType.Role))
                        continue;
                    // The first argument is the container's id and the second the member's; the
                    // first false result stops the remaining removals.
                    if (!Service.PartyRemove(GetNodeId(pParentNode), GetNodeId(pNode)))
                        return;
                    // Only this one node goes away; the party stays wherever else it appears.
                    m_pTree.DeleteNode(pNode);
                }
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't exclude user: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't exclude user: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// Sets the password of the focused user (or no password).
        /// </summary>
        private void UserActionSetPassword()
        {
            // Folder nodes carry no PartyInfo, so nothing happens unless a party node is focused.
            TreeListNode pNode = m_pTree.FocusedNode;
            if (pNode == null || !(pNode.Tag is NodeData) || !(((NodeData)pNode.Tag).Data is PartyInfo))
                return;
            try
            {
                Dialogs.SetPasswordDialog dlg = new Dialogs.SetPasswordDialog();
                // The dialog's no-password flag is passed on as is, so the service gets either a
                // password or a request for none.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Service.PartyChangePwd(GetNodeId(pNode), dlg.textBoxPassword.Text, dlg.checkBoxNoPassword.Checked);
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't set password: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't set password: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// The id of the party a node shows, or null for the folder nodes.
        /// </summary>
        private string GetNodeId(TreeListNode pNode)
        {
            // Returns null for a null node, a missing or foreign tag, or a folder whose
            // NodeData.Data is null; for example, GetNodeId(m_pTreeNodeRoles) is null.
            if (pNode == null || !(pNode.Tag is NodeData) || !(((NodeData)pNode.Tag).Data is PartyInfo))
                return null;
            return ((PartyInfo)((NodeData)pNode.Tag).Data).Id;
        }

        /// <summary>
        /// Despite the role-prefixed names, roleId, roleName, roleType and descr describe the
        /// dropped party, while pNodeData belongs to the target group or role. Returns true after
        /// the service call and the optional node append, and false once an error has been shown.
        /// </summary>
        private bool UserActionDragDrop(DevExpress.XtraTreeList.Nodes.TreeListNode pTarget, string roleId, string roleName, PartyType roleType, string descr, NodeData pNodeData)
        {
            try
            {
                // select first item and perform action
                PartyInfo sInfo = (PartyInfo)pNodeData.Data;
                Service.PartyInclude(sInfo.Id, roleId);

                // can't append a node to a unbounded node
                m_pTree.BeginUnboundLoad();

                // create information structure
                PartyInfo sPartyInfo = new PartyInfo();
                // The dropped party's data is copied into a new PartyInfo so the appended node
                // carries its own NodeData.
                sPartyInfo.Id = roleId;
                sPartyInfo.Name = roleName;
                sPartyInfo.Description = descr;

                // Any party type other than role or group is stored as a user, which is how
                // CreatePartyNode picks the icon and expandability.
                if (roleType == PartyType.PartyType_Role)
                    sPartyInfo.PartyType = PartyType.PartyType_Role;

                else if (roleType == PartyType.PartyType_Group)
                    sPartyInfo.PartyType = PartyType.PartyType_Group;

                else
                    sPartyInfo.PartyType = PartyType.PartyType_User;

                // An unloaded target (HasChildren set but no child nodes) gets the new member from
                // the service on first expand, so a node is appended only to a target whose
                // members are already loaded.
                if (!(pTarget.HasChildren && pTarget.Nodes.Count == 0))
                {
                    CreatePartyNode(sPartyInfo, pTarget);
                }

                m_pTree.EndUnboundLoad();

                return true;
            }
            catch (ServiceErrorException sEx)
            {
                MessageBox.Show("Can't drop item: " + sEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't drop item: " + ex.Message, "Unexpected error:");
            }

            return false;
        }

        /// <summary>
        /// Nothing is preloaded here; data arrives through the Load event and through node
        /// expansion.
        /// </summary>
        public override void PreLoadData(IDataService pService, IMainForm pMainForm, string title)
        {

        }
        #endregion

    }
}
