/*
 * Plain data holder for a job record with public fields and no behavior. Every field after
 * Description is paired with a bool flag named Is...Assigned.
 */
using System;
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class JobAttributeSet
    {
        #region Business/BusinessObjects/Job
        
        public string       Id;
        public string       Name;
        public string       Description;
        public long         Lane;
        public bool         IsLaneAssigned;
        public long         Priority;
        public bool         IsPriorityAssigned;
        public string       Status;
        public bool         IsStatusAssigned;
        public string       CompletionStatus;
        public bool         IsCompletionStatusAssigned;
        public string       SubmittedBy;
        public bool         IsSubmittedByAssigned;
        /// <summary>
        /// SubmittedOn, ScheduledOn and CompletedOn are DateTime structs, and Lane and Priority are
        /// longs, so an unset field reads as its default value; only the companion flag can tell it
        /// apart from an explicit one.
        /// </summary>
        public DateTime     SubmittedOn;
        public bool         IsSubmittedOnAssigned;
        public DateTime     ScheduledOn;
        public bool         IsScheduledOnAssigned;
        public string       ProcessedBy;
        public bool         IsProcessedByAssigned;
        public DateTime     CompletedOn;
        public bool         IsCompletedOnAssigned;

        #endregion
    }
}
