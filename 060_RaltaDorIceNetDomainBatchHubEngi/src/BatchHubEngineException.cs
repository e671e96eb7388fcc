/*
 * An exception for the BatchHub engine whose constructors all chain into the last one, which hands
 * the message, inner exception, error code and error values to IceNetException.
 */
using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine
{
    public class BatchHubEngineException : IceNetException
    {
        public BatchHubEngineException():this("Unexpected BatchHub error.")
        {
        }

        public BatchHubEngineException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Supplies error code 1000 and an empty error-value array.
        /// </summary>
        public BatchHubEngineException(string message, Exception inner) : this(message, inner, 1000)
        {
        }

        /// <summary>
        /// No inner exception is set.
        /// </summary>
        public BatchHubEngineException(string message, int errorCode, params string[] aErrorValues) : this(message, null, errorCode, aErrorValues)
        {
        }

        public BatchHubEngineException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner, errorCode, aErrorValues)
        {
        }
    }
}
