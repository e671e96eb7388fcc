/*
 * Holds one job as read back from a queue: the deserialized job data, the message ID used as job
 * ID, and a description taken from the label. The queue classes fill the internal fields directly,
 * so outside code can only read the ID and data.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Messaging
{
    public class Job<T>
    {
        internal string m_jobId;
        internal string m_description;
        internal T m_jobData;

        public string JobId
        {
            get { return m_jobId; }
        }

        public T JobData
        {
            get { return m_jobData; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

    }
}
