/*
 * Static helpers for a repository's user-management layer. They cover password authentication with
 * lockout after failed attempts, password-policy and expiry checks, and finding or creating
 * per-user business objects. They also count licence seats, resolve which parties or users hold an
 * authorization, and build email lists, display texts, CSV exports and per-user cultures. Most
 * helpers read RepositoryConfigBase<UserManagementConfig>.Settings for the given repository, so
 * their behaviour follows that repository's config. Per-user business objects sit in a folder
 * keyed "IceNet.UserManagement" and are each keyed "IceNet.User." plus the user name; the lookup,
 * create and tracking helpers all depend on that key scheme.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.UserManagement.CommonCache;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.CoreImpl.Base;
using IUser = RaltaDor.IceNet.Core.Database.UserManagement.IUser;
using IParty = RaltaDor.IceNet.Core.Database.UserManagement.IParty;
using ITeam = RaltaDor.IceNet.Core.Database.UserManagement.ITeam;
using IUserObject = RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.IUser;
using CsvWriter = RaltaDor.IceNet.Domain.DX.Excel.Csv.CsvWriter;


namespace RaltaDor.IceNet.Domain.UserManagement
{


    public static class UserManagementUtils
    {
        /// <summary>
        /// Shared logger for debug traces of password tracking and expiry, and for errors raised
        /// while checking the active-until attribute during authentication.
        /// </summary>
        private static readonly ILogger __Logger = LoggingUtils.GetLogger("ic.dm.um.ut");

        /// <summary>
        /// Name of the built-in administrator user, which can be neither deactivated nor deleted.
        /// </summary>
        public const string THE_USER_NAME = "Administrator";
        
       
        /// <summary>
        /// Verifies password authentication. 
        /// Uses authentication by the active <see cref="IAuthenticationValidator"/> (if configured),
        /// other-wise authentication by the current <see cref="AuthenticationType"/> setting in the IceNet Config file.
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool ValidateAuthentication(IDatabaseRepository pRepository, string userName, string password, out string message)
        {
            // authenticated is the final answer. done gates the name, custom-validator and
            // password stages, so the first of them that decides wins; the later active and
            // admin-only checks depend only on authenticated.
            bool authenticated = false;
            message = "";

            bool done = false;

            //Check UserName:
            if (!done)
                if (string.IsNullOrEmpty(userName))
                {
                    // An empty or null name fails at once: authenticated stays false, so every
                    // later stage is skipped and only the failure is logged with this message.
                    message = SR.UserManagement_UserNameMustNotBeEmpty;
                    done = true;
                }

            if (!done) {
                //Use custom authenticator
                if (RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].Authentication.UseCustomValidation)
                {
                    // The custom validator can decide the result on its own. Any result other than
                    // Success or Failed falls through to the built-in IceNet password check, with the
                    // validator's message kept until that check overwrites it.
                    AuthenticationValidatorResult validationResult =
                        ReflectionUtils.CreateInstance<IAuthenticationValidator>(
                            RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].Authentication.CustomValidationClass)
                        .ValidateAuthentication(pRepository, userName, password, out message);
                    switch (validationResult)
                    {
                        case AuthenticationValidatorResult.Success:
                            authenticated = true;
                            done = true;
                            break;
                        case AuthenticationValidatorResult.Failed:
                            authenticated = false;
                            done = true;
                            break;
                        default:
                            // validation incomplete, continue with next check
                            break;
                    }
                }
            }

            //Check IceNet authentication:
            if (!done)
                try
                {
                    // Returns null when lockout is off or no user object exists, and throws
                    // AuthenticationException while the account is locked. The outer catch turns
                    // that into the message, so a locked account never reaches the password check
                    // and its failure counter is not raised.
                    IUserObject userObject = CheckNumberOfLogonAttempts(pRepository, userName);
                    try
                    {
                        // A wrong password surfaces here as an AuthenticationException; the inner
                        // catch raises the failure counter and rethrows so the outer catch can
                        // copy the exception message into message.
                        DatabaseUtils.CheckLogin(pRepository, userName, password);
                    }
                    catch (AuthenticationException aex)
                    {
                        ExceptionUtils.Touch(aex);
                        IncrementFailedLogonAttempts(pRepository, userObject);
                        throw;
                    }
                    // Reached only after CheckLogin returned without throwing, so the failure
                    // counter is cleared only on a correct password.
                    ResetFailedLogonAttempts(pRepository, userObject);
                    authenticated = true;
                }
                catch (AuthenticationException ex)
                {
                    // The exception text becomes the caller-visible reason; authenticated stays
                    // false, so the active and admin checks are skipped.
                    message = ex.Message;
                }

            //Check IsActive
            if (authenticated)
            {
                //check active-until attribute
                try
                {
                    // Must run before CheckIsActive: it may set the inactive flag when the
                    // active-until date has passed, so an expired account is rejected on the same
                    // logon. Its failures are only logged and do not block the logon.
                    VerifyActiveAttribute(pRepository, userName);
                }
                catch (Exception ex)
                {
                    //Continue anyway
                    UserManagementUtils.__Logger.ErrorFormat(ex,
                        "Cannot verify [ActiveUntil] attribute for user [Name={0}]: {1}",
                        new object[] { userName, ex.Message });
                }
                // check inactive flag
                authenticated = CheckIsActive(pRepository, userName, ref message);
            }

            //check IceNet config
            if (authenticated && IceNetConfig.Settings.Authentication.IsAdminOnly)
                if (!pRepository.HasAuthorization("System.All", userName, AuthorizationLevel.Read))
                {
                    // In admin-only mode a correctly authenticated, active user is still refused
                    // unless they hold at least Read on the "System.All" profile.
                    authenticated = false;
                    message = SR.UserManagement_AdminAccessOnly;
                }

            // Both outcomes go to the security log, the failure entry carrying whatever message
            // the deciding stage left.
            if (authenticated)
                SecurityUtils.Log("SEC-1300: User [Name={0}] is sucessfully authenticated by password.", new object[] { userName });
            else
                SecurityUtils.Log("SEC-1301: Authentication of user [Name={0}] by password has failed: {1}", new object[] { userName, message });

            return authenticated;
        }


        /// <summary>
        /// Enforces the lockout and returns the user object that failures will be counted against.
        /// It returns null when the threshold is zero or less, the name is unknown, or no user
        /// object exists; then no counting happens. Example: threshold 3, duration 15 minutes, 3
        /// failures, last attempt 10:00. At 10:10 it throws; at 10:20 it returns the object and the
        /// password is checked. With a zero or negative duration, this method never lets the lock
        /// expire.
        /// </summary>
        private static IUserObject CheckNumberOfLogonAttempts(IDatabaseRepository pRepository, string userName)
        {
            int lockThreshold = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].Authentication.LockOnFailedAttempts;
            if (lockThreshold <= 0)
                return null;


            // Unknown names return here, before the user object is looked up by name, so they are
            // never counted or locked.
            if (!(DatabaseUtils.ExistsUserName(pRepository, userName)))
                return null;

            IUserObject userObject;
            if (!TryGetUserObject(pRepository, userName, out userObject))
            {
                SecurityUtils.LogCritical("SEC-1310: User object for user [Name={0}] not found. Skipped number-of-logon-attempts check.", new object[] { userName });
                return null;
            }

            if (userObject.FailedLogonAttempts >= lockThreshold)
            {
                //not yet locked, or lock-time expired:
                DateTime databaseTime = pRepository.DatabaseTime;
                TimeSpan lockDuration = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].Authentication.LockDuration;
                // The lock holds while the database time is before last attempt plus duration, or
                // always when no positive duration is configured.
                if (lockDuration.Ticks <= 0 || databaseTime < userObject.LastLogonAttempt + lockDuration)
                    throw new AuthenticationException(SR.UserManagement_TooManyLogonAttempts, null, 4400, Array.Empty<string>());

            }

            return userObject;
        }


        /// <summary>
        /// Raises the failure count by one, but restarts it at 1 when the previous attempt is older
        /// than the lock duration. Example: duration 15 minutes, count 2, last attempt 9:00, new
        /// failure at 9:30 gives count 1, not 3. Does nothing for a null object, which is what
        /// CheckNumberOfLogonAttempts returns when counting is off.
        /// </summary>
        private static void IncrementFailedLogonAttempts(IDatabaseRepository pRepository, IUserObject pUserObject)
        {
            if (pUserObject != null)
            {
                long failedAttempts = pUserObject.FailedLogonAttempts + 1;
                TimeSpan lockDuration = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].Authentication.LockDuration;
                if (lockDuration.Ticks > 0 && pRepository.DatabaseTime > pUserObject.LastLogonAttempt + lockDuration)
                    failedAttempts = 1;
                // Count and attempt time are written together in one transaction; the time is the
                // update context's timestamp, which the lock check later compares with the
                // database time.
                pRepository.ExecuteTransaction(
                    delegate
                    {
                        pUserObject.FailedLogonAttempts = failedAttempts;
                        pUserObject.LastLogonAttempt = pRepository.UpdateContext.Timestamp;
                    }
                );
            }
        }


        /// <summary>
        /// Writes only when the count is above zero, so an ordinary successful logon with no
        /// earlier failures opens no transaction.
        /// </summary>
        private static void ResetFailedLogonAttempts(IDatabaseRepository pRepository, IUserObject pUserObject)
        {
            if (pUserObject != null && pUserObject.FailedLogonAttempts > 0)
                pRepository.ExecuteTransaction(
                    delegate
                    {
                        pUserObject.FailedLogonAttempts = 0;
                    }
                );
        }


        /// <summary>
        /// Turns any exception from DatabaseUtils.CheckIsActive into false plus that exception's
        /// text. message is cleared first, so on success it ends empty even if an earlier stage had
        /// set it.
        /// </summary>
        private static bool CheckIsActive(IDatabaseRepository pRepository, string userName, ref string message)
        {
            bool isActive = false;
            message = "";
            try
            {
                DatabaseUtils.CheckIsActive(pRepository.GetUserByName(userName));
                isActive = true;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return isActive;
        }


        /// <summary>
        /// Returns true only when this call has just marked the user inactive because the
        /// active-until date is before the current UTC time. Unknown users and missing user objects
        /// are logged as critical and give false. Already-inactive users return early, before the
        /// user object is read.
        /// </summary>
        private static bool VerifyActiveAttribute(IDatabaseRepository pRepository, string userName)
        {
            IUser pUser;
            if (!pRepository.TryGetUserByName(userName, out pUser))
            {
                SecurityUtils.LogCritical("SEC-1311: User [Name={0}] not found. Skipped updating inactive flag based on active-until attribute.", new object[] { userName });
                return false;
            }

            //Anticipate database access
            if (pUser.IsInactive)
            {
                return false;
            }

            IUserObject userObject;
            if (!TryGetUserObject(pRepository, userName, out userObject))
            {
                SecurityUtils.LogCritical("SEC-1311: User object for user [Name={0}] not found. Skipped updating inactive flag based on active-until attribute.", new object[] { userName });
                return false;
            }

            DateTime activeUntil;
            // Users with no active-until value are never deactivated here; the flag is set inside
            // a transaction and the result is ignored by ValidateAuthentication.
            if ((userObject.TryGetActiveUntil(out activeUntil)) && (activeUntil < DateTime.UtcNow))
            {
                pRepository.ExecuteTransaction(delegate
                {
                    pUser.IsInactive = true;
                });
                return true;
            }
            return false;
        }
        /// <summary>
        /// Verifies password policy. Uses the CustomCheckClass setting if available, otherwise the MinLength and NonAlphaChars settings. 
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool ValidatePasswordPolicy(IDatabaseRepository pRepository, string password, out string message)
        {
            // A configured custom check class replaces the built-in rules entirely. Otherwise
            // length is tested first, then the non-alphanumeric rule. Example with MinLength 8 and
            // that rule on: "abc1" fails on length, "abcdefg1" fails because digits count as
            // alphanumeric, and "abcdefg!" passes.
            bool result = true;
            message = "";

            if (!string.IsNullOrEmpty(RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.CustomCheckClass))
                result = ReflectionUtils.CreateInstance<IPasswordPolicy>(
                    RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.CustomCheckClass).ValidatePassword(password,
                                                                                                         out message);
            else if (password.Length < RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.MinLength)
            {
                result = false;
                message = SR.UserManagement_PasswordRequiresMinLength(RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.MinLength);
            }
            else if (RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.ReqireNonAlphaChars)
            {
                // Starts as failed and flips to true on the first character that is neither a
                // letter nor a digit.
                result = false;
                foreach (char c in password)
                    if ((!char.IsLetter(c)) && (!char.IsDigit(c)))
                        result = true;
                if (!result)
                    message = SR.UserManagement_PasswordRequiresNonAlphaChars;
            }
            return result;
        }


        #region UserManagement Folder and User BusinessObjects


        /// <summary>
        /// When no folder carries the key, a "Users" child is created under the root folder and
        /// given the key, so later lookups by key find it.
        /// </summary>
        public static IFolder GetOrCreateUserManagementFolder(IDatabaseRepository pRepository)
        {
            IFolder result;
            if (!pRepository.TryGetFolderByKey("IceNet.UserManagement", out result))
            {
                result = pRepository.RootFolder.CreateChild("Users", "");
                result.AddKey("IceNet.UserManagement");
            }
            return result;
        }


        /// <summary>
        /// Looks the folder up by key only; what happens when it does not exist is decided by
        /// GetFolderByKey.
        /// </summary>
        public static IFolder GetUserManagementFolder(IDatabaseRepository pRepository)
        {
            return pRepository.GetFolderByKey("IceNet.UserManagement");
        }


        /// <summary>
        /// Resolves the name to a user first, then defers to the overload below.
        /// </summary>
        public static IUserObject GetUserObject(IDatabaseRepository pRepository, string userName)
        {
            IUser user = pRepository.GetUserByName(userName);
            return GetUserObject(pRepository, user);
        }


        /// <summary>
        /// Unlike TryGetUserObject, a missing object raises a UserManagementException that names
        /// the user.
        /// </summary>
        public static IUserObject GetUserObject(IDatabaseRepository pRepository, IUser pUser)
        {
            IUserObject result;
            if (!TryGetUserObject(pRepository, pUser, out result))
                UserManagementUtils.ThrowUserObjectNameNotFound(null, pUser.Name);
            return result;
        }


        public static bool TryGetUserObject(IDatabaseRepository pRepository, string userName, out IUserObject pUserObject)
        {
            IUser user = pRepository.GetUserByName(userName);
            return TryGetUserObject(pRepository, user, out pUserObject);
        }


        /// <summary>
        /// Gives false when the user-management folder does not exist yet or no object carries the
        /// key "IceNet.User." plus the user name. The object is found by key, not by searching the
        /// folder, which only has to exist.
        /// </summary>
        public static bool TryGetUserObject(IDatabaseRepository pRepository, IUser pUser, out IUserObject pUserObject)
        {
            pUserObject = null;
            //Folder not yet created?
            IFolder userFolder;
            IObject userObj;
            if (pRepository.TryGetFolderByKey("IceNet.UserManagement", out userFolder))
                //Object not yet created?
                if (pRepository.TryGetObjectByKey("IceNet.User." + pUser.Name, out userObj))
                    pUserObject = userObj.Cast<IUserObject>();
            return (pUserObject != null);
        }


        /// <summary>
        /// Resolves the name to a user and creates its business object through the overload below.
        /// </summary>
        public static IUserObject CreateUserObject(IDatabaseRepository pRepository, string userName)
        {
            IUser user = pRepository.GetUserByName(userName);
            return CreateUserObject(pRepository, user);
        }


        /// <summary>
        /// Creates an object of type "IceNet.UserManagement.User" named after the user in the
        /// user-management folder, creating that folder if needed. The key added matches the one
        /// TryGetUserObject looks for. There is no existence check here; GetOrCreateUserObject adds
        /// one.
        /// </summary>
        public static IUserObject CreateUserObject(IDatabaseRepository pRepository, IUser pUser)
        {
            IFolder userFolder = GetOrCreateUserManagementFolder(pRepository);
            IUserObject result = pRepository.GetObjTypeByName("IceNet.UserManagement.User").Create<IUserObject>(userFolder, pUser.Name, "");
            result.AddKey("IceNet.User." + pUser.Name);
            return result;
        }


        public static IUserObject GetOrCreateUserObject(IDatabaseRepository pRepository, string userName)
        {
            IUser user = pRepository.GetUserByName(userName);
            return GetOrCreateUserObject(pRepository, user);
        }


        /// <summary>
        /// Returns the existing object when the key lookup finds one, otherwise creates it.
        /// </summary>
        public static IUserObject GetOrCreateUserObject(IDatabaseRepository pRepository, IUser pUser)
        {
            IUserObject user;
            if (!TryGetUserObject(pRepository, pUser, out user))
                user = CreateUserObject(pRepository, pUser);
            return user;
        }


        /// <summary>
        /// Stamps the user object's last password update with the update context's timestamp and,
        /// unless password is null, adds it to the object's history. Without a user object nothing
        /// changes and false is returned.
        /// </summary>
        public static bool TryTrackPasswordUpdate(IDatabaseRepository pRepository, string userName, string password)
        {
            UserManagementUtils.__Logger.DebugFormat("TryTrackPasswordUpdate for User [Name={0}]...", new object[] { userName });
            IUserObject pUserObject;
            if (UserManagementUtils.TryGetUserObject(pRepository, userName, out pUserObject))
            {
                pUserObject.LastPasswordUpdate = pRepository.UpdateContext.Timestamp;
                if (password != null)
                    pUserObject.AddPasswordToHistory(password);
                return true;
            }
            else
            {
                //User must have been added externally, not using the UserManagement.
                UserManagementUtils.__Logger.DebugFormat("...no user object found for User [Name={0}].", new object[] { userName });
                return false;
            }
        }


        /// <summary>
        /// An Expiration of zero turns expiry off. Otherwise the password counts as expired when
        /// last update plus expiration lies before the local current time. Example: 90 days from an
        /// update on day 0 expires after day 90. Users without a user object are never reported as
        /// expired.
        /// </summary>
        public static bool IsPasswordExpired(IDatabaseRepository pRepository, string userName)
        {
            UserManagementUtils.__Logger.DebugFormat("IsPasswordExpired for User [Name={0}]...", new object[] { userName });
            TimeSpan expiration = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].PasswordPolicy.Expiration;
            if (expiration != TimeSpan.Zero)
            {
                IUserObject pUserObject;
                if (UserManagementUtils.TryGetUserObject(pRepository, userName, out pUserObject))
                {
                    DateTime lastPasswordUpdate = pUserObject.LastPasswordUpdate;
                    if (lastPasswordUpdate + expiration < DateTime.Now)
                    {
                        UserManagementUtils.__Logger.DebugFormat("...password has expired for User [Name={0}], last changed on [].", new object[] { userName, lastPasswordUpdate });
                        return true;
                    }
                }
                else
                {
                    //User must have been added externally, not using the UserManagement.
                    UserManagementUtils.__Logger.DebugFormat("...no user object found for User [Name={0}].", new object[] { userName });
                }
            }
            return false;
        }
        #endregion

        #region License Keys


        /// <summary>
        /// Returns the licensed user count unchanged from the repository's licence info.
        /// </summary>
        public static int GetLicensedNumberOfUsers(IDatabaseRepository pRepository)
        {
            return pRepository.LicenseInfo.LicensedUsersCount;
        }


        /// <summary>
        /// Only Test and Standard licences are checked; any other type always gives false. A user
        /// is not counted only if inactive, the licence is not Test, and last active at least a day
        /// before the database time; under Test every user counts. The count is reduced by one
        /// before comparing. Example: 5 licensed, 7 users, 2 inactive for over a day on Standard: 5
        /// counted, 4 after the reduction, and 5 &lt;= 4 is false. With one more active user the
        /// result is true.
        /// </summary>
        public static bool IsLicensedNumberOfUsersReached(IDatabaseRepository pRepository)
        {
            bool result = false;
            if ((pRepository.LicenseInfo.LicenseType == LicenseType.Test) || (pRepository.LicenseInfo.LicenseType == LicenseType.Standard))
            {
                IUser[] users = pRepository.GetUsers();
                DateTime databaseTime;
                pRepository.Database.GetCurrentTimestamp(out databaseTime);
                int activeUsers = 0;
                Array.ForEach<IUser>(users, delegate(IUser user)
                {
                    activeUsers += (user.IsInactive && (pRepository.LicenseInfo.LicenseType != LicenseType.Test) && ((user.LastActiveOn + TimeSpan.FromDays(1.0)) <= databaseTime)) ? 0 : 1;
                });
                --activeUsers;
                if (pRepository.LicenseInfo.LicensedUsersCount <= activeUsers)
                    result = true;
            }
            return result;
        }
        #endregion

        #region Profiles

        /// <summary>
        /// Lists the parties directly named in the profile's authorization entries with at least
        /// the given level; teams are not expanded into their members.
        /// </summary>
        public static List<IParty> GetAuthorizedParties(IDatabaseRepository pRepository, string profileName, int authorizationLevel)
        {
            List<IParty> result = new List<IParty>();

            foreach (AuthorizationEntry auth in pRepository.GetAuthorizations(profileName))
            {
                if (auth.Authorization >= authorizationLevel)
                {
                    IParty pParty = pRepository.GetPartyById(auth.PartyId);
                    result.Add(pParty);
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the profile overload, but reads the authorization entries set on a folder.
        /// </summary>
        public static List<IParty> GetAuthorizedParties(IDatabaseRepository pRepository, IFolder pFolder, int authorizationLevel)
        {
            List<IParty> result = new List<IParty>();

            foreach (AuthorizationEntry auth in pRepository.GetAuthorizations(pFolder))
            {
                if (auth.Authorization >= authorizationLevel)
                {
                    IParty pParty = pRepository.GetPartyById(auth.PartyId);
                    result.Add(pParty);
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the profile overload, but reads the authorization entries set on an object.
        /// </summary>
        public static List<IParty> GetAuthorizedParties(IDatabaseRepository pRepository, IObject pObject, int authorizationLevel)
        {
            List<IParty> result = new List<IParty>();

            foreach (AuthorizationEntry auth in pRepository.GetAuthorizations(pObject))
            {
                if (auth.Authorization >= authorizationLevel)
                {
                    IParty pParty = pRepository.GetPartyById(auth.PartyId);
                    result.Add(pParty);
                }
            }

            return result;
        }

        /// <summary>
        /// Expands the direct parties into teams plus all their members, with each party Id
        /// appearing once across the whole result.
        /// </summary>
        public static List<IParty> GetAllAuthorizedParties(IDatabaseRepository pRepository, string profileName, int authorizationLevel)
        {
            List<IParty> parties = new List<IParty>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, profileName, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                UserManagementUtils.AddPartyAndMembers(pParty, parties, mem);
            return parties;
        }

        /// <summary>
        /// Folder variant of the expansion; mem is shared across all direct parties so duplicates
        /// between teams are dropped.
        /// </summary>
        public static List<IParty> GetAllAuthorizedParties(IDatabaseRepository pRepository, IFolder pFolder, int authorizationLevel)
        {
            List<IParty> parties = new List<IParty>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, pFolder, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                AddPartyAndMembers(pParty, parties, mem);
            return parties;
        }

        /// <summary>
        /// Object variant of the expansion with the same de-duplication by party Id.
        /// </summary>
        public static List<IParty> GetAllAuthorizedParties(IDatabaseRepository pRepository, IObject pObject, int authorizationLevel)
        {
            List<IParty> parties = new List<IParty>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, pObject, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                UserManagementUtils.AddPartyAndMembers(pParty, parties, mem);
            return parties;
        }

        /// <summary>
        /// mem is used as a set of party Ids; its values are unused. A party is added once; a team
        /// is followed by every member from DatabaseUtils.GetAllMembers not already seen. A team
        /// first reached as a member of an earlier team is skipped when it comes up directly, so it
        /// is not expanded a second time here.
        /// </summary>
        private static void AddPartyAndMembers(IParty pParty, List<IParty> parties, Dictionary<string, object> mem)
        {
            if (!mem.ContainsKey(pParty.Id))
            {
                parties.Add(pParty);
                if (pParty is ITeam)
                    foreach (IParty p2 in DatabaseUtils.GetAllMembers((ITeam)pParty))
                        if (!mem.ContainsKey(p2.Id))
                        {
                            parties.Add(p2);
                            mem.Add(p2.Id, null);
                        }
                mem.Add(pParty.Id, null);
            }
        }


        /// <summary>
        /// Like GetAllAuthorizedParties, but only users end up in the list; teams are replaced by
        /// their users.
        /// </summary>
        public static List<IUser> GetAllAuthorizedUsers(IDatabaseRepository pRepository, string profileName, int authorizationLevel)
        {
            List<IUser> users = new List<IUser>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, profileName, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                UserManagementUtils.AddUserAndMembers(pParty, users, mem);
            return users;
        }

        /// <summary>
        /// Folder variant: users from all authorized parties, each user Id once.
        /// </summary>
        public static List<IUser> GetAllAuthorizedUsers(IDatabaseRepository pRepository, IFolder pFolder, int authorizationLevel)
        {
            List<IUser> users = new List<IUser>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, pFolder, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                UserManagementUtils.AddUserAndMembers(pParty, users, mem);
            return users;
        }

        /// <summary>
        /// Object variant: users from all authorized parties, each user Id once.
        /// </summary>
        public static List<IUser> GetAllAuthorizedUsers(IDatabaseRepository pRepository, IObject pObject, int authorizationLevel)
        {
            List<IUser> users = new List<IUser>();

            List<IParty> authParties = GetAuthorizedParties(pRepository, pObject, authorizationLevel);
            Dictionary<string, object> mem = new Dictionary<string, object>();

            foreach (IParty pParty in authParties)
                UserManagementUtils.AddUserAndMembers(pParty, users, mem);
            return users;
        }

        /// <summary>
        /// Any party that is not an IUser is handled as a team and replaced by its users. The
        /// team's own Id is still put into mem, so a repeat of that team is skipped.
        /// </summary>
        private static void AddUserAndMembers(IParty pParty, List<IUser> users, Dictionary<string, object> mem)
        {
            if (!mem.ContainsKey(pParty.Id))
            {
                if (pParty is IUser)
                    users.Add((IUser)pParty);
                else
                    foreach (IUser u2 in DatabaseUtils.GetAllUsers((ITeam)pParty))
                        if (!mem.ContainsKey(u2.Id))
                        {
                            users.Add(u2);
                            mem.Add(u2.Id, null);
                        }
                mem.Add(pParty.Id, null);
            }
        }



        #endregion


        #region Email

        /// <summary>Get the email address(es) of a collection of users.</summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="cnUsers">The users to search the email address for.</param>
        /// <returns></returns>
        public static List<MailAddress> GetEmailAddresses(IDatabaseRepository pRepository, ICollection<IUser> cnUsers)
        {
            List<MailAddress> result = new List<MailAddress>();

            foreach (IUser user in cnUsers)
            {
                IUserObject userObject;
                if (UserManagementUtils.TryGetUserObject(pRepository, user.Name, out userObject))
                    foreach (string scanAddress in userObject.EmailAddress.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string address = scanAddress.Trim();
                        if (!string.IsNullOrEmpty(address))
                            result.Add(new MailAddress(address));
                    }
            }

            return result;
        }

        /// <summary>
        /// Wraps the single user in an array and uses the collection overload.
        /// </summary>
        public static List<MailAddress> GetEmailAddresses(IDatabaseRepository pRepository, IUser pUser)
        {
            return GetEmailAddresses(pRepository, new IUser[] { pUser });
        }

        /// <summary>Check if a string is an email address.</summary>
        /// <param name="inputEmail">The input email.</param>
        /// <returns></returns>
        public static bool IsEmail(string inputEmail)
        {
            bool result = false;
            if (inputEmail != null)
            {
                string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
                Regex re = new Regex(strRegex);
                if (re.IsMatch(inputEmail))
                    return true;
                return false;
            }
            return result;
        }
        #endregion          

        #region "Display User/team"

        /// <summary>
        /// Get the display text for a given party name (or id), using the <see cref="UserDisplayTextCache"/> and the format string defined in the UserManagement Settings.
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="partyName"></param>
        /// <returns></returns>
        public static string GetDisplayText(IDatabaseRepository pRepository, string partyName)
        {
            // Loads the repository's display-text cache and lets it resolve the party name or Id.
            return UserDisplayTextCache.Load(pRepository).GetDisplayText(partyName);
        }


        /// <summary>
        /// An iterator: the cache is loaded only when enumeration starts, and once per enumeration,
        /// not per name.
        /// </summary>
        public static IEnumerable<string> GetDisplayTexts(IDatabaseRepository pRepository, IEnumerable<string> enPartyNames)
        {
            UserDisplayTextCache cache = UserDisplayTextCache.Load(pRepository);
            foreach (string name in enPartyNames)
            {
                yield return cache.GetDisplayText(name);
            }
        }


        /// <summary>
        /// Users get UserDisplayTextFormat with seven placeholders; every other party type gets
        /// TeamDisplayTextFormat with only {Name} and {Description}. Matching is exact and
        /// case-sensitive, and empty or null values become "-". Example: format "{LastName},
        /// {FirstName}" with last name "Berg" and no first name gives "Berg, -".
        /// </summary>
        internal static string GetDisplayText(UserManagementConfig settings, PartyType pPartyType, string name, string description,
                                                           string firstname, string lastname, string department, string company, string email)
        {
            string result = name;
            if (pPartyType == PartyType.User)
            {
                result = settings.UserDisplayTextFormat;
                result = result.Replace("{Name}", GetDefault(name));
                result = result.Replace("{Description}", GetDefault(description));
                result = result.Replace("{FirstName}", GetDefault(firstname));
                result = result.Replace("{LastName}", GetDefault(lastname));
                result = result.Replace("{Department}", GetDefault(department));
                result = result.Replace("{Company}", GetDefault(company));
                result = result.Replace("{EmailAddress}", GetDefault(email));
            }
            else
            {
                result = settings.TeamDisplayTextFormat;
                result = result.Replace("{Name}", GetDefault(name));
                result = result.Replace("{Description}", GetDefault(description));
            }

            return result;
        }


        /// <summary>
        /// Creates the display text for a user given a query result...
        /// </summary>
        internal static string GetDisplayText(UserManagementConfig settings, IUser user, FindUserDataQueryResult data)
        {
            string result = settings.UserDisplayTextFormat;
            result = result.Replace("{Name}", GetDefault(user.Name));
            result = result.Replace("{Description}", GetDefault(user.Description));
            // With no query data, all five attribute placeholders become "-", the same text
            // GetDefault gives for missing values.
            if (data != null)
            {
                result = result.Replace("{FirstName}", GetDefault(data.FirstName));
                result = result.Replace("{LastName}", GetDefault(data.LastName));
                result = result.Replace("{Department}", GetDefault(data.Department));
                result = result.Replace("{Company}", GetDefault(data.Company));
                result = result.Replace("{EmailAddress}", GetDefault(data.EmailAddress));
                
            }
            else
            {
                result = result.Replace("{FirstName}", "-");
                result = result.Replace("{LastName}", "-");
                result = result.Replace("{Department}", "-");
                result = result.Replace("{Company}", "-");
                result = result.Replace("{EmailAddress}", "-");
            }
            return result;
        }


        /// <summary>
        /// Same substitution as the query-result overload, but reads the attribute values from a
        /// UserAttributeSet; null data gives "-" for the five attribute placeholders.
        /// </summary>
        internal static string GetDisplayText(UserManagementConfig settings, IUser user, UserAttributeSet data)
        {
            string result = settings.UserDisplayTextFormat;
            result = result.Replace("{Name}", GetDefault(user.Name));
            result = result.Replace("{Description}", GetDefault(user.Description));
            if (data != null)
            {
                result = result.Replace("{FirstName}", GetDefault(data.FirstName));
                result = result.Replace("{LastName}", GetDefault(data.LastName));
                result = result.Replace("{Department}", GetDefault(data.Department));
                result = result.Replace("{Company}", GetDefault(data.Company));
                result = result.Replace("{EmailAddress}", GetDefault(data.EmailAddress));
            }
            else
            {
                result = result.Replace("{FirstName}", "-");
                result = result.Replace("{LastName}", "-");
                result = result.Replace("{Department}", "-");
                result = result.Replace("{Company}", "-");
                result = result.Replace("{EmailAddress}", "-");
            }
            return result;
        }


        /// <summary>
        /// Teams only ever fill {Name} and {Description}; any other placeholder in the team format
        /// stays as literal text.
        /// </summary>
        internal static string GetDisplayText(UserManagementConfig settings, ITeam team)
        {
            return settings.TeamDisplayTextFormat.Replace("{Name}", GetDefault(team.Name)).Replace("{Description}", GetDefault(team.Description));
        }


        /// <summary>
        /// Maps null or empty to "-", so display texts never contain blank fields.
        /// </summary>
        private static string GetDefault(string s)
        {
            return string.IsNullOrEmpty(s) ? "-" : s;
        }
        #endregion

        #region Export Import
        /// <summary>
        /// Exports every user in the repository through the array overload.
        /// </summary>
        public static string WriteUsersToCsvTable(IDatabaseRepository pRepository, string userObjectsKeyPrefix, bool useCsvDE)
        {
            IUser[] users = pRepository.GetUsers();
            return UserManagementUtils.WriteUsersToCsvTable(pRepository, users, userObjectsKeyPrefix, useCsvDE);
        }

        /// <summary>
        /// The output has nine fixed columns, then one per attribute definition found on any user's
        /// object keyed by userObjectsKeyPrefix plus the name. New columns follow first-seen order
        /// over the name-sorted users. An empty prefix gives only the fixed columns. useCsvDE
        /// switches to a semicolon separator and a double-quote delimiter; otherwise the CsvWriter
        /// defaults are used.
        /// </summary>
        public static string WriteUsersToCsvTable(IDatabaseRepository pRepository, IUser[] aUsers, string userObjectsKeyPrefix, bool useCsvDE)
        {
            IParty[] parties = aUsers.Cast<IParty>().ToArray();
            // Sorted by name with string.CompareTo, which compares by the current culture; both
            // the row order and the attribute column order follow this sort.
            Array.Sort(parties, (a, b) => a.Name.CompareTo(b.Name));

            //Collect all columns...
            List<string> cols = new List<string>();
            cols.Add("Type");
            cols.Add("Name");
            cols.Add("Description");
            cols.Add("ExternalID");
            cols.Add("Status");
            cols.Add("CreatedBy");
            cols.Add("CreatedOn");
            cols.Add("ChangedBy");
            cols.Add("ChangedOn");
            // Maps each attribute definition to its column index, so the second pass can put each
            // value under the right header.
            Dictionary<IAttrDef, int> attColumns = new Dictionary<IAttrDef, int>();
            if (!string.IsNullOrEmpty(userObjectsKeyPrefix))
            {
                foreach (IParty party in parties)
                {
                    IObject obj;
                    if (pRepository.TryGetByKey<IObject>(userObjectsKeyPrefix + party.Name, out obj))
                    {
                        foreach (AttrValue av in obj.GetAttrValues())
                        {
                            if (!attColumns.ContainsKey(av.AttrDef))
                            {
                                attColumns.Add(av.AttrDef, cols.Count);
                                cols.Add(av.AttrDef.GetDisplayName());
                            }
                        }
                    }
                }
            }
            //Write column titles...
            StringBuilder sb = new StringBuilder();
            using (TextWriter tw = new StringWriter(sb))
            {
                char csvSeparator = useCsvDE ? ';' : CsvWriter.DefaultSeparator;
                char csvDelimiter = useCsvDE ? '"' : CsvWriter.DefaultDelimiter;
                using (CsvWriter csv = new CsvWriter(tw, csvSeparator, csvDelimiter))
                {
                    csv.WriteLine(cols.ToArray());

                    //Write all users...
                    foreach (IParty party in parties)
                    {
                        // Each row spans all columns, so users lacking some attribute still line
                        // up with the header.
                        string[] row = new string[cols.Count];
                        // Roles and groups are named by type; every other party is written as
                        // "User".
                        row[0] = party is IRole ? "Role" : (party is IGroup ? "Group" : "User");
                        row[1] = party.Name;
                        row[2] = party.Description;
                        row[3] = party.ExternalId;
                        row[4] = party.IsInactive ? "Inactive" : "Active";
                        row[5] = party.CreatedBy;
                        row[6] = DateTimeUtils.SerializeUtc(party.CreatedOn);
                        row[7] = party.ChangedBy;
                        row[8] = DateTimeUtils.SerializeUtc(party.ChangedOn);

                        IObject userObject;
                        if (!string.IsNullOrEmpty(userObjectsKeyPrefix) && pRepository.TryGetByKey<IObject>(userObjectsKeyPrefix + party.Name, out userObject))
                        {
                            foreach (AttrValue av in userObject.GetAttrValues())
                            {
                                // Every definition met here was registered in the first pass over
                                // the same keys, so the index lookup finds it. Unassigned values
                                // are written as empty text, assigned ones in their XML attribute
                                // form.
                                row[attColumns[av.AttrDef]] = av.IsValueAssigned ? XmlAttrValueConvert.ToXmlAttrValue(av.AttrDef.AttrType.ValueType, av.Value) : "";
                            }
                        }

                        // Turns null fields (missing descriptions, attribute columns this user
                        // lacks) into empty strings before writing.
                        row = Array.ConvertAll(row, i => i ?? "");
                        csv.WriteLine(row);
                    }
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Globalization / Language support

        /// <summary>
        /// Uses the user's language from the session cache, otherwise the configured
        /// DefaultLanguage. Empty or whitespace, or any exception such as an unknown culture name,
        /// yields the invariant culture. CreateSpecificCulture turns a neutral name like "en" into
        /// a specific culture such as "en-US".
        /// </summary>
        public static CultureInfo GetUserCulture(IDatabaseRepository pRepository, string userName)
        {
            CultureInfo result = CultureInfo.InvariantCulture;
            try
            {
                UserSessionDataCache sessionData = UserSessionDataCache.Load(pRepository, null);
                string language;
                if (!sessionData.LanguageByUserName.TryGetValue(userName, out language))
                {
                   language = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].DefaultLanguage;
                }
                if (!string.IsNullOrWhiteSpace(language))
                    result = CultureInfo.CreateSpecificCulture(language);
            }
            catch (Exception)
            {
                //Just in case something goes wrong... 
                // ignore
            }
            return result;
        }

        /// <summary>
        /// Try set the current thread culture to the language setting defined for the user and (if not defined and useDefaultLanguageConfiguration is true) the default setting in the IceNet "UserManagement" config. 
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="userName"></param>
        /// <param name="useDefaultLanguageConfiguration">if true and a default language setting is defined in the IceNet configuration (UserManagement),
        /// then this culture is used, if not WD language setting is defined for the user.</param>
        /// <param name="setInvariantCultureOnFailure">if true and no culture can be determined, just invariant culture will be set (otherwise do nothing)</param>
        /// <returns>true if culture was set for the user/default configuration. If false has been returned, the culture will not be changed (or invariant culture if setInvariantCultureOnFailure=true)</returns>
        public static bool TrySetThreadCultureByUserSettings(IDatabaseRepository pRepository, string userName, bool useDefaultLanguageConfiguration = true, bool setInvariantCultureOnFailure = false)
        {
            // Both arguments must be present before anything else runs.
            ExceptionUtils.CheckParamNotNull("pRepository", pRepository);
            ExceptionUtils.CheckParamNotNull("userName", userName, false);
            bool result = false;
            try
            {
                UserSessionDataCache sessionData = UserSessionDataCache.Load(pRepository, null);
                string language;
                // When the user has no cached language and the default is not wanted, language
                // stays null, so the thread culture is left alone.
                if (!sessionData.LanguageByUserName.TryGetValue(userName, out language))
                {
                    if (useDefaultLanguageConfiguration)
                    {
                        language = RepositoryConfigBase<UserManagementConfig>.Settings[pRepository].DefaultLanguage;
                    }
                }
                if (!string.IsNullOrWhiteSpace(language))
                {
                    // Formatting and UI culture are set to the same specific culture.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(language);
                    result = true;
                }
            }
            catch (Exception)
            {
                //Just in case something goes wrong... 
                // ignore
            }
            // The invariant fallback applies both when no language was found and when loading or
            // creating the culture threw.
            if (!result & setInvariantCultureOnFailure)
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Never returns normally: it always throws a UserManagementException with code 7420 and
        /// the user name as argument. GetUserObject relies on this to stop before returning a null
        /// object.
        /// </summary>
        public static void ThrowUserObjectNameNotFound(Exception innerException, string userName)
        {
            throw new UserManagementException(SR.E_UserManagement_UserObjectNameNotFound(userName), innerException, 7420, new string[] { userName });
        }
    }
}
