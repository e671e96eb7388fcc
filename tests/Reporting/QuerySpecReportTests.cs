using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Database.PostgreSQL.Setup;
using RaltaDor.IceNet.Domain.Reporting;
using RaltaDor.IceNet.Sdk;

namespace Reporting.Tests
{
    /// <summary>
    /// The reports of the "reporting" config section on a PostgreSQL repository (icenet_reporttest, made by .ci/run),
    /// reached through the SDK's connect path with the test's own licence.
    /// </summary>
    public class QuerySpecReportTests
    {
        const string Cs = "Host=127.0.0.1;Port=5432;Database=icenet_reporttest;Username=icenet;Password=icenet";

        /// <summary>
        /// Licence stub of the test type that never expires and licenses every feature.
        /// </summary>
        class TestLicense : ILicenseInfo
        {
            public LicenseType LicenseType => LicenseType.Test;
            public int LicensedUsersCount => 5;
            public string LicenseText => "";
            public string LicenseNumber => "";
            public DateTime LicenseExpiryDate => DateTime.MaxValue;
            public bool IsFeatureLicensed(string featureName) => true;
        }

        string dir;
        PostgreSQLDatabaseSetup setup;
        IDatabaseRepository repo;

        [OneTimeSetUp]
        public void CreateRepository()
        {
            // The config file and the query file stand beside the test assembly (App.config, documents.xml).
            dir = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "reports");
            // ProduceReport writes its result file here, and the test reads it back below as
            // <resultId>.xml.
            Directory.CreateDirectory(dir);
            setup = new PostgreSQLDatabaseSetup(Cs);
            setup.CreateDatabase();
            IceNetApplication.IceNetUserName = "Administrator";
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // The connector's licence cache is private and static, so it is reached by reflection.
            // If the field is renamed, GetField returns null and the GetValue call fails.
            var cache = (ConcurrentDictionary<int, ILicenseInfo>)typeof(RepositoryConnector)
                .GetField("mLicenseInfoCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Stored under the hash code of the factory's licence file path, so the repository
            // created next is given this licence.
            cache[factory.LicenseFilePath.GetHashCode()] = new TestLicense();
            repo = factory.CreateRepository();
            repo.ExecuteTransaction(delegate
            {
                IPackage pkg = repo.CreatePackage("Test", "Test", "", "1.0");
                IObjType doc = repo.CreateObjType("Test.Doc", "Document", "", false, pkg);
                IAttrDef number = doc.CreateAttrDef("Number", "Number", "", repo.CreateAttrType("Test.Number", "Number", "", AttrValueType.String, "", "", pkg));
                // "A-1" appears twice so the filter matches two objects and B-2 none. The GUID
                // suffix keeps the two A-1 names distinct.
                foreach (string n in new[] { "B-2", "A-1", "A-1" })
                    doc.CreateObject(repo.RootFolder, "Spec " + n + " " + Guid.NewGuid().ToString("N").Substring(0, 4), "").SetAttrValue(number, n);
            });
        }

        [OneTimeTearDown]
        public void DropRepository()
        {
            // Clears the injected licence so it does not carry over to other fixtures in the same
            // process.
            RepositoryConnector.ClearCaches();
            setup.DropDatabase();
            Directory.Delete(dir, true);
        }

        [Test]
        public void ConfiguredQueryReportWritesTheRowsOfItsQuery()
        {
            // Single: the config section must hold exactly one report.
            Report report = new ReportHelper(repo).GetReportList().Single();
            Assert.IsInstanceOf<QuerySpecReport>(report);
            Assert.AreEqual("Documents by number", report.DisplayName);
            // A find over all objects takes no folder id: the only parameter is the constraint's.
            Assert.AreEqual(new[] { "number" }, report.GetParamStructure().Select(p => p.Name).ToArray());

            string resultId = report.ProduceReport(new ReportData { ReportName = "Documents", UserName = "Administrator", ReportParamValues = new[] { new ReportParamValue("number", "A-1") } });

            var result = new XmlDocument();
            result.Load(Path.Combine(dir, resultId + ".xml"));
            Assert.AreEqual("A-1", result.SelectSingleNode("/Report/Params/Param[@Name='number']/@Value").Value);
            XmlNodeList names = result.SelectNodes("/Report/Documents/Row/Name");
            // These are the two A-1 objects; B-2 is excluded by the parameter.
            Assert.AreEqual(2, names.Count);
            Assert.That(names.Cast<XmlNode>().Select(n => n.InnerText), Has.All.StartWith("Spec A-1"));
        }
    }
}
