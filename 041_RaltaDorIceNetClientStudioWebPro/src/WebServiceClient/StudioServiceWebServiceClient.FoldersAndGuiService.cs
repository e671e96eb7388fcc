/*
 * Client-side wrappers that forward folder, XML import, GUI synchronisation and number-range
 * requests to the generated StudioWebService proxy held in m_pProxy. They translate values between
 * interface types and proxy types in both directions. Every method runs the same sequence: log the
 * method name and request values, clear its out parameters, convert the inputs with the Convert
 * helpers, call the proxy, convert the outputs only when the proxy reports success, then build and
 * log a ServiceResult. The authentication ticket in m_authenticationTicket is shared by all these
 * calls: each call sends the current ticket, and the proxy writes the ticket it gets back into
 * that same field for the next call. An exception raised inside the try block becomes a failed
 * ServiceResult logged as Technical and does not reach the caller, while failures reported by the
 * service are logged as Service.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Services;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
  public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
  {
    /// <summary>
    /// FolderGetListByKeyPattern
    /// </summary>
    public ServiceResult FolderGetListByKeyPattern(string keyPattern, out FolderInfoEx[] folderInfoList)
    {
      // The header and request logging sit outside the try block, so an exception thrown while
      // logging reaches the caller instead of becoming a failed ServiceResult.
      LogMethodHeader("FolderGetListByKeyPattern");
      // String arguments are logged inside brackets. Concatenating null in C# yields an empty
      // string, so a null keyPattern and an empty keyPattern both log as [] and the log cannot
      // tell them apart.
      LogMethodParams(MethodParametersType.Request, new string[]{"keyPattern", "["+keyPattern+"]"});

      ServiceResult serviceResult = null;
      // The out parameter is set to null before the try. Every exit path, including a caught
      // exception or a failed service call, therefore leaves it assigned and null unless the
      // success branch below replaces it.
      folderInfoList = null;

      try
      {
        // Inputs are translated into the proxy's representation before the call. If a conversion
        // throws, the catch below reports a Technical failure and the service is never contacted.
        string _keyPattern = Convert.ToWS_String(keyPattern);

        StudioWebService.FolderInfoEx[] _folderInfoList = null;
        // The ticket field is both sent and received: its current value is read as an argument,
        // and the proxy's out parameter writes the returned ticket back into the same field, so
        // the next method called on this client sends the newer ticket.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderGetListByKeyPattern(this.m_authenticationTicket, _keyPattern, out _folderInfoList, out this.m_authenticationTicket);
        // The list is converted only when the proxy reports success. On a failure reported by the
        // service, folderInfoList stays null and never holds partial data.
        if (wsResult.Success)
        {
          folderInfoList = Convert.ToInterface_Array_FolderInfoEx(_folderInfoList);
        }
        // CreateServiceResult maps the proxy's result onto the interface ServiceResult.
        // FailedServiceResultType.Service labels failures reported by the service, and the
        // Technical label below marks exceptions.
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // Responses are logged by shape only. A returned array of 4 folders logs <Array,
          // Length=4>, and a null array logs <Array, null>; element contents never reach the log.
          LogMethodParams(MethodParametersType.Response, new string[]{"folderInfoList", "<Array, "+(folderInfoList == null ? "null"  : "Length="+folderInfoList.Length)+">"});
        }
      }
      catch (Exception ex)
      {
        // Every exception type is caught here, including network and SOAP errors raised by the
        // proxy. Once inside the try, the caller receives a ServiceResult, not an exception.
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }
      return serviceResult;
    }

    /// <summary>
    /// FolderGetObjects
    /// </summary>
    public ServiceResult FolderGetObjects(string id, out ObjectInfoEx[] objectList)
    {
      LogMethodHeader("FolderGetObjects");
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]"});

      ServiceResult serviceResult = null;
      // objectList stays null unless the service succeeds and its returned list converts without
      // throwing.
      objectList = null;

      try
      {
        string _id = Convert.ToWS_String(id);

        StudioWebService.ObjectInfoEx[] _objectList = null;
        // This is the same ticket exchange as in every other call: the ticket read here is
        // replaced by the one the service returns.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderGetObjects(this.m_authenticationTicket, _id, out _objectList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          objectList = Convert.ToInterface_Array_ObjectInfoEx(_objectList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // Only the length of the returned object array is written, so a large folder does not
          // flood the log.
          LogMethodParams(MethodParametersType.Response, new string[]{"objectList", "<Array, "+(objectList == null ? "null"  : "Length="+objectList.Length)+">"});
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
    /// FolderGetSomeObjects
    /// </summary>
    public ServiceResult FolderGetSomeObjects(string id, int maxCount, out ObjectInfoEx[] objectList)
    {
      LogMethodHeader("FolderGetSomeObjects");
      // maxCount is logged through ToString, so a value of 50 logs as [50]. No range check happens
      // in this method: zero or negative values go to the service unchanged.
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]", "maxCount", "["+maxCount.ToString()+"]"});

      ServiceResult serviceResult = null;
      objectList = null;

      try
      {
        string _id = Convert.ToWS_String(id);
        // maxCount passes through its own Convert helper, like the other inputs, before it is
        // handed to the proxy.
        int _maxCount = Convert.ToWS_Int32(maxCount);

        StudioWebService.ObjectInfoEx[] _objectList = null;
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderGetSomeObjects(this.m_authenticationTicket, _id, _maxCount, out _objectList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // The objects are converted only on proxy success, so a failed call leaves objectList
          // null.
          objectList = Convert.ToInterface_Array_ObjectInfoEx(_objectList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{"objectList", "<Array, "+(objectList == null ? "null"  : "Length="+objectList.Length)+">"});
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
    /// FolderImportDataXml
    /// </summary>
    public ServiceResult FolderImportDataXml(string id, string vaultName, bool keysIncluded, byte[] xmlContent, Dictionary<string, string> importUuids2Uuids)
    {
      LogMethodHeader("FolderImportDataXml");
      // The XML payload and the UUID map are logged only by size. A 2048-byte payload logs <Array,
      // Length=2048>, and a map with 3 entries logs <Dictionary, Count=3>, which keeps file
      // content out of the log.
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]", "vaultName", "["+vaultName+"]", "keysIncluded", "["+keysIncluded.ToString()+"]", "xmlContent", "<Array, "+(xmlContent == null ? "null"  : "Length="+xmlContent.Length)+">", "importUuids2Uuids", "<Dictionary, "+(importUuids2Uuids == null ? "null"  : "Count="+importUuids2Uuids.Count)+">"});

      ServiceResult serviceResult = null;

      try
      {
        string _id = Convert.ToWS_String(id);
        string _vaultName = Convert.ToWS_String(vaultName);
        bool _keysIncluded = Convert.ToWS_Boolean(keysIncluded);
        byte[] _xmlContent = Convert.ToWS_Array_Byte(xmlContent);
        // The proxy takes the UUID map as an array of string pairs, not as a Dictionary, so the
        // map is flattened before the call.
        StudioWebService.KeyValuePair_String_String[] _importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);

        // This call returns nothing except the refreshed ticket and the result, so no out data
        // needs converting afterwards.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderImportDataXml(this.m_authenticationTicket, _id, _vaultName, _keysIncluded, _xmlContent, _importUuids2Uuids, out this.m_authenticationTicket);
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // On success the response log carries an empty parameter list. It records only that the
          // call completed.
          LogMethodParams(MethodParametersType.Response, new string[]{});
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
    /// FolderImportDataXmlContentPartContinue
    /// </summary>
    public ServiceResult FolderImportDataXmlContentPartContinue(string id, string uploadId, int sequenceNumber, byte[] content)
    {
      LogMethodHeader("FolderImportDataXmlContentPartContinue");
      // The content chunk is logged only by its length, while the upload id and the sequence
      // number are logged as values.
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]", "uploadId", "["+uploadId+"]", "sequenceNumber", "["+sequenceNumber.ToString()+"]", "content", "<Array, "+(content == null ? "null"  : "Length="+content.Length)+">"});

      ServiceResult serviceResult = null;

      try
      {
        string _id = Convert.ToWS_String(id);
        string _uploadId = Convert.ToWS_String(uploadId);
        // sequenceNumber is forwarded as given. This client keeps no record of which parts were
        // sent, so ordering, gaps and repeats are left to the caller and the service.
        int _sequenceNumber = Convert.ToWS_Int32(sequenceNumber);
        byte[] _content = Convert.ToWS_Array_Byte(content);

        // The uploadId passed here is the kind of value that FolderImportDataXmlContentPartStart
        // returns through its out parameter.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderImportDataXmlContentPartContinue(this.m_authenticationTicket, _id, _uploadId, _sequenceNumber, _content, out this.m_authenticationTicket);
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{});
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
    /// FolderImportDataXmlContentPartFinish
    /// </summary>
    public ServiceResult FolderImportDataXmlContentPartFinish(string id, string vaultName, bool keysIncluded, string uploadId, int numberOfParts, Dictionary<string, string> importUuids2Uuids)
    {
      LogMethodHeader("FolderImportDataXmlContentPartFinish");
      // Scalars and strings are logged in brackets, while the UUID map is logged only by its entry
      // count.
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]", "vaultName", "["+vaultName+"]", "keysIncluded", "["+keysIncluded.ToString()+"]", "uploadId", "["+uploadId+"]", "numberOfParts", "["+numberOfParts.ToString()+"]", "importUuids2Uuids", "<Dictionary, "+(importUuids2Uuids == null ? "null"  : "Count="+importUuids2Uuids.Count)+">"});

      ServiceResult serviceResult = null;

      try
      {
        string _id = Convert.ToWS_String(id);
        string _vaultName = Convert.ToWS_String(vaultName);
        bool _keysIncluded = Convert.ToWS_Boolean(keysIncluded);
        string _uploadId = Convert.ToWS_String(uploadId);
        // numberOfParts is not compared with anything this client has counted. The service
        // receives whatever the caller supplies, and any mismatch comes back as a failed result.
        int _numberOfParts = Convert.ToWS_Int32(numberOfParts);
        // The dictionary is flattened into key-value pairs in the same way as in
        // FolderImportDataXml.
        StudioWebService.KeyValuePair_String_String[] _importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);

        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderImportDataXmlContentPartFinish(this.m_authenticationTicket, _id, _vaultName, _keysIncluded, _uploadId, _numberOfParts, _importUuids2Uuids, out this.m_authenticationTicket);
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{});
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
    /// FolderImportDataXmlContentPartStart
    /// </summary>
    public ServiceResult FolderImportDataXmlContentPartStart(string id, out string uploadId)
    {
      LogMethodHeader("FolderImportDataXmlContentPartStart");
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]"});

      ServiceResult serviceResult = null;
      // uploadId is set to null before the try, so a failed or faulted start leaves the caller
      // with no id to pass to the later part calls.
      uploadId = null;

      try
      {
        string _id = Convert.ToWS_String(id);

        string _uploadId = null;
        // Only the folder id goes out. The service hands back the upload id through the proxy's
        // out parameter, alongside the refreshed ticket.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderImportDataXmlContentPartStart(this.m_authenticationTicket, _id, out _uploadId, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // This uploadId is the value that FolderImportDataXmlContentPartContinue and
          // FolderImportDataXmlContentPartFinish take as their uploadId argument.
          uploadId = Convert.ToInterface_String(_uploadId);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // The upload id is logged in full because it is a short string, not bulk data.
          LogMethodParams(MethodParametersType.Response, new string[]{"uploadId", "["+uploadId+"]"});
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
    /// FolderMoveTo
    /// </summary>
    public ServiceResult FolderMoveTo(string id, string parentFolderId)
    {
      LogMethodHeader("FolderMoveTo");
      LogMethodParams(MethodParametersType.Request, new string[]{"id", "["+id+"]", "parentFolderId", "["+parentFolderId+"]"});

      ServiceResult serviceResult = null;

      try
      {
        string _id = Convert.ToWS_String(id);
        // Both ids are converted separately. This method does not check that parentFolderId
        // differs from id, and any such rule is left to the service.
        string _parentFolderId = Convert.ToWS_String(parentFolderId);

        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderMoveTo(this.m_authenticationTicket, _id, _parentFolderId, out this.m_authenticationTicket);
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{});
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
    /// FolderUpdate
    /// </summary>
    public ServiceResult FolderUpdate(FolderInfoEx folderInfo)
    {
      LogMethodHeader("FolderUpdate");
      // Only the presence of folderInfo is logged: <FolderInfoEx> when an object is given and
      // <FolderInfoEx, null> when it is null. None of its fields are written.
      LogMethodParams(MethodParametersType.Request, new string[]{"folderInfo", "<FolderInfoEx"+(folderInfo == null ? ", null"  : "")+">"});

      ServiceResult serviceResult = null;

      try
      {
        // The whole interface object is mapped to the proxy's FolderInfoEx. How a null folderInfo
        // is handled depends on ToWS_FolderInfoEx, and any exception it throws is caught below.
        StudioWebService.FolderInfoEx _folderInfo = Convert.ToWS_FolderInfoEx(folderInfo);

        StudioWebService.ServiceResult wsResult = this.m_pProxy.FolderUpdate(this.m_authenticationTicket, _folderInfo, out this.m_authenticationTicket);
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{});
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
    /// GuiServiceGetRelationships
    /// </summary>
    public ServiceResult GuiServiceGetRelationships(string[] objectIdList, string[] relationshipIdList, out RelationshipInfo[] relationshipList)
    {
      LogMethodHeader("GuiServiceGetRelationships");
      // Both id lists are logged only by length, for example <Array, Length=10> for ten object
      // ids.
      LogMethodParams(MethodParametersType.Request, new string[]{"objectIdList", "<Array, "+(objectIdList == null ? "null"  : "Length="+objectIdList.Length)+">", "relationshipIdList", "<Array, "+(relationshipIdList == null ? "null"  : "Length="+relationshipIdList.Length)+">"});

      ServiceResult serviceResult = null;
      relationshipList = null;

      try
      {
        // Each id array goes through ToWS_Array_String before the call, even though the element
        // type is string on both sides.
        string[] _objectIdList = Convert.ToWS_Array_String(objectIdList);
        string[] _relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);

        StudioWebService.RelationshipInfo[] _relationshipList = null;
        StudioWebService.ServiceResult wsResult = this.m_pProxy.GuiServiceGetRelationships(this.m_authenticationTicket, _objectIdList, _relationshipIdList, out _relationshipList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // The relationships are converted only on proxy success; otherwise relationshipList
          // stays null.
          relationshipList = Convert.ToInterface_Array_RelationshipInfo(_relationshipList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{"relationshipList", "<Array, "+(relationshipList == null ? "null"  : "Length="+relationshipList.Length)+">"});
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
    /// GuiServiceSyncData
    /// </summary>
    public ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList, out string[] deletedObjectList, out string[] deletedRelationshipList, out ObjectInfoEx[] objectList, out RelationshipInfo[] relationshipList)
    {
      LogMethodHeader("GuiServiceSyncData");
      LogMethodParams(MethodParametersType.Request, new string[]{"guiObjectList", "<Array, "+(guiObjectList == null ? "null"  : "Length="+guiObjectList.Length)+">", "guiRelationshipList", "<Array, "+(guiRelationshipList == null ? "null"  : "Length="+guiRelationshipList.Length)+">"});

      ServiceResult serviceResult = null;
      // All four outputs are cleared first, so none of them keeps an earlier value when the call
      // fails or throws.
      deletedObjectList = null;
      deletedRelationshipList = null;
      objectList = null;
      relationshipList = null;

      try
      {
        string[] _guiObjectList = Convert.ToWS_Array_String(guiObjectList);
        string[] _guiRelationshipList = Convert.ToWS_Array_String(guiRelationshipList);

        string[] _deletedObjectList = null;
        string[] _deletedRelationshipList = null;
        StudioWebService.ObjectInfoEx[] _objectList = null;
        StudioWebService.RelationshipInfo[] _relationshipList = null;
        // Each out parameter of the proxy fills its own local, and the locals are converted only
        // afterwards.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.GuiServiceSyncData(this.m_authenticationTicket, _guiObjectList, _guiRelationshipList, out _deletedObjectList, out _deletedRelationshipList, out _objectList, out _relationshipList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // The four conversions run in order. If a later one throws, the outputs already assigned
          // keep their converted values, while the caught exception makes the returned result a
          // failure.
          deletedObjectList = Convert.ToInterface_Array_String(_deletedObjectList);
          deletedRelationshipList = Convert.ToInterface_Array_String(_deletedRelationshipList);
          objectList = Convert.ToInterface_Array_ObjectInfoEx(_objectList);
          relationshipList = Convert.ToInterface_Array_RelationshipInfo(_relationshipList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          // All four outputs are logged by length in one entry, so one line shows how many objects
          // and relationships were deleted or returned.
          LogMethodParams(MethodParametersType.Response, new string[]{"deletedObjectList", "<Array, "+(deletedObjectList == null ? "null"  : "Length="+deletedObjectList.Length)+">", "deletedRelationshipList", "<Array, "+(deletedRelationshipList == null ? "null"  : "Length="+deletedRelationshipList.Length)+">", "objectList", "<Array, "+(objectList == null ? "null"  : "Length="+objectList.Length)+">", "relationshipList", "<Array, "+(relationshipList == null ? "null"  : "Length="+relationshipList.Length)+">"});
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
    /// GuiServiceSyncModel
    /// </summary>
    public ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, SyncMode syncMode, out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out ObjTypeDetails[] objectTypeList, out RelTypeDetails[] relationshipTypeList)
    {
      LogMethodHeader("GuiServiceSyncModel");
      // syncMode is logged by its enum member name through ToString, while the three name lists
      // are logged only by length.
      LogMethodParams(MethodParametersType.Request, new string[]{"guiObjectTypeNameList", "<Array, "+(guiObjectTypeNameList == null ? "null"  : "Length="+guiObjectTypeNameList.Length)+">", "guiRelationshipTypeNameList", "<Array, "+(guiRelationshipTypeNameList == null ? "null"  : "Length="+guiRelationshipTypeNameList.Length)+">", "guiPackageNameList", "<Array, "+(guiPackageNameList == null ? "null"  : "Length="+guiPackageNameList.Length)+">", "syncMode", "["+syncMode.ToString()+"]"});

      ServiceResult serviceResult = null;
      deletedObjectTypeNameList = null;
      deletedRelationshipTypeNameList = null;
      deletedPackageNameList = null;
      objectTypeList = null;
      relationshipTypeList = null;

      try
      {
        string[] _guiObjectTypeNameList = Convert.ToWS_Array_String(guiObjectTypeNameList);
        string[] _guiRelationshipTypeNameList = Convert.ToWS_Array_String(guiRelationshipTypeNameList);
        string[] _guiPackageNameList = Convert.ToWS_Array_String(guiPackageNameList);
        // The interface SyncMode and the proxy's SyncMode are separate types, so the mode is
        // mapped through its own helper before the call.
        StudioWebService.SyncMode _syncMode = Convert.ToWS_SyncMode(syncMode);

        string[] _deletedObjectTypeNameList = null;
        string[] _deletedRelationshipTypeNameList = null;
        string[] _deletedPackageNameList = null;
        StudioWebService.ObjTypeDetails[] _objectTypeList = null;
        StudioWebService.RelTypeDetails[] _relationshipTypeList = null;
        // The three name lists and the mode go out, and five result arrays plus the refreshed
        // ticket come back through out parameters.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.GuiServiceSyncModel(this.m_authenticationTicket, _guiObjectTypeNameList, _guiRelationshipTypeNameList, _guiPackageNameList, _syncMode, out _deletedObjectTypeNameList, out _deletedRelationshipTypeNameList, out _deletedPackageNameList, out _objectTypeList, out _relationshipTypeList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // As in GuiServiceSyncData, the conversions run one after another, so an exception part
          // way through leaves the earlier outputs assigned.
          deletedObjectTypeNameList = Convert.ToInterface_Array_String(_deletedObjectTypeNameList);
          deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(_deletedRelationshipTypeNameList);
          deletedPackageNameList = Convert.ToInterface_Array_String(_deletedPackageNameList);
          objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(_objectTypeList);
          relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(_relationshipTypeList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{"deletedObjectTypeNameList", "<Array, "+(deletedObjectTypeNameList == null ? "null"  : "Length="+deletedObjectTypeNameList.Length)+">", "deletedRelationshipTypeNameList", "<Array, "+(deletedRelationshipTypeNameList == null ? "null"  : "Length="+deletedRelationshipTypeNameList.Length)+">", "deletedPackageNameList", "<Array, "+(deletedPackageNameList == null ? "null"  : "Length="+deletedPackageNameList.Length)+">", "objectTypeList", "<Array, "+(objectTypeList == null ? "null"  : "Length="+objectTypeList.Length)+">", "relationshipTypeList", "<Array, "+(relationshipTypeList == null ? "null"  : "Length="+relationshipTypeList.Length)+">"});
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
    /// GuiServiceSyncObjectsAndRelationships
    /// </summary>
    public ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList, out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
    {
      LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
      LogMethodParams(MethodParametersType.Request, new string[]{"objectIdList", "<Array, "+(objectIdList == null ? "null"  : "Length="+objectIdList.Length)+">", "relationshipIdList", "<Array, "+(relationshipIdList == null ? "null"  : "Length="+relationshipIdList.Length)+">"});

      ServiceResult serviceResult = null;
      deletedObjectIdList = null;
      deletedRelationshipIdList = null;

      try
      {
        string[] _objectIdList = Convert.ToWS_Array_String(objectIdList);
        string[] _relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);

        string[] _deletedObjectIdList = null;
        string[] _deletedRelationshipIdList = null;
        // Only the id lists and the ticket are sent. The service answers with the ids that are
        // reported as deleted.
        StudioWebService.ServiceResult wsResult = this.m_pProxy.GuiServiceSyncObjectsAndRelationships(this.m_authenticationTicket, _objectIdList, _relationshipIdList, out _deletedObjectIdList, out _deletedRelationshipIdList, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // The deleted-id lists are converted only on proxy success and stay null otherwise.
          deletedObjectIdList = Convert.ToInterface_Array_String(_deletedObjectIdList);
          deletedRelationshipIdList = Convert.ToInterface_Array_String(_deletedRelationshipIdList);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{"deletedObjectIdList", "<Array, "+(deletedObjectIdList == null ? "null"  : "Length="+deletedObjectIdList.Length)+">", "deletedRelationshipIdList", "<Array, "+(deletedRelationshipIdList == null ? "null"  : "Length="+deletedRelationshipIdList.Length)+">"});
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
    /// NumberRangeCreate
    /// </summary>
    public ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
    {
      LogMethodHeader("NumberRangeCreate");
      // The long bounds are logged with ToString, so a minValue of 1 and a maxValue of 999999 log
      // as [1] and [999999].
      LogMethodParams(MethodParametersType.Request, new string[]{"name", "["+name+"]", "displayName", "["+displayName+"]", "description", "["+description+"]", "minValue", "["+minValue.ToString()+"]", "maxValue", "["+maxValue.ToString()+"]"});

      ServiceResult serviceResult = null;
      id = null;

      try
      {
        string _name = Convert.ToWS_String(name);
        string _displayName = Convert.ToWS_String(displayName);
        string _description = Convert.ToWS_String(description);
        long _minValue = Convert.ToWS_Int64(minValue);
        // No check is made here that minValue does not exceed maxValue. Both bounds are forwarded
        // as given, and any rejection comes back from the service as a failed result.
        long _maxValue = Convert.ToWS_Int64(maxValue);

        string _id = null;
        StudioWebService.ServiceResult wsResult = this.m_pProxy.NumberRangeCreate(this.m_authenticationTicket, _name, _displayName, _description, _minValue, _maxValue, out _id, out this.m_authenticationTicket);
        if (wsResult.Success)
        {
          // id receives the identifier returned by the service only on success. Otherwise it stays
          // null, as set before the try.
          id = Convert.ToInterface_String(_id);
        }
        serviceResult = CreateServiceResult(wsResult);
        LogServiceResult(serviceResult, FailedServiceResultType.Service);
        if (serviceResult.Success)
        {
          LogMethodParams(MethodParametersType.Response, new string[]{"id", "["+id+"]"});
        }
      }
      catch (Exception ex)
      {
        // An exception here leaves id null, because the success branch above was never reached.
        serviceResult = CreateServiceResultFailed(ex);
        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
      }
      return serviceResult;
    }

  }
}
