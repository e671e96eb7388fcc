/*
 * Shows one policy's ID, name, policy class and description, and saves edits to the name and
 * description back through the data service. UpdateContent loads the policy into the fields and
 * keeps it in m_sBackup. The name box, the description box, the Save button and Ctrl+S each send
 * an update built from that backup and the two editable boxes. A save replaces the backup only
 * when the service reports success, and a failed save restores the boxes from it. The policy-class
 * link opens that class's details using the ID held in the backup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Policy
{
	using Resources.Texts;

	[ItemDetailsContent(ItemType = ItemType.Policy, Priority = 0)]
	public class PropertiesControl : ContentBase, IContent
	{
		/// <summary>
		/// Stays -1 until UpdateContent succeeds, so HeightRequired reports -1 before a successful
		/// load.
		/// </summary>
		private int m_heightRequired = -1;

		/// <summary>
		/// Last policy state loaded or successfully saved; it is the base for every update and the
		/// source for reverting the text boxes.
		/// </summary>
		private PolicyInfo m_sBackup;

		private IContainer components;
		private Label m_pLabelID;
		private TextBox m_pTextBoxID;
		private Label m_pLabelDescription;
		private TextBox m_pTextBoxDescription;
		private Button m_pButtonSubmit;
		private Label m_pLabelName;
		private TextBox m_pTextBoxName;
		private TextBox m_pTextBoxPolicyClass;
		private Label m_pLabelPolicyClass;
		private LinkLabel linkPolicyClassDetails;

		public PropertiesControl(IDataService pService, string policyId, ItemType itemType) :
			base(pService, policyId, itemType)
		{
			InitializeComponent();
			Dock = DockStyle.Top;

			m_pLabelID.Text = $"{CL10nHelper.L10n("General.Id")}:";
			m_pLabelName.Text = $"{CL10nHelper.L10n("General.Name")}:";
			m_pLabelPolicyClass.Text = $"{CL10nHelper.L10n("General.PolicyClass")}:";
			m_pLabelDescription.Text = $"{CL10nHelper.L10n("General.Description")}:";
			linkPolicyClassDetails.Text = CL10nHelper.L10n("Button.ShowDetails");
		}

		public PropertiesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Ctrl+S runs the same save path as the Save button, and returning true stops the key from
		/// being processed further.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.Control | Keys.S))
			{
				ButtonSubmit_Click(null, EventArgs.Empty);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Returns false if the service lookup fails or anything throws; the finally block always
		/// resumes layout, even on the early return.
		/// </summary>
		public bool UpdateContent()
		{
			try
			{
				SuspendLayout();

				if (!Service.PolicyGetById(id: ItemId, 
					policyInfo: out PolicyInfo sPolicyInfo))
				{
					return false;
				}

				m_pTextBoxID.Text = ItemId;
				m_pTextBoxName.Text = sPolicyInfo.Name;
				m_pTextBoxPolicyClass.Text =
					$"{sPolicyInfo.PolicyClass.DisplayName} ({sPolicyInfo.PolicyClass.Name})";
				m_pTextBoxDescription.Text = sPolicyInfo.Description;
				m_sBackup = sPolicyInfo;

				// The required height is simply the control's current height, since these fields
				// do not grow with the data.
				m_heightRequired = Height;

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

		public int HeightRequired => m_heightRequired;

		public string Title
		{
			get
			{
				return CL10nHelper.L10n("ItemDetails.Properties");
			}
		}

		/// <summary>
		/// Saves only when the description differs from the backup; the current name box text is
		/// sent with it. A false result leaves the backup as it was, and an exception quietly
		/// restores the description text.
		/// </summary>
		private void TextBoxDescription_Leave(object sender, EventArgs e)
		{
			TextBox pTextBoxDescription = (TextBox)sender;
			try
			{
				if (pTextBoxDescription.Text != m_sBackup.Description)
				{
					PolicyInfo sPolicyInfo = m_sBackup;
					sPolicyInfo.Description = pTextBoxDescription.Text;
					sPolicyInfo.Name = m_pTextBoxName.Text;

					if (!Service.PolicyUpdate(sPolicyInfo))
					{
						return;
					}

					m_sBackup = sPolicyInfo;
				}
			}
			catch
			{
				pTextBoxDescription.Text = m_sBackup.Description;
			}
		}

		/// <summary>
		/// The button stays disabled while the update runs and is always re-enabled in finally.
		/// Either kind of exception restores both boxes from the backup and shows a message: a
		/// ServiceErrorException shows the server's ErrorMessage entry, and any other exception
		/// shows its own message.
		/// </summary>
		private void ButtonSubmit_Click(object sender, EventArgs e)
		{
			try
			{
				m_pButtonSubmit.Enabled = false;

				PolicyInfo sPolicyInfo = m_sBackup;
				sPolicyInfo.Name = m_pTextBoxName.Text;
				sPolicyInfo.Description = m_pTextBoxDescription.Text;

				if (!Service.PolicyUpdate(sPolicyInfo))
				{
					return;
				}

				m_sBackup = sPolicyInfo;
			}
			catch (ServiceErrorException exc)
			{
				m_pTextBoxDescription.Text = m_sBackup.Description;
				m_pTextBoxName.Text = m_sBackup.Name;

				MessageBox.Show($"Can't update the policy: {exc.ServiceResult["ErrorMessage"]}",
					"Server error:");
			}
			catch (Exception exc)
			{
				m_pTextBoxDescription.Text = m_sBackup.Description;
				m_pTextBoxName.Text = m_sBackup.Name;

				MessageBox.Show($"Can't update the policy: {exc.Message}",
					"Unexpected error:");
			}
			finally
			{
				m_pButtonSubmit.Enabled = true;
			}
		}

		/// <summary>
		/// Mirrors the description handler: it saves only when the name has changed, and on an
		/// exception it restores the name from the backup.
		/// </summary>
		private void m_pTextBoxName_Leave(object sender, EventArgs e)
		{
			var pTextBoxClassName = (TextBox)sender;
			try
			{
				if (pTextBoxClassName.Text != m_sBackup.Name)
				{
					var sPolicyInfo = m_sBackup;
					sPolicyInfo.Name = pTextBoxClassName.Text;
					sPolicyInfo.Description = m_pTextBoxDescription.Text;

					if (!Service.PolicyUpdate(sPolicyInfo))
					{
						return;
					}

					m_sBackup = sPolicyInfo;
				}
			}
			catch
			{
				pTextBoxClassName.Text = m_sBackup.Name;
			}
		}

		private void linkPolicyClassDetails_LinkClicked(
			object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Only a left click opens the details.
			if (e.Button != MouseButtons.Left) return;

			var id = m_sBackup.PolicyClass.Id;

			// The policy-class ID is passed both as the item ID and as the last argument, in the
			// same way PoliciesControl opens a policy.
			IItemDetailsControl pItemDetailsControl =
				new ItemDetailsControl(ControlsConfig.Settings.DataService,
					ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, id,
					ItemType.PolicyClass, id);

			ControlsConfig.Settings.MainFrame.DisplayControl(pItemDetailsControl, DisplayStyle.Document);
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
			m_pLabelID = new Label();
			m_pTextBoxID = new TextBox();
			m_pLabelDescription = new Label();
			m_pTextBoxDescription = new TextBox();
			m_pButtonSubmit = new Button();
			m_pLabelName = new Label();
			m_pTextBoxName = new TextBox();
			m_pTextBoxPolicyClass = new TextBox();
			m_pLabelPolicyClass = new Label();
			linkPolicyClassDetails = new LinkLabel();
			SuspendLayout();

			m_pLabelID.AutoSize = true;
			m_pLabelID.Location = new Point(3, 15);
			m_pLabelID.Name = "m_pLabelID";
			m_pLabelID.Size = new Size(21, 13);
			m_pLabelID.TabIndex = 0;
			m_pLabelID.Text = "ID:";

			m_pTextBoxID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_pTextBoxID.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic, GraphicsUnit.Point, 0);
			m_pTextBoxID.Location = new Point(109, 12);
			m_pTextBoxID.Name = "m_pTextBoxID";
			m_pTextBoxID.ReadOnly = true;
			m_pTextBoxID.Size = new Size(354, 20);
			m_pTextBoxID.TabIndex = 1;

			m_pLabelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
				AnchorStyles.Left | AnchorStyles.Right;
			m_pLabelDescription.AutoSize = true;
			m_pLabelDescription.Location = new Point(3, 97);
			m_pLabelDescription.Name = "m_pLabelDescription";
			m_pLabelDescription.Size = new Size(63, 13);
			m_pLabelDescription.TabIndex = 6;
			m_pLabelDescription.Text = "Description:";

			m_pTextBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom |
				AnchorStyles.Left | AnchorStyles.Right;
			m_pTextBoxDescription.Location = new Point(109, 97);
			m_pTextBoxDescription.Multiline = true;
			m_pTextBoxDescription.Name = "m_pTextBoxDescription";
			m_pTextBoxDescription.Size = new Size(354, 36);
			m_pTextBoxDescription.TabIndex = 7;
			m_pTextBoxDescription.Leave += new EventHandler(TextBoxDescription_Leave);

			m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_pButtonSubmit.Location = new Point(388, 134);
			m_pButtonSubmit.Name = "m_pButtonSubmit";
			m_pButtonSubmit.Size = new Size(75, 23);
			m_pButtonSubmit.TabIndex = 8;
			m_pButtonSubmit.Text = "Save";
			m_pButtonSubmit.UseVisualStyleBackColor = true;
			m_pButtonSubmit.Click += new EventHandler(ButtonSubmit_Click);

			m_pLabelName.AutoSize = true;
			m_pLabelName.Location = new Point(3, 43);
			m_pLabelName.Name = "m_pLabelName";
			m_pLabelName.Size = new Size(38, 13);
			m_pLabelName.TabIndex = 2;
			m_pLabelName.Text = "Name:";

			m_pTextBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_pTextBoxName.BackColor = SystemColors.Window;
			m_pTextBoxName.Location = new Point(109, 40);
			m_pTextBoxName.Name = "m_pTextBoxName";
			m_pTextBoxName.Size = new Size(354, 20);
			m_pTextBoxName.TabIndex = 3;
			m_pTextBoxName.Leave += new EventHandler(m_pTextBoxName_Leave);

			m_pTextBoxPolicyClass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_pTextBoxPolicyClass.BackColor = SystemColors.Control;
			m_pTextBoxPolicyClass.Location = new Point(109, 68);
			m_pTextBoxPolicyClass.Name = "m_pTextBoxPolicyClass";
			m_pTextBoxPolicyClass.ReadOnly = true;
			m_pTextBoxPolicyClass.Size = new Size(281, 20);
			m_pTextBoxPolicyClass.TabIndex = 5;

			m_pLabelPolicyClass.AutoSize = true;
			m_pLabelPolicyClass.Location = new Point(3, 71);
			m_pLabelPolicyClass.Name = "m_pLabelPolicyClass";
			m_pLabelPolicyClass.Size = new Size(65, 13);
			m_pLabelPolicyClass.TabIndex = 4;
			m_pLabelPolicyClass.Text = "Policy class:";

			linkPolicyClassDetails.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			linkPolicyClassDetails.AutoSize = true;
			linkPolicyClassDetails.Location = new Point(396, 71);
			linkPolicyClassDetails.Name = "linkPolicyClassDetails";
			linkPolicyClassDetails.Size = new Size(67, 13);
			linkPolicyClassDetails.TabIndex = 9;
			linkPolicyClassDetails.TabStop = true;
			linkPolicyClassDetails.Text = "Show details";
			linkPolicyClassDetails.LinkClicked +=
				new LinkLabelLinkClickedEventHandler(linkPolicyClassDetails_LinkClicked);

			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(linkPolicyClassDetails);
			Controls.Add(m_pTextBoxPolicyClass);
			Controls.Add(m_pLabelPolicyClass);
			Controls.Add(m_pTextBoxName);
			Controls.Add(m_pLabelName);
			Controls.Add(m_pButtonSubmit);
			Controls.Add(m_pTextBoxDescription);
			Controls.Add(m_pLabelDescription);
			Controls.Add(m_pTextBoxID);
			Controls.Add(m_pLabelID);
			MinimumSize = new Size(270, 158);
			Name = "PropertiesControl";
			Size = new Size(466, 158);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
