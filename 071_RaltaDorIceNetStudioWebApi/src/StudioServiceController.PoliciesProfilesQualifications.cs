#pragma warning disable 1591
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Results;
using Newtonsoft.Json;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;
namespace RaltaDor.IceNet.Studio.Web.Api
{
	public partial class StudioServiceController : IceNetApiController
	{
		/// <summary>
		/// Creates a policy from a name, a description and a policy class id, and returns the new
		/// id. The id comes from the core service through an out parameter. On any failure the
		/// response carries a null id together with a failed result.
		/// </summary>
		[HttpPost]
		[Route("api/policyCreate")]
		public PolicyCreateResponse policyCreate([FromBody] PolicyCreateRequest content)
		{
			// The header is written before anything is checked, so even a request whose body could
			// not be read leaves a trace in the log under the method name.
			LogMethodHeader("PolicyCreate");
			// The body is tested here only to choose between logging its fields and logging an
			// error. The real rejection happens inside the try block, so a null body ends as a
			// failed result and not as an unhandled exception.
			if (content != null)
			{
				// Arguments are passed as alternating name and value strings, with each value in
				// brackets. A name of "Main" logs as "[Main]", and a null field logs as "[]"
				// because concatenating a null string yields an empty one.
				LogMethodParams(MethodParametersType.Request, new[]{ "name", "[" + content.name + "]", "description", "[" + content.description + "]", "policyClassId", "[" + content.policyClassId + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyCreate] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyCreateResponse response = new PolicyCreateResponse();
			// Set before the try so that a failure at any later step still returns a well-formed
			// response with a null id, which the response log below then shows as "[]".
			response.id = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyCreate" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				// Providers are registered on the newly created service before any core call. Each
				// request creates its own service instance through the factory.
				RegisterProviders(service);
				// Conversions run inside the try block, so a value that cannot be converted to its
				// core form is reported through the failed service result like any other error.
				String name = Convert_ToCore_String(content.name);
				String description = Convert_ToCore_String(content.description);
				String policyClassId = Convert_ToCore_String(content.policyClassId);
				String id;
				// The new id comes back through the out parameter. If the core call throws, the
				// conversion below is skipped and response.id keeps its null default.
				service.PolicyCreate(name, description, policyClassId, out id);
				// This is the only place response.id changes, and it is reached only after the
				// core call returned normally.
				response.id = Convert_ToWS_String(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				// Every exception type is caught here, including the IceNetServiceException thrown
				// for a null body and any failure from authentication, so errors in the try block
				// reach the caller only through serviceResult.
				LogException("PolicyCreate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// Runs after the catch, so on failure it logs the default id and on success the
			// converted one.
			LogMethodParams(MethodParametersType.Response, new[]{ "id", "[" + response.id + "]" });
			// return response
			response.serviceResult = serviceResult;
			// serviceResult is set both on the success path and in the catch block, and it is
			// attached to the response only after both log calls.
			return response;
		}
		
		/// <summary>
		/// Removes a policy by id. The response has no data fields, so the caller learns the
		/// outcome only from serviceResult.
		/// </summary>
		[HttpPost]
		[Route("api/policyDestroy")]
		public PolicyDestroyResponse policyDestroy([FromBody] PolicyDestroyRequest content)
		{
			LogMethodHeader("PolicyDestroy");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyDestroy] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyDestroyResponse response = new PolicyDestroyResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyDestroy" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				// The core call returns nothing. Reaching the next line means the destroy did not
				// throw, and that is the only condition for a passed result.
				service.PolicyDestroy(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyDestroy", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// An empty array logs a response section with no fields, which matches a response that
			// carries only the service result.
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Fetches one policy by id and returns it in WS form. The policy is null when any step
		/// fails.
		/// </summary>
		[HttpPost]
		[Route("api/policyGetById")]
		public PolicyGetByIdResponse policyGetById([FromBody] PolicyGetByIdRequest content)
		{
			LogMethodHeader("PolicyGetById");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyGetById] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyGetByIdResponse response = new PolicyGetByIdResponse();
			response.policy = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyGetById] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyGetById" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				// The local starts at its type's default and is filled by the core service through
				// the out parameter.
				RaltaDor.IceNet.Domain.Development.Service.PolicyInfo policy = default(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo);
				service.PolicyGetById(id, out policy);
				// Converted only after the core call returned. If the conversion throws,
				// response.policy stays null and the result is failed.
				response.policy = Convert_ToWS_PolicyInfo(policy);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyGetById", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// The policy's contents are not written out. The log shows "<PolicyInfo>" when a
			// policy is present and "<PolicyInfo, null>" when it is not, for example after a
			// failed call.
			LogMethodParams(MethodParametersType.Response, new[]{ "policy", "<PolicyInfo" + (response.policy == null ? ", null" : "") + ">" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Lists all policies. The request has no fields but must still be present: a null body
		/// fails with CommonParameterValueIsNull before authentication runs.
		/// </summary>
		[HttpPost]
		[Route("api/policyGetList")]
		public PolicyGetListResponse policyGetList([FromBody] PolicyGetListRequest content)
		{
			LogMethodHeader("PolicyGetList");
			if (content != null)
			{
				// Called with an empty array because the request carries nothing to log, so only
				// the section marker appears.
				LogMethodParams(MethodParametersType.Request, new string[0]);
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyGetList] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyGetListResponse response = new PolicyGetListResponse();
			// Starts null so that a failed call returns no list at all.
			response.policyList = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyGetList" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policyList = null;
				// The array is filled through the out parameter and converted only if this call
				// returns normally.
				service.PolicyGetList(out policyList);
				response.policyList = Convert_ToWS_Array_PolicyInfo(policyList);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyGetList", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// Logs only the element count. Three policies log as "<Array, Length=3>", and a null
			// list, as after a failure, logs as "<Array, null>".
			LogMethodParams(MethodParametersType.Response, new[]{ "policyList", "<Array, " + (response.policyList == null ? "null" : "Length=" + response.policyList.Length) + ">" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Passes a policy id and a maximum count to the core service. It returns the object list
		/// together with the total count the service reports.
		/// </summary>
		[HttpPost]
		[Route("api/policyGetObjects")]
		public PolicyGetObjectsResponse policyGetObjects([FromBody] PolicyGetObjectsRequest content)
		{
			LogMethodHeader("PolicyGetObjects");
			if (content != null)
			{
				// maxCount is logged through string concatenation, so a value of 50 appears as
				// "[50]".
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]", "maxCount", "[" + content.maxCount + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyGetObjects] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyGetObjectsResponse response = new PolicyGetObjectsResponse();
			// Both outputs get defaults here, so a failed call returns a null list and a total
			// count of 0.
			response.objectList = null;
			response.totalCount = 0;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyGetObjects] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyGetObjects" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				// Converted to Int32 for the core call. Any exception from this conversion ends as
				// a failed result, like other errors in the block.
				Int32 maxCount = Convert_ToCore_Int32(content.maxCount);
				RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList = null;
				Int32 totalCount;
				// Two outputs come back. totalCount is reported separately from the list length,
				// so the caller sees both how many objects were returned and the count the service
				// reports.
				service.PolicyGetObjects(id, maxCount, out objectList, out totalCount);
				response.objectList = Convert_ToWS_Array_ObjectInfoEx(objectList);
				// Assigned after the list. If this conversion threw, the response would carry the
				// converted list with totalCount still 0, next to a failed result.
				response.totalCount = Convert_ToWS_Int32(totalCount);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyGetObjects", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// As an example, 10 returned objects with a reported total of 42 log as "<Array,
			// Length=10>" followed by "[42]".
			LogMethodParams(MethodParametersType.Response, new[]{ "objectList", "<Array, " + (response.objectList == null ? "null" : "Length=" + response.objectList.Length) + ">", "totalCount", "[" + response.totalCount + "]" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Calls the core remove operation with a policy id and an object id. Only serviceResult
		/// reports the outcome.
		/// </summary>
		[HttpPost]
		[Route("api/policyRemoveObject")]
		public PolicyRemoveObjectResponse policyRemoveObject([FromBody] PolicyRemoveObjectRequest content)
		{
			LogMethodHeader("PolicyRemoveObject");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "policyId", "[" + content.policyId + "]", "objectId", "[" + content.objectId + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyRemoveObject] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyRemoveObjectResponse response = new PolicyRemoveObjectResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyRemoveObject] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyRemoveObject" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String policyId = Convert_ToCore_String(content.policyId);
				String objectId = Convert_ToCore_String(content.objectId);
				// The core service receives policyId first and objectId second. Swapping the
				// arguments would hand each id to the wrong parameter without any error from this
				// layer.
				service.PolicyRemoveObject(policyId, objectId);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyRemoveObject", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Updates a policy. The target id and the new PolicyInfo arrive as separate request fields
		/// and reach the core service as two arguments.
		/// </summary>
		[HttpPost]
		[Route("api/policyUpdate")]
		public PolicyUpdateResponse policyUpdate([FromBody] PolicyUpdateRequest content)
		{
			LogMethodHeader("PolicyUpdate");
			if (content != null)
			{
				// Only whether policyUpdate is null is logged, as "<PolicyInfo>" or "<PolicyInfo,
				// null>". Its contents are not written out.
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]", "policyUpdate", "<PolicyInfo" + (content.policyUpdate == null ? ", null" : "") + ">" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [PolicyUpdate] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PolicyUpdateResponse response = new PolicyUpdateResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [PolicyUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "PolicyUpdate" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				// The null test on this field above only affects logging. The field is passed to
				// the converter either way, and any exception from the conversion or the update
				// ends as a failed result.
				RaltaDor.IceNet.Domain.Development.Service.PolicyInfo policyUpdate = Convert_ToCore_PolicyInfo(content.policyUpdate);
				service.PolicyUpdate(id, policyUpdate);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("PolicyUpdate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Round-trip call that returns a message from the core service. It still requires a
		/// non-null request body and successful authentication before the service is reached.
		/// </summary>
		[HttpPost]
		[Route("api/pong")]
		public PongResponse pong([FromBody] PongRequest content)
		{
			LogMethodHeader("Pong");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new string[0]);
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [Pong] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			PongResponse response = new PongResponse();
			response.message = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [Pong] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "Pong" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				// Unlike the other actions, this core method returns its output directly instead
				// of through an out parameter.
				String message = service.Pong();
				// The message is checked as a required output before it is copied into the
				// response. If the check throws, response.message keeps its null default and the
				// result is failed.
				CheckRequiredOutputParameter("message", message, true);
				response.message = Convert_ToWS_String(message);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("Pong", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// A returned message appears in brackets, and a failed call shows "[]" because the
			// message stayed null.
			LogMethodParams(MethodParametersType.Response, new[]{ "message", "[" + response.message + "]" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Creates a profile from a name and a description. Unlike policy creation there is no
		/// class id. It returns the new id, or null on failure.
		/// </summary>
		[HttpPost]
		[Route("api/profileCreate")]
		public ProfileCreateResponse profileCreate([FromBody] ProfileCreateRequest content)
		{
			LogMethodHeader("ProfileCreate");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "name", "[" + content.name + "]", "description", "[" + content.description + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [ProfileCreate] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			ProfileCreateResponse response = new ProfileCreateResponse();
			response.id = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [ProfileCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "ProfileCreate" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String name = Convert_ToCore_String(content.name);
				String description = Convert_ToCore_String(content.description);
				String id;
				// The id is filled through the out parameter. If this call throws, the conversion
				// below is skipped and response.id stays null.
				service.ProfileCreate(name, description, out id);
				response.id = Convert_ToWS_String(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("ProfileCreate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new[]{ "id", "[" + response.id + "]" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Removes a profile by id in the same way as policy destroy. The response carries only
		/// serviceResult.
		/// </summary>
		[HttpPost]
		[Route("api/profileDestroy")]
		public ProfileDestroyResponse profileDestroy([FromBody] ProfileDestroyRequest content)
		{
			LogMethodHeader("ProfileDestroy");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [ProfileDestroy] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			ProfileDestroyResponse response = new ProfileDestroyResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [ProfileDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "ProfileDestroy" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				service.ProfileDestroy(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("ProfileDestroy", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Lists all profiles. A null list together with a failed result means the core call or the
		/// conversion of its output failed.
		/// </summary>
		[HttpPost]
		[Route("api/profileGetList")]
		public ProfileGetListResponse profileGetList([FromBody] ProfileGetListRequest content)
		{
			LogMethodHeader("ProfileGetList");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new string[0]);
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [ProfileGetList] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			ProfileGetListResponse response = new ProfileGetListResponse();
			response.profileList = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [ProfileGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "ProfileGetList" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				RaltaDor.IceNet.Domain.Development.Service.ProfileInfo[] profileList = null;
				service.ProfileGetList(out profileList);
				response.profileList = Convert_ToWS_Array_ProfileInfo(profileList);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("ProfileGetList", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// Uses the same count-only logging as the policy list. For example, a successful call
			// that returns an empty array logs "<Array, Length=0>".
			LogMethodParams(MethodParametersType.Response, new[]{ "profileList", "<Array, " + (response.profileList == null ? "null" : "Length=" + response.profileList.Length) + ">" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Updates a profile from a single ProfileInfo. Unlike policy update, no separate id is
		/// sent, and the whole converted ProfileInfo is handed to the core service.
		/// </summary>
		[HttpPost]
		[Route("api/profileUpdate")]
		public ProfileUpdateResponse profileUpdate([FromBody] ProfileUpdateRequest content)
		{
			LogMethodHeader("ProfileUpdate");
			if (content != null)
			{
				// Only whether profileInfo is present is logged, not its contents.
				LogMethodParams(MethodParametersType.Request, new[]{ "profileInfo", "<ProfileInfo" + (content.profileInfo == null ? ", null" : "") + ">" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [ProfileUpdate] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			ProfileUpdateResponse response = new ProfileUpdateResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [ProfileUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "ProfileUpdate" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				// Conversion happens inside the try, so a ProfileInfo that cannot be converted
				// fails the request before the core update runs.
				RaltaDor.IceNet.Domain.Development.Service.ProfileInfo profileInfo = Convert_ToCore_ProfileInfo(content.profileInfo);
				service.ProfileUpdate(profileInfo);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("ProfileUpdate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Creates a qualification from a name, a display name and a description, and returns its
		/// new id, or null on failure.
		/// </summary>
		[HttpPost]
		[Route("api/qualificationCreate")]
		public QualificationCreateResponse qualificationCreate([FromBody] QualificationCreateRequest content)
		{
			LogMethodHeader("QualificationCreate");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "name", "[" + content.name + "]", "displayName", "[" + content.displayName + "]", "description", "[" + content.description + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [QualificationCreate] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			QualificationCreateResponse response = new QualificationCreateResponse();
			response.id = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [QualificationCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "QualificationCreate" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String name = Convert_ToCore_String(content.name);
				String displayName = Convert_ToCore_String(content.displayName);
				String description = Convert_ToCore_String(content.description);
				String id;
				// The three strings are passed in the order name, displayName, description.
				// Reordering them would store each value in the wrong field without any error from
				// this layer.
				service.QualificationCreate(name, displayName, description, out id);
				response.id = Convert_ToWS_String(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("QualificationCreate", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new[]{ "id", "[" + response.id + "]" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Removes a qualification by id. The outcome is reported only through serviceResult.
		/// </summary>
		[HttpPost]
		[Route("api/qualificationDestroy")]
		public QualificationDestroyResponse qualificationDestroy([FromBody] QualificationDestroyRequest content)
		{
			LogMethodHeader("QualificationDestroy");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "id", "[" + content.id + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [QualificationDestroy] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			QualificationDestroyResponse response = new QualificationDestroyResponse();
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [QualificationDestroy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "QualificationDestroy" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				String id = Convert_ToCore_String(content.id);
				service.QualificationDestroy(id);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("QualificationDestroy", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, new string[0]);
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
		/// <summary>
		/// Returns the qualification assignments for one item, selected by an authorized-item type
		/// and an id. The entries come back as an array, or null on failure.
		/// </summary>
		[HttpPost]
		[Route("api/qualificationGetAssignments")]
		public QualificationGetAssignmentsResponse qualificationGetAssignments([FromBody] QualificationGetAssignmentsRequest content)
		{
			LogMethodHeader("QualificationGetAssignments");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request, new[]{ "authItemType", "[" + content.authItemType + "]", "id", "[" + content.id + "]" });
			}
			else
			{
				LogMessage("ERROR: Request parameters for method [QualificationGetAssignments] could not be retrieved.");
			}
			// prepare service result every time at the beginning
			ServiceResult serviceResult = null;
			// prepare response
			QualificationGetAssignmentsResponse response = new QualificationGetAssignmentsResponse();
			response.qualificationEntryList = null;
			// prepare core result
			try
			{
				// check request
				if (content == null)
					throw new IceNetServiceException("Request parameters for method [QualificationGetAssignments] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, new[]{ "QualificationGetAssignments" });
				// authenticate user
				AuthenticateUserAndUpdateTicket();
				// call core service
				var service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders(service);
				// The item type is converted to its core type first. The core call takes the type
				// and the id together to select the item.
				RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType authItemType = Convert_ToCore_AuthorizedItemType(content.authItemType);
				String id = Convert_ToCore_String(content.id);
				RaltaDor.IceNet.Domain.Development.Service.QualificationAssignmentInfo[] qualificationEntryList = null;
				service.QualificationGetAssignments(authItemType, id, out qualificationEntryList);
				// Converted after the core call, so an exception during conversion leaves the list
				// null and the result failed.
				response.qualificationEntryList = Convert_ToWS_Array_QualificationAssignmentInfo(qualificationEntryList);
				// prepare service result
				serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch (Exception ex)
			{
				LogException("QualificationGetAssignments", ex);
				serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			// log result
			LogServiceResult(serviceResult);
			// Only the count is logged. Two assignments log as "<Array, Length=2>", and a failed
			// call logs as "<Array, null>".
			LogMethodParams(MethodParametersType.Response, new[]{ "qualificationEntryList", "<Array, " + (response.qualificationEntryList == null ? "null" : "Length=" + response.qualificationEntryList.Length) + ">" });
			// return response
			response.serviceResult = serviceResult;
			return response;
		}
		
	}
}
#pragma warning restore 1591
