/*
 * Exercises storing file content in a vault through the repository and the IFile API. Every test
 * starts from the vault named "Default" that SetUp creates. Content is either written directly
 * through IFile.WriteContent, or created as a record in the vault, uploaded through the vault
 * protocol and then attached with ConnectContent. Repository changes run inside
 * ExecuteTransaction, while reads and assertions run after the transaction has returned. The tests
 * cover whole writes, multipart uploads, appends, shared and deleted content versions, renaming a
 * version's file name and protocol errors.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.File;
using System;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class FileVaultTest : DatabaseTestBase
    {
        /// <summary>
        /// Runs before every test; each test looks the vault up by the name "Default" or passes
        /// that name to WriteContent, so it must exist before any of them starts.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction(delegate {
                Repository.CreateVault("Default", "Default", "");
            });
        }
        [Test]
        public void FileVaultWriteReadTest()
        {
            var textNL = "Some weird text." + Environment.NewLine;
            IFile testFile1 = null;
            Repository.ExecuteTransaction(delegate
            {
                // Creates a Core.File object named F1 under the root folder; WriteContent then
                // stores the bytes in the Default vault under the file name test.txt.
                testFile1 = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile1.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(textNL));
            });
            // Reads only after the transaction has returned, so the bytes come back from the
            // committed content.
            testFile1.ReadContent(out byte[] retFileContent);
            Assert.AreEqual(textNL, Encoding.ASCII.GetString(retFileContent), "Retrieved file content differs from written file content.");
        }
        [Test]
        public void FileVaultCreatePartTest()
        {
            var content = new[] { "Some ", "weird ", "text.", Environment.NewLine };
            // Keeps the chunks separate for the part upload and also joins them into one array,
            // whose length and hash are declared when the content record is created.
            var contentBytes = content.Select(s => Encoding.ASCII.GetBytes(s)).ToArray();
            var contentFull = contentBytes.SelectMany(b => b).ToArray();
            var vault = Repository.GetVaultByName("Default");
            string newFileContentUuid = null;
            Repository.ExecuteTransaction(delegate
            {
                // Only the record is created inside the transaction; the bytes are sent afterwards
                // through the vault protocol, keyed by the returned Uuid.
                newFileContentUuid = vault.CreateFileContent(contentFull.LongLength, FileUtils.CalculateHash(contentFull)).Uuid;
            });
            var protocol = vault.GetProtocol();
            // Starts a multipart upload and returns the part Uuid that every following call passes
            // back.
            string partUuid = protocol.CreateFileContentPartStart(newFileContentUuid);
            var index = 0L;
            // Each chunk is sent with its sequence number i and its byte offset; for "Some ",
            // "weird ", "text." and the newline the offsets are 0, 5, 11 and 16.
            for (var i = 0; i < contentBytes.Length; i++)
            {
                protocol.CreateFileContentPartContinue(newFileContentUuid, partUuid, i, index, contentBytes[i]);
                index += contentBytes[i].Length;
            }
            // Completes the upload with the number of chunks sent, four here.
            protocol.CreateFileContentPartComplete(newFileContentUuid, partUuid, contentBytes.Length, -1);
            IFile testFile = null;
            Repository.ExecuteTransaction(delegate
            {
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                // Attaches the already uploaded content to the new file instead of writing bytes,
                // and names it test.txt.
                testFile.ConnectContent(true, "", "test.txt", newFileContentUuid);
            });
            testFile.ReadContent(out byte[] retFileContent);
            Assert.AreEqual(string.Join("", content), Encoding.ASCII.GetString(retFileContent), "Retrieved file content differs from written file content.");
        }
        [Test]
        public void FileVaultAppendTest()
        {
            var contentLines = new[] { "Some ", "weird ", "text.", Environment.NewLine };
            IFile testFile = null;
            Repository.ExecuteTransaction(delegate
            {
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(contentLines[0]));
            });
            // The appends are spread over separate transactions, and in the third one two appends
            // share a transaction; the read must return all four pieces in their original order.
            Repository.ExecuteTransaction(delegate
            {
                testFile.AppendContent(Encoding.ASCII.GetBytes(contentLines[1]));
            });
            Repository.ExecuteTransaction(delegate
            {
                testFile.AppendContent(Encoding.ASCII.GetBytes(contentLines[2]));
                testFile.AppendContent(Encoding.ASCII.GetBytes(contentLines[3]));
            });
            testFile.ReadContent(out byte[] retFileContent);
            Assert.AreEqual(string.Join("", contentLines), Encoding.ASCII.GetString(retFileContent), "Retrieved file content differs from written file content.");
        }
        [Test]
        public void FileVaultConnectContentTest()
        {
            var textNL = "Some weird text." + Environment.NewLine;
            var content = Encoding.ASCII.GetBytes(textNL);
            IFile testFile = null;
            Repository.ExecuteTransaction(delegate
            {
                var vault = Repository.GetVaultByName("Default");
                // The record is declared with the length and hash of one copy. The protocol then
                // stores one copy and appends two more, all in the same transaction and before the
                // file is connected.
                string newFileContentUuid = vault.CreateFileContent(content.LongLength, FileUtils.CalculateHash(content)).Uuid;
                vault.GetProtocol().CreateFileContent(newFileContentUuid, content);
                vault.GetProtocol().AppendFileContent(newFileContentUuid, content);
                vault.GetProtocol().AppendFileContent(newFileContentUuid, content);
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile.ConnectContent(true, "", "test.txt", newFileContentUuid);
            });
            testFile.ReadContent(out content);
            // The read has to return all three copies of the text.
            Assert.AreEqual(textNL + textNL + textNL, Encoding.ASCII.GetString(content), "Retrieved file content differs from written file content.");
        }
        [Test]
        public void FileVaultDeleteVersionTest()
        {
            IFile testFile=null;
            var textNL = "Some weird text." + Environment.NewLine;
            Repository.ExecuteTransaction(delegate
            {
                // Three writes give versions 0, 1 and 2, each with its own stored content even
                // though the bytes are equal. Connecting version 0's content with true then adds
                // version 3, which shares that content.
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(textNL));
                testFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(textNL));
                testFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(textNL));
                testFile.ConnectContent(true, "", "test.txt", testFile.GetContentVersion(0L).ContentUuid);
                // Removes version 1 and its content, leaving version numbers 0, 2 and 3.
                testFile.DestroyContentVersion(1);
            });

            Assert.IsTrue(testFile.TryGetContentVersion(0, out ContentVersion contentVersion));
            Assert.IsFalse(testFile.TryGetContentVersion(1, out contentVersion));
            Assert.IsTrue(testFile.TryGetContentVersion(2, out contentVersion));
            Assert.IsTrue(testFile.TryGetContentVersion(3, out contentVersion));

            // Two contents remain: the one behind versions 0 and 3, and the one behind version 2.
            Assert.AreEqual(2, Repository.GetFileContentList(FileContentFilter.None, "Default", DateTime.MinValue, DateTime.MinValue, null, null, -1).Length, "Two content versions, one of them shared.");
            Repository.ExecuteTransaction(delegate
            {
                // -1 selects the newest version, here 3; version 0 still uses its content, so the
                // content count stays at 2.
                testFile.DestroyContentVersion(-1);
            });
            Assert.IsTrue(testFile.TryGetContentVersion(0, out contentVersion));
            Assert.IsFalse(testFile.TryGetContentVersion(1, out contentVersion));
            Assert.IsTrue(testFile.TryGetContentVersion(2, out contentVersion));
            Assert.IsFalse(testFile.TryGetContentVersion(3, out contentVersion));

            Assert.AreEqual(2, Repository.GetFileContentList(FileContentFilter.None, "Default", DateTime.MinValue, DateTime.MinValue, null, null, -1).Length, "Still two content versions, none of them shared.");

            Repository.ExecuteTransaction(delegate
            {
                // The new version again gets number 3, one above the highest remaining number 2,
                // and brings a third content.
                testFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(textNL));
            });
            Assert.IsTrue(testFile.TryGetContentVersion(0, out contentVersion));
            Assert.IsFalse(testFile.TryGetContentVersion(1, out contentVersion));
            Assert.IsTrue(testFile.TryGetContentVersion(2, out contentVersion));
            Assert.IsTrue(testFile.TryGetContentVersion(3, out contentVersion));

            Assert.AreEqual(3, Repository.GetFileContentList(FileContentFilter.None, "Default", DateTime.MinValue, DateTime.MinValue, null, null, -1).Length, "Three content versions, none of them shared.");

            // Three removals of the newest version clear versions 3, 2 and 0 in that order; the
            // content count then shows that no stored content is left behind.
            Repository.ExecuteTransaction(delegate 
            {
                testFile.DestroyContentVersion(-1);
                testFile.DestroyContentVersion(-1);
                testFile.DestroyContentVersion(-1);
            });
            Assert.AreEqual(0, testFile.GetContentVersions().Length, "All content versions must have been deleted.");
            Assert.AreEqual(0, Repository.GetFileContentList(FileContentFilter.None, "Default", DateTime.MinValue, DateTime.MinValue, null, null, -1).Length, "All file contents must have been deleted.");
        }
        [Test]
        public void FileRenameTest()
        {
            IFile testFile=null;
            var textNL = "Some weird text." + Environment.NewLine;
            Repository.ExecuteTransaction(delegate
            {
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile.WriteContent(true, "", "Default", "test0.txt", Encoding.ASCII.GetBytes(textNL));
                // Passing false makes ConnectContent change version 0 in place, here its file
                // name, instead of adding version 1.
                testFile.ConnectContent(false, "", "test1.txt", testFile.GetContentVersion(0L).ContentUuid);
            });

            Assert.IsTrue(testFile.TryGetContentVersion(0, out ContentVersion contentVersion));
            Assert.IsFalse(testFile.TryGetContentVersion(1, out contentVersion));

            Assert.AreEqual("test1.txt", testFile.GetContentVersion(0L).FileName);
        }

        [Test]
        public void FileVaultProtocolErrorTest()
        {
            var vault = Repository.GetVaultByName("Default");
            Assert.Throws<VaultProtocolException>(delegate 
            {
                // A random Uuid names no stored content, so retrieving it must throw
                // VaultProtocolException.
                vault.GetProtocol().RetrieveFileContent(Guid.NewGuid().ToString(), out byte[] _);
            });
        }
        [Test]
        public void UseCreateFileContentBeforeConnectTransactionTest()
        {
            var textNL = "1234567890";
            var content = Encoding.ASCII.GetBytes(textNL);
            // The helper creates and uploads the content outside the transaction that later
            // connects it to the file.
            var newFileContentUuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, "Default", content);
            IFile testFile=null;
            Repository.ExecuteTransaction(delegate
            {
                testFile = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "F1");
                testFile.ConnectContent(true, "", "test.txt", newFileContentUuid);
            });
            Assert.IsTrue(testFile.TryGetContentVersion(0, out ContentVersion contentVersion));
        }
    }
}
