/*
 * Keeps one shared database repository for the process behind a counted access scope. Callers open
 * a scope with AccessRepository and dispose it, and the Repository getter builds the repository
 * lazily on first use inside an open scope. When the last scope closes, the cached instance is
 * dropped, so the next scope builds a fresh one. Building goes through CreateRepositoryFactory,
 * which requires Database mode and fills the SDK factory from BatchHub and IceNet configuration.
 */
using System;
using System.Reflection;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    public abstract class BatchHubApplication
    {
        /// <summary>
        /// Each instance stands for one increment of the access counter, so it is meant to be
        /// disposed once, usually by a using block.
        /// </summary>
        public class RepositoryServiceScope : IDisposable
        {
            public void Dispose()
            {
                EndAccessRepository();
            }
        }

        /// <summary>
        /// Number of open access scopes; the cached repository is kept only while this is above
        /// zero.
        /// </summary>
        internal static int s_repositoryAccessCounter = 0;
        internal static IDatabaseRepository s_pRepository = null;

        public static RepositoryServiceScope AccessRepository()
        {
            s_repositoryAccessCounter++;

            return new RepositoryServiceScope();
        }

        internal static void EndAccessRepository()
        {
            // Ending more scopes than were opened throws instead of letting the count go negative.
            if (s_repositoryAccessCounter == 0)
                throw new ApplicationException("Calling BatchHubApplication.EndAccessRepository() outside access scope.");

            s_repositoryAccessCounter--;

            // With two nested scopes the count goes from 2 to 1 and the repository stays cached;
            // closing the outer one reaches 0 and clears it.
            if (s_repositoryAccessCounter == 0)
            {
                s_pRepository = null;
            }
        }

        public static IDatabaseRepository Repository
        {
            get
            {
                if (s_repositoryAccessCounter == 0)
                    throw new ApplicationException("Repository is not available to be accessed. Use 'using (BatchHubApplication.AccessRepository()) {...}' to define the repository access scope.");

                // Created on first access in a scope, or again after DiscardCurrentRepository or
                // after all scopes closed.
                if (s_pRepository == null)
                {
                    s_pRepository = CreateRepository();
                }

                return s_pRepository;
            }
        }

        /// <summary>
        /// Clears the cache without touching the counter, so the next Repository read in an open
        /// scope builds a new instance.
        /// </summary>
        public static void DiscardCurrentRepository()
        {
            s_pRepository = null;
        }

        public static string IceNetUserName => "BatchHub";

        public void SetRepositoryMode(RepositoryMode mode)
        {
            IceNetSdk.GetRepositoryFactory().SetRepositoryMode(mode);
        }

        public void GetRepositoryStatus(out RepositoryMode mode, out DateTime databaseTimestamp,
            out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            IceNetSdk.GetRepositoryFactory().GetRepositoryStatus(out mode, out databaseTimestamp, out runtimeTimestamp,
                out modelTimestamp, out configTimestamp);
        }

        public static IDatabaseRepositoryFactory CreateRepositoryFactory()
        {            
            // Throws before any factory setting is changed when the mode is not Database.
            CheckDatabaseMode();

            var pFactory = IceNetSdk.GetRepositoryFactory();

            pFactory.DatabaseService = XmlConfigBase<BatchHubConfig>.Settings.Database.Service;
            pFactory.DatabaseConnectionString = XmlConfigBase<BatchHubConfig>.Settings.Database.ConnectionString;
            pFactory.LicenseFilePath = IceNetConfig.Settings.LicensePath;
            pFactory.UserName = IceNetUserName;
                                                     
            // The factory raises these events to ask which implementation assemblies,
            // implementation factories and vault protocol to use; each handler fills in the event
            // arguments.
            pFactory.RequestImplAssemblies += (sender, e) =>
            {
                e.Assemblies =
                [
                    typeof(BatchHubConstants).Assembly
                ];
            };

            pFactory.RequestImplFactories += (sender, e) =>
            {
                e.Factories =
                [
                    IceNetSdk.GetFileImplFactory()
                ];
            };

            pFactory.RequestVaultProtocol += (sender, e) =>
            {
                e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
            };

            return pFactory;
        }

        /// <summary>
        /// Each call configures a factory and builds a new repository; the Repository getter is the
        /// cached path.
        /// </summary>
        public static IDatabaseRepository CreateRepository()
        {
            return CreateRepositoryFactory().CreateRepository();
        }

        private static void CheckDatabaseMode()
        {
            if (XmlConfigBase<BatchHubConfig>.Settings.Mode != BatchHubConfig.ServiceMode.Database)
                throw new ApplicationException("BatchHubApplication requires that BatchHub is configured in Database mode (<batchhub mode=\"Database\">).");
        }
    }
}
