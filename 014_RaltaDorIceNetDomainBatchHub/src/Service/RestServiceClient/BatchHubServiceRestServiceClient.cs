/*
 * Sends each batch hub operation to a REST server as a JSON POST and turns the reply into the
 * interface's ServiceResult plus any out values. Each operation in the interface region takes the
 * same path. It logs the call and its arguments, fills a request object and posts it to "/api/"
 * plus the method's own name through the one shared IceNetRestClient. It then maps the returned
 * serviceResult with CreateServiceResult and converts outputs only when that result reports
 * success. Exceptions raised inside each call's try block are caught and returned as a
 * ConnectionError result instead of being thrown; this covers transport failures, unsuccessful
 * HTTP statuses and reply handling. The token lives on the client instance: Login or the
 * AuthenticationTicket setter stores it, each request through ExecuteRequest carries it when set,
 * and an "ice"-prefixed Authorization header in a successful reply replaces it.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.BatchHub.Service.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RestSharp;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
  /// <summary>
  /// Holds exactly one token per instance, and every request from this object carries whatever
  /// AuthToken holds at send time. Callers working as different users therefore need separate
  /// instances. Operations that need credentials should run after Login or after
  /// AuthenticationTicket has been assigned.
  /// </summary>
  public class BatchHubServiceRestServiceClient : IBatchHubServiceImpl, IBatchHubService
  {
    public const string ServiceName = "RaltaDor.IceNet.BatchHub";
    public const string ServiceVersion = "8.4.0.0";

    //--------------------------
    // Local member declarations
    private IceNetRestClient client;

    //----------------------
    // Class enums
    public enum FailedServiceResultType
    {
      /// <summary>
      /// Label used when the server answered and its own serviceResult carries the outcome; the
      /// error fields then come from the server.
      /// </summary>
      Service,
      /// <summary>
      /// Label used by the catch blocks, when the call threw before, during or after the exchange
      /// and the result was built from the exception by CreateServiceResultFailed.
      /// </summary>
      Technical
    }

    /// <summary>
    /// Selects the "Request:" or "Response:" prefix that LogMethodParams and LogMethodParam put in
    /// front of each logged name/value line.
    /// </summary>
    public enum MethodParametersType
    {
      Request,
      Response
    }

    //----------------------
    // Construction
    public BatchHubServiceRestServiceClient(string baseUrl)
    {
      // The single client created here is reused by every call on this object, so its token and
      // settings persist from one call to the next; RestSharp combines baseUrl with each
      // "/api/..." resource.
      client = new IceNetRestClient(baseUrl);
    }

    //----------------------
    // Accessors
    public IceNetRestClient Proxy
    {
      // Exposes the shared client itself rather than a copy of its settings, so anything changed
      // through it, including AuthToken, applies to every later call made by this object.
      get { return client; }
    }

    /// <summary>
    /// Reads and writes the same AuthToken that DecorateRequest sends and AnalyzeResponse may
    /// replace. The value read after a call can therefore differ from the one assigned before it.
    /// Assigning a ticket obtained earlier lets calls carry credentials without calling Login.
    /// </summary>
    public string AuthenticationTicket
    {
      get { return client.AuthToken; }
      set { client.AuthToken = value; }
    }

    //---------------------------------------------
    // Utility methods

    public IDisposable BeginAccess()
    {
      // Returns no scope object; a using statement accepts a null resource and simply disposes
      // nothing at its end.
      return null;
    }

    public bool TryGetServiceVersion(out string service, out string version)
    {
      // Goes straight to the client's version request, which bypasses ExecuteRequest, so it sends
      // no token and cannot refresh the stored one.
      return client.TryGetServiceVersion(out service, out version);
    }

    //--------------------------------------
    // Basic IBatchHubService implementation
    public Interface.ServiceResult Login(string userName, string password)
    {
      // Header and parameter logging run before the try block, so an exception thrown there
      // reaches the caller instead of becoming a failed result.
      LogMethodHeader(nameof(Login));
      // The user name is logged in brackets, while the password is replaced by a fixed mask and so
      // never reaches the log through this call.
      LogMethodParams(MethodParametersType.Request, nameof(userName), $"[{userName}]", nameof(password), "[********]");

      // Both the try path and the catch path assign this before the return, so the caller always
      // gets a result object.
      Interface.ServiceResult serviceResult = null;
      try
      {
        // Login uses its own wire type and a fixed lowercase route, "/api/login", instead of the
        // nameof-based routes of the interface methods.
        LoginRequest request = new LoginRequest();
        request.userName = userName;
        request.password = password;

        RestRequest restRequest = new RestRequest("/api/login", Method.POST);
        restRequest.AddJsonBody(request);

        // If a token is already stored, DecorateRequest still attaches it to this login request.
        LoginResponse response = client.ExecuteRequest<LoginResponse>(restRequest);

        serviceResult = CreateServiceResult(response.serviceResult);
        // A successful result without a ticket is turned into an exception. The catch below then
        // reports it as a ConnectionError failure, so the caller never receives Success while no
        // token is stored.
        if (serviceResult.Success)
        {
          if (!string.IsNullOrEmpty(response.ticket))
            client.AuthToken = response.ticket;
          else
            throw new ApplicationException(
              "The server did not generate an authentication ticket. Potential authentication method mismatch.");
        }

        // Reached only when nothing threw, which is why the label here is Service while the catch
        // uses Technical.
        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        // With no name/value pairs passed, LogMethodParams returns at once, so a successful login
        // adds nothing after the result line.
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        // Transport errors, bad HTTP statuses, a missing ticket and a null reply object all end
        // here. The exception message becomes ErrorMessage and its full text becomes
        // DeveloperDetails.
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Static, so the nested IceNetRestClient can log through the same logger without holding a
    /// reference to an outer instance.
    /// </summary>
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.sv");

    public void LogMessage(string msg)
    {
      // Every message routed through here is written at Debug level, so the per-call trace appears
      // only when that level is enabled. The nested client's Info lines do not pass through this
      // method.
      s_pLog.Debug(msg);
    }

    public void LogMethodHeader(string method)
    {
      // Opens one call's block in the log; the Request, Result and Response lines that follow are
      // indented beneath it with a tab.
      string s = "Service call (REST): " + method;
      LogMessage(s);
    }

    public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
    {
      // A null or empty argument list logs nothing, which is how the parameterless Request and
      // Response calls in this class stay silent.
      if (aParams == null || aParams.Length == 0)
        return;

      // Arguments are read as name/value pairs, and integer division drops a trailing unpaired
      // element: five arguments give 2 lines and the fifth is ignored.
      for (int n = 0; n < aParams.Length / 2; n++)
      {
        // Pair n sits at indexes 2n and 2n+1. With ("jobId", "[J1]", "lane", "[3]"), n=0 reads
        // jobId and [J1], and n=1 reads lane and [3].
        string paramName = aParams[n * 2];
        string paramValue = aParams[n * 2 + 1];

        if (parametersType == MethodParametersType.Request)
        {
          // The format item {0,-20} left-aligns the name in a 20-character column so the values
          // line up, and a longer name pushes its value right instead of being cut. "Request:" has
          // two spaces after it so its column matches "Response:".
          LogMessage(string.Format("\tRequest:  {0,-20} = {1}", paramName, paramValue));
        }
        else
        {
          LogMessage(string.Format("\tResponse: {0,-20} = {1}", paramName, paramValue));
        }
      }
    }

    /// <summary>
    /// Single-pair form of LogMethodParams with the same prefixes and column layout, for callers
    /// logging one value at a time.
    /// </summary>
    public void LogMethodParam(MethodParametersType parametersType, string paramName, string paramValue)
    {
      if (parametersType == MethodParametersType.Request)
      {
        LogMessage(string.Format("\tRequest:  {0,-20} = {1}", paramName, paramValue));
      }
      else
      {
        LogMessage(string.Format("\tResponse: {0,-20} = {1}", paramName, paramValue));
      }
    }

    public void LogServiceResult(Interface.ServiceResult result, FailedServiceResultType errorType)
    {
      // A success produces exactly one line; every error field below is written only for failures.
      if (result.Success)
      {
        LogMessage("\tResult: Success");
      }
      else
      {
        // The label comes from the caller, not from the result: Service when the server's own
        // result reported failure, Technical when an exception was caught.
        if (errorType == FailedServiceResultType.Service)
        {
          LogMessage("\tResult: Service Error");
        }
        else
        {
          LogMessage("\tResult: Technical Error");
        }

        // ToString on the enum prints the member name, such as NotAuthorized or ConnectionError.
        LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
        LogMessage("\tErrorMessage: " + result.ErrorMessage);
        LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
        // Each extra error value gets an indexed line, so two values print ErrorValue[0] and
        // ErrorValue[1]; a null or empty array prints none.
        if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
        {
          for (int n = 0; n < result.PlatformErrorValues.Length; n++)
          {
            LogMessage("\tErrorValue[" + n.ToString() + "]: " + result.PlatformErrorValues[n]);
          }
        }

        // For technical failures this holds the exception's full text, stack trace included, as
        // set by CreateServiceResultFailed.
        LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
      }
    }

    /// <summary>
    /// Maps the wire result onto the interface result field by field. A null argument throws on the
    /// first field access, and every caller turns that into a ConnectionError through its own
    /// catch.
    /// </summary>
    public Interface.ServiceResult CreateServiceResult(ServiceResult sr)
    {
      Interface.ServiceResult serviceResult = new Interface.ServiceResult();

      serviceResult.Success = sr.success;
      // Only None, NotAuthenticated and NotAuthorized carry over by name. Any other wire category,
      // including values added on the server later, becomes Other.
      if (sr.errorCategory == ServiceErrorCategory.None)
        serviceResult.ErrorCategory = Interface.ServiceErrorCategory.None;
      else if (sr.errorCategory == ServiceErrorCategory.NotAuthenticated)
        serviceResult.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
      else if (sr.errorCategory == ServiceErrorCategory.NotAuthorized)
        serviceResult.ErrorCategory = Interface.ServiceErrorCategory.NotAuthorized;
      else
        serviceResult.ErrorCategory = Interface.ServiceErrorCategory.Other;
      serviceResult.ErrorMessage = sr.errorMessage;
      serviceResult.DeveloperDetails = sr.developerDetails;
      serviceResult.PlatformErrorCode = sr.platformErrorCode;
      // A null list stays null rather than becoming an empty array, so consumers of
      // PlatformErrorValues must handle both null and empty.
      serviceResult.PlatformErrorValues = sr.platformErrorValues != null ? sr.platformErrorValues.ToArray() : null;

      return serviceResult;
    }

    /// <summary>
    /// Builds the result for any caught exception. The category is always ConnectionError whatever
    /// the exception type, and the platform error code and values keep their default values.
    /// </summary>
    public Interface.ServiceResult CreateServiceResultFailed(Exception e)
    {
      Interface.ServiceResult serviceResult = new Interface.ServiceResult();

      serviceResult.Success = false;
      serviceResult.ErrorCategory = Interface.ServiceErrorCategory.ConnectionError;
      serviceResult.ErrorMessage = e.Message;
      serviceResult.DeveloperDetails = e.ToString();

      return serviceResult;
    }

    //--------------------------------------------------------------------
    // Auxiliary classes

    public class IceNetRestClient : RestClient
    {
      /// <summary>
      /// A null or empty value means no Authorization header is added. Within ExecuteRequest,
      /// DecorateRequest reads this property and AnalyzeResponse may overwrite it, so the token can
      /// change between two calls.
      /// </summary>
      public string AuthToken { get; set; }

      public IceNetRestClient(string baseUrl)
        : base(baseUrl)
      {
      }

      /// <summary>
      /// Exceptions from Execute and unsuccessful responses do not propagate from this method: they
      /// are logged and the method returns false with both outputs left as empty strings.
      /// </summary>
      public bool TryGetServiceVersion(out string service, out string version)
      {
        // Outputs start as empty strings, not null, so a false return still leaves string values
        // the caller can use.
        service = "";
        version = "";

        // A GET with no body; because DecorateRequest is not applied, it carries neither the JSON
        // content type nor the token.
        RestRequest restRequest = new RestRequest("/api/version", Method.GET);

        IRestResponse<VersionResponse> response;

        try
        {
          response = this.Execute<VersionResponse>(restRequest);
        }
        catch (Exception execEx)
        {
          s_pLog.InfoFormat(execEx, "Retrieving REST service version failed: {0}", execEx.Message);
          return false;
        }

        // IsSuccessful requires a completed exchange with a success status code. Content and
        // ErrorException go to Debug while the rest goes to Info.
        if (!response.IsSuccessful)
        {
          s_pLog.Info("Retrieving REST service version failed:");
          s_pLog.InfoFormat("\tResponseStatus: {0}", response.ResponseStatus);
          s_pLog.InfoFormat("\tStatusCode: {0}", response.StatusCode);
          s_pLog.DebugFormat("\tContent: {0}", response.Content);
          s_pLog.InfoFormat("\tErrorMessage: {0}", response.ErrorMessage);
          s_pLog.DebugFormat("\tErrorException: {0}", response.ErrorException);
          return false;
        }
        else
        {
          // The deserialized body's service and version fields become the outputs only on a
          // successful response.
          service = response.Data.service;
          version = response.Data.version;
        }

        return true;
      }

      /// <summary>
      /// Central send path for every POST in the outer class. It decorates the request, executes
      /// it, rejects failures with an ApplicationException, picks up any refreshed token and
      /// returns the deserialized body. The new() constraint matches the one RestSharp's
      /// Execute&lt;T&gt; places on its type argument.
      /// </summary>
      public T ExecuteRequest<T>(IRestRequest request) where T : new()
      {
        // Must run before Execute so the content type, JSON format and current token are on the
        // request when it goes out.
        DecorateRequest(request);

        IRestResponse<T> response;

        try
        {
          response = this.Execute<T>(request);
        }
        catch (Exception execEx)
        {
          // A thrown exception is wrapped with the resource name, for example
          // "/api/BatchJobCreate", and kept as InnerException for DeveloperDetails.
          throw new ApplicationException(
            $"A communication error occured while accessing the REST Web Service Method [{request.Resource}]: {execEx.Message}", execEx);
        }

        // Both a completed exchange with an error status and a transport failure that RestSharp
        // reports in the response instead of throwing arrive here.
        if (!response.IsSuccessful)
        {
          s_pLog.Info("*Unsuccessful REST response:");
          s_pLog.InfoFormat("\t*ResponseStatus: {0}", response.ResponseStatus);
          s_pLog.InfoFormat("\t*StatusCode: {0}", response.StatusCode);
          s_pLog.DebugFormat("\t*Content: {0}", response.Content);
          s_pLog.InfoFormat("\t*ErrorMessage: {0}", response.ErrorMessage);
          s_pLog.DebugFormat("\t*ErrorException: {0}", response.ErrorException);

          // The message only points to the log; status, content and inner error are available only
          // in the Info and Debug lines written just above.
          throw new ApplicationException(
            $"A communication error occured while accessing the REST Web Service Method [{request.Resource}]. See log for details.");
        }

        // Runs only for successful responses, so the token is replaced only by a reply that also
        // passed the status check.
        AnalyzeResponse(response);

        // When Data is null, each caller throws on reading its serviceResult inside its try block,
        // which ends as a ConnectionError result.
        return response.Data;
      }

      /// <summary>
      /// Adds what every POST needs. The Authorization value is the token behind a fixed "ice "
      /// scheme, so token T is sent as "ice T".
      /// </summary>
      private void DecorateRequest(IRestRequest request)
      {
        request.AddHeader("Content-Type", "application/json");
        request.RequestFormat = DataFormat.Json;

        // Skipped for a null or empty token, which is the state before Login or an assigned
        // ticket, so such requests go out without credentials.
        if (!string.IsNullOrEmpty(AuthToken))
        {
          request.AddHeader("Authorization", string.Format("ice {0}", AuthToken));
        }
      }

      /// <summary>
      /// Takes a replacement token from the response headers, so a server-issued new token is used
      /// from the next request on without another Login.
      /// </summary>
      private void AnalyzeResponse(IRestResponse response)
      {
        foreach (var hdrPara in response.Headers)
        {
          // The header name comparison is exact and case-sensitive; a header named in another
          // letter case is not picked up.
          if (hdrPara.Name == "Authorization")
          {
            if (hdrPara.Value is string)
            {
              string authVal = (string) hdrPara.Value;
              // Only values with the exact "ice " prefix are taken: "ice T2" sets AuthToken to
              // "T2", and any other scheme is ignored. The loop does not stop, so with several
              // matching headers the last one wins.
              if (authVal.StartsWith("ice "))
              {
                this.AuthToken = authVal.Substring("ice ".Length);
              }
            }
          }
        }
      }

      //--------------------

      public class VersionResponse
      {
        /// <summary>
        /// Filled from the JSON body of the version request; both properties pass directly into
        /// TryGetServiceVersion's outputs.
        /// </summary>
        public string service { get; set; }
        public string version { get; set; }
      }
    }

    //---------------------------------------------
    // Inner classes for representation of Web methods

    public class LoginRequest
    {
      /// <summary>
      /// Posted as the body of "/api/login"; the password goes in the body as received, while the
      /// log shows only the mask.
      /// </summary>
      public string userName { get; set; }
      public string password { get; set; }
    }

    /// <summary>
    /// The ticket becomes the client token when serviceResult reports success; userName is carried
    /// in the reply but Login does not read it.
    /// </summary>
    public class LoginResponse
    {
      public string userName { get; set; }
      public string ticket { get; set; }
      public ServiceResult serviceResult { get; set; }
    }

    /// <summary>
    /// AddJsonBody serializes each request class whole, so its property names are the field names
    /// the server receives, and renaming a property changes the wire contract.
    /// </summary>
    public class BatchHubCreateFileContentRequest
    {
      public string vaultName { get; set; }
      public long contentSize { get; set; }
      public string contentHash { get; set; }

      public BatchHubCreateFileContentRequest()
      {
      }
    }

    /// <summary>
    /// Every response type carries a serviceResult that CreateServiceResult maps; the other
    /// properties are read only when that result reports success.
    /// </summary>
    public class BatchHubCreateFileContentResponse
    {
      public FileContentUploadUrlInfo uploadInfo { get; set; }
      public ServiceResult serviceResult { get; set; }

      /// <summary>
      /// A parameterless constructor like this one is what ExecuteRequest's new() constraint
      /// requires of each response type.
      /// </summary>
      public BatchHubCreateFileContentResponse()
      {
      }
    }

    /// <summary>
    /// Has no properties, yet it is still serialized and posted as the request body.
    /// </summary>
    public class BatchHubGetVaultsRequest
    {
      public BatchHubGetVaultsRequest()
      {
      }
    }

    /// <summary>
    /// The vault list is turned into the interface array by Convert in BatchHubGetVaults.
    /// </summary>
    public class BatchHubGetVaultsResponse
    {
      public List<BatchHubVaultInfo> vaults { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchHubGetVaultsResponse()
      {
      }
    }

    /// <summary>
    /// Pairs the job id with one attachment description converted from the interface type.
    /// </summary>
    public class BatchJobAddAttachmentRequest
    {
      public string jobId { get; set; }
      public BatchJobAttachmentCreateInfo attachment { get; set; }

      public BatchJobAddAttachmentRequest()
      {
      }
    }

    /// <summary>
    /// Carries only the result, so the calling method has nothing to read back beyond success or
    /// failure.
    /// </summary>
    public class BatchJobAddAttachmentResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobAddAttachmentResponse()
      {
      }
    }

    /// <summary>
    /// List form of the string array passed to BatchJobAddDependencies, produced by Convert.
    /// </summary>
    public class BatchJobAddDependenciesRequest
    {
      public string jobId { get; set; }
      public List<string> dependencies { get; set; }

      public BatchJobAddDependenciesRequest()
      {
      }
    }

    public class BatchJobAddDependenciesResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobAddDependenciesResponse()
      {
      }
    }

    /// <summary>
    /// Carries the log text exactly as handed over by BatchJobAppendLog, after Convert.
    /// </summary>
    public class BatchJobAppendLogRequest
    {
      public string jobId { get; set; }
      public string logText { get; set; }

      public BatchJobAppendLogRequest()
      {
      }
    }

    public class BatchJobAppendLogResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobAppendLogResponse()
      {
      }
    }

    /// <summary>
    /// The completion status is the wire enum produced by Convert from the interface enum.
    /// </summary>
    public class BatchJobCompleteRequest
    {
      public string jobId { get; set; }
      public BatchJobCompletionStatus completionStatus { get; set; }

      public BatchJobCompleteRequest()
      {
      }
    }

    public class BatchJobCompleteResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobCompleteResponse()
      {
      }
    }

    /// <summary>
    /// Holds one property per BatchJobCreate argument: scalars, four lists and the deferSubmit
    /// flag, all sent in a single body.
    /// </summary>
    public class BatchJobCreateRequest
    {
      public string queueName { get; set; }
      public long lane { get; set; }
      public string description { get; set; }
      public BatchJobPriority priority { get; set; }
      public string submittedBy { get; set; }
      public List<BatchJobPropertyInfo> properties { get; set; }
      public List<BatchJobTablePropertyRowInfo> tablePropertyRows { get; set; }
      public List<string> dependencies { get; set; }
      public List<BatchJobAttachmentCreateInfo> attachments { get; set; }
      public bool deferSubmit { get; set; }

      public BatchJobCreateRequest()
      {
      }
    }

    /// <summary>
    /// The created job is converted to the interface type and handed back through BatchJobCreate's
    /// out parameter.
    /// </summary>
    public class BatchJobCreateResponse
    {
      public BatchJobInfo job { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobCreateResponse()
      {
      }
    }

    /// <summary>
    /// Sends the job id together with the deactivatedBy value passed to BatchJobDeactivate.
    /// </summary>
    public class BatchJobDeactivateRequest
    {
      public string jobId { get; set; }
      public string deactivatedBy { get; set; }

      public BatchJobDeactivateRequest()
      {
      }
    }

    public class BatchJobDeactivateResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobDeactivateResponse()
      {
      }
    }

    /// <summary>
    /// Sends a status next to the job id; its value comes from BatchJobDelete's status parameter.
    /// </summary>
    public class BatchJobDeleteRequest
    {
      public string jobId { get; set; }
      public BatchJobStatus status { get; set; }

      public BatchJobDeleteRequest()
      {
      }
    }

    public class BatchJobDeleteResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobDeleteResponse()
      {
      }
    }

    /// <summary>
    /// Attachments are addressed by job id plus attachment name, the same pair used by the URL and
    /// read requests below.
    /// </summary>
    public class BatchJobDeleteAttachmentRequest
    {
      public string jobId { get; set; }
      public string attachmentName { get; set; }

      public BatchJobDeleteAttachmentRequest()
      {
      }
    }

    public class BatchJobDeleteAttachmentResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobDeleteAttachmentResponse()
      {
      }
    }

    public class BatchJobGetAttachmentsRequest
    {
      public string jobId { get; set; }

      public BatchJobGetAttachmentsRequest()
      {
      }
    }

    /// <summary>
    /// The attachment list reaches callers as an interface array through BatchJobGetAttachments.
    /// </summary>
    public class BatchJobGetAttachmentsResponse
    {
      public List<BatchJobAttachmentInfo> attachments { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetAttachmentsResponse()
      {
      }
    }

    public class BatchJobGetAttachmentUrlRequest
    {
      public string jobId { get; set; }
      public string attachmentName { get; set; }

      public BatchJobGetAttachmentUrlRequest()
      {
      }
    }

    /// <summary>
    /// The URL is handed to the caller as received, without conversion.
    /// </summary>
    public class BatchJobGetAttachmentUrlResponse
    {
      public string attachmentUrl { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetAttachmentUrlResponse()
      {
      }
    }

    public class BatchJobGetDetailsRequest
    {
      public string jobId { get; set; }

      public BatchJobGetDetailsRequest()
      {
      }
    }

    /// <summary>
    /// Returns the job and its property list in one reply; BatchJobGetDetails fills two outputs
    /// from it.
    /// </summary>
    public class BatchJobGetDetailsResponse
    {
      public BatchJobInfo job { get; set; }
      public List<BatchJobPropertyInfo> properties { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetDetailsResponse()
      {
      }
    }

    /// <summary>
    /// maxResults is sent as the caller passed it.
    /// </summary>
    public class BatchJobGetListRequest
    {
      public BatchJobFilterInfo filter { get; set; }
      public int maxResults { get; set; }

      public BatchJobGetListRequest()
      {
      }
    }

    /// <summary>
    /// The job list is converted into the interface array by BatchJobGetList.
    /// </summary>
    public class BatchJobGetListResponse
    {
      public List<BatchJobInfo> jobs { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetListResponse()
      {
      }
    }

    public class BatchJobGetPropertiesRequest
    {
      public string jobId { get; set; }

      public BatchJobGetPropertiesRequest()
      {
      }
    }

    public class BatchJobGetPropertiesResponse
    {
      public List<BatchJobPropertyInfo> properties { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetPropertiesResponse()
      {
      }
    }

    public class BatchJobGetTablePropertiesRequest
    {
      public string jobId { get; set; }

      public BatchJobGetTablePropertiesRequest()
      {
      }
    }

    /// <summary>
    /// Table properties travel as a list of rows, the same row type BatchJobCreate and
    /// BatchJobSetTableProperties send.
    /// </summary>
    public class BatchJobGetTablePropertiesResponse
    {
      public List<BatchJobTablePropertyRowInfo> tablePropertyRows { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobGetTablePropertiesResponse()
      {
      }
    }

    /// <summary>
    /// Unlike BatchJobGetListRequest it also carries a field list and an offset, both passed from
    /// BatchJobQuery's arguments.
    /// </summary>
    public class BatchJobQueryRequest
    {
      public BatchJobFilterInfo filter { get; set; }
      public List<BatchJobQueryFieldInfo> fields { get; set; }
      public int offset { get; set; }
      public int maxResults { get; set; }

      public BatchJobQueryRequest()
      {
      }
    }

    public class BatchJobQueryResponse
    {
      public List<BatchJobQueryResultRowInfo> rows { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobQueryResponse()
      {
      }
    }

    public class BatchJobReadAttachmentRequest
    {
      public string jobId { get; set; }
      public string attachmentName { get; set; }

      public BatchJobReadAttachmentRequest()
      {
      }
    }

    /// <summary>
    /// The attachment body arrives as a string; BatchJobReadAttachment turns it into bytes through
    /// Convert.
    /// </summary>
    public class BatchJobReadAttachmentResponse
    {
      public string attachmentContent { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobReadAttachmentResponse()
      {
      }
    }

    public class BatchJobReadLogRequest
    {
      public string jobId { get; set; }

      public BatchJobReadLogRequest()
      {
      }
    }

    /// <summary>
    /// The log text is returned to the caller as received.
    /// </summary>
    public class BatchJobReadLogResponse
    {
      public string logText { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobReadLogResponse()
      {
      }
    }

    /// <summary>
    /// Every property, filterLane and lane included, is always present in the body, whatever
    /// filterLane holds.
    /// </summary>
    public class BatchJobReceiveRequest
    {
      public string queueName { get; set; }
      public bool filterLane { get; set; }
      public long lane { get; set; }
      public string workerName { get; set; }
      public int timeout { get; set; }

      public BatchJobReceiveRequest()
      {
      }
    }

    /// <summary>
    /// On success BatchJobReceive hands back both the jobReceived flag and the job.
    /// </summary>
    public class BatchJobReceiveResponse
    {
      public bool jobReceived { get; set; }
      public BatchJobInfo job { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchJobReceiveResponse()
      {
      }
    }

    public class BatchJobReprioritizeRequest
    {
      public string jobId { get; set; }
      public BatchJobPriority priority { get; set; }

      public BatchJobReprioritizeRequest()
      {
      }
    }

    public class BatchJobReprioritizeResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobReprioritizeResponse()
      {
      }
    }

    public class BatchJobResubmitRequest
    {
      public string jobId { get; set; }
      public string submittedBy { get; set; }

      public BatchJobResubmitRequest()
      {
      }
    }

    public class BatchJobResubmitResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobResubmitResponse()
      {
      }
    }

    public class BatchJobSetDescriptionRequest
    {
      public string jobId { get; set; }
      public string description { get; set; }

      public BatchJobSetDescriptionRequest()
      {
      }
    }

    public class BatchJobSetDescriptionResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobSetDescriptionResponse()
      {
      }
    }

    /// <summary>
    /// The property list replaces nothing on the client side; it is only converted and sent.
    /// </summary>
    public class BatchJobSetPropertiesRequest
    {
      public string jobId { get; set; }
      public List<BatchJobPropertyInfo> properties { get; set; }

      public BatchJobSetPropertiesRequest()
      {
      }
    }

    public class BatchJobSetPropertiesResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobSetPropertiesResponse()
      {
      }
    }

    public class BatchJobSetTablePropertiesRequest
    {
      public string jobId { get; set; }
      public List<BatchJobTablePropertyRowInfo> tablePropertyRows { get; set; }

      public BatchJobSetTablePropertiesRequest()
      {
      }
    }

    public class BatchJobSetTablePropertiesResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobSetTablePropertiesResponse()
      {
      }
    }

    public class BatchJobSubmitRequest
    {
      public string jobId { get; set; }
      public string submittedBy { get; set; }

      public BatchJobSubmitRequest()
      {
      }
    }

    public class BatchJobSubmitResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobSubmitResponse()
      {
      }
    }

    /// <summary>
    /// lane is a long, matching the lane type in the create and receive requests.
    /// </summary>
    public class BatchJobSwitchLaneRequest
    {
      public string jobId { get; set; }
      public long lane { get; set; }

      public BatchJobSwitchLaneRequest()
      {
      }
    }

    public class BatchJobSwitchLaneResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchJobSwitchLaneResponse()
      {
      }
    }

    public class BatchQueueGetListRequest
    {
      public BatchQueueGetListRequest()
      {
      }
    }

    /// <summary>
    /// The queue list is converted into the interface array by BatchQueueGetList.
    /// </summary>
    public class BatchQueueGetListResponse
    {
      public List<BatchQueueInfo> queues { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchQueueGetListResponse()
      {
      }
    }

    public class BatchQueueGetPropertyTemplateRequest
    {
      public string queueName { get; set; }

      public BatchQueueGetPropertyTemplateRequest()
      {
      }
    }

    /// <summary>
    /// The template uses the same property-info type as job properties.
    /// </summary>
    public class BatchQueueGetPropertyTemplateResponse
    {
      public List<BatchJobPropertyInfo> propertyTemplate { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchQueueGetPropertyTemplateResponse()
      {
      }
    }

    public class BatchQueueGetTablePropertyTemplateRowRequest
    {
      public string queueName { get; set; }

      public BatchQueueGetTablePropertyTemplateRowRequest()
      {
      }
    }

    /// <summary>
    /// The row template reuses the plain property-info type, not the table row type.
    /// </summary>
    public class BatchQueueGetTablePropertyTemplateRowResponse
    {
      public List<BatchJobPropertyInfo> tablePropertyTemplate { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchQueueGetTablePropertyTemplateRowResponse()
      {
      }
    }

    public class BatchQueueListAvailableTimeZonesRequest
    {
      public BatchQueueListAvailableTimeZonesRequest()
      {
      }
    }

    /// <summary>
    /// Time zones come back as a list turned into an interface array by
    /// BatchQueueListAvailableTimeZones.
    /// </summary>
    public class BatchQueueListAvailableTimeZonesResponse
    {
      public List<BatchScheduleTimeZoneInfo> availableTimeZones { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchQueueListAvailableTimeZonesResponse()
      {
      }
    }

    /// <summary>
    /// Lock and unlock requests each carry only the queue name.
    /// </summary>
    public class BatchQueueLockSchedulingRequest
    {
      public string queueName { get; set; }

      public BatchQueueLockSchedulingRequest()
      {
      }
    }

    public class BatchQueueLockSchedulingResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchQueueLockSchedulingResponse()
      {
      }
    }

    public class BatchQueueUnlockSchedulingRequest
    {
      public string queueName { get; set; }

      public BatchQueueUnlockSchedulingRequest()
      {
      }
    }

    public class BatchQueueUnlockSchedulingResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchQueueUnlockSchedulingResponse()
      {
      }
    }

    public class BatchWorkerGetListRequest
    {
      public BatchWorkerGetListRequest()
      {
      }
    }

    /// <summary>
    /// The worker list is converted into the interface array by BatchWorkerGetList.
    /// </summary>
    public class BatchWorkerGetListResponse
    {
      public List<BatchWorkerInfo> workers { get; set; }
      public ServiceResult serviceResult { get; set; }

      public BatchWorkerGetListResponse()
      {
      }
    }

    /// <summary>
    /// Carries only the worker name passed to BatchWorkerNotify.
    /// </summary>
    public class BatchWorkerNotifyRequest
    {
      public string workerName { get; set; }

      public BatchWorkerNotifyRequest()
      {
      }
    }

    public class BatchWorkerNotifyResponse
    {
      public ServiceResult serviceResult { get; set; }

      public BatchWorkerNotifyResponse()
      {
      }
    }

    #region Interface Methods

    /// <summary>
    /// Posts to "/api/BatchHubCreateFileContent". The route is built with nameof, so renaming this
    /// method changes the URL it calls. uploadInfo is filled only when the server reports success
    /// and stays null otherwise.
    /// </summary>
    public Interface.ServiceResult BatchHubCreateFileContent(string vaultName, long contentSize, string contentHash, out Interface.FileContentUploadUrlInfo uploadInfo)
    {
      LogMethodHeader(nameof(BatchHubCreateFileContent));
      // Scalar arguments are logged in brackets, so a contentSize of 1024 appears as "[1024]" and
      // an empty string stays visible as "[]".
      LogMethodParams(MethodParametersType.Request, nameof(vaultName), $"[{vaultName}]", nameof(contentSize), $"[{contentSize.ToString()}]", nameof(contentHash), $"[{contentHash}]");

      Interface.ServiceResult serviceResult = null;
      // The out value must be assigned on every path, so it is cleared before the try; the failure
      // paths leave it null.
      uploadInfo = null;
      try
      {
        BatchHubCreateFileContentRequest serviceCallRequest = new BatchHubCreateFileContentRequest();
        serviceCallRequest.vaultName = Convert.ToWS_String(vaultName);
        serviceCallRequest.contentSize = Convert.ToWS_Int64(contentSize);
        serviceCallRequest.contentHash = Convert.ToWS_String(contentHash);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchHubCreateFileContent), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        // Throws instead of returning on a transport or HTTP failure; the catch below turns that
        // into the returned result.
        BatchHubCreateFileContentResponse serviceCallResponse = client.ExecuteRequest<BatchHubCreateFileContentResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        // The output is converted only after the server's own result says success, so a
        // server-side failure also leaves uploadInfo null.
        if (serviceResult.Success)
        {
          uploadInfo = Convert.ToInterface_FileContentUploadUrlInfo(serviceCallResponse.uploadInfo);
        }

        // Logged before the outputs, so the log reads header, Request lines, Result line, then
        // Response lines.
        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        // Objects are logged as type tags, not contents: "<FileContentUploadUrlInfo>" or
        // "<FileContentUploadUrlInfo, null>".
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(uploadInfo), $"<FileContentUploadUrlInfo{(uploadInfo == null ? ", null" : "")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends an empty request object and returns the vaults as an array, which the log shows only
    /// by length, for example "&lt;Array, Length=3&gt;".
    /// </summary>
    public Interface.ServiceResult BatchHubGetVaults(out Interface.BatchHubVaultInfo[] vaults)
    {
      LogMethodHeader(nameof(BatchHubGetVaults));
      // With no pairs this call logs nothing; the method keeps the same shape as those that do
      // have arguments.
      LogMethodParams(MethodParametersType.Request);

      Interface.ServiceResult serviceResult = null;
      vaults = null;
      try
      {
        BatchHubGetVaultsRequest serviceCallRequest = new BatchHubGetVaultsRequest();

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchHubGetVaults), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchHubGetVaultsResponse serviceCallResponse = client.ExecuteRequest<BatchHubGetVaultsResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          // If the conversion yields null, the response log shows "<Array, null>" instead of a
          // length.
          vaults = Convert.ToInterface_Array_BatchHubVaultInfo(serviceCallResponse.vaults);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(vaults), $"<Array, {(vaults == null ? "null" : $"Length={vaults.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns nothing beyond the result; only the response's serviceResult is read.
    /// </summary>
    public Interface.ServiceResult BatchJobAddAttachment(string jobId, Interface.BatchJobAttachmentCreateInfo attachment)
    {
      LogMethodHeader(nameof(BatchJobAddAttachment));
      // The attachment is logged only as a tag with a null marker, never with its content.
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(attachment), $"<BatchJobAttachmentCreateInfo{(attachment == null ? ", null" : "")}>");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobAddAttachmentRequest serviceCallRequest = new BatchJobAddAttachmentRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.attachment = Convert.ToWS_BatchJobAttachmentCreateInfo(attachment);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobAddAttachment), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobAddAttachmentResponse serviceCallResponse = client.ExecuteRequest<BatchJobAddAttachmentResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The dependency array is logged by length only and converted to a list by Convert before
    /// sending.
    /// </summary>
    public Interface.ServiceResult BatchJobAddDependencies(string jobId, string[] dependencies)
    {
      LogMethodHeader(nameof(BatchJobAddDependencies));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(dependencies), $"<Array, {(dependencies == null ? "null" : $"Length={dependencies.Length.ToString()}")}>");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobAddDependenciesRequest serviceCallRequest = new BatchJobAddDependenciesRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.dependencies = Convert.ToWS_Array_String(dependencies);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobAddDependencies), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobAddDependenciesResponse serviceCallResponse = client.ExecuteRequest<BatchJobAddDependenciesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The whole log text is written to the debug log inside brackets, so long texts produce long
    /// log lines.
    /// </summary>
    public Interface.ServiceResult BatchJobAppendLog(string jobId, string logText)
    {
      LogMethodHeader(nameof(BatchJobAppendLog));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(logText), $"[{logText}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobAppendLogRequest serviceCallRequest = new BatchJobAppendLogRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.logText = Convert.ToWS_String(logText);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobAppendLog), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobAppendLogResponse serviceCallResponse = client.ExecuteRequest<BatchJobAppendLogResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The completion status is logged by its enum name and converted to the wire enum by Convert
    /// before sending.
    /// </summary>
    public Interface.ServiceResult BatchJobComplete(string jobId, Interface.BatchJobCompletionStatus completionStatus)
    {
      LogMethodHeader(nameof(BatchJobComplete));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(completionStatus), $"[{completionStatus.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobCompleteRequest serviceCallRequest = new BatchJobCompleteRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.completionStatus = Convert.ToWS_BatchJobCompletionStatus(completionStatus);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobComplete), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobCompleteResponse serviceCallResponse = client.ExecuteRequest<BatchJobCompleteResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends all ten arguments in one body. On success it returns the created job through job; on
    /// any failure job stays null.
    /// </summary>
    public Interface.ServiceResult BatchJobCreate(string queueName, long lane, string description, Interface.BatchJobPriority priority, string submittedBy, Interface.BatchJobPropertyInfo[] properties, Interface.BatchJobTablePropertyRowInfo[] tablePropertyRows, string[] dependencies, Interface.BatchJobAttachmentCreateInfo[] attachments, bool deferSubmit, out Interface.BatchJobInfo job)
    {
      LogMethodHeader(nameof(BatchJobCreate));
      // Arguments are name/value pairs; the nested conditionals render a null array as "<Array,
      // null>" and a two-element one as "<Array, Length=2>".
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]", nameof(lane), $"[{lane.ToString()}]", nameof(description), $"[{description}]", nameof(priority), $"[{priority.ToString()}]", nameof(submittedBy), $"[{submittedBy}]", nameof(properties), $"<Array, {(properties == null ? "null" : $"Length={properties.Length.ToString()}")}>", nameof(tablePropertyRows), $"<Array, {(tablePropertyRows == null ? "null" : $"Length={tablePropertyRows.Length.ToString()}")}>", nameof(dependencies), $"<Array, {(dependencies == null ? "null" : $"Length={dependencies.Length.ToString()}")}>", nameof(attachments), $"<Array, {(attachments == null ? "null" : $"Length={attachments.Length.ToString()}")}>", nameof(deferSubmit), $"[{deferSubmit.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      job = null;
      try
      {
        BatchJobCreateRequest serviceCallRequest = new BatchJobCreateRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);
        serviceCallRequest.lane = Convert.ToWS_Int64(lane);
        serviceCallRequest.description = Convert.ToWS_String(description);
        serviceCallRequest.priority = Convert.ToWS_BatchJobPriority(priority);
        serviceCallRequest.submittedBy = Convert.ToWS_String(submittedBy);
        serviceCallRequest.properties = Convert.ToWS_Array_BatchJobPropertyInfo(properties);
        serviceCallRequest.tablePropertyRows = Convert.ToWS_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);
        serviceCallRequest.dependencies = Convert.ToWS_Array_String(dependencies);
        serviceCallRequest.attachments = Convert.ToWS_Array_BatchJobAttachmentCreateInfo(attachments);
        serviceCallRequest.deferSubmit = Convert.ToWS_Boolean(deferSubmit);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobCreate), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobCreateResponse serviceCallResponse = client.ExecuteRequest<BatchJobCreateResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          // job is set only here, so server-side failures and caught exceptions both leave it
          // null, and callers should test the result first.
          job = Convert.ToInterface_BatchJobInfo(serviceCallResponse.job);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(job), $"<BatchJobInfo{(job == null ? ", null" : "")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends the job id and the deactivatedBy value; only the result comes back.
    /// </summary>
    public Interface.ServiceResult BatchJobDeactivate(string jobId, string deactivatedBy)
    {
      LogMethodHeader(nameof(BatchJobDeactivate));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(deactivatedBy), $"[{deactivatedBy}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobDeactivateRequest serviceCallRequest = new BatchJobDeactivateRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.deactivatedBy = Convert.ToWS_String(deactivatedBy);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobDeactivate), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobDeactivateResponse serviceCallResponse = client.ExecuteRequest<BatchJobDeactivateResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The status enum is logged by name and converted by Convert before being sent with the job
    /// id.
    /// </summary>
    public Interface.ServiceResult BatchJobDelete(string jobId, Interface.BatchJobStatus status)
    {
      LogMethodHeader(nameof(BatchJobDelete));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(status), $"[{status.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobDeleteRequest serviceCallRequest = new BatchJobDeleteRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.status = Convert.ToWS_BatchJobStatus(status);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobDelete), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobDeleteResponse serviceCallResponse = client.ExecuteRequest<BatchJobDeleteResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Identifies the attachment by job id and name; the reply carries only the result.
    /// </summary>
    public Interface.ServiceResult BatchJobDeleteAttachment(string jobId, string attachmentName)
    {
      LogMethodHeader(nameof(BatchJobDeleteAttachment));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(attachmentName), $"[{attachmentName}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobDeleteAttachmentRequest serviceCallRequest = new BatchJobDeleteAttachmentRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.attachmentName = Convert.ToWS_String(attachmentName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobDeleteAttachment), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobDeleteAttachmentResponse serviceCallResponse = client.ExecuteRequest<BatchJobDeleteAttachmentResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Attachments come back as a list converted to an interface array and logged by length.
    /// </summary>
    public Interface.ServiceResult BatchJobGetAttachments(string jobId, out Interface.BatchJobAttachmentInfo[] attachments)
    {
      LogMethodHeader(nameof(BatchJobGetAttachments));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]");

      Interface.ServiceResult serviceResult = null;
      attachments = null;
      try
      {
        BatchJobGetAttachmentsRequest serviceCallRequest = new BatchJobGetAttachmentsRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetAttachments), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetAttachmentsResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetAttachmentsResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          attachments = Convert.ToInterface_Array_BatchJobAttachmentInfo(serviceCallResponse.attachments);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(attachments), $"<Array, {(attachments == null ? "null" : $"Length={attachments.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// attachmentUrl is passed on exactly as received and is written to the debug log in full.
    /// </summary>
    public Interface.ServiceResult BatchJobGetAttachmentUrl(string jobId, string attachmentName, out string attachmentUrl)
    {
      LogMethodHeader(nameof(BatchJobGetAttachmentUrl));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(attachmentName), $"[{attachmentName}]");

      Interface.ServiceResult serviceResult = null;
      attachmentUrl = null;
      try
      {
        BatchJobGetAttachmentUrlRequest serviceCallRequest = new BatchJobGetAttachmentUrlRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.attachmentName = Convert.ToWS_String(attachmentName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetAttachmentUrl), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetAttachmentUrlResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetAttachmentUrlResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          attachmentUrl = serviceCallResponse.attachmentUrl;
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(attachmentUrl), $"[{attachmentUrl}]");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Fills two outputs from one reply. Both are set only on success and both stay null otherwise.
    /// </summary>
    public Interface.ServiceResult BatchJobGetDetails(string jobId, out Interface.BatchJobInfo job, out Interface.BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader(nameof(BatchJobGetDetails));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]");

      Interface.ServiceResult serviceResult = null;
      job = null;
      properties = null;
      try
      {
        BatchJobGetDetailsRequest serviceCallRequest = new BatchJobGetDetailsRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetDetails), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetDetailsResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetDetailsResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          job = Convert.ToInterface_BatchJobInfo(serviceCallResponse.job);
          properties = Convert.ToInterface_Array_BatchJobPropertyInfo(serviceCallResponse.properties);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(job), $"<BatchJobInfo{(job == null ? ", null" : "")}>", nameof(properties), $"<Array, {(properties == null ? "null" : $"Length={properties.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The filter is logged only as a present-or-null tag; maxResults is logged and sent as given.
    /// </summary>
    public Interface.ServiceResult BatchJobGetList(Interface.BatchJobFilterInfo filter, int maxResults, out Interface.BatchJobInfo[] jobs)
    {
      LogMethodHeader(nameof(BatchJobGetList));
      LogMethodParams(MethodParametersType.Request, nameof(filter), $"<BatchJobFilterInfo{(filter == null ? ", null" : "")}>", nameof(maxResults), $"[{maxResults.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      jobs = null;
      try
      {
        BatchJobGetListRequest serviceCallRequest = new BatchJobGetListRequest();
        serviceCallRequest.filter = Convert.ToWS_BatchJobFilterInfo(filter);
        serviceCallRequest.maxResults = Convert.ToWS_Int32(maxResults);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetList), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetListResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetListResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          jobs = Convert.ToInterface_Array_BatchJobInfo(serviceCallResponse.jobs);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(jobs), $"<Array, {(jobs == null ? "null" : $"Length={jobs.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the job's properties as an interface array, set only on success.
    /// </summary>
    public Interface.ServiceResult BatchJobGetProperties(string jobId, out Interface.BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader(nameof(BatchJobGetProperties));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]");

      Interface.ServiceResult serviceResult = null;
      properties = null;
      try
      {
        BatchJobGetPropertiesRequest serviceCallRequest = new BatchJobGetPropertiesRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetProperties), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetPropertiesResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetPropertiesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          properties = Convert.ToInterface_Array_BatchJobPropertyInfo(serviceCallResponse.properties);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(properties), $"<Array, {(properties == null ? "null" : $"Length={properties.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the job's table property rows, converted from the wire list, set only on success.
    /// </summary>
    public Interface.ServiceResult BatchJobGetTableProperties(string jobId, out Interface.BatchJobTablePropertyRowInfo[] tablePropertyRows)
    {
      LogMethodHeader(nameof(BatchJobGetTableProperties));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]");

      Interface.ServiceResult serviceResult = null;
      tablePropertyRows = null;
      try
      {
        BatchJobGetTablePropertiesRequest serviceCallRequest = new BatchJobGetTablePropertiesRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobGetTableProperties), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobGetTablePropertiesResponse serviceCallResponse = client.ExecuteRequest<BatchJobGetTablePropertiesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          tablePropertyRows = Convert.ToInterface_Array_BatchJobTablePropertyRowInfo(serviceCallResponse.tablePropertyRows);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(tablePropertyRows), $"<Array, {(tablePropertyRows == null ? "null" : $"Length={tablePropertyRows.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Works like BatchJobGetList but also sends fields and offset; the reply's rows are converted
    /// into the interface row array.
    /// </summary>
    public Interface.ServiceResult BatchJobQuery(Interface.BatchJobFilterInfo filter, Interface.BatchJobQueryFieldInfo[] fields, int offset, int maxResults, out Interface.BatchJobQueryResultRowInfo[] rows)
    {
      LogMethodHeader(nameof(BatchJobQuery));
      LogMethodParams(MethodParametersType.Request, nameof(filter), $"<BatchJobFilterInfo{(filter == null ? ", null" : "")}>", nameof(fields), $"<Array, {(fields == null ? "null" : $"Length={fields.Length.ToString()}")}>", nameof(offset), $"[{offset.ToString()}]", nameof(maxResults), $"[{maxResults.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      rows = null;
      try
      {
        BatchJobQueryRequest serviceCallRequest = new BatchJobQueryRequest();
        serviceCallRequest.filter = Convert.ToWS_BatchJobFilterInfo(filter);
        serviceCallRequest.fields = Convert.ToWS_Array_BatchJobQueryFieldInfo(fields);
        serviceCallRequest.offset = Convert.ToWS_Int32(offset);
        serviceCallRequest.maxResults = Convert.ToWS_Int32(maxResults);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobQuery), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobQueryResponse serviceCallResponse = client.ExecuteRequest<BatchJobQueryResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          rows = Convert.ToInterface_Array_BatchJobQueryResultRowInfo(serviceCallResponse.rows);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(rows), $"<Array, {(rows == null ? "null" : $"Length={rows.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The reply carries a string and the output is bytes; Convert.ToInterface_Binary does the
    /// change, and only the byte count is logged.
    /// </summary>
    public Interface.ServiceResult BatchJobReadAttachment(string jobId, string attachmentName, out byte[] attachmentContent)
    {
      LogMethodHeader(nameof(BatchJobReadAttachment));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(attachmentName), $"[{attachmentName}]");

      Interface.ServiceResult serviceResult = null;
      attachmentContent = null;
      try
      {
        BatchJobReadAttachmentRequest serviceCallRequest = new BatchJobReadAttachmentRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.attachmentName = Convert.ToWS_String(attachmentName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobReadAttachment), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobReadAttachmentResponse serviceCallResponse = client.ExecuteRequest<BatchJobReadAttachmentResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          attachmentContent = Convert.ToInterface_Binary(serviceCallResponse.attachmentContent);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(attachmentContent), $"<Array, {(attachmentContent == null ? "null" : $"Length={attachmentContent.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the log text without conversion and also writes it in full to the debug log on
    /// success.
    /// </summary>
    public Interface.ServiceResult BatchJobReadLog(string jobId, out string logText)
    {
      LogMethodHeader(nameof(BatchJobReadLog));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]");

      Interface.ServiceResult serviceResult = null;
      logText = null;
      try
      {
        BatchJobReadLogRequest serviceCallRequest = new BatchJobReadLogRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobReadLog), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobReadLogResponse serviceCallResponse = client.ExecuteRequest<BatchJobReadLogResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          logText = serviceCallResponse.logText;
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(logText), $"[{logText}]");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Two outputs: jobReceived starts as false through default(bool) and job as null, and both
    /// stay that way unless the server reports success.
    /// </summary>
    public Interface.ServiceResult BatchJobReceive(string queueName, bool filterLane, long lane, string workerName, int timeout, out bool jobReceived, out Interface.BatchJobInfo job)
    {
      LogMethodHeader(nameof(BatchJobReceive));
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]", nameof(filterLane), $"[{filterLane.ToString()}]", nameof(lane), $"[{lane.ToString()}]", nameof(workerName), $"[{workerName}]", nameof(timeout), $"[{timeout.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      jobReceived = default(bool);
      job = null;
      try
      {
        BatchJobReceiveRequest serviceCallRequest = new BatchJobReceiveRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);
        serviceCallRequest.filterLane = Convert.ToWS_Boolean(filterLane);
        serviceCallRequest.lane = Convert.ToWS_Int64(lane);
        serviceCallRequest.workerName = Convert.ToWS_String(workerName);
        serviceCallRequest.timeout = Convert.ToWS_Int32(timeout);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobReceive), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobReceiveResponse serviceCallResponse = client.ExecuteRequest<BatchJobReceiveResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          jobReceived = Convert.ToInterface_Boolean(serviceCallResponse.jobReceived);
          job = Convert.ToInterface_BatchJobInfo(serviceCallResponse.job);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        // bool.ToString() logs the flag as "[True]" or "[False]", and the job appears as a tag
        // with a null marker.
        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(jobReceived), $"[{jobReceived.ToString()}]", nameof(job), $"<BatchJobInfo{(job == null ? ", null" : "")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The new priority is logged by its enum name and converted to the wire enum before sending.
    /// </summary>
    public Interface.ServiceResult BatchJobReprioritize(string jobId, Interface.BatchJobPriority priority)
    {
      LogMethodHeader(nameof(BatchJobReprioritize));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(priority), $"[{priority.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobReprioritizeRequest serviceCallRequest = new BatchJobReprioritizeRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.priority = Convert.ToWS_BatchJobPriority(priority);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobReprioritize), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobReprioritizeResponse serviceCallResponse = client.ExecuteRequest<BatchJobReprioritizeResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends the job id and submittedBy as given; only the result comes back.
    /// </summary>
    public Interface.ServiceResult BatchJobResubmit(string jobId, string submittedBy)
    {
      LogMethodHeader(nameof(BatchJobResubmit));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(submittedBy), $"[{submittedBy}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobResubmitRequest serviceCallRequest = new BatchJobResubmitRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.submittedBy = Convert.ToWS_String(submittedBy);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobResubmit), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobResubmitResponse serviceCallResponse = client.ExecuteRequest<BatchJobResubmitResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The description is logged in full inside brackets before it is sent.
    /// </summary>
    public Interface.ServiceResult BatchJobSetDescription(string jobId, string description)
    {
      LogMethodHeader(nameof(BatchJobSetDescription));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(description), $"[{description}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobSetDescriptionRequest serviceCallRequest = new BatchJobSetDescriptionRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.description = Convert.ToWS_String(description);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobSetDescription), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobSetDescriptionResponse serviceCallResponse = client.ExecuteRequest<BatchJobSetDescriptionResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The property array is logged by length only and converted to the wire list by Convert.
    /// </summary>
    public Interface.ServiceResult BatchJobSetProperties(string jobId, Interface.BatchJobPropertyInfo[] properties)
    {
      LogMethodHeader(nameof(BatchJobSetProperties));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(properties), $"<Array, {(properties == null ? "null" : $"Length={properties.Length.ToString()}")}>");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobSetPropertiesRequest serviceCallRequest = new BatchJobSetPropertiesRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.properties = Convert.ToWS_Array_BatchJobPropertyInfo(properties);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobSetProperties), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobSetPropertiesResponse serviceCallResponse = client.ExecuteRequest<BatchJobSetPropertiesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// The row array is logged by length and converted to the wire row list before sending.
    /// </summary>
    public Interface.ServiceResult BatchJobSetTableProperties(string jobId, Interface.BatchJobTablePropertyRowInfo[] tablePropertyRows)
    {
      LogMethodHeader(nameof(BatchJobSetTableProperties));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(tablePropertyRows), $"<Array, {(tablePropertyRows == null ? "null" : $"Length={tablePropertyRows.Length.ToString()}")}>");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobSetTablePropertiesRequest serviceCallRequest = new BatchJobSetTablePropertiesRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.tablePropertyRows = Convert.ToWS_Array_BatchJobTablePropertyRowInfo(tablePropertyRows);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobSetTableProperties), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobSetTablePropertiesResponse serviceCallResponse = client.ExecuteRequest<BatchJobSetTablePropertiesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Posts to "/api/BatchJobSubmit" with the job id and submitter; the reply carries only the
    /// result.
    /// </summary>
    public Interface.ServiceResult BatchJobSubmit(string jobId, string submittedBy)
    {
      LogMethodHeader(nameof(BatchJobSubmit));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(submittedBy), $"[{submittedBy}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobSubmitRequest serviceCallRequest = new BatchJobSubmitRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.submittedBy = Convert.ToWS_String(submittedBy);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobSubmit), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobSubmitResponse serviceCallResponse = client.ExecuteRequest<BatchJobSubmitResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// lane is a long logged through ToString, so lane 7 appears as "[7]".
    /// </summary>
    public Interface.ServiceResult BatchJobSwitchLane(string jobId, long lane)
    {
      LogMethodHeader(nameof(BatchJobSwitchLane));
      LogMethodParams(MethodParametersType.Request, nameof(jobId), $"[{jobId}]", nameof(lane), $"[{lane.ToString()}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchJobSwitchLaneRequest serviceCallRequest = new BatchJobSwitchLaneRequest();
        serviceCallRequest.jobId = Convert.ToWS_String(jobId);
        serviceCallRequest.lane = Convert.ToWS_Int64(lane);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchJobSwitchLane), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchJobSwitchLaneResponse serviceCallResponse = client.ExecuteRequest<BatchJobSwitchLaneResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Takes no arguments and returns every queue the reply lists as an interface array.
    /// </summary>
    public Interface.ServiceResult BatchQueueGetList(out Interface.BatchQueueInfo[] queues)
    {
      LogMethodHeader(nameof(BatchQueueGetList));
      LogMethodParams(MethodParametersType.Request);

      Interface.ServiceResult serviceResult = null;
      queues = null;
      try
      {
        BatchQueueGetListRequest serviceCallRequest = new BatchQueueGetListRequest();

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueGetList), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueGetListResponse serviceCallResponse = client.ExecuteRequest<BatchQueueGetListResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          queues = Convert.ToInterface_Array_BatchQueueInfo(serviceCallResponse.queues);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(queues), $"<Array, {(queues == null ? "null" : $"Length={queues.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the queue's property template as property-info array, set only on success.
    /// </summary>
    public Interface.ServiceResult BatchQueueGetPropertyTemplate(string queueName, out Interface.BatchJobPropertyInfo[] propertyTemplate)
    {
      LogMethodHeader(nameof(BatchQueueGetPropertyTemplate));
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]");

      Interface.ServiceResult serviceResult = null;
      propertyTemplate = null;
      try
      {
        BatchQueueGetPropertyTemplateRequest serviceCallRequest = new BatchQueueGetPropertyTemplateRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueGetPropertyTemplate), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueGetPropertyTemplateResponse serviceCallResponse = client.ExecuteRequest<BatchQueueGetPropertyTemplateResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          propertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(serviceCallResponse.propertyTemplate);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(propertyTemplate), $"<Array, {(propertyTemplate == null ? "null" : $"Length={propertyTemplate.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Returns the row template with the same element type as BatchQueueGetPropertyTemplate, read
    /// from the reply's tablePropertyTemplate.
    /// </summary>
    public Interface.ServiceResult BatchQueueGetTablePropertyTemplateRow(string queueName, out Interface.BatchJobPropertyInfo[] tablePropertyTemplate)
    {
      LogMethodHeader(nameof(BatchQueueGetTablePropertyTemplateRow));
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]");

      Interface.ServiceResult serviceResult = null;
      tablePropertyTemplate = null;
      try
      {
        BatchQueueGetTablePropertyTemplateRowRequest serviceCallRequest = new BatchQueueGetTablePropertyTemplateRowRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueGetTablePropertyTemplateRow), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueGetTablePropertyTemplateRowResponse serviceCallResponse = client.ExecuteRequest<BatchQueueGetTablePropertyTemplateRowResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          tablePropertyTemplate = Convert.ToInterface_Array_BatchJobPropertyInfo(serviceCallResponse.tablePropertyTemplate);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(tablePropertyTemplate), $"<Array, {(tablePropertyTemplate == null ? "null" : $"Length={tablePropertyTemplate.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Takes no arguments; the time zones are converted into an interface array and logged by
    /// length.
    /// </summary>
    public Interface.ServiceResult BatchQueueListAvailableTimeZones(out Interface.BatchScheduleTimeZoneInfo[] availableTimeZones)
    {
      LogMethodHeader(nameof(BatchQueueListAvailableTimeZones));
      LogMethodParams(MethodParametersType.Request);

      Interface.ServiceResult serviceResult = null;
      availableTimeZones = null;
      try
      {
        BatchQueueListAvailableTimeZonesRequest serviceCallRequest = new BatchQueueListAvailableTimeZonesRequest();

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueListAvailableTimeZones), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueListAvailableTimeZonesResponse serviceCallResponse = client.ExecuteRequest<BatchQueueListAvailableTimeZonesResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          availableTimeZones = Convert.ToInterface_Array_BatchScheduleTimeZoneInfo(serviceCallResponse.availableTimeZones);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(availableTimeZones), $"<Array, {(availableTimeZones == null ? "null" : $"Length={availableTimeZones.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends only the queue name and returns only the result; the matching unlock call follows the
    /// same pattern.
    /// </summary>
    public Interface.ServiceResult BatchQueueLockScheduling(string queueName)
    {
      LogMethodHeader(nameof(BatchQueueLockScheduling));
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchQueueLockSchedulingRequest serviceCallRequest = new BatchQueueLockSchedulingRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueLockScheduling), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueLockSchedulingResponse serviceCallResponse = client.ExecuteRequest<BatchQueueLockSchedulingResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Posts to "/api/BatchQueueUnlockScheduling" with the queue name; only the result comes back.
    /// </summary>
    public Interface.ServiceResult BatchQueueUnlockScheduling(string queueName)
    {
      LogMethodHeader(nameof(BatchQueueUnlockScheduling));
      LogMethodParams(MethodParametersType.Request, nameof(queueName), $"[{queueName}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchQueueUnlockSchedulingRequest serviceCallRequest = new BatchQueueUnlockSchedulingRequest();
        serviceCallRequest.queueName = Convert.ToWS_String(queueName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchQueueUnlockScheduling), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchQueueUnlockSchedulingResponse serviceCallResponse = client.ExecuteRequest<BatchQueueUnlockSchedulingResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Takes no arguments and returns the worker list as an interface array, null on any failure.
    /// </summary>
    public Interface.ServiceResult BatchWorkerGetList(out Interface.BatchWorkerInfo[] workers)
    {
      LogMethodHeader(nameof(BatchWorkerGetList));
      LogMethodParams(MethodParametersType.Request);

      Interface.ServiceResult serviceResult = null;
      workers = null;
      try
      {
        BatchWorkerGetListRequest serviceCallRequest = new BatchWorkerGetListRequest();

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchWorkerGetList), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchWorkerGetListResponse serviceCallResponse = client.ExecuteRequest<BatchWorkerGetListResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
          workers = Convert.ToInterface_Array_BatchWorkerInfo(serviceCallResponse.workers);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response, nameof(workers), $"<Array, {(workers == null ? "null" : $"Length={workers.Length.ToString()}")}>");
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends only the worker name; success or failure is the whole answer.
    /// </summary>
    public Interface.ServiceResult BatchWorkerNotify(string workerName)
    {
      LogMethodHeader(nameof(BatchWorkerNotify));
      LogMethodParams(MethodParametersType.Request, nameof(workerName), $"[{workerName}]");

      Interface.ServiceResult serviceResult = null;
      try
      {
        BatchWorkerNotifyRequest serviceCallRequest = new BatchWorkerNotifyRequest();
        serviceCallRequest.workerName = Convert.ToWS_String(workerName);

        RestRequest restRequest = new RestRequest("/api/" + nameof(BatchWorkerNotify), Method.POST);
        restRequest.AddJsonBody(serviceCallRequest);

        BatchWorkerNotifyResponse serviceCallResponse = client.ExecuteRequest<BatchWorkerNotifyResponse>(restRequest);

        serviceResult = CreateServiceResult(serviceCallResponse.serviceResult);
        if (serviceResult.Success)
        {
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);

        if (serviceResult.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);

        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      // As in every operation here, the result is never null: either the server's mapped result or
      // the ConnectionError built in the catch.
      return serviceResult;
    }

    #endregion
  }
}
