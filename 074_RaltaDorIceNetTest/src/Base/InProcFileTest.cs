/*
 * NUnit tests for file content versions in an in-memory repository that keeps content as files in
 * a temporary vault directory. SetUp builds a fresh vault folder and repository for each test and
 * hooks the file factory's ResolveVaultFilePath event, so each content UUID maps to one .tmp file
 * in that folder. TearDown removes the folder. The tests write, append, connect and destroy
 * versions through IFile, check which version numbers exist with TryGetContentVersion, and count
 * stored contents by counting .tmp files in the vault.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using NUnit.Framework;

// RaltaDor
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base
{
	[TestFixture]
	public class InProcFileTest
	{
		/// <summary>
		/// Repository built anew by SetUp before every test.
		/// </summary>
		private IRepository m_pRepository;
		/// <summary>
		/// Per-test vault folder under the system temp path; the tests count the .tmp files in it.
		/// </summary>
		private string m_vaultBasePath;

		#region Set up, tear down

		[SetUp]
		protected void SetUp()
		{
			// Vault base path, the InProcFactory must know where to store file content versions

			m_vaultBasePath = Path.Combine(Path.GetTempPath(), "icetest_vault_" + Guid.NewGuid().ToString());

			// The GUID in the name makes the folder new for each test run.
			if (!Directory.Exists(m_vaultBasePath))
				Directory.CreateDirectory(m_vaultBasePath);

			IInProcFileImplFactory pFileFactory = IceNetSdk.GetInProcFileImplFactory();
			// Destroyed versions must also remove their vault file; the file-count assertions in
			// DestroyFileVersionTest depend on this.
			pFileFactory.CleanDeletedFileContent = true;

			// Without this handler the factory has no location for content files.
			pFileFactory.ResolveVaultFilePath += new EventHandler<ResolveVaultFilePathEventArgs>(
				FileFactory_ResolveVaultFilePath);

			// For this simple test, the repository is completely in memory (no database)

			IInProcRepositoryFactory pRepositoryFactory =
				IceNetSdk.GetInProcRepositoryFactory();

			// The file factory is added to the repository factory before the repository is created
			// from it.
			pRepositoryFactory.ImplFactories.Add(pFileFactory);

			m_pRepository = pRepositoryFactory.CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			// Recursive delete removes the folder together with every .tmp content file left in
			// it.
			Directory.Delete(m_vaultBasePath, true);
		}

		internal void FileFactory_ResolveVaultFilePath(object sender, ResolveVaultFilePathEventArgs e)
		{
			// A content UUID u resolves to <vault>/u.tmp, one file per distinct content, which is
			// what the *.tmp counts rely on.
			e.VaultFilePath = Path.Combine(m_vaultBasePath, e.ContentUuid + ".tmp");
		}

		#endregion

		#region Tests

		[Test]
		public void AppendSplitTest()
		{
			// Files are created from the "Core.File" object type in the root folder.
			IFile pFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, "F1", "");
			// Version 0 holds "F", and the append then extends the current content to "F1".
			pFile.WriteContent(true, "description", "vault", "f1.txt", Encoding.ASCII.GetBytes("F"));
			pFile.AppendContent(Encoding.ASCII.GetBytes("1"));

			// Copies the file and appends to the copy; the test has no assertions and fails only
			// if a call throws.
			pFile.CopyTo(m_pRepository.RootFolder).Cast<IFile>().AppendContent(Encoding.ASCII.GetBytes("2"));
		}

		[Test]
		public void DestroyFileVersionTest()
		{
			// Create a file with at least one content version

			String strC1 = "Some weird text." + Environment.NewLine;
			// All three strings are equal; the test still expects a separate vault file for each
			// write.
			String strC2 = "Some weird text." + Environment.NewLine;
			String strC3 = "Some weird text." + Environment.NewLine;

			IFile pFile = null;

			// Make content

			pFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, "F1", "");
			// Three writes with true create versions 0, 1 and 2, giving three .tmp files.
			pFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(strC1));
			pFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(strC2));
			pFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(strC3));

			// Share version 0

			pFile.ConnectContent(true, "", "test.txt", pFile.GetContentVersion(0L).ContentUuid);

			// Delete version 1

			pFile.DestroyContentVersion(1L);

			// Connecting version 0's UUID added version 3 without a new file; destroying version 1
			// removed its file, so versions 0, 2 and 3 remain with 2 files, and numbers are not
			// renumbered.
			Assert.IsTrue(pFile.TryGetContentVersion(0L, out ContentVersion dummy1));
			Assert.IsFalse(pFile.TryGetContentVersion(1L, out ContentVersion dummy));
			Assert.IsTrue(pFile.TryGetContentVersion(2L, out ContentVersion dummy2));
			Assert.IsTrue(pFile.TryGetContentVersion(3L, out ContentVersion dummy3));

			// Count is 3 written files minus the destroyed one; version 3 shares version 0's file.
			Assert.AreEqual(2, Directory.GetFiles(m_vaultBasePath, "*.tmp").Length, "Two content versions, one of them shared.");

			// Delete last version

			pFile.DestroyContentVersion(-1L);

			// -1 destroys the last version, here 3; its content is still used by version 0, so its
			// file stays.
			Assert.IsTrue(pFile.TryGetContentVersion(0L, out ContentVersion dummy4));
			Assert.IsFalse(pFile.TryGetContentVersion(1L, out ContentVersion dummy5));
			Assert.IsTrue(pFile.TryGetContentVersion(2L, out ContentVersion dummy6));
			Assert.IsFalse(pFile.TryGetContentVersion(3L, out ContentVersion dummy7));

			Assert.AreEqual(2, Directory.GetFiles(m_vaultBasePath, "*.tmp").Length, "Still two content versions, none of them shared.");

			// Write another version

			pFile.WriteContent(true, "", "Default", "test.txt", Encoding.ASCII.GetBytes(strC1));

			// The new write takes number 3 again, since 3 was the last number after the previous
			// destroy.
			Assert.IsTrue(pFile.TryGetContentVersion(0L, out ContentVersion dummy196));
			Assert.IsFalse(pFile.TryGetContentVersion(1L, out ContentVersion dummy8));
			Assert.IsTrue(pFile.TryGetContentVersion(2L, out ContentVersion dummy9));
			Assert.IsTrue(pFile.TryGetContentVersion(3L, out ContentVersion dummy10));

			Assert.AreEqual(3, Directory.GetFiles(m_vaultBasePath, "*.tmp").Length, "Three content versions, none of them shared.");

			// Delete all versions

			pFile.DestroyContentVersion(-1L);
			// The three -1 calls remove versions 3, 2 and 0 in that order.
			pFile.DestroyContentVersion(-1L);
			pFile.DestroyContentVersion(-1L);

			Assert.AreEqual(0, pFile.GetContentVersions().Length, "All content versions must have been deleted.");
			// With no version left referencing any content, every vault file has been removed.
			Assert.AreEqual(0, Directory.GetFiles(m_vaultBasePath, "*.tmp").Length, "All file contents must have been deleted.");
		}

		[Test]
		public void FileRenameTest()
		{
			// Create a file with at least one content version

			String strC1 = "Some weird text." + Environment.NewLine;

			// ConnectContent with false is expected to rename the current version rather than add
			// one.
			IFile pFile = null;

			// Make content

			pFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, "F1", "");
			pFile.WriteContent(true, "", "Default", "test0.txt", Encoding.ASCII.GetBytes(strC1));

			// Share version 0 with another name

			pFile.ConnectContent(false, "", "test1.txt", pFile.GetContentVersion(0L).ContentUuid);

			// Only version 0 exists, now named test1.txt, and it still points to the single
			// content file.
			Assert.IsTrue(pFile.TryGetContentVersion(0L, out ContentVersion dummy1));
			Assert.IsFalse(pFile.TryGetContentVersion(1L, out ContentVersion dummy));

			Assert.AreEqual("test1.txt", pFile.GetContentVersion(0L).FileName);
			Assert.AreEqual(1, Directory.GetFiles(m_vaultBasePath, "*.tmp").Length, "One file content.");
		}

		[Test]
		public void FileSizeAndHashTest()
		{
			// Create a file with at least one content version

			String strC1 = "Some weird text." + Environment.NewLine;

			// Kept to compare size and hash against the stored versions.
			Byte[] c1 = Encoding.ASCII.GetBytes(strC1);

			ContentVersion version0;

			IFile pFile = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, "F1", "");
			// WriteContent returns the new version, whose UUID is reused below.
			version0 = pFile.WriteContent(true, "", "Default", "test0.txt", Encoding.ASCII.GetBytes(strC1));

			Console.WriteLine("Size = " + version0.ContentSize);
			Console.WriteLine("Hash = " + version0.ContentHash);

			Assert.AreEqual(c1.Length, pFile.GetContentVersion(0L).ContentSize);
			// Expected hash comes from FileUtils.CalculateHash over the same bytes.
			Assert.AreEqual(FileUtils.CalculateHash(c1), pFile.GetContentVersion(0L).ContentHash);

			// Share version 0 with another name

			pFile.ConnectContent(true, "", "test0.txt", version0.ContentUuid);

			// Connecting version 0's content as version 1 copies its size and hash.
			Assert.AreEqual(c1.Length, pFile.GetContentVersion(1L).ContentSize);
			Assert.AreEqual(FileUtils.CalculateHash(c1), pFile.GetContentVersion(1L).ContentHash);

			// Appending must clear the hash value and update the content size

			pFile.AppendContent(c1);
			// The append goes to the latest version, 1: size doubles, for example 17 bytes become
			// 34 when NewLine is one character, and the hash is reset to an empty string.
			Assert.AreEqual(2 * c1.Length, pFile.GetContentVersion(1L).ContentSize);
			Assert.AreEqual("", pFile.GetContentVersion(1L).ContentHash);

			// Setting size and hash retrieved from another file content version  

			IFile pFile2 = m_pRepository.GetObjTypeByName("Core.File").Create<IFile>(m_pRepository.RootFolder, "F2", "");
			// A second file connects the same content UUID as its version 0.
			pFile2.ConnectContent(true, "", "test0.txt", version0.ContentUuid);

			// The test expects the original size and hash here, not the values after the append.
			Assert.AreEqual(c1.Length, pFile2.GetContentVersion(0L).ContentSize);
			Assert.AreEqual(FileUtils.CalculateHash(c1), pFile2.GetContentVersion(0L).ContentHash);
		}

		#endregion
	}
}
