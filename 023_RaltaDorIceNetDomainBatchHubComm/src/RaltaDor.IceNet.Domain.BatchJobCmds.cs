#pragma warning disable 1591

namespace RaltaDor.IceNet.Domain.BatchHub.Command {
    using RaltaDor.IceNet.Sdk.Utils.CommandLine;
    using RaltaDor.IceNet.Domain.BatchProcessing;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    
    /// <summary>
    /// This command dequeues a job if available.
    /// <para>ReceiveJobCommand [-q:&lt;queuename&gt;] [-f:&lt;datafile&gt;] [-j:&lt;jobidfile&gt;]</para>
    /// </summary>
    [Command("receivejob", Description=@"Dequeues a job if available. Exits with 0 if successful, with 1 if no job is available.")]
    public class ReceiveJobCommand : ServiceCommandBase<ReceiveJobCommand.CommandLineArguments> {
        
        /// <summary>
        /// ReceiveJobCommand Constructor
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        public ReceiveJobCommand(string[] args) : 
                base(args) {
        }
        
        /// <summary>
        /// Returns 1 when no job arrives within the expiration period and 0 when a job is received.
        /// </summary>
        protected override int DoExecute() {
            WorkerQueue<DefaultJob, DefaultResult> q = new WorkerQueue<DefaultJob, DefaultResult>(Arguments.QueueName);
            // Expiration is in seconds; the default of 20 gives a 20 second period.
            JobDefinition<DefaultJob> job = q.ReceiveJob(TimeSpan.FromSeconds(Arguments.Expiration));
            if ((job != null)) {
                Console.WriteLine("Retrieved job [" + job.Id + "].");
                // Each output file is written only when its path is given; an existing file is
                // overwritten.
                if ((String.IsNullOrEmpty(Arguments.DataFilePath) == false)) {
                    File.WriteAllLines(Arguments.DataFilePath, DefaultDataItem.TransformData(job.Data.Items));
                }
                if ((String.IsNullOrEmpty(Arguments.JobIdFilePath) == false)) {
                    File.WriteAllText(Arguments.JobIdFilePath, job.Id);
                }
                if ((String.IsNullOrEmpty(Arguments.AppRefFilePath) == false)) {
                    File.WriteAllText(Arguments.AppRefFilePath, job.ApplicationReference);
                }
                if (Arguments.Verbose) {
                    Console.WriteLine("    {0}=[{1}]", "Job ID", job.Id);
                    Console.WriteLine("    {0}=[{1}]", "Application Data", job.ApplicationReference);
                    job.Data.Items.ForEach(delegate(DefaultDataItem d) {
                        Console.WriteLine("    {0}=[{1}]", d.Name, d.Value);
                    });
                }
            }
            else {
                // None of the output files is touched when no job is received.
                return 1;
            }
            return 0;
        }
        
        public class CommandLineArguments : CommandLineArgumentsBase {
            
            /// <summary>
            /// -j:&lt;file&gt; or --jobidfile:&lt;file&gt;, file to write  the  job ID to. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText="File to write the job ID to.", ShortName="j", LongName="jobidfile")]
            public string JobIdFilePath;
            
            /// <summary>
            /// -a:&lt;file&gt; or --appreffile:&lt;file&gt;, file to write the application data field to. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText="File to write the application data field to.", ShortName="a", LongName="appreffile")]
            public string AppRefFilePath;
            
            /// <summary>
            /// -f:&lt;file&gt; or --datafile:&lt;file&gt;, file to write  the  data items in the format &lt;name&gt;=&lt;value&gt;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText="File to write the data items in the format <name>=<value>.", ShortName="f", LongName="datafile")]
            public string DataFilePath;
            
            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText="Queue name. Defaults to \'Default\'.", ShortName="q", LongName="queuename")]
            public string QueueName = "Default";
            
            /// <summary>
            /// -e:&lt;expiration&gt; or --expiration:&lt;expiration&gt;, The expiration period in seconds. Defaults to 20. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText="Expiration period in seconds. Defaults to 20.", ShortName="e", LongName="expiration")]
            public int Expiration = 20;
        }
    }
}
