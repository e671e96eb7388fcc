/*
 * Declares the user management service: configuration, parties and their memberships, team
 * members, passwords, time zones, and per-user attributes and settings. Most members find a party
 * by a string id, but UserManagementPartyGetInfoByName and UserManagementUserGetInfoCached take a
 * name. Attributes and settings each come in a flat form and in a table form keyed by a subject,
 * and the flat setters return a UserManagementUserAttributeValueInfo array.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    /// <summary>
    /// Service definition of user management.
    /// </summary>
    public interface IUserManagementService
    {
        /// <summary>
        /// Takes no arguments, so the reset is not limited to one party or user.
        /// </summary>
        void UserManagementCacheReset();

        UserManagementConfigInfo UserManagementConfigGetInfo();

        void UserManagementConfigUpdate(UserManagementConfigInfo pConfigInfo);

        UserManagementUserAttributeTableInfo[] UserManagementGetUserAttributesTables();

        UserManagementUserAttributeTableInfo[] UserManagementGetUserSettingsTables();

        /// <summary>
        /// The plural form takes a list of party ids as well as the membership ids, and both forms
        /// take the same ignoreDuplicates flag.
        /// </summary>
        void UserManagementPartiesAddMemberships(List<string> ltIds, List<string> ltMembershipIds, bool ignoreDuplicates);

        void UserManagementPartyAddMemberships(string id, List<string> ltMembershipIds, bool ignoreDuplicates);

        UserManagementPartyInfo UserManagementPartyCreate(UserManagementPartyCreateInfo createInfo);

        void UserManagementPartyDelete(string id);

        /// <summary>
        /// Takes the same UserManagementPartyQueryFilterInfo as UserManagementPartyGetList, so a
        /// count can be taken with the same filter before the list is fetched.
        /// </summary>
        int UserManagementPartyGetCount(UserManagementPartyQueryFilterInfo filter);

        UserManagementPartyInfo UserManagementPartyGetInfo(string id);

        UserManagementPartyInfo UserManagementPartyGetInfoByName(string name);

        UserManagementPartyInfo[] UserManagementPartyGetList(UserManagementPartyQueryFilterInfo filter);

        UserManagementPartyInfo[] UserManagementPartyGetMemberships(string id);

        UserManagementPartySelectionInfo[] UserManagementPartyGetSelectionList(UserManagementPartySelectionFilterInfo pFilter);

        UserManagementPartySelectionInfo[] UserManagementPartyGetSelectionListCached(UserManagementPartySelectionFilterInfo pFilter);

        UserManagementPartyInfo UserManagementPartyUpdate(UserManagementPartyInfo updateInfo);

        void UserManagementTeamAddMember(string teamId, string memberId);

        UserManagementPartyInfo[] UserManagementTeamGetMembers(string id);

        void UserManagementTeamRemoveMember(string teamId, string memberId);

        UserManagementTimezoneInfo[] UserManagementTimezoneGetList();

        void UserManagementUserChangePassword(string id, UserManagementPasswordUpdateInfo passwordInfo);

        UserManagementPartyInfo[] UserManagementUserGetExternalIdAlternatives(string id);

        UserManagementUserCachedInfo UserManagementUserGetInfoCached(string name);

        UserManagementUserAttributeValueInfo[] UserManagementUserGetUserAttributes(string id);

        /// <summary>
        /// Returns two out arrays, columns and rows, and the matching setter takes only the row
        /// array.
        /// </summary>
        void UserManagementUserGetUserAttributesTable(string id, string subject, out UserManagementUserAttributeTableColumnInfo[] aColumns, out UserManagementUserAttributeTableRowInfo[] aRows);

        UserManagementUserAttributeValueInfo[] UserManagementUserGetUserSettings(string id);

        void UserManagementUserGetUserSettingsTable(string id, string subject, out UserManagementUserAttributeTableColumnInfo[] aColumns, out UserManagementUserAttributeTableRowInfo[] aRows);

        void UserManagementUserSetExternalIdMapping(string id);

        UserManagementUserAttributeValueInfo[] UserManagementUserSetUserAttributes(string id, UserManagementUserAttributeValueInfo[] userAttributes);

        void UserManagementUserSetUserAttributesTable(string id, string subject, UserManagementUserAttributeTableRowInfo[] aRows);

        UserManagementUserAttributeValueInfo[] UserManagementUserSetUserSettings(string id, UserManagementUserAttributeValueInfo[] userAttributes);

        void UserManagementUserSetUserSettingsTable(string id, string subject, UserManagementUserAttributeTableRowInfo[] aRows);

        /// <summary>
        /// Has the same shape as IPasswordPolicy.ValidatePassword: a bool result plus an out
        /// message.
        /// </summary>
        bool UserManagementValidatePassword(string password, out string message);
    }
}
