using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;
using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// This is the single transport shared by every call in this partial class. Each method
        /// builds its own request and sends it through here.
        /// </summary>
#if REST_CLIENT_REPEAT // declared once, in StudioServiceRestServiceClient.cs
        private StudioServiceRestServiceClient.IceNetRestClient client;
#endif

        /// <summary>
        /// All methods in this class follow the same shape: log the header and inputs, build the
        /// request DTO through Convert, POST it as JSON, map the service result, and log the
        /// result. Exceptions are caught, turned into a failed result, and never rethrown.
        /// </summary>
        public Interface.ServiceResult RelTypeUpdate(Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeUpdate");
            // Complex objects are logged only as a type tag, with a null marker where needed, and
            // never with their contents, so the log records only whether the argument was
            // supplied.
            LogMethodParams(MethodParametersType.Request
              , "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"
              );
            // The result is always reassigned before return, either from the response or in the
            // catch, so this null is never returned.
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new RelTypeUpdateRequest();
                requestParams.relTypeInfo = Convert.ToWS_RelTypeInfo(relTypeInfo);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/RelTypeUpdate", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<RelTypeUpdateResponse>(request);

                // The service's own verdict is mapped here. A reply that arrives but reports
                // failure is logged as a Service failure, which keeps it apart from the Technical
                // failures logged in the catch.
                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // There are no outputs to log here, but the empty response entry still marks
                    // that the call completed successfully.
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                // Any exception, whether from conversion, transport, deserialization or result
                // mapping, ends up here and becomes a failed result, so callers only ever inspect
                // the returned ServiceResult.
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Each attribute definition field is sent as a separate value, which makes every argument
        /// visible in the request log.
        /// </summary>
        public Interface.ServiceResult RelTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType)
        {
            LogMethodHeader("RelTypeUpdateAttrDef");
            LogMethodParams(MethodParametersType.Request
              , "id", "[" + id + "]"
              , "attrDefId", "[" + attrDefId + "]"
              , "attrDefName", "[" + attrDefName + "]"
              , "attrDefDisplayName", "[" + attrDefDisplayName + "]"
              , "attrDefDescription", "[" + attrDefDescription + "]"
              , "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]"
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new RelTypeUpdateAttrDefRequest();
                requestParams.id = Convert.ToWS_String(id);
                requestParams.attrDefId = Convert.ToWS_String(attrDefId);
                requestParams.attrDefName = Convert.ToWS_String(attrDefName);
                requestParams.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                requestParams.attrDefDescription = Convert.ToWS_String(attrDefDescription);
                requestParams.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/RelTypeUpdateAttrDef", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<RelTypeUpdateAttrDefResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult ReportCreate(string name, Interface.ReportParam[] parameters, out byte[] xmlContent)
        {
            LogMethodHeader("ReportCreate");
            LogMethodParams(MethodParametersType.Request
              , "name", "[" + name + "]"
              , "parameters", "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length.ToString()) + ">"
              );
            Interface.ServiceResult result = null;
            // The out value is cleared before the try block, so every path, including the catch,
            // leaves it assigned and the compiler accepts the method. A caller that gets a failed
            // result always sees null here, never leftover data.
            xmlContent = null;

            try
            {
                var requestParams = new ReportCreateRequest();
                requestParams.name = Convert.ToWS_String(name);
                requestParams.parameters = Convert.ToWS_Array_ReportParam(parameters);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ReportCreate", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ReportCreateResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                // The payload is copied out only when the service reports success. On a
                // service-level failure the out value stays null even if the response carries
                // bytes.
                if (result.Success)
                {
                    // This runs before LogServiceResult so that the response log below sees the
                    // converted array. Moving the logging above this line would always log a null
                    // length.
                    xmlContent = Convert.ToInterface_Binary(response.xmlContent);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              , "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult RepositoryGetStatus(out Interface.RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            LogMethodHeader("RepositoryGetStatus");
            LogMethodParams(MethodParametersType.Request
              );
            Interface.ServiceResult result = null;
            // Design is only the placeholder the caller receives when the call fails or throws. It
            // is not a reported state, so check the returned result before trusting this value.
            repositoryMode = Interface.RepositoryMode.Design;
            // The timestamps default to DateTime.MinValue. If the call fails, these are what the
            // caller receives, so callers must not read them as real repository times.
            databaseTimestamp = default;
            runtimeTimestamp = default;
            modelTimestamp = default;
            configTimestamp = default;

            try
            {
                // Calls that take no arguments still send an empty request object as the JSON
                // body, so every endpoint receives the same POST shape.
                var requestParams = new RepositoryGetStatusRequest();

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/RepositoryGetStatus", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<RepositoryGetStatusResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                // All five outputs are taken together only on success, so a caller never mixes a
                // real mode with default timestamps from the same call.
                if (result.Success)
                {
                    // These assignments must come before the response logging below, which prints
                    // the out variables rather than the raw response fields.
                    repositoryMode = Convert.ToInterface_RepositoryMode(response.repositoryMode);
                    databaseTimestamp = Convert.ToInterface_DateTime(response.databaseTimestamp);
                    runtimeTimestamp = Convert.ToInterface_DateTime(response.runtimeTimestamp);
                    modelTimestamp = Convert.ToInterface_DateTime(response.modelTimestamp);
                    configTimestamp = Convert.ToInterface_DateTime(response.configTimestamp);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              , "repositoryMode", "[" + repositoryMode.ToString() + "]"
              , "databaseTimestamp", "[" + databaseTimestamp.ToString() + "]"
              , "runtimeTimestamp", "[" + runtimeTimestamp.ToString() + "]"
              , "modelTimestamp", "[" + modelTimestamp.ToString() + "]"
              , "configTimestamp", "[" + configTimestamp.ToString() + "]"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult RepositorySetMode(Interface.RepositoryMode repositoryMode)
        {
            LogMethodHeader("RepositorySetMode");
            LogMethodParams(MethodParametersType.Request
              , "repositoryMode", "[" + repositoryMode.ToString() + "]"
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new RepositorySetModeRequest();
                // The client-side enum is translated to the web service form through Convert
                // rather than cast, so the numeric values on each side do not have to match.
                requestParams.repositoryMode = Convert.ToWS_RepositoryMode(repositoryMode);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/RepositorySetMode", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<RepositorySetModeResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// This call takes no input and returns only the result. Any effect on server state is not
        /// reported back.
        /// </summary>
        public Interface.ServiceResult ResetCommonCache()
        {
            LogMethodHeader("ResetCommonCache");
            LogMethodParams(MethodParametersType.Request
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ResetCommonCacheRequest();

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ResetCommonCache", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ResetCommonCacheResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult ResetConfigTimestamp()
        {
            LogMethodHeader("ResetConfigTimestamp");
            LogMethodParams(MethodParametersType.Request
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ResetConfigTimestampRequest();

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ResetConfigTimestamp", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ResetConfigTimestampResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult SearchObjects(string folderId, Interface.QueryInfo queryInfo, int maxResults, out Interface.ObjectInfoEx[] searchResult)
        {
            LogMethodHeader("SearchObjects");
            LogMethodParams(MethodParametersType.Request
              , "folderId", "[" + folderId + "]"
              , "queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">"
              , "maxResults", "[" + maxResults.ToString() + "]"
              );
            Interface.ServiceResult result = null;
            // Null, not an empty array, is what a caller gets on failure or exception. Callers
            // therefore need to check the result or handle null, not just the length.
            searchResult = null;

            try
            {
                var requestParams = new SearchObjectsRequest();
                requestParams.folderId = Convert.ToWS_String(folderId);
                requestParams.queryInfo = Convert.ToWS_QueryInfo(queryInfo);
                requestParams.maxResults = Convert.ToWS_Int32(maxResults);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/SearchObjects", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<SearchObjectsResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                // On success the array comes from the converter as is. Whether an empty result
                // arrives as null or as length zero depends on that converter, and the log prints
                // either form.
                if (result.Success)
                {
                    searchResult = Convert.ToInterface_Array_ObjectInfoEx(response.searchResult);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              , "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult SearchObjectsEx(string folderId, Interface.QueryInfo queryInfo, int offset, int maxResults, out Interface.ObjectInfoEx[] searchResult, out int totalCount)
        {
            LogMethodHeader("SearchObjectsEx");
            LogMethodParams(MethodParametersType.Request
              , "folderId", "[" + folderId + "]"
              , "queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">"
              , "offset", "[" + offset.ToString() + "]"
              , "maxResults", "[" + maxResults.ToString() + "]"
              );
            Interface.ServiceResult result = null;
            searchResult = null;
            // totalCount stays 0 on failure. Because 0 is also a valid count for an empty search,
            // the returned result is the only way to tell the two apart.
            totalCount = default;

            try
            {
                var requestParams = new SearchObjectsExRequest();
                requestParams.folderId = Convert.ToWS_String(folderId);
                requestParams.queryInfo = Convert.ToWS_QueryInfo(queryInfo);
                requestParams.offset = Convert.ToWS_Int32(offset);
                requestParams.maxResults = Convert.ToWS_Int32(maxResults);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/SearchObjectsEx", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                // offset and maxResults go to the server unchecked. Their ranges, such as negative
                // or zero values, are left to the service to enforce.
                var response = client.ExecuteRequest<SearchObjectsExResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                // searchResult and totalCount are set together, so on success the page and the
                // total always come from the same response.
                if (result.Success)
                {
                    searchResult = Convert.ToInterface_Array_ObjectInfoEx(response.searchResult);
                    totalCount = Convert.ToInterface_Int32(response.totalCount);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              , "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">"
              , "totalCount", "[" + totalCount.ToString() + "]"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Folder and object ids travel as two separate lists plus a single target. Either list may
        /// be null or empty, and the log shows which was sent.
        /// </summary>
        public Interface.ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            LogMethodHeader("ServiceCopy");
            LogMethodParams(MethodParametersType.Request
              , "folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">"
              , "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">"
              , "targetFolderId", "[" + targetFolderId + "]"
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ServiceCopyRequest();
                requestParams.folderIdList = Convert.ToWS_Array_String(folderIdList);
                requestParams.objectIdList = Convert.ToWS_Array_String(objectIdList);
                requestParams.targetFolderId = Convert.ToWS_String(targetFolderId);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ServiceCopy", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ServiceCopyResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult ServiceImportDevelopmentModel()
        {
            LogMethodHeader("ServiceImportDevelopmentModel");
            LogMethodParams(MethodParametersType.Request
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ServiceImportDevelopmentModelRequest();

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ServiceImportDevelopmentModel", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ServiceImportDevelopmentModelResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// The call goes through the same logging and error path as the rest, so every keep-alive
        /// request writes log entries.
        /// </summary>
        public Interface.ServiceResult ServiceKeepAlive()
        {
            LogMethodHeader("ServiceKeepAlive");
            LogMethodParams(MethodParametersType.Request
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ServiceKeepAliveRequest();

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ServiceKeepAlive", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ServiceKeepAliveResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// This takes the same argument shape as ServiceCopy but posts to a different endpoint.
        /// Keep the two in step when either signature changes.
        /// </summary>
        public Interface.ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            LogMethodHeader("ServiceMove");
            LogMethodParams(MethodParametersType.Request
              , "folderIdList", "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">"
              , "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">"
              , "targetFolderId", "[" + targetFolderId + "]"
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new ServiceMoveRequest();
                requestParams.folderIdList = Convert.ToWS_Array_String(folderIdList);
                requestParams.objectIdList = Convert.ToWS_Array_String(objectIdList);
                requestParams.targetFolderId = Convert.ToWS_String(targetFolderId);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/ServiceMove", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<ServiceMoveResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
        {
            LogMethodHeader("SqlBridgeGenerateViews");
            LogMethodParams(MethodParametersType.Request
              , "packageNames", "<Array, " + (packageNames == null ? "null" : "Length=" + packageNames.Length.ToString()) + ">"
              , "objTypePrefix", "[" + objTypePrefix + "]"
              , "relTypePrefix", "[" + relTypePrefix + "]"
              , "packagePrefix", "[" + packagePrefix.ToString() + "]"
              , "tablePrefix", "[" + tablePrefix + "]"
              , "databaseServer", "[" + databaseServer + "]"
              );
            Interface.ServiceResult result = null;
            // The generated view text stays null unless the service reports success.
            sqlBridgeViews = null;

            try
            {
                var requestParams = new SqlBridgeGenerateViewsRequest();
                requestParams.packageNames = Convert.ToWS_Array_String(packageNames);
                requestParams.objTypePrefix = Convert.ToWS_String(objTypePrefix);
                requestParams.relTypePrefix = Convert.ToWS_String(relTypePrefix);
                requestParams.packagePrefix = Convert.ToWS_Boolean(packagePrefix);
                requestParams.tablePrefix = Convert.ToWS_String(tablePrefix);
                requestParams.databaseServer = Convert.ToWS_String(databaseServer);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/SqlBridgeGenerateViews", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<SqlBridgeGenerateViewsResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    sqlBridgeViews = Convert.ToInterface_String(response.sqlBridgeViews);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The whole generated text is logged in brackets, so the log entry grows with
                    // the size of the generated SQL.
                    LogMethodParams(MethodParametersType.Response
              , "sqlBridgeViews", "[" + sqlBridgeViews + "]"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        public Interface.ServiceResult VaultCreate(string name, string displayName, string description, Interface.VaultType vaultType, out string id)
        {
            LogMethodHeader("VaultCreate");
            LogMethodParams(MethodParametersType.Request
              , "name", "[" + name + "]"
              , "displayName", "[" + displayName + "]"
              , "description", "[" + description + "]"
              , "vaultType", "[" + vaultType.ToString() + "]"
              );
            Interface.ServiceResult result = null;
            // id is null on any failure, so a non-null id means the vault was reported as created
            // by this call.
            id = null;

            try
            {
                var requestParams = new VaultCreateRequest();
                requestParams.name = Convert.ToWS_String(name);
                requestParams.displayName = Convert.ToWS_String(displayName);
                requestParams.description = Convert.ToWS_String(description);
                requestParams.vaultType = Convert.ToWS_VaultType(vaultType);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/VaultCreate", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<VaultCreateResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    id = Convert.ToInterface_String(response.id);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              , "id", "[" + id + "]"
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// No output is returned, so success is the only confirmation that the vault was deleted.
        /// </summary>
        public Interface.ServiceResult VaultDelete(string id)
        {
            LogMethodHeader("VaultDelete");
            LogMethodParams(MethodParametersType.Request
              , "id", "[" + id + "]"
              );
            Interface.ServiceResult result = null;

            try
            {
                var requestParams = new VaultDeleteRequest();
                requestParams.id = Convert.ToWS_String(id);

                RestSharp.RestRequest request = new RestSharp.RestRequest("/api/VaultDelete", RestSharp.Method.POST);
                request.AddJsonBody(requestParams);
                var response = client.ExecuteRequest<VaultDeleteResponse>(request);

                result = this.CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response
              );
                }

            }
            catch (System.Exception ex)
            {
                result = this.CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }
    }
}
