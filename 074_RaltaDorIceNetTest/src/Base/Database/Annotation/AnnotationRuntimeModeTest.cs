/*
 * Builds a test model in design mode inside one transaction: an annotation type deriving from
 * Core.Annotation with six value types, each stored three ways (regular, bulk, table), plus an
 * annotated object type and two annotations on it, one filled and one left empty. SetUp then
 * registers a business-object factory, switches the repository to runtime mode and discards the
 * current repository, so each test starts in runtime mode. The tests check read-back values,
 * defaults and IsValueAssigned flags for unassigned attributes, table rows, failing writes in
 * runtime mode and typed access through ITestAnnotation. The two id fields are the only state
 * SetUp hands to the tests.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Sdk.Utils;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture]
	[Category( "Database" )]
	public class AnnotationRuntimeModeTest : DatabaseTestBase
	{
		/// <summary>
		/// Id of annotation1, captured inside SetUp's transaction; tests find this annotation by
		/// comparing Id because both annotations have the same name.
		/// </summary>
		private string m_testAnnotationWithAttributes;
		/// <summary>
		/// Id of annotation2, which gets no attribute values and no table rows, so it is the
		/// baseline for default values and for the empty table.
		/// </summary>
		private string m_testAnnotationWithoutAttributes;

		public AnnotationRuntimeModeTest()
		{
		}

		/// <summary>
		/// NUnit runs this before every test, so each test sees a freshly built model, already
		/// switched to runtime mode.
		/// </summary>
		[SetUp]
		protected void SetUp()
		{
			// Removes annotations.xml from the application directory before the model is built;
			// File.Delete raises no error when the file does not exist.
			File.Delete(PathUtils.GetAbsolutePathRelativeToApplication("annotations.xml"));

			// All model objects and values are created in this one transaction, so the later mode
			// switch sees them together.
			Repository.ExecuteTransaction(() =>
			{
				IPackage modelPackage = Repository.CreatePackage("AnnotationModelPackage", "Test Annotation Model Package");
				// One attribute type per AttrValueType; each is reused three times below, once per
				// storage kind.
				IAttrType attrTypeBool = Repository.CreateAttrType("AttrTypeBool", "Bool Attr Type", "", AttrValueType.Bool, "", "", modelPackage);
				IAttrType attrTypeDate = Repository.CreateAttrType("AttrTypeDate", "Date Attr Type", "", AttrValueType.DateTime, "", "", modelPackage);
				IAttrType attrTypeEnum = Repository.CreateAttrType("AttrTypeEnum", "Enum Attr Type", "", AttrValueType.Enum, "", "", modelPackage);
				IAttrType attrTypeInt = Repository.CreateAttrType("AttrTypeInt", "Int Attr Type", "", AttrValueType.Integer, "", "", modelPackage);
				IAttrType attrTypeReal = Repository.CreateAttrType("AttrTypeReal", "Real Attr Type", "", AttrValueType.Real, "", "", modelPackage);
				IAttrType attrTypeString = Repository.CreateAttrType("AttrTypeString", "String Attr Type", "", AttrValueType.String, "", "", modelPackage);

				// The annotation type gets Core.Annotation as supertype; its name
				// "AnnotationObjType" is the first argument to every GetAttrValue and
				// TryGetAttrValue call in the tests.
				IObjType objTypeAnnotation = Repository.CreateObjType("AnnotationObjType", "Test Annotion Object Type", "", false, modelPackage);
				objTypeAnnotation.AddSupertype(Repository.GetObjTypeByName("Core.Annotation"));
				// Regular attributes keep the default StorageType; the bulk and table ones below
				// set StorageType right after creation.
				IAttrDef regularAttr1 = objTypeAnnotation.CreateAttrDef("RegularBoolAttr", "Regular Bool Attr", "", attrTypeBool);
				IAttrDef regularAttr2 = objTypeAnnotation.CreateAttrDef("RegularDateAttr", "Regular Date Attr", "", attrTypeDate);
				IAttrDef regularAttr3 = objTypeAnnotation.CreateAttrDef("RegularEnumAttr", "Regular Enum Attr", "", attrTypeEnum);
				IAttrDef regularAttr4 = objTypeAnnotation.CreateAttrDef("RegularIntAttr", "Regular Int Attr", "", attrTypeInt);
				IAttrDef regularAttr5 = objTypeAnnotation.CreateAttrDef("RegularRealAttr", "Regular Real Attr", "", attrTypeReal);
				IAttrDef regularAttr6 = objTypeAnnotation.CreateAttrDef("RegularStringAttr", "Regular String Attr", "", attrTypeString);
				// Bulk attributes use the same six value types as the regular ones, so the only
				// difference under test is the storage kind.
				IAttrDef bulkAttr1 = objTypeAnnotation.CreateAttrDef("BulkBoolAttr", "Bulk Bool Attr", "", attrTypeBool);
				bulkAttr1.StorageType = AttrStorageType.Bulk;
				IAttrDef bulkAttr2 = objTypeAnnotation.CreateAttrDef("BulkDateAttr", "Bulk Date Attr", "", attrTypeDate);
				bulkAttr2.StorageType = AttrStorageType.Bulk;
				IAttrDef bulkAttr3 = objTypeAnnotation.CreateAttrDef("BulkEnumAttr", "Bulk Enum Attr", "", attrTypeEnum);
				bulkAttr3.StorageType = AttrStorageType.Bulk;
				IAttrDef bulkAttr4 = objTypeAnnotation.CreateAttrDef("BulkIntAttr", "Bulk Int Attr", "", attrTypeInt);
				bulkAttr4.StorageType = AttrStorageType.Bulk;
				IAttrDef bulkAttr5 = objTypeAnnotation.CreateAttrDef("BulkRealAttr", "Bulk Real Attr", "", attrTypeReal);
				bulkAttr5.StorageType = AttrStorageType.Bulk;
				IAttrDef bulkAttr6 = objTypeAnnotation.CreateAttrDef("BulkStringAttr", "Bulk String Attr", "", attrTypeString);
				bulkAttr6.StorageType = AttrStorageType.Bulk;
				// Table attributes get their values through template rows, not SetAttrValues;
				// TestGetTableAttributeAsRegular expects reading one with GetAttrValue to throw.
				IAttrDef tableAttr1 = objTypeAnnotation.CreateAttrDef("TableBoolAttr", "Table Bool Attr", "", attrTypeBool);
				tableAttr1.StorageType = AttrStorageType.Table;
				IAttrDef tableAttr2 = objTypeAnnotation.CreateAttrDef("TableDateAttr", "Table Date Attr", "", attrTypeDate);
				tableAttr2.StorageType = AttrStorageType.Table;
				IAttrDef tableAttr3 = objTypeAnnotation.CreateAttrDef("TableEnumAttr", "Table Enum Attr", "", attrTypeEnum);
				tableAttr3.StorageType = AttrStorageType.Table;
				IAttrDef tableAttr4 = objTypeAnnotation.CreateAttrDef("TableIntAttr", "Table Int Attr", "", attrTypeInt);
				tableAttr4.StorageType = AttrStorageType.Table;
				IAttrDef tableAttr5 = objTypeAnnotation.CreateAttrDef("TableRealAttr", "Table Real Attr", "", attrTypeReal);
				tableAttr5.StorageType = AttrStorageType.Table;
				IAttrDef tableAttr6 = objTypeAnnotation.CreateAttrDef("TableStringAttr", "Table String Attr", "", attrTypeString);
				tableAttr6.StorageType = AttrStorageType.Table;

				// The annotated type lives in its own package, separate from the annotation model.
				IPackage objModelPackage = Repository.CreatePackage("ModelPackage", "Test Model Package");
				IObjType objType = Repository.CreateObjType("AnnotatedObjType", "Test Annotated Object Type", "", false, objModelPackage);

				// The container package depends on both packages whose types the annotations refer
				// to.
				IPackage annotPackage = Repository.CreatePackage("AnnotationContainerPackage", "Annotation Container Package");
				annotPackage.AddDependency(modelPackage);
				annotPackage.AddDependency(objModelPackage);
				// Both annotations attach to objType under the same name; only their Ids tell them
				// apart, and annotation2 is left without any values.
				IObject annotation1 = objTypeAnnotation.CreateAnnotation(objType, "Test Annotation with Attributes", "", annotPackage);
				IObject annotation2 = objTypeAnnotation.CreateAnnotation(objType, "Test Annotation with Attributes", "", annotPackage);
				// Bulk values differ from the regular ones (13 vs 10013, "bar" vs "100_bar", 2021
				// vs 2121), so a read that mixed up the storage kinds would fail the assertions;
				// integers are passed as long.
				annotation1.SetAttrValues(
					new AttrValue(regularAttr1, true, true),
					new AttrValue(regularAttr3, "Foo", true),
					new AttrValue(regularAttr4, (long)13, true),
					new AttrValue(regularAttr5, 42.5, true),
					new AttrValue(regularAttr6, "bar", true),
					new AttrValue(regularAttr2, new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc), true),
					new AttrValue(bulkAttr1, true, true),
					new AttrValue(bulkAttr3, "100_Foo", true),
					new AttrValue(bulkAttr4, (long)10013, true),
					new AttrValue(bulkAttr5, 10042.5, true),
					new AttrValue(bulkAttr6, "100_bar", true),
					new AttrValue(bulkAttr2, new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc), true)
				);
				// Six template rows; TestGetAssignedTableAttributes expects six columns per row in
				// creation order, Bool, Date, Enum, Int, Real, String.
				List<AttrValue[]> tableAttrValues = new List<AttrValue[]>()
				{
					annotation1.GetTableAttrTemplateRow(),
					annotation1.GetTableAttrTemplateRow(),
					annotation1.GetTableAttrTemplateRow(),
					annotation1.GetTableAttrTemplateRow(),
					annotation1.GetTableAttrTemplateRow(),
					annotation1.GetTableAttrTemplateRow()
				};
				// Only the diagonal is filled: row i sets column i, so row 3 column 3 is
				// TableIntAttr = 13L and every other cell of row 3 stays empty. Each value matches
				// its column's type.
				tableAttrValues[0][0].Value = true;
				tableAttrValues[1][1].Value = new DateTime(1999, 8, 7, 6, 5, 4, DateTimeKind.Utc);
				tableAttrValues[2][2].Value = "FooTable";
				tableAttrValues[3][3].Value = (long)13;
				tableAttrValues[4][4].Value = .25;
				tableAttrValues[5][5].Value = "bartable";
				// Diagonal cells are flagged explicitly; the table test expects exactly these six
				// cells to report IsValueAssigned true and all other cells false.
				tableAttrValues[0][0].IsValueAssigned = true;
				tableAttrValues[1][1].IsValueAssigned = true;
				tableAttrValues[2][2].IsValueAssigned = true;
				tableAttrValues[3][3].IsValueAssigned = true;
				tableAttrValues[4][4].IsValueAssigned = true;
				tableAttrValues[5][5].IsValueAssigned = true;
				// Stores all six rows on annotation1; annotation2 never gets this call.
				annotation1.SetTableAttrValues(tableAttrValues);

				// The fields keep the Ids after the transaction ends, so the tests can find the
				// same objects after the repository is discarded.
				m_testAnnotationWithAttributes = annotation1.Id;
				m_testAnnotationWithoutAttributes = annotation2.Id;
			});

			// Registers CTestAnnotationImplFactory in BOFactories before the mode switch; TestBO
			// later reads annotations through ITestAnnotation.
			BOFactories.Add(new CTestAnnotationImplFactory());

			// Mode is set first and the repository discarded afterwards; every mode change in this
			// file follows this same pair of calls.
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();
		}

		/// <summary>
		/// Passes as long as reading RootFolder after the runtime switch in SetUp throws nothing.
		/// </summary>
		[Test]
		public void TestBootstrap()
		{
			IFolder rootFolder = Repository.RootFolder;
		}

		/// <summary>
		/// Round-trips DateTime.MinValue: it is written in design mode, read in runtime mode, then
		/// the added package is removed in design mode and runtime mode is restored.
		/// </summary>
		[Test]
		public void TestDateHandling()
		{
			// Writing needs design mode; TestFailUpdateInRuntimeMode shows that SetAttrValue in
			// runtime mode throws.
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Design);
			DiscardCurrentRepository();

			// create date instance

			Repository.ExecuteTransaction(() =>
			{
				// The new package depends on AnnotationModelPackage, where AnnotationObjType is
				// defined.
				IPackage dateTestPackage = Repository.CreatePackage("DateTestPackage", "Date Test Package");
				dateTestPackage.AddDependency(Repository.GetPackageByName("AnnotationModelPackage"));

				// Here the annotated element is the package dateTestPackage itself, which is also
				// the container of the annotation.
				IObject dateAnnotation = Repository.GetObjTypeByName("AnnotationObjType")
					.CreateAnnotation(dateTestPackage, "Test Annotation with a date", "", dateTestPackage);
				// DateTime.MinValue is the lowest date value DateTime can hold, the edge case this
				// test checks.
				dateAnnotation.SetAttrValue("AnnotationObjType", "RegularDateAttr", DateTime.MinValue);
			});

			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();

			// Single throws if the package holds no annotation of this type or more than one.
			IObject dateTestAnnot = Repository.GetPackageByName("DateTestPackage")
				.GetAnnotations("AnnotationObjType").Single();
			// The value read in runtime mode must equal DateTime.MinValue exactly.
			Assert.AreEqual(DateTime.MinValue, dateTestAnnot.GetAttrValue("AnnotationObjType", "RegularDateAttr"));

			// Back to design mode so the package and its annotation can be destroyed.
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Design);
			DiscardCurrentRepository();

			// delete date instance

			Repository.ExecuteTransaction(() =>
			{
				// Removes in reverse order of creation: annotations first, then the dependency,
				// then the package.
				IPackage dateTestPackage = Repository.GetPackageByName("DateTestPackage");
				var annotationObjs = dateTestPackage.GetAnnotationObjects();
				foreach (IObject annotationObj in dateTestPackage.GetAnnotations("AnnotationObjType"))
				{
					annotationObj.Destroy();
				}
				dateTestPackage.RemoveDependency(Repository.GetPackageByName("AnnotationModelPackage"));
				dateTestPackage.Destroy();
			});

			// Leaves the repository in runtime mode, the same state SetUp leaves it in.
			RepositoryModeUtils.SetRepositoryMode(Repository, RepositoryMode.Runtime);
			DiscardCurrentRepository();
		}

		/// <summary>
		/// Both annotations are tried, one with stored values and one without; each write inside a
		/// transaction must fail with code 1020.
		/// </summary>
		[Test]
		public void TestFailUpdateInRuntimeMode()
		{
			// AnnotatedObjType's annotations contain both objects created in SetUp; each Single
			// picks one by Id.
			IObject[] allAnnotations = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations();
			IObject annotationWithAttrs =      allAnnotations.Single(a => a.Id == m_testAnnotationWithAttributes);
			IObject annotationWithoutAttrs =   allAnnotations.Single(a => a.Id == m_testAnnotationWithoutAttributes);

			// ThrowsWithCode expects an IceNetRuntimeException carrying code 1020 from the
			// transaction that wraps SetAttrValue.
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(
				() => Repository.ExecuteTransaction(() =>
					annotationWithAttrs.SetAttrValue("AnnotationObjType", "RegularStringAttr", "foo")),
				1020);
			IceAssert.ThrowsWithCode<IceNetRuntimeException>(
				() => Repository.ExecuteTransaction(() =>
					annotationWithoutAttrs.SetAttrValue("AnnotationObjType", "RegularStringAttr", "foo")),
				1020);
		}


		/// <summary>
		/// Checks three read paths for regular attributes: untyped GetAttrValue, typed
		/// TryGetAttrValue, and the GetAttrValues list.
		/// </summary>
		[Test]
		public void TestGetAssignedRegularAttributes()
		{
			IObject annotation = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations().Single(a => a.Id == m_testAnnotationWithAttributes);

			Assert.AreEqual(true, annotation.GetAttrValue("AnnotationObjType", "RegularBoolAttr"));
			Assert.AreEqual("Foo", annotation.GetAttrValue("AnnotationObjType", "RegularEnumAttr"));
			// NUnit compares numeric values across types, so the int 13 matches the long stored in
			// SetUp.
			Assert.AreEqual(13, annotation.GetAttrValue("AnnotationObjType", "RegularIntAttr"));
			Assert.AreEqual(42.5, annotation.GetAttrValue("AnnotationObjType", "RegularRealAttr"));
			Assert.AreEqual("bar", annotation.GetAttrValue("AnnotationObjType", "RegularStringAttr"));
			Assert.AreEqual(new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc), annotation.GetAttrValue("AnnotationObjType", "RegularDateAttr"));

			bool valueTypeBool;
			// TryGetAttrValue returns true for each assigned attribute and writes the value into
			// the typed out variable.
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularBoolAttr", out valueTypeBool));
			string valueTypeEnum;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularEnumAttr", out valueTypeEnum));
			long valueTypeInt;
			// The out type for Integer attributes is long, matching the (long)13 written in SetUp.
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularIntAttr", out valueTypeInt));
			double valueTypeReal;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularRealAttr", out valueTypeReal));
			string valueTypeString;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularStringAttr", out valueTypeString));
			DateTime valueTypeDate;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "RegularDateAttr", out valueTypeDate));

			Assert.AreEqual(true, valueTypeBool);
			Assert.AreEqual("Foo", valueTypeEnum);
			Assert.AreEqual(13, valueTypeInt);
			Assert.AreEqual(42.5, valueTypeReal);
			Assert.AreEqual("bar", valueTypeString);
			Assert.AreEqual(new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc), valueTypeDate);

			// Builds a dictionary keyed by attribute name; ToDictionary throws if two entries
			// share a name.
			var attrDic = annotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
			// 12 = 6 regular + 6 bulk values; the six table attributes are not part of
			// GetAttrValues.
			Assert.AreEqual(12, attrDic.Count);
			Assert.AreEqual(true, attrDic["RegularBoolAttr"].Value);
			Assert.AreEqual("Foo", attrDic["RegularEnumAttr"].Value);
			Assert.AreEqual(13, attrDic["RegularIntAttr"].Value);
			Assert.AreEqual(42.5, attrDic["RegularRealAttr"].Value);
			Assert.AreEqual("bar", attrDic["RegularStringAttr"].Value);
			Assert.AreEqual(new DateTime(2021, 2, 3, 4, 5, 6, DateTimeKind.Utc), attrDic["RegularDateAttr"].Value);
		}

		/// <summary>
		/// Unassigned attributes read as type defaults: false, "", 0, 0.0, "" and new DateTime();
		/// TryGetAttrValue returns false yet still gives the out variable those defaults.
		/// </summary>
		[Test]
		public void TestGetUnassignedRegularAttributes()
		{
			IObjType objType = Repository.GetObjTypeByName("AnnotatedObjType");
			var annotations = objType.GetAnnotations();
			IObject annotation = objType.GetAnnotations().Single(a => a.Id == m_testAnnotationWithoutAttributes);

			Assert.AreEqual(false, annotation.GetAttrValue("AnnotationObjType", "RegularBoolAttr"));
			Assert.AreEqual("", annotation.GetAttrValue("AnnotationObjType", "RegularEnumAttr"));
			Assert.AreEqual(0, annotation.GetAttrValue("AnnotationObjType", "RegularIntAttr"));
			Assert.AreEqual(0.0, annotation.GetAttrValue("AnnotationObjType", "RegularRealAttr"));
			Assert.AreEqual("", annotation.GetAttrValue("AnnotationObjType", "RegularStringAttr"));
			// new DateTime() is 0001-01-01 00:00:00, the same ticks as DateTime.MinValue.
			Assert.AreEqual(new DateTime(), annotation.GetAttrValue("AnnotationObjType", "RegularDateAttr"));

			bool valueTypeBool;
			// A false result means unassigned, not a read error; the out values are checked below.
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularBoolAttr", out valueTypeBool));
			string valueTypeEnum;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularEnumAttr", out valueTypeEnum));
			long valueTypeInt;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularIntAttr", out valueTypeInt));
			double valueTypeReal;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularRealAttr", out valueTypeReal));
			string valueTypeString;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularStringAttr", out valueTypeString));
			DateTime valueTypeDate;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "RegularDateAttr", out valueTypeDate));

			Assert.AreEqual(false, valueTypeBool);
			Assert.AreEqual("", valueTypeEnum);
			Assert.AreEqual(0, valueTypeInt);
			Assert.AreEqual(0.0, valueTypeReal);
			Assert.AreEqual("", valueTypeString);
			Assert.AreEqual(new DateTime(), valueTypeDate);

			// No count is asserted here; only the six regular entries are checked.
			var attrDic = annotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
			Assert.AreEqual(false, attrDic["RegularBoolAttr"].Value);
			Assert.AreEqual("", attrDic["RegularEnumAttr"].Value);
			Assert.AreEqual(0, attrDic["RegularIntAttr"].Value);
			Assert.AreEqual(0.0, attrDic["RegularRealAttr"].Value);
			Assert.AreEqual("", attrDic["RegularStringAttr"].Value);
			Assert.AreEqual(new DateTime(), attrDic["RegularDateAttr"].Value);
			// Each entry in the list reports IsValueAssigned false, matching the false
			// TryGetAttrValue results above.
			Assert.IsFalse(attrDic["RegularBoolAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["RegularEnumAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["RegularIntAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["RegularRealAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["RegularStringAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["RegularDateAttr"].IsValueAssigned);
		}

		/// <summary>
		/// Same three read paths as the regular test, for the bulk values set in SetUp.
		/// </summary>
		[Test]
		public void TestGetAssignedBulkAttributes()
		{
			IObject annotation = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations().Single(a => a.Id == m_testAnnotationWithAttributes);

			Assert.AreEqual(true, annotation.GetAttrValue("AnnotationObjType", "BulkBoolAttr"));
			Assert.AreEqual("100_Foo", annotation.GetAttrValue("AnnotationObjType", "BulkEnumAttr"));
			// 10013 is the long written to BulkIntAttr; NUnit's numeric comparison lets an int
			// literal match.
			Assert.AreEqual(10013, annotation.GetAttrValue("AnnotationObjType", "BulkIntAttr"));
			Assert.AreEqual(10042.5, annotation.GetAttrValue("AnnotationObjType", "BulkRealAttr"));
			Assert.AreEqual("100_bar", annotation.GetAttrValue("AnnotationObjType", "BulkStringAttr"));
			Assert.AreEqual(new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc), annotation.GetAttrValue("AnnotationObjType", "BulkDateAttr"));

			bool valueTypeBool;
			// TryGetAttrValue reports true for bulk attributes just as for regular ones.
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkBoolAttr", out valueTypeBool));
			string valueTypeEnum;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkEnumAttr", out valueTypeEnum));
			long valueTypeInt;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkIntAttr", out valueTypeInt));
			double valueTypeReal;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkRealAttr", out valueTypeReal));
			string valueTypeString;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkStringAttr", out valueTypeString));
			DateTime valueTypeDate;
			Assert.IsTrue(annotation.TryGetAttrValue("AnnotationObjType", "BulkDateAttr", out valueTypeDate));

			Assert.AreEqual(true, valueTypeBool);
			Assert.AreEqual("100_Foo", valueTypeEnum);
			Assert.AreEqual(10013, valueTypeInt);
			Assert.AreEqual(10042.5, valueTypeReal);
			Assert.AreEqual("100_bar", valueTypeString);
			Assert.AreEqual(new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc), valueTypeDate);

			// Bulk entries appear in GetAttrValues alongside the regular ones.
			var attrDic = annotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
			Assert.AreEqual(true, attrDic["BulkBoolAttr"].Value);
			Assert.AreEqual("100_Foo", attrDic["BulkEnumAttr"].Value);
			Assert.AreEqual(10013, attrDic["BulkIntAttr"].Value);
			Assert.AreEqual(10042.5, attrDic["BulkRealAttr"].Value);
			Assert.AreEqual("100_bar", attrDic["BulkStringAttr"].Value);
			Assert.AreEqual(new DateTime(2121, 2, 3, 4, 5, 6, DateTimeKind.Utc), attrDic["BulkDateAttr"].Value);
		}

		/// <summary>
		/// Unassigned bulk attributes give the same defaults and false flags as unassigned regular
		/// ones.
		/// </summary>
		[Test]
		public void TestGetUnassignedBulkAttributes()
		{
			IObjType objType = Repository.GetObjTypeByName("AnnotatedObjType");
			var annotations = objType.GetAnnotations();
			IObject annotation = objType.GetAnnotations().Single(a => a.Id == m_testAnnotationWithoutAttributes);

			// The default for each value type is the same whether the attribute is stored regular
			// or bulk.
			Assert.AreEqual(false, annotation.GetAttrValue("AnnotationObjType", "BulkBoolAttr"));
			Assert.AreEqual("", annotation.GetAttrValue("AnnotationObjType", "BulkEnumAttr"));
			Assert.AreEqual(0, annotation.GetAttrValue("AnnotationObjType", "BulkIntAttr"));
			Assert.AreEqual(0.0, annotation.GetAttrValue("AnnotationObjType", "BulkRealAttr"));
			Assert.AreEqual("", annotation.GetAttrValue("AnnotationObjType", "BulkStringAttr"));
			Assert.AreEqual(new DateTime(), annotation.GetAttrValue("AnnotationObjType", "BulkDateAttr"));

			bool valueTypeBool;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkBoolAttr", out valueTypeBool));
			string valueTypeEnum;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkEnumAttr", out valueTypeEnum));
			long valueTypeInt;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkIntAttr", out valueTypeInt));
			double valueTypeReal;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkRealAttr", out valueTypeReal));
			string valueTypeString;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkStringAttr", out valueTypeString));
			DateTime valueTypeDate;
			Assert.IsFalse(annotation.TryGetAttrValue("AnnotationObjType", "BulkDateAttr", out valueTypeDate));

			Assert.AreEqual(false, valueTypeBool);
			Assert.AreEqual("", valueTypeEnum);
			Assert.AreEqual(0, valueTypeInt);
			Assert.AreEqual(0.0, valueTypeReal);
			Assert.AreEqual("", valueTypeString);
			Assert.AreEqual(new DateTime(), valueTypeDate);

			// Builds the same name-keyed dictionary as the regular test; only the six bulk entries
			// are checked.
			var attrDic = annotation.GetAttrValues().ToDictionary(kv => kv.AttrDef.Name);
			Assert.AreEqual(false, attrDic["BulkBoolAttr"].Value);
			Assert.AreEqual("", attrDic["BulkEnumAttr"].Value);
			Assert.AreEqual(0, attrDic["BulkIntAttr"].Value);
			Assert.AreEqual(0.0, attrDic["BulkRealAttr"].Value);
			Assert.AreEqual("", attrDic["BulkStringAttr"].Value);
			Assert.AreEqual(new DateTime(), attrDic["BulkDateAttr"].Value);
			// IsValueAssigned stays false for every bulk attribute of annotation2.
			Assert.IsFalse(attrDic["BulkBoolAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["BulkEnumAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["BulkIntAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["BulkRealAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["BulkStringAttr"].IsValueAssigned);
			Assert.IsFalse(attrDic["BulkDateAttr"].IsValueAssigned);
		}

		/// <summary>
		/// Reads back the six diagonal rows written in SetUp.
		/// </summary>
		[Test]
		public void TestGetAssignedTableAttributes()
		{
			IObject annotation = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations().Single(a => a.Id == m_testAnnotationWithAttributes);
			// GetTableAttrValues returns one AttrValue array per stored row.
			List<AttrValue[]> tableAttrValues = annotation.GetTableAttrValues();

			// One row per template row added in SetUp.
			Assert.AreEqual(6, tableAttrValues.Count);
			string[] expectedAttrNames = new string[] { "TableBoolAttr", "TableDateAttr", "TableEnumAttr", "TableIntAttr", "TableRealAttr", "TableStringAttr" };
			// Every cell must carry its column's attribute name, and every off-diagonal cell must
			// be unassigned; for example row 0 column 1 is TableDateAttr with no value.
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					AttrValue attrValue = tableAttrValues[i][j];
					Assert.AreEqual(expectedAttrNames[j], attrValue.AttrDef.Name);
					if (i != j)
					{
						Assert.IsFalse(attrValue.IsValueAssigned);
					}
				}
			}
			// Diagonal values must match what SetUp wrote, with the integer compared as (long)13.
			Assert.AreEqual(true, tableAttrValues[0][0].Value);
			Assert.AreEqual(new DateTime(1999, 8, 7, 6, 5, 4, DateTimeKind.Utc), tableAttrValues[1][1].Value);
			Assert.AreEqual("FooTable", tableAttrValues[2][2].Value);
			Assert.AreEqual((long)13, tableAttrValues[3][3].Value);
			Assert.AreEqual(0.25, tableAttrValues[4][4].Value);
			Assert.AreEqual("bartable", tableAttrValues[5][5].Value);

			// Diagonal cells must keep the IsValueAssigned flags set in SetUp.
			Assert.IsTrue(tableAttrValues[0][0].IsValueAssigned);
			Assert.IsTrue(tableAttrValues[1][1].IsValueAssigned);
			Assert.IsTrue(tableAttrValues[2][2].IsValueAssigned);
			Assert.IsTrue(tableAttrValues[3][3].IsValueAssigned);
			Assert.IsTrue(tableAttrValues[4][4].IsValueAssigned);
			Assert.IsTrue(tableAttrValues[5][5].IsValueAssigned);
		}

		/// <summary>
		/// annotation2 never received SetTableAttrValues, so its row list is empty rather than
		/// null.
		/// </summary>
		[Test]
		public void TestGetUnassignedTableAttributes()
		{
			IObject annotation = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations().Single(a => a.Id == m_testAnnotationWithoutAttributes);
			List<AttrValue[]> tableAttrValues = annotation.GetTableAttrValues();
			Assert.IsEmpty(tableAttrValues);
		}

		/// <summary>
		/// Reading a table attribute through the single-value GetAttrValue must throw
		/// ModelException with code 2808.
		/// </summary>
		[Test]
		public void TestGetTableAttributeAsRegular()
		{
			IObjType objType = Repository.GetObjTypeByName("AnnotatedObjType");
			IObject annotation = objType.GetAnnotations().Single(a => a.Id == m_testAnnotationWithAttributes);
			IceAssert.ThrowsWithCode<ModelException>(
				() => annotation.GetAttrValue("AnnotationObjType", "TableStringAttr"),
				2808);
		}

		/// <summary>
		/// Reads both annotations through the typed ITestAnnotation interface.
		/// </summary>
		[Test]
		public void TestBO()
		{
			// The generic GetAnnotations filters by annotation type name and returns typed
			// objects.
			ITestAnnotation[] objectWithAttrs = Repository.GetObjTypeByName("AnnotatedObjType").GetAnnotations<ITestAnnotation>("AnnotationObjType");

			ITestAnnotation annotation1 = objectWithAttrs.Single(x => x.Id == m_testAnnotationWithAttributes);
			ITestAnnotation annotation2 = objectWithAttrs.Single(x => x.Id == m_testAnnotationWithoutAttributes);

			// The RegularStringAttr property gives "bar" for the filled annotation and "" for the
			// empty one, the same values GetAttrValue returns.
			Assert.AreEqual("bar", annotation1.RegularStringAttr);
			Assert.AreEqual("", annotation2.RegularStringAttr);
		}
	}
}
