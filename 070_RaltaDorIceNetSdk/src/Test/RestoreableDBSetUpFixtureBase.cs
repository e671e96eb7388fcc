/*
 * Fixture base that sets up a database once, fills it through the abstract Initialize, and then
 * backs it up. It does this only when the database-specific implementation reports IsRestoreable.
 * Otherwise one-time setup and teardown only log.
 */
using System.Configuration;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Test
{
  public abstract class RestoreableDBSetUpFixtureBase : DatabaseTestBase
  {
    #region public members

    public RestoreableDBSetUpFixtureBase()
    {
      string service=ConfigurationManager.AppSettings["Test.Database.Service"];

      // A non-empty Test.Database.Service app setting overrides both the service and the
      // connection string, even when the connection string setting is absent.
      if (!string.IsNullOrEmpty(service))
      {
        DatabaseSettings.Service=service;
        DatabaseSettings.ConnectionString=ConfigurationManager.AppSettings["Test.Database.ConnectionString"];
      }
    }
    #endregion

    public abstract void Initialize();

    #region protected members

    /// <summary>
    /// Derived class can overwrite this method to implement it's own BackupDatabase routine, for example if
    /// you want to create another database as backup.
    /// </summary>
    protected virtual void BackupDatabase()
    {
      DatabaseTestBaseImpl.BackupDatabase();
    }

    protected virtual void OneTimeSetUpBase()
    {
      s_pLog.Info("RestoreableDBSetUpFixtureBase.OneTimeSetUpBase...");

      if (DatabaseTestBaseImpl.IsRestoreable)
      {
        s_pLog.Info("...[restoreable] -> setup, initialize and backup database...");

        // The order matters: setup creates the database, Initialize fills it, and the backup then
        // captures the initialized state.
        base.SetUpBase();

        Initialize();

        BackupDatabase();
      }
      else
      {
        s_pLog.Info("...[not restoreable] -> do nothing...");
      }
    }

    protected virtual void OneTimeTearDownBase()
    {
      s_pLog.Info("RestoreableDBSetUpFixtureBase.OneTimeTearDownBase...");

      if (DatabaseTestBaseImpl.IsRestoreable)
      {
        s_pLog.Info("...[restoreable] -> tear down database...");

        DatabaseTestBaseImpl.TearDownDatabase();
      }
      else
      {
        s_pLog.Info("...[not restoreable] -> do nothing...");
      }
    }
    #endregion

  }
}
