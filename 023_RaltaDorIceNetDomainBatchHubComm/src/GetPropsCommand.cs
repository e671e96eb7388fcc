/*
 * Reads the properties of one job from the named client queue and prints them as key=value lines.
 * It returns 0 once every pair is printed, and the printed form is what SetPropsCommand parses
 * back.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    /// <summary>
    /// This command gets the properties of a job.
    /// <para>GetPropsCommand &lt;jobid&gt; [-q:&lt;queuename&gt;]</para>
    /// </summary>
    [Command("getprops", Description = 
        "Gets the properties of a job.")]
    public class GetPropsCommand : ServiceCommandBase<GetPropsCommand.CommandLineArguments>
    {

        public GetPropsCommand(string[] args)
            : base(args)
        {
        }

        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

             
            // Only one id is passed in the array, so one entry is expected back.
            JobProperties[] properties = q.GetJobProperties(
                new string[] { Arguments.JobId });

            // Only the first entry is read, matching the single id that was requested.
            Dictionary<string,string> kvps = properties[0].Properties;

            foreach (KeyValuePair<string, string> kvp in kvps)
            {
                // The pair is joined with '=' as the separator and '"' as the quote character.
                // SetPropsCommand splits its -p values with CsvReader.Split using the same two
                // characters.
                Console.WriteLine(CsvWriter.Join(new string[] { kvp.Key, kvp.Value }, '=', '"'));
            }
     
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
