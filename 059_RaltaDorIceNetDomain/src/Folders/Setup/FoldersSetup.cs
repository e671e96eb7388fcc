/*
 * Installs the folders object model by loading the embedded IceNet.Folders.icemodel XML and
 * passing its Model element to the repository's model updater. Progress is logged into the shared
 * message buffer.
 */
using System;
using System.Text;
using System.Xml;
using System.Reflection;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Folders.Setup
{
    public class FoldersSetup : SetupBase
    {
        public FoldersSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
            : base(pRepository, sbMessages)
        {
        }

        public void Setup()
        {
            Log("Starting Folders installation...");
            try
            {
                Log("Installing Folders model...");
                SetupModelIceNetFolders();

            }
            catch (Exception ex)
            {
                Log(ex.Message);
                Log("------------");
                Log(ex.StackTrace);

                // After the message and the stack trace are logged, the exception is rethrown with
                // its original stack, so InstallAction sees the failure.
                throw;
            }
            Log("...done.");
        }

        void SetupModelIceNetFolders()
        {
            XmlDocument xml = ReflectionUtils.GetXmlResource(typeof(FoldersSetup).Assembly, "RaltaDor.IceNet.Domain.Folders.ModelXml.IceNet.Folders.icemodel");
            RaltaDor.IceNet.Core.Xml.IXmlModelUpdater updater = XmlFactory.CreateModelUpdater(Repository);
            // Reads the Model child element of the document's root element.
            updater.UpdateModel(xml.DocumentElement["Model"]);
        }
    }
}
