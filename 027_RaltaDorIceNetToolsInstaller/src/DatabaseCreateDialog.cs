using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// Edits the settings of a new SQL Server database: data and log file directories, initial
	/// sizes and growth (MB), snapshot isolation. The caller fills SetupSettings before ShowDialog
	/// and reads it back after OK.
	/// </summary>
	public partial class DatabaseCreateDialog : Form
	{
		private DatabaseSetupSettings m_setupSettings = new DatabaseSetupSettings();

		public DatabaseCreateDialog()
		{
			InitializeComponent();
		}

		public DatabaseSetupSettings SetupSettings
		{
			get
			{
				return m_setupSettings;
			}
		}

		/// <summary>
		/// The settings are shown when the dialog opens, since the caller sets them after the
		/// constructor.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			checkBoxUseDefaultSettings.Checked = m_setupSettings.UseDefaultSettings;
			textBoxDatabaseDirectory.Text = m_setupSettings.DatabaseDirectory;
			numericInitialDatabaseSize.Value = m_setupSettings.InitialDatabaseSize;
			numericDatabaseGrowthSize.Value = m_setupSettings.DatabaseGrowthSize;
			textBoxLogFileDirectory.Text = m_setupSettings.LogFileDirectory;
			numericInitialLogSize.Value = m_setupSettings.InitialLogSize;
			numericLogGrowthSize.Value = m_setupSettings.LogGrowthSize;
			checkBoxSnapshotIsolation.Checked = m_setupSettings.SnapshotIsolation;
			UpdateControls();
		}

		/// <summary>
		/// Files and sizes are the server's defaults while "Use default settings" is checked.
		/// </summary>
		private void UpdateControls()
		{
			groupBoxDataFile.Enabled = !checkBoxUseDefaultSettings.Checked;
			groupBoxLogFile.Enabled = !checkBoxUseDefaultSettings.Checked;
		}

		private void checkBoxUseDefaultSettings_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			m_setupSettings.UseDefaultSettings = checkBoxUseDefaultSettings.Checked;
			m_setupSettings.DatabaseDirectory = textBoxDatabaseDirectory.Text.Trim();
			m_setupSettings.InitialDatabaseSize = (int)numericInitialDatabaseSize.Value;
			m_setupSettings.DatabaseGrowthSize = (int)numericDatabaseGrowthSize.Value;
			m_setupSettings.LogFileDirectory = textBoxLogFileDirectory.Text.Trim();
			m_setupSettings.InitialLogSize = (int)numericInitialLogSize.Value;
			m_setupSettings.LogGrowthSize = (int)numericLogGrowthSize.Value;
			m_setupSettings.SnapshotIsolation = checkBoxSnapshotIsolation.Checked;
		}
	}
}
