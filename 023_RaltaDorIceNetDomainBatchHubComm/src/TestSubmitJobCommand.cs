/*
 * Submits a batch of test jobs to a client queue, one per iteration, and prints each returned job
 * id without waiting for any result. Each job carries three fixed name/value items, creator
 * Tester, and an application reference and description numbered by the iteration.
 */
using System;

using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("test-submitjob", Description = "Demonstrates submitting jobs.")]
	public class TestSubmitJobCommand : ServiceCommandBase<TestSubmitJobCommand.CommandLineArguments>
	{
		#region Constructor methods

		public TestSubmitJobCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			// Iterations defaults to 1; with 5 it submits APPDATA::0 through APPDATA::4, and zero
			// or less submits nothing.
			for (int i = 0; i < Arguments.Iterations; i++)
			{
				Console.WriteLine ("=== Iteration " + i + " ===");

				var clientQueue = new BatchProcessing.ClientQueue<DefaultJob, DefaultResult> (Arguments.QueueName);

				var jobData = new DefaultJob ();

				jobData.Items.Add (new DefaultDataItem () { Name = "Item 1", Value = "Value 1" });
				jobData.Items.Add (new DefaultDataItem () { Name = "Item 2", Value = "Value 2" });
				jobData.Items.Add (new DefaultDataItem () { Name = "Item 3", Value = "Value 3" });

				// The id returned here can be passed to readlog, and test-processjob can take
				// these jobs from the same queue.
				string workerId = clientQueue.SubmitJob (BatchProcessing.Service.Interface.JobPriority.Normal, "APPDATA::" + i.ToString (), "Tester", DateTime.UtcNow, "Test job #" + i.ToString (), jobData);

				Console.WriteLine ("Job [{0}] created.", workerId);
			}

			return 0;
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<TestSubmitJobCommand.CommandLineArguments>.CommandLineArgumentsBase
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
