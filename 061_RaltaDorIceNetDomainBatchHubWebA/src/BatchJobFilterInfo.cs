using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies a collection of filter rules that should be applied to seek for batch jobs.
    /// 
    /// All filters are optional and will only be used if actived explicitly. For instance, if `filterQueue` is set false,
    /// then `queueName` will be ignored.
    /// 
    /// The filters are connected with a logical AND. For instance, if `filterLane` and `filterProcessingExpired` are
    /// enabled, then the result set only contains jobs that have the expected lane and the processing has been expired as well.
    /// </summary>
    public class BatchJobFilterInfo
    {
        /// <summary>
        /// If true, the filter on the queue name is active.
        /// </summary>
        public bool filterQueue { get; set; }

        /// <summary>
        /// Jobs are restricted to the queue with this name.
        /// </summary>
        public string queueName { get; set; }

        /// <summary>
        /// If true, the filter on the job lane is active.
        /// </summary>
        public bool filterLane { get; set; }

        /// <summary>
        /// Jobs are restricted to the specified lane.
        /// </summary>
        public long lane { get; set; }

        /// <summary>
        /// If true, the filter on the submitter is active.
        /// </summary>
        public bool filterSubmittedBy { get; set; }

        /// <summary>
        /// Jobs are restricted to the job submitter with this name.
        /// </summary>
        public string submittedBy { get; set; }

        /// <summary>
        /// If true, the filter on the job submission date time is active.
        /// </summary>
        public bool filterSubmittedOn { get; set; }

        /// <summary>
        /// If `filterSubmittedOn` is enable, this property indicates how to interpreted `submittedOn` and
        /// `submittedOnUpper`.
        /// </summary>
        public BatchJobFilterConstraintType submittedOnFilterType { get; set; }

        /// <summary>
        /// If `filterSubmittedOn` is enabled, the restriction depends on `submittedOnFilterType`:
        /// 
        /// 1. ConstraintType.Equal and ConstraintType.NotEqual: Jobs must be submitted on the date
        /// specified by this member.
        /// 
        /// 2. ConstraintType.Less and ConstraintType.LessEqual: The date time when the jobs have been
        /// submitted must be lower than or equal to the specified value.
        /// 
        /// 3. ConstraintType.Greater and ConstraintType.GreaterEqual: The date time value of the jobs'
        /// submission must be greater than or equal to this member.
        /// 
        /// 4. ConstraintType.Between: The result set contains jobs that have been submitted within the
        /// range defined by `submittedOn` and `submittedOnUpper`. `submittedOnUpper` can be null to specify
        /// that any value greater than or equal to `submittedOn` is allowed as well.
        /// 
        /// 5. ConstraintType.Like is not allowed in this case. To determine the jobs that match this style,
        /// it uses `ConstraintType.Equal`.
        /// </summary>
        public DateTime submittedOn { get; set; }
        /// <summary>
        /// Upper bound for `submittedOn`. It is only read when `filterSubmittedOn` is true and
        /// `submittedOnFilterType` is Between; for every other constraint type this member is
        /// ignored. DateTime is a value type, so a client that omits this field in JSON gets
        /// DateTime.MinValue rather than null. Any "open upper end" handling must therefore treat
        /// that default as unset. Example: submittedOn 2 and submittedOnUpper 5 (same month)
        /// selects jobs submitted from the 2nd to the 5th.
        /// </summary>
        public DateTime submittedOnUpper { get; set; }

        /// <summary>
        /// If true, the filter on the name of the worker who processed the job is active.
        /// </summary>
        public bool filterProcessedBy { get; set; }

        /// <summary>
        /// Jobs are restricted to having been processed by the worker with this name.
        /// </summary>
        public string processedBy { get; set; }

        /// <summary>
        /// If true, the filter on the job scheduling date time is active.
        /// </summary>
        public bool filterScheduledOn { get; set; }

        /// <summary>
        /// If `filterScheduledOn` is enable, this property indicates how to interpreted `scheduledOn` and
        /// `scheduledOnUpper`.
        /// </summary>
        public BatchJobFilterConstraintType scheduledOnFilterType { get; set; }

        /// <summary>
        /// If `filterScheduledOn` is enabled, the restriction depends on `scheduledOnFilterType`:
        /// 
        /// 1. ConstraintType.Equal and ConstraintType.NotEqual: Jobs must be scheduled on the date
        ///  specified by this member.
        /// 
        /// 2. ConstraintType.Less and ConstraintType.LessEqual: The date time value when the jobs have been
        /// scheduled must be lower than or equal to the specified value.
        /// 
        /// 3. ConstraintType.Greater and ConstraintType.GreaterEqual: The date time value when the jobs
        /// have been scheduled must be greater than or equal to this member.
        /// 
        /// 4. ConstraintType.Between: The result set contains jobs that have been scheduled within the
        /// range defined by `scheduledOn` and `scheduledOnUpper`. `scheduledOnUpper` can be null to specify
        /// that any value greater than or equal to `scheduledOn` is allowed as well. `scheduledOn` must not
        /// be undefined.
        /// 
        /// 5. ConstraintType.Like is not allowed in this case. To determine the jobs that match this style,
        /// it uses `ConstraintType.Equal`.
        /// </summary>
        public DateTime scheduledOn { get; set; }
        /// <summary>
        /// Upper bound for `scheduledOn`. It is evaluated only when `filterScheduledOn` is true and
        /// `scheduledOnFilterType` is Between. As with the other DateTime bounds, an omitted JSON
        /// value becomes DateTime.MinValue, not null, because DateTime cannot hold null. A lower
        /// bound later than this upper bound describes an inverted range. Keep the pair in the same
        /// time basis as the job timestamps so that comparisons line up.
        /// </summary>
        public DateTime scheduledOnUpper { get; set; }

        /// <summary>
        /// If true, the filter on the job completion date time is active.
        /// </summary>
        public bool filterCompletedOn { get; set; }

        /// <summary>
        /// If `filterCompletedOn` is enable, this property indicates how to interpreted `completedOn` and
        /// `completedOnUpper`.
        /// </summary>
        public BatchJobFilterConstraintType completedOnFilterType { get; set; }

        /// <summary>
        /// If `filterCompletedOn` is enabled, the restriction depends on `completedOnFilterType`:
        /// 
        /// 1. ConstraintType.Equal and ConstraintType.NotEqual: Jobs must be completed on the date
        ///  specified by this member.
        /// 
        /// 2. ConstraintType.Less and ConstraintType.LessEqual: The date time when the jobs have been
        /// completed must be lower than or equal to the specified value.
        /// 
        /// 3. ConstraintType.Greater and ConstraintType.GreaterEqual: The date time value of the jobs'
        /// completion must be greater than or equal to this member.
        /// 
        /// 4. ConstraintType.Between: The result set contains jobs that have been completed within the
        /// range defined by `completedOn` and `completedOnUpper`. `completedOnUpper` can be null to specify
        /// that any value greater than or equal to `completedOn` is allowed as well. `completedOn` must not
        /// be undefined.
        /// 
        /// 5. ConstraintType.Like is not allowed in this case. To determine the jobs that match this style,
        /// it uses `ConstraintType.Equal`.
        /// </summary>
        public DateTime completedOn { get; set; }
        /// <summary>
        /// Upper bound for `completedOn`. It is used only when `filterCompletedOn` is true and
        /// `completedOnFilterType` is Between. If the field is left out of the request body,
        /// deserialization leaves DateTime.MinValue in it, because a DateTime never holds null.
        /// This field shares the same rules as the submitted and scheduled bounds, so a change to
        /// how one pair is read should be mirrored in the other two.
        /// </summary>
        public DateTime completedOnUpper { get; set; }

        /// <summary>
        /// If true, the filter on the job processing status is active.
        /// </summary>
        public bool filterStatus { get; set; }

        /// <summary>
        /// Jobs are restricted to the specified processing status.
        /// </summary>
        public BatchJobStatus status { get; set; }

        /// <summary>
        /// If true, the filter on the job completion status is active.
        /// </summary>
        public bool filterCompletionStatus { get; set; }

        /// <summary>
        /// Jobs are restricted to the specified completion status.
        /// </summary>
        public BatchJobCompletionStatus completionStatus { get; set; }

        /// <summary>
        /// If true, the filter on the processing status is active and `processingExpired` will be effective.
        /// </summary>
        public bool filterProcessingExpired { get; set; }

        /// <summary>
        /// If true, the filter on the job priorities is active.
        /// </summary>
        public bool filterPriority { get; set; }

        /// <summary>
        /// If `filterPriority` is enable, this property indicates how to interpreted `priority` and
        /// `priorityUpper`.
        /// </summary>
        public BatchJobFilterConstraintType priorityFilterType { get; set; }

        /// <summary>
        /// If `filterPriority` is enabled, the restriction depends on `priorityFilterType`:
        /// 
        /// 1. ConstraintType.Equal and ConstraintType.NotEqual: Jobs must have the priority
        ///  specified by this member.
        /// 
        /// 2. ConstraintType.Less and ConstraintType.LessEqual: Jobs must have a priority lower than or
        /// equal to the value priority.
        /// 
        /// 3. ConstraintType.Greater and ConstraintType.GreaterEqual: Jobs must have a priority
        /// greater than or equal to the value priority.
        /// 
        /// 4. ConstraintType.Between: The result set contains jobs that have priorities within the
        /// range defined by `priority` and `priorityUpper`. `priorityUpper` can be null to specify
        /// that any value greater or equal to `priority` is allowed as well. `priority` must not
        /// be undefined.
        /// 
        /// 5. ConstraintType.Like is not allowed in this case. To determine the jobs that match this style,
        /// it uses `ConstraintType.Equal`.
        /// </summary>
        public BatchJobPriority priority { get; set; }
        /// <summary>
        /// Upper bound for `priority`. It is only meaningful with `filterPriority` true and
        /// `priorityFilterType` Between. An omitted value becomes VeryLow, the enum member with
        /// value 0, because the enum is a value type and cannot be null. Since the priorities are
        /// ordered 0..4, Between Low and High covers Low, Normal and High, which are the values 1
        /// to 3.
        /// </summary>
        public BatchJobPriority priorityUpper { get; set; }

        /// <summary>
        /// If true, the filter on dependencies according to the job IDs `dependenciesOf` is active.
        /// </summary>
        public bool filterDependenciesOf { get; set; }

        /// <summary>
        /// If `filterDependenciesOf` is enabled, the result set contains jobs that depend on jobs with the IDs listed as comma
        /// separated values in this string.
        /// 
        /// Example: 7B7460300F8945DCA533F1350F60E02E,90E131DBAD9A4EA29A318A0FCE697F73
        /// 
        /// would result in a sql query that returns jobs being dependent on the jobs with the IDs supplied by the filter value.
        /// </summary>
        public string dependenciesOf { get; set; }

        /// <summary>
        /// If true, the filter on dependencies according to the job IDs `dependingOn` is active.
        /// </summary>
        public bool filterDependingOn { get; set; }

        /// <summary>
        /// If `filterDependingOn` is enabled, the result set contains jobs on which jobs with a job ID listed in this
        /// member depend on.
        /// </summary>
        public string dependingOn { get; set; }

        /// <summary>
        /// A list of property filters to restrict the job query to jobs containing attributes  that must
        /// fulfil the restrictions defined by `BatchJobFilterPropertyInfo`.
        /// </summary>
        public BatchJobFilterPropertyInfo[] properties { get; set; }
    }
}
