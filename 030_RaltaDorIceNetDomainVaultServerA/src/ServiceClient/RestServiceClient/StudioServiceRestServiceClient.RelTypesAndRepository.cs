/*
 * Exposes relation-type, report, repository, cache and object-search operations of the studio
 * service as JSON POST calls to a REST server. Each method runs the same sequence. It logs the
 * method name and request arguments, copies each argument through a Convert.ToWS_* helper into a
 * request DTO, and posts it to /api/ plus the operation name through the shared client. It then
 * maps the reply's serviceResult to an Interface.ServiceResult, converts out values back with
 * Convert.ToInterface_* only when that result succeeded, and logs the outcome and the response.
 * Exceptions never escape a method: the catch turns them into a failed result logged as technical.
 * The methods keep no state of their own between calls; they share only the client and the logging
 * helpers.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        // --- RelTypeGetInfo ---

        public Interface.ServiceResult RelTypeGetInfo(string id, out Interface.RelTypeInfo relTypeInfo)
        {
            // The header is logged before the parameters so each call's log entries start with its
            // operation name.
            LogMethodHeader("RelTypeGetInfo");
            // Arguments are logged inside brackets, so "abc" logs as "[abc]"; string concatenation
            // turns null into empty text, so a null id logs as "[]" and looks the same as an empty
            // one.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            // An out parameter must be assigned on every path, including the catch path, so it is
            // set to null before the try; a caller that gets a failed result therefore sees null.
            relTypeInfo = default;
            try
            {
                // The id goes into the request DTO through Convert.ToWS_String, so its wire form
                // is whatever that converter produces, not the raw argument.
                var req = new RelTypeGetInfoRequest();
                req.id = Convert.ToWS_String(id);
                // Even this read-only lookup is a POST with a JSON body; the route is /api/
                // followed by the operation name, and AddJsonBody serializes the DTO.
                var httpReq = new RestSharp.RestRequest("/api/RelTypeGetInfo", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                // Any exception from this call, or from reading resp if it comes back null, lands
                // in the catch below and becomes a technical failure instead of propagating.
                var resp = client.ExecuteRequest<RelTypeGetInfoResponse>(httpReq);
                // Success is decided by the status the server put in its reply, so a reply that
                // arrives but reports failure gives a failed result without throwing.
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // The payload is converted only on success, so data in a failed reply never
                    // reaches the caller.
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(resp.relTypeInfo);
                }
                // Logged as a Service outcome because it came from the server's reply; the catch
                // logs exceptions as Technical instead.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Only presence is logged, not contents: "<RelTypeInfo>" when a value came
                    // back, "<RelTypeInfo, null>" when the conversion produced null despite
                    // success.
                    LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception e)
            {
                // Wrapping the exception means callers always receive a ServiceResult; out values
                // keep the defaults set before the try.
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeGetInfoByName ---

        public Interface.ServiceResult RelTypeGetInfoByName(string name, out Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeGetInfoByName");
            // The name is the lookup key here; the flow below is the same as the lookup by id,
            // with only the DTO, route and response type changed.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
            Interface.ServiceResult serviceResult = null;
            relTypeInfo = default;
            try
            {
                var req = new RelTypeGetInfoByNameRequest();
                req.name = Convert.ToWS_String(name);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeGetInfoByName", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeGetInfoByNameResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // Converted with the same Convert.ToInterface_RelTypeInfo used by the lookup
                    // by id, so both lookups return the same shape.
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(resp.relTypeInfo);
                }
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeGetList ---

        public Interface.ServiceResult RelTypeGetList(out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("RelTypeGetList");
            // No name/value pairs are passed because the operation has no inputs; the request
            // entry still marks the call's start.
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            relTypeList = default;
            try
            {
                // The DTO has no fields set but is still posted as a JSON body, keeping every
                // route on the same POST-with-body shape.
                var req = new RelTypeGetListRequest();
                var httpReq = new RestSharp.RestRequest("/api/RelTypeGetList", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeGetListResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // relTypeList stays null unless the server reports success.
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(resp.relTypeList);
                }
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Only the length is logged, e.g. four relation types log as "<Array,
                    // Length=4>"; the null check keeps the Length access from throwing and logs
                    // "<Array, null>" instead.
                    LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeMoveTo ---

        public Interface.ServiceResult RelTypeMoveTo(string id, string packageId)
        {
            LogMethodHeader("RelTypeMoveTo");
            // Parameters are passed as alternating name and value arguments: "id", "[id]", then
            // "packageId" and its bracketed value.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");
            Interface.ServiceResult serviceResult = null;
            // With no out parameters there is nothing to preset before the try; only serviceResult
            // needs a value on every path.
            try
            {
                var req = new RelTypeMoveToRequest();
                req.id = Convert.ToWS_String(id);
                req.packageId = Convert.ToWS_String(packageId);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeMoveTo", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeMoveToResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // With no outputs to convert, the result is logged right after mapping.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // An empty response entry is still written on success, marking completion for
                    // operations that return only a status.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeRemoveAttrDef ---

        public Interface.ServiceResult RelTypeRemoveAttrDef(string id, string attrDefId)
        {
            LogMethodHeader("RelTypeRemoveAttrDef");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeRemoveAttrDefRequest();
                // The relation-type id and the attribute-definition id are converted separately
                // and sent as two fields of one request.
                req.id = Convert.ToWS_String(id);
                req.attrDefId = Convert.ToWS_String(attrDefId);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeRemoveAttrDef", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeRemoveAttrDefResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // A failure reported by the server is logged here and returned; it does not throw.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeRemoveObjType ---

        public Interface.ServiceResult RelTypeRemoveObjType(string id, string objTypeId, Interface.Direction direction)
        {
            LogMethodHeader("RelTypeRemoveObjType");
            // direction is an enum, so concatenation logs its member name inside brackets.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]", "direction", "[" + direction + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeRemoveObjTypeRequest();
                req.id = Convert.ToWS_String(id);
                req.objTypeId = Convert.ToWS_String(objTypeId);
                // Direction reaches the wire type through Convert.ToWS_Direction, not a cast.
                req.direction = Convert.ToWS_Direction(direction);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeRemoveObjType", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeRemoveObjTypeResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeSetAttrDefIndices ---

        public Interface.ServiceResult RelTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            LogMethodHeader("RelTypeSetAttrDefIndices");
            // The array's contents are not logged, only its length: three ids log as "<Array,
            // Length=3>", and a null array logs as "<Array, null>" without touching Length.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString()) + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeSetAttrDefIndicesRequest();
                req.id = Convert.ToWS_String(id);
                // The ids are handed to Convert.ToWS_Array_String in the caller's order; this
                // method does not check them for null, duplicates or empty entries.
                req.attrDefIds = Convert.ToWS_Array_String(attrDefIds);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeSetAttrDefIndices", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeSetAttrDefIndicesResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // The outcome depends only on the server's reply status.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeSetExtended ---

        public Interface.ServiceResult RelTypeSetExtended(string id, bool extended)
        {
            LogMethodHeader("RelTypeSetExtended");
            // A bool concatenates as "True" or "False", so the log reads "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "extended", "[" + extended + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeSetExtendedRequest();
                req.id = Convert.ToWS_String(id);
                // The flag goes through Convert.ToWS_Boolean like every other argument.
                req.extended = Convert.ToWS_Boolean(extended);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeSetExtended", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeSetExtendedResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeUpdate ---

        public Interface.ServiceResult RelTypeUpdate(Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeUpdate");
            // Only whether the object is null is logged, never its fields.
            LogMethodParams(MethodParametersType.Request, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeUpdateRequest();
                // The whole RelTypeInfo goes through one converter call; this method does not
                // check relTypeInfo for null before converting it.
                req.relTypeInfo = Convert.ToWS_RelTypeInfo(relTypeInfo);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeUpdate", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeUpdateResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RelTypeUpdateAttrDef ---

        public Interface.ServiceResult RelTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType)
        {
            LogMethodHeader("RelTypeUpdateAttrDef");
            // Six parameters give twelve alternating name and value arguments; the storage type
            // enum logs by member name.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RelTypeUpdateAttrDefRequest();
                req.id = Convert.ToWS_String(id);
                req.attrDefId = Convert.ToWS_String(attrDefId);
                req.attrDefName = Convert.ToWS_String(attrDefName);
                req.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                req.attrDefDescription = Convert.ToWS_String(attrDefDescription);
                // The storage type is mapped through its own converter, separate from the five
                // string fields.
                req.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
                var httpReq = new RestSharp.RestRequest("/api/RelTypeUpdateAttrDef", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RelTypeUpdateAttrDefResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // A rejected update comes back as a failed result from the server; it is not an
                // exception.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- ReportCreate ---

        public Interface.ServiceResult ReportCreate(string name, Interface.ReportParam[] parameters, out byte[] xmlContent)
        {
            LogMethodHeader("ReportCreate");
            // Report parameters are logged by count only, e.g. two parameters as "<Array,
            // Length=2>".
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "parameters", "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length.ToString()) + ">");
            Interface.ServiceResult serviceResult = null;
            // xmlContent stays null unless the call succeeds.
            xmlContent = default;
            try
            {
                var req = new ReportCreateRequest();
                req.name = Convert.ToWS_String(name);
                req.parameters = Convert.ToWS_Array_ReportParam(parameters);
                var httpReq = new RestSharp.RestRequest("/api/ReportCreate", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<ReportCreateResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // The content comes back as raw bytes through Convert.ToInterface_Binary, not
                    // as a string.
                    xmlContent = Convert.ToInterface_Binary(resp.xmlContent);
                }
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // The size shows how much report content came back, e.g. a 2048-byte report
                    // logs as "<Array, Length=2048>".
                    LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">");
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RepositoryGetStatus ---

        public Interface.ServiceResult RepositoryGetStatus(out Interface.RepositoryMode repositoryMode, out System.DateTime databaseTimestamp, out System.DateTime runtimeTimestamp, out System.DateTime modelTimestamp, out System.DateTime configTimestamp)
        {
            LogMethodHeader("RepositoryGetStatus");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            // The mode defaults to Design, not the enum's default value, so a failed call still
            // reports Design; check the result before trusting any output.
            repositoryMode = Interface.RepositoryMode.Design;
            // Each timestamp defaults to DateTime.MinValue, which a caller can see after a failed
            // call.
            databaseTimestamp = default(System.DateTime);
            runtimeTimestamp = default(System.DateTime);
            modelTimestamp = default(System.DateTime);
            configTimestamp = default(System.DateTime);
            try
            {
                var req = new RepositoryGetStatusRequest();
                var httpReq = new RestSharp.RestRequest("/api/RepositoryGetStatus", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RepositoryGetStatusResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // The five outputs are converted one after another; an exception partway
                    // through reaches the catch after the earlier ones were already assigned, so
                    // outputs are meaningful only with a successful result.
                    repositoryMode = Convert.ToInterface_RepositoryMode(resp.repositoryMode);
                    databaseTimestamp = Convert.ToInterface_DateTime(resp.databaseTimestamp);
                    runtimeTimestamp = Convert.ToInterface_DateTime(resp.runtimeTimestamp);
                    modelTimestamp = Convert.ToInterface_DateTime(resp.modelTimestamp);
                    configTimestamp = Convert.ToInterface_DateTime(resp.configTimestamp);
                }
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // DateTime values concatenate with the current culture's default format, so
                    // the logged timestamps vary with the machine's culture settings.
                    LogMethodParams(MethodParametersType.Response, "repositoryMode", "[" + repositoryMode + "]", "databaseTimestamp", "[" + databaseTimestamp + "]", "runtimeTimestamp", "[" + runtimeTimestamp + "]", "modelTimestamp", "[" + modelTimestamp + "]", "configTimestamp", "[" + configTimestamp + "]");
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- RepositorySetMode ---

        public Interface.ServiceResult RepositorySetMode(Interface.RepositoryMode repositoryMode)
        {
            LogMethodHeader("RepositorySetMode");
            LogMethodParams(MethodParametersType.Request, "repositoryMode", "[" + repositoryMode + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                var req = new RepositorySetModeRequest();
                // The mode goes through Convert.ToWS_RepositoryMode, the reverse of the conversion
                // used when reading the status.
                req.repositoryMode = Convert.ToWS_RepositoryMode(repositoryMode);
                var httpReq = new RestSharp.RestRequest("/api/RepositorySetMode", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<RepositorySetModeResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // A refused mode change is reported through the returned result.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- ResetCommonCache ---

        public Interface.ServiceResult ResetCommonCache()
        {
            LogMethodHeader("ResetCommonCache");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            try
            {
                // The empty DTO is still posted as a JSON body, matching every other route.
                var req = new ResetCommonCacheRequest();
                var httpReq = new RestSharp.RestRequest("/api/ResetCommonCache", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<ResetCommonCacheResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // The call sends no arguments, so the returned result is the only thing that shows
                // whether the reset happened.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- ResetConfigTimestamp ---

        public Interface.ServiceResult ResetConfigTimestamp()
        {
            LogMethodHeader("ResetConfigTimestamp");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            try
            {
                // Same no-argument shape as the cache reset, only the route and DTO types differ.
                var req = new ResetConfigTimestampRequest();
                var httpReq = new RestSharp.RestRequest("/api/ResetConfigTimestamp", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<ResetConfigTimestampResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                // The outcome comes only from the server's reported status.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception e)
            {
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }

        // --- SearchObjects ---

        public Interface.ServiceResult SearchObjects(string folderId, Interface.QueryInfo queryInfo, int maxResults, out Interface.ObjectInfoEx[] searchResult)
        {
            LogMethodHeader("SearchObjects");
            // queryInfo is logged by presence only; maxResults is an int and logs as its number,
            // e.g. "[50]".
            LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]");
            Interface.ServiceResult serviceResult = null;
            searchResult = default;
            try
            {
                var req = new SearchObjectsRequest();
                req.folderId = Convert.ToWS_String(folderId);
                // The query object is converted as a whole and not checked for null here.
                req.queryInfo = Convert.ToWS_QueryInfo(queryInfo);
                // maxResults is passed through without a range check, so zero or negative values
                // go to the server unchanged.
                req.maxResults = Convert.ToWS_Int32(maxResults);
                var httpReq = new RestSharp.RestRequest("/api/SearchObjects", RestSharp.Method.POST);
                httpReq.AddJsonBody(req);
                var resp = client.ExecuteRequest<SearchObjectsResponse>(httpReq);
                serviceResult = CreateServiceResult(resp.serviceResult);
                if (serviceResult.Success)
                {
                    // searchResult stays null unless the server reports success.
                    searchResult = Convert.ToInterface_Array_ObjectInfoEx(resp.searchResult);
                }
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Only the hit count is logged, e.g. twelve matches as "<Array, Length=12>",
                    // and a null result as "<Array, null>".
                    LogMethodParams(MethodParametersType.Response, "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
                }
            }
            catch (System.Exception e)
            {
                // A search that throws returns a failed result, with searchResult still null.
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }
            return serviceResult;
        }
    }
}
