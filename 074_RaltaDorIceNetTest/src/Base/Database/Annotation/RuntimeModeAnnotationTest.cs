/*
 * Runs the shared annotation tests against a database repository. The class already derives from
 * the annotation test base, so it holds a nested database test helper and forwards setup, teardown
 * and repository access to it. Writes run inside a repository transaction. Read-only actions run
 * with the repository in runtime mode and then switch it back to design mode.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base.Annotation;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation;

[TestFixture, Category("Database")]
public class RuntimeModeAnnotationTest
  : AnnotationTestBase
{
  private DatabaseTest _Test;

  public RuntimeModeAnnotationTest()
  {
    _Test = new DatabaseTest();
  }

  #region Test management

  [SetUp] public void SetUp() => _Test.SetUp();
  [TearDown] public void TearDown() => _Test.TearDown();

  #endregion

  #region Test methods

  public override IRepository TestRepository => _Test.TestRepository;

  /// <summary>
  /// The delegate is wrapped in a lambda to fit the repository's transaction method and cast to the
  /// database repository interface.
  /// </summary>
  protected override void ExecuteTransaction(Transactional dTransaction)
  {
    ((IDatabaseRepository)TestRepository).ExecuteTransaction(() => dTransaction());
  }

  /// <summary>
  /// There is no try/finally, so if the action throws, the mode is not switched back to design.
  /// </summary>
  protected override void ExecuteReadonly(Action dAction)
  {
    _Test.SetRepositoryMode(RepositoryMode.Runtime);
    dAction();
    _Test.SetRepositoryMode(RepositoryMode.Design);
  }

  #endregion

  #region Nested types

  public class DatabaseTest
    : DatabaseTestBase
  {
    public DatabaseTest()
    {
      // The annotation business-object factory is registered when the helper is created, before
      // any setup runs.
      BOFactories.Add(new CTestAnnotationWithAttributesImplFactory());
    }

    public IDatabaseRepository TestRepository => Repository;

    public void SetUp() => SetUpBase();

    public void TearDown() => TearDownBase();

    public void SetRepositoryMode(RepositoryMode mode)
    {
      RepositoryModeUtils.SetRepositoryMode(Repository, mode);
      // Both steps run on every switch, so the mode is applied to the current repository and that
      // repository is then discarded.
      DiscardCurrentRepository();
    }
  }

  #endregion
}
