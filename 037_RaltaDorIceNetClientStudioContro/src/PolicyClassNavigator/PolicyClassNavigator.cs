/*
 * Shows the server's policy classes as a flat, read-only tree list with name, display name and
 * description columns, and lets the user create, delete, refresh and open details for them. The
 * titled constructor builds the panel, then the tree inside it, then the toolbar. The Load event
 * then fetches the classes from the data service and appends one top-level row per class, storing
 * each PolicyClassInfo in the row's Tag. Toolbar buttons and the right-click menu share the same
 * create, delete and refresh handlers. The list aPolicyClassList is updated alongside the rows on
 * load, create and delete, and service failures are caught in each action and reported in a
 * message box.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace RaltaDor.IceNet.Client.Studio.Controls.PolicyClassNavigator
{
	/// <summary>
	/// PolicyClassNavigator
	/// </summary>
	public class PolicyClassNavigator : BaseControl, IPolicyClassNavigator
	{
		#region private member variables
		/// <summary>
		/// Created in InitializeTreeControl rather than InitializeComponent, so it stays null when
		/// only the parameterless constructor runs.
		/// </summary>
		private TreeList m_pTree;
		private TreeListColumn m_pColumnName;
		private TreeListColumn m_pColumnDisplayName;
		private TreeListColumn m_pColumnDescription;

		private ToolStripButton m_tbbtnDelete;
		private ToolStripButton m_tbbtnNew;
		private ToolStripButton m_tbbtnRefresh;
		private ToolStrip m_tbPolicyClasses;
		private System.ComponentModel.IContainer components;
		private Panel m_panelTree;

		/// <summary>
		/// Holds the same PolicyClassInfo objects that the tree rows carry in their Tags. It is
		/// replaced on each fill, inserted into on create and removed from on delete.
		/// </summary>
		List<PolicyClassInfo> aPolicyClassList = new List<PolicyClassInfo>(); 
		#endregion

		#region constructor
		//add the default constructor
		public PolicyClassNavigator() 
		{
			// Builds only the designer panel; no tree or toolbar is created on this path.
			InitializeComponent();
		}

        public PolicyClassNavigator(string title) : 
            base(   ControlsConfig.Settings.DataService, 
                    ControlsConfig.Settings.MainFrame,typeof(PolicyClassNavigator).Name,title)
		{
			// InitializeComponent must run first, because InitializeTreeControl adds the tree into
			// m_panelTree, which InitializeComponent creates.
			InitializeComponent();
			InitializeTreeControl();
			// The toolbar is added after the fill-docked panel. WinForms docks later-added
			// controls first, so the toolbar takes the top strip and the panel fills what is left.
			DisplayToolBar();
		}
		#endregion

		#region private void InitializeTreeControl()
		private void InitializeTreeControl()
		{
			// The tree comes from a shared factory; the settings below tailor it to a flat,
			// non-editable list.
			m_pTree = TreeCreator.CreateTree();
			m_pColumnName = new TreeListColumn();
			m_pColumnDisplayName = new TreeListColumn();
			m_pColumnDescription = new TreeListColumn(); 
            

			// 
			// tree
			// 
			this.m_pTree.AllowDrop = true;
			this.m_pTree.Dock = System.Windows.Forms.DockStyle.Fill;
            // Row icons are passed to AppendNode as state image indexes, so they are resolved
            // against this image list.
            this.m_pTree.StateImageList = CImageHelper.ImageList;
            
			this.m_pTree.OptionsCustomization.AllowFilter = false;
			this.m_pTree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.None;
			this.m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;
			this.m_pTree.OptionsBehavior.Editable = false;
			// Every row is appended at top level, so root lines are hidden.
			this.m_pTree.OptionsView.ShowRoot = false;
			this.m_pTree.OptionsView.ShowIndicator = false;
			this.m_pTree.OptionsView.ShowHorzLines = false;
			this.m_pTree.OptionsView.ShowVertLines = false;
            // 
			// columnName
			// 
			this.m_pColumnName.Caption = L10n("General.Name");
			this.m_pColumnName.VisibleIndex = 1;
			// 
			// columnDisplayName
			// 
			this.m_pColumnDisplayName.Caption = L10n("General.DisplayName");
			this.m_pColumnDisplayName.VisibleIndex = 2;
			// 
			// columnDescription
			// 
			this.m_pColumnDescription.Caption = L10n("General.Description");
			this.m_pColumnDescription.VisibleIndex = 3;
			// 
			// tree
			// 
			this.m_pTree.Columns.AddRange(new TreeListColumn[] {
                                                                   this.m_pColumnName,
                                                                   this.m_pColumnDisplayName,
                                                                   this.m_pColumnDescription
                                                               });

            // Double-click opens details. The node and empty-space mouse-up events share one
            // handler, which tells them apart by whether e.Node is set.
            CTreeEventManager pEventManager = new CTreeEventManager(this.m_pTree);
            pEventManager.DoubleClick += new TreeNodeEventHandler(Tree_DoubleClick);
            pEventManager.NodeMouseUp += new TreeNodeEventHandler(Tree_NodeMouseUp);
            pEventManager.NodeMouseUpEmptySpace += new TreeNodeEventHandler(Tree_NodeMouseUp);
			this.m_panelTree.Controls.Add(this.m_pTree);
		}
		#endregion

		#region tree events
		/// <summary>
		/// Builds a fresh context menu on each right-button release. Refresh and Create are always
		/// offered; Show details and Delete are added only when the click hit a row holding a
		/// PolicyClassInfo.
		/// </summary>
		private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
		{
			if(e.Button != System.Windows.Forms.MouseButtons.Right)
				return;

            ContextMenuStrip pMenu = new ContextMenuStrip();
			pMenu.ImageList = CImageHelper.ImageList;

			ToolStripMenuItem pMenuItem1 = new ToolStripMenuItem(L10n("ToolTip.Refresh"));
			pMenuItem1.ImageIndex = CImageHelper.GetIndex("System-Refresh");
			pMenuItem1.Click += new EventHandler(Refresh_Click);

			ToolStripMenuItem pMenuItem2 = new ToolStripMenuItem(L10n("ContextMenu.CreatePolicyClass"));
			pMenuItem2.ImageIndex = CImageHelper.GetIndex("System-PolicyClass");
			pMenuItem2.Click += new EventHandler(PolicyClassCreate_Click);

			if(e.Node != null && e.Node.Tag != null)
			{                
				// Focusing the clicked row matters because Delete_Click acts on the focused node,
				// not on the menu item's Tag.
				m_pTree.Selection.Clear();
				m_pTree.FocusedNode= e.Node;

				ToolStripMenuItem pMenuItem3 = new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
				pMenuItem3.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
				pMenuItem3.Click += new EventHandler(pShowDetails_Click);
				// The row travels in the item's Tag so pShowDetails_Click can recover it without
				// relying on focus.
				pMenuItem3.Tag = e.Node;

				ToolStripMenuItem pMenuItem4 = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
				pMenuItem4.ImageIndex = CImageHelper.GetIndex("System-Delete");
				pMenuItem4.Click += new EventHandler(Delete_Click);
				pMenuItem4.Tag = e.Node;
                pMenu.Items.Add(pMenuItem3);
				//add the menu items to the menu
				pMenu.Items.AddRange(new ToolStripItem[] {
                                                    pMenuItem3,
                                                    pMenuItem4,
                                                    new ToolStripSeparator(),
                                                    pMenuItem2,
                                                    pMenuItem1
                                                });
			}
			else
			{
				//add the menu items to the menu
				pMenu.Items.AddRange(new ToolStripItem[] {pMenuItem2, pMenuItem1});
			} 

			//only show the menu if there is at least one item
			if(pMenu.Items.Count > 0)
				pMenu.Show(PointToScreen(new Point(e.X, e.Y)));
		}
		#region private void pShowDetails_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Unwraps two Tags: the menu item's Tag is the tree row, and the row's Tag is its
		/// PolicyClassInfo.
		/// </summary>
		private void pShowDetails_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem pMenuItem = (ToolStripMenuItem)sender;
			TreeListNode pPolicyClassNode = (TreeListNode)pMenuItem.Tag;
			PolicyClassInfo pPolicyClassInfo =(PolicyClassInfo)pPolicyClassNode.Tag;
			ShowDetails(pPolicyClassInfo);
		}
		#endregion

		#region private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
		/// <summary>
		/// Opens the details window for the double-clicked row's PolicyClassInfo.
		/// </summary>
		private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
		{			
			ShowDetails((PolicyClassInfo)e.Node.Tag);
		}
		#endregion
        #region private void ShowDetails(PolicyClassInfo sPolicyClassInfo)
        /// <summary>
        /// Opens an item details control for the class with ItemType.PolicyClass, passing its Id
        /// both as the item id and as the last argument. The main frame then shows it as a separate
        /// window.
        /// </summary>
        private void ShowDetails(PolicyClassInfo sPolicyClassInfo)
        {
            IItemDetailsControl pDetails = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, sPolicyClassInfo.Id, ItemType.PolicyClass, sPolicyClassInfo.Id);
            ControlsConfig.Settings.MainFrame.DisplayControl(pDetails, DisplayStyle.Window);
        }
        #endregion
		#endregion

		#region DisplayToolBar
		/// <summary>
		/// Creates the toolbar with New, Delete and Refresh buttons, wired to the same handlers as
		/// the context menu so both paths behave alike.
		/// </summary>
		private void DisplayToolBar()
		{
			m_tbPolicyClasses = new ToolStrip();
			m_tbbtnDelete = new ToolStripButton();
			m_tbbtnNew = new ToolStripButton();
			m_tbbtnRefresh = new ToolStripButton(); 

			// 
			// m_Toolbar
			// 
			this.m_tbPolicyClasses.Dock = DockStyle.Top;
			// 
			// tbbtnDelete
			// 
			this.m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeletePolicyClass");
            this.m_tbbtnDelete.Image =CImageHelper.GetImage("System-Delete");
			this.m_tbbtnDelete.Click += new EventHandler(this.Delete_Click);
			// 
			// tbbtnNew
			// 
			this.m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreatePolicyClass");
            this.m_tbbtnNew.Image = CImageHelper.GetImage("System-PolicyClass");
			this.m_tbbtnNew.Click += new EventHandler(this.PolicyClassCreate_Click);
			// 
			// tbbtnRefresh
			// 
			this.m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
            this.m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
			this.m_tbbtnRefresh.Click += new EventHandler(this.Refresh_Click);
			// 
			// m_Toolbar
			// 
			this.m_tbPolicyClasses.Items.AddRange(new ToolStripButton[] {
																			this.m_tbbtnNew,
																			this.m_tbbtnDelete,
																			this.m_tbbtnRefresh});
			this.Controls.Add(this.m_tbPolicyClasses);
		}
		#endregion
		#region tool strip events
		#region private void PolicyClassCreate_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Shows the create dialog. On OK, it appends a top-level row for the PolicyClassInfo the
		/// dialog exposes and inserts the same object into aPolicyClassList at the row's index.
		/// Cancel changes nothing.
		/// </summary>
		private void PolicyClassCreate_Click(object sender, EventArgs e)
		{
			try
			{
				// create a policy class create dialog
				PolicyClassCreateDialog pDialog = new PolicyClassCreateDialog();

				// check what the user wants to do
				if(pDialog.ShowDialog() == DialogResult.OK)
				{
					PolicyClassInfo sPolicyClassInfo = pDialog.m_pPolicyClassInfo;
					int iIndex = CImageHelper.GetIndex("System-PolicyClass");

					// The arguments after the cell values are: parent id -1 for a top-level row,
					// the icon as image index, no select image, and the icon again as state image.
					TreeListNode pPolicyClassNode = m_pTree.AppendNode(new object[] {
                                                                                        sPolicyClassInfo.Name,
                                                                                        sPolicyClassInfo.DisplayName,
                                                                                        sPolicyClassInfo.Description
                                                                                    },
						-1, iIndex, -1, iIndex);
					pPolicyClassNode.Tag = sPolicyClassInfo;

					// save the location of the new node
					int iPos = m_pTree.Nodes.IndexOf(pPolicyClassNode);
					// With a list the same length as the tree, for example three rows and three
					// entries, the new row's index is 3, so Insert places the entry at the end.
					aPolicyClassList.Insert(iPos, sPolicyClassInfo);
				}
			}
			catch (ServiceErrorException pEx)
			{
				// ServiceErrorException is caught before Exception so that the server's
				// ErrorMessage is shown rather than the generic exception text.
				MessageBox.Show("Can't create new policy class: " + pEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch(Exception pEx)
			{
				MessageBox.Show("Can't create new policy class: " + pEx.Message, "Unexpected error:");
			}
		}
		#endregion
		#endregion

		#region private void PolicyClassNavigator_Load(object sender, System.EventArgs e)
		/// <summary>
		/// Runs on the Load event wired in InitializeComponent, so the tree is filled only once the
		/// control is loaded.
		/// </summary>
		private void PolicyClassNavigator_Load(object sender, EventArgs e)
		{
			//style the controls on this form
			StyleExtender.ApplyStyle(this);
			FillPolicyClasses();
		}
		#endregion

		#region private void FillPolicyClasses()
		/// <summary>
		/// Fetches the classes from the data service, replaces aPolicyClassList with them, and
		/// appends one top-level row per class with its Name, DisplayName and Description, tagging
		/// each row with its PolicyClassInfo. It only appends, so callers must clear existing rows
		/// first to avoid duplicates.
		/// </summary>
		private void FillPolicyClasses()
		{
			try
			{
				// Batches the appends into one unbound load. The finally block always ends it,
				// even when the service call throws.
				m_pTree.BeginUnboundLoad();
				PolicyClassInfo[] aPolicyClasses;
				Service.PolicyClassGetList(out aPolicyClasses);
				// Clearing before AddRange keeps the list the same length and order as the nodes
				// appended below.
				aPolicyClassList.Clear();
				aPolicyClassList.AddRange(aPolicyClasses);
				int iIndex = CImageHelper.GetIndex("System-PolicyClass");
				// make the content of aPolicyClasses available
				foreach(PolicyClassInfo sPolicyClassInfo in aPolicyClasses)
				{

					TreeListNode pPolicyClassNode = m_pTree.AppendNode(new object[] {
                                                                                        sPolicyClassInfo.Name,
                                                                                        sPolicyClassInfo.DisplayName,
                                                                                        sPolicyClassInfo.Description
                                                                                    },
						-1, iIndex, -1, iIndex);
					// Show details, delete and the context menu all read this Tag back, so every
					// row must carry its PolicyClassInfo.
					pPolicyClassNode.Tag = sPolicyClassInfo;
				}
			}
			catch (ServiceErrorException pEx)
			{
				MessageBox.Show("Can't show policy classes: " + pEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch(Exception pEx)
			{
				MessageBox.Show("Can't show policy classes: " + pEx.Message, "Unexpected error:");
			}
			finally
			{
				m_pTree.EndUnboundLoad();
				m_pTree.Update();
			}
		}
		#endregion

		#region public override System.Drawing.Image Image
		/// <summary>
		/// Icon for this control, the same one used for the rows and the New button.
		/// </summary>
		public override System.Drawing.Image Image
		{
			get
			{
                return CImageHelper.GetImage("System-PolicyClass");
			}
		}
		#endregion

		#region context menu events
		#region private void Refresh_Click(object sender, System.EventArgs e)
		private void Refresh_Click(object sender, EventArgs e)
		{
			RefreshAll();
		}
		#endregion
		#region private void RefreshAll()
		/// <summary>
		/// Clears all rows before reloading, because FillPolicyClasses only appends. An empty
		/// result from the server therefore leaves the tree empty.
		/// </summary>
		private void RefreshAll()
		{
			m_pTree.BeginUnboundLoad();
			m_pTree.ClearNodes();
			m_pTree.EndUnboundLoad();
			FillPolicyClasses();
		}
		#endregion

		#region private void Delete_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Takes the class from the focused node's Tag.
		/// </summary>
		private void Delete_Click(object sender, EventArgs e)
		{
			// The server destroy call comes before the row and list removals, so if it throws,
			// both are left unchanged and only an error box appears.
			try
			{
				// check if a node is selected
				if(m_pTree.FocusedNode == null)
				{
					// Reached when no row is focused, for example before any row was clicked; no
					// confirmation is asked.
					MessageBox.Show("Please select a policy class!");
					return;
				}

				// get the selected item informations
				TreeListNode pPolicyClassNode = m_pTree.FocusedNode ;
				int iPos = m_pTree.Nodes.IndexOf(pPolicyClassNode);
				// Reads the entry from the node's Tag, so the display order of the rows does not
				// matter.
				PolicyClassInfo sPolicyClassInfo = (PolicyClassInfo)pPolicyClassNode.Tag;

				// Index 0 is the Name column, the first one added to the tree, so the confirmation
				// names the class by its Name.
				string sPolicyClassName = (string) m_pTree.FocusedNode[0];
				// ask the user if he really want to delete that policy class
				if(MessageBox.Show(this,
                                   String.Format(L10n("InfoPopup.DeletePolicyClass"), sPolicyClassName),
                                   L10n("InfoPopup.ConfirmDelete"),
                                   MessageBoxButtons.OKCancel,
                                   MessageBoxIcon.Question) == DialogResult.OK)
				{
					// carry out the destroy operation
					Service.PolicyClassDestroy(sPolicyClassInfo.Id);
					// delete selected node
					m_pTree.Nodes.Remove(m_pTree.FocusedNode);
					// delete the policy class info
					aPolicyClassList.Remove(sPolicyClassInfo);
				}
			}
			catch (ServiceErrorException pEx)
			{
				MessageBox.Show("Can't delete the policy class: " + pEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch(Exception pEx)
			{
				MessageBox.Show("Can't delete the policy class: " + pEx.Message, "Unexpected error:");
			}
		} 
		#endregion
		#endregion

		#region Dispose()
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer components container; base.Dispose runs
			// in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.m_panelTree = new System.Windows.Forms.Panel();
		    this.SuspendLayout();
		    // 
		    // m_panelTree
		    // 
		    this.m_panelTree.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.m_panelTree.Location = new System.Drawing.Point(0, 0);
		    this.m_panelTree.Name = "m_panelTree";
		    this.m_panelTree.Size = new System.Drawing.Size(388, 365);
		    this.m_panelTree.TabIndex = 0;
		    // 
		    // PolicyClassNavigator
		    // 
		    this.Controls.Add(this.m_panelTree);
		    this.Name = "PolicyClassNavigator";
		    this.Size = new System.Drawing.Size(388, 365);
		    this.Load += new System.EventHandler(this.PolicyClassNavigator_Load);
		    this.ResumeLayout(false);

		}
		#endregion
	}
}
