/*
 * Writes seven content versions to one file, destroys version 2 and copies the file into its own
 * folder. The copy is expected to keep six versions with their original numbers 0, 1, 3, 4, 5 and
 * 6, so the gap left by the deletion is preserved rather than renumbered.
 */
using System;
using System.Linq;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Vault
{
    [TestFixture]
    [Category("Database")]
    public class FileImplTest: DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
        }

        [Test]
        public void FileCopyTest()
        {
            var content = System.Text.Encoding.ASCII.GetBytes("1234567890");
            Core.Model.File.IFile file = null;
            Repository.ExecuteTransaction(delegate ()
            {
                file = Repository.GetObjTypeByName("Core.File").Create<Core.Model.File.IFile>(Repository.RootFolder, "F1", "");
                // Seven writes in one transaction produce versions 0 through 6, as the assertions
                // below rely on.
                file.WriteContent(true, "", "System.Database", "test0.txt", content);
                file.WriteContent(true, "", "System.Database", "test1.txt", content);
                file.WriteContent(true, "", "System.Database", "test2.txt", content);
                file.WriteContent(true, "", "System.Database", "test3.txt", content);
                file.WriteContent(true, "", "System.Database", "test4.txt", content);
                file.WriteContent(true, "", "System.Database", "test5.txt", content);
                file.WriteContent(true, "", "System.Database", "test6.txt", content);

                // Removes a middle version, so the copy has to handle a gap in the numbering.
                file.DestroyContentVersion(2); // Introduce deletion
            });

            Core.Model.File.IFile file2 = null;
            Repository.ExecuteTransaction(delegate ()
            {
                // CopyTo places the copy in the source file's own folder. The returned object is
                // cast to IFile to read its versions.
                file2 = file.CopyTo(file.Folder).Cast<Core.Model.File.IFile>();
            });

            var versions = file2.GetContentVersions();
            Assert.AreEqual(6, versions.Length);
            Assert.AreEqual(0, versions[0].Version);
            Assert.AreEqual(1, versions[1].Version);
            // The third entry is version 3, not 2, which shows that numbers skip the destroyed
            // version.
            Assert.AreEqual(3, versions[2].Version);
            Assert.AreEqual(4, versions[3].Version);
            Assert.AreEqual(5, versions[4].Version);
            Assert.AreEqual(6, versions[5].Version);
        }
    }
}
