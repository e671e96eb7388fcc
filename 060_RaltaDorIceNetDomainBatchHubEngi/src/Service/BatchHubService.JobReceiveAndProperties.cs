/*
 * Implements the batch-job lifecycle operations of the batch hub service: a worker polls a queue
 * to receive a job and later marks it completed, while clients delete jobs, read their details and
 * read or write per-job property values. Jobs are found by ID through GetJobByUuid, except on
 * receive, where a ReceiveJobQuerySpecification yields the object ID of a scheduling record. Each
 * update runs inside Repository.ExecuteTransaction, wrapped in RetryOnDeadlock with maxAttempts of
 * 10. The property methods leave out attributes defined on the base "IceNet.BatchHub.Job" object
 * type, so only the queue type's own values are read or accepted.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Sdk.Extensibility;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using Cvt = RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubService.Cvt;

#endregion

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	/// <summary>
	/// The <b>IceNetDomainBatchHubEngine</b> service.
	/// </summary>
	public partial class BatchHubService : IceNetService, IBatchHubService
	{
		//
		//--------------------------------------------------------------------
		// IBatchHubService Methods
		//

		#region IBatchHubService Methods

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Receives job from queue to be processed by a batch worker.")]
		public void BatchJobReceive(
			[ServiceParameter("QueueName")]
			[ServiceRequired]
			[Description("The queue name.")]
				string queueName,
			[ServiceParameter("FilterLane")]
			[ServiceRequired]
			[Description("Set this parameter to [true] to receive jobs from a specific lane only. Otherwise jobs will be received from any lane of the queue")]
				bool filterLane,
			[ServiceParameter("Lane")]
			[ServiceRequired]
			[Description("The lane number. Only effective if the [FilterLane] parameter is set to [true].")]
				long lane,
			[ServiceParameter("WorkerName")]
			[ServiceRequired]
			[Description("The worker name. The job property [ProcessedBy] is set to this value.")]
				string workerName,
			[ServiceParameter("Timeout")]
			[ServiceRequired]
			[Description("The timeout period in seconds.")]
				int timeout,
			[ServiceParameter("JobReceived")]
			[ServiceRequired]
			[Description("Indicates whether a job has been received or no job was available within the timeout period.")]
				out bool isJobReceived,
			[ServiceParameter("Job")]
			[Description("The received batch job.")]
				out BatchJobInfo pBatchJobInfo)
		{
			//
			// Check method parameters.
			//

			ExceptionUtils.CheckParamNotNull("QueueName", queueName, true);
			ExceptionUtils.CheckParamNotNull("WorkerName", workerName, true);
			// A negative lane is rejected only when filtering, because -1 is the value the receive
			// query gets when FilterLane is false.
			if (filterLane && lane < 0)
			{
				// Invalid lane parameter specified.
				BatchHubEngineExceptionUtils.ThrowJobInvalidLane(null);
			}
			// The worker timestamp is updated before the lock and timeslot checks, so it is
			// recorded even when those checks return early with no job.
			UpdateWorkerActiveTimestamp(workerName);

			//
			// Check if queue is in scheduling lock or in scheduling timeslot.
			//

			BatchHubEngineConfig.QueueConfig pQueueConfig = BatchHubEngineConfig.Settings[Repository].GetQueueOrDefault(queueName);
			// With the scheduling lock set, the call blocks for the full timeout and then reports
			// no job, so a worker polling in a loop waits as it would on an empty queue instead of
			// calling back at once.
			if (pQueueConfig.SchedulingLock)
			{
				s_pLog.Debug("Scheduling Lock active, no jobs scheduled.");
				Thread.Sleep(TimeSpan.FromSeconds(timeout));
				isJobReceived = false;
				pBatchJobInfo = null;
				return;
			}
			// An empty timeslot list means no time restriction; otherwise the current UTC time
			// must fall inside at least one slot, or the same sleep-and-return-empty path is
			// taken.
			if (pQueueConfig.Timeslots.Any())
			{
				var timeslotsInWhichCurrentTimeIsIncluded =
					pQueueConfig.Timeslots.Any(t => t.IsInTimeslot(DateTime.UtcNow));
				if (!timeslotsInWhichCurrentTimeIsIncluded)
				{
					s_pLog.Debug("Not in Scheduling Timeslot, no jobs scheduled.");
					Thread.Sleep(TimeSpan.FromSeconds(timeout));
					isJobReceived = false;
					pBatchJobInfo = null;
					return;
				}
			}

			//
			// Fetch schedule entry.
			//

			ReceiveJobQuerySpecification.Result pQueryResult = null;
			var pSpec = new ReceiveJobQuerySpecification();
			var pParams = (ReceiveJobQuerySpecification.Parameters) pSpec.GetParameters();
			pParams.QueueId = BatchHubUtils.GetQueueByName(Repository, queueName).Id;
			// Example: FilterLane false with Lane 5 queries with -1, so the lane argument is
			// ignored; FilterLane true with Lane 5 queries lane 5 only.
			pParams.Lane = (filterLane ? lane : -1);
			var timeoutStartTimestamp = DateTime.UtcNow;
			var timeoutPeriod = TimeSpan.FromSeconds(timeout);
			var pollingInterval = pQueueConfig.PollingInterval;
			// The polling interval is capped at the timeout, e.g. an interval of 30 s with a 10 s
			// timeout sleeps 10 s between queries.
			if (pollingInterval > timeoutPeriod)
			{
				pollingInterval = timeoutPeriod;
			}
			bool bFinished = false;
			// The query always runs at least once, even with a timeout of 0. With a 10 s timeout
			// and a 4 s interval, queries run near 0, 4, 8 and 12 s; after the failed 12 s query
			// the elapsed time is past the timeout and the loop ends, so the wait can exceed the
			// timeout by up to one interval plus query time.
			while (!bFinished)
			{
				RetryOnDeadlock(
					maxAttempts: 10,
					dAction: () =>
					{
						// The result is assigned from inside the lambda, so the loop sees the
						// outcome of the last attempt.
						pQueryResult = (ReceiveJobQuerySpecification.Result) Repository.ExecuteQuery(pSpec, pParams);
					});
				if (pQueryResult.Success)
				{
					bFinished = true;
				}
				else if (DateTime.UtcNow >= timeoutStartTimestamp + timeoutPeriod)
				{
					bFinished = true;
				}
				else
				{
					Thread.Sleep(pollingInterval);
				}
			}
			// Process schedule entry.
			BatchJobInfo pReceivedJob = null;
			if (pQueryResult.Success)
			{
				// The receive query and this job update are separate transactions. If the update
				// fails, the catch block runs SubmitJobQuerySpecification for the same object ID
				// to set the scheduling record back to waiting, then rethrows the original
				// exception.
				try
				{
					//
					// Get job object and attribute.
					//

					RetryOnDeadlock(
						maxAttempts: 10,
						dAction: () =>
						{
							Repository.ExecuteTransaction(
								new Transactional(delegate
								{
									// Get job object and attribute.
									var pJob = Repository.Get<IJob>(pQueryResult.ObjectId);
									// Update job state.
									pJob.Status = "Processing";
									// ScheduledOn is set to the moment the job is received, not
									// when it was submitted.
									pJob.ScheduledOn = DateTime.UtcNow;
									// An empty worker name leaves any earlier ProcessedBy value in
									// place.
									if (!string.IsNullOrEmpty(workerName))
									{
										pJob.ProcessedBy = workerName;
									}
									// Get job data.
									pJob.GetAttrValues();
									// pReceivedJob is built inside the transaction and rebuilt on
									// each retry; its QueueName comes from the parameter, and
									// Status reads back the "Processing" value set just above.
									pReceivedJob = new BatchJobInfo
										{
											Id = pJob.Name,
											Description = pJob.Description,
											QueueName = queueName,
											Lane = pJob.Lane,
											Priority = (BatchJobPriority) pJob.Priority,
											Status = Cvt.ToBatchJobStatus(pJob.Status),
											CompletionStatus = Cvt.ToBatchJobCompletionStatus(pJob.CompletionStatus),
											SubmittedBy = pJob.SubmittedBy,
											SubmittedOn = pJob.SubmittedOn,
											ScheduledOn = pJob.ScheduledOn,
											ProcessedBy = pJob.ProcessedBy,
											CompletedOn = pJob.CompletedOn
										};
								}));
						});
				}
				catch (Exception pException)
				{
					s_pLog.WarnFormat(pException, "BatchJobReceive: Update of job object [Object ID={0}] failed after processing the scheduling record.", pQueryResult.ObjectId);
					s_pLog.Warn("Reverting the scheduling record status back to 'waiting'...");
					// The revert has its own deadlock retry; if it also fails, only a fatal log
					// entry is written and the original exception is still rethrown below.
					try
					{
						RetryOnDeadlock(
							maxAttempts: 10,
							dAction: () =>
							{
								Repository.ExecuteTransaction(
									new Transactional(delegate
									{
										var pSubmitQuerySpec = new SubmitJobQuerySpecification();
										SubmitJobQuerySpecification.Parameters pSubmitQueryParams = (SubmitJobQuerySpecification.Parameters)pSubmitQuerySpec.GetParameters();
										pSubmitQueryParams.ObjectId = pQueryResult.ObjectId;
										Repository.ExecuteQuery(pSubmitQuerySpec, pSubmitQueryParams);
									}));
							});
					}
					catch (Exception pException2)
					{
						s_pLog.FatalFormat(pException2, "BatchJobReceive: Reverting scheduling record changes failed after job object [Object ID={0}] update error. Scheduling record is in inconsistent state now.", pQueryResult.ObjectId);
					}
					// Rethrowing with a bare throw keeps the original stack trace; the out
					// parameters are never returned to the caller on this path.
					throw;
				}
			}

			//
			// Fill method output parameters with return values.
			//

			isJobReceived = (pReceivedJob != null);
			// isJobReceived is true only when the update transaction finished; when every query
			// failed until the timeout, pReceivedJob is still null.
			pBatchJobInfo = pReceivedJob;

			//
			// Trigger event.
			//

			if (isJobReceived)
			{
				// The received event is raised only after the job update has been committed, and
				// its arguments are built by a factory delegate carrying the job ID.
				ExtensibilityManager.TriggerEvent<IBatchJobReceivedEventImpl, BatchJobReceivedEventArgs>(
					() => new BatchJobReceivedEventArgs(this, pReceivedJob.Id));
			}
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Declare job as completed by a batch worker.")]
		public void BatchJobComplete(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId,
			[ServiceParameter("CompletionStatus")]
			[ServiceRequired]
			[Description("The job completion status.")]
				BatchJobCompletionStatus completionStatus)
		{
			//
			// Get job object and attribute.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

			// NotCompleted (NA) cannot be used to complete a job; only a real completion status may be recorded.
			if (completionStatus == BatchJobCompletionStatus.NotCompleted)
			{
				BatchHubEngineExceptionUtils.ThrowJobInvalidCompletionStatus(null, completionStatus);
			}

			// The job object is fetched once, outside the retry loop, so every retry attempt
			// updates the same instance.
			var pJob = GetJobByUuid(jobId);
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					Repository.ExecuteTransaction(
						new Transactional(delegate
						{
							// Update job state.
							pJob.Status = "Completed";
							// Cvt converts the enum to the string form stored on the job object.
							pJob.CompletionStatus = Cvt.ToBatchJobCompletionStatus(completionStatus);
							pJob.CompletedOn = DateTime.UtcNow;
							//
							// Remove scheduling entry.
							//

							var pCmdSpec = new CompleteJobQuerySpecification();
							CompleteJobQuerySpecification.Parameters pCmdParams = (CompleteJobQuerySpecification.Parameters)pCmdSpec.GetParameters();
							pCmdParams.ObjectId = pJob.Id;
							// Only Error marks the scheduling entry as failed; every other allowed
							// completion status is passed as not failed.
							pCmdParams.IsFailed = (completionStatus == BatchJobCompletionStatus.Error);
							Repository.ExecuteQuery(pCmdSpec, pCmdParams);
						}));
				});

			//
			// Trigger event.
			//

			ExtensibilityManager.TriggerEvent<IBatchJobCompletedEventImpl, BatchJobCompletedEventArgs>(
				() => new BatchJobCompletedEventArgs(this, pJob.Name));
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Deletes a batch job.")]
		public void BatchJobDelete(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId,
			[ServiceParameter("Status")]
			[ServiceRequired]
			[Description("The expected job status. The batch job is only deleted if the current status matches the [Status] parameter. This is to prevent jobs from being accidentially deleted under wrong assumptions.")]
				BatchJobStatus status)
		{
			//
			// Get job object and attribute.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

			// The job is looked up before the transaction, but its status is read inside it, so
			// the check and the delete run in the same transaction.
			var pJob = GetJobByUuid(jobId);
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					Repository.ExecuteTransaction(
						new Transactional(delegate
						{
							// Delete job only when not changed in the meantime.
							string currentJobStatus = pJob.Status;
							// The expected status enum is converted to the stored string so both
							// sides of the comparison use the same representation; on a mismatch
							// the throw happens before Destroy is reached.
							string requestedJobStatus = Cvt.ToBatchJobStatus(status);
							if (currentJobStatus != requestedJobStatus)
							{
								// Invalid status assumption.
								BatchHubEngineExceptionUtils.ThrowJobCannotDeleteWrongStatusAssumption(null, jobId, currentJobStatus, requestedJobStatus);
							}
							// Delete job object.
							pJob.Destroy();
						}));
				});
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Retrieves detail information for a batch job.")]
		public void BatchJobGetDetails(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId,
			[ServiceParameter("Job")]
			[ServiceRequired]
			[Description("The batch job basic data.")]
				out BatchJobInfo pJobInfo,
			[ServiceParameter("Properties")]
			[ServiceRequired]
			[Description("The batch job property values.")]
				out BatchJobPropertyInfo[] aProperties)
		{
			//
			// Get job object and attribute.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

			var pJob = GetJobByUuid(jobId);
			// Attribute values are loaded before the job fields are copied into the result.
			pJob.GetAttrValues();
			// QueueName is taken from the name of the job's object type here, while
			// BatchJobReceive uses its queue name parameter.
			pJobInfo = new BatchJobInfo
				{
					Id = pJob.Name,
					Description = pJob.Description,
					QueueName = pJob.ObjType.Name,
					Lane = pJob.Lane,
					Priority = (BatchJobPriority) pJob.Priority,
					Status = Cvt.ToBatchJobStatus(pJob.Status),
					CompletionStatus = Cvt.ToBatchJobCompletionStatus(pJob.CompletionStatus),
					SubmittedBy = pJob.SubmittedBy,
					SubmittedOn = pJob.SubmittedOn,
					ScheduledOn = pJob.ScheduledOn,
					ProcessedBy = pJob.ProcessedBy,
					CompletedOn = pJob.CompletedOn
				};

			// Retrieve job property values.
			aProperties = BatchJobGetProperties(jobId);
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Updates the description of a job.")]
		public void BatchJobSetDescription(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId,
			[ServiceParameter("Description")]
			[ServiceRequired(AllowEmptyStrings=true)]
			[Description("The description.")]
				string description)
		{
			//
			// Get job object and attribute.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
			// Passing false here matches AllowEmptyStrings=true on the parameter, so an empty
			// description is accepted.
			ExceptionUtils.CheckParamNotNull("Description", description, false);

			var pJob = GetJobByUuid(jobId);
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					Repository.ExecuteTransaction(
						new Transactional(delegate
						{
							// Update description.
							pJob.Description = description;
						}));
				});
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Retrieves batch job property values.")]
		[return: ServiceParameter("Properties")]
		[return: ServiceRequired]
		[return: Description("A list of batch job property values.")]
		public BatchJobPropertyInfo[] BatchJobGetProperties(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId)
		{
			//
			// Get attributes from job object.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

			var pJob = GetJobByUuid(jobId);

			// Attributes owned by this base job type are left out below, so only attributes added
			// by the queue's own type are returned.
			var pJobObjType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");
			AttrValue[] attrValues = null;
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					attrValues = pJob.GetAttrValues();
				});
			var result = new List<BatchJobPropertyInfo>();
			foreach (var attrValue in attrValues)
			{
				// This filter compares ObjType objects directly, while BatchJobSetProperties
				// compares their Ids.
				if (attrValue.AttrDef.ObjType != pJobObjType)
				{
					var v = new BatchJobPropertyInfo
						{
							Name = attrValue.AttrDef.Name,
							DisplayName = attrValue.AttrDef.GetDisplayName(),
							IsValueAssigned = attrValue.IsValueAssigned,
							Value = XmlAttrValueConvert.ToXmlAttrValue(attrValue.AttrDef.AttrType.ValueType, attrValue.Value),
							ValueType = attrValue.AttrDef.AttrType.ValueType
						};
					result.Add(v);
				}
			}
			// When the job has only base-type attributes, an empty array is returned.
			return result.ToArray();
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Retrieves batch job table property values.")]
		[return: ServiceParameter("TablePropertyRows")]
		[return: ServiceRequired]
		[return: Description("A list of table property rows.")]
		public BatchJobTablePropertyRowInfo[] BatchJobGetTableProperties(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId)
		{
			//
			// Get attributes from job object.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

			var pJob = GetJobByUuid(jobId);

			List<AttrValue[]> attrRows = null;
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					// Each list entry is one table row of attribute values; unlike
					// BatchJobGetProperties, no base-type filter is applied, so every value in a
					// row is returned.
					attrRows = pJob.GetTableAttrValues();
				});
			var jobTableRows = new List<BatchJobTablePropertyRowInfo>();
			foreach (AttrValue[] attrValues in attrRows)
			{
				var jobPropertyValues = new List<BatchJobPropertyInfo>();
				foreach (var attrValue in attrValues)
				{
					var v = new BatchJobPropertyInfo
					{
						Name = attrValue.AttrDef.Name,
						DisplayName = attrValue.AttrDef.GetDisplayName(),
						IsValueAssigned = attrValue.IsValueAssigned,
						Value = XmlAttrValueConvert.ToXmlAttrValue(attrValue.AttrDef.AttrType.ValueType, attrValue.Value),
						ValueType = attrValue.AttrDef.AttrType.ValueType
					};
					jobPropertyValues.Add(v);
				}
				// Each row becomes one BatchJobTablePropertyRowInfo, keeping the row order of
				// GetTableAttrValues.
				var jobTableRow = new BatchJobTablePropertyRowInfo
					{
						Values = jobPropertyValues.ToArray()
					};
				jobTableRows.Add(jobTableRow);
			}
			return jobTableRows.ToArray();
		}

		[ServiceMethod]
		[ServiceCategory("IceNet.BatchHub")]
		[ServiceCategory("IceNet.BatchHub.UI")]
		[Description("Sets batch job property values.")]
		public void BatchJobSetProperties(
			[ServiceParameter("JobId")]
			[ServiceRequired]
			[Description("The batch job ID.")]
				string jobId,
			[ServiceParameter("Properties")]
			[ServiceRequired]
			[Description("A list of property values to be set. Request a property template to get all available properties for the queue.")]
				BatchJobPropertyInfo[] aProperties)
		{
			//
			// Get attributes from job object.
			//

			ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
			ExceptionUtils.CheckParamNotNull("Properties", aProperties);
			// Every entry and its name are validated before the job is looked up, so a null entry
			// fails before any value is changed.
			Array.ForEach(aProperties, p =>
				{
					ExceptionUtils.CheckParamNotNull("Properties[i]", p);
					ExceptionUtils.CheckParamNotNull("Properties[i].Name", p.Name, true);
				});

			var pJob = GetJobByUuid(jobId);

			var pJobObjType = Repository.GetObjTypeByName("IceNet.BatchHub.Job");
			AttrValue[] aAttrValues = null;
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					// Only values whose attribute definition belongs to a type other than the base
					// job type can be set, matching what BatchJobGetProperties returns.
					aAttrValues = pJob.GetAttrValues().Where(a => a.AttrDef.ObjType.Id != pJobObjType.Id).ToArray();
				});
			foreach (var prop in aProperties)
			{
				// Names are matched with ordinal string equality, so case matters; if the request
				// lists the same name twice, the later entry wins.
				int index = Array.FindIndex(aAttrValues, a => a.AttrDef.Name == prop.Name);
				if (index >= 0)
				{
					aAttrValues[index].IsValueAssigned = prop.IsValueAssigned;
					// An unassigned property gets a null value; an assigned one is converted by
					// ToModelAttrValueChecked using the target attribute's value type.
					aAttrValues[index].Value = (prop.IsValueAssigned ? ToModelAttrValueChecked(pJob, prop.Name, aAttrValues[index].AttrDef.AttrType.ValueType, prop.Value) : null);
				}
				else
				{
					// Attributes not in queue type definition.
					BatchHubEngineExceptionUtils.ThrowQueueNamePropertyNameNotFound(null, pJob.ObjType.Name, prop.Name);
				}
			}
			// All filtered values, changed or not, are written back in one transaction, and only
			// after every requested name has been found.
			RetryOnDeadlock(
				maxAttempts: 10,
				dAction: () =>
				{
					Repository.ExecuteTransaction(
						new Transactional(delegate
						{
							pJob.SetAttrValues(aAttrValues);
						}));
				});
		}

		#endregion
	}
}
