using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine;

/// <summary>
/// Configuration of the engine
/// </summary>
/// <remarks>
/// IsValidWithDefault==false: Unlike other ones, <see cref="BatchHubEngineConfig"/> is the configuration for the engine, so the defaults
/// (init values) will be overwritten by the values from repository.
/// </remarks>
[ConfigComponent(Section = "batchhub.engine", IsValidWithDefault = false)]
public class BatchHubEngineConfig : RepositoryConfigBase<BatchHubEngineConfig>
{
    public class ContentConfig
    {
        public string VaultName = "IceNet.BatchHub.Attachments";
    }

    public class QueueConfig
    {
        public string Name;
        public TimeSpan ProcessingDuration;

        public TimeSpan RetentionPeriod;
        public TimeSpan RetentionPeriodWarning;
        public TimeSpan RetentionPeriodError;
        public TimeSpan PollingInterval;

        /// <summary>
        /// When assigned and true, new jobs can only be submitted to this queue
        /// from the daily timeslots defined in Timeslots.
        /// Jobs that are already scheduled for this queue will still be processed even outside of the timeslots.
        /// </summary>
        public bool SchedulingLock;

        /// <summary>
        /// Defines time slots during which new jobs can only be submitted to this queue.
        /// </summary>
        public List<Timeslot> Timeslots = [];
    }

    public class WorkerConfig
    {
        public string Name;
        public string ConfigObjectId;

        public TimeSpan NotificationInterval;
    }

    public ContentConfig Content;

    /// <summary>
    /// Default/fallback queue definition. Used when a job is submitted with a queue name that
    /// is not present in Queues.
    /// </summary>
    public QueueConfig DefaultQueue;

    /// <summary>
    /// Resolve a queue configuration by name. Falls back to DefaultQueue when not defined explicitly.
    /// </summary>
    public QueueConfig GetQueueOrDefault(string queueName)
    {
        // Lookup uses the dictionary's default comparer, so names are case-sensitive; any unknown
        // name silently gets DefaultQueue rather than an error.
        if (Queues.TryGetValue(queueName, out QueueConfig queue)) return queue;
        return DefaultQueue;
    }

    public Dictionary<string, QueueConfig> Queues = [];
    public Dictionary<string, WorkerConfig> Workers = [];

    protected override void Load(Core.Model.IRepository pRepository)
    {
        var configFolder = pRepository.GetFolderByKey("Config.IceNet.BatchHub.Engine");

        // Defaults
        Content = new ContentConfig();

        var configBatchHubEngine = pRepository.GetByKey<IBatchHubEngineConfig>("Config.IceNet.BatchHub.Engine");
        // The vault name keeps its initial value unless the repository supplies a default vault.
        if (configBatchHubEngine.TryGetDefaultVault(out string vault))
        {
            Content.VaultName = vault;
        }

        // Default/fallback queue definition
        DefaultQueue = new QueueConfig();
        DefaultQueue.Name = "Default";
        // 3650 days is roughly ten years, so by default processing time and error retention are in
        // effect unlimited, while normal and warning retention last one day.
        DefaultQueue.ProcessingDuration = TimeSpan.FromDays(3650);
        DefaultQueue.RetentionPeriod = TimeSpan.FromDays(1);
        DefaultQueue.RetentionPeriodWarning = TimeSpan.FromDays(1);
        DefaultQueue.RetentionPeriodError = TimeSpan.FromDays(3650);
        DefaultQueue.PollingInterval = TimeSpan.FromSeconds(5);

        // Queue definitions
        foreach (var configQueue in configFolder.Get<IQueueConfig>(pRepository.GetObjTypeByName("IceNet.BatchHub.QueueConfig"), false, -1))
        {
            // Attribute values are loaded before any property of the queue object is read below.
            configQueue.GetAttrValues();

            QueueConfig queue = new QueueConfig();
            queue.Name = configQueue.Name;
            // An unassigned or empty value falls back to the DefaultQueue value; an assigned value
            // is parsed and range-checked, so a bad entry fails the whole load instead of silently
            // using the default.
            queue.ProcessingDuration = configQueue.IsProcessingDurationAssigned && !string.IsNullOrEmpty(configQueue.ProcessingDuration)
                ? BatchHubUtils.ParseConfigTimespanChecked(nameof(configQueue.ProcessingDuration), configQueue.ProcessingDuration, TimeSpan.FromSeconds(0), TimeSpan.MaxValue)
                : DefaultQueue.ProcessingDuration;
            // Polling is limited to 0.1 s to 30 s, so a queue can neither poll tighter than 100 ms
            // nor wait longer than 30 s between polls.
            queue.PollingInterval = configQueue.IsPollingIntervalAssigned && !string.IsNullOrEmpty(configQueue.PollingInterval)
                ? BatchHubUtils.ParseConfigTimespanChecked(nameof(configQueue.PollingInterval), configQueue.PollingInterval, TimeSpan.FromSeconds(100 / 1000.0), TimeSpan.FromSeconds(30))
                : DefaultQueue.PollingInterval;
            queue.RetentionPeriod = configQueue.IsRetentionPeriodAssigned && !string.IsNullOrEmpty(configQueue.RetentionPeriod)
                ? BatchHubUtils.ParseConfigTimespanChecked(nameof(configQueue.RetentionPeriod), configQueue.RetentionPeriod, TimeSpan.FromSeconds(0), TimeSpan.MaxValue)
                : DefaultQueue.RetentionPeriod;
            // The warning retention falls back to this queue's own RetentionPeriod, not to the
            // default queue, so RetentionPeriod must be set before this line.
            queue.RetentionPeriodWarning = configQueue.IsRetentionPeriodWarningAssigned && !string.IsNullOrEmpty(configQueue.RetentionPeriodWarning)
                ? BatchHubUtils.ParseConfigTimespanChecked(nameof(configQueue.RetentionPeriodWarning), configQueue.RetentionPeriodWarning, TimeSpan.FromSeconds(0), TimeSpan.MaxValue)
                : queue.RetentionPeriod;
            queue.RetentionPeriodError = configQueue.IsRetentionPeriodErrorAssigned && !string.IsNullOrEmpty(configQueue.RetentionPeriodError)
                ? BatchHubUtils.ParseConfigTimespanChecked(nameof(configQueue.RetentionPeriodError), configQueue.RetentionPeriodError, TimeSpan.FromSeconds(0), TimeSpan.MaxValue)
                : DefaultQueue.RetentionPeriodError;

            // Scheduling
            queue.SchedulingLock = configQueue.SchedulingLock;

            // Time slots
            foreach (var timeSlot in configQueue.GetTableAttributes())
            {
                // The time zone is a queue-level attribute, so every row of one queue shares it;
                // it is checked only when at least one row exists, so a queue without rows may
                // leave it empty.
                string tz = configQueue.SchedulingTimeslotTimezone;
                if (string.IsNullOrEmpty(tz)) throw new ApplicationException("QueueConfig." + nameof(configQueue.SchedulingTimeslotTimezone) + " must not be empty.");
                if (string.IsNullOrEmpty(timeSlot.SchedulingTimeslotDay)) throw new ApplicationException("QueueConfig." + nameof(timeSlot.SchedulingTimeslotDay) + " must not be empty.");

                // Convert ONE config row (with DayOfWeek == "AllDays" or "Sunday-Saturday") into multiple Timeslot objects in exactly one queue. Each Timeslot is bound to one DayOfWeek
                // from the specified weekly day list or to all weekly days.
                DayOfWeek[] dayOfWeekList;
                // Day names are matched exactly and case-sensitively; any other spelling,
                // including a range text, throws and stops the load.
                switch (timeSlot.SchedulingTimeslotDay)
                {
                    case "AllDays":
                        dayOfWeekList = [DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday];
                        break;
                    case "AllWorkdays":
                        dayOfWeekList = [DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday];
                        break;
                    case "Sunday":
                        dayOfWeekList = [DayOfWeek.Sunday];
                        break;
                    case "Monday":
                        dayOfWeekList = [DayOfWeek.Monday];
                        break;
                    case "Tuesday":
                        dayOfWeekList = [DayOfWeek.Tuesday];
                        break;
                    case "Wednesday":
                        dayOfWeekList = [DayOfWeek.Wednesday];
                        break;
                    case "Thursday":
                        dayOfWeekList = [DayOfWeek.Thursday];
                        break;
                    case "Friday":
                        dayOfWeekList = [DayOfWeek.Friday];
                        break;
                    case "Saturday":
                        dayOfWeekList = [DayOfWeek.Saturday];
                        break;
                    default:
                        throw new ApplicationException("Invalid DayOfWeek value: [" + timeSlot.SchedulingTimeslotDay + "]");
                }

                // Throws when the id is unknown to the host, so the same configuration can load on
                // one machine and fail on another.
                TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById(tz);

                // Convert ONE config row into multiple Timeslot objects in exactly one queue.
                foreach (DayOfWeek dayOfWeek in dayOfWeekList)
                {
                    // One row yields one Timeslot per day, e.g. "AllWorkdays" with 08:00-17:00
                    // adds five entries with the same start and end.
                    queue.Timeslots.Add(new Timeslot(dayOfWeek, timeZone, timeSlot.SchedulingTimeslotStart, timeSlot.SchedulingTimeslotEnd));
                }
            }

            // Add throws on a duplicate name, so two queue objects with the same name make the
            // whole load fail.
            Queues.Add(configQueue.Name, queue);
        }

        // Worker definitions
        foreach (var configWorker in configFolder.Get<IWorkerConfig>(pRepository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig"), false, -1))
        {
            WorkerConfig workerConfig = new WorkerConfig();

            workerConfig.Name = configWorker.Name;
            workerConfig.ConfigObjectId = configWorker.Id;
            workerConfig.NotificationInterval = configWorker.IsNotificationIntervalAssigned && !string.IsNullOrEmpty(configWorker.NotificationInterval)
                ? BatchHubUtils.ParseConfigTimespanChecked("WorkerConfig." + nameof(configWorker.NotificationInterval), configWorker.NotificationInterval, TimeSpan.FromSeconds(0), TimeSpan.MaxValue)
                : TimeSpan.Zero;

            // Add throws on a duplicate worker name, as with queues.
            Workers.Add(configWorker.Name, workerConfig);
        }
    }
}
