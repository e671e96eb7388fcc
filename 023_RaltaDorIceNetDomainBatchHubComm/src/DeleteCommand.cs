using System;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{

    /// <summary>
    /// This command deletes a job in the queue.
    /// <para>DeleteCommand --jobid jobid --jobstatus jobstatus [-q:&lt;queuename&gt;] </para>
    /// </summary> 
    [Command("deletejob", Description =
        "Deletes a job in the queue. Returns 1 if job ist not found.")]
    public class DeleteCommand : ServiceCommandBase<DeleteCommand.CommandLineArguments>
    {

        /// <summary>
        /// DeleteCommand Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public DeleteCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Exit code 1 when the queue reports that the delete failed, for example when the job is
        /// not found under the given status.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);
            // The job is looked up under the given JobStatus, so the wrong status makes the delete
            // fail.
            bool succ = q.DeleteJob(Arguments.JobId, Arguments.JobStatus);
            if (succ == false)
            {
                Console.WriteLine("Could not delete Job: " + Arguments.JobId);
                return 1;
            }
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
            /// -js:&lt;jobstatus&gt; or --jobstatus:&lt;jobstatus&gt;, the JobStatus of the the job to delete [Waiting|Processing|Completed].  Defaults to Waiting. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "The JobStatus of the the job to delete [Waiting|Processing|Completed]. Defaults to 'Waiting'.", ShortName = "js", LongName = "jobstatus")]
            public JobStatus JobStatus;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default";
        }
    }
}
