/*
 * Installs the unit-of-measure data model from an embedded XML resource, then makes sure its
 * configuration folder exists and holds standard data. Each stage is logged through the base
 * class, and the model step runs before the folder step.
 */
using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using System.Text;
using System;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Setup
{
    public class UnitOfMeasureSetup : SetupBase
    {
        public UnitOfMeasureSetup(IDatabaseRepository pRepository, StringBuilder sbMessages) : base(pRepository, sbMessages) { }

        public void Setup()
        {
            Log("Starting UnitOfMeasure installation...");
            try
            {
                Log("Installing UnitOfMeasure model...");
                InstallModel();

                Log("Installing UnitOfMeasure folders...");
                InstallConfigFolders();
            }
            catch (Exception lvException)
            {
                Log(lvException.Message);
                Log("------------");
                Log(lvException.StackTrace);
                // Rethrowing after logging keeps the original stack trace and lets a caller such
                // as InstallAction see the failure.
                throw;
            }
            Log("...done.");
        }

        private void InstallModel()
        {
            var lvDocument = ReflectionUtils.GetXmlResource(typeof(UnitOfMeasureConstants).Assembly, "RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.icemodel");
            var lvModelUpdater = XmlFactory.CreateModelUpdater(Repository);
            lvModelUpdater.UpdateModel(lvDocument.DocumentElement["Model"]);
        }

        private void InstallConfigFolders()
        {
            // The folder also serves as a marker: standard data is imported only when the folder
            // is first created, so later runs skip the import, while the config update below runs
            // every time.
            if (!Repository.TryGetFolderByKey("Config.IceNet.UnitOfMeasure", out IFolder lvFolderUOM))
            {
                var lvFolderConfig = ConfigUtils.GetOrCreateConfigRootFolder(Repository);

                lvFolderUOM = lvFolderConfig.CreateChild("Config.IceNet.UnitOfMeasure", "");
                // Adding the key that the lookup above uses is what lets later runs find this
                // folder.
                lvFolderUOM.AddKey("Config.IceNet.UnitOfMeasure");

                UnitOfMeasureUtils.ImportStandardData(Repository, lvFolderUOM);
            }

            ConfigUtils.UpdatedConfig(Repository);
        }
    }
}
