/*
 * Reports on and prepares the local MSMQ setup for batch processing. GetInfotext writes a version
 * banner, then either an error block when MSMQ cannot be reached or a list of this machine's
 * private queues; Infotext returns the same report as a string. Install walks the configured
 * queues and, for each one in MSMQ mode, creates any missing job and result queue, labels it with
 * its configuration key and grants access rights.
 */
using System.Collections.Generic;
using System.Messaging;
using System.Security.Principal;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Install
{
    public class InstallAction
    {
        /// <summary>
        /// Shared by all instances; only the MSMQ availability probe writes to it.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.in");

        public InstallAction()
        {
        }
        #region "Public Properties"
        /// <summary>
        /// Passes a null repository, which works because GetInfotext never reads its repository
        /// argument.
        /// </summary>
        public string Infotext
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                GetInfotext(null, sb);
                return sb.ToString();
            }
        }
        #endregion
        #region "Public Methods"
        public void GetInfotext(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            sbMessages.AppendLine("BatchProcessing installer version " + ReflectionUtils.AssemblyFileVersion<InstallAction>.VersionWithBuildDate + ".");
            sbMessages.AppendLine();
            // The probe runs before the queue listing, so a machine without MSMQ gets the error
            // block instead of an exception from the listing call, and nothing is written after
            // the block.
            if (!IsMsmqInstalled)
            {
                sbMessages.AppendLine("*** ERROR ***");
                sbMessages.AppendLine("*** ERROR *** The MSMQ Service is not available. Probably");
                sbMessages.AppendLine("*** ERROR *** MSMQ is not properly installed on this system.");
                sbMessages.AppendLine("*** ERROR *** Do not continue with the installation because");
                sbMessages.AppendLine("*** ERROR *** MSMQ is required to correctly operate this software.");
                sbMessages.AppendLine("*** ERROR ***");
                return;
            }
            // "." names the local machine, so only private queues on this host are listed, each as
            // its path and label.
            MessageQueue[] queues = MessageQueue.GetPrivateQueuesByMachine(".");
            foreach (MessageQueue q in queues)
            {
                sbMessages.AppendLine("MSMQ Queue: " + q.Path + " / " + q.Label);
            }
        }

        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            sbMessages.AppendLine("Starting default install...");
            // Every configured queue key is visited, but queues in any mode other than Msmq are
            // skipped without a message.
            foreach (string sKey in BatchProcessingConfig.Settings.Queues.Keys)
            {
                BatchProcessingConfig.QueueConfig pConfig = BatchProcessingConfig.Settings.Queues[sKey];
                if (pConfig.Mode == BatchProcessingConfig.QueueMode.Msmq)
                {
                    sbMessages.AppendLine("Installing MSMQ message queue: " + pConfig.Msmq.JobQueuePath);
                    // An existing queue is left untouched, so a rerun only creates what is missing
                    // and does not reapply the label or rights to queues that already exist.
                    if (MessageQueue.Exists(pConfig.Msmq.JobQueuePath))
                    {
                        sbMessages.AppendLine("    --> Queue already exists.");
                    }
                    else
                    {
                        sbMessages.AppendLine("    --> Creating queue...");
                        MessageQueue queue = MessageQueue.Create(pConfig.Msmq.JobQueuePath);
                        // The label is the configuration key, so the job queue and the result
                        // queue of one configuration carry the same label.
                        queue.Label = sKey;
                        sbMessages.AppendLine("    --> Setting permissions...");
                        // Built-in administrators get read and write rights only, while the web
                        // application account gets full control through the two-argument overload.
                        SetPermissions(queue, WindowsUtils.GetAccount(WellKnownSidType.BuiltinAdministratorsSid), MessageQueueAccessRights.GenericRead | MessageQueueAccessRights.GenericWrite);
                        SetPermissions(queue, WebServerUtils.GetWebApplicationAccount());
                    }
                    sbMessages.AppendLine("Installing MSMQ message queue: " + pConfig.Msmq.ResultQueuePath);
                    if (MessageQueue.Exists(pConfig.Msmq.ResultQueuePath))
                    {
                        sbMessages.AppendLine("    --> Queue already exists.");
                    }
                    else
                    {
                        sbMessages.AppendLine("    --> Creating queue...");
                        MessageQueue queue = MessageQueue.Create(pConfig.Msmq.ResultQueuePath);
                        queue.Label = sKey;
                        sbMessages.AppendLine("    --> Setting permissions...");
                        SetPermissions(queue, WindowsUtils.GetAccount(WellKnownSidType.BuiltinAdministratorsSid), MessageQueueAccessRights.GenericRead | MessageQueueAccessRights.GenericWrite);
                        SetPermissions(queue, WebServerUtils.GetWebApplicationAccount());
                    }
                }
            }
            sbMessages.AppendLine("...done.");
            // Always returns true; an exception from creating a queue or setting its permissions
            // is not caught here, so it ends the loop and leaves later queues uncreated.
            return true;
        }
        #endregion
        #region "Private Properties"

        /// <summary>
        /// Probes by listing local private queues; any exception counts as MSMQ being unavailable,
        /// and the service-not-available code only adds an extra log line. Each read repeats the
        /// probe and its logging.
        /// </summary>
        private bool IsMsmqInstalled
        {
            get
            {
                s_pLog.Info("Testing if MSMQ is available on local machine...");
                try
                {
                    MessageQueue.GetPrivateQueuesByMachine(".");
                }
                catch (MessageQueueException ex)
                {
                    if (ex.MessageQueueErrorCode == MessageQueueErrorCode.ServiceNotAvailable)
                    {
                        s_pLog.Error("MessageQueueException with MessageQueueErrorCode = ServiceNotAvailable thrown.");
                    }
                    s_pLog.ErrorFormat(ex, "MSMQ is not available: {0}", ex.Message);
                    return false;
                }
                catch (System.Exception ex)
                {
                    s_pLog.ErrorFormat(ex, "MSMQ is not available: {0}", ex.Message);
                    return false;
                }
                return true;
            }
        }
        #endregion
        #region "private Methods"
        /// <summary>
        /// Overload that grants full control.
        /// </summary>
        private void SetPermissions(MessageQueue mq, string user)
        {
            SetPermissions(mq, user, MessageQueueAccessRights.FullControl);
        }

        /// <summary>
        /// Builds an access list holding a single allow entry for the named trustee with the given
        /// rights and applies it to the queue.
        /// </summary>
        private void SetPermissions(MessageQueue mq, string user, MessageQueueAccessRights rights)
        {
            // first set up the access list
            AccessControlList acl = new AccessControlList();

            // then create the ace, add it to the access list, and apply it to the MSMQ object
            Trustee trustee = new Trustee(user);
            MessageQueueAccessControlEntry ace = new MessageQueueAccessControlEntry(
                trustee,
                rights,
                AccessControlEntryType.Allow
            );
            acl.Add(ace);

            mq.SetPermissions(acl);
        }
        #endregion
    }
}
