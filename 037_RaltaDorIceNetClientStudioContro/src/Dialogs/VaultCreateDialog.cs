/*
 * Collects name, display name, description and vault type, and asks the data service to create the
 * vault. On success it exposes a VaultInfo built from the entered values plus the returned id. The
 * Create button carries no DialogResult, so the form stays open after a blank name or a false
 * return from VaultCreate. It closes only when CreateVault sets OK, or Cancel after an exception.
 * On Load, labels and captions are replaced with localized texts, overriding the designer
 * defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using System.Collections.Generic;
using RaltaDor.IceNet.Client.Studio.Controls.Properties;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	public class VaultCreateDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null unless VaultCreate returned true, so callers should read it only after
		/// DialogResult.OK.
		/// </summary>
		VaultInfo m_sVaultInfo;
		public VaultInfo VaultInfo
		{
			get { return m_sVaultInfo; }
		}

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		private Label m_pLabelName;
		private Label m_pLabelDisplayName;
		private Label m_pLabelDescr;
		private Label m_pLabelVaultType;
		private TextBox m_pTextBoxName;
		private TextBox m_pTextBoxDisplayName;
		private TextBox m_pTextBoxDescr;
		private ComboBox m_pComboBoxVaultType;
		private Button m_pButtonCreate;
		private Button m_pButtonCancel;

		public VaultCreateDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// The items are VaultType values, so SelectedItem casts straight back; index 0 makes
			// DatabaseVault the default, and the DropDownList style keeps a selection present.
			m_pComboBoxVaultType.Items.AddRange( new object[] {
				VaultType.DatabaseVault, VaultType.FileVault, VaultType.CryptoVault } );
			m_pComboBoxVaultType.SelectedIndex = 0;
            // The designer wires no Click for this button, so this is its only handler.
            m_pButtonCreate.Click += m_pButtonCreate_Click;
		}

		private void VaultCreateDialog_Load(object sender, System.EventArgs e)
		{
			UI.Utils.StyleExtender.ApplyStyle( this );
			Icon = Properties.Resources.App;
			Text = CL10nHelper.L10n("ContextMenu.CreateVault");
			m_pLabelName.Text = CL10nHelper.L10n("General.Name");
			m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName");
			m_pLabelDescr.Text = CL10nHelper.L10n("General.Description");
			m_pLabelVaultType.Text = CL10nHelper.L10n("General.VaultType");
			m_pButtonCreate.Text = CL10nHelper.L10n("Button.Create");
			m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
		}

		private void m_pButtonCreate_Click(object sender, EventArgs e)
		{
			CreateVault();
		}

		private void CreateVault()
		{
			// Only an exactly empty name is rejected; a name made of spaces is passed on to the
			// service.
			if (m_pTextBoxName.Text == "")
			{
				MessageBox.Show("Please set the Name!");
				return;
			}
			try
			{
				string sId;
				// A false return leaves the dialog open with no message and VaultInfo unchanged.
				if (ControlsConfig.Settings.DataService.VaultCreate(
					m_pTextBoxName.Text, m_pTextBoxDisplayName.Text, m_pTextBoxDescr.Text,
					(VaultType)m_pComboBoxVaultType.SelectedItem,
					out sId))
				{
					// The VaultInfo is filled from the input controls rather than read back from
					// the service, so it holds exactly what was sent plus the new id.
					m_sVaultInfo = new VaultInfo();
					m_sVaultInfo.Id = sId;
					m_sVaultInfo.Name = m_pTextBoxName.Text;
					m_sVaultInfo.DisplayName = m_pTextBoxDisplayName.Text;
					m_sVaultInfo.Description = m_pTextBoxDescr.Text;
					m_sVaultInfo.VaultType = (VaultType)m_pComboBoxVaultType.SelectedItem;
					DialogResult = DialogResult.OK;
				}
			}
			catch (ServiceErrorException ex)
			{
				// Setting DialogResult on a modal form closes it, so any service error ends the
				// dialog with Cancel and no VaultInfo.
				DialogResult = DialogResult.Cancel;
				MessageBox.Show("Can't create new profile: "+ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				DialogResult = DialogResult.Cancel;
				MessageBox.Show("Can't create new profile: "+ex.Message, "Unexpected error:");
			}
		}

		private void VaultCreateDialog_KeyDown( object sender, KeyEventArgs e )
		{
			// Close on a modal form yields DialogResult.Cancel, the same outcome as the Cancel
			// button.
			if( e.KeyCode == Keys.Escape )
			{
				Close();
			}
		}

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_pLabelName = new System.Windows.Forms.Label();
			this.m_pLabelDisplayName = new System.Windows.Forms.Label();
			this.m_pLabelDescr = new System.Windows.Forms.Label();
			this.m_pLabelVaultType = new System.Windows.Forms.Label();
			this.m_pTextBoxName = new System.Windows.Forms.TextBox();
			this.m_pTextBoxDisplayName = new System.Windows.Forms.TextBox();
			this.m_pTextBoxDescr = new System.Windows.Forms.TextBox();
			this.m_pComboBoxVaultType = new System.Windows.Forms.ComboBox();
			this.m_pButtonCreate = new System.Windows.Forms.Button();
			this.m_pButtonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			// 
			// m_pLabelName
			// 
			this.m_pLabelName.AutoSize = true;
			this.m_pLabelName.Location = new System.Drawing.Point(10, 8);
			this.m_pLabelName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.m_pLabelName.Name = "m_pLabelName";
			this.m_pLabelName.Size = new System.Drawing.Size(39, 15);
			this.m_pLabelName.TabIndex = 0;
			this.m_pLabelName.Text = "Name";
			// 
			// m_pLabelDisplayName
			//
			this.m_pLabelDisplayName.AutoSize = true;
			this.m_pLabelDisplayName.Location = new System.Drawing.Point(10, 60);
			this.m_pLabelDisplayName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.m_pLabelDisplayName.Name = "m_pLabelDisplayName";
			this.m_pLabelDisplayName.Size = new System.Drawing.Size(77, 15);
			this.m_pLabelDisplayName.TabIndex = 1;
			this.m_pLabelDisplayName.Text = "DisplayName";
			// 
			// m_pLabelDescr
			//
			this.m_pLabelDescr.AutoSize = true;
			this.m_pLabelDescr.Location = new System.Drawing.Point(10, 108);
			this.m_pLabelDescr.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.m_pLabelDescr.Name = "m_pLabelDescr";
			this.m_pLabelDescr.Size = new System.Drawing.Size(67, 15);
			this.m_pLabelDescr.TabIndex = 2;
			this.m_pLabelDescr.Text = "Description";
			// 
			// m_pLabelVaultType
			// 
			this.m_pLabelVaultType.AutoSize = true;
			this.m_pLabelVaultType.Location = new System.Drawing.Point(10, 159);
			this.m_pLabelVaultType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.m_pLabelVaultType.Name = "m_pLabelVaultType";
			this.m_pLabelVaultType.Size = new System.Drawing.Size(59, 15);
			this.m_pLabelVaultType.TabIndex = 3;
			this.m_pLabelVaultType.Text = "Vault type";
			// 
			// m_pTextBoxName
			// 
			this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxName.Location = new System.Drawing.Point(10, 28);
			this.m_pTextBoxName.Margin = new System.Windows.Forms.Padding(2);
			this.m_pTextBoxName.Name = "m_pTextBoxName";
			this.m_pTextBoxName.Size = new System.Drawing.Size(370, 23);
			this.m_pTextBoxName.TabIndex = 4;
			// 
			// m_pTextBoxDisplayName
			// 
			this.m_pTextBoxDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxDisplayName.Location = new System.Drawing.Point(10, 78);
			this.m_pTextBoxDisplayName.Margin = new System.Windows.Forms.Padding(2);
			this.m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
			this.m_pTextBoxDisplayName.Size = new System.Drawing.Size(370, 23);
			this.m_pTextBoxDisplayName.TabIndex = 5;
			// 
			// m_pTextBoxDescr
			//
			this.m_pTextBoxDescr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pTextBoxDescr.Location = new System.Drawing.Point(10, 127);
			this.m_pTextBoxDescr.Margin = new System.Windows.Forms.Padding(2);
			this.m_pTextBoxDescr.Name = "m_pTextBoxDescr";
			this.m_pTextBoxDescr.Size = new System.Drawing.Size(370, 23);
			this.m_pTextBoxDescr.TabIndex = 6;
			// 
			// m_pComboBoxVaultType
			// 
			this.m_pComboBoxVaultType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pComboBoxVaultType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pComboBoxVaultType.FormattingEnabled = true;
			this.m_pComboBoxVaultType.Location = new System.Drawing.Point(10, 178);
			this.m_pComboBoxVaultType.Margin = new System.Windows.Forms.Padding(2);
			this.m_pComboBoxVaultType.Name = "m_pComboBoxVaultType";
			this.m_pComboBoxVaultType.Size = new System.Drawing.Size(370, 23);
			this.m_pComboBoxVaultType.TabIndex = 7;
			// 
			// m_pButtonCreate
			// 
			this.m_pButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pButtonCreate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pButtonCreate.Location = new System.Drawing.Point(202, 217);
			this.m_pButtonCreate.Margin = new System.Windows.Forms.Padding(2);
			this.m_pButtonCreate.Name = "m_pButtonCreate";
			this.m_pButtonCreate.Size = new System.Drawing.Size(91, 32);
			this.m_pButtonCreate.TabIndex = 8;
			this.m_pButtonCreate.Text = "Create";
			// 
			// m_pButtonCancel
			// 
			this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pButtonCancel.Location = new System.Drawing.Point(298, 217);
			this.m_pButtonCancel.Margin = new System.Windows.Forms.Padding(2);
			this.m_pButtonCancel.Name = "m_pButtonCancel";
			this.m_pButtonCancel.Size = new System.Drawing.Size(84, 32);
			this.m_pButtonCancel.TabIndex = 9;
			this.m_pButtonCancel.Text = "Cancel";
			// 
			// VaultCreateDialog
			// 
			this.AcceptButton = this.m_pButtonCreate;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_pButtonCancel;
			this.ClientSize = new System.Drawing.Size(394, 260);
			this.ControlBox = false;
			this.Controls.Add(this.m_pButtonCancel);
			this.Controls.Add(this.m_pButtonCreate);
			this.Controls.Add(this.m_pComboBoxVaultType);
			this.Controls.Add(this.m_pTextBoxDescr);
			this.Controls.Add(this.m_pTextBoxDisplayName);
			this.Controls.Add(this.m_pTextBoxName);
			this.Controls.Add(this.m_pLabelVaultType);
			this.Controls.Add(this.m_pLabelDescr);
			this.Controls.Add(this.m_pLabelDisplayName);
			this.Controls.Add(this.m_pLabelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "VaultCreateDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create vault...";
			this.Load += new System.EventHandler(this.VaultCreateDialog_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.VaultCreateDialog_KeyDown );
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
