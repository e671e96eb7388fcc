/*
 * Wraps the file and folder operations of the remote studio web service for the rest of the
 * client. Each public method logs its request, converts its arguments with Convert's ToWS_
 * helpers, and calls the generated proxy m_pProxy. It then converts any outputs back with
 * ToInterface_ helpers and returns a ServiceResult built by CreateServiceResult, or by
 * CreateServiceResultFailed when something inside the try block throws. Every call passes the
 * field m_authenticationTicket and receives the next ticket into that same field, so successive
 * calls share and renew one ticket in sequence. The part-upload methods are linked by data:
 * FileWriteContentPartStart yields the upload and correlation IDs that
 * FileWriteContentPartContinue, FileWriteContentPartComplete and FileWriteVersion take.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Drawing;
using System.Security.Cryptography;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
	public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
	{
		#region Methods [IStudioService]

		/// <summary>
		/// Deletes an existing file version from server.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="version">The content version.</param>
		public ServiceResult FileDestroyContentVersion(string id, long version)
		{
			// Header and request logging sit before the try block, so they are written even when
			// the call itself later fails.
			this.LogMethodHeader("FileDestroyContentVersion");
			// Each value is wrapped in brackets by string concatenation. A null id and an empty id
			// therefore both log as "[]", while a version of 3 logs as "[3]".
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version + "]");

			// -----

			ServiceResult serviceResult = null;

			// Argument conversion, the proxy call and result building share one try block. An
			// exception from any of them becomes a failed ServiceResult instead of reaching the
			// caller.
			try
			{
				// The current ticket is read when the proxy's arguments are evaluated, and is then
				// replaced through the out argument that points at the same field.
				string xid = Convert.ToWS_String(id);
				long xversion = Convert.ToWS_Int64(version);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileDestroyContentVersion(this.m_authenticationTicket, xid, xversion, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				// A failure the service reports is logged as FailedServiceResultType.Service,
				// which keeps it apart from the Technical type the catch block uses for
				// exceptions.
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// The operation has no outputs, so the response log entry carries no
					// parameters and is written only on success.
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				// The exception is turned into the returned result, so a network or conversion
				// error reaches the caller as a return value rather than as a throw.
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches all content versions of the file.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="contentVersionList">The content versions.</param>
		public ServiceResult FileGetContentVersions(string id, out ContentVersionInfo[] contentVersionList)
		{
			this.LogMethodHeader("FileGetContentVersions");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;
			// The out array is cleared before the try block, so it is null after a failed reply or
			// an exception. Callers should test Success instead of relying on the array.
			contentVersionList = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo[] xcontentVersionList = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileGetContentVersions(this.m_authenticationTicket, xid, out xcontentVersionList, out this.m_authenticationTicket);
				// Outputs are converted to interface types only when the service reports success,
				// so data from a failed reply is not handed to the caller.
				if (xserviceResult.Success)
				{
					contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(xcontentVersionList);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Only the length is logged, never the elements. Twelve versions log as
					// "<Array, Length=12>", and a null array logs as "<Array, null>".
					this.LogMethodParams(MethodParametersType.Response, "contentVersionList", "<Array, " + ((contentVersionList == null) ? "null" : "Length=" + contentVersionList.Length) + ">");
				}
			}
			catch (Exception exception)
			{
				// If an exception is thrown after the array was converted, for instance inside
				// CreateServiceResult, contentVersionList keeps the converted array while the
				// returned result is the failed one.
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches a temporary (read-only) URL to access the file from the client.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="version">The content version.</param>
		/// <param name="clientUrl">Gets a client URL (access from outside).</param>
		/// <param name="url">The requested URL.</param>
		public ServiceResult FileGetIceVaultUrlRead(string id, long version, bool clientUrl, out string url)
		{
			this.LogMethodHeader("FileGetIceVaultUrlRead");
			// Booleans log through their ToString form, so a clientUrl of true appears as
			// "[True]".
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version + "]", "clientUrl", "[" + clientUrl + "]");

			// -----

			ServiceResult serviceResult = null;
			// url stays null unless the service succeeds and the conversion below completes.
			url = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				long xversion = Convert.ToWS_Int64(version);
				// clientUrl is forwarded unchanged. This method does no URL handling of its own
				// and returns whatever string the service sends back.
				bool xclientUrl = Convert.ToWS_Boolean(clientUrl);
				string xurl = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileGetIceVaultUrlRead(this.m_authenticationTicket, xid, xversion, xclientUrl, out xurl, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					url = Convert.ToInterface_String(xurl);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// On success the full URL is written to the log, unlike byte and array
					// outputs, which are logged only by their length.
					this.LogMethodParams(MethodParametersType.Response, "url", "[" + url + "]");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches the latest file content.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="content">The requested content.</param>
		public ServiceResult FileReadContent(string id, out byte[] content)
		{
			this.LogMethodHeader("FileReadContent");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;
			// Cleared first so that a failed read leaves content null rather than unassigned.
			content = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				byte[] xcontent = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileReadContent(this.m_authenticationTicket, xid, out xcontent, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// The whole content arrives in one reply and is handed over as a single array.
					// FileReadContentPart fetches a slice instead.
					content = Convert.ToInterface_Array_Byte(xcontent);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Logging only the length keeps file bytes out of the log. A 2048-byte result
					// logs as "<Array, Length=2048>".
					this.LogMethodParams(MethodParametersType.Response, "content", "<Array, " + ((content == null) ? "null" : "Length=" + content.Length) + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches a part of the file content.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="version">The content version.</param>
		/// <param name="partOffset">Offset within content.</param>
		/// <param name="partSize">Size of part to fetch.</param>
		/// <param name="totalContentSize">The total content size.</param>
		/// <param name="partContent">The requested content.</param>
		public ServiceResult FileReadContentPart(string id, long version, long partOffset, int partSize, out int totalContentSize, out byte[] partContent)
		{
			this.LogMethodHeader("FileReadContentPart");
			// partOffset is a long, while partSize and the returned totalContentSize are ints. All
			// three are passed through without range checks on this side.
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "version", "[" + version + "]", "partOffset", "[" + partOffset + "]", "partSize", "[" + partSize + "]");

			// -----

			ServiceResult serviceResult = null;
			// totalContentSize defaults to 0, so a 0 after the call does not by itself show
			// whether the read worked. Check Success.
			totalContentSize = 0;
			partContent = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				long xversion = Convert.ToWS_Int64(version);
				long xpartOffset = Convert.ToWS_Int64(partOffset);
				int xpartSize = Convert.ToWS_Int32(partSize);
				int xtotalContentSize = 0;
				byte[] xpartContent = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileReadContentPart(this.m_authenticationTicket, xid, xversion, xpartOffset, xpartSize, out xtotalContentSize, out xpartContent, out this.m_authenticationTicket);
				// Both outputs are filled only after a successful reply. On failure they keep the
				// 0 and null set above.
				if (xserviceResult.Success)
				{
					totalContentSize = Convert.ToInterface_Int32(xtotalContentSize);
					partContent = Convert.ToInterface_Array_Byte(xpartContent);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// The total size is logged as a number and the part only by its length. For
					// example, "[5000]" and "<Array, Length=1024>".
					this.LogMethodParams(MethodParametersType.Response, "totalContentSize", "[" + totalContentSize + "]", "partContent", "<Array, " + ((partContent == null) ? "null" : "Length=" + partContent.Length) + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Completes uploading content parts.
		/// </summary>
		/// <param name="folderId">The folder ID.</param>
		/// <param name="uploadId">The upload ID.</param>
		/// <param name="correlationId">The correlation ID.</param>
		/// <param name="partCount">The number of parts.</param>
		public ServiceResult FileWriteContentPartComplete(string folderId, string uploadId, string correlationId, int partCount)
		{
			this.LogMethodHeader("FileWriteContentPartComplete");
			// partCount is logged and sent as given. Nothing here checks it against the number of
			// FileWriteContentPartContinue calls that were made.
			this.LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partCount", "[" + partCount + "]");

			// -----

			ServiceResult serviceResult = null;

			try
			{
				// folderId, uploadId and correlationId are expected to be the values used for, and
				// returned by, FileWriteContentPartStart. This method does not compare them.
				string xfolderId = Convert.ToWS_String(folderId);
				string xuploadId = Convert.ToWS_String(uploadId);
				string xcorrelationId = Convert.ToWS_String(correlationId);
				int xpartCount = Convert.ToWS_Int32(partCount);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileWriteContentPartComplete(this.m_authenticationTicket, xfolderId, xuploadId, xcorrelationId, xpartCount, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Completion returns no data, so success shows only through the returned
					// ServiceResult.
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Proceeds uploading content parts.
		/// </summary>
		/// <param name="folderId">The folder ID.</param>
		/// <param name="uploadId">The upload ID.</param>
		/// <param name="correlationId">The correlation ID.</param>
		/// <param name="partNumber">The number of part.</param>
		/// <param name="offset">Offset within content.</param>
		/// <param name="content">The content to upload.</param>
		public ServiceResult FileWriteContentPartContinue(string folderId, string uploadId, string correlationId, int partNumber, long offset, byte[] content)
		{
			this.LogMethodHeader("FileWriteContentPartContinue");
			// The request log shows the content length but never the bytes. A null content logs as
			// "<Array, null>" without throwing, because the ternary checks for null before reading
			// Length.
			this.LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]", "partNumber", "[" + partNumber + "]", "offset", "[" + offset + "]", "content", "<Array, " + ((content == null) ? "null" : "Length=" + content.Length) + ">");

			// -----

			ServiceResult serviceResult = null;

			try
			{
				string xfolderId = Convert.ToWS_String(folderId);
				string xuploadId = Convert.ToWS_String(uploadId);
				string xcorrelationId = Convert.ToWS_String(correlationId);
				int xpartNumber = Convert.ToWS_Int32(partNumber);
				// The caller supplies both partNumber and offset. Nothing here derives one from
				// the other or checks that they agree.
				long xoffset = Convert.ToWS_Int64(offset);
				// The whole array is converted and sent in one request, so the size of each part
				// is whatever array the caller passes.
				byte[] xcontent = Convert.ToWS_Array_Byte(content);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileWriteContentPartContinue(this.m_authenticationTicket, xfolderId, xuploadId, xcorrelationId, xpartNumber, xoffset, xcontent, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Starts uploading content in parts.
		/// </summary>
		/// <param name="folderId">The folder ID.</param>
		/// <param name="vaultName">The name of IceVault.</param>
		/// <param name="fileSize">The file size.</param>
		/// <param name="fileHash">The file hash code.</param>
		/// <param name="uploadId">The upload ID.</param>
		/// <param name="correlationId">The correlation ID.</param>
		public ServiceResult FileWriteContentPartStart(string folderId, string vaultName, long fileSize, string fileHash, out string uploadId, out string correlationId)
		{
			this.LogMethodHeader("FileWriteContentPartStart");
			// fileHash and fileSize are logged in full, next to the folder and vault names.
			this.LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "vaultName", "[" + vaultName + "]", "fileSize", "[" + fileSize + "]", "fileHash", "[" + fileHash + "]");

			// -----

			ServiceResult serviceResult = null;
			// Both IDs are cleared first, so a failed start leaves no upload or correlation ID to
			// continue with.
			uploadId = null;
			correlationId = null;

			try
			{
				string xfolderId = Convert.ToWS_String(folderId);
				string xvaultName = Convert.ToWS_String(vaultName);
				long xfileSize = Convert.ToWS_Int64(fileSize);
				string xfileHash = Convert.ToWS_String(fileHash);
				string xuploadId = null;
				string xcorrelationId = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileWriteContentPartStart(this.m_authenticationTicket, xfolderId, xvaultName, xfileSize, xfileHash, out xuploadId, out xcorrelationId, out this.m_authenticationTicket);
				// The two IDs from this reply are the handles that the continue and complete calls
				// take as uploadId and correlationId.
				if (xserviceResult.Success)
				{
					uploadId = Convert.ToInterface_String(xuploadId);
					correlationId = Convert.ToInterface_String(xcorrelationId);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Both new IDs are written to the log on success, which lets later part-upload
					// entries be matched to this start.
					this.LogMethodParams(MethodParametersType.Response, "uploadId", "[" + uploadId + "]", "correlationId", "[" + correlationId + "]");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Updates the file content.
		/// </summary>
		/// <param name="id">The file ID.</param>
		/// <param name="uploadId">The upload ID.</param>
		/// <param name="description">The content description.</param>
		/// <param name="fileName">The file name.</param>
		/// <param name="newFileVersion">Creates a new version of the file.</param>
		/// <param name="contentVersionInfo">The content version.</param>
		public ServiceResult FileWriteVersion(string id, string uploadId, string description, string fileName, bool newFileVersion, out ContentVersionInfo contentVersionInfo)
		{
			this.LogMethodHeader("FileWriteVersion");
			// description and fileName are logged verbatim inside brackets, and newFileVersion as
			// "[True]" or "[False]".
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "uploadId", "[" + uploadId + "]", "description", "[" + description + "]", "fileName", "[" + fileName + "]", "newFileVersion", "[" + newFileVersion + "]");

			// -----

			ServiceResult serviceResult = null;
			contentVersionInfo = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				string xuploadId = Convert.ToWS_String(uploadId);
				string xdescription = Convert.ToWS_String(description);
				string xfileName = Convert.ToWS_String(fileName);
				// newFileVersion is forwarded unchanged. This method attaches no logic of its own
				// to the flag.
				bool xnewFileVersion = Convert.ToWS_Boolean(newFileVersion);
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ContentVersionInfo xcontentVersionInfo = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FileWriteVersion(this.m_authenticationTicket, xid, xuploadId, xdescription, xfileName, xnewFileVersion, out xcontentVersionInfo, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// The single ContentVersionInfo is converted only on success and otherwise
					// stays null.
					contentVersionInfo = Convert.ToInterface_ContentVersionInfo(xcontentVersionInfo);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// The version info is logged only as present or absent, either as
					// "<ContentVersionInfo>" or as "<ContentVersionInfo, null>".
					this.LogMethodParams(MethodParametersType.Response, "contentVersionInfo", "<ContentVersionInfo" + ((contentVersionInfo == null) ? ", null" : "") + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Creates a new folder.
		/// </summary>
		/// <param name="parentId">The parent folder ID.</param>
		/// <param name="name">The folder name.</param>
		/// <param name="description">The folder description.</param>
		/// <param name="id">The new folder ID.</param>
		public ServiceResult FolderCreate(string parentId, string name, string description, out string id)
		{
			this.LogMethodHeader("FolderCreate");
			this.LogMethodParams(MethodParametersType.Request, "parentId", "[" + parentId + "]", "name", "[" + name + "]", "description", "[" + description + "]");

			// -----

			ServiceResult serviceResult = null;
			// id is cleared first, so a failed create yields null rather than a stale ID.
			id = null;

			try
			{
				string xparentId = Convert.ToWS_String(parentId);
				string xname = Convert.ToWS_String(name);
				string xdescription = Convert.ToWS_String(description);
				string xid = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderCreate(this.m_authenticationTicket, xparentId, xname, xdescription, out xid, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// The new folder's ID is known only from this reply. It is the kind of id the
					// other Folder methods take.
					id = Convert.ToInterface_String(xid);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// The created ID is logged in brackets, so a null ID on a successful reply
					// logs as "[]".
					this.LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Creates a new folder key.
		/// </summary>
		/// <param name="id">For which folder to contract a key.</param>
		/// <param name="key">The key (must be unique).</param>
		public ServiceResult FolderCreateKey(string id, string key)
		{
			this.LogMethodHeader("FolderCreateKey");
			// The key is logged in full inside brackets.
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");

			// -----

			ServiceResult serviceResult = null;

			try
			{
				// Both the folder id and the key go through the same string conversion before
				// being sent.
				string xid = Convert.ToWS_String(id);
				string xkey = Convert.ToWS_String(key);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderCreateKey(this.m_authenticationTicket, xid, xkey, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				// Key uniqueness is not checked on this side. A clash can surface only through the
				// result the service returns.
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Delete an existing folder key.
		/// </summary>
		/// <param name="id">For which folder to delete a key.</param>
		/// <param name="key">The key.</param>
		public ServiceResult FolderDeleteKey(string id, string key)
		{
			this.LogMethodHeader("FolderDeleteKey");
			// Mirrors FolderCreateKey: the same two inputs and no outputs.
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "key", "[" + key + "]");

			// -----

			ServiceResult serviceResult = null;

			try
			{
				// A key that does not exist is not detected here. Any such case is visible only in
				// the returned result.
				string xid = Convert.ToWS_String(id);
				string xkey = Convert.ToWS_String(key);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderDeleteKey(this.m_authenticationTicket, xid, xkey, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				// Service failures and exceptions are logged with different failure types, exactly
				// as in the other methods.
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Deletes an existing (empty) folder from server.
		/// </summary>
		/// <param name="id">The folder ID.</param>
		public ServiceResult FolderDestroy(string id)
		{
			this.LogMethodHeader("FolderDestroy");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;

			try
			{
				// Only the id is sent. Whether the folder is empty is not checked here, so a
				// folder that still has content yields whatever result the service returns.
				string xid = Convert.ToWS_String(id);

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderDestroy(this.m_authenticationTicket, xid, out this.m_authenticationTicket);
				bool success = xserviceResult.Success;

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// No outputs exist, so a successful destroy logs an empty response entry.
					this.LogMethodParams(MethodParametersType.Response);
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Exports data of IceNet folder and its subfolders to an XML.
		/// </summary>
		/// <param name="id">The folder ID.</param>
		/// <param name="zipped">Whether the XML should be zipped.</param>
		/// <param name="folderStructure">Whether all subfolders should be exported.</param>
		/// <param name="fileContent">Whether all underlying files should be exported.</param>
		/// <param name="xmlContent">The requested XML.</param>
		/// <param name="exportUuids2Ids">The requested ID mapping.</param>
		public ServiceResult FolderExportDataXml(string id, bool zipped, bool folderStructure, bool fileContent, out byte[] xmlContent, out Dictionary<string, string> exportUuids2Ids)
		{
			this.LogMethodHeader("FolderExportDataXml");
			// All three flags are logged, so each export request can be reconstructed from the
			// log.
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "zipped", "[" + zipped + "]", "folderStructure", "[" + folderStructure + "]", "fileContent", "[" + fileContent + "]");

			// -----

			ServiceResult serviceResult = null;
			// Both outputs are cleared first and stay null after a failed reply or an exception.
			xmlContent = null;
			exportUuids2Ids = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				// zipped, folderStructure and fileContent are forwarded unchanged. They shape what
				// the service builds, not how this method handles the reply.
				bool xzipped = Convert.ToWS_Boolean(zipped);
				bool xfolderStructure = Convert.ToWS_Boolean(folderStructure);
				bool xfileContent = Convert.ToWS_Boolean(fileContent);
				byte[] xxmlContent = null;
				// The proxy returns the ID mapping as an array of KeyValuePair_String_String,
				// which ToInterface_Dictionary_String_String turns into a dictionary for the
				// caller.
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.KeyValuePair_String_String[] xexportUuids2Ids = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderExportDataXml(this.m_authenticationTicket, xid, xzipped, xfolderStructure, xfileContent, out xxmlContent, out xexportUuids2Ids, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// The XML bytes are passed on without any unzipping here, whatever the zipped
					// flag was.
					xmlContent = Convert.ToInterface_Array_Byte(xxmlContent);
					exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(xexportUuids2Ids);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// The dictionary is logged by count only, for example "<Dictionary, Count=3>",
					// and the XML by length only.
					this.LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + ((xmlContent == null) ? "null" : "Length=" + xmlContent.Length) + ">", "exportUuids2Ids", "<Dictionary, " + ((exportUuids2Ids == null) ? "null" : "Count=" + exportUuids2Ids.Count) + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches details of an existing folder.
		/// </summary>
		/// <param name="id">The folder ID.</param>
		/// <param name="folderInfo">The actual folder.</param>
		/// <param name="parentFolderInfo">The parent folder.</param>
		/// <param name="childFolderList">The child folders.</param>
		public ServiceResult FolderGetDetails(string id, out FolderInfoEx folderInfo, out FolderInfoEx parentFolderInfo, out FolderInfoEx[] childFolderList)
		{
			this.LogMethodHeader("FolderGetDetails");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;
			// All three outputs are cleared first, so a failed call leaves none of them
			// half-filled from a previous value.
			folderInfo = null;
			parentFolderInfo = null;
			childFolderList = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx xfolderInfo = null;
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx xparentFolderInfo = null;
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx[] xchildFolderList = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderGetDetails(this.m_authenticationTicket, xid, out xfolderInfo, out xparentFolderInfo, out xchildFolderList, out this.m_authenticationTicket);
				// The three outputs are converted one after another from the same reply. Any one
				// of them can still be null on success, and the response log handles each null
				// case.
				if (xserviceResult.Success)
				{
					folderInfo = Convert.ToInterface_FolderInfoEx(xfolderInfo);
					parentFolderInfo = Convert.ToInterface_FolderInfoEx(xparentFolderInfo);
					childFolderList = Convert.ToInterface_Array_FolderInfoEx(xchildFolderList);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Each FolderInfoEx is logged as "<FolderInfoEx>" or "<FolderInfoEx, null>",
					// and the child list by its length.
					this.LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + ((folderInfo == null) ? ", null" : "") + ">", "parentFolderInfo", "<FolderInfoEx" + ((parentFolderInfo == null) ? ", null" : "") + ">", "childFolderList", "<Array, " + ((childFolderList == null) ? "null" : "Length=" + childFolderList.Length) + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches data of an existing folder.
		/// </summary>
		/// <param name="id">The folder ID.</param>
		/// <param name="folderInfo">The requested folder.</param>
		public ServiceResult FolderGetInfo(string id, out FolderInfoEx folderInfo)
		{
			this.LogMethodHeader("FolderGetInfo");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;
			// folderInfo is null whenever the call fails or throws.
			folderInfo = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx xfolderInfo = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderGetInfo(this.m_authenticationTicket, xid, out xfolderInfo, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// Same conversion as in FolderGetDetails, but for the requested folder alone.
					folderInfo = Convert.ToInterface_FolderInfoEx(xfolderInfo);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Only whether the folder info is present is logged, none of its fields.
					this.LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + ((folderInfo == null) ? ", null" : "") + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches data of an existing folder. The lookup works via a unique key.
		/// </summary>
		/// <param name="key">The unique key.</param>
		/// <param name="folderInfo">The requested folder.</param>
		public ServiceResult FolderGetInfoByKey(string key, out FolderInfoEx folderInfo)
		{
			this.LogMethodHeader("FolderGetInfoByKey");
			this.LogMethodParams(MethodParametersType.Request, "key", "[" + key + "]");

			// -----

			ServiceResult serviceResult = null;
			folderInfo = null;

			try
			{
				// The lookup sends only the key, with no folder id. It reads back what
				// FolderCreateKey attached.
				string xkey = Convert.ToWS_String(key);
				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.FolderInfoEx xfolderInfo = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderGetInfoByKey(this.m_authenticationTicket, xkey, out xfolderInfo, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// A successful reply may still carry a null folder. The response log below
					// records that as "<FolderInfoEx, null>".
					folderInfo = Convert.ToInterface_FolderInfoEx(xfolderInfo);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					this.LogMethodParams(MethodParametersType.Response, "folderInfo", "<FolderInfoEx" + ((folderInfo == null) ? ", null" : "") + ">");
				}
			}
			catch (Exception exception)
			{
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		/// <summary>
		/// Fetches all keys of an existing folder.
		/// </summary>
		/// <param name="id">The folder ID.</param>
		/// <param name="keyList">The requested keys.</param>
		public ServiceResult FolderGetKeyList(string id, out string[] keyList)
		{
			this.LogMethodHeader("FolderGetKeyList");
			this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			// -----

			ServiceResult serviceResult = null;
			// keyList stays null after a failed reply, which is different from an empty array
			// returned on success.
			keyList = null;

			try
			{
				string xid = Convert.ToWS_String(id);
				string[] xkeyList = null;

				// -----

				RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ServiceResult xserviceResult = this.m_pProxy.FolderGetKeyList(this.m_authenticationTicket, xid, out xkeyList, out this.m_authenticationTicket);
				if (xserviceResult.Success)
				{
					// The key strings pass through ToInterface_Array_String before being handed to
					// the caller.
					keyList = Convert.ToInterface_Array_String(xkeyList);
				}

				// -----

				serviceResult = this.CreateServiceResult(xserviceResult);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
				if (serviceResult.Success)
				{
					// Only the number of keys is logged, for example "<Array, Length=2>", not the
					// keys themselves.
					this.LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + ((keyList == null) ? "null" : "Length=" + keyList.Length) + ">");
				}
			}
			catch (Exception exception)
			{
				// As in every method here, an exception ends as a failed result logged with the
				// Technical failure type.
				serviceResult = this.CreateServiceResultFailed(exception);
				this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// -----

			return serviceResult;
		}

		#endregion
	}
}
