using System;
using System.Web;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.BatchHub.Web.Internal
{
    /// <summary>
	/// The handler manages the access to the <see cref="IceNetHttpApplication.Repository"/>.
	/// </summary>
    public class BatchHubRepositoryProvider
    {
        /// <summary>
        /// The provider is stored in HttpContext.Items, so it lives for a single request and each
        /// request gets its own repository.
        /// </summary>
        const string c_key = "IceNet_BatchHubHttpApplication";
        internal IDatabaseRepository m_pRepository;

        /// <summary>
        /// Initializes the <see cref="BatchHubHttpApplication"/>.
        /// </summary>
        public BatchHubRepositoryProvider() { }

        /// <summary>
        /// Returns the instance of the <see cref="BatchHubRepositoryProvider"/> used for the current (HTTP) request.
        /// </summary>
        /// <remarks>
        /// The instance is stored in the items of the current HTTP context under the key '<b>IceNet_BatchHubHttpApplication</b>'.
        /// </remarks>
        public static BatchHubRepositoryProvider Current
        {
            get
            {
                // Works only while an HTTP request is being served, for example not from
                // background threads.
                if (HttpContext.Current == null)
                    throw new ApplicationException("BatchHubHttpApplication cannot be used outside an HTTP application.");

                BatchHubRepositoryProvider repProvider = (BatchHubRepositoryProvider)HttpContext.Current.Items[c_key];
                if (repProvider == null)
                {
                    repProvider = new BatchHubRepositoryProvider();
                    HttpContext.Current.Items[c_key] = repProvider;
                }

                return repProvider;
            }
        }

        /// <summary>
        /// Returns the instance of <see cref="IDatabaseRepository"/> used for the current (HTTP) session.
        /// </summary>
        /// <remarks>
        /// A new instance of <see cref="IDatabaseRepository"/> is created if it doesn't exist yet.
        /// </remarks>
        public IDatabaseRepository Repository
        {

            // Lazily creates one repository per provider, which means one per request. It is never
            // closed here.
            get
            {
                if (m_pRepository == null)
                     m_pRepository = CreateRepository();
                return m_pRepository;
            }

        }

        /// <summary>
        /// Discards the current instance of <see cref="IDatabaseRepository"/> used by this handler.
        /// </summary>
        public void DiscardCurrentRepository()
        {
            // Only drops the reference; the next Repository read creates a new instance.
            if (m_pRepository != null) m_pRepository = null; // next calls to _Repository will create a new instance and release the one that has been discarded.
        }

        /// <summary>
        /// Sets the mode of the <see cref="IDatabaseRepository"/>.
        /// </summary>
        /// <remarks>This method affects all instances of repositories!</remarks>
        public void SetRepositoryMode(RepositoryMode mode)
        {
            // The factory returned by IceNetSdk is affected, not just this provider's repository.
            IceNetSdk.GetRepositoryFactory().SetRepositoryMode(mode);
        }

        /// <summary>
        /// Returns the repository mode and the timestamps of various system elements.
        /// </summary>
        public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, 
            out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            IceNetSdk.GetRepositoryFactory().GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDatabaseRepositoryFactory"/> and sets the repository settings.
        /// </summary>
        public static IDatabaseRepositoryFactory CreateRepositoryFactory()
		{         
			// Like BatchHubApplication.CreateRepositoryFactory, but the user name is hard-coded
			// rather than read from IceNetUserName.
			CheckDatabaseMode();

			var pDatabaseFactory = IceNetSdk.GetRepositoryFactory();
        
			// access repository database configuration
			pDatabaseFactory.DatabaseService = BatchHubConfig.Settings.Database.Service;
			pDatabaseFactory.DatabaseConnectionString = BatchHubConfig.Settings.Database.ConnectionString;
			pDatabaseFactory.LicenseFilePath = IceNetConfig.Settings.LicensePath;

			// User Name
			pDatabaseFactory.UserName = "BatchHub";

			// Event Handlers
			pDatabaseFactory.RequestImplAssemblies += (sender,e) =>
			{
				e.Assemblies = new[] { typeof(BatchHubConstants).Assembly} ;
			};
			pDatabaseFactory.RequestImplFactories += (sender,e) =>
			{
				e.Factories = new IObjectImplFactory[] { IceNetSdk.GetFileImplFactory() };
			};
			pDatabaseFactory.RequestVaultProtocol += (sender,e) =>
			{
				e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
			};

			return pDatabaseFactory;
		}
    
		/// <summary>
		/// Creates an unmanaged IDatabaseRepository instance.
		/// </summary>
		/// <returns>An open IDatabaseRepository (the object needs to be explicitly closed after use).</returns>
		public static IDatabaseRepository CreateRepository()
		{
			return CreateRepositoryFactory().CreateRepository();
		}

		private static void CheckDatabaseMode()
		{
			if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
				throw new ApplicationException("BatchHubHttpApplication requires that BatchHub is configured in Database mode (<batchhub mode=\"Database\">).");
		}    
    }
}
