/*
 * Caches each user's timezone and language by user name for a repository. ReadFromRepository runs
 * the user session data query over the user management folder and keeps only non-empty values. A
 * user with no setting is therefore absent from the matching dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;

namespace RaltaDor.IceNet.Domain.UserManagement.CommonCache
{
    [Serializable]
    [CommonCache(UseMemoryCache = true, DelayMemorySync = 5)]
    public class UserSessionDataCache : CommonCacheBase<UserSessionDataCache>
    {
        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            s_pLog.Debug("UserSessionDataCache.ReadFromRepository...");

            FindUserSessionDataQuery pFindUserSessionDataQuery = new FindUserSessionDataQuery(pRepository);
            foreach (FindUserSessionDataQueryResult pUser in pFindUserSessionDataQuery.Execute(pRepository.GetFolderByKey("IceNet.UserManagement").Id, 0))
            {
                // Null or empty values are skipped rather than stored, so lookups miss for those
                // users; a repeated name keeps the later value.
                if (!string.IsNullOrEmpty(pUser.Timezone))
                    TimezoneByUserName[pUser.Name] = pUser.Timezone;
                if (!string.IsNullOrEmpty(pUser.Language))
                    LanguageByUserName[pUser.Name] = pUser.Language;
            }

            // The two counts can differ, because each dictionary skips empty values on its own.
            s_pLog.DebugFormat("--> Read {0} timezone and {1} language user settings.", TimezoneByUserName.Count, LanguageByUserName.Count);
        }

        /// <summary>
        /// Both dictionaries are keyed by user name and are filled only by ReadFromRepository.
        /// </summary>
        public Dictionary<string, string> TimezoneByUserName = new Dictionary<string, string>();
        public Dictionary<string, string> LanguageByUserName = new Dictionary<string, string>();

        #region Members

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.um.cc");

        #endregion
    }
}
