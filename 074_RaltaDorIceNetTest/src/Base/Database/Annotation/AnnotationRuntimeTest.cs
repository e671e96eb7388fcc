/*
 * Checks that annotations created in the database during setup are still found after the
 * repository is switched to runtime mode. SetUp imports the base and annotation models in one
 * transaction. In the same transaction it creates a package depending on both and attaches a
 * TestAnnotation to the Customer type and another to the FromDate attribute of Booking. Each
 * annotation sets Context and Context2. SetUp then sets runtime mode and discards the repository,
 * so the tests read through the runtime-mode repository.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture]
	[Category("Database")]
	public class AnnotationRuntimeTest : DatabaseTestBase
	{
		public AnnotationRuntimeTest()
		{
		}

		[SetUp]
		protected void SetUp()
		{
			// Import the model and create a static implementation
			Repository.ExecuteTransaction(delegate
			{
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.icemodel");
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.Annotation.icemodel");

				// Create data for annotations
				IPackage pPackage = Repository.CreatePackage("RaltaDor.ICR.AnnotationsAssignment", "Ice Car Rental Annotations Assignment", "", "1.0.0.0");
				// Both dependencies are added before any annotation is created in the package that
				// will own the annotations.
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR"));
				pPackage.AddDependency(Repository.GetPackageByName("RaltaDor.ICR.Annotation"));
				IObjType rAnnotationType = Repository.GetObjTypeByName("RaltaDor.ICR.Annotation.TestAnnotation");
				// CreateAnnotation is called on the annotation type and takes the target, a name,
				// an empty string and the owning package.
				IObject pAnnotation = rAnnotationType.CreateAnnotation(Repository.GetObjTypeByName("RaltaDor.ICR.Customer"), "Test", "", pPackage);
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotation.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
				IObject pAnnotationAttrDef = rAnnotationType.CreateAnnotation(Repository.GetObjTypeByName("RaltaDor.ICR.Booking").GetAttrDefByName("FromDate"), "Test", "", pPackage);
				pAnnotationAttrDef.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context", "true");
				pAnnotationAttrDef.SetAttrValue("RaltaDor.ICR.Annotation.TestAnnotation", "Context2", "Administrator");
			});
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();
		}

		[Test]
		public void TestBootstrap()
		{
			IFolder rPackage = Repository.RootFolder;
		}

		[Test]
		public void TestSimpleGet()
		{
			// Check for an annotation on a type
			IObject[] rAnnotations = Repository.GetObjTypeByName("RaltaDor.ICR.Customer").GetAnnotations();
			// The expected counts mirror SetUp: one annotation on Customer, carrying the two
			// values set for Context and Context2, and one on FromDate.
			Assert.AreEqual(1, rAnnotations.Length);

			// Check attributes
			AttrValue[] rAttrValues = rAnnotations[0].GetAttrValues();
			Assert.AreEqual(2, rAttrValues.Length);

			// Check for an annotation on an attribute def
			rAnnotations = Repository.GetObjTypeByName("RaltaDor.ICR.Booking").GetAttrDefByName("FromDate").GetAnnotations();
			Assert.AreEqual(1, rAnnotations.Length);
		}
	}
}
