/*
 * Runs a batch-processing job queue and result queue on top of a database repository. Each queue
 * name maps, through BatchProcessingConfig, to a job folder holding JobDefinition objects and a
 * result folder holding JobResult objects. A job is created in the job folder at submit time. On
 * receive, one transaction replaces it with a "Processing" result whose CorrelationId is the job
 * id, and submitting the result turns that result into "Completed". Lookups, deletes and listings
 * find a job by object id in the job folder, or by CorrelationId in the result folder. Every
 * folder access goes through AccessQueue, which resolves configuration, folder and object type,
 * and logs and rethrows failures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Queries;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    /// Queue backend that keeps jobs and results as repository objects; its only state is the
    /// injected repository and the static logger, so one instance can serve every configured queue.
    /// </summary>
    public class RepositoryBatchProcessingServiceImpl : IBatchProcessingServiceImpl
    {
        /// <summary>
        /// Shared by all instances; every log line carries the service method name so messages from
        /// different queues and calls can be told apart.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.rp");

        /// <summary>
        /// Set once by the constructor; every folder lookup, query, object load and transaction in
        /// this class goes through this repository.
        /// </summary>
        private IDatabaseRepository m_pRepository;
        public RepositoryBatchProcessingServiceImpl(IDatabaseRepository pRepository)
        {
            m_pRepository = pRepository;
        }

        /// <summary>
        /// Returns the new job's object id, which callers later pass to DeleteJob and ReceiveResult
        /// and which ReceiveJob copies into the result's CorrelationId. Exceptions from
        /// configuration lookup or the transaction propagate, so a returned id always comes from a
        /// committed object.
        /// </summary>
        public string BatchProcessingSubmitJob(string queueName, JobPriority priority, string applicationData, string createdBy, DateTime createdOn, string description, string serializedData)
        {
            string jobId = String.Empty;
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitJob: Sending message to job queue [Name={0}]...", queueName);
            AccessQueue("BatchProcessingSubmitJob", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
            {
                m_pRepository.ExecuteTransaction(new Transactional(delegate
                {
                    // The object id is only known after Create, so a fixed placeholder name is
                    // used first and replaced by the id on the next line, inside the same
                    // transaction.
                    IObject pJobObject = pObjType.Create<IObject>(pFolder, "temp.job.name", description);
                    pJobObject.Name = pJobObject.Id;
                    pJobObject.Description = description;
                    // Priority is stored as a long; ReceiveJob and GetJobQueue turn it back into
                    // JobPriority through ToPriority(long).
                    pJobObject.SetAttrValue(pObjType.Name, "JobPriority", (long)priority);
                    pJobObject.SetAttrValue(pObjType.Name, "ApplicationData", applicationData);
                    pJobObject.SetAttrValue(pObjType.Name, "SerializedData", serializedData);
                    // Captured by the closure so the id assigned inside the transaction is visible
                    // after AccessQueue returns.
                    jobId = pJobObject.Id;
                }));
            });
            s_pLog.DebugFormat("...done [ID={0}].", jobId);
            return jobId;
        }

        /// <summary>
        /// A Waiting job still sits in the job folder under its own id; any other status means it
        /// has moved to the result folder and must be found by CorrelationId. A missing job yields
        /// false rather than an exception.
        /// </summary>
        public bool BatchProcessingDeleteJob(string queueName, string jobId, JobStatus jobStatus)
        {
            bool result = false;
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingDeleteJob: Deleting from queue [Name={0}], [ID={1}], [Status={2}]...",
                queueName, jobId, jobStatus);

            if (jobStatus == JobStatus.Waiting)
            {
                AccessQueue("BatchProcessingDeleteJob", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    IObject pJobObject;
                    // The folder comparison restricts the delete to this queue's job folder; an id
                    // that exists but belongs to another queue's folder, or does not exist, leaves
                    // the result false.
                    if (m_pRepository.TryGet(jobId, out pJobObject) && pJobObject.Folder == pFolder)
                    {
                        m_pRepository.ExecuteTransaction(new Transactional(delegate { pJobObject.Destroy(); }));
                        s_pLog.DebugFormat("...deleted message [ID={0}]...", jobId);
                        result = true;
                    }
                });
            }
            else
            {
                AccessQueue("BatchProcessingDeleteJob", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    // Finds the result object whose CorrelationId equals the job id, limited to
                    // this queue's result folder; only its object id is selected, since the object
                    // is loaded separately to destroy it.
                    FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<Query Name='FindJobResult' Type='Find' ObjTypeName='IceNet.BatchProcessing.JobResult' IsExactType='true' Range='Folder' CheckAuthorization='false'>
                            <Constraint Parameter0Name='CorrelationId' ConstraintType='Equal' ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchProcessing.JobResult' AttrDefName='CorrelationId' />
                            <Field Name='JobResultId' ItemType='Object' FieldType='Id'  />
                        </Query>");
                    var pQueryParameters = (FindQueryParameters)pQuerySpec.GetParameters();
                    pQueryParameters.FolderId = pFolder.Id;
                    pQueryParameters.MaxResults = 1;
                    pQueryParameters.ConstraintValues.Add(new FindConstraintValue("CorrelationId", jobId));
                    ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
                    DbTable pQueryResult = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParameters);
                    // With MaxResults set to 1, this is true exactly when a matching result
                    // exists; no match leaves the result false.
                    if (pQueryResult.Rows.Count == 1)
                    {
                        IObject pJobObject = m_pRepository.Get<IObject>((string)pQueryResult.Rows[0][0]);
                        m_pRepository.ExecuteTransaction(new Transactional(delegate { pJobObject.Destroy(); }));
                        s_pLog.DebugFormat("...deleted message [ID={0}]...", jobId);
                        result = true;
                    }
                });
            }

            s_pLog.DebugFormat("...done [DeleteSuccess={0}]", result);
            return result;
        }

        /// <summary>
        /// With checkWaiting set, a job still present in the job folder yields Waiting and a null
        /// result without touching the result folder. Otherwise, or if no such job exists, the
        /// result folder decides. No match gives NotAvailable, a "Processing" result gives
        /// Processing, and any other status gives the parsed status together with a filled
        /// JobResult.
        /// </summary>
        public JobResultStatus BatchProcessingReceiveResult(string queueName, string jobId, bool checkWaiting, out JobResult pResult)
        {
            JobResultStatus resultStatus = JobResultStatus.NotAvailable;
            JobResult pJobResult = null;
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveResult: Receiving message [Correlation ID={0}] from result queue [Name={1}], ...",
                jobId, queueName);

            if (checkWaiting)
            {
                AccessQueue("BatchProcessingReceiveResult", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    // A count query on the job id; any count above zero means the job has not yet
                    // been received by a worker.
                    FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='CountWaiting' ObjTypeName='IceNet.BatchProcessing.JobDefinition' IsExactType='true' Range='Folder' CheckAuthorization='false' IsCount='true'>
                            <Constraint Parameter0Name='JobId' ConstraintType='Equal' ItemType='Object' FieldType='Id' />
                            <Field Name='JobId' ItemType='Object' FieldType='Id'  />
                        </FindQuery>");
                    var pQueryParameters = (FindQueryParameters)pQuerySpec.GetParameters();
                    pQueryParameters.FolderId = pFolder.Id;
                    pQueryParameters.ConstraintValues.Add(new FindConstraintValue("JobId", jobId));
                    ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);

                    DateTime executionTime = DateTime.UtcNow;
                    FindCountQueryResult queryResults = (FindCountQueryResult)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParameters);
                    int count = queryResults.Count;

                    if (count > 0)
                    {
                        s_pLog.DebugFormat("...received message [ID={0}]...", jobId);
                        resultStatus = JobResultStatus.Waiting;
                    }
                });
            }

            // Reached when checkWaiting is false or the job was not found waiting; a Waiting
            // status skips the result folder entirely.
            if (resultStatus == JobResultStatus.NotAvailable)
            {
                AccessQueue("BatchProcessingReceiveResult", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='FindResult' ObjTypeName='IceNet.BatchProcessing.JobResult' IsExactType='true' Range='Folder' CheckAuthorization='false'>
                            <Constraint Parameter0Name='CorrelationId' ConstraintType='Equal' ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchProcessing.JobResult' AttrDefName='CorrelationId' />
                            <Field Name='JobResultId' ItemType='Object' FieldType='Id'  />
                        </FindQuery>");
                    var pQueryParameters = (FindQueryParameters)pQuerySpec.GetParameters();
                    pQueryParameters.FolderId = pFolder.Id;
                    pQueryParameters.ConstraintValues.Add(new FindConstraintValue("CorrelationId", jobId));
                    pQueryParameters.MaxResults = 1;
                    ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);

                    DateTime executionTime = DateTime.UtcNow;
                    DbTable pQueryResult = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParameters);

                    if (pQueryResult.Rows.Count > 0)
                    {
                        string jobResultId = (string)pQueryResult.Rows[0][0];
                        s_pLog.DebugFormat("...received message [ID={0}]...", jobResultId);
                        IJobResult jobResult = m_pRepository.Get<IJobResult>(jobResultId);
                        // Called before JobStatus and the other attribute properties are read from
                        // the loaded result object.
                        jobResult.GetAttributes();
                        // "Processing" is the status ReceiveJob writes; such a result has no
                        // output yet, so pResult stays null.
                        if (jobResult.JobStatus == "Processing")
                        {
                            resultStatus = JobResultStatus.Processing;
                        }
                        else
                        {
                            // Any other stored status, such as the "Completed" written by
                            // SubmitResult, is parsed into JobResultStatus, and the result's
                            // attributes are copied out.
                            resultStatus = CollectionUtils.ParseEnum<JobResultStatus>(jobResult.JobStatus, false);
                            pJobResult = new JobResult();
                            // Reports the caller's job id (the correlation id), not the id of the
                            // result object itself.
                            pJobResult.Id = jobId;
                            pJobResult.CompletionStatus = CollectionUtils.ParseEnum<JobCompletionStatus>(jobResult.CompletionStatus, false);
                            pJobResult.ApplicationReference = jobResult.ApplicationData;
                            pJobResult.CreatedBy = jobResult.CreatedBy;
                            pJobResult.CreatedOn = jobResult.CreatedOn;
                            pJobResult.Description = jobResult.Description;
                            pJobResult.SerializedData = jobResult.SerializedData;
                        }
                    }
                });
            }

            s_pLog.DebugFormat("...done [ResultStatus={0}]", resultStatus);
            pResult = pJobResult;
            return resultStatus;
        }

        /// <summary>
        /// Returns the number of all jobs in the job folder regardless of maxResults, and fills
        /// aJobs with at most maxResults of them. The count and the list are read by separate
        /// queries, so a job submitted or received in between can make them differ.
        /// </summary>
        public int BatchProcessingGetJobQueue(string queueName, int maxResults, out JobDefinition[] aJobs)
        {
            int jobCount = -1;
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetJobQueue: Getting count of messages from job queue [Name={0}]...", queueName);

            AccessQueue("BatchProcessingGetJobQueue", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
            {
                FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='CountJobs' ObjTypeName='IceNet.BatchProcessing.JobDefinition' IsExactType='true' Range='Folder' CheckAuthorization='false' IsCount='true'>
                        <Field Name='JobId'	ItemType='Object' FieldType='Id' />
                    </FindQuery>");
                var pQueryParameters = (FindQueryParameters)pQuerySpec.GetParameters();
                pQueryParameters.FolderId = pFolder.Id;
                ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);

                DateTime executionTime = DateTime.UtcNow;
                FindCountQueryResult queryResults = (FindCountQueryResult)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParameters);
                jobCount = queryResults.Count;
            });

            List<JobDefinition> ltJobs = new List<JobDefinition>();
            // With maxResults of zero or less only the count is read, and aJobs comes back empty.
            if (maxResults > 0)
            {
                AccessQueue("BatchProcessingGetJobQueue", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    // Sorting by priority descending and then CreatedOn ascending lists the
                    // highest priority first and, within equal priority, the oldest job first.
                    FindQuerySpecification pQuerySpec = DatabaseUtils.GetFindQuerySpecification(@"<Query Name='FindNextJob' Type='Find' ObjTypeName='IceNet.BatchProcessing.JobDefinition' IsExactType='true' Range='Folder' CheckAuthorization='false'>
                            <Field Name='JobId'	           ItemType='Object' FieldType='Id' />
                            <Field Name='Priority'         ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchProcessing.JobDefinition' AttrDefName='JobPriority' SortPriority='1' SortOrder='Descending' />
                            <Field Name='ApplicationData'  ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='IceNet.BatchProcessing.JobDefinition' AttrDefName='ApplicationData' />
                            <Field Name='CreatedOn'        ItemType='Object' FieldType='CreatedOn' SortPriority='2' SortOrder='Ascending' />
                            <Field Name='Description'	   ItemType='Object' FieldType='Description' />
                        </Query>");
                    var pQueryParameters = (FindQueryParameters)pQuerySpec.GetParameters();
                    pQueryParameters.FolderId = pFolder.Id;
                    pQueryParameters.MaxResults = maxResults;
                    ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);

                    DateTime executionTime = DateTime.UtcNow;
                    DbTable pQueryResult = (DbTable)m_pRepository.ExecuteQuery(pCompiledQuery, pQueryParameters);

                    // Row columns follow the Field order of the query: 0 id, 1 priority, 2
                    // application data, 3 created-on, 4 description.
                    foreach (DbTableRow row in pQueryResult.Rows)
                    {
                        JobDefinition pJob = new JobDefinition();
                        pJob.Id = (string)row[0];
                        pJob.Priority = ToPriority((long)row[1]);
                        pJob.ApplicationReference = (string)row[2];
                        // CreatedBy and SerializedData are not selected by the listing query, so
                        // fixed values are filled in instead of loading each object.
                        pJob.CreatedBy = "N/N";
                        pJob.CreatedOn = (DateTime)row[3];
                        pJob.Description = (string)row[4];
                        pJob.SerializedData = "";
                        ltJobs.Add(pJob);
                    }
                });
            }
            aJobs = ltJobs.ToArray();

            s_pLog.Debug("...done.");
            return jobCount;
        }

        /// <summary>
        /// Same shape as GetJobQueue, but against the result folder: the returned count covers
        /// every result, both Processing and Completed, and aJobs holds at most maxResults entries.
        /// The list stays empty when maxResults is zero or less.
        /// </summary>
        public int BatchProcessingGetResultQueue(string queueName, int maxResults, out JobStatusInfo[] aJobs)
        {
            int jobCount = -1;
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingGetResultQueue: Getting count of messages from result queue [Name={0}]...", queueName);

            AccessQueue("BatchProcessingGetResultQueue", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
            {
                var pQuery = new CountResultsQuery(m_pRepository);
                jobCount = pQuery.Execute(pFolder.Id, 0);
            });
            s_pLog.DebugFormat("...count received [Job Count={0}]...", jobCount);

            s_pLog.DebugFormat("...receiving list of messages from result queue [Name={0}]...", queueName);
            List<JobStatusInfo> ltJobs = new List<JobStatusInfo>();
            if (maxResults > 0)
            {
                AccessQueue("BatchProcessingGetResultQueue", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
                {
                    var pQuery = new GetResultQueueQuery(m_pRepository);
                    GetResultQueueQueryResult[] queryResult = pQuery.Execute(pFolder.Id, maxResults);

                    foreach (var row in queryResult)
                    {
                        JobStatusInfo pJobInfo = new JobStatusInfo();
                        // CorrelationId is reported as the Id, so entries line up with the job ids
                        // returned by SubmitJob.
                        pJobInfo.Id = row.CorrelationId;
                        pJobInfo.ApplicationReference = row.ApplicationData;
                        pJobInfo.CreatedBy = row.CreatedBy;
                        pJobInfo.CreatedOn = row.CreatedOn;
                        pJobInfo.Description = row.Description;
                        pJobInfo.Status = CollectionUtils.ParseEnum<JobStatus>(row.JobStatus, false);
                        // Only completed results carry a completion status written by
                        // SubmitResult; a Processing result has none, so Success is reported for
                        // it.
                        pJobInfo.CompletionStatus = (pJobInfo.Status == JobStatus.Completed) ?
                            CollectionUtils.ParseEnum<JobCompletionStatus>(row.CompletionStatus, false) : JobCompletionStatus.Success;
                        ltJobs.Add(pJobInfo);
                    }
                });
            }
            aJobs = ltJobs.ToArray();

            s_pLog.Debug("...done.");
            return jobCount;
        }

        /// <summary>
        /// Polls the job folder every two seconds until a job appears or the timeout, given in
        /// seconds, has passed. It then moves the found job to the result folder as a Processing
        /// result and returns it. When no job turns up it returns null.
        /// </summary>
        public JobDefinition BatchProcessingReceiveJob(string queueName, int timeout)
        {
            JobDefinition pJob = null;
            TimeSpan sTimeout = TimeSpan.FromSeconds(timeout);
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveJob: Receiving from job queue [Name={0}]...", queueName);

            AccessQueue("BatchProcessingReceiveJob", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
            {
                DateTime executionTime = DateTime.UtcNow;
                FindNextJobQuery pQuery = new FindNextJobQuery(m_pRepository);
                FindNextJobQueryResult[] queryResults = null;
                bool timeoutExpired = false;

                while (!timeoutExpired)
                {
                    queryResults = pQuery.Execute(pFolder.Id, 1);
                    // The deadline is checked only after a query, so one query always runs. With
                    // timeout 5, queries run at about 0, 2, 4 and 6 seconds, and the last one ends
                    // the loop whatever it finds. A timeout of 0 or less gives exactly one query.
                    if ((queryResults.Length == 0) && (DateTime.UtcNow < executionTime + sTimeout))
                    {
                        // Blocks the calling thread while it waits; no other work happens on it
                        // during the poll.
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                    {
                        timeoutExpired = true;
                    }
                }

                // After the loop the results may still be empty when the timeout ran out; pJob
                // then stays null and the transfer below is skipped.
                if (queryResults.Length > 0)
                {
                    FindNextJobQueryResult jobResult = queryResults[0];
                    s_pLog.DebugFormat("...received message [ID={0}]...", jobResult.JobId);
                    IJobDefinition jobDefinition = m_pRepository.Get<IJobDefinition>(jobResult.JobId);
                    // The listing query only returns the id, so the full object is loaded and its
                    // attributes read to fill every JobDefinition field, including SerializedData.
                    jobDefinition.GetAttributes();
                    pJob = new JobDefinition();
                    pJob.Id = jobDefinition.Id;
                    pJob.Priority = ToPriority(jobDefinition.JobPriority);
                    pJob.ApplicationReference = jobDefinition.ApplicationData;
                    pJob.CreatedBy = jobDefinition.CreatedBy;
                    pJob.CreatedOn = jobDefinition.CreatedOn;
                    pJob.Description = jobDefinition.Description;
                    pJob.SerializedData = jobDefinition.SerializedData;
                }
            });

            if (pJob != null)
	        {
                s_pLog.DebugFormat("...sending processing message to result queue [Name={0}], [Correlation ID={1}]...", queueName, pJob.Id);
                // Destroying the job and creating its Processing result share one transaction, so
                // a job is never both waiting and processing, nor lost between the two folders.
                // The job was read before this transaction, so another worker polling the same
                // queue can read the same job before either one destroys it. The later destroy then
                // finds the job gone and fails, so its transaction rolls back and only one takes it.
                m_pRepository.ExecuteTransaction(new Transactional(delegate()
                {
                    // AccessQueue runs here inside the outer transaction, so the destroy below and
                    // the create in the next call commit or roll back together.
                    AccessQueue("BatchProcessingReceiveJob", queueName, QueueType.JobQueue, delegate(IObjType pObjType, IFolder pFolder)
                    {
                        IObject pJobObject = m_pRepository.Get<IObject>(pJob.Id);
                        pJobObject.Destroy();
                    });
                    AccessQueue("BatchProcessingReceiveJob", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
                    {
                        // The result is named after the job id and gets CorrelationId set to it.
                        // Its status "Processing" is what ReceiveResult reports as Processing and
                        // what SubmitResult requires before it will complete the result.
                        IObject pJobObject = pObjType.Create<IObject>(pFolder, pJob.Id, pJob.Description);
                        pJobObject.SetAttrValue(pObjType.Name, "CorrelationId", pJob.Id);
                        pJobObject.SetAttrValue(pObjType.Name, "ApplicationData", pJob.ApplicationReference);
                        pJobObject.SetAttrValue(pObjType.Name, "JobStatus", "Processing");
                        s_pLog.DebugFormat("...processing message [ID={0}] sent...", pJobObject.Id);
                    });
                }));

                s_pLog.Debug("...done.");
            }

            return pJob;
        }

        /// <summary>
        /// Requires a Processing result for the job to exist in the result folder. It throws if
        /// none is found, for example when the job was never received or its result was deleted,
        /// and also if a result was already submitted. Otherwise it stores the status "Completed"
        /// with the completion status, description and output.
        /// </summary>
        public void BatchProcessingSubmitResult(string queueName, string jobId, JobCompletionStatus completionStatus, string description, string serializedData)
        {
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingSubmitResult: Peeking processing message [Correlation ID={0}] from result queue [Name={1}]...", jobId, queueName);
            s_pLog.DebugFormat("BatchProcessingService.BatchProcessingReceiveJob: Receiving from job queue [Name={0}]...", queueName);

            AccessQueue("BatchProcessingSubmitResult", queueName, QueueType.ResultQueue, delegate(IObjType pObjType, IFolder pFolder)
            {
                var pQuery = new GetResultIdByCorrelationQuery(m_pRepository);
                // Only the first match is fetched; one result per correlation id is expected
                // because ReceiveJob creates it when it destroys the job.
                GetResultIdByCorrelationQueryResult[] queryResult = pQuery.Execute(pFolder.Id, jobId, 1);
                if (queryResult.Length == 0)
                {
                    throw new ApplicationException(String.Format("Processing message [Correlation ID={0}] not found in the result queue: {1}", jobId, queueName));
                }

                IJobResult pResultObject = m_pRepository.Get<IJobResult>(queryResult[0].JobResultId);
                pResultObject.GetAttributes();
                // Rejects a second submission for the same job; the status check runs before, and
                // outside, the transaction that writes the new values.
                if (pResultObject.JobStatus != "Processing")
                {
                    throw new ApplicationException(String.Format("Result of job [ID={0}] has already been submitted.", jobId));
                }

                // All four attributes change in one transaction, so a reader sees either the
                // Processing result or the complete Completed one.
                m_pRepository.ExecuteTransaction(new Transactional(() => 
                {
                    pResultObject.JobStatus = "Completed";
                    pResultObject.Description = description;
                    // Stored as the enum name, which ReceiveResult and GetResultQueue parse back
                    // with ParseEnum.
                    pResultObject.CompletionStatus = completionStatus.ToString();
                    pResultObject.SerializedData = serializedData;
                }));
            });

            s_pLog.Debug("...done.");
        }

        // Job properties and logs are files in the data directory of an MSMQ queue (dataPath); the repository's job and
        // result objects have no place for them, so a Repository queue refuses these calls.
        public JobProperties[] BatchProcessingGetJobProperties(string queueName, string[] aJobIds)
        {
            throw NotSupported("BatchProcessingGetJobProperties", queueName);
        }

        public void BatchProcessingSetJobProperties(string queueName, string jobId, Dictionary<string, string> dcProperties)
        {
            throw NotSupported("BatchProcessingSetJobProperties", queueName);
        }

        public void BatchProcessingDeleteJobProperties(string queueName, string jobId)
        {
            throw NotSupported("BatchProcessingDeleteJobProperties", queueName);
        }

        public string BatchProcessingReadJobLog(string queueName, string jobId)
        {
            throw NotSupported("BatchProcessingReadJobLog", queueName);
        }

        public void BatchProcessingAppendJobLog(string queueName, string jobId, string logMessage)
        {
            throw NotSupported("BatchProcessingAppendJobLog", queueName);
        }

        public void BatchProcessingDeleteJobLog(string queueName, string jobId)
        {
            throw NotSupported("BatchProcessingDeleteJobLog", queueName);
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so each caller writes throw
        /// NotSupported(...) and non-void methods still compile without a return statement.
        /// </summary>
        private static NotSupportedException NotSupported(string serviceMethod, string queueName)
        {
            return new NotSupportedException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: job properties and logs are kept by MSMQ queues only.", serviceMethod, queueName));
        }

        /// <summary>
        /// Selects both the configured folder key and the repository object type that AccessQueue
        /// resolves for a call.
        /// </summary>
        private enum QueueType
        {
            JobQueue,
            ResultQueue
        }

        /// <summary>
        /// Resolves the queue's configuration, folder and object type, then runs the action with
        /// them. An unknown queue name, or a queue without a Database section, is logged and
        /// rejected with ApplicationException before any repository call. Exceptions thrown by the
        /// action are logged with the folder key and rethrown.
        /// </summary>
        private void AccessQueue(string serviceMethod, string queueName, QueueType queueType, Action<IObjType, IFolder> dAction)
        {
            BatchProcessingConfig.QueueConfig config;
            if (!XmlConfigBase<BatchProcessingConfig>.Settings.Queues.TryGetValue(queueName, out config))
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: Queue configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: Queue configuration not found.", serviceMethod, queueName));
            }
            if (config.Database == null)
            {
                s_pLog.ErrorFormat("BatchProcessingService.{0} [Queue Name={1}] error: Database queue configuration not found.", serviceMethod, queueName);
                throw new ApplicationException(String.Format("BatchProcessingService.{0} Queue [Name={1}] error: Database queue configuration not found.", serviceMethod, queueName));
            }

            // A job queue uses the configured job folder and JobDefinition type; a result queue
            // uses the result folder and JobResult type, which is what the find queries in the
            // callers filter on.
            string folderKey = (queueType == QueueType.JobQueue) ? config.Database.JobFolderKey : config.Database.ResultFolderKey;
            s_pLog.DebugFormat("...accessing Database queue [Folder key={0}]...", folderKey);
            IFolder pFolder = m_pRepository.GetFolderByKey(folderKey);
            IObjType pObjType = m_pRepository.GetObjTypeByName((queueType == QueueType.JobQueue) ? "IceNet.BatchProcessing.JobDefinition" : "IceNet.BatchProcessing.JobResult");

            // Only the action is guarded; failures in the folder or type lookups above propagate
            // without this log entry.
            try
            {
                dAction(pObjType, pFolder);
            }
            catch (Exception eException)
            {
                s_pLog.ErrorFormat(eException, "BatchProcessingService.{0} Queue [Name={1}], [Folder key={2}] error: {3}.", serviceMethod, queueName, folderKey, eException.Message);
                // A bare throw keeps the original exception and stack trace, so transaction
                // callers such as ReceiveJob still see the failure and roll back.
                throw;
            }
        }

        #region JobPriority

        private int ToPriority(JobPriority priority)
        {
            return (int)priority;
        }

        /// <summary>
        /// A plain cast performs no range check, so a stored number that matches no named
        /// JobPriority member still comes back as a JobPriority value.
        /// </summary>
        private JobPriority ToPriority(long priority)
        {
            JobPriority jobPriority = (JobPriority)priority;
            return jobPriority;
        }

        #endregion
    }
}
