/*
 * Collects the fields for a new user, role or group and keeps the dialog open until they pass its
 * checks; the caller reads the public controls after ShowDialog returns OK. The Add button carries
 * DialogResult OK, so a click first sets m_OKPressed in its Click handler and then starts closing.
 * The Closing handler validates only when that flag is set, and it cancels the close on bad input.
 * The user-type radio buttons enable the password fields for User and clear and disable them for
 * Role and Group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    public class UserCreateDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label m_pLabelName;
        private System.Windows.Forms.Label m_pLabelDescription;
        private System.Windows.Forms.GroupBox m_pGroupBoxUserType;
        public System.Windows.Forms.RadioButton m_pRadioButtonUser;
        public System.Windows.Forms.RadioButton m_pRadioButtonRole;
        public System.Windows.Forms.RadioButton m_pRadioButtonGroup;
        public System.Windows.Forms.Button m_pButtonAdd;
        public System.Windows.Forms.Button m_pButtonCancel;
        /// <summary>
        /// Set by the Add click and read in the Closing handler, so closes from Cancel or Escape
        /// skip validation. It is reset whenever validation cancels the close.
        /// </summary>
        private bool m_OKPressed;
        public TextBox m_pTextBoxUserName;
        public TextBox m_pTextBoxDescription;
        public TextBox m_pTextBoxPassword;
        public TextBox m_pTextBoxConfirmPassword;
        private Label m_pLabelPassword;
        private Label m_pLabelConfirmPassword;
        private Label m_pLabelExternalId;
        public TextBox m_pTextBoxExternalId;
        public CheckBox m_pCheckBoxIsInactive;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        public CheckBox checkBoxNoPassword;

        public UserCreateDialog()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the designer's '*' mask on the
            // password box and matches the confirm box.
            m_pTextBoxPassword.PasswordChar = '●';
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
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
            this.m_pTextBoxUserName = new System.Windows.Forms.TextBox();
            this.m_pTextBoxDescription = new System.Windows.Forms.TextBox();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pLabelDescription = new System.Windows.Forms.Label();
            this.m_pGroupBoxUserType = new System.Windows.Forms.GroupBox();
            this.m_pRadioButtonGroup = new System.Windows.Forms.RadioButton();
            this.m_pRadioButtonRole = new System.Windows.Forms.RadioButton();
            this.m_pRadioButtonUser = new System.Windows.Forms.RadioButton();
            this.m_pButtonAdd = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pTextBoxPassword = new System.Windows.Forms.TextBox();
            this.m_pTextBoxConfirmPassword = new System.Windows.Forms.TextBox();
            this.m_pLabelPassword = new System.Windows.Forms.Label();
            this.m_pLabelConfirmPassword = new System.Windows.Forms.Label();
            this.m_pLabelExternalId = new System.Windows.Forms.Label();
            this.m_pTextBoxExternalId = new System.Windows.Forms.TextBox();
            this.m_pCheckBoxIsInactive = new System.Windows.Forms.CheckBox();
            this.checkBoxNoPassword = new System.Windows.Forms.CheckBox();
            this.m_pGroupBoxUserType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pTextBoxUserName
            // 
            this.m_pTextBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxUserName.Location = new System.Drawing.Point(12, 25);
            this.m_pTextBoxUserName.Name = "m_pTextBoxUserName";
            this.m_pTextBoxUserName.Size = new System.Drawing.Size(240, 20);
            this.m_pTextBoxUserName.TabIndex = 1;
            // 
            // m_pTextBoxDescription
            // 
            this.m_pTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxDescription.Location = new System.Drawing.Point(12, 127);
            this.m_pTextBoxDescription.Name = "m_pTextBoxDescription";
            this.m_pTextBoxDescription.Size = new System.Drawing.Size(240, 20);
            this.m_pTextBoxDescription.TabIndex = 4;
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(12, 9);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(38, 13);
            this.m_pLabelName.TabIndex = 0;
            this.m_pLabelName.Text = "Name:";
            // 
            // m_pLabelDescription
            // 
            this.m_pLabelDescription.AutoSize = true;
            this.m_pLabelDescription.Location = new System.Drawing.Point(12, 111);
            this.m_pLabelDescription.Name = "m_pLabelDescription";
            this.m_pLabelDescription.Size = new System.Drawing.Size(63, 13);
            this.m_pLabelDescription.TabIndex = 3;
            this.m_pLabelDescription.Text = "Description:";
            // 
            // m_pGroupBoxUserType
            // 
            this.m_pGroupBoxUserType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pGroupBoxUserType.Controls.Add(this.m_pRadioButtonGroup);
            this.m_pGroupBoxUserType.Controls.Add(this.m_pRadioButtonRole);
            this.m_pGroupBoxUserType.Controls.Add(this.m_pRadioButtonUser);
            this.m_pGroupBoxUserType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_pGroupBoxUserType.Location = new System.Drawing.Point(12, 51);
            this.m_pGroupBoxUserType.Name = "m_pGroupBoxUserType";
            this.m_pGroupBoxUserType.Size = new System.Drawing.Size(240, 57);
            this.m_pGroupBoxUserType.TabIndex = 2;
            this.m_pGroupBoxUserType.TabStop = false;
            this.m_pGroupBoxUserType.Text = "User type";
            // 
            // m_pRadioButtonGroup
            // 
            this.m_pRadioButtonGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pRadioButtonGroup.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Group");
            this.m_pRadioButtonGroup.Location = new System.Drawing.Point(170, 19);
            this.m_pRadioButtonGroup.Name = "m_pRadioButtonGroup";
            this.m_pRadioButtonGroup.Size = new System.Drawing.Size(71, 24);
            this.m_pRadioButtonGroup.TabIndex = 2;
            this.m_pRadioButtonGroup.Text = "Group";
            this.m_pRadioButtonGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pRadioButtonRole
            // 
            this.m_pRadioButtonRole.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pRadioButtonRole.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-Role");
            this.m_pRadioButtonRole.Location = new System.Drawing.Point(93, 19);
            this.m_pRadioButtonRole.Name = "m_pRadioButtonRole";
            this.m_pRadioButtonRole.Size = new System.Drawing.Size(71, 24);
            this.m_pRadioButtonRole.TabIndex = 1;
            this.m_pRadioButtonRole.Text = "Role";
            this.m_pRadioButtonRole.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pRadioButtonRole.CheckedChanged += new System.EventHandler(this.m_pRadioButtonUser_CheckedChanged);
            // 
            // m_pRadioButtonUser
            // 
            this.m_pRadioButtonUser.Checked = true;
            this.m_pRadioButtonUser.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pRadioButtonUser.Image = RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-User");
            this.m_pRadioButtonUser.Location = new System.Drawing.Point(6, 19);
            this.m_pRadioButtonUser.Name = "m_pRadioButtonUser";
            this.m_pRadioButtonUser.Size = new System.Drawing.Size(81, 24);
            this.m_pRadioButtonUser.TabIndex = 0;
            this.m_pRadioButtonUser.TabStop = true;
            this.m_pRadioButtonUser.Text = "User";
            this.m_pRadioButtonUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pRadioButtonUser.CheckedChanged += new System.EventHandler(this.m_pRadioButtonUser_CheckedChanged);
            // 
            // m_pButtonAdd
            // 
            this.m_pButtonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pButtonAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_pButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonAdd.Location = new System.Drawing.Point(54, 325);
            this.m_pButtonAdd.Name = "m_pButtonAdd";
            this.m_pButtonAdd.Size = new System.Drawing.Size(96, 24);
            this.m_pButtonAdd.TabIndex = 13;
            this.m_pButtonAdd.Text = "Add";
            this.m_pButtonAdd.Click += new System.EventHandler(this.m_pAdd_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_pButtonCancel.Location = new System.Drawing.Point(156, 325);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(96, 24);
            this.m_pButtonCancel.TabIndex = 14;
            this.m_pButtonCancel.Text = "Cancel";
            // 
            // m_pTextBoxPassword
            // 
            this.m_pTextBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxPassword.Location = new System.Drawing.Point(12, 205);
            this.m_pTextBoxPassword.Name = "m_pTextBoxPassword";
            this.m_pTextBoxPassword.PasswordChar = '*';
            this.m_pTextBoxPassword.Size = new System.Drawing.Size(240, 20);
            this.m_pTextBoxPassword.TabIndex = 8;
            // 
            // m_pTextBoxConfirmPassword
            // 
            this.m_pTextBoxConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxConfirmPassword.Location = new System.Drawing.Point(12, 244);
            this.m_pTextBoxConfirmPassword.Name = "m_pTextBoxConfirmPassword";
            this.m_pTextBoxConfirmPassword.PasswordChar = '●';
            this.m_pTextBoxConfirmPassword.Size = new System.Drawing.Size(240, 20);
            this.m_pTextBoxConfirmPassword.TabIndex = 10;
            // 
            // m_pLabelPassword
            // 
            this.m_pLabelPassword.AutoSize = true;
            this.m_pLabelPassword.Location = new System.Drawing.Point(12, 189);
            this.m_pLabelPassword.Name = "m_pLabelPassword";
            this.m_pLabelPassword.Size = new System.Drawing.Size(56, 13);
            this.m_pLabelPassword.TabIndex = 7;
            this.m_pLabelPassword.Text = "Password:";
            // 
            // m_pLabelConfirmPassword
            // 
            this.m_pLabelConfirmPassword.AutoSize = true;
            this.m_pLabelConfirmPassword.Location = new System.Drawing.Point(12, 228);
            this.m_pLabelConfirmPassword.Name = "m_pLabelConfirmPassword";
            this.m_pLabelConfirmPassword.Size = new System.Drawing.Size(93, 13);
            this.m_pLabelConfirmPassword.TabIndex = 9;
            this.m_pLabelConfirmPassword.Text = "Confirm password:";
            // 
            // m_pLabelExternalId
            // 
            this.m_pLabelExternalId.AutoSize = true;
            this.m_pLabelExternalId.Location = new System.Drawing.Point(12, 150);
            this.m_pLabelExternalId.Name = "m_pLabelExternalId";
            this.m_pLabelExternalId.Size = new System.Drawing.Size(62, 13);
            this.m_pLabelExternalId.TabIndex = 5;
            this.m_pLabelExternalId.Text = "External ID:";
            // 
            // m_pTextBoxExternalId
            // 
            this.m_pTextBoxExternalId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxExternalId.Location = new System.Drawing.Point(12, 166);
            this.m_pTextBoxExternalId.Name = "m_pTextBoxExternalId";
            this.m_pTextBoxExternalId.Size = new System.Drawing.Size(240, 20);
            this.m_pTextBoxExternalId.TabIndex = 6;
            // 
            // m_pCheckBoxIsInactive
            // 
            this.m_pCheckBoxIsInactive.AutoSize = true;
            this.m_pCheckBoxIsInactive.Location = new System.Drawing.Point(12, 293);
            this.m_pCheckBoxIsInactive.Name = "m_pCheckBoxIsInactive";
            this.m_pCheckBoxIsInactive.Size = new System.Drawing.Size(74, 17);
            this.m_pCheckBoxIsInactive.TabIndex = 12;
            this.m_pCheckBoxIsInactive.Text = "Is inactive";
            this.m_pCheckBoxIsInactive.UseVisualStyleBackColor = true;
            // 
            // checkBoxNoPassword
            // 
            this.checkBoxNoPassword.AutoSize = true;
            this.checkBoxNoPassword.Location = new System.Drawing.Point(12, 270);
            this.checkBoxNoPassword.Name = "checkBoxNoPassword";
            this.checkBoxNoPassword.Size = new System.Drawing.Size(86, 17);
            this.checkBoxNoPassword.TabIndex = 11;
            this.checkBoxNoPassword.Text = "no password";
            this.checkBoxNoPassword.UseVisualStyleBackColor = true;
            // 
            // UserCreateDialog
            // 
            this.AcceptButton = this.m_pButtonAdd;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(264, 361);
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxNoPassword);
            this.Controls.Add(this.m_pCheckBoxIsInactive);
            this.Controls.Add(this.m_pTextBoxExternalId);
            this.Controls.Add(this.m_pLabelExternalId);
            this.Controls.Add(this.m_pTextBoxConfirmPassword);
            this.Controls.Add(this.m_pTextBoxPassword);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonAdd);
            this.Controls.Add(this.m_pGroupBoxUserType);
            this.Controls.Add(this.m_pTextBoxDescription);
            this.Controls.Add(this.m_pTextBoxUserName);
            this.Controls.Add(this.m_pLabelDescription);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pLabelPassword);
            this.Controls.Add(this.m_pLabelConfirmPassword);
            this.MaximumSize = new System.Drawing.Size(2800, 400);
            this.MinimumSize = new System.Drawing.Size(280, 400);
            this.Name = "UserCreateDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create User / Role / Group";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formUserCreate_Closing);
            this.Load += new System.EventHandler(this.UserCreateDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserCreateDialog_KeyDown);
            this.m_pGroupBoxUserType.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void formUserCreate_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_OKPressed)
            {
                // This check does not return, so for a User entry an empty name together with a
                // mismatched password shows two messages before the close is cancelled.
                if (m_pTextBoxUserName.Text == "")
                {
                    MessageBox.Show("Please fill in the Name field!");
                    e.Cancel = true;
                    m_OKPressed = false;
                }
                if (m_pRadioButtonUser.Checked)
                {
                    // A checked "no password" box skips the match check. For Role and Group the
                    // radio handler has already cleared both boxes, so they would match anyway.
                    if (!checkBoxNoPassword.Checked && m_pTextBoxPassword.Text != m_pTextBoxConfirmPassword.Text)
                    {
                        MessageBox.Show("Password confirmation did not match!");
                        e.Cancel = true;
                        m_OKPressed = false;
                        return;
                    }
                }
            }
        }

        private void m_pAdd_Click(object sender, System.EventArgs e)
        {
            m_OKPressed = true;
        }

        private void UserCreateDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Escape leaves m_OKPressed unset, so the Closing handler performs no checks on
                // this path.
                Close();
            }
        }

        private void UserCreateDialog_Load(object sender, System.EventArgs e)
        {
            StyleExtender.ApplyStyle(this);
            this.Icon = global::RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        }

        /// <summary>
        /// Wired only to the User and Role buttons, yet checking Group still runs it. The three
        /// buttons share a group box, so checking Group unchecks whichever of the other two was
        /// set, and that raises its CheckedChanged while Group.Checked is already true.
        /// </summary>
        private void m_pRadioButtonUser_CheckedChanged(object sender, EventArgs e)
        {
            if (m_pRadioButtonUser.Checked)
            {
                this.m_pTextBoxConfirmPassword.Enabled = true;
                this.m_pTextBoxPassword.Enabled = true;
                checkBoxNoPassword.Enabled = true;
            }
            else if (m_pRadioButtonGroup.Checked)
            {
                // Clearing the boxes means a Role or Group never carries password text typed while
                // User was selected.
                this.m_pTextBoxConfirmPassword.Text = "";
                this.m_pTextBoxPassword.Text = "";
                this.m_pTextBoxConfirmPassword.Enabled = false;
                this.m_pTextBoxPassword.Enabled = false;
                checkBoxNoPassword.Enabled = false;
            }
            else if (m_pRadioButtonRole.Checked)
            {
                this.m_pTextBoxConfirmPassword.Text = "";
                this.m_pTextBoxPassword.Text = "";
                this.m_pTextBoxConfirmPassword.Enabled = false;
                this.m_pTextBoxPassword.Enabled = false;
                checkBoxNoPassword.Enabled = false;
            }
        }
    }
}
