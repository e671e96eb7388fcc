/*
 * Fetches the log of one job from a client queue by its job id, prints it to the console and
 * returns 0.
 */
using System;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("readlog", Description = "Reads the log of a job.")]
	public class ReadLogCommand : ServiceCommandBase<ReadLogCommand.CommandLineArguments>
	{
		#region Constructor methods

		public ReadLogCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			var clientQueue = new BatchProcessing.ClientQueue<DefaultJob, DefaultResult> (Arguments.QueueName);

			// The log is printed as returned, with no formatting or status check here.
			var jobLog = clientQueue.ReadJobLog (Arguments.JobId);

			Console.WriteLine (jobLog);

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<ReadLogCommand.CommandLineArguments>.CommandLineArgumentsBase
		{
			#region Fields

			[Argument (ArgumentType.Required, ShortName = "id", LongName = "jobid", HelpText = "The id of the job")]
			public string JobId;

			/// <summary>
			/// Optional; when omitted, the queue named Default is used, the same default as the
			/// test commands.
			/// </summary>
			[Argument (ArgumentType.AtMostOnce, ShortName = "q", LongName = "queuename", HelpText = "Queue name. Defaults to 'Default'.")]
			public string QueueName = "Default";

			#endregion

			#region Constructor methods

			public CommandLineArguments ()
			{
			}

			#endregion
		}

		#endregion
	}
}
