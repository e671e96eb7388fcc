/*
 * Carries the studio service's number-range, attribute-definition and object calls to the server
 * over REST, with every method following the same sequence. A method logs its name and request
 * arguments, copies each argument into a request object through the Convert helper's ToWS_
 * methods, and posts it as JSON to an /api route named after the method through the shared client
 * field. The response's serviceResult becomes an Interface.ServiceResult and is logged as a
 * service outcome. Out values are converted back with the ToInterface_ methods only when that
 * result reports success. An exception raised inside the try block is turned into a failed result
 * logged as technical, so callers see every failure through the returned result.
 */
using System;
using RestSharp;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl
    {
		/// <summary>
		/// Asks the server to reset the number range identified by id. The outcome is reported only
		/// through the returned result.
		/// </summary>
		public Interface.ServiceResult NumberRangeReset(string id)
		{
			LogMethodHeader("NumberRangeReset");
			// The flat array alternates parameter name and bracketed value. For id "A7" the pair
			// is "id", "[A7]". A null id concatenates as an empty string and logs as "[]", the
			// same as an empty id.
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			// Stays null only until the try block assigns it. Both the success path and the catch
			// path replace it before the return.
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new NumberRangeResetRequest();
				// Each argument goes through a ToWS_ conversion instead of being assigned
				// directly, so the request carries the wire-side representation the response types
				// also use.
				restServiceRequest.id = Convert.ToWS_String(id);

				// The route is the method name under /api. Every call in this class uses POST with
				// a JSON body, including those that only read data, so arguments never appear in
				// the query string.
				var request = new RestRequest("/api/NumberRangeReset", Method.POST);
				request.AddJsonBody(restServiceRequest);
				// If the response object were null, reading its serviceResult on the next line
				// would throw a NullReferenceException. The catch below then reports that as a
				// technical failure.
				var restServiceResponse = client.ExecuteRequest<NumberRangeResetResponse>(request);

				// The server's own verdict is converted here. A failure the server reports arrives
				// as a non-success result and does not raise an exception.
				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				// Logged as a service-level result, which separates failures the server reports
				// from the technical ones logged in the catch.
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Called without values because this call returns nothing but the result. The
					// entry only marks that the response side completed successfully.
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				// Replaces whatever result was set so far, including a successful one, if an
				// exception was thrown after it was assigned.
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Sends a whole number-range description to the server for update. The result is the only
		/// output.
		/// </summary>
		public Interface.ServiceResult NumberRangeUpdate(Interface.NumberRangeInfo numberRangeInfo)
		{
			LogMethodHeader("NumberRangeUpdate");
			// Only the type name and a null marker are logged, never the contents. A non-null
			// argument logs as "<NumberRangeInfo>" and a null one as "<NumberRangeInfo, null>".
			LogMethodParams(MethodParametersType.Request,
				new string[] { "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new NumberRangeUpdateRequest();
				// A null numberRangeInfo is passed to the converter unchanged. What gets sent in
				// that case depends on ToWS_NumberRangeInfo.
				restServiceRequest.numberRangeInfo = Convert.ToWS_NumberRangeInfo(numberRangeInfo);

				var request = new RestRequest("/api/NumberRangeUpdate", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<NumberRangeUpdateResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Reads whether the attribute definition identified by id is indexed. The flag comes back
		/// through the out parameter next to the result.
		/// </summary>
		public Interface.ServiceResult ObjAttrDefGetIndexed(string id, out bool indexed)
		{
			LogMethodHeader("ObjAttrDefGetIndexed");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			// The out parameter is assigned before the try block, so every path, including
			// exceptions, returns false unless a successful response sets it.
			indexed = default(bool);
			try
			{
				var restServiceRequest = new ObjAttrDefGetIndexedRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjAttrDefGetIndexed", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjAttrDefGetIndexedResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				// The flag is converted only on success, so a failed call leaves indexed false
				// even if the response carried a value.
				if (serviceResult.Success)
				{
          indexed = Convert.ToInterface_Boolean(restServiceResponse.indexed);
        }
				// The result is logged after the out value is filled. If the conversion throws,
				// this service entry is skipped and only the technical entry from the catch
				// appears.
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "indexed", "[" + indexed.ToString() + "]"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Sets the indexed flag of the attribute definition identified by id to the given value.
		/// </summary>
		public Interface.ServiceResult ObjAttrDefSetIndexed(string id, bool indexed)
		{
			LogMethodHeader("ObjAttrDefSetIndexed");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]", "indexed", "[" + indexed.ToString() + "]"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new ObjAttrDefSetIndexedRequest();
				restServiceRequest.id = Convert.ToWS_String(id);
				// The bool goes through ToWS_Boolean like every other value, rather than being
				// placed on the request as is.
				restServiceRequest.indexed = Convert.ToWS_Boolean(indexed);

				var request = new RestRequest("/api/ObjAttrDefSetIndexed", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjAttrDefSetIndexedResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Asks the server to give the object identified by id the object type objTypeId. Success
		/// or failure is reported only in the result.
		/// </summary>
		public Interface.ServiceResult ObjectChangeObjType(string id, string objTypeId)
		{
			LogMethodHeader("ObjectChangeObjType");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new ObjectChangeObjTypeRequest();
				restServiceRequest.id = Convert.ToWS_String(id);
				restServiceRequest.objTypeId = Convert.ToWS_String(objTypeId);

				var request = new RestRequest("/api/ObjectChangeObjType", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectChangeObjTypeResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Creates an object named name in folder folderId with the given description and object
		/// type. The created object's information is returned through objectInfo.
		/// </summary>
		public Interface.ServiceResult ObjectCreate(string folderId, string name, string description, string objTypeId, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectCreate");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "folderId", "[" + folderId + "]", "name", "[" + name + "]", "description", "[" + description + "]", "objTypeId", "[" + objTypeId + "]"});
			
			Interface.ServiceResult serviceResult = null;
			// objectInfo starts as null, so a failed call, whether reported by the server or
			// thrown, always returns null there.
			objectInfo = null;
			try
			{
				var restServiceRequest = new ObjectCreateRequest();
				restServiceRequest.folderId = Convert.ToWS_String(folderId);
				restServiceRequest.name = Convert.ToWS_String(name);
				restServiceRequest.description = Convert.ToWS_String(description);
				restServiceRequest.objTypeId = Convert.ToWS_String(objTypeId);

				var request = new RestRequest("/api/ObjectCreate", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectCreateResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // The object info is converted only when the server reports success.
          objectInfo = Convert.ToInterface_ObjectInfoEx(restServiceResponse.objectInfo);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// As with the request side, only the type name and a null marker are logged. A
					// successful call whose conversion yields null logs "<ObjectInfoEx, null>".
					LogMethodParams(MethodParametersType.Response,
						new string[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Attaches the key string to the object identified by id. ObjectDeleteKey removes one, and
		/// ObjectGetKeyList and ObjectGetInfoByKey read keys back.
		/// </summary>
		public Interface.ServiceResult ObjectCreateKey(string id, string key)
		{
			LogMethodHeader("ObjectCreateKey");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]", "key", "[" + key + "]"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new ObjectCreateKeyRequest();
				restServiceRequest.id = Convert.ToWS_String(id);
				restServiceRequest.key = Convert.ToWS_String(key);

				var request = new RestRequest("/api/ObjectCreateKey", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectCreateKeyResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Removes the key from the object identified by id. It mirrors ObjectCreateKey with the
		/// same request shape and a different route.
		/// </summary>
		public Interface.ServiceResult ObjectDeleteKey(string id, string key)
		{
			LogMethodHeader("ObjectDeleteKey");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]", "key", "[" + key + "]"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new ObjectDeleteKeyRequest();
				restServiceRequest.id = Convert.ToWS_String(id);
				restServiceRequest.key = Convert.ToWS_String(key);

				var request = new RestRequest("/api/ObjectDeleteKey", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectDeleteKeyResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Asks the server to destroy the object identified by id. The result is the only output.
		/// </summary>
		public Interface.ServiceResult ObjectDestroy(string id)
		{
			LogMethodHeader("ObjectDestroy");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			try
			{
				var restServiceRequest = new ObjectDestroyRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectDestroy", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectDestroyResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Fetches the object's data as XML, returned as a raw byte array through xmlContent.
		/// </summary>
		public Interface.ServiceResult ObjectExportDataXml(string id, out byte[] xmlContent)
		{
			LogMethodHeader("ObjectExportDataXml");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			xmlContent = null;
			try
			{
				var restServiceRequest = new ObjectExportDataXmlRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectExportDataXml", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectExportDataXmlResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // ToInterface_Binary converts the byte content from the response. It runs only on
          // success, so xmlContent stays null otherwise.
          xmlContent = Convert.ToInterface_Binary(restServiceResponse.xmlContent);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Arrays are logged by length only. A 2048-byte export logs as "<Array,
					// Length=2048>" and a null array as "<Array, null>".
					LogMethodParams(MethodParametersType.Response,
						new string[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Retrieves the detailed description of the object identified by id through the out
		/// parameter objectDetail.
		/// </summary>
		public Interface.ServiceResult ObjectGetDetails(string id, out Interface.ObjectDetail objectDetail)
		{
			LogMethodHeader("ObjectGetDetails");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			objectDetail = null;
			try
			{
				var restServiceRequest = new ObjectGetDetailsRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectGetDetails", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetDetailsResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // Only converted on success. A failed call returns objectDetail as null.
          objectDetail = Convert.ToInterface_ObjectDetail(restServiceResponse.objectDetail);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "objectDetail", "<ObjectDetail" + (objectDetail == null ? ", null" : "") + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Looks up an object's information by its id. ObjectGetInfoByKey does the same lookup
		/// through a key instead.
		/// </summary>
		public Interface.ServiceResult ObjectGetInfo(string id, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectGetInfo");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			objectInfo = null;
			try
			{
				var restServiceRequest = new ObjectGetInfoRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectGetInfo", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetInfoResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          objectInfo = Convert.ToInterface_ObjectInfoEx(restServiceResponse.objectInfo);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Finds the object carrying the given key and returns its information. Only the key is
		/// sent, with no object id.
		/// </summary>
		public Interface.ServiceResult ObjectGetInfoByKey(string key, out Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectGetInfoByKey");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "key", "[" + key + "]"});
			
			Interface.ServiceResult serviceResult = null;
			objectInfo = null;
			try
			{
				var restServiceRequest = new ObjectGetInfoByKeyRequest();
				restServiceRequest.key = Convert.ToWS_String(key);

				var request = new RestRequest("/api/ObjectGetInfoByKey", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetInfoByKeyResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          objectInfo = Convert.ToInterface_ObjectInfoEx(restServiceResponse.objectInfo);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Lists the keys attached to the object identified by id.
		/// </summary>
		public Interface.ServiceResult ObjectGetKeyList(string id, out string[] keyList)
		{
			LogMethodHeader("ObjectGetKeyList");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			keyList = null;
			try
			{
				var restServiceRequest = new ObjectGetKeyListRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectGetKeyList", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetKeyListResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          keyList = Convert.ToInterface_Array_String(restServiceResponse.keyList);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Only the array length is logged, not the keys themselves. Three keys log as
					// "<Array, Length=3>".
					LogMethodParams(MethodParametersType.Response,
						new string[] { "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length.ToString()) + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Reads the object's lock state, returning the lock flag and the two lock strings, each
		/// converted from the response.
		/// </summary>
		public Interface.ServiceResult ObjectGetLock(string id, out bool isLocked, out string lockedBy, out string lockedOn)
		{
			LogMethodHeader("ObjectGetLock");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			// All three outs get defaults up front, so a failed or throwing call returns false and
			// two nulls, unless an exception interrupts the conversions partway through.
			isLocked = default(bool);
			lockedBy = default(string);
			lockedOn = default(string);
			try
			{
				var restServiceRequest = new ObjectGetLockRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectGetLock", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetLockResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // The three conversions run in order. If a later one throws, the earlier outs keep their
          // converted values while the catch turns the result into a failure, so callers should
          // check the result before reading any of them.
          isLocked = Convert.ToInterface_Boolean(restServiceResponse.isLocked);
          lockedBy = Convert.ToInterface_String(restServiceResponse.lockedBy);
          lockedOn = Convert.ToInterface_String(restServiceResponse.lockedOn);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// All three lock values are written to the log in full, unlike the object and
					// array outputs elsewhere, which only log a type or a length.
					LogMethodParams(MethodParametersType.Response,
						new string[] { "isLocked", "[" + isLocked.ToString() + "]", "lockedBy", "[" + lockedBy + "]", "lockedOn", "[" + lockedOn + "]"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Returns the policies that apply to the object identified by id as an array of
		/// PolicyInfo.
		/// </summary>
		public Interface.ServiceResult ObjectGetPolicies(string id, out Interface.PolicyInfo[] policies)
		{
			LogMethodHeader("ObjectGetPolicies");
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]"});
			
			Interface.ServiceResult serviceResult = null;
			policies = null;
			try
			{
				var restServiceRequest = new ObjectGetPoliciesRequest();
				restServiceRequest.id = Convert.ToWS_String(id);

				var request = new RestRequest("/api/ObjectGetPolicies", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetPoliciesResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // Each policy is converted through the array converter. A failed call leaves policies
          // null, never an empty array.
          policies = Convert.ToInterface_Array_PolicyInfo(restServiceResponse.policies);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "policies", "<Array, " + (policies == null ? "null" : "Length=" + policies.Length.ToString()) + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

		/// <summary>
		/// Lists the object's relationships of type relTypeId in the given relDirection.
		/// </summary>
		public Interface.ServiceResult ObjectGetRelationships(string id, string relTypeId, Interface.RelDirection relDirection, out Interface.RelationshipInfo[] relationshipInfoList)
		{
			LogMethodHeader("ObjectGetRelationships");
			// The enum is logged through ToString, so the log shows the member name rather than
			// its numeric value.
			LogMethodParams(MethodParametersType.Request,
				new string[] { "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]"});
			
			Interface.ServiceResult serviceResult = null;
			relationshipInfoList = null;
			try
			{
				var restServiceRequest = new ObjectGetRelationshipsRequest();
				restServiceRequest.id = Convert.ToWS_String(id);
				restServiceRequest.relTypeId = Convert.ToWS_String(relTypeId);
				// The direction enum is converted with ToWS_RelDirection rather than sent as is,
				// like every other argument.
				restServiceRequest.relDirection = Convert.ToWS_RelDirection(relDirection);

				var request = new RestRequest("/api/ObjectGetRelationships", Method.POST);
				request.AddJsonBody(restServiceRequest);
				var restServiceResponse = client.ExecuteRequest<ObjectGetRelationshipsResponse>(request);

				serviceResult = CreateServiceResult(restServiceResponse.serviceResult);
				if (serviceResult.Success)
				{
          // On success, the wire-side relationship list is converted into interface
          // RelationshipInfo items. Otherwise relationshipInfoList stays null.
          relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(restServiceResponse.relationshipInfoList);
        }
				LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						new string[] { "relationshipInfoList", "<Array, " + (relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length.ToString()) + ">"});
				}
			}
			catch (Exception ex)
			{
				serviceResult = CreateServiceResultFailed( ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;
		}

	}
}
