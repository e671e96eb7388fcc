/*
 * Holds one row of a queue configuration listing, with the interval and retention values kept as
 * strings and a scheduling lock flag.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class QueueConfigsListQueryResult
    {
        public string Name;
        public string PollingInterval;
        public string RetentionPeriod;
        public string RetentionPeriodWarning;
        public string RetentionPeriodError;
        public bool SchedulingLock;
    }
}
