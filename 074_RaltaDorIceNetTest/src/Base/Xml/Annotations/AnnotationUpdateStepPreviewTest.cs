/*
 * Tests that a model update preview turns an XML model update into C# update-step source, and that
 * compiling and running that source leaves the repository in the expected annotation state. Each
 * test imports a base model from an embedded "_Import.icemodel" resource and previews the matching
 * "_Update.icemodel" resource. It then compiles the preview's text lines in memory, injects the
 * repository by reflection and runs the generated Update. Finally it checks the annotations and
 * destroys "TestPackage". The steps must run in that order, because each works on the repository
 * state the previous one left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Model.Update;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Test.Base.Database;

namespace RaltaDor.IceNet.Test.Base.Xml.Annotations
{
    /// <summary>
    /// Two TestFixture attributes make NUnit build this class twice, passing false and then true to
    /// the constructor, so every test runs both without and with advanced analysis.
    /// </summary>
    [Category("Database")]
    [TestFixture(false)]
    [TestFixture(true)]
    public class AnnotationUpdateStepPreviewTest : DatabaseTestBase
    {
        #region constructor
        /// <summary>
        /// Set once per fixture instance and read only in PreviewModelUpdate, where it switches the
        /// preview's analysis mode.
        /// </summary>
        private readonly bool m_bUseAdvancedAnalysis;
        
        /// <summary>
        /// Receives the argument of one of the two TestFixture attributes above.
        /// </summary>
        public AnnotationUpdateStepPreviewTest(bool useAdvancedAnalysis)
        {
            m_bUseAdvancedAnalysis = useAdvancedAnalysis;
        }
        #endregion

        #region test cases
        /// <summary>
        /// After the update steps run, TestPackage must hold exactly six annotation objects,
        /// whatever mix the import and update resources produce.
        /// </summary>
        [Test]
        public void CreateAnnotationInstancesTest()
        {
            LoadModel("CreateAnnotationInstancesTest");
            // The preview returns a collection; ToArray produces the array that
            // GenerateAndExecuteUpdateSteps expects.
            var changes = PreviewModelUpdate("CreateAnnotationInstancesTest").ToArray();
            GenerateAndExecuteUpdateSteps(changes);
            
            IPackage? package = Repository.GetPackageByName("TestPackage");
            Assert.AreEqual(6, package.GetAnnotationObjects().Length);
            Repository.ExecuteTransaction(CleanUpCreateAnnotationInstancesTest);
        }

        /// <summary>
        /// Checks that one annotation on ModelObjType gets its name, description, one scalar value
        /// per attribute type and a two-row table attribute through the generated update steps.
        /// </summary>
        [Test]
        public void CreateAnnotationInstanceWithAttributeValues()
        {
            LoadModel("CreateAnnotationInstanceWithAttributeValues");
            var changes = PreviewModelUpdate("CreateAnnotationInstanceWithAttributeValues").ToArray();
            GenerateAndExecuteUpdateSteps(changes);

            IPackage? package = Repository.GetPackageByName("TestPackage");
            Assert.AreEqual(1, package.GetAnnotationObjects().Length);

            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");
            IObject? annotationInstance = objType.GetAnnotations().Single();
            Assert.AreEqual("ObjTypeAnnotation", annotationInstance.Name);
            Assert.AreEqual("OTA description", annotationInstance.Description);
            // Built with an unspecified DateTimeKind; DateTime equality compares ticks only, so it
            // matches the stored value no matter what kind that value has.
            DateTime expectedLocalDateTime = new(2021, 2, 3, 4, 5, 6);

            // Keys are attribute definition names; ToDictionary throws if two values share a name,
            // and a missing name makes the indexers below throw.
            Dictionary<string, AttrValue> attrValuesDict = annotationInstance.GetAttrValues().ToDictionary(attrValue => attrValue.AttrDef.Name);
            Assert.AreEqual(true, attrValuesDict["BoolAttribute"].Value);
            Assert.IsTrue(attrValuesDict["BoolAttribute"].IsValueAssigned);
            Assert.AreEqual(expectedLocalDateTime, attrValuesDict["DateTimeAttribute"].Value);
            Assert.IsTrue(attrValuesDict["DateTimeAttribute"].IsValueAssigned);
            Assert.AreEqual("EnumVal1", attrValuesDict["EnumAttribute"].Value);
            Assert.IsTrue(attrValuesDict["EnumAttribute"].IsValueAssigned);
            Assert.AreEqual(42L, attrValuesDict["IntegerAttribute"].Value);
            Assert.IsTrue(attrValuesDict["IntegerAttribute"].IsValueAssigned);
            Assert.AreEqual(13.5, attrValuesDict["RealAttribute"].Value);
            Assert.IsTrue(attrValuesDict["RealAttribute"].IsValueAssigned);
            Assert.AreEqual("Foo", attrValuesDict["StringAttribute"].Value);
            Assert.IsTrue(attrValuesDict["StringAttribute"].IsValueAssigned);

            List<AttrValue[]> tableAttrValues = annotationInstance.GetTableAttrValues();
            AttrValue[]? tableLine1 = tableAttrValues[0];
            // CollectionAssert.AreEqual compares element by element in order, so the first table
            // row's cells must come in the column order Bool, DateTime, Enum, Integer, Real,
            // String.
            CollectionAssert.AreEqual(
                new object[] { true, expectedLocalDateTime, "EnumVal1", 42, 13.5, "Foo" },
                tableLine1.Select(attrValue => attrValue.Value).ToArray());
            Assert.IsTrue(tableLine1.Select(attrValue => attrValue.IsValueAssigned).ToArray().All(isValueAssigned => isValueAssigned));
            // A second table row must exist, or the index throws; All returns true on an empty
            // row, so the check passes when every cell of that row is unassigned or the row has no
            // cells.
            Assert.IsTrue(tableAttrValues[1].Select(attrValue => attrValue.IsValueAssigned).ToArray().All(isValueAssigned => !isValueAssigned));
            Repository.ExecuteTransaction(CleanUpCreateAnnotationInstanceWithAttributeValues);
        }

        /// <summary>
        /// Expects the same end state as CreateAnnotationInstanceWithAttributeValues, but gets
        /// there from its own pair of import and update resources.
        /// </summary>
        [Test]
        public void UpdateAnnotationInstanceWithAttributeValues()
        {
            LoadModel("UpdateAnnotationInstanceWithAttributeValues");
            var changes = PreviewModelUpdate("UpdateAnnotationInstanceWithAttributeValues").ToArray();
            GenerateAndExecuteUpdateSteps(changes);

            IPackage? package = Repository.GetPackageByName("TestPackage");
            Assert.AreEqual(1, package.GetAnnotationObjects().Length);

            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");
            IObject? annotationInstance = objType.GetAnnotations().Single();
            Assert.AreEqual("ObjTypeAnnotation", annotationInstance.Name);
            Assert.AreEqual("OTA description", annotationInstance.Description);

            DateTime expectedLocalDateTime = new(2021, 2, 3, 4, 5, 6);
            Dictionary<string, AttrValue> attrValuesDict = annotationInstance.GetAttrValues().ToDictionary(attrValue => attrValue.AttrDef.Name);
            Assert.AreEqual(true, attrValuesDict["BoolAttribute"].Value);
            Assert.IsTrue(attrValuesDict["BoolAttribute"].IsValueAssigned);
            Assert.AreEqual(expectedLocalDateTime, attrValuesDict["DateTimeAttribute"].Value);
            Assert.IsTrue(attrValuesDict["DateTimeAttribute"].IsValueAssigned);
            Assert.AreEqual("EnumVal1", attrValuesDict["EnumAttribute"].Value);
            Assert.IsTrue(attrValuesDict["EnumAttribute"].IsValueAssigned);
            Assert.AreEqual(42L, attrValuesDict["IntegerAttribute"].Value);
            Assert.IsTrue(attrValuesDict["IntegerAttribute"].IsValueAssigned);
            Assert.AreEqual(13.5, attrValuesDict["RealAttribute"].Value);
            Assert.IsTrue(attrValuesDict["RealAttribute"].IsValueAssigned);
            Assert.AreEqual("Foo", attrValuesDict["StringAttribute"].Value);
            Assert.IsTrue(attrValuesDict["StringAttribute"].IsValueAssigned);

            List<AttrValue[]> tableAttrValues = annotationInstance.GetTableAttrValues();
            AttrValue[]? tableLine1 = tableAttrValues[0];
            CollectionAssert.AreEqual(
                new object[] { true, expectedLocalDateTime, "EnumVal1", 42, 13.5, "Foo" },
                tableLine1.Select(attrValue => attrValue.Value).ToArray());
            Assert.IsTrue(tableLine1.Select(attrValue => attrValue.IsValueAssigned).ToArray().All(isValueAssigned => isValueAssigned));
            Assert.IsTrue(tableAttrValues[1].Select(attrValue => attrValue.IsValueAssigned).ToArray().All(isValueAssigned => !isValueAssigned));
            Repository.ExecuteTransaction(CleanUpUpdateAnnotationInstanceWithAttributeValues);
        }

        /// <summary>
        /// After the update only one annotation remains in TestPackage. It must be of
        /// AnnotationObjType2, carry "Test annotation 2", and be the only annotation that
        /// ModelObjType reports.
        /// </summary>
        [Test]
        public void DeleteAnnotationInstancesTest()
        {
            LoadModel("DeleteAnnotationInstancesTest");
            var changes = PreviewModelUpdate("DeleteAnnotationInstancesTest").ToArray();
            GenerateAndExecuteUpdateSteps(changes);

            IPackage? package = Repository.GetPackageByName("TestPackage");
            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");

            IObject? remainingAnnotationInstance = package.GetAnnotationObjects().Single();
            Assert.AreEqual("TestPackage.AnnotationObjType2", remainingAnnotationInstance.ObjType.Name);
            Assert.AreEqual("Test annotation 2", remainingAnnotationInstance.Description);

            // The unfiltered and the type-filtered lookups must both return that same single
            // instance, and the AnnotationObjType1 filter must return nothing.
            Assert.AreEqual(remainingAnnotationInstance, objType.GetAnnotations().Single());
            Assert.AreEqual(remainingAnnotationInstance, objType.GetAnnotations("TestPackage.AnnotationObjType2").Single());
            Assert.IsEmpty(objType.GetAnnotations("TestPackage.AnnotationObjType1"));
            Repository.ExecuteTransaction(CleanUpDeleteAnnotationInstancesTest);
        }

        /// <summary>
        /// Covers three StringAttribute changes in one update: a first assignment, clearing a
        /// value, and replacing an existing value.
        /// </summary>
        [Test]
        public void UpdateAttributeValuesTest()
        {
            LoadModel("UpdateAttributeValues");
            var changes = PreviewModelUpdate("UpdateAttributeValues").ToArray();
            GenerateAndExecuteUpdateSteps(changes);

            IPackage? package = Repository.GetPackageByName("TestPackage");
            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(3, package.GetAnnotationObjects().Length);

            Assert.IsTrue(objType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToAssign")
                .Single()
                .TryGetAttrValue("TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out string actualValueOfStringAttribute));
            Assert.AreEqual("AssignedValue", actualValueOfStringAttribute);

            // A cleared attribute makes TryGetAttrValue return false, and the out value is then
            // expected to be the empty string.
            Assert.IsFalse(objType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToClear")
                .Single()
                .TryGetAttrValue("TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out actualValueOfStringAttribute));
            Assert.AreEqual("", actualValueOfStringAttribute);

            Assert.IsTrue(objType.GetAnnotations("TestPackage.AnnotationObjTypeWithAttributeToReassign")
                .Single()
                .TryGetAttrValue("TestPackage.AnnotationObjTypeWithAttribute", "StringAttribute", out actualValueOfStringAttribute));
            Assert.AreEqual("ReassignedValue", actualValueOfStringAttribute);
            Repository.ExecuteTransaction(CleanUpUpdateAttributeValuesTest);
        }

        /// <summary>
        /// The update keeps one annotation instance. It must be AnnotationInstance_2 with its own
        /// description and attribute value, which shows which instance survived.
        /// </summary>
        [Test]
        public void UpdateWithTooFewInstances()
        {
            LoadModel("UpdateWithTooFewInstances");
            var changes = PreviewModelUpdate("UpdateWithTooFewInstances").ToArray();
            GenerateAndExecuteUpdateSteps(changes);
            
            IPackage? package = Repository.GetPackageByName("TestPackage");
            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(1, package.GetAnnotationObjects().Length);

            IObject annotationInstance2 = objType.GetAnnotations("TestPackage.AnnotationObjType").Single();
            var hasAttributeValue = annotationInstance2.TryGetAttrValue("TestPackage.AnnotationObjType", "StringAttribute", out string valueOnInstance2);
            Assert.AreEqual("AnnotationInstance_2", annotationInstance2.Name);
            Assert.AreEqual("Description of instance 2", annotationInstance2.Description);
            Assert.IsTrue(hasAttributeValue);
            Assert.AreEqual("Value on instance 2", valueOnInstance2);
            Repository.ExecuteTransaction(CleanUpUpdateWithTooFewInstances);
        }

        /// <summary>
        /// The update must leave three annotation instances of AnnotationObjType, each keeping its
        /// own description and attribute value.
        /// </summary>
        [Test]
        public void UpdateWithTooManyInstances()
        {
            LoadModel("UpdateWithTooManyInstances");
            var changes = PreviewModelUpdate("UpdateWithTooManyInstances").ToArray();
            GenerateAndExecuteUpdateSteps(changes);

            IPackage? package = Repository.GetPackageByName("TestPackage");
            IObjType? objType = Repository.GetObjTypeByName("TestPackage.ModelObjType");
            Assert.AreEqual(3, package.GetAnnotationObjects().Length);

            // Keyed by instance name; ToDictionary throws on duplicate names, so the three
            // instances must also be uniquely named.
            Dictionary<string, IObject> annotationInstances = objType.GetAnnotations("TestPackage.AnnotationObjType").ToDictionary(instance => instance.Name);

            IObject? annotationInstance1 = annotationInstances["AnnotationInstance_1"];
            string expectedDescription = "Description of instance 1";
            string expectedValue = "Value on instance 1";
            AssertAnnotationInstance(annotationInstance1, expectedDescription, expectedValue);

            IObject? annotationInstance2 = annotationInstances["AnnotationInstance_2"];
            expectedDescription = "Description of instance 2";
            expectedValue = "Value on instance 2";
            AssertAnnotationInstance(annotationInstance2, expectedDescription, expectedValue);

            IObject? annotationInstance3 = annotationInstances["AnnotationInstance_3"];
            expectedDescription = "Description of instance 3";
            expectedValue = "Value on instance 3";
            AssertAnnotationInstance(annotationInstance3, expectedDescription, expectedValue);
            Repository.ExecuteTransaction(CleanUpUpdateWithTooManyInstances);
        }
        #endregion
        #region helper methods
        /// <summary>
        /// Imports the base model "AnnotationsXmlUpdate.{testMethodName}_Import.icemodel" from this
        /// assembly's manifest resources inside a repository transaction.
        /// </summary>
        private void LoadModel(string testMethodName)
        {
            var modelUpdate = XmlHelper.LoadXmlFromManifestResource(GetType().Assembly, $"AnnotationsXmlUpdate.{testMethodName}_Import.icemodel");
            var importer = XmlFactory.CreateModelImporter(Repository);
            Repository.ExecuteTransaction(() => importer.ImportModel(modelUpdate));
        }

        /// <summary>
        /// Runs the preview of "{testMethodName}_Update.icemodel" against the model LoadModel
        /// imported. It returns the preview's result items, whose Text lines form the generated C#
        /// source.
        /// </summary>
        private ICollection<ModelUpdatePreviewResultItem> PreviewModelUpdate(string testMethodName)
        {
            var modelUpdate = XmlHelper.LoadXmlFromManifestResource(GetType().Assembly, $"AnnotationsXmlUpdate.{testMethodName}_Update.icemodel");
            var updatePreview = XmlFactory.CreateModelUpdateStepPreview(Repository);
            // Must be set before UpdateModel runs, since the preview reads it during the update.
            updatePreview.UseAdvancedAnalysis = m_bUseAdvancedAnalysis;
            Repository.ExecuteTransaction(() => updatePreview.UpdateModel(modelUpdate));
            
            // Read after the transaction has completed, so the caller gets the finished list of
            // preview items.
            return updatePreview.Result;
        }

        /// <summary>
        /// Compiles the preview text into an in-memory assembly and runs the generated
        /// UpdateStepsGenerated0 class against this repository. The compile step asserts on errors,
        /// so no update runs if the source does not build.
        /// </summary>
        private void GenerateAndExecuteUpdateSteps(ModelUpdatePreviewResultItem[] changes)
        {
            // Joins the Text of each item with newlines into one source. Two lines are rewritten
            // only on an exact whole-line match: the emitted namespace line becomes "namespace
            // AnnotationsTest", and the class declaration line becomes public. If the preview
            // emits either line with different spacing or wording, it stays unchanged and the type
            // lookup below throws.
            var source = string.Join(Environment.NewLine, changes.Select(item => item.Text)
                .Select(line => line == "namespace #####.#####.BusinessLogic.Setup" ? "namespace AnnotationsTest" : line)
                .Select(line => line == "internal class UpdateStepsGenerated0 : UpdateStepBase" ? "public class UpdateStepsGenerated0 : UpdateStepBase" : line));
            // Uses the CodeDom C# compiler; GenerateInMemory keeps the result as a loaded
            // assembly, and debug information keeps line numbers for the error messages.
            var provider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp");
            System.CodeDom.Compiler.CompilerParameters options = new()
            {
                GenerateExecutable = false,
                GenerateInMemory = true,
                IncludeDebugInformation = true
            };
            // Only three assemblies are referenced: the one holding Enumerable, the one holding
            // UpdateStepBase and the one holding IPackage. Generated code that needs any other
            // assembly fails to compile.
            options.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(Enumerable)).Location);
            options.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(UpdateStepBase)).Location);
            options.ReferencedAssemblies.Add(Assembly.GetAssembly(typeof(IPackage)).Location);
            var results = provider.CompileAssemblyFromSource(options, source);

            // Fails the test before anything runs, listing each compiler error as "Line n: text"
            // on its own line.
            Assert.IsFalse(results.Errors.HasErrors, "Generated code could not be compiled:" + string.Join("", results.Errors.Cast<System.CodeDom.Compiler.CompilerError>().Select(error => $"{Environment.NewLine}Line {error.Line}: {error.ErrorText}")));
            // The throwOnError argument is true, so a missing type throws here instead of
            // returning null.
            var updateStepType = results.CompiledAssembly.GetType("AnnotationsTest.UpdateStepsGenerated0", true);
            // The generated class needs a parameterless constructor for this call.
            object updateSteps = Activator.CreateInstance(updateStepType);
            // Sets the non-public instance field m_pRepository to this test's repository; Update
            // below depends on that field.
            updateStepType.GetField("m_pRepository", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(updateSteps, Repository);

            // Runs the generated Update inside a repository transaction, the same way the import
            // and preview steps run.
            Repository.ExecuteTransaction(((UpdateStepBase)updateSteps).Update);
        }

        /// <summary>
        /// Each cleanup method destroys the whole TestPackage. Every test runs one inside a
        /// transaction as its last statement, so the next test can import the package again.
        /// </summary>
        private void CleanUpCreateAnnotationInstancesTest()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }
        
        private void CleanUpCreateAnnotationInstanceWithAttributeValues()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }
        
        private void CleanUpUpdateAnnotationInstanceWithAttributeValues()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }

        private void CleanUpDeleteAnnotationInstancesTest()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }

        /// <summary>
        /// Checks the description and the StringAttribute of AnnotationObjType on an instance.
        /// TryGetAttrValue must return true, so an unassigned value fails even if the expected
        /// value is empty.
        /// </summary>
        internal static void AssertAnnotationInstance(IObject annotationInstance, string expectedDescription, string expectedValue)
        {
            var hasAttributeValue = annotationInstance.TryGetAttrValue("TestPackage.AnnotationObjType", "StringAttribute", out string valueOfInstance);
            Assert.AreEqual(expectedDescription, annotationInstance.Description);
            Assert.IsTrue(hasAttributeValue);
            Assert.AreEqual(expectedValue, valueOfInstance);
        }

        private void CleanUpUpdateAttributeValuesTest()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }

        private void CleanUpUpdateWithTooFewInstances()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }

        private void CleanUpUpdateWithTooManyInstances()
        {
            Repository.GetPackageByName("TestPackage").Destroy();
        }
        #endregion
    }
}
