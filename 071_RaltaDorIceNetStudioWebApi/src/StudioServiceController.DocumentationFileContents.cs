/*
 * Exposes studio development operations as HTTP POST endpoints with JSON bodies, each a thin
 * adapter onto StudioService. The operations cover documentation XML generation, markup text per
 * documentable item, package charts, documentation listing, and stored file contents with their
 * versions. Every action runs the same sequence: log the header and request values, reject a null
 * body, authenticate, obtain a service from ServiceFactory, register providers on it, convert
 * inputs to core types, call the service and convert outputs back. An exception inside that
 * sequence becomes a failed ServiceResult in the response body instead of escaping the action, so
 * callers must read serviceResult to tell success from failure.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Api {
    public partial class StudioServiceController : IceNetApiController {

        /// <summary>
        /// Generates documentation XML for one documentation id and returns it as binary zip
        /// content in xmlZipContent. A failure does not change the HTTP outcome of the action; it
        /// leaves xmlZipContent null and puts a failed result in serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/developmentDocumentationGenerateXml")]
        public DevelopmentDocumentationGenerateXmlResponse developmentDocumentationGenerateXml([FromBody] DevelopmentDocumentationGenerateXmlRequest content) {
            // The header is logged before the body is examined, so even a request whose body could
            // not be bound leaves a log entry naming the method.
            LogMethodHeader("DevelopmentDocumentationGenerateXml");
            // A null content means no request body was bound; request values are logged only when
            // it exists, because reading them from null would throw outside the try block.
            if (content != null) {
                // String concatenation turns a null documentationId into an empty pair of
                // brackets, so a null id and an empty id both log as [].
                LogMethodParams(MethodParametersType.Request,
                    "documentationId", "[" + content.documentationId + "]"
                    );
            } else {
                // This only logs. The call is rejected inside the try block below, so the
                // rejection is reported through the same failed-result path as any other error.
                LogMessage("ERROR: Request parameters for method [DevelopmentDocumentationGenerateXml] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new DevelopmentDocumentationGenerateXmlResponse();
            // The output starts as null so that any failure before the conversion below leaves it
            // null, which the response log then reports as <Array, null>.
            wsResponse.xmlZipContent = null;
            try {
                if (content == null) {
                    // Throwing here instead of returning early sends the missing-body case through
                    // the catch block. There it is logged with LogException and turned into a
                    // failed ServiceResult built from this exception, which carries the
                    // CommonParameterValueIsNull code.
                    throw new IceNetServiceException(
                        "Request parameters for method [DevelopmentDocumentationGenerateXml] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "DevelopmentDocumentationGenerateXml");
                }
                // Authentication runs before the service is obtained. If it throws, service
                // creation and the service call are both skipped and the request ends as a failed
                // result.
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                // Providers are registered right after the service is obtained and before any
                // service method runs. Every action in this class repeats that pair in that order.
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreDocumentationId = Convert_ToCore_String(content.documentationId);
                // Calling web method
                byte[] xmlZipContent;
                // The generated content comes back through an out parameter. If the service
                // throws, the local is never read and the response field stays null.
                service.DevelopmentDocumentationGenerateXml(coreDocumentationId, out xmlZipContent);
                // Converting response parameters from Core type to WS type
                wsResponse.xmlZipContent = Convert_ToWS_Binary(xmlZipContent);
                // A passed result is built only after both the service call and the output
                // conversion finish without an exception.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                // The exception is logged in full here but reaches the client only as a
                // ServiceResult, and the method continues to the logging and return below.
                LogException("DevelopmentDocumentationGenerateXml", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            // Result and response logging sit after the try/catch, so they run for both the passed
            // and the failed outcome.
            LogServiceResult(serviceResult);
            // Only the array length is logged, not the bytes. A 2048-byte zip logs as <Array,
            // Length=2048>, and a failed call logs as <Array, null>.
            LogMethodParams(MethodParametersType.Response, "xmlZipContent", 
                "<Array, " + (wsResponse.xmlZipContent == null ? "null" : "Length=" + wsResponse.xmlZipContent.Length.ToString()) + ">"
                );
            // serviceResult is never null when this line is reached, because the try assigns it on
            // success and the catch assigns it on any exception.
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Reads the markup text stored for one documentable item, which is selected by
        /// documentation id, item type and item id, and returns it in markupText.
        /// </summary>
        [HttpPost]
        [Route("api/developmentMarkupTextGet")]
        public DevelopmentMarkupTextGetResponse developmentMarkupTextGet([FromBody] DevelopmentMarkupTextGetRequest content) {
            LogMethodHeader("DevelopmentMarkupTextGet");
            if (content != null) {
                // itemType is formatted through ToString, while the two string ids are
                // concatenated directly; a null id logs as [].
                LogMethodParams(MethodParametersType.Request,
                    "documentationId", "[" + content.documentationId + "]",
                    "itemType", "[" + content.itemType.ToString() + "]",
                    "itemId", "[" + content.itemId + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [DevelopmentMarkupTextGet] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new DevelopmentMarkupTextGetResponse();
            // Cleared up front so that a failure leaves markupText null in the response.
            wsResponse.markupText = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [DevelopmentMarkupTextGet] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "DevelopmentMarkupTextGet");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreDocumentationId = Convert_ToCore_String(content.documentationId);
                // The item type has its own converter to the core documentable item type, while
                // both ids go through the string converter.
                var coreItemType = Convert_ToCore_DocumentableItemType(content.itemType);
                var coreItemId = Convert_ToCore_String(content.itemId);
                // Calling web method
                string markupText;
                // The three converted keys are passed in the order documentation id, item type,
                // item id, and the stored text comes back through the out parameter.
                service.DevelopmentMarkupTextGet(coreDocumentationId,coreItemType,coreItemId,out markupText);
                // Converting response parameters from Core type to WS type
                wsResponse.markupText = Convert_ToWS_String(markupText);
                // Reached only when the service call and the string conversion both succeed.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("DevelopmentMarkupTextGet", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Unlike the binary endpoints, the full markup text is written to the log between
            // brackets. A long text therefore produces an equally long log entry, and a null text
            // logs as [].
            LogMethodParams(MethodParametersType.Response, "markupText", "[" + wsResponse.markupText + "]");
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Stores markup text for one documentable item, keyed the same way as
        /// developmentMarkupTextGet. The response carries only serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/developmentMarkupTextSave")]
        public DevelopmentMarkupTextSaveResponse developmentMarkupTextSave([FromBody] DevelopmentMarkupTextSaveRequest content) {
            LogMethodHeader("DevelopmentMarkupTextSave");
            if (content != null) {
                // The complete markupText from the request is logged, so the size of each log
                // entry grows with the size of the saved text.
                LogMethodParams(MethodParametersType.Request,
                    "documentationId", "[" + content.documentationId + "]",
                    "itemType", "[" + content.itemType.ToString() + "]",
                    "itemId", "[" + content.itemId + "]",
                    "markupText", "[" + content.markupText + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [DevelopmentMarkupTextSave] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            // This response has no output field, so nothing is reset before the try block.
            var wsResponse = new DevelopmentMarkupTextSaveResponse();
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [DevelopmentMarkupTextSave] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "DevelopmentMarkupTextSave");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreDocumentationId = Convert_ToCore_String(content.documentationId);
                var coreItemType = Convert_ToCore_DocumentableItemType(content.itemType);
                var coreItemId = Convert_ToCore_String(content.itemId);
                // All four values are converted before the service is called, so an exception in
                // any converter aborts the save before the service receives anything.
                var coreMarkupText = Convert_ToCore_String(content.markupText);
                // Calling web method
                service.DevelopmentMarkupTextSave(coreDocumentationId,coreItemType,coreItemId,coreMarkupText);
                // A passed result here means only that the save call returned without throwing,
                // because no data comes back.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("DevelopmentMarkupTextSave", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Called with no name/value pairs, because the save returns nothing beyond the result.
            LogMethodParams(MethodParametersType.Response);
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Lists the charts belonging to a named package as ObjectInfoEx entries in chartList.
        /// </summary>
        [HttpPost]
        [Route("api/developmentPackageGetCharts")]
        public DevelopmentPackageGetChartsResponse developmentPackageGetCharts([FromBody] DevelopmentPackageGetChartsRequest content) {
            LogMethodHeader("DevelopmentPackageGetCharts");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "packageName", "[" + content.packageName + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [DevelopmentPackageGetCharts] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new DevelopmentPackageGetChartsResponse();
            // Cleared up front so that a failed call leaves chartList null.
            wsResponse.chartList = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [DevelopmentPackageGetCharts] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "DevelopmentPackageGetCharts");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var corePackageName = Convert_ToCore_String(content.packageName);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] chartList;
                // The core result uses the domain ObjectInfoEx type, written fully qualified
                // above. The response holds the array produced by Convert_ToWS_Array_ObjectInfoEx.
                service.DevelopmentPackageGetCharts(corePackageName,out chartList);
                // Converting response parameters from Core type to WS type
                wsResponse.chartList = Convert_ToWS_Array_ObjectInfoEx(chartList);
                // Set only after the array conversion also succeeds.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("DevelopmentPackageGetCharts", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // With three entries in the converted array, this logs <Array, Length=3>. It logs
            // <Array, null> when the converted array is null or the call failed.
            LogMethodParams(MethodParametersType.Response, "chartList", 
                "<Array, " + (wsResponse.chartList == null ? "null" : "Length=" + wsResponse.chartList.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Returns the documentation entries the service reports. The request has no fields to log,
        /// yet a body must still be sent because a null content is rejected below.
        /// </summary>
        [HttpPost]
        [Route("api/documentationGetList")]
        public DocumentationGetListResponse documentationGetList([FromBody] DocumentationGetListRequest content) {
            LogMethodHeader("DocumentationGetList");
            if (content != null) {
                // Logged with no name/value pairs, because this request carries no parameters.
                LogMethodParams(MethodParametersType.Request);
            } else {
                LogMessage("ERROR: Request parameters for method [DocumentationGetList] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new DocumentationGetListResponse();
            // Cleared up front so that a failed call leaves documentations null.
            wsResponse.documentations = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [DocumentationGetList] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "DocumentationGetList");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] documentations;
                // This is the only call in the class that passes no input, so no request
                // conversion precedes it.
                service.DocumentationGetList(out documentations);
                // Converting response parameters from Core type to WS type
                wsResponse.documentations = Convert_ToWS_Array_DocumentationInfo(documentations);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("DocumentationGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // The number of entries is logged, not their contents; five entries log as <Array,
            // Length=5>.
            LogMethodParams(MethodParametersType.Response, "documentations", 
                "<Array, " + (wsResponse.documentations == null ? "null" : "Length=" + wsResponse.documentations.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Deletes a stored file content identified by its uuid. Only the result is returned.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentDestroy")]
        public FileContentDestroyResponse fileContentDestroy([FromBody] FileContentDestroyRequest content) {
            LogMethodHeader("FileContentDestroy");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "uuid", "[" + content.uuid + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentDestroy] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentDestroyResponse();
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentDestroy] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentDestroy");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                // Providers are registered before the destroy call, just as in every other action
                // here.
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreUuid = Convert_ToCore_String(content.uuid);
                // Calling web method
                service.FileContentDestroy(coreUuid);
                // A passed result means only that FileContentDestroy returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentDestroy", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Called with no name/value pairs, because the destroy returns no data.
            LogMethodParams(MethodParametersType.Response);
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Fetches the description of one file content by uuid as a FileContentInfo.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentGetInfoByUuid")]
        public FileContentGetInfoByUuidResponse fileContentGetInfoByUuid([FromBody] FileContentGetInfoByUuidRequest content) {
            LogMethodHeader("FileContentGetInfoByUuid");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "uuid", "[" + content.uuid + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentGetInfoByUuid] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentGetInfoByUuidResponse();
            // Cleared up front so that a failed lookup leaves fileContent null.
            wsResponse.fileContent = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentGetInfoByUuid] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentGetInfoByUuid");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreUuid = Convert_ToCore_String(content.uuid);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.FileContentInfo fileContent;
                // The single FileContentInfo comes back through an out parameter and is then
                // converted to the web type.
                service.FileContentGetInfoByUuid(coreUuid,out fileContent);
                // Converting response parameters from Core type to WS type
                wsResponse.fileContent = Convert_ToWS_FileContentInfo(fileContent);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentGetInfoByUuid", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // A single object logs only its type name: <FileContentInfo> when present, and
            // <FileContentInfo, null> when the conversion produced null or the call failed.
            LogMethodParams(MethodParametersType.Response, "fileContent", 
                "<FileContentInfo" + (wsResponse.fileContent == null ? ", null" : "") + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Looks up file contents whose hash matches, with the number of results capped by
        /// maxResults.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentGetListByHash")]
        public FileContentGetListByHashResponse fileContentGetListByHash([FromBody] FileContentGetListByHashRequest content) {
            LogMethodHeader("FileContentGetListByHash");
            if (content != null) {
                // maxResults is formatted with ToString, so a cap of 10 logs as [10].
                LogMethodParams(MethodParametersType.Request,
                    "hash", "[" + content.hash + "]",
                    "maxResults", "[" + content.maxResults.ToString() + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentGetListByHash] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentGetListByHashResponse();
            // Cleared up front so that a failed lookup leaves fileContents null.
            wsResponse.fileContents = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentGetListByHash] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentGetListByHash");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreHash = Convert_ToCore_String(content.hash);
                // The cap is passed on without any range check in this adapter; how zero or a
                // negative value is treated is decided by the service call.
                var coreMaxResults = Convert_ToCore_Int32(content.maxResults);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] fileContents;
                // The hash and the cap go to the service in that order, and the matches come back
                // through the out parameter.
                service.FileContentGetListByHash(coreHash,coreMaxResults,out fileContents);
                // Converting response parameters from Core type to WS type
                wsResponse.fileContents = Convert_ToWS_Array_FileContentInfo(fileContents);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentGetListByHash", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // The number of matches is logged, not their contents; with a cap of 10 and four
            // matches, the log reads <Array, Length=4> if the converter keeps all four.
            LogMethodParams(MethodParametersType.Response, "fileContents", 
                "<Array, " + (wsResponse.fileContents == null ? "null" : "Length=" + wsResponse.fileContents.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Lists the recorded usages of a file content identified by its uuid.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentGetUsagesByUuid")]
        public FileContentGetUsagesByUuidResponse fileContentGetUsagesByUuid([FromBody] FileContentGetUsagesByUuidRequest content) {
            LogMethodHeader("FileContentGetUsagesByUuid");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "uuid", "[" + content.uuid + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentGetUsagesByUuid] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentGetUsagesByUuidResponse();
            // Cleared up front so that a failed call leaves usages null.
            wsResponse.usages = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentGetUsagesByUuid] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentGetUsagesByUuid");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreUuid = Convert_ToCore_String(content.uuid);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] usages;
                // The usages come back as a core FileContentUsageInfo array through the out
                // parameter and are converted below.
                service.FileContentGetUsagesByUuid(coreUuid,out usages);
                // Converting response parameters from Core type to WS type
                wsResponse.usages = Convert_ToWS_Array_FileContentUsageInfo(usages);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentGetUsagesByUuid", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Only the count of usages is logged; a failed call logs <Array, null>.
            LogMethodParams(MethodParametersType.Response, "usages", 
                "<Array, " + (wsResponse.usages == null ? "null" : "Length=" + wsResponse.usages.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Returns the raw bytes of one file content identified by its uuid.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentReadContentByUuid")]
        public FileContentReadContentByUuidResponse fileContentReadContentByUuid([FromBody] FileContentReadContentByUuidRequest content) {
            LogMethodHeader("FileContentReadContentByUuid");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "uuid", "[" + content.uuid + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentReadContentByUuid] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentReadContentByUuidResponse();
            // This response field is also named content, but it belongs to wsResponse, so it does
            // not clash with the request parameter.
            wsResponse.content = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentReadContentByUuid] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentReadContentByUuid");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreUuid = Convert_ToCore_String(content.uuid);
                // Calling web method
                byte[] content1;
                // The local is named content1 because C# does not allow a local variable to reuse
                // the name of the parameter content in the same scope.
                service.FileContentReadContentByUuid(coreUuid,out content1);
                // Converting response parameters from Core type to WS type
                wsResponse.content = Convert_ToWS_Binary(content1);
                // Reached only when both the read and the binary conversion succeed.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentReadContentByUuid", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Only the byte count is logged; a 512-byte file logs as <Array, Length=512>, which
            // keeps file data out of the log.
            LogMethodParams(MethodParametersType.Response, "content", 
                "<Array, " + (wsResponse.content == null ? "null" : "Length=" + wsResponse.content.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Updates the size and hash recorded for a file content identified by its uuid. Only the
        /// result is returned.
        /// </summary>
        [HttpPost]
        [Route("api/fileContentUpdateByUuid")]
        public FileContentUpdateByUuidResponse fileContentUpdateByUuid([FromBody] FileContentUpdateByUuidRequest content) {
            LogMethodHeader("FileContentUpdateByUuid");
            if (content != null) {
                // size is formatted with ToString, so a size of 1048576 logs as [1048576], next to
                // the uuid and the hash.
                LogMethodParams(MethodParametersType.Request,
                    "uuid", "[" + content.uuid + "]",
                    "size", "[" + content.size.ToString() + "]",
                    "hash", "[" + content.hash + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileContentUpdateByUuid] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileContentUpdateByUuidResponse();
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileContentUpdateByUuid] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileContentUpdateByUuid");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreUuid = Convert_ToCore_String(content.uuid);
                // Size goes through the Int64 converter, whereas maxResults in
                // fileContentGetListByHash uses the Int32 one.
                var coreSize = Convert_ToCore_Int64(content.size);
                var coreHash = Convert_ToCore_String(content.hash);
                // Calling web method
                service.FileContentUpdateByUuid(coreUuid,coreSize,coreHash);
                // A passed result means only that the update call returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileContentUpdateByUuid", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Destroys one content version of a file, selected by file id and version number.
        /// </summary>
        [HttpPost]
        [Route("api/fileDestroyContentVersion")]
        public FileDestroyContentVersionResponse fileDestroyContentVersion([FromBody] FileDestroyContentVersionRequest content) {
            LogMethodHeader("FileDestroyContentVersion");
            if (content != null) {
                // The version is formatted with ToString, so version 3 of a file logs as [3].
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]",
                    "version", "[" + content.version.ToString() + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileDestroyContentVersion] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileDestroyContentVersionResponse();
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileDestroyContentVersion] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileDestroyContentVersion");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreId = Convert_ToCore_String(content.id);
                // The version goes through the Int64 converter, the same converter used for size
                // in fileContentUpdateByUuid.
                var coreVersion = Convert_ToCore_Int64(content.version);
                // Calling web method
                service.FileDestroyContentVersion(coreId,coreVersion);
                // A passed result means only that the destroy call returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileDestroyContentVersion", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
        /// <summary>
        /// Lists the content versions recorded for a file id as ContentVersionInfo entries in
        /// contentVersionList.
        /// </summary>
        [HttpPost]
        [Route("api/fileGetContentVersions")]
        public FileGetContentVersionsResponse fileGetContentVersions([FromBody] FileGetContentVersionsRequest content) {
            LogMethodHeader("FileGetContentVersions");
            if (content != null) {
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]"
                    );
            } else {
                LogMessage("ERROR: Request parameters for method [FileGetContentVersions] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            var wsResponse = new FileGetContentVersionsResponse();
            // Cleared up front so that a failed call leaves contentVersionList null.
            wsResponse.contentVersionList = null;
            try {
                if (content == null) {
                    throw new IceNetServiceException(
                        "Request parameters for method [FileGetContentVersions] could not be retrieved.",
                        IceNetExceptionCode.CommonParameterValueIsNull, "FileGetContentVersions");
                }
                this.AuthenticateUserAndUpdateTicket();
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Converting request parameters from WS type to Core type
                var coreId = Convert_ToCore_String(content.id);
                // Calling web method
                RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] contentVersionList;
                // The file id is the only input, and the versions come back through the out
                // parameter before conversion to the web array type.
                service.FileGetContentVersions(coreId,out contentVersionList);
                // Converting response parameters from Core type to WS type
                wsResponse.contentVersionList = Convert_ToWS_Array_ContentVersionInfo(contentVersionList);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            } catch (Exception ex) {
                LogException("FileGetContentVersions", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // With four recorded versions, this logs <Array, Length=4>, and a failure logs <Array,
            // null>.
            LogMethodParams(MethodParametersType.Response, "contentVersionList", 
                "<Array, " + (wsResponse.contentVersionList == null ? "null" : "Length=" + wsResponse.contentVersionList.Length.ToString()) + ">"
                );
            wsResponse.serviceResult = serviceResult;
            return wsResponse;
        }
    }
}
