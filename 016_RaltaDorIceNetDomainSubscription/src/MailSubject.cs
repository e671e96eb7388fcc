/*
 * Provides a "mail send" command that emails one plain-text message to an address given on the
 * command line, outside the due-mail queue. It opens a repository session, builds a Mailer and
 * passes the arguments to its public SendSingleMail, which takes its SMTP settings from
 * IceNotifyConfig.
 */
using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using CommandLine = RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.Notify
{
    [Subject("mail", Description = "Direct mail operations.")]
    public class MailSubject
    {
        internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.nf.ml");

        //---------------------------------------------------------------------------------
        internal static void WriteLine(string message, bool debug = false)
        {
            // Debug messages go only to the log; all others go to both the log and the console.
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

        [Command("send", Description = "Sends an email to a specified address.")]
        public class SendCommand : NotificationCommandBase<SendCommand.CommandLineArguments>
        {
            public class CommandLineArguments : NotificationCommandLineArgumentsBase
            {
                //---------------------------------------------------------------------------------

                [CommandLine.Argument(ArgumentType.Required | ArgumentType.Multiple, LongName = "to", HelpText = "The recipient address of the email.")]
                public string To;

                [CommandLine.Argument(ArgumentType.Required, LongName = "subject", HelpText = "Mail subject.")]
                public string Subject;

                [CommandLine.Argument(ArgumentType.Required, LongName = "text", HelpText = "Mail text.")]
                public string Text;
            }

            public SendCommand(string[] args) : base(args) { }

            protected override int DoExecute()
            {
                // The command runs under the fixed user name "Administrator", set before the
                // repository is opened.
                IceNetApplication.IceNetUserName = "Administrator";

                // The repository session is disposed when sending ends, including when it throws.
                using (IceNetApplication.AccessRepository())
                {
                    // Building the Mailer compiles every template-*.xsl file, so a broken
                    // stylesheet aborts this command even though no template is applied here.
                    Mailer mailer = new Mailer(IceNetApplication.Repository);

                    // false makes the body plain text. SkipSendSmtp is left at its default, so the
                    // mail goes out over SMTP.
                    mailer.SendSingleMail(Arguments.To, Arguments.Subject, false, Arguments.Text);
                }

                // Returns 0 whenever no exception escapes.
                return 0;
            }
        }
    }
}
