/*
 * Exposes a batch-job engine over HTTP as an ASP.NET Web API controller. It has one POST action
 * per engine operation, plus an anonymous login and a GET version probe. Each engine action runs
 * the same pipeline: log the call, reject a missing body, authenticate, get a fresh
 * BatchHubService from the factory and register providers on it, check and convert every input
 * field, call the engine, then check and convert the result back. Any exception on that path is
 * caught and becomes a failed ServiceResult inside the response body. Callers must therefore read
 * success from serviceResult, not from an HTTP error. Private converter pairs map each web type to
 * its engine counterpart field by field, and nested request and response classes define the JSON
 * shapes.
 */
using System;
using System.Web.Http;
using Newtonsoft.Json;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Web.Service.TicketBased;
using ServiceResult = RaltaDor.IceNet.Web.Rest.ServiceResult;
using ServiceResultBuilder = RaltaDor.IceNet.Web.Rest.ServiceResultBuilder;
using ServiceErrorCategory = RaltaDor.IceNet.Web.Rest.ServiceErrorCategory;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
	#region Controller

	/// <summary>
	/// The Batch Hub service provides platform functionality to complete batch jobs asynchronously, i.e. submit jobs for later processing.
	/// </summary>
	public class BatchHubServiceController : IceNetApiController
	{
		#region Constants

		/// <summary>
		/// The name of the service.
		/// </summary>
		public const string ServiceName = "RaltaDor.IceNet.BatchHub";

		/// <summary>
		/// The version of the service.
		/// </summary>
		public const string ServiceVersion = "8.4.0.0";

		#endregion

		#region Method Service: version

		// Method used for determining the service version without Service Engine dependency.
		[HttpGet]
		[Route("api/version")]
		public VersionResponse version()
		{
			// The response is built only from the two constants. It skips authentication, service
			// creation and logging, so it answers even when the engine side cannot be reached.
			var response = new VersionResponse()
			{
				service = ServiceName,
				version = ServiceVersion
			};
			return response;
		}

		#endregion

		#region Method Control: Login

		/// <summary>
		/// Method used to login as user.
		/// </summary>
		[AllowAnonymous]
		[HttpPost]
		[Route("api/login")]
		public LoginResponse login([FromBody]LoginRequest content)
		{
			// Logging starts before any validation, so a call with a missing body still leaves a
			// header and an ERROR line in the debug log.
			LogMethodHeader("Login");
			if (content != null)
			{
				// Only the user name is logged. The password slot always receives the fixed mask,
				// whatever the client sent.
				LogMethodParams(MethodParametersType.Request
					, "userName", content.userName
					, "password", "***");
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [Login] could not be retrieved.");
			}
			// Starts as null. Every path through the try or the catch below assigns it before it
			// is copied into the response.
			ServiceResult serviceResult = null;
			// Prepare response
			LoginResponse response = new LoginResponse();
			// Both fields start as null. A denied or failed login therefore returns neither a user
			// name nor a ticket, only the failed result.
			response.userName = null;
			response.ticket = null;
			// Unlike the engine actions, login does not call AuthenticateUserAndUpdateTicket and
			// creates no BatchHubService. It checks the credentials against a repository and
			// issues the ticket itself, which is why the action carries AllowAnonymous.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Thrown inside the try on purpose: the catch turns a missing body into a
					// failed result with code CommonParameterValueIsNull instead of a null
					// dereference on content.userName.
					throw new IceNetServiceException("Request parameters for method [Login] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "Login");
				}

				// Check input parameters
				ExceptionUtils.CheckParamNotNull("Username", content.userName, true);
				// Both credentials are checked before any repository is created. A failed check
				// throws and reaches the catch below like any other error.
				ExceptionUtils.CheckParamNotNull("Password", content.password, false);

				// Check username and password only using interface to the core
				var pRepository = this.CreateRepository("Administrator");
				// Filled by ValidateAuthentication through the out parameter. It is used only when
				// the login is denied, as the error message sent back to the client.
				string loginDeniedRemark;

				// A wrong password is not an exception. ValidateAuthentication returns false and
				// the else branch reports it, which keeps bad credentials apart from server faults
				// that arrive through the catch.
				if (UserManagementUtils.ValidateAuthentication(pRepository, content.userName, content.password, out loginDeniedRemark))
				{
					// Accept user login and create a ticket
					response.userName = content.userName;
					// The ticket is bound to the user name and expires at the current UTC time
					// plus the configured AuthenticationTimeout in minutes. For example, a timeout
					// of 30 and a login at 12:00 UTC give a ticket valid until 12:30 UTC.
					response.ticket = TicketBasedWebService.CreateTicket(content.userName, DateTime.UtcNow.AddMinutes(RaltaDor.IceNet.Sdk.Implementation.XmlConfigBase<WebConfig>.Settings.Service.AuthenticationTimeout), "");

					// On success the result is not passed to LogServiceResult. Only the denial and
					// exception branches log their result.
					serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
				else
				{
					// Authentication denied
					serviceResult = new ServiceResult();
					// The denial result is built by hand rather than through the builder, so it
					// carries the NotAuthenticated category and the repository's remark, not
					// details taken from an exception.
					serviceResult.Success = false;
					serviceResult.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
					serviceResult.ErrorMessage = loginDeniedRemark;
					// Logged here because this branch does not go through the catch, which does
					// its own logging.
					LogServiceResult(serviceResult);
				}
			}
			catch (Exception ex)
			{
				// Every exception, including the missing-body exception thrown above, is logged
				// with the exception object before it is converted.
				LogException("Login", ex);
				// The builder derives the failed result from the exception. The response keeps its
				// null user name and ticket, because they are assigned only after a successful
				// validation.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
			}
			// Attached last, so the result always travels inside the response. The HTTP call
			// itself completes normally even on failure.
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchHubCreateFileContent

		/// <summary>
		/// Method used to create a file content. The content has to be uploaded by the client.
		/// </summary>
		[HttpPost]
		[Route("api/batchHubCreateFileContent")]
		public BatchHubCreateFileContentResponse batchHubCreateFileContent([FromBody]BatchHubCreateFileContentRequest content)
		{
			// Header and parameters go to the debug log before anything can fail, so every call is
			// traced even if the body cannot be read.
			LogMethodHeader("BatchHubCreateFileContent");
			if (content != null)
			{
				// Each value is wrapped in brackets so that empty strings stay visible. An empty
				// hash is logged as [], a null one as [] too, since concatenating null adds
				// nothing.
				LogMethodParams(MethodParametersType.Request
					, "vaultName", "[" + content.vaultName + "]"
					, "contentSize", "[" + content.contentSize.ToString() + "]"
					, "contentHash", "[" + content.contentHash + "]");
			}
			else
			{
				// Only logged here. The same condition is turned into a failed result inside the
				// try, so the two messages always appear together.
				LogMessage("ERROR: Request parameters for method [BatchHubCreateFileContent] could not be retrieved.");
			}
			// Assigned on every path below, either as passed by the try or as failed by the catch,
			// before it is logged and attached.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchHubCreateFileContentResponse response = new BatchHubCreateFileContentResponse();
			// Reset to null so a failure before the conversion returns no partial upload data.
			response.uploadInfo = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Thrown inside the try so the catch turns a missing body into a failed result
					// with code CommonParameterValueIsNull, instead of a NullReferenceException on
					// content.vaultName later.
					throw new IceNetServiceException("Request parameters for method [BatchHubCreateFileContent] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchHubCreateFileContent");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Authentication runs before the service exists, so a rejected caller causes no
				// engine work. A new BatchHubService is created for every request, and
				// RegisterProviders must run on it before any engine method is called.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("vaultName", content.vaultName, false);
				// The vault name must be a non-empty string. The string converter returns its
				// argument unchanged, so only the check above filters it.
				string vaultName = Convert_ToCore_String(content.vaultName);
				// contentSize is a long, so the required check receives a boxed value that is
				// never null and cannot fail. A request that leaves the field out reaches the
				// engine with the property's default of 0.
				CheckRequiredInputParameter("contentSize", content.contentSize, false);
				long contentSize = Convert_ToCore_Int64(content.contentSize);
				CheckRequiredInputParameter("contentHash", content.contentHash, false);
				// The content hash is required and must be non-empty. It is handed to the engine
				// untouched, without any format check here.
				string contentHash = Convert_ToCore_String(content.contentHash);

				// Create file content
				RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo pUploadInfo = pService.BatchHubCreateFileContent(vaultName, contentSize, contentHash);

				// Convert output from Core
				CheckRequiredOutputParameter("uploadInfo", pUploadInfo, false);
				// The upload info is converted only after the engine result is confirmed non-null,
				// because Convert_ToWS_FileContentUploadUrlInfo reads its fields without a null
				// guard of its own.
				response.uploadInfo = Convert_ToWS_FileContentUploadUrlInfo(pUploadInfo);

				// Reached only when every check and the engine call succeeded. Any throw above
				// skips straight to the catch and leaves uploadInfo null.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// The method name passed here matches the header name, so log lines for one call
				// can be matched up.
				LogException("BatchHubCreateFileContent", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Runs after the try/catch, so both passed and failed results are logged. The response
			// line shows only whether uploadInfo is null, not the URLs it contains.
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response
				, "uploadInfo", "<FileContentUploadUrlInfo" + (response.uploadInfo == null ? ", null" : "") + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchHubGetVaults

		/// <summary>
		/// Method used to list all available vaults.
		/// </summary>
		[HttpPost]
		[Route("api/batchHubGetVaults")]
		public BatchHubGetVaultsResponse batchHubGetVaults([FromBody]BatchHubGetVaultsRequest content)
		{
			// The request type has no members, so nothing is validated beyond the presence of the
			// body itself.
			LogMethodHeader("BatchHubGetVaults");
			if (content != null)
			{
				// With no parameters to report, this logs nothing: LogMethodParams returns early
				// on an empty argument list.
				LogMethodParams(MethodParametersType.Request);
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [BatchHubGetVaults] could not be retrieved.");
			}
			ServiceResult serviceResult = null;
			// Prepare response
			BatchHubGetVaultsResponse response = new BatchHubGetVaultsResponse();
			// Stays null unless the engine list is converted, so a failed call returns no vault
			// array at all rather than an empty one.
			response.vaults = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Even an endpoint without parameters requires a body. An empty JSON object is
					// enough to pass this check.
					throw new IceNetServiceException("Request parameters for method [BatchHubGetVaults] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchHubGetVaults");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Created only after authentication succeeds. The instance is local and discarded
				// when the action returns.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Get vaults
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] vaults = pService.BatchHubGetVaults();

				// Convert output from Core
				CheckRequiredOutputParameter("vaults", vaults, false);
				// A null array was already rejected above. Each element goes through
				// Convert_ToWS_BatchHubVaultInfo, which re-checks its required fields, so one
				// malformed vault fails the whole call and no vaults are returned.
				response.vaults = Convert_ToWS_Array_BatchHubVaultInfo(vaults);

				// Marks success only after the conversion, so a conversion error reports failure
				// rather than a half-filled answer.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				LogException("BatchHubGetVaults", ex);
				// Whatever stage threw, including authentication, ends up here as the same kind of
				// failed result.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(serviceResult);
			// The response log shows the array length, for example <Array, Length=3> for three
			// vaults, or null when the conversion never ran.
			LogMethodParams(MethodParametersType.Response
				, "vaults", "<Array, " + (response.vaults == null ? "null" : ("Length=" + response.vaults.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobAddAttachment

		/// <summary>
		/// Method used to create an attachment within a batch job.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobAddAttachment")]
		public BatchJobAddAttachmentResponse batchJobAddAttachment([FromBody]BatchJobAddAttachmentRequest content)
		{
			// Logging the header first means even a call that fails on a missing body is traced
			// under its method name.
			LogMethodHeader("BatchJobAddAttachment");
			if (content != null)
			{
				// Only whether the attachment object is null is logged, not its name or its
				// content. The content can be a long base64 string.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "attachment", "<BatchJobAttachmentCreateInfo" + (content.attachment == null ? ", null" : "") + ">");
			}
			else
			{
				// This message and the exception raised inside the try describe the same
				// missing-body condition.
				LogMessage("ERROR: Request parameters for method [BatchJobAddAttachment] could not be retrieved.");
			}
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobAddAttachmentResponse response = new BatchJobAddAttachmentResponse();
			// The response has no data fields, so the only thing this action returns is the
			// service result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// The missing-body case is raised as an exception so it shares the catch path
					// with every other error.
					throw new IceNetServiceException("Request parameters for method [BatchJobAddAttachment] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobAddAttachment");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// A per-request service instance. Providers must be registered before the engine
				// call further down.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be a non-empty string. Whether the job exists is left to the
				// engine.
				string jobId = Convert_ToCore_String(content.jobId);
				// The attachment is checked for null here because
				// Convert_ToCore_BatchJobAttachmentCreateInfo has no null guard of its own. The
				// name passed to the check is the label that appears in the error, not the JSON
				// field name.
				CheckRequiredInputParameter("pAttachment", content.attachment, false);
				// The converter requires a non-empty name and file name. contentUuid and content
				// are optional, and content is base64-decoded there, so invalid base64 throws
				// FormatException and fails the call.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo attachment = Convert_ToCore_BatchJobAttachmentCreateInfo(content.attachment);

				// Add attachment
				pService.BatchJobAddAttachment(jobId, attachment);

				// Reached only after the engine accepted the attachment without throwing.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Errors from the base64 decoding and from the engine both arrive here and are
				// reported the same way.
				LogException("BatchJobAddAttachment", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Result logging happens outside the try, so it runs for success and failure alike.
			LogServiceResult(serviceResult);
			// No response parameters exist, so this call writes nothing.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobAddDependencies

		/// <summary>
		/// Method to add job dependencies.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobAddDependencies")]
		public BatchJobAddDependenciesResponse batchJobAddDependencies([FromBody]BatchJobAddDependenciesRequest content)
		{
			// The header is logged unconditionally, before the body is inspected.
			LogMethodHeader("BatchJobAddDependencies");
			if (content != null)
			{
				// Only the length of the dependency list is logged. For example, two ids produce
				// <Array, Length=2>, and the ids themselves are not written.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "dependencies", "<Array, " + (content.dependencies == null ? "null" : ("Length=" + content.dependencies.Length.ToString())) + ">");
			}
			else
			{
				// Logged here, and also raised as an exception below so the client receives a
				// failed result.
				LogMessage("ERROR: Request parameters for method [BatchJobAddDependencies] could not be retrieved.");
			}
			// Assigned by either the try or the catch before it is logged.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobAddDependenciesResponse response = new BatchJobAddDependenciesResponse();
			// Only the service result is returned. There are no data fields to reset first.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Turns the missing body into a CommonParameterValueIsNull failure instead of
					// a null dereference when reading jobId.
					throw new IceNetServiceException("Request parameters for method [BatchJobAddDependencies] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobAddDependencies");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Created after authentication, as in every engine action, and used for this
				// request only.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// An empty job id is rejected by the check above with a required-input error.
				string jobId = Convert_ToCore_String(content.jobId);
				// A null dependency list is rejected, but an empty array passes. Individual
				// entries are not checked here, so null or empty ids inside the array reach the
				// engine as sent.
				CheckRequiredInputParameter("aDependencies", content.dependencies, false);
				// The string-array converter returns the same array instance when it is non-null,
				// so the engine receives the request's own array, not a copy.
				string[] dependencies = Convert_ToCore_Array_String(content.dependencies);

				// Add dependencies
				pService.BatchJobAddDependencies(jobId, dependencies);

				// Marks success only after the engine call returned.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Any exception from authentication, checks or the engine is logged and reported
				// the same way.
				LogException("BatchJobAddDependencies", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome, after the try/catch.
			LogServiceResult(serviceResult);
			// No data fields exist to log for this response.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobAppendLog

		/// <summary>
		/// Method to append log to a batch job.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobAppendLog")]
		public BatchJobAppendLogResponse batchJobAppendLog([FromBody]BatchJobAppendLogRequest content)
		{
			// The header line names the action so later parameter and result lines can be
			// attributed.
			LogMethodHeader("BatchJobAppendLog");
			if (content != null)
			{
				// The full log text is written into the debug log, so a long append produces an
				// equally long log line.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "logText", "[" + content.logText + "]");
			}
			else
			{
				// Recorded here, then raised inside the try as a failure for the client.
				LogMessage("ERROR: Request parameters for method [BatchJobAppendLog] could not be retrieved.");
			}
			// Assigned on every path before being logged.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobAppendLogResponse response = new BatchJobAppendLogResponse();
			// The response carries only the service result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Thrown inside the try so the missing body becomes a failed result.
					throw new IceNetServiceException("Request parameters for method [BatchJobAppendLog] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobAppendLog");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// A fresh service for this request, with providers registered before use.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// Unlike the text, the job id may not be empty.
				string jobId = Convert_ToCore_String(content.jobId);
				// The text is checked with allowEmptyStrings true, so only null is rejected. For
				// example, "" passes as a valid empty append, while a missing logText fails with a
				// required-input error.
				CheckRequiredInputParameter("logText", content.logText, true);
				string logText = Convert_ToCore_String(content.logText);

				// Append log
				pService.BatchJobAppendLog(jobId, logText);

				// Reached only when the engine accepted the text.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Reports the failure without rethrowing, so the client still gets a structured
				// response.
				LogException("BatchJobAppendLog", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for both success and failure.
			LogServiceResult(serviceResult);
			// Nothing to report for the response besides the result.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobComplete

		/// <summary>
		/// Method to set a batch job to complete state. Used by the batch worker.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobComplete")]
		public BatchJobCompleteResponse batchJobComplete([FromBody]BatchJobCompleteRequest content)
		{
			// Header first, so even a failing call is traced.
			LogMethodHeader("BatchJobComplete");
			if (content != null)
			{
				// ToString on the enum logs the member name, for example [Success] or [Warning].
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "completionStatus", "[" + content.completionStatus.ToString() + "]");
			}
			else
			{
				// Matches the exception raised below for the same condition.
				LogMessage("ERROR: Request parameters for method [BatchJobComplete] could not be retrieved.");
			}
			// Assigned by try or catch before it is logged.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobCompleteResponse response = new BatchJobCompleteResponse();
			// The only output is the service result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Turns a missing body into a failed result instead of a null dereference.
					throw new IceNetServiceException("Request parameters for method [BatchJobComplete] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobComplete");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service. Providers are registered before the engine call.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// A non-empty job id is required.
				string jobId = Convert_ToCore_String(content.jobId);
				// completionStatus is an enum, a value type, so this check never fails. An
				// undefined numeric value is caught by the converter on the next step, which
				// throws ArgumentException.
				CheckRequiredInputParameter("completionStatus", content.completionStatus, false);
				// The converter maps by member, covering NotCompleted, Success, Warning and Error.
				// Any other value aborts the call before the engine sees it.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus completionStatus = Convert_ToCore_BatchJobCompletionStatus(content.completionStatus);

				// Complete processing of job
				pService.BatchJobComplete(jobId, completionStatus);

				// Set only after the engine completed the job without throwing.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Conversion and engine errors share this path.
				LogException("BatchJobComplete", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Runs after the try/catch for every outcome.
			LogServiceResult(serviceResult);
			// No data fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobCreate

		/// <summary>
		/// Method to create a new batch job. After definition of details it has to be submitted.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobCreate")]
		public BatchJobCreateResponse batchJobCreate([FromBody]BatchJobCreateRequest content)
		{
			// The header is logged before any input is read.
			LogMethodHeader("BatchJobCreate");
			if (content != null)
			{
				// Arrays are logged only by length and null-ness. Scalars are bracketed so empty
				// strings show as [], and priority and deferSubmit log their names, for example
				// [Normal] and [False].
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]"
					, "lane", "[" + content.lane.ToString() + "]"
					, "description", "[" + content.description + "]"
					, "priority", "[" + content.priority.ToString() + "]"
					, "submittedBy", "[" + content.submittedBy + "]"
					, "properties", "<Array, " + (content.properties == null ? "null" : ("Length=" + content.properties.Length.ToString())) + ">"
					, "tablePropertyRows", "<Array, " + (content.tablePropertyRows == null ? "null" : ("Length=" + content.tablePropertyRows.Length.ToString())) + ">"
					, "dependencies", "<Array, " + (content.dependencies == null ? "null" : ("Length=" + content.dependencies.Length.ToString())) + ">"
					, "attachments", "<Array, " + (content.attachments == null ? "null" : ("Length=" + content.attachments.Length.ToString())) + ">"
					, "deferSubmit", "[" + content.deferSubmit.ToString() + "]");
			}
			else
			{
				// The same condition is also raised as an exception inside the try.
				LogMessage("ERROR: Request parameters for method [BatchJobCreate] could not be retrieved.");
			}
			// Assigned on every path before being logged.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobCreateResponse response = new BatchJobCreateResponse();
			// Stays null on failure, so a client receives no job record unless creation and
			// conversion both succeeded.
			response.job = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure with code CommonParameterValueIsNull.
					throw new IceNetServiceException("Request parameters for method [BatchJobCreate] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobCreate");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Created only after authentication succeeds, and discarded after this request.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty. Whether the queue exists is decided by the
				// engine.
				string queueName = Convert_ToCore_String(content.queueName);
				// lane is a long, so its required check cannot fail, and an absent lane reaches
				// the engine as 0.
				CheckRequiredInputParameter("lane", content.lane, false);
				long lane = Convert_ToCore_Int64(content.lane);
				// The description is checked with allowEmptyStrings true: an empty description is
				// allowed, a null one is not.
				CheckRequiredInputParameter("description", content.description, true);
				string description = Convert_ToCore_String(content.description);
				CheckRequiredInputParameter("priority", content.priority, false);
				// Priority must be one of VeryLow, Low, Normal, High or VeryHigh. Any other
				// numeric value makes the converter throw before the engine is called.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority = Convert_ToCore_BatchJobPriority(content.priority);
				CheckRequiredInputParameter("submittedBy", content.submittedBy, false);
				// The submitter must be a non-empty string.
				string submittedBy = Convert_ToCore_String(content.submittedBy);
				// properties, tablePropertyRows, dependencies and attachments are optional: no
				// required check precedes them. Each array converter maps null to an empty array,
				// so the engine never receives a null collection. For example, leaving out
				// attachments passes a zero-length array.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties = Convert_ToCore_Array_BatchJobPropertyInfo(content.properties);
				// Each table row must carry a non-null values array, or the row converter throws.
				// A null row itself is passed through as null.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows = Convert_ToCore_Array_BatchJobTablePropertyRowInfo(content.tablePropertyRows);
				// Dependencies pass as the same array instance, or as an empty array when null.
				string[] dependencies = Convert_ToCore_Array_String(content.dependencies);
				// Elements of attachments must not be null, because the single-item converter
				// reads their fields without a null check. Property and table-row converters
				// instead pass a null element through as null.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] attachments = Convert_ToCore_Array_BatchJobAttachmentCreateInfo(content.attachments);
				CheckRequiredInputParameter("deferSubmit", content.deferSubmit, false);
				// deferSubmit is a bool, so the check never fails. An omitted value means false,
				// and the job is then not deferred.
				bool deferSubmit = Convert_ToCore_Boolean(content.deferSubmit);

				// Create job
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo pJob = pService.BatchJobCreate(queueName, lane
					, description, priority, submittedBy, properties, tablePropertyRows, dependencies, attachments, deferSubmit);

				// Convert output from Core
				CheckRequiredOutputParameter("job", pJob, false);
				// The returned job must be non-null. Its converter also rejects an empty id, queue
				// name or submitter and a null description, then labels its dates as UTC.
				response.job = Convert_ToWS_BatchJobInfo(pJob);

				// Success is set only after the job was converted for the client.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Creation errors are logged and reported. Whether the engine already stored
				// anything before failing is not visible here.
				LogException("BatchJobCreate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Runs for success and failure alike.
			LogServiceResult(serviceResult);
			// Only the presence of the job is logged, not its fields.
			LogMethodParams(MethodParametersType.Response
				, "job", "<BatchJobInfo" + (response.job == null ? ", null" : "") + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobDeactivate

		/// <summary>
		/// Method to set a batch job to inactive.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobDeactivate")]
		public BatchJobDeactivateResponse batchJobDeactivate([FromBody]BatchJobDeactivateRequest content)
		{
			// Header logged before the body is read.
			LogMethodHeader("BatchJobDeactivate");
			if (content != null)
			{
				// Both strings are bracketed in the log so empty values are visible.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "deactivatedBy", "[" + content.deactivatedBy + "]");
			}
			else
			{
				// Logged here and raised as an exception inside the try.
				LogMessage("ERROR: Request parameters for method [BatchJobDeactivate] could not be retrieved.");
			}
			// Assigned before logging on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobDeactivateResponse response = new BatchJobDeactivateResponse();
			// The response has no data fields.
			try
			{
				// Parameters received
				if (content == null)
				{
					// A missing body becomes a CommonParameterValueIsNull failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobDeactivate] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobDeactivate");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Fresh service per request, providers registered first.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("deactivatedBy", content.deactivatedBy, false);
				// The name of whoever deactivates the job is required and must be non-empty. It is
				// forwarded to the engine as is.
				string deactivatedBy = Convert_ToCore_String(content.deactivatedBy);

				// Deactivate job
				pService.BatchJobDeactivate(jobId, deactivatedBy);

				// Set only after the engine call returned normally.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Every failure is reported through the result, never rethrown.
				LogException("BatchJobDeactivate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged after the try/catch for all outcomes.
			LogServiceResult(serviceResult);
			// Nothing further to log for this response.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobDelete

		/// <summary>
		/// Method to delete batch job.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobDelete")]
		public BatchJobDeleteResponse batchJobDelete([FromBody]BatchJobDeleteRequest content)
		{
			// Header first, as in every action.
			LogMethodHeader("BatchJobDelete");
			if (content != null)
			{
				// The status enum is logged by name, for example [Completed].
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "status", "[" + content.status.ToString() + "]");
			}
			else
			{
				// Paired with the exception raised inside the try.
				LogMessage("ERROR: Request parameters for method [BatchJobDelete] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobDeleteResponse response = new BatchJobDeleteResponse();
			// The only output is the service result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure raised inside the try.
					throw new IceNetServiceException("Request parameters for method [BatchJobDelete] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobDelete");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Created after authentication and used only for this call.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				// The status field is an enum, so this check cannot fail. A value outside
				// Inactive, Waiting, Processing and Completed is rejected by the converter
				// instead.
				CheckRequiredInputParameter("status", content.status, false);
				// The converted status is passed to the engine together with the id. How the
				// engine uses it is decided there.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus status = Convert_ToCore_BatchJobStatus(content.status);

				// Delete job
				pService.BatchJobDelete(jobId, status);

				// Reached only if the engine call did not throw.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Logged and converted into a failed result.
				LogException("BatchJobDelete", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Result logged for every outcome.
			LogServiceResult(serviceResult);
			// No data fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobDeleteAttachment

		/// <summary>
		/// Method used to delete batch job attachment.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobDeleteAttachment")]
		public BatchJobDeleteAttachmentResponse batchJobDeleteAttachment([FromBody]BatchJobDeleteAttachmentRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobDeleteAttachment");
			if (content != null)
			{
				// Id and attachment name are logged in brackets.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "attachmentName", "[" + content.attachmentName + "]");
			}
			else
			{
				// Also raised below as a failure for the client.
				LogMessage("ERROR: Request parameters for method [BatchJobDeleteAttachment] could not be retrieved.");
			}
			// Assigned by try or catch.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobDeleteAttachmentResponse response = new BatchJobDeleteAttachmentResponse();
			// The response carries only the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Converts a missing body into a structured failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobDeleteAttachment] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobDeleteAttachment");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service with providers registered.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("attachmentName", content.attachmentName, false);
				// The attachment name must be non-empty. It is passed through unchanged to select
				// the attachment to delete.
				string attachmentName = Convert_ToCore_String(content.attachmentName);

				// Delete job attachment
				pService.BatchJobDeleteAttachment(jobId, attachmentName);

				// Success only after the engine finished the deletion call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures from any step are reported here.
				LogException("BatchJobDeleteAttachment", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged whatever the outcome.
			LogServiceResult(serviceResult);
			// No response fields exist.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetAttachments

		/// <summary>
		/// Method used to list all available attachments for a batch job.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetAttachments")]
		public BatchJobGetAttachmentsResponse batchJobGetAttachments([FromBody]BatchJobGetAttachmentsRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetAttachments");
			if (content != null)
			{
				// Only the job id is logged for this query.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]");
			}
			else
			{
				// Logged here and raised as an exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobGetAttachments] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetAttachmentsResponse response = new BatchJobGetAttachmentsResponse();
			// Stays null on failure, so clients see no list rather than an empty one.
			response.attachments = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetAttachments] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetAttachments");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Fresh service per request.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);

				// Get list of attachment
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] attachments = pService.BatchJobGetAttachments(jobId);

				// Convert output from Core
				CheckRequiredOutputParameter("attachments", attachments, false);
				// A null array was rejected above, but the attachment-info converter has no null
				// guard. A null element from the engine therefore throws during conversion and
				// fails the whole call. Each element also needs a non-empty name, file name and
				// vault name.
				response.attachments = Convert_ToWS_Array_BatchJobAttachmentInfo(attachments);

				// Set once every attachment converted cleanly.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Conversion and engine errors share this path.
				LogException("BatchJobGetAttachments", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for all outcomes.
			LogServiceResult(serviceResult);
			// Logs the number of attachments, for example <Array, Length=0> when the job has none.
			LogMethodParams(MethodParametersType.Response
				, "attachments", "<Array, " + (response.attachments == null ? "null" : ("Length=" + response.attachments.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetAttachmentUrl

		/// <summary>
		/// Method to get batch job attachment URL.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetAttachmentUrl")]
		public BatchJobGetAttachmentUrlResponse batchJobGetAttachmentUrl([FromBody]BatchJobGetAttachmentUrlRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetAttachmentUrl");
			if (content != null)
			{
				// Id and name are logged in brackets.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "attachmentName", "[" + content.attachmentName + "]");
			}
			else
			{
				// Paired with the exception raised inside the try.
				LogMessage("ERROR: Request parameters for method [BatchJobGetAttachmentUrl] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetAttachmentUrlResponse response = new BatchJobGetAttachmentUrlResponse();
			// Stays null unless the engine returned a URL and it passed the check.
			response.attachmentUrl = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetAttachmentUrl] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetAttachmentUrl");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Service created per request after authentication.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("attachmentName", content.attachmentName, false);
				// The attachment name must be non-empty.
				string attachmentName = Convert_ToCore_String(content.attachmentName);

				// Get job attachment URL
				string attachmentUrl = pService.BatchJobGetAttachmentUrl(jobId, attachmentName);

				// Convert output from Core
				CheckRequiredOutputParameter("attachmentUrl", attachmentUrl, false);
				// An empty or null URL was rejected just above. The string converter passes it
				// through unchanged.
				response.attachmentUrl = Convert_ToWS_String(attachmentUrl);

				// Success only after the URL was checked.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Logged and converted to a failed result.
				LogException("BatchJobGetAttachmentUrl", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Result logged for every outcome.
			LogServiceResult(serviceResult);
			// The full URL is written to the debug log. On failure it logs as [].
			LogMethodParams(MethodParametersType.Response
				, "attachmentUrl", "[" + response.attachmentUrl + "]");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetDetails

		/// <summary>
		/// Method to get batch job details.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetDetails")]
		public BatchJobGetDetailsResponse batchJobGetDetails([FromBody]BatchJobGetDetailsRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetDetails");
			if (content != null)
			{
				// Only the job id is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]");
			}
			else
			{
				// Also raised as a failure below.
				LogMessage("ERROR: Request parameters for method [BatchJobGetDetails] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetDetailsResponse response = new BatchJobGetDetailsResponse();
			// Both output fields start null so a failure before conversion returns neither.
			response.job = null;
			response.properties = null;
			// Both outputs come from one engine call through out parameters.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetDetails] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetDetails");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);

				// Get job details
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo pJobInfo = null;
				// Initialized to null so the checks below can detect an engine that leaves either
				// out parameter unset.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties = null;
				// One engine call fills both the job record and its property list.
				pService.BatchJobGetDetails(jobId, out pJobInfo, out properties);

				// Convert output from Core
				CheckRequiredOutputParameter("pJobInfo", pJobInfo, false);
				// The job is converted before the property list is checked. If properties then
				// turns out null, job is already filled in while the result reports failure.
				response.job = Convert_ToWS_BatchJobInfo(pJobInfo);
				CheckRequiredOutputParameter("aProperties", properties, false);
				// A null property list fails the call. Null entries inside it are passed through
				// as null by the element converter.
				response.properties = Convert_ToWS_Array_BatchJobPropertyInfo(properties);

				// Success only after both parts converted.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failure from either part is reported here.
				LogException("BatchJobGetDetails", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs whether a job is present and how many properties came back, for example
			// <BatchJobInfo> and <Array, Length=5>.
			LogMethodParams(MethodParametersType.Response
				, "job", "<BatchJobInfo" + (response.job == null ? ", null" : "") + ">"
				, "properties", "<Array, " + (response.properties == null ? "null" : ("Length=" + response.properties.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetList

		/// <summary>
		/// Method to get list of batch jobs of type BatchJobInfo. The maximum number of jobs returned, i.e. the number of results, can be defined via parameter.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetList")]
		public BatchJobGetListResponse batchJobGetList([FromBody]BatchJobGetListRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetList");
			if (content != null)
			{
				// The filter is logged only as present or null, and maxResults by value.
				LogMethodParams(MethodParametersType.Request
					, "filter", "<BatchJobFilterInfo" + (content.filter == null ? ", null" : "") + ">"
					, "maxResults", "[" + content.maxResults.ToString() + "]");
			}
			else
			{
				// Paired with the exception raised inside the try.
				LogMessage("ERROR: Request parameters for method [BatchJobGetList] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetListResponse response = new BatchJobGetListResponse();
			// Stays null unless the list converted successfully.
			response.jobs = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetList] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetList");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("pFilter", content.filter, false);
				// Every filter field is copied whether or not its Filter flag is set. Its enum
				// fields must still hold a listed member, or the converter throws and the call
				// fails.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter = Convert_ToCore_BatchJobFilterInfo(content.filter);
				CheckRequiredInputParameter("maxResults", content.maxResults, false);
				// maxResults is an int, so the required check cannot fail. The value is not
				// range-checked here, so 0 or a negative number reaches the engine unchanged.
				int maxResults = Convert_ToCore_Int32(content.maxResults);

				// Select jobs
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] jobs = pService.BatchJobGetList(filter, maxResults);

				// Convert output from Core
				CheckRequiredOutputParameter("jobs", jobs, false);
				// A null list was rejected above. Null entries are passed through as null by the
				// element converter, and each non-null job is re-checked field by field.
				response.jobs = Convert_ToWS_Array_BatchJobInfo(jobs);

				// Success set after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Any failure is reported through the result.
				LogException("BatchJobGetList", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged after the try/catch.
			LogServiceResult(serviceResult);
			// Logs the number of jobs returned, for example <Array, Length=20>.
			LogMethodParams(MethodParametersType.Response
				, "jobs", "<Array, " + (response.jobs == null ? "null" : ("Length=" + response.jobs.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetProperties

		/// <summary>
		/// Method to get batch job properties.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetProperties")]
		public BatchJobGetPropertiesResponse batchJobGetProperties([FromBody]BatchJobGetPropertiesRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetProperties");
			if (content != null)
			{
				// Only the job id is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobGetProperties] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetPropertiesResponse response = new BatchJobGetPropertiesResponse();
			// Stays null on failure.
			response.properties = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetProperties] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetProperties");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);

				// Get job properties
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties = pService.BatchJobGetProperties(jobId);

				// Convert output from Core
				CheckRequiredOutputParameter("properties", properties, false);
				// A null list was rejected above. Each non-null entry needs a non-empty name and
				// display name, and its value may be null.
				response.properties = Convert_ToWS_Array_BatchJobPropertyInfo(properties);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Errors from any stage end here.
				LogException("BatchJobGetProperties", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the property count.
			LogMethodParams(MethodParametersType.Response
				, "properties", "<Array, " + (response.properties == null ? "null" : ("Length=" + response.properties.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobGetTableProperties

		/// <summary>
		/// Method to get batch job table properties.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobGetTableProperties")]
		public BatchJobGetTablePropertiesResponse batchJobGetTableProperties([FromBody]BatchJobGetTablePropertiesRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobGetTableProperties");
			if (content != null)
			{
				// Only the job id is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobGetTableProperties] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobGetTablePropertiesResponse response = new BatchJobGetTablePropertiesResponse();
			// Stays null on failure.
			response.tablePropertyRows = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobGetTableProperties] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobGetTableProperties");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);

				// Get job table properties
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows = pService.BatchJobGetTableProperties(jobId);

				// Convert output from Core
				CheckRequiredOutputParameter("tablePropertyRows", tablePropertyRows, false);
				// Each row must carry a non-null values array, or the row converter throws. The
				// values are then converted with the same property converter used for plain job
				// properties.
				response.tablePropertyRows = Convert_ToWS_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);

				// Success after all rows converted.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobGetTableProperties", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of rows, not the number of cells.
			LogMethodParams(MethodParametersType.Response
				, "tablePropertyRows", "<Array, " + (response.tablePropertyRows == null ? "null" : ("Length=" + response.tablePropertyRows.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobQuery

		/// <summary>
		/// Method to query batch jobs. Returns rows of data with specified fields by using paging. The fields can be used to define which columns
		/// are required to be returned by the query and in which order. Additionally it is possible to sort the query.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobQuery")]
		public BatchJobQueryResponse batchJobQuery([FromBody]BatchJobQueryRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobQuery");
			if (content != null)
			{
				// The filter is logged as present or null, the field list by length, and offset
				// and maxResults by value.
				LogMethodParams(MethodParametersType.Request
					, "filter", "<BatchJobFilterInfo" + (content.filter == null ? ", null" : "") + ">"
					, "fields", "<Array, " + (content.fields == null ? "null" : ("Length=" + content.fields.Length.ToString())) + ">"
					, "offset", "[" + content.offset.ToString() + "]"
					, "maxResults", "[" + content.maxResults.ToString() + "]");
			}
			else
			{
				// Also raised below as a failure.
				LogMessage("ERROR: Request parameters for method [BatchJobQuery] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobQueryResponse response = new BatchJobQueryResponse();
			// Stays null unless the rows converted.
			response.rows = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobQuery] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobQuery");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("pFilter", content.filter, false);
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo filter = Convert_ToCore_BatchJobFilterInfo(content.filter);
				// A null field list is rejected, but an empty one passes to the engine. Each field
				// entry needs a listed fieldType and sortOrder, or its converter throws.
				CheckRequiredInputParameter("aFields", content.fields, false);
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] fields = Convert_ToCore_Array_BatchJobQueryFieldInfo(content.fields);
				CheckRequiredInputParameter("offset", content.offset, false);
				// Offset and maxResults are ints with no range check here. They reach the engine
				// exactly as sent, for example offset 40 and maxResults 20.
				int offset = Convert_ToCore_Int32(content.offset);
				CheckRequiredInputParameter("maxResults", content.maxResults, false);
				int maxResults = Convert_ToCore_Int32(content.maxResults);

				// Query jobs
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] rows = pService.BatchJobQuery(filter, fields, offset, maxResults);

				// Convert output from Core
				CheckRequiredOutputParameter("rows", rows, false);
				// A null row list was rejected above. Each row needs a non-null values array,
				// which is passed on as the same array instance.
				response.rows = Convert_ToWS_Array_BatchJobQueryResultRowInfo(rows);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobQuery", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of rows returned.
			LogMethodParams(MethodParametersType.Response
				, "rows", "<Array, " + (response.rows == null ? "null" : ("Length=" + response.rows.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobReadAttachment

		/// <summary>
		/// Method used to read batch job attachment.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobReadAttachment")]
		public BatchJobReadAttachmentResponse batchJobReadAttachment([FromBody]BatchJobReadAttachmentRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobReadAttachment");
			if (content != null)
			{
				// Id and name are logged in brackets.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "attachmentName", "[" + content.attachmentName + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobReadAttachment] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobReadAttachmentResponse response = new BatchJobReadAttachmentResponse();
			// Stays null on failure.
			response.attachmentContent = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobReadAttachment] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobReadAttachment");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("attachmentName", content.attachmentName, false);
				// The attachment name must be non-empty.
				string attachmentName = Convert_ToCore_String(content.attachmentName);

				// Read job attachment content
				byte[] attachmentContent = pService.BatchJobReadAttachment(jobId, attachmentName);

				// Convert output from Core
				CheckRequiredOutputParameter("attachmentContent", attachmentContent, false);
				// A null byte array was rejected above, and an empty one passes. The bytes are
				// returned as a base64 string, for example the bytes 1, 2, 3 become "AQID".
				response.attachmentContent = Convert_ToWS_Binary(attachmentContent);

				// Success after encoding.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Engine and encoding errors are reported here.
				LogException("BatchJobReadAttachment", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// The logged length is that of the base64 text, not the byte count. It equals four
			// times the byte count divided by three and rounded up, so 3 bytes log as Length=4 and
			// 4 bytes as Length=8.
			LogMethodParams(MethodParametersType.Response
				, "attachmentContent", "<Array, " + (response.attachmentContent == null ? "null" : ("Length=" + response.attachmentContent.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobReadLog

		/// <summary>
		/// Method to get batch job log.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobReadLog")]
		public BatchJobReadLogResponse batchJobReadLog([FromBody]BatchJobReadLogRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobReadLog");
			if (content != null)
			{
				// Only the job id is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobReadLog] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobReadLogResponse response = new BatchJobReadLogResponse();
			// Stays null on failure.
			response.logText = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobReadLog] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobReadLog");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);

				// Read job log
				string logText = pService.BatchJobReadLog(jobId);

				// Convert output from Core
				CheckRequiredOutputParameter("logText", logText, true);
				// The output check above allows an empty string. A job with no log text therefore
				// returns "" with success, and only a null result from the engine fails the call.
				response.logText = Convert_ToWS_String(logText);

				// Success after the text was checked.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobReadLog", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// The whole log text is written into the debug log.
			LogMethodParams(MethodParametersType.Response
				, "logText", "[" + response.logText + "]");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobReceive

		/// <summary>
		/// Method to receive a job for processing. It is typically polled by the batch worker until a job is received.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobReceive")]
		public BatchJobReceiveResponse batchJobReceive([FromBody]BatchJobReceiveRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobReceive");
			if (content != null)
			{
				// Bools and numbers are logged by ToString, for example [True] and [30].
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]"
					, "filterLane", "[" + content.filterLane.ToString() + "]"
					, "lane", "[" + content.lane.ToString() + "]"
					, "workerName", "[" + content.workerName + "]"
					, "timeout", "[" + content.timeout.ToString() + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobReceive] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobReceiveResponse response = new BatchJobReceiveResponse();
			// Defaults to false and null, so any failure tells the client that no job was handed
			// out.
			response.jobReceived = false;
			response.job = null;
			// Receiving a job returns a flag plus an optional job, rather than failing when
			// nothing is available.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobReceive] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobReceive");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty.
				string queueName = Convert_ToCore_String(content.queueName);
				CheckRequiredInputParameter("filterLane", content.filterLane, false);
				// filterLane is a bool, so its check cannot fail. It is passed to the engine
				// together with lane, which is also sent when the flag is false.
				bool filterLane = Convert_ToCore_Boolean(content.filterLane);
				CheckRequiredInputParameter("lane", content.lane, false);
				// lane is a long, so its check cannot fail.
				long lane = Convert_ToCore_Int64(content.lane);
				CheckRequiredInputParameter("workerName", content.workerName, false);
				// The worker name must be non-empty.
				string workerName = Convert_ToCore_String(content.workerName);
				CheckRequiredInputParameter("timeout", content.timeout, false);
				// The timeout is an int with no range check here. It is forwarded unchanged, and
				// its unit is whatever the engine expects.
				int timeout = Convert_ToCore_Int32(content.timeout);

				// Receive job
				Boolean isJobReceived = false;
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo pJob = null;
				// Both outputs come back through out parameters, initialized just above.
				pService.BatchJobReceive(queueName, filterLane
					, lane, workerName, timeout, out isJobReceived, out pJob);

				// Convert output from Core
				CheckRequiredOutputParameter("isJobReceived", isJobReceived, false);
				// isJobReceived is a bool, so this check never fails. The flag is copied as is.
				response.jobReceived = Convert_ToWS_Boolean(isJobReceived);
				// No check precedes this line: when no job was received the engine may return
				// null, and the converter maps null to null. The response's job property is not
				// marked Required.
				response.job = Convert_ToWS_BatchJobInfo(pJob);

				// Success means the call completed. It does not mean a job was received, so
				// clients must read jobReceived.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result, with jobReceived left false.
				LogException("BatchJobReceive", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the flag and whether a job object is present.
			LogMethodParams(MethodParametersType.Response
				, "jobReceived", "[" + response.jobReceived.ToString() + "]"
				, "job", "<BatchJobInfo" + (response.job == null ? ", null" : "") + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobReprioritize

		/// <summary>
		/// Method to update batch job priority.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobReprioritize")]
		public BatchJobReprioritizeResponse batchJobReprioritize([FromBody]BatchJobReprioritizeRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobReprioritize");
			if (content != null)
			{
				// The priority is logged by member name.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "priority", "[" + content.priority.ToString() + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobReprioritize] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobReprioritizeResponse response = new BatchJobReprioritizeResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobReprioritize] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobReprioritize");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("priority", content.priority, false);
				// The enum check cannot fail. The converter accepts only the five listed
				// priorities and throws for anything else.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority priority = Convert_ToCore_BatchJobPriority(content.priority);

				// Update priority
				pService.BatchJobReprioritize(jobId, priority);

				// Success after the engine accepted the new priority.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobReprioritize", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobResubmit

		/// <summary>
		/// Method to re-submit a completed job.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobResubmit")]
		public BatchJobResubmitResponse batchJobResubmit([FromBody]BatchJobResubmitRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobResubmit");
			if (content != null)
			{
				// Id and submitter are logged in brackets.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "submittedBy", "[" + content.submittedBy + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobResubmit] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobResubmitResponse response = new BatchJobResubmitResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobResubmit] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobResubmit");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("submittedBy", content.submittedBy, false);
				// The submitter must be non-empty and is passed on unchanged.
				string submittedBy = Convert_ToCore_String(content.submittedBy);

				// Resubmit job
				pService.BatchJobResubmit(jobId, submittedBy);

				// Success after the engine call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobResubmit", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobSetDescription

		/// <summary>
		/// Method to set batch job description.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobSetDescription")]
		public BatchJobSetDescriptionResponse batchJobSetDescription([FromBody]BatchJobSetDescriptionRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobSetDescription");
			if (content != null)
			{
				// The new description is logged in full.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "description", "[" + content.description + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobSetDescription] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobSetDescriptionResponse response = new BatchJobSetDescriptionResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobSetDescription] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobSetDescription");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				// allowEmptyStrings is true, so the description may be set to "", while null is
				// rejected. This matches the rule used when a job is created.
				CheckRequiredInputParameter("description", content.description, true);
				string description = Convert_ToCore_String(content.description);

				// Set description
				pService.BatchJobSetDescription(jobId, description);

				// Success after the engine call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobSetDescription", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobSetProperties

		/// <summary>
		/// Method to set batch job properties.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobSetProperties")]
		public BatchJobSetPropertiesResponse batchJobSetProperties([FromBody]BatchJobSetPropertiesRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobSetProperties");
			if (content != null)
			{
				// Only the number of properties is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "properties", "<Array, " + (content.properties == null ? "null" : ("Length=" + content.properties.Length.ToString())) + ">");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobSetProperties] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobSetPropertiesResponse response = new BatchJobSetPropertiesResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobSetProperties] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobSetProperties");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				// The property list is required, unlike at job creation, but an empty array
				// passes.
				CheckRequiredInputParameter("aProperties", content.properties, false);
				// Each non-null property needs a non-empty name and display name and a listed
				// value type. A null element is passed through as null.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] properties = Convert_ToCore_Array_BatchJobPropertyInfo(content.properties);

				// Create/update properties
				pService.BatchJobSetProperties(jobId, properties);

				// Success after the engine stored the properties.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobSetProperties", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobSetTableProperties

		/// <summary>
		/// Method to set batch job table properties.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobSetTableProperties")]
		public BatchJobSetTablePropertiesResponse batchJobSetTableProperties([FromBody]BatchJobSetTablePropertiesRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobSetTableProperties");
			if (content != null)
			{
				// Only the number of rows is logged.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "tablePropertyRows", "<Array, " + (content.tablePropertyRows == null ? "null" : ("Length=" + content.tablePropertyRows.Length.ToString())) + ">");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobSetTableProperties] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobSetTablePropertiesResponse response = new BatchJobSetTablePropertiesResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobSetTableProperties] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobSetTableProperties");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				// The row list is required, but an empty array passes.
				CheckRequiredInputParameter("aTablePropertyRows", content.tablePropertyRows, false);
				// Each non-null row must have a non-null values array, whose entries follow the
				// same rules as single properties. A null row is passed through as null.
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] tablePropertyRows = Convert_ToCore_Array_BatchJobTablePropertyRowInfo(content.tablePropertyRows);

				// Create/update table properties
				pService.BatchJobSetTableProperties(jobId, tablePropertyRows);

				// Success after the engine call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobSetTableProperties", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobSubmit

		/// <summary>
		/// Method to submit a batch job of state inactive to queue.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobSubmit")]
		public BatchJobSubmitResponse batchJobSubmit([FromBody]BatchJobSubmitRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobSubmit");
			if (content != null)
			{
				// Id and submitter are logged in brackets.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "submittedBy", "[" + content.submittedBy + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchJobSubmit] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobSubmitResponse response = new BatchJobSubmitResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobSubmit] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobSubmit");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("submittedBy", content.submittedBy, false);
				// The submitter must be non-empty.
				string submittedBy = Convert_ToCore_String(content.submittedBy);

				// Submit job
				pService.BatchJobSubmit(jobId, submittedBy);

				// Success after the engine accepted the submission.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobSubmit", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchJobSwitchLane

		/// <summary>
		/// Method to update batch job lane.
		/// </summary>
		[HttpPost]
		[Route("api/batchJobSwitchLane")]
		public BatchJobSwitchLaneResponse batchJobSwitchLane([FromBody]BatchJobSwitchLaneRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchJobSwitchLane");
			if (content != null)
			{
				// The new lane is logged by value.
				LogMethodParams(MethodParametersType.Request
					, "jobId", "[" + content.jobId + "]"
					, "lane", "[" + content.lane.ToString() + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchJobSwitchLane] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchJobSwitchLaneResponse response = new BatchJobSwitchLaneResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchJobSwitchLane] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchJobSwitchLane");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("jobId", content.jobId, false);
				// The job id must be non-empty.
				string jobId = Convert_ToCore_String(content.jobId);
				CheckRequiredInputParameter("lane", content.lane, false);
				// lane is a long, so its check cannot fail, and there is no range check here. An
				// omitted lane is sent to the engine as 0.
				long lane = Convert_ToCore_Int64(content.lane);

				// Switch lane
				pService.BatchJobSwitchLane(jobId, lane);

				// Success after the engine call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchJobSwitchLane", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueGetList

		/// <summary>
		/// Method to get list of batch queues.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueGetList")]
		public BatchQueueGetListResponse batchQueueGetList([FromBody]BatchQueueGetListRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueGetList");
			if (content != null)
			{
				// The request type has no members, so nothing is logged beyond the header.
				LogMethodParams(MethodParametersType.Request);
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchQueueGetList] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueGetListResponse response = new BatchQueueGetListResponse();
			// Stays null on failure.
			response.queues = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// A body is still required even though it carries no fields.
					throw new IceNetServiceException("Request parameters for method [BatchQueueGetList] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueGetList");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Get queues
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] queues = pService.BatchQueueGetList();

				// Convert output from Core
				CheckRequiredOutputParameter("queues", queues, false);
				// A null list was rejected above. Each queue needs a non-empty name and display
				// name and a non-null description.
				response.queues = Convert_ToWS_Array_BatchQueueInfo(queues);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueGetList", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of queues.
			LogMethodParams(MethodParametersType.Response
				, "queues", "<Array, " + (response.queues == null ? "null" : ("Length=" + response.queues.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueGetPropertyTemplate

		/// <summary>
		/// Method to get batch queue property template.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueGetPropertyTemplate")]
		public BatchQueueGetPropertyTemplateResponse batchQueueGetPropertyTemplate([FromBody]BatchQueueGetPropertyTemplateRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueGetPropertyTemplate");
			if (content != null)
			{
				// Only the queue name is logged.
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchQueueGetPropertyTemplate] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueGetPropertyTemplateResponse response = new BatchQueueGetPropertyTemplateResponse();
			// Stays null on failure.
			response.propertyTemplate = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchQueueGetPropertyTemplate] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueGetPropertyTemplate");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty.
				string queueName = Convert_ToCore_String(content.queueName);

				// Get job property template
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] propertyTemplate = pService.BatchQueueGetPropertyTemplate(queueName);

				// Convert output from Core
				CheckRequiredOutputParameter("propertyTemplate", propertyTemplate, false);
				// The template is converted with the same property converter as a job's
				// properties, so the same field rules apply to each entry.
				response.propertyTemplate = Convert_ToWS_Array_BatchJobPropertyInfo(propertyTemplate);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueGetPropertyTemplate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of template entries.
			LogMethodParams(MethodParametersType.Response
				, "propertyTemplate", "<Array, " + (response.propertyTemplate == null ? "null" : ("Length=" + response.propertyTemplate.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueGetTablePropertyTemplateRow

		/// <summary>
		/// Method to get batch queue table property template.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueGetTablePropertyTemplateRow")]
		public BatchQueueGetTablePropertyTemplateRowResponse batchQueueGetTablePropertyTemplateRow([FromBody]BatchQueueGetTablePropertyTemplateRowRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueGetTablePropertyTemplateRow");
			if (content != null)
			{
				// Only the queue name is logged.
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchQueueGetTablePropertyTemplateRow] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueGetTablePropertyTemplateRowResponse response = new BatchQueueGetTablePropertyTemplateRowResponse();
			// Stays null on failure.
			response.tablePropertyTemplate = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchQueueGetTablePropertyTemplateRow] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueGetTablePropertyTemplateRow");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty.
				string queueName = Convert_ToCore_String(content.queueName);

				// Get job table template
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] tablePropertyTemplate = pService.BatchQueueGetTablePropertyTemplateRow(queueName);

				// Convert output from Core
				CheckRequiredOutputParameter("tablePropertyTemplate", tablePropertyTemplate, false);
				// The engine returns one row's worth of property definitions, not an array of
				// rows. Each entry goes through the same property converter as plain properties.
				response.tablePropertyTemplate = Convert_ToWS_Array_BatchJobPropertyInfo(tablePropertyTemplate);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueGetTablePropertyTemplateRow", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of columns in the template row.
			LogMethodParams(MethodParametersType.Response
				, "tablePropertyTemplate", "<Array, " + (response.tablePropertyTemplate == null ? "null" : ("Length=" + response.tablePropertyTemplate.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueListAvailableTimeZones

		/// <summary>
		/// Method to list all available time zone entries.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueListAvailableTimeZones")]
		public BatchQueueListAvailableTimeZonesResponse batchQueueListAvailableTimeZones([FromBody]BatchQueueListAvailableTimeZonesRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueListAvailableTimeZones");
			if (content != null)
			{
				// The request type has no members to log.
				LogMethodParams(MethodParametersType.Request);
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchQueueListAvailableTimeZones] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueListAvailableTimeZonesResponse response = new BatchQueueListAvailableTimeZonesResponse();
			// Stays null on failure.
			response.availableTimeZones = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// A body is required even without fields.
					throw new IceNetServiceException("Request parameters for method [BatchQueueListAvailableTimeZones] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueListAvailableTimeZones");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Get available time zone entries
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] availableTimeZones = pService.BatchQueueListAvailableTimeZones();

				// Convert output from Core
				CheckRequiredOutputParameter("availableTimeZones", availableTimeZones, false);
				// A null list was rejected above. Each entry needs a non-empty time zone id and
				// display name.
				response.availableTimeZones = Convert_ToWS_Array_BatchScheduleTimeZoneInfo(availableTimeZones);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueListAvailableTimeZones", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of time zones.
			LogMethodParams(MethodParametersType.Response
				, "availableTimeZones", "<Array, " + (response.availableTimeZones == null ? "null" : ("Length=" + response.availableTimeZones.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueLockScheduling

		/// <summary>
		/// Method to lock job scheduling for a queue.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueLockScheduling")]
		public BatchQueueLockSchedulingResponse batchQueueLockScheduling([FromBody]BatchQueueLockSchedulingRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueLockScheduling");
			if (content != null)
			{
				// Only the queue name is logged.
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]");
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchQueueLockScheduling] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueLockSchedulingResponse response = new BatchQueueLockSchedulingResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchQueueLockScheduling] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueLockScheduling");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty.
				string queueName = Convert_ToCore_String(content.queueName);

				// Lock scheduling of jobs
				pService.BatchQueueLockScheduling(queueName);

				// Success after the engine locked scheduling for the queue.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueLockScheduling", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchQueueUnlockScheduling

		/// <summary>
		/// Method to unlock job scheduling for a queue.
		/// </summary>
		[HttpPost]
		[Route("api/batchQueueUnlockScheduling")]
		public BatchQueueUnlockSchedulingResponse batchQueueUnlockScheduling([FromBody]BatchQueueUnlockSchedulingRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchQueueUnlockScheduling");
			if (content != null)
			{
				// Only the queue name is logged.
				LogMethodParams(MethodParametersType.Request
					, "queueName", "[" + content.queueName + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchQueueUnlockScheduling] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchQueueUnlockSchedulingResponse response = new BatchQueueUnlockSchedulingResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchQueueUnlockScheduling] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchQueueUnlockScheduling");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("queueName", content.queueName, false);
				// The queue name must be non-empty. It is the counterpart of the lock action's
				// input.
				string queueName = Convert_ToCore_String(content.queueName);

				// Unlock scheduling of jobs
				pService.BatchQueueUnlockScheduling(queueName);

				// Success after the engine call.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchQueueUnlockScheduling", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchWorkerGetList

		/// <summary>
		/// Method to get list of batch workers.
		/// </summary>
		[HttpPost]
		[Route("api/batchWorkerGetList")]
		public BatchWorkerGetListResponse batchWorkerGetList([FromBody]BatchWorkerGetListRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchWorkerGetList");
			if (content != null)
			{
				// The request type has no members to log.
				LogMethodParams(MethodParametersType.Request);
			}
			else
			{
				// Paired with the exception below.
				LogMessage("ERROR: Request parameters for method [BatchWorkerGetList] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchWorkerGetListResponse response = new BatchWorkerGetListResponse();
			// Stays null on failure.
			response.workers = null;
			try
			{
				// Parameters received
				if (content == null)
				{
					// A body is required even without fields.
					throw new IceNetServiceException("Request parameters for method [BatchWorkerGetList] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchWorkerGetList");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Get workers
				RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] workers = pService.BatchWorkerGetList();

				// Convert output from Core
				CheckRequiredOutputParameter("workers", workers, false);
				// A null list was rejected above. Each worker needs a non-empty name. Its
				// description and notification interval may be empty but not null, and lastActive
				// is labelled UTC.
				response.workers = Convert_ToWS_Array_BatchWorkerInfo(workers);

				// Success after conversion.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchWorkerGetList", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// Logs the number of workers.
			LogMethodParams(MethodParametersType.Response
				, "workers", "<Array, " + (response.workers == null ? "null" : ("Length=" + response.workers.Length.ToString())) + ">");
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion

		#region Method Service: BatchWorkerNotify

		/// <summary>
		/// Method used by the batch worker to send notification to service.
		/// </summary>
		[HttpPost]
		[Route("api/batchWorkerNotify")]
		public BatchWorkerNotifyResponse batchWorkerNotify([FromBody]BatchWorkerNotifyRequest content)
		{
			// Header logged first.
			LogMethodHeader("BatchWorkerNotify");
			if (content != null)
			{
				// Only the worker name is logged.
				LogMethodParams(MethodParametersType.Request
					, "workerName", "[" + content.workerName + "]");
			}
			else
			{
				// Also raised below.
				LogMessage("ERROR: Request parameters for method [BatchWorkerNotify] could not be retrieved.");
			}
			// Assigned on every path.
			ServiceResult serviceResult = null;
			// Prepare response
			BatchWorkerNotifyResponse response = new BatchWorkerNotifyResponse();
			// The only output is the result.
			try
			{
				// Parameters received
				if (content == null)
				{
					// Missing-body failure.
					throw new IceNetServiceException("Request parameters for method [BatchWorkerNotify] could not be retrieved."
						, IceNetExceptionCode.CommonParameterValueIsNull, "BatchWorkerNotify");
				}

				// Initialize service
				AuthenticateUserAndUpdateTicket();
				// Per-request service.
				BatchHubService pService = ServiceFactory.CreateService<BatchHubService>();
				RegisterProviders(pService);

				// Convert input to Core
				CheckRequiredInputParameter("workerName", content.workerName, false);
				// The worker name must be non-empty and is forwarded unchanged.
				string workerName = Convert_ToCore_String(content.workerName);

				// Notify
				pService.BatchWorkerNotify(workerName);

				// Success after the engine recorded the notification.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (System.Exception ex)
			{
				// Failures reported through the result.
				LogException("BatchWorkerNotify", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// Logged for every outcome.
			LogServiceResult(serviceResult);
			// No response fields to log.
			LogMethodParams(MethodParametersType.Response);
			response.serviceResult = serviceResult;

			return response;
		}

		#endregion
		#region Message Helper

		/// <summary>
		/// Method to verify the input within method, service implementation wrapper where applicable.
		/// </summary>
		protected void CheckRequiredInputParameter(string parameterName, object parameter, bool allowEmptyStrings)
		{
			// Check for missing data
			bool parameterMissing = (parameter == null);
			// A value counts as missing when it is null, or when it is a string, empty strings are
			// disallowed, and it is "". Boxed value types such as bool, long, int, DateTime or
			// enums are never null, so for them this check always passes. Whitespace is not empty:
			// (jobId, " ", false) passes, while (jobId, "", false) throws.
			if ((parameterMissing == false) && (parameter is string) && (allowEmptyStrings == false) && (String.IsNullOrEmpty((string)parameter)))
			{
				parameterMissing = true;
			}
			if (parameterMissing)
			{
				// The exception carries parameterName as given by the caller, for example
				// "pAttachment". Each action's catch turns it into a failed ServiceResult.
				ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
			}
		}

		/// <summary>
		/// Method to verify the output within method, service implementation wrapper where applicable.
		/// </summary>
		protected void CheckRequiredOutputParameter(string parameterName, object parameter, bool allowEmptyStrings)
		{
			// Check for missing data
			bool parameterMissing = (parameter == null);
			// Same rule as the input check, applied to engine results and their fields before they
			// are converted for the client.
			if ((parameterMissing == false) && (parameter is string) && (allowEmptyStrings == false) && (String.IsNullOrEmpty((string)parameter)))
			{
				parameterMissing = true;
			}
			if (parameterMissing)
			{
				// The output variant of the exception lets a client tell a bad engine result apart
				// from a bad request.
				ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
			}
		}

		#endregion
		#region Logging Helper

		/// <summary>
		/// Static, so every controller instance writes to the same logger, which is obtained once
		/// when the class is initialized.
		/// </summary>
		protected static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.dm.bt.sv");

		/// <summary>
		/// Method to log information messages.
		/// </summary>
		protected void LogMessage(string msg)
		{
			// All tracing, including the ERROR lines for missing bodies, goes through this single
			// Debug call.
			s_pLog.Debug(msg);
		}

		/// <summary>
		/// Method to log method header.
		/// </summary>
		protected void LogMethodHeader(string method)
		{
			// Produces lines such as "Service call (REST): BatchJobCreate", which the parameter
			// and result lines that follow belong to.
			this.LogMessage("Service call (REST): " + method);
		}

		/// <summary>
		/// Possible types for log messages.
		/// </summary>
		[JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
		public enum MethodParametersType
		{
			/// <summary>
			/// Only tells LogMethodParams which prefix to write. The JsonConverter attribute makes
			/// Newtonsoft write the names, not numbers, if the value is ever serialized.
			/// </summary>
			Request,
			Response,
		}

		/// <summary>
		/// Method to log method parameters.
		/// </summary>
		protected void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			// Callers pass name/value pairs as a flat array. A call with no pairs, as the
			// data-less responses make, returns here.
			if (aParams == null)
			{
				return;
			}
			if (aParams.Length == 0)
			{
				return;
			}
			// The loop runs Length/2 times, so an odd trailing element is ignored. With five
			// strings, two pairs are logged and the fifth is dropped.
			for (int i = 0; i < aParams.Length / 2; i++)
			{
				string id = aParams[i * 2];
				// Element 2i is the name and 2i+1 its already-formatted value, so for i=1 the pair
				// is elements 2 and 3.
				string value = aParams[i * 2 + 1];
				if (parametersType == MethodParametersType.Request)
				{
					// {0,-20} left-aligns the name in 20 characters, so "jobId" is followed by 15
					// spaces before the equals sign. Longer names are not cut.
					LogMessage(String.Format("\tRequest:  {0,-20} = {1}", id, value));
				}
				else
				{
					LogMessage(String.Format("\tResponse: {0,-20} = {1}", id, value));
				}
			}
		}

		/// <summary>
		/// Method to log container results.
		/// </summary>
		protected void LogServiceResult(ServiceResult result)
		{
			// The result must not be null: it is read without a guard. Every caller passes a
			// result assigned on all paths.
			if (result.Success)
			{
				LogMessage("\tResult: Success");
			}
			else
			{
				LogMessage("\tResult: Error");
				// Category and platform code are logged via ToString, so enums show their names.
				LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
				LogMessage("\tErrorMessage: " + result.ErrorMessage);
				LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
				// Error values are listed one per line with their index, for example ErrorValue[0]
				// and ErrorValue[1]. A null or empty array writes none.
				if ((result.PlatformErrorValues != null) && (result.PlatformErrorValues.Length != 0))
				{
					for (int i = 0; i < result.PlatformErrorValues.Length; i++)
					{
						LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
					}
				}
				// Developer details are logged last, after all error values.
				LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
			}
		}

		/// <summary>
		/// Method to log exceptions.
		/// </summary>
		protected void LogException(string methodName, Exception ex)
		{
			// Logged at Info with the exception object attached, unlike the Debug tracing, and
			// formatted as "Service Method [Name=BatchJobGetList] Error: " followed by the
			// exception message.
			s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
		}

		#endregion
		#region Convert Input/Output Helper

		private RaltaDor.IceNet.Core.Model.AttrValueType Convert_ToCore_AttrValueType(AttrValueType input)
		{
			// Maps the six web value types to the core ones by member, not by number. Any other
			// value throws ArgumentException, which aborts the enclosing action as a failed
			// result.
			if (input == AttrValueType.String) { return RaltaDor.IceNet.Core.Model.AttrValueType.String; }
			if (input == AttrValueType.Enum) { return RaltaDor.IceNet.Core.Model.AttrValueType.Enum; }
			if (input == AttrValueType.Bool) { return RaltaDor.IceNet.Core.Model.AttrValueType.Bool; }
			if (input == AttrValueType.Integer) { return RaltaDor.IceNet.Core.Model.AttrValueType.Integer; }
			if (input == AttrValueType.Real) { return RaltaDor.IceNet.Core.Model.AttrValueType.Real; }
			if (input == AttrValueType.DateTime) { return RaltaDor.IceNet.Core.Model.AttrValueType.DateTime; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private AttrValueType Convert_ToWS_AttrValueType(RaltaDor.IceNet.Core.Model.AttrValueType input)
		{
			// Reverse of the mapping above, with the same six members. An unknown core value
			// throws and fails the response conversion.
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.String) { return AttrValueType.String; }
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Enum) { return AttrValueType.Enum; }
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Bool) { return AttrValueType.Bool; }
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Integer) { return AttrValueType.Integer; }
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.Real) { return AttrValueType.Real; }
			if (input == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime) { return AttrValueType.DateTime; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo Convert_ToCore_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo input)
		{
			// A null vault maps to null, so null entries in a list are passed through rather than
			// rejected.
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo();
			// Name and display name must be non-empty. The description may be empty but not null.
			CheckRequiredInputParameter("BatchHubVaultInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			CheckRequiredInputParameter("BatchHubVaultInfo.DisplayName", input.displayName, false);
			output.DisplayName = Convert_ToCore_String(input.displayName);
			CheckRequiredInputParameter("BatchHubVaultInfo.Description", input.description, true);
			output.Description = Convert_ToCore_String(input.description);
			CheckRequiredInputParameter("BatchHubVaultInfo.VaultType", input.vaultType, false);
			// The vault type check never fails, since the value is an enum, but the converter
			// accepts only the three listed vault types.
			output.VaultType = Convert_ToCore_VaultType(input.vaultType);
			CheckRequiredInputParameter("BatchHubVaultInfo.IsAvailable", input.isAvailable, false);
			// The two flags and the maximum request size are value types, so their checks always
			// pass and the values are copied as is.
			output.IsAvailable = Convert_ToCore_Boolean(input.isAvailable);
			CheckRequiredInputParameter("BatchHubVaultInfo.IsHttpSupported", input.isHttpSupported, false);
			output.IsHttpSupported = Convert_ToCore_Boolean(input.isHttpSupported);
			CheckRequiredInputParameter("BatchHubVaultInfo.MaxRequestSize", input.maxRequestSize, false);
			output.MaxRequestSize = Convert_ToCore_Int64(input.maxRequestSize);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo Convert_ToWS_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo();
			// The same field rules as the input direction, now applied to what the engine
			// returned.
			CheckRequiredOutputParameter("BatchHubVaultInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchHubVaultInfo.DisplayName", input.DisplayName, false);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			CheckRequiredOutputParameter("BatchHubVaultInfo.Description", input.Description, true);
			output.description = Convert_ToWS_String(input.Description);
			CheckRequiredOutputParameter("BatchHubVaultInfo.VaultType", input.VaultType, false);
			// An unknown core vault type throws here, failing the whole vault listing.
			output.vaultType = Convert_ToWS_VaultType(input.VaultType);
			CheckRequiredOutputParameter("BatchHubVaultInfo.IsAvailable", input.IsAvailable, false);
			output.isAvailable = Convert_ToWS_Boolean(input.IsAvailable);
			CheckRequiredOutputParameter("BatchHubVaultInfo.IsHttpSupported", input.IsHttpSupported, false);
			output.isHttpSupported = Convert_ToWS_Boolean(input.IsHttpSupported);
			CheckRequiredOutputParameter("BatchHubVaultInfo.MaxRequestSize", input.MaxRequestSize, false);
			// The maximum request size is copied unchanged as a long.
			output.maxRequestSize = Convert_ToWS_Int64(input.MaxRequestSize);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] Convert_ToCore_Array_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo[] input)
		{
			// Null becomes an empty array, so the engine never sees a null vault list.
			if (input == null)
			{
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[0];
			}
			// Elements are converted in order into a list and then copied to an array, so the
			// result has the input's length, with null entries kept as null.
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				result.Add(Convert_ToCore_BatchHubVaultInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo[] Convert_ToWS_Array_BatchHubVaultInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchHubVaultInfo[] input)
		{
			// Null becomes an empty array for the client too.
			if (input == null)
			{
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchHubVaultInfo>();
			// Each element re-checks its required fields. The first failing element aborts the
			// loop.
			for (int i = 0; i < input.Length; i++)
			{
				result.Add(Convert_ToWS_BatchHubVaultInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo Convert_ToCore_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo input)
		{
			// No null guard: a null input throws NullReferenceException on the first field read.
			// Callers must ensure it is non-null, as the add-attachment action does.
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo();
			CheckRequiredInputParameter("BatchJobAttachmentCreateInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			// Name and file name are required and must be non-empty.
			CheckRequiredInputParameter("BatchJobAttachmentCreateInfo.FileName", input.fileName, false);
			output.FileName = Convert_ToCore_String(input.fileName);
			// contentUuid is optional and copied unchecked, so null or "" are passed through.
			output.ContentUuid = Convert_ToCore_String(input.contentUuid);
			// content is base64. A null or empty string becomes an empty byte array, and invalid
			// base64 throws FormatException.
			output.Content = Convert_ToCore_Binary(input.content);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo Convert_ToWS_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo input)
		{
			// No null guard in this direction either.
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo();
			CheckRequiredOutputParameter("BatchJobAttachmentCreateInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchJobAttachmentCreateInfo.FileName", input.FileName, false);
			output.fileName = Convert_ToWS_String(input.FileName);
			// The content uuid is copied unchecked, like its input counterpart.
			output.contentUuid = Convert_ToWS_String(input.ContentUuid);
			// Bytes are base64-encoded again, and null bytes become "".
			output.content = Convert_ToWS_Binary(input.Content);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] Convert_ToCore_Array_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array, but null elements are not tolerated, since the item
				// converter has no guard.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// A null element throws here and fails the job creation.
				result.Add(Convert_ToCore_BatchJobAttachmentCreateInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo[] Convert_ToWS_Array_BatchJobAttachmentCreateInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentCreateInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array for the client.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentCreateInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each element is converted in order.
				result.Add(Convert_ToWS_BatchJobAttachmentCreateInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo Convert_ToCore_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo input)
		{
			// No null guard, so a null element in an attachment list throws during conversion.
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo();
			CheckRequiredInputParameter("BatchJobAttachmentInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			CheckRequiredInputParameter("BatchJobAttachmentInfo.FileName", input.fileName, false);
			output.FileName = Convert_ToCore_String(input.fileName);
			// contentSize is a long, so this check cannot fail.
			CheckRequiredInputParameter("BatchJobAttachmentInfo.ContentSize", input.contentSize, false);
			output.ContentSize = Convert_ToCore_Int64(input.contentSize);
			// The vault name must be non-empty.
			CheckRequiredInputParameter("BatchJobAttachmentInfo.VaultName", input.vaultName, false);
			output.VaultName = Convert_ToCore_String(input.vaultName);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo Convert_ToWS_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo input)
		{
			// No null guard: a null attachment from the engine fails the listing.
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo();
			CheckRequiredOutputParameter("BatchJobAttachmentInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchJobAttachmentInfo.FileName", input.FileName, false);
			output.fileName = Convert_ToWS_String(input.FileName);
			CheckRequiredOutputParameter("BatchJobAttachmentInfo.ContentSize", input.ContentSize, false);
			output.contentSize = Convert_ToWS_Int64(input.ContentSize);
			// The vault name returned for each attachment must be non-empty, or the listing fails.
			CheckRequiredOutputParameter("BatchJobAttachmentInfo.VaultName", input.VaultName, false);
			output.vaultName = Convert_ToWS_String(input.VaultName);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] Convert_ToCore_Array_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo[] input)
		{
			// Null becomes an empty array.
			if (input == null)
			{
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each element is converted in order.
				result.Add(Convert_ToCore_BatchJobAttachmentInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo[] Convert_ToWS_Array_BatchJobAttachmentInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobAttachmentInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array for the client.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobAttachmentInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each element is re-checked.
				result.Add(Convert_ToWS_BatchJobAttachmentInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus Convert_ToCore_BatchJobCompletionStatus(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus input)
		{
			// Maps the four completion states by member. Any other value throws ArgumentException.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.NotCompleted) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Success) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Warning) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Error) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus Convert_ToWS_BatchJobCompletionStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus input)
		{
			// Reverse mapping over the same four members.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.NotCompleted) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.NotCompleted; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Success) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Success; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Warning) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Warning; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobCompletionStatus.Error) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobCompletionStatus.Error; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType Convert_ToCore_BatchJobFilterConstraintType(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType input)
		{
			// Maps the eight comparison kinds by member. Between is one of them, and the filter
			// types pair it with separate upper-bound fields. Any other value throws.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Equal) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.NotEqual) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Like) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Between) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Less) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.LessEqual) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Greater) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.GreaterEqual) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType Convert_ToWS_BatchJobFilterConstraintType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType input)
		{
			// Reverse mapping over the same eight members.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Equal) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Equal; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.NotEqual) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.NotEqual; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Like) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Like; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Between) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Between; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Less) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Less; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.LessEqual) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.LessEqual; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.Greater) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.Greater; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterConstraintType.GreaterEqual) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterConstraintType.GreaterEqual; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo Convert_ToCore_BatchJobFilterInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterInfo input)
		{
			// Null maps to null, though the list and query actions reject a null filter before
			// calling this.
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo();
			// No field here is checked for presence. Every value is copied whether or not its
			// Filter flag is set, so a disabled criterion still travels to the engine.
			output.FilterQueue = Convert_ToCore_Boolean(input.filterQueue);
			output.QueueName = Convert_ToCore_String(input.queueName);
			output.FilterLane = Convert_ToCore_Boolean(input.filterLane);
			output.Lane = Convert_ToCore_Int64(input.lane);
			output.FilterSubmittedBy = Convert_ToCore_Boolean(input.filterSubmittedBy);
			output.SubmittedBy = Convert_ToCore_String(input.submittedBy);
			output.FilterSubmittedOn = Convert_ToCore_Boolean(input.filterSubmittedOn);
			// The constraint-type enums are converted even when their filter flag is false, so
			// they must still hold a listed value or the whole call fails.
			output.SubmittedOnFilterType = Convert_ToCore_BatchJobFilterConstraintType(input.submittedOnFilterType);
			// Dates are copied with whatever DateTimeKind the deserializer gave them. Only the
			// output direction relabels dates as UTC.
			output.SubmittedOn = Convert_ToCore_DateTime(input.submittedOn);
			output.SubmittedOnUpper = Convert_ToCore_DateTime(input.submittedOnUpper);
			output.FilterProcessedBy = Convert_ToCore_Boolean(input.filterProcessedBy);
			output.ProcessedBy = Convert_ToCore_String(input.processedBy);
			output.FilterScheduledOn = Convert_ToCore_Boolean(input.filterScheduledOn);
			output.ScheduledOnFilterType = Convert_ToCore_BatchJobFilterConstraintType(input.scheduledOnFilterType);
			output.ScheduledOn = Convert_ToCore_DateTime(input.scheduledOn);
			output.ScheduledOnUpper = Convert_ToCore_DateTime(input.scheduledOnUpper);
			output.FilterCompletedOn = Convert_ToCore_Boolean(input.filterCompletedOn);
			output.CompletedOnFilterType = Convert_ToCore_BatchJobFilterConstraintType(input.completedOnFilterType);
			output.CompletedOn = Convert_ToCore_DateTime(input.completedOn);
			output.CompletedOnUpper = Convert_ToCore_DateTime(input.completedOnUpper);
			output.FilterStatus = Convert_ToCore_Boolean(input.filterStatus);
			output.Status = Convert_ToCore_BatchJobStatus(input.status);
			output.FilterCompletionStatus = Convert_ToCore_Boolean(input.filterCompletionStatus);
			// The completion status must be one of the four listed members even when completion
			// filtering is off.
			output.CompletionStatus = Convert_ToCore_BatchJobCompletionStatus(input.completionStatus);
			output.FilterProcessingExpired = Convert_ToCore_Boolean(input.filterProcessingExpired);
			output.FilterPriority = Convert_ToCore_Boolean(input.filterPriority);
			output.PriorityFilterType = Convert_ToCore_BatchJobFilterConstraintType(input.priorityFilterType);
			// Both priority bounds are converted, and each must be one of the five listed
			// priorities.
			output.Priority = Convert_ToCore_BatchJobPriority(input.priority);
			output.PriorityUpper = Convert_ToCore_BatchJobPriority(input.priorityUpper);
			output.FilterDependenciesOf = Convert_ToCore_Boolean(input.filterDependenciesOf);
			output.DependenciesOf = Convert_ToCore_String(input.dependenciesOf);
			output.FilterDependingOn = Convert_ToCore_Boolean(input.filterDependingOn);
			output.DependingOn = Convert_ToCore_String(input.dependingOn);
			// Null property criteria become an empty array.
			output.Properties = Convert_ToCore_Array_BatchJobFilterPropertyInfo(input.properties);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterInfo Convert_ToWS_BatchJobFilterInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterInfo();
			// Mirror of the input converter, with the same field order. Dates returned here are
			// relabeled as UTC.
			output.filterQueue = Convert_ToWS_Boolean(input.FilterQueue);
			output.queueName = Convert_ToWS_String(input.QueueName);
			output.filterLane = Convert_ToWS_Boolean(input.FilterLane);
			output.lane = Convert_ToWS_Int64(input.Lane);
			output.filterSubmittedBy = Convert_ToWS_Boolean(input.FilterSubmittedBy);
			output.submittedBy = Convert_ToWS_String(input.SubmittedBy);
			output.filterSubmittedOn = Convert_ToWS_Boolean(input.FilterSubmittedOn);
			output.submittedOnFilterType = Convert_ToWS_BatchJobFilterConstraintType(input.SubmittedOnFilterType);
			output.submittedOn = Convert_ToWS_DateTime(input.SubmittedOn);
			output.submittedOnUpper = Convert_ToWS_DateTime(input.SubmittedOnUpper);
			output.filterProcessedBy = Convert_ToWS_Boolean(input.FilterProcessedBy);
			output.processedBy = Convert_ToWS_String(input.ProcessedBy);
			output.filterScheduledOn = Convert_ToWS_Boolean(input.FilterScheduledOn);
			output.scheduledOnFilterType = Convert_ToWS_BatchJobFilterConstraintType(input.ScheduledOnFilterType);
			output.scheduledOn = Convert_ToWS_DateTime(input.ScheduledOn);
			output.scheduledOnUpper = Convert_ToWS_DateTime(input.ScheduledOnUpper);
			output.filterCompletedOn = Convert_ToWS_Boolean(input.FilterCompletedOn);
			output.completedOnFilterType = Convert_ToWS_BatchJobFilterConstraintType(input.CompletedOnFilterType);
			output.completedOn = Convert_ToWS_DateTime(input.CompletedOn);
			output.completedOnUpper = Convert_ToWS_DateTime(input.CompletedOnUpper);
			output.filterStatus = Convert_ToWS_Boolean(input.FilterStatus);
			// An unknown status from the engine throws here.
			output.status = Convert_ToWS_BatchJobStatus(input.Status);
			output.filterCompletionStatus = Convert_ToWS_Boolean(input.FilterCompletionStatus);
			output.completionStatus = Convert_ToWS_BatchJobCompletionStatus(input.CompletionStatus);
			output.filterProcessingExpired = Convert_ToWS_Boolean(input.FilterProcessingExpired);
			output.filterPriority = Convert_ToWS_Boolean(input.FilterPriority);
			output.priorityFilterType = Convert_ToWS_BatchJobFilterConstraintType(input.PriorityFilterType);
			output.priority = Convert_ToWS_BatchJobPriority(input.Priority);
			output.priorityUpper = Convert_ToWS_BatchJobPriority(input.PriorityUpper);
			output.filterDependenciesOf = Convert_ToWS_Boolean(input.FilterDependenciesOf);
			output.dependenciesOf = Convert_ToWS_String(input.DependenciesOf);
			output.filterDependingOn = Convert_ToWS_Boolean(input.FilterDependingOn);
			output.dependingOn = Convert_ToWS_String(input.DependingOn);
			// Null criteria become an empty array.
			output.properties = Convert_ToWS_Array_BatchJobFilterPropertyInfo(input.Properties);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo Convert_ToCore_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo input)
		{
			// No null guard, so a null entry in a filter's property list throws.
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo();
			// The property name must be non-empty.
			CheckRequiredInputParameter("BatchJobFilterPropertyInfo.PropertyName", input.propertyName, false);
			output.PropertyName = Convert_ToCore_String(input.propertyName);
			// The constraint check cannot fail, since it is an enum, but the converter throws on
			// an unlisted value.
			CheckRequiredInputParameter("BatchJobFilterPropertyInfo.ConstraintType", input.constraintType, false);
			output.ConstraintType = Convert_ToCore_BatchJobFilterConstraintType(input.constraintType);
			// The value may be "" but not null.
			CheckRequiredInputParameter("BatchJobFilterPropertyInfo.PropertyValue", input.propertyValue, true);
			output.PropertyValue = Convert_ToCore_String(input.propertyValue);
			// The upper value is optional and copied unchecked.
			output.PropertyValueUpper = Convert_ToCore_String(input.propertyValueUpper);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo Convert_ToWS_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo input)
		{
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo();
			// The same rules applied to engine output.
			CheckRequiredOutputParameter("BatchJobFilterPropertyInfo.PropertyName", input.PropertyName, false);
			output.propertyName = Convert_ToWS_String(input.PropertyName);
			CheckRequiredOutputParameter("BatchJobFilterPropertyInfo.ConstraintType", input.ConstraintType, false);
			output.constraintType = Convert_ToWS_BatchJobFilterConstraintType(input.ConstraintType);
			CheckRequiredOutputParameter("BatchJobFilterPropertyInfo.PropertyValue", input.PropertyValue, true);
			output.propertyValue = Convert_ToWS_String(input.PropertyValue);
			// The upper value is copied unchecked, as on input.
			output.propertyValueUpper = Convert_ToWS_String(input.PropertyValueUpper);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] Convert_ToCore_Array_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// A null element throws in the item converter.
				result.Add(Convert_ToCore_BatchJobFilterPropertyInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo[] Convert_ToWS_Array_BatchJobFilterPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobFilterPropertyInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array for the client.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobFilterPropertyInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each element is converted in order.
				result.Add(Convert_ToWS_BatchJobFilterPropertyInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo Convert_ToCore_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo();
			// Id, queue name and submitter must be non-empty. The description may be empty but not
			// null.
			CheckRequiredInputParameter("BatchJobInfo.Id", input.id, false);
			output.Id = Convert_ToCore_String(input.id);
			CheckRequiredInputParameter("BatchJobInfo.Description", input.description, true);
			output.Description = Convert_ToCore_String(input.description);
			CheckRequiredInputParameter("BatchJobInfo.QueueName", input.queueName, false);
			output.QueueName = Convert_ToCore_String(input.queueName);
			CheckRequiredInputParameter("BatchJobInfo.Lane", input.lane, false);
			// Lane, priority, status and completion status are value types, so their checks cannot
			// fail. The enum converters still reject unlisted members.
			output.Lane = Convert_ToCore_Int64(input.lane);
			CheckRequiredInputParameter("BatchJobInfo.Priority", input.priority, false);
			output.Priority = Convert_ToCore_BatchJobPriority(input.priority);
			CheckRequiredInputParameter("BatchJobInfo.Status", input.status, false);
			output.Status = Convert_ToCore_BatchJobStatus(input.status);
			CheckRequiredInputParameter("BatchJobInfo.CompletionStatus", input.completionStatus, false);
			output.CompletionStatus = Convert_ToCore_BatchJobCompletionStatus(input.completionStatus);
			CheckRequiredInputParameter("BatchJobInfo.SubmittedBy", input.submittedBy, false);
			output.SubmittedBy = Convert_ToCore_String(input.submittedBy);
			CheckRequiredInputParameter("BatchJobInfo.SubmittedOn", input.submittedOn, false);
			// SubmittedOn is a DateTime, so this check always passes.
			output.SubmittedOn = Convert_ToCore_DateTime(input.submittedOn);
			// Scheduled time, processor and completion time are optional and copied unchecked.
			output.ScheduledOn = Convert_ToCore_DateTime(input.scheduledOn);
			output.ProcessedBy = Convert_ToCore_String(input.processedBy);
			output.CompletedOn = Convert_ToCore_DateTime(input.completedOn);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo Convert_ToWS_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo input)
		{
			// Null maps to null, which lets the receive action return no job without failing.
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo();
			// The engine's job must have a non-empty id, queue name and submitter, or the response
			// fails.
			CheckRequiredOutputParameter("BatchJobInfo.Id", input.Id, false);
			output.id = Convert_ToWS_String(input.Id);
			CheckRequiredOutputParameter("BatchJobInfo.Description", input.Description, true);
			output.description = Convert_ToWS_String(input.Description);
			CheckRequiredOutputParameter("BatchJobInfo.QueueName", input.QueueName, false);
			output.queueName = Convert_ToWS_String(input.QueueName);
			CheckRequiredOutputParameter("BatchJobInfo.Lane", input.Lane, false);
			output.lane = Convert_ToWS_Int64(input.Lane);
			CheckRequiredOutputParameter("BatchJobInfo.Priority", input.Priority, false);
			output.priority = Convert_ToWS_BatchJobPriority(input.Priority);
			CheckRequiredOutputParameter("BatchJobInfo.Status", input.Status, false);
			output.status = Convert_ToWS_BatchJobStatus(input.Status);
			CheckRequiredOutputParameter("BatchJobInfo.CompletionStatus", input.CompletionStatus, false);
			output.completionStatus = Convert_ToWS_BatchJobCompletionStatus(input.CompletionStatus);
			CheckRequiredOutputParameter("BatchJobInfo.SubmittedBy", input.SubmittedBy, false);
			output.submittedBy = Convert_ToWS_String(input.SubmittedBy);
			CheckRequiredOutputParameter("BatchJobInfo.SubmittedOn", input.SubmittedOn, false);
			// Dates are relabeled as UTC without shifting: a value of 10:00 with Kind Local is
			// returned as 10:00 with Kind Utc.
			output.submittedOn = Convert_ToWS_DateTime(input.SubmittedOn);
			output.scheduledOn = Convert_ToWS_DateTime(input.ScheduledOn);
			output.processedBy = Convert_ToWS_String(input.ProcessedBy);
			// The completion time is relabeled too, even when the engine left it at its default.
			output.completedOn = Convert_ToWS_DateTime(input.CompletedOn);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] Convert_ToCore_Array_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchJobInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo[] Convert_ToWS_Array_BatchJobInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array for the client.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each job is re-checked field by field.
				result.Add(Convert_ToWS_BatchJobInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority Convert_ToCore_BatchJobPriority(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority input)
		{
			// Maps the five priorities by member. Any other value throws ArgumentException.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.VeryLow) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.Low) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.Normal) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.High) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.VeryHigh) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority Convert_ToWS_BatchJobPriority(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority input)
		{
			// Reverse mapping over the same five members.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryLow) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.VeryLow; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Low) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.Low; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.Normal) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.Normal; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.High) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.High; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPriority.VeryHigh) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPriority.VeryHigh; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo Convert_ToCore_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo input)
		{
			// Null maps to null, so null entries in property arrays are passed through.
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo();
			CheckRequiredInputParameter("BatchJobPropertyInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			// Name and display name must be non-empty.
			CheckRequiredInputParameter("BatchJobPropertyInfo.DisplayName", input.displayName, false);
			output.DisplayName = Convert_ToCore_String(input.displayName);
			CheckRequiredInputParameter("BatchJobPropertyInfo.ValueType", input.valueType, false);
			// The value type must be one of the six listed types.
			output.ValueType = Convert_ToCore_AttrValueType(input.valueType);
			// The value itself is optional and copied unchecked, so it may be null.
			output.Value = Convert_ToCore_String(input.value);
			// A bool, so the check cannot fail.
			CheckRequiredInputParameter("BatchJobPropertyInfo.IsValueAssigned", input.isValueAssigned, false);
			output.IsValueAssigned = Convert_ToCore_Boolean(input.isValueAssigned);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo Convert_ToWS_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo();
			// Same field rules applied to engine output.
			CheckRequiredOutputParameter("BatchJobPropertyInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchJobPropertyInfo.DisplayName", input.DisplayName, false);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			CheckRequiredOutputParameter("BatchJobPropertyInfo.ValueType", input.ValueType, false);
			output.valueType = Convert_ToWS_AttrValueType(input.ValueType);
			// The value is copied unchecked, and may be null.
			output.value = Convert_ToWS_String(input.Value);
			CheckRequiredOutputParameter("BatchJobPropertyInfo.IsValueAssigned", input.IsValueAssigned, false);
			output.isValueAssigned = Convert_ToWS_Boolean(input.IsValueAssigned);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] Convert_ToCore_Array_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchJobPropertyInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo[] Convert_ToWS_Array_BatchJobPropertyInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobPropertyInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array for the client.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobPropertyInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each property is converted in order.
				result.Add(Convert_ToWS_BatchJobPropertyInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo Convert_ToCore_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo();
			CheckRequiredInputParameter("BatchJobQueryFieldInfo.FieldType", input.fieldType, false);
			// The field type must be one of the fourteen listed members.
			output.FieldType = Convert_ToCore_BatchJobQueryFieldType(input.fieldType);
			// The property name is copied unchecked, so it may be null for fields that are not
			// properties.
			output.PropertyName = Convert_ToCore_String(input.propertyName);
			output.SortPriority = Convert_ToCore_Int32(input.sortPriority);
			// The sort priority is copied as is. The sort order must be Ascending or Descending,
			// or the converter throws.
			output.SortOrder = Convert_ToCore_SortOrder(input.sortOrder);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo Convert_ToWS_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo();
			CheckRequiredOutputParameter("BatchJobQueryFieldInfo.FieldType", input.FieldType, false);
			// Reverse conversion with the same rules.
			output.fieldType = Convert_ToWS_BatchJobQueryFieldType(input.FieldType);
			output.propertyName = Convert_ToWS_String(input.PropertyName);
			output.sortPriority = Convert_ToWS_Int32(input.SortPriority);
			output.sortOrder = Convert_ToWS_SortOrder(input.SortOrder);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] Convert_ToCore_Array_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchJobQueryFieldInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo[] Convert_ToWS_Array_BatchJobQueryFieldInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each field is converted in order.
				result.Add(Convert_ToWS_BatchJobQueryFieldInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType Convert_ToCore_BatchJobQueryFieldType(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType input)
		{
			// Maps the fourteen query field types by member. Any other value throws
			// ArgumentException.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Id) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Description) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.QueueName) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Lane) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Priority) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Status) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.CompletionStatus) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ProcessingExpired) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.SubmittedBy) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.SubmittedOn) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ScheduledOn) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ProcessedBy) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.CompletedOn) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Property) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType Convert_ToWS_BatchJobQueryFieldType(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType input)
		{
			// Reverse mapping over the same fourteen members.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Id) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Id; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Description) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Description; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.QueueName) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.QueueName; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Lane) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Lane; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Priority) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Priority; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Status) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Status; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletionStatus) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.CompletionStatus; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessingExpired) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ProcessingExpired; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedBy) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.SubmittedBy; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.SubmittedOn) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.SubmittedOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ScheduledOn) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ScheduledOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.ProcessedBy) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.ProcessedBy; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.CompletedOn) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.CompletedOn; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryFieldType.Property) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryFieldType.Property; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo Convert_ToCore_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo();
			// A row's values array must be non-null. Empty arrays and null or empty entries inside
			// it pass.
			CheckRequiredInputParameter("BatchJobQueryResultRowInfo.Values", input.values, false);
			// The same array instance is kept, not copied.
			output.Values = Convert_ToCore_Array_String(input.values);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo Convert_ToWS_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo();
			// A row from the engine with null values fails the whole query.
			CheckRequiredOutputParameter("BatchJobQueryResultRowInfo.Values", input.Values, false);
			// Passed through as the same array instance.
			output.values = Convert_ToWS_Array_String(input.Values);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] Convert_ToCore_Array_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null rows are passed through as null.
				result.Add(Convert_ToCore_BatchJobQueryResultRowInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo[] Convert_ToWS_Array_BatchJobQueryResultRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobQueryResultRowInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobQueryResultRowInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each row is converted in order.
				result.Add(Convert_ToWS_BatchJobQueryResultRowInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus Convert_ToCore_BatchJobStatus(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus input)
		{
			// Maps the four job statuses by member. Any other value throws ArgumentException.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Inactive) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Waiting) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Processing) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Completed) { return RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus Convert_ToWS_BatchJobStatus(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus input)
		{
			// Reverse mapping over the same four members.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Inactive) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Inactive; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Waiting) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Waiting; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Processing) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Processing; }
			if (input == RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobStatus.Completed) { return RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobStatus.Completed; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo Convert_ToCore_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo();
			// The row's values must be non-null.
			CheckRequiredInputParameter("BatchJobTablePropertyRowInfo.Values", input.values, false);
			// A row is an array of property infos, converted with the single-property rules.
			output.Values = Convert_ToCore_Array_BatchJobPropertyInfo(input.values);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo Convert_ToWS_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo();
			// Same rule applied to engine rows.
			CheckRequiredOutputParameter("BatchJobTablePropertyRowInfo.Values", input.Values, false);
			output.values = Convert_ToWS_Array_BatchJobPropertyInfo(input.Values);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] Convert_ToCore_Array_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null rows are passed through as null.
				result.Add(Convert_ToCore_BatchJobTablePropertyRowInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo[] Convert_ToWS_Array_BatchJobTablePropertyRowInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchJobTablePropertyRowInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchJobTablePropertyRowInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each row is converted in order.
				result.Add(Convert_ToWS_BatchJobTablePropertyRowInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo Convert_ToCore_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo();
			// Name and display name must be non-empty. The description may be empty but not null.
			CheckRequiredInputParameter("BatchQueueInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			CheckRequiredInputParameter("BatchQueueInfo.DisplayName", input.displayName, false);
			output.DisplayName = Convert_ToCore_String(input.displayName);
			CheckRequiredInputParameter("BatchQueueInfo.Description", input.description, true);
			output.Description = Convert_ToCore_String(input.description);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo Convert_ToWS_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo();
			// Same rules applied to engine output.
			CheckRequiredOutputParameter("BatchQueueInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchQueueInfo.DisplayName", input.DisplayName, false);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			CheckRequiredOutputParameter("BatchQueueInfo.Description", input.Description, true);
			output.description = Convert_ToWS_String(input.Description);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] Convert_ToCore_Array_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchQueueInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo[] Convert_ToWS_Array_BatchQueueInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchQueueInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchQueueInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each queue is converted in order.
				result.Add(Convert_ToWS_BatchQueueInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo Convert_ToCore_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo();
			// Both the id and the display name must be non-empty.
			CheckRequiredInputParameter("BatchScheduleTimeZoneInfo.TimeZoneId", input.timeZoneId, false);
			output.TimeZoneId = Convert_ToCore_String(input.timeZoneId);
			CheckRequiredInputParameter("BatchScheduleTimeZoneInfo.DisplayName", input.displayName, false);
			output.DisplayName = Convert_ToCore_String(input.displayName);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo Convert_ToWS_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo();
			// Same rules applied to engine output.
			CheckRequiredOutputParameter("BatchScheduleTimeZoneInfo.TimeZoneId", input.TimeZoneId, false);
			output.timeZoneId = Convert_ToWS_String(input.TimeZoneId);
			CheckRequiredOutputParameter("BatchScheduleTimeZoneInfo.DisplayName", input.DisplayName, false);
			output.displayName = Convert_ToWS_String(input.DisplayName);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] Convert_ToCore_Array_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchScheduleTimeZoneInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo[] Convert_ToWS_Array_BatchScheduleTimeZoneInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchScheduleTimeZoneInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchScheduleTimeZoneInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each entry is converted in order.
				result.Add(Convert_ToWS_BatchScheduleTimeZoneInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo Convert_ToCore_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo input)
		{
			if (input == null)
			{
				// Null maps to null.
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo output = new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo();
			// The name must be non-empty.
			CheckRequiredInputParameter("BatchWorkerInfo.Name", input.name, false);
			output.Name = Convert_ToCore_String(input.name);
			CheckRequiredInputParameter("BatchWorkerInfo.Description", input.description, true);
			output.Description = Convert_ToCore_String(input.description);
			// The notification interval is carried as a string, and it may be empty but not null.
			CheckRequiredInputParameter("BatchWorkerInfo.NotificationInterval", input.notificationInterval, true);
			output.NotificationInterval = Convert_ToCore_String(input.notificationInterval);
			// The last-active time is copied unchecked.
			output.LastActive = Convert_ToCore_DateTime(input.lastActive);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo Convert_ToWS_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo input)
		{
			if (input == null)
			{
				return null;
			}
			RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo output = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo();
			// Same rules applied to engine output.
			CheckRequiredOutputParameter("BatchWorkerInfo.Name", input.Name, false);
			output.name = Convert_ToWS_String(input.Name);
			CheckRequiredOutputParameter("BatchWorkerInfo.Description", input.Description, true);
			output.description = Convert_ToWS_String(input.Description);
			CheckRequiredOutputParameter("BatchWorkerInfo.NotificationInterval", input.NotificationInterval, true);
			output.notificationInterval = Convert_ToWS_String(input.NotificationInterval);
			// Relabeled as UTC without shifting the clock value.
			output.lastActive = Convert_ToWS_DateTime(input.LastActive);
			return output;
		}

		private RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] Convert_ToCore_Array_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Null elements are passed through as null.
				result.Add(Convert_ToCore_BatchWorkerInfo(input[i]));
			}
			return result.ToArray();
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo[] Convert_ToWS_Array_BatchWorkerInfo(RaltaDor.IceNet.Domain.BatchHub.Engine.Service.BatchWorkerInfo[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo[0];
			}
			System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.BatchHub.Web.Api.BatchWorkerInfo>();
			for (int i = 0; i < input.Length; i++)
			{
				// Each worker is converted in order.
				result.Add(Convert_ToWS_BatchWorkerInfo(input[i]));
			}
			return result.ToArray();
		}

		private Boolean Convert_ToCore_Boolean(bool input)
		{
			// bool and Boolean are the same type, so this and the other scalar converters return
			// their argument unchanged.
			return input;
		}

		private bool Convert_ToWS_Boolean(Boolean input)
		{
			// Identity conversion.
			return input;
		}

		private Byte Convert_ToCore_Byte(byte input)
		{
			// Identity conversion.
			return input;
		}

		private byte Convert_ToWS_Byte(Byte input)
		{
			// Identity conversion.
			return input;
		}

		private byte[] Convert_ToCore_Binary(string input)
		{
			// Null and "" both decode to an empty byte array, so the engine never receives null
			// content.
			if (String.IsNullOrEmpty(input))
			{
				return new byte[0];
			}
			// Invalid base64 throws FormatException, which fails the enclosing action.
			return System.Convert.FromBase64String(input);
		}

		private string Convert_ToWS_Binary(byte[] input)
		{
			if (input == null)
			{
				// Null bytes become "", so the client never receives null content from this
				// converter.
				return "";
			}
			// Standard base64 with padding, for example two bytes 1, 2 become "AQI=".
			return System.Convert.ToBase64String(input);
		}

		private System.DateTime Convert_ToCore_DateTime(DateTime input)
		{
			// Returned unchanged, keeping whatever Kind the request's deserialization produced.
			return input;
		}

		private DateTime Convert_ToWS_DateTime(System.DateTime input)
		{
			// SpecifyKind changes only the Kind label, not the ticks, so the value is assumed to
			// already be UTC.
			return System.DateTime.SpecifyKind(input, DateTimeKind.Utc);
		}

		private RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo Convert_ToCore_FileContentUploadUrlInfo(RaltaDor.IceNet.Domain.BatchHub.Web.Api.FileContentUploadUrlInfo input)
		{
			// No null guard: the caller must pass a non-null object. Strings are copied as is,
			// null upload URLs become an empty array, and the part sizes are copied unchanged.
			return new RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo
			{
				VaultName = Convert_ToCore_String(input.vaultName),
				VaultInterfaceType = Convert_ToCore_String(input.vaultInterfaceType),
				ContentUuid = Convert_ToCore_String(input.contentUuid),
				UploadUrls = Convert_ToCore_Array_String(input.uploadUrls),
				PartSizeMin = Convert_ToCore_Int64(input.partSizeMin),
				PartSizeMax = Convert_ToCore_Int64(input.partSizeMax),
			};
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.FileContentUploadUrlInfo Convert_ToWS_FileContentUploadUrlInfo(RaltaDor.IceNet.Core.Database.FileContentUploadUrlInfo input)
		{
			// No null guard. The create-file-content action checks the engine result for null
			// before calling this.
			var webService = new RaltaDor.IceNet.Domain.BatchHub.Web.Api.FileContentUploadUrlInfo();
			webService.vaultName = Convert_ToWS_String(input.VaultName);
			webService.vaultInterfaceType = Convert_ToWS_String(input.VaultInterfaceType);
			webService.contentUuid = Convert_ToWS_String(input.ContentUuid);
			// Null URL lists become an empty array. Otherwise the same array is reused.
			webService.uploadUrls = Convert_ToWS_Array_String(input.UploadUrls);
			webService.partSizeMin = Convert_ToWS_Int64(input.PartSizeMin);
			// Part size bounds are copied unchanged as longs.
			webService.partSizeMax = Convert_ToWS_Int64(input.PartSizeMax);
			return webService;
		}

		private Int32 Convert_ToCore_Int32(int input)
		{
			// Identity conversion.
			return input;
		}

		private int Convert_ToWS_Int32(Int32 input)
		{
			// Identity conversion.
			return input;
		}

		private Int64 Convert_ToCore_Int64(long input)
		{
			// Identity conversion.
			return input;
		}

		private long Convert_ToWS_Int64(Int64 input)
		{
			// Identity conversion.
			return input;
		}

		private RaltaDor.IceNet.Core.Database.SortOrder Convert_ToCore_SortOrder(SortOrder input)
		{
			// Two members are mapped. Any other value throws ArgumentException.
			if (input == SortOrder.Ascending) { return RaltaDor.IceNet.Core.Database.SortOrder.Ascending; }
			if (input == SortOrder.Descending) { return RaltaDor.IceNet.Core.Database.SortOrder.Descending; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private SortOrder Convert_ToWS_SortOrder(RaltaDor.IceNet.Core.Database.SortOrder input)
		{
			// Reverse mapping of the same two members.
			if (input == RaltaDor.IceNet.Core.Database.SortOrder.Ascending) { return SortOrder.Ascending; }
			if (input == RaltaDor.IceNet.Core.Database.SortOrder.Descending) { return SortOrder.Descending; }
			throw new ArgumentException("Unexpected value!", "input");
		}

		private String Convert_ToCore_String(string input)
		{
			// Returned unchanged. Null stays null, so presence is enforced only by the required
			// checks.
			return input;
		}

		private string Convert_ToWS_String(String input)
		{
			// Identity conversion.
			return input;
		}

		private String[] Convert_ToCore_Array_String(string[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new String[0];
			}
			else
			{
				// A non-null array is returned as the same instance, so later changes through
				// either reference are visible through both.
				return input;
			}
		}

		private string[] Convert_ToWS_Array_String(String[] input)
		{
			if (input == null)
			{
				// Null becomes an empty array.
				return new string[0];
			}
			else
			{
				// Same instance returned, without copying.
				return input;
			}
		}

		private RaltaDor.IceNet.Core.Database.VaultType Convert_ToCore_VaultType(RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType input)
		{
			// Maps the three vault types by member. Any other value throws ArgumentException.
			if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.DatabaseVault)
			{
				return RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault;
			}
			else if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.FileVault)
			{
				return RaltaDor.IceNet.Core.Database.VaultType.FileVault;
			}
			else if (input == RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.CryptoVault)
			{
				return RaltaDor.IceNet.Core.Database.VaultType.CryptoVault;
			}
			throw new ArgumentException("Unexpected value!", "input");
		}

		private RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType Convert_ToWS_VaultType(RaltaDor.IceNet.Core.Database.VaultType input)
		{
			// Reverse mapping over the same three vault types.
			if (input == RaltaDor.IceNet.Core.Database.VaultType.DatabaseVault)
			{
				return RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.DatabaseVault;
			}
			else if (input == RaltaDor.IceNet.Core.Database.VaultType.FileVault)
			{
				return RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.FileVault;
			}
			else if (input == RaltaDor.IceNet.Core.Database.VaultType.CryptoVault)
			{
				return RaltaDor.IceNet.Domain.BatchHub.Web.Api.VaultType.CryptoVault;
			}
			throw new ArgumentException("Unexpected value!", "input");
		}

		#endregion

		#region Methods/Types

		/// <summary>
		/// Property names are lower camel case and are used as written for the JSON members.
		/// </summary>
		public class VersionResponse
		{
			public String service { get; set; }
			public String version { get; set; }
		}

		public class LoginRequest
		{
			/// <summary>
			/// Credentials for the login action. Only userName is ever written to the log.
			/// </summary>
			public String userName { get; set; }
			public String password { get; set; }
		}

		public class LoginResponse
		{
			/// <summary>
			/// Both are null unless authentication succeeded.
			/// </summary>
			public String userName { get; set; }
			public String ticket { get; set; }
			/// <summary>
			/// Every response type carries a serviceResult, which is the only reliable success
			/// indicator, since failures still return a normal response.
			/// </summary>
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchHubCreateFileContentRequest
		{
			/// <summary>
			/// The Required markers describe the contract. The action still re-checks each field
			/// itself with CheckRequiredInputParameter.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String vaultName { get; set; }
			/// <summary>
			/// contentSize is a non-nullable long, so it always has a value, 0 when not sent.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Int64 contentSize { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String contentHash { get; set; }
		}

		public class BatchHubCreateFileContentResponse
		{
			/// <summary>
			/// Filled only on success.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public FileContentUploadUrlInfo uploadInfo { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Has no fields, but the action still requires a body, so clients send an empty object.
		/// </summary>
		public class BatchHubGetVaultsRequest
		{
		}

		public class BatchHubGetVaultsResponse
		{
			/// <summary>
			/// Null on failure, and otherwise an array that may be empty.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchHubVaultInfo[] vaults { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobAddAttachmentRequest
		{
			/// <summary>
			/// The job must be identified by a non-empty id.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Holds the name, file name and either a content uuid or base64 content.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobAttachmentCreateInfo attachment { get; set; }
		}

		public class BatchJobAddAttachmentResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobAddDependenciesRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Must be non-null, but may be empty.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String[] dependencies { get; set; }
		}

		public class BatchJobAddDependenciesResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobAppendLogRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// AllowEmptyStrings mirrors the action's check: "" is a valid append, null is not.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
			public String logText { get; set; }
		}

		public class BatchJobAppendLogResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobCompleteRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Serialized as whatever the web enum's definition dictates. The action maps it to the
			/// engine enum.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobCompletionStatus completionStatus { get; set; }
		}

		public class BatchJobCompleteResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobCreateRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public Int64 lane { get; set; }
			/// <summary>
			/// An empty description is allowed, matching the action's check.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
			public String description { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPriority priority { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String submittedBy { get; set; }
			/// <summary>
			/// The four arrays carry no Required marker, matching the action, which turns each null
			/// into an empty array.
			/// </summary>
			public BatchJobPropertyInfo[] properties { get; set; }
			public BatchJobTablePropertyRowInfo[] tablePropertyRows { get; set; }
			public String[] dependencies { get; set; }
			public BatchJobAttachmentCreateInfo[] attachments { get; set; }
			/// <summary>
			/// A non-nullable bool that defaults to false when not sent.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Boolean deferSubmit { get; set; }
		}

		public class BatchJobCreateResponse
		{
			/// <summary>
			/// Null when creation failed.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobInfo job { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobDeactivateRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// The actor's name is required alongside the job id.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String deactivatedBy { get; set; }
		}

		public class BatchJobDeactivateResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobDeleteRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// One of the four listed statuses, checked by the converter.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobStatus status { get; set; }
		}

		public class BatchJobDeleteResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobDeleteAttachmentRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String attachmentName { get; set; }
		}

		public class BatchJobDeleteAttachmentResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetAttachmentsRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
		}

		public class BatchJobGetAttachmentsResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobAttachmentInfo[] attachments { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetAttachmentUrlRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String attachmentName { get; set; }
		}

		public class BatchJobGetAttachmentUrlResponse
		{
			/// <summary>
			/// Null on failure, never empty on success.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String attachmentUrl { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetDetailsRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
		}

		public class BatchJobGetDetailsResponse
		{
			/// <summary>
			/// Both fields are null on failure. Job may be set while properties is null if only the
			/// properties conversion failed.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobInfo job { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPropertyInfo[] properties { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetListRequest
		{
			/// <summary>
			/// Required both here and in the action.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobFilterInfo filter { get; set; }
			/// <summary>
			/// A non-nullable int, 0 when not sent.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Int32 maxResults { get; set; }
		}

		public class BatchJobGetListResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobInfo[] jobs { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetPropertiesRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
		}

		public class BatchJobGetPropertiesResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPropertyInfo[] properties { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobGetTablePropertiesRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
		}

		public class BatchJobGetTablePropertiesResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobTablePropertyRowInfo[] tablePropertyRows { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobQueryRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobFilterInfo filter { get; set; }
			/// <summary>
			/// Must be non-null, and may be empty.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobQueryFieldInfo[] fields { get; set; }
			/// <summary>
			/// Both paging values are non-nullable ints, forwarded unchanged.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Int32 offset { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public Int32 maxResults { get; set; }
		}

		public class BatchJobQueryResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobQueryResultRowInfo[] rows { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobReadAttachmentRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String attachmentName { get; set; }
		}

		public class BatchJobReadAttachmentResponse
		{
			/// <summary>
			/// Carries the attachment bytes as base64 text, "" for an empty attachment.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String attachmentContent { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobReadLogRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
		}

		public class BatchJobReadLogResponse
		{
			/// <summary>
			/// Allows "" for a job without log text.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
			public String logText { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobReceiveRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
			/// <summary>
			/// Non-nullable bool, false when not sent.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Boolean filterLane { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public Int64 lane { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String workerName { get; set; }
			/// <summary>
			/// Non-nullable int, forwarded unchanged to the engine.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Int32 timeout { get; set; }
		}

		public class BatchJobReceiveResponse
		{
			/// <summary>
			/// Tells whether a job was handed out. Success of the call alone does not.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Boolean jobReceived { get; set; }
			/// <summary>
			/// Not marked Required: null when no job was received.
			/// </summary>
			public BatchJobInfo job { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobReprioritizeRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPriority priority { get; set; }
		}

		public class BatchJobReprioritizeResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobResubmitRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String submittedBy { get; set; }
		}

		public class BatchJobResubmitResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobSetDescriptionRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// An empty description is allowed, as at creation.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
			public String description { get; set; }
		}

		public class BatchJobSetDescriptionResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobSetPropertiesRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Required here, unlike the optional properties at creation.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPropertyInfo[] properties { get; set; }
		}

		public class BatchJobSetPropertiesResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobSetTablePropertiesRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Required, and each row needs its values array.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobTablePropertyRowInfo[] tablePropertyRows { get; set; }
		}

		public class BatchJobSetTablePropertiesResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobSubmitRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public String submittedBy { get; set; }
		}

		public class BatchJobSubmitResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchJobSwitchLaneRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String jobId { get; set; }
			/// <summary>
			/// Non-nullable long, 0 when not sent.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public Int64 lane { get; set; }
		}

		public class BatchJobSwitchLaneResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Has no fields. A body is still expected.
		/// </summary>
		public class BatchQueueGetListRequest
		{
		}

		public class BatchQueueGetListResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchQueueInfo[] queues { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchQueueGetPropertyTemplateRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
		}

		public class BatchQueueGetPropertyTemplateResponse
		{
			/// <summary>
			/// Null on failure.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPropertyInfo[] propertyTemplate { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchQueueGetTablePropertyTemplateRowRequest
		{
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
		}

		public class BatchQueueGetTablePropertyTemplateRowResponse
		{
			/// <summary>
			/// Holds one row of property definitions.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchJobPropertyInfo[] tablePropertyTemplate { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Has no fields. A body is still expected.
		/// </summary>
		public class BatchQueueListAvailableTimeZonesRequest
		{
		}

		public class BatchQueueListAvailableTimeZonesResponse
		{
			[System.ComponentModel.DataAnnotations.Required]
			public BatchScheduleTimeZoneInfo[] availableTimeZones { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchQueueLockSchedulingRequest
		{
			/// <summary>
			/// Names the queue whose scheduling is locked.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
		}

		public class BatchQueueLockSchedulingResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchQueueUnlockSchedulingRequest
		{
			/// <summary>
			/// Names the queue whose scheduling is unlocked.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String queueName { get; set; }
		}

		public class BatchQueueUnlockSchedulingResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		/// <summary>
		/// Has no fields. A body is still expected.
		/// </summary>
		public class BatchWorkerGetListRequest
		{
		}

		public class BatchWorkerGetListResponse
		{
			/// <summary>
			/// Null on failure.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public BatchWorkerInfo[] workers { get; set; }
			public ServiceResult serviceResult { get; set; }
		}

		public class BatchWorkerNotifyRequest
		{
			/// <summary>
			/// The worker sending the notification, required and non-empty.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public String workerName { get; set; }
		}

		public class BatchWorkerNotifyResponse
		{
			public ServiceResult serviceResult { get; set; }
		}

		#endregion
	}

	#endregion
}
