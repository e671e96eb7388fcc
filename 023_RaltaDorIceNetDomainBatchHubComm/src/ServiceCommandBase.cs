/*
 * Provides the shared base for the command-line commands. Execute runs the subclass's DoExecute
 * and turns any exception into a log entry, a console message and the exit value -1. The Dot, Star
 * and Cross properties return a progress character and record that a line break is owed. The next
 * read of NewLine supplies that break once, so a full line written after Console.Write progress
 * marks starts on a fresh line. WriteJob and WriteWorker use the same mechanism to print job and
 * worker records as aligned name = value lines.
 */
using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    public abstract class ServiceCommandBase<Args> : CommandBase<Args>
        where Args : ServiceCommandLineArgumentsBase, new()
    {
        /// <summary>
        /// Set by Dot, Star and Cross and cleared by NewLine; true means the cursor sits after
        /// progress characters and no line break has been written yet.
        /// </summary>
        private bool m_needNewLine = false;

        public ServiceCommandBase(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Implemented by each concrete command; its return value becomes the exit value when no
        /// exception escapes.
        /// </summary>
        protected abstract int DoExecute();

        public override int Execute()
        {
            try
            {
                return this.DoExecute();
            }
            catch (IceNetException eInt)
            {
                // IceNetException is caught before Exception so its ErrorCode can be shown with
                // the ICE- prefix; otherwise the general handler below would take it.
                s_pLog.Error(eInt.Message, eInt);
                Console.WriteLine("ICE-{0}: {1}", eInt.ErrorCode, eInt.Message);
                // With --verbose, the full stack trace follows a --- separator line.
                if (this.Arguments.Verbose)
                {
                    Console.WriteLine("---");
                    Console.WriteLine(ExceptionUtils.BuildCompleteStackTrace(eInt));
                }

                return -1;
            }
            catch (Exception eExt)
            {
                // Any other exception prints only its message, including the ApplicationException
                // that CheckResult throws on a failed service call.
                s_pLog.Error(eExt.Message, eExt);
                Console.WriteLine("{0}", eExt.Message);
                if(this.Arguments.Verbose)
                {
                    Console.WriteLine("---");
                    Console.WriteLine(ExceptionUtils.BuildCompleteStackTrace(eExt));
                }

                return -1;
            }
        }

        protected string NewLine
        {
            get
            {
                // Returns a line break only on the first read after a progress character. For
                // example, Dot, Dot, then NewLine yields one break, and a second NewLine yields an
                // empty string.
                if (m_needNewLine)
                {
                    m_needNewLine = false;
                    return Environment.NewLine;
                }

                return "";
            }
        }

        protected string Dot
        {
            get
            {
                m_needNewLine = true;
                return ".";
            }
        }

        protected string Star
        {
            get
            {
                m_needNewLine = true;
                return "*";
            }
        }

        protected string Cross
        {
            get
            {
                m_needNewLine = true;
                return "X";
            }
        }

        protected void WriteJob(BatchJobInfo pJob)
        {
            // Only this first NewLine can be non-empty, because reading it clears the flag. The
            // labels are padded to equal width so the = signs line up.
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Id         ", pJob.Id));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Queue      ", pJob.QueueName));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Lane       ", pJob.Lane));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Description", pJob.Description));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Priority   ", pJob.Priority));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Status     ", pJob.Status));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "C-Status   ", pJob.CompletionStatus));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "SubmittedBy", pJob.SubmittedBy));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "SubmittedOn", pJob.SubmittedOn));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "ScheduledOn", pJob.ScheduledOn));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "ProcessedBy", pJob.ProcessedBy));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "CompletedOn", pJob.CompletedOn));
        }

        protected void WriteWorker(BatchWorkerInfo pWorker)
        {
            // These labels are padded to the width of NotificationInterval, the longest one.
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Name                ", pWorker.Name));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "Description         ", pWorker.Description));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "NotificationInterval", pWorker.NotificationInterval));
            Console.WriteLine(NewLine + string.Format("{0} = {1}", "LastActive          ", pWorker.LastActive));
        }

        /// <summary>
        /// Logger name matches the one used by ServiceExtensions and VaultSubject.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.cm");
    }

    public abstract class ServiceCommandLineArgumentsBase
    {
        [Argument(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
        public bool Help = false;

        /// <summary>
        /// Read by Execute to decide whether stack traces are printed after an error.
        /// </summary>
        [Argument(ArgumentType.AtMostOnce, HelpText = "Verbose output. Defaults to false.", LongName = "verbose", ShortName = "v")]
        public bool Verbose = false;

        [Argument(ArgumentType.AtMostOnce, HelpText = "Skip displaying the program and version info.", LongName = "nologo")]
        public bool Nologo = false;

        [Argument(ArgumentType.AtMostOnce, HelpText = "The text value that replaces a variable '${cmdline:logfileparam}' in the configured log file name.", LongName = "logfileparam")]
        public string LogFileParam = null;
    }
}
