/*
 * Holds a queue configuration's id, name and description, plus optional settings for retention
 * periods, polling interval, processing duration, scheduling lock and timeslot time zone. Periods,
 * intervals and durations are held as strings. Each optional setting is paired with its own
 * Boolean Is...Assigned field, kept separate from the value itself.
 */
using System;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class QueueConfigAttributeSet
    {
        public String Id;
        public String Name;
        public String Description;
        public String? RetentionPeriod;
        public Boolean IsRetentionPeriodAssigned;
        public String? RetentionPeriodWarning;
        public Boolean IsRetentionPeriodWarningAssigned;
        public String? RetentionPeriodError;
        public Boolean IsRetentionPeriodErrorAssigned;
        public String? PollingInterval;
        public Boolean IsPollingIntervalAssigned;
        public String? ProcessingDuration;
        public Boolean IsProcessingDurationAssigned;
        public Boolean SchedulingLock;
        public Boolean IsSchedulingLockAssigned;
        public String? SchedulingTimeslotTimezone;
        public Boolean IsSchedulingTimeslotTimezoneAssigned;
    }
}
