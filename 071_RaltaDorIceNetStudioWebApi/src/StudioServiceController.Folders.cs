 using System;
 using System.Collections.Generic;
 using System.Linq;
 using System.Net;
 using System.Web;
 using System.Web.Http;
 using RaltaDor.IceNet.Domain;
 using RaltaDor.IceNet.Web.Rest;
 using RaltaDor.IceNet.Sdk.Service;
 using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Api
{

public partial class StudioServiceController : IceNetApiController
{
	#region methods

	/// <summary>
	/// Returns information about the folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetKeyList, FolderGetObjects, FolderGetSomeObjects<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
	[HttpPost]
	[Route("api/folderGetInfo")]
	public FolderGetInfoResponse folderGetInfo([FromBody] FolderGetInfoRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetInfo");
		
		// Request logging happens outside the try, so the parameters are recorded even when
		// authentication or the core call fails afterwards.
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetInfo] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetInfoResponse();

		// This is preset to null so that any failure before the conversion returns a null
		// folderInfo. The response log below then reports ", null".
		response.folderInfo = null;

		try
		{
			if (content == null)
			{
				// A missing body is thrown here rather than returned early, so it goes through the
				// same catch and becomes a failed ServiceResult with code 1601. The caller then
				// always gets a response object instead of an unhandled exception.
				throw new IceNetServiceException("Request parameters for method [FolderGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetInfo");
			}

			// The ticket is checked before the core service is created, so an invalid session does
			// no core work. Its exception is caught below and returned as a failed result, like
			// any other error.
			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			// Providers must be registered on each new service instance before any core call. The
			// instance is created per request and not reused, so skipping this step leaves the
			// call without them.
			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx _folderInfo;
			_folderInfo = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);

			coreService.FolderGetInfo(_id, out _folderInfo);

			response.folderInfo = Convert_ToWS_FolderInfoEx(_folderInfo);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetInfo",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// Only the type name and whether it is null are logged, never the folder contents.
		LogMethodParams(MethodParametersType.Response
			, "folderInfo", "<" + nameof(FolderInfoEx) + (response.folderInfo == null ? ", null" : "") + ">");
		// The result is attached last, after logging, and the response is returned on both the
		// success and the failure path.
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Returns information about the folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetInfo, FolderGetKeyList, FolderGetObjects, FolderGetSomeObjects<br />
	/// 
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
	[HttpPost]
	[Route("api/folderGetInfoByKey")]
	public FolderGetInfoByKeyResponse folderGetInfoByKey([FromBody] FolderGetInfoByKeyRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetInfoByKey");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "key", "[" + content.key + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetInfoByKey] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetInfoByKeyResponse();

		// This is preset to null so a failed lookup returns no folderInfo rather than a partial
		// one.
		response.folderInfo = null;

		try
		{
			if (content == null)
			{
				// The same 1601 code as the other endpoints is used for a body that could not be
				// bound, so clients can treat it uniformly.
				throw new IceNetServiceException("Request parameters for method [FolderGetInfoByKey] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetInfoByKey");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _key = Convert_ToCore_String(content.key);

            RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx _folderInfo;
			_folderInfo = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);

			coreService.FolderGetInfoByKey(_key, out _folderInfo);

			response.folderInfo = Convert_ToWS_FolderInfoEx(_folderInfo);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetInfoByKey",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// Only null or non-null is logged for the returned folder.
		LogMethodParams(MethodParametersType.Response
			, "folderInfo", "<" + nameof(FolderInfoEx) + (response.folderInfo == null ? ", null" : "") + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Get all keys of the folders within this folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetInfo, FolderGetObjects, FolderGetSomeObjects<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder id</param>
	[HttpPost]
	[Route("api/folderGetKeyList")]
	public FolderGetKeyListResponse folderGetKeyList([FromBody] FolderGetKeyListRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetKeyList");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetKeyList] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetKeyListResponse();

		// This stays null on failure, and the response log then prints "null" instead of a length.
		response.keyList = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderGetKeyList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetKeyList");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            string[] _keyList;
			_keyList = null;

			// The key list comes back through an out parameter. It is converted only after the
			// call returns without throwing.
			coreService.FolderGetKeyList(_id, out _keyList);

			response.keyList = Convert_ToWS_Array_String(_keyList);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetKeyList",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// Only the array length is logged, for example "<Array, Length=3>" for three keys, so the
		// key values themselves stay out of the log.
		LogMethodParams(MethodParametersType.Response
			, "keyList", "<Array, " + (response.keyList == null ? "null" : "Length=" + response.keyList.Length) + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Get all objects in the folders by keypattern.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetKeyList, FolderGetObjects, FolderGetSomeObjects<br />
	/// 
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
	[HttpPost]
	[Route("api/folderGetListByKeyPattern")]
	public FolderGetListByKeyPatternResponse folderGetListByKeyPattern([FromBody] FolderGetListByKeyPatternRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetListByKeyPattern");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "keyPattern", "[" + content.keyPattern + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetListByKeyPattern] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetListByKeyPatternResponse();

		// This stays null on any failure, including a bad pattern that throws in the core service.
		response.folderInfoList = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderGetListByKeyPattern] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetListByKeyPattern");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _keyPattern = Convert_ToCore_String(content.keyPattern);

            RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] _folderInfoList;
			_folderInfoList = null;

			// The pattern string is passed through unchanged. How it is matched is decided by the
			// core service.
			coreService.FolderGetListByKeyPattern(_keyPattern, out _folderInfoList);

			response.folderInfoList = Convert_ToWS_Array_FolderInfoEx(_folderInfoList);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetListByKeyPattern",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// Only the count of matching folders is logged.
		LogMethodParams(MethodParametersType.Response
			, "folderInfoList", "<Array, " + (response.folderInfoList == null ? "null" : "Length=" + response.folderInfoList.Length) + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Get all objects in the folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetInfo, FolderGetKeyList, FolderGetSomeObjects<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder id</param>
	[HttpPost]
	[Route("api/folderGetObjects")]
	public FolderGetObjectsResponse folderGetObjects([FromBody] FolderGetObjectsRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetObjects");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetObjects] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetObjectsResponse();

		// This stays null on failure, which lets callers tell a failed call from an empty folder
		// only through serviceResult.
		response.objectList = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderGetObjects] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetObjects");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] _objectList;
			_objectList = null;

			coreService.FolderGetObjects(_id, out _objectList);

			response.objectList = Convert_ToWS_Array_ObjectInfoEx(_objectList);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetObjects",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			, "objectList", "<Array, " + (response.objectList == null ? "null" : "Length=" + response.objectList.Length) + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Get all objects in the folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderView, IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> true<br />
	/// <b>Related methods:</b> FolderGetInfo, FolderGetKeyList, FolderGetObjects<br />
	/// 
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder id</param>
    /// <param name="maxCount">The maximum number of objects to return.</param>
	[HttpPost]
	[Route("api/folderGetSomeObjects")]
	public FolderGetSomeObjectsResponse folderGetSomeObjects([FromBody] FolderGetSomeObjectsRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderGetSomeObjects");
		
		if (content != null)
		{
			// Both the id and the requested maxCount are logged so that truncated results can be
			// traced back to the limit that was asked for.
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]", "maxCount", "[" + content.maxCount + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderGetSomeObjects] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderGetSomeObjectsResponse();

		response.objectList = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderGetSomeObjects] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderGetSomeObjects");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            // maxCount is converted to Int32 here, and its limits are enforced by the core service
            // rather than by this endpoint.
            int _maxCount = Convert_ToCore_Int32(content.maxCount);

            RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] _objectList;
			_objectList = null;

			coreService.FolderGetSomeObjects(_id, _maxCount, out _objectList);

			response.objectList = Convert_ToWS_Array_ObjectInfoEx(_objectList);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderGetSomeObjects",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			, "objectList", "<Array, " + (response.objectList == null ? "null" : "Length=" + response.objectList.Length) + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Imports objects from a RaltaDor data xml to the specified folder.<br />
	/// Values that default to null in a data XML file will be ignored. All other values (represented by e.g. &lt;value&gt;&lt;./&gt;&lt;/value&gt; or &lt;value&gt;&lt;s&gt;&lt;/s&gt;&lt;/value&gt;) will clear existing values of new/updated objects.If you want to export objects with their actual UUIDs, use the xml-file attribute 'keysIncluded' = 'true'.<br />
	/// Use the importUuids2Uuids dictionary to migrate predefined definitions and objects. If ObjectDef uuid "a807c038..." already exists on server side, you can add the n-to-1 mappings from all import versions of that ObjectDef to "a807c038...".<br />
	/// Example XML file with ObjectDef "Order" and ObjectDef "Customer" (where "Order" has a relationship to "Customer"):<br />
	/// &lt;dataExport exportDate="2024-05-02T10:37:22 +0200" filterData="()" toolVersion="51.154.1"&gt;<br />
	/// &lt;dataDef uuid="orderUuid" key="Bestellung" versionStart="32.1.2"&gt;<br />
	/// ...<br />
	/// &lt;/dataDef&gt;<br />
	/// &lt;dataDef uuid="customerUuid" key="Kunde" versionStart="32.1.1"&gt;<br />
	/// ...<br />
	/// &lt;/dataDef&gt;<br />
	/// &lt;dataObj uuid="orderUuid15835" dataDefUuid="orderUuid" key="..."&gt;<br />
	/// ...<br />
	/// &lt;dataDefUuid&gt;orderUuid&lt;/dataDefUuid&gt;<br />
	/// &lt;customerUuid&gt;customerUuid87654&lt;/customerUuid&gt;<br />
	/// &lt;/dataObj&gt;<br />
	/// &lt;dataObj uuid="customerUuid87654" dataDefUuid="customerUuid" key="..."&gt;<br />
	/// ...<br />
	/// &lt;/dataObj&gt;<br />
	/// &lt;/dataExport&gt;<br />
	/// In case "Order" and "Customer" exist on server side in other versions, you have to map each uuid path entry independently (e.g. "orderUuid, orderUuid32_1_2 -> orderUuid" AND "customerUuid, customerUuid32_1_1 -> customerUuid").<br />
	/// No server side updates will be done without running importUuids2Uuids mappings. Never try to import without running this method in advance to make sure all content falls into existing repository folders. Else, the automatically generated repository folders will show up on the application's top level and remain for disturbing future analysis!<br />
	/// During explicit import to predefined mpp, it's strongly recommended to manually create preliminary folders for imported objects which have no corresponding declaration of a necessary parent type within 'Relationship Selector' or 'Parent Selector'.The parent taxonomy structure of the mpp is recommended to be migrated in advance.
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Related methods:</b> FolderImportDataXmlContentPartContinue, FolderImportDataXmlContentPartFinish, FolderImportDataXmlContentPartStart<p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder id where the imported objects will be located.</param>
    /// <param name="vaultName">The name of the vault to be used to import the objects.</param>
    /// <param name="keysIncluded">If true, all keys from the xml file are used for import. Else, new keys are automatically generated.</param>
    /// <param name="xmlContent">The data xml as byte array using UTF-8 encoding.</param>
    /// <param name="importUuids2Uuids">If explicit object uuids are used, it's recommended to synchronize vault mpp upfront.</param>
	[HttpPost]
	[Route("api/folderImportDataXml")]
	public FolderImportDataXmlResponse folderImportDataXml([FromBody] FolderImportDataXmlRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderImportDataXml");
		
		if (content != null)
		{
			// The XML payload and the uuid mapping are logged only as counts, so the imported data
			// does not reach the log. The mapping's count is read through Length on the request's
			// dictionary type.
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]", "vaultName", "[" + content.vaultName + "]", "keysIncluded", "[" + content.keysIncluded + "]", "xmlContent", "<Array, " + (content.xmlContent == null ? "null" : "Length=" + content.xmlContent.Length) + ">", "importUuids2Uuids", "<Dictionary, " + (content.importUuids2Uuids == null ? "null" : "Length=" + content.importUuids2Uuids.Length) + ">");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderImportDataXml] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderImportDataXmlResponse();

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderImportDataXml] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderImportDataXml");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            string _vaultName = Convert_ToCore_String(content.vaultName);

            bool _keysIncluded = Convert_ToCore_Boolean(content.keysIncluded);

            // These are the raw bytes, which the method's documentation describes as UTF-8 XML. No
            // parsing or encoding check happens in this endpoint.
            byte[] _xmlContent = Convert_ToCore_Binary(content.xmlContent);

            // The mapping is many-to-one: several import uuids may point to one existing server
            // uuid. Per the method's documentation, each uuid path entry needs its own mapping.
            Dictionary<string, string> _importUuids2Uuids = Convert_ToCore_Dictionary_String_String(content.importUuids2Uuids);

            // This is a single-shot import. Large payloads go through the Start, Continue and
            // Finish methods instead, which take the same id, vaultName, keysIncluded and mapping
            // parameters, split across the calls.
            coreService.FolderImportDataXml(_id, _vaultName, _keysIncluded, _xmlContent, _importUuids2Uuids);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderImportDataXml",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// The import returns no data, so the response log carries no parameters.
		LogMethodParams(MethodParametersType.Response
			);
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Continues a multipart content upload and transfers one block of data. Possible exceptions are: ErrorConstants.ERROR_UPLOAD_IN_PROGRESS_NO, ErrorMessages.ERROR_UPLOAD_IN_PROGRESS_MSG<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Related methods:</b> FolderImportDataXmlContentPartFinish, FolderImportDataXmlContentPartStart, FolderImportDataXml<p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder ID where the objects will be imported.</param>
    /// <param name="uploadId">The upload id as provided by FolderImportDataXmlContentPartStart.</param>
    /// <param name="sequenceNumber">A sequence number starting with 1. The sequence number needs to be continuously increasing with each part.</param>
    /// <param name="content">The content part to me imported as UTF-8 encoded bytes.</param>
	[HttpPost]
	[Route("api/folderImportDataXmlContentPartContinue")]
	public FolderImportDataXmlContentPartContinueResponse folderImportDataXmlContentPartContinue([FromBody] FolderImportDataXmlContentPartContinueRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderImportDataXmlContentPartContinue");
		
		if (content != null)
		{
			// Each part is logged only by its byte length, together with uploadId and
			// sequenceNumber, so the order of uploaded parts can be reconstructed from the log.
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]", "uploadId", "[" + content.uploadId + "]", "sequenceNumber", "[" + content.sequenceNumber + "]", "content", "<Array, " + (content.content == null ? "null" : "Length=" + content.content.Length) + ">");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderImportDataXmlContentPartContinue] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderImportDataXmlContentPartContinueResponse();

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderImportDataXmlContentPartContinue] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderImportDataXmlContentPartContinue");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            string _uploadId = Convert_ToCore_String(content.uploadId);

            // Per the method's documentation, sequence numbers start at 1 and increase with each
            // part. For example, three parts are sent as 1, 2 and 3.
            int _sequenceNumber = Convert_ToCore_Int32(content.sequenceNumber);

            byte[] _content = Convert_ToCore_Binary(content.content);

            // The part is handed to the core service as is. Ordering and the in-progress checks
            // named in the summary happen there.
            coreService.FolderImportDataXmlContentPartContinue(_id, _uploadId, _sequenceNumber, _content);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderImportDataXmlContentPartContinue",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			);
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Finishes a previously started multipart content upload.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Related methods:</b> FolderImportDataXmlContentPartContinue, FolderImportDataXmlContentPartStart, FolderImportDataXml<p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder ID where the objects will be imported.</param>
    /// <param name="vaultName">The vault name that will be used for importing the objects.</param>
    /// <param name="keysIncluded">Defines if the import will be done with the keys defined within the xml content.</param>
    /// <param name="uploadId">The upload id as provided by FolderImportDataXmlContentPartStart.</param>
    /// <param name="numberOfParts">The number of parts that have been uploaded. Needs to correspond to the highest sequence number used within the calls for FolderImportDataXmlContentPartContinue.</param>
    /// <param name="importUuids2Uuids">If explicit object uuids are used, it's recommended to synchronize vault mpp upfront.</param>
	[HttpPost]
	[Route("api/folderImportDataXmlContentPartFinish")]
	public FolderImportDataXmlContentPartFinishResponse folderImportDataXmlContentPartFinish([FromBody] FolderImportDataXmlContentPartFinishRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderImportDataXmlContentPartFinish");
		
		if (content != null)
		{
			// The uploadId is logged so that Finish can be matched to its Start and Continue
			// calls.
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]", "vaultName", "[" + content.vaultName + "]", "keysIncluded", "[" + content.keysIncluded + "]", "uploadId", "[" + content.uploadId + "]", "numberOfParts", "[" + content.numberOfParts + "]", "importUuids2Uuids", "<Dictionary, " + (content.importUuids2Uuids == null ? "null" : "Length=" + content.importUuids2Uuids.Length) + ">");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderImportDataXmlContentPartFinish] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderImportDataXmlContentPartFinishResponse();

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderImportDataXmlContentPartFinish] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderImportDataXmlContentPartFinish");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            string _vaultName = Convert_ToCore_String(content.vaultName);

            bool _keysIncluded = Convert_ToCore_Boolean(content.keysIncluded);

            string _uploadId = Convert_ToCore_String(content.uploadId);

            // Per the documentation, numberOfParts must equal the highest sequence number sent
            // through Continue. Three parts numbered 1 to 3 give a numberOfParts of 3.
            int _numberOfParts = Convert_ToCore_Int32(content.numberOfParts);

            // The uuid mapping is passed only at Finish, since the parts carry raw bytes only.
            Dictionary<string, string> _importUuids2Uuids = Convert_ToCore_Dictionary_String_String(content.importUuids2Uuids);

            // Finish carries the import settings (vault, keysIncluded, mapping), while Start takes
            // only the folder id.
            coreService.FolderImportDataXmlContentPartFinish(_id, _vaultName, _keysIncluded, _uploadId, _numberOfParts, _importUuids2Uuids);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderImportDataXmlContentPartFinish",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			);
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Starts a multipart content upload.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Related methods:</b> FolderImportDataXmlContentPartContinue, FolderImportDataXmlContentPartFinish, FolderImportDataXml<p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder ID  where the data should be stored.</param>
	[HttpPost]
	[Route("api/folderImportDataXmlContentPartStart")]
	public FolderImportDataXmlContentPartStartResponse folderImportDataXmlContentPartStart([FromBody] FolderImportDataXmlContentPartStartRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderImportDataXmlContentPartStart");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderImportDataXmlContentPartStart] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderImportDataXmlContentPartStartResponse();

		// This stays null on failure, so a client must check serviceResult before using the id in
		// Continue or Finish.
		response.uploadId = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderImportDataXmlContentPartStart] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderImportDataXmlContentPartStart");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            string _uploadId;
			_uploadId = null;

			// The upload id is generated by the core service. This endpoint does not create it or
			// validate it.
			coreService.FolderImportDataXmlContentPartStart(_id, out _uploadId);

			response.uploadId = Convert_ToWS_String(_uploadId);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderImportDataXmlContentPartStart",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// The upload id is logged in full, because it is the handle that links the later Continue
		// and Finish calls.
		LogMethodParams(MethodParametersType.Response
			, "uploadId", "[" + response.uploadId + "]");
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Moves a folder to another folder.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> false<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="id">The folder id</param>
    /// <param name="parentFolderId">The parent folder id.</param>
	[HttpPost]
	[Route("api/folderMoveTo")]
	public FolderMoveToResponse folderMoveTo([FromBody] FolderMoveToRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderMoveTo");
		
		if (content != null)
		{
			LogMethodParams(MethodParametersType.Request
				, "id", "[" + content.id + "]", "parentFolderId", "[" + content.parentFolderId + "]");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderMoveTo] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderMoveToResponse();

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderMoveTo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderMoveTo");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string _id = Convert_ToCore_String(content.id);

            // Both ids are passed to the core service unchecked. Whether a move into its own
            // subtree is allowed is decided there.
            string _parentFolderId = Convert_ToCore_String(content.parentFolderId);

            coreService.FolderMoveTo(_id, _parentFolderId);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderMoveTo",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			);
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Updates the properties of an existing folder. The revision number must be set correctly.<br />
	/// 
	/// <br />
	/// <b>Claims:</b> IceNetClaimsGenerated.Studio.FolderEdit<br />
	/// <b>Concurrent usage:</b> false<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have one of the claims specified above. If you do not have one of them, you will receive a System.UnauthorizedAccessException exception.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
	[HttpPost]
	[Route("api/folderUpdate")]
	public FolderUpdateResponse folderUpdate([FromBody] FolderUpdateRequest content)
	{
		// Log execution information
		LogMethodHeader("FolderUpdate");
		
		if (content != null)
		{
			// Only whether folderInfo is present is logged, not its properties.
			LogMethodParams(MethodParametersType.Request
				, "folderInfo", "<" + nameof(FolderInfoEx) + (content.folderInfo == null ? ", null" : "") + ">");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [FolderUpdate] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new FolderUpdateResponse();

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [FolderUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "FolderUpdate");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			// The client's folderInfo, including its revision number, is converted and passed on.
			// According to the summary, the revision must match for the update to succeed.
			RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx _folderInfo = Convert_ToCore_FolderInfoEx(content.folderInfo);

			coreService.FolderUpdate(_folderInfo);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("FolderUpdate",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		LogMethodParams(MethodParametersType.Response
			);
		response.serviceResult = serviceResult;

		return response;
	}

	/// <summary>
	/// Returns relationships for an array of objects.<br />
	/// <p><b>Authentication:</b> A valid authentication ticket has to be provided with each method call. This ticket will be added to the response by the method - use this ticket for the next method call to keep the session alive.</p>
	/// <p><b>Authorization:</b> To invoke this method you need to have a valid authentication ticket.</p>
	/// <p><b>Exceptions:</b>The method returns an error via an exception if something went wrong. Errors are returned as <see cref="RaltaDor.IceNet.Sdk.Service.IceNetServiceException" />.</p>
	/// </summary>
    /// <param name="objectIdList">The objects ids for which to return the relationship infos.</param>
    /// <param name="relationshipIdList">The ids of the relationships for which to return the infos. relationshipIdsList is optional. If empty, all relationships matching the objectIdList will be returned.</param>
	[HttpPost]
	[Route("api/guiServiceGetRelationships")]
	public GuiServiceGetRelationshipsResponse guiServiceGetRelationships([FromBody] GuiServiceGetRelationshipsRequest content)
	{
		// Log execution information
		LogMethodHeader("GuiServiceGetRelationships");
		
		if (content != null)
		{
			// Both id lists are logged only by length.
			LogMethodParams(MethodParametersType.Request
				, "objectIdList", "<Array, " + (content.objectIdList == null ? "null" : "Length=" + content.objectIdList.Length) + ">", "relationshipIdList", "<Array, " + (content.relationshipIdList == null ? "null" : "Length=" + content.relationshipIdList.Length) + ">");
		}
		else
		{
			LogMessage("ERROR: Request parameters for method [GuiServiceGetRelationships] could not be retrieved.");
		}

		ServiceResult serviceResult = null;
		var response = new GuiServiceGetRelationshipsResponse();

		response.relationshipList = null;

		try
		{
			if (content == null)
			{
				throw new IceNetServiceException("Request parameters for method [GuiServiceGetRelationships] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "GuiServiceGetRelationships");
			}

			AuthenticateUserAndUpdateTicket();

			var coreService = ServiceFactory.CreateService<StudioService>();

			RegisterProviders(coreService);

			string[] _objectIdList = Convert_ToCore_Array_String(content.objectIdList);

            // Per the parameter documentation, an empty relationshipIdList returns all
            // relationships of the given objects.
            string[] _relationshipIdList = Convert_ToCore_Array_String(content.relationshipIdList);

            RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] _relationshipList;
			_relationshipList = null;

			// This endpoint is documented as needing only a valid ticket, not a specific claim,
			// unlike the folder methods.
			coreService.GuiServiceGetRelationships(_objectIdList, _relationshipIdList, out _relationshipList);

			response.relationshipList = Convert_ToWS_Array_RelationshipInfo(_relationshipList);

			serviceResult = ServiceResultBuilder.CreateServiceResultPassed();

		}
		catch (Exception ex)
		{
			// Log execution exceptions
			LogException("GuiServiceGetRelationships",  ex);
			serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
		}

		// Log execution results
		LogServiceResult(serviceResult);
		// Only the number of relationships returned is logged.
		LogMethodParams(MethodParametersType.Response
			, "relationshipList", "<Array, " + (response.relationshipList == null ? "null" : "Length=" + response.relationshipList.Length) + ">");
		response.serviceResult = serviceResult;

		return response;
	}

	#endregion

}

}
