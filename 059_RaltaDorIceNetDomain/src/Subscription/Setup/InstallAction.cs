/*
 * Runs the subscription setup inside a repository transaction and reports the outcome as a bool
 * rather than letting exceptions escape.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using System;
using System.Text;

namespace RaltaDor.IceNet.Domain.Subscription.Setup
{
    public class InstallAction
    {
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
			{
				pRepository.ExecuteTransaction(delegate () {
					SubscriptionSetup setup = new SubscriptionSetup(pRepository, sbMessages);
					setup.Setup();
				});
			}
			catch (Exception)
			{                
				// Any exception is swallowed here; Setup has already logged its message and stack
				// trace before rethrowing.
				return false;
			}  

			return true;
        }
    }
}
