/*
 * Runs the unit-of-measure setup through the repository's ExecuteTransaction and turns the outcome
 * into a boolean, so exceptions do not reach the caller.
 */
using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.Setup
{
    public class InstallAction
    {
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
            {
                pRepository.ExecuteTransaction(delegate
                {
                    UnitOfMeasureSetup lvUnitOfMeasureSetup = new UnitOfMeasureSetup(pRepository, sbMessages);
                    lvUnitOfMeasureSetup.Setup();
                });
            }
            catch (Exception)
            {
                // Any exception gives false with no detail here; the only record of the cause is
                // whatever Setup logged into sbMessages.
                return false;
            }
            return true;
        }
    }
}
