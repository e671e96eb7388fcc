using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// List Jobs
    /// </summary>
    [Command("listjobs", Description =
        "List queued jobs.")]
    public class ListJobsCommand : ServiceCommandBase<ListJobsCommand.CommandLineArguments>
    {

        /// <summary>
        /// ListJobs Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public ListJobsCommand(string[] args)
            : base(args)
        {
        }

        /// <summary>
        /// The Waiting status reads the job queue; every other status reads the result queue.
        /// </summary>
        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

            if (Arguments.Status == RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobStatus.Waiting)
            {
                JobDefinition<DefaultJob>[] jobs = null;
                // Results caps how many entries are fetched; the default is 20. The printed total
                // is the value the queue returns, not the length of the array.
                int numJobs = q.GetQueuedJobs(Arguments.Results, out jobs);

                if (Arguments.Verbose)
                {
                    // Verbose output lists every job that is returned, with its ID and application
                    // reference.
                    foreach (JobDefinition<DefaultJob> job in jobs)
                    {
                        Console.WriteLine("    " + job.Id + " " + job.ApplicationReference);
                    }
                }


                Console.Write("Total: {0} jobs. ", numJobs);
            }
            else
            {
                RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobStatusInfo[] jobs = null;
                int numJobs = q.GetResultQueue(Arguments.Status, Arguments.Results, out jobs);
                if (Arguments.Verbose)
                {
                    foreach (RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobStatusInfo job in jobs)
                    {
                        // Only entries whose status matches the request are printed, though
                        // numJobs may also count others.
                        if (job.Status == Arguments.Status)
                        {
                            Console.WriteLine("    " + job.Id + " " + job.ApplicationReference);
                        }
                    }
                }
                Console.Write("Total: {0} jobs. ", numJobs);
            }

            return 0;
        }

        public class CommandLineArguments : CommandLineArgumentsBase
        {
            /// <summary>
            /// -s:&lt;status&gt; or --status:&lt;status&gt;, the  jobstatus of the the jobs to show [Waiting|Processing|Completed].  Defaults to Waiting. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "The status of the jobs to show [Waiting|Processing|Completed], defaults to Waiting", ShortName = "s", LongName = "status")]
            public RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface.JobStatus Status;

            /// <summary>
            /// -rc:&lt;resultcount&gt; or --resultcount:&lt;resultcount&gt;, the  maximum  number  of  results to return. Defaults to 20. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Maximum number of results. Defaults to 20.", ShortName = "rc", LongName = "resultcount")]
            public int Results = 20;

            /// <summary>
            /// it:&lt;iterations&gt; or --iterations:&lt;iterations&gt;, the number of iterations. Defaults to 1. Optional. 
            /// ATTENTION! Use this argument for performance test purposes only.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Number of iterations. Defaults to 1. Use this argument for performance test purposes only.", ShortName = "it", LongName = "iterations")]
            public int Iterations = 1;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default";

        }
    }
}
