using System;
using System.Collections.Concurrent;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Sdk;

namespace PostgreSQL.Tests
{
    /// <summary>The SDK's connect path (service PostgreSQL) on a fresh repository in ICENET_PG_SDK_CONNECTION (made by .ci/run).</summary>
    [TestFixture, NonParallelizable]
    public class SdkConnectTests
    {
        /// <summary>
        /// A fresh repository is made in this database for every test and dropped afterwards, so
        /// the class is NonParallelizable.
        /// </summary>
        static readonly string Cs = Environment.GetEnvironmentVariable("ICENET_PG_SDK_CONNECTION")
            ?? "Host=127.0.0.1;Port=5432;Database=icenet_test;Username=icenet;Password=icenet";

        // The test's own licence, handed in process to the connector's per-key licence cache.
        class TestLicense : ILicenseInfo
        {
            /// <summary>
            /// These two properties are settable, so a test can ask for a multi-user licence with
            /// zero users.
            /// </summary>
            public LicenseType LicenseType { get; set; } = LicenseType.Test;
            public int LicensedUsersCount { get; set; } = 1;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        PostgreSQLDatabaseSetup setup;

        [SetUp]
        public void FreshRepository()
        {
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            // These static settings are read when Connect calls CreateRepositoryFactory, so they
            // must be set first.
            IceNetApplication.DatabaseService = "PostgreSQL";
            IceNetApplication.DatabaseConnectionString = Cs;
            IceNetApplication.LicenseFilePath = "sdk-connect-tests";
            IceNetApplication.IceNetUserName = "Administrator";
        }

        [TearDown]
        public void DropRepository()
        {
            // The connector's static caches are cleared, so a licence or connection from one test
            // does not carry over to the next.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
        }

        static IDatabaseRepository Connect(ILicenseInfo license)
        {
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The licence cache is a private static field. If the field is renamed, GetField
            // returns null and this line throws.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The key is the hash of the licence file path, computed in this process as the
            // connector computes it. With a licence present, the connector takes it instead of
            // reading a file.
            cache[factory.LicenseFilePath.GetHashCode()] = license;
            return factory.CreateRepository();
        }

        [Test]
        public void FindQueryFindsObjectsByAttributeValue()
        {
            IDatabaseRepository repo = Connect(new TestLicense());
            repo.ExecuteTransaction(delegate
            {
                IPackage pkg = repo.CreatePackage("Test", "Test", "", "1.0");
                IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
                IAttrDef number = doc.CreateAttrDef("Number", "Number", "", repo.CreateAttrType("Test.Number", "Number", "", AttrValueType.String, "", "", pkg));
                // "A-1" occurs twice, so the equality constraint must match two objects.
                foreach (string n in new[] { "A-1", "B-2", "A-1" })
                    doc.CreateObject(repo.RootFolder, "Spec " + n, "").SetAttrValue(number, n);
            });

            FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
            spec.Name = "byNumber";
            spec.ObjTypeName = "Test.Doc";
            spec.Range = FindRange.Global;
            spec.Constraints.Add(new FindConstraint { FieldType = FindFieldType.Attribute, AttrDefDeclTypeName = "Test.Doc", AttrDefName = "Number", ConstraintType = FindConstraintType.Equal, Parameter0Name = "n" });
            spec.Fields.Add(new FindField { Name = "name", FieldType = FindFieldType.Name });
            var parameters = (FindQueryParameters)spec.GetParameters();
            // The key "n" must match Parameter0Name in the constraint.
            parameters.ConstraintValues["n"] = "A-1";

            var table = (DbTable)repo.ExecuteQuery(spec, parameters);
            Assert.AreEqual(2, table.Rows.Count);
            // "name" is the only field. Both matches are named "Spec A-1", so row order does not
            // matter here.
            Assert.AreEqual("Spec A-1", table.Rows[0][0]);
        }

        [Test]
        public void RelatedObjectsReadTheirRelationshipBack()
        {
            IDatabaseRepository repo = Connect(new TestLicense());
            // This is set inside the delegate and read only after the transaction has committed.
            string fromId = null;
            repo.ExecuteTransaction(delegate
            {
                IPackage pkg = repo.CreatePackage("Test", "Test", "", "1.0");
                IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
                IRelType refers = repo.CreateRelType("Test.Refers", "Refers", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pkg);
                refers.AddObjType(doc, Direction.From);
                refers.AddObjType(doc, Direction.To);
                IObject spec = doc.CreateObject(repo.RootFolder, "Spec", "");
                refers.CreateRelationship(spec, doc.CreateObject(repo.RootFolder, "Drawing", ""), "");
                fromId = spec.Id;
            });

            IRelationship[] rels = repo.GetObject(fromId).GetRelationships("Test.Refers", RelDirection.Forward);
            Assert.AreEqual(1, rels.Length);
            Assert.AreEqual("Drawing", rels[0].ObjectTo.Name);
        }

        [Test]
        public void ExpandQueryFindsRelatedObjects()
        {
            IDatabaseRepository repo = Connect(new TestLicense());
            string fromId = null;
            repo.ExecuteTransaction(delegate
            {
                IPackage pkg = repo.CreatePackage("Test", "Test", "", "1.0");
                IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
                IRelType refers = repo.CreateRelType("Test.Refers", "Refers", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, pkg);
                refers.AddObjType(doc, Direction.From);
                refers.AddObjType(doc, Direction.To);
                IObject spec = doc.CreateObject(repo.RootFolder, "Spec", "");
                refers.CreateRelationship(spec, doc.CreateObject(repo.RootFolder, "Drawing", ""), "");
                refers.CreateRelationship(spec, doc.CreateObject(repo.RootFolder, "Sheet", ""), "");
                // "Other" refers to Spec, not the other way round, so the forward step must leave
                // it out.
                refers.CreateRelationship(doc.CreateObject(repo.RootFolder, "Other", ""), spec, "");
                fromId = spec.Id;
            });

            RaltaDor.IceNet.Core.Database.Query.ExpandQuerySpecification expand = IceNetSdk.CreateExpandQuerySpecification();
            expand.Name = "referenced";
            expand.AnchorType = ExpandAnchorType.Any;
            expand.Steps.Add(new ExpandStep { RelTypeName = "Test.Refers", RelDirection = RelDirection.Forward });
            expand.Fields.Add(new ExpandField { Name = "id", StepRefIndex = 0, ItemType = ExpandItemType.Object, FieldType = ExpandFieldType.Id });
            expand.Fields.Add(new ExpandField { Name = "name", StepRefIndex = 0, ItemType = ExpandItemType.Object, FieldType = ExpandFieldType.Name });
            var parameters = (ExpandQueryParameters)expand.GetParameters();
            parameters.AnchorObjectId = fromId;

            var table = (DbTable)repo.ExecuteQuery(expand, parameters);
            var names = new System.Collections.Generic.List<string>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Columns follow the order of the fields: 0 is the id and 1 is the name. Each id
                // must resolve to the object whose name was returned.
                Assert.AreEqual(repo.GetObject((string)table.Rows[i][0]).Name, table.Rows[i][1]);
                names.Add((string)table.Rows[i][1]);
            }
            // The query's row order is not part of what is asserted, so the names are sorted
            // first.
            names.Sort();
            CollectionAssert.AreEqual(new[] { "Drawing", "Sheet" }, names);
        }

        [Test]
        public void LicenceForNoUsersGivesARepositoryThatRefusesLicensedWork()
        {
            // A multi-user licence for zero users still connects.
            IDatabaseRepository repo = Connect(new TestLicense { LicenseType = LicenseType.MultiUser, LicensedUsersCount = 0 });

            // The repository returned is the unlicensed implementation. The refusal only comes at
            // the first licensed operation.
            Assert.IsInstanceOf<CUnlicensedDatabaseRepositoryImpl>(repo);
            Assert.Throws<LicenseException>(() => repo.CreatePackage("Test", "Test", "", "1.0"));
        }
    }
}
