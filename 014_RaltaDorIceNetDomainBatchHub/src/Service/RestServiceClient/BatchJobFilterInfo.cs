using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    public class BatchJobFilterInfo
    {
        /// <summary>
        /// Indicates whether the queue name property is used to filter batch jobs or not.
        /// If used only batch jobs with the specified queue name are selected.
        /// </summary>
        public bool FilterQueue { get; set; }

        /// <summary>
        /// The value that the queue name of the selected batch jobs must match.
        /// </summary>
        public string QueueName { get; set; }

        /// <summary>
        /// [PLANNED] Indicates whether the lane property is used to filter batch jobs or not.
        /// </summary>
        public bool FilterLane { get; set; }

        /// <summary>
        /// [PLANNED] The value that the lane of the selected batch jobs must match.
        /// If the BatchHub platform does not support the lane concept this parameter is ignored.
        /// </summary>
        public long Lane { get; set; }

        /// <summary>
        /// Indicates whether the Submitted By property of the batch jobs is used to filter them or not.
        /// If used only batch jobs with the specified Submitted By are selected.
        /// </summary>
        public bool FilterSubmittedBy { get; set; }

        /// <summary>
        /// The value that the submittedBy name of the selected batch jobs must match.
        /// </summary>
        public string SubmittedBy { get; set; }

        /// <summary>
        /// Indicates whether the SubmittedOn property is used to filter the batch jobs or not.
        /// </summary>
        public bool FilterSubmittedOn { get; set; }

        /// <summary>
        /// The type of constraint applied to filter the SubmittedOn field, e.g. "equals", "less than",
        /// "greater than", "within".
        /// </summary>
        public BatchJobFilterConstraintType SubmittedOnFilterType { get; set; }

        /// <summary>
        /// If the submittedOnFilterType constraint is neither "isNull" nor "isNotNull" this is the SubmittedOn time
        /// in GMT. If the constraint type is "within" then this is the lower limit of the time period in GMT.
        /// If the SubmittedOnFilterType is "isNull" or "isNotNull" then this parameter is ignored.
        /// If the SubmittedOnFilterType is "within" then this is the lower bound of the filter range in GMT.
        /// </summary>
        public System.DateTime SubmittedOn { get; set; }

        /// <summary>
        /// Only given if the SubmittedOnFilterType constraint is "within". This is the upper limit of the time period in GMT.
        /// If submittedOnFilterType constraint is not "within" this parameter should be left empty.
        /// </summary>
        public System.DateTime SubmittedOnUpper { get; set; }

        /// <summary>
        /// Indicates whether the processedBy filter property is used to filter batch jobs or not. If used only batch jobs are
        /// selected where the processed by property has a textual value equal to the specified value.
        /// </summary>
        public bool FilterProcessedBy { get; set; }

        /// <summary>
        /// Filter on this text value to select only batch jobs that have a process by attribute with this text value.
        /// </summary>
        public string ProcessedBy { get; set; }

        /// <summary>
        /// Indicates whether the scheduledOn filter property is used to filter batch jobs or not. If used only batch jobs are
        /// selected where the scheduled on property has a date/time value as defined by this filter property.
        /// </summary>
        public bool FilterScheduledOn { get; set; }

        /// <summary>
        /// The type of constraint applied to filter the ScheduledOn field, e.g. "equals", "less than",
        /// "greater than", "within".
        /// </summary>
        public BatchJobFilterConstraintType ScheduledOnFilterType { get; set; }

        /// <summary>
        /// If the filter type is neither "isNull" nor "isNotNull" this is the inclusive lower bound
        /// of the ScheduledOn date range. If the constraint type is "within" then this is the lower bound of the filter
        /// range in GMT. If the ScheduledOnFilterType is "isNull" or "isNotNull" then this parameter is ignored.
        /// </summary>
        public System.DateTime ScheduledOn { get; set; }

        /// <summary>
        /// Only given if the ScheduledOnFilterType constraint is "within". This is the upper bound of the ScheduledOn
        /// date range in GMT. If the ScheduledOnFilterType constraint is not "within" this parameter should be left empty.
        /// </summary>
        public System.DateTime ScheduledOnUpper { get; set; }

        /// <summary>
        /// Indicates whether the completedOn filter property is used to filter batch jobs or not. If used only batch jobs are
        /// selected where the completed on property has a date/time value as defined by this filter property.
        /// </summary>
        public bool FilterCompletedOn { get; set; }

        /// <summary>
        /// The type of constraint applied to filter the CompletedOn field, e.g. "equals", "less than",
        /// "greater than", "within".
        /// </summary>
        public BatchJobFilterConstraintType CompletedOnFilterType { get; set; }

        /// <summary>
        /// If the filter type is neither "isNull" nor "isNotNull" this is the inclusive lower bound
        /// of the CompletedOn date range. If the constraint type is "within" then this is the lower bound of the filter
        /// range in GMT. If the CompletedOnFilterType is "isNull" or "isNotNull" then this parameter is ignored.
        /// </summary>
        public System.DateTime CompletedOn { get; set; }

        /// <summary>
        /// Only given if the CompletedOnFilterType constraint is "within". This is the upper bound of the CompletedOn
        /// date range in GMT. If the CompletedOnFilterType constraint is not "within" this parameter should be left empty.
        /// </summary>
        public System.DateTime CompletedOnUpper { get; set; }

        /// <summary>
        /// Indicates whether the batchjob status filter property is used to filter batch jobs or not.
        /// If used only batch jobs with the specified status are selected.
        /// </summary>
        public bool FilterStatus { get; set; }

        /// <summary>
        /// Filter on this batch job status to select only batch jobs having this status
        /// in their status attribute.
        /// </summary>
        public BatchJobStatus Status { get; set; }

        /// <summary>
        /// Indicates whether the batchjob completion status filter property is used to filter batch jobs or not.
        /// If used only batch jobs with the specified completion status are selected.
        /// </summary>
        public bool FilterCompletionStatus { get; set; }

        /// <summary>
        /// Filter on this batch job completion status to select only batch jobs having this
        /// completion status in their completion status attribute.
        /// </summary>
        public BatchJobCompletionStatus CompletionStatus { get; set; }

        /// <summary>
        /// Indicates whether removal of expired jobs from results shall be forced.
        /// Expired jobs are those jobs being in status "InProcess" whose "ProcessingExpired" property is true.
        /// Normally, expired jobs will be removed by the platform and changed to "WaitProcessing" on every query operation automatically.
        /// But optionally, a manual cleanup can be forced by setting this property to true. This is done to remove
        /// the jobs from the query result which otherwise would be included because of the "InProcess" filter.
        /// </summary>
        public bool FilterProcessingExpired { get; set; }

        /// <summary>
        /// Indicates whether the Priority attribute of the job is used for filtering.
        /// </summary>
        public bool FilterPriority { get; set; }

        /// <summary>
        /// The type of constraint applied to filter the Priority attribute of the job.
        /// </summary>
        public BatchJobFilterConstraintType PriorityFilterType { get; set; }

        /// <summary>
        /// If the filter type is neither "isNull" nor "isNotNull" this is the inclusive lower bound
        /// of the attribute range. If the constraint type is "within" then this is the lower bound of the filter
        /// range. If the filter type is "isNull" or "isNotNull" then this parameter is ignored.
        /// </summary>
        public BatchJobPriority Priority { get; set; }

        /// <summary>
        /// Only given if the filter type is "within". This is the upper bound
        /// of the attribute range. If the constraint type is not "within" this parameter should be left empty.
        /// </summary>
        public BatchJobPriority PriorityUpper { get; set; }

        /// <summary>
        /// Indicates whether the platform will ignore jobs that depend on the job with the provided ID (its children);
        /// a filter option used to load results legibly in any BatchHub UI.
        /// </summary>
        public bool FilterDependenciesOf { get; set; }

        /// <summary>
        /// When FilterDependenciesOf is true, will filter out jobs in queries where the job named here
        /// is included in a job dependency (the children of that job).
        /// </summary>
        public string DependenciesOf { get; set; }

        /// <summary>
        /// Indicates whether platform will ignore jobs that the job with the provided ID is dependent on (its parents).
        /// </summary>
        public bool FilterDependingOn { get; set; }

        /// <summary>
        /// When FilterDependingOn is true, will filter out jobs in queries where the job named here
        /// is used as the basis of a job dependency (the parents of that job).
        /// </summary>
        public string DependingOn { get; set; }

        /// <summary>
        /// The collection of custom properties which must all be provided to qualify a BatchJob as
        /// passing the filter.
        /// </summary>
        public List<BatchJobFilterPropertyInfo> Properties { get; set; }
    }
}
