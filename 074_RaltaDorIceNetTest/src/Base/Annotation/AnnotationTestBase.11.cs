using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Trace;
using RaltaDor.IceNet.Test.Base.Index;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Database.Sql.Impl;
using RaltaDor.IceNet.Sdk.Exception;
using RaltaDor.IceNet.Test.Base.Type.PrimType;
using RaltaDor.IceNet.Test.Base.Util;
using RaltaDor.IceNet.Core.Querying;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    using NUnit.Framework;

    public abstract partial class AnnotationTestBase : IndexTestBase
    {
        [Test]
        public void TestCreateAnnotation()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            // Every annotation type in these tests gets this.Annotation as a supertype before
            // CreateAnnotation is called on it.
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] {testAnnotation}, testObjType.GetAnnotations());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestCreateAnnotation_NullArguments_Exception()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object without target
            Assert.Throws(typeof(IceNetArgumentException), () => testAnnotationType.CreateAnnotation(null, "testAnnotation", "", testPackage));

            // Create an annotation object without library
            Assert.Throws(typeof(IceNetArgumentException), () => testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", null));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotationObjects()
        {
            // Create test data: package, annotation object type, target objtype and instance of annotation object
            this.UC_CreateAnnotationsForGetAnnotations(new IPackage[2], new IObjType[2], new IObjType[2], new IObject[2]);

            // Create test data: package, object type, and two relationship types
            var resPackage3 = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var resObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, resPackage3);
            // Cardinality.Null is used on both ends, since the relationship types here only serve
            // as annotation types.
            var resRelationshipType1 = this.TestRepository.CreateRelType("TestRelationshipType1", "Test Relationship Type 1", "", "", "", Cardinality.Null, Cardinality.Null, false, false, resPackage3);
            var resRelationshipType2 = this.TestRepository.CreateRelType("TestRelationshipType2", "Test Relationship Type 2", "", "", "", Cardinality.Null, Cardinality.Null, false, false, resPackage3);

            // Create test annotations and check if returned collections contains the right values
            var resAnnotation1 = resRelationshipType1.CreateAnnotation(resObjType, "testAnnotation1", "", resPackage3);
            var resAnnotation2 = resRelationshipType2.CreateAnnotation(resObjType, "testAnnotation2", "", resPackage3);
            // Relationship types can serve as annotation types. Both annotations are on the same
            // target, so the call without a flag returns both.
            CollectionAssert.AreEquivalent(new[] {resAnnotation1, resAnnotation2}, resObjType.GetAnnotationObjects());
            // With the flag set to true, only the second annotation is expected.
            CollectionAssert.AreEquivalent(new[] {resAnnotation2}, resObjType.GetAnnotationObjects(true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            resPackage3.Destroy();
        }

        [Test]
        public void TestDestroyAnnotation()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Destroy the annotation object
            testAnnotation.Destroy();

            // Check
            CollectionAssert.IsEmpty(testObjType.GetAnnotations());
            // After the destroy, every lookup path must be empty: by target, by target and type,
            // by package and by annotation type.
            CollectionAssert.IsEmpty(testObjType.GetAnnotations(testAnnotationType));
            CollectionAssert.IsEmpty(testPackage.GetAnnotationObjects());
            // The repository-wide lookup of annotated targets must also lose the target once its
            // only annotation is gone.
            CollectionAssert.IsEmpty(this.TestRepository.GetAnnotated(testAnnotationType));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_QueryByIObjType()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create test annotation type
            var testAnnotationTypeToFind = this.TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, testPackage);
            testAnnotationTypeToFind.AddSupertype(this.Annotation);

            // Create an annotation object
            var testAnnotation = testAnnotationTypeToFind.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Create another annotation object
            var testAnnotationTypeToSkip = this.TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, testPackage);
            testAnnotationTypeToSkip.AddSupertype(this.Annotation);
            // This reuses the name of the first annotation. Only the annotation type tells the two
            // apart, and that is what the query is meant to separate.
            var testAnnotation_skip = testAnnotationTypeToSkip.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] { testAnnotation }, testObjType.GetAnnotations(testAnnotationTypeToFind));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_QueryByTypeIRI()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] { testAnnotation }, testObjType.GetAnnotations(testAnnotationType.IRI));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_WrongIObjTypeQuery()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            //Create no annotation object

            // Check if returned collection is empty
            CollectionAssert.IsEmpty(testObjType.GetAnnotations(testAnnotationType));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_WrongTypeIRIQuery()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            //Create no annotation object

            // Check if returned collection is empty
            CollectionAssert.IsEmpty(testObjType.GetAnnotations(testAnnotationType.IRI));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_UseAnnotations()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] { testAnnotation }, testObjType.GetAnnotations(testAnnotationType, true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_UseAnnotations_IRI()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] { testAnnotation }, testObjType.GetAnnotations(testAnnotationType.IRI, true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_UseAnnotations_WrongTypeQuery()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // No create annotation object

            // Check if returned collection is empty
            CollectionAssert.AreEquivalent(new IObject[0], testObjType.GetAnnotations(testAnnotationType, true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_UseAnnotations_WrongTypeIriQuery()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // No create annotation object

            // Check if returned collection is empty
            CollectionAssert.AreEquivalent(new IObject[0], testObjType.GetAnnotations(testAnnotationType.IRI, true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotation_ObjTypeWithoutAnnotationSupertype()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type without the annotation supertype
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);

            // Create test object type
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGetAnnotations_InvalidArguments_Exception()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Typed null locals pick the IObjType or the string overload. A bare null literal
            // would be ambiguous between the two overloads and would not compile.
            IObjType nullAnnotationType = null;
            string nullAnnotationTypeIri = null;

            // Query without annotation type or with an empty type IRI
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations(nullAnnotationType));
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations(nullAnnotationTypeIri));
            // An empty IRI must be rejected in the same way as a null one.
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations(""));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations(nullAnnotationType, true));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations(nullAnnotationTypeIri, true));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations("", true));

            // Same queries with the generic variants
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations<IAnnotation>(nullAnnotationType));
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations<IAnnotation>(nullAnnotationTypeIri));
            Assert.Throws(typeof(IceNetArgumentException), () => ((IAnnotationTarget)testObjType).GetAnnotations<IAnnotation>(""));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations<IAnnotation>(nullAnnotationType, true));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations<IAnnotation>(nullAnnotationTypeIri, true));
            Assert.Throws(typeof(IceNetArgumentException), () => testObjType.GetAnnotations<IAnnotation>("", true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGenericGetAnnotations_QueryByIObjType()
        {
            IPackage resPackage1 = null;
            IPackage resPackage2 = null;
            IObjType resObjTypeWithAnnotation = null;
            IObjType resObjType = null;
            IObject resAnnotation = null;

            // Create test data: packages, annotation object type, objtype and instance of annotation object
            var objTypes = new[] { resObjType, resObjTypeWithAnnotation };
            this.UC_CreateAnnotationsForGetAnnotations(new[] { resPackage1, resPackage2 }, new[] { resObjTypeWithAnnotation, resObjType }, objTypes, new[] { resAnnotation });
            resObjType = objTypes[0];

            // Create another test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Calls with target type, e.g. use Annotation
            var allAnnotations = (IEnumerable<IAnnotation>)resObjType.GetAnnotations((IObjType)this.Annotation, false);
            // Both annotations made by the helper are expected when the flag is false.
            Assert.AreEqual(2, allAnnotations.Count());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGenericGetAnnotations_QueryByTypeIRI()
        {
            IPackage resPackage1 = null;
            IPackage resPackage2 = null;
            IObjType resObjTypeWithAnnotation = null;
            IObjType resObjType = null;
            IObject resAnnotation = null;

            // Create test data: packages, annotation object type, objtype and instance of annotation object
            var objTypes = new[] {resObjType, resObjTypeWithAnnotation};
            this.UC_CreateAnnotationsForGetAnnotations(new[] {resPackage1, resPackage2}, new[] {resObjTypeWithAnnotation, resObjType}, objTypes, new[] {resAnnotation});
            resObjType = objTypes[0];

            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Calls with target type, e.g. use Annotation
            var allAnnotations = (IEnumerable<IAnnotation>) resObjType.GetAnnotations(this.Annotation.IRI, false);
            // This is the IRI form of the query by type object. With the flag set to false it must
            // give the same count of two.
            Assert.AreEqual(2, allAnnotations.Count());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGenericGetAnnotations_UseAnnotations_QueryByIObjType()
        {
            IPackage resPackage1 = null;
            IPackage resPackage2 = null;
            IObjType resObjTypeWithAnnotation = null;
            IObjType resObjType = null;
            IObject resAnnotation = null;

            // Create test data: packages, annotation object type, objtype and instance of annotation object
            var objTypes = new[] { resObjType, resObjTypeWithAnnotation };
            this.UC_CreateAnnotationsForGetAnnotations(new[] { resPackage1, resPackage2 }, new[] { resObjTypeWithAnnotation, resObjType }, objTypes, new[] { resAnnotation });
            resObjType = objTypes[0];

            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Calls with target type, e.g. use Annotation
            var allAnnotations = (IEnumerable<IAnnotation>)resObjType.GetAnnotations((IObjType)this.Annotation, true);
            // With the flag set to true, the same query yields one annotation instead of two.
            Assert.AreEqual(1, allAnnotations.Count());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestGenericGetAnnotations_UseAnnotations_QueryByTypeIRI()
        {
            IPackage resPackage1 = null;
            IPackage resPackage2 = null;
            IObjType resObjTypeWithAnnotation = null;
            IObjType resObjType = null;
            IObject resAnnotation = null;

            // Create test data: packages, annotation object type, objtype and instance of annotation object
            var objTypes = new[] { resObjType, resObjTypeWithAnnotation };
            this.UC_CreateAnnotationsForGetAnnotations(new[] { resPackage1, resPackage2 }, new[] { resObjTypeWithAnnotation, resObjType }, objTypes, new[] { resAnnotation });
            resObjType = objTypes[0];

            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Calls with target type, e.g. use Annotation
            var allAnnotations = (IEnumerable<IAnnotation>)resObjType.GetAnnotations(this.Annotation.IRI, true);
            // This is the IRI form of the query with the flag set to true. It must give the same
            // count of one.
            Assert.AreEqual(1, allAnnotations.Count());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotationAttribute()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type with a test attribute
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);
            // The attribute is string-valued, so the value set on the annotation below is a
            // string.
            var testStringType = this.TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", testPackage);
            testAnnotationType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", testStringType);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object and set value of the created attribute
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);
            // The first argument is the name of the type that declares the attribute. It must
            // match the name given to testAnnotationType above and the attribute name passed to
            // CreateAttrDef.
            testAnnotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", "TestValue");

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotationAttribute_Polymorphic()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type 
            var testAnnotation0Type = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotation0Type.AddSupertype(this.Annotation);
            
            // Create test type on which both annotations are viewed
            var testSuperType = this.TestRepository.CreateObjType("TestSuperType", "Test SuperType", "", false, testPackage);

            // Create subtype of test share type above on which only the second annotation is viewed
            var testSubType = this.TestRepository.CreateObjType("TestSubType", "Test SubType", "", false, testPackage);
            // The annotations below sit on the supertype and on its subtype. This checks that one
            // annotation type can annotate both levels of the hierarchy.
            testSubType.AddSupertype(testSuperType);

            // Create two annotation objects on different targets
            var testAnnotation0_super = testAnnotation0Type.CreateAnnotation(testSuperType, "testAnnotationOnSupertype", "", testPackage);
            // The same annotation type is used a second time, this time on the subtype.
            var testAnnotation1_sub = testAnnotation0Type.CreateAnnotation(testSubType, "testAnnotationOnSubtype", "", testPackage);

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotationAttribute_Polymorphic2()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotation0Type = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotation0Type.AddSupertype(this.Annotation);

            // Create test type on which both annotations are viewed
            var testSuperType = this.TestRepository.CreateObjType("TestSuperType", "Test SuperType", "", false, testPackage);

            // Create subtype of test share type above on which only the second annotation is viewed
            var testSubType = this.TestRepository.CreateObjType("TestSubType", "Test SubType", "", false, testPackage);
            testSubType.AddSupertype(testSuperType);

            // Create two annotation objects on different targets
            var testAnnotation0_super = testAnnotation0Type.CreateAnnotation(testSuperType, "testAnnotationOnSupertype", "", testPackage);
            var testAnnotation1_sub = testAnnotation0Type.CreateAnnotation(testSubType, "testAnnotationOnSubtype", "", testPackage);

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotation_AddSuperType_NoAnnotation()
        {
            // Create test packages
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // The relationship type is created with no annotation on it. The test checks that the
            // package can still be destroyed.
            this.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        [Test]
        public void TestAnnotation_CreateAnnotation_RelationshipTarget()
        {
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Cardinality.One on both ends is used here, and a relationship type can also be an
            // annotation target.
            var testRelationshipType = this.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C1, Cardinality.C1, false, false, testPackage);

            // Create annotation
            var testAnnotation = testAnnotationType.CreateAnnotation(testRelationshipType, "testAnnotation", "", testPackage);

            // Check results
            CollectionAssert.AreEquivalent(new[] { testAnnotation }, testRelationshipType.GetAnnotations());

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create one package holding an object type, an annotation type and the annotation, then destroy it.
        /// </summary>
        [Test]
        public void TestObjTypeAndAnnotationTypeInSamePackage()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            // The annotation type, the target and the annotation all share one package, so
            // destroying it removes them all at once.
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, testPackage);

            // Create annotation
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create two packages, one object and one annotation type.
        /// Let the empty package depend on the other and try to destroy it. 
        /// </summary>
        [Test]
        public void TestObjTypeInPackageDependentOnAnnotationTypesInPackage()
        {
            // Create test packages
            var objTypePackage = this.TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
            var testPackage = this.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");

            // Let the empty package depend on the other
            objTypePackage.AddDependency(testPackage);

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);

            // Create annotation
            testAnnotationType.CreateAnnotation(testObjType, "testAnnotationInObjTypePackage", "", objTypePackage);

            // Destroy the libraries
            // Destroy of testPackage should fail due to dependencies but make it anyway
            // Repository will be destroyed by the "TearDown"
            objTypePackage.Destroy();
            // testPackage holds the annotation type that objTypePackage depends on, so it is
            // destroyed only after objTypePackage, the package that depends on it.
            testPackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create two packages, one object and one annotation type.
        /// Let the package with the annotation type depend on the empty one and try to destroy it. 
        /// </summary>
        [Test]
        public void TestAnnotationTypePackageDependentOnObjTypesInPackage()
        {
            // Create test packages
            var objTypePackage = this.TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
            var testPackage = this.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");

            // Let the package with the annotation type depend on the empty one 
            testPackage.AddDependency(objTypePackage);

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);

            // Create annotation
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotationInAnnotationTypePackage", "", testPackage);

            // Destroy the libraries
            // Destroy of objTypePackage should fail due to dependencies but make it anyway
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
            // The order is the reverse of the previous test because the dependency runs the other
            // way: testPackage depends on objTypePackage, so testPackage goes first.
            objTypePackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create three packages, one object and one annotation type.
        /// Create annotation in a third package that has dependencies to both of the others
        /// Neither of the three should be destroyable due to dependencies
        /// </summary>
        [Test]
        public void TestAnnotationContainerPackageDependentOnAnnotationAndObjType()
        {
            // Create test packages
            var objTypePackage = this.TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
            var testPackage = this.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
            var annotationContainerPackage = this.TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "", "0.0.0.0");

            // Let the third package depend on the other packages
            annotationContainerPackage.AddDependency(objTypePackage);
            // The container package depends on both of the others. It holds only the annotation,
            // while the type and the target live in the other two packages.
            annotationContainerPackage.AddDependency(testPackage);

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);

            // Create annotation
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotationInContainerPackage", "", annotationContainerPackage);

            // Destroy the libraries
            // All of the first three destroys should fail due to dependencies but make it anyway
            // Repository will be destroyed by the "TearDown"
            annotationContainerPackage.Destroy();
            // annotationContainerPackage depends on both other packages, so it is destroyed before
            // either of them. The two packages it depends on have no dependency between each
            // other.
            objTypePackage.Destroy();
            testPackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create library, 2 instances of annotation and an instance of object type. Query by IObjType.
        /// </summary>
        [Test]
        public void TestAnnotation_GetAnnotated_QueryByIObjType()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create test annotation type
            var testAnnotationTypeToFind = this.TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, testPackage);
            testAnnotationTypeToFind.AddSupertype(this.Annotation);

            // Create an annotation object
            var testAnnotation = testAnnotationTypeToFind.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Create another annotation object
            var testAnnotationTypeToSkip = this.TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, testPackage);
            testAnnotationTypeToSkip.AddSupertype(this.Annotation);
            var testAnnotation1 = testAnnotationTypeToSkip.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new IObject[] { testObjType }, this.TestRepository.GetAnnotated(testAnnotationTypeToFind));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }

        /// <summary>
        /// Test Case: Create library, an instance of annotation and an instance of object type. Query by IObjType.
        /// </summary>
        [Test]
        public void TestAnnotation_GetAnnotated_QueryByExactIObjType()
        {
            // Create test package
            var testPackage = this.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

            // Create test annotation type
            var testAnnotationType = this.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, testPackage);
            testAnnotationType.AddSupertype(this.Annotation);

            // Create test object type that can be annotated
            var testObjType = this.TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, testPackage);

            // Create an annotation object
            var testAnnotation = testAnnotationType.CreateAnnotation(testObjType, "testAnnotation", "", testPackage);

            // Check if returned collection contains only the annotation object
            CollectionAssert.AreEquivalent(new[] { testObjType }, this.TestRepository.GetAnnotated(testAnnotationType, true));

            // Destroy the library
            // Repository will be destroyed by the "TearDown"
            testPackage.Destroy();
        }
    }
}
