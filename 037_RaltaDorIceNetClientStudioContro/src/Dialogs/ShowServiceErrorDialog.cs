/*
 * Error dialog that shows a service failure passed in as a Hashtable of named values.
 * FillFormFields sends two known keys to the message label and the details box, and lists every
 * other pair in a values box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs;

public class ShowServiceErrorDialog : Form
{
    private Panel panel1;

    private Panel panel2;

    public Label m_pErrorMessage;

    public TextBox m_pDeveloperDetails;

    private Panel panel3;

    public Button m_pOK;

    private TextBox m_pValues;

    private Container components;

    public ShowServiceErrorDialog()
    {
        InitializeComponent();
    }

    public void FillFormFields(Hashtable ht)
    {
        // Each key is cast to string, so a non-string key throws InvalidCastException. Hashtable
        // order is unspecified, so the listed values follow no set order.
        foreach (string key in ht.Keys)
        {
            object item = ht[key];
            if (key == "DeveloperDetails")
            {
                if (item != null)
                {
                    var str = ht[key].ToString();
                    // A multiline TextBox breaks lines only on \r\n, so each bare \n becomes \r\n.
                    // A null item leaves the box unchanged.
                    str = str.Replace("\n", "\r\n");
                    m_pDeveloperDetails.Text = str;
                }
            }
            else if (key == "ErrorMessage")
            {
                if (item != null)
                {
                    var message = ht[key].ToString();
                    message = message.Replace("\n", "\r\n");
                    m_pErrorMessage.Text = message;
                }
            }
            else
            {
                // Appends rather than replaces, so a second call adds to the earlier lines. For
                // example, key Code with value 42 adds "Code: [42]", and a null value shows
                // *null*.
                m_pValues.Text = m_pValues.Text + key + ": [" + (item != null ? item.ToString() : "*null*") +
                                 "]\r\n";
            }
        }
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
        panel1 = new Panel();
        m_pErrorMessage = new Label();
        panel2 = new Panel();
        m_pValues = new TextBox();
        m_pDeveloperDetails = new TextBox();
        panel3 = new Panel();
        m_pOK = new Button();
        panel1.SuspendLayout();
        panel2.SuspendLayout();
        panel3.SuspendLayout();
        SuspendLayout();
        // 
        // panel1
        // 
        panel1.Controls.Add(m_pErrorMessage);
        panel1.Dock = DockStyle.Top;
        panel1.Location = new Point(0, 0);
        panel1.Name = "panel1";
        panel1.Size = new Size(604, 64);
        panel1.TabIndex = 0;
        // 
        // m_pErrorMessage
        // 
        m_pErrorMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        m_pErrorMessage.Location = new Point(16, 8);
        m_pErrorMessage.Name = "m_pErrorMessage";
        m_pErrorMessage.Size = new Size(572, 48);
        m_pErrorMessage.TabIndex = 0;
        // 
        // panel2
        // 
        panel2.Controls.Add(m_pValues);
        panel2.Controls.Add(m_pDeveloperDetails);
        panel2.Dock = DockStyle.Fill;
        panel2.Location = new Point(0, 64);
        panel2.Name = "panel2";
        panel2.Size = new Size(604, 243);
        panel2.TabIndex = 1;
        // 
        // m_pValues
        // 
        m_pValues.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        m_pValues.Location = new Point(16, 8);
        m_pValues.Multiline = true;
        m_pValues.Name = "m_pValues";
        m_pValues.ScrollBars = ScrollBars.Both;
        m_pValues.Size = new Size(572, 112);
        m_pValues.TabIndex = 1;
        // 
        // m_pDeveloperDetails
        // 
        m_pDeveloperDetails.AcceptsReturn = true;
        m_pDeveloperDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        m_pDeveloperDetails.HideSelection = false;
        m_pDeveloperDetails.Location = new Point(16, 136);
        m_pDeveloperDetails.Multiline = true;
        m_pDeveloperDetails.Name = "m_pDeveloperDetails";
        m_pDeveloperDetails.ScrollBars = ScrollBars.Both;
        m_pDeveloperDetails.Size = new Size(572, 94);
        m_pDeveloperDetails.TabIndex = 0;
        m_pDeveloperDetails.WordWrap = false;
        // 
        // panel3
        // 
        panel3.Controls.Add(m_pOK);
        panel3.Dock = DockStyle.Bottom;
        panel3.Location = new Point(0, 307);
        panel3.Name = "panel3";
        panel3.Size = new Size(604, 40);
        panel3.TabIndex = 2;
        // 
        // m_pOK
        // 
        m_pOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        m_pOK.DialogResult = DialogResult.OK;
        m_pOK.FlatStyle = FlatStyle.System;
        m_pOK.Location = new Point(500, 6);
        m_pOK.Name = "m_pOK";
        m_pOK.Size = new Size(88, 24);
        m_pOK.TabIndex = 2;
        m_pOK.Text = "OK";
        // 
        // ShowServiceErrorDialog
        // 
        AcceptButton = m_pOK;
        AutoScaleBaseSize = new Size(5, 13);
        ClientSize = new Size(604, 347);
        Controls.Add(panel2);
        Controls.Add(panel1);
        Controls.Add(panel3);
        Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "ShowServiceErrorDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Smart Client Error";
        Load += ShowServiceErrorDialog_Load;
        KeyDown += ShowServiceErrorDialog_KeyDown;
        panel1.ResumeLayout(false);
        panel2.ResumeLayout(false);
        panel2.PerformLayout();
        panel3.ResumeLayout(false);
        ResumeLayout(false);

    }

    private void ShowServiceErrorDialog_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            Close();
        }
    }

    private void ShowServiceErrorDialog_Load(object sender, EventArgs e)
    {
        this.ApplyStyle();
        Icon = Properties.Resources.App;
    }
}
