// Stand-in for EnyimMemcachedCore (Enyim.Caching), which no registry serves here: the operation results
// RaltaDor.IceNet.CommonCache.Memcached (005) reads.
using System;

namespace Enyim.Caching.Memcached.Results
{
    public interface IOperationResult
    {
        bool Success { get; }
        string Message { get; }
        Exception Exception { get; }
        /// <summary>1 where the key was not found (the binary protocol's code), else null.</summary>
        int? StatusCode { get; }
        IOperationResult InnerResult { get; }
    }

    public interface IStoreOperationResult : IOperationResult
    {
    }

    public interface IRemoveOperationResult : IOperationResult
    {
    }

    public interface IGetOperationResult : IOperationResult
    {
        object Value { get; }
    }

    internal class OperationResult : IStoreOperationResult, IRemoveOperationResult, IGetOperationResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
        public int? StatusCode { get; set; }
        public IOperationResult InnerResult { get; set; }
        public object Value { get; set; }
    }
}
