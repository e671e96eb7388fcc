/*
 * Holds per-queue job counts grouped by job state and completion outcome; it only carries the
 * numbers and computes nothing itself.
 */
using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	public class BatchQueueStatisticsInfo
	{

		/// <summary>
		/// Plain int fields default to zero, so a count that is never filled in reads as no jobs.
		/// </summary>
		[ServiceRequired]
		[Description("Count of all jobs in the queue.")]
		public int AllJobs;

		[ServiceRequired]
		[Description("Count of inactive jobs in the queue.")]
		public int InactiveJobs;

		[ServiceRequired]
		[Description("Count of jobs waiting for processing in the queue.")]
		public int WaitingJobs;

		[ServiceRequired]
		[Description("Count of jobs in the queue currently being processed.")]
		public int ProcessingJobs;

		[ServiceRequired]
		[Description("Count of all completed jobs in the queue.")]
		public int AllCompletedJobs;

		/// <summary>
		/// The three completion outcome counts follow the overall completed count, and each is
		/// required like the rest.
		/// </summary>
		[ServiceRequired]
		[Description("Count of jobs in the queue which completed successfully.")]
		public int CompletedSuccess;

		[ServiceRequired]
		[Description("Count of jobs in the queue which completed with a warning.")]
		public int CompletedWarning;

		[ServiceRequired]
		[Description("Count of jobs in the queue which completed with an error.")]
		public int CompletedError;

	} // class BatchQueueStatisticsInfo

} // namespace
