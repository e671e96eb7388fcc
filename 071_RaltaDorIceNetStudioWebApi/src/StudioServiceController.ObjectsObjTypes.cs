/*
 * Exposes object and object-type operations of StudioService as HTTP POST endpoints that read a
 * JSON request body and answer with a response object carrying a ServiceResult, so domain errors
 * come back in that result instead of escaping as exceptions. Every endpoint runs the same
 * sequence: log the method name and a summary of the request, then, inside one try block, reject a
 * null body, authenticate the caller, get a StudioService from ServiceFactory, register providers
 * on it, convert each request field with a Convert_ToCore_ helper, call the domain method of the
 * same name, and convert any out values back with a Convert_ToWS_ helper. Any exception in that
 * block is logged and turned into a failed result; otherwise a passed result is built. The result
 * and a summary of the response are logged, and the result is stored on the response just before
 * it is returned. The controller keeps no state between calls; each call gets its service inside
 * its own try block.
 */
using System;
using System.Web;
using System.Web.Http;
using Newtonsoft.Json;

// Service classes

using RaltaDor.IceNet.Sdk.Service;

// Domain classes

using RaltaDor.IceNet.Domain.Development.Service;

// Rest/Web classes

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;

// Controller class

namespace RaltaDor.IceNet.Studio.Web.Api {
    // StudioServiceController class

    public partial class StudioServiceController : IceNetApiController {

        // method objectGetTableAttrValues

        [HttpPost]
        [Route("api/objectGetTableAttrValues")]
        public ObjectGetTableAttrValuesResponse objectGetTableAttrValues([FromBody] ObjectGetTableAttrValuesRequest content) {

            // log
            LogMethodHeader("ObjectGetTableAttrValues");
            // The request summary is written before the try block, so it is logged even when the
            // call later fails. String values are wrapped in brackets, and C# turns a null string
            // into an empty one when concatenating, so a null id and an empty id both log as "[]".
            // A null body only logs an error line here; the check inside the try then turns it
            // into a failed result.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjectGetTableAttrValues] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response is created outside the try so the same object can be returned on both
            // the passed and the failed path; only serviceResult and the output field differ
            // between them.
            ObjectGetTableAttrValuesResponse wsResponse = new ObjectGetTableAttrValuesResponse();
            // Starting from null means a failure anywhere before the conversion below leaves
            // tableAttrValues null, and the response log then shows "<Array, null>" instead of a
            // length.
            wsResponse.tableAttrValues = null;
            // Everything that can fail for a domain reason sits in this block, so the single catch
            // below can turn it into a failed ServiceResult instead of an exception reaching the
            // caller.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectGetTableAttrValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectGetTableAttrValues" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // Declared without a value because it is passed as out: C# requires
                // ObjectGetTableAttrValues to assign it before returning normally, so it is always
                // set when it is converted below.
                RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] tableAttrValues;

                // call service method
                domSvc.ObjectGetTableAttrValues(id, out tableAttrValues);

                // get response
                wsResponse.tableAttrValues = Convert_ToWS_Array_TableAttrValueRowInfo(tableAttrValues);
                // The passed result is built only after the output conversion, so an exception
                // thrown by Convert_ToWS_Array_TableAttrValueRowInfo still produces a failed
                // result even though the domain call itself completed.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // The catch takes every exception type, including the IceNetServiceException
                // thrown for a null body and anything thrown during authentication or provider
                // registration, so the caller learns of the failure only through serviceResult.
                LogException("ObjectGetTableAttrValues", exc);
                // From here on wsSvcResult is set on both the passed and the failed path, so the
                // later logging and assignment see a real result rather than the initial null.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // Only the length of the array is logged, not its rows: three rows log "<Array,
            // Length=3>". This runs after the try/catch, so on failure the field is still the null
            // set before the try.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "tableAttrValues", "<Array, " + (wsResponse.tableAttrValues == null ? "null" : "Length=" + wsResponse.tableAttrValues.Length.ToString()) + ">",
            });

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The method returns normally on both paths; callers must inspect serviceResult to
            // tell success from failure, because no exception leaves the endpoint once the try
            // block has started.
            return wsResponse;
        }

        // method objectLock

        [HttpPost]
        [Route("api/objectLock")]
        public ObjectLockResponse objectLock([FromBody] ObjectLockRequest content) {

            // log
            LogMethodHeader("ObjectLock");
            // Only id is summarized; the same bracket rule applies, so a missing id logs as "[]"
            // and is passed on to the domain call without being rejected here.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjectLock] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // ObjectLock returns no data, so the response carries only serviceResult and needs no
            // output field reset to null before the try.
            ObjectLockResponse wsResponse = new ObjectLockResponse();
            // Authentication happens inside the try: a caller who fails it gets a failed result
            // instead of an unhandled exception, and no StudioService is requested or registered
            // for that caller.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectLock] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectLock" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);

                // call service method
                domSvc.ObjectLock(id);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under the domain method name "ObjectLock", not the route name
                // "objectLock", so it matches the header written at the start.
                LogException("ObjectLock", exc);
                // The failed result is built from the caught exception itself, so the caller
                // receives whatever CreateServiceResultFailed takes from it, not a generic
                // message.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // Called without a name/value array because ObjectLockResponse has no output field to
            // summarize.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The outcome of the lock is visible to the caller only through serviceResult; the
            // response has no other field.
            return wsResponse;
        }

        // method objectMoveTo

        [HttpPost]
        [Route("api/objectMoveTo")]
        public ObjectMoveToResponse objectMoveTo([FromBody] ObjectMoveToRequest content) {

            // log
            LogMethodHeader("ObjectMoveTo");
            // Each pair of entries in the array is a name followed by its formatted value, so id
            // and folderId appear in that order in the log.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "folderId", "[" + content.folderId + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjectMoveTo] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // As with the other endpoints that return no data, only serviceResult is filled in
            // before returning.
            ObjectMoveToResponse wsResponse = new ObjectMoveToResponse();
            // The null-body check, authentication, service creation and both conversions all come
            // before the domain call, so a failure in any of them means ObjectMoveTo is never
            // invoked.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectMoveTo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectMoveTo" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();
                
                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // id and folderId are both plain strings, so the compiler would not notice if they
                // were swapped; the domain ObjectMoveTo receives them in this order.
                string folderId = Convert_ToCore_String(content.folderId);

                // call service method
                domSvc.ObjectMoveTo(id, folderId);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Exceptions from the domain move and from the conversions above are logged the
                // same way and cannot be told apart from this log call alone.
                LogException("ObjectMoveTo", exc);
                // Whatever was thrown is turned into a failed result; the response carries no
                // partial data from this call.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // No output values exist, so only the response marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // serviceResult is the only field the caller needs to read to learn whether the move
            // happened.
            return wsResponse;
        }

        // method objectOrderRelationships

        [HttpPost]
        [Route("api/objectOrderRelationships")]
        public ObjectOrderRelationshipsResponse objectOrderRelationships([FromBody] ObjectOrderRelationshipsRequest content) {

            // log
            LogMethodHeader("ObjectOrderRelationships");
            // relDirection is logged through ToString(), and orderesRelationshipIds only by
            // length, so four ids log as "<Array, Length=4>" and a missing array as "<Array,
            // null>"; the ids themselves never reach the log.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "relTypeId", "[" + content.relTypeId + "]",
                "relDirection", "[" + content.relDirection.ToString() + "]",
                "orderesRelationshipIds", "<Array, " + (content.orderesRelationshipIds == null ? "null" : "Length=" + content.orderesRelationshipIds.Length.ToString()) + ">",
            }); else LogMessage("ERROR: Request parameters for method [ObjectOrderRelationships] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response is created before the null check so that a null body still yields a
            // returnable object with a failed result.
            ObjectOrderRelationshipsResponse wsResponse = new ObjectOrderRelationshipsResponse();
            // All four parameters are converted before the domain call, so a conversion failure
            // means ObjectOrderRelationships is not invoked for this request.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectOrderRelationships] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectOrderRelationships" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // relTypeId goes through the same string converter as id; both are passed on as
                // converted, without a check here.
                string relTypeId = Convert_ToCore_String(content.relTypeId);
                // The domain method takes the domain RelDirection type, so the web value must go
                // through Convert_ToCore_RelDirection before the call.
                RaltaDor.IceNet.Domain.Development.Service.RelDirection relDirection = Convert_ToCore_RelDirection(content.relDirection);
                // The whole array is converted in one call; the result is handed to
                // ObjectOrderRelationships as the last argument, after id, relTypeId and
                // relDirection.
                string[] orderesRelationshipIds = Convert_ToCore_Array_String(content.orderesRelationshipIds);

                // call service method
                domSvc.ObjectOrderRelationships(id, relTypeId, relDirection, orderesRelationshipIds);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjectOrderRelationships", the same name used in the header and in
                // the null-body exception, so all log lines for one call share it.
                LogException("ObjectOrderRelationships", exc);
                // A failed result replaces the passed one only when something in the try threw;
                // the two assignments are exclusive.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // The response has no data fields, so only the marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The caller must read serviceResult to know whether the new order was applied.
            return wsResponse;
        }

        // method objectSetAttrValues

        [HttpPost]
        [Route("api/objectSetAttrValues")]
        public ObjectSetAttrValuesResponse objectSetAttrValues([FromBody] ObjectSetAttrValuesRequest content) {

            // log
            LogMethodHeader("ObjectSetAttrValues");
            // attrValueList is summarized only by length, e.g. "<Array, Length=2>" for two values,
            // so individual attribute values never appear in the log.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "attrValueList", "<Array, " + (content.attrValueList == null ? "null" : "Length=" + content.attrValueList.Length.ToString()) + ">",
            }); else LogMessage("ERROR: Request parameters for method [ObjectSetAttrValues] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // Only serviceResult is filled in on this response; there is no output field to reset.
            ObjectSetAttrValuesResponse wsResponse = new ObjectSetAttrValuesResponse();
            // As in every endpoint here, the null-body check is the first step inside the try so
            // its exception goes through the same catch.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectSetAttrValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectSetAttrValues" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // The web attribute list is converted to the domain AttrValueInfo array in one
                // step before the domain call; if this throws, ObjectSetAttrValues is not reached.
                RaltaDor.IceNet.Domain.Development.Service.AttrValueInfo[] attrValueList = Convert_ToCore_Array_AttrValueInfo(content.attrValueList);

                // call service method
                domSvc.ObjectSetAttrValues(id, attrValueList);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // The log line names the domain operation, which keeps it distinct from the
                // table-valued ObjectSetTableAttrValues below.
                LogException("ObjectSetAttrValues", exc);
                // Any exception from the domain write becomes a failed result here; the response
                // holds no data to show what may already have been written.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // No output fields exist, so only the response marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The result of the write is carried only in serviceResult.
            return wsResponse;
        }

        // method objectSetTableAttrValues

        [HttpPost]
        [Route("api/objectSetTableAttrValues")]
        public ObjectSetTableAttrValuesResponse objectSetTableAttrValues([FromBody] ObjectSetTableAttrValuesRequest content) {

            // log
            LogMethodHeader("ObjectSetTableAttrValues");
            // Table rows are summarized only by count, e.g. "<Array, Length=5>" for five rows; a
            // null list logs "<Array, null>".
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "tableAttrValues", "<Array, " + (content.tableAttrValues == null ? "null" : "Length=" + content.tableAttrValues.Length.ToString()) + ">",
            }); else LogMessage("ERROR: Request parameters for method [ObjectSetTableAttrValues] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // Like the other write endpoints, this response has only serviceResult to fill in.
            ObjectSetTableAttrValuesResponse wsResponse = new ObjectSetTableAttrValuesResponse();
            // The try covers authentication as well as the write, so an unauthenticated caller
            // also gets a failed result rather than an exception.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectSetTableAttrValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectSetTableAttrValues" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // Rows travel as TableAttrValueRowInfo in both directions:
                // objectGetTableAttrValues converts them out with
                // Convert_ToWS_Array_TableAttrValueRowInfo, and this endpoint converts them in
                // with Convert_ToCore_Array_TableAttrValueRowInfo.
                RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] tableAttrValues = Convert_ToCore_Array_TableAttrValueRowInfo(content.tableAttrValues);

                // call service method
                domSvc.ObjectSetTableAttrValues(id, tableAttrValues);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Conversion errors and domain errors are logged under the same name here.
                LogException("ObjectSetTableAttrValues", exc);
                // The failed result is built from the caught exception, whatever its type.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // No output fields, so only the marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The caller reads serviceResult to learn whether the rows were stored.
            return wsResponse;
        }

        // method objectUnLock

        [HttpPost]
        [Route("api/objectUnLock")]
        public ObjectUnLockResponse objectUnLock([FromBody] ObjectUnLockRequest content) {

            // log
            LogMethodHeader("ObjectUnLock");
            // Takes the same single id as objectLock; both endpoints log and convert it the same
            // way.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjectUnLock] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // ObjectUnLockResponse carries only serviceResult, so nothing else needs an initial
            // value.
            ObjectUnLockResponse wsResponse = new ObjectUnLockResponse();
            // The null-body check comes first inside the try, ahead of authentication, so a call
            // with no body fails without an authentication attempt.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectUnLock] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectUnLock" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);

                // call service method
                domSvc.ObjectUnLock(id);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged as "ObjectUnLock", matching the header and the null-body message for this
                // endpoint.
                LogException("ObjectUnLock", exc);
                // An exception from ObjectUnLock is reported the same way as one from ObjectLock:
                // as a failed result, not as an error status.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // Only the marker is logged, since the response has no data fields.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The outcome of the unlock is carried only in serviceResult.
            return wsResponse;
        }

        // method objectUpdate

        [HttpPost]
        [Route("api/objectUpdate")]
        public ObjectUpdateResponse objectUpdate([FromBody] ObjectUpdateRequest content) {

            // log
            LogMethodHeader("ObjectUpdate");
            // The object is logged only as a type tag, "<ObjectInfoEx>" when present or
            // "<ObjectInfoEx, null>" when absent; none of its fields are written to the log.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "objectInfo", "<ObjectInfoEx" + (content.objectInfo == null ? ", null" : "") + ">",
            }); else LogMessage("ERROR: Request parameters for method [ObjectUpdate] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response holds only serviceResult; any changes made by the update are not echoed
            // back.
            ObjectUpdateResponse wsResponse = new ObjectUpdateResponse();
            // This endpoint takes a single object instead of an id, so the one conversion in this
            // block is Convert_ToCore_ObjectInfoEx.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjectUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjectUpdate" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo = Convert_ToCore_ObjectInfoEx(content.objectInfo);

                // call service method
                domSvc.ObjectUpdate(objectInfo);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Failures in converting the ObjectInfoEx and failures in the domain update are
                // logged under the same name.
                LogException("ObjectUpdate", exc);
                // The failed result is built from whatever was thrown.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // No output fields, so only the marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The caller must read serviceResult to know whether the update was applied.
            return wsResponse;
        }

        // method objTypeAddSupertype

        [HttpPost]
        [Route("api/objTypeAddSupertype")]
        public ObjTypeAddSupertypeResponse objTypeAddSupertype([FromBody] ObjTypeAddSupertypeRequest content) {

            // log
            LogMethodHeader("ObjTypeAddSupertype");
            // id and supertypeId are logged in that order, both in brackets.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "supertypeId", "[" + content.supertypeId + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjTypeAddSupertype] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // Only serviceResult is set on this response.
            ObjTypeAddSupertypeResponse wsResponse = new ObjTypeAddSupertypeResponse();
            // Both ids are converted before the domain call, so a conversion failure means
            // ObjTypeAddSupertype is never invoked.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjTypeAddSupertype] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeAddSupertype" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // supertypeId is the second argument to ObjTypeAddSupertype; like id it is a plain
                // string, so the order of the two arguments is not checked by the compiler.
                string supertypeId = Convert_ToCore_String(content.supertypeId);

                // call service method
                domSvc.ObjTypeAddSupertype(id, supertypeId);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjTypeAddSupertype", the domain method name.
                LogException("ObjTypeAddSupertype", exc);
                // Any exception, whether from conversion, authentication or the domain call, ends
                // up here as a failed result.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // Only the marker is logged, since the response has no data fields.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The success of adding the supertype is visible only through serviceResult.
            return wsResponse;
        }

        // method objTypeCreate

        [HttpPost]
        [Route("api/objTypeCreate")]
        public ObjTypeCreateResponse objTypeCreate([FromBody] ObjTypeCreateRequest content) {

            // log
            LogMethodHeader("ObjTypeCreate");
            // Six fields are summarized; _abstract and bulk are logged through ToString(), the
            // rest as bracketed strings where null shows as "[]".
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "name", "[" + content.name + "]",
                "displayName", "[" + content.displayName + "]",
                "description", "[" + content.description + "]",
                "_abstract", "[" + content._abstract.ToString() + "]",
                "bulk", "[" + content.bulk.ToString() + "]",
                "packageId", "[" + content.packageId + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjTypeCreate] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response is created before the try so it can be returned even if the null check
            // fails.
            ObjTypeCreateResponse wsResponse = new ObjTypeCreateResponse();
            // Starting from null means any failure before the conversion leaves objTypeInfo null,
            // and the response log then reads "<ObjTypeInfo, null>".
            wsResponse.objTypeInfo = null;
            // All six inputs are converted before the call, so a conversion failure means
            // ObjTypeCreate is not reached and nothing is created by this request.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjTypeCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeCreate" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string name = Convert_ToCore_String(content.name);
                // displayName and description use the same string converter as name.
                string displayName = Convert_ToCore_String(content.displayName);
                string description = Convert_ToCore_String(content.description);
                // The domain method takes plain bool values, so _abstract and bulk must pass
                // through Convert_ToCore_Boolean first.
                bool _abstract = Convert_ToCore_Boolean(content._abstract);
                bool bulk = Convert_ToCore_Boolean(content.bulk);
                // packageId is the last input parameter; the domain call below takes the inputs in
                // the same order as they are converted here.
                string packageId = Convert_ToCore_String(content.packageId);
                // Declared unassigned and passed as out, so C# requires ObjTypeCreate to set it
                // before a normal return.
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo objTypeInfo;

                // call service method
                domSvc.ObjTypeCreate(name, displayName, description, _abstract, bulk, packageId, out objTypeInfo);

                // get response
                wsResponse.objTypeInfo = Convert_ToWS_ObjTypeInfo(objTypeInfo);
                // The passed result follows the output conversion, so a failure in
                // Convert_ToWS_ObjTypeInfo also yields a failed result.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjTypeCreate", the domain method name.
                LogException("ObjTypeCreate", exc);
                // On this path objTypeInfo in the response stays whatever it was when the
                // exception occurred.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // The created type is logged only as a tag, "<ObjTypeInfo>" or "<ObjTypeInfo, null>",
            // never by its contents.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "objTypeInfo", "<ObjTypeInfo" + (wsResponse.objTypeInfo == null ? ", null" : "") + ">",
            });

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // serviceResult is set after the response log, so the caller receives both the
            // converted type and the result in one object.
            return wsResponse;
        }

        // method objTypeCreateAnnotation

        [HttpPost]
        [Route("api/objTypeCreateAnnotation")]
        public ObjTypeCreateAnnotationResponse objTypeCreateAnnotation([FromBody] ObjTypeCreateAnnotationRequest content) {

            // log
            LogMethodHeader("ObjTypeCreateAnnotation");
            // targetType is logged through ToString(); the other five values are bracketed
            // strings, where null logs as "[]".
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "annotationTypeId", "[" + content.annotationTypeId + "]",
                "targetType", "[" + content.targetType.ToString() + "]",
                "targetId", "[" + content.targetId + "]",
                "name", "[" + content.name + "]",
                "description", "[" + content.description + "]",
                "packageId", "[" + content.packageId + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjTypeCreateAnnotation] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response is created before the try so it can be returned on both paths.
            ObjTypeCreateAnnotationResponse wsResponse = new ObjTypeCreateAnnotationResponse();
            // A failure before the output conversion leaves createdAnnotation null, which the
            // response log shows as "<AnnotationInfo, null>".
            wsResponse.createdAnnotation = null;
            // All six inputs are converted before the domain call, so a conversion failure means
            // ObjTypeCreateAnnotation is not invoked.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjTypeCreateAnnotation] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeCreateAnnotation" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string annotationTypeId = Convert_ToCore_String(content.annotationTypeId);
                // targetType is the only input here that is not a string; it is converted to the
                // domain AnnotationTargetType before the call.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType targetType = Convert_ToCore_AnnotationTargetType(content.targetType);
                string targetId = Convert_ToCore_String(content.targetId);
                string name = Convert_ToCore_String(content.name);
                string description = Convert_ToCore_String(content.description);
                // packageId is converted last, matching its position as the last input of
                // ObjTypeCreateAnnotation.
                string packageId = Convert_ToCore_String(content.packageId);
                // Passed as out, so C# requires the domain call to assign it before returning
                // normally.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo createdAnnotation;

                // call service method
                domSvc.ObjTypeCreateAnnotation(annotationTypeId, targetType, targetId, name, description, packageId, out createdAnnotation);

                // get response
                wsResponse.createdAnnotation = Convert_ToWS_AnnotationInfo(createdAnnotation);
                // Built only after Convert_ToWS_AnnotationInfo succeeds, so an output conversion
                // failure also yields a failed result.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjTypeCreateAnnotation", the same name used in the header.
                LogException("ObjTypeCreateAnnotation", exc);
                // The failed result is built from the caught exception.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // The created annotation is logged only as a tag showing whether it is null.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "createdAnnotation", "<AnnotationInfo" + (wsResponse.createdAnnotation == null ? ", null" : "") + ">",
            });

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // Returned with serviceResult and createdAnnotation; on failure createdAnnotation is
            // normally null.
            return wsResponse;
        }

        // method objTypeCreateAttrDef

        [HttpPost]
        [Route("api/objTypeCreateAttrDef")]
        public ObjTypeCreateAttrDefResponse objTypeCreateAttrDef([FromBody] ObjTypeCreateAttrDefRequest content) {

            // log
            LogMethodHeader("ObjTypeCreateAttrDef");
            // attrDefStorageType is logged through ToString(); the other values are bracketed
            // strings, where null logs as "[]".
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
                "attrDefName", "[" + content.attrDefName + "]",
                "attrDefDisplayName", "[" + content.attrDefDisplayName + "]",
                "attrDefDescription", "[" + content.attrDefDescription + "]",
                "attrDefStorageType", "[" + content.attrDefStorageType.ToString() + "]",
                "attrTypeId", "[" + content.attrTypeId + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjTypeCreateAttrDef] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response is created outside the try so it can be returned on both paths.
            ObjTypeCreateAttrDefResponse wsResponse = new ObjTypeCreateAttrDefResponse();
            // Starting from null means a failed call logs the response id as "[]", because the
            // null string becomes empty when concatenated.
            wsResponse.attrDefId = null;
            // All six inputs are converted before the call, so ObjTypeCreateAttrDef is not invoked
            // if any conversion throws.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjTypeCreateAttrDef] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeCreateAttrDef" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);
                // attrDefName, attrDefDisplayName and attrDefDescription use the same string
                // converter as id.
                string attrDefName = Convert_ToCore_String(content.attrDefName);
                string attrDefDisplayName = Convert_ToCore_String(content.attrDefDisplayName);
                string attrDefDescription = Convert_ToCore_String(content.attrDefDescription);
                // The domain method takes the domain AttrStorageType, so the web value goes
                // through Convert_ToCore_AttrStorageType before the call.
                RaltaDor.IceNet.Domain.Development.Service.AttrStorageType attrDefStorageType = Convert_ToCore_AttrStorageType(content.attrDefStorageType);
                string attrTypeId = Convert_ToCore_String(content.attrTypeId);
                // The new definition's id comes back as an out string, so C# requires the domain
                // call to assign it before a normal return.
                string attrDefId;

                // call service method
                domSvc.ObjTypeCreateAttrDef(id, attrDefName, attrDefDisplayName, attrDefDescription, attrDefStorageType, attrTypeId, out attrDefId);

                // get response
                wsResponse.attrDefId = Convert_ToWS_String(attrDefId);
                // Built after the id is converted with Convert_ToWS_String, so a failure there
                // also yields a failed result.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjTypeCreateAttrDef", the domain method name.
                LogException("ObjTypeCreateAttrDef", exc);
                // The failed result is built from the caught exception; attrDefId keeps its null
                // start value unless it was already assigned.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // Unlike the object outputs, this string id is logged in full, in brackets, so a
            // created id shows up in the response log.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "attrDefId", "[" + wsResponse.attrDefId + "]",
            });

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // The caller reads the new id from attrDefId and the outcome from serviceResult.
            return wsResponse;
        }

        // method objTypeDestroy

        [HttpPost]
        [Route("api/objTypeDestroy")]
        public ObjTypeDestroyResponse objTypeDestroy([FromBody] ObjTypeDestroyRequest content) {

            // log
            LogMethodHeader("ObjTypeDestroy");
            // Takes only the id of the type to destroy; it is logged in brackets like the other
            // ids.
            if (content != null) LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + content.id + "]",
            }); else LogMessage("ERROR: Request parameters for method [ObjTypeDestroy] could not be retrieved.");

            // get response
            ServiceResult wsSvcResult = null;
            // The response holds only serviceResult, so there is nothing else to initialize.
            ObjTypeDestroyResponse wsResponse = new ObjTypeDestroyResponse();
            // The null-body check, authentication, service setup and id conversion all come before
            // the domain call, so a failure in any of them means ObjTypeDestroy is never invoked.
            try {

                // check content
                if (content == null) throw new IceNetServiceException("Request parameters for method [ObjTypeDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "ObjTypeDestroy" });

                // authorize user
                this.AuthenticateUserAndUpdateTicket();

                // create service
                StudioService domSvc = ServiceFactory.CreateService<StudioService>();

                // register service + all infra providers
                this.RegisterProviders(domSvc);

                // get method parameters
                string id = Convert_ToCore_String(content.id);

                // call service method
                domSvc.ObjTypeDestroy(id);

                // get response
                wsSvcResult = ServiceResultBuilder.CreateServiceResultPassed();

            } catch (Exception exc) {
                // Logged under "ObjTypeDestroy", the domain method name.
                LogException("ObjTypeDestroy", exc);
                // A failed result is returned here in place of an exception.
                wsSvcResult = ServiceResultBuilder.CreateServiceResultFailed(exc);
            }

            // log
            LogServiceResult(wsSvcResult);
            // No output fields, so only the marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // set response result
            wsResponse.serviceResult = wsSvcResult;
            // Whether the type was destroyed is reported only through serviceResult.
            return wsResponse;
        }
    }
}
