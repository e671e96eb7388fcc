/*
 * Shows a modal dialog where the user picks Object, Folder or Relationship and types an id, then
 * fetches that item's info from the data service in ControlsConfig. The constructor localizes the
 * captions, fills the type list and focuses the id box; the Find click handler does the lookup. On
 * success the info is stored for SearchResult and the dialog closes with OK. On a
 * ServiceErrorException it shows a message and stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;


namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	/// <summary>
	/// Dialog that looks up an object, folder or relationship by its id.
	/// </summary>
	public class SearchByIdDialog : Form
	{	
		/// <summary>
		/// Holds the ObjectInfo, FolderInfo or RelationshipInfo from a successful lookup; it stays
		/// null until a Find succeeds and is left unchanged when one fails.
		/// </summary>
		private object		m_pSearchResult		= null;
		/// <summary>
		/// Set from the combo box at the start of each Find, before the lookup, so ItemType reports
		/// the attempted type even when the lookup fails.
		/// </summary>
		private ItemType	m_selectedType;

		private System.ComponentModel.IContainer	components	= null;
		private System.Windows.Forms.Label			m_pLabelId;
		private System.Windows.Forms.Label			m_pLabelItemType;
		private System.Windows.Forms.Button			m_pButtonFind;
		private System.Windows.Forms.TextBox		m_ptextBoxId;
		private System.Windows.Forms.ComboBox		m_pComboBoxTypes;
		private System.Windows.Forms.Button			m_pButtonCancel;

		/// <summary>
		/// Gets the search result.
		/// </summary>
		/// <value>The search result.</value>
		public object           SearchResult             { get{ return m_pSearchResult; } }
		/// <summary>
		/// Gets the item type.
		/// </summary>
		/// <value>The item type.</value>
		public ItemType         ItemType                 { get{ return m_selectedType;  } }

		#region Constructors / Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchByIdDialog"/> class.
		/// </summary>
		public SearchByIdDialog()
		{
			InitializeComponent();

			this.Text                     = CL10nHelper.L10n ( "Control.SearchById" );

			m_pLabelId.Text  			  = CL10nHelper.L10n ( "General.Id"   );
            m_pLabelItemType.Text         = CL10nHelper.L10n ( "ContextMenu.Item"   );
            m_pButtonFind.Text   		  = CL10nHelper.L10n ( "General.Find" );
            m_pButtonCancel.Text		  = CL10nHelper.L10n ( "Button.Cancel");

			// Must come after InitializeComponent, which creates the combo box; preselecting an
			// entry means SelectedItem is never null when Find is clicked.
			PrepareTypesComboBox ( );

			m_ptextBoxId.Select	();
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

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_pLabelId = new System.Windows.Forms.Label();
			this.m_pLabelItemType = new System.Windows.Forms.Label();
			this.m_pButtonFind = new System.Windows.Forms.Button();
			this.m_ptextBoxId = new System.Windows.Forms.TextBox();
			this.m_pComboBoxTypes = new System.Windows.Forms.ComboBox();
			this.m_pButtonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_pLabelId
			// 
			this.m_pLabelId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pLabelId.AutoSize = true;
			this.m_pLabelId.Location = new System.Drawing.Point(9, 53);
			this.m_pLabelId.Name = "m_pLabelId";
			this.m_pLabelId.Size = new System.Drawing.Size(16, 13);
			this.m_pLabelId.TabIndex = 3;
			this.m_pLabelId.Text = "Id";
			// 
			// m_pLabelItemType
			// 
			this.m_pLabelItemType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pLabelItemType.AutoSize = true;
			this.m_pLabelItemType.Location = new System.Drawing.Point(9, 4);
			this.m_pLabelItemType.Name = "m_pLabelItemType";
			this.m_pLabelItemType.Size = new System.Drawing.Size(51, 13);
			this.m_pLabelItemType.TabIndex = 1;
			this.m_pLabelItemType.Text = "ItemType";
			// 
			// m_pButtonFind
			// 
			this.m_pButtonFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pButtonFind.Location = new System.Drawing.Point(104, 115);
			this.m_pButtonFind.Name = "m_pButtonFind";
			this.m_pButtonFind.Size = new System.Drawing.Size(93, 23);
			this.m_pButtonFind.TabIndex = 5;
			this.m_pButtonFind.Text = "Find";
			this.m_pButtonFind.UseVisualStyleBackColor = true;
			this.m_pButtonFind.Click += new System.EventHandler(this.m_pButtonFind_Click);
			// 
			// m_ptextBoxId
			// 
			this.m_ptextBoxId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_ptextBoxId.Location = new System.Drawing.Point(12, 73);
			this.m_ptextBoxId.Name = "m_ptextBoxId";
			this.m_ptextBoxId.Size = new System.Drawing.Size(284, 20);
			this.m_ptextBoxId.TabIndex = 4;
			// 
			// m_pComboBoxTypes
			// 
			this.m_pComboBoxTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_pComboBoxTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_pComboBoxTypes.FormattingEnabled = true;
			this.m_pComboBoxTypes.Location = new System.Drawing.Point(12, 24);
			this.m_pComboBoxTypes.Name = "m_pComboBoxTypes";
			this.m_pComboBoxTypes.Size = new System.Drawing.Size(284, 21);
			this.m_pComboBoxTypes.TabIndex = 2;
			// 
			// m_pButtonCancel
			// 
			this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_pButtonCancel.Location = new System.Drawing.Point(203, 115);
			this.m_pButtonCancel.Name = "m_pButtonCancel";
			this.m_pButtonCancel.Size = new System.Drawing.Size(93, 23);
			this.m_pButtonCancel.TabIndex = 6;
			this.m_pButtonCancel.Text = "Cancel";
			this.m_pButtonCancel.UseVisualStyleBackColor = true;
			this.m_pButtonCancel.Click += new System.EventHandler(this.m_pButtonCancel_Click);
			// 
			// SearchByIdDialog
			// 
			this.AcceptButton = this.m_pButtonFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_pButtonCancel;
			this.ClientSize = new System.Drawing.Size(311, 150);
			this.Controls.Add(this.m_pButtonCancel);
			this.Controls.Add(this.m_pLabelId);
			this.Controls.Add(this.m_pLabelItemType);
			this.Controls.Add(this.m_pButtonFind);
			this.Controls.Add(this.m_ptextBoxId);
			this.Controls.Add(this.m_pComboBoxTypes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchByIdDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SearchByIdDialog";
			this.Load += new System.EventHandler(this.SearchByIdDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Adds the three enum values in this order; the DropDownList style limits the user to
		/// these values, and index 0 makes Object the default.
		/// </summary>
		private void PrepareTypesComboBox ( )
		{
			m_pComboBoxTypes.Items.Add ( ItemType.Object );
			m_pComboBoxTypes.Items.Add ( ItemType.Folder );
			m_pComboBoxTypes.Items.Add ( ItemType.Relationship );

			m_pComboBoxTypes.SelectedIndex = 0;
		}

		private void m_pButtonFind_Click(object sender, System.EventArgs e)
		{
			// Only null or empty text is rejected; an id made only of spaces is still sent to the
			// service.
			if ( true == String.IsNullOrEmpty ( m_ptextBoxId.Text ) )
			{
				MessageBox.Show ( "Please enter id!", CL10nHelper.L10n ( "General.Note" ),
					MessageBoxButtons.OK, MessageBoxIcon.Warning );

				// Leaving without setting DialogResult keeps the modal dialog open so the user can
				// correct the id.
				return;
			}
			
			string  	pIdStr         = m_ptextBoxId.Text;
			// SelectedItem holds the enum value added in PrepareTypesComboBox, so it casts
			// straight back to ItemType.
			m_selectedType             = ( ItemType ) m_pComboBoxTypes.SelectedItem;

			try
			{
				switch ( m_selectedType )
				{
                    case ItemType.Object:
                        {
                            ObjectInfo pObject = default(ObjectInfo);
                            // The service fills the out parameter; a failed lookup surfaces as the
                            // ServiceErrorException caught below, so the result is assigned only
                            // after the call returns.
                            ControlsConfig.Settings.DataService.ObjectGetInfo(pIdStr, out pObject);
                            m_pSearchResult = pObject;
                            break;
                        }
                    case ItemType.Folder:
                        {
                            FolderInfo pFolder = default(FolderInfo);
                            ControlsConfig.Settings.DataService.FolderGetInfo(pIdStr, out pFolder);
                            m_pSearchResult = pFolder;
                            break;
                        }
                    case ItemType.Relationship:
                        {
                            RelationshipInfo pRole = default(RelationshipInfo);
                            ControlsConfig.Settings.DataService.RelationshipGetInfo(pIdStr, out pRole);
                            m_pSearchResult = pRole;
                            break;
                        }
				}
	
				// Setting DialogResult on a modal form closes it, and ShowDialog returns OK;
				// callers then read SearchResult and ItemType.
				DialogResult	= DialogResult.OK;
			}
			catch ( ServiceErrorException )
			{
				// None keeps the dialog open; exceptions of any other type are not caught here and
				// leave the click handler.
				DialogResult	= DialogResult.None;

				MessageBox.Show ( m_selectedType.ToString ( ) + " with id [" + pIdStr + "] wasn't found.", "Find Object" );
			}
		}

		private void SearchByIdDialog_Load ( object sender, EventArgs e )
		{
			this.ApplyStyle ( );

			this.Icon = Properties.Resources.App;
		}

		void m_pButtonCancel_Click(object sender, EventArgs e)
		{
			// The button is also the form's CancelButton with DialogResult Cancel, so a click or
			// Escape ends the dialog with Cancel and no new result.
			Close ( );
		}
		#endregion
	}
}
