namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.UserManagement;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
    using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Xml;
    using IUser = RaltaDor.IceNet.Core.Database.UserManagement.IUser;
    using IParty = RaltaDor.IceNet.Core.Database.UserManagement.IParty;
    using ITeam = RaltaDor.IceNet.Core.Database.UserManagement.ITeam;

    /// <summary>
    /// IceNet user management service.
    /// </summary>
    public partial class UserManagementService : IceNetService, IUserManagementService
    {
        #region Helpers

        private static void MapPartyBase(IParty pParty, UserManagementPartyInfo pPartyInfo)
        {
            pPartyInfo.Id = pParty.Id;
            pPartyInfo.PartyType = ToPartyType(pParty);
            pPartyInfo.Name = pParty.Name;
            pPartyInfo.Description = pParty.Description;
            pPartyInfo.ExternalId = pParty.ExternalId;
            pPartyInfo.IsInactive = pParty.IsInactive;
            pPartyInfo.LastActiveOn = pParty.LastActiveOn;
            // HasPassword is true only for users whose stored hash is non-empty. Groups and roles
            // always report false.
            pPartyInfo.HasPassword = pParty is IUser user && !string.IsNullOrEmpty(user.PasswordHash);
            // Built-in status comes from the name alone. Renaming a party can therefore change
            // whether it counts as built-in.
            pPartyInfo.IsBuiltIn = DatabaseUtils.IsBuiltInPartyName(pParty.Name);
            pPartyInfo.CreatedBy = pParty.CreatedBy;
            pPartyInfo.CreatedOn = pParty.CreatedOn;
            pPartyInfo.ChangedBy = pParty.ChangedBy;
            pPartyInfo.ChangedOn = pParty.ChangedOn;
        }

        private static void MapUserAttributeSet(RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser pUser, UserManagementUserDataInfo pUserData)
        {
            var attrs = pUser.GetAttributes();
            pUserData.FirstName = attrs.FirstName;
            pUserData.LastName = attrs.LastName;
            pUserData.EmailAddress = attrs.EmailAddress;
            pUserData.PhoneNumber = attrs.PhoneNumber;
            pUserData.MobilePhoneNumber = attrs.MobilePhoneNumber;
            pUserData.Department = attrs.Department;
            pUserData.Company = attrs.Company;
            pUserData.ActiveUntil = attrs.ActiveUntil;
            pUserData.IsActiveUntilAssigned = attrs.IsActiveUntilAssigned;
            pUserData.LastLogonAttempt = attrs.LastLogonAttempt;
            pUserData.FailedLogonAttempts = attrs.FailedLogonAttempts;
            pUserData.Language = attrs.Language;
            pUserData.Timezone = attrs.Timezone;
        }

        /// <summary>
        /// Maps user data from a query result (DB bulk-load) to a user data info object.
        /// </summary>
        public static void MapProperties(FindUserDataQueryResult pQueryResult, UserManagementUserDataInfo pUserDataInfo)
        {
            pUserDataInfo.FirstName = pQueryResult.FirstName;
            pUserDataInfo.LastName = pQueryResult.LastName;
            pUserDataInfo.EmailAddress = pQueryResult.EmailAddress;
            pUserDataInfo.PhoneNumber = pQueryResult.PhoneNumber;
            pUserDataInfo.MobilePhoneNumber = pQueryResult.MobilePhoneNumber;
            pUserDataInfo.Department = pQueryResult.Department;
            pUserDataInfo.Company = pQueryResult.Company;
            pUserDataInfo.ActiveUntil = pQueryResult.ActiveUntil;
            pUserDataInfo.IsActiveUntilAssigned = pQueryResult.IsActiveUntilAssigned;
            pUserDataInfo.LastLogonAttempt = pQueryResult.LastLogonAttempt;
            pUserDataInfo.FailedLogonAttempts = pQueryResult.FailedLogonAttempts;
            pUserDataInfo.Language = pQueryResult.Language;
            pUserDataInfo.Timezone = pQueryResult.Timezone;
        }

        /// <summary>
        /// Converts a party object from the IceNet2 database to a party information object
        /// without display text and user data.
        /// </summary>
        public static UserManagementPartyInfo ToIncompletePartyInfo(IParty pParty)
        {
            UserManagementPartyInfo partyInfo = new UserManagementPartyInfo();
            MapPartyBase(pParty, partyInfo);
            return partyInfo;
        }

        /// <summary>
        /// Converts a user object from the IceNet2 database to a party information object.
        /// </summary>
        public static UserManagementPartyInfo ToPartyInfo(UserManagementConfig pConfig, IUser pUser, RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser pUserObject)
        {
            UserManagementPartyInfo partyInfo = new UserManagementPartyInfo();
            MapPartyBase(pUser, partyInfo);
            // The attributes may be null when there is no user object, so GetDisplayText receives
            // null in that case.
            partyInfo.DisplayText = UserManagementUtils.GetDisplayText(pConfig, pUser, pUserObject?.GetAttributes());

            // UserData is always set for users, even when there is no business object, so clients
            // never see null for a user's UserData.
            partyInfo.UserData = new UserManagementUserDataInfo();
            if (pUserObject != null)
            {
                MapUserAttributeSet(pUserObject, partyInfo.UserData);
            }
            return partyInfo;
        }

        /// <summary>
        /// Converts a team object from the IceNet2 database to a party information object.
        /// </summary>
        public static UserManagementPartyInfo ToPartyInfo(UserManagementConfig pConfig, ITeam pTeam)
        {
            UserManagementPartyInfo partyInfo = new UserManagementPartyInfo();
            MapPartyBase(pTeam, partyInfo);
            partyInfo.DisplayText = UserManagementUtils.GetDisplayText(pConfig, pTeam);
            return partyInfo;
        }

        /// <summary>
        /// Converts a party object from the IceNet2 database to a party
        /// information object while taking pUserObject into account if pParty
        /// is a user object.
        /// </summary>
        public static UserManagementPartyInfo ToPartyInfo(IDatabaseRepository pRepository, IParty pParty, RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser pUserObject)
        {
            // The settings are looked up per repository, so display text follows the configuration
            // of the repository the party came from.
            UserManagementConfig config = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository];
            UserManagementPartyInfo partyInfo;

            if (pParty is IUser user)
            {
                partyInfo = ToPartyInfo(config, user, pUserObject);
            }
            else
            {
                // Any party that is not a user is cast to ITeam. This relies on every non-user
                // party, meaning groups and roles, being a team.
                partyInfo = ToPartyInfo(config, (ITeam)pParty);
            }

            return partyInfo;
        }

        /// <summary>
        /// Converts a party object from the IceNet2 database to a party information object.
        /// </summary>
        public static UserManagementPartyInfo ToPartyInfo(IDatabaseRepository pRepository, IParty pParty)
        {
            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser userObject = null;

            if (pParty is IUser)
            {
                // A missing user object is tolerated. ToPartyInfo then gives back empty UserData,
                // not null.
                UserManagementUtils.TryGetUserObject(pRepository, pParty.Name, out userObject);
            }

            return ToPartyInfo(pRepository, pParty, userObject);
        }

        /// <summary>
        /// Converts a user attribute value to a service message info object.
        /// </summary>
        public UserManagementUserAttributeValueInfo ToUserAttributeValueInfo(string subject, IRelAttrDef pAttrDef, bool isValueAssigned, object value)
        {
            UserManagementUserAttributeValueInfo attrInfo = new UserManagementUserAttributeValueInfo
            {
                Subject = subject,

                Name = pAttrDef.Name,
                DisplaySubject = ModelUtils.GetDisplayName(pAttrDef.RelType),
                DisplayName = ModelUtils.GetDisplayName(pAttrDef),
                Description = ModelUtils.GetDescription(pAttrDef),
                ValueType = pAttrDef.AttrType.ValueType,

                IsBulk = pAttrDef.StorageType == AttrStorageType.Bulk,
                IsValueAssigned = isValueAssigned
            };

            // Enum attributes also carry their allowed encoded values and display names, so a
            // client can show choices without another call.
            if ((pAttrDef.AttrType.ValueType == AttrValueType.Enum))
            {
                attrInfo.EnumValues = pAttrDef.AttrType.GetEnumValues().Select(v => new UserManagementEnumValueInfo { Value = v, DisplayValue = ModelUtils.GetEnumDisplayValue(pAttrDef.AttrType, v) }).ToArray();
            }

            // Every typed field is filled, but only the one matching the runtime type of value
            // holds it. The rest keep their defaults (null, false, 0, 0, DateTime.MinValue). For
            // example, a long value of 5 gives IntegerValue 5 and StringValue null. An int or
            // float would not match any field and would appear only in Value.
            if (isValueAssigned)
            {
                attrInfo.Value = XmlAttrValueConvert.ToXmlAttrValue(pAttrDef.AttrType.ValueType, value);
                attrInfo.StringValue = value is string ? (string)value : null;
                attrInfo.BoolValue = value is bool ? (bool)value : false;
                attrInfo.IntegerValue = value is long ? (long)value : 0;
                attrInfo.RealValue = value is double ? (double)value : 0;
                attrInfo.DateTimeValue = value is DateTime ? (DateTime)value : DateTime.MinValue;
            }

            return attrInfo;
        }

        /// <summary>
        /// Converts a user attribute table column to a service message info object.
        /// </summary>
        public UserManagementUserAttributeTableColumnInfo ToUserAttributeTableColumnInfo(IRelAttrDef pAttrDef)
        {
            // Check whether attribute is confidential

            bool isConfidential = pAttrDef.GetAnnotations().Any(a => a.ObjType.Name == UserManagementConstants.ObjType.ConfidentialAnnotation) ||
                pAttrDef.AttrType.GetAnnotations().Any(a => a.ObjType.Name == UserManagementConstants.ObjType.ConfidentialAnnotation);

            // Build column info object

            UserManagementUserAttributeTableColumnInfo attrInfo = new UserManagementUserAttributeTableColumnInfo
            {
                Name = pAttrDef.Name,
                DisplayName = ModelUtils.GetDisplayName(pAttrDef),
                Description = ModelUtils.GetDescription(pAttrDef),
                ValueType = pAttrDef.AttrType.ValueType,

                IsConfidential = isConfidential
            };

            if ((pAttrDef.AttrType.ValueType == AttrValueType.Enum))
            {
                attrInfo.EnumValues = pAttrDef.AttrType.GetEnumValues().Select(v => new UserManagementEnumValueInfo { Value = v, DisplayValue = ModelUtils.GetEnumDisplayValue(pAttrDef.AttrType, v) }).ToArray();
            }

            return attrInfo;
        }

        /// <summary>
        /// Converts a user attribute table value to a service message info object.
        /// </summary>
        public UserManagementUserAttributeTableValueInfo ToUserAttributeTableValueInfo(IRelAttrDef pAttrDef, bool isValueAssigned, object value)
        {
            UserManagementUserAttributeTableValueInfo attrInfo = new UserManagementUserAttributeTableValueInfo
            {
                IsValueAssigned = isValueAssigned
            };

            // When nothing is assigned, all value fields keep their defaults, so a client must
            // read IsValueAssigned before trusting them.
            if (isValueAssigned)
            {
                attrInfo.Value = XmlAttrValueConvert.ToXmlAttrValue(pAttrDef.AttrType.ValueType, value);
                attrInfo.StringValue = value is string ? (string)value : null;
                attrInfo.BoolValue = value is bool ? (bool)value : false;
                attrInfo.IntegerValue = value is long ? (long)value : 0;
                attrInfo.RealValue = value is double ? (double)value : 0;
                attrInfo.DateTimeValue = value is DateTime ? (DateTime)value : DateTime.MinValue;
            }

            return attrInfo;
        }

        /// <summary>
        /// Converts a user attribute value in the user data cache to a service message info object.
        /// </summary>
        public UserManagementUserAttributeValueCacheInfo ToUserAttributeValueCacheInfo(Domain.UserManagement.CommonCache.UserDataCache.UserAttributeValue value)
        {
            return new UserManagementUserAttributeValueCacheInfo
            {
                ValueType = value.ValueType,
                IsValueAssigned = value.IsValueAssigned,
                Value = value.Value
            };
        }

        #endregion

        #region Party CRUD

        /// <summary>
        /// Creates a party (user, group or role). Requires Update access to System.Management.
        /// </summary>
        /// <returns>A user management party info object representing the created party.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Creates a party.")]
        [return: ServiceParameter("Party")]
        [return: ServiceRequired()]
        [return: Description("The created party.")]
        public UserManagementPartyInfo UserManagementPartyCreate([ServiceParameter("CreateInfo"), ServiceRequired()][Description("The information of the party to be created.")] UserManagementPartyCreateInfo createInfo)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("CreateInfo", createInfo);
            // The create path checks Name as a required value before the authorization check. A
            // request missing its name fails as a parameter error, even for a caller without
            // rights.
            ExceptionUtils.CheckParamNotNull("CreateInfo.Name", createInfo.Name, true);

            if (createInfo.PartyType == UserManagementPartyType.User)
            {
                ExceptionUtils.CheckParamNotNull("CreateInfo.PasswordInfo", createInfo.PasswordInfo);
                // The parameter name given here is "UpdateInfo.UserData", even though this is a
                // create call.
                ExceptionUtils.CheckParamNotNull("UpdateInfo.UserData", createInfo.UserData);
            }

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // Validate password policy if password is being set

            if (createInfo.PartyType == UserManagementPartyType.User &&
                createInfo.PasswordInfo.PasswordType == UserManagementPasswordUpdateType.Password)
            {
                // The null password check is done before the transaction starts. This way a bad
                // request or a policy failure never opens a transaction or creates a half-built
                // user.
                if (createInfo.PasswordInfo.Password == null)
                {
                    throw new ArgumentNullException("CreateInfo.Password", "CreateInfo.Password must not be null.");
                }

                if (!UserManagementUtils.ValidatePasswordPolicy(Repository, createInfo.PasswordInfo.Password, out var passwordError))
                {
                    throw new ArgumentException("Password policy violated: " + passwordError, "Password");
                }
            }

            // Create party

            IParty party = null;
            IUser user = null;
            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser businessUserObject = null;

            // Creating the user, setting its attributes and setting its password all run in one
            // transaction. If any step throws, none of the user is kept.
            Repository.ExecuteTransaction(delegate ()
            {
                switch (createInfo.PartyType)
                {
                    case UserManagementPartyType.User:
                    user = Repository.CreateUser(createInfo.Name, createInfo.Description, createInfo.ExternalId, null, createInfo.IsInactive);
                    businessUserObject = UserManagementUtils.GetOrCreateUserObject(Repository, user);
                    businessUserObject.SetAttributes(new UserAttributeSet(createInfo.UserData));
                    // PasswordInfo was checked for null above only for users. Any other
                    // PasswordType value leaves the new user with no password set.
                    switch (createInfo.PasswordInfo.PasswordType)
                    {
                        case UserManagementPasswordUpdateType.Password:
                        user.SetPassword(createInfo.PasswordInfo.Password);
                        break;

                        case UserManagementPasswordUpdateType.PasswordHash:
                        user.SetPassword(createInfo.PasswordInfo.PasswordHash, createInfo.PasswordInfo.PasswordSalt);
                        break;
                    }
                    party = user;
                    break;

                    case UserManagementPartyType.Group:
                    party = Repository.CreateGroup(createInfo.Name, createInfo.Description, createInfo.ExternalId, createInfo.IsInactive);
                    break;

                    case UserManagementPartyType.Role:
                    party = Repository.CreateRole(createInfo.Name, createInfo.Description, createInfo.ExternalId, createInfo.IsInactive);
                    break;
                }
            });
            // For groups and roles businessUserObject stays null. ToPartyInfo takes the team path
            // for them and does not use it.
            return ToPartyInfo(Repository, party, businessUserObject);
        }

        /// <summary>
        /// Updates a party (user, group or role). The party is identified by
        /// the ID property of the updateInfo object.
        ///
        /// Requires Update access to System.Management.
        /// </summary>
        /// <returns>A user management party info object representing the updated party.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Updates a party. The party is identified by the ID property.")]
        [return: ServiceParameter("Party")]
        [return: ServiceRequired()]
        [return: Description("The updated party.")]
        public UserManagementPartyInfo UserManagementPartyUpdate([ServiceParameter("UpdateInfo"), ServiceRequired()][Description("The information of the party to be updated.")] UserManagementPartyInfo updateInfo)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("UpdateInfo", updateInfo);
            ExceptionUtils.CheckParamNotNull("UpdateInfo.Id", updateInfo.Id, true);
            ExceptionUtils.CheckParamNotNull("UpdateInfo.Name", updateInfo.Name, true);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // Get party

            IParty party = Repository.GetPartyById(updateInfo.Id);

            // Check user data for required user data
            if (party is IUser)
            {
                // UserData is required only when the stored party is a user. For a user, the party
                // type is checked just below, so a type mismatch fails right after this.
                ExceptionUtils.CheckParamNotNull("UpdateInfo.UserData", updateInfo.UserData);
                ExceptionUtils.CheckParamNotNull("UpdateInfo.PasswordInfo", updateInfo.PasswordInfo);
            }

            // Check party type

            if (party is IUser && updateInfo.PartyType != UserManagementPartyType.User ||
                party is IGroup && updateInfo.PartyType != UserManagementPartyType.Group ||
                party is IRole && updateInfo.PartyType != UserManagementPartyType.Role)
            {
                throw new ArgumentException("Invalid UpdateInfo.PartyType");
            }

            // Update party

            RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser businessUserObject = null;

            if (party is IUser)
            {
                // The business user object is looked up before the transaction. Inside the
                // transaction it is used with no null check, so the update relies on this lookup
                // succeeding for every user.
                UserManagementUtils.TryGetUserObject(Repository, (IUser)party, out businessUserObject);
            }

            Repository.ExecuteTransaction(delegate ()
            {
                party.Description = updateInfo.Description;
                try
                {
                    party.Name = updateInfo.Name;
                }
                catch (DatabaseException e) when (e.ErrorCode == 4302)
                {
                    ExceptionHelper.ThrowDatabaseError4302(e, updateInfo.Name);
                }
                if (party is IUser && updateInfo.PartyType == UserManagementPartyType.User)
                {
                    // PasswordInfo is read here without a null check, so an update for a user
                    // needs PasswordInfo as well as UserData. Any PasswordType other than the two
                    // cases below leaves the stored password unchanged.
                    switch (updateInfo.PasswordInfo.PasswordType)
                    {
                        case UserManagementPasswordUpdateType.Password:
                        ((IUser)party).SetPassword(updateInfo.PasswordInfo.Password);
                        break;

                        case UserManagementPasswordUpdateType.PasswordHash:
                        ((IUser)party).SetPassword(updateInfo.PasswordInfo.PasswordHash, updateInfo.PasswordInfo.PasswordSalt);
                        break;
                    }
                    businessUserObject.SetAttributes(new UserAttributeSet(updateInfo.UserData));
                }
                else if (party is IUser)
                {
                    ((IUser)party).SetPassword(null);
                }
                party.ExternalId = updateInfo.ExternalId;
                // Only a change in state sets IsInactive, so sending the current state again does
                // nothing.
                if (updateInfo.IsInactive && !party.IsInactive)
                {
                    // The administrator is identified by name, and only the change from active to
                    // inactive is blocked. Throwing here rolls back the name and description
                    // changes made earlier in the same transaction.
                    if (party.Name == UserManagementUtils.THE_USER_NAME)
                    {
                        throw new UnauthorizedAccessException("The administrator user cannot be deactivated.");
                    }
                    party.IsInactive = true;
                }
                else if (!updateInfo.IsInactive && party.IsInactive)
                {
                    party.IsInactive = false;
                }
            });

            return ToPartyInfo(Repository, party, businessUserObject);
        }

        /// <summary>
        /// Deletes a party. Requires Update access to System.Management.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Deletes a party.")]
        public void UserManagementPartyDelete([ServiceParameter("ID"), ServiceRequired()][Description("The ID of the party to delete.")] string id)
        {
            // Check parameters
            ExceptionUtils.CheckParamNotNull("ID", id, true);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // Get the party

            var party = Repository.GetPartyById(id);
            // The name is saved before the delete. It is still needed afterwards to find the
            // party policies once the party itself is gone.
            var partyName = party.Name;

            // Delete party

            Repository.ExecuteTransaction(delegate ()
            {
                // This check runs inside the transaction, so the exception ends it before anything
                // is deleted.
                if (party is IUser && partyName == UserManagementUtils.THE_USER_NAME)
                {
                    throw new UnauthorizedAccessException("The administrator user cannot be deleted.");
                }
                else if (DatabaseUtils.IsBuiltInPartyName(partyName))
                {
                    throw new InvalidOperationException("The party cannot be deleted.");
                }

                party.Destroy();
                // The party policies stored for the party (users and teams alike, found by the
                // party name) are removed in the same transaction as the party, so a failure keeps
                // both.
                PartyPolicyUtils.DeletePartyPolicies(Repository, party);
            });
        }

        #endregion
        #region Party data retrieval

        /// <summary>
        /// Retrieves information about a party (user, group or role).
        /// Requires Read access to System.Management.
        /// </summary>
        /// <returns>A user management party info object representing the party.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves information about a party (user, group or role).")]
        [return: ServiceParameter("PartyInfo")]
        [return: ServiceRequired()]
        [return: Description("The party details.")]
        public UserManagementPartyInfo UserManagementPartyGetInfo([ServiceParameter("ID"), ServiceRequired()][Description("The ID of the party.")] string id)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("ID", id, true);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Read);

            // Get party info

            IParty party = Repository.GetPartyById(id);
            return ToPartyInfo(Repository, party);
        }

        /// <summary>
        /// Retrieves information about a party (user, group or role) by name.
        /// Requires Read access to System.Management.
        /// </summary>
        /// <returns>A user management party info object representing the party.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves information about a party (user, group or role) by name.")]
        [return: ServiceParameter("PartyInfo")]
        [return: ServiceRequired()]
        [return: Description("The party details.")]
        public UserManagementPartyInfo UserManagementPartyGetInfoByName([ServiceParameter("Name"), ServiceRequired()][Description("The name of the party.")] string name)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("Name", name, true);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Read);

            // Get party info

            IParty party = Repository.GetPartyByName(name);
            return ToPartyInfo(Repository, party);
        }

        /// <summary>
        /// Retrieves a list of parties (users, groups or roles).
        /// Retrieving other users and teams requires Read access to
        /// System.Management. Retrieving the memberships of the calling user
        /// doesn't require Read access to System.Management.
        /// </summary>
        /// <returns>A list of user management party info objects representing the parties found.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves a list of parties (users, groups or roles).")]
        [return: ServiceParameter("Parties")]
        [return: ServiceRequired()]
        [return: Description("The list of parties found.")]
        public UserManagementPartyInfo[] UserManagementPartyGetList([ServiceParameter("Filter"), Description("The filter information.")]
        UserManagementPartyQueryFilterInfo filter)
        {
            // Check parameters

            if (filter != null)
            {
                if (filter.QueryKind == UserManagementPartyQueryKind.Members ||
                    filter.QueryKind == UserManagementPartyQueryKind.Memberships ||
                    filter.QueryKind == UserManagementPartyQueryKind.EffectiveMembers ||
                    filter.QueryKind == UserManagementPartyQueryKind.EffectiveMemberships)
                {
                    ExceptionUtils.CheckParamNotNull("Filter.BasePartyID", filter.BasePartyId, true);
                }
            }

            // Check authorization

            CheckUserManagementAuthorization(filter);

            // Apply query

            var query = new GetPartyListQuery();
            var queryParams = (GetPartyListQuery.Parameters)query.GetParameters();
            // Defaults used when no filter is given: list all parties, starting at the first, and
            // return at most 100 of them.
            queryParams.QueryKind = UserManagementPartyQueryKind.All;
            queryParams.Offset = 0;
            queryParams.Count = 100;
            if (filter != null)
            {
                queryParams.QueryKind = filter.QueryKind;
                queryParams.BasePartyId = filter.BasePartyId;
                // FilterActive turns filtering on, and InactivityFlag picks the side. Active and
                // inactive are never both set, so when FilterActive is false the query does no
                // activity filtering at all.
                queryParams.OnlyActive = filter.FilterActive && !filter.InactivityFlag;
                queryParams.OnlyInactive = filter.FilterActive && filter.InactivityFlag;
                // The display text fragment only applies when FilterDisplayText is set. Otherwise
                // a fragment the client sends is dropped and null goes through.
                queryParams.FilterText = filter.FilterDisplayText ? filter.DisplayTextFragment : null;

                if (filter.Sorting != null)
                {
                    foreach (var sorting in filter.Sorting)
                    {
                        queryParams.SortFields.Add(new Tuple<UserManagementPartyQueryFieldType, SortOrder>(sorting.FieldType, sorting.Order));
                    }
                }

                // A non-null filter replaces the default paging outright. If the filter leaves
                // Offset and MaxResults at 0, those zeros go to the query as they are, so the
                // default of 100 does not apply.
                queryParams.Offset = filter.Offset;
                queryParams.Count = filter.MaxResults;
            }

            var result = (GetPartyListQuery.QueryResult)Repository.ExecuteQuery(query, queryParams);

            return result.PartyInfos.ToArray();
        }

        /// <summary>
        /// Retrieves the number of parties (users, groups or roles) potentially
        /// returned by UserManagementPartyGetList. Retrieving other users or
        /// groups and roles requires Read access to System.Management.
        /// </summary>
        /// <returns>The number of parties found.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves the number of parties (users, groups or roles) potentially returned by UserManagementPartyGetList.")]
        [return: ServiceParameter("PartiesCount")]
        [return: ServiceRequired()]
        [return: Description("The number of parties found.")]
        public int UserManagementPartyGetCount([ServiceParameter("Filter"), Description("The filter information. Offset and MaxResults properties will be ignored.")]
        UserManagementPartyQueryFilterInfo filter)
        {
            if (filter == null)
            {
                filter = new UserManagementPartyQueryFilterInfo
                {
                    QueryKind = UserManagementPartyQueryKind.All
                };
            }
            // Paging is reset so the count covers every match. MaxResults 0 is passed on to the
            // query here, so the count relies on the query treating 0 as "no limit". This also
            // changes the caller's filter object, because the filter is not copied.
            filter.Offset = 0;
            filter.MaxResults = 0;
            // The count is taken by loading the whole list and reading its length, so its cost
            // grows with the number of matching parties.
            return UserManagementPartyGetList(filter).Length;
        }

        private void CheckUserManagementAuthorization(UserManagementPartyQueryFilterInfo pFilter)
        {
            // A caller may list its own memberships without Read access to System.Management. This
            // holds only when BasePartyId equals the caller's own user ID. Members and
            // EffectiveMembers queries always need the access check.
            if (pFilter != null && (pFilter.QueryKind == UserManagementPartyQueryKind.Memberships ||
                pFilter.QueryKind == UserManagementPartyQueryKind.EffectiveMemberships))
            {
                var user = Repository.GetUserByName(IceNetUserName);
                string userId = user.Id;

                if (pFilter.BasePartyId == userId)
                    return;
            }
            CheckAuthorization("System.Management", AuthorizationLevel.Read);
        }

        /// <summary>
        /// Retrieves the memberships of a party in other teams (=groups or roles).
        /// The party may be a user, a group or a role. The user requesting the
        /// party memberships can only retrieve its own memberships unless the
        /// user has read access on System.Management.
        /// Returns partial information on the party. DisplayText and UserData
        /// are not set, only ID, name and description.
        /// </summary>
        /// <returns>Party memberships in a user management party info object.</returns>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Retrieves the memberships of a party in other teams (=groups or roles).")]
        [return: ServiceParameter(Name = "MembershipTeams")]
        [return: ServiceRequired()]
        [return: Description("The list of teams the party is a member in.")]
        public UserManagementPartyInfo[] UserManagementPartyGetMemberships([ServiceParameter("ID"), ServiceRequired()][Description("The ID of the party to get memberships.")] string id)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("ID", id, true);

            // Check authorization

            if (id != Repository.GetUserByName(IceNetUserName).Id)
            {
                CheckAuthorization("System.Management", AuthorizationLevel.Read);
            }

            // Get memberships for the provided user.
            IParty party = Repository.GetPartyById(id);
            List<UserManagementPartyInfo> memberships = new List<UserManagementPartyInfo>();
            foreach (ITeam memberTeam in party.GetMemberships())
            {
                // Each membership is mapped with the incomplete form, so DisplayText and UserData
                // stay unset. SortByDisplayText therefore sorts on whatever those partial objects
                // hold.
                memberships.Add(ToIncompletePartyInfo(memberTeam));
            }

            SortByDisplayText(memberships);

            return memberships.ToArray();
        }

        #endregion
        #region Party association management

        /// <summary>
        /// Adds membership teams to a party.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Adds membership teams to a party.")]
        public void UserManagementPartyAddMemberships([ServiceParameter("ID"), ServiceRequired()][Description("The ID of the party.")] string id, [ServiceParameter("MembershipIDs"), ServiceRequired()][Description("The membership team IDs.")] List<string> ltMembershipIds, [ServiceParameter("IgnoreDuplicates"), ServiceRequired()][Description("Indicates whether duplicate membership IDs should be ignored. Otherwise fails on duplicates.")] bool ignoreDuplicates)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("ID", id, true);
            ExceptionUtils.CheckParamNotNull("MembershipIDs", ltMembershipIds);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // Add party to memberships

            Repository.ExecuteTransaction(delegate ()
            {
                // The party is looked up once, before the teams. An unknown party ID fails before
                // any team is resolved.
                var partyA = Repository.GetPartyById(id);

                // Team IDs are gathered into a dictionary keyed by the resolved team ID. With
                // ignoreDuplicates set, a repeated ID only collapses to one entry. Without it, a
                // repeat fails the whole transaction before any membership is added.
                var memberships = new Dictionary<string, ITeam>();
                foreach (var teamId in ltMembershipIds)
                {
                    var team = Repository.GetTeamById(teamId);
                    if (!ignoreDuplicates && memberships.ContainsKey(team.Id))
                    {
                        throw new InvalidOperationException("Team '" + team.Name + "' is duplicate.");
                    }
                    memberships[team.Id] = team;
                }

                foreach (var team in memberships.Values)
                {
                    // A team that already has this member is skipped, so adding the same
                    // membership again does nothing rather than failing. Duplicates are only
                    // caught within the request, not against existing memberships.
                    if (team.HasMember(partyA)) continue;
                    team.AddMember(partyA);
                }
            });
        }

        /// <summary>
        /// Adds membership teams to a set of parties.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory("IceNet.UserManagement")]
        [Description("Adds membership teams to a set of parties.")]
        public void UserManagementPartiesAddMemberships([ServiceParameter("IDs"), ServiceRequired()][Description("The party IDs.")] List<string> ltIds, [ServiceParameter("MembershipIDs"), ServiceRequired()][Description("The membership team IDs.")] List<string> ltMembershipIds, [ServiceParameter("IgnoreDuplicates"), ServiceRequired()][Description("Indicates whether duplicate membership IDs should be ignored. Otherwise fails on duplicates.")] bool ignoreDuplicates)
        {
            // Check parameters

            ExceptionUtils.CheckParamNotNull("IDs", ltIds);
            ExceptionUtils.CheckParamNotNull("MembershipIDs", ltMembershipIds);

            // Check authorization

            CheckAuthorization("System.Management", AuthorizationLevel.Write);

            // Add parties to memberships

            Repository.ExecuteTransaction(delegate ()
            {
                // All teams are resolved and checked for duplicates before any party is touched. A
                // bad team ID or a duplicate therefore fails before anything changes.
                var memberships = new Dictionary<string, ITeam>();
                foreach (var teamId in ltMembershipIds)
                {
                    var team = Repository.GetTeamById(teamId);
                    if (!ignoreDuplicates && memberships.ContainsKey(team.Id))
                    {
                        throw new InvalidOperationException("Team '" + team.Name + "' is duplicate.");
                    }
                    memberships[team.Id] = team;
                }

                // Party IDs are not deduplicated. A repeated party is harmless because HasMember
                // skips teams it already belongs to. Since everything runs in one transaction, an
                // unknown party ID rolls back the memberships already added in this call.
                foreach (var id in ltIds)
                {
                    var partyA = Repository.GetPartyById(id);

                    foreach (var team in memberships.Values)
                    {
                        if (team.HasMember(partyA)) continue;
                        team.AddMember(partyA);
                    }
                }
            });
        }

        #endregion
    }
}
