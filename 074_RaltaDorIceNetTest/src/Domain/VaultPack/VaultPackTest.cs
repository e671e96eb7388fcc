/*
 * Exercises the vault pack business object against a database. SetUp imports the vault pack model
 * before each test. The first two tests upload item sets through VaultPackUtils outside any
 * transaction, create or look up the pack inside ExecuteTransaction, and connect the uploaded
 * storage to it. Reads then fetch the pack again by its key "VP1" instead of keeping the instance
 * from the creating transaction. The tests cover a full write/read roundtrip, connecting a second
 * upload to an existing pack and deleting items, and a pack that was never connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.VaultPack;
using RaltaDor.IceNet.Domain.VaultPack.BusinessObjects;
using RaltaDor.IceNet.Test.Base.Database;

namespace RaltaDor.IceNet.Test.Domain.VaultPack
{
    [TestFixture]
    [Category("Database")]
    public class VaultPackTest : DatabaseTestBase
    {
        /// <summary>
        /// Initial content: two named items whose byte payloads are compared with the bytes read
        /// back.
        /// </summary>
        private static List<Tuple<string, byte[]>> items =
            new List<Tuple<string, byte[]>>
            {
                Tuple.Create("item1", System.Text.Encoding.UTF8.GetBytes("This is a weird text.")),
                Tuple.Create("item2", System.Text.Encoding.UTF8.GetBytes("This is an even stranger text.")),
            };

        /// <summary>
        /// Second upload: item2 reuses a name from items with new bytes and item3 is new, so
        /// UpdateTest can check both replacement and addition.
        /// </summary>
        private static List<Tuple<string, byte[]>> updateItems =
            new List<Tuple<string, byte[]>>
            {
                Tuple.Create("item2", System.Text.Encoding.UTF8.GetBytes("This is an updated text.")),
                Tuple.Create("item3", System.Text.Encoding.UTF8.GetBytes("This is probably thr strangest text.")),
            };

        public VaultPackTest() : base()
        {
            // Adds the domain assembly to the business object assemblies that the base class works
            // with.
            this.BOAssemblyNames.Add("RaltaDor.IceNet.Domain");
        }

        [SetUp]
        protected void SetUp()
        {
            this.Repository.ExecuteTransaction(() =>
            {
                // Loads the vault pack object model from an embedded resource in the assembly that
                // defines IVaultPack. Because this runs before each test, every test finds the
                // VaultPack object type.
                this.ImportModel(typeof(IVaultPack).Assembly, "RaltaDor.IceNet.Domain.VaultPack.ModelXml.IceNet.VaultPack.icemodel");
            });
        }

        /// <summary>
        /// test for writing/reading an entire set
        /// </summary>
        [Test]
        public void SimpleRoundtripTest()
        {
            // Uploads both items and returns the storage id, with its mime type in the out
            // parameter; ConnectVPac below needs both.
            string storageId = VaultPackUtils.UploadItemsUpdateBeforeConnectTransaction(this.Repository, "System.Database",
                VaultPackTest.items, out string mime);
            {
                this.Repository.ExecuteTransaction(() =>
                {
                    // Creates pack VP1 in the root folder; AddKey gives it the key that GetByKey
                    // uses later.
                    IVaultPack vaultPack = this.Repository.GetObjTypeByName("IceNet.VaultPack.VaultPack").Create<IVaultPack>(this.Repository.RootFolder, "VP1", "");
                    vaultPack.AddKey("VP1");
                    vaultPack.ConnectVPac(storageId, mime);
                });
            }

            {
                foreach (Tuple<string, byte[]> item in VaultPackTest.items)
                {
                    byte[] data = this.Repository.GetByKey<IVaultPack>("VP1").ReadItem(item.Item1);
                    // Compares the bytes read back element by element with the uploaded payload.
                    Assert.IsTrue(item.Item2.SequenceEqual(data));
                }
            }
        }


        [Test]
        public void UpdateTest()
        {
            string storageId = VaultPackUtils.UploadItemsUpdateBeforeConnectTransaction(this.Repository, "System.Database",
                VaultPackTest.items, out string mime);
            {
                this.Repository.ExecuteTransaction(() =>
                {
                    IVaultPack vaultPack = this.Repository.GetObjTypeByName("IceNet.VaultPack.VaultPack").Create<IVaultPack>(this.Repository.RootFolder, "VP1", "");
                    vaultPack.AddKey("VP1");
                    vaultPack.ConnectVPac(storageId, mime);
                });
            }

            {
                Console.WriteLine("=== csv before update ===");
                Console.WriteLine(this.Repository.GetByKey<IVaultPack>("VP1").InventoryCsv);
                // Two items are expected after the first connect, one for each entry in items.
                Assert.AreEqual(2, this.Repository.GetByKey<IVaultPack>("VP1").GetItems().Count);

                Assert.IsTrue(VaultPackTest.items[0].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item1")));
                Assert.IsTrue(VaultPackTest.items[1].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item2")));
            }

            {
                // A second, separate upload; connecting it to the existing VP1 is expected to
                // merge with the current inventory, not replace it.
                string storageId2 = VaultPackUtils.UploadItemsUpdateBeforeConnectTransaction(this.Repository, "System.Database",
                    VaultPackTest.updateItems, out string mime2);

                this.Repository.ExecuteTransaction(() =>
                {
                    this.Repository.GetByKey<IVaultPack>("VP1").ConnectVPac(storageId2, mime2);
                });

                Console.WriteLine("=== csv after update ===");
                Console.WriteLine(this.Repository.GetByKey<IVaultPack>("VP1").InventoryCsv);
                // Trace: {item1, item2} plus {item2, item3} gives 3 items, with item2 taking the
                // updated bytes and item1 keeping its original ones.
                Assert.AreEqual(3, this.Repository.GetByKey<IVaultPack>("VP1").GetItems().Count);

                Assert.IsTrue(VaultPackTest.items[0].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item1")));
                Assert.IsTrue(VaultPackTest.updateItems[0].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item2")));
                Assert.IsTrue(VaultPackTest.updateItems[1].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item3")));

                this.Repository.ExecuteTransaction(() =>
                {
                    // Deletes by name inside a transaction, listing the names in a different order
                    // from insertion; only item3 should remain.
                    this.Repository.GetByKey<IVaultPack>("VP1").DeleteItems(new List<string> { "item2", "item1" });
                });
                Console.WriteLine("=== csv after deletion ===");
                Console.WriteLine(this.Repository.GetByKey<IVaultPack>("VP1").InventoryCsv);
                Assert.AreEqual(1, this.Repository.GetByKey<IVaultPack>("VP1").GetItems().Count);
                Assert.IsTrue(VaultPackTest.updateItems[1].Item2.SequenceEqual(this.Repository.GetByKey<IVaultPack>("VP1").ReadItem("item3")));
            }
        }

        [Test]
        public void EmptyVaultPackTest()
        {
            IVaultPack vaultPack = null;
            this.Repository.ExecuteTransaction(() =>
            {
                vaultPack = this.Repository.GetObjTypeByName("IceNet.VaultPack.VaultPack").Create<IVaultPack>(this.Repository.RootFolder, "VP0", "");
            });
            // The pack created in the transaction is used after it commits. It was never
            // connected, so GetItems is expected to return an empty list; a null result would
            // throw on Count.
            IList<VaultPackItem> items = vaultPack.GetItems();
            Assert.AreEqual(0, items.Count, "must be empty");
        }
    }
}
