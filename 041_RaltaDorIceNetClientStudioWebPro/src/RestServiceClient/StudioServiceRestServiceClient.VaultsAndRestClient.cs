using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Lists the file contents of a vault whose UUID starts with the given prefix. The outcome
        /// is returned as a ServiceResult, never thrown. fileContentInventory stays null unless the
        /// service reports success.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix,
            out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory");
            LogMethodParams(MethodParametersType.Request,
                "vaultName", "[" + vaultName + "]",
                "fileContentUuidPrefix", "[" + fileContentUuidPrefix + "]");
            // Outputs are cleared before the try block, so every failure path, service or
            // technical, leaves the out parameter null.
            Interface.ServiceResult serviceResult = null;
            fileContentInventory = null;

            try
            {
                VaultGetFileContentInventoryRequest vaultGetFileContentInventoryRequest =
                    new VaultGetFileContentInventoryRequest();
                vaultGetFileContentInventoryRequest.vaultName = Convert.ToWS_String(vaultName);
                vaultGetFileContentInventoryRequest.fileContentUuidPrefix =
                    Convert.ToWS_String(fileContentUuidPrefix);

                var restRequest = new RestRequest("/api/VaultGetFileContentInventory", Method.POST);
                restRequest.AddJsonBody(vaultGetFileContentInventoryRequest);

                VaultGetFileContentInventoryResponse vaultGetFileContentInventoryResponse =
                    client.ExecuteRequest<VaultGetFileContentInventoryResponse>(restRequest);
                // If the response body does not deserialize into an object, this dereference
                // throws. The catch below then reports it as a technical failure.
                serviceResult = CreateServiceResult(vaultGetFileContentInventoryResponse.serviceResult);
                // Conversion happens only on service success. A failed service result never
                // exposes partial data.
                if (serviceResult.Success)
                {
                    fileContentInventory = Convert.ToInterface_List_FileContentInfo(
                        vaultGetFileContentInventoryResponse.fileContentInventory);
                }

                // The service result is logged before the response parameters. Failures here count
                // as service failures, while the catch logs them as technical failures.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "fileContentInventory",
                        "<List, " + (fileContentInventory == null ? "null" : 
                        "Count=" + fileContentInventory.Count) + ">");
                }
            }
            catch (Exception e)
            {
                // Any exception, from transport, HTTP status, deserialization or conversion,
                // becomes a failed result. Callers only need to check Success.
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// This is the filtered form of the inventory query. It takes a UUID lower bound, an
        /// unreferenced-only flag and a result limit. All values are passed to the service as
        /// given, with no client-side check of maxResults.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan,
            bool unreferencedOnly, int maxResults, out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory2");
            LogMethodParams(MethodParametersType.Request,
                "vaultName", "[" + vaultName + "]",
                "fileContentUuidGreaterThan", "[" + fileContentUuidGreaterThan + "]",
                "unreferencedOnly", "[" + unreferencedOnly +"]",
                "maxResults", "[" + maxResults +"]");
            // As in the other calls, the out list is null unless the service succeeds.
            Interface.ServiceResult serviceResult = null;
            fileContentInventory = null;

            try
            {
                VaultGetFileContentInventory2Request vaultGetFileContentInventory2Request =
                    new VaultGetFileContentInventory2Request();
                vaultGetFileContentInventory2Request.vaultName = Convert.ToWS_String(vaultName);
                vaultGetFileContentInventory2Request.fileContentUuidGreaterThan =
                    Convert.ToWS_String(fileContentUuidGreaterThan);
                vaultGetFileContentInventory2Request.unreferencedOnly = Convert.ToWS_Boolean(unreferencedOnly);
                vaultGetFileContentInventory2Request.maxResults = Convert.ToWS_Int32(maxResults);

                var restRequest = new RestRequest("/api/VaultGetFileContentInventory2", Method.POST);
                restRequest.AddJsonBody(vaultGetFileContentInventory2Request);

                VaultGetFileContentInventory2Response vaultGetFileContentInventory2Response =
                    client.ExecuteRequest<VaultGetFileContentInventory2Response>(restRequest);
                serviceResult = CreateServiceResult(vaultGetFileContentInventory2Response.serviceResult);
                if (serviceResult.Success)
                {
                    fileContentInventory = Convert.ToInterface_List_FileContentInfo(
                        vaultGetFileContentInventory2Response.fileContentInventory);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "fileContentInventory",
                        "<List, " + (fileContentInventory == null ? "null" : 
                        "Count=" + fileContentInventory.Count) + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Queries file contents by a filter object. A null filter is allowed by the logging and is
        /// handed to the converter as is.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContents(string vaultName, Interface.FileContentFilterInfo fileContentFilter,
            int maxResults, out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContents");
            LogMethodParams(MethodParametersType.Request,
                "vaultName", "[" + vaultName + "]",
                "fileContentFilter", "<FileContentFilterInfo" + (fileContentFilter == null ? ", null" : "") + ">",
                "maxResults", "[" + maxResults +"]");
            Interface.ServiceResult serviceResult = null;
            fileContentInventory = null;

            try
            {
                VaultGetFileContentsRequest vaultGetFileContentsRequest =
                    new VaultGetFileContentsRequest();
                vaultGetFileContentsRequest.vaultName = Convert.ToWS_String(vaultName);
                vaultGetFileContentsRequest.fileContentFilter =
                    Convert.ToWS_FileContentFilterInfo(fileContentFilter);
                vaultGetFileContentsRequest.maxResults = Convert.ToWS_Int32(maxResults);

                var restRequest = new RestRequest("/api/VaultGetFileContents", Method.POST);
                restRequest.AddJsonBody(vaultGetFileContentsRequest);

                VaultGetFileContentsResponse vaultGetFileContentsResponse =
                    client.ExecuteRequest<VaultGetFileContentsResponse>(restRequest);
                serviceResult = CreateServiceResult(vaultGetFileContentsResponse.serviceResult);
                if (serviceResult.Success)
                {
                    fileContentInventory = Convert.ToInterface_List_FileContentInfo(
                        vaultGetFileContentsResponse.fileContentInventory);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "fileContentInventory",
                        "<List, " + (fileContentInventory == null ? "null" : 
                        "Count=" + fileContentInventory.Count) + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Reads one vault by id. vaultInfo is null on any failure and is filled only on service
        /// success.
        /// </summary>
        public Interface.ServiceResult VaultGetInfo(string id, out Interface.VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            vaultInfo = null;

            try
            {
                VaultGetInfoRequest vaultGetInfoRequest = new VaultGetInfoRequest();
                vaultGetInfoRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/VaultGetInfo", Method.POST);
                request.AddJsonBody(vaultGetInfoRequest);

                VaultGetInfoResponse vaultGetInfoResponse = client.ExecuteRequest<VaultGetInfoResponse>(request);
                serviceResult = CreateServiceResult(vaultGetInfoResponse.serviceResult);
                if (serviceResult.Success)
                {
                    vaultInfo = Convert.ToInterface_VaultInfo(vaultGetInfoResponse.vaultInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// The request body has no fields, but an empty JSON object is still posted, because every
        /// endpoint here is called with POST.
        /// </summary>
        public Interface.ServiceResult VaultGetList(out Interface.VaultInfo[] vaultList)
        {
            LogMethodHeader("VaultGetList");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            vaultList = null;

            try
            {
                VaultGetListRequest vaultGetListRequest = new VaultGetListRequest();

				var request = new RestRequest("/api/VaultGetList", Method.POST);
                request.AddJsonBody(vaultGetListRequest);

                VaultGetListResponse vaultGetListResponse = client.ExecuteRequest<VaultGetListResponse>(request);
                serviceResult = CreateServiceResult(vaultGetListResponse.serviceResult);
                if (serviceResult.Success)
                {
                    vaultList = Convert.ToInterface_Array_VaultInfo(vaultGetListResponse.vaultList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Only the array length is logged, so vault details stay out of the log.
                    LogMethodParams(MethodParametersType.Response,
                        "vaultList",
                        "<Array, " + (vaultList == null ? "null" : "Length=" + vaultList.Length) + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Returns the vault's parameters as an array, or null on failure.
        /// </summary>
        public Interface.ServiceResult VaultGetParameters(string id, out Interface.VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultGetParameters");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            vaultParameters = null;

            try
            {
                VaultGetParametersRequest vaultGetParametersRequest = new VaultGetParametersRequest();
                vaultGetParametersRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/VaultGetParameters", Method.POST);
                request.AddJsonBody(vaultGetParametersRequest);

                VaultGetParametersResponse vaultGetParametersResponse = client.ExecuteRequest<VaultGetParametersResponse>(request);
                serviceResult = CreateServiceResult(vaultGetParametersResponse.serviceResult);
                if (serviceResult.Success)
                {
                    vaultParameters = Convert.ToInterface_Array_VaultParameter(vaultGetParametersResponse.vaultParameters);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "vaultParameters",
                        "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Looks up a protocol by name. The out value is null on failure.
        /// </summary>
        public Interface.ServiceResult VaultGetProtocolInfoByName(string name, out Interface.VaultProtocolInfo vaultProtocolInfo)
        {
            LogMethodHeader("VaultGetProtocolInfoByName");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
            Interface.ServiceResult serviceResult = null;
            vaultProtocolInfo = null;

            try
            {
                VaultGetProtocolInfoByNameRequest vaultGetProtocolInfoByNameRequest = new VaultGetProtocolInfoByNameRequest();
                vaultGetProtocolInfoByNameRequest.name = Convert.ToWS_String(name);

				var request = new RestRequest("/api/VaultGetProtocolInfoByName", Method.POST);
                request.AddJsonBody(vaultGetProtocolInfoByNameRequest);

                VaultGetProtocolInfoByNameResponse vaultGetProtocolInfoByNameResponse = client.ExecuteRequest<VaultGetProtocolInfoByNameResponse>(request);
                serviceResult = CreateServiceResult(vaultGetProtocolInfoByNameResponse.serviceResult);
                if (serviceResult.Success)
                {
                    vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(vaultGetProtocolInfoByNameResponse.vaultProtocolInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "vaultProtocolInfo", "<VaultProtocolInfo" + (vaultProtocolInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Sends the given parameter array for the vault. Nothing is returned besides the result,
        /// so the response log entry has no values.
        /// </summary>
        public Interface.ServiceResult VaultSetParameters(string id, Interface.VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultSetParameters");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");
            Interface.ServiceResult serviceResult = null;

            try
            {
                VaultSetParametersRequest vaultSetParametersRequest = new VaultSetParametersRequest();
                vaultSetParametersRequest.id = Convert.ToWS_String(id);
                vaultSetParametersRequest.vaultParameters = Convert.ToWS_Array_VaultParameter(vaultParameters);

				var request = new RestRequest("/api/VaultSetParameters", Method.POST);
                request.AddJsonBody(vaultSetParametersRequest);

                VaultSetParametersResponse vaultSetParametersResponse = client.ExecuteRequest<VaultSetParametersResponse>(request);
                serviceResult = CreateServiceResult(vaultSetParametersResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        /// <summary>
        /// Sends the whole VaultInfo as the update. Only its presence is logged, not its fields.
        /// </summary>
        public Interface.ServiceResult VaultUpdate(Interface.VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultUpdate");
            LogMethodParams(MethodParametersType.Request, "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult serviceResult = null;

            try
            {
                VaultUpdateRequest vaultUpdateRequest = new VaultUpdateRequest();
                vaultUpdateRequest.vaultInfo = Convert.ToWS_VaultInfo(vaultInfo);

				var request = new RestRequest("/api/VaultUpdate", Method.POST);
                request.AddJsonBody(vaultUpdateRequest);

                VaultUpdateResponse vaultUpdateResponse = client.ExecuteRequest<VaultUpdateResponse>(request);
                serviceResult = CreateServiceResult(vaultUpdateResponse.serviceResult);

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }
        /// <summary>
        /// One static logger is shared by all client instances and by the nested REST client.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

#if REST_CLIENT_REPEAT // declared once, in StudioServiceRestServiceClient.cs
        private IceNetRestClient client;
#endif

        #region REST client
        public class IceNetRestClient : RestClient
        {
            /// <summary>
            /// Holds the session token without its "ice " prefix. It is set by the caller or
            /// replaced by AnalyzeResponse, and read by DecorateRequest on every ExecuteRequest
            /// call.
            /// </summary>
            public string AuthToken { get; set; }
            
            public IceNetRestClient(string baseUrl) : base(baseUrl)
            {
            }

            /// <returns>
            /// false if retrieving service version failed.
            /// </returns>
            public bool TryGetServiceVersion(out string service, out string version)
            {
                // Both out values start empty, so callers receive "" rather than null on every
                // false return.
                service = "";
                version = "";

                var request = new RestRequest("/api/version", Method.GET);
                IRestResponse<VersionResponse> response;
                try
                {
                    response = Execute<VersionResponse>(request);
                }
                catch (Exception e)
                {
                    // Transport failures are logged at Info and reported as false instead of being
                    // thrown, unlike ExecuteRequest.
                    s_pLog.InfoFormat(e, "Retrieving REST service version failed: {0}", e.Message);
                    return false;
                }
                if (!response.IsSuccessful)
                {
                    s_pLog.Info("Retrieving REST service version failed:");
                    s_pLog.InfoFormat("\tResponseStatus: {0}", response.ResponseStatus);
                    s_pLog.InfoFormat("\tStatusCode: {0}", response.StatusCode);
                    // The response body and the inner exception go to Debug only, so they appear
                    // just when debug logging is enabled.
                    s_pLog.DebugFormat("\tContent: {0}", response.Content);
                    s_pLog.InfoFormat("\tErrorMessage: {0}", response.ErrorMessage);
                    s_pLog.DebugFormat("\tErrorException: {0}",response.ErrorException);
                    return false;
                }
                service = response.Data.service;
                version = response.Data.version;
                return true;
            }

            /// <summary>
            /// Its lowercase property names match the JSON field names of the version endpoint.
            /// Renaming them would break deserialization.
            /// </summary>
            public class VersionResponse
            {
                public string service { get; set; }
                public string version { get; set; }
            }
            
            /// <summary>
            /// Every vault call goes through here, and the order is fixed. The request is decorated
            /// first so the current token goes out with it. A transport exception is rethrown as an
            /// ApplicationException naming the resource. A non-success HTTP status is logged and
            /// thrown without the body in the message. The response headers are read only after
            /// success, so a failed call never replaces the stored token.
            /// </summary>
            public T ExecuteRequest<T>(IRestRequest request) where T : new()
            {
                DecorateRequest(request);

                IRestResponse<T> response;
                try
                {
                    response = Execute<T>(request);
                }
                catch (Exception e)
                {
                    throw new ApplicationException("A communication error occured while accessing" +
                        " the REST Web Service Method [" + request.Resource + "]: " + e.Message, e);
                }
                if (!response.IsSuccessful)
                {
                    // The body and the exception detail go to Debug, as in TryGetServiceVersion.
                    // The thrown message only points to the log.
                    s_pLog.Info("*Unsuccessful REST response:");
                    s_pLog.InfoFormat("\t*ResponseStatus: {0}", response.ResponseStatus);
                    s_pLog.InfoFormat("\t*StatusCode: {0}", response.StatusCode);
                    s_pLog.DebugFormat("\t*Content: {0}", response.Content);
                    s_pLog.InfoFormat("\t*ErrorMessage: {0}", response.ErrorMessage);
                    s_pLog.DebugFormat("\t*ErrorException: {0}", response.ErrorException);
                    throw new ApplicationException("A communication error occured while accessing" +
                        " the REST Web Service Method [" + request.Resource + "]. See log for details.");
                }
                AnalyzeResponse(response);
                return response.Data;
            }

            /// <summary>
            /// Every request is sent as JSON. The Authorization header uses the same "ice " scheme
            /// that AnalyzeResponse strips, so a stored token goes back exactly as it was received.
            /// </summary>
            private void DecorateRequest(IRestRequest request)
            {
                request.AddHeader("Content-Type", "application/json");
                request.RequestFormat = DataFormat.Json;
                // A null or empty token sends no Authorization header at all, rather than a bare
                // "ice " value.
                if (AuthToken != null && AuthToken != "")
                {
                    request.AddHeader("Authorization", "ice " + AuthToken);
                }
            }

            /// <summary>
            /// Carries the session between calls. Each successful response that has an
            /// Authorization header starting with "ice " overwrites AuthToken with the rest of the
            /// value. For example, "ice abc123" stores "abc123". Headers with any other scheme, or
            /// with non-string values, are ignored and the old token is kept. If several matching
            /// headers arrive, the last one wins.
            /// </summary>
            private void AnalyzeResponse(IRestResponse response)
            {
                foreach (var header in response.Headers)
                {
                    if (header.Name == "Authorization" && header.Value is string)
                    {
                        string authString = (string)header.Value;
                        if (authString.StartsWith("ice "))
                        {
                            AuthToken = authString.Substring("ice ".Length);
                        }
                    }
                }
            }
        }
        #endregion

        #region JSON rest schemata
        /// <summary>
        /// The classes in this region are wire contracts. Their lowercase property names are the
        /// JSON field names the back end expects, so renaming a property changes the protocol. Each
        /// response carries its own serviceResult, which the calling method converts with
        /// CreateServiceResult.
        /// </summary>
        public class LoginRequest
        {
            public string userName { get; set; }
            /// <summary>
            /// The password travels in the JSON body, so this type must never be passed to the
            /// request logging.
            /// </summary>
            public string password { get; set; }
        }

        public class LoginResponse
        {
            public string userName { get; set; }
            public string ticket { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AnnotationSearchRequest
        {
            public AnnotationSearchOptions searchOptions { get; set; }
        }

        public class AnnotationSearchResponse
        {
            public List<AnnotationInfo> searchResult { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AnnotationTargetFindAnnotatedRequest
        {
            public AnnotationTargetType targetType { get; set; }
            public string annotationTypeId { get; set; }
        }

        public class AnnotationTargetFindAnnotatedResponse
        {
            public List<AnnotationTargetInfo> annotatedTargets { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AnnotationTargetGetAnnotationsRequest
        {
            public string targetId { get; set; }
            public AnnotationTargetType targetType { get; set; }
        }

        public class AnnotationTargetGetAnnotationsResponse
        {
            public List<AnnotationInfo> annotations { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrDefChangeAttrTypeRequest
        {
            public string attrDefId { get; set; }
            public string attrTypeId { get; set; }
        }

        public class AttrDefChangeAttrTypeResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrDefGetInfoRequest
        {
            public string attrDefId { get; set; }
        }

        public class AttrDefGetInfoResponse
        {
            public AttrDefInfo attrDefInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeAddEnumValueRequest
        {
            public string id { get; set; }
            public string enumValue { get; set; }
        }

        public class AttrTypeAddEnumValueResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeCreateRequest
        {
            public string name { get; set; }
            public string displayName { get; set; }
            public string description { get; set; }
            public AttrValueType valueType { get; set; }
            public string unit { get; set; }
            public string rangeSpec { get; set; }
            public string packageId { get; set; }
        }

        public class AttrTypeCreateResponse
        {
            public String id { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeDestroyRequest
        {
            public string id { get; set; }
        }

        public class AttrTypeDestroyResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeGetEnumValuesRequest
        {
            public string id { get; set; }
        }

        public class AttrTypeGetEnumValuesResponse
        {
            public List<string> enumValueList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeGetInfoRequest
        {
            public string id { get; set; }
        }

        public class AttrTypeGetInfoResponse
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeGetInfoByNameRequest
        {
            public string name { get; set; }
        }

        public class AttrTypeGetInfoByNameResponse
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        /// <summary>
        /// An empty request type still gives the endpoint a JSON object body.
        /// </summary>
        public class AttrTypeGetListRequest
        {
        }

        public class AttrTypeGetListResponse
        {
            public List<AttrTypeInfo> attrTypeList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeGetWhereUsedListRequest
        {
            public string id { get; set; }
        }

        public class AttrTypeGetWhereUsedListResponse
        {
            public List<AttrDefInfo> objAttrDefs { get; set; }
            public List<RelAttrDefInfo> relAttrDefs { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeMoveToRequest
        {
            public string id { get; set; }
            public string packageId { get; set; }
        }

        public class AttrTypeMoveToResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeRemoveEnumValueRequest
        {
            public string id { get; set; }
            public string enumValue { get; set; }
        }

        public class AttrTypeRemoveEnumValueResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeSetEnumValueIndicesRequest
        {
            public string id { get; set; }
            public List<string> enumValueList { get; set; }
        }

        public class AttrTypeSetEnumValueIndicesResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AttrTypeUpdateRequest
        {
            public AttrTypeInfo attrTypeInfo { get; set; }
        }

        public class AttrTypeUpdateResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AuthAddRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyId { get; set; }
            /// <summary>
            /// authLevel is a plain int on the wire. Its allowed values are those returned by the
            /// AuthGetLevels call.
            /// </summary>
            public int authLevel { get; set; }
            public bool propagateToSubItems { get; set; }
        }

        public class AuthAddResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AuthApplyToSubstructureRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
        }

        public class AuthApplyToSubstructureResponse
        {
            public ServiceResult serviceResult { get; set; }
        }

        public class AuthGetLevelsRequest
        {
        }

        public class AuthGetLevelsResponse
        {
            public List<AuthLevelInfo> authLevelList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AuthGetListRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
        }

        public class AuthGetListResponse
        {
            public List<AuthAssignmentInfo> authList { get; set; }
            public ServiceResult serviceResult { get; set; }
        }

        public class AuthRemoveRequest
        {
            public AuthorizedItemType authItemType { get; set; }
            public string id { get; set; }
            public string partyId { get; set; }
            public bool propagateToSubItems { get; set; }
        }

        public class AuthRemoveResponse
        {
            public ServiceResult serviceResult { get; set; }
        }
        #endregion
    }
}
