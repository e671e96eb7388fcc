/*
 * A modal search form gathers a folder, an object type, name and description conditions, attribute
 * conditions from an embedded ObjectSearchParameterControl, and a hit limit. It then calls the
 * data service's SearchObjects and exposes the results through SearchResult. The Load handler
 * looks up the folder name if it was not supplied, creates the parameter control, fills the
 * operator combos and loads the default object type. Clicking search builds a QueryInfo, stores
 * the returned objects and closes the dialog with DialogResult.OK. Service errors are shown in a
 * message box, and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Search;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

public class SearchObjectDialog : Form
{
	/// <summary>
	/// Each item pairs an AttrQueryType with its display text. The Equal and Pattern instances are
	/// shared by both the name and the description combos.
	/// </summary>
	private QueryTypeItem m_pQueryTypeEqual;
	private QueryTypeItem m_pQueryTypeLike;
	private QueryTypeItem m_pQueryTypeApprox;
	private QueryTypeItem m_pQueryTypeBetween;
	private QueryTypeItem m_pQueryTypeLessEqual;
	private QueryTypeItem m_pQueryTypeLess;
	private QueryTypeItem m_pQueryTypeGreaterEqual;
	private QueryTypeItem m_pQueryTypeGreater;
	private ObjTypeSelectDialog? m_pModelNavigatorDialog;
	private ObjectSearchParameterControl m_pSearchControl = null!;
	private string? m_folderId;
	private string? m_folderName;
	private ObjectInfo[] m_aSearchResult = null!;
	/// <summary>
	/// Set during Load from ObjectTypeId and replaced by the type picker; its Name becomes the
	/// query's ObjTypeName.
	/// </summary>
	private ObjectTypeInfo m_ObjTypeInfo;
	private IContainer? components;
	private GroupBox groupBoxAttrDeffs = null!;
	private Button buttonSearch = null!;
	private GroupBox groupBoxDetails = null!;
	private ComboBox comboBoxDescr = null!;
	private ComboBox comboBoxName = null!;
	private Label labelDescr = null!;
	private Label labelName = null!;
	private Label labelTypeName = null!;
	private TextBox textBoxDescr = null!;
	private TextBox textBoxName = null!;
	private TextBox textBoxTypeName = null!;
	private Panel panelButtons = null!;
	private Button m_pButtonObjType = null!;
	private Label m_pLabelFolder = null!;
	private TextBox m_pTextBoxFolder = null!;
	private Label m_pLabelMaxHits = null!;
	private TextBox m_pTextBoxMaxHits = null!;
	private Button m_pButtonSelectFolder = null!;

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string? FolderId
	{
		get
		{
			return m_folderId;
		}
		set
		{
			m_folderId = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string? FolderName
	{
		get
		{
			return m_folderName;
		}
		set
		{
			m_folderName = value;
		}
	}

	public ObjectInfo[] SearchResult
	{
		get
		{
			return m_aSearchResult;
		}
	}

	public SearchObjectDialog()
	{
		m_pQueryTypeEqual = new QueryTypeItem(AttrQueryType.Equal, "=");
		m_pQueryTypeLike = new QueryTypeItem(AttrQueryType.Pattern, CL10nHelper.L10n("QueryType.Pattern"));
		m_pQueryTypeApprox = new QueryTypeItem(AttrQueryType.Approximately, CL10nHelper.L10n("QueryType.Approximately"));
		m_pQueryTypeBetween = new QueryTypeItem(AttrQueryType.Between, CL10nHelper.L10n("QueryType.Between"));
		m_pQueryTypeLessEqual = new QueryTypeItem(AttrQueryType.LessEqual, "<=");
		m_pQueryTypeLess = new QueryTypeItem(AttrQueryType.Less, "<");
		m_pQueryTypeGreaterEqual = new QueryTypeItem(AttrQueryType.GreaterEqual, ">=");
		m_pQueryTypeGreater = new QueryTypeItem(AttrQueryType.Greater, ">");
		InitializeComponent();
		m_pLabelFolder.Text = CL10nHelper.L10n("General.Folder");
		labelTypeName.Text = CL10nHelper.L10n("General.ObjectTypeName");
		labelName.Text = CL10nHelper.L10n("General.Name");
		labelDescr.Text = CL10nHelper.L10n("General.Description");
		buttonSearch.Text = CL10nHelper.L10n("General.Find");
		m_pLabelMaxHits.Text = CL10nHelper.L10n("General.MaxHits") + ":";
		Text = CL10nHelper.L10n("Control.ObjectSearch");
	}

	/// <summary>
	/// Asks the service for the type named by DataService.Object on every read, so each access is a
	/// separate service call.
	/// </summary>
	private string ObjectTypeId
	{
		get
		{
			ObjectTypeInfo pObjTypeInfo;
			ControlsConfig.Settings.DataService.ObjTypeGetInfoByName(ControlsConfig.Settings.DataService.Object, out pObjTypeInfo);
			return pObjTypeInfo.Id;
		}
	}

	private void SearchObjectDialog_Load(object sender, EventArgs e)
	{
		try
		{
			this.ApplyStyle();
			Icon = Properties.Resources.App;
			ObjectTypeInfo[] pObjTypeInfo;
			ObjectTypeInfo[] pBaseObjTypeInfo;
			AttrDefInfo[] pAttrDefInfos1;
			// When the caller set only FolderId, the name is fetched from the service; a supplied
			// FolderName skips that call.
			if (m_folderName == null)
			{
				ControlsConfig.Settings.DataService.FolderGetInfo(m_folderId!, out FolderInfo folderInfo);
				m_folderName = folderInfo.Name;
			}
			m_pTextBoxFolder.Text = m_folderName;
			// The parameter control fills the attribute group box. buttonSearch_Click reads it
			// through CheckValues and GetAttrQueryInfo, and the type picker retargets it with
			// SetObjType.
			m_pSearchControl = new ObjectSearchParameterControl(ControlsConfig.Settings.DataService);
			m_pSearchControl.Dock = DockStyle.Fill;
			groupBoxAttrDeffs.Controls.Add(m_pSearchControl);
			comboBoxDescr.Items.Add(m_pQueryTypeEqual);
			comboBoxDescr.Items.Add(m_pQueryTypeLike);
			// Index 0 is Equal, so GetQueryType always has a selected item to cast.
			comboBoxDescr.SelectedIndex = 0;
			comboBoxName.Items.Add(m_pQueryTypeEqual);
			comboBoxName.Items.Add(m_pQueryTypeLike);
			comboBoxName.SelectedIndex = 0;
			ControlsConfig.Settings.DataService.ObjTypeGetDetails(ObjectTypeId, false, out pObjTypeInfo, out pBaseObjTypeInfo, out pAttrDefInfos1);
			// Loads the default type into m_ObjTypeInfo, which the search uses until the user
			// picks another type.
			ControlsConfig.Settings.DataService.ObjTypeGetInfo(ObjectTypeId, out m_ObjTypeInfo);
		}
		catch (ServiceErrorException ex)
		{
			// Shows the service's ErrorMessage entry rather than the exception text.
			MessageBox.Show("Search failed: " + ex.ServiceResult["ErrorMessage"].ToString());
		}
		catch (Exception ex2)
		{
			MessageBox.Show("Search failed: " + ex2.Message, "Unexpected error:");
		}
	}

	private void buttonSearch_Click(object sender, EventArgs e)
	{
		try
		{
			// When CheckValues fails, no search runs and the dialog stays open.
			if (!m_pSearchControl.CheckValues())
			{
				return;
			}
			QueryInfo pQuery = default;
			pQuery.ObjTypeName = m_ObjTypeInfo!.Name;
			pQuery.ObjName = default;
			pQuery.ObjName.QueryType = GetQueryType(comboBoxName);
			pQuery.ObjName.AttrValues = new string[1] { textBoxName.Text };
			// An empty box means no condition. For example, an empty name gives AttrValues null
			// and QueryType None, so the service does not filter on name.
			if (pQuery.ObjName.AttrValues != null && pQuery.ObjName.AttrValues[0] == "")
			{
				pQuery.ObjName.AttrValues = null;
				pQuery.ObjName.QueryType = AttrQueryType.None;
			}
			pQuery.ObjDescription = default;
			pQuery.ObjDescription.QueryType = GetQueryType(comboBoxDescr);
			pQuery.ObjDescription.AttrValues = new string[1] { textBoxDescr.Text };
			if (pQuery.ObjDescription.AttrValues != null && pQuery.ObjDescription.AttrValues[0] == "")
			{
				pQuery.ObjDescription.AttrValues = null;
				pQuery.ObjDescription.QueryType = AttrQueryType.None;
			}
			// Attribute conditions are added to the same query through the ref parameter.
			m_pSearchControl.GetAttrQueryInfo(ref pQuery);
			ObjectInfo[] pObjectNames;
			// An empty box gives 100 hits and "25" gives 25. Text beyond Int32 range makes
			// Convert.ToInt32 throw, which the general catch reports.
			int num = 100;
			if (m_pTextBoxMaxHits.Text.Length > 0)
			{
				num = Convert.ToInt32(m_pTextBoxMaxHits.Text);
			}
			ControlsConfig.Settings.DataService.SearchObjects(m_folderId!, pQuery, num, out pObjectNames);
			m_aSearchResult = pObjectNames;
			// Setting DialogResult closes the modal dialog; callers then read SearchResult.
			DialogResult = DialogResult.OK;
		}
		catch (ServiceErrorException ex)
		{
			MessageBox.Show("Search failed: " + ex.ServiceResult["ErrorMessage"].ToString());
		}
		catch (Exception ex2)
		{
			MessageBox.Show("Search failed: " + ex2.Message, "Unexpected error:");
		}
	}

	/// <summary>
	/// The cast holds because the combos contain only QueryTypeItem instances.
	/// </summary>
	private AttrQueryType GetQueryType(ComboBox pCombo)
	{
		return ((QueryTypeItem)pCombo.SelectedItem).QueryType;
	}

	/// <summary>
	/// On OK the new type replaces m_ObjTypeInfo and the attribute control reloads for its id. On
	/// cancel the previous type is kept.
	/// </summary>
	private void m_pButtonObjType_Click(object sender, EventArgs e)
	{
		ObjTypeSelectDialog objTypeSelectDialog = new ObjTypeSelectDialog();
		m_pModelNavigatorDialog = objTypeSelectDialog;
		if (objTypeSelectDialog.ShowDialog() == DialogResult.OK)
		{
			m_ObjTypeInfo = objTypeSelectDialog.ObjectTypeInfo;
			textBoxTypeName.Text = m_ObjTypeInfo.Name;
			m_pSearchControl.SetObjType(m_ObjTypeInfo.Id);
		}
	}

	/// <summary>
	/// Only digits and backspace get through; this handler does not see pasted text.
	/// </summary>
	private void m_pTextBoxMaxHits_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
		{
			e.Handled = true;
		}
	}

	/// <summary>
	/// Id and name are updated together; the search uses m_folderId and the box shows m_folderName.
	/// </summary>
	private void m_pButtonSelectFolder_Click(object sender, EventArgs e)
	{
		SelectFolderTreeDialog selectFolderTreeDialog = new SelectFolderTreeDialog();
		if (selectFolderTreeDialog.ShowDialog(this) == DialogResult.OK)
		{
			m_folderId = selectFolderTreeDialog.FolderInfo.Id;
			m_folderName = selectFolderTreeDialog.FolderInfo.Name;
			m_pTextBoxFolder.Text = m_folderName;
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

	/// <summary>
	/// Texts set here are overwritten by the localized ones in the constructor, which runs after
	/// this. AcceptButton makes Enter start the search.
	/// </summary>
	private void InitializeComponent()
	{
		groupBoxAttrDeffs = new GroupBox();
		buttonSearch = new Button();
		groupBoxDetails = new GroupBox();
		m_pButtonSelectFolder = new Button();
		m_pTextBoxFolder = new TextBox();
		m_pLabelFolder = new Label();
		m_pButtonObjType = new Button();
		comboBoxDescr = new ComboBox();
		comboBoxName = new ComboBox();
		labelDescr = new Label();
		labelName = new Label();
		labelTypeName = new Label();
		textBoxDescr = new TextBox();
		textBoxName = new TextBox();
		textBoxTypeName = new TextBox();
		panelButtons = new Panel();
		m_pTextBoxMaxHits = new TextBox();
		m_pLabelMaxHits = new Label();
		groupBoxDetails.SuspendLayout();
		panelButtons.SuspendLayout();
		SuspendLayout();
		groupBoxAttrDeffs.Dock = DockStyle.Fill;
		groupBoxAttrDeffs.Location = new Point(0, 126);
		groupBoxAttrDeffs.Name = "groupBoxAttrDeffs";
		groupBoxAttrDeffs.Size = new Size(540, 312);
		groupBoxAttrDeffs.TabIndex = 14;
		groupBoxAttrDeffs.TabStop = false;
		groupBoxAttrDeffs.Text = "Attribute Definitions";
		buttonSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		buttonSearch.FlatStyle = FlatStyle.System;
		buttonSearch.Location = new Point(420, 3);
		buttonSearch.Name = "buttonSearch";
		buttonSearch.Size = new Size(112, 24);
		buttonSearch.TabIndex = 18;
		buttonSearch.Text = "Search";
		buttonSearch.Click += buttonSearch_Click;
		groupBoxDetails.Controls.Add(m_pButtonSelectFolder);
		groupBoxDetails.Controls.Add(m_pTextBoxFolder);
		groupBoxDetails.Controls.Add(m_pLabelFolder);
		groupBoxDetails.Controls.Add(m_pButtonObjType);
		groupBoxDetails.Controls.Add(comboBoxDescr);
		groupBoxDetails.Controls.Add(comboBoxName);
		groupBoxDetails.Controls.Add(labelDescr);
		groupBoxDetails.Controls.Add(labelName);
		groupBoxDetails.Controls.Add(labelTypeName);
		groupBoxDetails.Controls.Add(textBoxDescr);
		groupBoxDetails.Controls.Add(textBoxName);
		groupBoxDetails.Controls.Add(textBoxTypeName);
		groupBoxDetails.Dock = DockStyle.Top;
		groupBoxDetails.Location = new Point(0, 0);
		groupBoxDetails.Name = "groupBoxDetails";
		groupBoxDetails.Size = new Size(540, 126);
		groupBoxDetails.TabIndex = 1;
		groupBoxDetails.TabStop = false;
		groupBoxDetails.Text = "Object";
		m_pButtonSelectFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		m_pButtonSelectFolder.Location = new Point(485, 9);
		m_pButtonSelectFolder.Name = "m_pButtonSelectFolder";
		m_pButtonSelectFolder.Size = new Size(47, 23);
		m_pButtonSelectFolder.TabIndex = 4;
		m_pButtonSelectFolder.Text = "...";
		m_pButtonSelectFolder.UseVisualStyleBackColor = true;
		m_pButtonSelectFolder.Click += m_pButtonSelectFolder_Click;
		m_pTextBoxFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		m_pTextBoxFolder.Location = new Point(126, 11);
		m_pTextBoxFolder.Name = "m_pTextBoxFolder";
		m_pTextBoxFolder.ReadOnly = true;
		m_pTextBoxFolder.Size = new Size(352, 20);
		m_pTextBoxFolder.TabIndex = 3;
		m_pLabelFolder.Location = new Point(12, 18);
		m_pLabelFolder.Name = "m_pLabelFolder";
		m_pLabelFolder.Size = new Size(99, 13);
		m_pLabelFolder.TabIndex = 2;
		m_pLabelFolder.Text = "Folder";
		m_pButtonObjType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		m_pButtonObjType.Location = new Point(484, 35);
		m_pButtonObjType.Name = "m_pButtonObjType";
		m_pButtonObjType.Size = new Size(48, 23);
		m_pButtonObjType.TabIndex = 7;
		m_pButtonObjType.Text = "...";
		m_pButtonObjType.UseVisualStyleBackColor = true;
		m_pButtonObjType.Click += m_pButtonObjType_Click;
		comboBoxDescr.Location = new Point(125, 89);
		comboBoxDescr.Name = "comboBoxDescr";
		comboBoxDescr.Size = new Size(75, 21);
		comboBoxDescr.TabIndex = 12;
		comboBoxName.Location = new Point(125, 63);
		comboBoxName.Name = "comboBoxName";
		comboBoxName.Size = new Size(75, 21);
		comboBoxName.TabIndex = 9;
		labelDescr.Location = new Point(12, 93);
		labelDescr.Name = "labelDescr";
		labelDescr.Size = new Size(99, 17);
		labelDescr.TabIndex = 11;
		labelDescr.Text = "Description";
		labelName.Location = new Point(12, 68);
		labelName.Name = "labelName";
		labelName.Size = new Size(99, 16);
		labelName.TabIndex = 8;
		labelName.Text = "Name";
		labelTypeName.Location = new Point(12, 41);
		labelTypeName.Name = "labelTypeName";
		labelTypeName.Size = new Size(99, 17);
		labelTypeName.TabIndex = 5;
		labelTypeName.Text = "Type Name";
		textBoxDescr.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		textBoxDescr.Location = new Point(206, 90);
		textBoxDescr.Name = "textBoxDescr";
		textBoxDescr.Size = new Size(326, 20);
		textBoxDescr.TabIndex = 13;
		textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		textBoxName.Location = new Point(206, 64);
		textBoxName.Name = "textBoxName";
		textBoxName.Size = new Size(326, 20);
		textBoxName.TabIndex = 10;
		textBoxTypeName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		textBoxTypeName.Location = new Point(126, 37);
		textBoxTypeName.Name = "textBoxTypeName";
		textBoxTypeName.ReadOnly = true;
		textBoxTypeName.Size = new Size(352, 20);
		textBoxTypeName.TabIndex = 6;
		textBoxTypeName.Text = "Core.Object";
		panelButtons.Controls.Add(m_pTextBoxMaxHits);
		panelButtons.Controls.Add(m_pLabelMaxHits);
		panelButtons.Controls.Add(buttonSearch);
		panelButtons.Dock = DockStyle.Bottom;
		panelButtons.Location = new Point(0, 438);
		panelButtons.Name = "panelButtons";
		panelButtons.Size = new Size(540, 32);
		panelButtons.TabIndex = 15;
		m_pTextBoxMaxHits.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		m_pTextBoxMaxHits.Location = new Point(304, 6);
		m_pTextBoxMaxHits.Name = "m_pTextBoxMaxHits";
		m_pTextBoxMaxHits.Size = new Size(100, 20);
		m_pTextBoxMaxHits.TabIndex = 17;
		m_pTextBoxMaxHits.KeyPress += m_pTextBoxMaxHits_KeyPress;
		m_pLabelMaxHits.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		m_pLabelMaxHits.AutoSize = true;
		m_pLabelMaxHits.Location = new Point(236, 9);
		m_pLabelMaxHits.Name = "m_pLabelMaxHits";
		m_pLabelMaxHits.Size = new Size(52, 13);
		m_pLabelMaxHits.TabIndex = 16;
		m_pLabelMaxHits.Text = "Max. hits:";
		AcceptButton = buttonSearch;
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(540, 470);
		Controls.Add(groupBoxAttrDeffs);
		Controls.Add(groupBoxDetails);
		Controls.Add(panelButtons);
		MinimizeBox = false;
		Name = "SearchObjectDialog";
		StartPosition = FormStartPosition.CenterParent;
		Text = "SearchObjectDialog";
		Load += SearchObjectDialog_Load;
		groupBoxDetails.ResumeLayout(false);
		groupBoxDetails.PerformLayout();
		panelButtons.ResumeLayout(false);
		panelButtons.PerformLayout();
		ResumeLayout(false);
	}
}
