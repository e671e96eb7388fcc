/*
 * Authorization and qualification rules for the aqdjtv repository. Authorization levels are stored
 * per item type, item id and party. Typed overloads for folders, objects, packages, parties,
 * policies and profiles reduce to one AuthorizedItemType-plus-id method for each of add, set,
 * remove, get, list, has and check. Has and Check accept a shortfall whenever the user holds a
 * nonzero level on the System.All profile. Qualifications are named grants cached in
 * m_buffQualification and assigned to a party on a policy, folder or object. The metadata folder
 * "a.0" and object ids beginning "a." are refused by writes and read as level 0 or as empty lists.
 */
using RaltaDor.IceNet.Base.Basics;
using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    partial class aqdjtv
    {
        #region authorization interface

        /// <summary>
        /// Typed overloads pass the item's Id to the generic form. Only the policy overloads check
        /// the item for null first; the others read .Id straight away.
        /// </summary>
        public void AddAuthorization(IFolder pFolder, string userName, int authLevel)
        {
            AddAuthorization(AuthorizedItemType.Folder, pFolder.Id, userName, authLevel);
        }

        public void AddAuthorization(IObject pObject, string userName, int authLevel)
        {
            AddAuthorization(AuthorizedItemType.Object, pObject.Id, userName, authLevel);
        }

        public void AddAuthorization(IParty pParty, string userName, int authLevel)
        {
            AddAuthorization(AuthorizedItemType.Party, pParty.Id, userName, authLevel); 
        }

        public void AddAuthorization(IPackage pPackage, string userName, int authLevel)
        {
            AddAuthorization(AuthorizedItemType.Package, pPackage.Id, userName, authLevel);
        }

        /// <summary>
        /// The policy overload names its party parameter partyName. It is used exactly like
        /// userName elsewhere and is resolved with GetPartyByName.
        /// </summary>
        public void AddAuthorization(IPolicy pPolicy, string partyName, int authLevel)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            AddAuthorization(AuthorizedItemType.Policy, pPolicy.Id, partyName, authLevel);
        }

        /// <summary>
        /// Grants a level on a profile found by name. Giving System.All to the party named
        /// Administrators through this call is refused with authorization error 4440 before the
        /// profile lookup. The test is exact and case-sensitive, so only that pair is blocked.
        /// </summary>
        public void AddAuthorization(string profileName, string userName, int authLevel)
        {
            if (profileName == "System.All" && userName == "Administrators")
            {
                ExceptionHelper.ThrowAuthorizationError4440(null, profileName, userName);
            }
            IProfile profile = GetProfileByName(profileName);
            AddAuthorization(AuthorizedItemType.Profile, profile.Id, userName, authLevel);
        }

        /// <summary>
        /// Adds an authorization row for a party on one item. The order is: refuse the metadata
        /// folder and "a." objects, resolve the party by name (error 4301 if unknown), write a
        /// security log entry, then call AuthAdd with the party id. Profile and party grants are
        /// logged at warning level every time. Folder, object, package and policy grants are logged
        /// only at debug level, and their item lookups run only when debug logging is on.
        /// </summary>
        public void AddAuthorization(AuthorizedItemType itemType, string itemId, string userName, int authLevel)
        {
            // The "a." test on objects is guarded by IsNullOrEmpty, so a null id does not throw
            // here. Only the exact folder id "a.0" is refused.
            if (
                (itemType == AuthorizedItemType.Folder && itemId == "a.0")
                ||
                (itemType == AuthorizedItemType.Object && !String.IsNullOrEmpty(itemId) && itemId.StartsWith("a."))
                )
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            // The party must exist. An unknown user or party name stops the call here with error
            // 4301, before anything is logged or written.
            IParty pParty = GetPartyByName(userName);

            if (itemType == AuthorizedItemType.Profile)
            {
                // For profiles the lookup always runs, so an unknown profile id fails with error
                // 4200 before AuthAdd, even with logging off.
                IProfile pProfile = GetProfileById(itemId);

                // The cast to DatabaseParty supplies EnglishObjectType for the message; a party
                // from another IParty implementation raises InvalidCastException here.
                SecurityUtils.LogWarnFormat(
                        "SEC-1400: User [Name={0}] is adding permission [Score={1}] on profile [Name={2}] to {3} [Name={4}].",
                        UpdateContext.UserName,
                        authLevel,
                        pProfile.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            else if (itemType == AuthorizedItemType.Party)
            {
                // The target party is loaded for the message. Like the profile lookup, this also
                // rejects an unknown id with error 4300 before the write.
                IParty pParty_ = GetPartyById(itemId);

                SecurityUtils.LogWarnFormat(
                        "SEC-1401: User [Name={0}] is adding permission [Score={1}] on {2} [Name={3}] to {4} [Name={5}].",
                        UpdateContext.UserName,
                        authLevel,
                        ((DatabaseParty)pParty_).EnglishObjectType, pParty_.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            else if (itemType == AuthorizedItemType.Folder)
            {
                // Checking IsLogDebugEnabled first skips the GetFolder lookup when debug logging
                // is off; the id then goes straight to AuthAdd.
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IFolder pFolder = GetFolder(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1402: User [Name={0}] is adding permission [Score={1}] on folder [ID={2}, Name={3}] to {4} [Name={5}].",
                            UpdateContext.UserName,
                            authLevel,
                            itemId, pFolder.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Object)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IObject pObject = GetObject(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1403: User [Name={0}] is adding permission [Score={1}] on object [ID={2}, Name={3}] of object type [Name={4}] to {5} [Name={6}].",
                            UpdateContext.UserName,
                            authLevel,
                            itemId, pObject.Name, pObject.ObjType.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Package)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IPackage pPackage = GetPackageById(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1404: User [Name={0}] is adding permission [Score={1}] on package [Name={2}] to {3} [Name={4}].",
                            UpdateContext.UserName,
                            authLevel,
                            pPackage.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Policy)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IPolicy pPolicy = GetPolicyById(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1405: User [Name={0}] is adding permission [Score={1}] on policy [Name={2}] to {3} [Name={4}].",
                            UpdateContext.UserName,
                            authLevel,
                            pPolicy.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }

            // Writes the row with the party's id, not its name. This method does not look for an
            // existing row for the same party and item; SetAuthorization is the variant that reads
            // existing rows first.
            Database.AuthAdd(itemType, itemId, pParty.Id, authLevel);
        }

        public void SetAuthorization(IFolder pFolder, string userName, int authLevel)
        {
            SetAuthorization(AuthorizedItemType.Folder, pFolder.Id, userName, authLevel);
        }

        public void SetAuthorization(IObject pObject, string userName, int authLevel)
        {
            SetAuthorization(AuthorizedItemType.Object, pObject.Id, userName, authLevel);
        }

        public void SetAuthorization(IPackage pPackage, string userName, int authLevel)
        {
            SetAuthorization(AuthorizedItemType.Package, pPackage.Id, userName, authLevel);
        }

        public void SetAuthorization(IParty pParty, string userName, int authLevel)
        {
            SetAuthorization(AuthorizedItemType.Party, pParty.Id, userName, authLevel);
        }

        /// <summary>
        /// Checks both arguments before delegating, unlike the folder, object, package and party
        /// overloads.
        /// </summary>
        public void SetAuthorization(IPolicy pPolicy, string partyName, int authLevel)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("partyName", partyName, true);

            SetAuthorization(AuthorizedItemType.Policy, pPolicy.Id, partyName, authLevel);
        }

        /// <summary>
        /// Same System.All and Administrators refusal as in AddAuthorization, raised before the
        /// profile is looked up.
        /// </summary>
        public void SetAuthorization(string profileName, string userName, int authLevel)
        {
            if (profileName == "System.All" && userName == "Administrators")
            {
                ExceptionHelper.ThrowAuthorizationError4440(null, profileName, userName);
            }

            IProfile profile = GetProfileByName(profileName);
            SetAuthorization(AuthorizedItemType.Profile, profile.Id, userName, authLevel);
        }

        /// <summary>
        /// Brings a party's level on an item to exactly authLevel. It shares the guards, party
        /// lookup and logging of AddAuthorization, then compares against the stored level: a higher
        /// stored level is removed first, and a row is added whenever the target exceeds what
        /// remains. Examples: stored 3 with target 1 removes the row, then adds 1; stored 1 with
        /// target 3 adds 3 without removing; stored 2 with target 2 does nothing; no row with
        /// target 2 adds 2.
        /// </summary>
        public void SetAuthorization(AuthorizedItemType itemType, string itemId, string userName, int authLevel)
        {
            if (
                (itemType == AuthorizedItemType.Folder && itemId == "a.0")
                ||
                (itemType == AuthorizedItemType.Object && !String.IsNullOrEmpty(itemId) && itemId.StartsWith("a."))
                )
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            // As in AddAuthorization, the party is resolved before logging, so an unknown name
            // fails with error 4301 before any existing rows are read.
            IParty pParty = GetPartyByName(userName);

            if (itemType == AuthorizedItemType.Profile)
            {
                IProfile pProfile = GetProfileById(itemId);

                SecurityUtils.LogWarnFormat(
                        "SEC-1400: User [Name={0}] is setting permission [Score={1}] on profile [Name={2}] to {3} [Name={4}].",
                        UpdateContext.UserName,
                        authLevel,
                        pProfile.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            else if (itemType == AuthorizedItemType.Party)
            {
                IParty pParty_ = GetPartyById(itemId);

                SecurityUtils.LogWarnFormat(
                        "SEC-1401: User [Name={0}] is setting permission [Score={1}] on {2} [Name={3}] to {4} [Name={5}].",
                        UpdateContext.UserName,
                        authLevel,
                        ((DatabaseParty)pParty_).EnglishObjectType, pParty_.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            else if (itemType == AuthorizedItemType.Folder)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IFolder pFolder = GetFolder(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1402: User [Name={0}] is setting permission [Score={1}] on folder [ID={2}, Name={3}] to {4} [Name={5}].",
                            UpdateContext.UserName,
                            authLevel,
                            itemId, pFolder.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Object)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IObject pObject = GetObject(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1403: User [Name={0}] is setting permission [Score={1}] on object [ID={2}, Name={3}] of object type [Name={4}] to {5} [Name={6}].",
                            UpdateContext.UserName,
                            authLevel,
                            itemId, pObject.Name, pObject.ObjType.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Package)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IPackage pPackage = GetPackageById(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1404: User [Name={0}] is setting permission [Score={1}] on package [Name={2}] to {3} [Name={4}].",
                            UpdateContext.UserName,
                            authLevel,
                            pPackage.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }
            else if (itemType == AuthorizedItemType.Policy)
            {
                if (SecurityUtils.IsLogDebugEnabled)
                {
                    IPolicy pPolicy = GetPolicyById(itemId);

                    SecurityUtils.LogDebugFormat(
                            "SEC-1405: User [Name={0}] is setting permission [Score={1}] on policy [Name={2}] to {3} [Name={4}].",
                            UpdateContext.UserName,
                            authLevel,
                            pPolicy.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
                }
            }

            AuthRecord[] records;
            // The full row list for the item is read, then searched locally for this party's id.
            Database.AuthGetList(itemType, itemId, out records);
            // Zero stands for "no row for this party". Array.FindIndex gives -1 in that case, and
            // the value stays 0.
            int oldAuthorization = 0;
            // The match is on party id, so rows granted to other parties, such as groups or roles,
            // do not count here.
            int index = Array.FindIndex(records, record => record.PartyId == pParty.Id);
            if (index >= 0)
            {
                oldAuthorization = records[index].Authorization;
            }
            // After a removal the stored level counts as 0, so the next test adds the lower level
            // back when it is above 0.
            if (oldAuthorization > authLevel)
            {
                Database.AuthRemove(itemType, itemId, pParty.Id);
                oldAuthorization = 0;
            }
            // When the stored level equals the target, or when the target is 0 or less after a
            // removal, no row is written.
            if (oldAuthorization < authLevel)
            {
                Database.AuthAdd(itemType, itemId, pParty.Id, authLevel);
            }
        }

        /// <summary>
        /// Removal is SetAuthorization with AuthorizationLevel.None: any stored level above None is
        /// deleted, and a row is added only if None exceeds 0.
        /// </summary>
        public void RemoveAuthorization(IFolder pFolder, string userName)
        {
            SetAuthorization(pFolder, userName, AuthorizationLevel.None);
        }

        public void RemoveAuthorization(IObject pObject, string userName)
        {
            SetAuthorization(pObject, userName, AuthorizationLevel.None);
        }

        public void RemoveAuthorization(IPackage pPackage, string userName)
        {
            SetAuthorization(pPackage, userName, AuthorizationLevel.None);
        }

        public void RemoveAuthorization(IParty pParty, string userName)
        {
            SetAuthorization(pParty, userName, AuthorizationLevel.None);
        }

        /// <summary>
        /// Only the policy path checks its arguments here; the other overloads rely on the name
        /// check inside the party lookup.
        /// </summary>
        public void RemoveAuthorization(IPolicy pPolicy, string partyName)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("partyName", partyName, true);

            SetAuthorization(pPolicy, partyName, AuthorizationLevel.None);
        }

        public void RemoveAuthorization(string profileName, string userName)
        {
            SetAuthorization(profileName, userName, AuthorizationLevel.None);
        }

        /// <summary>
        /// The same guard runs here and again inside SetAuthorization; either way, these ids raise
        /// the not-supported error.
        /// </summary>
        public void RemoveAuthorization(AuthorizedItemType itemType, string itemId, string userName)
        {
            if (
                (itemType == AuthorizedItemType.Folder && itemId == "a.0")
                ||
                (itemType == AuthorizedItemType.Object && !String.IsNullOrEmpty(itemId) && itemId.StartsWith("a."))
                )
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            SetAuthorization(itemType, itemId, userName, AuthorizationLevel.None);
        }

        /// <summary>
        /// Typed wrappers over the generic GetAuthorizationLevel. The profile overload resolves the
        /// name first, so an unknown profile raises error 4201.
        /// </summary>
        public int GetAuthorizationLevel(IFolder pFolder, string userName)
        {
            return GetAuthorizationLevel(AuthorizedItemType.Folder, pFolder.Id, userName);
        }

        public int GetAuthorizationLevel(IObject pObject, string userName)
        {
            return GetAuthorizationLevel(AuthorizedItemType.Object, pObject.Id, userName);
        }

        public int GetAuthorizationLevel(IPackage pPackage, string userName)
        {
            return GetAuthorizationLevel(AuthorizedItemType.Package, pPackage.Id, userName);
        }

        public int GetAuthorizationLevel(IParty pParty, string userName)
        {
            return GetAuthorizationLevel(AuthorizedItemType.Party, pParty.Id, userName);
        }

        public int GetAuthorizationLevel(IPolicy pPolicy, string userName)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("userName", userName, true);

            return GetAuthorizationLevel(AuthorizedItemType.Policy, pPolicy.Id, userName);
        }

        public int GetAuthorizationLevel(string profileName, string userName)
        {
            IProfile profile = GetProfileByName(profileName);
            return GetAuthorizationLevel(AuthorizedItemType.Profile, profile.Id, userName);
        }

        /// <summary>
        /// Returns the user's stored level on one item as reported by AuthGet, which takes the user
        /// name directly rather than a party id. The metadata folder and "a." objects return 0
        /// without a database call. Exceptions from AuthGet are not translated here.
        /// </summary>
        public int GetAuthorizationLevel(AuthorizedItemType itemType, string itemId, string userName)
        {
            if (
                (itemType == AuthorizedItemType.Folder && itemId == "a.0")
                ||
                (itemType == AuthorizedItemType.Object && !String.IsNullOrEmpty(itemId) && itemId.StartsWith("a."))
                )
            {
                return 0;
            }

            int authLevel;
            Database.AuthGet(itemType, itemId, userName, out authLevel);
            return authLevel;
        }

        public AuthorizationEntry[] GetAuthorizations(IFolder pFolder)
        {
            return GetAuthorizations(AuthorizedItemType.Folder, pFolder.Id);
        }

        public AuthorizationEntry[] GetAuthorizations(IObject pObject)
        {
            return GetAuthorizations(AuthorizedItemType.Object, pObject.Id);
        }

        public AuthorizationEntry[] GetAuthorizations(IParty pParty)
        {
            return GetAuthorizations(AuthorizedItemType.Party, pParty.Id);
        }

        public AuthorizationEntry[] GetAuthorizations(IPackage pPackage)
        {
            return GetAuthorizations(AuthorizedItemType.Package, pPackage.Id);
        }

        public AuthorizationEntry[] GetAuthorizations(string profileName)
        {
            IProfile profile = GetProfileByName(profileName);
            return GetAuthorizations(AuthorizedItemType.Profile, profile.Id);
        }

        public AuthorizationEntry[] GetAuthorizations(IPolicy pPolicy)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            return GetAuthorizations(AuthorizedItemType.Policy, pPolicy.Id);
        }

        /// <summary>
        /// Lists every party's level on one item. Each AuthRecord is copied field by field into a
        /// new AuthorizationEntry, so callers never receive the database records themselves.
        /// </summary>
        public AuthorizationEntry[] GetAuthorizations(AuthorizedItemType itemType, string itemId)
        {
            if (
                (itemType == AuthorizedItemType.Folder && itemId == "a.0")
                ||
                (itemType == AuthorizedItemType.Object && !String.IsNullOrEmpty(itemId) && itemId.StartsWith("a."))
                )
            {
                // Guarded ids give an empty array rather than null or an error, so callers can
                // iterate the result without a check.
                return new AuthorizationEntry[0];
            }

            AuthRecord[] entries;
            Database.AuthGetList(itemType, itemId, out entries);

            var result = new AuthorizationEntry[entries.Length];
            for (int index = 0; index < entries.Length; index++)
            {
                result[index] = new AuthorizationEntry();
                result[index].PartyType = entries[index].PartyType;
                result[index].PartyId = entries[index].PartyId;
                result[index].PartyName = entries[index].PartyName;
                result[index].Authorization = entries[index].Authorization;
            }
            return result;
        }

        /// <summary>
        /// Has overloads return true when the level found meets the requirement or, failing that,
        /// when the user has any nonzero level on the System.All profile.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, string userName, int authLevelReqired)
        {
            return HasAuthorization(AuthorizedItemType.Folder, pFolder.Id, userName, authLevelReqired);
        }

        public bool HasAuthorization(IObject pObject, string userName, int authLevelReqired)
        {
            return HasAuthorization(AuthorizedItemType.Object, pObject.Id, userName, authLevelReqired);
        }

        public bool HasAuthorization(IPackage pPackage, string userName, int authLevelReqired)
        {
            return HasAuthorization(AuthorizedItemType.Package, pPackage.Id, userName, authLevelReqired);
        }

        public bool HasAuthorization(IParty pParty, string userName, int authLevelReqired)
        {
            return HasAuthorization(AuthorizedItemType.Party, pParty.Id, userName, authLevelReqired);
        }

        public bool HasAuthorization(IPolicy pPolicy, string userName, int authLevelRequired)
        {
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("userName", userName, true);

            return HasAuthorization(AuthorizedItemType.Policy, pPolicy.Id, userName, authLevelRequired);
        }

        /// <summary>
        /// Example: required 5, profile level 3 and System.All level 0 give false; if the user has
        /// System.All at 1, the result is true despite the shortfall.
        /// </summary>
        public bool HasAuthorization(string profileName, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(profileName, userName);

            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The Has and Check methods shown here use this same test. The System.All lookup is made
        /// only after the direct level falls short, since &amp;&amp; skips its right side when the
        /// left is false. For a guarded id the direct level is 0, so only System.All or a required
        /// level of 0 or less can give true.
        /// </summary>
        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(itemType, itemId, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check overloads run the Has test and throw instead of returning false. Each item kind
        /// has its own error number (4421 folder, 4422 object, 4423 package, 4425 party, 4426
        /// policy, 4424 profile), and the message carries the level found and the level required.
        /// </summary>
        public void CheckAuthorization(IFolder pFolder, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(pFolder, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4421(null, pFolder.Id, level, authLevelReqired);
            }
        }

        public void CheckAuthorization(IObject pObject, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(pObject, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4422(null, pObject.Id, level, authLevelReqired);
            }
        }

        public void CheckAuthorization(IPackage pPackage, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(pPackage, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                // Packages, parties, policies and profiles are reported by name in these errors;
                // folders and objects by id.
                ExceptionHelper.ThrowAuthorizationError4423(null, pPackage.Name, level, authLevelReqired);
            }
        }

        public void CheckAuthorization(IParty pParty, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(pParty, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4425(null, pParty.Name, level, authLevelReqired);
            }
        }

        public void CheckAuthorization(IPolicy pPolicy, string userName, int authLevelRequired)
        {
            var level = GetAuthorizationLevel(pPolicy, userName);
            if (authLevelRequired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4426(null, pPolicy.Name, level, authLevelRequired);
            }
        }

        public void CheckAuthorization(string profileName, string userName, int authLevelReqired)
        {
            var level = GetAuthorizationLevel(profileName, userName);
            if (authLevelReqired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4424(null, profileName, level, authLevelReqired);
            }
        }

        /// <summary>
        /// Resolves the item from its type and id and runs the matching typed check. An unknown id
        /// fails in the lookup with that kind's not-found error, before any authorization test. A
        /// profile is turned back into its name because the typed profile check takes a name.
        /// </summary>
        public void CheckAuthorization(AuthorizedItemType itemType, string itemId,
                                       string userName, int authLevelRequired)
        {
            switch (itemType)
            {
                case AuthorizedItemType.Folder:
                    CheckAuthorization(GetFolder(itemId), userName, authLevelRequired);
                    break;
                case AuthorizedItemType.Object:
                    CheckAuthorization(GetObject(itemId), userName, authLevelRequired);
                    break;
                case AuthorizedItemType.Package:
                    CheckAuthorization(GetPackageById(itemId), userName, authLevelRequired);
                    break;
                case AuthorizedItemType.Profile:
                    CheckAuthorization(GetProfileById(itemId).Name, userName, authLevelRequired);
                    break;
                case AuthorizedItemType.Party:
                    CheckAuthorization(GetPartyById(itemId), userName, authLevelRequired);
                    break;
                case AuthorizedItemType.Policy:
                    CheckAuthorization(GetPolicyById(itemId), userName, authLevelRequired);
                    break;
                default:
                    // throw ends this case in place of break; enum values outside the six handled
                    // kinds reach it.
                    throw IceNetException.ThrowLogicError(null, "CheckAuthorization: invalid AuthorizedItemType.");
            }
        }

        #endregion

        #region qualification interface

        /// <summary>
        /// Creates a qualification and returns it through a lookup by name. The flow matches
        /// CreatePolicyClass: checks, the "System." prefix refused with error 4803, the warning
        /// log, the database call, then the reload that caches the new instance. A duplicate name
        /// becomes error 4802.
        /// </summary>
        public IQualification CreateQualification(string name, string displayName, string description)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4803(null, name);
            }

            #endregion

            #region verify and log calling user

            SecurityUtils.LogWarnFormat(
                    "SEC-1220: User [Name={0}] is creating qualification [Name={1}].",
                    UpdateContext.UserName, name);

            #region Verified, returning IQualification
            try
            {
                string sQualId;
                Database.QualificationCreate(name, displayName, description, out sQualId);
                // The reload is by name, not by the returned id. GetQualificationByName loads the
                // row and caches it through NotifyLoadQualification.
                return GetQualificationByName(name);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException sDatabaseImplException = e;
                CCheckImpl.CheckException(sDatabaseImplException,
                                                      DatabaseImplErrorCode.QualificationAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4802(sDatabaseImplException, name); });
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Returns all qualifications; known ids yield their cached instances through
        /// NotifyLoadQualification.
        /// </summary>
        public IQualification[] GetQualifications()
        {
            try
            {
                QualificationRecord[] records;
                Database.QualificationGetList(out records);

                var result = new List<IQualification>(records.Length);

                foreach (QualificationRecord sQualRecord in records)
                {
                    IQualification pQualification = NotifyLoadQualification(sQualRecord);
                    result.Add(pQualification);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4800 for an unknown id.
        /// </summary>
        public IQualification GetQualificationById(string id)
        {
            IQualification pResult;
            if (!TryGetQualificationById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4800(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-first lookup by id over the list m_buffQualification, with QualificationGetDetails
        /// as the fallback. Unknown ids are not remembered, so each call queries them again.
        /// </summary>
        public bool TryGetQualificationById(string id, out IQualification pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffQualification.Find(qualification => qualification.Id == id);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database
                {
                    bool bExists;
                    QualificationRecord sRecord;

                    Database.QualificationGetDetails(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadQualification(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4801 for an unknown name. The assignment, removal and Has methods all use
        /// this to turn a name into a qualification, so they share that error.
        /// </summary>
        public IQualification GetQualificationByName(string name)
        {
            IQualification pResult;
            if (!TryGetQualificationByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4801(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// Name-matched lookup with ordinal comparison over the cached list, falling back to
        /// QualificationGetDetailsByName.
        /// </summary>
        public bool TryGetQualificationByName(string name, out IQualification pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffQualification.Find(qualification => qualification.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database
                {
                    bool bExists;
                    QualificationRecord sRecord;

                    Database.QualificationGetDetailsByName(name, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadQualification(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Turns a QualificationRecord into a cached QualificationImpl; a hit returns the existing
        /// instance untouched.
        /// </summary>
        private IQualification NotifyLoadQualification(QualificationRecord sQualification)
        {
            IQualification result = m_buffQualification.Find(qualification => qualification.Id == sQualification.Id);

            if (result == null)
            {
                result = new QualificationImpl(this, sQualification.Id, sQualification.Name, sQualification.DisplayName, sQualification.Description);

                #region cache new element

                m_buffQualification.Add(result);

                #endregion
            }
            return result;
        }

        /// <summary>
        /// List.Remove compares with Equals, so unless QualificationImpl overrides it, only the
        /// cached instance itself is removed.
        /// </summary>
        public void NotifyDeleteQualification(IQualification pQualification)
        {
            m_buffQualification.Remove(pQualification);
        }

        /// <summary>
        /// Assigns a qualification to a party on a policy. The party and the qualification are
        /// resolved by name first, so unknown names fail with errors 4301 and 4801 before the
        /// write. An existing identical assignment is mapped to error 4825, which receives the
        /// first three InternalErrorValues of the database exception.
        /// </summary>
        public void AssignQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1425: User [Name={0}] is setting qualification [Name={1}] on policy [ID={2}, Name={3}] to {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pPolicy.Id, pPolicy.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                // The write uses ids for the policy, party and qualification; the user name serves
                // only to find the party.
                Database.QualificationAssignmentSet(AuthorizedItemType.Policy, pPolicy.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationPolicyAssignmentAlreadyExists,
                    () =>
                        {
                            // InternalErrorValues is indexed inside the lambda, so positions 0 to
                            // 2 are read only if the lambda is invoked.
                            ExceptionHelper.ThrowDatabaseError4825(
                                databaseImplException,
                                databaseImplException.InternalErrorValues[0],
                                databaseImplException.InternalErrorValues[1],
                                databaseImplException.InternalErrorValues[2]);
                        });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Folder form of the assignment. The metadata-folder check comes after the party and
        /// qualification lookups, so for "a.0" an unknown name is reported before the not-supported
        /// error. Duplicates map to error 4823.
        /// </summary>
        public void AssignQualification(IFolder pFolder, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pFolder", pFolder);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (pFolder.Id == "a.0")
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1422: User [Name={0}] is setting qualification [Name={1}] on folder [ID={2}, Name={3}] to {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pFolder.Id, pFolder.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                Database.QualificationAssignmentSet(AuthorizedItemType.Folder, pFolder.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationFolderAssignmentAlreadyExists,
                    () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4823(
                            databaseImplException,
                            databaseImplException.InternalErrorValues[0],
                            databaseImplException.InternalErrorValues[1],
                            databaseImplException.InternalErrorValues[2]);
                    });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Object form of the assignment. Ids starting with "a." are refused after the name
        /// lookups, and duplicates map to error 4821.
        /// </summary>
        public void AssignQualification(IObject pObject, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (pObject.Id.StartsWith("a."))
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1423: User [Name={0}] is setting qualification [Name={1}] on object [ID={2}, Name={3}] to {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pObject.Id, pObject.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                Database.QualificationAssignmentSet(AuthorizedItemType.Object, pObject.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationObjectAssignmentAlreadyExists,
                    () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4821(
                            databaseImplException,
                            databaseImplException.InternalErrorValues[0],
                            databaseImplException.InternalErrorValues[1],
                            databaseImplException.InternalErrorValues[2]);
                    });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Removes a party's qualification on a policy, with the same lookups and logging as the
        /// assignment; a missing assignment maps to error 4824.
        /// </summary>
        public void RemoveQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1425: User [Name={0}] is removing qualification [Name={1}] on policy [ID={2}, Name={3}] from {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pPolicy.Id, pPolicy.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                Database.QualificationAssignmentRemove(AuthorizedItemType.Policy, pPolicy.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationPolicyAssignmentNotFound,
                    () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4824(
                            databaseImplException,
                            databaseImplException.InternalErrorValues[0],
                            databaseImplException.InternalErrorValues[1],
                            databaseImplException.InternalErrorValues[2]);
                    });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Folder removal: "a.0" is refused after the name lookups, and an absent assignment maps
        /// to error 4822.
        /// </summary>
        public void RemoveQualification(IFolder pFolder, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pFolder", pFolder);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (pFolder.Id == "a.0")
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1422: User [Name={0}] is removing qualification [Name={1}] on folder [ID={2}, Name={3}] from {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pFolder.Id, pFolder.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                Database.QualificationAssignmentRemove(AuthorizedItemType.Folder, pFolder.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationFolderAssignmentNotFound,
                    () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4822(
                            databaseImplException,
                            databaseImplException.InternalErrorValues[0],
                            databaseImplException.InternalErrorValues[1],
                            databaseImplException.InternalErrorValues[2]);
                    });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Object removal: "a." ids are refused after the name lookups, and an absent assignment
        /// maps to error 4820.
        /// </summary>
        public void RemoveQualification(IObject pObject, string userName, string qualificationName)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            #region verify and log calling user

            IParty pParty = GetPartyByName(userName);
            IQualification sQualification = GetQualificationByName(qualificationName);

            if (pObject.Id.StartsWith("a."))
            {
                IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            }

            if (SecurityUtils.IsLogDebugEnabled)
            {
                SecurityUtils.LogDebugFormat(
                        "SEC-1423: User [Name={0}] is removing qualification [Name={1}] on object [ID={2}, Name={3}] from {4} [Name={5}].",
                        UpdateContext.UserName,
                        sQualification.Name, pObject.Id, pObject.Name, ((DatabaseParty)pParty).EnglishObjectType, pParty.Name);
            }
            try
            {
                Database.QualificationAssignmentRemove(AuthorizedItemType.Object, pObject.Id, pParty.Id, sQualification.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                #region handle auth error

                DatabaseImplException databaseImplException = e;

                CCheckImpl.CheckException(
                    databaseImplException,
                    DatabaseImplErrorCode.QualificationObjectAssignmentNotFound,
                    () =>
                    {
                        ExceptionHelper.ThrowDatabaseError4820(
                            databaseImplException,
                            databaseImplException.InternalErrorValues[0],
                            databaseImplException.InternalErrorValues[1],
                            databaseImplException.InternalErrorValues[2]);
                    });

                CCheckImpl.LogAndThrow(databaseImplException);

                #endregion

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion
        }

        /// <summary>
        /// Lists all qualification assignments on a policy. The rows do not pass through the
        /// qualification cache; names and ids are copied as stored.
        /// </summary>
        public QualificationEntry[] GetQualifications(IPolicy pPolicy)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            #endregion

            try
            {
                #region search in database

                QualificationAssignmentRecord[] records;
                Database.QualificationAssignmentGetList(AuthorizedItemType.Policy, pPolicy.Id, out records);

                // Party type, id and name say who holds each assignment; the qualification id,
                // name and display name say what is held.
                var result = new QualificationEntry[records.Length];
                for (int index = 0; index < records.Length; index++)
                {
                    result[index] = new QualificationEntry();
                    result[index].PartyType = records[index].PartyType;
                    result[index].PartyId = records[index].PartyId;
                    result[index].PartyName = records[index].PartyName;
                    result[index].QualificationId = records[index].QualificationId;
                    result[index].QualificationName = records[index].QualificationName;
                    result[index].QualificationDisplayName = records[index].QualificationDisplayName;
                }

                #endregion

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public QualificationEntry[] GetQualifications(IFolder pFolder)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pFolder", pFolder);
            #endregion

            // The metadata folder yields an empty array without a database call.
            if (pFolder.Id == "a.0")
            {
                return new QualificationEntry[0];
            }

            try
            {
                #region search in database

                QualificationAssignmentRecord[] records;
                Database.QualificationAssignmentGetList(AuthorizedItemType.Folder, pFolder.Id, out records);

                var result = new QualificationEntry[records.Length];
                for (int index = 0; index < records.Length; index++)
                {
                    result[index] = new QualificationEntry();
                    result[index].PartyType = records[index].PartyType;
                    result[index].PartyId = records[index].PartyId;
                    result[index].PartyName = records[index].PartyName;
                    result[index].QualificationId = records[index].QualificationId;
                    result[index].QualificationName = records[index].QualificationName;
                    result[index].QualificationDisplayName = records[index].QualificationDisplayName;
                }

                #endregion

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public QualificationEntry[] GetQualifications(IObject pObject)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            #endregion
            
            // Objects whose id starts with "a." yield an empty array without a database call.
            if (pObject.Id.StartsWith("a."))
            {
                return new QualificationEntry[0];
            }

            try
            {
                #region search in database

                QualificationAssignmentRecord[] records;
                Database.QualificationAssignmentGetList(AuthorizedItemType.Object, pObject.Id, out records);

                var result = new QualificationEntry[records.Length];
                for (int index = 0; index < records.Length; index++)
                {
                    result[index] = new QualificationEntry();
                    result[index].PartyType = records[index].PartyType;
                    result[index].PartyId = records[index].PartyId;
                    result[index].PartyName = records[index].PartyName;
                    result[index].QualificationId = records[index].QualificationId;
                    result[index].QualificationName = records[index].QualificationName;
                    result[index].QualificationDisplayName = records[index].QualificationDisplayName;
                }

                #endregion

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Default options: the assignment lookup may count System.All, and the System.All fallback
        /// below also applies.
        /// </summary>
        public bool HasQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            return HasQualification(
                pPolicy, userName, qualificationName, AuthorizationQueryOptions.None);        
        }

        /// <summary>
        /// Tells whether the user holds the named qualification on a policy. IgnoreSystemAll
        /// changes only how the assignment is looked up; MatchOnlyAssignment alone disables the
        /// final System.All fallback. So with IgnoreSystemAll set but not MatchOnlyAssignment, a
        /// user with System.All still gets true through the fallback.
        /// </summary>
        public bool HasQualification(IPolicy pPolicy, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pPolicy", pPolicy);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion
            
            // Resolved before the try block, so an unknown qualification raises error 4801
            // directly rather than through the exception translation below.
            IQualification sQualification = GetQualificationByName( qualificationName );
            try
            {
                #region search in database
                bool hasQualification;
                if (options.HasFlag(AuthorizationQueryOptions.IgnoreSystemAll))
                {
                    // cannot use Database.QualificationAssignmentGet since it
                    // automatically returns true for System.All
                    QualificationAssignmentRecord[] sIds;
                    // The list path matches on PartyName and QualificationName with ordinal
                    // comparison. Only an assignment made directly to a party with exactly this
                    // name counts; assignments held by other parties are not considered.
                    Database.QualificationAssignmentGetList(AuthorizedItemType.Policy, pPolicy.Id, out sIds);
                    hasQualification = Array.Exists(
                                sIds, q => q.PartyName == userName && q.QualificationName == qualificationName);
                }
                else
                {
                    // This path sends the policy id, the user name and the qualification id to the
                    // database in one call.
                    Database.QualificationAssignmentGet(
                        AuthorizedItemType.Policy,
                       pPolicy.Id, userName, sQualification.Id, out hasQualification);
                }

                // Example: no assignment, options None and System.All level 1 give true; with
                // MatchOnlyAssignment set, the same user gets false. The System.All query runs
                // only when no assignment was found and MatchOnlyAssignment is clear.
                hasQualification =
                    hasQualification ||
                    ( !options.HasFlag( AuthorizationQueryOptions.MatchOnlyAssignment ) &&
                      this.GetAuthorizationLevel( "System.All", userName ) > 0);

                #endregion

                return hasQualification;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public bool HasQualification(IFolder pFolder, string userName, string qualificationName)
        {
            return HasQualification(
                pFolder, userName, qualificationName, AuthorizationQueryOptions.None);
        }

        /// <summary>
        /// Folder form of the qualification test. The metadata folder counts as unassigned but
        /// still reaches the System.All fallback, so a System.All holder gets true even there
        /// unless MatchOnlyAssignment is set.
        /// </summary>
        public bool HasQualification(IFolder pFolder, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pFolder", pFolder);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            IQualification sQualification = GetQualificationByName(qualificationName);
            try
            {
                #region search in database
                bool hasQualification;
                if (pFolder.Id == "a.0")
                {
                    hasQualification = false;
                }
                
                else if (options.HasFlag(AuthorizationQueryOptions.IgnoreSystemAll))
                {
                    QualificationAssignmentRecord[] sIds;
                    Database.QualificationAssignmentGetList(AuthorizedItemType.Folder, pFolder.Id, out sIds);
                    hasQualification = Array.Exists(
                                sIds, q => q.PartyName == userName && q.QualificationName == qualificationName);
                }
                else
                {
                    Database.QualificationAssignmentGet(
                        AuthorizedItemType.Folder,
                        pFolder.Id, userName, sQualification.Id, out hasQualification);
                }

                hasQualification =
                    hasQualification ||
                    ( !options.HasFlag( AuthorizationQueryOptions.MatchOnlyAssignment )&&
                      this.GetAuthorizationLevel( "System.All", userName ) > 0 );

                #endregion

                return hasQualification;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        public bool HasQualification(IObject pObject, string userName, string qualificationName)
        {
            return HasQualification(
                pObject, userName, qualificationName, AuthorizationQueryOptions.None );
        }

        /// <summary>
        /// <para>This overload of HasQualification also accepts options which determine
        ///   the evaluation of qualifications.</para>
        /// </summary>
        public bool HasQualification(IObject pObject, string userName, string qualificationName, AuthorizationQueryOptions options)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            CCheckImpl.CheckParamNotNull("qualificationName", qualificationName, true);
            #endregion

            IQualification sQualification = GetQualificationByName(qualificationName);
            try
            {
                #region search in database
                bool hasQualification;
                // Ids beginning "a." count as unassigned, which leaves only the System.All
                // fallback.
                if (pObject.Id.StartsWith( "a." ))
                {
                    hasQualification = false;
                }
                
                else if (options.HasFlag(AuthorizationQueryOptions.IgnoreSystemAll))
                {
                    QualificationAssignmentRecord[] sIds;
                    Database.QualificationAssignmentGetList(AuthorizedItemType.Object, pObject.Id, out sIds);
                    hasQualification = Array.Exists(
                                sIds, q => q.PartyName == userName && q.QualificationName == qualificationName);
                }
                else
                {
                    Database.QualificationAssignmentGet(
                        AuthorizedItemType.Object,
                        pObject.Id, userName, sQualification.Id, out hasQualification);
                }

                hasQualification =
                    hasQualification ||
                    ( !options.HasFlag( AuthorizationQueryOptions.MatchOnlyAssignment ) &&
                      this.GetAuthorizationLevel("System.All", userName) > 0);

                #endregion

                return hasQualification;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// The Check forms use the three-argument Has overloads, so options are always None here,
        /// and System.All counts both in the lookup and in the fallback. Failures raise error 4842
        /// for policies, 4840 for folders and 4841 for objects, each with the qualification name
        /// and the item id.
        /// </summary>
        public void CheckQualification(IPolicy pPolicy, string userName, string qualificationName)
        {
            if (!HasQualification(pPolicy, userName, qualificationName))
            {
                ExceptionHelper.ThrowQualificationError4842(null, qualificationName, pPolicy.Id);
            }
        }

        public void CheckQualification(IFolder pFolder, string userName, string qualificationName)
        {
            if (!HasQualification(pFolder, userName, qualificationName))
            {
                ExceptionHelper.ThrowQualificationError4840(null, qualificationName, pFolder.Id);
            }
        }

        public void CheckQualification(IObject pObject, string userName, string qualificationName)
        {
            if (!HasQualification(pObject, userName, qualificationName))
            {
                ExceptionHelper.ThrowQualificationError4841(null, qualificationName, pObject.Id);
            }
        }

        /// <summary>
        /// params form for a list of names; it delegates with options None.
        /// </summary>
        public bool HasPolicyQualification(IObject pObject, string userName,
                                           params string[] aQualificationNames)
        {
            return HasPolicyQualification(pObject, userName, aQualificationNames,
                                          AuthorizationQueryOptions.None );
        }

        /// <summary>
        /// <para>This overload of HasPolicyQualification also accepts options which determine
        ///   the evaluation of qualifications.</para>
        /// </summary>
        public bool HasPolicyQualification(IObject pObject, string userName,
                                           string[] aQualificationNames, AuthorizationQueryOptions options)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);
            // The array must be present, and the nested lambda checks each element in turn.
            CCheckImpl.CheckParamNotNull<string>("aQualificationNames", aQualificationNames, true,
                                                        (qualName, i) => CCheckImpl.CheckParamNotNull(
                                                            "aQualificationNames[i]", qualName, true));

            // Every name is resolved to an id before any database query, so one unknown name
            // raises error 4801 and aborts the whole test, even if another name would have
            // matched. The ids keep the order of the names given.
            var qualificationIds = aQualificationNames.Select(qualName => GetQualificationByName(qualName).Id).ToArray();
            #endregion
            
            try
            {
                bool hasQualification;
                if (pObject.Id.StartsWith( "a." ))
                {
                    hasQualification = false;
                }
                else
                {
                    bool ignoreSystemAll = options.HasFlag(AuthorizationQueryOptions.IgnoreSystemAll);
                    // The IgnoreSystemAll choice is passed to the database as a flag, whereas
                    // HasQualification picks a different query for it.
                    Database.PolicyQualificationAssignmentGet(
                        AuthorizedItemType.Object,
                        pObject.Id, userName,
                        ignoreSystemAll, qualificationIds,
                        out hasQualification );
                }

                // As in HasQualification, only MatchOnlyAssignment turns off the System.All
                // fallback.
                hasQualification =
                    hasQualification ||
                    ( !options.HasFlag( AuthorizationQueryOptions.MatchOnlyAssignment ) &&
                      GetAuthorizationLevel( "System.All", userName ) > 0);

                return hasQualification;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Like an "IfHasNoQualification" method
        /// </summary>
        public void CheckPolicyQualification(IObject pObject, string userName, params string[] aQualificationNames)
        {
            // Uses options None through the params overload. On failure the names are joined with
            // "|" for error 4841, so {"Read", "Write"} is reported as "Read|Write" along with the
            // object id.
            if (! HasPolicyQualification(pObject, userName, aQualificationNames) )
            {
                ExceptionHelper.ThrowQualificationError4841(null, string.Join("|",aQualificationNames), pObject.Id);
            }
        }

        #endregion
    }
}
