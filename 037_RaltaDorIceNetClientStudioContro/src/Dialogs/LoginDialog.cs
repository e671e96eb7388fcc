/*
 * A login dialog that calls IDataService.Login with the entered user and password and stays open
 * until that succeeds or the user cancels. Two flags record the outcome: the Cancel and OK click
 * handlers set them, and LoginDialog_Closing checks them to block any other close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class LoginDialog : System.Windows.Forms.Form
    {
        private IDataService m_pService;
        /// <summary>
        /// Set only by the Cancel button click; together with m_loggedIn it decides in
        /// LoginDialog_Closing whether the form may close.
        /// </summary>
        private bool m_cancelPressed;
        private bool m_loggedIn;

        public LoginDialog(IDataService pService, string userName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_pService = pService;
            // Masks typed characters with a filled circle.
            m_tbxPassword.PasswordChar = '\u25CF';
            m_tbxUser.Text = userName;
        }
        /// <summary>
        /// Clean up any resources being used.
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

        /// <summary>
        /// Hidden from designer serialization; the value lives only in the user text box.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string UserName
        {
            get { return m_tbxUser.Text; }
            set { m_tbxUser.Text = value; }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_tbxUser = new System.Windows.Forms.TextBox();
            this.m_tbxPassword = new System.Windows.Forms.TextBox();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "User";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Password";
            // 
            // m_tbxUser
            // 
            this.m_tbxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxUser.Location = new System.Drawing.Point(96, 8);
            this.m_tbxUser.Name = "m_tbxUser";
            this.m_tbxUser.Size = new System.Drawing.Size(248, 20);
            this.m_tbxUser.TabIndex = 2;
            // 
            // m_tbxPassword
            // 
            this.m_tbxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbxPassword.Location = new System.Drawing.Point(96, 40);
            this.m_tbxPassword.Name = "m_tbxPassword";
            this.m_tbxPassword.Size = new System.Drawing.Size(248, 20);
            this.m_tbxPassword.TabIndex = 4;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(248, 72);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(96, 24);
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(144, 72);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(96, 24);
            this.m_btnOK.TabIndex = 5;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // LoginDialog
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 104);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_tbxPassword);
            this.Controls.Add(this.m_tbxUser);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Login";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LoginDialog_Closing);
            this.Load += new System.EventHandler(this.LoginDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LoginDialog_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_tbxUser;
        private System.Windows.Forms.TextBox m_tbxPassword;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.ComponentModel.Container components;

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            m_cancelPressed = true;
        }

        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                string pBuffer;
                // A false result carries the server's message in pBuffer, which is thrown so the
                // single catch shows it.
                bool bRes = m_pService.Login(this.m_tbxUser.Text, this.m_tbxPassword.Text, out pBuffer);
                if (!bRes)
                    throw new Exception(pBuffer);
                // The flags are set before DialogResult, so the Closing handler triggered by the
                // OK result lets the form close.
                m_cancelPressed = false;
                m_loggedIn = true;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // After a failed login neither flag is set, so LoginDialog_Closing cancels the
                // close that the button's own DialogResult of OK would start.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoginDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks every close, including a close from Escape, unless Cancel was clicked or
            // login succeeded.
            if (!m_cancelPressed && !m_loggedIn)
                e.Cancel = true;
        }

        private void LoginDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Close still passes through LoginDialog_Closing, so this closes only when a flag
            // allows it.
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void LoginDialog_Load(object sender, EventArgs e)
        {
            // Applies the shared style and the application icon when the form is first shown.
            RaltaDor.IceNet.Client.Studio.UI.Utils.StyleExtender.ApplyStyle(this);
            this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        }
    }
}
