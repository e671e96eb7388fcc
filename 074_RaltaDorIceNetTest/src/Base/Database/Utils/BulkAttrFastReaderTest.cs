/*
 * Exercises BulkAttrFastReader on a small schema where one object type and one relationship type
 * carry the same mix of standard and bulk string attributes, plus one bulk integer attribute.
 * SetUp builds that schema before each test. Each test then creates instances with differing bulk
 * values, collects their ids and passes them with the bulk attribute definitions to GetAttrValues.
 * The returned values are not inspected, so a test fails only if the read throws. The object and
 * relationship tests mirror each other, so both id kinds go through the same call with the same
 * value patterns.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Utils
{
    [TestFixture]
    [Category("Database")]
    public class BulkAttrFastReaderTest : DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
            // All schema elements are created in one ExecuteTransaction call, and the tests later
            // look them up by name.
            Repository.ExecuteTransaction(delegate()
            {
                IPackage package = Repository.CreatePackage("P", "P", "", "1.0.0.0");
                IAttrType at1_normal = Repository.CreateAttrType("P.AT1", "AT1 Normal", "", AttrValueType.String, "", "", package);
                IAttrType at1_bulk = Repository.CreateAttrType("P.AT1_B", "AT1 Bulk", "", AttrValueType.String, "", "", package);
                IAttrType at2_normal = Repository.CreateAttrType("P.AT2", "AT2 Normal", "", AttrValueType.String, "", "", package);
                IAttrType at3_bulk = Repository.CreateAttrType("P.AT3_B", "AT3 Bulk", "", AttrValueType.String, "", "", package);
                IAttrType at4_normal = Repository.CreateAttrType("P.AT4", "AT4 Normal", "", AttrValueType.String, "", "", package);
                // This is the only attribute type here with Integer values, and it is stored as
                // bulk below, so each read mixes a non-string bulk type with string ones.
                IAttrType at4_bulk = Repository.CreateAttrType("P.AT4_B", "AT4 Bulk No String", "", AttrValueType.Integer, "", "", package);

                IObjType ot1 = Repository.CreateObjType("P.OT1", "OT1", "", false, package);
                // Both ends of this relationship type are P.OT1 with zero-to-many cardinality.
                // AddObjType below registers OT1 for the From and To directions, and the
                // relationship test links an object to itself.
                IRelType rt1 = Repository.CreateRelType("P.RT1", "R1 RelTable", "", "P.OT1", "P.OT1", Cardinality.C0_n, Cardinality.C0_n, false, false, package);

                // Standard and bulk definitions are interleaved on the same type, and the tests
                // request only the bulk ones: A1Bulk, A3Bulk and A4Bulk. StorageType is set on
                // each definition right after it is created.
                ot1.CreateAttrDef("A1", "A1", "", at1_normal).StorageType = AttrStorageType.Standard;
                ot1.CreateAttrDef("A1Bulk", "A2 Bulk", "", at1_bulk).StorageType = AttrStorageType.Bulk;
                ot1.CreateAttrDef("A2", "A2", "", at2_normal).StorageType = AttrStorageType.Standard;
                ot1.CreateAttrDef("A3Bulk", "A3 Bulk", "", at3_bulk).StorageType = AttrStorageType.Bulk;
                ot1.CreateAttrDef("A4", "A4", "", at4_normal).StorageType = AttrStorageType.Standard;
                ot1.CreateAttrDef("A4Bulk", "A4 Bulk", "", at4_bulk).StorageType = AttrStorageType.Bulk;

                // The relationship type gets the same six definitions under the same names, so
                // both tests can use identical lookups.
                rt1.CreateAttrDef("A1", "A1", "", at1_normal).StorageType = AttrStorageType.Standard;
                rt1.CreateAttrDef("A1Bulk", "A2 Bulk", "", at1_bulk).StorageType = AttrStorageType.Bulk;
                rt1.CreateAttrDef("A2", "A2", "", at2_normal).StorageType = AttrStorageType.Standard;
                rt1.CreateAttrDef("A3Bulk", "A3 Bulk", "", at3_bulk).StorageType = AttrStorageType.Bulk;
                rt1.CreateAttrDef("A4", "A4", "", at4_normal).StorageType = AttrStorageType.Standard;
                rt1.CreateAttrDef("A4Bulk", "A4 Bulk", "", at4_bulk).StorageType = AttrStorageType.Bulk;
                rt1.AddObjType(ot1, Direction.From);
                rt1.AddObjType(ot1, Direction.To);
            });
        }

        [Test]
        public void SimpleRelationshipTest()
        {
            IObjType ot1 = Repository.GetObjTypeByName("P.OT1");
            IRelType rt1 = Repository.GetRelTypeByName("P.RT1");
            // The array is filled inside the transaction delegate and read after it, so the
            // relationship ids are still reachable when the reader runs outside the transaction.
            IRelationship[] rels = new IRelationship[4];
            Repository.ExecuteTransaction(delegate()
            {
                IObject object1 = ot1.CreateObject(Repository.RootFolder, "Obj1", "");
                // The values cover a repeated string ("Bla" on every A1Bulk) and distinct strings
                // for A3Bulk. Only rels[2] gets an integer on A4Bulk, and rels[3] gets no bulk
                // values, so the read meets both set and unset attributes.
                rels[0] = rt1.CreateRelationship(object1, object1, "");
                rels[0].SetAttrValue(rt1.GetAttrDefByName("A1Bulk"), "Bla");
                rels[0].SetAttrValue(rt1.GetAttrDefByName("A3Bulk"), "Bla");
                rels[1] = rt1.CreateRelationship(object1, object1, "");
                rels[1].SetAttrValue(rt1.GetAttrDefByName("A1Bulk"), "Bla");
                rels[1].SetAttrValue(rt1.GetAttrDefByName("A3Bulk"), "Blubb");
                rels[2] = rt1.CreateRelationship(object1, object1, "");
                rels[2].SetAttrValue(rt1.GetAttrDefByName("A1Bulk"), "Bla");
                rels[2].SetAttrValue(rt1.GetAttrDefByName("A3Bulk"), "Blubb1234");
                rels[2].SetAttrValue(rt1.GetAttrDefByName("A4Bulk"), 1234L);
                rels[3] = rt1.CreateRelationship(object1, object1, "");
            });

            // The reader is built only after the transaction that wrote the values has returned.
            BulkAttrFastReader bulkAttrFastReader = new BulkAttrFastReader(Repository);
            IRelAttrDef[] attrDefs = new IRelAttrDef[] 
            {
                rt1.GetAttrDefByName("A1Bulk"),
                rt1.GetAttrDefByName("A3Bulk"),
                rt1.GetAttrDefByName("A4Bulk")
            };
            // The result is discarded; the test fails only if GetAttrValues throws for these ids
            // and definitions.
            bulkAttrFastReader.GetAttrValues(attrDefs, rels.Select(o => o.Id));
        }

        [Test]
        public void SimpleObjectTest()
        {
            IObjType ot1 = Repository.GetObjTypeByName("P.OT1");
            IObject[] objs = new IObject[4];
            Repository.ExecuteTransaction(delegate
            {
                // This Obj1 is kept out of objs, so another OT1 instance exists whose id is not
                // requested.
                ot1.CreateObject(Repository.RootFolder, "Obj1", "");
                objs[0] = ot1.CreateObject(Repository.RootFolder, "Obj", "");
                objs[0].SetAttrValue(ot1.GetAttrDefByName("A1Bulk"), "Bla");
                objs[0].SetAttrValue(ot1.GetAttrDefByName("A3Bulk"), "Bla");
                objs[1] = ot1.CreateObject(Repository.RootFolder, "Obj", "");
                objs[1].SetAttrValue(ot1.GetAttrDefByName("A1Bulk"), "Bla");
                objs[1].SetAttrValue(ot1.GetAttrDefByName("A3Bulk"), "Blubb");
                objs[2] = ot1.CreateObject(Repository.RootFolder, "Obj", "");
                objs[2].SetAttrValue(ot1.GetAttrDefByName("A1Bulk"), "Bla");
                objs[2].SetAttrValue(ot1.GetAttrDefByName("A3Bulk"), "Blubb1234");
                objs[2].SetAttrValue(ot1.GetAttrDefByName("A4Bulk"), 1234L);
                objs[3] = ot1.CreateObject(Repository.RootFolder, "Obj", "");
            });

            BulkAttrFastReader bulkAttrFastReader = new BulkAttrFastReader(Repository);
            // The array is typed as IAttrDef rather than IRelAttrDef because these definitions
            // come from the object type.
            IAttrDef[] attrDefs = new IAttrDef[]
            {
                ot1.GetAttrDefByName("A1Bulk"),
                ot1.GetAttrDefByName("A3Bulk"),
                ot1.GetAttrDefByName("A4Bulk")
            };
            // As in the relationship test, only an exception from this call fails the test.
            bulkAttrFastReader.GetAttrValues(attrDefs, objs.Select(o => o.Id));
        }
    }
}
