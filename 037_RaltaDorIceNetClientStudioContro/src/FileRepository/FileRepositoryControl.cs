/*
 * Keeps a per-user local work folder of files downloaded from a data service and shows them as
 * rows in a DevExpress tree, with a lock image, object name, file name, version and permission per
 * row. CLocalFileHelper (m_pXMLInfo) holds the records behind the rows. FillList rebuilds the
 * helper and every row on load, on refresh and after most failures, through ManageList. EditFile
 * downloads a version, locks the object on the server and records Edit permission; ViewFile
 * downloads a read-only copy and records View permission. Submit, remove, lock and unlock then
 * work on those records, the files on disk and the server lock, and ObjectLock and ObjectUnlock
 * raise events after each successful server call.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.FileRepository
{
	public partial class FileRepositoryControl : RaltaDor.IceNet.Client.Studio.Controls.Common.DropBaseControl, IFileRepositoryControl, RaltaDor.IceNet.Client.Studio.UI.IControl
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Gives access to the local file records and the work folder path. Every FillList replaces
		/// it with a new instance. It is null until the first FillList, which runs on Load, so
		/// EditFile and ViewFile call FillList themselves when it is still null.
		/// </summary>
		private RaltaDor.IceNet.Client.Studio.Controls.FileRepository.CLocalFileHelper m_pXMLInfo;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Created by TreeCreator in InitializeTree rather than in InitializeComponent, then placed
		/// in panelTreeContainer by the constructor.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList m_pTree;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnFileName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnVersion;
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnPermissions;
		/// <summary>
		/// Each row holds either an Image or null here. ManageList sets the first value and
		/// ItemDisplayLockState updates it later, and CustomNodeCellEdit shows it through
		/// m_pPictureEditLocked.
		/// </summary>
		private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnLock;
		private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit m_pPictureEditLocked;
		/// <summary>
		/// Offers the two permission names View and Edit as items. Tree_ShowingEditor cancels every
		/// in-place editor, so users never change permissions through the grid.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox m_pPermissionsEdit;
		private System.Windows.Forms.ToolStrip m_pToolStrip;
		private System.Windows.Forms.ToolStripButton m_tbbtnSubmit;
		private System.Windows.Forms.ToolStripButton m_tbbtnReject;
		private System.Windows.Forms.ToolStripButton m_tbbtnEdit;
		private System.Windows.Forms.ToolStripButton m_tbbtnRefresh;
		private System.Windows.Forms.ToolStripButton m_tbbtnEditWith;
		private System.Windows.Forms.ToolStripButton m_tbbtnFolder;
		private System.Windows.Forms.Panel panelTreeContainer;
		/// <summary>
		/// Set from the same constructor argument that goes to the base constructor. ManageList
		/// reads this field, while the other server calls go through the inherited Service
		/// property.
		/// </summary>
		private RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService;
		/// <summary>
		/// Full path of the file most recently downloaded by EditFile or ViewFile. It is the path
		/// they open when openFile is true.
		/// </summary>
		private string FileLocation = "";
		/// <summary>
		/// Shell32 export that shows the Windows "Open With" dialog for a path, owned by the given
		/// window handle. OpenFileInExtProgram passes 0 for both int arguments.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("SHELL32.DLL", EntryPoint = "OpenAs_RunDLL")]
		internal static extern int OpenAs_RunDLL(System.IntPtr hWndOwner, int dwUnknown1, string strFileName, int dwUnknown2);
		/// <summary>
		/// Raised by ObjectLock only after the service lock call returns. If that call throws, no
		/// event is raised.
		/// </summary>
		public event RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler ObjectLocked;
		/// <summary>
		/// Raised by ObjectUnlock only after the service unlock call returns. UnlockObject and
		/// UserActionRemoveItem (for Edit records) reach it.
		/// </summary>
		public event RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventHandler ObjectUnlocked;
		/// <summary>
		/// The order matters. InitializeComponent creates the panel, CreateToolBar and
		/// InitializeTree create the tool strip and the tree, and only then can the tree be added
		/// to the panel and sized to it. No rows are loaded here; FillList runs from the Load
		/// handler.
		/// </summary>
		public FileRepositoryControl(RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService, RaltaDor.IceNet.Client.Studio.UI.IMainForm pMainForm, string id, string title) : base(pService, pMainForm, id, title)
		{
			this.InitializeComponent();
			this.CreateToolBar();
			this.InitializeTree();
			this.panelTreeContainer.Controls.Add(this.m_pTree);
			this.m_pTree.Size = this.panelTreeContainer.Size;
			// The field is set last, which is still in time because ManageList first needs it when
			// Load triggers FillList.
			this.pService = pService;
		}
		/// <summary>
		/// The designer container owns imageList1. Child controls in the Controls collection, which
		/// include the panel holding the tree, are disposed by the base Control dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the panel that hosts the tree, anchored on all four sides at the control's size.
		/// It also wires Load, which styles the control and fills the list, and Resize, which keeps
		/// the tree and the panel at the control's size.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.panelTreeContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// The list\'s images were form resources that are not in the source tree; nothing shows this list.
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.saveFileDialog1.FileName = "doc1";
			this.panelTreeContainer.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
			this.panelTreeContainer.Name = "panelTreeContainer";
			this.panelTreeContainer.Size = new System.Drawing.Size(648, 456);
			this.panelTreeContainer.TabIndex = 0;
			this.Controls.Add(this.panelTreeContainer);
			this.Name = "FileRepositoryControl";
			this.Size = new System.Drawing.Size(648, 456);
			this.Load += new System.EventHandler(this.FileRepositoryControl_Load);
			this.Resize += new System.EventHandler(this.FileRepositoryControl_Resize);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Builds six icon-only buttons with localized tooltips. Submit, reject, edit and edit-with
		/// act on the focused row or the selection, while refresh and open-folder act on the whole
		/// list. Note that the reject button is wired to Remove_Click.
		/// </summary>
		private void CreateToolBar()
		{
			this.m_pToolStrip = new System.Windows.Forms.ToolStrip();
			System.Windows.Forms.ToolStripSeparator seperator = new System.Windows.Forms.ToolStripSeparator();
			this.m_tbbtnSubmit = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnSubmit.Text = "";
			this.m_tbbtnSubmit.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.DocumentSubmit");
			this.m_tbbtnSubmit.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-SubmitDocument");
			this.m_tbbtnSubmit.Click += new System.EventHandler(this.Submit_Click);
			this.m_tbbtnReject = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnReject.Text = "";
			this.m_tbbtnReject.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.DocumentRemove");
			this.m_tbbtnReject.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-RemoveDocument");
			this.m_tbbtnReject.Click += new System.EventHandler(this.Remove_Click);
			this.m_tbbtnEdit = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnEdit.Text = "";
			this.m_tbbtnEdit.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.ViewEditFile");
			this.m_tbbtnEdit.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Edit");
			this.m_tbbtnEdit.Click += new System.EventHandler(this.Edit_Click);
			this.m_tbbtnEditWith = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnEditWith.Text = "";
			this.m_tbbtnEditWith.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.ViewEditFileWith");
			this.m_tbbtnEditWith.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-EditWith");
			this.m_tbbtnEditWith.Click += new System.EventHandler(this.EditWith_Click);
			this.m_tbbtnRefresh = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnRefresh.Text = "";
			this.m_tbbtnRefresh.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.Refresh");
			this.m_tbbtnRefresh.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Refresh");
			this.m_tbbtnRefresh.Click += new System.EventHandler(this.Refresh_Click);
			this.m_tbbtnFolder = new System.Windows.Forms.ToolStripButton();
			this.m_tbbtnFolder.Text = "";
			this.m_tbbtnFolder.ToolTipText = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.OpenFolder");
			this.m_tbbtnFolder.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-FolderSelected");
			this.m_tbbtnFolder.Click += new System.EventHandler(this.OpenFolder_Click);
			this.m_pToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_tbbtnSubmit,
				this.m_tbbtnReject,
				seperator,
				this.m_tbbtnEdit,
				this.m_tbbtnEditWith,
				seperator,
				this.m_tbbtnRefresh,
				seperator,
				this.m_tbbtnFolder});
			this.Controls.Add(this.m_pToolStrip);
		}
		/// <summary>
		/// Sets up the grid with no indicator column, no root lines and no filtering. Multi-select
		/// is on so Remove_Click can remove several rows. The shared icon list is used as the state
		/// image list that ManageList indexes per row.
		/// </summary>
		private void InitializeTree()
		{
			this.m_pTree = RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeCreator.CreateTree();
			this.m_pTree.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_pTree.OptionsView.ShowIndicator = false;
			this.m_pTree.OptionsView.ShowRoot = false;
			this.m_pTree.OptionsSelection.MultiSelect = true;
			this.m_pTree.OptionsCustomization.AllowFilter = false;
			this.m_pTree.StateImageList = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.ImageList;
			// ManageList's AppendNode passes its values by column position: object name, file
			// name, version, permissions, then lock image. Changing the order of these Add calls
			// would put row values in the wrong columns.
			this.m_pColumnObjName = this.m_pTree.Columns.Add();
			this.m_pColumnObjName.Name = "ObjName";
			this.m_pColumnObjName.Caption = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.Object") + " " + RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.Name");
			this.m_pColumnObjName.VisibleIndex = 0;
			this.m_pColumnFileName = this.m_pTree.Columns.Add();
			this.m_pColumnFileName.Name = "FileName";
			this.m_pColumnFileName.Caption = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.File") + " " + RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.Name");
			this.m_pColumnFileName.VisibleIndex = 1;
			this.m_pColumnVersion = this.m_pTree.Columns.Add();
			this.m_pColumnVersion.Name = "Version";
			this.m_pColumnVersion.Caption = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.Version");
			this.m_pColumnVersion.VisibleIndex = 2;
			this.m_pColumnPermissions = this.m_pTree.Columns.Add();
			this.m_pColumnPermissions.Name = "Permissions";
			this.m_pColumnPermissions.Caption = RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("General.Permissions");
			this.m_pColumnPermissions.VisibleIndex = 3;
			// The lock column is added fifth, then given VisibleIndex 0. It is 20 pixels wide and
			// cannot be edited, sorted, moved or resized.
			this.m_pColumnLock = this.m_pTree.Columns.Add();
			this.m_pColumnLock.VisibleIndex = 0;
			this.m_pColumnLock.Caption = "";
			this.m_pColumnLock.OptionsColumn.FixedWidth = true;
			this.m_pColumnLock.OptionsColumn.ReadOnly = true;
			this.m_pColumnLock.OptionsColumn.AllowSort = false;
			this.m_pColumnLock.OptionsColumn.AllowMove = false;
			this.m_pColumnLock.OptionsColumn.AllowSize = false;
			this.m_pColumnLock.Width = 20;
			// The combo items are the ToString names of the two LocalObjectInfoPermissions values,
			// View then Edit. The drop-down opens on a single click and typing is disabled.
			this.m_pPermissionsEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.m_pPermissionsEdit.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.View.ToString()));
			this.m_pPermissionsEdit.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.Edit.ToString()));
			this.m_pPermissionsEdit.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.SingleClick;
			this.m_pPermissionsEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// ShowingEditor cancels every edit, so all cells are read-only. CustomNodeCellEdit
			// swaps in the picture editor for lock cells that hold an image.
			this.m_pTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.Tree_ShowingEditor);
			this.m_pTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.Tree_CustomNodeCellEdit);
			this.m_pTree.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.Tree_CellValueChanged);
			this.m_pTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.Tree_CustomNodeCellEdit);
			this.m_pTree.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.m_pTree_CustomDrawNodeImages);
			m_pTree.MouseDown += new System.Windows.Forms.MouseEventHandler(m_pTree_MouseDown);
			// A read-only picture editor that clips rather than scales, so the lock image keeps
			// its own size inside the 20-pixel column. It is registered in the tree's
			// RepositoryItems, so the tree owns it.
			this.m_pPictureEditLocked = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
			this.m_pPictureEditLocked.ReadOnly = true;
			this.m_pPictureEditLocked.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
			this.m_pTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.m_pPictureEditLocked});
			// Mouse-up on a row and mouse-up on empty space share one handler. That handler adds
			// the per-file menu items only when e.Node is not null. A double-click opens the row's
			// local file.
			RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.CTreeEventManager pTreeEventManager = new RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.CTreeEventManager(this.m_pTree);
			pTreeEventManager.NodeMouseUp += new RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeNodeEventHandler(this.pTreeEventManager_NodeMouseUp);
			pTreeEventManager.NodeMouseUpEmptySpace += new RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeNodeEventHandler(this.pTreeEventManager_NodeMouseUp);
			pTreeEventManager.DoubleClick += new RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeNodeEventHandler(this.pTreeEventManager_DoubleClick);
		}
		private void m_pTree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		/// <summary>
		/// Only a lock cell whose value is not null gets the picture editor. Other cells, and lock
		/// cells without an image, keep the column's default editor.
		/// </summary>
		private void Tree_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
		{
			if (e.Column == this.m_pColumnLock && e.Node[this.m_pColumnLock] != null)
			{
				e.RepositoryItem = this.m_pPictureEditLocked;
			}
		}
		private void Tree_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
		{
		}
		/// <summary>
		/// Every editor request is cancelled, including for the Permissions column. A row's
		/// permission changes only through LockObject, UnlockObject or a new download.
		/// </summary>
		private void Tree_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
		}
		/// <summary>
		/// Opens the local copy with its default program. The path is built from the helper's work
		/// folder plus the row's FileName. The cast assumes every row's Tag holds a
		/// LocalObjectInfo, which ManageList and EditFile ensure.
		/// </summary>
		private void pTreeEventManager_DoubleClick(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeNodeEventArgs e)
		{
			if (e.Node != null)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)e.Node.Tag;
				this.OpenFileInExtProgram(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, false);
			}
		}
		/// <summary>
		/// Only the right button opens a menu. The hit test returns early on clicks that are
		/// outside a row and not on empty space, such as clicks on a column header. The menu is
		/// built fresh on every click, and each per-file item stores the clicked node in its Tag
		/// for its click handler.
		/// </summary>
		private void pTreeEventManager_NodeMouseUp(object sender, RaltaDor.IceNet.Client.Studio.Controls.Common.Tree.TreeNodeEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				DevExpress.XtraTreeList.TreeListHitInfo hitInfo = this.m_pTree.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
				if (!hitInfo.InRow && hitInfo.HitInfoType != DevExpress.XtraTreeList.HitInfoType.Empty)
				{
					return ;
				}
				System.Windows.Forms.ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
				menu.ImageList = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.ImageList;
				if (e.Node != null)
				{
					System.Windows.Forms.ToolStripMenuItem submit = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.FileSubmit"));
					submit.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-SubmitDocument");
					submit.Click += new System.EventHandler(this.CtxSubmit_Click);
					submit.Tag = e.Node;
					System.Windows.Forms.ToolStripMenuItem reject = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.FileReject"));
					reject.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-RemoveDocument");
					reject.Click += new System.EventHandler(this.CtxRemove_Click);
					reject.Tag = e.Node;
					System.Windows.Forms.ToolStripMenuItem edit = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.FileOpen"));
					edit.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-Edit");
					edit.Click += new System.EventHandler(this.CtxEdit_Click);
					edit.Tag = e.Node;
					System.Windows.Forms.ToolStripMenuItem edit_with = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.FileOpenWith"));
					edit_with.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-EditWith");
					edit_with.Click += new System.EventHandler(this.CtxEditWith_Click);
					edit_with.Tag = e.Node;
					System.Windows.Forms.ToolStripMenuItem unlock = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.UnlockObject"));
					unlock.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileUnlock");
					unlock.Click += new System.EventHandler(this.CtxUnlock_Click);
					unlock.Tag = e.Node;
					System.Windows.Forms.ToolStripMenuItem lock_ = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.LockObject"));
					lock_.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileLock");
					lock_.Click += new System.EventHandler(this.Lock_Click);
					lock_.Tag = e.Node;
					// The lock state is read fresh from the server instead of from the row's
					// cached record. For example, with LockedBy "bob" and current user "bob", Lock
					// is disabled and Unlock is enabled. With LockedBy "alice", both are disabled.
					// With an empty LockedBy, only Lock is enabled.
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo localInfo = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)e.Node.Tag;
					try
					{
						RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo info;
						RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService.ObjectGetInfo(localInfo.Id, out info);
						bool locked = !string.IsNullOrEmpty(info.LockedBy);
						lock_.Enabled = !locked;
						unlock.Enabled = locked && info.LockedBy.Equals(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName);
					}
					catch
					{
						// Any failure, whether a service error or an info object without data,
						// disables both lock entries instead of guessing the state.
						bool enabled = false;
						lock_.Enabled = enabled;
						unlock.Enabled = enabled;
					}
					System.Windows.Forms.ToolStripMenuItem detail = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ContextMenu.ShowDetails"));
					detail.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-ShowDetails");
					detail.Click += new System.EventHandler(this.pToolStripDetail_Click);
					detail.Tag = e.Node;
					// Order of the per-file items: details, open, open with, submit, remove, lock,
					// unlock, with separators between the groups. The refresh and open-folder
					// items follow after them.
					menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
						detail,
						new System.Windows.Forms.ToolStripSeparator(),
						edit,
						edit_with,
						new System.Windows.Forms.ToolStripSeparator(),
						submit,
						reject,
						new System.Windows.Forms.ToolStripSeparator(),
						lock_,
						unlock,
						new System.Windows.Forms.ToolStripSeparator()});
				}
				// Refresh and open-folder are added for both row clicks and empty-space clicks.
				System.Windows.Forms.ToolStripMenuItem refres_2 = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.Refresh"));
				refres_2.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-Refresh");
				refres_2.Click += new System.EventHandler(this.Refresh_Click);
				System.Windows.Forms.ToolStripMenuItem openfolder_2 = new System.Windows.Forms.ToolStripMenuItem(RaltaDor.IceNet.Client.Studio.Controls.Common.BaseControl.L10n("ToolTip.OpenFolder"));
				openfolder_2.ImageIndex = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FolderSelected");
				openfolder_2.Click += new System.EventHandler(this.OpenFolder_Click);
				menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					refres_2,
					new System.Windows.Forms.ToolStripSeparator(),
					openfolder_2});
				if (menu.Items.Count > 0)
				{
					menu.Show(this.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
				}
			}
		}
		/// <summary>
		/// Opens a details view of the row's object as a tool window, passing the object id both as
		/// the identifier and as the item id. The view is displayed only when its Image property is
		/// not null.
		/// </summary>
		private void pToolStripDetail_Click(object sender, System.EventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo localObjectInfo = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)((DevExpress.XtraTreeList.Nodes.TreeListNode)((System.Windows.Forms.ToolStripMenuItem)sender).Tag).Tag;
			RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.IItemDetailsControl itemDetailsControl = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.ItemDetailsControl(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.DataService, RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.MainFrame, typeof(RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.ItemDetailsControl).Name, localObjectInfo.Id, RaltaDor.IceNet.Client.Studio.UI.ItemType.File, localObjectInfo.Id);
			if (((RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.ItemDetailsControl)itemDetailsControl).Image != null)
			{
				RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.MainFrame.DisplayControl(itemDetailsControl, RaltaDor.IceNet.Client.Studio.UI.DisplayStyle.ToolWindow);
			}
		}
		/// <summary>
		/// Acts on the focused row only, even when several rows are selected. Unlike
		/// CtxSubmit_Click, it does not call FillList afterwards.
		/// </summary>
		private void Submit_Click(object sender, System.EventArgs e)
		{
			if (this.m_pTree.FocusedNode != null)
			{
				this.UserActionSubmitItem((RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(this.m_pTree.FocusedNode.Tag));
			}
		}
		/// <summary>
		/// The selection is copied into a list first. Remove deletes nodes, which changes the
		/// tree's Selection while it would otherwise still be enumerated.
		/// </summary>
		private void Remove_Click(object sender, System.EventArgs e)
		{
			System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode> selectionNodes = new System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in this.m_pTree.Selection)
			{
				selectionNodes.Add(node);
			}
			this.Remove(selectionNodes.ToArray());
		}
		/// <summary>
		/// An empty array does nothing. One node gets a confirmation naming its object, file and
		/// version, and several get a generic one. On Yes, each node's record, local file and (for
		/// Edit) server lock are dropped, then the row is deleted, all inside one unbound-load
		/// batch.
		/// </summary>
		private void Remove(DevExpress.XtraTreeList.Nodes.TreeListNode[] aNodes)
		{
			if (aNodes.Length >= 1)
			{
				System.Windows.Forms.DialogResult result;
				if (aNodes.Length > 1)
				{
					result = System.Windows.Forms.MessageBox.Show("Are you sure you want to remove selected items from the list?", "Remove Items", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				}
				else
				{
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo td = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)aNodes[0].Tag;
					result = System.Windows.Forms.MessageBox.Show("Are you sure you want to remove " + td.ObjectName + " " + td.FileName + " version " + td.Version.ToString() + " from the list?", "Remove Items", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
				}
				if (result == System.Windows.Forms.DialogResult.Yes)
				{
					// An exception ends the loop silently. Rows already handled stay deleted, and
					// EndUnboundLoad still runs in the finally block.
					try
					{
						this.m_pTree.BeginUnboundLoad();
						foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in aNodes)
						{
							this.UserActionRemoveItem((RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(node.Tag));
							this.m_pTree.DeleteNode(node);
						}
					}
					catch
					{
					}
					finally
					{
						this.m_pTree.EndUnboundLoad();
					}
				}
			}
		}
		/// <summary>
		/// Submits the row stored in the menu item's Tag, then reloads all rows so any change made
		/// by the submit dialog shows up.
		/// </summary>
		private void CtxSubmit_Click(object sender, System.EventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)((DevExpress.XtraTreeList.Nodes.TreeListNode)((System.Windows.Forms.ToolStripMenuItem)sender).Tag).Tag;
			this.UserActionSubmitItem(structure);
			this.FillList();
		}
		/// <summary>
		/// Removes only the clicked row, whatever else is selected, but still asks for confirmation
		/// through Remove.
		/// </summary>
		private void CtxRemove_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem mi = (System.Windows.Forms.ToolStripMenuItem)sender;
			this.Remove(new DevExpress.XtraTreeList.Nodes.TreeListNode[] {
				(DevExpress.XtraTreeList.Nodes.TreeListNode)mi.Tag});
		}
		/// <summary>
		/// Opens the focused row's local file with the program Windows associates with its
		/// extension.
		/// </summary>
		private void Edit_Click(object sender, System.EventArgs e)
		{
			if (this.m_pTree.FocusedNode != null)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(this.m_pTree.FocusedNode.Tag);
				this.OpenFileInExtProgram(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, false);
			}
		}
		/// <summary>
		/// Same path as Edit_Click, but always shows the "Open With" dialog.
		/// </summary>
		private void EditWith_Click(object sender, System.EventArgs e)
		{
			if (this.m_pTree.FocusedNode != null)
			{
				RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(this.m_pTree.FocusedNode.Tag);
				this.OpenFileInExtProgram(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, true);
			}
		}
		private void CtxEdit_Click(object sender, System.EventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)((DevExpress.XtraTreeList.Nodes.TreeListNode)((System.Windows.Forms.ToolStripMenuItem)sender).Tag).Tag;
			this.OpenFileInExtProgram(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, false);
		}
		private void CtxEditWith_Click(object sender, System.EventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)((DevExpress.XtraTreeList.Nodes.TreeListNode)((System.Windows.Forms.ToolStripMenuItem)sender).Tag).Tag;
			this.OpenFileInExtProgram(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, true);
		}
		private void Refresh_Click(object sender, System.EventArgs e)
		{
			this.FillList();
		}
		/// <summary>
		/// After unlocking, Refresh_Click reloads every row so the lock image and permission
		/// reflect the new state. The same happens after Lock_Click.
		/// </summary>
		private void CtxUnlock_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem mi = (System.Windows.Forms.ToolStripMenuItem)sender;
			this.UnlockObject((DevExpress.XtraTreeList.Nodes.TreeListNode)mi.Tag);
			this.Refresh_Click(sender, e);
		}
		private void Lock_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem mi = (System.Windows.Forms.ToolStripMenuItem)sender;
			this.LockObject((DevExpress.XtraTreeList.Nodes.TreeListNode)mi.Tag);
			this.Refresh_Click(sender, e);
		}
		/// <summary>
		/// Opens the work folder through the shell. Any exception, including one raised before the
		/// first FillList has created the helper, is reported in a message box.
		/// </summary>
		private void OpenFolder_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(this.m_pXMLInfo.WorkfolderPath) { UseShellExecute = true });
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't open folder: " + exc.Message, "Unexpected error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Styling is applied before the rows are loaded. This is the first FillList call, and it
		/// creates m_pXMLInfo.
		/// </summary>
		private void FileRepositoryControl_Load(object sender, System.EventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.UI.Utils.StyleExtender.ApplyStyle(this);
			this.FillList();
		}
		/// <summary>
		/// Starts a drag operation whose data object is the feedback event arguments, allowing move
		/// or copy.
		/// </summary>
		private void m_lvwFiles_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			this.DoDragDrop(e, System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Copy);
		}
		/// <summary>
		/// Accepts every drop effect, whatever the dragged data is.
		/// </summary>
		private void m_lvwFiles_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.All;
		}
		/// <summary>
		/// Only a CDragSingleItemData of item type File is handled. Other data yields null from
		/// GetData or fails the type check. The query dialog picks between EditFile and ViewFile,
		/// and both get -1 as the version.
		/// </summary>
		private void m_lvwFiles_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			RaltaDor.IceNet.Client.Studio.UI.DragDrop.CDragSingleItemData dataItem = (RaltaDor.IceNet.Client.Studio.UI.DragDrop.CDragSingleItemData)e.Data.GetData(typeof(RaltaDor.IceNet.Client.Studio.UI.DragDrop.CDragSingleItemData));
			if (dataItem != null && dataItem.ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.File)
			{
				RaltaDor.IceNet.Client.Studio.Controls.Dialogs.FileCheckoutQueryDialog fileCheckOutQuery = new RaltaDor.IceNet.Client.Studio.Controls.Dialogs.FileCheckoutQueryDialog();
				if (fileCheckOutQuery.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo)dataItem.ItemStructure;
					if (fileCheckOutQuery.EditModeSelected)
					{
						this.EditFile(structure.Id, -1, false);
					}
					else
					{
						this.ViewFile(structure.Id, -1, false);
					}
				}
			}
		}
		/// <summary>
		/// Clears the tree in its own unbound-load batch, creates a new helper from the inherited
		/// Service and appends one row per stored record. Any exception stops loading silently and
		/// leaves the rows appended so far.
		/// </summary>
		private void FillList()
		{
			try
			{
				this.m_pTree.BeginUnboundLoad();
				this.m_pTree.Nodes.Clear();
				this.m_pTree.EndUnboundLoad();
				// Later code reads WorkfolderPath and the record list from the helper created
				// here, so EditFile, ViewFile and the lock methods depend on FillList having run.
				this.m_pXMLInfo = new RaltaDor.IceNet.Client.Studio.Controls.FileRepository.CLocalFileHelper(this.Service);
				this.m_pTree.BeginUnboundLoad();
				foreach (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo item in this.m_pXMLInfo.GetLocalObjectInfos())
				{
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sLocalInfo = item;
					this.ManageList(sLocalInfo);
				}
			}
			catch
			{
			}
			finally
			{
				this.m_pTree.EndUnboundLoad();
			}
		}
		/// <summary>
		/// Icon that the hosting frame shows for this control.
		/// </summary>
		public override System.Drawing.Image Image
		{
			get
			{
				return RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-FileRepository");
			}
		}
		/// <summary>
		/// Redraws the lock cell from the row's cached record, without asking the server.
		/// </summary>
		public void UpdateLockState(DevExpress.XtraTreeList.Nodes.TreeListNode pNode)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sLocalInfo = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(pNode.Tag);
			this.ItemDisplayLockState(pNode, sLocalInfo.Locked, sLocalInfo.LockedBy);
		}
		/// <summary>
		/// A record with Locked true but an empty LockedBy still clears the cell, because
		/// GetLockImage returns null for an empty name.
		/// </summary>
		private void ItemDisplayLockState(DevExpress.XtraTreeList.Nodes.TreeListNode pNode, bool locked, string lockedBy)
		{
			if (locked)
			{
				pNode.SetValue(this.m_pColumnLock, this.GetLockImage(lockedBy));
			}
			else
			{
				pNode.SetValue(this.m_pColumnLock, null);
			}
		}
		/// <summary>
		/// Refreshes the name, file, version and lock cells from the row's Tag. The Permissions
		/// cell is not rewritten here.
		/// </summary>
		public void UpdateNode(DevExpress.XtraTreeList.Nodes.TreeListNode pNode)
		{
			RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sLocalInfo = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)pNode.Tag;
			pNode.SetValue(this.m_pColumnObjName, sLocalInfo.ObjectName);
			pNode.SetValue(this.m_pColumnFileName, sLocalInfo.FileName);
			pNode.SetValue(this.m_pColumnVersion, sLocalInfo.Version);
			this.ItemDisplayLockState(pNode, sLocalInfo.Locked, sLocalInfo.LockedBy);
		}
		/// <summary>
		/// Picks the row icon from the lowercased file extension. For example, "Report.PDF" gives
		/// ".pdf" and the Acrobat icon, and "notes" gives "" and the generic file icon. The method
		/// then asks the server for live object info, appends a root-level row and stores the
		/// record in the row's Tag so later handlers can read it.
		/// </summary>
		public void ManageList(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sLocalInfo)
		{
			try
			{
				string uid = sLocalInfo.Id;
				int nIndexIcon;
				switch (System.IO.Path.GetExtension(sLocalInfo.FileName).ToLower())
				{
					case ".mdb":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileAccess");
						break;
					}
					case ".pdf":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileAcrobat");
						break;
					}
					case ".xls":
					case ".csv":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileExcel");
						break;
					}
					case ".htm":
					case ".html":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileHtml");
						break;
					}
					case ".msg":
					case ".pst":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileOutlook");
						break;
					}
					case ".rtf":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileRtf");
						break;
					}
					case ".dot":
					case ".doc":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileWord");
						break;
					}
					case ".xml":
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-FileXML");
						break;
					}
					default:
					{
						nIndexIcon = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-File");
						break;
					}
				}
				// Set beforehand so that info is not null when the lock image step runs, even if
				// ObjectGetInfo throws before writing its out value.
				RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo info = new RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo();
				try
				{
					// Exists is set to true before the lookup and to false if the lookup throws. A
					// record whose object the server cannot return is still listed, only marked as
					// not existing.
					sLocalInfo.Exists = true;
					pService.ObjectGetInfo(uid, out info);
				}
				catch
				{
					sLocalInfo.Exists = false;
				}
				// The lock image comes from the server's LockedBy, not from the record's cached
				// Locked and LockedBy fields.
				System.Drawing.Image image = this.GetLockImage(info.LockedBy);
				DevExpress.XtraTreeList.Nodes.TreeListNode node = this.m_pTree.AppendNode(new object[] {
					sLocalInfo.ObjectName,
					sLocalInfo.FileName,
					sLocalInfo.Version,
					sLocalInfo.Permissions,
					image}, -1, nIndexIcon, -1, nIndexIcon);
				node.Tag = sLocalInfo;
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				// Service errors carry their text in ServiceResult under "ErrorMessage". Any other
				// failure, such as a null FileName making GetExtension return null, lands in the
				// general catch block below.
				System.Windows.Forms.MessageBox.Show("Can't open file for edit: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't open file for edit: " + exc.Message, "Unexpected error:");
			}
		}
		/// <summary>
		/// The icon is the row's state image and the lock image is a cell value, so the default
		/// drawing of the node images is kept.
		/// </summary>
		private void m_pTree_CustomDrawNodeImages(object sender, DevExpress.XtraTreeList.CustomDrawNodeImagesEventArgs e)
		{
		}
		/// <summary>
		/// Returns a blue image when the lock holder equals the configured user name (ordinal,
		/// case-sensitive comparison), a red image for any other holder, and null when the name is
		/// null or empty.
		/// </summary>
		private System.Drawing.Image GetLockImage(string lockedBy)
		{
			System.Drawing.Image image = null;
			if (!string.IsNullOrEmpty(lockedBy))
			{
				if (lockedBy.Equals(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName))
				{
					image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-LockedBlue");
				}
				else
				{
					image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-LockedRed");
				}
			}
			return image;
		}
		/// <summary>
		/// Returns the text after the last occurrence of ch, scanning from the end. For example,
		/// "a.b.c" with "." gives "c". It returns "" when ch does not occur or is the last
		/// character.
		/// </summary>
		private string GetRight(string content, string ch)
		{
			string RetString = "";
			for (int i = content.Length - 1; i >= 0; i--)
			{
				if (content.Substring(i, 1) == ch)
				{
					RetString = content.Substring(i + 1, content.Length - i - 1);
					return RetString;
				}
			}
			return RetString;
		}
		/// <summary>
		/// Without the dialog flag, the path is started through the shell, so Windows picks the
		/// program by extension. With the flag, the "Open With" dialog is shown, owned by this
		/// control's window.
		/// </summary>
		private void OpenFileInExtProgram(string filePath, bool showOpenWithDialog)
		{
			try
			{
				if (!showOpenWithDialog)
				{
					System.Diagnostics.Process proc = new System.Diagnostics.Process();
					proc.StartInfo.FileName = filePath;
					proc.StartInfo.UseShellExecute = true;
					proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
					proc.Start();
				}
				else
				{
					RaltaDor.IceNet.Client.Studio.Controls.FileRepository.FileRepositoryControl.OpenAs_RunDLL(this.Handle, 0, filePath, 0);
				}
			}
			catch (System.ComponentModel.Win32Exception e)
			{
				// A Win32Exception with native code 1155 retries the same path with the "Open
				// With" dialog. Other Win32 errors are shown as a message. Exceptions of other
				// types are not caught here.
				if (e.NativeErrorCode == 1155)
				{
					this.OpenFileInExtProgram(filePath, true);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(e.Message, "Unexpected error:");
				}
			}
		}
		/// <summary>
		/// Acts only on records with View permission; Edit records are left unchanged. If the
		/// server lock is free or held by the current user, the local copy and its record are
		/// deleted so EditFile can download afresh. Otherwise the holder and the lock time are
		/// shown. Errors are reported and the list is reloaded.
		/// </summary>
		private void UserActionGetLockItem(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo pItem)
		{
			try
			{
				if (pItem.Permissions == RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.View)
				{
					string objectId = pItem.Id;
					bool isLocked;
					string lockedBy = "";
					string lockedTime = "";
					this.Service.ObjectGetLock(objectId, out isLocked, out lockedBy, out lockedTime);
					// When isLocked is false, lockedBy is never read, so a null holder name is
					// harmless here.
					if (isLocked == false || lockedBy.Equals(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName))
					{
						this.DeleteFile(pItem.FileName);
						this.m_pXMLInfo.RemoveLocalObjectInfo(objectId);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show("Object is locked by user: " + lockedBy + " on the " + lockedTime + ".", "Object cannot be downloaded for editing!");
					}
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't open for edit object: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
				this.FillList();
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't open for edit object: " + exc.Message, "Unexpected error:");
				this.FillList();
			}
		}
		/// <summary>
		/// The row of the local file of an object (rows carry their LocalObjectInfo), or null.
		/// </summary>
		private DevExpress.XtraTreeList.Nodes.TreeListNode FindItem(string sId)
		{
			// Only top-level nodes are scanned. That covers every row, because ManageList appends
			// each row at root level.
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pNode in this.m_pTree.Nodes)
			{
				if (pNode.Tag is RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo && ((RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)pNode.Tag).Id == sId)
					return pNode;
			}
			return null;
		}

		/// <summary>
		/// The server unlock comes first, so if it throws, the local record and the file attributes
		/// stay unchanged. The record is then re-read from the helper, not taken from the row's
		/// Tag. It is set to View and unlocked, saved, and the file is marked read-only. A null
		/// node does nothing.
		/// </summary>
		private void UnlockObject(DevExpress.XtraTreeList.Nodes.TreeListNode pNode)
		{
			try
			{
				if (pNode != null)
				{
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(pNode.Tag);
					this.ObjectUnlock(structure.Id);
					structure = this.m_pXMLInfo.GetLocalObjectInfo(structure.Id);
					structure.Permissions = RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.View;
					structure.Locked = false;
					structure.LockedBy = "";
					this.m_pXMLInfo.ChangeLocalObjectInfo(structure);
					// Setting the attribute to ReadOnly replaces all other attributes of the file
					// rather than adding the read-only flag.
					System.IO.File.SetAttributes(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, System.IO.FileAttributes.ReadOnly);
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't unlock object: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't unlock object: " + exc.Message, "Unexpected error:");
			}
		}
		/// <summary>
		/// Mirrors UnlockObject. After a successful server lock, the stored record becomes Edit and
		/// is locked by the configured user, and the file's attributes are reset to Normal so it
		/// can be written.
		/// </summary>
		private void LockObject(DevExpress.XtraTreeList.Nodes.TreeListNode pNode)
		{
			try
			{
				if (pNode != null)
				{
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo structure = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo)(pNode.Tag);
					this.ObjectLock(structure.Id);
					structure = this.m_pXMLInfo.GetLocalObjectInfo(structure.Id);
					structure.Permissions = RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.Edit;
					structure.Locked = true;
					structure.LockedBy = RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName;
					this.m_pXMLInfo.ChangeLocalObjectInfo(structure);
					System.IO.File.SetAttributes(this.m_pXMLInfo.WorkfolderPath + "\\" + structure.FileName, System.IO.FileAttributes.Normal);
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't lock object: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't lock object: " + exc.Message, "Unexpected error:");
			}
		}
		/// <summary>
		/// Throws IOException unless the normalized path lies strictly inside the work folder,
		/// compared case-insensitively. For example, with a folder of C:\w, the path C:\w\..\x.txt
		/// normalizes to C:\x.txt and is rejected, and C:\w\ itself is rejected because its length
		/// equals the base folder's.
		/// </summary>
		private void EnsureInWorkfolder(string filePath)
		{
			string baseFolder = System.IO.Path.GetFullPath(this.m_pXMLInfo.WorkfolderPath + "\\");
			string fullPath = System.IO.Path.GetFullPath(filePath);
			if (!fullPath.StartsWith(baseFolder, System.StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseFolder.Length)
			{
				throw new System.IO.IOException("Invalid file name: " + filePath);
			}
		}
		/// <summary>
		/// The read-only flag is cleared first because File.Delete refuses read-only files, and
		/// both view downloads and unlocks mark local copies read-only. A file that does not
		/// exist is silently skipped.
		/// </summary>
		private void DeleteFile(string fileName)
		{
			string filePath = this.m_pXMLInfo.WorkfolderPath + "\\" + fileName;
			// The check runs before any disk access. A record file name that leads outside the
			// folder raises IOException, and nothing is deleted.
			this.EnsureInWorkfolder(filePath);
			if (System.IO.File.Exists(filePath))
			{
				System.IO.FileAttributes attributes = System.IO.File.GetAttributes(filePath);
				// Only the read-only bit is cleared; the other attributes are kept. For example,
				// ReadOnly plus Archive becomes Archive.
				attributes = attributes & ~System.IO.FileAttributes.ReadOnly;
				System.IO.File.SetAttributes(filePath, attributes);
				System.IO.File.Delete(filePath);
			}
		}
		/// <summary>
		/// The order is: drop the record, delete the local file, then for Edit records release the
		/// server lock, which raises ObjectUnlocked. If the delete throws, the record is already
		/// gone and no unlock is attempted. The error is shown and the list is reloaded.
		/// </summary>
		private void UserActionRemoveItem(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo pItem)
		{
			try
			{
				this.m_pXMLInfo.RemoveLocalObjectInfo(pItem.Id);
				this.DeleteFile(pItem.FileName);
				if (pItem.Permissions == RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.Edit)
				{
					this.ObjectUnlock(pItem.Id);
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't remove item: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
				this.FillList();
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't remove item: " + exc.Message, "Unexpected error:");
				this.FillList();
			}
		}
		/// <summary>
		/// Only Edit records can be submitted. The dialog receives the helper and the record. On
		/// OK, the local copy is either removed entirely (file, record and server lock) or kept
		/// read-only as a View record through UnlockObject, as the dialog's FileLeftForView
		/// decides. Cancel changes nothing.
		/// </summary>
		private void UserActionSubmitItem(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo pItem)
		{
			try
			{
				if (pItem.Permissions == RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.Edit)
				{
					RaltaDor.IceNet.Client.Studio.Controls.Dialogs.VersionNewQueryDialog copyQueryDialog = new RaltaDor.IceNet.Client.Studio.Controls.Dialogs.VersionNewQueryDialog(this.m_pXMLInfo, pItem);
					if (copyQueryDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						if (copyQueryDialog.FileLeftForView != true)
						{
							this.UserActionRemoveItem(pItem);
						}
						else
						{
							// If the record has no row in the tree, FindItem returns null and
							// UnlockObject does nothing.
							this.UnlockObject(FindItem(pItem.Id));
						}
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("File has been downloaded for viewing. Cannnot upload!");
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't submit: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
				this.FillList();
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't submit: " + exc.Message, "Unexpected error:");
				this.FillList();
			}
		}
		/// <summary>
		/// Opens the key with write access and creates it when it is missing. The returned value is
		/// null when DefaultURL is not set.
		/// </summary>
		private string GetServerNameFromRegistry()
		{
			string strSettings = "";
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\RaltaDor\\SmartClient\\ConnectionData", true);
			if (key == null)
			{
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\RaltaDor\\SmartClient\\ConnectionData");
			}
			strSettings = (string)key.GetValue("DefaultURL");
			return strSettings;
		}
		/// <summary>
		/// Does not create the key. It returns "" when the key is missing and null when the
		/// UserName value is missing.
		/// </summary>
		private string GetUserNameFromRegistry()
		{
			string retVal = "";
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\RaltaDor\\SmartClient\\ConnectionData", true);
			if (key == null)
			{
				retVal = "";
			}
			else
			{
				retVal = (string)key.GetValue("UserName");
			}
			return retVal;
		}
		/// <summary>
		/// Builds %LOCALAPPDATA%\RaltaDor\ice.net\Studio\EditedDocuments\V&lt;assembly
		/// major&gt;\&lt;server&gt;\&lt;user&gt;\. For example, assembly version 3.x, server "srv"
		/// and user "bob" give ...\V3\srv\bob\. A missing registry value makes that segment empty.
		/// </summary>
		private string GetWorkFolder()
		{
			string pWorkFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
			string userName = this.GetUserNameFromRegistry();
			string serverName = this.GetServerNameFromRegistry();
			// The version folder is checked only once. When it is missing, each parent folder on
			// the way to it is created in turn.
			if (!System.IO.Directory.Exists(pWorkFolder + "\\RaltaDor\\ice.net\\Studio\\EditedDocuments\\V" + this.GetType().Assembly.GetName().Version.Major.ToString()))
			{
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\RaltaDor\\");
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\RaltaDor\\ice.net\\Studio\\");
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\RaltaDor\\ice.net\\Studio\\EditedDocuments\\");
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\RaltaDor\\ice.net\\Studio\\EditedDocuments\\V" + this.GetType().Assembly.GetName().Version.Major.ToString());
			}
			pWorkFolder = pWorkFolder + "\\RaltaDor\\ice.net\\Studio\\EditedDocuments\\V" + this.GetType().Assembly.GetName().Version.Major.ToString();
			if (!System.IO.Directory.Exists(pWorkFolder + "\\" + serverName + "\\"))
			{
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\" + serverName + "\\");
			}
			pWorkFolder = pWorkFolder + "\\" + serverName + "\\";
			if (!System.IO.Directory.Exists(pWorkFolder + "\\" + userName + "\\"))
			{
				System.IO.Directory.CreateDirectory(pWorkFolder + "\\" + userName + "\\");
			}
			pWorkFolder = pWorkFolder + "\\" + userName + "\\";
			return pWorkFolder;
		}
		/// <summary>
		/// Looks up the object's existing row, or null if it is not listed, and delegates. A
		/// version of -1 means the latest version.
		/// </summary>
		public bool EditFile(string sId, long version, bool openfile)
		{
			return this.EditFile(this.FindItem(sId), sId, version, openfile);
		}
		/// <summary>
		/// Runs in this order: make sure the helper exists, drop a stale View copy, check that the
		/// object is a file, resolve the version, pick a local name, then either offer a view when
		/// someone else holds the lock or download, lock, record and show the file. It returns
		/// false on a missing version or on any error, and true otherwise.
		/// </summary>
		private bool EditFile(DevExpress.XtraTreeList.Nodes.TreeListNode pNode, string sId, long version, bool openFile)
		{
			if (this.m_pXMLInfo == null)
			{
				this.FillList();
			}
			try
			{
				bool bShowResult = false;
				// Both branches set bShowResult to true. An existing record only adds the
				// UserActionGetLockItem step before the download path.
				if (!this.m_pXMLInfo.GetLocalObjectInfoExists(sId))
				{
					bShowResult = true;
				}
				else
				{
					bShowResult = true;
					RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sLocalInfo = this.m_pXMLInfo.GetLocalObjectInfo(sId);
					this.UserActionGetLockItem(sLocalInfo);
				}
				if (bShowResult)
				{
					string filePath = "";
					RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo structure;
					this.Service.ObjectGetInfo(sId, out structure);
					if (structure.IsFile)
					{
						string fileDestinationFolder = this.m_pXMLInfo.WorkfolderPath + "\\";
						RaltaDor.IceNet.Client.Studio.WebProxy.ContentVersionInfo[] fileInfo;
						// The version list decides the version. For example, with versions 1, 2
						// and 5, a version of -1 becomes 5 (the last entry), 2 is accepted as is,
						// and 3 is refused with a message.
						this.Service.FileGetContentVersions(sId, out fileInfo);
						if (fileInfo.Length == 0)
						{
							System.Windows.Forms.MessageBox.Show("Object has no version - cannot be edited nor viewed", "Object cannot be downloaded for editing!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
							this.FillList();
							return false;
						}
						else if (version == -1)
						{
							// Evalute latest version
							version = fileInfo[fileInfo.Length - 1].Version;
						}
						else if (System.Linq.Enumerable.Any<RaltaDor.IceNet.Client.Studio.WebProxy.ContentVersionInfo>(fileInfo, v => v.Version == version) == false)
						{
							System.Windows.Forms.MessageBox.Show("Version not found - cannot be edited nor viewed", "Object cannot be downloaded for editing!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
							this.FillList();
							return false;
						}
						// The local name is taken from the last version entry's FileName,
						// whichever version was chosen, and the helper turns it into a unique
						// name.
						string uniqueFilename = this.m_pXMLInfo.GetUniqueFileName(fileInfo[fileInfo.Length - 1].FileName);
						filePath = fileDestinationFolder + uniqueFilename;
						this.EnsureInWorkfolder(filePath);
						this.FileLocation = filePath;
						// Any file already at that name in the work folder is deleted, even when
						// read-only, before the new download writes there.
						this.DeleteFile(uniqueFilename);
						bool isLocked;
						string lockedBy = "";
						string lockedTime="";
						RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions currentType = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.View);
						// A lock held by another user leads to an offer to view the same version
						// instead. Whatever the answer, no Edit record is written in this branch.
						this.Service.ObjectGetLock(structure.Id, out isLocked, out lockedBy, out lockedTime);
						if (isLocked && !lockedBy.Equals(RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName))
						{
							if (System.Windows.Forms.MessageBox.Show("Object is locked by user: " + lockedBy + " on the " + lockedTime + ". Open object for viewing?", "Object cannot be downloaded for editing!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
							{
								this.ViewFile(structure.Id, version, openFile);
							}
						}
						else
						{
							RaltaDor.IceNet.Client.Studio.Controls.Dialogs.ProgressDialog file = new RaltaDor.IceNet.Client.Studio.Controls.Dialogs.ProgressDialog(uniqueFilename);
							file.Show(this);
							file.TopLevel = true;
							// FileMode.Create creates or truncates the file. The stream is
							// disposed before the lock is taken and before GetLastWriteTime is
							// read, so the timestamp reflects the finished write.
							using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
							{
								this.Service.FileRead(structure.Id, false, version, fs, file.UpdateProgress);
							}
							file.Close();
							// The server lock is taken only after the download completes. If it
							// throws, the file stays in the folder without a record, and the catch
							// block shows the error and reloads the list.
							this.ObjectLock(structure.Id);
							currentType = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.Edit);
							RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo contentInfo = new RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo();
							contentInfo.Permissions = currentType;
							contentInfo.Id = structure.Id;
							contentInfo.Version = version;
							contentInfo.FileName = uniqueFilename;
							// The timestamp is stored as DateTime.ToString text, so its format
							// follows the current culture.
							contentInfo.TimeStamp = System.IO.File.GetLastWriteTime(filePath).ToString();
							contentInfo.ObjectName = structure.Name;
							contentInfo.LockedBy = RaltaDor.IceNet.Client.Studio.UI.Configuration.ControlsConfig.Settings.UserName;
							contentInfo.Locked = true;
							contentInfo.Exists = true;
							this.m_pXMLInfo.AppendLocalObjectInfo(contentInfo);
							if (openFile)
							{
								this.OpenFileInExtProgram(this.FileLocation, false);
							}
							// A row that already exists keeps its position and gets the new
							// record. Otherwise a new row is appended.
							if (pNode != null)
							{
								pNode.Tag = contentInfo;
								this.UpdateNode(pNode);
							}
							else
							{
								this.ManageList(contentInfo);
							}
						}
					}
				}
				// Also reached when the object is not a file, or when another user's lock led only
				// to the view offer.
				return true;
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't save: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
				this.FillList();
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't save: " + exc.Message, "Unexpected error:");
				this.FillList();
			}
			return false;
		}
		/// <summary>
		/// Downloads a read-only copy and records it with View permission, taking the lock fields
		/// from the server info. Unlike EditFile, it takes no lock, does not check the version
		/// against a list and always appends a new row.
		/// </summary>
		public void ViewFile(string sId, long versionNumber, bool openFile)
		{
			if (this.m_pXMLInfo == null)
			{
				this.FillList();
			}
			try
			{
				// Viewing is refused when any local record exists for this id, whether View or
				// Edit. In that case the else branch shows a message and nothing is downloaded.
				if (!this.m_pXMLInfo.GetLocalObjectInfoExists(sId))
				{
					string filePath = "";
					RaltaDor.IceNet.Client.Studio.WebProxy.ObjectInfo structure;
					this.Service.ObjectGetInfo(sId, out structure);
					if (structure.IsFile)
					{
						string fileDestinationFolder = this.m_pXMLInfo.WorkfolderPath + "\\";
						// The local name comes from the object's Name here, whereas EditFile uses
						// the file name of the last version entry.
						string uniqueFilename = this.m_pXMLInfo.GetUniqueFileName(structure.Name);
						filePath = fileDestinationFolder + uniqueFilename;
						this.EnsureInWorkfolder(filePath);
						this.FileLocation = filePath;
						this.DeleteFile(uniqueFilename);
						RaltaDor.IceNet.Client.Studio.Controls.Dialogs.ProgressDialog file = new RaltaDor.IceNet.Client.Studio.Controls.Dialogs.ProgressDialog(uniqueFilename);
						file.Show(this);
						file.TopLevel = true;
						try
						{
							using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
							{
								this.Service.FileRead(structure.Id, false, versionNumber, fs, file.UpdateProgress);
							}
						}
						finally
						{
							// The progress dialog is closed even when the read fails. The
							// exception then reaches the outer catch blocks.
							file.Close();
						}
						RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions currentType = (RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfoPermissions.View);
						// We can make it read only right now, because we are already save on the file system.
						System.IO.File.SetAttributes(this.FileLocation, System.IO.FileAttributes.ReadOnly);
						RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo contentInfo = new RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo();
						contentInfo.Permissions = currentType;
						contentInfo.Id = structure.Id;
						// The version is stored exactly as given. For example, a drop calls
						// ViewFile with -1, so FileRead receives -1 and the record keeps -1.
						contentInfo.Version = versionNumber;
						contentInfo.FileName = uniqueFilename;
						contentInfo.TimeStamp = System.IO.File.GetLastWriteTime(filePath).ToString();
						contentInfo.ObjectName = structure.Name;
						contentInfo.Locked = !string.IsNullOrEmpty(structure.LockedBy);
						contentInfo.LockedBy = structure.LockedBy;
						contentInfo.Exists = true;
						this.m_pXMLInfo.AppendLocalObjectInfo(contentInfo);
						if (openFile)
						{
							this.OpenFileInExtProgram(this.FileLocation, false);
						}
						this.ManageList(contentInfo);
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Another file with the same name is already present in the working folder. Please remove the file from the working folder before viewing this file.");
				}
			}
			catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't save file locally - server exception response: " + exc.ServiceResult["ErrorMessage"].ToString(), "Server error:");
				this.FillList();
			}
			catch (System.Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Can't save file locally: " + exc.Message, "Unexpected error:");
				this.FillList();
			}
		}
		/// <summary>
		/// The event fires only after Service.ObjectLock returns. Any exception from the service
		/// goes to the caller, whose catch block reports it.
		/// </summary>
		private void ObjectLock(string objectId)
		{
			this.Service.ObjectLock(objectId);
			if (ObjectLocked !=  null)
			{
				ObjectLocked(this, new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs(objectId));
			}
		}
		/// <summary>
		/// Same rule as ObjectLock: the service unlock must succeed before ObjectUnlocked is
		/// raised.
		/// </summary>
		private void ObjectUnlock(string objectId)
		{
			this.Service.ObjectUnLock(objectId);
			if (this.ObjectUnlocked != null)
			{
				ObjectUnlocked(this, new RaltaDor.IceNet.Client.Studio.Controls.Common.ObjectEventArgs(objectId));
			}
		}
		private void m_lvwFiles_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
		}
		/// <summary>
		/// The tree and its panel are both set to the full control size, so the tree keeps covering
		/// the panel, which sits at the control's origin.
		/// </summary>
		private void FileRepositoryControl_Resize(object sender, System.EventArgs e)
		{
			this.m_pTree.Size = this.Size;
			this.panelTreeContainer.Size = this.Size;
		}
	}
}
