namespace RaltaDor.IceNet.Tools.Installer
{
	partial class InstallerMainForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.panelWelcome = new System.Windows.Forms.Panel();
			this.textBoxInfo = new System.Windows.Forms.TextBox();
			this.labelWelcome = new System.Windows.Forms.Label();
			this.panelDatabase = new System.Windows.Forms.Panel();
			this.panelDatabaseControl = new System.Windows.Forms.Panel();
			this.checkBoxEncryptConnectionString = new System.Windows.Forms.CheckBox();
			this.panelWebServer = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxWebSite = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxAppPool = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.listViewVirtualDirectories = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPhysicalPath = new System.Windows.Forms.ColumnHeader();
			this.panelInstall = new System.Windows.Forms.Panel();
			this.textBoxOutput = new System.Windows.Forms.TextBox();
			this.labelInstall = new System.Windows.Forms.Label();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelPageTitle = new System.Windows.Forms.Label();
			this.panelWelcome.SuspendLayout();
			this.panelDatabase.SuspendLayout();
			this.panelWebServer.SuspendLayout();
			this.listViewVirtualDirectories.SuspendLayout();
			this.panelInstall.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.panelHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWelcome
			// 
			this.panelWelcome.Controls.Add(this.textBoxInfo);
			this.panelWelcome.Controls.Add(this.labelWelcome);
			this.panelWelcome.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelWelcome.Padding = new System.Windows.Forms.Padding(12);
			this.panelWelcome.Name = "panelWelcome";
			this.panelWelcome.TabIndex = 0;
			// 
			// textBoxInfo
			// 
			this.textBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxInfo.Multiline = true;
			this.textBoxInfo.ReadOnly = true;
			this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxInfo.Name = "textBoxInfo";
			this.textBoxInfo.TabIndex = 1;
			// 
			// labelWelcome
			// 
			this.labelWelcome.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelWelcome.Size = new System.Drawing.Size(536, 40);
			this.labelWelcome.Text = "This wizard sets up the ice.NET database and configures the applications of this computer to use it. Click Next to continue.";
			this.labelWelcome.Name = "labelWelcome";
			this.labelWelcome.TabIndex = 2;
			// 
			// panelDatabase
			// 
			this.panelDatabase.Controls.Add(this.panelDatabaseControl);
			this.panelDatabase.Controls.Add(this.checkBoxEncryptConnectionString);
			this.panelDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDatabase.Name = "panelDatabase";
			this.panelDatabase.TabIndex = 3;
			// 
			// panelDatabaseControl
			// 
			this.panelDatabaseControl.Location = new System.Drawing.Point(12, 8);
			this.panelDatabaseControl.Size = new System.Drawing.Size(317, 320);
			this.panelDatabaseControl.Name = "panelDatabaseControl";
			this.panelDatabaseControl.TabIndex = 4;
			// 
			// checkBoxEncryptConnectionString
			// 
			this.checkBoxEncryptConnectionString.Location = new System.Drawing.Point(345, 16);
			this.checkBoxEncryptConnectionString.Size = new System.Drawing.Size(200, 34);
			this.checkBoxEncryptConnectionString.Text = "Encrypt the connection string in the configuration files";
			this.checkBoxEncryptConnectionString.Name = "checkBoxEncryptConnectionString";
			this.checkBoxEncryptConnectionString.TabIndex = 5;
			// 
			// panelWebServer
			// 
			this.panelWebServer.Controls.Add(this.label1);
			this.panelWebServer.Controls.Add(this.comboBoxWebSite);
			this.panelWebServer.Controls.Add(this.label2);
			this.panelWebServer.Controls.Add(this.comboBoxAppPool);
			this.panelWebServer.Controls.Add(this.label3);
			this.panelWebServer.Controls.Add(this.listViewVirtualDirectories);
			this.panelWebServer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelWebServer.Name = "panelWebServer";
			this.panelWebServer.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "Web site:";
			this.label1.Name = "label1";
			this.label1.TabIndex = 7;
			// 
			// comboBoxWebSite
			// 
			this.comboBoxWebSite.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxWebSite.Location = new System.Drawing.Point(120, 12);
			this.comboBoxWebSite.Size = new System.Drawing.Size(425, 21);
			this.comboBoxWebSite.Name = "comboBoxWebSite";
			this.comboBoxWebSite.TabIndex = 8;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 42);
			this.label2.Text = "Application pool:";
			this.label2.Name = "label2";
			this.label2.TabIndex = 9;
			// 
			// comboBoxAppPool
			// 
			this.comboBoxAppPool.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.comboBoxAppPool.Location = new System.Drawing.Point(120, 39);
			this.comboBoxAppPool.Size = new System.Drawing.Size(425, 21);
			this.comboBoxAppPool.Name = "comboBoxAppPool";
			this.comboBoxAppPool.TabIndex = 10;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 72);
			this.label3.Text = "Virtual directories:";
			this.label3.Name = "label3";
			this.label3.TabIndex = 11;
			// 
			// listViewVirtualDirectories
			// 
			this.listViewVirtualDirectories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderName,
			this.columnHeaderDescription,
			this.columnHeaderPhysicalPath});
			this.listViewVirtualDirectories.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.listViewVirtualDirectories.FullRowSelect = true;
			this.listViewVirtualDirectories.Location = new System.Drawing.Point(12, 90);
			this.listViewVirtualDirectories.Size = new System.Drawing.Size(533, 250);
			this.listViewVirtualDirectories.View = System.Windows.Forms.View.Details;
			this.listViewVirtualDirectories.Name = "listViewVirtualDirectories";
			this.listViewVirtualDirectories.TabIndex = 12;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 120;
			// 
			// columnHeaderDescription
			// 
			this.columnHeaderDescription.Text = "Description";
			this.columnHeaderDescription.Width = 160;
			// 
			// columnHeaderPhysicalPath
			// 
			this.columnHeaderPhysicalPath.Text = "Physical Path";
			this.columnHeaderPhysicalPath.Width = 240;
			// 
			// panelInstall
			// 
			this.panelInstall.Controls.Add(this.textBoxOutput);
			this.panelInstall.Controls.Add(this.labelInstall);
			this.panelInstall.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelInstall.Padding = new System.Windows.Forms.Padding(12);
			this.panelInstall.Name = "panelInstall";
			this.panelInstall.TabIndex = 13;
			// 
			// textBoxOutput
			// 
			this.textBoxOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxOutput.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.textBoxOutput.Multiline = true;
			this.textBoxOutput.ReadOnly = true;
			this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxOutput.WordWrap = false;
			this.textBoxOutput.Name = "textBoxOutput";
			this.textBoxOutput.TabIndex = 14;
			// 
			// labelInstall
			// 
			this.labelInstall.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInstall.Size = new System.Drawing.Size(536, 30);
			this.labelInstall.Text = "Click Install to set up the database and the configuration. The steps report their progress below.";
			this.labelInstall.Name = "labelInstall";
			this.labelInstall.TabIndex = 15;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.buttonBack);
			this.panelButtons.Controls.Add(this.buttonNext);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Size = new System.Drawing.Size(560, 45);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.TabIndex = 16;
			// 
			// buttonBack
			// 
			this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonBack.Location = new System.Drawing.Point(304, 11);
			this.buttonBack.Size = new System.Drawing.Size(75, 23);
			this.buttonBack.Text = "< Back";
			this.buttonBack.UseVisualStyleBackColor = true;
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.TabIndex = 17;
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonNext.Location = new System.Drawing.Point(385, 11);
			this.buttonNext.Size = new System.Drawing.Size(75, 23);
			this.buttonNext.Text = "Next >";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.TabIndex = 18;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.Location = new System.Drawing.Point(473, 11);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 19;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelHeader
			// 
			this.panelHeader.Controls.Add(this.labelTitle);
			this.panelHeader.Controls.Add(this.labelPageTitle);
			this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
			this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelHeader.Size = new System.Drawing.Size(560, 52);
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.TabIndex = 20;
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.labelTitle.Location = new System.Drawing.Point(12, 9);
			this.labelTitle.Text = "ice.NET Installer";
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.TabIndex = 21;
			// 
			// labelPageTitle
			// 
			this.labelPageTitle.AutoSize = true;
			this.labelPageTitle.Location = new System.Drawing.Point(24, 30);
			this.labelPageTitle.Text = "Welcome";
			this.labelPageTitle.Name = "labelPageTitle";
			this.labelPageTitle.TabIndex = 22;
			// 
			// InstallerMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 460);
			this.Controls.Add(this.panelWelcome);
			this.Controls.Add(this.panelDatabase);
			this.Controls.Add(this.panelWebServer);
			this.Controls.Add(this.panelInstall);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.panelHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ice.NET Installer";
			this.Name = "InstallerMainForm";
			this.panelWelcome.ResumeLayout(false);
			this.panelWelcome.PerformLayout();
			this.panelDatabase.ResumeLayout(false);
			this.panelDatabase.PerformLayout();
			this.panelWebServer.ResumeLayout(false);
			this.panelWebServer.PerformLayout();
			this.panelInstall.ResumeLayout(false);
			this.panelInstall.PerformLayout();
			this.panelButtons.ResumeLayout(false);
			this.panelButtons.PerformLayout();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel panelWelcome;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.Windows.Forms.Label labelWelcome;
		private System.Windows.Forms.Panel panelDatabase;
		private System.Windows.Forms.Panel panelDatabaseControl;
		private System.Windows.Forms.CheckBox checkBoxEncryptConnectionString;
		private System.Windows.Forms.Panel panelWebServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxWebSite;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxAppPool;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListView listViewVirtualDirectories;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.ColumnHeader columnHeaderPhysicalPath;
		private System.Windows.Forms.Panel panelInstall;
		private System.Windows.Forms.TextBox textBoxOutput;
		private System.Windows.Forms.Label labelInstall;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelPageTitle;
	}
}
