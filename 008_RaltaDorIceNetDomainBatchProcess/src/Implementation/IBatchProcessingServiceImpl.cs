using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    /// Provides an interface for the batch processing service implementation. The implementation is responsible for the locality
    /// of the service, it is meant to provide a transparent interface.
    /// </summary>
    public interface IBatchProcessingServiceImpl
    {
        /// <summary>
        /// Submits a new batch job.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="priority">The job priority to use.</param>
        /// <param name="applicationReference">A client application reference string.</param>
        /// <param name="createdBy">The job creator.</param>
        /// <param name="createdOn">The job creation time.</param>
        /// <param name="description">A job description.</param>
        /// <param name="serializedData">The job data.</param>
        /// <returns>The job ID.</returns>
        string BatchProcessingSubmitJob(string queueName, JobPriority priority, string applicationReference, string createdBy, DateTime createdOn, string description, string serializedData);
        /// <summary>
        /// Deletes a batch job from either the job queue or the result queue according to its status.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The job ID to delete.</param>
        /// <param name="jobStatus">The job status clients assume the job to be in, either waiting (in the job queue) or completed (in the result queue).</param>
        /// <returns>True on success, false otherwise.</returns>
        bool BatchProcessingDeleteJob(string queueName, string jobId, JobStatus jobStatus);
        /// <summary>
        /// Retrieves the result of a batch job from the result queue.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The job ID to retrieve the result for.</param>
        /// <param name="checkWaiting">Whether to check if the job is still waiting.</param>
        /// <param name="pResult">The job result, if available.</param>
        /// <returns>The status of the job result.</returns>
        JobResultStatus BatchProcessingReceiveResult(string queueName, string jobId, bool checkWaiting, out JobResult pResult);
        /// <summary>
        /// Retrieves the job definitions from the job queue.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="maxResults">Returns maximum number of results.</param>
        /// <param name="aJobs">Job definitions of the jobs retrieved.</param>
        /// <returns>Total number of results found (not returned)</returns>
        Int32 BatchProcessingGetJobQueue(string queueName, Int32 maxResults, out JobDefinition[] aJobs);
        /// <summary>
        /// Retrieves the status information for the jobs in the result queue.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="maxResults">Returns maximum number of results.</param>
        /// <param name="aJobs">Job status information of the jobs found.</param>
        /// <returns>Total number of results found (not returned)</returns>
        Int32 BatchProcessingGetResultQueue(string queueName, Int32 maxResults, out JobStatusInfo[] aJobs);
        /// <summary>
        /// Retrieves a job to process, if one exists, from the job queue.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="timeout">The time to wait for a job.</param>
        /// <returns>The job definition.</returns>
        JobDefinition BatchProcessingReceiveJob(string queueName, Int32 timeout);
        /// <summary>
        /// Submits a job result to the result queue.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The job ID to use.</param>
        /// <param name="completionStatus">The completion status, either success, warning, or error.</param>
        /// <param name="description">A job completion description (may be diagnostic description if not completed successfully)</param>
        /// <param name="serializedData">The result data itself.</param>
        void BatchProcessingSubmitResult(string queueName, string jobId, JobCompletionStatus completionStatus, string description, string serializedData);
        /// <summary>
        /// Retrieves the property values for a set of jobs.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="aJobIds">The batch job IDs to use.</param>
        /// <returns>The properties per batch job.</returns>
        JobProperties[] BatchProcessingGetJobProperties(string queueName, string[] aJobIds);
        /// <summary>
        /// Sets one or multiple properties of a job.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The batch job ID to use.</param>
        /// <param name="dcProperties">The dictionary containing the key and values to use.</param>
        void BatchProcessingSetJobProperties(string queueName, string jobId, Dictionary<string, string> dcProperties);
        /// <summary>
        /// Deletes the properties of a job.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The batch job ID to use.</param>
        void BatchProcessingDeleteJobProperties(string queueName, string jobId);

        /// <summary>
        /// Reads the job log of the batch processing job.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The batch job ID to use.</param>
        /// <returns>The job log.</returns>
        string BatchProcessingReadJobLog(string queueName, string jobId);
        /// <summary>
        /// Appends a log message to the job log of the batch processing job.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The batch job ID to use.</param>
        /// <param name="logMessage">The log message to use.</param>
        void BatchProcessingAppendJobLog(string queueName, string jobId, string logMessage);
        /// <summary>
        /// Deletes the job log.
        /// </summary>
        /// <param name="queueName">The logical queue name to use.</param>
        /// <param name="jobId">The batch job ID to use.</param>
        void BatchProcessingDeleteJobLog(string queueName, string jobId);
    }
}
