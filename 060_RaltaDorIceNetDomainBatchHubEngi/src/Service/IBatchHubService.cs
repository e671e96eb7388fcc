/*
 * Defines the service contract of a batch job hub, together with a property filter struct and the
 * enums its calls and data use. Jobs are created in a named queue and numeric lane with a
 * priority, properties, table rows, dependencies and attachments, handed to named workers through
 * BatchJobReceive, and closed with BatchJobComplete. Queues and workers have their own
 * administration calls. Several calls return a second result through out parameters. Every enum
 * member has an explicit value, so reordering members does not change their numbers.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// Only PropertyName, ConstraintType and PropertyValue carry ServiceRequired, and PropertyValue
    /// also accepts an empty string. PropertyValueUpper is optional because it only matters for a
    /// Between constraint.
    /// </summary>
    [Description("Filter definition for properties.")]
    public struct BatchJobFilterPropertyInfo
    {
        [Description("The property name.")]
        [ServiceRequired]
        public string PropertyName;

        [Description("The property constraint type. Defines how filter parameters and actual values will be compared.")]
        [ServiceRequired]
        public BatchJobFilterConstraintType ConstraintType;

        [Description("The property value. If [ConstraintType] is set to [Between] this represents the lower value.")]
        [ServiceRequired(AllowEmptyStrings = true)]
        public string PropertyValue;

        [Description("If [ConstraintType] is set to [Between] this represents the upper value.")]
        public string PropertyValueUpper;
    }

    /// <summary>
    /// Values rise from 0 to 4 with urgency, so comparing the numbers orders jobs. A
    /// default-initialised field is VeryLow, not Normal.
    /// </summary>
    [Description("Determines the order in which batch jobs are processed.")]
    public enum BatchJobPriority
    {
        [Description("Very low priority.")]
        VeryLow = 0,

        [Description("Low priority.")]
        Low = 1,

        [Description("Normal priority.")]
        Normal = 2,

        [Description("High priority.")]
        High = 3,

        [Description("Very high priority.")]
        VeryHigh = 4
    }

    /// <summary>
    /// Names the job fields a query can address. Property is the one member that does not name a
    /// fixed field; it relies on a separately given property name.
    /// </summary>
    [Description("The batch job query field type.")]
    public enum BatchJobQueryFieldType
    {
        [Description("The batch job ID.")]
        Id = 0,

        [Description("The batch job description.")]
        Description = 1,

        [Description("The queue name.")]
        QueueName = 2,

        [Description("The lane number.")]
        Lane = 3,

        [Description("The batch job priority.")]
        Priority = 4,

        [Description("The batch job status.")]
        Status = 5,

        [Description("The batch job completion status.")]
        CompletionStatus = 6,

        [Description("A flag indicating that the processing duration is exceeded.")]
        ProcessingExpired = 7,

        [Description("The name of the user that submitted the job.")]
        SubmittedBy = 8,

        [Description("The point of time the batch job has been submitted.")]
        SubmittedOn = 9,

        [Description("The point of time the batch job has been assigned to a worker.")]
        ScheduledOn = 10,

        [Description("The name of the worker that picked up the job.")]
        ProcessedBy = 11,

        [Description("The point of time the batch job has been completed.")]
        CompletedOn = 12,

        [Description("A custom property (specified by PropertyName field).")]
        Property = 13
    }

    /// <summary>
    /// Members follow a job's life in ascending order, and a default value is Inactive. The outcome
    /// of a completed job is kept apart as a completion status, the type that BatchJobComplete
    /// takes.
    /// </summary>
    [Description("The job completion status.")]
    public enum BatchJobStatus
    {
        [Description("The job has not been submitted yet.")]
        Inactive = 0,

        [Description("The job has been submitted ans waits for scheduling.")]
        Waiting = 1,

        [Description("The job has been scheduled and assigned to a worker.")]
        Processing = 2,

        [Description("The job has been completed. See [CompletionStatus] for details.")]
        Completed = 3,
    }

    /// <summary>
    /// Inside this namespace this enum takes precedence over System.DayOfWeek, and its numbers
    /// differ. System.DayOfWeek.Sunday (0) cast to this type gives AllDays, and Saturday (6) gives
    /// Thursday. The first two members stand for sets of days rather than a single day.
    /// </summary>
    public enum DayOfWeek
    {
        AllDays = 0,
        AllWorkDays = 1,
        Sunday = 2,
        Monday = 3,
        Tuesday = 4,
        Wednesday = 5,
        Thursday = 6,
        Friday = 7,
        Saturday = 8
    }

    public interface IBatchHubService
    {
        #region Batch Hub

        /// <summary>
        /// The caller gives the content size and hash and gets upload info back, so the content is
        /// described before any upload.
        /// </summary>
        FileContentUploadUrlInfo BatchHubCreateFileContent(string vaultName, long contentSize, string contentHash);

        BatchHubGeneralSettingsInfo BatchHubGeneralSettingsGet();

        void BatchHubGeneralSettingsSet(BatchHubGeneralSettingsInfo settings);

        BatchHubDatabaseInfo BatchHubGetDatabaseInfo();

        BatchHubVaultInfo[] BatchHubGetVaults();

        void BatchHubSetRepositoryMode(RepositoryMode mode);

        #endregion

        #region Batch Job

        void BatchJobAddAttachment(
            string jobId,
            BatchJobAttachmentCreateInfo pAttachment);

        void BatchJobAddDependencies(
            string jobId,
            string[] aDependencies);

        void BatchJobAppendLog(
            string jobId,
            string logText);

        string BatchJobBuildAttachmentDownloadUrl(
            string jobId,
            string attachmentName,
            string appServerVaultBaseUrl);

        void BatchJobComplete(
            string jobId,
            BatchJobCompletionStatus completionStatus);

        /// <summary>
        /// Builds the whole job in one call. The deferSubmit flag, together with BatchJobSubmit,
        /// lets creation and submission be split into two calls.
        /// </summary>
        BatchJobInfo BatchJobCreate(
            string queueName,
            long lane,
            string description,
            BatchJobPriority priority,
            string submittedBy,
            BatchJobPropertyInfo[] aProperties,
            BatchJobTablePropertyRowInfo[] aTablePropertyRows,
            string[] aDependencies,
            BatchJobAttachmentCreateInfo[] aAttachments,
            bool deferSubmit);

        void BatchJobDeactivate(
            string jobId,
            string deactivatedBy);

        void BatchJobDelete(
            string jobId,
            BatchJobStatus status);

        void BatchJobDeleteAttachment(
            string jobId,
            string attachmentName);

        BatchJobAttachmentInfo[] BatchJobGetAttachments(
            string jobId);

        string BatchJobGetAttachmentUrl(
            string jobId,
            string attachmentName);

        /// <summary>
        /// Returns the job info and its property list together through out parameters, whereas
        /// BatchJobGetProperties returns only the properties.
        /// </summary>
        void BatchJobGetDetails(
            string jobId,
            out BatchJobInfo pJobInfo,
            out BatchJobPropertyInfo[] aProperties);

        BatchJobInfo[] BatchJobGetList(
            BatchJobFilterInfo pFilter,
            int maxResults);

        BatchJobMetadataInfo BatchJobGetMetadata(
            string queueName);

        BatchJobPropertyInfo[] BatchJobGetProperties(
            string jobId);

        BatchJobTablePropertyRowInfo[] BatchJobGetTableProperties(
            string jobId);

        /// <summary>
        /// Unlike BatchJobGetList, which takes only a result limit, this also takes an offset and a
        /// field list. Rows can therefore be fetched page by page, for example offset 50 with
        /// maxResults 50 for the second page of fifty.
        /// </summary>
        BatchJobQueryResultRowInfo[] BatchJobQuery(
            BatchJobFilterInfo pFilter,
            BatchJobQueryFieldInfo[] aFields,
            int offset,
            int maxResults);

        byte[] BatchJobReadAttachment(
            string jobId,
            string attachmentName);

        string BatchJobReadLog(
            string jobId);

        /// <summary>
        /// A worker asks a queue for a job, with lane filtering switched by the separate filterLane
        /// flag. isJobReceived reports whether pBatchJobInfo describes a job, so check the flag
        /// before using that info.
        /// </summary>
        void BatchJobReceive(
            string queueName,
            bool filterLane,
            long lane,
            string workerName,
            int timeout,
            out bool isJobReceived,
            out BatchJobInfo pBatchJobInfo);

        void BatchJobReprioritize(
            string jobId,
            BatchJobPriority priority);

        void BatchJobResubmit(
            string jobId,
            string submittedBy);

        void BatchJobSetDescription(
            string jobId,
            string description);

        void BatchJobSetProperties(
            string jobId,
            BatchJobPropertyInfo[] aProperties);

        void BatchJobSetTableProperties(
            string jobId, 
            BatchJobTablePropertyRowInfo[] aTablePropertyRows);

        void BatchJobSubmit(
            string jobId,
            string submittedBy);

        void BatchJobSwitchLane(
            string jobId,
            long lane);

        #endregion

        #region Batch Queue

        void BatchQueueCleanup(
            string queueName,
            int maxCount);

        void BatchQueueConfigUpdate(
            string queueName,
            BatchQueueUpdateConfigInfo updateConfigInfo);

        void BatchQueueDelete(
            string queueName);

        BatchQueueDetailedListItemInfo[] BatchQueueGetDetailedList();

        /// <summary>
        /// Returns the queue configuration, with its metadata through the out parameter.
        /// BatchWorkerGetDetails follows the same pattern for workers.
        /// </summary>
        BatchQueueConfigInfo BatchQueueGetDetails(
            string queueName,
            out BatchQueueConfigMetadataInfo batchQueueConfigMetadata);

        BatchQueueInfo[] BatchQueueGetList();

        BatchJobPropertyInfo[] BatchQueueGetPropertyTemplate(
            string queueName);

        BatchQueueStatisticsInfo BatchQueueGetStatistics(
            string queueName);

        BatchJobPropertyInfo[] BatchQueueGetTablePropertyTemplateRow(
            string queueName);

        /// <summary>
        /// The queue definition arrives as raw file bytes, not as a structured object.
        /// </summary>
        void BatchQueueInstall(
            byte[] aQueueFileContent);

        BatchScheduleTimeZoneInfo[] BatchQueueListAvailableTimeZones();

        /// <summary>
        /// To resume scheduling, BatchQueueUnlockScheduling is called with the same queue name.
        /// </summary>
        void BatchQueueLockScheduling(
            string queueName);

        void BatchQueuePurge(
            string queueName,
            int maxCount);

        void BatchQueueUnlockScheduling(
            string queueName);

        #endregion

        #region Batch Worker

        /// <summary>
        /// notificationInterval is passed as a string, not as a number or TimeSpan.
        /// </summary>
        void BatchWorkerAdd(
            string workerName,
            string description,
            string notificationInterval);

        void BatchWorkerDelete(
            string workerName);

        BatchWorkerInfo BatchWorkerGetDetails(
            string workerName,
            out BatchWorkerMetadataInfo batchWorkerMetadata);

        BatchWorkerInfo[] BatchWorkerGetList();

        void BatchWorkerNotify(
            string workerName);

        void BatchWorkerUpdate(
            string workerName,
            BatchWorkerUpdateInfo updateInfo);

        #endregion
    }
}
