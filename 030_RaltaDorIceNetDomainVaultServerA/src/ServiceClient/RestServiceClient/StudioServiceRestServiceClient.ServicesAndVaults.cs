namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient {
using System;
using System.Collections.Generic;
using System.Net.Security;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RestSharp;

public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService {
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");
#if CLIENT_REPEAT // repeat of the field in StudioServiceRestServiceClient.cs (the one built)
    private IceNetRestClient client;
#endif

    /// <summary>
    /// Sends both ID lists and the target folder in one POST, so the server sees the copy as a
    /// single call. Only the array lengths are logged, never the IDs, so a long selection keeps the
    /// log line short.
    /// </summary>
    public Interface.ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId) {
        LogMethodHeader("ServiceCopy");
        LogMethodParams(MethodParametersType.Request, "folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length) + ">", "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">", "targetFolderId", "[" + targetFolderId + "]");

        Interface.ServiceResult result = null;
        try {
            ServiceCopyRequest request = new ServiceCopyRequest();
            request.folderIdList = Convert.ToWS_Array_String(folderIdList);
            request.objectIdList = Convert.ToWS_Array_String(objectIdList);
            request.targetFolderId = Convert.ToWS_String(targetFolderId);
            var restRequest = new RestRequest("/api/ServiceCopy", Method.POST);
            restRequest.AddJsonBody(request);

            ServiceCopyResponse response = client.ExecuteRequest<ServiceCopyResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            // Logging happens after CreateServiceResult, so a service-level failure is logged as
            // Service, while an exception from the transport or from conversion is logged as
            // Technical in the catch block.
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            // Any exception in this method, including a null response body from ExecuteRequest,
            // ends up here as a technical failure instead of reaching the caller. The caller
            // always gets a ServiceResult and never a thrown exception.
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The request object has no fields, but it is still serialized as a JSON body so every
    /// endpoint gets the same POST-with-body shape.
    /// </summary>
    public Interface.ServiceResult ServiceImportDevelopmentModel() {
        LogMethodHeader("ServiceImportDevelopmentModel");
        LogMethodParams(MethodParametersType.Request/*, no parameters */);

        Interface.ServiceResult result = null;
        try {
            ServiceImportDevelopmentModelRequest request = new ServiceImportDevelopmentModelRequest();
            var restRequest = new RestRequest("/api/ServiceImportDevelopmentModel", Method.POST);
            restRequest.AddJsonBody(request);

            ServiceImportDevelopmentModelResponse response = client.ExecuteRequest<ServiceImportDevelopmentModelResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Intended to be called periodically to keep the server session from timing out. The result
    /// says whether the session is still alive, and a failure is reported through the result, not
    /// by an exception.
    /// </summary>
    public Interface.ServiceResult ServiceKeepAlive() {
        LogMethodHeader("ServiceKeepAlive");
        LogMethodParams(MethodParametersType.Request/*, no parameters */);

        Interface.ServiceResult result = null;
        try {
            ServiceKeepAliveRequest request = new ServiceKeepAliveRequest();
            var restRequest = new RestRequest("/api/ServiceKeepAlive", Method.POST);
            restRequest.AddJsonBody(request);

            ServiceKeepAliveResponse response = client.ExecuteRequest<ServiceKeepAliveResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Mirrors ServiceCopy apart from the endpoint. Any change to the request fields or logging
    /// here should be made in both methods.
    /// </summary>
    public Interface.ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId) {
        LogMethodHeader("ServiceMove");
        LogMethodParams(MethodParametersType.Request, "folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length) + ">", "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">", "targetFolderId", "[" + targetFolderId + "]");

        Interface.ServiceResult result = null;
        try {
            ServiceMoveRequest request = new ServiceMoveRequest();
            request.folderIdList = Convert.ToWS_Array_String(folderIdList);
            request.objectIdList = Convert.ToWS_Array_String(objectIdList);
            request.targetFolderId = Convert.ToWS_String(targetFolderId);
            var restRequest = new RestRequest("/api/ServiceMove", Method.POST);
            restRequest.AddJsonBody(request);

            ServiceMoveResponse response = client.ExecuteRequest<ServiceMoveResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The generated view text is returned only through sqlBridgeViews. It stays null unless the
    /// service reports success.
    /// </summary>
    public Interface.ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews) {
        LogMethodHeader("SqlBridgeGenerateViews");
        LogMethodParams(MethodParametersType.Request, "packageNames", "<Array, " + (packageNames == null ? "null" : "Length=" + packageNames.Length) + ">", "objTypePrefix", "[" + objTypePrefix + "]", "relTypePrefix", "[" + relTypePrefix + "]", "packagePrefix", "[" + packagePrefix + "]", "tablePrefix", "[" + tablePrefix + "]", "databaseServer", "[" + databaseServer + "]");

        Interface.ServiceResult result = null;
        // The out parameter is cleared before the try block so that it is definitely null on every
        // failure path, including exceptions thrown before the response arrives.
        sqlBridgeViews = null;
        try {
            SqlBridgeGenerateViewsRequest request = new SqlBridgeGenerateViewsRequest();
            request.packageNames = Convert.ToWS_Array_String(packageNames);
            request.objTypePrefix = Convert.ToWS_String(objTypePrefix);
            request.relTypePrefix = Convert.ToWS_String(relTypePrefix);
            request.packagePrefix = Convert.ToWS_Boolean(packagePrefix);
            request.tablePrefix = Convert.ToWS_String(tablePrefix);
            request.databaseServer = Convert.ToWS_String(databaseServer);
            var restRequest = new RestRequest("/api/SqlBridgeGenerateViews", Method.POST);
            restRequest.AddJsonBody(request);

            SqlBridgeGenerateViewsResponse response = client.ExecuteRequest<SqlBridgeGenerateViewsResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            // The payload is converted only on success, so an error response with a partly filled
            // or empty body is never turned into a result.
            if (result.Success) {
                sqlBridgeViews = Convert.ToInterface_String(response.sqlBridgeViews);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                // The whole generated SQL is written to the log on success, so the size of a log
                // entry grows with the number of packages requested.
                LogMethodParams(MethodParametersType.Response, "sqlBridgeViews", "[" + sqlBridgeViews + "]");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The new vault's id is set only when the service reports success. On failure it stays null,
    /// so the caller must check result.Success before using it.
    /// </summary>
    public Interface.ServiceResult VaultCreate(string name, string displayName, string description, Interface.VaultType vaultType, out string id) {
        LogMethodHeader("VaultCreate");
        LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "vaultType", "[" + vaultType + "]");

        Interface.ServiceResult result = null;
        // Cleared up front because out parameters must be assigned on every path, and null is the
        // value callers see on failure.
        id = null;
        try {
            VaultCreateRequest request = new VaultCreateRequest();
            request.name = Convert.ToWS_String(name);
            request.displayName = Convert.ToWS_String(displayName);
            request.description = Convert.ToWS_String(description);
            request.vaultType = Convert.ToWS_VaultType(vaultType);
            var restRequest = new RestRequest("/api/VaultCreate", Method.POST);
            restRequest.AddJsonBody(request);

            VaultCreateResponse response = client.ExecuteRequest<VaultCreateResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                id = Convert.ToInterface_String(response.id);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    public Interface.ServiceResult VaultDelete(string id) {
        LogMethodHeader("VaultDelete");
        LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

        Interface.ServiceResult result = null;
        try {
            VaultDeleteRequest request = new VaultDeleteRequest();
            request.id = Convert.ToWS_String(id);
            var restRequest = new RestRequest("/api/VaultDelete", Method.POST);
            restRequest.AddJsonBody(request);

            VaultDeleteResponse response = client.ExecuteRequest<VaultDeleteResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Filters the inventory by a UUID prefix. VaultGetFileContentInventory2 instead pages by a
    /// lower bound and caps the result size.
    /// </summary>
    public Interface.ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix, out List<Interface.FileContentInfo> fileContentInventory) {
        LogMethodHeader("VaultGetFileContentInventory");
        LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidPrefix", "[" + fileContentUuidPrefix + "]");

        Interface.ServiceResult result = null;
        fileContentInventory = null;
        try {
            VaultGetFileContentInventoryRequest request = new VaultGetFileContentInventoryRequest();
            request.vaultName = Convert.ToWS_String(vaultName);
            request.fileContentUuidPrefix = Convert.ToWS_String(fileContentUuidPrefix);
            var restRequest = new RestRequest("/api/VaultGetFileContentInventory", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetFileContentInventoryResponse response = client.ExecuteRequest<VaultGetFileContentInventoryResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(response.fileContentInventory);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                // Only the count is logged, never the entries, so a large inventory does not flood
                // the log. A successful call with a null list is logged as "null", which is
                // different from "Count=0".
                LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Paging variant: pass the last UUID of the previous page as fileContentUuidGreaterThan and
    /// limit the page with maxResults. For example, with maxResults 100 a second call starts after
    /// the 100th UUID returned by the first.
    /// </summary>
    public Interface.ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults, out List<Interface.FileContentInfo> fileContentInventory) {
        LogMethodHeader("VaultGetFileContentInventory2");
        LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidGreaterThan", "[" + fileContentUuidGreaterThan + "]", "unreferencedOnly", "[" + unreferencedOnly + "]", "maxResults", "[" + maxResults + "]");

        Interface.ServiceResult result = null;
        fileContentInventory = null;
        try {
            VaultGetFileContentInventory2Request request = new VaultGetFileContentInventory2Request();
            request.vaultName = Convert.ToWS_String(vaultName);
            request.fileContentUuidGreaterThan = Convert.ToWS_String(fileContentUuidGreaterThan);
            request.unreferencedOnly = Convert.ToWS_Boolean(unreferencedOnly);
            // maxResults is passed on without a range check, so the server decides how zero or
            // negative values are handled.
            request.maxResults = Convert.ToWS_Int32(maxResults);
            var restRequest = new RestRequest("/api/VaultGetFileContentInventory2", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetFileContentInventory2Response response = client.ExecuteRequest<VaultGetFileContentInventory2Response>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(response.fileContentInventory);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// A null filter is still passed to the converter and sent. The log marks it as ", null" so an
    /// unfiltered call can be told apart in the trace.
    /// </summary>
    public Interface.ServiceResult VaultGetFileContents(string vaultName, Interface.FileContentFilterInfo fileContentFilter, int maxResults, out List<Interface.FileContentInfo> fileContentInventory) {
        LogMethodHeader("VaultGetFileContents");
        LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentFilter", "<FileContentFilterInfo" + (fileContentFilter == null ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]");

        Interface.ServiceResult result = null;
        fileContentInventory = null;
        try {
            VaultGetFileContentsRequest request = new VaultGetFileContentsRequest();
            request.vaultName = Convert.ToWS_String(vaultName);
            request.fileContentFilter = Convert.ToWS_FileContentFilterInfo(fileContentFilter);
            request.maxResults = Convert.ToWS_Int32(maxResults);
            var restRequest = new RestRequest("/api/VaultGetFileContents", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetFileContentsResponse response = client.ExecuteRequest<VaultGetFileContentsResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(response.fileContentInventory);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count) + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The vault is looked up by id. vaultInfo stays null unless the call succeeds.
    /// </summary>
    public Interface.ServiceResult VaultGetInfo(string id, out Interface.VaultInfo vaultInfo) {
        LogMethodHeader("VaultGetInfo");
        LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

        Interface.ServiceResult result = null;
        vaultInfo = null;
        try {
            VaultGetInfoRequest request = new VaultGetInfoRequest();
            request.id = Convert.ToWS_String(id);
            var restRequest = new RestRequest("/api/VaultGetInfo", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetInfoResponse response = client.ExecuteRequest<VaultGetInfoResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                vaultInfo = Convert.ToInterface_VaultInfo(response.vaultInfo);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                // Logs only whether vaultInfo is present, not what it contains.
                LogMethodParams(MethodParametersType.Response, "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The list request takes no arguments and returns every vault the server reports. The log
    /// records only the array length.
    /// </summary>
    public Interface.ServiceResult VaultGetList(out Interface.VaultInfo[] vaultList) {
        LogMethodHeader("VaultGetList");
        LogMethodParams(MethodParametersType.Request/*, no parameters */);

        Interface.ServiceResult result = null;
        vaultList = null;
        try {
            VaultGetListRequest request = new VaultGetListRequest();
            var restRequest = new RestRequest("/api/VaultGetList", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetListResponse response = client.ExecuteRequest<VaultGetListResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                vaultList = Convert.ToInterface_Array_VaultInfo(response.vaultList);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "vaultList", "<Array, " + (vaultList == null ? "null" : "Length=" + vaultList.Length) + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Reads parameters by vault id. The array is converted only on success and otherwise stays
    /// null.
    /// </summary>
    public Interface.ServiceResult VaultGetParameters(string id, out Interface.VaultParameter[] vaultParameters) {
        LogMethodHeader("VaultGetParameters");
        LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

        Interface.ServiceResult result = null;
        vaultParameters = null;
        try {
            VaultGetParametersRequest request = new VaultGetParametersRequest();
            request.id = Convert.ToWS_String(id);
            var restRequest = new RestRequest("/api/VaultGetParameters", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetParametersResponse response = client.ExecuteRequest<VaultGetParametersResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                vaultParameters = Convert.ToInterface_Array_VaultParameter(response.vaultParameters);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// Unlike the other vault lookups, this one is keyed by name, not by id.
    /// </summary>
    public Interface.ServiceResult VaultGetProtocolInfoByName(string name, out Interface.VaultProtocolInfo vaultProtocolInfo) {
        LogMethodHeader("VaultGetProtocolInfoByName");
        LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");

        Interface.ServiceResult result = null;
        vaultProtocolInfo = null;
        try {
            VaultGetProtocolInfoByNameRequest request = new VaultGetProtocolInfoByNameRequest();
            request.name = Convert.ToWS_String(name);
            var restRequest = new RestRequest("/api/VaultGetProtocolInfoByName", Method.POST);
            restRequest.AddJsonBody(request);

            VaultGetProtocolInfoByNameResponse response = client.ExecuteRequest<VaultGetProtocolInfoByNameResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            if (result.Success) {
                vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(response.vaultProtocolInfo);
            }
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response, "vaultProtocolInfo", "<VaultProtocolInfo" + (vaultProtocolInfo == null ? ", null" : "") + ">");
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The whole parameter array is sent in one call. A null array is passed to the converter as is
    /// and logged as "null".
    /// </summary>
    public Interface.ServiceResult VaultSetParameters(string id, Interface.VaultParameter[] vaultParameters) {
        LogMethodHeader("VaultSetParameters");
        LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length) + ">");

        Interface.ServiceResult result = null;
        try {
            VaultSetParametersRequest request = new VaultSetParametersRequest();
            request.id = Convert.ToWS_String(id);
            request.vaultParameters = Convert.ToWS_Array_VaultParameter(vaultParameters);
            var restRequest = new RestRequest("/api/VaultSetParameters", Method.POST);
            restRequest.AddJsonBody(request);

            VaultSetParametersResponse response = client.ExecuteRequest<VaultSetParametersResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }

    /// <summary>
    /// The full VaultInfo is sent. Nothing in this method checks that it is non-null before
    /// conversion, so a null value is handled by the converter or rejected by the service.
    /// </summary>
    public Interface.ServiceResult VaultUpdate(Interface.VaultInfo vaultInfo) {
        LogMethodHeader("VaultUpdate");
        LogMethodParams(MethodParametersType.Request, "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");

        Interface.ServiceResult result = null;
        try {
            VaultUpdateRequest request = new VaultUpdateRequest();
            request.vaultInfo = Convert.ToWS_VaultInfo(vaultInfo);
            var restRequest = new RestRequest("/api/VaultUpdate", Method.POST);
            restRequest.AddJsonBody(request);

            VaultUpdateResponse response = client.ExecuteRequest<VaultUpdateResponse>(restRequest);
            result = CreateServiceResult(response.serviceResult);
            LogServiceResult(result, FailedServiceResultType.Service);

            if (result.Success) {
                LogMethodParams(MethodParametersType.Response/*, no parameters */);
            }
        } catch (Exception e) {
            result = CreateServiceResultFailed(e);
            LogServiceResult(result, FailedServiceResultType.Technical);
        }
        return result;

    }


    public partial class IceNetRestClient : RestClient {
        /// <summary>
        /// Holds the session token. It can be read and replaced at any time through this property.
        /// </summary>
        public string AuthToken { get; set; }
        /// <summary>
        /// The base URL is handed straight to RestClient, and every endpoint path used above
        /// ("/api/...") is resolved against it.
        /// </summary>
        public IceNetRestClient(string baseUrl) : base(baseUrl) {
        }
    }
}
}
