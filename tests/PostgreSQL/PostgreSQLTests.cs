/*
 * Runs the PostgreSQL driver against a live local server. Before each test, SetUp creates the
 * ice.net schema with PostgreSQLDatabaseSetup and builds an IDatabase through the factory, which
 * gets a licence object from the test itself. After each test, TearDown drops the schema and
 * asserts that the database no longer reports an ice.net repository. Every test shares this one
 * database, so the fixture is marked NonParallelizable. Writes happen inside a transaction that is
 * committed before the reads. Error tests check the driver's code or the error number and roll
 * back. One test starts the external db2postgres tool and reads the copy it makes in a second
 * database.
 */
using System;
using System.Diagnostics;
using System.IO;
using Npgsql;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.PostgreSQL;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;

namespace PostgreSQL.Tests
{
    /// <summary>The driver on the local server: database given by ICENET_PG_DRIVER_CONNECTION (made by .ci/run).</summary>
    [TestFixture, NonParallelizable]
    public class PostgreSQLTests
    {
        /// <summary>
        /// The environment variable wins when it is set. Otherwise the local default database
        /// icenet_pgtest is used.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_DRIVER_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_pgtest;Username=icenet;Password=icenet";
        // db2postgres's target (made by .ci/run).
        const string TargetCs = "Host=127.0.0.1;Port=5432;Database=icenet_pgtest2;Username=icenet;Password=icenet";

        // The test's own licence, handed to the factory in process.
        class TestLicense : ILicenseInfo
        {
            /// <summary>
            /// The licence never expires, with DateTime.MaxValue, and it grants every feature it is
            /// asked about, so only a missing licence can make the factory refuse.
            /// </summary>
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 1;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        /// <summary>
        /// Both fields are replaced in every SetUp. TearDown then uses the same setup object to
        /// drop what it created.
        /// </summary>
        PostgreSQLDatabaseSetup setup;
        IDatabase db;

        [SetUp]
        public void CreateRepository()
        {
            setup = new PostgreSQLDatabaseSetup(Cs);
            // The schema must exist before the factory connects, so CreateDatabase runs first.
            setup.CreateDatabase();
            db = new PostgreSQLDatabaseFactory { ConnectionString = Cs, LicenseInfo = new TestLicense() }.CreateDatabase();
        }

        [TearDown]
        public void DropRepository()
        {
            setup.DropDatabase();
            // Only the first out value is checked. It must be false after the drop, so any test
            // that leaves the schema behind fails here.
            setup.GetDatabaseStatus(out bool isIceNet, out _, out _, out _);
            Assert.IsFalse(isIceNet);
        }

        [Test]
        public void SetupCreatesRepositoryOfCurrentVersion()
        {
            setup.GetDatabaseStatus(out bool isIceNet, out string version, out bool isMatching, out _);
            // The version string is the failure message, so a mismatch shows the version that was
            // found.
            Assert.IsTrue(isIceNet && isMatching, version);
            Assert.AreEqual("PostgreSQL", db.Service);
        }

        [Test]
        public void StoresModelObjectsRelationshipsAndParties()
        {
            // The ids are declared outside the transaction block, because the reads after the
            // commit use them.
            string oA, oB, adId, fId, rtId, relId, uId;
            using (ITransactionContext tx = db.BeginTransaction())
            {
                // Each write block sets the acting user before its first write.
                db.UpdateContext.UserName = "Administrator";
                // Each create returns the new id as a string through out. The chain is package,
                // attribute type, object type with a Title definition, folder, and then two
                // objects of that type.
                db.PackageCreate("Test", "Test", "", "1", out string pId);
                db.AttrTypeCreate("Title", "Title", "", AttrValueType.String, "", "", pId, out string atId);
                db.ObjTypeCreate("Doc", "Doc", "", false, false, pId, false, out string otId);
                db.ObjTypeCreateAttrDef(otId, atId, "Title", "Title", "", AttrStorageType.Standard, true, 0, out adId);
                db.FolderCreate("0", "Docs", "", out fId);
                db.ObjectCreate(fId, otId, "A", "", out oA);
                db.ObjectCreate(fId, otId, "B", "", out oB);
                db.ObjectSetAttrValues(oA, new[] { new AttrValueRecord { ObjId = oA, AttrDefId = adId, ValueType = AttrValueType.String, AttrValue = "hello" } });
                // C0_n at both ends allows any number of relationships. The From and To roles both
                // use the Doc type, so A→B fits the type.
                db.RelTypeCreate("Ref", "Ref", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pId, false, out rtId);
                db.RelTypeCreateRole(rtId, Direction.From, otId);
                db.RelTypeCreateRole(rtId, Direction.To, otId);
                db.RelationshipCreate(rtId, oA, oB, "", 0, 0, out relId);
                db.PartyCreate("jdoe", PartyType.User, "", "", "hash", "salt", false, out uId);
                // Committing before the reads checks the data as stored, not as seen only inside
                // the open transaction.
                tx.Commit();
            }
            // Reads at most 10 objects of the folder, and both created objects must be among them.
            db.FolderGetObjs(fId, 10, out ObjectRecord[] objs);
            Assert.AreEqual(2, objs.Length);
            db.ObjectGetAttrValues(oA, out AttrValueRecord[] values);
            Assert.AreEqual("hello", values[0].AttrValue);
            // The forward arcs from A must lead to B.
            db.ObjectGetRels(oA, RelDirection.Forward, out RelArcRecord[] arcs);
            Assert.AreEqual(oB, arcs[0].ObjId);
            // The lookup by name must find the user and return the same id that PartyCreate gave.
            db.PartyGetDetailsByName("jdoe", out bool found, out PartyRecord party);
            Assert.IsTrue(found);
            Assert.AreEqual(uId, party.Id);
        }

        [Test]
        public void ExtendedRelationshipsGetNextPositionOnTheirObject()
        {
            string oA, rtId;
            using (ITransactionContext tx = db.BeginTransaction())
            {
                db.UpdateContext.UserName = "Administrator";
                db.PackageCreate("Test", "Test", "", "1", out string pId);
                db.ObjTypeCreate("Doc", "Doc", "", false, false, pId, false, out string otId);
                db.FolderCreate("0", "Docs", "", out string fId);
                db.ObjectCreate(fId, otId, "A", "", out oA);
                db.ObjectCreate(fId, otId, "B", "", out string oB);
                db.ObjectCreate(fId, otId, "C", "", out string oC);
                db.RelTypeCreate("Ref", "Ref", "", "", "", Cardinality.C0_n, Cardinality.C0_n, true, true, pId, false, out rtId);
                db.RelTypeCreateRole(rtId, Direction.From, otId);
                db.RelTypeCreateRole(rtId, Direction.To, otId);
                // The type is switched to extended before the _Xpm relationships are created.
                // Passing -1 as the positions leaves the choice to the driver, so the first arc
                // from A should get 0 and the second 1.
                db.RelTypeSwitchExtended_Xpm(rtId, true);
                db.RelationshipCreate_Xpm(rtId, oA, oB, "", -1, -1, out _);
                db.RelationshipCreate_Xpm(rtId, oA, oC, "", -1, -1, out _);
                tx.Commit();
            }
            // The position is only visible in the relationship type's own table, t_xr_ followed by
            // the type id, so it is read straight through Npgsql. Sorting by c_localid returns the
            // rows in creation order.
            using var conn = new NpgsqlConnection(Cs);
            conn.Open();
            using var cmd = new NpgsqlCommand("SELECT c_posto FROM t_xr_" + rtId + " WHERE c_objfromid = @a ORDER BY c_localid", conn);
            // Ids are strings in the API but integers in the table, so the parameter is parsed.
            cmd.Parameters.AddWithValue("a", int.Parse(oA));
            using var reader = cmd.ExecuteReader();
            var positions = new System.Collections.Generic.List<int>();
            while (reader.Read()) positions.Add(reader.GetInt32(0));
            CollectionAssert.AreEqual(new[] { 0, 1 }, positions);
        }

        [Test]
        public void DuplicateObjTypeNameIsRefusedWithDriverCode()
        {
            using ITransactionContext tx = db.BeginTransaction();
            db.UpdateContext.UserName = "Administrator";
            // The first create succeeds. The second, with the same name, must throw
            // ModelException, and its inner PostgresException carries the driver's own code as
            // MessageText. If the inner exception has another type, the cast throws and the test
            // fails.
            db.ObjTypeCreate("Doc", "Doc", "", false, false, "0", false, out _);
            var e = Assert.Throws<ModelException>(() => db.ObjTypeCreate("Doc", "Doc", "", false, false, "0", false, out _));
            Assert.AreEqual("PDTX_SCM_OBJTP_AEX", ((PostgresException)e.InnerException).MessageText);
            // Rollback leaves nothing behind for TearDown, because the test only needs the
            // exception.
            tx.Rollback();
        }

        [Test]
        public void FavoriteOfUnknownUserIsRefusedWithDriverCode()
        {
            using ITransactionContext tx = db.BeginTransaction();
            // No acting user is set, because the refusal comes from the unknown user "nobody".
            // Here the driver's code arrives wrapped in DatabaseImplException.
            var e = Assert.Throws<DatabaseImplException>(() => db.FavoriteAdd("nobody", "1", ""));
            Assert.AreEqual("PDTX_ADM_USRID_NEX", ((PostgresException)e.InnerException).MessageText);
            tx.Rollback();
        }

        [Test]
        public void PolicyClassReferencedByPolicyIsRefusedAsReferenced()
        {
            using ITransactionContext tx = db.BeginTransaction();
            db.UpdateContext.UserName = "Administrator";
            db.PolicyClassCreate("Test.Class", "Class", "", out string classId);
            db.PolicyCreate("Test.Policy", "", classId, out _);
            // The class cannot be deleted while a policy refers to it. The test expects error code
            // 4464 from the DatabaseException.
            Assert.AreEqual(4464, Assert.Throws<DatabaseException>(() => db.PolicyClassDelete(classId)).ErrorCode);
            tx.Rollback();
        }

        [Test]
        public void FolderObjectsNameTheirUsersAsObjectDetailsDo()
        {
            string fId, oId;
            using (ITransactionContext tx = db.BeginTransaction())
            {
                db.UpdateContext.UserName = "Administrator";
                // A rename takes the trailing blank the creation refuses.
                db.PartyCreate("jdoe", PartyType.User, "", "", "hash", "salt", false, out string uId);
                // The rename adds a trailing blank, and from then on the acting user is that
                // renamed name.
                db.PartyUpdate(uId, "jdoe ", "", "", false, DateTime.UtcNow);
                db.UpdateContext.UserName = "jdoe ";
                db.ObjTypeCreate("Doc", "Doc", "", false, false, "0", false, out string otId);
                db.FolderCreate("0", "Docs", "", out fId);
                db.ObjectCreate(fId, otId, "A", "", out oId);
                // The lock fills LockedBy, so all three user columns have a value to compare.
                db.ObjectLock(oId, uId);
                tx.Commit();
            }
            db.ObjectGetDetails(oId, out _, out ObjectRecord details);
            db.FolderGetObjs(fId, 10, out ObjectRecord[] objs);
            // Object details report the creator as "jdoe". The folder listing must give the same
            // three names as the details, so both reads must treat the trailing blank in the same
            // way.
            Assert.AreEqual("jdoe", details.CreatedBy);
            Assert.AreEqual(new[] { details.CreatedBy, details.ChangedBy, details.LockedBy }, new[] { objs[0].CreatedBy, objs[0].ChangedBy, objs[0].LockedBy });
        }

        [Test]
        public void UnknownNumberRangeIsRefused()
        {
            // No number range has id "999". The refusal is a ModelException with ErrorCode 3200.
            Assert.AreEqual(3200, Assert.Throws<ModelException>(() => db.NumberRangeGetNextValue("999", 1, out _)).ErrorCode);
        }

        [Test]
        public void Db2PostgresCopiesObjectsAndDatabaseFileContent()
        {
            // Source: this repository with two objects and a file content in the database vault (1, System.Database).
            string fId, cId, emptyId;
            using (ITransactionContext tx = db.BeginTransaction())
            {
                db.UpdateContext.UserName = "Administrator";
                db.PackageCreate("Test", "Test", "", "1", out string pId);
                db.ObjTypeCreate("Doc", "Doc", "", false, false, pId, false, out string otId);
                db.FolderCreate("0", "Docs", "", out fId);
                db.ObjectCreate(fId, otId, "A", "", out _);
                db.ObjectCreate(fId, otId, "B", "", out _);
                // Vault id "1" gets one content of length 3 and one of length 0.
                db.FileContentCreate("1", Guid.NewGuid().ToString(), 3, "", "", out cId);
                db.FileContentWriteBlob(cId, new byte[] { 1, 2, 3 });
                db.FileContentCreate("1", Guid.NewGuid().ToString(), 0, "", "", out emptyId);
                db.FileContentWriteBlob(emptyId, new byte[0]);
                tx.Commit();
            }
            // and a content the source holds as NULL
            using (var conn = new NpgsqlConnection(Cs))
            using (var cmd = new NpgsqlCommand("ALTER TABLE t_dbfcontent ALTER c_content DROP NOT NULL; UPDATE t_dbfcontent SET c_content = NULL WHERE c_contentid = @id", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("id", int.Parse(emptyId));
                cmd.ExecuteNonQuery();
            }
            // The target is created empty and dropped in the finally block, even when an assertion
            // or the process fails.
            var target = new PostgreSQLDatabaseSetup(TargetCs);
            target.CreateDatabase();
            try
            {
                // iceinstcmd from its build folder, as the README starts it; it has no licence, so its last step, XPM,
                // ends in the licence refusal after every table is copied and reseeded.
                string root = TestContext.CurrentContext.TestDirectory;
                while (!File.Exists(Path.Combine(root, "IceNet.sln"))) root = Path.GetDirectoryName(root);
                // The repository root is found by climbing up from the test folder until
                // IceNet.sln appears. The tool is then started from the net10.0 build folder of
                // 028.
                var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                    WorkingDirectory = Path.Combine(root, "028_RaltaDorIceNetToolsInstallCmd", "bin", "Debug", "net10.0") };
                // ArgumentList passes each argument on its own, so the connection strings with
                // their semicolons need no quoting.
                foreach (string a in new[] { "iceinstcmd.dll", "database", "db2postgres", "/ssn:PostgreSQL", "/scs:" + Cs, "/pcs:" + TargetCs })
                    start.ArgumentList.Add(a);
                using (Process iceinstcmd = Process.Start(start))
                {
                    string output = iceinstcmd.StandardOutput.ReadToEnd() + iceinstcmd.StandardError.ReadToEnd();
                    iceinstcmd.WaitForExit();
                    // Stdout and stderr are joined, so the licence refusal is found on either
                    // stream.
                    StringAssert.Contains("ICE-1101", output);
                }
                // The copy is read with the source's ids, so the test expects db2postgres to keep
                // object and content ids unchanged.
                IDatabase copy = new PostgreSQLDatabaseFactory { ConnectionString = TargetCs, LicenseInfo = new TestLicense() }.CreateDatabase();
                copy.FolderGetObjs(fId, 10, out ObjectRecord[] objs);
                Assert.AreEqual(2, objs.Length);
                copy.FileContentReadBlob(cId, out byte[] content);
                CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, content);
                copy.FileContentReadBlob(emptyId, out content);
                // The content that was NULL in the source must come back as an empty array, not as
                // null.
                CollectionAssert.IsEmpty(content);
            }
            finally
            {
                target.DropDatabase();
            }
        }

        [Test]
        public void FactoryWithoutLicenseRefuses()
        {
            // Without LicenseInfo the factory must refuse before it hands out a database.
            Assert.Throws<LicenseException>(() => new PostgreSQLDatabaseFactory { ConnectionString = Cs }.CreateDatabase());
        }
    }
}
