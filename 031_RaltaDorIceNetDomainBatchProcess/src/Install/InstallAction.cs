/*
 * Installs the MSMQ message queues used for batch processing and reports on their state in text
 * form. GetInfotext first checks that MSMQ is reachable through IsMsmqInstalled, then either
 * writes an error block or lists the private queues on the local machine. Install walks the
 * configured queue names and makes sure that a job queue and a result queue exist for each one.
 * Any queue it creates gets a label and access rights, applied by SetPermissions. Both public
 * methods append their progress to a caller-supplied StringBuilder instead of returning text.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Reflection;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Install {
    //--------------------------------------------------------------------------------------------------
    //
    // InstallAction
    //
    //--------------------------------------------------------------------------------------------------

    /// <summary>
    /// Installinterface installer class for BatchProcessing plugin.
    /// </summary>
    public class InstallAction {

        //--------------------------------------------------------------------------------------------------
        //
        // Constructors
        //
        //--------------------------------------------------------------------------------------------------

        public InstallAction() {
        }

        //--------------------------------------------------------------------------------------------------
        //
        // Properties
        //
        //--------------------------------------------------------------------------------------------------

        /// <summary>
        /// Get informational text on what this action will do.
        /// </summary>
        /// 
        public string Infotext {
            get {
                // Builds the text with a fresh buffer and no repository, so each read of this
                // property queries MSMQ again and writes a new entry to the log.
                StringBuilder sbMessages = new StringBuilder();
                GetInfotext(null, sbMessages);
                return sbMessages.ToString();
            }
        }

        //--------------------------------------------------------------------------------------------------
        //
        // Methods
        //
        //--------------------------------------------------------------------------------------------------

        /// <summary>
        /// Get informational text on what this action will do.
        /// </summary>
        /// <param name="pRepository">Database and file server</param>
        /// <param name="sbMessages">Text for additional messages</param>
        /// 
        public void GetInfotext(IDatabaseRepository pRepository, StringBuilder sbMessages) {
            // The version line always comes first, whether or not MSMQ turns out to be available.
            sbMessages.AppendLine("BatchProcessing installer version " + ReflectionUtils.AssemblyFileVersion<InstallAction>.VersionWithBuildDate + ".");
            sbMessages.AppendLine();
            // Each evaluation of IsMsmqInstalled logs a test message and queries the local private
            // queues, so a successful check costs two queue listings: this one and the one below.
            if (!IsMsmqInstalled) {
                sbMessages.AppendLine("*** ERROR ***");
                sbMessages.AppendLine("*** ERROR *** The MSMQ Service is not available. Probably");
                sbMessages.AppendLine("*** ERROR *** MSMQ is not properly installed on this system.");
                sbMessages.AppendLine("*** ERROR *** Do not continue with the installation because");
                sbMessages.AppendLine("*** ERROR *** MSMQ is required to correctly operate this software.");
                sbMessages.AppendLine("*** ERROR ***");
            } else {
                // "." names the local machine, so only private queues on this host are listed, one
                // line each with path and label.
                MessageQueueCollection mqcol = MessageQueue.GetPrivateQueuesByMachine(".");
                foreach (MessageQueue mq in mqcol) {
                    sbMessages.AppendLine("MSMQ Queue: " + mq.Path + " / " + mq.Label);
                }
            }
        }

        /// <summary>
        /// Install the described actions.
        /// </summary>
        /// <param name="pRepository">Database and file server</param>
        /// <param name="sbMessages">Text for additional messages</param>
        /// <returns>true if the action was successful</returns>
        /// 
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages) {
            sbMessages.AppendLine("Starting default install...");
            // Each configured queue name yields two queues, a job queue and a result queue, so a
            // config with 2 names leads to 4 existence checks.
            foreach (string qname in BatchProcessingConfig.Settings.Queues.Keys) {
                BatchProcessingConfig.QueueConfig queueconfig = BatchProcessingConfig.Settings.Queues[qname];
                sbMessages.AppendLine("Installing MSMQ message queue: " + queueconfig.JobQueuePath);
                // A queue that already exists is left as it is, so its label and permissions are
                // not changed on a repeat install.
                if (MessageQueue.Exists(queueconfig.JobQueuePath)) {
                    sbMessages.AppendLine("    --> Queue already exists.");
                } else {
                    sbMessages.AppendLine("    --> Creating queue...");
                    MessageQueue mq = MessageQueue.Create(queueconfig.JobQueuePath);
                    // The label is the configuration key, not the queue path, so the job and
                    // result queues of one entry share the same label.
                    mq.Label = qname;
                    sbMessages.AppendLine("    --> Setting permissions...");
                    // Everyone (the World SID) may only read the queue's properties and
                    // permissions, while the web application account is then given full control by
                    // SetPermissions.
                    mq.SetPermissions(WindowsUtils.GetAccount(System.Security.Principal.WellKnownSidType.WorldSid), MessageQueueAccessRights.GetQueueProperties | MessageQueueAccessRights.GetQueuePermissions);
                    SetPermissions(mq, WebServerUtils.GetWebApplicationAccount());
                }
                // Handled exactly like the job queue above: created only when missing, then
                // labeled and given access rights.
                sbMessages.AppendLine("Installing MSMQ message queue: " + queueconfig.ResultQueuePath);
                if (MessageQueue.Exists(queueconfig.ResultQueuePath)) {
                    sbMessages.AppendLine("    --> Queue already exists.");
                } else {
                    sbMessages.AppendLine("    --> Creating queue...");
                    MessageQueue mq = MessageQueue.Create(queueconfig.ResultQueuePath);
                    mq.Label = qname;
                    sbMessages.AppendLine("    --> Setting permissions...");
                    mq.SetPermissions(WindowsUtils.GetAccount(System.Security.Principal.WellKnownSidType.WorldSid), MessageQueueAccessRights.GetQueueProperties | MessageQueueAccessRights.GetQueuePermissions);
                    SetPermissions(mq, WebServerUtils.GetWebApplicationAccount());
                }
            }
            sbMessages.AppendLine("...done.");
            // Returns true whenever the loop finishes; an exception from Exists, Create or a
            // permission call is not caught here and reaches the caller, leaving any queues
            // already created in place.
            return true;
        }

        //--------------------------------------------------------------------------------------------------
        //
        // Implementation
        //
        //--------------------------------------------------------------------------------------------------

        /// <summary>
        /// Check if MSMQ is available.
        /// </summary>
        /// 
        private bool IsMsmqInstalled {
            get {
                // Availability is tested by listing the local private queues, because that call
                // throws when the MSMQ service cannot be reached.
                s_pLog.Info("Testing if MSMQ is available on local machine...");
                try {
                    MessageQueue.GetPrivateQueuesByMachine(".");
                } catch (MessageQueueException ex) {
                    //  Cannot handle this exception -> exit
                    if (ex.MessageQueueErrorCode == MessageQueueErrorCode.ServiceNotAvailable) {
                        s_pLog.Error("MessageQueueException with MessageQueueErrorCode = ServiceNotAvailable thrown.");
                    }
                    s_pLog.ErrorFormat(ex, "MSMQ is not available: {0}", ex.Message);
                    return false;
                } catch (Exception ex) {
                    //  Cannot handle this exception -> return with error
                    s_pLog.ErrorFormat(ex, "MSMQ is not available: {0}", ex.Message);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Set permissions to a MSMQ message queue.
        /// </summary>
        /// <param name="mq">Message queue</param>
        /// <param name="user">Account name</param>
        /// 
        private void SetPermissions(MessageQueue mq, string user) {
            // Builds a list with one Allow entry that grants the given account FullControl, then
            // applies it to the queue in a single call.
            AccessControlList dacl = new AccessControlList();
            Trustee trustee = new Trustee(user);
            MessageQueueAccessControlEntry acewebuser = new MessageQueueAccessControlEntry(trustee, MessageQueueAccessRights.FullControl, AccessControlEntryType.Allow);
            dacl.Add(acewebuser);
            mq.SetPermissions(dacl);
        }

        //--------------------------------------------------------------------------------------------------
        //
        // Implementation
        //
        //--------------------------------------------------------------------------------------------------

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.in");

    }

}
