using System;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Service
{
    /// <summary>
    /// Failures of the ticket checks of the SOAP service bases: each method logs the failure and throws the
    /// coded core exception for it, so the calling web method ends there (<see cref="TicketBased.ServiceResultBuilder"/>
    /// turns these exceptions into a failed ServiceResult where a method catches them).
    /// </summary>
    public static class ResultBuilder
    {
        private static readonly ILogger _log = LoggingUtils.GetLogger("ic.ws");

        /// <summary>
        /// The ticket could not be read or verified: code 4400, an AuthenticationException.
        /// </summary>
        public static void CreateAuthenticationFailedExceptionAndLog(Exception innerException)
        {
            _log.Info("Authentication failed: " + (innerException != null ? innerException.Message : "no ticket"));
            ExceptionHelper.ThrowAuthenticationError4400(innerException);
        }

        /// <summary>
        /// The ticket is valid but expired: code 4401, an AuthenticationException naming the user and the expiry.
        /// </summary>
        public static void CreateTicketExpiredExceptionAndLog(Exception innerException, string userName, DateTime expirationUtc)
        {
            _log.Info("Authentication ticket of user [" + userName + "] expired at [UTC=" + DateTimeUtils.SerializeUtc(expirationUtc) + "].");
            ExceptionHelper.ThrowAuthenticationError4401(innerException, userName, expirationUtc);
        }

        /// <summary>
        /// A fault of the service itself (for example a wrong configuration value): code 1001.
        /// </summary>
        public static void CreateTechnicalExceptionAndLog(Exception innerException, string message)
        {
            _log.Error(message, innerException);
            ExceptionHelper.ThrowRuntimeError1001(innerException, message);
        }
    }
}
