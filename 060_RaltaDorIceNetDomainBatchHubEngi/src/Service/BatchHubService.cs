/*
 * Exposes BatchHub queue and job operations as service methods, plus private helpers for job
 * lookup, attribute resolution, worker heartbeats and dependency records. Queue listings and
 * property templates are built from the queue object types' attribute definitions; the two
 * templates split those definitions by whether they are stored as a table. Job listing, job
 * queries and UUID lookup run their repository query through RetryOnDeadlock, which retries
 * IceNetRuntimeException failures with a growing pause and rethrows ModelException at once. Worker
 * heartbeats write a WorkerStatus timestamp, throttled through a per-worker memory cache entry to
 * one repository write every five seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public partial class BatchHubService : IceNetService, IBatchHubService
    {
        /// <summary>
        /// Executes a given action as a transaction. Retries the transaction action maximum of "maxAttempts" times
        /// on database transaction deadlock or system time-outs.
        /// </summary>
        /// <param name="maxAttempts">Maximum retry attempts.</param>
        /// <param name="dAction">The transaction action to be executed.</param>
        private void RetryOnDeadlock(int maxAttempts, Action dAction)
        {
            // We DO TRY to execute an action UNTIL maxAttempts is reached as long as it throws an IceNetRuntimeException...
            int iAttempt = 0;
            // bDone becomes true only after dAction returns normally, so the loop ends either on
            // success or by rethrowing from a catch block.
            bool bDone = false;
            while (!bDone)
            {
                try
                {
                    // The first attempt runs without delay; the counter is incremented before the
                    // action, so logged attempt numbers start at 1 and the next pause grows: 10 ms
                    // before attempt 2, 20 ms before attempt 3, and so on.
                    if (iAttempt > 0)
                        System.Threading.Thread.Sleep(iAttempt * 10); // try again after 10, 20, 30, ... milliseconds...
                    iAttempt++;
                    dAction();
                    bDone = true;
                }
                catch (ModelException)
                {
                    // Do not retry validation errors...
                    throw;
                }
                catch (IceNetRuntimeException ex)
                {
                    // With maxAttempts = 10, failures on attempts 1 to 9 log a warning and loop,
                    // while a failure on attempt 10 logs an error and rethrows; with maxAttempts
                    // of 0 or 1 the first failure is rethrown. Any other exception type propagates
                    // immediately without a retry.
                    if (iAttempt < maxAttempts)
                        s_pLog.WarnFormat(ex, "RetryOnDeadlock: /RETRY/. Action failed on attempt [{0}]: {1}", iAttempt, ex.Message);
                    else
                    {
                        s_pLog.ErrorFormat("RetryOnDeadlock: /GIVING UP/. Action failed on attempt [{0}]: {1}", iAttempt, ex.Message);
                        // A bare throw keeps the original exception and its stack trace for the
                        // caller.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a job by its UUID, requiring exactly one match; the query runs under
        /// RetryOnDeadlock with up to 10 attempts.
        /// </summary>
        private IJob GetJobByUuid(string jobId)
        {
            // Assigned inside the lambda, so it holds the result of the last attempt that
            // completed.
            FindJobByUuidQueryResult[] aResult = null;
            RetryOnDeadlock(10, () =>
            {
                FindJobByUuidQuery pQuery = new FindJobByUuidQuery(Repository);
                aResult = pQuery.Execute(jobId, 2);
            });

            // Zero rows raise a not-found error and more than one row raises an internal error, so
            // only a single match reaches the cast below.
            if (aResult.Length == 0)
                BatchHubEngineExceptionUtils.ThrowJobIdNotFound(null, jobId);
            if (aResult.Length > 1)
                BatchHubEngineExceptionUtils.ThrowInternalError(null, string.Format("More than one Job [ID={0}] found.", jobId));

            // Converts the generic model object returned by the query to the IJob interface.
            return aResult[0].JobObject.Cast<IJob>();
        }

        /// <summary>
        /// Resolves a property name to an attribute definition of a job type, first by direct
        /// lookup and, if that fails, by scanning GetAttrDefs(true) for exact name matches.
        /// </summary>
        private static IAttrDef GetJobAttributeByPropertyName(IObjType pJobObjType, string propertyName)
        {
            IAttrDef pAttrDef;
            if (!pJobObjType.TryGetAttrDefByName(propertyName, out pAttrDef))
            {
                // Two or more matches are reported as a duplicate declaration; no match, or a
                // match whose owner type is "IceNet.BatchHub.Job", falls back to GetAttrDefByName;
                // otherwise the single match from the other type is used.
                var aFound = pJobObjType.GetAttrDefs(true).Where(ad => ad.Name == propertyName).ToArray();
                if (aFound.Length > 1)
                    BatchHubEngineExceptionUtils.ThrowInternalError(null,
                                                                    string.Format("Job Type [Name={0}] property [Name={1}] duplicate declaration.",
                                                                                  pJobObjType.Name, propertyName));
                else if ((aFound.Length == 0) || (aFound[0].ObjType.Name == "IceNet.BatchHub.Job"))
                    pAttrDef = pJobObjType.GetAttrDefByName(propertyName);
                else
                    pAttrDef = aFound[0];
            }
            // When TryGetAttrDefByName succeeds, the definition it produced is returned without
            // the scan.
            return pAttrDef;
        }

        /// <summary>
        /// Records when a worker was last active in its WorkerStatus object, writing to the
        /// repository only when the cached timestamp for that worker is more than five seconds old.
        /// </summary>
        private void UpdateWorkerActiveTimestamp(string workerName)
        {
            // A null or empty worker name is ignored and nothing is cached or written.
            if (string.IsNullOrEmpty(workerName))
                return;

            // The cache key is derived from the worker name, so each worker is throttled
            // independently.
            string sCacheId = "ice_batch_worker_" + workerName;
            DateTime tNow = DateTime.UtcNow;
            object? cached;
            RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.TryGetValue(sCacheId, out cached);
            // A missing cache entry becomes MinValueUtc, so the first call for a worker always
            // passes the five-second check.
            DateTime cachedTs = cached != null ? (DateTime) cached : DateTimeUtils.MinValueUtc;
            // Example: cached 12:00:00 and now 12:00:04 gives 12:00:05 < 12:00:04, false, so
            // nothing happens; at 12:00:06 the check is true and the status is written.
            if (cachedTs.AddSeconds(5) < tNow)
            {
                var aFound = ModelUtils.GetObjectsWithName(Repository,
                                                           Repository.GetObjTypeByName("IceNet.BatchHub.WorkerConfig"),
                                                           false,
                                                           FindRange.Global, null,
                                                           workerName,
                                                           1);
                // The write happens only when exactly one WorkerConfig with this name is found;
                // otherwise the cache is still refreshed below, so lookups for an unknown worker
                // are throttled too.
                if (aFound.Length == 1)
                {
                    IWorkerConfig pWorker = aFound[0].Cast<IWorkerConfig>();

                    RetryOnDeadlock(10, () =>
                    {
                        // The whole transaction sits inside the retry lambda, so a retried attempt
                        // repeats both the status creation check and the timestamp update.
                        Repository.ExecuteTransaction(new Core.Database.Transactional(() =>
                        {
                            var pStatus = pWorker.WorkerStatus;
                            // A missing WorkerStatus is created in the "IceNet.BatchHub.Workers"
                            // folder, named after the worker, and linked back to its config before
                            // the timestamp is set.
                            if (pStatus == null)
                            {
                                var pFolder = Repository.GetFolderByKey("IceNet.BatchHub.Workers");
                                pStatus = Repository.GetObjTypeByName("IceNet.BatchHub.WorkerStatus")
                                                    .Create<IWorkerStatus>(pFolder, pWorker.Name, "");
                                pWorker.WorkerStatus = pStatus;
                            }
                            // tNow was captured before the lookup, so the stored timestamp and the
                            // cached timestamp are the same value.
                            pStatus.LastActive = tNow;
                        }));
                    });
                }
                // Reached only if the update did not throw; after a failure the cache keeps its
                // old value, so the next call tries the write again.
                RaltaDor.IceNet.Sdk.Utils.MemoryCacheUtils.SetValue(sCacheId, tNow);
            }
        }

        /// <summary>
        /// Compares the job's reverse dependencies in the model with the dependency records stored
        /// in the database and inserts a record for each one that is missing.
        /// </summary>
        private void InsertMissingDependencyRecords(IJob pJob)
        {
            // (1) Read job's dependency record ID's
            string[] aDependencyIds = pJob.JobDependencyReverse.Select(dep => dep.Id).ToArray();

            // (2) Read existing database dependency record ID's 
            GetJobDependenciesQuerySpecification pQuerySpecification = new GetJobDependenciesQuerySpecification();
            // The parameters object comes from the specification itself and is cast to its
            // concrete type so the object ID and direction can be set.
            GetJobDependenciesQuerySpecification.Parameters pDependOnJobScheduled = (GetJobDependenciesQuerySpecification.Parameters) pQuerySpecification.GetParameters();
            pDependOnJobScheduled.ObjectId = pJob.Id; // Specify object to retrieve dependency records for
            pDependOnJobScheduled.Direction = RelDirection.Reverse; // Specify direction: I want explicit dependencies (which have been dependent on me)
            // pGetDepResult.ObjectIds lists the dependency IDs already recorded for this job in
            // the reverse direction.
            GetJobDependenciesQuerySpecification.Result pGetDepResult = (GetJobDependenciesQuerySpecification.Result) Repository.ExecuteQuery(pQuerySpecification, pDependOnJobScheduled);

            // (3) Determine missing dependency ID's
            foreach (string id in aDependencyIds.Where(dep => !pGetDepResult.ObjectIds.Contains(dep)))
            {
                // Each missing dependency gets its own add query, with the dependency as
                // FromObjectId and this job as ToObjectId; when nothing is missing no query runs.
                AddJobDependencyQuerySpecification pAddQuerySpecification = new AddJobDependencyQuerySpecification();
                AddJobDependencyQuerySpecification.Parameters pAddParameters =
                    (AddJobDependencyQuerySpecification.Parameters) pAddQuerySpecification.GetParameters();
                pAddParameters.FromObjectId = id;
                pAddParameters.ToObjectId = pJob.Id;

                Repository.ExecuteQuery(pAddQuerySpecification, pAddParameters);
            }
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.BatchHub")]
        [ServiceCategory("IceNet.BatchHub.UI")]
        [Description("Retrieves all available queues.")]
        [return: ServiceParameter("Queues")]
        [return: ServiceRequired]
        [return: Description("All available queues.")]
        public BatchQueueInfo[] BatchQueueGetList()
        {
            // Each queue type becomes one BatchQueueInfo carrying its name, display name and
            // description, in the order GetQueueTypes returns them.
            return BatchHubUtils.GetQueueTypes(Repository).Select(ot => new BatchQueueInfo
                {
                    Name = ot.Name,
                    DisplayName = ot.DisplayName,
                    Description = ot.Description
                })
                .ToArray();
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.BatchHub")]
        [ServiceCategory("IceNet.BatchHub.UI")]
        [Description("Retrieves list of all properties available for the specified queue.")]
        [return: ServiceParameter("PropertyTemplate")]
        [return: ServiceRequired]
        [return: Description("A list of all properties available for the specified queue.")]
        public BatchJobPropertyInfo[] BatchQueueGetPropertyTemplate([ServiceParameter("QueueName")] [ServiceRequired] [Description("The queue name.")] string queueName)
        {
            ExceptionUtils.CheckParamNotNull("QueueName", queueName, true);

            // Only non-table attributes are returned here; table-stored attributes are returned by
            // BatchQueueGetTablePropertyTemplateRow, so the two templates split the queue's
            // attribute definitions between them.
            IAttrDef[] aAttributeDefs = BatchHubUtils.GetQueueByName(Repository, queueName)
                                                     .GetAttrDefs(false)
                                                     .Where(ad => ad.StorageType != AttrStorageType.Table)
                                                     .ToArray();

            List<BatchJobPropertyInfo> aResult = new List<BatchJobPropertyInfo>();
            foreach (var attrDef in aAttributeDefs)
            {
                // Value holds the default for the attribute's value type converted to its XML
                // form, and IsValueAssigned = false marks it as not yet set.
                BatchJobPropertyInfo p = new BatchJobPropertyInfo
                    {
                        Name = attrDef.Name,
                        DisplayName = attrDef.GetDisplayName(),
                        IsValueAssigned = false,
                        Value = XmlAttrValueConvert.ToXmlAttrValue(attrDef.AttrType.ValueType, ModelUtils.GetDefaultValue(attrDef.AttrType.ValueType)),
                        ValueType = attrDef.AttrType.ValueType
                    };
                aResult.Add(p);
            }

            return aResult.ToArray();
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.BatchHub")]
        [ServiceCategory("IceNet.BatchHub.UI")]
        [Description("Retrieves a template row that contains all table properties available for the specified queue.")]
        [return: ServiceParameter("TablePropertyTemplate")]
        [return: ServiceRequired]
        [return: Description("A a template row that contains all table properties available for the specified queue.")]
        public BatchJobPropertyInfo[] BatchQueueGetTablePropertyTemplateRow([ServiceParameter("QueueName")] [ServiceRequired] [Description("The queue name.")] string queueName)
        {
            ExceptionUtils.CheckParamNotNull("QueueName", queueName, true);

            // Mirror image of BatchQueueGetPropertyTemplate: only attributes with
            // AttrStorageType.Table are kept, giving the columns of one table row.
            IAttrDef[] aAttributeDefs = BatchHubUtils.GetQueueByName(Repository, queueName)
                                                     .GetAttrDefs(false)
                                                     .Where(ad => ad.StorageType == AttrStorageType.Table)
                                                     .ToArray();

            List<BatchJobPropertyInfo> aResult = new List<BatchJobPropertyInfo>();
            foreach (var attrDef in aAttributeDefs)
            {
                // Same construction as the scalar template: the default value in XML form, flagged
                // as unassigned.
                BatchJobPropertyInfo p = new BatchJobPropertyInfo
                                         {
                                             Name = attrDef.Name,
                                             DisplayName = attrDef.GetDisplayName(),
                                             IsValueAssigned = false,
                                             Value = XmlAttrValueConvert.ToXmlAttrValue(attrDef.AttrType.ValueType, ModelUtils.GetDefaultValue(attrDef.AttrType.ValueType)),
                                             ValueType = attrDef.AttrType.ValueType
                                         };
                aResult.Add(p);
            }

            return aResult.ToArray();
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.BatchHub")]
        [ServiceCategory("IceNet.BatchHub.UI")]
        [Description("Retrieves a filtered list of jobs.")]
        [return: ServiceParameter("Jobs")]
        [return: ServiceRequired]
        [return: Description("A list of jobs filtered by specified criteria.")]
        public BatchJobInfo[] BatchJobGetList([ServiceParameter("Filter")] [ServiceRequired] [Description("The filter criteria.")] BatchJobFilterInfo pFilter, [ServiceParameter("MaxResults")] [ServiceRequired] [Description("The maximum number of jobs to be retrieved.")] int maxResults)
        {
            ExceptionUtils.CheckParamNotNull("Filter", pFilter);

            JobListQuery.Result[] aQueryResult = null;
            // Always starts at offset 0; maxResults is passed through unchanged and the query runs
            // with up to 10 attempts.
            RetryOnDeadlock(10, () =>
            {
                JobListQuery pQuery = new JobListQuery(Repository);
                aQueryResult = pQuery.Execute(pFilter, 0, maxResults);
            });

            List<BatchJobInfo> aResult = new List<BatchJobInfo>();
            foreach (JobListQuery.Result result in aQueryResult)
            {

                // Priority is converted through its integer value, so both enums must keep
                // matching numeric values; status and completion status go through the Cvt
                // converters instead.
                BatchJobInfo pJobInfo = new BatchJobInfo
                                        {
                                            Id = result.JobId,
                                            Description = result.Description,

                                            QueueName = result.QueueName,
                                            Lane = result.Lane,
                                            Priority = (BatchJobPriority) ((int) result.Priority),
                                            Status = Cvt.ToBatchJobStatus(result.Status),
                                            CompletionStatus = Cvt.ToBatchJobCompletionStatus(result.CompletionStatus),

                                            SubmittedBy = result.SubmittedBy,
                                            SubmittedOn = result.SubmittedOn,
                                            ScheduledOn = result.ScheduledOn,
                                            ProcessedBy = result.ProcessedBy,
                                            CompletedOn = result.CompletedOn
                                        };
                aResult.Add(pJobInfo);
            }

            return aResult.ToArray();
        }

        [ServiceMethod]
        [ServiceCategory("IceNet.BatchHub")]
        [ServiceCategory("IceNet.BatchHub.UI")]
        [Description("Performs a batch job (search) query with specified filter criteria and returns specified fields of the query result.")]
        [return: ServiceParameter("Rows")]
        [return: ServiceRequired]
        [return: Description("A list of query result rows.")]
        public BatchJobQueryResultRowInfo[] BatchJobQuery([ServiceParameter("Filter")] [ServiceRequired] [Description("The filter criteria.")] BatchJobFilterInfo pFilter, [ServiceParameter("Fields")] [ServiceRequired] [Description("The query result fields.")] BatchJobQueryFieldInfo[] aFields, [ServiceParameter("Offset")] [ServiceRequired] [Description("Offset of the first job to be retrieved.")] int offset, [ServiceParameter("MaxResults")] [ServiceRequired] [Description("The maximum number of results to be retrieved.")] int maxResults)
        {
            ExceptionUtils.CheckParamNotNull("Filter", pFilter);
            ExceptionUtils.CheckParamNotNull("Fields", aFields);
            // Each element of aFields is checked as well as the array, so a null field is rejected
            // before any query runs.
            Array.ForEach(aFields, f => ExceptionUtils.CheckParamNotNull("Fields[i]", f));

            BatchJobQueryResultRowInfo[] aQueryResult = null;
            // Unlike BatchJobGetList, the query builds the result rows itself from the requested
            // fields and honours the caller's offset.
            RetryOnDeadlock(10, () =>
            {
                JobListQuery pQuery = new JobListQuery(Repository);
                aQueryResult = pQuery.Execute(pFilter, aFields, offset, maxResults);

            });

            // The rows come back exactly as the query produced them, without further mapping.
            return aQueryResult;
        }
    }
}
