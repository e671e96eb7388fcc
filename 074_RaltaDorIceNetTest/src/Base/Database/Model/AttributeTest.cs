/*
 * Tests reading, writing and clearing typed attribute values on repository objects and
 * relationships, using a small type model built before each test. SetUp creates package P with a
 * string and a DateTime attribute type, three object types where OT3 inherits from OT1 and OT2,
 * and attribute definitions A1 on OT1 and A2 on OT2. Each test runs inside one repository
 * transaction and checks that TryGetAttrValue returns false until a value is set, true after, and
 * false again once null is assigned. The checks cover standard storage, Bulk storage and
 * relationship attributes, with GetAttrValues called between rounds of setters.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.Model
{
	/// <summary>
	/// Test class to run a number of attribute tests based on a custom test object model.
	/// </summary>
	[TestFixture, Category("Database")] 
	public class AttributeTest : DatabaseTestBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeTest"/> class.
		/// </summary>
		public AttributeTest() {}
		#endregion

		#region Test Methods
		/// <summary>
		/// Runs before each test and builds the model in one transaction; the tests look up P,
		/// P.OT1, P.OT2 and P.OT3 by name and depend on them existing.
		/// </summary>
		[SetUp]
		protected void SetUp()
		{
			// Create an object model for test purposes
			Repository.ExecuteTransaction(delegate() 
			{
				IPackage p = Repository.CreatePackage("P", "P", "", "1.0.0.0");
				IAttrType at1 = Repository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", p);
				IAttrType at2 = Repository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", p);
				
				IObjType ot1 = Repository.CreateObjType("P.OT1", "OT1", "", false, p);
				IObjType ot2 = Repository.CreateObjType("P.OT2", "OT2", "", false, p);
				IObjType ot3 = Repository.CreateObjType("P.OT3", "OT3", "", false, p);
				// OT3 gets OT1 both directly and through OT2, so an OT3 object carries A1 and A2
				// from two different supertypes.
				ot2.AddSupertype(ot1);
				ot3.AddSupertype(ot1);
				ot3.AddSupertype(ot2);
				
				// A1 is a string attribute declared on OT1 and A2 a DateTime attribute on OT2;
				// neither is declared on OT3 itself.
				ot1.CreateAttrDef("A1", "A1", "", at1);
				ot2.CreateAttrDef("A2", "A2", "", at2);
			});
		}
		
		[Test]
		public void AttributeAssignmentTest() 
		{
			Repository.ExecuteTransaction(delegate() 
			{
				// The object is an OT3, yet each value is addressed by the declaring type's name
				// plus the definition name, e.g. P.OT1 with A1 and P.OT2 with A2.
				IObject o = Repository.GetObjTypeByName("P.OT3").CreateObject(Repository.RootFolder, "O1", "");
				string a;
				DateTime dv;
				// A new object starts with no values, so both lookups must return false before any
				// setter runs.
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2", out dv));
				o.SetAttrValue("P.OT1", "A1", "Some value");
				o.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);				
				Assert.IsTrue(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsTrue(o.TryGetAttrValue("P.OT2", "A2", out dv));				
				// Assigning null removes the value rather than storing an empty one, which the
				// false results below confirm.
				o.SetAttrValue("P.OT1", "A1", null);
				o.SetAttrValue("P.OT2", "A2", null);
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2", out dv));				
			});
		}
		
		[Test]
		public void AttributeAssignmentBulkTest() 
		{
			Repository.ExecuteTransaction(delegate() 
			{
				IPackage p = Repository.GetPackageByName("P");
				// Separate attribute types with _B names are created so the bulk definitions do
				// not share the types behind A1 and A2.
				IAttrType at1 = Repository.CreateAttrType("P.AT1_B", "AT1 Bulk", "", AttrValueType.String, "", "", p);
				IAttrType at2 = Repository.CreateAttrType("P.AT2_B", "AT2 Bulk", "", AttrValueType.DateTime, "", "", p);

				IObjType ot1 = Repository.GetObjTypeByName("P.OT1");
				IObjType ot2 = Repository.GetObjTypeByName("P.OT2");
				IObjType ot3 = Repository.GetObjTypeByName("P.OT3");
				
				IAttrDef ad1 = ot1.CreateAttrDef("A1_B", "A1 Bulk", "", at1);
				// Storage type is set on the definition before any object exists, so the object
				// then holds two standard and two Bulk attributes side by side.
				ad1.StorageType = AttrStorageType.Bulk;
				IAttrDef ad2 = ot2.CreateAttrDef("A2_B", "A2 Bulk", "", at2);
				ad2.StorageType = AttrStorageType.Bulk;
				
				IObject o = Repository.GetObjTypeByName("P.OT3").CreateObject(Repository.RootFolder, "O1", "");
				string a;
				DateTime dv;
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2", out dv));				
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1_B", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2_B", out dv));				
				o.SetAttrValue("P.OT1", "A1", "Some value");
				o.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);
				o.SetAttrValue("P.OT1", "A1_B", "Some value");
				o.SetAttrValue("P.OT2", "A2_B", DateTime.UtcNow);
				Assert.IsTrue(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsTrue(o.TryGetAttrValue("P.OT2", "A2", out dv));				
				Assert.IsTrue(o.TryGetAttrValue("P.OT1", "A1_B", out a));
				Assert.IsTrue(o.TryGetAttrValue("P.OT2", "A2_B", out dv));				
				// The returned array is discarded; the call sits between rounds of setters, and
				// the asserts that follow still expect the newest values.
				o.GetAttrValues();
				o.SetAttrValue("P.OT1", "A1", "Some other value");
				o.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);
				o.SetAttrValue("P.OT1", "A1_B", "Some other value");
				o.SetAttrValue("P.OT2", "A2_B", DateTime.UtcNow);
				o.GetAttrValues();				
				// Only the string values are compared by content; DateTime values come from UtcNow
				// at call time, so those lines only check that a value exists.
				Assert.IsTrue(o.TryGetAttrValue("P.OT1", "A1", out a) && (a == "Some other value"));
				Assert.IsTrue(o.TryGetAttrValue("P.OT2", "A2", out dv));				
				Assert.IsTrue(o.TryGetAttrValue("P.OT1", "A1_B", out a) && (a == "Some other value"));
				Assert.IsTrue(o.TryGetAttrValue("P.OT2", "A2_B", out dv));				
				o.GetAttrValues();
				o.SetAttrValue("P.OT1", "A1", null);
				o.SetAttrValue("P.OT2", "A2", null);
				o.SetAttrValue("P.OT1", "A1_B", null);
				o.SetAttrValue("P.OT2", "A2_B", null);
				o.GetAttrValues();
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2", out dv));				
				Assert.IsFalse(o.TryGetAttrValue("P.OT1", "A1_B", out a));
				Assert.IsFalse(o.TryGetAttrValue("P.OT2", "A2_B", out dv));				
			});
		}

		[Test]
		public void AttributeAssignmentRelationshipBulkTest() 
		{
			Repository.ExecuteTransaction(delegate() 
			{
				IPackage p = Repository.GetPackageByName("P");
				IAttrType at1 = Repository.CreateAttrType("P.AT1_B", "AT1 Bulk", "", AttrValueType.String, "", "", p);
				IAttrType at2 = Repository.CreateAttrType("P.AT2_B", "AT2 Bulk", "", AttrValueType.DateTime, "", "", p);

				IObjType o1 = Repository.GetObjTypeByName("P.OT1");
				IObjType o2 = Repository.GetObjTypeByName("P.OT2");

				// A relationship type from OT1 to OT2 with C0_n cardinality on both ends, carrying
				// its own attribute definitions.
				IRelType rt = Repository.CreateRelType("P.RT12", "RT 1->2", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, p);
				rt.AddObjType(o1, Direction.From);
				rt.AddObjType(o2, Direction.To);

				// Relationship attributes are addressed by name alone, and each of the four
				// definitions gets its storage type set explicitly, Standard included.
				IRelAttrDef ad1 = rt.CreateAttrDef("A1", "A1", "", at1);
				ad1.StorageType = AttrStorageType.Standard;
				IRelAttrDef ad2 = rt.CreateAttrDef("A2", "A2", "", at2);
				ad2.StorageType = AttrStorageType.Standard;
				IRelAttrDef ad1b = rt.CreateAttrDef("A1_B", "A1 Bulk", "", at1);
				ad1b.StorageType = AttrStorageType.Bulk;
				IRelAttrDef ad2b = rt.CreateAttrDef("A2_B", "A2 Bulk", "", at2);
				ad2b.StorageType = AttrStorageType.Bulk;

				IObject left = Repository.GetObjTypeByName("P.OT1").CreateObject(Repository.RootFolder, "O1", "");
				IObject right = Repository.GetObjTypeByName("P.OT2").CreateObject(Repository.RootFolder, "O2", "");
				IRelationship r = rt.CreateRelationship(left, right, "");

				string a;
				DateTime dv;
				Assert.IsFalse(r.TryGetAttrValue("A1", out a));
				Assert.IsFalse(r.TryGetAttrValue("A2", out dv));				
				Assert.IsFalse(r.TryGetAttrValue("A1_B", out a));
				Assert.IsFalse(r.TryGetAttrValue("A2_B", out dv));				
				r.SetAttrValue("A1", "Some value");
				r.SetAttrValue("A2", DateTime.UtcNow);
				r.SetAttrValue("A1_B", "Some value");
				r.SetAttrValue("A2_B", DateTime.UtcNow);
				Assert.IsTrue(r.TryGetAttrValue("A1", out a));
				Assert.IsTrue(r.TryGetAttrValue("A2", out dv));				
				Assert.IsTrue(r.TryGetAttrValue("A1_B", out a));
				Assert.IsTrue(r.TryGetAttrValue("A2_B", out dv));				
				r.GetAttrValues();
				r.SetAttrValue("A1", "Some other value");
				r.SetAttrValue("A2", DateTime.UtcNow);
				r.SetAttrValue("A1_B", "Some other value");
				r.SetAttrValue("A2_B", DateTime.UtcNow);
				// This array is kept as a snapshot holding "Some other value" and the second
				// DateTime values, for the restore step at the end.
				RelAttrValue[] valueArray = r.GetAttrValues();				
				Assert.IsTrue(r.TryGetAttrValue("A1", out a) && (a == "Some other value"));
				Assert.IsTrue(r.TryGetAttrValue("A2", out dv));				
				Assert.IsTrue(r.TryGetAttrValue("A1_B", out a) && (a == "Some other value"));
				Assert.IsTrue(r.TryGetAttrValue("A2_B", out dv));				
				r.GetAttrValues();
				r.SetAttrValue("A1", null);
				r.SetAttrValue("A2", null);
				r.SetAttrValue("A1_B", null);
				r.SetAttrValue("A2_B", null);
				r.GetAttrValues();
				Assert.IsFalse(r.TryGetAttrValue("A1", out a));
				Assert.IsFalse(r.TryGetAttrValue("A2", out dv));				
				Assert.IsFalse(r.TryGetAttrValue("A1_B", out a));
				Assert.IsFalse(r.TryGetAttrValue("A2_B", out dv));				
				// Writing the snapshot back after every value was cleared must bring all four
				// values back, including the string content.
				r.SetAttrValues(valueArray);
				Assert.IsTrue(r.TryGetAttrValue("A1", out a) && (a == "Some other value"));
				Assert.IsTrue(r.TryGetAttrValue("A2", out dv));				
				Assert.IsTrue(r.TryGetAttrValue("A1_B", out a) && (a == "Some other value"));
				Assert.IsTrue(r.TryGetAttrValue("A2_B", out dv));				
			});
		}
		#endregion
	}
}
