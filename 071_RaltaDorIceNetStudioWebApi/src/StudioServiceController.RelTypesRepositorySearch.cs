/*
 * Exposes StudioService operations as HTTP POST endpoints, one method per operation, and every
 * method follows the same sequence. It logs a header and the request fields, or an error line when
 * the body could not be bound, and builds an empty response. Inside a try it rejects a null body,
 * authenticates the caller and updates the ticket, creates a fresh StudioService, registers
 * providers on it, converts the web request types to core types, calls the service and converts
 * any out values back. Exceptions raised in the try are caught and become a failed ServiceResult,
 * so callers learn about errors from the response's serviceResult field.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Web.Rest;
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.Api
{
	public partial class StudioServiceController : IceNetApiController 
	{
		// RelTypeRemoveObjType
		[HttpPost]
		[Route("api/relTypeRemoveObjType")]
		public RelTypeRemoveObjTypeResponse relTypeRemoveObjType( [FromBody] RelTypeRemoveObjTypeRequest content )
		{
			// Logging runs before the null check so that a request whose body did not bind still
			// leaves a trace; the null branch only logs here, and the throw inside the try turns
			// it into a failed result.
			LogMethodHeader("RelTypeRemoveObjType");
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "objTypeId", $"[{content.objTypeId}]", "direction", $"[{content.direction.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [RelTypeRemoveObjType] could not be retrieved." );

			// result starts null, and each path that reaches the logging below has assigned it:
			// the passed result at the end of the try, or the failed result in the catch.
			ServiceResult 						result 		= null;
			RelTypeRemoveObjTypeResponse 		response 	= new RelTypeRemoveObjTypeResponse();

			try
			{
				// The null check is repeated inside the try so that a missing body produces a
				// ServiceResult with CommonParameterValueIsNull, not a NullReferenceException when
				// the content fields are read further down.
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RelTypeRemoveObjType] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelTypeRemoveObjType" );

				// Authentication comes before the service is created, so an authentication failure
				// skips all service work and goes straight to the catch.
				AuthenticateUserAndUpdateTicket();

				// A new StudioService is obtained from the factory for each request, and it gets
				// its providers attached before any operation is invoked on it.
				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// Each request field goes through a Convert_ToCore_* helper. Direction here is the
				// domain enum, which is a separate type from the request's direction field.
				string 		id 			= Convert_ToCore_String( content.id );
				string 		objTypeId 	= Convert_ToCore_String( content.objTypeId );
				RaltaDor.IceNet.Domain.Development.Service.Direction 	direction 	= Convert_ToCore_Direction( content.direction );

				// The operation returns nothing, so success is signalled only by reaching the next
				// line without an exception.
				service.RelTypeRemoveObjType( id, objTypeId, direction );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				// Every exception type lands here, including the IceNetServiceException thrown for
				// a null body. It is logged under the operation name and then wrapped into the
				// result rather than rethrown.
				LogException( "RelTypeRemoveObjType", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			// Result and response logging sit after the try/catch so both outcomes leave the same
			// trail; this operation has no output fields, so the response log carries no values.
			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			// The result is attached only after logging, and the response object is returned on
			// both the success and failure paths.
			response.serviceResult 	= result;
			return response;
		}
		
		
		// RelTypeSetAttrDefIndices
		[HttpPost]
		[Route("api/relTypeSetAttrDefIndices")]
		public RelTypeSetAttrDefIndicesResponse relTypeSetAttrDefIndices( [FromBody] RelTypeSetAttrDefIndicesRequest content )
		{
			LogMethodHeader("RelTypeSetAttrDefIndices");
			// Arrays are logged by length only, so a three-element array shows as "<Array,
			// Length=3>" and a missing one as "<Array, null>"; the elements themselves never reach
			// the log.
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "attrDefIds", "<Array, " + (content.attrDefIds == null ? "null" : "Length=" + content.attrDefIds.Length) + ">" );
			else
				LogMessage($"ERROR: Request parameters for method [RelTypeSetAttrDefIndices] could not be retrieved." );

			ServiceResult 						result 		= null;
			RelTypeSetAttrDefIndicesResponse 	response 	= new RelTypeSetAttrDefIndicesResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RelTypeSetAttrDefIndices] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelTypeSetAttrDefIndices" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string				id			= Convert_ToCore_String( content.id );
				// The ids are handed to the service in the order the client sent them, after
				// conversion.
				string[]			attrDefIds	= Convert_ToCore_Array_String( content.attrDefIds );

				service.RelTypeSetAttrDefIndices( id, attrDefIds );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RelTypeSetAttrDefIndices", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// RelTypeSetExtended
		[HttpPost]
		[Route("api/relTypeSetExtended")]
		public RelTypeSetExtendedResponse relTypeSetExtended( [FromBody] RelTypeSetExtendedRequest content )
		{
			LogMethodHeader("RelTypeSetExtended");
			// The flag is logged through ToString, so a true value appears as "[True]".
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "extended", $"[{content.extended.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [RelTypeSetExtended] could not be retrieved." );

			ServiceResult 						result 		= null;
			RelTypeSetExtendedResponse 			response 	= new RelTypeSetExtendedResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RelTypeSetExtended] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelTypeSetExtended" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string 		id 		= Convert_ToCore_String( content.id );
				// The request value passes through Convert_ToCore_Boolean before reaching the
				// service.
				bool 		extended 	= Convert_ToCore_Boolean( content.extended );

				service.RelTypeSetExtended( id, extended );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RelTypeSetExtended", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// RelTypeUpdate
		[HttpPost]
		[Route("api/relTypeUpdate")]
		public RelTypeUpdateResponse relTypeUpdate( [FromBody] RelTypeUpdateRequest content )
		{
			LogMethodHeader("RelTypeUpdate");
			// A structured argument is logged only as a marker, "<RelTypeInfo>" or "<RelTypeInfo,
			// null>". A null relTypeInfo is therefore visible in the log, but it is not rejected
			// here and still goes to the converter.
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "relTypeInfo", $"<RelTypeInfo{(content.relTypeInfo == null ? ", null" : "")}>" );
			else
				LogMessage($"ERROR: Request parameters for method [RelTypeUpdate] could not be retrieved." );

			ServiceResult 						result 		= null;
			RelTypeUpdateResponse 			response 	= new RelTypeUpdateResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RelTypeUpdate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelTypeUpdate" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// The whole info object is converted in one call and then passed to the service as
				// a single argument.
				RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo 		relTypeInfo 		= Convert_ToCore_RelTypeInfo( content.relTypeInfo );

				service.RelTypeUpdate( relTypeInfo );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RelTypeUpdate", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// RelTypeUpdateAttrDef
		[HttpPost]
		[Route("api/relTypeUpdateAttrDef")]
		public RelTypeUpdateAttrDefResponse relTypeUpdateAttrDef( [FromBody] RelTypeUpdateAttrDefRequest content )
		{
			LogMethodHeader("RelTypeUpdateAttrDef");
			// String fields are interpolated inside brackets, so both a null and an empty name log
			// as "[]". The log cannot tell the two cases apart.
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "id", $"[{content.id}]", "attrDefId", $"[{content.attrDefId}]", "attrDefName", $"[{content.attrDefName}]", "attrDefDisplayName", $"[{content.attrDefDisplayName}]", "attrDefDescription", $"[{content.attrDefDescription}]", "attrDefStorageType", $"[{content.attrDefStorageType.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [RelTypeUpdateAttrDef] could not be retrieved." );

			ServiceResult 						result 		= null;
			RelTypeUpdateAttrDefResponse 	response 	= new RelTypeUpdateAttrDefResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RelTypeUpdateAttrDef] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RelTypeUpdateAttrDef" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string 				id 					= Convert_ToCore_String( content.id );
				string 				attrDefId 			= Convert_ToCore_String( content.attrDefId );
				string 				attrDefName 		= Convert_ToCore_String( content.attrDefName );
				string 				attrDefDisplayName 	= Convert_ToCore_String( content.attrDefDisplayName );
				string 				attrDefDescription 	= Convert_ToCore_String( content.attrDefDescription );
				// Five string fields and the storage type are converted separately. The storage
				// type becomes the domain AttrStorageType enum that the service signature expects.
				RaltaDor.IceNet.Domain.Development.Service.AttrStorageType 	attrDefStorageType 	= Convert_ToCore_AttrStorageType( content.attrDefStorageType );

				service.RelTypeUpdateAttrDef( id, attrDefId, attrDefName, attrDefDisplayName, attrDefDescription, attrDefStorageType );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RelTypeUpdateAttrDef", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// ReportCreate
		[HttpPost]
		[Route("api/reportCreate")]
		public ReportCreateResponse reportCreate( [FromBody] ReportCreateRequest content )
		{
			LogMethodHeader("ReportCreate");
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "name", $"[{content.name}]", "parameters", "<Array, " + (content.parameters == null ? "null" : "Length=" + content.parameters.Length) + ">" );
			else
				LogMessage($"ERROR: Request parameters for method [ReportCreate] could not be retrieved." );

			ServiceResult 				result 		= null;
			ReportCreateResponse 		response 	= new ReportCreateResponse();

			// xmlContent is preset to null before the try so that a failed call returns no
			// content. In that case the response log below prints "<Array, null>".
			response.xmlContent		= null;
			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [ReportCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "ReportCreate" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string 			name 			= Convert_ToCore_String( content.name );
				RaltaDor.IceNet.Domain.Development.Service.ReportParam[] 	parameters 		= Convert_ToCore_Array_ReportParam( content.parameters );
				// The local is initialised to null, and the service's out parameter replaces that
				// value when the call returns.
				byte[] 			xmlContent		= null;

				service.ReportCreate( name, parameters, out xmlContent );

				// The output is converted to its web form only after the service returns, so an
				// exception inside the service leaves the null preset on the response.
				response.xmlContent	= Convert_ToWS_Binary( xmlContent );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "ReportCreate", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			// The response log reads the response field, not the local, so it shows exactly what
			// the client receives: for example "<Array, Length=2048>" after success, or null after
			// a failure.
			LogMethodParams( MethodParametersType.Response, "xmlContent", "<Array, " + (response.xmlContent == null ? "null" : "Length=" + response.xmlContent.Length) + ">" );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// RepositoryGetStatus
		[HttpPost]
		[Route("api/repositoryGetStatus")]
		public RepositoryGetStatusResponse repositoryGetStatus( [FromBody] RepositoryGetStatusRequest content )
		{
			LogMethodHeader("RepositoryGetStatus");
			// This request carries no fields, so only the header is written when the body is
			// present.
			if( content != null )
				LogMethodParams(MethodParametersType.Request );
			else
				LogMessage($"ERROR: Request parameters for method [RepositoryGetStatus] could not be retrieved." );

			ServiceResult 				result 		= null;
			RepositoryGetStatusResponse response 	= new RepositoryGetStatusResponse();

			// Every output field is preset before the try: the mode to Design and the four
			// timestamps to default(DateTime). A failed call therefore still returns, and logs,
			// defined values.
			response.repositoryMode		= RepositoryMode.Design;
			response.databaseTimestamp	= default(DateTime);
			response.runtimeTimestamp	= default(DateTime);
			response.modelTimestamp	= default(DateTime);
			response.configTimestamp	= default(DateTime);
			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RepositoryGetStatus] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RepositoryGetStatus" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// These initial values are overwritten by the out parameters.
				// Core.Database.RepositoryMode is a separate type from the response's
				// RepositoryMode, and Convert_ToWS_RepositoryMode bridges the two.
				Core.Database.RepositoryMode 	repositoryMode 		= Core.Database.RepositoryMode.Design;
				DateTime 	databaseTimestamp 	= default(DateTime);
				DateTime 	runtimeTimestamp 	= default(DateTime);
				DateTime 	modelTimestamp 	= default(DateTime);
				DateTime 	configTimestamp 	= default(DateTime);

				// All five values come back from a single service call, so the mode and the
				// timestamps describe the repository at the same call.
				service.RepositoryGetStatus( out repositoryMode, out databaseTimestamp, out runtimeTimestamp, out modelTimestamp, out configTimestamp );

				// Each out value is converted individually. If any conversion throws, the fields
				// already assigned keep their new values while the rest keep the presets.
				response.repositoryMode	= Convert_ToWS_RepositoryMode( repositoryMode );
				response.databaseTimestamp	= Convert_ToWS_DateTime( databaseTimestamp );
				response.runtimeTimestamp	= Convert_ToWS_DateTime( runtimeTimestamp );
				response.modelTimestamp	= Convert_ToWS_DateTime( modelTimestamp );
				response.configTimestamp	= Convert_ToWS_DateTime( configTimestamp );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RepositoryGetStatus", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			// All five response fields are logged whether the call passed or failed; on failure
			// the log shows the Design preset and the default timestamps.
			LogMethodParams( MethodParametersType.Response, "repositoryMode", $"[{response.repositoryMode.ToString()}]", "databaseTimestamp", $"[{response.databaseTimestamp.ToString()}]", "runtimeTimestamp", $"[{response.runtimeTimestamp.ToString()}]", "modelTimestamp", $"[{response.modelTimestamp.ToString()}]", "configTimestamp", $"[{response.configTimestamp.ToString()}]" );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// RepositorySetMode
		[HttpPost]
		[Route("api/repositorySetMode")]
		public RepositorySetModeResponse repositorySetMode( [FromBody] RepositorySetModeRequest content )
		{
			LogMethodHeader("RepositorySetMode");
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "repositoryMode", $"[{content.repositoryMode.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [RepositorySetMode] could not be retrieved." );

			ServiceResult 				result 		= null;
			RepositorySetModeResponse 	response 	= new RepositorySetModeResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [RepositorySetMode] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "RepositorySetMode" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// The mode from the request is converted into the Core.Database.RepositoryMode
				// type, which is the type the service accepts.
				Core.Database.RepositoryMode 	repositoryMode 		= Convert_ToCore_RepositoryMode( content.repositoryMode );

				service.RepositorySetMode( repositoryMode );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "RepositorySetMode", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// ResetCommonCache
		[HttpPost]
		[Route("api/resetCommonCache")]
		public ResetCommonCacheResponse resetCommonCache( [FromBody] ResetCommonCacheRequest content )
		{
			LogMethodHeader("ResetCommonCache");
			if( content != null )
				LogMethodParams(MethodParametersType.Request );
			else
				LogMessage($"ERROR: Request parameters for method [ResetCommonCache] could not be retrieved." );

			ServiceResult 				result 		= null;
			ResetCommonCacheResponse 	response 	= new ResetCommonCacheResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [ResetCommonCache] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "ResetCommonCache" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// This operation has no inputs and no outputs, so the result is passed unless
				// authentication, service setup or the reset itself throws.
				service.ResetCommonCache();

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "ResetCommonCache", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// ResetConfigTimestamp
		[HttpPost]
		[Route("api/resetConfigTimestamp")]
		public ResetConfigTimestampResponse resetConfigTimestamp( [FromBody] ResetConfigTimestampRequest content )
		{
			LogMethodHeader("ResetConfigTimestamp");
			if( content != null )
				LogMethodParams(MethodParametersType.Request );
			else
				LogMessage($"ERROR: Request parameters for method [ResetConfigTimestamp] could not be retrieved." );

			ServiceResult 					result 		= null;
			ResetConfigTimestampResponse 	response 	= new ResetConfigTimestampResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [ResetConfigTimestamp] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "ResetConfigTimestamp" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// Like the cache reset above, this is a parameterless service call whose only
				// feedback to the client is the ServiceResult.
				service.ResetConfigTimestamp();

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "ResetConfigTimestamp", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// SearchObjects
		[HttpPost]
		[Route("api/searchObjects")]
		public SearchObjectsResponse searchObjects( [FromBody] SearchObjectsRequest content )
		{
			LogMethodHeader("SearchObjects");
			// The query object is logged only as a presence marker, while folderId and maxResults
			// are logged as values, for example "[50]".
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "folderId", $"[{content.folderId}]", "queryInfo", $"<QueryInfo{(content.queryInfo == null ? ", null" : "")}>", "maxResults", $"[{content.maxResults.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [SearchObjects] could not be retrieved." );

			ServiceResult 				result 		= null;
			SearchObjectsResponse 	response 	= new SearchObjectsResponse();

			// searchResult is preset to null so that a failure returns no array, and the response
			// log prints "<Array, null>".
			response.searchResult		= null;
			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [SearchObjects] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "SearchObjects" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string 					folderId 		= Convert_ToCore_String( content.folderId );
				RaltaDor.IceNet.Domain.Development.Service.QueryInfo 				queryInfo 		= Convert_ToCore_QueryInfo( content.queryInfo );
				// No range check happens here, so zero or negative values reach the service after
				// conversion.
				int 					maxResults 		= Convert_ToCore_Int32( content.maxResults );
				RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] 	searchResult 	= null;

				// The results come back through an out parameter, and they are converted to web
				// types only after the call returns without an exception.
				service.SearchObjects( folderId, queryInfo, maxResults, out searchResult );

				response.searchResult	= Convert_ToWS_Array_ObjectInfoEx( searchResult );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "SearchObjects", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response, "searchResult", "<Array, " + (response.searchResult == null ? "null" : "Length=" + response.searchResult.Length) + ">" );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// SearchObjectsEx
		[HttpPost]
		[Route("api/searchObjectsEx")]
		public SearchObjectsExResponse searchObjectsEx( [FromBody] SearchObjectsExRequest content )
		{
			LogMethodHeader("SearchObjectsEx");
			// offset is logged alongside maxResults, so each logged request shows both paging
			// inputs, for example "[40]" and "[20]".
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "folderId", $"[{content.folderId}]", "queryInfo", $"<QueryInfo{(content.queryInfo == null ? ", null" : "")}>", "offset", $"[{content.offset.ToString()}]", "maxResults", $"[{content.maxResults.ToString()}]" );
			else
				LogMessage($"ERROR: Request parameters for method [SearchObjectsEx] could not be retrieved." );

			ServiceResult 				result 		= null;
			SearchObjectsExResponse 	response 	= new SearchObjectsExResponse();

			response.searchResult		= null;
			// totalCount is preset to 0 alongside the null result array, so a failed call reports
			// "[0]" in the response log.
			response.totalCount			= 0;
			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [SearchObjectsEx] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "SearchObjectsEx" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				string 					folderId 		= Convert_ToCore_String( content.folderId );
				RaltaDor.IceNet.Domain.Development.Service.QueryInfo 				queryInfo 		= Convert_ToCore_QueryInfo( content.queryInfo );
				// offset and maxResults both pass through Convert_ToCore_Int32, and neither is
				// bounds-checked at this layer.
				int 					offset 			= Convert_ToCore_Int32( content.offset );
				int 					maxResults 		= Convert_ToCore_Int32( content.maxResults );
				RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] 	searchResult 	= null;
				int 					totalCount 		= 0;

				// Both outputs come from one service call. If it throws, the response keeps its
				// presets of null and 0.
				service.SearchObjectsEx( folderId, queryInfo, offset, maxResults, out searchResult, out totalCount );

				response.searchResult	= Convert_ToWS_Array_ObjectInfoEx( searchResult );
				// totalCount is returned separately from the array, so the client gets the count
				// as its own field and not only as the array's length.
				response.totalCount	= Convert_ToWS_Int32( totalCount );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "SearchObjectsEx", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response, "searchResult", "<Array, " + (response.searchResult == null ? "null" : "Length=" + response.searchResult.Length) + ">", "totalCount", $"[{response.totalCount.ToString()}]" );

			response.serviceResult 	= result;
			return response;
		}
		
		
		// ServiceCopy
		[HttpPost]
		[Route("api/serviceCopy")]
		public ServiceCopyResponse serviceCopy( [FromBody] ServiceCopyRequest content )
		{
			LogMethodHeader("ServiceCopy");
			// Both id lists are logged by length only, and the target folder is logged as a value.
			if( content != null )
				LogMethodParams(MethodParametersType.Request, "folderIdList", "<Array, " + (content.folderIdList == null ? "null" : "Length=" + content.folderIdList.Length) + ">", "objectIdList", "<Array, " + (content.objectIdList == null ? "null" : "Length=" + content.objectIdList.Length) + ">", "targetFolderId", $"[{content.targetFolderId}]" );
			else
				LogMessage($"ERROR: Request parameters for method [ServiceCopy] could not be retrieved." );

			ServiceResult 				result 		= null;
			ServiceCopyResponse 	response 	= new ServiceCopyResponse();

			try
			{
				if( content == null )
					throw new IceNetServiceException( $"Request parameters for method [ServiceCopy] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, "ServiceCopy" );

				AuthenticateUserAndUpdateTicket();

				StudioService service = ServiceFactory.CreateService<StudioService>();
				RegisterProviders( service );

				// The folder list and the object list are converted separately and passed
				// together, so the service receives both sets of ids in a single copy call.
				string[] 				folderIdList 		= Convert_ToCore_Array_String( content.folderIdList );
				string[] 				objectIdList 		= Convert_ToCore_Array_String( content.objectIdList );
				string 					targetFolderId 		= Convert_ToCore_String( content.targetFolderId );

				// The copy returns nothing, so the client learns only the outcome through
				// serviceResult.
				service.ServiceCopy( folderIdList, objectIdList, targetFolderId );

				result = ServiceResultBuilder.CreateServiceResultPassed();
			}
			catch( Exception e )
			{
				LogException( "ServiceCopy", e );

				result = ServiceResultBuilder.CreateServiceResultFailed( e );
			}

			LogServiceResult( result );
			LogMethodParams( MethodParametersType.Response );

			response.serviceResult 	= result;
			return response;
		}
		
	}
}
