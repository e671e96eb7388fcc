/*
 * Marks a job data class with the worker type that executes it and the result type it produces.
 * JobWorkersRepository reads these to register workers and to build the formatter type lists.
 */
using System;

namespace RaltaDor.IceNet.Domain.Messaging
{
    /// <summary>
    /// Several instances are allowed, but the repository reads only the first one returned for a
    /// class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class JobWorkerImplAttribute : Attribute
    {
        public JobWorkerImplAttribute()
        {
        }

        public Type ResultType
        {
            get { return m_pResultType; }
            set { m_pResultType = value; }
        }

        public Type JobWorkerType
        {
            get { return m_pType; }
            set { m_pType = value; }
        }

        private Type m_pType;
        private Type m_pResultType;
    }
}
