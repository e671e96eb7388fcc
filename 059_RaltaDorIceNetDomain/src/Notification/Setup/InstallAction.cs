/*
 * Runs the notification setup inside one repository transaction and returns false on any
 * exception, true otherwise.
 */
using System;
using System.Text;

namespace RaltaDor.IceNet.Domain.Notification.Setup
{
    public class InstallAction
    {
        public bool Install(RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            try
            {
                pRepository.ExecuteTransaction(() => new NotificationSetup(pRepository, sbMessages).Setup());
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
