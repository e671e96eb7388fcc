/*
 * Runs sequences of schema changes on a small model through the repository. The tests make no
 * assertions, so a test passes when no exception escapes. Before every test NUnit runs SetUp,
 * which builds a package holding three attribute types, three object types and three relationship
 * types in one transaction and keeps them in the fields. Each test then runs one private Do method
 * in its own transaction. That method adds attribute definitions to the first object or
 * relationship type, turns on extended mode, and then changes indexing or storage type or destroys
 * definitions in a fixed order. Each step is logged at debug level first, so a failure can be tied
 * to the step that raised it.
 */
using NUnit.Framework;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
    [TestFixture, Category("Database")]
    public class DesignTest : XpmTestBase
    {
        /// <summary>
        /// Reassigned by CreateModel before every test; the Do methods depend on SetUp having run
        /// first, since these fields are null until then.
        /// </summary>
        private IAttrType m_pAttrType1;
        private IAttrType m_pAttrType2;
        private IAttrType m_pAttrType3;
        private IObjType m_pObjType1;
        private IObjType m_pObjType2;
        private IObjType m_pObjType3;
        private IRelType m_pRelType1;
        private IRelType m_pRelType2;
        private IRelType m_pRelType3;
        //-----------------------------------------------------------------------

        [SetUp]
        protected void SetUp()
        {
            // Model creation runs in a transaction of its own, separate from the one each test
            // opens for its Do method.
            Repository.ExecuteTransaction(new Transactional(CreateModel));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void IndexedAndBulkTest()
        {
            // Each test wraps its Do method in a Transactional delegate, so all the steps of one
            // scenario run inside a single transaction.
            Repository.ExecuteTransaction(new Transactional(DoIndexedAndBulk));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void DestroyObjBulkAttrDefTest1()
        {
            Repository.ExecuteTransaction(new Transactional(DoDestroyObjBulkAttrDef1));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void DestroyObjBulkAttrDefTest2()
        {
            Repository.ExecuteTransaction(new Transactional(DoDestroyObjBulkAttrDef2));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void DestroyRelBulkAttrDefTest()
        {
            Repository.ExecuteTransaction(new Transactional(DoDestroyRelBulkAttrDef));
        }
        //-----------------------------------------------------------------------

        [Test]
        public void SwitchRelBulkAttrDefTest()
        {
            Repository.ExecuteTransaction(new Transactional(DoSwitchRelBulkAttrDef));
        }
        //-----------------------------------------------------------------------

        private void CreateModel()
        {
            IPackage p = Repository.CreatePackage("P", "P", "", "1.0.0.0");

            m_pAttrType1 = Repository.CreateAttrType("P.AT1", "AT1", "", AttrValueType.String, "", "", p);
            m_pAttrType2 = Repository.CreateAttrType("P.AT2", "AT2", "", AttrValueType.DateTime, "", "", p);
            m_pAttrType3 = Repository.CreateAttrType("P.AT3", "AT3", "", AttrValueType.Integer, "", "", p);

            m_pObjType1 = Repository.CreateObjType("P.OT1", "OT1", "", false, p);
            m_pObjType2 = Repository.CreateObjType("P.OT2", "OT2", "", false, p);
            m_pObjType3 = Repository.CreateObjType("P.OT3", "OT3", "", false, p);

            // All three relationship types allow 0..n at both ends, and no object types are
            // attached to them here.
            m_pRelType1 = Repository.CreateRelType("P.RT1", "RT1", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, p);
            m_pRelType2 = Repository.CreateRelType("P.RT2", "RT2", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, p);
            m_pRelType3 = Repository.CreateRelType("P.RT3", "RT3", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, p);
        }
        //-----------------------------------------------------------------------

        private void DoIndexedAndBulk()
        {
            // The sequence is: define A1, make the type extended, index A1, move A1 to bulk
            // storage, then remove the index while A1 is bulk.
            IAttrDef a1 = m_pObjType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);

            Repository.SetExtended(m_pObjType1, true);

            s_pLog.Debug("##### Set Indexed -> 1...");
            Repository.SetIndexed(a1, true);

            s_pLog.Debug("##### Set Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Set Indexed -> 0...");
            // The index is removed after the storage change, so this call meets an attribute that
            // is both indexed and bulk.
            Repository.SetIndexed(a1, false);
        }
        //-----------------------------------------------------------------------

        private void DoDestroyObjBulkAttrDef1()
        {
            // Destroys a bulk attribute definition that is the only one on its object type;
            // DoDestroyObjBulkAttrDef2 repeats this with a second definition, A2, left in place.
            IAttrDef a1 = m_pObjType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);

            s_pLog.Debug("##### Set Extended -> 1...");
            Repository.SetExtended(m_pObjType1, true);

            s_pLog.Debug("##### Set Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Destroy...");
            a1.Destroy();
        }
        //-----------------------------------------------------------------------

        private void DoDestroyObjBulkAttrDef2()
        {
            IAttrDef a1 = m_pObjType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);
            m_pObjType1.CreateAttrDef("A2", "A2", "", m_pAttrType2);

            s_pLog.Debug("##### Set Extended -> 1...");
            Repository.SetExtended(m_pObjType1, true);

            s_pLog.Debug("##### Set Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Destroy...");
            a1.Destroy();
        }
        //-----------------------------------------------------------------------

        private void DoDestroyRelBulkAttrDef()
        {
            // Follows the same destroy sequence as DoDestroyObjBulkAttrDef1, applied to a
            // relationship type's attribute definition instead of an object type's.
            IRelAttrDef a1 = m_pRelType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);

            s_pLog.Debug("##### Set Extended -> 1...");
            Repository.SetExtended(m_pRelType1, true);

            s_pLog.Debug("##### Set Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Destroy...");
            a1.Destroy();
        }
        //-----------------------------------------------------------------------

        private void DoSwitchRelBulkAttrDef()
        {
            // Two definitions on one relationship type are switched between bulk and standard in
            // interleaved order, twice over. Each switch therefore happens while the other
            // definition is in a different or the same storage state.
            IRelAttrDef a1 = m_pRelType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);
            IRelAttrDef a2 = m_pRelType1.CreateAttrDef("A2", "A2", "", m_pAttrType2);

            s_pLog.Debug("##### Set Extended -> 1...");
            Repository.SetExtended(m_pRelType1, true);

            s_pLog.Debug("##### Set 1 Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Set 2 Bulk...");
            a2.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Set 1 Standard...");
            // A1 returns to standard while A2 is still bulk.
            a1.StorageType = AttrStorageType.Standard;

            s_pLog.Debug("##### Set 2 Standard...");
            a2.StorageType = AttrStorageType.Standard;

            s_pLog.Debug("##### Set 1 Bulk...");
            a1.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Set 2 Bulk...");
            a2.StorageType = AttrStorageType.Bulk;

            s_pLog.Debug("##### Destroy 1...");
            // Both definitions are destroyed while bulk, and then A1 is created again under the
            // same name and made bulk. This exercises reuse of a destroyed definition's name
            // within the same transaction.
            a1.Destroy();

            s_pLog.Debug("##### Destroy 2...");
            a2.Destroy();

            s_pLog.Debug("##### Create 1...");
            a1 = m_pRelType1.CreateAttrDef("A1", "A1", "", m_pAttrType1);
            s_pLog.Debug("##### Set 1 Bulk...");
            a1.StorageType = AttrStorageType.Bulk;
        }
        //-----------------------------------------------------------------------
    }
}
