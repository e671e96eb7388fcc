/*
 * Result row holding one job object reference, which may be null.
 */
using RaltaDor.IceNet.Core.Model;
namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Queries
{
    public class QueueGetExpiredCompletedJobsQueryResult
    {
        public IObject? JobObject;
    }
}
