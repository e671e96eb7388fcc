/*
 * Exposes StudioService operations as HTTP POST endpoints for attribute types, authorization
 * entries and development documentation, each adapting a JSON request body to one StudioService
 * call. Every endpoint follows the same sequence. It logs the method header and the request
 * values, then checks the body for null and calls AuthenticateUserAndUpdateTicket. It then gets a
 * StudioService from ServiceFactory, calls RegisterProviders on it, converts inputs with
 * Convert_ToCore_* helpers, calls the service, and converts outputs with Convert_ToWS_* helpers.
 * Any exception thrown inside that sequence is caught and turned into a failed ServiceResult, so
 * failures reach the client in the response's serviceResult field rather than as an exception.
 * Documentation generation is offered as one synchronous call and as a Start/GetResult pair linked
 * by a job id string.
 */
using RaltaDor.IceNet.Domain.Development.Service;
using System;
using RaltaDor.IceNet.Sdk.Service;
using System.Security.Principal;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Web;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    //###################################################################################################

    public partial class StudioServiceController : IceNetApiController
    {

        /// <summary>
        /// Takes an attribute type id and returns two arrays from
        /// StudioService.AttrTypeGetWhereUsedList: objAttrDefs (AttrDefInfo) and relAttrDefs
        /// (RelAttrDefInfo). On any failure both arrays stay null and serviceResult carries the
        /// failure.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/attrTypeGetWhereUsedList")]
        public AttrTypeGetWhereUsedListResponse attrTypeGetWhereUsedList([System.Web.Http.FromBody] AttrTypeGetWhereUsedListRequest content)
        {

            // The header is logged before anything else, including the null check, so even a
            // request with no body leaves a header entry in the log.
            LogMethodHeader("AttrTypeGetWhereUsedList");

            // A null body is only logged here; the request is not rejected yet. The same condition
            // is checked again inside the try block, where it becomes a failed ServiceResult.
            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AttrTypeGetWhereUsedList] could not be retrieved.");
            }
            else
            {

                // Scalar values are logged wrapped in brackets; for example an id of "A1" is
                // logged as "[A1]", and a null id becomes "[]" because C# string concatenation
                // treats null as empty.
                LogMethodParams(
            MethodParametersType.Request,

                    "id",  "["  + content.id + "]"
                    );
            }

            // Stays null until the end of the try block or the catch block assigns it; one of the
            // two always runs before the result is logged and attached below.
            ServiceResult serviceResult = null;

            var response = new AttrTypeGetWhereUsedListResponse();

            // Both output arrays are set to null up front so that, if the service call throws, the
            // response log prints "<Array, null>" for each and the client receives null arrays
            // alongside the failed result.
            response.objAttrDefs = null;

            response.relAttrDefs = null;          

            try
            {

                // Throwing inside the try, rather than returning early, sends a missing body
                // through the same catch path as every other failure: it is logged with
                // LogException and reported with the CommonParameterValueIsNull code.
                // Authentication and the service call are skipped.
                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AttrTypeGetWhereUsedList] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AttrTypeGetWhereUsedList");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                // The service is obtained only after authentication; if
                // AuthenticateUserAndUpdateTicket throws, no service is created and the catch
                // block builds the failed result.
                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var id_0 = Convert_ToCore_String(content.id);

                // These are declared without values because the service call fills them as out
                // parameters; they are Domain-side types and must pass through the Convert_ToWS_*
                // helpers before going into the response.
                RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] objAttrDefs_0;
                RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] relAttrDefs_0;

                // The id has already passed through Convert_ToCore_String; both arrays come back
                // through out parameters instead of a return value.
                service.AttrTypeGetWhereUsedList(
                id_0,
                out  objAttrDefs_0,
                out  relAttrDefs_0);

                // The two arrays are converted one after the other. If the second conversion
                // throws, objAttrDefs has already been assigned, so the client receives that array
                // together with a failed serviceResult.
                response.objAttrDefs = Convert_ToWS_Array_AttrDefInfo(objAttrDefs_0);
                response.relAttrDefs = Convert_ToWS_Array_RelAttrDefInfo(relAttrDefs_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                // The method name passed here matches the header name, so the exception entry in
                // the log can be paired with its call.
                LogException("AttrTypeGetWhereUsedList", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            // Runs after both the success path and the catch path, so every call logs exactly one
            // result.
            LogServiceResult(serviceResult);


            // Only the array lengths are logged, never their contents; for example three object
            // definitions and an empty relation list log as "<Array, Length=3>" and "<Array,
            // Length=0>".
            LogMethodParams(

                MethodParametersType.Response,

                    "objAttrDefs",  "<Array, " +  (response.objAttrDefs == null ? "null" : "Length=" +  response.objAttrDefs.Length.ToString() ) + ">",

                        "relAttrDefs",  "<Array, " +  (response.relAttrDefs == null ? "null" : "Length=" +  response.relAttrDefs.Length.ToString() ) + ">"
                );


            // The result is attached last, after logging, and is the only place the client learns
            // whether the call succeeded; the method returns normally on both paths.
            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Passes an attribute type id and a package id to StudioService.AttrTypeMoveTo. The
        /// response carries nothing except serviceResult, so success can only be judged from that
        /// field.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/attrTypeMoveTo")]
        public AttrTypeMoveToResponse attrTypeMoveTo([System.Web.Http.FromBody] AttrTypeMoveToRequest content)
        {

            LogMethodHeader("AttrTypeMoveTo");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AttrTypeMoveTo] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "id",  "["  + content.id + "]",

                        "packageId",  "["  + content.packageId + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AttrTypeMoveToResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AttrTypeMoveTo] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AttrTypeMoveTo");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var id_0 = Convert_ToCore_String(content.id);
                                // convert parameters - if conversion needed
                var packageId_0 = Convert_ToCore_String(content.packageId);

                // Both ids are passed in this order, with the attribute type id first and the
                // target package id second; swapping them would still compile because both are
                // strings.
                service.AttrTypeMoveTo(
                id_0,
                packageId_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AttrTypeMoveTo", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            // No output values exist for this operation, so the response log entry contains only
            // the parameter type.
            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Removes one enum value, given as a string, from the attribute type with the given id via
        /// StudioService.AttrTypeRemoveEnumValue. Only serviceResult is returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/attrTypeRemoveEnumValue")]
        public AttrTypeRemoveEnumValueResponse attrTypeRemoveEnumValue([System.Web.Http.FromBody] AttrTypeRemoveEnumValueRequest content)
        {

            LogMethodHeader("AttrTypeRemoveEnumValue");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AttrTypeRemoveEnumValue] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "id",  "["  + content.id + "]",

                        "enumValue",  "["  + content.enumValue + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AttrTypeRemoveEnumValueResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AttrTypeRemoveEnumValue] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AttrTypeRemoveEnumValue");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var id_0 = Convert_ToCore_String(content.id);
                                // convert parameters - if conversion needed
                var enumValue_0 = Convert_ToCore_String(content.enumValue);

                // Both arguments are plain strings converted with Convert_ToCore_String, and the
                // attribute type id comes first.
                service.AttrTypeRemoveEnumValue(
                id_0,
                enumValue_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AttrTypeRemoveEnumValue", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Sends the attribute type id and a string array of enum values to
        /// StudioService.AttrTypeSetEnumValueIndices; the array is converted with
        /// Convert_ToCore_Array_String. Only serviceResult is returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/attrTypeSetEnumValueIndices")]
        public AttrTypeSetEnumValueIndicesResponse attrTypeSetEnumValueIndices([System.Web.Http.FromBody] AttrTypeSetEnumValueIndicesRequest content)
        {

            LogMethodHeader("AttrTypeSetEnumValueIndices");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AttrTypeSetEnumValueIndices] could not be retrieved.");
            }
            else
            {

                // The array is logged by length only, so a list of four values appears as "<Array,
                // Length=4>" and a missing list as "<Array, null>". A null list is not rejected
                // here; it is passed on to the converter.
                LogMethodParams(
            MethodParametersType.Request,

                    "id",  "["  + content.id + "]",

                        "enumValueList",  "<Array, " +  (content.enumValueList == null ? "null" : "Length=" +  content.enumValueList.Length.ToString() ) + ">"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AttrTypeSetEnumValueIndicesResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AttrTypeSetEnumValueIndices] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AttrTypeSetEnumValueIndices");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var id_0 = Convert_ToCore_String(content.id);
                                // convert parameters - if conversion needed
                var enumValueList_0 = Convert_ToCore_Array_String(content.enumValueList);

                // The converted string array is passed as a whole; any meaning given to the
                // position of each value is decided inside the service.
                service.AttrTypeSetEnumValueIndices(
                id_0,
                enumValueList_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AttrTypeSetEnumValueIndices", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Converts the posted AttrTypeInfo with Convert_ToCore_AttrTypeInfo and passes it to
        /// StudioService.AttrTypeUpdate. Only serviceResult is returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/attrTypeUpdate")]
        public AttrTypeUpdateResponse attrTypeUpdate([System.Web.Http.FromBody] AttrTypeUpdateRequest content)
        {

            LogMethodHeader("AttrTypeUpdate");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AttrTypeUpdate] could not be retrieved.");
            }
            else
            {

                // Only whether attrTypeInfo is present is logged, as "<AttrTypeInfo>" or
                // "<AttrTypeInfo, null>"; none of its fields reach the log.
                LogMethodParams(
            MethodParametersType.Request,

                    "attrTypeInfo",  "<AttrTypeInfo" + (content.attrTypeInfo == null ? ", null" : "") + ">"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AttrTypeUpdateResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AttrTypeUpdate] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AttrTypeUpdate");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var attrTypeInfo_0 = Convert_ToCore_AttrTypeInfo(content.attrTypeInfo);

                // A null attrTypeInfo is not rejected by this method; it goes through the
                // converter and the service, and any exception they raise becomes the failed
                // result.
                service.AttrTypeUpdate(
                attrTypeInfo_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AttrTypeUpdate", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Adds an authorization assignment. It combines an item type, an item id, a party id, an
        /// authorization level and a propagation flag, and passes all five to
        /// StudioService.AuthAdd. Only serviceResult is returned.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/authAdd")]
        public AuthAddResponse authAdd([System.Web.Http.FromBody] AuthAddRequest content)
        {

            LogMethodHeader("AuthAdd");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AuthAdd] could not be retrieved.");
            }
            else
            {

                // All five inputs are logged in bracket form before the null check inside the try
                // block, so a request that later fails authentication still shows its values in
                // the log.
                LogMethodParams(
            MethodParametersType.Request,

                    "authItemType",  "["  + content.authItemType + "]",

                        "id",  "["  + content.id + "]",

                            "partyId",  "["  + content.partyId + "]",

                                "authLevel",  "["  + content.authLevel + "]",

                                    "propagateToSubItems",  "["  + content.propagateToSubItems + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AuthAddResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AuthAdd] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AuthAdd");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var authItemType_0 = Convert_ToCore_AuthorizedItemType(content.authItemType);
                                // convert parameters - if conversion needed
                var id_1 = Convert_ToCore_String(content.id);
                                // convert parameters - if conversion needed
                var partyId_0 = Convert_ToCore_String(content.partyId);
                                // convert parameters - if conversion needed
                var authLevel_0 = Convert_ToCore_Int32(content.authLevel);
                                // convert parameters - if conversion needed
                var propagateToSubItems_0 = Convert_ToCore_Boolean(content.propagateToSubItems);

                // The argument order is item type, item id, party id, level, then the propagation
                // flag; it matches the conversion order above.
                service.AuthAdd(
                authItemType_0,
                id_1,
                partyId_0,
                authLevel_0,
                propagateToSubItems_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AuthAdd", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Sends an authorized item type and item id to StudioService.AuthApplyToSubstructure. No
        /// party or level is supplied, so which assignments are applied is decided by the service
        /// from the item alone.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/authApplyToSubstructure")]
        public AuthApplyToSubstructureResponse authApplyToSubstructure([System.Web.Http.FromBody] AuthApplyToSubstructureRequest content)
        {

            LogMethodHeader("AuthApplyToSubstructure");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AuthApplyToSubstructure] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "authItemType",  "["  + content.authItemType + "]",

                        "id",  "["  + content.id + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AuthApplyToSubstructureResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AuthApplyToSubstructure] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AuthApplyToSubstructure");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var authItemType_0 = Convert_ToCore_AuthorizedItemType(content.authItemType);
                                // convert parameters - if conversion needed
                var id_1 = Convert_ToCore_String(content.id);

                service.AuthApplyToSubstructure(
                authItemType_0,
                id_1);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AuthApplyToSubstructure", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Returns the list of authorization levels from StudioService.AuthGetLevels. The request
        /// has no fields, but a missing body still fails with CommonParameterValueIsNull, so
        /// clients must post an empty object rather than nothing.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/authGetLevels")]
        public AuthGetLevelsResponse authGetLevels([System.Web.Http.FromBody] AuthGetLevelsRequest content)
        {

            LogMethodHeader("AuthGetLevels");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AuthGetLevels] could not be retrieved.");
            }
            else
            {

                // With no request fields, this logs only the parameter type.
                LogMethodParams(
            MethodParametersType.Request
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AuthGetLevelsResponse();

            response.authLevelList = null;          

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AuthGetLevels] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AuthGetLevels");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] authLevelList_0;

                service.AuthGetLevels(
                out  authLevelList_0);

                // The converted array replaces the null set above; if the service throws,
                // authLevelList stays null and the response log shows "<Array, null>".
                response.authLevelList = Convert_ToWS_Array_AuthLevelInfo(authLevelList_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AuthGetLevels", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response,

                    "authLevelList",  "<Array, " +  (response.authLevelList == null ? "null" : "Length=" +  response.authLevelList.Length.ToString() ) + ">"
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Lists the authorization assignments for one item, identified by item type and id,
        /// through StudioService.AuthGetList, returning them as authList.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/authGetList")]
        public AuthGetListResponse authGetList([System.Web.Http.FromBody] AuthGetListRequest content)
        {

            LogMethodHeader("AuthGetList");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AuthGetList] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "authItemType",  "["  + content.authItemType + "]",

                        "id",  "["  + content.id + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AuthGetListResponse();

            response.authList = null;          

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AuthGetList] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AuthGetList");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var authItemType_0 = Convert_ToCore_AuthorizedItemType(content.authItemType);
                                // convert parameters - if conversion needed
                var id_1 = Convert_ToCore_String(content.id);

                RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] authList_0;

                service.AuthGetList(
                authItemType_0,
                id_1,
                out  authList_0);

                // Converted with Convert_ToWS_Array_AuthAssignmentInfo; on failure authList
                // remains null.
                response.authList = Convert_ToWS_Array_AuthAssignmentInfo(authList_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AuthGetList", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response,

                    "authList",  "<Array, " +  (response.authList == null ? "null" : "Length=" +  response.authList.Length.ToString() ) + ">"
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Removes an authorization assignment for a party on an item, optionally for sub-items
        /// too. It takes the same inputs as authAdd except the authorization level, and passes them
        /// to StudioService.AuthRemove.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/authRemove")]
        public AuthRemoveResponse authRemove([System.Web.Http.FromBody] AuthRemoveRequest content)
        {

            LogMethodHeader("AuthRemove");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [AuthRemove] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "authItemType",  "["  + content.authItemType + "]",

                        "id",  "["  + content.id + "]",

                            "partyId",  "["  + content.partyId + "]",

                                "propagateToSubItems",  "["  + content.propagateToSubItems + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new AuthRemoveResponse();

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [AuthRemove] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "AuthRemove");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var authItemType_0 = Convert_ToCore_AuthorizedItemType(content.authItemType);
                                // convert parameters - if conversion needed
                var id_1 = Convert_ToCore_String(content.id);
                                // convert parameters - if conversion needed
                var partyId_0 = Convert_ToCore_String(content.partyId);
                                // convert parameters - if conversion needed
                var propagateToSubItems_0 = Convert_ToCore_Boolean(content.propagateToSubItems);

                // The argument order is item type, item id, party id, then the propagation flag,
                // matching the conversions above.
                service.AuthRemove(
                authItemType_0,
                id_1,
                partyId_0,
                propagateToSubItems_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("AuthRemove", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            LogMethodParams(

                MethodParametersType.Response
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Generates documentation for one documentation id in a single call and returns the result
        /// as a byte array in htmlZipContent. The request waits for
        /// StudioService.DevelopmentDocumentationGenerate to finish.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/developmentDocumentationGenerate")]
        public DevelopmentDocumentationGenerateResponse developmentDocumentationGenerate([System.Web.Http.FromBody] DevelopmentDocumentationGenerateRequest content)
        {

            LogMethodHeader("DevelopmentDocumentationGenerate");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [DevelopmentDocumentationGenerate] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "documentationId",  "["  + content.documentationId + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new DevelopmentDocumentationGenerateResponse();

            response.htmlZipContent = null;          

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [DevelopmentDocumentationGenerate] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "DevelopmentDocumentationGenerate");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var documentationId_0 = Convert_ToCore_String(content.documentationId);

                byte[] htmlZipContent_0;

                service.DevelopmentDocumentationGenerate(
                documentationId_0,
                out  htmlZipContent_0);

                // The bytes go through Convert_ToWS_Binary before being placed in the response; on
                // failure htmlZipContent stays null.
                response.htmlZipContent = Convert_ToWS_Binary(htmlZipContent_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("DevelopmentDocumentationGenerate", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            // Only the length of the byte array is logged; for example a 20480-byte archive logs
            // as "<Array, Length=20480>".
            LogMethodParams(

                MethodParametersType.Response,

                    "htmlZipContent",  "<Array, " +  (response.htmlZipContent == null ? "null" : "Length=" +  response.htmlZipContent.Length.ToString() ) + ">"
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Takes a jobId string, the kind of value developmentDocumentationGenerateStart returns,
        /// and reports four values for it: whether the job has finished, whether it succeeded, an
        /// error message and the zip bytes.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/developmentDocumentationGenerateGetResult")]
        public DevelopmentDocumentationGenerateGetResultResponse developmentDocumentationGenerateGetResult([System.Web.Http.FromBody] DevelopmentDocumentationGenerateGetResultRequest content)
        {

            LogMethodHeader("DevelopmentDocumentationGenerateGetResult");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [DevelopmentDocumentationGenerateGetResult] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "jobId",  "["  + content.jobId + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new DevelopmentDocumentationGenerateGetResultResponse();

            // These defaults are what the client sees when the call fails. finished and success
            // are false, and errorMessage and zipContent are null, so a failed lookup reads like
            // an unfinished job unless serviceResult is checked.
            response.finished = false;

            response.success = false;

            response.errorMessage = null;

            response.zipContent = null;          

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [DevelopmentDocumentationGenerateGetResult] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "DevelopmentDocumentationGenerateGetResult");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var jobId_0 = Convert_ToCore_String(content.jobId);

                	bool finished_0;
	bool success_0;
	string errorMessage_0;
	byte[] zipContent_0;

                // All four outputs come back as out parameters, so the service must assign every
                // one of them even when the job is still running.
                service.DevelopmentDocumentationGenerateGetResult(
                jobId_0,
                out  finished_0,
                out  success_0,
                out  errorMessage_0,
                out  zipContent_0);

                response.finished = Convert_ToWS_Boolean(finished_0);

                response.success = Convert_ToWS_Boolean(success_0);

                response.errorMessage = Convert_ToWS_String(errorMessage_0);

                response.zipContent = Convert_ToWS_Binary(zipContent_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("DevelopmentDocumentationGenerateGetResult", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            // Values are logged after conversion; a null errorMessage appears as "[]", and
            // zipContent is logged by length only.
            LogMethodParams(

                MethodParametersType.Response,

                    "finished",  "["  + response.finished + "]",

                        "success",  "["  + response.success + "]",

                            "errorMessage",  "["  + response.errorMessage + "]",

                                "zipContent",  "<Array, " +  (response.zipContent == null ? "null" : "Length=" +  response.zipContent.Length.ToString() ) + ">"
                );


            response.serviceResult = serviceResult;

            return response;
        }

        /// <summary>
        /// Starts documentation generation for a documentation id in the format given by
        /// documentationFormat, which is converted with Convert_ToCore_DocumentionFormat. It
        /// returns a jobId string for later lookups.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.Route("api/developmentDocumentationGenerateStart")]
        public DevelopmentDocumentationGenerateStartResponse developmentDocumentationGenerateStart([System.Web.Http.FromBody] DevelopmentDocumentationGenerateStartRequest content)
        {

            LogMethodHeader("DevelopmentDocumentationGenerateStart");

            if (content == null)
            {

                LogMessage("ERROR: Request parameters for method [DevelopmentDocumentationGenerateStart] could not be retrieved.");
            }
            else
            {

                LogMethodParams(
            MethodParametersType.Request,

                    "documentationId",  "["  + content.documentationId + "]",

                        "documentationFormat",  "["  + content.documentationFormat + "]"
                    );
            }

            ServiceResult serviceResult = null;

            var response = new DevelopmentDocumentationGenerateStartResponse();

            response.jobId = null;          

            try
            {

                if (content == null)
                {

                    throw new IceNetServiceException("Request parameters for method [DevelopmentDocumentationGenerateStart] could not be retrieved.",

                        IceNetExceptionCode.CommonParameterValueIsNull,

                        "DevelopmentDocumentationGenerateStart");
                }


                // authenticate the user
                AuthenticateUserAndUpdateTicket();


                var service = ServiceFactory.CreateService<StudioService>();


                // provider objects have to be registered here
                RegisterProviders(service);

            
                                // convert parameters - if conversion needed
                var documentationId_0 = Convert_ToCore_String(content.documentationId);
                                // convert parameters - if conversion needed
                var documentationFormat_0 = Convert_ToCore_DocumentionFormat(content.documentationFormat);

                // Filled by the service as an out parameter and passed through
                // Convert_ToWS_String; if the service throws, jobId stays null in the response.
                string jobId_0;

                service.DevelopmentDocumentationGenerateStart(
                documentationId_0,
                documentationFormat_0,
                out  jobId_0);

                response.jobId = Convert_ToWS_String(jobId_0);


                // create a result message that indicates a successfull execution
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }

            catch (Exception exception)
            {
                LogException("DevelopmentDocumentationGenerateStart", exception);

                // create a result message that indicates the a failed execution
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
            }


            LogServiceResult(serviceResult);


            // The job id is logged in bracket form, so a failed start logs "[]" because jobId is
            // still null.
            LogMethodParams(

                MethodParametersType.Response,

                    "jobId",  "["  + response.jobId + "]"
                );


            response.serviceResult = serviceResult;

            return response;
        }

    }
}
