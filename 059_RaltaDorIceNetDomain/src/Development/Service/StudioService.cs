/*
 * Implements the party, profile, qualification and policy-class service methods that StudioService
 * publishes under the IceNet.API and IceNet.Studio categories. Every method resolves domain
 * objects through Repository, and repository writes run inside Repository.ExecuteTransaction so
 * each delegate's changes are applied together. Party create, delete and update are routed to
 * UserManagementService when a package named IceNet.UserManagement exists, and otherwise work on
 * the repository objects directly; password changes and memberships always use the repository.
 * Read methods copy repository objects field by field into transfer types, serializing timestamps
 * with DateTimeUtils.SerializeUtc and converting types through StudioServiceConvert.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System.Linq;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.Service;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    //----------------------------------------------------------
    // class StudioService
    //----------------------------------------------------------
    public partial class StudioService : IceNetService
    {
        //-------------------
        // Party
        //-------------------
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a party (user, group or role).")]
        public void PartyCreate(
            [ServiceParameter("Name")] string partyName,
            [ServiceParameter("PartyType")] PartyType partyType,
            [ServiceParameter("Description")] string description,
            [ServiceParameter("Password", IsConfidential = true)] string password,
            [ServiceParameter("NoPassword")] bool noPassword,
            [ServiceParameter("ExternalId")] string externalId,
            [ServiceParameter("IsInactive")] bool isInactive,
            [ServiceParameter("Id")] out string partyId)
        {
            // Creating a party of any type requires Write on System.Management, and this check
            // runs before password validation, so an unauthorized caller fails before any policy
            // message is produced.
            CheckAuthorization("System.Management", (int)AuthorizationLevel.Write);

            // The password policy is checked only for users that will get a password; groups,
            // roles and NoPassword users skip it, so password may then hold anything, including
            // null. A violation throws with parameter name Password and the policy's message.
            if (partyType == PartyType.User &&
                !noPassword &&
                !UserManagementUtils.ValidatePasswordPolicy(Repository, password, out var errMsg))
                throw new ArgumentException($"Password policy violated: {errMsg}", "Password");

            // When a package named IceNet.UserManagement exists, creation is delegated to
            // UserManagementService and the repository branch below is not used at all.
            if (ModelUtils.ExistsPackageName(Repository, "IceNet.UserManagement")) {
                // Maps the service PartyType onto the user-management type; any value other than
                // Group or Role becomes User here, whereas the repository branch throws for
                // unknown values.
                UserManagementPartyType umType = partyType == PartyType.Group ? UserManagementPartyType.Group :
                    partyType == PartyType.Role ? UserManagementPartyType.Role : UserManagementPartyType.User;
                UserManagementPartyCreateInfo createInfo = new UserManagementPartyCreateInfo {
                    PartyType = umType,
                    Name = partyName,
                    Description = description,
                    ExternalId = externalId,
                    IsInactive = isInactive
                };
                // Only users get password info and an empty user-data record; groups and roles are
                // sent without either.
                if (umType == UserManagementPartyType.User) {
                    // NoPassword only selects the password type; the password string is passed
                    // along in both cases.
                    createInfo.PasswordInfo = new UserManagementPasswordUpdateInfo {
                        PasswordType = noPassword ? UserManagementPasswordUpdateType.NoPassword : UserManagementPasswordUpdateType.Password,
                        Password = password
                    };
                    createInfo.UserData = new UserManagementUserDataInfo();
                }
                // The user-management call returns the created party, whose Id becomes the out
                // parameter.
                var createdParty = ServiceAdapter<UserManagementService>.Instance(this).UserManagementPartyCreate(createInfo);
                partyId = createdParty.Id;
            }
            else {
                // Declared outside the delegate so the created party can still be read after the
                // transaction returns.
                IParty newParty = null;
                Repository.ExecuteTransaction(delegate {
                    switch (partyType) {
                        case PartyType.User:
                            // Users are created with the given password even when NoPassword is
                            // set; it is cleared further down in the same transaction.
                            newParty = Repository.CreateUser(partyName, description, externalId, password);
                            break;
                        case PartyType.Group:
                            newParty = Repository.CreateGroup(partyName, description, externalId);
                            break;
                        case PartyType.Role:
                            newParty = Repository.CreateRole(partyName, description, externalId);
                            break;
                        default:
                            // Any other party type throws inside the transaction delegate before a
                            // party is created, naming PartyType as the bad parameter.
                            throw new ArgumentException("Party type {" + ((long)partyType).ToString() + "] is not serviced", "PartyType");
                    }
                    // Description and ExternalId are assigned again after the Create call and
                    // IsInactive is assigned only here, so all three end up as passed whatever
                    // Create applied.
                    newParty.Description = description;
                    newParty.ExternalId = externalId;
                    newParty.IsInactive = isInactive;
                    // A user without a password can log in only through the API (with an
                    // authorization token), so a password sent along with NoPassword is cleared.
                    if (partyType == PartyType.User && noPassword)
                        ((IUser)newParty).SetPassword(null);
                });
                // newParty is only assigned within the delegate, so this read relies on
                // ExecuteTransaction having run it before returning.
                partyId = newParty.Id;
            }
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Deletes a party.")]
        public void PartyDelete([ServiceParameter("Id")] string partyId)
        {
            // The party is loaded first because authorization is checked against the party itself
            // at Write level, not against System.Management as in PartyCreate.
            IParty partyInstance = Repository.GetPartyById(partyId);
            CheckAuthorization(partyInstance, (int)AuthorizationLevel.Write);

            // With the IceNet.UserManagement package the deletion is delegated by id, and the
            // party loaded above then serves only the authorization check.
            if (ModelUtils.ExistsPackageName(Repository, "IceNet.UserManagement")) {
                ServiceAdapter<UserManagementService>.Instance(this).UserManagementPartyDelete(partyId);
            }
            else {
                // Without that package the party object destroys itself inside a transaction.
                Repository.ExecuteTransaction(() => partyInstance.Destroy());
            }
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates a party.")]
        public void PartyUpdate([ServiceParameter("PartyInfo")] PartyInfo sParty)
        {
            // sParty.Id selects the party; only Name, Description, ExternalId and IsInactive are
            // taken from sParty, so its PartyType and audit fields are ignored.
            IParty partyInstance = Repository.GetPartyById(sParty.Id);
            CheckAuthorization(partyInstance, (int)AuthorizationLevel.Write);

            // via user management service, if package is installed
            if (ModelUtils.ExistsPackageName(Repository, "IceNet.UserManagement")) {
                // The current user-management record is fetched first so that every field not
                // taken from sParty keeps its stored value when the whole record is written back.
                UserManagementPartyInfo umInfo = ServiceAdapter<UserManagementService>.Instance(this).UserManagementPartyGetInfo(partyInstance.Id);
                umInfo.Name = sParty.Name;
                umInfo.Description = sParty.Description;
                umInfo.ExternalId = sParty.ExternalId;
                umInfo.IsInactive = sParty.IsInactive;
                ServiceAdapter<UserManagementService>.Instance(this).UserManagementPartyUpdate(umInfo);
            }
            // direct database
            else {
                Repository.ExecuteTransaction((Transactional)delegate {
                    // The same four fields are written to the loaded party directly, inside one
                    // transaction.
                    partyInstance.Name = sParty.Name;
                    partyInstance.Description = sParty.Description;
                    partyInstance.ExternalId = sParty.ExternalId;
                    partyInstance.IsInactive = sParty.IsInactive;
                });
            }
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Changes the password of a user.")]
        public void PartyChangePwd(
            [ServiceParameter("Id")] string partyId,
            [ServiceParameter("Password", IsConfidential = true)] string password,
            [ServiceParameter("NoPassword")] bool noPassword)
        {
            // Unlike create, update and delete, this method never checks for the
            // IceNet.UserManagement package and always writes through the repository.
            IParty partyInstance = Repository.GetPartyById(partyId);
            // Only users carry passwords; groups and roles are rejected with parameter name Id,
            // before any authorization check.
            if (!(partyInstance is IUser))
                throw new ArgumentException($"Party [{partyId}] is not of type User - cannot change password", "Id");
            IUser userInstance = (IUser)partyInstance;
            // A caller whose IceNetUserName equals the user's Name changes their own password
            // without an authorization check; changing another user's password needs Write on that
            // user.
            if (IceNetUserName != userInstance.Name) {
                CheckAuthorization(userInstance, (int)AuthorizationLevel.Write);
            }

            // Same policy rule as in PartyCreate: skipped for NoPassword, otherwise a violation
            // throws with parameter name Password.
            if (!noPassword && !UserManagementUtils.ValidatePasswordPolicy(Repository, password, out var errMsg))
                throw new ArgumentException($"Password policy violated: {errMsg}", "Password");

            // direct database
            Repository.ExecuteTransaction(delegate {
                // Even with NoPassword the given password is set first and then cleared by the
                // lines that follow.
                userInstance.SetPassword(password);
                // Mirrors PartyCreate: no password limits login to the API.
                if (noPassword)
                    userInstance.SetPassword(null);
                // Records the update under the user's name with the new password, or with null
                // when NoPassword is set, so the cleared value is not passed on.
                UserManagementUtils.TryTrackPasswordUpdate(Repository, userInstance.Name, noPassword ? null : password);
            });
        }


        /// <summary>
        /// Adds the party subId as a member of the team superId inside one transaction.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a membership.")]
        public void PartyInclude(
            [ServiceParameter("IncludingPartyId")] string superId,
            [ServiceParameter("IncludedPartyId")] string subId)
        {
            // Write authorization is checked only on the including party; the included party needs
            // no permission of its own here.
            IParty superPartyInstance = Repository.GetPartyById(superId);
            CheckAuthorization(superPartyInstance, (int)AuthorizationLevel.Write);

            ITeam superTeam = null;

            // Only parties implementing ITeam can take members; any other including party throws
            // with parameter name IncludingPartyId before the included party is loaded.
            if (superPartyInstance is ITeam)
                superTeam = (ITeam)superPartyInstance;
            else
                throw new ArgumentException("Party [" + superId + "] is not a team - can't include another party", "IncludingPartyId");

            // The included party is resolved before the transaction and may be of any party type.
            IParty subPartyInstance = Repository.GetPartyById(subId);

            Repository.ExecuteTransaction((Transactional)delegate {
                superTeam.AddMember(subPartyInstance);
            });
        }

        /// <summary>
        /// Reverses PartyInclude by removing subId from the members of team superId.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Removes a membership.")]
        public void PartyRemove(
            [ServiceParameter("IncludingPartyId")] string superId,
            [ServiceParameter("IncludedPartyId")] string subId)
        {
            IParty superPartyInstance = Repository.GetPartyById(superId);
            // Same rules as PartyInclude: Write on the including party, which must be an ITeam.
            CheckAuthorization(superPartyInstance, (int)AuthorizationLevel.Write);

            ITeam superTeam = null;

            if (superPartyInstance is ITeam)
                superTeam = (ITeam)superPartyInstance;
            else
                throw new ArgumentException("Party [" + superId + "] is not a team - can't remove another party", "IncludingPartyId");

            IParty subPartyInstance = Repository.GetPartyById(subId);

            Repository.ExecuteTransaction((Transactional)delegate {
                superTeam.RemoveMember(subPartyInstance);
            });
        }


        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves information about a party (user, group or role).")]
        public void PartyGetInfo(
            [ServiceParameter("Id")] string partyId,
            [ServiceParameter("PartyInfo")] out PartyInfo sParty)
        {
            // PartyInfo is created before the lookup, so sParty is already assigned if
            // GetPartyById throws.
            sParty = new PartyInfo();

            // Every PartyInfo field is copied from the party found by id; CreatedOn and ChangedOn
            // go through SerializeUtc while LastActiveOn is copied as is.
            IParty partyInstance = Repository.GetPartyById(partyId);

            sParty.Id = partyInstance.Id;
            // PartyType is computed from the instance by StudioServiceConvert.
            sParty.PartyType = StudioServiceConvert.PartyTypeFromInstance(partyInstance);
            sParty.Name = partyInstance.Name;
            sParty.Description = partyInstance.Description;
            sParty.ExternalId = partyInstance.ExternalId;
            sParty.IsInactive = partyInstance.IsInactive;
            sParty.LastActiveOn = partyInstance.LastActiveOn;
            sParty.CreatedBy = partyInstance.CreatedBy;
            sParty.CreatedOn = DateTimeUtils.SerializeUtc(partyInstance.CreatedOn);
            sParty.ChangedBy = partyInstance.ChangedBy;
            sParty.ChangedOn = DateTimeUtils.SerializeUtc(partyInstance.ChangedOn);
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves information about a party (user, group or role) by name.")]
        public void PartyGetInfoByName(
            [ServiceParameter("Name")] string partyName,
            [ServiceParameter("PartyInfo")] out PartyInfo sParty)
        {
            sParty = new PartyInfo();

            // Same field mapping as PartyGetInfo; only the lookup differs, by name instead of id.
            IParty partyInstance = Repository.GetPartyByName(partyName);

            sParty.Id = partyInstance.Id;
            sParty.PartyType = StudioServiceConvert.PartyTypeFromInstance(partyInstance);
            sParty.Name = partyInstance.Name;
            sParty.Description = partyInstance.Description;
            sParty.ExternalId = partyInstance.ExternalId;
            sParty.IsInactive = partyInstance.IsInactive;
            sParty.LastActiveOn = partyInstance.LastActiveOn;
            sParty.CreatedBy = partyInstance.CreatedBy;
            sParty.CreatedOn = DateTimeUtils.SerializeUtc(partyInstance.CreatedOn);
            sParty.ChangedBy = partyInstance.ChangedBy;
            sParty.ChangedOn = DateTimeUtils.SerializeUtc(partyInstance.ChangedOn);
        }

        /// <summary>
        /// Sub resolves basePartyId through GetTeamById, so it must name a team and yields that
        /// team's members, while Super accepts any party id and yields the parties it belongs to.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves a list of parties (users, groups or roles).")]
        public void PartyGetList(
            [ServiceParameter("QueryRole")] PartyRole partyRole,
            [ServiceParameter("PartyId")] string basePartyId,
            [ServiceParameter("PartyInfo")] out PartyInfo[] aParty)
        {
            // aParty starts as null and is replaced only when the query finds parties.
            aParty = null;
            IParty[] partyInstances = null;

            // All selects all parties; Sub and Super use basePartyId, which the other roles
            // ignore.
            if (partyRole == PartyRole.All)
                partyInstances = Repository.GetParties();
            else if (partyRole == PartyRole.Groups)
                partyInstances = Repository.GetGroups();
            else if (partyRole == PartyRole.Users)
                partyInstances = Repository.GetUsers();
            else if (partyRole == PartyRole.Roles)
                partyInstances = Repository.GetRoles();
            else if (partyRole == PartyRole.Sub)
                partyInstances = Repository.GetTeamById(basePartyId).GetMembers();
            else if (partyRole == PartyRole.Super)
                partyInstances = Repository.GetPartyById(basePartyId).GetMemberships();
            else
                throw new ArgumentException("Party role [" + partyRole.ToString() + "] is not serviced", "QueryRole");

            // Both a null and a zero-length query result leave aParty null, so callers receive
            // null rather than an empty array.
            if (partyInstances != null && partyInstances.Length > 0) {
                // Entries keep the order of the repository array and use the same field mapping as
                // PartyGetInfo.
                aParty = new PartyInfo[partyInstances.Length];
                for (int i = 0; i < partyInstances.Length; i++) {
                    PartyInfo spt = new PartyInfo();
                    spt.Id = partyInstances[i].Id;
                    spt.PartyType = StudioServiceConvert.PartyTypeFromInstance(partyInstances[i]);
                    spt.Name = partyInstances[i].Name;
                    spt.Description = partyInstances[i].Description;
                    spt.ExternalId = partyInstances[i].ExternalId;
                    spt.IsInactive = partyInstances[i].IsInactive;
                    spt.LastActiveOn = partyInstances[i].LastActiveOn;
                    spt.CreatedBy = partyInstances[i].CreatedBy;
                    spt.CreatedOn = DateTimeUtils.SerializeUtc(partyInstances[i].CreatedOn);
                    spt.ChangedBy = partyInstances[i].ChangedBy;
                    spt.ChangedOn = DateTimeUtils.SerializeUtc(partyInstances[i].ChangedOn);
                    aParty[i] = spt;
                }
            }
        }

        //-------------------
        // Profile
        //-------------------
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a profile.")]
        public void ProfileCreate(
            [ServiceParameter("Name")] string name,
            [ServiceParameter("Description")] string description,
            [ServiceParameter("Id")] out string id)
        {
            id = "";

            // Profile and qualification management require Write on System.All, a different object
            // from the System.Management check used for creating parties.
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // newId carries the id out of the delegate, because C# does not allow an out parameter
            // to be used inside an anonymous method.
            string newId = "";
            Repository.ExecuteTransaction(delegate {
                var newProfile = Repository.CreateProfile(name, description);
                // Description is assigned again after CreateProfile, which already received it.
                newProfile.Description = description;
                newId = newProfile.Id;
            });
            id = newId;
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Deletes a profile.")]
        public void ProfileDestroy([ServiceParameter("Id")] string id)
        {
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // The profile is loaded outside the transaction and destroyed inside it.
            var profileInstance = Repository.GetProfileById(id);

            Repository.ExecuteTransaction(() => profileInstance.Destroy());
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates a profile.")]
        public void ProfileUpdate([ServiceParameter("ProfileInfo")] ProfileInfo sProfileInfo)
        {
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // sProfileInfo.Id selects the profile; only Name and Description are overwritten.
            var profileInstance = Repository.GetProfileById(sProfileInfo.Id);
            Repository.ExecuteTransaction(delegate {
                profileInstance.Name = sProfileInfo.Name;
                profileInstance.Description = sProfileInfo.Description;
            });
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all profiles.")]
        public void ProfileGetList([ServiceParameter("ProfileList")] out ProfileInfo[] aItems)
        {
            aItems = null;

            var profiles = Repository.GetProfiles();
            // One entry per repository profile, in repository order; unlike PartyGetList, an empty
            // repository yields a zero-length array rather than null.
            aItems = new ProfileInfo[profiles.Length];
            for (int i = 0; i < profiles.Length; i++) {
                aItems[i].Id = profiles[i].Id;
                aItems[i].Name = profiles[i].Name;
                aItems[i].Description = profiles[i].Description;
            }
        }


        //-------------------
        // Qualification / Permission
        //-------------------
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a qualification.")]
        public void QualificationCreate(
            [ServiceParameter("Name")] string name,
            [ServiceParameter("DisplayName")] string displayName,
            [ServiceParameter("Description")] string description,
            [ServiceParameter("Id")] out string id)
        {
            id = "";

            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // As in ProfileCreate, newId relays the created id out of the delegate.
            string newId = "";
            Repository.ExecuteTransaction(delegate {
                // DisplayName is passed only to CreateQualification, while Description is assigned
                // again afterwards.
                var qualification = Repository.CreateQualification(name, displayName, description);
                qualification.Description = description;
                newId = qualification.Id;
            });
            id = newId;
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Deletes a qualification.")]
        public void QualificationDestroy([ServiceParameter("Id")] string id)
        {
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            var qualification = Repository.GetQualificationById(id);
            Repository.ExecuteTransaction(() => qualification.Destroy());
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates a qualification.")]
        public void QualificationUpdate([ServiceParameter("QualificationInfo")] QualificationInfo sQualificationInfo)
        {
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // sQualificationInfo.Id selects the qualification; Name, DisplayName and Description
            // are overwritten from it.
            var qualificationInstance = Repository.GetQualificationById(sQualificationInfo.Id);
            Repository.ExecuteTransaction(delegate {
                qualificationInstance.Name = sQualificationInfo.Name;
                qualificationInstance.DisplayName = sQualificationInfo.DisplayName;
                qualificationInstance.Description = sQualificationInfo.Description;
            });
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all Qualifications.")]
        public void QualificationGetList([ServiceParameter("QualificationList")] out QualificationInfo[] aItems)
        {
            aItems = null;

            var qualifications = Repository.GetQualifications();
            // One entry per qualification in repository order; no qualifications yields a
            // zero-length array.
            aItems = new QualificationInfo[qualifications.Length];
            for (int i = 0; i < qualifications.Length; i++) {
                aItems[i].Id = qualifications[i].Id;
                aItems[i].Name = qualifications[i].Name;
                aItems[i].DisplayName = qualifications[i].DisplayName;
                aItems[i].Description = qualifications[i].Description;
            }
        }

        /// <summary>
        /// Assigns a qualification to a party on a folder, object or policy; the item is chosen by
        /// itemId, while party and qualification are given by name.
        /// </summary>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Set qualification assigment.")]
        public void QualificationSetAssignment(
            [ServiceParameter("QualificationName")] string qualificationName,
            [ServiceParameter("AuthItemType")] AuthorizedItemType itemType,
            [ServiceParameter("Id")] string itemId,
            [ServiceParameter("PartyName")] string sPartyName,
            [ServiceParameter("PropagateToSubItems")] bool propagate
        )
        {
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            // The lookup and the assignment share one transaction, so a failed lookup or an
            // unknown item type throws from inside it.
            Repository.ExecuteTransaction(delegate {
                switch (itemType) {
                    case AuthorizedItemType.Folder:
                        // Folders and objects are looked up through the IRepository interface,
                        // while policies use Repository's own GetPolicyById.
                        var folder = ((IRepository)Repository).GetFolder(itemId);
                        // With PropagateToSubItems the folder is handed to
                        // AddQualificationToFolderRec; otherwise only the folder itself gets the
                        // assignment. Objects and policies ignore the propagate flag.
                        if (propagate)
                            AddQualificationToFolderRec(qualificationName, folder, sPartyName);
                        else
                            Repository.AssignQualification(folder, sPartyName, qualificationName);
                        break;
                    case AuthorizedItemType.Object:
                        var @object = ((IRepository)Repository).GetObject(itemId);
                        Repository.AssignQualification(@object, sPartyName, qualificationName);
                        break;
                    case AuthorizedItemType.Policy:
                        var policy = Repository.GetPolicyById(itemId);
                        Repository.AssignQualification(policy, sPartyName, qualificationName);
                        break;
                    default:
                        // Any other item type throws with parameter name AuthItemType.
                        throw new ArgumentException("AuthitemType {" + (int)itemType + "] is not serviced", "AuthItemType");
                }
            });
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Remove qualification assigment.")]
        public void QualificationRemoveAssignment(
            [ServiceParameter("QualificationName")] string qualificationName,
            [ServiceParameter("AuthItemType")] AuthorizedItemType itemType,
            [ServiceParameter("Id")] string itemId,
            [ServiceParameter("PartyName")] string sPartyName,
            [ServiceParameter("PropagateToSubItems")] bool propagate
        )
        {
            // Mirrors QualificationSetAssignment, calling RemoveQualification and
            // RemoveQualificationFolderRec instead; propagate again matters only for folders.
            CheckAuthorization("System.All", (int)AuthorizationLevel.Write);

            Repository.ExecuteTransaction(delegate {
                switch (itemType) {
                    case AuthorizedItemType.Folder:
                        var folder = ((IRepository)Repository).GetFolder(itemId);
                        if (propagate)
                            RemoveQualificationFolderRec(qualificationName, folder, sPartyName);
                        else
                            Repository.RemoveQualification(folder, sPartyName, qualificationName);
                        break;
                    case AuthorizedItemType.Object:
                        var @object = ((IRepository)Repository).GetObject(itemId);
                        Repository.RemoveQualification(@object, sPartyName, qualificationName);
                        break;
                    case AuthorizedItemType.Policy:
                        var policy = Repository.GetPolicyById(itemId);
                        Repository.RemoveQualification(policy, sPartyName, qualificationName);
                        break;
                    default:
                        throw new ArgumentException("AuthitemType {" + (int)itemType + "] is not serviced", "AuthItemType");
                }
            });
        }

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves qualification assignments.")]
        public void QualificationGetAssignments(
            [ServiceParameter("AuthItemType")] AuthorizedItemType itemType,
            [ServiceParameter("Id")] string itemId,
            [ServiceParameter("QualificationEntryList")] out QualificationAssignmentInfo[] aItems
        )
        {
            aItems = null;
            QualificationEntry[] qEntries = null;
            // Unknown item types yield an empty list here, whereas the set and remove methods
            // throw for them.
            switch (itemType) {
                case AuthorizedItemType.Folder:
                    var folder = ((IRepository)Repository).GetFolder(itemId);
                    qEntries = Repository.GetQualifications(folder);
                    break;
                case AuthorizedItemType.Object:
                    var @object = ((IRepository)Repository).GetObject(itemId);
                    qEntries = Repository.GetQualifications(@object);
                    break;
                case AuthorizedItemType.Policy:
                    var policy = Repository.GetPolicyById(itemId);
                    qEntries = Repository.GetQualifications(policy);
                    break;
                default:
                    qEntries = new QualificationEntry[0];
                    break;
            }

            // transform result
            aItems = new QualificationAssignmentInfo[qEntries.Length];
            for (int i = 0; i < qEntries.Length; i++) {
                // PartyType is converted from the repository's value to the service's value with
                // PartyTypeDb2Ws; the other fields are copied unchanged.
                aItems[i].PartyType = StudioServiceConvert.PartyTypeDb2Ws(qEntries[i].PartyType);
                aItems[i].PartyId = qEntries[i].PartyId;
                aItems[i].PartyName = qEntries[i].PartyName;
                aItems[i].QualificationId = qEntries[i].QualificationId;
                aItems[i].QualificationName = qEntries[i].QualificationName;
                aItems[i].QualificationDisplayName = qEntries[i].QualificationDisplayName;
            }
        }


        //-------------------
        // Policy
        //-------------------

        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves a list of all policy classes.")]
        public void PolicyClassGetList([ServiceParameter("PolicyClassList")] out PolicyClassInfo[] aItems)
        {
            // Listing policy classes needs only Read on System.All, unlike the Write checks
            // elsewhere in this class.
            CheckAuthorization("System.All", (int)AuthorizationLevel.Read);

            IPolicyClass[] policyClasses = Repository.GetPolicyClasses();
            // Each repository policy class is converted by PolicyClassDb2WsInfo in repository
            // order, and ToArray runs the deferred Select at once.
            aItems = policyClasses.Select(StudioServiceConvert.PolicyClassDb2WsInfo).ToArray();
        }
    }
}
