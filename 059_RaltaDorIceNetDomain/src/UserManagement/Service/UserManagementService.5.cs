/*
 * Implements the party-management operations of a partial service class: creating, updating and
 * deleting users, groups and roles, changing team memberships and passwords, and writing per-user
 * attribute and settings values. Parties are looked up in Repository by name. For users, a
 * separate business User object is kept in step with the party and is created through
 * UserManagementUtils when none is found. Create, update and delete reset the party search index,
 * session data and per-user data caches after their changes; the attribute methods reset only some
 * of them, and the membership methods reset none. The attribute and settings methods find
 * relationship types on the user object's type by name suffix and copy typed input values onto
 * relationship attributes.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
    public partial class UserManagementService : IceNetService, IUserManagementService
    {
        /// <summary>
        /// Creates the repository party and, for users, fills in the business User object. It then
        /// adds the party to each listed team, grants IceNetUserName Administration authorization
        /// over it and resets the caches. Only the User, Group and Role party types are branched
        /// on.
        /// </summary>
        public void CreateUserManagementParty(UserManagementPartyCreateInfo createInfo)
        {
            IParty party = null;

            if (createInfo.PartyType == UserManagementPartyType.User)
            {
                IUser user;
                // NoPassword passes null, Password passes the plain text, and PasswordHash uses
                // the overload that takes hash and salt. Any other password type throws
                // ArgumentException before anything is created.
                if (createInfo.PasswordInfo.PasswordType == UserManagementPasswordUpdateType.NoPassword)
                {
                    user = Repository.CreateUser(createInfo.Name, createInfo.Description, createInfo.ExternalId, null, createInfo.IsInactive);
                }
                else if (createInfo.PasswordInfo.PasswordType == UserManagementPasswordUpdateType.Password)
                {
                    user = Repository.CreateUser(createInfo.Name, createInfo.Description, createInfo.ExternalId, createInfo.PasswordInfo.Password, createInfo.IsInactive);
                }
                else if (createInfo.PasswordInfo.PasswordType == UserManagementPasswordUpdateType.PasswordHash)
                {
                    user = Repository.CreateUser(createInfo.Name, createInfo.Description, createInfo.ExternalId, 
                        createInfo.PasswordInfo.PasswordHash, createInfo.PasswordInfo.PasswordSalt,
                        createInfo.IsInactive);
                }
                else
                {
                    throw new ArgumentException("Wrong CreateInfo.PasswordInfo.PasswordType.");
                }

                party = user;
            }
            else if (createInfo.PartyType == UserManagementPartyType.Group)
            {
                IGroup group = Repository.CreateGroup(createInfo.Name, createInfo.Description, createInfo.ExternalId, createInfo.IsInactive);
                party = group;
            }
            else if (createInfo.PartyType == UserManagementPartyType.Role)
            {
                IRole role = Repository.CreateRole(createInfo.Name, createInfo.Description, createInfo.ExternalId, createInfo.IsInactive);
                party = role;
            }

            // Runs after the party exists because CreateUserObject is given the repository user;
            // the profile fields are copied from createInfo.UserData.
            if (createInfo.PartyType == UserManagementPartyType.User)
            {
                var user = (IUser)party;

                var u = UserManagementUtils.CreateUserObject(Repository, user);
                u.Description = createInfo.Description;
                u.FirstName = createInfo.UserData.FirstName;
                u.LastName = createInfo.UserData.LastName;
                u.EmailAddress = createInfo.UserData.EmailAddress;
                u.PhoneNumber = createInfo.UserData.PhoneNumber;
                u.MobilePhoneNumber = createInfo.UserData.MobilePhoneNumber;
                u.Department = createInfo.UserData.Department;
                u.Company = createInfo.UserData.Company;
                u.Language = createInfo.UserData.Language;
                u.Timezone = createInfo.UserData.Timezone;

                // ActiveUntil is taken only when it is flagged as assigned and its year is 2000 or
                // later. A default DateTime, whose year is 1, falls to the else branch, which
                // clears the assigned flag instead.
                if (createInfo.UserData.IsActiveUntilAssigned && createInfo.UserData.ActiveUntil.Year >= 2000)
                {
                    u.ActiveUntil = createInfo.UserData.ActiveUntil;
                }
                else
                {
                    u.IsActiveUntilAssigned = false;
                }
            }

            // A null MembershipIds skips membership setup. Each id is resolved with GetTeamById
            // and the new party is added to that team.
            if (createInfo.MembershipIds != null)
            {
                foreach (var membershipId in createInfo.MembershipIds)
                {
                    var team = Repository.GetTeamById(membershipId);
                    team.AddMember(party);
                }
            }

            // Authorization is granted after memberships are added, so the party is complete when
            // it is authorized.
            Repository.AddAuthorization(party, IceNetUserName, AuthorizationLevel.Administration);

            // Licensing is checked only for users, after the user has been created and added to
            // its teams.
            if (createInfo.PartyType == UserManagementPartyType.User)
            {
                LicensingUtils.CheckFeatureLicensing(Repository);
            }

            // The caches are reset last so they are rebuilt from the final state; UserDataCache is
            // reset only for the new party's name.
            PartySearchIndexCache.Reset(Repository);
            UserSessionDataCache.Reset(Repository);
            UserDataCache.Reset(Repository, party.Name);
        }

        /// <summary>
        /// Finds the party by its current name, applies the changed base fields and, for users,
        /// brings the business User object in line. It then recomputes attribute values and resets
        /// the caches.
        /// </summary>
        public void UpdateUserManagementParty(string name,
            UserManagementPartyInfo modifyInfo)
        {
            IParty party = Repository.GetPartyById(name);
            BusinessObjects.IUser user = null;
            // The User object is looked up while party.Name still holds the old name, which is the
            // name the object is stored under; after the rename below, that lookup would use the
            // new name.
            if (party is IUser)
            {
                UserManagementUtils.TryGetUserObject(Repository, party.Name, out user);
            }

            // Party policies are renamed from the old name to the new name before party.Name
            // itself changes.
            if (party.Name != modifyInfo.Name)
            {
                // ==> PPR-BP1502: Rename referenced party
                PartyPolicyUtils.UpdatePartyPolicies(Repository, party.Name, modifyInfo.Name);
                party.Name = modifyInfo.Name;
                // <== PPR-BP1502
            }

            // Each base field is written only when it differs from the requested value.
            if (party.Description != modifyInfo.Description)
            {
                party.Description = modifyInfo.Description;
            }

            if (party.ExternalId != modifyInfo.ExternalId)
            {
                party.ExternalId = modifyInfo.ExternalId;
            }

            if (party.IsInactive != modifyInfo.IsInactive)
            {
                party.IsInactive = modifyInfo.IsInactive;
            }


            if (party is IUser)
            {
                // A user party with no business User object gets one here, so the profile fields
                // below always have a target.
                if (user == null)
                {
                    user = UserManagementUtils.CreateUserObject(Repository, (IUser)party);
                }

                // On rename, the object's lookup key moves with it; for example, renaming u1 to u2
                // deletes key "IceNet.User.u1", adds "IceNet.User.u2" and then updates Name.
                if (user.Name != party.Name)
                {
                    user.DeleteKey("IceNet.User." + user.Name);
                    user.AddKey("IceNet.User." + party.Name);

                    user.Name = party.Name;
                }

                // Unlike the base party fields, the profile fields are overwritten
                // unconditionally, so null values in UserData replace stored ones.
                user.Description = modifyInfo.Description;
                user.FirstName = modifyInfo.UserData.FirstName;
                user.LastName = modifyInfo.UserData.LastName;
                user.EmailAddress = modifyInfo.UserData.EmailAddress;
                user.PhoneNumber = modifyInfo.UserData.PhoneNumber;
                user.MobilePhoneNumber = modifyInfo.UserData.MobilePhoneNumber;
                user.Department = modifyInfo.UserData.Department;
                user.Company = modifyInfo.UserData.Company;
                user.Language = modifyInfo.UserData.Language;
                user.Timezone = modifyInfo.UserData.Timezone;

                // Uses the same year-2000 threshold as creation; an unassigned or earlier date
                // clears the flag.
                if (modifyInfo.UserData.IsActiveUntilAssigned && modifyInfo.UserData.ActiveUntil.Year >= 2000)
                {
                    user.ActiveUntil = modifyInfo.UserData.ActiveUntil;
                }
                else
                {
                    user.IsActiveUntilAssigned = false;
                }
            }

            // Runs after all field changes so it sees the updated party, including its new name.
            UpdateUserAttributeValues(party);

            PartySearchIndexCache.Reset(Repository);
            UserSessionDataCache.Reset(Repository);
            UserDataCache.Reset(Repository, party.Name);
        }

        /// <summary>
        /// Removes the party's dependents before the party itself: first the business User object
        /// (users only), then the party policies referencing it, then the party.
        /// </summary>
        public void DeleteUserManagementParty(string name)
        {
            IParty party = Repository.GetPartyById(name);

            // ==> M0981: Delete the corresponding User object as well (if any)
            BusinessObjects.IUser user;
            if (party is IUser
                && UserManagementUtils.TryGetUserObject(Repository, party.Name, out user))
            {
                user.Destroy();
            }
            // <== M0981

            // ==> PPR-BP1502: Delete referencing party policies
            PartyPolicyUtils.DeletePartyPolicies(Repository, party);
            // <== PPR-BP1502

            party.Destroy();

            PartySearchIndexCache.Reset(Repository);
            UserSessionDataCache.Reset(Repository);
            // Uses the name argument for the per-user cache reset because the party has already
            // been destroyed.
            UserDataCache.Reset(Repository, name);
        }

        /// <summary>
        /// Adds one party to each named team. existingMemberships starts from the party's current
        /// memberships and grows as teams are added. When isIgnoringAlreadyMembers is true, this
        /// skips both existing memberships and duplicate names later in the list; when false,
        /// AddMember is called for every name.
        /// </summary>
        public void UserManagementPartyAddMemberships(string partyName,
            List<string> memberships, bool isIgnoringAlreadyMembers)
        {
            var party = Repository.GetPartyById(partyName);
            HashSet<string> existingMemberships = new HashSet<string>(party.GetMemberships()
                .Select(x => x.Name));
            foreach (var teamName in memberships)
            {
                if (isIgnoringAlreadyMembers && existingMemberships.Contains(teamName))
                {
                    continue;
                }

                var team = Repository.GetTeamById(teamName);
                team.AddMember(party);
                existingMemberships.Add(teamName);
            }
        }

        /// <summary>
        /// Applies the same membership list to each party in list order, with a separate lookup and
        /// duplicate set for each party.
        /// </summary>
        public void UserManagementPartiesAddMemberships(List<string> partyNames,
            List<string> memberships, bool isIgnoringAlreadyMembers)
        {
            foreach (var partyName in partyNames)
            {
                UserManagementPartyAddMemberships(partyName, memberships, isIgnoringAlreadyMembers);
            }
        }

        /// <summary>
        /// Removes the party from each named team without checking whether it is a member; that
        /// case is left to RemoveMember.
        /// </summary>
        public void UserManagementPartyRemoveMemberships(string partyName,
            List<string> memberships)
        {
            var party = Repository.GetPartyById(partyName);
            foreach (var teamName in memberships)
            {
                var team = Repository.GetTeamById(teamName);
                team.RemoveMember(party);
            }
        }

        public void UserManagementPartiesRemoveMemberships(List<string> partyNames,
            List<string> memberships)
        {
            foreach (var partyName in partyNames)
            {
                UserManagementPartyRemoveMemberships(partyName, memberships);
            }
        }

        /// <summary>
        /// The group is cast to ITeam, so a name that resolves to a non-team party throws
        /// InvalidCastException. Licensing is checked after the member is added, as in user
        /// creation.
        /// </summary>
        public void UserManagementPartyAddMember(string groupName, string memberName)
        {
            ITeam group = (ITeam)Repository.GetPartyById(groupName);
            IParty member = Repository.GetPartyById(memberName);

            group.AddMember(member);
            LicensingUtils.CheckFeatureLicensing(Repository);
        }

        /// <summary>
        /// Unlike adding a member, removal does no licensing check.
        /// </summary>
        public void UserManagementPartyRemoveMember(string groupName, string memberName)
        {
            ITeam group = (ITeam)Repository.GetPartyById(groupName);
            IParty member = Repository.GetPartyById(memberName);

            group.RemoveMember(member);
        }

        /// <summary>
        /// The party is cast to IUser, so only user names are accepted. TryTrackPasswordUpdate is
        /// called only on the plain-text path, because the hash path carries no plain password.
        /// </summary>
        public void UserManagementPartyUpdatePassword(string userName,
            UserManagementPasswordUpdateInfo passwordInfo)
        {
            IUser user = (IUser)Repository.GetPartyById(userName);
            if (passwordInfo.PasswordType == UserManagementPasswordUpdateType.NoPassword)
            {
                user.SetPassword(null);
            }
            else if (passwordInfo.PasswordType == UserManagementPasswordUpdateType.Password)
            {
                user.SetPassword(passwordInfo.Password);
                UserManagementUtils.TryTrackPasswordUpdate(Repository, user.Name, passwordInfo.Password);
            }
            else if (passwordInfo.PasswordType == UserManagementPasswordUpdateType.PasswordHash)
            {
                user.SetPassword(passwordInfo.PasswordHash, passwordInfo.PasswordSalt);
            }
            else
            {
                throw new ArgumentException("Wrong PasswordInfo.PasswordType.");
            }
        }

        /// <summary>
        /// Writes single-valued user attributes. It scans forward relationship types on the user's
        /// object type that end in "UserAttributes", point back to that same type and have
        /// cardinality C1. It derives each type's subject from its name and writes the input values
        /// whose Subject matches.
        /// </summary>
        public void UserManagementUserSetUserAttributes(IUser user,
            UserManagementUserAttributeValueInfo[] values)
        {
            BusinessObjects.IUser u;
            if (!UserManagementUtils.TryGetUserObject(Repository, user, out u))
            {
                u = UserManagementUtils.CreateUserObject(Repository, user);
            }

            IObjType ot = u.ObjType;
            foreach (var rt in ot.GetRelTypes(RelDirection.Forward, false))
            {
                if (!rt.Name.EndsWith("UserAttributes"))
                {
                    continue;
                }

                IObjType[] tos = rt.GetRelatedTypes(Direction.To);
                // Keeps only self-relationships: the To side must be exactly one type, the user's
                // own object type.
                if (tos.Length != 1 || tos[0] != ot)
                {
                    continue;
                }

                int lastDotIdx = rt.Name.LastIndexOf('.');
                if (lastDotIdx < 0)
                {
                    continue;
                }

                // The subject is the text between the last dot and the suffix. For example,
                // "Model.HrUserAttributes" has its dot at index 5 and length 22, so it takes
                // 22-5-1-14 = 2 characters from index 6, giving "Hr".
                string subject = rt.Name.Substring(lastDotIdx + 1, rt.Name.Length - lastDotIdx - 1 - "UserAttributes".Length);
                // Only a single relationship per user is handled here; multi-row types are written
                // by UserManagementUserSetUserAttributesTable.
                if (rt.CardinalityTo != Cardinality.C1)
                {
                    continue;
                }

                IRelationship r;
                // A relationship is created only when none exists and some input for this subject
                // is assigned. Input that only clears values therefore never creates one; r stays
                // null and the subject is skipped.
                if (!u.TryGetSingleRelationship(rt, RelDirection.Forward, out r)
                    && values.Any(info => info.Subject == subject && info.IsValueAssigned))
                {
                    r = rt.CreateRelationship(u, u);
                }
                if (r == null)
                {
                    continue;
                }

                // Each attribute defined on the relationship is matched to input by subject and
                // attribute name; attributes with no matching input keep their stored values.
                RelAttrValue[] avs = r.GetAttrValues();
                foreach (var av in avs)
                {
                    var value = values.FirstOrDefault(info => info.Subject == subject
                        && info.Name == av.AttrDef.Name);
                    if (value == null)
                    {
                        continue;
                    }

                    // The change is asserted per attribute before anything is written to it.
                    AssertAttributeChangeAllowed(av.AttrDef, value);

                    // There are three cases. Unassigned input over an assigned stored value clears
                    // it to null. Assigned input writes the typed field chosen by the attribute's
                    // value type. Unassigned input over an unassigned value does nothing.
                    if (!value.IsValueAssigned && av.IsValueAssigned)
                    {
                        r.SetAttrValue(av.AttrDef, null);
                    }
                    else if (value.IsValueAssigned)
                    {
                        // Enum attributes take the string value. Value types other than the five
                        // handled here are not written.
                        if (av.AttrDef.AttrType.ValueType == AttrValueType.Enum
                            || av.AttrDef.AttrType.ValueType == AttrValueType.String)
                        {
                            r.SetAttrValue(av.AttrDef, value.StringValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            r.SetAttrValue(av.AttrDef, value.BoolValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Integer)
                        {
                            r.SetAttrValue(av.AttrDef, value.IntegerValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Real)
                        {
                            r.SetAttrValue(av.AttrDef, value.RealValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            r.SetAttrValue(av.AttrDef, value.DateTimeValue);
                        }
                    }
                }
            }

            // Recomputes attribute values and resets only this user's data cache; the session
            // cache is not reset here.
            UpdateUserAttributeValues(user);
            UserDataCache.Reset(Repository, user.Name);
        }

        /// <summary>
        /// Treats each matching "UserAttributes" self-relationship type as a table whose rows are
        /// relationships. It first makes the row count equal values.Length, then writes each input
        /// row into its relationship by position.
        /// </summary>
        public void UserManagementUserSetUserAttributesTable(IUser user,
            UserManagementUserAttributeTableRowInfo[] values)
        {
            BusinessObjects.IUser u;
            if (!UserManagementUtils.TryGetUserObject(Repository, user, out u))
            {
                u = UserManagementUtils.CreateUserObject(Repository, user);
            }

            IObjType ot = u.ObjType;
            foreach (var rt in ot.GetRelTypes(RelDirection.Forward, false))
            {
                if (!rt.Name.EndsWith("UserAttributes"))
                {
                    continue;
                }

                IObjType[] tos = rt.GetRelatedTypes(Direction.To);
                // No subject or cardinality filter is applied here, so every matching relationship
                // type receives the same rows.
                if (tos.Length != 1 || tos[0] != ot)
                {
                    continue;
                }

                IRelationship[] rs = u.GetRelationships(rt, RelDirection.Forward);
                List<IRelationship> rList = rs.ToList();
                // For example, with 3 existing relationships and 5 input rows, 2 are created; with
                // 0 input rows, all 3 are destroyed.
                while (rList.Count < values.Length)
                {
                    rList.Add(rt.CreateRelationship(u, u));
                }
                while (rList.Count > values.Length)
                {
                    // Surplus rows are destroyed from the end of the order returned by
                    // GetRelationships.
                    rList[rList.Count - 1].Destroy();
                    rList.RemoveAt(rList.Count - 1);
                }

                for (int j = 0; j < values.Length; ++j)
                {
                    IRelationship r = rList[j];
                    RelAttrValue[] avs = r.GetAttrValues();
                    // Values are matched by position, so each input row must have exactly as many
                    // values as the relationship has attributes. A mismatch throws after earlier
                    // rows of this call have already been written.
                    if (avs.Length != values[j].Values.Length)
                    {
                        throw new ApplicationException(string.Format("UserManagementUserSetUserAttributesTable error: row size mismatch: Model row has [{0}] values, input row has [{1}] values.",
                            avs.Length, values[j].Values.Length));
                    }
                    for (int i = 0; i < avs.Length; ++i)
                    {
                        // Follows the same three-way clear/write/skip rule as the single-row
                        // method, but matches by position and does not call
                        // AssertAttributeChangeAllowed.
                        if (!values[j].Values[i].IsValueAssigned && avs[i].IsValueAssigned)
                        {
                            r.SetAttrValue(avs[i].AttrDef, null);
                        }
                        else if (values[j].Values[i].IsValueAssigned)
                        {
                            if (avs[i].AttrDef.AttrType.ValueType == AttrValueType.Enum
                                || avs[i].AttrDef.AttrType.ValueType == AttrValueType.String)
                            {
                                r.SetAttrValue(avs[i].AttrDef, values[j].Values[i].StringValue);
                            }
                            else if (avs[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                            {
                                r.SetAttrValue(avs[i].AttrDef, values[j].Values[i].BoolValue);
                            }
                            else if (avs[i].AttrDef.AttrType.ValueType == AttrValueType.Integer)
                            {
                                r.SetAttrValue(avs[i].AttrDef, values[j].Values[i].IntegerValue);
                            }
                            else if (avs[i].AttrDef.AttrType.ValueType == AttrValueType.Real)
                            {
                                r.SetAttrValue(avs[i].AttrDef, values[j].Values[i].RealValue);
                            }
                            else if (avs[i].AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                            {
                                r.SetAttrValue(avs[i].AttrDef, values[j].Values[i].DateTimeValue);
                            }
                        }
                    }
                }
            }

            // Resets both the user's data cache and the session cache, unlike the single-row
            // method.
            UpdateUserAttributeValues(user);
            UserDataCache.Reset(Repository, user.Name);
            UserSessionDataCache.Reset(Repository);
        }

        /// <summary>
        /// Writes user settings. Language and timezone are set directly on the business User
        /// object, and the rest go to "UserSettings" self-relationships in the same way attributes
        /// are written.
        /// </summary>
        public void UserManagementUserSetUserSettings(
            IUser user, UserManagementUserAttributeValueInfo[] values)
        {
            BusinessObjects.IUser u;
            if (!UserManagementUtils.TryGetUserObject(Repository, user, out u))
            {
                u = UserManagementUtils.CreateUserObject(Repository, user);
            }

            // Language and timezone inputs are found by Name alone, regardless of Subject.
            var language = values.FirstOrDefault(info => info.Name == BusinessObjects.IUserBase.AttributeName_Language);
            if (language != null)
            {
                // Unassigned input clears the flag only if a language is stored; assigned input
                // overwrites it.
                if (!language.IsValueAssigned && u.IsLanguageAssigned)
                {
                    u.IsLanguageAssigned = false;
                }
                else if (language.IsValueAssigned)
                {
                    u.Language = language.StringValue;
                }
            }

            var timezone = values.FirstOrDefault(info => info.Name == BusinessObjects.IUserBase.AttributeName_Timezone);
            if (timezone != null)
            {
                // Same rule as language: clear only when currently assigned, otherwise write the
                // string.
                if (!timezone.IsValueAssigned && u.IsTimezoneAssigned)
                {
                    u.IsTimezoneAssigned = false;
                }
                else if (timezone.IsValueAssigned)
                {
                    u.Timezone = timezone.StringValue;
                }
            }

            IObjType ot = u.ObjType;
            foreach (var rt in ot.GetRelTypes(RelDirection.Forward, false))
            {
                if (!rt.Name.EndsWith("UserSettings"))
                {
                    continue;
                }

                IObjType[] tos = rt.GetRelatedTypes(Direction.To);
                if (tos.Length != 1 || tos[0] != ot)
                {
                    continue;
                }

                int lastDotIdx = rt.Name.LastIndexOf('.');
                if (lastDotIdx < 0)
                {
                    continue;
                }

                // The subject is derived as for attributes, with the 12-character suffix; for
                // example, "Model.UiUserSettings" gives "Ui".
                string subject = rt.Name.Substring(lastDotIdx + 1, rt.Name.Length - lastDotIdx - 1 - "UserSettings".Length);

                if (rt.CardinalityTo != Cardinality.C1)
                {
                    continue;
                }

                IRelationship r;
                // Creates the settings relationship only when none exists and some input for this
                // subject is assigned.
                if (!u.TryGetSingleRelationship(rt, RelDirection.Forward, out r)
                    && values.Any(info => info.Subject == subject && info.IsValueAssigned))
                {
                    r = rt.CreateRelationship(u, u);
                }
                if (r == null)
                {
                    continue;
                }

                RelAttrValue[] avs = r.GetAttrValues();
                foreach (var av in avs)
                {
                    var value = values.FirstOrDefault(info => info.Subject == subject
                        && info.Name == av.AttrDef.Name);
                    if (value == null)
                    {
                        continue;
                    }

                    // Each settings attribute goes through the same change check as user
                    // attributes before it is written.
                    AssertAttributeChangeAllowed(av.AttrDef, value);

                    if (!value.IsValueAssigned && av.IsValueAssigned)
                    {
                        r.SetAttrValue(av.AttrDef, null);
                    }
                    else if (value.IsValueAssigned)
                    {
                        if (av.AttrDef.AttrType.ValueType == AttrValueType.Enum
                            || av.AttrDef.AttrType.ValueType == AttrValueType.String)
                        {
                            r.SetAttrValue(av.AttrDef, value.StringValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            r.SetAttrValue(av.AttrDef, value.BoolValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Integer)
                        {
                            r.SetAttrValue(av.AttrDef, value.IntegerValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.Real)
                        {
                            r.SetAttrValue(av.AttrDef, value.RealValue);
                        }
                        else if (av.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            r.SetAttrValue(av.AttrDef, value.DateTimeValue);
                        }
                    }
                }
            }

            // No attribute values are recomputed for settings; only the user's data cache and the
            // session cache are reset.
            UserDataCache.Reset(Repository, user.Name);
            UserSessionDataCache.Reset(Repository);
        }
    }
}
