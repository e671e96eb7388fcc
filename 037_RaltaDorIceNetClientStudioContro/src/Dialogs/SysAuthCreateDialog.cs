/*
 * Collects a name and description for a new profile and asks the configured data service to create
 * it. On success it closes with DialogResult OK and exposes the created item through
 * SysAuthItemInfo. The Create button, the Enter key and the AcceptButton all lead into
 * CreateSysAuth, which checks the name, calls the service and sets DialogResult. The caller should
 * read SysAuthItemInfo only after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;


namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
	public class SysAuthCreateDialog : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button m_pButtonCreate;
        private System.Windows.Forms.Button m_pButtonCancel;
        public System.Windows.Forms.TextBox m_pTextBoxName;
        public System.Windows.Forms.TextBox m_pTextBoxDescr;
        private Label label1;
        private Label label2;

        /// <summary>
        /// Stays null until a create call returns a non-null id; it is then built from that id and
        /// the two text box values.
        /// </summary>
        private WebProxy.SysAuthItemInfo m_sSysAuthItemInfo;
        public WebProxy.SysAuthItemInfo SysAuthItemInfo
        {
            get
            {
                return m_sSysAuthItemInfo;
            }
        }

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SysAuthCreateDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			// Runs after InitializeComponent, so the localized title replaces the designer's
			// placeholder text.
			this.Text = CL10nHelper.L10n("ContextMenu.CreateProfile");
		}

        /// Die verwendeten Ressourcen bereinigen.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.m_pButtonCreate = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxDescr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_pButtonCreate
            // 
            this.m_pButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCreate.Location = new System.Drawing.Point(136, 120);
            this.m_pButtonCreate.Name = "m_pButtonCreate";
            this.m_pButtonCreate.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCreate.TabIndex = 5;
            this.m_pButtonCreate.Text = "Create";
            this.m_pButtonCreate.Click += new System.EventHandler(this.m_pButtonCreate_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(232, 120);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.m_pButtonCancel.TabIndex = 6;
            this.m_pButtonCancel.Text = "Cancel";
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(8, 32);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(312, 20);
            this.m_pTextBoxName.TabIndex = 2;
            // 
            // m_pTextBoxDescr
            // 
            this.m_pTextBoxDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescr.Location = new System.Drawing.Point(8, 88);
            this.m_pTextBoxDescr.Name = "m_pTextBoxDescr";
            this.m_pTextBoxDescr.Size = new System.Drawing.Size(312, 20);
            this.m_pTextBoxDescr.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(312, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Profile Name";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(312, 24);
            this.label2.TabIndex = 3;
            this.label2.Text = "Profile Description";
            // 
            // SysAuthCreateDialog
            // 
            this.AcceptButton = this.m_pButtonCreate;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(330, 152);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_pTextBoxDescr);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonCreate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SysAuthCreateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SysAuthCreateDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SysAuthCreateDialog_Closing);
            this.Load += new System.EventHandler(this.SysAuthCreateDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SysAuthCreateDialog_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void SysAuthCreateDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape closes the dialog without calling the service.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                Close();
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                CreateSysAuth();
            }
        }

        private void SysAuthCreateDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        void CreateSysAuth()
        {
            // An empty name shows a message and returns before DialogResult is set, so the dialog
            // stays open for another entry.
            if (m_pTextBoxName.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("Please set the Name!");
                return;
            }

            try
            {
                string szId = ControlsConfig.Settings.DataService.SysAuthCreate(m_pTextBoxName.Text, m_pTextBoxDescr.Text);
                // A null id still falls through to DialogResult OK below, so a caller can see OK
                // with SysAuthItemInfo left null.
                if (szId != null)
                {
                    m_sSysAuthItemInfo = new RaltaDor.IceNet.Client.Studio.WebProxy.SysAuthItemInfo();
                    m_sSysAuthItemInfo.Id = szId;
                    m_sSysAuthItemInfo.Name = m_pTextBoxName.Text;
                    m_sSysAuthItemInfo.Description = m_pTextBoxDescr.Text;
                }
                // Setting DialogResult on a modal dialog closes it, so this ends the dialog as
                // soon as the service call returns.
                this.DialogResult = DialogResult.OK;
            }
            catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException exc)
            {
                // Both error paths set Cancel, which closes the dialog rather than leaving it open
                // for a retry. Here the message text comes from the exception's ServiceResult
                // under the ErrorMessage key.
                this.DialogResult = DialogResult.Cancel;
                System.Windows.Forms.MessageBox.Show("Can't create new profile: " + exc.ServiceResult["ErrorMessage"].ToString(),
                    "Server error:");
                return;
            }
            catch (System.Exception exc)
            {
                this.DialogResult = DialogResult.Cancel;
                System.Windows.Forms.MessageBox.Show("Can't create new profile: " + exc.Message,
                    "Unexpected error:");
            }
        }

        private void m_pButtonCreate_Click(object sender, System.EventArgs e)
        {
            CreateSysAuth();
        }

        private void SysAuthCreateDialog_Load(object sender, EventArgs e)
        {
            StyleExtender.ApplyStyle(this);
            this.Icon = global::RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        }
	}
}
