/*
 * Maps the Studio service interface onto JSON-over-HTTP calls. Each service method builds a
 * request object from its arguments through Convert helpers, POSTs it to /api/ plus the operation
 * name on the one shared IceNetRestClient, and turns the response's service result into an
 * Interface.ServiceResult. Output arguments are filled only when that result reports success, and
 * stay null otherwise. Any exception during a call, including ones thrown by this code, is caught
 * and returned as a failed ConnectionError result, so callers check the result instead of
 * catching. Login stores its ticket on the shared client, whose AuthToken the AuthenticationTicket
 * property also reads and writes.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;
using System;
using System.Linq;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Identify the service this client targets; TryGetServiceVersion does not read them, it
        /// delegates to the REST client.
        /// </summary>
        public const string ServiceName = "RaltaDor.IceNet.Studio";
        public const string ServiceVersion = "8.2.0.0";

        /// <summary>
        /// The single REST client every call goes through; it also holds the authentication token,
        /// so a ticket set by Login or AuthenticationTicket belongs to this one instance and the
        /// calls made through it.
        /// </summary>
        private IceNetRestClient client;

        #region Constructors

        /// <summary>
        /// Only creates the client for the given base URL, to which the /api/... resources below
        /// are relative; no login happens here.
        /// </summary>
        public StudioServiceRestServiceClient(string baseUrl)
        {
            client = new IceNetRestClient(baseUrl);
        }

        /// <summary>
        /// Exposes the shared client itself, so changes made through it, such as to AuthToken,
        /// affect every later call of this instance.
        /// </summary>
        public IceNetRestClient Proxy
        {
            get { return client; }
        }

        #endregion


        #region Authentication Handling

        /// <summary>
        /// Reads and writes the token straight on the shared client; setting it lets a ticket
        /// obtained elsewhere be reused without calling Login, and a successful Login overwrites
        /// it.
        /// </summary>
        public string AuthenticationTicket
        {
            set { client.AuthToken = value; }
            get { return client.AuthToken; }
        }
		
		/// <summary>
		/// Returns null, so there is no access scope to dispose; a C# using statement accepts a
		/// null resource without throwing.
		/// </summary>
		public IDisposable BeginAccess()
        {
            return null;
        }

        #endregion

        #region Service version information

        /// <summary>
        /// Passes both out values straight through from the REST client and returns its answer
        /// unchanged; unlike the service methods it has no try/catch, so anything the client throws
        /// reaches the caller.
        /// </summary>
        public bool TryGetServiceVersion( out string service, out string version )
        {
            return client.TryGetServiceVersion( out service, out version );
        }

        #endregion

        #region Authentication


        /// <summary>
        /// Authenticates and, on success, stores the returned ticket on the shared client. The
        /// password is never written to the log; a masked placeholder takes its place. If the
        /// server reports success but sends no ticket, the ApplicationException below is caught by
        /// this method's own catch, so the caller gets a failed ConnectionError result and the
        /// stored token is left as it was.
        /// </summary>
        public Interface.ServiceResult Login(string userName, string password)
        {
            LogMethodHeader("Login");
            LogMethodParams(MethodParametersType.Request, "userName",
                    "[" + (object)userName + "]", "password", "[********]");

            // Assigned on the normal path and in the catch, so the method never returns null.
            Interface.ServiceResult result = null;
            try
            {
                LoginRequest request = new LoginRequest();
                request.userName = userName;
                request.password = password;

                // The credentials go as a JSON body of a POST, not as part of the resource path.
                var restRequest = new RestRequest("/api/login", Method.POST);
                restRequest.AddJsonBody(request);

                // A null response, or a null serviceResult inside it, makes the next line throw,
                // which the catch turns into a ConnectionError result.
                LoginResponse response = client.ExecuteRequest<LoginResponse>(restRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    if (!string.IsNullOrEmpty(response.ticket))
                    {
                        client.AuthToken = response.ticket;
                    }
                    else
                    {
                        // Reached only when the server says success; because it is thrown inside
                        // the try, the catch below converts it and the returned Success becomes
                        // false.
                        throw new System.ApplicationException(
                            "The server did not generate an authentication ticket. " +
                            "Potential authentication method mismatch.");
                    }
                }

                // Labelled as a service error because a failure at this point came from the
                // server's own result, not from an exception.
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Login has no output values to list, so this call with no name/value pairs
                    // logs nothing.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // Every exception in the try ends here, whether from transport, deserialisation or
                // the ticket check; the exception's message and full text are kept in the result.
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        #endregion

        #region Threadsafe logging of service access parameters and results

        #region Logging utility methods

        /// <summary>
        /// Sink for all logging in this class; every line is written at Debug level through s_pLog.
        /// </summary>
        public void LogMessage(string msg)
        {
            s_pLog.Debug(msg);
        }

        /// <summary>
        /// Marks the start of one call; the request, result and response lines that follow belong
        /// to it.
        /// </summary>
        public void LogMethodHeader(string method)
        {
            LogMessage(@"Service call (REST): " + method);
        }

        /// <summary>
        /// Chooses the 'Request:' or 'Response:' label in the parameter log lines.
        /// </summary>
        public enum MethodParametersType
        {
            Request,
            Response
        }

        /// <summary>
        /// Takes alternating names and values: element 0 is a name, element 1 its value, and so on.
        /// The loop runs Length / 2 times, so an odd trailing element is dropped; five elements
        /// give two lines and the fifth is ignored. Null or empty input logs nothing. Each name is
        /// left-aligned in a 20-character column, so 'id' is followed by 18 spaces before ' =
        /// [value]'.
        /// </summary>
        public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
        {
            if (aParams == null || aParams.Length == 0)
                return;

            for (int i = 0; i < aParams.Length / 2; i++)
            {
                string sName = aParams[i * 2];
                string sValue = aParams[(i * 2) + 1];

                if (parametersType == MethodParametersType.Request)
                {
                    LogMessage(string.Format("\tRequest:  {0,-20} = {1}", sName, sValue));
                }
                else
                {
                    LogMessage(string.Format("\tResponse: {0,-20} = {1}", sName, sValue));
                }
            }
        }

        /// <summary>
        /// Single-pair form of LogMethodParams with the same line layout; the service methods here
        /// use the params form instead.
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

        /// <summary>
        /// Only decides the label of a failed result: Service when the server returned the failure,
        /// Technical when an exception was caught.
        /// </summary>
        public enum FailedServiceResultType
        {
            Service,
            Technical
        }

        /// <summary>
        /// Writes one line for success. For failure it writes the label chosen by errorType, then
        /// category, message, platform error code, each error value with its index, and developer
        /// details. result must not be null. For a result built from an exception, DeveloperDetails
        /// is the whole exception text, so that line can carry the stack trace.
        /// </summary>
        public void LogServiceResult(Interface.ServiceResult result, FailedServiceResultType errorType)
        {
            if (result.Success == true)
            {
                LogMessage(@"	Result: Success");
            }
            else
            {
                if (errorType == FailedServiceResultType.Service)
                {
                    LogMessage(@"	Result: Service Error");
                }
                else
                {
                    LogMessage(@"	Result: Technical Error");
                }
                LogMessage(@"	ErrorCategory: " + result.ErrorCategory.ToString());
                LogMessage(@"	ErrorMessage: " + result.ErrorMessage);
                LogMessage(@"	ErrorCode: " + result.PlatformErrorCode.ToString());
                // Error values are optional: null and empty arrays both skip the indexed lines,
                // while two values log ErrorValue[0] and ErrorValue[1].
                if (result.PlatformErrorValues != null && result.PlatformErrorValues.Length > 0)
                {
                    for (int i = 0; i < result.PlatformErrorValues.Length; i++)
                    {
                        LogMessage(@"	ErrorValue[" + i.ToString() + @"]: " + result.PlatformErrorValues[i]);
                    }
                }
                LogMessage(@"	DeveloperDetails: " + result.DeveloperDetails);
            }
        }

        #endregion

        #region Protocol Conversions

        /// <summary>
        /// Maps the wire result into the interface type. Only None, NotAuthenticated and
        /// NotAuthorized keep their category; any other wire category becomes Other, so
        /// ConnectionError never comes from the server through this path. sr must not be null; a
        /// null one throws, which each caller's catch turns into a ConnectionError result.
        /// </summary>
        public Interface.ServiceResult CreateServiceResult(ServiceResult sr)
        {
            Interface.ServiceResult result = new Interface.ServiceResult();
            result.Success = sr.success;
            if (sr.errorCategory == ServiceErrorCategory.None)
            {
                result.ErrorCategory = Interface.ServiceErrorCategory.None;
            }
            else if (sr.errorCategory == ServiceErrorCategory.NotAuthenticated)
            {
                result.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
            }
            else if (sr.errorCategory == ServiceErrorCategory.NotAuthorized)
            {
                result.ErrorCategory = Interface.ServiceErrorCategory.NotAuthorized;
            }
            else
            {
                // Catch-all: a wire category with no branch here is reported as Other instead of
                // causing an error.
                result.ErrorCategory = Interface.ServiceErrorCategory.Other;
            }
            result.ErrorMessage = sr.errorMessage;
            result.DeveloperDetails = sr.developerDetails;
            result.PlatformErrorCode = sr.platformErrorCode;
            // ToArray gives the interface result its own new array, and a null list stays null.
            result.PlatformErrorValues = (sr.platformErrorValues != null)
                                ? sr.platformErrorValues.ToArray()
                                : null;
            return result;
        }

        /// <summary>
        /// Builds the failed result for any caught exception, always with the ConnectionError
        /// category, even when the exception did not come from the network. ErrorMessage holds the
        /// exception's message and DeveloperDetails its full ToString text, including inner
        /// exceptions and stack. PlatformErrorCode and PlatformErrorValues are not set and keep
        /// whatever a new ServiceResult holds.
        /// </summary>
        public Interface.ServiceResult CreateServiceResultFailed(Exception e)
        {
            Interface.ServiceResult result = new Interface.ServiceResult();
            result.Success = false;
            result.ErrorCategory = Interface.ServiceErrorCategory.ConnectionError;
            result.ErrorMessage = e.Message;
            result.DeveloperDetails = e.ToString();
            return result;
        }
        #endregion


        #endregion

        #region Interface RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioService

		#region Interface IStudioService :: AnnotationSearch


        /// <summary>
        /// Sends the search options and returns the matching annotations. Only whether the options
        /// are null is logged, not their fields, so a null options object shows as
        /// '&lt;AnnotationSearchOptions, null&gt;'.
        /// </summary>
        public Interface.ServiceResult AnnotationSearch( Interface.AnnotationSearchOptions searchOptions, out Interface.AnnotationInfo[] searchResult )
        {
            LogMethodHeader("AnnotationSearch");
            LogMethodParams(MethodParametersType.Request, "searchOptions",
                    "<AnnotationSearchOptions" + ((searchOptions == null) ? ", null" : "") + ">");

            Interface.ServiceResult result = null;
            // Cleared before the try so the out argument is defined on every exit and null on
            // every failure.
            searchResult = null;
            try
            {
                AnnotationSearchRequest request = new AnnotationSearchRequest();
                request.searchOptions = Convert.ToWS_AnnotationSearchOptions( searchOptions );

                // Each operation posts to /api/ followed by its name, with the request object
                // serialised as the JSON body.
                var httpRequest = new RestRequest("/api/AnnotationSearch", Method.POST);
                httpRequest.AddJsonBody(request);

                // The reply is read into the typed response; anything the client throws here is
                // caught below.
                AnnotationSearchResponse response = client.ExecuteRequest<AnnotationSearchResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Converted only on success; the response log then shows '<Array, null>' or a
                    // length such as '<Array, Length=3>'.
                    searchResult = Convert.ToInterface_Array_AnnotationInfo( response.searchResult );
                }

                // Labelled Service even on failure, because a failed result here came back from
                // the server rather than from an exception.
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "searchResult", "<Array, " + ((searchResult == null) ? "null" : "Length=" + ((Int32)( searchResult.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                // Replaces any result already assigned in the try, so an exception raised after
                // the server answered still reports failure.
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AnnotationTargetFindAnnotated


        /// <summary>
        /// Asks which targets of one target type carry annotations of the given annotation type id.
        /// Both arguments are logged inside brackets, so a null id shows as '[]'.
        /// </summary>
        public Interface.ServiceResult AnnotationTargetFindAnnotated( Interface.AnnotationTargetType targetType, String annotationTypeId, out Interface.AnnotationTargetInfo[] annotatedTargets )
        {
            LogMethodHeader("AnnotationTargetFindAnnotated");
            LogMethodParams(MethodParametersType.Request, 
                    "targetType", "[" + targetType + "]", "annotationTypeId", "[" + (object)annotationTypeId + "]");

            Interface.ServiceResult result = null;
            annotatedTargets = null;
            try
            {
                AnnotationTargetFindAnnotatedRequest request = new AnnotationTargetFindAnnotatedRequest();
                // The interface enum and the wire enum are separate types, so the target type
                // needs its own converter.
                request.targetType = Convert.ToWS_AnnotationTargetType( targetType );
                request.annotationTypeId = Convert.ToWS_String( annotationTypeId );

                var httpRequest = new RestRequest("/api/AnnotationTargetFindAnnotated", Method.POST);
                httpRequest.AddJsonBody(request);

                AnnotationTargetFindAnnotatedResponse response = client.ExecuteRequest<AnnotationTargetFindAnnotatedResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // annotatedTargets stays null unless the server reports success.
                    annotatedTargets = Convert.ToInterface_Array_AnnotationTargetInfo( response.annotatedTargets );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "annotatedTargets", "<Array, " + ((annotatedTargets == null) ? "null" : "Length=" + ((Int32)( annotatedTargets.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AnnotationTargetGetAnnotations


        /// <summary>
        /// Same request fields as the find call, but with the id of one target plus its type, and
        /// it returns that target's annotations. annotations stays null unless the server reports
        /// success.
        /// </summary>
        public Interface.ServiceResult AnnotationTargetGetAnnotations( String targetId, Interface.AnnotationTargetType targetType, out Interface.AnnotationInfo[] annotations )
        {
            LogMethodHeader("AnnotationTargetGetAnnotations");
            LogMethodParams(MethodParametersType.Request, 
                    "targetId", "[" + (object)targetId + "]", "targetType", "[" + targetType + "]");

            Interface.ServiceResult result = null;
            annotations = null;
            try
            {
                AnnotationTargetGetAnnotationsRequest request = new AnnotationTargetGetAnnotationsRequest();
                request.targetId = Convert.ToWS_String( targetId );
                request.targetType = Convert.ToWS_AnnotationTargetType( targetType );

                var httpRequest = new RestRequest("/api/AnnotationTargetGetAnnotations", Method.POST);
                httpRequest.AddJsonBody(request);

                AnnotationTargetGetAnnotationsResponse response = client.ExecuteRequest<AnnotationTargetGetAnnotationsResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    annotations = Convert.ToInterface_Array_AnnotationInfo( response.annotations );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "annotations", "<Array, " + ((annotations == null) ? "null" : "Length=" + ((Int32)( annotations.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrDefChangeAttrType


        /// <summary>
        /// Changes the attribute type linked to an attribute definition; both ids are sent and only
        /// the result comes back, so the success branch logs no response values.
        /// </summary>
        public Interface.ServiceResult AttrDefChangeAttrType( String attrDefId, String attrTypeId )
        {
            LogMethodHeader("AttrDefChangeAttrType");
            LogMethodParams(MethodParametersType.Request, 
                    "attrDefId", "[" + (object)attrDefId + "]", "attrTypeId", "[" + (object)attrTypeId + "]");

            Interface.ServiceResult result = null;
            try
            {
                AttrDefChangeAttrTypeRequest request = new AttrDefChangeAttrTypeRequest();
                request.attrDefId = Convert.ToWS_String( attrDefId );
                request.attrTypeId = Convert.ToWS_String( attrTypeId );

                var httpRequest = new RestRequest("/api/AttrDefChangeAttrType", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrDefChangeAttrTypeResponse response = client.ExecuteRequest<AttrDefChangeAttrTypeResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);


                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrDefGetInfo


        /// <summary>
        /// Fetches one attribute definition. On success only whether attrDefInfo is null is logged,
        /// as '&lt;AttrDefInfo&gt;' or '&lt;AttrDefInfo, null&gt;', never its contents.
        /// </summary>
        public Interface.ServiceResult AttrDefGetInfo( String attrDefId, out Interface.AttrDefInfo attrDefInfo )
        {
            LogMethodHeader("AttrDefGetInfo");
            LogMethodParams(MethodParametersType.Request, 
                    "attrDefId", "[" + (object)attrDefId + "]");

            Interface.ServiceResult result = null;
            attrDefInfo = null;
            try
            {
                AttrDefGetInfoRequest request = new AttrDefGetInfoRequest();
                request.attrDefId = Convert.ToWS_String( attrDefId );

                var httpRequest = new RestRequest("/api/AttrDefGetInfo", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrDefGetInfoResponse response = client.ExecuteRequest<AttrDefGetInfoResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    attrDefInfo = Convert.ToInterface_AttrDefInfo( response.attrDefInfo );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "attrDefInfo", "<AttrDefInfo" + ((attrDefInfo == null) ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeAddEnumValue


        /// <summary>
        /// Adds one enumeration value to the attribute type with the given id; the result is the
        /// only output.
        /// </summary>
        public Interface.ServiceResult AttrTypeAddEnumValue( String id, String enumValue )
        {
            LogMethodHeader("AttrTypeAddEnumValue");
            LogMethodParams(MethodParametersType.Request, 
                    "id", "[" + (object)id + "]", "enumValue", "[" + (object)enumValue + "]");

            Interface.ServiceResult result = null;
            try
            {
                AttrTypeAddEnumValueRequest request = new AttrTypeAddEnumValueRequest();
                request.id = Convert.ToWS_String( id );
                request.enumValue = Convert.ToWS_String( enumValue );

                var httpRequest = new RestRequest("/api/AttrTypeAddEnumValue", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeAddEnumValueResponse response = client.ExecuteRequest<AttrTypeAddEnumValueResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);


                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeCreate


        /// <summary>
        /// Creates an attribute type from seven values and returns the new id. Each argument,
        /// including description and rangeSpec, is logged in full inside brackets. id is null
        /// unless the server reports success; on success it is logged as '[id]'.
        /// </summary>
        public Interface.ServiceResult AttrTypeCreate( String name, String displayName, String description, Interface.AttrValueType valueType, String unit, String rangeSpec, String packageId, out String id )
        {
            LogMethodHeader("AttrTypeCreate");
            LogMethodParams(MethodParametersType.Request, 
                    "name", "[" + (object)name + "]", "displayName", "[" + (object)displayName + "]", "description", "[" + (object)description + "]", "valueType", "[" + valueType + "]", "unit", "[" + (object)unit + "]", "rangeSpec", "[" + (object)rangeSpec + "]", "packageId", "[" + (object)packageId + "]");

            Interface.ServiceResult result = null;
            id = null;
            try
            {
                AttrTypeCreateRequest request = new AttrTypeCreateRequest();
                request.name = Convert.ToWS_String( name );
                request.displayName = Convert.ToWS_String( displayName );
                request.description = Convert.ToWS_String( description );
                // valueType is an interface enum and needs its own converter; the other six
                // arguments go through the string converter.
                request.valueType = Convert.ToWS_AttrValueType( valueType );
                request.unit = Convert.ToWS_String( unit );
                request.rangeSpec = Convert.ToWS_String( rangeSpec );
                request.packageId = Convert.ToWS_String( packageId );

                var httpRequest = new RestRequest("/api/AttrTypeCreate", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeCreateResponse response = client.ExecuteRequest<AttrTypeCreateResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    id = Convert.ToInterface_String( response.id );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "id", "[" + (object)id + "]");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeDestroy


        /// <summary>
        /// Removes the attribute type with this id; a refusal by the server comes back as a failed
        /// result rather than an exception.
        /// </summary>
        public Interface.ServiceResult AttrTypeDestroy( String id )
        {
            LogMethodHeader("AttrTypeDestroy");
            LogMethodParams(MethodParametersType.Request, 
                    "id", "[" + (object)id + "]");

            Interface.ServiceResult result = null;
            try
            {
                AttrTypeDestroyRequest request = new AttrTypeDestroyRequest();
                request.id = Convert.ToWS_String( id );

                var httpRequest = new RestRequest("/api/AttrTypeDestroy", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeDestroyResponse response = client.ExecuteRequest<AttrTypeDestroyResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);


                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeGetEnumValues


        /// <summary>
        /// Reads the enumeration values of an attribute type as strings; enumValueList is null on
        /// failure, and its length is logged on success.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetEnumValues( String id, out String[] enumValueList )
        {
            LogMethodHeader("AttrTypeGetEnumValues");
            LogMethodParams(MethodParametersType.Request, 
                    "id", "[" + (object)id + "]");

            Interface.ServiceResult result = null;
            enumValueList = null;
            try
            {
                AttrTypeGetEnumValuesRequest request = new AttrTypeGetEnumValuesRequest();
                request.id = Convert.ToWS_String( id );

                var httpRequest = new RestRequest("/api/AttrTypeGetEnumValues", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeGetEnumValuesResponse response = client.ExecuteRequest<AttrTypeGetEnumValuesResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    enumValueList = Convert.ToInterface_Array_String( response.enumValueList );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "enumValueList", "<Array, " + ((enumValueList == null) ? "null" : "Length=" + ((Int32)( enumValueList.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeGetInfo


        /// <summary>
        /// Looks an attribute type up by id; AttrTypeGetInfoByName does the same by name, with the
        /// same out type and the same logging.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetInfo( String id, out Interface.AttrTypeInfo attrTypeInfo )
        {
            LogMethodHeader("AttrTypeGetInfo");
            LogMethodParams(MethodParametersType.Request, 
                    "id", "[" + (object)id + "]");

            Interface.ServiceResult result = null;
            attrTypeInfo = null;
            try
            {
                AttrTypeGetInfoRequest request = new AttrTypeGetInfoRequest();
                request.id = Convert.ToWS_String( id );

                var httpRequest = new RestRequest("/api/AttrTypeGetInfo", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeGetInfoResponse response = client.ExecuteRequest<AttrTypeGetInfoResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    attrTypeInfo = Convert.ToInterface_AttrTypeInfo( response.attrTypeInfo );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + ((attrTypeInfo == null) ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeGetInfoByName


        /// <summary>
        /// Lookup by name instead of id; only the resource path and the request field differ from
        /// AttrTypeGetInfo.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetInfoByName( String name, out Interface.AttrTypeInfo attrTypeInfo )
        {
            LogMethodHeader("AttrTypeGetInfoByName");
            LogMethodParams(MethodParametersType.Request, 
                    "name", "[" + (object)name + "]");

            Interface.ServiceResult result = null;
            attrTypeInfo = null;
            try
            {
                AttrTypeGetInfoByNameRequest request = new AttrTypeGetInfoByNameRequest();
                request.name = Convert.ToWS_String( name );

                var httpRequest = new RestRequest("/api/AttrTypeGetInfoByName", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeGetInfoByNameResponse response = client.ExecuteRequest<AttrTypeGetInfoByNameResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    attrTypeInfo = Convert.ToInterface_AttrTypeInfo( response.attrTypeInfo );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + ((attrTypeInfo == null) ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeGetList


        /// <summary>
        /// Lists all attribute types. With no arguments, the request log call writes nothing, and a
        /// request object with no fields set is still posted as the JSON body.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetList( out Interface.AttrTypeInfo[] attrTypeList )
        {
            LogMethodHeader("AttrTypeGetList");
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult result = null;
            attrTypeList = null;
            try
            {
                AttrTypeGetListRequest request = new AttrTypeGetListRequest();

                var httpRequest = new RestRequest("/api/AttrTypeGetList", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeGetListResponse response = client.ExecuteRequest<AttrTypeGetListResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    attrTypeList = Convert.ToInterface_Array_AttrTypeInfo( response.attrTypeList );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                            "attrTypeList", "<Array, " + ((attrTypeList == null) ? "null" : "Length=" + ((Int32)( attrTypeList.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
        #region Interface IStudioService :: AttrTypeGetWhereUsedList


        /// <summary>
        /// Returns where an attribute type is used, split into object attribute definitions and
        /// relation attribute definitions. Both out arrays start null and are filled only on
        /// success.
        /// </summary>
        public Interface.ServiceResult AttrTypeGetWhereUsedList( String id, out Interface.AttrDefInfo[] objAttrDefs, out Interface.RelAttrDefInfo[] relAttrDefs )
        {
            LogMethodHeader("AttrTypeGetWhereUsedList");
            LogMethodParams(MethodParametersType.Request, 
                    "id", "[" + (object)id + "]");

            Interface.ServiceResult result = null;
            objAttrDefs = null;
            relAttrDefs = null;
            try
            {
                AttrTypeGetWhereUsedListRequest request = new AttrTypeGetWhereUsedListRequest();
                request.id = Convert.ToWS_String( id );

                var httpRequest = new RestRequest("/api/AttrTypeGetWhereUsedList", Method.POST);
                httpRequest.AddJsonBody(request);

                AttrTypeGetWhereUsedListResponse response = client.ExecuteRequest<AttrTypeGetWhereUsedListResponse>(httpRequest);
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    objAttrDefs = Convert.ToInterface_Array_AttrDefInfo( response.objAttrDefs );
                    relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo( response.relAttrDefs );
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Four elements form two name/value pairs, so two Response lines are written,
                    // such as '<Array, Length=2>' and '<Array, Length=0>'.
                    LogMethodParams(MethodParametersType.Response,
                            "objAttrDefs", "<Array, " + ((objAttrDefs == null) ? "null" : "Length=" + ((Int32)( objAttrDefs.Length )).ToString()) + ">",
                            "relAttrDefs", "<Array, " + ((relAttrDefs == null) ? "null" : "Length=" + ((Int32)( relAttrDefs.Length )).ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion

        #endregion
    }
}
