/*
 * Checks that attribute definitions marked with bulk storage, on objects and on relationships,
 * leave a bulk binary record in the database while at least one of them holds a value, and a null
 * record once none does. SetUp builds a fresh model in one transaction before each test. Each test
 * changes attribute values inside ExecuteTransaction and then reads the raw bulk bytes through
 * Repository.Database after that call has returned. Partial-removal tests clear the two bulk
 * attributes one at a time and check the record after each step. GetRelationshipBulk picks the
 * database read that matches the relationship type.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Model
{
	/// <summary>
	/// Testing implementation of repository model (Bulk attributes).
	/// <em>The transaction IS opened.</em>
	/// </summary>
	/// <since>6.0.3</since>
	[TestFixture ()]
	[Category ("Database")]
	public class BulkAttributeTest : DatabaseTestBase
	{

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <since>5.0.0</since>
		public BulkAttributeTest()
		{
		}

		/// <summary>
		/// Every test relies on the package, types and attribute definitions created here, so this
		/// must run before each test.
		/// </summary>
		[SetUp()]
		protected void SetUp()
		{
			Repository.ExecuteTransaction(SetUpModelForAttributeTest);
		}

		#region tests

		[Test()]
		public void ObjectGetSetTest()
		{
			IObject o = null;
			Repository.ExecuteTransaction(() => {
				// OT3 inherits from OT2, which inherits from OT1, so this object carries A1, A2,
				// A3B and A4B, including both bulk definitions.
				o = Repository.GetObjTypeByName("P.OT3").CreateObject(Repository.RootFolder, "O1", "");
				AttrValue[] vals = o.GetAttrValues();
				// set of all values
				for (int i = 0; i < vals.Length; i++) {
					// Marks every value as assigned, bulk ones included, so the write has bulk
					// data to store even though no value was changed.
					vals[i].IsValueAssigned = true;
				}
				o.SetAttrValues(vals);
			});
			byte[] bytes;
			// The read runs outside the transaction, after ExecuteTransaction has returned; bytes
			// stays null when no bulk record exists.
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNotNull(bytes, "Bulk binary data must be available.");
		}

		[Test()]
		public void ObjectGetSetNothingTest()
		{
			IObject o = null;
			OutputText.WriteLine("=== create object ===");
			Repository.ExecuteTransaction(() => {
				o = Repository.GetObjTypeByName("P.OT3")
					.CreateObject(Repository.RootFolder, "O1", "");
				OutputText.WriteLine("=== reading attributes ===");
				AttrValue[] vals = o.GetAttrValues();
				OutputText.WriteLine("=== writing attributes ===");
				// The values are written back exactly as read from a new object, with none marked
				// assigned, and the test expects this to create no bulk record.
				o.SetAttrValues(vals);
			});
			byte[] bytes;
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNull(bytes, "Bulk binary data must be null.");
		}

		[Test()]
		public void ObjectGetSetNothingSingleValueTest()
		{
			IObject o = null;
			OutputText.WriteLine("=== create object ===");
			Repository.ExecuteTransaction(() => {
				o = (IObject) Repository.GetObjTypeByName("P.OT3")
					.CreateObject(Repository.RootFolder, "O1", "");
				OutputText.WriteLine("=== writing attribute ===");
				// A3B is defined on OT1, hence the "P.OT1" qualifier; assigning null is expected
				// to store nothing in bulk.
				o.SetAttrValue("P.OT1", "A3B", null);
			});
			byte[] bytes;
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNull(bytes, "Bulk binary data must be null.");
		}
		
		[Test()]
		public void ObjectPartialRemoveSingleValuesTest()
		{
			IObject o = null;
			
			OutputText.WriteLine("=== Setting all values ===");
			Repository.ExecuteTransaction(() => {
				o = (IObject) Repository.GetObjTypeByName("P.OT3")
											.CreateObject(Repository.RootFolder, "O1", "");
				// An empty string and DateTime.MinValue are not null, so unlike the null on the
				// previous test each counts as a stored value.
				o.SetAttrValue("P.OT1", "A3B", "");
				o.SetAttrValue("P.OT2", "A4B", DateTime.MinValue);
			});
			byte[] bytes;
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNotNull(bytes, "Bulk binary data must be available.");
			
			OutputText.WriteLine("=== Removing A3B bulk value ===");
			Repository.ExecuteTransaction(() => {
				// A4B still holds DateTime.MinValue, so the record must survive with only A3B
				// cleared.
				o.SetAttrValue("P.OT1", "A3B", null);
			});
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNotNull(bytes, "Bulk binary data must be available.");
			
			OutputText.WriteLine("=== Removing A4B bulk value ===");
			Repository.ExecuteTransaction(() => {
				// With both bulk attributes now null, the record is expected to disappear.
				o.SetAttrValue("P.OT2", "A4B", null);
			});
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNull(bytes, "Bulk binary data must be null.");
		}

		[Test()]
		public void ObjectPartialRemoveTest()
		{
			IObject o = null;

			OutputText.WriteLine("=== Setting all values ===");
			Repository.ExecuteTransaction(() => {
				o = Repository.GetObjTypeByName("P.OT3")
										.CreateObject(Repository.RootFolder, "O1", "");
				AttrValue[] vals = o.GetAttrValues();
				// set of all values
				for (int i = 0; i < vals.Length; i++) {
					vals[i].IsValueAssigned = true;
				}
				o.SetAttrValues(vals);
			});
			byte[] bytes;
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNotNull(bytes, "Bulk binary data must be available.");

			OutputText.WriteLine("=== Removing A3B bulk value ===");
			Repository.ExecuteTransaction(() => {
													// Only the A3B entry is passed to SetAttrValues;
													// vals[0] needs the filter to find exactly that
													// definition, and A4B is left as it was, which is
													// why the bulk record must still exist afterwards.
													AttrValue[] vals = o.GetAttrValues()
																.Where(p => 
																	p.AttrDef.Name == "A3B").ToArray();
													// Unassigning, rather than writing null, is the
													// second way this file removes a bulk value.
													vals[0].IsValueAssigned = false;
													o.SetAttrValues(vals);
											});
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNotNull(bytes, "Bulk binary data must be available.");

			OutputText.WriteLine("=== Removing A4B bulk value ===");
			Repository.ExecuteTransaction(() => {
													AttrValue[] vals = o.GetAttrValues()
																.Where(p => 
																	p.AttrDef.Name == "A4B").ToArray();
													vals[0].IsValueAssigned = false;
													o.SetAttrValues(vals);
											});
			Repository.Database.ObjectGetAttrBulk(o.Id, out bytes);
			Assert.IsNull(bytes, "Bulk binary data must be null.");
		}

		[Test()]
		public void RelationshipGetSetTest()
		{
			IRelationship r = null;
			Repository.ExecuteTransaction(() => {
				IObject o1 = Repository.GetObjTypeByName("P.OT1")
					.CreateObject(Repository.RootFolder, "O1", "");
				IObject o2 = Repository.GetObjTypeByName("P.OT2")
					.CreateObject(Repository.RootFolder, "O2", "");
				// RT1 runs from OT1 to OT2 according to SetUp, so o1 and o2 fill those two ends.
				r = Repository.GetRelTypeByName("P.RT1")
					.CreateRelationship(o1, o2, "");
				RelAttrValue[] vals = r.GetAttrValues();
				// set of all values
				for (int i = 0; i < vals.Length; i++) {
					vals[i].IsValueAssigned = true;
				}
				r.SetAttrValues(vals);
			});
			// GetRelationshipBulk is used because the read depends on whether RT1 is extended.
			Assert.IsNotNull(GetRelationshipBulk(r), "Bulk binary data must be available.");
		}

		[Test()]
		public void RelationshipGetSetNothingTest()
		{
			IRelationship r = null;
			OutputText.WriteLine("=== create relationship ===");
			Repository.ExecuteTransaction(() => {
				IObject o1 = Repository.GetObjTypeByName("P.OT1")
					.CreateObject(Repository.RootFolder, "O1", "");
				IObject o2 = Repository.GetObjTypeByName("P.OT2")
					.CreateObject(Repository.RootFolder, "O2", "");
				r = Repository.GetRelTypeByName("P.RT1")
					.CreateRelationship(o1, o2, "");
				OutputText.WriteLine("=== reading attributes ===");
				RelAttrValue[] vals = r.GetAttrValues();
				OutputText.WriteLine("=== writing attributes ===");
				r.SetAttrValues(vals);
			});
			Assert.IsNull(GetRelationshipBulk(r), "Bulk binary data must be null.");
		}

		[Test()]
		public void RelationshipPartialRemoveTest()
		{
			IRelationship r = null;
			
			OutputText.WriteLine("=== Setting all values ===");
			Repository.ExecuteTransaction(() => {
				IObject o1 = Repository.GetObjTypeByName("P.OT1")
									   .CreateObject(Repository.RootFolder, "O1", "");
				IObject o2 = Repository.GetObjTypeByName("P.OT2")
									   .CreateObject(Repository.RootFolder, "O2", "");
				r = Repository.GetRelTypeByName("P.RT1")
							  .CreateRelationship(o1, o2, "");
				RelAttrValue[] vals = r.GetAttrValues();
				// set of all values
				for (int i = 0; i < vals.Length; i++) {
					vals[i].IsValueAssigned = true;
				}
				r.SetAttrValues(vals);
			});
			Assert.IsNotNull(GetRelationshipBulk(r), "Bulk binary data must be available.");
			
			OutputText.WriteLine("=== Removing A3B bulk value ===");
			Repository.ExecuteTransaction(() => {
													// Same single-entry update as the object case: only
													// A3B is unassigned, A4B keeps its value.
													RelAttrValue[] vals = r.GetAttrValues()
															.Where(p => 
																p.AttrDef.Name == "A3B").ToArray();
													vals[0].IsValueAssigned = false;
													r.SetAttrValues(vals);
											});
			Assert.IsNotNull(GetRelationshipBulk(r), "Bulk binary data must be available.");
		
			OutputText.WriteLine("=== Removing A4B bulk value ===");
			Repository.ExecuteTransaction(() => {
													RelAttrValue[] vals = r.GetAttrValues()
															.Where(p => 
																p.AttrDef.Name == "A4B").ToArray();
													vals[0].IsValueAssigned = false;
													r.SetAttrValues(vals);
											});
			// Both bulk values are now unassigned, so no bulk record should remain.
			Assert.IsNull(GetRelationshipBulk(r), "Bulk binary data must be null.");
		}

		#endregion

		#region private methods

		/// <summary>
		/// Returns the raw bulk bytes, or null when none is stored, using the _Xpm read for
		/// relationship types that Repository.IsExtended reports and the plain read otherwise.
		/// </summary>
		private byte[] GetRelationshipBulk(IRelationship r)
		{
			byte[] bytes;
			if (Repository.IsExtended(r.RelType)) {
				Repository.Database.RelationshipGetAttrBulk_Xpm(r.Id, out bytes);
			} else {
				Repository.Database.RelationshipGetAttrBulk(r.Id, out bytes);
			}
			return bytes;
		}

		/// <summary>
		/// Runs inside the transaction started by SetUp; the package, type and definition names
		/// here are the ones the tests look up by string.
		/// </summary>
		private void SetUpModelForAttributeTest()
		{
			IPackage vsPackage = Repository.CreatePackage("P", "P", "", "1.0.0.0");
			IAttrType at1 = Repository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", vsPackage);
			IAttrType at2 = Repository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", vsPackage);
			IAttrType at3B = Repository.CreateAttrType("P.AT3B", "AT3 B", "", AttrValueType.String, "", "", vsPackage);
			IAttrType at4B = Repository.CreateAttrType("P.AT4B", "AT4 B", "", AttrValueType.DateTime, "", "", vsPackage);
			IObjType ot1 = Repository.CreateObjType("P.OT1", "OT1", "", false, vsPackage);
			IObjType ot2 = Repository.CreateObjType("P.OT2", "OT2", "", false, vsPackage);
			IObjType ot3 = Repository.CreateObjType("P.OT3", "OT3", "", false, vsPackage);
			ot2.AddSupertype(ot1);
			ot3.AddSupertype(ot2);
			ot1.CreateAttrDef("A1", "A1", "", at1);
			ot2.CreateAttrDef("A2", "A2", "", at2);
			// Storage type is set on the returned definition; A1 and A2 keep the default storage,
			// so only A3B and A4B are expected in the bulk record.
			ot1.CreateAttrDef("A3B", "A3 B", "", at3B).StorageType = AttrStorageType.Bulk;
			ot2.CreateAttrDef("A4B", "A4 B", "", at4B).StorageType = AttrStorageType.Bulk;
			// Endpoint type names are left empty here; the ends are attached below with
			// AddObjType.
			IRelType rt1 = Repository.CreateRelType("P.RT1", "RT1", "", "", "",
							Cardinality.C0_n, Cardinality.C0_n, false, false, vsPackage);
			rt1.CreateAttrDef("A1", "A1", "", at1);
			rt1.CreateAttrDef("A2", "A2", "", at2);
			// The relationship type repeats the object model's mix: two plain and two bulk
			// attributes over the same attribute types.
			rt1.CreateAttrDef("A3B", "A3 B", "", at3B).StorageType = AttrStorageType.Bulk;
			rt1.CreateAttrDef("A4B", "A4 B", "", at4B).StorageType = AttrStorageType.Bulk;
			rt1.AddObjType(ot1, Direction.From);
			rt1.AddObjType(ot2, Direction.To);
		}

		#endregion

	}
}
