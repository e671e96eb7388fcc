/*
 * Tests file content versions on an in-process repository that stores each content as a file in a
 * fresh temporary vault directory. SetUp hooks ResolveVaultFilePath to map every content UUID to
 * "<uuid>.tmp" in that directory, so the tests can count stored contents by counting .tmp files.
 * CleanDeletedFileContent is switched on so that destroyed contents also disappear from disk,
 * which the counts in DestroyFileVersionTest depend on. Each test gets its own repository and
 * vault from SetUp, and TearDown removes the vault recursively.
 */
#region Using directives

using System;
using System.IO;
using NUnit.Framework;
using RaltaDor.IceNet.Test.Base.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Test.Base.InProc {

    [TestFixture]
    public class InProcFileTest {

        IRepository m_pRepository;
        string m_sVaultDir;

        [SetUp]
        protected void SetUp() {

            // A new Guid per test keeps vaults from different tests and runs apart.
            m_sVaultDir = Path.Combine(
                Path.GetTempPath(), @"icetest_vault_" + Guid.NewGuid()
            );
            Directory.CreateDirectory(m_sVaultDir);
            IInProcFileImplFactory pImplFactory =
                IceNetSdk.GetInProcFileImplFactory();
            // Without this, destroyed versions would leave their .tmp files and the later file
            // counts, down to zero, would not hold.
            pImplFactory.CleanDeletedFileContent = true;
            pImplFactory.ResolveVaultFilePath += delegate(
                Object pSender,
                ResolveVaultFilePathEventArgs rArgs
            ) {
                rArgs.VaultFilePath = Path.Combine(
                    m_sVaultDir, rArgs.ContentUuid + ".tmp"
                );
            };
            IInProcRepositoryFactory pRepositoryFactory =
                IceNetSdk.GetInProcRepositoryFactory();
            // The implementation factory has to be registered before CreateRepository so the new
            // repository uses the vault mapping.
            pRepositoryFactory.ImplFactories.Add(pImplFactory);
            m_pRepository = pRepositoryFactory.CreateRepository();
        }
        
        [TearDown]
        protected void TearDown() {
            // Recursive delete, because .tmp files can still be present when a test ends.
            Directory.Delete(m_sVaultDir, true);
        }

        [Test]
        public void AppendSplitTest() {
            IFile pFile1 = m_pRepository.GetObjTypeByName("Core.File")
                .Create<IFile>(m_pRepository.RootFolder, "F1", "");
            pFile1.WriteContent(
                true, "description", "vault", "f1.txt", System.Text.Encoding.ASCII.GetBytes("F")
            );
            pFile1.AppendContent(System.Text.Encoding.ASCII.GetBytes("1"));
            // The copy appends its own byte; nothing is asserted, so the test only requires that
            // these calls throw no exception.
            IFile pFile2 =
                pFile1.CopyTo(m_pRepository.RootFolder).Cast<IFile>();
            pFile2.AppendContent(System.Text.Encoding.ASCII.GetBytes("2"));
        }

        [Test]
        public void DestroyFileVersionTest() {
            
            string sText = "Some weird text." + Environment.NewLine;

            IFile pFile = null;

            pFile = m_pRepository.GetObjTypeByName("Core.File")
                .Create<IFile>(m_pRepository.RootFolder, "F1", "");

            // Three writes create versions 0, 1 and 2, each with its own content, so three .tmp
            // files exist.
            pFile.WriteContent(true, "", "Default", "test.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            pFile.WriteContent(true, "", "Default", "test.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            pFile.WriteContent(true, "", "Default", "test.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            // Passing true adds version 3, which shares the content UUID of version 0 instead of
            // writing new bytes.
            pFile.ConnectContent(true, "", "test.txt", pFile.GetContentVersion(0).ContentUuid);

            // Removing version 1 leaves a hole at index 1 and deletes its file, leaving two: the
            // one shared by versions 0 and 3, and version 2's.
            pFile.DestroyContentVersion(1);

            ContentVersion rVersion;
            
            Assert.IsTrue(pFile.TryGetContentVersion(0, out rVersion));
            Assert.IsFalse(pFile.TryGetContentVersion(1, out rVersion));
            Assert.IsTrue(pFile.TryGetContentVersion(2, out rVersion));
            Assert.IsTrue(pFile.TryGetContentVersion(3, out rVersion));

            Assert.AreEqual(2, Directory.GetFiles(
                m_sVaultDir, @"*.tmp").Length,
                "Two content versions, one of them shared."
            );

            // -1 removes the newest version, here 3; version 0 still holds the shared content, so
            // the file count stays at two.
            pFile.DestroyContentVersion(-1);

            Assert.IsTrue(pFile.TryGetContentVersion(0, out rVersion));
            Assert.IsFalse(pFile.TryGetContentVersion(1, out rVersion));
            Assert.IsTrue(pFile.TryGetContentVersion(2, out rVersion));
            Assert.IsFalse(pFile.TryGetContentVersion(3, out rVersion));

            Assert.AreEqual(2, Directory.GetFiles(
                m_sVaultDir, @"*.tmp").Length,
                "Still two content versions, none of them shared."
            );

            // The new version takes index 3 again, after the highest remaining index 2, and adds a
            // third file.
            pFile.WriteContent(true, "", "Default", "test.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            Assert.IsTrue(pFile.TryGetContentVersion(0, out rVersion));
            Assert.IsFalse(pFile.TryGetContentVersion(1, out rVersion));
            Assert.IsTrue(pFile.TryGetContentVersion(2, out rVersion));
            Assert.IsTrue(pFile.TryGetContentVersion(3, out rVersion));

            Assert.AreEqual(3, Directory.GetFiles(
                m_sVaultDir, @"*.tmp").Length,
                "Three content versions, none of them shared."
            );

            // Each -1 removes the newest remaining version, so these calls remove 3, then 2, then
            // 0, skipping the hole at 1.
            pFile.DestroyContentVersion(-1);
            pFile.DestroyContentVersion(-1);
            pFile.DestroyContentVersion(-1);
            
            Assert.AreEqual(0, pFile.GetContentVersions().Length,
                "All content versions must have been deleted."
            );

            Assert.AreEqual(0, Directory.GetFiles(
                m_sVaultDir, @"*.tmp").Length,
                "All file contents must have been deleted."
            );
        }

        [Test]
        public void FileRenameTest() {
            
            string sText = "Some weird text." + Environment.NewLine;

            IFile pFile = null;

            pFile = m_pRepository.GetObjTypeByName("Core.File")
                .Create<IFile>(m_pRepository.RootFolder, "F1", "");

            pFile.WriteContent(true, "", "Default", "test0.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            // With false no version is added; version 0 keeps its content but now carries the file
            // name test1.txt, as the checks below show.
            pFile.ConnectContent(false, "", "test1.txt",
                pFile.GetContentVersion(0).ContentUuid);

            ContentVersion rVersion;
            
            Assert.IsTrue(pFile.TryGetContentVersion(0, out rVersion));
            Assert.IsFalse(pFile.TryGetContentVersion(1, out rVersion));

            Assert.AreEqual("test1.txt", pFile.GetContentVersion(0).FileName);
            
            Assert.AreEqual(1, Directory.GetFiles(
                    m_sVaultDir, @"*.tmp").Length,
                "One file content."
            );            
        }
 
        [Test]
        public void FileSizeAndHashTest() {

            string sText = "Some weird text." + Environment.NewLine;

            byte[] rBytes = System.Text.Encoding.ASCII.GetBytes(sText);
            
            IFile   pFile0;
            IFile   pFile2;
            
            ContentVersion
                    pVersion;
            
            pFile0 = m_pRepository.GetObjTypeByName("Core.File")
                .Create<IFile>(m_pRepository.RootFolder, "F1", "");
            
            pVersion = pFile0.WriteContent(true, "", "Default", "test0.txt",
                System.Text.Encoding.ASCII.GetBytes(sText));

            OutputText.WriteLine(@"Size = " + pVersion.ContentSize);
            OutputText.WriteLine(@"Hash = " + pVersion.ContentHash);

            Assert.AreEqual(rBytes.Length, pFile0.GetContentVersion(0).ContentSize);
            // The stored hash must match FileUtils.CalculateHash over the same bytes.
            Assert.AreEqual(FileUtils.CalculateHash(rBytes), pFile0.GetContentVersion(0).ContentHash);

            // Version 1 connects to version 0's content and reports the same size and hash.
            pFile0.ConnectContent(true, "", "test0.txt", pVersion.ContentUuid);

            Assert.AreEqual(rBytes.Length, pFile0.GetContentVersion(1).ContentSize);
            Assert.AreEqual(FileUtils.CalculateHash(rBytes), pFile0.GetContentVersion(1).ContentHash); 

            // Appending goes to the newest version: its size doubles and its hash becomes empty
            // instead of being recalculated.
            pFile0.AppendContent(rBytes);

            Assert.AreEqual(2 * rBytes.Length, pFile0.GetContentVersion(1).ContentSize);
            Assert.AreEqual("", pFile0.GetContentVersion(1).ContentHash);

            pFile2 = m_pRepository.GetObjTypeByName("Core.File")
                .Create<IFile>(m_pRepository.RootFolder, "F2", "");

            // A second file connected to the original UUID reports the size and hash of the
            // original write, not the doubled size shown by version 1.
            pFile2.ConnectContent(true, "", "test0.txt", pVersion.ContentUuid);
            
            Assert.AreEqual(rBytes.Length, pFile2.GetContentVersion(0).ContentSize);
            Assert.AreEqual(FileUtils.CalculateHash(rBytes), pFile2.GetContentVersion(0).ContentHash);
        }
    }
}
