/*
 * Creates database repositories through the SDK repository factory and checks a repository's mode
 * before BatchHub is installed. CreateRepository sets every factory input before the factory's
 * CreateRepository is called, and takes the license path from the global IceNet settings.
 * CheckRepositoryModeDesign reads the repository status and accepts only Design mode.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Command.Utils
{
    public static class RepositoryUtils
    {
        internal static IDatabaseRepository CreateRepository(string dbService, string connectionString)
        {
            IDatabaseRepositoryFactory RepositoryFactory = IceNetSdk.GetRepositoryFactory();
            RepositoryFactory.DatabaseService = dbService;
            RepositoryFactory.DatabaseConnectionString = connectionString;
            RepositoryFactory.LicenseFilePath = IceNetConfig.Settings.LicensePath;

            // The factory always gets the fixed user name "Administrator", whoever calls this
            // method.
            RepositoryFactory.UserName = "Administrator";
            // When the factory asks for implementation assemblies, the handler answers with one
            // assembly, the one holding BatchHubConstants. This replaces any list already in the
            // event arguments.
            RepositoryFactory.RequestImplAssemblies += (s, e) => 
            {
                e.Assemblies = new System.Reflection.Assembly[] { typeof(BatchHubConstants).Assembly };
            };

            return RepositoryFactory.CreateRepository();
        }

        internal static void CheckRepositoryModeDesign(IDatabaseRepository pRepository)
        {
            RepositoryMode eMode;
            DateTime lostConnectionDate;
            DateTime onlineDate;
            DateTime dataLossDate;
            DateTime offlineDate;

            // Only the mode is checked. The four dates are returned through out parameters and
            // then ignored.
            RepositoryModeUtils.GetRepositoryStatus(pRepository, out eMode, out lostConnectionDate, out onlineDate, out dataLossDate, out offlineDate);

            if (eMode != RepositoryMode.Design)
            {
                throw new ApplicationException("Repository must be in Design mode to install BatchHub.");
            }
        }
    }
}
