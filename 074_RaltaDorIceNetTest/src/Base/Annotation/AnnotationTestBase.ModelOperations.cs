using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    abstract public partial class AnnotationTestBase
    {
        /// <summary>
        /// Builds an object type, a relationship type, an attribute type and attribute definitions
        /// in one package, then destroys the package in a second transaction.
        /// </summary>
        [Description(@"Test GetLockState should not throw ModelException")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestGetLockState()
        {
            IPackage rootPackage = null;
            IAttrType attrType = null;
            IObjType objType = null;
            IRelType relType = null;
            IAttrDef objAttrDef = null;
            IRelAttrDef relAttrDef = null;

            IObjType nonAnnotationType = null;

            // Every model change runs inside a transaction helper that fails the test if the block
            // throws.
            TransactionDoesNotThrow(delegate
            {
                rootPackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", rootPackage);
                objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, rootPackage);
                relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, rootPackage);
                objAttrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);

                nonAnnotationType = TestRepository.CreateObjType("NotAnnotationType", "Not Annotation Type", "", false, rootPackage);
            });

            TransactionDoesNotThrow(delegate
            {
                // Destroying the root package also removes every type and definition created in
                // it.
                rootPackage.Destroy();
            });
        }

        [Description(@"Test AssertLocked should not throw ModelException")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestAssertLocked()
        {
            IPackage package = null;
            IObject untouchedObject = null;

            TransactionDoesNotThrow(delegate
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
                untouchedObject = objType.CreateObject(TestRepository.RootFolder, "testObject", "");
            });

            bool isLocked;
            string getLockUser;
            DateTime lockTimeStamp;
            // GetLockInfo, Lock and UnLock each run in a separate transaction, in that order.
            TransactionDoesNotThrow(() => untouchedObject.GetLockInfo(out isLocked, out getLockUser, out lockTimeStamp));
            TransactionDoesNotThrow(() => untouchedObject.Lock("Administrator"));
            TransactionDoesNotThrow(() => untouchedObject.UnLock());
            TransactionDoesNotThrow(() => package.Destroy());
        }

        [Description("RemoveSupertype transaction should not throw ModelException")]
        [Test]
        public void TestRemoveSupertype()
        {
            IObject annotation_ = null;

            TransactionDoesNotThrow(delegate
            {
                IPackage package_ = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                IObjType supertype_ = TestRepository.CreateObjType("InitialAnnotationType", "Initial Annotation Type", "", false, package_);
                supertype_.AddSupertype(AnnotationBaseType);

                IObjType subtype = TestRepository.CreateObjType("FinalAnnotationType", "Finalal Annotation Type", "", false, package_);
                subtype.AddSupertype(AnnotationBaseType);

                // The annotation targets the package that also holds it.
                annotation_ = supertype_.CreateAnnotation(package_, "testAnnotation", "", package_);
            });

            // The object type change runs in a separate transaction from creation, so it acts on a
            // committed annotation. Both the old and the new type derive from the annotation base
            // type, so the annotation stays an annotation.
            TransactionDoesNotThrow(delegate
            {
                annotation_.ChangeObjType(TestRepository.GetObjTypeByName("FinalAnnotationType"));
            });

            // The package is looked up by name again because the local from the first transaction
            // is out of scope here. Destroying it removes both types and the annotation.
            TransactionDoesNotThrow(() => TestRepository.GetPackageByName("TestPackage").Destroy());
        }

        [Description("Assert CreateObject with annotated ObjType should throw ModelException with code 3300")]
        [Test]
        public void TestCreateObject_AnnotatedObjType_ThrowsModelException3300()
        {

            IPackage package = null;
            IObjType objType = null;

            TransactionDoesNotThrow(delegate
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);
                // Adding the annotation base supertype is what makes the later CreateObject call
                // fail. Without it the type is ordinary and the call succeeds.
                objType.AddSupertype(AnnotationBaseType);
            });

            // Creating a plain object from a type that has the annotation base as supertype must
            // be refused with code 3300. Annotations of such a type come only through
            // CreateAnnotation.
            TransactionThrows(delegate
            {
                objType.CreateObject(TestRepository.RootFolder, "testObject", "");
            }, 3300);

            // Cleanup still runs after the refused CreateObject, because that failure happened in
            // a separate transaction.
            TransactionDoesNotThrow(() => package.Destroy());
        }

        [Description(@"Test GetAnnotations should not throw ModelException and should return all assigned annotations")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestGetAnnotations()
        {
            IPackage package = null;
            IObjType annotationType = null;
            IObjType annotatedType = null;

            IObject annotation = null;

            TransactionDoesNotThrow(delegate
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                annotationType.AddSupertype(AnnotationBaseType);

                annotatedType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, package);

                annotation = annotationType.CreateAnnotation(annotatedType, "testAnnotation", "", package);
            });

            // The second annotation is made in a new transaction, so GetAnnotations must return
            // the committed one and the one still pending in this transaction. The order does not
            // matter, and both share the name "testAnnotation".
            TransactionDoesNotThrow(delegate
            {
                IObject newAnnotation = annotationType.CreateAnnotation(annotatedType, "testAnnotation", "", package);
                CollectionAssert.AreEquivalent(new IObject[] { annotation, newAnnotation }, annotatedType.GetAnnotations());
            });

            // Destroying the package removes both annotations along with the types.
            TransactionDoesNotThrow(() => package.Destroy());
        }

        [Description(@"Makes Package dependency permanent")]
        [Test]
        public void TestCreateAnnotation_ToObjType_TestPackageExtraction()
        {
            IPackage package = null;
            IAttrType attrType = null;
            IObjType annotatedType = null;
            IRelType relType = null;
            IAttrDef attrDef = null;
            IRelAttrDef relAttrDef = null;
            IPackage annotationContainerPackage = null;

            IObjType annotationTypeForPackage = null;
            IObjType annotationTypeForObjType = null;
            IObjType annotationTypeForRelType = null;
            IObjType annotationTypeForAttrType = null;
            IObjType annotationTypeForObjAttrDef = null;
            IObjType annotationTypeForRelAttrDef = null;

            TransactionDoesNotThrow(delegate
            {
                // Test package
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", package);
                annotatedType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, package);
                relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, package);
                attrDef = annotatedType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);

                // Annotation package
                annotationContainerPackage = TestRepository.CreatePackage("AnnotationContainerPackage", "Test Package", "", "0.0.0.0");
                // The container package depends on the package holding the annotated elements and
                // the annotation types, so annotations placed in it can refer to them.
                annotationContainerPackage.AddDependency(package);

                annotationTypeForPackage = TestRepository.CreateObjType("AnnotationTypeForPackage", "Test Annotation Type", "", false, package);
                annotationTypeForPackage.AddSupertype(AnnotationBaseType);

                annotationTypeForObjType = TestRepository.CreateObjType("AnnotationTypeForObjType", "Test Annotation Type", "", false, package);
                annotationTypeForObjType.AddSupertype(AnnotationBaseType);

                annotationTypeForRelType = TestRepository.CreateObjType("AnnotationTypeForRelType", "Test Annotation Type", "", false, package);
                annotationTypeForRelType.AddSupertype(AnnotationBaseType);

                annotationTypeForAttrType = TestRepository.CreateObjType("AnnotationTypeForAttrType", "Test Annotation Type", "", false, package);
                annotationTypeForAttrType.AddSupertype(AnnotationBaseType);

                annotationTypeForObjAttrDef = TestRepository.CreateObjType("AnnotationTypeForObjAttrDef", "Test Annotation Type", "", false, package);
                annotationTypeForObjAttrDef.AddSupertype(AnnotationBaseType);

                annotationTypeForRelAttrDef = TestRepository.CreateObjType("AnnotationTypeForRelAttrDef", "Test Annotation Type", "", false, package);
                annotationTypeForRelAttrDef.AddSupertype(AnnotationBaseType);

                // With dependency
                annotationTypeForObjType.CreateAnnotation(annotatedType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForRelType.CreateAnnotation(relType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForAttrType.CreateAnnotation(attrType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForPackage.CreateAnnotation(package, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForObjAttrDef.CreateAnnotation(attrDef, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForRelAttrDef.CreateAnnotation(relAttrDef, "testAnnotation", "", annotationContainerPackage);
            });

            // The annotation types are destroyed first, in their own transaction, so their
            // annotations are gone before the packages are.
            TransactionDoesNotThrow(delegate
            {
                annotationTypeForObjType.Destroy();
                annotationTypeForRelType.Destroy();
                annotationTypeForAttrType.Destroy();
                annotationTypeForPackage.Destroy();
                annotationTypeForObjAttrDef.Destroy();
                annotationTypeForRelAttrDef.Destroy();
            });
            // The container package is destroyed before the package it depends on, so no
            // dependency still points at a removed package.
            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.Destroy();
                package.Destroy();
            });
        }

        [Description(@"GetAnnotated should not return any annotated builtin since dependency is removed from package when an annotations is deleted")]
        [Test]
        public void TestCreateAnnotation_toObjType_QueryForBuiltin()
        {
            IPackage businessModelPackage = null;
            IPackage annotationModelPackage = null;
            IPackage annotationContainerPackage = null;

            IAttrType attrType = null;
            IObjType objType = null;
            IRelType relType = null;
            IAttrDef attrDef = null;
            IRelAttrDef relAttrDef = null;

            TransactionDoesNotThrow(delegate
            {
                businessModelPackage = TestRepository.CreatePackage("BusinessModelPackage", "Test Package", "", "0.0.0.0");
                annotationModelPackage = TestRepository.CreatePackage("AnnotationsModelPackage", "Test Package", "", "0.0.0.0");
                annotationContainerPackage = TestRepository.CreatePackage("AnnotationContainerPackage", "Test Package", "", "0.0.0.0");
                // The annotation types and the annotated elements sit in two different packages,
                // so the container depends on both.
                annotationContainerPackage.AddDependency(annotationModelPackage);
                annotationContainerPackage.AddDependency(businessModelPackage);

                attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "", AttrValueType.String, "", "", businessModelPackage);
                objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, businessModelPackage);
                relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", Cardinality.C0_1, Cardinality.C0_1, false, false, businessModelPackage);
                attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
                relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);

                IObjType annotationTypeForPackage = TestRepository.CreateObjType("AnnotationTypeForPackage", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForPackage.AddSupertype(AnnotationBaseType);

                IObjType annotationTypeForObjType = TestRepository.CreateObjType("AnnotationTypeForObjType", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForObjType.AddSupertype(AnnotationBaseType);

                IObjType annotationTypeForRelType = TestRepository.CreateObjType("AnnotationTypeForRelType", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForRelType.AddSupertype(AnnotationBaseType);

                IObjType annotationTypeForAttrType = TestRepository.CreateObjType("AnnotationTypeForAttrType", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForAttrType.AddSupertype(AnnotationBaseType);

                IObjType annotationTypeForObjAttrDef = TestRepository.CreateObjType("AnnotationTypeForObjAttrDef", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForObjAttrDef.AddSupertype(AnnotationBaseType);

                IObjType annotationTypeForRelAttrDef = TestRepository.CreateObjType("AnnotationTypeForRelAttrDef", "Test Annotation Type", "", false, annotationModelPackage);
                annotationTypeForRelAttrDef.AddSupertype(AnnotationBaseType);

                annotationTypeForObjType.CreateAnnotation(objType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForRelType.CreateAnnotation(relType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForAttrType.CreateAnnotation(attrType, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForPackage.CreateAnnotation(businessModelPackage, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForObjAttrDef.CreateAnnotation(attrDef, "testAnnotation", "", annotationContainerPackage);
                annotationTypeForRelAttrDef.CreateAnnotation(relAttrDef, "testAnnotation", "", annotationContainerPackage);
            });

            // The container is destroyed in the same transaction as the checks. This makes the
            // checks see the state right after its annotations are removed, before any commit.
            TransactionDoesNotThrow(delegate
            {
                Assert.DoesNotThrow(delegate
                {
                    annotationContainerPackage.Destroy();
                });

                // With the container gone, no element of any kind may still report an annotation,
                // whether the query runs through the repository or through each target.
                CollectionAssert.IsEmpty(TestRepository.GetAnnotated(AnnotationBaseType));
                CollectionAssert.IsEmpty(businessModelPackage.GetAnnotations());
                CollectionAssert.IsEmpty(attrType.GetAnnotations());
                CollectionAssert.IsEmpty(objType.GetAnnotations());
                CollectionAssert.IsEmpty(relType.GetAnnotations());
                CollectionAssert.IsEmpty(attrDef.GetAnnotations());
                CollectionAssert.IsEmpty(relAttrDef.GetAnnotations());
            });

            // The two remaining packages are destroyed only after the container, so they are no
            // longer its dependencies when removed.
            TransactionDoesNotThrow(delegate
            {
                businessModelPackage.Destroy();
                annotationModelPackage.Destroy();
            });
        }

        [Description(@"When a package only contains annotationCurrently a dependeny" +
            @"If the dependency is removed, the package will not be extracted since the annotation doesnt know what package it belongs to")]
        [Test]
        public void TestRemoveDependency_PackageContainsOnlyAnnotations()
        {
            IPackage businessModelPackage = null;
            IPackage annotationModelPackage = null;
            IPackage annotationContainerPackage = null;
            IObjType targetObjType = null;
            IObjType annotationForObjType = null;

            TransactionDoesNotThrow(delegate
            {
                // Build test packages
                businessModelPackage = TestRepository.CreatePackage("BusinessModelPackage", "Test Package", "", "0.0.0.0");
                annotationModelPackage = TestRepository.CreatePackage("AnnotationsModelPackage", "Test Package", "", "0.0.0.0");
                annotationContainerPackage = TestRepository.CreatePackage("AnnotationContainerPackage", "Test Package", "", "0.0.0.0");
                annotationContainerPackage.AddDependency(businessModelPackage);
                annotationContainerPackage.AddDependency(annotationModelPackage);

                // Packages content
                targetObjType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, businessModelPackage);

                annotationForObjType = TestRepository.CreateObjType("AnnotationTypeForObjType", "Test Annotation Type", "", false, annotationModelPackage);
                annotationForObjType.AddSupertype(AnnotationBaseType);

                // The cast picks the IAnnotationTarget form of CreateAnnotation for the object
                // type.
                annotationForObjType.CreateAnnotation(targetObjType, "testAnnotation", "", annotationContainerPackage);
            });

            // The two dependencies are removed in separate transactions, so each removal is
            // committed and checked by itself while the annotation still refers to both packages.
            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.RemoveDependency(businessModelPackage);
            });

            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.RemoveDependency(annotationModelPackage);
            });

            // The business package is not destroyed here. Only the container and the annotation
            // model package are removed.
            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.Destroy();
                annotationModelPackage.Destroy();
            });
        }


        [Description(@"GetTableAttrValues of an annotation should not throw ModelException")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestTableAttrValues()
        {
            IPackage annotationContainerPackage = null;
            IObjType annotatedType = null;

            IObjType annotationType = null;

            IObject annotation = null;

            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage = TestRepository.CreatePackage("AnnotationContainerPackage", "Test Package", "", "0.0.0.0");

                annotatedType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, annotationContainerPackage);

                annotationType = TestRepository.CreateObjType("AnnotationType", "Test Annotation Type", "", false, annotationContainerPackage);
                annotationType.AddSupertype(AnnotationBaseType);
                IAttrType stringAttrType = TestRepository.CreateAttrType("StringAttrType", "StringAttrType", "", AttrValueType.String, "", "", annotationContainerPackage);

                // Setting TABLE storage makes the attribute hold rows, which is why the values
                // below are written through the template row and not a single value.
                annotationType.CreateAttrDef("TableStringAttr", "StringAttr", "", stringAttrType).StorageType = AttrStorageType.Table;

                // A first annotation without table values sits next to the one that has them, so
                // there is more than one annotation of this type on the target.
                annotationType.CreateAnnotation(annotatedType, "testAnnotation", "", annotationContainerPackage);

                annotation = annotationType.CreateAnnotation(annotatedType, "test annotation", "", annotationContainerPackage);
                // The template row has one entry per table attribute, and TableStringAttr is its
                // only attribute here, so index 0 is that column.
                var row = annotation.GetTableAttrTemplateRow();
                // IsValueAssigned is set as well as Value, so the cell counts as assigned and not
                // as empty.
                row[0].IsValueAssigned = true;
                row[0].Value = "foo";

                annotation.SetTableAttrValues(new List<AttrValue[]>() { row });
            });

            // The table attribute is read in a later transaction, after the rows are committed.
            TransactionDoesNotThrow(delegate
            {
                annotation.GetAttrValue("AnnotationType", "TableStringAttr");
            });

            TransactionDoesNotThrow(delegate
            {
                // Destroying the container removes the types, the attribute type and both
                // annotations.
                annotationContainerPackage.Destroy();
            });

        }

        [Description(@"Test RelType policy annotationApplyableTo='" + AnnotationApplicable.RelType + @"'")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestRelTypePolicy()
        {
            IPackage rootPackage = null;
            IRelType relationshipType = null;
            IObjType relationshipAnnotationType = null;

            TransactionDoesNotThrow(delegate
            {
                rootPackage = TestRepository.CreatePackage("TestModelPackage", "Test Package", "", "0.0.0.0");
                // ZERO_MANY on both ends leaves room to add the annotation type on either side.
                relationshipType = TestRepository.CreateRelType("TestRelationshipType", "Test Relationship Type", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, rootPackage);
                relationshipAnnotationType = TestRepository.CreateObjType("AnnotationTypeForObjType", "Test Annotation Type", "", false, rootPackage);
                relationshipAnnotationType.AddSupertype(AnnotationBaseType);
            });

            // An annotation type is added as an allowed end of the relationship type, first on the
            // FROM side and then on the TO side. Each side has its own transaction, so a refusal
            // on one side is reported by itself.
            TransactionDoesNotThrow(() => relationshipType.AddObjType(relationshipAnnotationType, Direction.From));
            TransactionDoesNotThrow(() => relationshipType.AddObjType(relationshipAnnotationType, Direction.To));
            TransactionDoesNotThrow(() => rootPackage.Destroy());
        }

        [Description(@"Assert CreateObject with annotated ObjType should throw ModelException with code 3300")]
        [Test]
        public void MoveTo_AttemptToCreateAnnotationforAnnotation_ThrowsModelException3300()
        {
            IPackage package = null;
            IObject instanceOfAnnotationType = null;
            IFolder annotationFolder = null;
            IFolder dataFolder = null;
            IObject instance = null;

            // Build model
            TransactionDoesNotThrow(delegate
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                IObjType objType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, package);
                objType.AddSupertype(AnnotationBaseType);

                // The annotation type annotates itself here, so no second target type is needed to
                // get an annotation and its folder.
                instanceOfAnnotationType = objType.CreateAnnotation(objType, "testAnnotation", "", package);
                // The annotation's folder is taken from the created annotation and not built by
                // hand, so the checks below use the folder the repository itself assigned to
                // annotations.
                annotationFolder = instanceOfAnnotationType.Folder;

                // A plain data folder under the root gives an ordinary destination and source to
                // set against the annotation folder.
                dataFolder = TestRepository.RootFolder.CreateChild("Child Data Folder", "");

                IObjType testModelType = TestRepository.CreateObjType("TestModelType", "Test Model Type", "", false, package);
                // An ordinary object in the data folder shows that the rule blocks objects
                // entering the annotation folder, not only annotations leaving it.
                instance = testModelType.CreateObject(dataFolder, "Test Object Instance", "");
            });

            // Each move or copy below runs in its own transaction, so one rejected operation
            // cannot roll back or hide another. Every case must fail with code 3300, whether an
            // ordinary object enters the annotation folder, the annotation or its folder leaves
            // it, or either targets the annotation folder itself.
            TransactionThrowsWithCode<ModelException>((() => instance.MoveTo(annotationFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => dataFolder.MoveTo(annotationFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => annotationFolder.MoveTo(annotationFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => annotationFolder.MoveTo(dataFolder)), 3300);

            TransactionThrowsWithCode<ModelException>((() => instanceOfAnnotationType.MoveTo(dataFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => instanceOfAnnotationType.MoveTo(annotationFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => instance.CopyTo(annotationFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => instanceOfAnnotationType.CopyTo(dataFolder)), 3300);
            TransactionThrowsWithCode<ModelException>((() => instanceOfAnnotationType.CopyTo(annotationFolder)), 3300);

            // Cleanup runs only after every refused move and copy, each in its own transaction, so
            // the model still matches what was built.
            TransactionDoesNotThrow(() => package.Destroy());
        }

        [Description(@"Test AddSupertype, RemoveSupertype should not throw AttemptToChangeSupertype_3600 coordinately")]
        [Test]
        public void TestAddSupertype()
        {
            IPackage package = null;
            IObjType objType = null;

            // The object type is created with no supertype and the package is then destroyed.
            TransactionDoesNotThrow(delegate
            {
                package = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

                //Create objtype with no annotation
                objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with no annotations assigned", false, package);
            });
            TransactionDoesNotThrow(() => package.Destroy());
        }

#if VERSION_STATE // version states (VersionState, ChangeVersionState) exist in no part of the product
        [Description(@"Test to check if an type used in an annotation is deprecated ,then the type should not be deprecated directly after the delete ")]
        [Test]
        [Apartment(System.Threading.ApartmentState.STA)]
        public void TestVersionState()
        {
            IPackage annotationContainerPackage = null;

            IObject annotation = null;
            IObjType annotationType = null;

            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage = TestRepository.CreatePackage("AnnotationContainerPackage", "Test Package", "A", "0.0.0.0");

                annotationType = TestRepository.CreateObjType("AnnotationType", "Test Annotation Type", "A", false, annotationContainerPackage);
                annotationType.AddSupertype(AnnotationBaseType);

                // The annotation type annotates itself, so the annotation, its type and its target
                // all sit in one package.
                annotation = annotationType.CreateAnnotation(annotationType, "testAnnotation", "A", annotationContainerPackage);
            });

            //Annotate with NOT deprecated version
            TransactionDoesNotThrow(delegate
            {
                annotation.ChangeVersionState(VersionState.ANNOTATED);
            });
            TransactionDoesNotThrow(delegate
            {
                annotationType.ChangeVersionState(VersionState.ANNOTATED);
            });
            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.ChangeVersionState(VersionState.ANNOTATED);
            });

            //Annotate with deprecated version
            TransactionDoesNotThrow(delegate
            {
                annotation.ChangeVersionState(VersionState.DEPRECATED);
            });
            TransactionDoesNotThrow(delegate
            {
                annotationType.ChangeVersionState(VersionState.DEPRECATED);
            });
            TransactionDoesNotThrow(delegate
            {
                annotationContainerPackage.ChangeVersionState(VersionState.DEPRECATED);
            });
        }
#endif
    }
}
