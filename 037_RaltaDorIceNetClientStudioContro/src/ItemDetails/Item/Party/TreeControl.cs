/*
 * Shows the parties linked to one item as a flat, read-only grid with one row per party.
 * DisplayParties fills the rows and stores each PartyInfo in its node's Tag. The mouse and menu
 * handlers later cast that Tag back to open the party's details or to remove its membership. A
 * right click focuses the row and opens a context menu. A left click on the underlined ID column
 * opens details docked in the main frame.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Party
{
  internal class TreeControl : ContentTreeListBase
  {
    TreeListColumn m_pColumnId;
    TreeListColumn m_pColumnDescription;
    TreeListColumn m_pColumnType;
    TreeListColumn m_pColumnExternalId;
    TreeListColumn m_pColumnIsInactive;
    TreeListColumn m_pColumnLastActiveOn;
    TreeListColumn m_pColumnName;

    /// <summary>
    /// When true, the context menu leaves out the remove-member entry.
    /// </summary>
    bool            m_usedFromMembershipContol;
    /// <summary>
    /// Item whose membership PartyRemove changes when a party is excluded.
    /// </summary>
    string          m_itemId;

    internal TreeControl(string itemId, bool usedFromMembershipContol, int maximumHeight)
    {
      m_itemId = itemId;
      m_usedFromMembershipContol = usedFromMembershipContol;
      MaximumHeight = maximumHeight;
      Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      OptionsView.ShowIndicator = false;
      OptionsView.ShowRoot = false;
      OptionsCustomization.AllowFilter = false;
      StateImageList = CImageHelper.ImageList;

      ShowingEditor += this.TreeControl_ShowingEditor;
      CustomNodeCellEdit += this.TreeControl_CustomNodeCellEdit;

      CTreeEventManager pTreeEventManager = new CTreeEventManager(this);
      pTreeEventManager.NodeMouseUp += this.pTreeEventManager_NodeMouseUp;

      m_pColumnId = Columns.Add();
      m_pColumnId.Name = "ID";
      m_pColumnId.Caption = CL10nHelper.L10n("General.Id");
      // Columns are added in one order and displayed in another: Name appears first and ID fourth.
      m_pColumnId.VisibleIndex = 3;
      // allow jump to Link
      m_pColumnId.AppearanceCell.Font = new Font(m_pColumnId.AppearanceCell.Font, FontStyle.Underline);
      // Together with the underline, this marks the ID cell as the left-click target checked in
      // the mouse-up handler.
      m_pColumnId.AppearanceCell.ForeColor = Color.Blue;

      m_pColumnName = Columns.Add();
      m_pColumnName.Name = "Name";
      m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
      m_pColumnName.VisibleIndex = 0;

      m_pColumnDescription = Columns.Add();
      m_pColumnDescription.Name = "Description";
      m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
      m_pColumnDescription.VisibleIndex = 1;

      m_pColumnType = Columns.Add();
      m_pColumnType.Name = "Type";
      m_pColumnType.Caption = CL10nHelper.L10n("General.Type");
      m_pColumnType.VisibleIndex = 2;

      m_pColumnExternalId = Columns.Add();
      m_pColumnExternalId.Name = "External ID";
      m_pColumnExternalId.Caption = CL10nHelper.L10n("General.ExternalId");
      m_pColumnExternalId.VisibleIndex = 4;

      m_pColumnIsInactive = Columns.Add();
      m_pColumnIsInactive.Name = "Is inactive";
      m_pColumnIsInactive.Caption = CL10nHelper.L10n("General.IsInactive");
      m_pColumnIsInactive.VisibleIndex = 5;

      m_pColumnLastActiveOn = Columns.Add();
      m_pColumnLastActiveOn.Name = "Last activity";
      m_pColumnLastActiveOn.Caption = CL10nHelper.L10n("General.LastActiveOn");
      m_pColumnLastActiveOn.VisibleIndex = 6;
    }

    void pTreeEventManager_NodeMouseUp(object sender, TreeNodeEventArgs e)
    {
      // Rows with no PartyInfo in Tag get no menu and no click action.
      if (e.Node != null && e.Node.Tag != null)
      {
        if (e.Button == MouseButtons.Right)
        {
          ContextMenuStrip pNew = new ContextMenuStrip();
          pNew.ImageList = CImageHelper.ImageList;

          // jump to node that was right-clicked
          Selection.Clear();
          // ExcludeUser works on FocusedNode, not on the menu item's Tag. Focusing the clicked row
          // here makes "remove" apply to that row rather than to the one focused before.
          FocusedNode = e.Node;

          ToolStripMenuItem pShowDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
          pShowDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
          pShowDetails.Click += this.pShowDetails_Click;
          pShowDetails.Tag = e.Node;
          pNew.Items.Add(pShowDetails);

          if (!m_usedFromMembershipContol)
          {
            ToolStripMenuItem pRemoveMember = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.RemoveMember"));
            pRemoveMember.ImageIndex = CImageHelper.GetIndex("System-UserExclude");
            pRemoveMember.Click += this.pRemoveMember_Click;
            pRemoveMember.Tag = e.Node;
            pNew.Items.Add(pRemoveMember);
          }

          if (pNew.Items.Count > 0)
          {
            // e.X and e.Y are relative to the control, so they are converted to screen coordinates
            // for the popup.
            pNew.Show(PointToScreen(new Point(e.X, e.Y)));
          }
        }
        else if (e.Button == MouseButtons.Left)
        {
          // This relies on the click having already moved focus to the clicked cell, so only
          // clicks in the ID column open details.
          if (FocusedColumn == m_pColumnId)
          {
            // open the item details
            PartyInfo pPartyInfo = (PartyInfo)e.Node.Tag;
            ShowPartyDetails(pPartyInfo);
          }
        }
      }
    }

    void pRemoveMember_Click(object sender, EventArgs e)
    {
      // The target is the focused node set by the right-click handler.
      ExcludeUser();
    }

    void pShowDetails_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem pItem = (ToolStripMenuItem) sender;

      // The menu item's Tag holds the TreeListNode, and that node's own Tag holds the PartyInfo.
      PartyInfo pPartyInfo = (PartyInfo)((TreeListNode) pItem.Tag).Tag;
      ShowPartyDetails(pPartyInfo);
    }

    void ShowPartyDetails(PartyInfo sPartyInfo)
    {
      IItemDetailsControl pControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, sPartyInfo.Id, ItemType.Party, sPartyInfo.Id);
      ControlsConfig.Settings.MainFrame.DisplayControl(pControl, DisplayStyle.Dock);
    }

    internal bool DisplayParties(PartyInfo[] aParty)
    {
      try
      {
        // Appends are batched between Begin and EndUnboundLoad so the list is not redrawn once per
        // row.
        BeginUnboundLoad();

        foreach (PartyInfo pPartyInfo in aParty)
        {
          int imageId = CImageHelper.GetIndex(PartyNode.GetImageId(pPartyInfo.PartyType));
          // The value array follows the order the columns were added (ID, Name, Description, Type,
          // External ID, Is inactive, Last activity), not VisibleIndex. Changing the Columns.Add
          // order would put values under the wrong headers.
          TreeListNode pNode = AppendNode(new object[] { pPartyInfo.Id, pPartyInfo.Name, pPartyInfo.Description, pPartyInfo.PartyType, pPartyInfo.ExternalId, pPartyInfo.IsInactive, pPartyInfo.LastActiveOn }, null, imageId, -1, imageId);
          pNode.Tag = pPartyInfo;
        }

        // Returns true once every party is appended. Any exception, including a null array, is
        // swallowed and gives false, and rows added before it stay.
        return true;
      }
      catch
      { }
      finally
      {
        // This runs on both paths, so the load always ends and the height is refitted to the rows
        // present.
        EndUnboundLoad();
        FitHeightToContent();
      }
      return false;
    }

    public void ExcludeUser()
    {
      try
      {
        if (FocusedNode != null && FocusedNode.Tag != null)
        {
          var sPartyInfo = (PartyInfo)FocusedNode.Tag;
          // The prompt is the confirmation text followed by the party name, and only OK continues.
          if (MessageBox.Show(this, CL10nHelper.L10n("InfoPopup.DeletePartyMembership") + " " + sPartyInfo.Name, CL10nHelper.L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
          {
            // The server call comes first, so if it throws, the row stays in the list and the
            // error is shown instead.
            ControlsConfig.Settings.DataService.PartyRemove(m_itemId, sPartyInfo.Id);
            DeleteNode(FocusedNode);
          }
        }
      }
      catch (ServiceErrorException e)
      {
        // For service failures, the message comes from the "ErrorMessage" entry of the service
        // result.
        MessageBox.Show("Can't exclude user: " + e.ServiceResult["ErrorMessage"].ToString(), "Server error:");
      }
      catch (Exception e)
      {
        MessageBox.Show("Can't exclude user: " + e.Message, "Unexpected error:");
      }
    }

    private void TreeControl_ShowingEditor(object sender, CancelEventArgs e)
    {
      // Every editor is cancelled, so no cell can be edited in place.
      e.Cancel = true;
    }

    private void TreeControl_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
    {
    }
  }
}
