/*
 * Builds the JSON result object returned by service calls. ServiceResult carries the outcome, a
 * category, a message and an optional platform error code with values. ServiceResultBuilder fills
 * it for success or from an exception, mapping exception types to a category and assembling a
 * plain-text DeveloperDetails block. Every failure path ends in that same details step, which adds
 * a stack trace only when configuration allows it.
 */
using System.Text.Json.Serialization;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.AspNetCore.Rest
{
    
    /// <summary>
    /// JsonPropertyName fixes the wire names, so renaming members does not change the JSON. A new
    /// instance means success: Success true, ErrorCategory None (the enum's first member) and
    /// PlatformErrorCode -1.
    /// </summary>
    public class ServiceResult
	{
		private bool _Success = true;
		[JsonPropertyName("success")]
		public bool Success
		{
			get
			{
				return _Success;
			}
			set
			{
				this._Success = value;
			}
		}

		private ServiceErrorCategory _ErrorCategory;
		[JsonPropertyName("errorCategory")]
		public ServiceErrorCategory ErrorCategory
		{
			get
			{
				return this._ErrorCategory;
			}
			set
			{
				this._ErrorCategory = value;
			}
		}

		private String _ErrorMessage;
		[JsonPropertyName("errorMessage")]
		public String ErrorMessage
		{
			get
			{
				return this._ErrorMessage;
			}
			set
			{
				this._ErrorMessage = value;
			}
		}

		private String _DeveloperDetails;
		[JsonPropertyName("developerDetails")]
		public String DeveloperDetails
		{
			get
			{
				return this._DeveloperDetails;
			}
			set
			{
				this._DeveloperDetails = value;
			}
		}

		/// <summary>
		/// -1 means no platform code. BuildDeveloperDetails prints the code and values only when
		/// the code is above -1, so 0 counts as a real code.
		/// </summary>
		private int _PlatformErrorCode = -1;
		[JsonPropertyName("platformErrorCode")]
		public int PlatformErrorCode
		{
			get
			{
				return this._PlatformErrorCode;
			}
			set
			{
				this._PlatformErrorCode = value;
			}
		}

		private String[] _PlatformErrorValues;
		[JsonPropertyName("platformErrorValues")]
		public String[] PlatformErrorValues
		{
			get
			{
				return this._PlatformErrorValues;
			}
			set
			{
				this._PlatformErrorValues = value;
			}
		}
	}
	/// <summary>
	/// Serialized by name, e.g. "NotAuthorized", not as a number.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	public enum ServiceErrorCategory
	{
		None,
		NotAuthenticated,
		NotAuthorized,
		Other
	}
	public static class ServiceResultBuilder
	{
		private static readonly ILogger logger = LoggingUtils.GetLogger("ic.ws");

		public static ServiceResult CreateServiceResultPassed()
		{
			return new ServiceResult();
		}

		public static ServiceResult CreateServiceResultFailed(Exception ex)
		{
			return CreateServiceResultFailed(ex, ex.Message);
		}

        public static ServiceResult CreateServiceResultFailed(IDatabaseRepository pRepository, Exception ex)
        {
            return CreateServiceResultFailedInternal(pRepository, ex);
        }

		/// <summary>
		/// The only builder that logs, writing the assembled details to the error log. No exception
		/// is involved, so no platform code is set.
		/// </summary>
		public static ServiceResult CreateServiceResultFailed(ServiceErrorCategory ErrorCategory, String message)
		{
			var serviceRes = new ServiceResult();
			serviceRes.Success = false;
			serviceRes.ErrorMessage = message;
			serviceRes.ErrorCategory = ErrorCategory;
			serviceRes.DeveloperDetails = BuildDeveloperDetails(serviceRes, null);
			logger.Error(serviceRes.DeveloperDetails);
			return serviceRes;
		}

		/// <summary>
		/// For an AuthorizationException, the message is replaced with the one DatabaseUtils
		/// derives from the repository. If that lookup throws, the error is logged and the
		/// exception's own message is kept.
		/// </summary>
		private static ServiceResult CreateServiceResultFailedInternal(IDatabaseRepository rep, Exception ex)
		{
			String message = ex.Message;
			if (ex is AuthorizationException)
			{
				AuthorizationException authEx = (AuthorizationException)ex;
				try
				{
					AuthorizationExceptionInfo info = DatabaseUtils.GetAuthorizationExceptionInfo(rep, authEx);
					message = info.Message;
				}
				catch (Exception inner)
				{
					logger.Error("Error retrieving AuthorizationException info: " + inner.Message, inner);
				}
			}
			return CreateServiceResultFailed(ex, message);
		}

		/// <summary>
		/// Category tests run in order: AuthenticationException, then AuthorizationException, and
		/// anything else becomes Other. The code and values are copied only from an
		/// IceNetException.
		/// </summary>
		private static ServiceResult CreateServiceResultFailed(Exception finalException, String newMessage)
		{
			var serviceRes = new ServiceResult();
			serviceRes.Success = false;
			serviceRes.ErrorMessage = newMessage;
			if (finalException is AuthenticationException)
			{
				serviceRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
			}
			else if (finalException is AuthorizationException)
			{
				serviceRes.ErrorCategory = ServiceErrorCategory.NotAuthorized;
			}
			else
			{
				serviceRes.ErrorCategory = ServiceErrorCategory.Other;
			}
			if (finalException is IceNetException)
			{
				IceNetException ex = (IceNetException)finalException;
				serviceRes.PlatformErrorCode = ex.ErrorCode;
				serviceRes.PlatformErrorValues = ex.ErrorValues;
			}
			serviceRes.DeveloperDetails = BuildDeveloperDetails(serviceRes, finalException);
			return serviceRes;
		}

		/// <summary>
		/// Layout: message, separator, header, category, the optional code with indexed values, the
		/// message again, a separator, then either the stack trace or a notice. Example: code 12
		/// with values ["a","b"] adds "ErrorCode: 12", "ErrorValues[0]: a" and "ErrorValues[1]: b".
		/// </summary>
		private static String BuildDeveloperDetails(ServiceResult serviceRes, Exception finalException)
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendLine(serviceRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");
			sb.AppendLine("[ServiceResult]");
			sb.AppendLine("ErrorCategory:           " + serviceRes.ErrorCategory.ToString());
			if (serviceRes.PlatformErrorCode > -1)
			{
				sb.AppendLine("ErrorCode:               " + serviceRes.PlatformErrorCode.ToString());
				if (serviceRes.PlatformErrorValues != null && serviceRes.PlatformErrorValues.Length > 0)
				{
					for (int i = 0; i < serviceRes.PlatformErrorValues.Length; i++)
					{
						sb.AppendLine("ErrorValues[" + i.ToString() + "]:          " + serviceRes.PlatformErrorValues[i]);
					}
				}
			}
			sb.AppendLine("ErrorMessage:            " + serviceRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");
			try
			{
				// If reading the setting or building the trace throws, the failure is logged and
				// the text built so far is still returned.
				if (WebConfig.Settings.Runtime.ErrorDetails)
				{
					sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(finalException));
				}
				else
				{
					sb.AppendLine("=== " + WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
				}
			}
			catch (Exception inner)
			{
				logger.Error("Error creating developer details: " + inner.Message, inner);
			}
			return sb.ToString();
		}
	}
}
