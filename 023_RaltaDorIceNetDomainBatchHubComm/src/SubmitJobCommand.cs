using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using System.IO;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// This command enqueues a job.
    /// <para>SubmitJobCommand &lt;queuename&gt; [-p:&lt;priority&gt;] [-r:&lt;apprefdata&gt;] [-c:&lt;createdby&gt;] [-d:&lt;datefield, e.g "<name>=<value>"&gt;] [-f:&lt;datafile&gt;] [-j:&lt;jobidfile&gt;]</para>
    /// </summary>
    [Command("submitjob", Description = 
        "Enqueues a job.")]
    public class SubmitJobCommand : ServiceCommandBase<SubmitJobCommand.CommandLineArguments>
    {
        /// <summary>
        /// SubmitJobCommand Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public SubmitJobCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Items from -data are added before items from the file, so item order follows that;
        /// duplicate names are all kept.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);
            
            DefaultJob job = new DefaultJob();
            // DataItems stays null when no -data switch is given, hence the check.
            if (Arguments.DataItems != null)
            {
                // Entries without an '=' are skipped silently rather than rejected.
                DefaultDataItem.TransformData(Arguments.DataItems, job.Items);
            }
            if (!String.IsNullOrEmpty(Arguments.DataFilePath))
            {
                // Reading the file throws if the path does not exist, and then no job is
                // submitted.
                DefaultDataItem.TransformData(File.ReadAllLines(Arguments.DataFilePath), job.Items);
            }

            // The creation time is taken in UTC at submission, not at parse time.
            string jobId = q.SubmitJob(
                Arguments.Priority, 
                Arguments.AppRef,
                Arguments.CreatedBy, DateTime.UtcNow,
                Arguments.Description,job );

            Console.WriteLine("Submitted job [{0}].", jobId);

            // The ID is written after the console output, so a failed write still leaves the ID on
            // the console.
            if (!String.IsNullOrEmpty(Arguments.JobIdFilePath))
            {
                File.WriteAllText(Arguments.JobIdFilePath, jobId);
            }
            return 0;
        }

        public class CommandLineArguments : CommandLineArgumentsBase
        {
            /// <summary>
            /// -d:&lt;dataitem&gt; or --dataitem:&lt;dataitem&gt;, in the format &lt;name&gt;=&lt;value&gt;. Both,  -dataItem and -datafile should be starring dataitems optional.
            /// </summary>
            [Argument(ArgumentType.MultipleValue, HelpText = "Data items in the format <name>=<value>.", ShortName = "data", LongName = "dataitem")]
            public string[] DataItems;

            /// <summary>
            /// -f:&lt;file&gt; or --datafile:&lt;file&gt;, file that contains  the  data items in the format &lt;name&gt;=&lt;value&gt;. optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "File that contains data items in the format <name>=<value>.", ShortName = "f", LongName = "datafile")]
            public string DataFilePath;

            /// <summary>
            /// -j:&lt;file&gt; or --jobidfile:&lt;file&gt;, file  to  write  the  job ID to. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "File to write the job ID to.", ShortName = "j", LongName = "jobidfile")]
            public string JobIdFilePath;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default";

            /// <summary>
            /// -p:&lt;priority&gt; or -priority:&lt;priority&gt;,  the job priority [High|Normal|Low]. Defaults to Normal. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Job priority. Defaults to Normal.", ShortName = "p", LongName = "priority")]
            public JobPriority Priority = JobPriority.Normal;

            /// <summary>
            /// -c:&lt;creator&gt; or --creator:&lt;creator&gt;, the job creator. Defaults to &quot;Unknown&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Job creator. Defaults to 'Unknown'.", ShortName = "c", LongName = "creator")]
            public string CreatedBy = "Unknown";

            /// <summary>
            /// -a:&lt;appref&gt; or --appref:&lt;appref&gt;, the  application  data  field. Defaults to &quot;&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Optional application data field.", ShortName = "a", LongName = "appref")]
            public string AppRef = "";

            /// <summary>
            /// -d:&lt;description&gt; or --description:&lt;description&gt;,  the  job info. Defaults to &quot;-/-&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Display info for the job.", ShortName = "d", LongName = "description")]
            public string Description = "-/-";
        }
    }
}
