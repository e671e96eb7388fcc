/*
 * Builds the fixtures the annotation tests in AnnotationTestBase run against. Most nested scope
 * classes create a package in the base's TestRepository, fill it with object types, relationship
 * or attribute types and annotations, and expose them through public fields. For the scopes with a
 * test field, the caller assigns that field, calls Setup, runs an action method or its own
 * assertions against the fields, and finally calls Cleanup or the Destroy methods. Most action
 * methods take no parameters, return void and discard any result, so they match NUnit's
 * TestDelegate shape. Each scope shares state only through its own fields and the repository it
 * reaches.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Annotation {
    public abstract partial class AnnotationTestBase {
        #region Private members

        private sealed partial class wptobgybhdic {
            /// <summary>
            /// Builds the same fixture as AnnotationScope, but into tmbfwchkyqoi, tmbfwchkyqok,
            /// tmbfwchkyqol and tmbfwchkyqom, taking the repository and ANNOTATION_TYPE from
            /// tmbfwchkyqoj, which must be assigned before this runs. Each step uses an earlier
            /// result: the package is passed to every later Create call and the relationship type
            /// becomes the annotation's target, so the steps cannot be reordered.
            /// </summary>
            internal void Setup() {
                tmbfwchkyqoi = tmbfwchkyqoj.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                tmbfwchkyqok = tmbfwchkyqoj.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, tmbfwchkyqoi);
                // The supertype is added before this type creates the annotation;
                // PlainObjTypeScope leaves this step out.
                tmbfwchkyqok.AddSupertype(tmbfwchkyqoj.ANNOTATION_TYPE);
                tmbfwchkyqol = tmbfwchkyqoj.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, tmbfwchkyqoi);
                tmbfwchkyqom = tmbfwchkyqok.CreateAnnotation(tmbfwchkyqol, "testAnnotation", "", tmbfwchkyqoi);
            }
            /// <summary>
            /// Destroys only the annotation and leaves the package and types in place, so a test
            /// can remove the annotation on its own; Setup must have run first.
            /// </summary>
            internal void DestroyAnnotation() {
                tmbfwchkyqom.Destroy();
            }
            /// <summary>
            /// Kept apart from DestroyAnnotation so a test chooses whether the annotation is
            /// destroyed before the package or together with it.
            /// </summary>
            internal void DestroyPackage() {
                tmbfwchkyqoi.Destroy();
            }
        }

        /// <summary>
        /// Prepares a valid annotation type, relationship type and package but creates no
        /// annotation, so each Create method below sets exactly one argument to null while the
        /// others stay valid.
        /// </summary>
        private sealed class NullParameterScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IRelType relType;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
            }
            /// <summary>
            /// Only the target is null; the result is discarded, so only the call's effect or
            /// exception can be observed.
            /// </summary>
            internal void CreateWithNullTarget() {
                annotationType.CreateAnnotation(null, "testAnnotation", "", package);
            }
            /// <summary>
            /// Mirror of CreateWithNullTarget: the relationship type is valid and only the package
            /// argument is null.
            /// </summary>
            internal void CreateWithNullPackage() {
                annotationType.CreateAnnotation(relType, "testAnnotation", "", null);
            }
            /// <summary>
            /// No annotation exists here unless one of the Create calls above succeeded.
            /// </summary>
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Smallest complete fixture: one package holding an annotation type, a relationship type
        /// and one annotation targeting it, all reachable through the fields after Setup.
        /// </summary>
        private sealed class AnnotationScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            /// <summary>
            /// The test field must be assigned before Setup, since every step goes through
            /// test.TestRepository or test.ANNOTATION_TYPE.
            /// </summary>
            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                annotation = annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Splits the fixture across two packages and places the annotation in the package that
        /// holds its target relationship type. That package is made to depend on the package
        /// holding the annotation type.
        /// </summary>
        private sealed class AnnotationInTargetPackageScope {
            public IPackage relTypePackage;
            public AnnotationTestBase test;
            public IPackage annotationTypePackage;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                relTypePackage = test.TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");
                annotationTypePackage = test.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                // The dependency points from relTypePackage, which will also hold the annotation,
                // to annotationTypePackage, which holds the annotation type. It is added before
                // any type is created in either package.
                relTypePackage.AddDependency(annotationTypePackage);
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, relTypePackage);
                // The annotation is placed in relTypePackage alongside its target, not in the
                // package of its own type.
                annotation = annotationType.CreateAnnotation(relType, "testAnnotationInObjTypePackage", "", relTypePackage);
            }
            /// <summary>
            /// The dependent package is destroyed before the package it depends on, reversing the
            /// dependency added in Setup. The other two multi-package scopes follow the same rule
            /// for their own dependency directions.
            /// </summary>
            internal void Cleanup() {
                relTypePackage.Destroy();
                annotationTypePackage.Destroy();
            }
        }

        /// <summary>
        /// Same two packages as AnnotationInTargetPackageScope, but the dependency is reversed and
        /// the annotation goes into the annotation type's package instead of the target's.
        /// </summary>
        private sealed class AnnotationInAnnotationTypePackageScope {
            public IPackage relTypePackage;
            public AnnotationTestBase test;
            public IPackage annotationTypePackage;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                relTypePackage = test.TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");
                annotationTypePackage = test.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                // Here annotationTypePackage depends on relTypePackage, matching the placement of
                // the annotation next to its type.
                annotationTypePackage.AddDependency(relTypePackage);
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, relTypePackage);
                // The annotation lives in annotationTypePackage with its type, while its target
                // relType lives in relTypePackage, the package that annotationTypePackage depends
                // on.
                annotation = annotationType.CreateAnnotation(relType, "testAnnotationInAnnotationTypePackage", "", annotationTypePackage);
            }
            internal void Cleanup() {
                // annotationTypePackage carries both the dependency and the annotation, so it is
                // destroyed before relTypePackage.
                annotationTypePackage.Destroy();
                relTypePackage.Destroy();
            }
        }

        /// <summary>
        /// Uses a third package that holds only the annotation and depends on both the relationship
        /// type's package and the annotation type's package. Those two packages do not depend on
        /// each other.
        /// </summary>
        private sealed class AnnotationInContainerPackageScope {
            public IPackage relTypePackage;
            public AnnotationTestBase test;
            public IPackage annotationTypePackage;
            public IPackage containerPackage;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                relTypePackage = test.TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");
                annotationTypePackage = test.TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
                containerPackage = test.TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "", "0.0.0.0");
                // Both dependencies are added to containerPackage. relTypePackage and
                // annotationTypePackage receive none, so the container is the only package here
                // with dependencies.
                containerPackage.AddDependency(relTypePackage);
                containerPackage.AddDependency(annotationTypePackage);
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, relTypePackage);
                annotation = annotationType.CreateAnnotation(relType, "testAnnotationInContainerPackage", "", containerPackage);
            }
            internal void Cleanup() {
                // containerPackage is destroyed first because it holds all the dependencies. No
                // dependency links the remaining two, so Setup adds no constraint on their
                // relative order.
                containerPackage.Destroy();
                relTypePackage.Destroy();
                annotationTypePackage.Destroy();
            }
        }

        /// <summary>
        /// Creates two annotations that differ only in their annotation type. Both target the same
        /// relType, share the name testAnnotation and live in the same package. A lookup that
        /// returns annotationToFind but not annotationToSkip must therefore be telling them apart
        /// by type.
        /// </summary>
        private sealed class FindAnnotationsScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IRelType relType;
            public IObjType annotationTypeToFind;
            public IObject annotationToFind;
            public IObjType annotationTypeToSkip;
            public IObject annotationToSkip;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                // Created before both annotation types because both annotations below use it as
                // their target.
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                annotationTypeToFind = test.TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, package);
                annotationTypeToFind.AddSupertype(test.ANNOTATION_TYPE);
                annotationToFind = annotationTypeToFind.CreateAnnotation(relType, "testAnnotation", "", package);
                annotationTypeToSkip = test.TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, package);
                annotationTypeToSkip.AddSupertype(test.ANNOTATION_TYPE);
                annotationToSkip = annotationTypeToSkip.CreateAnnotation(relType, "testAnnotation", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Same single-annotation fixture as AnnotationScope. The annotation field gives a test the
        /// object to remove, and Cleanup still destroys the whole package afterwards.
        /// </summary>
        private sealed class AnnotationRemovalScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                annotation = annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Wraps a test action so it is handed to the test base's ExecuteTransaction; test and
        /// action must be assigned before Execute.
        /// </summary>
        private sealed class TransactionScope<TException> where TException : IceNetException {
            public AnnotationTestBase test;
            public TestDelegate action;
            public Transactional transaction;

            internal void Execute() {
                // The ?? assignment creates the Transactional delegate on the first Execute and
                // caches it in transaction, so repeated calls pass the same instance. If a caller
                // assigned transaction beforehand, that delegate is used instead, and action runs
                // only if that delegate calls InvokeAction.
                test.ExecuteTransaction(transaction ?? (transaction = new Transactional(InvokeAction)));
            }
            /// <summary>
            /// Adapts the NUnit TestDelegate to the Transactional delegate; a null action throws
            /// NullReferenceException when this runs.
            /// </summary>
            internal void InvokeAction() {
                action();
            }
        }

        /// <summary>
        /// Creates an object type without adding ANNOTATION_TYPE as a supertype, unlike the other
        /// scopes and despite the type's name. This gives tests a type lacking that supertype to
        /// use alongside relType.
        /// </summary>
        private sealed class PlainObjTypeScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType objType;
            public IRelType relType;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                objType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Creates only a package and a relationship type with no annotations. Setup never sets
        /// annotationType or annotationTypeName, so the caller decides what each query passes, and
        /// both stay null if left unassigned.
        /// </summary>
        private sealed class GetAnnotationsScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IRelType relType;
            public IObjType annotationType;
            public string annotationTypeName;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
            }
            /// <summary>
            /// Passes annotationType as it stands and discards the result, so only an exception
            /// from the call is observable.
            /// </summary>
            internal void GetByType() {
                relType.GetAnnotations(annotationType);
            }
            internal void GetByName() {
                relType.GetAnnotations(annotationTypeName);
            }
            /// <summary>
            /// Kept separate from GetByName so the empty-string case can be run whatever
            /// annotationTypeName holds.
            /// </summary>
            internal void GetByEmptyName() {
                relType.GetAnnotations("");
            }
            /// <summary>
            /// The generic overloads repeat the three queries with IAnnotation as the type argument
            /// and take the same inputs.
            /// </summary>
            internal void GetGenericByType() {
                relType.GetAnnotations<IAnnotation>(annotationType);
            }
            internal void GetGenericByName() {
                relType.GetAnnotations<IAnnotation>(annotationTypeName);
            }
            internal void GetGenericByEmptyName() {
                relType.GetAnnotations<IAnnotation>("");
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Same fixture as AnnotationScope: Setup creates one annotation on relType, so a query on
        /// relType has a single expected result.
        /// </summary>
        private sealed class SingleAnnotationScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                annotation = annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Adds a string attribute definition to the annotation type and sets a value on the
        /// created annotation, giving tests an annotation with an attribute value to read back.
        /// </summary>
        private sealed class AttributesScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IRelType relType;
            public IObject annotation;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                // The attribute type is kept only in a local and is created in the same package as
                // the annotation type.
                IAttrType attrType = test.TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", AttrValueType.String, "", "", package);
                // Defined before the annotation is created, so SetAttrValue below refers to an
                // attribute already defined on the type.
                annotationType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", attrType);
                relType = test.TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                annotation = annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
                // Both strings repeat names given above. TestAnnotationWithAttributes is the type
                // name passed to CreateObjType, and TestStringAttribute is the definition name
                // passed to CreateAttrDef, so renaming either there means changing it here too.
                annotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", "TestValue");
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Minimal fixture: a package with one string attribute type and no annotation type,
        /// annotation or relationship type.
        /// </summary>
        private sealed class AttrTypeScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IAttrType attrType;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                attrType = test.TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Prepares an annotation type and an attribute type but leaves creating the annotation to
        /// CreateAndCheck. The annotation created there is therefore the only one Setup puts on
        /// attrType.
        /// </summary>
        private sealed class AttrTypeTargetScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IAttrType attrType;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                attrType = test.TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
            }
            internal void CreateAndCheck() {
                IObject annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
                // AreEquivalent ignores order but requires the same count, so this checks that
                // attrType reports exactly the one annotation just created.
                CollectionAssert.AreEquivalent(new IObject[] { annotation }, attrType.GetAnnotations());
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Attribute-type counterpart of wptobgybhdic: one annotation on attrType, with the
        /// annotation and the package destroyed by separate methods so tests control the order.
        /// </summary>
        private sealed class AttrTypeAnnotationScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IAttrType attrType;
            public IObject annotation;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                attrType = test.TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
            }
            internal void DestroyAnnotation() {
                annotation.Destroy();
            }
            internal void DestroyPackage() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Attribute-type counterpart of NullParameterScope: no annotation is created, and each
        /// Create method nulls exactly one argument.
        /// </summary>
        private sealed class AttrTypeNullParameterScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IAttrType attrType;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                attrType = test.TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
            }
            internal void CreateWithNullTarget() {
                annotationType.CreateAnnotation(null, "testAnnotation", "", package);
            }
            internal void CreateWithNullPackage() {
                annotationType.CreateAnnotation(attrType, "testAnnotation", "", null);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        /// <summary>
        /// Attribute-type counterpart of SingleAnnotationScope, with the one annotation created on
        /// attrType instead of a relationship type.
        /// </summary>
        private sealed class AttrTypeSingleAnnotationScope {
            public IPackage package;
            public AnnotationTestBase test;
            public IObjType annotationType;
            public IAttrType attrType;
            public IObject annotation;

            internal void Setup() {
                package = test.TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                annotationType = test.TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(test.ANNOTATION_TYPE);
                attrType = test.TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotation = annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
            }
            internal void Cleanup() {
                package.Destroy();
            }
        }

        private sealed partial class wptobgybhdiu {
            /// <summary>
            /// Two packages, the test base, an object type, an attribute type and an object. This
            /// is the same field layout as AnnotationInTargetPackageScope, with IAttrType in place
            /// of IRelType.
            /// </summary>
            public IPackage evbfwhbbgoui;
            public AnnotationTestBase evbfwhbbgouj;
            public IPackage evbfwhbbgouk;
            public IObjType evbfwhbbgoul;
            public IAttrType evbfwhbbgoum;
            public IObject evbfwhbbgoun;
        }
        #endregion
    }
}
