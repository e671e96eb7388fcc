/*
 * Checks that an object whose type takes on the audit-trail supertype keeps every entry appended
 * to its trail. Two changes are appended, each in a transaction of its own, and the trail's XML,
 * read back as UTF-8 text, must still hold both descriptions.
 */
using System;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace Domain.Tests
{
    [TestFixture, NonParallelizable]
    public class AuditTrailTests : DomainTestBase
    {
        [Test]
        public void AnItemWithoutALinkedTrailKeepsItsEarlierEntries()
        {
            // Only the new object's id leaves the setup transaction, and each later step fetches
            // the object afresh by that id.
            string id = null;
            Repository.ExecuteTransaction(() =>
            {
                IPackage package = Repository.CreatePackage("Logbook", "Logbook");
                package.AddDependency(Repository.GetPackageByName("IceNet.AuditTrail"));
                IObjType type = Repository.CreateObjType("Logbook.Entry", "Entry", "", false, package);
                type.AddSupertype(Repository.GetObjTypeByName("IceNet.AuditTrail.Traceable"));
                id = type.CreateObject(Repository.RootFolder, "Entry 1").Id;
            });
            // One transaction per reason, so the second append starts from what the first one
            // left; the test fails if an append replaces earlier entries.
            foreach (string reason in new[] { "first", "second" })
                Repository.ExecuteTransaction(() => Repository.GetObject(id).Cast<ITraceable>().Append(new StandardChangeEntry("Administrator", DateTime.UtcNow, reason, reason + " change")));

            string xml = Encoding.UTF8.GetString(Repository.GetObject(id).Cast<ITraceable>().GetAuditTrailXmlContent("trail"));
            StringAssert.Contains("first change", xml);
            StringAssert.Contains("second change", xml);
        }
    }
}
