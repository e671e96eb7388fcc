/*
 * Adapts the admin tool's studio service interface to a StudioService that is called in-process.
 * Each service method logs its name and request arguments, creates a fresh StudioService through
 * ServiceFactory, hooks RequestInfrastructureProvider onto it, converts arguments with
 * Convert.ToCore_* and converts results back with Convert.ToInterface_*. Any exception is caught
 * and turned into a failed ServiceResult by CreateServiceResultFailed, which fills in the
 * category, the platform error code and a developer text block. Every outcome passes through
 * LogServiceResult, and response values are logged only after a success. Out parameters are set to
 * null first and assigned last, so they stay null on failure.
 */
#pragma warning disable 1591

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
	using System;
	using System.Text;
    using RaltaDor.IceNet.Sdk.Service;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;

    using RaltaDor.IceNet.Sdk.Utils;

    using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
    using AttrValueType = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.AttrValueType;


   
	public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
	{	
		/// <summary>
		/// Chooses the label LogMethodParams puts before each logged pair: Request for inputs
		/// logged before the call, Response for outputs logged after a successful call.
		/// </summary>
		public enum MethodParametersType
		{
			Request,
			Response
		}
		
		/// <summary>
		/// Check required input parameter
		/// </summary>
		/// <param name="parameterName">Parameter name</param>
		/// <param name="parameter">Parameter</param>
		/// <param name="allowEmptyStrings">
		/// TRUE - allow empty strings as a parameter value; FALSE - throw exception (ServiceViolationRequiredParameterMissing) if parameter contains an empty string 
		/// </param>
		protected void CheckRequiredInputParameter(string parameterName, object parameter, bool allowEmptyStrings)
		{
			// Null always fails. A string fails only when it is empty and allowEmptyStrings is
			// false, so " " passes because IsNullOrEmpty does not trim. Any non-null object that
			// is not a string passes, including 0 or an empty array.
			if (parameter == null || ((parameter is string) && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
			{
				ExceptionUtils.ThrowServiceRequiredInputParameterMissing(parameterName);
			}
		}

		/// <summary>
		/// Check required output parameter
		/// </summary>
		/// <param name="parameterName">Parameter name</param>
		/// <param name="parameter">Parameter</param>
		/// <param name="allowEmptyStrings">
		/// TRUE - allow empty strings as a parameter value; FALSE - throw exception (ServiceViolationRequiredParameterMissing) if parameter contains an empty string 
		/// </param>
		protected void CheckRequiredOutputParameter(string parameterName, object parameter, bool allowEmptyStrings)
		{
			// Same test as CheckRequiredInputParameter. Only the exception differs, so a null
			// value is reported as a missing output rather than a missing input.
			if (parameter == null || ((parameter is string) && !allowEmptyStrings && string.IsNullOrEmpty((string)parameter)))
			{
				ExceptionUtils.ThrowServiceRequiredOutputParameterMissing(parameterName);
			}
		}
		
		/// <summary>
		/// Log message onto the backend system log.
		/// </summary>
		/// <param name="msg">Message</param>
		public void LogMessage(string msg)
		{
			// Every line of the request/response trace goes through this one debug-level call.
			s_pLog.Debug(msg);
		}
		
		public void LogMethodHeader(string method)
		{
			// Prefixes the method name, giving for example "Service call (DB): Login" as the first
			// trace line of each call.
			LogMessage("Service call (DB): " + method);
		}
		
		/// <summary>
		/// aParams is a flat list of alternating names and values, so ("user", "[bob]") logs one
		/// Request line. Callers format the values themselves before passing them in.
		/// </summary>
		public void LogMethodParams(MethodParametersType parametersType, params string[] aParams)
		{
			// A call with no pairs logs nothing. The void methods make such a call after a
			// success.
			if (aParams == null || aParams.Length == 0)
			{
				return;
			}
			
			
			// Length / 2 rounds down, so with five entries only two pairs are logged and the
			// unpaired fifth entry is not written.
			for (int i = 0; i < aParams.Length / 2; i++)
			{
				string sName = aParams[(i * 2) + 0];
				string sValue = aParams[(i * 2) + 1];
				
				// {0,-20} left-aligns the name in a 20-character column so the values line up. A
				// longer name pushes its value to the right instead of being cut.
				if (parametersType == MethodParametersType.Request)
				LogMessage(string.Format("    Request:  {0,-20} = {1}", sName, sValue));
				else LogMessage(string.Format("    Response: {0,-20} = {1}", sName, sValue));
			}
		}
		
		/// <summary>
		/// A success writes one line. A failure writes the category, message, platform code, each
		/// error value and the developer details, which CreateServiceResultFailed fills with the
		/// stack trace.
		/// </summary>
		public void LogServiceResult(ServiceResult result)
		{
			if (result.Success)
			{
				LogMessage("\tResult: Success");
				return;
			}
			
			LogMessage("\tResult: Error");
			LogMessage("\tErrorCategory: " + result.ErrorCategory.ToString());
			LogMessage("\tErrorMessage: " + result.ErrorMessage);
			LogMessage("\tErrorCode: " + result.PlatformErrorCode.ToString());
			
			// A null or empty value array skips the indexed lines. With two values the lines read
			// ErrorValue[0] and ErrorValue[1].
			if (result.PlatformErrorValues != null)
			if (result.PlatformErrorValues.Length > 0)
			{
				for (int v = 0; v < result.PlatformErrorValues.Length; v++)
				LogMessage("\tErrorValue[" + v.ToString() + "]: " + result.PlatformErrorValues[v]);
			}
			
			LogMessage("\tDeveloperDetails: " + result.DeveloperDetails);
		}
		
		public void LogException(string methodName, Exception ex)
		{
			// Written at info level, unlike the debug-level trace. Each wrapper calls this before
			// turning the exception into a ServiceResult.
			s_pLog.InfoFormat(ex, "Service Method [Name={0}] Error: {1}", methodName, ex.Message);
		}
		
		public ServiceResult Login(string user, string password)
		{
			LogMethodHeader("Login");
			// Only the user name is logged and the password never reaches the trace. Because "[" +
			// null + "]" and "[" + "" + "]" both give "[]", a null user and an empty user log the
			// same way.
			LogMethodParams(MethodParametersType.Request, "user", "[" + user + "]");
			ServiceResult result = null;
						
			try
			{
				// The user name is stored on IceNetApplication before validation runs. Nothing
				// here resets it when validation is rejected or throws.
				IceNetApplication.IceNetUserName = user;
				
                string failureReason;
				if (!RaltaDor.IceNet.Domain.UserManagement.UserManagementUtils.ValidateAuthentication(
                    IceNetApplication.Repository, user, password, out failureReason))
				{
					// A rejected login builds its result by hand with NotAuthenticated and the
					// reason from ValidateAuthentication. DeveloperDetails and the platform error
					// fields are not set on this path.
					result = new ServiceResult();
					result.Success = false;
					result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
					result.ErrorMessage = failureReason;
					LogServiceResult(result);
					return result;
				}
			}
			catch (Exception ex)
			{
				LogException("Login", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			// Reached only when ValidateAuthentication returned true and nothing threw.
			result = CreateServiceResultPassed(); LogServiceResult(result); return result; 
		}
		
		public IDisposable BeginAccess()
		{
			// The caller receives the IDisposable from AccessRepository and is responsible for
			// disposing it.
			return RaltaDor.IceNet.Sdk.IceNetApplication.AccessRepository();
		}
		
		/// <summary>
		/// Every wrapper attaches this handler to its StudioService's RequestInfrastructureProvider
		/// event, and it answers by putting a new InfrastructureProvider on the event args. Because
		/// it is virtual, a subclass can change the provider for every wrapper at once.
		/// </summary>
		protected virtual void RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
		{
			e.InfrastructureProvider = new InfrastructureProvider();
		}
		
		#region Private Functions
		private ServiceResult CreateServiceResultPassed()
		{
			// No fields are set. The wrappers rely on the defaults of a new ServiceResult as their
			// success value.
			return new ServiceResult();
		}

		/// <summary>
		/// Maps an exception to a failed result. AuthenticationException gives NotAuthenticated,
		/// AuthorizationException gives NotAuthorized, and any other exception gives Other. The
		/// message starts out as ex.Message.
		/// </summary>
		private ServiceResult CreateServiceResultFailed(Exception ex)
		{			
			ServiceResult result = new ServiceResult();			
			result.Success = false;
			result.ErrorMessage = ex.Message;
            
            if (ex is AuthenticationException) {
                result.ErrorCategory = ServiceErrorCategory.NotAuthenticated;
            } else if (ex is AuthorizationException) {
                result.ErrorCategory = ServiceErrorCategory.NotAuthorized;
                // For authorization failures the message is replaced with the one from
                // GetAuthorizationExceptionInfo. If that lookup throws, the error is logged and
                // ex.Message is kept, so building the result does not throw from this branch.
                try {
                    AuthorizationException authEx = (AuthorizationException)ex;
                    AuthorizationExceptionInfo  authExInfo = DatabaseUtils.GetAuthorizationExceptionInfo(IceNetApplication.Repository, authEx);
                    result.ErrorMessage = authExInfo.Message;
                }
                catch (Exception ex2) {
                    s_pLog.Error("Error retrieving AuthorizationException info: " + ex2.Message, ex2);    
                }
                
            } else {
                result.ErrorCategory = ServiceErrorCategory.Other;
            }
			
			// Independent of the category chain above. Any IceNetException, including an
			// authorization one, also copies its ErrorCode and ErrorValues, which
			// CreateDeveloperDetails and LogServiceResult print.
			if (ex is RaltaDor.IceNet.Core.Runtime.IceNetException)
			{
				RaltaDor.IceNet.Core.Runtime.IceNetException iceNetException = (RaltaDor.IceNet.Core.Runtime.IceNetException)ex;
				result.PlatformErrorCode = iceNetException.ErrorCode;
				result.PlatformErrorValues = iceNetException.ErrorValues;
			}
			
			// Must come last, once the category, message and code are final, because the details
			// text is built from those fields.
			result.DeveloperDetails = CreateDeveloperDetails(result, ex);
			return result;
		}
		
		/// <summary>
		/// Builds the text in this order: the message, a dashed rule, a [ServiceResult] block with
		/// the category, the optional code and values, and the message again, then a second rule
		/// and the complete stack trace from ExceptionUtils.
		/// </summary>
		private static string CreateDeveloperDetails(ServiceResult sRes, Exception ex)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(sRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");
			sb.AppendLine("[ServiceResult]");
			sb.AppendLine("ErrorCategory:           " + sRes.ErrorCategory.ToString());
			
			// The code block is written only when PlatformErrorCode is 0 or more. At -1 both the
			// code and its values are left out.
			if (sRes.PlatformErrorCode > -1)
			{
				sb.AppendLine("ErrorCode:               " + sRes.PlatformErrorCode.ToString());
				if (sRes.PlatformErrorValues != null)
				if (sRes.PlatformErrorValues.Length > 0)
				{
					for (int v = 0; v < sRes.PlatformErrorValues.Length; v++)
					sb.AppendLine("ErrorValues[" + v.ToString() + "]:          " + sRes.PlatformErrorValues[v]);
				}
			}
			sb.AppendLine("ErrorMessage:            " + sRes.ErrorMessage);
			sb.AppendLine("------------------------------------------");
			sb.AppendLine(ExceptionUtils.BuildCompleteStackTrace(ex));
			
			return sb.ToString();
		}
		#endregion
		#region Manual Functions
		
		public ServiceResult AnnotationSearch(AnnotationSearchOptions searchOptions, out AnnotationInfo[] searchResult)
		{
			LogMethodHeader("AnnotationSearch");
			// Complex inputs are logged only as a type tag: a null searchOptions shows as
			// <AnnotationSearchOptions, null>, any other value as <AnnotationSearchOptions>. The
			// option contents never reach the log.
			LogMethodParams(MethodParametersType.Request, "searchOptions", "<AnnotationSearchOptions" + (searchOptions == null ? ", null" : "") + ">");
			ServiceResult result = null;
			searchResult = null;
						
			try
			{
				// A new service instance is created for each call, and the handler is attached
				// before any of the service's methods run.
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				// Interface types are converted to the core StudioService types before the call.
				// The core result is converted back only after the call returns.
				RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions searchOptions_ = Convert.ToCore_AnnotationSearchOptions(searchOptions);
				RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] searchResult_ = null;
				service.AnnotationSearch(searchOptions_, out searchResult_);
				searchResult = Convert.ToInterface_Array_AnnotationInfo(searchResult_);
			}
			catch (Exception ex)
			{
				// Failure returns here, before the response line, so searchResult stays null and
				// no Response entry is logged.
				LogException("AnnotationSearch", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			// Arrays are logged by length only: a three-item result shows as <Array, Length=3>, a
			// null one as <Array, null>.
			LogMethodParams(MethodParametersType.Response, "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
			return result; 
		}

		public ServiceResult AnnotationTargetFindAnnotated(AnnotationTargetType targetType, string annotationTypeId, out AnnotationTargetInfo[] annotatedTargets)
		{
			LogMethodHeader("AnnotationTargetFindAnnotated");
			// The enum is logged through ToString inside brackets, next to the raw
			// annotationTypeId string.
			LogMethodParams(MethodParametersType.Request, "targetType", "[" + targetType.ToString() + "]", "annotationTypeId", "[" + annotationTypeId + "]");
			ServiceResult result = null;
			annotatedTargets = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType targetType_ = Convert.ToCore_AnnotationTargetType(targetType);
				string annotationTypeId_ = Convert.ToCore_String(annotationTypeId);
				RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] annotatedTargets_ = null;
				// The core out array starts as null and is converted back only if the service call
				// returns normally.
				service.AnnotationTargetFindAnnotated(targetType_, annotationTypeId_, out annotatedTargets_);
				annotatedTargets = Convert.ToInterface_Array_AnnotationTargetInfo(annotatedTargets_);
			}
			catch (Exception ex)
			{
				LogException("AnnotationTargetFindAnnotated", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "annotatedTargets", "<Array, " + (annotatedTargets == null ? "null" : "Length=" + annotatedTargets.Length.ToString()) + ">");
			return result; 
		}

		public ServiceResult AnnotationTargetGetAnnotations(string targetId, AnnotationTargetType targetType, out AnnotationInfo[] annotations)
		{
			LogMethodHeader("AnnotationTargetGetAnnotations");
			// Both inputs are logged before any conversion, so the trace shows exactly what the
			// caller passed.
			LogMethodParams(MethodParametersType.Request, "targetId", "[" + targetId + "]", "targetType", "[" + targetType.ToString() + "]");
			ServiceResult result = null;
			annotations = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string targetId_ = Convert.ToCore_String(targetId);
				RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType targetType_ = Convert.ToCore_AnnotationTargetType(targetType);
				RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] annotations_ = null;
				service.AnnotationTargetGetAnnotations(targetId_, targetType_, out annotations_);
				// Reuses the same array conversion as AnnotationSearch, so both methods hand back
				// the same interface AnnotationInfo type.
				annotations = Convert.ToInterface_Array_AnnotationInfo(annotations_);
			}
			catch (Exception ex)
			{
				LogException("AnnotationTargetGetAnnotations", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "annotations", "<Array, " + (annotations == null ? "null" : "Length=" + annotations.Length.ToString()) + ">");
			return result; 
		}
		#endregion
	
		/// <summary>
		/// Void service operation: only the ServiceResult comes back, and there is no output to
		/// log.
		/// </summary>
		public ServiceResult AttrDefChangeAttrType(string attrDefId, string attrTypeId)
		{
			LogMethodHeader("AttrDefChangeAttrType");
			LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]", "attrTypeId", "[" + attrTypeId + "]");
			ServiceResult result = null;						
			
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string attrDefId_ = Convert.ToCore_String(attrDefId);
				string attrTypeId_ = Convert.ToCore_String(attrTypeId);
				
				service.AttrDefChangeAttrType(attrDefId_, attrTypeId_);
			}
			catch (Exception ex)
			{
				LogException("AttrDefChangeAttrType", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			// With no pairs this writes nothing beyond the success result logged above.
			LogMethodParams(MethodParametersType.Response);
			return result; 
		}
	
		public ServiceResult AttrDefGetInfo(string attrDefId, out AttrDefInfo attrDefInfo)
		{
			LogMethodHeader("AttrDefGetInfo");
			LogMethodParams(MethodParametersType.Request, "attrDefId", "[" + attrDefId + "]");
			ServiceResult result = null;
			attrDefInfo = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string attrDefId_ = Convert.ToCore_String(attrDefId);
				// default(...) gives the out local a starting value before the service assigns it;
				// for a class type that value is null.
				RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo attrDefInfo_ = default(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo);
				service.AttrDefGetInfo(attrDefId_, out attrDefInfo_);
				attrDefInfo = Convert.ToInterface_AttrDefInfo(attrDefInfo_);
			}
			catch (Exception ex)
			{
				LogException("AttrDefGetInfo", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			// A single object is logged as a tag: <AttrDefInfo> when the converted value is
			// present, <AttrDefInfo, null> when it is null.
			LogMethodParams(MethodParametersType.Response, "attrDefInfo", "<AttrDefInfo" + (attrDefInfo == null ? ", null" : "") + ">");
			return result; 
		}
	
		public ServiceResult AttrTypeAddEnumValue(string id, string enumValue)
		{
			LogMethodHeader("AttrTypeAddEnumValue");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");
			ServiceResult result = null;						
			
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string id_ = Convert.ToCore_String(id);
				string enumValue_ = Convert.ToCore_String(enumValue);
				
				// Both strings go through Convert.ToCore_String before the service adds the value
				// to the attribute type.
				service.AttrTypeAddEnumValue(id_, enumValue_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeAddEnumValue", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result; 
		}
	
		public ServiceResult AttrTypeCreate(string name, string displayName, string description, AttrValueType valueType, string unit, string rangeSpec, string packageId, out string id)
		{
			LogMethodHeader("AttrTypeCreate");
			// All seven inputs are logged in the order of the signature. Each string appears in
			// brackets and valueType through ToString.
			LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "valueType", "[" + valueType.ToString() + "]", "unit", "[" + unit + "]", "rangeSpec", "[" + rangeSpec + "]", "packageId", "[" + packageId + "]");
			ServiceResult result = null;
			id = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string name_ = Convert.ToCore_String(name);
				string displayName_ = Convert.ToCore_String(displayName);
				string description_ = Convert.ToCore_String(description);
				// valueType is the interface AttrValueType alias and is mapped to the core model
				// enum. It is the only input here that is not converted as a string.
				RaltaDor.IceNet.Core.Model.AttrValueType valueType_ = Convert.ToCore_AttrValueType(valueType);
				string unit_ = Convert.ToCore_String(unit);
				string rangeSpec_ = Convert.ToCore_String(rangeSpec);
				string packageId_ = Convert.ToCore_String(packageId);
				string id_ = null;
				service.AttrTypeCreate(name_, displayName_, description_, valueType_, unit_, rangeSpec_, packageId_, out id_);
				// The new id is converted back and then logged as a bracketed Response value after
				// the success result.
				id = Convert.ToInterface_String(id_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeCreate", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
			return result; 
		}
	
		public ServiceResult AttrTypeDestroy(string id)
		{
			LogMethodHeader("AttrTypeDestroy");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
			ServiceResult result = null;						
			
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string id_ = Convert.ToCore_String(id);
				
				// As with the other void operations, only the returned ServiceResult tells the
				// caller whether the removal happened.
				service.AttrTypeDestroy(id_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeDestroy", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response);
			return result; 
		}
	
		public ServiceResult AttrTypeGetEnumValues(string id, out string[] enumValueList)
		{
			LogMethodHeader("AttrTypeGetEnumValues");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
			ServiceResult result = null;
			enumValueList = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string id_ = Convert.ToCore_String(id);
				string[] enumValueList_ = null;
				service.AttrTypeGetEnumValues(id_, out enumValueList_);
				// The enum values are converted back as a string array and logged by length only,
				// never by content.
				enumValueList = Convert.ToInterface_Array_String(enumValueList_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeGetEnumValues", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");
			return result; 
		}
	
		public ServiceResult AttrTypeGetInfo(string id, out AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeGetInfo");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
			ServiceResult result = null;
			attrTypeInfo = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string id_ = Convert.ToCore_String(id);
				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo attrTypeInfo_ = default(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo);
				service.AttrTypeGetInfo(id_, out attrTypeInfo_);
				// The core info object is converted to the interface AttrTypeInfo. A null
				// conversion result is logged as <AttrTypeInfo, null>.
				attrTypeInfo = Convert.ToInterface_AttrTypeInfo(attrTypeInfo_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeGetInfo", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
			return result; 
		}
	
		public ServiceResult AttrTypeGetInfoByName(string name, out AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeGetInfoByName");
			LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
			ServiceResult result = null;
			attrTypeInfo = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				string name_ = Convert.ToCore_String(name);
				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo attrTypeInfo_ = default(RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo);
				// Same flow as AttrTypeGetInfo, except the type is looked up by name instead of
				// id.
				service.AttrTypeGetInfoByName(name_, out attrTypeInfo_);
				attrTypeInfo = Convert.ToInterface_AttrTypeInfo(attrTypeInfo_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeGetInfoByName", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");
			return result; 
		}
	
		public ServiceResult AttrTypeGetList(out AttrTypeInfo[] attrTypeList)
		{
			LogMethodHeader("AttrTypeGetList");
			// This method has no request parameters, so this call writes nothing.
			LogMethodParams(MethodParametersType.Request);
			ServiceResult result = null;
			attrTypeList = null;
						
			try
			{
				RaltaDor.IceNet.Domain.Development.Service.StudioService service = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
				service.RequestInfrastructureProvider += RequestInfrastructureProvider;
				
				RaltaDor.IceNet.Domain.Development.Service.AttrTypeInfo[] attrTypeList_ = null;
				service.AttrTypeGetList(out attrTypeList_);
				// The whole list is converted back in one call and then logged only by its length.
				attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(attrTypeList_);
			}
			catch (Exception ex)
			{
				LogException("AttrTypeGetList", ex); result = CreateServiceResultFailed(ex); LogServiceResult(result); return result;				
			}
			result = CreateServiceResultPassed(); LogServiceResult(result);
			LogMethodParams(MethodParametersType.Response, "attrTypeList", "<Array, " + (attrTypeList == null ? "null" : "Length=" + attrTypeList.Length.ToString()) + ">");
			return result; 
		}
		

	}
}
