/*
 * Modal dialog that takes a password twice, or no password when the no-password box is checked. OK
 * sets a flag before the form closes, and the Closing handler reads that flag to refuse the close
 * while the two entries differ.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

public class SetPasswordDialog : Form
{
    private Button button1;
    private Button button2;
    public GroupBox groupBox1;
    /// <summary>
    /// Set by the OK click and read in Closing, so only a close started by OK is checked for
    /// matching entries.
    /// </summary>
    private bool m_OKPressed;
    public TextBox textBoxPassword;
    private TextBox textBoxConfirm;
    private Label label1;
    private Label label2;
    public CheckBox checkBoxNoPassword;
    private Container components;

    public SetPasswordDialog()
    {
        InitializeComponent();
        // Replaces the '*' mask that InitializeComponent sets.
        textBoxPassword.PasswordChar = '●';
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
        button1 = new Button();
        button2 = new Button();
        textBoxPassword = new TextBox();
        groupBox1 = new GroupBox();
        checkBoxNoPassword = new CheckBox();
        label2 = new Label();
        label1 = new Label();
        textBoxConfirm = new TextBox();
        groupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // button1
        // 
        button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        button1.DialogResult = DialogResult.OK;
        button1.FlatStyle = FlatStyle.System;
        button1.Location = new Point(58, 128);
        button1.Name = "button1";
        button1.Size = new Size(88, 24);
        button1.TabIndex = 7;
        button1.Text = "OK";
        button1.Click += button1_Click;
        // 
        // button2
        // 
        button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        button2.DialogResult = DialogResult.Cancel;
        button2.FlatStyle = FlatStyle.System;
        button2.Location = new Point(152, 128);
        button2.Name = "button2";
        button2.Size = new Size(88, 24);
        button2.TabIndex = 8;
        button2.Text = "Cancel";
        // 
        // textBoxPassword
        // 
        textBoxPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        textBoxPassword.Location = new Point(16, 40);
        textBoxPassword.Name = "textBoxPassword";
        textBoxPassword.PasswordChar = '*';
        textBoxPassword.Size = new Size(232, 20);
        textBoxPassword.TabIndex = 3;
        // 
        // groupBox1
        // 
        groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        groupBox1.Controls.Add(checkBoxNoPassword);
        groupBox1.Controls.Add(label2);
        groupBox1.Controls.Add(label1);
        groupBox1.Controls.Add(textBoxConfirm);
        groupBox1.Controls.Add(button1);
        groupBox1.Controls.Add(button2);
        groupBox1.FlatStyle = FlatStyle.Popup;
        groupBox1.Location = new Point(8, 8);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(248, 163);
        groupBox1.TabIndex = 1;
        groupBox1.TabStop = false;
        groupBox1.Enter += groupBox1_Enter;
        // 
        // checkBoxNoPassword
        // 
        checkBoxNoPassword.AutoSize = true;
        checkBoxNoPassword.Location = new Point(11, 106);
        checkBoxNoPassword.Name = "checkBoxNoPassword";
        checkBoxNoPassword.Size = new Size(86, 17);
        checkBoxNoPassword.TabIndex = 6;
        checkBoxNoPassword.Text = "no password";
        checkBoxNoPassword.UseVisualStyleBackColor = true;
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label2.Location = new Point(8, 64);
        label2.Name = "label2";
        label2.Size = new Size(224, 16);
        label2.TabIndex = 4;
        label2.Text = "Confirm Password:";
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        label1.Location = new Point(8, 16);
        label1.Name = "label1";
        label1.Size = new Size(232, 16);
        label1.TabIndex = 2;
        label1.Text = "Password:";
        // 
        // textBoxConfirm
        // 
        textBoxConfirm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        textBoxConfirm.Location = new Point(8, 80);
        textBoxConfirm.Name = "textBoxConfirm";
        textBoxConfirm.PasswordChar = '●';
        textBoxConfirm.Size = new Size(232, 20);
        textBoxConfirm.TabIndex = 5;
        // 
        // SetPasswordDialog
        // 
        AcceptButton = button1;
        AutoScaleBaseSize = new Size(5, 13);
        CancelButton = button2;
        ClientSize = new Size(264, 180);
        ControlBox = false;
        Controls.Add(textBoxPassword);
        Controls.Add(groupBox1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Name = "SetPasswordDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Set password";
        Closing += formSetPassword_Closing;
        Load += SetPasswordDialog_Load;
        KeyDown += SetPasswordDialog_KeyDown;
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();

    }

    private void formSetPassword_Closing(object sender, CancelEventArgs e)
    {
        if (m_OKPressed && !checkBoxNoPassword.Checked && textBoxConfirm.Text != textBoxPassword.Text)
        {
            MessageBox.Show("Password don't match!");
            e.Cancel = true;
            // Cleared so that a later Cancel or Escape close is not checked against this mismatch.
            m_OKPressed = false;
        }
    }

    private void button1_Click(object sender, EventArgs e)
    {
        m_OKPressed = true;
    }

    private void SetPasswordDialog_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            Close();
        }
    }

    private void SetPasswordDialog_Load(object sender, EventArgs e)
    {
        this.ApplyStyle();
        Icon = Properties.Resources.App;
    }

    private void groupBox1_Enter(object sender, EventArgs e)
    {
    }
}
