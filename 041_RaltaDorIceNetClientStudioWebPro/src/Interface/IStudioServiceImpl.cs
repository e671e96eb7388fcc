using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
{
    /// <summary>
    /// Implementation contract that adds read-only access scopes on top of the service calls.
    /// </summary>
    public interface IStudioServiceImpl : IStudioService
    {
        /// <summary>
        /// starts a transaction
        /// only for readonly operations
        /// use within a using statement
        /// </summary>
        /// <returns>the transaction object</returns>
        IDisposable BeginAccess();
    }
}
