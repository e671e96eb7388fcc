/*
 * Wraps a set of remote operations on relationships, relationship attribute definitions and
 * relationship types as synchronous calls that each return an Interface.ServiceResult. Every
 * method runs the same steps: log the header and request arguments, convert the arguments with
 * Convert into a request object, POST it as JSON to a fixed "/api/..." path through the shared
 * client field, then turn the response's serviceResult into the returned result. Out values are
 * read from the response only when that result reports success. Any exception along the way is
 * caught and turned into a failed result, logged as Technical instead of Service, so no method
 * lets an exception escape to its caller.
 */
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
{
	/// <summary>
	/// Sends the id to "/api/RelationshipDestroy" and returns only the outcome, since the response
	/// carries nothing besides its serviceResult.
	/// </summary>
	public Interface.ServiceResult RelationshipDestroy(string id)
	{
		// Header and request parameters are logged before the try block, so they appear in the log
		// even when the call later fails with an exception.
		LogMethodHeader("RelationshipDestroy");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		// Starts as null and is always replaced, either by the converted server result or by the
		// failure built in the catch block.
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelationshipDestroyRequest request = new RelationshipDestroyRequest();
			// Each argument goes through Convert into the wire form the request object expects; an
			// exception thrown by a conversion is handled by the same catch as a transport error.
			request.id = Convert.ToWS_String(id);

			// All operations use POST with a JSON body, including the read-only ones; the path is
			// the only thing that picks the server operation.
			var client_request = new RestSharp.RestRequest("/api/RelationshipDestroy", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			// The typed response is deserialized by the shared client; if it came back null,
			// reading response.serviceResult on the next line would throw a
			// NullReferenceException, which the catch turns into a Technical failure.
			RelationshipDestroyResponse response = client.ExecuteRequest<RelationshipDestroyResponse>(client_request);

			// A failure reported by the server arrives here as a result whose Success is false,
			// not as an exception, so it travels the normal path and is logged as a Service
			// failure.
			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			// Response parameters are logged only after success; this operation has none to list,
			// so only the response marker is written.
			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			// Exceptions from conversion, transport, deserialization or logging all end here, and
			// the returned result describes the exception instead of a server answer.
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Fetches the attribute values of one relationship; attrValueList is filled only when the
	/// server reports success.
	/// </summary>
	public Interface.ServiceResult RelationshipGetAttrValues(string id, out Interface.AttrValueInfo[] attrValueList)
	{
		LogMethodHeader("RelationshipGetAttrValues");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		// The out value is set before the try so that every exit path, including the catch, leaves
		// it defined; on any failure the caller sees null.
		attrValueList = null;
		try
		{
			RelationshipGetAttrValuesRequest request = new RelationshipGetAttrValuesRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelationshipGetAttrValues", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelationshipGetAttrValuesResponse response = client.ExecuteRequest<RelationshipGetAttrValuesResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			// Conversion happens only on success, so the out array stays null whenever Success is
			// false.
			if (serviceResult.Success) {
				attrValueList = Convert.ToInterface_Array_AttrValueInfo(response.attrValueList);
			}
			// The result is logged after the conversion; if the conversion throws, the already
			// created result is discarded and the catch replaces it with a Technical failure, with
			// attrValueList still null.
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				// Only the array length is logged, not its contents: three values log as "<Array,
				// Length=3>", and a null array after success logs as "<Array, null>".
				LogMethodParams(MethodParametersType.Response,
					nameof(attrValueList), $"<Array, {(attrValueList == null ? "null" : "Length=" + attrValueList.Length)}>"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Reads the info record of one relationship into relationshipInfo, which stays null unless the
	/// call succeeds.
	/// </summary>
	public Interface.ServiceResult RelationshipGetInfo(string id, out Interface.RelationshipInfo relationshipInfo)
	{
		LogMethodHeader("RelationshipGetInfo");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		relationshipInfo = null;
		try
		{
			RelationshipGetInfoRequest request = new RelationshipGetInfoRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelationshipGetInfo", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelationshipGetInfoResponse response = client.ExecuteRequest<RelationshipGetInfoResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				relationshipInfo = Convert.ToInterface_RelationshipInfo(response.relationshipInfo);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				// The log records only whether the record is present, as "<RelationshipInfo>" or
				// "<RelationshipInfo, null>", never its fields.
				LogMethodParams(MethodParametersType.Response,
					nameof(relationshipInfo), $"<RelationshipInfo{(relationshipInfo == null ? ", null" : "")}>"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
	
	/// <summary>
	/// Sends a relationship id together with a full array of attribute values; the request log
	/// shows the array's length or "null", not its entries.
	/// </summary>
	public Interface.ServiceResult RelationshipSetAttrValues(string id, Interface.AttrValueInfo[] attrValueList)
	{
		LogMethodHeader("RelationshipSetAttrValues");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]",
			"attrValueList", $"<Array, {(attrValueList == null ? "null" : "Length=" + attrValueList.Length)}>"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelationshipSetAttrValuesRequest request = new RelationshipSetAttrValuesRequest();
			request.id = Convert.ToWS_String(id);
			// A null array is passed to Convert as it is; whatever the conversion yields for null
			// is what gets sent.
			request.attrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);

			var client_request = new RestSharp.RestRequest("/api/RelationshipSetAttrValues", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelationshipSetAttrValuesResponse response = client.ExecuteRequest<RelationshipSetAttrValuesResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends a whole RelationshipInfo record to the server and returns only the outcome.
	/// </summary>
	public Interface.ServiceResult RelationshipUpdate(
		Interface.RelationshipInfo relationshipInfo)
	{
		LogMethodHeader("RelationshipUpdate");
		LogMethodParams(MethodParametersType.Request,
			nameof(relationshipInfo), $"<RelationshipInfo{(relationshipInfo == null ? ", null" : "")}>"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelationshipUpdateRequest request = new RelationshipUpdateRequest();
			// The entire record is converted into its wire form in one step; a null record is
			// logged as "<RelationshipInfo, null>" above and still handed to the conversion.
			request.relationshipInfo = Convert.ToWS_RelationshipInfo(relationshipInfo);

			var client_request = new RestSharp.RestRequest("/api/RelationshipUpdate", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelationshipUpdateResponse response = client.ExecuteRequest<RelationshipUpdateResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
	
	/// <summary>
	/// Sends a relationship attribute definition id and an attribute type id to the change-type
	/// endpoint; both are logged in brackets so empty strings show as "[]".
	/// </summary>
	public Interface.ServiceResult RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
	{
		LogMethodHeader("RelAttrDefChangeAttrType");
		LogMethodParams(MethodParametersType.Request,
			"relAttrDefId", $"[{relAttrDefId}]",
			"attrTypeId", $"[{attrTypeId}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelAttrDefChangeAttrTypeRequest request = new RelAttrDefChangeAttrTypeRequest();
			request.relAttrDefId = Convert.ToWS_String(relAttrDefId);
			request.attrTypeId = Convert.ToWS_String(attrTypeId);

			var client_request = new RestSharp.RestRequest("/api/RelAttrDefChangeAttrType", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelAttrDefChangeAttrTypeResponse response = client.ExecuteRequest<RelAttrDefChangeAttrTypeResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Reads the indexed flag of a relationship attribute definition.
	/// </summary>
	public Interface.ServiceResult RelAttrDefGetIndexed(string id, out bool indexed)
	{
		LogMethodHeader("RelAttrDefGetIndexed");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		// Defaults to false, so a failed call and a real false look the same in the out value;
		// callers must check Success on the result to tell them apart.
		indexed = false;
		try
		{
			RelAttrDefGetIndexedRequest request = new RelAttrDefGetIndexedRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelAttrDefGetIndexed", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelAttrDefGetIndexedResponse response = client.ExecuteRequest<RelAttrDefGetIndexedResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				indexed = Convert.ToInterface_Boolean(response.indexed);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				// bool.ToString logs the flag as "[True]" or "[False]".
				LogMethodParams(MethodParametersType.Response,
					nameof(indexed), $"[{indexed.ToString()}]"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Reads the info record of one relationship attribute definition, leaving relAttrDefInfo null
	/// on any failure.
	/// </summary>
	public Interface.ServiceResult RelAttrDefGetInfo(string relAttrDefId, out Interface.RelAttrDefInfo relAttrDefInfo)
	{
		LogMethodHeader("RelAttrDefGetInfo");
		LogMethodParams(MethodParametersType.Request,
			"relAttrDefId", $"[{relAttrDefId}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		relAttrDefInfo = null;
		try
		{
			RelAttrDefGetInfoRequest request = new RelAttrDefGetInfoRequest();
			request.relAttrDefId = Convert.ToWS_String(relAttrDefId);

			var client_request = new RestSharp.RestRequest("/api/RelAttrDefGetInfo", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelAttrDefGetInfoResponse response = client.ExecuteRequest<RelAttrDefGetInfoResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(response.relAttrDefInfo);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(relAttrDefInfo), $"<RelAttrDefInfo{(relAttrDefInfo == null ? ", null" : "")}>"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
	
	/// <summary>
	/// Sends an id and the new indexed flag; the flag is converted with Convert.ToWS_Boolean like
	/// every other boolean argument in this class.
	/// </summary>
	public Interface.ServiceResult RelAttrDefSetIndexed(string id, bool indexed)
	{
		LogMethodHeader("RelAttrDefSetIndexed");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]",
			"indexed", $"[{indexed.ToString()}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelAttrDefSetIndexedRequest request = new RelAttrDefSetIndexedRequest();
			request.id = Convert.ToWS_String(id);
			request.indexed = Convert.ToWS_Boolean(indexed);

			var client_request = new RestSharp.RestRequest("/api/RelAttrDefSetIndexed", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelAttrDefSetIndexedResponse response = client.ExecuteRequest<RelAttrDefSetIndexedResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends a relationship type id, an object type id and a Direction value; the direction is
	/// logged by its enum name and converted with Convert.ToWS_Direction.
	/// </summary>
	public Interface.ServiceResult RelTypeAddObjType(string id, string objTypeId, Interface.Direction direction)
	{
		LogMethodHeader("RelTypeAddObjType");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]",
			"objTypeId", $"[{objTypeId}]",
			"direction", $"[{direction.ToString()}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelTypeAddObjTypeRequest request = new RelTypeAddObjTypeRequest();
			request.id = Convert.ToWS_String(id);
			request.objTypeId = Convert.ToWS_String(objTypeId);
			request.direction = Convert.ToWS_Direction(direction);

			var client_request = new RestSharp.RestRequest("/api/RelTypeAddObjType", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeAddObjTypeResponse response = client.ExecuteRequest<RelTypeAddObjTypeResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Creates a relationship type from ten arguments and returns the id the server assigns through
	/// the out parameter id.
	/// </summary>
	public Interface.ServiceResult RelTypeCreate(
		string name,
		string displayName,
		string description,
		string descriptionFrom,
		string descriptionTo,
		Interface.Cardinality cardinalityFrom,
		Interface.Cardinality cardinalityTo,
		bool orderedFrom,
		bool orderedTo,
		string packageName,
		out string id)
	{
		LogMethodHeader("RelTypeCreate");
		// All ten inputs are logged; enums and booleans through ToString, so a cardinality logs as
		// its enum member name.
		LogMethodParams(MethodParametersType.Request,
			"name", $"[{name}]",
			"displayName", $"[{displayName}]",
			"description", $"[{description}]",
			"descriptionFrom", $"[{descriptionFrom}]",
			"descriptionTo", $"[{descriptionTo}]",
			"cardinalityFrom", $"[{cardinalityFrom.ToString()}]",
			"cardinalityTo", $"[{cardinalityTo.ToString()}]",
			"orderedFrom", $"[{orderedFrom.ToString()}]",
			"orderedTo", $"[{orderedTo.ToString()}]",
			"packageName", $"[{packageName}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		// id stays null unless the server reports success, so a null id after the call means no id
		// was received.
		id = null;
		try
		{
			RelTypeCreateRequest request = new RelTypeCreateRequest();
			request.name = Convert.ToWS_String(name);
			request.displayName = Convert.ToWS_String(displayName);
			request.description = Convert.ToWS_String(description);
			request.descriptionFrom = Convert.ToWS_String(descriptionFrom);
			request.descriptionTo = Convert.ToWS_String(descriptionTo);
			// Each side has its own cardinality and ordered flag, converted separately, so the
			// From and To pairs must not be swapped.
			request.cardinalityFrom = Convert.ToWS_Cardinality(cardinalityFrom);
			request.cardinalityTo = Convert.ToWS_Cardinality(cardinalityTo);
			request.orderedFrom = Convert.ToWS_Boolean(orderedFrom);
			request.orderedTo = Convert.ToWS_Boolean(orderedTo);
			request.packageName = Convert.ToWS_String(packageName);

			var client_request = new RestSharp.RestRequest("/api/RelTypeCreate", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeCreateResponse response = client.ExecuteRequest<RelTypeCreateResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				// The new id is read from the response only on success and logged in brackets
				// after the result.
				id = Convert.ToInterface_String(response.id);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(id), $"[{id}]"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Adds an attribute definition to the relationship type given by id and returns the new
	/// definition's id through attrDefId.
	/// </summary>
	public Interface.ServiceResult RelTypeCreateAttrDef(
		string id,
		string attrDefName,
		string attrDefDisplayName,
		string attrDefDescription,
		Interface.AttrStorageType attrDefStorageType,
		string attrTypeId,
		out string attrDefId)
	{
		LogMethodHeader("RelTypeCreateAttrDef");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]",
			"attrDefName", $"[{attrDefName}]",
			"attrDefDisplayName", $"[{attrDefDisplayName}]",
			"attrDefDescription", $"[{attrDefDescription}]",
			"attrDefStorageType", $"[{attrDefStorageType.ToString()}]",
			"attrTypeId", $"[{attrTypeId}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		attrDefId = null;
		try
		{
			RelTypeCreateAttrDefRequest request = new RelTypeCreateAttrDefRequest();
			request.id = Convert.ToWS_String(id);
			request.attrDefName = Convert.ToWS_String(attrDefName);
			request.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
			request.attrDefDescription = Convert.ToWS_String(attrDefDescription);
			// The storage type is converted with Convert.ToWS_AttrStorageType, while attrTypeId
			// travels as a plain converted string.
			request.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
			request.attrTypeId = Convert.ToWS_String(attrTypeId);

			var client_request = new RestSharp.RestRequest("/api/RelTypeCreateAttrDef", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeCreateAttrDefResponse response = client.ExecuteRequest<RelTypeCreateAttrDefResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				// attrDefId is read only after success; on failure or an exception it stays null
				// from its initialization above.
				attrDefId = Convert.ToInterface_String(response.attrDefId);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(attrDefId), $"[{attrDefId}]"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends the relationship type id to "/api/RelTypeDestroy" and returns only the outcome.
	/// </summary>
	public Interface.ServiceResult RelTypeDestroy(string id)
	{
		LogMethodHeader("RelTypeDestroy");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		try
		{
			RelTypeDestroyRequest request = new RelTypeDestroyRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelTypeDestroy", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeDestroyResponse response = client.ExecuteRequest<RelTypeDestroyResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Lists the attribute definitions of a relationship type as an array of RelAttrDefInfo.
	/// </summary>
	public Interface.ServiceResult RelTypeGetAttrDefs(string id, out Interface.RelAttrDefInfo[] attrDefList)
	{
		LogMethodHeader("RelTypeGetAttrDefs");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		attrDefList = null;
		try
		{
			RelTypeGetAttrDefsRequest request = new RelTypeGetAttrDefsRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelTypeGetAttrDefs", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeGetAttrDefsResponse response = client.ExecuteRequest<RelTypeGetAttrDefsResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				// Converted only on success; an empty list from the server logs as "<Array,
				// Length=0>", which differs from the null left by a failure.
				attrDefList = Convert.ToInterface_Array_RelAttrDefInfo(response.attrDefList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(attrDefList), $"<Array, {(attrDefList == null ? "null" : "Length=" + attrDefList.Length)}>"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Asks the server for the relationship types that fit a pair of object types, with the From
	/// type and To type sent as separate fields.
	/// </summary>
	public Interface.ServiceResult RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out Interface.RelTypeInfo[] relTypeList)
	{
		LogMethodHeader("RelTypeGetCompatibleList");
		LogMethodParams(MethodParametersType.Request,
			"objTypeFromId", $"[{objTypeFromId}]",
			"objTypeToId", $"[{objTypeToId}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		relTypeList = null;
		try
		{
			RelTypeGetCompatibleListRequest request = new RelTypeGetCompatibleListRequest();
			request.objTypeFromId = Convert.ToWS_String(objTypeFromId);
			request.objTypeToId = Convert.ToWS_String(objTypeToId);

			var client_request = new RestSharp.RestRequest("/api/RelTypeGetCompatibleList", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeGetCompatibleListResponse response = client.ExecuteRequest<RelTypeGetCompatibleListResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				// relTypeList stays null on failure; only its length is logged after success.
				relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(relTypeList), $"<Array, {(relTypeList == null ? "null" : "Length=" + relTypeList.Length)}>"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
	
	/// <summary>
	/// Reads the extended flag of a relationship type.
	/// </summary>
	public Interface.ServiceResult RelTypeGetExtended(string id, out bool extended)
	{
		LogMethodHeader("RelTypeGetExtended");
		LogMethodParams(MethodParametersType.Request,
			"id", $"[{id}]"
		);
	
		Interface.ServiceResult serviceResult = null;
		// Like indexed above, false is both the default and a possible real value, so the returned
		// result must be checked before trusting it.
		extended = false;
		try
		{
			RelTypeGetExtendedRequest request = new RelTypeGetExtendedRequest();
			request.id = Convert.ToWS_String(id);

			var client_request = new RestSharp.RestRequest("/api/RelTypeGetExtended", RestSharp.Method.POST);
			client_request.AddJsonBody(request);
			RelTypeGetExtendedResponse response = client.ExecuteRequest<RelTypeGetExtendedResponse>(client_request);

			serviceResult = CreateServiceResult(response.serviceResult);
			bool success = serviceResult.Success;
			if (serviceResult.Success) {
				// The flag is converted from the response only on success and then logged as
				// "[True]" or "[False]".
				extended = Convert.ToInterface_Boolean(response.extended);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);


			if (serviceResult.Success) {
				LogMethodParams(MethodParametersType.Response,
					nameof(extended), $"[{extended.ToString()}]"
				);
			}
		}
		catch (Exception ex)
		{
			serviceResult = CreateServiceResultFailed(ex);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
}
}
