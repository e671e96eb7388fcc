/*
 * Installs the lifecycle model and its configuration folder into a database repository, logging
 * progress to the message buffer held by the base class. Setup runs the model step before the
 * folder step. On any failure it logs the message and stack trace, then rethrows so that the
 * caller, such as InstallAction inside its transaction, sees the error.
 */
using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Lifecycle.Setup
{
    public class LifecycleSetup : SetupBase
    {
        #region Constructors

        public LifecycleSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
            : base(pRepository, sbMessages)
        {
        }

        #endregion

        #region Methods

        public void Setup()
        {
            Log("Starting Lifecycle installation...");

            try
            {
                Log("Installing Lifecycle model...");
                Step_ModelInstall();

                Log("Installing Lifecycle folders...");
                Step_FolderInstall();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                Log("------------");
                Log(ex.StackTrace);

                // The bare throw keeps the original stack trace after the details are logged.
                throw;
            }

            Log("...done.");
        }

        private void Step_ModelInstall()
        {
            // The model definition is an XML resource embedded in the assembly that contains
            // LifecycleConstants. Only its Model child element is passed to the model updater.
            System.Xml.XmlDocument schemaXml = ReflectionUtils.GetXmlResource(typeof(LifecycleConstants).Assembly, "RaltaDor.IceNet.Domain.Lifecycle.ModelXml.IceNet.Lifecycle.icemodel");
            XmlFactory.CreateModelUpdater(Repository).UpdateModel(schemaXml.DocumentElement["Model"]);
        }

        private void Step_FolderInstall()
        {
            IFolder octConfigFolder;
            // The folder is created under the config root only when no folder has that key yet, so
            // running setup again reuses the existing folder.
            if (Repository.TryGetFolderByKey("Config.IceNet.Lifecycle", out octConfigFolder) == false)
            {
                octConfigFolder = ConfigUtils.GetOrCreateConfigRootFolder(Repository).CreateChild("Config.IceNet.Lifecycle", "");
                octConfigFolder.AddKey("Config.IceNet.Lifecycle");
            }

            // Called whether the folder was just created or already existed.
            ConfigUtils.UpdatedConfig(Repository);
        }

        #endregion
    }
}
