/*
 * Runs the lifecycle setup inside one repository transaction and reports the outcome as a bool
 * instead of letting exceptions reach the caller. Messages that LifecycleSetup writes go into
 * sbMessages whether or not it succeeds.
 */
using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.Setup
{
    public class InstallAction
    {
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
            {
                pRepository.ExecuteTransaction(delegate
                {
                    LifecycleSetup octLifecycleSetup = new LifecycleSetup(pRepository, sbMessages);
                    octLifecycleSetup.Setup();
                });
            }
            catch (Exception)
            {
                // Any exception becomes false, including the one that LifecycleSetup.Setup
                // rethrows after logging; the exception object itself is dropped.
                return false;            
            }
            return true;
        }
    }
}
