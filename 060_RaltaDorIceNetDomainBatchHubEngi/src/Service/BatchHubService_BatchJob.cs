namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Scheduling;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service.Extensibility;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;
using RaltaDor.IceNet.Sdk.Extensibility;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

public partial class BatchHubService : IceNetService, IBatchHubService
{
    #region API: Create/Submit/Delete Job

    /// <summary>
    /// Creates a batch job definition.
    /// </summary>
    /// <param name="queueName">The queue name.</param>
    /// <param name="lane">The lane number. Set the lane number to 0 if the queue does not have multiple lanes.</param>
    /// <param name="description">The job description.</param>
    /// <param name="priority">The job priority.</param>
    /// <param name="submittedBy">The user that has submitted the batch job. If the job is created inactive (deferred submit) this parameter defines the user that created the job.</param>
    /// <param name="aProperties">A list of property values to be set. Request a property template to get all available properties for the queue.</param>
    /// <param name="aTablePropertyRows">A list of table property rows to be set. Request a property row template to get all available properties for the queue.</param>
    /// <param name="aDependencies">The IDs of jobs that must be completed successfully before this job can be processed.</param>
    /// <param name="aAttachments">The attachments (binary content) to be added to the batch job.</param>
    /// <param name="deferSubmit">Prevent job from being immediately submitted when created.</param>
    /// <returns>The created batch job.</returns>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Creates a batch job definition.")]
    [return: ServiceParameter("Job")]
    [return: ServiceRequired()]
    [return: Description("The created batch job.")]
    public BatchJobInfo BatchJobCreate(
         [ServiceParameter("QueueName")]
         [ServiceRequired()]
         [Description("The queue name.")]
         string queueName,

         [ServiceParameter("Lane")]
         [ServiceRequired()]
         [Description("The lane number. Set the lane number to 0 if the queue does not have multiple lanes.")]
         Int64 lane,

         [ServiceParameter("Description")]
         [ServiceRequired(AllowEmptyStrings = true)]
         [Description("The job description.")]
         string description,

         [ServiceParameter("Priority")]
         [ServiceRequired()]
         [Description("The job priority.")]
         BatchJobPriority priority,

         [ServiceParameter("SubmittedBy")]
         [ServiceRequired()]
         [Description("The user that has submitted the batch job. If the job is created inactive (deferred submit) this parameter defines the user that created the job.")]
         string submittedBy,

         [ServiceParameter("Properties")]
         [Description("A list of property values to be set. Request a property template to get all available properties for the queue.")]
         BatchJobPropertyInfo[] aProperties,

         [ServiceParameter("TablePropertyRows")]
         [Description("A list of table property rows to be set. Request a property row template to get all available properties for the queue.")]
         BatchJobTablePropertyRowInfo[] aTablePropertyRows,

         [ServiceParameter("Dependencies")]
         [Description("The IDs of jobs that must be completed successfully before this job can be processed.")]
         string[] aDependencies,

         [ServiceParameter("Attachments")]
         [Description("The attachments (binary content) to be added to the batch job.")]
         BatchJobAttachmentCreateInfo[] aAttachments,

         [ServiceParameter("DeferSubmit")]
         [ServiceRequired()]
         [Description("Prevent job from being immediately submitted when created.")]
         bool deferSubmit)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("QueueName", queueName, true);
        // false permits an empty description. Only null is refused, matching AllowEmptyStrings on
        // the attribute.
        ExceptionUtils.CheckParamNotNull("Description", description, false);
        ExceptionUtils.CheckParamNotNull("SubmittedBy", submittedBy, true);

        // Feature check
        LicensingUtils.CheckFeatureLicensedForUser(this.Repository, "IceNet.BatchHub", this.IceNetUserName);

        // Argument checks
        if (lane < 0)
        {
            // Lane 0 means the queue has a single lane. Only negative lanes are rejected.
            BatchHubEngineExceptionUtils.ThrowJobInvalidLane(null);
        }

        // Sanity check
        if ((aAttachments != null) && (aAttachments.Length > 0))
        {
            // Every attachment must reference existing content by ContentUuid or carry at least
            // one byte of Content. If it has neither, the whole create is rejected before any
            // database work.
            foreach (var attachment in aAttachments)
            {
                if (String.IsNullOrEmpty(attachment.ContentUuid))
                {
                    if ((attachment.Content == null) || (attachment.Content.Length <= 0))
                    {
                        BatchHubEngineExceptionUtils.ThrowJobInvalidAttachmentCreateInfo(null);
                    }
                }
            }
        }

        // Endsure not having in/out args in function <transactional>
        IVault vaultNoTransaction = this.Repository.GetVaultByName(RepositoryConfigBase<BatchHubEngineConfig>.Settings[this.Repository].Content.VaultName);

        // Attachment content for a non-General vault is stored before the transaction opens, so no
        // file write sits inside the retried block. The new ContentUuid is written back into the
        // caller's array entry. A deadlock retry then reuses the stored content instead of storing
        // it again.
        if ((vaultNoTransaction.VaultType != VaultType.DatabaseVault) && (aAttachments != null) && (aAttachments.Length > 0))
        {
            for (int i = 0; i < aAttachments.Length; i++)
            {
                // Only entries without a ContentUuid get new content stored. Entries that already
                // reference content keep their reference unchanged.
                if (String.IsNullOrEmpty(aAttachments[i].ContentUuid))
                {
                    aAttachments[i].ContentUuid = DatabaseUtils.CreateFileContentBeforeConnectTransaction(this.Repository, vaultNoTransaction.Name, aAttachments[i].Content);
                }
            }
        }

        // Update depndenciy collection
        var ltDependencies = (aDependencies != null)
            ? aDependencies.Select(id => this.GetJobByUuid(id)).ToList()
            : new List<IJob>();

        // Create job properties
        var jobUuid = Guid.NewGuid().ToString();
        // Assigned only inside the successful transaction. Any failure throws, so the return below
        // never sees null.
        BatchJobInfo result = null;

        // Business logic
        RetryOnDeadlock(10, () =>
        {
            // The queue and jobs folder are looked up again on each attempt, because an attempt
            // that deadlocked may have left earlier lookups stale.
            var queue = BatchHubUtils.GetQueueByName(this.Repository, queueName);
            var jobsFolder = this.Repository.GetFolderByKey("IceNet.BatchHub.Jobs");

            this.Repository.ExecuteTransaction(delegate ()
            {
                var job = queue.Create<IJob>(jobsFolder, jobUuid, description);

                job.Lane = lane;
                // Deferred jobs start as Inactive, because BatchJobSubmit accepts only that
                // status. All other jobs start as Waiting.
                job.Status = deferSubmit ? "Inactive" : "Waiting";
                job.Priority = (int)priority;
                job.SubmittedBy = submittedBy;
                // The submit time comes from the transaction's update context, so every timestamp
                // written in this change is the same.
                job.SubmittedOn = this.Repository.UpdateContext.Timestamp;

                // Set job properties
                if ((aProperties != null) && (aProperties.Length > 0))
                {
                    // Properties are addressed by the job UUID, so this must run after the job
                    // object is created in the same transaction.
                    this.BatchJobSetProperties(jobUuid, aProperties);
                }

                if ((aTablePropertyRows != null) && (aTablePropertyRows.Length > 0))
                {
                    // Table rows follow the same rule as the properties above: the job must
                    // already exist in this transaction.
                    this.BatchJobSetTableProperties(jobUuid, aTablePropertyRows);
                }

                // Create job dependencies
                var qsCreateJob = new CreateJobQuerySpecification();
                var parCreateJob = (CreateJobQuerySpecification.Parameters)qsCreateJob.GetParameters();

                parCreateJob.ObjectId = job.Id;
                parCreateJob.QueueId = job.ObjType.Id;
                parCreateJob.Lane = job.Lane;
                parCreateJob.Uuid = job.Name;
                parCreateJob.Priority = job.Priority;
                // The job row is always inserted as deferred. When submission is requested, it
                // happens afterwards through the separate submit query, once dependencies and
                // attachments exist.
                parCreateJob.DeferSubmit = true;

                this.Repository.ExecuteQuery(qsCreateJob, parCreateJob);

                foreach (var dependency in ltDependencies)
                {
                    // The dependency is recorded on the object and in the dependency table. The
                    // two must stay in step.
                    job.AddJobDependency(dependency);

                    var qsAddDependency = new AddJobDependencyQuerySpecification();
                    var parAddDependency = (AddJobDependencyQuerySpecification.Parameters)qsAddDependency.GetParameters();

                    parAddDependency.FromObjectId = job.Id;
                    parAddDependency.ToObjectId = dependency.Id;

                    this.Repository.ExecuteQuery(qsAddDependency, parAddDependency);
                }

                // Create job attachments
                if ((aAttachments != null) && (aAttachments.Length > 0))
                {
                    foreach (var attachment in aAttachments)
                    {
                        // Attachments are added inside the job's transaction, so a failure rolls
                        // back the job as well.
                        this.BatchJobAddAttachment(jobUuid, attachment);
                    }
                }

                // Only a non-deferred job enters the processing queue here. A deferred job stays
                // Inactive until BatchJobSubmit is called.
                if (!deferSubmit)
                {
                    // Add job to the queue
                    var qsSubmitJob = new SubmitJobQuerySpecification();
                    var parSubmitJob = (SubmitJobQuerySpecification.Parameters)qsSubmitJob.GetParameters();

                    parSubmitJob.ObjectId = job.Id;

                    this.Repository.ExecuteQuery(qsSubmitJob, parSubmitJob);
                }

                // Attribute values are reloaded so the returned info reflects what the insert and
                // submit queries wrote, not only the values set on the object.
                job.GetAttrValues();

                result = new BatchJobInfo
                {
                    Id = job.Name,
                    Description = job.Description,
                    QueueName = queueName,
                    Lane = lane,
                    Priority = (BatchJobPriority)job.Priority,
                    Status = Cvt.ToBatchJobStatus(job.Status),
                    CompletionStatus = Cvt.ToBatchJobCompletionStatus(job.CompletionStatus),
                    SubmittedBy = job.SubmittedBy,
                    SubmittedOn = job.SubmittedOn,
                    ScheduledOn = job.ScheduledOn,
                    ProcessedBy = job.ProcessedBy,
                    CompletedOn = job.CompletedOn,
                };
            });
        });

        return result;
    }

    /// <summary>
    /// Submits a batch job to the processing queue. Use this method to submit an inactive job that has been created with the 'deferred submit' option.
    /// </summary>
    /// <param name="jobId">The batch job ID.</param>
    /// <param name="submittedBy">The user that has submitted the batch job.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Submits a batch job to the processing queue. Use this method to submit an inactive job that has been created with the 'deferred submit' option.")]
    public void BatchJobSubmit(
         [ServiceParameter("JobId")]
         [ServiceRequired()]
         [Description("The batch job ID.")]
         string jobId,

         [ServiceParameter("SubmittedBy")]
         [ServiceRequired()]
         [Description("The user that has submitted the batch job.")]
         string submittedBy)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
        ExceptionUtils.CheckParamNotNull("SubmittedBy", submittedBy, true);

        var job = this.GetJobByUuid(jobId);
        var status = job.Status;

        // The status is read once, before the retry loop. Only jobs created with deferred submit,
        // or deactivated jobs, can be submitted.
        if (status != "Inactive")
        {
            BatchHubEngineExceptionUtils.ThrowJobCannotSubmitAlreadySubmitted(null, jobId, status);
        }

        RetryOnDeadlock(10, delegate ()
        {
            this.Repository.ExecuteTransaction(delegate ()
            {
                // Submitting an Inactive job overwrites SubmittedBy and SubmittedOn with the
                // submitting user and time.
                job.Status = "Waiting";
                job.SubmittedBy = submittedBy;
                job.SubmittedOn = this.Repository.UpdateContext.Timestamp;

                // Add job to the queue
                var qsSubmitJob = new SubmitJobQuerySpecification();
                var parSubmitJob = (SubmitJobQuerySpecification.Parameters)qsSubmitJob.GetParameters();

                parSubmitJob.ObjectId = job.Id;

                this.Repository.ExecuteQuery(qsSubmitJob, parSubmitJob);
            });
        });
    }

    /// <summary>
    /// Resubmits an already processed or completed job.
    /// </summary>
    /// <param name="jobId">The batch job ID.</param>
    /// <param name="submittedBy">The user that has resubmitted the batch job.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Resubmits an already processed or completed job.")]
    public void BatchJobResubmit(
          [ServiceParameter("JobId")]
          [ServiceRequired()]
          [Description("The batch job ID.")]
          string jobId,

          [ServiceParameter("SubmittedBy")]
          [ServiceRequired()]
          [Description("The user that has resubmitted the batch job.")]
          string submittedBy)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
        ExceptionUtils.CheckParamNotNull("SubmittedBy", submittedBy, true);

        var job = this.GetJobByUuid(jobId);
        var status = job.Status;

        // Inactive jobs are excluded here. They must go through BatchJobSubmit instead.
        if ((status != "Waiting")
            && (status != "Processing")
            && (status != "Completed"))
        {
            BatchHubEngineExceptionUtils.ThrowJobCannotResubmitDueToStatus(null, jobId, status);
        }

        RetryOnDeadlock(10, delegate ()
        {
            this.Repository.ExecuteTransaction(delegate ()
            {
                job.Status = "Waiting";
                // Completion, processing, scheduling and completed-on values are cleared, so the
                // rerun starts with no results left from the previous run.
                job.IsCompletionStatusAssigned = false;
                job.SubmittedBy = submittedBy;
                job.SubmittedOn = this.Repository.UpdateContext.Timestamp;
                job.IsProcessedByAssigned = false;
                job.IsScheduledOnAssigned = false;
                job.IsCompletedOnAssigned = false;

                // Add job to the queue
                var qsSubmitJob = new SubmitJobQuerySpecification();
                var parSubmitJob = (SubmitJobQuerySpecification.Parameters)qsSubmitJob.GetParameters();

                parSubmitJob.ObjectId = job.Id;

                this.Repository.ExecuteQuery(qsSubmitJob, parSubmitJob);

                // Create subordinate jobs that have been cascaded deleted
                this.InsertMissingDependencyRecords(job);
            });
        });
    }

    /// <summary>
    /// Deactivates a job.
    /// </summary>
    /// <param name="jobId">The batch job ID.</param>
    /// <param name="deactivatedBy">The user that has deactivated the batch job.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Deactivates a job.")]
    public void BatchJobDeactivate(
          [ServiceParameter("JobId")]
          [ServiceRequired()]
          [Description("The batch job ID.")]
          string jobId,

          [ServiceParameter("DeactivatedBy")]
          [ServiceRequired()]
          [Description("The user that has deactivated the batch job.")]
          string deactivatedBy)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("JobId", jobId, true);
        ExceptionUtils.CheckParamNotNull("DeactivatedBy", jobId, true);

        var job = this.GetJobByUuid(jobId);
        var status = job.Status;

        if (status != "Waiting"
            && (status != "Processing")
            && (status != "Completed"))
        {
            BatchHubEngineExceptionUtils.ThrowJobCannotDeactivateDueToStatus(null, jobId, status);
        }

        RetryOnDeadlock(10, delegate ()
        {
            this.Repository.ExecuteTransaction(delegate ()
            {
                // Deactivation resets the same run fields as resubmit. A later BatchJobSubmit then
                // starts the job fresh.
                job.Status = "Inactive";
                job.IsCompletionStatusAssigned = false;
                // SubmittedBy and SubmittedOn are reused to record who deactivated the job and
                // when.
                job.SubmittedBy = deactivatedBy;
                job.SubmittedOn = this.Repository.UpdateContext.Timestamp;
                job.IsProcessedByAssigned = false;
                job.IsScheduledOnAssigned = false;
                job.IsCompletedOnAssigned = false;

                // Remove job from the queue
                var qsDeactivateJob = new DeactivateJobQuerySpecification();
                var parDeactivateJob = (DeactivateJobQuerySpecification.Parameters)qsDeactivateJob.GetParameters();

                parDeactivateJob.ObjectId = job.Id;

                // The deactivate query takes the job out of the processing queue. Setting the
                // status alone does not remove it.
                this.Repository.ExecuteQuery(qsDeactivateJob, parDeactivateJob);

                // Create subordinate jobs that have been cascaded deleted
                this.InsertMissingDependencyRecords(job);
            });
        });

        // Trigger event
        ExtensibilityManager.TriggerEvent<IBatchJobDeactivatedEventImpl, BatchJobDeactivatedEventArgs>(() => new BatchJobDeactivatedEventArgs(this, job.Name));
    }

    /// <summary>
    /// Switches a job to another lane.
    /// </summary>
    /// <param name="jobId">The batch job ID.</param>
    /// <param name="lane">The new lane number.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Switches a job to another lane.")]
    public void BatchJobSwitchLane(
         [ServiceParameter("JobId")]
         [ServiceRequired()]
         [Description("The batch job ID.")]
         string jobId,

         [ServiceParameter("Lane")]
         [ServiceRequired()]
         [Description("The new lane number.")]
         Int64 lane)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

        // Argument checks
        if (lane < 0)
        {
            // The same lane rule applies as at creation: negative lanes are rejected.
            BatchHubEngineExceptionUtils.ThrowJobInvalidLane(null);
        }

        var job = this.GetJobByUuid(jobId);

        RetryOnDeadlock(10, delegate ()
        {
            this.Repository.ExecuteTransaction(delegate ()
            {
                // The lane is set on the object and written by the switch query. Both must carry
                // the same value.
                job.Lane = lane;

                var qsSwitchJobLane = new SwitchJobLaneQuerySpecification();
                var parSwitchJobLane = (SwitchJobLaneQuerySpecification.Parameters)qsSwitchJobLane.GetParameters();

                parSwitchJobLane.ObjectId = job.Id;
                // The lane comes from the argument, not from the job object, but both hold the
                // same value here.
                parSwitchJobLane.Lane = lane;

                this.Repository.ExecuteQuery(qsSwitchJobLane, parSwitchJobLane);
            });
        });
    }

    /// <summary>
    /// Reprioritizes a job.
    /// </summary>
    /// <param name="jobId">The batch job ID.</param>
    /// <param name="priority">The new batch job priority.</param>
    [ServiceMethod]
    [ServiceCategory("IceNet.BatchHub")]
    [ServiceCategory("IceNet.BatchHub.UI")]
    [Description("Reprioritizes a job.")]
    public void BatchJobReprioritize(
         [ServiceParameter("JobId")]
         [ServiceRequired()]
         [Description("The batch job ID.")]
         string jobId,

         [ServiceParameter("Priority")]
         [ServiceRequired()]
         [Description("The new batch job priority.")]
         BatchJobPriority priority)
    {
        // Buildin checks are not performed for [ServiceRequiredAttribute]
        ExceptionUtils.CheckParamNotNull("JobId", jobId, true);

        // The job is looked up before the retry loop, so an unknown ID fails without opening a
        // transaction.
        var job = this.GetJobByUuid(jobId);

        RetryOnDeadlock(10, delegate ()
        {
            this.Repository.ExecuteTransaction(delegate ()
            {
                // The priority is stored as the enum's integer value on the object and passed the
                // same way to the reprioritize query.
                job.Priority = (int)priority;

                var qsReprioritizeJob = new ReprioritizeJobQuerySpecification();
                var parReprioritizeJob = (ReprioritizeJobQuerySpecification.Parameters)qsReprioritizeJob.GetParameters();

                parReprioritizeJob.ObjectId = job.Id;
                parReprioritizeJob.Priority = (int)priority;

                this.Repository.ExecuteQuery(qsReprioritizeJob, parReprioritizeJob);
            });
        });
    }

    #endregion
}
