using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Database.Sql.Setup;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// Edits the logins that are granted access to a new SQL Server database: Windows logins
	/// (accounts or groups) and SQL Server logins with password, each with an optional database
	/// user name (empty: the login name). The caller fills Access before ShowDialog and reads it
	/// after OK.
	/// </summary>
	public partial class DatabaseAccessDialog : Form
	{
		private List<DatabaseAccess> m_ltAccess = new List<DatabaseAccess>();

		public DatabaseAccessDialog()
		{
			InitializeComponent();
		}

		public List<DatabaseAccess> Access
		{
			get
			{
				return m_ltAccess;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateList();
		}

		private void UpdateList()
		{
			listViewAccess.Items.Clear();
			foreach (DatabaseAccess dba in m_ltAccess)
			{
				ListViewItem item = new ListViewItem(new string[] { dba.Name,
					dba.LoginKind == SqlDatabaseLoginKind.Windows ? "Windows" : "SQL Server", dba.DatabaseUserName });
				item.Tag = dba;
				listViewAccess.Items.Add(item);
			}
			buttonRemove.Enabled = false;
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Only a SQL Server login has a password.
			textBoxPassword.Enabled = radioButtonSqlServer.Checked;
		}

		private void listViewAccess_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonRemove.Enabled = listViewAccess.SelectedItems.Count > 0;
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			string name = textBoxLogin.Text.Trim();
			if (name.Length == 0)
			{
				return;
			}
			SqlDatabaseLoginKind kind = radioButtonSqlServer.Checked ? SqlDatabaseLoginKind.SqlServer : SqlDatabaseLoginKind.Windows;
			m_ltAccess.Add(new DatabaseAccess(kind, name, kind == SqlDatabaseLoginKind.SqlServer ? textBoxPassword.Text : "",
				textBoxDatabaseUser.Text.Trim()));
			textBoxLogin.Text = "";
			textBoxPassword.Text = "";
			textBoxDatabaseUser.Text = "";
			UpdateList();
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listViewAccess.SelectedItems)
			{
				m_ltAccess.Remove((DatabaseAccess)item.Tag);
			}
			UpdateList();
		}
	}
}
