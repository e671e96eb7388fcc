using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using System.IO;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// This command submits a result.
    /// <para>SubmitResultCommand &lt;jobid&gt; [-c:&lt;completionstatus&gt;] [-data:&lt;dataitem&gt;] [-f:&lt;datafile&gt;][-q:&lt;queuename&gt;]</para>
    /// </summary>
    [Command("submitresult", Description =
        "Submits a result.")]
    public class SubmitResultCommand : ServiceCommandBase<SubmitResultCommand.CommandLineArguments>
    {

        /// <summary>
        /// SubmitResultCommand Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public SubmitResultCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Always returns 0; the result is built from -data items first, then from file lines.
        /// </summary>
        protected override int DoExecute()
        {
            WorkerQueue<DefaultJob, DefaultResult> q = new WorkerQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

            DefaultResult result = new DefaultResult();
            if (Arguments.DataItems != null)
            {
                DefaultDataItem.TransformData(Arguments.DataItems, result.Items);
            }
            if (!String.IsNullOrEmpty(Arguments.DataFilePath))
            {
                DefaultDataItem.TransformData(File.ReadAllLines(Arguments.DataFilePath), result.Items);
            }

            // CompletionStatus is the enum default when -c is omitted; the help text says this is
            // Success.
            q.SubmitResult(
                Arguments.JobId,
                Arguments.CompletionStatus,
                Arguments.Description,
                result);

            return 0;
        }

        public class CommandLineArguments : CommandLineArgumentsBase
        {
            /// <summary>
            /// &lt;jobid&gt; the ID of the job.
            /// </summary>
            [Argument(ArgumentType.Required, HelpText = "Job ID to associate the result with.", ShortName = "id", LongName = "jobid")]
            public string JobId;

            /// <summary>
            /// -c:&lt;completionstatus&gt; or --completionstatus:&lt;completionstatus&gt;, the job completion status [Success|Warning|Error].  Defaults to Success. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Job completion status. Defaults to Success.", ShortName = "c", LongName = "completionstatus")]
            public JobCompletionStatus CompletionStatus;

            /// <summary>
            /// -d:&lt;dataitem&gt; or --dataitem:&lt;dataitem&gt;, in the format &lt;name&gt;=&lt;value&gt;. Optional.
            /// </summary>
            [Argument(ArgumentType.MultipleValue, HelpText = "Data items in the format <name>=<value>.", ShortName = "data", LongName = "dataitem")]
            public string[] DataItems;

            /// <summary>
            /// -f:&lt;file&gt; or --datafile:&lt;file&gt;, file that contains  the  data items in the format &lt;name&gt;=&lt;value&gt;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "File that contains data items in the format <name>=<value>.", ShortName = "f", LongName = "datafile")]
            public string DataFilePath;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default"; 

            /// <summary>
            /// -d:&lt;description&gt; or --description:&lt;description&gt;,  the  job info. Defaults to &quot;-/-&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Display info for the job.", ShortName = "d", LongName = "description")]
            public string Description = "-/-"; 
        }
    }
}
