/*
 * Builds small annotation models in the test repository, then checks them and tears them down, as
 * private helpers on the partial AnnotationTestBase class. Each Define method creates a package
 * named "TestPackage" and puts every type, attribute type and annotation it makes into that
 * package. The matching Assert methods look those elements up again by name rather than keeping
 * references, and the DestroyPackageAfter methods remove the package by the same name. A Define
 * method therefore has to run before its Assert and Destroy helpers, and the names it creates must
 * match the literal names looked up later. Every annotation type here gets pcsthudiqsrn added as a
 * supertype before CreateAnnotation is called on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        /// <summary>
        /// Creates two object types that share six attribute types, one per AttrValueType: bool,
        /// date-time, enum, integer, real and string. Each object type gets its own six attribute
        /// definitions over those shared attribute types. One AnnotationType annotation is attached
        /// to the package and one BusinessObjType object is created in the root folder, each with
        /// all six values set, so every attribute type ends up referenced from both object types.
        /// </summary>
        private void DefineAttributedAnnotation() {
            // The package is created first because every later Create call takes it as an
            // argument.
            IPackage package = TestRepository.CreatePackage(
                "TestPackage",
                "Test Package",
                "",
                "0.0.0.0"
            );

            // Definition

            IObjType annotationType = TestRepository.CreateObjType(
                "AnnotationType",
                "Test Annotation Type",
                "",
                false,
                package
            );
            // AnnotationType gets pcsthudiqsrn as a supertype before any annotation of it is
            // created; BusinessObjType gets no supertype here.
            annotationType.AddSupertype(pcsthudiqsrn);

            IObjType businessObjType = TestRepository.CreateObjType(
                "BusinessObjType",
                "Business Object Type",
                "",
                false,
                package
            );

            // The two empty strings between the value type and the package are passed the same way
            // for every attribute type in this class.
            IAttrType boolAttrType = TestRepository.CreateAttrType(
                "AttrTypeBool",
                "Bool Attr Type",
                "",
                AttrValueType.Bool,
                "",
                "",
                package
            );
            IAttrType dateAttrType = TestRepository.CreateAttrType(
                "AttrTypeDate",
                "Date Attr Type",
                "",
                AttrValueType.DateTime,
                "",
                "",
                package
            );
            IAttrType enumAttrType = TestRepository.CreateAttrType(
                "AttrTypeEnum",
                "Enum Attr Type",
                "",
                AttrValueType.Enum,
                "",
                "",
                package
            );
            IAttrType intAttrType = TestRepository.CreateAttrType(
                "AttrTypeInt",
                "Int Attr Type",
                "",
                AttrValueType.Integer,
                "",
                "",
                package
            );
            IAttrType realAttrType = TestRepository.CreateAttrType(
                "AttrTypeReal",
                "Real Attr Type",
                "",
                AttrValueType.Real,
                "",
                "",
                package
            );
            IAttrType stringAttrType = TestRepository.CreateAttrType(
                "AttrTypeString",
                "String Attr Type",
                "",
                AttrValueType.String,
                "",
                "",
                package
            );

            // The same six definition names are reused on BusinessObjType below; each pair points
            // at one shared attribute type, so a single attribute type is referenced by two
            // definitions.
            IAttrDef annotationTypeBoolAttrDef = annotationType.CreateAttrDef(
                "BoolAttr",
                "Bool Attr",
                "",
                boolAttrType
            );
            IAttrDef annotationTypeDateAttrDef = annotationType.CreateAttrDef(
                "DateAttr",
                "Date Attr",
                "",
                dateAttrType
            );
            IAttrDef annotationTypeEnumAttrDef = annotationType.CreateAttrDef(
                "EnumAttr",
                "Enum Attr",
                "",
                enumAttrType
            );
            IAttrDef annotationTypeIntAttrDef = annotationType.CreateAttrDef(
                "IntAttr",
                "Int Attr",
                "",
                intAttrType
            );
            IAttrDef annotationTypeRealAttrDef = annotationType.CreateAttrDef(
                "RealAttr",
                "Real Attr",
                "",
                realAttrType
            );
            IAttrDef annotationTypeStringAttrDef = annotationType.CreateAttrDef(
                "StringAttr",
                "String Attr",
                "",
                stringAttrType
            );

            // These definitions give each attribute type its second user, which
            // AssertUsedByBusinessObjType later expects to be the only one left once
            // AnnotationType is gone.
            IAttrDef businessObjTypeBoolAttrDef = businessObjType.CreateAttrDef(
                "BoolAttr",
                "Bool Attr",
                "",
                boolAttrType
            );
            IAttrDef businessObjTypeDateAttrDef = businessObjType.CreateAttrDef(
                "DateAttr",
                "Date Attr",
                "",
                dateAttrType
            );
            IAttrDef businessObjTypeEnumAttrDef = businessObjType.CreateAttrDef(
                "EnumAttr",
                "Enum Attr",
                "",
                enumAttrType
            );
            IAttrDef businessObjTypeIntAttrDef = businessObjType.CreateAttrDef(
                "IntAttr",
                "Int Attr",
                "",
                intAttrType
            );
            IAttrDef businessObjTypeRealAttrDef = businessObjType.CreateAttrDef(
                "RealAttr",
                "Real Attr",
                "",
                realAttrType
            );
            IAttrDef businessObjTypeStringAttrDef = businessObjType.CreateAttrDef(
                "StringAttr",
                "String Attr",
                "",
                stringAttrType
            );

            // Usage

            IAnnotationTarget annotationTarget = package;

            // The package is both the annotated target and the fourth CreateAnnotation argument.
            // Integer values are passed as long literals and real values as doubles, and the
            // date-time value is built with DateTimeKind.Utc.
            annotationType
                .CreateAnnotation(annotationTarget, "Test Annotation", "", package)
                .SetAttrValues(new AttrValue[]
                {
                    new AttrValue(annotationTypeBoolAttrDef, true),
                    new AttrValue(annotationTypeEnumAttrDef, "Foo"),
                    new AttrValue(annotationTypeIntAttrDef, 13L),
                    new AttrValue(annotationTypeRealAttrDef, 42.5),
                    new AttrValue(annotationTypeStringAttrDef, "bar"),
                    new AttrValue(annotationTypeDateAttrDef, new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc)),
                });

            // The object's values are offset from the annotation's so a value found on one can't
            // be mistaken for the other's: 13 becomes 10013, 42.5 becomes 10042.5, and the string
            // and enum values get a "100_" prefix.
            businessObjType.CreateObject(TestRepository.RootFolder, "Test Object", "").SetAttrValues(new AttrValue[]
            {
                new AttrValue(businessObjTypeBoolAttrDef, true),
                new AttrValue(businessObjTypeEnumAttrDef, "100_Foo"),
                new AttrValue(businessObjTypeIntAttrDef, 10013L),
                new AttrValue(businessObjTypeRealAttrDef, 10042.5),
                new AttrValue(businessObjTypeStringAttrDef, "100_bar"),
                new AttrValue(businessObjTypeDateAttrDef, new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc)),
            });

        }

        /// <summary>
        /// Destroys the six attribute types by name, leaving the object types, the annotation and
        /// the object in place. AssertAttrDefsDestroyed then expects the definitions on both object
        /// types to be gone as well.
        /// </summary>
        private void DestroyAttrTypes() {
            // Destroy attribute definitions

            TestRepository.GetAttrTypeByName("AttrTypeBool").Destroy();
            TestRepository.GetAttrTypeByName("AttrTypeDate").Destroy();
            TestRepository.GetAttrTypeByName("AttrTypeEnum").Destroy();
            TestRepository.GetAttrTypeByName("AttrTypeInt").Destroy();
            TestRepository.GetAttrTypeByName("AttrTypeReal").Destroy();
            TestRepository.GetAttrTypeByName("AttrTypeString").Destroy();
        }

        /// <summary>
        /// Checks, for both object types, that none of the six definition names can be found after
        /// DestroyAttrTypes. The object types themselves are looked up by name, so they must have
        /// survived the destruction of the attribute types.
        /// </summary>
        private void AssertAttrDefsDestroyed() {
            IObjType annotationObjType = TestRepository.GetObjTypeByName("AnnotationType");

            // A false return means the lookup found no definition of that name; the out value is
            // discarded.
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("BoolAttr", out _));
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("DateAttr", out _));
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("EnumAttr", out _));
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("IntAttr", out _));
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("RealAttr", out _));
            Assert.IsFalse(annotationObjType.TryGetAttrDefByName("StringAttr", out _));

            IObjType businessObjType = TestRepository.GetObjTypeByName("BusinessObjType");

            Assert.IsFalse(businessObjType.TryGetAttrDefByName("BoolAttr", out _));
            Assert.IsFalse(businessObjType.TryGetAttrDefByName("DateAttr", out _));
            Assert.IsFalse(businessObjType.TryGetAttrDefByName("EnumAttr", out _));
            Assert.IsFalse(businessObjType.TryGetAttrDefByName("IntAttr", out _));
            Assert.IsFalse(businessObjType.TryGetAttrDefByName("RealAttr", out _));
            Assert.IsFalse(businessObjType.TryGetAttrDefByName("StringAttr", out _));
        }

        /// <summary>
        /// Removes the package, which at this point still holds the two object types and the
        /// annotation.
        /// </summary>
        private void DestroyPackageAfterAttrTypes() {
            TestRepository.GetPackageByName("TestPackage").Destroy();
        }

        /// <summary>
        /// Builds the same model as DefineAttributedAnnotation, with identical names and values.
        /// Its companion helpers destroy AnnotationType instead of the attribute types and then
        /// check who still uses those attribute types.
        /// </summary>
        private void DefineAttributedAnnotationForTypeDestruction() {
            // Definition

            IPackage package = TestRepository.CreatePackage(
                "TestPackage",
                "Test Package",
                "",
                "0.0.0.0"
            );

            IObjType annotationType = TestRepository.CreateObjType(
                "AnnotationType",
                "Test Annotation Type",
                "",
                false,
                package
            );

            annotationType.AddSupertype(pcsthudiqsrn);

            IObjType businessObjType = TestRepository.CreateObjType(
                "BusinessObjType",
                "Business Object Type",
                "",
                false,
                package
            );

            IAttrType boolAttrType = TestRepository.CreateAttrType(
                "AttrTypeBool",
                "Bool Attr Type",
                "",
                AttrValueType.Bool,
                "",
                "",
                package
            );
            IAttrType dateAttrType = TestRepository.CreateAttrType(
                "AttrTypeDate",
                "Date Attr Type",
                "",
                AttrValueType.DateTime,
                "",
                "",
                package
            );
            IAttrType enumAttrType = TestRepository.CreateAttrType(
                "AttrTypeEnum",
                "Enum Attr Type",
                "",
                AttrValueType.Enum,
                "",
                "",
                package
            );
            IAttrType intAttrType = TestRepository.CreateAttrType(
                "AttrTypeInt",
                "Int Attr Type",
                "",
                AttrValueType.Integer,
                "",
                "",
                package
            );
            IAttrType realAttrType = TestRepository.CreateAttrType(
                "AttrTypeReal",
                "Real Attr Type",
                "",
                AttrValueType.Real,
                "",
                "",
                package
            );
            IAttrType stringAttrType = TestRepository.CreateAttrType(
                "AttrTypeString",
                "String Attr Type",
                "",
                AttrValueType.String,
                "",
                "",
                package
            );

            IAttrDef annotationTypeBoolAttrDef = annotationType.CreateAttrDef(
                "BoolAttr",
                "Bool Attr",
                "",
                boolAttrType
            );
            IAttrDef annotationTypeDateAttrDef = annotationType.CreateAttrDef(
                "DateAttr",
                "Date Attr",
                "",
                dateAttrType
            );
            IAttrDef annotationTypeEnumAttrDef = annotationType.CreateAttrDef(
                "EnumAttr",
                "Enum Attr",
                "",
                enumAttrType
            );
            IAttrDef annotationTypeIntAttrDef = annotationType.CreateAttrDef(
                "IntAttr",
                "Int Attr",
                "",
                intAttrType
            );
            IAttrDef annotationTypeRealAttrDef = annotationType.CreateAttrDef(
                "RealAttr",
                "Real Attr",
                "",
                realAttrType
            );
            IAttrDef annotationTypeStringAttrDef = annotationType.CreateAttrDef(
                "StringAttr",
                "String Attr",
                "",
                stringAttrType
            );

            IAttrDef businessObjTypeBoolAttrDef = businessObjType.CreateAttrDef(
                "BoolAttr",
                "Bool Attr",
                "",
                boolAttrType
            );
            IAttrDef businessObjTypeDateAttrDef = businessObjType.CreateAttrDef(
                "DateAttr",
                "Date Attr",
                "",
                dateAttrType
            );
            IAttrDef businessObjTypeEnumAttrDef = businessObjType.CreateAttrDef(
                "EnumAttr",
                "Enum Attr",
                "",
                enumAttrType
            );
            IAttrDef businessObjTypeIntAttrDef = businessObjType.CreateAttrDef(
                "IntAttr",
                "Int Attr",
                "",
                intAttrType
            );
            IAttrDef businessObjTypeRealAttrDef = businessObjType.CreateAttrDef(
                "RealAttr",
                "Real Attr",
                "",
                realAttrType
            );
            IAttrDef businessObjTypeStringAttrDef = businessObjType.CreateAttrDef(
                "StringAttr",
                "String Attr",
                "",
                stringAttrType
            );

            // Usage

            IAnnotationTarget annotationTarget = package;

            // The annotation values repeat those in DefineAttributedAnnotation exactly.
            annotationType
                .CreateAnnotation(annotationTarget, "Test Annotation", "", package)
                .SetAttrValues(new AttrValue[]
                {
                    new AttrValue(annotationTypeBoolAttrDef, true),
                    new AttrValue(annotationTypeEnumAttrDef, "Foo"),
                    new AttrValue(annotationTypeIntAttrDef, 13L),
                    new AttrValue(annotationTypeRealAttrDef, 42.5),
                    new AttrValue(annotationTypeStringAttrDef, "bar"),
                    new AttrValue(annotationTypeDateAttrDef, new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc)),
                });

            businessObjType.CreateObject(TestRepository.RootFolder, "Test Object", "").SetAttrValues(new AttrValue[]
            {
                new AttrValue(businessObjTypeBoolAttrDef, true),
                new AttrValue(businessObjTypeEnumAttrDef, "100_Foo"),
                new AttrValue(businessObjTypeIntAttrDef, 10013L),
                new AttrValue(businessObjTypeRealAttrDef, 10042.5),
                new AttrValue(businessObjTypeStringAttrDef, "100_bar"),
                new AttrValue(businessObjTypeDateAttrDef, new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc)),
            });

        }

        /// <summary>
        /// Destroys only the annotation type. AssertAttrTypesUsedByBusinessObjType then expects the
        /// shared attribute types to be referenced only from BusinessObjType.
        /// </summary>
        private void DestroyAnnotationType() {
            // Looked up by name, so AnnotationType must have been created by a Define method
            // beforehand.
            TestRepository.GetObjTypeByName("AnnotationType").Destroy();
        }

        /// <summary>
        /// Runs the single-user check on each of the six attribute types, using the names given in
        /// DefineAttributedAnnotationForTypeDestruction.
        /// </summary>
        private void AssertAttrTypesUsedByBusinessObjType() {
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeBool"));
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeDate"));
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeEnum"));
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeInt"));
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeReal"));
            AssertUsedByBusinessObjType(TestRepository.GetAttrTypeByName("AttrTypeString"));
        }

        /// <summary>
        /// Passes only when the attribute type is referenced by exactly one object-type attribute
        /// definition and that definition's object type is named "BusinessObjType". Being internal
        /// static, it can be called without an instance from elsewhere in the assembly.
        /// </summary>
        internal static void AssertUsedByBusinessObjType(IAttrType attrType)
        {
            attrType.GetWhereUsedList(out IAttrDef[] attrDefs, out IRelAttrDef[] relAttrDefs);
            // Single() throws if the list is empty or has more than one entry, so a definition
            // still left on AnnotationType makes the check fail.
            Assert.AreEqual("BusinessObjType", attrDefs.Single().ObjType.Name);
        }

        /// <summary>
        /// Removes the package once only BusinessObjType, its object and the attribute types remain
        /// in it.
        /// </summary>
        private void DestroyPackageAfterAnnotationType() {
            TestRepository.GetPackageByName("TestPackage").Destroy();
        }

        /// <summary>
        /// Creates one element of each annotatable kind: object type, relationship type, attribute
        /// type, package, object attribute definition and relationship attribute definition. It
        /// then attaches one TestAnnotationType annotation to each, all named "testAnnotation".
        /// </summary>
        private void DefineAnnotatedModelElements() {
            // Definition

            IPackage package = TestRepository.CreatePackage(
                "TestPackage",
                "Test Package",
                "",
                "0.0.0.0"
            );

            IAttrType attrType = TestRepository.CreateAttrType(
                "TestAttrType",
                "Test Attribute Type",
                "",
                AttrValueType.String,
                "",
                "",
                package
            );

            IObjType objType = TestRepository.CreateObjType(
                "TestObjType",
                "Test Object Type",
                "Object type with an annotations assigned",
                false,
                package
            );

            IRelType relType = TestRepository.CreateRelType(
                "TestRelType",
                "Test Relationship Type",
                "Relationship type with no annotations assigned",
                "",
                "",
                Cardinality.C1,
                Cardinality.C1,
                false,
                false,
                package
            );

            IAttrDef attrDef = objType.CreateAttrDef(
                "TestAttrDef",
                "Test Attribute Definition",
                "",
                attrType
            );

            // The relationship attribute definition reuses the name "TestAttrDef" and the same
            // attribute type as the object-type definition; only their owners, objType and
            // relType, tell them apart.
            IRelAttrDef relAttrDef = relType.CreateAttrDef(
                "TestAttrDef",
                "Test Attribute Definition",
                "",
                attrType
            );

            IObjType annotationType = TestRepository.CreateObjType(
                "TestAnnotationType",
                "Test Annotation Type",
                "",
                false,
                package
            );

            annotationType.AddSupertype(pcsthudiqsrn);

            // The six calls differ only in their target; the name is the same each time and the
            // package is passed as the fourth argument every time.
            annotationType.CreateAnnotation(objType, "testAnnotation", "", package);
            annotationType.CreateAnnotation(relType, "testAnnotation", "", package);
            annotationType.CreateAnnotation(attrType, "testAnnotation", "", package);
            annotationType.CreateAnnotation(package, "testAnnotation", "", package);
            annotationType.CreateAnnotation(attrDef, "testAnnotation", "", package);
            annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", package);

        }

        /// <summary>
        /// Looks every element up again by name and checks that GetAnnotated&lt;T&gt; for
        /// TestAnnotationType returns exactly the one element of kind T. AreEquivalent ignores
        /// order but compares counts, so an extra element in any list fails the check.
        /// </summary>
        private void AssertAnnotatedModelElements() {

            IPackage package = TestRepository.GetPackageByName("TestPackage");

            IAttrType attrType = TestRepository.GetAttrTypeByName("TestAttrType");

            IObjType objType = TestRepository.GetObjTypeByName("TestObjType");
            IRelType relType = TestRepository.GetRelTypeByName("TestRelType");

            // Both definitions are named "TestAttrDef", so the owner each lookup is made on
            // decides which one is returned.
            IAttrDef attrDef = objType.GetAttrDefByName("TestAttrDef");
            IRelAttrDef relAttrDef = relType.GetAttrDefByName("TestAttrDef");

            IObjType annotationType = TestRepository.GetObjTypeByName("TestAnnotationType");

            // For example, annotationType is itself an IObjType, but it carries no annotation, so
            // the expected IObjType list holds only objType.
            CollectionAssert.AreEquivalent(new[]{ objType }, TestRepository.GetAnnotated<IObjType>(annotationType));
            CollectionAssert.AreEquivalent(new[] { relType }, TestRepository.GetAnnotated<IRelType>(annotationType));
            CollectionAssert.AreEquivalent(new[] { attrType }, TestRepository.GetAnnotated<IAttrType>(annotationType));
            CollectionAssert.AreEquivalent(new[] { package }, TestRepository.GetAnnotated<IPackage>(annotationType));
            CollectionAssert.AreEquivalent(new[] { attrDef }, TestRepository.GetAnnotated<IAttrDef>(annotationType));
            CollectionAssert.AreEquivalent(new[] { relAttrDef }, TestRepository.GetAnnotated<IRelAttrDef>(annotationType));
        }

        /// <summary>
        /// The annotations and all types from DefineAnnotatedModelElements were created with this
        /// package, which is the only thing destroyed here.
        /// </summary>
        private void DestroyPackageAfterAnnotatedModelElements() {
            TestRepository.GetPackageByName("TestPackage").Destroy();
        }

        /// <summary>
        /// Smallest annotation setup: one annotation type with no attribute definitions, and a
        /// single annotation whose target is the package itself.
        /// </summary>
        private void DefinePackageAnnotation() {
            // Definition

            IPackage package = TestRepository.CreatePackage(
                "TestPackage",
                "Test Package",
                "",
                "0.0.0.0"
            );

            IObjType annotationType = TestRepository.CreateObjType(
                "TestAnnotationType",
                "Test Annotation Type",
                "",
                false,
                package
            );

            annotationType.AddSupertype(pcsthudiqsrn);

            annotationType.CreateAnnotation(package, "testAnnotation", "", package);

        }

        /// <summary>
        /// Checks that the repository's id lookups return the very same instances as navigation
        /// from the package. AreSame compares references, so a lookup that returned an equal but
        /// separate object would fail.
        /// </summary>
        private void AssertAnnotationObjectAccess() {

            // Single() requires exactly one annotation object on TestPackage, which
            // DefinePackageAnnotation provides.
            IObject theAnnotationObject = TestRepository.GetPackageByName("TestPackage").GetAnnotationObjects().Single();
            // The same repository object is viewed both as IObject and, after Cast, as
            // IAnnotation, and each view is compared with its own lookup below.
            IAnnotation theAnnotation = theAnnotationObject.Cast<IAnnotation>();
            // The folder is read from the object, since DefinePackageAnnotation never names a
            // folder for the annotation.
            IFolder theAnnotationFolder = theAnnotationObject.Folder;

            Assert.AreSame(theAnnotationObject, TestRepository.GetObject(theAnnotationObject.Id));
            Assert.AreSame(theAnnotation, TestRepository.Get<IAnnotation>(theAnnotationObject.Id));

            // The Try forms must both report success and hand back the same instance as the Get
            // forms above.
            Assert.True(TestRepository.TryGetObject(theAnnotationObject.Id, out IObject theObjectObject));
            Assert.AreSame(theAnnotationObject, theObjectObject);
            Assert.True(TestRepository.TryGet(theAnnotationObject.Id, out IAnnotation theObjectAnnotation));
            Assert.AreSame(theAnnotation, theObjectAnnotation);

            // The folder holding the annotation is checked the same way, once through GetFolder
            // and once through TryGetFolder.
            Assert.AreSame(theAnnotationFolder, TestRepository.GetFolder(theAnnotationFolder.Id));

            Assert.True(TestRepository.TryGetFolder(theAnnotationFolder.Id, out IFolder theFolder));
            Assert.AreSame(theAnnotationFolder, theFolder);
        }

        private void DestroyPackageAfterObjectAccess() {
            TestRepository.GetPackageByName("TestPackage").Destroy();
        }

        /// <summary>
        /// Works like DefinePackageAnnotation, but the annotation type carries one string attribute
        /// definition and the annotation's value for it is "TestValue", so the value-based searches
        /// have something they could match.
        /// </summary>
        private void DefinePackageAnnotationWithValue() {
            // Definition

            IPackage package = TestRepository.CreatePackage(
                "TestPackage",
                "Test Package",
                "",
                "0.0.0.0"
            );

            // The attribute type and the definition below share the name "StringAttribute";
            // AssertModelUtilsSkipAnnotations looks the definition up by that name.
            IAttrType dummyAttrType = TestRepository.CreateAttrType(
                "StringAttribute",
                "String Attribute",
                "",
                AttrValueType.String,
                "",
                "",
                package
            );

            IObjType annotationType = TestRepository.CreateObjType(
                "TestAnnotationType",
                "Test Annotation Type",
                "",
                false,
                package
            );

            // Here the attribute definition is created before pcsthudiqsrn is added as a
            // supertype; the other Define methods add the supertype first.
            IAttrDef dummyAttrDef = annotationType.CreateAttrDef(
                "StringAttribute",
                "String Attribute",
                "",
                dummyAttrType
            );

            annotationType.AddSupertype(pcsthudiqsrn);

            // SetAttrValue is chained on the result of CreateAnnotation, so the value is stored on
            // the new annotation itself.
            annotationType.CreateAnnotation(package, "testAnnotation", "", package)
                .SetAttrValue(dummyAttrDef, "TestValue");

        }

        /// <summary>
        /// Checks that ModelUtils finds the annotation's object and folder by id, yet none of its
        /// search helpers return the annotation. Every search is for pcsthudiqsrn with true as the
        /// third argument. Each runs first over FindRange.Global with a null folder, then over
        /// FindRange.Folder limited to the folder that holds the annotation, so even the narrowest
        /// search comes back empty.
        /// </summary>
        private void AssertModelUtilsSkipAnnotations() {

            IPackage package = TestRepository.GetPackageByName("TestPackage");

            IObject theAnnotationObject = package.GetAnnotationObjects().Single();
            IFolder theAnnotationFolder = theAnnotationObject.Folder;

            // These existence checks come first so the empty results below can't simply mean the
            // object or folder is missing.
            Assert.IsTrue(ModelUtils.ExistsObjectId(TestRepository, theAnnotationObject.Id));
            Assert.IsTrue(ModelUtils.ExistsFolderId(TestRepository, theAnnotationFolder.Id));

            CollectionAssert.IsEmpty(ModelUtils.GetObjectsOfType(TestRepository, pcsthudiqsrn, true, FindRange.Global, null));
            CollectionAssert.IsEmpty(ModelUtils.GetObjectsOfType(TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder));
            // The name searched for is the exact name given to the annotation in
            // DefinePackageAnnotationWithValue.
            CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithName(TestRepository, pcsthudiqsrn, true, FindRange.Global, null, "testAnnotation"));
            CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithName(TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder, "testAnnotation"));

            // The braces below only scope stringAttrDef and testList.
            IObjType annotationType = TestRepository.GetObjTypeByName("TestAnnotationType");
            {
                // The definition comes from TestAnnotationType, the annotation's own type, so the
                // stored "TestValue" belongs to exactly this definition.
                IAttrDef stringAttrDef = annotationType.GetAttrDefByName("StringAttribute");

                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValue(
                    TestRepository, pcsthudiqsrn, true, FindRange.Global, null, stringAttrDef, "TestValue"));
                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValue(
                    TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder, stringAttrDef, "TestValue"));

                // The explicit type arguments make Pair.Make return Pair<IAttrDef, object>, the
                // list's element type; without them the string argument would infer Pair<IAttrDef,
                // string>.
                var testList = new List<Pair<IAttrDef, object>>
                {
                    Pair.Make<IAttrDef, object>(stringAttrDef, "TestValue")
                };

                // The list form carries the same single condition, so its results must agree with
                // the single-value searches above.
                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValues(
                    TestRepository, pcsthudiqsrn, true, FindRange.Global, null, testList));
                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValues(
                    TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder, testList));

                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValues(
                    TestRepository, pcsthudiqsrn, true, FindRange.Global, null, testList));
                CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithAttributeValues(
                    TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder, testList));
            }

            // The key-pattern search runs only over the annotation's folder, with a pattern the
            // setup never assigns.
            CollectionAssert.IsEmpty(ModelUtils.GetObjectsWithKeyPattern(TestRepository, pcsthudiqsrn, true, FindRange.Folder, theAnnotationFolder, "DummyKeyPattern"));

        }

        /// <summary>
        /// Removes TestPackage after the ModelUtils checks; the annotation, its type and the string
        /// attribute type were all created with that package.
        /// </summary>
        private void DestroyPackageAfterModelUtils() {
            TestRepository.GetPackageByName("TestPackage").Destroy();
        }
    }
}
