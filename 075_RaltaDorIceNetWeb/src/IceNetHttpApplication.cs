using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// This class contains global properties, which should be used to initialize the IceNetHttpApplication in the Global class.
    /// </summary>
    public class IceNetHttpApplication : System.Web.HttpApplication
    {
        /// <summary>
        /// These statics are shared by every pooled application instance. They are either set from
        /// code or refilled from configuration on each repository creation; see
        /// _frameworkInfoRetrieved.
        /// </summary>
        private static string _databaseService;
        private static string _databaseConnectionString;
        private static bool _isCoreEditable = false;
        private static bool _enforceDependencies = true;
        private static string _licenseFilePath;
        private static SqlBridgeConfiguration _SqlBridgeConfiguration = null;

        private static readonly ILogger _log;

        /// <summary>
        /// The static constructor runs once per AppDomain. After UnloadAppDomain restarts the
        /// application, it runs again and builds fresh watchers.
        /// </summary>
        static IceNetHttpApplication()
        {
            _log = LoggingUtils.GetLogger("ic.wb");
            _log.Info("Initializing IceNetHttpApplication...");

            string licenseDirectory = IceNetConfig.Settings.LicensePath;
            _log.Debug("License path: " + licenseDirectory);

            _log.Info("Attaching file system watchers to overwrite files...");
            // Each overwrite file gets its own watcher on its directory, filtered to that file
            // name, so changes to sibling files are ignored.
            foreach (var overwriteFile in IceNetConfig.Settings.OverwriteFilePaths)
            {
                FileInfo fi = new FileInfo(overwriteFile);

                FileSystemWatcher fsw = new FileSystemWatcher(fi.DirectoryName)
                {
                    Filter = fi.Name,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime,
                };

                // Renamed is routed to the same handler because a save that writes a temp file and
                // renames it over the target raises Renamed rather than Changed.
                fsw.Changed += new FileSystemEventHandler(_fsw_Changed);
                fsw.Renamed += new RenamedEventHandler(_fsw_Changed);

                // The watchers are not stored anywhere; they only need to stay active until the
                // domain unloads.
                fsw.EnableRaisingEvents = true;
            }
        }

        private static void _fsw_Changed(object sender, FileSystemEventArgs e)
        {
            // A single save often raises several watcher events, and on several threads. The flag
            // keeps later events from requesting another unload while the first is pending.
            if (!_restarting)
            {
                _restarting = true;
                _log.Info("Restarting due to config changes...");
#pragma warning disable CA1416 // Validate platform compatibilityes
                // UnloadAppDomain ends this domain once current requests finish. The next request
                // starts a new domain that reads the changed configuration.
                System.Web.HttpRuntime.UnloadAppDomain();
#pragma warning restore CA1416 // Validate platform compatibility
            }
        }

        private static bool _restarting = false;

        /// <summary>
        /// HttpApplication instances are pooled and reused across requests, so the per-request
        /// fields are reset at both the start and the end of each request.
        /// </summary>
        public IceNetHttpApplication()
        {
            BeginRequest += new EventHandler(HttpApplication_BeginRequest);
            EndRequest += new EventHandler(HttpApplication_EndRequest);
        }

        internal void HttpApplication_BeginRequest(object sender, EventArgs e)
        {
            // These clear the previous request's repository and user, so a reused instance never
            // carries one user's connection into another user's request.
            _repository = null;
            _database = null;
            _userName = null;
        }

        internal void HttpApplication_EndRequest(object sender, EventArgs e)
        {
            _repository = null;
            _database = null;
            _userName = null;
        }

        /// <summary>
        /// Name of the database service (connection string to the database) e.g. "SYSTEM", note the global "DatabaseConnectionString" overrules the value in tnsnames.ora
        /// </summary>
        public static string DatabaseService
        {
            get
            {
                return _databaseService;
            }
            set
            {
                // Assigning any of these globals clears the flag. From then on
                // TransferGlobalParametersIntoRepositoryFactory stops overwriting the code-set
                // values with configuration.
                _frameworkInfoRetrieved = false;
                _databaseService = value;
            }
        }

        /// <summary>
        /// Database connection string to the database, e.g. Data Source=SYSTEM;User ID=&lt;user&gt;;Password=&lt;password&gt;;
        /// </summary>
        public static string DatabaseConnectionString
        {
            get
            {
                return _databaseConnectionString;
            }
            set
            {
                _frameworkInfoRetrieved = false;
                _databaseConnectionString = value;
            }
        }

        /// <summary>
        /// Allow edits of master data objects (create, modify, delete)
        /// </summary>
        public static bool IsCoreEditable
        {
            get
            {
                return _isCoreEditable;
            }
            set
            {
                _frameworkInfoRetrieved = false;
                _isCoreEditable = value;
            }
        }

        /// <summary>
        /// Enforce the validation of market object class dependencies and saving dependencies
        /// </summary>
        public static bool EnforceDependencies
        {
            get
            {
                return _enforceDependencies;
            }
            set
            {
                _frameworkInfoRetrieved = false;
                _enforceDependencies = value;
            }
        }

        /// <summary>
        /// The current IceNet User that is used with regards to the current request
        /// </summary>
        public string IceNetUserName
        {
            get
            {
                string userName = "";

                // An explicitly assigned name takes priority over the authenticated identity for
                // the rest of the request.
                if (!string.IsNullOrEmpty(_userName))
                {
                    userName = _userName;
                }
                else
                {
                    // This is always false here, so Windows identities go through the cached
                    // directory mapping below.
                    bool onlyLoginName = false;
                    if (User != null && User.Identity != null)
                    {
                        if (User.Identity is System.Web.Security.FormsIdentity)
                        {
                            userName = User.Identity.Name ?? string.Empty;
                        }
                        else if (User.Identity is WindowsIdentity)
                        {
                            if (!string.IsNullOrEmpty(User.Identity.Name))
                            {
                                if (onlyLoginName)
                                {
                                    // Example: for "DOMAIN\jdoe", LastIndexOf gives 6, so the
                                    // login name would be "jdoe".
                                    int domainIndex = User.Identity.Name.LastIndexOf('\\');
                                    if (domainIndex >= 0)
                                        userName = User.Identity.Name.Substring(domainIndex + 1);
                                }
                                else
                                {
                                    bool found = false;
                                    Pair<string, DateTime> loginMatch;
                                    // Cache entries map the Windows account name to a system user
                                    // name plus an absolute UTC expiry. An expired entry counts as
                                    // not found.
                                    if (CollectionUtils.TryGetValueSynchronized(_externalIdToUserNameMap, User.Identity.Name, out loginMatch))
                                    {
                                        // An entry can hold an empty name (a cached miss). In that
                                        // case this returns "" without querying again until the
                                        // entry expires.
                                        if (loginMatch.Second >= DateTime.UtcNow)
                                        {
                                            found = true;
                                            userName = loginMatch.First;
                                        }
                                    }

                                    // The flag is per instance and stops this lookup from
                                    // re-entering itself while the user list is being fetched.
                                    // During that time the name resolves to "".
                                    if (!found && !ActiveDirectoryRetrievalInProgress)
                                    {
                                        // The expiry is fixed before the lookup. Example: a lookup
                                        // at 12:00 UTC stays cached until 12:10 UTC, for hits and
                                        // misses alike.
                                        DateTime cacheTimeout = DateTime.UtcNow.Add(new TimeSpan(0, 10, 0));

                                        IUser[] allUsers;
                                        try
                                        {
                                            ActiveDirectoryRetrievalInProgress = true;
                                            // The full user list is read through a repository
                                            // opened as "Administrator", because the current user
                                            // is not yet known.
                                            allUsers = this.CreateRepository("Administrator").GetUsers();
                                        }
                                        finally
                                        {
                                            // The flag is reset in finally, so a failing lookup
                                            // does not block all later lookups on this instance.
                                            ActiveDirectoryRetrievalInProgress = false;
                                        }
                                        // External ids are compared ordinal-ignore-case, so
                                        // "DOMAIN\JDoe" and "domain\jdoe" map to the same user.
                                        int userIndex = Array.FindIndex(allUsers, (user) => string.Equals(user.ExternalId, User.Identity.Name, StringComparison.OrdinalIgnoreCase));

                                        if (userIndex >= 0)
                                        {
                                            CollectionUtils.SetValueSynchronized(_externalIdToUserNameMap, User.Identity.Name, Pair.Make(allUsers[userIndex].Name, cacheTimeout));
                                            userName = allUsers[userIndex].Name;
                                        }
                                        else
                                        {
                                            // Misses are cached as an empty name, so an unmapped
                                            // account does not trigger a full user list read on
                                            // every request.
                                            CollectionUtils.SetValueSynchronized(_externalIdToUserNameMap, User.Identity.Name, Pair.Make(string.Empty, cacheTimeout));
                                        }
                                    }
                                }
                            }
                        }
                        else if (User.Identity is GenericIdentity)
                            userName = User.Identity.Name;
                    }
                }

                // The resolved name is not stored in _userName, so each read goes through the
                // cache again.
                return userName;
            }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// File path of the .lic license file
        /// </summary>
        public static string LicenseFilePath
        {
            get
            {
                return _licenseFilePath;
            }
            set
            {
                _frameworkInfoRetrieved = false;
                _licenseFilePath = value;
            }
        }

        public static SqlBridgeConfiguration SqlBridgeConfiguration
        {
            get
            {
                return _SqlBridgeConfiguration;
            }
            set
            {
                _frameworkInfoRetrieved = false;
                _SqlBridgeConfiguration = value;
            }
        }

        /// <summary>
        /// Returns the license display text text from the framework
        /// </summary>
        public string LicenseDisplayText
        {
            get
            {
                // With no resolved user, a fresh Administrator repository is created for this read
                // only and is not kept as the request repository.
                return (string.IsNullOrEmpty(IceNetUserName) ? CreateRepository("Administrator") : Repository).LicenseInfo.LicenseText;
            }
        }

        /// <summary>
        /// Returns the number of licensed user (0 for unlimited) from the framework
        /// </summary>
        public int LicensedNumberOfUsers
        {
            get
            {
                return (string.IsNullOrEmpty(IceNetUserName) ? CreateRepository("Administrator") : Repository).LicenseInfo.LicensedUsersCount;
            }
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the IFolder.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pFolder">the folder to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(pFolder, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the IObject.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pObject">the object to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(pObject, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the IPackage.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pPackage">the package to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(pPackage, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the IParty.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pParty">the party to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(pParty, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the IObject.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="profileName">the profile name to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. Use this method instead of
        /// the ISystem.HasAuthorization() to get a cached and thus faster result.
        /// </summary>
        /// <param name="itemType">the type of the item to be checked</param>
        /// <param name="itemId">the id of the item to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <returns>true if the user has at least the required level of authorization for the specified folder</returns>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }

        /// <summary>
        /// Check if an object has the specified qualification from the cache. Use this method instead of
        /// the IFolder.HasQualification() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pFolder">the folder to be checked</param>
        /// <param name="qualificationName">the qualification that is checked</param>
        /// <returns>true if the object has the specified qualification</returns>
        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            return AuthorizationCache.HasQualification(pFolder, qualificationName);
        }

        /// <summary>
        /// Check if an object has the specified qualification from the cache. Use this method instead of
        /// the IFolder.HasQualification() to get a cached and thus faster result.
        /// </summary>
        /// <param name="pObject">the object to be checked</param>
        /// <param name="qualificationName">the qualification that is checked</param>
        /// <returns>true if the object has the specified qualification</returns>
        public bool HasQualification(IObject pObject, string qualificationName)
        {
            return AuthorizationCache.HasQualification(pObject, qualificationName);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="pFolder">the folder to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="pObject">the object to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(pObject, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="pPackage">the package to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="pParty">the party to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(pParty, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="profileName">the profile name to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(profileName, requiredAuthLevel);
        }

        /// <summary>
        /// Check if the current/specified user has at least a certain authorization level. If yes, a SecurityException is
        /// thrown.
        /// </summary>
        /// <param name="itemType">the type of the item to be checked</param>
        /// <param name="itemId">the id of the item to be checked</param>
        /// <param name="requiredAuthLevel">the level of authorization needed</param>
        /// <exception cref="InvalidPropertyCombinationException">if the owner of this package is not based on the IUser interface</exception>
        /// <exception cref="ArgumentOutOfRangeException">if the specified auth-level is invalid</exception>
        /// <exception cref="SecurityException">if the user does not have the specified authorization level</exception>
        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        /// <summary>
        /// Check if an object has a qualification. If yes, a SecurityException is thrown.
        /// </summary>
        /// <param name="pFolder">the folder to be checked</param>
        /// <param name="qualificationName">the qualification that is checked</param>
        /// <exception cref="SecurityException">if the object does not have the specified qualification</exception>
        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            AuthorizationCache.CheckQualification(pFolder, qualificationName);
        }

        /// <summary>
        /// Check if an object has a qualification. If yes, a SecurityException is thrown.
        /// </summary>
        /// <param name="pObject">the object to be checked</param>
        /// <param name="qualificationName">the qualification that is checked</param>
        /// <exception cref="SecurityException">if the object does not have the specified qualification</exception>
        public void CheckQualification(IObject pObject, string qualificationName)
        {
            AuthorizationCache.CheckQualification(pObject, qualificationName);
        }

        /// <summary>
        /// The repository should be obtained at least once at the beginning of a request to ensure that the correct database connection
        /// is used for the request. This "session connection" is also used for security checks.
        /// If the industry connect request "authenticateUser" is used with this repository, the call sets the correct user name for THIS request.
        /// </summary>
        public IDatabaseRepository Repository
        {
            get
            {
                // The repository is created lazily once per request and shared for its remainder.
                // It is reset at BeginRequest and EndRequest.
                if (_repository == null)
                {
                    _repository = CreateRepository();
                }
                return _repository;
            }
        }

        /// <summary>
        /// Discards current Repository instance
        /// </summary>
        public void DiscardCurrentRepository()
        {
            if (_repository != null)
            {
                _repository = null;
            }
        }

        /// <summary>
        /// Sets the repository mode, connect to the repository resources with this method to initialize the data model.
        /// For Docs see:
        /// Repository.SetRepositoryMode(RepositoryMode);
        /// </summary>
        /// <param name="mode">the mode of the repository (OpenOnRuntime,OpenOnModel,OpenOnDatabase,OpenDeny)</param>
        /// <exception cref="InvalidModeException">if the current mode deny repository requests</exception>
        /// <exception cref="InitialisationFailedException">if the initialisation failed</exception>
        [Obsolete]
        public void SetRepositoryMode(RepositoryMode mode)
        {
            // The current global values are pushed into the factory before setting the mode, like
            // in CreateRepository, but without the license path resolution done there.
            TransferGlobalParametersIntoRepositoryFactory();

            var repFact = IceNetSdk.GetRepositoryFactory();

            repFact.LicenseFilePath = LicenseFilePath;
            repFact.DatabaseService = DatabaseService;
            repFact.DatabaseConnectionString = DatabaseConnectionString;

            repFact.SetRepositoryMode(mode);
        }

        /// <summary>
        /// See:
        /// Repository.GetRepositoryStatus(out RepositoryMode, out System.DateTime, out System.DateTime, out System.DateTime, out System.DateTime)
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="databaseTimestamp"></param>
        /// <param name="runtimeTimestamp"></param>
        /// <param name="modelTimestamp"></param>
        /// <param name="configTimestamp"></param>
        [Obsolete]
        public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            TransferGlobalParametersIntoRepositoryFactory();

            var repFact = IceNetSdk.GetRepositoryFactory();

            repFact.LicenseFilePath = LicenseFilePath;
            repFact.DatabaseService = DatabaseService;
            repFact.DatabaseConnectionString = DatabaseConnectionString;

            repFact.GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        }

        protected IDatabaseRepository CreateRepository()
        {
            return CreateRepository(this.IceNetUserName);
        }

        /// <summary>
        /// Creates a new repository.
        /// This method is deprecated. Use the repository property instead.
        /// For Docs see:
        /// IDatabaseRepositoryFactory.CreateRepository();
        /// </summary>
        /// <returns>the new repository</returns>
        public virtual IDatabaseRepository CreateRepository(string userName)
        {
            // The factory is shared, so every property is assigned before each creation. Otherwise
            // values left by another caller would leak into this repository.
            TransferGlobalParametersIntoRepositoryFactory();

            var fac = IceNetSdk.GetRepositoryFactory();

            fac.DatabaseService = DatabaseService;
            fac.DatabaseConnectionString = DatabaseConnectionString;
            fac.IsCoreEditable = IsCoreEditable;
            fac.EnforceDependencies = EnforceDependencies;
            // Built-in and base64 data licenses and absolute paths are passed through unchanged. A
            // relative path is resolved against the application root, e.g. "lic\a.lic" becomes
            // "<app root>\lic\a.lic". That resolution needs a current HttpContext.
            fac.LicenseFilePath = LicenseFilePath.StartsWith("builtinlicense://") ||
                LicenseFilePath.StartsWith("data:text/xml;base64,") ||
                Path.IsPathRooted(LicenseFilePath) ?
                LicenseFilePath : Path.Combine(System.Web.HttpContext.Current.Server.MapPath("~/."), LicenseFilePath);

            fac.SqlBridgeConfiguration = SqlBridgeConfiguration;

            fac.UserName = userName;

            // The handlers are added on every creation and are bound to this instance, so the
            // callbacks run against the application that created the repository.
            fac.RequestImplAssemblies += OnRequestImplAssemblies;
            fac.RequestImplFactories += OnRequestImplFactories;

            fac.RequestVaultProtocol += OnRequestVaultProtocol;

            return fac.CreateRepository();
        }

        private void TransferGlobalParametersIntoRepositoryFactory()
        {
            // While the flag is still true (nothing was set from code), every call reloads the
            // values from configuration.
            if (_frameworkInfoRetrieved)
            {
                _databaseService = IceNetConfig.Settings.DatabaseService;
                _databaseConnectionString = IceNetConfig.Settings.DatabaseConnectionString;
                _isCoreEditable = IceNetConfig.Settings.IsCoreEditable;
                _enforceDependencies = IceNetConfig.Settings.EnforceDependencies;
                _licenseFilePath = IceNetConfig.Settings.LicensePath;
                _SqlBridgeConfiguration = IceNetConfig.Settings.SqlBridgeConfiguration;
            }
        }

        void OnRequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            // In configuration mode, assemblies come from the BOAssemblies setting in order.
            // Otherwise they come from the static RequestImplAssemblies subscribers, if any.
            if (_frameworkInfoRetrieved)
            {
                e.Assemblies = new System.Reflection.Assembly[IceNetConfig.Settings.BOAssemblies.Count];
                for (int i = 0; i < IceNetConfig.Settings.BOAssemblies.Count; i++)
                {
                    e.Assemblies[i] = ReflectionUtils.LoadAssembly(IceNetConfig.Settings.BOAssemblies[i]);
                }
            }
            else if ((_OnReqImplAssEvent != null))
            {
                RequestImplAssembliesEventArgs ue = new RequestImplAssembliesEventArgs();
                _OnReqImplAssEvent(this, ue);
                e.Assemblies = ue.Assemblies;
            }
        }

        void OnRequestImplFactories(object sender, RequestImplFactoriesEventArgs e)
        {
            IObjectImplFactory fileFactory = IceNetSdk.GetFileImplFactory();

            IObjectImplFactory[] otherFactories = null;

            if (_OnReqImplFacEvent != null)
            {
                RequestImplFactoriesEventArgs args = new RequestImplFactoriesEventArgs();
                _OnReqImplFacEvent(this, args);
                otherFactories = args.Factories;
            }

            // The file factory is always appended last, after any subscriber factories. Example:
            // two subscriber factories give an array of three, with the file factory at index 2.
            if (otherFactories != null && otherFactories.Length > 0)
            {
                e.Factories = new IObjectImplFactory[otherFactories.Length + 1];
                Array.Copy(otherFactories, e.Factories, otherFactories.Length);
                e.Factories[otherFactories.Length] = fileFactory;
            }
            else
            {
                e.Factories = new IObjectImplFactory[] { fileFactory };
            }
        }


        void OnRequestVaultProtocol(object sender, RequestVaultProtocolEventArgs e)
        {
            // In configuration mode, the vault protocol is read from configuration. Otherwise a
            // RequestVaultProtocol subscriber must supply it.
            if (_frameworkInfoRetrieved)
            {
                e.VaultProtocol = Sdk.Utils.VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
            }
            else
            {
                // With no subscriber, the missing handler is reported through ExceptionHelper before
                // the invoke.
                if (_OnReqVaultProtEvent == null)
                {
                    ExceptionHelper.ThrowDatabaseError4505((Exception)null);
                }

                RequestVaultProtocolEventArgs args = new RequestVaultProtocolEventArgs(e.Repository, e.VaultName);

                _OnReqVaultProtEvent(this, args);

                e.VaultProtocol = args.VaultProtocol;
            }
        }

        /// <summary>
        /// Gets a static IceNetHttpApplication instance
        /// </summary>
        public static IceNetHttpApplication Current
        {
            get
            {
                // ApplicationInstance is the pooled instance serving the current request. The cast
                // fails when Global does not derive from this class.
                var instance = System.Web.HttpContext.Current.ApplicationInstance as IceNetHttpApplication;

                if (instance == null)
                {
                    throw new System.ApplicationException(
                        "IceNetHttpApplication.Current cannot be used outside an IceNetHttpApplication"
                    );
                }
                return instance;
            }
        }

        public static event RequestImplAssembliesEventHandler RequestImplAssemblies
        {
            add
            {
                // This is a lock-free add. A combined delegate is built from a snapshot, and the
                // field is swapped only if it still holds that snapshot; otherwise it retries with
                // the newer value. Concurrent subscribers are never lost.
                RequestImplAssembliesEventHandler eventTarget = _OnReqImplAssEvent;
                RequestImplAssembliesEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestImplAssembliesEventHandler value2 = (RequestImplAssembliesEventHandler)System.Delegate.Combine(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestImplAssembliesEventHandler>(ref _OnReqImplAssEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
            remove
            {
                // Removal uses the same compare-and-swap retry loop as add.
                RequestImplAssembliesEventHandler eventTarget = _OnReqImplAssEvent;
                RequestImplAssembliesEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestImplAssembliesEventHandler value2 = (RequestImplAssembliesEventHandler)System.Delegate.Remove(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestImplAssembliesEventHandler>(ref _OnReqImplAssEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
        }

        public static event RequestImplFactoriesEventHandler RequestImplFactories
        {
            add
            {
                // Same lock-free compare-and-swap subscription pattern as RequestImplAssemblies.
                RequestImplFactoriesEventHandler eventTarget = _OnReqImplFacEvent;
                RequestImplFactoriesEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestImplFactoriesEventHandler value2 = (RequestImplFactoriesEventHandler)System.Delegate.Combine(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestImplFactoriesEventHandler>(ref _OnReqImplFacEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
            remove
            {
                RequestImplFactoriesEventHandler eventTarget = _OnReqImplFacEvent;
                RequestImplFactoriesEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestImplFactoriesEventHandler value2 = (RequestImplFactoriesEventHandler)System.Delegate.Remove(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestImplFactoriesEventHandler>(ref _OnReqImplFacEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
        }

        public static event RequestVaultProtocolEventHandler RequestVaultProtocol
        {
            add
            {
                // Same lock-free compare-and-swap subscription pattern as RequestImplAssemblies.
                RequestVaultProtocolEventHandler eventTarget = _OnReqVaultProtEvent;
                RequestVaultProtocolEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestVaultProtocolEventHandler value2 = (RequestVaultProtocolEventHandler)System.Delegate.Combine(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestVaultProtocolEventHandler>(ref _OnReqVaultProtEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
            remove
            {
                RequestVaultProtocolEventHandler eventTarget = _OnReqVaultProtEvent;
                RequestVaultProtocolEventHandler eventTarget2;
                do
                {
                    eventTarget2 = eventTarget;
                    RequestVaultProtocolEventHandler value2 = (RequestVaultProtocolEventHandler)System.Delegate.Remove(eventTarget2, value);
                    eventTarget = System.Threading.Interlocked.CompareExchange<RequestVaultProtocolEventHandler>(ref _OnReqVaultProtEvent, value2, eventTarget2);
                } while ((object)eventTarget != (object)eventTarget2);
            }
        }

        /// <summary>
        /// These per-request fields belong to one pooled instance and are cleared at each request
        /// boundary.
        /// </summary>
        private IDatabaseRepository _repository;
        private IDatabase _database;
        private string _userName;

        // if any global parameter has been set in code, it is used - else the settings from the configuration are used
        private static bool _frameworkInfoRetrieved = true;

        /// <summary>
        /// These static handler chains are shared by all instances and are changed only through the
        /// compare-and-swap accessors above.
        /// </summary>
        private static RequestImplAssembliesEventHandler _OnReqImplAssEvent;
        private static RequestImplFactoriesEventHandler _OnReqImplFacEvent;
        private static RequestVaultProtocolEventHandler _OnReqVaultProtEvent;

        /// <summary>
        /// Cache for identity mapping between current user authenticated by external system (normally Active Directory)
        /// </summary>
        private static Dictionary<string, Pair<string, DateTime>> _externalIdToUserNameMap = new Dictionary<string, Pair<string, DateTime>>();
        /// <summary>
        /// The flag is per instance, so it only guards against re-entry within one application
        /// instance. Other instances can still run their own lookups at the same time.
        /// </summary>
        private bool ActiveDirectoryRetrievalInProgress = false;
    }
}
