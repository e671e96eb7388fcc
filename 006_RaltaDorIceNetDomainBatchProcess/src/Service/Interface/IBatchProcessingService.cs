using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface
{
    /// <summary>
    /// The operations of the batch processing service as a client sees them (the BatchProcessingServiceWebService
    /// endpoint of 017): each returns a <see cref="ServiceResult"/> and hands its values back through out parameters.
    /// </summary>
    public interface IBatchProcessingService
    {
        /// <summary>Authenticates the session; must succeed before any other call.</summary>
        ServiceResult Login(String user, String password);

        ServiceResult BatchProcessingAppendJobLog(String queueName, String jobID, String logMessage);

        ServiceResult BatchProcessingDeleteJob(String queueName, String jobID, JobStatus jobStatus, out Boolean deleteSuccess);

        ServiceResult BatchProcessingGetJobProperties(String queueName, String[] jobIDs, out JobProperties[] jobProperties);

        ServiceResult BatchProcessingGetJobQueue(String queueName, Int32 maxResults, out JobDefinition[] jobDefinitions, out Int32 jobCount);

        ServiceResult BatchProcessingGetResultQueue(String queueName, Int32 maxResults, out JobStatusInfo[] jobDefinitions, out Int32 resultCount);

        ServiceResult BatchProcessingReadJobLog(String queueName, String jobID, out String jobProperties);

        ServiceResult BatchProcessingReceiveJob(String queueName, Int32 timeout, out JobDefinition jobDefinition);

        ServiceResult BatchProcessingReceiveResult(String queueName, String jobID, Boolean checkWaiting, out JobResult jobResult, out JobResultStatus resultStatus);

        ServiceResult BatchProcessingSetJobProperties(String queueName, String jobID, Dictionary<String, String> jobProperties);

        ServiceResult BatchProcessingSubmitJob(String queueName, JobPriority priority, String applicationReference, String createdBy, DateTime createdOn, String description, String serializedData, out String jobID);

        ServiceResult BatchProcessingSubmitResult(String queueName, String jobID, JobCompletionStatus completionStatus, String description, String serializedData);
    }

    /// <summary>
    /// A client implementation of the service; BeginAccess returns a scope that is disposed to end the access.
    /// </summary>
    public interface IBatchProcessingServiceImpl : IBatchProcessingService
    {
        IDisposable BeginAccess();
    }
}
