/*
 * Checks DatabaseUtils helpers against a live repository: party lookup with different filter
 * combinations, copying a template object's policy memberships, purging files that share contents,
 * and cloning query specifications. Each test builds its data in ExecuteTransaction calls. Most
 * tests then assert on repository state after the helper runs; the party lookup test only requires
 * that the calls return without throwing. The purge test depends on call order: contents are
 * created before any transaction, files connect them in one transaction, and each purge runs in
 * its own transaction with checks in between.
 */
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base.Database.Query;

namespace RaltaDor.IceNet.Test.Base.Database.Utils
{
    [TestFixture]
    [Category("Database")]
    public class DatabaseUtilsTest : DatabaseTestBase
    {
        [Test]
        public void GetPartiesByAuthorizationTest()
        {
            // This transaction is empty, and the party queries that follow run outside any
            // transaction.
            Repository.ExecuteTransaction(delegate()
            {
            });

            // PartyFilter values are combined with bitwise OR below, so they act as flags. The
            // results are discarded, and the test only checks that each combination runs without
            // an exception.
            DatabaseUtils.GetParties(Repository, DatabaseUtils.PartyFilter.All, PartyType.Any, null, 0);
            DatabaseUtils.GetParties(Repository, DatabaseUtils.PartyFilter.IncludeSystemAccounts, PartyType.Any, null, 0);
            DatabaseUtils.GetParties(Repository, DatabaseUtils.PartyFilter.SameOrganizationalUnitOrPublic, PartyType.Any, "Administrator", 30);
            DatabaseUtils.GetParties(Repository, DatabaseUtils.PartyFilter.SameOrganizationalUnitOrPublic | DatabaseUtils.PartyFilter.HasPermissionForFilterMasks, PartyType.Any, "Administrator", 30);
            DatabaseUtils.GetParties(Repository, DatabaseUtils.PartyFilter.SameOrganizationalUnitOrPublic | DatabaseUtils.PartyFilter.HasPermissionForFilterMasks, PartyType.Any, "Everyone", 30);
        }

        [Test]
        public void AssignToPoliciesFromTemplateTest()
        {
            Repository.ExecuteTransaction(delegate()
            {
                // Five policies of one class are created. Which of them hold object1 after each
                // template copy shows how the helper adds and removes memberships.
                IPolicyClass pc = Repository.CreatePolicyClass("C", "C", "");
                IPolicy p1 = Repository.CreatePolicy("P1", "", pc);
                IPolicy p2 = Repository.CreatePolicy("P2", "", pc);
                IPolicy p3 = Repository.CreatePolicy("P3", "", pc);
                IPolicy p4 = Repository.CreatePolicy("P4", "", pc);
                IPolicy p5 = Repository.CreatePolicy("P5", "", pc);

                IObject object1 = Repository.GetObjTypeByName("Core.File").CreateObject(Repository.RootFolder, "O1", "");
                IObject object2 = Repository.GetObjTypeByName("Core.File").CreateObject(Repository.RootFolder, "O2", "");

                IObject object3 = Repository.GetObjTypeByName("Core.File").CreateObject(Repository.RootFolder, "O3", "");

                // Starting state: object1 is in P1, P2 and P3, and the template object2 is in P3
                // and P4.
                p1.AddObject(object1);
                p2.AddObject(object1);
                p3.AddObject(object1);

                p3.AddObject(object2);
                p4.AddObject(object2);
                // P5 hat nichts

                DatabaseUtils.AssignToPoliciesFromTemplate(Repository, object1, object2, false);

                // With false, object1 keeps P1, P2 and P3 and gains P4 from the template, so
                // memberships are only added; P5 still does not hold it.
                Assert.IsTrue(p1.ContainsObject(object1));
                Assert.IsTrue(p2.ContainsObject(object1));
                Assert.IsTrue(p3.ContainsObject(object1));
                Assert.IsTrue(p4.ContainsObject(object1));
                Assert.IsFalse(p5.ContainsObject(object1));

                DatabaseUtils.AssignToPoliciesFromTemplate(Repository, object1, object2, true);

                // With true, memberships the template lacks are removed: P1 and P2 drop object1,
                // while P3 and P4 keep it, leaving exactly object2's set.
                Assert.IsFalse(p1.ContainsObject(object1));
                Assert.IsFalse(p2.ContainsObject(object1));
                Assert.IsTrue(p3.ContainsObject(object1));
                Assert.IsTrue(p4.ContainsObject(object1));
                Assert.IsFalse(p5.ContainsObject(object1));
            });
        }

        [Test]
        public void FastPurgeSharedContentTest()
        {
            // Contents are created before any transaction and are connected to files later by
            // their uuid.
            string contentUuid1 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, "System.Database", new byte[4]);
            string contentUuid2 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, "System.Database", new byte[4]);
            string contentUuid3 = DatabaseUtils.CreateFileContentBeforeConnectTransaction(Repository, "System.Database", new byte[4]);

            Repository.ExecuteTransaction(delegate
            {
                Repository.GetVaultByName("System.Database");

                IFile fileA = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "A", "");
                fileA.AddKey("A");
                // A connects content1 three times, B connects contents 1, 2 and 3, and C connects
                // content1 once and content3 three times. As a result, content1 is shared by all
                // three files, content2 is used only by B, and content3 by B and C.
                fileA.ConnectContent(true, "", "nothing", contentUuid1);
                fileA.ConnectContent(true, "", "nothing", contentUuid1);
                fileA.ConnectContent(true, "", "nothing", contentUuid1);

                IFile fileB = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "B", "");
                fileB.AddKey("B");
                IFile fileC = Repository.GetObjTypeByName("Core.File").Create<IFile>(Repository.RootFolder, "C", "");
                fileC.AddKey("C");

                fileB.ConnectContent(true, "", "nothing", contentUuid1);
                fileB.ConnectContent(true, "", "nothing", contentUuid2);
                fileB.ConnectContent(true, "", "nothing", contentUuid3);

                fileC.ConnectContent(true, "", "nothing", contentUuid1);
                fileC.ConnectContent(true, "", "nothing", contentUuid3);
                fileC.ConnectContent(true, "", "nothing", contentUuid3);
                fileC.ConnectContent(true, "", "nothing", contentUuid3);
            });

            Repository.ExecuteTransaction(delegate
            {
                DatabaseUtils.FastPurge(Repository, Repository.GetObjectByKey("A"), false);
            });

            // Ob eine bestimmte Database.FileContent noch existiert, wird per Repository.TryGetFileContentByUuid() ermittelt.

            FileContent fileContent;

            // After A is purged, every content is still referenced by B or C, so all three remain.
            Assert.IsTrue(Repository.TryGetFileContentByUuid(contentUuid1, out fileContent));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(contentUuid2, out fileContent));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(contentUuid3, out fileContent));

            Repository.ExecuteTransaction(delegate
            {
                DatabaseUtils.FastPurge(Repository, Repository.GetObjectByKey("B"), false);
            });

            // Purging B removes content2, which only B used, while content1 and content3 survive
            // through C.
            Assert.IsTrue(Repository.TryGetFileContentByUuid(contentUuid1, out fileContent));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(contentUuid2, out fileContent));
            Assert.IsTrue(Repository.TryGetFileContentByUuid(contentUuid3, out fileContent));

            Repository.ExecuteTransaction(delegate
            {
                DatabaseUtils.FastPurge(Repository, Repository.GetObjectByKey("C"), false);
            });

            // Nach der dritten Löschaktion: nichts mehr da
            Assert.IsFalse(Repository.TryGetFileContentByUuid(contentUuid1, out fileContent));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(contentUuid2, out fileContent));
            Assert.IsFalse(Repository.TryGetFileContentByUuid(contentUuid3, out fileContent));
        }

        [Test]
        public void CloneQueryTest()
        {
            // The specification from TopLevelAssembliesOfFolderQuery is cloned, and the clone must
            // still hold a constraint whose subquery is a FindQuerySpecification named
            // ChildMasterIdsInSameFolder. This shows nested subqueries are carried into the copy.
            // A clone or subquery of another type fails on the cast.
            Assert.IsTrue(((FindQuerySpecification)DatabaseUtils.CloneQuerySpecification(new TopLevelAssembliesOfFolderQuery(Repository).CreateSpecification())).Constraints.Any(c => (c.Subquery != null && ((FindQuerySpecification)c.Subquery).Name == "ChildMasterIdsInSameFolder")));
        }
    }
}
