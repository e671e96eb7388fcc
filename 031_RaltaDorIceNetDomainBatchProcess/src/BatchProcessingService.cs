/*
 * Runs a batch job workflow over a pair of message queues for each configured queue name. Clients
 * submit jobs to the job queue. Workers take jobs off it and post a processing marker and then a
 * result to the result queue. Clients poll, list or delete jobs by job ID. A job's ID is its
 * job-queue message ID, and each result-queue message this code sends carries that ID as its
 * correlation ID, with AppSpecific 0 marking a job in progress and 1 to 3 a completed job's
 * outcome. Every service method checks the license first and reaches a queue only through
 * AccessQueue. Job metadata travels in the message label as four CSV fields, and payloads travel
 * as UTF-16 bytes in the message body.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.Runtime.Serialization;

using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service
{
	/// <summary>
	/// IceNet Service.
	/// </summary>
	public class BatchProcessingService
		: IceNetService
	{
		/// <summary>
		/// Queue type.
		/// </summary>
		private enum QueueType : int
		{
			/// <summary>
			/// AccessQueue opens JobQueuePath for JobQueue and ResultQueuePath for any other value.
			/// </summary>
			JobQueue,
			ResultQueue
		}

		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.sv");
		/// <summary>
		/// Cached license verification result, shared by all instances; filled on the first call
		/// that gets a non-null result and never reset.
		/// </summary>
		private static ILicenseInfo s_pLicenseInfo = null;
		/// <summary>
		/// Guards the cache so that concurrent first calls run verification only once.
		/// </summary>
		private static object s_pLicenseInfoLock = new object();

		#region Service Methods

		/// <summary>
		/// Submits a job definition reference to the batch processing queue.
		/// </summary>
		/// <param name="queueName"></param>
		/// <param name="priority"></param>
		/// <param name="applicationReference"></param>
		/// <param name="createdBy"></param>
		/// <param name="createdOn"></param>
		/// <param name="description"></param>
		/// <param name="serializedData"></param>
		/// <returns>Job ID.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Client")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Submits job definition to batch processing queue.")]
		[return: ServiceParameter("JobID")]
		public string BatchProcessingSubmitJob(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("Priority")] JobPriority priority,
			[ServiceParameter("ApplicationReference")] [Description("An application-specific string (e.g. external job identification) that will be round-tripped to the job result.")] string applicationReference,
			[ServiceParameter("CreatedBy")] string createdBy,
			[ServiceParameter("CreatedOn")] DateTime createdOn,
			[ServiceParameter("Description")] string description,
			[ServiceParameter("SerializedData")] string serializedData
			)
		{
			CheckLicense();

			string jobId = string.Empty;

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitJob: " +
				"Sending message to job queue [Name={0}]...", queueName);

			// The lambda runs synchronously inside AccessQueue, so jobId is set by the time the
			// call returns; errors escape as exceptions rather than an empty ID.
			AccessQueue("BatchProcessingSubmitJob", queueName, QueueType.JobQueue, pQueue =>
			{
				using (Message msg = new Message())
				{
					// Keeping metadata in the label lets the listing methods read it with the body
					// filter turned off.
					msg.Label = EncodeLabel(applicationReference, createdBy, createdOn, description);
					msg.Priority = ToPriority(priority);

					// Encoding.Unicode writes UTF-16 little-endian, two bytes per character, so
					// "ab" becomes 4 bytes; the readers decode with the same encoding, and a null
					// serializedData makes GetBytes throw.
					byte[] buffer = Encoding.Unicode.GetBytes(serializedData);
					msg.BodyStream.Write(buffer, 0, buffer.Length);

					pQueue.Send(msg);

					// The message Id is assigned by Send, so it is read only afterwards; it
					// becomes the job ID that ReceiveJob copies into the result-queue
					// CorrelationId.
					jobId = msg.Id;
				}
				return;
			});
			s_pLog.DebugFormat("...done [ID={0}].", jobId);

			return jobId;
		}

		/// <summary>
		/// Deletes a batch job.
		/// </summary>
		/// <remarks>
		/// If the provided JobID argument matches but the JobStatus is different, the job is not deleted.
		/// </remarks>
		/// <param name="queueName"></param>
		/// <param name="jobId"></param>
		/// <param name="jobStatus"></param>
		/// <returns>Indicates if the job has been successfully deleted.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Client")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Deletes a batch job. If the provided JobID argument matches but the JobStatus is different, the job is not deleted.")]
		[return: ServiceParameter("DeleteSuccess")]
		[return: Description("Indicates if the job has been successfully deleted.")]
		public bool BatchProcessingDeleteJob(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("JobID")] string jobId,
			[ServiceParameter("JobStatus")] JobStatus jobStatus
			)
		{
			CheckLicense();

			bool result = false;

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingDeleteJob: " +
				"Deleting from queue [Name={0}], [ID={1}], [Status={2}]...", queueName, jobId, jobStatus);

			// Waiting jobs still sit in the job queue and are removed by message ID; any other
			// status is looked up in the result queue by correlation ID.
			switch (jobStatus)
			{

				// delete job
				case JobStatus.Waiting:
					{
						AccessQueue(
							"BatchProcessingDeleteJob",
							queueName,
							QueueType.JobQueue,
							pQueue =>
							{
								pQueue.MessageReadPropertyFilter.AppSpecific = true;
								pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

								try
								{
									// A zero timeout means no waiting; an IOTimeout is taken as no
									// matching waiting job and leaves result false, while any
									// other queue error propagates.
									using (Message msg = pQueue.ReceiveById(jobId, new TimeSpan(0, 0, 0)))
									{
										s_pLog.DebugFormat("...deleted message [ID={0}]...", msg.Id);
										result = true;
									}
								}
								catch (MessageQueueException ex)
								{
									if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
									{
										s_pLog.Debug("...timeout...");
									}
									else
									{
										throw;
									}
								}
							});
					}
					break;

				// delete result
				default:
					{
						AccessQueue(
							"BatchProcessingDeleteJob",
							queueName,
							QueueType.ResultQueue,
							pQueue =>
							{
								// AppSpecific must be in the read filter before peeking, because
								// it carries the status this branch compares.
								pQueue.MessageReadPropertyFilter.AppSpecific = true;
								pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

								try
								{
									string msgId = "";
									JobStatus msgStatus;

									// Peeking reads the first message correlated with the job
									// without removing it, so a status mismatch leaves the message
									// in place.
									using (Message msg = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0, 0, 0)))
									{
										msgId = msg.Id;
										// A worker's processing marker has AppSpecific 0 and maps
										// to Processing; a submitted result has 1, 2 or 3 and maps
										// to Completed.
										msgStatus = (msg.AppSpecific == 0) ? JobStatus.Processing : JobStatus.Completed;
									}

									// Only an exact match deletes, e.g. asking to delete a
									// Completed job that is still Processing returns false and
									// keeps the marker.
									if (msgStatus == jobStatus)
									{
										// Removal goes by the peeked message's own Id, not the
										// correlation ID, so the message whose status was checked
										// is the one removed.
										using (Message msg = pQueue.ReceiveById(msgId, new TimeSpan(0, 0, 0)))
										{
											s_pLog.DebugFormat("...deleted message [ID={0}]...", msg.Id);
											result = true;
										}
									}
								}
								catch (MessageQueueException ex)
								{
									if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
									{
										s_pLog.Debug("...timeout...");
									}
									else
									{
										throw;
									}
								}
							});
					}
					break;
			}

			s_pLog.DebugFormat("...done [DeleteSuccess={0}]", result);

			return result;
		}

		/// <summary>
		/// Receives the result or processing status of a batch job.
		/// </summary>
		/// <param name="queueName"></param>
		/// <param name="jobId"></param>
		/// <param name="checkWaiting"></param>
		/// <param name="pResult"></param>
		/// <returns>The job result status.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Client")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Receives the result or processing status of a batch job.")]
		[return: ServiceParameter("ResultStatus")]
		[return: Description("The job result status.")]
		public JobResultStatus BatchProcessingReceiveResult(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("JobID")] string jobId,
			[ServiceParameter("CheckWaiting")] [Description("Determines if waiting jobs are returned as 'Waiting'. If set to 'false', waiting jobs are returned as 'NotAvailable'.")] bool checkWaiting,
			[ServiceParameter("JobResult")] [Description("The job result. Only valid if ResultStatus is Completed.")] out JobResult pResult
			)
		{
			CheckLicense();

			// These defaults are what the caller gets when neither queue holds a message for the
			// job: no result object and NotAvailable.
			JobResult pJobResult = null;
			JobResultStatus resultStatus = JobResultStatus.NotAvailable;

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveResult: " +
				"Receiving message [Correlation ID={0}] from result queue [Name={1}], ...", jobId, queueName);

			// peek job definition queue
			if (checkWaiting)
			{
				// A job still in the job queue is reported as Waiting and the result queue is
				// skipped; with checkWaiting false this lookup never runs, so such a job reads as
				// NotAvailable.
				AccessQueue(
					"BatchProcessingReceiveResult",
					queueName,
					QueueType.JobQueue,
					pQueue =>
					{
						try
						{
							using (Message msg = pQueue.PeekById(jobId, new TimeSpan(0, 0, 0)))
							{
								s_pLog.DebugFormat("...received message [ID={0}]...", msg.Id);
								resultStatus = JobResultStatus.Waiting;
							}
						}
						catch (MessageQueueException ex)
						{
							if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
							{
								s_pLog.Debug("...timeout...");
							}
							else
							{
								throw;
							}
						}
					});
			}

			// peek result message
			if (resultStatus == JobResultStatus.NotAvailable)
			{
				// Reached when the job was not found waiting or waiting was not checked.
				AccessQueue(
					"BatchProcessingReceiveResult",
					queueName,
					QueueType.ResultQueue,
					pQueue =>
					{
						pQueue.MessageReadPropertyFilter.AppSpecific = true;
						pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

						try
						{
							// Peeking leaves the result in the queue, so it can be read repeatedly
							// until it is deleted or its TimeToBeReceived expires.
							using (Message msg = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0, 0, 0)))
							{
								s_pLog.DebugFormat("...received message [ID={0}]...", msg.Id);

								// processing
								if (msg.AppSpecific == 0)
								{
									resultStatus = JobResultStatus.Processing;
								}
								// completed
								else
								{
									resultStatus = JobResultStatus.Completed;

									pJobResult = new JobResult();
									pJobResult.Id = jobId;

									// ToCompletionStatus accepts only 1 to 3, so any other nonzero
									// AppSpecific throws ArgumentException here.
									pJobResult.CompletionStatus = ToCompletionStatus(msg.AppSpecific);

									string applicationReference;
									string createdBy;
									DateTime createdOn;
									string description;

									// The result label carries the original job's reference,
									// creator and date, which SubmitResult copies from the
									// processing marker, plus the worker's own description.
									DecodeLabel(msg.Label, out applicationReference, out createdBy, out createdOn, out description);

									pJobResult.ApplicationReference = applicationReference;
									pJobResult.CreatedBy = createdBy;
									pJobResult.CreatedOn = createdOn;
									pJobResult.Description = description;

									MemoryStream buffer = new MemoryStream();
									// The body is copied through a 64 KB scratch buffer into
									// memory and then decoded with the same UTF-16 encoding the
									// submitter used.
									StreamUtils.Copy(msg.BodyStream, buffer, new byte[64 * 1024]);

									pJobResult.SerializedData = Encoding.Unicode.GetString(buffer.ToArray());
								}
							}
						}
						catch (MessageQueueException ex)
						{
							if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
							{
								s_pLog.Debug("...timeout...");
							}
							else
							{
								throw;
							}
						}
					});
			}

			s_pLog.DebugFormat("...done [ResultStatus={0}]", resultStatus);

			// pResult stays null unless the status is Completed.
			pResult = pJobResult;
			return resultStatus;
		}

		/// <summary>
		/// Receives the waiting batch jobs of a queue.
		/// </summary>
		/// <param name="queueName"></param>
		/// <param name="maxResults"></param>
		/// <param name="aJobs"></param>
		/// <returns>The number of jobs waiting in the queue.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Client")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Receives the waiting batch jobs of a queue.")]
		[return: ServiceParameter("JobCount")]
		[return: Description("The number of jobs waiting in the queue.")]
		public int BatchProcessingGetJobQueue(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("MaxResults")] [Description("Limits the number of job definitions returned. A value of zero provides an empty result and only provides the number of jobs.")] int maxResults,
			[ServiceParameter("JobDefinitions")] [Description("The job definitions. The Category and SerializedData properties will be left empty.")] out JobDefinition[] aJobs
			)
		{
			CheckLicense();

			// The count call overwrites this; a failure there propagates as an exception, so -1 is
			// not returned.
			int jobCount = -1;

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetJobQueue: " +
				"Getting count of messages from job queue [Name={0}]...", queueName);

			AccessQueue(
				"BatchProcessingGetJobQueue",
				queueName,
				QueueType.JobQueue,
				pQueue =>
				{
					// The count comes from a separate queue session from the listing below, so it
					// can differ from the number of definitions returned if the queue changes in
					// between.
					jobCount = (int)MessageQueueExtensions.GetCount(pQueue);
					return;
				});

			s_pLog.DebugFormat("...count received [Job Count={0}]...", jobCount);
			s_pLog.DebugFormat("...receiving list of messages from Job Queue [Name={0}]...", queueName);

			// Stays empty when maxResults is zero or negative, so the caller then gets only the
			// count.
			List<JobDefinition> ltJobs = new List<JobDefinition>();

			// Note: big MSMQ problem with "MessageAlreadyReceived" exception!
			// Experimentally determined: use the Ex usage for the enumerator. Use a retry mechanism for safety.
			if (maxResults > 0)
			{
				AccessQueue(
					"BatchProcessingGetJobQueue",
					queueName,
					QueueType.JobQueue,
					pQueue =>
					{
						// set filter
						pQueue.MessageReadPropertyFilter.Id = true;
						// Only the fields a JobDefinition needs are read; Body is switched off so
						// payloads are not loaded, which is why SerializedData is set to empty
						// below.
						pQueue.MessageReadPropertyFilter.Priority = true;
						pQueue.MessageReadPropertyFilter.Label = true;
						pQueue.MessageReadPropertyFilter.ArrivedTime = true;

						// ignore default properties
						pQueue.MessageReadPropertyFilter.AdministrationQueue = false;
						pQueue.MessageReadPropertyFilter.CorrelationId = false;
						pQueue.MessageReadPropertyFilter.ResponseQueue = false;
						pQueue.MessageReadPropertyFilter.SentTime = false;
						pQueue.MessageReadPropertyFilter.Body = false;

						bool success = false;
						int retryCount = 0;
						// Each attempt rebuilds the list from scratch, and a
						// MessageAlreadyReceived during enumeration starts another attempt, up to
						// MaxRetryCount. If every attempt hits it, the loop ends without throwing
						// and the list holds what the last attempt gathered. With a MaxRetryCount
						// of zero the list stays empty.
						while (!success && retryCount < BatchProcessingConfig.Settings.MaxRetryCount)
						{
							ltJobs.Clear();
							try
							{
								// GetMessageEnumerator2 returns a dynamic enumerator that walks
								// the live queue.
								using (MessageEnumerator enQueue = pQueue.GetMessageEnumerator2())
								{
									// Stops at maxResults or at the end of the queue, whichever
									// comes first; e.g. maxResults 10 on a queue of 3 messages
									// yields 3 definitions.
									for (int index = 0; index < maxResults && enQueue.MoveNext(); index++)
									{
										Message msgQueue = enQueue.Current;

										JobDefinition pJob = new JobDefinition();

										pJob.Id = msgQueue.Id;
										// Maps the queue priority back into the five job levels
										// through the bucketing overload below.
										pJob.Priority = ToPriority(msgQueue.Priority);

										string applicationReference;
										string createdBy;
										DateTime createdOn;
										string description;

										DecodeLabel(msgQueue.Label, out applicationReference, out createdBy, out createdOn, out description);

										pJob.ApplicationReference = applicationReference;
										pJob.CreatedBy = createdBy;
										pJob.CreatedOn = createdOn;
										pJob.Description = description;
										pJob.SerializedData = "";

										ltJobs.Add(pJob);
									}
								}
								success = true;
							}
							catch (MessageQueueException exMsg)
							{
								if (exMsg.MessageQueueErrorCode == MessageQueueErrorCode.MessageAlreadyReceived)
								{
									retryCount++;
								}
								else
								{
									throw;
								}
							}
						}
					});
			}

			aJobs = ltJobs.ToArray();

			s_pLog.Debug("...done.");

			return jobCount;
		}

		/// <summary>
		/// Receives the completed job results of a queue that have not yet expired.
		/// </summary>
		/// <param name="queueName"></param>
		/// <param name="maxResults"></param>
		/// <param name="aJobs"></param>
		/// <returns>The number of job results in the queue.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Client")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Receives the completed job results of a queue that have not yet expired.")]
		[return: ServiceParameter("ResultCount")]
		[return: Description("The number of job results in the queue.")]
		public int BatchProcessingGetResultQueue(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("MaxResults")] [Description("Limits the number of job results returned. A value of zero provides an empty result and only provides the number of jobs.")] int maxResults,
			[ServiceParameter("JobDefinitions")] [Description("The job definitions together with their status information.")] out JobStatusInfo[] aJobs
			)
		{
			CheckLicense();

			int jobCount = -1;

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetResultQueue: " +
				"Getting count of messages from result queue [Name={0}]...", queueName);

			AccessQueue(
				"BatchProcessingGetResultQueue",
				queueName,
				QueueType.ResultQueue,
				pQueue =>
				{
					jobCount = (int)MessageQueueExtensions.GetCount(pQueue);
					return;
				});

			s_pLog.DebugFormat("...count received [Job Count={0}]...", jobCount);
			s_pLog.DebugFormat("...receiving list of messages from result queue [Name={0}]...", queueName);

			List<JobStatusInfo> ltJobs = new List<JobStatusInfo>();

			// Note: big MSMQ problem with "MessageAlreadyReceived" exception!
			// Experimentally determined: use the Ex usage for the enumerator. Use a retry mechanism for safety.
			if (maxResults > 0)
			{
				AccessQueue(
					"BatchProcessingGetResultQueue",
					queueName,
					QueueType.ResultQueue,
					pQueue =>
					{
						// set filter
						pQueue.MessageReadPropertyFilter.Id = true;
						// CorrelationId is read here because on result-queue messages it, not the
						// message Id, holds the job ID.
						pQueue.MessageReadPropertyFilter.CorrelationId = true;
						pQueue.MessageReadPropertyFilter.Priority = true;
						pQueue.MessageReadPropertyFilter.Label = true;
						pQueue.MessageReadPropertyFilter.ArrivedTime = true;
						// AppSpecific tells processing markers from completed results, so it must
						// be read.
						pQueue.MessageReadPropertyFilter.AppSpecific = true;

						// ignore default properties
						pQueue.MessageReadPropertyFilter.AdministrationQueue = false;
						pQueue.MessageReadPropertyFilter.ResponseQueue = false;
						pQueue.MessageReadPropertyFilter.SentTime = false;
						pQueue.MessageReadPropertyFilter.Body = false;

						bool success = false;
						int retryCount = 0;
						while (!success && retryCount < BatchProcessingConfig.Settings.MaxRetryCount)
						{
							ltJobs.Clear();
							try
							{
								using (MessageEnumerator enQueue = pQueue.GetMessageEnumerator2())
								{
									for (int index = 0; index < maxResults && enQueue.MoveNext(); index++)
									{
										Message msgQueue = enQueue.Current;

										JobStatusInfo pJob = new JobStatusInfo();

										// Listed entries are keyed by job ID, matching what
										// SubmitJob returned.
										pJob.Id = msgQueue.CorrelationId;
										pJob.Priority = ToPriority(msgQueue.Priority);
										// Both processing markers and completed results are
										// listed. A marker gets a CompletionStatus of 0 cast to
										// the enum, because ToCompletionStatus rejects 0.
										pJob.Status = (msgQueue.AppSpecific == 0) ? JobStatus.Processing : JobStatus.Completed;
										pJob.CompletionStatus = (pJob.Status == JobStatus.Completed) ? ToCompletionStatus(msgQueue.AppSpecific) : 0;

										string applicationReference;
										string createdBy;
										DateTime createdOn;
										string description;

										DecodeLabel(msgQueue.Label, out applicationReference, out createdBy, out createdOn, out description);

										pJob.ApplicationReference = applicationReference;
										pJob.CreatedOn = createdOn;
										pJob.CreatedBy = createdBy;
										pJob.Description = description;

										ltJobs.Add(pJob);
									}
								}
								success = true;
							}
							catch (MessageQueueException exMsg)
							{
								if (exMsg.MessageQueueErrorCode == MessageQueueErrorCode.MessageAlreadyReceived)
								{
									retryCount++;
								}
								else
								{
									throw;
								}
							}
						}
					});
			}

			aJobs = ltJobs.ToArray();

			s_pLog.Debug("...done.");

			return jobCount;
		}

		/// <summary>
		/// Receives a job definition for processing.
		/// </summary>
		/// <remarks>
		/// The job is deleted from the processing queue and a processing status message is sent to the result queue.
		/// </remarks>
		/// <param name="queueName"></param>
		/// <param name="timeout"></param>
		/// <returns>The job definition. Null/empty if no job is available within timeout period.</returns>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Worker")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Receives a job definition for processing. The job is deleted from the processing queue and a processing status message is sent to the result queue.")]		
		[return: ServiceParameter("JobDefinition")]
		[return: Description("The job definition. Null/empty if no job is available within timeout period.")]
		public JobDefinition BatchProcessingReceiveJob(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("Timeout")] [Description("Timeout period to wait for next batch job. Timeout period is measured in seconds. A timeout of zero waits infinitely. Do not use zero on web service connections.")] int timeout
			)
		{
			CheckLicense();

			JobDefinition pJob = null;
			// Converts seconds to a TimeSpan, e.g. 30 becomes 30 seconds; zero selects the
			// blocking Receive below.
			TimeSpan sTimeout = TimeSpan.FromSeconds(timeout);

			s_pLog.DebugFormat(
				"BatchProcessingService.BatchProcessingReceiveJob: " +
				"Receiving from job queue [Name={0}]...", queueName);

			AccessQueue(
				"BatchProcessingReceiveJob",
				queueName,
				QueueType.JobQueue,
				pQueue =>
				{
					// set filter
					pQueue.MessageReadPropertyFilter.Priority = true;

					Message msgJob = null;

					try
					{
						// Note: We also accept a zero timeout. Although this will not be used by the batch processing
						// API, we have to do it because the QueueReader class can be configured for that.
						if(sTimeout.Ticks == 0)
						{
							// Receive without a timeout blocks until a message arrives.
							msgJob = pQueue.Receive();
						}
						else
						{
							// Receive takes the message off the job queue, so from here on the job
							// no longer reads as Waiting.
							msgJob = pQueue.Receive(sTimeout);
						}
					}
					catch (MessageQueueException ex)
					{
						// A timeout leaves msgJob null, and the method then returns null; other
						// errors propagate.
						if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
						{
							s_pLog.Debug("...timeout...");
						}
						else
						{
							throw;
						}
					}

					if (msgJob != null)
					{
						s_pLog.DebugFormat("...received message [ID={0}]...", msgJob.Id);

						pJob = new JobDefinition();

						// The received message's Id is the job ID that SubmitJob returned.
						pJob.Id = msgJob.Id;
						pJob.Priority = ToPriority(msgJob.Priority);

						string applicationReference;
						string createdBy;
						DateTime createdOn;
						string description;

						DecodeLabel(msgJob.Label, out applicationReference, out createdBy, out createdOn, out description);

						pJob.ApplicationReference = applicationReference;
						pJob.CreatedBy = createdBy;
						pJob.CreatedOn = createdOn;
						pJob.Description = description;

						MemoryStream buffer = new MemoryStream();
						StreamUtils.Copy(msgJob.BodyStream, buffer, new byte[64 * 1024]);

						pJob.SerializedData = Encoding.Unicode.GetString(buffer.ToArray());
					}

					return;
				});

			// With no job there is no processing marker to send.
			if (pJob == null)
			{
				return pJob;
			}

			s_pLog.DebugFormat(
				"...sending processing message to result queue [Name={0}], [Correlation ID={1}]...",
				queueName, pJob.Id);

			// The marker is sent only after the job has left the job queue. Between the two steps
			// the job is in neither queue, so ReceiveResult reports NotAvailable.
			AccessQueue(
				"BatchProcessingReceiveJob",
				queueName,
				QueueType.ResultQueue,
				pQueue =>
				{
					using (Message msg = new Message())
					{
						// CorrelationId links the marker to the job, AppSpecific 0 marks it as
						// Processing, and TimeToBeReceived makes it expire after the queue's
						// configured ResultExpiration. The config lookup cannot miss here, because
						// AccessQueue has already checked the name.
						msg.CorrelationId = pJob.Id;
						// Keeps the original reference, creator and date so that SubmitResult can
						// copy them into the result label.
						msg.Label = EncodeLabel(pJob.ApplicationReference, pJob.CreatedBy, pJob.CreatedOn, "Processing job [ID=" + pJob.Id + "]");
						msg.AppSpecific = 0;
						msg.TimeToBeReceived = BatchProcessingConfig.Settings.Queues[queueName].ResultExpiration;

						// The body is a placeholder; callers read status from AppSpecific, not
						// from this text.
						byte[] buffer = Encoding.Unicode.GetBytes("Processing");
						msg.BodyStream.Write(buffer, 0, buffer.Length);

						pQueue.Send(msg);

						s_pLog.DebugFormat("...processing message [ID={0}] sent...", msg.Id);
					}
					
					return;
				});

			s_pLog.Debug("...done.");

			return pJob;
		}

		/// <summary>
		/// Submits a job result correlating to a job definition.
		/// </summary>
		/// <param name="queueName"></param>
		/// <param name="jobId"></param>
		/// <param name="completionStatus"></param>
		/// <param name="description"></param>
		/// <param name="serializedData"></param>
		[ServiceMethod]
		[ServiceCategory("IceNet.BatchProcessing.Worker")]
		[ServiceCategory("IceNet.BatchProcessing")]
		[Description("Submits a job result correlating to a job definition.")]
		public void BatchProcessingSubmitResult(
			[ServiceParameter("QueueName")] string queueName,
			[ServiceParameter("JobID")] string jobId,
			[ServiceParameter("CompletionStatus")] JobCompletionStatus completionStatus,
			[ServiceParameter("Description")] string description,
			[ServiceParameter("SerializedData")] string serializedData
			)
		{
			CheckLicense();

			s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitResult: " +
				"Peeking processing message [Correlation ID={0}] from result queue [Name={1}]...", jobId, queueName);

			AccessQueue(
				"BatchProcessingSubmitResult",
				queueName,
				QueueType.ResultQueue,
				pQueue =>
				{
					// AppSpecific is needed to tell a processing marker from a result that was
					// already submitted.
					pQueue.MessageReadPropertyFilter.AppSpecific = true;
					
					Message msgCorrelation = null;
					try
					{
						// Any queue error here, including a timeout meaning no marker exists,
						// becomes an ApplicationException, so a result is accepted only for a job
						// that a worker has received.
						msgCorrelation = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0, 0, 0));
						s_pLog.DebugFormat("...received processing message [ID={0}]...", msgCorrelation.Id);
					}
					catch (MessageQueueException ex)
					{
						throw new ApplicationException(
							string.Format("Processing message [Correlation ID={0}] not found in the result queue: {1}", jobId, ex.Message),
							ex);
					}

					// A nonzero AppSpecific means the first message for this job is already a
					// result, so a second submission is refused.
					if (msgCorrelation.AppSpecific != 0)
					{
						throw new ApplicationException(
							string.Format("Result of job [ID={0}] has already been submitted.", jobId));
					}

					string applicationReference;
					string createdBy;
					DateTime createdOn;
					string dummyDescription;

					// Only the reference, creator and date are kept; the marker's description is
					// replaced by the worker's.
					DecodeLabel(msgCorrelation.Label, out applicationReference, out createdBy, out createdOn, out dummyDescription);

					s_pLog.DebugFormat("...sending result message [Correlation ID={0}] to result queue [Name={1}]...", jobId, queueName);

					using (Message msgResult = new Message())
					{
						msgResult.CorrelationId = jobId;
						msgResult.TimeToBeReceived = BatchProcessingConfig.Settings.Queues[queueName].ResultExpiration;
						// Example: Warning is stored as 2, which ReceiveResult and the listing map
						// back to Warning.
						msgResult.AppSpecific = ToCompletionStatus(completionStatus);
						msgResult.Label = EncodeLabel(applicationReference, createdBy, createdOn, description);

						byte[] buffer = Encoding.Unicode.GetBytes(serializedData);
						msgResult.BodyStream.Write(buffer, 0, buffer.Length);

						// The result is sent before the marker is removed, so the job has a
						// message in the result queue across both steps.
						pQueue.Send(msgResult);

						s_pLog.DebugFormat("...result message [ID={0}] sent...", msgResult.Id);
					}

					s_pLog.DebugFormat("...receiving (deleting) processing message [ID={0}] from result queue [Name={1}]...", msgCorrelation.Id, queueName);

					try
					{
						// Removal is by the marker's own Id, so the result just sent, which shares
						// the correlation ID, stays in the queue.
						pQueue.ReceiveById(msgCorrelation.Id, new TimeSpan(0, 0, 0));
						s_pLog.Debug("...processing message received...");
					}
					catch (MessageQueueException ex)
					{
						// An IOTimeout here is logged and ignored, since the result is already in
						// the queue.
						if (ex.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout)
						{
							s_pLog.Debug("...timeout...");
						}
						else
						{
							throw;
						}
					}

					return;
				});

			s_pLog.Debug("...done.");
		}

		#endregion

		/// <summary>
		/// Accesses the queue.
		/// </summary>
		/// <param name="serviceMethod"></param>
		/// <param name="queueName"></param>
		/// <param name="queueType"></param>
		/// <param name="dAction"></param>
		private void AccessQueue(
			string serviceMethod,
			string queueName,
			QueueType queueType,
			Action<MessageQueue> dAction
			)
		{
			// An unknown queue name fails before any queue is touched, and the error is both
			// logged and thrown.
			BatchProcessingConfig.QueueConfig pQueueConfig;
			if (
				!BatchProcessingConfig.Settings.Queues.TryGetValue(
					queueName,
					out pQueueConfig)
				)
			{
				s_pLog.ErrorFormat(
					"BatchProcessingService.{0} [Queue Name={1}] error: Queue configuration not found.",
					serviceMethod, queueName);
				throw new ApplicationException(string.Format(
					"BatchProcessingService.{0} Queue [Name={1}] error: Queue configuration not found.",
					serviceMethod, queueName));
			}

			// Any value other than JobQueue resolves to the result queue path.
			string sQueuePath = (queueType == QueueType.JobQueue)
			    ? pQueueConfig.JobQueuePath
			    : pQueueConfig.ResultQueuePath;

			s_pLog.DebugFormat("...accessing MSMQ [Path={0}]...", sQueuePath);

			try
			{
				// A new MessageQueue is opened for every call and disposed afterwards, so the read
				// filter and formatter each lambda sets apply only to that call.
				using (MessageQueue queue = new MessageQueue(sQueuePath))
				{
					dAction(queue);
				}
			}
			catch (Exception ex)
			{
				// Errors that escape the action are logged with method, name and path and then
				// rethrown unchanged, so callers still see the original exception type.
				s_pLog.ErrorFormat(ex,
					"BatchProcessingService.{0} Queue [Name={1}], [Path={2}] error: {3}.",
					serviceMethod, queueName, sQueuePath, ex.Message);
				throw;
			}
		}

		internal string EncodeLabel(string applicationReference, string createdBy, DateTime createdOn, string description)
		{
			// Joins the four fields into one CSV line; the date goes through SerializeUtc so that
			// DecodeLabel can parse it back with ParseUtc.
			string label = CsvWriter.Join(new string[] { applicationReference, createdBy, DateTimeUtils.SerializeUtc(createdOn), description });
			return label;
		}

		internal void DecodeLabel(string label, out string applicationReference, out string createdBy, out DateTime createdOn, out string description)
		{
			string[] aLabel = CsvReader.Split(label);

			// The label must split into exactly four fields; any other count throws
			// ApplicationException, which aborts the calling read or listing.
			if (aLabel.Length != 4)
			{
				throw new ApplicationException("Label decode error.");
			}

			applicationReference = aLabel[0];
			createdBy = aLabel[1];
			createdOn = DateTimeUtils.ParseUtc(aLabel[2]);
			description = aLabel[3];
		}

		private MessagePriority ToPriority(JobPriority priority)
		{
			// Each defined JobPriority maps to the MessagePriority of the same name; an undefined
			// value throws instead of falling back to Normal.
			MessagePriority result = MessagePriority.Normal;

			switch (priority)
			{
				case JobPriority.VeryLow:
					result = MessagePriority.VeryLow;
					break;
				case JobPriority.Low:
					result = MessagePriority.Low;
					break;
				case JobPriority.Normal:
					result = MessagePriority.Normal;
					break;
				case JobPriority.High:
					result = MessagePriority.High;
					break;
				case JobPriority.VeryHigh:
					result = MessagePriority.VeryHigh;
					break;
				default:
					throw new ArgumentException("Wrong argument.", "priority");
			}

			return result;
		}

		private JobPriority ToPriority(MessagePriority priority)
		{
			JobPriority result = JobPriority.Normal;

			// Buckets the eight MessagePriority levels into five: Lowest and VeryLow give VeryLow,
			// Low gives Low, Normal and AboveNormal give Normal, High gives High, and VeryHigh and
			// Highest give VeryHigh. Example: AboveNormal is not below Normal but is below High,
			// so it yields Normal.
			if (priority < MessagePriority.Low)
			{
				result = JobPriority.VeryLow;
			}
			else if (priority < MessagePriority.Normal)
			{
				result = JobPriority.Low;
			}
			else if (priority < MessagePriority.High)
			{
				result = JobPriority.Normal;
			}
			else if (priority < MessagePriority.VeryHigh)
			{
				result = JobPriority.High;
			}
			else
			{
				result = JobPriority.VeryHigh;
			}

			return result;
		}

		private int ToCompletionStatus(JobCompletionStatus status)
		{
			// 0 is reserved in AppSpecific for the processing marker, so outcomes are stored as 1
			// to 3.
			int result = 0;

			switch (status)
			{
				case JobCompletionStatus.Success:
					result = 1;
					break;

				case JobCompletionStatus.Warning:
					result = 2;
					break;

				case JobCompletionStatus.Error:
					result = 3;
					break;

				default:
					throw new ArgumentException("Wrong argument.", "status");
			}

			return result;
		}

		private JobCompletionStatus ToCompletionStatus(int status)
		{
			JobCompletionStatus result = JobCompletionStatus.Success;

			// Inverse of the overload above; 0 and values outside 1 to 3 throw, so callers use it
			// only when AppSpecific is nonzero.
			switch (status)
			{
				case 1:
					result = JobCompletionStatus.Success;
					break;

				case 2:
					result = JobCompletionStatus.Warning;
					break;

				case 3:
					result = JobCompletionStatus.Error;
					break;

				default:
					throw new ArgumentException("Wrong argument.", "status");
			}

			return result;
		}

		private void CheckLicense()
		{
			// The lock makes concurrent first calls run verification once; later calls only take
			// the lock and check for null.
			lock (s_pLicenseInfoLock)
			{
				if (s_pLicenseInfo == null)
				{
					// The result is cached for the life of the process; a null result leaves the
					// cache empty, so verification runs again on the next call.
					s_pLicenseInfo = LicensingUtils.VerifyLicense(IceNetConfig.Settings.LicensePath);
				}
			}
		}
	}
}
