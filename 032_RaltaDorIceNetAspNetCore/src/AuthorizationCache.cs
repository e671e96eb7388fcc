/*
 * Answers whether the current caller has a required permission level or a named qualification on
 * repository folders, objects, packages, parties, profiles and policies. The constructor captures
 * the caller's name once, and every lookup builds a cache key from the item type, its id or name,
 * and that caller name. The HasAuthorization overloads return a bool, while the CheckAuthorization
 * overloads call an error helper instead. Both compare the repository's permission level with the
 * required level, and a nonzero level on the "System.All" profile overrides a shortfall.
 * Qualification answers are mapped to 1 or 0 so they share the integer cache path.
 * InternalGetCachedInt32 looks first in HttpContext.Items for the current request and then, unless
 * configured as request-only, in MemoryCache.Default with a timeout read from WebConfig settings.
 */
using Microsoft.AspNetCore.Http;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.Linq;
using System.Runtime.Caching;

namespace RaltaDor.IceNet.AspNetCore
{
    /// <summary>
    /// The caller is fixed at construction, so an instance answers only for the identity found in
    /// the HTTP context at that moment.
    /// </summary>
    public class AuthorizationCache
    {
        /// <summary>
        /// Entry stored in MemoryCache.Default; its own invalidateTime is checked on read as well
        /// as being passed to MemoryCache as the absolute expiration.
        /// </summary>
        internal class CacheItem
        {
            /// <summary>
            /// Holds either a repository permission level or, for qualification keys, 1 for
            /// qualified and 0 for not.
            /// </summary>
            internal int permissionLevel;
            /// <summary>
            /// UTC instant, compared against DateTime.UtcNow on read.
            /// </summary>
            internal DateTime invalidateTime;
            public override string ToString()
            {
                return "AuthorizationCache.CacheItem {" + permissionLevel.ToString() + "|" + invalidateTime.ToString() + "}";
            }
        }


        private readonly IDatabaseRepository repository;
        /// <summary>
        /// Name of the authenticated identity; it stays null when no authenticated identity exists,
        /// and is then used as is both in cache keys and in repository calls.
        /// </summary>
        private readonly string interactor;
        private readonly IHttpContextAccessor contextAccessor;

        public AuthorizationCache(IDatabaseRepository Repository, IHttpContextAccessor ContextAccessor)
        {
            repository = Repository;

            // When the principal's primary identity is authenticated its name is used; otherwise
            // the first authenticated identity among all of the principal's identities is taken.
            if (ContextAccessor != null && ContextAccessor.HttpContext.User.Identity.IsAuthenticated)
            {
                // Web application
                interactor = ContextAccessor.HttpContext.User.Identity.Name;                
            }
            else if (ContextAccessor != null)
            {
                // App Process
                var identity = ContextAccessor.HttpContext.User.Identities.FirstOrDefault(x => x.IsAuthenticated);

                // With no authenticated identity at all, interactor is left unassigned.
                if (identity != null)
                    interactor = identity.Name;
            }

            // Kept so each cache lookup reads the HttpContext current at call time.
            contextAccessor = ContextAccessor;
        }

        #region HasAuthorization methods
        /// <summary>
        /// The permission level is passed as a lambda, so it is fetched only when
        /// InternalHasAuthorization runs.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, int authLevelReqired)
        {
            OrePrecondition.NotNull(pFolder, "pFolder");

            return InternalHasAuthorization(() => GetAuthorizationRepository(pFolder),
                                            authLevelReqired);
        }

        public bool HasAuthorization(IObject pObject, int authLevelReqired)
        {
            OrePrecondition.NotNull(pObject, "pObject");

            return InternalHasAuthorization(() => GetAuthorizationRepository(pObject),
                                            authLevelReqired);
        }

        public bool HasAuthorization(IPackage pPackage, int authLevelReqired)
        {
            OrePrecondition.NotNull(pPackage, "pPackage");

            return InternalHasAuthorization(() => GetAuthorizationRepository(pPackage),
                                            authLevelReqired);
        }

        public bool HasAuthorization(IParty pParty, int authLevelReqired)
        {
            OrePrecondition.NotNull(pParty, "pParty");

            return InternalHasAuthorization(() => GetAuthorizationRepository(pParty),
                                            authLevelReqired);
        }

        /// <summary>
        /// Profiles are checked by name rather than by an object, and the name also forms part of
        /// the cache key.
        /// </summary>
        public bool HasAuthorization(string profileName, int authLevelReqired)
        {
            OrePrecondition.ValidString(profileName, "profileName");

            return InternalHasAuthorization(() => GetAuthorizationProfile(profileName),
                                            authLevelReqired);
        }

        public bool HasAuthorization(IPolicy pPolicy, int authLevelReqired)
        {
            OrePrecondition.NotNull(pPolicy, "pPolicy");

            return InternalHasAuthorization(() => GetAuthorizationPolicy(pPolicy),
                                            authLevelReqired);
        }

        /// <summary>
        /// Loads the item by id from the repository and forwards to the typed overload, so the
        /// fetched item still goes through that overload's precondition.
        /// </summary>
        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int authLevelReqired)
        {
            OrePrecondition.ValidString(itemId, "itemId");

            switch (itemType)
            {
                case AuthorizedItemType.Folder:
                    return HasAuthorization(repository.GetFolder(itemId), authLevelReqired);
                case AuthorizedItemType.Object:
                    return HasAuthorization(repository.GetObject(itemId), authLevelReqired);
                case AuthorizedItemType.Package:
                    return HasAuthorization(repository.GetPackageById(itemId), authLevelReqired);
                case AuthorizedItemType.Profile:
                    // The profile is loaded by id, but only its Name is passed on, so the lookup
                    // and its cache key are by profile name.
                    return HasAuthorization(repository.GetProfileById(itemId).Name, authLevelReqired);
                case AuthorizedItemType.Party:
                    return HasAuthorization(repository.GetPartyById(itemId), authLevelReqired);
                case AuthorizedItemType.Policy:
                    return HasAuthorization(repository.GetPolicyById(itemId), authLevelReqired);
                default:
                    throw new OreException("CheckAuthorization: invalid AuthorizedItemType.");
            }
        }
        #endregion

        #region InternalHasAuthorization methods

        /// <summary>
        /// Returns the caller's permission level for one item; each implementation goes through the
        /// cache.
        /// </summary>
        internal delegate int InternalGetAuthorizationFunc();

        // Determines the permission level and returns true if it is
        // greater than or equal to the required authorization level
        internal bool InternalHasAuthorization(InternalGetAuthorizationFunc getAuthorizationFunc, int authLevelReqired)
        {
            // Example: required 3 and level 2 is a shortfall; the result is false when the
            // System.All level is 0 and true when it is any other value, including negative.
            int permissionLevel = getAuthorizationFunc();

            // Because of short-circuiting, the System.All profile is looked up, and cached, only
            // when the item's own level falls short.
            if ((authLevelReqired > permissionLevel) && (GetAuthorizationProfile("System.All") == 0))
                return false;

            return true;
        }

        #endregion

        #region HasQualification methods
        /// <summary>
        /// The qualification lookup yields 1 or 0, so any nonzero value means qualified.
        /// </summary>
        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            OrePrecondition.NotNull(pFolder, "pFolder");
            OrePrecondition.ValidString(qualificationName, "qualificationName");

            return GetQualificationFolder(qualificationName, pFolder) != 0;
        }

        public bool HasQualification(IObject pObject, string qualificationName)
        {
            OrePrecondition.NotNull(pObject, "pObject");
            OrePrecondition.ValidString(qualificationName, "qualificationName");

            return GetQualificationObject(qualificationName, pObject) != 0;
        }

        /// <summary>
        /// All names are sent to the repository in one query and cached under a single key built
        /// from a hash of the array's content.
        /// </summary>
        public bool HasPolicyQualification(IObject pObject, params string[] aQualificationNames)
        {
            OrePrecondition.NotNull(pObject, "pObject");
            OrePrecondition.ArrayContentNotEmpty(aQualificationNames, "aQualificationNames");

            return GetQualificationPolicyObject(pObject, aQualificationNames) != 0;
        }
        #endregion

        #region CheckAuthorization methods

        /// <summary>
        /// The failure lambda receives the actual level and passes it, together with the required
        /// level, to an error helper numbered per item type; folder and object errors report the
        /// Id, while package, party, profile and policy errors report a name.
        /// </summary>
        public void CheckAuthorization(IFolder pFolder, int authLevelReqired)
        {
            OrePrecondition.NotNull(pFolder, "pFolder");

            InternalCheckAuthorization(() => GetAuthorizationRepository(pFolder),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4421(null, pFolder.Id, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        public void CheckAuthorization(IObject pObject, int authLevelReqired)
        {
            OrePrecondition.NotNull(pObject, "pObject");

            InternalCheckAuthorization(() => GetAuthorizationRepository(pObject),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4422(null, pObject.Id, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        public void CheckAuthorization(IPackage pPackage, int authLevelReqired)
        {
            OrePrecondition.NotNull(pPackage, "pPackage");

            InternalCheckAuthorization(() => GetAuthorizationRepository(pPackage),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4423(null, pPackage.Name, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        public void CheckAuthorization(IParty pParty, int authLevelReqired)
        {
            OrePrecondition.NotNull(pParty, "pParty");

            InternalCheckAuthorization(() => GetAuthorizationRepository(pParty),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4425(null, pParty.Name, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        public void CheckAuthorization(string profileName, int authLevelReqired)
        {
            OrePrecondition.ValidString(profileName, "profileName");

            InternalCheckAuthorization(() => GetAuthorizationProfile(profileName),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4424(null, profileName, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        public void CheckAuthorization(IPolicy pPolicy, int authLevelReqired)
        {
            OrePrecondition.NotNull(pPolicy, "pPolicy");

            InternalCheckAuthorization(() => GetAuthorizationPolicy(pPolicy),
                                       (authLevel) => ExceptionHelper.ThrowAuthorizationError4426(null, pPolicy.Name, authLevel, authLevelReqired),
                                       authLevelReqired);
        }

        /// <summary>
        /// Same id-to-item dispatch as the HasAuthorization overload, but ending in the throwing
        /// checks.
        /// </summary>
        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int authLevelReqired)
        {
            OrePrecondition.ValidString(itemId, "itemId");

            switch (itemType)
            {
                case AuthorizedItemType.Folder:
                    CheckAuthorization(repository.GetFolder(itemId), authLevelReqired);
                    break;
                case AuthorizedItemType.Object:
                    CheckAuthorization(repository.GetObject(itemId), authLevelReqired);
                    break;
                case AuthorizedItemType.Package:
                    CheckAuthorization(repository.GetPackageById(itemId), authLevelReqired);
                    break;
                case AuthorizedItemType.Profile:
                    CheckAuthorization(repository.GetProfileById(itemId).Name, authLevelReqired);
                    break;
                case AuthorizedItemType.Party:
                    CheckAuthorization(repository.GetPartyById(itemId), authLevelReqired);
                    break;
                case AuthorizedItemType.Policy:
                    CheckAuthorization(repository.GetPolicyById(itemId), authLevelReqired);
                    break;
                default:
                    throw new OreException("CheckAuthorization: invalid AuthorizedItemType.");
            }
        }

        #endregion

        #region InternalCheckAuthorization methods

        /// <summary>
        /// Called with the caller's actual permission level when the check fails.
        /// </summary>
        internal delegate void InternalCheckFailureActionFunc(int val);

        internal void InternalCheckAuthorization(InternalGetAuthorizationFunc getAuthorizationFunc, InternalCheckFailureActionFunc checkFailureActionFunc, int authLevelReqired)
        {
            int permissionLevel = getAuthorizationFunc();

            // Same rule as InternalHasAuthorization. This method returns nothing, so whether
            // execution stops on failure depends entirely on the action passed in.
            if ((authLevelReqired > permissionLevel) && (GetAuthorizationProfile("System.All") == 0))
                checkFailureActionFunc(permissionLevel);
        }

        #endregion

        #region CheckQualification methods

        /// <summary>
        /// Preconditions run here and again inside HasQualification; the error reports the folder
        /// Id.
        /// </summary>
        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            OrePrecondition.NotNull(pFolder, "pFolder");
            OrePrecondition.ValidString(qualificationName, "qualificationName");

            if (!HasQualification(pFolder, qualificationName))
                ExceptionHelper.ThrowQualificationError4840(null, qualificationName, pFolder.Id);
        }

        public void CheckQualification(IObject pObject, string qualificationName)
        {
            OrePrecondition.NotNull(pObject, "pObject");
            OrePrecondition.ValidString(qualificationName, "qualificationName");

            if (!HasQualification(pObject, qualificationName))
                ExceptionHelper.ThrowQualificationError4841(null, qualificationName, pObject.Id);
        }

        /// <summary>
        /// Fails when the combined policy qualification query for all given names returns false.
        /// </summary>
        public void CheckPolicyQualification(IObject pObject, params string[] aQualificationNames)
        {
            OrePrecondition.NotNull(pObject, "pObject");
            OrePrecondition.ArrayContentNotEmpty(aQualificationNames, "aQualificationNames");

            // The names are joined with "|" for the error message, which uses the same error
            // number as the single object qualification check.
            if (!HasPolicyQualification(pObject, aQualificationNames))
                ExceptionHelper.ThrowQualificationError4841(null, String.Join("|", aQualificationNames), pObject.Id);
        }
        #endregion

        #region InternalGet authorization and qualification methods
        /// <summary>
        /// Example key for folder id F1 and caller u1: "IceNet_AuthScore#Folder#F1#u1". The type
        /// segment keeps equal ids of different item types apart.
        /// </summary>
        internal int GetAuthorizationRepository(IFolder pItem)
        {
            // The key is built lazily, so no string is created when caching is disabled.
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Folder#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetAuthorizationRepository(IObject pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Object#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetAuthorizationRepository(IPackage pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Package#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetAuthorizationRepository(IParty pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Party#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        /// <summary>
        /// Keyed by profile name; InternalHasAuthorization uses this with "System.All" as its
        /// override check.
        /// </summary>
        internal int GetAuthorizationProfile(string pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Profile#" + pItem + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetAuthorizationPolicy(IPolicy pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_AuthScore#Policy#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.GetAuthorizationLevel(pItem, interactor);

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        /// <summary>
        /// The key also carries the qualification name, so different qualifications on the same
        /// folder are cached separately.
        /// </summary>
        internal int GetQualificationFolder(string qualificationName, IFolder pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_Quali#Folder#" + qualificationName + "#" + pItem.Id + "#" + interactor;
            // The bool is turned into 1 or 0. Since a boxed 0 is not null, a negative answer is
            // cached and reused like a positive one.
            InternalGetInt32 getValueFunc = () => repository.HasQualification(pItem, interactor, qualificationName) ? 1 : 0;

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetQualificationObject(string qualificationName, IObject pItem)
        {
            InternalGetString getValueCacheKeyFunc = () => "IceNet_Quali#Object#" + qualificationName + "#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.HasQualification(pItem, interactor, qualificationName) ? 1 : 0;

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }

        internal int GetQualificationPolicyObject(IObject pItem, string[] aQualificationNames)
        {
            // The names themselves do not appear in the key, only GetContentHash of the array.
            InternalGetString getValueCacheKeyFunc = () => "IceNet_PolQuali#Object#" + aQualificationNames.GetContentHash().ToString() + "#" + pItem.Id + "#" + interactor;
            InternalGetInt32 getValueFunc = () => repository.HasPolicyQualification(pItem, interactor, aQualificationNames) ? 1 : 0;

            return InternalGetCachedInt32(getValueCacheKeyFunc, getValueFunc);
        }
        #endregion

        internal delegate string InternalGetString();
        internal delegate int InternalGetInt32();
        
        /// <summary>
        /// Three modes: with caching off, every call goes to the repository; in request-only mode,
        /// results live in HttpContext.Items; otherwise MemoryCache.Default is consulted too, and
        /// the result is also copied into Items.
        /// </summary>
        internal int InternalGetCachedInt32(InternalGetString getValueCacheKeyFunc, InternalGetInt32 getValueFunc)
        {
            if (WebConfig.Settings.Cache.Authorization.IsCached)
            {
                string cacheKey = getValueCacheKeyFunc();
                // Items holds boxed ints, so only a null result means the key is absent; a stored
                // 0 still counts as a hit.
                var cacheResult = contextAccessor.HttpContext.Items[cacheKey];

                if (cacheResult != null)
                    return (int)cacheResult; // auth result was already cached this request

                // Overwritten in both branches below.
                int result = 0;

                // Application-level caching shares results across requests for the same caller and
                // key until the timeout passes.
                if (!WebConfig.Settings.Cache.Authorization.IsRequestOnly)
                {
                    // Check for value in Application cache. Store value if missing.

                    CacheItem cacheItem = null;
                    DateTime now = DateTime.UtcNow;

                    // An entry whose invalidateTime has passed is treated as missing even while
                    // MemoryCache still holds it.
                    if (MemoryCache.Default.Contains(cacheKey))
                    {
                        cacheItem = (CacheItem)MemoryCache.Default[cacheKey];

                        if (now > cacheItem.invalidateTime)
                            cacheItem = null;
                    }

                    if (cacheItem == null)
                    {
                        cacheItem = new CacheItem();

                        // Example: with a Timeout of 60, the entry becomes invalid 60 seconds
                        // after now, and the same instant is given to MemoryCache as the absolute
                        // expiration.
                        cacheItem.invalidateTime = now + TimeSpan.FromSeconds(WebConfig.Settings.Cache.Authorization.Timeout);
                        // The repository is queried only on a miss or expiry.
                        cacheItem.permissionLevel = getValueFunc();

                        MemoryCache.Default.Add(cacheKey, cacheItem, cacheItem.invalidateTime);
                    }

                    // Taken from the entry, whether it was reused or freshly created.
                    result = cacheItem.permissionLevel;
                }
                else
                    result = getValueFunc();

                // Later checks in the same request return from Items before reaching MemoryCache
                // or the repository. The null check above ensures the key is not yet present.
                contextAccessor.HttpContext.Items.Add(cacheKey, result);

                return result;
            }
            else
                return getValueFunc();
            
        }
    }
}
