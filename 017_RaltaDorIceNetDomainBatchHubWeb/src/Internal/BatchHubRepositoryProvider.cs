/*
 * Keeps one BatchHubRepositoryProvider per HTTP request in HttpContext.Items, and that provider
 * creates its database repository lazily. A repository is built from a factory configured with
 * BatchHub and IceNet settings and a fixed user name. Handlers on the factory supply
 * implementation assemblies, object factories and vault protocols. Building the factory throws
 * unless BatchHub is configured in Database mode. Mode and status calls are passed straight to the
 * SDK's repository factory.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Internal;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Internal
{
   public class BatchHubRepositoryProvider
   {
      /// <summary>
      /// Key under which the provider is stored in the request's Items, so every lookup in the same
      /// request returns the same instance.
      /// </summary>
      private const string c_key = "IceNet_BatchHubHttpApplication";
      /// <summary>
      /// Cached repository; null until Repository is first read, and again after
      /// DiscardCurrentRepository.
      /// </summary>
      internal IDatabaseRepository m_pRepository;

      public static BatchHubRepositoryProvider Current
      {
         [DebuggerHidden]
         get
         {
            // HttpContext.Current is null when code runs outside an HTTP request, for example on a
            // thread not tied to a request.
            HttpContext context = HttpContext.Current;
            if( context == null )
            {
               throw new ApplicationException( "BatchHubHttpApplication cannot be used outside an HTTP application." );
            }
            BatchHubRepositoryProvider provider = (BatchHubRepositoryProvider) context.Items[ c_key ];
            if( provider == null )
            {
               // The first access in a request creates and stores the provider; because Items
               // belongs to one request, the next request starts with a new provider.
               provider = new BatchHubRepositoryProvider();
               context.Items[ c_key ] = provider;
            }
            return provider;
         }
      }

      public IDatabaseRepository Repository
      {
         [DebuggerHidden]
         get
         {
            if( m_pRepository == null )
            {
               // Runs the full factory setup, including the Database mode check, so the first read
               // can throw ApplicationException.
               m_pRepository = CreateRepository();
            }
            return m_pRepository;
         }
      }

      public void DiscardCurrentRepository()
      {
         if(m_pRepository != null)
         {
            // Dropping the reference makes the next Repository read create a new repository; the
            // old object is not closed or disposed here.
            m_pRepository = null;
         }
      }

      [DebuggerHidden]
      [SuppressMessage( "Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter" )]
      public void SetRepositoryMode( RepositoryMode mode )
      {
         // Acts on the factory returned by the SDK, not on this provider's cached repository.
         IceNetSdk.GetRepositoryFactory().SetRepositoryMode( mode );
      }

      [DebuggerHidden]
      [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
      public void GetRepositoryStatus(
         out RepositoryMode mode,
         out DateTime databaseTimestamp,
         out DateTime runtimeTimestamp,
         out DateTime modelTimestamp,
         out DateTime configTimestamp )
      {
         IceNetSdk.GetRepositoryFactory().GetRepositoryStatus( out mode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp );
      }

      public static IDatabaseRepositoryFactory CreateRepositoryFactory()
      {
         // Checked first, so no factory is configured when BatchHub is not in Database mode.
         CheckDatabaseMode();
         IDatabaseRepositoryFactory factory = IceNetSdk.GetRepositoryFactory();
         factory.DatabaseService = BatchHubConfig.Settings.Database.Service;
         factory.DatabaseConnectionString = BatchHubConfig.Settings.Database.ConnectionString;
         factory.LicenseFilePath = IceNetConfig.Settings.LicensePath;
         // Every repository created through this factory uses this fixed user name.
         factory.UserName = "BatchHub";
         factory.RequestImplAssemblies += delegate( object sender, RequestImplAssembliesEventArgs e )
         {
            // Implementation types are taken from the assembly that contains BatchHubConstants.
            e.Assemblies = new[] { typeof( BatchHubConstants ).Assembly };
         };
         factory.RequestImplFactories += delegate( object sender, RequestImplFactoriesEventArgs e )
         {
            e.Factories = new IObjectImplFactory[] { IceNetSdk.GetFileImplFactory() };
         };
         factory.RequestVaultProtocol +=
            delegate( object sender, RequestVaultProtocolEventArgs e )
            {
               // The vault protocol is resolved from configuration using the requesting repository
               // and the vault name.
               e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig( e.Repository, e.VaultName );
            };
         return factory;
      }

      public static IDatabaseRepository CreateRepository()
      {
         // Each call configures a factory again, with the mode check and handler setup, before
         // creating a repository.
         return CreateRepositoryFactory().CreateRepository();
      }

      [DebuggerHidden]
      private static void CheckDatabaseMode()
      {
         if( BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database )
         {
            throw new ApplicationException( "BatchHubHttpApplication requires that BatchHub is configured in Database mode (<batchhub mode=\"Database\">)." );
         }
      }
   }
}
