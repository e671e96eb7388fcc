namespace RaltaDor.IceNet.Tools.Installer
{
	partial class DatabaseAccessDialog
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
			this.listViewAccess = new System.Windows.Forms.ListView();
			this.columnHeaderLogin = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderKind = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDatabaseUser = new System.Windows.Forms.ColumnHeader();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.radioButtonWindows = new System.Windows.Forms.RadioButton();
			this.radioButtonSqlServer = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxDatabaseUser = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listViewAccess.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewAccess
			// 
			this.listViewAccess.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderLogin,
			this.columnHeaderKind,
			this.columnHeaderDatabaseUser});
			this.listViewAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewAccess.FullRowSelect = true;
			this.listViewAccess.HideSelection = false;
			this.listViewAccess.Location = new System.Drawing.Point(12, 12);
			this.listViewAccess.Size = new System.Drawing.Size(400, 140);
			this.listViewAccess.View = System.Windows.Forms.View.Details;
			this.listViewAccess.Name = "listViewAccess";
			this.listViewAccess.TabIndex = 0;
			this.listViewAccess.SelectedIndexChanged += new System.EventHandler(this.listViewAccess_SelectedIndexChanged);
			// 
			// columnHeaderLogin
			// 
			this.columnHeaderLogin.Text = "Login";
			this.columnHeaderLogin.Width = 200;
			// 
			// columnHeaderKind
			// 
			this.columnHeaderKind.Text = "Authentication";
			this.columnHeaderKind.Width = 90;
			// 
			// columnHeaderDatabaseUser
			// 
			this.columnHeaderDatabaseUser.Text = "Database User";
			this.columnHeaderDatabaseUser.Width = 100;
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(337, 158);
			this.buttonRemove.Size = new System.Drawing.Size(75, 23);
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.TabIndex = 1;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// radioButtonWindows
			// 
			this.radioButtonWindows.AutoSize = true;
			this.radioButtonWindows.Checked = true;
			this.radioButtonWindows.Location = new System.Drawing.Point(12, 192);
			this.radioButtonWindows.Text = "Windows login";
			this.radioButtonWindows.TabStop = true;
			this.radioButtonWindows.Name = "radioButtonWindows";
			this.radioButtonWindows.TabIndex = 2;
			this.radioButtonWindows.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonSqlServer
			// 
			this.radioButtonSqlServer.AutoSize = true;
			this.radioButtonSqlServer.Location = new System.Drawing.Point(140, 192);
			this.radioButtonSqlServer.Text = "SQL Server login";
			this.radioButtonSqlServer.Name = "radioButtonSqlServer";
			this.radioButtonSqlServer.TabIndex = 3;
			this.radioButtonSqlServer.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 222);
			this.label1.Text = "Login:";
			this.label1.Name = "label1";
			this.label1.TabIndex = 4;
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Location = new System.Drawing.Point(110, 219);
			this.textBoxLogin.Size = new System.Drawing.Size(220, 20);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 248);
			this.label2.Text = "Password:";
			this.label2.Name = "label2";
			this.label2.TabIndex = 6;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Enabled = false;
			this.textBoxPassword.Location = new System.Drawing.Point(110, 245);
			this.textBoxPassword.Size = new System.Drawing.Size(220, 20);
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.TabIndex = 7;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 274);
			this.label3.Text = "Database user:";
			this.label3.Name = "label3";
			this.label3.TabIndex = 8;
			// 
			// textBoxDatabaseUser
			// 
			this.textBoxDatabaseUser.Location = new System.Drawing.Point(110, 271);
			this.textBoxDatabaseUser.Size = new System.Drawing.Size(220, 20);
			this.textBoxDatabaseUser.Name = "textBoxDatabaseUser";
			this.textBoxDatabaseUser.TabIndex = 9;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(337, 269);
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.Text = "Add";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 10;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(256, 310);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 11;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(337, 310);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 12;
			// 
			// DatabaseAccessDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(424, 345);
			this.Controls.Add(this.listViewAccess);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.radioButtonWindows);
			this.Controls.Add(this.radioButtonSqlServer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxLogin);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxDatabaseUser);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Database Access";
			this.Name = "DatabaseAccessDialog";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ListView listViewAccess;
		private System.Windows.Forms.ColumnHeader columnHeaderLogin;
		private System.Windows.Forms.ColumnHeader columnHeaderKind;
		private System.Windows.Forms.ColumnHeader columnHeaderDatabaseUser;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.RadioButton radioButtonWindows;
		private System.Windows.Forms.RadioButton radioButtonSqlServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxDatabaseUser;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
	}
}
