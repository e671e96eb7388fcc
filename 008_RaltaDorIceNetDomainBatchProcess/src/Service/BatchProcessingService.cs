/*
 * Exposes the batch processing operations as service methods and forwards each call to a per-queue
 * implementation. Every method first passes its queue name to GetImplementation. That method looks
 * the queue up in BatchProcessingConfig and builds a new repository-backed or MSMQ-backed
 * implementation for that single call. The service method then invokes the matching method on it
 * with the same arguments. Client-category methods submit, inspect and delete jobs and read
 * results, Worker-category methods receive jobs and submit results, and the property and log
 * methods carry both categories. Apart from the static logger, this class keeps no fields of its
 * own.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation;

using RaltaDor.IceNet.Domain.BatchProcessing.Engine;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
  /// <summary>
  /// Domain service class for IceNet.BatchProcessing.
  /// </summary>
  public class BatchProcessingService : IceNetService
  {
    /// <summary>
    /// A single logger, named ic.dm.bp.sv, is shared by every instance of the service.
    /// </summary>
    private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.sv");

    //
    // BatchProcessing - domain services
    //
    /// <summary>
    /// Service method to BatchProcessingSubmitJob() to <see cref="IBatchProcessingServiceImpl"/>.
    /// </summary>
    /// <returns>Returns the job ID.</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingSubmitJob(String, RaltaDor.IceNet.Domain.BatchProcessing.Engine.JobPriority, string, string, DateTime, string, string)"/> for more details.</remarks>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Submits job definition to batch processing queue.")]
    [return: ServiceParameter("JobID")]
    public String BatchProcessingSubmitJob(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("Priority")] JobPriority priority,

      [Description("An application-specific string (e.g. external job identification) that will be round-tripped to the job result.")]
      [ServiceParameter("ApplicationReference")] String applicationReference,

      [ServiceParameter("CreatedBy")] String createdBy,
      [ServiceParameter("CreatedOn")] DateTime createdOn,
      [ServiceParameter("Description")] String description,
      [ServiceParameter("SerializedData")] String serializedData)
    {
      // The queue name is used twice: first to pick the implementation, then as an argument so the
      // implementation knows which queue to write to. An unknown name fails in GetImplementation
      // before anything is submitted.
      return this.GetImplementation(queueName).BatchProcessingSubmitJob(queueName, priority, applicationReference, createdBy, createdOn, description, serializedData);
    }

    /// <summary>
    /// Service method to BatchProcessingDeleteJob() to <see cref="IBatchProcessingServiceImpl"/>.
    /// </summary>
    /// <returns>Returns if the job has been successfully deleted.</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingDeleteJob(String, String, JobStatus)"/> for more details.</remarks>
    [ServiceMethod]
    [return: ServiceParameter("DeleteSuccess")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Deletes a batch job. If the provided JobID argument matches but the JobStatus is different, the job is not deleted.")]
    [return: Description("Indicates if the job has been successfully deleted.")]
    public Boolean BatchProcessingDeleteJob(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] string jobId,
      [ServiceParameter("JobStatus")] JobStatus jobStatus)
    {
      // The implementation's boolean is returned unchanged, so the status comparison happens there
      // and not in this method.
      return this.GetImplementation(queueName).BatchProcessingDeleteJob(queueName, jobId, jobStatus);
    }

    /// <summary>
    /// Service method to BatchProcessingReceiveResult() to <see cref="IBatchProcessingServiceImpl"/>.
    /// </summary>
    /// <returns>Returns the job result status.</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingReceiveResult(String, String, Boolean, out JobResult)"/> for more details.</remarks>
    [ServiceMethod]
    [return: ServiceParameter("ResultStatus")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Receives the result or processing status of a batch job.")]
    [return: Description("The job result status.")]
    public JobResultStatus BatchProcessingReceiveResult
      (
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] string jobId,
      [Description("Determines if waiting jobs are returned as 'Waiting'. If set to 'false', waiting jobs are returned as 'NotAvailable'.")]
      [ServiceParameter("CheckWaiting")] bool checkWaiting,
      [Description("The job result. Only valid if ResultStatus is Completed.")]
      [ServiceParameter("JobResult")] out JobResult pResult
      )
    {
      // The out argument is passed straight through, so only the implementation assigns pResult.
      // The returned status tells the caller whether to read it.
      return this.GetImplementation(queueName).BatchProcessingReceiveResult(queueName, jobId, checkWaiting, out pResult);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingGetJobQueue(String, int, out JobDefinition[])"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingGetJobQueue(String, int, out JobDefinition[])"/> for more details.</remarks>
    [ServiceMethod]
    [return: ServiceParameter("JobCount")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Receives the waiting batch jobs of a queue.")]
    [return: Description("The number of jobs waiting in the queue.")]
    public Int32 BatchProcessingGetJobQueue(
      [ServiceParameter("QueueName")] String queueName,
      [Description("Limits the number of job definitions returned. A value of zero provides an empty result and only provides the number of jobs.")]
      [ServiceParameter("MaxResults")] Int32 maxResults,
      [Description("The job definitions. The SerializedData property will be left empty.")]
      [ServiceParameter("JobDefinitions")] out JobDefinition[] aJobs
      )
    {
      // The return value counts the waiting jobs, so it can be larger than aJobs.Length when
      // maxResults is smaller than the queue. Both are forwarded exactly as the implementation
      // produces them.
      return this.GetImplementation(queueName).BatchProcessingGetJobQueue(queueName, maxResults, out aJobs);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingGetResultQueue(String, int, out JobStatusInfo[])"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingGetResultQueue(String, int, out JobStatusInfo[])"/> for more details.</remarks>
    [ServiceMethod]
    [return: ServiceParameter("ResultCount")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Receives the completed job results of a queue that have not yet expired.")]
    [return: Description("The number of job results in the queue.")]
    public Int32 BatchProcessingGetResultQueue(
      [ServiceParameter("QueueName")] String queueName,
      [Description("Limits the number of job results returned. A value of zero provides an empty result and only provides the number of jobs.")]
      [ServiceParameter("MaxResults")] Int32 maxResults,
      [Description("The job definitions together with their status information.")]
      [ServiceParameter("JobDefinitions")] out JobStatusInfo[] aJobs
      )
    {
      // As with the job queue, the count and the array are forwarded unchanged, so the count can
      // exceed the array length when maxResults cuts the list.
      return this.GetImplementation(queueName).BatchProcessingGetResultQueue(queueName, maxResults, out aJobs);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingReceiveJob(String, int)"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingReceiveJob(String, int)"/> for more details.</remarks>
    [Description("Receives a job definition for processing. The job is deleted from the processing queue and a processing status message is sent to the result queue.")]
    [ServiceMethod]
    [return: ServiceParameter("JobDefinition")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [return: Description("The job definition. Null/empty if no job is available within timeout period.")]
    public JobDefinition BatchProcessingReceiveJob(
      [ServiceParameter("QueueName")] String queueName,
      [Description("Timeout period to wait for next batch job. Timeout period is measured in seconds. A timeout of zero waits infinitely. Do not use zero on web service connections.")]
      [ServiceParameter("Timeout")] Int32 timeout
      )
    {
      // The wait for a job happens inside the implementation, so this call can block for the whole
      // timeout. A null result for an empty queue is passed back unchanged.
      return this.GetImplementation(queueName).BatchProcessingReceiveJob(queueName, timeout);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingSubmitResult(String, String, JobCompletionStatus, String, String)"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingSubmitResult(String, String, JobCompletionStatus, String, String)"/> for more details.</remarks>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [Description("Submits a job result correlating to a job definition.")]
    public void BatchProcessingSubmitResult(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] string jobId,
      [ServiceParameter("CompletionStatus")] JobCompletionStatus completionStatus,
      [ServiceParameter("Description")] String description,
      [ServiceParameter("SerializedData")] String serializedData
      )
    {
      // Nothing is returned, so the caller learns of a failed submit only through an exception
      // from this call.
      this.GetImplementation(queueName).BatchProcessingSubmitResult(queueName, jobId, completionStatus, description, serializedData);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingSetJobProperties(String, String, System.Collections.Generic.Dictionary&lt;String,String&gt;)"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingSetJobProperties(String, String, System.Collections.Generic.Dictionary&lt;String,String&gt;)"/> for more details.</remarks>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Sets properties for a queued job.")]
    public void BatchProcessingSetJobProperties(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] string jobId,
      [ServiceParameter("JobProperties")] System.Collections.Generic.Dictionary<String, String> dcJobProperties
      )
    {
      // The dictionary is handed over as received, with no null or empty check at this level.
      this.GetImplementation(queueName).BatchProcessingSetJobProperties(queueName, jobId, dcJobProperties);
    }

    /// <summary>
    /// Service method to <see cref="IBatchProcessingServiceImpl.BatchProcessingGetJobProperties(String, String[])"/>.
    /// </summary>
    /// <returns>service method declaration</returns>
    /// <remarks>See <see cref="IBatchProcessingServiceImpl.BatchProcessingGetJobProperties(String, String[])"/> for more details.</remarks>
    [ServiceMethod]
    [return: ServiceParameter("JobProperties")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Gets properties from a set of queued jobs.")]
    [return: Description("The job properties.")]
    public JobProperties[] BatchProcessingGetJobProperties(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobIDs")] String[] aJobIds
      )
    {
      // The array from the implementation is returned as it is; the local variable adds nothing.
      JobProperties[] aJobProperties = this.GetImplementation(queueName).BatchProcessingGetJobProperties(queueName, aJobIds);
      return aJobProperties;
    }


    /// <summary>
    /// Returns the job's log text as read by the implementation for the named queue.
    /// </summary>
    [ServiceMethod]
    [return: ServiceParameter("JobProperties")]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Reads the log of a queued job.")]
    [return: Description("The job properties.")]
    public String BatchProcessingReadJobLog(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] String jobId
      )
    {
      string jobLog = this.GetImplementation(queueName).BatchProcessingReadJobLog(queueName, jobId);
      return jobLog;
    }


    /// <summary>
    /// Appends jobMessage to the job's log through the queue's implementation; nothing is returned.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchProcessing")]
    [ServiceCategory("IceNet.BatchProcessing.Worker")]
    [ServiceCategory("IceNet.BatchProcessing.Client")]
    [Description("Appends a message to the log of a queued job.")]
    public void BatchProcessingAppendJobLog(
      [ServiceParameter("QueueName")] String queueName,
      [ServiceParameter("JobID")] String jobId,
      [ServiceParameter("LogMessage")] String jobMessage
      )
    {
      this.GetImplementation(queueName).BatchProcessingAppendJobLog(queueName, jobId, jobMessage);
    }

    //
    // internal methods
    //
    private IBatchProcessingServiceImpl GetImplementation(String queueName)
    {
      // The Queues indexer throws KeyNotFoundException for a name that no queue element in the
      // configuration defines. Every service method therefore fails on an unknown queue before
      // reaching an implementation.
      switch (BatchProcessingConfig.Settings.Queues[queueName].Mode)
      {
        case BatchProcessingConfig.QueueMode.Repository:
          // A new factory and a new implementation are made on every call, so nothing is cached
          // between service calls.
          RepositoryBatchProcessingServiceImplFactory pRepositoryImplFactory = new RepositoryBatchProcessingServiceImplFactory();
          // The Lazy defers reading this.Repository until the implementation asks for its Value.
          // The user name, by contrast, is read now.
          return pRepositoryImplFactory.CreateImplementation(new Lazy<IDatabaseRepository>(() => this.Repository), this.IceNetUserName);

        case BatchProcessingConfig.QueueMode.Msmq:
          // MSMQ queues receive the same lazy repository and user name as repository queues, only
          // through a different factory.
          MsmqBatchProcessingServiceImplFactory pMsmqImplFactory = new MsmqBatchProcessingServiceImplFactory();
          return pMsmqImplFactory.CreateImplementation(new Lazy<IDatabaseRepository>(() => this.Repository), this.IceNetUserName);

        // Any mode not handled above reaches this branch, and the message names the mode read from
        // the configuration.
        default:
          throw new ApplicationException(String.Concat("Unsupported queue mode [", BatchProcessingConfig.Settings.Queues[queueName].Mode, "]."));
      }
    }
  }
}
