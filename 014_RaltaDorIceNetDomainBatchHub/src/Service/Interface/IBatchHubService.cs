/*
 * Declares a batch job service with these operations: creating jobs in a named queue and lane,
 * reading and changing them, having named workers receive and complete them, listing queues and
 * workers, and locking or unlocking a queue's scheduling. Calls pass jobs, queues, workers and
 * attachments by name or id as plain strings, and hand everything else over as info structs.
 * IBatchHubServiceImpl adds BeginAccess, whose returned IDisposable bounds a series of calls.
 */
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
    /// <summary>
    /// The BatchHub service as its clients see it: every operation reports its outcome as a
    /// ServiceResult and hands its results back through out parameters.
    /// </summary>
    public interface IBatchHubService
    {
        /// <summary>
        /// The caller gives the vault, the size and the hash of the content, and gets back upload
        /// information for it.
        /// </summary>
        ServiceResult BatchHubCreateFileContent(string vaultName, long contentSize, string contentHash, out FileContentUploadUrlInfo uploadInfo);

        ServiceResult BatchHubGetVaults(out BatchHubVaultInfo[] vaults);

        ServiceResult BatchJobAddAttachment(string jobId, BatchJobAttachmentCreateInfo attachment);

        ServiceResult BatchJobAddDependencies(string jobId, string[] dependencies);

        ServiceResult BatchJobAppendLog(string jobId, string logText);

        ServiceResult BatchJobComplete(string jobId, BatchJobCompletionStatus completionStatus);

        /// <summary>
        /// Properties, table property rows, dependencies and attachments can all be given here. The
        /// same data can also be set or added later by job id through BatchJobSetProperties,
        /// BatchJobSetTableProperties, BatchJobAddDependencies and BatchJobAddAttachment.
        /// </summary>
        ServiceResult BatchJobCreate(string queueName, long lane, string description, BatchJobPriority priority, string submittedBy, BatchJobPropertyInfo[] properties, BatchJobTablePropertyRowInfo[] tablePropertyRows, string[] dependencies, BatchJobAttachmentCreateInfo[] attachments, bool deferSubmit, out BatchJobInfo job);

        ServiceResult BatchJobDeactivate(string jobId, string deactivatedBy);

        ServiceResult BatchJobDelete(string jobId, BatchJobStatus status);

        ServiceResult BatchJobDeleteAttachment(string jobId, string attachmentName);

        ServiceResult BatchJobGetAttachments(string jobId, out BatchJobAttachmentInfo[] attachments);

        ServiceResult BatchJobGetAttachmentUrl(string jobId, string attachmentName, out string attachmentUrl);

        ServiceResult BatchJobGetDetails(string jobId, out BatchJobInfo job, out BatchJobPropertyInfo[] properties);

        ServiceResult BatchJobGetList(BatchJobFilterInfo filter, int maxResults, out BatchJobInfo[] jobs);

        ServiceResult BatchJobGetProperties(string jobId, out BatchJobPropertyInfo[] properties);

        ServiceResult BatchJobGetTableProperties(string jobId, out BatchJobTablePropertyRowInfo[] tablePropertyRows);

        /// <summary>
        /// Unlike BatchJobGetList, this takes an offset besides maxResults, so results can be
        /// fetched page by page. The fields choose what each result row holds.
        /// </summary>
        ServiceResult BatchJobQuery(BatchJobFilterInfo filter, BatchJobQueryFieldInfo[] fields, int offset, int maxResults, out BatchJobQueryResultRowInfo[] rows);

        ServiceResult BatchJobReadAttachment(string jobId, string attachmentName, out byte[] attachmentContent);

        ServiceResult BatchJobReadLog(string jobId, out string logText);

        /// <summary>
        /// Check jobReceived before reading job. filterLane decides whether lane restricts which
        /// jobs of the queue may be received.
        /// </summary>
        ServiceResult BatchJobReceive(string queueName, bool filterLane, long lane, string workerName, int timeout, out bool jobReceived, out BatchJobInfo job);

        ServiceResult BatchJobReprioritize(string jobId, BatchJobPriority priority);

        ServiceResult BatchJobResubmit(string jobId, string submittedBy);

        ServiceResult BatchJobSetDescription(string jobId, string description);

        ServiceResult BatchJobSetProperties(string jobId, BatchJobPropertyInfo[] properties);

        ServiceResult BatchJobSetTableProperties(string jobId, BatchJobTablePropertyRowInfo[] tablePropertyRows);

        ServiceResult BatchJobSubmit(string jobId, string submittedBy);

        ServiceResult BatchJobSwitchLane(string jobId, long lane);

        ServiceResult BatchQueueGetList(out BatchQueueInfo[] queues);

        ServiceResult BatchQueueGetPropertyTemplate(string queueName, out BatchJobPropertyInfo[] propertyTemplate);

        /// <summary>
        /// The template of one table property row comes back as an array of property infos, the
        /// same type as the job property template.
        /// </summary>
        ServiceResult BatchQueueGetTablePropertyTemplateRow(string queueName, out BatchJobPropertyInfo[] tablePropertyTemplate);

        ServiceResult BatchQueueListAvailableTimeZones(out BatchScheduleTimeZoneInfo[] availableTimeZones);

        ServiceResult BatchQueueLockScheduling(string queueName);

        ServiceResult BatchQueueUnlockScheduling(string queueName);

        ServiceResult BatchWorkerGetList(out BatchWorkerInfo[] workers);

        ServiceResult BatchWorkerNotify(string workerName);
    }

    /// <summary>
    /// A client implementation of the service (database, SOAP or REST): the service plus the access
    /// scope that BatchHubService.AccessService opens around a series of calls.
    /// </summary>
    public interface IBatchHubServiceImpl : IBatchHubService
    {
        /// <summary>
        /// Dispose the returned object to end the access, for example with a using block around the
        /// calls.
        /// </summary>
        IDisposable BeginAccess();
    }
}
