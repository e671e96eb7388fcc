using System;
using System.Configuration;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Test
{
  /// <summary>
  /// Base for tests that restore the fixture's backup before each test, or set up a fresh database
  /// and run a fallback fixture when restore is not possible.
  /// </summary>
  public abstract class RestoreableDBTestBase : DatabaseTestBase
  {
    protected abstract Func<RestoreableDBSetUpFixtureBase> FallbackSetUpFixture
    {
      get;
    }

    #region constructors/destructors

    public RestoreableDBTestBase()
    {
      string service=ConfigurationManager.AppSettings["Test.Database.Service"];

      if (!string.IsNullOrEmpty(service))
      {
        DatabaseSettings.Service=service;
        DatabaseSettings.ConnectionString=ConfigurationManager.AppSettings["Test.Database.ConnectionString"];
      }
    }
    #endregion

    #region protected members

    protected virtual void RestoreDatabase()
    {
      // The repository is discarded after the restore so the next access opens a new one on the
      // restored database.
      DatabaseTestBaseImpl.RestoreDatabase();

      //  Here we can do specific tasks only related to Restoring.

      DiscardCurrentRepository();

      Repository.ExecuteTransaction(new Transactional(()=>
      {
        // Authentication is cached. When backup/restore is used, the cached element refer to another database connection.

        ConfigUtils.UpdatedConfig(Repository);
      }));

      // The configuration cache is discarded after the update transaction, so the next read uses
      // the restored database.
      ConfigUtils.DiscardConfigCache();

      Repository.ExecuteTransaction(new Transactional(()=>
      {
        // Cached SerialzedContent changes as well.

        Repository.Database.CommonCacheDataClean(DateTime.MaxValue);
      }));

    }

    protected override void SetUpBase()
    {
      s_pLog.Info("RestoreableDBTestBase.SetUpBase...");

      Utils.MemoryCacheUtils.Clear();

      if (DatabaseTestBaseImpl.IsRestoreable)
      {
        s_pLog.Info("...[restoreable] -> restore database...");

        RestoreDatabase();
      }
      else
      {
        s_pLog.Info("...[not restoreable] -> set up database (with fallback fixture)...");

        // No SetUpFixture was (or could be) executed.
        // Restorable is the case for Regression. Shared works for Sql but not for Oracle.

        DatabaseTestBaseImpl.SetUpDatabase();

        // Runs after SetUpDatabase so the fallback fixture's Initialize fills the new database.
        DoFallback();
      }
    }

    void DoFallback()
    {
      var pAction=FallbackSetUpFixture;

      // A null fallback leaves the database empty.
      if (pAction!=null)
      {
        pAction().Initialize();
      }
    }

    protected override void TearDownBase()
    {
      s_pLog.Info("RestoreableDBTestBase.TearDownBase...");

      // Need to discard Spool flusher since it is referencing sa session and locking.

      DiscardCurrentRepository();

      if (DatabaseTestBaseImpl.IsRestoreable)
      {
        // The database is kept so the next test restores it from the backup.
        s_pLog.Info("...[restoreable] -> do nothing...");
      }
      else
      {
        s_pLog.Info("...[not restoreable] -> tear down database...");

        DatabaseTestBaseImpl.TearDownDatabase();
      }
    }
    #endregion
  }
}
