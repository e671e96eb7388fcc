/*
 * NUnit tests check how annotations attach to, are read from and are removed from object types,
 * objects created from relation or attribute types, and attribute types themselves. Every test
 * follows the same pattern. Locals are declared null, then filled inside a Transactional delegate
 * run by ExecuteTransaction. Results are asserted on the captured references, then asserted again
 * inside a second ExecuteTransaction call. Type lookups go through GetTestObjTypeFromBoInterface,
 * GetTestRelTypeFromBoInterface and GetTestAttrTypeFromBoInterface. Objects come from
 * TestRepository.CreateObject, and the shared filter pcsthudiqsrn is used by the supertype and
 * typed-interface tests.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using Assert = NUnit.Framework.Assert;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
	public abstract partial class AnnotationTestBase
	{
		#region Test for ObjType

		/// <summary>
		/// Annotates an object of the ITestAnnotationWithAttributes type with an object of the
		/// ITestAnnotationWithStringAttribute type. It then reads the annotation back typed as
		/// ITestAnnotationWithAttributes through the pcsthudiqsrn filter. Ids must match and
		/// TestStringAttribute must read "TestValue", a value this test never assigns.
		/// </summary>
		[Test]
		public void ObjType_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
		{
			// These locals start null and are assigned inside the anonymous method, which captures
			// them. That is how values set during the transaction reach the assertions after
			// ExecuteTransaction returns.
			IObjType ObjType = null;
			IObjType AnnotationObjType = null;
			IObject AnnotatedObject = null;
			IObject Annotation = null;

			// The types, both objects and the Annotate call all run in one transaction, so the
			// annotation link exists before any assertion runs.
			Transactional dTransaction = delegate
			{
				ObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationWithAttributes));
				AnnotationObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationWithStringAttribute));

				AnnotatedObject = TestRepository.CreateObject(ObjType);
				Annotation = TestRepository.CreateObject(AnnotationObjType);

				AnnotatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			// Single() fails the test when the filter yields zero or several results, so this also
			// asserts that exactly one annotation matches.
			ITestAnnotationWithAttributes TestObjectWithAttribute = ((IAnnotationTarget)AnnotatedObject).GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single();

			Assert.AreEqual(Annotation.Id, TestObjectWithAttribute.Id);
			Assert.AreEqual("TestValue", TestObjectWithAttribute.TestStringAttribute);

			// The same typed lookup is repeated in a new transaction, so the result must hold
			// there as well as on the references captured from the first transaction.
			Transactional dTransactionCheck = delegate
			{
				ITestAnnotationWithAttributes CheckedAnnotation = ((IAnnotationTarget)AnnotatedObject).GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single();
				Assert.AreEqual(Annotation.Id, CheckedAnnotation.Id);
			};
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches one derived and one base annotation to an object of the
		/// ITestBoWithInheritedAnnotations type. GetAnnotations(true) must then return exactly
		/// those two.
		/// </summary>
		[Test]
		public void ObjType_GetAnnotations_GetInheritedAnnotationsTest()
		{
			IObjType ObjType = null;
			IObjType BaseAnnotationObjType = null;
			IObjType DerivedAnnotationObjType = null;
			IObject AnnotatedObject = null;
			IObject DerivedAnnotation = null;
			IObject BaseAnnotation = null;

			Transactional dTransaction = delegate
			{
				ObjType = GetTestObjTypeFromBoInterface(typeof(ITestBoWithInheritedAnnotations));
				BaseAnnotationObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationBase));
				DerivedAnnotationObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationDerived));

				AnnotatedObject = TestRepository.CreateObject(ObjType);
				DerivedAnnotation = TestRepository.CreateObject(DerivedAnnotationObjType);
				BaseAnnotation = TestRepository.CreateObject(BaseAnnotationObjType);

				AnnotatedObject.Annotate(DerivedAnnotation);
				AnnotatedObject.Annotate(BaseAnnotation);
			};
			ExecuteTransaction(dTransaction);

			// AreEquivalent ignores order but requires equal counts, so a missing, duplicated or
			// extra annotation fails the test.
			IObject[] AnnotationObjects = AnnotatedObject.GetAnnotations(true);
			CollectionAssert.AreEquivalent(new IObject[] { DerivedAnnotation, BaseAnnotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { DerivedAnnotation, BaseAnnotation }, AnnotatedObject.GetAnnotations(true));
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches only the derived annotation and expects GetAnnotations(false) to return exactly
		/// that one object.
		/// </summary>
		[Test]
		public void ObjType_GetAnnotations_DoNotGetInheritedAnnotationsTest()
		{
			IObjType ObjType = null;
			IObjType BaseAnnotationObjType = null;
			IObjType DerivedAnnotationObjType = null;
			IObject AnnotatedObject = null;
			IObject DerivedAnnotation = null;

			Transactional dTransaction = delegate
			{
				ObjType = GetTestObjTypeFromBoInterface(typeof(ITestBoWithInheritedAnnotations));
				BaseAnnotationObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationBase));
				DerivedAnnotationObjType = GetTestObjTypeFromBoInterface(typeof(ITestAnnotationDerived));

				AnnotatedObject = TestRepository.CreateObject(ObjType);
				DerivedAnnotation = TestRepository.CreateObject(DerivedAnnotationObjType);

				AnnotatedObject.Annotate(DerivedAnnotation);
			};
			ExecuteTransaction(dTransaction);

			// AreSame checks reference identity, so the lookup must return the very instance
			// created in the transaction, not merely one with the same Id.
			Assert.AreSame(DerivedAnnotation, AnnotatedObject.GetAnnotations(false).Single());

			Transactional dTransactionCheck = () => Assert.AreSame(DerivedAnnotation, AnnotatedObject.GetAnnotations(false).Single());
			ExecuteTransaction(dTransactionCheck);
		}

		#endregion

		#region Tests for RelType

		/// <summary>
		/// A relation type fetched for the ITestBoWithoutAnnotations interface must report an empty
		/// annotation list, both outside and inside a transaction.
		/// </summary>
		[Test]
		public void RelType_NoAnnotationsTest()
		{
			IRelType AnnotatedRelType = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
			};
			ExecuteTransaction(dTransaction);

			CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedRelType).GetAnnotations());

			Transactional dTransactionCheck = () => CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedRelType).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Objects are created in one transaction and annotated in a second. Annotate therefore
		/// runs on objects that already exist from an earlier transaction rather than on ones
		/// created alongside it.
		/// </summary>
		[Test]
		public void RelType_AssignAnnotationTest()
		{
			IAttrType TestAttrType = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransactionCreate = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				// The attribute type is resolved from the relation type's SourceBo. The annotated
				// object is created from this attribute type, while the annotation is created from
				// a relation type.
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				IRelType AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);
			};
			ExecuteTransaction(dTransactionCreate);

			Transactional dTransaction = delegate
			{
				AssociatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			// Contains only requires the annotation to be present, so extra annotations would not
			// fail this check.
			Transactional dTransactionCheck = () => CollectionAssert.Contains(((IAnnotationTarget)AssociatedObject).GetAnnotations(), Annotation);
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches twelve annotations of two types to one object, removes them all in a separate
		/// transaction, and checks four read paths for emptiness before and after reloading the
		/// object.
		/// </summary>
		[Test]
		public void RelType_RemoveAnnotationTest()
		{
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IObject AssociatedObject = null;

			const int RelCount = 10;

			Transactional dTransactionCreate = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				IRelType AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				// Counter runs 0 through 9, adding RelCount = 10 annotations of the
				// ITestAnnotation relation type.
				for (int Counter = 0; Counter < RelCount; ++Counter)
				{
					IObject Annotation = TestRepository.CreateObject(AnnotationRelType);
					AssociatedObject.Annotate(Annotation);
				}

				// Counting down from 2 to 1 adds two more annotations of the second type, so the
				// object carries 12 annotations before removal.
				for (int Counter = 2; Counter > 0; --Counter)
				{
					IObject Annotation = TestRepository.CreateObject(AnnotationRelType2);
					AssociatedObject.Annotate(Annotation);
				}
			};
			ExecuteTransaction(dTransactionCreate);

			Transactional dTransactionRemove = delegate
			{
				AssociatedObject.RemoveAnnotations();
			};
			ExecuteTransaction(dTransactionRemove);

			// The four checks cover the unfiltered list, the list filtered by AnnotationRelType,
			// the object's annotation objects, and the repository-wide GetAnnotated query. Removal
			// has to clear all of them, not only the object's own list.
			CollectionAssert.IsEmpty(((IAnnotationTarget)AssociatedObject).GetAnnotations());
			CollectionAssert.IsEmpty(((IAnnotationTarget)AssociatedObject).GetAnnotations(AnnotationRelType));
			CollectionAssert.IsEmpty(AssociatedObject.GetAnnotationObjects());
			CollectionAssert.IsEmpty(TestRepository.GetAnnotated(AnnotationRelType));

			Transactional dTransactionCheckoutRemove = delegate
			{
				// The object is fetched again from TestRepository rather than reused from the
				// captured reference, so the stored state is checked. Single() also asserts that
				// only one object of TestAttrType exists.
				IObject StoredObject = TestRepository.GetObjects(TestAttrType).Single();
				CollectionAssert.IsEmpty(((IAnnotationTarget)StoredObject).GetAnnotations());
				CollectionAssert.IsEmpty(((IAnnotationTarget)StoredObject).GetAnnotations(AnnotationRelType));
				CollectionAssert.IsEmpty(StoredObject.GetAnnotationObjects());
				CollectionAssert.IsEmpty(TestRepository.GetAnnotated(AnnotationRelType));
			};
			ExecuteTransaction(dTransactionCheckoutRemove);
		}

		/// <summary>
		/// Checks the failure codes for annotating with null and for attaching the same annotation
		/// twice.
		/// </summary>
		[Test]
		public void RelType_AssignAnnotation_NullArgsTest()
		{
			IAttrType TestAttrType = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				IRelType AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AssociatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			// Annotating with null must throw IceNetRuntimeException with code 1300. This holds
			// for the annotated object and also for the annotation object itself.
			TransactionThrowsWithCode<IceNetRuntimeException>(delegate { AssociatedObject.Annotate(null); }, 1300);
			TransactionThrowsWithCode<IceNetRuntimeException>(delegate { Annotation.Annotate(null); }, 1300);

			// Attaching an annotation that is already attached must fail with
			// ICENET_OBJECT_ALREADY_ANNOTATED. This throwing check is wrapped in an outer
			// ExecuteTransaction delegate, unlike the null checks above it.
			Transactional dTransactionTestException = delegate
			{
				TransactionThrowsWithCode<IceNetRuntimeException>(delegate { AssociatedObject.Annotate(Annotation); }, ErrorCodes.ICENET_OBJECT_ALREADY_ANNOTATED);
			};
			ExecuteTransaction(dTransactionTestException);
		}

		/// <summary>
		/// A single annotation on an object must come back from the unfiltered GetAnnotations as
		/// exactly that instance.
		/// </summary>
		[Test]
		public void RelType_GetAllAnnotationsTest()
		{
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AssociatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			IObject AnnotationObject = ((IAnnotationTarget)AssociatedObject).GetAnnotations().Single();
			Assert.AreSame(Annotation, AnnotationObject);

			Transactional dTransactionCheck = () => Assert.AreSame(Annotation, ((IAnnotationTarget)AssociatedObject).GetAnnotations().Single());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Uses the ITestBoWithRelTypeAnnotation interface for the annotated side. The unfiltered
		/// list must equal the single attached annotation.
		/// </summary>
		[Test]
		public void RelType_GetAnnotationsFromRelTypePackageTest()
		{
			IRelType AnnotatedRelType = null;
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithRelTypeAnnotation));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithRelTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AssociatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			// The expected array holds one element, so AreEquivalent also asserts a count of
			// exactly one.
			IObject[] AnnotationObjects = ((IAnnotationTarget)AssociatedObject).GetAnnotations();
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AssociatedObject).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Same shape as the relation-type package test, but the annotated side comes from
		/// ITestBoWithAnnotationTypeAnnotation.
		/// </summary>
		[Test]
		public void RelType_GetAnnotationsFromAnnotationTypePackageTest()
		{
			IRelType AnnotatedRelType = null;
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithAnnotationTypeAnnotation));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithAnnotationTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AssociatedObject.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			IObject[] AnnotationObjects = ((IAnnotationTarget)AssociatedObject).GetAnnotations();
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AssociatedObject).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches annotations of both ITestAnnotation and ITestAnnotation2 to an object of the
		/// ITestBoWithAnnotationContainerTypeAnnotation type. Only the first is expected back, so
		/// the unfiltered GetAnnotations for this type must leave out Annotation2.
		/// </summary>
		[Test]
		public void RelType_GetAnnotationsFromAnnotationContainerPackageTest()
		{
			IRelType AnnotatedRelType = null;
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IRelType AnnotationRelType2 = null;
			IObject AssociatedObject = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithAnnotationContainerTypeAnnotation));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithAnnotationContainerTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);
				IObject Annotation2 = TestRepository.CreateObject(AnnotationRelType2);

				AssociatedObject.Annotate(Annotation);
				AssociatedObject.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			IObject[] AnnotationObjects = ((IAnnotationTarget)AssociatedObject).GetAnnotations();
			// If Annotation2 were returned, the counts would differ and AreEquivalent would fail.
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AssociatedObject).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// With annotations of two types attached, filtering by AnnotationRelType must return only
		/// the annotation created from that type.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest()
		{
			IAttrType TestAttrType = null;
			IObject AssociatedObject = null;
			IRelType AnnotationRelType = null;
			IObject Annotation = null;
			IRelType AnnotationRelType2 = null;
			IObject Annotation2 = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation = TestRepository.CreateObject(AnnotationRelType);
				Annotation2 = TestRepository.CreateObject(AnnotationRelType2);

				AssociatedObject.Annotate(Annotation);
				AssociatedObject.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			// Single() fails if Annotation2 also passes the filter, so the filter must not match
			// the other annotation type.
			IObject Object = ((IAnnotationTarget)AssociatedObject).GetAnnotations(AnnotationRelType).Single();

			Assert.AreSame(Annotation, Object);

			Transactional dTransactionCheck = () => Assert.AreSame(Annotation, ((IAnnotationTarget)AssociatedObject).GetAnnotations(AnnotationRelType).Single());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches a base annotation and a derived annotation. The pcsthudiqsrn filter must match
		/// exactly the derived one, both as an IObjType argument and by its Name.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest()
		{
			IAttrType TestAttrType = null;
			IRelType DerivedAnnotationRelType = null;
			IObject AssociatedObject = null;
			IObject DerivedAnnotation = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				IRelType AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				DerivedAnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotationDerived));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				IObject Annotation = TestRepository.CreateObject(AnnotationRelType);
				DerivedAnnotation = TestRepository.CreateObject(DerivedAnnotationRelType);

				AssociatedObject.Annotate(Annotation);
				AssociatedObject.Annotate(DerivedAnnotation);
			};
			ExecuteTransaction(dTransaction);

			// Of the two attached annotations, only DerivedAnnotation may match pcsthudiqsrn,
			// otherwise Single() throws.
			IObject Object = ((IAnnotationTarget)AssociatedObject).GetAnnotations(pcsthudiqsrn).Single();
			Assert.AreSame(DerivedAnnotation, Object);

			// The string overload, given pcsthudiqsrn.Name, must return the same instance as the
			// IObjType overload did.
			IObject Object2 = ((IAnnotationTarget)AssociatedObject).GetAnnotations(pcsthudiqsrn.Name).Single();
			Assert.AreSame(Object, Object2);

			Transactional dTransactionCheck = () => Assert.AreSame(DerivedAnnotation, ((IAnnotationTarget)AssociatedObject).GetAnnotations(pcsthudiqsrn).Single());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// No annotation is attached here, so filtering by AnnotationRelType must yield an empty
		/// result rather than throw.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest()
		{
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IObject AssociatedObject = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
			};
			ExecuteTransaction(dTransaction);

			Assert.IsEmpty(((IAnnotationTarget)AssociatedObject).GetAnnotations(AnnotationRelType));

			Transactional dTransactionCheck = () => Assert.IsEmpty(((IAnnotationTarget)AssociatedObject).GetAnnotations(AnnotationRelType));
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Checks the error codes for null filters in both the IObjType[] and string[] overloads.
		/// Failed lookups must leave the attached annotations untouched.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest()
		{
			IAttrType TestAttrType = null;
			IRelType AnnotationRelType = null;
			IRelType AnnotationRelType2 = null;
			IObject AssociatedObject = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				IObject Annotation = TestRepository.CreateObject(AnnotationRelType);
				IObject Annotation2 = TestRepository.CreateObject(AnnotationRelType2);

				AssociatedObject.Annotate(Annotation);
				AssociatedObject.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			// In the expected codes, a null element gives 1300 whether it stands alone or follows
			// a valid entry, while a null array gives 1301. Here IceAssert.ThrowsWithCode is used
			// directly, not TransactionThrowsWithCode.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations(new IObjType[] { null }); }, 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations(new IObjType[] { AnnotationRelType, null }); }, 1300);
			// The cast chooses between the IObjType[] and string[] overloads, since a bare null
			// literal fits both.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations((IObjType[])null); }, 1301);

			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations(new string[] { null }); }, 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations(new string[] { AnnotationRelType.Name, null }); }, 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(delegate { ((IAnnotationTarget)AssociatedObject).GetAnnotations((string[])null); }, 1301);

			// The object still has its two annotations after the failed lookups, so the unfiltered
			// list must be non-empty in a new transaction.
			Transactional dTransactionCheck = () => CollectionAssert.IsNotEmpty(((IAnnotationTarget)AssociatedObject).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Reads the derived annotation through the pcsthudiqsrn filter typed as IAnnotation, both
		/// by IObjType and by name.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_AsBoInterface_AnnotationSupertypeTest()
		{
			IAttrType TestAttrType = null;
			IRelType DerivedAnnotationRelType = null;
			IObject AssociatedObject = null;
			IObject DerivedAnnotation = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				DerivedAnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotationDerived));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				DerivedAnnotation = TestRepository.CreateObject(DerivedAnnotationRelType);

				AssociatedObject.Annotate(DerivedAnnotation);
			};
			ExecuteTransaction(dTransaction);

			IAnnotation DerivedAnnotation1 = ((IAnnotationTarget)AssociatedObject).GetAnnotations<IAnnotation>(pcsthudiqsrn).Single();
			// The typed result is cast back to IObject to read its Id, and it is compared with the
			// created annotation by Id rather than by reference.
			Assert.AreEqual(DerivedAnnotation.Id, ((IObject)DerivedAnnotation1).Id);

			IAnnotation DerivedAnnotation2 = ((IAnnotationTarget)AssociatedObject).GetAnnotations<IAnnotation>(pcsthudiqsrn.Name).Single();
			// AreSame on the two typed results means both overloads must hand back the identical
			// typed instance, not two separate wrappers.
			Assert.AreSame(DerivedAnnotation1, DerivedAnnotation2);

			Transactional dTransactionCheck = delegate
			{
				IAnnotation CheckedAnnotation = ((IAnnotationTarget)AssociatedObject).GetAnnotations<IAnnotation>(pcsthudiqsrn).Single();
				Assert.AreEqual(DerivedAnnotation.Id, ((IObject)CheckedAnnotation).Id);
			};
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// An annotation created from the ITestAnnotation2 relation type is read as
		/// ITestAnnotationWithAttributes through pcsthudiqsrn. Its TestStringAttribute must read
		/// "TestValue", although the test never sets it.
		/// </summary>
		[Test]
		public void RelType_GetAnnotations_AsBoInterface_ConcreteAnnotationTypeTest()
		{
			IAttrType TestAttrType = null;
			IRelType Annotation2RelType = null;
			IObject AssociatedObject = null;
			IObject Annotation2 = null;

			Transactional dTransaction = delegate
			{
				IRelType AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				TestAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				Annotation2RelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				AssociatedObject = TestRepository.CreateObject(TestAttrType);
				Annotation2 = TestRepository.CreateObject(Annotation2RelType);

				AssociatedObject.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			ITestAnnotationWithAttributes TestAnnotation = ((IAnnotationTarget)AssociatedObject).GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single();
			Assert.AreEqual(Annotation2.Id, TestAnnotation.Id);
			Assert.AreEqual("TestValue", TestAnnotation.TestStringAttribute);

			Transactional dTransactionCheck = delegate
			{
				ITestAnnotationWithAttributes CheckedAnnotation = ((IAnnotationTarget)AssociatedObject).GetAnnotations<ITestAnnotationWithAttributes>(pcsthudiqsrn).Single();
				Assert.AreEqual(Annotation2.Id, CheckedAnnotation.Id);
			};
			ExecuteTransaction(dTransactionCheck);
		}

		#endregion

		#region Tests for AttrType

		/// <summary>
		/// An attribute type resolved for ITestBoWithoutAnnotations must report no annotations,
		/// both outside and inside a transaction.
		/// </summary>
		[Test]
		public void AttrType_NoAnnotationsTest()
		{
			IRelType RelType = null;
			IAttrType AnnotatedAttrType = null;

			Transactional dTransaction = delegate
			{
				RelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(RelType.SourceBo, typeof(ITestBoWithoutAnnotations));
			};
			ExecuteTransaction(dTransaction);

			CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());

			Transactional dTransactionCheck = () => CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Annotates the attribute type itself rather than an object created from it, in a
		/// transaction separate from the one that creates the annotation.
		/// </summary>
		[Test]
		public void AttrType_AssignAnnotationTest()
		{
			IAttrType AnnotatedAttrType = null;
			IRelType AnnotationRelType = null;
			IObject Annotation = null;

			Transactional dTransactionCreate = delegate
			{
				// Resolves the relation type, takes its SourceBo, then resolves the attribute type
				// from that.
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations)).SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				Annotation = TestRepository.CreateObject(AnnotationRelType);
			};
			ExecuteTransaction(dTransactionCreate);

			Transactional dTransaction = delegate
			{
				AnnotatedAttrType.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			Transactional dTransactionCheck = () => CollectionAssert.Contains(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(), Annotation);
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches twelve annotations directly to an attribute type, removes them, and checks four
		/// read paths. The last check reuses the captured references instead of reloading anything.
		/// </summary>
		[Test]
		public void AttrType_RemoveAnnotationTest()
		{
			IObjType ObjType = null;
			IAttrType AnnotatedAttrType = null;
			IRelType AnnotationRelType = null;
			IRelType AnnotationRelType2 = null;

			const int RelCount = 10;

			Transactional dTransactionCreate = delegate
			{
				ObjType = GetTestObjTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations)).SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				// Ten annotations of the first type (Counter 0 through 9), followed by two of the
				// second type from the loop below, give twelve in total.
				for (int Counter = 0; Counter < RelCount; ++Counter)
				{
					IObject Annotation = TestRepository.CreateObject(AnnotationRelType);
					AnnotatedAttrType.Annotate(Annotation);
				}

				for (int Counter = 2; Counter > 0; --Counter)
				{
					IObject Annotation = TestRepository.CreateObject(AnnotationRelType2);
					AnnotatedAttrType.Annotate(Annotation);
				}
			};
			ExecuteTransaction(dTransactionCreate);

			Transactional dTransactionRemove = delegate
			{
				// RemoveAnnotations is called with no type filter, so the assertions that follow
				// expect every read path to be empty.
				AnnotatedAttrType.RemoveAnnotations();
			};
			ExecuteTransaction(dTransactionRemove);

			CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
			CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(AnnotationRelType));
			// The object type of the same BO interface must also report no annotation objects
			// after removal.
			CollectionAssert.IsEmpty(ObjType.GetAnnotationObjects());
			CollectionAssert.IsEmpty(TestRepository.GetAnnotated(AnnotationRelType));

			// The second check repeats the four assertions inside a transaction using the captured
			// references.
			Transactional dTransactionCheckoutRemove = delegate
			{
				CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
				CollectionAssert.IsEmpty(((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(AnnotationRelType));
				CollectionAssert.IsEmpty(ObjType.GetAnnotationObjects());
				CollectionAssert.IsEmpty(TestRepository.GetAnnotated(AnnotationRelType));
			};
			ExecuteTransaction(dTransactionCheckoutRemove);
		}

		/// <summary>
		/// Same failure codes as the relation-type variant, applied to an attribute type.
		/// </summary>
		[Test]
		public void AttrType_AssignAnnotation_NullArgsTest()
		{
			// This local holds the attribute type returned by GetTestAttrTypeFromBoInterface,
			// despite its name.
			IAttrType AnnotatedRelType = null;
			IRelType AnnotationRelType = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestAttrTypeFromBoInterface(GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations)).SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AnnotatedRelType.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			// Null must be rejected with code 1300 by the attribute type and by the annotation
			// object alike.
			TransactionThrowsWithCode<IceNetRuntimeException>(delegate { AnnotatedRelType.Annotate(null); }, 1300);
			TransactionThrowsWithCode<IceNetRuntimeException>(delegate { Annotation.Annotate(null); }, 1300);

			Transactional dTransactionTestException = delegate
			{
				// Attaching the same annotation twice to the attribute type must fail with
				// ICENET_OBJECT_ALREADY_ANNOTATED.
				TransactionThrowsWithCode<IceNetRuntimeException>(delegate { AnnotatedRelType.Annotate(Annotation); }, ErrorCodes.ICENET_OBJECT_ALREADY_ANNOTATED);
			};
			ExecuteTransaction(dTransactionTestException);
		}

		/// <summary>
		/// One annotation attached to the attribute type must come back from the unfiltered list as
		/// the same instance.
		/// </summary>
		[Test]
		public void AttrType_GetAllAnnotationsTest()
		{
			IRelType AnnotationRelType = null;
			IAttrType AnnotatedAttrType = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations)).SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AnnotatedAttrType.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			IObject AnnotationObject = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations().Single();
			Assert.AreSame(Annotation, AnnotationObject);

			Transactional dTransactionCheck = () => Assert.AreSame(Annotation, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations().Single());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Uses an attribute type derived from ITestBoWithRelTypeAnnotation. The unfiltered list
		/// must equal the one attached annotation.
		/// </summary>
		[Test]
		public void AttrType_GetAnnotationsFromRelTypePackageTest()
		{
			IRelType AnnotatedRelType = null;
			IRelType AnnotationRelType = null;
			IAttrType AnnotatedAttrType = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithRelTypeAnnotation));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithRelTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AnnotatedAttrType.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			IObject[] AnnotationObjects = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations();
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Same shape as above, with the attribute type derived from
		/// ITestBoWithAnnotationTypeAnnotation.
		/// </summary>
		[Test]
		public void AttrType_GetAnnotationsFromAnnotationTypePackageTest()
		{
			IRelType AnnotatedRelType = null;
			IRelType AnnotationRelType = null;
			IAttrType AnnotatedAttrType = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithAnnotationTypeAnnotation));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithAnnotationTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));

				Annotation = TestRepository.CreateObject(AnnotationRelType);

				AnnotatedAttrType.Annotate(Annotation);
			};
			ExecuteTransaction(dTransaction);

			IObject[] AnnotationObjects = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations();
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// Attaches annotations of both ITestAnnotation and ITestAnnotation2 to the attribute type.
		/// Only the first must appear in the unfiltered list.
		/// </summary>
		[Test]
		public void AttrType_GetAnnotationsFromAnnotationContainerPackageTest()
		{
			IRelType AnnotatedRelType = null;
			IRelType AnnotationRelType = null;
			IRelType AnnotationRelType2 = null;
			IAttrType AnnotatedAttrType = null;
			IObject Annotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithAnnotationContainerTypeAnnotation));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithAnnotationContainerTypeAnnotation));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				Annotation = TestRepository.CreateObject(AnnotationRelType);
				IObject Annotation2 = TestRepository.CreateObject(AnnotationRelType2);

				AnnotatedAttrType.Annotate(Annotation);
				AnnotatedAttrType.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			IObject[] AnnotationObjects = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations();
			// Annotation2 is attached but absent from the expected array, so returning it would
			// break the count match.
			CollectionAssert.AreEquivalent(new IObject[] { Annotation }, AnnotationObjects);

			Transactional dTransactionCheck = () => CollectionAssert.AreEquivalent(new IObject[] { Annotation }, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// With two annotation types attached to the attribute type, filtering by AnnotationRelType
		/// must return just the matching annotation.
		/// </summary>
		[Test]
		public void AttrType_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest()
		{
			IRelType AnnotatedRelType = null;
			IAttrType AnnotatedAttrType = null;
			IRelType AnnotationRelType = null;
			IObject Annotation = null;
			IRelType AnnotationRelType2 = null;
			IObject Annotation2 = null;

			Transactional dTransaction = delegate
			{
				AnnotatedRelType = GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations));
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(AnnotatedRelType.SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				AnnotationRelType2 = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation2));

				Annotation = TestRepository.CreateObject(AnnotationRelType);
				Annotation2 = TestRepository.CreateObject(AnnotationRelType2);

				AnnotatedAttrType.Annotate(Annotation);
				AnnotatedAttrType.Annotate(Annotation2);
			};
			ExecuteTransaction(dTransaction);

			IObject Object = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(AnnotationRelType).Single();

			Assert.AreSame(Annotation, Object);

			Transactional dTransactionCheck = () => Assert.AreSame(Annotation, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(AnnotationRelType).Single());
			ExecuteTransaction(dTransactionCheck);
		}

		/// <summary>
		/// A base and a derived annotation are attached to the attribute type. pcsthudiqsrn must
		/// match only the derived one, and by-name lookup must return the same instance.
		/// </summary>
		[Test]
		public void AttrType_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest()
		{
			IRelType AnnotationRelType = null;
			IRelType DerivedAnnotationRelType = null;
			IAttrType AnnotatedAttrType = null;
			IObject DerivedAnnotation = null;

			Transactional dTransaction = delegate
			{
				AnnotatedAttrType = GetTestAttrTypeFromBoInterface(GetTestRelTypeFromBoInterface(typeof(ITestBoWithoutAnnotations)).SourceBo, typeof(ITestBoWithoutAnnotations));
				AnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotation));
				DerivedAnnotationRelType = GetTestRelTypeFromBoInterface(typeof(ITestAnnotationDerived));

				IObject Annotation = TestRepository.CreateObject(AnnotationRelType);
				DerivedAnnotation = TestRepository.CreateObject(DerivedAnnotationRelType);

				AnnotatedAttrType.Annotate(Annotation);
				AnnotatedAttrType.Annotate(DerivedAnnotation);
			};
			ExecuteTransaction(dTransaction);

			IObject Object = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(pcsthudiqsrn).Single();
			Assert.AreSame(DerivedAnnotation, Object);

			// The name-based overload must agree with the IObjType overload by reference, not only
			// by content.
			IObject Object2 = ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(pcsthudiqsrn.Name).Single();
			Assert.AreSame(Object, Object2);

			Transactional dTransactionCheck = () => Assert.AreSame(DerivedAnnotation, ((IAnnotationTarget)AnnotatedAttrType).GetAnnotations(pcsthudiqsrn).Single());
			ExecuteTransaction(dTransactionCheck);
		}

		#endregion
	}
}
