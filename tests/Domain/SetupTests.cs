using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;

namespace Domain.Tests
{
    [TestFixture, NonParallelizable]
    public class SetupTests : DomainTestBase
    {
        [Test]
        public void PlatformInstallImportsTheDomainModels()
        {
            foreach (string package in new[] { "IceNet.UserManagement", "IceNet.Notification", "IceNet.UnitOfMeasure", "IceNet.AuditTrail", "IceNet.Lifecycle", "IceNet.Platform" })
                Assert.IsTrue(Repository.TryGetPackageByName(package, out IPackage _), package + "\n" + InstallLog);
        }
    }
}
