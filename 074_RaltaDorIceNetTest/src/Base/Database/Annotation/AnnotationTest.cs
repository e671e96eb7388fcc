/*
 * Exercises annotations in design mode, with no switch to runtime. The tests create annotations in
 * a separate package and read them back after the repository is discarded. They also check that
 * the annotations disappear when their type, their target or their owning package is destroyed.
 * SetUp writes annotations.xml beside the application and imports the two models in one
 * transaction, and TearDown deletes the file. Most tests build their own package P1 depending on
 * both model packages and fill it with TestAnnotation instances that set Context and Context2.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using System.IO;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture]
	[Category("Database")]
	public class AnnotationTest : DatabaseTestBase
	{
		public AnnotationTest()
		{
		}

		[SetUp]
		protected void SetUp()
		{
			File.WriteAllBytes(PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml"), ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.xml"));

			// Import the model
			Repository.ExecuteTransaction(delegate
			{
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.icemodel");
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.Annotation.icemodel");
			});
		}

		[TearDown]
		protected void TearDown()
		{
			File.Delete(PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml"));
		}

		[Test]
		public void TestSimple()
		{
			// Create a simple static annotation
			IObjType rObjType = Repository.GetObjTypeByName("RaltaDor.ICR.Car");
			IObjType rAnnotationType = Repository.GetObjTypeByName("RaltaDor.ICR.Annotation.TestAnnotation");
			Repository.ExecuteTransaction(delegate
			{
				IPackage pPackage = Repository.CreatePackage("P1", "P1", "", "1.0.0.0");
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR"));
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR.Annotation"));
				IObject pAnnotation = rAnnotationType.CreateAnnotation(rObjType, "test", "", pPackage);
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
			});
			IObject[] rAnnotations = rObjType.GetAnnotations();

			// Discard the current repository
			DiscardCurrentRepository();

			// Check simple getter methods
			rAnnotations = rObjType.GetAnnotations();
			// The getters from here on are called without assertions, so the test passes as long
			// as none of them throws after the discard.
			rAnnotations[0].GetAttrValues();
			// Cast<IAnnotation>() gives the object's IAnnotation view, which exposes
			// AnnotationTarget.
			IAnnotationTarget pTarget = rAnnotations[0].Cast<IAnnotation>().AnnotationTarget;
			// GetAnnotated is queried by annotation type name, once untyped and once each with
			// IObjType and IRelType as type argument.
			Repository.GetAnnotated("RaltaDor.ICR.Annotation.TestAnnotation");
			Repository.GetAnnotated<IObjType>("RaltaDor.ICR.Annotation.TestAnnotation");
			Repository.GetAnnotated<IRelType>("RaltaDor.ICR.Annotation.TestAnnotation");
		}

		[Test]
		public void TestDeleteDefinitionPackage()
		{
			Repository.ExecuteTransaction(delegate
			{
				// Destroys the package that defines TestAnnotation; no assertion follows, so only
				// an exception would fail the test.
				Repository.GetPackageByName("RaltaDor.ICR.Annotation").Destroy();
			});
		}

		[Test]
		public void TestDeleteObjType()
		{
			// Annotation type and annotation target
			IObjType rAnnotationType = Repository.GetObjTypeByName("RaltaDor.ICR.Annotation.TestAnnotation");
			IObjType rObjType = Repository.GetObjTypeByName("RaltaDor.ICR.Car");

			// Create the annotation
			Repository.ExecuteTransaction(delegate
			{
				IPackage pPackage = Repository.CreatePackage("P1", "P1", "", "1.0.0.0");
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR"));
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR.Annotation"));
				IObject pAnnotation = rAnnotationType.CreateAnnotation(rObjType, "test", "", pPackage);
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
			});

			// Check it was created
			Assert.AreEqual(1, Repository.GetPackageByName("P1").GetAnnotationObjects().Length);
			Assert.AreEqual(1, rObjType.GetAnnotations().Length);

			// Delete the annotation type
			Repository.ExecuteTransaction(delegate
			{
				// Destroying the annotation type is expected to take its instances with it, so
				// both counts drop from 1 to 0.
				rAnnotationType.Destroy();
			});

			// Check the annotations are gone
			Assert.AreEqual(0, Repository.GetPackageByName("P1").GetAnnotationObjects().Length);
			Assert.AreEqual(0, rObjType.GetAnnotations().Length);
		}

		[Test]
		public void TestDeleteTarget()
		{
			// Annotation type and annotation targets
			IObjType rAnnotationType = Repository.GetObjTypeByName("RaltaDor.ICR.Annotation.TestAnnotation");
			IObjType rObjType = Repository.GetObjTypeByName("RaltaDor.ICR.Car");
			IAttrDef rAttrDef = Repository.GetObjTypeByName("RaltaDor.ICR.Car").GetAttrDefByName("NumberOfCupHolders");

			// Create the annotation
			Repository.ExecuteTransaction(delegate
			{
				IPackage pPackage = Repository.CreatePackage("P1", "P1", "", "1.0.0.0");
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR"));
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR.Annotation"));

				// Create annotations for object type and attribute definition
				IObject pAnnotation1 = rAnnotationType.CreateAnnotation(rObjType, "test", "", pPackage);
				pAnnotation1.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation1.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
				IObject pAnnotation2 = rAnnotationType.CreateAnnotation(rAttrDef, "test", "", pPackage);
				pAnnotation2.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation2.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
			});

			// Check it was created
			Assert.AreEqual(0, Repository.GetPackageByName("P1").GetAnnotations().Length);
			Assert.AreEqual(2, Repository.GetPackageByName("P1").GetAnnotationObjects().Length);
			Assert.AreEqual(1, rObjType.GetAnnotations().Length);
			Assert.AreEqual(1, rAttrDef.GetAnnotations().Length);

			// Delete the target
			Repository.ExecuteTransaction(delegate
			{
				// Every subtype of Car is destroyed before Car itself, all in the same
				// transaction.
				foreach (IObjType rAnnotationsSubtype in rObjType.GetSubtypes())
				{
					rAnnotationsSubtype.Destroy();
				}
				rObjType.Destroy();
			});

			// Check the annotations are gone
			Assert.AreEqual(0, Repository.GetPackageByName("P1").GetAnnotationObjects().Length);
		}

		[Test]
		public void TestDeleteAnnotationPackage()
		{
			// Annotation type and annotation targets
			IObjType rAnnotationType = Repository.GetObjTypeByName("RaltaDor.ICR.Annotation.TestAnnotation");
			IObjType rObjType = Repository.GetObjTypeByName("RaltaDor.ICR.Car");
			IAttrDef rAttrDef = Repository.GetObjTypeByName("RaltaDor.ICR.Car").GetAttrDefByName("NumberOfCupHolders");

			// Create the annotation
			Repository.ExecuteTransaction(delegate
			{
				IPackage pPackage = Repository.CreatePackage("P1", "P1", "", "1.0.0.0");
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR"));
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR.Annotation"));

				// Create annotations for object type and attribute definition
				IObject pAnnotation1 = rAnnotationType.CreateAnnotation(rObjType, "test", "", pPackage);
				pAnnotation1.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation1.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
				IObject pAnnotation2 = rAnnotationType.CreateAnnotation(rAttrDef, "test", "", pPackage);
				pAnnotation2.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation2.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
			});

			// Check it was created
			Assert.AreEqual(0, Repository.GetPackageByName("P1").GetAnnotations().Length);
			Assert.AreEqual(2, Repository.GetPackageByName("P1").GetAnnotationObjects().Length);
			Assert.AreEqual(1, rObjType.GetAnnotations().Length);
			Assert.AreEqual(1, rAttrDef.GetAnnotations().Length);

			// Delete the annotation package
			Repository.ExecuteTransaction(delegate
			{
				// Destroying the owning package removes the annotations from both targets, while
				// Car and its attribute definition remain to be queried.
				Repository.GetPackageByName("P1").Destroy();
			});

			// Check the annotations are gone
			Assert.AreEqual(0, rObjType.GetAnnotations().Length);
			Assert.AreEqual(0, rAttrDef.GetAnnotations().Length);
		}
	}
}
