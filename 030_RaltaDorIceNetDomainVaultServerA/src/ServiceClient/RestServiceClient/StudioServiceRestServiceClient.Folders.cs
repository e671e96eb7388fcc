using System;
using System.Collections.Generic;


using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;


namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
  public partial class StudioServiceRestServiceClient: IStudioServiceImpl, IStudioService
  {
#if CLIENT_REPEAT // repeat of the field in StudioServiceRestServiceClient.cs (the one built)
    private IceNetRestClient client;
#endif

    /// <summary>
    /// Sends one file version to the server and returns its version info. The method never throws:
    /// any exception, including a transport or deserialization error, is turned into a failed
    /// result and logged as technical. contentVersionInfo stays null unless the server reports
    /// success.
    /// </summary>
    public Interface.ServiceResult FileWriteVersion(string id, string uploadId, string description, string fileName, bool newFileVersion, out Interface.ContentVersionInfo contentVersionInfo)
    {
      LogMethodHeader("FileWriteVersion");
      // Each value is logged in square brackets, so an empty string shows as "[]" and can be told
      // apart from a missing entry. A null string logs the same way, because string concatenation
      // treats null as empty.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "uploadId", "[" + uploadId + "]", "description", "[" + description + "]", "fileName", "[" + fileName + "]", "newFileVersion", "[" + newFileVersion.ToString() + "]");
      
      Interface.ServiceResult serviceResult = null;
      // An out parameter must be assigned on every path. Setting it to null first means callers
      // get null on every failure path, including when an exception is thrown before the response
      // is read.
      contentVersionInfo = null;

      try
      {
        var request = new FileWriteVersionRequest();
        request.id = Convert.ToWS_String(id);
        request.uploadId = Convert.ToWS_String(uploadId);
        request.description = Convert.ToWS_String(description);
        request.fileName = Convert.ToWS_String(fileName);
        request.newFileVersion = Convert.ToWS_Boolean(newFileVersion);

        var restRequest = new RestSharp.RestRequest($"/api/FileWriteVersion", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        // An exception thrown here is caught below. If the call returns a response with a null
        // body, reading response.serviceResult on the next line throws, and that also ends up as a
        // technical failure.
        var response = client.ExecuteRequest<FileWriteVersionResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        // Output values are converted only on success, so a failed service result never exposes
        // partial data from the response.
        if (serviceResult.Success)
        {
          contentVersionInfo = Convert.ToInterface_ContentVersionInfo(response.contentVersionInfo);
        }

        // LogServiceResult runs before the response values are logged, so the outcome line always
        // comes first in the log, whether the call succeeded or failed.
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // Only a type marker and a null flag are logged, never the contents of the object.
          LogMethodParams(MethodParametersType.Response, "contentVersionInfo", "<ContentVersionInfo" + (contentVersionInfo == null ? ", null" : "") + ">");
        }
      }
      catch (Exception ex)
      {
        // A failure is either Service (the server answered and reported an error) or Technical (an
        // exception was raised on this side). Keep both branches so the log can tell the two
        // apart.
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Creates a folder under parentId. On success, id holds the new folder's id as the server
    /// returned it. On failure, id is null.
    /// </summary>
    public Interface.ServiceResult FolderCreate(string parentId, string name, string description, out string id)
    {
      LogMethodHeader("FolderCreate");
      LogMethodParams(MethodParametersType.Request, "parentId", "[" + parentId + "]", "name", "[" + name + "]", "description", "[" + description + "]");
      
      Interface.ServiceResult serviceResult = null;
      id = null;

      try
      {
        var request = new FolderCreateRequest();
        request.parentId = Convert.ToWS_String(parentId);
        request.name = Convert.ToWS_String(name);
        request.description = Convert.ToWS_String(description);

        var restRequest = new RestSharp.RestRequest($"/api/FolderCreate", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderCreateResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          id = Convert.ToInterface_String(response.id);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Adds a key to the folder. Only the service result is returned, and on success the response
    /// log entry has no values.
    /// </summary>
    public Interface.ServiceResult FolderCreateKey(string id, string key)
    {
      LogMethodHeader("FolderCreateKey");
      // The key is written to the log in full, as part of the request.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");
      
      Interface.ServiceResult serviceResult = null;

      try
      {
        var request = new FolderCreateKeyRequest();
        request.id = Convert.ToWS_String(id);
        request.key = Convert.ToWS_String(key);

        var restRequest = new RestSharp.RestRequest($"/api/FolderCreateKey", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderCreateKeyResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Removes a key from the folder. Logging and error handling follow the same pattern as
    /// FolderCreateKey.
    /// </summary>
    public Interface.ServiceResult FolderDeleteKey(string id, string key)
    {
      LogMethodHeader("FolderDeleteKey");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");
      
      Interface.ServiceResult serviceResult = null;

      try
      {
        var request = new FolderDeleteKeyRequest();
        request.id = Convert.ToWS_String(id);
        request.key = Convert.ToWS_String(key);

        var restRequest = new RestSharp.RestRequest($"/api/FolderDeleteKey", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderDeleteKeyResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Asks the server to destroy the folder. The client performs no confirmation and no check of
    /// its own before sending the request.
    /// </summary>
    public Interface.ServiceResult FolderDestroy(string id)
    {
      LogMethodHeader("FolderDestroy");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      
      Interface.ServiceResult serviceResult = null;

      try
      {
        var request = new FolderDestroyRequest();
        request.id = Convert.ToWS_String(id);

        var restRequest = new RestSharp.RestRequest($"/api/FolderDestroy", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderDestroyResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Exports folder data as XML. The three flags are passed to the server unchanged. On success,
    /// xmlContent holds the bytes as returned, and exportUuids2Ids holds the mapping the server
    /// sent. Both outputs are null on failure.
    /// </summary>
    public Interface.ServiceResult FolderExportDataXml(string id, bool zipped, bool folderStructure, bool fileContent, out byte[] xmlContent, out Dictionary<string, string> exportUuids2Ids)
    {
      LogMethodHeader("FolderExportDataXml");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "zipped", "[" + zipped.ToString() + "]", "folderStructure", "[" + folderStructure.ToString() + "]", "fileContent", "[" + fileContent.ToString() + "]");
      
      Interface.ServiceResult serviceResult = null;
      xmlContent = null;
      exportUuids2Ids = null;

      try
      {
        var request = new FolderExportDataXmlRequest();
        request.id = Convert.ToWS_String(id);
        request.zipped = Convert.ToWS_Boolean(zipped);
        request.folderStructure = Convert.ToWS_Boolean(folderStructure);
        request.fileContent = Convert.ToWS_Boolean(fileContent);

        var restRequest = new RestSharp.RestRequest($"/api/FolderExportDataXml", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderExportDataXmlResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          xmlContent = Convert.ToInterface_Binary(response.xmlContent);
          exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(response.exportUuids2Ids);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // For the byte array and the dictionary, only the size is logged. For example, a
          // 2048-byte export with 3 mappings logs "<Array, Length=2048>" and "<Dictionary,
          // Count=3>", never the content itself.
          LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "exportUuids2Ids", "<Dictionary, " + (exportUuids2Ids == null ? "null" : "Count=" + exportUuids2Ids.Count.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Fetches a folder together with its parent and its child folders. All three outputs are null
    /// unless the call succeeds. Even on success, any of them may be null if the server returns
    /// none.
    /// </summary>
    public Interface.ServiceResult FolderGetDetails(string id, out Interface.FolderInfoEx folderInfo, out Interface.FolderInfoEx parentFolderInfo, out Interface.FolderInfoEx[] childFolderList)
    {
      LogMethodHeader("FolderGetDetails");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      
      Interface.ServiceResult serviceResult = null;
      folderInfo = null;
      parentFolderInfo = null;
      childFolderList = null;

      try
      {
        var request = new FolderGetDetailsRequest();
        request.id = Convert.ToWS_String(id);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetDetails", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetDetailsResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          folderInfo = Convert.ToInterface_FolderInfoEx(response.folderInfo);
          parentFolderInfo = Convert.ToInterface_FolderInfoEx(response.parentFolderInfo);
          childFolderList = Convert.ToInterface_Array_FolderInfoEx(response.childFolderList);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // Each output is logged separately with its own null flag, so an absent parent can be
          // told apart from a missing folder.
          LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">", "parentFolderInfo", "<FolderInfoEx" + (parentFolderInfo == null ? ", null" : "") + ">", "childFolderList", "<Array, " + (childFolderList == null ? "null" : "Length=" + childFolderList.Length.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Looks up one folder by its id. folderInfo is null unless the call succeeds.
    /// </summary>
    public Interface.ServiceResult FolderGetInfo(string id, out Interface.FolderInfoEx folderInfo)
    {
      LogMethodHeader("FolderGetInfo");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      
      Interface.ServiceResult serviceResult = null;
      folderInfo = null;

      try
      {
        var request = new FolderGetInfoRequest();
        request.id = Convert.ToWS_String(id);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetInfo", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetInfoResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          folderInfo = Convert.ToInterface_FolderInfoEx(response.folderInfo);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Looks up one folder by key instead of by id. The key is passed to the server unchanged.
    /// </summary>
    public Interface.ServiceResult FolderGetInfoByKey(string key, out Interface.FolderInfoEx folderInfo)
    {
      LogMethodHeader("FolderGetInfoByKey");
      LogMethodParams(MethodParametersType.Request, "key", "[" + key + "]");
      
      Interface.ServiceResult serviceResult = null;
      folderInfo = null;

      try
      {
        var request = new FolderGetInfoByKeyRequest();
        request.key = Convert.ToWS_String(key);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetInfoByKey", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetInfoByKeyResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          folderInfo = Convert.ToInterface_FolderInfoEx(response.folderInfo);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Lists the keys of a folder. Only the number of keys is logged, not the keys themselves.
    /// </summary>
    public Interface.ServiceResult FolderGetKeyList(string id, out string[] keyList)
    {
      LogMethodHeader("FolderGetKeyList");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      
      Interface.ServiceResult serviceResult = null;
      keyList = null;

      try
      {
        var request = new FolderGetKeyListRequest();
        request.id = Convert.ToWS_String(id);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetKeyList", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetKeyListResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          keyList = Convert.ToInterface_Array_String(response.keyList);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Finds the folders whose keys match keyPattern. The client sends the pattern unchanged, so
    /// any matching rules are applied on the server.
    /// </summary>
    public Interface.ServiceResult FolderGetListByKeyPattern(string keyPattern, out Interface.FolderInfoEx[] folderInfoList)
    {
      LogMethodHeader("FolderGetListByKeyPattern");
      LogMethodParams(MethodParametersType.Request, "keyPattern", "[" + keyPattern + "]");
      
      Interface.ServiceResult serviceResult = null;
      folderInfoList = null;

      try
      {
        var request = new FolderGetListByKeyPatternRequest();
        request.keyPattern = Convert.ToWS_String(keyPattern);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetListByKeyPattern", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetListByKeyPatternResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          folderInfoList = Convert.ToInterface_Array_FolderInfoEx(response.folderInfoList);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "folderInfoList", "<Array, " + (folderInfoList == null ? "null" : "Length=" + folderInfoList.Length.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Lists the objects contained in a folder. objectList is null on failure, and a successful
    /// call logs only the array length.
    /// </summary>
    public Interface.ServiceResult FolderGetObjects(string id, out Interface.ObjectInfoEx[] objectList)
    {
      LogMethodHeader("FolderGetObjects");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
      
      Interface.ServiceResult serviceResult = null;
      objectList = null;

      try
      {
        var request = new FolderGetObjectsRequest();
        request.id = Convert.ToWS_String(id);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetObjects", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetObjectsResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          objectList = Convert.ToInterface_Array_ObjectInfoEx(response.objectList);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Works like FolderGetObjects but passes maxCount to the server. The value is not checked
    /// here, so zero or a negative number is sent as is.
    /// </summary>
    public Interface.ServiceResult FolderGetSomeObjects(string id, int maxCount, out Interface.ObjectInfoEx[] objectList)
    {
      LogMethodHeader("FolderGetSomeObjects");
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "maxCount", "[" + maxCount.ToString() + "]");
      
      Interface.ServiceResult serviceResult = null;
      objectList = null;

      try
      {
        var request = new FolderGetSomeObjectsRequest();
        request.id = Convert.ToWS_String(id);
        request.maxCount = Convert.ToWS_Int32(maxCount);

        var restRequest = new RestSharp.RestRequest($"/api/FolderGetSomeObjects", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderGetSomeObjectsResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);
        if (serviceResult.Success)
        {
          objectList = Convert.ToInterface_Array_ObjectInfoEx(response.objectList);
        }

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">");
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Imports XML data into the folder. The content and the uuid mapping are sent in the JSON
    /// body. Only their sizes are logged, so large imports do not flood the log.
    /// </summary>
    public Interface.ServiceResult FolderImportDataXml(string id, string vaultName, bool keysIncluded, byte[] xmlContent, Dictionary<string, string> importUuids2Uuids)
    {
      LogMethodHeader("FolderImportDataXml");
      // A null xmlContent or importUuids2Uuids is logged as "null" instead of a length or count,
      // and is still passed on to the request conversion.
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">", "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Count=" + importUuids2Uuids.Count.ToString()) + ">");
      
      Interface.ServiceResult serviceResult = null;

      try
      {
        var request = new FolderImportDataXmlRequest();
        request.id = Convert.ToWS_String(id);
        request.vaultName = Convert.ToWS_String(vaultName);
        request.keysIncluded = Convert.ToWS_Boolean(keysIncluded);
        request.xmlContent = Convert.ToWS_Binary(xmlContent);
        request.importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);

        var restRequest = new RestSharp.RestRequest($"/api/FolderImportDataXml", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderImportDataXmlResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }

    /// <summary>
    /// Sends one part of a multi-part import under uploadId. sequenceNumber is passed to the server
    /// unchanged, and the client does not check ordering or duplicate part numbers.
    /// </summary>
    public Interface.ServiceResult FolderImportDataXmlContentPartContinue(string id, string uploadId, int sequenceNumber, byte[] content)
    {
      LogMethodHeader("FolderImportDataXmlContentPartContinue");
      // Only the length of the part is logged. For example, a 65536-byte part logs "<Array,
      // Length=65536>".
      LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "uploadId", "[" + uploadId + "]", "sequenceNumber", "[" + sequenceNumber.ToString() + "]", "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">");
      
      Interface.ServiceResult serviceResult = null;

      try
      {
        var request = new FolderImportDataXmlContentPartContinueRequest();
        request.id = Convert.ToWS_String(id);
        request.uploadId = Convert.ToWS_String(uploadId);
        request.sequenceNumber = Convert.ToWS_Int32(sequenceNumber);
        request.content = Convert.ToWS_Binary(content);

        var restRequest = new RestSharp.RestRequest($"/api/FolderImportDataXmlContentPartContinue", RestSharp.Method.POST);
        restRequest.AddJsonBody(request);

        var response = client.ExecuteRequest<FolderImportDataXmlContentPartContinueResponse>(restRequest);
        serviceResult = CreateServiceResult(response.serviceResult);

        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response);
        }
      }
      catch (Exception ex)
      {
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }

      return serviceResult;
    }
  }
}
