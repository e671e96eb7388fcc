using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;


namespace RaltaDor.IceNet.Domain.BatchHub.Command
{

    /// <summary>
    /// This command gets the status of a job.
    /// <para>GetStatusCommand &lt;jobid&gt; [-q:&lt;queuename&gt;]</para>
    /// </summary> 
    [Command("getstatus", Description =
        "Gets the status of a job.")]
    public class GetStatusCommand : ServiceCommandBase<GetStatusCommand.CommandLineArguments>
    {

        /// <summary>
        /// GetStatusCommand Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public GetStatusCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// Always exits with 0, whatever the status; scripts must parse the printed Status value.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);


            JobResult<DefaultResult> result = null;
            // Passing true here is the only difference from receiveresult, which passes false;
            // only the returned status is used and result is ignored.
            RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobResultStatus status = q.ReceiveResult(Arguments.JobId, true, out result);


            Console.WriteLine("Job " + Arguments.JobId + " Status=" + status.ToString());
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
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default"; 
        }
    }
}
