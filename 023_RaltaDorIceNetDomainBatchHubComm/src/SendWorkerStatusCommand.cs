/*
 * Submits a single alive-message job for a named worker to a monitoring queue and returns 0. It is
 * the producer side of monitorworkerstatus, which reads these jobs, tracks each worker by the
 * job's CreatedBy and writes the report.
 */
using System;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("sendworkerstatus", Description = "Sends a alive-messages from a worker process.")]
	public class SendWorkerStatusCommand : ServiceCommandBase<SendWorkerStatusCommand.CommandLineArguments>
	{
		#region Constructor methods

		public SendWorkerStatusCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			var workerStatusClientQueue = new ClientQueue<WorkerStatusJob, WorkerStatusResult> (Arguments.QueueName);

			// Stamps the message with the current UTC time; the monitor drops any worker whose
			// latest status is more than 30 minutes old by UTC now, so a worker has to send more
			// often than that to stay listed.
			workerStatusClientQueue.SubmitJob (BatchProcessing.Service.Interface.JobPriority.Normal, "WorkerStatus", Arguments.WorkerName, DateTime.UtcNow, Arguments.StatusMessage, new WorkerStatusJob ());

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<SendWorkerStatusCommand.CommandLineArguments>.CommandLineArgumentsBase
		{
			#region Fields

			[Argument (ArgumentType.Required, ShortName = "q", LongName = "queuename", HelpText = "Name of the worker monitoring queue.")]
			public string QueueName;

			[Argument (ArgumentType.Required, ShortName = "w", LongName = "workername", HelpText = "Name of the worker.")]
			public string WorkerName;

			[Argument (ArgumentType.Required, ShortName = "s", LongName = "statusmessage", HelpText = "Status message.")]
			public string StatusMessage;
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
