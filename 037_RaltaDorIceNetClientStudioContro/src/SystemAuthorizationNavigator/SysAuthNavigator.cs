/*
 * Lists system authorization profiles from the data service in a read-only two-column tree, and
 * lets the user open a profile's details, create, delete and refresh through a toolbar and a
 * right-click menu. On Load, FillAuth calls Service.SysAuthItemGetList, copies the result into
 * aAuthList and appends one top-level node per profile, with the profile object stored in the
 * node's Tag. The details handlers read the profile back from a node's Tag, while Delete_Click
 * acts on the focused node, which is why a right-click on a row first moves the focus to it. The
 * titled constructor must run InitializeComponent first, because the tree and toolbar are added
 * into panels that it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.SystemAuthorizationNavigator
{
	/// <summary>
	/// Summary description for SystemAuthorizationNavigator.
	/// </summary>
	public class SysAuthNavigator : Common.BaseControl, ISysAuthNavigator
	{
		/// <summary>
		/// Created in code by InitializeTreeControl, not by the designer, so it and the two columns
		/// are null after the parameterless constructor.
		/// </summary>
		DevExpress.XtraTreeList.TreeList	m_pTree;
		DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnName;
		DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDescription;

		#region Member Variables

		/// <summary>
		/// Holds the profiles in the same order as the tree's top-level nodes. Delete_Click takes a
		/// profile from its node's Tag.
		/// </summary>
		private List<WebProxy.SysAuthItemInfo> aAuthList = new List<WebProxy.SysAuthItemInfo>();
		private ToolStripButton m_tbbtnDelete;
		private ToolStripButton m_tbbtnNew;
		private ToolStripButton m_tbbtnRefresh;
		private ToolStrip m_tbSysAuths;
		private IContainer components;
    /// <summary>
    /// Created by InitializeComponent; it holds both panelTreeContainer and the toolbar that
    /// DisplayToolBar adds.
    /// </summary>
    private System.Windows.Forms.Panel m_panelBackground;
    private Panel panelTreeContainer;
    #endregion

		#region Constructors

		public SysAuthNavigator(string title) :
			base(UI.Configuration.ControlsConfig.Settings.DataService, UI.Configuration.ControlsConfig.Settings.MainFrame, typeof(SysAuthNavigator).Name, title)
		{
			// Must come first: it creates panelTreeContainer and m_panelBackground, which the next
			// two calls add the tree and toolbar into.
			InitializeComponent();

			InitializeTreeControl();

			DisplayToolBar();
      panelTreeContainer.Dock=DockStyle.Fill;
		}

		/// <summary>
		/// Builds only the designer panels; the tree, its columns and the toolbar are created by
		/// the titled constructor alone.
		/// </summary>
		public SysAuthNavigator()
		{
			InitializeComponent();
		}

		#endregion

		#region Construct Controls

		private void InitializeTreeControl()
		{
			m_pTree=Common.Tree.TreeCreator.CreateTree();
			m_pColumnName=new DevExpress.XtraTreeList.Columns.TreeListColumn();
			m_pColumnDescription=new DevExpress.XtraTreeList.Columns.TreeListColumn();

			// The next settings hide the root, indicator and grid lines and turn off node dragging
			// and filtering, so the tree shows a flat list.
			m_pTree.AllowDrop=true;
			m_pTree.Dock=DockStyle.Fill;
			m_pTree.StateImageList=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.ImageList;
			m_pTree.OptionsCustomization.AllowFilter=false;
			m_pTree.OptionsDragAndDrop.DragNodesMode=DevExpress.XtraTreeList.DragNodesMode.None;
			m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag=false;
			m_pTree.OptionsView.ShowRoot=false;
			m_pTree.OptionsView.ShowIndicator=false;
			m_pTree.OptionsView.ShowHorzLines=false;
			m_pTree.OptionsView.ShowVertLines=false;
			
			m_pColumnName.Caption=L10n("General.Name");
			m_pColumnName.VisibleIndex=1;
			m_pColumnDescription.Caption=L10n("General.Description");
			m_pColumnDescription.VisibleIndex=2;
			// The Name column is at index 0 of the node data. Delete_Click reads the name at that
			// index for its confirmation text.
			m_pTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[]{m_pColumnName, m_pColumnDescription});

			Common.Tree.CTreeEventManager pEvenManager=new Common.Tree.CTreeEventManager(m_pTree);
			pEvenManager.DoubleClick+=new Common.Tree.TreeNodeEventHandler(Tree_DoubleClick);
			pEvenManager.NodeMouseUp+=new Common.Tree.TreeNodeEventHandler(Tree_NodeMouseUp);
			pEvenManager.NodeMouseUpEmptySpace+=new Common.Tree.TreeNodeEventHandler(Tree_NodeMouseUp);

			m_pTree.ShowingEditor+=new System.ComponentModel.CancelEventHandler(Tree_ShowingEditor);

			panelTreeContainer.Controls.Add(m_pTree);
		}
		
		private void Tree_ShowingEditor(object sender, CancelEventArgs e)
		{
			// Cancelling every editor request keeps all cells read-only, so names and descriptions
			// change only through the service.
			e.Cancel=true;
		}

		/// <summary>
		/// Builds a new context menu on each right-button release. The create and refresh items are
		/// always offered, and details and delete are added only when the release lands on a node
		/// that carries a profile.
		/// </summary>
		private void	Tree_NodeMouseUp(object sender, Common.Tree.TreeNodeEventArgs e)
		{
			if (e.Button==MouseButtons.Right)
			{
				ContextMenuStrip pContext=new ContextMenuStrip();
				pContext.ImageList=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.ImageList;

				// refresh
				ToolStripMenuItem pItemRefresh=new ToolStripMenuItem(L10n("ToolTip.Refresh"));
				pItemRefresh.ImageIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-Refresh");
				pItemRefresh.Click+=new EventHandler(Refresh_Click);

				// add
				ToolStripMenuItem pMenuCreate=new ToolStripMenuItem(L10n("ContextMenu.CreateProfile"));
				pMenuCreate.ImageIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-ProfileNew");
				pMenuCreate.Click+=new EventHandler(SysAuthCreate_Click);

				if (e.Node!=null && e.Node.Tag!=null)
				{
					// Focusing the clicked node matters because Delete_Click deletes the focused
					// node, not the node stored in the menu item's Tag.
					m_pTree.Selection.Clear();
					m_pTree.FocusedNode=e.Node;

					ToolStripMenuItem pMenuDetails=new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
					pMenuDetails.ImageIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-ShowDetails");
					pMenuDetails.Click+=new EventHandler(pShowDetails_Click);
					pMenuDetails.Tag=e.Node;
					pContext.Items.Add(pMenuDetails);

					ToolStripMenuItem pMenuDelete=new ToolStripMenuItem(L10n("ContextMenu.Delete"));
					pMenuDelete.ImageIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-Delete");
					pMenuDelete.Click+=new EventHandler(Delete_Click);
					pMenuDelete.Tag=e.Node;
					pContext.Items.AddRange(new ToolStripItem[]{pMenuDetails, pMenuDelete, new ToolStripSeparator(), pMenuCreate, pItemRefresh});
				}
				else
				{
					pContext.Items.AddRange(new ToolStripItem[]{pMenuCreate, pItemRefresh});
				}

				if (pContext.Items.Count>0)
				{
					pContext.Show(PointToScreen(new Point(e.X, e.Y)));
				}
			}
		}
		
		private void	pShowDetails_Click(object sender, EventArgs e)
		{
			// Two-step unwrap: the menu item's Tag holds the tree node, and the node's Tag holds
			// the profile.
			WebProxy.SysAuthItemInfo pSysAuthItemInfo=(WebProxy.SysAuthItemInfo)((DevExpress.XtraTreeList.Nodes.TreeListNode)((ToolStripMenuItem)sender).Tag).Tag;
			ShowDetails(pSysAuthItemInfo);
		}

		private void ShowDetails(WebProxy.SysAuthItemInfo sSysAuthItemInfo)
		{
			// The profile Id is passed both as the control's identifier and as the item to show.
			// The control is docked into the main frame in auto-hide style.
			ItemDetails.ItemDetailsControl pSysAuthDetailsDialog=new ItemDetails.ItemDetailsControl(UI.Configuration.ControlsConfig.Settings.DataService, UI.Configuration.ControlsConfig.Settings.MainFrame, typeof(ItemDetails.ItemDetailsControl).Name, sSysAuthItemInfo.Id, UI.ItemType.SystemAuthorization, sSysAuthItemInfo.Id);
			UI.Configuration.ControlsConfig.Settings.MainFrame.DisplayControl(pSysAuthDetailsDialog, UI.DisplayStyle.AutoHide);
		}

		private void Tree_DoubleClick(object sender, Common.Tree.TreeNodeEventArgs e)
		{
			// Casts the clicked node's Tag, so this relies on every node having been tagged with a
			// profile by FillAuth or SysAuthCreate_Click.
			ShowDetails((WebProxy.SysAuthItemInfo)e.Node.Tag);
		}

		/// <summary>
		/// The toolbar buttons share their click handlers with the context menu. The toolbar's
		/// delete button acts on whatever node currently has focus.
		/// </summary>
		private void DisplayToolBar()
		{
			m_tbSysAuths=new ToolStrip();

			m_tbbtnDelete=new ToolStripButton();
			m_tbbtnDelete.ToolTipText=L10n("ContextMenu.DeleteSystemAuthorization");
			m_tbbtnDelete.Image=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Delete");
			m_tbbtnDelete.Click+=new EventHandler(Delete_Click);
				
			m_tbbtnNew=new ToolStripButton();
			m_tbbtnNew.ToolTipText=L10n("ContextMenu.CreateProfile");
			m_tbbtnNew.Image=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-ProfileNew");
			m_tbbtnNew.Click+=new EventHandler(SysAuthCreate_Click);

			m_tbbtnRefresh=new ToolStripButton();
			m_tbbtnRefresh.ToolTipText=L10n("ToolTip.Refresh");
			m_tbbtnRefresh.Image=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Refresh");
			m_tbbtnRefresh.Click+=new EventHandler(Refresh_Click);

			// create toolbar
			m_tbSysAuths.Items.AddRange(new ToolStripButton[]{
				m_tbbtnNew,
				m_tbbtnDelete, 
				m_tbbtnRefresh
			});

			this.m_panelBackground.Controls.Add(m_tbSysAuths);
		}

		private void	Refresh_Click(object sender, EventArgs e)
		{
			RefreshAll();
		}

		/// <summary>
		/// Empties the tree in its own unbound-load batch, then reloads. FillAuth does not clear
		/// the nodes itself, so calling it without this clear would duplicate every row.
		/// </summary>
		private void	RefreshAll()
		{
			m_pTree.BeginUnboundLoad();
			m_pTree.ClearNodes();
			m_pTree.EndUnboundLoad();
			FillAuth();
		}

		private void FillAuth()
		{
			try
			{
				// Begun inside the try and ended in the finally, so the tree's batch update is
				// always closed, even when the service call or the list copy throws.
				m_pTree.BeginUnboundLoad();

				WebProxy.SysAuthItemInfo[]	pAuthInfos;
				Service.SysAuthItemGetList(out pAuthInfos);

				// Replaced only after the service call returns. If the call throws, aAuthList
				// keeps its previous contents. A null array would make AddRange throw, and the
				// general handler below would report it.
				aAuthList.Clear();
				aAuthList.AddRange(pAuthInfos);

				int	iIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-ProfileDetails");
				foreach(WebProxy.SysAuthItemInfo aAuthInfo in aAuthList)
				{
					// Parent id -1 appends the node at the top level. The icon index goes into the
					// state-image slot, which draws from the StateImageList set in
					// InitializeTreeControl.
					DevExpress.XtraTreeList.Nodes.TreeListNode pNode=m_pTree.AppendNode(new object[]{
							aAuthInfo.Name,
							aAuthInfo.Description
					}, -1, iIndex, -1, iIndex);
					pNode.Tag=aAuthInfo;
				}

			} catch (WebProxy.ServiceErrorException wex) {
        // Service failures show the server's "ErrorMessage" entry from ServiceResult; any other
        // exception shows its own message.
        System.Windows.Forms.MessageBox.Show("Can't show profiles: "+wex.ServiceResult["ErrorMessage"].ToString(),"Server error:");
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show("Can't show profiles: "+ex.Message, "Unexpected error:");
      } finally {
        m_pTree.EndUnboundLoad();
        m_pTree.Update();
      }
		}

		/// <summary>
		/// Appends the profile returned by the dialog as a new top-level node, then inserts it into
		/// aAuthList at that node's index. For example, with 3 rows the new node gets index 3, so
		/// Insert(3) puts it at the end of the list, matching the tree order. Cancelling the dialog
		/// changes nothing.
		/// </summary>
		private void SysAuthCreate_Click(object sender, EventArgs e)
		{
			try
			{
				Dialogs.SysAuthCreateDialog pSysAuthDialog=new Dialogs.SysAuthCreateDialog();
				if (pSysAuthDialog.ShowDialog()==DialogResult.OK)
				{
					WebProxy.SysAuthItemInfo pSysAuthInfo=pSysAuthDialog.SysAuthItemInfo;
					int	iIndex=RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetIndex("System-ProfileDetails");
					DevExpress.XtraTreeList.Nodes.TreeListNode pNode=m_pTree.AppendNode(new object[]{pSysAuthInfo.Name, pSysAuthInfo.Description}, 
										-1, iIndex, -1, iIndex);
					pNode.Tag=pSysAuthInfo;
					int iPos=m_pTree.Nodes.IndexOf(pNode);
					aAuthList.Insert(iPos, pSysAuthInfo);
				}
			} catch (WebProxy.ServiceErrorException wex) {
        System.Windows.Forms.MessageBox.Show("Can't create new profile: "+wex.ServiceResult["ErrorMessage"].ToString(),"Server error:");
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show("Can't create new profile: "+ex.Message, "Unexpected error:");
      }
		}

		private void Delete_Click(object sender, EventArgs e)
		{
			try
			{
				// Without a focused node the user is only prompted to select one, and nothing is
				// deleted.
				if (m_pTree.FocusedNode!=null)
				{
					DevExpress.XtraTreeList.Nodes.TreeListNode pNode=m_pTree.FocusedNode;
					int iPos=m_pTree.Nodes.IndexOf(pNode);
					// Reads the entry from the node's Tag, so the display order of the rows does
					// not matter.
					WebProxy.SysAuthItemInfo pSysAuthInfo=(WebProxy.SysAuthItemInfo)pNode.Tag;
					string sName=(string)m_pTree.FocusedNode[0];
					if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteProfile"), sName), L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)==DialogResult.OK)
					{
						// The server call comes before the local removal, so if it throws, the
						// node and the list entry both stay in place.
						Service.SysAuthDestroy(pSysAuthInfo.Id);
						m_pTree.Nodes.Remove(m_pTree.FocusedNode);
						// Removes the same profile object that was taken from the node's Tag.
						aAuthList.Remove(pSysAuthInfo);
					}
				}
				else
				{
					MessageBox.Show("Please select a profile!");
				}
			} catch (WebProxy.ServiceErrorException wex) {
        System.Windows.Forms.MessageBox.Show("Can't delete the profile: "+wex.ServiceResult["ErrorMessage"].ToString(),"Server error:");
      } catch (Exception ex) {
        System.Windows.Forms.MessageBox.Show("Can't delete the profile: "+ex.Message, "Unexpected error:");
      }
		}

		#endregion

		#region Overrides

		public override System.Drawing.Image Image
		{
			get
			{
				// Uses the same image key as the profile rows, so the control's icon matches its
				// tree entries.
				return RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-ProfileDetails");
			}
		}

		#endregion

		#region Public Methods

		#endregion

		#region Event Handling

		private void SysAuthNavigator_Load(object sender, EventArgs e)
		{
			// The style is applied before FillAuth, and FillAuth here is the first fill of the
			// tree after the titled constructor.
			UI.Utils.StyleExtender.ApplyStyle(this);

			FillAuth();
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposes only what the designer's container tracks. The tree and toolbar are
				// owned as child controls of the panels.
				if( components != null ) components.Dispose();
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
      m_panelBackground=new System.Windows.Forms.Panel();
      panelTreeContainer=new System.Windows.Forms.Panel();
      m_panelBackground.SuspendLayout();
      SuspendLayout();
      // 
      // m_panelBackground
      // 
      m_panelBackground.Controls.Add(panelTreeContainer);
      m_panelBackground.Dock=System.Windows.Forms.DockStyle.Fill;
      m_panelBackground.Location=new System.Drawing.Point(0, 0);
      m_panelBackground.Name="m_panelBackground";
      m_panelBackground.Size=new System.Drawing.Size(292, 270);
      m_panelBackground.TabIndex=1;
      // 
      // panelTreeContainer
      // 
      panelTreeContainer.Dock=System.Windows.Forms.DockStyle.Fill;
      panelTreeContainer.Location=new System.Drawing.Point(0, 0);
      panelTreeContainer.Name="panelTreeContainer";
      panelTreeContainer.Size=new System.Drawing.Size(292, 270);
      panelTreeContainer.TabIndex=2;
      // 
      // SysAuthNavigator
      // 
      AutoScaleDimensions=new System.Drawing.SizeF(8F, 16F);
      AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(m_panelBackground);
      Name="SysAuthNavigator";
      Size=new System.Drawing.Size(292, 270);
      Load+=new System.EventHandler(SysAuthNavigator_Load);
      m_panelBackground.ResumeLayout(false);
      ResumeLayout(false);

		}
		#endregion
	}
}
