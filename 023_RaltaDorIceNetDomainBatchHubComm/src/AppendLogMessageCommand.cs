using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// This command appends a message to the log of a job.
    /// <para>AppendLogMessageCommand &lt;jobid&gt; [-q:&lt;queuename&gt;] -m:&lt;logmessage&gt;</para>
    /// </summary> 
    [Command("appendlog", Description =
        "Appends a message to the log of a job.")]
    public class AppendLogMessageCommand : ServiceCommandBase<AppendLogMessageCommand.CommandLineArguments>
    {


        public AppendLogMessageCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Always returns 0 once the queue call returns without throwing.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

            q.AppendJobLogMessage(
                Arguments.JobId,
                Arguments.LogMessage);


            return 0;
        }

        public class CommandLineArguments : CommandLineArgumentsBase
        {

            /// <summary>
            /// &lt;jobid&gt; the ID of the job.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "The id of the job", ShortName = "id", LongName = "jobid")]
            public string JobId;

            /// <summary>
            /// -m:&lt;logmessage&gt; or --message:&lt;logmessage&gt;, the log message.
            /// </summary>
            [Argument(ArgumentType.RequiredMultipleValue, HelpText = "The Log message.", ShortName = "m", LongName = "message")]
            public string LogMessage;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default";
        }
    }
}
