/*
 * Exposes the party and policy operations of the core studio service as POST endpoints of a Web
 * API controller, and every handler follows the same sequence. A handler logs its method header
 * and request fields, throws a service exception when the request body is missing, and
 * authenticates the caller (ping instead sets a fixed user). It then creates a fresh core
 * StudioService through ServiceFactory, registers providers on it, converts the web request fields
 * to core types, calls the matching core method, and converts any out values back to web types.
 * Any exception from these steps is caught, logged and turned into a failed ServiceResult;
 * otherwise a passed result is built. The result and a summary of the response fields are logged,
 * and the result is attached to the response, which is returned both on success and on failure.
 */
using System;
using System.Linq;
using System.Web.Http;

using CoreEnums = RaltaDor.IceNet.Domain.Development.Enums;
using CoreService = RaltaDor.IceNet.Sdk.Service;
using CoreServiceTypes = RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    /// <summary>
    /// A class representing an ASP.NET web API controller which acts as an IceNet service.
    /// </summary>
    public partial class StudioServiceController : RaltaDor.IceNet.Web.Rest.IceNetApiController
    {
        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyGetInfo")]
        public PartyGetInfoResponse partyGetInfo([FromBody] PartyGetInfoRequest content)
        {
            // The header is logged before any null check, so every call leaves a log entry naming
            // the method, including a call with an empty body.
            LogMethodHeader("PartyGetInfo");
            // The bound request body can be null, for example when the posted body is empty; in
            // that case the fields are skipped here, and the failure is raised again as an
            // exception inside the try.
            if (content != null)
            {
                // Each field is logged as its name followed by its value in square brackets. For
                // example, an id of abc logs as [abc], and a null id logs as [] because
                // interpolating null gives an empty string.
                LogMethodParams(MethodParametersType.Request,
                    "id", $"[{content.id}]"
                    );
            }
            else
            {
                // This only records the problem; the null body is turned into a failed service
                // result by the throw inside the try.
                LogMessage("ERROR: Request parameters for method [PartyGetInfo] could not be retrieved.");
            }

            // Every path through the try/catch below assigns this exactly once before it is logged
            // and returned: the passed result at the end of the try, or the failed result in the
            // catch.
            ServiceResult lastServiceResult = null;
            PartyGetInfoResponse response = new PartyGetInfoResponse();
            // Preset to default so that, if any step in the try throws, the response carries an
            // empty partyInfo rather than a partial value.
            response.partyInfo = default;
            try
            {
                // Throwing here instead of returning sends the missing-body case through the same
                // catch. It is then logged and reported as a failed service result built from an
                // exception that carries the WSServiceRequestParametersNotFound code and the
                // method name.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyGetInfo] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyGetInfo");
                }

                // Runs before the core service is created, so a call that fails here never reaches
                // the core operation; anything it throws is caught below and reported as a
                // failure.
                AuthenticateUserAndUpdateTicket();

                // A new core service instance is created for each request, and RegisterProviders
                // is called on it before the core operation runs.
                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                RegisterProviders(coreSvc);

                // validate input
		string id_arg = Convert_ToCore_String(content.id);
		
		// Starts at default and is filled by the core call through its out parameter; only after
		// that call returns is it converted into the web response type.
		RaltaDor.IceNet.Domain.Development.Service.PartyInfo partyInfo_arg = default;
                
                // perform core service operation
                               
                coreSvc.PartyGetInfo(
                	id_arg, 
                	out 
			partyInfo_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.partyInfo = Convert_ToWS_PartyInfo(partyInfo_arg);
                
                // Reached only when every step above completed without throwing, including the
                // conversion of the output back to the web type.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and wrapped into a failed result;
                // it is not rethrown, so the endpoint still returns the response object.
                LogException("PartyGetInfo", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // Logged after the try/catch, so both passed and failed outcomes are recorded.
            LogServiceResult(lastServiceResult);
            // The response is summarised rather than dumped: it logs <PartyInfo> when a value is
            // present, and <PartyInfo, null> when it is null, as it stays after any failure.
            LogMethodParams(MethodParametersType.Response,
		"partyInfo", $"<PartyInfo{(response.partyInfo == null ? ", null" : "")}>"
		);

            // The service result is attached last, and it is the only part of the response that
            // tells success from failure; a null partyInfo alone does not show which happened.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyGetInfoByName")]
        public PartyGetInfoByNameResponse partyGetInfoByName([FromBody] PartyGetInfoByNameRequest content)
        {
            // Same flow as partyGetInfo, but the party is looked up by name instead of by id.
            LogMethodHeader("PartyGetInfoByName");
            if (content != null)
            {
                // Only the name is logged, in square brackets; a null name shows as [].
                LogMethodParams(MethodParametersType.Request,
                    "name", $"[{content.name}]"
                    );
            }
            else
            {
                LogMessage("ERROR: Request parameters for method [PartyGetInfoByName] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response object is built before the try so that it exists to carry the failed
            // result if anything below throws.
            PartyGetInfoByNameResponse response = new PartyGetInfoByNameResponse();
            // Left at default unless the core lookup and the conversion both succeed.
            response.partyInfo = default;
            try
            {
                // A missing body becomes an exception here, so the catch is the single place that
                // builds failed results for this method.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyGetInfoByName] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyGetInfoByName");
                }

                // Authentication happens before the service is created, so an unauthenticated call
                // creates no core service.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered on this request's own service instance before the core
                // call uses it.
                RegisterProviders(coreSvc);

                // validate input
		string name_arg = Convert_ToCore_String(content.name);
		
		// Filled by the core PartyGetInfoByName call through its out parameter, then converted
		// with the same Convert_ToWS_PartyInfo used by the lookup by id.
		RaltaDor.IceNet.Domain.Development.Service.PartyInfo partyInfo_arg = default;
                
                // perform core service operation
                               
                coreSvc.PartyGetInfoByName(
                	name_arg, 
                	out 
			partyInfo_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.partyInfo = Convert_ToWS_PartyInfo(partyInfo_arg);
                
                // Marks the call passed only after the output has been stored in the response.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Any exception raised while converting the name, calling the core service or
                // converting the result ends up here, including the missing-body exception thrown
                // above.
                LogException("PartyGetInfoByName", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Logs <PartyInfo> or <PartyInfo, null> depending on whether a party was returned.
            LogMethodParams(MethodParametersType.Response,
		"partyInfo", $"<PartyInfo{(response.partyInfo == null ? ", null" : "")}>"
		);

            // Callers must read serviceResult to learn the outcome, because the payload is null on
            // failure.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyGetList")]
        public PartyGetListResponse partyGetList([FromBody] PartyGetListRequest content)
        {
            // Lists parties for a query role and a party id; both request fields are converted to
            // core types before the core call.
            LogMethodHeader("PartyGetList");
            if (content != null)
            {
                // Both fields are logged in order, each in square brackets; queryRole is logged
                // through its string form.
                LogMethodParams(MethodParametersType.Request,
                    "queryRole", $"[{content.queryRole}]", 
		    "partyId", $"[{content.partyId}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller through the
                // exception thrown in the try.
                LogMessage("ERROR: Request parameters for method [PartyGetList] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            PartyGetListResponse response = new PartyGetListResponse();
            // The list stays at default, so a failed call returns no array at all rather than an
            // empty one.
            response.partyInfo = default;
            try
            {
                // Checked again inside the try so the missing-body case produces a failed service
                // result instead of a null reference on the field reads below.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyGetList] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyGetList");
                }

                // Must succeed before the core service is created; a failure here skips everything
                // else in the try.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered before the conversions and the core call that follow.
                RegisterProviders(coreSvc);

                // validate input
		
		RaltaDor.IceNet.Domain.Development.Service.PartyRole queryRole_arg = Convert_ToCore_PartyRole(content.queryRole);
		// The partyId is converted after the role; if either conversion throws, the core
		// PartyGetList call is not made.
		string partyId_arg = Convert_ToCore_String(content.partyId);
		
		// Receives the core array through the out parameter; it is then converted as a whole with
		// Convert_ToWS_Array_PartyInfo.
		RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] partyInfo_arg = default;
                
                // perform core service operation
                               
                coreSvc.PartyGetList(
                	queryRole_arg, 
			partyId_arg, 
                	out 
			partyInfo_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.partyInfo = Convert_ToWS_Array_PartyInfo(partyInfo_arg);
                
                // Only reached after the array conversion has succeeded and been stored.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Failures are logged and reported in the result instead of propagating out of the
                // action.
                LogException("PartyGetList", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Logs the array as a count instead of its items. For example, three parties log as
            // <Array, Length=3>, and a null array, as left by a failure, logs as <Array, null>.
            LogMethodParams(MethodParametersType.Response,
		"partyInfo", $"<Array, {(response.partyInfo == null ? "null" : "Length=" + response.partyInfo.Length)}>"
		);

            // The result is attached last; the partyInfo array alone does not show whether the
            // call succeeded.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyInclude")]
        public PartyIncludeResponse partyInclude([FromBody] PartyIncludeRequest content)
        {
            // Links two parties through the core PartyInclude call; the operation returns no data,
            // only a service result.
            LogMethodHeader("PartyInclude");
            if (content != null)
            {
                // Logs includingPartyId before includedPartyId, each in square brackets, matching
                // the order they are passed to the core call.
                LogMethodParams(MethodParametersType.Request,
                    "includingPartyId", $"[{content.includingPartyId}]", 
		    "includedPartyId", $"[{content.includedPartyId}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PartyInclude] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // This response has no payload field, so nothing is preset; only serviceResult is set
            // before it is returned.
            PartyIncludeResponse response = new PartyIncludeResponse();
            try
            {
                // Throws so that a missing body is reported the same way as any other failure.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyInclude] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyInclude");
                }

                // Authentication runs before any core work.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // The fresh service instance gets its providers before PartyInclude is called.
                RegisterProviders(coreSvc);

                // validate input
		string includingPartyId_arg = Convert_ToCore_String(content.includingPartyId);
		// The argument order matters: the including party is passed first and the included party
		// second.
		string includedPartyId_arg = Convert_ToCore_String(content.includedPartyId);
		
                
                // perform core service operation
                               
                coreSvc.PartyInclude(
                	includingPartyId_arg, 
			includedPartyId_arg
                );
                
                // Reached only if PartyInclude returned without throwing.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Logged and wrapped into a failed result; the action still returns normally.
                LogException("PartyInclude", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Called with no name/value pairs because this operation has no output to summarise.
            LogMethodParams(MethodParametersType.Response);

            // The service result is the whole outcome of this call.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyRemove")]
        public PartyRemoveResponse partyRemove([FromBody] PartyRemoveRequest content)
        {
            // Mirrors partyInclude with the same two ids, but calls the core PartyRemove
            // operation.
            LogMethodHeader("PartyRemove");
            if (content != null)
            {
                // Logs the same two ids in the same order as partyInclude, so log lines for the
                // two operations line up.
                LogMethodParams(MethodParametersType.Request,
                    "includingPartyId", $"[{content.includingPartyId}]", 
		    "includedPartyId", $"[{content.includedPartyId}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PartyRemove] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // No payload field exists, so only serviceResult is filled in later.
            PartyRemoveResponse response = new PartyRemoveResponse();
            try
            {
                // Throwing here routes the missing body through the catch below.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyRemove] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyRemove");
                }

                // Runs before the core service is created.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered on this request's service instance before PartyRemove
                // runs.
                RegisterProviders(coreSvc);

                // validate input
		string includingPartyId_arg = Convert_ToCore_String(content.includingPartyId);
		// The ids are passed in the same order as for partyInclude: the including party first,
		// then the included party.
		string includedPartyId_arg = Convert_ToCore_String(content.includedPartyId);
		
                
                // perform core service operation
                               
                coreSvc.PartyRemove(
                	includingPartyId_arg, 
			includedPartyId_arg
                );
                
                // Set only when PartyRemove completed without an exception.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Any failure, including one from authentication, is recorded here.
                LogException("PartyRemove", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // There is no output, so only the response marker is logged.
            LogMethodParams(MethodParametersType.Response);

            // The service result is the only outcome data this call returns.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/partyUpdate")]
        public PartyUpdateResponse partyUpdate([FromBody] PartyUpdateRequest content)
        {
            // Sends an updated party record to the core PartyUpdate call; the record is converted
            // from the web type to the core type first.
            LogMethodHeader("PartyUpdate");
            if (content != null)
            {
                // Only the presence of the record is logged, not its contents: <PartyInfo> when
                // supplied, <PartyInfo, null> when the field is null.
                LogMethodParams(MethodParametersType.Request,
                    "partyInfo", $"<PartyInfo{(content.partyInfo == null ? ", null" : "")}>"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PartyUpdate] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response has no payload field; only serviceResult is filled in later.
            PartyUpdateResponse response = new PartyUpdateResponse();
            try
            {
                // A missing body becomes a failed result through the catch rather than a null
                // reference on content.partyInfo.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PartyUpdate] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PartyUpdate");
                }

                // Authentication happens before the record is converted or sent.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered before the conversion and the update.
                RegisterProviders(coreSvc);

                // validate input
		
		RaltaDor.IceNet.Domain.Development.Service.PartyInfo partyInfo_arg = Convert_ToCore_PartyInfo(content.partyInfo);
		
                
                // perform core service operation
                               
                coreSvc.PartyUpdate(
                	partyInfo_arg
                );
                
                // Reached only when both the conversion and PartyUpdate succeeded.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // A failure here means the update may not have been applied; the caller learns
                // this only from serviceResult.
                LogException("PartyUpdate", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Nothing is returned apart from the result, so no response fields are logged.
            LogMethodParams(MethodParametersType.Response);

            // The service result carries the only outcome of the update.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/ping")]
	[AllowAnonymous]
        public PingResponse ping([FromBody] PingRequest content)
        {
            // The only action in this set marked AllowAnonymous; it calls the core Ping with no
            // arguments and returns only a service result.
            LogMethodHeader("Ping");
            if (content != null)
            {
                // There are no request fields, so only the request marker is logged.
                LogMethodParams(MethodParametersType.Request
                    );
            }
            else
            {
                // Only logged here; an empty body is still turned into a failed result by the
                // throw in the try.
                LogMessage("ERROR: Request parameters for method [Ping] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response carries nothing but the service result.
            PingResponse response = new PingResponse();
            try
            {
                // An empty body is still treated as a failure even though ping takes no
                // parameters.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [Ping] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "Ping");
                }
                
                // Instead of authenticating the caller and updating a ticket, this sets the fixed
                // user name Administrator, and the core Ping runs under that user.
                SetIceNetUser("Administrator");
                
                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // As in the other actions, providers are registered on the new service instance
                // before the core call.
                RegisterProviders(coreSvc);

                // validate input
                
                
                // perform core service operation
                               
                coreSvc.Ping(
                );

                // A passed result means only that the core Ping call returned without throwing.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Failures are logged and reported like those of the other actions.
                LogException("Ping", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // There are no output fields to log.
            LogMethodParams(MethodParametersType.Response
		);

            // The result is the whole content of the ping response.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyAddObject")]
        public PolicyAddObjectResponse policyAddObject([FromBody] PolicyAddObjectRequest content)
        {
            // Associates an object with a policy through the core PolicyAddObject call; no data
            // comes back except the service result.
            LogMethodHeader("PolicyAddObject");
            if (content != null)
            {
                // Logs policyId then objectId, each in square brackets.
                LogMethodParams(MethodParametersType.Request,
                    "policyId", $"[{content.policyId}]", 
		    "objectId", $"[{content.objectId}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyAddObject] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // There is no payload, so nothing is preset before the try.
            PolicyAddObjectResponse response = new PolicyAddObjectResponse();
            try
            {
                // A missing body becomes a failed result through the catch.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyAddObject] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyAddObject");
                }

                // The caller must pass authentication before the core call is attempted.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered on the fresh instance before it is used.
                RegisterProviders(coreSvc);

                // validate input
		string policyId_arg = Convert_ToCore_String(content.policyId);
		// Both ids are converted before the call, so a conversion failure prevents PolicyAddObject
		// from running at all.
		string objectId_arg = Convert_ToCore_String(content.objectId);
		
                
                // perform core service operation
                               
                coreSvc.PolicyAddObject(
                	policyId_arg, 
			objectId_arg
                );
                
                // Set only after PolicyAddObject returned without throwing.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                LogException("PolicyAddObject", ex);
                // The failed result is built from the caught exception, whatever step raised it.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // No output fields exist, so only the marker is logged.
            LogMethodParams(MethodParametersType.Response);

            response.serviceResult = lastServiceResult;
            // The caller reads serviceResult to learn whether the object was added.
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassCreate")]
        public PolicyClassCreateResponse policyClassCreate([FromBody] PolicyClassCreateRequest content)
        {
            // Creates a policy class from a name, display name and description, and returns the
            // new id produced by the core call.
            LogMethodHeader("PolicyClassCreate");
            if (content != null)
            {
                // All three text fields are logged in brackets, so empty and null values both show
                // as [].
                LogMethodParams(MethodParametersType.Request,
                    "name", $"[{content.name}]", 
		    "displayName", $"[{content.displayName}]", 
		    "description", $"[{content.description}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassCreate] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            PolicyClassCreateResponse response = new PolicyClassCreateResponse();
            // The id stays at default unless creation and conversion both succeed, so a failed
            // call never reports an id.
            response.id = default;
            try
            {
                // A missing body is rejected before authentication is attempted.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassCreate] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassCreate");
                }

                // Authentication runs before any core service exists.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered before the create call.
                RegisterProviders(coreSvc);

                // validate input
		string name_arg = Convert_ToCore_String(content.name);
		// The three inputs are converted in order, name, displayName then description; a failure
		// in any of them stops before the core call.
		string displayName_arg = Convert_ToCore_String(content.displayName);
		// The description is converted like the other two fields before it is passed on.
		string description_arg = Convert_ToCore_String(content.description);
		
		// Receives the id assigned by the core PolicyClassCreate call through its out parameter.
		string id_arg = default;
                
                // perform core service operation
                               
                coreSvc.PolicyClassCreate(
                	name_arg, 
			displayName_arg, 
			description_arg, 
                	out 
			id_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.id = Convert_ToWS_String(id_arg);
                
                // Passed only after the new id has been stored in the response.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // A failure logged here can come from the create call or from converting the id
                // afterwards; in the second case the core operation had already returned.
                LogException("PolicyClassCreate", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // The new id is logged in brackets; after a failure this shows the default value,
            // which is [] when the id is a null string.
            LogMethodParams(MethodParametersType.Response,
		"id", $"[{response.id}]"
		);

            // A non-empty id together with a passed result indicates a successful create.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassDestroy")]
        public PolicyClassDestroyResponse policyClassDestroy([FromBody] PolicyClassDestroyRequest content)
        {
            // Deletes a policy class by id through the core PolicyClassDestroy call; only a
            // service result is returned.
            LogMethodHeader("PolicyClassDestroy");
            if (content != null)
            {
                // The id is logged in brackets before any processing.
                LogMethodParams(MethodParametersType.Request,
                    "id", $"[{content.id}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassDestroy] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response has no payload field, only serviceResult.
            PolicyClassDestroyResponse response = new PolicyClassDestroyResponse();
            try
            {
                // A missing body becomes a failed result through the catch.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassDestroy] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassDestroy");
                }

                // Authentication must succeed before the destroy call is reached.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered on this request's service instance before
                // PolicyClassDestroy runs.
                RegisterProviders(coreSvc);

                // validate input
		string id_arg = Convert_ToCore_String(content.id);
		
                
                // perform core service operation
                               
                coreSvc.PolicyClassDestroy(
                	id_arg
                );
                
                // Reached only if PolicyClassDestroy did not throw.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Failures are logged under the method name and reported in the result.
                LogException("PolicyClassDestroy", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // There is no output to summarise.
            LogMethodParams(MethodParametersType.Response);

            // The result alone tells the caller whether the class was destroyed.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassGetById")]
        public PolicyClassGetByIdResponse policyClassGetById([FromBody] PolicyClassGetByIdRequest content)
        {
            // Fetches one policy class by id and converts it to the web PolicyClassInfo type.
            LogMethodHeader("PolicyClassGetById");
            if (content != null)
            {
                // The id is logged in brackets.
                LogMethodParams(MethodParametersType.Request,
                    "id", $"[{content.id}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassGetById] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            PolicyClassGetByIdResponse response = new PolicyClassGetByIdResponse();
            // Preset so that a failed lookup returns a null policyClass.
            response.policyClass = default;
            try
            {
                // A missing body is turned into a failure before the id field is read.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassGetById] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassGetById");
                }

                // Authentication comes before the lookup.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered before the core lookup uses the service.
                RegisterProviders(coreSvc);

                // validate input
		string id_arg = Convert_ToCore_String(content.id);
		
		// Filled by the core PolicyClassGetById call through its out parameter, then converted
		// with Convert_ToWS_PolicyClassInfo.
		RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo policyClass_arg = default;
                
                // perform core service operation
                               
                coreSvc.PolicyClassGetById(
                	id_arg, 
                	out 
			policyClass_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.policyClass = Convert_ToWS_PolicyClassInfo(policyClass_arg);
                
                // Set only after the converted class is in the response.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // The exception is logged and wrapped into a failed result; it does not propagate.
                LogException("PolicyClassGetById", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Logs <PolicyClassInfo> when a class was returned, or <PolicyClassInfo, null>
            // otherwise.
            LogMethodParams(MethodParametersType.Response,
		"policyClass", $"<PolicyClassInfo{(response.policyClass == null ? ", null" : "")}>"
		);

            // Check serviceResult rather than a null policyClass to tell a failure from an empty
            // answer.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassGetList")]
        public PolicyClassGetListResponse policyClassGetList([FromBody] PolicyClassGetListRequest content)
        {
            // Returns every policy class the core PolicyClassGetList call yields; the request
            // carries no fields.
            LogMethodHeader("PolicyClassGetList");
            if (content != null)
            {
                // There are no request fields, so only the request marker is logged.
                LogMethodParams(MethodParametersType.Request
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassGetList] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response is built before the try so it can carry a failed result.
            PolicyClassGetListResponse response = new PolicyClassGetListResponse();
            // Stays at default on failure, so the list is null rather than empty.
            response.policyClassList = default;
            try
            {
                // An empty body is still rejected even though no fields are read.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassGetList] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassGetList");
                }

                // Authentication runs before the list is fetched.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // No input conversion follows, since the core call takes only an out parameter.
                RegisterProviders(coreSvc);

                // validate input
                
		RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] policyClassList_arg = default;
                
                // perform core service operation
                               
                coreSvc.PolicyClassGetList(
                	out 
			policyClassList_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.policyClassList = Convert_ToWS_Array_PolicyClassInfo(policyClassList_arg);
                
                // Marked passed only after the whole array has been converted.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Logged and turned into a failed result like any other error.
                LogException("PolicyClassGetList", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Logs the list as its length, for example <Array, Length=5> for five classes, or
            // <Array, null> after a failure.
            LogMethodParams(MethodParametersType.Response,
		"policyClassList", $"<Array, {(response.policyClassList == null ? "null" : "Length=" + response.policyClassList.Length)}>"
		);

            // The result is attached last, as in every other action.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassGetPolicies")]
        public PolicyClassGetPoliciesResponse policyClassGetPolicies([FromBody] PolicyClassGetPoliciesRequest content)
        {
            // Returns the policies belonging to the policy class with the given id.
            LogMethodHeader("PolicyClassGetPolicies");
            if (content != null)
            {
                // The class id is logged in brackets.
                LogMethodParams(MethodParametersType.Request,
                    "id", $"[{content.id}]"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassGetPolicies] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // The response is built before the try so it can carry a failed result.
            PolicyClassGetPoliciesResponse response = new PolicyClassGetPoliciesResponse();
            // The policy list stays at default, null when it is an array, unless the call and the
            // conversion succeed.
            response.policyList = default;
            try
            {
                // A missing body fails before content.id is read.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassGetPolicies] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassGetPolicies");
                }

                // Authentication comes before the policies are fetched.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered before the query.
                RegisterProviders(coreSvc);

                // validate input
		string id_arg = Convert_ToCore_String(content.id);
		
		// Receives the core PolicyInfo array through the out parameter, which is then converted
		// whole with Convert_ToWS_Array_PolicyInfo.
		RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policyList_arg = default;
                
                // perform core service operation
                               
                coreSvc.PolicyClassGetPolicies(
                	id_arg, 
                	out 
			policyList_arg
                );
                
		// prepare output arguments as needed and set response
		
		response.policyList = Convert_ToWS_Array_PolicyInfo(policyList_arg);
                
                // Reached only after the converted array has been stored.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // Any failure leaves policyList at its default.
                LogException("PolicyClassGetPolicies", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // Logs the policy count, for example <Array, Length=2>, or <Array, null> when no array
            // was set.
            LogMethodParams(MethodParametersType.Response,
		"policyList", $"<Array, {(response.policyList == null ? "null" : "Length=" + response.policyList.Length)}>"
		);

            // The result tells success from failure; policyList alone does not.
            response.serviceResult = lastServiceResult;
            return response;
        }

        /// <summary>
        /// Gets core service response from this web service method request.
        /// </summary>
        /// <param name="content">The web service method request content.</param>
        /// <returns>The core service response translated from this web service's method response type 
        /// to the core service's response type.</returns>
        [HttpPost]
        [Route("api/policyClassUpdate")]
        public PolicyClassUpdateResponse policyClassUpdate([FromBody] PolicyClassUpdateRequest content)
        {
            // Applies the changes carried in a PolicyClassInfo to the policy class with the given
            // id.
            LogMethodHeader("PolicyClassUpdate");
            if (content != null)
            {
                // Logs the id in brackets, and only the presence of the update record,
                // <PolicyClassInfo> or <PolicyClassInfo, null>.
                LogMethodParams(MethodParametersType.Request,
                    "id", $"[{content.id}]", 
		    "policyClassUpdate", $"<PolicyClassInfo{(content.policyClassUpdate == null ? ", null" : "")}>"
                    );
            }
            else
            {
                // Only logged here; the missing body is reported to the caller by the exception
                // thrown in the try.
                LogMessage("ERROR: Request parameters for method [PolicyClassUpdate] could not be retrieved.");
            }

            ServiceResult lastServiceResult = null;
            // There is no payload field, so nothing is preset before the try.
            PolicyClassUpdateResponse response = new PolicyClassUpdateResponse();
            try
            {
                // A missing body becomes a failed result through the catch.
                if (content == null)
                {
                    throw new CoreService.IceNetServiceException($"Request parameters for method [PolicyClassUpdate] could not be retrieved.",
                        (int)CoreEnums.DevelopmentExceptionCode.WSServiceRequestParametersNotFound,
                        "PolicyClassUpdate");
                }

                // Authentication precedes both conversions and the update.
                AuthenticateUserAndUpdateTicket();

                Domain.Development.Service.StudioService coreSvc =
                    ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // Providers are registered on the new service before it is used.
                RegisterProviders(coreSvc);

                // validate input
		string id_arg = Convert_ToCore_String(content.id);
		
		// The whole update record is converted to the core type; the id and the record are then
		// passed separately to the core call.
		RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo policyClassUpdate_arg = Convert_ToCore_PolicyClassInfo(content.policyClassUpdate);
		
                
                // perform core service operation
                               
                coreSvc.PolicyClassUpdate(
                	id_arg, 
			policyClassUpdate_arg
                );
                
                // Passed only when PolicyClassUpdate returned without throwing.
                lastServiceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (Exception ex)
            {
                // The failure is logged and reported; the caller cannot tell from the response
                // alone whether part of the update was applied.
                LogException("PolicyClassUpdate", ex);
                lastServiceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(lastServiceResult);
            // There are no output fields to log.
            LogMethodParams(MethodParametersType.Response);

            // The service result is the only outcome this call returns.
            response.serviceResult = lastServiceResult;
            return response;
        }
    }
}
