/*
 * Manages MSMQ message queues on the local machine from the command line. The commands check that
 * the service answers, check two registry settings that decide whether it counts as secured,
 * create a job and a result queue with permissions, list private queues, and delete a queue pair.
 * Each nested command class pairs a DoExecute with its own CommandLineArguments and returns 0 on
 * success or -1 on a failed check. The commands share nothing but the static logger. Install and
 * delete each take a job and a result queue path and handle the two the same way, one after the
 * other.
 */
using System;
using System.Messaging; // need to add reference to System.Messaging.dll (.Net assembly)
using Microsoft.Win32;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Tools.Installation;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("queue", Description = "MSMQ installation.")]
    public class QueueSubject
    {
        /// <summary>
        /// Static on the outer class so every nested command can write to the same logger.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        [Command("checkinstallation", Description = "Checks MSMQ installation.")]
        public class CheckInstallationCommand : InstallCommandBase<CheckInstallationCommand.CommandLineArguments>
        {
            public CheckInstallationCommand(string[] args)
                : base(args)
            { }

            /// <summary>
            /// Returns -1 when the probe below fails, 0 otherwise; no queue is created or changed.
            /// </summary>
            protected override int DoExecute()
            {
                if (!this.IsMsmqInstalled)
                {
                    Console.WriteLine("MSMQ is not available on local machine. Queues cannot be installed.");
                    return -1;
                }

                Console.WriteLine("MSMQ is available on local machine.");
                return 0;
            }

            private bool IsMsmqInstalled
            {
                get
                {
                    // check that MSMQ is installed on local machine
                    s_pLog.Info("Testing if MSMQ is available on local machine...");
                    try
                    {
                        // Listing private queues on "." (the local machine) serves only as a
                        // probe. The result is discarded, and any exception means the service
                        // cannot be used.
                        MessageQueue.GetPrivateQueuesByMachine(".");
                    }
                    catch (MessageQueueException me)
                    {
                        // ServiceNotAvailable gets an extra log line; the general error after it
                        // is logged for every MessageQueueException.
                        if (me.MessageQueueErrorCode == MessageQueueErrorCode.ServiceNotAvailable)
                            s_pLog.Error("MessageQueueException with MessageQueueErrorCode = ServiceNotAvailable thrown.");

                        s_pLog.ErrorFormat(me, "MSMQ is not available: {0}", me.Message);
                        return false;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is also treated as MSMQ being unavailable.
                        s_pLog.ErrorFormat(ex, "MSMQ is not available: {0}", ex.Message);
                        return false;
                    }

                    return true;
                }
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        [Command("checksecured", Description = "Checks if MSMQ is secured (hardened mode is enabled and HTTP/IIS support is not installed).")]
        public class CheckSecuredCommand : InstallCommandBase<CheckSecuredCommand.CommandLineArguments>
        {
            public CheckSecuredCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                bool hardeningOk = false;

                // Both keys are opened read-only under the local machine hive; a missing key
                // leaves its flag at false.
                using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSMQ\Parameters", false))
                {
                    if (rkey != null)
                    {
                        // The "as int?" cast yields null when the value is absent or not an
                        // integer, so only a stored 1 sets the flag. For example, Hardened_MSMQ =
                        // 0 or a missing value counts as not hardened.
                        int? value = rkey.GetValue("Hardened_MSMQ") as int?;
                        hardeningOk = (value.HasValue && value.Value == 1);
                    }
                }

                bool iisOk = false;

                using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\MSMQ\Setup", false))
                {
                    if (rkey != null)
                    {
                        int? value = rkey.GetValue("msmq_HTTPSupport") as int?;
                        // iisOk being true means HTTP support is installed, which counts against
                        // the secured state.
                        iisOk = (value.HasValue && value.Value == 1);
                    }
                }

                // Both problems are reported independently before the combined check, so one run
                // can print two reasons.
                if (!hardeningOk)
                {
                    Console.WriteLine("MSMQ is not secured: MSMQ hardened mode is not enabled.");
                }
                if (iisOk)
                {
                    Console.WriteLine("MSMQ is not secured: IIS support is installed.");
                }

                // The result is secured only when hardened mode is 1 and HTTP support is not 1.
                // For example, Hardened_MSMQ = 1 with msmq_HTTPSupport = 0 or absent returns 0,
                // while msmq_HTTPSupport = 1 returns -1 regardless of hardening.
                if (!hardeningOk || iisOk)
                {
                    return -1;
                }

                Console.WriteLine("MSMQ is secured.");
                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        [Command("install", Description = "Installs a message queue.")]
        public class InstallQueueCommand : InstallCommandBase<InstallQueueCommand.CommandLineArguments>
        {
            public InstallQueueCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                Console.WriteLine("Installing MSMQ message queue: " + Arguments.JobQueuePath);
                // An existing queue is left as it is: its label and permissions are not touched,
                // so rerunning the command changes nothing for it.
                if (MessageQueue.Exists(Arguments.JobQueuePath))
                {
                    Console.WriteLine("    --> Queue already exists.");
                }
                else
                {
                    Console.WriteLine("    --> Creating queue...");
                    MessageQueue mq = MessageQueue.Create(Arguments.JobQueuePath); // fires exception if queue exists
                    // Both queues get the same label, the queue name argument.
                    mq.Label = Arguments.Name;
                    Console.WriteLine("    --> Setting permissions...");

                    // Each listed user gets full control. With no users given, full control goes
                    // to the web application account instead; everyone keeps the queue's default rights.
                    if (Arguments.Users != null && Arguments.Users.Length > 0)
                    {
                        Array.ForEach(Arguments.Users, (user => SetPermissions(mq, user)));
                    }
                    else
                    {
                        // WebApp-------------
                        SetPermissions(mq, WebServerUtils.GetWebApplicationAccount());
                    }
                }

                // The result queue follows the same create-or-skip path as the job queue.
                Console.WriteLine("Installing MSMQ message queue: " + Arguments.ResultQueuePath);
                if (MessageQueue.Exists(Arguments.ResultQueuePath))
                {
                    Console.WriteLine("    --> Queue already exists.");
                }
                else
                {
                    Console.WriteLine("    --> Creating queue...");
                    MessageQueue mq = MessageQueue.Create(Arguments.ResultQueuePath); // fires exception if queue exists
                    mq.Label = Arguments.Name;
                    Console.WriteLine("    --> Setting permissions...");

                    if (Arguments.Users != null && Arguments.Users.Length > 0)
                    {
                        Array.ForEach(Arguments.Users, (user => SetPermissions(mq, user)));
                    }
                    else
                    {
                        // WebApp-------------
                        SetPermissions(mq, WebServerUtils.GetWebApplicationAccount());
                    }
                }

                // Returns 0 whenever no exception escapes; creation or permission errors are not
                // caught in this method.
                return 0;
            }

            /// <summary>
            /// Builds a new list with one Allow entry granting full control to the named trustee
            /// and applies it to the queue. It is called once per user, so each call applies a
            /// single entry.
            /// </summary>
            private void SetPermissions(MessageQueue mq, string user)
            {
                AccessControlList acl = new AccessControlList();
                var ace = new MessageQueueAccessControlEntry(new Trustee(user), MessageQueueAccessRights.FullControl, AccessControlEntryType.Allow);
                acl.Add(ace);
                mq.SetPermissions(acl);
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "Queue name.")]
                public string Name;

                [Argument(ArgumentType.Required, LongName = "jobqueuepath", ShortName = "j", HelpText = "Job queue path (e.g. \".\\private$\\test_job_01\").")]
                public string JobQueuePath;

                [Argument(ArgumentType.Required, LongName = "resultqueuepath", ShortName = "r", HelpText = "Result queue path (e.g. \".\\private$\\test_result_01\").")]
                public string ResultQueuePath;

                /// <summary>
                /// May be given several times. An absent or empty list makes the install fall back
                /// to the web application account.
                /// </summary>
                [Argument(ArgumentType.MultipleUnique, LongName = "user", ShortName = "u", HelpText = "User that is given permission to the queue (multiple).")]
                public string[] Users;
            }
        }

        [Command("privatequeues", Description = "Prints the private MSMQ queues on the local machine.")]
        public class PrintQueuesCommand : InstallCommandBase<PrintQueuesCommand.CommandLineArguments>
        {
            public PrintQueuesCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                Console.WriteLine("Local private MSMQ queues:");
                // Queries the local machine only; if MSMQ is unavailable, the exception from this
                // call is not caught here.
                MessageQueue[] privateQueues10 = MessageQueue.GetPrivateQueuesByMachine(".");
                foreach (MessageQueue mq in privateQueues10)
                {
                    // private queues can be listed by using this call!
                    Console.WriteLine("Queue Path: [" + mq.Path + "]");
                }
                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
            }
        }

        [Command("delete", Description = "Deletes a message queue.")]
        public class DeleteQueueCommand : InstallCommandBase<DeleteQueueCommand.CommandLineArguments>
        {
            public DeleteQueueCommand(string[] args)
                : base(args)
            { }

            protected override int DoExecute()
            {
                // request
                Console.WriteLine("Deleting MSMQ message queue: " + Arguments.JobQueuePath);
                // A missing queue is only reported, so the command still returns 0 and still goes
                // on to the result queue.
                if (!MessageQueue.Exists(Arguments.JobQueuePath))
                {
                    Console.WriteLine("    --> Queue not found.");
                }
                else
                {
                    Console.WriteLine("    --> Deleting queue...");
                    MessageQueue.Delete(Arguments.JobQueuePath);
                }

                // result
                Console.WriteLine("Deleting MSMQ message queue: " + Arguments.ResultQueuePath);
                if (!MessageQueue.Exists(Arguments.ResultQueuePath))
                {
                    Console.WriteLine("    --> Queue not found.");
                }
                else
                {
                    Console.WriteLine("    --> Deleting queue...");
                    MessageQueue.Delete(Arguments.ResultQueuePath);
                }

                return 0;
            }

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "jobqueuepath", ShortName = "j", HelpText = "Job queue path (e.g. \".\\private$\\test_job_01\").")]
                public string JobQueuePath;

                [Argument(ArgumentType.Required, LongName = "resultqueuepath", ShortName = "r", HelpText = "Result queue path (e.g. \".\\private$\\test_result_01\").")]
                public string ResultQueuePath;
            }
        }
    }
}
