/*
 * Drives a repository through two annotation scenarios, sharing state only through what the
 * repository stores and looking things up again by name. The first scenario builds a model package
 * with six attribute types and an annotation object type with regular, bulk and table attributes
 * for each type. It then creates one annotation on a second object type, fills in its values,
 * clears them, checks that a fresh read returns twelve unassigned values and no table rows, and
 * finally destroys the package. The second scenario creates a package that carries its own
 * annotation, locks that annotation once, and expects a second lock or an unlocked store to fail
 * with code 3300. Because each step finds the previous step's objects by name, the steps of each
 * scenario must run in order.
 */
using NUnit.Framework;

using System;
using System.Linq;
using System.Collections.Generic;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
  /// <summary>
  /// Base class for repository test cases for annotations.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This base classes provides the actual test methods implementing the 
  /// test cases. The test methods must be called from derived test cases, optionally
  /// in combination with specialized code that controls the transaction control and
  /// data integrity aspects of the tests.
  /// </para>
  /// </remarks>
  public abstract partial class AnnotationTestBase
  {
    /// <summary>
    /// Builds the whole annotation model and one annotation with values, which the later read steps
    /// look up by the names "AnnotationObjType" and "AnnotatedObjType".
    /// </summary>
    void TestCreateAnnotationType()
    {
      IPackage modelPackage = TestRepository.CreatePackage("ModelPackage", "Test Annotation Model Package",
                                                                  "", "0.0.0.0");

      // Creates one attribute type per value type; each one is reused below by a regular, a bulk
      // and a table attribute definition, giving eighteen definitions in all.
      IAttrType boolTestAttrType = TestRepository.CreateAttrType("AttrTypeBool", "Bool Attr Type",
                                                                 "", AttrValueType.Bool, "", "", modelPackage);
      IAttrType dateTestAttrType = TestRepository.CreateAttrType("AttrTypeDate", "Date Attr Type",
                                                                 "", AttrValueType.DateTime, "", "", modelPackage);
      IAttrType enumTestAttrType = TestRepository.CreateAttrType("AttrTypeEnum", "Enum Attr Type",
                                                                 "", AttrValueType.Enum, "", "", modelPackage);
      IAttrType intTestAttrType = TestRepository.CreateAttrType("AttrTypeInt", "Int Attr Type",
                                                                "", AttrValueType.Integer, "", "", modelPackage);
      IAttrType realTestAttrType = TestRepository.CreateAttrType("AttrTypeReal", "Real Attr Type",
                                                                 "", AttrValueType.Real, "", "", modelPackage);
      IAttrType stringTestAttrType = TestRepository.CreateAttrType("AttrTypeString", "String Attr Type",
                                                                   "", AttrValueType.String, "", "", modelPackage);


      IObjType annotationType = TestRepository.CreateObjType("AnnotationObjType", "Test Annotion Object Type",
                                                               "", false, modelPackage);

      // make test object type an annotation type
      annotationType.AddSupertype(TestRepository.GetObjTypeByName("Core.Annotation"));


      // define regular attributes
      IAttrDef boolRegularAttrDef = annotationType.CreateAttrDef("RegularBoolAttr", "Regular Bool Attr", "", boolTestAttrType);
      IAttrDef dateRegularAttrDef = annotationType.CreateAttrDef("RegularDateAttr", "Regular Date Attr", "", dateTestAttrType);
      IAttrDef enumRegularAttrDef = annotationType.CreateAttrDef("RegularEnumAttr", "Regular Enum Attr", "", enumTestAttrType);
      IAttrDef intRegularAttrDef = annotationType.CreateAttrDef("RegularIntAttr", "Regular Int Attr", "", intTestAttrType);
      IAttrDef realRegularAttrDef = annotationType.CreateAttrDef("RegularRealAttr", "Regular Real Attr", "", realTestAttrType);
      IAttrDef stringRegularAttrDef = annotationType.CreateAttrDef("RegularStringAttr", "Regular String Attr", "", stringTestAttrType);

      // define bulk attributes in their own group
      IAttrDef boolBulkAttrDef = annotationType.CreateAttrDef("BulkBoolAttr", "Bulk Bool Attr", "", boolTestAttrType);
      // The storage type is changed right after each definition is created, before any annotation
      // of this type exists, so the value set below goes to bulk storage.
      boolBulkAttrDef.StorageType = AttrStorageType.Bulk;
      IAttrDef dateBulkAttrDef = annotationType.CreateAttrDef("BulkDateAttr", "Bulk Date Attr", "", dateTestAttrType);
      dateBulkAttrDef.StorageType = AttrStorageType.Bulk;
      IAttrDef enumBulkAttrDef = annotationType.CreateAttrDef("BulkEnumAttr", "Bulk Enum Attr", "", enumTestAttrType);
      enumBulkAttrDef.StorageType = AttrStorageType.Bulk;
      IAttrDef intBulkAttrDef = annotationType.CreateAttrDef("BulkIntAttr", "Bulk Int Attr", "", intTestAttrType);
      intBulkAttrDef.StorageType = AttrStorageType.Bulk;
      IAttrDef realBulkAttrDef = annotationType.CreateAttrDef("BulkRealAttr", "Bulk Real Attr", "", realTestAttrType);
      realBulkAttrDef.StorageType = AttrStorageType.Bulk;
      IAttrDef stringBulkAttrDef = annotationType.CreateAttrDef("BulkStringAttr", "Bulk String Attr", "", stringTestAttrType);
      stringBulkAttrDef.StorageType = AttrStorageType.Bulk;

      // define table attributes
      annotationType.CreateAttrDef("TableBoolAttr", "Table Bool Attr", "", boolTestAttrType).StorageType = AttrStorageType.Table;
      // References to the table definitions are not kept because their values are not set by
      // definition. They are filled through template rows further down instead.
      annotationType.CreateAttrDef("TableDateAttr", "Table Date Attr", "",  dateTestAttrType).StorageType = AttrStorageType.Table;
      annotationType.CreateAttrDef("TableEnumAttr", "Table Enum Attr", "", enumTestAttrType).StorageType = AttrStorageType.Table;
      annotationType.CreateAttrDef("TableIntAttr", "Table Int Attr", "", intTestAttrType).StorageType = AttrStorageType.Table;
      annotationType.CreateAttrDef("TableRealAttr", "Table Real Attr", "", realTestAttrType).StorageType = AttrStorageType.Table;
      annotationType.CreateAttrDef("TableStringAttr", "Table String Attr", "", stringTestAttrType).StorageType = AttrStorageType.Table;


      // define a test object type
      IObjType annotatedType = TestRepository.CreateObjType("AnnotatedObjType", "Test Annotated Object Type",
                                                              "", false, modelPackage);

      // define test object as annotation target
      IObject testAnnotation = annotationType.CreateAnnotation((IAnnotationTarget)annotatedType, "Test Annotation with Attributes", "", modelPackage);

      // set values for regular attributes
      testAnnotation.SetAttrValues(new AttrValue[]
      {
        new AttrValue(boolRegularAttrDef, true, true), new AttrValue(enumRegularAttrDef, "Foo", true),
        new AttrValue(intRegularAttrDef, (Int64)13, true), new AttrValue(realRegularAttrDef, 42.5, true),
        new AttrValue(stringRegularAttrDef, "bar", true),
        new AttrValue(dateRegularAttrDef, new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc), true),
        // set values for bulk attributes
        new AttrValue(boolBulkAttrDef, true, true),  new AttrValue(enumBulkAttrDef, "100_Foo", true),
        new AttrValue(intBulkAttrDef, (Int64)10013, true), new AttrValue(realBulkAttrDef, 10042.5, true),
        new AttrValue(stringBulkAttrDef, "100_bar", true),
        new AttrValue(dateBulkAttrDef, new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc), true)
      });

      // set values for table attributes
      List<AttrValue[]> tableAttrTemplate = new List<AttrValue[]>()
      {
        testAnnotation.GetTableAttrTemplateRow(), testAnnotation.GetTableAttrTemplateRow(),
        testAnnotation.GetTableAttrTemplateRow(), testAnnotation.GetTableAttrTemplateRow(),
        testAnnotation.GetTableAttrTemplateRow(), testAnnotation.GetTableAttrTemplateRow()
      };

      // Each of the six template rows fills only one cell, on the diagonal: row i, column i. The
      // value types line up with the columns only if a template row lists the table attributes in
      // creation order (bool, date, enum, int, real, string). For example, row 3 column 3 holds
      // the Int64 13.
      tableAttrTemplate[0][0].Value = true;
      tableAttrTemplate[1][1].Value = new DateTime(1999, 8, 7, 6, 5, 4, DateTimeKind.Utc);
      tableAttrTemplate[2][2].Value = "FooTable";
      tableAttrTemplate[3][3].Value = (Int64)13;
      tableAttrTemplate[4][4].Value = 0.25;
      tableAttrTemplate[5][5].Value = "bartable";

      // Setting Value alone is not enough; each filled cell is also flagged as assigned, while the
      // other five cells of every row stay as the template returned them.
      tableAttrTemplate[0][0].IsValueAssigned = true;
      tableAttrTemplate[1][1].IsValueAssigned = true;
      tableAttrTemplate[2][2].IsValueAssigned = true;
      tableAttrTemplate[3][3].IsValueAssigned = true;
      tableAttrTemplate[4][4].IsValueAssigned = true;
      tableAttrTemplate[5][5].IsValueAssigned = true;

      // Stores all six rows as the annotation's table attribute values.
      testAnnotation.SetTableAttrValues(tableAttrTemplate);
    }

    /// <summary>
    /// Despite its name, this step clears the annotation's values instead of reading them, so that
    /// TestAttributesAreReadAgain can then check what comes back.
    /// </summary>
    void TestReadAnnotationAttributes()
    {
      IObjType annotationType = TestRepository.GetObjTypeByName("AnnotationObjType");

      // Single throws unless the target has exactly one annotation of this type, so running
      // TestCreateAnnotationType twice without destroying the package in between would break this
      // lookup.
      IObject testAnnotation = ((IAnnotationTarget)TestRepository.GetObjTypeByName("AnnotatedObjType")).GetAnnotations(annotationType).Single<IObject>();

      // reset attribute values for regular and bulk attributes to force load from database
      // so we can check that values are actually available from database
      testAnnotation.SetAttrValues(new AttrValue[]{
          new AttrValue(annotationType.GetAttrDefByName("RegularBoolAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("RegularDateAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("RegularEnumAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("RegularIntAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("RegularRealAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("RegularStringAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkBoolAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkDateAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkEnumAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkIntAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkRealAttr"), null, false),
          new AttrValue(annotationType.GetAttrDefByName("BulkStringAttr"), null, false)
      });

      // Passing an empty list replaces the six stored table rows with none.
      testAnnotation.SetTableAttrValues(new List<AttrValue[]>());

    }

    // test to verify that attributes are actually loaded (since their values are not set)
    void TestAttributesAreReadAgain()
    {
      // Meant to run after TestReadAnnotationAttributes; it checks that the cleared state is what
      // the annotation now returns.
      IObjType annotationObjType = TestRepository.GetObjTypeByName("AnnotationObjType");

      IObject testAnnotation = ((IAnnotationTarget)TestRepository.GetObjTypeByName("AnnotatedObjType")).GetAnnotations(annotationObjType).Single<IObject>();

      AttrValue[] attrValues = testAnnotation.GetAttrValues();
      
      // Twelve covers the six regular plus the six bulk attributes; the six table attributes are
      // not counted here because they are returned separately by GetTableAttrValues.
      Assert.AreEqual(12, attrValues.Length);

      // Every value cleared with IsValueAssigned false must come back still unassigned rather than
      // holding the earlier values.
      Assert.True(attrValues.All(x => !x.IsValueAssigned));

      // The empty row list stored earlier must come back as no rows at all.
      CollectionAssert.IsEmpty(testAnnotation.GetTableAttrValues());
    }
    

    void TestDestroyModelPackage()
    {
      // Must run after the read steps, because they look up types created in this package by name.
      TestRepository.GetPackageByName("ModelPackage").Destroy();
    }

    void TestCreateAnnotationForLockTest()
    {
      // Uses its own package, "TestPackage", separate from the model package of the first
      // scenario.
      IPackage annotationPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationPackage);
      // Here the supertype comes from pcsthudiqsrn, whereas TestCreateAnnotationType looked up
      // "Core.Annotation" by name.
      annotationType.AddSupertype(pcsthudiqsrn);

      // The package is both the annotation's target and its owner, which is how TestLockAnnotation
      // finds it through GetAnnotationObjects.
      annotationType.CreateAnnotation((IAnnotationTarget)annotationPackage, "testAnnotation", "", annotationPackage);
    }

    void TestLockAnnotation()
    {
      // Single requires the package to hold exactly one annotation, the one created by
      // TestCreateAnnotationForLockTest.
      IObject annotation = TestRepository.GetPackageByName("TestPackage").GetAnnotationObjects().Single();

      // Before locking, an unlocked annotation reports an empty LockedBy and
      // DateTimeUtils.MinValueUtc as LockedOn.
      Assert.IsFalse(annotation.IsLocked);
      Assert.AreEqual("", annotation.LockedBy);
      Assert.AreEqual(DateTimeUtils.MinValueUtc, annotation.LockedOn);
      

      // These starting values are placeholders that the out parameters of LockAnnotation
      // overwrite.
      bool wasLocked = false;
      string lockedBy = null;
      DateTime lockedOn = new DateTime();
      
      // The first lock must succeed, and its out parameters must describe the state before the
      // call: not locked, no holder and the minimum time.
      Assert.DoesNotThrow(() => TestRepository.LockAnnotation(annotation, out wasLocked, out lockedBy, out lockedOn));

      Assert.IsFalse(wasLocked);
      Assert.AreEqual("", lockedBy);
      Assert.AreEqual(DateTimeUtils.MinValueUtc, lockedOn);

      // A second lock on the same annotation, and storing it as unlocked, must each fail with a
      // ModelException carrying code 3300, checked through TransactionThrowsWithCode.
      TransactionThrowsWithCode<ModelException>(() => TestRepository.LockAnnotation(annotation, out wasLocked, out lockedBy, out lockedOn), 3300);
      TransactionThrowsWithCode<ModelException>(() => TestRepository.StoreAnnotationUnlocked(annotation), 3300);
    }

    void TestDestroyTestPackage()
    {
      // Removes the lock-test package by name; it must run after TestLockAnnotation, which looks
      // the package up by that name.
      TestRepository.GetPackageByName("TestPackage").Destroy();
    }
  }
}
