/*
 * Base for the classes that run one kind of job. The repository creates one instance per
 * registered job data type, and WorkerQueue.GetWorker returns the instance matching a job's data
 * type.
 */
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Messaging
{
    public abstract class JobWorker<JobData, ResultData> 
        where ResultData : JobResult
    {
        protected JobWorker()
        {
        }

        public abstract void ExecuteJob(WorkerQueue<JobData, ResultData> pQueue, IDatabaseRepository pRepository, Job<JobData> sJob);

        protected string JobQueue;
        protected string ResultQueue;
    }
}
