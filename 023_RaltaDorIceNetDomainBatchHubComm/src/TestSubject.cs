/*
 * Implements two load-test commands against the batch hub service. simclient creates Iterations
 * jobs on a queue with random lanes, shared properties and attachments, and in some modes with
 * dependencies on earlier jobs, printing a dot per job. In ClustersOf50 mode, jobs are submitted
 * by explicit calls in groups of 50. simworker polls the queue Iterations times and appends log
 * lines to each received job. It completes each job as Success, or as Error with a set
 * probability, and prints a star, cross or dot per poll. Both commands print the elapsed time, and
 * any failed service call aborts the run through CheckResult.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    [Subject("test", Description = "Test operations.")]
    public class TestSubject
    {
        [Command("simclient", Description = "Simulates a client that submits jobs.")]
        public class SimulateClientCommand : ServiceCommandBase<SimulateClientCommand.CommandLineArguments>
        {
            public SimulateClientCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                // UTC start time for the Duration line printed at the end.
                var dtStart = DateTime.UtcNow;

                var pRandom = new Random();

                BatchJobAttachmentCreateInfo[] pAttachments = null;
                // Each attachment file is read fully into memory once, before any job is created,
                // and the same array goes with every job. A missing file throws here, before any
                // service call. For example, "data/report.pdf" gives Name "report" and FileName
                // "report.pdf".
                if (this.Arguments.Attachments != null && this.Arguments.Attachments.Length > 0)
                {
                    pAttachments = this.Arguments.Attachments.Select( path => new BatchJobAttachmentCreateInfo()
                    {
                        Name = Path.GetFileNameWithoutExtension(path),
                        FileName = Path.GetFileName(path),
                        Content = File.ReadAllBytes(path)
                    }).ToArray();
                }

                // One service access is held for the whole run and is disposed when the loops end
                // or a call throws.
                using (var bh = BatchHub.AccessService())
                {
                    // Properties are built once from the --property arguments and reused for every
                    // job.
                    var pProps = JobSubject.CreatePropsFromArgs(bh, this.Arguments.QueueName, this.Arguments.Properties);

                    if (this.Arguments.DependencyMode == DependencyMode.None)
                    {
                        for (var i = 0; i < this.Arguments.Iterations; i++)
                        {
                            // Random.Next excludes its upper bound, so the lane lies in 0..Lanes
                            // inclusive; with the default Lanes of 0, every job goes to lane 0.
                            // This mode passes no dependencies.
                            bh.Service.BatchJobCreate(this.Arguments.QueueName,
                                                      pRandom.Next(0, this.Arguments.Lanes + 1),
                                                      this.Arguments.Description,
                                                      this.Arguments.Priority,
                                                      this.Arguments.SubmittedBy,
                                                      pProps,
                                                      null,
                                                      null,
                                                      pAttachments,
                                                      false,
                                                      out BatchJobInfo pJob).CheckResult();
                            
                            Console.Write(this.Dot);
                        }
                    }
                    else if (this.Arguments.DependencyMode == DependencyMode.Network)
                    {
                        // Ids of all jobs created so far in this run; each new job may depend on
                        // any of them.
                        var pJobIds = new System.Collections.Generic.List<string>();

                        for (var i = 0; i < this.Arguments.Iterations; i++)
                        {
                            var pDeps = new System.Collections.Generic.List<string>();

                            // Makes up to ten random draws from earlier ids and skips repeats. The
                            // first job gets no dependencies, and every later job gets one to ten.
                            // For example, with three earlier jobs, three draws yield one to three
                            // distinct ids.
                            for (var j = 0; j < Math.Min(pJobIds.Count, 10); j++)
                            {
                                var jid = pJobIds[pRandom.Next(pJobIds.Count)];
                                if (!pDeps.Contains(jid))
                                {
                                    pDeps.Add(jid);
                                }
                            }

                            bh.Service.BatchJobCreate(this.Arguments.QueueName,
                                                      pRandom.Next(0, this.Arguments.Lanes + 1),
                                                      this.Arguments.Description,
                                                      this.Arguments.Priority,
                                                      this.Arguments.SubmittedBy,
                                                      pProps,
                                                      null,
                                                      pDeps.ToArray(),
                                                      pAttachments,
                                                      false,
                                                      out BatchJobInfo pJob).CheckResult();

                            // The id returned by the create call is recorded so later jobs can
                            // depend on it.
                            pJobIds.Add(pJob.Id);

                            Console.Write(this.Dot);
                        }
                    }
                    else if (this.Arguments.DependencyMode == DependencyMode.ClustersOf50)
                    {
                        // Holds only the ids of the current group. It is cleared after each group
                        // is submitted, so dependencies never reach outside a group of 50.
                        var pJobIds = new System.Collections.Generic.List<string>();

                        for (var i = 0; i < this.Arguments.Iterations; i++)
                        {
                            var pDeps = new System.Collections.Generic.List<string>();

                            if (this.Arguments.DependencyMode != DependencyMode.None)
                            {
                                for (var j = 0; j < Math.Min(pJobIds.Count, 10); j++)
                                {
                                    var jid = pJobIds[pRandom.Next(pJobIds.Count)];
                                    if (!pDeps.Contains(jid))
                                    {
                                        pDeps.Add(jid);
                                    }
                                }
                            }

                            // Unlike the other modes, this passes true as the flag before the out
                            // value; these jobs are then submitted explicitly further down.
                            bh.Service.BatchJobCreate(this.Arguments.QueueName,
                                                     pRandom.Next(0, this.Arguments.Lanes + 1),
                                                     this.Arguments.Description,
                                                     this.Arguments.Priority,
                                                     this.Arguments.SubmittedBy,
                                                     pProps,
                                                      null,
                                                      pDeps.ToArray(),
                                                      pAttachments,
                                                      true,
                                                     out BatchJobInfo pJob).CheckResult();

                            pJobIds.Add(pJob.Id);

                            Console.Write(this.Dot);

                            // A group ends after every 50th job or at the last iteration. For
                            // example, Iterations 120 gives groups of 50, 50 and 20, each followed
                            // by a star.
                            if ((i + 1) % 50 == 0 || i == (this.Arguments.Iterations - 1))
                            {
                                // Each job in the group is submitted separately, in creation
                                // order.
                                foreach(var jid in pJobIds)
                                {
                                    bh.Service.BatchJobSubmit(jid, this.Arguments.SubmittedBy).CheckResult();
                                }

                                pJobIds.Clear();

                                Console.Write(this.Star);
                            }
                        }
                    }
                }

                var dtEnd = DateTime.UtcNow;

                // NewLine ends the line of progress marks before the duration, which is printed as
                // a TimeSpan string.
                Console.Write(this.NewLine + "Duration: "+(dtEnd - dtStart).ToString());

                return 0;
            }

            // Command line arguments.
            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.AtMostOnce, HelpText = "Queue name. Defaults to 'Default'.", LongName = "queuename", ShortName = "q")]
                public string QueueName = "Default";

                [Argument(ArgumentType.AtMostOnce, HelpText = "Number of lanes to be used. Defaults to 0.", LongName = "lanes", ShortName = "l")]
                public int Lanes = 0;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Job priority. Defaults to Normal.", LongName = "priority", ShortName = "p")]
                public BatchJobPriority Priority = BatchJobPriority.Normal;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Job submitter. Defaults to 'Unknown'.", LongName = "submitter", ShortName = "s")]
                public string SubmittedBy = "Unknown";

                [Argument(ArgumentType.AtMostOnce, HelpText = "Display info for the job.", LongName = "description", ShortName = "d")]
                public string Description = "-/-";

                [Argument(ArgumentType.AtMostOnce, HelpText = "Waiting time in milliseconds.", LongName = "wait", ShortName = "w")]
                public int Waiting = -1;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Dependency mode. Defaults to 'None'.", LongName = "dependency", ShortName = "dep")]
                public DependencyMode DependencyMode = DependencyMode.None;

                [Argument(ArgumentType.Multiple, HelpText = "Properties in the format <name>=<value>.", LongName = "property", ShortName = "prop")]
                public string[] Properties;

                [Argument(ArgumentType.Multiple, HelpText = "Attachment path (multiple)", LongName = "attachment", ShortName = "a")]
                public string[] Attachments;

                /// <summary>
                /// Required; a value of 0 or less runs no loop iterations and creates no jobs.
                /// </summary>
                [Argument(ArgumentType.Required, HelpText = "Number of iterations.", LongName = "n")]
                public int Iterations;
            }

            /// <summary>
            /// Selects which branch of DoExecute runs: independent jobs, dependencies on any
            /// earlier job, or dependencies within groups of 50 that are submitted together.
            /// </summary>
            public enum DependencyMode
            {
                None,
                Network,
                ClustersOf50
            }
        }

        [Command("simworker", Description = "Simulates a worker that receives/processes jobs.")]
        public class SimulateWorkerCommand : ServiceCommandBase<SimulateWorkerCommand.CommandLineArguments>
        {
            /// <summary>
            /// Kept per command instance and used only for the failure draw.
            /// </summary>
            private readonly Random m_pRandom = new Random();

            public SimulateWorkerCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                var dtStart = DateTime.UtcNow;

                int nProcessedJobs = 0;

                using (var bh = BatchHub.AccessService())
                {
                    // Each iteration makes one receive call whether or not a job arrives, so
                    // Iterations bounds the number of polls, not the number of jobs processed.
                    for (var i = 0; i < this.Arguments.Iterations; i++)
                    {
                        // Lane filtering is requested only for a non-negative lane; the default -1
                        // passes false. bIsJob tells whether a job came back, and pJob is read
                        // only when it is true.
                        bh.Service.BatchJobReceive(this.Arguments.QueueName, this.Arguments.Lane >= 0, this.Arguments.Lane, this.Arguments.WorkerName, this.Arguments.Timeout, out bool bIsJob, out BatchJobInfo pJob).CheckResult();

                        if (bIsJob)
                        {
                            if(this.Arguments.Verbose)
                            {
                                // NewLine ends any run of progress marks before this message.
                                Console.WriteLine(this.NewLine + "Received job [ID={0}].", pJob.Id);
                            }
                            
                            // Each --log text is appended to the job's log in the order given,
                            // before the job is completed.
                            if ((null != this.Arguments.LogText))
                            {
                                foreach( var sText in this.Arguments.LogText)
                                {
                                    bh.Service.BatchJobAppendLog(pJob.Id, sText).CheckResult();
                                }
                            }

                            var nStatus = BatchJobCompletionStatus.Success;

                            // NextDouble lies in [0, 1), so Failure 0.25 marks about a quarter of
                            // jobs as Error, and 1.0 or more marks all of them. A value of 0 or
                            // less never fails.
                            if (this.Arguments.Failure > 0 && m_pRandom.NextDouble() <= this.Arguments.Failure)
                            {
                                nStatus = BatchJobCompletionStatus.Error;
                            }

                            bh.Service.BatchJobComplete(pJob.Id, nStatus).CheckResult();

                            // Counts every completed job, including those completed as Error.
                            nProcessedJobs++;

                            Console.Write( nStatus == BatchJobCompletionStatus.Error ? this.Cross : this.Star);
                        }
                        else
                        {
                            Console.Write(this.Dot);
                        }

                        // Pauses after each poll, including empty ones; the default -1 means no
                        // pause.
                        if (this.Arguments.Waiting > 0)
                        {
                            Thread.Sleep(this.Arguments.Waiting);
                        }
                    }
                }

                Console.WriteLine(this.NewLine + "Processed jobs: {0}", nProcessedJobs);

                var dtEnd = DateTime.UtcNow;

                Console.Write(this.NewLine + "Duration: "+(dtEnd - dtStart).ToString());

                return 0;
            }

            // Command line arguments.
            public class CommandLineArguments : ServiceCommandLineArgumentsBase
            {
                [Argument(ArgumentType.AtMostOnce, HelpText = "Queue name. Defaults to 'Default'.", LongName = "queuename", ShortName = "q")]
                public string QueueName = "Default";

                /// <summary>
                /// A negative value means no lane restriction; see the receive call.
                /// </summary>
                [Argument(ArgumentType.AtMostOnce, HelpText = "Lane number. Defaults to -1 (no specific lane).", LongName = "lane", ShortName = "l")]
                public long Lane = -1;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Worker name.", LongName = "workername", ShortName = "w")]
                public string WorkerName = "Unknown";

                [Argument(ArgumentType.AtMostOnce, HelpText = "Waiting time in milliseconds.", LongName = "wait")]
                public int Waiting = -1;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Timeout in seconds. Defaults to 10 seconds.", LongName = "timeout", ShortName = "t")]
                public int Timeout = 10;

                [Argument(ArgumentType.Multiple, HelpText = "Log text (multiple).", LongName = "log")]
                public string[] LogText;

                [Argument(ArgumentType.AtMostOnce, HelpText = "Probability of failure. Valid range is between 0.0 and 1.0. Defaults to 0.0.", LongName = "fail")]
                public double Failure = 0.0;

                [Argument(ArgumentType.Required, HelpText = "Number of iterations.", LongName = "n")]
                public int Iterations;
            }
        }
    }
}
