using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.SystemAuthorizationItem
{
	[ItemDetailsContent(ItemType = ItemType.SystemAuthorizationItem, Priority = 0)]
	public class PropertiesControl : ContentBase, IContent
	{
		SysAuthItemInfo m_sBackup;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label m_pLabelID;
		private System.Windows.Forms.TextBox m_pTextBoxID;
		private System.Windows.Forms.Label m_pLabelDescription;
		private System.Windows.Forms.TextBox m_pTextBoxDescription;
		private System.Windows.Forms.Button m_pButtonSubmit;
		private System.Windows.Forms.Label m_pLabelName;
		private System.Windows.Forms.TextBox m_pTextBoxName;

		int m_heightRequired = -1;

		public PropertiesControl(IDataService pService, String systemAuthorizationItem, ItemType itemType)
			: base(pService, systemAuthorizationItem, itemType)
		{
			InitializeComponent();
			this.Dock = System.Windows.Forms.DockStyle.Fill;

			m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
			m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
			m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Ctrl+S
			if (keyData == (Keys.Control | Keys.S))
			{
				ButtonSubmit_Click(null, new EventArgs());
				return true;// Indicate that we have handled the key
			}
			else
				return base.ProcessCmdKey(ref msg, keyData);
		}

		public PropertiesControl() : base()
		{
			InitializeComponent();
		}

		public Boolean UpdateContent()
		{
			try
			{
				SuspendLayout();

				SysAuthItemInfo[] profiles;
				if (!Service.SysAuthItemGetList(out profiles))
					return false;

				m_pTextBoxID.Text = ItemId;
				foreach (SysAuthItemInfo profile in profiles)
				{
					if (profile.Id == ItemId)
					{
						m_pTextBoxName.Text = profile.Name;
						m_pTextBoxDescription.Text = profile.Description;
						m_sBackup = profile;
						break;
					}
				}
				m_heightRequired = Height;
				return true;
			}
			catch { }
			finally { ResumeLayout(); }
			return false;
		}

		public int HeightRequired
		{
			get { return m_heightRequired; }
		}

		public String Title
		{
			get { return CL10nHelper.L10n("ItemDetails.Properties"); }
		}

		private void TextBoxDescription_Leave(object sender, EventArgs e)
		{
			TextBox pTextBox = (TextBox)sender;
			try
			{
				if (pTextBox.Text != m_sBackup.Description)
				{
					SysAuthItemInfo sAuthProfileInfo = m_sBackup;
					sAuthProfileInfo.Name = m_pTextBoxName.Text;
					sAuthProfileInfo.Description = pTextBox.Text;
					if (!Service.SysAuthUpdate(sAuthProfileInfo))
						return;
					m_sBackup = sAuthProfileInfo;
				}
			}
			catch
			{
				pTextBox.Text = m_sBackup.Description;
			}
		}

		private void ButtonSubmit_Click(object sender, EventArgs e)
		{
			try
			{
				m_pButtonSubmit.Enabled = false;
				SysAuthItemInfo sAuthProfileInfo = m_sBackup;
				sAuthProfileInfo.Name = m_pTextBoxName.Text;
				sAuthProfileInfo.Description = m_pTextBoxDescription.Text;
				if (!Service.SysAuthUpdate(sAuthProfileInfo))
					return;
				m_sBackup = sAuthProfileInfo;
			}
			catch (ServiceErrorException ex)
			{
				m_pTextBoxDescription.Text = m_sBackup.Description;
				m_pTextBoxName.Text = m_sBackup.Name;

				MessageBox.Show("Can't delete the profile: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				m_pTextBoxDescription.Text = m_sBackup.Description;
				m_pTextBoxName.Text = m_sBackup.Name;

				MessageBox.Show("Can't delete the profile: " + ex.Message, "Unexpected error:");
			}
			finally
			{
				m_pButtonSubmit.Enabled = true;
			}
		}

		private void m_pTextBoxName_Leave(object sender, EventArgs e)
		{
			TextBox pTextBox = (TextBox)sender;
			try
			{
				if (pTextBox.Text != m_sBackup.Name)
				{
					SysAuthItemInfo sAuthProfileInfo = m_sBackup;
					sAuthProfileInfo.Name = pTextBox.Text;
					sAuthProfileInfo.Description = m_pTextBoxDescription.Text;
					if (!Service.SysAuthUpdate(sAuthProfileInfo))
						return;
					m_sBackup = sAuthProfileInfo;
				}
			}
			catch
			{
				pTextBox.Text = m_sBackup.Name;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			m_pLabelID = new System.Windows.Forms.Label();
			m_pTextBoxID = new System.Windows.Forms.TextBox();
			m_pLabelDescription = new System.Windows.Forms.Label();
			m_pTextBoxDescription = new System.Windows.Forms.TextBox();
			m_pButtonSubmit = new System.Windows.Forms.Button();
			m_pLabelName = new System.Windows.Forms.Label();
			m_pTextBoxName = new System.Windows.Forms.TextBox();
			SuspendLayout();
			// 
			// m_pLabelID
			// 
			m_pLabelID.AutoSize = true;
			m_pLabelID.Location = new System.Drawing.Point(3, 15);
			m_pLabelID.Name = "m_pLabelID";
			m_pLabelID.Size = new System.Drawing.Size(21, 13);
			m_pLabelID.TabIndex = 0;
			m_pLabelID.Text = "ID:";
			// 
			// m_pTextBoxID
			// 
			m_pTextBoxID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			m_pTextBoxID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			m_pTextBoxID.Location = new System.Drawing.Point(109, 12);
			m_pTextBoxID.Name = "m_pTextBoxID";
			m_pTextBoxID.ReadOnly = true;
			m_pTextBoxID.Size = new System.Drawing.Size(158, 22);
			m_pTextBoxID.TabIndex = 1;
			// 
			// m_pLabelDescription
			// 
			m_pLabelDescription.AutoSize = true;
			m_pLabelDescription.Location = new System.Drawing.Point(3, 69);
			m_pLabelDescription.Name = "m_pLabelDescription";
			m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
			m_pLabelDescription.TabIndex = 2;
			m_pLabelDescription.Text = "Description:";
			// 
			// m_pTextBoxDescription
			// 
			m_pTextBoxDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			m_pTextBoxDescription.Location = new System.Drawing.Point(109, 69);
			m_pTextBoxDescription.Multiline = true;
			m_pTextBoxDescription.Name = "m_pTextBoxDescription";
			m_pTextBoxDescription.Size = new System.Drawing.Size(158, 54);
			m_pTextBoxDescription.TabIndex = 3;
			m_pTextBoxDescription.Leave += new System.EventHandler(TextBoxDescription_Leave);
			// 
			// m_pButtonSubmit
			// 
			m_pButtonSubmit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			m_pButtonSubmit.Location = new System.Drawing.Point(192, 124);
			m_pButtonSubmit.Name = "m_pButtonSubmit";
			m_pButtonSubmit.Size = new System.Drawing.Size(75, 23);
			m_pButtonSubmit.TabIndex = 6;
			m_pButtonSubmit.Text = "Save";
			m_pButtonSubmit.UseVisualStyleBackColor = true;
			m_pButtonSubmit.Click += new System.EventHandler(ButtonSubmit_Click);
			// 
			// m_pLabelName
			// 
			m_pLabelName.AutoSize = true;
			m_pLabelName.Location = new System.Drawing.Point(3, 43);
			m_pLabelName.Name = "m_pLabelName";
			m_pLabelName.Size = new System.Drawing.Size(38, 13);
			m_pLabelName.TabIndex = 7;
			m_pLabelName.Text = "Name:";
			// 
			// m_pTextBoxName
			// 
			m_pTextBoxName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			m_pTextBoxName.BackColor = System.Drawing.SystemColors.Window;
			m_pTextBoxName.Location = new System.Drawing.Point(109, 40);
			m_pTextBoxName.Name = "m_pTextBoxName";
			m_pTextBoxName.Size = new System.Drawing.Size(158, 20);
			m_pTextBoxName.TabIndex = 8;
			m_pTextBoxName.Leave += new EventHandler(m_pTextBoxName_Leave);
			// 
			// PropertiesControl
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			Controls.Add(m_pTextBoxName);
			Controls.Add(m_pLabelName);
			Controls.Add(m_pButtonSubmit);
			Controls.Add(m_pTextBoxDescription);
			Controls.Add(m_pLabelDescription);
			Controls.Add(m_pTextBoxID);
			Controls.Add(m_pLabelID);
			MinimumSize = new System.Drawing.Size(270, 128);
			Name = "PropertiesControl";
			Size = new System.Drawing.Size(270, 148);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
