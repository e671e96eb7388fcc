using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl
    {
        /// <summary>
        /// Every call below sends its request through this client. If it is null, the call fails
        /// with a NullReferenceException, and the catch block turns that into a technical failure
        /// result instead of letting it propagate.
        /// </summary>
#if REST_CLIENT_REPEAT // declared once, in StudioServiceRestServiceClient.cs
        IceNetRestClient client;
#endif

        /// <summary>
        /// Asks the service to delete the given key from folder id. The result reports the outcome.
        /// Exceptions raised while building, sending or reading the request are not rethrown: the
        /// caller gets a failed ServiceResult instead.
        /// </summary>
        public Interface.ServiceResult FolderDeleteKey(string id, string key)
        {
            LogMethodHeader("FolderDeleteKey");
            // Values are wrapped in brackets so that an empty or whitespace value stays visible in
            // the log. A null id or key is logged as "[]", because concatenating null yields an
            // empty string.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "key", "["+key+"]");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderDeleteKeyRequest request = new StudioServiceRestServiceClient.FolderDeleteKeyRequest();
                request.id = Convert.ToWS_String(id);
                request.key = Convert.ToWS_String(key);

                // All endpoints use POST with a JSON body, including read-only ones, so that every
                // parameter travels in the body rather than in the URL.
                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderDeleteKey", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderDeleteKeyResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderDeleteKeyResponse>(rsRequest);
                // If the response or its serviceResult is missing, the dereference or conversion
                // throws, and the catch block reports it as a technical failure.
                r = CreateServiceResult(xmlResponse.serviceResult);

                // Service-level failures are logged here as Service failures. Only exceptions
                // reach the Technical branch below, so the two kinds stay apart in the log.
                LogServiceResult(r, FailedServiceResultType.Service);

                // Response parameters are logged only on success. This method has no outputs, so
                // the call only marks the end of the response.
                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // This replaces any result already built from the response, so a late exception
                // always wins over an earlier service success.
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Asks the service to destroy folder id. It follows the same pattern as FolderDeleteKey:
        /// one POST, with failures returned as a ServiceResult rather than thrown.
        /// </summary>
        public Interface.ServiceResult FolderDestroy(string id)
        {
            LogMethodHeader("FolderDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderDestroyRequest request = new StudioServiceRestServiceClient.FolderDestroyRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderDestroy", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderDestroyResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderDestroyResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Exports folder id as XML data. zipped, folderStructure and fileContent are passed
        /// through unchanged as flags. On success, xmlContent holds the exported bytes and
        /// exportUuids2Ids the map the service returns. On any failure, both outputs stay null.
        /// </summary>
        public Interface.ServiceResult FolderExportDataXml(string id, bool zipped, bool folderStructure, bool fileContent, out byte[] xmlContent, out Dictionary<string, string> exportUuids2Ids)
        {
            LogMethodHeader("FolderExportDataXml");
            // Booleans are logged as "True" or "False", using bool.ToString.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "zipped", "["+zipped.ToString()+"]", "folderStructure", "["+folderStructure.ToString()+"]", "fileContent", "["+fileContent.ToString()+"]");
            Interface.ServiceResult r = null;

            // Out parameters are cleared before the try block so they are definitely assigned on
            // every path. A caller that sees a failed result therefore finds null, never partial
            // data.
            xmlContent = null;
            exportUuids2Ids = null;

            try
            {
                StudioServiceRestServiceClient.FolderExportDataXmlRequest request = new StudioServiceRestServiceClient.FolderExportDataXmlRequest();
                request.id = Convert.ToWS_String(id);
                request.zipped = Convert.ToWS_Boolean(zipped);
                request.folderStructure = Convert.ToWS_Boolean(folderStructure);
                request.fileContent = Convert.ToWS_Boolean(fileContent);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderExportDataXml", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderExportDataXmlResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderExportDataXmlResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                // Outputs are converted only when the service reports success. A failed result
                // therefore never carries data from the response.
                if (r.Success)
                {
                    // Conversion happens before the service result is logged. If it throws, the
                    // catch block logs only a Technical failure, and this result is never logged
                    // as a Service success. An output converted before the throw keeps its value.
                    xmlContent = Convert.ToInterface_Binary(xmlResponse.xmlContent);
                    exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(xmlResponse.exportUuids2Ids);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    // Only the array length and the dictionary count are logged, never the
                    // content. This keeps possibly large binary and mapping data out of the log.
                    // For example, a 2048-byte export with 3 entries logs "<Array, Length=2048>"
                    // and "<Dictionary, Count=3>".
                    LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : ("Length=" + xmlContent.Length.ToString())) + ">", "exportUuids2Ids", "<Dictionary, " + (exportUuids2Ids == null ? "null" : ("Count=" + exportUuids2Ids.Count.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Reads folder id, its parent and its direct children in one call. All three outputs are
        /// null unless the service succeeds. Even then, any of them may still be null if the
        /// conversion gives null. For example, a folder may have no parent, or the response may
        /// carry no child list.
        /// </summary>
        public Interface.ServiceResult FolderGetDetails(string id, out Interface.FolderInfoEx folderInfo, out Interface.FolderInfoEx parentFolderInfo, out Interface.FolderInfoEx[] childFolderList)
        {
            LogMethodHeader("FolderGetDetails");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            folderInfo = null;
            parentFolderInfo = null;
            childFolderList = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetDetailsRequest request = new StudioServiceRestServiceClient.FolderGetDetailsRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetDetails", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetDetailsResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetDetailsResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                // All three outputs are filled together. A failure in a later conversion leaves
                // the earlier outputs set, but the returned result is failed.
                if (r.Success)
                {
                    folderInfo = Convert.ToInterface_FolderInfoEx(xmlResponse.folderInfo);
                    parentFolderInfo = Convert.ToInterface_FolderInfoEx(xmlResponse.parentFolderInfo);
                    childFolderList = Convert.ToInterface_Array_FolderInfoEx(xmlResponse.childFolderList);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    // Objects are logged only as present or null, and the child list only by its
                    // length.
                    LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">", "parentFolderInfo", "<FolderInfoEx" + (parentFolderInfo == null ? ", null" : "") + ">", "childFolderList", "<Array, " + (childFolderList == null ? "null" : ("Length=" + childFolderList.Length.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Reads folder id. folderInfo stays null unless the service reports success.
        /// </summary>
        public Interface.ServiceResult FolderGetInfo(string id, out Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            folderInfo = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetInfoRequest request = new StudioServiceRestServiceClient.FolderGetInfoRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetInfo", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetInfoResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetInfoResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    folderInfo = Convert.ToInterface_FolderInfoEx(xmlResponse.folderInfo);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Looks up a folder by key instead of by id. Otherwise it is identical to FolderGetInfo.
        /// </summary>
        public Interface.ServiceResult FolderGetInfoByKey(string key, out Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderGetInfoByKey");
            LogMethodParams(MethodParametersType.Request, "key", "["+key+"]");
            Interface.ServiceResult r = null;

            folderInfo = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetInfoByKeyRequest request = new StudioServiceRestServiceClient.FolderGetInfoByKeyRequest();
                request.key = Convert.ToWS_String(key);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetInfoByKey", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetInfoByKeyResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetInfoByKeyResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    folderInfo = Convert.ToInterface_FolderInfoEx(xmlResponse.folderInfo);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Lists the keys of folder id. keyList stays null on failure. On success, it may still be
        /// null or empty, depending on the response.
        /// </summary>
        public Interface.ServiceResult FolderGetKeyList(string id, out string[] keyList)
        {
            LogMethodHeader("FolderGetKeyList");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            keyList = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetKeyListRequest request = new StudioServiceRestServiceClient.FolderGetKeyListRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetKeyList", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetKeyListResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetKeyListResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    keyList = Convert.ToInterface_Array_String(xmlResponse.keyList);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (keyList == null ? "null" : ("Length=" + keyList.Length.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// keyPattern is sent unchanged. Whatever the pattern syntax is, it is interpreted by the
        /// service, not here.
        /// </summary>
        public Interface.ServiceResult FolderGetListByKeyPattern(string keyPattern, out Interface.FolderInfoEx[] folderInfoList)
        {
            LogMethodHeader("FolderGetListByKeyPattern");
            LogMethodParams(MethodParametersType.Request, "keyPattern", "["+keyPattern+"]");
            Interface.ServiceResult r = null;

            folderInfoList = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetListByKeyPatternRequest request = new StudioServiceRestServiceClient.FolderGetListByKeyPatternRequest();
                request.keyPattern = Convert.ToWS_String(keyPattern);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetListByKeyPattern", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetListByKeyPatternResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetListByKeyPatternResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    folderInfoList = Convert.ToInterface_Array_FolderInfoEx(xmlResponse.folderInfoList);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "folderInfoList", "<Array, " + (folderInfoList == null ? "null" : ("Length=" + folderInfoList.Length.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Returns the objects in folder id. objectList stays null unless the service succeeds.
        /// </summary>
        public Interface.ServiceResult FolderGetObjects(string id, out Interface.ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetObjects");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            objectList = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetObjectsRequest request = new StudioServiceRestServiceClient.FolderGetObjectsRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetObjects", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetObjectsResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetObjectsResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    objectList = Convert.ToInterface_Array_ObjectInfoEx(xmlResponse.objectList);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : ("Length=" + objectList.Length.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Like FolderGetObjects, but sends maxCount as well. No range check is made here, so zero
        /// or negative values go to the service unchanged.
        /// </summary>
        public Interface.ServiceResult FolderGetSomeObjects(string id, int maxCount, out Interface.ObjectInfoEx[] objectList)
        {
            LogMethodHeader("FolderGetSomeObjects");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "maxCount", "["+maxCount.ToString()+"]");
            Interface.ServiceResult r = null;

            objectList = null;

            try
            {
                StudioServiceRestServiceClient.FolderGetSomeObjectsRequest request = new StudioServiceRestServiceClient.FolderGetSomeObjectsRequest();
                request.id = Convert.ToWS_String(id);
                request.maxCount = Convert.ToWS_Int32(maxCount);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderGetSomeObjects", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderGetSomeObjectsResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderGetSomeObjectsResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    objectList = Convert.ToInterface_Array_ObjectInfoEx(xmlResponse.objectList);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : ("Length=" + objectList.Length.ToString())) + ">");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Imports XML data into folder id in a single request, with the whole of xmlContent in one
        /// JSON body. For content too large to send at once, use the Start, Continue and Finish
        /// calls below.
        /// </summary>
        public Interface.ServiceResult FolderImportDataXml(string id, string vaultName, bool keysIncluded, byte[] xmlContent, Dictionary<string, string> importUuids2Uuids)
        {
            LogMethodHeader("FolderImportDataXml");
            // Request logging handles null xmlContent and a null importUuids2Uuids itself. Whether
            // null is accepted after that depends on Convert and the service.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "vaultName", "["+vaultName+"]", "keysIncluded", "["+keysIncluded.ToString()+"]", "xmlContent", "<Array, " + (xmlContent == null ? "null" : ("Length=" + xmlContent.Length.ToString())) + ">", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : ("Count=" + importUuids2Uuids.Count.ToString())) + ">");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderImportDataXmlRequest request = new StudioServiceRestServiceClient.FolderImportDataXmlRequest();
                request.id = Convert.ToWS_String(id);
                request.vaultName = Convert.ToWS_String(vaultName);
                request.keysIncluded = Convert.ToWS_Boolean(keysIncluded);
                request.xmlContent = Convert.ToWS_Binary(xmlContent);
                request.importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderImportDataXml", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderImportDataXmlResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderImportDataXmlResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Sends one part of a multi-part import. uploadId must be the value returned by
        /// FolderImportDataXmlContentPartStart for the same id. sequenceNumber marks the position
        /// of this part. Each part is a separate POST, so a failed part is reported on its own and
        /// is not retried here.
        /// </summary>
        public Interface.ServiceResult FolderImportDataXmlContentPartContinue(string id, string uploadId, int sequenceNumber, byte[] content)
        {
            LogMethodHeader("FolderImportDataXmlContentPartContinue");
            // Only the length of a part is logged, never its bytes.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "uploadId", "["+uploadId+"]", "sequenceNumber", "["+sequenceNumber.ToString()+"]", "content", "<Array, " + (content == null ? "null" : ("Length=" + content.Length.ToString())) + ">");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderImportDataXmlContentPartContinueRequest request = new StudioServiceRestServiceClient.FolderImportDataXmlContentPartContinueRequest();
                request.id = Convert.ToWS_String(id);
                request.uploadId = Convert.ToWS_String(uploadId);
                request.sequenceNumber = Convert.ToWS_Int32(sequenceNumber);
                request.content = Convert.ToWS_Binary(content);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderImportDataXmlContentPartContinue", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderImportDataXmlContentPartContinueResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderImportDataXmlContentPartContinueResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Completes a multi-part import that was begun with FolderImportDataXmlContentPartStart.
        /// The import options vaultName, keysIncluded and importUuids2Uuids are sent here, not with
        /// the parts. numberOfParts is passed to the service unchanged and is not compared with the
        /// parts sent through this client.
        /// </summary>
        public Interface.ServiceResult FolderImportDataXmlContentPartFinish(string id, string vaultName, bool keysIncluded, string uploadId, int numberOfParts, Dictionary<string, string> importUuids2Uuids)
        {
            LogMethodHeader("FolderImportDataXmlContentPartFinish");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "vaultName", "["+vaultName+"]", "keysIncluded", "["+keysIncluded.ToString()+"]", "uploadId", "["+uploadId+"]", "numberOfParts", "["+numberOfParts.ToString()+"]", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : ("Count=" + importUuids2Uuids.Count.ToString())) + ">");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderImportDataXmlContentPartFinishRequest request = new StudioServiceRestServiceClient.FolderImportDataXmlContentPartFinishRequest();
                request.id = Convert.ToWS_String(id);
                request.vaultName = Convert.ToWS_String(vaultName);
                request.keysIncluded = Convert.ToWS_Boolean(keysIncluded);
                request.uploadId = Convert.ToWS_String(uploadId);
                request.numberOfParts = Convert.ToWS_Int32(numberOfParts);
                request.importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderImportDataXmlContentPartFinish", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderImportDataXmlContentPartFinishResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderImportDataXmlContentPartFinishResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Opens a multi-part import for folder id. The uploadId returned here ties the following
        /// Continue and Finish calls together. It stays null if the call fails, and must not then
        /// be used.
        /// </summary>
        public Interface.ServiceResult FolderImportDataXmlContentPartStart(string id, out string uploadId)
        {
            LogMethodHeader("FolderImportDataXmlContentPartStart");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult r = null;

            uploadId = null;

            try
            {
                StudioServiceRestServiceClient.FolderImportDataXmlContentPartStartRequest request = new StudioServiceRestServiceClient.FolderImportDataXmlContentPartStartRequest();
                request.id = Convert.ToWS_String(id);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderImportDataXmlContentPartStart", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderImportDataXmlContentPartStartResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderImportDataXmlContentPartStartResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                if (r.Success)
                {
                    uploadId = Convert.ToInterface_String(xmlResponse.uploadId);
                }

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    // The uploadId is logged in full, unlike the binary outputs, because the parts
                    // that follow must be matched to it.
                    LogMethodParams(MethodParametersType.Response, "uploadId", "[" + uploadId + "]");
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Moves folder id under parentFolderId. Both values are sent unchanged. Any check against
        /// moving a folder under itself is left to the service.
        /// </summary>
        public Interface.ServiceResult FolderMoveTo(string id, string parentFolderId)
        {
            LogMethodHeader("FolderMoveTo");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "parentFolderId", "["+parentFolderId+"]");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderMoveToRequest request = new StudioServiceRestServiceClient.FolderMoveToRequest();
                request.id = Convert.ToWS_String(id);
                request.parentFolderId = Convert.ToWS_String(parentFolderId);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderMoveTo", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderMoveToResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderMoveToResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }

        /// <summary>
        /// Sends the complete folderInfo to the service as the new state of the folder. A null
        /// folderInfo is still logged, as "&lt;FolderInfoEx, null&gt;". What happens to it after
        /// that depends on Convert.ToWS_FolderInfoEx and the service.
        /// </summary>
        public Interface.ServiceResult FolderUpdate(Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderUpdate");
            LogMethodParams(MethodParametersType.Request, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult r = null;

            try
            {
                StudioServiceRestServiceClient.FolderUpdateRequest request = new StudioServiceRestServiceClient.FolderUpdateRequest();
                request.folderInfo = Convert.ToWS_FolderInfoEx(folderInfo);

                RestSharp.RestRequest rsRequest = new RestSharp.RestRequest("/api/FolderUpdate", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);

                StudioServiceRestServiceClient.FolderUpdateResponse xmlResponse = client.ExecuteRequest<StudioServiceRestServiceClient.FolderUpdateResponse>(rsRequest);
                r = CreateServiceResult(xmlResponse.serviceResult);

                LogServiceResult(r, FailedServiceResultType.Service);

                if (r.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                r = CreateServiceResultFailed(e);
                LogServiceResult(r, FailedServiceResultType.Technical);
            }

            return r;
        }
    }

}
