/*
 * Tests the user-management service's party lists and a Studio permission check on the base
 * class's repository. Each call goes through the SDK service adapter for a named user. Parties
 * created here remain for the whole fixture, so each test uses names of its own and checks by name
 * rather than by count. The tests cover the Teams filter on active parties, a descending selection
 * sort on two fields, and a refusal for a user who has no rights.
 */
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk.Service;

namespace Domain.Tests
{
    [TestFixture, NonParallelizable]
    public class PartyListAndPermissionTests : DomainTestBase
    {
        /// <summary>
        /// A property, so every use asks the adapter again for the Administrator's service over the
        /// shared repository.
        /// </summary>
        UserManagementService Users => RepositoryServiceAdapter<UserManagementService>.Instance(Repository, "Administrator");

        [Test]
        public void ActiveTeamsLeaveOutAnInactiveGroup()
        {
            // Both parties are groups, so only IsInactive separates them when Teams is queried
            // with FilterActive set.
            Users.UserManagementPartyCreate(new UserManagementPartyCreateInfo { Name = "Retired", Description = "", ExternalId = "", PartyType = UserManagementPartyType.Group, IsInactive = true });
            Users.UserManagementPartyCreate(new UserManagementPartyCreateInfo { Name = "Crew", Description = "", ExternalId = "", PartyType = UserManagementPartyType.Group });

            var teams = Users.UserManagementPartyGetList(new UserManagementPartyQueryFilterInfo { QueryKind = UserManagementPartyQueryKind.Teams, FilterActive = true, MaxResults = 100 });
            CollectionAssert.Contains(teams.Select(t => t.Name), "Crew");
            CollectionAssert.DoesNotContain(teams.Select(t => t.Name), "Retired");
        }

        [Test]
        public void TheSelectionListSortsDescendingWhenAsked()
        {
            // Created out of order, so the result SelC, SelB, SelA can only come from the
            // requested descending sort.
            foreach (string name in new[] { "SelA", "SelC", "SelB" })
                Users.UserManagementPartyCreate(new UserManagementPartyCreateInfo { Name = name, Description = "", ExternalId = "", PartyType = UserManagementPartyType.Group });

            // The same check runs for sorting by name and by display text; the field's name is the
            // assertion message and tells which pass failed.
            foreach (var field in new[] { UserManagementPartySelectionFieldType.Name, UserManagementPartySelectionFieldType.DisplayText })
            {
                // IncludeNames limits the list to the three groups, so no other team can appear
                // between them.
                var parties = Users.UserManagementPartyGetSelectionListCached(new UserManagementPartySelectionFilterInfo
                {
                    QueryKind = UserManagementPartyQueryKind.Teams, IncludeNames = new[] { "SelA", "SelB", "SelC" },
                    Sorting = new[] { new UserManagementPartySelectionSortInfo { FieldType = field, Order = RaltaDor.IceNet.Core.Database.SortOrder.Descending } }
                });
                // AreEqual compares element by element, so the order is checked and not only the
                // members.
                CollectionAssert.AreEqual(new[] { "SelC", "SelB", "SelA" }, parties.Select(p => p.Name), field.ToString());
            }
        }

        [Test]
        public void AUserWithoutRightsGetsNoPermissionList()
        {
            // The user gets a password and empty user data, and no authorization is granted to it
            // anywhere in this test.
            Users.UserManagementPartyCreate(new UserManagementPartyCreateInfo
            {
                Name = "outsider", Description = "", ExternalId = "", PartyType = UserManagementPartyType.User,
                PasswordInfo = new UserManagementPasswordUpdateInfo { PasswordType = UserManagementPasswordUpdateType.Password, Password = "Secret-123" },
                UserData = new UserManagementUserDataInfo()
            });
            string adminId = Repository.GetUserByName("Administrator").Id;

            // The Administrator's call is the control: it must finish without throwing, so the
            // exception below comes from the caller's rights and not from the request itself.
            RepositoryServiceAdapter<StudioService>.Instance(Repository, "Administrator").AuthGetList(AuthorizedItemType.Party, adminId, out AuthAssignmentInfo[] _);
            // Catch passes for PartyAuthorizationException or any type derived from it.
            Assert.Catch<RaltaDor.IceNet.Core.Database.PartyAuthorizationException>(() => RepositoryServiceAdapter<StudioService>.Instance(Repository, "outsider").AuthGetList(AuthorizedItemType.Party, adminId, out AuthAssignmentInfo[] _));
        }
    }
}
