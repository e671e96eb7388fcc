using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.Collections.Generic;
using System.Web;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    /// <summary>
    /// This class provides writable access to a (partial) <see cref="RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries.FindUserDataQueryResult" />.
    /// This is a cache with a default lifetime of 10 minutes.
    /// </summary>
    public class UserDataCache
    {
        /// <summary>
        /// A shared, empty dictionary is returned when the cache is disabled. Callers must not add
        /// to it, because every instance shares it.
        /// </summary>
        private static readonly IDictionary<string, UserData> emptyDictionary = new Dictionary<string, UserData>();

        /// <summary>
        /// A user data object just as <see cref="RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Queries.FindUserDataQueryResult" />
        /// but writable.
        /// </summary>
        public class UserData
        {
            /// <summary>
            /// user name
            /// </summary>
            public string Name;

            /// <summary>
            /// first name
            /// </summary>
            public string FirstName;

            /// <summary>
            /// last name
            /// </summary>
            public string LastName;

            /// <summary>
            /// email address
            /// </summary>
            public string EmailAddress;
        }

        private const string cacheKey = "icenet_domain_userinfo";

        private bool userDataAvailable;

        private bool userDataAvailableChecked;

        /// <summary>
        /// Absolute expiry: entries are rebuilt at most every 10 minutes regardless of how often
        /// they are read.
        /// </summary>
        private const double cacheExpirationInMinutes = 10.0;

        private IDatabaseRepository repository;

        private HttpContext httpContext;

        /// <summary>
        /// Creates a new writable user data cache. 
        /// </summary>
        /// <param name="pRepository">the repository instance that is used to get the user data.
        /// The cache stores one dictionary per repository (by its Id)</param>
        /// <param name="pHttpContext">an http context that provides access to the http application instance</param>
        public UserDataCache(IDatabaseRepository pRepository, HttpContext pHttpContext)
        {
            repository = pRepository;
            httpContext = pHttpContext;
        }

        /// <summary>
        /// true if user data is available and can be used; if it is false, do not use the user data cache but fall back
        /// to the raw user name
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Availability is fixed at true on the first read and never changes afterwards.
                if (!userDataAvailableChecked)
                {
                    userDataAvailable = true;
                    userDataAvailableChecked = true;
                }

                return userDataAvailable;
            }
        }

        /// <summary>
        /// gets the dictionary mapping the user name to a <see cref="UserData" /> object./>
        /// </summary>
        public IDictionary<string, UserData> Data
        {
            get
            {
                if (IsEnabled)
                    return GetUserData();
                return emptyDictionary;
            }
        }

        /// <summary>
        /// Formats a user name for use in grid or detail views (last name first)
        /// </summary>
        /// <param name="userName">any user name in the repository</param>
        /// <returns>the user name formatted '<code>Last name, First name</code>' or just the user name
        /// if we cannot map the user name</returns>
        public string GetFormattedUserName(string userName)
        {
            string formattedUserName = userName;

            // A user is formatted only when a last name is present. Example: LastName "Doe" and
            // FirstName "Jane" give "Doe, Jane"; LastName "Doe" with a blank FirstName gives
            // "Doe"; an unknown user name is returned unchanged.
            if (IsEnabled && GetUserData().TryGetValue(userName, out UserDataCache.UserData userData) && !String.IsNullOrWhiteSpace(userData.LastName))
            {
                formattedUserName = userData.LastName;
                if (!String.IsNullOrWhiteSpace(userData.FirstName))
                    formattedUserName += ", " + userData.FirstName;
            }

            return formattedUserName;
        }

        /// <summary>
        /// Builds the map on a cache miss. The cache key holds the repository's Id, so
        /// each repository has its own entry. Two concurrent misses may
        /// each query the repository, and the later insert replaces the earlier one.
        /// </summary>
        private Dictionary<string, UserData> GetUserData()
        {
            string repositoryCacheKey = cacheKey + "_" + repository.Id;
            Dictionary<string, UserData> userData = (Dictionary<string, UserData>)httpContext.Cache.Get(repositoryCacheKey);
            if (userData == null)
            {
#pragma warning disable S1481
                UserManagementConfig settings = RepositoryConfigBase<UserManagementConfig>.Settings[repository];
#pragma warning restore
                FindUserDataQueryResult[] queryResult = new FindAllUserDataQuery(repository).Execute(repository.GetFolderByKey("IceNet.UserManagement").Id, 0);

                userData = new Dictionary<string, UserData>();
                foreach (FindUserDataQueryResult qr in queryResult)
                {
                    // Only keys with the "IceNet.User." prefix are kept, with the prefix stripped.
                    // Example: "IceNet.User.jdoe" becomes "jdoe". A later duplicate name
                    // overwrites an earlier one.
                    if (qr.Key.StartsWith("IceNet.User."))
                    {
                        string userName = qr.Key.Substring("IceNet.User.".Length);
                        userData[userName] = new UserData()
                        {
                            Name = userName,
                            FirstName = qr.FirstName,
                            LastName = qr.LastName,
                            EmailAddress = qr.EmailAddress
                        };
                    }
                }

                httpContext.Cache.Insert(repositoryCacheKey, userData,
                    null,
                    DateTime.UtcNow + TimeSpan.FromMinutes(cacheExpirationInMinutes),
                    System.Web.Caching.Cache.NoSlidingExpiration);
            }

            return userData;
        }
    }
}
