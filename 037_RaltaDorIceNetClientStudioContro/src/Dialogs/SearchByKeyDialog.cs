/*
 * Shows a modal dialog that finds an object or a folder by a key the user types. The radio buttons
 * choose the kind, with Object checked at start. Find checks the key and routes it to FindObject
 * or FindFolder. Each asks the data service for the info, raises its found event with the item's
 * id, stores the info for SearchResult and closes with OK. On a ServiceErrorException it shows a
 * message and stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI.Utils; 
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Controls.Common;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	/// <summary>
	/// Dialog that looks up an object or folder by its key.
	/// </summary>
	public class SearchByKeyDialog : Form
	{
		/// <summary>
		/// Receives the ObjectInfo or FolderInfo from a successful lookup; stays null until one
		/// succeeds.
		/// </summary>
		private object		m_pSearchResult		= null;
		/// <summary>
		/// Assigned inside FindObject or FindFolder before the service call, so it names the
		/// attempted kind even after a failure.
		/// </summary>
		private ItemType	m_selectedType;

		private System.ComponentModel.IContainer	components	= null;
		private System.Windows.Forms.Label			labelKey;
		private System.Windows.Forms.Button			buttonFind;
		private System.Windows.Forms.RadioButton	radioButtonFolder;
		private System.Windows.Forms.RadioButton	radioButtonObject;
		private System.Windows.Forms.ComboBox		comboBoxFindKey;
		private System.Windows.Forms.Button			buttonCancel;

		/// <summary>
		/// Gets the search result.
		/// </summary>
		/// <value>The search result.</value>
		public object SearchResult{ get{ return m_pSearchResult; } }
		/// <summary>
		/// Gets the item type.
		/// </summary>
		/// <value>The item type.</value>
		public ItemType ItemType { get{ return m_selectedType;  } }

		/// <summary>
		/// Occurs when [object found by key].
		/// </summary>
		public event ObjectEventHandler ObjectFoundByKey;
		/// <summary>
		/// Occurs when [folder found by key].
		/// </summary>
		public event FolderEventHandler FolderFoundByKey;

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchByKeyDialog"/> class.
		/// </summary>
		public SearchByKeyDialog()
		{
			InitializeComponent();

			this.Text                     = CL10nHelper.L10n ( "Control.KeysSearch");
			buttonFind.Text = CL10nHelper.L10n("General.Find");
            buttonCancel.Text = CL10nHelper.L10n("Button.Cancel");
			// The localized caption gets a trailing colon to match the label's layout text.
			labelKey.Text = CL10nHelper.L10n("Label.Key") + ":";
			radioButtonFolder.Text = CL10nHelper.L10n("Label.Folder");
			radioButtonObject.Text = CL10nHelper.L10n("Label.Object");

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose ( );
			}
			base.Dispose ( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.labelKey = new System.Windows.Forms.Label();
			this.buttonFind = new System.Windows.Forms.Button();
			this.radioButtonFolder = new System.Windows.Forms.RadioButton();
			this.radioButtonObject = new System.Windows.Forms.RadioButton();
			this.comboBoxFindKey = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelKey
			// 
			this.labelKey.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelKey.Location = new System.Drawing.Point(12, 9);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(55, 21);
			this.labelKey.TabIndex = 1;
			this.labelKey.Text = "Key:";
			this.labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonFind
			// 
			this.buttonFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonFind.Location = new System.Drawing.Point(92, 89);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(88, 24);
			this.buttonFind.TabIndex = 5;
			this.buttonFind.Text = "Find";
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			// 
			// radioButtonFolder
			// 
			this.radioButtonFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonFolder.Location = new System.Drawing.Point(75, 60);
			this.radioButtonFolder.Name = "radioButtonFolder";
			this.radioButtonFolder.Size = new System.Drawing.Size(88, 24);
			this.radioButtonFolder.TabIndex = 4;
			this.radioButtonFolder.Text = "Folder";
			// 
			// radioButtonObject
			// 
			this.radioButtonObject.Checked = true;
			this.radioButtonObject.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonObject.Location = new System.Drawing.Point(12, 60);
			this.radioButtonObject.Name = "radioButtonObject";
			this.radioButtonObject.Size = new System.Drawing.Size(80, 24);
			this.radioButtonObject.TabIndex = 3;
			this.radioButtonObject.TabStop = true;
			this.radioButtonObject.Text = "Object";
			// 
			// comboBoxFindKey
			// 
			this.comboBoxFindKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxFindKey.Location = new System.Drawing.Point(12, 33);
			this.comboBoxFindKey.Name = "comboBoxFindKey";
			this.comboBoxFindKey.Size = new System.Drawing.Size(262, 21);
			this.comboBoxFindKey.TabIndex = 2;
			this.comboBoxFindKey.Text = "...";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(186, 89);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 24);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.m_pButtonCancel_Click);
			// 
			// SearchByKeyDialog
			// 
			this.AcceptButton = this.buttonFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(286, 125);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelKey);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.radioButtonFolder);
			this.Controls.Add(this.radioButtonObject);
			this.Controls.Add(this.comboBoxFindKey);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchByKeyDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SearchByKeyDialog";
			this.Load += new System.EventHandler(this.SearchByKeyDialog_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private void buttonFind_Click(object sender, System.EventArgs e)
		{
			// The combo box is editable, so Text is whatever was typed; only null or empty is
			// rejected, which keeps the dialog open.
			if ( true == String.IsNullOrEmpty ( comboBoxFindKey.Text ) )
			{
				MessageBox.Show(
					"Please enter key!", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

				return;
			}

			// Any state other than Folder checked, including the initial one, searches objects.
			if (radioButtonFolder.Checked)
				FindFolder(comboBoxFindKey.Text);
			else
				FindObject(comboBoxFindKey.Text);


		}

		private void FindObject(string keyId)
		{
			try
			{
				// Set first so ItemType matches this search even if the lookup throws.
				m_selectedType = ItemType.Object;

				ObjectInfo pSearchedObject = default(ObjectInfo);
				ControlsConfig.Settings.DataService.ObjectGetInfoByKey(keyId, out pSearchedObject);

				// Raised after the lookup returns and before the dialog closes, so subscribers get
				// the found id while the dialog is still shown; skipped when no one subscribed.
				if ( ObjectFoundByKey != null )
				{
					ObjectFoundByKey(this, new ObjectEventArgs(pSearchedObject.Id));
				}

				m_pSearchResult = pSearchedObject;

				// Closes the modal dialog, and ShowDialog returns OK.
				DialogResult	= DialogResult.OK;
			}
			catch ( ServiceErrorException )
			{
				// Keeps the dialog open; the found event is not raised and the earlier result is
				// kept.
				DialogResult	= DialogResult.None;

				MessageBox.Show ( "Object with key [" + keyId + "] wasn't found.", "Find Object" );
			}
		}

		private void FindFolder(string keyId)
		{
			try
			{
				m_selectedType = ItemType.Folder;

				FolderInfo pSearchedFolder = default(FolderInfo);

				ControlsConfig.Settings.DataService.FolderGetInfoByKey(keyId, out pSearchedFolder);

				if ( FolderFoundByKey != null )
				{
					// Same order as FindObject: subscribers hear the folder id before the result
					// is stored and the dialog closes.
					FolderFoundByKey(this, new FolderEventArgs(pSearchedFolder.Id));
				}

				m_pSearchResult = pSearchedFolder;

				DialogResult	= DialogResult.OK;
			}
			catch ( ServiceErrorException )
			{
				DialogResult	= DialogResult.None;

				MessageBox.Show ( "Folder with key [" + keyId + "] wasn't found.", "Find Folder" );
			}
		}

		private void SearchByKeyDialog_Load ( object sender, EventArgs e )
		{
			this.ApplyStyle ( );

			this.Icon = Properties.Resources.App;
		}
		void m_pButtonCancel_Click(object sender, EventArgs e)
		{
			// This button is also the CancelButton with DialogResult Cancel, so the dialog ends
			// with Cancel and no new result.
			Close ( );
		}
	}
}
