/*
 * Installs the subscription model. Setup logs progress and calls InstallModel, which loads an XML
 * model embedded in this assembly and passes its Model element to a model updater bound to the
 * repository. Failures are logged with their stack trace and rethrown, so the caller decides the
 * outcome.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.Setup
{
    public class SubscriptionSetup : SetupBase
    {
        public SubscriptionSetup(IDatabaseRepository pRepository, StringBuilder sbMessages)
		: base(pRepository, sbMessages)
		{
		}            

        public void Setup()
		{
			Log("Starting Subscription installation...");
			try
			{
				Log("Installing Subscription model...");				
				this.InstallModel();                	
			}
			catch (Exception e)
			{
				Log(e.Message);
				Log("------------");
				Log(e.StackTrace);
				// A bare rethrow keeps the original stack, so InstallAction still sees the failure
				// and returns false.
				throw;
			}
			Log("...done.");
		}      

        private void InstallModel()
		{
			XmlDocument xd = ReflectionUtils.GetXmlResource(typeof(SubscriptionSetup).Assembly, "RaltaDor.IceNet.Domain.Subscription.ModelXml.IceNet.Subscription.icemodel");
			RaltaDor.IceNet.Core.Xml.IXmlModelUpdater updater = XmlFactory.CreateModelUpdater(Repository);
			// If the document root has no Model child, the XmlElement indexer yields null.
			updater.UpdateModel(xd.DocumentElement["Model"]);			
		}
    }
}
