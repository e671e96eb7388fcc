/*
 * Collects an Oracle service name, user and password, fills them from saved settings when the
 * stored database type is an Oracle variant, and exposes the trimmed values through read-only
 * properties. The test button builds a setup object for either the OracleMD or the OracleOci64
 * driver, chosen by Oci64Driver. It tests the connection, queries the schema status and reports
 * the outcome in message boxes. Setup messages go to the main installer form's output. When the
 * schema is already current, a repository is built with the same credentials and handed to that
 * form.
 */
using System;
using System.Windows.Forms;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Database.OracleMD.Setup;
using RaltaDor.IceNet.Database.OracleOci64.Setup;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Tools.Installer.Controls
{
  public partial class OracleUserControl : UserControl
  {
    public OracleUserControl()
    {
      InitializeComponent();
      // Runs after InitializeComponent so the text boxes exist before saved values are written
      // into them.
      UpdateControlsWithConfig();
    }

    /// <summary>
    /// Updates the UI with previous selections.
    /// </summary>
    private void UpdateControlsWithConfig()
    {
      // Matching ignores case, so "oracle" or "ORACLEMD" also qualify; any other database type
      // leaves the boxes at their designer defaults.
      if (Config.Settings.DatabaseType.Equals("Oracle", StringComparison.OrdinalIgnoreCase) ||
          Config.Settings.DatabaseType.Equals("OracleMD", StringComparison.OrdinalIgnoreCase) ||
          Config.Settings.DatabaseType.Equals("OracleOci64", StringComparison.OrdinalIgnoreCase))
      {
        // Empty saved values are skipped, so an unset setting never clears a box.
        if (!String.IsNullOrEmpty(Config.Settings.OracleTnsName))
        {
          textBoxDatabaseServer.Text = Config.Settings.OracleTnsName;
        }
        if (!String.IsNullOrEmpty(Config.Settings.DatabaseUser))
        {
          textBoxOracleUser.Text = Config.Settings.DatabaseUser;
        }
        if (!String.IsNullOrEmpty(Config.Settings.DatabasePassword))
        {
          textBoxOraclePassword.Text = Config.Settings.DatabasePassword;
        }
      }
    }

    public string DbTnsName
    {
      // Trimmed on every read, so " ORCL " becomes "ORCL" in connection strings and messages.
      get { return this.textBoxDatabaseServer.Text.Trim(); }
    }

    public string DbAuthLogin
    {
      get { return this.textBoxOracleUser.Text.Trim(); }
    }

    public string DbAuthPassword
    {
      // The password is trimmed too, so leading or trailing spaces typed here are never sent to
      // the server.
      get { return this.textBoxOraclePassword.Text.Trim(); }
    }

    /// <summary>
    /// Chooses the driver for both the connection test and repository creation. It is not set
    /// within this control and defaults to false, which selects OracleMD.
    /// </summary>
    public bool Oci64Driver { get; set; }


    private void buttonTestConnection_Click(object sender, EventArgs e)
    {
      bool connectionEstablished = false;
      bool databaseExists = true, databaseIsIceNETDatabase = false;
      string version = "";
      bool databaseIsUpdated = false, databaseIsUpgradable = false;

      // Filled by TestServerConnection's out parameter; if anything throws first, the catch block
      // returns before it is read.
      string connectionError;

      try
      {
        using (WaitCursor cursor = WaitCursor.Show())
        {
          IDatabaseSetup databaseSetup;
          if (!Oci64Driver)
          {
            databaseSetup =
                new OracleMDDatabaseSetup(
                    OracleMDDatabaseSetup.GetConnectionString(DbTnsName, DbAuthLogin,
                                                              DbAuthPassword));
          }
          else
          {
            databaseSetup =
                new OracleOci64DatabaseSetup(
                    OracleOci64DatabaseSetup.GetConnectionString(DbTnsName, DbAuthLogin, DbAuthPassword));
          }
          // Pumps the message loop whenever the setup raises this event, keeping the form
          // responsive while the test runs on the UI thread.
          databaseSetup.TimeForApplicationEvents += (s, ev) => System.Windows.Forms.Application.DoEvents();
          databaseSetup.DisplayMessage += (s, ev) => WriteMessage(ev.Message);
          // The status is queried only after a successful test; on failure the flags keep their
          // initial values and connectionError carries the reason.
          if (databaseSetup.TestServerConnection(out connectionError))
          {
            connectionEstablished = true;
            databaseSetup.GetDatabaseStatus(out databaseIsIceNETDatabase, out version, out databaseIsUpdated,
                                            out databaseIsUpgradable);
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception from building the setup, testing or querying ends the handler here, so no
        // status dialog follows.
        MessageBox.Show(ex.Message, "Access to database server failed",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      if (connectionEstablished)
      {
        if (databaseExists)
        {
          if (!databaseIsIceNETDatabase)
          {
            MessageBox.Show("Database [" + DbTnsName + "] already exists and is not an ice.NET database.",
                            "Database", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
          }
          else
          {
            // An ice.NET database has three outcomes: up to date, not upgradable or upgradable.
            // Only the up-to-date case loads repository info.
            if (databaseIsUpdated)
            {
              MessageBox.Show(
                  "Database [" + DbTnsName + "] already exists and ice.NET database schema is up-to-date: version [" +
                  version + "].", "Database", MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
              // Uses the same trimmed credentials and driver flag as the test, so the repository
              // targets the same server.
              IDatabaseRepository repository = RepositoryBuilder.CreateRepositoryOracle(DbTnsName, DbAuthLogin,
                                                                                        DbAuthPassword,
                                                                                        Oci64Driver);
              InstallerMainForm.Instance.LoadControllerRepositoryInfotext(repository);
            }
            else if (!databaseIsUpgradable)
            {
              MessageBox.Show(
                  "Database [" + DbTnsName + "] already exists and has database schema version [" + version +
                  "]. It cannot be upgraded to the current database schema version [" +
                  RaltaDor.IceNet.Database.Sql.Setup.SqlDatabaseSetup.DatabaseSchemaVersion + "].", "Database",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
            }
            else
            {
              MessageBox.Show(
                  "Database [" + DbTnsName + "] already exists and has database schema version [" + version +
                  "]. It can be upgraded to the current database schema version [" +
                  RaltaDor.IceNet.Database.Sql.Setup.SqlDatabaseSetup.DatabaseSchemaVersion + "].", "Database",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
            }
          }
        }
        else
        {
          MessageBox.Show("Database [" + DbTnsName + "] does not exist.", "Connection successfully established",
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Information);
        }
      }
      else
      {
        // The driver's error text appears after a blank line, below the service name.
        MessageBox.Show(
            "Database Server [" + DbTnsName + "] cannot be connected." + Environment.NewLine + Environment.NewLine +
            "Technical description: [" + connectionError + "]", "Connection failed",
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Sends setup progress text to the main form through its static Instance.
    /// </summary>
    private void WriteMessage(string message)
    {
      InstallerMainForm.Instance.WriteLine(message);
    }
  }
}
