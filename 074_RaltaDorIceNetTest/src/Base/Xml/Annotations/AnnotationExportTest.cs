/*
 * Exercises the XML model exporter on annotations. Each test builds a package "P" in the
 * repository that SetUp has just created, declares an annotation object type derived from
 * Core.Annotation, and attaches annotations to model elements. It then exports only that package
 * under a hand-made ModelRoot element and checks the resulting XML with XPath queries. The first
 * test covers one annotation per target kind and the identifier written for each target. The
 * second checks how scalar attribute values of each value type are serialized, and the third
 * checks that table-stored attributes are written as columns and rows instead of plain attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
    /// <summary>
    ///   Test cases for exporting model annotations
    /// </summary>
    [TestFixture]
    public class AnnotationExportTest
    {
        /// <summary>
        ///   Test case set up. Creates a repository in-proc.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // Each test gets a repository freshly built by the in-process factory, so the
            // identically named packages and types that every test creates start from a repository
            // no other test has touched.
            IInProcRepositoryFactory pInProcFactory = IceNetSdk.GetInProcRepositoryFactory();
            m_pRepository = pInProcFactory.CreateRepository();
        }

        /// <summary>
        ///   Test case tear down.
        /// </summary>
        [TearDown]
        protected void TearDown()
        {
            // Only drops the reference; the next SetUp assigns a new repository before the next
            // test runs.
            m_pRepository = null;
        }

        /// <summary>
        ///   Test export of annotation instances
        /// </summary>
        [Test]
        public void ExportAnnotationInstancesTest()
        {
            // setup model 
            IPackage pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");
            // One string attribute type serves both the object attribute definition AD1 and the
            // relation attribute definition RA1 below.
            IAttrType pATName = m_pRepository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "",
                "", pPackage);
            // OT1 is an annotation target, not an annotation type; the annotation type is AOT1,
            // created below.
            IObjType pOTAnnotation = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);
            IAttrDef pADName = pOTAnnotation.CreateAttrDef("AD1", "AD1", "", pATName);
            // RT1 is created with 0..n cardinality at both ends; it exists only so that it and its
            // attribute RA1 can be annotated.
            IRelType pRelTypeName = m_pRepository.CreateRelType("P.RT1", "RT1", "", "", "",
                Cardinality.C0_n, Cardinality.C0_n, false, false, pPackage);
            IRelAttrDef pRelAttrDef = pRelTypeName.CreateAttrDef("RA1", "RA1", "", pATName);

            // AOT1 becomes the annotation type by getting Core.Annotation as a supertype, which is
            // added before any CreateAnnotation call is made on it.
            IObjType pAnnotationType = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
            pAnnotationType.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
            // Arguments are target, annotation name, description and owning package; here the
            // package annotates itself. The six calls cover one target of each kind: package,
            // attribute type, object type, object attribute definition, relation type, relation
            // attribute definition.
            pAnnotationType.CreateAnnotation(pPackage, "PackageAnnotation", 
                "PA description", pPackage);
            pAnnotationType.CreateAnnotation(pATName, "AttrTypeAnnotation", 
                "ATA description", pPackage);
            pAnnotationType.CreateAnnotation(pOTAnnotation, "ObjTypeAnnotation", 
                "OTA description", pPackage);
            pAnnotationType.CreateAnnotation(pADName, "ObjAttrDefAnnotation", 
                "OADA description", pPackage);
            pAnnotationType.CreateAnnotation(pRelTypeName, "RelTypeAnnotation", 
                "RTA description", pPackage);
            pAnnotationType.CreateAnnotation(pRelAttrDef, "RelAttrDefAnnotation", 
                "RADA description", pPackage);

            // export
            IXmlModelExporter pExporter = XmlFactory.CreateModelExporter(m_pRepository);
            // The exporter writes into an element that the caller supplies, so the document needs
            // a root element before ExportModel runs.
            XmlDocument pDoc = new XmlDocument();
            pDoc.AppendChild(pDoc.CreateElement("ModelRoot"));
            // Only package P is exported, looked up again by name; the queries below expect a
            // Model element under ModelRoot holding a Package element with Name='P'.
            pExporter.ExportModel(new[] {m_pRepository.GetPackageByName("P")}, pDoc.DocumentElement);
            
            // verify
            XmlNode pAnnotationsNode = pDoc.SelectSingleNode("/ModelRoot/Model/Package[@Name='P']/Annotations");
            // Fails here if the exporter wrote no Annotations element for the package.
            Assert.IsNotNull(pAnnotationsNode);
            // Cast<XmlElement> throws if Annotations contains any non-element child, such as text
            // or a comment, so this also checks that only elements are written there.
            var pAnnotations = pAnnotationsNode.ChildNodes.Cast<XmlElement>().ToList();
            // Six annotations were created above, one per target kind.
            Assert.AreEqual(6, pAnnotations.Count);
            // The expected order is alphabetical by Name, not creation order (package, attribute
            // type, object type, ...). The index-based checks below rely on this order.
            string[] sExpectedAnnotationNames =
            {
                "AttrTypeAnnotation",
                "ObjAttrDefAnnotation",
                "ObjTypeAnnotation",
                "PackageAnnotation",
                "RelAttrDefAnnotation",
                "RelTypeAnnotation"
            };
            var sAnnotationNames = pAnnotations.Select(pElem => pElem.GetAttribute("Name"));
            // CollectionAssert.AreEqual compares element by element in sequence, so a different
            // export order fails even when the names match.
            CollectionAssert.AreEqual(sExpectedAnnotationNames, sAnnotationNames);

            // Each annotation carries TargetType for the kind of target, Target for its
            // identifier, Name, and Type for the full name of the annotation type, here "P.AOT1".
            XmlElement pAttrTypeAnnotation = pAnnotations[0];
            Assert.AreEqual("AttrType", pAttrTypeAnnotation.GetRequiredAttribute("TargetType"));
            Assert.AreEqual("P.AT1", pAttrTypeAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("AttrTypeAnnotation", pAttrTypeAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pAttrTypeAnnotation.GetRequiredAttribute("Type"));
            // The description is written as the text of a Description child element, not as an
            // attribute.
            Assert.AreEqual("ATA description", pAttrTypeAnnotation.SelectSingleNode("Description/text()").InnerText);

            XmlElement pObjAttrDefAnnotation = pAnnotations[1];
            Assert.AreEqual("ObjAttrDef", pObjAttrDefAnnotation.GetRequiredAttribute("TargetType"));
            // An attribute definition target is identified by the owning type's full name, a
            // comma, and the definition's name: "P.OT1" + "," + "AD1" gives "P.OT1,AD1".
            Assert.AreEqual("P.OT1,AD1", pObjAttrDefAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("ObjAttrDefAnnotation", pObjAttrDefAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pObjAttrDefAnnotation.GetRequiredAttribute("Type"));
            Assert.AreEqual("OADA description", pObjAttrDefAnnotation.SelectSingleNode("Description/text()").InnerText);
            
            XmlElement pObjTypeAnnotation = pAnnotations[2];
            Assert.AreEqual("ObjType", pObjTypeAnnotation.GetRequiredAttribute("TargetType"));
            Assert.AreEqual("P.OT1", pObjTypeAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("ObjTypeAnnotation", pObjTypeAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pObjTypeAnnotation.GetRequiredAttribute("Type"));
            Assert.AreEqual("OTA description", pObjTypeAnnotation.SelectSingleNode("Description/text()").InnerText);
            
            XmlElement pPackageAnnotation = pAnnotations[3];
            Assert.AreEqual("Package", pPackageAnnotation.GetRequiredAttribute("TargetType"));
            // A package target is written by its bare name, "P", with no owner prefix.
            Assert.AreEqual("P", pPackageAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("PackageAnnotation", pPackageAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pPackageAnnotation.GetRequiredAttribute("Type"));
            Assert.AreEqual("PA description", pPackageAnnotation.SelectSingleNode("Description/text()").InnerText);
            
            XmlElement pRelAttrDefAnnotation = pAnnotations[4];
            Assert.AreEqual("RelAttrDef", pRelAttrDefAnnotation.GetRequiredAttribute("TargetType"));
            // Relation attribute definitions follow the same owner-comma-name pattern as object
            // attribute definitions: "P.RT1,RA1".
            Assert.AreEqual("P.RT1,RA1", pRelAttrDefAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("RelAttrDefAnnotation", pRelAttrDefAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pRelAttrDefAnnotation.GetRequiredAttribute("Type"));
            Assert.AreEqual("RADA description", pRelAttrDefAnnotation.SelectSingleNode("Description/text()").InnerText);
            
            XmlElement pRelTypeAnnotation = pAnnotations[5];
            Assert.AreEqual("RelType", pRelTypeAnnotation.GetRequiredAttribute("TargetType"));
            Assert.AreEqual("P.RT1", pRelTypeAnnotation.GetRequiredAttribute("Target"));
            Assert.AreEqual("RelTypeAnnotation", pRelTypeAnnotation.GetRequiredAttribute("Name"));
            Assert.AreEqual("P.AOT1", pRelTypeAnnotation.GetRequiredAttribute("Type"));
            Assert.AreEqual("RTA description", pRelTypeAnnotation.SelectSingleNode("Description/text()").InnerText);
            
            // Destroys package P at the end of the test. It is not reached if an assertion above
            // fails.
            m_pRepository.GetPackageByName("P").Destroy();
        }

        /// <summary>
        ///   Test export of annotation regular attributes
        /// </summary>
        [Test]
        public void ExportAnnotationRegularAttributesTest()
        {
            // setup model 
            IPackage pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");
            // OT1 is only the annotation target here; the attributes under test belong to the
            // annotation type.
            IObjType pOTAnnotation = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);
            // One attribute type for each value type: Bool, DateTime, Enum, Integer, Real and
            // String.
            IAttrType pATBool = m_pRepository.CreateAttrType("P.ATB", "ATB", "", AttrValueType.Bool, "",
                "", pPackage);
            IAttrType pATDateTime = m_pRepository.CreateAttrType("P.ATD", "ATD", "", AttrValueType.DateTime, "",
                "", pPackage);
            IAttrType pATEnum = m_pRepository.CreateAttrType("P.ATE", "ATE", "", AttrValueType.Enum, "",
                "", pPackage);
            IAttrType pATInteger = m_pRepository.CreateAttrType("P.ATI", "ATI", "", AttrValueType.Integer, "",
                "", pPackage);
            IAttrType pATReal = m_pRepository.CreateAttrType("P.ATR", "ATR", "", AttrValueType.Real, "",
                "", pPackage);
            IAttrType pATString = m_pRepository.CreateAttrType("P.ATS", "ATS", "", AttrValueType.String, "",
                "", pPackage);

            IObjType pAnnotationType = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
            pAnnotationType.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
            // The definitions are declared on the annotation type in the order Bool, DateTime,
            // Enum, Integer, Real, String, and the exported Attribute elements are checked in that
            // same order.
            IAttrDef pADBool = pAnnotationType.CreateAttrDef("ADB", "ADB", "", pATBool);
            IAttrDef pADDateTime = pAnnotationType.CreateAttrDef("ADD", "ADD", "", pATDateTime);
            IAttrDef pADEnum = pAnnotationType.CreateAttrDef("ADE", "ADE", "", pATEnum);
            IAttrDef pADInteger = pAnnotationType.CreateAttrDef("ADI", "ADI", "", pATInteger);
            IAttrDef pADReal = pAnnotationType.CreateAttrDef("ADR", "ADR", "", pATReal);
            IAttrDef pADString = pAnnotationType.CreateAttrDef("ADS", "ADS", "", pATString);
            // CreateAnnotation returns the annotation as an IObject, so its attribute values can
            // be set like those of any object.
            IObject pAnnotation = pAnnotationType.CreateAnnotation(pOTAnnotation, "ObjTypeAnnotation", 
                "OTA description", pPackage);
            // The value has DateTimeKind.Utc, and the expected text "2021-02-03T04:05:06Z" ends in
            // Z.
            DateTime dt = new DateTime(2021, 02, 03, 04, 05, 06, DateTimeKind.Utc);
            // Each AttrValue pairs a definition with a value whose CLR type matches its value
            // type: bool, DateTime, a string for the enum, a long (42L) for the integer, a double
            // for the real, and a string. The third argument is true for all six.
            pAnnotation.SetAttrValues(new[]
            {
                new AttrValue(pADBool, false, true),
                new AttrValue(pADDateTime, dt, true),
                new AttrValue(pADEnum, "EnumVal1", true),
                new AttrValue(pADInteger, 42L, true),
                new AttrValue(pADReal, 13.5, true),
                new AttrValue(pADString, "Foo", true)
            });

            // export
            IXmlModelExporter pExporter = XmlFactory.CreateModelExporter(m_pRepository);
            XmlDocument pDoc = new XmlDocument();
            pDoc.AppendChild(pDoc.CreateElement("ModelRoot"));
            pExporter.ExportModel(new[] {m_pRepository.GetPackageByName("P")}, pDoc.DocumentElement);
            
            // verify
            XmlNodeList pAnnotationNodes = pDoc.SelectNodes("/ModelRoot/Model/Package[@Name='P']/Annotations/Annotation");
            // Exactly one annotation was created, on OT1.
            Assert.AreEqual(1, pAnnotationNodes.Count);
            // All six definitions use the default storage here, so all six values appear as
            // Attributes/Attribute elements.
            var pAttributeElements = pAnnotationNodes[0].SelectNodes("Attributes/Attribute").Cast<XmlElement>().ToList();
            Assert.AreEqual(6, pAttributeElements.Count);
            XmlElement pBoolAttribute = pAttributeElements[0];
            // Booleans are written in lowercase XML form, "false", not as .NET's "False".
            Assert.AreEqual("false", pBoolAttribute.InnerText);
            // DeclaringType holds the full name of the type that declares the definition, and
            // AttrDefName holds the definition's short name.
            Assert.AreEqual("P.AOT1", pBoolAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADB", pBoolAttribute.GetAttribute("AttrDefName"));
            XmlElement pDateTimeAttribute = pAttributeElements[1];
            // The UTC DateTime is written as ISO 8601 with a Z suffix and no fractional seconds.
            Assert.AreEqual("2021-02-03T04:05:06Z", pDateTimeAttribute.InnerText);
            Assert.AreEqual("P.AOT1", pDateTimeAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADD", pDateTimeAttribute.GetAttribute("AttrDefName"));
            XmlElement pEnumAttribute = pAttributeElements[2];
            Assert.AreEqual("EnumVal1", pEnumAttribute.InnerText);
            Assert.AreEqual("P.AOT1", pEnumAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADE", pEnumAttribute.GetAttribute("AttrDefName"));
            XmlElement pIntegerAttribute = pAttributeElements[3];
            // The long 42L is written as plain digits, "42".
            Assert.AreEqual("42", pIntegerAttribute.InnerText);
            Assert.AreEqual("P.AOT1", pIntegerAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADI", pIntegerAttribute.GetAttribute("AttrDefName"));
            XmlElement pRealAttribute = pAttributeElements[4];
            // The double 13.5 is written with a period as the decimal separator, "13.5".
            Assert.AreEqual("13.5", pRealAttribute.InnerText);
            Assert.AreEqual("P.AOT1", pRealAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADR", pRealAttribute.GetAttribute("AttrDefName"));
            XmlElement pStringAttribute = pAttributeElements[5];
            // The string value is written unchanged as the element text.
            Assert.AreEqual("Foo", pStringAttribute.InnerText);
            Assert.AreEqual("P.AOT1", pStringAttribute.GetAttribute("DeclaringType"));
            Assert.AreEqual("ADS", pStringAttribute.GetAttribute("AttrDefName"));
            
            // Destroys package P, as in the other tests.
            m_pRepository.GetPackageByName("P").Destroy();
        }

        /// <summary>
        ///   Test export of annotation table attributes
        /// </summary>
        [Test]
        public void ExportAnnotationTableAttributesTest()
        {
            // setup model 
            IPackage pPackage = m_pRepository.CreatePackage("P", "P", "", "1.0.0.0");
            // OT1 is again only the annotation target.
            IObjType pOTAnnotation = m_pRepository.CreateObjType("P.OT1", "OT1", "", false, pPackage);
            // The same six value types as the regular-attribute test, so the two outputs can be
            // compared cell by cell.
            IAttrType pATBool = m_pRepository.CreateAttrType("P.ATB", "ATB", "", AttrValueType.Bool, "",
                "", pPackage);
            IAttrType pATDateTime = m_pRepository.CreateAttrType("P.ATD", "ATD", "", AttrValueType.DateTime, "",
                "", pPackage);
            IAttrType pATEnum = m_pRepository.CreateAttrType("P.ATE", "ATE", "", AttrValueType.Enum, "",
                "", pPackage);
            IAttrType pATInteger = m_pRepository.CreateAttrType("P.ATI", "ATI", "", AttrValueType.Integer, "",
                "", pPackage);
            IAttrType pATReal = m_pRepository.CreateAttrType("P.ATR", "ATR", "", AttrValueType.Real, "",
                "", pPackage);
            IAttrType pATString = m_pRepository.CreateAttrType("P.ATS", "ATS", "", AttrValueType.String, "",
                "", pPackage);

            IObjType pAnnotationType = m_pRepository.CreateObjType("P.AOT1", "AOT1", "", false, pPackage);
            pAnnotationType.AddSupertype(m_pRepository.GetObjTypeByName("Core.Annotation"));
            // Each definition is switched to table storage right after it is created and before
            // the annotation exists, so the annotation's table template includes all six.
            IAttrDef pADBool = pAnnotationType.CreateAttrDef("TADB", "TADB", "", pATBool);
            pADBool.StorageType = AttrStorageType.Table;
            IAttrDef pADDateTime = pAnnotationType.CreateAttrDef("TADD", "TADD", "", pATDateTime);
            pADDateTime.StorageType = AttrStorageType.Table;
            IAttrDef pADEnum = pAnnotationType.CreateAttrDef("TADE", "TADE", "", pATEnum);
            pADEnum.StorageType = AttrStorageType.Table;
            IAttrDef pADInteger = pAnnotationType.CreateAttrDef("TADI", "TADI", "", pATInteger);
            pADInteger.StorageType = AttrStorageType.Table;
            IAttrDef pADReal = pAnnotationType.CreateAttrDef("TADR", "TADR", "", pATReal);
            pADReal.StorageType = AttrStorageType.Table;
            IAttrDef pADString = pAnnotationType.CreateAttrDef("TADS", "TADS", "", pATString);
            pADString.StorageType = AttrStorageType.Table;
            IObject pAnnotation = pAnnotationType.CreateAnnotation(pOTAnnotation, "ObjTypeAnnotation", 
                "OTA description", pPackage);
            DateTime dt = new DateTime(2021, 02, 03, 04, 05, 06, DateTimeKind.Utc);
            // Two separate template rows are fetched. The test assumes cell indices 0..5 follow
            // the definition order TADB..TADS, and it leaves the second row exactly as the
            // template returned it.
            AttrValue[] pTableAttrRow1 = pAnnotation.GetTableAttrTemplateRow();
            AttrValue[] pTableAttrRow2 = pAnnotation.GetTableAttrTemplateRow();
            // Each cell gets both a Value and IsValueAssigned = true. The expected output below
            // shows assigned text for every cell of row 1.
            pTableAttrRow1[0].Value = false;
            pTableAttrRow1[0].IsValueAssigned = true;
            pTableAttrRow1[1].Value = dt;
            pTableAttrRow1[1].IsValueAssigned = true;
            pTableAttrRow1[2].Value = "EnumVal1";
            pTableAttrRow1[2].IsValueAssigned = true;
            pTableAttrRow1[3].Value = 42L;
            pTableAttrRow1[3].IsValueAssigned = true;
            pTableAttrRow1[4].Value = 13.5;
            pTableAttrRow1[4].IsValueAssigned = true;
            pTableAttrRow1[5].Value = "Foo";
            pTableAttrRow1[5].IsValueAssigned = true;
            // Rows are passed in list order; the XPath Row[1] and Row[2] checks below rely on that
            // order surviving the export.
            pAnnotation.SetTableAttrValues(new List<AttrValue[]> { pTableAttrRow1, pTableAttrRow2});

            // export
            IXmlModelExporter pExporter = XmlFactory.CreateModelExporter(m_pRepository);
            XmlDocument pDoc = new XmlDocument();
            pDoc.AppendChild(pDoc.CreateElement("ModelRoot"));
            pExporter.ExportModel(new[] {m_pRepository.GetPackageByName("P")}, pDoc.DocumentElement);
            
            // verify
            XmlNodeList pAnnotationNodes = pDoc.SelectNodes("/ModelRoot/Model/Package[@Name='P']/Annotations/Annotation");
            Assert.AreEqual(1, pAnnotationNodes.Count);
            // Table-stored definitions must not also be written as plain Attributes/Attribute
            // elements, so this list is expected to be empty.
            CollectionAssert.IsEmpty(pAnnotationNodes[0].SelectNodes("Attributes/Attribute").Cast<XmlElement>());
            
            // Column elements name the table's definitions by AttrDefName, expected in declaration
            // order TADB through TADS.
            var pTAColumnNames = pAnnotationNodes[0].SelectNodes("TableAttributes/Column").Cast<XmlElement>()
                .Select(pColElem => pColElem.GetAttribute("AttrDefName"));
            CollectionAssert.AreEqual(new[] {"TADB", "TADD", "TADE", "TADI", "TADR", "TADS"}, pTAColumnNames);
            // Row 1 uses the same text forms as scalar attributes: lowercase boolean, UTC date
            // with Z, and integer and real without extra formatting.
            string[] sFirstTableAttrRow = new[] {"false", "2021-02-03T04:05:06Z", "EnumVal1", "42", "13.5", "Foo"};
            // XPath positions are 1-based, so Row[1] is pTableAttrRow1. Selecting text() yields
            // one XmlText node per Attribute cell that has text, and Cast<XmlText> relies on that.
            string[] sFirstTableAttrRowActual = pAnnotationNodes[0].SelectNodes("TableAttributes/Row[1]/Attribute/text()")
                .Cast<XmlText>().Select(pColElem => pColElem.Value).ToArray();
            CollectionAssert.AreEqual(sFirstTableAttrRow, sFirstTableAttrRowActual);
            
            // Every cell of the untouched second row is expected to have IsAssigned="false", six
            // in total.
            var pSecondTableAttrRow = Enumerable.Repeat("false", 6);
            // The check reads the IsAssigned attribute of each cell, not its text, because the
            // unassigned cells were given no values.
            var sSecondTableAttrRowActual = pAnnotationNodes[0].SelectNodes("TableAttributes/Row[2]/Attribute/@IsAssigned")
                .Cast<XmlAttribute>().Select(pColElem => pColElem.Value).ToArray();
            CollectionAssert.AreEqual(pSecondTableAttrRow, sSecondTableAttrRowActual);
            
            // Destroys package P at the end of the test.
            m_pRepository.GetPackageByName("P").Destroy();
        }

        /// <summary>
        ///   Ice Net repository for test cases.
        /// </summary>
        private IRepository m_pRepository;
    }
}
