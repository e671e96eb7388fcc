using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Base class with helper functions for IceNet SDK applications.  
    /// <para>
    /// Coordinated effort allowing each application to focus on its specific task by providing basic methods for creation of repository and database while providing
    /// event invokers for mandatory implementation of application logic, like instantiation of BO impl. and vaults security protocols.
    /// </para>
    /// An example of Console App would include the following scenario:
    /// - Main() method calls App.Connect() which activates the factory, defines the IceNetSdk on Mssql, creates repository and defines default user for all repository transactions
    /// - The implementation for RequestImplFactories is defined in the body of the Main class
    /// </summary>
    public abstract class IceNetApplication
    {
        #region Internal fields

        /// <summary>
        /// Enforce all configuration data from the config file.
        /// </summary>
        internal static bool enforceConfig = true;

        /// <summary>
        /// Database service
        /// </summary>
        internal static string databaseService;

        /// <summary>
        /// Connection string
        /// </summary>
        internal static string databaseConnectionString;

        /// <summary>
        /// Is core editable
        /// </summary>
        internal static bool isCoreEditable = false;

        /// <summary>
        /// Enforce depndencies
        /// </summary>
        internal static bool enforceDependencies = true;

        /// <summary>
        /// License path
        /// </summary>
        internal static string licenseFilePath;

        /// <summary>
        /// Sql bridge configuration
        /// </summary>
        internal static SqlBridgeConfiguration sqlBridgeConfiguration;

        /// <summary>
        /// Current user
        /// </summary>
        internal static string userName;

        #endregion

        #region Private static fields

        /// <summary>
        /// User delegate for requesting BO implementation assemblies.
        /// </summary>
        private static RequestImplAssembliesEventHandler requestImplAssemblies;

        /// <summary>
        /// User delegate for requesting BO implementation factories.
        /// </summary>
        private static RequestImplFactoriesEventHandler requestImplFactories;

        /// <summary>
        /// User delegate for requesting vault security protocols.
        /// </summary>
        private static RequestVaultProtocolEventHandler requestVaultProtocol;

        /// <summary>
        /// Create repository-access scope.
        /// <para>
        /// Allows creation of repository instances scoped by the nature of the 'using C#' expression.
        /// Usage: using (IceNetApplication.AccessRepository()) { // repository access }
        /// </para>
        /// </summary>
        /// <returns>Repository scope instance (to be used in using(...){}</returns>
        public static IceNetApplication.RepositoryServiceScope AccessRepository()
        {
            // Each call raises the nesting count by one and must be paired with Dispose() on the
            // returned scope. Otherwise the count never returns to zero and the repository is
            // never released.
            lock (repositoryScopeLock) { ++repositoryScopeCount; }
            return new RepositoryServiceScope();
        }

        /// <summary>
        /// Terminate the repository-access scope.
        /// </summary>
        internal static void EndAccessRepository()
        {
            // Check before decrementing so the count never goes below zero. This happens when a
            // scope is disposed more times than AccessRepository() was called.
            lock (repositoryScopeLock)
            {
                if (repositoryScopeCount == 0) { IceNetErrors.ThrowApplicationError((Exception)null, "Calling IceNetApplication.EndAccessRepository() outside access scope."); }
                --repositoryScopeCount;
                if (repositoryScopeCount == 0)
                {
                    // Only closing the outermost scope clears the shared instance. Nested scopes
                    // therefore all see the same repository, and the next outermost scope starts with
                    // a fresh one. The instance is only dropped here, not disposed.
                    activeRepository = (IDatabaseRepository)null;
                }
            }
        }

        /// <summary>
        /// Guards the scope count, which scopes of several threads change.
        /// </summary>
        private static readonly object repositoryScopeLock = new object();

        /// <summary>
        /// Number of currently open repository-access scopes.
        /// </summary>
        internal static int repositoryScopeCount = 0;

        /// <summary>
        /// Active repository instance.
        /// <para>
        /// Accessed only from within the repository-access scope.
        /// </para>
        /// </summary>
        internal static IDatabaseRepository activeRepository = (IDatabaseRepository)null;

        /// <summary>
        /// Active repository.
        /// <para>
        /// Accessible only from within the using clause, e.g.:
        /// <para>using (IceNetApplication.AccessRepository()) { IDatabaseRepository r = IceNetApplication.Repository; // ... }</para> 
        /// </para>
        /// </summary>
        public static IDatabaseRepository Repository
        {
            get
            {
                // Outside any open scope there is no shared repository, so access is refused
                // rather than creating an instance with no owner.
                if (repositoryScopeCount == 0) { throw new ApplicationException("Repository is not available to be accessed. Use 'using (AccessRepository()) {...}' to define the repository access scope."); }
                // The repository is created lazily on first access inside a scope. It is then
                // reused by every caller until DiscardCurrentRepository() runs or the outermost
                // scope closes.
                if (activeRepository == null) { activeRepository = IceNetApplication.CreateRepository(); }
                return activeRepository;
            }
        }

        /// <summary>
        /// Discard the current repository instance.
        /// <para>
        /// New repository instance will be created only when calling IceNetApplication.Repository from within the AccessRepository() scope.
        /// </para> 
        /// </summary>
        public static void DiscardCurrentRepository() { activeRepository = (IDatabaseRepository)null; }

        /// <summary>
        /// Current user name.
        /// </summary>
        public static string IceNetUserName { get { return userName; } set { userName = value; } }

        /// <summary>
        /// Set repsitory mode - mostly used in development.
        /// <para>
        /// Use IceNetSdk.GetRepositoryFactory() method to achieve fine-grained control.
        /// </para>
        /// </summary>
        /// <param name="mode">RepositoryMode to activate</param>
        [Obsolete]
        public void SetRepositoryMode(RepositoryMode mode)
        {
            // Only licence path, database service and connection string are copied here.
            // Core-edit, dependency, SqlBridge and user settings are not passed to this factory.
            ApplyConfigSettings();
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.LicenseFilePath = LicenseFilePath;
            factory.DatabaseService = DatabaseService;
            factory.DatabaseConnectionString = DatabaseConnectionString;
            // The mode is applied to the factory returned by IceNetSdk.GetRepositoryFactory().
            factory.SetRepositoryMode(mode);
        }

        /// <summary>
        /// Get current repository status (necessary for IceNet Application Servers)
        /// </summary>
        /// <param name="mode">Repository mode</param>
        /// <param name="databaseTimestamp">Database timestamp</param>
        /// <param name="runtimeTimestamp">Runtime timestamp</param>
        /// <param name="modelTimestamp">Model timestamp</param>
        /// <param name="configTimestamp">config timestamp</param>
        [Obsolete]
        public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp,
            out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            // Same preparation as SetRepositoryMode: config is reapplied, then three connection
            // settings are copied before the status is queried.
            ApplyConfigSettings();
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            factory.LicenseFilePath = LicenseFilePath;
            factory.DatabaseService = DatabaseService;
            factory.DatabaseConnectionString = DatabaseConnectionString;
            // The out values come straight from the factory and are not cached here.
            factory.GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        }

        /// <summary>
        /// Internal util for enforcement of config settings
        /// </summary>
        internal static void ApplyConfigSettings()
        {
            // Every public setter clears enforceConfig. After a single property is assigned in
            // code, none of the config values are read again. Settings not assigned in code then
            // keep whatever the static fields already hold.
            if (enforceConfig)
            {
                databaseService = IceNetConfig.Settings.DatabaseService;
                databaseConnectionString = IceNetConfig.Settings.DatabaseConnectionString;
                isCoreEditable = IceNetConfig.Settings.IsCoreEditable;
                enforceDependencies = IceNetConfig.Settings.EnforceDependencies;
                licenseFilePath = IceNetConfig.Settings.LicensePath;
                sqlBridgeConfiguration = IceNetConfig.Settings.SqlBridgeConfiguration;
            }
        }

        /// <summary>
        /// Database service property.
        /// </summary>
        public static string DatabaseService { get { return databaseService; } set { enforceConfig = false; databaseService = value; } }

        /// <summary>
        /// Database cinnection string property.
        /// </summary>
        public static string DatabaseConnectionString { get { return databaseConnectionString; } set { enforceConfig = false; databaseConnectionString = value; } }

        /// <summary>
        /// Repository's core edit option.
        /// </summary>
        public static bool IsCoreEditable { get { return isCoreEditable; } set { enforceConfig = false; isCoreEditable = value; } }

        /// <summary>
        /// Repository's dependency enforcement option.
        /// </summary>
        public static bool EnforceDependencies { get { return enforceDependencies; } set { enforceConfig = false; enforceDependencies = value; } }

        /// <summary>
        /// Path to use license file.
        /// <para>
        /// IceNet SDK locates its license file in the following order:
        /// <para>+ current folder,</para> 
        /// <para>+ LicensePath,</para>
        /// <para>+ any custom path defined by RequestLicensePath.</para>
        /// </para>
        /// </summary>
        public static string LicenseFilePath { get { return licenseFilePath; } set { enforceConfig = false; licenseFilePath = value; } }

        /// <summary>
        /// Sql Bridge configuration property.
        /// </summary>
        public static SqlBridgeConfiguration SqlBridgeConfiguration { get { return sqlBridgeConfiguration; } set { enforceConfig = false; sqlBridgeConfiguration = value; } }

        /// <summary>
        /// Required delegate for IceNet repository to enable its coponents to resolve BO implementation assemblies.
        /// <para>
        /// The scope for DatabaseRepository for instantiating the given IDatabaseRepositoryFactory is IceNetApplication.AccessRepository().
        /// </para>
        /// </summary>
        public static event RequestImplAssembliesEventHandler RequestImplAssemblies
        {
            // Lock-free add: the field is read once, then the combined delegate is stored only if
            // the field still holds the value that was read.
            add
            {
                // wrap to CompareExchange since RequestImplAssemblies can be accessed by multiple Threads.
                RequestImplAssembliesEventHandler wrapperDelegate = requestImplAssemblies;
                RequestImplAssembliesEventHandler currentDelegate;
                do
                {
                    // Remember the value this attempt is based on, so a concurrent change can be
                    // detected when it is compared.
                    currentDelegate = wrapperDelegate;
                    // 'Delegate.Combine' returns the another Delegate object.
                    RequestImplAssembliesEventHandler combinedDelegate = (RequestImplAssembliesEventHandler)Delegate.Combine(currentDelegate, value);
                    // CompareExchange returns the value it found. If another thread changed the
                    // field in between, the loop rebuilds from that newer value, so neither
                    // thread's subscription is lost.
                    wrapperDelegate = Interlocked.CompareExchange(ref requestImplAssemblies, combinedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
            // Removal uses the same retry pattern as add, so concurrent add and remove calls
            // cannot overwrite each other.
            remove
            {
                // wrap to CompareExchange since RequestImplAssemblies can be accessed by multiple Threads.
                RequestImplAssembliesEventHandler wrapperDelegate = requestImplAssemblies;
                RequestImplAssembliesEventHandler currentDelegate;
                do
                {
                    currentDelegate = wrapperDelegate;
                    // Delegate.Remove returns the another Delegate object.
                    RequestImplAssembliesEventHandler removedDelegate = (RequestImplAssembliesEventHandler)Delegate.Remove(currentDelegate, value);
                    // Delegate.Remove returns null when the last handler is removed, which leaves
                    // the field null again. Removing a handler that was never added leaves the
                    // list unchanged.
                    wrapperDelegate = Interlocked.CompareExchange(ref requestImplAssemblies, removedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
        }

        /// <summary>
        /// Required delegate for IceNet repository to enable its coponents to resolve BO implementation factories.
        /// <para>
        /// The scope for DatabaseRepository for instantiating the given IDatabaseRepositoryFactory is IceNetApplication.AccessRepository().
        /// </para>
        /// </summary>
        public static event RequestImplFactoriesEventHandler RequestImplFactories
        {
            // Same lock-free combine-and-retry pattern as RequestImplAssemblies.
            add
            {
                // wrap to CompareExchange since RequestImplFactories can be accessed by multiple Threads.
                RequestImplFactoriesEventHandler wrapperDelegate = requestImplFactories;
                RequestImplFactoriesEventHandler currentDelegate;
                do
                {
                    currentDelegate = wrapperDelegate;
                    // 'Delegate.Combine' returns the another Delegate object.
                    RequestImplFactoriesEventHandler combinedDelegate = (RequestImplFactoriesEventHandler)Delegate.Combine(currentDelegate, value);
                    // The loop repeats until the exchange succeeds against the value this attempt
                    // read.
                    wrapperDelegate = Interlocked.CompareExchange(ref requestImplFactories, combinedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
            // Same lock-free remove-and-retry pattern as RequestImplAssemblies.
            remove
            {
                // wrap to CompareExchange since RequestImplFactories can be accessed by multiple Threads.
                RequestImplFactoriesEventHandler wrapperDelegate = requestImplFactories;
                RequestImplFactoriesEventHandler currentDelegate;
                do
                {
                    currentDelegate = wrapperDelegate;
                    // Delegate.Remove returns the another Delegate object.
                    RequestImplFactoriesEventHandler removedDelegate = (RequestImplFactoriesEventHandler)Delegate.Remove(currentDelegate, value);
                    wrapperDelegate = Interlocked.CompareExchange(ref requestImplFactories, removedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
        }

        /// <summary>
        /// Required delegate for IceNet repository to enable its vaults (iMediaStream, iFile, etc.) to resolve their security protocols.
        /// <para>
        /// The scope for DatabaseRepository for instantiating the given IDatabaseRepositoryFactory is IceNetApplication.AccessRepository().
        /// </para>
        /// </summary>
        public static event RequestVaultProtocolEventHandler RequestVaultProtocol
        {
            // Same lock-free combine-and-retry pattern as RequestImplAssemblies.
            add
            {
                // wrap to CompareExchange since RequestVaultProtocol can be accessed by multiple Threads.
                RequestVaultProtocolEventHandler wrapperDelegate = requestVaultProtocol;
                RequestVaultProtocolEventHandler currentDelegate;
                do
                {
                    currentDelegate = wrapperDelegate;
                    // 'Delegate.Combine' returns the another Delegate object.
                    RequestVaultProtocolEventHandler combinedDelegate = (RequestVaultProtocolEventHandler)Delegate.Combine(currentDelegate, value);
                    // The loop repeats until the exchange succeeds against the value this attempt
                    // read.
                    wrapperDelegate = Interlocked.CompareExchange(ref requestVaultProtocol, combinedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
            // Same lock-free remove-and-retry pattern as RequestImplAssemblies. A null field
            // afterwards means the vault handler is missing in code mode.
            remove
            {
                // wrap to CompareExchange since RequestVaultProtocol can be accessed by multiple Threads.
                RequestVaultProtocolEventHandler wrapperDelegate = requestVaultProtocol;
                RequestVaultProtocolEventHandler currentDelegate;
                do
                {
                    currentDelegate = wrapperDelegate;
                    // Delegate.Remove returns the another Delegate object.
                    RequestVaultProtocolEventHandler removedDelegate = (RequestVaultProtocolEventHandler)Delegate.Remove(currentDelegate, value);
                    wrapperDelegate = Interlocked.CompareExchange(ref requestVaultProtocol, removedDelegate, currentDelegate);
                } while (wrapperDelegate != currentDelegate);
            }
        }

        /// <summary>
        /// Default method for instantiating the IDatabaseRepositoryFactory.
        /// <para>
        /// The most common use for the use of repository is:<br/>
        /// &lt;copy&gt;
        ///    IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
        ///    using (IDatabaseRepository repository = factory.CreateRepository())
        ///    {
        ///       // IceNet transaction code goes here...
        ///    }
        /// &lt;/copy&gt;
        /// </para>
        /// </summary>
        /// <returns>Reposiory factory</returns>
        public static IDatabaseRepositoryFactory CreateRepositoryFactory()
        {
            // Config is reapplied on every call, so each new factory reflects the current settings
            // when code has not overridden them.
            ApplyConfigSettings();
            IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
            // The static fields are read here, after ApplyConfigSettings(), so config values
            // replace them only while enforceConfig is still set.
            factory.DatabaseService = databaseService;
            factory.DatabaseConnectionString = databaseConnectionString;
            factory.IsCoreEditable = isCoreEditable;
            factory.EnforceDependencies = enforceDependencies;
            factory.LicenseFilePath = licenseFilePath;
            factory.SqlBridgeConfiguration = sqlBridgeConfiguration;
            // The factory takes the user name current at creation time. Changing IceNetUserName
            // later does not affect factories that already exist.
            factory.UserName = userName;
            // The factory subscribes to the static On* methods rather than to the user delegates
            // directly. The static fields are read each time the factory raises an event, so
            // handlers added or removed after the factory was created still take effect.
            factory.RequestImplAssemblies += OnRequestImplAssemblies;
            factory.RequestImplFactories += OnRequestImplFactories;
            factory.RequestVaultProtocol += OnRequestVaultProtocol;
            return factory;
        }

        /// <summary>
        /// Convenient mathod for creating database repository.
        /// The user name will have a value provided by IceNetApplication.IceNetUserName, which is string.empty by default.
        /// </summary>
        /// <returns>Repository instance</returns>
        public static IDatabaseRepository CreateRepository()
        {
            // The user name comes from IceNetUserName through CreateRepositoryFactory().
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            return factory.CreateRepository();
        }

        /// <summary>
        /// Convenient mathod for creating database repository.
        /// </summary>
        /// <param name="userName">Name of the user performing the transactions</param>
        /// <returns>Repository instance</returns>
        public static IDatabaseRepository CreateRepository(string userName)
        {
            IDatabaseRepositoryFactory factory = IceNetApplication.CreateRepositoryFactory();
            // This replaces the user name set by CreateRepositoryFactory() for this factory only.
            // The static IceNetUserName is unchanged.
            factory.UserName = userName;
            return factory.CreateRepository();
        }

        /// <summary>
        /// Internal method for instantiation of assemblies
        /// </summary>
        /// <param name="sender">Who commited the invocation</param>
        /// <param name="e">The event parameters</param>
        internal static void OnRequestImplAssemblies(object sender, RequestImplAssembliesEventArgs e)
        {
            // The same enforceConfig switch decides where assemblies come from. In config mode the
            // configured list is loaded, and an empty list yields an empty array. In code mode the
            // subscribed handlers are asked instead.
            if (enforceConfig)
            {
                // The array is sized from the configured count, so it has one slot per configured
                // entry, in config order.
                e.Assemblies = new Assembly[IceNetConfig.Settings.BOAssemblies.Count];
                for (int i = 0; i < IceNetConfig.Settings.BOAssemblies.Count; ++i) { e.Assemblies[i] = ReflectionUtils.LoadAssembly(IceNetConfig.Settings.BOAssemblies[i]); }
            }
            else if (requestImplAssemblies != null)
            {
                // Handlers fill a private event args object, and only its Assemblies value is
                // copied back. If nothing is subscribed, e.Assemblies is left as the caller set
                // it.
                RequestImplAssembliesEventArgs eventArgs = new RequestImplAssembliesEventArgs();
                // The sender is the type because the handlers are held in a static field and there
                // is no instance to pass.
                requestImplAssemblies(typeof(IceNetApplication), eventArgs);
                e.Assemblies = eventArgs.Assemblies;
            }
        }

        /// <summary>
        /// Internal method for instantiation of factories
        /// </summary>
        /// <param name="sender">Who commited the invocation</param>
        /// <param name="e">The event parameters</param>
        internal static void OnRequestImplFactories(object sender, RequestImplFactoriesEventArgs e)
        {
            // The file implementation factory is always supplied, whether or not any handler is
            // subscribed.
            IObjectImplFactory fileFactory = IceNetSdk.GetFileImplFactory();
            IObjectImplFactory[] implFactories = null;
            if (requestImplFactories != null)
            {
                RequestImplFactoriesEventArgs eventArgs = new RequestImplFactoriesEventArgs();
                requestImplFactories(typeof(IceNetApplication), eventArgs);
                implFactories = eventArgs.Factories;
            }
            // A null or empty result from the handlers gives a one-element array holding only the
            // file factory.
            if (implFactories != null && implFactories.Length > 0)
            {
                // User factories keep their order and the file factory is appended last. For
                // example, 2 user factories give an array of length 3, with the file factory at
                // index 2.
                e.Factories = new IObjectImplFactory[implFactories.Length + 1];
                Array.Copy(implFactories, e.Factories, implFactories.Length);
                e.Factories[implFactories.Length] = fileFactory;
            }
            else { e.Factories = new IObjectImplFactory[1] { fileFactory }; }
        }

        /// <summary>
        /// Internal method for instantiation of protocols
        /// </summary>
        /// <param name="sender">Who commited the invocation</param>
        /// <param name="e">The event parameters</param>
        internal static void OnRequestVaultProtocol(object sender, RequestVaultProtocolEventArgs e)
        {
            // Config mode resolves the protocol from configuration by repository and vault name.
            // Handlers are not consulted in that mode.
            if (enforceConfig) { e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName); }
            else
            {
                // In code mode a vault protocol handler is required. The missing-protocol error is
                // raised before any handler call is attempted.
                if (requestVaultProtocol == null) { IceNetErrors.ThrowVaultProtocolMissing((System.Exception)null); }
                // Handlers receive the same repository and vault name as the incoming request.
                // Only the protocol they set is copied back.
                RequestVaultProtocolEventArgs eventArgs = new RequestVaultProtocolEventArgs(e.Repository, e.VaultName);
                requestVaultProtocol(typeof(IceNetApplication), eventArgs);
                e.VaultProtocol = eventArgs.VaultProtocol;
            }
        }

        #region Repository-access scope class implementation

        /// <summary>
        /// Support class for creating IceNet repository transactions, as in:
        /// <para>
        /// using (IceNetApplication.AccessRepository())
        /// {
        ///     IDatabaseRepository r = IceNetApplication.Repository;
        ///     // ... code that uses the repository
        /// }
        /// </para>
        /// </summary>
        public class RepositoryServiceScope : IDisposable
        {
            /// <summary>
            /// Dispose the scope.
            /// </summary>
            public void Dispose() { IceNetApplication.EndAccessRepository(); }
        }
        #endregion
        #endregion
    }
}
