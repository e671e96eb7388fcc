/*
 * Runs client and worker sides of a job in one process for a given number of iterations. Each pass
 * submits a job with three fixed items, receives a job from the same queue as a worker, and echoes
 * its items into an OK result. It then asks the client queue for the submitted job's result and
 * prints the id, application reference and items when the status is Ready. One queue object of
 * each kind is created per pass.
 */
using System;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("test-roundtrip", Description = "Demonstrates a client/worker roundtrip.")]
	public class TestRoundtripCommand : ServiceCommandBase<TestRoundtripCommand.CommandLineArguments>
	{
		#region Constructor methods

		public TestRoundtripCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			for (int i = 0; i < Arguments.Iterations; i++)
			{
				Console.WriteLine ("=== Iteration " + i + " ===");

				var clientQueue = new BatchProcessing.ClientQueue<DefaultJob, DefaultResult> (Arguments.QueueName);

				var jobData = new DefaultJob ();

				jobData.Items.Add (new DefaultDataItem () { Name = "Item 1", Value = "Value 1" });
				jobData.Items.Add (new DefaultDataItem () { Name = "Item 2", Value = "Value 2" });
				jobData.Items.Add (new DefaultDataItem () { Name = "Item 3", Value = "Value 3" });

				// The returned string is the job id used below to fetch the result; iteration 2,
				// for example, submits application reference APPDATA::2 and description Test job
				// #2.
				string workerId = clientQueue.SubmitJob (BatchProcessing.Service.Interface.JobPriority.Normal, "APPDATA::" + i.ToString (), "Tester", DateTime.UtcNow, "Test job #" + i.ToString (), jobData);

				Console.WriteLine ("Job [{0}] created.", workerId);


				var workerQueue = new BatchProcessing.WorkerQueue<DefaultJob, DefaultResult> (Arguments.QueueName);

				// A null return within the 3-second timeout is logged as no job available, and the
				// result query below still runs.
				var job = workerQueue.ReceiveJob (TimeSpan.FromSeconds (3));

				if (job != null)
				{
					Console.WriteLine ("Processing job " + job.Id + ".");

					var resultData = new DefaultResult ();

					job.Data.Items.ForEach (item => resultData.Items.Add (item));

					workerQueue.SubmitResult (job.Id, BatchProcessing.Service.Interface.JobCompletionStatus.OK, "Mission accomplished.", resultData);

					Console.WriteLine ("Job " + job.Id + " completed.");
				}
				else
				{
					Console.WriteLine ("No job available.");
				}


				BatchProcessing.JobResult<DefaultResult> result;

				// The status is printed on every pass, but result is only read when it is Ready.
				BatchProcessing.Service.Interface.JobResultStatus status = clientQueue.ReceiveResult (workerId, true, out result);

				Console.WriteLine ("Result status for job [{0}]: {1}", workerId, status);

				if (status == BatchProcessing.Service.Interface.JobResultStatus.Ready)
				{
					Console.WriteLine ("    {0}=[{1}]", "Job ID", result.Id);
					Console.WriteLine ("    {0}=[{1}]", "Application Data", result.ApplicationReference);
					result.Data.Items.ForEach (d => Console.WriteLine ("    {0}=[{1}]", d.Name, d.Value));
				}

				Console.WriteLine ();
			}

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<TestRoundtripCommand.CommandLineArguments>.CommandLineArgumentsBase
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
