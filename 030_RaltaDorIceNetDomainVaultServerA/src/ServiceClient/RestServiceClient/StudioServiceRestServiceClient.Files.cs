using RestSharp;
using System;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
	// *********************************************************************
	// ******* API CALLS AND DATATYPES *************************************
	// *********************************************************************

	#region API 



	public partial class StudioServiceRestServiceClient : RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
	{
		// ### PRIVATE MEMBERS #############################

#if CLIENT_REPEAT // repeat of the field in StudioServiceRestServiceClient.cs (the one built)
		private IceNetRestClient client;
#endif

		// ### METHODS #####################################

		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult DevelopmentPackageGetCharts( string packageName,
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ObjectInfoEx[] chartList )
		{
			// Each method follows the same pattern. Log the call, build the wire request, POST it
			// as JSON and map the service result. Fill the out values only on success, then log.
			// Every exception is caught, so callers always get a ServiceResult back and never an
			// exception.
			LogMethodHeader( "DevelopmentPackageGetCharts" );
			LogMethodParams( MethodParametersType.Request, "packageName", "[" + packageName + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			// The out value is cleared before the try, so any failure path returns with chartList
			// null.
			chartList = null;

			// --- Call web service ---

			try
			{
				DevelopmentPackageGetChartsRequest request = new DevelopmentPackageGetChartsRequest();
				request.packageName = Convert.ToWS_String( packageName );

				RestRequest restRequest = new RestRequest( "/api/DevelopmentPackageGetCharts", Method.POST );
				restRequest.AddJsonBody( request );

				DevelopmentPackageGetChartsResponse response =
					this.client.ExecuteRequest<DevelopmentPackageGetChartsResponse>( restRequest );

				// If the body cannot be read as the response type and response is null, this line
				// throws. The catch turns that into a technical failure instead of a service
				// failure.
				serviceResult = this.CreateServiceResult( response.serviceResult );

				// Output is converted only after the server reports success. On a service failure
				// the caller gets the server's result with chartList still null.
				if ( serviceResult.Success )
				{
					chartList = Convert.ToInterface_Array_ObjectInfoEx( response.chartList );
				}

				// Logging comes after the conversion. A conversion that throws is therefore logged
				// once, as a technical failure in the catch, and never as a service result.
				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// Only the array length is logged, never its elements, which keeps the log
					// small for large lists.
					LogMethodParams( MethodParametersType.Response, "chartList", "<Array, " + ( ( chartList == null ) ? "null" : "Length=" + chartList.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				// The failed result replaces any result already built from the response, so the
				// caller sees the technical error rather than a server success.
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult DocumentationGetList(
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.DocumentationInfo[] documentations )
		{
			// This method follows the same call, convert and log pattern as
			// DevelopmentPackageGetCharts.
			LogMethodHeader( "DocumentationGetList" );
			LogMethodParams( MethodParametersType.Request );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			documentations = null;

			// --- Call web service ---

			try
			{
				// The request has no fields, but an empty JSON body is still posted so the server
				// always receives the request type it expects.
				DocumentationGetListRequest request = new DocumentationGetListRequest();

				RestRequest restRequest = new RestRequest( "/api/DocumentationGetList", Method.POST );
				restRequest.AddJsonBody( request );

				DocumentationGetListResponse response =
					this.client.ExecuteRequest<DocumentationGetListResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					documentations = Convert.ToInterface_Array_DocumentationInfo( response.documentations );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "documentations", "<Array, " + ( ( documentations == null ) ? "null" : "Length=" + documentations.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// This call has no out values, so success is reported only through the returned
		/// ServiceResult.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentDestroy( string uuid )
		{
			LogMethodHeader( "FileContentDestroy" );
			LogMethodParams( MethodParametersType.Request, "uuid", "[" + uuid + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;

			// --- Call web service ---

			try
			{
				FileContentDestroyRequest request = new FileContentDestroyRequest();
				request.uuid = Convert.ToWS_String( uuid );

				RestRequest restRequest = new RestRequest( "/api/FileContentDestroy", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentDestroyResponse response =
					this.client.ExecuteRequest<FileContentDestroyResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// Response logging with no parameters marks the end of a successful call in
					// the log.
					LogMethodParams( MethodParametersType.Response );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// On failure fileContent stays null. On success it can still be null if the conversion
		/// yields null, and the response log shows that case as ", null".
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentGetInfoByUuid( string uuid,
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo fileContent )
		{
			LogMethodHeader( "FileContentGetInfoByUuid" );
			LogMethodParams( MethodParametersType.Request, "uuid", "[" + uuid + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			fileContent = null;

			// --- Call web service ---

			try
			{
				FileContentGetInfoByUuidRequest request = new FileContentGetInfoByUuidRequest();
				request.uuid = Convert.ToWS_String( uuid );

				RestRequest restRequest = new RestRequest( "/api/FileContentGetInfoByUuid", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentGetInfoByUuidResponse response =
					this.client.ExecuteRequest<FileContentGetInfoByUuidResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					fileContent = Convert.ToInterface_FileContentInfo( response.fileContent );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "fileContent", "<FileContentInfo" + ( ( fileContent == null ) ? ", null" : "" ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// maxResults is passed to the server unchanged. This client applies no bound to it and
		/// does not check the number of results returned.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentGetListByHash( string hash,
			int maxResults,
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentInfo[] fileContents )
		{
			LogMethodHeader( "FileContentGetListByHash" );
			LogMethodParams( MethodParametersType.Request, "hash", "[" + hash + "]", "maxResults", "[" + maxResults.ToString() + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			fileContents = null;

			// --- Call web service ---

			try
			{
				FileContentGetListByHashRequest request = new FileContentGetListByHashRequest();
				request.hash = Convert.ToWS_String( hash );
				request.maxResults = Convert.ToWS_Int32( maxResults );

				RestRequest restRequest = new RestRequest( "/api/FileContentGetListByHash", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentGetListByHashResponse response =
					this.client.ExecuteRequest<FileContentGetListByHashResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					fileContents = Convert.ToInterface_Array_FileContentInfo( response.fileContents );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "fileContents", "<Array, " + ( ( fileContents == null ) ? "null" : "Length=" + fileContents.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentGetUsagesByUuid( string uuid,
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.FileContentUsageInfo[] usages )
		{
			LogMethodHeader( "FileContentGetUsagesByUuid" );
			LogMethodParams( MethodParametersType.Request, "uuid", "[" + uuid + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			usages = null;

			// --- Call web service ---

			try
			{
				FileContentGetUsagesByUuidRequest request = new FileContentGetUsagesByUuidRequest();
				request.uuid = Convert.ToWS_String( uuid );

				RestRequest restRequest = new RestRequest( "/api/FileContentGetUsagesByUuid", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentGetUsagesByUuidResponse response =
					this.client.ExecuteRequest<FileContentGetUsagesByUuidResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					usages = Convert.ToInterface_Array_FileContentUsageInfo( response.usages );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "usages", "<Array, " + ( ( usages == null ) ? "null" : "Length=" + usages.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// Content is read in one response. For large content, FileReadContentPart fetches it in
		/// pieces.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentReadContentByUuid( string uuid,
			out System.Byte[] content )
		{
			LogMethodHeader( "FileContentReadContentByUuid" );
			LogMethodParams( MethodParametersType.Request, "uuid", "[" + uuid + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			content = null;

			// --- Call web service ---

			try
			{
				FileContentReadContentByUuidRequest request = new FileContentReadContentByUuidRequest();
				request.uuid = Convert.ToWS_String( uuid );

				RestRequest restRequest = new RestRequest( "/api/FileContentReadContentByUuid", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentReadContentByUuidResponse response =
					this.client.ExecuteRequest<FileContentReadContentByUuidResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					content = Convert.ToInterface_Binary( response.content );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// Only the byte count is logged, so file content never reaches the log.
					LogMethodParams( MethodParametersType.Response, "content", "<Array, " + ( ( content == null ) ? "null" : "Length=" + content.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// The size and hash are sent as given. This client does not compute or check them against
		/// any content.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileContentUpdateByUuid( string uuid,
			long size,
			string hash )
		{
			LogMethodHeader( "FileContentUpdateByUuid" );
			LogMethodParams( MethodParametersType.Request, "uuid", "[" + uuid + "]", "size", "[" + size.ToString() + "]", "hash", "[" + hash + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;

			// --- Call web service ---

			try
			{
				FileContentUpdateByUuidRequest request = new FileContentUpdateByUuidRequest();
				request.uuid = Convert.ToWS_String( uuid );
				request.size = Convert.ToWS_Int64( size );
				request.hash = Convert.ToWS_String( hash );

				RestRequest restRequest = new RestRequest( "/api/FileContentUpdateByUuid", Method.POST );
				restRequest.AddJsonBody( request );

				FileContentUpdateByUuidResponse response =
					this.client.ExecuteRequest<FileContentUpdateByUuidResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// The content version is identified by the pair of id and version. Neither value is
		/// checked here.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileDestroyContentVersion( string id,
			long version )
		{
			LogMethodHeader( "FileDestroyContentVersion" );
			LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version.ToString() + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;

			// --- Call web service ---

			try
			{
				FileDestroyContentVersionRequest request = new FileDestroyContentVersionRequest();
				request.id = Convert.ToWS_String( id );
				request.version = Convert.ToWS_Int64( version );

				RestRequest restRequest = new RestRequest( "/api/FileDestroyContentVersion", Method.POST );
				restRequest.AddJsonBody( request );

				FileDestroyContentVersionResponse response =
					this.client.ExecuteRequest<FileDestroyContentVersionResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileGetContentVersions( string id,
			out RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ContentVersionInfo[] contentVersionList )
		{
			LogMethodHeader( "FileGetContentVersions" );
			LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			contentVersionList = null;

			// --- Call web service ---

			try
			{
				FileGetContentVersionsRequest request = new FileGetContentVersionsRequest();
				request.id = Convert.ToWS_String( id );

				RestRequest restRequest = new RestRequest( "/api/FileGetContentVersions", Method.POST );
				restRequest.AddJsonBody( request );

				FileGetContentVersionsResponse response =
					this.client.ExecuteRequest<FileGetContentVersionsResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					contentVersionList = Convert.ToInterface_Array_ContentVersionInfo( response.contentVersionList );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "contentVersionList", "<Array, " + ( ( contentVersionList == null ) ? "null" : "Length=" + contentVersionList.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// clientUrl is sent as a flag, and which kind of URL comes back is decided by the server.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileGetIceVaultUrlRead( string id,
			long version,
			bool clientUrl,
			out System.String url )
		{
			LogMethodHeader( "FileGetIceVaultUrlRead" );
			LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version.ToString() + "]", "clientUrl", "[" + clientUrl.ToString() + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			url = null;

			// --- Call web service ---

			try
			{
				FileGetIceVaultUrlReadRequest request = new FileGetIceVaultUrlReadRequest();
				request.id = Convert.ToWS_String( id );
				request.version = Convert.ToWS_Int64( version );
				request.clientUrl = Convert.ToWS_Boolean( clientUrl );

				RestRequest restRequest = new RestRequest( "/api/FileGetIceVaultUrlRead", Method.POST );
				restRequest.AddJsonBody( request );

				FileGetIceVaultUrlReadResponse response =
					this.client.ExecuteRequest<FileGetIceVaultUrlReadResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					url = Convert.ToInterface_String( response.url );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// The returned URL is written to the log in full, unlike binary content, which
					// is logged only by length.
					LogMethodParams( MethodParametersType.Response, "url", "[" + url + "]" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileReadContent( string id,
			out System.Byte[] content )
		{
			LogMethodHeader( "FileReadContent" );
			LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			content = null;

			// --- Call web service ---

			try
			{
				FileReadContentRequest request = new FileReadContentRequest();
				request.id = Convert.ToWS_String( id );

				RestRequest restRequest = new RestRequest( "/api/FileReadContent", Method.POST );
				restRequest.AddJsonBody( request );

				FileReadContentResponse response =
					this.client.ExecuteRequest<FileReadContentResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					content = Convert.ToInterface_Binary( response.content );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response, "content", "<Array, " + ( ( content == null ) ? "null" : "Length=" + content.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// This method reads one part of a content version. The caller picks partOffset and
		/// partSize and uses totalContentSize to know when to stop. For example, with a total of
		/// 10000 and a partSize of 4096, the offsets are 0, 4096 and 8192, and the last part can
		/// hold at most 1808 bytes.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileReadContentPart( string id,
			long version,
			long partOffset,
			int partSize,
			out int totalContentSize,
			out System.Byte[] partContent )
		{
			LogMethodHeader( "FileReadContentPart" );
			LogMethodParams( MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version.ToString() + "]", "partOffset", "[" + partOffset.ToString() + "]", "partSize", "[" + partSize.ToString() + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			// totalContentSize is an int, so it is reset to 0 rather than null. A failed call
			// therefore cannot be told apart from empty content by this value alone; check the
			// ServiceResult.
			totalContentSize = 0;
			partContent = null;

			// --- Call web service ---

			try
			{
				FileReadContentPartRequest request = new FileReadContentPartRequest();
				request.id = Convert.ToWS_String( id );
				request.version = Convert.ToWS_Int64( version );
				request.partOffset = Convert.ToWS_Int64( partOffset );
				request.partSize = Convert.ToWS_Int32( partSize );

				RestRequest restRequest = new RestRequest( "/api/FileReadContentPart", Method.POST );
				restRequest.AddJsonBody( request );

				FileReadContentPartResponse response =
					this.client.ExecuteRequest<FileReadContentPartResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					// totalContentSize is assigned before partContent. If converting partContent
					// throws, the method returns a failed result, but totalContentSize keeps the
					// value already set.
					totalContentSize = Convert.ToInterface_Int32( response.totalContentSize );
					partContent = Convert.ToInterface_Binary( response.partContent );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// The total size and the part length are logged together, so a short final
					// part shows up in the log next to the expected total.
					LogMethodParams( MethodParametersType.Response, "totalContentSize", "[" + totalContentSize.ToString() + "]", "partContent", "<Array, " + ( ( partContent == null ) ? "null" : "Length=" + partContent.Length.ToString() ) + ">" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// This is the last step of a chunked upload. folderId, uploadId and correlationId should
		/// be the values used in FileWriteContentPartStart and FileWriteContentPartContinue, and
		/// partCount is the number of parts sent.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileWriteContentPartComplete( string folderId,
			string uploadId,
			string correlationId,
			int partCount )
		{
			LogMethodHeader( "FileWriteContentPartComplete" );
			LogMethodParams( MethodParametersType.Request, "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partCount", "[" + partCount.ToString() + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;

			// --- Call web service ---

			try
			{
				FileWriteContentPartCompleteRequest request = new FileWriteContentPartCompleteRequest();
				request.folderId = Convert.ToWS_String( folderId );
				request.uploadId = Convert.ToWS_String( uploadId );
				request.correlationId = Convert.ToWS_String( correlationId );
				request.partCount = Convert.ToWS_Int32( partCount );

				RestRequest restRequest = new RestRequest( "/api/FileWriteContentPartComplete", Method.POST );
				restRequest.AddJsonBody( request );

				FileWriteContentPartCompleteResponse response =
					this.client.ExecuteRequest<FileWriteContentPartCompleteResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// This sends one part of a chunked upload under the uploadId and correlationId returned by
		/// FileWriteContentPartStart. partNumber and offset are passed as given, and this client
		/// does not check their order or whether they overlap.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileWriteContentPartContinue( string folderId,
			string uploadId,
			string correlationId,
			int partNumber,
			long offset,
			System.Byte[] content )
		{
			LogMethodHeader( "FileWriteContentPartContinue" );
			// The request log records only the length of the part, or null, never the bytes
			// themselves.
			LogMethodParams( MethodParametersType.Request, "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partNumber", "[" + partNumber.ToString() + "]", "offset", "[" + offset.ToString() + "]", "content", "<Array, " + ( ( content == null ) ? "null" : "Length=" + content.Length.ToString() ) + ">" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;

			// --- Call web service ---

			try
			{
				FileWriteContentPartContinueRequest request = new FileWriteContentPartContinueRequest();
				request.folderId = Convert.ToWS_String( folderId );
				request.uploadId = Convert.ToWS_String( uploadId );
				request.correlationId = Convert.ToWS_String( correlationId );
				request.partNumber = Convert.ToWS_Int32( partNumber );
				request.offset = Convert.ToWS_Int64( offset );
				// A null content is handed to the converter as is. Whether it is sent or rejected
				// is left to the converter and the server.
				request.content = Convert.ToWS_Binary( content );

				RestRequest restRequest = new RestRequest( "/api/FileWriteContentPartContinue", Method.POST );
				restRequest.AddJsonBody( request );

				FileWriteContentPartContinueResponse response =
					this.client.ExecuteRequest<FileWriteContentPartContinueResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					LogMethodParams( MethodParametersType.Response );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}

		/// <summary>
		/// This is the first step of a chunked upload. fileSize and fileHash describe the whole
		/// file, and the uploadId and correlationId returned here must be passed to every later
		/// Continue call and to the Complete call.
		/// </summary>
		public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult FileWriteContentPartStart( string folderId,
			string vaultName,
			long fileSize,
			string fileHash,
			out System.String uploadId,
			out System.String correlationId )
		{
			LogMethodHeader( "FileWriteContentPartStart" );
			LogMethodParams( MethodParametersType.Request, "folderId", "[" + folderId + "]", "vaultName", "[" + vaultName + "]", "fileSize", "[" + fileSize.ToString() + "]", "fileHash", "[" + fileHash + "]" );
			RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult serviceResult = null;
			// Both ids start as null, so a failed start leaves the caller with nothing that can be
			// used to continue the upload.
			uploadId = null;
			correlationId = null;

			// --- Call web service ---

			try
			{
				FileWriteContentPartStartRequest request = new FileWriteContentPartStartRequest();
				request.folderId = Convert.ToWS_String( folderId );
				request.vaultName = Convert.ToWS_String( vaultName );
				request.fileSize = Convert.ToWS_Int64( fileSize );
				request.fileHash = Convert.ToWS_String( fileHash );

				RestRequest restRequest = new RestRequest( "/api/FileWriteContentPartStart", Method.POST );
				restRequest.AddJsonBody( request );

				FileWriteContentPartStartResponse response =
					this.client.ExecuteRequest<FileWriteContentPartStartResponse>( restRequest );

				serviceResult = this.CreateServiceResult( response.serviceResult );

				if ( serviceResult.Success )
				{
					// uploadId is assigned before correlationId. If the second conversion throws,
					// the result is failed, but uploadId may already hold a value.
					uploadId = Convert.ToInterface_String( response.uploadId );
					correlationId = Convert.ToInterface_String( response.correlationId );
				}

				LogServiceResult( serviceResult, FailedServiceResultType.Service );

				if ( serviceResult.Success )
				{
					// Both ids are written to the log so that the parts of one upload can be
					// traced across the Start, Continue and Complete calls.
					LogMethodParams( MethodParametersType.Response, "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]" );
				}
			}
			catch ( Exception ex )
			{
				serviceResult = CreateServiceResultFailed( ex );
				LogServiceResult( serviceResult, FailedServiceResultType.Technical );
			}

			return serviceResult;
		}
	}

	#endregion

}
