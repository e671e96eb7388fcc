/*
 * Database tests that check how annotation objects and their folders handle authorization,
 * qualification and favorites. Each test first builds its data in one repository transaction: a
 * package, an object type with "Core.Annotation" added as a supertype, one annotation of that
 * type, "TestUser" and usually "TestQualification". It then asserts the results and deletes the
 * package, user and qualification in a second transaction. The nested DatabaseTest supplies the
 * database repository, and the fixture forwards NUnit's SetUp and TearDown to it. The
 * ExecuteTransaction and ExecuteReadonly overrides connect the inherited annotation test base to
 * that repository.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
  /// <summary>
  /// Tests authorization for design mode annotation objects and folders.
  /// </summary>
  [TestFixture]
  [Category("Database")]
  public class DesignModeAnnotationTest : Test.Base.Annotation.AnnotationTestBase
  {
    #region Construction

    /// <summary>
    /// Database harness that owns the repository. C# allows only one base class, and the fixture
    /// already derives from AnnotationTestBase, so the harness is held in a field and called from
    /// here.
    /// </summary>
    private DatabaseTest mDatabaseTest;

    /// <summary>
    /// Creates a new design-mode annotation test.
    /// </summary>
    public DesignModeAnnotationTest()
    {
      // The harness is created once per fixture instance and reused by every test. Each test's
      // setup and teardown go through this single object.
      this.mDatabaseTest = new DatabaseTest();
    }

    #endregion

    #region Initialization and Cleanup

    /// <summary>
    /// Forwards NUnit's per-test setup to the harness, so each test starts with the harness
    /// prepared by SetUpBase.
    /// </summary>
    [SetUp]
    public void SetUp()
    {
      this.mDatabaseTest.SetUp();
    }

    /// <summary>
    /// Forwards NUnit's per-test teardown to the harness's TearDownBase. It runs even when a test's
    /// own cleanup transaction was skipped because an assertion failed.
    /// </summary>
    [TearDown]
    public void TearDown()
    {
      this.mDatabaseTest.TearDown();
    }

    /// <summary>
    /// Gives the inherited base class the harness repository. The value is typed as
    /// IDatabaseRepository, so the cast in ExecuteTransaction below always succeeds.
    /// </summary>
    public override RaltaDor.IceNet.Core.Model.IRepository TestRepository
    {
      get { return this.mDatabaseTest.TestRepository; }
    }

    /// <summary>
    /// Wraps the base class's delegate in a new Transactional and passes it to the database
    /// repository, so inherited helpers run their work inside a real repository transaction.
    /// </summary>
    protected override void ExecuteTransaction(Transactional dTransaction)
    {
      ((IDatabaseRepository)this.TestRepository).ExecuteTransaction(new Transactional(() => dTransaction()));
    }

    /// <summary>
    /// Runs read-only work directly, with no transaction around it.
    /// </summary>
    protected override void ExecuteReadonly(Action dAction)
    {
      dAction();
    }

    #endregion

    #region helpers

    /// <summary>
    /// Shortcut to the harness repository, typed as IDatabaseRepository so the tests can call
    /// database-only members such as CreateUser and the authorization methods.
    /// </summary>
    private IDatabaseRepository Repository { get { return this.mDatabaseTest.TestRepository; } }
    /// <summary>
    /// Looks up the "Core.Annotation" type by name each time it is read. Tests call it inside their
    /// setup transaction when adding the supertype.
    /// </summary>
    private IObjType AnnotationObjType { get { return this.Repository.GetObjTypeByName("Core.Annotation"); } }

    #endregion

    #region Authorization_AnotationObject_ReadIsAllowed

    /// <summary>
    /// Reads from all annotation objects should be allowed.
    /// </summary>
    [Test]
    public void Authorization_AnotationObject_ReadIsAllowed()
    {
      // Declared outside the lambda as null so the setup transaction can assign them and the
      // assertions after it can use them.
      IPackage package = null;
      IObject annotation = null;

      // All setup happens in one transaction. The type gets the annotation supertype before
      // CreateAnnotation is called on it.
      this.Repository.ExecuteTransaction(() =>
      {
        package = this.Repository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = this.Repository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(this.AnnotationObjType);
        annotation = objType.CreateAnnotation(objType, "testAnnotation", "", package);
        this.Repository.CreateUser("TestUser", "", "", "");
        this.Repository.CreateQualification("TestQualification", "Test Qualification", "");
      });

      // The annotation has no explicit authorization entries. TestUser's level is 0, so it passes
      // a None check and fails a Read check.
      Assert.IsEmpty(this.Repository.GetAuthorizations(annotation));
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(annotation, "TestUser"));
      Assert.IsTrue(this.Repository.HasAuthorization(annotation, "TestUser", AuthorizationLevel.None));
      Assert.IsFalse(this.Repository.HasAuthorization(annotation, "TestUser", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotation, "TestUser", AuthorizationLevel.None));
      // A failed Read check must raise ObjectAuthorizationException with code 4422, not just any
      // exception.
      IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => this.Repository.CheckAuthorization(annotation, "TestUser", AuthorizationLevel.Read), 4422);
      // Administrator also reports level 0, yet it passes the Read check. The check for this user
      // therefore does not depend on the stored level.
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(annotation, "Administrator"));
      Assert.IsTrue(this.Repository.HasAuthorization(annotation, "Administrator", AuthorizationLevel.None));
      Assert.IsTrue(this.Repository.HasAuthorization(annotation, "Administrator", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotation, "Administrator", AuthorizationLevel.None));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotation, "Administrator", AuthorizationLevel.Read));

      // Repeats the same checks through the overloads that take an AuthorizedItemType.Object and
      // an id. These must agree with the overloads that take the object.
      Assert.IsEmpty(this.Repository.GetAuthorizations(AuthorizedItemType.Object, annotation.Id));
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(AuthorizedItemType.Object, annotation.Id, "TestUser"));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.None));
      Assert.IsFalse(this.Repository.HasAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.None));
      IceAssert.ThrowsWithCode<ObjectAuthorizationException>(() => this.Repository.CheckAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.Read), 4422);
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(AuthorizedItemType.Object, annotation.Id, "Administrator"));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Object, annotation.Id, "Administrator", AuthorizationLevel.None));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Object, annotation.Id, "Administrator", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Object, annotation.Id, "Administrator", AuthorizationLevel.None));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Object, annotation.Id, "Administrator", AuthorizationLevel.Read));

      // With no qualifications assigned, TestUser lacks "TestQualification". CheckQualification
      // must then throw ObjectQualificationException with code 4841.
      Assert.IsEmpty(this.Repository.GetQualifications(annotation));
      Assert.IsFalse(this.Repository.HasQualification(annotation, "TestUser", "TestQualification"));
      IceAssert.ThrowsWithCode<ObjectQualificationException>(() => this.Repository.CheckQualification(annotation, "TestUser", "TestQualification"), 4841);
      // Administrator counts as holding the qualification even though the qualification list is
      // empty.
      Assert.IsTrue(this.Repository.HasQualification(annotation, "Administrator", "TestQualification"));
      Assert.DoesNotThrow(() => this.Repository.CheckQualification(annotation, "Administrator", "TestQualification"));

      // Cleanup runs only when every assertion above passes. Destroying the package is expected to
      // remove the type and annotation created in it.
      this.Repository.ExecuteTransaction(() =>
      {
        package.Destroy();
        this.Repository.GetUserByName("TestUser").Destroy();
        this.Repository.GetQualificationByName("TestQualification").Destroy();
      });
    }
    #endregion

    #region Authorization_AnotationsFolder_ReadIsAllowed

    /// <summary>
    /// Reads from all annotation folders should be allowed.
    /// </summary>
    [Test]
    public void Authorization_AnotationsFolder_ReadIsAllowed()
    {
      // The folder is captured inside the setup transaction and read after it, so it is declared
      // here as null.
      IPackage package = null;
      IFolder annotationFolder = null;

      this.Repository.ExecuteTransaction(() =>
      {
        package = this.Repository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = this.Repository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(this.AnnotationObjType);
        IObject annotation = objType.CreateAnnotation(objType, "testAnnotation", "", package);
        // The annotation's folder is the item tested. The annotation itself is local to the
        // lambda.
        annotationFolder = annotation.Folder;
        this.Repository.CreateUser("TestUser", "", "", "");
        this.Repository.CreateQualification("TestQualification", "Test Qualification", "");
      });

      // Same pattern as the object test, applied to the folder: no entries, level 0, and Read
      // denied for TestUser.
      Assert.IsEmpty(this.Repository.GetAuthorizations(annotationFolder));
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(annotationFolder, "TestUser"));
      Assert.IsTrue(this.Repository.HasAuthorization(annotationFolder, "TestUser", AuthorizationLevel.None));
      Assert.IsFalse(this.Repository.HasAuthorization(annotationFolder, "TestUser", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotationFolder, "TestUser", AuthorizationLevel.None));
      // Folder checks raise FolderAuthorizationException with code 4421, which differs from the
      // code used for objects.
      IceAssert.ThrowsWithCode<FolderAuthorizationException>(() => this.Repository.CheckAuthorization(annotationFolder, "TestUser", AuthorizationLevel.Read), 4421);
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(annotationFolder, "Administrator"));
      Assert.IsTrue(this.Repository.HasAuthorization(annotationFolder, "Administrator", AuthorizationLevel.None));
      Assert.IsTrue(this.Repository.HasAuthorization(annotationFolder, "Administrator", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotationFolder, "Administrator", AuthorizationLevel.None));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(annotationFolder, "Administrator", AuthorizationLevel.Read));

      // Repeats the folder checks through the overloads that take AuthorizedItemType.Folder and
      // the folder id.
      Assert.IsEmpty(this.Repository.GetAuthorizations(AuthorizedItemType.Folder, annotationFolder.Id));
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser"));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.None));
      Assert.IsFalse(this.Repository.HasAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.None));
      IceAssert.ThrowsWithCode<FolderAuthorizationException>(() => this.Repository.CheckAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.Read), 4421);
      Assert.AreEqual(0, this.Repository.GetAuthorizationLevel(AuthorizedItemType.Folder, annotationFolder.Id, "Administrator"));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "Administrator", AuthorizationLevel.None));
      Assert.IsTrue(this.Repository.HasAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "Administrator", AuthorizationLevel.Read));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "Administrator", AuthorizationLevel.None));
      Assert.DoesNotThrow(() => this.Repository.CheckAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "Administrator", AuthorizationLevel.Read));

      // The folder has no qualifications. TestUser fails the check and Administrator passes.
      Assert.IsEmpty(this.Repository.GetQualifications(annotationFolder));
      Assert.IsFalse(this.Repository.HasQualification(annotationFolder, "TestUser", "TestQualification"));
      // The folder variant throws FolderQualificationException with code 4840.
      IceAssert.ThrowsWithCode<FolderQualificationException>(() => this.Repository.CheckQualification(annotationFolder, "TestUser", "TestQualification"), 4840);
      Assert.IsTrue(this.Repository.HasQualification(annotationFolder, "Administrator", "TestQualification"));
      Assert.DoesNotThrow(() => this.Repository.CheckQualification(annotationFolder, "Administrator", "TestQualification"));

      // Removes the package, user and qualification so a later test can create them again under
      // the same names.
      this.Repository.ExecuteTransaction(() =>
      {
        package.Destroy();
        this.Repository.GetUserByName("TestUser").Destroy();
        this.Repository.GetQualificationByName("TestQualification").Destroy();
      });
    }
    #endregion

    #region Authorization_AnotationObject_WriteIsNotAllowed

    /// <summary>
    /// No write on annotation objects should be allowed.
    /// </summary>
    [Test]
    public void Authorization_AnotationObject_WriteIsNotAllowed()
    {
      // Here the setup keeps no references. After the transaction, the annotation is fetched again
      // through the package.
      this.Repository.ExecuteTransaction(() =>
      {
        IPackage package = this.Repository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = this.Repository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(this.AnnotationObjType);
        // Unlike the read tests, the first argument passed to CreateAnnotation here is the
        // package.
        objType.CreateAnnotation(package, "testAnnotation", "", package);
        this.Repository.CreateUser("TestUser", "", "", "");
        this.Repository.CreateQualification("TestQualification", "Test Qualification", "");
      });

      // First() picks the single annotation created above. It throws InvalidOperationException if
      // the package has none.
      IObject annotation = this.Repository.GetPackageByName("TestPackage").GetAnnotationObjects().First();


      // Each change is expected to fail with ModelException code 3300 through the inherited
      // helper. Even adding the lowest level, None, is rejected.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddAuthorization(annotation, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveAuthorization(annotation, "TestUser"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetAuthorization(annotation, "TestUser", AuthorizationLevel.None), 3300);
      // The id-based overloads must reject the same changes with the same code.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetAuthorization(AuthorizedItemType.Object, annotation.Id, "TestUser", AuthorizationLevel.None), 3300);
      // Assigning or removing a qualification on the annotation is rejected in the same way.
      // Removal fails even though nothing was ever assigned.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AssignQualification(annotation, "TestUser", "TestQualification"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveQualification(annotation, "TestUser", "TestQualification"), 3300);

      // Cleanup uses lookups by name because the setup lambda kept no references.
      this.Repository.ExecuteTransaction(() =>
      {
        this.Repository.GetPackageByName("TestPackage").Destroy();
        this.Repository.GetUserByName("TestUser").Destroy();
        this.Repository.GetQualificationByName("TestQualification").Destroy();
      });
    }
    #endregion

    #region Authorization_AnotationsFolder_WriteIsNotAllowed

    /// <summary>
    /// No write on annotation folders should be allowed.
    /// </summary>
    [Test]
    public void Authorization_AnotationsFolder_WriteIsNotAllowed()
    {
      this.Repository.ExecuteTransaction(() =>
      {
        IPackage package = this.Repository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = this.Repository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(this.AnnotationObjType);
        objType.CreateAnnotation(package, "testAnnotation", "", package);
        this.Repository.CreateUser("TestUser", "", "", "");
        this.Repository.CreateQualification("TestQualification", "Test Qualification", "");
      });

      // Gets the folder of the single annotation in the package. It throws if the package contains
      // no annotation.
      IFolder annotationFolder = this.Repository.GetPackageByName("TestPackage").GetAnnotationObjects().First().Folder;


      // Every authorization and qualification change on the folder, through both overload
      // families, must fail with ModelException code 3300.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddAuthorization(annotationFolder, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveAuthorization(annotationFolder, "TestUser"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetAuthorization(annotationFolder, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetAuthorization(AuthorizedItemType.Folder, annotationFolder.Id, "TestUser", AuthorizationLevel.None), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AssignQualification(annotationFolder, "TestUser", "TestQualification"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.RemoveQualification(annotationFolder, "TestUser", "TestQualification"), 3300);

      // Same cleanup as the object write test.
      this.Repository.ExecuteTransaction(() =>
      {
        this.Repository.GetPackageByName("TestPackage").Destroy();
        this.Repository.GetUserByName("TestUser").Destroy();
        this.Repository.GetQualificationByName("TestQualification").Destroy();
      });
    }
    #endregion

    #region Favorites_TestAllowedOperations

    /// <summary>
    /// Test that alterations of favorites of other user are not allowed.
    /// </summary>
    [Test]
    public void Favorites_TestAllowedOperations()
    {
      // No qualification is created here, so the cleanup below destroys only the package and the
      // user.
      this.Repository.ExecuteTransaction(() =>
      {
        IPackage package = this.Repository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = this.Repository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(this.AnnotationObjType);
        objType.CreateAnnotation(package, "testAnnotation", "", package);
        this.Repository.CreateUser("TestUser", "", "", "");
      });

      // The annotation and its folder are both fetched after setup. Each favorite operation is
      // tried on both.
      IObject annotation = this.Repository.GetPackageByName("TestPackage").GetAnnotationObjects().First();
      IFolder annotationFolder = annotation.Folder;


      // Adding a favorite, with or without a description, must fail with code 3300 for both the
      // annotation and its folder.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddFavorite("TestUser", annotation), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddFavorite("TestUser", annotation, "Description"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddFavorite("TestUser", annotationFolder), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.AddFavorite("TestUser", annotationFolder, "Description"), 3300);
      // Deleting a favorite, or changing its description, also fails with 3300, even though no
      // favorite was ever added.
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.DeleteFavorite("TestUser", annotation), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.DeleteFavorite("TestUser", annotationFolder), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetFavoriteDescription("TestUser", annotation, "New Description"), 3300);
      this.TransactionThrowsWithCode<ModelException>(() => this.Repository.SetFavoriteDescription("TestUser", annotationFolder, "New Description"), 3300);

      // Removes the package and the user. No qualification exists in this test.
      this.Repository.ExecuteTransaction(() =>
      {
        this.Repository.GetPackageByName("TestPackage").Destroy();
        this.Repository.GetUserByName("TestUser").Destroy();
      });
    }
    #endregion

    #region DatabaseTest

    /// <summary>
    /// Base database test for IceNet.
    /// </summary>
    public class DatabaseTest : DatabaseTestBase
    {
      #region Construction

      /// <summary>
      /// Creates a new database test.
      /// </summary>
      public DatabaseTest()
      {
        // The factory is added at construction, so it is already in BOFactories before SetUpBase
        // runs.
        this.BOFactories.Add(new Test.Base.Annotation.CTestAnnotationWithAttributesImplFactory());
      }

      #endregion

      #region Test context

      /// <summary>
      /// Gets the test repository.
      /// </summary>
      public IDatabaseRepository TestRepository
      {
        // Makes the inherited Repository available as a public IDatabaseRepository, so the outer
        // fixture can reach it.
        get { return this.Repository; }
      }

      #endregion

      #region initialization and cleanup

      /// <summary>
      /// Has no NUnit attribute, so it runs only when the outer fixture's SetUp calls it.
      /// </summary>
      public void SetUp()
      {
        this.SetUpBase();
      }

      /// <summary>
      /// Has no NUnit attribute, so it runs only when the outer fixture's TearDown calls it.
      /// </summary>
      public void TearDown()
      {
        this.TearDownBase();
      }

      #endregion
    }
    #endregion
        }
    }
