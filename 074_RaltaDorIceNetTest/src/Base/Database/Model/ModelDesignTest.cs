/*
 * Tests basic design-model operations, each inside a single transaction: renaming, destroying and
 * recreating packages, subtype checks across an inheritance chain, and the lifecycle of a
 * relationship attribute definition. SetUp does nothing, so each test builds its own package and
 * types.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Model
{
	/// <summary>
	/// Testing implementation of design model.
	/// <em>The transaction IS opened.</em>
	/// </summary>
	/// <since>3.0.2</since>
	[TestFixture ()]
	[Category ("Database")]
	public class ModelDesignTest : DatabaseTestBase
	{
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <since>3.0.2</since>
		public ModelDesignTest()
		{
		}

		[SetUp()]
		protected void SetUp()
		{
		}

		#region Basic Tests

		[Test()]
		public void PackageNamingTest()
		{
			Repository.ExecuteTransaction(() => {
				Repository.CreatePackage("A", "A", "", "1.0.0.0");
				// Each rename must make the package findable under the new name, since the next
				// lookup uses it.
				Repository.GetPackageByName("A").Name = "B";
				Repository.GetPackageByName("B").Name = "C";
				Repository.GetPackageByName("C").Destroy();
				// After the rename chain and Destroy, none of the three names may still be
				// registered.
				Assert.IsFalse(ModelUtils.ExistsPackageName(Repository, "A"), "Package [Name=A] must not exist.");
				Assert.IsFalse(ModelUtils.ExistsPackageName(Repository, "B"), "Package [Name=B] must not exist.");
				Assert.IsFalse(ModelUtils.ExistsPackageName(Repository, "C"), "Package [Name=C] must not exist.");
				// The destroyed names must be free to reuse.
				Repository.CreatePackage("A", "A", "", "1.0.0.0");
				// The assertion below expects this package under "B", so existence is checked
				// against the first argument even though the second one is "C".
				Repository.CreatePackage("B", "C", "", "1.0.0.0");
				Repository.CreatePackage("C", "C", "", "1.0.0.0");
				Assert.IsTrue(ModelUtils.ExistsPackageName(Repository, "A"), "Package [Name=A] must exist.");
				Assert.IsTrue(ModelUtils.ExistsPackageName(Repository, "B"), "Package [Name=B] must exist.");
				Assert.IsTrue(ModelUtils.ExistsPackageName(Repository, "C"), "Package [Name=C] must exist.");
			});
		}
		
		[Test()]
		public void IsSubtypeOfTest()
		{
			Repository.ExecuteTransaction(() => {
				IPackage package = Repository.CreatePackage("P", "P", "", "1.0.0.0");
				IObjType ot1 = Repository.CreateObjType("P.OT1", "OT1", "", false, package);
				IObjType ot2 = Repository.CreateObjType("P.OT2", "OT2", "", false, package);
				IObjType ot3 = Repository.CreateObjType("P.OT3", "OT3", "", false, package);
				ot2.AddSupertype(ot1);
				// OT3 reaches OT1 both directly and through OT2.
				ot3.AddSupertype(ot1);
				ot3.AddSupertype(ot2);
				Assert.IsTrue(ot3.IsSubtypeOf(ot1), "P.OT3 ---> P.OT1");
				Assert.IsTrue(ot3.IsSubtypeOf(ot2), "P.OT3 ---> P.OT2");
				Assert.IsTrue(ot2.IsSubtypeOf(ot1), "P.OT2 ---> P.OT1");
				Assert.IsTrue(ot3.IsSubtypeOf(ot1), "P.OT3 ---> P.OT1");
				// IsSubtypeOf is expected to be strict: a type is not its own subtype.
				Assert.IsFalse(ot1.IsSubtypeOf(ot1), "P.OT1 -/-> P.OT1");
				Assert.IsFalse(ot3.IsSubtypeOf(ot3), "P.OT3 -/-> P.OT3");
				// The relation is directional: a supertype is not a subtype of its subtypes.
				Assert.IsFalse(ot1.IsSubtypeOf(ot3), "P.OT1 -/-> P.OT3");
				Assert.IsFalse(ot1.IsSubtypeOf(ot2), "P.OT1 -/-> P.OT2");
			});
		}

		[Test()]
		public void RelAttrDefMarkedValidTest()
		{
			Repository.ExecuteTransaction(() => {
				IPackage package = Repository.CreatePackage("P", "P", "", "1.0.0.0");
				IAttrType at = Repository.CreateAttrType("P.AT", "AT", "", AttrValueType.String, "", "", package);
				Repository.CreateObjType("P.OT", "OT", "", false, package);
				// Here both relationship ends are given by the name "P.OT" instead of being
				// attached later.
				IRelType rt = Repository.CreateRelType("P.RT", "RT", "", "P.OT", "P.OT", Cardinality.C0_n, Cardinality.C0_n, false, false, package);
				// The returned definition is cast to the concrete class so IsValid can be set.
				var attrDef = (RaltaDor.IceNet.CoreImpl.Model.Database.aqdjsc)rt.CreateAttrDef("A", "A", "", at);
				// Marking a live definition valid keeps it usable.
				attrDef.IsValid = true;
				attrDef.DisplayName = "B";
				// The definition must point back to the very same relationship type and attribute
				// type instances.
				Assert.AreSame(rt, attrDef.RelType);
				Assert.AreSame(at, attrDef.AttrType);
				attrDef.Destroy();
				// Destroy must remove the definition from its relationship type, leaving none.
				Assert.AreEqual(0, rt.GetAttrDefs().Length);
			});
		}

		#endregion
	}
}
