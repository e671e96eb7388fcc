/*
 * Asks the user to choose an authorization level for one party on one item, then records it
 * through the data service. The constructor loads the available levels into a list and preselects
 * the first. The Authorize button maps the selected list position back to a level value and calls
 * AuthAdd. On success it builds the AuthRecord exposed through AddedAuthRecord. The subfolder
 * option is shown only for folders.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	public class AuthLevelGetDialog : System.Windows.Forms.Form
	{
		#region Data members

		private System.Windows.Forms.Button m_pOK;
		private System.Windows.Forms.Button m_pCancel;
		private System.Windows.Forms.Label m_pInheritLabel;
		private System.Windows.Forms.CheckBox m_pInherit;
		private System.ComponentModel.Container components;
		private Studio.WebProxy.AuthItemType m_pAuthItemType;
		private string m_itemId;
		private Studio.WebProxy.PartyInfo m_sPartyInfo;
		/// <summary>
		/// Levels kept in the order received; list box item n was added from m_aLevels[n].
		/// </summary>
		private Studio.WebProxy.AuthLevelInfo[] m_aLevels;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox m_lbRights;

		/// <summary>
		/// Remains null unless AuthAdd has succeeded.
		/// </summary>
		private Studio.WebProxy.AuthRecord m_sAuthRecord;
		#endregion

		#region Public Properties

		/// <summary>
		/// Read this only after the dialog returns OK; otherwise it is null.
		/// </summary>
		public Studio.WebProxy.AuthRecord AddedAuthRecord
		{
			get
			{
				return m_sAuthRecord;
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AuthLevelGetDialog(Studio.WebProxy.PartyInfo sPartyInfo, Studio.WebProxy.AuthItemType pAuthItemType, string itemId)
		{
			m_sPartyInfo = sPartyInfo;
			m_pAuthItemType = pAuthItemType;
			m_itemId = itemId;

			InitializeComponent();

			// The checkbox and its label start hidden, so only folder items can set the inherit
			// flag.
			if(m_pAuthItemType == Studio.WebProxy.AuthItemType.Folder)
			{
				//Inheritance avail just for folders
				m_pInheritLabel.Visible = true;
				m_pInherit.Visible = true;
			}

			groupBox1.Text = "You are about to authorize user/ team " + m_sPartyInfo.Name + " with access:";

			InitializeRightsLevels();

			groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Data acces

		/// <summary>
		/// Relies on the list and the array sharing order. For example, selecting the third list
		/// entry returns m_aLevels[2].Authorization.
		/// </summary>
		public int GetAuthorizationLevel()
		{
			int nAuthLevel;
			
			int nItem = m_lbRights.SelectedIndex;
			nAuthLevel = m_aLevels[nItem].Authorization;

			return nAuthLevel;
		}
		#endregion

		#region Auto generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_pInheritLabel = new System.Windows.Forms.Label();
			this.m_pInherit = new System.Windows.Forms.CheckBox();
			this.m_pOK = new System.Windows.Forms.Button();
			this.m_pCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_lbRights = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// m_pInheritLabel
			// 
			this.m_pInheritLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_pInheritLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pInheritLabel.Location = new System.Drawing.Point(41, 233);
			this.m_pInheritLabel.Name = "m_pInheritLabel";
			this.m_pInheritLabel.Size = new System.Drawing.Size(152, 17);
			this.m_pInheritLabel.TabIndex = 1;
			this.m_pInheritLabel.Text = "Apply changes to subfolders";
			this.m_pInheritLabel.Visible = false;
			// 
			// m_pInherit
			// 
			this.m_pInherit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_pInherit.Location = new System.Drawing.Point(20, 233);
			this.m_pInherit.Name = "m_pInherit";
			this.m_pInherit.Size = new System.Drawing.Size(16, 16);
			this.m_pInherit.TabIndex = 2;
			this.m_pInherit.Visible = false;
			// 
			// m_pOK
			// 
			this.m_pOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_pOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pOK.Location = new System.Drawing.Point(8, 264);
			this.m_pOK.Name = "m_pOK";
			this.m_pOK.Size = new System.Drawing.Size(104, 24);
			this.m_pOK.TabIndex = 3;
			this.m_pOK.Text = "Authorize";
			this.m_pOK.Click += new System.EventHandler(this.m_pOK_Click);
			// 
			// m_pCancel
			// 
			this.m_pCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_pCancel.Location = new System.Drawing.Point(207, 264);
			this.m_pCancel.Name = "m_pCancel";
			this.m_pCancel.Size = new System.Drawing.Size(97, 24);
			this.m_pCancel.TabIndex = 4;
			this.m_pCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.groupBox1.Location = new System.Drawing.Point(8, 50);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(296, 208);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			// 
			// m_lbRights
			// 
			this.m_lbRights.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lbRights.FormattingEnabled = true;
			this.m_lbRights.Location = new System.Drawing.Point(13, 38);
			this.m_lbRights.Name = "m_lbRights";
			this.m_lbRights.Size = new System.Drawing.Size(286, 173);
			this.m_lbRights.TabIndex = 0;
			// 
			// AuthLevelGetDialog
			// 
			this.AcceptButton = this.m_pOK;
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_pCancel;
			this.ClientSize = new System.Drawing.Size(320, 299);
			this.Controls.Add(this.m_lbRights);
			this.Controls.Add(this.m_pInherit);
			this.Controls.Add(this.m_pInheritLabel);
			this.Controls.Add(this.m_pCancel);
			this.Controls.Add(this.m_pOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AuthLevelGetDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Authorize user";
			this.Load += new System.EventHandler(this.AuthLevelGetDialog_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AuthLevelGetDialog_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		#region Implementation

		private void InitializeRightsLevels()
		{
			// If the service reports failure, the list stays empty and nothing is selected.
			if (!Studio.UI.Configuration.ControlsConfig.Settings.DataService.AuthGetLevels(out m_aLevels))
			{
				return;
			}

			foreach(Studio.WebProxy.AuthLevelInfo sCurrentObj in m_aLevels)
			{
				m_lbRights.Items.Add(sCurrentObj.Name);
			}

			if (m_aLevels.Length > 0)
			{
				// Preselects the first level so that the Authorize button has a selection to read.
				m_lbRights.SetSelected(0, true);
			}
		}
		#endregion

		#region Form events

		private void AuthLevelGetDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

		private void AuthLevelGetDialog_Load(object sender, System.EventArgs e)
		{
			Studio.UI.Utils.StyleExtender.ApplyStyle(this);
			this.Icon = Studio.Controls.Properties.Resources.App;
		}

		private void m_pOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				int nAuthLevel = GetAuthorizationLevel();

				// For non-folder items the checkbox stays hidden and unchecked, so false is passed
				// as the inherit flag.
				if (!Studio.UI.Configuration.ControlsConfig.Settings.DataService.AuthAdd(m_pAuthItemType, m_itemId, m_sPartyInfo.Id, nAuthLevel, m_pInherit.Checked))
				{
					// AuthAdd returning false closes the dialog with Cancel and no record is
					// built.
					this.DialogResult = DialogResult.Cancel;
					return;
				}

				// The record is filled from the party passed to the constructor and the level just
				// granted, so the caller can show it without querying the service again.
				m_sAuthRecord = new AuthRecord();
				m_sAuthRecord.PartyId = m_sPartyInfo.Id;
				m_sAuthRecord.PartyName = m_sPartyInfo.Name;
				m_sAuthRecord.Authorization = nAuthLevel;
				m_sAuthRecord.PartyType = m_sPartyInfo.PartyType;

				this.DialogResult = DialogResult.OK;
			}
			catch (ServiceErrorException ex)
			{
				// Service errors close the dialog with Cancel and show the server's ErrorMessage
				// entry.
				this.DialogResult = DialogResult.Cancel;

				MessageBox.Show("Can't drop item: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch(Exception ex)
			{
				// Any other exception also closes with Cancel and shows its message.
				this.DialogResult = DialogResult.Cancel;

				MessageBox.Show("Can't drop item: " + ex.Message, "Unexpected error:");
			}

		}
		#endregion
	}
}
