/*
 * Exercises the annotation model of the test repository with NUnit tests that live in one part of
 * an abstract partial test base class. Each test first builds a fixture inside a
 * TestRepository.DoTransaction delegate: a package holding an attribute type, an object type, a
 * relationship type, an attribute definition on each of those two types, and an object type made a
 * subtype of fannotationType. The test then queries or changes that fixture and asserts on the
 * counts or the exceptions. Fixture objects are held in locals that the delegates capture, so each
 * local is declared before the transaction and read after it. The last statement of every test
 * destroys the package in a transaction of its own.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
  /// <summary>
  /// Tests for the <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/> model interface.
  /// </summary>
  public abstract partial class AnnotationTestBase : IceNetTestBase
  {
    #region General

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget.GetAnnotations"/> method.
    /// Repository: no annotations created.
    /// Expected result: no annotations.
    /// </summary>
    [Test]
    public void GetAnnotationsNoAnnotations()
    {
      // Each local starts as null because it is assigned only inside the anonymous delegate and
      // read after it, and C# rejects a read of a local that is not definitely assigned on the
      // outer path.
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      IObjType annotationType = null;
      // DoTransaction fills this through its out parameter, and the test calls Execute on it
      // later, after the query has run.
      ITransaction transaction = null;

      // The fixture has a target of each of the six kinds and an object type that can carry
      // annotations, but no CreateAnnotation call, so nothing is annotated.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        // Description strings are free text here and none of the assertions depend on them.
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        // The two attribute definitions share the name TestAttrDef, but one belongs to objType and
        // the other to relType.
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        // The tests in this file that create annotations all perform this step first;
        // GetAnnotatedAllDifferentTypes2 and CreateAnnotationWithAbstractTypeTest leave it out.
        annotationType.AddSupertype(fannotationType);
      }, out transaction);
      // Only the package's own annotations are read, and the read happens before the transaction
      // handed back by DoTransaction is executed.
      RaltaDor.IceNet.Core.Model.IAnnotation[] result = package.GetAnnotations();
      // Runs after the query, so the order is: build in the delegate, query, then execute the
      // returned transaction.
      transaction.Execute();
      // An empty array is expected rather than null, because Length is read directly.
      Assert.AreEqual(0, result.Length, "must be: no result");
      // Removes the fixture so that later tests can create the same names again.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget.GetAnnotations()"/> method.
    /// Repository: All <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/>
    /// objects have one annotation each.
    /// Expected result: Objects of type <see cref="RaltaDor.IceNet.Core.Model.IObjType"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IRelType"/>, <see cref="RaltaDor.IceNet.Core.Model.IAttrType"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IPackage"/>, <see cref="RaltaDor.IceNet.Core.Model.IAttrDef"/>,
    /// and <see cref="RaltaDor.IceNet.Core.Model.IRelAttrDef"/> have at least one annotation each.
    /// </summary>
    [Test]
    public virtual void TestGetAnnotationsSimpleGetAnnotations()
    {
      // The same fixture as GetAnnotationsNoAnnotations, plus one annotation on each target.
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      IObjType annotationType = null;
      ITransaction transaction = null;

      // The transaction is handed out again, so the queries below run before it is executed.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        annotationType.AddSupertype(fannotationType);
        annotationType.CreateAnnotation(objType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
        // The package is both the annotated target and the container of the annotation.
        annotationType.CreateAnnotation(package, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", package);
      }, out transaction);
      // Each target is asked only for its own annotations, which keeps the six counts independent
      // of one another.
      RaltaDor.IceNet.Core.Model.IAnnotation[] package_annotations = package.GetAnnotations();
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrtype_annotations = attrType.GetAnnotations();
      RaltaDor.IceNet.Core.Model.IAnnotation[] objtype_annotations = objType.GetAnnotations();
      RaltaDor.IceNet.Core.Model.IAnnotation[] reltype_annotations = relType.GetAnnotations();
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrdef_annotations = attrDef.GetAnnotations();
      // Only this call uses the generic overload, with IAnnotation as the type argument; the other
      // five use the non-generic GetAnnotations.
      RaltaDor.IceNet.Core.Model.IAnnotation[] remadef_annotations = relAttrDef.GetAnnotations<RaltaDor.IceNet.Core.Model.IAnnotation>();
      transaction.Execute();

      // The assertions use at-least-one rather than exactly-one, so an extra annotation on a
      // target would not make them fail.
      Assert.That(package_annotations.Length, Is.GreaterThanOrEqualTo(1), "package must have at least 1 annotation");
      Assert.That(attrtype_annotations.Length, Is.GreaterThanOrEqualTo(1), "attrType must have at least 1 annotation");
      Assert.That(objtype_annotations.Length, Is.GreaterThanOrEqualTo(1), "objType must have at least 1 annotation");
      Assert.That(reltype_annotations.Length, Is.GreaterThanOrEqualTo(1), "relType must have at least 1 annotation");
      Assert.That(attrdef_annotations.Length, Is.GreaterThanOrEqualTo(1), "attrDef must have at least 1 annotation");
      Assert.That(remadef_annotations.Length, Is.GreaterThanOrEqualTo(1), "relAttrDef must have at least 1 annotation");
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    #endregion General

    #region Use Case: Annotation

    #region GetAnnotated

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IRepository.GetAnnotated"/> method
    /// with different specializations of <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/>.
    /// Repository: All the <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/> objects have one annotation each.
    /// Expected result: 
    /// Specifying <see cref="RaltaDor.IceNet.Core.Model.IObjType"/>, <see cref="RaltaDor.IceNet.Core.Model.IRelType"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrType"/>, <see cref="RaltaDor.IceNet.Core.Model.IPackage"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrDef"/>, and <see cref="RaltaDor.IceNet.Core.Model.IRelAttrDef"/> as generic parameter 
    /// returns one annotation each.
    /// </summary>
    [Test]
    public void GetAnnotatedAllDifferentTypes()
    {
      // The key the annotations below are created with. It is passed unchanged to every
      // GetAnnotated call below.
      string testkey = "testAnnotation";
      // This test calls the overload of DoTransaction that takes no out parameter, so the fixture
      // is complete before the repository-wide queries run.
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      IObjType annotationType = null;

      // Builds the same six targets and annotation type as TestGetAnnotationsSimpleGetAnnotations.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        annotationType.AddSupertype(fannotationType);
        // One annotation per target, all with the same key, which the GetAnnotated calls below
        // query by.
        annotationType.CreateAnnotation(objType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(package, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", package);
      });

      /* Specifically test the return values with all the different annotation types.
       * Since the repository queries are very similar, this will ensure that correct
       * item types (metamodel ids) are queried and not just the number. */
      RaltaDor.IceNet.Core.Model.IAnnotation[] objtype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(testkey);
      // The variable names do not follow the type argument: package_annotations holds the IObjType
      // query, attrtype_annotations the IRelType query, reltype_annotations the IAttrType query,
      // attrdef_annotations the IPackage query, remadef_annotations the IAttrDef query, and
      // relattrdef_annotations the IRelAttrDef query.
      RaltaDor.IceNet.Core.Model.IAnnotation[] package_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrtype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] reltype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrdef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] remadef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] relattrdef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(testkey);
      // Every query, including the IAnnotationTarget one held in objtype_annotations, is expected
      // to return exactly one annotation for testkey.
      Assert.AreEqual(1, package_annotations.Length, "IPackage must have one annotation");
      Assert.AreEqual(1, attrtype_annotations.Length, "IAttrType must have one annotation");
      Assert.AreEqual(1, objtype_annotations.Length, "IObjType must have one annotation");
      Assert.AreEqual(1, reltype_annotations.Length, "IRelType must have one annotation");
      Assert.AreEqual(1, attrdef_annotations.Length, "IAttrDef must have one annotation");
      Assert.AreEqual(1, remadef_annotations.Length, "IRelAttrDef must have one annotation");
      Assert.AreEqual(1, relattrdef_annotations.Length, "IAttrDef must have one annotation");
      // The cleanup runs only after all seven assertions have passed.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IRepository.GetAnnotated"/> method
    /// with different specializations of <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/>.
    /// Repository: no annotation type and no annotations.
    /// Expected result: 
    /// Specifying <see cref="RaltaDor.IceNet.Core.Model.IObjType"/>, <see cref="RaltaDor.IceNet.Core.Model.IRelType"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrType"/>, <see cref="RaltaDor.IceNet.Core.Model.IPackage"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrDef"/>, and <see cref="RaltaDor.IceNet.Core.Model.IRelAttrDef"/> as generic parameter 
    /// returns no annotations.
    /// </summary>
    [Test]
    public void GetAnnotatedAllDifferentTypes2()
    {
      // The same key as in the test above, but this time no annotation is created with it.
      string testkey = "testAnnotation";
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      // This local is assigned below, but it is never given the annotation supertype and never
      // used to create an annotation.
      IObjType annotationType = null;

      // The fixture has the same six targets as the test above, but no annotation type and no
      // CreateAnnotation call.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        // Without AddSupertype(fannotationType) this is an ordinary object type, so the package
        // contains nothing that is annotated with testkey.
        annotationType = TestRepository.CreateObjType("NotAnnotationType", "Not Annotation Type", "", false, package);
      });

      /* Specifically test the return values with all the different annotation types.
       * Since the repository queries are very similar, this will ensure that correct
       * item types (metamodel ids) are queried and not just the number. */
      RaltaDor.IceNet.Core.Model.IAnnotation[] objtype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(testkey);
      // The queries are the same seven as in GetAnnotatedAllDifferentTypes, with the same pairing
      // of variable names to type arguments.
      RaltaDor.IceNet.Core.Model.IAnnotation[] package_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrtype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] reltype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrdef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] remadef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] relattrdef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(testkey);
      // Each query must return an empty array for the unused key, not null, because Length is read
      // directly.
      Assert.AreEqual(0, package_annotations.Length, "IPackage must have one annotation");
      Assert.AreEqual(0, attrtype_annotations.Length, "IAttrType must have one annotation");
      Assert.AreEqual(0, objtype_annotations.Length, "IObjType must have one annotation");
      Assert.AreEqual(0, reltype_annotations.Length, "IRelType must have one annotation");
      Assert.AreEqual(0, attrdef_annotations.Length, "IAttrDef must have one annotation");
      Assert.AreEqual(0, remadef_annotations.Length, "IRelAttrDef must have one annotation");
      Assert.AreEqual(0, relattrdef_annotations.Length, "IRelAttrDef must have one annotation");
      // Cleanup happens in a separate transaction after the queries, as in the other tests.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IRepository.GetAnnotated"/> method
    /// with different specializations of <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/>.
    /// Repository: All the <see cref="RaltaDor.IceNet.Core.Model.IAnnotationTarget"/> objects have two annotations each.
    /// Expected result: 
    /// Specifying <see cref="RaltaDor.IceNet.Core.Model.IObjType"/>, <see cref="RaltaDor.IceNet.Core.Model.IRelType"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrType"/>, <see cref="RaltaDor.IceNet.Core.Model.IPackage"/>,
    /// <see cref="RaltaDor.IceNet.Core.Model.IAttrDef"/>, and <see cref="RaltaDor.IceNet.Core.Model.IRelAttrDef"/> as generic parameter 
    /// returns two annotations each.
    /// </summary>
    [Test]
    public void GetAnnotatedAllDifferentTypes3()
    {
      // The key is shared by all twelve annotations created below.
      string testkey = "testAnnotation";
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      IObjType annotationType = null;

      // The fixture is the same as in GetAnnotatedAllDifferentTypes except that each target is
      // annotated twice.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        annotationType.AddSupertype(fannotationType);
        // Two calls per target with the same key and the same package, so the repository must keep
        // both annotations and not merge them.
        annotationType.CreateAnnotation(objType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(objType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
        annotationType.CreateAnnotation(package, "testAnnotation", "", package);
        annotationType.CreateAnnotation(package, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
        annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", package);
        annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", package);
      });

      /* Specifically test the return values with all the different annotation types.
       * Since the repository queries are very similar, this will ensure that correct
       * item types (metamodel ids) are queried and not just the number. */
      RaltaDor.IceNet.Core.Model.IAnnotation[] objtype_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(testkey);
      // These six queries sit on one line each but map to the same type arguments as in the two
      // tests above.
      RaltaDor.IceNet.Core.Model.IAnnotation[] package_annotations = TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrtype_annotations = TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] reltype_annotations = TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] attrdef_annotations = TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] remadef_annotations = TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(testkey);
      RaltaDor.IceNet.Core.Model.IAnnotation[] relattrdef_annotations =
          TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(testkey);
      // Each of the seven queries is expected to return exactly 2, which is the number of
      // CreateAnnotation calls made for each target.
      Assert.AreEqual(2, package_annotations.Length, "IPackage must have one annotation");
      Assert.AreEqual(2, attrtype_annotations.Length, "IAttrType must have one annotation");
      Assert.AreEqual(2, objtype_annotations.Length, "IObjType must have one annotation");
      Assert.AreEqual(2, reltype_annotations.Length, "IRelType must have one annotation");
      Assert.AreEqual(2, attrdef_annotations.Length, "IAttrDef must have one annotation");
      Assert.AreEqual(2, remadef_annotations.Length, "IRelAttrDef must have one annotation");
      Assert.AreEqual(2, relattrdef_annotations.Length, "IAttrDef must have one annotation");
      // Destroying the package ends the test, once the twelve annotations and the queries have
      // been checked.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests the <see cref="RaltaDor.IceNet.Core.Model.IRepository.GetAnnotated"/> method
    /// with invalid arguments: no annotation type, no key and an empty key.
    /// Expected result: every call fails.
    /// </summary>
    [Test]
    public void GetAnnotatedInvalidArguments()
    {
      // The fixture has targets but no annotation type and no annotations, so each call below is
      // judged only on its argument.
      IPackage package = null;
      IAttrType attrType = null;
      IObjType objType = null;
      IRelType relType = null;
      IAttrDef attrDef = null;
      IRelAttrDef relAttrDef = null;
      // This local is never assigned, so every call in the first group receives a null object
      // type.
      IObjType annotationType = null;
      // A null string key, used by the second group of calls.
      string key = null;

      // The transaction builds the same six kinds of target as the other tests, but it creates no
      // annotation type.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.Integer, "", "",
            package);
        objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
            "Relationship type with no annotations assigned", "", "",
            Cardinality.C1, Cardinality.C1, false, false, package);
        attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
        relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
      });

      // Assert.Catch passes for an exception of any type, so these lines check only that each call
      // throws, not why.
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(annotationType); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(annotationType); });

      // The second group repeats the seven type arguments with a null key.
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(key); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(key); });

      // The third group passes the empty string as the key, with the same seven type arguments.
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAnnotationTarget>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IObjType>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelType>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrType>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IPackage>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IAttrDef>(""); });
      Assert.Catch(delegate () { TestRepository.GetAnnotated<RaltaDor.IceNet.Core.Model.IRelAttrDef>(""); });

      // The package is destroyed only after all 21 calls have thrown as expected.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }
    #endregion GetAnnotated Method

    #region Annotation Objects

    /// <summary>
    /// Creates an annotation that annotates its own annotation type.
    /// </summary>
    [Test]
    public void CreateAnnotationTest()
    {
      // The object type created below acts both as the annotation type and as the annotated
      // target.
      IPackage package = null;
      IObjType objType = null;
      IObject obj = null;

      // All steps run in one transaction: create the type, make it a subtype of fannotationType,
      // then create the annotation.
      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(fannotationType);
        // The annotation's target is objType itself; the test has no assertion, so it passes as
        // long as the transaction completes without an exception.
        obj = objType.CreateAnnotation(objType, "testAnnotation", "", package);
      });

      // Destroying the package also ends the test for the self-annotating type.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests creating an annotation with an abstract type that is not an annotation type.
    /// Expected result: creating the annotation fails.
    /// </summary>
    [Test]
    public void CreateAnnotationWithAbstractTypeTest()
    {
      // No annotation supertype is added in this test.
      IPackage package = null;
      IObjType objType = null;

      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        // The fourth argument is true here, while every other CreateObjType call in this file
        // passes false, and AddSupertype(fannotationType) is never called on this type.
        objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", true, package);
      });

      // CreateAnnotation is called outside any DoTransaction, and Assert.Catch accepts any
      // exception, so the test does not show which condition made the call fail.
      Assert.Catch(delegate ()
      {
        objType.CreateAnnotation(objType, "testAnnotation", "", package);
      });

      // Cleanup runs whether the catch above saw a model error or some other exception.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests reloading the folder of an annotation.
    /// </summary>
    [Test]
    public void ReloadAnnotationFolderTest()
    {
      // Only the package and the folder outlive the first transaction; the type and the annotation
      // stay inside the delegate.
      IPackage package = null;
      IFolder folder = null;

      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(fannotationType);
        IObject obj = objType.CreateAnnotation(objType, "testAnnotation", "", package);
        // The folder is read while the transaction that created the annotation is still open and
        // is kept for use in a later transaction.
        folder = obj.Folder;
      });

      TestRepository.DoTransaction(delegate ()
      {
        // Reload is called in a transaction separate from the one that created the folder; the
        // test has no assertion, so it passes if this call does not throw.
        folder.Reload();
      });

      // The package is destroyed after the reloaded folder has been used.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Tests the write methods and the sub-folder methods of an annotation folder
    /// (<see cref="RaltaDor.IceNet.Core.Model.IFolder"/>): setting name and description,
    /// adding and deleting keys, saving, destroying, creating a child folder and
    /// changing child folder indices.
    /// Expected result: each call throws a <see cref="RaltaDor.IceNet.Core.Model.ModelException"/>
    /// because an annotation folder cannot be changed.
    /// </summary>
    [Test]
    public void AnnotationFolderNotChangeableTest()
    {
      // The annotation and its folder are built in the same way as in ReloadAnnotationFolderTest.
      IPackage package = null;
      IFolder folder = null;

      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        objType.AddSupertype(fannotationType);
        IObject obj = objType.CreateAnnotation(objType, "testAnnotation", "", package);
        // Keeping the folder is enough for the checks below; the annotation object is not used
        // again.
        folder = obj.Folder;
      });

      // Wraps each change so that all nine checks share one expectation instead of repeating the
      // helper call.
      Action<TestDelegate> assertNotChangeable = delegate (TestDelegate action)
      {
        // TransactionThrowsWithCode checks that the action throws a ModelException, and the code
        // it expects, 3300, is the same for every change below.
        TransactionThrowsWithCode<ModelException>(action, 3300);
      };

      // Each change is passed as a separate delegate, so each one must throw on its own; the first
      // that does not throw fails the test and skips the rest.
      assertNotChangeable(delegate ()
      {
        folder.Name = "NewName";
      });
      assertNotChangeable(delegate ()
      {
        folder.Description = "NewDescription";
      });
      assertNotChangeable(delegate ()
      {
        // The key names used for adding and deleting are free test strings; deleting SomeKey is
        // expected to throw the same code even though that key was never added.
        folder.AddKey("NewKey");
      });
      assertNotChangeable(delegate ()
      {
        folder.DeleteKey("SomeKey");
      });
      assertNotChangeable(delegate ()
      {
        // Touch is treated as a change and is expected to be refused in the same way as the
        // setters.
        folder.Touch();
      });
      assertNotChangeable(delegate ()
      {
        // Destroying the folder directly must throw, while destroying the package at the end is
        // allowed.
        folder.Destroy();
      });
      assertNotChangeable(delegate ()
      {
        folder.CreateChild("ChildFolder", "");
      });
      assertNotChangeable(delegate ()
      {
        // An empty array is passed, so the call is expected to throw 3300 even though no indices
        // change.
        folder.SetChildFolderIndices(new RaltaDor.IceNet.Core.Model.IFolder[] { });
      });
      assertNotChangeable(delegate ()
      {
        // A null folder and index 0 are passed, and the expected code is still 3300.
        folder.SetChildFolderIndex(null, 0);
      });

      // The package and the annotation folder inside it are removed in a separate transaction at
      // the end.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Creates two annotations on the same object type and takes the folder of the first one.
    /// </summary>
    [Test]
    public void AnnotationFolderWithTwoAnnotationsTest()
    {
      IPackage package = null;
      // An array of length 2 lets the delegate store both annotations without reassigning the
      // captured local; index 0 and index 1 hold the two results in order.
      IObject[] annotations = new IObject[2];
      IFolder folder = null;

      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        // The annotation type and the annotated object type are separate types in this test.
        IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
        annotationType.AddSupertype(fannotationType);
        IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned",
            false, package);
        // The two annotations share a target but have different keys, testAnnotation1 and
        // testAnnotation2.
        annotations[0] = annotationType.CreateAnnotation(objType, "testAnnotation1", "", package);
        annotations[1] = annotationType.CreateAnnotation(objType, "testAnnotation2", "", package);
        // Only the first annotation's folder is read; the test has no assertion and passes if the
        // transaction completes.
        folder = annotations[0].Folder;
      });

      // Destroying the package ends the test after the two annotations on one target have been
      // created.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    /// <summary>
    /// Creates annotations of two annotation types on the same object type.
    /// </summary>
    [Test]
    public void AnnotationOfTypeToFindTest()
    {
      // Of the annotation types created below, only the one to find and its annotation are kept
      // outside the delegate.
      IPackage package = null;
      IObjType annotationTypeToFind = null;
      IObject annotationToFind = null;
      IFolder folder = null;

      TestRepository.DoTransaction(delegate ()
      {
        package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
        IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
        // The first annotation type is made a subtype of fannotationType before it is used to
        // create an annotation, as in the other tests.
        annotationTypeToFind = TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, package);
        annotationTypeToFind.AddSupertype(fannotationType);
        // This annotation targets objType with the key testAnnotation.
        annotationToFind = annotationTypeToFind.CreateAnnotation(objType, "testAnnotation", "", package);
        // The second annotation type annotates the same objType with the same key, so the two
        // annotations on objType differ only in their annotation type.
        IObjType annotationTypeToSkip = TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, package);
        annotationTypeToSkip.AddSupertype(fannotationType);
        annotationTypeToSkip.CreateAnnotation(objType, "testAnnotation", "", package);
        // The folder is taken from the annotation to find; the test has no assertion and passes if
        // the transaction completes.
        folder = annotationToFind.Folder;
      });

      // The package is destroyed in its own transaction, as at the end of every other test.
      TestRepository.DoTransaction(delegate ()
      {
        package.Destroy();
      });
    }

    #endregion Annotation Objects
    #endregion Use Case: Annotation
  }
}
