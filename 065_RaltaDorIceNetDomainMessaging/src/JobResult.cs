/*
 * Base type for job results carried back on the result queue: the job ID, a success flag and, on
 * failure, the error's class name, message and stack trace. State starts as true, and the wait
 * list shows the error fields only when it is false. XML serialization of the message body works
 * through the public parameterless constructor and the read/write properties.
 */
using System;

namespace RaltaDor.IceNet.Domain.Messaging
{
    public class JobResult
    {
        private string m_errorClassName;
        private string m_jobId;
        private string m_errorMessage;
        private string m_stackTrace;
        private Boolean m_state = true;

        public JobResult()
        {
        }

        public string JobId
        {
            get { return m_jobId; }
            set { m_jobId = value; }
        }

        public Boolean State
        {
            get { return m_state; }
            set { m_state = value;  }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value;}
        }

        public string ErrorClassName
        {
            get { return m_errorClassName; }
            set { m_errorClassName = value; }
        }

        public string StackTrace
        {
            get { return m_stackTrace; }
            set { m_stackTrace = value; }
        }
    }
}
