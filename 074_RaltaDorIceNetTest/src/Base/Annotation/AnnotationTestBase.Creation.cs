/*
 * Exercises annotation creation in a model repository under NUnit. Each test builds packages,
 * object types, attribute types and attribute definitions through TestRepository. Most tests add
 * pcsthudiqsrn as a supertype of an object type before calling CreateAnnotation on it, then attach
 * the annotation to an attribute type or attribute definition and store it in a chosen package.
 * The tests vary which package holds the annotation and which package depends on which, and they
 * end by destroying what they created. Setup and teardown run inside Assert.DoesNotThrow, so any
 * exception becomes a test failure, while invalid-argument cases expect IceNetException exactly.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        /// <summary>
        /// The annotation is stored in attrTypePackage, the package that also owns the annotated
        /// attribute type. The dependency runs from that package to annotationTypePackage, which
        /// owns the annotation type.
        /// </summary>
        [Test]
        public void AnnotationCreationInObjTypePackageTest()
        {
            // Locals start as null outside the lambdas so the setup closure can assign them and
            // the teardown closure can read them after the first assertion returns.
            IPackage attrTypePackage = null;
            IPackage annotationTypePackage = null;
            IObjType annotationType = null;
            IAttrType testAttrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                attrTypePackage = TestRepository.CreatePackage("AttrTypePackage", "Attribute Type Package", "", "0.0.0.0");
                annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                // The dependency is added before any type is created in either package, and the
                // same order is kept in each multi-package test.
                attrTypePackage.AddDependency(annotationTypePackage);

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                // In every test that creates an annotation, pcsthudiqsrn is added as a supertype
                // before CreateAnnotation is called on that type.
                annotationType.AddSupertype(pcsthudiqsrn);

                testAttrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", attrTypePackage);
                // CreateAnnotation takes the annotated attribute type, a name, an empty string and
                // the package that will hold the new object. Here the target is the attribute
                // type's own package, which is the dependent side.
                annotation = annotationType.CreateAnnotation(testAttrType, "testAnnotationInObjTypePackage", "", attrTypePackage);
            });

            Assert.DoesNotThrow(() =>
            {
                // Teardown destroys the dependent package before the package it depends on. The
                // same dependent-first order appears in each multi-package test.
                attrTypePackage.Destroy();
                annotationTypePackage.Destroy();
            });
        }

        /// <summary>
        /// Mirrors the previous test with the dependency reversed: annotationTypePackage depends on
        /// attrTypePackage and also receives the annotation.
        /// </summary>
        [Test]
        public void AnnotationCreationInAnnotationTypePackageTest()
        {
            IPackage attrTypePackage = null;
            IPackage annotationTypePackage = null;
            IObjType annotationType = null;
            IAttrType testAttrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                attrTypePackage = TestRepository.CreatePackage("AttrTypePackage", "Attribute Type Package", "", "0.0.0.0");
                annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                // The dependency edge now points from the annotation type's package to the
                // attribute type's package.
                annotationTypePackage.AddDependency(attrTypePackage);

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(pcsthudiqsrn);

                testAttrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", attrTypePackage);
                // Only the package argument and the name suffix differ from the previous test. The
                // annotation now lives beside its own type.
                annotation = annotationType.CreateAnnotation(testAttrType, "testAnnotationInAnnotationTypePackage", "",
                    annotationTypePackage);
            });

            Assert.DoesNotThrow(() =>
            {
                // annotationTypePackage is the dependent package here, so it is destroyed first.
                annotationTypePackage.Destroy();
                attrTypePackage.Destroy();
            });
        }

        /// <summary>
        /// Uses a third package that owns neither type and depends on both. The annotation is
        /// stored there, while the two type packages have no dependency between them.
        /// </summary>
        [Test]
        public void AnnotationCreationInContainerPackageTest()
        {
            IPackage attrTypePackage = null;
            IPackage annotationTypePackage = null;
            IPackage annotationContainerPackage = null;
            IObjType annotationType = null;
            IAttrType testAttrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                attrTypePackage = TestRepository.CreatePackage("AttrTypePackage", "Attribute Type Package", "", "0.0.0.0");
                annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                annotationContainerPackage = TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "",
                    "0.0.0.0");
                // Both dependency edges start at the container package, and no edge links
                // attrTypePackage and annotationTypePackage directly.
                annotationContainerPackage.AddDependency(attrTypePackage);
                annotationContainerPackage.AddDependency(annotationTypePackage);

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(pcsthudiqsrn);

                testAttrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", attrTypePackage);
                annotation = annotationType.CreateAnnotation(testAttrType, "testAnnotationInContainerPackage", "",
                    annotationContainerPackage);
            });

            Assert.DoesNotThrow(() =>
            {
                // The container, the only package with dependencies, is destroyed first, followed
                // by the two type packages that do not depend on each other.
                annotationContainerPackage.Destroy();
                attrTypePackage.Destroy();
                annotationTypePackage.Destroy();
            });
        }

        /// <summary>
        /// Creates two distinct annotation types in one package and gives each an annotation on the
        /// same attribute type. Both annotations use the name "testAnnotation", so setup passes
        /// only if the repository accepts that repeated name across different annotation types.
        /// </summary>
        [Test]
        public void GetAnnotationsTest2()
        {
            IPackage package = null;
            IAttrType attrType = null;
            IObjType annotationTypeToFind = null;
            IObject annotationToFind = null;
            IObjType annotationTypeToSkip = null;
            IObject annotationToSkip = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                // One attribute type is shared by both annotations, and it is created before
                // either annotation type.
                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);

                annotationTypeToFind = TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, package);
                annotationTypeToFind.AddSupertype(pcsthudiqsrn);
                annotationToFind = annotationTypeToFind.CreateAnnotation(attrType, "testAnnotation", "", package);

                annotationTypeToSkip = TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false,
                    package);
                annotationTypeToSkip.AddSupertype(pcsthudiqsrn);
                // This annotation has the same target and the same name as annotationToFind; only
                // its annotation type differs.
                annotationToSkip = annotationTypeToSkip.CreateAnnotation(attrType, "testAnnotation", "", package);
            });

            // Only the package is destroyed here, so this call runs while both annotation types
            // and both annotations were created inside it.
            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Single-package baseline: the annotation type, attribute type and annotation all live in
        /// one package, and no dependency is added.
        /// </summary>
        [Test]
        public void GetAnnotationsTest3()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrType attrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);

                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Checks argument validation on GetAnnotations. annotationType and annotationTypeName are
        /// never assigned inside the setup lambda, so both stay null for the checks below.
        /// </summary>
        [Test]
        public void GetAnnotationsTestInvalidArgs()
        {
            IPackage package = null;
            IAttrType attrType = null;
            IObjType annotationType = null;
            string annotationTypeName = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
            });

            // NUnit's Assert.Throws<T> requires the exact exception type. An
            // ArgumentNullException, or a subclass of IceNetException, would fail these checks.
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations(annotationType));
            // A null name and an empty name are checked separately, in addition to a null type.
            // That gives three inputs for each overload.
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations(annotationTypeName));
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations(string.Empty));
            // The generic IAnnotation overloads must reject the same three inputs as the
            // non-generic ones, making six cases in total.
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations<IAnnotation>(annotationType));
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations<IAnnotation>(annotationTypeName));
            Assert.Throws<IceNetException>(() => attrType.GetAnnotations<IAnnotation>(string.Empty));

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Builds an attribute type that carries exactly one annotation of a type derived from
        /// pcsthudiqsrn. Only setup and teardown are asserted.
        /// </summary>
        [Test]
        public void IsAnnotatedTestYes()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrType attrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);

                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Negative counterpart of IsAnnotatedTestYes: the object type gets no pcsthudiqsrn
        /// supertype and no annotation is created, so the attribute type stays unannotated.
        /// </summary>
        [Test]
        public void IsAnnotatedTestNo2()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrType attrType = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);

                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Gives the annotation type its own string attribute definition, then sets a value on the
        /// created annotation.
        /// </summary>
        [Test]
        public void AnnotationWithAttributesTest()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrType attrType = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);
                // The value type of the annotation's attribute is a separate attribute type from
                // the one being annotated, although both are String and live in the same package.
                var stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                // The attribute definition is declared on the annotation type before
                // CreateAnnotation and SetAttrValue run. SetAttrValue later refers to it by name.
                annotationType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", stringAttrType);

                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
                // SetAttrValue names the attribute through two strings that match the declarations
                // above: "TestAnnotationWithAttributes" is the annotation type's name and
                // "TestStringAttribute" is the attribute definition's name. Renaming either
                // declaration requires changing this call too.
                annotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", "TestValue");
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Builds only an object type with one attribute definition in a single package and creates
        /// no annotation. It checks that this setup and its teardown succeed.
        /// </summary>
        [Test]
        public void AnnotationCreationInPackageWithoutDependenciesTest()
        {
            IPackage package = null;
            IAttrDef attrDef = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with no annotations assigned", false, package);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Annotates an attribute definition rather than an attribute type, then reads the
        /// annotations back from attrDef inside the same no-throw block.
        /// </summary>
        [Test]
        public void AnnotationCreationInPackageWithDependenciesTest()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrDef attrDef = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);
                var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            });

            Assert.DoesNotThrow(() =>
            {
                var annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
                // CollectionAssert.AreEquivalent ignores order but compares elements and counts.
                // attrDef.GetAnnotations() must therefore return exactly this one annotation and
                // nothing else.
                CollectionAssert.AreEquivalent(new[] { annotation }, attrDef.GetAnnotations());
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Same setup as the previous test, but the read-back check runs outside any DoesNotThrow
        /// block. The annotation is also destroyed on its own before its package.
        /// </summary>
        [Test]
        public void AnnotationCreationWithExistingAttrDefTest()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrDef attrDef = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);
                var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
            });

            // A mismatch here fails the test directly as an assertion, rather than as an exception
            // reported by DoesNotThrow.
            CollectionAssert.AreEquivalent(new[] { annotation }, attrDef.GetAnnotations());

            // The annotation's own Destroy must return without error before package teardown runs.
            Assert.DoesNotThrow(() => annotation.Destroy());

            // Package teardown then runs after the annotation it contained has already been
            // destroyed.
            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Checks that CreateAnnotation rejects a null target and a null package with exactly
        /// IceNetException.
        /// </summary>
        [Test]
        public void AnnotationCreationInPackageWithoutDependenciesFailureTest1()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IAttrDef attrDef = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);
                var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            });

            // Each call sets one argument to null while the others stay valid, so each case
            // isolates a single argument.
            Assert.Throws<IceNetException>(() => annotationType.CreateAnnotation(null, "testAnnotation", "", package));
            Assert.Throws<IceNetException>(() => annotationType.CreateAnnotation(attrDef, "testAnnotation", "", null));

            // Cleanup runs only after both Throws checks have passed.
            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Annotates an attribute definition with every element in one package; only setup and
        /// teardown are asserted.
        /// </summary>
        [Test]
        public void AnnotationCreationOnAttrDefTest()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IObjType objectType = null;
            IAttrDef attrDef = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(pcsthudiqsrn);
                objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, package);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
            });

            Assert.DoesNotThrow(() => package.Destroy());
        }

        /// <summary>
        /// Attribute-definition version of the object-type-package layout. objTypePackage owns the
        /// object type, its attribute type and the annotation, and it depends on
        /// annotationTypePackage.
        /// </summary>
        [Test]
        public void AttrDefAnnotationCreationInObjTypePackageTest()
        {
            IPackage objTypePackage = null;
            IPackage annotationTypePackage = null;
            IObjType annotationType = null;
            IObjType objectType = null;
            IAttrDef attrDef = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                objTypePackage = TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
                annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                objTypePackage.AddDependency(annotationTypePackage);

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(pcsthudiqsrn);

                objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);
                // The attribute type lives in objTypePackage with the object type, so only the
                // annotation type sits in a different package.
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", objTypePackage);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                // The annotation is placed in the dependent package, the one that owns the
                // annotated attribute definition.
                annotation = annotationType.CreateAnnotation(attrDef, "testAnnotationInObjTypePackage", "", objTypePackage);
            });

            Assert.DoesNotThrow(() =>
            {
                // objTypePackage depends on annotationTypePackage, so it is destroyed first.
                objTypePackage.Destroy();
                annotationTypePackage.Destroy();
            });
        }

        /// <summary>
        /// Reverse layout: annotationTypePackage depends on objTypePackage and receives the
        /// annotation on the attribute definition.
        /// </summary>
        [Test]
        public void AttrDefAnnotationCreationInAnnotationTypePackageTest()
        {
            IPackage objTypePackage = null;
            IPackage annotationTypePackage = null;
            IObjType annotationType = null;
            IObjType objectType = null;
            IAttrDef attrDef = null;
            IObject annotation = null;

            Assert.DoesNotThrow(() =>
            {
                objTypePackage = TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
                annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                // The dependency edge now points from the annotation type's package to the package
                // that owns the object type and its attribute definition.
                annotationTypePackage.AddDependency(objTypePackage);

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(pcsthudiqsrn);

                objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);
                var attrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", objTypePackage);
                attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                // The annotation is stored beside its own type, in the dependent package, rather
                // than beside the annotated attribute definition.
                annotation = annotationType.CreateAnnotation(attrDef, "testAnnotationInAnnotationTypePackage", "", annotationTypePackage);
            });

            Assert.DoesNotThrow(() =>
            {
                // annotationTypePackage is the dependent package in this layout, so it is
                // destroyed before objTypePackage.
                annotationTypePackage.Destroy();
                objTypePackage.Destroy();
            });
        }
    }
}
