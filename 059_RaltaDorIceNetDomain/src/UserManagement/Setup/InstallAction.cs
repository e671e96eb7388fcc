/*
 * Runs the user management setup inside the delegate passed to the repository's ExecuteTransaction
 * and reports the outcome as a boolean.
 */
using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.UserManagement.Setup
{
    /// <summary>
    /// Class containing IceNet install actions for <see cref="UserManagementConfig"/>
    /// </summary>
    public class InstallAction
    {
        #region Methods

        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
            {
                pRepository.ExecuteTransaction(delegate
                {
                    UserManagementSetup lUserManagementSetup = new UserManagementSetup(pRepository, sbMessages);
                    lUserManagementSetup.Setup();
                });
                return true;
            }
            catch (Exception)
            {
                // Any exception, including the one Setup rethrows after logging, ends here, so the
                // caller gets only false and the cause is left in what Setup logged.
                return false;
            }
        }

        #endregion  
    }
}
