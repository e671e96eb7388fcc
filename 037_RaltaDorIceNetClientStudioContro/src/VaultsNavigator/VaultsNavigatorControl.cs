/*
 * Lists the server's vaults in a flat DevExpress tree, with one node per vault and that vault's
 * VaultInfo stored in the node's Tag. The titled constructor builds the designer panels, then the
 * tree inside panelTreeContainer, then the toolbar in the background panel. The Load handler
 * styles the control and fills the list. Create and delete change the tree in place instead of
 * reloading it, while refresh clears the tree and refills it from the service. Handlers read the
 * VaultInfo back from a node's Tag, so each node added must carry one.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.VaultsNavigator
{
	public class VaultsNavigatorControl : BaseControl, IVaultsNavigatorControl
	{
		#region Form Controls

		private TreeList m_pTree;
		private TreeListColumn m_pColumnName;
		private TreeListColumn m_pColumnDisplayName;
		/// <summary>
		/// The description and type columns start hidden and are shown only while the toolbar's
		/// details toggle is checked.
		/// </summary>
		private TreeListColumn m_pColumnType;
		private TreeListColumn m_pColumnDescription;
		private ToolStripButton m_tbbtnViewDetails;
		private ToolStripButton m_tbbtnDelete;
		private ToolStripButton m_tbbtnNew;
		private ToolStripButton m_tbbtnRefresh;
		private ToolStrip m_tbVaults;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel m_pPanelBackground;
		private System.Windows.Forms.Panel panelTreeContainer;

		#endregion
		
		#region Constructors

		/// <summary>
		/// The order matters: InitializeComponent creates panelTreeContainer and
		/// m_pPanelBackground, and the two calls after it add the tree and toolbar into those
		/// panels.
		/// </summary>
		public VaultsNavigatorControl(string title)
			: base(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(VaultsNavigatorControl).Name, title)
		{
			InitializeComponent();
			InitializeTreeControl();
			DisplayToolBar();
		}
		#endregion

		#region Private UI Methods

		/// <summary>
		/// Initializes the tree control and adds it to the panel.
		/// </summary>
		private void InitializeTreeControl()
		{
			// The settings below override whatever defaults TreeCreator gives the tree.
			m_pTree = TreeCreator.CreateTree();

			m_pColumnName = new TreeListColumn();
			m_pColumnDisplayName = new TreeListColumn();
			m_pColumnDescription = new TreeListColumn();
			m_pColumnType = new TreeListColumn();

			// 
			// m_pTree
			// 
			m_pTree.AllowDrop = true;
			m_pTree.Dock = DockStyle.Fill;
			m_pTree.StateImageList = CImageHelper.ImageList;
			m_pTree.OptionsCustomization.AllowFilter = false;

			// Disable all kind of item dragging
			TreeListOptionsDragAndDrop dragOpt = m_pTree.OptionsDragAndDrop;
			// Dragging is turned off here even though AllowDrop is true, so users cannot reorder
			// nodes.
			dragOpt.DragNodesMode = DragNodesMode.None;
			dragOpt.ExpandNodeOnDrag = false;

			// Hide root node
			TreeListOptionsView viewOpt = m_pTree.OptionsView;
			// Hiding the root and the grid lines makes the tree look like a plain list.
			viewOpt.ShowRoot = false;
			viewOpt.ShowIndicator = false;
			viewOpt.ShowHorzLines = false;
			viewOpt.ShowVertLines = false;
			// 
			// columnName
			// 
			m_pColumnName.Caption = L10n("General.Name");
			m_pColumnName.VisibleIndex = 0;
			// 
			// columnDisplayName
			// 
			m_pColumnDisplayName.Caption = L10n("General.DisplayName");
			m_pColumnDisplayName.VisibleIndex = 1;
			// 
			// columnDescription
			// 
			m_pColumnDescription.Caption = L10n("General.Description");
			// A VisibleIndex of -1 hides the column but keeps it in Columns, so each node still
			// holds its value.
			m_pColumnDescription.VisibleIndex = -1;
			// 
			// columnType
			// 
			m_pColumnType.Caption = L10n("General.VaultType");
			m_pColumnType.VisibleIndex = -1;
			// This column order is the order of the value array that AppendNode receives: name,
			// display name, description, then type.
			m_pTree.Columns.AddRange(new TreeListColumn[] {
															m_pColumnName,
															m_pColumnDisplayName,
															m_pColumnDescription,
															m_pColumnType} );

			// A mouse-up over empty space goes to the same handler with a null node, which makes
			// it show the short menu.
			CTreeEventManager manager = new CTreeEventManager(m_pTree);
			manager.DoubleClick += new TreeNodeEventHandler(Tree_DoubleClick);
			manager.NodeMouseUp += new TreeNodeEventHandler(Tree_NodeMouseUp);
			manager.NodeMouseUpEmptySpace += new TreeNodeEventHandler(Tree_NodeMouseUp);


			m_pTree.ShowingEditor += new CancelEventHandler(Tree_ShowingEditor);

			panelTreeContainer.Controls.Add(m_pTree);
			
		}

		private void Tree_ShowingEditor(object sender, CancelEventArgs e)
		{
			// Cancelling every editor request keeps all cells read-only.
			e.Cancel = true;
		}

		private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
		{
			ShowDetails((VaultInfo)e.Node.Tag);
		}

		private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
		{

			// Right-click
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				ContextMenuStrip contextMenu = new ContextMenuStrip();
				contextMenu.ImageList = CImageHelper.ImageList;

				ToolStripMenuItem pRefresh = new ToolStripMenuItem(L10n("ToolTip.Refresh"));
				pRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");
				pRefresh.Click += new EventHandler(Refresh_Click);

				ToolStripMenuItem pNew = new ToolStripMenuItem(L10n("ContextMenu.CreateVault"));
				pNew.ImageIndex = CImageHelper.GetIndex("System-VaultNew");
				pNew.Click += new EventHandler(VaultCreate_Click);

				// The clicked node becomes the only selection and the focused node because
				// VaultDelete_Click deletes FocusedNode, not the node stored in the menu item's
				// Tag.
				if ((e.Node != null) &&
					(e.Node.Tag != null))
				{
					m_pTree.Selection.Clear();
					m_pTree.FocusedNode = e.Node;

					ToolStripMenuItem pShowDetails = new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
					pShowDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
					pShowDetails.Click += new EventHandler(pShowDetails_Click);
					pShowDetails.Tag = e.Node;
					contextMenu.Items.Add(pShowDetails);

					ToolStripMenuItem pDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
					pDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
					pDelete.Click += new EventHandler(VaultDelete_Click);
					pDelete.Tag = e.Node;

					contextMenu.Items.AddRange(new ToolStripItem[] {	pShowDetails,
																		pDelete,
																		new ToolStripSeparator(),
																		pNew,
																		pRefresh } );


				}
				else
				{
					contextMenu.Items.AddRange(new ToolStripMenuItem[] { 	pNew, 
																					pRefresh } );
				}

				if (contextMenu.Items.Count > 0)
				{
					contextMenu.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));

				}
			}
		}

		private void pShowDetails_Click(object sender, System.EventArgs e)
		{
			// The menu item's Tag holds the node captured when the menu opened, so a later focus
			// change does not affect which vault is shown.
			TreeListNode node = (TreeListNode)((ToolStripMenuItem)sender).Tag;
			VaultInfo vault = (VaultInfo)node.Tag;
			ShowDetails(vault);
		}

		private void ShowDetails(VaultInfo sVaultInfo)
		{
			// Opens a details view for the vault in a new tab, passing the vault Id both as the
			// item id and as the last argument.
			ItemDetails.IItemDetailsControl pControl = new ItemDetails.ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetails.ItemDetailsControl).Name, sVaultInfo.Id, ItemType.Vault, sVaultInfo.Id);
			ControlsConfig.Settings.MainFrame.DisplayControl(pControl, DisplayStyle.NewTab);
		}
		private void DisplayToolBar()
		{

			m_tbVaults = new ToolStrip();

			m_tbbtnDelete = new ToolStripButton();
			m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeleteVault");
			m_tbbtnDelete.Image = CImageHelper.GetImage("System-Delete");
			m_tbbtnDelete.Click += new EventHandler(VaultDelete_Click);

			m_tbbtnNew = new ToolStripButton();
			m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreateVault");
			m_tbbtnNew.Image = CImageHelper.GetImage("System-VaultNew");
			m_tbbtnNew.Click += new EventHandler(VaultCreate_Click);

			m_tbbtnRefresh = new ToolStripButton();
			m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
			m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
			m_tbbtnRefresh.Click += new EventHandler(Refresh_Click);


			m_tbbtnViewDetails = new ToolStripButton();
			m_tbbtnViewDetails.ToolTipText = L10n("ToolTip.ShowDetails");
			m_tbbtnViewDetails.Image = CImageHelper.GetImage("System-ToggleColumns");
			m_tbbtnViewDetails.Click += new EventHandler(ViewDetails_Click);
			// With CheckOnClick the button toggles, and ViewDetails_Click reads the new Checked
			// state to decide whether the columns are shown.
			m_tbbtnViewDetails.CheckOnClick = true;

			m_tbVaults.Items.AddRange(new ToolStripItem[]{
															m_tbbtnNew,
															m_tbbtnDelete,
															m_tbbtnRefresh,
															new ToolStripSeparator(),
															m_tbbtnViewDetails
														});

			m_pPanelBackground.Controls.Add(m_tbVaults);
		}
		private void ViewDetails_Click(object sender, System.EventArgs e)
		{
			if (m_tbbtnViewDetails.Checked)
			{
				// Indexes 2 and 3 place these columns after name (0) and display name (1).
				m_pColumnDescription.VisibleIndex = 2;
				m_pColumnType.VisibleIndex = 3;
			}
			else
			{
				m_pColumnDescription.VisibleIndex = -1;
				m_pColumnType.VisibleIndex = -1;
			}
		}


		#endregion

		/// <summary>
		/// Runs only the designer part, so on this path the tree and toolbar are not built and
		/// m_pTree stays null.
		/// </summary>
		public VaultsNavigatorControl()
		{
			InitializeComponent();
		}
		#region UI Events

		private void VaultDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// If no node has focus, the user is asked to select a vault and nothing is
				// deleted.
				if (m_pTree.FocusedNode != null)
				{
					VaultInfo vault = (VaultInfo)m_pTree.FocusedNode.Tag;
					if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteVault"), vault.Name), L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
					{	
						// The server delete runs first, and the node is removed only if that call
						// returns without throwing, so a failed delete leaves the vault in the
						// list.
						Service.VaultDelete(vault.Id);
						m_pTree.Nodes.Remove(m_pTree.FocusedNode);
				
					}
				}
				else
					MessageBox.Show("Please select Vault!");

			}
			catch (ServiceErrorException ex)
			{
				// A ServiceErrorException carries the server's result, and its "ErrorMessage"
				// entry becomes the shown text.
				MessageBox.Show("Can't delete vault: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Can't delete vault: " + ex.Message, "Unexpected error:");
			}
		}

		private void VaultCreate_Click(object sender, System.EventArgs e)
		{
			try
			{
				VaultCreateDialog vaultCreateDialog = new VaultCreateDialog();
				if (vaultCreateDialog.ShowDialog() == DialogResult.OK)
				{
					// The new vault is appended locally without fetching the list again; VaultType
					// goes in as an object here, while FillVaults passes its string form.
					VaultInfo vaultInfo = vaultCreateDialog.VaultInfo;

					int iTreeImage = CImageHelper.GetIndex("System-Vault");
					
					// A parent of -1 puts the node at the top level, and the vault image index
					// goes to the tree's StateImageList.
					TreeListNode node = m_pTree.AppendNode(new object[] {vaultInfo.Name,vaultInfo.DisplayName,vaultInfo.Description,vaultInfo.VaultType}, -1, iTreeImage, -1, iTreeImage);
					node.Tag = vaultInfo;
					
				}
			}
			catch (ServiceErrorException ex)
			{
				MessageBox.Show("Can't create vault: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Can't create vault: " + ex.Message, "Unexpected error:");
			}

		}

		private void Refresh_Click(object sender, System.EventArgs e)
		{
			RefreshAll();
		}

		private void RefreshAll()
		{
			// Clearing inside an unbound-load batch avoids redrawing node by node, and FillVaults
			// then opens its own batch.
			m_pTree.BeginUnboundLoad();

			m_pTree.ClearNodes();
			m_pTree.EndUnboundLoad();
			FillVaults();
		}

		private void FillVaults()
		{
			try 
			{

				// The batch opens inside the try block so that the finally block always closes it,
				// even when the service call throws.
				m_pTree.BeginUnboundLoad();
			
				VaultInfo[] sInfos;
				// The service fills the array through an out parameter; an empty result leaves the
				// tree empty.
				Service.VaultGetList(out sInfos);
				int iTreeImage = CImageHelper.GetIndex("System-Vault");

				foreach(VaultInfo sVaultInfo in sInfos)
				{
					TreeListNode node = m_pTree.AppendNode(new object[] {sVaultInfo.Name,sVaultInfo.DisplayName,sVaultInfo.Description,sVaultInfo.VaultType.ToString()}, -1, iTreeImage, -1, iTreeImage);
					node.Tag = sVaultInfo;
				}

			}
			catch (ServiceErrorException ex)
			{
				MessageBox.Show("Can't show Vaults: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Can't show Vaults: " + ex.Message, "Unexpected error:");
			}
			finally
			{
				m_pTree.EndUnboundLoad();
				// Update forces a repaint once loading has ended.
				m_pTree.Update();
			}

			
		}
		#endregion


		public override Image Image
		{
			// A fresh lookup of the vault image is made on each access.
			get	{ return CImageHelper.GetImage("System-Vault"); }
		}

		private void VaultsNavigatorControl_Load(object sender, System.EventArgs e)
		{
			// The list is loaded when the control first loads, not in the constructor, so no
			// service call is made until the control is shown.
			StyleExtender.ApplyStyle(this);
			FillVaults();
		}



		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pPanelBackground = new System.Windows.Forms.Panel();
			this.panelTreeContainer = new System.Windows.Forms.Panel();
			this.m_pPanelBackground.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pPanelBackground
			// 
			this.m_pPanelBackground.Controls.Add(this.panelTreeContainer);
			this.m_pPanelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pPanelBackground.Location = new System.Drawing.Point(0, 0);
			this.m_pPanelBackground.Name = "m_pPanelBackground";
			this.m_pPanelBackground.Size = new System.Drawing.Size(150, 150);
			this.m_pPanelBackground.TabIndex = 0;
			// 
			// panelTreeContainer
			// 
			this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
			this.panelTreeContainer.Name = "panelTreeContainer";
			this.panelTreeContainer.Size = new System.Drawing.Size(150, 150);
			this.panelTreeContainer.TabIndex = 0;
			// 
			// VaultsNavigatorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pPanelBackground);
			this.Name = "VaultsNavigatorControl";
			this.Load += new System.EventHandler(this.VaultsNavigatorControl_Load);
			this.m_pPanelBackground.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
}
