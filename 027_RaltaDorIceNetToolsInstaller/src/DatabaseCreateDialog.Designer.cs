namespace RaltaDor.IceNet.Tools.Installer
{
	partial class DatabaseCreateDialog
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
			this.checkBoxUseDefaultSettings = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxDatabaseDirectory = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.numericInitialDatabaseSize = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericDatabaseGrowthSize = new System.Windows.Forms.NumericUpDown();
			this.groupBoxDataFile = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxLogFileDirectory = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.numericInitialLogSize = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.numericLogGrowthSize = new System.Windows.Forms.NumericUpDown();
			this.groupBoxLogFile = new System.Windows.Forms.GroupBox();
			this.checkBoxSnapshotIsolation = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericInitialDatabaseSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDatabaseGrowthSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericInitialLogSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericLogGrowthSize)).BeginInit();
			this.groupBoxDataFile.SuspendLayout();
			this.groupBoxLogFile.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxUseDefaultSettings
			// 
			this.checkBoxUseDefaultSettings.AutoSize = true;
			this.checkBoxUseDefaultSettings.Location = new System.Drawing.Point(12, 12);
			this.checkBoxUseDefaultSettings.Text = "Use default settings of the database server";
			this.checkBoxUseDefaultSettings.Name = "checkBoxUseDefaultSettings";
			this.checkBoxUseDefaultSettings.TabIndex = 0;
			this.checkBoxUseDefaultSettings.CheckedChanged += new System.EventHandler(this.checkBoxUseDefaultSettings_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 22);
			this.label1.Text = "Directory:";
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			// 
			// textBoxDatabaseDirectory
			// 
			this.textBoxDatabaseDirectory.Location = new System.Drawing.Point(110, 19);
			this.textBoxDatabaseDirectory.Size = new System.Drawing.Size(210, 20);
			this.textBoxDatabaseDirectory.Name = "textBoxDatabaseDirectory";
			this.textBoxDatabaseDirectory.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Text = "Initial size (MB):";
			this.label2.Name = "label2";
			this.label2.TabIndex = 3;
			// 
			// numericInitialDatabaseSize
			// 
			this.numericInitialDatabaseSize.Location = new System.Drawing.Point(110, 46);
			this.numericInitialDatabaseSize.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.numericInitialDatabaseSize.Size = new System.Drawing.Size(80, 20);
			this.numericInitialDatabaseSize.Name = "numericInitialDatabaseSize";
			this.numericInitialDatabaseSize.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 74);
			this.label3.Text = "Growth (MB):";
			this.label3.Name = "label3";
			this.label3.TabIndex = 5;
			// 
			// numericDatabaseGrowthSize
			// 
			this.numericDatabaseGrowthSize.Location = new System.Drawing.Point(110, 72);
			this.numericDatabaseGrowthSize.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.numericDatabaseGrowthSize.Size = new System.Drawing.Size(80, 20);
			this.numericDatabaseGrowthSize.Name = "numericDatabaseGrowthSize";
			this.numericDatabaseGrowthSize.TabIndex = 6;
			// 
			// groupBoxDataFile
			// 
			this.groupBoxDataFile.Controls.Add(this.label1);
			this.groupBoxDataFile.Controls.Add(this.textBoxDatabaseDirectory);
			this.groupBoxDataFile.Controls.Add(this.label2);
			this.groupBoxDataFile.Controls.Add(this.numericInitialDatabaseSize);
			this.groupBoxDataFile.Controls.Add(this.label3);
			this.groupBoxDataFile.Controls.Add(this.numericDatabaseGrowthSize);
			this.groupBoxDataFile.Location = new System.Drawing.Point(12, 38);
			this.groupBoxDataFile.Size = new System.Drawing.Size(330, 100);
			this.groupBoxDataFile.Text = "Data File";
			this.groupBoxDataFile.Name = "groupBoxDataFile";
			this.groupBoxDataFile.TabIndex = 7;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 22);
			this.label4.Text = "Directory:";
			this.label4.Name = "label4";
			this.label4.TabIndex = 8;
			// 
			// textBoxLogFileDirectory
			// 
			this.textBoxLogFileDirectory.Location = new System.Drawing.Point(110, 19);
			this.textBoxLogFileDirectory.Size = new System.Drawing.Size(210, 20);
			this.textBoxLogFileDirectory.Name = "textBoxLogFileDirectory";
			this.textBoxLogFileDirectory.TabIndex = 9;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 48);
			this.label5.Text = "Initial size (MB):";
			this.label5.Name = "label5";
			this.label5.TabIndex = 10;
			// 
			// numericInitialLogSize
			// 
			this.numericInitialLogSize.Location = new System.Drawing.Point(110, 46);
			this.numericInitialLogSize.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.numericInitialLogSize.Size = new System.Drawing.Size(80, 20);
			this.numericInitialLogSize.Name = "numericInitialLogSize";
			this.numericInitialLogSize.TabIndex = 11;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 74);
			this.label6.Text = "Growth (MB):";
			this.label6.Name = "label6";
			this.label6.TabIndex = 12;
			// 
			// numericLogGrowthSize
			// 
			this.numericLogGrowthSize.Location = new System.Drawing.Point(110, 72);
			this.numericLogGrowthSize.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.numericLogGrowthSize.Size = new System.Drawing.Size(80, 20);
			this.numericLogGrowthSize.Name = "numericLogGrowthSize";
			this.numericLogGrowthSize.TabIndex = 13;
			// 
			// groupBoxLogFile
			// 
			this.groupBoxLogFile.Controls.Add(this.label4);
			this.groupBoxLogFile.Controls.Add(this.textBoxLogFileDirectory);
			this.groupBoxLogFile.Controls.Add(this.label5);
			this.groupBoxLogFile.Controls.Add(this.numericInitialLogSize);
			this.groupBoxLogFile.Controls.Add(this.label6);
			this.groupBoxLogFile.Controls.Add(this.numericLogGrowthSize);
			this.groupBoxLogFile.Location = new System.Drawing.Point(12, 146);
			this.groupBoxLogFile.Size = new System.Drawing.Size(330, 100);
			this.groupBoxLogFile.Text = "Log File";
			this.groupBoxLogFile.Name = "groupBoxLogFile";
			this.groupBoxLogFile.TabIndex = 14;
			// 
			// checkBoxSnapshotIsolation
			// 
			this.checkBoxSnapshotIsolation.AutoSize = true;
			this.checkBoxSnapshotIsolation.Location = new System.Drawing.Point(12, 254);
			this.checkBoxSnapshotIsolation.Text = "Snapshot isolation";
			this.checkBoxSnapshotIsolation.Name = "checkBoxSnapshotIsolation";
			this.checkBoxSnapshotIsolation.TabIndex = 15;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(186, 284);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 16;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(267, 284);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 17;
			// 
			// DatabaseCreateDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(354, 319);
			this.Controls.Add(this.checkBoxUseDefaultSettings);
			this.Controls.Add(this.groupBoxDataFile);
			this.Controls.Add(this.groupBoxLogFile);
			this.Controls.Add(this.checkBoxSnapshotIsolation);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatabaseCreateDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Database Settings";
			((System.ComponentModel.ISupportInitialize)(this.numericInitialDatabaseSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDatabaseGrowthSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericInitialLogSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericLogGrowthSize)).EndInit();
			this.groupBoxDataFile.ResumeLayout(false);
			this.groupBoxDataFile.PerformLayout();
			this.groupBoxLogFile.ResumeLayout(false);
			this.groupBoxLogFile.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox checkBoxUseDefaultSettings;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxDatabaseDirectory;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericInitialDatabaseSize;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericDatabaseGrowthSize;
		private System.Windows.Forms.GroupBox groupBoxDataFile;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxLogFileDirectory;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericInitialLogSize;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numericLogGrowthSize;
		private System.Windows.Forms.GroupBox groupBoxLogFile;
		private System.Windows.Forms.CheckBox checkBoxSnapshotIsolation;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
	}
}
