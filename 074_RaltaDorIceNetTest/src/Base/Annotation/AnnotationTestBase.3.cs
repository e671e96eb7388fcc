/*
 * Tests check how annotations attached to model elements are read back: GetAnnotations on an
 * association end, a structured definition, packages and a pseudo object, filtered by an
 * annotation type given as an object or as a name, and the repository-wide lookup
 * TestRepository.GetAnnotated. Most tests follow one order. A first ExecuteTransaction reads
 * elements and their annotation links into captured locals. Assertions then run against those
 * locals. A last ExecuteTransaction removes the links the test looked at. Links are selected with
 * Single and counts are asserted exactly, so the tests depend on repository content that packages
 * named Bo, Core, Model, Test and AnnoBase already carry.
 */
using System;
using System.Collections;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Annotation
{

    public abstract partial class AnnotationTestBase
    {

        /// <summary>
        /// Filtering an association end's annotations by an object type must return only the link
        /// whose annotation has that exact type. The end is found by its property-definition name.
        /// Its links are told apart by annotation Id, so the assertion can tell which one
        /// GetAnnotations returned.
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest()
        {
            // These locals start as null and are assigned inside the transaction lambda. The
            // closure carries the values out, so the assertions after ExecuteTransaction can use
            // them.
            IObjType iObjType = null;
            IAssociationEnd iassociationEnd = null;
            IAnnotation ianno_anno_st = null;
            IAnnotationLink iannolink_anno_st = null;
            IAnnotationLink iannolink_anno_base = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                // The object type is found by matching its Type property against the boot model's
                // ObjType_Package_Association. It becomes the filter passed to GetAnnotations
                // after the transaction.
                iObjType = ((IModelRepository)pTrans.Repo).ReadSingleObject<IObjType>(new PropertyCondition(PropertyDef.Type, RaltaDor.IceNet.Core.Model.Boot.ModelPackage.Current.ObjType_Package_Association), null);
                iassociationEnd = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAssociationEnd>(new PropertyCondition(IceNetConstants.PropertyDefName, "l_boPackage_r_rel_annos"), null);
                // The annotation is read by the annotation object type with no extra condition.
                // Its Id is what identifies the exact-type link in the next statement.
                ianno_anno_st = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.Annotation, null);
                // The association end carries two links: the one to the exact-type annotation
                // read above, and the base link, which is the other one.
                iannolink_anno_st = (IAnnotationLink)iassociationEnd.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), null).Single<IModelLink>(l => Equals(((IAnnotationLink)l).GetAnnotation().Id, ianno_anno_st.Id));
                // Last with a predicate does not fail when several links pass the filter, unlike
                // Single. It returns the final match in enumeration order. This link is never
                // asserted on; it is kept only so cleanup can remove it.
                iannolink_anno_base = (IAnnotationLink)iassociationEnd.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), null).Last<IModelLink>(l => !ReferenceEquals(l, iannolink_anno_st));
			}));
            // GetAnnotations is called outside the transaction. Single fails the test if the
            // filter also lets the base link through. AreSame then requires the very link instance
            // read earlier, not an equal copy.
            IObject defaultInstance = iassociationEnd.GetAnnotations(iObjType).Single<IObject>();
            Assert.AreSame((object)iannolink_anno_st, (object)defaultInstance);
            // Both links read during setup are removed together inside one transaction.
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iassociationEnd.RemoveAnnotationLink(iannolink_anno_st);
                iassociationEnd.RemoveAnnotationLink(iannolink_anno_base);
			}));
		}


        /// <summary>
        /// Here the filter is pcsthudiqsrn. The end carries one link keyed by
        /// Property_Annotation_SuperType and one keyed by Property_Annotation_SubType. Only the
        /// supertype-keyed link is expected back, and the object and name overloads must agree.
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest()
        {
            IObjType iObjType = null;
            IAssociationEnd iassociationEnd = null;
            IAnnotation ianno_anno_base = null;
            IAnnotationLink iannolink_anno_super = null;
            IAnnotationLink iannolink_anno_sub = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iObjType = ((IModelRepository)pTrans.Repo).ReadSingleObject<IObjType>(new PropertyCondition(PropertyDef.Type, RaltaDor.IceNet.Core.Model.Boot.ModelPackage.Current.ObjType_Package_Association), null);
                iassociationEnd = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAssociationEnd>(new PropertyCondition(IceNetConstants.PropertyDefName, "l_boPackage_r_rel_annos"), null);
                ianno_anno_base = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, null);
                // SelectLinks takes a predicate over each link's property collection. ContainsKey2
                // keeps links carrying the given property, and Single asserts that exactly one
                // such link exists.
                iannolink_anno_super = (IAnnotationLink)iassociationEnd.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
                iannolink_anno_sub = (IAnnotationLink)iassociationEnd.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SubType)).Single<IModelLink>();
			}));
            // Passing pcsthudiqsrn itself must yield exactly one result: the supertype-keyed link
            // instance, compared by reference.
            IObject defaultInstance1 = iassociationEnd.GetAnnotations(pcsthudiqsrn).Single<IObject>();
            Assert.AreSame((object)iannolink_anno_super, (object)defaultInstance1);
            // Passing pcsthudiqsrn.Name must resolve to the same result. AreSame checks identity,
            // so both overloads must return the identical object rather than two equal ones.
            IObject defaultInstance2 = iassociationEnd.GetAnnotations(pcsthudiqsrn.Name).Single<IObject>();
            Assert.AreSame((object)defaultInstance1, (object)defaultInstance2);
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iassociationEnd.RemoveAnnotationLink(iannolink_anno_super);
                iassociationEnd.RemoveAnnotationLink(iannolink_anno_sub);
			}));
		}


        /// <summary>
        /// A structured definition with one annotation link must return an empty result when
        /// filtered by the association object type, which is not an annotation type.
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest()
        {
            IObjType iObjType = null;
            IStructuredDef iStructuredDef = null;
            IAnnotation iannotation = null;
            IAnnotationLink iAnnotationLink = null;
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iObjType = ((IModelRepository)pTrans.Repo).ReadSingleObject<IObjType>(new PropertyCondition(PropertyDef.Type, RaltaDor.IceNet.Core.Model.Boot.ModelPackage.Current.ObjType_Package_Association), null);
                // The structured definition is found by its Type matching ObjType_Pseudo. The same
                // lookup is reused by the next three tests.
                iStructuredDef = ((IModelRepository)pTrans.Repo).ReadSingleObject<IStructuredDef>(new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Pseudo), null);
                iannotation = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.Annotation, null);
                // With a null filter passed to SelectLinks, Single requires the call to yield
                // exactly one link.
                iAnnotationLink = (IAnnotationLink)iStructuredDef.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), null).Single<IModelLink>();
			}));
            // The cast to IEnumerable picks NUnit's collection overload of Assert.IsEmpty rather
            // than its string overload.
            Assert.IsEmpty((System.Collections.IEnumerable)iStructuredDef.GetAnnotations(iObjType));
            ExecuteTransaction(new Transactional((pTrans, pArgs) => iStructuredDef.RemoveAnnotationLink(iAnnotationLink)));
		}


        /// <summary>
        /// Each GetAnnotations overload is called with null type arguments and must throw
        /// IceNetRuntimeException carrying the expected code. Setup only locates the
        /// supertype-keyed link so it can be removed at the end.
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest()
        {
            IObjType iObjType = null;
            IStructuredDef iStructuredDef = null;
            IAnnotation iannotation1 = null;
            IAnnotation iannotation2 = null;
            IAnnotationLink iannotationLink = null;
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iObjType = ((IModelRepository)pTrans.Repo).ReadSingleObject<IObjType>(new PropertyCondition(PropertyDef.Type, RaltaDor.IceNet.Core.Model.Boot.ModelPackage.Current.ObjType_Package_Association), null);
                iStructuredDef = ((IModelRepository)pTrans.Repo).ReadSingleObject<IStructuredDef>(new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Pseudo), null);
                iannotation1 = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.Annotation, null);
                iannotation2 = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.Property_Annotation_OptSelfRecursiveRel));
                iannotationLink = (IAnnotationLink)iStructuredDef.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
			}));


			// The single-argument overloads expect code 1300, whether the type comes as an
			// IRtObjType or a string. The casts on null choose which overload is called.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((IRtObjType)null)), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((string)null)), 1300);
			// The IRtObjType plus property collection overload expects 1301. The string plus
			// property collection overload on the next line expects 1300. Any change to argument
			// checking has to keep this split.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((IRtObjType)null, (IPropertyCollection) null)), 1301);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((string) null, (IPropertyCollection) null)), 1300);
			// The IEqualityComparer overload is called with a null string type name and expects
			// 1300.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((string)null, (IEqualityComparer) null)), 1300);
			// The IRtObjType plus PropertyCondition array overload expects 1301, matching the
			// other two-argument IRtObjType case.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => iStructuredDef.GetAnnotations((IRtObjType) null, (PropertyCondition[]) null)), 1301);
			ExecuteTransaction(new Transactional((pTrans, pArgs) => iStructuredDef.RemoveAnnotationLink(iannotationLink)));
		}


        /// <summary>
        /// GetAnnotations&lt;IAnnotation&gt; returns annotations as typed objects. Filtering the
        /// structured definition by pcsthudiqsrn must return exactly one. Its Id must match the
        /// AnnotationBase object whose Type is ObjType_Annotation.
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_AsBoInterface_AnnotationSupertypeTest()
        {
            IAnnotation iAnnotation1 = null;
            IStructuredDef iStructuredDef = null;
            IAnnotation ianno_anno_base = null;
            IAnnotationLink iAnnotationLink1 = null;
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iStructuredDef = ((IModelRepository)pTrans.Repo).ReadSingleObject<IStructuredDef>(new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Pseudo), null);
                iAnnotation1 = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, null);
                // AnnotationBase objects are narrowed by a Type condition equal to
                // ObjType_Annotation. The Id of the result is the value the typed query must
                // produce.
                ianno_anno_base = ((IModelRepository)pTrans.Repo).ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation));
                iAnnotationLink1 = (IAnnotationLink)iStructuredDef.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
			}));
            IAnnotation iAnnotation2 = iStructuredDef.GetAnnotations<IAnnotation>(pcsthudiqsrn).Single<IAnnotation>();
            // Ids are compared by value. The expected object was read inside the transaction and
            // the result comes from a separate typed call, so only the stored identity is required
            // to match.
            Assert.AreEqual((object)ianno_anno_base.Id, (object)iAnnotation2.Id);
            IAnnotation iAnnotation3 = iStructuredDef.GetAnnotations<IAnnotation>(pcsthudiqsrn.Name).Single<IAnnotation>();
            // The typed object overload and the typed name overload must return the identical
            // instance.
            Assert.AreSame((object)iAnnotation2, (object)iAnnotation3);
            ExecuteTransaction(new Transactional((pTrans, pArgs) => iStructuredDef.RemoveAnnotationLink(iAnnotationLink1)));
		}


        /// <summary>
        /// A typed call with the concrete interface ITestAnnotationWithAttributes must return the
        /// expected object. Its attribute values must also be readable, here TestStringAttribute
        /// holding "TestValue".
        /// </summary>
        [Test]
		public void RelAttrDef_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
        {
            ITestAnnotationWithAttributes iAnnotation1 = null;
            IStructuredDef iStructuredDef = null;
            ITestAnnotationWithAttributes iAnnotation2 = null;
            IAnnotationLink iAnnotationLink1 = null;
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                iStructuredDef = ((IModelRepository)pTrans.Repo).ReadSingleObject<IStructuredDef>(new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Pseudo), null);
                iAnnotation1 = ((IModelRepository)pTrans.Repo).ReadSingleObject<ITestAnnotationWithAttributes>((ObjType)TestModelPackage.Current.AnnotationWithAttributes, null);
                // The expected annotation is the AnnotationWithAttributes object whose Type is
                // ObjType_AnnotationBase. Only its Id is compared with the typed result.
                iAnnotation2 = ((IModelRepository)pTrans.Repo).ReadSingleObject<ITestAnnotationWithAttributes>((ObjType)TestModelPackage.Current.AnnotationWithAttributes, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_AnnotationBase));
                iAnnotationLink1 = (IAnnotationLink)iStructuredDef.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
			}));
            ITestAnnotationWithAttributes iAnnotation3 = iStructuredDef.GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single<ITestAnnotationWithAttributes>();
            Assert.AreEqual((object)iAnnotation2.Id, (object)iAnnotation3.Id);
            // The attribute is read from the typed result after the transaction has ended.
            Assert.AreEqual((object)"TestValue", (object)iAnnotation3.TestStringAttribute);
            ExecuteTransaction(new Transactional((pTrans, pArgs) => iStructuredDef.RemoveAnnotationLink(iAnnotationLink1)));
		}



        // ==================== Tests on Package ====================


        [Test]
		public void Package_NoAssignedAnnotationsTest()
        {
            // The Bo package must have no annotations. This is checked both after the reading
            // transaction and inside a new one, so the result must not depend on being inside a
            // transaction.
            ModelPackage modelPackage = null;
            // Casting null to ObjType selects the ReadSingleObject overload taking a type and
            // conditions. The package is then found only by its property-definition name.
            ExecuteTransaction(new Transactional((pTrans, pArgs) => modelPackage = ((IModelRepository)pTrans.Repo).ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Bo"))));
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotations());
            ExecuteTransaction(new Transactional((pTrans, pArgs) => CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotations())));
        }


        [Test]
		public void Package_AssignAnnotationTest()
        {
            // Reading the package, creating and linking an annotation, and checking the result
            // each happen in separate transactions. The check therefore sees the link only if it
            // survived the end of the transaction that added it.
            ModelPackage modelPackage = null;
            ExecuteTransaction(new Transactional((pTrans, pArgs) => modelPackage = ((IModelRepository)pTrans.Repo).ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"))));
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                // DateTime.Now gives local time. The value only fills the annotation's DateTimeVal
                // property and is not checked later.
                DateTime now = DateTime.Now;
                // CreateObject receives the annotation type and a property dictionary holding the
                // display name and the time. The cast to Annotation requires that the repository
                // returns that class for this type.
                Annotation annotation = (Annotation)((IModelRepository)pTrans.Repo).CreateObject(TestModelPackage.Current.Annotation, new PropertyDictionary()
				{
					{
						PropertyDef.DisplayName,
						(PropertyValue)"TestAnnotation"
					},
					{
						TestModelPackage.Current.Property_Annotation_DateTimeVal,
						(PropertyValue)now
					}
				});
                // The package object read in the first transaction is reused here in a later
                // transaction to add the link.
                modelPackage.AddAnnotationLink(annotation);
			}));
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IObject[] permissions = modelPackage.GetAnnotations();
                // Exactly one annotation is expected, and its type name must equal
                // TestModelPackage.Current.Annotation.
                Assert.AreEqual(1, permissions.Length);
                Assert.AreEqual((object)TestModelPackage.Current.Annotation, (object)permissions[0].GetObjTypeName());
			}));
		}


        /// <summary>
        /// Linking, reading and snapshotting the links happen in one transaction, and removal
        /// happens in a second. Afterwards every query path that could still reach the annotation
        /// must come back empty. Last, the annotation objects themselves are deleted.
        /// </summary>
        [Test]
		public void Package_RemoveAnnotationTest()
        {
            ModelPackage modelPackage = null;
            IObject perm = null;
            // This starts as an empty array rather than null, so both loops run zero times if the
            // first transaction never assigns it.
            IModelLink[] iModelLinkArray = new IModelLink[0];
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                DateTime now = DateTime.Now;
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                Annotation annotation = (Annotation)iModelRepository.CreateObject(TestModelPackage.Current.Annotation, new PropertyDictionary()
				{
					{
						PropertyDef.DisplayName,
						(PropertyValue)"TestAnnotation"
					},
					{
						TestModelPackage.Current.Property_Annotation_DateTimeVal,
						(PropertyValue)now
					}
				});
                modelPackage.AddAnnotationLink(annotation);
                // Single asserts the new annotation is the package's only one. It is kept so its
                // object type can drive the checks after removal.
                perm = modelPackage.GetAnnotations().Single<IObject>();
                // ToArray takes a snapshot of the links carrying Property_Annotation while the
                // transaction is open. The later transactions iterate this copy instead of
                // querying again.
                iModelLinkArray = modelPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).ToArray<IModelLink>();
			}));
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
				IModelLink[] iModelLinkArray1 = iModelLinkArray;
				for (int index = 0; index < iModelLinkArray1.Length; ++index)
                    modelPackage.RemoveAnnotationLink(iModelLinkArray1[index]);
			}));
            // After removal, four views must be empty: all annotations, annotations filtered by
            // the removed annotation's type, annotation objects, and the repository-wide search
            // for targets annotated with that type.
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotations());
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotations(perm.GetObjType()));
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotationObjects());
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)TestRepository.GetAnnotated(perm.GetObjType()));
			// Annotation objects are deleted only after their links are removed. Each one is
			// reached through GetAnnotation on a saved link.
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
				for (int index = 0; index < iModelLinkArray.Length; ++index)
                    ((IModelRepository)pTrans.Repo).DeleteObject(((IAnnotationLink)iModelLinkArray[index]).GetAnnotation());
			}));
        }


        /// <summary>
        /// Adding or removing a null annotation link must fail with code 1300 and leave the package
        /// without annotations.
        /// </summary>
        [Test]
		public void Package_AssignAnnotation_NullArgsTest()
        {
            ModelPackage modelPackage = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) => modelPackage = ((IModelRepository)pTrans.Repo).ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"))));
            // The mutators are checked through TransactionThrowsWithCode, whereas the getter
            // checks elsewhere use IceAssert.ThrowsWithCode. Both null calls expect 1300.
            TransactionThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => modelPackage.AddAnnotationLink(null)), 1300);
            TransactionThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => modelPackage.RemoveAnnotationLink(null)), 1300);
			// The package's annotations are read inside a transaction after the failed calls and
			// must be empty.
			ExecuteTransaction(new Transactional((pTrans, pArgs) => CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotations())));
		}


        /// <summary>
        /// An annotation created and linked on the Bo package inside one transaction must come back
        /// as the same instance when read outside it.
        /// </summary>
        [Test]
		public void Package_GetAllAnnotationsTest()
        {
            ModelPackage modelPackage = null;
            IObject defaultInstance = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                DateTime now = DateTime.Now;
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                ModelPackage repoPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Bo"));
                // The annotation type is cast to ObjType once and reused for CreateObject. Here
                // the properties are built with explicit Add calls rather than a collection
                // initializer.
                ObjType test_ano = (ObjType)TestModelPackage.Current.Annotation;
                DateTime dateTime = now;
                PropertyDictionary properties = new PropertyDictionary();
                properties.Add((IProperty)PropertyDef.DisplayName, (PropertyValue)"TestAnnotation");
                properties.Add(TestModelPackage.Current.Property_Annotation_DateTimeVal, (PropertyValue)dateTime);
                Annotation annotation = (Annotation)iModelRepository.CreateObject((ObjType)test_ano, properties);
                repoPackage.AddAnnotationLink(annotation);
                modelPackage = repoPackage;
                // The single annotation is captured inside the transaction, so it can be compared
                // with a read made after the transaction ends.
                defaultInstance = modelPackage.GetAnnotations().Single<IObject>();
			}));
            // AreSame requires object identity across the transaction boundary, not just an equal
            // Id.
            Assert.AreSame((object)defaultInstance, (object)modelPackage.GetAnnotations().Single<IObject>());
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                // Cleanup selects every link carrying Property_Annotation and removes each. It
                // then deletes the annotation object that was captured earlier.
                IModelLink[] iModelLinkArray = modelPackage.SelectLinks(((IModelRepository)pTrans.Repo).GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).ToArray<IModelLink>();
				for (int index = 0; index < iModelLinkArray.Length; ++index)
                    modelPackage.RemoveAnnotationLink(iModelLinkArray[index]);
                ((IModelRepository)pTrans.Repo).DeleteObject(defaultInstance);
			}));
		}


        /// <summary>
        /// The Bo package holds one link keyed by Property_Annotation, and its annotation is owned
        /// by Bo. So GetAnnotations, GetAnnotations by type name and GetAnnotationObjects must each
        /// return just that annotation.
        /// </summary>
        [Test]
		public void Package_GetAnnotationsFromModelPackageTest()
        {
            ModelPackage boPackage = null;
            ModelPackage packageAnnoBase = null;
            IObject iObject = null;
            IAnnotationLink iannolink_anno = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                boPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Bo"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>(new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                // This annotation is found by Type equal to ObjType_Annotation plus a DateTimeVal
                // condition given as the string "not null". Only its object type name is used, as
                // the filter for the second query.
                iObject = iModelRepository.ReadSingleObject<IObject>(new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation), new PropertyCondition(TestModelPackage.Current.Property_Annotation_DateTimeVal, "not null"));
                iannolink_anno = (IAnnotationLink)boPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            // This checks the precondition that the linked annotation's owning Package is Bo
            // itself, which the GetAnnotationObjects assertion below depends on.
            Assert.AreSame((object)boPackage, (object)iannolink_anno.GetAnnotation().Package);
            IObject[] annotations1 = boPackage.GetAnnotations();
            // AreEquivalent compares contents ignoring order but counting duplicates. Each result
            // must therefore hold that one annotation and nothing else.
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations1);
            IObject[] annotations2 = boPackage.GetAnnotations(iObject.GetObjTypeName());
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations2);
            IObject[] annotationObjects = boPackage.GetAnnotationObjects();
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotationObjects);
			ExecuteTransaction(new Transactional((pTrans, pArgs) => boPackage.RemoveAnnotationLink(iannolink_anno)));
		}


        /// <summary>
        /// Link target and owner differ here: the annotation linked to the Test package belongs to
        /// the AnnoBase package. The expected results show GetAnnotations following links, while
        /// GetAnnotationObjects lists annotations by owning package.
        /// </summary>
        [Test]
		public void Package_GetAnnotationsFromAnnotationTypePackageTest()
        {
            ModelPackage testPackage = null;
            ModelPackage packageAnnoBase = null;
            Annotation anno = null;
            IAnnotationLink iannolink_anno = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                testPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>(new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                // The expected annotation is the AnnotationBase object of Type ObjType_Annotation.
                // Its type name drives the filtered query below.
                anno = iModelRepository.ReadSingleObject<Annotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation));
                iannolink_anno = (IAnnotationLink)testPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            // This is the precondition the contrast rests on: the annotation's owning package is
            // AnnoBase, not Test.
            Assert.AreSame((object)packageAnnoBase, (object)iannolink_anno.GetAnnotation().Package);
            IObject[] annotations1 = testPackage.GetAnnotations();
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations1);
            IObject[] annotations2 = testPackage.GetAnnotations(anno.GetObjTypeName());
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations2);
            // Test owns no annotation objects even though one is linked to it. AnnoBase, the
            // owner, must return that annotation instead.
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)testPackage.GetAnnotationObjects());
            IObject[] annotationObjects = packageAnnoBase.GetAnnotationObjects();
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotationObjects);
			ExecuteTransaction(new Transactional((pTrans, pArgs) => testPackage.RemoveAnnotationLink(iannolink_anno)));
        }


        /// <summary>
        /// The link is selected from AnnoBase, yet the Core package's GetAnnotations must return
        /// its annotation both unfiltered and filtered by type name. As for ownership, only
        /// AnnoBase lists it through GetAnnotationObjects.
        /// </summary>
        [Test]
		public void Package_GetAnnotationsFromAnnotationContainerPackageTest()
        {
            ModelPackage corePackage = null;
            ModelPackage modelPackage = null;
            ModelPackage packageAnnoBase = null;
            IObject iObject = null;
            IAnnotationLink iannolink_anno = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                corePackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Core"));
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>(new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                // The filter annotation is read the same way as in the previous test. Only its
                // type name is used.
                iObject = iModelRepository.ReadSingleObject<Annotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation));
                iannolink_anno = (IAnnotationLink)packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            Assert.AreSame((object)packageAnnoBase, (object)iannolink_anno.GetAnnotation().Package);
            IObject[] annotations1 = corePackage.GetAnnotations();
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations1);
            IObject[] annotations2 = corePackage.GetAnnotations(iObject.GetObjTypeName());
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotations2);
            // Neither Core nor Model may own any annotation object, even though Core returns the
            // annotation through GetAnnotations.
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)corePackage.GetAnnotationObjects());
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)modelPackage.GetAnnotationObjects());
            IObject[] annotationObjects = packageAnnoBase.GetAnnotationObjects();
            CollectionAssert.AreEquivalent((IEnumerable)new IObject[1]
			{
				iannolink_anno.GetAnnotation()
			}, (IEnumerable)annotationObjects);
			ExecuteTransaction(new Transactional((pTrans, pArgs) => packageAnnoBase.RemoveAnnotationLink(iannolink_anno)));
        }


        /// <summary>
        /// The Test package carries two links, one keyed by Property_Annotation_ObjType and one
        /// keyed by Property_Annotation. Filtering by ObjType_TestAnnotation must return only the
        /// first link's annotation, as the same instance.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest()
        {
            ModelPackage testPackage = null;
            ModelPackage modelPackage = null;
            IAnnotationLink iannolink_pack_st = null;
            IAnnotationLink iannolink_pack_base = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                testPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                // Each Single asserts that exactly one link on Test carries the given key. A
                // second link with the same key would fail setup before any assertion runs.
                iannolink_pack_st = (IAnnotationLink)testPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                iannolink_pack_base = (IAnnotationLink)testPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            // The filter is the object type ObjType_TestAnnotation. Single fails if the
            // Property_Annotation link's annotation also matches.
            IObject defaultInstance = testPackage.GetAnnotations(TestModelPackage.Current.ObjType_TestAnnotation).Single<IObject>();
            Assert.AreSame((object)iannolink_pack_st.GetAnnotation(), (object)defaultInstance);
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                testPackage.RemoveAnnotationLink(iannolink_pack_st);
                testPackage.RemoveAnnotationLink(iannolink_pack_base);
			}));
		}


        /// <summary>
        /// Filtering the Test package by pcsthudiqsrn must return exactly one annotation: the one
        /// on AnnoBase's SubType-keyed link. The name overload must return the same instance.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest()
        {
            ModelPackage testPackage = null;
            ModelPackage packageAnnoBase = null;
            ModelPackage modelPackage = null;
            IAnnotationLink iannolink_base_super = null;
            IAnnotationLink iannolink_base_sub = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                testPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                // AnnoBase must carry exactly one link with Property_Annotation_SubType and
                // exactly one with Property_Annotation_SuperType, otherwise Single fails during
                // setup.
                IModelLink iModelLink = packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SubType)).Single<IModelLink>();
                iannolink_base_sub = (IAnnotationLink)iModelLink;
                iannolink_base_super = (IAnnotationLink)packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
			}));
            IObject defaultInstance1 = testPackage.GetAnnotations(pcsthudiqsrn).Single<IObject>();
            // Identity is checked against the annotation reached through the saved link, not
            // against the link itself as in the association-end tests.
            Assert.AreSame((object)iannolink_base_sub.GetAnnotation(), (object)defaultInstance1);
            IObject defaultInstance2 = testPackage.GetAnnotations(pcsthudiqsrn.Name).Single<IObject>();
            Assert.AreSame((object)defaultInstance1, (object)defaultInstance2);
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                testPackage.RemoveAnnotationLink(iannolink_base_super);
                testPackage.RemoveAnnotationLink(iannolink_base_sub);
			}));
		}


        /// <summary>
        /// A pseudo object with one Property_Annotation link must return nothing when filtered by
        /// ObjType_Package.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest()
        {
            ModelPackage modelPackage = null;
            PseudoObj pseudoObj = null;
            IAnnotationLink iAnnotationLink = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>(new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                // The pseudo object is read by its class alone, with a null type and no condition.
                pseudoObj = iModelRepository.ReadSingleObject<PseudoObj>((ObjType)null);
                iAnnotationLink = (IAnnotationLink)pseudoObj.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            Assert.IsEmpty((System.Collections.IEnumerable)pseudoObj.GetAnnotations(TestModelPackage.Current.ObjType_Package));
			ExecuteTransaction(new Transactional((pTrans, pArgs) => pseudoObj.RemoveAnnotationLink(iAnnotationLink)));
		}


        /// <summary>
        /// The same null-argument cases as the structured-definition test run here on a pseudo
        /// object, with the same expected codes: 1300 for the single-argument calls and for the
        /// string overloads with a second argument, and 1301 for the two IRtObjType overloads with
        /// a second argument.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest()
        {
            ModelPackage modelPackage = null;
            PseudoObj pseudoObj = null;
            IAnnotation iannotation1 = null;
            IAnnotation iannotation2 = null;
            IAnnotationLink iannotationLink = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>(new PropertyCondition(IceNetConstants.PropertyDefName, "Core"));
                pseudoObj = iModelRepository.ReadSingleObject<PseudoObj>((ObjType)null);
                iannotation1 = iModelRepository.ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.Annotation, new PropertyCondition(TestModelPackage.Current.Property_Annotation_TestString, "not null"));
                iannotation2 = iModelRepository.ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.Property_Annotation_OptSelfRecursiveRel));
                // Only the SuperType-keyed link on the pseudo object is located, because it is the
                // one removed after the checks.
                iannotationLink = (IAnnotationLink)pseudoObj.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_SuperType)).Single<IModelLink>();
			}));


			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => pseudoObj.GetAnnotations((IRtObjType)null)), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => pseudoObj.GetAnnotations((string)null)), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => pseudoObj.GetAnnotations((IRtObjType)null, (IPropertyCollection) null)), 1301);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => pseudoObj.GetAnnotations((string) null, (IPropertyCollection) null)), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate)(() => pseudoObj.GetAnnotations((string) null, (IEqualityComparer) null)), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>((TestDelegate) (() => pseudoObj.GetAnnotations((IRtObjType) null, (PropertyCondition[]) null)), 1301);
			// Cleanup removes the single link located during setup.
			ExecuteTransaction(new Transactional((pTrans, pArgs) => pseudoObj.RemoveAnnotationLink(iannotationLink)));
		}


        /// <summary>
        /// The typed query on the Test package by pcsthudiqsrn must find the AnnoBase annotation
        /// whose Type is ObjType_Annotation, compared by Id. The name overload must return the same
        /// instance.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_AsBoInterface_AnnotationSupertypeTest()
        {
            IAnnotation iAnnotation1 = null;
            ModelPackage packageTest = null;
            ModelPackage packageAnnoBase = null;
            IAnnotationLink iAnnotationLink1 = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                packageTest = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                iAnnotation1 = iModelRepository.ReadSingleObject<IAnnotation>((ObjType)TestModelPackage.Current.AnnotationBase, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation));
                // The link removed afterwards is taken from AnnoBase, keyed by
                // Property_Annotation.
                iAnnotationLink1 = (IAnnotationLink)packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
			}));
            IAnnotation iAnnotation2 = packageTest.GetAnnotations<IAnnotation>(pcsthudiqsrn).Single<IAnnotation>();
            Assert.AreEqual((object)iAnnotation1.Id, (object)iAnnotation2.Id);
            IAnnotation iAnnotation3 = packageTest.GetAnnotations<IAnnotation>(pcsthudiqsrn.Name).Single<IAnnotation>();
            Assert.AreSame((object)iAnnotation2, (object)iAnnotation3);
            ExecuteTransaction(new Transactional((pTrans, pArgs) => packageAnnoBase.RemoveAnnotationLink(iAnnotationLink1)));
		}


        /// <summary>
        /// Reading through ITestAnnotationWithAttributes must give the AnnotationWithAttributes
        /// object of Type ObjType_Annotation, with its TestStringAttribute set to "TestValue". The
        /// only link touched is the Property_Annotation_ObjType one on Test.
        /// </summary>
        [Test]
		public void Package_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
        {
            ModelPackage testPackage = null;
            ITestAnnotationWithAttributes iAnnotation1 = null;
            IAnnotationLink iAnnotationLink = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                testPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                iAnnotation1 = iModelRepository.ReadSingleObject<ITestAnnotationWithAttributes>((ObjType)TestModelPackage.Current.AnnotationWithAttributes, new PropertyCondition(PropertyDef.Type, TestModelPackage.Current.ObjType_Annotation));
                iAnnotationLink = (IAnnotationLink)testPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
			}));
            ITestAnnotationWithAttributes iAnnotation2 = testPackage.GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single<ITestAnnotationWithAttributes>();
            Assert.AreEqual((object)iAnnotation1.Id, (object)iAnnotation2.Id);
            Assert.AreEqual((object)"TestValue", (object)iAnnotation2.TestStringAttribute);
            ExecuteTransaction(new Transactional((pTrans, pArgs) => testPackage.RemoveAnnotationLink(iAnnotationLink)));
        }



        // ==================== Tests on GetAnnotated ====================


        [Test]
		public void Query_GetAnnotated_DoNotFindNotAnnotated()
        {
            // GetAnnotated must find no targets for Package_Annotation, given either as a type or
            // as a name. This holds even though Core, Model, Test and AnnoBase each carry
            // annotation links.
            ModelPackage corePackage = null;
            ModelPackage modelPackage = null;
            ModelPackage packageTest = null;
            ModelPackage packageAnnoBase = null;
            IAnnotationLink iannolink_core = null;
            IAnnotationLink iannolink_model = null;
            IAnnotationLink iannolink_test = null;
            IAnnotationLink iAnnotationLink = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                corePackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Core"));
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                packageTest = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                // Each Single asserts that the package has exactly one link keyed by
                // Property_Annotation_ObjType. The results are kept for cleanup.
                IModelLink iModelLink1 = corePackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                IModelLink iModelLink2 = modelPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                IModelLink iModelLink3 = packageTest.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                IModelLink iModelLink4 = packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                iAnnotationLink = (IAnnotationLink)packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
                iannolink_core = (IAnnotationLink)iModelLink1;
                iannolink_model = (IAnnotationLink)iModelLink2;
                iannolink_test = (IAnnotationLink)iModelLink3;
			}));
            // The object overload and the name overload must both return empty. Both run outside a
            // transaction.
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)TestRepository.GetAnnotated(TestModelPackage.Current.Package_Annotation));
            CollectionAssert.IsEmpty((System.Collections.IEnumerable)TestRepository.GetAnnotated(TestModelPackage.Current.Package_Annotation.Name));
            // Cleanup removes all four links in one transaction. It then deletes the annotation
            // objects behind three of them, reached through the links just removed.
            ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                corePackage.RemoveAnnotationLink(iannolink_core);
                modelPackage.RemoveAnnotationLink(iannolink_model);
                packageTest.RemoveAnnotationLink(iannolink_test);
                packageAnnoBase.RemoveAnnotationLink(iAnnotationLink);
                ((IModelRepository)pTrans.Repo).DeleteObject(iannolink_core.GetAnnotation());
                ((IModelRepository)pTrans.Repo).DeleteObject(iannolink_model.GetAnnotation());
                ((IModelRepository)pTrans.Repo).DeleteObject(iannolink_test.GetAnnotation());
			}));
		}


        /// <summary>
        /// GetAnnotated with pcsthudiqsrn must return exactly six targets: Bo, Core, Model, Test,
        /// AnnoBase and the pseudo object. The non-generic and generic forms must agree.
        /// </summary>
        [Test]
		public void Query_GetAnnotated_FilterByAnnotationSuperType()
        {
            ModelPackage boPackage = null;
            ModelPackage corePackage = null;
            ModelPackage modelPackage = null;
            ModelPackage packageTest = null;
            ModelPackage packageAnnoBase = null;
            PseudoObj pseudoObj = null;
            IAnnotationLink iannolink_bo = null;
            IAnnotationLink iannolink_core = null;
            IAnnotationLink iannolink_model = null;
            IAnnotationLink iannolink_test = null;
            IAnnotationLink iannolink_pseudo = null;
            IAnnotationLink iAnnotationLink1 = null;
            IAnnotationLink iAnnotationLink2 = null;
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                IModelRepository iModelRepository = (IModelRepository)pTrans.Repo;
                boPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Bo"));
                corePackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Core"));
                modelPackage = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Model"));
                packageTest = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "Test"));
                packageAnnoBase = iModelRepository.ReadSingleObject<ModelPackage>((ObjType)null, new PropertyCondition(IceNetConstants.PropertyDefName, "AnnoBase"));
                pseudoObj = iModelRepository.ReadSingleObject<PseudoObj>((ObjType)null);

                // Core and Model are not required to carry a single Property_Annotation_ObjType
                // link, so their links are collected in full instead of with Single.
                var coreLinks = corePackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).ToArray<IModelLink>();
                var modelLinks = modelPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).ToArray<IModelLink>();
                // Ordering by the source type's name and taking First picks one link
                // deterministically: the first under the default string ordering. First throws if
                // the array is empty, so each package still needs at least one such link.
                iannolink_core = (IAnnotationLink)coreLinks.OrderBy<IModelLink, string>(l => l.GetSourceType().Name).First();
                iannolink_model = (IAnnotationLink)modelLinks.OrderBy<IModelLink, string>(l => l.GetSourceType().Name).First();

                // Each remaining target must carry exactly one Property_Annotation_ObjType link.
                // AnnoBase must also carry exactly one Property_Annotation link.
                iannolink_bo = (IAnnotationLink)boPackage.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                iannolink_test = (IAnnotationLink)packageTest.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                iannolink_pseudo = (IAnnotationLink)pseudoObj.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                IModelLink iModelLink2 = packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation_ObjType)).Single<IModelLink>();
                iAnnotationLink2 = (IAnnotationLink)packageAnnoBase.SelectLinks(iModelRepository.GetUniverse(), (IPropertyCollection _) => _.ContainsKey2(TestModelPackage.Current.Property_Annotation)).Single<IModelLink>();
                iAnnotationLink1 = (IAnnotationLink)iModelLink2;
			}));


            // The non-generic call and the generic call with IAnnotationTarget run outside any
            // transaction over the whole repository.
            IAnnotationTarget[] result1 = TestRepository.GetAnnotated(pcsthudiqsrn);
            IAnnotationTarget[] result2 = TestRepository.GetAnnotated<IAnnotationTarget>(pcsthudiqsrn);
            IAnnotationTarget[] annotatedTargets = new IAnnotationTarget[]
			{
				boPackage,
				corePackage,
				modelPackage,
				packageTest,
				packageAnnoBase,
				pseudoObj
			};
            // AreEquivalent ignores order but not duplicates. A target reported twice, or any
            // target outside the six, makes the test fail.
            CollectionAssert.AreEquivalent((IEnumerable)annotatedTargets, (IEnumerable)result1);
            CollectionAssert.AreEquivalent((IEnumerable)annotatedTargets, (IEnumerable)result2);
			ExecuteTransaction(new Transactional((pTrans, pArgs) =>
			{
                corePackage.RemoveAnnotationLink(iannolink_core);
                modelPackage.RemoveAnnotationLink(iannolink_model);
                packageTest.RemoveAnnotationLink(iannolink_test);
                pseudoObj.RemoveAnnotationLink(iannolink_pseudo);
                packageAnnoBase.RemoveAnnotationLink(iAnnotationLink2);
			}));
		}
	}
}
