/*
 * A dialog that looks up stored file content records, either one record by UUID or a list by hash
 * capped at a hit count, and lists them in a result control that is built on Load. Load also asks
 * the data service for the details and info of the object type whose name is DataService.Object.
 * The search button, which Enter also triggers as AcceptButton, stores the found records in
 * m_aFilesContentInfo, exposes them through SearchResult and pushes them into the result control.
 * The link opens the first selected record in a details view docked in the main frame. Service
 * errors are reported in message boxes.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Controls.Search;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
  public class SearchFileContentDialog : System.Windows.Forms.Form
  {
    private FileSearchResultControl m_pFileSearchResultControl;
    private FileContentInfo[] m_aFilesContentInfo;
    private ObjectTypeInfo m_ObjTypeInfo;

    /// <summary>
    /// Every read makes a fresh service call by type name and returns its Id, so Load makes two
    /// lookups.
    /// </summary>
    private string ObjectTypeId
    {
       get
       {
         ObjectTypeInfo objectTypeInfo;
         ControlsConfig.Settings.DataService.ObjTypeGetInfoByName(ControlsConfig.Settings.DataService.Object, out objectTypeInfo);
         return objectTypeInfo.Id;
       }
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBoxFoundFiles;
    private System.Windows.Forms.Button buttonSearch;
    private System.Windows.Forms.GroupBox groupBoxFile;
    private System.Windows.Forms.TextBox textBoxQueryString;
    private System.Windows.Forms.Panel panelButtons;
    private Label m_pLabelMaxHits;
    private TextBox m_pTextBoxMaxHits;
    private RadioButton radioButtonUuid;
    private RadioButton radioButtonHash;
    private LinkLabel m_pLinkShowFileContent;
    private Button btnClose;
    /// <summary>
    /// Null until a search succeeds; after a UUID search it holds exactly one element, after a hash
    /// search whatever array the service returned.
    /// </summary>
    public FileContentInfo[] SearchResult
    {
			get
			{
				return m_aFilesContentInfo;
			}
    }

    public SearchFileContentDialog()
    {
			InitializeComponent();

			buttonSearch.Text = Resources.Texts.CL10nHelper.L10n("General.Find");
			m_pLabelMaxHits.Text = Resources.Texts.CL10nHelper.L10n("General.MaxHits") + ":";
		}

    private void SearchObjectDialog_Load(object sender, System.EventArgs e)
    {
      try
      {
        StyleExtender.ApplyStyle(this);
        this.Icon = Properties.Resources.App;
        // The result control exists only after Load has run; the search and link handlers
        // dereference it.
        m_pFileSearchResultControl = new FileSearchResultControl(ControlsConfig.Settings.DataService);
        m_pFileSearchResultControl.Dock = DockStyle.Fill;
        this.groupBoxFoundFiles.Controls.Add(m_pFileSearchResultControl);

        ObjectTypeInfo[] ppoObjTypeInfos, ppoObjTypeInfosInherit;
        AttrDefInfo[] ppoAttrDefInfos;
        ControlsConfig.Settings.DataService.ObjTypeGetDetails(ObjectTypeId, false, out ppoObjTypeInfos,
          out ppoObjTypeInfosInherit, out ppoAttrDefInfos);

        ControlsConfig.Settings.DataService.ObjTypeGetInfo(ObjectTypeId, out m_ObjTypeInfo);
      }
      catch (ServiceErrorException ex)
      {
        MessageBox.Show("Search failed: " + ex.ServiceResult["ErrorMessage"].ToString());
      }
      catch (System.Exception ex)
      {
        MessageBox.Show("Search failed: " + ex.Message, "Unexpected error:");
      }
    }

    private void buttonSearch_Click(object sender, System.EventArgs e)
    {
      try
      {
        // An empty box falls back to 100, while text that does not parse, such as "99999999999"
        // (which overflows Int32), makes Convert.ToInt32 throw into the generic catch below.
        int iMaxHits = 100;

        if (m_pTextBoxMaxHits.Text.Length > 0)
        {
          iMaxHits = Convert.ToInt32(m_pTextBoxMaxHits.Text);
        }

        // The radio buttons share groupBoxFile, so at most one branch runs; the UUID branch skips
        // an empty query, whereas the hash branch sends it as is.
        if (radioButtonUuid.Checked == true && textBoxQueryString.Text != "")
        {
          FileContentInfo oFileContentInfo;
          ControlsConfig.Settings.DataService.FileContentGetInfoByUuid(textBoxQueryString.Text, out oFileContentInfo);
          m_aFilesContentInfo = new FileContentInfo[1];
          m_aFilesContentInfo[0] = oFileContentInfo;

          m_pFileSearchResultControl.InsertResults(m_aFilesContentInfo);
        }

        if (radioButtonHash.Checked == true)
        {
          FileContentInfo[] oFileContentInfos;
          ControlsConfig.Settings.DataService.FileContentGetListByHash(textBoxQueryString.Text, iMaxHits, out oFileContentInfos);
          m_aFilesContentInfo = oFileContentInfos;

          m_pFileSearchResultControl.InsertResults(m_aFilesContentInfo);
        }
      }
      catch (ServiceErrorException ex)
      {
        // On a form shown modally, setting DialogResult closes it, so a failed search ends the
        // dialog with Cancel.
        this.DialogResult = DialogResult.Cancel;
        MessageBox.Show("Search failed: " + ex.ServiceResult["ErrorMessage"].ToString());
      }
      catch (System.Exception ex)
      {
        this.DialogResult = DialogResult.Cancel;
        MessageBox.Show("Search failed: " + ex.Message, "Unexpected error:");
      }
    }

    private AttrQueryType GetQueryType(ComboBox pCombo)
    {
      // Throws if the combo has no selection or holds an item that is not a QueryTypeItem.
      return ((QueryTypeItem)(pCombo.SelectedItem)).QueryType;
    }

    private void m_pTextBoxMaxHits_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Only digits and Backspace reach the box; any other typed character is swallowed.
      if (!Char.IsDigit(e.KeyChar) && (e.KeyChar != (char)Keys.Back))
      {
        e.Handled = true;
      }
    }


    private void m_pLinkShowFileContent_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Only the first selected node is used; its Tag is cast to FileContentInfo, and the
        // record's Uuid is passed both as identifier and as the last argument.
        TreeListMultiSelection selection = m_pFileSearchResultControl.m_pTreeList.Selection;
        if (selection.Count > 0)
        {
          TreeListNode node = selection[0];
          if (node != null && node.Tag != null)
          {
            string uuid = ((FileContentInfo)node.Tag).Uuid;
            IItemDetailsControl control = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame,
                        typeof(ItemDetailsControl).Name, uuid, ItemType.FileContent, uuid);
            ControlsConfig.Settings.MainFrame.DisplayControl(control, DisplayStyle.DockRight);
          }
        }
      }
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      // The designer gives this button DialogResult Cancel, but this handler sets OK, also when
      // Escape clicks it as CancelButton.
      this.DialogResult = DialogResult.OK;
    }


		/// <summary>
		/// The result control is a child of groupBoxFoundFiles, so base.Dispose releases it with
		/// the other controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
    {
      this.groupBoxFoundFiles = new System.Windows.Forms.GroupBox();
      this.buttonSearch = new System.Windows.Forms.Button();
      this.groupBoxFile = new System.Windows.Forms.GroupBox();
      this.radioButtonUuid = new System.Windows.Forms.RadioButton();
      this.m_pTextBoxMaxHits = new System.Windows.Forms.TextBox();
      this.radioButtonHash = new System.Windows.Forms.RadioButton();
      this.m_pLabelMaxHits = new System.Windows.Forms.Label();
      this.textBoxQueryString = new System.Windows.Forms.TextBox();
      this.panelButtons = new System.Windows.Forms.Panel();
      this.btnClose = new System.Windows.Forms.Button();
      this.m_pLinkShowFileContent = new System.Windows.Forms.LinkLabel();
      this.groupBoxFile.SuspendLayout();
      this.panelButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxFoundFiles
      // 
      this.groupBoxFoundFiles.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxFoundFiles.Location = new System.Drawing.Point(0, 73);
      this.groupBoxFoundFiles.Name = "groupBoxFoundFiles";
      this.groupBoxFoundFiles.Size = new System.Drawing.Size(540, 365);
      this.groupBoxFoundFiles.TabIndex = 8;
      this.groupBoxFoundFiles.TabStop = false;
      this.groupBoxFoundFiles.Text = "Found Files";
      // 
      // buttonSearch
      // 
      this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | AnchorStyles.Right)));
      this.buttonSearch.FlatStyle = FlatStyle.System;
      this.buttonSearch.Location = new System.Drawing.Point(416, 40);
      this.buttonSearch.Name = "buttonSearch";
      this.buttonSearch.Size = new System.Drawing.Size(112, 24);
      this.buttonSearch.TabIndex = 7;
      this.buttonSearch.Text = "Search";
      this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
      // 
      // groupBoxFile
      // 
      this.groupBoxFile.Controls.Add(this.radioButtonUuid);
      this.groupBoxFile.Controls.Add(this.m_pTextBoxMaxHits);
      this.groupBoxFile.Controls.Add(this.radioButtonHash);
      this.groupBoxFile.Controls.Add(this.m_pLabelMaxHits);
      this.groupBoxFile.Controls.Add(this.textBoxQueryString);
      this.groupBoxFile.Controls.Add(this.buttonSearch);
      this.groupBoxFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBoxFile.Location = new System.Drawing.Point(0, 0);
      this.groupBoxFile.Name = "groupBoxFile";
      this.groupBoxFile.Size = new System.Drawing.Size(540, 73);
      this.groupBoxFile.TabIndex = 1;
      this.groupBoxFile.TabStop = false;
      this.groupBoxFile.Text = "File";
      // 
      // radioButtonUuid
      // 
      this.radioButtonUuid.AutoSize = true;
      this.radioButtonUuid.Checked = true;
      this.radioButtonUuid.FlatStyle = FlatStyle.System;
      this.radioButtonUuid.Location = new System.Drawing.Point(115, 14);
      this.radioButtonUuid.Name = "radioButtonUuid";
      this.radioButtonUuid.Size = new System.Drawing.Size(53, 18);
      this.radioButtonUuid.TabIndex = 3;
      this.radioButtonUuid.TabStop = true;
      this.radioButtonUuid.Text = "Uuid";
      this.radioButtonUuid.UseVisualStyleBackColor = true;
      // 
      // m_pTextBoxMaxHits
      // 
      this.m_pTextBoxMaxHits.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_pTextBoxMaxHits.Location = new System.Drawing.Point(300, 43);
      this.m_pTextBoxMaxHits.Name = "m_pTextBoxMaxHits";
      this.m_pTextBoxMaxHits.Size = new System.Drawing.Size(100, 20);
      this.m_pTextBoxMaxHits.TabIndex = 6;
      this.m_pTextBoxMaxHits.Text = "100";
      this.m_pTextBoxMaxHits.KeyPress += new KeyPressEventHandler(this.m_pTextBoxMaxHits_KeyPress);
      // 
      // radioButtonHash
      // 
      this.radioButtonHash.AutoSize = true;
      this.radioButtonHash.FlatStyle = FlatStyle.System;
      this.radioButtonHash.Location = new System.Drawing.Point(24, 15);
      this.radioButtonHash.Name = "radioButtonHash";
      this.radioButtonHash.Size = new System.Drawing.Size(56, 18);
      this.radioButtonHash.TabIndex = 2;
      this.radioButtonHash.TabStop = true;
      this.radioButtonHash.Text = "Hash";
      this.radioButtonHash.UseVisualStyleBackColor = true;
      // 
      // m_pLabelMaxHits
      // 
      this.m_pLabelMaxHits.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
      this.m_pLabelMaxHits.AutoSize = true;
      this.m_pLabelMaxHits.Location = new System.Drawing.Point(232, 46);
      this.m_pLabelMaxHits.Name = "m_pLabelMaxHits";
      this.m_pLabelMaxHits.Size = new System.Drawing.Size(52, 13);
      this.m_pLabelMaxHits.TabIndex = 5;
      this.m_pLabelMaxHits.Text = "Max. hits:";
      // 
      // textBoxQueryString
      // 
      this.textBoxQueryString.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right))));
      this.textBoxQueryString.Location = new System.Drawing.Point(206, 14);
      this.textBoxQueryString.Name = "textBoxQueryString";
      this.textBoxQueryString.ScrollBars = ScrollBars.Horizontal;
      this.textBoxQueryString.Size = new System.Drawing.Size(326, 20);
      this.textBoxQueryString.TabIndex = 4;
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.btnClose);
      this.panelButtons.Controls.Add(this.m_pLinkShowFileContent);
      this.panelButtons.Dock = DockStyle.Bottom;
      this.panelButtons.Location = new System.Drawing.Point(0, 438);
      this.panelButtons.Name = "panelButtons";
      this.panelButtons.Size = new System.Drawing.Size(540, 32);
      this.panelButtons.TabIndex = 9;
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.btnClose.DialogResult = DialogResult.Cancel;
      this.btnClose.Location = new System.Drawing.Point(453, 3);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 11;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // m_pLinkShowFileContent
      // 
      this.m_pLinkShowFileContent.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
      this.m_pLinkShowFileContent.AutoSize = true;
      this.m_pLinkShowFileContent.Location = new System.Drawing.Point(11, 8);
      this.m_pLinkShowFileContent.Name = "m_pLinkShowFileContent";
      this.m_pLinkShowFileContent.Size = new System.Drawing.Size(89, 13);
      this.m_pLinkShowFileContent.TabIndex = 10;
      this.m_pLinkShowFileContent.TabStop = true;
      this.m_pLinkShowFileContent.Text = "Show file content";
      this.m_pLinkShowFileContent.LinkClicked += new LinkLabelLinkClickedEventHandler(this.m_pLinkShowFileContent_LinkClicked);
      // 
      // SearchFileContentDialog
      // 
      this.AcceptButton = this.buttonSearch;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(540, 470);
      this.Controls.Add(this.groupBoxFoundFiles);
      this.Controls.Add(this.groupBoxFile);
      this.Controls.Add(this.panelButtons);
      this.MinimizeBox = false;
      this.Name = "SearchFileContentDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Search File Content Dialog";
      this.Load += new System.EventHandler(this.SearchObjectDialog_Load);
      this.groupBoxFile.ResumeLayout(false);
      this.groupBoxFile.PerformLayout();
      this.panelButtons.ResumeLayout(false);
      this.panelButtons.PerformLayout();
      this.ResumeLayout(false);

    }
		#endregion
	}
}
