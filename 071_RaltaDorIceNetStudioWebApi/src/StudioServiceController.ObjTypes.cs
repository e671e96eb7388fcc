using System;
using System.Net;
using System.Web.Http;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api
{
	/// <summary>
	/// A controller that handles REST-requests for the service <b>StudioService</b>.
	/// </summary>
	/// <remarks>
	/// This controller is the REST-api-version of the <b>StudioService</b>. The controller offers
	/// methods that can be called via REST. Methods called via REST that need authentication, require
	/// a client-token of type <c>String</c> in the HTTP-request-header to authenticate the user:
	/// <code>
	/// "Authorization", "IceNetClientToken &lt;insert client-token here&gt;" 
	/// </code>
	/// </remarks>
	public partial class StudioServiceController : IceNetApiController
	{		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetConnectableObjTypes</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetConnectableObjTypes.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetConnectableObjTypes")]
		public ObjTypeGetConnectableObjTypesResponse objTypeGetConnectableObjTypes([FromBody] ObjTypeGetConnectableObjTypesRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetConnectableObjTypes");
			// A null body is only logged here and not rejected, because the logging of the call
			// must finish before the try block throws the 1601 error; rejecting earlier would skip
			// the header and parameter log.
			if(content != null)
			{
				// Ids are logged inside brackets so that an empty id shows as "[]" and stays
				// distinct from a missing one.
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"relDirection", "[" + content.relDirection.ToString() + "]");
			}
			else
			{
				// Only a message is written for a null body; the failed result itself is produced
				// by the check inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetConnectableObjTypes] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetConnectableObjTypesResponse restResponse = new ObjTypeGetConnectableObjTypesResponse();
			//Define some variables for wrapper-input.
			restResponse.relTypeList = null;
			// Every failure inside this block, a null request included, is caught below and turned
			// into a failed service result, so the caller always gets a response object with HTTP
			// success and must read serviceResult to tell pass from fail.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetConnectableObjTypes] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetConnectableObjTypes");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered on the fresh service before any conversion or service
				// call, and each request builds its own service, so no provider state is shared
				// between calls.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The relation direction is converted from the web type to the core enum; a value
				// the converter cannot map throws inside the try and ends as a failed result.
				RaltaDor.IceNet.Domain.Development.Service.RelDirection relDirection = Convert_ToCore_RelDirection(content.relDirection);
				//Run the service-method.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] relTypeList = null;
				// The out array is passed on to the converter as it is, so a null list from the
				// service reaches the response as null and the output log prints "<Array, null>"
				// rather than a length.
				service.ObjTypeGetConnectableObjTypes(id, relDirection, out relTypeList);
				//Convert Core-output to WS-output.
				restResponse.relTypeList = Convert_ToWS_Array_RelTypeInfo(relTypeList);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetConnectableObjTypes", exception);
				// On failure restResponse.relTypeList keeps the null set before the try, so a
				// failed call never returns a partial list.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"relTypeList", "<Array, " + (restResponse.relTypeList == null ? "null" : "Length=" + restResponse.relTypeList.Length.ToString()) + ">");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetDetails</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetDetails.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetDetails")]
		public ObjTypeGetDetailsResponse objTypeGetDetails([FromBody] ObjTypeGetDetailsRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetDetails");
			// Logging runs before the null check so even an empty request leaves a trace of the
			// call.
			if(content != null)
			{
				// Boolean inputs are logged through ToString, so they show as "[True]" or
				// "[False]".
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"inherited", "[" + content.inherited.ToString() + "]");
			}
			else
			{
				// The error is logged here; the failed result is built later inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetDetails] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetDetailsResponse restResponse = new ObjTypeGetDetailsResponse();
			//Define some variables for wrapper-input.
			restResponse.objTypeInfo = null;
			// Supertypes stay null unless the service call and every conversion before this one
			// succeed.
			restResponse.supertypesList = null;
			// Subtypes follow the same rule: null on any failure before their conversion.
			restResponse.subtypesList = null;
			// The attribute definition list is converted last, so a failure in an earlier
			// conversion leaves it null while earlier fields may already be set.
			restResponse.attrDefList = null;
			// All four outputs are reset to null first, so when any step throws, the response and
			// its log show null for every output not yet converted.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetDetails] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetDetails");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The inherited flag is converted before the call; what it selects is decided by
				// the service.
				bool inherited = Convert_ToCore_Boolean(content.inherited);
				//Run the service-method.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo objTypeInfo = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
				// These start as null; if the service leaves one unset, it reaches the response as
				// null.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] supertypesList = null;
				// Same null rule as the supertypes list.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo[] subtypesList = null;
				// Same null rule as the other lists.
				RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] attrDefList = null;
				// The four out values are filled together by one service call; the objTypeInfo
				// created above is replaced by whatever the service hands back.
				service.ObjTypeGetDetails(id, inherited,
					out objTypeInfo, out supertypesList,
					out subtypesList, out attrDefList);
				//Convert Core-output to WS-output.
				restResponse.objTypeInfo = Convert_ToWS_ObjTypeInfo(objTypeInfo);
				// Outputs are copied to the response one by one, so an exception in a later
				// conversion leaves earlier fields filled while the result is still marked failed.
				restResponse.supertypesList = Convert_ToWS_Array_ObjTypeInfo(supertypesList);
				// Converted the same way as the supertypes, with null passed through as null.
				restResponse.subtypesList = Convert_ToWS_Array_ObjTypeInfo(subtypesList);
				// A null list from the service ends up as null here and as "<Array, null>" in the
				// output log.
				restResponse.attrDefList = Convert_ToWS_Array_AttrDefInfo(attrDefList);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetDetails", exception);
				// The failed result carries the exception; the response fields keep whatever was
				// set before it was thrown.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"objTypeInfo", "<ObjTypeInfo" + (restResponse.objTypeInfo == null ? ", null" : "") + ">",
				"supertypesList", "<Array, " + (restResponse.supertypesList == null ? "null" : "Length=" + restResponse.supertypesList.Length.ToString()) + ">",
				"subtypesList", "<Array, " + (restResponse.subtypesList == null ? "null" : "Length=" + restResponse.subtypesList.Length.ToString()) + ">",
				"attrDefList", "<Array, " + (restResponse.attrDefList == null ? "null" : "Length=" + restResponse.attrDefList.Length.ToString()) + ">");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetExtended</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetExtended.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetExtended")]
		public ObjTypeGetExtendedResponse objTypeGetExtended([FromBody] ObjTypeGetExtendedRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetExtended");
			// Only the id is logged for this call.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]");
			}
			else
			{
				// Message only; the 1601 exception inside the try produces the failed result.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetExtended] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetExtendedResponse restResponse = new ObjTypeGetExtendedResponse();
			//Define some variables for wrapper-input.
			restResponse.extended = false;
			// On any failure extended keeps the false set above, so a false in the response is
			// only meaningful when serviceResult passed.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetExtended] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetExtended");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers must be registered before the service reads the flag.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				//Run the service-method.
				bool extended = false;
				// The local starts at false and is overwritten by the out parameter on success.
				service.ObjTypeGetExtended(id, out extended);
				//Convert Core-output to WS-output.
				restResponse.extended = Convert_ToWS_Boolean(extended);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetExtended", exception);
				// A failed result still returns extended as false, never an undefined value.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"extended", "[" + restResponse.extended.ToString() + "]");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetInfo</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetInfo.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetInfo")]
		public ObjTypeGetInfoResponse objTypeGetInfo([FromBody] ObjTypeGetInfoRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetInfo");
			// Logging of the request comes first, whatever the body holds.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]");
			}
			else
			{
				// Message only; the exception below decides the result.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetInfo] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetInfoResponse restResponse = new ObjTypeGetInfoResponse();
			//Define some variables for wrapper-input.
			restResponse.objTypeInfo = null;
			// objTypeInfo stays null on failure, and the output log then prints "<ObjTypeInfo,
			// null>".
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetInfo] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetInfo");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Same per-request service and provider setup as the other endpoints.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				//Run the service-method.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo objTypeInfo = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
				// The placeholder object created above is overwritten by the out value, so the
				// response holds only what the service returns.
				service.ObjTypeGetInfo(id, out objTypeInfo);
				//Convert Core-output to WS-output.
				restResponse.objTypeInfo = Convert_ToWS_ObjTypeInfo(objTypeInfo);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetInfo", exception);
				// objTypeInfo remains null in the failed response.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"objTypeInfo", "<ObjTypeInfo" + (restResponse.objTypeInfo == null ? ", null" : "") + ">");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetInfoByName</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetInfoByName.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetInfoByName")]
		public ObjTypeGetInfoByNameResponse objTypeGetInfoByName([FromBody] ObjTypeGetInfoByNameRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetInfoByName");
			// The name is logged in brackets so that leading or trailing spaces are visible.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"name", "[" + content.name + "]");
			}
			else
			{
				// Message only; the failed result comes from the check inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetInfoByName] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetInfoByNameResponse restResponse = new ObjTypeGetInfoByNameResponse();
			//Define some variables for wrapper-input.
			restResponse.objTypeInfo = null;
			// Lookup by name; a failure of any kind leaves objTypeInfo null and marks the result
			// failed.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetInfoByName] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetInfoByName");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the lookup.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string name = Convert_ToCore_String(content.name);
				//Run the service-method.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo objTypeInfo = new RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo();
				// The name is passed through after conversion; whether it must match exactly is up
				// to the service.
				service.ObjTypeGetInfoByName(name, out objTypeInfo);
				//Convert Core-output to WS-output.
				restResponse.objTypeInfo = Convert_ToWS_ObjTypeInfo(objTypeInfo);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetInfoByName", exception);
				// The failed response keeps a null objTypeInfo.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"objTypeInfo", "<ObjTypeInfo" + (restResponse.objTypeInfo == null ? ", null" : "") + ">");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeGetRoles</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeGetRoles.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeGetRoles")]
		public ObjTypeGetRolesResponse objTypeGetRoles([FromBody] ObjTypeGetRolesRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeGetRoles");
			// All three inputs are logged before any validation runs.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"relDirection", "[" + content.relDirection.ToString() + "]",
					"inherited", "[" + content.inherited.ToString() + "]");
			}
			else
			{
				// Message only; the exception below fails the call.
				LogMessage("ERROR: Request parameters for method [ObjTypeGetRoles] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeGetRolesResponse restResponse = new ObjTypeGetRolesResponse();
			//Define some variables for wrapper-input.
			restResponse.relTypeList = null;
			// On failure relTypeList stays null, so a null list together with a failed result
			// means no data, not an empty set.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeGetRoles] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeGetRoles");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Same provider setup as the other endpoints.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The direction is converted before the call; an unmapped value fails the whole
				// call.
				RaltaDor.IceNet.Domain.Development.Service.RelDirection relDirection = Convert_ToCore_RelDirection(content.relDirection);
				// The flag is converted like the other booleans.
				bool inherited = Convert_ToCore_Boolean(content.inherited);
				//Run the service-method.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] relTypeList = null;
				// Direction and inherited flag both go to the service; the combined filtering
				// happens there.
				service.ObjTypeGetRoles(id, relDirection, inherited,
					out relTypeList);
				//Convert Core-output to WS-output.
				restResponse.relTypeList = Convert_ToWS_Array_RelTypeInfo(relTypeList);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeGetRoles", exception);
				// The failed response carries a null relTypeList.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response,
				"relTypeList", "<Array, " + (restResponse.relTypeList == null ? "null" : "Length=" + restResponse.relTypeList.Length.ToString()) + ">");
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeMoveAttrDef</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeMoveAttrDef.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeMoveAttrDef")]
		public ObjTypeMoveAttrDefResponse objTypeMoveAttrDef([FromBody] ObjTypeMoveAttrDefRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeMoveAttrDef");
			// Both ids are logged so that a failed move can be traced to its source and target.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"attrDefId", "[" + content.attrDefId + "]",
					"targetObjTypeId", "[" + content.targetObjTypeId + "]");
			}
			else
			{
				// Message only; the exception below decides the result.
				LogMessage("ERROR: Request parameters for method [ObjTypeMoveAttrDef] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeMoveAttrDefResponse restResponse = new ObjTypeMoveAttrDefResponse();
			// This call returns no data; serviceResult is the only sign of success.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeMoveAttrDef] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeMoveAttrDef");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the move.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string attrDefId = Convert_ToCore_String(content.attrDefId);
				// Both ids are converted before the call, so a conversion failure leaves the
				// attribute definition unchanged.
				string targetObjTypeId = Convert_ToCore_String(content.targetObjTypeId);
				//Run the service-method.
				service.ObjTypeMoveAttrDef(attrDefId,
					targetObjTypeId);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeMoveAttrDef", exception);
				// A failed move yields only the failed result; the response has no other fields.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeMoveTo</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeMoveTo.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeMoveTo")]
		public ObjTypeMoveToResponse objTypeMoveTo([FromBody] ObjTypeMoveToRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeMoveTo");
			// Both ids are logged before any check runs.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"packageId", "[" + content.packageId + "]");
			}
			else
			{
				// Message only; the failed result is built inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeMoveTo] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeMoveToResponse restResponse = new ObjTypeMoveToResponse();
			// The response here has no data fields, so the result alone shows whether the move was
			// done.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeMoveTo] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeMoveTo");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the move.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The package id goes through the same string conversion as the type id.
				string packageId = Convert_ToCore_String(content.packageId);
				//Run the service-method.
				service.ObjTypeMoveTo(id, packageId);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeMoveTo", exception);
				// The failed result carries the exception.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeRemoveAttrDef</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeRemoveAttrDef.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeRemoveAttrDef")]
		public ObjTypeRemoveAttrDefResponse objTypeRemoveAttrDef([FromBody] ObjTypeRemoveAttrDefRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeRemoveAttrDef");
			// Both ids are logged before the removal is attempted.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"attrDefId", "[" + content.attrDefId + "]");
			}
			else
			{
				// Message only; the exception below fails the call.
				LogMessage("ERROR: Request parameters for method [ObjTypeRemoveAttrDef] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeRemoveAttrDefResponse restResponse = new ObjTypeRemoveAttrDefResponse();
			// Removal returns no data; callers must check serviceResult.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeRemoveAttrDef] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeRemoveAttrDef");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before removal.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The type id and the attribute definition id are converted separately, and both
				// are passed to the service in that order.
				string attrDefId = Convert_ToCore_String(content.attrDefId);
				//Run the service-method.
				service.ObjTypeRemoveAttrDef(id,
					attrDefId);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeRemoveAttrDef", exception);
				// The failed result carries the exception.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeRemoveSupertype</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeRemoveSupertype.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeRemoveSupertype")]
		public ObjTypeRemoveSupertypeResponse objTypeRemoveSupertype([FromBody] ObjTypeRemoveSupertypeRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeRemoveSupertype");
			// Both ids are logged before the change.
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"supertypeId", "[" + content.supertypeId + "]");
			}
			else
			{
				// Message only; the failed result comes from inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeRemoveSupertype] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeRemoveSupertypeResponse restResponse = new ObjTypeRemoveSupertypeResponse();
			// No data is returned; the result alone shows success.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeRemoveSupertype] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeRemoveSupertype");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the change.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The order is the subtype id first, then the supertype to drop.
				string supertypeId = Convert_ToCore_String(content.supertypeId);
				//Run the service-method.
				service.ObjTypeRemoveSupertype(id, supertypeId);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeRemoveSupertype", exception);
				// The failed result carries the exception.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeSetAttrDefIndices</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeSetAttrDefIndices.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeSetAttrDefIndices")]
		public ObjTypeSetAttrDefIndicesResponse objTypeSetAttrDefIndices([FromBody] ObjTypeSetAttrDefIndicesRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeSetAttrDefIndices");
			// A null array is logged as "<Array, null>" and then handed on to the converter.
			if(content != null)
			{
				// Only the array length, or "null", is logged here, never the ids themselves, so
				// the log cannot show which order was sent.
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"attrDefIds", "<Array, " + (content.attrDefIds == null ? "null" : "Length=" + content.attrDefIds.Length.ToString()) + ">");
			}
			else
			{
				// Message only; the exception below fails the call.
				LogMessage("ERROR: Request parameters for method [ObjTypeSetAttrDefIndices] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeSetAttrDefIndicesResponse restResponse = new ObjTypeSetAttrDefIndicesResponse();
			// No data is returned; only serviceResult tells whether the new order was stored.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeSetAttrDefIndices] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeSetAttrDefIndices");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the order is set.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The array is converted as a whole; its order is the one the service receives.
				string[] attrDefIds = Convert_ToCore_Array_String(content.attrDefIds);
				//Run the service-method.
				service.ObjTypeSetAttrDefIndices(id, attrDefIds);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeSetAttrDefIndices", exception);
				// The failed result carries the exception.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeSetExtended</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeSetExtended.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeSetExtended")]
		public ObjTypeSetExtendedResponse objTypeSetExtended([FromBody] ObjTypeSetExtendedRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeSetExtended");
			// The new flag value is logged as "[True]" or "[False]".
			if(content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"extended", "[" + content.extended.ToString() + "]");
			}
			else
			{
				// Message only; the failed result is built inside the try.
				LogMessage("ERROR: Request parameters for method [ObjTypeSetExtended] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeSetExtendedResponse restResponse = new ObjTypeSetExtendedResponse();
			// No data comes back; serviceResult alone shows whether the flag was stored.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeSetExtended] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeSetExtended");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the write.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				string id = Convert_ToCore_String(content.id);
				// The flag is converted before the call, the same way as in the read endpoints.
				bool extended = Convert_ToCore_Boolean(content.extended);
				//Run the service-method.
				service.ObjTypeSetExtended(id, extended);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeSetExtended", exception);
				// The failed result carries the exception.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
		
		/// <summary>
		/// Handles REST-calls to <b>objTypeUpdate</b> via POST.
		/// </summary>
		/// <remarks>
		/// This controller-method is the REST-API-method for ObjTypeUpdate.
		/// </remarks>
		/// <param name="content">The request-parameters as a single complex object for the httpPost-method.</param>
		/// <returns>The response-result as a sigle complex object for the httpPost-method.</returns>
		[HttpPost]
		[Route("api/objTypeUpdate")]
		public ObjTypeUpdateResponse objTypeUpdate([FromBody] ObjTypeUpdateRequest content)
		{
			//Log the REST-method call and the input-parameters.
			LogMethodHeader("ObjTypeUpdate");
			if(content != null)
			{
				// Only whether objTypeInfo is null is logged, not its fields.
				LogMethodParams(MethodParametersType.Request,
					"objTypeInfo", "<ObjTypeInfo" + (content.objTypeInfo == null ? ", null" : "") + ">");
			}
			else
			{
				// Message only; the exception below fails the call.
				LogMessage("ERROR: Request parameters for method [ObjTypeUpdate] could not be retrieved.");
			}
			//Prepare the service-result for later usage.
			ServiceResult serviceResult = null;
			//Create the complex result-object that will be returned by this REST-method.
			ObjTypeUpdateResponse restResponse = new ObjTypeUpdateResponse();
			// The whole type record is passed in one object; a null objTypeInfo inside a non-null
			// body is not rejected here and goes on to the converter.
			try
			{
				//Check the input-parameters for the wrapper-method.
				if(content == null) throw new IceNetServiceException(
					"Request parameters for method [ObjTypeUpdate] could not be retrieved.",
					IceNetExceptionCode.CommonParameterValueIsNull, "ObjTypeUpdate");
				//Retrieve the user from the cloud-service using the client-token from the request-header.
				AuthenticateUserAndUpdateTicket();
				//Create the service to be used for further processing.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				// Providers are registered before the update.
				RegisterProviders(service);
				//Convert WS-input to Core-input.
				RaltaDor.IceNet.Domain.Development.Service.ObjTypeInfo objTypeInfo = Convert_ToCore_ObjTypeInfo(content.objTypeInfo);
				//Run the service-method.
				service.ObjTypeUpdate(objTypeInfo);
				//If this point is reached, the wrapper-method has been run successfully.
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch(Exception exception)
			{
				//Log the exception and create the result.
				LogException("ObjTypeUpdate", exception);
				// The failed result carries the exception; no data is returned in either case.
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(exception);
			}
			//Log the service-result.
			LogServiceResult(serviceResult);
			//Log the method-call and the output-parameters.
			LogMethodParams(MethodParametersType.Response);
			//Put the service-result into the complex result-object returned by this REST-method.
			restResponse.serviceResult = serviceResult;
			//Return the complex result-object.
			return restResponse;
				
		}
		
	}
}
