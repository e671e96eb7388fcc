/*
 * Translates between the service contract and the core repository for authorization data:
 * permission levels, qualifications, profiles, and each item's permission and qualification
 * assignments. Each service method validates its parameters, maps the contract item type to the
 * core type with ToItemType, checks the caller's rights, and only then reads from or writes to
 * Repository. Read methods project repository entries into the Info classes and resolve their
 * display texts along the way. Write methods apply every entry of the incoming array inside a
 * single Repository.ExecuteTransaction delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.Service;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>Implements authorization related service functionality (permissions (ACL), qualifications).</summary>
    public class AuthorizationService : IceNetService, IAuthorizationService
    {
        #region Conversion Methods

        /// <summary>Converts the core authorization item type to the data contract authorization item type.</summary>
        /// <param name="itemType">The core authorization item type.</param>
        /// <returns>The data contract enum value.</returns>
        public static AuthorizationItemType ToItemType(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType)
        {
            // The initial Object value is a placeholder that every matching case overwrites;
            // unmapped values reach the default branch and throw instead of falling back to
            // Object.
            AuthorizationItemType result = AuthorizationItemType.Object;
            switch (itemType)
            {
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object:
                    result = AuthorizationItemType.Object;
                    break;
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Policy:
                    result = AuthorizationItemType.Policy;
                    break;
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Folder:
                    result = AuthorizationItemType.Folder;
                    break;
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Package:
                    result = AuthorizationItemType.Package;
                    break;
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Party:
                    result = AuthorizationItemType.Party;
                    break;
                case RaltaDor.IceNet.Core.Database.AuthorizedItemType.Profile:
                    result = AuthorizationItemType.Profile;
                    break;
                default:
                    // Any enum value outside the six mapped members, such as an integer cast into
                    // the enum, fails here, so adding a core item type needs a case in this
                    // method.
                    throw new Exception("AuthorizationService.ToItemType: invalid value.");
            }

            return result;
        }

        /// <summary>Converts the data contract authorization item type to the core authorization item type.</summary>
        /// <param name="itemType">The data contact authorization item type.</param>
        /// <returns>The core enum value.</returns>
        public static RaltaDor.IceNet.Core.Database.AuthorizedItemType ToItemType(AuthorizationItemType itemType)
        {
            // This is the reverse of the overload above, so the two switches must list the same
            // six members or round trips will fail.
            RaltaDor.IceNet.Core.Database.AuthorizedItemType result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
            switch (itemType)
            {
                case AuthorizationItemType.Object:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Object;
                    break;
                case AuthorizationItemType.Policy:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Policy;
                    break;
                case AuthorizationItemType.Folder:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Folder;
                    break;
                case AuthorizationItemType.Package:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Package;
                    break;
                case AuthorizationItemType.Party:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Party;
                    break;
                case AuthorizationItemType.Profile:
                    result = RaltaDor.IceNet.Core.Database.AuthorizedItemType.Profile;
                    break;
                default:
                    // Callers pass client-supplied item types through here, so an out-of-range
                    // ItemType from a request surfaces as this exception before any authorization
                    // check or repository access.
                    throw new Exception("AuthorizationService.ToItemType: invalid value.");
            }

            return result;
        }

        #endregion

        #region AuthorizationPermissionGetLevels

        /// <summary>Gets the permission levels with their display name.</summary>
        /// <returns>The possible permission levels.</returns>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Gets the permission levels with their display name.")]
        [return :ServiceParameter("PermissionLevels"), ServiceRequired, Description("The possible permission levels.")]
        public AuthorizationPermissionLevelInfo[] AuthorizationPermissionGetLevels()
        {
            // Each level pair from DatabaseUtils is copied in the order it is enumerated, with no
            // sorting or filtering.
            var result = new List<AuthorizationPermissionLevelInfo>();

            foreach (var level in DatabaseUtils.GetAuthorizationLevels(true))
            {
                // First holds the numeric level and Second its display text; the numeric level is
                // the same value that PermissionLevel carries in the assignment classes.
                result.Add(new AuthorizationPermissionLevelInfo { Level = level.First, DisplayName = level.Second });
            }

            return result.ToArray();
        }

        #endregion

        #region AuthorizationQualificationGetList

        /// <summary>Retrieves all qualifications.</summary>
        /// <returns>The qualifications.</returns>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Retrieves all qualifications.")]
        [return :ServiceParameter("Qualifications"), ServiceRequired, Description("The qualifications.")]
        public AuthorizationQualificationInfo[] AuthorizationQualificationGetList()
        {
            // The display name and description are resolved per qualification by DatabaseUtils
            // rather than read directly from the entry, and the full list is returned without any
            // authorization check.
            return Repository.GetQualifications().Select(qualification => new AuthorizationQualificationInfo
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = DatabaseUtils.GetDisplayName(qualification),
                Description = DatabaseUtils.GetDescription(qualification)
            }).ToArray();
        }

        #endregion

        #region AuthorizationItemGetAuthorizations

        /// <summary>Retrieves the authorization assignments of an item.</summary>
        /// <param name="itemType">The type of the item to get permissions of.</param>
        /// <param name="itemId">The ID of the item to get permissions of.</param>
        /// <returns>The authorizations for that item.</returns>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Retrieves the authorization assignments of an item.")]
        [return :ServiceParameter("Authorizations"), ServiceRequired, Description("The authorizations for that item.")]
        public AuthorizationAuthorizationAssignmenInfo AuthorizationItemGetAuthorizations(
            [ServiceParameter("ItemType"), ServiceRequired,
            Description("The type of the item to get permissions of.")]
            AuthorizationItemType itemType,
            [ServiceParameter("ItemID"), ServiceRequired,
            Description("The ID of the item to get permissions of.")]
            string itemId)
        {
            // The item ID is validated before the authorization check, because both
            // CheckAuthorization and the repository lookups below use it.
            ExceptionUtils.CheckParamNotNull("ItemID", itemId, true);

            // Parties and objects have a shortcut: a caller with Read on System.Management skips
            // the per-item check. Folders, policies, packages and profiles always need Read on the
            // item itself, and so do parties and objects when the caller lacks that management
            // right.
            if (!((itemType == AuthorizationItemType.Party || itemType == AuthorizationItemType.Object) && HasAuthorization("System.Management", AuthorizationLevel.Read)))
            {
                CheckAuthorization(ToItemType(itemType), itemId, AuthorizationLevel.Read);
            }

            // The display text cache is loaded once and shared by both projections below, so each
            // party name is resolved from the same snapshot instead of through one repository call
            // per entry.
            var c = UserDisplayTextCache.Load(Repository);

            // Permissions are read for every item type, and each entry's numeric level is paired
            // with its text from DatabaseUtils.GetAuthorizationText.
            var permissions = Repository.GetAuthorizations(ToItemType(itemType), itemId).Select(entry => new AuthorizationPermissionAssignmentInfo
            {
                PartyType = UserManagementService.ToPartyType(entry.PartyType),
                PartyName = entry.PartyName,
                PartyDisplayText = c.GetDisplayText(entry.PartyName),
                PermissionLevel = entry.Authorization,
                PermissionLevelDisplayName = DatabaseUtils.GetAuthorizationText(entry.Authorization)
            }).ToArray();

            // Only objects, policies and folders can carry qualifications; for packages, parties
            // and profiles an empty QualificationEntry array is used, so the response holds an
            // empty Qualifications array rather than null. Objects and folders are loaded through
            // the IRepository cast, while policies use GetPolicyById.
            var qualifications = (itemType == AuthorizationItemType.Object ? Repository.GetQualifications(((IRepository)Repository).GetObject(itemId)) :
                itemType == AuthorizationItemType.Policy ? Repository.GetQualifications(Repository.GetPolicyById(itemId)) :
                itemType == AuthorizationItemType.Folder ? Repository.GetQualifications(((IRepository)Repository).GetFolder(itemId)) :
                new QualificationEntry[0]).Select(entry => new AuthorizationQualificationAssignmenInfo
                {
                    PartyType = UserManagementService.ToPartyType(entry.PartyType),
                    PartyName = entry.PartyName,
                    PartyDisplayText = c.GetDisplayText(entry.PartyName),
                    QualificationName = entry.QualificationName,
                    QualificationDisplayName = entry.QualificationDisplayName
                }).ToArray();

            // Both arrays are always set, and either one may be empty.
            return new AuthorizationAuthorizationAssignmenInfo { Permissions = permissions, Qualifications = qualifications };
        }

        #endregion

        #region AuthorizationItemSetPermissions

        /// <summary>Sets permissions of an item.</summary>
        /// <param name="itemType">The type of the item to set permissions.</param>
        /// <param name="itemId">The ID of the item to set permissions.</param>
        /// <param name="aPermissions">The permission assignment information.</param>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Sets permissions of an item.")]
        public void AuthorizationItemSetPermissions(
            [ServiceParameter("ItemType"), ServiceRequired,
            Description("The type of the item to set permissions.")]
            AuthorizationItemType itemType,
            [ServiceParameter("ItemID"), ServiceRequired,
            Description("The ID of the item to set permissions.")]
            string itemId,
            [ServiceParameter("Permissions"), ServiceRequired,
            Description("The permission assignment information.")]
            AuthorizationPermissionAssignmentUpdateInfo[] aPermissions)
        {
            // ItemID is checked first, and each array element's PartyName is then checked through
            // the callback, so a null array or a null party name is rejected before any rights are
            // checked.
            ExceptionUtils.CheckParamNotNull("ItemID", itemId, true);
            ExceptionUtils.CheckParamNotNull("Permissions", aPermissions, (permission, index) =>
            {
                ExceptionUtils.CheckParamNotNull("Permissions[i].PartyName", permission.PartyName, true);
            });

            // The core type is computed once and reused inside the transaction; an invalid
            // itemType therefore throws here, before the authorization check runs.
            var b = ToItemType(itemType);

            // This is the same Party/Object shortcut as in AuthorizationItemGetAuthorizations, but
            // at Write level: System.Management Write access replaces the per-item Write check for
            // those two types only.
            if (!((itemType == AuthorizationItemType.Party || itemType == AuthorizationItemType.Object) && HasAuthorization("System.Management", AuthorizationLevel.Write)))
            {
                CheckAuthorization(ToItemType(itemType), itemId, AuthorizationLevel.Write);
            }

            // All assignments go through one ExecuteTransaction call, so the entries of a single
            // request are applied together instead of one call at a time.
            Repository.ExecuteTransaction(delegate ()
            {
                foreach (var permission in aPermissions)
                {
                    // PermissionLevel is passed through unchanged, with no range check here. For
                    // example, two entries for different parties on one folder produce two
                    // SetAuthorization calls with the same item type and ID.
                    Repository.SetAuthorization(b, itemId, permission.PartyName, permission.PermissionLevel);
                }

                // For profiles, feature licensing is checked after every new level has been
                // written and within the same transaction delegate, so the check runs against the
                // updated assignments.
                if (b == AuthorizedItemType.Profile)
                {
                    LicensingUtils.CheckFeatureLicensing(Repository);
                }
            });
        }

        #endregion

        #region AuthorizationItemAssignQualifications

        /// <summary>Sets qualifications of an item.</summary>
        /// <param name="itemType">The type of the item to set qualification assignments.</param>
        /// <param name="itemId">The ID of the item to set qualification assignments.</param>
        /// <param name="aQualifications">The qualifications to assign.</param>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Sets qualifications of an item.")]
        public void AuthorizationItemAssignQualifications(
            [ServiceParameter("ItemType"), ServiceRequired,
            Description("The type of the item to set qualification assignments.")]
            AuthorizationItemType itemType,
            [ServiceParameter("ItemID"), ServiceRequired,
            Description("The ID of the item to set qualification assignments.")]
            string itemId,
            [ServiceParameter("Qualifications"), ServiceRequired,
            Description("The qualifications to assign.")]
            AuthorizationQualificationAssignmenUpdateInfo[] aQualifications)
        {
            // Both PartyName and QualificationName must be non-null on every entry. An empty array
            // passes validation and leads to a transaction that assigns nothing.
            ExceptionUtils.CheckParamNotNull("ItemID", itemId, true);
            ExceptionUtils.CheckParamNotNull("Qualifications", aQualifications, (qualification, index) =>
            {
                ExceptionUtils.CheckParamNotNull("Qualifications[i].PartyName", qualification.PartyName, true);
                ExceptionUtils.CheckParamNotNull("Qualifications[i].QualificationName", qualification.QualificationName, true);
            });

            var b = ToItemType(itemType);
            // Unlike the permission methods, there is no System.Management shortcut here; the
            // caller always needs Write on the item itself, whatever its type.
            CheckAuthorization(b, itemId, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(delegate ()
            {
                foreach (var qualification in aQualifications)
                {
                    // The item is looked up again for every entry. For example, three entries on
                    // an object lead to three GetObject calls and three AssignQualification calls
                    // within the one transaction.
                    if (b == AuthorizedItemType.Object)
                    {
                        #pragma warning disable SCD002
                        Repository.AssignQualification(((IRepository)Repository).GetObject(itemId), qualification.PartyName, qualification.QualificationName);
                        #pragma warning restore SCD002
                    }
                    else if (b == AuthorizedItemType.Policy)
                    {
                        Repository.AssignQualification(Repository.GetPolicyById(itemId), qualification.PartyName, qualification.QualificationName);
                    }
                    else if (b == AuthorizedItemType.Folder)
                    {
                        #pragma warning disable SCD002
                        Repository.AssignQualification(((IRepository)Repository).GetFolder(itemId), qualification.PartyName, qualification.QualificationName);
                        #pragma warning restore SCD002
                    }
                    else
                    {
                        // Packages, parties and profiles pass ToItemType and the authorization
                        // check but fail here on the first entry, inside the transaction. With an
                        // empty array the loop never runs, so no exception is thrown.
                        throw new ApplicationException("AuthorizationItemAssignQualifications: Invalid item type.");
                    }
                }
            });
        }

        #endregion

        #region AuthorizationItemRemoveQualifications

        /// <summary>Removes qualifications of an item.</summary>
        /// <param name="itemType">The type of the item to remove qualification assignments.</param>
        /// <param name="itemId">The ID of the item to remove qualification assignments.</param>
        /// <param name="aQualifications">The qualificatios to remove.</param>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Removes qualifications of an item.")]
        public void AuthorizationItemRemoveQualifications(
            [ServiceParameter("ItemType"), ServiceRequired,
            Description("The type of the item to remove qualification assignments.")]
            AuthorizationItemType itemType,
            [ServiceParameter("ItemID"), ServiceRequired,
            Description("The ID of the item to remove qualification assignments.")]
            string itemId,
            [ServiceParameter("Qualifications"), ServiceRequired,
            Description("The qualificatios to remove.")]
            AuthorizationQualificationAssignmenUpdateInfo[] aQualifications)
        {
            // The validation is the same as in AuthorizationItemAssignQualifications: ItemID, each
            // PartyName and each QualificationName must be non-null.
            ExceptionUtils.CheckParamNotNull("ItemID", itemId, true);
            ExceptionUtils.CheckParamNotNull("Qualifications", aQualifications, (qualification, index) =>
            {
                ExceptionUtils.CheckParamNotNull("Qualifications[i].PartyName", qualification.PartyName, true);
                ExceptionUtils.CheckParamNotNull("Qualifications[i].QualificationName", qualification.QualificationName, true);
            });

            var b = ToItemType(itemType);
            // As with assigning, removal always requires Write on the item itself and has no
            // management-level shortcut.
            CheckAuthorization(b, itemId, AuthorizationLevel.Write);

            Repository.ExecuteTransaction(delegate ()
            {
                foreach (var qualification in aQualifications)
                {
                    // This mirrors the assign loop branch by branch: objects and folders go
                    // through the IRepository cast, policies through GetPolicyById, and each entry
                    // triggers a fresh lookup of the item.
                    if (b == AuthorizedItemType.Object)
                    {
                        #pragma warning disable SCD002
                        Repository.RemoveQualification(((IRepository)Repository).GetObject(itemId), qualification.PartyName, qualification.QualificationName);
                        #pragma warning restore SCD002
                    }
                    else if (b == AuthorizedItemType.Policy)
                    {
                        Repository.RemoveQualification(Repository.GetPolicyById(itemId), qualification.PartyName, qualification.QualificationName);
                    }
                    else if (b == AuthorizedItemType.Folder)
                    {
                        #pragma warning disable SCD002
                        Repository.RemoveQualification(((IRepository)Repository).GetFolder(itemId), qualification.PartyName, qualification.QualificationName);
                        #pragma warning restore SCD002
                    }
                    else
                    {
                        // Unsupported item types again fail only when at least one qualification
                        // is supplied, because the type is tested inside the loop.
                        throw new ApplicationException("AuthorizationItemRemoveQualifications: Invalid item type.");
                    }
                }
            });
        }

        #endregion

        #region AuthorizationProfileGetList

        /// <summary>Retrieves all profiles.</summary>
        /// <returns>The profiles.</returns>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Retrieves all profiles.")]
        [return :ServiceParameter("Profiles"), ServiceRequired, Description("The profiles.")]
        public AuthorizationProfileInfo[] AuthorizationProfileGetList()
        {
            // Profiles are listed without any authorization check, and their display name and
            // description are resolved through DatabaseUtils in the same way as for
            // qualifications.
            return Repository.GetProfiles().Select(profile => new AuthorizationProfileInfo
            {
                Id = profile.Id,
                Name = profile.Name,
                DisplayName = DatabaseUtils.GetDisplayName(profile),
                Description = DatabaseUtils.GetDescription(profile)
            }).ToArray();
        }

        #endregion

        #region AuthorizationUserGetProfilePermissions

        /// <summary>Retrieves the profile permissions for a user.</summary>
        /// <param name="userName">The user name.</param>
        /// <returns>The profile permissions of the user.</returns>
        [ServiceMethod, ServiceCategory("IceNet.Authorization")]
        [Description("Retrieves the profile permissions for a user.")]
        [return :ServiceParameter("ProfilePermissions"), ServiceRequired, Description("The profile permissions of the user.")]
        public AuthorizationUserProfilePermissionInfo[] AuthorizationUserGetProfilePermissions(
            [ServiceParameter("UserName"), ServiceRequired, Description("The user name.")]
            string userName)
        {
            // The user name must be non-null before it is compared with the service's
            // IceNetUserName.
            ExceptionUtils.CheckParamNotNull("UserName", userName, true);

            // The comparison uses C# string inequality, which is ordinal and case-sensitive. A
            // name that differs from IceNetUserName only in letter case therefore still requires
            // System.All Read access.
            if (userName != IceNetUserName)
            {
                CheckAuthorization("System.All", AuthorizationLevel.Read);
            }

            // Each key/value pair maps a profile name to the user's numeric level on that profile,
            // and its display name comes from the same text lookup used for item permissions.
            return DatabaseUtils.GetProfilePermissionLevels(Repository, userName).Select(pair => new AuthorizationUserProfilePermissionInfo
            {
                ProfileName = pair.Key,
                PermissionLevel = pair.Value,
                PermissionLevelDisplayName = DatabaseUtils.GetAuthorizationText(pair.Value)
            }).ToArray();
        }

        #endregion

        #region s_pLog

        /// <summary>The class wide logger.</summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.pf.sv");

        #endregion
    }
}
