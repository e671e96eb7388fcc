using System;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Errors of the SDK application base, raised through the core's coded errors.
    /// </summary>
    internal static class IceNetErrors
    {
        public static void ThrowApplicationError(Exception innerException, string message)
        {
            ExceptionHelper.ThrowRuntimeError1001(innerException, message);
        }

        /// <summary>
        /// Code 4505: no RequestVaultProtocol handler registered.
        /// </summary>
        public static void ThrowVaultProtocolMissing(Exception innerException)
        {
            ExceptionHelper.ThrowDatabaseError4505(innerException);
        }
    }
}
