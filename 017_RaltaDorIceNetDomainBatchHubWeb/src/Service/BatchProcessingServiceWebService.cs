/*
 * Exposes batch job queue operations as SOAP web methods, each of which wraps a call to a core
 * BatchProcessingService. Each batch method logs its request and checks and renews the caller's
 * ticket. It then attaches this instance's infrastructure and authorization providers to a fresh
 * core service, converts SOAP types to core types through the nested Convert class, calls the core
 * and converts the results back. Exceptions raised inside that sequence are caught and turned into
 * a ServiceResult carrying an error category, a message and developer details, so they do not
 * propagate to the caller. Login issues the ticket that the other methods take as AuthTicket and
 * return, possibly renewed, as AuthTicketUpdate.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// SOAP endpoint class that inherits ticket handling, the user name, the repository and the
	/// transaction scope from TicketBasedWebService. It passes itself to InfrastructureProvider so
	/// that the core service works in the same context as the current call.
	/// </summary>
	[System.Web.Services.WebService(Namespace = "http://services.example/batch/5.0")]
	[System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
	public class BatchProcessingServiceWebService : TicketBasedWebService
	{
		#region Constants / Types

		/// <summary>
		/// Static logger shared by all instances and by the static CreateDeveloperDetails. The
		/// helpers below write call traces through it at debug level and exceptions at info level.
		/// </summary>
		protected static readonly Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bp.sv");

		/// <summary>
		/// Selects the prefix that LogMethodParams writes before each name/value pair, so request
		/// lines and response lines can be told apart in the log.
		/// </summary>
		public enum MethodParametersType
		{
			Request,
			Response,
		}

		#endregion

		#region Logging

		/// <summary>
		/// Single funnel for the call tracing in this class; every header, parameter and result
		/// line goes through it at debug level.
		/// </summary>
		public void LogMessage(string msg)
		{
			s_pLog.Debug(msg);
		}

		/// <summary>
		/// Writes the first trace line of a web method call; each web method calls it before
		/// logging its parameters.
		/// </summary>
		public void LogMethodHeader(string method)
		{
			LogMessage("Service call (WS): " + method);
		}

		/// <summary>
		/// Expects aParams as alternating name and value strings: index 0 is a name, index 1 its
		/// value, index 2 the next name, and so on.
		/// </summary>
		public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			// A null or empty array logs nothing. Methods with no outputs rely on this when they
			// pass only the Response type.
			if (aParams == null || aParams.Length == 0)
				return;
			
			// Runs Length / 2 times, so an odd trailing entry is dropped; for example, five
			// strings give two lines and the fifth string is never logged.
			for (int i = 0; i < (aParams.Length / 2); i++)
			{
				// Pair i sits in slots 2i and 2i+1; for i = 1 that is aParams[2] as the name and
				// aParams[3] as the value.
				string name = aParams[i * 2];
				string value = aParams[i * 2 + 1];
				if (parametersType == MethodParametersType.Request)
				{
					// {0,-20} left-aligns the name in a 20-character field so the values line up;
					// a longer name is not cut but pushes its value to the right.
					LogMessage(String.Format("\tRequest:  {0,-20} = {1}", name, value));
				}
				else
				{
					LogMessage(String.Format("\tResponse: {0,-20} = {1}", name, value));
				}
			}
		}

		/// <summary>
		/// On success this writes a single line. On failure it writes the category, message,
		/// platform error code, platform error values and developer details, one line each. Success
		/// is read directly, so the result must not be null.
		/// </summary>
		public void LogServiceResult(ServiceResult result)
		{
			if (result.Success)
			{
				LogMessage("\tResult: Success");
			}
			else
			{
				LogMessage("\tResult: Error");
				LogMessage("\tErrorCategory: "+result.ErrorCategory);
				LogMessage("\tErrorMessage: " + result.ErrorMessage);
				LogMessage("\tPlatformErrorCode: "+result.PlatformErrorCode);
				LogMessage("\tPlatformErrorValues: "+result.PlatformErrorValues);
				LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
			}
		}

		/// <summary>
		/// Logs at info level with the exception object attached, so the stack trace reaches the
		/// log, tagged with the web method name that the caller passes.
		/// </summary>
		public void LogException(string methodName, Exception ex)
		{
			s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
		}

		#endregion

		/// <summary>
		/// Handler for the core service's infrastructure request. It returns a new
		/// InfrastructureProvider bound to this instance, so the core reads the user, repository
		/// and transaction scope of the current call.
		/// </summary>
		private void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
		{
			e.InfrastructureProvider = new InfrastructureProvider(this);
		}

		/// <summary>
		/// Handler for the core service's authorization request. The provider it creates holds no
		/// state and forwards every check to AuthorizationCache.
		/// </summary>
		private void RequestAuthorizationProvider(object sender, RequestAuthorizationProviderEventArgs e)
		{
			e.AuthorizationProvider = new AuthorizationProvider();
		}

		#region Service Functions (TicketBasedWebService)

		/// <summary>
		/// Validates user and password and, on success, returns a new ticket in authTicket. The
		/// ticket's expiry is the current UTC time plus the configured authentication timeout in
		/// minutes; with a timeout of 20, a login made now yields a ticket that expires 20 minutes
		/// later. Rejected credentials and thrown exceptions both return a failed ServiceResult.
		/// </summary>
		[System.Web.Services.WebMethod]
		public override ServiceResult Login(
			[System.Xml.Serialization.XmlElement("User")] string user,
			[System.Xml.Serialization.XmlElement("Password")] string password,
			[System.Xml.Serialization.XmlElement("AuthTicket")] out string authTicket)
		{
			// Assigned first so the out parameter holds an empty string on every early return; C#
			// requires an out parameter to be set on all paths.
			authTicket = "";

			LogMethodHeader("Login");
			// Only the user name goes into the trace; the password is not logged.
			LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");

			// Stays null until one of the three exit paths assigns it.
			ServiceResult result = null;
			try
			{
				// Authentication
				RaltaDor.IceNet.Core.Database.IDatabaseRepository repository = IceNetHttpApplication.Current.CreateRepository("Administrator");

				// Filled by ValidateAuthentication. Only its failure use is visible here, where it
				// becomes ErrorMessage; on success this method does not read it.
				string personId;
				// A false result returns at once with NotAuthenticated, leaving authTicket empty.
				// The result is built by hand rather than through CreateServiceResultFailed
				// because no exception exists, so it carries no developer details and no platform
				// code.
				if (!UserManagement.UserManagementUtils.ValidateAuthentication(repository, user, password, out personId))
				{
					result = new ServiceResult();
					result.Success = false;
					result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
					result.ErrorMessage = personId; // is the error message coming from the authentication process

					LogServiceResult(result);
					return result;
				}

				// Authentication Ticket
				authTicket = TicketBasedWebService.CreateTicket(user,
					DateTime.UtcNow.AddMinutes(Sdk.Implementation.XmlConfigBase<RaltaDor.IceNet.Web.WebConfig>.Settings.Service.AuthenticationTimeout),
					"");
			}
			catch (Exception ex)
			{
				// Catches any exception from repository creation, validation, reading the
				// configuration or ticket creation. authTicket is still the empty string here,
				// because it is assigned only after CreateTicket returns.
				LogException("Login", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}

			// Reached only after the ticket exists. The success result does not hold the ticket
			// itself; the ticket goes back through the out parameter.
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			return result;
		}

		#endregion

		#region ServiceResult Methods

		/// <summary>
		/// Creates a ServiceResult with its default field values and sets nothing. Success is
		/// whatever the type's defaults report, whereas the failure path sets Success to false
		/// explicitly.
		/// </summary>
		private ServiceResult CreateServiceResultPassed()
		{
			return new ServiceResult();
		}

		/// <summary>
		/// Maps an exception to a failed ServiceResult. The category is chosen by exception type:
		/// authentication maps to NotAuthenticated, authorization to NotAuthorized and anything
		/// else to Other. Platform error data is added separately, and the developer details are
		/// built last because CreateDeveloperDetails reads ErrorMessage, ErrorCategory and
		/// PlatformErrorCode, which must already hold their final values.
		/// </summary>
		private ServiceResult CreateServiceResultFailed(Exception ex)
		{
			ServiceResult sRes = new ServiceResult();
			sRes.Success = false;
			// Starts with the raw exception message. Only the authorization branch may replace it,
			// and if that lookup fails this value is kept.
			sRes.ErrorMessage = ex.Message;

			// The type tests form one else-if chain, so an exception that matches the
			// authentication test is never examined as an authorization exception.
			if (ex is Core.Database.AuthenticationException)
			{
				sRes.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
			}
			else if (ex is RaltaDor.IceNet.Core.Database.AuthorizationException)
			{
				sRes.ErrorCategory = ServiceErrorCategory.NotAuthorized;
				// The lookup is guarded so that a failure while enriching the message cannot
				// replace the original error. Such a failure is logged at error level, and
				// ErrorMessage keeps ex.Message.
				try
				{
					// Asks DatabaseUtils for details about the authorization exception, using the
					// application's current repository, and keeps only the Message of the object
					// it returns.
					sRes.ErrorMessage = RaltaDor.IceNet.Sdk.Utils.DatabaseUtils.GetAuthorizationExceptionInfo(
						IceNetHttpApplication.Current.Repository, (RaltaDor.IceNet.Core.Database.AuthorizationException)ex).Message;
				}
				catch (Exception infoEx)
				{
					s_pLog.Error("Error retrieving AuthorizationException info: " + infoEx.Message, infoEx);
				}
			}
			else
			{
				// Any exception type not matched above lands here, including the ArgumentException
				// thrown by the Convert switches.
				sRes.ErrorCategory = ServiceErrorCategory.Other;
			}

			// Checked outside the category chain, so an exception can receive a category above and
			// also carry a platform error code and values here. For any other exception type,
			// those two fields keep their defaults.
			if (ex is RaltaDor.IceNet.Core.Runtime.IceNetException)
			{
				RaltaDor.IceNet.Core.Runtime.IceNetException coreEx = (RaltaDor.IceNet.Core.Runtime.IceNetException)ex;
				sRes.PlatformErrorCode = coreEx.ErrorCode;
				sRes.PlatformErrorValues = coreEx.ErrorValues;
			}

			// more information for developers:
			sRes.DeveloperDetails = CreateDeveloperDetails(sRes, ex);

			return sRes;
		}

		/// <summary>
		/// Builds a multi-line text: the error message, then a block between separators that
		/// repeats the category, platform code and message, then either the full stack trace or a
		/// notice that error details are switched off. It is static and touches only its arguments
		/// and configuration.
		/// </summary>
		private static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(sRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");
			sb.AppendLine("[ServiceResult]");
			sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());
			// A negative platform code is left out of the block; for example, 0 or 12 is printed
			// but -1 is not.
			if (sRes.PlatformErrorCode > -1)
				sb.AppendLine("PlatformErrorCode:       " + sRes.PlatformErrorCode.ToString());
			sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");

			// Reading the configuration or building the stack trace can throw. The catch logs that
			// error, and the summary already built is still returned.
			try
			{
                // The Runtime.ErrorDetails setting in the web configuration decides whether
                // callers receive the complete exception trace in DeveloperDetails.
                if (Sdk.Implementation.XmlConfigBase<RaltaDor.IceNet.Web.WebConfig>.Settings.Runtime.ErrorDetails)
				{
					// fülle weitere Informationen bei Ausnahmen ein
					sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
				}
				else
				{
					// Instead of the trace, writes a notice text from WebTexts framed by ===
					// markers.
					sb.AppendLine("=== " + WebTexts.ErrorDetailsDisabledByConfiguration + " ===");
				}
			}
			catch (Exception infoEx)
			{
				s_pLog.Error("Error creating developer details: " + infoEx.Message, infoEx);
			}

			return sb.ToString();
		}

		#endregion

		#region Core.Service Functions (BatchProcessingService)

		/// <summary>
		/// Appends logMessage to the log of job jobID in queue queueName. Like every batch method
		/// below, it returns a ServiceResult and passes a possibly renewed ticket back in
		/// authTicketUpdate. It has no other output, so its response trace is empty.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Appends a message to the log of a queued job.")]
		public ServiceResult BatchProcessingAppendJobLog(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("LogMessage")] string logMessage,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingAppendJobLog");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]",
				"logMessage", "[" + logMessage + "]");

			ServiceResult result = null;
			// Set before the try for two reasons. The caller gets its own ticket back if the call
			// fails before a new one is written, and the out parameter is definitely assigned on
			// the catch path.
			authTicketUpdate = authTicket;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				// A new core service is created for each call, and both handlers are attached
				// before the core method runs, so any provider the core asks for belongs to this
				// call's web service instance. The ticket check just above runs inside the try, so
				// a rejected ticket becomes a failed ServiceResult instead of an unhandled fault.
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;
				string core__logMessage;

				// The string converters return their input unchanged; the calls route every
				// parameter through a single mapping point between SOAP and core types.
				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);
				core__logMessage = Convert.ToCore_String(logMessage);

				// call Core method
				svc.BatchProcessingAppendJobLog(core__queueName, core__jobID, core__logMessage);
			}
			catch (Exception ex)
			{
				// Handles failures from the ticket check, the conversion and the core call alike.
				// The caller gets a failed ServiceResult, and the response trace is skipped.
				LogException("BatchProcessingAppendJobLog", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// There are no output pairs, so this call writes nothing.
			LogMethodParams(MethodParametersType.Response);

			return result;
		}

		/// <summary>
		/// Asks the core to delete job jobID from queueName, passing the expected jobStatus along.
		/// deleteSuccess is the core method's boolean return value.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Deletes a batch job. If the provided JobID argument matches but the JobStatus is different, the job is not deleted.")]
		public ServiceResult BatchProcessingDeleteJob(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("JobStatus")] JobStatus jobStatus,
			[System.Xml.Serialization.XmlElement("DeleteSuccess")] out bool deleteSuccess,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingDeleteJob");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]",
				"jobStatus", "[" + jobStatus.ToString() + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			// Stays false on every failure path, so a failed call never reports a deletion.
			deleteSuccess = false;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus core__jobStatus;

				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);
				// A jobStatus outside Waiting, Processing and Completed makes ToCore_JobStatus
				// throw ArgumentException. The catch turns that into a failure with category Other
				// before the core is called.
				core__jobStatus = Convert.ToCore_JobStatus(jobStatus);

				// call Core method
				deleteSuccess = svc.BatchProcessingDeleteJob(core__queueName, core__jobID, core__jobStatus);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingDeleteJob", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// Logs the boolean outcome only on the success path.
			LogMethodParams(MethodParametersType.Response, "deleteSuccess", "[" + deleteSuccess.ToString() + "]");

			return result;
		}

		/// <summary>
		/// Reads the properties of several jobs at once and returns one JobProperties entry per
		/// element of the converted core result.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Gets properties from a set of queued jobs.")]
		public ServiceResult BatchProcessingGetJobProperties(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobIDs")] string[] jobIDs,
			[System.Xml.Serialization.XmlElement("JobProperties")] out JobProperties[] jobProperties,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingGetJobProperties");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobIDs", "<Array, " + (jobIDs == null ? "null" : "Length=" + jobIDs.Length) + ">");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			// jobProperties stays null if the call fails.
			jobProperties = null;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string[] core__jobIDs;

				core__queueName = Convert.ToCore_String(queueName);
				// A null jobIDs becomes an empty array here, so the core never receives null; a
				// non-null array is passed on as the same instance.
				core__jobIDs = Convert.ToCore_Array_String(jobIDs);

				// call Core method
				jobProperties = Convert.ToWS_Array_JobProperties(svc.BatchProcessingGetJobProperties(core__queueName, core__jobIDs));
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingGetJobProperties", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// On success, jobProperties comes from ToWS_Array_JobProperties, which returns an
			// empty array for a null core result, so the trace then reads Length=0.
			LogMethodParams(MethodParametersType.Response, "jobProperties", "<Array, " + (jobProperties == null ? "null" : "Length=" + jobProperties.Length) + ">");

			return result;
		}

		/// <summary>
		/// Passes maxResults to the core and returns the converted job definitions together with
		/// jobCount. jobCount is the core method's return value and is not derived from the array
		/// length.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Receives the waiting batch jobs of a queue.")]
		public ServiceResult BatchProcessingGetJobQueue(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("MaxResults")] int maxResults,
			[System.Xml.Serialization.XmlElement("JobDefinitions")] out JobDefinition[] jobDefinitions,
			[System.Xml.Serialization.XmlElement("JobCount")] out int jobCount,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingGetJobQueue");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"maxResults", "[" + maxResults.ToString() + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			jobDefinitions = null;
			// On failure the caller gets no definitions and a count of 0, unless the core call had
			// already returned when a later step failed.
			jobCount = 0;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				int core__maxResults;

				core__queueName = Convert.ToCore_String(queueName);
				core__maxResults = Convert.ToCore_Int32(maxResults);

				// call Core method
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition[] core__jobDefinitions;
				// The core fills core__jobDefinitions through its out argument and returns the
				// count; the array is converted only after the call returns.
				jobCount = svc.BatchProcessingGetJobQueue(core__queueName, core__maxResults, out core__jobDefinitions);

				// A null core array becomes an empty SOAP array, and null entries stay null.
				jobDefinitions = Convert.ToWS_Array_JobDefinition(core__jobDefinitions);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingGetJobQueue", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length) + ">",
				"jobCount", "[" + jobCount.ToString() + "]");

			return result;
		}

		/// <summary>
		/// Follows the same flow as BatchProcessingGetJobQueue. Here the core returns JobStatusInfo
		/// entries, which are exposed under the output name JobDefinitions, and the count comes
		/// back as resultCount.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Receives the completed job results of a queue that have not yet expired.")]
		public ServiceResult BatchProcessingGetResultQueue(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("MaxResults")] int maxResults,
			[System.Xml.Serialization.XmlElement("JobDefinitions")] out JobStatusInfo[] jobDefinitions,
			[System.Xml.Serialization.XmlElement("ResultCount")] out int resultCount, 
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingGetResultQueue");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"maxResults", "[" + maxResults.ToString() + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			jobDefinitions = null;
			// These defaults are what the caller receives when the ticket check or the core call
			// fails.
			resultCount = 0;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				int core__maxResults;

				core__queueName = Convert.ToCore_String(queueName);
				core__maxResults = Convert.ToCore_Int32(maxResults);

				// call Core method
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo[] core__jobStatusInfos;
				// resultCount is the core return value. The entries arrive through the out
				// argument and are converted afterwards; each conversion maps three enums and
				// throws on an unknown value.
				resultCount = svc.BatchProcessingGetResultQueue(core__queueName, core__maxResults, out core__jobStatusInfos);

				jobDefinitions = Convert.ToWS_Array_JobStatusInfo(core__jobStatusInfos);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingGetResultQueue", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response,
				"jobDefinitions", "<Array, " + (jobDefinitions == null ? "null" : "Length=" + jobDefinitions.Length) + ">",
				"resultCount", "[" + resultCount.ToString() + "]");

			return result;
		}

		/// <summary>
		/// Returns the job's log as one string in the output element named JobProperties; the
		/// string is passed on unchanged from the core.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Reads the log of a queued job.")]
		public ServiceResult BatchProcessingReadJobLog(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("JobProperties")] out string jobProperties,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingReadJobLog");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			// Null on failure.
			jobProperties = null;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;

				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);

				// call Core method
				jobProperties = svc.BatchProcessingReadJobLog(core__queueName, core__jobID);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingReadJobLog", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// The whole returned log text is written into the trace between brackets, so a long
			// log produces a long trace line.
			LogMethodParams(MethodParametersType.Response, "jobProperties", "[" + jobProperties + "]");

			return result;
		}

		/// <summary>
		/// Passes timeout to the core and returns the job definition the core hands back,
		/// converted. When the core returns null, jobDefinition stays null and the trace shows
		/// &lt;JobDefinition, null&gt;.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Receives a job definition for processing. The job is deleted from the processing queue and a processing status message is sent to the result queue.")]
		public ServiceResult BatchProcessingReceiveJob(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("Timeout")] int timeout,
			[System.Xml.Serialization.XmlElement("JobDefinition")] out JobDefinition jobDefinition,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingReceiveJob");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"timeout", "[" + timeout.ToString() + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			jobDefinition = null;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				int core__timeout;

				core__queueName = Convert.ToCore_String(queueName);
				// timeout is passed unchanged; its unit and meaning are decided by the core
				// method.
				core__timeout = Convert.ToCore_Int32(timeout);

				// call Core method
				jobDefinition = Convert.ToWS_JobDefinition(svc.BatchProcessingReceiveJob(core__queueName, core__timeout));
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingReceiveJob", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// Logs only whether a definition came back, not its fields.
			LogMethodParams(MethodParametersType.Response, "jobDefinition", "<JobDefinition" + (jobDefinition == null ? ", null" : "") + ">");

			return result;
		}

		/// <summary>
		/// Asks the core for the result of jobID in queueName. The core's return value becomes
		/// resultStatus, its out argument becomes jobResult, and checkWaiting is passed through
		/// unchanged.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Receives the result or processing status of a batch job.")]
		public ServiceResult BatchProcessingReceiveResult(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("CheckWaiting")] bool checkWaiting,
			[System.Xml.Serialization.XmlElement("JobResult")] out JobResult jobResult,
			[System.Xml.Serialization.XmlElement("ResultStatus")] out JobResultStatus resultStatus,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingReceiveResult");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]",
				"checkWaiting", "[" + checkWaiting.ToString() + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			jobResult = null;
			// NotAvailable and a null jobResult are what the caller sees after a failure that
			// happens before the status is converted.
			resultStatus = JobResultStatus.NotAvailable;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;
				bool core__checkWaiting;

				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);
				core__checkWaiting = Convert.ToCore_Boolean(checkWaiting);

				// call Core method
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult core__jobResult;
				// The status is converted before the job result. If ToWS_JobResultStatus meets a
				// value outside NotAvailable, Waiting, Processing and Completed, it throws;
				// resultStatus then keeps NotAvailable and jobResult stays null.
				resultStatus = Convert.ToWS_JobResultStatus(svc.BatchProcessingReceiveResult(core__queueName, core__jobID, core__checkWaiting, out core__jobResult));

				// A null core result stays null. Otherwise ToWS_JobResult converts the completion
				// status, which can also throw.
				jobResult = Convert.ToWS_JobResult(core__jobResult);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingReceiveResult", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, 
				"jobResult", "<JobResult" + (jobResult == null ? ", null" : "") + ">", 
				"resultStatus", "[" + resultStatus.ToString() + "]");

			return result;
		}

		/// <summary>
		/// Stores a set of key/value pairs for jobID. The SOAP array of KeyValuePair_String_String
		/// is turned into a Dictionary before the core call.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Sets properties for a queued job.")]
		public ServiceResult BatchProcessingSetJobProperties(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("JobProperties")] KeyValuePair_String_String[] jobProperties,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingSetJobProperties");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]",
				"jobProperties", "<Dictionary, " + (jobProperties == null ? "null" : "Length=" + jobProperties.Length) + ">");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;
				Dictionary<string, string> core__jobProperties;

				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);
				// A null array gives an empty dictionary. A repeated key, for example two entries
				// with Key "owner", makes Dictionary.Add throw ArgumentException, and a null key
				// throws ArgumentNullException. Either case ends in a failure with category Other
				// before the core is reached.
				core__jobProperties = Convert.ToCore_Dictionary_String_String(jobProperties);

				// call Core method
				svc.BatchProcessingSetJobProperties(core__queueName, core__jobID, core__jobProperties);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingSetJobProperties", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// There are no outputs to log.
			LogMethodParams(MethodParametersType.Response);

			return result;
		}

		/// <summary>
		/// Submits a new job built from the individual fields and returns the identifier the core
		/// assigns in jobID.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Submits job definition to batch processing queue.")]
		public ServiceResult BatchProcessingSubmitJob(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("Priority")] JobPriority priority,
			[System.Xml.Serialization.XmlElement("ApplicationReference")] string applicationReference,
			[System.Xml.Serialization.XmlElement("CreatedBy")] string createdBy,
			[System.Xml.Serialization.XmlElement("CreatedOn")] DateTime createdOn,
			[System.Xml.Serialization.XmlElement("Description")] string description,
			[System.Xml.Serialization.XmlElement("SerializedData")] string serializedData,
			[System.Xml.Serialization.XmlElement("JobID")] out string jobID,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingSubmitJob");
			// Every input, including the full serializedData text, goes into the request trace.
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"priority", "[" + priority.ToString() + "]",
				"applicationReference", "[" + applicationReference + "]",
				"createdBy", "[" + createdBy + "]",
				"createdOn", "[" + createdOn.ToString() + "]",
				"description", "[" + description + "]",
				"serializedData", "[" + serializedData + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			// jobID stays null if any step fails.
			jobID = null;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority core__priority;
				string core__applicationReference;
				string core__createdBy;
				DateTime core__createdOn;
				string core__description;
				string core__serializedData;

				core__queueName = Convert.ToCore_String(queueName);
				// Priority is mapped to the core enum by member name. A value outside VeryLow,
				// Low, Normal, High and VeryHigh throws, and the call fails with category Other.
				core__priority = Convert.ToCore_JobPriority(priority);
				core__applicationReference = Convert.ToCore_String(applicationReference);
				core__createdBy = Convert.ToCore_String(createdBy);
				// createdOn is passed through as received; Convert applies no time-zone or kind
				// adjustment in either direction.
				core__createdOn = Convert.ToCore_DateTime(createdOn);
				core__description = Convert.ToCore_String(description);
				core__serializedData = Convert.ToCore_String(serializedData);

				// call Core method
				jobID = svc.BatchProcessingSubmitJob(core__queueName, core__priority, core__applicationReference, core__createdBy, core__createdOn, core__description, core__serializedData);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingSubmitJob", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "jobID", "[" + jobID + "]");

			return result;
		}

		/// <summary>
		/// Submits the outcome of job jobID with a completion status, a description and serialized
		/// data. There is no output apart from the ticket.
		/// </summary>
		[System.Web.Services.WebMethod(Description = "Submits a job result correlating to a job definition.")]
		public ServiceResult BatchProcessingSubmitResult(
			[System.Xml.Serialization.XmlElement("AuthTicket")] string authTicket,
			[System.Xml.Serialization.XmlElement("QueueName")] string queueName,
			[System.Xml.Serialization.XmlElement("JobID")] string jobID,
			[System.Xml.Serialization.XmlElement("CompletionStatus")] JobCompletionStatus completionStatus,
			[System.Xml.Serialization.XmlElement("Description")] string description,
			[System.Xml.Serialization.XmlElement("SerializedData")] string serializedData,
			[System.Xml.Serialization.XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
		{
			LogMethodHeader("BatchProcessingSubmitResult");
			LogMethodParams(MethodParametersType.Request,
				"queueName", "[" + queueName + "]",
				"jobID", "[" + jobID + "]",
				"completionStatus", "[" + completionStatus.ToString() + "]",
				"description", "[" + description + "]",
				"serializedData", "[" + serializedData + "]");

			ServiceResult result = null;
			authTicketUpdate = authTicket;
			try
			{
				// authenticate user manually and update ticket
				AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

				// service call

				BatchProcessingService svc = new BatchProcessingService();
				svc.RequestAuthorizationProvider += RequestAuthorizationProvider;
				svc.RequestInfrastructureProvider += RequestInfrastructureProvider;

				// convert parameters
				string core__queueName;
				string core__jobID;
				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus core__completionStatus;
				string core__description;
				string core__serializedData;

				core__queueName = Convert.ToCore_String(queueName);
				core__jobID = Convert.ToCore_String(jobID);
				// Only Success, Warning and Error are accepted; any other value throws
				// ArgumentException inside the try.
				core__completionStatus = Convert.ToCore_JobCompletionStatus(completionStatus);
				core__description = Convert.ToCore_String(description);
				core__serializedData = Convert.ToCore_String(serializedData);

				// call Core method
				svc.BatchProcessingSubmitResult(core__queueName, core__jobID, core__completionStatus, core__description, core__serializedData);
			}
			catch (Exception ex)
			{
				LogException("BatchProcessingSubmitResult", ex);
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result);
				return result;
			}
			result = CreateServiceResultPassed();
			LogServiceResult(result);
			// There are no outputs to log.
			LogMethodParams(MethodParametersType.Response);

			return result;
		}

		#endregion
		#region subclass InfrastructureProvider

		/// <summary>
		/// Adapter that gives the core service access to the web service's context. It keeps a
		/// reference to the web service and reads each property from it on every access, so values
		/// reflect the web service's state when the core asks, not when the provider was created.
		/// </summary>
		private class InfrastructureProvider : IInfrastructureProvider
		{
			private TicketBasedWebService webService;

			public InfrastructureProvider(TicketBasedWebService webService)
			{
				this.webService = webService;
			}

			/// <summary>
			/// This member and Repository lie outside the interface region below, but they forward
			/// to the web service in the same way.
			/// </summary>
			public string IceNetUserName
			{
				get { return webService.IceNetUserName; }
			}

			public RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
			{
				get { return webService.Repository; }
			}

			#region IInfrastructureProvider Members

			/// <summary>
			/// Returns whatever transaction scope the web service holds at the moment of access.
			/// </summary>
			public RaltaDor.IceNet.Sdk.Database.TransactionScope TransactionScope
			{
				get { return webService.TransactionScope; }
			}

			#endregion
		}

		#endregion
		#region subclass AuthorizationProvider

		/// <summary>
		/// Stateless adapter whose members all forward their arguments unchanged to the static
		/// AuthorizationCache, so every answer comes from that cache and none from data held here.
		/// The Has members return the cache's boolean. The Check members return nothing, so
		/// whatever happens when a right is missing happens inside the cache.
		/// </summary>
		private class AuthorizationProvider : IAuthorizationProvider
		{
			#region IAuthorizationProvider Members

			public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pFolder, requiredAuthLevel);
			}

			public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pObject, requiredAuthLevel);
			}

			public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pPackage, requiredAuthLevel);
			}

			public bool HasAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(pParty, requiredAuthLevel);
			}

			public bool HasAuthorization(string profileName, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
			}

			public bool HasAuthorization(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
			{
				return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
			}

			public bool HasQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
			{
				return AuthorizationCache.HasQualification(pObject, qualificationName);
			}

			public bool HasQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
			{
				return AuthorizationCache.HasQualification(pFolder, qualificationName);
			}

			/// <summary>
			/// The params array is passed through as is; calling it with no names gives the cache
			/// an empty array.
			/// </summary>
			public bool HasPolicyQualification(RaltaDor.IceNet.Core.Model.IObject pObject, params string[] aQualificationNames)
			{
				return AuthorizationCache.HasPolicyQualification(pObject, aQualificationNames);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pFolder, requiredAuthLevel);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pObject, requiredAuthLevel);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pPackage, requiredAuthLevel);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(pParty, requiredAuthLevel);
			}

			public void CheckAuthorization(RaltaDor.IceNet.Core.Database.AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
			}

			public void CheckQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
			{
				AuthorizationCache.CheckQualification(pObject, qualificationName);
			}

			public void CheckQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
			{
				AuthorizationCache.CheckQualification(pFolder, qualificationName);
			}

			public void CheckAuthorization(string profileName, int requiredAuthLevel)
			{
				AuthorizationCache.CheckAuthorization(profileName, requiredAuthLevel);
			}

			public void CheckPolicyQualification(RaltaDor.IceNet.Core.Model.IObject pObject, params string[] aQualificationNames)
			{
				AuthorizationCache.CheckPolicyQualification(pObject, aQualificationNames);
			}

			#endregion
		}

		#endregion
		#region subclass Convert

		/// <summary>
		/// Maps between the SOAP types exposed by this service and the types of the core batch
		/// processing namespace. Primitives and strings pass through unchanged. Enums are mapped
		/// member by member through switches that throw ArgumentException on any other value.
		/// Classes are copied field by field into new objects, with null mapping to null, and
		/// arrays map null to an empty array.
		/// </summary>
		internal static class Convert
		{
			/// <summary>
			/// Resolves the current application's repository at each access.
			/// </summary>
			private static RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
			{
				get { return IceNetHttpApplication.Current.Repository; }
			}

			public static bool ToCore_Boolean(bool input)
			{
				return input;
			}

			public static bool ToWS_Boolean(bool input)
			{
				return input;
			}

			public static DateTime ToCore_DateTime(DateTime input)
			{
				return input;
			}

			public static DateTime ToWS_DateTime(DateTime input)
			{
				return input;
			}

			/// <summary>
			/// Null gives an empty dictionary. Entries are added in array order, and a duplicate or
			/// null key throws from Dictionary.Add.
			/// </summary>
			public static Dictionary<string, string> ToCore_Dictionary_String_String(KeyValuePair_String_String[] input)
			{
				Dictionary<string, string> newObj = new Dictionary<string, string>();
				if (input == null)
					return newObj;
				
				foreach (KeyValuePair_String_String item in input)
				{
					newObj.Add(ToCore_String(item.Key), ToCore_String(item.Value));
				}

				return newObj;
			}

			/// <summary>
			/// Reverse direction: null gives an empty array, otherwise the result holds one
			/// KeyValuePair_String_String per dictionary entry in the dictionary's enumeration
			/// order.
			/// </summary>
			public static KeyValuePair_String_String[] ToWS_Dictionary_String_String(Dictionary<string, string> input)
			{
				List<KeyValuePair_String_String> newObj = new List<KeyValuePair_String_String>();
				if (input == null)
					return newObj.ToArray();

				KeyValuePair_String_String newKeyValuePair;
				foreach (KeyValuePair<string, string> item in input)
				{
					newKeyValuePair = new KeyValuePair_String_String();
					newKeyValuePair.Key = ToWS_String(item.Key);
					newKeyValuePair.Value = ToWS_String(item.Value);
					newObj.Add(newKeyValuePair);
				}

				return newObj.ToArray();
			}

			public static int ToCore_Int32(int input)
			{
				return input;
			}

			public static int ToWS_Int32(int input)
			{
				return input;
			}

			/// <summary>
			/// Matches by member name, not by numeric value, so the two enums stay correctly paired
			/// even if their underlying numbers differ. For example, a SOAP Warning becomes the
			/// core Warning, while a value such as (JobCompletionStatus)99 reaches default and
			/// throws.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus ToCore_JobCompletionStatus(JobCompletionStatus input)
			{
				switch (input)
				{
					case JobCompletionStatus.Success:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Success;
					case JobCompletionStatus.Warning:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Warning;
					case JobCompletionStatus.Error:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Error;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Mirror of the mapping above for values coming back from the core.
			/// </summary>
			public static JobCompletionStatus ToWS_JobCompletionStatus(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus input)
			{
				switch (input)
				{
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Success:
						return JobCompletionStatus.Success;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Warning:
						return JobCompletionStatus.Warning;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobCompletionStatus.Error:
						return JobCompletionStatus.Error;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Copies all seven fields into a new core object. Priority goes through
			/// ToCore_JobPriority, which throws for an unknown value.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition ToCore_JobDefinition(JobDefinition input)
			{
				if (input == null)
					return null;

				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition newObj = new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition();
				newObj.Id = ToCore_String(input.Id);
				newObj.Priority = ToCore_JobPriority(input.Priority);
				newObj.ApplicationReference = ToCore_String(input.ApplicationReference);
				newObj.CreatedBy = ToCore_String(input.CreatedBy);
				newObj.CreatedOn = ToCore_DateTime(input.CreatedOn);
				newObj.Description = ToCore_String(input.Description);
				newObj.SerializedData = ToCore_String(input.SerializedData);
				return newObj;
			}

			/// <summary>
			/// Builds a new SOAP object from the core definition field by field; null stays null.
			/// </summary>
			public static JobDefinition ToWS_JobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition input)
			{
				if (input == null)
					return null;

				JobDefinition newObj = new JobDefinition();
				newObj.Id = ToWS_String(input.Id);
				newObj.Priority = ToWS_JobPriority(input.Priority);
				newObj.ApplicationReference = ToWS_String(input.ApplicationReference);
				newObj.CreatedBy = ToWS_String(input.CreatedBy);
				newObj.CreatedOn = ToWS_DateTime(input.CreatedOn);
				newObj.Description = ToWS_String(input.Description);
				newObj.SerializedData = ToWS_String(input.SerializedData);
				return newObj;
			}

			/// <summary>
			/// Null gives an empty array rather than null. A null element stays null because
			/// ToCore_JobDefinition returns null for it; for example, [a, null] becomes [a', null]
			/// with a' a new object.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition[] ToCore_Array_JobDefinition(JobDefinition[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition[0];
				
				List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition> newObj = new List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToCore_JobDefinition(input[itemNr]));
				}
				
				return newObj.ToArray();
			}

			/// <summary>
			/// Same rules in the other direction; this is what turns a null core queue into an
			/// empty JobDefinitions array for the caller.
			/// </summary>
			public static JobDefinition[] ToWS_Array_JobDefinition(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobDefinition[] input)
			{
				if (input == null)
					return new JobDefinition[0];

				List<JobDefinition> newObj = new List<JobDefinition>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToWS_JobDefinition(input[itemNr]));
				}

				return newObj.ToArray();
			}

			/// <summary>
			/// Five members, mapped by name; any other value throws ArgumentException.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority ToCore_JobPriority(JobPriority input)
			{
				switch (input)
				{
					case JobPriority.VeryLow:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.VeryLow;
					case JobPriority.Low:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.Low;
					case JobPriority.Normal:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.Normal;
					case JobPriority.High:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.High;
					case JobPriority.VeryHigh:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.VeryHigh;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Reverse of ToCore_JobPriority, with the same five members and the same exception on
			/// anything else.
			/// </summary>
			public static JobPriority ToWS_JobPriority(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority input)
			{
				switch (input)
				{
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.VeryLow:
						return JobPriority.VeryLow;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.Low:
						return JobPriority.Low;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.Normal:
						return JobPriority.Normal;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.High:
						return JobPriority.High;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobPriority.VeryHigh:
						return JobPriority.VeryHigh;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Copies the ID and converts Properties through ToCore_Dictionary_String_String, so a
			/// null property array becomes an empty dictionary.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties ToCore_JobProperties(JobProperties input)
			{
				if (input == null)
					return null;

				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties newObj = new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties();
				newObj.Id = ToCore_String(input.Id);
				newObj.Properties = ToCore_Dictionary_String_String(input.Properties);
				return newObj;
			}

			/// <summary>
			/// A null Properties dictionary becomes an empty array, not null.
			/// </summary>
			public static JobProperties ToWS_JobProperties(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties input)
			{
				if (input == null)
					return null;

				JobProperties newObj = new JobProperties();
				newObj.Id = ToWS_String(input.Id);
				newObj.Properties = ToWS_Dictionary_String_String(input.Properties);
				return newObj;
			}

			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties[] ToCore_Array_JobProperties(JobProperties[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties[0];
				
				List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties> newObj = new List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToCore_JobProperties(input[itemNr]));
				}
				
				return newObj.ToArray();
			}

			/// <summary>
			/// Used by BatchProcessingGetJobProperties; a null core result becomes an empty array
			/// and null entries stay null.
			/// </summary>
			public static JobProperties[] ToWS_Array_JobProperties(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobProperties[] input)
			{
				if (input == null)
					return new JobProperties[0];

				List<JobProperties> newObj = new List<JobProperties>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToWS_JobProperties(input[itemNr]));
				}

				return newObj.ToArray();
			}

			/// <summary>
			/// Completion status conversion can throw; CreatedOn is copied unchanged.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult ToCore_JobResult(JobResult input)
			{
				if (input == null)
					return null;

				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult newObj = new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult();
				newObj.Id = ToCore_String(input.Id);
				newObj.CompletionStatus = ToCore_JobCompletionStatus(input.CompletionStatus);
				newObj.ApplicationReference = ToCore_String(input.ApplicationReference);
				newObj.CreatedBy = ToCore_String(input.CreatedBy);
				newObj.CreatedOn = ToCore_DateTime(input.CreatedOn);
				newObj.Description = ToCore_String(input.Description);
				newObj.SerializedData = ToCore_String(input.SerializedData);
				return newObj;
			}

			/// <summary>
			/// Used by BatchProcessingReceiveResult after the status has been converted. A null
			/// input yields null.
			/// </summary>
			public static JobResult ToWS_JobResult(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResult input)
			{
				if (input == null)
					return null;

				JobResult newObj = new JobResult();
				newObj.Id = ToWS_String(input.Id);
				newObj.CompletionStatus = ToWS_JobCompletionStatus(input.CompletionStatus);
				newObj.ApplicationReference = ToWS_String(input.ApplicationReference);
				newObj.CreatedBy = ToWS_String(input.CreatedBy);
				newObj.CreatedOn = ToWS_DateTime(input.CreatedOn);
				newObj.Description = ToWS_String(input.Description);
				newObj.SerializedData = ToWS_String(input.SerializedData);
				return newObj;
			}

			/// <summary>
			/// Four members, NotAvailable, Waiting, Processing and Completed, mapped by name; any
			/// other value throws.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus ToCore_JobResultStatus(JobResultStatus input)
			{
				switch (input)
				{
					case JobResultStatus.NotAvailable:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.NotAvailable;
					case JobResultStatus.Waiting:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Waiting;
					case JobResultStatus.Processing:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Processing;
					case JobResultStatus.Completed:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Completed;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Reverse of the mapping above. A core value with no matching member throws
			/// ArgumentException, which the calling web method catches.
			/// </summary>
			public static JobResultStatus ToWS_JobResultStatus(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus input)
			{
				switch (input)
				{
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.NotAvailable:
						return JobResultStatus.NotAvailable;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Waiting:
						return JobResultStatus.Waiting;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Processing:
						return JobResultStatus.Processing;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobResultStatus.Completed:
						return JobResultStatus.Completed;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Three members, Waiting, Processing and Completed, mapped by name; any other value
			/// throws.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus ToCore_JobStatus(JobStatus input)
			{
				switch (input)
				{
					case JobStatus.Waiting:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Waiting;
					case JobStatus.Processing:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Processing;
					case JobStatus.Completed:
						return RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Completed;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Reverse of ToCore_JobStatus, with the same three members.
			/// </summary>
			public static JobStatus ToWS_JobStatus(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus input)
			{
				switch (input)
				{
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Waiting:
						return JobStatus.Waiting;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Processing:
						return JobStatus.Processing;
					case RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatus.Completed:
						return JobStatus.Completed;
					default:
						throw new ArgumentException("Unexpected value!", "input");
				}
			}

			/// <summary>
			/// Copies eight fields, three of them enums converted with the throwing switches above,
			/// so one unknown enum value fails the whole conversion.
			/// </summary>
			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo ToCore_JobStatusInfo(JobStatusInfo input)
			{
				if (input == null)
					return null;

				RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo newObj = new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo();
				newObj.Id = ToCore_String(input.Id);
				newObj.Status = ToCore_JobStatus(input.Status);
				newObj.CompletionStatus = ToCore_JobCompletionStatus(input.CompletionStatus);
				newObj.Priority = ToCore_JobPriority(input.Priority);
				newObj.ApplicationReference = ToCore_String(input.ApplicationReference);
				newObj.CreatedBy = ToCore_String(input.CreatedBy);
				newObj.CreatedOn = ToCore_DateTime(input.CreatedOn);
				newObj.Description = ToCore_String(input.Description);
				return newObj;
			}

			/// <summary>
			/// Used for each entry of the result queue; status, completion status and priority are
			/// converted, and the remaining fields are copied.
			/// </summary>
			public static JobStatusInfo ToWS_JobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo input)
			{
				if (input == null)
					return null;

				JobStatusInfo newObj = new JobStatusInfo();
				newObj.Id = ToWS_String(input.Id);
				newObj.Status = ToWS_JobStatus(input.Status);
				newObj.CompletionStatus = ToWS_JobCompletionStatus(input.CompletionStatus);
				newObj.Priority = ToWS_JobPriority(input.Priority);
				newObj.ApplicationReference = ToWS_String(input.ApplicationReference);
				newObj.CreatedBy = ToWS_String(input.CreatedBy);
				newObj.CreatedOn = ToWS_DateTime(input.CreatedOn);
				newObj.Description = ToWS_String(input.Description);
				return newObj;
			}

			public static RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo[] ToCore_Array_JobStatusInfo(JobStatusInfo[] input)
			{
				if (input == null)
					return new RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo[0];
				
				List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo> newObj = new List<RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToCore_JobStatusInfo(input[itemNr]));
				}
				
				return newObj.ToArray();
			}

			/// <summary>
			/// Null gives an empty array. Each element goes through ToWS_JobStatusInfo, so a single
			/// bad enum value fails the whole array.
			/// </summary>
			public static JobStatusInfo[] ToWS_Array_JobStatusInfo(RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service.JobStatusInfo[] input)
			{
				if (input == null)
					return new JobStatusInfo[0];

				List<JobStatusInfo> newObj = new List<JobStatusInfo>();
				for (int itemNr = 0; itemNr < input.Length; ++itemNr)
				{
					newObj.Add(ToWS_JobStatusInfo(input[itemNr]));
				}

				return newObj.ToArray();
			}

			/// <summary>
			/// Returns its input unchanged; it exists so that every string parameter passes through
			/// the same mapping point.
			/// </summary>
			public static string ToCore_String(string input)
			{
				return input;
			}

			public static string ToWS_String(string input)
			{
				return input;
			}

			/// <summary>
			/// Null gives an empty array. Otherwise the caller's array itself is returned, not a
			/// copy, so changes the receiver makes show up in the original.
			/// </summary>
			public static string[] ToCore_Array_String(string[] input)
			{
				if (input == null)
					return new string[0];
				
				return input;
			}

			/// <summary>
			/// Same behaviour as ToCore_Array_String for arrays going back to the caller.
			/// </summary>
			public static string[] ToWS_Array_String(string[] input)
			{
				if (input == null)
					return new string[0];

				return input;
			}
		}

		#endregion
	}
}
