/*
 * NUnit tests that import an XML model definition into a fresh in-process repository and check
 * that the annotations in it end up attached to the right model elements with the right values.
 * SetUp gives each test its own repository. Each test then builds an XML string, parses it into an
 * XmlDocument and hands the root element to the model importer. It then reads the result back
 * through the repository's lookup methods. Both tests finish by destroying package P.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
	[TestFixture]
	public class AnnotationImportTest
	{
		#region creation and deletion
		/// <summary>
		/// Repository under test. SetUp replaces it before every test and TearDown clears it, so no
		/// repository instance is shared between tests.
		/// </summary>
		private IRepository m_pRepository;

		[SetUp]
		protected void SetUp()
		{
			// Each test gets a new in-process repository, so the package P imported by one test is
			// never imported into a repository that already holds the other test's package P.
			IInProcRepositoryFactory pRepositoryFactory = IceNetSdk.GetInProcRepositoryFactory();
			m_pRepository = pRepositoryFactory.CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			// Only the field reference is cleared here. Package P itself is removed by the Destroy
			// call at the end of each test.
			m_pRepository = null;
		}
		#endregion

		#region import/export/creation/deletion test
		/// <summary>
		/// Imports one annotation for each of six target kinds (package, attribute type, object
		/// type, object attribute definition, relation type, relation attribute definition). It
		/// then checks that each target carries exactly its own annotation.
		/// </summary>
		[Test]
		public void ImportAnnotationInstancesTest()
		{
			// The annotation type gets its annotation behaviour by naming Core.Annotation as a
			// supertype. Attribute-definition targets are written as the owning type name and the
			// attribute name joined by a comma. Both the object type and the relation type declare
			// an attribute named StringAttribute, so only TargetType tells a3 and a5 apart.
			const string xml =
				"<?xml version='1.0' ?>\r\n" +
				"<Model>\r\n" +
				"    <Package Name='P' DisplayName='Package P' Version='1.0.0.0'>\r\n" +
				"        <AttrTypes>\r\n" +
				"            <AttrType Name='P.StringAttrType'   DisplayName='StringAttrType'   Type='String'   Unit=''><Description /></AttrType>\r\n" +
				"        </AttrTypes>\r\n" +
				"        <ObjTypes>\r\n" +
				"            <ObjType Name='P.ModelObjType'       DisplayName='ModelObjectType'      Abstract='false'>\r\n" +
				"                <Attributes>\r\n" +
				"                    <Attribute Name='StringAttribute' DisplayName='String Attribute' AttrTypeRef='P.StringAttrType'/>\r\n" +
				"                </Attributes>\r\n" +
				"            </ObjType>\r\n" +
				"            <ObjType Name='P.AnnotationObjType'  DisplayName='AnnotationObjectType' Abstract='false'>\r\n" +
				"                <Supertypes><ObjTypeRef Name='Core.Annotation' /></Supertypes>\r\n" +
				"            </ObjType>\r\n" +
				"        </ObjTypes>\r\n" +
				"        <RelTypes>\r\n" +
				"            <RelType Name='P.ModelRelType' DisplayName='ModelRelType' CardinalityFrom='0..n' CardinalityTo='0..n' OrderedFrom='false' OrderedTo='false'>\r\n" +
				"                <Description /><DescriptionFrom /><DescriptionTo />\r\n" +
				"                <ObjTypesFrom/><ObjTypesTo/>\r\n" +
				"                <Attributes>\r\n" +
				"                    <Attribute Name='StringAttribute' DisplayName='String Attribute' AttrTypeRef='P.StringAttrType'/>\r\n" +
				"                </Attributes>\r\n" +
				"            </RelType>\r\n" +
				"        </RelTypes>\r\n" +
				"        <Annotations>\r\n" +
				"            <Annotation Id='a0' Name='PackageAnnotation'    Type='P.AnnotationObjType' TargetType='Package'    Target='P'                              />\r\n" +
				"            <Annotation Id='a1' Name='AttrTypeAnnotation'   Type='P.AnnotationObjType' TargetType='AttrType'   Target='P.StringAttrType'               />\r\n" +
				"            <Annotation Id='a2' Name='ObjTypeAnnotation'    Type='P.AnnotationObjType' TargetType='ObjType'    Target='P.ModelObjType'                 />\r\n" +
				"            <Annotation Id='a3' Name='ObjAttrDefAnnotation' Type='P.AnnotationObjType' TargetType='ObjAttrDef' Target='P.ModelObjType,StringAttribute' />\r\n" +
				"            <Annotation Id='a4' Name='RelTypeAnnotation'    Type='P.AnnotationObjType' TargetType='RelType'    Target='P.ModelRelType'                 />\r\n" +
				"            <Annotation Id='a5' Name='RelAttrDefAnnotation' Type='P.AnnotationObjType' TargetType='RelAttrDef' Target='P.ModelRelType,StringAttribute' />\r\n" +
				"        </Annotations>\r\n" +
				"    </Package>\r\n" +
				"</Model>\r\n";
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);
			// Import starts at the root Model element. The package, its types and its annotations
			// all come from this one call.
			XmlFactory.CreateModelImporter(m_pRepository).ImportModel(xmlDoc.DocumentElement);

			// LINQ Single throws unless the array holds exactly one element. Each check therefore
			// fails if the annotation is missing or if a second annotation was also attached to
			// the same target.
			IObject[] pAttrTypeAnnotations = m_pRepository.GetAttrTypeByName("P.StringAttrType").GetAnnotations();
			Assert.AreEqual("AttrTypeAnnotation", pAttrTypeAnnotations.Single().Name);
			IObject[] pPackageAnnotations = m_pRepository.GetPackageByName("P").GetAnnotations();
			Assert.AreEqual("PackageAnnotation", pPackageAnnotations.Single().Name);
			IObject[] pObjTypeAnnotations = m_pRepository.GetObjTypeByName("P.ModelObjType").GetAnnotations();
			Assert.AreEqual("ObjTypeAnnotation", pObjTypeAnnotations.Single().Name);
			// The attribute definition is reached through its owning object type, matching the
			// "P.ModelObjType,StringAttribute" target string of annotation a3.
			IObject[] pObjAttrDefAnnotations = m_pRepository.GetObjTypeByName("P.ModelObjType").GetAttrDefByName("StringAttribute").GetAnnotations();
			Assert.AreEqual("ObjAttrDefAnnotation", pObjAttrDefAnnotations.Single().Name);
			IObject[] pRelTypeAnnotations = m_pRepository.GetRelTypeByName("P.ModelRelType").GetAnnotations();
			Assert.AreEqual("RelTypeAnnotation", pRelTypeAnnotations.Single().Name);
			// Same attribute name as above, reached through the relation type instead. The
			// expected name RelAttrDefAnnotation shows that annotation a5 was resolved against the
			// relation type and not the object type.
			IObject[] pRelAttrDefAnnotations = m_pRepository.GetRelTypeByName("P.ModelRelType").GetAttrDefByName("StringAttribute").GetAnnotations();
			Assert.AreEqual("RelAttrDefAnnotation", pRelAttrDefAnnotations.Single().Name);

			// Runs only when every assertion passed, because a failed Assert stops the test before
			// this line. The next SetUp still starts from a new repository.
			m_pRepository.GetPackageByName("P").Destroy();
		}

		/// <summary>
		/// Imports one annotation that carries values of every attribute value type, both as plain
		/// attributes and as table attributes. It then checks the values and their assigned flags.
		/// </summary>
		[Test]
		public void ImportAnnotationAttributesTest()
		{
			// Six attribute types cover the Bool, DateTime, Enum, Integer, Real and String value
			// types. The annotation type declares each of them once as a plain attribute and once
			// with StorageType='Table'. In the annotation, plain values are matched by
			// DeclaringType and AttrDefName. Table cells carry no names and are matched to the
			// Column elements by position.
			const string xml =
				"<?xml version='1.0' ?>\r\n" +
				"<Model>\r\n" +
				"    <Package Name='P' DisplayName='Package P' Version='1.0.0.0'>\r\n" +
				"        <AttrTypes>\r\n" +
				"            <AttrType Name='P.BoolAttrType'     DisplayName='BoolAttrType'     Type='Bool'     Unit=''><Description /></AttrType>\r\n" +
				"            <AttrType Name='P.DateTimeAttrType' DisplayName='DateTimeAttrType' Type='DateTime' Unit=''><Description /></AttrType>\r\n" +
				"            <AttrType Name='P.EnumAttrType'     DisplayName='EnumAttrType'     Type='Enum'     Unit=''><Description /></AttrType>\r\n" +
				"            <AttrType Name='P.IntegerAttrType'  DisplayName='IntegerAttrType'  Type='Integer'  Unit=''><Description /></AttrType>\r\n" +
				"            <AttrType Name='P.RealAttrType'     DisplayName='RealAttrType'     Type='Real'     Unit=''><Description /></AttrType>\r\n" +
				"            <AttrType Name='P.StringAttrType'   DisplayName='StringAttrType'   Type='String'   Unit=''><Description /></AttrType>\r\n" +
				"        </AttrTypes>\r\n" +
				"        <ObjTypes>\r\n" +
				"            <ObjType Name='P.ModelObjType'       DisplayName='ModelObjectType'      Abstract='false'/>\r\n" +
				"            <ObjType Name='P.AnnotationObjType'  DisplayName='AnnotationObjectType' Abstract='false'>\r\n" +
				"                <Supertypes><ObjTypeRef Name='Core.Annotation' /></Supertypes>\r\n" +
				"                <Attributes>\r\n" +
				"                    <Attribute Name='BoolAttribute'          DisplayName='Bool Attribute'           AttrTypeRef='P.BoolAttrType'    />\r\n" +
				"                    <Attribute Name='DateTimeAttribute'      DisplayName='DateTime Attribute'       AttrTypeRef='P.DateTimeAttrType'/>\r\n" +
				"                    <Attribute Name='EnumAttribute'          DisplayName='Enum Attribute'           AttrTypeRef='P.EnumAttrType'    />\r\n" +
				"                    <Attribute Name='IntegerAttribute'       DisplayName='Integer Attribute'        AttrTypeRef='P.IntegerAttrType' />\r\n" +
				"                    <Attribute Name='RealAttribute'          DisplayName='Real Attribute'           AttrTypeRef='P.RealAttrType'    />\r\n" +
				"                    <Attribute Name='StringAttribute'        DisplayName='String Attribute'         AttrTypeRef='P.StringAttrType'  />\r\n" +
				"\r\n" +
				"                    <Attribute Name='TableBoolAttribute'     DisplayName='Table Bool Attribute'     AttrTypeRef='P.BoolAttrType'     StorageType='Table'/>\r\n" +
				"                    <Attribute Name='TableDateTimeAttribute' DisplayName='Table DateTime Attribute' AttrTypeRef='P.DateTimeAttrType' StorageType='Table'/>\r\n" +
				"                    <Attribute Name='TableEnumAttribute'     DisplayName='Table Enum Attribute'     AttrTypeRef='P.EnumAttrType'     StorageType='Table'/>\r\n" +
				"                    <Attribute Name='TableIntegerAttribute'  DisplayName='Table Integer Attribute'  AttrTypeRef='P.IntegerAttrType'  StorageType='Table'/>\r\n" +
				"                    <Attribute Name='TableRealAttribute'     DisplayName='Table Real Attribute'     AttrTypeRef='P.RealAttrType'     StorageType='Table'/>\r\n" +
				"                    <Attribute Name='TableStringAttribute'   DisplayName='Table String Attribute'   AttrTypeRef='P.StringAttrType'   StorageType='Table'/>\r\n" +
				"\r\n" +
				"                </Attributes>\r\n" +
				"            </ObjType>\r\n" +
				"        </ObjTypes>\r\n" +
				"        <Annotations>\r\n" +
				"            <Annotation Id='a1' Name='ObjTypeAnnotation' Type='P.AnnotationObjType' TargetType='ObjType' Target='P.ModelObjType'>\r\n" +
				"                <Description>OTA description</Description>\r\n" +
				"                <Attributes>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='BoolAttribute'    >true</Attribute>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='DateTimeAttribute'>2021-02-03T04:05:06Z</Attribute>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='EnumAttribute'    >EnumVal1</Attribute>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='IntegerAttribute' >42</Attribute>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='RealAttribute'    >13.5</Attribute>\r\n" +
				"	                <Attribute DeclaringType='P.AnnotationObjType' AttrDefName='StringAttribute'  >Foo</Attribute>\r\n" +
				"                </Attributes>\r\n" +
				"                <TableAttributes>\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableBoolAttribute'    />\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableDateTimeAttribute'/>\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableEnumAttribute'    />\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableIntegerAttribute' />\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableRealAttribute'    />\r\n" +
				"	                <Column DeclaringType='P.AnnotationObjType' AttrDefName='TableStringAttribute'  />\r\n" +
				"	                <Row>\r\n" +
				"		                <Attribute>true</Attribute>\r\n" +
				"		                <Attribute>2021-02-03T04:05:06Z</Attribute>\r\n" +
				"		                <Attribute>EnumVal1</Attribute>\r\n" +
				"		                <Attribute>42</Attribute>\r\n" +
				"		                <Attribute>13.5</Attribute>\r\n" +
				"		                <Attribute>Foo</Attribute>\r\n" +
				"	                </Row>\r\n" +
				"	                <Row>\r\n" +
				"		                <Attribute IsAssigned='false'>false</Attribute>\r\n" +
				"		                <Attribute IsAssigned='false'>0001-01-01T00:00:00Z</Attribute>\r\n" +
				"		                <Attribute IsAssigned='false'/>\r\n" +
				"		                <Attribute IsAssigned='false'>0</Attribute>\r\n" +
				"		                <Attribute IsAssigned='false'>0.0</Attribute>\r\n" +
				"		                <Attribute IsAssigned='false'/>\r\n" +
				"	                </Row>\r\n" +
				"                </TableAttributes>\r\n" +
				"            </Annotation>\r\n" +
				"        </Annotations>\r\n" +
				"    </Package>\r\n" +
				"</Model>\r\n";
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xml);
			// Same parse-and-import path as the first test.
			XmlFactory.CreateModelImporter(m_pRepository).ImportModel(xmlDoc.DocumentElement);

			// Single again requires exactly one annotation on P.ModelObjType.
			IObject pAnnotation = m_pRepository.GetObjTypeByName("P.ModelObjType").GetAnnotations().Single();
			Assert.AreEqual("ObjTypeAnnotation", pAnnotation.Name);
			// The text of the annotation's Description element is expected as the object's
			// Description.
			Assert.AreEqual("OTA description",   pAnnotation.Description);

			// The expected value has no DateTimeKind, while the XML value ends in Z. DateTime
			// equality compares only ticks, so 2021-02-03 04:05:06 matches whatever Kind the
			// imported value carries, as long as the clock time is unchanged.
			DateTime dt = new DateTime(2021, 2, 3, 4, 5, 6);
			// Keying by attribute definition name lets the checks below look up values by name.
			// ToDictionary would throw if two returned values shared a name.
			var attrValues = pAnnotation.GetAttrValues().ToDictionary(av => av.AttrDef.Name);
			Assert.AreEqual(true,       attrValues[ "BoolAttribute"    ].Value);  Assert.IsTrue(attrValues[ "BoolAttribute"    ].IsValueAssigned);
			Assert.AreEqual(dt,         attrValues["DateTimeAttribute" ].Value);  Assert.IsTrue(attrValues["DateTimeAttribute" ].IsValueAssigned);
			Assert.AreEqual("EnumVal1", attrValues["EnumAttribute"     ].Value);  Assert.IsTrue(attrValues["EnumAttribute"     ].IsValueAssigned);
			// The expected integer is written as a long literal, 42L.
			Assert.AreEqual(42L,        attrValues[ "IntegerAttribute" ].Value);  Assert.IsTrue(attrValues[ "IntegerAttribute" ].IsValueAssigned);
			Assert.AreEqual(13.5,       attrValues[ "RealAttribute"    ].Value);  Assert.IsTrue(attrValues[ "RealAttribute"    ].IsValueAssigned);
			Assert.AreEqual("Foo",      attrValues[ "StringAttribute"  ].Value);  Assert.IsTrue(attrValues[ "StringAttribute"  ].IsValueAssigned);

			// One list entry per Row element. Each array holds that row's cells in the order of
			// the Column elements.
			List<AttrValue[]> tableAttrValues = pAnnotation.GetTableAttrValues();
			AttrValue[] avr0;
			// Row 0 is checked cell by cell in column order: true, dt, "EnumVal1", 42, 13.5,
			// "Foo". Every cell in it must also report IsValueAssigned true, matching the first
			// Row, whose cells carry no IsAssigned attribute.
			CollectionAssert.AreEqual(new object[] {                                    true, dt, "EnumVal1", 42,  13.5, "Foo" }, (avr0 = tableAttrValues[0]).Select(                                                                        av  => av.Value                 ).ToArray());  Assert.IsTrue (             avr0                .Select(                                                                          av  =>  av.IsValueAssigned   ).ToArray( ).All(                                                                          vc  =>  vc   ));
			// Row 1 is checked only for its flags: every cell was written with IsAssigned='false',
			// so every IsValueAssigned must be false. The cell values in this row are not
			// compared.
			Assert.IsTrue( tableAttrValues[1]                   .Select(                                                                          av  =>  av.IsValueAssigned   ).ToArray( ).All(                                                                          vc  => !vc   ));

			// Removes the imported package, as at the end of the first test.
			m_pRepository.GetPackageByName("P").Destroy();
		}
		#endregion
	}
}
