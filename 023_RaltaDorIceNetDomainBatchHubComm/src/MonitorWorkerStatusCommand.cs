/*
 * Runs an endless loop that takes worker alive-messages from a queue, keeps the latest one per
 * worker in memory and rewrites an XML report after every poll. Each pass receives at most one
 * message, updates or adds the matching Worker entry and acknowledges the message with an OK
 * result. It then drops workers silent for over 30 minutes, sorts the rest by name and overwrites
 * the report that listworkers reads. The worker list lives only in this process, so a restart
 * begins with an empty report.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Domain.BatchProcessing;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
	[Command ("monitorworkerstatus", Description = "Monitors the alive-messages from the workers and compiles a happiness report.")]
	public class MonitorWorkerStatusCommand : ServiceCommandBase<MonitorWorkerStatusCommand.CommandLineArguments>
	{
		#region Fields

		/// <summary>
		/// Latest status per worker, found by Name; kept across loop passes and written out in full
		/// on each one.
		/// </summary>
		private List<Worker> m_ltWorkers = new List<Worker> ();

		#endregion

		#region Constructor methods

		public MonitorWorkerStatusCommand (string[] args)
			: base (args)
		{
		}

		#endregion

		#region Implementation methods

		protected override int DoExecute ()
		{
			// There is no exit from this loop, so the command runs until the process is stopped
			// from outside.
			while (true)
			{
				var workerStatusClientQueue = new WorkerQueue<WorkerStatusJob, WorkerStatusResult> (Arguments.QueueName);
				var jobDefinition = workerStatusClientQueue.ReceiveJob (TimeSpan.FromSeconds (10));

				if (jobDefinition != null)
				{
					Console.WriteLine ("Received status from worker [{0}] at [{1}]: [{2}].", jobDefinition.CreatedBy, DateTimeUtils.SerializeUtc (jobDefinition.CreatedOn), jobDefinition.Description);

					// Linear search by CreatedBy: the first message from a name creates its entry,
					// and later ones overwrite its time and text.
					var worker = m_ltWorkers.Find (w => w.Name == jobDefinition.CreatedBy);

					if (worker == null)
					{
						worker = new Worker ()
						{
							Name = jobDefinition.CreatedBy,
						};

						m_ltWorkers.Add (worker);
					}

					worker.LastStatus         = jobDefinition.CreatedOn;
					worker.StatusDescription  = jobDefinition.Description;

					workerStatusClientQueue.SubmitResult (jobDefinition.Id, BatchProcessing.Service.Interface.JobCompletionStatus.OK, "Status received.", new WorkerStatusResult ());
				}
				else
				{
					Console.WriteLine ("No status messages available at [{0}].", DateTimeUtils.SerializeUtc (DateTime.UtcNow));
				}

				// Compares against UTC now: a status stamped 10:00 is kept at 10:29 and dropped on
				// the first pass after 10:30. Runs on empty polls too, so stale workers vanish
				// even when nothing arrives.
				m_ltWorkers.RemoveAll (w => w.LastStatus + TimeSpan.FromMinutes (30) < DateTime.UtcNow);
				m_ltWorkers.Sort (delegate (Worker x, Worker y) { return x.Name.CompareTo (y.Name); });

				// Rewritten on every pass, empty polls included, so the file always shows the list
				// after pruning and sorting.
				using (XmlWriter xw = XmlWriter.Create (Arguments.ReportFile))
				{
					xw.WriteStartDocument ();
					xw.WriteStartElement ("report");

					foreach (var worker in m_ltWorkers)
					{
						xw.WriteStartElement ("worker");
						xw.WriteAttributeString ("name", worker.Name);
						xw.WriteAttributeString ("lastStatus", DateTimeUtils.SerializeUtc (worker.LastStatus));
						xw.WriteString (worker.StatusDescription);
						xw.WriteEndElement ();
					}

					xw.WriteEndElement ();
					xw.WriteEndDocument ();
				}
			}
		}

		#endregion

		#region Nested types

		public class CommandLineArguments : ServiceCommandBase<MonitorWorkerStatusCommand.CommandLineArguments>.CommandLineArgumentsBase
		{
			#region Fields

			[Argument (ArgumentType.Required, ShortName = "q", LongName = "queuename", HelpText = "Name of the worker monitoring queue.")]
			public string QueueName;

			[Argument (ArgumentType.Required, ShortName = "r", LongName = "reportfile", HelpText = "Path of the report output XML file.")]
			public string ReportFile;

			#endregion

			#region Constructor methods

			public CommandLineArguments ()
			{
			}

			#endregion
		}

		public class Worker
		{
			#region Fields

			public string   Name;
			public DateTime LastStatus;
			public string   StatusDescription;

			#endregion
		}

		#endregion
	}
}
