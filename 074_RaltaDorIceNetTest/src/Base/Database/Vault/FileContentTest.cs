/*
 * Tests how file content records are tracked in a file vault named "Default", which SetUp creates
 * in its own transaction before each test. One test checks that unconnected content is found as
 * orphaned through GetFileContentList filters, both in one call and in pages keyed by Uuid. The
 * other checks that content shared by several objects is kept until the last object connecting it
 * is destroyed.
 */
using System;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class FileContentTest: DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
            // Create default vault
            Repository.ExecuteTransaction(delegate ()
            {
                // Runs before every test, so each test starts with a "Default" vault of
                // VaultType.FileVault.
                Repository.CreateVault("Default", "Default", "", VaultType.FileVault);
            });
        }

        [Test]
        public void FindOrphansTest()
        {
            // Create some orphan content
            var vault = Repository.GetVaultByName("Default");
            var content = System.Text.Encoding.ASCII.GetBytes("Some weird text." + Environment.NewLine);
            Repository.ExecuteTransaction(delegate ()
            {
                var file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                for (int i = 0; i < 100; i++)
                {
                    // All 100 records have identical bytes. Only i = 0, 10, …, 90 skip
                    // ConnectContent, leaving 10 unconnected records.
                    string uuid = vault.CreateFileContent(content.Length, FileUtils.CalculateHash(content)).Uuid;
                    if (i % 10 != 0)
                        file.ConnectContent(true, "", "test.txt", uuid);
                }
            });

            // ChangedBefore is set an hour in the future so that just-created records qualify. The
            // test expects the 10 unconnected records with both 0 and 1000 as the last argument.
            var results = Repository.GetFileContentList(FileContentFilter.NotReferenced | FileContentFilter.Vault | FileContentFilter.ChangedBefore | FileContentFilter.UuidGreaterThan, "Default", DateTime.UtcNow.AddHours(1), DateTime.MinValue, "", null, 0);
            Assert.AreEqual(10, results.Length);

            // With pagination
            results = Repository.GetFileContentList(FileContentFilter.NotReferenced | FileContentFilter.Vault | FileContentFilter.ChangedBefore | FileContentFilter.UuidGreaterThan, "Default", DateTime.UtcNow.AddHours(1), DateTime.MinValue, "", null, 1000);
            Assert.AreEqual(10, results.Length);

            string lastUuid = "";
            while (true)
            {
                // Each page asks for at most 3 records with Uuid greater than the last one seen.
                // With 10 orphans, this is expected to print 3, 3, 3 and 1 rows, then 0, which
                // ends the loop.
                results = Repository.GetFileContentList(FileContentFilter.NotReferenced | FileContentFilter.Vault | FileContentFilter.ChangedBefore | FileContentFilter.UuidGreaterThan, "Default", DateTime.UtcNow.AddHours(1), DateTime.MinValue, lastUuid, null, 3);
                Console.WriteLine("Paged results: {0} rows.", results.Length);
                if (results.Length == 0)
                    break;
                lastUuid = results[results.Length - 1].Uuid;
            }
        }

        [Test]
        public void DeleteSharedContentTest()
        {
            // Create shared content
            string uuid1 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(this.Repository, "System.Database", new byte[4]);
            string uuid2 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(this.Repository, "System.Database", new byte[4]);
            string uuid3 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(this.Repository, "System.Database", new byte[4]);
            Repository.ExecuteTransaction(delegate ()
            {
                Repository.GetVaultByName("System.Database");
                var file1 = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "A", "");
                file1.AddKey("A");
                // Object A connects uuid1 three times. B connects uuid1, uuid2 and uuid3, and C
                // connects uuid1 and then uuid3 three times.
                file1.ConnectContent(true, "", "nothing", uuid1);
                file1.ConnectContent(true, "", "nothing", uuid1);
                file1.ConnectContent(true, "", "nothing", uuid1);

                var folder = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "B", "");
                folder.AddKey("B");

                var file2 = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "C", "");
                file2.AddKey("C");
                folder.ConnectContent(true, "", "nothing", uuid1);
                folder.ConnectContent(true, "", "nothing", uuid2);
                folder.ConnectContent(true, "", "nothing", uuid3);
                file2.ConnectContent(true, "", "nothing", uuid1);
                file2.ConnectContent(true, "", "nothing", uuid3);
                file2.ConnectContent(true, "", "nothing", uuid3);
                file2.ConnectContent(true, "", "nothing", uuid3);
            });

            Repository.ExecuteTransaction(delegate ()
            {
                // After A is destroyed, every record is still connected by B or C, so all three
                // must remain.
                Repository.GetObjectByKey("A").Destroy();
            });

            // Check.
            Core.Database.FileContent dummy;
            Assert.IsTrue(Repository.TryGetFileContentByUuid(uuid1, out dummy));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(uuid2, out dummy));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(uuid3, out dummy));

            Repository.ExecuteTransaction(delegate ()
            {
                // B is the only object connecting uuid2, so destroying it must remove uuid2. C
                // still holds uuid1 and uuid3.
                Repository.GetObjectByKey("B").Destroy();
            });

            // Check again.
            Assert.IsTrue(Repository.TryGetFileContentByUuid(uuid1, out dummy));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(uuid2, out dummy));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(uuid3, out dummy));

            Repository.ExecuteTransaction(delegate ()
            {
                // C holds the last connections to uuid1 and uuid3, so after this no record may
                // remain.
                Repository.GetObjectByKey("C").Destroy();
            });

            // Check again.
            Assert.IsFalse(Repository.TryGetFileContentByUuid(uuid1, out dummy));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(uuid2, out dummy));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(uuid3, out dummy));
        }
    }
}
