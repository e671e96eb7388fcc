using System;
using System.Linq;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace Domain.Tests
{
    /// <summary>The setups as 028's `platform install` and `customaction install` run them, then the BOs they bring.</summary>
    [TestFixture, NonParallelizable]
    public class SetupTests : DomainTestBase
    {
        /// <summary>
        /// Order makes these run in sequence; each test needs what the one before installed.
        /// </summary>
        [Test, Order(1)]
        public void PlatformInstallImportsTheDomainModels()
        {
            // The install log is added to each failure message to show why a package is missing.
            foreach (string package in new[] { "IceNet.UserManagement", "IceNet.Notification", "IceNet.UnitOfMeasure", "IceNet.AuditTrail", "IceNet.Lifecycle", "IceNet.Platform" })
                Assert.IsTrue(Repository.TryGetPackageByName(package, out IPackage _), package + "\n" + InstallLog);
            // The platform's configuration object, found by key, shows the import brought data as
            // well as models.
            Assert.IsTrue(Repository.TryGetObjectByKey("Config.IceNet.Platform", out IObject _));
        }

        [Test, Order(2)]
        public void EachPackageInstallActionRunsOnTheInstalledPlatform()
        {
            var log = new StringBuilder();
            // Run in the order listed, with one shared log, so a failure message shows all output
            // so far.
            Func<bool>[] installs =
            {
                () => new RaltaDor.IceNet.Domain.UserManagement.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.Notification.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.UnitOfMeasure.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.AuditTrail.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.Lifecycle.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.Folders.Setup.InstallAction().Install(Repository, log),
                () => new RaltaDor.IceNet.Domain.Subscription.Setup.InstallAction().Install(Repository, log),
            };
            foreach (Func<bool> install in installs)
                Assert.IsTrue(install(), log.ToString());
            // Folders and Subscription are only there after their own install actions.
            Assert.IsTrue(Repository.TryGetPackageByName("IceNet.Folders", out IPackage _), log.ToString());
            Assert.IsTrue(Repository.TryGetPackageByName("IceNet.Subscription", out IPackage _), log.ToString());
        }

        [Test, Order(3)]
        public void BusinessObjectsOfEachInstalledTypeComeBackAsTheirImplementation()
        {
            // Registrations for business-object interfaces in the platform setup's assembly.
            var registrations = typeof(RaltaDor.IceNet.Domain.Platform.Setup.InstallAction).Assembly.GetTypes()
                .SelectMany(t => t.GetCustomAttributes(typeof(ObjectImplAttribute), false).Cast<ObjectImplAttribute>())
                .Where(a => a.Interface != null && typeof(IObject).IsAssignableFrom(a.Interface) && a.Interface.Namespace.EndsWith(".BusinessObjects"))
                .ToList();
            int checkedTypes = 0;
            foreach (ObjectImplAttribute registration in registrations)
            {
                // Skips types that are not installed, abstract types and subtypes of
                // Core.Annotation.
                if (!Repository.TryGetObjTypeByName(registration.ObjTypeName, out IObjType objType) || objType.IsAbstract || objType.IsSubtypeOf(Repository.GetObjTypeByName("Core.Annotation")))
                    continue;
                string id = null;
                // Each in a folder of its own: some types allow one object per folder.
                Repository.ExecuteTransaction(() => id = objType.CreateObject(Repository.RootFolder.CreateChild(registration.ObjTypeName, ""), "BO", "").Id);
                // IObject.Cast is generic, so it is called by reflection with each registered
                // interface.
                object bo = typeof(IObject).GetMethod("Cast").MakeGenericMethod(registration.Interface).Invoke(Repository.GetObject(id), null);
                Assert.IsTrue(registration.Interface.IsInstanceOfType(bo), registration.ObjTypeName);
                StringAssert.EndsWith("Impl", bo.GetType().Name, registration.ObjTypeName);
                checkedTypes++;
            }
            // More than ten checked types keeps the test from passing when nearly every type is
            // skipped.
            Assert.Greater(checkedTypes, 10);
        }
    }
}
