/*
 * Supplies the batch processing service with its MSMQ-based implementation, building a new
 * instance on every call.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    ///     Factory creating the IBatchProcessingServiceImpl implementation for batch processing using MSMQ.
    /// </summary>
    public class MsmqBatchProcessingServiceImplFactory : IBatchProcessingServiceImplFactory
    {
        public IBatchProcessingServiceImpl CreateImplementation(Lazy<IDatabaseRepository> pLazyRepository, string useName)
        {
            // Both arguments go unused here, so the returned instance receives nothing from the
            // caller.
            return new MsmqBatchProcessingServiceImpl();
        }
    }
}
