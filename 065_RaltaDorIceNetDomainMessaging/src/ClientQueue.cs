/*
 * Client side of a job queue over MSMQ. A job object is sent as a recoverable message to the job
 * queue, and the message ID the queue assigns becomes the job ID. The caller later polls the
 * result queue for a message whose correlation ID equals that ID. While it waits, the job queue
 * can be scanned without removing messages, to list the jobs queued up to and including the
 * caller's. Construction builds a JobWorkersRepository from the assemblies supplied by the
 * RequestImplAssemblies event, and its type lists tell the XML formatter which concrete job and
 * result types it may deserialize.
 */
using System;
using System.Collections.Generic;
using System.Messaging;
using System.Reflection;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Messaging
{
    public class ClientQueue<JobData, ResultData> 
        where ResultData : JobResult
    {
        private readonly static ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.mq");
        private string m_jobQueueName;
        private string m_resultQueueName;
        private JobWorkersRepository<JobData, ResultData> m_pJobWorkersRepository;

        /// <summary>
        /// Because this static event is declared in a generic class, each closed
        /// ClientQueue&lt;JobData, ResultData&gt; type has its own event. It needs a handler before
        /// the first constructor call, or GetAssemblies throws.
        /// </summary>
        public static event RequestImplAssembliesEventHandler RequestImplAssemblies;

        public ClientQueue(string jobQueueName, string resultQueueName)
        {
            m_jobQueueName = jobQueueName;
            m_resultQueueName = resultQueueName;
            m_pJobWorkersRepository = CreateRepository();
        }

        /// <summary>
        /// Sends pJobData as the message body and returns the ID the queue assigned on Send;
        /// PollResult and GetPreviousJobs expect that ID as jobId.
        /// </summary>
        public string CreateJob(JobData pJobData, String messageLabel)
        {
            s_pLog.DebugFormat("ClientQueue.CreateJob [Queue={0}], [Label={1}]...", m_jobQueueName, messageLabel);
            MessageQueue pMq = GetQueue(m_jobQueueName);
            Message pMessage = new Message();
            // Recoverable asks MSMQ to store the message on disk, so a queued job survives a
            // restart of the queue service.
            pMessage.Recoverable = true;
            pMessage.Label = messageLabel;

            pMessage.Body = pJobData;

            pMq.Send(pMessage);

            s_pLog.DebugFormat("...done [Message ID={0}].", pMessage.Id);
            return pMessage.Id;
        }


        /// <summary>
        /// Returns the result whose correlation ID equals jobId and removes it from the result
        /// queue, or returns null when none has arrived yet; a result can therefore be read only
        /// once.
        /// </summary>
        public ResultData PollResult(string jobId)
        {
            s_pLog.DebugFormat("ClientQueue.PollResult [Queue={0}], [Job ID={1}]...", m_resultQueueName, jobId);
            ResultData pResult = default(ResultData);
            MessageQueue pMq = GetQueue(m_resultQueueName);
            Type[] arTypes = m_pJobWorkersRepository.DefinedReportResults;
            // The formatter is given the concrete result types collected from
            // JobWorkerImplAttribute.ResultType; it cannot deserialize a result body of any other
            // type.
            pMq.Formatter = new XmlMessageFormatter(arTypes);
            try
            {
                // A zero timeout makes the call return or fail at once instead of waiting, so
                // callers have to poll repeatedly.
                Message pMessage = pMq.ReceiveByCorrelationId(jobId, new TimeSpan(0, 0, 0));
                pResult = (ResultData) pMessage.Body;
            }
            catch (MessageQueueException exception)
            {
                // IOTimeout here means no matching message, so it is swallowed and pResult stays
                // null; any other queue error is rethrown.
                if (MessageQueueErrorCode.IOTimeout != exception.MessageQueueErrorCode)
                {
                    throw;
                }
            }

            s_pLog.DebugFormat("...done.");
            return pResult;
        }

        /// <summary>
        /// Lists the jobs from the head of the job queue up to and including jobId, in queue order
        /// and without removing anything. For queue A, B, C and jobId B it returns A and B. If
        /// jobId is no longer queued, every queued job is returned, and an empty queue gives an
        /// empty list.
        /// </summary>
        public List<Job<JobData>> GetPreviousJobs(string jobId)
        {
            s_pLog.DebugFormat("ClientQueue.GetPreviousJobs [Queue={0}], [Job ID={1}]...", m_jobQueueName, jobId);
            var pMq = GetQueue(m_jobQueueName);
            var arTypes = m_pJobWorkersRepository.DefinedReportJobs;
            pMq.Formatter = new XmlMessageFormatter(arTypes);
            var arJobs = new List<Job<JobData>>();
            var messages = pMq.GetMessageEnumerator2();
            while (messages.MoveNext())
            {
                var pMessage = messages.Current;
                var reportRequest = (JobData) pMessage.Body;
                var sJob = new Job<JobData>();
                sJob.m_jobData = reportRequest;
                sJob.m_jobId = pMessage.Id;
                sJob.Description = pMessage.Label;

                if (pMessage.Id.Equals(jobId))
                {
                    arJobs.Add(sJob);
                    break;
                }

                arJobs.Add(sJob);
            }

            s_pLog.DebugFormat("...done.");
            return arJobs;
        }

        /// <summary>
        /// Opens a new MessageQueue object for the path on every call, so a formatter set on it
        /// applies only to that caller's operation; construction errors are logged and rethrown.
        /// </summary>
        internal static MessageQueue GetQueue(string queuePath)
        {
            MessageQueue pMq = null;
            try
            {
                pMq = new MessageQueue(queuePath);
            }
            catch (MessageQueueException exe)
            {
                s_pLog.Error(exe.Message, exe);
                throw;
            }

            return pMq;
        }

        internal static JobWorkersRepository<JobData, ResultData> CreateRepository()
        {
            return new JobWorkersRepository<JobData, ResultData>(GetAssemblies());
        }

        /// <summary>
        /// Asks the RequestImplAssemblies handler to fill in the assemblies to scan and returns
        /// whatever array the handler set.
        /// </summary>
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
