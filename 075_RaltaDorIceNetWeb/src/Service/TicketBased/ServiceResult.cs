/*
 * Builds ServiceResult objects that report a service call's outcome to the caller. A new
 * ServiceResult already means success. The failure builders set Success to false, map the
 * exception type to an ErrorCategory, and copy the error code and values from an IceNetException.
 * They also attach a developer-details text. The repository overload first tries to replace an
 * authorization error's message with the one stored for the authorization profile, and keeps
 * ex.Message if that lookup fails. Only the category-and-message overload writes the details to
 * the shared logger.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Service.TicketBased
{
    /// <summary>
    /// Plain result object with public fields. Its defaults (Success true, PlatformErrorCode -1)
    /// describe a passed call with no platform error.
    /// </summary>
    public class ServiceResult
    {
        public bool Success = true;

        /// <summary>
        /// Platform specific error code. Only available if error was caused internal by IceNet.
        /// </summary>
        public int PlatformErrorCode = -1;

        /// <summary>
        /// Set by each failure builder; a passed result keeps the enum's default value.
        /// </summary>
        public ServiceErrorCategory ErrorCategory;

        public string ErrorMessage;

        public string DeveloperDetails;

        /// <summary>
        /// Filled only from an IceNetException; stays null otherwise, and BuildDeveloperDetails
        /// handles that null.
        /// </summary>
        public string[] PlatformErrorValues;
    }

    public static class ServiceResultBuilder
    {

        #region publics
        public static ServiceResult CreateServiceResultPassed()
        {
            return new ServiceResult();
        }

        /// <summary>
        /// Uses ex.Message as is, with no authorization-profile lookup, because no repository is
        /// available here.
        /// </summary>
        public static ServiceResult CreateServiceResultFailed(Exception ex)
        {
            string message = ex.Message;

            return CreateServiceResultFailed(ex, message);
        }

        public static ServiceResult CreateServiceResultFailed(IDatabaseRepository pRepository, Exception ex)
        {
            string message = ex.Message;
            // Only authorization failures get the profile lookup, and it must run before the
            // private builder because that builder takes the final message.
            if (ex is AuthorizationException)
            {
                try
                {
                    // replace the message with the one from the authorization profile (if any)
                    message = DatabaseUtils.GetAuthorizationExceptionInfo(pRepository, (AuthorizationException)ex).Message;
                }
                catch (Exception exInner)
                {
                    // The lookup error is logged and swallowed, so the caller still gets a result
                    // that carries the original ex.Message.
                    _logger.Error("Error retrieving AuthorizationException info: " + exInner.Message, exInner);
                }
            }

            return CreateServiceResultFailed(ex, message);
        }

        /// <summary>
        /// With no exception involved, PlatformErrorCode stays -1 and the details are built with a
        /// null exception. This is the only builder that also logs the details at error level.
        /// </summary>
        public static ServiceResult CreateServiceResultFailed(ServiceErrorCategory ErrorCategory, string message)
        {
            ServiceResult result = new ServiceResult();
            result.Success = false;
            result.ErrorMessage = message;
            result.ErrorCategory = ErrorCategory;

            result.DeveloperDetails = BuildDeveloperDetails(result, null);
            _logger.Error(result.DeveloperDetails);

            return result;
        }

        #endregion // publics

        #region privates

        /// <summary>
        /// One logger, named "ic.ws", shared by all builders in this class.
        /// </summary>
        private static readonly ILogger _logger =
            LoggingUtils.GetLogger("ic.ws");

        private static ServiceResult CreateServiceResultFailed(Exception ex, string message)
        {
            ServiceResult result = new ServiceResult();
            result.Success = false;
            result.ErrorMessage = message;

            // Authentication is tested before authorization; any other exception type falls into
            // the Other category.
            if (ex is AuthenticationException)
            {
                result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            }
            else if (ex is AuthorizationException)
            {
                result.ErrorCategory = ServiceErrorCategory.NotAuthorized;
            }
            else
            {
                result.ErrorCategory = ServiceErrorCategory.Other;
            }

            // This test is separate from the category chain, so an exception can get a category
            // and also a platform code and values.
            if (ex is IceNetException)
            {
                IceNetException exIceNet = (IceNetException)ex;

                result.PlatformErrorCode = exIceNet.ErrorCode;
                result.PlatformErrorValues = exIceNet.ErrorValues;
            }

            result.DeveloperDetails = BuildDeveloperDetails(result, ex);

            return result;
        }

        /// <summary>
        /// Builds a text block: the message, a separator, the labelled fields and a trailer. For
        /// example, code 12 with two values adds "ErrorCode: 12", then "ErrorValues[0]: …" and
        /// "ErrorValues[1]: …".
        /// </summary>
        private static string BuildDeveloperDetails(ServiceResult serviceResult, Exception ex)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(serviceResult.ErrorMessage);
            builder.AppendLine("------------------------------------------");
            builder.AppendLine("[ServiceResult]");

            builder.AppendLine("ErrorCategory:           " + serviceResult.ErrorCategory.ToString());
            // -1 is the "no platform error" marker; 0 and above are printed along with any values.
            if (serviceResult.PlatformErrorCode > -1)
            {
                builder.AppendLine("ErrorCode:               " + serviceResult.PlatformErrorCode.ToString());
                if (serviceResult.PlatformErrorValues != null && serviceResult.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < serviceResult.PlatformErrorValues.Length; ++i)
                    {
                        builder.AppendLine("ErrorValues[" + i.ToString() + "]:          " + serviceResult.PlatformErrorValues[i]);
                    }
                }
            }
            builder.AppendLine("ErrorMessage:            " + serviceResult.ErrorMessage);
            builder.AppendLine("------------------------------------------");

            // Any failure while reading config or building the stack trace is logged, and the text
            // built so far is returned without a trailer.
            try
            {
                // The runtime setting chooses between the full stack trace and a fixed notice that
                // error details are disabled.
                if (WebConfig.Settings.Runtime.ErrorDetails)
                {
                    builder.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
                }
                else
                {
                    builder.AppendLine("=== " + WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
                }
            }
            catch (Exception exInner)
            {
                _logger.Error("Error creating developer details: " + exInner.Message, exInner);
            }

            return builder.ToString();
        }

        #endregion // privates
    }
}
