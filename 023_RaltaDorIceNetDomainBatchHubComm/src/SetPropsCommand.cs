using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{

    /// <summary>
    /// This command sets the properties of a job.
    /// <para>SetPropsCommand &lt;jobid&gt; [-q:&lt;queuename&gt;] -p:&lt;property&gt;</para>
    /// </summary>
    [Command("setprops", Description = 
        "Sets the properties of a job.")]
    public class SetPropsCommand : ServiceCommandBase<SetPropsCommand.CommandLineArguments>
    {
        public SetPropsCommand(string[] args)
            : base(args)
        {
        }

        protected override int DoExecute()
        {
            ClientQueue<DefaultJob, DefaultResult> q = new ClientQueue<DefaultJob, DefaultResult>(Arguments.QueueName);

               
            Dictionary<string, string> props = new Dictionary<string, string>();
            // A malformed property throws before anything is sent, so no property of the batch is
            // applied.
            foreach (string p in Arguments.JobProperties)
            {
                // The split honours double quotes, so a quoted "a=b" key or value may contain '='.
                string[] kvp = CsvReader.Split(p, '=', '"');
                if (kvp.Length != 2)
                {
                    throw new ApplicationException("Property format error.");
                }

                // A duplicate key keeps the last value given.
                props[kvp[0]] = kvp[1];
            }

            q.SetJobProperties(Arguments.JobId, props);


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
            /// -p:&lt;property&gt; or --property:&lt;property&gt;, in the format &lt;name&gt;=&lt;value&gt;. See CsvReader.Split for more details on formatting.
            /// </summary>
            [Argument(ArgumentType.RequiredMultipleValue, HelpText = "The properties in Key=Value syntax.", ShortName = "p", LongName = "property")]
            public string[] JobProperties;

            /// <summary>
            /// -q:&lt;queuename&gt; or --queuename:&lt;queuename&gt;, the queue name. Defaults to &quot;Default&quot;. Optional.
            /// </summary>
            [Argument(ArgumentType.Value, HelpText = "Queue name. Defaults to 'Default'.", ShortName = "q", LongName = "queuename")]
            public string QueueName = "Default"; 
        }
    }
}
