/*
 * Checks annotation lookups in runtime mode when the only annotation data this fixture adds itself
 * is an annotations.xml file written beside the application. SetUp writes the embedded XML
 * resource and imports the base and annotation models in one transaction. It then sets runtime
 * mode and discards the repository before any test runs. TearDown deletes the file again.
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
	public class AnnotationRuntimeStaticTest : DatabaseTestBase
	{
		public AnnotationRuntimeStaticTest()
		{
		}

		[SetUp]
		protected void SetUp()
		{
			// The file is written before the mode switch and the discard, so it is already in
			// place when the tests first use Repository.
			File.WriteAllBytes(PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml"), ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.xml"));

			// Import the model and create a static implementation
			Repository.ExecuteTransaction(delegate
			{
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.icemodel");
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.Annotation.icemodel");
			});
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			File.Delete(PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml"));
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
			// No annotation is created in code here, so these counts depend on the imported models
			// and the XML resource.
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
