/*
 * Exposes service methods that read, install, update, lock, clean up and delete batch queues,
 * report per-queue job statistics and register workers. Each public method first checks its
 * parameters, then calls CheckAuthorization with the All profile, and only after both succeed
 * reads or writes Repository, which all of them share. Reads pair a queue with its optional queue
 * config object and turn repository objects into transfer infos through Cvt. Config and worker
 * writes run inside Repository.ExecuteTransaction and finish with ConfigUtils.UpdatedConfig.
 * Deletion, cleanup and purge are handed to BatchHubUtils.
 */
using System;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
  #region General Service
  /// <summary>
  /// Implementation of the generic IceNet service <see cref="IceNetService"/> 
  /// for the BatchHub service.
  /// </summary>
  public partial class BatchHubService : IceNetService, IBatchHubService
  {
    #region Config management
    
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Get details of a batch queue.")]
    [return: ServiceParameter("QueueDetails"), ServiceRequired, Description("Details of the queue.")]
    public BatchQueueConfigInfo BatchQueueGetDetails(
      [Description("Name of the queue."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName,
      [Description("Additional information about properties of a queue config."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueMetadata), ServiceRequired] out BatchQueueConfigMetadataInfo batchQueueConfigMetadata
      )
    {
      // The null check runs before authorization, so a missing name is reported as a parameter
      // error even to a caller who would also fail authorization.
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName);
      CheckAuthorization(AuthorizationProfileNames.All);
      // The queue itself is looked up with GetQueueByName and supplies the name and display texts,
      // while its config is optional and is fetched separately with the Try variant.
      var queue = BatchHubUtils.GetQueueByName(Repository, queueName);
      // When no config exists, every config string below becomes empty, SchedulingLock becomes
      // false through the short-circuit && and the schedule gets an empty slot array, so callers
      // always receive a filled object.
      var hasConfig = BatchHubUtils.TryGetQueueConfig(Repository, queueName, out var queueConfig);
      var queueConfigInfo = new BatchQueueConfigInfo
      {
        Name = queue.Name,
        DisplayName = queue.DisplayName,
        Description = queue.Description,
        PollingInterval = hasConfig ? queueConfig.PollingInterval : "",
        RetentionPeriod = hasConfig ? queueConfig.RetentionPeriod : "",
        RetentionPeriodWarning = hasConfig ? queueConfig.RetentionPeriodWarning : "",
        RetentionPeriodError = hasConfig ? queueConfig.RetentionPeriodError : "",
        ProcessingDuration = hasConfig ? queueConfig.ProcessingDuration : "",
        SchedulingLock = hasConfig && queueConfig.SchedulingLock,
        Schedule = new BatchQueueSchedulingInfo
        {
          TimeZoneId = hasConfig ? queueConfig.SchedulingTimeslotTimezone : "",
          TimeSlots = hasConfig
            ? queueConfig.GetTableAttributes()
              .Select(Cvt.ToScheduleEntry)
              .ToArray()
            : Array.Empty<BatchQueueSchedulingTimeSlotInfo>()
        }
      };

      // The out metadata does not depend on queueName; it is built fresh from the QueueConfig type
      // on every call.
      batchQueueConfigMetadata = GetQueueConfigMetaData();

      return queueConfigInfo;
    }

    private BatchQueueConfigMetadataInfo GetQueueConfigMetaData()
    {
      // Used for the three queue properties that are not attributes of the QueueConfig type; their
      // labels come from IceNetTexts and their descriptions stay empty.
      BatchHubPropertyMetadataInfo MakePropertyInfo(string name, string displayName, string description) => new BatchHubPropertyMetadataInfo
      {
        PropertyName = name,
        PropertyDisplayName = displayName,
        PropertyDescription = description
      };

      // The type is resolved once and captured by the local function below, so each attribute
      // lookup reuses it instead of querying the repository by type name again.
      var queueConfigType = Repository.GetObjTypeByName("IceNet.BatchHub.QueueConfig");
      BatchHubPropertyMetadataInfo MakePropertyInfoByAttrName(string attrDefName)
      {
        // Both the display name and the description are taken from the attribute definition, so
        // renaming an attribute constant here also changes which labels the UI shows.
        var attrDef = queueConfigType.GetAttrDefByName(attrDefName);
        return MakePropertyInfo(attrDef.Name, ModelUtils.GetDisplayName(attrDef), ModelUtils.GetDescription(attrDef));
      }

      // Name, Description and DisplayName come from the local texts; every other entry, including
      // the three time-slot columns, comes from the QueueConfig attribute definitions.
      var queueConfigMetaData = new BatchQueueConfigMetadataInfo
      {
        Name = MakePropertyInfo("Name", IceNetTexts.Name, ""),
        Description = MakePropertyInfo("Description", IceNetTexts.Description, ""),
        DisplayName = MakePropertyInfo("DisplayName", IceNetTexts.DisplayName, ""),
        RetentionPeriod = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriod),
        RetentionPeriodWarning = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodWarning),
        RetentionPeriodError = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.RetentionPeriodError),
        ProcessingDuration = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.ProcessingDuration),
        SchedulingLock = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingLock),
        PollingInterval = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.PollingInterval),
        TimeZone = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotTimezone),
        SchedulingSlotDay = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotDay),
        SchedulingSlotStart = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotStart),
        SchedulingSlotEnd = MakePropertyInfoByAttrName(BatchHubConstants.ObjAttrDef.QueueConfig.SchedulingTimeslotEnd),
      };

      return queueConfigMetaData;
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Import or update batch queue.")]
    public void BatchQueueInstall(
      [Description("The XML queue specification."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueFileContent), ServiceRequired] byte[] aQueueFileContent
      )
    {
      // The whole XML payload is handed to QueueModelImporter; this method neither parses it nor
      // checks which queue it names.
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueFileContent, aQueueFileContent);
      CheckAuthorization(AuthorizationProfileNames.All);

      // The importer gets the same Repository the service uses, so it works against the data that
      // every other method here reads and writes.
      var importer = new QueueModelImporter(Repository);
      importer.Import(aQueueFileContent);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Update a batch queue.")]
    public void BatchQueueConfigUpdate(
      [Description("Name of the queue."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName,
      [Description("New properties of the updated queue."), ServiceParameter(BatchHubConstants.ServiceParameters.UpdateQueueConfigInfo), ServiceRequired] BatchQueueUpdateConfigInfo updateConfigInfo
    )
    {
      // The name gets the extra true flag, while updateConfigInfo is checked with the two-argument
      // form.
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.UpdateQueueConfigInfo, updateConfigInfo);
      CheckAuthorization(AuthorizationProfileNames.All);

      // The config is fetched before the transaction opens, and the slot rows are converted
      // outside it, so a conversion error in Cvt.ToTimeSlotRow leaves the stored config untouched.
      var queueConfig = BatchHubUtils.GetQueueConfig(Repository, queueName);
      var schedulingRows = updateConfigInfo.ScheduleUpdate.TimeSlots.Select(Cvt.ToTimeSlotRow).ToList();
      // Every setting, the time zone and the full slot table are written in one transaction;
      // SetTableAttributes replaces the schedule with the rows that were given. Like the lock
      // methods, this calls ConfigUtils.UpdatedConfig inside the same transaction.
      Repository.ExecuteTransaction(new Transactional(() =>
      {
        queueConfig.PollingInterval = updateConfigInfo.PollingInterval;
        queueConfig.RetentionPeriod = updateConfigInfo.RetentionPeriod;
        queueConfig.RetentionPeriodWarning = updateConfigInfo.RetentionPeriodWarning;
        queueConfig.RetentionPeriodError = updateConfigInfo.RetentionPeriodError;
        queueConfig.SchedulingLock = updateConfigInfo.SchedulingLock;
        queueConfig.ProcessingDuration = updateConfigInfo.ProcessingDuration;
        // The time zone id is stored as given; BatchQueueListAvailableTimeZones returns the zones
        // of the host machine a client can choose from.
        queueConfig.SchedulingTimeslotTimezone = updateConfigInfo.ScheduleUpdate.TimeZoneId;
        queueConfig.SetTableAttributes(schedulingRows);
        ConfigUtils.UpdatedConfig(Repository);
      }));
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Delete a batch queue.")]
    public void BatchQueueDelete(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);

      // Only the non-empty name check and authorization happen here; what the deletion removes is
      // decided entirely by BatchHubUtils.DeleteQueue.
      BatchHubUtils.DeleteQueue(Repository, queueName);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Clean up expired jobs from a queue. Cleanup deletes jobs which have completed (either successfully, or with a warning, or with an error), and exceeded retention period respective for their completion status. Jobs are deleted in granular transactions, each translation deleting maximally jobsPerTransaction instances.")]
    public void BatchQueueCleanup(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName,
      [Description("The maximum number of jobs to delete. When 0 or negative, default of 1000 will be used."), ServiceParameter(BatchHubConstants.ServiceParameters.MaxCount), ServiceRequired] int maxCount)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);
      // A limit below 1 is replaced by 1000: maxCount 0 or -5 becomes 1000, while 1 or 250 is
      // passed on unchanged.
      if (maxCount < 1)
      {
        maxCount = 1000;
      }

      // Which jobs count as expired and how they are split into transactions is decided in
      // BatchHubUtils.CleanupQueue, not here.
      BatchHubUtils.CleanupQueue(Repository, queueName, maxCount);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Purge (delete) jobs from a queue. Jobs are deleted in granular transactions, each translation deleting maximally jobsPerTransaction instances.")]
    public void BatchQueuePurge(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName,
      [Description("The maximum number of jobs to delete. When 0 or negative, default of 1000 will be used."), ServiceParameter(BatchHubConstants.ServiceParameters.MaxCount), ServiceRequired] int maxCount)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);
      // Same normalisation as cleanup: any value under 1 becomes 1000, so a caller cannot ask for
      // an unlimited purge by passing 0.
      if (maxCount < 1)
      {
        maxCount = 1000;
      }

      BatchHubUtils.PurgeQueue(Repository, queueName, maxCount);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Retrieves details of all available queues.")]
    [return: ServiceParameter("Queues"), ServiceRequired, Description("Details of all available queues.")]
    public BatchQueueDetailedListItemInfo[] BatchQueueGetDetailedList()
    {
      CheckAuthorization(AuthorizationProfileNames.All);

      // The list starts from queue types, so a queue with no config still appears, and a config
      // whose name matches no type is never shown.
      var queueTypes = BatchHubUtils.GetQueueTypes(Repository);
      // A lookup, unlike a dictionary, accepts several configs with the same name and returns an
      // empty sequence for a missing key instead of throwing.
      var queueConfigs = new QueueConfigsListQuery(Repository).Execute()
        .ToLookup(qc => qc.Name);
      return queueTypes
        .Select(queueType =>
        {
          // FirstOrDefault yields null when the queue has no config, so
          // Cvt.ToQueueDetailedListItem receives null in that case; with duplicates only the first
          // config is used.
          var queueConfig = queueConfigs[queueType.Name]
            .FirstOrDefault();
          return Cvt.ToQueueDetailedListItem(queueType, queueConfig);
        })
        .ToArray();
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Disables scheduling for the queue.")]
    public void BatchQueueLockScheduling(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);

      var queueConfig = BatchHubUtils.GetQueueConfig(Repository, queueName);
      Repository.ExecuteTransaction(new Transactional(() =>
      {
        // Locking writes true to the attribute itself, and the lock counts as a config change, so
        // UpdatedConfig runs in the same transaction.
        queueConfig.SchedulingLock = true;
        ConfigUtils.UpdatedConfig(Repository);
      }));
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Enables scheduling for the queue.")]
    public void BatchQueueUnlockScheduling(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);

      var queueConfig = BatchHubUtils.GetQueueConfig(Repository, queueName);
      Repository.ExecuteTransaction(new Transactional(() =>
      {
        // Unlocking clears the assigned state of the lock attribute instead of writing false, so
        // the stored config no longer holds any value for SchedulingLock.
        queueConfig.IsSchedulingLockAssigned = false;
        ConfigUtils.UpdatedConfig(Repository);
      }));
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Lists time zones which can be used for scheduling.")]
    [return: ServiceParameter("AvailableTimeZones"), ServiceRequired, Description("List of timezones which can be used for scheduling")]
    public BatchScheduleTimeZoneInfo[] BatchQueueListAvailableTimeZones()
    {
      CheckAuthorization(AuthorizationProfileNames.All);

      // The list comes from the operating system of the host running the service, so it can differ
      // between machines; each zone is converted by Cvt.ToTimeZoneInfo.
      return TimeZoneInfo.GetSystemTimeZones()
        .Select(Cvt.ToTimeZoneInfo)
        .ToArray();
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Gets statistics about a queue.")]
    [return: ServiceParameter("QueueStatistics"), ServiceRequired, Description("Statistics of a queue")]
    public BatchQueueStatisticsInfo BatchQueueGetStatistics(
      [Description("The queue name."), ServiceParameter(BatchHubConstants.ServiceParameters.QueueName), ServiceRequired] string queueName)
    {
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.QueueName, queueName, true);
      CheckAuthorization(AuthorizationProfileNames.All);

      // Only the queue id is needed; the statistics query returns rows carrying a status, a
      // completion status and a job count.
      var queueId = BatchHubUtils.GetQueueByName(Repository, queueName).Id;
      var queueStats = new QueueGetStatisticsQuery(Repository)
        .Execute(queueId);
      var statsLookup = queueStats
        .ToLookup(r => r.Status);

      // A status can appear in several rows, one per completion status, so the counts are summed;
      // a status with no rows gives 0 because a missing lookup key yields an empty sequence.
      int CountWithStatus(BatchJobStatus status) => statsLookup[Cvt.ToBatchJobStatus(status)]
        .Sum(r => r.JobsCount);

      var statistics = new BatchQueueStatisticsInfo
      {
        InactiveJobs = CountWithStatus(BatchJobStatus.Inactive),
        WaitingJobs = CountWithStatus(BatchJobStatus.Waiting),
        ProcessingJobs = CountWithStatus(BatchJobStatus.Processing),
        AllCompletedJobs = CountWithStatus(BatchJobStatus.Completed),
      };
      // AllJobs is the sum of the four counts above: with 2 inactive, 3 waiting, 1 processing and
      // 10 completed it is 16.
      statistics.AllJobs = statistics.WaitingJobs + statistics.InactiveJobs + statistics.ProcessingJobs + statistics.AllCompletedJobs;
      // Only completed rows are split further, keyed by completion status; ToDictionary throws if
      // two completed rows share the same completion status.
      var completedByStatus = statsLookup["Completed"].ToDictionary(r => r.CompletionStatus, r => r.JobsCount);

      int GetCompletedCount(BatchJobCompletionStatus status)
      {
        var statusKey = Cvt.ToBatchJobCompletionStatus(status);
        // A completion status with no row counts as 0: with rows for Success 7 and Error 3,
        // Warning falls through here and reports 0.
        if (!completedByStatus.TryGetValue(statusKey, out var count))
        {
          return 0;
        }

        return count;
      }

      statistics.CompletedSuccess = GetCompletedCount(BatchJobCompletionStatus.Success);
      statistics.CompletedWarning = GetCompletedCount(BatchJobCompletionStatus.Warning);
      statistics.CompletedError = GetCompletedCount(BatchJobCompletionStatus.Error);

      return statistics;
    }
    #endregion

    #region Worker management
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Adds a worker.")]
    public void BatchWorkerAdd(
      [Description("Name of the added worker."), ServiceParameter(BatchHubConstants.ServiceParameters.WorkerName), ServiceRequired] string workerName,
      [Description("Description of the worker."), ServiceParameter(BatchHubConstants.ServiceParameters.Description), ServiceRequired(AllowEmptyStrings = true)] string description,
      [Description("Maximum period of time between two worker notifications to consider the worker online."), ServiceParameter(BatchHubConstants.ServiceParameters.NotificationInterval), ServiceRequired(AllowEmptyStrings = true)] string notificationInterval)
    {
      // The name must be non-empty, while description and interval are checked with false,
      // matching their ServiceRequired(AllowEmptyStrings = true), so empty strings are accepted
      // for both.
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.WorkerName, workerName, true);
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.Description, description, false);
      ExceptionUtils.CheckParamNotNull(BatchHubConstants.ServiceParameters.NotificationInterval, notificationInterval, false);
      CheckAuthorization(AuthorizationProfileNames.All);

      Repository.ExecuteTransaction(new Transactional(() =>
      {
        // Creating the worker and setting its interval share one transaction, so a failure in
        // either leaves no half-made worker behind.
        var worker = BatchHubUtils.CreateWorkerConfig(Repository, workerName, description);
        // An empty interval leaves whatever value CreateWorkerConfig set; only a non-empty string
        // overwrites it.
        if (!string.IsNullOrEmpty(notificationInterval))
        {
          worker.NotificationInterval = notificationInterval;
        }

        ConfigUtils.UpdatedConfig(Repository);
      }));
    }
    #endregion
  }
  #endregion
}
