/*
 * Tests that updating a model from an XML document creates, changes and removes annotation objects
 * attached to an object type in an in-process repository. Most tests import an embedded "_Import"
 * model, apply the matching "_Update" model, inspect the package and the object type, then destroy
 * the package. One test runs the import and update separately so it can record ids in between. A
 * new repository is built in SetUp and dropped in TearDown, so no state carries from one test to
 * the next. The fixture runs twice, and the constructor flag is passed to the updater on every
 * update.
 */
namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
    using System;
    using System.Linq;

    using NUnit.Framework;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Xml;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Xml;

    /// <summary>
    /// These two attributes make NUnit build the fixture twice, passing false and then true to the
    /// constructor, so every test runs under both updater modes.
    /// </summary>
    [TestFixture(false)]
    [TestFixture(true)]
    public class AnnotationUpdateTest
    {
        public AnnotationUpdateTest(bool useAdvancedAnalysis)
        {
            m_useAdvancedAnalysis = useAdvancedAnalysis;
        }

        /// <summary>
        /// Holds the repository for the current test only; it is replaced in SetUp and nulled in
        /// TearDown.
        /// </summary>
        private IRepository       m_pRepository;
        /// <summary>
        /// Copied onto the updater's UseAdvancedAnalysis in ExecuteUpdate; it is the only thing
        /// that differs between the two fixture instances.
        /// </summary>
        private readonly bool m_useAdvancedAnalysis;


        [SetUp]
        protected void SetUp()
        {
            var pFactory = IceNetSdk.GetInProcRepositoryFactory();
            m_pRepository = pFactory.CreateRepository();
        }

        [TearDown]
        protected void TearDown()
        {
            m_pRepository = null;
        }

        [Test]
        public void CreateAnnotationInstancesTest()
        {
            // The count of 6 is read after both the import and the update have run, so it checks
            // the combined result.
            Execute("CreateAnnotationInstancesTest");
            var pPackage = m_pRepository.GetPackageByName("TestPackage");
            Assert.AreEqual(6, pPackage.GetAnnotationObjects().Length);
            // Removes the package the test built; the repository itself is discarded in TearDown.
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void CreateAnnotationInstanceWithAttributeValues()
        {
            Execute("CreateAnnotationInstanceWithAttributeValues");
            var pPackage = m_pRepository.GetPackageByName("TestPackage");
            Assert.AreEqual(1, pPackage.GetAnnotationObjects().Length);
            // Single throws if the object type has no annotations or more than one, so this line
            // also checks that there is exactly one.
            var pAnnotation = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType").GetAnnotations().Single();
            Assert.AreEqual("ObjTypeAnnotation", pAnnotation.Name);
            Assert.AreEqual("OTA description",   pAnnotation.Description);
            var kist      = new DateTime(2021, 2, 3, 4, 5, 6);
            // Keys the values by attribute definition name; ToDictionary throws on a duplicate
            // name, and a lookup below throws if a name is missing.
            var dict      = pAnnotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
            Assert.AreEqual(true, dict["BoolAttribute"].Value);
            Assert.IsTrue(dict["BoolAttribute"].IsValueAssigned);
            Assert.AreEqual(kist, dict["DateTimeAttribute"].Value);
            Assert.IsTrue(dict["DateTimeAttribute"].IsValueAssigned);
            Assert.AreEqual("EnumVal1", dict["EnumAttribute"].Value);
            Assert.IsTrue(dict["EnumAttribute"].IsValueAssigned);
            // The integer attribute is expected as a long, 42L.
            Assert.AreEqual(42L, dict["IntegerAttribute"].Value);
            Assert.IsTrue(dict["IntegerAttribute"].IsValueAssigned);
            Assert.AreEqual(13.5, dict["RealAttribute"].Value);
            Assert.IsTrue(dict["RealAttribute"].IsValueAssigned);
            Assert.AreEqual("Foo", dict["StringAttribute"].Value);
            Assert.IsTrue(dict["StringAttribute"].IsValueAssigned);
            var table  = pAnnotation.GetTableAttrValues();
            var pValues = table[0];
            // The expected cells follow the column order bool, DateTime, enum, integer, real,
            // string.
            var Expected = new object[] { true, kist, "EnumVal1", 42, 13.5, "Foo" };
            var pRow       = pValues.Select(v => v.Value).ToArray();
            CollectionAssert.AreEqual(Expected, pRow);
            Assert.IsTrue(pValues.Select(v => v.IsValueAssigned).ToArray().All(b => b));
            // The second table row must have no assigned cell; rows after index 1 are not checked.
            Assert.IsTrue(table[1].Select(v => v.IsValueAssigned).ToArray().All(b => !b));
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateAnnotationInstanceWithAttributeValues()
        {
            // These assertions match the create test exactly, so after the update the annotation
            // must hold the same name, description, scalar values and table rows.
            Execute("UpdateAnnotationInstanceWithAttributeValues");
            var pPackage = m_pRepository.GetPackageByName("TestPackage");
            Assert.AreEqual(1,  pPackage.GetAnnotationObjects().Length);
            var pAnnotation = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType").GetAnnotations().Single();
            Assert.AreEqual("ObjTypeAnnotation", pAnnotation.Name);
            Assert.AreEqual("OTA description",   pAnnotation.Description);
            var kist = new DateTime(2021, 2, 3, 4, 5, 6);
            var dict   = pAnnotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
            Assert.AreEqual(true, dict["BoolAttribute"].Value);
            Assert.IsTrue(dict["BoolAttribute"].IsValueAssigned);
            Assert.AreEqual(kist, dict["DateTimeAttribute"].Value);
            Assert.IsTrue(dict["DateTimeAttribute"].IsValueAssigned);
            Assert.AreEqual("EnumVal1", dict["EnumAttribute"].Value);
            Assert.IsTrue(dict["EnumAttribute"].IsValueAssigned);
            Assert.AreEqual(42L, dict["IntegerAttribute"].Value);
            Assert.IsTrue(dict["IntegerAttribute"].IsValueAssigned);
            Assert.AreEqual(13.5, dict["RealAttribute"].Value);
            Assert.IsTrue(dict["RealAttribute"].IsValueAssigned);
            Assert.AreEqual("Foo", dict["StringAttribute"].Value);
            Assert.IsTrue(dict["StringAttribute"].IsValueAssigned);
            var table  = pAnnotation.GetTableAttrValues();
            var pValues = table[0];
            var Expected = new object[] { true, kist, "EnumVal1", 42, 13.5, "Foo" };
            var pRow       = pValues.Select(v => v.Value).ToArray();
            CollectionAssert.AreEqual(Expected, pRow);
            Assert.IsTrue(pValues.Select(v => v.IsValueAssigned).ToArray().All(b => b));
            Assert.IsTrue(table[1].Select(v => v.IsValueAssigned).ToArray().All(b => !b));
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void DeleteAnnotationInstancesTest()
        {
            // Runs only the import first, so the ids of both annotations can be read before the
            // update removes one of them.
            ExecuteImport("DeleteAnnotationInstancesTest");
            var pObjType = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType");
            var id1      = pObjType.GetAnnotations("TestPackage.AnnotationObjType1").Single().Id;
            var id2      = pObjType.GetAnnotations("TestPackage.AnnotationObjType2").Single().Id;
            // Applies the update to the model that the import built above.
            ExecuteUpdate("DeleteAnnotationInstancesTest");
            var pPackage         = m_pRepository.GetPackageByName("TestPackage");
            var pModelObjType    = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType");
            var pAnnotationNode2 = pPackage.GetAnnotationObjects().Single();
            Assert.AreEqual("TestPackage.AnnotationObjType2", pAnnotationNode2.ObjType.Name);
            Assert.AreEqual("Test annotation 2",              pAnnotationNode2.Description);
            Assert.AreEqual(pAnnotationNode2,                 pModelObjType.GetAnnotations().Single());
            Assert.AreEqual(pAnnotationNode2,                 pModelObjType.GetAnnotations("TestPackage.AnnotationObjType2").Single());
            Assert.IsEmpty(pModelObjType.GetAnnotations("TestPackage.AnnotationObjType1"));
            // The first annotation must be gone from the repository, not just detached from the
            // object type, while the second keeps its id.
            Assert.IsFalse(m_pRepository.TryGetObject(id1, out _));
            Assert.IsTrue(m_pRepository.TryGetObject(id2, out _));
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateAttributeValuesTest()
        {
            // The resource names use "UpdateAttributeValues", not the method name.
            Execute("UpdateAttributeValues");
            var pPackage = m_pRepository.GetPackageByName("TestPackage");
            var pModelObjType = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(3, pPackage.GetAnnotationObjects().Length);
            // TryGetAttrValue returns true here, meaning the value is assigned after the update,
            // and the out value holds it.
            Assert.IsTrue(
                pModelObjType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToAssign").Single().TryGetAttrValue(
                    "TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out var valueToAssign));
            Assert.AreEqual("AssignedValue", valueToAssign);
            // For the cleared attribute TryGetAttrValue returns false, meaning no value is
            // assigned.
            Assert.IsFalse(
                pModelObjType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToClear").Single().TryGetAttrValue(
                    "TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out var valueToClear));
            // Even when no value is assigned, the out value is expected to be an empty string, not
            // null.
            Assert.AreEqual("", valueToClear);
            Assert.IsTrue(
                pModelObjType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToReassign").Single().TryGetAttrValue(
                    "TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out var valueToReassign));
            Assert.AreEqual("ReassignedValue", valueToReassign);
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateWithTooFewInstances()
        {
            // After the update only one annotation of this type is left, and it carries the name,
            // description and value of the second instance.
            Execute("UpdateWithTooFewInstances");
            var pPackage      = m_pRepository.GetPackageByName("TestPackage");
            var pModelObjType = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(1, pPackage.GetAnnotationObjects().Length);
            var pObject = pModelObjType.GetAnnotations("TestPackage.AnnotationObjType").Single();
            // The attribute is read through its defining type name, which here is the same type as
            // the annotation.
            var setValue = pObject.TryGetAttrValue("TestPackage.AnnotationObjType", "StringAttribute", out var value);
            Assert.AreEqual("AnnotationInstance_2", pObject.Name);
            Assert.AreEqual("Description of instance 2", pObject.Description);
            Assert.IsTrue(setValue);
            Assert.AreEqual("Value on instance 2", value);
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateWithTooManyInstances()
        {
            // After the update three annotations of this type are expected, each with its own
            // description and value.
            Execute("UpdateWithTooManyInstances");
            var pPackage = m_pRepository.GetPackageByName("TestPackage");
            var pModelObjType = m_pRepository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(3, pPackage.GetAnnotationObjects().Length);
            // Keyed by annotation name; a duplicate name makes ToDictionary throw, and a missing
            // name makes a lookup below throw.
            var dict = pModelObjType.GetAnnotations("TestPackage.AnnotationObjType").ToDictionary(o => o.Name);
            var pObject1 = dict["AnnotationInstance_1"];
            const string Description1 = "Description of instance 1";
            const string Value1       = "Value on instance 1";
            AssertValueSet(pObject1, Description1, Value1);
            var pObject2 = dict["AnnotationInstance_2"];
            const string Description2 = "Description of instance 2";
            const string Value2       = "Value on instance 2";
            AssertValueSet(pObject2, Description2, Value2);
            var pObject3 = dict["AnnotationInstance_3"];
            const string Description3 = "Description of instance 3";
            const string Value3       = "Value on instance 3";
            AssertValueSet(pObject3, Description3, Value3);
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }


        /// <summary>
        /// The order matters, because the update is applied to the model the import created. For
        /// "UpdateWithTooFewInstances" it loads
        /// "AnnotationsXmlUpdate.UpdateWithTooFewInstances_Import.icemodel" and then the "_Update"
        /// resource.
        /// </summary>
        private void Execute(string testCaseName)
        {
            ExecuteImport(testCaseName);
            ExecuteUpdate(testCaseName);
        }

        private void ExecuteImport(string testCaseName)
        {
            // The resource name is built from the test case name plus the "_Import.icemodel"
            // suffix, under the "AnnotationsXmlUpdate." prefix.
            var doc      = GetType().Assembly.GetEmbeddedResource($"AnnotationsXmlUpdate.{testCaseName}_Import.icemodel");
            var importer = XmlFactory.CreateModelImporter(m_pRepository);
            importer.ImportModel(doc);
        }

        private void ExecuteUpdate(string testCaseName)
        {
            var doc     = GetType().Assembly.GetEmbeddedResource($"AnnotationsXmlUpdate.{testCaseName}_Update.icemodel");
            var updater = XmlFactory.CreateModelUpdater(m_pRepository);
            // Set before UpdateModel, so this fixture's mode applies to this update.
            updater.UseAdvancedAnalysis = m_useAdvancedAnalysis;
            updater.UpdateModel(doc);
        }

        /// <summary>
        /// Checks that the object has the given description and that its StringAttribute, defined
        /// on "TestPackage.AnnotationObjType", is assigned and equals the given value.
        /// </summary>
        internal static void AssertValueSet(IObject pObject, string Description, string Value)
        {
            var setValue = pObject.TryGetAttrValue("TestPackage.AnnotationObjType", "StringAttribute", out var actualValue);
            Assert.AreEqual(Description, pObject.Description);
            Assert.IsTrue(setValue);
            Assert.AreEqual(Value, actualValue);
        }
    }
}
