using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

using Microsoft.AspNetCore.Http;

using System.Reflection;

namespace RaltaDor.IceNet.AspNetCore
{
    /// <summary>
    /// Context holding the application data
    /// </summary>
    /// <remarks>
    /// The context object holds application
    /// context data. This class is intended
    /// to be created for every interaction
    /// with IceNet
    /// </remarks>
    public class IceNetApplicationContext
    {
        /// <summary>
        /// Kept so the user name can be read from the current request when no name has been set
        /// explicitly.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextaccessor;
        /// <summary>
        /// An explicit name set here takes precedence over the name of the signed-in web user.
        /// </summary>
        private string _iceNetUserName;

        /// <summary>
        /// Created lazily on first access and kept until DiscardCurrentRepository clears it, so
        /// caches in the repository are reused within this context.
        /// </summary>
        private IDatabaseRepository _repository;

        /// <summary>
        /// Static, so it applies to every context in the process: when true, assemblies and vault
        /// protocols come from IceNetConfig and the public static events for them are not raised.
        /// </summary>
        internal static bool _useConfigRepositoryConfiguration = true;

        /// <summary>
        /// Assemblies event handler
        /// </summary>
        public static event RequestImplAssembliesEventHandler RequestImplAssemblies;

        /// <summary>
        /// Implementation object factories
        /// </summary>
        public static event RequestImplFactoriesEventHandler RequestImplFactories;

        /// <summary>
        /// Requests the <see cref="VaultProtocol"/> object for the repository.
        /// </summary>
        public static event RequestVaultProtocolEventHandler RequestVaultProtocol;

        /// <summary>
        /// Constructs a new <see cref="IceNetApplicationContext" /> by using the Http context
        /// to identify the user.
        /// </summary>
        /// <param name="httpContextaccessor">The Http context containing the user identifier.</param>
        public IceNetApplicationContext(IHttpContextAccessor httpContextaccessor)
        {
            _httpContextaccessor = httpContextaccessor;
        }

        /// <summary>
        /// Gets or sets the IceNet user name of the application context
        /// </summary>
        public string IceNetUserName
        {
            get
            {
                // Returns an empty string, never null, when no explicit name is set and the user
                // is not authenticated.
                var iceNetUserName = string.Empty;
                if (!string.IsNullOrEmpty(_iceNetUserName))
                {
                    iceNetUserName = _iceNetUserName;
                }
                else if (_httpContextaccessor != null && _httpContextaccessor.HttpContext.User.Identity.IsAuthenticated)
                {
                    iceNetUserName = _httpContextaccessor.HttpContext.User.Identity.Name;
                }
                return iceNetUserName;
            }
            set
            {
                _iceNetUserName = value;
            }
        }

        /// <summary>
        /// Gets the repository, for accessing the IceNet database
        /// </summary>
        /// <remarks>
        /// If not instantiated, the repository object is created. This is done only once, to support
        /// caches in the repository object.
        /// </remarks>
        public IDatabaseRepository Repository
        {
            get
            {
                // Not thread-safe: two threads reading this at once can each create a repository,
                // and one of them is lost.
                if (_repository == null)
                {
                    _repository = CreateRepository();
                }
                return _repository;
            }
        }

        /// <summary>
        /// Discards the current repository and its state.
        /// The repository object will then be newly created on access (after all the caches are invalidated).
        /// </summary>
        /// <remarks>
        /// A new repository object should be created after a transaction has been committed.
        /// This is done to be able to share information between PropertySets because the SqlBridgeProvider
        /// uses a cache or the application has an own cache.
        /// </remarks>
        public void DiscardCurrentRepository()
        {
            // Clearing the field only drops the reference; the next Repository read builds a new
            // repository with fresh caches.
            if (_repository != null)
            {
                _repository = null;
            }
        }

        /// <summary>
        /// Creates a new DatabaseRepository, for accessing the IceNet database
        /// </summary>
        /// <remarks>
        /// The creation of the DatabaseRepository can be customized by overriding this function
        /// </remarks>
        public IDatabaseRepository CreateRepository()
        {
            // Resolves the user name at call time, so a name set after construction still applies.
            return CreateRepository(IceNetUserName);
        }

        /// <summary>
        /// Creates a new DatabaseRepository, for accessing the IceNet database
        /// </summary>
        /// <remarks>
        /// The creation of the DatabaseRepository can be customized by overriding this function
        /// </remarks>
        /// <param name="userName">The user name for the new repository.</param>
        /// <returns></returns>
        public virtual IDatabaseRepository CreateRepository(string userName)
        {
            // Each call configures a new factory and attaches new handlers, so handlers are never
            // shared between repositories.
            var factory = IceNetSdk.GetRepositoryFactory();

            var settings = IceNetConfig.Settings;
            factory.LicenseFilePath = settings.LicensePath;
            factory.UserName = userName;
            factory.DatabaseService = settings.DatabaseService;
            factory.DatabaseConnectionString = settings.DatabaseConnectionString;
            factory.IsCoreEditable = settings.IsCoreEditable;
            factory.EnforceDependencies = settings.EnforceDependencies;
            // LicenseFilePath is assigned twice with the same value; the second assignment changes
            // nothing.
            factory.LicenseFilePath = settings.LicensePath;
            factory.SqlBridgeConfiguration = settings.SqlBridgeConfiguration;

            //
            // Attach handler to require assemblies
            //
            factory.RequestImplAssemblies += RequestImplAssemblies_Handler;

            //
            // Attach handler to require factories
            //
            factory.RequestImplFactories += RequestImplFactories_Handler;

            //
            // Attach handler to require VaultProtocol
            //
            factory.RequestVaultProtocol += RequestVaultProtocol_Handler;

            return factory.CreateRepository();
        }

        /// <summary>
        /// With configuration mode on, the assemblies come only from BOAssemblies and subscribers
        /// to RequestImplAssemblies are ignored.
        /// </summary>
        private void RequestImplAssemblies_Handler(object sender, RequestImplAssembliesEventArgs e)
        {
            if (_useConfigRepositoryConfiguration)
            {
                //
                // Use BOAssemblies for data model loading
                //
                e.Assemblies = new Assembly[IceNetConfig.Settings.BOAssemblies.Count];
                for (var index = 0; index < IceNetConfig.Settings.BOAssemblies.Count; index++)
                {
                    e.Assemblies[index] = ReflectionUtils.LoadAssembly(
                        IceNetConfig.Settings.BOAssemblies[index]);
                }
                return;
            }

            // Without a subscriber, e.Assemblies is left as the factory supplied it.
            if (RequestImplAssemblies != null)
            {
                var args = new RequestImplAssembliesEventArgs();
                RequestImplAssemblies(this, args);
                e.Assemblies = args.Assemblies;
            }
        }

        /// <summary>
        /// Always runs in both modes: the file implementation factory is added whether or not the
        /// application supplies factories.
        /// </summary>
        void RequestImplFactories_Handler(object sender, RequestImplFactoriesEventArgs e)
        {
            //
            // Add file implementation factory with different behavior as handler adds (otherwise file content will be missing)
            //
            var extraFactory = IceNetSdk.GetFileImplFactory();

            IObjectImplFactory[] factories = null;
            if (RequestImplFactories != null)
            {
                var args = new RequestImplFactoriesEventArgs();
                RequestImplFactories(this, args);
                factories = args.Factories;
            }

            // The application's factories keep their order and the file factory is appended last;
            // for example two supplied factories give an array of three, with the file factory at
            // index 2.
            if (factories != null && factories.Length > 0)
            {
                e.Factories = new IObjectImplFactory[factories.Length + 1];
                Array.Copy(factories, e.Factories, factories.Length);
                e.Factories[factories.Length] = extraFactory;

            }
            else
            {
                // A null or empty result from subscribers yields only the file factory.
                e.Factories = new IObjectImplFactory[] { extraFactory };
            }
        }

        private void RequestVaultProtocol_Handler(object sender, RequestVaultProtocolEventArgs e)
        {
            // Configuration mode reads the vault protocol from config for the named vault of the
            // requesting repository.
            if (_useConfigRepositoryConfiguration)
            {
                e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
            }
            else
            {
                // Outside configuration mode a subscriber is required; without one, repository
                // creation fails with ArgumentException whenever a vault protocol is requested.
                if (RequestVaultProtocol == null)
                {
                    throw new ArgumentException("Event RequestVaultProtocol must be assigned in IceNetApplicationContext.");
                }
                // A fresh args object is passed to subscribers, so they never see or change the
                // factory's args directly.
                var args = new RequestVaultProtocolEventArgs(e.Repository, e.VaultName);
                RequestVaultProtocol(this, args);
                e.VaultProtocol = args.VaultProtocol;
            }
        }
    }
}
