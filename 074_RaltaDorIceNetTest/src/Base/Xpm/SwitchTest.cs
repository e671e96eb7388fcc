/*
 * Tests switching one object type and one relationship type to extended and back again. SetUp
 * builds a small model in a single transaction: package P, three attribute types, three object
 * types joined in a cycle by three relationship types, attribute definitions on OT1 and RT1, nine
 * objects, and three RT1 relationships. Each test turns extension on and indexes the type's
 * attribute definitions in one transaction, then turns extension off in a second one. The teardown
 * inherited from XpmTestBase removes the created types after each test.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Test;
using RaltaDor.IceNet.Test.Base.Database;

using System;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	[TestFixture]
	[Category("Database")]
	public class SwitchTest : XpmTestBase
	{
		/// <summary>
		/// The tests use only the first field of each trio; the other two only give SetUp's model
		/// its shape.
		/// </summary>
		private IAttrType	m_pAttrType1;
		private IAttrType	m_pAttrType2;
		private IAttrType	m_pAttrType3;


		private IObjType	m_pObjType1;
		private IObjType	m_pObjType2;
		private IObjType	m_pObjType3;


		private IRelType	m_pRelType1;
		private IRelType	m_pRelType2;
		private IRelType	m_pRelType3;


		#region Set-up / tear-down
		[SetUp]
		protected void SetUp()
		{
			// Creation order matters here, because each call takes items made earlier as
			// arguments: the package before the types, the types before attribute definitions, and
			// the objects before relationships.
			Repository.ExecuteTransaction(new Transactional(() => {
				#region Create package...
				IPackage 	package = Repository.CreatePackage("P", "P", "", "1.0.0.0");
				#endregion
				#region Create attribute types
				m_pAttrType1	= Repository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", package);
				// AT1 is String while AT2 and AT3 are Real, so the indexing loops in the tests
				// cover both value types.
				m_pAttrType2	= Repository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.Real, "", "", package);
				m_pAttrType3	= Repository.CreateAttrType("P.AT3", "AT3", "", AttrValueType.Real, "", "", package);
				#endregion
				#region Create object types
				m_pObjType1	= Repository.CreateObjType("P.OT1", "OT1", "", false, package);
				m_pObjType2	= Repository.CreateObjType("P.OT2", "OT2", "", false, package);
				m_pObjType3	= Repository.CreateObjType("P.OT3", "OT3", "", false, package);
				#endregion
				#region Create attribute definitions for object types
				// Only OT1 gets attribute definitions, so SwitchObjTypeTest indexes exactly A1, A2
				// and A3.
				m_pObjType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);
				m_pObjType1.CreateAttrDef("A2", "A2", "", m_pAttrType2);
				m_pObjType1.CreateAttrDef("A3", "A3", "", m_pAttrType3);
				#endregion
				#region Create relationship types
				m_pRelType1	= Repository.CreateRelType("P.RT1", "RT1", "", "", "", Cardinality.C1_n, Cardinality.C1_n, false, false, package);
				m_pRelType2	= Repository.CreateRelType("P.RT2", "RT2", "", "", "", Cardinality.C1_n, Cardinality.C1_n, false, false, package);
				m_pRelType3	= Repository.CreateRelType("P.RT3", "RT3", "", "", "", Cardinality.C1_n, Cardinality.C1_n, false, false, package);
				#endregion
				#region Align object types to relationships
				// The From/To pairs form the cycle OT1→OT2→OT3→OT1, so each object type is an
				// endpoint of two relationship types.
				m_pRelType1.AddObjType(m_pObjType1, Direction.From);
				m_pRelType1.AddObjType(m_pObjType2, Direction.To);
				m_pRelType2.AddObjType(m_pObjType2, Direction.From);
				m_pRelType2.AddObjType(m_pObjType3, Direction.To);
				m_pRelType3.AddObjType(m_pObjType3, Direction.From);
				m_pRelType3.AddObjType(m_pObjType1, Direction.To);
				#endregion
				#region Create attribute definitions for relationship types
				// Only RT1 gets attribute definitions, named like OT1's, so SwitchRelTypeTest
				// indexes A1 to A3.
				m_pRelType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);
				m_pRelType1.CreateAttrDef("A2", "A2", "", m_pAttrType2);
				m_pRelType1.CreateAttrDef("A3", "A3", "", m_pAttrType3);
				#endregion
				#region Create objects and relationships
				// Every object is placed in the root folder, and each object type gets three
				// instances.
				IObject o1_1 = m_pObjType1.CreateObject(Repository.RootFolder, "o1_1", "An object");
				IObject o1_2 = m_pObjType1.CreateObject(Repository.RootFolder, "o1_2", "An object");
				IObject o1_3 = m_pObjType1.CreateObject(Repository.RootFolder, "o1_3", "An object");

				IObject o2_1 = m_pObjType2.CreateObject(Repository.RootFolder, "o2_1", "An object");
				IObject o2_2 = m_pObjType2.CreateObject(Repository.RootFolder, "o2_2", "An object");
				IObject o2_3 = m_pObjType2.CreateObject(Repository.RootFolder, "o2_3", "An object");

				IObject o3_1 = m_pObjType3.CreateObject(Repository.RootFolder, "o3_1", "An object");
				IObject o3_2 = m_pObjType3.CreateObject(Repository.RootFolder, "o3_2", "An object");
				IObject o3_3 = m_pObjType3.CreateObject(Repository.RootFolder, "o3_3", "An object");

				// All three relationships link the same pair o1_1→o2_1, so RT1 is switched while
				// it holds duplicate links.
				IRelationship rx1 = m_pRelType1.CreateRelationship(o1_1, o2_1, "A relationship");
				m_pRelType1.CreateRelationship(o1_1, o2_1, "A relationship");
				m_pRelType1.CreateRelationship(o1_1, o2_1, "A relationship");
				#endregion
			}));
		}
		#endregion

		#region Test cases
		/// <summary>
		/// The test has no assertions, so it passes as long as neither transaction throws.
		/// </summary>
		[Test]
		public void SwitchObjTypeTest()
		{
			#region Switch OT1 -> true and extend attributes...
			Repository.ExecuteTransaction(new Transactional(() => {
				s_pLog.Debug("##### Set Extended -> OT1(true)...");

				Repository.SetExtended(m_pObjType1, true);

				// Each definition returned is marked indexed while OT1 is extended, so the later
				// switch back must handle indexed attributes.
				foreach (IAttrDef pAttrDef in m_pObjType1.GetAttrDefs(false))
					Repository.SetIndexed(pAttrDef, true);
			}));
			#endregion
			#region Switch OT1 -> false and remove attribute extensions...
			// The revert runs in its own transaction after the first one has finished.
			Repository.ExecuteTransaction(new Transactional(() => {
				s_pLog.Debug("##### Set Extended -> OT1(false)...");

				Repository.SetExtended(m_pObjType1, false);
			}));
			#endregion
		}

		/// <summary>
		/// Mirrors SwitchObjTypeTest for RT1, the only relationship type with attribute definitions
		/// and with instances.
		/// </summary>
		[Test]
		public void SwitchRelTypeTest()
		{
			#region Switch RT1 -> true and extend attributes...
			Repository.ExecuteTransaction(new Transactional(() => {
				s_pLog.Debug("##### Set Extended -> RT1(true)...");

				Repository.SetExtended(m_pRelType1, true);

				// The loop variable is typed IRelAttrDef, and this overload takes no argument.
				foreach (IRelAttrDef pRelAttrDef in m_pRelType1.GetAttrDefs())
					Repository.SetIndexed(pRelAttrDef, true);
			}));
			#endregion
			#region Switch RT1 -> false and remove attribute extensions...
			Repository.ExecuteTransaction(new Transactional(() => {
				s_pLog.Debug("##### Set Extended -> RT1(false)...");

				Repository.SetExtended(m_pRelType1, false);
			}));
			#endregion
		}
		#endregion
	}
}
