namespace RaltaDor.IceNet.Tools.Installer.Controls
{
	partial class MsSqlUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MsSqlUserControl));
            this.groupBoxDatabase = new System.Windows.Forms.GroupBox();
            this.buttonNewDbSettings = new System.Windows.Forms.Button();
            this.buttonDatabaseAccess = new System.Windows.Forms.Button();
            this.labelDatabaseAccess = new System.Windows.Forms.Label();
            this.labelVirtDirDbAuth = new System.Windows.Forms.Label();
            this.labelDatabaseAuthentication = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonVirtDirADbAuth = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonDatabaseStatus = new System.Windows.Forms.Button();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.buttonDatabaseAuthenticationMode = new System.Windows.Forms.Button();
            this.buttonSearchDatabaseServers = new System.Windows.Forms.Button();
            this.comboBoxDatabaseServer = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDatabaseName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDatabase
            // 
            this.groupBoxDatabase.Controls.Add(this.buttonNewDbSettings);
            this.groupBoxDatabase.Controls.Add(this.buttonDatabaseAccess);
            this.groupBoxDatabase.Controls.Add(this.labelDatabaseAccess);
            this.groupBoxDatabase.Controls.Add(this.labelVirtDirDbAuth);
            this.groupBoxDatabase.Controls.Add(this.labelDatabaseAuthentication);
            this.groupBoxDatabase.Controls.Add(this.label4);
            this.groupBoxDatabase.Controls.Add(this.label3);
            this.groupBoxDatabase.Controls.Add(this.buttonVirtDirADbAuth);
            this.groupBoxDatabase.Controls.Add(this.label6);
            this.groupBoxDatabase.Controls.Add(this.buttonDatabaseStatus);
            this.groupBoxDatabase.Controls.Add(this.buttonTestConnection);
            this.groupBoxDatabase.Controls.Add(this.buttonDatabaseAuthenticationMode);
            this.groupBoxDatabase.Controls.Add(this.buttonSearchDatabaseServers);
            this.groupBoxDatabase.Controls.Add(this.comboBoxDatabaseServer);
            this.groupBoxDatabase.Controls.Add(this.label1);
            this.groupBoxDatabase.Controls.Add(this.textBoxDatabaseName);
            this.groupBoxDatabase.Controls.Add(this.label2);
            this.groupBoxDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxDatabase.Location = new System.Drawing.Point(0, 0);
            this.groupBoxDatabase.Name = "groupBoxDatabase";
            this.groupBoxDatabase.Size = new System.Drawing.Size(317, 320);
            this.groupBoxDatabase.TabIndex = 3;
            this.groupBoxDatabase.TabStop = false;
            this.groupBoxDatabase.Text = "Database";
            // 
            // buttonNewDbSettings
            // 
            this.buttonNewDbSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewDbSettings.Location = new System.Drawing.Point(162, 93);
            this.buttonNewDbSettings.Name = "buttonNewDbSettings";
            this.buttonNewDbSettings.Size = new System.Drawing.Size(149, 23);
            this.buttonNewDbSettings.TabIndex = 7;
            this.buttonNewDbSettings.Text = "New DB Settings...";
            this.buttonNewDbSettings.UseVisualStyleBackColor = true;
            this.buttonNewDbSettings.Click += new System.EventHandler(this.buttonNewDbSettings_Click);
            // 
            // buttonDatabaseAccess
            // 
            this.buttonDatabaseAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDatabaseAccess.Location = new System.Drawing.Point(277, 199);
            this.buttonDatabaseAccess.Name = "buttonDatabaseAccess";
            this.buttonDatabaseAccess.Size = new System.Drawing.Size(34, 23);
            this.buttonDatabaseAccess.TabIndex = 16;
            this.buttonDatabaseAccess.Text = "...";
            this.buttonDatabaseAccess.UseVisualStyleBackColor = true;
            this.buttonDatabaseAccess.Click += new System.EventHandler(this.buttonDatabaseAccess_Click);
            // 
            // labelDatabaseAccess
            // 
            this.labelDatabaseAccess.AutoSize = true;
            this.labelDatabaseAccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDatabaseAccess.Location = new System.Drawing.Point(120, 204);
            this.labelDatabaseAccess.Name = "labelDatabaseAccess";
            this.labelDatabaseAccess.Size = new System.Drawing.Size(111, 39);
            this.labelDatabaseAccess.TabIndex = 15;
            this.labelDatabaseAccess.Text = "ASP.NET\r\nLocal Users\r\nRALTADOR\\MyAccount";
            // 
            // labelVirtDirDbAuth
            // 
            this.labelVirtDirDbAuth.AutoSize = true;
            this.labelVirtDirDbAuth.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVirtDirDbAuth.Location = new System.Drawing.Point(120, 175);
            this.labelVirtDirDbAuth.Name = "labelVirtDirDbAuth";
            this.labelVirtDirDbAuth.Size = new System.Drawing.Size(56, 13);
            this.labelVirtDirDbAuth.TabIndex = 12;
            this.labelVirtDirDbAuth.Text = "Windows";
            // 
            // labelDatabaseAuthentication
            // 
            this.labelDatabaseAuthentication.AutoSize = true;
            this.labelDatabaseAuthentication.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDatabaseAuthentication.Location = new System.Drawing.Point(120, 65);
            this.labelDatabaseAuthentication.Name = "labelDatabaseAuthentication";
            this.labelDatabaseAuthentication.Size = new System.Drawing.Size(56, 13);
            this.labelDatabaseAuthentication.TabIndex = 4;
            this.labelDatabaseAuthentication.Text = "Windows";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 204);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Grant access to:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Authentication:";
            // 
            // buttonVirtDirADbAuth
            // 
            this.buttonVirtDirADbAuth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonVirtDirADbAuth.Location = new System.Drawing.Point(277, 170);
            this.buttonVirtDirADbAuth.Name = "buttonVirtDirADbAuth";
            this.buttonVirtDirADbAuth.Size = new System.Drawing.Size(34, 23);
            this.buttonVirtDirADbAuth.TabIndex = 13;
            this.buttonVirtDirADbAuth.Text = "...";
            this.buttonVirtDirADbAuth.UseVisualStyleBackColor = true;
            this.buttonVirtDirADbAuth.Click += new System.EventHandler(this.buttonVirtDirADbAuth_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 175);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(78, 26);
            this.label6.TabIndex = 11;
            this.label6.Text = "Application\r\nAuthentication:";
            // 
            // buttonDatabaseStatus
            // 
            this.buttonDatabaseStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDatabaseStatus.Image = ((System.Drawing.Image)(resources.GetObject("buttonDatabaseStatus.Image")));
            this.buttonDatabaseStatus.Location = new System.Drawing.Point(277, 141);
            this.buttonDatabaseStatus.Name = "buttonDatabaseStatus";
            this.buttonDatabaseStatus.Size = new System.Drawing.Size(34, 23);
            this.buttonDatabaseStatus.TabIndex = 10;
            this.buttonDatabaseStatus.UseVisualStyleBackColor = true;
            this.buttonDatabaseStatus.Click += new System.EventHandler(this.buttonDatabaseStatus_Click);
            // 
            // buttonTestConnection
            // 
            this.buttonTestConnection.Location = new System.Drawing.Point(11, 93);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(118, 23);
            this.buttonTestConnection.TabIndex = 0;
            this.buttonTestConnection.Text = "Test Connection...";
            this.buttonTestConnection.UseVisualStyleBackColor = true;
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // buttonDatabaseAuthenticationMode
            // 
            this.buttonDatabaseAuthenticationMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDatabaseAuthenticationMode.Location = new System.Drawing.Point(277, 60);
            this.buttonDatabaseAuthenticationMode.Name = "buttonDatabaseAuthenticationMode";
            this.buttonDatabaseAuthenticationMode.Size = new System.Drawing.Size(34, 23);
            this.buttonDatabaseAuthenticationMode.TabIndex = 5;
            this.buttonDatabaseAuthenticationMode.Text = "...";
            this.buttonDatabaseAuthenticationMode.UseVisualStyleBackColor = true;
            this.buttonDatabaseAuthenticationMode.Click += new System.EventHandler(this.buttonDatabaseAuthenticationMode_Click);
            // 
            // buttonSearchDatabaseServers
            // 
            this.buttonSearchDatabaseServers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSearchDatabaseServers.Location = new System.Drawing.Point(277, 31);
            this.buttonSearchDatabaseServers.Name = "buttonSearchDatabaseServers";
            this.buttonSearchDatabaseServers.Size = new System.Drawing.Size(34, 23);
            this.buttonSearchDatabaseServers.TabIndex = 2;
            this.buttonSearchDatabaseServers.Text = "...";
            this.buttonSearchDatabaseServers.UseVisualStyleBackColor = true;
            this.buttonSearchDatabaseServers.Click += new System.EventHandler(this.buttonSearchDatabaseServers_Click);
            // 
            // comboBoxDatabaseServer
            // 
            this.comboBoxDatabaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDatabaseServer.FormattingEnabled = true;
            this.comboBoxDatabaseServer.Location = new System.Drawing.Point(11, 32);
            this.comboBoxDatabaseServer.Name = "comboBoxDatabaseServer";
            this.comboBoxDatabaseServer.Size = new System.Drawing.Size(260, 21);
            this.comboBoxDatabaseServer.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Microsoft SQL Server:";
            // 
            // textBoxDatabaseName
            // 
            this.textBoxDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDatabaseName.Location = new System.Drawing.Point(11, 143);
            this.textBoxDatabaseName.Name = "textBoxDatabaseName";
            this.textBoxDatabaseName.Size = new System.Drawing.Size(260, 20);
            this.textBoxDatabaseName.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 127);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Database Name:";
            // 
            // MsSqlUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDatabase);
            this.Name = "MsSqlUserControl";
            this.Size = new System.Drawing.Size(317, 320);
            this.groupBoxDatabase.ResumeLayout(false);
            this.groupBoxDatabase.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBoxDatabase;
		private System.Windows.Forms.Button buttonNewDbSettings;
		private System.Windows.Forms.Button buttonDatabaseAccess;
		private System.Windows.Forms.Label labelDatabaseAccess;
		private System.Windows.Forms.Label labelVirtDirDbAuth;
		private System.Windows.Forms.Label labelDatabaseAuthentication;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonVirtDirADbAuth;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button buttonDatabaseStatus;
		private System.Windows.Forms.Button buttonTestConnection;
		private System.Windows.Forms.Button buttonDatabaseAuthenticationMode;
		private System.Windows.Forms.Button buttonSearchDatabaseServers;
		private System.Windows.Forms.ComboBox comboBoxDatabaseServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxDatabaseName;
		private System.Windows.Forms.Label label2;
	}
}
