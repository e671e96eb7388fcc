namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    /// <summary>
    /// BatchHub - String constants.
    /// </summary>
    public static class BatchHubConstants
    {
        /// <summary>
        /// Object name.
        /// </summary>
        public static class Object
        {
            /// <summary>
            /// The BatchHub configuration object - Configuration settings for the BatchHub engine.
            /// </summary>
            public const string BatchHubConfig = "Config.IceNet.BatchHub.Engine";

            /// <summary>
            /// The default queue configuration object - Queue configuration settings.
            /// </summary>
            public const string DefaultQueueConfig = "Config.IceNet.BatchHub.DefaultQueueConfig";
        }

        /// <summary>
        /// Folder name.
        /// </summary>
        public static class Folder
        {
            /// <summary>
            /// Batch job sub-folder definition - Folder where all batch job instances are located. Typically they should be kept in sub-folders to avoid having too many objects in one folder.
            /// </summary>
            public const string BatchJobs = "IceNet.BatchHub.Jobs";

            /// <summary>
            /// Worker sub-folder definition - Folder where all batch worker object instance are located. Typically they should be kept in sub-folders to avoid having too many objects in one folder.
            /// </summary>
            public const string BatchWorkers = "IceNet.BatchHub.Workers";


            /// <summary>
            /// BatchHub configuration folder - Folder where all BatchHub configurations are kept.
            /// </summary>
            public const string BatchHubConfig = "Config.IceNet.BatchHub.Engine";
        }

        /// <summary>
        /// Attribute type.
        /// </summary>
        public static class AttrType
        {
            /// <summary>
            /// Day of Week Type - Defines days of the week.
            /// </summary>
            public const string DayOfWeek = "IceNet.BatchHub.DayOfWeek";

            /// <summary>
            /// Job Completion Status Type - Defines job completion status types.
            /// </summary>
            public const string JobCompletionStatus = "IceNet.BatchHub.JobCompletionStatus";

            /// <summary>
            /// Job Priority Type - Defines job priority types.
            /// </summary>
            public const string JobPriority = "IceNet.BatchHub.JobPriority";

            /// <summary>
            /// Job Status Type - Defines job status types.
            /// </summary>
            public const string JobStatus = "IceNet.BatchHub.JobStatus";

            /// <summary>
            /// Lane Type - A job lane.
            /// </summary>
            public const string Lane = "IceNet.BatchHub.Lane";

            /// <summary>
            /// Lock Flag Type - A lock Flag.
            /// </summary>
            public const string LockFlag = "IceNet.BatchHub.LockFlag";

            /// <summary>
            /// Progress Type - Defines the job progress in percent.
            /// </summary>
            public const string Progress = "IceNet.BatchHub.Progress";

            /// <summary>
            /// Time of Day (Target TZ) Type - Defines a timepoint concatenated of year, month, day, hour, minute, second and target TZ.
            /// </summary>
            public const string TimeOfDay = "IceNet.BatchHub.TimeOfDay";

            /// <summary>
            /// Timespan (ms) Type - A timespan in ms.
            /// </summary>
            public const string Timespan = "IceNet.BatchHub.Timespan";

            /// <summary>
            /// Timestamp (Zulu, millis) Type - Defines a Zulu timestamp with millisecons decimals.
            /// </summary>
            public const string Timestamp = "IceNet.BatchHub.Timestamp";

            /// <summary>
            /// Timezone Type - Defines target timezones.
            /// </summary>
            public const string Timezone = "IceNet.BatchHub.Timezone";

            /// <summary>
            /// User name Type - Maximum file name length is 40.
            /// </summary>
            public const string UserName = "IceNet.BatchHub.UserName";

            /// <summary>
            /// Vault name Type - Maximum file name length is 40.
            /// </summary>
            public const string VaultName = "IceNet.BatchHub.VaultName";

            /// <summary>
            /// Worker name Type - Maximum file name length is 40.
            /// </summary>
            public const string WorkerName = "IceNet.BatchHub.WorkerName";
        }

        /// <summary>
        /// Relationship type.
        /// </summary>
        public static class RelType
        {
            /// <summary>
            /// Job Attachments - List of job attachments.
            /// </summary>
            public const string JobAttachments = "IceNet.BatchHub.JobAttachments";

            /// <summary>
            /// Job Dependency - List of jobs that must complete before this job can start.
            /// </summary>
            public const string JobDependency = "IceNet.BatchHub.JobDependency";

            /// <summary>
            /// Job Log - Job Log.
            /// </summary>
            public const string JobLog = "IceNet.BatchHub.JobLog";

            /// <summary>
            /// Worker Status - Links worker status object to a worker configuration object.
            /// </summary>
            public const string WorkerStatus = "IceNet.BatchHub.WorkerStatus";
        }

        /// <summary>
        /// Object type.
        /// </summary>
        public static class ObjType
        {
            /// <summary>
            /// BatchHub configuration - Holds the configuration for the BatchHub Engine.
            /// </summary>
            public const string BatchHubEngineConfig = "IceNet.BatchHub.BatchHubEngineConfig";

            /// <summary>
            /// Job - Defines a job.
            /// </summary>
            public const string Job = "IceNet.BatchHub.Job";

            /// <summary>
            /// Attachment - An attachment (binary files) of moderate size linked to a job.
            /// </summary>
            public const string JobAttachment = "IceNet.BatchHub.JobAttachment";

            /// <summary>
            /// Job Log - A log (JSON) file for a batch job.
            /// </summary>
            public const string JobLog = "IceNet.BatchHub.JobLog";

            /// <summary>
            /// Queue name configuration - Contains the configuration for a queue.
            /// </summary>
            public const string QueueConfig = "IceNet.BatchHub.QueueConfig";

            /// <summary>
            /// worker configuration - Contains the configuration of a batch worker.
            /// </summary>
            public const string WorkerConfig = "IceNet.BatchHub.WorkerConfig";

            /// <summary>
            /// Worker Status - Contains the status of a batch worker.
            /// </summary>
            public const string WorkerStatus = "IceNet.BatchHub.WorkerStatus";
        }

        /// <summary>
        /// Object attribute definition.
        /// </summary>
        public static class ObjAttrDef
        {
            /// <summary>
            /// BatchHub configuration.
            /// <para>Based on object type: <see cref="ObjType.BatchHubEngineConfig"/>.</para>
            /// </summary>
            public static class BatchHubEngineConfig
            {
                /// <summary>
                /// Default vault - Default vault name, can be empty.
                /// </summary>
                public const string DefaultVault = "DefaultVault";
            }

            /// <summary>
            /// Job.
            /// <para>Based on object type: <see cref="ObjType.Job"/>.</para>
            /// </summary>
            public static class Job
            {
                /// <summary>
                /// Job Lane - Defines job lane.
                /// </summary>
                public const string Lane = "Lane";

                /// <summary>
                /// Job Priority - Defines job piority.
                /// </summary>
                public const string Priority = "Priority";

                /// <summary>
                /// Job Status - Defines job status.
                /// </summary>
                public const string Status = "Status";

                /// <summary>
                /// Job Completion Status - Defines job completion status.
                /// </summary>
                public const string CompletionStatus = "CompletionStatus";

                /// <summary>
                /// Job Submitted By - Defines submitted by user.
                /// </summary>
                public const string SubmittedBy = "SubmittedBy";

                /// <summary>
                /// Job Submitted On - Defines submitted date/time.
                /// </summary>
                public const string SubmittedOn = "SubmittedOn";

                /// <summary>
                /// Job Scheduled On - Defines the scehdule date/time.
                /// </summary>
                public const string ScheduledOn = "ScheduledOn";

                /// <summary>
                /// Job Processed By - Defines the BatchWorker worker name which last processed the job.
                /// </summary>
                public const string ProcessedBy = "ProcessedBy";

                /// <summary>
                /// Job Completed On - Defines the last timestamp when the job completed.
                /// </summary>
                public const string CompletedOn = "CompletedOn";
            }



            /// <summary>
            /// Queue name configuration.
            /// <para>Based on object type: <see cref="ObjType.QueueConfig"/>.</para>
            /// </summary>
            public static class QueueConfig
            {
                /// <summary>
                /// Job default retention period - The default retention period for the completed jous (log files, attachments etc. in Vaults). Defined as 'days hh:mm:ss'. Default if omited: 0 0:00:00 (no retention).
                /// </summary>
                public const string RetentionPeriod = "RetentionPeriod";

                /// <summary>
                /// Job default retention warning period - The default retention warning period for completed jobs (log, attachments etc. in Vaults) if job did complete sucessfully but with warnings. Defined as 'days hh:mm:ss'. Default if omitted: 0 0:00:00 (no warning period).
                /// </summary>
                public const string RetentionPeriodWarning = "RetentionPeriodWarning";

                /// <summary>
                /// Job default retention error period - The default retention error period for completed jobs (log, attachments etc. in Vaults) if job did complete with errors. Defined as 'days hh:mm:ss'. Default if omited: 0 0:00:00 (no error period).
                /// </summary>
                public const string RetentionPeriodError = "RetentionPeriodError";

                /// <summary>
                /// Polling interval when idle - Time between polling job queue when idle. Defined as 'days hh:mm:ss'. Default if omitted 0 0:00:30.
                /// </summary>
                public const string PollingInterval = "PollingInterval";

                /// <summary>
                /// Specifies how long the job can be kept in <see cref="BatchHubConstants.EnumValue.JobStatus.Processing"/>. Defined as 'days hh:mm:ss'. Default if omitted 0 0:10:00.
                /// </summary>
                public const string ProcessingDuration = "ProcessingDuration";

                /// <summary>
                /// Job scheduling lock - Enables or disables job scheduling.
                /// </summary>
                public const string SchedulingLock = "SchedulingLock";

                /// <summary>
                /// Job scheduling timeslot TZ - Timezone defining the job scheduling timeslot.
                /// </summary>
                public const string SchedulingTimeslotTimezone = "SchedulingTimeslotTimezone";
                
                /// <summary>
                /// Job scheduling timeslot day - Days when the job scheduling timeslot is active.
                /// </summary>
                public const string SchedulingTimeslotDay = "SchedulingTimeslotDay";

                /// <summary>
                /// Job scheduling timeslot (target) start - Time when the job scheduling timeslot starts.
                /// </summary>
                public const string SchedulingTimeslotStart = "SchedulingTimeslotStart";

                /// <summary>
                /// Job scheduling timeslot (target) end - Time when the job scheduling timeslot ends.
                /// </summary>
                public const string SchedulingTimeslotEnd = "SchedulingTimeslotEnd";
            }

            /// <summary>
            /// Worker config objects.
            /// <para>Based on object type: <see cref="ObjType.WorkerConfig"/>.</para>
            /// </summary>
            public static class WorkerConfig
            {
                /// <summary>
                /// Notification Interval - Defines the interval (as 'days hh:mm:ss'), in which the worker receives notifications.
                /// </summary>
                public const string NotificationInterval = "NotificationInterval";
            }

            /// <summary>
            /// Worker status objects.
            /// <para>Based on object type: <see cref="ObjType.WorkerStatus"/>.</para>
            /// </summary>
            public static class WorkerStatus
            {
                /// <summary>
                /// Last Activity - Timestamp indicating last worker activity. Provides the last notification or update timestamp.
                /// </summary>
                public const string LastActive = "LastActive";
            }
        }

        /// <summary>
        /// Enum value constants
        /// </summary>
        public static class EnumValue
        {
            
            /// <summary>
            /// Day of Week Type - Defines days of the week.
            /// <para>Based on attribute type: <see cref="AttrType.DayOfWeek"/>.</para>
            /// </summary>
            public static class DayOfWeek
            {
                /// <summary>
                /// All days (Every workday).
                /// </summary>
                public const string AllDays = "AllDays";

                /// <summary>
                /// All workdays (Monday to Friday).
                /// </summary>
                public const string AllWorkdays = "AllWorkdays";

                /// <summary>
                /// Sunday.
                /// </summary>
                public const string Sunday = "Sunday";

                /// <summary>
                /// Monday.
                /// </summary>
                public const string Monday = "Monday";

                /// <summary>
                /// Tuesday.
                /// </summary>
                public const string Tuesday = "Tuesday";

                /// <summary>
                /// Wednesday.
                /// </summary>
                public const string Wednesday = "Wednesday";

                /// <summary>
                /// Thursday.
                /// </summary>
                public const string Thursday = "Thursday";

                /// <summary>
                /// Friday.
                /// </summary>
                public const string Friday = "Friday";

                /// <summary>
                /// Saturday.
                /// </summary>
                public const string Saturday = "Saturday";
            }

            /// <summary>
            /// Job Completion Status Type - Defines job completion status types.
            /// <para>Based on attribute type: <see cref="AttrType.JobCompletionStatus"/>.</para>
            /// </summary>
            public static class JobCompletionStatus
            {
                /// <summary>
                /// Job has been completed successfully.
                /// </summary>
                public const string Success = "Success";

                /// <summary>
                /// Job has been completed successfully, but there are warn messages in the logfile.
                /// </summary>
                public const string Warning = "Warning";

                /// <summary>
                /// Job has not been completed successfully, there are error messages in the logfile.
                /// </summary>
                public const string Error = "Error";
            }

            /// <summary>
            /// Job Status Type - Defines job status types.
            /// <para>Based on attribute type: <see cref="AttrType.JobStatus"/>.</para>
            /// </summary>
            public static class JobStatus
            {
                /// <summary>
                /// INITIAL status but deactivated.
                /// </summary>
                public const string Inactive = "Inactive";

                /// <summary>
                /// INITIAL status.
                /// </summary>
                public const string Waiting = "Waiting";

                /// <summary>
                /// The batch job worker is (actively) working on a warehouse.
                /// </summary>
                public const string Processing = "Processing";

                /// <summary>
                /// DONE status.
                /// </summary>
                public const string Completed = "Completed";
            }
        }

        /// <summary>
        /// Service parameter names (the names the service methods publish their parameters under).
        /// </summary>
        public static class ServiceParameters
        {
            public const string QueueName = "QueueName";
            public const string QueueFileContent = "QueueFileContent";
            public const string QueueMetadata = "QueueMetadata";
            public const string UpdateQueueConfigInfo = "UpdateConfigInfo";
            public const string MaxCount = "MaxCount";
            public const string WorkerName = "WorkerName";
            public const string Description = "Description";
            public const string NotificationInterval = "NotificationInterval";
        }

        /// <summary>
        /// Package name.
        /// </summary>
        public static class Package
        {
            /// <summary>
            /// Core - The Core package.
            /// </summary>
            public const string Core = "Core";

            /// <summary>
            /// BatchHub - The BatchHub package.
            /// </summary>
            public const string BatchHub = "IceNet.BatchHub";
        }
    }
}
