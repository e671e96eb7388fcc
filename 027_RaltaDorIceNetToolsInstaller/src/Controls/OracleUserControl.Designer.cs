namespace RaltaDor.IceNet.Tools.Installer.Controls
{
  partial class OracleUserControl
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.groupBoxDatabase = new System.Windows.Forms.GroupBox();
      this.textBoxDatabaseServer = new System.Windows.Forms.TextBox();
      this.textBoxOraclePassword = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.buttonTestConnection = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxOracleUser = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBoxDatabase.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBoxDatabase
      // 
      this.groupBoxDatabase.Controls.Add(this.textBoxDatabaseServer);
      this.groupBoxDatabase.Controls.Add(this.textBoxOraclePassword);
      this.groupBoxDatabase.Controls.Add(this.label3);
      this.groupBoxDatabase.Controls.Add(this.buttonTestConnection);
      this.groupBoxDatabase.Controls.Add(this.label1);
      this.groupBoxDatabase.Controls.Add(this.textBoxOracleUser);
      this.groupBoxDatabase.Controls.Add(this.label2);
      this.groupBoxDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxDatabase.Location = new System.Drawing.Point(0, 0);
      this.groupBoxDatabase.Name = "groupBoxDatabase";
      this.groupBoxDatabase.Size = new System.Drawing.Size(317, 320);
      this.groupBoxDatabase.TabIndex = 0;
      this.groupBoxDatabase.TabStop = false;
      this.groupBoxDatabase.Text = "Database";
      // 
      // textBoxDatabaseServer
      // 
      this.textBoxDatabaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxDatabaseServer.Location = new System.Drawing.Point(11, 32);
      this.textBoxDatabaseServer.Name = "textBoxDatabaseServer";
      this.textBoxDatabaseServer.Size = new System.Drawing.Size(296, 20);
      this.textBoxDatabaseServer.TabIndex = 1;
      // 
      // textBoxOraclePassword
      // 
      this.textBoxOraclePassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxOraclePassword.Location = new System.Drawing.Point(11, 133);
      this.textBoxOraclePassword.Name = "textBoxOraclePassword";
      this.textBoxOraclePassword.Size = new System.Drawing.Size(296, 20);
      this.textBoxOraclePassword.TabIndex = 5;
      this.textBoxOraclePassword.UseSystemPasswordChar = true;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 65);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(92, 13);
      this.label3.TabIndex = 2;
      this.label3.Text = "Oracle Username:";
      // 
      // buttonTestConnection
      // 
      this.buttonTestConnection.Location = new System.Drawing.Point(11, 175);
      this.buttonTestConnection.Name = "buttonTestConnection";
      this.buttonTestConnection.Size = new System.Drawing.Size(118, 23);
      this.buttonTestConnection.TabIndex = 6;
      this.buttonTestConnection.Text = "Test Connection...";
      this.buttonTestConnection.UseVisualStyleBackColor = true;
      this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(193, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Oracle Service (TNS name or shortcut):";
      // 
      // textBoxOracleUser
      // 
      this.textBoxOracleUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxOracleUser.Location = new System.Drawing.Point(11, 81);
      this.textBoxOracleUser.Name = "textBoxOracleUser";
      this.textBoxOracleUser.Size = new System.Drawing.Size(296, 20);
      this.textBoxOracleUser.TabIndex = 3;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 117);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(85, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "Oracle Pasword:";
      // 
      // OracleUserControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxDatabase);
      this.Name = "OracleUserControl";
      this.Size = new System.Drawing.Size(317, 320);
      this.groupBoxDatabase.ResumeLayout(false);
      this.groupBoxDatabase.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBoxDatabase;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button buttonTestConnection;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox textBoxOracleUser;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox textBoxOraclePassword;
    private System.Windows.Forms.TextBox textBoxDatabaseServer;
  }
}
