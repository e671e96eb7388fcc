/*
 * Partial user-management service that serves cached user information and a filtered, sorted and
 * paged list of parties, and offers helpers for keeping folder authorizations and qualifications
 * in step down a folder tree. The public service methods read prebuilt caches through
 * CommonCacheBase and turn them into result types. The folder helpers change the repository folder
 * by folder and recurse into child folders, so one call covers a whole subtree. Further helpers
 * convert between the repository and service party-type enums, fill user display texts in one
 * batch query, map integer enum attributes to strings and back, and gather user accounts that
 * share one person id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using IParty = RaltaDor.IceNet.Core.Database.UserManagement.IParty;
using IUser = RaltaDor.IceNet.Core.Database.UserManagement.IUser;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    public partial class UserManagementService : IceNetService, IUserManagementService
    {
        [ServiceMethod]
        [ServiceCategory("IceNet.API")]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves basic user information and settings with the possibility of caching.")]
        [return: ServiceParameter("UserCachedInfo")]
        [return: ServiceRequired()]
        [return: Description("The user information.")]
        public UserManagementUserCachedInfo UserManagementUserGetInfoCached([ServiceParameter("Name")] [ServiceRequired()] [Description("The user name.")] string name)
        {
            // A null name is rejected before any authorization check or cache access.
            ExceptionUtils.CheckParamNotNull("Name", name);

            // The Read check on System.Management applies to every name except IceNetUserName, so
            // a request for that one name needs no extra right.
            if (name != IceNetUserName)
                this.CheckAuthorization("System.Management", AuthorizationLevel.Read);

            var cachedData = CommonCacheBase<UserDataCache>.Load(this.Repository, name);

            // Attributes and settings are copied into new dictionaries with the same keys, and
            // each value is converted by ToUserAttributeValueCacheInfo.
            return new UserManagementUserCachedInfo()
            {
                Id = cachedData.User.Id,
                Name = cachedData.User.Name,
                Description = cachedData.User.Description,
                ExternalId = cachedData.User.ExternalId,
                HasPassword = cachedData.User.HasPassword,
                FirstName = cachedData.User.FirstName,
                LastName = cachedData.User.LastName,
                EmailAddress = cachedData.User.EmailAddress,
                PhoneNumber = cachedData.User.PhoneNumber,
                MobilePhoneNumber = cachedData.User.MobilePhoneNumber,
                Department = cachedData.User.Department,
                Company = cachedData.User.Company,
                Timezone = cachedData.User.Timezone,
                Language = cachedData.User.Language,
                UserAttributes = cachedData.UserAttributes.ToDictionary(i => i.Key, i => ToUserAttributeValueCacheInfo(i.Value)),
                UserSettings = cachedData.UserSettings.ToDictionary(i => i.Key, i => ToUserAttributeValueCacheInfo(i.Value))
            };
        }

        [ServiceMethod]
        [Obsolete("Use UserManagementPartyGetSelectionListCached instead.")]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves a list of parties to be used as selection entries. This methods operates on cached data.")]
        [return: ServiceParameter("Parties")]
        [return: ServiceRequired()]
        [return: Description("The list of parties.")]
        public UserManagementPartySelectionInfo[] UserManagementPartyGetSelectionList([ServiceParameter("Filter")] [ServiceRequired()] [Description("The filter.")] UserManagementPartySelectionFilterInfo pFilter)
        {
            // Forwards unchanged, so both entry points share the same validation, sorting and
            // paging.
            return this.UserManagementPartyGetSelectionListCached(pFilter);
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves a list of parties to be used as selection entries. This methods operates on cached data.")]
        [return: ServiceParameter("Parties")]
        [return: ServiceRequired()]
        [return: Description("The list of parties.")]
        public UserManagementPartySelectionInfo[] UserManagementPartyGetSelectionListCached([ServiceParameter("Filter")] [ServiceRequired()] [Description("The filter.")] UserManagementPartySelectionFilterInfo pFilter)
        {
            // Text must be non-null only when FilterText is set. Members and Memberships are
            // rejected with an ArgumentException because this method only reads the flat search
            // index.
            ExceptionUtils.CheckParamNotNull("Filter", pFilter);

            if (pFilter.FilterText)
                ExceptionUtils.CheckParamNotNull("Filter.Text", pFilter.Text, false);

            if (pFilter.QueryKind == UserManagementPartyQueryKind.Members || pFilter.QueryKind == UserManagementPartyQueryKind.Memberships)
                throw new ArgumentException("Invalid Filter.QueryKind [" + pFilter.QueryKind.ToString() + "]. Not supported by UserManagementPartyGetSelectionList.", "Filter.QueryKind");

            List<UserManagementPartySelectionInfo> parties = new List<UserManagementPartySelectionInfo>();

            // The cached index is copied to a list, so the sorting and filtering below never
            // change the cache itself.
            var index = CommonCacheBase<PartySearchIndexCache>.Load(this.Repository).PartyIndex.ToList();

            if (pFilter.Sorting != null && pFilter.Sorting.Length > 0)
            {
                // A single ascending DisplayText sort is skipped, so the index keeps the order the
                // cache holds it in. Any other sort list is applied here.
                if (!((pFilter.Sorting.Length == 1 && pFilter.Sorting[0].FieldType == UserManagementPartySelectionFieldType.DisplayText && pFilter.Sorting[0].Order == SortOrder.Ascending)))
                {
                    index = new List<PartySearchIndexCache.PartyIndexEntry>(index);

                    // Sorting is applied from the last key to the first so that the first key ends
                    // up dominant. OrderBy is stable, so ties on an earlier key keep the order of
                    // the later keys.
                    for (int i = pFilter.Sorting.Length - 1; i >= 0; i--)
                    {
                        // Sort keys with a field type other than Name or DisplayText are ignored.
                        bool descending = pFilter.Sorting[i].Order == SortOrder.Descending;
                        if (pFilter.Sorting[i].FieldType == UserManagementPartySelectionFieldType.Name)
                        {
                            index = (descending ? index.OrderByDescending(e => e.Name) : index.OrderBy(e => e.Name)).ToList();
                        }
                        else if (pFilter.Sorting[i].FieldType == UserManagementPartySelectionFieldType.DisplayText)
                        {
                            index = (descending ? index.OrderByDescending(e => e.DisplayText) : index.OrderBy(e => e.DisplayText)).ToList();
                        }
                    }
                }
            }

            // A negative Offset counts as zero.
            int offset = Math.Max(pFilter.Offset, 0);

            foreach (var entry in index)
            {
                // The limit is checked before each entry is examined, and a MaxResults of zero or
                // less means no limit.
                if (pFilter.MaxResults > 0)
                {
                    if (parties.Count >= pFilter.MaxResults)
                        break;
                }

                // Groups, Roles and Users each keep one party type, and Teams keeps both groups
                // and roles. Any other query kind applies no type filter.
                if (pFilter.QueryKind == UserManagementPartyQueryKind.Groups)
                {
                    if (entry.PartyType != PartyType.Group)
                        continue;
                }

                if (pFilter.QueryKind == UserManagementPartyQueryKind.Roles)
                {
                    if (entry.PartyType != PartyType.Role)
                        continue;
                }

                if (pFilter.QueryKind == UserManagementPartyQueryKind.Users)
                {
                    if (entry.PartyType != PartyType.User)
                        continue;
                }

                if (pFilter.QueryKind == UserManagementPartyQueryKind.Teams)
                {
                    if (entry.PartyType != PartyType.Group && entry.PartyType != PartyType.Role)
                        continue;
                }

                if (pFilter.FilterText)
                {
                    // Culture-invariant, case-insensitive substring match on DisplayText: the text
                    // "ann" matches the display text "Joanna Smith".
                    if (CultureInfo.InvariantCulture.CompareInfo.IndexOf(entry.DisplayText, pFilter.Text, CompareOptions.IgnoreCase) < 0)
                        continue;
                }

                if (pFilter.FilterActive)
                {
                    if (entry.IsInactive)
                        continue;
                }

                // Exclusions are tested before inclusions, so a name in both lists is dropped. An
                // empty or null IncludeNames list lets every name through.
                if (pFilter.ExcludeNames != null && pFilter.ExcludeNames.Length > 0)
                {
                    if (pFilter.ExcludeNames.Any(i => i == entry.Name))
                        continue;
                }

                if (pFilter.IncludeNames != null && pFilter.IncludeNames.Length > 0)
                {
                    if (!pFilter.IncludeNames.Any(i => i == entry.Name))
                        continue;
                }

                // The offset only counts entries that passed every filter. With Offset 2 and
                // MaxResults 3, the first two matches are skipped and the next three are returned.
                if (offset > 0)
                {
                    offset--;
                    continue;
                }

                parties.Add(new UserManagementPartySelectionInfo()
                {
                    Id = entry.Id,
                    Name = entry.Name,
                    PartyType = ToPartyType(entry.PartyType),
                    DisplayText = entry.DisplayText,
                    IsInactive = entry.IsInactive,
                    IsBuiltIn = DatabaseUtils.IsBuiltInPartyName(entry.Name)
                });
            }

            return parties.ToArray();
        }

        private void UpdateParty(IParty pParty)
        {
            if (!DatabaseUtils.IsBuiltInPartyName(pParty.Name))
            {
                pParty.Description = pParty.Description;
            }
        }

        /// <summary>
        /// Returns the position of the first entry with the same PartyId, or -1. The authorization
        /// level is not compared here.
        /// </summary>
        private int GetAuthorizationIndex(AuthorizationEntry[] pAuthorizations, AuthorizationEntry pEntry)
        {
            for (int i = 0; i < pAuthorizations.Length; i++)
            {
                if (pAuthorizations[i].PartyId.Equals(pEntry.PartyId))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// An entry matches only when both PartyId and QualificationName are equal, so one party
        /// can hold several qualifications.
        /// </summary>
        private int GetQualificationIndex(QualificationEntry[] pAuthorizations, QualificationEntry pEntry)
        {
            for (int i = 0; i < pAuthorizations.Length; i++)
            {
                if (pAuthorizations[i].PartyId.Equals(pEntry.PartyId) && pAuthorizations[i].QualificationName.Equals(pEntry.QualificationName))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Makes the authorizations and qualifications of this folder, and then of every folder
        /// below it, match the given arrays. Entries that exist only in the folder are removed,
        /// entries that exist only in the arrays are added, and entries in both are handled by
        /// their level.
        /// </summary>
        private void UpdateAuthorizationsRec(IFolder folder, AuthorizationEntry[] pAuthorizations, QualificationEntry[] pQualifiations)
        {
            AuthorizationEntry[] oldAuths = this.Repository.GetAuthorizations(folder);

            List<AuthorizationEntry> changedAuths = new List<AuthorizationEntry>();

            List<AuthorizationEntry> removedAuths = new List<AuthorizationEntry>();

            foreach (AuthorizationEntry oldAuth in oldAuths)
            {
                int index = this.GetAuthorizationIndex(pAuthorizations, oldAuth);

                if (index < 0)
                {
                    removedAuths.Add(oldAuth);
                    continue;
                }

                int auth = oldAuth.Authorization;
                int newAuth = pAuthorizations[index].Authorization;

                // A lower target level is applied by removing the old entry and adding it again at
                // the new level. A higher level is only added, and an equal level is left alone.
                if (auth > newAuth)
                {
                    removedAuths.Add(oldAuth);
                    changedAuths.Add(pAuthorizations[index]);
                }
                else if (auth < newAuth)
                {
                    changedAuths.Add(pAuthorizations[index]);
                }
            }

            // Parties in the target array with no entry on the folder yet are queued for adding at
            // their target level.
            foreach (AuthorizationEntry newAuth in pAuthorizations)
            {
                int index = this.GetAuthorizationIndex(oldAuths, newAuth);

                if (index < 0)
                {
                    changedAuths.Add(newAuth);
                    continue;
                }
            }

            // All removals run before all additions, so a lowered entry is deleted first and then
            // written again at its new level.
            foreach (AuthorizationEntry removedAuth in removedAuths)
            {
                // Entries are matched by PartyId but written back by PartyName.
                this.Repository.RemoveAuthorization(folder, removedAuth.PartyName);
            }

            foreach (AuthorizationEntry changedAuth in changedAuths)
            {
                this.Repository.AddAuthorization(folder, changedAuth.PartyName, changedAuth.Authorization);
            }

            // Qualifications have no level, so the diff only adds and removes. A pair present on
            // both sides is left unchanged.
            QualificationEntry[] oldQuals = this.Repository.GetQualifications(folder);

            List<QualificationEntry> addedQuals = new List<QualificationEntry>();

            List<QualificationEntry> removedQuals = new List<QualificationEntry>();

            foreach (QualificationEntry oldQual in oldQuals)
            {
                int index = this.GetQualificationIndex(pQualifiations, oldQual);

                if (index < 0)
                {
                    removedQuals.Add(oldQual);
                    continue;
                }
            }

            foreach (QualificationEntry newQual in pQualifiations)
            {
                int index = this.GetQualificationIndex(oldQuals, newQual);

                if (index < 0)
                {
                    addedQuals.Add(newQual);
                    continue;
                }
            }

            foreach (QualificationEntry removedQual in removedQuals)
            {
                this.Repository.RemoveQualification(folder, removedQual.PartyName, removedQual.QualificationName);
            }

            foreach (QualificationEntry addedQual in addedQuals)
            {
                this.Repository.AssignQualification(folder, addedQual.PartyName, addedQual.QualificationName);
            }

            // Every child receives the same target arrays, so the whole subtree ends up with the
            // same authorization and qualification set.
            foreach (IFolder childFolder in folder.GetChildFolders())
            {
                this.UpdateAuthorizationsRec(childFolder, pAuthorizations, pQualifiations);
            }
        }

        /// <summary>
        /// When checkAuth is set, a folder without Administration rights for the caller is skipped
        /// together with its whole subtree, even if deeper folders would allow the change.
        /// </summary>
        public void AddAuthToFolderRec(IFolder pFolder, string partyName, int authLevel, bool checkAuth)
        {
            if (!checkAuth || this.HasAuthorization(pFolder, AuthorizationLevel.Administration))
            {
                this.Repository.AddAuthorization(pFolder, partyName, authLevel);

                foreach (IFolder childFolder in pFolder.GetChildFolders())
                {
                    this.AddAuthToFolderRec(childFolder, partyName, authLevel, checkAuth);
                }
            }
        }

        /// <summary>
        /// Mirrors AddAuthToFolderRec: with checkAuth set, a folder that fails the Administration
        /// check stops the recursion for its entire subtree.
        /// </summary>
        public void RemoveAuthFolderRec(IFolder pFolder, string partyName, bool checkAuth)
        {
            if (!checkAuth || this.HasAuthorization(pFolder, AuthorizationLevel.Administration))
            {
                this.Repository.RemoveAuthorization(pFolder, partyName);

                foreach (IFolder childFolder in pFolder.GetChildFolders())
                {
                    this.RemoveAuthFolderRec(childFolder, partyName, checkAuth);
                }
            }
        }

        /// <summary>
        /// Always checks Administration, and a failed check prunes the subtree. Assigning only when
        /// the qualification is missing keeps repeated calls from adding it twice.
        /// </summary>
        public void AddQualificationToFolderRec(string qualificationName, IFolder pFolder, string partyName)
        {
            if (this.HasAuthorization(pFolder, AuthorizationLevel.Administration))
            {
                if (!this.Repository.HasQualification(pFolder, partyName, qualificationName))
                {
                    this.Repository.AssignQualification(pFolder, partyName, qualificationName);
                }

                foreach (IFolder childFolder in pFolder.GetChildFolders())
                {
                    this.AddQualificationToFolderRec(qualificationName, childFolder, partyName);
                }
            }
        }

        /// <summary>
        /// Same pruning as the add variant, and only qualifications that are actually present are
        /// removed.
        /// </summary>
        public void RemoveQualificationFolderRec(string qualificationName, IFolder pFolder, string partyName)
        {
            if (this.HasAuthorization(pFolder, AuthorizationLevel.Administration))
            {
                if (this.Repository.HasQualification(pFolder, partyName, qualificationName))
                {
                    this.Repository.RemoveQualification(pFolder, partyName, qualificationName);
                }

                foreach (IFolder childFolder in pFolder.GetChildFolders())
                {
                    this.RemoveQualificationFolderRec(qualificationName, childFolder, partyName);
                }
            }
        }

        /// <summary>
        /// Fills DisplayText for every party in place, and UserData for users, from one batch
        /// query. Groups and roles get their text from the team alone.
        /// </summary>
        private void GetUserDisplayText(IList<UserManagementPartyInfo> partiesInfo)
        {
            var config = RepositoryConfigBase<UserManagementConfig>.Settings[this.Repository];

            string[] userIds = partiesInfo.Where(i => i.PartyType == UserManagementPartyType.User).Select(i => i.Name).ToArray();

            Dictionary<string, FindUserDataQueryResult> queryResultDict = null;

            if (userIds.Length > 0)
            {
                FindUserDataQueryResult[] queryResult;

                // The list size picks the query: more than 20 parties loads all user data in one
                // query, and 20 or fewer asks only for the listed user names.
                if (partiesInfo.Count > 20)
                {
                    queryResult = new FindAllUserDataQuery(this.Repository).Execute(this.Repository.GetFolderByKey("IceNet.UserManagement").Id, 0);
                }
                else
                {
                    queryResult = new FindSelectedUserDataQuery(this.Repository).Execute(this.Repository.GetFolderByKey("IceNet.UserManagement").Id, userIds, 0);
                }

                // The dictionary stays null when the list has no users. This holds because only
                // user entries read it in the loop below.
                queryResultDict = queryResult.ToDictionary(i => i.Name);
            }

            foreach (UserManagementPartyInfo partyInfo in partiesInfo)
            {
                if (partyInfo.PartyType == UserManagementPartyType.User)
                {
                    FindUserDataQueryResult queryResult;

                    // A missing entry leaves queryResult null, so the display text is built from
                    // the user object alone and UserData stays empty.
                    queryResultDict.TryGetValue("IceNet.User." + partyInfo.Name, out queryResult);

                    partyInfo.DisplayText = UserManagementUtils.GetDisplayText(config, this.Repository.GetUserById(partyInfo.Id), queryResult);
                    partyInfo.UserData = new UserManagementUserDataInfo();

                    if (queryResult != null)
                    {
                        MapProperties(queryResult, partyInfo.UserData);
                    }
                }
                else
                {
                    partyInfo.DisplayText = UserManagementUtils.GetDisplayText(config, this.Repository.GetTeamById(partyInfo.Id));
                }
            }
        }

        /// <summary>
        /// Gives the person part of an external id. "abc:12" yields "abc" and "abc" yields "abc",
        /// while "abc:x", "a:b:c" and null or empty input all yield an empty string.
        /// </summary>
        private string ExtractPersonId(string pLegacyId)
        {
            if (string.IsNullOrEmpty(pLegacyId))
                return string.Empty;

            if (pLegacyId.Contains(':') == false)
                return pLegacyId;

            string[] split = pLegacyId.Split(':');

            if (split.Length != 2)
                return string.Empty;

            int dummy;
            if (int.TryParse(split[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out dummy) == false)
                return string.Empty;

            return split[0];
        }

        /// <summary>
        /// Returns the reference user plus every other user whose external id gives the same person
        /// id, sorted by Name. If the reference user has no usable person id, only that user is
        /// returned.
        /// </summary>
        private List<IUser> GetInactiveUsers(IUser referenceUser)
        {
            List<IUser> users = new List<IUser>();

            users.Add(referenceUser);

            if (string.IsNullOrEmpty(referenceUser.ExternalId))
                return users;

            string idPrefixRef = this.ExtractPersonId(referenceUser.ExternalId);

            if (string.IsNullOrEmpty(idPrefixRef))
                return users;

            IUser[] allUsers = this.Repository.GetUsers();

            foreach (IUser user in allUsers)
            {
                if (user.Id == referenceUser.Id)
                    continue;

                // Users whose external id gives an empty person id never match, because the
                // reference id is known to be non-empty at this point.
                string idPrefix = this.ExtractPersonId(user.ExternalId);

                if (idPrefixRef != idPrefix)
                    continue;

                users.Add(user);
            }

            users = users.OrderBy(i => i.Name).ToList();

            return users;
        }

        /// <summary>
        /// Turns an integer attribute carrying an IntegerEnumAnnotation into an enum value. The
        /// first annotation gives the list of allowed values, sorted ascending. Attributes of any
        /// other type are left unchanged.
        /// </summary>
        private void MapAttributeEnum(IRelAttrDef attrType, UserManagementUserAttributeValueInfo userAttrValueInfo)
        {
            IObjType objType;

            if (attrType.AttrType.ValueType == AttrValueType.Integer)
            {
                if (this.Repository.TryGetObjTypeByName("IceNet.UserManagement.IntegerEnumAnnotation", out objType))
                {
                    var annotations = attrType.AttrType.GetAnnotations<IIntegerEnumAnnotation>(objType);

                    if (annotations.Length > 0)
                    {
                        List<IntegerEnumAnnotationTableAttributeRow> enumValues = annotations[0].GetTableAttributes();

                        enumValues = enumValues.OrderBy(i => i.IntegerValue).ToList();

                        userAttrValueInfo.ValueType = AttrValueType.Enum;

                        // The same text is used for Value and DisplayValue.
                        userAttrValueInfo.EnumValues = enumValues.Select(j => new UserManagementEnumValueInfo() { Value = j.EnumValue, DisplayValue = j.EnumValue }).ToArray();

                        if (userAttrValueInfo.IsValueAssigned)
                        {
                            userAttrValueInfo.StringValue = "";
                            userAttrValueInfo.Value = "";

                            // The loop keeps the last entry whose IntegerValue is at most the
                            // stored number, so it acts as a threshold. With entries 0 "Low", 10
                            // "Mid", 20 "High", the value 15 becomes "Mid". A value below every
                            // entry leaves an empty string.
                            foreach (IntegerEnumAnnotationTableAttributeRow enumValue in enumValues)
                            {
                                if (userAttrValueInfo.IntegerValue >= enumValue.IntegerValue)
                                {
                                    userAttrValueInfo.StringValue = enumValue.EnumValue;
                                    userAttrValueInfo.Value = enumValue.EnumValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the reverse of MapAttributeEnum for an assigned integer attribute: the string
        /// chosen in StringValue is turned back into its integer.
        /// </summary>
        private void MapAttributeEnumFinalStep(IRelAttrDef attrType, UserManagementUserAttributeValueInfo userAttrValueInfo)
        {
            IObjType objType;

            if (userAttrValueInfo.IsValueAssigned && attrType.AttrType.ValueType == AttrValueType.Integer)
            {
                if (this.Repository.TryGetObjTypeByName("IceNet.UserManagement.IntegerEnumAnnotation", out objType))
                {
                    var annotations = attrType.AttrType.GetAnnotations<IIntegerEnumAnnotation>(objType);

                    if (annotations.Length > 0)
                    {
                        List<IntegerEnumAnnotationTableAttributeRow> enumValues = annotations[0].GetTableAttributes().OrderBy(i => i.IntegerValue).ToList();

                        // The value is reset to 0 first, so a string with no matching entry is
                        // stored as 0. If several entries share the string, the one with the
                        // highest integer wins.
                        userAttrValueInfo.IntegerValue = 0;

                        foreach (IntegerEnumAnnotationTableAttributeRow enumValue in enumValues)
                        {
                            if (userAttrValueInfo.StringValue == enumValue.EnumValue)
                            {
                                userAttrValueInfo.IntegerValue = enumValue.IntegerValue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the service party type to the repository type. Values without a case throw an
        /// ApplicationException, so callers get no silent default.
        /// </summary>
        public static PartyType ToPartyType(UserManagementPartyType partyType)
        {
            switch (partyType)
            {
                case UserManagementPartyType.Group:
                    return PartyType.Group;

                case UserManagementPartyType.Role:
                    return PartyType.Role;

                case UserManagementPartyType.User:
                    return PartyType.User;

                default:
                    throw new ApplicationException("ToPartyType: Invalid UserManagementPartyType.");
            }
        }

        /// <summary>
        /// Reverse of the overload above, with the same ApplicationException for an unmapped value.
        /// </summary>
        public static UserManagementPartyType ToPartyType(PartyType partyType)
        {
            switch (partyType)
            {
                case PartyType.Group:
                    return UserManagementPartyType.Group;

                case PartyType.Role:
                    return UserManagementPartyType.Role;

                case PartyType.User:
                    return UserManagementPartyType.User;

                default:
                    throw new ApplicationException("ToPartyType: Invalid PartyType.");
            }
        }

        /// <summary>
        /// Picks the type from the runtime interface of the party. IUser is tested first, and an
        /// object that is none of IUser, IGroup or IRole throws instead of returning the initial
        /// User value.
        /// </summary>
        public static UserManagementPartyType ToPartyType(IParty pParty)
        {
            UserManagementPartyType partyType = UserManagementPartyType.User;
            if (pParty is IUser)
            {
                partyType = UserManagementPartyType.User;
            }
            else if (pParty is IGroup)
            {
                partyType = UserManagementPartyType.Group;
            }
            else if (pParty is IRole)
            {
                partyType = UserManagementPartyType.Role;
            }
            else
                throw new ApplicationException("ToPartyType: Invalid object type.");
            return partyType;
        }
    }
}
