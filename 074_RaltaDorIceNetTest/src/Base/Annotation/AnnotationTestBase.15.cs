/*
 * NUnit tests for creating, querying and destroying annotations in the model repository. Each test
 * builds a package and turns an object type into an annotation type by giving it
 * mAnnotationBaseType as supertype. It then creates a relationship type whose string attribute
 * definition serves as the annotation target, and calls CreateAnnotation with target, name,
 * description and containing package. Most tests assert nothing beyond reaching their end, so they
 * fail only when a call throws. The query tests read annotations back through
 * IAnnotationTarget.GetAnnotations in its unfiltered, by-type, by-name and generic forms.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        /// <summary>
        /// The annotation type, the target and the annotation all live in one package, and the test
        /// then destroys only that package; it passes if nothing throws.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInSamePackage()
        {
            IPackage package = TestRepository.CreatePackage("AnnotationTypeAndAnnotationInSamePackage", "Annotation Type And Annotation In Test Code Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
            // Every test here that calls CreateAnnotation on a type first adds mAnnotationBaseType
            // as that type's supertype.
            annotationType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
            // The attribute definition on the relationship type is the annotation target; it is
            // cast to IAnnotationTarget wherever it is passed in.
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            // The annotation goes into the same package as its type and target, so no
            // cross-package dependency comes into play.
            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package);

            package.Destroy();

            // Assert.Pass ends the test as passed; reaching it means creation and package
            // destruction both succeeded.
            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// The annotation type sits in package1 while the target and the annotation sit in
        /// package2, and package2 declares no dependency on package1. The test therefore requires
        /// CreateAnnotation to accept an annotation type from a package that the containing package
        /// does not depend on.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInDifferentPackage()
        {
            IPackage package1 = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package1);
            annotationType.AddSupertype(mAnnotationBaseType);

            IPackage package2 = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Test Package", "", "0.0.0.0");
            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package2);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package2);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package2);

            // package1, which holds the annotation type, is destroyed while package2 still holds
            // an annotation of that type; the test passes only if this order does not throw.
            package1.Destroy();
            package2.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Destroys each object on its own: first the annotation, then its type, then the
        /// relationship type that owns the target attribute definition, then the attribute type.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInSamePackageDestroyedLifo()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage package = TestRepository.CreatePackage("AnnotationTypeAndAnnotationTest", "Annotation Type And Annotation In Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
            annotationType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package);

            // The annotation is removed before anything it refers to, so no later Destroy hits an
            // object that the annotation still points at.
            annotation.Destroy();
            annotationType.Destroy();
            relType.Destroy();
            stringAttrType.Destroy();


            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// This is the reverse of the previous test. The objects the annotation depends on are
        /// destroyed first and the annotation last, so Destroy must cope with an annotation whose
        /// type and target are already gone.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInSamePackageDestroyedFifo()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage package = TestRepository.CreatePackage("AnnotationTypeAndAnnotationTest", "Annotation Type And Annotation In Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
            annotationType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package);

            // The attribute type used by the target attribute definition goes first, while relType
            // still holds that definition.
            stringAttrType.Destroy();
            relType.Destroy();
            annotationType.Destroy();
            // The annotation is destroyed last, after its annotation type and after the
            // relationship type that owned its target.
            annotation.Destroy();


            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// This is the cross-package variant. The target's objects in package2 go first, then the
        /// annotation and its type, and finally the two packages, package2 before package1.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInDifferentPackageDestroyedLifo()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage package1 = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package1);
            annotationType.AddSupertype(mAnnotationBaseType);

            IPackage package2 = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Test Package", "", "0.0.0.0");
            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package2);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package2);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package2);

            // The target's attribute type and relationship type are destroyed here while the
            // annotation still refers to the attribute definition.
            stringAttrType.Destroy();
            relType.Destroy();
            annotation.Destroy();
            annotationType.Destroy();
            // Each package is destroyed after the objects it contains have already been destroyed
            // one by one.
            package2.Destroy();
            package1.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Both packages are destroyed first, and then each contained object is destroyed again
        /// through its own reference. The test therefore requires that calling Destroy on an object
        /// whose package is already gone does not throw.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInDifferentPackageDestroyedFifo()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage package1 = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package1);
            annotationType.AddSupertype(mAnnotationBaseType);

            IPackage package2 = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Test Package", "", "0.0.0.0");
            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package2);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package2);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", package2);

            package2.Destroy();
            package1.Destroy();
            // These calls reach objects that the package destruction above may already have
            // removed.
            stringAttrType.Destroy();
            relType.Destroy();
            annotationType.Destroy();
            annotation.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Uses three packages. package1 holds the target and package2 the annotation type, while
        /// package3 holds the annotation and declares dependencies on both.
        /// </summary>
        [Test]
        public void TestAnnotationAndAnnotationTypeInPackageWithDependency()
        {
            IPackage package1 = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");

            IPackage package2 = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");

            IPackage package3 = TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "", "0.0.0.0");
            // Without the dependency on package1, the creation below would end in
            // InvalidOperationException, as
            // TestContainingPackageMustDependOnPackageOfReferencedAttributeDefinition expects.
            package3.AddDependency(package1);
            package3.AddDependency(package2);

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package2);
            annotationType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, package1);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package1);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            // The annotation is placed in package3 while its type lives in package2 and its target
            // in package1.
            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotationInContainerPackage", "", package3);

            // The dependent package is destroyed first and its two dependencies after it.
            package3.Destroy();
            package1.Destroy();
            package2.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        [Test]
        public void TestContainingPackageMustDependOnPackageOfReferencedAttributeDefinition()
        {
            /* test annotation type; annotation target is on attr def in model that is not referenced by containing package */

            IPackage containingPackage = TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "", "0.0.0.0");
            // referencedPackage holds the relationship type and with it the target attribute
            // definition, but containingPackage never calls AddDependency on it.
            IPackage referencedPackage = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");

            // The annotation type lives in containingPackage itself, so the only missing link is
            // the one to the target's package.
            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, containingPackage);
            annotationType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, referencedPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", referencedPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            // Only InvalidOperationException counts as the expected failure. Any other exception
            // type escapes the catch and fails the test, and so does the AssertionException raised
            // by Assert.Fail.
            try
            {
                /* this annotation must fail because containingPackage does not dependon referencedPackage */
                IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotationInContainerPackage", "", containingPackage);

                /* arriving here means that the above call didn't throw an exception as expected */
                Assert.Fail("no exception was thrown");
            }
            catch (InvalidOperationException e)
            {

            }
            finally
            {
                // Cleanup sits in finally, so both packages are destroyed whether creation threw,
                // the assertion failed, or creation unexpectedly succeeded.
                containingPackage.Destroy();
                referencedPackage.Destroy();
            }

        }

        /// <summary>
        /// Two different annotation types each place an annotation named testAnnotation on the same
        /// attribute definition in the same package. There are no assertions, so the test requires
        /// CreateAnnotation to accept the repeated name across types and the package to be
        /// destroyed with both annotations inside.
        /// </summary>
        [Test]
        public void TestAnnotationExistsInContainerPackageAndAnnotationTargetReferenced()
        {
            IPackage createdPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, createdPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", createdPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType annotationTypeToFind = TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, createdPackage);
            annotationTypeToFind.AddSupertype(mAnnotationBaseType);

            IObject annotationToFind = annotationTypeToFind.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", createdPackage);

            IObjType annotationTypeToSkip = TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, createdPackage);
            annotationTypeToSkip.AddSupertype(mAnnotationBaseType);

            // Same name, target and package as annotationToFind; only the annotation type differs.
            IObject annotationToSkip = annotationTypeToSkip.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", createdPackage);

            createdPackage.Destroy();
        }

        /// <summary>
        /// No annotation is created and objType never gets the annotation supertype, so filtering
        /// by it must yield an empty result.
        /// </summary>
        [Test]
        public void TestGetAnnotationsEmpty()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);

            // Reading Length means GetAnnotations must return an empty array here rather than
            // null, since a null result would throw NullReferenceException and fail the test.
            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations(objType);
            Assert
                .That(annotations.Length == 0);

            testPackage.Destroy();
        }

        /// <summary>
        /// The unfiltered GetAnnotations overload must return exactly the one annotation created on
        /// attrDef.
        /// </summary>
        [Test]
        public void TestGetAnnotationsNonEmpty()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);

            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations();
            Assert
                .That(annotations.Length == 1);
            // AreEquivalent compares contents regardless of order, so together with the length
            // check it pins the result to that single annotation.
            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, annotations);

            testPackage.Destroy();
        }

        /// <summary>
        /// Same setup as the previous test, but the query filters by the annotation's IObjType
        /// instance.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjType()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);


            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations(objType);
            Assert.That(annotations.Length == 1);
            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, annotations);

            testPackage.Destroy();
        }

        /// <summary>
        /// Same as the type-filtered test, but the filter is the type's name string.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjTypeName()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);


            // The name is read back from the created type through objType.Name rather than
            // repeated as a literal.
            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations(objType.Name);
            Assert.That(annotations.Length == 1);
            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, annotations);

            testPackage.Destroy();
        }

        /// <summary>
        /// objType lacks the annotation supertype and carries no annotations, so the type-filtered
        /// query must return an empty, non-null array.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjTypeEmpty()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations(objType);
            Assert.That(annotations.Length == 0);

            testPackage.Destroy();
        }

        /// <summary>
        /// Name-filtered counterpart of the previous test; Length is read, so null would fail it
        /// too.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjTypeNameEmpty()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations(objType.Name);
            Assert.That(annotations.Length == 0);

            testPackage.Destroy();
        }

        /// <summary>
        /// Generic overload with IAnnotation as the type argument and objType as the filter; it
        /// must still return the single annotation created.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjTypeGeneric()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);


            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>(objType);
            Assert.That(annotations.Length == 1);
            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, annotations);

            testPackage.Destroy();
        }

        /// <summary>
        /// Generic overload filtered by type name instead of the type instance.
        /// </summary>
        [Test]
        public void TestGetAnnotationsWithObjTypeNameGeneric()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type to Find", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);


            IObjectReadOnly[] annotations = ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>(objType.Name);
            Assert.That(annotations.Length == 1);
            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, annotations);

            testPackage.Destroy();
        }

        /// <summary>
        /// The object type is named TestAnnotationWithAttributes and gets an attribute definition
        /// TestStringAttribute. These are the same names used by the ObjectImpl factory and by
        /// ITestAnnotationWithAttributes.
        /// </summary>
        [Test]
        public void TestSetAttrValueWithAttrDefEmpty()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType annotationWithAttributes = TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, testPackage);
            annotationWithAttributes.AddSupertype(mAnnotationBaseType);

            IAttrType stringAttrTypeforAnnotation = TestRepository.CreateAttrType("TestStringAttrTypeForAnnotation", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            // This attribute definition belongs to the annotation type itself and is distinct from
            // attrDefToAnnotate, the target on the relationship type.
            IAttrDef attrDefInAnnotation = annotationWithAttributes.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", stringAttrTypeforAnnotation);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrTypeforModel = TestRepository.CreateAttrType("TestStringAttrTypeForModel", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDefToAnnotate = relType.CreateAttrDef("AnnotatedAttrDef", "Annotated Attribute Definition", "", stringAttrTypeforModel);


            IObject annotation = annotationWithAttributes.CreateAnnotation((IAnnotationTarget)attrDefToAnnotate, "testAnnotation", "", testPackage);

            // Addresses the value by the annotation's object type name and attribute definition
            // name, the two names created above.
            annotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", (object)"TestValue");

            // Destroying the package after the value is set must also succeed for Assert.Pass to
            // be reached.
            testPackage.Destroy();

            Assert.Pass("Arriving here means that SetAttrValue didn't throw an exception as it should");
        }
    }
}
