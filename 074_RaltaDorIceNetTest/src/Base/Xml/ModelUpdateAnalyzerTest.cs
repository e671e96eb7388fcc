/*
 * NUnit tests that drive ModelUpdateAnalyzer against an in-process repository and check what it
 * decides about an incoming model. Most tests follow one path. They may first load a starting
 * model into the repository with ReadXmlModel. They then read the incoming model from an .icemodel
 * file as a collection of XmlElement, build an analyzer over the repository, set its flags and
 * call AnalyzeModelUpdate once. Afterwards they query the analyzer: EndModel for package order,
 * AnalyzeTypeAction for the action and permission on one type, and the travel-config and key
 * lookups for attribute types and definitions. Other tests expect AnalyzeModelUpdate itself to
 * throw IceNetXmlException, for cyclic package dependencies or for duplicated types and
 * definitions.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Xml;
using System.Reflection;
using System.Xml;
namespace RaltaDor.IceNet.Test.Base.Xml
{
	/// <summary>
	/// The only state the tests share is m_pRepository, which SetUp fills before each test and
	/// TearDown clears after it. Every test constructs its own ModelUpdateAnalyzer with new, so
	/// flag settings made on one analyzer instance do not carry into the next test.
	/// </summary>
	[TestFixture]
	public class ModelUpdateAnalyzerTest
	{
		/// <summary>
		/// This is the repository the analyzer is constructed over. Scenario tests load their
		/// starting situation into it with ReadXmlModel before they create the analyzer. The
		/// cyclic, acyclic and sort tests leave it exactly as SetUp assigned it.
		/// </summary>
		private IRepository m_pRepository;

		[SetUp]
		protected void SetUp()
		{
			IceNetSdk.GetInProcRepositoryFactory();
			
			// A repository from the in-process factory is assigned here before every test. As a
			// result, the next test does not reach a model loaded by an earlier test's
			// ReadXmlModel call through this field.
			m_pRepository = IceNetSdk.GetInProcRepositoryFactory().CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			// Dropping the reference means the fixture does not hold on to the repository a test
			// has filled once that test is over.
			m_pRepository = null;
		}

		/// <summary>
		/// The incoming model's package dependencies form a cycle, so the analysis is expected to
		/// stop with IceNetXmlException instead of producing results. Only IsImportAndModelCorrect
		/// is set, and no starting model is loaded into the repository.
		/// </summary>
		[Test]
		[Description("")]
		public void CyclicImportModelTest1()
		{
			// ReadXmlModelFile is called on this test assembly with a file name. It returns the
			// model as the ICollection of XmlElement that AnalyzeModelUpdate accepts.
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("cyclic_dependencies_1.icemodel");
			
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer.IsImportAndModelCorrect = true;

			// The third argument is the message NUnit reports when the assertion fails. It is not
			// compared with the exception's own Message, so any IceNetXmlException passes. Another
			// exception type, or no exception at all, fails the test.
			Assert.Throws<IceNetXmlException>(
				delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				},
				"Package dependency structure of incoming data model is cyclic."
			);

		}

		/// <summary>
		/// This test has the same expectation as CyclicImportModelTest1 but uses a second cyclic
		/// model. Here the analyzer is configured before the file is read; reading the file does
		/// not touch the analyzer, so the order of those two steps does not matter.
		/// </summary>
		[Test]
		public void CyclicImportModelTest2()
		{
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer.IsImportAndModelCorrect = true;
			
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("cyclic_dependencies_2.icemodel");

			Assert.Throws<IceNetXmlException>(
				delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				},
				"Package dependency structure of incoming data model is cyclic."
			);

		}

		/// <summary>
		/// This is the acyclic counterpart of the cyclic tests, with all three conversion flags
		/// also set. It does not require a run without exceptions: any exception is caught, and
		/// only its message is examined.
		/// </summary>
		[Test]
		public void AcyclicImportModelTest1()
		{
			// The message stays empty when AnalyzeModelUpdate returns normally, and an empty
			// string satisfies the assertion at the end.
			string errorMessage = "";
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer.IsImportAndModelCorrect = true;
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("acyclic_dependencies_1.icemodel");

			try
			{
				updateAnalyzer.AnalyzeModelUpdate(pModel);
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}

			// The assertion passes if no exception was thrown, or if the thrown exception carries
			// any text other than this exact string. The exception's type is not checked.
			Assert.That(errorMessage, Is.Not.EqualTo("Package dependency structure of incoming import is cyclic."));
		}

		/// <summary>
		/// This runs the same message check on the second acyclic model, with only
		/// IsImportAndModelCorrect set.
		/// </summary>
		[Test]
		public void AcyclicImportModelTest2()
		{
			string errorMessage = "";
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer.IsImportAndModelCorrect = true;
			
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("acyclic_dependencies_2.icemodel");

			try
			{
				updateAnalyzer.AnalyzeModelUpdate(pModel);
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}

			Assert.That(errorMessage, Is.Not.EqualTo("Package dependency structure of incoming import is cyclic."));
		}

		/// <summary>
		/// Checks the order in which AnalyzeModelUpdate leaves the packages of the first acyclic
		/// model in EndModel. Unlike AcyclicImportModelTest1, the call is not wrapped in a try
		/// block, so any exception fails this test.
		/// </summary>
		[Test]
		public void SortPackagesTest1()
		{
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer.IsImportAndModelCorrect = true;
			
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("acyclic_dependencies_1.icemodel");

			updateAnalyzer.AnalyzeModelUpdate(pModel);

			// EndModel is read only after AnalyzeModelUpdate has run. The loop below treats each
			// element as a package that has a Name attribute, and takes the elements in the order
			// EndModel yields them.
			ICollection<XmlElement> endModel = updateAnalyzer.EndModel;
			String orderString = "";
			foreach (XmlElement pPackage in endModel)
			{
				string packageName = pPackage.GetAttribute("Name");
				// Only the last character of each package name goes into the order string, e.g.
				// "RaltaDor.Test.Package4" gives "4". This works only while the test packages are
				// numbered with single digits.
				orderString += packageName.Substring(packageName.Length - 1);
			}

			// The constraints are joined with the | operator, so matching any one of them passes.
			// Taken together they allow packages 4 and 5 first in either order, then 3, 6 and 2 as
			// 3-6-2, 6-2-3 or 6-3-2, with package 1 last in all six. For example, names ending 5,
			// 4, 6, 2, 3, 1 build "546231", which is accepted.
			Assert.That(orderString, Is.EqualTo("453621")
				| Is.EqualTo("543621")
				| Is.EqualTo("456231")
				| Is.EqualTo("546231")
				| Is.EqualTo("456321")
				| Is.EqualTo("546321"));
			
		}

		/// <summary>
		/// This is the order check for the second acyclic model. Unlike SortPackagesTest1, it
		/// accepts exactly one sequence.
		/// </summary>
		[Test]
		public void SortPackagesTest2()
		{
			ModelUpdateAnalyzer updateAnalyzer  = new ModelUpdateAnalyzer(m_pRepository);

			updateAnalyzer.IsImportAndModelCorrect = true;
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("acyclic_dependencies_2.icemodel");

			updateAnalyzer.AnalyzeModelUpdate(pModel);

			ICollection<XmlElement> endModel = updateAnalyzer.EndModel;
			String orderString = "";
			foreach (XmlElement pPackage in endModel)
			{
				string packageName = pPackage.GetAttribute("Name");
				orderString += packageName.Substring(packageName.Length - 1);
			}

			// This requires an exact match: package names ending 5, 3, 6, 1, 2, 4 in that order.
			// Because only the last character is kept, a package numbered 12 would add just "2" to
			// the string.
			Assert.That(orderString, Is.EqualTo("536124"));
		}

		/// <summary>
		/// The starting situation comes from an InitialSituation file loaded into the repository,
		/// and the result file is then analyzed against it. The relation and object conversion
		/// flags are set; the attribute conversion flag is not.
		/// </summary>
		[Test]
		public void RelationTypeTravel()
		{	
			// ReadXmlModel runs before the analyzer is constructed, so the analyzer is built over
			// a repository that already holds the starting model.
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_reltype_removal_simple1_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_reltype_removal_simple1_result.icemodel");
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			// In the scenario tests, the flags are assigned before this single AnalyzeModelUpdate
			// call, and every AnalyzeTypeAction query comes after it.
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// AnalyzeTypeAction takes three arguments: the kind of element, the package name and
			// the qualified type name. Querying the same type under its old and its new package
			// shows both sides of a move.
			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enRelTypeName , "RaltaDor.Test1", "RaltaDor.Test1.RelType1");
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enRelTypeName , "RaltaDor.Test2", "RaltaDor.Test2.RelType1");

			// The moved relation type is expected as an allowed Renamed under its Test1 key, and
			// as Nothing under its Test2 key.
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Renamed));
			Assert.That(result1.ActionAllowed , Is.EqualTo(true));

			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Nothing));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));
	
		}		

		/// <summary>
		/// This is a second relation-type scenario. RelType1 under Test2 is expected as Update, the
		/// new Test2.RelType2 as Add, and Test1.RelType1 as Delete, with all three allowed.
		/// </summary>
		[Test]
		public void RelationTypeTravel2()
		{

			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_reltype_removal_simple2_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_reltype_removal_simple2_result.icemodel");
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Test2", "RaltaDor.Test2.RelType1");
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Test2", "RaltaDor.Test2.RelType2");
			ModelUpdateAnalysisResult result3 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Test1", "RaltaDor.Test1.RelType1");

			// Every query in this test is expected to be allowed. Only UpdateAction separates the
			// three cases.
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Update));
			Assert.That(result1.ActionAllowed , Is.EqualTo(true));

			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));

			Assert.That(result3.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result3.ActionAllowed, Is.EqualTo(true));

		}

		/// <summary>
		/// Object-type travel. Both Test1 object types are expected as Renamed and their Test2
		/// counterparts as Nothing. ObjType3, which is queried only under Test2, is expected as
		/// Update.
		/// </summary>
		[Test]
		public void ObjectTypeTravel()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_travel_simple1_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_travel_simple1_result.icemodel");
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// result3 and result2 are declared out of numeric order. Each variable is still
			// asserted against its own query below; for example, result3 holds Test1.ObjType2.
			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test1", "RaltaDor.Test1.ObjType1");
			ModelUpdateAnalysisResult result3 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test1", "RaltaDor.Test1.ObjType2");
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test2", "RaltaDor.Test2.ObjType1");
			ModelUpdateAnalysisResult result4 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test2", "RaltaDor.Test2.ObjType2");
			ModelUpdateAnalysisResult result5 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test2", "RaltaDor.Test2.ObjType3");

			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Renamed));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));

			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Nothing));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));

			Assert.That(result3.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Renamed));
			Assert.That(result3.ActionAllowed, Is.EqualTo(true));

			Assert.That(result4.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Nothing));
			Assert.That(result4.ActionAllowed, Is.EqualTo(true));

			Assert.That(result5.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Update));
			Assert.That(result5.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// This is the same kind of scenario, but the type names carry no package prefix, so the
		/// queries pass bare names such as ObjType4.
		/// </summary>
		[Test]
		public void ObjectTypeTravelConvNotFollowed()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_travel_convnotfollowed_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_travel_convnotfollowed_result.icemodel");
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// With bare names, the same ObjType4 is expected as Delete in Test1 and as Add in
			// Test2, rather than the Renamed and Nothing pair seen in ObjectTypeTravel.
			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test1", "ObjType4");
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test2", "ObjType4");

			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));


			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));
		
		}

		/// <summary>
		/// All the hierarchy removal tests start from the same InitialSituation file and differ
		/// only in the incoming file. In every one, Supertype1 is expected as Delete, and the
		/// outcome is carried by ActionAllowed.
		/// </summary>
		[Test]
		[Description("Import xml tries to remove Supertype1. Supertype1 can be removed, because Subtype3 was removed, Subtype1 and Subtype2 are not the subtypes of supertype1 any more")]
		public void ObjectTypeRemoveAllowed1()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchy1_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchy1_allowed1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// Supertype1 is queried under package RaltaDor.Test3 with its qualified name. Only
			// this one verdict is checked here.
			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");

			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// This reads the same allowed1 file as ObjectTypeRemoveAllowed1 and adds a second query on
		/// the same analyzer.
		/// </summary>
		[Test]
		[Description("Import xml tries to remove Supertype1. Supertype1 can be removed, because Subtype3 was removed, Subtype1 (was removed) and Subtype2 are not the subtypes of supertype1 any more")]
		public void ObjectTypeRemoveAllowed2()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchy1_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchy1_allowed1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));

			// Subtype1 is expected as an allowed Update, not as Delete, in the analysis of this
			// file.
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Subtype1");

			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Update));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// This uses the hierarchy-with-relation starting model. With the allowed3 file, Supertype1
		/// is expected as an allowed Delete.
		/// </summary>
		[Test]
		[Description("Import xml tries to remove Supertype1. It is allowed since the relation is deleted")]
		public void ObjectTypeRemoveAllowed3()
		{

			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchyrelation_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchyrelation_allowed3.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);


			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// With the notallowed1 file, the action is the same Delete as in the allowed cases. The
		/// action alone therefore does not say whether the removal may go ahead; ActionAllowed has
		/// to be read as well.
		/// </summary>
		[Test]
		[Description("Import xml tries to remove Supertype1. It is not allowed since the Supertype1 has sub types")]
		public void ObjectTypeRemoveNotAllowed1()
		{

			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchy1_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchy1_notallowed1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");

			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			// This false value is the only difference from ObjectTypeRemoveAllowed1's outcome for
			// Supertype1.
			Assert.That(result1.ActionAllowed, Is.EqualTo(false));
		}

		/// <summary>
		/// Two queries run on one analyzer with the notallowed2 file. Supertype1 and Subtype1 are
		/// both expected as Delete with ActionAllowed false.
		/// </summary>
		[Test]
		[Description("Import xml tries to remove Supertype1. Supertype1 is not more a supertype for Subtype2 and Subtype3. Import1 also tries to remove Subtype1 but it is not allowed. Because of it, Supertype1 cannot be removed")]
		public void ObjectTypeRemoveNotAllowed2()
		{

			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchy1_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchy1_notallowed2.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(false));

			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Subtype1");
			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result2.ActionAllowed, Is.EqualTo(false));

		}

			/// <summary>
			/// This is the counterpart of ObjectTypeRemoveAllowed3: same starting model, but the
			/// notallowed3 file. Supertype1 is expected as a Delete that is not allowed.
			/// </summary>
			[Test]
			[Description("Import xml tries to remove Supertype1. It is not allowed since the Supertype1 is referenced by relation...")]
		public void ObjectTypeRemoveNotAllowed3()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_remove_hierarchyrelation_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_remove_hierarchyrelation_notallowed3.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test3", "RaltaDor.Test3.Supertype1");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(false));

		}

		/// <summary>
		/// Attribute types are queried with enAttrTypeName. AttrType1 is expected as Delete in
		/// Test5 and Add in Test6. Probability is expected as Renamed in Test5 and Nothing in
		/// Test6.
		/// </summary>
		[Test]
		[Description("AttrType1 does not travel, because unit has changed. Probability is allowed to travel.")]
		public void AttrTypeTravel()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrtype_simpletest_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrtype_simpletest_travel1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test5", "RaltaDor.Test5.AttrType1");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));

			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test6", "RaltaDor.Test6.AttrType1");
			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));

			ModelUpdateAnalysisResult result3 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test5", "RaltaDor.Test5.Probability");
			Assert.That(result3.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Renamed));
			Assert.That(result3.ActionAllowed, Is.EqualTo(true));

			ModelUpdateAnalysisResult result4 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test6", "RaltaDor.Test6.Probability");
			Assert.That(result4.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Nothing));
			Assert.That(result4.ActionAllowed, Is.EqualTo(true));

			// The two key lookups map a moved attribute type in both directions.
			// GetTravelledTypeKeyForAttrType takes the old key and gives the new one.
			// GetOriginalTypeKeyForAttrType takes the new key and gives the old one.
			MainTypeAnalysisKey res1 = updateAnalyzer2.GetTravelledTypeKeyForAttrType(EnModelElementType.enAttrTypeName, "RaltaDor.Test5", "RaltaDor.Test5.Probability");
			MainTypeAnalysisKey res2 = updateAnalyzer2.GetOriginalTypeKeyForAttrType(EnModelElementType.enAttrTypeName, "RaltaDor.Test6", "RaltaDor.Test6.Probability");

			// Worked example: RaltaDor.Test5.Probability resolves to package RaltaDor.Test6 and
			// type RaltaDor.Test6.Probability. Looking up RaltaDor.Test6.Probability gives back
			// RaltaDor.Test5 and RaltaDor.Test5.Probability.
			Assert.That(res1.mainTypeName, Is.EqualTo("RaltaDor.Test6.Probability"));
			Assert.That(res1.packageName, Is.EqualTo("RaltaDor.Test6"));
			Assert.That(res2.mainTypeName, Is.EqualTo("RaltaDor.Test5.Probability"));
			Assert.That(res2.packageName, Is.EqualTo("RaltaDor.Test5"));
		}		
		
		/// <summary>
		/// This shares its starting model with AttrTypeTravel but reads the removal1 file. Both
		/// queried types are expected as Delete; ActionAllowed is false for Probability and true
		/// for AttrType3.
		/// </summary>
		[Test]
		[Description("Attribute Type Probability cannot be removed. AttrType3 can be removed")]
		public void AttrTypeRemoval()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrtype_simpletest_InitialSituation.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrtype_simpletest_removal1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test5", "RaltaDor.Test5.Probability");
			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(false));

			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Test5", "RaltaDor.Test5.AttrType3");
			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));

			
		}

		/// <summary>
		/// Attribute-definition travel is looked up by the owning type's qualified name and the
		/// attribute name, not through AnalyzeTypeAction. This test also sets
		/// IsAttributesConversionFollowed.
		/// </summary>
		[Test]
		[Description("")]
		public void AttrDefTravel1()
		{

			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrdef_travel_initial_1.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrdef_travel_result_1.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsAttributesConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// IsAttrDefDownTravelConfigContains reports whether the down-travel configuration
			// holds an entry for this type and attribute name.
			// GetTravelledKeyDownTravelConfigContains is called only when that answer is true, and
			// it returns a MainTypeAnalysisKey.
			bool boolRes1 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel1.ListBox", "Name");
			// res1 stays null when boolRes1 is false. In that case the later reads of
			// res1.mainTypeName throw NullReferenceException instead of reporting a failed
			// assertion.
			MainTypeAnalysisKey res1 = null;
			if (boolRes1)
			{
				res1 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel1.ListBox", "Name");
			}


			bool boolRes2 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel1.CheckBox", "Color");
			if (boolRes2)
			{
				updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel1.CheckBox", "Color");
			}

			bool boolRes3 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel1.RadioButton", "Size");
			if (boolRes3)
			{
				updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel1.RadioButton", "Size");
			}

			bool boolRes4 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel1.Button", "Count");
			// res4 is assigned only inside the if. The test expects boolRes4 to be false, so res4
			// should remain null, and that is what is asserted.
			MainTypeAnalysisKey res4 = null;
			if (boolRes4)
			{
				res4 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel1.Button", "Count");
			}

			Assert.That(boolRes1, Is.EqualTo(true));
			// The expected key is built with TestModelManager.CreateMainTypeAnalysisKey from a
			// package name and a qualified type name, then compared field by field. Here
			// ListBox.Name is expected to resolve to RaltaDor.Test.AttrTravel1.Window, which is in
			// the same package.
			Assert.That(res1.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").mainTypeName));
			Assert.That(res1.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").packageName));
			Assert.That(boolRes2, Is.EqualTo(true));
			Assert.That(res1.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").packageName));
			Assert.That(res1.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").mainTypeName));
			Assert.That(boolRes1, Is.EqualTo(true));
			Assert.That(res1.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").packageName));
			Assert.That(res1.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel1", "RaltaDor.Test.AttrTravel1.Window").mainTypeName));
			// Button.Count is expected to have no down-travel entry for the result_1 file.
			Assert.That(boolRes4, Is.EqualTo(false));
			Assert.That(res4, Is.EqualTo(null));
		}

		/// <summary>
		/// This uses the same starting model with the result_2 file. Each down-travel key found is
		/// then passed, with the same attribute name, to IsAttrDefUpTravelConfigContains to confirm
		/// a matching up-travel entry.
		/// </summary>
		[Test]
		[Description("")]
		public void AttrDefTravel2()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrdef_travel_initial_1.icemodel");
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrdef_travel_result_2.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsAttributesConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			bool boolRes1 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel1.ListBox", "Name");
			
			MainTypeAnalysisKey res1 = null;
			if (boolRes1)
			{			
				res1 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel1.ListBox", "Name");
			}

			// The up-travel lookup uses the main type name returned by the down-travel lookup.
			// This step depends on boolRes1 being true; otherwise res1 is null and the test ends
			// with NullReferenceException before any assertion runs.
			bool boolRes2 = updateAnalyzer2.IsAttrDefUpTravelConfigContains(res1.mainTypeName, "Name");

			bool boolRes3 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel3.CheckBox", "Color");
			MainTypeAnalysisKey res3 = null;
			if (boolRes3)
			{
				 res3 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel3.CheckBox", "Color");
			}

			// The same down-then-up pairing is repeated for CheckBox.Color and RadioButton.Size
			// under RaltaDor.Test.AttrTravel3. Each relies on its own bool answer having been
			// true.
			bool boolRes4 = updateAnalyzer2.IsAttrDefUpTravelConfigContains(res3.mainTypeName, "Color");

			bool boolRes5 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel3.RadioButton", "Size");
			MainTypeAnalysisKey res5 = null;
			if (boolRes5)
			{
				res5 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel3.RadioButton", "Size");
			}

			bool boolRes6 = updateAnalyzer2.IsAttrDefUpTravelConfigContains(res5.mainTypeName, "Size");

			bool boolRes7 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.AttrTravel2.Button", "Count");
			MainTypeAnalysisKey res7 = null;
			if (boolRes7)
			{
				res7 = updateAnalyzer2.GetTravelledKeyDownTravelConfigContains("RaltaDor.Test.AttrTravel2.Button", "Count");
			}

			Assert.That(boolRes1, Is.EqualTo(true));
			Assert.That(boolRes2, Is.EqualTo(true));
			// Worked case: ListBox.Name in AttrTravel1 is expected to resolve to
			// RaltaDor.Test.AttrTravel2.Window, a different package. The up-travel configuration
			// for that Window type is expected to hold Name.
			Assert.That(res1.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").mainTypeName));
			Assert.That(res1.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").packageName));
			Assert.That(boolRes3, Is.EqualTo(true));
			Assert.That(boolRes4, Is.EqualTo(true));
			Assert.That(res1.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").packageName));
			Assert.That(res1.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").mainTypeName));
			Assert.That(boolRes5, Is.EqualTo(true));
			Assert.That(boolRes6, Is.EqualTo(true));
			Assert.That(res5.packageName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").packageName));
			Assert.That(res5.mainTypeName, Is.EqualTo(TestModelManager.CreateMainTypeAnalysisKey("RaltaDor.Test.AttrTravel2", "RaltaDor.Test.AttrTravel2.Window").mainTypeName));
			// Button.Count in AttrTravel2 is expected to have no down-travel entry, so res7 is
			// never assigned and stays null.
			Assert.That(boolRes7, Is.EqualTo(false));
			Assert.That(res7, Is.EqualTo(null));
		}

		/// <summary>
		/// Multi-level down case: with the multidown files, no entry for Name is expected, either
		/// down for A or up for B and C. The attribute conversion flag is not set in this test.
		/// </summary>
		[Test]
		public void AttrDefTravelMultiDown()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrdef_travel_multidown_initial.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrdef_travel_multidown_import.icemodel");
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			// The first lookup checks down-travel on A. The other two check up-travel on B and C.
			// All three are expected to be false.
			bool res1 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.A", "Name");
			bool res2 = updateAnalyzer2.IsAttrDefUpTravelConfigContains("RaltaDor.Test.B", "Name");
			bool res3 = updateAnalyzer2.IsAttrDefUpTravelConfigContains("RaltaDor.Test.C", "Name");

			Assert.That(res1, Is.EqualTo(false));
			Assert.That(res2, Is.EqualTo(false));
			Assert.That(res3, Is.EqualTo(false));
		}

		/// <summary>
		/// This mirrors AttrDefTravelMultiDown with the multiup files. Here up-travel is checked on
		/// A and down-travel on B and C, and again every answer is expected to be false.
		/// </summary>
		[Test]
		public void AttrDefTravelMultiUp()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_attrdef_travel_multiup_initial.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrdef_travel_multiup_import.icemodel");
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			bool res1 = updateAnalyzer2.IsAttrDefUpTravelConfigContains("RaltaDor.Test.A", "Name");
			bool res2 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.B", "Name");
			bool res3 = updateAnalyzer2.IsAttrDefDownTravelConfigContains("RaltaDor.Test.C", "Name");

			Assert.That(res1, Is.EqualTo(false));
			Assert.That(res2, Is.EqualTo(false));
			Assert.That(res3, Is.EqualTo(false));
		}

		/// <summary>
		/// This uses the same starting model as ObjectTypeTravelConvNotFollowed, but with a partial
		/// result file. ObjType4 is still expected as an allowed Delete in Test1 and an allowed Add
		/// in Test2.
		/// </summary>
		[Test]
		public void ObjectTypeTravelConvNotFollowedPartialImport()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_objtype_travel_convnotfollowed_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer2 = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_travel_convnotfollowed_partial_result.icemodel");
			updateAnalyzer2.IsObjectsConversionFollowed = true;
			updateAnalyzer2.IsRelationsConversionFollowed = true;
			updateAnalyzer2.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult result1 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test1", "ObjType4");
			ModelUpdateAnalysisResult result2 = updateAnalyzer2.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Test2", "ObjType4");

			Assert.That(result1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(result1.ActionAllowed, Is.EqualTo(true));
			
			Assert.That(result2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(result2.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// These types do not use package-qualified names. Object, relation and attribute types are
		/// all queried by bare name, with the package passed separately.
		/// </summary>
		[Test]
		[Description("Incoming model contains only RaltaDor.Travel.Test1. All main types can be removed from this package")]
		public void MainTypeAddRemoveNamingConvNotFollowed1()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_maintypes_addremove_convnotfollowed_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_maintypes_addremove_convnotfollowed_1.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.AnalyzeModelUpdate(pModel);

			// Only RaltaDor.Travel.Test1 is queried. Each of the four types, across three kinds,
			// is expected as an allowed Delete.
			ModelUpdateAnalysisResult resultObj1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC1");
			ModelUpdateAnalysisResult resultObj2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC2");
			ModelUpdateAnalysisResult resultRel1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Travel.Test1", "RelNC1");
			ModelUpdateAnalysisResult resultAttr1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Travel.Test1", "AttrNC1");
			
			Assert.That(resultObj1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultObj1.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultObj2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultObj2.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultRel1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultRel1.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultAttr1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultAttr1.ActionAllowed, Is.EqualTo(true));
		}

		/// <summary>
		/// This shares its starting model with the other two MainTypeAddRemove tests. The same four
		/// bare names are queried under both packages, eight queries in all.
		/// </summary>
		[Test]
		[Description("Incoming model contains only RaltaDor.Travel.Test2. Main types that are contained in this package have the same names as existing main types in Travel.Test1 package. So they cannot be added.")]
		public void MainTypeAddRemoveNamingConvNotFollowed2()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_maintypes_addremove_convnotfollowed_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_maintypes_addremove_convnotfollowed_2.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult resultObj1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC1");
			ModelUpdateAnalysisResult resultObj2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC2");
			ModelUpdateAnalysisResult resultRel1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Travel.Test1", "RelNC1");
			ModelUpdateAnalysisResult resultAttr1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Travel.Test1", "AttrNC1");
			ModelUpdateAnalysisResult resultObj3 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test2", "ObjNC1");
			ModelUpdateAnalysisResult resultObj4 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test2", "ObjNC2");
			ModelUpdateAnalysisResult resultRel2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Travel.Test2", "RelNC1");
			ModelUpdateAnalysisResult resultAttr2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Travel.Test2", "AttrNC1");

			// The Test1 types are expected as None, which is a different value from the Nothing
			// checked in other tests. ActionAllowed is not asserted for these four.
			Assert.That( resultObj1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.None));
			Assert.That(resultObj2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.None));
			Assert.That(resultRel1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.None));
			Assert.That(resultAttr1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.None));
			
			// The additions in Test2 are refused. Each of the object, relation and attribute types
			// is expected as Add with ActionAllowed false.
			Assert.That(resultObj3.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultObj3.ActionAllowed, Is.EqualTo(false));

			Assert.That(resultObj4.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultObj4.ActionAllowed, Is.EqualTo(false));
			Assert.That(resultRel2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultRel2.ActionAllowed, Is.EqualTo(false));
			
			Assert.That(resultAttr2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultAttr2.ActionAllowed, Is.EqualTo(false));
		}

		/// <summary>
		/// This runs the same eight queries as MainTypeAddRemoveNamingConvNotFollowed2, with the
		/// file for case 3.
		/// </summary>
		[Test]
		[Description("Incoming model contains RaltaDor.Travel.Test1 and RaltaDor.Travel.Test2. MainTypes can be removed from Test1 and be added to Test2")]
		public void MainTypeAddRemoveNamingConvNotFollowed3()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "ana_maintypes_addremove_convnotfollowed_InitialSituation.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_maintypes_addremove_convnotfollowed_3.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.AnalyzeModelUpdate(pModel);

			ModelUpdateAnalysisResult resultObj1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC1");
			ModelUpdateAnalysisResult resultObj2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test1", "ObjNC2");
			ModelUpdateAnalysisResult resultRel1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Travel.Test1", "RelNC1");
			ModelUpdateAnalysisResult resultAttr1 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Travel.Test1", "AttrNC1");
			ModelUpdateAnalysisResult resultObj3 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test2", "ObjNC1");
			ModelUpdateAnalysisResult resultObj4 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enObjTypeName, "RaltaDor.Travel.Test2", "ObjNC2");
			ModelUpdateAnalysisResult resultRel2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enRelTypeName, "RaltaDor.Travel.Test2", "RelNC1");
			ModelUpdateAnalysisResult resultAttr2 = updateAnalyzer.AnalyzeTypeAction(EnModelElementType.enAttrTypeName, "RaltaDor.Travel.Test2", "AttrNC1");

			// The same names are expected to move: an allowed Delete in Test1 and an allowed Add
			// in Test2. This is the opposite of the refused Add in
			// MainTypeAddRemoveNamingConvNotFollowed2.
			Assert.That(resultObj1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultObj1.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultObj2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultObj2.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultRel1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultRel1.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultAttr1.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Delete));
			Assert.That(resultAttr1.ActionAllowed, Is.EqualTo(true));
			
			Assert.That(resultObj3.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultObj3.ActionAllowed, Is.EqualTo(true));

			Assert.That(resultObj4.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultObj4.ActionAllowed, Is.EqualTo(true));
			
			Assert.That(resultRel2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultRel2.ActionAllowed, Is.EqualTo(true));
			
			Assert.That(resultAttr2.UpdateAction, Is.EqualTo(ModelUpdateAnalysisAction.Add));
			Assert.That(resultAttr2.ActionAllowed, Is.EqualTo(true));

		}	

		/// <summary>
		/// The five duplicate tests share one pattern. Each loads dummy_model.icemodel as the
		/// starting situation, sets all three conversion flags, reads an incoming file containing a
		/// repeated element, and expects AnalyzeModelUpdate to throw IceNetXmlException. Only the
		/// file name differs between them.
		/// </summary>
		[Test]
		public void DuplicateRelType()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "dummy_model.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_reltype_duplicate.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			// No failure message is given here, so NUnit reports its default text if a different
			// exception, or none, is thrown.
			Assert.Throws<IceNetXmlException>(delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				}
			);
		}

		/// <summary>
		/// This repeats the pattern with a duplicated object type in the incoming file.
		/// </summary>
		[Test]
		public void DuplicateObjType()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "dummy_model.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_duplicate.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			Assert.Throws<IceNetXmlException>(delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				}
			);
		}

		/// <summary>
		/// This repeats the pattern with a duplicated attribute type in the incoming file.
		/// </summary>
		[Test]
		public void DuplicateAttrType()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "dummy_model.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_attrtype_duplicate.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			Assert.Throws<IceNetXmlException>(delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				}
			);
		}

		/// <summary>
		/// This repeats the pattern with an attribute definition repeated inside one object type.
		/// </summary>
		[Test]
		public void DuplicateAttrDefInObjType()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "dummy_model.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_objtype_attrdef_duplicate.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			Assert.Throws<IceNetXmlException>(delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				}
			);
		}

		/// <summary>
		/// This repeats the pattern with an attribute definition repeated inside one relation type.
		/// </summary>
		[Test]
		public void DuplicateAttrDefInRelType()
		{
			m_pRepository.ReadXmlModel(this.GetType().Assembly, "dummy_model.icemodel");
			ModelUpdateAnalyzer updateAnalyzer = new ModelUpdateAnalyzer(m_pRepository);
			ICollection<XmlElement> pModel = this.GetType().Assembly.ReadXmlModelFile("ana_reltype_attrdef_duplicate.icemodel");
			updateAnalyzer.IsObjectsConversionFollowed = true;
			updateAnalyzer.IsRelationsConversionFollowed = true;
			updateAnalyzer.IsAttributesConversionFollowed = true;

			Assert.Throws<IceNetXmlException>(delegate
				{
					updateAnalyzer.AnalyzeModelUpdate(pModel);
				}
			);
		}

	}




}
