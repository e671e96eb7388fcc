/*
 * Builds database repositories for BatchHub from BatchHubConfig settings. CreateRepository
 * delegates to CreateRepositoryFactory, and the user name defaults to "BatchHub". The factory
 * method throws ApplicationException unless BatchHub is in Database mode. It then fills an SDK
 * repository factory with the BatchHub database service and connection string, the global license
 * path and the user name. It subscribes handlers that supply implementation assemblies, the file
 * object factory and a vault protocol from configuration when the factory requests them. The
 * engine assembly is optional: if it is not found, no implementation assemblies are supplied.
 */
using System;
using System.Reflection;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub
{
    public static class BatchHubRepositoryFactory
    {
        #region CreateRepository
        public static IDatabaseRepository CreateRepository()
        {
            return CreateRepository("BatchHub");
        }

        public static IDatabaseRepository CreateRepository(string userName)
        {
            return BatchHubRepositoryFactory.CreateRepositoryFactory(userName).CreateRepository();
        }
        #endregion

        #region CreateRepositoryFactory
        public static IDatabaseRepositoryFactory CreateRepositoryFactory()
        {
            return CreateRepositoryFactory("BatchHub");
        }

        public static IDatabaseRepositoryFactory CreateRepositoryFactory(string userName)
        {

            if (BatchHubConfig.Settings.Mode != BatchHubConfig.ServiceMode.Database)
            {
                throw new ApplicationException("Creating a BatchHub Repository requires that BatchHub " +
                    "is configured in Database mode (<batchhub mode=\"Database\">).");
            }


            IDatabaseRepositoryFactory repFactory = IceNetSdk.GetRepositoryFactory();
            repFactory.DatabaseService = BatchHubConfig.Settings.Database.Service;
            repFactory.DatabaseConnectionString = BatchHubConfig.Settings.Database.ConnectionString;
            repFactory.LicenseFilePath = IceNetConfig.Settings.LicensePath;
            repFactory.UserName = userName;

            // install assemblies
            repFactory.RequestImplAssemblies += delegate(object sender, RequestImplAssembliesEventArgs e)
            {
                // This runs each time the factory raises the event, so the engine assembly is
                // looked up on every request rather than once.
                e.Assemblies = GetEnabledAssemblies();
            };        

            // install factories
            repFactory.RequestImplFactories += delegate(object sender, RequestImplFactoriesEventArgs e)
            {
                e.Factories = new IObjectImplFactory[]{
                    IceNetSdk.GetFileImplFactory(),
                };
            };

            // install vault access
            repFactory.RequestVaultProtocol += delegate(object sender, RequestVaultProtocolEventArgs e)
            {
                // The vault protocol is resolved from configuration using the vault name carried
                // by the request.
                e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(
                    e.Repository, e.VaultName);
            };

            return repFactory;
        }

        private static Assembly[] GetEnabledAssemblies()
        {
            Assembly batchHubImplAssembly = null;
            // Only FileNotFoundException is caught, so a missing engine assembly yields an empty
            // array while other load failures propagate to the factory.
            try
            {
                batchHubImplAssembly = ReflectionUtils.LoadAssembly(
                    "RaltaDor.IceNet.Domain.BatchHub.Engine");
            }
            catch (System.IO.FileNotFoundException)
            {
            }

            if (batchHubImplAssembly == null)
            {
                return new Assembly[0]; 
            }

            return new Assembly[]{batchHubImplAssembly};
        }
        #endregion
    }
}
