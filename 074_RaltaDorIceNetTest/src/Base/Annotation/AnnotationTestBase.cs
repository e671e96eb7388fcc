/*
 * Defines NUnit tests for annotation object types in an IceNet repository. The tests are written
 * against an abstract repository, transaction runner and readonly runner that each concrete
 * subclass supplies. Most tests create packages, annotation types and objects inside one
 * ExecuteTransaction call and keep them in locals declared outside the lambdas. Later transactions
 * and plain assertions then reuse those locals. Expected failures go through
 * TransactionThrowsWithCode, which runs the failing call inside a transaction and checks the
 * exception's ErrorCode. Many tests end with a transaction that destroys the packages they
 * created.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Annotation {
	/// <summary>
	/// Tests regarding IceNet annotations
	/// </summary>
	public abstract partial class AnnotationTestBase {

		#region Helpers
		/// <summary>
		/// Subclasses must execute the transaction t.
		/// This method may either commit or revert the transaction. 
		/// </summary>
		protected abstract void ExecuteTransaction(Transactional dTransaction);

		/// <returns>created exception</returns>
		public T TransactionThrowsWithCode<T>(TestDelegate code, int expectedCode) where T : IceNetException {
			// The test code becomes the body of a transaction, and the transaction argument t is
			// ignored. NUnit's Assert.Throws requires the exception to be exactly of type T, so a
			// subclass of T thrown instead would fail the assertion.
			var exception = Assert.Throws<T>(() => ExecuteTransaction(t => code()));
			// The code is compared only after the type has matched.
			// TransactionThrowsWithCode<ModelException>(..., 2208) therefore passes only when both
			// the type is ModelException and ErrorCode is 2208.
			Assert.AreEqual(expectedCode, exception.ErrorCode);
			// Returned so a caller can inspect the exception further; every caller here discards
			// it.
			return exception;
		}

		/// <summary>
		/// Subclasses must execute the action readonly.
		/// Implementations must ensure that the action didn't made changes to the repository.
		/// </summary>
		protected abstract void ExecuteReadonly(Action dAction);

		/// <summary>
		/// Every test reaches the repository through this property, including when it looks up
		/// again objects created in an earlier transaction.
		/// </summary>
		public abstract IRepository TestRepository { get; }

		/// <summary>
		/// Expression-bodied, so each access repeats the name lookup of Core.Annotation rather than
		/// caching a result from an earlier transaction.
		/// </summary>
		private IObjType CoreAnnotationType => TestRepository.GetObjTypeByName("Core.Annotation");
		#endregion

		#region Bootstrapping
		[Test]
		public void Bootstrap_BaseTypeExistsTest() {
			IObjType objType = null;
			// The lookup is wrapped in DoesNotThrow so that a throwing lookup is reported with its
			// own message, separately from a null result checked next.
			Assert.DoesNotThrow(() => {
				objType = CoreAnnotationType;
			}, "Unexpected exception thrown when querying for Core.Annotation supertype");
			Assert.NotNull(objType, "Core.Annotation object type was not retrieved correctly");
		}

		[Test]
		public void Bootstrap_BaseTypeIsAbstractTest() {
			// Looks the type up by name directly instead of through CoreAnnotationType. Other
			// tests rely on this abstract root, for example
			// ModelConstraints_CreateOfAbstractTypeTest.
			Assert.IsTrue(TestRepository.GetObjTypeByName("Core.Annotation").IsAbstract, "Core.Annotation must be abstract");
		}
		#endregion

		#region Model Constraints
		[Test]
		public void ModelConstraints_CreateInDependentPackageTest() {
			IPackage package = null;
			IObjType annotationObjType = null;
			IAnnotationAttrDef annotationAttrDef = null;
			// The package and its Core dependency, then the annotation type, then its integer
			// attribute are each created in a separate transaction. Each step works on objects
			// kept from the previous one, and the test passes when no step throws.
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("ChildPackage");
				package.AddDependency("Core");
			});
			ExecuteTransaction(t => {
				annotationObjType = package.AddAnnotationObjType("DependentAnnotationObjType");
			});
			ExecuteTransaction(t => {
				annotationAttrDef = annotationObjType.AddIntegerAttr("e17c381d-80b2-4cd6-b6c0-7e8ada1ab5da", "AnnotationAttr");
			});
		}

		[Test]
		public void ModelConstraints_CreateInNonDependentPackageTest() {
			IPackage package = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("ChildPackage");
			});
			// The package was created without a dependency on Core, so adding an annotation type
			// to it must fail with code 2208. The package is destroyed afterwards.
			TransactionThrowsWithCode<ModelException>(() => package.AddAnnotationObjType("DependentAnnotationObjType"), 2208);
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_CreateOfAbstractTypeTest() {
			IPackage package = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("ChildPackage");
				package.AddDependency("Core");
			});
			// The package does depend on Core, but passing the abstract Core.Annotation type as
			// the second argument must still fail with code 2413.
			TransactionThrowsWithCode<ModelException>(() => package.AddAnnotationObjType("DependentAnnotationObjType", CoreAnnotationType), 2413);
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_CreateOfNonAnnotationTypeTest() {
			IPackage package = null;
			IObjType nonAnnoTargetType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("ChildPackage");
				package.AddDependency("Core");
				// NonAnnoTargetType is a plain object type created with AddObjType, not with
				// AddAnnotationObjType.
				nonAnnoTargetType = package.AddObjType("NonAnnoTargetType");
			});
			// Passing the plain type as the second argument of AddAnnotationObjType must fail with
			// code 3306.
			TransactionThrowsWithCode<ModelException>(() => package.AddAnnotationObjType("AnnoType", nonAnnoTargetType),  3306);
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_CreateObjectOfAnnotationTypeTest() {
			IPackage package = null;
			IObjType annotationType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("AnnotationContainerPackage");
				package.AddDependency("Core");
				annotationType = package.AddAnnotationObjType("AnnotationType");
			});

			// Adding an object of the new annotation type through the repository in a later
			// transaction is expected to fail with code 3305.
			TransactionThrowsWithCode<ModelException>(() => TestRepository.AddObject(annotationType), 3305);
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_CreateMultipleInstancesOfSingleType() {
			IObjType annotationType = null;
			IObjType annotationType2 = null;
			IObjType annotationType3 = null;
			IObjType annotationType4 = null;
			// Four annotation types are created in one transaction. The next two transactions
			// instantiate two of them each, and the test passes if none of the four AddObject
			// calls throws.
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var package = repo.AddPackage("AnnotationContainerPackage");
				package.AddDependency("Core");

				annotationType = package.AddAnnotationObjType("AnnotationType");
				annotationType2 = package.AddAnnotationObjType("AnnotationType2");
				annotationType3 = package.AddAnnotationObjType("AnnotationType3");
				annotationType4 = package.AddAnnotationObjType("AnnotationType4");
			});
			ExecuteTransaction(t => {
				var repo = TestRepository;
				repo.AddObject(annotationType);
				repo.AddObject(annotationType2);
			});
			ExecuteTransaction(t => {
				var repo = TestRepository;
				repo.AddObject(annotationType3);
				repo.AddObject(annotationType4);
			});
		}

		[Test]
		public void ModelConstraints_DeleteCoreAnnotationType() {
			// Deleting the built-in Core.Annotation type by its name must fail with code 2203.
			TransactionThrowsWithCode<ModelException>(() => {
				TestRepository.DeleteObjType(CoreAnnotationType.Name);
			}, 2203);
		}

		[Test]
		public void ModelConstraints_DestroyAnnotationType_DeleteInstances() {
			IObjType annotationType = null;
			IObjType fooType = null;
			IAnnotationAttrDef refAttr = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var package = repo.AddPackage("AnnotationContainerPackage");
				package.AddDependency("Core");

				annotationType = package.AddAnnotationObjType("AnnotationType");

				// Six objects of the same annotation type are added, so the count checked after
				// the transaction is 6.
				repo.AddObject(annotationType); repo.AddObject(annotationType);
				repo.AddObject(annotationType); repo.AddObject(annotationType);
				repo.AddObject(annotationType); repo.AddObject(annotationType);
			});
			// Checked outside any transaction, after the first one has finished.
			Assert.AreEqual(6, annotationType.GetAnnotationObjects().Length);

			ExecuteTransaction(t => {
				var repo = TestRepository;
				var allObjTypes = repo.GetObjTypes().Select(ot => ot.Name);
				Assert.IsTrue(allObjTypes.Contains("AnnotationType"));

				// AddStringAttr returns an IObjType. The assertion below requires it to be of type
				// FooType as looked up again by name.
				var newType = repo.AddObjType("FooType").AddStringAttr("534c062c-27e1-4724-9b28-8d7b3baada81", "name");
				fooType = repo.GetObjTypeByName("FooType");
				repo.AddObject(fooType, newType);
				Assert.IsTrue(newType.IsOfType(fooType));

				annotationType = repo.GetObjTypeByName("AnnotationType");
				// Package roan depends on AnnotationContainerPackage and defines an annotation
				// attribute typed by AnnotationType. A FooType object then gets the first of the
				// six annotation objects as that attribute's value, so the type destroyed below is
				// still referenced.
				var a3 = repo.AddPackage("roan");
				a3.AddDependency("AnnotationContainerPackage");

				refAttr = a3.AddAnnotationAttrDef("749eb3c1-d995-4001-912e-c8bea0261ad6", "aReference", annotationType);
				var refObj = a3.AddObject(fooType);
				refObj.SetAttrValue(refAttr, annotationType.GetAnnotationObjects()[0]);

				// Destroy and Refresh both run before IsZombie is read, all within the same
				// transaction.
				annotationType.Destroy();
				annotationType.Refresh();
				Assert.IsTrue(annotationType.IsZombie);
			});
			// Once the transaction ends, the destroyed type reports no annotation objects, so all
			// six instances went with it.
			Assert.IsEmpty(annotationType.GetAnnotationObjects());

			ExecuteTransaction(t => {
				var repo = TestRepository;
				// Seven Core types plus FooType: neither AnnotationType nor Core.Annotation is in
				// this list.
				var expectedTypes = new[] { "Core.Boolean", "Core.Date", "Core.Float", "Core.Integer", "Core.List", "Core.Package", "Core.String", "FooType" };
				// AreEquivalent ignores order but requires exactly the same names, so any extra
				// type left behind, such as AnnotationType, fails the check.
				CollectionAssert.AreEquivalent(expectedTypes, repo.GetObjTypes().Select(ot => ot.Name));

				// The container package itself survives the destruction of its annotation type.
				Assert.AreEqual(1, repo.GetPackages().Count(p => p.Name == "AnnotationContainerPackage"));
				Assert.AreEqual(0, repo.GetPackages().Count(p => p.Name == "DependantPackage"));

				// The dependency looked up by FooType's id and the reference attribute's id must
				// now be a zombie.
				var refAttrDef = repo.GetDependency(fooType.Id, refAttr.Id);
				Assert.IsTrue(refAttrDef.IsZombie);
			});
		}

		[Test]
		public void ModelConstraints_DestroyAnnotationContainerPackage() {
			IObjType annotationContainerType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				// Package p3 with a plain type and an annotation type holding two objects is
				// created first; it is not meant to be touched by the destruction of a1 below.
				var p3 = repo.AddPackage("p3");
				p3.AddDependency("Core");

				IObjType standaloneType = p3.AddObjType("foo");
				annotationContainerType = p3.AddAnnotationObjType("anno");

				repo.AddObject(annotationContainerType);
				repo.AddObject(annotationContainerType);
			});

			ExecuteTransaction(t => {
				var repo = TestRepository;
				var annotationContainerPackage = repo.AddPackage("a1");
				annotationContainerPackage.AddDependency("Core");
				// Both types in a1 are annotation types, each given one object.
				var standaloneType2 = annotationContainerPackage.AddAnnotationObjType("foo2");
				var annotationContainerType2 = annotationContainerPackage.AddAnnotationObjType("anno2");
				repo.AddObject(standaloneType2);
				repo.AddObject(annotationContainerType2);

				var p4 = repo.AddPackage("p4");
				p4.AddDependency("a1");
				// p4 depends on a1 and creates anno3, passing a1's type foo2 as the second
				// argument.
				p4.AddAnnotationObjType("anno3", standaloneType2);

				// p3's two annotation objects are counted inside the same transaction, before a1
				// is destroyed.
				Assert.AreEqual(2, annotationContainerType.GetAnnotationObjects().Length);
				annotationContainerPackage.Destroy();
			});

			ExecuteTransaction(t => {
				var repo = TestRepository;
				// Afterwards p4 still exists, but a1 is gone.
				CollectionAssert.AreEquivalent(new[] { "Core", "p3", "p4" }, repo.GetPackages().Select(p => p.Name));
				// Neither a1's types foo2 and anno2 nor p4's anno3 remain, while both of p3's
				// types do. The trailing comma in the array adds no element.
				CollectionAssert.AreEquivalent(new[] { "Core.Boolean", "Core.Date", "Core.Float", "Core.Integer", "Core.List", "Core.Package", "Core.String", "p3.anno", "p3.foo", }, repo.GetObjTypes().Select(ot => ot.Name));
			});
		}

		[Test]
		public void ModelConstraints_RemovePackageDependency() {
			IPackage annotationContainerPackage = null;
			IObjType annotationContainerType2 = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				annotationContainerPackage = repo.AddPackage("a1");
				annotationContainerPackage.AddDependency("Core");
				var independentType = annotationContainerPackage.AddObjType("foo2");
				// The package holds a plain type and an annotation type, and its only dependency
				// is Core.
				annotationContainerType2 = annotationContainerPackage.AddAnnotationObjType("anno2");
			});

			// Removing the Core dependency while the package holds an annotation type must fail
			// with code 2209.
			TransactionThrowsWithCode<ModelException>(() => annotationContainerPackage.RemoveDependency("Core"), 2209);
			// Removing the dependency named by the annotation type's own PackageName must fail
			// with code 2209 too.
			TransactionThrowsWithCode<ModelException>(() => annotationContainerPackage.RemoveDependency(annotationContainerType2.PackageName), 2209);

			ExecuteTransaction(t => {
				// Cleanup destroys only the annotation type; package a1 and foo2 are left in
				// place.
				annotationContainerType2.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_DeleteAttrTypeOfAnnotationAttrDef() {
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var p1 = repo.AddPackage("p1");
				p1.AddDependency("Core");

				var annotationType = p1.AddAnnotationObjType("annotationType");
				// The new annotation attribute takes its attribute type from the existing
				// attribute definition that GetAttrDefById returns for this fixed id.
				annotationType.AddAnnotationAttrDef("5de1bdc0-e36e-43fe-be7e-04923bacfcfc", "annotationsAttr", annotationType.GetAttrDefById("aa6fcfc1-0e3d-4e08-ba34-702df653a693").AttrType);
			});

			ExecuteTransaction(t => {
				var repo = TestRepository;
				var aTestPackage = repo.AddPackage("aTestPackage");
				var shelf = aTestPackage.AddObjType("Shelf");
				var book = aTestPackage.AddObjType("Book");
				// Shelf gets an annotation attribute typed by Book, so Book is referenced
				// directly.
				shelf.AddAnnotationAttrDef("5c7e5cf5-ff2e-44b1-9d9a-5934b262c4f3", "bookAnnotation", book);

				// AddListAttr returns the Books type, and its list attribute is fetched again by
				// id to get the ListValueType. That value type then gets a Book attribute, and
				// Shelf gets an attribute of the list type, so Book is also referenced through the
				// list.
				var books = aTestPackage.AddObjType("Books").AddListAttr("4b85c646-ddf5-4eab-8cf4-418e436820f2", "books").GetAttrDefById("4b85c646-ddf5-4eab-8cf4-418e436820f2").ListValueType;
				books.AddAttr(book, "books");
				shelf.AddAttr(books, "books");
				// Assert.Throws catches the exception inside the transaction body, so the
				// transaction itself continues normally after the failed delete.
				Assert.Throws<ModelException>(() => {
					TestRepository.DeleteObjType("aTestPackage.Book");
				});
			});

			ExecuteReadonly(() => {
				var repo = TestRepository;
				var aTestPackage = repo.AddPackage("aTestPackage");
				var shelf = aTestPackage.GetObjTypeByName("Shelf");
				var book = aTestPackage.GetObjTypeByName("Book");
				
				// Shelf still has its two attributes, the annotation attribute and the list
				// attribute, and Book has survived.
				Assert.AreEqual(2, shelf.GetAttrDefs().Length);
				Assert.IsFalse(book.IsZombie);
			});
			ExecuteTransaction(t => {

				var repo = TestRepository;
				var aTestPackage = repo.AddPackage("aTestPackage");
				var shelf = aTestPackage.GetObjTypeByName("Shelf");
				var book = aTestPackage.GetObjTypeByName("Book");
				var books = aTestPackage.GetObjTypeByName("Books");
				// Counts taken before the delete, for comparison with the counts asserted after
				// it.
				Assert.AreEqual(1, book.GetAttrDefs().Length);
				Assert.AreEqual(1, books.GetAttrDefs().Length);
				Assert.AreEqual(2, shelf.GetAttrDefs().Length);
				// The same delete that threw in the earlier transaction is expected to succeed
				// here.
				TestRepository.DeleteObjType("aTestPackage.Book");

				// After the delete, Book and the list value type lose all attribute definitions,
				// and Shelf drops from two to one.
				Assert.IsTrue(book.IsZombie);
				Assert.AreEqual(0, book.GetAttrDefs().Length);
				Assert.AreEqual(0, books.GetAttrDefs().Length);
				Assert.AreEqual(1, shelf.GetAttrDefs().Length);
				// The annotation attribute that referenced Book stays alive, whereas the list
				// attribute whose element type referenced Book becomes a zombie.
				Assert.IsFalse(shelf.GetAttrDefById("5c7e5cf5-ff2e-44b1-9d9a-5934b262c4f3").IsZombie);
				Assert.IsTrue(shelf.GetAttrDefById("4b85c646-ddf5-4eab-8cf4-418e436820f2").IsZombie);
			});
		}

		[Test]
		public void ModelConstraints_DeleteAnnotationObjTypeWithAttrs() {
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var p1 = repo.AddPackage("p1");
				p1.AddDependency("Core");
				// foo is an integer array type added directly to p1, and bar is a plain object
				// type; each types one annotation attribute below.
				var foo = p1.AddIntArray("e3e2b84a-28bb-4b94-8e00-4766a4e775a0", "foo");
				var bar = p1.AddObjType("bar");
				var annotationType = p1.AddAnnotationObjType("annotationType");
				annotationType.AddAnnotationAttrDef("33a186a6-54c0-4ae7-908d-811e03b72de5", "anno1", foo);

				annotationType.AddAnnotationAttrDef("d87a696e-eca6-4c25-8558-8dca3e80f3fa", "anno2", bar);
				var obj = repo.AddObject(annotationType);
				// anno2 is set to a new bar object, and anno1 is set to an IceArray built from the
				// string foo.
				obj.SetAttrValue("anno2", repo.AddObject(bar));
				obj.SetAttrValue("anno1", new IceArray("foo"));
			});
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var p1 = repo.AddPackage("p1");
				var annotationType = p1.GetObjTypeByName("annotationType");
				// The single object created in the previous transaction is found through the type.
				Assert.AreEqual(1, annotationType.GetAnnotationObjects().Length);

				TestRepository.DeleteObjType("p1.annotationType");
				Assert.IsTrue(annotationType.IsZombie);
				// Every attribute definition still returned for the deleted type must also be a
				// zombie; if none are returned, the loop asserts nothing.
				foreach (var attr in annotationType.GetAttrDefs())
					Assert.IsTrue(attr.IsZombie);
			});
			ExecuteReadonly(() => {
				var repo = TestRepository;
				var p1 = repo.GetPackageByName("p1");

				PackageType[] packageTypes = p1.GetObjTypes();
				// Exactly two types remain in p1 and none is a zombie, so the deleted annotation
				// type is no longer listed.
				Assert.IsEmpty(packageTypes.Where(o => o.IsZombie));
				Assert.AreEqual(2, packageTypes.Length);
			});
			ExecuteTransaction(t => {
				var repo = TestRepository;
				var foo = repo.GetObjTypeByName("foo");
				var p1 = repo.GetPackageByName("p1");

				// foo is looked up at repository level by its short name and renamed before the
				// package's types are listed again.
				foo.Rename("foo2");

				PackageType[] packageTypes = p1.GetObjTypes();
				Assert.AreEqual(2, packageTypes.Length);
				// Still two types, none an AnnotationObjType, and exactly one of them is a
				// DerivedTypeSum.
				Assert.AreEqual(0, packageTypes.Count(o => o is AnnotationObjType));
				Assert.AreEqual(1, packageTypes.Count(o => o.IsA<DerivedTypeSum>()));
			});
		}

		[Test]
		public void TestGetTableAttributeAsRegular()
		{
			IPackage p1 = null;
			IObject obj = null;
			ExecuteTransaction(t =>
			{
				var repo = TestRepository;
				p1 = repo.AddPackage("p1");
				p1.AddDependency("Core");
				// The table type gets one string column, and an annotation attribute on
				// annotationType is typed by that table.
				var tableType = p1.AddTable("tableType");
				tableType.AddString("5af01fe3-acb9-46ed-8655-83d1187f8ea6", "test");

				var annotationType = p1.AddAnnotationObjType("annotationType");
				annotationType.AddAnnotationAttrDef("0f5526d5-baf1-43b8-82ec-5152d4b9da28", "anno", tableType);

				obj = TestRepository.AddObject(annotationType);
			});
			// The object's regular attribute values are empty; the table-typed value is read
			// through GetTableAttrValues, first row and first cell.
			CollectionAssert.IsEmpty(obj.GetAttrValues());
			Assert.AreEqual("foo", (string)obj.GetTableAttrValues()[0][0].Value);

			// Uses IceAssert.ThrowsWithCode outside any transaction, unlike
			// TransactionThrowsWithCode: reading the table-typed attribute with GetAttrValue must
			// fail with code 2808.
			IceAssert.ThrowsWithCode<ModelException>(() => obj.GetAttrValue("anno"), 2808);
			ExecuteTransaction(t =>
			{
				p1.Destroy();
			});
		}

		[Test]
		public void ModelConstraints_RelType_DoNotAllowAnnotationTypes() {
			IPackage package = null;
			IObjType annotationType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				package = repo.AddPackage("AnnotationContainerPackage");
				package.AddDependency("Core");
				annotationType = package.AddAnnotationObjType("AnnotationType");
			});
			// An annotation type may not take part in a relation type: one pointing from the
			// annotation type to itself is rejected with code 3304.
			TransactionThrowsWithCode<ModelException>(() => annotationType.AddRelType("aRelType", annotationType), 3304);
			// An aggregation type from the annotation type to itself is rejected with the same
			// code 3304.
			TransactionThrowsWithCode<ModelException>(() => annotationType.AddAggregationType("aRelType", annotationType), 3304);
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}
		#endregion

		[Test]
		public void ModelConstraints_MoveToCopyTo_ToAndFromAnnotationsFolder() {
			IPackage p1 = null;
			IObjType fooType = null;
			IObject fooTypeObject = null;
			IObjType annotationType = null;
			IObject annoTypeObject = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;
				p1 = repo.AddPackage("p1");
				p1.AddDependency("Core");
				// AddString returns the object type, which is created at repository level rather
				// than in p1. Two FooType objects are added, and only the second is kept for the
				// moves below.
				fooType = repo.AddObjType("fooType").AddString("8d3b6c9f-832f-4ba0-a3eb-85b1fd22ad22", "FooAttrDef");
				repo.AddObject(fooType);
				fooTypeObject = repo.AddObject(fooType);
				annotationType = p1.AddAnnotationObjType("anno");
				annoTypeObject = repo.AddObject(annotationType);
			});

			// Local function fixing the expected code 3306 for every move or copy attempt below.
			void ThrowsInvalidFolder(TestDelegate code) {
				TransactionThrowsWithCode<ModelException>(code, 3306);
			}

			// These six calls try to move or copy the plain FooType object, or the FooType type
			// itself, into the annotation type used as a folder. Each runs in its own transaction.
			ThrowsInvalidFolder(() => TestRepository.MoveObj(fooTypeObject.Id, annotationType));
			ThrowsInvalidFolder(() => TestRepository.MoveObjs(new[] { fooTypeObject.Id }, annotationType));
			ThrowsInvalidFolder(() => TestRepository.CopyObjsToFolder(annotationType, new[] { fooTypeObject.Id }));
			ThrowsInvalidFolder(() => TestRepository.MoveObjType(fooType.Name, annotationType));
			ThrowsInvalidFolder(() => TestRepository.MoveObjTypes(new[] { fooType.Name }, annotationType));
			ThrowsInvalidFolder(() => TestRepository.CopyObjTypesToFolder(annotationType, new[] { fooType.Name }));
			// These three calls go the other way, moving or copying the annotation object into
			// FooType.
			ThrowsInvalidFolder(() => TestRepository.MoveObj(annoTypeObject.Id, fooType));
			ThrowsInvalidFolder(() => TestRepository.MoveObjs(new[] { annoTypeObject.Id }, fooType));
			ThrowsInvalidFolder(() => TestRepository.CopyObjsToFolder(fooType, new[] { annoTypeObject.Id }));

			ExecuteTransaction(t => {
				p1.Destroy();
			});
		}

		#region IceObjType c# interface
		[Test]
		public void ObjType_NoAnnotationsTest() {
			IPackage package = null;
			IObjType fooType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				package = repo.AddPackage("bar");
				fooType = package.AddObjType("baz");
			});
			// A type with no annotation attributes yields an empty collection rather than
			// throwing.
			CollectionAssert.IsEmpty(fooType.GetAnnotations());
			ExecuteTransaction(t => {
				package.Destroy();
			});
		}

		[Test]
		public void ObjType_AssignAnnotationTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			IObjType annoType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency("Core");
				// AddData creates the annotated type. The annotation attribute is added in a
				// second transaction, and in a third an annotation object becomes the type's own
				// value for that attribute.
				fooType = aPackage.AddData("2a2c885d-8707-47fa-990c-a22e01003b35", "brainbug");
				annoType = aPackage.AddAnnotationObjType("mistery");
			});
			ExecuteTransaction(t => {
				fooType.AddAnnotationAttrDef("1d30cc36-bd2f-4ed3-8cdf-6effa064a3b1", "anno1", annoType);
			});
			ExecuteTransaction(t => {
				var repo = TestRepository;

				IObject anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});
		}

		[Test]
		public void ObjType_RemoveAnnotationTest()
		{
			IPackage aPackage = null;
			IObjType fooType = null;
			IObjType annoType = null;
			IObject anno = null;
			ExecuteTransaction(t =>
			{
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency("Core");
				fooType = aPackage.AddData("d7701147-178b-4613-adc2-a400b8095204", "brainbug");
				annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("18967981-9373-4baf-a38a-dc16d6f9f59b", "anno1", annoType);
			});
			ExecuteTransaction(t =>
			{
				var repo = TestRepository;

				anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});
			ExecuteTransaction(t =>
			{
				// The attribute was given an annotation in the previous transaction; setting it to
				// null removes it, and GetAnnotations is empty within the same transaction.
				fooType.SetAttrValue("anno1", null);
				CollectionAssert.IsEmpty(fooType.GetAnnotations());
			});
		}

		[Test]
		public void ObjType_AssignAnnotation_NullArgsTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency("Core");
				fooType = aPackage.AddData("da2e202f-73f2-4614-abfa-9f61cf55db75", "brainbug");
				var annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("26715ecf-99c5-43f2-b9c5-e96395b33c76", "anno1", annoType);

				// The annotation object is created but never assigned to the attribute.
				IObject anno = repo.AddObject(annoType);
			});
			// With no value ever assigned, setting the attribute to null fails with code 1300.
			TransactionThrowsWithCode<IceNetRuntimeException>(() => fooType.SetAttrValue("anno1", null), 1300);
			// Setting the attribute to the integer 1, which is not an object, fails with code 1300
			// as well.
			TransactionThrowsWithCode<IceNetRuntimeException>(() => fooType.SetAttrValue("anno1", 1), 1300);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAllAnnotationsTest() {
			IPackage aPackage = null;
			IObjType annoType = null;
			IObjType fooType = null;
			IObject anno = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency("Core");
				fooType = aPackage.AddData("65717e82-0d2a-4435-9b4e-9692f53ded69", "brainbug");
				annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("8a2c0b0b-d4d1-47bc-9ec8-81b8469f3c2c", "anno1", annoType);

				anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});

			// Single requires exactly one annotation, and AreSame requires the very instance
			// created in the transaction, not merely an equal object.
			IObject annoBack = fooType.GetAnnotations().Single();
			Assert.AreSame(anno, annoBack);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotationsFromObjTypePackageTest() {
			IPackage anObjTypePackage = null;
			IObjType anObjType = null;
			IObjType annotationObjectType = null;
			IObject annotationObject = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				anObjTypePackage = repo.AddPackage("anObjTypePackage");
				anObjTypePackage.AddDependency("Core");

				// The annotated type and the annotation type live in the same package here.
				anObjType = anObjTypePackage.AddData("748271ea-d42f-4695-bed7-3e8f989b649b", "anObjType");
				annotationObjectType = anObjTypePackage.AddAnnotationObjType("AnAnnotationObjectType");

				annotationObject = repo.AddObject(annotationObjectType);

				anObjType.AddAnnotationAttrDef("d3f0968c-efda-4199-8636-2046c710b4a9", "anAnnotationAttr", annotationObjectType);

				anObjType.SetAttrValue("anAnnotationAttr", annotationObject);
			});

			IObject[] annotations = anObjType.GetAnnotations();
			// AreEquivalent ignores order, so the type must have exactly this one annotation.
			CollectionAssert.AreEquivalent(new[]{ annotationObject }, annotations);
			ExecuteTransaction(t => {
				anObjTypePackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotationsFromAnnotationTypePackageTest() {
			IPackage aPackage = null;
			IObjType anObjType = null;
			IPackage anAnnotationsPackage = null;
			IObjType annotationObjectType = null;
			IObject annotationObject = null;
			ExecuteTransaction(t =>
			{
				var repo = TestRepository;
				aPackage = repo.AddPackage("aPackage");
				aPackage.AddDependency("Core");

				anObjType = aPackage.AddData("1a4a57dd-1b10-4d5f-b4b0-9bb5c3a3564e", "anObjType");

				// The annotation type lives in its own package; aPackage depends only on Core, not
				// on anAnnotationsPackage.
				anAnnotationsPackage = repo.AddPackage("anAnnotationsPackage");
				anAnnotationsPackage.AddDependency("Core");

				annotationObjectType = anAnnotationsPackage.AddAnnotationObjType("AnAnnotationObjectType");

				annotationObject = repo.AddObject(annotationObjectType);

				anObjType.AddAnnotationAttrDef("7327d63c-6eb8-4814-806b-9542141eea9a", "anAnnotationAttr", annotationObjectType);

				anObjType.SetAttrValue("anAnnotationAttr", annotationObject);
			});

			IObject[] annotations = anObjType.GetAnnotations();
			// The annotation is still found although it comes from a package that aPackage does
			// not depend on.
			CollectionAssert.AreEquivalent(new[]{ annotationObject }, annotations);
			ExecuteTransaction(t =>
			{
				// The annotations package is destroyed before the package whose type it annotates.
				anAnnotationsPackage.Destroy();
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotationsFromAnnotationContainerPackageTest() {
			IPackage aPackage = null;
			IObjType anObjType = null;
			IPackage anAnnotationsPackage = null;
			IObjType annotationObjectType = null;
			IObject annotationObject = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("aPackage");
				aPackage.AddDependency("Core");

				anObjType = aPackage.AddData("4bd5ec7a-066f-46c1-b180-3fd285af3ff6", "anObjType");

				anAnnotationsPackage = repo.AddPackage("anAnnotationsPackage");
				anAnnotationsPackage.AddDependency("Core");

				// Same setup as the previous test: the annotation type sits in a separate package
				// that aPackage does not depend on.
				annotationObjectType = anAnnotationsPackage.AddAnnotationObjType("AnAnnotationObjectType");
				annotationObject = repo.AddObject(annotationObjectType);

				anObjType.AddAnnotationAttrDef("78d1712d-c79c-4035-8cb8-878a0021eb61", "anAnnotationAttr", annotationObjectType);

				anObjType.SetAttrValue("anAnnotationAttr", annotationObject);
			});

			IObject[] annotations = anObjType.GetAnnotations();
			// Exactly one annotation, the object created above, must be returned.
			CollectionAssert.AreEquivalent(new[]{ annotationObject }, annotations);
			ExecuteTransaction(t => {
				anAnnotationsPackage.Destroy();
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotations_FilteredByObjType_ExactAnnotationTypeTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			IObjType annoType = null;
			IObject anno = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				// The dependency is added through Core.Annotation's PackageName rather than the
				// literal Core.
				aPackage.AddDependency(CoreAnnotationType.PackageName);
				fooType = aPackage.AddData("05c1722f-2015-456d-b65b-6e52acd45522", "brainbug");
				annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("bdee8ca7-ff01-49b4-8cfe-922c30ef99c9", "anno1", annoType);

				anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});

			// Filtering by the exact annotation type returns that one annotation.
			var annotation = fooType.GetAnnotations(annoType).Single();
			Assert.AreSame(anno, annotation);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotations_FilteredByObjType_AnnotationSupertypeTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			IObject anno = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency(CoreAnnotationType.PackageName);
				fooType = aPackage.AddData("03fd4358-b975-4bbc-91ca-6ddc51668c2d", "brainbug");
				var annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("2f921def-eb50-4087-bd68-e85067fa2c56", "anno1", annoType);

				anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});

			// Filtering by the abstract supertype Core.Annotation still finds the annotation of
			// type mistery.
			var annotation = fooType.GetAnnotations(CoreAnnotationType).Single();
			Assert.AreSame(anno, annotation);

			// Filtering by the supertype's name must return the same instance as filtering by the
			// type object.
			var sameAnnotation = fooType.GetAnnotations(CoreAnnotationType.Name).Single();
			Assert.AreSame(annotation, sameAnnotation);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotations_FilteredByObjType_NotAnnotationTypeTest() {
			IPackage aPackage = null;
			IObjType annotationType = null;
			IObjType fooType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				annotationType = CoreAnnotationType;
				aPackage = repo.AddPackage("newPackage");
				aPackage.AddDependency(annotationType.PackageName);
				fooType = aPackage.AddData("48859a70-8f46-41de-bd6d-6a2a1dc2b963", "brainbug");
			});

			// With no annotation attributes, filtering by Core.Annotation returns an empty result
			// rather than throwing.
			Assert.IsEmpty(fooType.GetAnnotations(annotationType));
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotations_FilteredByObjType_NullAnnotationTypeTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("newPackage");
				aPackage.AddDependency(CoreAnnotationType.PackageName);
				fooType = aPackage.AddData("c03cc321-1d86-4453-8d4c-5b5aea76b84b", "brainbug");
			});

			// Each call is expected to throw code 1300 or 1301. Nulls, the numbers 1 and -1,
			// fooType itself and a plain object give 1300. Zero, the empty string and a Package
			// built directly with new give 1301.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations((IObjType)null), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(1), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(0), 1301);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(-1), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations((string)null), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(""), 1301);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations((PackageType)null), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(fooType), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations((IObjType)null), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(new object()), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations((PackageType)null), 1300);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => fooType.GetAnnotations(new Package("foo", new Package("bar", null))), 1301);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}

		[Test]
		public void ObjType_GetAnnotations_AsBoInterface_AnnotationSupertypeTest() {
			IPackage aPackage = null;
			IObjType fooType = null;
			IObject anno = null;
			ExecuteTransaction(t => {
				var repo = TestRepository;

				aPackage = repo.AddPackage("nasty");
				aPackage.AddDependency(CoreAnnotationType.PackageName);
				fooType = aPackage.AddData("ac787af9-ab04-4a1e-94b3-28bc9dcc5787", "brainbug");
				var annoType = aPackage.AddAnnotationObjType("mistery");

				fooType.AddAnnotationAttrDef("02c42daa-2db4-4008-9b1a-b826742025ff", "anno1", annoType);

				anno = repo.AddObject(annoType);
				fooType.SetAttrValue("anno1", anno);
			});

			// The generic overload returns the annotations typed as IAnnotation. The first is
			// compared with anno by Id rather than by reference.
			IAnnotation annoBack = fooType.GetAnnotations<IAnnotation>(CoreAnnotationType).Single();
			Assert.AreEqual(anno.Id, annoBack.Id);

			var same = fooType.GetAnnotations<IAnnotation>(CoreAnnotationType.Name).Single();
			// The results filtered by the type and by its name must be the very same IAnnotation
			// instance.
			Assert.AreSame(annoBack, same);
			ExecuteTransaction(t => {
				aPackage.Destroy();
			});
		}
		#endregion
	}
}
