/*
 * Checks reading, writing and clearing of attribute values on objects and relationships, under
 * standard and bulk storage. SetUp builds package P with a String and a DateTime attribute type
 * and a type hierarchy in which OT2 derives from OT1, and OT3 from both OT1 and OT2. It puts A1 on
 * OT1 and A2 on OT2, and marks OT1 and OT2 as extended. Each test runs in its own transaction,
 * finds the types again by name, and may add attribute types and definitions before creating
 * instances. Every test then follows one pattern: assert that the values are absent, set them,
 * assert they are present, change them, check the new values, set them to null, and assert they
 * are absent again.
 */
using System;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
    [TestFixture, Category("Database")]
    public class SetupTest : XpmTestBase
    {
        //-----------------------------------------------------------------------

        [SetUp]
        protected void SetUp()
        {
            // CreateModel keeps no fields. The Do methods find the package and types again by the
            // names given here, so renaming a type on one side alone breaks the lookups.
            Repository.ExecuteTransaction(new Transactional(CreateModel));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void AttributeAssignmentTest()
        {
            Repository.ExecuteTransaction(new Transactional(DoAttributeAssignment));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void AttributeAssignmentBulkTest()
        {
            Repository.ExecuteTransaction(new Transactional(DoAttributeAssignmentBulk));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void AttributeAssignmentRelationshipBulkTest()
        {
            Repository.ExecuteTransaction(new Transactional(DoAttributeAssignmentRelationshipBulk));
        }
        //-----------------------------------------------------------------------

        private void CreateModel()
        {
            IPackage pa = Repository.CreatePackage("P", "P", "", "1.0.0.0");

            IAttrType attrType1 = Repository.CreateAttrType
                            ("P.AT1", "AT1", "", AttrValueType.String, "", "", pa);
            IAttrType attrType2 = Repository.CreateAttrType
                            ("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", pa);

            IObjType objType1 = Repository.CreateObjType("P.OT1", "OT1", "", false, pa);
            IObjType objType2 = Repository.CreateObjType("P.OT2", "OT2", "", false, pa);
            IObjType objType3 = Repository.CreateObjType("P.OT3", "OT3", "", false, pa);

            // OT3 lists OT1 both directly and through OT2, so an OT3 object reaches A1 by two
            // inheritance paths and A2 by one.
            objType2.AddSupertype(objType1);
            objType3.AddSupertype(objType1);
            objType3.AddSupertype(objType2);

            objType1.CreateAttrDef("A1", "A1", "", attrType1);
            objType2.CreateAttrDef("A2", "A2", "", attrType2);

            // Only OT1 and OT2, the types that own attribute definitions, are made extended; OT3
            // is not.
            Repository.SetExtended(objType1, true);
            Repository.SetExtended(objType2, true);
        }
        //-----------------------------------------------------------------------

        private void DoAttributeAssignment()
        {
            // The object is of subtype OT3, which declares no attributes itself. Each value is
            // addressed by the name of the type that declares it plus the attribute name.
            IObjType ot = Repository.GetObjTypeByName("P.OT3");
            IObject obj = ot.CreateObject(Repository.RootFolder, "O1", "");

            string s;
            DateTime dt;

            // On a new object neither value is set, so both lookups return false. The type of each
            // out variable matches the attribute's value type: string for A1 and DateTime for A2.
            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2", out dt));

            obj.SetAttrValue("P.OT1", "A1", "Some value");
            obj.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);

            Assert.IsTrue(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsTrue(obj.TryGetAttrValue("P.OT2", "A2", out dt));

            // Assigning null removes the value rather than storing an empty one, as the false
            // results that follow show.
            obj.SetAttrValue("P.OT1", "A1", null);
            obj.SetAttrValue("P.OT2", "A2", null);

            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2", out dt));
        }
        //-----------------------------------------------------------------------

        private void DoAttributeAssignmentBulk()
        {
            IPackage p = Repository.GetPackageByName("P");
            IAttrType bulkAttrType1 = Repository.CreateAttrType
                            ("P.AT1_B", "AT1 Bulk", "", AttrValueType.String, "", "", p);
            IAttrType bulkAttrType2 = Repository.CreateAttrType
                            ("P.AT2_B", "AT2 Bulk", "", AttrValueType.DateTime, "", "", p);

            IObjType ot1 = Repository.GetObjTypeByName("P.OT1");
            IObjType ot2 = Repository.GetObjTypeByName("P.OT2");
            _ = Repository.GetObjTypeByName("P.OT3");

            // A1_B and A2_B are made bulk on types that SetUp already made extended. The OT3
            // object therefore carries A1 and A2 as created in SetUp, alongside the bulk A1_B and
            // A2_B.
            IAttrDef a1 = ot1.CreateAttrDef("A1_B", "A1 Bulk", "", bulkAttrType1);
            a1.StorageType = AttrStorageType.Bulk;

            IAttrDef a2 = ot2.CreateAttrDef("A2_B", "A2 Bulk", "", bulkAttrType2);
            a2.StorageType = AttrStorageType.Bulk;

            IObjType ot = Repository.GetObjTypeByName("P.OT3");
            IObject obj = ot.CreateObject(Repository.RootFolder, "O1", "");

            string s;
            DateTime dt;

            // All four values start absent, and bulk values are read through the same
            // TryGetAttrValue call as the others.
            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2", out dt));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1_B", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2_B", out dt));

            obj.SetAttrValue("P.OT1", "A1",  "Some value");
            obj.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);
            obj.SetAttrValue("P.OT1", "A1_B", "Some value");
            obj.SetAttrValue("P.OT2", "A2_B", DateTime.UtcNow);

            Assert.IsTrue(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsTrue(obj.TryGetAttrValue("P.OT2", "A2", out dt));
            Assert.IsTrue(obj.TryGetAttrValue("P.OT1", "A1_B", out s));
            Assert.IsTrue(obj.TryGetAttrValue("P.OT2", "A2_B", out dt));

            // The returned values are discarded. The call is placed between each write phase and
            // read phase, so reading all values at once is exercised while values are set, changed
            // and cleared.
            _ = obj.GetAttrValues();

            obj.SetAttrValue("P.OT1", "A1", "Some other value");
            obj.SetAttrValue("P.OT2", "A2", DateTime.UtcNow);
            obj.SetAttrValue("P.OT1", "A1_B", "Some other value");
            obj.SetAttrValue("P.OT2", "A2_B", DateTime.UtcNow);

            _ = obj.GetAttrValues();

            // Only the string values are compared with the expected text. The DateTime values are
            // only checked for presence, since each one is taken from DateTime.UtcNow at the
            // moment it is assigned.
            Assert.IsTrue(obj.TryGetAttrValue("P.OT1", "A1", out s) && s == "Some other value");
            Assert.IsTrue(obj.TryGetAttrValue("P.OT2", "A2", out dt));
            Assert.IsTrue(obj.TryGetAttrValue("P.OT1", "A1_B", out s) && s == "Some other value");
            Assert.IsTrue(obj.TryGetAttrValue("P.OT2", "A2_B", out dt));

            _ = obj.GetAttrValues();

            obj.SetAttrValue("P.OT1", "A1", null);
            obj.SetAttrValue("P.OT2", "A2", null);
            obj.SetAttrValue("P.OT1", "A1_B", null);
            obj.SetAttrValue("P.OT2", "A2_B", null);

            _ = obj.GetAttrValues();

            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2", out dt));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT1", "A1_B", out s));
            Assert.IsFalse(obj.TryGetAttrValue("P.OT2", "A2_B", out dt));
        }
        //-----------------------------------------------------------------------

        private void DoAttributeAssignmentRelationshipBulk()
        {
            IPackage p = Repository.GetPackageByName("P");
            IAttrType bulkAttrType1 = Repository.CreateAttrType
                            ("P.AT1_B", "AT1 Bulk", "", AttrValueType.String, "", "", p);
            IAttrType bulkAttrType2 = Repository.CreateAttrType
                            ("P.AT2_B", "AT2 Bulk", "", AttrValueType.DateTime, "", "", p);

            IObjType ot1 = Repository.GetObjTypeByName("P.OT1");
            IObjType ot2 = Repository.GetObjTypeByName("P.OT2");

            // RT12 links OT1 objects at its From end to OT2 objects at its To end, matching obj1
            // and obj2 as passed to CreateRelationship below.
            IRelType rt = Repository.CreateRelType(
                "P.RT12", "RT 1->2", "", "", "",
                Cardinality.C0_n, Cardinality.C0_n,
                false, false, p);

            rt.AddObjType(ot1, Direction.From);
            rt.AddObjType(ot2, Direction.To);

            // A1 and A2 use the bulk-named attribute types but are set to standard storage; only
            // A1_B and A2_B are bulk. Storage types are fixed here before the relationship type is
            // made extended, which is the reverse of the order used for the object types.
            IRelAttrDef a1 = rt.CreateAttrDef("A1", "A1", "", bulkAttrType1);
            a1.StorageType = AttrStorageType.Standard;

            IRelAttrDef a2 = rt.CreateAttrDef("A2", "A2", "", bulkAttrType2);
            a2.StorageType = AttrStorageType.Standard;

            IRelAttrDef a1b = rt.CreateAttrDef("A1_B", "A1 Bulk", "", bulkAttrType1);
            a1b.StorageType = AttrStorageType.Bulk;

            IRelAttrDef a2b = rt.CreateAttrDef("A2_B", "A2 Bulk", "", bulkAttrType2);
            a2b.StorageType = AttrStorageType.Bulk;

            Repository.SetExtended(rt, true);

            IObjType ot = Repository.GetObjTypeByName("P.OT1");
            IObject obj1 = ot.CreateObject(Repository.RootFolder, "O1", "");

            ot = Repository.GetObjTypeByName("P.OT2");
            IObject obj2 = ot.CreateObject(Repository.RootFolder, "O2", "");

            IRelationship rel = rt.CreateRelationship(obj1, obj2, "");
            string s;
            DateTime dt;

            // Relationship attributes are addressed by attribute name alone, with no declaring
            // type, unlike object attributes.
            Assert.IsFalse(rel.TryGetAttrValue("A1", out s));
            Assert.IsFalse(rel.TryGetAttrValue("A2", out dt));
            Assert.IsFalse(rel.TryGetAttrValue("A1_B", out s));
            Assert.IsFalse(rel.TryGetAttrValue("A2_B", out dt));

            rel.SetAttrValue("A1", "Some value");
            rel.SetAttrValue("A2", DateTime.UtcNow);
            rel.SetAttrValue("A1_B", "Some value");
            rel.SetAttrValue("A2_B", DateTime.UtcNow);

            Assert.IsTrue(rel.TryGetAttrValue("A1", out s));
            Assert.IsTrue(rel.TryGetAttrValue("A2", out dt));
            Assert.IsTrue(rel.TryGetAttrValue("A1_B", out s));
            Assert.IsTrue(rel.TryGetAttrValue("A2_B", out dt));

            _ = rel.GetAttrValues();

            rel.SetAttrValue("A1", "Some other value");
            rel.SetAttrValue("A2", DateTime.UtcNow);
            rel.SetAttrValue("A1_B", "Some other value");
            rel.SetAttrValue("A2_B", DateTime.UtcNow);

            // The snapshot is taken after the second assignment, so it holds "Some other value"
            // for A1 and A1_B. The final checks after SetAttrValues depend on it being taken at
            // this point and not after the values are cleared.
            RelAttrValue[] attrvalues = rel.GetAttrValues();

            Assert.IsTrue(rel.TryGetAttrValue("A1", out s) && s == "Some other value");
            Assert.IsTrue(rel.TryGetAttrValue("A2", out dt));
            Assert.IsTrue(rel.TryGetAttrValue("A1_B", out s) && s == "Some other value");
            Assert.IsTrue(rel.TryGetAttrValue("A2_B", out dt));

            _ = rel.GetAttrValues();

            rel.SetAttrValue("A1", null);
            rel.SetAttrValue("A2", null);
            rel.SetAttrValue("A1_B", null);
            rel.SetAttrValue("A2_B", null);

            _ = rel.GetAttrValues();

            Assert.IsFalse(rel.TryGetAttrValue("A1", out s));
            Assert.IsFalse(rel.TryGetAttrValue("A2", out dt));
            Assert.IsFalse(rel.TryGetAttrValue("A1_B", out s));
            Assert.IsFalse(rel.TryGetAttrValue("A2_B", out dt));

            // Writing the snapshot back after all four values were set to null is expected to
            // restore them in one call, which the last asserts confirm.
            rel.SetAttrValues(attrvalues);

            Assert.IsTrue(rel.TryGetAttrValue("A1", out s) && s == "Some other value");
            Assert.IsTrue(rel.TryGetAttrValue("A2", out dt));
            Assert.IsTrue(rel.TryGetAttrValue("A1_B", out s) && s == "Some other value");
            Assert.IsTrue(rel.TryGetAttrValue("A2_B", out dt));
        }
        //-----------------------------------------------------------------------
    }
}
