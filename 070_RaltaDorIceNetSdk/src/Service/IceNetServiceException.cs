using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Service
{
    /// <summary>
    /// Error of a service method (bad request parameters, missing required parameter ...), with
    /// the core's error code and values.
    /// </summary>
    public class IceNetServiceException : IceNetRuntimeException
    {
        public IceNetServiceException(string message, int errorCode, params string[] aErrorValues) : base(message, errorCode, aErrorValues) { }
    }
}
