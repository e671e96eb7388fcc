using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using System.Linq;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
	/// <summary>
	/// Test the XML import and export of model annotations for roundtrip consistency.
	/// </summary>
	[TestFixture]
	public class AnnotationImportExportRoundtripTest
	{
		private IRepository m_pRepository;

		[SetUp]
		protected void SetUp()
		{
			// SetUp runs before each test, so every test gets a new in-process repository and can
			// reuse the names P and P.OT1.
			var repoFactory = IceNetSdk.GetInProcRepositoryFactory();
			m_pRepository = repoFactory.CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			// Drops the reference only. Package cleanup is done by each test's Destroy call.
			m_pRepository = null;
		}

		[Test]
		public void RoundtripTest()
		{
			string exportXmlFirstRound;

			// Create test package and types.
			var pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");
			var pAT1 = m_pRepository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", pPackage);

			var pOT1 = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);
			var pAD1 = pOT1.CreateAttrDef("AD1", "AD1", "", pAT1);

			var pRT1 = m_pRepository.CreateRelType("P.RT1", "RT1", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pPackage);
			var pRA1 = pRT1.CreateAttrDef("RA1", "RA1", "", pAT1);

			// Setup an annotation type and add annotations of all supported types.
			// Create attribute types for all attribute types/storage types. String type regular attribute is created before and reused.
			var pATB = m_pRepository.CreateAttrType("P.ATB", "ATB", "", AttrValueType.Bool, "", "", pPackage);
			var pATD = m_pRepository.CreateAttrType("P.ATD", "ATD", "", AttrValueType.DateTime, "", "", pPackage);
			var pATE = m_pRepository.CreateAttrType("P.ATE", "ATE", "", AttrValueType.Enum, "", "", pPackage);
			var pATI = m_pRepository.CreateAttrType("P.ATI", "ATI", "", AttrValueType.Integer, "", "", pPackage);
			var pATR = m_pRepository.CreateAttrType("P.ATR", "ATR", "", AttrValueType.Real, "", "", pPackage);
			var pATS = m_pRepository.CreateAttrType("P.ATS", "ATS", "", AttrValueType.String, "", "", pPackage);

			// Create the annotation type with a regular and a table attribute of each type.
			var pAOT = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
			// Each annotation type here derives from Core.Annotation, which must already exist in
			// a fresh repository for this lookup to return it.
			pAOT.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
			var pADB = pAOT.CreateAttrDef("ADB", "ADB", "", pATB);
			var pADD = pAOT.CreateAttrDef("ADD", "ADD", "", pATD);
			var pADE = pAOT.CreateAttrDef("ADE", "ADE", "", pATE);
			var pADI = pAOT.CreateAttrDef("ADI", "ADI", "", pATI);
			var pADR = pAOT.CreateAttrDef("ADR", "ADR", "", pATR);
			var pADS = pAOT.CreateAttrDef("ADS", "ADS", "", pATS);
			var pTADB = pAOT.CreateAttrDef("TADB", "TADB", "", pATB);
			// Storage type is switched to Table after creation. This separates the T-prefixed
			// definitions from the regular ones sharing the same attribute types.
			pTADB.StorageType = AttrStorageType.Table;
			var pTADD = pAOT.CreateAttrDef("TADD", "TADD", "", pATD);
			pTADD.StorageType = AttrStorageType.Table;
			var pTADE = pAOT.CreateAttrDef("TADE", "TADE", "", pATE);
			pTADE.StorageType = AttrStorageType.Table;
			var pTADI = pAOT.CreateAttrDef("TADI", "TADI", "", pATI);
			pTADI.StorageType = AttrStorageType.Table;
			var pTADR = pAOT.CreateAttrDef("TADR", "TADR", "", pATR);
			pTADR.StorageType = AttrStorageType.Table;
			var pTADS = pAOT.CreateAttrDef("TADS", "TADS", "", pATS);
			pTADS.StorageType = AttrStorageType.Table;

			// There must be a package annotation for the import/export of package annotations to work.
			pAOT.CreateAnnotation(pPackage, "PackageAnnotation", "PA description", pPackage);
			// There must an annotation for each supported annotation target type.
			pAOT.CreateAnnotation(pAT1, "AttrTypeAnnotation", "ATA description", pPackage);
			pAOT.CreateAnnotation(pOT1, "ObjTypeAnnotation", "OTA description", pPackage);
			pAOT.CreateAnnotation(pAD1, "ObjAttrDefAnnotation", "OADA description", pPackage);
			pAOT.CreateAnnotation(pRT1, "RelTypeAnnotation", "RTA description", pPackage);
			pAOT.CreateAnnotation(pRA1, "RelAttrDefAnnotation", "RADA description", pPackage);

			// Single() throws unless OT1 carries exactly one annotation, the ObjTypeAnnotation
			// created above.
			var pANN = pOT1.GetAnnotations().Single();
			// DateTimeKind.Utc is why the expected text ends in "Z" ("2021-02-03T04:05:06Z"). A
			// local or unspecified kind would not be expected to export this text.
			var testDate = new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc);
			pANN.SetAttrValues(new AttrValue[]
			{
				new AttrValue(pADB, false, true),
				new AttrValue(pADD, testDate, true),
				new AttrValue(pADE, "EnumVal1", true),
				new AttrValue(pADI, 42L, true),
				new AttrValue(pADR, 13.5, true),
				new AttrValue(pADS, "Foo", true),
			});
			// Each template row has one cell per table attribute definition, in the order TADB,
			// TADD, TADE, TADI, TADR, TADS. Indexes 0 to 5 below rely on that order, as do the
			// expected arrays.
			var pAVR1 = pANN.GetTableAttrTemplateRow();
			var pAVR2 = pANN.GetTableAttrTemplateRow();
			// Fill first row.
			pAVR1[0].Value = true; pAVR1[0].IsValueAssigned = true;
			pAVR1[1].Value = testDate; pAVR1[1].IsValueAssigned = true;
			pAVR1[2].Value = "EnumVal1"; pAVR1[2].IsValueAssigned = true;
			// 42L is a long, matching the Int value type here. The export is expected as "42".
			pAVR1[3].Value = 42L; pAVR1[3].IsValueAssigned = true;
			// 13.5 is exactly representable as a double, so its text form "13.5" stays stable
			// across the round trip.
			pAVR1[4].Value = 13.5; pAVR1[4].IsValueAssigned = true;
			pAVR1[5].Value = "Foo"; pAVR1[5].IsValueAssigned = true;
			// Second row stays default.
			pANN.SetTableAttrValues(new List<AttrValue[]> { pAVR1, pAVR2 });

			// Export annotations into xml.
			var exporter = XmlFactory.CreateModelExporter(m_pRepository);
			var xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateElement("ModelRoot"));
			exporter.ExportModel(new[] { m_pRepository.GetPackageByName("P") }, xmlDoc.DocumentElement);
			// Keeps the first export as a string so it can be re-parsed after the package is
			// destroyed.
			exportXmlFirstRound = xmlDoc.OuterXml;


			// Delete package P to soon be able to import it again.
			m_pRepository.GetPackageByName("P").Destroy();

			// Import model again.
			var importDoc = new XmlDocument();
			importDoc.LoadXml(exportXmlFirstRound);
			var importer = XmlFactory.CreateModelImporter(m_pRepository);
			// The exporter writes a Model element under the given root. The importer is handed
			// that element, not ModelRoot.
			importer.ImportModel((XmlElement)importDoc.SelectSingleNode("/ModelRoot/Model"));

			// Export annotations again and compare.
			var xmlDoc2 = new XmlDocument();
			xmlDoc2.AppendChild(xmlDoc2.CreateElement("ModelRoot"));
			// A fresh exporter on the re-imported repository. Every value compared below comes
			// from this second export, so the checks cover export, import and export again.
			XmlFactory.CreateModelExporter(m_pRepository).ExportModel(new[] { m_pRepository.GetPackageByName("P") }, xmlDoc2.DocumentElement);

			// All checkValues calls below search relative to this Annotations element, so it must
			// be assigned before the first call. A null here, when package P or its Annotations
			// element is missing, makes every later check throw instead of fail cleanly.
			var pAnnotations = (XmlElement) xmlDoc2.SelectSingleNode("//ModelRoot/Model/Package[@Name='P']/Annotations");

			Func<XmlNode, string> nodeValue = n => n.Value;

			// The annotations were created with the Package first, yet the expected order is
			// alphabetical by target type. The test therefore requires the re-exported annotations
			// in this order, not in creation order.
			string[] pExpTargetTypes = { "AttrType", "ObjAttrDef", "ObjType", "Package", "RelAttrDef", "RelType" };
			checkValues("Annotation/@TargetType", nodeValue, pExpTargetTypes);

			// Attribute definition targets are written as the owning type name, a comma, then the
			// definition name, e.g. "P.OT1,AD1". Order matches pExpTargetTypes index by index.
			string[] pExpTargets = { "P.AT1", "P.OT1,AD1", "P.OT1", "P", "P.RT1,RA1", "P.RT1" };
			checkValues("Annotation/@Target", nodeValue, pExpTargets);

			// Same order as pExpTargetTypes, since each annotation name was chosen after its
			// target type.
			string[] pExpNames = { "AttrTypeAnnotation", "ObjAttrDefAnnotation", "ObjTypeAnnotation", "PackageAnnotation", "RelAttrDefAnnotation", "RelTypeAnnotation" };
			checkValues("Annotation/@Name", nodeValue, pExpNames);

			string[] pExpRegularAttrDefNames = { "ADB", "ADD", "ADE", "ADI", "ADR", "ADS" };
			// Only the ObjTypeAnnotation received attribute values, so the checks are limited to
			// it.
			checkValues("Annotation[@Name='ObjTypeAnnotation']/Attributes/Attribute/@AttrDefName", nodeValue, pExpRegularAttrDefNames);

			// Based on type of the attribute it holds there is an expected datatype and format when exported. Expected values are in that format.
			string[] pExpRegularAttrs = { "false", "2021-02-03T04:05:06Z", "EnumVal1", "42", "13.5", "Foo" };
			checkValues("Annotation[@Name='ObjTypeAnnotation']/Attributes/Attribute/text()", nodeValue, pExpRegularAttrs);

			string[] pExpTableAttrDefNames = { "TADB", "TADD", "TADE", "TADI", "TADR", "TADS" };
			checkValues("Annotation[@Name='ObjTypeAnnotation']/TableAttributes/Column/@AttrDefName", nodeValue, pExpTableAttrDefNames);

			string[] pExpTableAttrs = { "true", "2021-02-03T04:05:06Z", "EnumVal1", "42", "13.5", "Foo" };
			// XPath positions start at 1, so Row[1] is the filled row and Row[2] is the default
			// row.
			checkValues("Annotation[@Name='ObjTypeAnnotation']/TableAttributes/Row[1]/Attribute/text()", nodeValue, pExpTableAttrs);
			// The second row of the table holds default values that all carry the IsAssigned attribute set to false, because they are unassigned.
			var pExpIsNotAssigned = Enumerable.Repeat("false", 6).ToArray();
			// One "false" per table column, six in all, because the second row was never assigned.
			checkValues("Annotation[@Name='ObjTypeAnnotation']/TableAttributes/Row[2]/Attribute/@IsAssigned", nodeValue, pExpIsNotAssigned);

			// Teardown
			m_pRepository.GetPackageByName("P").Destroy();

			// Local function that captures pAnnotations. CollectionAssert.AreEqual compares in
			// order, so each expected array must list values in the order the XPath returns them.
			// Cast<T> throws if a selected node is not a T.
			void checkValues<T>(string xpath, Func<T, string> selector, string[] expected) where T : XmlNode
			{
				var actual = pAnnotations.SelectNodes(xpath).Cast<T>().Select(selector).ToArray();
				CollectionAssert.AreEqual(expected, actual);
			}
		}

		/// <summary>
		/// Test the XML export of all the sub category annotation attribute types (boolean, date, enum, int, real, string)
		/// </summary>
		[Test]
		public void ExportAnnotationRegularAttributesTest()
		{
			var pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");

			var pOT = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);

			// AttrTypes are actually irrelevant here.
			var pATB = m_pRepository.CreateAttrType("P.ATB", "ATB", "", AttrValueType.Bool, "", "", pPackage);
			var pATD = m_pRepository.CreateAttrType("P.ATD", "ATD", "", AttrValueType.DateTime, "", "", pPackage);
			var pATE = m_pRepository.CreateAttrType("P.ATE", "ATE", "", AttrValueType.Enum, "", "", pPackage);
			var pATI = m_pRepository.CreateAttrType("P.ATI", "ATI", "", AttrValueType.Integer, "", "", pPackage);
			var pATR = m_pRepository.CreateAttrType("P.ATR", "ATR", "", AttrValueType.Real, "", "", pPackage);
			var pATS = m_pRepository.CreateAttrType("P.ATS", "ATS", "", AttrValueType.String, "", "", pPackage);

			// Create an artificial annotation that has regular instead of table attributes of all subcategory attribute types.
			var pAOT = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
			pAOT.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
			var pADB = pAOT.CreateAttrDef("ADB", "ADB", "", pATB);
			var pADD = pAOT.CreateAttrDef("ADD", "ADD", "", pATD);
			var pADE = pAOT.CreateAttrDef("ADE", "ADE", "", pATE);
			var pADI = pAOT.CreateAttrDef("ADI", "ADI", "", pATI);
			var pADR = pAOT.CreateAttrDef("ADR", "ADR", "", pATR);
			var pADS = pAOT.CreateAttrDef("ADS", "ADS", "", pATS);

			var pANN = pAOT.CreateAnnotation(pOT, "ObjTypeAnnotation", "OTA description", pPackage);
			var testDate = new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc);
			pANN.SetAttrValues(new AttrValue[]
			{
				new AttrValue(pADB, false, true),
				new AttrValue(pADD, testDate, true),
				new AttrValue(pADE, "EnumVal1", true),
				new AttrValue(pADI, 42L, true),
				new AttrValue(pADR, 13.5, true),
				new AttrValue(pADS, "Foo", true),
			});

			// Export annotations into xml.
			var exporter = XmlFactory.CreateModelExporter(m_pRepository);
			var xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateElement("ModelRoot"));
			exporter.ExportModel(new[] { m_pRepository.GetPackageByName("P") }, xmlDoc.DocumentElement);


			// For the subtypes, check the values of the attributes contained in the xml.
			var pAnnotations = xmlDoc.SelectNodes("/ModelRoot/Model/Package[@Name='P']/Annotations/Annotation");
			// Only one annotation was created, on pOT.
			Assert.AreEqual(1, pAnnotations.Count);
			// Select the Attributes child node list.
			var regularAttributesList = pAnnotations[0].SelectNodes("Attributes/Attribute").Cast<XmlElement>().ToList();
			// One Attribute element per regular attribute definition, ADB through ADS.
			Assert.AreEqual(6, regularAttributesList.Count);

			// Check order of attribute here earlier than in the other tests because we can reasonably test it here (no table attr's that have row count as attribute).
			var attr1 = regularAttributesList[0];
			Assert.AreEqual("false", attr1.InnerText);
			// DeclaringType holds the full type name "P.AOT1", not the short name "AOT1".
			Assert.AreEqual("P.AOT1", attr1.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADB", attr1.GetAttribute("AttrDefName"));

			var attr2 = regularAttributesList[1];
			Assert.AreEqual("2021-02-03T04:05:06Z", attr2.InnerText);
			Assert.AreEqual("P.AOT1", attr2.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADD", attr2.GetAttribute("AttrDefName"));

			var attr3 = regularAttributesList[2];
			Assert.AreEqual("EnumVal1", attr3.InnerText);
			Assert.AreEqual("P.AOT1", attr3.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADE", attr3.GetAttribute("AttrDefName"));

			var attr4 = regularAttributesList[3];
			Assert.AreEqual("42", attr4.InnerText);
			Assert.AreEqual("P.AOT1", attr4.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADI", attr4.GetAttribute("AttrDefName"));

			var attr5 = regularAttributesList[4];
			Assert.AreEqual("13.5", attr5.InnerText);
			Assert.AreEqual("P.AOT1", attr5.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADR", attr5.GetAttribute("AttrDefName"));

			var attr6 = regularAttributesList[5];
			Assert.AreEqual("Foo", attr6.InnerText);
			Assert.AreEqual("P.AOT1", attr6.GetAttribute("DeclaringType")); // Internal type name
			Assert.AreEqual("ADS", attr6.GetAttribute("AttrDefName"));

			// Teardown
			m_pRepository.GetPackageByName("P").Destroy();
		}

		/// <summary>
		/// Test the XML export of table attributes.
		/// </summary>
		[Test]
		public void ExportAnnotationTableAttributesTest()
		{
			var pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");

			var pOT1 = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);

			// AttrTypes are actually irrelevant here.
			var pATB = m_pRepository.CreateAttrType("P.ATB", "ATB", "", AttrValueType.Bool, "", "", pPackage);
			var pATD = m_pRepository.CreateAttrType("P.ATD", "ATD", "", AttrValueType.DateTime, "", "", pPackage);
			var pATE = m_pRepository.CreateAttrType("P.ATE", "ATE", "", AttrValueType.Enum, "", "", pPackage);
			var pATI = m_pRepository.CreateAttrType("P.ATI", "ATI", "", AttrValueType.Integer, "", "", pPackage);
			var pATR = m_pRepository.CreateAttrType("P.ATR", "ATR", "", AttrValueType.Real, "", "", pPackage);
			var pATS = m_pRepository.CreateAttrType("P.ATS", "ATS", "", AttrValueType.String, "", "", pPackage);

			// Create an artificial annotation that has table instead of regular attributes of all subcategory attribute types.
			var pAOT = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
			pAOT.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
			var pTADB = pAOT.CreateAttrDef("TADB", "TADB", "", pATB);
			pTADB.StorageType = AttrStorageType.Table;
			var pTADD = pAOT.CreateAttrDef("TADD", "TADD", "", pATD);
			pTADD.StorageType = AttrStorageType.Table;
			var pTADE = pAOT.CreateAttrDef("TADE", "TADE", "", pATE);
			pTADE.StorageType = AttrStorageType.Table;
			var pTADI = pAOT.CreateAttrDef("TADI", "TADI", "", pATI);
			pTADI.StorageType = AttrStorageType.Table;
			var pTADR = pAOT.CreateAttrDef("TADR", "TADR", "", pATR);
			pTADR.StorageType = AttrStorageType.Table;
			var pTADS = pAOT.CreateAttrDef("TADS", "TADS", "", pATS);
			pTADS.StorageType = AttrStorageType.Table;

			var pANN = pAOT.CreateAnnotation(pOT1, "ObjTypeAnnotation", "OTA description", pPackage);
			var testDate = new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc);
			var avr1 = pANN.GetTableAttrTemplateRow();
			var avr2 = pANN.GetTableAttrTemplateRow();
			// Fill first row.
			avr1[0].Value = false; avr1[0].IsValueAssigned = true;
			avr1[1].Value = testDate; avr1[1].IsValueAssigned = true;
			avr1[2].Value = "EnumVal1"; avr1[2].IsValueAssigned = true;
			avr1[3].Value = 42L; avr1[3].IsValueAssigned = true;
			avr1[4].Value = 13.5; avr1[4].IsValueAssigned = true;
			avr1[5].Value = "Foo"; avr1[5].IsValueAssigned = true;
			// The second row is passed unchanged from the template, so every cell keeps its
			// default and stays unassigned.
			pANN.SetTableAttrValues(new List<AttrValue[]> { avr1, avr2 });

			// Export annotations into xml.
			var exporter = XmlFactory.CreateModelExporter(m_pRepository);
			var xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateElement("ModelRoot"));
			exporter.ExportModel(new[] { m_pRepository.GetPackageByName("P") }, xmlDoc.DocumentElement);

			// For the subtypes, check the values of the attributes contained in the xml.
			var pAnnotations = xmlDoc.SelectNodes("/ModelRoot/Model/Package[@Name='P']/Annotations/Annotation");
			Assert.AreEqual(1, pAnnotations.Count);
			// Regular attributes are absent entirely for this test.
			CollectionAssert.IsEmpty(pAnnotations[0].SelectNodes("Attributes/Attribute").Cast<XmlElement>());
			var pElem = pAnnotations[0];
			// The names of the table attributes are carried in Column attributes
			var tableAttrNames = pElem.SelectNodes("TableAttributes/Column").Cast<XmlElement>().Select(s => s.GetAttribute("AttrDefName"));
			CollectionAssert.AreEqual(new[] { "TADB", "TADD", "TADE", "TADI", "TADR", "TADS" }, tableAttrNames);

			// Row 1 is filled with values. Row 2 is empty.
			var tableAttrsRow1 = pElem.SelectNodes("TableAttributes/Row[1]/Attribute/text()").Cast<XmlText>().Select(s => s.Value).ToArray();
			// Based on type of the attribute it holds there is an expected datatype and format when exported. Expected values are in that format.
			var expTableAttrsRow1 = new[] { "false", "2021-02-03T04:05:06Z", "EnumVal1", "42", "13.5", "Foo" };
			CollectionAssert.AreEqual(expTableAttrsRow1, tableAttrsRow1);
			// For the second row, the values will be in the format of the last test (regular attributes) because tables have default values by default and we have to inspect the IsAssigned attribute
			var expTableAttrsRow2 = Enumerable.Repeat("false", 6);
			// Unassigned cells still export a value, so IsAssigned, not the text, is what shows
			// that the second row was left empty.
			var tableAttrsRow2 = pElem.SelectNodes("TableAttributes/Row[2]/Attribute/@IsAssigned").Cast<XmlAttribute>().Select(s => s.Value).ToArray();
			CollectionAssert.AreEqual(expTableAttrsRow2, tableAttrsRow2);

			// Teardown
			m_pRepository.GetPackageByName("P").Destroy();
		}
	}
}
