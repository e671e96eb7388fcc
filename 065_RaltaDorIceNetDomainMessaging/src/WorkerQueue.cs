/*
 * Worker side of the job queue. It takes job messages off the job queue and maps each to the
 * worker registered for its data type. Results are sent to the result queue, correlated with the
 * job's message ID, so ClientQueue.PollResult can find them. Like ClientQueue, it builds its own
 * JobWorkersRepository from the assemblies supplied by its static RequestImplAssemblies event,
 * which must have a handler before construction. Queue objects are opened per call through
 * ClientQueue.GetQueue.
 */
using System;
using System.Messaging;
using System.Reflection;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Messaging
{
    public class WorkerQueue<JobData, ResultData> 
        where ResultData : JobResult
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.mq");


        private JobWorkersRepository<JobData, ResultData> m_pJobWorkersRepository;
        internal string m_jobQueueName;
        internal string m_resultQueueName;
        /// <summary>
        /// MSMQ discards results left unread after this span, ten minutes by default.
        /// </summary>
        internal TimeSpan m_resultTimeToBeReceived = new TimeSpan(0, 10, 0);

        /// <summary>
        /// This event is separate from ClientQueue's and exists once per closed generic type, so
        /// both need a handler for each type pair used.
        /// </summary>
        public static event RequestImplAssembliesEventHandler RequestImplAssemblies;

        public WorkerQueue(string jobQueueName, string resultQueueName)
        {
            m_jobQueueName = jobQueueName;
            m_resultQueueName = resultQueueName;
            m_pJobWorkersRepository = CreateRepository();
        }

        /// <summary>
        /// A zero timeout selects the blocking Receive in the overload below, so this call waits
        /// until a job arrives.
        /// </summary>
        public Job<JobData> GetJob()
        {
            return GetJob(TimeSpan.FromTicks(0));
        }

        /// <summary>
        /// Receives and removes the next job message, so the job drops out of
        /// ClientQueue.GetPreviousJobs listings; Description is not filled in here. With a nonzero
        /// timeout, Receive throws a MessageQueueException with IOTimeout when no message arrives
        /// in time.
        /// </summary>
        public Job<JobData> GetJob(TimeSpan sTimeout)
        {
            s_pLog.DebugFormat("WorkerQueue.GetJob [Queue={0}]...", m_jobQueueName);
            var pMq = GetQueue(m_jobQueueName);
            var arTypes = m_pJobWorkersRepository.DefinedReportJobs;
            pMq.Formatter = new XmlMessageFormatter(arTypes);
            Message pMessage = null;
            if (sTimeout.Ticks == 0)
            {
                pMessage = pMq.Receive();
            }
            else
            {
                pMessage = pMq.Receive(sTimeout);
            }
            var reportRequest = (JobData)pMessage.Body;
            var sJob = new Job<JobData>();
            sJob.m_jobData = reportRequest;
            sJob.m_jobId = pMessage.Id;
            s_pLog.DebugFormat("...done [Job ID={0}]...", sJob.m_jobId);
            return sJob;
        }

        public TimeSpan ResultTimeToBeReceived
        {
            get { return m_resultTimeToBeReceived; }
            set { m_resultTimeToBeReceived = value; }
        }

        public void SendResult(String jobId, ResultData pResultData)
        {
            s_pLog.DebugFormat("WorkerQueue.SendResult [Queue={0}], [Job ID] ...", m_resultQueueName, jobId);
            
            var pMq = GetQueue(m_resultQueueName);
            var pMessage = new Message();
            pMessage.Recoverable = true;
            // The correlation ID ties the result to the job's message ID, and
            // ClientQueue.PollResult receives by this value.
            pMessage.CorrelationId = jobId;
            pMessage.TimeToBeReceived = m_resultTimeToBeReceived;

            pMessage.Label = "Report Job Result";

            pMessage.Body = pResultData;


            pMq.Send(pMessage);

            s_pLog.DebugFormat("...done...");
        }

        internal static MessageQueue GetQueue(string queuePath)
        {
            return ClientQueue<JobData, ResultData>.GetQueue(queuePath);
        }

        /// <summary>
        /// Returns the shared worker instance registered for the job data's runtime type; an
        /// unregistered type throws inside JobWorkersRepository.GetWorker.
        /// </summary>
        public JobWorker<JobData, ResultData> GetWorker(Job<JobData> pReportJob)
        {
            return
                m_pJobWorkersRepository.GetWorker(pReportJob, m_jobQueueName, m_resultQueueName);
        }

        internal static JobWorkersRepository<JobData, ResultData> CreateRepository()
        {
            return new JobWorkersRepository<JobData, ResultData>(GetAssemblies());
        }

        private static Assembly[] GetAssemblies()
        {
            if (RequestImplAssemblies == null)
            {
                throw new ApplicationException("Application error: RequestImplAssemblies callback must be set before new queue object is created.");
            }
            var pImplAssembliesEventArgs = new RequestImplAssembliesEventArgs();
            RequestImplAssemblies(typeof(WorkerQueue<JobData, ResultData>), pImplAssembliesEventArgs);
            return pImplAssembliesEventArgs.Assemblies;
        }
    }
}
