using System;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub
{
	#region Application

	/// <summary>
	/// Provides access functions to the BatchHub.
	/// </summary>
	/// <remarks>
	/// Obtains the necessary configuration settings from the BatchHub configuration settings.
	/// </remarks>
	public abstract class BatchHubApplication
	{
		/// <summary>
		/// Shared by every thread and caller; access is guarded by s_syncRoot. Each AccessRepository
		/// call must be matched by one scope Dispose.
		/// </summary>
		internal static int								s_repositoryAccessCounter = 0;											// multi-level nested access count
		internal	static IDatabaseRepository			s_pRepository;															// the current instance of IDatabaseRepository
		private static readonly object					s_syncRoot = new object();												// guards counter and repository

		/// <summary>
		/// Opens a nested access scope. Only the counter changes here; the repository itself is
		/// created lazily on the first Repository read inside the scope.
		/// </summary>
		public static RepositoryServiceScope AccessRepository()
		{
			lock (s_syncRoot)
			{
				s_repositoryAccessCounter++;
			}
			return new RepositoryServiceScope();
		}
    
		/// <summary>
		/// Closing the outermost scope (counter back to 0) drops the cached repository, so the next
		/// scope gets a fresh instance. An unmatched call throws rather than letting the counter go
		/// negative.
		/// </summary>
		internal static void EndAccessRepository()
		{
			lock (s_syncRoot)
			{
			if (s_repositoryAccessCounter == 0)
			{
				throw new ApplicationException("Calling BatchHubApplication.EndAccessRepository() outside access scope.");
			}
			s_repositoryAccessCounter--;
			if (s_repositoryAccessCounter == 0)
			{
				// The reference is only dropped here, not closed.
				s_pRepository = null;
			}
			}
		}

		/// <summary>
		/// Valid only inside an access scope. Nested scopes share one instance, created on first
		/// use and kept until the outermost scope ends.
		/// </summary>
		public static IDatabaseRepository Repository
		{
			get 
			{
				lock (s_syncRoot)
				{
				if (s_repositoryAccessCounter == 0)
				{
					throw new ApplicationException("Repository is not available to be accessed. Use 'using (BatchHubApplication.AccessRepository()) {...}' to define the repository access scope.");
				}
				if (s_pRepository == null)
				{
					s_pRepository = CreateRepository();
				}
				return s_pRepository;
				}
			}
		}

	    /// <summary>
	    /// Drops the cached instance without touching the counter, so the next Repository read
	    /// inside the same scope builds a new one.
	    /// </summary>
	    public static void DiscardCurrentRepository()
	    {
            if (s_pRepository != null) s_pRepository = null; // next calls to _Repository will create a new instance and release the one that has been discarded.
        }

		public static string IceNetUserName => "BatchHub";

		public void SetRepositoryMode(RepositoryMode mode)
	    {
	        IceNetSdk.GetRepositoryFactory().SetRepositoryMode(mode);	        
	    }
    
	    public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, 
		    out DateTime modelTimestamp, out DateTime configTimestamp)
	    {
		    IceNetSdk.GetRepositoryFactory().GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp);
	    }
    
	    /// <summary>
	    /// Throws unless the configuration is in Database mode. The settings and event handlers are
	    /// applied to the factory returned by IceNetSdk.GetRepositoryFactory().
	    /// </summary>
	    public static IDatabaseRepositoryFactory CreateRepositoryFactory()
		{         
			CheckDatabaseMode();

			var pDatabaseFactory = IceNetSdk.GetRepositoryFactory();
        
			// access repository database configuration
			pDatabaseFactory.DatabaseService = BatchHubConfig.Settings.Database.Service;
			pDatabaseFactory.DatabaseConnectionString = BatchHubConfig.Settings.Database.ConnectionString;
			pDatabaseFactory.LicenseFilePath = IceNetConfig.Settings.LicensePath;

			// User Name
			pDatabaseFactory.UserName = IceNetUserName;

			// Event Handlers
			pDatabaseFactory.RequestImplAssemblies += (sender,e) =>
			{
				e.Assemblies = new[] { typeof(BatchHubConstants).Assembly } ;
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
				throw new ApplicationException("BatchHubApplication requires that BatchHub is configured in Database mode (<batchhub mode=\"Database\">).");
		}
    
		#region RepositoryServiceScope
		/// <summary>
		/// Defines the “Scope” Pattern used for BatchHubApplication.Repository access.
		/// </summary>
		public class RepositoryServiceScope : IDisposable
		{
			/// <summary>
			/// This method provides a proper way to close the irregular scope in a dispose pattern. Necessary to avoid unexpected application ends.
			/// It will automatically called by the using statement at destruction of the scope object.
			/// </summary>
			public void Dispose ()
			{
				EndAccessRepository ();
			}
		}
		#endregion        
	}
	#endregion
}
