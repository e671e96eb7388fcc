/*
 * NUnit tests, part of the abstract AnnotationTestBase, check how annotations are assigned to,
 * removed from and read back from object types, object attribute definitions and relation
 * attribute definitions. Each test builds its objects inside an ExecuteTransaction lambda, keeping
 * them in locals declared outside it, and ends with an empty ExecuteTransaction. Most tests then
 * run their queries and assertions outside any transaction. Lookups use GetAnnotations with no
 * filter, with an annotation object, a Type, the pcsthudiqsrn member or its Name. The
 * null-argument tests expect IceNetRuntimeException with code 1300 or 1301, and assign or remove
 * steps run in a transaction of their own after setup.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;


#pragma warning disable 1591


namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        /// <summary>
        /// Creates an annotation and a test object but never links them, so filtering testObj's
        /// annotations by that annotation is expected to give an empty collection.
        /// </summary>
        [Test]
        public void AttrType_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest()
        {
            // These locals start as null and are assigned inside the transaction lambda; C#
            // closures capture the variables themselves, so the values stay readable after
            // ExecuteTransaction returns.
            IObjType objType = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation and a test object to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
            });
            // The query runs outside any transaction, on objects created by the setup transaction
            // that has already finished.
            Assert.IsEmpty(testObj.GetAnnotations(annotation));
            // An empty transaction closes the test; it does no work and asserts nothing itself.
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Checks argument validation of the GetAnnotations overloads on an object type. Each call
        /// passes null in one position and expects a specific error code.
        /// </summary>
        [Test]
        public void AttrType_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest()
        {
            IObjType objType = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
            });
            // 2. test validation
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((IObjType)null), 1300);
            // Same null check through the System.Type overload, also expected to fail with 1300.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((Type)null), 1300);
            // An uncast null together with a name expects 1301, while the same arguments with the
            // null cast to ITestAnnotation, two calls below, expect 1300.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(null, "Any"), 1301);
            // A valid type with a null name expects 1300, not 1301.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(typeof(ITestAnnotation), null), 1300);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((ITestAnnotation)null, "Any"), 1300);
            // A real annotation with a null name expects 1301; the attribute definition variant of
            // this test passes testObj in this position instead.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(annotation, null), 1301);
            ExecuteTransaction(transaction => { });
        }
        
                
        /// <summary>
        /// Adds an IObjType.IAnnotation whose ObjType is the fetched object type, with no
        /// AssignAnnotation call, and expects testObj to report it when filtered by the IAnnotation
        /// supertype.
        /// </summary>
        [Test]
        public void AttrType_GetAnnotations_AsBoInterface_AnnotationSupertypeTest()
        {
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            ITestObjType testObj = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add new cross-referenced objects to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                // The initializer lambda sets ObjType on the new annotation as it is added; this
                // is the only link the test sets up.
                objTypeAnnotation = repository.AddObj<IObjType.IAnnotation>(x => x.ObjType = objType);
                testObj = repository.AddObj<ITestObjType>();
            });
            // 2. test retrieving all applied annotations filtered by the annotation supertype IAnnotation irrespective to its concrete type
            var annotation = testObj.GetAnnotations<IAnnotation>(pcsthudiqsrn).Single();
            // The first check matches by Id only; identity is checked next, between the two query
            // results.
            Assert.AreEqual(objTypeAnnotation.Id, annotation.Id);
            // 3. test retrieving all applied annotations filtered by the name of the annotation supertype IAnnotation
            var annotationByName = testObj.GetAnnotations<IAnnotation>(pcsthudiqsrn.Name).Single();
            // The lookup by name must yield the very instance returned by the lookup with
            // pcsthudiqsrn, so both paths have to resolve to one object.
            Assert.AreSame(annotation, annotationByName);
            ExecuteTransaction(transaction => { });
        }


        /// <summary>
        /// Same setup as the supertype test, but with ITestAnnotationWithAttributes, so the typed
        /// result exposes TestStringAttribute directly.
        /// </summary>
        [Test]
        public void AttrType_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
        {
            IObjType objType = null;
            ITestAnnotationWithAttributes testAnnotation = null;
            ITestObjType testObj = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add new cross-referenced objects to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                // Only ObjType is set here; the TestStringAttribute value asserted below is not
                // assigned anywhere in this test.
                testAnnotation = repository.AddObj<ITestAnnotationWithAttributes>(x => x.ObjType = objType);
                testObj = repository.AddObj<ITestObjType>();
            });
            // 2. test retrieving all applied annotations filtered by a specific annotation type
            var annotation = testObj.GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single();
            Assert.AreEqual(testAnnotation.Id, annotation.Id);
            Assert.AreEqual("TestValue", annotation.TestStringAttribute);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// A freshly added attribute definition with nothing assigned must report no annotations at
        /// all.
        /// </summary>
        [Test]
        public void ObjAttrDef_NoAnnotationsTest()
        {
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new object attribute definition in the database
                var repository = transaction.Repository;
                // The added ITestAnnotation.IAttrDefX is held as IObjAttrDef, so only members of
                // that interface are used on it afterwards.
                attrDef = repository.AddObj<ITestAnnotation.IAttrDefX>();
            });
            // 2. get all annotations assigned to the object attribute definition, and expect that no annotation is returned
            CollectionAssert.IsEmpty(attrDef.GetAnnotations());
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// This test has no assertion: it passes when creating the objects, assigning in a second
        /// transaction and the closing transaction all finish without an exception.
        /// </summary>
        [Test]
        public void ObjAttrDef_AssignAnnotationTest()
        {
            ITestAnnotation annotation = null;
            ITestAnnotation.IAttrDefX attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create a new annotation and object attribute definition in the database
                var repository = transaction.Repository;
                annotation = repository.AddObj<ITestAnnotation>();
                attrDef = repository.AddObj<ITestAnnotation.IAttrDefX>();
            });
            // The assignment runs in its own transaction, separate from the one that created both
            // objects.
            ExecuteTransaction(transaction =>
            {
                // 2. assign the underlying annotation object
                attrDef.AssignAnnotation(annotation);
            });
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Assigns and then removes an annotation, and afterwards checks several views of the link
        /// for leftover entries.
        /// </summary>
        [Test]
        public void ObjAttrDef_RemoveAnnotationTest()
        {
            IObjAttrDef attrDef = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create a new annotation in the database and apply annotation to the related object
                var repository = transaction.Repository;
                // Objects are added through TestRepository, the same member queried with
                // GetAnnotated after the removal.
                testObj = TestRepository.AddObj<ITestObjType>();
                annotation = TestRepository.AddObj<ITestAnnotation>();
                attrDef = TestRepository.AddObj<ITestAnnotation.IAttrDefX>();
                // Assignment happens in the setup transaction, so removal is the only change the
                // second transaction makes.
                attrDef.AssignAnnotation(annotation);
            });
            ExecuteTransaction(transaction =>
            {
                // 2. release object annotation relation
                attrDef.RemoveAnnotation(annotation);
            });
            // 3. check release state
            CollectionAssert.IsEmpty(testObj.GetAnnotations());
            CollectionAssert.IsEmpty(testObj.GetAnnotations(annotation));
            CollectionAssert.IsEmpty(attrDef.GetAnnotationObjects());
            CollectionAssert.IsEmpty(TestRepository.GetAnnotated(annotation));
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Assigning a null annotation, with or without a name argument, must throw
        /// IceNetRuntimeException with code 1300.
        /// </summary>
        [Test]
        public void ObjAttrDef_AssignAnnotation_NullArgsTest()
        {
            IObjAttrDef attrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. prepare test
                var repository = transaction.Repository;
                attrDef = repository.AddObj<ITestAnnotation.IAttrDefX>();
                annotation = repository.AddObj<ITestAnnotation>();
            });
            // 2. assign an annotation
            TransactionThrowsWithCode<IceNetRuntimeException>
            (
                () => attrDef.AssignAnnotation(null),
                1300
            );
            // The cast picks the overload taking an annotation and a name. The name is supplied,
            // yet the null annotation still yields 1300. These checks go through
            // TransactionThrowsWithCode rather than IceAssert.ThrowsWithCode.
            TransactionThrowsWithCode<IceNetRuntimeException>
            (
                () => attrDef.AssignAnnotation((ITestAnnotation)null, "annotatedObjAttrDef"),
                1300
            );
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// An annotation assigned during setup must come back as the single annotation of the
        /// attribute definition, as the same instance.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAllAnnotationsTest()
        {
            IObjType objType = null;
            ITestAnnotation annotation = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                attrDef = repository.AddObj<ITestAnnotation.IAttrDefX>();
                // Assigned in the same transaction that created it, unlike the two-transaction
                // assign test.
                attrDef.AssignAnnotation(annotation);
            });
            // 2. test
            var annotationObj = attrDef.GetAnnotations().Single();
            Assert.AreSame(annotation, annotationObj);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Builds an ITestMeta and fetches related objects with GetObj, then expects the attribute
        /// definition's annotations to be exactly the fetched ITestAnnotation.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotationsFromObjTypePackageTest()
        {
            ITestMeta testMeta = null;
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            IMeta meta = null;
            IObjAttrDef attrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                // Only ITestMeta is newly added; the attribute definition and annotation below are
                // fetched with GetObj, so the test expects them to be retrievable once the
                // ITestMeta exists.
                testMeta = repository.AddObj<ITestMeta>();
                objType = repository.GetObjType<IObjType>();
                // The IObjType.IAnnotation returned by Annotate on the ITestObjType instance is
                // not part of the expected set, which holds only annotation.
                objTypeAnnotation = repository.GetObj<ITestObjType>().Annotate<IObjType.IAnnotation>();
                meta = repository.GetObj<IMeta>();
                attrDef = repository.GetObj<ITestMeta.IAttrDefX>();
                annotation = repository.GetObj<ITestAnnotation>();
            });
            // 2. get all annotations from the package and test
            var annotations = attrDef.GetAnnotations();
            // AreEquivalent ignores order but requires the same elements in the same counts, so
            // any extra annotation fails the test.
            CollectionAssert.AreEquivalent(new[] { annotation }, annotations);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Same kind of setup as the previous test, but the query runs on the annotation itself and
        /// the expected result is the ITestMeta object.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotationsFromAnnotationTypePackageTest()
        {
            ITestMeta testMeta = null;
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            IMeta meta = null;
            ITestAnnotation annotation = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.GetObj<ITestAnnotation>();
                objType = repository.GetObjType<IObjType>();
                objTypeAnnotation = repository.GetObj<ITestObjType>().Annotate<IObjType.IAnnotation>();
                meta = repository.GetObj<IMeta>();
                attrDef = repository.GetObj<ITestMeta.IAttrDefX>();
            });
            // 2. get all annotations from the package and test
            var annotations = annotation.GetAnnotations();
            CollectionAssert.AreEquivalent(new[] { testMeta }, annotations);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Adds an IMeta.IAnnotation through Annotate on the IMeta object on top of the earlier
        /// setup, then expects the attribute definition's annotations to be exactly testMeta.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotationsFromAnnotationContainerPackageTest()
        {
            ITestMeta testMeta = null;
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            IMeta meta = null;
            IMeta.IAnnotation metaAnnotation = null;
            ITestAnnotation annotation = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.GetObj<ITestAnnotation>();
                objType = repository.GetObjType<IObjType>();
                objTypeAnnotation = repository.GetObj<ITestObjType>().Annotate<IObjType.IAnnotation>();
                meta = repository.GetObj<IMeta>();
                metaAnnotation = repository.GetObj<IMeta>().Annotate<IMeta.IAnnotation>();
                attrDef = repository.GetObj<ITestMeta.IAttrDefX>();
            });
            // 2. get all annotations from the package and test
            var annotations = attrDef.GetAnnotations();
            // This expects testMeta, whereas the object type package test expects annotation for
            // the same attrDef query.
            CollectionAssert.AreEquivalent(new[] { testMeta }, annotations);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Assigns the annotation to an IObjType.IAnnotation.IAttrDefX tied to the object type,
        /// then filters testObj's annotations by that annotation.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest()
        {
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation, a test object and an attribute definition to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
                // The attribute definition's ObjType is set to the object type, and the annotation
                // is assigned to it in the same transaction; testObj gets no direct link.
                attrDef = repository.AddObj<IObjType.IAnnotation.IAttrDefX>(x => x.ObjType = objType);
                attrDef.AssignAnnotation(annotation);
            });
            // Filtering testObj's annotations by this ITestAnnotation is expected to return
            // the assigned annotation, as a single element.
            var annotationObj = testObj.GetAnnotations(annotation).Single();
            // AreSame requires the returned element to be the same instance as annotation, not
            // merely an equal one.
            Assert.AreSame(annotation, annotationObj);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Creates an attribute definition and an IObjType.IAnnotation on the object type but
        /// assigns the ITestAnnotation nowhere, so the supertype filter must find only
        /// objTypeAnnotation.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest()
        {
            IObjType objType = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            IObjAttrDef attrDef = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. Annotation-related objects into parameters
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
                attrDef = repository.AddObj<IObjType.IAnnotation.IAttrDefX>(x => x.ObjType = objType);
                objTypeAnnotation = repository.AddObj<IObjType.IAnnotation>(x => x.ObjType = objType);
            });
            // 2. test retrieving all applied annotations filtered by the annotation supertype IAnnotation irrespective to its concrete type
            var annotationObj = testObj.GetAnnotations(pcsthudiqsrn).Single();
            // Expects objTypeAnnotation, not annotation, since annotation was added but never
            // assigned in this setup.
            Assert.AreSame(objTypeAnnotation, annotationObj);
            // 3. test retrieving all applied annotations filtered by the name of the annotation supertype IAnnotation
            var annotationObjByName = testObj.GetAnnotations(pcsthudiqsrn.Name).Single();
            Assert.AreSame(annotationObj, annotationObjByName);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Uses an attribute definition bound to the object type but makes no assignment, then
        /// filters by the unassigned annotation.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest()
        {
            IObjType objType = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation, a test object and an attribute definition to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
                attrDef = repository.AddObj<IObjType.IAnnotation.IAttrDefX>(x => x.ObjType = objType);
            });
            // The setup matches the exact-type test above but assigns no annotation, so here the
            // same call is asserted to return nothing.
            Assert.IsEmpty(testObj.GetAnnotations(annotation));
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Repeats the object-type null checks with an attribute definition and a test object
        /// present; only the last call differs from the earlier validation test.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest()
        {
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            ITestAnnotation annotation = null;
            IObjAttrDef attrDef = null;
            ITestObjType testObj = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
                attrDef = repository.AddObj<IObjType.IAnnotation.IAttrDefX>(x => x.ObjType = objType);
            });
            // 2. test validation
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((IObjType)null), 1300);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((Type)null), 1300);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(null, "Any"), 1301);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(typeof(ITestAnnotation), null), 1300);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations((ITestAnnotation)null, "Any"), 1300);
            // Passes testObj as the first argument with a null name and expects 1301, as the
            // earlier variant does with an annotation.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => objType.GetAnnotations(testObj, null), 1301);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Queries the attribute definition rather than testObj: the IAnnotation filter on attrDef
        /// is expected to return the IObjType.IAnnotation added for the same object type.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_AsBoInterface_AnnotationSupertypeTest()
        {
            IObjType objType = null;
            IObjType.IAnnotation objTypeAnnotation = null;
            ITestAnnotation annotation = null;
            ITestObjType testObj = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add new cross-referenced objects to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                objTypeAnnotation = repository.AddObj<IObjType.IAnnotation>(x => x.ObjType = objType);
                annotation = repository.AddObj<ITestAnnotation>();
                testObj = repository.AddObj<ITestObjType>();
                attrDef = repository.AddObj<IObjType.IAnnotation.IAttrDefX>(x => x.ObjType = objType);
            });
            // 2. test retrieving all applied annotations filtered by the annotation supertype IAnnotation irrespective to its concrete type
            var annotationObj = (attrDef.GetAnnotations<IAnnotation>(pcsthudiqsrn)).Single();
            Assert.AreEqual(objTypeAnnotation.Id, annotationObj.Id);
            // 3. test retrieving all applied annotations filtered by the name of the annotation supertype IAnnotation
            var annotationObjByName = (attrDef.GetAnnotations<IAnnotation>(pcsthudiqsrn.Name)).Single();
            Assert.AreSame(annotationObj, annotationObjByName);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Typed variant: attrDef is an ITestAnnotationWithAttributes.IAttrDefX and the filter asks
        /// for ITestAnnotationWithAttributes, so TestStringAttribute is read from the result
        /// without a cast.
        /// </summary>
        [Test]
        public void ObjAttrDef_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
        {
            IObjType objType = null;
            ITestAnnotationWithAttributes testAnnotation = null;
            ITestObjType testObj = null;
            IObjAttrDef attrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add new cross-referenced objects to the database
                var repository = transaction.Repository;
                objType = repository.GetObjType<IObjType>();
                testAnnotation = repository.AddObj<ITestAnnotationWithAttributes>(x => x.ObjType = objType);
                testObj = repository.AddObj<ITestObjType>();
                attrDef = repository.AddObj<ITestAnnotationWithAttributes.IAttrDefX>(x => x.ObjType = objType);
            });
            // 2. test retrieving all applied annotations filtered by a specific annotation type
            var annotationObj = (attrDef.GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn)).Single();
            Assert.AreEqual(testAnnotation.Id, annotationObj.Id);
            // As in the object variant, the setup never sets this attribute, yet the result must
            // report it as TestValue.
            Assert.AreEqual("TestValue", annotationObj.TestStringAttribute);
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// A relation attribute definition added with AddRel on a new ITestMeta reports no
        /// annotations until one is assigned.
        /// </summary>
        [Test]
        public void RelAttrDef_NoAnnotationsTest()
        {
            ITestMeta testMeta = null;
            IRelAttrDef relAttrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new relation attribute definition in the database
                var repository = transaction.Repository;
                testMeta = repository.AddObj<ITestMeta>();
                // The ITestMeta.R_IAnnotation returned by AddRel is stored through the IRelAttrDef
                // interface.
                relAttrDef = testMeta.AddRel<ITestMeta.R_IAnnotation>();
            });
            // 2. get all annotations applied to the relation attribute definition, and expect that no annotation is returned
            CollectionAssert.IsEmpty(relAttrDef.GetAnnotations());
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Like the object variant, this test has no assertion and passes when the assignment in a
        /// second transaction throws nothing.
        /// </summary>
        [Test]
        public void RelAttrDef_AssignAnnotationTest()
        {
            ITestAnnotation annotation = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create a new annotation and relation attribute definition in the database
                var repository = transaction.Repository;
                annotation = repository.AddObj<ITestAnnotation>();
                // The ITestMeta created inline is not kept; only the relation returned by AddRel
                // is used later.
                relAttrDef = repository.AddObj<ITestMeta>().AddRel<ITestMeta.R_IAnnotation>();
            });
            ExecuteTransaction(transaction =>
            {
                // 2. assign the underlying annotation object
                relAttrDef.AssignAnnotation(annotation);
            });
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Assigns through a relation attribute definition, removes in a second transaction, then
        /// checks that testMeta and the repository report nothing left.
        /// </summary>
        [Test]
        public void RelAttrDef_RemoveAnnotationTest()
        {
            ITestMeta testMeta = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            IRel.IAnnotation relAnnotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create a new annotation in the database and apply annotation to the related object
                var repository = TestRepository;
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.AddObj<ITestAnnotation>();
                relAttrDef = testMeta.AddRel<ITestMeta.R_IAnnotation>();
                // AssignAnnotation returns an IRel.IAnnotation object, kept in relAnnotation.
                relAnnotation = relAttrDef.AssignAnnotation(annotation);
            });
            ExecuteTransaction(transaction =>
            {
                // 2. release object annotation relation
                relAttrDef.RemoveAnnotation(annotation);
            });
            // 3. check release state
            CollectionAssert.IsEmpty(testMeta.GetAnnotations());
            CollectionAssert.IsEmpty(testMeta.GetAnnotations(annotation));
            CollectionAssert.IsEmpty(testMeta.GetAnnotationObjects());
            CollectionAssert.IsEmpty(TestRepository.GetAnnotated(annotation));
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// Null annotation arguments to the relation's AssignAnnotation must fail with code 1300,
        /// the same as for the object attribute definition.
        /// </summary>
        [Test]
        public void RelAttrDef_AssignAnnotation_NullArgsTest()
        {
            ITestMeta testMeta = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. prepare test
                var repository = transaction.Repository;
                testMeta = repository.AddObj<ITestMeta>();
                relAttrDef = testMeta.AddRel<ITestMeta.R_IAnnotation>();
                annotation = repository.AddObj<ITestAnnotation>();
            });
            // 2. assign an annotation
            TransactionThrowsWithCode<IceNetRuntimeException>
            (
                () => relAttrDef.AssignAnnotation(null),
                1300
            );
            TransactionThrowsWithCode<IceNetRuntimeException>
            (
                () => relAttrDef.AssignAnnotation((ITestAnnotation)null, "annotatedObjAttrDef"),
                1300
            );
            ExecuteTransaction(transaction => { });
        }

        /// <summary>
        /// The assigned annotation must be the only one returned by the relation, and the very same
        /// instance.
        /// </summary>
        [Test]
        public void RelAttrDef_GetAllAnnotationsTest()
        {
            ITestMeta testMeta = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            IRel.IAnnotation relAnnotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. add a new annotation to the database
                var repository = transaction.Repository;
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.AddObj<ITestAnnotation>();
                relAttrDef = testMeta.AddRel<ITestMeta.R_IAnnotation>();
                relAnnotation = relAttrDef.AssignAnnotation(annotation);
            });
            // 2. test
            var annotationObj = relAttrDef.GetAnnotations().Single();
            Assert.AreSame(annotation, annotationObj);
            ExecuteTransaction(transaction => { });
        }
        
        /// <summary>
        /// Adds an IMeta relation and an IMeta annotation next to a new ITestMeta, then expects the
        /// ITestMeta relation to report only the newly added ITestAnnotation.
        /// </summary>
        [Test]
        public void RelAttrDef_GetAnnotationsFromRelTypePackageTest()
        {
            IMeta meta = null;
            ITestMeta testMeta = null;
            IMeta.R_IAnnotation metaRel = null;
            IMeta.IAnnotation metaAnnotation = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                meta = repository.GetObjType<IMeta>();
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.AddObj<ITestAnnotation>();
                metaRel = repository.GetObj<IMeta>().AddRel<IMeta.R_IAnnotation>();
                metaAnnotation = repository.GetObj<IMeta>().Annotate<IMeta.IAnnotation>();
                // relAttrDef is fetched with GetObj, not created with AddRel like metaRel, so the
                // test relies on an ITestMeta.R_IAnnotation being retrievable after the steps
                // above.
                relAttrDef = repository.GetObj<ITestMeta.R_IAnnotation>();
            });
            // 2. get all annotations from the package and test
            var annotations = relAttrDef.GetAnnotations();
            // Exactly one element, annotation, must be present; the IMeta annotation from Annotate
            // must not appear.
            CollectionAssert.AreEquivalent(new[] { annotation }, annotations);
            ExecuteTransaction(transaction => { });
        }
        
        /// <summary>
        /// Setup is identical to the previous test, but relAttrDef is declared as
        /// IMeta.R_IAnnotation.
        /// </summary>
        [Test]
        public void RelAttrDef_GetAnnotationsFromAnnotationTypePackageTest()
        {
            IMeta meta = null;
            ITestMeta testMeta = null;
            IMeta.R_IAnnotation metaRel = null;
            IMeta.IAnnotation metaAnnotation = null;
            IMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                meta = repository.GetObjType<IMeta>();
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.AddObj<ITestAnnotation>();
                metaRel = repository.GetObj<IMeta>().AddRel<IMeta.R_IAnnotation>();
                metaAnnotation = repository.GetObj<IMeta>().Annotate<IMeta.IAnnotation>();
                // This assignment compiles only because the fetched ITestMeta.R_IAnnotation
                // converts implicitly to IMeta.R_IAnnotation.
                relAttrDef = repository.GetObj<ITestMeta.R_IAnnotation>();
            });
            // 2. get all annotations from the package and test
            var annotations = relAttrDef.GetAnnotations();
            // The expected result is the same single annotation as with the ITestMeta-typed
            // variable.
            CollectionAssert.AreEquivalent(new[] { annotation }, annotations);
            ExecuteTransaction(transaction => { });
        }
        
        /// <summary>
        /// A third run of the same setup, with the relation held as ITestMeta.R_IAnnotation again.
        /// </summary>
        [Test]
        public void RelAttrDef_GetAnnotationsFromAnnotationContainerPackageTest()
        {
            IMeta meta = null;
            IMeta.R_IAnnotation metaRel = null;
            IMeta.IAnnotation metaAnnotation = null;
            ITestMeta testMeta = null;
            ITestMeta.R_IAnnotation relAttrDef = null;
            ITestAnnotation annotation = null;
            ExecuteTransaction(transaction =>
            {
                // 1. create new annotations
                var repository = transaction.Repository;
                meta = repository.GetObjType<IMeta>();
                testMeta = repository.AddObj<ITestMeta>();
                annotation = repository.AddObj<ITestAnnotation>();
                metaRel = repository.GetObj<IMeta>().AddRel<IMeta.R_IAnnotation>();
                metaAnnotation = repository.GetObj<IMeta>().Annotate<IMeta.IAnnotation>();
                relAttrDef = repository.GetObj<ITestMeta.R_IAnnotation>();
            });
            // 2. get all annotations from the package and test
            var annotations = relAttrDef.GetAnnotations();
            // Asserts the same single-annotation result as the two tests above.
            CollectionAssert.AreEquivalent(new[] { annotation }, annotations);
            ExecuteTransaction(transaction => { });
        }
    }
}
