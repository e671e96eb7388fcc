/*
 * Further NUnit tests for annotation lifetimes and argument checks, built in the same way as the
 * other AnnotationTestBase tests. Each uses an annotation type with mAnnotationBaseType as
 * supertype, a relationship type whose string attribute definition is the target, and
 * CreateAnnotation into a package. The destroy tests remove the annotation alone, the whole
 * package, or every object one by one, and pass if nothing throws. Two tests pass null for the
 * target or for the package and expect CreateAnnotation to throw, and one reads the annotation
 * back through GetAnnotations.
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
        /// The annotation's type carries its own attribute definition, so destroying the annotation
        /// exercises Destroy on an annotation whose type defines an attribute.
        /// </summary>
        [Test]
        public void TestAnnotationAttributesDestroyed()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Uses the TestAnnotationWithAttributes name, which the ObjectImpl factory ties to
            // CTestAnnotationWithAttributesImpl.
            IObjType annotatedObjType = TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, testPackage);
            annotatedObjType.AddSupertype(mAnnotationBaseType);

            IAttrType stringAttrTypeforAnnotation = TestRepository.CreateAttrType("TestStringAttrTypeForAnnotation", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IAttrDef attrDefInAnnotation = annotatedObjType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", stringAttrTypeforAnnotation);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrTypeforModel = TestRepository.CreateAttrType("TestStringAttrTypeForModel", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDefToAnnotate = relType.CreateAttrDef("AnnotatedAttrDef", "Annotated Attribute Definition", "", stringAttrTypeforModel);


            IObject annotation = annotatedObjType.CreateAnnotation((IAnnotationTarget)attrDefToAnnotate, "testAnnotation", "", testPackage);

            // Only the annotation is destroyed; its type, its target and the package stay in
            // place.
            annotation.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Same as the previous test, but with an annotation type that has no attribute definitions
        /// of its own.
        /// </summary>
        [Test]
        public void TestAnnotationDestroyed()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);

            annotation.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Destroys only the package while it still contains the annotation, its type and its
        /// target.
        /// </summary>
        [Test]
        public void TestPackageWithAnnotationDestroyed()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);

            testPackage.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Destroys the annotation first, then its type, the relationship type and the attribute
        /// type, and the package last.
        /// </summary>
        [Test]
        public void TestPackageWithAnnotationDestroyedFifo()
        {
            Model_IObject_Destroy_Delegate type = TestRepository.Configuration<Model_IObject_Destroy_Delegate>(RepoConfigConst.MODEL_OBJECT_DESTROY_DELEGATE);

            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            objType.AddSupertype(mAnnotationBaseType);

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObject annotation = objType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", testPackage);

            annotation.Destroy();
            objType.Destroy();
            relType.Destroy();
            stringAttrType.Destroy();
            testPackage.Destroy();

            Assert.Pass("Arriving here means that no exception was thrown");
        }

        /// <summary>
        /// Passing a null target must make CreateAnnotation throw; any exception type is accepted.
        /// </summary>
        [Test]
        public void TestSrcObjTypeCallsCreateAnnotation()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            annotationType.AddSupertype(mAnnotationBaseType);

            try
            {
                IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)null, "testAnnotation", "", testPackage);

                /* arriving here means that the above statement didnt throw an exception as expected */
                Assert.Fail("no exception was thrown");
            }
            catch (Exception e)
            {
                /* as expected */
            }

            // The package is destroyed after the try block, so it is removed whether or not
            // CreateAnnotation threw.
            testPackage.Destroy();
        }

        /// <summary>
        /// Uses the package itself, cast to IAnnotationTarget, as the target and passes a null
        /// containing package, which must make CreateAnnotation throw.
        /// </summary>
        [Test]
        public void TestNullPackageCallsCreateAnnotation()
        {
            IPackage testPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            annotationType.AddSupertype(mAnnotationBaseType);

            try
            {
                IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)testPackage, "testAnnotation", "", (IPackage)null);

                /* arriving here means that the above statement didnt throw an exception as expected */
                Assert.Fail("no exception was thrown");
            }
            catch (Exception e)
            {
                /* as expected */
            }

            testPackage.Destroy();
        }

        /// <summary>
        /// Reads the annotations back from the target right after creation and expects exactly the
        /// created annotation, in any order.
        /// </summary>
        [Test]
        public void TestGetAnnotationsOnObjectImplReturnsExpectedObject()
        {
            IPackage pIPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, pIPackage);
            IAttrType stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", pIPackage);
            IRelAttrDef attrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", stringAttrType);

            IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, pIPackage);
            annotationType.AddSupertype(mAnnotationBaseType);


            IObject annotation = annotationType.CreateAnnotation((IAnnotationTarget)attrDef, "testAnnotation", "", pIPackage);

            CollectionAssert.AreEquivalent(new IObjectReadOnly[] { annotation }, ((IAnnotationTarget) attrDef).GetAnnotations());

            pIPackage.Destroy();
        }
    }
}
