using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface
{
    // The client's copies of the engine's service types (008, RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service):
    // the typed queues convert between the two by casting the enums, so the values are the same.

    public enum JobPriority
    {
        /// <summary>
        /// Numbering matches the proxy's JobPriority, which lists the same names in the same order
        /// with implicit values 0 to 4.
        /// </summary>
        VeryLow = 0,
        Low = 1,
        Normal = 2,
        High = 3,
        VeryHigh = 4
    }

    public enum JobStatus
    {
        /// <summary>
        /// Waiting is 0 here but 1 in JobResultStatus, which puts NotAvailable first, so these two
        /// enums cannot be cast into each other by value.
        /// </summary>
        Waiting = 0,
        Processing = 1,
        Completed = 2
    }

    public enum JobResultStatus
    {
        NotAvailable = 0,
        Waiting = 1,
        Processing = 2,
        Completed = 3
    }

    public enum JobCompletionStatus
    {
        /// <summary>
        /// Success is 0, so a new JobResult or JobStatusInfo reads as Success until the field is
        /// set.
        /// </summary>
        Success = 0,
        Warning = 1,
        Error = 2
    }

    public class JobDefinition
    {
        public string Id { get; set; }
        public JobPriority Priority { get; set; }
        public string ApplicationReference { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Description { get; set; }
        public string SerializedData { get; set; }
    }

    public class JobResult
    {
        public string Id { get; set; }
        public JobCompletionStatus CompletionStatus { get; set; }
        public string ApplicationReference { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Description { get; set; }
        public string SerializedData { get; set; }
    }

    public class JobStatusInfo
    {
        public string Id { get; set; }
        public JobStatus Status { get; set; }
        public JobCompletionStatus CompletionStatus { get; set; }
        public JobPriority Priority { get; set; }
        public string ApplicationReference { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Description { get; set; }
    }

    public class JobProperties
    {
        public string Id { get; set; }
        /// <summary>
        /// Starts null; the proxy carries the same entries as an array of
        /// KeyValuePair_String_String.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
    }
}
