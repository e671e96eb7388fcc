/*
 * A dialog for picking one attribute type from a tree of packages, with a text filter above the
 * tree. On Load it fetches the package list from the data service and adds one collapsed node per
 * package. A package's attribute types are fetched only when its node is first expanded or when
 * the filter needs them. Each node's Tag holds a NodeData with either the package Id or the full
 * AttrTypeInfo. After OK closes the dialog with DialogResult.OK, the Selected properties read the
 * AttrTypeInfo of the focused node.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
namespace RaltaDor.IceNet.Client.Studio.Controls.AttrTypeSelect;
public class AttrTypeSelectControl : Form
{
	private Label labelFilter;

	private TextBox textBoxFilter;

	private IDataService m_pService;

	private TreeList m_pTree;

	private TreeListColumn m_pColumnName;

	private TreeListColumn m_pColumnDispName;

	private TreeListColumn m_pColumnDescription;

	private TreeListColumn m_pColumnType;

	private TreeListColumn m_pColumnUnit;

	private Button buttonOK;

	private Button buttonCancel;

	private Panel panelTreeContainer;

	private Container components = null;

	public AttrTypeSelectControl(IDataService pService)
	{
		m_pService = pService;
		InitializeComponent();
		InitializeTreeControl();
		labelFilter.Text = CL10nHelper.L10n("General.Filter");
	}

	/// <summary>
	/// Must run after InitializeComponent, because it adds the tree to panelTreeContainer, which
	/// InitializeComponent creates.
	/// </summary>
	private void InitializeTreeControl()
	{
		m_pTree = TreeCreator.CreateTree();
		m_pColumnName = new TreeListColumn();
		m_pColumnDispName = new TreeListColumn();
		m_pColumnDescription = new TreeListColumn();
		m_pColumnType = new TreeListColumn();
		m_pColumnUnit = new TreeListColumn();
		m_pTree.SelectImageList = CImageHelper.ImageList;
		m_pTree.AllowDrop = true;
		m_pTree.Dock = DockStyle.Fill;
		TreeListOptionsView optionsView = m_pTree.OptionsView;
		optionsView.FocusRectStyle = DrawFocusRectStyle.RowFullFocus;
		optionsView.ShowIndicator = false;
		optionsView.ShowHorzLines = false;
		optionsView.ShowVertLines = false;
		m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
		m_pColumnName.VisibleIndex = 0;
		m_pColumnDispName.Caption = CL10nHelper.L10n("General.DisplayName");
		m_pColumnDispName.VisibleIndex = 1;
		m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
		m_pColumnDescription.VisibleIndex = 2;
		m_pColumnType.Caption = CL10nHelper.L10n("General.ValueType");
		m_pColumnType.VisibleIndex = 3;
		m_pColumnUnit.Caption = CL10nHelper.L10n("General.Unit");
		m_pColumnUnit.VisibleIndex = 4;
		// Cancelling ShowingEditor keeps every cell read-only, and BeforeExpand loads package
		// contents on demand.
		m_pTree.ShowingEditor += new CancelEventHandler(Tree_ShowingEditor);
		m_pTree.BeforeExpand += new BeforeExpandEventHandler(Tree_BeforeExpand);
		m_pTree.Columns.AddRange(new TreeListColumn[5] { m_pColumnName, m_pColumnDispName, m_pColumnDescription, m_pColumnType, m_pColumnUnit });
		panelTreeContainer.Controls.Add(m_pTree);
	}

	private void M_pTree_DoubleClick(object sender, EventArgs e)
	{
		buttonOK_Click(sender, e);
	}

	private void GetPackages()
	{
		try
		{
			// A service error is reported with the server's ErrorMessage entry, and any other
			// exception is reported with its message.
			m_pService.PackageGetList(out var pInfos);
			m_pTree.BeginUnboundLoad();
			foreach (PackageInfo pInfo in pInfos)
			{
				CreatePackageNode(pInfo);
			}
			m_pTree.EndUnboundLoad();
			// Columns is indexed here by collection position. The name column was added first with
			// VisibleIndex 0, so this sizes the name column to fit its content.
			m_pTree.Columns[m_pColumnName.VisibleIndex].BestFit();
		}
		catch (ServiceErrorException ex)
		{
			MessageBox.Show("Can't fill relationship types list: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
		}
		catch (Exception ex2)
		{
			MessageBox.Show("Can't fill relationship types list: " + ex2.Message, "Unexpected error:");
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
		buttonOK = new System.Windows.Forms.Button();
		buttonCancel = new System.Windows.Forms.Button();
		panelTreeContainer = new System.Windows.Forms.Panel();
		labelFilter = new System.Windows.Forms.Label();
		textBoxFilter = new System.Windows.Forms.TextBox();
		base.SuspendLayout();
		buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
		buttonOK.Location = new System.Drawing.Point(374, 315);
		buttonOK.Name = "buttonOK";
		buttonOK.Size = new System.Drawing.Size(96, 28);
		buttonOK.TabIndex = 0;
		buttonOK.Text = "OK";
		buttonOK.Click += new System.EventHandler(buttonOK_Click);
		buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		buttonCancel.Location = new System.Drawing.Point(476, 315);
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Size = new System.Drawing.Size(96, 28);
		buttonCancel.TabIndex = 1;
		buttonCancel.Text = "Cancel";
		panelTreeContainer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		panelTreeContainer.Location = new System.Drawing.Point(12, 40);
		panelTreeContainer.Name = "panelTreeContainer";
		panelTreeContainer.Size = new System.Drawing.Size(560, 269);
		panelTreeContainer.TabIndex = 2;
		labelFilter.AutoSize = true;
		labelFilter.Location = new System.Drawing.Point(12, 15);
		labelFilter.Name = "labelFilter";
		labelFilter.Size = new System.Drawing.Size(43, 17);
		labelFilter.TabIndex = 7;
		labelFilter.Text = "Filter:";
		textBoxFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		textBoxFilter.Location = new System.Drawing.Point(61, 12);
		textBoxFilter.Name = "textBoxFilter";
		textBoxFilter.Size = new System.Drawing.Size(511, 22);
		textBoxFilter.TabIndex = 6;
		textBoxFilter.TextChanged += new System.EventHandler(textBoxFilter_TextChanged);
		AutoScaleBaseSize = new System.Drawing.Size(6, 15);
		CancelButton = buttonCancel;
		base.ClientSize = new System.Drawing.Size(584, 355);
		base.Controls.Add(panelTreeContainer);
		base.Controls.Add(buttonCancel);
		base.Controls.Add(buttonOK);
		base.Controls.Add(labelFilter);
		base.Controls.Add(textBoxFilter);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
		base.Name = "AttrTypeSelectControl";
		Text = "AttrType Select:";
		base.Load += new System.EventHandler(AttrTypeSelectControl_Load);
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	private void Tree_ShowingEditor(object sender, CancelEventArgs e)
	{
		e.Cancel = true;
	}

	private void Tree_BeforeExpand(object sender, BeforeExpandEventArgs e)
	{
		TreeListNode node = e.Node;
		// Only a package with no loaded children is filled, so expanding a package again does not
		// add its attribute types twice.
		if (((NodeData)node.Tag).NodeType == NodeType.Package && !node.Expanded && node.Nodes.Count == 0)
		{
			ExpandPackage(node);
		}
	}

	private void ExpandPackage(TreeListNode pBaseNode)
	{
		try
		{
			// Data on a package node is the package Id string set in CreatePackageNode.
			string package = (string)((NodeData)pBaseNode.Tag).Data;
			m_pService.PackageGetAttrTypes(package, out var pAttrTypeInfos);
			m_pTree.BeginUnboundLoad();
			AttrTypeInfo[] array = pAttrTypeInfos;
			for (int i = 0; i < array.Length; i++)
			{
				CreateAttributeTypeNode(array[i], pBaseNode);
			}
			m_pTree.EndUnboundLoad();
		}
		catch (ServiceErrorException ex)
		{
			MessageBox.Show("Can't fill attribute types list: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
		}
		catch (Exception ex2)
		{
			MessageBox.Show("Can't fill attribute types list: " + ex2.Message, "Unexpected error:");
		}
	}

	private void CreatePackageNode(PackageInfo pInfo)
	{
		// The method brackets its own unbound load, so it also works when called outside
		// GetPackages.
		m_pTree.BeginUnboundLoad();
		TreeListNode treeListNode = m_pTree.AppendNode(new object[2] { pInfo.Name, pInfo.DisplayName }, null);
		treeListNode.ImageIndex = CImageHelper.GetIndex("System-Package");
		treeListNode.SelectImageIndex = CImageHelper.GetIndex("System-Package");
		NodeData nodeData = new NodeData(pInfo.Id, NodeType.Package);
		treeListNode.Tag = nodeData;
		// The node is marked expandable before it has any children. Tree_BeforeExpand and
		// MatchesFilterString both treat a node with zero child nodes as not yet loaded.
		treeListNode.HasChildren = true;
		m_pTree.EndUnboundLoad();
	}

	private TreeListNode CreateAttributeTypeNode(AttrTypeInfo sInfo, TreeListNode pPackageNode)
	{
		try
		{
			TreeListNode pParentNode = pPackageNode;
			// Returns null without adding a node when the parent is missing or is not a package.
			// An exception is shown in a message box and also yields null.
			if (pPackageNode != null && ((NodeData)pPackageNode.Tag).NodeType == NodeType.Package)
			{
				m_pTree.BeginUnboundLoad();
				object[] values = new object[5] { sInfo.Name, sInfo.DisplayName, sInfo.Description, sInfo.ValueType, sInfo.Uom };
				TreeListNode treeListNode = m_pTree.AppendNode(values, pParentNode);
				treeListNode.ImageIndex = CImageHelper.GetIndex("System-AttributeType");
				treeListNode.SelectImageIndex = CImageHelper.GetIndex("System-AttributeType");
				treeListNode.HasChildren = false;
				// The whole AttrTypeInfo is kept in the Tag, so the Selected properties can return
				// it without another service call.
				NodeData nodeData = new NodeData(sInfo, NodeType.AttributeType);
				treeListNode.Tag = nodeData;
				m_pTree.EndUnboundLoad();
				m_pTree.Columns[m_pColumnName.VisibleIndex].BestFit();
				return treeListNode;
			}
			return null;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			return null;
		}
	}

	private void AttrTypeSelectControl_Load(object sender, EventArgs e)
	{
		// Packages are loaded on Load rather than in the constructor, so the tree is filled when
		// the dialog is first shown.
		StyleExtender.ApplyStyle(this);
		Icon = Properties.Resources.App;
		GetPackages();
	}

	private AttrTypeInfo GetAttrTypeInfo(TreeListNode pNode)
	{
		NodeData nodeData = (NodeData)pNode.Tag;
		// For any node that is not an attribute type, such as a package, the default value of
		// AttrTypeInfo is returned.
		AttrTypeInfo result = default(AttrTypeInfo);
		if (nodeData.NodeType == NodeType.AttributeType)
		{
			result = (AttrTypeInfo)nodeData.Data;
			return result;
		}
		return result;
	}

	public string SelectedAttrTypeId
	{
		get
		{
			_ = m_pTree.FocusedNode;
			return GetAttrTypeInfo(m_pTree.FocusedNode).Id;
		}
	}

	public string SelectedAttrTypeName => GetAttrTypeInfo(m_pTree.FocusedNode).Name;

	public string SelectedAttrTypeDescription => GetAttrTypeInfo(m_pTree.FocusedNode).Description;

	public string SelectedAttrTypeDispName => GetAttrTypeInfo(m_pTree.FocusedNode).DisplayName;

	public AttrTypeInfo SelectedAttrType => GetAttrTypeInfo(m_pTree.FocusedNode);

	private void buttonOK_Click(object sender, EventArgs e)
	{
		// With no focused node, nothing happens. A focused package node keeps the dialog open and
		// shows a warning, and only an attribute type node closes it with OK.
		if (m_pTree.FocusedNode != null)
		{
			if (((NodeData)m_pTree.FocusedNode.Tag).NodeType == NodeType.AttributeType)
			{
				base.DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show("Please select Attribute Type.", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	private void textBoxFilter_TextChanged(object sender, EventArgs e)
	{
		TextBox textBox = (TextBox)sender;
		foreach (TreeListNode node in m_pTree.Nodes)
		{
			MatchesFilterString(node, m_pTree.Columns, textBox.Text);
		}
	}

	private bool MatchesFilterString(TreeListNode node, TreeListColumnCollection columns, string filterString)
	{
		// A package whose attribute types aren't loaded yet is filled through the service first.
		// As a result, typing in the filter loads every package's types, even when the filter is
		// cleared to empty.
		if (node.HasChildren && node.Nodes.Count == 0)
		{
			ExpandPackage(node);
		}
		bool flag = false;
		// Every child is visited without an early exit, so each child's Visible flag is updated. A
		// single matching child makes the parent visible and expands it. Example: with filter
		// "len", a package "Core" whose own text doesn't match is still shown, because its child
		// "Length" matches.
		foreach (TreeListNode node2 in node.Nodes)
		{
			if (MatchesFilterString(node2, columns, filterString))
			{
				node.ExpandAll();
				flag = true;
			}
		}
		// An empty or null filter shows the node, and through the recursion every node.
		if (flag || string.IsNullOrEmpty(filterString))
		{
			return node.Visible = true;
		}
		bool result = false;
		// Otherwise a node is shown if any column's text contains the filter, compared
		// case-insensitively via ToLower. Null cell values never match.
		foreach (TreeListColumn item in columns)
		{
			object value = node.GetValue(item);
			string text = ((value == null) ? null : value.ToString());
			if (text != null && text.ToLower().Contains(filterString.ToLower()))
			{
				result = true;
				break;
			}
		}
		return node.Visible = result;
	}
}
