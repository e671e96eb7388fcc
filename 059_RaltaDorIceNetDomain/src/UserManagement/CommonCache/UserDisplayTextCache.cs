/*
 * Maps user names to display texts, kept in the process memory cache for ten minutes, one instance
 * per repository. Load returns a cached instance when there is one; otherwise it builds one from
 * the user entries of the party search index and stores it. GetDisplayText falls back to the name
 * itself.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.CommonCache
{
    public class UserDisplayTextCache
    {
        /// <summary>
        /// A name with no entry is returned unchanged; a null name makes TryGetValue throw.
        /// </summary>
        public string GetDisplayText(string name)
        {
            string pDisplayText;
            if (UserDisplayTextsByName.TryGetValue(name, out pDisplayText))
                return pDisplayText;
            else
                return name;
        }

        public static UserDisplayTextCache Load(IDatabaseRepository pRepository)
        {
            UserDisplayTextCache pUserDisplayTextCache = null;

            object pValueCache;
            // The key is the prefix plus the repository id, so each repository has its own entry;
            // an entry of another type is treated as absent.
            if (RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.TryGetValue(CacheItemKeyPrefix + pRepository.Id, out pValueCache))
                pUserDisplayTextCache = pValueCache as UserDisplayTextCache;

            if (pUserDisplayTextCache == null)
            {
                // not cached: build instance and assign to memory cache
                pUserDisplayTextCache = new UserDisplayTextCache();
                // Only User entries are copied; if two share a name, the later one wins.
                foreach (PartySearchIndexCache.PartyIndexEntry pPartyIndexEntry in PartySearchIndexCache.Load(pRepository, null).PartyIndex)
                {
                    if (pPartyIndexEntry.PartyType == PartyType.User)
                    {
                        pUserDisplayTextCache.UserDisplayTextsByName[pPartyIndexEntry.Name] = pPartyIndexEntry.DisplayText;
                    }
                }

                // Expires CacheItemExpiration (10) minutes after it is built, as an absolute UTC
                // time.
                RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.SetValue(CacheItemKeyPrefix + pRepository.Id, pUserDisplayTextCache, DateTime.UtcNow.AddMinutes(CacheItemExpiration));
            }

            return pUserDisplayTextCache;
        }

        public Dictionary<string, string> UserDisplayTextsByName = new Dictionary<string, string>();

        #region Members

        const string CacheItemKeyPrefix = "IceNet:UserDisplayTextCache:";
        const double CacheItemExpiration = 10;

        #endregion
    }
}
