/*
 * Wraps a set of remote studio operations (folder import start and finish, folder move and update,
 * GUI sync of objects, relationships and model types, and number ranges) as blocking calls that
 * each POST a JSON request to a matching /api/ path and turn the reply into a ServiceResult. Every
 * method runs the same sequence: log the header and arguments, map each argument with a
 * Convert.ToWS_* helper, send through the shared client field, wrap the reply's serviceResult,
 * copy out-values only on Success, then log. Exceptions are caught and returned as failed results,
 * so failure arrives as a return value, not a throw.
 */
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RestSharp;
using System;
using System.Collections.Generic;
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;

public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
{
	/// <summary>
	/// Sends the folder id, vault name, key flag, upload id, part count and a string-to-string map
	/// in one request, and returns only a result. Its uploadId parameter has the same shape as the
	/// out value of FolderImportDataXmlContentPartStart, which is the call that produces such an
	/// id.
	/// </summary>
	public Interface.ServiceResult FolderImportDataXmlContentPartFinish(string id, string vaultName, bool keysIncluded, string uploadId, int numberOfParts, Dictionary<string, string> importUuids2Uuids)
	{
		LogMethodHeader("FolderImportDataXmlContentPartFinish");
		// String arguments are logged inside brackets, and C# concatenation turns null into an
		// empty string, so id "F1" logs as [F1] and a null id logs as []. The dictionary is logged
		// only by its count: three entries give <Dictionary, Count=3>, and null gives <Dictionary,
		// null>. Its keys and values never reach the log.
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultName", "[" + vaultName + "]", "keysIncluded", "[" + keysIncluded.ToString() + "]", "uploadId", "[" + uploadId + "]", "numberOfParts", "[" + numberOfParts.ToString() + "]", "importUuids2Uuids", "<Dictionary, " + ((importUuids2Uuids == null) ? "null" : ("Count=" + importUuids2Uuids.Count.ToString())) + ">");
		// Starts as null, but both the try path and the catch path assign it before the single
		// return at the end.
		Interface.ServiceResult serviceResult = null;
		try
		{
			FolderImportDataXmlContentPartFinishRequest folderImportDataXmlContentPartFinishRequest = new FolderImportDataXmlContentPartFinishRequest();
			folderImportDataXmlContentPartFinishRequest.id = Convert.ToWS_String(id);
			folderImportDataXmlContentPartFinishRequest.vaultName = Convert.ToWS_String(vaultName);
			folderImportDataXmlContentPartFinishRequest.keysIncluded = Convert.ToWS_Boolean(keysIncluded);
			folderImportDataXmlContentPartFinishRequest.uploadId = Convert.ToWS_String(uploadId);
			folderImportDataXmlContentPartFinishRequest.numberOfParts = Convert.ToWS_Int32(numberOfParts);
			folderImportDataXmlContentPartFinishRequest.importUuids2Uuids = Convert.ToWS_Dictionary_String_String(importUuids2Uuids);
			RestRequest restRequest = new RestRequest("/api/FolderImportDataXmlContentPartFinish", Method.POST);
			restRequest.AddJsonBody(folderImportDataXmlContentPartFinishRequest);
			// ExecuteRequest blocks until the reply is deserialized into the response type. If it
			// returned null, the member access on the next line would throw
			// NullReferenceException, and the catch below would turn that into a technical
			// failure.
			FolderImportDataXmlContentPartFinishResponse folderImportDataXmlContentPartFinishResponse = client.ExecuteRequest<FolderImportDataXmlContentPartFinishResponse>(restRequest);
			serviceResult = CreateServiceResult(folderImportDataXmlContentPartFinishResponse.serviceResult);
			// This call uses the Service kind because it runs after the server answered. The
			// Technical kind is used only in the catch, for exceptions.
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				// No out-values exist here, so the response log call carries only the type marker.
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception e)
		{
			// Any exception raised while building, sending, deserializing or converting ends here
			// and becomes a failed ServiceResult. Callers therefore check Success instead of
			// wrapping the call in their own try.
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends only the folder id and gets back an upload id for the later
	/// FolderImportDataXmlContentPartFinish request.
	/// </summary>
	public Interface.ServiceResult FolderImportDataXmlContentPartStart(string id, out string uploadId)
	{
		LogMethodHeader("FolderImportDataXmlContentPartStart");
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
		Interface.ServiceResult serviceResult = null;
		// Set before the try so the out parameter is defined on every path. A failed server result
		// or an exception leaves it null.
		uploadId = null;
		try
		{
			FolderImportDataXmlContentPartStartRequest folderImportDataXmlContentPartStartRequest = new FolderImportDataXmlContentPartStartRequest();
			folderImportDataXmlContentPartStartRequest.id = Convert.ToWS_String(id);
			RestRequest restRequest = new RestRequest("/api/FolderImportDataXmlContentPartStart", Method.POST);
			restRequest.AddJsonBody(folderImportDataXmlContentPartStartRequest);
			FolderImportDataXmlContentPartStartResponse folderImportDataXmlContentPartStartResponse = client.ExecuteRequest<FolderImportDataXmlContentPartStartResponse>(restRequest);
			serviceResult = CreateServiceResult(folderImportDataXmlContentPartStartResponse.serviceResult);
			// The upload id is converted only when the server reports success. Any value the reply
			// carries alongside a failed result is ignored.
			if (serviceResult.Success)
			{
				// This conversion runs before LogServiceResult. If it threw, the catch would
				// replace the server's success with a technical failure, and the service-level log
				// line would never be written.
				uploadId = Convert.ToInterface_String(folderImportDataXmlContentPartStartResponse.uploadId);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				// This second Success test reads the same result as the first. Its only effect is
				// that the response values are logged after the result line.
				LogMethodParams(MethodParametersType.Response, "uploadId", "[" + uploadId + "]");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends the folder id and the target parent folder id as plain strings. There is no out-value,
	/// so success is the whole answer.
	/// </summary>
	public Interface.ServiceResult FolderMoveTo(string id, string parentFolderId)
	{
		LogMethodHeader("FolderMoveTo");
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "parentFolderId", "[" + parentFolderId + "]");
		Interface.ServiceResult serviceResult = null;
		try
		{
			FolderMoveToRequest folderMoveToRequest = new FolderMoveToRequest();
			folderMoveToRequest.id = Convert.ToWS_String(id);
			folderMoveToRequest.parentFolderId = Convert.ToWS_String(parentFolderId);
			RestRequest restRequest = new RestRequest("/api/FolderMoveTo", Method.POST);
			restRequest.AddJsonBody(folderMoveToRequest);
			FolderMoveToResponse folderMoveToResponse = client.ExecuteRequest<FolderMoveToResponse>(restRequest);
			serviceResult = CreateServiceResult(folderMoveToResponse.serviceResult);
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	public Interface.ServiceResult FolderUpdate(Interface.FolderInfoEx folderInfo)
	{
		LogMethodHeader("FolderUpdate");
		// The folder object is logged only as a type tag: <FolderInfoEx> when present and
		// <FolderInfoEx, null> when null. None of its field values are written.
		LogMethodParams(MethodParametersType.Request, "folderInfo", "<FolderInfoEx" + ((folderInfo == null) ? ", null" : "") + ">");
		Interface.ServiceResult serviceResult = null;
		try
		{
			FolderUpdateRequest folderUpdateRequest = new FolderUpdateRequest();
			// The whole folder object is mapped to the wire type in one conversion call, and that
			// object is the request's only field.
			folderUpdateRequest.folderInfo = Convert.ToWS_FolderInfoEx(folderInfo);
			RestRequest restRequest = new RestRequest("/api/FolderUpdate", Method.POST);
			restRequest.AddJsonBody(folderUpdateRequest);
			FolderUpdateResponse folderUpdateResponse = client.ExecuteRequest<FolderUpdateResponse>(restRequest);
			serviceResult = CreateServiceResult(folderUpdateResponse.serviceResult);
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends two id arrays and receives relationship details converted to the interface type. The
	/// out array stays null unless the server reports success.
	/// </summary>
	public Interface.ServiceResult GuiServiceGetRelationships(string[] objectIdList, string[] relationshipIdList, out Interface.RelationshipInfo[] relationshipList)
	{
		LogMethodHeader("GuiServiceGetRelationships");
		// Arrays are logged by length only: four ids give <Array, Length=4>, and a null array
		// gives <Array, null>.
		LogMethodParams(MethodParametersType.Request, "objectIdList", "<Array, " + ((objectIdList == null) ? "null" : ("Length=" + objectIdList.Length.ToString())) + ">", "relationshipIdList", "<Array, " + ((relationshipIdList == null) ? "null" : ("Length=" + relationshipIdList.Length.ToString())) + ">");
		Interface.ServiceResult serviceResult = null;
		relationshipList = null;
		try
		{
			GuiServiceGetRelationshipsRequest guiServiceGetRelationshipsRequest = new GuiServiceGetRelationshipsRequest();
			guiServiceGetRelationshipsRequest.objectIdList = Convert.ToWS_Array_String(objectIdList);
			guiServiceGetRelationshipsRequest.relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);
			RestRequest restRequest = new RestRequest("/api/GuiServiceGetRelationships", Method.POST);
			restRequest.AddJsonBody(guiServiceGetRelationshipsRequest);
			GuiServiceGetRelationshipsResponse guiServiceGetRelationshipsResponse = client.ExecuteRequest<GuiServiceGetRelationshipsResponse>(restRequest);
			serviceResult = CreateServiceResult(guiServiceGetRelationshipsResponse.serviceResult);
			if (serviceResult.Success)
			{
				// Converted only on success. The response log below prints <Array, null> if this
				// conversion yields null.
				relationshipList = Convert.ToInterface_Array_RelationshipInfo(guiServiceGetRelationshipsResponse.relationshipList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "relationshipList", "<Array, " + ((relationshipList == null) ? "null" : ("Length=" + relationshipList.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends the GUI's current object and relationship lists and receives four arrays: deleted
	/// object ids, deleted relationship ids, object details and relationship details.
	/// </summary>
	public Interface.ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList, out string[] deletedObjectList, out string[] deletedRelationshipList, out Interface.ObjectInfoEx[] objectList, out Interface.RelationshipInfo[] relationshipList)
	{
		LogMethodHeader("GuiServiceSyncData");
		LogMethodParams(MethodParametersType.Request, "guiObjectList", "<Array, " + ((guiObjectList == null) ? "null" : ("Length=" + guiObjectList.Length.ToString())) + ">", "guiRelationshipList", "<Array, " + ((guiRelationshipList == null) ? "null" : ("Length=" + guiRelationshipList.Length.ToString())) + ">");
		Interface.ServiceResult serviceResult = null;
		// All four out parameters are nulled up front so every exit path leaves them defined.
		deletedObjectList = null;
		deletedRelationshipList = null;
		objectList = null;
		relationshipList = null;
		try
		{
			GuiServiceSyncDataRequest guiServiceSyncDataRequest = new GuiServiceSyncDataRequest();
			guiServiceSyncDataRequest.guiObjectList = Convert.ToWS_Array_String(guiObjectList);
			guiServiceSyncDataRequest.guiRelationshipList = Convert.ToWS_Array_String(guiRelationshipList);
			RestRequest restRequest = new RestRequest("/api/GuiServiceSyncData", Method.POST);
			restRequest.AddJsonBody(guiServiceSyncDataRequest);
			GuiServiceSyncDataResponse guiServiceSyncDataResponse = client.ExecuteRequest<GuiServiceSyncDataResponse>(restRequest);
			serviceResult = CreateServiceResult(guiServiceSyncDataResponse.serviceResult);
			if (serviceResult.Success)
			{
				// The four conversions run in order. If a later one throws, the earlier out
				// parameters keep their converted values while the returned result is a technical
				// failure, so none of them should be read unless Success is true.
				deletedObjectList = Convert.ToInterface_Array_String(guiServiceSyncDataResponse.deletedObjectList);
				deletedRelationshipList = Convert.ToInterface_Array_String(guiServiceSyncDataResponse.deletedRelationshipList);
				objectList = Convert.ToInterface_Array_ObjectInfoEx(guiServiceSyncDataResponse.objectList);
				relationshipList = Convert.ToInterface_Array_RelationshipInfo(guiServiceSyncDataResponse.relationshipList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				// Each of the four arrays is logged by its length or as null, matching how the
				// request arrays were logged.
				LogMethodParams(MethodParametersType.Response, "deletedObjectList", "<Array, " + ((deletedObjectList == null) ? "null" : ("Length=" + deletedObjectList.Length.ToString())) + ">", "deletedRelationshipList", "<Array, " + ((deletedRelationshipList == null) ? "null" : ("Length=" + deletedRelationshipList.Length.ToString())) + ">", "objectList", "<Array, " + ((objectList == null) ? "null" : ("Length=" + objectList.Length.ToString())) + ">", "relationshipList", "<Array, " + ((relationshipList == null) ? "null" : ("Length=" + relationshipList.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends three name lists plus a SyncMode and receives five arrays: deleted object type,
	/// relationship type and package names, and the object and relationship type details.
	/// </summary>
	public Interface.ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, Interface.SyncMode syncMode, out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out Interface.ObjTypeDetails[] objectTypeList, out Interface.RelTypeDetails[] relationshipTypeList)
	{
		LogMethodHeader("GuiServiceSyncModel");
		// The enum is logged through ToString, so it appears as its member name in brackets rather
		// than as a number.
		LogMethodParams(MethodParametersType.Request, "guiObjectTypeNameList", "<Array, " + ((guiObjectTypeNameList == null) ? "null" : ("Length=" + guiObjectTypeNameList.Length.ToString())) + ">", "guiRelationshipTypeNameList", "<Array, " + ((guiRelationshipTypeNameList == null) ? "null" : ("Length=" + guiRelationshipTypeNameList.Length.ToString())) + ">", "guiPackageNameList", "<Array, " + ((guiPackageNameList == null) ? "null" : ("Length=" + guiPackageNameList.Length.ToString())) + ">", "syncMode", "[" + syncMode.ToString() + "]");
		Interface.ServiceResult serviceResult = null;
		deletedObjectTypeNameList = null;
		deletedRelationshipTypeNameList = null;
		deletedPackageNameList = null;
		objectTypeList = null;
		relationshipTypeList = null;
		try
		{
			GuiServiceSyncModelRequest guiServiceSyncModelRequest = new GuiServiceSyncModelRequest();
			guiServiceSyncModelRequest.guiObjectTypeNameList = Convert.ToWS_Array_String(guiObjectTypeNameList);
			guiServiceSyncModelRequest.guiRelationshipTypeNameList = Convert.ToWS_Array_String(guiRelationshipTypeNameList);
			guiServiceSyncModelRequest.guiPackageNameList = Convert.ToWS_Array_String(guiPackageNameList);
			// SyncMode has its own converter because the interface enum and the wire enum are
			// separate types.
			guiServiceSyncModelRequest.syncMode = Convert.ToWS_SyncMode(syncMode);
			RestRequest restRequest = new RestRequest("/api/GuiServiceSyncModel", Method.POST);
			restRequest.AddJsonBody(guiServiceSyncModelRequest);
			GuiServiceSyncModelResponse guiServiceSyncModelResponse = client.ExecuteRequest<GuiServiceSyncModelResponse>(restRequest);
			serviceResult = CreateServiceResult(guiServiceSyncModelResponse.serviceResult);
			if (serviceResult.Success)
			{
				// As in GuiServiceSyncData, these five assignments happen one by one. An exception
				// part way through leaves earlier outs filled while the result reports failure.
				deletedObjectTypeNameList = Convert.ToInterface_Array_String(guiServiceSyncModelResponse.deletedObjectTypeNameList);
				deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(guiServiceSyncModelResponse.deletedRelationshipTypeNameList);
				deletedPackageNameList = Convert.ToInterface_Array_String(guiServiceSyncModelResponse.deletedPackageNameList);
				objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(guiServiceSyncModelResponse.objectTypeList);
				relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(guiServiceSyncModelResponse.relationshipTypeList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "deletedObjectTypeNameList", "<Array, " + ((deletedObjectTypeNameList == null) ? "null" : ("Length=" + deletedObjectTypeNameList.Length.ToString())) + ">", "deletedRelationshipTypeNameList", "<Array, " + ((deletedRelationshipTypeNameList == null) ? "null" : ("Length=" + deletedRelationshipTypeNameList.Length.ToString())) + ">", "deletedPackageNameList", "<Array, " + ((deletedPackageNameList == null) ? "null" : ("Length=" + deletedPackageNameList.Length.ToString())) + ">", "objectTypeList", "<Array, " + ((objectTypeList == null) ? "null" : ("Length=" + objectTypeList.Length.ToString())) + ">", "relationshipTypeList", "<Array, " + ((relationshipTypeList == null) ? "null" : ("Length=" + relationshipTypeList.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends object and relationship id arrays and receives only the two deleted-id arrays. Unlike
	/// GuiServiceGetRelationships, it returns no detail records.
	/// </summary>
	public Interface.ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList, out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
	{
		LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
		LogMethodParams(MethodParametersType.Request, "objectIdList", "<Array, " + ((objectIdList == null) ? "null" : ("Length=" + objectIdList.Length.ToString())) + ">", "relationshipIdList", "<Array, " + ((relationshipIdList == null) ? "null" : ("Length=" + relationshipIdList.Length.ToString())) + ">");
		Interface.ServiceResult serviceResult = null;
		deletedObjectIdList = null;
		deletedRelationshipIdList = null;
		try
		{
			GuiServiceSyncObjectsAndRelationshipsRequest guiServiceSyncObjectsAndRelationshipsRequest = new GuiServiceSyncObjectsAndRelationshipsRequest();
			guiServiceSyncObjectsAndRelationshipsRequest.objectIdList = Convert.ToWS_Array_String(objectIdList);
			guiServiceSyncObjectsAndRelationshipsRequest.relationshipIdList = Convert.ToWS_Array_String(relationshipIdList);
			RestRequest restRequest = new RestRequest("/api/GuiServiceSyncObjectsAndRelationships", Method.POST);
			restRequest.AddJsonBody(guiServiceSyncObjectsAndRelationshipsRequest);
			GuiServiceSyncObjectsAndRelationshipsResponse guiServiceSyncObjectsAndRelationshipsResponse = client.ExecuteRequest<GuiServiceSyncObjectsAndRelationshipsResponse>(restRequest);
			serviceResult = CreateServiceResult(guiServiceSyncObjectsAndRelationshipsResponse.serviceResult);
			if (serviceResult.Success)
			{
				// Both arrays are converted only on success. Otherwise they keep the nulls set
				// above.
				deletedObjectIdList = Convert.ToInterface_Array_String(guiServiceSyncObjectsAndRelationshipsResponse.deletedObjectIdList);
				deletedRelationshipIdList = Convert.ToInterface_Array_String(guiServiceSyncObjectsAndRelationshipsResponse.deletedRelationshipIdList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "deletedObjectIdList", "<Array, " + ((deletedObjectIdList == null) ? "null" : ("Length=" + deletedObjectIdList.Length.ToString())) + ">", "deletedRelationshipIdList", "<Array, " + ((deletedRelationshipIdList == null) ? "null" : ("Length=" + deletedRelationshipIdList.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends name, display name, description and a 64-bit minimum and maximum, and receives the new
	/// range's id from the server.
	/// </summary>
	public Interface.ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
	{
		LogMethodHeader("NumberRangeCreate");
		// Numbers are logged in decimal inside brackets: minValue 1 and maxValue 999 appear as [1]
		// and [999].
		LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "minValue", "[" + minValue.ToString() + "]", "maxValue", "[" + maxValue.ToString() + "]");
		Interface.ServiceResult serviceResult = null;
		id = null;
		try
		{
			NumberRangeCreateRequest numberRangeCreateRequest = new NumberRangeCreateRequest();
			numberRangeCreateRequest.name = Convert.ToWS_String(name);
			numberRangeCreateRequest.displayName = Convert.ToWS_String(displayName);
			numberRangeCreateRequest.description = Convert.ToWS_String(description);
			// Both bounds go out as Int64 through ToWS_Int64. Any relation required between them
			// is decided by the server, since nothing here compares them.
			numberRangeCreateRequest.minValue = Convert.ToWS_Int64(minValue);
			numberRangeCreateRequest.maxValue = Convert.ToWS_Int64(maxValue);
			RestRequest restRequest = new RestRequest("/api/NumberRangeCreate", Method.POST);
			restRequest.AddJsonBody(numberRangeCreateRequest);
			NumberRangeCreateResponse numberRangeCreateResponse = client.ExecuteRequest<NumberRangeCreateResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeCreateResponse.serviceResult);
			if (serviceResult.Success)
			{
				// The id is produced by the server and copied out only on success. On failure it
				// stays null.
				id = Convert.ToInterface_String(numberRangeCreateResponse.id);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends only the range id, with no out-value, so the returned result alone shows whether the
	/// delete succeeded.
	/// </summary>
	public Interface.ServiceResult NumberRangeDelete(string id)
	{
		LogMethodHeader("NumberRangeDelete");
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
		Interface.ServiceResult serviceResult = null;
		try
		{
			NumberRangeDeleteRequest numberRangeDeleteRequest = new NumberRangeDeleteRequest();
			numberRangeDeleteRequest.id = Convert.ToWS_String(id);
			RestRequest restRequest = new RestRequest("/api/NumberRangeDelete", Method.POST);
			restRequest.AddJsonBody(numberRangeDeleteRequest);
			NumberRangeDeleteResponse numberRangeDeleteResponse = client.ExecuteRequest<NumberRangeDeleteResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeDeleteResponse.serviceResult);
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response);
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends a range id and receives one range info record, converted to the interface type only on
	/// success.
	/// </summary>
	public Interface.ServiceResult NumberRangeGetInfo(string id, out Interface.NumberRangeInfo numberRangeInfo)
	{
		LogMethodHeader("NumberRangeGetInfo");
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
		Interface.ServiceResult serviceResult = null;
		numberRangeInfo = null;
		try
		{
			NumberRangeGetInfoRequest numberRangeGetInfoRequest = new NumberRangeGetInfoRequest();
			numberRangeGetInfoRequest.id = Convert.ToWS_String(id);
			RestRequest restRequest = new RestRequest("/api/NumberRangeGetInfo", Method.POST);
			restRequest.AddJsonBody(numberRangeGetInfoRequest);
			NumberRangeGetInfoResponse numberRangeGetInfoResponse = client.ExecuteRequest<NumberRangeGetInfoResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeGetInfoResponse.serviceResult);
			if (serviceResult.Success)
			{
				numberRangeInfo = Convert.ToInterface_NumberRangeInfo(numberRangeGetInfoResponse.numberRangeInfo);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				// The record is logged as a type tag only, <NumberRangeInfo> or <NumberRangeInfo,
				// null>, without its fields.
				LogMethodParams(MethodParametersType.Response, "numberRangeInfo", "<NumberRangeInfo" + ((numberRangeInfo == null) ? ", null" : "") + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Takes no input and returns every range record the server lists, as an array that stays null
	/// on failure.
	/// </summary>
	public Interface.ServiceResult NumberRangeGetList(out Interface.NumberRangeInfo[] numberRangeList)
	{
		LogMethodHeader("NumberRangeGetList");
		// Called with only the type marker, so the request log line carries no parameters.
		LogMethodParams(MethodParametersType.Request);
		Interface.ServiceResult serviceResult = null;
		numberRangeList = null;
		try
		{
			// The request type has no fields set here, yet it is still sent as the JSON body of a
			// POST, like every other call in this class.
			NumberRangeGetListRequest numberRangeGetListRequest = new NumberRangeGetListRequest();
			RestRequest restRequest = new RestRequest("/api/NumberRangeGetList", Method.POST);
			restRequest.AddJsonBody(numberRangeGetListRequest);
			NumberRangeGetListResponse numberRangeGetListResponse = client.ExecuteRequest<NumberRangeGetListResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeGetListResponse.serviceResult);
			if (serviceResult.Success)
			{
				numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(numberRangeGetListResponse.numberRangeList);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "numberRangeList", "<Array, " + ((numberRangeList == null) ? "null" : ("Length=" + numberRangeList.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends a range id and an int block size and receives one long value. A block request still
	/// yields a single number, not an array.
	/// </summary>
	public Interface.ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
	{
		LogMethodHeader("NumberRangeGetNextValueBlock");
		LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "blockSize", "[" + blockSize.ToString() + "]");
		Interface.ServiceResult serviceResult = null;
		// The out value starts at 0 and stays 0 on a server failure or an exception. A returned 0
		// looks the same, so read it only when Success is true.
		value = 0L;
		try
		{
			NumberRangeGetNextValueBlockRequest numberRangeGetNextValueBlockRequest = new NumberRangeGetNextValueBlockRequest();
			numberRangeGetNextValueBlockRequest.id = Convert.ToWS_String(id);
			numberRangeGetNextValueBlockRequest.blockSize = Convert.ToWS_Int32(blockSize);
			RestRequest restRequest = new RestRequest("/api/NumberRangeGetNextValueBlock", Method.POST);
			restRequest.AddJsonBody(numberRangeGetNextValueBlockRequest);
			NumberRangeGetNextValueBlockResponse numberRangeGetNextValueBlockResponse = client.ExecuteRequest<NumberRangeGetNextValueBlockResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeGetNextValueBlockResponse.serviceResult);
			if (serviceResult.Success)
			{
				value = Convert.ToInterface_Int64(numberRangeGetNextValueBlockResponse.value);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				// The value is logged in decimal inside brackets, so 1000 appears as [1000].
				LogMethodParams(MethodParametersType.Response, "value", "[" + value.ToString() + "]");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}

	/// <summary>
	/// Sends an array of range ids and receives an array of long preview values, converted only on
	/// success.
	/// </summary>
	public Interface.ServiceResult NumberRangeGetNextValuePreviews(string[] ids, out long[] previewValues)
	{
		LogMethodHeader("NumberRangeGetNextValuePreviews");
		// Only the id count is logged: two ids give <Array, Length=2>, and null gives <Array,
		// null>.
		LogMethodParams(MethodParametersType.Request, "ids", "<Array, " + ((ids == null) ? "null" : ("Length=" + ids.Length.ToString())) + ">");
		Interface.ServiceResult serviceResult = null;
		previewValues = null;
		try
		{
			NumberRangeGetNextValuePreviewsRequest numberRangeGetNextValuePreviewsRequest = new NumberRangeGetNextValuePreviewsRequest();
			numberRangeGetNextValuePreviewsRequest.ids = Convert.ToWS_Array_String(ids);
			RestRequest restRequest = new RestRequest("/api/NumberRangeGetNextValuePreviews", Method.POST);
			restRequest.AddJsonBody(numberRangeGetNextValuePreviewsRequest);
			NumberRangeGetNextValuePreviewsResponse numberRangeGetNextValuePreviewsResponse = client.ExecuteRequest<NumberRangeGetNextValuePreviewsResponse>(restRequest);
			serviceResult = CreateServiceResult(numberRangeGetNextValuePreviewsResponse.serviceResult);
			if (serviceResult.Success)
			{
				// Converted with the Int64 array helper. If this conversion threw, the catch would
				// return a technical failure and previewValues would stay null.
				previewValues = Convert.ToInterface_Array_Int64(numberRangeGetNextValuePreviewsResponse.previewValues);
			}
			LogServiceResult(serviceResult, FailedServiceResultType.Service);
			if (serviceResult.Success)
			{
				LogMethodParams(MethodParametersType.Response, "previewValues", "<Array, " + ((previewValues == null) ? "null" : ("Length=" + previewValues.Length.ToString())) + ">");
			}
		}
		catch (Exception e)
		{
			serviceResult = CreateServiceResultFailed(e);
			LogServiceResult(serviceResult, FailedServiceResultType.Technical);
		}
		return serviceResult;
	}
}
