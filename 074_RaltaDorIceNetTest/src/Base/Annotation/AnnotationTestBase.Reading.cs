/*
 * Tests the annotation API by building small models in TestRepository and attaching annotation
 * objects to attribute definitions. Most tests follow one pattern: create one or more packages,
 * create an object type with pcsthudiqsrn added as a supertype, create an object or relationship
 * type with an attribute definition, create an annotation on that definition, and destroy the
 * packages at the end. The variations cover where the annotation is stored relative to package
 * dependencies, annotation attribute values, and lookup by annotation type object or by name.
 * Others cover null and empty lookup keys, destroying a single annotation, and null target or
 * package arguments. Tests that create packages destroy them before returning.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
  /// <summary>
  /// Tests the Annotation API.
  /// </summary>
  public abstract partial class AnnotationTestBase
  {
    /// <summary>
    /// Uses three packages: the object type and its attribute type go in objTypePackage, and the
    /// annotation type goes in annotationTypePackage. The annotation itself goes in a third
    /// package, so it is stored apart from both the type it annotates and the type it is an
    /// instance of.
    /// </summary>
    [Test()]
    public void ReadAnnotationsFromModelWithPackageDependency()
    {
      IPackage objTypePackage = TestRepository.CreatePackage("ObjTypePackage", "Object Type Package", "", "0.0.0.0");
      IPackage annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
      IPackage annotationContainerPackage = TestRepository.CreatePackage("annotationContainerPackage", "Anotation Container Package", "", "0.0.0.0");
      // The dependencies run from the container package to both type packages, which is the same
      // direction as the references its annotation holds to the attribute definition and to the
      // annotation type.
      annotationContainerPackage.AddDependency(objTypePackage);
      annotationContainerPackage.AddDependency(annotationTypePackage);
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
      // The same AddSupertype(pcsthudiqsrn) call comes before every CreateAnnotation in this file.
      // ObjTypeWithoutAnnotationSupertype is the only test that leaves it out, and it creates no
      // annotation.
      annotationType.AddSupertype(pcsthudiqsrn);
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "Object type with an annotations assigned", false, objTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", objTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(attrDef, "testAnnotationInContainerPackage", "", annotationContainerPackage);

      // Teardown destroys the dependent package first and the packages it depends on afterwards.
      // The tests below keep this order whichever way their dependency points.
      annotationContainerPackage.Destroy();
      objTypePackage.Destroy();
      annotationTypePackage.Destroy();
    }

    [Test()]
    public void ReadAnnotationsFromAnnotationTypeWithPackageDependency()
    {
      // Here the package of the annotated relationship type depends on the annotation type's
      // package, and the annotation is stored in that relationship package. The annotation
      // therefore sits beside its target, and its type comes from a dependency.
      IPackage relTypePackage = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");
      IPackage annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
      relTypePackage.AddDependency(annotationTypePackage);
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);
      // Every CreateRelType call in this file passes the same casts, flags and empty strings, and
      // differs only in the package.
      IRelType relType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, relTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", relTypePackage);
      IRelAttrDef relAttrDef = relType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(relAttrDef, "testAnnotationInObjTypePackage", "", relTypePackage);

      // relTypePackage holds the dependency, so it is destroyed before annotationTypePackage.
      relTypePackage.Destroy();
      annotationTypePackage.Destroy();
    }

    [Test()]
    public void ReadAnnotationsFromModelWithoutPackageDependency()
    {
      // The dependency points the other way from the previous test: the annotation type's package
      // depends on relTypePackage, which depends on nothing. The annotation is stored with its
      // annotation type rather than with its target.
      IPackage relTypePackage = TestRepository.CreatePackage("RelTypePackage", "Relationship Type Package", "", "0.0.0.0");
      IPackage annotationTypePackage = TestRepository.CreatePackage("AnnotationTypePackage", "Annotation Type Package", "", "0.0.0.0");
      annotationTypePackage.AddDependency(relTypePackage);
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, annotationTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);
      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, relTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", relTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(relAttrDef, "testAnnotationInAnnotationTypePackage", "", annotationTypePackage);

      // annotationTypePackage holds both the dependency and the annotation, so it goes before
      // relTypePackage.
      annotationTypePackage.Destroy();
      relTypePackage.Destroy();
    }

    [Test()]
    public void ReadModelsFromModelCache()
    {
      // Single-package case: the annotation type, the annotated object type, its attribute type
      // and the annotation all share modelTypePackage, and the only teardown is one Destroy of
      // that package.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", modelTypePackage);

      modelTypePackage.Destroy();
    }

    [Test()]
    public void ObjTypeWithoutAnnotationSupertype()
    {
      // Same setup as ReadModelsFromModelCache, except the type named TestAnnotationType gets no
      // pcsthudiqsrn supertype and no annotation is created.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);

      modelTypePackage.Destroy();
    }

    [Test()]
    public void ReadAnnotationsFromModelCacheWithAttrValues()
    {
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationWithAttributes", "Test Annotation Type With Attributes", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      // The annotation type gets its own string attribute definition, TestStringAttribute, with an
      // attribute type separate from the one used by the annotated object type.
      IAttrType attrTypeStringForAnnotation = TestRepository.CreateAttrType("TestStringAttrTypeForAnnotation", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef stringAttrDefForAnnotation = annotationType.CreateAttrDef("TestStringAttribute", "Test String Attribute", "", attrTypeStringForAnnotation);

      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeStringForModel = TestRepository.CreateAttrType("TestStringAttrTypeForModel", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("AnnotatedAttrDef", "Annotated Attribute Definition", "", attrTypeStringForModel);
      IObject annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", modelTypePackage);

      // The first argument matches the name given to annotationType and the second matches the
      // attribute definition created on it. Renaming either one means changing this call too.
      annotation.SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", "TestValue");

      modelTypePackage.Destroy();
    }

    [Test()]
    public void IsAnnotationForAttrDef()
    {
      // A single attribute definition receives two annotations of different annotation types that
      // share the name testAnnotation, so only their annotation type tells them apart.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);

      IObjType annotationTypeToFind = TestRepository.CreateObjType("TestAnnotationTypeToFind", "Test Annotation Type to Find", "", false, modelTypePackage);
      annotationTypeToFind.AddSupertype(pcsthudiqsrn);
      IObject annotationToFind = annotationTypeToFind.CreateAnnotation(attrDef, "testAnnotation", "", modelTypePackage);

      // A second annotation of another type is placed on the same attribute definition, so the
      // lookups below run against a target that holds annotations of two types.
      IObjType annotationTypeToSkip = TestRepository.CreateObjType("TestAnnotationTypeToSkip", "Test Annotation Type to Skip", "", false, modelTypePackage);
      annotationTypeToSkip.AddSupertype(pcsthudiqsrn);
      IObject annotationToSkip = annotationTypeToSkip.CreateAnnotation(attrDef, "testAnnotation", "", modelTypePackage);

      ((IAnnotationTarget)attrDef).GetAnnotations(annotationTypeToFind);
      ((IAnnotationTarget)attrDef).GetAnnotations("TestAnnotationTypeToFind");

      ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>(annotationTypeToFind);
      ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>("TestAnnotationTypeToFind");

      // The four lookups query the same target by the annotation type object and by its name, each
      // in the untyped form and the IAnnotation-typed form. The name string must match the name
      // given to annotationTypeToFind.
      modelTypePackage.Destroy();
    }

    [Test()]
    public void IsAnyAnnotationForAttrDef()
    {
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);

      // The typed null locals make each call bind to the IObjType overload or the string overload.
      // The calls pass null to each, plus an empty name, in both the untyped and IAnnotation-typed
      // forms, against an attribute definition that carries no annotations.
      IObjType noAnnotationType = null;
      string noAnnotationTypeName = null;

      ((IAnnotationTarget)attrDef).GetAnnotations(noAnnotationType);
      ((IAnnotationTarget)attrDef).GetAnnotations(noAnnotationTypeName);
      ((IAnnotationTarget)attrDef).GetAnnotations("");
      ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>(noAnnotationType);
      ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>(noAnnotationTypeName);
      ((IAnnotationTarget)attrDef).GetAnnotations<IAnnotation>("");

      modelTypePackage.Destroy();
    }

    [Test()]
    public void IsAnnotation()
    {
      // Minimal case with one annotation type, one annotated attribute definition and one
      // annotation, all in one package.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(this.pcsthudiqsrn);
      IObjType objType = TestRepository.CreateObjType("TestObjType", "Test Object Type", "", false, modelTypePackage);
      IAttrType attrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IAttrDef attrDef = objType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", attrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(attrDef, "testAnnotation", "", modelTypePackage);

      modelTypePackage.Destroy();
    }

    [Test()]
    public void GetCoreAnnotationTypeByName()
    {
      // Looks up the type by the name Core.Annotation directly from the repository. No package is
      // created, so this test has nothing to destroy.
      IObjType annotationTypeToFind = TestRepository.GetObjTypeByName("Core.Annotation");
    }

    [Test()]
    public void ReadAnnotationsFromRelAttributesWithoutAnnotations()
    {
      // The relationship attribute definition receives no annotation at all. The test passes when
      // the setup and Destroy complete without an exception.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");
      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);
      modelTypePackage.Destroy();
    }

    [Test()]
    public void AddAnnotationToRelAttrDef()
    {
      // Attaches one annotation to a relationship attribute definition and reads it back through
      // IAnnotationTarget.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);

      IObject annotation = annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", modelTypePackage);
      // AreEquivalent ignores order but requires the same elements with the same counts, so
      // GetAnnotations must return exactly this one annotation. Both sides are cast to the
      // non-generic IEnumerable that CollectionAssert compares.
      CollectionAssert.AreEquivalent((System.Collections.IEnumerable)new IObject[] { annotation }, (System.Collections.IEnumerable)((IAnnotationTarget)relAttrDef).GetAnnotations());

      modelTypePackage.Destroy();
    }

    [Test()]
    public void DestroyAnnotationOfRelAttrDef()
    {
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", modelTypePackage);

      // The annotation is destroyed on its own while its package still exists, and the package is
      // destroyed only after that.
      annotation.Destroy();

      modelTypePackage.Destroy();
    }

    [Test()]
    public void ReadAnnotationsFromRelAttributesWithAnnotations()
    {
      // Same setup as DestroyAnnotationOfRelAttrDef, except the annotation stays in place until
      // its package is destroyed.
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);
      IObject annotation = annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", modelTypePackage);

      modelTypePackage.Destroy();
    }

    [Test()]
    public void AddAnnotationWithNullTarget()
    {
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);

      // The try/finally destroys the package even when CreateAnnotation throws on the null target.
      // Any exception from the call still propagates once the finally block has run.
      try
      {
        annotationType.CreateAnnotation(null, "testAnnotation", "", modelTypePackage);
      }
      finally
      {
        modelTypePackage.Destroy();
      }
    }

    [Test()]
    public void AddAnnotationWithNullPackage()
    {
      IPackage modelTypePackage = TestRepository.CreatePackage("TestPackage", "Test Package", "", "0.0.0.0");

      IObjType annotationType = TestRepository.CreateObjType("TestAnnotationType", "Test Annotation Type", "", false, modelTypePackage);
      annotationType.AddSupertype(pcsthudiqsrn);

      IRelType sourceRelType = TestRepository.CreateRelType("TestRelType", "Test Relationship Type", "Relationship type with no annotations assigned", "", "", (Cardinality)1, (Cardinality)1, false, false, modelTypePackage);
      IAttrType sourceAttrTypeForModel = TestRepository.CreateAttrType("TestStringAttrType", "Test String Attribute Type", "", 0, "", "", modelTypePackage);
      IRelAttrDef relAttrDef = sourceRelType.CreateAttrDef("TestAttrDef", "Test Attribute Definition", "", sourceAttrTypeForModel);

      try
      {
        // This time the package is null and the target is valid. The surrounding try/finally plays
        // the same role as in the previous test.
        annotationType.CreateAnnotation(relAttrDef, "testAnnotation", "", null);
      }
      finally
      {
        modelTypePackage.Destroy();
      }
    }
  }
}
