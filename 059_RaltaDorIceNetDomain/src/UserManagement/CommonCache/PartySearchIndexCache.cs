/*
 * Builds a cached list of every party in a repository, each entry with an id, name, kind, display
 * text and inactive flag. ReadFromRepository reads the parties, fetches all user data rows from
 * the user management folder and indexes them by key. It then asks UserManagementUtils for each
 * party's display text, using the current config. Users get their matching data row, while groups
 * and roles are formatted as teams. The finished list is sorted by display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;

namespace RaltaDor.IceNet.Domain.UserManagement.CommonCache
{
    [Serializable]
    [CommonCache(UseMemoryCache = true, DelayMemorySync = 2)]
    public class PartySearchIndexCache : CommonCacheBase<PartySearchIndexCache>
    {
        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            // Get all parties
            IParty[] parties = pRepository.GetParties();
            
            // Try to read user data (may fail for repositories without UserManagement folder)
            FindUserDataQueryResult[] userResults;
            // A ModelException here, as for a repository without the user management folder, is
            // treated as having no user data, so every user is formatted without a data row.
            try
            {
                userResults = new FindAllUserDataQuery(pRepository).Execute(
                    pRepository.GetFolderByKey("IceNet.UserManagement").Id, 0);
            }
            catch (RaltaDor.IceNet.Core.Model.ModelException)
            {
                // UserManagement folder doesn't exist
                userResults = new FindUserDataQueryResult[0];
            }
            // ToDictionary throws on a duplicate or null Key, which aborts the whole rebuild.
            Dictionary<string, FindUserDataQueryResult> userDataByKey = userResults.ToDictionary(u => u.Key);

            // Get user management config for formatting
            UserManagementConfig pConfig = UserManagementConfig.LoadFreshInstance(pRepository);

            // Build PartyIndex
            foreach (IParty pParty in parties)
            {
                // The group check runs first, then the role check; any party that is neither is
                // treated as a user and is cast to IUser below.
                PartyType pPartyType = pParty is IGroup ? PartyType.Group :
                                      pParty is IRole ? PartyType.Role :
                                                        PartyType.User;

                string pDisplayText;
                if (pPartyType == PartyType.User)
                {
                    FindUserDataQueryResult pQueryResult;
                    // The lookup key is the prefix plus the party name, so a party "u1" is found
                    // under the prefix followed by "u1"; with no match, pQueryResult stays null
                    // and is passed on as null.
                    userDataByKey.TryGetValue("IceNet.User." + pParty.Name, out pQueryResult);
                    pDisplayText = UserManagementUtils.GetDisplayText(pConfig, (IUser)pParty, pQueryResult);
                }
                else
                {
                    pDisplayText = UserManagementUtils.GetDisplayText(pConfig, (ITeam)pParty);
                }

                // Entries are added in repository order and reordered by the sort after the loop;
                // string.Compare is culture-sensitive and puts a null DisplayText first, and
                // List.Sort does not keep the order of equal texts.
                PartyIndex.Add(new PartyIndexEntry
                {
                    Id = pParty.Id,
                    Name = pParty.Name,
                    PartyType = pPartyType,
                    DisplayText = pDisplayText,
                    IsInactive = pParty.IsInactive
                });
            }

            // Sort by DisplayText
            PartyIndex.Sort((a, b) => string.Compare(a.DisplayText, b.DisplayText));
        }

        /// <summary>
        /// List of parties for efficient searching
        /// </summary>
        public List<PartyIndexEntry> PartyIndex = new List<PartyIndexEntry>();

        [Serializable]
        public class PartyIndexEntry
        {
            public string Id;
            public string Name;
            public PartyType PartyType;
            public string DisplayText;
            public bool IsInactive;
        }

        #region Members

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.um.cc");

        #endregion
    }
}
