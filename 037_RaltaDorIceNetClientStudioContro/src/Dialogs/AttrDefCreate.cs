/*
 * Collects the fields for a new attribute definition on an object type or relationship type and
 * creates it through IDataService. The constructor fills the storage-type list, asks the service
 * whether the parent type is extended to decide whether indexing can be chosen, and wires the
 * button, key and load handlers. The attribute type text box's Tag holds the chosen type's id;
 * typing in the box clears it, so CreateAttrDef then looks the type up by name. After
 * CreateAttrDef closes the dialog with OK, the caller reads AttributeDefinition or
 * RelAttributeDefinition, which rebuild the details from the controls and a service lookup of the
 * attribute type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.AttrTypeSelect;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	/// <summary>
	/// Dialog for creating an attribute definition.
	/// </summary>
	public class AttrDefCreate : Form
	{
		///<summary>
		/// Cancel button.
		///</summary> 
		private Button m_pButtonCancel;
		///<summary>
		/// Create button.
		///</summary> 
		private Button m_pButtonCreate;
		/// <summary>
		/// Button for starting select Attribute Type dialog.
		/// </summary>
		private Button btnSelectAttrType;

		///<summary>
		/// Text box for the description.
		///</summary> 
		private TextBox m_pTextBoxDescription;
		/// <summary>
		/// Label for description field.
		/// </summary>
		private Label lblDescr;
		///<summary>
		/// Text box for the display name.
		///</summary> 
		private TextBox m_pTextBoxDisplayName;
		/// <summary>
		/// Label for Display name.
		/// </summary>
		private Label lblDisplayName;
		///<summary>
		/// Text box for the attribute definition name.
		///</summary> 
		private TextBox m_pTextBoxName;
		/// <summary>
		/// Label for attribute definition name.
		/// </summary>
		private Label lblName;
		///<summary>
		/// Text box for the attribute type.
		///</summary> 
		private TextBox m_pTextBoxAttributeType;
		/// <summary>
		/// Label for attribute type.
		/// </summary>
		private Label lblAttrType;

		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Service.
		/// </summary>
		private IDataService m_pService;
		/// <summary>
		/// Type of item that we are attaching attribute definition to.
		/// </summary>
		private ItemType m_type;
		/// <summary>
		/// Id of parent type of attribute definition.
		/// </summary>
		private string m_typeId;

		/// <summary>
		/// Created atttribute definition.
		/// </summary>
		private AttrDefInfo m_pAttrDefInfo;

		/// <summary>
		/// Created relation type atttribute definition.
		/// </summary>
		private RelAttrDefInfo m_pRelAttrDefInfo;
        private Label m_pLabelStorageType;
        private ComboBox m_pComboBoxStorageType;
        private CheckBox chkIndexed;
        /// <summary>
        /// Whether the parent type is extended; it stays false for item types other than ObjType
        /// and RelType, which leaves the indexed check box disabled.
        /// </summary>
        private bool m_isExtended = false;

		/// <summary>
		/// Creates new instance of the AttrDefCreate class.
		/// </summary>
		/// <param name="pService">Service.</param>
		/// <param name="type">Item type.</param>
		/// <param name="typeId">Object type identifier.</param>
		public AttrDefCreate(IDataService pService, ItemType type, string typeId)
		{
			m_type = type;

			m_typeId = typeId;
			m_pService = pService;
			
			// The controls must exist before the combo box, check box and handlers below are
			// touched, so this call comes first.
			InitializeComponent();

			// Object and relationship types get a third storage choice, asStream; any other item
			// type only offers asObject and asReference.
			if (m_type == ItemType.ObjType || m_type == ItemType.RelType)
			{
                    this.m_pComboBoxStorageType.Items.AddRange(new object[] {
                        MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asObject),
                        MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asReference),
                        MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asStream)});
			}
			else
			{
                this.m_pComboBoxStorageType.Items.AddRange(new object[] {
                        MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asObject),
                        MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asReference)});
			}

            // The service fills m_isExtended through the out parameter; its boolean result is not
            // checked here.
            if (m_type == ItemType.ObjType)
            {
                pService.ObjTypeGetExtended(typeId, out m_isExtended);
            }
            else if (m_type == ItemType.RelType)
            {
                pService.RelTypeGetExtended(typeId, out m_isExtended);
            }
            if (!m_isExtended)
            {
                this.chkIndexed.Enabled = false;
            }

			// Selects the asObject entry by its display text, so the combo box never starts empty
			// whatever the item type.
			m_pComboBoxStorageType.SelectedIndex = this.m_pComboBoxStorageType.Items.IndexOf(MapAttributeStorageType.GetDisplayValueFromAttributeStorageType(AttrStorageType.asObject));

			this.btnSelectAttrType.Click += new System.EventHandler(this.btnSelectAttrType_Click);
			this.m_pButtonCreate.Click += new System.EventHandler(this.btnOK_Click);
			this.KeyDown += new KeyEventHandler(this.AttrDefCreate_KeyDown);
			this.Load += new EventHandler(AttrDefCreate_Load);
			// Lets the form see Escape and Enter in AttrDefCreate_KeyDown even while a child
			// control has focus.
			this.KeyPreview = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the designer container; base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Public properties

		/// <summary>
		/// Sets Attribute type info.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AttrTypeInfo AttrTypeInfo
		{
			set
			{
				AttrTypeInfo attrTypeInfo = value;
				// Text is set before Tag, so even if the TextChanged handler clears Tag because
				// the box has focus, the id written next survives.
				this.m_pTextBoxAttributeType.Text = attrTypeInfo.Name;
				this.m_pTextBoxAttributeType.Tag = attrTypeInfo.Id;

				// Extract attribute definition name from attribute type name.
				if (attrTypeInfo.Name.IndexOf(".") >= 0)
				{
					// Keeps only the segment after the last dot as the suggested name, for example
					// "a.b.Color" becomes "Color".
					string[] arrNames = attrTypeInfo.Name.Split('.');
					this.m_pTextBoxName.Text = arrNames[arrNames.Length - 1];
				}
				else
				{
					this.m_pTextBoxName.Text = attrTypeInfo.Name;
				}

				m_pTextBoxDisplayName.Text = attrTypeInfo.DisplayName;
				m_pTextBoxDescription.Text = attrTypeInfo.Description;
			}
		}

		/// <summary>
		/// Gets created attribute definition.
		/// </summary>
		public AttrDefInfo AttributeDefinition
		{
			get
			{
				// Fill in the details if they are not set yet.
				if (m_pAttrDefInfo.Name == null)
				{
					AttrTypeInfo attrTypeInfo = new AttrTypeInfo();

					// Re-reads the attribute type by the id kept in Tag to obtain its id and
					// display name.
					if (!m_pService.AttrTypeGetInfo((string)m_pTextBoxAttributeType.Tag, out attrTypeInfo))
					{
						// On lookup failure an empty definition is returned and m_pAttrDefInfo
						// stays unfilled, so a later read tries again.
						return new AttrDefInfo();
					}

					// CreateAttrDef stores only the new Id, so the remaining fields are copied
					// from the dialog controls here, once, while Name is still null.
					m_pAttrDefInfo.ObjTypeId = m_typeId;
					m_pAttrDefInfo.Name = this.m_pTextBoxName.Text;
					m_pAttrDefInfo.DisplayName = this.m_pTextBoxDisplayName.Text;
					m_pAttrDefInfo.Description = this.m_pTextBoxDescription.Text;
					m_pAttrDefInfo.AttrTypeId = attrTypeInfo.Id;
					m_pAttrDefInfo.AttrTypeName = this.m_pTextBoxAttributeType.Text;
					m_pAttrDefInfo.AttrTypeDisplayName = attrTypeInfo.DisplayName;
                    // The storage type is mapped back from the combo box's display text, the same
                    // mapping CreateAttrDef passed to the service.
                    m_pAttrDefInfo.StorageType = MapAttributeStorageType.GetAttributeStorageTypeFromDisplayValue(this.m_pComboBoxStorageType.Text);
				}

				return m_pAttrDefInfo;
			}
		}

		/// <summary>
		/// Gets created relationship type attribute definition.
		/// </summary>
		public RelAttrDefInfo RelAttributeDefinition
		{
			get
			{
					// Unlike AttributeDefinition, this getter has no Name check and rebuilds the
					// fields and repeats the lookup on every read.
					AttrTypeInfo attrTypeInfo = new AttrTypeInfo();

					if (!m_pService.AttrTypeGetInfo((string)m_pTextBoxAttributeType.Tag, out attrTypeInfo))
					{
						return new RelAttrDefInfo();
					}

					// The Id set by CreateAttrDef is kept; only the descriptive fields are
					// overwritten.
					m_pRelAttrDefInfo.RelTypeId = m_typeId;
					m_pRelAttrDefInfo.Name = this.m_pTextBoxName.Text;
					m_pRelAttrDefInfo.DisplayName = this.m_pTextBoxDisplayName.Text;
					m_pRelAttrDefInfo.Description = this.m_pTextBoxDescription.Text;
					m_pRelAttrDefInfo.AttrTypeId = attrTypeInfo.Id;
					m_pRelAttrDefInfo.AttrTypeName = this.m_pTextBoxAttributeType.Text;
					m_pRelAttrDefInfo.AttrTypeDisplayName = attrTypeInfo.DisplayName;
                    m_pRelAttrDefInfo.StorageType = MapAttributeStorageType.GetAttributeStorageTypeFromDisplayValue(this.m_pComboBoxStorageType.Text);
				
				return m_pRelAttrDefInfo;
			}
		}

		#endregion
 
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
			this.lblDescr = new System.Windows.Forms.Label();
			this.m_pButtonCancel = new System.Windows.Forms.Button();
			this.m_pButtonCreate = new System.Windows.Forms.Button();
			this.m_pTextBoxDisplayName = new System.Windows.Forms.TextBox();
			this.lblDisplayName = new System.Windows.Forms.Label();
			this.m_pTextBoxName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.m_pTextBoxAttributeType = new System.Windows.Forms.TextBox();
			this.lblAttrType = new System.Windows.Forms.Label();
			this.btnSelectAttrType = new System.Windows.Forms.Button();
			this.m_pLabelStorageType = new System.Windows.Forms.Label();
			this.m_pComboBoxStorageType = new System.Windows.Forms.ComboBox();
			this.chkIndexed = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_pTextBoxDescription
			// 
			this.m_pTextBoxDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.m_pTextBoxDescription.Location = new System.Drawing.Point(10, 194);
			this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
			this.m_pTextBoxDescription.Size = new System.Drawing.Size(319, 22);
			this.m_pTextBoxDescription.TabIndex = 8;
			// 
			// lblDescr
			// 
			this.lblDescr.Location = new System.Drawing.Point(10, 175);
			this.lblDescr.Name = "lblDescr";
			this.lblDescr.Size = new System.Drawing.Size(182, 19);
			this.lblDescr.TabIndex = 7;
			this.lblDescr.Text = "Description";
			// 
			// m_pButtonCancel
			// 
			this.m_pButtonCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pButtonCancel.FlatStyle = FlatStyle.System;
			this.m_pButtonCancel.Location = new System.Drawing.Point(214, 318);
			this.m_pButtonCancel.Name = "m_pButtonCancel";
			this.m_pButtonCancel.Size = new System.Drawing.Size(115, 28);
			this.m_pButtonCancel.TabIndex = 12;
			this.m_pButtonCancel.Text = "Cancel";
			// 
			// m_pButtonCreate
			// 
			this.m_pButtonCreate.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			this.m_pButtonCreate.FlatStyle = FlatStyle.System;
			this.m_pButtonCreate.Location = new System.Drawing.Point(83, 318);
			this.m_pButtonCreate.Name = "m_pButtonCreate";
			this.m_pButtonCreate.Size = new System.Drawing.Size(125, 28);
			this.m_pButtonCreate.TabIndex = 11;
			this.m_pButtonCreate.Text = "Create";
			// 
			// m_pTextBoxDisplayName
			// 
			this.m_pTextBoxDisplayName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(10, 138);
			this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
			this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(319, 22);
			this.m_pTextBoxDisplayName.TabIndex = 6;
			// 
			// lblDisplayName
			// 
			this.lblDisplayName.Location = new System.Drawing.Point(10, 120);
			this.lblDisplayName.Name = "lblDisplayName";
			this.lblDisplayName.Size = new System.Drawing.Size(278, 18);
			this.lblDisplayName.TabIndex = 5;
			this.lblDisplayName.Text = "Attribute Definition Display Name:";
			// 
			// m_pTextBoxName
			// 
			this.m_pTextBoxName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.m_pTextBoxName.Location = new System.Drawing.Point(10, 83);
			this.m_pTextBoxName.Name = "m_pTextBoxName";
			this.m_pTextBoxName.Size = new System.Drawing.Size(319, 22);
			this.m_pTextBoxName.TabIndex = 4;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(10, 65);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(288, 27);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Attribute Definition Name:";
			// 
			// m_pTextBoxAttributeType
			// 
			this.m_pTextBoxAttributeType.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.m_pTextBoxAttributeType.Location = new System.Drawing.Point(10, 28);
			this.m_pTextBoxAttributeType.Name = "m_pTextBoxAttributeType";
			this.m_pTextBoxAttributeType.Size = new System.Drawing.Size(281, 22);
			this.m_pTextBoxAttributeType.TabIndex = 1;
			this.m_pTextBoxAttributeType.TextChanged += new System.EventHandler(this.TextBoxAttributeType_TextChanged);
			// 
			// lblAttrType
			// 
			this.lblAttrType.Location = new System.Drawing.Point(10, 9);
			this.lblAttrType.Name = "lblAttrType";
			this.lblAttrType.Size = new System.Drawing.Size(182, 19);
			this.lblAttrType.TabIndex = 0;
			this.lblAttrType.Text = "AtributeType";
			// 
			// btnSelectAttrType
			// 
			this.btnSelectAttrType.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			this.btnSelectAttrType.FlatStyle = FlatStyle.System;
			this.btnSelectAttrType.Location = new System.Drawing.Point(299, 28);
			this.btnSelectAttrType.Name = "btnSelectAttrType";
			this.btnSelectAttrType.Size = new System.Drawing.Size(30, 23);
			this.btnSelectAttrType.TabIndex = 2;
			this.btnSelectAttrType.Text = "...";
			this.btnSelectAttrType.Click += new System.EventHandler(this.btnSelectAttrType_Click_1);
			// 
			// m_pLabelStorageType
			// 
			this.m_pLabelStorageType.AutoSize = true;
			this.m_pLabelStorageType.Location = new System.Drawing.Point(10, 231);
			this.m_pLabelStorageType.Name = "m_pLabelStorageType";
			this.m_pLabelStorageType.Size = new System.Drawing.Size(87, 16);
			this.m_pLabelStorageType.TabIndex = 9;
			this.m_pLabelStorageType.Text = "Storage type:";
			// 
			// m_pComboBoxStorageType
			// 
			this.m_pComboBoxStorageType.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.m_pComboBoxStorageType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_pComboBoxStorageType.FormattingEnabled = true;
			this.m_pComboBoxStorageType.Location = new System.Drawing.Point(10, 249);
			this.m_pComboBoxStorageType.Name = "m_pComboBoxStorageType";
			this.m_pComboBoxStorageType.Size = new System.Drawing.Size(319, 24);
			this.m_pComboBoxStorageType.TabIndex = 10;
			// 
			// chkIndexed
			// 
			this.chkIndexed.AutoSize = true;
			this.chkIndexed.Location = new System.Drawing.Point(10, 291);
			this.chkIndexed.Name = "chkIndexed";
			this.chkIndexed.Size = new System.Drawing.Size(199, 20);
			this.chkIndexed.TabIndex = 13;
			this.chkIndexed.Text = "Attribute Definition is indexed";
			this.chkIndexed.UseVisualStyleBackColor = true;
			// 
			// AttrDefCreate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(350, 348);
			this.Controls.Add(this.chkIndexed);
			this.Controls.Add(this.m_pComboBoxStorageType);
			this.Controls.Add(this.m_pLabelStorageType);
			this.Controls.Add(this.btnSelectAttrType);
			this.Controls.Add(this.lblAttrType);
			this.Controls.Add(this.m_pTextBoxAttributeType);
			this.Controls.Add(this.m_pTextBoxDescription);
			this.Controls.Add(this.m_pTextBoxDisplayName);
			this.Controls.Add(this.m_pTextBoxName);
			this.Controls.Add(this.lblDescr);
			this.Controls.Add(this.m_pButtonCancel);
			this.Controls.Add(this.m_pButtonCreate);
			this.Controls.Add(this.lblDisplayName);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(4690, 408);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(368, 368);
			this.Name = "AttrDefCreate";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Create Attribute Definition";
			this.Load += new System.EventHandler(this.AttrDefCreate_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Event handling

		// Gets attribute type info.
		private void btnSelectAttrType_Click(object sender, System.EventArgs e)
		{
			// Opens the attribute type selector; nothing changes if it is closed without OK.
			AttrTypeSelectControl dlgSelectAttrType = new AttrTypeSelectControl(m_pService);
			if (dlgSelectAttrType.ShowDialog() == DialogResult.OK)
			{
				// The selected id goes into Tag before the text changes, so the text box and its
				// Tag describe the same type.
				this.m_pTextBoxAttributeType.Tag = dlgSelectAttrType.SelectedAttrTypeId;
				this.m_pTextBoxAttributeType.Text = dlgSelectAttrType.SelectedAttrTypeName;
                string attrTypewithoutPrefix;
                // Derives the suggested definition name from the selected type name through
                // ItemNameHelper.
                ItemNameHelper.ItemGetNameWithoutPrefix(dlgSelectAttrType.SelectedAttrTypeName, out attrTypewithoutPrefix);
				// Name, display name and description are filled only when empty, so values the
				// user already typed are kept.
				if (this.m_pTextBoxName.Text == null || this.m_pTextBoxName.Text == String.Empty)
				{
                    this.m_pTextBoxName.Text = attrTypewithoutPrefix;
				}
				if (this.m_pTextBoxDisplayName.Text == null || this.m_pTextBoxDisplayName.Text == String.Empty)
				{
					this.m_pTextBoxDisplayName.Text = dlgSelectAttrType.SelectedAttrTypeDispName;
				}
				if (this.m_pTextBoxDescription.Text == null || this.m_pTextBoxDescription.Text == String.Empty)
				{
					this.m_pTextBoxDescription.Text = dlgSelectAttrType.SelectedAttrTypeDescription;
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.CreateAttrDef();	// Create attribute definition.
		}

		// On key down.
		private void AttrDefCreate_KeyDown(object sender, KeyEventArgs e)
		{
			// Cancel.
			if (e.KeyCode == Keys.Escape)
			{
				// Setting DialogResult closes a modally shown form with Cancel.
				this.DialogResult = DialogResult.Cancel;
                return;
			}

			// Create.
			if (e.KeyCode == Keys.Enter)
			{
				// Enter acts like the Create button; on failed input the dialog stays open.
				this.CreateAttrDef();
			}
		}
		#endregion

		// On load.
		private void AttrDefCreate_Load(object sender, EventArgs e)
		{
			// Runs on every Load event; the localized texts replace the designer's hard-coded
			// captions.
			this.ApplyStyle();
			this.Icon = Properties.Resources.App;

            // Localize.
            this.Text = CL10nHelper.L10n("Message.AttrDefCreate");
            this.lblAttrType.Text = CL10nHelper.L10n("General.AttributeType");
            this.lblName.Text = CL10nHelper.L10n("General.Name");
            this.lblDisplayName.Text = CL10nHelper.L10n("General.DisplayName");
            this.lblDescr.Text = CL10nHelper.L10n("General.Description");
            this.chkIndexed.Text = CL10nHelper.L10n("ItemDetails.Indexed");
            this.m_pButtonCreate.Text = CL10nHelper.L10n("Button.Create");
            this.m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
		}
		
		/// <summary>
		/// Creates attribute definition.
		/// </summary>
		private void CreateAttrDef()
		{
			// Check input.
			if (this.m_pTextBoxAttributeType.Text.Length == 0 ||
				this.m_pTextBoxName.Text.Length == 0 ||
				this.m_pTextBoxDisplayName.Text.Length == 0)
			{
				// Type, name and display name are required; the description may be empty.
				GUIExceptionHelper.ManageError(this, CL10nHelper.L10n("ErrorMsg.CannotCreateAttrDef"), CL10nHelper.L10n("ErrorMsg.TypeAndNameAndDisplayNameMissing"));
				return;
			}

			try
			{
				string newAttrDefId;
				string attrTypeId = null;

				// A null Tag means no id is known, for example after the user typed the type name,
				// so the type is looked up by its name.
				if (this.m_pTextBoxAttributeType.Tag == null)
				{
					AttrTypeInfo attrTypeInfo = new AttrTypeInfo();
					if (!m_pService.AttrTypeGetInfoByName(this.m_pTextBoxAttributeType.Text, out attrTypeInfo))
					{
						// When the name cannot be resolved, the method returns without closing the
						// dialog or showing a message here.
						return;
					}

					m_pTextBoxAttributeType.Tag = attrTypeInfo.Id;
				}

				// A string Tag is taken directly as the attribute type id.
				if (m_pTextBoxAttributeType.Tag is string)
				{
					attrTypeId = (string)m_pTextBoxAttributeType.Tag;
				}
				else
				{
					AttrTypeInfo attrTypeInfo = new AttrTypeInfo();
					if (!m_pService.AttrTypeGetInfo((string)m_pTextBoxAttributeType.Tag, out attrTypeInfo))
					{
						return;
					}

					attrTypeId = attrTypeInfo.Id;
				}

				switch (m_type)
				{
					case ItemType.ObjType:
						// The chosen storage type is converted from the combo box display text;
						// the new definition's id comes back through newAttrDefId.
						m_pService.ObjTypeCreateAttrDef(m_typeId, this.m_pTextBoxName.Text, this.m_pTextBoxDisplayName.Text, this.m_pTextBoxDescription.Text, MapAttributeStorageType.GetAttributeStorageTypeFromDisplayValue(this.m_pComboBoxStorageType.Text), attrTypeId, out newAttrDefId);
                        // Indexing is a second service call on the new definition, made only when
                        // the box is checked, which the constructor allows only for extended
                        // types.
                        if (this.chkIndexed.Checked)
                        {
                            m_pService.ObjAttrDefSetIndexed(newAttrDefId, true);
                        }
                        // Only the id is recorded; AttributeDefinition fills the rest when the
                        // caller reads it.
                        m_pAttrDefInfo = new AttrDefInfo();
						m_pAttrDefInfo.Id = newAttrDefId;
						break;
					case ItemType.RelType:
						// Same steps as the object type case, but through the relationship type
						// service methods and m_pRelAttrDefInfo.
						m_pService.RelTypeCreateAttrDef(m_typeId, this.m_pTextBoxName.Text, this.m_pTextBoxDisplayName.Text, this.m_pTextBoxDescription.Text, MapAttributeStorageType.GetAttributeStorageTypeFromDisplayValue(this.m_pComboBoxStorageType.Text), attrTypeId, out newAttrDefId);
                        if (this.chkIndexed.Checked)
                        {
                            m_pService.RelAttrDefSetIndexed(newAttrDefId, true);
                        }
                        m_pRelAttrDefInfo = new RelAttrDefInfo();
						m_pRelAttrDefInfo.Id = newAttrDefId;
						break;
					default:
						// Any other item type is rejected with a message and the dialog stays
						// open.
						MessageBox.Show("Program doesn't support attribute definitions of type [" + m_type.ToString() + "].", "Error:");
						return;
				}

				// Reached only after a successful create; setting OK closes the modal dialog.
				this.DialogResult = DialogResult.OK;
			}
			catch(ServiceErrorException ex)
			{	
				// Service errors show the server's ErrorMessage entry and leave the dialog open;
				// other exceptions go to GUIExceptionHelper.
				MessageBox.Show("Can't create attribute: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");	
			}
			catch (System.Exception ex)
			{
				GUIExceptionHelper.ManageException(this, RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("ErrorMsg.CannotCreateAttrDef"), ex);
			}
		}
		
		private void TextBoxAttributeType_TextChanged(object sender, EventArgs e)
		{
			// Only edits made while the box has focus, such as typing, clear the id; text set from
			// code while focus is elsewhere keeps it.
			if (this.m_pTextBoxAttributeType.Focused == true)
			{
				this.m_pTextBoxAttributeType.Tag = null;	
			}
		}

		private void btnSelectAttrType_Click_1(object sender, EventArgs e)
		{

		}
	}
}
