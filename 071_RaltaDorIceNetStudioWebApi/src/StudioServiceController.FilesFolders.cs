/*
 * Exposes the studio service's file-content and folder operations as HTTP POST endpoints, each
 * returning a response object whose serviceResult reports success or failure instead of raising an
 * HTTP error. Every endpoint runs the same sequence: log the method header and request fields,
 * reject a missing body by throwing inside the try block, authenticate and refresh the ticket,
 * create a fresh StudioService through ServiceFactory, register providers on it, convert the web
 * fields to core types, call the matching service method with out parameters, and convert the
 * outputs back. Any exception is logged and turned into a failed ServiceResult, and the response
 * fields are logged on both paths. fileWriteContentPartStart hands out an uploadId and a
 * correlationId, and the Continue and Complete endpoints take those same two values along with
 * folderId. fileWriteVersion also takes an uploadId.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain;
using System.Web.Http;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using return_FileWriteVersion_T = RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo;
using return_FolderGetDetails_parentInfo_T = RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx;
using return_FolderGetDetails_folderInfo_T = RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx;
using return_FolderGetDetails_childFolders_T = RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx;

namespace RaltaDor.IceNet.Studio.Web.Api {
public partial class StudioServiceController : RaltaDor.IceNet.Web.Rest.IceNetApiController {

  /// <summary>
  /// POST-only route. The whole request arrives as one JSON body bound to content, and a body that
  /// is missing or cannot be bound gives null.
  /// </summary>
  [HttpPost]
  [Route("api/fileGetIceVaultUrlRead")]
  public FileGetIceVaultUrlReadResponse fileGetIceVaultUrlRead([FromBody] FileGetIceVaultUrlReadRequest content){

    // The header is logged before any check, so even a rejected call leaves a trace naming the
    // method.
    LogMethodHeader("FileGetIceVaultUrlRead");
    // Request fields are logged only when the body was bound. Dereferencing a null content here
    // would throw outside the try block and bypass the failed-result path.
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "version", "["+content.version+"]",
        "clientUrl", "["+content.clientUrl+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileGetIceVaultUrlRead] could not be retrieved.");
    }

    // Stays null until the try or catch assigns it. Both branches end by assigning it, so it is
    // set by the time it is logged and returned.
    ServiceResult serviceResult = null;
    FileGetIceVaultUrlReadResponse response = new FileGetIceVaultUrlReadResponse();
    // Set to null up front so a failed call returns an empty url rather than a partial value.
    response.url = null;
    try{
      // The null check throws inside the try instead of returning early, so a missing body goes
      // through the same catch, logging and failed-result building as any service error, carrying
      // CommonParameterValueIsNull and the method name.
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileGetIceVaultUrlRead] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileGetIceVaultUrlRead"});
      }
      // Authentication runs before the service is created. If it throws, no service call happens
      // and the caller gets a failed result.
      AuthenticateUserAndUpdateTicket();
      // A new service instance is built for each request, so nothing on it carries over between
      // calls.
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      // Providers must be registered on the new instance before any of its methods are called
      // below.
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      Int64 version = Convert_ToCore_Int64(content.version);
      // clientUrl is passed straight to the service as a flag. The choice between URL kinds
      // happens inside the service, not here.
      Boolean clientUrl = Convert_ToCore_Boolean(content.clientUrl);
      String url;
      // The service fills url through an out parameter. If it throws, url is never copied into the
      // response and the null set above remains.
      service.FileGetIceVaultUrlRead(id, version, clientUrl, out url);
      response.url = Convert_ToWS_String(url);
      // Reached only when every conversion and the service call finished without throwing.
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      // The exception is logged under the method name and then wrapped, so the client receives its
      // details in serviceResult rather than as an HTTP fault.
      LogException("FileGetIceVaultUrlRead", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    // Runs after the try/catch, so the outcome is logged for success and failure alike.
    LogServiceResult(serviceResult);
    // Response fields are logged even after a failure, in which case they show the defaults
    // assigned before the try.
    LogMethodParams(MethodParametersType.Response, new string[] { "url", "["+response.url+"]" });

    // The result is attached last, just before returning, so it reflects whichever branch ran.
    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileReadContent")]
  public FileReadContentResponse fileReadContent([FromBody] FileReadContentRequest content){

    LogMethodHeader("FileReadContent");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileReadContent] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FileReadContentResponse response = new FileReadContentResponse();
    // Null default, so a failed read returns no bytes.
    response.content = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileReadContent] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileReadContent"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      // The trailing underscore avoids a clash with the request parameter, which is also called
      // content.
      Byte[] content_;
      service.FileReadContent(id, out content_);
      // The byte array is converted for the web response; the service decides what the bytes are.
      response.content = Convert_ToWS_Binary(content_);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileReadContent", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // Only the array length is logged, not the bytes. A 2048-byte result logs as "<Array,
    // Length=2048>", and a failed call logs "<Array, null>".
    LogMethodParams(MethodParametersType.Response, new string[] { "content", "<Array, "+(response.content==null ? "null" : ("Length="+response.content.Length))+">" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileReadContentPart")]
  public FileReadContentPartResponse fileReadContentPart([FromBody] FileReadContentPartRequest content){

    LogMethodHeader("FileReadContentPart");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "version", "["+content.version+"]",
        "partOffset", "["+content.partOffset+"]",
        "partSize", "["+content.partSize+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileReadContentPart] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FileReadContentPartResponse response = new FileReadContentPartResponse();
    // Zero and null defaults mean a failed part read reports a total size of 0 and no part bytes.
    response.totalContentSize = 0;
    response.partContent = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileReadContentPart] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileReadContentPart"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      Int64 version = Convert_ToCore_Int64(content.version);
      // The offset is 64-bit while the requested part size is 32-bit, so one call can reach far
      // into the content but returns at most an Int32-sized chunk.
      Int64 partOffset = Convert_ToCore_Int64(content.partOffset);
      Int32 partSize = Convert_ToCore_Int32(content.partSize);
      // The total size comes back as Int32, narrower than the Int64 offset the request accepts.
      Int32 totalContentSize;
      Byte[] partContent;
      // One call returns both the total size and the requested slice, so a client can learn the
      // size from its first read and use it to plan later offsets.
      service.FileReadContentPart(id, version, partOffset, partSize, out totalContentSize, out partContent);
      response.totalContentSize = Convert_ToWS_Int32(totalContentSize);
      response.partContent = Convert_ToWS_Binary(partContent);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileReadContentPart", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // The total size is logged by value and the part only by length. For example, a 4096-byte part
    // of a 10000-byte total logs "[10000]" and "<Array, Length=4096>".
    LogMethodParams(MethodParametersType.Response, new string[] { "totalContentSize", "["+response.totalContentSize+"]", "partContent", "<Array, "+(response.partContent==null ? "null" : ("Length="+response.partContent.Length))+">" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileWriteContentPartComplete")]
  public FileWriteContentPartCompleteResponse fileWriteContentPartComplete([FromBody] FileWriteContentPartCompleteRequest content){

    LogMethodHeader("FileWriteContentPartComplete");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "folderId", "["+content.folderId+"]",
        "uploadId", "["+content.uploadId+"]",
        "correlationId", "["+content.correlationId+"]",
        "partCount", "["+content.partCount+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileWriteContentPartComplete] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    // This response has no data fields; it carries only serviceResult.
    FileWriteContentPartCompleteResponse response = new FileWriteContentPartCompleteResponse();
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileWriteContentPartComplete] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileWriteContentPartComplete"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String folderId = Convert_ToCore_String(content.folderId);
      String uploadId = Convert_ToCore_String(content.uploadId);
      String correlationId = Convert_ToCore_String(content.correlationId);
      // partCount is passed through unchanged. Any check of it against the parts sent earlier
      // happens in the service.
      Int32 partCount = Convert_ToCore_Int32(content.partCount);
      // Takes the same folderId, uploadId and correlationId that Continue receives, which ties
      // this call to those earlier part writes.
      service.FileWriteContentPartComplete(folderId, uploadId, correlationId, partCount);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileWriteContentPartComplete", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // An empty array is passed because nothing is returned, so only the result line carries
    // information.
    LogMethodParams(MethodParametersType.Response, new string[] {  });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileWriteContentPartContinue")]
  public FileWriteContentPartContinueResponse fileWriteContentPartContinue([FromBody] FileWriteContentPartContinueRequest content){

    LogMethodHeader("FileWriteContentPartContinue");
    if(content != null){
      // Uploaded part bytes are logged only as a length, so the log never contains file content.
      LogMethodParams(MethodParametersType.Request, new string[] {
        "folderId", "["+content.folderId+"]",
        "uploadId", "["+content.uploadId+"]",
        "correlationId", "["+content.correlationId+"]",
        "partNumber", "["+content.partNumber+"]",
        "offset", "["+content.offset+"]",
        "content", "<Array, "+(content.content==null ? "null" : ("Length="+content.content.Length))+">",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileWriteContentPartContinue] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    // As with Complete, the response carries no data of its own.
    FileWriteContentPartContinueResponse response = new FileWriteContentPartContinueResponse();
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileWriteContentPartContinue] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileWriteContentPartContinue"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String folderId = Convert_ToCore_String(content.folderId);
      String uploadId = Convert_ToCore_String(content.uploadId);
      String correlationId = Convert_ToCore_String(content.correlationId);
      Int32 partNumber = Convert_ToCore_Int32(content.partNumber);
      // The offset is passed together with partNumber, so the service receives both the part's
      // index and its byte position.
      Int64 offset = Convert_ToCore_Int64(content.offset);
      // The incoming binary is converted to a core byte array before the call. A null array in the
      // request is handed to the converter as is.
      Byte[] content_ = Convert_ToCore_Binary(content.content);
      // Each part is written by its own request, and each request builds its own service instance.
      service.FileWriteContentPartContinue(folderId, uploadId, correlationId, partNumber, offset, content_);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileWriteContentPartContinue", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] {  });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileWriteContentPartStart")]
  public FileWriteContentPartStartResponse fileWriteContentPartStart([FromBody] FileWriteContentPartStartRequest content){

    LogMethodHeader("FileWriteContentPartStart");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "folderId", "["+content.folderId+"]",
        "vaultName", "["+content.vaultName+"]",
        "fileSize", "["+content.fileSize+"]",
        "fileHash", "["+content.fileHash+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileWriteContentPartStart] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FileWriteContentPartStartResponse response = new FileWriteContentPartStartResponse();
    // Both identifiers default to null, so a failed start returns neither of the values the later
    // part calls need.
    response.uploadId = null;
    response.correlationId = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileWriteContentPartStart] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileWriteContentPartStart"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String folderId = Convert_ToCore_String(content.folderId);
      String vaultName = Convert_ToCore_String(content.vaultName);
      // fileSize and fileHash are given before any part is sent, which lets the service know the
      // expected size and hash at the start.
      Int64 fileSize = Convert_ToCore_Int64(content.fileSize);
      String fileHash = Convert_ToCore_String(content.fileHash);
      String uploadId;
      String correlationId;
      // The two identifiers come back as out parameters and are the values the client then passes
      // to the Continue and Complete endpoints.
      service.FileWriteContentPartStart(folderId, vaultName, fileSize, fileHash, out uploadId, out correlationId);
      response.uploadId = Convert_ToWS_String(uploadId);
      response.correlationId = Convert_ToWS_String(correlationId);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileWriteContentPartStart", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] { "uploadId", "["+response.uploadId+"]", "correlationId", "["+response.correlationId+"]" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/fileWriteVersion")]
  public FileWriteVersionResponse fileWriteVersion([FromBody] FileWriteVersionRequest content){

    LogMethodHeader("FileWriteVersion");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "uploadId", "["+content.uploadId+"]",
        "description", "["+content.description+"]",
        "fileName", "["+content.fileName+"]",
        "newFileVersion", "["+content.newFileVersion+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FileWriteVersion] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FileWriteVersionResponse response = new FileWriteVersionResponse();
    // Null default, so a failed write returns no version info.
    response.contentVersionInfo = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FileWriteVersion] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FileWriteVersion"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      String uploadId = Convert_ToCore_String(content.uploadId);
      String description = Convert_ToCore_String(content.description);
      String fileName = Convert_ToCore_String(content.fileName);
      // newFileVersion is a flag passed straight through. Whether a new version is created or an
      // existing one is written is decided inside the service.
      Boolean newFileVersion = Convert_ToCore_Boolean(content.newFileVersion);
      return_FileWriteVersion_T contentVersionInfo;
      // Combines the target id with an uploadId, so the content written for that upload is
      // attached to the file described here.
      service.FileWriteVersion(id, uploadId, description, fileName, newFileVersion, out contentVersionInfo);
      response.contentVersionInfo = Convert_ToWS_ContentVersionInfo(contentVersionInfo);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FileWriteVersion", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // The version info is logged only as a type tag plus ", null" when absent; its fields are not
    // written to the log.
    LogMethodParams(MethodParametersType.Response, new string[] { "contentVersionInfo", "<ContentVersionInfo"+(response.contentVersionInfo==null ? ", null" : "")+">" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderCreate")]
  public FolderCreateResponse folderCreate([FromBody] FolderCreateRequest content){

    LogMethodHeader("FolderCreate");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "parentId", "["+content.parentId+"]",
        "name", "["+content.name+"]",
        "description", "["+content.description+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderCreate] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderCreateResponse response = new FolderCreateResponse();
    // The new folder's id defaults to null, so a failed create returns no id.
    response.id = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderCreate"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String parentId = Convert_ToCore_String(content.parentId);
      String name = Convert_ToCore_String(content.name);
      String description = Convert_ToCore_String(content.description);
      String id;
      // The service assigns the id of the created folder and returns it through the out parameter.
      service.FolderCreate(parentId, name, description, out id);
      response.id = Convert_ToWS_String(id);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderCreate", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] { "id", "["+response.id+"]" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderCreateKey")]
  public FolderCreateKeyResponse folderCreateKey([FromBody] FolderCreateKeyRequest content){

    LogMethodHeader("FolderCreateKey");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "key", "["+content.key+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderCreateKey] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderCreateKeyResponse response = new FolderCreateKeyResponse();
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderCreateKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderCreateKey"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      String key = Convert_ToCore_String(content.key);
      // Returns nothing. Success is signalled only by the absence of an exception, which leads to
      // a passed result.
      service.FolderCreateKey(id, key);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderCreateKey", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] {  });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderDeleteKey")]
  public FolderDeleteKeyResponse folderDeleteKey([FromBody] FolderDeleteKeyRequest content){

    LogMethodHeader("FolderDeleteKey");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "key", "["+content.key+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderDeleteKey] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderDeleteKeyResponse response = new FolderDeleteKeyResponse();
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderDeleteKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderDeleteKey"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      String key = Convert_ToCore_String(content.key);
      // Mirrors folderCreateKey with the same id and key inputs. Only a thrown exception turns the
      // result into a failure.
      service.FolderDeleteKey(id, key);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderDeleteKey", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] {  });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderDestroy")]
  public FolderDestroyResponse folderDestroy([FromBody] FolderDestroyRequest content){

    LogMethodHeader("FolderDestroy");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderDestroy] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderDestroyResponse response = new FolderDestroyResponse();
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderDestroy"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      // The only input is the folder id; the request carries no option that changes how the folder
      // is destroyed.
      service.FolderDestroy(id);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderDestroy", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    LogMethodParams(MethodParametersType.Response, new string[] {  });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderExportDataXml")]
  public FolderExportDataXmlResponse folderExportDataXml([FromBody] FolderExportDataXmlRequest content){

    LogMethodHeader("FolderExportDataXml");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
        "zipped", "["+content.zipped+"]",
        "folderStructure", "["+content.folderStructure+"]",
        "fileContent", "["+content.fileContent+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderExportDataXml] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderExportDataXmlResponse response = new FolderExportDataXmlResponse();
    // Both outputs default to null, so a failed export returns neither bytes nor the id map.
    response.xmlContent = null;
    response.exportUuids2Ids = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderExportDataXml] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderExportDataXml"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      Boolean zipped = Convert_ToCore_Boolean(content.zipped);
      Boolean folderStructure = Convert_ToCore_Boolean(content.folderStructure);
      // The three flags are passed unchanged to the service, which decides what zipped,
      // folderStructure and fileContent change in the output.
      Boolean fileContent = Convert_ToCore_Boolean(content.fileContent);
      Byte[] xmlContent;
      Dictionary<String, String> exportUuids2Ids;
      // One call produces both the export bytes and a map from strings to strings, returned as two
      // separate out parameters.
      service.FolderExportDataXml(id, zipped, folderStructure, fileContent, out xmlContent, out exportUuids2Ids);
      response.xmlContent = Convert_ToWS_Binary(xmlContent);
      // The core Dictionary is converted for the web response. The log line below reads Length on
      // the converted value rather than Count.
      response.exportUuids2Ids = Convert_ToWS_Dictionary_String_String(exportUuids2Ids);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderExportDataXml", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // Neither output is logged in full: the bytes are logged by length and the map by its
    // converted length, or as null.
    LogMethodParams(MethodParametersType.Response, new string[] { "xmlContent", "<Array, "+(response.xmlContent==null ? "null" : ("Length="+response.xmlContent.Length))+">", "exportUuids2Ids", "<Dictionary, "+(response.exportUuids2Ids==null ? "null" : ("Length="+response.exportUuids2Ids.Length))+">" });

    response.serviceResult = serviceResult;
    return response;
  }

  [HttpPost]
  [Route("api/folderGetDetails")]
  public FolderGetDetailsResponse folderGetDetails([FromBody] FolderGetDetailsRequest content){

    LogMethodHeader("FolderGetDetails");
    if(content != null){
      LogMethodParams(MethodParametersType.Request, new string[] {
        "id", "["+content.id+"]",
      });
    }else{
      LogMessage("ERROR: Request parameters for method [FolderGetDetails] could not be retrieved.");
    }

    ServiceResult serviceResult = null;
    FolderGetDetailsResponse response = new FolderGetDetailsResponse();
    // All three outputs default to null, so a failure returns no folder, no parent and no child
    // list.
    response.folderInfo = null;
    response.parentFolderInfo = null;
    response.childFolderList = null;
    try{
      if(content == null) {
        throw new IceNetServiceException("Request parameters for method [FolderGetDetails] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[]{"FolderGetDetails"});
      }
      AuthenticateUserAndUpdateTicket();
      var service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
      RegisterProviders(service);
      String id = Convert_ToCore_String(content.id);
      return_FolderGetDetails_folderInfo_T folderInfo;
      return_FolderGetDetails_parentInfo_T parentFolderInfo;
      // Child folders come back as an array of the same FolderInfoEx type used for the folder and
      // its parent.
      return_FolderGetDetails_childFolders_T[] childFolderList;
      service.FolderGetDetails(id, out folderInfo, out parentFolderInfo, out childFolderList);
      // Each output is converted separately, and the same converter handles both the folder and
      // its parent.
      response.folderInfo = Convert_ToWS_FolderInfoEx(folderInfo);
      response.parentFolderInfo = Convert_ToWS_FolderInfoEx(parentFolderInfo);
      // The array converter handles the child list; the log line below reads Length on the
      // converted result.
      response.childFolderList = Convert_ToWS_Array_FolderInfoEx(childFolderList);
      serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
    }catch(Exception ex){
      LogException("FolderGetDetails", ex);
      serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
    }

    LogServiceResult(serviceResult);
    // Single objects are logged only as present or null, and the child list by its length, e.g.
    // "<Array, Length=3>" for three children.
    LogMethodParams(MethodParametersType.Response, new string[] { "folderInfo", "<FolderInfoEx"+(response.folderInfo==null ? ", null" : "")+">", "parentFolderInfo", "<FolderInfoEx"+(response.parentFolderInfo==null ? ", null" : "")+">", "childFolderList", "<Array, "+(response.childFolderList==null ? "null" : ("Length="+response.childFolderList.Length))+">" });

    response.serviceResult = serviceResult;
    return response;
  }
}

}
