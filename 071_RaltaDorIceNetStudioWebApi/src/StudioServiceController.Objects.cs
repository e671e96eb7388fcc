/*
 * Exposes operations on development objects and attribute definitions as HTTP POST endpoints. Each
 * one binds a request body, forwards its values to a newly created StudioService, and wraps the
 * outcome in a response that carries a ServiceResult. Every action runs the same sequence: log the
 * header and request values, reject a null body, authenticate and update the ticket, create the
 * service, register context providers, convert inputs to core types, call the service, convert any
 * out values back to web types, and log the result and response. Any exception, including the one
 * for a null body, is caught and turned into a failed ServiceResult rather than escaping, so a
 * response object is returned on every path where building the failed result does not itself
 * throw. Out fields on the response are preset to null or false, so a failed call returns those
 * defaults.
 */
namespace RaltaDor.IceNet.Studio.Web.Api {
  using System;
  using System.ComponentModel.DataAnnotations;
  using System.Linq;
  using System.Web.Http;
  using RaltaDor.IceNet.Sdk.Service;
  using RaltaDor.IceNet.Domain.Development.Service;
  using RaltaDor.IceNet.Web.Rest;

  public partial class StudioServiceController : IceNetApiController {
    
    /// <summary>
    /// Sets the indexed flag of the attribute definition identified by id, and returns only a
    /// ServiceResult. The request is logged before any validation or authentication, so even a
    /// rejected call leaves its values in the log. A null id is concatenated as an empty string and
    /// logs as [].
    /// </summary>
    [HttpPost, Route("api/objAttrDefSetIndexed")]
    public ObjAttrDefSetIndexedResponse objAttrDefSetIndexed([FromBody] ObjAttrDefSetIndexedRequest content) {
      LogMethodHeader("ObjAttrDefSetIndexed");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "indexed", "[" + content.indexed.ToString() + "]");
      }
      else {
        // A null body is only logged here. The rejection is thrown inside the try below, so it is
        // reported through the same failed-result path as every other error.
        LogMessage("ERROR: Request parameters for method [ObjAttrDefSetIndexed] could not be retrieved.");
      }
      // Starts null. The try sets it on success and the catch sets it on any exception, before it
      // is logged and attached to the response.
      ServiceResult serviceResult = null;
      ObjAttrDefSetIndexedResponse response = new ObjAttrDefSetIndexedResponse();
      try {
        
        // This check comes before AuthenticateUserAndUpdateTicket, so a missing body fails with
        // CommonParameterValueIsNull without any authentication attempt. The method name is passed
        // as the exception's argument.
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjAttrDefSetIndexed] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjAttrDefSetIndexed" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        // Conversion runs after authentication and inside the try, so if a converter throws, the
        // caller gets a failed ServiceResult.
        Boolean indexed = Convert_ToCore_Boolean(content.indexed);
        
        // This service call has no out values, so the only sign of success is reaching the
        // passed-result line. Any exception from the service skips that line.
        service.ObjAttrDefSetIndexed(id, indexed);
        
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        // Every exception type is caught, so authentication failures, the null-body check and
        // service errors all return the same failed response shape. The exception is logged under
        // the method name before it is wrapped.
        LogException("ObjAttrDefSetIndexed", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      // Result and response logging sit after the catch, so they run on both success and failure.
      // This action has no response values, so only the response marker is logged.
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response);
      // The result is attached last, after logging, and the response is returned normally even on
      // failure. Callers must inspect serviceResult to learn whether the operation succeeded.
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Changes the object type of the object identified by id to objTypeId, and returns only a
    /// ServiceResult. For example, id abc and objTypeId xyz are logged as [abc] and [xyz] before
    /// anything is checked.
    /// </summary>
    [HttpPost, Route("api/objectChangeObjType")]
    public ObjectChangeObjTypeResponse objectChangeObjType([FromBody] ObjectChangeObjTypeRequest content) {
      LogMethodHeader("ObjectChangeObjType");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "objTypeId", "[" + content.objTypeId + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectChangeObjType] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectChangeObjTypeResponse response = new ObjectChangeObjTypeResponse();
      try {
        
        // This is the same null-body guard as in every action here. It sits inside the try, so it
        // becomes a failed result, and before authentication, so no ticket is touched.
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectChangeObjType] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectChangeObjType" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        String objTypeId = Convert_ToCore_String(content.objTypeId);
        
        // Both identifiers are converted before this call, so the service only receives core-typed
        // values. Whether the target type exists is decided by the service, not here.
        service.ObjectChangeObjType(id, objTypeId);
        
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectChangeObjType", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response);
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Creates an object in folderId with the given name, description and object type. It returns
    /// the service's ObjectInfoEx converted to its web form by Convert_ToWS_ObjectInfoEx.
    /// </summary>
    [HttpPost, Route("api/objectCreate")]
    public ObjectCreateResponse objectCreate([FromBody] ObjectCreateRequest content) {
      LogMethodHeader("ObjectCreate");
      if (content != null) {
        // All four inputs, including the free-text description, are logged in brackets before
        // authentication takes place.
        LogMethodParams(MethodParametersType.Request, "folderId", "[" + content.folderId + "]", "name", "[" + content.name + "]", "description", "[" + content.description + "]", "objTypeId", "[" + content.objTypeId + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectCreate] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectCreateResponse response = new ObjectCreateResponse();
      // Preset to null, so any failure, including the null-body check, returns a response whose
      // objectInfo is null alongside the failed result.
      response.objectInfo = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectCreate" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String folderId = Convert_ToCore_String(content.folderId);
        String name = Convert_ToCore_String(content.name);
        String description = Convert_ToCore_String(content.description);
        String objTypeId = Convert_ToCore_String(content.objTypeId);
        // Receives the created object's info through the service's out parameter. It stays
        // core-typed until it is converted below.
        RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo;
        objectInfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);
        
        service.ObjectCreate(folderId, name, description, objTypeId, out objectInfo);
        
        // Conversion back to the web type happens only after the service has returned. If the
        // service or the conversion throws, response.objectInfo keeps its null preset.
        response.objectInfo = Convert_ToWS_ObjectInfoEx(objectInfo);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectCreate", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // Logs only whether objectInfo is present, not its contents. A populated result logs
      // <ObjectInfoEx> and a missing one logs <ObjectInfoEx, null>, which is also what every
      // failure logs.
      LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (response.objectInfo == null ? ", null" : "") + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Adds a key string to the object identified by id, and returns only a ServiceResult.
    /// objectDeleteKey takes the same id and key pair, objectGetKeyList lists the keys for an id,
    /// and objectGetInfoByKey looks an object up by a key.
    /// </summary>
    [HttpPost, Route("api/objectCreateKey")]
    public ObjectCreateKeyResponse objectCreateKey([FromBody] ObjectCreateKeyRequest content) {
      LogMethodHeader("ObjectCreateKey");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "key", "[" + content.key + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectCreateKey] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectCreateKeyResponse response = new ObjectCreateKeyResponse();
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectCreateKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectCreateKey" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        String key = Convert_ToCore_String(content.key);
        
        // The controller itself does not check for empty or duplicate keys; the service decides
        // how they are handled. Any exception the service throws becomes a failed result.
        service.ObjectCreateKey(id, key);
        
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectCreateKey", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response);
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Removes a key from the object identified by id. It takes the same id and key pair as
    /// objectCreateKey and returns only a ServiceResult.
    /// </summary>
    [HttpPost, Route("api/objectDeleteKey")]
    public ObjectDeleteKeyResponse objectDeleteKey([FromBody] ObjectDeleteKeyRequest content) {
      LogMethodHeader("ObjectDeleteKey");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "key", "[" + content.key + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectDeleteKey] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectDeleteKeyResponse response = new ObjectDeleteKeyResponse();
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectDeleteKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectDeleteKey" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        String key = Convert_ToCore_String(content.key);
        
        // The controller does not check that the key is present on the object. That outcome
        // depends entirely on this service call, and an exception from it becomes a failed result.
        service.ObjectDeleteKey(id, key);
        
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectDeleteKey", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response);
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Destroys the object identified by id. Its only input is that id, logged in brackets, and its
    /// only output is the ServiceResult.
    /// </summary>
    [HttpPost, Route("api/objectDestroy")]
    public ObjectDestroyResponse objectDestroy([FromBody] ObjectDestroyRequest content) {
      LogMethodHeader("ObjectDestroy");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectDestroy] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectDestroyResponse response = new ObjectDestroyResponse();
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectDestroy" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        
        // Runs only after authentication and provider registration have succeeded. An id the
        // service cannot process becomes a failed result rather than an exception reaching the
        // caller.
        service.ObjectDestroy(id);
        
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectDestroy", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response);
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Exports the data of the object identified by id as XML bytes. The bytes are returned in
    /// xmlContent after conversion by Convert_ToWS_Binary.
    /// </summary>
    [HttpPost, Route("api/objectExportDataXml")]
    public ObjectExportDataXmlResponse objectExportDataXml([FromBody] ObjectExportDataXmlRequest content) {
      LogMethodHeader("ObjectExportDataXml");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectExportDataXml] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectExportDataXmlResponse response = new ObjectExportDataXmlResponse();
      // Preset to null, so a failed export returns no content alongside the failed result.
      response.xmlContent = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectExportDataXml] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectExportDataXml" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        // Holds the exported bytes written by the service's out parameter. It starts null.
        Byte[] xmlContent = null;
        
        service.ObjectExportDataXml(id, out xmlContent);
        
        // If the service or the conversion throws, this assignment is skipped and xmlContent stays
        // at its null preset.
        response.xmlContent = Convert_ToWS_Binary(xmlContent);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectExportDataXml", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // Only the length of the converted content is logged, never the bytes. A result of length
      // 2048 logs <Array, Length=2048>, and a null one logs <Array, null>.
      LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (response.xmlContent == null ? "null" : "Length=" + response.xmlContent.Length.ToString()) + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Fetches the ObjectDetail of the object identified by id and returns it converted to its web
    /// type. It follows the same null preset and presence-only logging as objectGetInfo.
    /// </summary>
    [HttpPost, Route("api/objectGetDetails")]
    public ObjectGetDetailsResponse objectGetDetails([FromBody] ObjectGetDetailsRequest content) {
      LogMethodHeader("ObjectGetDetails");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetDetails] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetDetailsResponse response = new ObjectGetDetailsResponse();
      // Preset to null, so a failure at any step returns objectDetail null together with the
      // failed result.
      response.objectDetail = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetDetails] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetDetails" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        RaltaDor.IceNet.Domain.Development.Service.ObjectDetail objectDetail;
        objectDetail = default(RaltaDor.IceNet.Domain.Development.Service.ObjectDetail);
        
        // The detail arrives through an out parameter and is converted only if this call returns
        // without throwing.
        service.ObjectGetDetails(id, out objectDetail);
        
        response.objectDetail = Convert_ToWS_ObjectDetail(objectDetail);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetDetails", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // Logs <ObjectDetail> when a converted detail is present and <ObjectDetail, null> otherwise,
      // never its contents.
      LogMethodParams(MethodParametersType.Response, "objectDetail", "<ObjectDetail" + (response.objectDetail == null ? ", null" : "") + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Looks up an object by id and returns its ObjectInfoEx. It uses the same conversion,
    /// Convert_ToWS_ObjectInfoEx, as objectCreate and objectGetInfoByKey.
    /// </summary>
    [HttpPost, Route("api/objectGetInfo")]
    public ObjectGetInfoResponse objectGetInfo([FromBody] ObjectGetInfoRequest content) {
      LogMethodHeader("ObjectGetInfo");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetInfo] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetInfoResponse response = new ObjectGetInfoResponse();
      // Preset to null, so any failure, including authentication, returns objectInfo null.
      response.objectInfo = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetInfo" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo;
        objectInfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);
        
        service.ObjectGetInfo(id, out objectInfo);
        
        // If the service throws, this conversion never runs and objectInfo stays null.
        response.objectInfo = Convert_ToWS_ObjectInfoEx(objectInfo);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetInfo", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (response.objectInfo == null ? ", null" : "") + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Looks up an object by a key string instead of its id. The request carries only key, and the
    /// result goes through the same ObjectInfoEx conversion as objectGetInfo.
    /// </summary>
    [HttpPost, Route("api/objectGetInfoByKey")]
    public ObjectGetInfoByKeyResponse objectGetInfoByKey([FromBody] ObjectGetInfoByKeyRequest content) {
      LogMethodHeader("ObjectGetInfoByKey");
      if (content != null) {
        // Only the key is logged. For example, key K1 logs as [K1], and a null key logs as [].
        LogMethodParams(MethodParametersType.Request, "key", "[" + content.key + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetInfoByKey] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetInfoByKeyResponse response = new ObjectGetInfoByKeyResponse();
      response.objectInfo = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetInfoByKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetInfoByKey" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String key = Convert_ToCore_String(content.key);
        RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo;
        objectInfo = default(RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);
        
        // How a key with no matching object is handled is left to the service. If it throws, the
        // response has objectInfo null and a failed result.
        service.ObjectGetInfoByKey(key, out objectInfo);
        
        response.objectInfo = Convert_ToWS_ObjectInfoEx(objectInfo);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetInfoByKey", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (response.objectInfo == null ? ", null" : "") + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Returns the keys attached to the object identified by id as a string array, converted by
    /// Convert_ToWS_Array_String.
    /// </summary>
    [HttpPost, Route("api/objectGetKeyList")]
    public ObjectGetKeyListResponse objectGetKeyList([FromBody] ObjectGetKeyListRequest content) {
      LogMethodHeader("ObjectGetKeyList");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetKeyList] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetKeyListResponse response = new ObjectGetKeyListResponse();
      // Preset to null, so a failed call returns no key list rather than an empty one.
      response.keyList = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetKeyList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetKeyList" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        String[] keyList = null;
        
        // The service fills keyList through an out parameter. The local starts null, so the value
        // converted below is whatever the service assigned.
        service.ObjectGetKeyList(id, out keyList);
        
        response.keyList = Convert_ToWS_Array_String(keyList);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetKeyList", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // Logs only the number of keys. Three keys log <Array, Length=3>, while a null list, which
      // includes every failure, logs <Array, null>.
      LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (response.keyList == null ? "null" : "Length=" + response.keyList.Length.ToString()) + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Reports the lock state of the object identified by id as three separate values: a flag, who
    /// holds the lock, and when, the last one carried as a string.
    /// </summary>
    [HttpPost, Route("api/objectGetLock")]
    public ObjectGetLockResponse objectGetLock([FromBody] ObjectGetLockRequest content) {
      LogMethodHeader("ObjectGetLock");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetLock] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetLockResponse response = new ObjectGetLockResponse();
      // These defaults mean a failed call reports isLocked false with a null holder and time.
      // Callers must check serviceResult before treating false as meaning not locked.
      response.isLocked = false;
      response.lockedBy = null;
      response.lockedOn = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetLock] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetLock" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        // These locals receive the service's three out values, and each is converted separately
        // afterwards.
        Boolean isLocked = false;
        String lockedBy = null;
        String lockedOn = null;
        
        service.ObjectGetLock(id, out isLocked, out lockedBy, out lockedOn);
        
        // The fields are overwritten in order. An exception in a later conversion leaves the
        // earlier fields set and the rest at their presets.
        response.isLocked = Convert_ToWS_Boolean(isLocked);
        response.lockedBy = Convert_ToWS_String(lockedBy);
        response.lockedOn = Convert_ToWS_String(lockedOn);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetLock", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // All three values are logged in brackets. For example, a false flag with null holder and
      // time logs isLocked [False], lockedBy [] and lockedOn [].
      LogMethodParams(MethodParametersType.Response, "isLocked", "[" + response.isLocked.ToString() + "]", "lockedBy", "[" + response.lockedBy + "]", "lockedOn", "[" + response.lockedOn + "]");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Returns the policies of the object identified by id as a PolicyInfo array, converted by
    /// Convert_ToWS_Array_PolicyInfo.
    /// </summary>
    [HttpPost, Route("api/objectGetPolicies")]
    public ObjectGetPoliciesResponse objectGetPolicies([FromBody] ObjectGetPoliciesRequest content) {
      LogMethodHeader("ObjectGetPolicies");
      if (content != null) {
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetPolicies] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetPoliciesResponse response = new ObjectGetPoliciesResponse();
      // Preset to null, so a failed call returns no policy array.
      response.policies = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetPolicies] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetPolicies" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policies = null;
        
        service.ObjectGetPolicies(id, out policies);
        
        // Converted only after the service has returned. If it throws, policies stays at its null
        // preset.
        response.policies = Convert_ToWS_Array_PolicyInfo(policies);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetPolicies", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // As with the other array outputs, only the length is logged, as <Array, Length=n>, or
      // <Array, null> when no array is present.
      LogMethodParams(MethodParametersType.Response, "policies", "<Array, " + (response.policies == null ? "null" : "Length=" + response.policies.Length.ToString()) + ">");
      response.serviceResult = serviceResult;
      return response;
    }
    
    /// <summary>
    /// Lists the relationships of the object identified by id, filtered by relTypeId and
    /// relDirection, and returns them as a RelationshipInfo array.
    /// </summary>
    [HttpPost, Route("api/objectGetRelationships")]
    public ObjectGetRelationshipsResponse objectGetRelationships([FromBody] ObjectGetRelationshipsRequest content) {
      LogMethodHeader("ObjectGetRelationships");
      if (content != null) {
        // relDirection is logged through ToString before conversion, so the log shows the web-side
        // value rather than the converted core value.
        LogMethodParams(MethodParametersType.Request, "id", "[" + content.id + "]", "relTypeId", "[" + content.relTypeId + "]", "relDirection", "[" + content.relDirection.ToString() + "]");
      }
      else {
        LogMessage("ERROR: Request parameters for method [ObjectGetRelationships] could not be retrieved.");
      }
      ServiceResult serviceResult = null;
      ObjectGetRelationshipsResponse response = new ObjectGetRelationshipsResponse();
      response.relationshipInfoList = null;
      try {
        
        if (content == null) {
          throw new IceNetServiceException("Request parameters for method [ObjectGetRelationships] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetRelationships" });
        }
        
        // Authenticate user before performing any actions
        AuthenticateUserAndUpdateTicket();
        
        // Create service instance
        StudioService service = ServiceFactory.CreateService<StudioService>();
        
        // Register any providers of context services (for example Server Configuration)
        RegisterProviders(service);
        
        // Convert method parameters from Web Service types to Core types
        String id = Convert_ToCore_String(content.id);
        String relTypeId = Convert_ToCore_String(content.relTypeId);
        // The direction is mapped to the core RelDirection type by its own converter, while both
        // identifiers go through Convert_ToCore_String.
        RaltaDor.IceNet.Domain.Development.Service.RelDirection relDirection = Convert_ToCore_RelDirection(content.relDirection);
        RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] relationshipInfoList = null;
        
        // All three filters are passed through unchanged. How an empty relTypeId is interpreted is
        // decided by the service, not by this controller.
        service.ObjectGetRelationships(id, relTypeId, relDirection, out relationshipInfoList);
        
        response.relationshipInfoList = Convert_ToWS_Array_RelationshipInfo(relationshipInfoList);
        serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
      }
      catch (Exception e) {
        LogException("ObjectGetRelationships", e);
        serviceResult = ServiceResultBuilder.CreateServiceResultFailed(e);
      }
      LogServiceResult(serviceResult);
      // Logs only the number of relationships found, for example <Array, Length=0> for an empty
      // result and <Array, null> on failure.
      LogMethodParams(MethodParametersType.Response, "relationshipInfoList", "<Array, " + (response.relationshipInfoList == null ? "null" : "Length=" + response.relationshipInfoList.Length.ToString()) + ">");
      response.serviceResult = serviceResult;
      return response;
    }
  }
}
