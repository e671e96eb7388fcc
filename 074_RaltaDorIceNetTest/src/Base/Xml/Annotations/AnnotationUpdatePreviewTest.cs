/*
 * Tests that an XML model update preview reports annotation changes as expected. Each test imports
 * an embedded initial-state model into the repository, previews an embedded update model against
 * it, keeps the result items from the "Compare annotations" heading onward, and compares them in
 * order with an expected list of level, change flag and text. The fixture runs twice, with
 * advanced analysis off and then on, and each test expects the same items under both settings.
 * SetUp gives each test a new repository, and each test destroys TestPackage at the end.
 */
namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::NUnit.Framework;
    using global::RaltaDor.IceNet.Core.Xml;
    using global::RaltaDor.IceNet.Sdk;
    using global::RaltaDor.IceNet.Sdk.Xml;

    using global::System.Xml;
    using global::RaltaDor.IceNet.Core.Model;

    /// <summary>
    /// NUnit passes each fixture argument to the constructor, so every test below runs once per
    /// setting of advanced analysis.
    /// </summary>
    [TestFixture(false)]
    [TestFixture(true)]
    public class AnnotationUpdatePreviewTest
    {
        #region Fields
        /// <summary>
        /// Created anew in SetUp before each test and released in TearDown, so models imported by
        /// one test are not seen by the next.
        /// </summary>
        private IRepository m_pRepository;
        /// <summary>
        /// Copied into the preview's UseAdvancedAnalysis on each run.
        /// </summary>
        private readonly bool m_bUseAdvancedAnalysis;
        #endregion

        #region Constructors
        public AnnotationUpdatePreviewTest(bool useAdvancedAnalysis)
        {
            this.m_bUseAdvancedAnalysis = useAdvancedAnalysis;
        }
        #endregion

        #region Methods
        [SetUp]
        protected void SetUp()
        {
            // A fresh in-process repository per test keeps the initial-state import of one test
            // out of the comparison of another.
            var pFactory = IceNetSdk.GetInProcRepositoryFactory();
            m_pRepository = pFactory.CreateRepository();
        }

        [TearDown]
        protected void TearDown()
        {
            m_pRepository = null;
        }

        /// <summary>
        /// Compares two list of ModelUpdatePreviewResultItems.
        /// </summary>
        private void AssertPreviewResultItemEquality(IList<ModelUpdatePreviewResultItem> left, IList<ModelUpdatePreviewResultItem> right)
        {
            // The count is checked first because Zip stops at the shorter list; without this,
            // missing or extra trailing items would pass unnoticed.
            Assert.AreEqual(left.Count, right.Count);
            // Pairs items by position, so a correct item reported in a different order fails the
            // test.
            foreach (var item in left.Zip(right, ValueTuple.Create))
            {
                var itemLeft = item.Item1;
                var itemRight = item.Item2;
                Assert.AreEqual(itemLeft.Level, itemRight.Level);
                Assert.AreEqual(itemLeft.IsChange, itemRight.IsChange);
                Assert.AreEqual(itemLeft.Text, itemRight.Text);
            }
        }

        /// <summary>
        /// Builds the import resource name from initialState, e.g. "UpdateAttributeValues" gives
        /// "AnnotationsXmlUpdate.UpdateAttributeValues_Import.icemodel"; callers load the matching
        /// "_Update" resource the same way and pass it in.
        /// </summary>
        private ICollection<ModelUpdatePreviewResultItem> ImportAndUpdate(ICollection<XmlElement> update, string initialState)
        {
            //First import initial state
            var initialStateImport = XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Import.icemodel");
            // The initial state must be imported before the preview runs, since the preview
            // compares the update against what the repository already holds.
            var import = XmlFactory.CreateModelImporter(m_pRepository);
            import.ImportModel(initialStateImport);

            IXmlModelUpdatePreview modelUpdatePreview = XmlFactory.CreateModelUpdatePreview(m_pRepository);
            // Set before UpdateModel so the run uses the fixture's analysis setting.
            modelUpdatePreview.UseAdvancedAnalysis = m_bUseAdvancedAnalysis;
            modelUpdatePreview.UpdateModel(update);
            // Returns the items the preview collected during UpdateModel.
            return modelUpdatePreview.Result;
        }

        [Test]
        public void CreateAnnotationInstancesTest()
        {
            var initialState = "CreateAnnotationInstancesTest";
            // SkipWhile drops everything before the first "Compare annotations" item and keeps all
            // that follows; if the heading is absent, actual is empty and the count check fails.
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // One level-1 heading that is not itself a change, then one level-2 create item for
            // each of the six annotated elements: package, attribute type, object type, object
            // attribute definition, relation type and relation attribute definition.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for Package TestPackage" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for AttrType TestPackage.StringAttrType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for ObjAttrDef TestPackage.ModelObjType,StringAttribute" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for RelType TestPackage.ModelRelType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for RelAttrDef TestPackage.ModelRelType,StringAttribute" }
            };

            AssertPreviewResultItemEquality(expected, actual);

            // Removes the imported package; this line runs only when every assertion above has
            // passed.
            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void CreateAnnotationInstanceWithAttributeValues()
        {
            // Used as the prefix of both the import and the update resource names.
            var initialState = "CreateAnnotationInstanceWithAttributeValues";
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // Attribute values on the new annotation produce no nested items here; only the create
            // item follows the heading.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for ObjType TestPackage.ModelObjType" }
            };

            AssertPreviewResultItemEquality(expected, actual);

            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void DeleteAnnotationInstancesTest()
        {
            var initialState = "DeleteAnnotationInstancesTest";
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // The annotation of the first type is reported for deletion, while the annotation of
            // the second type is still compared, with IsChange false because the comparison item
            // itself changes nothing.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Delete annotation of type TestPackage.AnnotationObjType1 assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjType2 assigned to ObjType TestPackage.ModelObjType" }
            };

            AssertPreviewResultItemEquality(expected, actual);

            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateAttributeValuesTest()
        {
            // The resource prefix here differs from the test's method name, so the embedded files
            // must carry this exact prefix.
            var initialState = "UpdateAttributeValues";
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // Each level-2 compare item is followed by a level-3 item for its attribute change:
            // assigned, unassigned and changed, one per annotation type.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjTypeWithAttributeToAssign assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 3, IsChange = true, Text = "Attribute value assigned" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjTypeWithAttributeToClear assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 3, IsChange = true, Text = "Attribute value unassigned" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjTypeWithAttributeToReassign assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 3, IsChange = true, Text = "Attribute value changed" }
            };

            AssertPreviewResultItemEquality(expected, actual);

            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateWithTooFewInstances()
        {
            var initialState = "UpdateWithTooFewInstances";
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // Several annotations of the same type sit on one object type; the expected result
            // compares one of them and reports two for deletion.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjType assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Delete annotation of type TestPackage.AnnotationObjType assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Delete annotation of type TestPackage.AnnotationObjType assigned to ObjType TestPackage.ModelObjType" },
            };

            AssertPreviewResultItemEquality(expected, actual);

            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }

        [Test]
        public void UpdateWithTooManyInstances()
        {
            var initialState = "UpdateWithTooManyInstances";
            var actual = ImportAndUpdate(
                XmlTestUtil.LoadModelFromAssemblyEmbedded(GetType().Assembly, $"AnnotationsXmlUpdate.{initialState}_Update.icemodel"), initialState)
                .SkipWhile(x => x.Text != "Compare annotations")
                .ToArray();
            // The mirror case: one existing annotation is compared, and two more of the same type
            // are reported for creation.
            var expected = new[]
            {
                new ModelUpdatePreviewResultItem(){ Level = 1, IsChange = false, Text = "Compare annotations" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = false, Text = "Compare annotation of type TestPackage.AnnotationObjType assigned to ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for ObjType TestPackage.ModelObjType" },
                new ModelUpdatePreviewResultItem(){ Level = 2, IsChange = true, Text = "Create annotation of type TestPackage.AnnotationObjType for ObjType TestPackage.ModelObjType" },
            };

            AssertPreviewResultItemEquality(expected, actual);

            m_pRepository.GetPackageByName("TestPackage").Destroy();
        }
        #endregion
    }
}
