/*
 * Lists the policies that belong to one policy class in a tree, loading them through the data
 * service in UpdateContent. A double click on a policy row opens that policy's details as a
 * document. The delete link removes the selected policies after a confirmation and then reloads
 * the list. The nested TreeControl keeps an empty placeholder row while there are no policies and
 * fits its height to its rows, and UpdateContent uses that height to work out how tall the control
 * needs to be.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.PolicyClass
{
	using Common.Tree;
	using Resources.Texts;

	[ItemDetailsContent(ItemType = ItemType.PolicyClass, Collapsed = true, MaximumHeight = 250, Priority = 20)]
	public class PoliciesControl : ContentBase, IContent, IAuthControl
	{
		private TreeControl m_pTreeList;

		private IContainer components;
		private Panel m_pPanelTreeControl;
		private LinkLabel linkDeletePolicy;

		public string Title
		{
			get
			{
				return CL10nHelper.L10n("ItemDetails.Policies");
			}
		}

		public int HeightRequired => m_heightRequired;

		private int m_heightRequired = -1;

		public PoliciesControl(IDataService pService, string itemId, ItemType itemType) :
			base(pService, itemId, itemType)
		{
			InitializeComponent();
			Dock = DockStyle.Top;

			linkDeletePolicy.Text = CL10nHelper.L10n("General.Delete");

			// The tree's height cap is the MaximumHeight that GetAttributes returns for this item
			// type.
			m_pTreeList = new TreeControl(ItemId, GetAttributes(itemType).MaximumHeight);
			m_pPanelTreeControl.Controls.Add(m_pTreeList);
			m_pTreeList.Size = m_pPanelTreeControl.Size;

			CTreeEventManager pTreeEventManager = new CTreeEventManager(m_pTreeList);
			pTreeEventManager.DoubleClick +=
				new TreeNodeEventHandler(Tree_DoubleClick);
		}

		private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
		{
			// Untagged nodes, such as the empty placeholder row, are ignored.
			if (e.Node.Tag == null) return;
			ShowPolicyDetails((PolicyInfo)e.Node.Tag);
		}

		private void ShowPolicyDetails(PolicyInfo sPolicyInfo)
		{
			IItemDetailsControl itemDetailsControl = new ItemDetailsControl(
				ControlsConfig.Settings.DataService,
				ControlsConfig.Settings.MainFrame,
				typeof(ItemDetailsControl).Name,
				sPolicyInfo.Id,
				ItemType.Policy,
				sPolicyInfo.Id);

			ControlsConfig.Settings.MainFrame.DisplayControl(itemDetailsControl, DisplayStyle.Document);
		}

		public PoliciesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Has no catch, so service exceptions reach the caller; layout is still resumed.
		/// </summary>
		public bool UpdateContent()
		{
			try
			{
				SuspendLayout();

				if (!Service.PolicyClassGetPolicies(
					policyClassId: ItemId,
					policies: out PolicyInfo[] aPolicies))
				{
					return false;
				}

				m_pTreeList.DisplayContents(aPolicies);

				// The control grows or shrinks by the gap between the fitted tree and its panel;
				// for example, with Height 111, a panel of 84 and a tree of 150, the result is
				// 177.
				m_heightRequired = Height + m_pTreeList.Height - m_pPanelTreeControl.Height;

				return true;
			}
			finally
			{
				ResumeLayout();
			}
		}

		/// <summary>
		/// Both arguments are ignored; the call only reloads this class's policies.
		/// </summary>
		public void ShowItemDetails(
			string itemId, AuthItemType itemType)
		{
			UpdateContent();
		}

		private void linkDeletePolicy_LinkClicked(
			object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;

			// Keeps only tagged nodes, so the placeholder row can never be deleted.
			var policies = m_pTreeList.Selection
				.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>()
				.Where(node => node.Tag != null)
				.Select(node => (PolicyInfo)node.Tag)
				.ToList();

			var count = policies.Count;
			if (count == 0) return;

			// A single policy is named in the prompt, while several are shown only as a count.
			string deleteCommand = count == 1
				? string.Format(CL10nHelper.L10n("InfoPopup.DeleteItemN"), policies[0].Name)
				: string.Format(CL10nHelper.L10n("InfoPopup.DeleteNItems"), count);

			if (MessageBox.Show(deleteCommand,
				CL10nHelper.L10n("InfoPopup.ConfirmDelete"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) != DialogResult.Yes) return;

			try
			{
				// Deletes one policy at a time; if one call throws, the rest are skipped, but the
				// finally block still reloads the tree.
				policies.ForEach(policy => Service.PolicyDestroy(policy.Id));
			}
			finally
			{
				UpdateContent();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			m_pPanelTreeControl = new Panel();
			linkDeletePolicy = new LinkLabel();
			SuspendLayout();

			m_pPanelTreeControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
				AnchorStyles.Left | AnchorStyles.Right;
			m_pPanelTreeControl.AutoScroll = true;
			m_pPanelTreeControl.Location = new Point(0, 0);
			m_pPanelTreeControl.Name = "m_pPanelTreeControl";
			m_pPanelTreeControl.Size = new Size(310, 84);
			m_pPanelTreeControl.TabIndex = 0;

			linkDeletePolicy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			linkDeletePolicy.AutoSize = true;
			linkDeletePolicy.Location = new Point(260, 87);
			linkDeletePolicy.Name = "linkDeletePolicy";
			linkDeletePolicy.Size = new Size(38, 13);
			linkDeletePolicy.TabIndex = 7;
			linkDeletePolicy.TabStop = true;
			linkDeletePolicy.Text = "Delete";
			linkDeletePolicy.LinkClicked +=
				new LinkLabelLinkClickedEventHandler(linkDeletePolicy_LinkClicked);

			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(linkDeletePolicy);
			Controls.Add(m_pPanelTreeControl);
			Name = "PoliciesControl";
			Size = new Size(310, 111);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Read-only two-column tree of policy names and descriptions, each policy node tagged with
		/// its PolicyInfo.
		/// </summary>
		internal class TreeControl : ContentTreeListBase
		{
			private readonly DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnName;
			private readonly DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDescription;
			private readonly string m_itemId;

			internal TreeControl(string itemId, int maximumHeight)
			{
				MaximumHeight = maximumHeight;
				m_itemId = itemId;

				Anchor = AnchorStyles.Top |
						 AnchorStyles.Left | AnchorStyles.Right;
				StateImageList = CImageHelper.ImageList;
				OptionsView.ShowIndicator = false;
				OptionsView.ShowRoot = false;
				OptionsCustomization.AllowFilter = false;
				AllowDrop = false;

				m_pColumnName = Columns.Add();
				m_pColumnName.Name = "Name";
				m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
				m_pColumnName.VisibleIndex = 0;
				m_pColumnName.OptionsColumn.ReadOnly = true;
				m_pColumnName.OptionsColumn.AllowEdit = false;

				m_pColumnDescription = Columns.Add();
				m_pColumnDescription.Name = "Description";
				m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
				m_pColumnDescription.VisibleIndex = 1;
				m_pColumnDescription.OptionsColumn.ReadOnly = true;
				m_pColumnDescription.OptionsColumn.AllowEdit = false;

				// Starts with one empty root row so the tree is not blank before the first load.
				AppendNode(null, -1);
			}

			/// <summary>
			/// Replaces all rows: it appends a new empty node, deletes every other node, then adds
			/// one tagged row per policy and drops the empty node. For an empty array the empty
			/// node stays. It always returns true, and the height is refitted in finally.
			/// </summary>
			internal bool DisplayContents(PolicyInfo[] aPolicies)
			{
				try
				{
					BeginUnboundLoad();

					var node = AppendNode(null, -1);
					TopVisibleNodeIndex = 0;

					// Deleting from Nodes while enumerating it would change the collection during
					// the loop, so a snapshot is enumerated instead.
					DevExpress.XtraTreeList.Nodes.TreeListNode[] nodes =
						new DevExpress.XtraTreeList.Nodes.TreeListNode[Nodes.Count];
					Nodes.CopyTo(nodes, 0);

					foreach (var x in nodes)
					{
						if (x != node) DeleteNode(x);
					}

					if (aPolicies.Length != 0)
					{
						int imageIndex = CImageHelper.GetIndex("System-Policy");

						foreach (PolicyInfo sPolicyInfo in aPolicies)
						{
							AppendNode(new object[] { sPolicyInfo.Name, sPolicyInfo.Description }, -1,
								imageIndex, -1, imageIndex).Tag = sPolicyInfo;
						}

						DeleteNode(node);
					}

					return true;
				}
				finally
				{
					EndUnboundLoad();
					FitHeightToContent();
				}
			}
		}
	}
}
