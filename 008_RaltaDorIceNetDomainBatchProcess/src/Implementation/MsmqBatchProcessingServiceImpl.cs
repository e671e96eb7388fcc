/*
 * Runs a batch-processing job service on top of MSMQ. Each configured queue name maps to a job
 * queue, a result queue and a data directory. Submitting a job sends a message to the job queue,
 * and its MSMQ message id becomes the job id. Receiving a job removes it from the job queue and
 * posts a "processing" placeholder to the result queue, correlated by that id. Submitting the
 * result then sends a result message with the same correlation id, carrying a completion code in
 * AppSpecific, and removes the placeholder. Every public method first calls CheckLicense, reaches
 * queues or files only through AccessQueue or AccessQueueData, and reads or writes job metadata as
 * a four-field message label through EncodeLabel and DecodeLabel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Messaging;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using System.IO;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    /// Holds no instance state; the logger and the cached license are static, so every instance
    /// shares them. Job ids passed in from outside are expected to be MSMQ message ids returned by
    /// BatchProcessingSubmitJob.
    /// </summary>
    public class MsmqBatchProcessingServiceImpl : IBatchProcessingServiceImpl
    {
        #region Private Members & Methods

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.mq");
        /// <summary>
        /// Stays null until LicensingUtils.CheckLicense returns a non-null value; after that,
        /// CheckLicense stops calling it again.
        /// </summary>
        private static ILicenseInfo s_pLicenseInfo = null;
        /// <summary>
        /// Guards the check-and-assign of s_pLicenseInfo, so concurrent first calls do not both run
        /// the license check.
        /// </summary>
        private static object s_pLicenseInfoLock = new object();

        /// <summary>
        /// Tells AccessQueue whether to open the configured job queue path or the result queue
        /// path.
        /// </summary>
        private enum QueueType { JobQueue, ResultQueue };

        #endregion

        #region Service Methods

        #region BatchProcessingSubmitJob

        /// <summary>
        /// Sends one job message and returns its MSMQ-assigned id. The body is the UTF-16
        /// (Encoding.Unicode) bytes of serializedData. BatchProcessingReceiveJob and
        /// BatchProcessingReceiveResult decode the body with the same encoding, so the two sides
        /// must stay in step.
        /// </summary>
        public string BatchProcessingSubmitJob(string queueName, JobPriority priority, string applicationReference, string createdBy, DateTime createdOn, string description, string serializedData)
        {
            CheckLicense();

            // If the send fails, AccessQueue throws, so an empty id is never returned.
            string jobId = String.Empty;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitJob: Sending message to job queue [Name={0}]...", queueName);
            AccessQueue("BatchProcessingSubmitJob", queueName, QueueType.JobQueue, pQueue =>
            {
                using (Message pMessage = new Message())
                {
                    // Recoverable asks MSMQ to store the message on disk rather than only in
                    // memory, so it survives a restart of the queue service.
                    pMessage.Recoverable = true;
                    // The label is the only place the job metadata is stored. DecodeLabel requires
                    // exactly the four fields written here.
                    pMessage.Label = EncodeLabel(applicationReference, createdBy, createdOn, description);
                    // ToPriority throws ArgumentException for a value outside the five named
                    // priorities, and AccessQueue wraps that exception.
                    pMessage.Priority = ToPriority(priority);
                    byte[] abSerializedData = Encoding.Unicode.GetBytes(serializedData);
                    pMessage.BodyStream.Write(abSerializedData, 0, abSerializedData.Length);

                    pQueue.Send(pMessage);
                    // The id is read after Send because MSMQ assigns it during the send.
                    jobId = pMessage.Id;
                }
            });
            s_pLog.DebugFormat("...done [ID={0}].", jobId);

            return jobId;
        }

        #endregion

        #region BatchProcessingDeleteJob

        /// <summary>
        /// Returns true only when a message was actually removed. A Waiting job is removed from the
        /// job queue by its own id. For any other status, the method looks in the result queue for
        /// the message correlated to the job and removes it only if its state matches jobStatus.
        /// </summary>
        public bool BatchProcessingDeleteJob(string queueName, string jobId, JobStatus jobStatus)
        {
            CheckLicense();

            bool result = false;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingDeleteJob: Deleting from queue [Name={0}], [ID={1}], [Status={2}]...", queueName, jobId, jobStatus);
            // Waiting means the job message has not yet been received by a worker, so it is still
            // in the job queue.
            if (jobStatus == JobStatus.Waiting)
            {
                AccessQueue("BatchProcessingDeleteJob", queueName, QueueType.JobQueue, pQueue =>
                {
                    pQueue.MessageReadPropertyFilter.AppSpecific = true;
                    pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

                    try
                    {
                        // The zero timeout makes this return at once. The code treats IOTimeout as
                        // "the job is not there", which leaves result false instead of failing.
                        using (Message pMessage = pQueue.ReceiveById(jobId, new TimeSpan(0)))
                        {
                            s_pLog.DebugFormat("...deleted message [ID={0}]...", pMessage.Id);
                            result = true;
                        }
                    }
                    catch (MessageQueueException pEx)
                    {
                        // Errors other than IOTimeout go up to AccessQueue, which logs them and
                        // rewraps them as ApplicationException.
                        if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                        else throw;
                    }
                });
            }
            else
            {
                AccessQueue("BatchProcessingDeleteJob", queueName, QueueType.ResultQueue, pQueue =>
                {
                    pQueue.MessageReadPropertyFilter.AppSpecific = true;
                    pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

                    try
                    {
                        // The message is peeked first and then removed by its own id, so the state
                        // can be inspected without consuming the message.
                        string queueId = "";
                        JobStatus status;
                        using (Message pMessage = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0)))
                        {
                            queueId = pMessage.Id;
                            // A placeholder with the Processing code counts as Processing; every
                            // other AppSpecific value counts as Completed.
                            status = (pMessage.AppSpecific == (int)JobCompletionStatus.Processing ? JobStatus.Processing : JobStatus.Completed);
                        }
                        // The message is removed only when the caller's expected state matches.
                        // For example, asking to delete a Completed job that still has a
                        // Processing placeholder returns false and leaves the placeholder in
                        // place.
                        if (status == jobStatus)
                        {
                            // Removal uses the peeked message's own id, not the correlation id, so
                            // exactly the inspected message is taken. If that message is gone by
                            // now, the IOTimeout branch leaves result false.
                            using (Message pMessage = pQueue.ReceiveById(queueId, new TimeSpan(0)))
                            {
                                s_pLog.DebugFormat("...deleted message [ID={0}]...", pMessage.Id);
                                result = true;
                            }
                        }
                    }
                    catch (MessageQueueException pEx)
                    {
                        if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                        else throw;
                    }
                });
            }
            s_pLog.DebugFormat("...done [DeleteSuccess={0}]", result);

            return result;
        }

        #endregion

        #region BatchProcessingReceiveResult

        /// <summary>
        /// Looks up a job without removing anything, because only Peek calls are used. If
        /// checkWaiting is set, the job queue is checked first and a hit yields Waiting. Otherwise,
        /// or on a miss, the result queue decides between Processing and Completed. If neither
        /// queue holds the job, the result is NotAvailable. pResult is non-null only for Completed.
        /// </summary>
        public JobResultStatus BatchProcessingReceiveResult(string queueName, string jobId, bool checkWaiting, out JobResult pResult)
        {
            CheckLicense();

            JobResult pJobResult = null;
            JobResultStatus resultStatus = JobResultStatus.NotAvailable;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveResult: Receiving message [Correlation ID={0}] from result queue [Name={1}], ...", jobId, queueName);
            if (checkWaiting)
            {
                AccessQueue("BatchProcessingReceiveResult", queueName, QueueType.JobQueue, pQueue =>
                {
                    try
                    {
                        // A hit by id in the job queue means no worker has received the job yet.
                        using (Message pMessage = pQueue.PeekById(jobId, new TimeSpan(0)))
                        {
                            s_pLog.DebugFormat("...received message [ID={0}]...", pMessage.Id);
                            resultStatus = JobResultStatus.Waiting;
                        }
                    }
                    catch (MessageQueueException pEx)
                    {
                        if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                        else throw;
                    }
                });
            }
            // The result queue is consulted only when the job was not found waiting, or when that
            // check was skipped.
            if (resultStatus == JobResultStatus.NotAvailable)
            {
                AccessQueue("BatchProcessingReceiveResult", queueName, QueueType.ResultQueue, pQueue =>
                {
                    // AppSpecific must be in the read filter, or the peeked message would not
                    // carry the completion code tested below.
                    pQueue.MessageReadPropertyFilter.AppSpecific = true;
                    pQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(string) });

                    try
                    {
                        using (Message pMessage = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0)))
                        {
                            s_pLog.DebugFormat("...received message [ID={0}]...", pMessage.Id);

                            if (pMessage.AppSpecific == (int)JobCompletionStatus.Processing)
                            {
                                resultStatus = JobResultStatus.Processing;
                            }
                            else
                            {
                                resultStatus = JobResultStatus.Completed;
                                pJobResult = new JobResult();

                                pJobResult.Id = jobId;
                                // ToCompletionStatus accepts only the codes 1, 2 and 3. Any other
                                // code throws, and AccessQueue wraps the exception.
                                pJobResult.CompletionStatus = ToCompletionStatus(pMessage.AppSpecific);

                                string sApplicationReference, sCreatedBy, sDescription;
                                DateTime dtCreatedOn;
                                DecodeLabel(pMessage.Label, out sApplicationReference, out sCreatedBy, out dtCreatedOn, out sDescription);
                                pJobResult.ApplicationReference = sApplicationReference;
                                pJobResult.CreatedBy = sCreatedBy;
                                pJobResult.CreatedOn = dtCreatedOn;
                                pJobResult.Description = sDescription;

                                MemoryStream pSerializedDataStream = new MemoryStream();
                                // Copies the whole body through a 64 KB buffer and then decodes it
                                // as UTF-16, mirroring how BatchProcessingSubmitResult wrote it.
                                StreamUtils.Copy(pMessage.BodyStream, pSerializedDataStream, new byte[65536]);
                                pJobResult.SerializedData = Encoding.Unicode.GetString(pSerializedDataStream.ToArray());
                            }
                        }
                    }
                    catch (MessageQueueException pEx)
                    {
                        if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                        else throw;
                    }
                });
            }
            s_pLog.DebugFormat("...done [ResultStatus={0}]", resultStatus);

            // Null unless the result queue held a completed result for the job.
            pResult = pJobResult;

            return resultStatus;
        }

        #endregion

        #region BatchProcessingGetJobQueue

        /// <summary>
        /// Returns the total message count of the job queue and fills aJobs with at most maxResults
        /// job definitions, in enumeration order, without bodies. The count and the list come from
        /// two separate queue openings, so they may differ if the queue changes in between.
        /// </summary>
        public int BatchProcessingGetJobQueue(string queueName, int maxResults, out JobDefinition[] aJobs)
        {
            CheckLicense();

            // This -1 is always replaced when the count call succeeds; a failure throws instead.
            int jobCount = -1;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetJobQueue: Getting count of messages from job queue [Name={0}]...", queueName);
            AccessQueue("BatchProcessingGetJobQueue", queueName, QueueType.JobQueue, pQueue =>
            {
                jobCount = (int)pQueue.GetCount();
            });
            s_pLog.DebugFormat("...count received [Job Count={0}]...", jobCount);

            s_pLog.DebugFormat("...receiving list of messages from Job Queue [Name={0}]...", queueName);
            List<JobDefinition> ltJobs = new List<JobDefinition>();
            // If maxResults is zero or negative, the listing is skipped and an empty array is
            // returned along with the count.
            if (maxResults > 0)
            {
                AccessQueue("BatchProcessingGetJobQueue", queueName, QueueType.JobQueue, pQueue =>
                {
                    // Only the properties needed for JobDefinition are read. Body is off, so
                    // message bodies are not fetched, and SerializedData is set to an empty
                    // string.
                    pQueue.MessageReadPropertyFilter.Id = true;
                    pQueue.MessageReadPropertyFilter.Priority = true;
                    pQueue.MessageReadPropertyFilter.Label = true;
                    pQueue.MessageReadPropertyFilter.ArrivedTime = true;
                    pQueue.MessageReadPropertyFilter.AdministrationQueue = false;
                    pQueue.MessageReadPropertyFilter.CorrelationId = false;
                    pQueue.MessageReadPropertyFilter.ResponseQueue = false;
                    pQueue.MessageReadPropertyFilter.SentTime = false;
                    pQueue.MessageReadPropertyFilter.Body = false;

                    bool bInterruptOcurred = false;
                    int iRetryCount = 0;
                    // Each attempt restarts the listing from an empty list. An attempt is retried
                    // only when a message was received by someone else mid-enumeration. With
                    // MaxRetryCount 3, up to three attempts are made. If all three are
                    // interrupted, the entries gathered by the last attempt are returned. With
                    // MaxRetryCount 0 or less, nothing is listed.
                    while (!bInterruptOcurred && iRetryCount < BatchProcessingConfig.Settings.Queues[queueName].Msmq.MaxRetryCount)
                    {
                        ltJobs.Clear();
                        try
                        {
                            // The enumerator walks the live queue without removing messages.
                            using (MessageEnumerator pEnumerator = pQueue.GetMessageEnumerator2())
                            {
                                // Stops at maxResults or at the end of the queue. For example,
                                // maxResults 10 with 4 queued messages yields 4 jobs.
                                for (int i = 0; i < maxResults && pEnumerator.MoveNext(); i++)
                                {
                                    Message pMessage = pEnumerator.Current;

                                    JobDefinition pJob = new JobDefinition();
                                    // The message id is the job id, the same value that
                                    // BatchProcessingSubmitJob returned.
                                    pJob.Id = pMessage.Id;
                                    pJob.Priority = ToPriority(pMessage.Priority);

                                    string applicationReference, createdBy, description;
                                    DateTime createdOn;

                                    DecodeLabel(pMessage.Label, out applicationReference, out createdBy, out createdOn, out description);
                                    pJob.ApplicationReference = applicationReference;
                                    pJob.CreatedBy = createdBy;
                                    pJob.CreatedOn = createdOn;
                                    pJob.Description = description;
                                    pJob.SerializedData = "";

                                    ltJobs.Add(pJob);
                                }
                            }
                            // Reached only after a full pass, and setting the flag ends the retry
                            // loop.
                            bInterruptOcurred = true;
                        }
                        catch (MessageQueueException pEx)
                        {
                            // Other queue errors are rethrown and end the whole call.
                            if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.MessageAlreadyReceived) iRetryCount++;    //Retry if message was deleted while enumerating.
                            else throw;
                        }
                    }
                });
            }
            aJobs = ltJobs.ToArray();
            s_pLog.Debug("...done.");

            return jobCount;
        }

        #endregion

        #region BatchProcessingGetResultQueue

        /// <summary>
        /// Same count-then-list scheme as BatchProcessingGetJobQueue, applied to the result queue.
        /// Each entry is either a processing placeholder or a final result.
        /// </summary>
        public int BatchProcessingGetResultQueue(string queueName, int maxResults, out JobStatusInfo[] aJobs)
        {
            CheckLicense();

            int jobCount = -1;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetResultQueue: Getting count of messages from result queue [Name={0}]...", queueName);
            AccessQueue("BatchProcessingGetResultQueue", queueName, QueueType.ResultQueue, pQueue =>
            {
                jobCount = (int)pQueue.GetCount();
            });
            s_pLog.DebugFormat("...count received [Job Count={0}]...", jobCount);

            s_pLog.DebugFormat("...receiving list of messages from result queue [Name={0}]...", queueName);
            List<JobStatusInfo> ltJobs = new List<JobStatusInfo>();
            if (maxResults > 0)
            {
                AccessQueue("BatchProcessingGetResultQueue", queueName, QueueType.ResultQueue, pQueue=>
                {
                    pQueue.MessageReadPropertyFilter.Id = true;
                    // CorrelationId must be read because it carries the job id. The result
                    // message's own id is not the job id.
                    pQueue.MessageReadPropertyFilter.CorrelationId = true;
                    pQueue.MessageReadPropertyFilter.Priority = true;
                    pQueue.MessageReadPropertyFilter.Label = true;
                    pQueue.MessageReadPropertyFilter.ArrivedTime = true;
                    pQueue.MessageReadPropertyFilter.AppSpecific = true;
                    pQueue.MessageReadPropertyFilter.AdministrationQueue = false;
                    pQueue.MessageReadPropertyFilter.ResponseQueue = false;
                    pQueue.MessageReadPropertyFilter.SentTime = false;
                    pQueue.MessageReadPropertyFilter.Body = false;

                    bool bInterruptOcurred = false;
                    int iRetryCount = 0;
                    while (!bInterruptOcurred && iRetryCount < BatchProcessingConfig.Settings.Queues[queueName].Msmq.MaxRetryCount)
                    {
                        ltJobs.Clear();
                        try
                        {
                            using (MessageEnumerator pEnumerator = pQueue.GetMessageEnumerator2())
                            {
                                for (int i = 0; i < maxResults && pEnumerator.MoveNext(); i++)
                                {
                                    Message pMessage = pEnumerator.Current;

                                    JobStatusInfo pJob = new JobStatusInfo();
                                    pJob.Id = pMessage.CorrelationId;
                                    pJob.Priority = ToPriority(pMessage.Priority);
                                    pJob.Status = (pMessage.AppSpecific == (int)JobCompletionStatus.Processing ? JobStatus.Processing : JobStatus.Completed);
                                    // Placeholders get CompletionStatus Processing. For results,
                                    // the code is mapped back and throws for anything other than
                                    // 1, 2 or 3.
                                    pJob.CompletionStatus = (pJob.Status == JobStatus.Completed ? ToCompletionStatus(pMessage.AppSpecific) : JobCompletionStatus.Processing);

                                    string applicationReference, createdBy, description;
                                    DateTime createdOn;
                                    DecodeLabel(pMessage.Label, out applicationReference, out createdBy, out createdOn, out description);
                                    pJob.ApplicationReference = applicationReference;
                                    pJob.CreatedOn = createdOn;
                                    pJob.CreatedBy = createdBy;
                                    pJob.Description = description;

                                    ltJobs.Add(pJob);
                                }
                            }
                            bInterruptOcurred = true;
                        }
                        catch (MessageQueueException pEx)
                        {
                            if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.MessageAlreadyReceived) iRetryCount++;    //Retry if message was deleted while enumerating.
                            else throw;
                        }
                    }
                });
            }
            aJobs = ltJobs.ToArray();
            s_pLog.Debug("...done.");

            return jobCount;
        }

        #endregion

        #region BatchProcessingReceiveJob

        /// <summary>
        /// Takes the next job out of the job queue and then posts a Processing placeholder
        /// correlated to it. The timeout is in seconds, and 0 waits with no time limit. Returns
        /// null when no job arrives in time, and in that case no placeholder is sent.
        /// </summary>
        public JobDefinition BatchProcessingReceiveJob(string queueName, int timeout)
        {
            CheckLicense();

            JobDefinition pJob = null;
            TimeSpan sTimeout = TimeSpan.FromSeconds(timeout);

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveJob: Receiving from job queue [Name={0}]...", queueName);
            AccessQueue("BatchProcessingReceiveJob", queueName, QueueType.JobQueue, pQueue =>
            {
                // Priority must be read so that ToPriority can map it back to a JobPriority.
                pQueue.MessageReadPropertyFilter.Priority = true;

                Message pMessage = null;
                try
                {
                    // Receive removes the message. For example, timeout 30 waits up to 30 seconds,
                    // while 0 calls the overload without a timeout, which waits until a message
                    // arrives.
                    if (sTimeout.Ticks == 0) pMessage = pQueue.Receive();
                    else pMessage = pQueue.Receive(sTimeout);
                }
                catch (MessageQueueException pEx)
                {
                    // An IOTimeout leaves pMessage null, which is how the method comes to return
                    // null.
                    if (pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                    else throw;
                }
                if (pMessage != null)
                {
                    s_pLog.DebugFormat("...received message [ID={0}]...", pMessage.Id);

                    pJob = new JobDefinition();

                    pJob.Id = pMessage.Id;
                    pJob.Priority = ToPriority(pMessage.Priority);

                    string applicationReference, createdBy, description;
                    DateTime createdOn;
                    DecodeLabel(pMessage.Label, out applicationReference, out createdBy, out createdOn, out description);
                    pJob.ApplicationReference = applicationReference;
                    pJob.CreatedBy = createdBy;
                    pJob.CreatedOn = createdOn;
                    pJob.Description = description;

                    MemoryStream pSerializedDataStream = new MemoryStream();
                    StreamUtils.Copy(pMessage.BodyStream, pSerializedDataStream, new byte[65536]);
                    pJob.SerializedData = Encoding.Unicode.GetString(pSerializedDataStream.ToArray());
                }
            });
            if (pJob == null)
            {
                return pJob;
            }
            // The placeholder is sent only after the job message has left the job queue. It is
            // what BatchProcessingReceiveResult and BatchProcessingGetResultQueue later report as
            // Processing.
            s_pLog.DebugFormat("...sending processing message to result queue [Name={0}], [Correlation ID={1}]...", queueName, pJob.Id);
            AccessQueue("BatchProcessingReceiveJob", queueName, QueueType.ResultQueue, pQueue =>
            {
                using (Message pProcessingMessage = new Message())
                {
                    pProcessingMessage.Recoverable = true;
                    // Setting the correlation id to the job id is what lets PeekByCorrelationId
                    // find this placeholder later.
                    pProcessingMessage.CorrelationId = pJob.Id;
                    // The creation metadata is kept, but the description is replaced with a
                    // processing text. BatchProcessingSubmitResult copies only the first three
                    // label fields from here.
                    pProcessingMessage.Label = EncodeLabel(pJob.ApplicationReference, pJob.CreatedBy, pJob.CreatedOn, "Processing job [ID=" + pJob.Id + "]");
                    // This code marks the message as a placeholder. Every reader compares
                    // AppSpecific against it to tell a placeholder from a result.
                    pProcessingMessage.AppSpecific = (int)JobCompletionStatus.Processing;
                    // MSMQ drops the placeholder if it is not received within the configured
                    // ResultExpiration.
                    pProcessingMessage.TimeToBeReceived = BatchProcessingConfig.Settings.Queues[queueName].Msmq.ResultExpiration;

                    byte[] abSerializedData = Encoding.Unicode.GetBytes("Processing");
                    pProcessingMessage.BodyStream.Write(abSerializedData, 0, abSerializedData.Length);
                    pQueue.Send(pProcessingMessage);
                    s_pLog.DebugFormat("...processing message [ID={0}] sent...", pProcessingMessage.Id);
                }
            });
            s_pLog.Debug("...done.");

            return pJob;
        }

        #endregion

        #region BatchProcessingSubmitResult

        /// <summary>
        /// Requires a Processing placeholder for jobId in the result queue. It then sends the
        /// result message and removes the placeholder, in that order. A missing placeholder, or one
        /// that is already a result, throws ApplicationException, which AccessQueue wraps a second
        /// time.
        /// </summary>
        public void BatchProcessingSubmitResult(string queueName, string jobId, JobCompletionStatus completionStatus, string description, string serializedData)
        {
            CheckLicense();

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitResult: Peeking processing message [Correlation ID={0}] from result queue [Name={1}]...", jobId, queueName);
            AccessQueue("BatchProcessingSubmitResult", queueName, QueueType.ResultQueue, pQueue =>
            {
                pQueue.MessageReadPropertyFilter.AppSpecific = true;

                Message pProcessingMessage = null;
                try
                {
                    // Any queue error here, including not-found or IOTimeout, is reported as "not
                    // found".
                    pProcessingMessage = pQueue.PeekByCorrelationId(jobId, new TimeSpan(0));
                    s_pLog.DebugFormat("...received processing message [ID={0}]...", pProcessingMessage.Id);
                }
                catch (MessageQueueException pEx)
                {
                    throw new ApplicationException(string.Format("Processing message [Correlation ID={0}] not found in the result queue: {1}", jobId, pEx.Message), pEx);
                }
                // The peeked message is not a placeholder, which means a result was already
                // submitted for this job, so a second submission is refused.
                if (pProcessingMessage.AppSpecific != (int)JobCompletionStatus.Processing)
                {
                    throw new ApplicationException(string.Format("Result of job [ID={0}] has already been submitted.", jobId));
                }

                string applicationReference, createdBy, temporaryDescription;
                DateTime createdOn;
                // The application reference, creator and creation time come from the placeholder.
                // The placeholder's description is discarded in favour of the caller's.
                DecodeLabel(pProcessingMessage.Label, out applicationReference, out createdBy, out createdOn, out temporaryDescription);

                s_pLog.DebugFormat("...sending result message [Correlation ID={0}] to result queue [Name={1}]...", jobId, queueName);
                using (Message pResultMessage = new Message())
                {
                    pResultMessage.Recoverable = true;
                    pResultMessage.CorrelationId = jobId;
                    pResultMessage.TimeToBeReceived = BatchProcessingConfig.Settings.Queues[queueName].Msmq.ResultExpiration;
                    // Maps Success, Warning and Error to 1, 2 and 3. Any other status, including
                    // Processing, throws before anything is sent.
                    pResultMessage.AppSpecific = ToCompletionStatus(completionStatus);
                    pResultMessage.Label = EncodeLabel(applicationReference, createdBy, createdOn, description);

                    byte[] abSerializedData = Encoding.Unicode.GetBytes(serializedData);
                    pResultMessage.BodyStream.Write(abSerializedData, 0, abSerializedData.Length);
                    // The result is sent before the placeholder is removed, so the result queue
                    // always holds some message for the job.
                    pQueue.Send(pResultMessage);
                    s_pLog.DebugFormat("...result message [ID={0}] sent...", pResultMessage.Id);
                }
                s_pLog.DebugFormat("...receiving (deleting) processing message [ID={0}] from result queue [Name={1}]...", pProcessingMessage.Id, queueName);
                try
                {
                    // Removal goes by the placeholder's own id, so the new result, which shares
                    // the correlation id, is not touched.
                    pQueue.ReceiveById(pProcessingMessage.Id, new TimeSpan(0));
                    s_pLog.Debug("...processing message received...");
                }
                catch (MessageQueueException pEx)
                {
                    // IOTimeout means the placeholder is already gone. The result has been sent by
                    // then, so the call still succeeds.
                    if(pEx.MessageQueueErrorCode == MessageQueueErrorCode.IOTimeout) s_pLog.Debug("...timeout...");
                    else throw;
                }
            });
            s_pLog.Debug("...done.");
        }

        #endregion

        #region BatchProcessingGetJobProperties

        /// <summary>
        /// Returns one entry per requested id, in input order. An id with no properties file gets
        /// an empty dictionary. A malformed id fails the whole call. A null aJobIds throws here,
        /// before AccessQueueData, so that exception is not wrapped.
        /// </summary>
        public JobProperties[] BatchProcessingGetJobProperties(string queueName, string[] aJobIds)
        {
            CheckLicense();

            List<JobProperties> ltProperties = new List<JobProperties>(aJobIds.Length);

            // The id list is joined only when debug logging is on, which avoids building the
            // string otherwise.
            if (s_pLog.IsDebugEnabled)
            {
                string sJobIds = String.Join(",", aJobIds);
                s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetJobProperties: Getting properties of jobs [IDs={0}] on queue [Name={1}]...", sJobIds, queueName);
            }
            AccessQueueData("BatchProcessingGetJobProperties", queueName, pQueueDataDirectory =>
            {
                foreach (string sJobId in aJobIds)
                {
                    Dictionary<string, string> dcProperties = ReadJobProperties(pQueueDataDirectory, sJobId);
                    JobProperties pProperties = new JobProperties() { Id = sJobId, Properties = dcProperties };
                    ltProperties.Add(pProperties);
                }
            });
            s_pLog.Debug("...done.");

            return ltProperties.ToArray();
        }

        #endregion

        #region BatchProcessingSetJobProperties

        /// <summary>
        /// Reads the current properties, overwrites or adds each supplied key, and rewrites the
        /// whole file. Keys that are not supplied keep their values, so this method cannot remove a
        /// key.
        /// </summary>
        public void BatchProcessingSetJobProperties(string queueName, string jobId, Dictionary<string, string> dcProperties)
        {
            CheckLicense();

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSetJobProperties: Setting properties of job [ID={0}] on queue [Name={1}]...", jobId, queueName);
            AccessQueueData("BatchProcessingSetJobProperties", queueName, pQueueDataDirectory =>
            {
                //Read existing job properties
                Dictionary<string, string> dcJobProperties = ReadJobProperties(pQueueDataDirectory, jobId);
                // Supplied values win over stored ones. For example, stored {a=1,b=2} plus
                // supplied {b=3,c=4} gives {a=1,b=3,c=4}.
                foreach (KeyValuePair<string, string> dcEntry in dcProperties)
                {
                    //Override properties
                    dcJobProperties[dcEntry.Key] = dcEntry.Value;
                }
                //Write new job properties
                WriteJobProperties(pQueueDataDirectory, jobId, dcJobProperties);
            });
            s_pLog.Debug("...done.");
        }

        #endregion

        #region BatchProcessingDeleteJobProperties

        /// <summary>
        /// Removes the job's properties file. Does nothing if the file is absent.
        /// </summary>
        public void BatchProcessingDeleteJobProperties(string queueName, string jobId)
        {
            CheckLicense();

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingDeleteJobProperties: Deleting properties of job [ID={0}] on queue [Name={1}]...", jobId, queueName);
            AccessQueueData("BatchProcessingDeleteJobProperties", queueName, pQueueDataDirectory =>
            {
                DeleteJobProperties(pQueueDataDirectory, jobId);
            });
            s_pLog.Debug("...done.");
        }

        #endregion

        #region BatchProcessingReadJobLog

        /// <summary>
        /// Returns the full text of the job's log file, or an empty string when there is none.
        /// </summary>
        public string BatchProcessingReadJobLog(string queueName, string jobId)
        {
            CheckLicense();

            string log = string.Empty;

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReadJobLog: Read log of job [ID={0}] on queue [Name={1}]...", jobId, queueName);
            AccessQueueData("BatchProcessingReadJobLog", queueName, pQueueDataDirectory =>
            {
                log = ReadJobLog(pQueueDataDirectory, jobId);
            });
            s_pLog.Debug("...done.");

            return log;
        }

        #endregion

        #region BatchProcessingAppendJobLog

        /// <summary>
        /// Appends one line to the job's log file, creating the directories and the file when
        /// needed.
        /// </summary>
        public void BatchProcessingAppendJobLog(string queueName, string jobId, string logMessage)
        {
            CheckLicense();

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingAppendJobLog: Appending message to log of job [ID={0}] on queue [Name={1}]...", jobId, queueName);
            AccessQueueData("BatchProcessingAppendJobLog", queueName, pQueueDataDirectory =>
            {
                AppendJobLog(pQueueDataDirectory, jobId, logMessage);
            });
            s_pLog.Debug("...done.");
        }

        #endregion

        #region BatchProcessingDeleteJobLog

        /// <summary>
        /// Removes the job's log file. Does nothing if the file is absent.
        /// </summary>
        public void BatchProcessingDeleteJobLog(string queueName, string jobId)
        {
            CheckLicense();

            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingDeleteJobLog: Deleting log of job [ID={0}] on queue [Name={1}]...", jobId, queueName);
            AccessQueueData("BatchProcessingDeleteJobLog", queueName, pQueueDataDirectory =>
            {
                DeleteJobLog(pQueueDataDirectory, jobId);
            });
            s_pLog.Debug("...done.");
        }

        #endregion

        #endregion

        #region Job Properties & Log

        /// <summary>
        /// Reads a properties file as lines split on '=' with '"' as the quote character. Lines
        /// that do not yield exactly two fields are skipped, and a repeated key keeps its last
        /// value. Returns an empty dictionary when the file is missing.
        /// </summary>
        private Dictionary<string, string> ReadJobProperties(DirectoryInfo pQueueDataDirectory, string jobId)
        {
            Dictionary<string, string> dcJobProperties = new Dictionary<string, string>();

            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".properties", false);
            if (pJobFilePath.Exists)
            {
                using(CsvReader pReader = new CsvReader(new StreamReader(pJobFilePath.FullName), '=', '"'))
                {
                    foreach (List<string> ltLine in pReader)
                    {
                        if (ltLine.Count == 2)
                        {
                            dcJobProperties[ltLine[0]] = ltLine[1];
                        }
                    }
                }
            }

            return dcJobProperties;
        }

        /// <summary>
        /// Creates the directory levels if needed. StreamWriter truncates the file, so the file
        /// afterwards holds exactly the given dictionary, one key=value line per entry.
        /// </summary>
        private void WriteJobProperties(DirectoryInfo pQueueDataDirectory, string jobId, Dictionary<string, string> dcJobProperties)
        {
            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".properties", true);

            using (CsvWriter pWriter = new CsvWriter(new StreamWriter(pJobFilePath.FullName), '=', '"'))
            {
                foreach (KeyValuePair<string, string> dcEntry in dcJobProperties)
                {
                    pWriter.WriteLine(new string[] { dcEntry.Key, dcEntry.Value });
                }
            }
        }

        private void DeleteJobProperties(DirectoryInfo pQueueDataDirectory, string jobId)
        {
            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".properties", false);
            if (pJobFilePath.Exists)
            {
                pJobFilePath.Delete();
            }
        }

        /// <summary>
        /// Reads the whole log with File.ReadAllText, whose default encoding detection applies.
        /// </summary>
        private string ReadJobLog(DirectoryInfo pQueueDataDirectory, string jobId)
        {
            string log = string.Empty;

            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".log", false);
            if (pJobFilePath.Exists)
            {
                log = File.ReadAllText(pJobFilePath.FullName);
            }

            return log;

        }

        private void AppendJobLog(DirectoryInfo pQueueDataDirectory, string jobId, string logMessage)
        {
            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".log", true);

            // AppendAllText creates the file when absent. Each call adds the message followed by
            // Environment.NewLine.
            File.AppendAllText(pJobFilePath.FullName, logMessage + Environment.NewLine);
        }

        private void DeleteJobLog(DirectoryInfo pQueueDataDirectory, string jobId)
        {
            FileInfo pJobFilePath = GetJobDataFilePath(pQueueDataDirectory, jobId, ".log", false);
            if (pJobFilePath.Exists)
            {
                pJobFilePath.Delete();
            }
        }

        /// <summary>
        /// Maps a job id of the form "prefix\number" to a file under two directory levels taken
        /// from the number's last four digits, reversed. For example, "Q\123" is padded to "0123",
        /// giving level1 "32", level2 "3210" and the file "&lt;data&gt;\32\3210\Q_123" plus the
        /// extension. "Q\12345" gives "54\5432".
        /// </summary>
        private FileInfo GetJobDataFilePath(DirectoryInfo pQueueDataDirectory, string jobId, string extension, bool ensureDirectory)
        {
            string[] ltHexNo = jobId.Split('\\');
            int hexNo;
            // Requires exactly one backslash, a first part with no invalid file-name characters,
            // and a second part that parses as an Int32 under invariant culture. Any other id
            // throws "Job ID format error."
            if(ltHexNo.Length != 2 || ltHexNo[0].IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !Int32.TryParse(ltHexNo[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out hexNo))
            {
                throw new ApplicationException("Job ID format error.");
            }

            // Padding to four characters ensures the indexes below stay in range for short numbers
            // such as "7", which becomes "0007".
            string hexHex = ltHexNo[1].PadLeft(4, '0');
            string hexLevel1 = new string(new char[] { hexHex[hexHex.Length - 1], hexHex[hexHex.Length - 2] });
            string hexLevel2 = new string(new char[] { hexHex[hexHex.Length - 1], hexHex[hexHex.Length - 2], hexHex[hexHex.Length - 3], hexHex[hexHex.Length - 4] });

            string directoryLevel1Path = Path.Combine(pQueueDataDirectory.FullName, hexLevel1);
            string directoryLevel2Path = Path.Combine(directoryLevel1Path, hexLevel2);

            // Only writers create directories. Readers and deleters just test for the file, so
            // they never leave empty directories behind.
            if (ensureDirectory)
            {
                if (!Directory.Exists(directoryLevel1Path))
                {
                    Directory.CreateDirectory(directoryLevel1Path);
                }
                if (!Directory.Exists(directoryLevel2Path))
                {
                    Directory.CreateDirectory(directoryLevel2Path);
                }
            }

            // The backslash is a path separator and is replaced with an underscore so that the id
            // becomes a single file name.
            string filePath = jobId.Replace("\\", "_") + extension;

            string jobFilePath = Path.Combine(directoryLevel2Path, filePath);

            return new FileInfo(jobFilePath);
        }

        #endregion

        #region Misc Methods

        /// <summary>
        /// Checks that a configuration exists for the queue name and that it has an MSMQ section,
        /// then opens the chosen path, runs dAction and disposes the queue. Each call opens a new
        /// MessageQueue. Configuration errors are thrown before the try block, so they are not
        /// wrapped twice. Any failure inside dAction is logged and rethrown as an
        /// ApplicationException that keeps the original as inner exception.
        /// </summary>
        private void AccessQueue(string serviceMethod, string queueName, QueueType queueType, Action<MessageQueue> dAction)
        {
            BatchProcessingConfig.QueueConfig pConfig;
            if (!BatchProcessingConfig.Settings.Queues.TryGetValue(queueName, out pConfig))
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: Queue configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: Queue configuration not found.", serviceMethod, queueName));
            }
            if (pConfig.Msmq == null)
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: MSMQ configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: MSMQ configuration not found.", serviceMethod, queueName));
            }

            string queuePath = (queueType == QueueType.JobQueue ? pConfig.Msmq.JobQueuePath : pConfig.Msmq.ResultQueuePath);
            s_pLog.DebugFormat("...accessing MSMQ [Path={0}]...", queuePath);
            try
            {
                using(MessageQueue pQueue = new MessageQueue(queuePath))
                {
                    dAction(pQueue);
                }
            }
            catch (Exception pEx)
            {
                s_pLog.ErrorFormat(pEx, "BatchProcessingService.{0} Queue [Name={1}], [Path={2}] error: {3}.", serviceMethod, queueName, queuePath, pEx.Message);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: {2}", serviceMethod, queueName, pEx.Message), pEx);
            }
        }

        /// <summary>
        /// Same configuration checks as AccessQueue, plus a non-empty dataPath is required. The
        /// directory is not created or checked here; GetJobDataFilePath creates subdirectories only
        /// when writing.
        /// </summary>
        private void AccessQueueData(string serviceMethod, string queueName, Action<DirectoryInfo> dAction)
        {
            BatchProcessingConfig.QueueConfig pConfig;
            if (!BatchProcessingConfig.Settings.Queues.TryGetValue(queueName, out pConfig))
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: Queue configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: Queue configuration not found.", serviceMethod, queueName));
            }
            if (pConfig.Msmq == null)
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: MSMQ configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: MSMQ configuration not found.", serviceMethod, queueName));
            }

            string dataPath = pConfig.Msmq.DataPath;
            if (String.IsNullOrEmpty(dataPath))
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: MSMQ configuration requires attribute [dataPath].", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: MSMQ configuration requires attribute [dataPath].", serviceMethod, queueName));
            }
            s_pLog.DebugFormat("...accessing Queue Data [DataPath={0}]...", dataPath);
            try
            {
                // Building a DirectoryInfo does not require the directory to exist. Failures show
                // up later, inside the file operations in dAction.
                dAction(new DirectoryInfo(dataPath));
            }
            catch (Exception pEx)
            {
                s_pLog.ErrorFormat(pEx, "BatchProcessingService.{0} Queue [Name={1}], [DataPath={2}] error: {3}.", serviceMethod, queueName, dataPath, pEx.Message);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: {2}", serviceMethod, queueName, pEx.Message), pEx);
            }
        }

        #endregion

        #region Message Label Encoding / Decoding

        /// <summary>
        /// Field order is applicationReference, createdBy, createdOn, description, and DecodeLabel
        /// reads them back by position. createdOn goes through DateTimeUtils.SerializeUtc so that
        /// ParseUtc can restore it.
        /// </summary>
        internal string EncodeLabel(string applicationReference, string createdBy, DateTime createdOn, string description)
        {
            string sLabel = CsvWriter.Join(new string[] { applicationReference, createdBy, DateTimeUtils.SerializeUtc(createdOn), description });
            return sLabel;
        }

        internal void DecodeLabel(string label, out string applicationReference, out string createdBy, out DateTime createdOn, out string description)
        {
            // A label that does not split into exactly four fields, such as one not written by
            // EncodeLabel, throws ApplicationException.
            string[] ltLabelParts = CsvReader.Split(label);
            if (ltLabelParts.Length != 4) throw new ApplicationException("Error decoding message label.");
            applicationReference = ltLabelParts[0];
            createdBy = ltLabelParts[1];
            createdOn = DateTimeUtils.ParseUtc(ltLabelParts[2]);
            description = ltLabelParts[3];
        }

        #endregion

        #region Job Priority & Status Conversions

        /// <summary>
        /// A one-to-one mapping for the five named job priorities; any other value throws
        /// ArgumentException.
        /// </summary>
        private MessagePriority ToPriority(JobPriority priority)
        {
            MessagePriority messagePriority = MessagePriority.Normal;

            switch (priority)
            {
                case JobPriority.VeryLow:
                    messagePriority = MessagePriority.VeryLow;
                    break;
                case JobPriority.Low:
                    messagePriority = MessagePriority.Low;
                    break;
                case JobPriority.Normal:
                    messagePriority = MessagePriority.Normal;
                    break;
                case JobPriority.High:
                    messagePriority = MessagePriority.High;
                    break;
                case JobPriority.VeryHigh:
                    messagePriority = MessagePriority.VeryHigh;
                    break;
                default:
                    throw new ArgumentException("Wrong argument.", "priority");
            }

            return messagePriority;
        }

        /// <summary>
        /// MSMQ has eight priority levels, which this folds into five by range. Lowest and VeryLow
        /// give VeryLow; Low gives Low; Normal and AboveNormal give Normal; High gives High;
        /// VeryHigh and Highest give VeryHigh.
        /// </summary>
        private JobPriority ToPriority(MessagePriority priority)
        {
            JobPriority jobPriority = JobPriority.Normal;

            if (priority < MessagePriority.Low)
            {
                jobPriority = JobPriority.VeryLow;
            }
            else if (priority < MessagePriority.Normal)
            {
                jobPriority = JobPriority.Low;
            }
            else if (priority < MessagePriority.High)
            {
                jobPriority = JobPriority.Normal;
            }
            else if (priority < MessagePriority.VeryHigh)
            {
                jobPriority = JobPriority.High;
            }
            else
            {
                jobPriority = JobPriority.VeryHigh;
            }

            return jobPriority;
        }

        /// <summary>
        /// Produces the AppSpecific code stored in result messages. Only Success, Warning and Error
        /// have codes, so a Processing status cannot be stored as a result.
        /// </summary>
        private int ToCompletionStatus(JobCompletionStatus status)
        {
            int msmqCompletionStatus = 0;

            switch (status)
            {
                case JobCompletionStatus.Success:
                    msmqCompletionStatus = 1;
                    break;
                case JobCompletionStatus.Warning:
                    msmqCompletionStatus = 2;
                    break;
                case JobCompletionStatus.Error:
                    msmqCompletionStatus = 3;
                    break;
                default:
                    throw new ArgumentException("Wrong argument.", "status");
            }

            return msmqCompletionStatus;
        }

        /// <summary>
        /// The inverse of the mapping above. It is used only on messages already judged not to be
        /// placeholders, and any code other than 1, 2 or 3 throws.
        /// </summary>
        private JobCompletionStatus ToCompletionStatus(int status)
        {
            JobCompletionStatus jobCompletionStatus = JobCompletionStatus.Success;

            switch (status)
            {
                case 1:
                    jobCompletionStatus = JobCompletionStatus.Success;
                    break;
                case 2:
                    jobCompletionStatus = JobCompletionStatus.Warning;
                    break;
                case 3:
                    jobCompletionStatus = JobCompletionStatus.Error;
                    break;
                default:
                    throw new ArgumentException("Wrong argument.", "status");
            }

            return jobCompletionStatus;
        }

        #endregion

        #region License Checks

        /// <summary>
        /// Every public method calls this first. Each call takes the lock, but
        /// LicensingUtils.CheckLicense runs only while no license info has been cached.
        /// </summary>
        private void CheckLicense()
        {
            lock (s_pLicenseInfoLock)
            {
                if (s_pLicenseInfo == null)
                {
                    s_pLicenseInfo = LicensingUtils.CheckLicense(IceNetConfig.Settings.LicensePath);
                }
            }
        }

        #endregion
    }
}
