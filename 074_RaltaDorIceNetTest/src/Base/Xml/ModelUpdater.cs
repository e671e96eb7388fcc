/*
 * Two NUnit fixtures that exercise model updates against a new in-process repository built for
 * each test. SetUp creates that repository and TearDown drops it, so no test sees another test's
 * types or data. Each test first loads a baseline model from an embedded resource, read through
 * XmlTestUtils. It then configures an updater and applies a newer model. Some tests read
 * definitions back from the repository and assert on them; the others pass as long as no call
 * throws.
 */
using System;
using System.IO;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Test.Base.Xml
{
    /// <summary>
    /// Tests for class <see cref="IceNet.Sdk.ModelUpdater"/>.
    /// </summary>
    [TestFixture]
    // So let's get started:-)
    public class ModelUpdaterTest
    {
        /// <summary>
        /// Holds the repository for the current test only; SetUp replaces it before every test, so
        /// no value carries over between tests.
        /// </summary>
        private IRepository m_pRepository;

        #region Methods

        /// <summary>
        /// This method is executed before each test.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // The result of this first factory call is discarded; only the second call below
            // produces the repository.
            IceNetSdk.GetInProcRepositoryFactory();
            // Make local DB
            m_pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
        }

        /// <summary>
        /// This method is executed after each test.
        /// </summary>
        [TearDown]
        protected void TearDown()
        {
            // Removed local DB
            m_pRepository = null;
        }
        #endregion   // #region Methods

        /// <summary>
        /// Simple update of model <c>User Management</c>.
        /// </summary>
        [Test]
        public void UpdateUserManagementModelTest1()
        {
            // XmlTestUtils adds its resource namespace prefix to this name and throws if no such
            // embedded resource exists; the result is a one-item collection holding the document's
            // Model element.
            var modelElements = XmlTestUtils.XmlElementCollectionResourceReader(GetType().Assembly, "IceNet.UserManagement.r72.icemodel");
            var newModelElements = XmlTestUtils.XmlElementCollectionResourceReader(GetType().Assembly, "IceNet.UserManagement.r76.icemodel");

            // Import at first model
            XmlFactory.CreateModelUpdater(m_pRepository).UpdateModel(modelElements);
            // A second updater instance is used for the real update; the one above only brought in
            // the baseline model with default settings.
            IXmlModelUpdater pModelUpdater = XmlFactory.CreateModelUpdater(m_pRepository);
            // Update model
            pModelUpdater.UseAdvancedAnalysis = true;
            // No assertions follow, so this test passes as long as neither UpdateModel call
            // throws.
            pModelUpdater.UpdateModel(newModelElements);
        }   // public void UpdateUserManagementModelTest1()
    }

    /// <summary>
    /// Tests advanced analysis for class <see cref="IceNet.Sdk.ModelUpdater"/> but with local visualization
    /// of analysis updates.
    /// </summary>
    [TestFixture]
    // So let's get started:-)
    public class ModelUpdaterWithAnalysisTest
    {
        /// <summary>
        /// Set fresh by SetUp for each test, so imports and updates in one test never reach the
        /// next.
        /// </summary>
        private IRepository m_pRepository;

        #region Methods

        /// <summary>
        /// This method is executed before each test.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            IceNetSdk.GetInProcRepositoryFactory();
            // Each test works on its own new in-process repository, which XmlTestUtils marks as an
            // in-memory database.
            m_pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
        }

        /// <summary>
        /// This method is executed after each test.
        /// </summary>
        [TearDown]
        protected void TearDown()
        {
            // Clearing the reference leaves the old repository unreachable from this fixture;
            // SetUp always builds a new one before the next test runs.
            m_pRepository = null;
        }
        #endregion   // #region Methods

        /// <summary>
        /// Simple update.
        /// </summary>
        public void ModelUpdate1()
        {
            // Local analysis implementation needed for advanced model updates
            IXmlModelUpdatePreview pModelUpdater = new RaltaDor.IceNet.CoreImpl.Base.XmlModelUpdatePreview(m_pRepository);
            // All four flags are set before UpdateModel is called, so the update runs with
            // attribute travel, main type travel, package sorting and advanced analysis enabled.
            pModelUpdater.AllowAttributeTravel = true;
            pModelUpdater.AllowMainTypeTravel = true;
            pModelUpdater.AllowPackageSorting = true;
            pModelUpdater.UseAdvancedAnalysis = true;
            // DocumentElement["Model"] returns the first child element named Model, or null if the
            // document has none.
            pModelUpdater.UpdateModel(XmlTestUtils.XmlDocumentResourceReader(GetType().Assembly, "ana_attrtype_simpletest_travel1.icemodel").DocumentElement["Model"]);
        }

        /// <summary>
        /// Simple attribute test.
        /// </summary>
        [Test]
        public void AttrTravelFullChange()
        {
            // The whole document is loaded here, and only its Model element is passed to the
            // importer below.
            var modelElements = XmlTestUtils.XmlDocumentResourceReader(GetType().Assembly, "ana_attrdef_travel_initial_1.icemodel");

            // Import at first model
            XmlFactory.CreateModelImporter(m_pRepository).ImportModel(modelElements.DocumentElement["Model"]);

            // Update model
            IXmlModelUpdater pModelUpdater = XmlFactory.CreateModelUpdater(m_pRepository);
            // These are the same four flags as in the other update tests; the assertions below
            // rely on attribute travel being enabled.
            pModelUpdater.AllowAttributeTravel = true;
            pModelUpdater.AllowMainTypeTravel = true;
            pModelUpdater.AllowPackageSorting = true;
            pModelUpdater.UseAdvancedAnalysis = true;

            // First check infos on the attribute
            var pAttrInfo1 = m_pRepository.GetObjTypeByName("RaltaDor.Test.AttrTravel1.ListBox").GetAttrDefByName("Name");
            // The baseline values are copied into locals before the update, so the later
            // comparison always uses the values from the initial model.
            var sAttrDescription = pAttrInfo1.Description;
            var sAttrDisplayName = pAttrInfo1.DisplayName;
            var enAttrStorageType = pAttrInfo1.StorageType;

            // Update
            pModelUpdater.UpdateModel(XmlTestUtils.XmlDocumentResourceReader(GetType().Assembly, "ana_attrdef_travel_fullchange.icemodel").DocumentElement["Model"]);

            // And check the new def
            var pAttrInfo2 = m_pRepository.GetObjTypeByName("RaltaDor.Test.AttrTravel1.Window").GetAttrDefByName("Name");
            // The definition is now looked up on the Window type instead of ListBox, so a non-null
            // result shows the Name attribute is found on Window after the update. The `!`
            // operator negates the NUnit constraint.
            Assert.That(pAttrInfo2, !Is.EqualTo(null));
            // The description, display name and storage type must each differ from the baseline,
            // which makes this a full change rather than a move alone.
            Assert.That(pAttrInfo2.Description, !Is.EqualTo(sAttrDescription));
            Assert.That(pAttrInfo2.DisplayName, !Is.EqualTo(sAttrDisplayName));
            Assert.That(pAttrInfo2.StorageType, !Is.EqualTo(enAttrStorageType));
        }

        /// <summary>
        /// Simple update of a more complicated model.
        /// </summary>
        [Test, Ignore("Test does not consider package dependencies.")]
        public void CrazyModelUpdate1()
        {
            // The model is imported first and instance data second, so the update below runs
            // against a repository that already holds objects.
            var modelElements = XmlTestUtils.XmlDocumentResourceReader(GetType().Assembly, "crazy_datamodel.icemodel");

            // Import at first model
            XmlFactory.CreateModelImporter(m_pRepository).ImportModel(modelElements.DocumentElement["Model"]);
            // The importer is created after the model import, so the data it reads refers to types
            // that already exist.
            IXmlDataImporter pDataImporter = XmlFactory.CreateDataImporter(m_pRepository);
            // Let's create a reader for data-Element
            XmlReader xmlReader = XmlReader.Create(
                GetType().Assembly.GetManifestResourceStream(XmlTestUtils.ResourceNamespace + ".crazy_data.icedata"));
            // ReadToDescendant moves the reader onto the first Data element; the importer then
            // reads from that position into the repository's root folder.
            xmlReader.ReadToDescendant("Data");
            pDataImporter.Import(xmlReader, m_pRepository.RootFolder);

            // Update model
            IXmlModelUpdater pModelUpdater = XmlFactory.CreateModelUpdater(m_pRepository);
            pModelUpdater.AllowAttributeTravel = true;
            pModelUpdater.AllowMainTypeTravel = true;
            pModelUpdater.AllowPackageSorting = true;
            pModelUpdater.UseAdvancedAnalysis = true;
            // The updated model comes from a different resource than the baseline; the checks
            // below confirm the expected types exist after the update.
            pModelUpdater.UpdateModel(XmlTestUtils.XmlDocumentResourceReader(GetType().Assembly, "crazy_datamodel_new1.icemodel").DocumentElement["Model"]);

            // Check it
            Boolean bIsValue1 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Animal");
            // Each check looks up a type by its full dotted name; object, relation and attribute
            // types are each checked with their own ModelUtils method.
            Boolean bIsValue2 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Mammal");
            Boolean bIsValue3 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Reptile");
            Boolean bIsValue4 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Kangaroo");
            Boolean bIsValue5 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Koala");
            Boolean bIsValue6 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Crocodile");
            Boolean bIsValue7 = ModelUtils.ExistsRelTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Hunts");
            Boolean bIsValue8 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Name");
            Boolean bIsValue9 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Age");
            Boolean bIsValue10 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Weight");
            Boolean bIsValue11 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Aggressiveness");
            Boolean bIsValue12 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Animals.Surname");
            Boolean bIsValue13 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Organization.Organization");
            Boolean bIsValue14 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Organization.OrgName");
            Boolean bIsValue15 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.TaxPayer");
            Boolean bIsValue16 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.Appointee");
            Boolean bIsValue17 = ModelUtils.ExistsObjTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.SelfEmployed");
            Boolean bIsValue18 = ModelUtils.ExistsRelTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.HasRole");
            Boolean bIsValue19 = ModelUtils.ExistsRelTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.EmployedBy");
            Boolean bIsValue20 = ModelUtils.ExistsAttrTypeName(m_pRepository, "RaltaDor.Crazy.Apointee.TaxBracket");
            // Every one of the twenty flags must be true; the assertion order differs slightly
            // from the declarations, but each flag is asserted exactly once.
            Assert.That(bIsValue1, Is.EqualTo(true));
            Assert.That(bIsValue2, Is.EqualTo(true));
            Assert.That(bIsValue4, Is.EqualTo(true));
            Assert.That(bIsValue3, Is.EqualTo(true));
            Assert.That(bIsValue6, Is.EqualTo(true));
            Assert.That(bIsValue5, Is.EqualTo(true));
            Assert.That(bIsValue7, Is.EqualTo(true));
            Assert.That(bIsValue8, Is.EqualTo(true));
            Assert.That(bIsValue9, Is.EqualTo(true));
            Assert.That(bIsValue10, Is.EqualTo(true));
            Assert.That(bIsValue11, Is.EqualTo(true));
            Assert.That(bIsValue12, Is.EqualTo(true));
            Assert.That(bIsValue13, Is.EqualTo(true));
            Assert.That(bIsValue14, Is.EqualTo(true));
            Assert.That(bIsValue15, Is.EqualTo(true));
            Assert.That(bIsValue16, Is.EqualTo(true));
            Assert.That(bIsValue17, Is.EqualTo(true));
            Assert.That(bIsValue18, Is.EqualTo(true));
            Assert.That(bIsValue19, Is.EqualTo(true));
            Assert.That(bIsValue20, Is.EqualTo(true));
        }   // public void CrazyModelUpdate1()
      }
}
