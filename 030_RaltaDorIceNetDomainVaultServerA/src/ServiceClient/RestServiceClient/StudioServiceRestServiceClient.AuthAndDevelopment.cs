/*
 * Each method sends one call to a remote studio service and turns the reply into this program's
 * interface types. Every method follows the same path: it logs a header and the request arguments,
 * then builds a request object with the Convert.ToWS_* helpers. It posts that object as a JSON
 * body to "/api/" plus the method name through the shared client field, and maps the reply's
 * serviceResult with CreateServiceResult. Out values are converted with Convert.ToInterface_* and
 * logged only when that result reports success. An exception thrown inside the try block becomes a
 * failed result through CreateServiceResultFailed, so callers read failure from the returned
 * ServiceResult rather than from an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO.Compression;
using RestSharp;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
	public partial class StudioServiceRestServiceClient : global::RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, global::RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
	{
		#region IStudioService Members
		/// <summary>
		/// Asks the service where an attribute type is used. It returns two lists, one of object
		/// attribute definitions and one of relation attribute definitions, and it returns them
		/// only when the service reports success.
		/// </summary>
		public Interface.ServiceResult AttrTypeGetWhereUsedList(string id, out Interface.AttrDefInfo[] objAttrDefs, out Interface.RelAttrDefInfo[] relAttrDefs)
		{
			LogMethodHeader("AttrTypeGetWhereUsedList");
			// Request logging runs before the try block, so the catch below covers only request
			// building, the remote call and result handling. A null id is logged as "[]", because
			// concatenating a null string adds nothing.
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
			Interface.ServiceResult result = null;
			// C# requires out parameters to be assigned on every path. Setting them to null first
			// means a failed service result or an exception leaves the caller holding null instead
			// of stale data.
			objAttrDefs = null;
			relAttrDefs = null;

			try
			{
				AttrTypeGetWhereUsedListRequest request = new AttrTypeGetWhereUsedListRequest();
				request.id = Convert.ToWS_String(id);
				RestRequest restRequest = new RestRequest("/api/AttrTypeGetWhereUsedList", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				// ExecuteRequest deserializes the reply into the typed response. If it returns
				// null, the response.serviceResult access below throws, and the catch turns that
				// into a technical failure.
				AttrTypeGetWhereUsedListResponse response = client.ExecuteRequest<AttrTypeGetWhereUsedListResponse>(restRequest);
				// A service-level failure arrives as data in serviceResult, not as an exception.
				// The Success check below therefore decides whether the payload is read at all.
				result = CreateServiceResult(response.serviceResult);
				// The payload arrays are converted only on success. If converting objAttrDefs
				// succeeds but converting relAttrDefs throws, objAttrDefs stays assigned even
				// though the catch returns a failed result.
				if (result.Success)
				{
					objAttrDefs = Convert.ToInterface_Array_AttrDefInfo(response.objAttrDefs);
					relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo(response.relAttrDefs);
				}

				// A failure reported by the service is logged as the Service type. This keeps it
				// apart from the Technical type used for exceptions in the catch.
				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// Arrays are logged by length only, for example "<Array, Length=4>", or
					// "<Array, null>" when the conversion yields null. Their contents are never
					// logged.
					LogMethodParams(MethodParametersType.Response, "objAttrDefs", "<Array, " + (objAttrDefs == null ? "null" : "Length=" + objAttrDefs.Length) + ">", "relAttrDefs", "<Array, " + (relAttrDefs == null ? "null" : "Length=" + relAttrDefs.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				// Any exception from serialization, transport, deserialization or conversion ends
				// up here. It replaces any result already set with a failed one built from the
				// exception.
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Sends an attribute type id and a target package id to the service. The service result is
		/// the only outcome.
		/// </summary>
		public Interface.ServiceResult AttrTypeMoveTo(string id, string packageId)
		{
			LogMethodHeader("AttrTypeMoveTo");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");
			Interface.ServiceResult result = null;

			try
			{
				AttrTypeMoveToRequest request = new AttrTypeMoveToRequest();
				request.id = Convert.ToWS_String(id);
				request.packageId = Convert.ToWS_String(packageId);
				RestRequest restRequest = new RestRequest("/api/AttrTypeMoveTo", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AttrTypeMoveToResponse response = client.ExecuteRequest<AttrTypeMoveToResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// Writes a response log entry with no named values, because this call returns
					// nothing besides the result.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Asks the service to remove one enum value from the attribute type with the given id. It
		/// returns only the service result.
		/// </summary>
		public Interface.ServiceResult AttrTypeRemoveEnumValue(string id, string enumValue)
		{
			LogMethodHeader("AttrTypeRemoveEnumValue");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");
			Interface.ServiceResult result = null;

			try
			{
				AttrTypeRemoveEnumValueRequest request = new AttrTypeRemoveEnumValueRequest();
				request.id = Convert.ToWS_String(id);
				request.enumValue = Convert.ToWS_String(enumValue);
				RestRequest restRequest = new RestRequest("/api/AttrTypeRemoveEnumValue", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AttrTypeRemoveEnumValueResponse response = client.ExecuteRequest<AttrTypeRemoveEnumValueResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Sends an attribute type id and an ordered list of enum values. The result is the only
		/// outcome.
		/// </summary>
		public Interface.ServiceResult AttrTypeSetEnumValueIndices(string id, string[] enumValueList)
		{
			LogMethodHeader("AttrTypeSetEnumValueIndices");
			// The list is logged by its size, so three values log as "<Array, Length=3>" and a
			// null list logs as "<Array, null>".
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length) + ">");
			Interface.ServiceResult result = null;

			try
			{
				AttrTypeSetEnumValueIndicesRequest request = new AttrTypeSetEnumValueIndicesRequest();
				request.id = Convert.ToWS_String(id);
				request.enumValueList = Convert.ToWS_Array_String(enumValueList);
				RestRequest restRequest = new RestRequest("/api/AttrTypeSetEnumValueIndices", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AttrTypeSetEnumValueIndicesResponse response = client.ExecuteRequest<AttrTypeSetEnumValueIndicesResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Sends a whole attribute type description for update. The log shows only whether the
		/// argument was null, never its fields.
		/// </summary>
		public Interface.ServiceResult AttrTypeUpdate(Interface.AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeUpdate");
			LogMethodParams(MethodParametersType.Request, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
			Interface.ServiceResult result = null;

			try
			{
				AttrTypeUpdateRequest request = new AttrTypeUpdateRequest();
				// The interface object is converted to the wire type in one call. A null argument
				// is passed to the converter as it is.
				request.attrTypeInfo = Convert.ToWS_AttrTypeInfo(attrTypeInfo);
				RestRequest restRequest = new RestRequest("/api/AttrTypeUpdate", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AttrTypeUpdateResponse response = client.ExecuteRequest<AttrTypeUpdateResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Adds an authorization entry for a party on an item identified by type and id. It carries
		/// an authorization level and a flag to propagate the entry to sub-items.
		/// </summary>
		public Interface.ServiceResult AuthAdd(Interface.AuthorizedItemType authItemType, string id, string partyId, int authLevel, bool propagateToSubItems)
		{
			LogMethodHeader("AuthAdd");
			// Enum and value-type arguments are logged through ToString. For example, authLevel 5
			// logs "[5]" and propagateToSubItems true logs "[True]".
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "authLevel", "[" + authLevel.ToString() + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");
			Interface.ServiceResult result = null;

			try
			{
				AuthAddRequest request = new AuthAddRequest();
				request.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				request.id = Convert.ToWS_String(id);
				request.partyId = Convert.ToWS_String(partyId);
				// Even plain int and bool values go through Convert helpers, so every request
				// field is built the same way.
				request.authLevel = Convert.ToWS_Int32(authLevel);
				request.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
				RestRequest restRequest = new RestRequest("/api/AuthAdd", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AuthAddResponse response = client.ExecuteRequest<AuthAddResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Sends an item type and id so the service applies that item's authorizations to its
		/// substructure. It returns only the result.
		/// </summary>
		public Interface.ServiceResult AuthApplyToSubstructure(Interface.AuthorizedItemType authItemType, string id)
		{
			LogMethodHeader("AuthApplyToSubstructure");
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");
			Interface.ServiceResult result = null;

			try
			{
				AuthApplyToSubstructureRequest request = new AuthApplyToSubstructureRequest();
				request.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				request.id = Convert.ToWS_String(id);
				RestRequest restRequest = new RestRequest("/api/AuthApplyToSubstructure", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AuthApplyToSubstructureResponse response = client.ExecuteRequest<AuthApplyToSubstructureResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Fetches the available authorization levels. This call takes no input.
		/// </summary>
		public Interface.ServiceResult AuthGetLevels(out Interface.AuthLevelInfo[] authLevelList)
		{
			LogMethodHeader("AuthGetLevels");
			LogMethodParams(MethodParametersType.Request);
			Interface.ServiceResult result = null;
			authLevelList = null;

			try
			{
				// The request object has no fields set here, but it is still serialized as the
				// JSON body, so the endpoint receives a body like every other call.
				AuthGetLevelsRequest request = new AuthGetLevelsRequest();
				RestRequest restRequest = new RestRequest("/api/AuthGetLevels", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AuthGetLevelsResponse response = client.ExecuteRequest<AuthGetLevelsResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					// The level list is read only on success. Otherwise it keeps the null assigned
					// above.
					authLevelList = Convert.ToInterface_Array_AuthLevelInfo(response.authLevelList);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response, "authLevelList", "<Array, " + (authLevelList == null ? "null" : "Length=" + authLevelList.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Fetches the authorization assignments for one item, identified by item type and id.
		/// </summary>
		public Interface.ServiceResult AuthGetList(Interface.AuthorizedItemType authItemType, string id, out Interface.AuthAssignmentInfo[] authList)
		{
			LogMethodHeader("AuthGetList");
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");
			Interface.ServiceResult result = null;
			authList = null;

			try
			{
				AuthGetListRequest request = new AuthGetListRequest();
				request.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				request.id = Convert.ToWS_String(id);
				RestRequest restRequest = new RestRequest("/api/AuthGetList", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AuthGetListResponse response = client.ExecuteRequest<AuthGetListResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					authList = Convert.ToInterface_Array_AuthAssignmentInfo(response.authList);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response, "authList", "<Array, " + (authList == null ? "null" : "Length=" + authList.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Removes a party's authorization from an item, optionally for sub-items as well. Unlike
		/// AuthAdd, it sends no level.
		/// </summary>
		public Interface.ServiceResult AuthRemove(Interface.AuthorizedItemType authItemType, string id, string partyId, bool propagateToSubItems)
		{
			LogMethodHeader("AuthRemove");
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");
			Interface.ServiceResult result = null;

			try
			{
				AuthRemoveRequest request = new AuthRemoveRequest();
				request.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				request.id = Convert.ToWS_String(id);
				request.partyId = Convert.ToWS_String(partyId);
				request.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
				RestRequest restRequest = new RestRequest("/api/AuthRemove", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				AuthRemoveResponse response = client.ExecuteRequest<AuthRemoveResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Requests a documentation build and receives the zipped output in the same reply. There
		/// is no job id to poll.
		/// </summary>
		public Interface.ServiceResult DevelopmentDocumentationGenerate(string documentationId, out byte[] htmlZipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerate");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");
			Interface.ServiceResult result = null;
			htmlZipContent = null;

			try
			{
				DevelopmentDocumentationGenerateRequest request = new DevelopmentDocumentationGenerateRequest();
				request.documentationId = Convert.ToWS_String(documentationId);
				RestRequest restRequest = new RestRequest("/api/DevelopmentDocumentationGenerate", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentDocumentationGenerateResponse response = client.ExecuteRequest<DevelopmentDocumentationGenerateResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					// The binary payload is converted only when the service reports success.
					// Otherwise htmlZipContent remains null.
					htmlZipContent = Convert.ToInterface_Binary(response.htmlZipContent);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// The byte array is logged by length only. A 2048-byte zip logs as "<Array,
					// Length=2048>".
					LogMethodParams(MethodParametersType.Response, "htmlZipContent", "<Array, " + (htmlZipContent == null ? "null" : "Length=" + htmlZipContent.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Polls a documentation job by the job id that DevelopmentDocumentationGenerateStart
		/// returns. The call yields the job's state, its outcome, an error text and the zipped
		/// output.
		/// </summary>
		public Interface.ServiceResult DevelopmentDocumentationGenerateGetResult(string jobId, out bool finished, out bool success, out string errorMessage, out byte[] zipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
			LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");
			Interface.ServiceResult result = null;
			// All four outputs get defaults first: finished and success are false, errorMessage
			// and zipContent are null. A failed poll therefore reads as an unfinished,
			// unsuccessful job.
			finished = false;
			success = false;
			errorMessage = null;
			zipContent = null;

			try
			{
				DevelopmentDocumentationGenerateGetResultRequest request = new DevelopmentDocumentationGenerateGetResultRequest();
				request.jobId = Convert.ToWS_String(jobId);
				RestRequest restRequest = new RestRequest("/api/DevelopmentDocumentationGenerateGetResult", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentDocumentationGenerateGetResultResponse response = client.ExecuteRequest<DevelopmentDocumentationGenerateGetResultResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				// result.Success only says the poll call itself worked. The job's own state comes
				// from the separate finished and success fields read below.
				if (result.Success)
				{
					finished = Convert.ToInterface_Boolean(response.finished);
					success = Convert.ToInterface_Boolean(response.success);
					errorMessage = Convert.ToInterface_String(response.errorMessage);
					zipContent = Convert.ToInterface_Binary(response.zipContent);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// Unlike the byte array, the error message is logged in full between brackets,
					// and null logs as "[]".
					LogMethodParams(MethodParametersType.Response, "finished", "[" + finished.ToString() + "]", "success", "[" + success.ToString() + "]", "errorMessage", "[" + errorMessage + "]", "zipContent", "<Array, " + (zipContent == null ? "null" : "Length=" + zipContent.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Starts a documentation job for the given documentation id and format. It returns a job
		/// id that DevelopmentDocumentationGenerateGetResult takes to fetch the outcome.
		/// </summary>
		public Interface.ServiceResult DevelopmentDocumentationGenerateStart(string documentationId, Interface.DocumentionFormat documentationFormat, out string jobId)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateStart");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "documentationFormat", "[" + documentationFormat.ToString() + "]");
			Interface.ServiceResult result = null;
			jobId = null;

			try
			{
				DevelopmentDocumentationGenerateStartRequest request = new DevelopmentDocumentationGenerateStartRequest();
				request.documentationId = Convert.ToWS_String(documentationId);
				// The format value is converted with its own helper, just as item type enums are
				// elsewhere.
				request.documentationFormat = Convert.ToWS_DocumentionFormat(documentationFormat);
				RestRequest restRequest = new RestRequest("/api/DevelopmentDocumentationGenerateStart", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentDocumentationGenerateStartResponse response = client.ExecuteRequest<DevelopmentDocumentationGenerateStartResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					// The job id is set only on success. On failure it stays null, so a caller
					// must check the result before polling with it.
					jobId = Convert.ToInterface_String(response.jobId);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response, "jobId", "[" + jobId + "]");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Requests the documentation as zipped XML in a single reply, parallel to
		/// DevelopmentDocumentationGenerate.
		/// </summary>
		public Interface.ServiceResult DevelopmentDocumentationGenerateXml(string documentationId, out byte[] xmlZipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateXml");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");
			Interface.ServiceResult result = null;
			xmlZipContent = null;

			try
			{
				DevelopmentDocumentationGenerateXmlRequest request = new DevelopmentDocumentationGenerateXmlRequest();
				request.documentationId = Convert.ToWS_String(documentationId);
				RestRequest restRequest = new RestRequest("/api/DevelopmentDocumentationGenerateXml", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentDocumentationGenerateXmlResponse response = client.ExecuteRequest<DevelopmentDocumentationGenerateXmlResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					xmlZipContent = Convert.ToInterface_Binary(response.xmlZipContent);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					LogMethodParams(MethodParametersType.Response, "xmlZipContent", "<Array, " + (xmlZipContent == null ? "null" : "Length=" + xmlZipContent.Length) + ">");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Reads the markup text stored for one documentable item. The item is located by
		/// documentation id, item type and item id.
		/// </summary>
		public Interface.ServiceResult DevelopmentMarkupTextGet(string documentationId, Interface.DocumentableItemType itemType, string itemId, out string markupText)
		{
			LogMethodHeader("DevelopmentMarkupTextGet");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]");
			Interface.ServiceResult result = null;
			markupText = null;

			try
			{
				DevelopmentMarkupTextGetRequest request = new DevelopmentMarkupTextGetRequest();
				request.documentationId = Convert.ToWS_String(documentationId);
				request.itemType = Convert.ToWS_DocumentableItemType(itemType);
				request.itemId = Convert.ToWS_String(itemId);
				RestRequest restRequest = new RestRequest("/api/DevelopmentMarkupTextGet", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentMarkupTextGetResponse response = client.ExecuteRequest<DevelopmentMarkupTextGetResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);
				if (result.Success)
				{
					// The text is converted only on success. Otherwise markupText stays null.
					markupText = Convert.ToInterface_String(response.markupText);
				}

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// The full markup text is written to the log. Long texts produce equally long
					// log lines.
					LogMethodParams(MethodParametersType.Response, "markupText", "[" + markupText + "]");
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		/// <summary>
		/// Stores markup text for one documentable item, using the same three keys as
		/// DevelopmentMarkupTextGet.
		/// </summary>
		public Interface.ServiceResult DevelopmentMarkupTextSave(string documentationId, Interface.DocumentableItemType itemType, string itemId, string markupText)
		{
			LogMethodHeader("DevelopmentMarkupTextSave");
			// The markup text is logged in full in the request line, before it is sent.
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]", "markupText", "[" + markupText + "]");
			Interface.ServiceResult result = null;

			try
			{
				DevelopmentMarkupTextSaveRequest request = new DevelopmentMarkupTextSaveRequest();
				request.documentationId = Convert.ToWS_String(documentationId);
				request.itemType = Convert.ToWS_DocumentableItemType(itemType);
				request.itemId = Convert.ToWS_String(itemId);
				request.markupText = Convert.ToWS_String(markupText);
				RestRequest restRequest = new RestRequest("/api/DevelopmentMarkupTextSave", RestSharp.Method.POST);
				restRequest.AddJsonBody(request);
				DevelopmentMarkupTextSaveResponse response = client.ExecuteRequest<DevelopmentMarkupTextSaveResponse>(restRequest);
				result = CreateServiceResult(response.serviceResult);

				LogServiceResult(result, FailedServiceResultType.Service);
				if (result.Success)
				{
					// No values are logged on success, since saving returns only the result.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				result = CreateServiceResultFailed(ex);
				LogServiceResult(result, FailedServiceResultType.Technical);
			}

			return result;
		}

		#endregion
	}
}
