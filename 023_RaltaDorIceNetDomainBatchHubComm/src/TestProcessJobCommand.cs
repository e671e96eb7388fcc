/*
 * Acts as a test worker: each iteration polls a job queue once, echoes the job's items back as the
 * result with OK status and logs progress. A poll that yields nothing is logged and the loop moves
 * on, returning 0 once all iterations are done.
 */
using System;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("test-processjob", Description = "Demonstrates processing jobs.")]
	public class TestProcessJobCommand : ServiceCommandBase<TestProcessJobCommand.CommandLineArguments>
	{
		#region Constructor methods

		public TestProcessJobCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			// With Iterations of 3 it polls up to three times and handles at most three jobs; zero
			// or a negative count skips the loop.
			for (int i = 0; i < Arguments.Iterations; i++)
			{
				Console.WriteLine ("=== Iteration " + i + " ===");

				var workerQueue = new BatchProcessing.WorkerQueue<DefaultJob, DefaultResult> (Arguments.QueueName);

				// Passes a 3-second timeout; a null return is treated as no job being available.
				var job = workerQueue.ReceiveJob (TimeSpan.FromSeconds (3));

				if (job != null)
				{
					Console.WriteLine ("Processing job " + job.Id + ".");

					var resultData = new DefaultResult ();

					// Adds every input item to the result in order, so the result mirrors the job
					// data.
					job.Data.Items.ForEach (item => resultData.Items.Add (item));

					workerQueue.SubmitResult (job.Id, BatchProcessing.Service.Interface.JobCompletionStatus.OK, "Mission accomplished.", resultData);

					Console.WriteLine ("Job " + job.Id + " completed.");
				}
				else
				{
					Console.WriteLine ("No job available.");
				}
			}

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<TestProcessJobCommand.CommandLineArguments>.CommandLineArgumentsBase
		{
			#region Fields

			[Argument (ArgumentType.AtMostOnce, ShortName = "it", LongName = "iterations", HelpText = "Number of iterations. Defaults to 1. Use this argument for performance test purposes only.")]
			public int Iterations = 1;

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
