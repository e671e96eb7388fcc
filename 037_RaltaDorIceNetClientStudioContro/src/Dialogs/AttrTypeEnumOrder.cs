/*
 * Builds a dialog for editing the enumeration values of one attribute type, identified by the id
 * passed to the constructor. The values are loaded from the data service into a tree control. The
 * user can append new values and move the selected node up or down. Apply sends the tree's removed
 * values, then its added values, then the full top-to-bottom order back to the data service.
 */
using OOGroup.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.EnumerationValue;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

public class AttrTypeEnumOrder : Form
{
	private IContainer components;

	private Button m_pButtonOrder;

	private Button m_pButtonCancel;

	private Panel m_panelDown;

	private Panel m_panelUp;

	private const string c_imageIdEnumerationValue = "System-Enum";

	private ImageButton m_btnUp;

	private ImageButton m_btnDown;

	private TreeControl m_pTree;

	/// <summary>
	/// The attribute type id used for every data service call and passed to the tree control.
	/// </summary>
	private string m_attrTypeId;

	private Panel panel1;

	private TextBox tbxValue;

	private Label lblValue;

	private Button buttonAdd;

	public AttrTypeEnumOrder(string attrTypeId)
	{
		m_attrTypeId = attrTypeId;
		InitializeComponent();
		InitializeButtons();
		// The tree is created after InitializeComponent so that panel1 exists. It takes the
		// panel's size and anchor so it resizes with the dialog.
		m_pTree = new TreeControl(attrTypeId, 250);
		// The focus handler is wired before DisplayEnums fills the tree.
		m_pTree.AfterFocusNode += TreeControl_AfterFocusNode;
		m_pTree.SkipDatabaseUpdate();
		panel1.Controls.Add(m_pTree);
		m_pTree.Size = panel1.Size;
		m_pTree.MinRowsCount = 7;
		m_pTree.Anchor = panel1.Anchor;
		DisplayEnums();
		Text = CL10nHelper.L10n("Control.CreateAndSetEnumValueIndices");
		m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
		m_pButtonOrder.Text = CL10nHelper.L10n("Button.Apply");
	}

	/// <summary>
	/// Places each arrow button docked right inside its own 32x32 designer panel.
	/// </summary>
	private void InitializeButtons()
	{
		m_btnUp = new ImageButton();
		m_btnUp.Dock = DockStyle.Right;
		m_btnUp.Click += m_btnUp_Click;
		m_btnUp.SetImage(new Bitmap(CImageHelper.GetImage("System-ArrowUp")));
		m_btnDown = new ImageButton();
		m_btnDown.Dock = DockStyle.Right;
		m_btnDown.Click += m_btnDown_Click;
		m_btnDown.SetImage(new Bitmap(CImageHelper.GetImage("System-ArrowDown")));
		m_panelUp.Controls.Add(m_btnUp);
		m_panelDown.Controls.Add(m_btnDown);
	}

	private void TreeControl_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
	{
		DevExpress.XtraTreeList.Nodes.TreeListNode pSelectedNode = m_pTree.Selection[0];
		UpdateButtons(pSelectedNode);
	}

	private void m_btnUp_Click(object sender, EventArgs e)
	{
		DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode = m_pTree.Selection[0];
		// Moves the node one position up, for example from index 2 to 1, then rechecks which
		// arrows apply at its new position.
		m_pTree.SetNodeIndex(treeListNode, GetNodeIndex(treeListNode) - 1);
		UpdateButtons(treeListNode);
	}

	private void m_btnDown_Click(object sender, EventArgs e)
	{
		DevExpress.XtraTreeList.Nodes.TreeListNode treeListNode = m_pTree.Selection[0];
		m_pTree.SetNodeIndex(treeListNode, GetNodeIndex(treeListNode) + 1);
		UpdateButtons(treeListNode);
	}

	/// <summary>
	/// Enables both arrows, then disables those that would move past an end. With three nodes,
	/// index 2 disables Down and index 0 disables Up. An empty tree disables both.
	/// </summary>
	private void UpdateButtons(DevExpress.XtraTreeList.Nodes.TreeListNode pSelectedNode)
	{
		m_btnUp.Enabled = true;
		m_btnDown.Enabled = true;
		if (m_pTree.Nodes.Count == 0 || GetNodeIndex(pSelectedNode) == m_pTree.Nodes.Count - 1)
		{
			m_btnDown.Enabled = false;
		}
		if (m_pTree.Nodes.Count == 0 || GetNodeIndex(pSelectedNode) == 0)
		{
			m_btnUp.Enabled = false;
		}
	}

	private int GetNodeIndex(DevExpress.XtraTreeList.Nodes.TreeListNode pNode)
	{
		return m_pTree.Nodes.IndexOf(pNode);
	}

	/// <summary>
	/// Returns false if the service call fails, the tree cannot show the values, or any exception
	/// occurs. Layout is resumed in every case.
	/// </summary>
	private bool DisplayEnums()
	{
		try
		{
			SuspendLayout();
			string[] value;
			bool flag = ControlsConfig.Settings.DataService.AttrTypeGetEnumValues(m_attrTypeId, out value);
			// On a failed service call the tree is left as it was and not cleared.
			if (!flag)
			{
				return false;
			}
			m_pTree.ClearNodes();
			try
			{
				if (!m_pTree.DisplayEnumerationValues(value))
				{
					return false;
				}
			}
			finally
			{
				// Button state is refreshed even when DisplayEnumerationValues fails.
				UpdateButtons(m_pTree.Selection[0]);
			}
			return true;
		}
		catch
		{
			return false;
		}
		finally
		{
			ResumeLayout();
		}
	}

	private void AttrTypeEnumOrder_Load(object sender, EventArgs e)
	{
		try
		{
			StyleExtender.ApplyStyle(this);
			base.Icon = Properties.Resources.App;
		}
		catch (ServiceErrorException ex)
		{
			MessageBox.Show(ex.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		catch (Exception ex2)
		{
			MessageBox.Show(ex2.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	/// <summary>
	/// DialogResult is set to OK only after every service call succeeds. Otherwise the error is
	/// shown and the dialog stays open.
	/// </summary>
	private void m_pButtonOrder_Click(object sender, EventArgs e)
	{
		try
		{
			Cursor = Cursors.WaitCursor;
			m_pTree.RemovedValues().ForEach(delegate(string enumValue)
			{
				ControlsConfig.Settings.DataService.AttrTypeRemoveEnumValue(m_attrTypeId, enumValue);
			});
			m_pTree.AddedValues().ForEach(delegate(string enumValue)
			{
				ControlsConfig.Settings.DataService.AttrTypeAddEnumValue(m_attrTypeId, enumValue);
			});
			// The order is read from each node's Tag, top to bottom. Nodes A, C, B give ["A", "C",
			// "B"].
			string[] array = new string[m_pTree.Nodes.Count];
			for (int i = 0; i < m_pTree.Nodes.Count; i++)
			{
				array[i] = (string)m_pTree.Nodes[i].Tag;
			}
			ControlsConfig.Settings.DataService.AttrTypeSetEnumValueIndices(m_attrTypeId, array);
			base.DialogResult = DialogResult.OK;
		}
		catch (ServiceErrorException ex)
		{
			MessageBox.Show(ex.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		catch (Exception ex2)
		{
			MessageBox.Show(ex2.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
	}

	private void buttonAdd_Click(object sender, EventArgs e)
	{
		try
		{
			m_pTree.BeginUnboundLoad();
			int index = CImageHelper.GetIndex(c_imageIdEnumerationValue);
			string text = tbxValue.Text;
			// The duplicate check compares the text in column 0 of each node with an exact,
			// case-sensitive match.
			for (int i = 0; i < m_pTree.Nodes.Count; i++)
			{
				if (m_pTree.Nodes[i].GetValue(0).ToString().Equals(text))
				{
					MessageBox.Show("Enumeration value '" + text + "' already exists!", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			// The Tag is set to the same text so that Apply includes the new node in the index
			// list.
			m_pTree.AppendNode(new object[1] { text }, -1, index, -1, index).Tag = text;
			m_pTree.AddedValues().Add(text);
		}
		catch
		{
		}
		finally
		{
			// EndUnboundLoad runs on every path, including the early return for a duplicate.
			m_pTree.EndUnboundLoad();
		}
	}

	/// <summary>
	/// Disposes the designer components container before the base form.
	/// </summary>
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
		this.m_pButtonOrder = new System.Windows.Forms.Button();
		this.m_pButtonCancel = new System.Windows.Forms.Button();
		this.m_panelDown = new System.Windows.Forms.Panel();
		this.m_panelUp = new System.Windows.Forms.Panel();
		this.panel1 = new System.Windows.Forms.Panel();
		this.tbxValue = new System.Windows.Forms.TextBox();
		this.lblValue = new System.Windows.Forms.Label();
		this.buttonAdd = new System.Windows.Forms.Button();
		this.SuspendLayout();
		m_pButtonOrder.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		m_pButtonOrder.Location = new System.Drawing.Point(113, 260);
		m_pButtonOrder.Name = "m_pButtonOrder";
		m_pButtonOrder.Size = new System.Drawing.Size(75, 23);
		m_pButtonOrder.TabIndex = 7;
		m_pButtonOrder.Text = "Apply";
		m_pButtonOrder.UseVisualStyleBackColor = true;
		m_pButtonOrder.Click += new System.EventHandler(m_pButtonOrder_Click);
		m_pButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		m_pButtonCancel.Location = new System.Drawing.Point(194, 260);
		m_pButtonCancel.Name = "m_pButtonCancel";
		m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
		m_pButtonCancel.TabIndex = 8;
		m_pButtonCancel.Text = "Cancel";
		m_pButtonCancel.UseVisualStyleBackColor = true;
		m_panelDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		m_panelDown.Location = new System.Drawing.Point(275, 100);
		m_panelDown.Name = "m_panelDown";
		m_panelDown.Size = new System.Drawing.Size(32, 32);
		m_panelDown.TabIndex = 6;
		m_panelUp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		m_panelUp.Location = new System.Drawing.Point(275, 62);
		m_panelUp.Name = "m_panelUp";
		m_panelUp.Size = new System.Drawing.Size(32, 32);
		m_panelUp.TabIndex = 5;
		panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		panel1.Location = new System.Drawing.Point(12, 62);
		panel1.Name = "panel1";
		panel1.Size = new System.Drawing.Size(257, 192);
		panel1.TabIndex = 4;
		tbxValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		tbxValue.Location = new System.Drawing.Point(12, 25);
		tbxValue.Name = "tbxValue";
		tbxValue.Size = new System.Drawing.Size(207, 20);
		tbxValue.TabIndex = 2;
		lblValue.Location = new System.Drawing.Point(9, 7);
		lblValue.Name = "lblValue";
		lblValue.Size = new System.Drawing.Size(240, 15);
		lblValue.TabIndex = 1;
		lblValue.Text = "Create Enumeration value";
		buttonAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		buttonAdd.Location = new System.Drawing.Point(225, 23);
		buttonAdd.Name = "buttonAdd";
		buttonAdd.Size = new System.Drawing.Size(44, 23);
		buttonAdd.TabIndex = 3;
		buttonAdd.Text = "Add";
		buttonAdd.UseVisualStyleBackColor = true;
		buttonAdd.Click += new System.EventHandler(buttonAdd_Click);
		base.AcceptButton = m_pButtonOrder;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.CancelButton = m_pButtonCancel;
		this.ClientSize = new System.Drawing.Size(319, 295);
		this.Controls.Add(buttonAdd);
		this.Controls.Add(m_panelDown);
		this.Controls.Add(tbxValue);
		this.Controls.Add(lblValue);
		this.Controls.Add(panel1);
		this.Controls.Add(m_panelUp);
		this.Controls.Add(m_pButtonCancel);
		this.Controls.Add(m_pButtonOrder);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(335, 334);
		this.Name = "AttrTypeEnumOrder";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "AttrTypeEnumOrder";
		base.Load += new System.EventHandler(AttrTypeEnumOrder_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
