using RaltaDor.IceNet.Core.Database;
using System;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Implementation
{
    /// <summary>
    /// Provides an interface for creation of a batch processing service implementation.
    /// </summary>
    public interface IBatchProcessingServiceImplFactory
    {
        /// <summary>
        /// Creates a new implementation instance.
        /// </summary>
        /// <param name="pLazyRepository">DataAccess delegate to use in case it is needed.</param>
        /// <param name="useName">Use name that refers to the configuration for the task to use.</param>
        /// <returns>Implementation to use.</returns>
        IBatchProcessingServiceImpl CreateImplementation(Lazy<IDatabaseRepository> pLazyRepository, string useName);
    }
}
