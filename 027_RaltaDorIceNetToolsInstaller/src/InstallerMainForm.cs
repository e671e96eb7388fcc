using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Tools.Installation;
using RaltaDor.IceNet.Tools.Installer.Controls;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// The installer wizard. Its pages follow the ice.net.install section (Config): a welcome page
	/// with the controller's information text (not in Integrated mode), the database page of the
	/// configured database type, the web server page (Custom mode with virtual directories) and
	/// the install page. Install runs the steps in order: database, repository (when a controller
	/// class is configured), configuration files, virtual directories, event log sources; the
	/// first failing step ends the installation with its message.
	/// </summary>
	public partial class InstallerMainForm : Form
	{
		/// <summary>
		/// The order of the values does not matter to this form; it compares only for equality.
		/// </summary>
		public enum InstallStatus
		{
			NotStarted,
			Running,
			Failed,
			Finished
		}

		/// <summary>
		/// Read by Program.Main for the exit code: only Finished yields 0.
		/// </summary>
		internal InstallStatus m_installStatus = InstallStatus.NotStarted;

		/// <summary>
		/// The last form constructed. It is set before InitializeComponent, so Instance returns
		/// this form from the start of construction.
		/// </summary>
		private static InstallerMainForm s_instance;

		/// <summary>
		/// The pages in wizard order, which is the order of the Add calls below. The install page
		/// is always added last. In Integrated mode the database page is index 0.
		/// </summary>
		private List<Panel> m_ltPages = new List<Panel>();
		private int m_currentPage;
		private MsSqlUserControl m_msSqlUserControl;
		private object m_controller;

		public InstallerMainForm()
		{
			s_instance = this;
			InitializeComponent();

			if (!string.IsNullOrEmpty(Config.Settings.UserInterface.Title))
			{
				Text = Config.Settings.UserInterface.Title;
				labelTitle.Text = Config.Settings.UserInterface.Title;
			}

			if (Config.Settings.UserInterface.Mode != UserInterfaceMode.Integrated)
			{
				m_ltPages.Add(panelWelcome);
			}

			// Any other database type throws from the constructor, so the form is never shown.
			// Every constructed form therefore has m_msSqlUserControl, which the other methods use
			// without a null check.
			if (Config.Settings.DatabaseType.Equals("sqlserver", StringComparison.OrdinalIgnoreCase))
			{
				m_msSqlUserControl = new MsSqlUserControl();
				m_msSqlUserControl.Dock = DockStyle.Fill;
				panelDatabaseControl.Controls.Add(m_msSqlUserControl);
			}
			else
			{
				// The Oracle page needs the Oracle facades (055, 056), which are not part of this
				// build (ODP.NET for .NET Framework is not available).
				throw new ApplicationException("Database type [" + Config.Settings.DatabaseType + "] of the <database> element is not supported by this installer.");
			}
			// Only the initial value. The install steps read the check box, so a change made on
			// the page wins.
			checkBoxEncryptConnectionString.Checked = Config.Settings.EncryptConnectionString;
			m_ltPages.Add(panelDatabase);

			// The other modes install the virtual directories into the configured web site and
			// application pool without showing them.
			comboBoxWebSite.Text = Config.Settings.DefaultWebSite;
			// Filled in every mode, because InstallVirtualDirectories reads the combo boxes even
			// when the web server page is not shown.
			comboBoxAppPool.Text = Config.Settings.DefaultAppPool;
			foreach (ConfigVirtualDirectory cvd in Config.Settings.VirtualDirectories)
			{
				listViewVirtualDirectories.Items.Add(new ListViewItem(new string[] { cvd.Name, cvd.Description, cvd.PhysicalPath }));
			}
			if (Config.Settings.UserInterface.Mode == UserInterfaceMode.Custom && Config.Settings.VirtualDirectories.Count > 0)
			{
				m_ltPages.Add(panelWebServer);
			}

			m_ltPages.Add(panelInstall);

			// Runs before ShowPage so the welcome page already holds the controller's text when it
			// first appears.
			LoadControllerInfotext();
			ShowPage(0);
		}

		public static InstallerMainForm Instance
		{
			get
			{
				return s_instance;
			}
		}

		/// <summary>
		/// Appends a line to the output of the install page.
		/// </summary>
		public void WriteLine(string message)
		{
			textBoxOutput.AppendText(message + Environment.NewLine);
		}

		/// <summary>
		/// Shows the controller's information text about an existing repository on the welcome page.
		/// </summary>
		public void LoadControllerRepositoryInfotext(IDatabaseRepository repository)
		{
			// With no controller class configured, the text on the welcome page stays unchanged.
			if (m_controller == null)
			{
				return;
			}
			// Looked up by these exact parameter types. A controller without this overload is
			// skipped silently here, while Install throws in InstallRepositorySql.
			MethodInfo method = m_controller.GetType().GetMethod("GetInfotext", new Type[] { typeof(IDatabaseRepository), typeof(StringBuilder) });
			if (method != null)
			{
				StringBuilder sb = new StringBuilder();
				method.Invoke(m_controller, new object[] { repository, sb });
				textBoxInfo.Text = sb.ToString();
			}
		}

		/// <summary>
		/// Creates the controller class of the configuration and shows its information text.
		/// </summary>
		private void LoadControllerInfotext()
		{
			if (string.IsNullOrEmpty(Config.Settings.ControllerClass))
			{
				return;
			}
			m_controller = ReflectionUtils.CreateInstance<object>(Config.Settings.ControllerClass);
			PropertyInfo property = m_controller.GetType().GetProperty("Infotext");
			if (property != null)
			{
				// The cast throws InvalidCastException if the controller's Infotext is not a
				// string.
				textBoxInfo.Text = (string)property.GetValue(m_controller, null);
			}
		}

		private void ShowPage(int index)
		{
			m_currentPage = index;
			for (int i = 0; i < m_ltPages.Count; i++)
			{
				m_ltPages[i].Visible = i == index;
			}
			// Pages are matched by identity. The install page is the remaining case.
			if (m_ltPages[index] == panelWelcome)
				labelPageTitle.Text = "Welcome";
			else if (m_ltPages[index] == panelDatabase)
				labelPageTitle.Text = "Database";
			else if (m_ltPages[index] == panelWebServer)
				labelPageTitle.Text = "Web Server";
			else
				labelPageTitle.Text = "Installation";
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool isLastPage = m_currentPage == m_ltPages.Count - 1;
			// After a failure, Back and Cancel are enabled again, so the settings can be changed
			// and Install retried.
			buttonBack.Enabled = m_currentPage > 0 && m_installStatus != InstallStatus.Running && m_installStatus != InstallStatus.Finished;
			buttonNext.Enabled = m_installStatus != InstallStatus.Running;
			// The last page keeps "Install" after a failure. A retry runs every step again from
			// the database.
			buttonNext.Text = !isLastPage ? "Next >" : (m_installStatus == InstallStatus.Finished ? "Finish" : "Install");
			buttonCancel.Enabled = m_installStatus != InstallStatus.Running && m_installStatus != InstallStatus.Finished;
		}

		/// <summary>
		/// The database page is left only with a server and a database name.
		/// </summary>
		private bool ValidatePage()
		{
			if (m_ltPages[m_currentPage] == panelDatabase)
			{
				// Only empty values are refused here. The page is not checked for anything else.
				if (m_msSqlUserControl.DatabaseServer.Length == 0)
				{
					MessageBox.Show("Please enter the name of the database server.", "Database",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				if (m_msSqlUserControl.DatabaseName.Length == 0)
				{
					MessageBox.Show("Please enter the name of the database.", "Database",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		#region Event handlers

		private void buttonBack_Click(object sender, EventArgs e)
		{
			ShowPage(m_currentPage - 1);
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			// On the last page, Next closes the form once Finished and installs otherwise, both
			// when NotStarted and after a failure.
			if (m_currentPage < m_ltPages.Count - 1)
			{
				if (ValidatePage())
				{
					ShowPage(m_currentPage + 1);
				}
			}
			else if (m_installStatus == InstallStatus.Finished)
			{
				Close();
			}
			else
			{
				Install();
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The steps pump messages while they run; the window stays open until they end.
			if (m_installStatus == InstallStatus.Running)
			{
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		#endregion

		#region Installation steps

		private void Install()
		{
			// Set before any step runs. The steps call Application.DoEvents, and the disabled Next
			// button keeps a second Install from starting during the pump.
			m_installStatus = InstallStatus.Running;
			UpdateButtons();
			// A retry shows only the output of its own run.
			textBoxOutput.Clear();
			try
			{
				using (WaitCursor.Show())
				{
					InstallDatabaseSql();
					InstallRepositorySql();
					AdaptConfigurationFilesSql();
					InstallVirtualDirectories();
					InstallEventLogSources();
				}
				// Reached only when every step returns. The first exception skips the later steps,
				// while the effects of earlier steps remain. A retry then finds the created
				// database and takes the upgrade or up-to-date path.
				m_installStatus = InstallStatus.Finished;
				WriteLine("Installation finished.");
			}
			catch (Exception ex)
			{
				m_installStatus = InstallStatus.Failed;
				WriteLine(ex.Message);
				MessageBox.Show(ex.Message, "Installation failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				UpdateButtons();
			}
		}

		private SqlDatabaseSetupOptions GetSqlDatabaseSetupOptions()
		{
			SqlDatabaseSetupOptions dbOptions = new SqlDatabaseSetupOptions();
			dbOptions.DatabaseServer = m_msSqlUserControl.DatabaseServer;
			dbOptions.DatabaseName = m_msSqlUserControl.DatabaseName;
			// With Windows authentication, UserName and Password stay unset.
			dbOptions.UseTrustedConnection = m_msSqlUserControl.DbAuthMode == SqlDatabaseLoginKind.Windows;
			if (!dbOptions.UseTrustedConnection)
			{
				dbOptions.UserName = m_msSqlUserControl.DbAuthLogin;
				dbOptions.Password = m_msSqlUserControl.DbAuthPassword;
			}
			return dbOptions;
		}

		/// <summary>
		/// Creates the database with the access and settings of the page, or upgrades an older
		/// ice.NET schema.
		/// </summary>
		private void InstallDatabaseSql()
		{
			string strDatabaseServer = m_msSqlUserControl.DatabaseServer;
			string strDatabaseName = m_msSqlUserControl.DatabaseName;
			WriteLine("Connecting to database server [" + strDatabaseServer + "]...");

			SqlDatabaseSetup dbSetup = new SqlDatabaseSetup(SqlDatabaseSetupMode.DatabaseSchema, GetSqlDatabaseSetupOptions());
			dbSetup.TimeForApplicationEvents += delegate(object s, EventArgs e)
			{
				// Keeps the window repainting and the output growing during long setup operations.
				// OnFormClosing refuses to close meanwhile.
				Application.DoEvents();
			};
			dbSetup.DisplayMessage += delegate(object s, RaltaDor.IceNet.Core.Runtime.MessageEventArgs e)
			{
				WriteLine(e.Message);
			};

			string strErrorInfo;
			// The connection is tested before any database is looked at or changed.
			if (!dbSetup.TestServerConnection(out strErrorInfo))
			{
				throw new ApplicationException("Database Server [" + strDatabaseServer + "] cannot be connected."
					+ Environment.NewLine + Environment.NewLine
					+ "Technical description: [" + strErrorInfo + "]");
			}

			bool isIceNetDatabase = false;
			string internalDatabaseSchemaVersion;
			bool isCurrentSchema;
			bool isUpdateable;
			if (dbSetup.ExistsDatabase(strDatabaseName))
			{
				dbSetup.GetDatabaseStatus(out isIceNetDatabase, out internalDatabaseSchemaVersion, out isCurrentSchema, out isUpdateable);
				// A database that exists but is not reported as one of this schema does not return
				// here. It falls through to CreateDatabase below.
				if (isIceNetDatabase)
				{
					if (isCurrentSchema)
					{
						WriteLine("ice.NET database schema is up-to-date: version [" + internalDatabaseSchemaVersion + "].");
					}
					else if (!isUpdateable)
					{
						throw new ApplicationException("Database [" + strDatabaseName + "] already exists and has database schema version ["
							+ internalDatabaseSchemaVersion + "]. It cannot be upgraded to the current database schema version ["
							+ SqlDatabaseSetup.DatabaseSchemaVersion + "].");
					}
					else
					{
						WriteLine("Upgrading from version [" + internalDatabaseSchemaVersion + "]...");
						dbSetup.UpgradeDatabase();
					}
					// On upgrade or when already current, the page's size settings and access
					// logins are not applied.
					return;
				}
			}

			DatabaseSetupSettings settings = m_msSqlUserControl.DbSettings;
			// Directories and sizes are applied only for custom settings. Snapshot isolation is
			// always taken from the page.
			if (!settings.UseDefaultSettings)
			{
				dbSetup.InitialSettings.DatabaseDirectory = settings.DatabaseDirectory;
				dbSetup.InitialSettings.InitialDatabaseSize = settings.InitialDatabaseSize;
				dbSetup.InitialSettings.DatabaseGrowthSize = settings.DatabaseGrowthSize;
				dbSetup.InitialSettings.LogFileDirectory = settings.LogFileDirectory;
				dbSetup.InitialSettings.InitialLogSize = settings.InitialLogSize;
				dbSetup.InitialSettings.LogGrowthSize = settings.LogGrowthSize;
			}
			dbSetup.InitialSettings.SnapshotIsolation = settings.SnapshotIsolation;

			List<SqlDatabaseLogin> ltLogins = new List<SqlDatabaseLogin>();
			foreach (DatabaseAccess dba in m_msSqlUserControl.DbAccess)
			{
				ltLogins.Add(new SqlDatabaseLogin(dba.LoginKind, dba.Name, dba.Password, dba.DatabaseUserName));
			}
			WriteLine("Creating database [" + strDatabaseName + "]...");
			dbSetup.CreateDatabase(ltLogins);
		}

		/// <summary>
		/// Opens the repository as Administrator with the installer's built-in licence and runs the
		/// controller's Install(IDatabaseRepository, StringBuilder).
		/// </summary>
		private void InstallRepositorySql()
		{
			if (m_controller == null)
			{
				return;
			}
			WriteLine("Opening repository...");
			IDatabaseRepository repository;
			// The repository is opened with the setup credentials of the page, not the application
			// login.
			if (m_msSqlUserControl.DbAuthMode == SqlDatabaseLoginKind.Windows)
			{
				repository = RepositoryBuilder.CreateRepositorySql(m_msSqlUserControl.DatabaseServer, m_msSqlUserControl.DatabaseName);
			}
			else
			{
				repository = RepositoryBuilder.CreateRepositorySql(m_msSqlUserControl.DatabaseServer, m_msSqlUserControl.DatabaseName,
					m_msSqlUserControl.DbAuthLogin, m_msSqlUserControl.DbAuthPassword);
			}

			MethodInfo methodInstall = m_controller.GetType().GetMethod("Install", new Type[] { typeof(IDatabaseRepository), typeof(StringBuilder) });
			if (methodInstall == null)
			{
				throw new ApplicationException(string.Format("Cannot retrieve [Install] Method from Controller Class [{0}].", Config.Settings.ControllerClass));
			}
			StringBuilder sbMessages = new StringBuilder();
			bool result;
			try
			{
				// The cast requires the controller's Install to return bool.
				result = (bool)methodInstall.Invoke(m_controller, new object[] { repository, sbMessages });
			}
			catch (TargetInvocationException ex)
			{
				WriteLine(sbMessages.ToString());
				throw ex.InnerException;
			}
			WriteLine(sbMessages.ToString());
			if (!result)
			{
				throw new ApplicationException(string.Format("The installation of the Controller Class [{0}] failed.", Config.Settings.ControllerClass));
			}
			// Replaces the welcome text with the controller's text for the installed repository.
			LoadControllerRepositoryInfotext(repository);
		}

		/// <summary>
		/// Writes the database of the page into the configured configuration files and the
		/// web.config of each virtual directory with a database entry (application login), and
		/// into the installer's own configuration (setup login).
		/// </summary>
		private void AdaptConfigurationFilesSql()
		{
			// The application login is written to the application configurations. The database
			// user name is empty there.
			SqlDatabaseLogin appLogin = new SqlDatabaseLogin(m_msSqlUserControl.AppDbAuthMode, m_msSqlUserControl.AppDbAuthUser,
				m_msSqlUserControl.AppDbAuthPassword, "");
			// A copy, so adding the web.config paths leaves Config.Settings.ConfigurationFiles
			// unchanged.
			List<string> ltConfigFiles = new List<string>(Config.Settings.ConfigurationFiles);
			foreach (ConfigVirtualDirectory cvd in Config.Settings.VirtualDirectories)
			{
				if (cvd.IsConfigWithDatabaseEntry)
				{
					ltConfigFiles.Add(Path.Combine(cvd.PhysicalPath, "web.config"));
				}
			}
			foreach (string configFile in ltConfigFiles)
			{
				WriteLine("Adapting configuration file [" + configFile + "]...");
				ConfigFileUtils.AdaptConfigFileSql(configFile, m_msSqlUserControl.DatabaseServer, m_msSqlUserControl.DatabaseName,
					appLogin, false, false, checkBoxEncryptConnectionString.Checked);
			}

			// The installer's own configuration receives the setup login of the page, not the
			// application login.
			string installerConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			WriteLine("Adapting configuration file [" + installerConfigFile + "]...");
			if (m_msSqlUserControl.DbAuthMode == SqlDatabaseLoginKind.Windows)
			{
				ConfigFileUtils.AdaptInstallerConfigFileSql(installerConfigFile, m_msSqlUserControl.DatabaseServer, m_msSqlUserControl.DatabaseName,
					false, false, checkBoxEncryptConnectionString.Checked);
			}
			else
			{
				ConfigFileUtils.AdaptInstallerConfigFileSql(installerConfigFile, m_msSqlUserControl.DatabaseServer, m_msSqlUserControl.DatabaseName,
					m_msSqlUserControl.DbAuthLogin, m_msSqlUserControl.DbAuthPassword, false, false, checkBoxEncryptConnectionString.Checked);
			}
		}

		private void InstallVirtualDirectories()
		{
			// Without virtual directories, IIS is not required.
			if (Config.Settings.VirtualDirectories.Count == 0)
			{
				return;
			}
			if (!IisUtils.IsLocalIisAvailable)
			{
				throw new ApplicationException("IIS is not available on local machine. Virtual directories cannot be installed.");
			}
			string webSite = comboBoxWebSite.Text.Trim();
			string appPool = comboBoxAppPool.Text.Trim();
			WriteLine("Setting up application pool [" + appPool + "]...");
			// The pool is set up before the web applications that are assigned to it.
			IisUtils.CreateOrUpdateApplicationPool(appPool);
			foreach (ConfigVirtualDirectory cvd in Config.Settings.VirtualDirectories)
			{
				WriteLine("Setting up virtual directory [" + cvd.Name + "] -> [" + cvd.PhysicalPath + "]...");
				IisUtils.SetWebApplication(webSite, cvd.Name, cvd.PhysicalPath, appPool);
			}
		}

		private void InstallEventLogSources()
		{
			foreach (string source in Config.Settings.EventLogSources)
			{
				// A source that already exists, in any log, is left as it is. CreateEventSource
				// throws for an existing source.
				if (!EventLog.SourceExists(source))
				{
					WriteLine("Creating event log source [" + source + "]...");
					EventLog.CreateEventSource(source, "Application");
				}
			}
		}

		#endregion
	}
}
