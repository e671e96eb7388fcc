/*
 * Exposes qualification, relationship and relationship-attribute-definition operations of the
 * studio service as HTTP POST endpoints. Each endpoint converts web request fields into core
 * types, calls the matching StudioService method and converts any output back into web types.
 * Every handler runs the same sequence: log the header and request parameters, reject a null body
 * by throwing inside the try, authenticate and update the ticket, create a fresh StudioService,
 * register providers on it, then make the call. Any exception in that block is caught, logged and
 * turned into a failed ServiceResult rather than propagated, so the caller gets a response object
 * either way. Output fields are preset to null or false before the try, so a failed call returns
 * those defaults together with the failed result.
 */
using System;
using System.Web;
using System.Web.Http;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Sdk.Service;
using Core_NS = RaltaDor.IceNet.Domain;
using WS2_NS = RaltaDor.IceNet.Studio.Web.Api;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    public partial class StudioServiceController : IceNetApiController
    {
        // API: http://servername/apifolder/qualificationGetList
        //
        // → POST Request:  QualificationGetListRequest
        // ← POST Response: QualificationGetListResponse
        // 
        [HttpPost, Route("api/qualificationGetList")]
        public WS2_NS.StudioServiceController.QualificationGetListResponse qualificationGetList([FromBody] WS2_NS.StudioServiceController.QualificationGetListRequest content)
        {
            // Logging starts before any validation, so even a request whose body could not be read
            // leaves a header entry in the log.
            LogMethodHeader("QualificationGetList");
            // This operation has no input fields, so only the request marker is logged. A null
            // body is only recorded here; the actual rejection happens inside the try, so it goes
            // through the same failure path as every other error.
            if (content != null) LogMethodParams(MethodParametersType.Request);
            else LogMessage("ERROR: Request parameters for method [QualificationGetList] could not be retrieved.");

            // Stays null until either the try block passes or the catch builds a failed result.
            // Both paths assign it before it is logged and attached.
            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.QualificationGetListResponse response = new WS2_NS.StudioServiceController.QualificationGetListResponse();
            // Preset so that a failure anywhere before the conversion below leaves the list null
            // in the response instead of partly filled.
            response.qualificationList = null;
            try
            {
                // Thrown rather than returning early, so a null body is reported through the catch
                // block. It becomes a failed ServiceResult carrying the CommonParameterValueIsNull
                // code, like any other error.
                if (content == null) throw new IceNetServiceException("Request parameters for method [QualificationGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "QualificationGetList");
                // Runs after the null check and before the service is created, so no service
                // method is reached until this call returns. If it throws, the try ends and the
                // result is marked failed.
                AuthenticateUserAndUpdateTicket();

                // A new service instance is built for each request, and providers are registered
                // on it before any service method is called. Every handler in this file repeats
                // these two steps in this order.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                Core_NS.Development.Service.QualificationInfo[] core_qualificationList;
                // The core list comes back through an out parameter and is then mapped to web
                // types. If the service call throws, the conversion never runs and
                // qualificationList keeps its preset null.
                service.QualificationGetList(out core_qualificationList);
                response.qualificationList = Convert_ToWS_Array_QualificationInfo(core_qualificationList);

                // Reached only when every earlier step in the try completed without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Catches every exception type, including the IceNetServiceException raised for a
                // null body. Nothing from the try block reaches the web framework; it becomes a
                // failed result instead.
                LogException("QualificationGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            // Result and output logging sit after the try/catch, so they run on both the success
            // and the failure path.
            LogServiceResult(serviceResult);
            // The list is summarised by its length, not its contents. Three qualifications log as
            // "<Array, Length=3>", and a null list, for example after a failure, logs as "<Array,
            // null>".
            LogMethodParams(MethodParametersType.Response,
                "qualificationList", (response.qualificationList == null ? "<Array, null>" : ("<Array, " + "Length=" + response.qualificationList.Length + ">"))
            );
            // The result is attached last. The returned response therefore carries pass or fail
            // alongside whatever output fields were set before any failure.
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/qualificationRemoveAssignment
        //
        // → POST Request:  QualificationRemoveAssignmentRequest
        // ← POST Response: QualificationRemoveAssignmentResponse
        // 
        [HttpPost, Route("api/qualificationRemoveAssignment")]
        public WS2_NS.StudioServiceController.QualificationRemoveAssignmentResponse qualificationRemoveAssignment([FromBody] WS2_NS.StudioServiceController.QualificationRemoveAssignmentRequest content)
        {
            LogMethodHeader("QualificationRemoveAssignment");
            // Each scalar is wrapped in brackets so empty values stay visible. A null
            // qualificationName concatenates as an empty string and logs as "[]".
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "qualificationName", "[" + content.qualificationName + "]",
                "authItemType", "[" + content.authItemType.ToString() + "]",
                "id", "[" + content.id + "]",
                "partyName", "[" + content.partyName + "]",
                "propagateToSubItems", "[" + content.propagateToSubItems.ToString() + "]"
            );
            else LogMessage("ERROR: Request parameters for method [QualificationRemoveAssignment] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.QualificationRemoveAssignmentResponse response = new WS2_NS.StudioServiceController.QualificationRemoveAssignmentResponse();
            try
            {
                // Same null-body handling as the other handlers: the exception is caught below and
                // turned into a failed result, and the response is still returned.
                if (content == null) throw new IceNetServiceException("Request parameters for method [QualificationRemoveAssignment] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "QualificationRemoveAssignment");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Every request field is converted to its core form before the service call. If
                // any conversion throws, the service method is not invoked and the catch records
                // the failure.
                string core_qualificationName = Convert_ToCore_String(content.qualificationName);
                Core_NS.Development.Service.AuthorizedItemType core_authItemType = Convert_ToCore_AuthorizedItemType(content.authItemType);
                string core_id = Convert_ToCore_String(content.id);
                string core_partyName = Convert_ToCore_String(content.partyName);
                // propagateToSubItems is passed on after conversion. What it does to sub-items is
                // decided by the service, not by this handler.
                bool core_propagateToSubItems = Convert_ToCore_Boolean(content.propagateToSubItems);
                // The service method returns nothing. Success is signalled only by the absence of
                // an exception, which lets the next line mark the result as passed.
                service.QualificationRemoveAssignment(core_qualificationName, core_authItemType, core_id, core_partyName, core_propagateToSubItems);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("QualificationRemoveAssignment", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // This operation has no output fields, so only the response marker is logged.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/qualificationSetAssignment
        //
        // → POST Request:  QualificationSetAssignmentRequest
        // ← POST Response: QualificationSetAssignmentResponse
        // 
        [HttpPost, Route("api/qualificationSetAssignment")]
        public WS2_NS.StudioServiceController.QualificationSetAssignmentResponse qualificationSetAssignment([FromBody] WS2_NS.StudioServiceController.QualificationSetAssignmentRequest content)
        {
            LogMethodHeader("QualificationSetAssignment");
            // Logs the same five fields as qualificationRemoveAssignment, in the same bracketed
            // format.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "qualificationName", "[" + content.qualificationName + "]",
                "authItemType", "[" + content.authItemType.ToString() + "]",
                "id", "[" + content.id + "]",
                "partyName", "[" + content.partyName + "]",
                "propagateToSubItems", "[" + content.propagateToSubItems.ToString() + "]"
            );
            else LogMessage("ERROR: Request parameters for method [QualificationSetAssignment] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.QualificationSetAssignmentResponse response = new WS2_NS.StudioServiceController.QualificationSetAssignmentResponse();
            try
            {
                // A null body produces a failed result with CommonParameterValueIsNull, named
                // after this method, before authentication is attempted.
                if (content == null) throw new IceNetServiceException("Request parameters for method [QualificationSetAssignment] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "QualificationSetAssignment");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Converts the same five fields as qualificationRemoveAssignment in the same
                // order. The two handlers differ only in the service method invoked and the names
                // used in logs and error text.
                string core_qualificationName = Convert_ToCore_String(content.qualificationName);
                Core_NS.Development.Service.AuthorizedItemType core_authItemType = Convert_ToCore_AuthorizedItemType(content.authItemType);
                string core_id = Convert_ToCore_String(content.id);
                string core_partyName = Convert_ToCore_String(content.partyName);
                bool core_propagateToSubItems = Convert_ToCore_Boolean(content.propagateToSubItems);
                // Argument order matches the removal call exactly: qualification name, item type,
                // id, party name, propagation flag.
                service.QualificationSetAssignment(core_qualificationName, core_authItemType, core_id, core_partyName, core_propagateToSubItems);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("QualificationSetAssignment", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // No outputs beyond the service result, so the response log carries no fields.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/qualificationUpdate
        //
        // → POST Request:  QualificationUpdateRequest
        // ← POST Response: QualificationUpdateResponse
        // 
        [HttpPost, Route("api/qualificationUpdate")]
        public WS2_NS.StudioServiceController.QualificationUpdateResponse qualificationUpdate([FromBody] WS2_NS.StudioServiceController.QualificationUpdateRequest content)
        {
            LogMethodHeader("QualificationUpdate");
            // Only whether the qualification object is present is logged, not its fields. A null
            // object logs as "<QualificationInfo, null>"; any other logs as "<QualificationInfo>".
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "qualificationInfo", "<QualificationInfo" + (content.qualificationInfo == null ? ", null" : "") + ">"
            );
            else LogMessage("ERROR: Request parameters for method [QualificationUpdate] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.QualificationUpdateResponse response = new WS2_NS.StudioServiceController.QualificationUpdateResponse();
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [QualificationUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "QualificationUpdate");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The whole web object is mapped to a core QualificationInfo. A null
                // qualificationInfo inside an otherwise valid body is handed to the converter as
                // is; this handler adds no check of its own.
                Core_NS.Development.Service.QualificationInfo core_qualificationInfo = Convert_ToCore_QualificationInfo(content.qualificationInfo);
                // Success or failure of the update is reported only through whether this call
                // throws.
                service.QualificationUpdate(core_qualificationInfo);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("QualificationUpdate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipCreate
        //
        // → POST Request:  RelationshipCreateRequest
        // ← POST Response: RelationshipCreateResponse
        // 
        [HttpPost, Route("api/relationshipCreate")]
        public WS2_NS.StudioServiceController.RelationshipCreateResponse relationshipCreate([FromBody] WS2_NS.StudioServiceController.RelationshipCreateRequest content)
        {
            LogMethodHeader("RelationshipCreate");
            // The relationship type id and both endpoint ids are logged, tying the log entry to
            // the objects the new relationship is meant to link.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "relTypeId", "[" + content.relTypeId + "]",
                "objectFromId", "[" + content.objectFromId + "]",
                "objectToId", "[" + content.objectToId + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipCreate] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipCreateResponse response = new WS2_NS.StudioServiceController.RelationshipCreateResponse();
            // Preset so that a failed create returns a null relationshipInfo instead of an empty
            // object.
            response.relationshipInfo = null;
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipCreate");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The three ids are converted one by one and passed to the service in the order
                // type, from, to, keeping the from and to ids in the positions the caller sent
                // them.
                string core_relTypeId = Convert_ToCore_String(content.relTypeId);
                string core_objectFromId = Convert_ToCore_String(content.objectFromId);
                string core_objectToId = Convert_ToCore_String(content.objectToId);
                Core_NS.Development.Service.RelationshipInfo core_relationshipInfo;
                // The created relationship comes back through an out parameter. Its converted copy
                // is what the caller receives, and it is only set if this call returns normally.
                service.RelationshipCreate(core_relTypeId, core_objectFromId, core_objectToId, out core_relationshipInfo);
                response.relationshipInfo = Convert_ToWS_RelationshipInfo(core_relationshipInfo);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipCreate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Same presence-only format as the request log. After a failure the preset null logs
            // as "<RelationshipInfo, null>".
            LogMethodParams(MethodParametersType.Response,
                "relationshipInfo", "<RelationshipInfo" + (response.relationshipInfo == null ? ", null" : "") + ">"
            );
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipDestroy
        //
        // → POST Request:  RelationshipDestroyRequest
        // ← POST Response: RelationshipDestroyResponse
        // 
        [HttpPost, Route("api/relationshipDestroy")]
        public WS2_NS.StudioServiceController.RelationshipDestroyResponse relationshipDestroy([FromBody] WS2_NS.StudioServiceController.RelationshipDestroyRequest content)
        {
            LogMethodHeader("RelationshipDestroy");
            // Only the relationship id is needed to destroy it, so that is the single logged
            // field.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "id", "[" + content.id + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipDestroy] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipDestroyResponse response = new WS2_NS.StudioServiceController.RelationshipDestroyResponse();
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipDestroy");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_id = Convert_ToCore_String(content.id);
                // Nothing is returned. A missing or already removed relationship surfaces only if
                // the service throws, and then becomes a failed result.
                service.RelationshipDestroy(core_id);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipDestroy", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // The response has no data fields, only the service result attached next.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipGetAttrValues
        //
        // → POST Request:  RelationshipGetAttrValuesRequest
        // ← POST Response: RelationshipGetAttrValuesResponse
        // 
        [HttpPost, Route("api/relationshipGetAttrValues")]
        public WS2_NS.StudioServiceController.RelationshipGetAttrValuesResponse relationshipGetAttrValues([FromBody] WS2_NS.StudioServiceController.RelationshipGetAttrValuesRequest content)
        {
            LogMethodHeader("RelationshipGetAttrValues");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "id", "[" + content.id + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipGetAttrValues] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipGetAttrValuesResponse response = new WS2_NS.StudioServiceController.RelationshipGetAttrValuesResponse();
            // Preset so that callers see a null list, not an empty one, when the read fails.
            response.attrValueList = null;
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipGetAttrValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipGetAttrValues");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_id = Convert_ToCore_String(content.id);
                Core_NS.Development.Service.AttrValueInfo[] core_attrValueList;
                // Reads the attribute values of the relationship identified by core_id. The core
                // array is converted to web form on the next line, only after the read succeeds.
                service.RelationshipGetAttrValues(core_id, out core_attrValueList);
                response.attrValueList = Convert_ToWS_Array_AttrValueInfo(core_attrValueList);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipGetAttrValues", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Summarised by count, the same as the qualification list. Five values log as "<Array,
            // Length=5>".
            LogMethodParams(MethodParametersType.Response,
                "attrValueList", (response.attrValueList == null ? "<Array, null>" : ("<Array, " + "Length=" + response.attrValueList.Length + ">"))
            );
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipGetInfo
        //
        // → POST Request:  RelationshipGetInfoRequest
        // ← POST Response: RelationshipGetInfoResponse
        // 
        [HttpPost, Route("api/relationshipGetInfo")]
        public WS2_NS.StudioServiceController.RelationshipGetInfoResponse relationshipGetInfo([FromBody] WS2_NS.StudioServiceController.RelationshipGetInfoRequest content)
        {
            LogMethodHeader("RelationshipGetInfo");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "id", "[" + content.id + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipGetInfo] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipGetInfoResponse response = new WS2_NS.StudioServiceController.RelationshipGetInfoResponse();
            // Preset so that a failed lookup returns null rather than a partly filled object.
            response.relationshipInfo = null;
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipGetInfo");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_id = Convert_ToCore_String(content.id);
                Core_NS.Development.Service.RelationshipInfo core_relationshipInfo;
                // The core relationship arrives through an out parameter and is converted before
                // being placed on the response.
                service.RelationshipGetInfo(core_id, out core_relationshipInfo);
                response.relationshipInfo = Convert_ToWS_RelationshipInfo(core_relationshipInfo);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Presence-only summary: a found relationship logs as "<RelationshipInfo>".
            LogMethodParams(MethodParametersType.Response,
                "relationshipInfo", "<RelationshipInfo" + (response.relationshipInfo == null ? ", null" : "") + ">"
            );
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipSetAttrValues
        //
        // → POST Request:  RelationshipSetAttrValuesRequest
        // ← POST Response: RelationshipSetAttrValuesResponse
        // 
        [HttpPost, Route("api/relationshipSetAttrValues")]
        public WS2_NS.StudioServiceController.RelationshipSetAttrValuesResponse relationshipSetAttrValues([FromBody] WS2_NS.StudioServiceController.RelationshipSetAttrValuesRequest content)
        {
            LogMethodHeader("RelationshipSetAttrValues");
            // The attribute list is logged by count only; two values log as "<Array, Length=2>".
            // Here the "<Array, " prefix is shared and only the tail switches between "null" and
            // the length.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "id", "[" + content.id + "]",
                "attrValueList", "<Array, " + (content.attrValueList == null ? "null" : "Length=" + content.attrValueList.Length) + ">"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipSetAttrValues] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipSetAttrValuesResponse response = new WS2_NS.StudioServiceController.RelationshipSetAttrValuesResponse();
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipSetAttrValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipSetAttrValues");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_id = Convert_ToCore_String(content.id);
                // The whole array is converted before the service call, so a conversion failure
                // aborts the request before this handler passes any value to the service.
                Core_NS.Development.Service.AttrValueInfo[] core_attrValueList = Convert_ToCore_Array_AttrValueInfo(content.attrValueList);
                // The id selects the relationship and the converted list carries the values.
                // Nothing is returned, so only an exception marks failure.
                service.RelationshipSetAttrValues(core_id, core_attrValueList);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipSetAttrValues", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Writes produce no output fields, so the response log is just the marker.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relationshipUpdate
        //
        // → POST Request:  RelationshipUpdateRequest
        // ← POST Response: RelationshipUpdateResponse
        // 
        [HttpPost, Route("api/relationshipUpdate")]
        public WS2_NS.StudioServiceController.RelationshipUpdateResponse relationshipUpdate([FromBody] WS2_NS.StudioServiceController.RelationshipUpdateRequest content)
        {
            LogMethodHeader("RelationshipUpdate");
            // As with qualificationUpdate, only whether the relationshipInfo object is present is
            // logged.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "relationshipInfo", "<RelationshipInfo" + (content.relationshipInfo == null ? ", null" : "") + ">"
            );
            else LogMessage("ERROR: Request parameters for method [RelationshipUpdate] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelationshipUpdateResponse response = new WS2_NS.StudioServiceController.RelationshipUpdateResponse();
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelationshipUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelationshipUpdate");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The entire web RelationshipInfo is converted to its core counterpart. This
                // handler does not check it for null first.
                Core_NS.Development.Service.RelationshipInfo core_relationshipInfo = Convert_ToCore_RelationshipInfo(content.relationshipInfo);
                // Which stored relationship is changed is determined by the service from the
                // converted object; the handler passes no separate id.
                service.RelationshipUpdate(core_relationshipInfo);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelationshipUpdate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relAttrDefChangeAttrType
        //
        // → POST Request:  RelAttrDefChangeAttrTypeRequest
        // ← POST Response: RelAttrDefChangeAttrTypeResponse
        // 
        [HttpPost, Route("api/relAttrDefChangeAttrType")]
        public WS2_NS.StudioServiceController.RelAttrDefChangeAttrTypeResponse relAttrDefChangeAttrType([FromBody] WS2_NS.StudioServiceController.RelAttrDefChangeAttrTypeRequest content)
        {
            LogMethodHeader("RelAttrDefChangeAttrType");
            // Both the definition id and the new attribute type id are logged, so a failed type
            // change can be traced to its inputs.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "relAttrDefId", "[" + content.relAttrDefId + "]",
                "attrTypeId", "[" + content.attrTypeId + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelAttrDefChangeAttrType] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelAttrDefChangeAttrTypeResponse response = new WS2_NS.StudioServiceController.RelAttrDefChangeAttrTypeResponse();
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelAttrDefChangeAttrType] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelAttrDefChangeAttrType");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The two ids are converted separately and passed in the order definition, then
                // type.
                string core_relAttrDefId = Convert_ToCore_String(content.relAttrDefId);
                string core_attrTypeId = Convert_ToCore_String(content.attrTypeId);
                // The handler does no checking of the type change itself. Any refusal by the
                // service arrives as an exception and becomes a failed result.
                service.RelAttrDefChangeAttrType(core_relAttrDefId, core_attrTypeId);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelAttrDefChangeAttrType", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relAttrDefGetIndexed
        //
        // → POST Request:  RelAttrDefGetIndexedRequest
        // ← POST Response: RelAttrDefGetIndexedResponse
        // 
        [HttpPost, Route("api/relAttrDefGetIndexed")]
        public WS2_NS.StudioServiceController.RelAttrDefGetIndexedResponse relAttrDefGetIndexed([FromBody] WS2_NS.StudioServiceController.RelAttrDefGetIndexedRequest content)
        {
            LogMethodHeader("RelAttrDefGetIndexed");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "id", "[" + content.id + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelAttrDefGetIndexed] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelAttrDefGetIndexedResponse response = new WS2_NS.StudioServiceController.RelAttrDefGetIndexedResponse();
            // bool preset to false. A failed call therefore returns indexed as false, and only
            // serviceResult separates that from a real false.
            response.indexed = false;
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelAttrDefGetIndexed] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelAttrDefGetIndexed");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_id = Convert_ToCore_String(content.id);
                bool core_indexed;
                // The flag comes back through an out parameter and is converted before being
                // stored on the response.
                service.RelAttrDefGetIndexed(core_id, out core_indexed);
                response.indexed = Convert_ToWS_Boolean(core_indexed);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelAttrDefGetIndexed", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Concatenating a bool uses its string form, so an indexed definition logs as "[True]"
            // and the preset or unindexed value as "[False]".
            LogMethodParams(MethodParametersType.Response,
                "indexed", "[" + response.indexed + "]"
            );
            response.serviceResult = serviceResult;
            return response;
        }
        // API: http://servername/apifolder/relAttrDefGetInfo
        //
        // → POST Request:  RelAttrDefGetInfoRequest
        // ← POST Response: RelAttrDefGetInfoResponse
        // 
        [HttpPost, Route("api/relAttrDefGetInfo")]
        public WS2_NS.StudioServiceController.RelAttrDefGetInfoResponse relAttrDefGetInfo([FromBody] WS2_NS.StudioServiceController.RelAttrDefGetInfoRequest content)
        {
            LogMethodHeader("RelAttrDefGetInfo");
            // The request field here is relAttrDefId, whereas relAttrDefGetIndexed reads a field
            // named id. Each handler logs and converts its field under its own name.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                "relAttrDefId", "[" + content.relAttrDefId + "]"
            );
            else LogMessage("ERROR: Request parameters for method [RelAttrDefGetInfo] could not be retrieved.");

            ServiceResult serviceResult = null;
            WS2_NS.StudioServiceController.RelAttrDefGetInfoResponse response = new WS2_NS.StudioServiceController.RelAttrDefGetInfoResponse();
            // Preset so that a failed lookup returns a null relAttrDefInfo.
            response.relAttrDefInfo = null;
            try
            {
                if (content == null) throw new IceNetServiceException("Request parameters for method [RelAttrDefGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelAttrDefGetInfo");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                string core_relAttrDefId = Convert_ToCore_String(content.relAttrDefId);
                Core_NS.Development.Service.RelAttrDefInfo core_relAttrDefInfo;
                // The definition details come back through an out parameter and are converted only
                // after the call returns without throwing.
                service.RelAttrDefGetInfo(core_relAttrDefId, out core_relAttrDefInfo);
                response.relAttrDefInfo = Convert_ToWS_RelAttrDefInfo(core_relAttrDefInfo);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("RelAttrDefGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Presence-only summary in the same format as the other single-object outputs, e.g.
            // "<RelAttrDefInfo, null>" after a failure.
            LogMethodParams(MethodParametersType.Response,
                "relAttrDefInfo", "<RelAttrDefInfo" + (response.relAttrDefInfo == null ? ", null" : "") + ">"
            );
            // Attached last, as in every handler, so the returned object pairs the logged outputs
            // with their pass or fail result.
            response.serviceResult = serviceResult;
            return response;
        }
    }
}
