using System;
using System.Collections.Generic;
using System.IO;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// This command dequeues a job if available.
    /// <para>ReceiveResultCommand &lt;jobid&gt; [-q:&lt;queuename&gt;] [-f:&lt;datafile&gt;] [-a:&lt;appreffile&gt;]</para>
    /// <para>Exits with -1 if no result is available, 0 if result status is success, 1 for warning,
    ///  2 for error.</para>
    /// </summary>
    [Command("receiveresult", Description =
        "Dequeues a job if available. Exits with 0 if result status is success, with 1 for warning, with 2 for error, with -1 if no result is available.")]
    public class ReceiveResultCommand : ServiceCommandBase<ReceiveResultCommand.CommandLineArguments>
    {
        public ReceiveResultCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Exit codes are -1 when no result can be returned, otherwise the completion status cast
        /// to int: 0 Success, 1 Warning, 2 Error.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

            JobResult<DefaultResult> result;
            // Passing false here, while getstatus passes true for the same call, is the only
            // difference between the two commands; result is used below only when status is
            // neither EntryNotFound nor JobStillProcessing.
            JobResultStatus status = q.ReceiveResult(Arguments.JobId, false, out result);
            // Both unavailable cases return -1 so callers can tell "try again later" apart from a
            // completed job's 0, 1 or 2.
            if (status == JobResultStatus.EntryNotFound)
            {
                Console.WriteLine("Result for job [{0}] is not available: result entry not found.", Arguments.JobId);
                return -1;
            }
            if (status == JobResultStatus.JobStillProcessing)
            {
                Console.WriteLine("Result for job [{0}] is not available: job is currently being processed.", Arguments.JobId);
                return -1;
            }

            // From here on result is assumed non-null; any other status value falls through to
            // this point.
            Console.WriteLine("Retrieved result for job [{0}]. Completion status: [{1}].", Arguments.JobId, result.CompletionStatus);
           
            // The data file is overwritten, one name=value line per item, in the same format
            // SubmitJob and SubmitResult read back.
            if (!String.IsNullOrEmpty(Arguments.DataFilePath))
            {
                File.WriteAllLines(Arguments.DataFilePath,  DefaultDataItem.TransformData(result.Data.Items));
            }

            if (!String.IsNullOrEmpty(Arguments.AppRefFilePath))
            {
                File.WriteAllText(Arguments.AppRefFilePath, result.ApplicationReference);
            }

            if (Arguments.Verbose)
            {
                Console.WriteLine("    {0}=[{1}]", "Job ID", result.Id);
                Console.WriteLine("    {0}=[{1}]", "Application Data", result.ApplicationReference);
                result.Data.Items.ForEach(d =>
                {
                    Console.WriteLine("    {0}=[{1}]", d.Name, d.Value);
                });
            }

            //codes relationship to JobCompletionStatus{ Success = 0, Warning = 1, Error = 2 }
            if (result.CompletionStatus == JobCompletionStatus.Error)
                return (int)JobCompletionStatus.Error;
            // Any status other than Error or Warning is reported as Success, exit code 0.
            if (result.CompletionStatus == JobCompletionStatus.Warning)
                return (int)JobCompletionStatus.Warning;
            else return (int)JobCompletionStatus.Success;
        }

        public class CommandLineArguments : CommandLineArgumentsBase
        {
            /// <summary>
            /// &lt;jobid&gt; the ID of the job.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "Job ID to associate the result with.", ShortName = "id", LongName = "jobid")]
            public string JobId;

            /// <summary>
            /// -f:&lt;file&gt; or --datafile:&lt;file&gt;, file to write  the  data items in the format &lt;name&gt;=&lt;value&gt;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "File to write the data items in the format <name>=<value>.", ShortName = "f", LongName = "datafile")]
            public string DataFilePath;

            /// <summary>
            /// -a:&lt;file&gt; or --appreffile:&lt;file&gt;, file to write the application reference field to. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "File to write the application reference field to.", ShortName = "a", LongName = "appreffile")]
            public string AppRefFilePath;

            /// <summary>
            /// --rawmessageoutput / -r triggers the output of the $rawmsg
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Triggers the output of the $rawmsg", ShortName = "r", LongName = "rawmessageoutput")]
            public bool showRawMessage = false;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default";

            /// <summary>
            /// Expiration and Iterations are parsed here, but DoExecute reads neither of them.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Expiration period in seconds. Defaults to 0.", ShortName = "e", LongName = "expiration")]
            public int Expiration = 0;

            [Argument(ArgumentType.Value, HelpText = "Number of iterations. Defaults to 1. Use this argument for performance test purposes only.", ShortName = "it", LongName = "iterations")]
            public int Iterations = 1;
        }
    }
}
