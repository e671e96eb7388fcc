/*
 * Runs NUnit tests on annotations in a package model. Each test creates a package through
 * TestRepository, turns an object type into an annotation type by adding AnnotationSupertype, then
 * creates annotations on targets with CreateAnnotation. It then checks folder queries, relative
 * paths, attribute lookups, or that calls on null and empty arguments complete without an
 * exception. The order matters: AddSupertype must come before CreateAnnotation, because a type
 * without that supertype is expected to throw. Every test ends by destroying its package inside
 * Assert.DoesNotThrow.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Base;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Annotation;

public abstract partial class AnnotationTestBase
{
    /// <summary>
    /// Passes when building an annotation type, a target type and one annotation, reading its
    /// Folder, and destroying the package all complete without an exception.
    /// </summary>
    [Test]
    public void Annotation_CreateModel()
    {
        // These are declared outside the lambda and start as null so the delegate given to
        // Assert.DoesNotThrow can assign them and later statements can read them.
        IPackage model = null;
        IObject annotation = null;
        IFolder folder = null;

        Assert.DoesNotThrow(() =>
        {
            // Every test uses the same package name, type names and version string, so this setup
            // is repeated almost unchanged throughout the file.
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            // Adding AnnotationSupertype is what lets annotationType create annotations.
            // Annotation_CreateAnnotationOfNonAnnotationType expects CreateAnnotation to throw
            // when this step is skipped.
            annotationType.AddSupertype(AnnotationSupertype);
            var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
            // objectType is the first argument, the target of the annotation. The name comes next,
            // then an empty string, then the package that owns the result.
            annotation = annotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            folder = annotation.Folder;
        });

        // Destroying the package is the cleanup step, and it is itself asserted not to throw.
        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Checks that a package, an object type and the folder that holds an annotation are all
    /// reported as annotation targets.
    /// </summary>
    [Test]
    public void Annotation_IsAnnotationTarget()
    {
        IPackage model = null;
        IObjType modelType = null;
        IFolder folder = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            modelType = TestRepository.CreateObjType("TestModelType", "Test Model Type", "", false, model);
            var annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
            var annotation = annotationType.CreateAnnotation(objectType, "Test annotation", "", model);
            folder = annotation.Folder;
        });

        // IsAnnotationTarget is called as a static method rather than with extension syntax.
        // nameof supplies the variable name, so a failure message names the object that failed.
        Assert.That(AnnotationTargetExtensions.IsAnnotationTarget(model), Is.True, $"{nameof(model)} target");
        Assert.That(AnnotationTargetExtensions.IsAnnotationTarget(modelType), Is.True, $"{nameof(modelType)} target");
        Assert.That(AnnotationTargetExtensions.IsAnnotationTarget(folder), Is.True, $"{nameof(folder)} target");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Calls both folder query methods with every combination of a null type, a null type name or
    /// an empty name, and each flag value. Each call only has to complete without an exception.
    /// </summary>
    [Test]
    public void Annotation_ActionsWithAnnotations()
    {
        IPackage model = null;
        IFolder folder = null;
        // Two typed null variables are needed because a bare null literal would be ambiguous
        // between the IObjType and string overloads. Each variable selects one overload at compile
        // time.
        IObjType nullObjType = null;
        string nullObjTypeName = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
            var annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            var annotation = annotationType.CreateAnnotation(objectType, "test annotation", "", model);
            folder = annotation.Folder;
        });

        // The first three GetObjects calls pass false as the flag, and the next three repeat the
        // same arguments with true. The trailing 0 stays the same throughout.
        Assert.DoesNotThrow(() => folder.GetObjects(nullObjType, false, 0),
            $"{nameof(IFolder.GetObjects)}({nameof(IObjType)})");
        Assert.DoesNotThrow(() => folder.GetObjects(nullObjTypeName, false, 0),
            $"{nameof(IFolder.GetObjects)}({nameof(String)})");
        // An empty name is a separate case from a null name, because it reaches the string
        // overload with a non-null value.
        Assert.DoesNotThrow(() => folder.GetObjects("", false, 0), $"{nameof(IFolder.GetObjects)}(\"\")");
        Assert.DoesNotThrow(() => folder.GetObjects(nullObjType, true, 0),
            $"{nameof(IFolder.GetObjects)}({nameof(IObjType)}, {nameof(Boolean)})");
        Assert.DoesNotThrow(() => folder.GetObjects(nullObjTypeName, true, 0),
            $"{nameof(IFolder.GetObjects)}({nameof(String)}, {nameof(Boolean)})");
        Assert.DoesNotThrow(() => folder.GetObjects("", true, 0),
            $"{nameof(IFolder.GetObjects)}(\"\", {nameof(Boolean)})");
        // The same six-case grid runs again through the generic Get<IAnnotation>. The messages
        // built with nameof say which overload and argument shape failed.
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>(nullObjType, false, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>({nameof(IObjType)})");
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>(nullObjTypeName, false, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>({nameof(String)})");
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>("", false, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>(\"\")");
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>(nullObjType, true, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>({nameof(IObjType)}, {nameof(Boolean)})");
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>(nullObjTypeName, true, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>({nameof(String)}, {nameof(Boolean)})");
        Assert.DoesNotThrow(() => folder.Get<IAnnotation>("", true, 0),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}>(\"\", {nameof(Boolean)})");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Checks the relative path of an annotation folder, first where it was created and then after
    /// it is moved under another folder.
    /// </summary>
    [Test]
    public void Annotation_GetAbsolutePath()
    {
        IPackage model = null;
        IObject annotation = null;
        IFolder folder = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
            annotation = annotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            folder = annotation.Folder;
        });

        // Traced from the setup, the path is the target type name, the annotation type name and
        // the annotation name, each in angle brackets:
        // <TestObjType><TestAnnotationType><testAnnotation>.
        Assert.That(folder.GetRelPath(), Is.EqualTo("<TestObjType><TestAnnotationType><testAnnotation>"),
            "One value case");

        // targetFolder belongs to the same package, so the model.Destroy call at the end covers it
        // as well.
        var targetFolder = TestRepository.CreateFolder("targetFolder", "Target Folder", "", model);
        // The parents are cleared before the insert because the expected path below has exactly
        // one {targetFolder} prefix and nothing in front of it.
        folder.ParentFolders.Clear();
        targetFolder.Insert(folder);
        // A parent folder shows up as its name in braces in front of the unchanged angle-bracket
        // segments.
        Assert.That(folder.GetRelPath(), Is.EqualTo("{targetFolder}<TestObjType><TestAnnotationType><testAnnotation>"),
            "Target folder is another folder case");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Tests retrieving annotations from a folder by name and by attribute values.
    /// </summary>
    [Test]
    public void Annotation_GetAnnotationWithAttrFromFolder()
    {
        IPackage model = null;
        IObject annotation = null;
        IFolder folder = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            var annotationType = TestRepository.CreateObjType("TestAnnotationWithAttributes",
                "Test Annotation Type With Attributes", "", false, model);
            annotationType.AddSupertype(AnnotationSupertype);
            // The string attribute type is needed to define TestStringAttribute on the annotation
            // type, and that attribute must exist before an annotation can hold a value for it.
            var stringAttrType = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "",
                AttrValueType.String, "", "", model);
            annotationType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", stringAttrType);
            var objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
            annotation = annotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            annotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", "TestValue");
            folder = annotation.Folder;
        });

        // The attribute pair here is (null, null), so the match depends on the type and the name
        // pair. With one annotation in the folder, exactly one result is expected.
        Assert.That(
            folder.Get<IAnnotation>(annotation.GetObjType(), new Pair<IAttrDef, object>(null, null),
                new Pair(annotation.Name)), Has.Count.EqualTo(1),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}> annotation by Name");

        // This searches through the type's NameAttrDef with the annotation's name as the value,
        // which should find the same single annotation.
        Assert.That(
            folder.Get<IAnnotation>(annotation.GetObjType(),
                new Pair<IAttrDef, object>(annotation.GetObjType().NameAttrDef, annotation.Name)), Has.Count.EqualTo(1),
            $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}> annotation by Name attribute");

        // The attribute definition is looked up by name from the type's AttrDefs. Matching on
        // "TestValue" together with the name should again give a count of one.
        Assert.That(
            folder.Get<IAnnotation>(annotation.GetObjType(),
                new Pair<IAttrDef, object>(annotation.GetObjType().AttrDefs.Find("TestStringAttribute"), "TestValue"),
                new Pair(annotation.Name)), Has.Count.EqualTo(1), $"{nameof(IFolder.Get)}<{nameof(IAnnotation)}> with attrdef");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Tests grouping annotations in folders.
    /// </summary>
    [Test]
    public void Annotation_CreateGroupedAnnotation()
    {
        IPackage model = null;
        IObjType annotationType = null;
        IFolder folder = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            // All three annotations share one type and one target, here the annotation type
            // itself. The counts below only hold if they end up in a single folder.
            var annotations = new[]
            {
                annotationType.CreateAnnotation(annotationType, "testAnnotation1", "", model),
                annotationType.CreateAnnotation(annotationType, "testAnnotation2", "", model),
                annotationType.CreateAnnotation(annotationType, "testAnnotation3", "", model)
            };
            // Only the first annotation's folder is read. The expected count of 3 shows that the
            // other two annotations land in the same folder.
            folder = annotations[0].Folder;
        });

        // Filtered as IObject and as IAnnotation, the folder gives all three annotations. Filtered
        // as IPackage, it gives nothing, which shows the generic argument filters by kind.
        Assert.That(folder.GetObjects<IObject>(), Has.Count.EqualTo(3),
            $"{nameof(IFolder.GetObjects)}<{nameof(IObject)}>()");
        Assert.That(folder.GetObjects<IAnnotation>(), Has.Count.EqualTo(3),
            $"{nameof(IFolder.GetObjects)}<{nameof(IAnnotation)}>()");
        Assert.That(folder.GetObjects<IPackage>(), Is.Empty, $"{nameof(IFolder.GetObjects)}<{nameof(IPackage)}>()");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Without AnnotationSupertype, objectType is a plain object type, so CreateAnnotation on it
    /// must fail.
    /// </summary>
    [Test]
    public void Annotation_CreateAnnotationOfNonAnnotationType()
    {
        IPackage model = null;
        IObjType objectType = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, model);
        });

        // Assert.Catch accepts an exception of any type, so this does not check which error is
        // raised, only that one is.
        Assert.Catch(() => objectType.CreateAnnotation(objectType, "testAnnotation", "", model),
            $"{nameof(IObjType)} without annotation supertype");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Builds all six kinds of target: package, attribute type, object type, relationship type and
    /// the attribute definitions on both types. It also builds an annotation type but creates no
    /// annotations. The setup and destroy steps must not throw.
    /// </summary>
    [Test]
    public void Annotation_IsAnnotatedWithoutAnnotations()
    {
        IPackage model = null;
        IAttrType attrType = null;
        IObjType objectType = null;
        IRelType relType = null;
        IAttrDef attrDef = null;
        IRelAttrDef relAttrDef = null;
        IObjType annotationType = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "",
                AttrValueType.String, "", "", model);
            objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type",
                "Object type with an annotations assigned", false, model);
            // Both ends use Cardinality.C1, and both flags are false. The type name and
            // description are the only values that differ between tests.
            relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
                "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false,
                false, model);
            attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            // The relationship type's attribute definition uses the same name as the object type's
            // one. That is accepted because the two have different owners, and the setup block
            // must not throw.
            relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
        });

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Uses the same six targets as the test above, but now annotates every one of them with one
    /// annotation type.
    /// </summary>
    [Test]
    public void Annotation_IsAnnotatedWithAnnotations()
    {
        IPackage model = null;
        IAttrType attrType = null;
        IObjType objectType = null;
        IRelType relType = null;
        IAttrDef attrDef = null;
        IRelAttrDef relAttrDef = null;
        IObjType annotationType = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "",
                AttrValueType.String, "", "", model);
            objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type",
                "Object type with an annotations assigned", false, model);
            relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
                "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false,
                false, model);
            attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            // The package is both the target and the owner here. All six annotations share the
            // name testAnnotation, which is accepted because each has a different target.
            annotationType.CreateAnnotation(model, "testAnnotation", "", model);
            annotationType.CreateAnnotation(attrType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(relType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(attrDef, "testAnnotation", "", model);
            annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", model);
        });

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Builds six annotated targets, then calls IsAnnotated on each with a null type, a null type
    /// name and an empty type name. Each call only has to return without an exception.
    /// </summary>
    [Test]
    public void Annotation_IsAnnotatedWithMissingAnnotationType()
    {
        IPackage model = null;
        IAttrType attrType = null;
        IObjType objectType = null;
        IRelType relType = null;
        IAttrDef attrDef = null;
        IRelAttrDef relAttrDef = null;
        IObjType annotationType = null;
        // These typed variables choose between the IObjType and string overloads of IsAnnotated,
        // just as the null variables do for GetObjects above.
        IObjType nullAnnotationType = null;
        string nullAnnotationTypeName = null;
        string emptyAnnotationTypeName = string.Empty;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "",
                AttrValueType.String, "", "", model);
            objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type",
                "Object type with an annotations assigned", false, model);
            relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
                "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false,
                false, model);
            attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false,
                model);
            annotationType.AddSupertype(AnnotationSupertype);
            annotationType.CreateAnnotation(model, "testAnnotation", "", model);
            annotationType.CreateAnnotation(attrType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(relType, "testAnnotation", "", model);
            annotationType.CreateAnnotation(attrDef, "testAnnotation", "", model);
            annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", model);
        });

        // The six calls cover every target kind with a null IObjType. Each message pairs the
        // target name with the overload used.
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(model, nullAnnotationType),
            $"{nameof(model)}, {nameof(IObjType)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(objectType, nullAnnotationType),
            $"{nameof(objectType)}, {nameof(IObjType)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relType, nullAnnotationType),
            $"{nameof(relType)}, {nameof(IObjType)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrType, nullAnnotationType),
            $"{nameof(attrType)}, {nameof(IObjType)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrDef, nullAnnotationType),
            $"{nameof(attrDef)}, {nameof(IObjType)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relAttrDef, nullAnnotationType),
            $"{nameof(relAttrDef)}, {nameof(IObjType)}");

        // This repeats the six targets through the string overload with a null name.
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(model, nullAnnotationTypeName),
            $"{nameof(model)}, {nameof(String)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(objectType, nullAnnotationTypeName),
            $"{nameof(objectType)}, {nameof(String)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relType, nullAnnotationTypeName),
            $"{nameof(relType)}, {nameof(String)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrType, nullAnnotationTypeName),
            $"{nameof(attrType)}, {nameof(String)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrDef, nullAnnotationTypeName),
            $"{nameof(attrDef)}, {nameof(String)}");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relAttrDef, nullAnnotationTypeName),
            $"{nameof(relAttrDef)}, {nameof(String)}");

        // The last group passes an empty name, so the string overload gets a non-null value that
        // matches no type.
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(model, emptyAnnotationTypeName),
            $"{nameof(model)}, \"\"");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(objectType, emptyAnnotationTypeName),
            $"{nameof(objectType)}, \"\"");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relType, emptyAnnotationTypeName),
            $"{nameof(relType)}, \"\"");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrType, emptyAnnotationTypeName),
            $"{nameof(attrType)}, \"\"");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(attrDef, emptyAnnotationTypeName),
            $"{nameof(attrDef)}, \"\"");
        Assert.DoesNotThrow(() => AnnotationTargetExtensions.IsAnnotated(relAttrDef, emptyAnnotationTypeName),
            $"{nameof(relAttrDef)}, \"\"");

        Assert.DoesNotThrow(() => model.Destroy());
    }

    /// <summary>
    /// Creates two annotation types but uses only AssignedAnnotationType to annotate the six
    /// targets. NotAssignedAnnotationType also gets the annotation supertype.
    /// </summary>
    [Test]
    public void Annotation_IsAnnotatedWithOtherAnnotationType()
    {
        IPackage model = null;
        IAttrType attrType = null;
        IObjType objectType = null;
        IRelType relType = null;
        IAttrDef attrDef = null;
        IRelAttrDef relAttrDef = null;
        IObjType assignedAnnotationType = null;
        IObjType notAssignedAnnotationType = null;

        Assert.DoesNotThrow(() =>
        {
            model = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
            attrType = TestRepository.CreateAttrType("TestAttrType", "Test Attribute Type", "",
                AttrValueType.String, "", "", model);
            objectType = TestRepository.CreateObjType("TestObjType", "Test Object Type",
                "Object type with an annotations assigned", false, model);
            relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type",
                "Relationship type with no annotations assigned", "", "", Cardinality.C1, Cardinality.C1, false,
                false, model);
            attrDef = objectType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrType);
            assignedAnnotationType = TestRepository.CreateObjType("AssignedAnnotationType",
                "Assigned Annotation Type", "", false, model);
            assignedAnnotationType.AddSupertype(AnnotationSupertype);
            notAssignedAnnotationType = TestRepository.CreateObjType("NotAssignedAnnotationType",
                "Not Assigned Annotation Type", "", false, model);
            notAssignedAnnotationType.AddSupertype(AnnotationSupertype);
            // The six annotations come from AssignedAnnotationType only, so no target has an
            // annotation of NotAssignedAnnotationType.
            assignedAnnotationType.CreateAnnotation(model, "testAnnotation", "", model);
            assignedAnnotationType.CreateAnnotation(attrType, "testAnnotation", "", model);
            assignedAnnotationType.CreateAnnotation(objectType, "testAnnotation", "", model);
            assignedAnnotationType.CreateAnnotation(relType, "testAnnotation", "", model);
            assignedAnnotationType.CreateAnnotation(attrDef, "testAnnotation", "", model);
            assignedAnnotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", model);
        });

        // As in every test, the package is destroyed last, and the test passes when setup and
        // destruction finish without an exception.
        Assert.DoesNotThrow(() => model.Destroy());
    }
}
