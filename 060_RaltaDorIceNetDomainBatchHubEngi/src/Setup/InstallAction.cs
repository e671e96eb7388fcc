/*
 * Installs or brings up to date the BatchHub database content in one repository transaction,
 * writing progress lines into a caller-supplied StringBuilder. Install runs the steps in a fixed
 * order: user management and platform setup, scheduling extensions, the BatchHub user, the model,
 * the attachments vault, the engine config, then the job and worker folders. The user, vault,
 * folder and config steps first look up what they need by name or key and create it only when it
 * is missing, so a repeat run keeps those existing items. A failure shows up as a false return,
 * with the exception text appended to the messages.
 */
using System;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
    public class InstallAction
    {
        public InstallAction()
        {
        }

        /// <summary>
        /// Returns true only when the whole transaction delegate finishes without throwing. The
        /// StringBuilder is written before the try block, so a null one throws to the caller
        /// instead of producing a false return.
        /// </summary>
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            sbMessages.AppendLine("Starting BatchHub install...");
            try
            {
                // Every step runs inside one ExecuteTransaction delegate, so an exception from any
                // step leaves the later steps unrun and reaches the catch below.
                pRepository.ExecuteTransaction(delegate ()
                {
                    sbMessages.AppendLine("=== Installing user management and basic platform setup...");
                    InstallIceUserManagement(pRepository, sbMessages);
                    InstallIcePlatform(pRepository, sbMessages);

                    sbMessages.AppendLine("=== Installing scheduling extensions...");
                    SchedulingExtensionsSetup(pRepository, sbMessages);

                    sbMessages.AppendLine("=== Installing users...");
                    UserSetup(pRepository, sbMessages);

                    sbMessages.AppendLine("=== Installing model...");
                    ModelSetup(pRepository, sbMessages);

                    sbMessages.AppendLine("=== Installing vaults...");
                    VaultSetup(pRepository);

                    // Runs after VaultSetup because the config object it creates names
                    // IceNet.BatchHub.Attachments as its default vault.
                    sbMessages.AppendLine("=== Installing configs...");
                    ConfigSetup(pRepository);

                    sbMessages.AppendLine("=== Installing folders...");
                    FolderSetup(pRepository, sbMessages);

                    sbMessages.AppendLine("=== Installing objects...");
                    ObjectSetup(pRepository);

                    sbMessages.AppendLine("=== Installing profiles...");
                    ProfileSetup(pRepository);
                });
            }
            catch (Exception e)
            {
                // The message, a separator line and the stack trace go into the same buffer as the
                // progress lines, and the exception is not rethrown.
                sbMessages.AppendLine(e.Message);
                sbMessages.AppendLine("------------");
                sbMessages.AppendLine(e.StackTrace);
                return false;
            }

            sbMessages.AppendLine("...done.");
            return true;
        }

        private void InstallIceUserManagement(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            new UserManagement.Setup.UserManagementSetup(pRepository, sbMessages).Setup();
        }

        private void InstallIcePlatform(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            new Platform.Setup.PlatformSetup(pRepository, sbMessages)
            {
                SkipDomainSetups = true
            }.Setup();
        }

        private void SchedulingExtensionsSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            // The query specification receives the message buffer and supplies its own parameters
            // for ExecuteQuery.
            var query = new InstallExtensionQuerySpecification(sbMessages);
            pRepository.ExecuteQuery(query, query.GetParameters());
        }

        private void UserSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            const string userName = "BatchHub";
            // The name is checked first; when the user is missing it is created with empty strings
            // for all four remaining arguments.
            if (!DatabaseUtils.ExistsUserName(pRepository, userName))
                pRepository.CreateUser(userName, "", "", "", "");
        }

        private void ModelSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            // The updater compares the IceNet.BatchHub model package recorded in the database with
            // the one embedded under this assembly's ModelXml resources, and its flags choose one
            // of three paths.
            var pUpdater = new Sdk.Model.Update.Updater(pRepository, "IceNet.BatchHub", typeof(InstallAction).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.ModelXml");
            // Not installed: the full model is imported from the embedded .icemodel resource,
            // using the Model child of its root element. The null-forgiving operator means a
            // missing Model element is not checked here.
            if (!pUpdater.IsInstalled)
            {
                sbMessages.AppendLine("Importing Model [" + pUpdater.SoftwarePackageVersion + "]...");
                var pModelUpdater = XmlFactory.CreateModelUpdater(pRepository);
                pModelUpdater.UseAdvancedAnalysis = true;
                pModelUpdater.UpdateModel(new XmlElement[] {
                    ReflectionUtils.GetXmlResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.ModelXml.IceNet.BatchHub.icemodel").DocumentElement["Model"]! });
                sbMessages.AppendLine("Model successfully imported.");
            }
            else if (!pUpdater.IsUpToDate)
            {
                // Installed but not up to date: both versions are logged, then Update is called on
                // the same updater instead of running a fresh import.
                sbMessages.AppendLine("Model Database Version: [" + pUpdater.DatabasePackageVersion + "]");
                sbMessages.AppendLine("Model Software Version: [" + pUpdater.SoftwarePackageVersion + "]");
                sbMessages.AppendLine("Updating Model...");
                pUpdater.Update();
                sbMessages.AppendLine("Model successfully updated.");
            }
            else
                sbMessages.AppendLine("Model is up-to-date: [" + pUpdater.DatabasePackageVersion + "] - no update necessary.");
        }

        private void VaultSetup(IDatabaseRepository pRepository)
        {
            if (!DatabaseUtils.ExistsVaultName(pRepository, "IceNet.BatchHub.Attachments"))
                pRepository.CreateVault("IceNet.BatchHub.Attachments", "BatchHub Attachments", "", VaultType.DatabaseVault);
        }

        private void ConfigSetup(IDatabaseRepository pRepository)
        {
            // Builds the chain root, then Config, then BatchHubEngineConfig, finding each folder
            // by key. QueueModelImporter later fetches the folder keyed
            // Config.IceNet.BatchHub.Engine and creates queue configs in it.
            var pConfigsFolder = GetOrCreateFolder(pRepository, "Config", "Config", pRepository.RootFolder);
            var pBatchHubEngineConfigFolder = GetOrCreateFolder(pRepository, "BatchHubEngineConfig", "Config.IceNet.BatchHub.Engine", pConfigsFolder);

            BusinessObjects.IBatchHubEngineConfig pBatchHubEngineConfig;
            // The same key string is used for the folder and for the config object, but they are
            // looked up by separate calls: TryGetFolderByKey for the folder and TryGetByKey for
            // the object.
            if (!pRepository.TryGetByKey("Config.IceNet.BatchHub.Engine", out pBatchHubEngineConfig))
            {
                pBatchHubEngineConfig = pRepository.GetObjTypeByName("IceNet.BatchHub.BatchHubEngineConfig").Create<BusinessObjects.IBatchHubEngineConfig>(pBatchHubEngineConfigFolder, "BatchHubEngineConfig", "");
                pBatchHubEngineConfig.DefaultVault = "IceNet.BatchHub.Attachments";
                pBatchHubEngineConfig.AddKey("Config.IceNet.BatchHub.Engine");
            }
        }

        private void FolderSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            GetOrCreateFolder(pRepository, "BatchHub.Jobs", "IceNet.BatchHub.Jobs", pRepository.RootFolder);
            GetOrCreateFolder(pRepository, "BatchHub.Workers", "IceNet.BatchHub.Workers", pRepository.RootFolder);
        }

        /// <summary>
        /// Lookup is by key across the whole repository, not by name under pParent. If the key
        /// already exists, that folder is returned even when it sits elsewhere, and pParent is used
        /// only when a folder has to be created.
        /// </summary>
        private IFolder GetOrCreateFolder(IRepository pRepository, string name, string key, IFolder pParent)
        {
            IFolder pFolder;
            if (!pRepository.TryGetFolderByKey(key, out pFolder))
            {
                pFolder = pParent.CreateChild(name, "");
                pFolder.AddKey(key);
            }
        
            return pFolder;
        }

        private void ObjectSetup(IDatabaseRepository pRepository)
        {
        }

        private void ProfileSetup(IDatabaseRepository pRepository)
        {
        }

        private IProfile GetOrCreateProfile(IDatabaseRepository pRepository, string name, string description)
        {
            IProfile pProfile;
            if (!pRepository.TryGetProfileByName(name, out pProfile))
            {
                pProfile = pRepository.CreateProfile(name, description);
            }

            return pProfile;
        }
    }
}
