/*
 * Runs the folders setup inside one repository transaction and reports success as a boolean. Any
 * exception yields false, and setup failures leave their details in sbMessages.
 */
using System.Text;

using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Folders.Setup
{
    public class InstallAction
    {
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
            {
                pRepository.ExecuteTransaction(delegate()
                {
                    var setup = new FoldersSetup(pRepository, sbMessages);
                    setup.Setup();

                });
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
