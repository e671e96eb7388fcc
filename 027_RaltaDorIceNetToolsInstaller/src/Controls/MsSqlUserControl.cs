/*
 * Collects the SQL Server choices the installer needs: the server, the database name, the
 * authentication for the installer's own connections, a separate authentication for the
 * application, the logins to grant access, and the settings for creating a database. The
 * constructor builds the designer controls and then fills fields and labels from Config.Settings,
 * but only when the configured database type is "sqlserver". Each dialog handler copies the
 * current field values into a dialog and writes them back only on OK. The test and status handlers
 * build SqlDatabaseSetupOptions from the same fields, keep the UI responsive during long calls,
 * and send progress text to the main form's log. The read-only properties expose this state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Tools.Installation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Tools.Installer.Controls
{
	/// <summary>
	/// UserControl zur Festlegung der Datenbankparameter
	/// </summary>
	public partial class MsSqlUserControl : UserControl
	{
		/// <summary>
		/// Reads the combo box text rather than the selected item, so a typed server name counts as
		/// well. Whitespace-only input gives an empty string.
		/// </summary>
		public string DatabaseServer
		{
			get
			{
				return (comboBoxDatabaseServer.Text.Trim());
			}
		}
		public string DatabaseName
		{
			get
			{
				return (textBoxDatabaseName.Text.Trim());
			}
		}
		
		/// <summary>
		/// Used by the test and status handlers for their connections. It is Windows by default and
		/// becomes SqlServer when the configuration supplies DatabaseUser or the authentication
		/// dialog sets it.
		/// </summary>
		public SqlDatabaseLoginKind DbAuthMode
		{
			get
			{
				return m_dbAuthMode;
			}
		}
		public string DbAuthLogin
		{
			get
			{
				return m_dbAuthLogin;
			}
		}
		public string DbAuthPassword
		{
			get
			{
				return m_dbAuthPassword;
			}
		}
		/// <summary>
		/// Set through its own dialog, independently of DbAuthMode. When the configuration has a
		/// DatabaseUser, both start out with the same login.
		/// </summary>
		public SqlDatabaseLoginKind AppDbAuthMode
		{
			get
			{
				return m_appDbAuthMode;
			}
		}
		public string AppDbAuthUser
		{
			get
			{
				return m_appDbAuthUser;
			}
		}
		public string AppDbAuthPassword
		{
			get
			{
				return m_appDbAuthPassword;
			}
		}
		/// <summary>
		/// Created once and changed in place by the settings dialog handler, so a reference taken
		/// earlier also sees later edits.
		/// </summary>
		public DatabaseSetupSettings DbSettings
		{
			get
			{
				return m_dbSettings;
			}
		}
		/// <summary>
		/// Returns the live list. The access dialog handler clears and refills this same instance
		/// instead of replacing it.
		/// </summary>
		public List<DatabaseAccess> DbAccess
		{
			get
			{
				return m_ltDbAccess;
			}
		}

		/// <summary>
		/// Empty strings, not null, so the authentication dialogs get empty values when nothing is
		/// configured.
		/// </summary>
		string m_dbAuthLogin = "";
		string m_dbAuthPassword = "";
		SqlDatabaseLoginKind m_dbAuthMode = SqlDatabaseLoginKind.Windows;
		string m_appDbAuthUser = "";
		string m_appDbAuthPassword = "";
		SqlDatabaseLoginKind m_appDbAuthMode = SqlDatabaseLoginKind.Windows;
		DatabaseSetupSettings m_dbSettings = new DatabaseSetupSettings();
		List<DatabaseAccess> m_ltDbAccess = new List<DatabaseAccess>();

		/// <summary>
		/// MsSqlUserControl Konstruktor
		/// </summary>
		public MsSqlUserControl()
		{
			// Must run first, because UpdateControlsWithConfig writes into the labels, text box
			// and combo box it creates.
			InitializeComponent();
			UpdateControlsWithConfig();
		}

		/// <summary>
		/// Konfiguration anzeigen
		/// </summary>
		private void UpdateControlsWithConfig()
		{
			// Optionen darstellen
			if (Config.Settings.DatabaseType.Equals("sqlserver", StringComparison.OrdinalIgnoreCase))
			{
				// Reached only when DatabaseType equals "sqlserver", ignoring case. For any other
				// type the fields keep their defaults.
				textBoxDatabaseName.Text = Config.Settings.DatabaseName;
				if (!string.IsNullOrEmpty(Config.Settings.DefaultDatabaseServerName))
				{
					// The combo is still empty here, so index 0 is exactly the configured default
					// server just added.
					comboBoxDatabaseServer.Items.Add(Config.Settings.DefaultDatabaseServerName);
					comboBoxDatabaseServer.Text = (string)comboBoxDatabaseServer.Items[0];
				}

				// Each configured login becomes one DatabaseAccess entry, in configuration order.
				foreach (SqlDatabaseLogin dlg in Config.Settings.SqlDatabaseLogins)
				{
					m_ltDbAccess.Add(new DatabaseAccess(dlg.LoginKind, dlg.Name,
						dlg.Password, dlg.DatabaseUserName));
				}

				// A configured user switches both the installer and the application authentication
				// to SQL Server with the same login. The password is copied only when it is
				// non-empty, otherwise it stays "".
				if (!string.IsNullOrEmpty(Config.Settings.DatabaseUser))
				{
					m_dbAuthMode = SqlDatabaseLoginKind.SqlServer;
					m_dbAuthLogin = Config.Settings.DatabaseUser;
					m_appDbAuthMode = SqlDatabaseLoginKind.SqlServer;
					m_appDbAuthUser = Config.Settings.DatabaseUser;
					labelDatabaseAuthentication.Text = "SQL Server";
					labelVirtDirDbAuth.Text = "SQL Server";
					if (!string.IsNullOrEmpty(Config.Settings.DatabasePassword))
					{
						m_dbAuthPassword = Config.Settings.DatabasePassword;
						m_appDbAuthPassword = Config.Settings.DatabasePassword;
					}
				}
			}
			// Runs for every database type, so the designer's placeholder text in the access label
			// is always replaced.
			UpdateAccessDisplay();
		}

		/// <summary>
		/// Liste der lokal verfügbaren Datenbankserver laden
		/// </summary>
		private void LoadDatabaseServers()
		{
			// Clearing first keeps repeated searches from piling up entries. It also drops the
			// configured default server that was added at startup.
			using (WaitCursor.Show())
			{
				comboBoxDatabaseServer.Items.Clear();
				IList<SqlServerUtils.SqlServerInstance> ltServerInstances = SqlServerUtils.GetLocalServerInstances();
				foreach (SqlServerUtils.SqlServerInstance instance in ltServerInstances)
				{
					// An instance with an empty name appears as "(local)". A named one, for
					// example "SQLEXPRESS", appears as "(local)\SQLEXPRESS".
					comboBoxDatabaseServer.Items.Add("(local)" + (!string.IsNullOrEmpty(instance.Name) 
						? @"\" + instance.Name : ""));
				}
				// Selects the first instance found. When none is found the text is cleared, so
				// DatabaseServer returns "".
				if (comboBoxDatabaseServer.Items.Count > 0)
				{
					comboBoxDatabaseServer.Text = (string)comboBoxDatabaseServer.Items[0];
				}
				else
				{
					comboBoxDatabaseServer.Text = "";
				}
			}
		}

		/// <summary>
		/// Datenbankserver suchen
		/// </summary>
		private void buttonSearchDatabaseServers_Click(object sender, EventArgs e)
		{
			// Any answer other than OK leaves the list and the current server text untouched.
			if (MessageBox.Show("May take a while...",
				"Searching for local SQL Server instances",
				MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
			{
				return;
			}
			using (WaitCursor.Show())
			{
				// The button stays disabled until the search returns, so it can't be clicked again
				// mid-search.
				using (ButtonDisabler.Disable(buttonSearchDatabaseServers))
				{
					LoadDatabaseServers();
				}
			}
		}

		/// <summary>
		/// Datenbankauthentifizierung festlegen
		/// </summary>
		private void buttonDatabaseAuthenticationMode_Click(object sender, EventArgs e)
		{
			// The dialog starts with the current values. Cancel leaves all three fields and the
			// label unchanged.
			DatabaseAuthenticationDialog dlg = new DatabaseAuthenticationDialog();
			dlg.AuthenticationMode = m_dbAuthMode;
			dlg.UserName = m_dbAuthLogin;
			dlg.Password = m_dbAuthPassword;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				m_dbAuthMode = dlg.AuthenticationMode;
				m_dbAuthLogin = dlg.UserName;
				m_dbAuthPassword = dlg.Password;
				if (m_dbAuthMode == SqlDatabaseLoginKind.Windows)
				{
					labelDatabaseAuthentication.Text = "Windows";
				}
				else
				{
					labelDatabaseAuthentication.Text = "SQL Server";
				}
			}
		}

		/// <summary>
		/// Datenbankzugriff anzeigen
		/// </summary>
		private void UpdateAccessDisplay()
		{
			// Rebuilds the label, putting each entry's Name on its own line. For names "A" and "B"
			// the text is "A", newline, "B", newline. An empty list shows "-/-".
			labelDatabaseAccess.Text = "";
			foreach (DatabaseAccess dba in m_ltDbAccess)
			{
				labelDatabaseAccess.Text += dba.Name + Environment.NewLine;
			}
			if (m_ltDbAccess.Count == 0)
			{
				labelDatabaseAccess.Text = "-/-";
			}
		}

		#region Event handlers

		/// <summary>
		/// Datenbankserververbindung testen
		/// </summary>
		private void buttonTestConnection_Click(object sender, EventArgs args)
		{
			string strDatabaseServer = comboBoxDatabaseServer.Text.Trim();
			string strDatabaseName = textBoxDatabaseName.Text.Trim();

			try
			{
				using (WaitCursor.Show())
				{
					SqlDatabaseSetupOptions dbOptions = new SqlDatabaseSetupOptions();
					// Only the server goes into the options, so this checks that the server can be
					// reached, not the database.
					dbOptions.DatabaseServer = strDatabaseServer;
					// A trusted Windows connection is the default. It is replaced by login and
					// password only in SqlServer mode.
					dbOptions.UseTrustedConnection = true;
					dbOptions.TrustServerCertificate = true; // bei Testverbindungen Zertifikate nicht prüfen!
					if (m_dbAuthMode == SqlDatabaseLoginKind.SqlServer)
					{
						dbOptions.UseTrustedConnection = false;
						dbOptions.UserName = this.m_dbAuthLogin;
						dbOptions.Password = this.m_dbAuthPassword;
					}
					SqlDatabaseSetup dbSetup = new SqlDatabaseSetup(
						SqlDatabaseSetupMode.DatabaseSchema, dbOptions);
					// The setup raises this during long work. DoEvents lets the form repaint while
					// this handler blocks the UI thread.
					dbSetup.TimeForApplicationEvents += delegate(object s, EventArgs e) 
					{ 
						Application.DoEvents(); 
					};
					// Setup progress text is forwarded to the main form's log through
					// WriteMessage.
					dbSetup.DisplayMessage += delegate(object s, RaltaDor.IceNet.Core.Runtime.MessageEventArgs e)
					{
						WriteMessage(e.Message);
					};
					string strErrorInfo;
					// A failed connection returns false and fills strErrorInfo for the error box.
					// A thrown exception goes to the catch below instead, which uses a different
					// title.
					if (dbSetup.TestServerConnection(out strErrorInfo))
					{
						MessageBox.Show(
							"Database Server [" + strDatabaseServer + "] can be connected.",
							"Connection succeeded",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(
							"Database Server [" + strDatabaseServer + "] cannot be connected." 
								+ Environment.NewLine + Environment.NewLine 
								+ "Technical description: [" + strErrorInfo + "]",
							"Connection failed",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Access to database server failed",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}

		/// <summary>
		/// Datenbankzugriff testen
		/// </summary>
		private void buttonDatabaseStatus_Click(object sender, EventArgs args)
		{
			string strDatabaseServer = comboBoxDatabaseServer.Text.Trim();
			string strDatabaseName = textBoxDatabaseName.Text.Trim();
			// These flags record how far the checks got. A later check runs only after the earlier
			// one succeeded, so false means "not reached". They are evaluated after the try block,
			// once the wait cursor is gone.
			bool bServerConnection = false;
			bool bExistDatabase = false;
			bool isIceNetDatabase = false;
			string internalDatabaseSchemaVersion = "";
			bool isCurrentSchema = false;
			bool isUpdateable = false;
			string strErrorInfo;

			try
			{
				using (WaitCursor.Show())
				{
					SqlDatabaseSetupOptions dbOptions = new SqlDatabaseSetupOptions();
					dbOptions.DatabaseServer = strDatabaseServer;
					dbOptions.DatabaseName = strDatabaseName;
					dbOptions.UseTrustedConnection = true;
					dbOptions.TrustServerCertificate = true; // bei Testverbindungen Zertifikate nicht prüfen!
					// Reads the same state through the public properties, where the test handler
					// uses the fields directly.
					if (DbAuthMode == SqlDatabaseLoginKind.SqlServer)
					{
						dbOptions.UseTrustedConnection = false;
						dbOptions.UserName = DbAuthLogin;
						dbOptions.Password = DbAuthPassword;
					}
					SqlDatabaseSetup dbSetup = new SqlDatabaseSetup(
						SqlDatabaseSetupMode.DatabaseSchema, dbOptions);
					dbSetup.TimeForApplicationEvents += delegate(object s, EventArgs e)
					{
						Application.DoEvents();
					};
					dbSetup.DisplayMessage += delegate(object s, RaltaDor.IceNet.Core.Runtime.MessageEventArgs e)
					{
						WriteMessage(e.Message);
					};
					if (dbSetup.TestServerConnection(out strErrorInfo))
					{
						bServerConnection = true;
						if (dbSetup.ExistsDatabase(strDatabaseName))
						{
							bExistDatabase = true;
							// The status query runs only for an existing database. Otherwise the
							// status flags keep their false and empty defaults.
							dbSetup.GetDatabaseStatus(out isIceNetDatabase, out internalDatabaseSchemaVersion, 
								out isCurrentSchema, out isUpdateable);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Access to database server failed",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The catch returns, so strErrorInfo is always assigned by this point. Messages are
			// chosen in this order: not an ice.NET database, schema up to date, cannot be
			// upgraded, can be upgraded.
			if (bServerConnection)
			{
				if (bExistDatabase)
				{
					if (!isIceNetDatabase)
					{
						MessageBox.Show(
							"Database [" + strDatabaseName + "] already exists and is not an ice.NET database.",
							"Database", 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else if (isCurrentSchema)
					{
						MessageBox.Show(
							"Database [" + strDatabaseName + "] already exists and ice.NET database schema is up-to-date: version [" 
								+ internalDatabaseSchemaVersion + "].",
							"Database", 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						// Only the up-to-date case builds a repository and hands it to the main
						// form. Windows mode passes just the server and database name; SqlServer
						// mode also passes the login and password.
						IDatabaseRepository repository;
						if (DbAuthMode == SqlDatabaseLoginKind.Windows)
						{
							repository = RepositoryBuilder.CreateRepositorySql(DatabaseServer, DatabaseName);
						}
						else
						{
							repository = RepositoryBuilder.CreateRepositorySql(DatabaseServer, DatabaseName,
								DbAuthLogin, DbAuthPassword);
						}
						InstallerMainForm.Instance.LoadControllerRepositoryInfotext(repository);
					}
					else if (!isUpdateable)
					{
						MessageBox.Show(
							"Database [" + strDatabaseName + "] already exists and and has database schema version [" 
								+ internalDatabaseSchemaVersion + "]. It cannot be upgraded to the current database schema version [" 
								+ SqlDatabaseSetup.DatabaseSchemaVersion + "].",
							"Database", 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(
							"Database [" + strDatabaseName + "] already exists and has database schema version [" 
								+ internalDatabaseSchemaVersion + "]. It can be upgraded to the current database schema version [" 
								+ SqlDatabaseSetup.DatabaseSchemaVersion + "].",
							"Database", 
							MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				else
				{
					MessageBox.Show(
						"Database [" + strDatabaseName + "] does not exist.",
						"Connection successfully established",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else
			{
				MessageBox.Show(
					"Database Server [" + strDatabaseServer + "] cannot be connected." 
						+ Environment.NewLine + Environment.NewLine 
						+ "Technical description: [" + strErrorInfo + "]",
					"Connection failed",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Datenbankzugriffe festlegen
		/// </summary>
		private void buttonDatabaseAccess_Click(object sender, EventArgs e)
		{
			// The dialog works on copies made with the copy constructor, so Cancel leaves the list
			// unchanged. On OK the list is cleared, refilled with copies of the dialog's entries,
			// and the label is redrawn.
			DatabaseAccessDialog dlg = new DatabaseAccessDialog();
			foreach (DatabaseAccess dba in m_ltDbAccess)
			{
				dlg.Access.Add(new DatabaseAccess(dba));
			}
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				m_ltDbAccess.Clear();
				foreach (DatabaseAccess dba in dlg.Access)
				{
					m_ltDbAccess.Add(new DatabaseAccess(dba));
				}
				UpdateAccessDisplay();
			}
		}

		/// <summary>
		/// Anwendungszugriffsautorisierung festlegen
		/// </summary>
		private void buttonVirtDirADbAuth_Click(object sender, EventArgs e)
		{
			// Same pattern as the installer authentication, but for the application fields and
			// labelVirtDirDbAuth.
			DatabaseAuthenticationDialog dlg = new DatabaseAuthenticationDialog();
			dlg.AuthenticationMode = m_appDbAuthMode;
			dlg.UserName = m_appDbAuthUser;
			dlg.Password = m_appDbAuthPassword;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				m_appDbAuthMode = dlg.AuthenticationMode;
				m_appDbAuthUser = dlg.UserName;
				m_appDbAuthPassword = dlg.Password;
				if (m_appDbAuthMode == SqlDatabaseLoginKind.Windows)
				{
					labelVirtDirDbAuth.Text = "Windows";
				}
				else
				{
					labelVirtDirDbAuth.Text = "SQL Server";
				}
			}
		}

		/// <summary>
		/// Datenbankeinstellungen festlegen
		/// </summary>
		private void buttonNewDbSettings_Click(object sender, EventArgs e)
		{
			// All eight settings are copied into the dialog one by one and copied back only on OK,
			// so Cancel leaves m_dbSettings unchanged.
			DatabaseCreateDialog dlg = new DatabaseCreateDialog();
			dlg.SetupSettings.UseDefaultSettings = m_dbSettings.UseDefaultSettings;
			dlg.SetupSettings.DatabaseDirectory = m_dbSettings.DatabaseDirectory;
			dlg.SetupSettings.InitialDatabaseSize = m_dbSettings.InitialDatabaseSize;
			dlg.SetupSettings.DatabaseGrowthSize = m_dbSettings.DatabaseGrowthSize;
			dlg.SetupSettings.LogFileDirectory = m_dbSettings.LogFileDirectory;
			dlg.SetupSettings.InitialLogSize = m_dbSettings.InitialLogSize;
			dlg.SetupSettings.LogGrowthSize = m_dbSettings.LogGrowthSize;
			dlg.SetupSettings.SnapshotIsolation = m_dbSettings.SnapshotIsolation;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				m_dbSettings.UseDefaultSettings = dlg.SetupSettings.UseDefaultSettings;
				m_dbSettings.DatabaseDirectory = dlg.SetupSettings.DatabaseDirectory;
				m_dbSettings.InitialDatabaseSize = dlg.SetupSettings.InitialDatabaseSize;
				m_dbSettings.DatabaseGrowthSize = dlg.SetupSettings.DatabaseGrowthSize;
				m_dbSettings.LogFileDirectory = dlg.SetupSettings.LogFileDirectory;
				m_dbSettings.InitialLogSize = dlg.SetupSettings.InitialLogSize;
				m_dbSettings.LogGrowthSize = dlg.SetupSettings.LogGrowthSize;
				m_dbSettings.SnapshotIsolation = dlg.SetupSettings.SnapshotIsolation;
			}
		}
		#endregion

		/// <summary>
		/// Goes through the main form's shared Instance, so every setup message ends up in its
		/// output.
		/// </summary>
		private void WriteMessage(string message)
		{
			InstallerMainForm.Instance.WriteLine(message);
		}
	}
}
