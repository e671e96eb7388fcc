/*
 * Exposes relationship-type and relationship attribute-definition operations of StudioService as
 * HTTP POST endpoints, each on its own "api/..." route. Every endpoint runs the same sequence: log
 * the method name and request fields, reject a null body, authenticate the caller, create a
 * StudioService through ServiceFactory, register providers on it, convert each request field to
 * its core type, call the matching service method, and convert any out values into the response.
 * Any exception raised inside that sequence, including the null-body check, is caught and turned
 * into a failed ServiceResult instead of escaping to the HTTP layer. The response object is always
 * returned with serviceResult attached last, so clients must read serviceResult to tell success
 * from failure; output fields keep their preset defaults when a step fails.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    /// <summary>
    /// Represents the IceNet REST service.
    /// </summary>
	public partial class StudioServiceController : IceNetApiController 
    {
        // Web methods

        #region RelAttrDefSetIndexed  

		/// <summary>
        /// Invokes the RelAttrDefSetIndexed method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelAttrDefSetIndexed method.</param>
        /// <returns>Returns the response object for the RelAttrDefSetIndexed method.</returns>
        [HttpPost]
        [Route("api/relAttrDefSetIndexed")]
		public RelAttrDefSetIndexedResponse relAttrDefSetIndexed([FromBody] RelAttrDefSetIndexedRequest content) 
		{
			// The header is logged before any validation, so even a request whose body could not
			// be bound leaves a log entry naming the endpoint.
			LogMethodHeader(@"RelAttrDefSetIndexed");
            // A null content means the body could not be bound to RelAttrDefSetIndexedRequest;
            // only the error message is logged then, because reading content.id here would throw
            // outside the try block. Each value is wrapped in brackets, and string concatenation
            // turns a null field into an empty string, so a missing id logs as "[]".
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "indexed", "[" + content.indexed + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelAttrDefSetIndexed] could not be retrieved.");

			// Assigned on exactly one of two paths, Passed at the end of the try or Failed in the
			// catch, so it holds a result by the time it is logged below.
			ServiceResult serviceResult = null;

			// Created before the try so it can still be returned when validation, authentication
			// or the service call fails; this endpoint has no output fields, so serviceResult is
			// all it carries.
			var response = new RelAttrDefSetIndexedResponse();          
            try
            {
                // The null check is repeated inside the try so a missing body becomes a failed
                // ServiceResult with code CommonParameterValueIsNull, rather than a
                // NullReferenceException when content.id is read below.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelAttrDefSetIndexed] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelAttrDefSetIndexed");

                // Authentication runs before the service is created, so an unauthenticated call
                // fails without constructing a StudioService; the exception it raises lands in the
                // catch below.
                AuthenticateUserAndUpdateTicket();
                // A fresh StudioService is created for each request, and providers are registered
                // on it before any service method is called; every endpoint in this class keeps
                // that order.
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Conversions happen inside the try and after authentication, so a value that
                // cannot be converted also ends as a failed result instead of an unhandled error.
                var id = Convert_ToCore_String(content.id);
                var indexed = Convert_ToCore_Boolean(content.indexed);

                // Call service method
                service.RelAttrDefSetIndexed(id, indexed);         

                // Reached only if nothing above threw, so a Passed result means
                // RelAttrDefSetIndexed itself returned normally.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Every exception type is caught here, whether it comes from the null-body check,
                // authentication, conversion or the service call; the endpoint name is logged with
                // it.
                LogException(@"RelAttrDefSetIndexed", ex);
                // The failed result is built from the exception and returned in the response body,
                // so the action still returns normally rather than producing an HTTP error status.
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // Placed after the try/catch so both passed and failed results are logged.
            LogServiceResult(serviceResult);
            // No name/value pairs are passed because this operation has nothing to return besides
            // serviceResult.
            LogMethodParams(MethodParametersType.Response);
            // serviceResult is attached after logging, on both the success and the failure path.
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeAddObjType  

		/// <summary>
        /// Invokes the RelTypeAddObjType method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeAddObjType method.</param>
        /// <returns>Returns the response object for the RelTypeAddObjType method.</returns>
        [HttpPost]
        [Route("api/relTypeAddObjType")]
		public RelTypeAddObjTypeResponse relTypeAddObjType([FromBody] RelTypeAddObjTypeRequest content) 
		{
			// Same flow as relAttrDefSetIndexed, with three inputs and no outputs.
			LogMethodHeader(@"RelTypeAddObjType");
            // Three request fields are logged in the order they are converted below: id, objTypeId
            // and direction.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "objTypeId", "[" + content.objTypeId + "]",
                                "direction", "[" + content.direction + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeAddObjType] could not be retrieved.");

			ServiceResult serviceResult = null;

			// No output values exist for this operation, so only serviceResult is set on this
			// response.
			var response = new RelTypeAddObjTypeResponse();          
            try
            {
                // Turns a missing body into a failed result with code CommonParameterValueIsNull
                // instead of letting content.id throw a NullReferenceException.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeAddObjType] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeAddObjType");

                // Must succeed before the service is created; its exception is handled by the
                // catch below like any other failure.
                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Both ids go through Convert_ToCore_String, while direction uses its own
                // converter; an exception from any of the three is caught and reported as a failed
                // result.
                var id = Convert_ToCore_String(content.id);
                var objTypeId = Convert_ToCore_String(content.objTypeId);
				var direction = Convert_ToCore_Direction(content.direction);

                // Call service method
                service.RelTypeAddObjType(id, objTypeId, direction);         

                // Set only after RelTypeAddObjType returns without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // The logged exception carries the endpoint name, since the service call and all
                // converters share this one catch.
                LogException(@"RelTypeAddObjType", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // Logged on both paths; the response log below has no fields because the operation
            // returns none.
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeCreate  

		/// <summary>
        /// Invokes the RelTypeCreate method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeCreate method.</param>
        /// <returns>Returns the response object for the RelTypeCreate method.</returns>
        [HttpPost]
        [Route("api/relTypeCreate")]
		public RelTypeCreateResponse relTypeCreate([FromBody] RelTypeCreateRequest content) 
		{
			// Same flow, but this endpoint also returns the identifier produced by the service.
			LogMethodHeader(@"RelTypeCreate");
            // The ten request fields are logged in the same order they are converted and passed to
            // RelTypeCreate below, so a log line can be compared directly with the call.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "name", "[" + content.name + "]",
                                "displayName", "[" + content.displayName + "]",
                                "description", "[" + content.description + "]",
                                "descriptionFrom", "[" + content.descriptionFrom + "]",
                                "descriptionTo", "[" + content.descriptionTo + "]",
                                "cardinalityFrom", "[" + content.cardinalityFrom + "]",
                                "cardinalityTo", "[" + content.cardinalityTo + "]",
                                "orderedFrom", "[" + content.orderedFrom + "]",
                                "orderedTo", "[" + content.orderedTo + "]",
                                "packageName", "[" + content.packageName + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeCreate] could not be retrieved.");

			// Set on exactly one path, Passed or Failed, before it is logged.
			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeCreateResponse();
			// id starts as null so any failure before the assignment inside the try leaves the
			// client with a null id instead of a partial value.
			response.id = null;

            try
            {
                // Runs before authentication, so a missing body is reported as
                // CommonParameterValueIsNull even for an unauthenticated caller.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeCreate] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeCreate");

                // Authentication failure skips service creation and all conversions, leaving
                // response.id null.
                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Values are converted in the order they are passed to RelTypeCreate; the two
                // cardinality values use Convert_ToCore_Cardinality and the two ordered flags
                // Convert_ToCore_Boolean, the rest are strings.
                var name = Convert_ToCore_String(content.name);
                var displayName = Convert_ToCore_String(content.displayName);
                var description = Convert_ToCore_String(content.description);
                var descriptionFrom = Convert_ToCore_String(content.descriptionFrom);
                var descriptionTo = Convert_ToCore_String(content.descriptionTo);
				var cardinalityFrom = Convert_ToCore_Cardinality(content.cardinalityFrom);
				var cardinalityTo = Convert_ToCore_Cardinality(content.cardinalityTo);
                var orderedFrom = Convert_ToCore_Boolean(content.orderedFrom);
                var orderedTo = Convert_ToCore_Boolean(content.orderedTo);
                var packageName = Convert_ToCore_String(content.packageName);
                // Receives the new identifier through the out parameter; it is copied into the
                // response with Convert_ToWS_String only when RelTypeCreate returns without
                // throwing.
                string id = null;

                // Call service method
                service.RelTypeCreate(name, displayName, description, descriptionFrom, descriptionTo, cardinalityFrom, cardinalityTo, orderedFrom, orderedTo, packageName, out id);         
                
                // Assign rest service response values from service call
                response.id = Convert_ToWS_String(id);

                // Reached only after the id has been copied into the response, so a Passed result
                // always comes with the id returned by the service.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any exception from the call leaves response.id at its preset null.
                LogException(@"RelTypeCreate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The logged id is read from the response, so a failed call logs it as "[]".
            LogMethodParams(MethodParametersType.Response,
                            "id", "[" + response.id + "]");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeCreateAttrDef  

		/// <summary>
        /// Invokes the RelTypeCreateAttrDef method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeCreateAttrDef method.</param>
        /// <returns>Returns the response object for the RelTypeCreateAttrDef method.</returns>
        [HttpPost]
        [Route("api/relTypeCreateAttrDef")]
		public RelTypeCreateAttrDefResponse relTypeCreateAttrDef([FromBody] RelTypeCreateAttrDefRequest content) 
		{
			// Same flow, returning the identifier of the created attribute definition.
			LogMethodHeader(@"RelTypeCreateAttrDef");
            // Six request fields are logged in the order they are converted below.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "attrDefName", "[" + content.attrDefName + "]",
                                "attrDefDisplayName", "[" + content.attrDefDisplayName + "]",
                                "attrDefDescription", "[" + content.attrDefDescription + "]",
                                "attrDefStorageType", "[" + content.attrDefStorageType + "]",
                                "attrTypeId", "[" + content.attrTypeId + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeCreateAttrDef] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeCreateAttrDefResponse();
			// Preset to null so a failed call returns no attribute-definition id.
			response.attrDefId = null;

            try
            {
                // Handled by the catch below like every other failure in this method.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeCreateAttrDef] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeCreateAttrDef");

                // Runs before any conversion, so a rejected caller never reaches the service.
                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // id is the first argument of RelTypeCreateAttrDef; attrDefStorageType is the only
                // field that goes through a non-string converter, Convert_ToCore_AttrStorageType.
                var id = Convert_ToCore_String(content.id);
                var attrDefName = Convert_ToCore_String(content.attrDefName);
                var attrDefDisplayName = Convert_ToCore_String(content.attrDefDisplayName);
                var attrDefDescription = Convert_ToCore_String(content.attrDefDescription);
				var attrDefStorageType = Convert_ToCore_AttrStorageType(content.attrDefStorageType);
                var attrTypeId = Convert_ToCore_String(content.attrTypeId);
                // Filled by the out parameter and copied into response.attrDefId only after the
                // call returns normally.
                string attrDefId = null;

                // Call service method
                service.RelTypeCreateAttrDef(id, attrDefName, attrDefDisplayName, attrDefDescription, attrDefStorageType, attrTypeId, out attrDefId);         
                
                // Assign rest service response values from service call
                response.attrDefId = Convert_ToWS_String(attrDefId);

                // Passed is set only after attrDefId has been copied into the response.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any exception from conversion or the call leaves response.attrDefId null.
                LogException(@"RelTypeCreateAttrDef", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs the response value, which is "[]" when the call failed and the preset null was
            // kept.
            LogMethodParams(MethodParametersType.Response,
                            "attrDefId", "[" + response.attrDefId + "]");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeDestroy  

		/// <summary>
        /// Invokes the RelTypeDestroy method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeDestroy method.</param>
        /// <returns>Returns the response object for the RelTypeDestroy method.</returns>
        [HttpPost]
        [Route("api/relTypeDestroy")]
		public RelTypeDestroyResponse relTypeDestroy([FromBody] RelTypeDestroyRequest content) 
		{
			// Same flow with a single input and no outputs.
			LogMethodHeader(@"RelTypeDestroy");
            // Only id is logged, because the request carries nothing else.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeDestroy] could not be retrieved.");

			ServiceResult serviceResult = null;

			// Nothing besides serviceResult is returned, so a client learns the outcome only from
			// serviceResult.
			var response = new RelTypeDestroyResponse();          
            try
            {
                // A null body fails here before authentication is attempted.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeDestroy] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeDestroy");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The converted id is the only argument to RelTypeDestroy.
                var id = Convert_ToCore_String(content.id);

                // Call service method
                service.RelTypeDestroy(id);         

                // Set only once RelTypeDestroy has returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Logged with the endpoint name so failed deletions can be traced.
                LogException(@"RelTypeDestroy", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // No response fields exist to log for this operation.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetAttrDefs  

		/// <summary>
        /// Invokes the RelTypeGetAttrDefs method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetAttrDefs method.</param>
        /// <returns>Returns the response object for the RelTypeGetAttrDefs method.</returns>
        [HttpPost]
        [Route("api/relTypeGetAttrDefs")]
		public RelTypeGetAttrDefsResponse relTypeGetAttrDefs([FromBody] RelTypeGetAttrDefsRequest content) 
		{
			// Same flow, returning an array converted element type by element type.
			LogMethodHeader(@"RelTypeGetAttrDefs");
            // Only the id is logged on the way in.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetAttrDefs] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetAttrDefsResponse();
			// Preset to null, so a failed call returns a null list rather than an empty array;
			// clients should not treat null as "no definitions" without checking serviceResult.
			response.attrDefList = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetAttrDefs] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetAttrDefs");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The single id is converted after authentication, so conversion errors are
                // reported as failed results.
                var id = Convert_ToCore_String(content.id);
				// The fully qualified name fixes this variable to the domain RelAttrDefInfo array
				// that RelTypeGetAttrDefs fills; Convert_ToWS_Array_RelAttrDefInfo then maps it to
				// the array type of the response.
				RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] attrDefList = null;

                // Call service method
                service.RelTypeGetAttrDefs(id, out attrDefList);         
                
                // Assign rest service response values from service call
                response.attrDefList = Convert_ToWS_Array_RelAttrDefInfo(attrDefList);

                // Passed is set only after the array conversion has also completed.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // An exception raised while converting the array is caught here as well.
                LogException(@"RelTypeGetAttrDefs", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Arrays are logged by length only: four items log as "<Array, Length=4>", and a null
            // list, including the preset value after a failure, logs as "<Array, null>".
            LogMethodParams(MethodParametersType.Response,
                            "attrDefList", "<Array, " + (response.attrDefList == null ? "null" : "Length=" + response.attrDefList.Length) + ">");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetCompatibleList  

		/// <summary>
        /// Invokes the RelTypeGetCompatibleList method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetCompatibleList method.</param>
        /// <returns>Returns the response object for the RelTypeGetCompatibleList method.</returns>
        [HttpPost]
        [Route("api/relTypeGetCompatibleList")]
		public RelTypeGetCompatibleListResponse relTypeGetCompatibleList([FromBody] RelTypeGetCompatibleListRequest content) 
		{
			// Same flow with two ids in and an array out.
			LogMethodHeader(@"RelTypeGetCompatibleList");
            // Both object-type ids are logged in the order they are later passed to the service.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "objTypeFromId", "[" + content.objTypeFromId + "]",
                                "objTypeToId", "[" + content.objTypeToId + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetCompatibleList] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetCompatibleListResponse();
			// Preset to null so a failed lookup returns a null list.
			response.relTypeList = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetCompatibleList] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetCompatibleList");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // objTypeFromId is passed first and objTypeToId second to
                // RelTypeGetCompatibleList, matching the logged order.
                var objTypeFromId = Convert_ToCore_String(content.objTypeFromId);
                var objTypeToId = Convert_ToCore_String(content.objTypeToId);
				// Holds the domain RelTypeInfo array that the service fills; the same converter as
				// relTypeGetList maps it to the response type.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] relTypeList = null;

                // Call service method
                service.RelTypeGetCompatibleList(objTypeFromId, objTypeToId, out relTypeList);         
                
                // Assign rest service response values from service call
                response.relTypeList = Convert_ToWS_Array_RelTypeInfo(relTypeList);

                // Reached only after the conversion of relTypeList succeeds.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Failures from either id conversion or the lookup end here.
                LogException(@"RelTypeGetCompatibleList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs only the array length, or "null" when no list was produced.
            LogMethodParams(MethodParametersType.Response,
                            "relTypeList", "<Array, " + (response.relTypeList == null ? "null" : "Length=" + response.relTypeList.Length) + ">");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetExtended  

		/// <summary>
        /// Invokes the RelTypeGetExtended method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetExtended method.</param>
        /// <returns>Returns the response object for the RelTypeGetExtended method.</returns>
        [HttpPost]
        [Route("api/relTypeGetExtended")]
		public RelTypeGetExtendedResponse relTypeGetExtended([FromBody] RelTypeGetExtendedRequest content) 
		{
			// Same flow, returning a single flag.
			LogMethodHeader(@"RelTypeGetExtended");
            // Only the id is logged on the way in.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetExtended] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetExtendedResponse();
			// Preset to false, so a failed call also reports extended as false; only serviceResult
			// distinguishes that from a genuine false.
			response.extended = false;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetExtended] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetExtended");

                // Authentication failure leaves extended at its preset false.
                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                var id = Convert_ToCore_String(content.id);
				// The out parameter must be assigned by the service before it returns normally;
				// this initial value only satisfies the declaration.
				bool extended = false;

                // Call service method
                service.RelTypeGetExtended(id, out extended);         
                
                // Assign rest service response values from service call
                response.extended = Convert_ToWS_Boolean(extended);

                // Set after the flag has been copied through Convert_ToWS_Boolean.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any failure keeps the response flag at false.
                LogException(@"RelTypeGetExtended", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The flag is logged in brackets like the request fields.
            LogMethodParams(MethodParametersType.Response,
                            "extended", "[" + response.extended + "]");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetInfo  

		/// <summary>
        /// Invokes the RelTypeGetInfo method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetInfo method.</param>
        /// <returns>Returns the response object for the RelTypeGetInfo method.</returns>
        [HttpPost]
        [Route("api/relTypeGetInfo")]
		public RelTypeGetInfoResponse relTypeGetInfo([FromBody] RelTypeGetInfoRequest content) 
		{
			// Same flow, returning one relationship-type info object looked up by id.
			LogMethodHeader(@"RelTypeGetInfo");
            // Only the id is logged on the way in.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetInfo] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetInfoResponse();
			// Preset to null so a failed lookup returns no info object.
			response.relTypeInfo = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetInfo] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetInfo");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The id is converted after authentication; a conversion error becomes a failed
                // result.
                var id = Convert_ToCore_String(content.id);
				// Starts at the default of the domain RelTypeInfo type; RelTypeGetInfo replaces it
				// through the out parameter before Convert_ToWS_RelTypeInfo maps it to the
				// response type.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo relTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo);

                // Call service method
                service.RelTypeGetInfo(id, out relTypeInfo);         
                
                // Assign rest service response values from service call
                response.relTypeInfo = Convert_ToWS_RelTypeInfo(relTypeInfo);

                // Set only after the info object has been converted into the response.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any failure leaves response.relTypeInfo at its preset null.
                LogException(@"RelTypeGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Only presence is logged: a set value logs as "<RelTypeInfo>" and a null one as
            // "<RelTypeInfo, null>"; no fields of the object are written.
            LogMethodParams(MethodParametersType.Response,
                            "relTypeInfo", "<RelTypeInfo" + (response.relTypeInfo == null ? ", null" : "")  + ">");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetInfoByName  

		/// <summary>
        /// Invokes the RelTypeGetInfoByName method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetInfoByName method.</param>
        /// <returns>Returns the response object for the RelTypeGetInfoByName method.</returns>
        [HttpPost]
        [Route("api/relTypeGetInfoByName")]
		public RelTypeGetInfoByNameResponse relTypeGetInfoByName([FromBody] RelTypeGetInfoByNameRequest content) 
		{
			// Same flow as relTypeGetInfo, but the lookup key is a name instead of an id.
			LogMethodHeader(@"RelTypeGetInfoByName");
            // Only the name is logged on the way in.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "name", "[" + content.name + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetInfoByName] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetInfoByNameResponse();
			// Preset to null so a failed lookup returns no info object.
			response.relTypeInfo = null;

            try
            {
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetInfoByName] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetInfoByName");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // The name is the only argument converted before the lookup.
                var name = Convert_ToCore_String(content.name);
				// Replaced by RelTypeGetInfoByName through the out parameter before it is
				// converted with the same converter as relTypeGetInfo.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo relTypeInfo = default(RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo);

                // Call service method
                service.RelTypeGetInfoByName(name, out relTypeInfo);         
                
                // Assign rest service response values from service call
                response.relTypeInfo = Convert_ToWS_RelTypeInfo(relTypeInfo);

                // Reached only when the lookup and conversion both completed.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Failures of the lookup by name end here with the endpoint name logged.
                LogException(@"RelTypeGetInfoByName", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Uses the same presence-only format as relTypeGetInfo.
            LogMethodParams(MethodParametersType.Response,
                            "relTypeInfo", "<RelTypeInfo" + (response.relTypeInfo == null ? ", null" : "")  + ">");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeGetList  

		/// <summary>
        /// Invokes the RelTypeGetList method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeGetList method.</param>
        /// <returns>Returns the response object for the RelTypeGetList method.</returns>
        [HttpPost]
        [Route("api/relTypeGetList")]
		public RelTypeGetListResponse relTypeGetList([FromBody] RelTypeGetListRequest content) 
		{
			// Same flow with no inputs and an array out.
			LogMethodHeader(@"RelTypeGetList");
            // The request carries no fields, so only the header of the parameter block is logged.
            if (content != null)
                LogMethodParams(MethodParametersType.Request) ;
            else
                LogMessage("ERROR: Request parameters for method [RelTypeGetList] could not be retrieved.");

			ServiceResult serviceResult = null;
            
            // Initialize response
			var response = new RelTypeGetListResponse();
			// Preset to null so a failed call returns a null list.
			response.relTypeList = null;

            try
            {
                // No field of content is read, yet a null body is still rejected, so clients must
                // send a body that binds to a request object, such as an empty JSON object.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeGetList] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeGetList");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

				// No input conversion is needed; RelTypeGetList takes only this out parameter.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] relTypeList = null;

                // Call service method
                service.RelTypeGetList(out relTypeList);         
                
                // Assign rest service response values from service call
                response.relTypeList = Convert_ToWS_Array_RelTypeInfo(relTypeList);

                // Set after the array has been converted into the response.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Failures from authentication or the service call end here.
                LogException(@"RelTypeGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs the array length, or "null" when no list was produced.
            LogMethodParams(MethodParametersType.Response,
                            "relTypeList", "<Array, " + (response.relTypeList == null ? "null" : "Length=" + response.relTypeList.Length) + ">");
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeMoveTo  

		/// <summary>
        /// Invokes the RelTypeMoveTo method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeMoveTo method.</param>
        /// <returns>Returns the response object for the RelTypeMoveTo method.</returns>
        [HttpPost]
        [Route("api/relTypeMoveTo")]
		public RelTypeMoveToResponse relTypeMoveTo([FromBody] RelTypeMoveToRequest content) 
		{
			// Same flow with two inputs and no outputs.
			LogMethodHeader(@"RelTypeMoveTo");
            // id and packageId are logged in the order they are passed to the service.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "packageId", "[" + content.packageId + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeMoveTo] could not be retrieved.");

			ServiceResult serviceResult = null;

			// Only serviceResult is returned for this operation.
			var response = new RelTypeMoveToResponse();          
            try
            {
                // Missing body is reported as CommonParameterValueIsNull inside the try.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeMoveTo] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeMoveTo");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // Both values are strings and are passed as id, then packageId, to RelTypeMoveTo.
                var id = Convert_ToCore_String(content.id);
                var packageId = Convert_ToCore_String(content.packageId);

                // Call service method
                service.RelTypeMoveTo(id, packageId);         

                // Set only once RelTypeMoveTo has returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any failure of the move is logged with the endpoint name.
                LogException(@"RelTypeMoveTo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // No response fields exist to log for this operation.
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

		#region RelTypeRemoveAttrDef  

		/// <summary>
        /// Invokes the RelTypeRemoveAttrDef method provided by the StudioService API service of the IceNetService API.
        /// </summary>
        /// <param name="content">Represents the request object for the RelTypeRemoveAttrDef method.</param>
        /// <returns>Returns the response object for the RelTypeRemoveAttrDef method.</returns>
        [HttpPost]
        [Route("api/relTypeRemoveAttrDef")]
		public RelTypeRemoveAttrDefResponse relTypeRemoveAttrDef([FromBody] RelTypeRemoveAttrDefRequest content) 
		{
			// Same flow with two inputs and no outputs.
			LogMethodHeader(@"RelTypeRemoveAttrDef");
            // Both ids are logged in the order they are passed to the service.
            if (content != null)
                LogMethodParams(MethodParametersType.Request,
                                "id", "[" + content.id + "]",
                                "attrDefId", "[" + content.attrDefId + "]");
            else
                LogMessage("ERROR: Request parameters for method [RelTypeRemoveAttrDef] could not be retrieved.");

			ServiceResult serviceResult = null;

			// Only serviceResult is returned for this operation.
			var response = new RelTypeRemoveAttrDefResponse();          
            try
            {
                // Handled by the catch below like every other failure in this method.
                if (content == null)
                    throw new IceNetServiceException("Request parameters for method [RelTypeRemoveAttrDef] could not be retrieved.",
                                                     IceNetExceptionCode.CommonParameterValueIsNull,
                                                     "RelTypeRemoveAttrDef");

                AuthenticateUserAndUpdateTicket();
                var service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                // id is passed first and attrDefId second to RelTypeRemoveAttrDef.
                var id = Convert_ToCore_String(content.id);
                var attrDefId = Convert_ToCore_String(content.attrDefId);

                // Call service method
                service.RelTypeRemoveAttrDef(id, attrDefId);         

                // Set only after RelTypeRemoveAttrDef has returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();             
            }
            catch (Exception ex)
            {
                // Any failure of the removal ends here and becomes a failed result.
                LogException(@"RelTypeRemoveAttrDef", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // No response fields exist to log for this operation.
            LogMethodParams(MethodParametersType.Response);
            // Attached after logging, on both the success and the failure path.
            response.serviceResult = serviceResult;    
            return response;
		}

		#endregion

	}
}
