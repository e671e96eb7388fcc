/*
 * Exposes HTTP POST endpoints that pass GUI synchronization, number range and attribute index
 * requests to a StudioService and wrap what it returns in response objects. Every action follows
 * the same path. It logs a header and a request summary, then presets the response fields. Inside
 * a try it rejects a null body, authenticates, creates the service through ServiceFactory and
 * registers providers on it. It converts web types to core types, calls the service, and converts
 * the out parameters back. Any exception raised in that try is logged and returned as a failed
 * ServiceResult, not rethrown. Each request gets its own service instance, so this code keeps no
 * state between calls.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
    using System;
    using System.Net.Http;
    using System.Web;
    using System.Web.Http;
    using RaltaDor.IceNet.Domain.Development.Service;
    using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Web.Rest;

    public partial class StudioServiceController : IceNetApiController
    {
        #region Service methods

        /// <summary>
        /// Route api/guiServiceSyncData. Sends the GUI's object and relationship string lists to
        /// StudioService.GuiServiceSyncData and returns the four lists it fills: two deleted-entry
        /// string lists, an ObjectInfoEx array and a RelationshipInfo array.
        /// </summary>
        [HttpPost]
        [Route("api/guiServiceSyncData")]
        public GuiServiceSyncDataResponse guiServiceSyncData([FromBody] GuiServiceSyncDataRequest content)
        {
            // The header is logged before the null check, so a request with no readable body still
            // leaves a log entry that names the method.
            LogMethodHeader("GuiServiceSyncData");

            // Only array lengths are logged, never the contents. A list of 3 entries logs as
            // "<Array, Length=3>" and a missing list as "<Array, null>". The null check only
            // guards the dereference here; a null body is rejected later, inside the try.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "guiObjectList", "<Array, " + (content.guiObjectList == null ? "null" : "Length=" + content.guiObjectList.Length) + ">", "guiRelationshipList", "<Array, " + (content.guiRelationshipList == null ? "null" : "Length=" + content.guiRelationshipList.Length) + ">");
            else
                LogMessage("ERROR: Request parameters for method [GuiServiceSyncData] could not be retrieved.");

            // Both the success path and the catch assign this, so it is never null when it is
            // attached to the response at the end.
            ServiceResult serviceResult = null;

            // The fields are preset to null so that a failure before conversion returns null
            // lists, and the response log below reports "null" for them.
            GuiServiceSyncDataResponse response = new GuiServiceSyncDataResponse();
            response.deletedObjectList = null;
            response.deletedRelationshipList = null;
            response.objectList = null;
            response.relationshipList = null;

            try
            {
                // Throwing inside the try instead of returning early sends a missing body through
                // the same catch. The result is a failed ServiceResult with
                // CommonParameterValueIsNull, followed by the same trailing logs.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [GuiServiceSyncData] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "GuiServiceSyncData");

                // This runs before the service is created, so an exception here skips all service
                // work and becomes a failed result.
                AuthenticateUserAndUpdateTicket();

                // A new service instance is created for each request, and providers are registered
                // on it before any of its methods is called.
                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The inner block only scopes the core-side locals. Inputs are converted to
                    // core types before the call; outputs start as null and are filled through the
                    // service's out parameters.
                    String[] guiObjectList = Convert_ToCore_Array_String(content.guiObjectList);
                    String[] guiRelationshipList = Convert_ToCore_Array_String(content.guiRelationshipList);
                    String[] deletedObjectList = null;
                    String[] deletedRelationshipList = null;
                    RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList = null;
                    RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] relationshipList = null;

                    // All results arrive through out parameters, matched by position, so argument
                    // order here must match the service signature.
                    iceNetService.GuiServiceSyncData(
                        guiObjectList,
                        guiRelationshipList,
                        out deletedObjectList,
                        out deletedRelationshipList,
                        out objectList,
                        out relationshipList);

                    // Outputs are converted back one field at a time. If a later conversion
                    // throws, fields already assigned stay on the returned response while
                    // serviceResult reports a failure.
                    response.deletedObjectList = Convert_ToWS_Array_String(deletedObjectList);
                    response.deletedRelationshipList = Convert_ToWS_Array_String(deletedRelationshipList);
                    response.objectList = Convert_ToWS_Array_ObjectInfoEx(objectList);
                    response.relationshipList = Convert_ToWS_Array_RelationshipInfo(relationshipList);
                }

                // This line is reached only when every step above completed without an exception.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Catches any exception from the try, whether from the parameter check,
                // authentication, the service call or a conversion. It logs the exception and
                // turns it into a failed ServiceResult that is returned to the caller.
                LogException("GuiServiceSyncData", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // The result and the response summary are logged after the try/catch, so both outcomes
            // are recorded.
            LogServiceResult(serviceResult);
            // Uses the same length-only format as the request log. After a failure, the lists
            // preset to null show as "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                "deletedObjectList", "<Array, " + (response.deletedObjectList == null ? "null" : "Length=" + response.deletedObjectList.Length) + ">", "deletedRelationshipList", "<Array, " + (response.deletedRelationshipList == null ? "null" : "Length=" + response.deletedRelationshipList.Length) + ">", "objectList", "<Array, " + (response.objectList == null ? "null" : "Length=" + response.objectList.Length) + ">", "relationshipList", "<Array, " + (response.relationshipList == null ? "null" : "Length=" + response.relationshipList.Length) + ">");

            // serviceResult is attached last, after logging. Callers must check it to tell a
            // failure apart from a success, because a failure also returns a normal response
            // object.
            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/guiServiceSyncModel. Sends object type, relationship type and package name
        /// lists plus a sync mode to StudioService.GuiServiceSyncModel. Returns three deleted-name
        /// lists plus ObjTypeDetails and RelTypeDetails arrays.
        /// </summary>
        [HttpPost]
        [Route("api/guiServiceSyncModel")]
        public GuiServiceSyncModelResponse guiServiceSyncModel([FromBody] GuiServiceSyncModelRequest content)
        {
            LogMethodHeader("GuiServiceSyncModel");

            // syncMode is concatenated into brackets, while the three name lists log only their
            // lengths.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "guiObjectTypeNameList", "<Array, " + (content.guiObjectTypeNameList == null ? "null" : "Length=" + content.guiObjectTypeNameList.Length) + ">", "guiRelationshipTypeNameList", "<Array, " + (content.guiRelationshipTypeNameList == null ? "null" : "Length=" + content.guiRelationshipTypeNameList.Length) + ">", "guiPackageNameList", "<Array, " + (content.guiPackageNameList == null ? "null" : "Length=" + content.guiPackageNameList.Length) + ">", "syncMode", "[" + content.syncMode + "]");
            else
                LogMessage("ERROR: Request parameters for method [GuiServiceSyncModel] could not be retrieved.");

            ServiceResult serviceResult = null;

            // All five output fields are preset to null, so a failed call returns them all as
            // null.
            GuiServiceSyncModelResponse response = new GuiServiceSyncModelResponse();
            response.deletedObjectTypeNameList = null;
            response.deletedRelationshipTypeNameList = null;
            response.deletedPackageNameList = null;
            response.objectTypeList = null;
            response.relationshipTypeList = null;

            try
            {
                // As in the other actions, a missing body becomes a failed result, not an
                // unhandled error.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [GuiServiceSyncModel] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "GuiServiceSyncModel");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    String[] guiObjectTypeNameList = Convert_ToCore_Array_String(content.guiObjectTypeNameList);
                    String[] guiRelationshipTypeNameList = Convert_ToCore_Array_String(content.guiRelationshipTypeNameList);
                    String[] guiPackageNameList = Convert_ToCore_Array_String(content.guiPackageNameList);
                    // syncMode is the only non-array input and has its own converter. Because
                    // conversion comes before the call, a conversion failure aborts the request
                    // before the service is invoked.
                    RaltaDor.IceNet.Domain.Development.Service.SyncMode syncMode = Convert_ToCore_SyncMode(content.syncMode);
                    String[] deletedObjectTypeNameList = null;
                    String[] deletedRelationshipTypeNameList = null;
                    String[] deletedPackageNameList = null;
                    RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] objectTypeList = null;
                    RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[] relationshipTypeList = null;

                    // Four inputs go in and five outputs come out, by position. Adding a parameter
                    // means updating this call, the response preset, the conversions below and the
                    // response log together.
                    iceNetService.GuiServiceSyncModel(
                        guiObjectTypeNameList,
                        guiRelationshipTypeNameList,
                        guiPackageNameList,
                        syncMode,
                        out deletedObjectTypeNameList,
                        out deletedRelationshipTypeNameList,
                        out deletedPackageNameList,
                        out objectTypeList,
                        out relationshipTypeList);

                    // Deleted names come back as plain string arrays, while the type details use
                    // their own array converters.
                    response.deletedObjectTypeNameList = Convert_ToWS_Array_String(deletedObjectTypeNameList);
                    response.deletedRelationshipTypeNameList = Convert_ToWS_Array_String(deletedRelationshipTypeNameList);
                    response.deletedPackageNameList = Convert_ToWS_Array_String(deletedPackageNameList);
                    response.objectTypeList = Convert_ToWS_Array_ObjTypeDetails(objectTypeList);
                    response.relationshipTypeList = Convert_ToWS_Array_RelTypeDetails(relationshipTypeList);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("GuiServiceSyncModel", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs each of the five response arrays only as null or a length.
            LogMethodParams(MethodParametersType.Response,
                "deletedObjectTypeNameList", "<Array, " + (response.deletedObjectTypeNameList == null ? "null" : "Length=" + response.deletedObjectTypeNameList.Length) + ">", "deletedRelationshipTypeNameList", "<Array, " + (response.deletedRelationshipTypeNameList == null ? "null" : "Length=" + response.deletedRelationshipTypeNameList.Length) + ">", "deletedPackageNameList", "<Array, " + (response.deletedPackageNameList == null ? "null" : "Length=" + response.deletedPackageNameList.Length) + ">", "objectTypeList", "<Array, " + (response.objectTypeList == null ? "null" : "Length=" + response.objectTypeList.Length) + ">", "relationshipTypeList", "<Array, " + (response.relationshipTypeList == null ? "null" : "Length=" + response.relationshipTypeList.Length) + ">");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/guiServiceSyncObjectsAndRelationships. Sends object and relationship id lists
        /// and returns only the two lists the service fills, deletedObjectIdList and
        /// deletedRelationshipIdList. Unlike guiServiceSyncData, it returns no object or
        /// relationship data.
        /// </summary>
        [HttpPost]
        [Route("api/guiServiceSyncObjectsAndRelationships")]
        public GuiServiceSyncObjectsAndRelationshipsResponse guiServiceSyncObjectsAndRelationships([FromBody] GuiServiceSyncObjectsAndRelationshipsRequest content)
        {
            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");

            // Only the two id list lengths are logged.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "objectIdList", "<Array, " + (content.objectIdList == null ? "null" : "Length=" + content.objectIdList.Length) + ">", "relationshipIdList", "<Array, " + (content.relationshipIdList == null ? "null" : "Length=" + content.relationshipIdList.Length) + ">");
            else
                LogMessage("ERROR: Request parameters for method [GuiServiceSyncObjectsAndRelationships] could not be retrieved.");

            ServiceResult serviceResult = null;

            GuiServiceSyncObjectsAndRelationshipsResponse response = new GuiServiceSyncObjectsAndRelationshipsResponse();
            // Both outputs are preset to null for the failure path.
            response.deletedObjectIdList = null;
            response.deletedRelationshipIdList = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [GuiServiceSyncObjectsAndRelationships] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "GuiServiceSyncObjectsAndRelationships");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The id lists are converted before the call; a null list in the body is
                    // passed to Convert_ToCore_Array_String as is.
                    String[] objectIdList = Convert_ToCore_Array_String(content.objectIdList);
                    String[] relationshipIdList = Convert_ToCore_Array_String(content.relationshipIdList);
                    String[] deletedObjectIdList = null;
                    String[] deletedRelationshipIdList = null;

                    // Two inputs go in and two outputs come out, by position.
                    iceNetService.GuiServiceSyncObjectsAndRelationships(
                        objectIdList,
                        relationshipIdList,
                        out deletedObjectIdList,
                        out deletedRelationshipIdList);

                    response.deletedObjectIdList = Convert_ToWS_Array_String(deletedObjectIdList);
                    response.deletedRelationshipIdList = Convert_ToWS_Array_String(deletedRelationshipIdList);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("GuiServiceSyncObjectsAndRelationships", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Response logging mirrors the request logging, with lengths or "null" only.
            LogMethodParams(MethodParametersType.Response,
                "deletedObjectIdList", "<Array, " + (response.deletedObjectIdList == null ? "null" : "Length=" + response.deletedObjectIdList.Length) + ">", "deletedRelationshipIdList", "<Array, " + (response.deletedRelationshipIdList == null ? "null" : "Length=" + response.deletedRelationshipIdList.Length) + ">");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeCreate. Passes a name, display name, description and Int64 bounds
        /// to StudioService.NumberRangeCreate and returns the id it yields.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeCreate")]
        public NumberRangeCreateResponse numberRangeCreate([FromBody] NumberRangeCreateRequest content)
        {
            LogMethodHeader("NumberRangeCreate");

            // Scalars are concatenated inside brackets, and a null string concatenates as empty. A
            // missing name logs "[]", and bounds of 1 and 9999 log "[1]" and "[9999]".
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "name", "[" + content.name + "]", "displayName", "[" + content.displayName + "]", "description", "[" + content.description + "]", "minValue", "[" + content.minValue + "]", "maxValue", "[" + content.maxValue + "]");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeCreate] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeCreateResponse response = new NumberRangeCreateResponse();
            // id is preset to null, so a failed create returns a null id.
            response.id = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeCreate");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    String name =               Convert_ToCore_String(content.name);
                    String displayName =        Convert_ToCore_String(content.displayName);
                    String description =        Convert_ToCore_String(content.description);
                    // Both bounds become Int64 here. Nothing in this method compares minValue with
                    // maxValue or checks their order.
                    Int64 minValue =            Convert_ToCore_Int64(content.minValue);
                    Int64 maxValue =            Convert_ToCore_Int64(content.maxValue);
                    String id = null;

                    // The new id comes back only through the out parameter.
                    iceNetService.NumberRangeCreate(
                        name,
                        displayName,
                        description,
                        minValue,
                        maxValue,
                        out id);

                    response.id = Convert_ToWS_String(id);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeCreate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The response log records the returned id in brackets, or "[]" when it is null.
            LogMethodParams(MethodParametersType.Response,
                "id", "[" + response.id + "]");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeDelete. Passes the given id to StudioService.NumberRangeDelete. The
        /// response carries only serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeDelete")]
        public NumberRangeDeleteResponse numberRangeDelete([FromBody] NumberRangeDeleteRequest content)
        {
            LogMethodHeader("NumberRangeDelete");

            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeDelete] could not be retrieved.");

            ServiceResult serviceResult = null;

            // This response has no data fields to preset; serviceResult is its whole outcome.
            NumberRangeDeleteResponse response = new NumberRangeDeleteResponse();

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeDelete] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeDelete");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The id is passed on without a check for empty or null in this method.
                    String id = Convert_ToCore_String(content.id);

                    iceNetService.NumberRangeDelete(
                        id);

                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeDelete", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Called with no name/value pairs because the response holds nothing besides the
            // result.
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeGetInfo. Passes an id to StudioService.NumberRangeGetInfo and
        /// returns the single NumberRangeInfo it yields.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeGetInfo")]
        public NumberRangeGetInfoResponse numberRangeGetInfo([FromBody] NumberRangeGetInfoRequest content)
        {
            LogMethodHeader("NumberRangeGetInfo");

            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeGetInfo] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeGetInfoResponse response = new NumberRangeGetInfoResponse();
            // Preset to null, so a failed lookup returns no info object.
            response.numberRangeInfo = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeGetInfo");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    String id = Convert_ToCore_String(content.id);
                    RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo numberRangeInfo = new RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo();

                    iceNetService.NumberRangeGetInfo(
                        id,
                        out numberRangeInfo);

                    // The core NumberRangeInfo is converted to its web counterpart. The log below
                    // records only whether it is null.
                    response.numberRangeInfo = Convert_ToWS_NumberRangeInfo(numberRangeInfo);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs "<NumberRangeInfo>" when the object is set and "<NumberRangeInfo, null>" when
            // it is not, for example after a failure.
            LogMethodParams(MethodParametersType.Response,
                "numberRangeInfo", "<NumberRangeInfo" + (response.numberRangeInfo == null ? ", null" : "") + ">");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeGetList. It takes no parameters, but a request object is still
        /// required: a null body is rejected as missing parameters.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeGetList")]
        public NumberRangeGetListResponse numberRangeGetList([FromBody] NumberRangeGetListRequest content)
        {
            LogMethodHeader("NumberRangeGetList");

            if (content != null)
                LogMethodParams(MethodParametersType.Request);
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeGetList] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeGetListResponse response = new NumberRangeGetListResponse();
            response.numberRangeList = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeGetList");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The list starts as null and is filled only through the out parameter.
                    RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] numberRangeList = null;

                    iceNetService.NumberRangeGetList(
                        out numberRangeList);

                    // The whole array is converted in one call, and its length is logged below.
                    response.numberRangeList = Convert_ToWS_Array_NumberRangeInfo(numberRangeList);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response,
                "numberRangeList", "<Array, " + (response.numberRangeList == null ? "null" : "Length=" + response.numberRangeList.Length) + ">");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeGetNextValueBlock. Asks StudioService.NumberRangeGetNextValueBlock
        /// for a block of blockSize values from range id and returns the single Int64 value it
        /// yields.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeGetNextValueBlock")]
        public NumberRangeGetNextValueBlockResponse numberRangeGetNextValueBlock([FromBody] NumberRangeGetNextValueBlockRequest content)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");

            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]", "blockSize", "[" + content.blockSize + "]");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeGetNextValueBlock] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeGetNextValueBlockResponse response = new NumberRangeGetNextValueBlockResponse();
            // Preset to 0, so a failed request also returns 0. Only serviceResult tells a failure
            // apart from a real 0.
            response.value = 0L;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeGetNextValueBlock] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeGetNextValueBlock");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    String id =              Convert_ToCore_String(content.id);
                    // blockSize is converted to Int32 while the returned value is Int64. This
                    // method passes any blockSize on unchecked, including zero or negative values.
                    Int32 blockSize =        Convert_ToCore_Int32(content.blockSize);
                    Int64 value = 0L;

                    iceNetService.NumberRangeGetNextValueBlock(
                        id,
                        blockSize,
                        out value);

                    // The Int64 out value is converted to its web form. The response log shows it
                    // in brackets, for example "[1001]".
                    response.value = Convert_ToWS_Int64(value);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeGetNextValueBlock", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response,
                "value", "[" + response.value + "]");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeGetNextValuePreviews. Sends a list of range ids and returns the
        /// Int64 array that StudioService.NumberRangeGetNextValuePreviews fills.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeGetNextValuePreviews")]
        public NumberRangeGetNextValuePreviewsResponse numberRangeGetNextValuePreviews([FromBody] NumberRangeGetNextValuePreviewsRequest content)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");

            // Only the length of ids is logged, not the ids themselves.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "ids", "<Array, " + (content.ids == null ? "null" : "Length=" + content.ids.Length) + ">");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeGetNextValuePreviews] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeGetNextValuePreviewsResponse response = new NumberRangeGetNextValuePreviewsResponse();
            response.previewValues = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeGetNextValuePreviews] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeGetNextValuePreviews");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The ids are converted as one array.
                    String[] ids =         Convert_ToCore_Array_String(content.ids);
                    Int64[] previewValues = null;

                    iceNetService.NumberRangeGetNextValuePreviews(
                        ids,
                        out previewValues);

                    // This method only converts the returned array; it neither checks nor reorders
                    // how its entries line up with ids.
                    response.previewValues = Convert_ToWS_Array_Int64(previewValues);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeGetNextValuePreviews", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The response log shows only the length of previewValues, or "null".
            LogMethodParams(MethodParametersType.Response,
                "previewValues", "<Array, " + (response.previewValues == null ? "null" : "Length=" + response.previewValues.Length) + ">");

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeReset. Passes an id to StudioService.NumberRangeReset. The response
        /// carries only serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeReset")]
        public NumberRangeResetResponse numberRangeReset([FromBody] NumberRangeResetRequest content)
        {
            LogMethodHeader("NumberRangeReset");

            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeReset] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeResetResponse response = new NumberRangeResetResponse();

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeReset] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeReset");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The id is the only input and passes through a single string conversion.
                    String id =              Convert_ToCore_String(content.id);

                    // No out parameters, so nothing is copied back to the response.
                    iceNetService.NumberRangeReset(
                        id);

                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeReset", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // There are no response fields to log, only the result logged just above.
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/numberRangeUpdate. Sends a whole NumberRangeInfo to
        /// StudioService.NumberRangeUpdate. The response carries only serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/numberRangeUpdate")]
        public NumberRangeUpdateResponse numberRangeUpdate([FromBody] NumberRangeUpdateRequest content)
        {
            LogMethodHeader("NumberRangeUpdate");

            // Only whether numberRangeInfo is present is logged, not its fields.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "numberRangeInfo", "<NumberRangeInfo" + (content.numberRangeInfo == null ? ", null" : "") + ">");
            else
                LogMessage("ERROR: Request parameters for method [NumberRangeUpdate] could not be retrieved.");

            ServiceResult serviceResult = null;

            NumberRangeUpdateResponse response = new NumberRangeUpdateResponse();

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [NumberRangeUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "NumberRangeUpdate");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    // The whole info object is converted in one call. A null numberRangeInfo in
                    // the body is not rejected here; it goes to Convert_ToCore_NumberRangeInfo as
                    // is.
                    RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo numberRangeInfo = Convert_ToCore_NumberRangeInfo(content.numberRangeInfo);

                    iceNetService.NumberRangeUpdate(
                        numberRangeInfo);

                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("NumberRangeUpdate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Like delete and reset, the response log has no pairs.
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Route api/objAttrDefGetIndexed. Passes an id to StudioService.ObjAttrDefGetIndexed and
        /// returns the Boolean it yields.
        /// </summary>
        [HttpPost]
        [Route("api/objAttrDefGetIndexed")]
        public ObjAttrDefGetIndexedResponse objAttrDefGetIndexed([FromBody] ObjAttrDefGetIndexedRequest content)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");

            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [ObjAttrDefGetIndexed] could not be retrieved.");

            ServiceResult serviceResult = null;

            ObjAttrDefGetIndexedResponse response = new ObjAttrDefGetIndexedResponse();
            // Preset to false, so a failure reads as false. Only serviceResult tells a failure
            // apart from a real false.
            response.indexed = false;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [ObjAttrDefGetIndexed] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "ObjAttrDefGetIndexed");

                AuthenticateUserAndUpdateTicket();

                StudioService iceNetService = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(iceNetService);
                {
                    String id =        Convert_ToCore_String(content.id);
                    // The local starts as false and is overwritten by the out parameter.
                    Boolean indexed = false;

                    iceNetService.ObjAttrDefGetIndexed(
                        id,
                        out indexed);

                    // The Boolean is converted to its web form before the try completes.
                    response.indexed = Convert_ToWS_Boolean(indexed);
                }

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("ObjAttrDefGetIndexed", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // A bool concatenates as "True" or "False", so a failed call logs "[False]".
            LogMethodParams(MethodParametersType.Response,
                "indexed", "[" + response.indexed + "]");

            response.serviceResult = serviceResult;
            return response;
        }

        #endregion

    }
}
