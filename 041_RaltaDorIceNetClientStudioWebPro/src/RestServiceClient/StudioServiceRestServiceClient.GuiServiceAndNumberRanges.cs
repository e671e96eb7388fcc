using System;
using RestSharp;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{

    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Shared by every call in this class and never assigned here. It must be set before any
        /// method runs, or each call fails with a technical failure through its catch block.
        /// </summary>
#if REST_CLIENT_REPEAT // declared once, in StudioServiceRestServiceClient.cs
        private IceNetRestClient client;
#endif

        /// <summary>
        /// Returns the relationships the server reports for the given object and relationship ids.
        /// The out array is set only when the service result is a success and stays null otherwise.
        /// </summary>
        public Interface.ServiceResult GuiServiceGetRelationships(string[] objectIdList, string[] relationshipIdList, out Interface.RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceGetRelationships");
            // Arrays are logged only by length, or as "null", so large id lists and their contents
            // never reach the log.
            LogMethodParams(MethodParametersType.Request, "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length.ToString()) + ">");

            Interface.ServiceResult result = null;

            // Out parameters are reset before the try block, so callers see null after a service
            // or technical failure rather than a partial value.
            relationshipList = null;

            try
            {
                var request = new GuiServiceGetRelationshipsRequest();
                request.objectIdList = Convert.ToWS_Array_String(objectIdList);
                request.relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);

                var restRequest = new RestRequest("/api/GuiServiceGetRelationships", Method.POST);
                restRequest.AddJsonBody(request);

                // Any exception thrown while building, sending or reading this call is caught
                // below and turned into a failed result. Callers must check the returned result
                // instead of catching.
                var response = client.ExecuteRequest<GuiServiceGetRelationshipsResponse>(restRequest);

                // The server's own result decides success. A transport-level success with a failed
                // service result still leaves the out values at their defaults.
                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    relationshipList = Convert.ToInterface_Array_RelationshipInfo(response.relationshipList);
                }

                // The result is logged before the response values. A failed call therefore logs
                // only the failure and never the empty outputs.
                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                // Technical failures, such as transport errors or unreadable responses, are logged
                // separately from service failures reported by the server.
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends the ids the diagram currently shows and receives the ids the server has deleted,
        /// plus the current object and relationship data. All four outputs are filled together on
        /// success and left null together on failure.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList, out string[] deletedObjectList, out string[] deletedRelationshipList, out Interface.ObjectInfoEx[] objectList, out Interface.RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceSyncData");
            LogMethodParams(MethodParametersType.Request, "guiObjectList", "<Array, " + (guiObjectList == null ? "null" : "Length=" + guiObjectList.Length.ToString()) + ">", "guiRelationshipList", "<Array, " + (guiRelationshipList == null ? "null" : "Length=" + guiRelationshipList.Length.ToString()) + ">");

            Interface.ServiceResult result = null;

            // All four outputs start as null so that none holds data when another has failed to be
            // produced.
            deletedObjectList = null;
            deletedRelationshipList = null;
            objectList = null;
            relationshipList = null;

            try
            {
                var request = new GuiServiceSyncDataRequest();
                request.guiObjectList = Convert.ToWS_Array_String(guiObjectList);
                request.guiRelationshipList = Convert.ToWS_Array_String(guiRelationshipList);

                var restRequest = new RestRequest("/api/GuiServiceSyncData", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<GuiServiceSyncDataResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    deletedObjectList = Convert.ToInterface_Array_String(response.deletedObjectList);
                    deletedRelationshipList = Convert.ToInterface_Array_String(response.deletedRelationshipList);
                    objectList = Convert.ToInterface_Array_ObjectInfoEx(response.objectList);
                    relationshipList = Convert.ToInterface_Array_RelationshipInfo(response.relationshipList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "deletedObjectList", "<Array, " + (deletedObjectList == null ? "null" : "Length=" + deletedObjectList.Length.ToString()) + ">", "deletedRelationshipList", "<Array, " + (deletedRelationshipList == null ? "null" : "Length=" + deletedRelationshipList.Length.ToString()) + ">", "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">", "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the data sync, but for type and package names. The sync mode is passed
        /// through the converter and sent as part of the request.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, Interface.SyncMode syncMode, out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out Interface.ObjTypeDetails[] objectTypeList, out Interface.RelTypeDetails[] relationshipTypeList)
        {
            LogMethodHeader("GuiServiceSyncModel");
            // The sync mode is logged by its enum name in brackets, beside the array lengths.
            LogMethodParams(MethodParametersType.Request, "guiObjectTypeNameList", "<Array, " + (guiObjectTypeNameList == null ? "null" : "Length=" + guiObjectTypeNameList.Length.ToString()) + ">", "guiRelationshipTypeNameList", "<Array, " + (guiRelationshipTypeNameList == null ? "null" : "Length=" + guiRelationshipTypeNameList.Length.ToString()) + ">", "guiPackageNameList", "<Array, " + (guiPackageNameList == null ? "null" : "Length=" + guiPackageNameList.Length.ToString()) + ">", "syncMode", "[" + syncMode.ToString() + "]");

            Interface.ServiceResult result = null;

            // All five outputs start as null, so a failure never returns a mix of set and unset
            // lists.
            deletedObjectTypeNameList = null;
            deletedRelationshipTypeNameList = null;
            deletedPackageNameList = null;
            objectTypeList = null;
            relationshipTypeList = null;

            try
            {
                var request = new GuiServiceSyncModelRequest();
                request.guiObjectTypeNameList = Convert.ToWS_Array_String(guiObjectTypeNameList);
                request.guiRelationshipTypeNameList = Convert.ToWS_Array_String(guiRelationshipTypeNameList);
                request.guiPackageNameList = Convert.ToWS_Array_String(guiPackageNameList);
                request.syncMode = Convert.ToWS_SyncMode(syncMode);

                var restRequest = new RestRequest("/api/GuiServiceSyncModel", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<GuiServiceSyncModelResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    deletedObjectTypeNameList = Convert.ToInterface_Array_String(response.deletedObjectTypeNameList);
                    deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(response.deletedRelationshipTypeNameList);
                    deletedPackageNameList = Convert.ToInterface_Array_String(response.deletedPackageNameList);
                    objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(response.objectTypeList);
                    relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(response.relationshipTypeList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "deletedObjectTypeNameList", "<Array, " + (deletedObjectTypeNameList == null ? "null" : "Length=" + deletedObjectTypeNameList.Length.ToString()) + ">", "deletedRelationshipTypeNameList", "<Array, " + (deletedRelationshipTypeNameList == null ? "null" : "Length=" + deletedRelationshipTypeNameList.Length.ToString()) + ">", "deletedPackageNameList", "<Array, " + (deletedPackageNameList == null ? "null" : "Length=" + deletedPackageNameList.Length.ToString()) + ">", "objectTypeList", "<Array, " + (objectTypeList == null ? "null" : "Length=" + objectTypeList.Length.ToString()) + ">", "relationshipTypeList", "<Array, " + (relationshipTypeList == null ? "null" : "Length=" + relationshipTypeList.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns only the ids from the given lists that the server reports as deleted. Unlike the
        /// data sync, it returns no object or relationship details.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList, out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
        {
            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
            LogMethodParams(MethodParametersType.Request, "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length.ToString()) + ">");

            Interface.ServiceResult result = null;

            deletedObjectIdList = null;
            deletedRelationshipIdList = null;

            try
            {
                var request = new GuiServiceSyncObjectsAndRelationshipsRequest();
                request.objectIdList = Convert.ToWS_Array_String(objectIdList);
                request.relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);

                var restRequest = new RestRequest("/api/GuiServiceSyncObjectsAndRelationships", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<GuiServiceSyncObjectsAndRelationshipsResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    deletedObjectIdList = Convert.ToInterface_Array_String(response.deletedObjectIdList);
                    deletedRelationshipIdList = Convert.ToInterface_Array_String(response.deletedRelationshipIdList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "deletedObjectIdList", "<Array, " + (deletedObjectIdList == null ? "null" : "Length=" + deletedObjectIdList.Length.ToString()) + ">", "deletedRelationshipIdList", "<Array, " + (deletedRelationshipIdList == null ? "null" : "Length=" + deletedRelationshipIdList.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// The bounds are sent exactly as given. No check is made here that the minimum is at most
        /// the maximum, so any such rule is left to the server.
        /// </summary>
        public Interface.ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
        {
            LogMethodHeader("NumberRangeCreate");
            // Strings are logged raw inside brackets. A null name logs as "[]", the same as an
            // empty one.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "minValue", "[" + minValue.ToString() + "]", "maxValue", "[" + maxValue.ToString() + "]");

            Interface.ServiceResult result = null;

            // The new id is known only after the server answers, so it stays null on any failure.
            id = null;

            try
            {
                var request = new NumberRangeCreateRequest();
                request.name = Convert.ToWS_String(name);
                request.displayName = Convert.ToWS_String(displayName);
                request.description = Convert.ToWS_String(description);
                request.minValue = Convert.ToWS_Int64(minValue);
                request.maxValue = Convert.ToWS_Int64(maxValue);

                var restRequest = new RestRequest("/api/NumberRangeCreate", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeCreateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    id = Convert.ToInterface_String(response.id);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns only a result. Success means the server accepted the delete of the given id.
        /// </summary>
        public Interface.ServiceResult NumberRangeDelete(string id)
        {
            LogMethodHeader("NumberRangeDelete");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult result = null;

            try
            {
                var request = new NumberRangeDeleteRequest();
                request.id = Convert.ToWS_String(id);

                var restRequest = new RestRequest("/api/NumberRangeDelete", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeDeleteResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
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

        /// <summary>
        /// The info object is null after a failure. The log marks a null value with ", null", even
        /// after a success.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetInfo(string id, out Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult result = null;

            numberRangeInfo = null;

            try
            {
                var request = new NumberRangeGetInfoRequest();
                request.id = Convert.ToWS_String(id);

                var restRequest = new RestRequest("/api/NumberRangeGetInfo", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeGetInfoResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    numberRangeInfo = Convert.ToInterface_NumberRangeInfo(response.numberRangeInfo);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Takes no inputs, yet still posts an empty request object so the endpoint receives a JSON
        /// body like every other call.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetList(out Interface.NumberRangeInfo[] numberRangeList)
        {
            LogMethodHeader("NumberRangeGetList");
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult result = null;

            numberRangeList = null;

            try
            {
                var request = new NumberRangeGetListRequest();
                // Reads also use POST with a JSON body. Every endpoint in this class follows the
                // same "/api/<MethodName>" convention.
                var restRequest = new RestRequest("/api/NumberRangeGetList", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeGetListResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(response.numberRangeList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "numberRangeList", "<Array, " + (numberRangeList == null ? "null" : "Length=" + numberRangeList.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// The block size is sent unchanged, and a zero or negative size is not rejected here. The
        /// single long returned is what the server reports for the requested block.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "blockSize", "[" + blockSize.ToString() + "]");

            Interface.ServiceResult result = null;

            // Zero is also what a failed call leaves here. Callers must test the result and not
            // the value, because zero can be a real answer.
            value = 0;

            try
            {
                var request = new NumberRangeGetNextValueBlockRequest();
                request.id = Convert.ToWS_String(id);
                request.blockSize = Convert.ToWS_Int32(blockSize);

                var restRequest = new RestRequest("/api/NumberRangeGetNextValueBlock", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeGetNextValueBlockResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    value = Convert.ToInterface_Int64(response.value);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "value", "[" + value.ToString() + "]");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends several range ids in one call and gets back one preview array. Its length is
        /// logged, but not matched against the number of ids.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValuePreviews(string[] ids, out long[] previewValues)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");
            LogMethodParams(MethodParametersType.Request, "ids", "<Array, " + (ids == null ? "null" : "Length=" + ids.Length.ToString()) + ">");

            Interface.ServiceResult result = null;

            // A failure leaves the previews null rather than an empty array.
            previewValues = null;

            try
            {
                var request = new NumberRangeGetNextValuePreviewsRequest();
                request.ids = Convert.ToWS_Array_String(ids);

                var restRequest = new RestRequest("/api/NumberRangeGetNextValuePreviews", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeGetNextValuePreviewsResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    previewValues = Convert.ToInterface_Array_Int64(response.previewValues);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "previewValues", "<Array, " + (previewValues == null ? "null" : "Length=" + previewValues.Length.ToString()) + ">");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Returns only the service result, with no values. A success is logged with an empty
        /// response parameter list.
        /// </summary>
        public Interface.ServiceResult NumberRangeReset(string id)
        {
            LogMethodHeader("NumberRangeReset");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult result = null;

            try
            {
                var request = new NumberRangeResetRequest();
                request.id = Convert.ToWS_String(id);

                var restRequest = new RestRequest("/api/NumberRangeReset", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeResetResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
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

        /// <summary>
        /// The whole info object is converted and sent. A null info is logged as
        /// "&lt;NumberRangeInfo, null&gt;" and still passed to the converter.
        /// </summary>
        public Interface.ServiceResult NumberRangeUpdate(Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeUpdate");
            LogMethodParams(MethodParametersType.Request, "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">");

            Interface.ServiceResult result = null;

            try
            {
                var request = new NumberRangeUpdateRequest();
                request.numberRangeInfo = Convert.ToWS_NumberRangeInfo(numberRangeInfo);

                var restRequest = new RestRequest("/api/NumberRangeUpdate", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<NumberRangeUpdateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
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

        /// <summary>
        /// The default of false is also a valid answer. Only the returned result shows whether
        /// false came from the server.
        /// </summary>
        public Interface.ServiceResult ObjAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult result = null;

            // Reset before the try block so a failed call never returns a stale flag.
            indexed = false;

            try
            {
                var request = new ObjAttrDefGetIndexedRequest();
                request.id = Convert.ToWS_String(id);

                var restRequest = new RestRequest("/api/ObjAttrDefGetIndexed", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<ObjAttrDefGetIndexedResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                    indexed = Convert.ToInterface_Boolean(response.indexed);
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
                    LogMethodParams(MethodParametersType.Response, "indexed", "[" + indexed.ToString() + "]");
                }
            }
            catch (Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sets whether the attribute definition with this id is indexed. The flag is sent as
        /// given, even if it already has that value.
        /// </summary>
        public Interface.ServiceResult ObjAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader("ObjAttrDefSetIndexed");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "indexed", "[" + indexed.ToString() + "]");

            Interface.ServiceResult result = null;

            try
            {
                var request = new ObjAttrDefSetIndexedRequest();
                request.id = Convert.ToWS_String(id);
                request.indexed = Convert.ToWS_Boolean(indexed);

                var restRequest = new RestRequest("/api/ObjAttrDefSetIndexed", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<ObjAttrDefSetIndexedResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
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

        /// <summary>
        /// Asks the server to give the object with the given id the given object type. Both ids are
        /// sent as strings and not checked here.
        /// </summary>
        public Interface.ServiceResult ObjectChangeObjType(string id, string objTypeId)
        {
            LogMethodHeader("ObjectChangeObjType");
            // Both ids are logged in brackets, so a null id logs as "[]".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]");

            Interface.ServiceResult result = null;

            try
            {
                var request = new ObjectChangeObjTypeRequest();
                request.id = Convert.ToWS_String(id);
                request.objTypeId = Convert.ToWS_String(objTypeId);

                var restRequest = new RestRequest("/api/ObjectChangeObjType", Method.POST);
                restRequest.AddJsonBody(request);

                var response = client.ExecuteRequest<ObjectChangeObjTypeResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);

                if (result.Success) {
                }

                LogServiceResult(result, FailedServiceResultType.Service);

                if (result.Success) {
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
    }
}
