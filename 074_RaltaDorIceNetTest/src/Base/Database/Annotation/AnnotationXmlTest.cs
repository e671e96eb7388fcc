/*
 * Checks how runtime mode reads annotations from an annotations.xml file, using one embedded
 * resource variant per test. SetUp only imports the two models. Each test writes its own XML to
 * annotations.xml beside the application, sets runtime mode, discards the repository, makes its
 * checks and deletes the file at the end. The variants cover a plain file, regular and bulk string
 * attributes, an export of the resulting package and a file whose table attributes must be
 * rejected.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using System;
using System.IO;
using System.Xml;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture]
	[Category("Database")]
	public class AnnotationXmlTest : DatabaseTestBase
	{
		public AnnotationXmlTest()
		{
		}

		[SetUp]
		protected void SetUp()
		{
			// Import the model
			Repository.ExecuteTransaction(delegate
			{
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.icemodel");
				ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.Annotation.icemodel");
			});
		}

		[Test]
		public void TestBootstrap()
		{
			// Only reads RootFolder, so the test passes as long as reaching the repository after
			// the imports does not throw.
			IFolder rPackage = Repository.RootFolder;
		}

		[Test]
		public void TestSimpleGet()
		{
			string strAnnotationFilePath = PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml");
			File.WriteAllBytes(strAnnotationFilePath, ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.xml"));

			// The file is written before the mode switch and discard so that it exists when the
			// repository is next used.
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();

			// Check for an annotation on a type
			IObject[] rAnnotations = Repository.GetObjTypeByName("RaltaDor.ICR.Customer").GetAnnotations();
			Assert.AreEqual(1, rAnnotations.Length);

			// Check attributes
			AttrValue[] rAttrValues = rAnnotations[0].GetAttrValues();
			Assert.AreEqual(2, rAttrValues.Length);

			// Check for an annotation on an attribute def
			rAnnotations = Repository.GetObjTypeByName("RaltaDor.ICR.Booking").GetAttrDefByName("FromDate").GetAnnotations();
			Assert.AreEqual(1, rAnnotations.Length);

			File.Delete(strAnnotationFilePath);
		}

		[Test]
		public void TestBulkAttrsGet()
		{
			string strAnnotationFilePath = PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml");
			// The bulk variant is written under the same annotations.xml name the other tests use.
			File.WriteAllBytes(strAnnotationFilePath, ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.bulk.xml"));

			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();

			// Check for an annotation on a type
			IObject[] rAnnotations = Repository.GetObjTypeByName("RaltaDor.ICR.Customer").GetAnnotations();
			Assert.AreEqual(1, rAnnotations.Length);

			// Check attributes
			AttrValue[] rAttrValues = rAnnotations[0].GetAttrValues();
			Assert.AreEqual(2, rAttrValues.Length);
			string rRegularValue;
			// TryGetAttrValue takes the type name and the attribute name and returns true with the
			// value in the out string. Both attributes here belong to TestAnnotationStorageTypes
			// and must read back as their literal texts.
			Assert.IsTrue(rAnnotations[0].TryGetAttrValue("RaltaDor.ICR.Annotation.TestAnnotationStorageTypes", "RegularString", out rRegularValue));
			Assert.AreEqual("Value of a regular string attribute", rRegularValue);
			string rBulkValue;
			Assert.IsTrue(rAnnotations[0].TryGetAttrValue("RaltaDor.ICR.Annotation.TestAnnotationStorageTypes", "BulkString", out rBulkValue));
			Assert.AreEqual("Value of a bulk string attribute", rBulkValue);

			File.Delete(strAnnotationFilePath);
		}

		[Test]
		public void TestExport()
		{
			string strAnnotationFilePath = PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml");
			File.WriteAllBytes(strAnnotationFilePath, ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.xml"));

			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();

			// Export the result
			XmlDocument rOutputDocument = new XmlDocument();
			rOutputDocument.AppendChild(rOutputDocument.CreateXmlDeclaration("1.0", null, null));
			// The export goes under a root element named D5 in a new document that has an XML 1.0
			// declaration.
			XmlElement rRootElement = rOutputDocument.CreateElement("D5");
			rOutputDocument.AppendChild(rRootElement);
			// RaltaDor.ICR.AnnotationsAssignment is not created in this fixture, so this export
			// relies on the package being present after the discard. The result is only written to
			// OutputText and never asserted.
			XmlFactory.CreateModelExporter(Repository).ExportModel(new IPackage[] { Repository.GetPackageByName("RaltaDor.ICR.AnnotationsAssignment") }, rRootElement);
			OutputText.WriteLine(rOutputDocument.OuterXml.ToString());

			File.Delete(strAnnotationFilePath);
		}

		[Test]
		public void TestFailOnTableAttrs()
		{
			string strAnnotationFilePath = PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml");
			File.WriteAllBytes(strAnnotationFilePath, ReflectionUtils.GetBinaryResource(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.table.xml"));

			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();

			// This attribute will cause a NotSupportedException
			IceNetRuntimeException rException = Assert.Throws<IceNetRuntimeException>(delegate
			{
				// The first lookup of Customer after the discard is where the failure is expected
				// to surface.
				Repository.GetObjTypeByName("RaltaDor.ICR.Customer");
			});
			// Compares exact types, so an inner exception that is a subclass of
			// NotSupportedException would fail this check.
			Assert.IsTrue(typeof(NotSupportedException) == rException.InnerException.GetType());

			File.Delete(strAnnotationFilePath);
		}
	}
}
