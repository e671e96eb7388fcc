/*
 * Exposes package and party operations of the studio service as HTTP POST actions, each a thin
 * adapter that turns a request body into one call on a newly created StudioService. Every action
 * follows the same sequence: log the header and request values, reject a null body, authenticate,
 * create the service and register providers on it, convert web values to core values, invoke,
 * convert any out values back, and log the outcome. Exceptions raised inside that sequence are
 * caught and folded into the response's serviceResult instead of propagating, so callers must
 * inspect serviceResult to learn whether the call worked. Output fields are preset before the try
 * block so a failed call still returns a well-formed response with null or false outputs.
 */
namespace RaltaDor.IceNet.Studio.Web.Api
{
	using System;
	using System.Net.Http;
	using System.Web.Http;
	using RaltaDor.IceNet.Domain.Development;
	using RaltaDor.IceNet.Domain.Development.Service;
	using RaltaDor.IceNet.Sdk.Service;
	using RaltaDor.IceNet.Web.Rest;

	public partial class StudioServiceController : IceNetApiController
	{
		/// <summary>
		/// Returns the relation types for the package named by id; on success relTypeList holds the
		/// converted array, on failure it stays null and serviceResult carries the failure.
		/// </summary>
		[HttpPost]
		[Route(@"api/packageGetRelTypes")]
		public PackageGetRelTypesResponse packageGetRelTypes([FromBody] PackageGetRelTypesRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackageGetRelTypes");
			// The body is null when the request carried no usable content; here only an error line
			// is logged, and the actual rejection happens inside the try block so that it produces
			// a failed result.
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackageGetRelTypes] could not be retrieved.");
			}
			// Stays null until the try or catch block assigns a passed or failed result; both
			// paths set it before it is logged and attached to the response.
			ServiceResult sResult = null;
			var oContent = new PackageGetRelTypesResponse();
			// Preset so that if the service call or the conversion throws, the response still
			// reports relTypeList as null and the response log reads "<Array, null>".
			oContent.relTypeList = null;
			try
			{
				if (content == null)
				{
					// Throwing here instead of returning early sends the null-body case through
					// the same catch block as service errors, so it yields a failed ServiceResult
					// built from this exception, with CommonParameterValueIsNull and the method
					// name as its argument.
					throw new IceNetServiceException(
						"Request parameters for method [PackageGetRelTypes] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageGetRelTypes" });
				}
				else
				{
					// Runs before the service is created and before any input is converted, so
					// anything it throws ends the request in the catch block without touching the
					// service.
					this.AuthenticateUserAndUpdateTicket();
					// A new service instance is created for each request, and RegisterProviders
					// runs on it before any of its methods is invoked.
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sId = Convert_ToCore_String(content.id);
					// Left unassigned here; the out parameter of PackageGetRelTypes fills it.
					RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] oRelTypeInfoArray;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackageGetRelTypes(sId, out oRelTypeInfoArray);
					// Conversion to the web array happens inside the try block, so if it throws,
					// the caller gets a failed result just as for a service error.
					oContent.relTypeList = Convert_ToWS_Array_RelTypeInfo(oRelTypeInfoArray);
					// Reached only when authentication, the service call and the conversion all
					// completed without throwing.
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				// Catches every exception type, including the IceNetServiceException thrown for a
				// null body, so the action returns a response rather than letting the error
				// propagate.
				LogException("PackageGetRelTypes", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			// Logs the array length rather than its elements; a three-element result logs "<Array,
			// Length=3>", and a failed call logs "<Array, null>".
			this.LogMethodParams(MethodParametersType.Response,
				"relTypeList", "<Array, " + (oContent.relTypeList == null ? "null" : "Length=" + oContent.relTypeList.Length) + ">");
			// The same response object is returned on success and on failure, so serviceResult is
			// the caller's only way to tell them apart.
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Imports a package from the posted XML bytes, controlled by four flags, and returns no
		/// data beyond serviceResult.
		/// </summary>
		[HttpPost]
		[Route(@"api/packageImportXml")]
		public PackageImportXmlResponse packageImportXml([FromBody] PackageImportXmlRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackageImportXml");
			if (content != null)
			{
				// Only the length of xmlContent is logged, never its bytes: a 2048-byte payload
				// appears as "<Array, Length=2048>" and a missing one as "<Array, null>".
				LogMethodParams(MethodParametersType.Request,
					"xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">",
					"updatePackage", "[" + content.updatePackage + "]",
					"useAnalysis", "[" + content.useAnalysis + "]",
					"allowMainTypeTravel", "[" + content.allowMainTypeTravel + "]",
					"allowAttributeTravel", "[" + content.allowAttributeTravel + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackageImportXml] could not be retrieved.");
			}
			ServiceResult sResult = null;
			// PackageImportXmlResponse has no output field to preset; only serviceResult is filled
			// in after the try block.
			var oContent = new PackageImportXmlResponse();
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackageImportXml] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageImportXml" });
				}
				else
				{
					// Same order as the other actions, so input conversion starts only after
					// authentication has returned and providers are registered.
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var oXmlContentArray = Convert_ToCore_Binary(content.xmlContent);
					// updatePackage is the one input that the preview actions below do not take;
					// they share xmlContent and the other three flags.
					var bUpdatePackage = Convert_ToCore_Boolean(content.updatePackage);
					var bUseAnalysis = Convert_ToCore_Boolean(content.useAnalysis);
					var bAllowMainTypeTravel = Convert_ToCore_Boolean(content.allowMainTypeTravel);
					var bAllowAttributeTravel = Convert_ToCore_Boolean(content.allowAttributeTravel);
					// Service control ==> Service invocation and output parameters
					iceNetService.PackageImportXml(oXmlContentArray, bUpdatePackage, bUseAnalysis, bAllowMainTypeTravel, bAllowAttributeTravel);
					// PackageImportXml has no out parameter, so success is signalled only by the
					// call returning without an exception.
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackageImportXml", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			// Called without name and value pairs because this response carries nothing besides
			// serviceResult.
			this.LogMethodParams(MethodParametersType.Response);
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Asks whether package id depends on package dependency; isDependent is false both for a
		/// negative answer and for a failed call, so callers must check serviceResult to tell these
		/// apart.
		/// </summary>
		[HttpPost]
		[Route(@"api/packageIsDependentOnPackage")]
		public PackageIsDependentOnPackageResponse packageIsDependentOnPackage([FromBody] PackageIsDependentOnPackageRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackageIsDependentOnPackage");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"dependency", "[" + content.dependency + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackageIsDependentOnPackage] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackageIsDependentOnPackageResponse();
			// Preset to false so a failure response still carries a definite value, which looks
			// the same as a real negative answer unless serviceResult is read.
			oContent.isDependent = false;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackageIsDependentOnPackage] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageIsDependentOnPackage" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sId = Convert_ToCore_String(content.id);
					var sDependency = Convert_ToCore_String(content.dependency);
					// Initialised even though the out argument of the next call overwrites it.
					bool bIsDependent = false;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackageIsDependentOnPackage(sId, sDependency, out bIsDependent);
					// The core boolean is mapped back to the web form only after the service call
					// returns.
					oContent.isDependent = Convert_ToWS_Boolean(bIsDependent);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackageIsDependentOnPackage", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			// After a failure this logs the preset false rather than an answer from the service.
			this.LogMethodParams(MethodParametersType.Response,
				"isDependent", "[" + oContent.isDependent + "]");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Sends the posted XML and three flags to PackagePreviewUpdateStep and returns the report
		/// it produces as bytes in htmlReport.
		/// </summary>
		[HttpPost]
		[Route(@"api/packagePreviewUpdateStep")]
		public PackagePreviewUpdateStepResponse packagePreviewUpdateStep([FromBody] PackagePreviewUpdateStepRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackagePreviewUpdateStep");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">",
					"useAnalysis", "[" + content.useAnalysis + "]",
					"allowMainTypeTravel", "[" + content.allowMainTypeTravel + "]",
					"allowAttributeTravel", "[" + content.allowAttributeTravel + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackagePreviewUpdateStep] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackagePreviewUpdateStepResponse();
			// Stays null unless both the service call and the binary conversion succeed.
			oContent.htmlReport = null;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackagePreviewUpdateStep] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackagePreviewUpdateStep" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var oXmlContentArray = Convert_ToCore_Binary(content.xmlContent);
					var bUseAnalysis = Convert_ToCore_Boolean(content.useAnalysis);
					var bAllowMainTypeTravel = Convert_ToCore_Boolean(content.allowMainTypeTravel);
					var bAllowAttributeTravel = Convert_ToCore_Boolean(content.allowAttributeTravel);
					// Filled by the service's out parameter and then converted to the web binary
					// form.
					byte[] oHtmlReportBinary;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackagePreviewUpdateStep(oXmlContentArray, bUseAnalysis, bAllowMainTypeTravel, bAllowAttributeTravel, out oHtmlReportBinary);
					// The response log below handles a null or a filled htmlReport alike,
					// reporting the length only.
					oContent.htmlReport = Convert_ToWS_Binary(oHtmlReportBinary);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackagePreviewUpdateStep", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response,
				"htmlReport", "<Array, " + (oContent.htmlReport == null ? "null" : "Length=" + oContent.htmlReport.Length) + ">");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Takes the same inputs as packagePreviewUpdateStep but returns the report as an array of
		/// report lines in report instead of HTML bytes.
		/// </summary>
		[HttpPost]
		[Route(@"api/packagePreviewUpdateStepEx")]
		public PackagePreviewUpdateStepExResponse packagePreviewUpdateStepEx([FromBody] PackagePreviewUpdateStepExRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackagePreviewUpdateStepEx");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">",
					"useAnalysis", "[" + content.useAnalysis + "]",
					"allowMainTypeTravel", "[" + content.allowMainTypeTravel + "]",
					"allowAttributeTravel", "[" + content.allowAttributeTravel + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackagePreviewUpdateStepEx] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackagePreviewUpdateStepExResponse();
			// Preset to null so a failed call leaves report empty and the response log reads
			// "<Array, null>".
			oContent.report = null;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackagePreviewUpdateStepEx] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackagePreviewUpdateStepEx" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var oXmlContentArray = Convert_ToCore_Binary(content.xmlContent);
					var bUseAnalysis = Convert_ToCore_Boolean(content.useAnalysis);
					var bAllowMainTypeTravel = Convert_ToCore_Boolean(content.allowMainTypeTravel);
					var bAllowAttributeTravel = Convert_ToCore_Boolean(content.allowAttributeTravel);
					// Core report-line type from the service namespace; the converter after the
					// call maps it to the web array the response carries.
					RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[] oReportLineInfoArray;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackagePreviewUpdateStepEx(oXmlContentArray, bUseAnalysis, bAllowMainTypeTravel, bAllowAttributeTravel, out oReportLineInfoArray);
					// Conversion runs inside the try block, so if it throws, the report stays null
					// and a failed result is returned.
					oContent.report = Convert_ToWS_Array_ModelUpdateReportLineInfo(oReportLineInfoArray);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackagePreviewUpdateStepEx", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response,
				"report", "<Array, " + (oContent.report == null ? "null" : "Length=" + oContent.report.Length) + ">");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Same inputs as packagePreviewUpdateStep but calls PackagePreviewXml; the output is again
		/// report bytes in htmlReport.
		/// </summary>
		[HttpPost]
		[Route(@"api/packagePreviewXml")]
		public PackagePreviewXmlResponse packagePreviewXml([FromBody] PackagePreviewXmlRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackagePreviewXml");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">",
					"useAnalysis", "[" + content.useAnalysis + "]",
					"allowMainTypeTravel", "[" + content.allowMainTypeTravel + "]",
					"allowAttributeTravel", "[" + content.allowAttributeTravel + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackagePreviewXml] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackagePreviewXmlResponse();
			// Preset to null so a failure response carries no report bytes.
			oContent.htmlReport = null;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackagePreviewXml] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackagePreviewXml" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var oXmlContentArray = Convert_ToCore_Binary(content.xmlContent);
					var bUseAnalysis = Convert_ToCore_Boolean(content.useAnalysis);
					var bAllowMainTypeTravel = Convert_ToCore_Boolean(content.allowMainTypeTravel);
					var bAllowAttributeTravel = Convert_ToCore_Boolean(content.allowAttributeTravel);
					// Filled by the out parameter of PackagePreviewXml.
					byte[] oHtmlReportBinary;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackagePreviewXml(oXmlContentArray, bUseAnalysis, bAllowMainTypeTravel, bAllowAttributeTravel, out oHtmlReportBinary);
					// Only after this conversion succeeds is the passed result created below.
					oContent.htmlReport = Convert_ToWS_Binary(oHtmlReportBinary);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackagePreviewXml", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response,
				"htmlReport", "<Array, " + (oContent.htmlReport == null ? "null" : "Length=" + oContent.htmlReport.Length) + ">");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Report-line counterpart of packagePreviewXml: identical inputs, with the result returned
		/// as an array in report instead of HTML bytes.
		/// </summary>
		[HttpPost]
		[Route(@"api/packagePreviewXmlEx")]
		public PackagePreviewXmlExResponse packagePreviewXmlEx([FromBody] PackagePreviewXmlExRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackagePreviewXmlEx");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">",
					"useAnalysis", "[" + content.useAnalysis + "]",
					"allowMainTypeTravel", "[" + content.allowMainTypeTravel + "]",
					"allowAttributeTravel", "[" + content.allowAttributeTravel + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackagePreviewXmlEx] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackagePreviewXmlExResponse();
			// Preset to null so a failed call logs "<Array, null>" in the response log.
			oContent.report = null;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackagePreviewXmlEx] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackagePreviewXmlEx" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var oXmlContentArray = Convert_ToCore_Binary(content.xmlContent);
					var bUseAnalysis = Convert_ToCore_Boolean(content.useAnalysis);
					var bAllowMainTypeTravel = Convert_ToCore_Boolean(content.allowMainTypeTravel);
					var bAllowAttributeTravel = Convert_ToCore_Boolean(content.allowAttributeTravel);
					// Filled by the out parameter of PackagePreviewXmlEx and then mapped to the
					// web array.
					RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[] oReportLineInfoArray;
					// Service control ==> Service invocation and output parameters
					iceNetService.PackagePreviewXmlEx(oXmlContentArray, bUseAnalysis, bAllowMainTypeTravel, bAllowAttributeTravel, out oReportLineInfoArray);
					oContent.report = Convert_ToWS_Array_ModelUpdateReportLineInfo(oReportLineInfoArray);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackagePreviewXmlEx", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response,
				"report", "<Array, " + (oContent.report == null ? "null" : "Length=" + oContent.report.Length) + ">");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Removes the dependency between package id and package toPackageId; the response carries
		/// only serviceResult.
		/// </summary>
		[HttpPost]
		[Route(@"api/packageRemoveDependency")]
		public PackageRemoveDependencyResponse packageRemoveDependency([FromBody] PackageRemoveDependencyRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackageRemoveDependency");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"toPackageId", "[" + content.toPackageId + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackageRemoveDependency] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackageRemoveDependencyResponse();
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackageRemoveDependency] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageRemoveDependency" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sId = Convert_ToCore_String(content.id);
					// id and toPackageId reach PackageRemoveDependency in that order; swapping the
					// two request fields would name a different pair of packages.
					var stoPackageId = Convert_ToCore_String(content.toPackageId);
					// Service control ==> Service invocation and output parameters
					iceNetService.PackageRemoveDependency(sId, stoPackageId);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackageRemoveDependency", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response);
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Updates a package from a PackageInfo object; unlike the other actions, it runs
		/// CheckRequiredInputParameter on its object input before converting it.
		/// </summary>
		[HttpPost]
		[Route(@"api/packageUpdate")]
		public PackageUpdateResponse packageUpdate([FromBody] PackageUpdateRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PackageUpdate");
			if (content != null)
			{
				// The PackageInfo object is not dumped; only its presence is logged, as
				// "<PackageInfo>" or "<PackageInfo, null>".
				LogMethodParams(MethodParametersType.Request,
					"packageInfo", "<PackageInfo" + (content.packageInfo == null ? ", null" : "") + ">");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PackageUpdate] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PackageUpdateResponse();
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PackageUpdate] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PackageUpdate" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					CheckRequiredInputParameter("sPackageInfo", content.packageInfo, false);
					var oPackageInfo = Convert_ToCore_PackageInfo(content.packageInfo);
					// Service control ==> Service invocation and output parameters
					iceNetService.PackageUpdate(oPackageInfo);
					// Reached only when the check, the conversion and PackageUpdate all returned
					// without throwing.
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PackageUpdate", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response);
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Sends party id, the new password and the noPassword flag to PartyChangePwd; returns only
		/// serviceResult.
		/// </summary>
		[HttpPost]
		[Route(@"api/partyChangePwd")]
		public PartyChangePwdResponse partyChangePwd([FromBody] PartyChangePwdRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PartyChangePwd");
			if (content != null)
			{
				// The password value is not logged; a fixed mask is written whatever its length,
				// even when the password is null.
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]",
					"password", "<*******>",
					"noPassword", "[" + content.noPassword + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PartyChangePwd] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PartyChangePwdResponse();
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PartyChangePwd] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PartyChangePwd" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sId = Convert_ToCore_String(content.id);
					// The password is converted like any other string and passed with noPassword;
					// this action does not check the two against each other.
					var sPassword = Convert_ToCore_String(content.password);
					var bNoPassword = Convert_ToCore_Boolean(content.noPassword);
					// Service control ==> Service invocation and output parameters
					iceNetService.PartyChangePwd(sId, sPassword, bNoPassword);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PartyChangePwd", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response);
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Creates a party from seven request values and returns the new id, which stays null when
		/// the call fails.
		/// </summary>
		[HttpPost]
		[Route(@"api/partyCreate")]
		public PartyCreateResponse partyCreate([FromBody] PartyCreateRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PartyCreate");
			if (content != null)
			{
				// As in partyChangePwd, the password is masked, while the other six values,
				// including externalId and isInactive, are logged as sent.
				LogMethodParams(MethodParametersType.Request,
					"name", "[" + content.name + "]",
					"partyType", "[" + content.partyType + "]",
					"description", "[" + content.description + "]",
					"password", "<*******>",
					"noPassword", "[" + content.noPassword + "]",
					"externalId", "[" + content.externalId + "]",
					"isInactive", "[" + content.isInactive + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PartyCreate] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PartyCreateResponse();
			oContent.id = null;
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PartyCreate] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PartyCreate" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sName = Convert_ToCore_String(content.name);
					// partyType is the only input here with its own converter; every other value
					// goes through the string or boolean conversions.
					var oPartyType = Convert_ToCore_PartyType(content.partyType);
					var sDescription = Convert_ToCore_String(content.description);
					var sPassword = Convert_ToCore_String(content.password);
					var bNoPassword = Convert_ToCore_Boolean(content.noPassword);
					var sExternalId = Convert_ToCore_String(content.externalId);
					var bIsInactive = Convert_ToCore_Boolean(content.isInactive);
					// The request has no id field, so the out value from PartyCreate is the only
					// source of the returned id.
					string sId;
					// Service control ==> Service invocation and output parameters
					iceNetService.PartyCreate(sName, oPartyType, sDescription, sPassword, bNoPassword, sExternalId, bIsInactive, out sId);
					oContent.id = Convert_ToWS_String(sId);
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PartyCreate", ex);
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			// The id is logged in plain text; after a failure the preset null concatenates as an
			// empty string, giving "[]".
			this.LogMethodParams(MethodParametersType.Response,
				"id", "[" + oContent.id + "]");
			oContent.serviceResult = sResult;
			return oContent;
		}

		/// <summary>
		/// Deletes the party named by id; the response carries only serviceResult.
		/// </summary>
		[HttpPost]
		[Route(@"api/partyDelete")]
		public PartyDeleteResponse partyDelete([FromBody] PartyDeleteRequest content)
		{
			// method execution logging
			this.LogMethodHeader("PartyDelete");
			if (content != null)
			{
				LogMethodParams(MethodParametersType.Request,
					"id", "[" + content.id + "]");
			}
			else
			{
				this.LogMessage("ERROR: Request parameters for method [PartyDelete] could not be retrieved.");
			}
			ServiceResult sResult = null;
			var oContent = new PartyDeleteResponse();
			try
			{
				if (content == null)
				{
					throw new IceNetServiceException(
						"Request parameters for method [PartyDelete] could not be retrieved.",
						IceNetExceptionCode.CommonParameterValueIsNull, new string[] { "PartyDelete" });
				}
				else
				{
					this.AuthenticateUserAndUpdateTicket();
					var iceNetService = ServiceFactory.CreateService<StudioService>();
					this.RegisterProviders(iceNetService);
					// Input parameters and result declaration
					var sId = Convert_ToCore_String(content.id);
					// Service control ==> Service invocation and output parameters
					iceNetService.PartyDelete(sId);
					// Reached only if PartyDelete returned without throwing.
					sResult = ServiceResultBuilder.CreateServiceResultPassed();
				}
			}
			catch (Exception ex)
			{
				LogException("PartyDelete", ex);
				// As in every action here, the failure is logged under the method name and
				// returned in serviceResult while the action itself still returns the response
				// object.
				sResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
			}
			LogServiceResult(sResult);
			this.LogMethodParams(MethodParametersType.Response);
			oContent.serviceResult = sResult;
			return oContent;
		}
	}
}
