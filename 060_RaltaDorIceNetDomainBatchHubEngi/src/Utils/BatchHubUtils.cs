/*
 * Static helpers over an IDatabaseRepository that look up, create and delete BatchHub queues,
 * jobs, worker configs and queue configs, find completed jobs past their retention period, and
 * destroy jobs in batches. A queue name resolves to a concrete subtype of the
 * "IceNet.BatchHub.Job" object type. Worker and queue configs are found by name inside the
 * "Config.IceNet.BatchHub.Engine" folder. Each Get method wraps its Try counterpart and throws
 * through BatchHubEngineExceptionUtils when nothing matches. CleanupQueue and PurgeQueue both hand
 * their jobs to DestroyInChunks, which commits one transaction per chunk of jobs.
 */
using System;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using System.Linq;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Resources;
using System.Globalization;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Utils
{
  public static class BatchHubUtils
  {

    #region Queue handling

    public static IObjType GetQueueByName(IDatabaseRepository pRepository, string queueName)
    {
      ExceptionUtils.CheckParamNotNull("queueName", queueName);

      IObjType queueType;
      var found = pRepository.TryGetObjTypeByName(queueName, out queueType);
      // A name is accepted only if the type exists, derives from the Job type and is not abstract;
      // anything else throws queue-not-found. Short-circuiting keeps a missing type from being
      // dereferenced.
      if (!found || !queueType.IsSubtypeOf(pRepository.GetObjTypeByName("IceNet.BatchHub.Job")) || queueType.IsAbstract)
      {
        BatchHubEngineExceptionUtils.ThrowQueueNameNotFound(null, queueName);
      }
      return queueType;
    }

    ///<summary>
    /// Gets all ObjTypes for queues and their subtypes.
    ///</summary>
    public static ICollection<IObjType> GetQueueTypes(IDatabaseRepository pRepository)
    {
      var jobType = pRepository.GetObjTypeByName("IceNet.BatchHub.Job");
      var queueTypes = jobType.GetAllSubtypes(false);
      return queueTypes;
    }

    #endregion Queue handling


    #region Job handling

    public static IJob GetJobById(IDatabaseRepository pRepository, string jobId)
    {

      ExceptionUtils.CheckParamNotNull("jobId", jobId);

      // Get Job
      var queryResults = new FindJobByUuidQuery(pRepository).Execute(jobId, 2);
      // The query is capped at 2 rows, which is enough to tell one match from several. No row
      // throws not-found, and two rows throw an internal error instead of silently picking one.
      if (queryResults.Length == 0)
        BatchHubEngineExceptionUtils.ThrowJobIdNotFound(null, jobId);
      if (queryResults.Length > 1)
        BatchHubEngineExceptionUtils.ThrowInternalError(null, $"More than one Job [ID={jobId}] found.");

      return queryResults[0].JobObject.Cast<IJob>();
    }


    #endregion Job handling

    #region Worker handling

    public static bool TryGetWorkerConfig(IDatabaseRepository pRepository, string workerName, out IWorkerConfig pWorkerConfig)
    {

      ExceptionUtils.CheckParamNotNull("workerName", workerName);
      // The out value starts as null, so the method returns false whenever no object matched.
      pWorkerConfig = null;

      var workerConfigFolder = pRepository.GetFolderByKey("Config.IceNet.BatchHub.Engine");
      var workerConfigType = pRepository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig");

      // Get the WorkerConfig
      var tmpObjects = ModelUtils.GetObjectsWithName(pRepository, workerConfigType, false, FindRange.Folder, workerConfigFolder, workerName, 2);
      // Up to 2 objects are fetched so that a duplicate name is reported as an internal error.
      if (tmpObjects.Length > 1)
      {
        BatchHubEngineExceptionUtils.ThrowInternalError(null, $"More than one Worker [Name={workerName}] found.");
      }
      if (tmpObjects.Length == 1)
      {
        pWorkerConfig = tmpObjects[0].Cast<IWorkerConfig>();
      }

      // The result is derived from the out value, so exactly one match gives true.
      return pWorkerConfig != null;
    }


    public static IWorkerConfig GetWorkerConfig(IDatabaseRepository pRepository, string workerName)
    {

      ExceptionUtils.CheckParamNotNull("workerName", workerName);

      IWorkerConfig workerConfig;
      var found = TryGetWorkerConfig(pRepository, workerName, out workerConfig);
      if (!found)
      {
        BatchHubEngineExceptionUtils.ThrowWorkerNameNotFound(null, workerName);
      }
      return workerConfig;
    }


    public static IWorkerConfig CreateWorkerConfig(IDatabaseRepository pRepository, string workerName, string description)
    {

      ExceptionUtils.CheckParamNotNull("workerName", workerName);
      ExceptionUtils.CheckParamNotNull("description", description, false);

      IWorkerConfig tmpWorkerConfig;
      var existing = TryGetWorkerConfig(pRepository, workerName, out tmpWorkerConfig);
      // An existing worker with the same name is rejected before anything is created.
      if (existing)
        BatchHubEngineExceptionUtils.ThrowWorkerNameAlreadyExists(null, workerName);

      var workerConfigFolder = pRepository.GetFolderByKey("Config.IceNet.BatchHub.Engine");
      var workerConfigType = pRepository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig");

      // Create the Config
      tmpWorkerConfig = workerConfigType.Create<IWorkerConfig>(workerConfigFolder, workerName, description);

      // Every new worker config gets a WorkerStatus object with the same name and an empty
      // description in the workers folder, and the two are linked through the WorkerStatus
      // property.
      var tmpWorkerStatusFolder = pRepository.GetFolderByKey("IceNet.BatchHub.Workers");
      var tmpWorkerStatusType = pRepository.GetObjTypeByName("IceNet.BatchHub.WorkerStatus");
      var tmpWorkerStatus = tmpWorkerStatusType.Create<IWorkerStatus>(tmpWorkerStatusFolder, workerName, "");
      tmpWorkerConfig.WorkerStatus = tmpWorkerStatus;

      return tmpWorkerConfig;
    }

    public static void DeleteWorkerConfig(IDatabaseRepository pRepository, string workerName)
    {

      ExceptionUtils.CheckParamNotNull("pRepository", pRepository);
      ExceptionUtils.CheckParamNotNull("workerName", workerName);

      // The lookup runs before the transaction, so an unknown worker throws before anything is
      // destroyed.
      var workerConfig = GetWorkerConfig(pRepository, workerName);

      // Destroying the config and signalling the configuration change share one transaction, so
      // both are committed together.
      pRepository.ExecuteTransaction(() =>
      {
        workerConfig.Destroy();
        ConfigUtils.UpdatedConfig(pRepository);
      });
    }

    #endregion Worker handling

    #region Queue configuration handling

    /// <summary>
    /// Tries to get the configured queue by queue name.
    /// </summary>
    public static bool TryGetQueueConfig(IDatabaseRepository pRepository, string queueName, out IQueueConfig pConfig)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);
      pConfig = null;

      var folder = pRepository.GetFolderByKey("Config.IceNet.BatchHub.Engine");
      var type = pRepository.GetObjTypeByName("IceNet.BatchHub.QueueConfig");
      var theObjects = ModelUtils.GetObjectsWithName(pRepository, type, false, FindRange.Folder, folder, queueName, 1);
      if (theObjects.Length > 1)
      {
        BatchHubEngineExceptionUtils.ThrowInternalError(null, $"More than one Queue [Name={queueName}] found.");
      }
      if (theObjects.Length == 1)
      {
        pConfig = theObjects[0].Cast<IQueueConfig>();
      }

      return pConfig != null;
    }

    /// <summary>
    /// Unlike GetQueueByName, this resolves only the config object, not the queue's object type.
    /// </summary>
    public static IQueueConfig GetQueueConfig(IDatabaseRepository pRepository, string queueName)
    {
      ExceptionUtils.CheckParamNotNull("queueName", queueName);

      IQueueConfig config;
      var found = TryGetQueueConfig(pRepository, queueName, out config);
      if (!found)
      {
        BatchHubEngineExceptionUtils.ThrowQueueNameNotFound(null, queueName);
      }
      return config;
    }
    #endregion Queue configuration handling

    
    public static IFolder GetBatchJobsFolder(IDatabaseRepository pRepository)
    {
      return pRepository.GetFolderByKey("IceNet.BatchHub.Jobs");
    }

    public static IFolder GetBatchWorkersFolder(IDatabaseRepository pRepository)
    {
      return pRepository.GetFolderByKey("IceNet.BatchHub.Workers");
    }

    public static List<IJob> GetExpiredJobs(IDatabaseRepository pRepository, string queueName, int maxResults)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);
      // Uses the queue's own retention settings, or the defaults when the queue has none.
      var settings = BatchHubEngineConfig.Settings[pRepository].GetQueueOrDefault(queueName);
      var jobsList = new List<IJob>();
      // Each completion status has its own retention period, and a job counts as expired when it
      // completed before now minus that period. For example, with 7 days for "Error", an error job
      // that completed 8 days ago is returned.
      var completionStatuses = new (string CompletionStatus, TimeSpan RetentionPeriod)[] {
        ("Success", settings.RetentionPeriod),
        ("Warning", settings.RetentionPeriodWarning),
        ("Error", settings.RetentionPeriodError)
      };
      foreach (var cs in completionStatuses)
      {
        // Statuses are queried in order until the list is full. Each query asks only for the
        // remaining count: with maxResults 100 and 60 Success jobs, the Warning query asks for 40.
        if (jobsList.Count < maxResults)
        {
          var expiredJobsQueryResults = new QueueGetExpiredCompletedJobsQuery(pRepository).Execute(pRepository.GetObjTypeByName(queueName).Id, "Completed",
                                        cs.CompletionStatus, DateTime.UtcNow - cs.RetentionPeriod, maxResults - jobsList.Count);
          jobsList.AddRange(expiredJobsQueryResults.Select(j => j.JobObject.Cast<IJob>()));
        }
      }

      return jobsList;
    }

    public static List<IJob> GetExpiredJobs(IDatabaseRepository pRepository, string queueName, string currentObjectId, int maxResults)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);
      var settings = BatchHubEngineConfig.Settings[pRepository].GetQueueOrDefault(queueName);
      var jobsList = new List<IJob>();
      if (string.IsNullOrEmpty(currentObjectId))
      {
        // A missing paging position is replaced with "-1" before it is passed to the paged query.
        currentObjectId = "-1";
      }
      var completionStatuses = new (string CompletionStatus, TimeSpan RetentionPeriod)[] {
        ("Success", settings.RetentionPeriod),
        ("Warning", settings.RetentionPeriodWarning),
        ("Error", settings.RetentionPeriodError)
      };
      foreach (var cs in completionStatuses)
      {
        if (jobsList.Count < maxResults)
        {
          // Each status query here may return up to maxResults rows, so the merged list can hold
          // up to three times that many before trimming.
          var expiredJobsQueryResults = new QueueGetExpiredCompletedJobsPagedQuery(pRepository).Execute(pRepository.GetObjTypeByName(queueName).Id, "Completed",
                                        cs.CompletionStatus, DateTime.UtcNow - cs.RetentionPeriod, currentObjectId, maxResults);
          jobsList.AddRange(expiredJobsQueryResults.Select(j => j.JobObject.Cast<IJob>()));
        }
      }
      // The merged results are sorted by numeric Id and cut to maxResults, so pages follow Id
      // order across all statuses. int.Parse throws if an Id is not an integer string.
      jobsList = jobsList.OrderBy(j => int.Parse(j.Id, CultureInfo.InvariantCulture)).Take(maxResults).ToList();
      return jobsList;
    }

    public static int CleanupQueue(IDatabaseRepository pRepository, string queueName, int jobsMaxCount)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);
      // The returned count is the number of expired jobs found and passed for destruction.
      var expiredJobs = GetExpiredJobs(pRepository, queueName, jobsMaxCount);
      DestroyInChunks(pRepository, expiredJobs.Cast<IObject>());

      return expiredJobs.Count;
    }

    public static int PurgeQueue(IDatabaseRepository pRepository, string queueName, int jobsMaxCount)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);

      // Purging ignores age and completion status and takes any objects of the queue's type, up to
      // jobsMaxCount. GetQueueByName throws first if the queue is unknown.
      var expiredJobsQueryResults = ModelUtils.GetObjectsOfType(pRepository, GetQueueByName(pRepository, queueName), false, FindRange.Global, null, jobsMaxCount);
      DestroyInChunks(pRepository, expiredJobsQueryResults);
      return expiredJobsQueryResults.Length;
    }

    private static void DestroyInChunks(IDatabaseRepository pRepository, IEnumerable<IObject> jobs, int jobsPerTransaction = 100)
    {
      // Each job is paired with its position so that integer division can assign chunk numbers.
      // With 250 jobs and 100 per transaction, the chunks hold 100, 100 and 50 jobs.
      var indexedJobs = jobs.Select((job, i) => new { Index = i, Job = job });
      var chunks = indexedJobs.GroupBy(x => x.Index / jobsPerTransaction);
      foreach (var chunk in chunks)
      {
        // Each chunk commits in its own transaction, so if a later chunk fails, the jobs in
        // earlier chunks stay destroyed.
        pRepository.ExecuteTransaction(() =>
        {
          foreach (var expiredJob in chunk)
          {
            expiredJob.Job.Destroy();
          }
        });
      }
    }

    public static void DeleteQueue(IDatabaseRepository pRepository, string queueName)
    {

      ExceptionUtils.CheckParamNotNull("queueName", queueName);

      // Deletion covers the queue's whole package: every non-abstract object type in it is checked
      // and then removed with the package.
      var queueType = GetQueueByName(pRepository, queueName);
      var queuePackage = queueType.Package;
      var queueTypes = queuePackage.GetObjTypes().Where(ot => !ot.IsAbstract).ToArray();

      // Collect queue config objects to also delete the config.
      var ltConfigObjects = new List<IQueueConfig>();

      // Validate if the queue is empty
      foreach (var ot in queueTypes)
      {
        // Asking for a single object is enough to prove a type is non-empty. Any job in any of the
        // package's types aborts with not-empty before anything is destroyed.
        var jobs = ModelUtils.GetObjectsOfType(pRepository, ot, false, FindRange.Global, null, 1);
        if (jobs.Length != 0)
        {
          BatchHubEngineExceptionUtils.ThrowQueueNameDeleteNotEmpty(null, queueName);
        }
        IQueueConfig queueConfig;
        // The queue config is matched by the object type's name, so each concrete type in the
        // package may contribute its own config.
        if (TryGetQueueConfig(pRepository, ot.Name, out queueConfig))
        {
          ltConfigObjects.Add(queueConfig);
        }
      }

      // Delete the config documents as well
      pRepository.ExecuteTransaction(() =>
      {
        // The configs, the package and the config-change signal all go in one transaction.
        foreach (var configObject in ltConfigObjects)
        {
          configObject.Destroy();
        }

        queuePackage.Destroy();
        ConfigUtils.UpdatedConfig(pRepository);
      });
    }


    public static TimeSpan ParseConfigTimespanChecked(string attributeName, string timespan, TimeSpan lowerBound, TimeSpan upperBound)
    {
      TimeSpan result;
      if (!TimeSpan.TryParse(timespan, out result))
      {
        // The error message shows a day component only when the upper bound reaches at least one
        // day.
        var pattern = (upperBound >= TimeSpan.FromDays(1)) ? @"d.hh:mm:ss.fffff" : @"hh:mm:ss.fffff";
        ExceptionUtils.ThrowConfigurationError(null, $"Invalid Timespan format for attribute {attributeName}, use the {pattern} pattern.");
      }

      // Both bounds are inclusive, so a value equal to lowerBound or upperBound is accepted.
      if (result < lowerBound || result > upperBound)
      {
        ExceptionUtils.ThrowConfigurationError(null, $"Invalid Timespan value for attribute {attributeName}, value must be between {lowerBound} and {upperBound}.");
      }

      return result;
    }

    public static string GetPriorityText(long priority)
    {
      // Values below 1 give very low, 1 gives low, 2 gives normal, 3 gives high, and anything from
      // 4 upward gives very high.
      if (priority < 2)
      {
        if (priority < 1)
        {
          return SR.T_PriorityVeryLow;
        }
        return SR.T_PriorityLow;
      }
      if (priority < 3)
      {
        return SR.T_PriorityNormal;
      }
      if (priority < 4)
      {
        return SR.T_PriorityHigh;
      }
      return SR.T_PriorityVeryHigh;
    }

    /// <summary>
    /// Returns the config Object for the current database.
    /// </summary>
    public static IBatchHubEngineConfig GetBatchHubEngineConfig(IDatabaseRepository repository)
    {
      // The engine config is read by the same key that names the folder holding worker and queue
      // configs.
      return repository.GetByKey<IBatchHubEngineConfig>("Config.IceNet.BatchHub.Engine");
    }

  }
}
