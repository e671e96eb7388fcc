#if !NETFRAMEWORK
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement;

namespace Plugins.Tests
{
    /// <summary>
    /// Logins checked against slapd: the domain's UserManagementUtils.ValidateAuthentication loads 068's
    /// validator from the config's customValidationClass; the validator binds with the user's external id.
    /// </summary>
    public class LdapTests
    {
        [OneTimeSetUp]
        public void CreateUser()
        {
            // A user without a password of its own, known to LDAP by its external id.
            var repository = PluginsSetup.Repository;
            if (!repository.TryGetUserByName("jdoe", out IUser user))
                repository.ExecuteTransaction(() => repository.CreateUser("jdoe", "LDAP user", LocalServers.LdapDn("jdoe"), null));
        }

        [Test]
        public void UserIsAuthenticatedByLdapBind()
        {
            Assert.IsTrue(UserManagementUtils.ValidateAuthentication(PluginsSetup.Repository, "jdoe", PluginsSetup.LdapPassword, out string message), message);
        }

        [Test]
        public void WrongPasswordIsRefused()
        {
            Assert.IsFalse(UserManagementUtils.ValidateAuthentication(PluginsSetup.Repository, "jdoe", "wrong", out string message));
            StringAssert.Contains("jdoe", message);
        }

        [Test]
        public void AdministratorIsNotCheckedByLdap()
        {
            // LDAP would accept this password for the Administrator's external id; the validator leaves the
            // Administrator to the repository's own password check, which refuses it.
            IUser admin = PluginsSetup.Repository.GetUserByName("Administrator");
            PluginsSetup.Repository.ExecuteTransaction(() => admin.ExternalId = LocalServers.LdapDn("Administrator"));
            Assert.IsFalse(UserManagementUtils.ValidateAuthentication(PluginsSetup.Repository, "Administrator", PluginsSetup.LdapAdminPassword, out string message));
        }
    }
}
#endif
