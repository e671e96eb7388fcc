using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Database.Sql.Setup;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// Chooses how the installer logs in to SQL Server: Windows authentication (the current
	/// account) or a SQL Server login with user name and password. Used for the setup login and
	/// for the login the application writes into its configuration files.
	/// </summary>
	public partial class DatabaseAuthenticationDialog : Form
	{
		public DatabaseAuthenticationDialog()
		{
			InitializeComponent();
			UpdateControls();
		}

		public SqlDatabaseLoginKind AuthenticationMode
		{
			get
			{
				return radioButtonSqlServer.Checked ? SqlDatabaseLoginKind.SqlServer : SqlDatabaseLoginKind.Windows;
			}
			set
			{
				radioButtonWindows.Checked = value == SqlDatabaseLoginKind.Windows;
				radioButtonSqlServer.Checked = value != SqlDatabaseLoginKind.Windows;
				UpdateControls();
			}
		}

		public string UserName
		{
			get
			{
				return textBoxUserName.Text.Trim();
			}
			set
			{
				textBoxUserName.Text = value;
			}
		}

		public string Password
		{
			get
			{
				return textBoxPassword.Text;
			}
			set
			{
				textBoxPassword.Text = value;
			}
		}

		/// <summary>
		/// User name and password belong to the SQL Server login only.
		/// </summary>
		private void UpdateControls()
		{
			textBoxUserName.Enabled = radioButtonSqlServer.Checked;
			textBoxPassword.Enabled = radioButtonSqlServer.Checked;
		}

		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}
	}
}
