/*
 * Lets the user pick parties listed by the data service and includes each picked one into the
 * party whose id the constructor receives. The constructor stores that id and fills the list
 * through ShowUsers, so the service is queried as soon as the dialog is created. The Add click
 * calls PartyInclude once per selected row, using the PartyInfo kept in each item's Tag. It then
 * exposes the processed parties through SelectedParties.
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

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	public class UsersIncludeDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Button m_pAdd;
		private System.Windows.Forms.Button m_pCancel;
		private System.Windows.Forms.Label label1;
		private string PartyId;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Stays null until Add is clicked; after a failure it holds only the parties included
		/// before the exception.
		/// </summary>
		private List<PartyInfo> m_aSelectedParties;
		public List<PartyInfo> SelectedParties
		{
			get { return m_aSelectedParties; }
		}

		public UsersIncludeDialog( string partyId )
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// PartyId must be set before Add can be clicked, since every PartyInclude call passes
			// it as the target party.
			PartyId = partyId;
			listView1.SmallImageList = CImageHelper.ImageList;
			ShowUsers();
		}

		public void ShowUsers()
		{
			PartyInfo[] pInfos = null;

			ControlsConfig.Settings.DataService.PartyGetList( PartyRole.None, "no mather", out pInfos );

			foreach (PartyInfo sInfo in pInfos)
			{
				ListViewItem pItem = new ListViewItem();
				pItem.Text = sInfo.Name;
				// Roles get the R marker and groups get G; every other party type falls back to U
				// with the user image. The marker and description become sub-items 1 and 2, while
				// the designer declares only the name column.
				if (sInfo.PartyType == PartyType.Role)
				{
					pItem.ImageIndex = CImageHelper.GetIndex("System-Role");
					pItem.SubItems.Add("R");
					pItem.SubItems.Add(sInfo.Description);
				}
				else if (sInfo.PartyType == PartyType.Group)
				{
					pItem.ImageIndex = CImageHelper.GetIndex("System-Group");
					pItem.SubItems.Add("G");
					pItem.SubItems.Add(sInfo.Description);
				}
				else
				{
					pItem.ImageIndex = CImageHelper.GetIndex("System-User");
					pItem.SubItems.Add("U");
					pItem.SubItems.Add(sInfo.Description);
				}
				// The Tag carries the whole PartyInfo, so the Add handler can read its Id without
				// a second lookup.
				pItem.Tag = sInfo;
				listView1.Items.Add( pItem );
			}
		}

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            components = new Container();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new ImageList(this.components);
            this.m_pAdd = new System.Windows.Forms.Button();
            this.m_pCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            SuspendLayout();

            listView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            listView1.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
            listView1.Location = new System.Drawing.Point(8, 24);
            listView1.Name = "listView1";
            listView1.Size = new System.Drawing.Size(361, 240);
            listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            listView1.TabIndex = 0;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = System.Windows.Forms.View.Details;

            columnHeader1.Text = "Teams/Users";
            columnHeader1.Width = 357;

            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            imageList1.ImageSize = new Size(16, 16);
            imageList1.TransparentColor = Color.Transparent;

            m_pAdd.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            m_pAdd.DialogResult = DialogResult.OK;
            m_pAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_pAdd.Location = new System.Drawing.Point(163, 272);
            m_pAdd.Name = "m_pAdd";
            m_pAdd.Size = new System.Drawing.Size(100, 24);
            m_pAdd.TabIndex = 1;
            m_pAdd.Text = "Add";
            m_pAdd.Click += new System.EventHandler(this.m_pAdd_Click);

            m_pCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            m_pCancel.DialogResult = DialogResult.Cancel;
            m_pCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            m_pCancel.Location = new System.Drawing.Point(269, 272);
            m_pCancel.Name = "m_pCancel";
            m_pCancel.Size = new System.Drawing.Size(100, 24);
            m_pCancel.TabIndex = 2;
            m_pCancel.Text = "Cancel";

            label1.Location = new System.Drawing.Point(8, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(168, 16);
            label1.TabIndex = 3;
            label1.Text = "Select users/ teams to include:";

            AcceptButton = m_pAdd;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = m_pCancel;
            ClientSize = new System.Drawing.Size(379, 303);
            ControlBox = false;
            Controls.Add(listView1);
            Controls.Add(label1);
            Controls.Add(m_pCancel);
            Controls.Add(m_pAdd);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "UsersIncludeDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Users include";
            Load += new System.EventHandler(this.UsersIncludeDialog_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(this.UsersIncludeDialog_KeyDown);
            ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// Resolves an image index in three steps: first the local cache, then a fetch from the
		/// service whose image is added to the cache, and finally the System-NA image if the fetch
		/// or the add throws.
		/// </summary>
		public int GetImageIndex(string imageId)
		{
			try
			{
				return CImageHelper.GetIndex(imageId);
			}
			catch
			{
				try
				{
					Image rImage;
					ControlsConfig.Settings.DataService.ServiceGetImage( imageId, out rImage );
					CImageHelper.AddImage( imageId, rImage );

					return CImageHelper.GetIndex(imageId);
				}
				catch( Exception )
				{
					return CImageHelper.GetIndex("System-NA");
				}
			}
		}

		private void UsersIncludeDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Closing a modal form this way leaves DialogResult as Cancel.
			if( e.KeyCode == System.Windows.Forms.Keys.Escape )
				Close();
		}

		private void UsersIncludeDialog_Load(object sender, System.EventArgs e)
		{
			UI.Utils.StyleExtender.ApplyStyle( this );
			Icon = Properties.Resources.App;
		}

		private void m_pAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A fresh list on each click, so a retry does not keep parties from an earlier
				// attempt.
				m_aSelectedParties = new List<PartyInfo>();
				foreach (ListViewItem pItem in listView1.SelectedItems)
				{
					PartyInfo sInfo = (PartyInfo)pItem.Tag;
					ControlsConfig.Settings.DataService.PartyInclude(
						PartyId, sInfo.Id
						);
					m_aSelectedParties.Add( sInfo );
				}
				DialogResult = DialogResult.OK;
			}
			catch (ServiceErrorException ex)
			{
				// Cancel closes the dialog, but PartyInclude calls that already succeeded in the
				// loop stay applied on the server.
				DialogResult = DialogResult.Cancel;
				MessageBox.Show("Can't include user: "+ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
			}
			catch (Exception ex)
			{
				DialogResult = DialogResult.Cancel;
				MessageBox.Show("Can't include user: "+ex.Message, "Unexpected error:");
			}
		}
	}
}
