/*
 * Tests the "System.Database" vault through two routes: the file object API (WriteContent,
 * AppendContent, GetContentSize, ReadContentPart) and the vault's protocol object, which stores
 * bytes for a content record directly. On the protocol route, a content record is first declared
 * with its length and hash through vault.CreateFileContent inside a transaction. Bytes are then
 * written to that record's Uuid, and ConnectContent attaches the record to a file afterwards. Each
 * test gets its Repository from DatabaseTestBase and creates its file as "F1" under the root
 * folder.
 */
using System;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class DatabaseVaultTest: DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
        }

        [Test]
        public void DatabaseVaultWriteReadTest()
        {
            // Ten ASCII bytes, one per digit, so every later partial read can be checked against a
            // known substring.
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890");
            Core.Model.File.IFile file = null;
            // The file is assigned inside the transaction delegate and used after it commits, so
            // the variable is declared outside and starts as null.
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                file.WriteContent(true, "", "System.Database", "test.txt", content);
            });

            long readSize = file.GetContentSize();
            Assert.AreEqual(content.Length, readSize, "Stored file content size differs from original content size.");

            byte[] readContent;
            // The offset is zero-based, so offset 2 with length 5 covers the bytes '3' through
            // '7', giving "34567".
            file.ReadContentPart(2, 5, out readContent);
            Assert.AreEqual("34567", System.Text.Encoding.ASCII.GetString(readContent), "Retrieved file content part differs from written file content.");
        }

        [Test]
        public void DatabaseVaultCreatePartTest()
        {
            // The text is split into four chunks of 5, 6 and 5 bytes plus Environment.NewLine,
            // whose length depends on the platform. fullContent is their concatenation.
            var contents = new string[] { "Some ", "weird ", "text.", Environment.NewLine}.Select(s => System.Text.Encoding.ASCII.GetBytes(s)).ToArray();
            var fullContent = contents.SelectMany(bytes => bytes).ToArray();
            var vault = Repository.GetVaultByName("System.Database");
            string contentUuid = null;
            Repository.ExecuteTransaction(delegate ()
            {
                // The record is declared with the total length and hash of the whole content
                // before any part is sent, and the transaction commits before the upload starts.
                contentUuid = vault.CreateFileContent(fullContent.Length, FileUtils.CalculateHash(fullContent)).Uuid;
            });
            var vaultProtocol = vault.GetProtocol();

            // The returned startUuid ties the following continue and complete calls to this one
            // upload session.
            string startUuid = vaultProtocol.CreateFileContentPartStart(contentUuid);
            long pos = 0;
            for (int i = 0; i < contents.Length; i++)
            {
                // Each part carries its index and byte offset, so the offsets are 0, 5, 11 and 16
                // for the four chunks.
                vaultProtocol.CreateFileContentPartContinue(contentUuid, startUuid, i, pos, contents[i]);
                pos += contents[i].Length;
            }
            // Passes the number of parts sent, four here, to close the session.
            vaultProtocol.CreateFileContentPartComplete(contentUuid, startUuid, contents.Length, -1);

            Core.Model.File.IFile file =  null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                // Attaches the already uploaded content by Uuid instead of writing bytes through
                // the file.
                file.ConnectContent(true, "", "test.txt", contentUuid);
            });
            file.ReadContent(out byte[] readContent);
            // The expected text is the chunks decoded and joined, which must match the full
            // read-back after the multipart upload.
            Assert.AreEqual(string.Join("", contents.Select(c=>System.Text.Encoding.ASCII.GetString(c))), System.Text.Encoding.ASCII.GetString(readContent), "Retrieved file content differs from written file content.");
        }

        [Test]
        public void DatabaseVaultFileContentTest()
        {
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890");
            var vault = Repository.GetVaultByName("System.Database");

            string contentUuid = null;
            Repository.ExecuteTransaction(delegate ()
            {
                contentUuid = vault.CreateFileContent(content.Length, RaltaDor.IceNet.Sdk.Utils.FileUtils.CalculateHash(content)).Uuid;
            });

            var vaultProtocol = vault.GetProtocol();
            // Create and append run in separate transactions, so the appended bytes must land on
            // content committed earlier.
            Repository.ExecuteTransaction(delegate ()
            {
                vaultProtocol.CreateFileContent(contentUuid, content);
            });
            Repository.ExecuteTransaction(delegate ()
            {
                vaultProtocol.AppendFileContent(contentUuid, content);
            });

            long readSize = vaultProtocol.GetFileContentSize(contentUuid);
            // Ten bytes written plus ten appended gives 20.
            Assert.AreEqual(2 * content.Length, readSize, "Stored file content size differs from original content size.");

            Core.Model.File.IFile file = null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                file.ConnectContent(true, "", "test.txt", contentUuid);
            });

            readSize = file.GetContentSize();
            Assert.AreEqual(2 * content.Length, readSize, "Stored file content size differs from original content size.");

            byte[] readContent;
            // The appended copy starts at offset 10, so offset 2 still reads from the first copy
            // and gives "34567".
            file.ReadContentPart(2, 5, out readContent);
            Assert.AreEqual("34567", System.Text.Encoding.ASCII.GetString(readContent), "Retrieved file content part differs from written file content.");
        }

        [Test(Description = "Create a small file and grow over DB page size (8 KB).")]
        public void DatabaseVaultGrowFileTest()
        {
            // PadRight makes a 1024-character string: "1234567890" followed by 1014 '0'
            // characters, giving 1024 ASCII bytes.
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890".PadRight(1024, '0'));
            Core.Model.File.IFile file = null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                file.WriteContent(true, "", "System.Database", "test.txt", content);
                // One write plus four appends in one transaction gives 5 × 1024 = 5120 bytes. The
                // second transaction adds five more, for 10240 in total.
                for (int i = 0; i < 4; i++)
                    file.AppendContent(content);
            });

            long readSize = file.GetContentSize();
            Assert.AreEqual(1024 * 5, readSize, "Stored file content size differs from original content size.");

            Repository.ExecuteTransaction(delegate ()
            {
                for (int i = 0; i < 5; i++)
                    file.AppendContent(content);
            });
            readSize = file.GetContentSize();
            Assert.AreEqual(1024 * 10, readSize, "Stored file content size differs from original content size.");
        }

        [Test]
        public void DatabaseVaultBigDataTest()
        {
            // n = 2097152 + 5120 + 123 = 2102395, so the content size is not a multiple of 1024.
            var n = 1024 * 1024 * 2 + 5 * 1024 + 123;
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890".PadRight(n, '0'));
            // Checks that the padded ASCII string really produced n bytes, one per character,
            // before the sizes below are derived from n.
            Assert.AreEqual(n, content.Length, "Test content size does not match.");
            Core.Model.File.IFile file = null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                file.WriteContent(true, "", "System.Database", "test.txt", content);
                file.AppendContent(content);
            });

            long readSize = file.GetContentSize();
            // One write plus one append in the same transaction gives 2n.
            Assert.AreEqual(2 * content.Length, readSize, "Stored file content size differs from original content size.");

            Repository.ExecuteTransaction(delegate ()
            {
                file.AppendContent(content);
                file.AppendContent(content);
                file.AppendContent(content);
            });

            readSize = file.GetContentSize();
            // Three more appends in a second transaction bring the total to 5n.
            Assert.AreEqual(5 * content.Length, readSize, "Stored file content size differs from original content size.");

            byte[] readContent;
            file.ReadContentPart(2, 5, out readContent);    // First content chunk
            Assert.AreEqual("34567", System.Text.Encoding.ASCII.GetString(readContent), "Retrieved file content part differs from written file content.");

            // Offset 4n + 2 lies two bytes into the fifth copy, so the same "34567" is expected
            // deep inside the large content.
            file.ReadContentPart(4 * n + 2, 5, out readContent);    // Content chunk within file
            Assert.AreEqual("34567", System.Text.Encoding.ASCII.GetString(readContent), "Retrieved file content part differs from written file content.");
        }

        [Test]
        public void HashTest()
        {
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890");
            Core.Model.File.IFile file = null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                file.WriteContent(true, "", "System.Database", "test.txt", content);
            });

            // Version 0 is the first write. Its stored hash must equal FileUtils.CalculateHash of
            // the same bytes.
            var cv= file.GetContentVersion(0);
            Assert.AreEqual(RaltaDor.IceNet.Sdk.Utils.FileUtils.CalculateHash(content), cv.ContentHash, "Hash differs from original content hash.");

            Repository.ExecuteTransaction(delegate ()
            {
                // Connecting the existing content Uuid adds version 1 that points at the same
                // content, so it must report the same hash.
                file.ConnectContent(true, "", "test.txt", cv.ContentUuid);
            });
            cv = file.GetContentVersion(1);
            Assert.AreEqual(RaltaDor.IceNet.Sdk.Utils.FileUtils.CalculateHash(content), cv.ContentHash, "Hash differs from original content hash.");
        }

        [Test]
        public void ProtocolListContentsTest()
        {
            IVault vault = Repository.GetVaultByName("System.Database");
            var vaultProtocol = vault.GetProtocol();

            Repository.ExecuteTransaction(delegate ()
            {
                // Random.Next(4096) returns 0 to 4095, so content sizes vary per run and may be
                // zero.
                var random = new Random();
                for (int i = 0; i < 10; i++)
                {
                    var fileData = new byte[random.Next(4096)];
                    // Declares each record and writes its bytes inside the same transaction.
                    var itemUuid = vault.CreateFileContent(fileData.Length, FileUtils.CalculateHash(fileData)).Uuid;
                    vaultProtocol.CreateFileContent(itemUuid, fileData);
                }
            });

            bool isMore = true;
            string lastContentUuid = null;
            // Pages through the contents five at a time. Null requests the first page, and each
            // call returns the cursor for the next one. The loop ends when isMore comes back
            // false. The test only prints the results and makes no assertions.
            while (isMore)
            {
                foreach (var item in vaultProtocol.ListFileContents(lastContentUuid, 5, out isMore, out lastContentUuid))
                {
                    Console.WriteLine(item.ContentUuid + " - " + item.ContentSize);
                }
                Console.WriteLine("----");
            }
        }
    }
}
