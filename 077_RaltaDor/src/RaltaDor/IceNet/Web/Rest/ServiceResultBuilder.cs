/*
 * Builds the ServiceResult objects the REST layer returns, either a default success or a failure
 * with message, category, platform error data and a developer text. The two exception-based public
 * overloads end in the private CreateServiceResultFailed(Exception, string). The category-only
 * overload fills the fields itself and is the one path that logs the finished developer text.
 * BuildDeveloperDetails formats the fields already set, followed by either a full stack trace or a
 * notice that details are disabled, depending on the web configuration.
 */
using Newtonsoft.Json;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Text;

namespace RaltaDor.IceNet.Web.Rest
{
    public static class ServiceResultBuilder
    {
        #region Methods

        /// <summary />
        public static ServiceResult CreateServiceResultPassed()
        {
            // Relies on ServiceResult's field defaults: Success true, ErrorCategory None as the
            // enum's first value, and PlatformErrorCode -1.
            return new ServiceResult();
        }

        /// <summary />
        public static ServiceResult CreateServiceResultFailed(Exception ex)
        {
            return CreateServiceResultFailed(ex, ex.Message);
        }

        /// <summary />
        public static ServiceResult CreateServiceResultFailed(IDatabaseRepository pRepository, Exception ex)
        {
            // Starts from ex.Message and, only for an AuthorizationException, tries to replace it
            // with the message DatabaseUtils builds using the repository; if that lookup throws,
            // the error is logged and the original message is kept.
            var message = ex.Message;
            if (ex is AuthorizationException)
            {
                try
                {
                    var authorizationExceptionInfo = DatabaseUtils.GetAuthorizationExceptionInfo(pRepository, (AuthorizationException)ex);
                    message = authorizationExceptionInfo.Message;
                }
                catch (Exception xEx)
                {
                    ic_logger.Error("Error retrieving AuthorizationException info: " + xEx.Message, xEx);
                }
            }
            return CreateServiceResultFailed(ex, message);
        }

        /// <summary />
        public static ServiceResult CreateServiceResultFailed(ServiceErrorCategory ErrorCategory, string message)
        {
            // Without an exception, PlatformErrorCode stays -1, so the developer text shows only
            // the category and the message before the trace section.
            var serviceResult = new ServiceResult();
            serviceResult.Success = false;
            serviceResult.ErrorMessage = message;
            serviceResult.ErrorCategory = ErrorCategory;
            serviceResult.DeveloperDetails = BuildDeveloperDetails(serviceResult, null);
            ic_logger.Error(serviceResult.DeveloperDetails);
            return serviceResult;

        }
        /// <summary />
        private static ServiceResult CreateServiceResultFailed(Exception ex, string message)
        {
            var serviceResult = new ServiceResult();
            serviceResult.Success = false;
            serviceResult.ErrorMessage = message;

            // Checked in order: AuthenticationException first, then AuthorizationException; any
            // other type becomes Other.
            if (ex is AuthenticationException)
                serviceResult.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            else if (ex is AuthorizationException)
                serviceResult.ErrorCategory = ServiceErrorCategory.NotAuthorized;
            else
                serviceResult.ErrorCategory = ServiceErrorCategory.Other;

            // Only an IceNetException supplies platform data; otherwise the code stays -1, which
            // BuildDeveloperDetails reads as no code.
            if (ex is IceNetException)
            {
                var iceNetEx = (IceNetException)ex;
                serviceResult.PlatformErrorCode = iceNetEx.ErrorCode;
                serviceResult.PlatformErrorValues = iceNetEx.ErrorValues;
            }

            // Must come last, because the text is built from the fields set above.
            serviceResult.DeveloperDetails = BuildDeveloperDetails(serviceResult, ex);

            return serviceResult;
        }

        /// <summary />
        private static string BuildDeveloperDetails(ServiceResult serviceResult, Exception ex)
        {
            var result = new StringBuilder();
            result.AppendLine(serviceResult.ErrorMessage);

            result.AppendLine("------------------------------------------");
            result.AppendLine("[ServiceResult]");
            result.AppendLine("ErrorCategory:           " + serviceResult.ErrorCategory.ToString());
            // -1 means no platform code, so 0 and above are printed; for code 7 with values "a"
            // and "b", the lines are ErrorCode 7, ErrorValues[0] a and ErrorValues[1] b. Values
            // never appear without a code.
            if (serviceResult.PlatformErrorCode > -1)
            {
                result.AppendLine("ErrorCode:               " + serviceResult.PlatformErrorCode.ToString());
                if (serviceResult.PlatformErrorValues != null && serviceResult.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < serviceResult.PlatformErrorValues.Length; i++)
                    {
                        result.AppendLine("ErrorValues[" + i.ToString() + "]:          " + serviceResult.PlatformErrorValues[i]);
                    }
                }
            }
            result.AppendLine("ErrorMessage:            " + serviceResult.ErrorMessage);

            result.AppendLine("------------------------------------------");
            try
            {
                // Reading the setting and building the trace share this guard; if either throws,
                // the failure is logged and the text built so far is returned.
                if (XmlConfigBase<WebConfig>.Settings.Runtime.ErrorDetails)
                {
                    result.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
                }
                else
                {
                    result.AppendLine("=== " + WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
                }
            }
            catch (Exception ex2)
            {
                ic_logger.Error("Error creating developer details: " + ex2.Message, ex2);
            }



            return result.ToString();
        }
        #endregion Methods
        /// <summary />
        private static readonly ILogger ic_logger = LoggingUtils.GetLogger("ic.ws");
    }
}
