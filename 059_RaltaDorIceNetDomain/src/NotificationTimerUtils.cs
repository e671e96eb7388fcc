/*
 * Looks up a user's minimum notification severity level from a memory cache that holds the levels
 * of all users in one dictionary under a single key. On a cache miss, the query reloads the whole
 * table, which is then cached until one minute after the current UTC time.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

internal static class NotificationTimerUtils
{
    const string c_strKeyPrefix_UserMinimumSeverityLevel = "Notification.MinimumSeverityLevels_AllUsers";
    private static readonly TimeSpan _minimumSeverityLevelCacheDuration = TimeSpan.FromMinutes(1);

    internal static int GetMinimumSeverityLevel(IDatabaseRepository repository, string userName)
    {
        if(!RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.TryGetValue(c_strKeyPrefix_UserMinimumSeverityLevel, out Dictionary<string, int> lmtMinimumSeverityLevelByUserName))
        {
            var lmtResult = new FindMinimumSeverityLevelsQuery(repository).Execute(0);
            // ToDictionary throws if the query returns the same user name twice. Each level is
            // narrowed to int.
            lmtMinimumSeverityLevelByUserName = lmtResult.ToDictionary(loop => loop.UserName, loop => (int) loop.MinimumSeverityLevel);
            RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.SetValue(c_strKeyPrefix_UserMinimumSeverityLevel, lmtMinimumSeverityLevelByUserName, DateTime.UtcNow.Add(_minimumSeverityLevelCacheDuration));
        }

        if(lmtMinimumSeverityLevelByUserName.TryGetValue(userName, out int iLevel))
        {
            return iLevel;
        }

        // A user with no stored level gets 0.
        return 0;
    }
}
