/*
 * Installs the notification data model into a repository. It loads an embedded model XML resource
 * from the assembly that defines NotificationConfig and passes that document's Model element to a
 * model updater. Progress is logged through the base class, and on failure the exception's message
 * and stack trace are logged too.
 */
using System;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Domain.Notification.Implementation;

namespace RaltaDor.IceNet.Domain.Notification.Setup
{
    public class NotificationSetup : RaltaDor.IceNet.Sdk.Utils.SetupBase
    {
        public NotificationSetup(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository, StringBuilder sbMessages)
          : base(pRepository, sbMessages)
        {
        }

        public void Setup()
        {
            this.Log("Starting Notification installation...");
            try
            {
                this.Log("Installing Notification model...");
                this.InstallModel();
            }
            catch (Exception ex)
            {
                this.Log(ex.Message);
                this.Log("------------");
                this.Log(ex.StackTrace);
                // Rethrowing lets InstallAction catch the failure and return false.
                throw;
            }
            this.Log("...done.");
        }

        private void InstallModel()
        {
            XmlDocument xmlResource = RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.GetXmlResource(typeof(NotificationConfig).Assembly, "RaltaDor.IceNet.Domain.Notification.ModelXml.IceNet.Notification.icemodel");
            // Only the Model child element of the resource's root element is passed to the model
            // updater.
            RaltaDor.IceNet.Sdk.Xml.XmlFactory.CreateModelUpdater((RaltaDor.IceNet.Core.Model.IRepository)this.Repository).UpdateModel(xmlResource.DocumentElement["Model"]);
        }
    }
}
