/*
 * Defines the "message" command subject. Its commands are mail, which sends all due notification
 * mails through Mailer; dispatch, which creates a message and dispatches it to named parties;
 * dump, which prints a user's collected message XML; and purge, which destroys it. Each command
 * sets the user name to "Administrator" and holds a repository session for its duration. Message
 * creation and purging run inside ExecuteTransaction. Dump and purge return -1 for an unknown user
 * and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Notification;
using RaltaDor.IceNet.Domain.Notification.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using CommandLine = RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    [Subject("message", Description = "Operations on messages.")]
    public class MessageSubject
    {
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");

        //---------------------------------------------------------------------------------
        internal static void WriteLine(string message, bool debug = false)
        {
            // Debug-only messages bypass the console.
            if (debug)
            {
                s_pLog.Debug(message);
            }
            else
            {
                s_pLog.Info(message);
                Console.WriteLine(message);
            }
        }

        [Command("mail", Description = "Sends due messages to email recepients.")]
        public class MailCommand : NotificationCommandBase<MailCommand.CommandLineArguments>
        {
            public class CommandLineArguments : NotificationCommandLineArgumentsBase
            {
                //---------------------------------------------------------------------------------

                [CommandLine.Argument(ArgumentType.Optional, LongName = "skipupdate", HelpText = "Skip updating the <Sent Date> timestamp.")]
                public bool SkipUpdateSentDate;

                [CommandLine.Argument(ArgumentType.Optional, LongName = "skipsmtp", HelpText = "Skip sending the mail per SMTP. Print the mail content to the console instead..")]
                public bool SkipSendSmtp;
            }

            public MailCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                IceNetApplication.IceNetUserName = "Administrator";

                using (IceNetApplication.AccessRepository())
                {
                    // Mailer construction compiles all mail stylesheets, so a template error
                    // surfaces here before any due mail is read.
                    Mailer mailer = new Mailer(IceNetApplication.Repository)
                    {
                        SkipUpdateSentDate = Arguments.SkipUpdateSentDate,
                        SkipSendSmtp = Arguments.SkipSendSmtp
                    };

                    // Per-record failures are logged inside SendMail and do not change the exit
                    // code, which stays 0.
                    mailer.SendMail();
                }

                return 0;
            }
        }

        //---------------------------------------------------------------------------------

        [Command("dispatch", Description = "Dispatches a message to the specified parties.")]
        public class DispatchCommand : NotificationCommandBase<DispatchCommand.CommandLineArguments>
        {
            public class CommandLineArguments : NotificationCommandLineArgumentsBase
            {


                //---------------------------------------------------------------------------------

                [CommandLine.Argument(ArgumentType.Required | ArgumentType.Multiple, LongName = "party", ShortName = "p", HelpText = "The recepients of the message.")]
                public string[] Parties;

                [CommandLine.Argument(ArgumentType.Required, LongName = "title", HelpText = "Message title.")]
                public string Title;

                [CommandLine.Argument(ArgumentType.Required, LongName = "text", HelpText = "Message text.")]
                public string Text;

                [CommandLine.Argument(ArgumentType.Optional, LongName = "refid", HelpText = "Optional reference object ID.")]
                public string RefId;

                [CommandLine.Argument(ArgumentType.Optional, LongName = "reftext", HelpText = "Optional reference text.")]
                public string RefText;

                [CommandLine.Argument(ArgumentType.Multiple, LongName = "attachment", HelpText = "Optional attachment path (multiple attachments possible).")]
                public string[] Attachments;
            }

            public DispatchCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                IceNetApplication.IceNetUserName = "Administrator";

                using (IceNetApplication.AccessRepository())
                {
                    // Prepare the message attachments, if any.
                    List<MessageAttachment> ltAttachments = new List<MessageAttachment>();

                    // Each attachment path is read fully into memory and stored in the
                    // "System.Database" vault. The returned content UUID and the vault name are
                    // what Mailer later uses to fetch the file.
                    foreach (string strAttachmentFile in Arguments.Attachments)
                    {
                        // The file content is created before, and outside, the transaction below.
                        string strContentUuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(IceNetApplication.Repository, "System.Database", File.ReadAllBytes(strAttachmentFile));

                        ltAttachments.Add(new MessageAttachment
                        {
                            VaultName = "System.Database",
                            FileName = Path.GetFileName(strAttachmentFile),
                            ContentUuid = strContentUuid
                        });
                    }

                    // Building the message and dispatching it share one transaction.
                    IceNetApplication.Repository.ExecuteTransaction(() =>
                    {
                        // CreatedOn is in UTC, and the context name and display name are fixed to
                        // "General".
                        Message message = new Message
                        {
                            CreatedOn = DateTime.UtcNow,
                            CreatedBy = "Administrator",
                            ContextName = "General",
                            ContextDisplayName = "General Messages",
                            Title = Arguments.Title,
                            Text = Arguments.Text,
                            Attachments = ltAttachments.ToArray()
                        };

                        // Only enter reference infos, if a reference OID is specified.
                        if (!string.IsNullOrEmpty(Arguments.RefId))
                        {
                            // Reference fields are set only when --refid is given, so a --reftext
                            // without --refid is ignored.
                            message.ReferenceItemType = ReferenceItemType.Object;
                            message.ReferenceItemId = Arguments.RefId;
                            message.ReferenceText = Arguments.RefText;
                        }

                        NotificationUtils.DispatchMessage(IceNetApplication.Repository, message,
                            new List<string>(Arguments.Parties));
                    });
                }

                return 0;
            }
        }

        //---------------------------------------------------------------------------------

        [Command("dump", Description = "Prints the collected message XML of a specified user.")]
        public class DumpCommand : NotificationCommandBase<DumpCommand.CommandLineArguments>
        {
            public class CommandLineArguments : NotificationCommandLineArgumentsBase
            {
                //---------------------------------------------------------------------------------

                [CommandLine.Argument(ArgumentType.Required, LongName = "user", ShortName = "u", HelpText = "The user.")]
                public string UserName;
            }

            public DumpCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                IceNetApplication.IceNetUserName = "Administrator";

                using (IceNetApplication.AccessRepository())
                {
                    // An unknown user prints a notice and exits with -1.
                    if (!UserManagementUtils.TryGetUserObject(IceNetApplication.Repository, Arguments.UserName, out var userObject))
                    {
                        Console.WriteLine("User [Name={0}] not found.", Arguments.UserName);
                        return -1;
                    }

                    // The user object is cast to INotifiableUser. Having no message bundle is not
                    // an error: a notice is printed and the exit code is 0.
                    if (!userObject.Cast<INotifiableUser>().TryGetUserMessages(out var messageBundle))
                    {
                        Console.WriteLine("User [Name={0}] has no messages.", Arguments.UserName);
                        return 0;
                    }

                    XmlDocument xmlDocMessage = new XmlDocument();
                    // The bundle's XML is loaded into an XmlDocument and saved to the console, so
                    // the output is re-serialized rather than copied byte for byte.
                    xmlDocMessage.Load(messageBundle.GetXmlReader());

                    xmlDocMessage.Save(Console.Out);
                }

                return 0;
            }
        }
        /// <summary>
        /// Mirrors dump's lookups and exit codes, then destroys the message bundle instead of
        /// printing it.
        /// </summary>
        [Command("purge", Description = "Deletes all collected messages of a specified user.")]
        public class PurgeCommand : NotificationCommandBase<PurgeCommand.CommandLineArguments>
        {
            public class CommandLineArguments : NotificationCommandLineArgumentsBase
            {
                //---------------------------------------------------------------------------------

                [CommandLine.Argument(ArgumentType.Required, LongName = "user", ShortName = "u", HelpText = "The user.")]
                public string UserName;
            }

            public PurgeCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                IceNetApplication.IceNetUserName = "Administrator";

                using (IceNetApplication.AccessRepository())
                {
                    if (!UserManagementUtils.TryGetUserObject(IceNetApplication.Repository, Arguments.UserName, out var userObject))
                    {
                        Console.WriteLine("User [Name={0}] not found.", Arguments.UserName);
                        return -1;
                    }

                    if (!userObject.Cast<INotifiableUser>().TryGetUserMessages(out var messageBundle))
                    {
                        Console.WriteLine("User [Name={0}] has no messages.", Arguments.UserName);
                        return 0;
                    }

                    // Destroy runs inside a repository transaction.
                    IceNetApplication.Repository.ExecuteTransaction(() => { messageBundle.Destroy(); });
                }

                return 0;
            }
        }
    }
}
