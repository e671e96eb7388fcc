using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
	public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
	{
		/// <summary>
		/// These constants identify the service this client was built for. TryGetServiceVersion
		/// reports what the server itself says.
		/// </summary>
		public const string ServiceName = "RaltaDor.IceNet.Studio";
		public const string ServiceVersion = "8.2.0.0";

		private IceNetRestClient				client;
#if CLIENT_REPEAT // repeat of the logger in StudioServiceRestServiceClient.ServicesAndVaults.cs (the one built); LogManager is in no part
		protected static readonly ILogger		s_pLog = LogManager.GetLogger();
#endif


		/// <summary>
		/// Every call goes through this one client, so they all share the base address and the auth
		/// token.
		/// </summary>
		public StudioServiceRestServiceClient(string baseUrl)
		{
			client = new IceNetRestClient(baseUrl);
		}


		public IceNetRestClient Proxy
		{
			get { return client; }
		}


		/// <summary>
		/// Writing this property replaces the token that the shared client sends with every later
		/// call. Login sets the same value.
		/// </summary>
		public string AuthenticationTicket
		{
			get { return client.AuthToken; }
			set { client.AuthToken = value; }
		}


		public System.IDisposable BeginAccess()
		{
			return null;
		}


		public bool TryGetServiceVersion(out string service, out string version)
		{
			return client.TryGetServiceVersion(out service, out version);
		}


		public Interface.ServiceResult Login(string userName, string password)
		{
			LogMethodHeader("Login");
			// The password is always logged as a fixed mask, so its value and length never reach
			// the log.
			LogMethodParams(MethodParametersType.Request,
				"userName", "[" + System.Convert.ToString(userName) + "]",
				"password", "[" + "********" + "]");

			Interface.ServiceResult sr = null;
			try
			{
				var request = new LoginRequest();
				request.userName = userName;
				request.password = password;
				var httpRequest = new RestSharp.RestRequest("/api/login", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				// Any exception from here on, including a transport error or a null response,
				// lands in the catch below and is reported as a ConnectionError result instead of
				// being thrown to the caller.
				LoginResponse response = client.ExecuteRequest<LoginResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					// The ticket is stored only when the server reports success and sends a
					// non-empty ticket. A null or empty ticket leaves the previous AuthToken in
					// place.
					if (!string.IsNullOrEmpty(response.ticket))
					{
						client.AuthToken = response.ticket;
					}
					else
					{
						// This exception is caught by the handler below, so the caller gets a
						// failed result with ConnectionError and this message, even though the
						// server itself reported success.
						throw new System.ApplicationException("The server did not generate an authentication ticket. Potential authentication method mismatch.");
					}
				}
				// On a successful login the log shows no response values, which keeps the ticket
				// out of the log.
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}



		public void LogMessage(string msg)
		{
			s_pLog.Debug(msg);
		}


		public void LogMethodHeader(string method)
		{
			LogMessage("Service call (REST): " + method);
		}


		/// <summary>
		/// Expects name/value pairs in order: name, value, name, value. Null or empty input logs
		/// nothing.
		/// </summary>
		public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			if (null == aParams || 0 == aParams.Length)
				return;
			// Integer division drops an unpaired trailing name. For example, 5 entries give 2
			// pairs, and the fifth entry is never logged.
			int paramCount = aParams.Length / 2;
			for (int i = 0; i < paramCount; i++)
			{
				int name = 2 * i;
				int value = 2 * i + 1;
				if (parametersType == MethodParametersType.Request)
				{
					// The {0,-20} format pads names to 20 characters so the values line up in one
					// column. Longer names are not cut off.
					LogMessage("\t" + string.Format("Request:  {0,-20} = {1}", aParams[name], aParams[value]));
				}
				else
				{
					LogMessage("\t" + string.Format("Response: {0,-20} = {1}", aParams[name], aParams[value]));
				}
			}
		}


		public void LogMethodParam(MethodParametersType parametersType, string paramName, string paramValue)
		{
			if (parametersType == MethodParametersType.Request)
			{
				LogMessage("\t" + string.Format("Request:  {0,-20} = {1}", paramName, paramValue));
			}
			else
			{
				LogMessage("\t" + string.Format("Response: {0,-20} = {1}", paramName, paramValue));
			}
		}


		/// <summary>
		/// Expects a non-null result. Every caller builds one first, either from the response or
		/// from the exception.
		/// </summary>
		public void LogServiceResult(Interface.ServiceResult result, FailedServiceResultType errorType)
		{
			if (result.Success)
			{
				LogMessage("\tResult: Success");
			}
			else
			{
				if (errorType == FailedServiceResultType.Service)
					LogMessage("\tResult: Service Error");
				else
					LogMessage("\tResult: Technical Error");
				LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
				LogMessage("\tErrorMessage: " + result.ErrorMessage);
				LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
				// A null or empty PlatformErrorValues array is skipped. Otherwise each entry is
				// logged with its index.
				if (null != result.PlatformErrorValues && 0 < result.PlatformErrorValues.Length)
				{
					for (int i = 0; i < result.PlatformErrorValues.Length; i++)
					{
						LogMessage("\tErrorValue[" + i.ToString() + "]: " + result.PlatformErrorValues[i]);
					}
				}
				LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
			}
		}


		/// <summary>
		/// Maps the wire result onto the interface result. The category values are compared one by
		/// one instead of being cast, so any wire category other than None, NotAuthenticated or
		/// NotAuthorized becomes Other.
		/// </summary>
		public Interface.ServiceResult CreateServiceResult(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient.ServiceResult sr)
		{
			var returned = new Interface.ServiceResult();
			returned.Success = sr.success;
			if (sr.errorCategory == ServiceErrorCategory.None)
				returned.ErrorCategory = Interface.ServiceErrorCategory.None;
			else if (sr.errorCategory == ServiceErrorCategory.NotAuthenticated)
				returned.ErrorCategory = Interface.ServiceErrorCategory.NotAuthenticated;
			else if (sr.errorCategory == ServiceErrorCategory.NotAuthorized)
				returned.ErrorCategory = Interface.ServiceErrorCategory.NotAuthorized;
			else
				returned.ErrorCategory = Interface.ServiceErrorCategory.Other;
			returned.ErrorMessage = sr.errorMessage;
			returned.DeveloperDetails = sr.developerDetails;
			returned.PlatformErrorCode = sr.platformErrorCode;
			// ToArray produces an array that the caller gets. A null list stays null and is not
			// turned into an empty array.
			returned.PlatformErrorValues = null != sr.platformErrorValues ? sr.platformErrorValues.ToArray() : null;
			return returned;
		}


		/// <summary>
		/// Used for every exception, whatever its cause, so the category is always ConnectionError.
		/// Message and full exception text go to ErrorMessage and DeveloperDetails.
		/// </summary>
		public Interface.ServiceResult CreateServiceResultFailed(System.Exception e)
		{
			return new Interface.ServiceResult()
			{
				Success = false,
				ErrorCategory = Interface.ServiceErrorCategory.ConnectionError,
				ErrorMessage = e.Message,
				DeveloperDetails = e.ToString()
			};
		}

		#region AnnotationSearch

		public Interface.ServiceResult AnnotationSearch(Interface.AnnotationSearchOptions searchOptions, out Interface.AnnotationInfo[] searchResult)
		{
			LogMethodHeader("AnnotationSearch");
			LogMethodParams(MethodParametersType.Request,
				"searchOptions", "<AnnotationSearchOptions" + (null != searchOptions ? "" : ", null") + ">");

			Interface.ServiceResult sr = null;
			// The out value is set to null before the call. It stays null on a service error or an
			// exception and is filled in only when the result reports success.
			searchResult = null;
			try
			{
				var request = new AnnotationSearchRequest();
				// A null searchOptions is passed on to the converter as it is. The request log
				// above marks it with ", null".
				request.searchOptions = Convert.ToWS_AnnotationSearchOptions(searchOptions);
				var httpRequest = new RestSharp.RestRequest("/api/AnnotationSearch", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AnnotationSearchResponse response = client.ExecuteRequest<AnnotationSearchResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					searchResult = Convert.ToInterface_Array_AnnotationInfo(response.searchResult);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					// Only the array length is logged, never its contents. "null" means the
					// service reported success but sent no array.
					LogMethodParams(MethodParametersType.Response,
						"searchResult", "<Array, " + (null == searchResult ? "null" : "Length=" + searchResult.Length.ToString()) + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AnnotationTargetFindAnnotated

		public Interface.ServiceResult AnnotationTargetFindAnnotated(Interface.AnnotationTargetType targetType, string annotationTypeId, out Interface.AnnotationTargetInfo[] annotatedTargets)
		{
			LogMethodHeader("AnnotationTargetFindAnnotated");
			LogMethodParams(MethodParametersType.Request,
				"targetType", "[" + targetType.ToString() + "]",
				"annotationTypeId", "[" + System.Convert.ToString(annotationTypeId) + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success.
			annotatedTargets = null;
			try
			{
				var request = new AnnotationTargetFindAnnotatedRequest();
				request.targetType = Convert.ToWS_AnnotationTargetType(targetType);
				request.annotationTypeId = Convert.ToWS_String(annotationTypeId);
				var httpRequest = new RestSharp.RestRequest("/api/AnnotationTargetFindAnnotated", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AnnotationTargetFindAnnotatedResponse response = client.ExecuteRequest<AnnotationTargetFindAnnotatedResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					annotatedTargets = Convert.ToInterface_Array_AnnotationTargetInfo(response.annotatedTargets);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"annotatedTargets", "<Array, " + (null == annotatedTargets ? "null" : "Length=" + annotatedTargets.Length.ToString()) + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AnnotationTargetGetAnnotations

		public Interface.ServiceResult AnnotationTargetGetAnnotations(string targetId, Interface.AnnotationTargetType targetType, out Interface.AnnotationInfo[] annotations)
		{
			LogMethodHeader("AnnotationTargetGetAnnotations");
			LogMethodParams(MethodParametersType.Request,
				"targetId", "[" + System.Convert.ToString(targetId) + "]",
				"targetType", "[" + targetType.ToString() + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success.
			annotations = null;
			try
			{
				var request = new AnnotationTargetGetAnnotationsRequest();
				request.targetId = Convert.ToWS_String(targetId);
				request.targetType = Convert.ToWS_AnnotationTargetType(targetType);
				var httpRequest = new RestSharp.RestRequest("/api/AnnotationTargetGetAnnotations", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AnnotationTargetGetAnnotationsResponse response = client.ExecuteRequest<AnnotationTargetGetAnnotationsResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					annotations = Convert.ToInterface_Array_AnnotationInfo(response.annotations);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"annotations", "<Array, " + (null == annotations ? "null" : "Length=" + annotations.Length.ToString()) + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrDefChangeAttrType

		public Interface.ServiceResult AttrDefChangeAttrType(string attrDefId, string attrTypeId)
		{
			LogMethodHeader("AttrDefChangeAttrType");
			LogMethodParams(MethodParametersType.Request,
				"attrDefId", "[" + System.Convert.ToString(attrDefId) + "]",
				"attrTypeId", "[" + System.Convert.ToString(attrTypeId) + "]");

			Interface.ServiceResult sr = null;
			try
			{
				var request = new AttrDefChangeAttrTypeRequest();
				request.attrDefId = Convert.ToWS_String(attrDefId);
				request.attrTypeId = Convert.ToWS_String(attrTypeId);
				var httpRequest = new RestSharp.RestRequest("/api/AttrDefChangeAttrType", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrDefChangeAttrTypeResponse response = client.ExecuteRequest<AttrDefChangeAttrTypeResponse>(httpRequest);
				// This call has no out values, so on success only the result is returned.
				sr = CreateServiceResult(response.serviceResult);
				{
					// no outparameters
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrDefGetInfo

		public Interface.ServiceResult AttrDefGetInfo(string attrDefId, out Interface.AttrDefInfo attrDefInfo)
		{
			LogMethodHeader("AttrDefGetInfo");
			LogMethodParams(MethodParametersType.Request,
				"attrDefId", "[" + System.Convert.ToString(attrDefId) + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success. A null value with success is logged
			// as ", null".
			attrDefInfo = null;
			try
			{
				var request = new AttrDefGetInfoRequest();
				request.attrDefId = Convert.ToWS_String(attrDefId);
				var httpRequest = new RestSharp.RestRequest("/api/AttrDefGetInfo", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrDefGetInfoResponse response = client.ExecuteRequest<AttrDefGetInfoResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					attrDefInfo = Convert.ToInterface_AttrDefInfo(response.attrDefInfo);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"attrDefInfo", "<AttrDefInfo" + (null != attrDefInfo ? "" : ", null") + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeAddEnumValue

		public Interface.ServiceResult AttrTypeAddEnumValue(string id, string enumValue)
		{
			LogMethodHeader("AttrTypeAddEnumValue");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + System.Convert.ToString(id) + "]",
				"enumValue", "[" + System.Convert.ToString(enumValue) + "]");

			Interface.ServiceResult sr = null;
			try
			{
				var request = new AttrTypeAddEnumValueRequest();
				request.id = Convert.ToWS_String(id);
				request.enumValue = Convert.ToWS_String(enumValue);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeAddEnumValue", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeAddEnumValueResponse response = client.ExecuteRequest<AttrTypeAddEnumValueResponse>(httpRequest);
				// This call has no out values, so on success only the result is returned.
				sr = CreateServiceResult(response.serviceResult);
				{
					// no outparameters
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeCreate

		public Interface.ServiceResult AttrTypeCreate(string name, string displayName, string description, Interface.AttrValueType valueType, string unit, string rangeSpec, string packageId, out string id)
		{
			LogMethodHeader("AttrTypeCreate");
			LogMethodParams(MethodParametersType.Request,
				"name", "[" + System.Convert.ToString(name) + "]",
				"displayName", "[" + System.Convert.ToString(displayName) + "]",
				"description", "[" + System.Convert.ToString(description) + "]",
				"valueType", "[" + valueType.ToString() + "]",
				"unit", "[" + System.Convert.ToString(unit) + "]",
				"rangeSpec", "[" + System.Convert.ToString(rangeSpec) + "]",
				"packageId", "[" + System.Convert.ToString(packageId) + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success. The new id is the only response
			// value, and it is logged.
			id = null;
			try
			{
				var request = new AttrTypeCreateRequest();
				request.name = Convert.ToWS_String(name);
				request.displayName = Convert.ToWS_String(displayName);
				request.description = Convert.ToWS_String(description);
				request.valueType = Convert.ToWS_AttrValueType(valueType);
				request.unit = Convert.ToWS_String(unit);
				request.rangeSpec = Convert.ToWS_String(rangeSpec);
				request.packageId = Convert.ToWS_String(packageId);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeCreate", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeCreateResponse response = client.ExecuteRequest<AttrTypeCreateResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					id = Convert.ToInterface_String(response.id);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"id", "[" + System.Convert.ToString(id) + "]"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeDestroy

		public Interface.ServiceResult AttrTypeDestroy(string id)
		{
			LogMethodHeader("AttrTypeDestroy");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + System.Convert.ToString(id) + "]");

			Interface.ServiceResult sr = null;
			try
			{
				var request = new AttrTypeDestroyRequest();
				request.id = Convert.ToWS_String(id);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeDestroy", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeDestroyResponse response = client.ExecuteRequest<AttrTypeDestroyResponse>(httpRequest);
				// This call has no out values, so on success only the result is returned.
				sr = CreateServiceResult(response.serviceResult);
				{
					// no outparameters
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeGetEnumValues

		public Interface.ServiceResult AttrTypeGetEnumValues(string id, out string[] enumValueList)
		{
			LogMethodHeader("AttrTypeGetEnumValues");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + System.Convert.ToString(id) + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success. Only the length of the list is
			// logged.
			enumValueList = null;
			try
			{
				var request = new AttrTypeGetEnumValuesRequest();
				request.id = Convert.ToWS_String(id);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeGetEnumValues", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeGetEnumValuesResponse response = client.ExecuteRequest<AttrTypeGetEnumValuesResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					enumValueList = Convert.ToInterface_Array_String(response.enumValueList);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"enumValueList", "<Array, " + (null == enumValueList ? "null" : "Length=" + enumValueList.Length.ToString()) + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeGetInfo

		public Interface.ServiceResult AttrTypeGetInfo(string id, out Interface.AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeGetInfo");
			LogMethodParams(MethodParametersType.Request,
				"id", "[" + System.Convert.ToString(id) + "]");

			Interface.ServiceResult sr = null;
			// Stays null unless the service reports success.
			attrTypeInfo = null;
			try
			{
				var request = new AttrTypeGetInfoRequest();
				request.id = Convert.ToWS_String(id);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeGetInfo", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeGetInfoResponse response = client.ExecuteRequest<AttrTypeGetInfoResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					attrTypeInfo = Convert.ToInterface_AttrTypeInfo(response.attrTypeInfo);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"attrTypeInfo", "<AttrTypeInfo" + (null != attrTypeInfo ? "" : ", null") + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeGetInfoByName

		public Interface.ServiceResult AttrTypeGetInfoByName(string name, out Interface.AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeGetInfoByName");
			LogMethodParams(MethodParametersType.Request,
				"name", "[" + System.Convert.ToString(name) + "]");

			Interface.ServiceResult sr = null;
			// Looks up by name instead of id. The out value stays null unless the service reports
			// success.
			attrTypeInfo = null;
			try
			{
				var request = new AttrTypeGetInfoByNameRequest();
				request.name = Convert.ToWS_String(name);
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeGetInfoByName", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeGetInfoByNameResponse response = client.ExecuteRequest<AttrTypeGetInfoByNameResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					attrTypeInfo = Convert.ToInterface_AttrTypeInfo(response.attrTypeInfo);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"attrTypeInfo", "<AttrTypeInfo" + (null != attrTypeInfo ? "" : ", null") + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion


		#region AttrTypeGetList

		public Interface.ServiceResult AttrTypeGetList(out Interface.AttrTypeInfo[] attrTypeList)
		{
			LogMethodHeader("AttrTypeGetList");
			// This call takes no arguments, so no request values are logged.
			LogMethodParams(MethodParametersType.Request);

			Interface.ServiceResult sr = null;
			attrTypeList = null;
			try
			{
				// The request has no fields, but it is still sent as a JSON body so that it is
				// built the same way as every other call.
				var request = new AttrTypeGetListRequest();
				var httpRequest = new RestSharp.RestRequest("/api/AttrTypeGetList", RestSharp.Method.POST);
				httpRequest.AddJsonBody(request);
				AttrTypeGetListResponse response = client.ExecuteRequest<AttrTypeGetListResponse>(httpRequest);
				sr = CreateServiceResult(response.serviceResult);
				if (sr.Success)
				{
					attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(response.attrTypeList);
				}
				LogServiceResult(sr, FailedServiceResultType.Service);
				if (sr.Success)
				{
					LogMethodParams(MethodParametersType.Response,
						"attrTypeList", "<Array, " + (null == attrTypeList ? "null" : "Length=" + attrTypeList.Length.ToString()) + ">"
						);
				}
			}
			catch (System.Exception ex)
			{
				sr = CreateServiceResultFailed(ex);
				LogServiceResult(sr, FailedServiceResultType.Technical);
			}
			return sr;
		}


		#endregion

	}
}
