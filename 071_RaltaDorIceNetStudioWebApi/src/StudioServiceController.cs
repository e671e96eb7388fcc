/*
 * Serves a Studio web API over ASP.NET Web API: a version query, a login that issues a ticket, and
 * POST endpoints that each forward to one StudioService operation. Every POST endpoint runs the
 * same sequence: log the method name and request values, fail if the body is missing, call
 * AuthenticateUserAndUpdateTicket, create a fresh StudioService, register providers on it, convert
 * request values to domain types, call the service, and convert any output back to web types.
 * Exceptions inside that sequence are caught and turned into a failed ServiceResult, so errors
 * reach the caller through the response's serviceResult rather than as exceptions. Output fields
 * start as null and are filled only after the service call returns, and the outcome plus a short
 * summary of the outputs is logged before returning.
 */
using System;
using System.Web.Http;
using System.Web.Http.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Rest;
using TicketBasedWebService = RaltaDor.IceNet.Web.Service.TicketBased.TicketBasedWebService;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    /// <summary>
    /// Eine Web-Server Anwendung für die Benutzerverwaltung muss von [IceNetApiController] erben anstelle von [ApiController],
    /// da dies die Abwicklung der Authentifizierung enthält.
    /// </summary>
    public partial class StudioServiceController : IceNetApiController
    {
        /// <summary>
        /// Name and version strings returned verbatim by the version endpoint; nothing else in this
        /// class reads them, so changing them only changes what that endpoint reports.
        /// </summary>
        public const string ServiceName = "RaltaDor.IceNet.Studio";
        public const string ServiceVersion = "8.2.0.0";


        /// <summary>
        /// Builds its answer from the two constants directly, with no request body, logging,
        /// authentication call or try/catch, unlike every other endpoint here.
        /// </summary>
        [HttpGet]
        [Route("api/version")]
        public VersionResponse version()
        {
            return new VersionResponse
            {
                service = ServiceName,
                version = ServiceVersion
            };
        }

        /// <summary>
        /// The only endpoint marked AllowAnonymous, and it makes no AuthenticateUserAndUpdateTicket
        /// call; instead it checks a user name and password against the repository and, on success,
        /// returns that name with a new ticket.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        [Route("api/login")]
        public LoginResponse login([FromBody] LoginRequest content)
        {
            LogMethodHeader("Login");
            if (content != null)
            {
                // The user name is logged in clear text, while the password is handled separately
                // below.
                LogMethodParams(MethodParametersType.Request,
                                "userName", content.userName);
                // A fixed mask is logged instead of the value, so the log never holds the supplied
                // password, whatever it is, and only shows that the parameter was handled.
                LogMethodParams(MethodParametersType.Request,
                                "password", "***");
            }
            else
            {
                // A missing body is only logged here; the matching failure is raised inside the
                // try below, so it becomes an ordinary failed ServiceResult instead of escaping
                // the method.
                LogMessage("ERROR: Request parameters for method [Login] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            // Both fields start null so that every failure path returns no user name and no
            // ticket; they are set only after ValidateAuthentication returns true.
            LoginResponse response = new LoginResponse
            {
                userName = null,
                ticket = null,
            };

            try
            {
                if (content == null)
                {
                    // Thrown rather than returned so that the catch block builds and logs the
                    // failed result in the same way as any other error.
                    throw new IceNetServiceException("Request parameters for method [Login] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "Login");
                }

                // The two checks differ only in checkNotEmpty: false for the user name and true
                // for the password.
                ExceptionUtils.CheckParamNotNull("Username", content.userName, checkNotEmpty: false);
                ExceptionUtils.CheckParamNotNull("Password", content.password, checkNotEmpty: true);

                // The repository used for the credential check is created with the fixed argument
                // "Administrator", never with a value taken from the request.
                IDatabaseRepository repository = CreateRepository("Administrator");

                string checkResult;
                // On failure checkResult carries the reason text, which becomes the ErrorMessage
                // of the NotAuthenticated result below.
                if (UserManagementUtils.ValidateAuthentication(repository, content.userName, content.password, out checkResult))
                {
                    response.userName = content.userName;

                    // Ticket expiry is the current UTC time plus the configured
                    // AuthenticationTimeout in minutes; with a timeout of 30 and a login at 10:00
                    // UTC, the ticket expires at 10:30 UTC.
                    response.ticket = TicketBasedWebService.CreateTicket(content.userName, DateTime.UtcNow.AddMinutes(RaltaDor.IceNet.Web.WebConfig.Settings.Service.AuthenticationTimeout), "");

                    // This passed result is not written with LogServiceResult; in this method only
                    // the two failure paths log their result.
                    serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
                }
                else
                {
                    // A rejected login does not throw: the result is built by hand with the
                    // NotAuthenticated category, so clients can tell rejected credentials apart
                    // from other errors, which arrive through CreateServiceResultFailed in the
                    // catch.
                    serviceResult = new ServiceResult();
                    serviceResult.Success = false;
                    serviceResult.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
                    serviceResult.ErrorMessage = checkResult;
                    LogServiceResult(serviceResult);
                }
            }
            catch (Exception ex)
            {
                // Reached for the missing body, the failed parameter checks, and any exception
                // from repository creation, validation or ticket creation; the response keeps its
                // null user name and ticket.
                LogException("Login", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
            }
            // Assigned after both branches and the catch, so the response carries exactly the one
            // result that the path taken produced.
            response.serviceResult = serviceResult;
            return response;

        }


        /// <summary>
        /// Passes converted search options to the service's AnnotationSearch and returns the
        /// annotations it yields as web AnnotationInfo items.
        /// </summary>
        [HttpPost]
        [Route("api/annotationSearch")]
        public AnnotationSearchResponse annotationSearch([FromBody] AnnotationSearchRequest content)
        {
            LogMethodHeader("AnnotationSearch");
            if (content != null)
            {
                // Only whether the options object exists is logged, not its contents: a null
                // searchOptions logs "<AnnotationSearchOptions, null>", any other value
                // "<AnnotationSearchOptions>".
                LogMethodParams(MethodParametersType.Request,
                                "searchOptions", "<AnnotationSearchOptions" + (content.searchOptions == null ? ", null" : "") + ">");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AnnotationSearch] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AnnotationSearchResponse response = new AnnotationSearchResponse
            {
                searchResult = null
            };

            try
            {
                if(content == null)
                {
                    // Same pattern as in login: throwing here routes the missing body through the
                    // catch so it yields a failed result.
                    throw new IceNetServiceException("Request parameters for method [AnnotationSearch] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AnnotationSearch");
                }
                // Called after the null check, so a request without a body fails before any
                // authentication; if this call throws, no service is created and the catch builds
                // the failure.
                AuthenticateUserAndUpdateTicket();

                // A new service instance per request; providers are registered on it before its
                // method runs, and nothing is kept between requests.
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // Request values are converted to the domain types the service takes; the service
                // fills its output through an out parameter, which is converted back for the
                // response.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions annotationSearchOptions_cvt = Convert_ToCore_AnnotationSearchOptions(content.searchOptions);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] searchResult_cvt;
                service.AnnotationSearch(annotationSearchOptions_cvt, out searchResult_cvt);
                response.searchResult = Convert_ToWS_Array_AnnotationInfo(searchResult_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AnnotationSearch", ex);
                // searchResult is assigned only after the service call and its conversion finish,
                // so on any error it stays at its initial null.
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            // Logging after the try/catch covers success and failure alike, unlike login, which
            // logs only its failures.
            LogServiceResult(serviceResult);
            // Arrays are logged by length only: three results log "<Array, Length=3>", and a null
            // array, as after every failure, logs "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                            "searchResult", "<Array, " + (response.searchResult == null ? "null" : "Length=" + response.searchResult.Length.ToString()) + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Passes a target type and an annotation type id to the service's
        /// AnnotationTargetFindAnnotated and returns the target list it yields as web
        /// AnnotationTargetInfo items.
        /// </summary>
        [HttpPost]
        [Route("api/annotationTargetFindAnnotated")]
        public AnnotationTargetFindAnnotatedResponse annotationTargetFindAnnotated([FromBody] AnnotationTargetFindAnnotatedRequest content)
        {
            LogMethodHeader("AnnotationTargetFindAnnotated");
            if (content != null)
            {
                // String values are wrapped in brackets, and concatenating a null string adds
                // nothing, so both a null and an empty id log as "[]".
                LogMethodParams(MethodParametersType.Request,
                                "targetType", "[" + content.targetType.ToString() + "]",
                                "annotationTypeId", "[" + content.annotationTypeId + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AnnotationTargetFindAnnotated] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AnnotationTargetFindAnnotatedResponse response = new AnnotationTargetFindAnnotatedResponse
            {
                annotatedTargets = null
            };

            try
            {
                if(content == null)
                {
                    // Raised inside the try so the catch converts it into the failed result.
                    throw new IceNetServiceException("Request parameters for method [AnnotationTargetFindAnnotated] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AnnotationTargetFindAnnotated");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                // The target type has its own converter, while the id string goes through
                // Convert_ToCore_String like every string parameter in this class.
                RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType targetType_cvt = Convert_ToCore_AnnotationTargetType(content.targetType);
                string annotationTypeId_cvt = Convert_ToCore_String(content.annotationTypeId);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] annotatedTargets_cvt;
                service.AnnotationTargetFindAnnotated(targetType_cvt, annotationTypeId_cvt, out annotatedTargets_cvt);
                // The service's out array is converted element type by element type into the web
                // AnnotationTargetInfo array before it is stored.
                response.annotatedTargets = Convert_ToWS_Array_AnnotationTargetInfo(annotatedTargets_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AnnotationTargetFindAnnotated", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Same length-only summary as the other array outputs; a failure logs "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                            "annotatedTargets", "<Array, " + (response.annotatedTargets == null ? "null" : "Length=" + response.annotatedTargets.Length.ToString()) + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Looks up the annotations of one target given by id and type; the service receives the id
        /// first and the type second, the reverse of the order in annotationTargetFindAnnotated's
        /// parameters.
        /// </summary>
        [HttpPost]
        [Route("api/annotationTargetGetAnnotations")]
        public AnnotationTargetGetAnnotationsResponse annotationTargetGetAnnotations([FromBody] AnnotationTargetGetAnnotationsRequest content)
        {
            LogMethodHeader("AnnotationTargetGetAnnotations");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "targetId", "[" + content.targetId + "]",
                                "targetType", "[" + content.targetType.ToString() + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AnnotationTargetGetAnnotations] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AnnotationTargetGetAnnotationsResponse response = new AnnotationTargetGetAnnotationsResponse
            {
                annotations = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AnnotationTargetGetAnnotations] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AnnotationTargetGetAnnotations");
                }
                // Authentication again follows the body check, as in every non-login POST
                // endpoint.
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string targetId_cvt = Convert_ToCore_String(content.targetId);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType targetType_cvt = Convert_ToCore_AnnotationTargetType(content.targetType);
                RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] annotations_cvt;
                service.AnnotationTargetGetAnnotations(targetId_cvt, targetType_cvt, out annotations_cvt);
                // Reuses the same AnnotationInfo array converter as annotationSearch, so both
                // endpoints return items of the same web shape.
                response.annotations = Convert_ToWS_Array_AnnotationInfo(annotations_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AnnotationTargetGetAnnotations", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response,
                            "annotations", "<Array, " + (response.annotations == null ? "null" : "Length=" + response.annotations.Length.ToString()) + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Passes an attribute definition id and an attribute type id to the service's
        /// AttrDefChangeAttrType; the call has no output, so the response carries only
        /// serviceResult.
        /// </summary>
        [HttpPost]
        [Route("api/attrDefChangeAttrType")]
        public AttrDefChangeAttrTypeResponse attrDefChangeAttrType([FromBody] AttrDefChangeAttrTypeRequest content)
        {
            LogMethodHeader("AttrDefChangeAttrType");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "attrDefId", "[" + content.attrDefId + "]",
                                "attrTypeId", "[" + content.attrTypeId + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrDefChangeAttrType] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            // Created without field initializers because this endpoint sets no field other than
            // serviceResult.
            AttrDefChangeAttrTypeResponse response = new AttrDefChangeAttrTypeResponse();

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrDefChangeAttrType] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrDefChangeAttrType");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string attrDefId_cvt = Convert_ToCore_String(content.attrDefId);
                string attrTypeId_cvt = Convert_ToCore_String(content.attrTypeId);
                // With no out parameter, success is signalled only by this call returning without
                // an exception.
                service.AttrDefChangeAttrType(attrDefId_cvt, attrTypeId_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrDefChangeAttrType", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Called with no name/value pairs because there are no output values to record.
            LogMethodParams(MethodParametersType.Response);


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Fetches the info record of one attribute definition by id and converts it to the web
        /// AttrDefInfo type.
        /// </summary>
        [HttpPost]
        [Route("api/attrDefGetInfo")]
        public AttrDefGetInfoResponse attrDefGetInfo([FromBody] AttrDefGetInfoRequest content)
        {
            LogMethodHeader("AttrDefGetInfo");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "attrDefId", "[" + content.attrDefId + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrDefGetInfo] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrDefGetInfoResponse response = new AttrDefGetInfoResponse
            {
                attrDefInfo = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrDefGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrDefGetInfo");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string attrDefId_cvt = Convert_ToCore_String(content.attrDefId);
                RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo attrDefInfo_cvt;
                service.AttrDefGetInfo(attrDefId_cvt, out attrDefInfo_cvt);
                response.attrDefInfo = Convert_ToWS_AttrDefInfo(attrDefInfo_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrDefGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Single objects are logged as a type tag only; a null attrDefInfo, as after every
            // failure, adds ", null" to the tag.
            LogMethodParams(MethodParametersType.Response,
                            "attrDefInfo", "<AttrDefInfo" + (response.attrDefInfo == null ? ", null" : "") + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Passes an attribute type id and one enum value string to the service's
        /// AttrTypeAddEnumValue; like the other void operations it returns only a result.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeAddEnumValue")]
        public AttrTypeAddEnumValueResponse attrTypeAddEnumValue([FromBody] AttrTypeAddEnumValueRequest content)
        {
            LogMethodHeader("AttrTypeAddEnumValue");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "enumValue", "[" + content.enumValue + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeAddEnumValue] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeAddEnumValueResponse response = new AttrTypeAddEnumValueResponse();

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeAddEnumValue] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeAddEnumValue");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string id_cvt = Convert_ToCore_String(content.id);
                string enumValue_cvt = Convert_ToCore_String(content.enumValue);
                // The call has no output; an exception from it lands in the catch and becomes the
                // failed result.
                service.AttrTypeAddEnumValue(id_cvt, enumValue_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeAddEnumValue", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Creates an attribute type from seven request values and returns the id produced by the
        /// service.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeCreate")]
        public AttrTypeCreateResponse attrTypeCreate([FromBody] AttrTypeCreateRequest content)
        {
            LogMethodHeader("AttrTypeCreate");
            if (content != null)
            {
                // All seven inputs are logged: valueType through ToString, the six strings
                // bracketed so null and empty values both show as "[]".
                LogMethodParams(MethodParametersType.Request,
                                "name", "[" + content.name + "]",
                                "displayName", "[" + content.displayName + "]",
                                "description", "[" + content.description + "]",
                                "valueType", "[" + content.valueType.ToString() + "]",
                                "unit", "[" + content.unit + "]",
                                "rangeSpec", "[" + content.rangeSpec + "]",
                                "packageId", "[" + content.packageId + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeCreate] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeCreateResponse response = new AttrTypeCreateResponse
            {
                id = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeCreate");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string name_cvt = Convert_ToCore_String(content.name);
                string displayName_cvt = Convert_ToCore_String(content.displayName);
                string description_cvt = Convert_ToCore_String(content.description);
                // valueType is the one non-string input and has its own converter to the core
                // AttrValueType; the other six go through Convert_ToCore_String.
                RaltaDor.IceNet.Core.Model.AttrValueType valueType_cvt = Convert_ToCore_AttrValueType(content.valueType);
                string unit_cvt = Convert_ToCore_String(content.unit);
                string rangeSpec_cvt = Convert_ToCore_String(content.rangeSpec);
                string packageId_cvt = Convert_ToCore_String(content.packageId);
                string id_cvt;
                service.AttrTypeCreate(name_cvt, displayName_cvt, description_cvt, valueType_cvt, unit_cvt, rangeSpec_cvt, packageId_cvt, out id_cvt);
                // The id arrives through the service's out parameter and is converted back with
                // Convert_ToWS_String before being stored.
                response.id = Convert_ToWS_String(id_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeCreate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // After a failure id is still null and logs as "[]"; a success returning the id "A1"
            // logs "[A1]".
            LogMethodParams(MethodParametersType.Response,
                            "id", "[" + response.id + "]");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Passes one id to the service's AttrTypeDestroy; no output is returned beyond the result.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeDestroy")]
        public AttrTypeDestroyResponse attrTypeDestroy([FromBody] AttrTypeDestroyRequest content)
        {
            LogMethodHeader("AttrTypeDestroy");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeDestroy] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeDestroyResponse response = new AttrTypeDestroyResponse();

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeDestroy");
                }
                // Authentication runs before the service is created, so a rejected caller never
                // reaches AttrTypeDestroy.
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string id_cvt = Convert_ToCore_String(content.id);
                service.AttrTypeDestroy(id_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeDestroy", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Returns the enum values stored for one attribute type as a string array.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeGetEnumValues")]
        public AttrTypeGetEnumValuesResponse attrTypeGetEnumValues([FromBody] AttrTypeGetEnumValuesRequest content)
        {
            LogMethodHeader("AttrTypeGetEnumValues");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeGetEnumValues] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeGetEnumValuesResponse response = new AttrTypeGetEnumValuesResponse
            {
                enumValueList = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeGetEnumValues] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeGetEnumValues");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string id_cvt = Convert_ToCore_String(content.id);
                string[] enumValueList_cvt;
                service.AttrTypeGetEnumValues(id_cvt, out enumValueList_cvt);
                // Even a plain string array passes through a converter, matching the convert-back
                // step used for every other output.
                response.enumValueList = Convert_ToWS_Array_String(enumValueList_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetEnumValues", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // An attribute type with two enum values logs "<Array, Length=2>"; a failure logs
            // "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                            "enumValueList", "<Array, " + (response.enumValueList == null ? "null" : "Length=" + response.enumValueList.Length.ToString()) + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Looks up one attribute type by id; attrTypeGetInfoByName below does the same lookup
        /// keyed by name and returns the same AttrTypeInfo shape.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeGetInfo")]
        public AttrTypeGetInfoResponse attrTypeGetInfo([FromBody] AttrTypeGetInfoRequest content)
        {
            LogMethodHeader("AttrTypeGetInfo");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeGetInfo] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeGetInfoResponse response = new AttrTypeGetInfoResponse
            {
                attrTypeInfo = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeGetInfo");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string id_cvt = Convert_ToCore_String(content.id);
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo attrTypeInfo_cvt;
                service.AttrTypeGetInfo(id_cvt, out attrTypeInfo_cvt);
                // Shares Convert_ToWS_AttrTypeInfo with the by-name lookup, so both endpoints
                // return identical item shapes.
                response.attrTypeInfo = Convert_ToWS_AttrTypeInfo(attrTypeInfo_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + (response.attrTypeInfo == null ? ", null" : "") + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Name-keyed variant of attrTypeGetInfo; the name is converted and logged like any other
        /// string parameter.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeGetInfoByName")]
        public AttrTypeGetInfoByNameResponse attrTypeGetInfoByName([FromBody] AttrTypeGetInfoByNameRequest content)
        {
            LogMethodHeader("AttrTypeGetInfoByName");
            if (content != null)
            {
                LogMethodParams(MethodParametersType.Request,
                                "name", "[" + content.name + "]");
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeGetInfoByName] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeGetInfoByNameResponse response = new AttrTypeGetInfoByNameResponse
            {
                attrTypeInfo = null
            };

            try
            {
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeGetInfoByName] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeGetInfoByName");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                string name_cvt = Convert_ToCore_String(content.name);
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo attrTypeInfo_cvt;
                // The info comes back through the out parameter; on error attrTypeInfo stays null
                // and the log shows "<AttrTypeInfo, null>".
                service.AttrTypeGetInfoByName(name_cvt, out attrTypeInfo_cvt);
                response.attrTypeInfo = Convert_ToWS_AttrTypeInfo(attrTypeInfo_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetInfoByName", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeInfo", "<AttrTypeInfo" + (response.attrTypeInfo == null ? ", null" : "") + ">");


            response.serviceResult = serviceResult;
            return response;
        }

        /// <summary>
        /// Lists the attribute types returned by the service's AttrTypeGetList; the request carries
        /// no fields, yet a body is still required.
        /// </summary>
        [HttpPost]
        [Route("api/attrTypeGetList")]
        public AttrTypeGetListResponse attrTypeGetList([FromBody] AttrTypeGetListRequest content)
        {
            LogMethodHeader("AttrTypeGetList");
            if (content != null)
            {
                // Called with no pairs because the request has no values to log.
                LogMethodParams(MethodParametersType.Request);
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [AttrTypeGetList] could not be retrieved.");
            }

            ServiceResult serviceResult = null;
            AttrTypeGetListResponse response = new AttrTypeGetListResponse
            {
                attrTypeList = null
            };

            try
            {
                // An absent body fails here even though no request field is read, so clients must
                // still send a body that deserializes, such as an empty JSON object.
                if(content == null)
                {
                    throw new IceNetServiceException("Request parameters for method [AttrTypeGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "AttrTypeGetList");
                }
                AuthenticateUserAndUpdateTicket();

                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);
                RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] attrTypeList_cvt;
                // The list arrives through the out parameter and is converted to web AttrTypeInfo
                // items by the array converter.
                service.AttrTypeGetList(out attrTypeList_cvt);
                response.attrTypeList = Convert_ToWS_Array_AttrTypeInfo(attrTypeList_cvt);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

            }
            catch (Exception ex)
            {
                LogException("AttrTypeGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }
            LogServiceResult(serviceResult);
            // Logs the list length, or "null" when the call failed or the converted list is null.
            LogMethodParams(MethodParametersType.Response,
                            "attrTypeList", "<Array, " + (response.attrTypeList == null ? "null" : "Length=" + response.attrTypeList.Length.ToString()) + ">");


            response.serviceResult = serviceResult;
            return response;
        }
    }
}
