/*
 * Forwards file content, file version, chunked upload and folder calls from the IStudioService
 * interface to a REST backend, with one POST endpoint under /api per method. Every method follows
 * the same path: it logs the method header and the bracketed request values, then copies each
 * argument into a request object through the Convert.ToWS_ helpers. It sends that object as a JSON
 * body through the shared client field, turns the response's serviceResult into an
 * Interface.ServiceResult and, on success, converts the payload back through the
 * Convert.ToInterface_ helpers into the out parameters. Failures reported by the backend are
 * logged with the Service type, while any exception inside the try block becomes a failed result
 * logged with the Technical type. FileWriteContentPartStart is the only method here that yields an
 * uploadId and correlationId, which FileWriteContentPartContinue and FileWriteContentPartComplete
 * take back as inputs.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    using System;
    using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
    using IceNet.Core;

    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Sends the uuid to /api/FileContentDestroy and returns only the converted service result,
        /// because this call has no out values; on success the response is logged with no
        /// parameters, which still records that the call completed.
        /// </summary>
        public Interface.ServiceResult FileContentDestroy(System.String uuid)
        {
            // Header and request logging run before the try block, so an exception thrown while
            // logging is not turned into a failed result and reaches the caller instead.
            LogMethodHeader("FileContentDestroy");
            // String concatenation treats a null uuid as empty, so a null and an empty uuid both
            // log as "[]", while "abc" logs as "[abc]".
            LogMethodParams(MethodParametersType.Request, "uuid", "["+uuid+"]");
            // Starts as null, but every path assigns it before the return: the try block at the
            // CreateServiceResult call, or the catch block if anything before that throws.
            Interface.ServiceResult result = null;

            try
            {
                FileContentDestroyRequest request = new FileContentDestroyRequest();
                request.uuid = Convert.ToWS_String(uuid);

                var req = new RestSharp.RestRequest("/api/FileContentDestroy", RestSharp.Method.POST);
                req.AddJsonBody(request);

                // If ExecuteRequest returns null, reading response.serviceResult on the next step
                // throws a NullReferenceException, which the catch block turns into a Technical
                // failure.
                var response = client.ExecuteRequest<FileContentDestroyResponse>(req);

                // The result is converted before either logging call because both the Service-type
                // logging and the success check below read this converted object.
                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                // Runs on every path that did not throw, whether or not the call succeeded, and
                // tags backend-reported failures as Service so they can be told apart from the
                // Technical failures logged in the catch block.
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                // Any exception from building the request, sending it or converting the response
                // lands here and replaces whatever result the try block had already set.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Looks up a single file content by uuid and hands back its converted FileContentInfo
        /// through fileContent.
        /// </summary>
        public Interface.ServiceResult FileContentGetInfoByUuid(System.String uuid, out Interface.FileContentInfo fileContent)
        {
            LogMethodHeader("FileContentGetInfoByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", "["+uuid+"]");
            Interface.ServiceResult result = null;

            // An out parameter must be assigned on every path, and setting it to null before the
            // try block means a failed or throwing call gives the caller null.
            fileContent = null;
            try
            {
                FileContentGetInfoByUuidRequest request = new FileContentGetInfoByUuidRequest();
                request.uuid = Convert.ToWS_String(uuid);

                var req = new RestSharp.RestRequest("/api/FileContentGetInfoByUuid", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileContentGetInfoByUuidResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The response's fileContent is read and converted only when the backend
                    // reported success, so a failure response's payload is ignored.
                    fileContent = Convert.ToInterface_FileContentInfo(response.fileContent);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The object itself is not written to the log: a non-null value logs as
                    // "<FileContentInfo>" and a null one as "<FileContentInfo, null>", which makes
                    // a successful lookup that returned nothing visible in the log.
                    LogMethodParams(MethodParametersType.Response, "fileContent", "<FileContentInfo" + (fileContent == null ? ", null" : "") + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Requests file contents that match a hash; maxResults is passed through
        /// Convert.ToWS_Int32 without any range check in this method, so zero or negative values go
        /// to the backend as given.
        /// </summary>
        public Interface.ServiceResult FileContentGetListByHash(System.String hash, System.Int32 maxResults, out Interface.FileContentInfo[] fileContents)
        {
            LogMethodHeader("FileContentGetListByHash");
            // Parameters are logged as name and bracketed value pairs, so hash "abc" with
            // maxResults 50 logs "[abc]" and "[50]".
            LogMethodParams(MethodParametersType.Request, "hash", "["+hash+"]", "maxResults", "["+maxResults+"]");
            Interface.ServiceResult result = null;

            fileContents = null;
            try
            {
                FileContentGetListByHashRequest request = new FileContentGetListByHashRequest();
                request.hash = Convert.ToWS_String(hash);
                request.maxResults = Convert.ToWS_Int32(maxResults);

                var req = new RestSharp.RestRequest("/api/FileContentGetListByHash", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileContentGetListByHashResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The whole array is converted in one call, so the out parameter is either the
                    // converted array or stays null if this step throws.
                    fileContents = Convert.ToInterface_Array_FileContentInfo(response.fileContents);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only the array length is logged: three matches log as "<Array, Length=3>"
                    // and a null array as "<Array, null>", which keeps element data out of the
                    // log.
                    LogMethodParams(MethodParametersType.Response, "fileContents", "<Array, " + (fileContents == null ? "null" : "Length="+fileContents.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Fetches the usage records of one file content by uuid and returns them as a converted
        /// FileContentUsageInfo array through usages.
        /// </summary>
        public Interface.ServiceResult FileContentGetUsagesByUuid(System.String uuid, out Interface.FileContentUsageInfo[] usages)
        {
            LogMethodHeader("FileContentGetUsagesByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", "["+uuid+"]");
            Interface.ServiceResult result = null;

            usages = null;
            try
            {
                FileContentGetUsagesByUuidRequest request = new FileContentGetUsagesByUuidRequest();
                request.uuid = Convert.ToWS_String(uuid);

                var req = new RestSharp.RestRequest("/api/FileContentGetUsagesByUuid", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileContentGetUsagesByUuidResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Conversion is skipped on failure, so usages keeps the null set before the
                    // try block whenever the backend reports an error.
                    usages = Convert.ToInterface_Array_FileContentUsageInfo(response.usages);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // As with the other array results, only the length is logged; two usages log
                    // as "<Array, Length=2>".
                    LogMethodParams(MethodParametersType.Response, "usages", "<Array, " + (usages == null ? "null" : "Length="+usages.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Reads the whole content of a file content record, identified by uuid, in one response
        /// and returns the bytes through content.
        /// </summary>
        public Interface.ServiceResult FileContentReadContentByUuid(System.String uuid, out Byte[] content)
        {
            LogMethodHeader("FileContentReadContentByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", "["+uuid+"]");
            Interface.ServiceResult result = null;

            content = null;
            try
            {
                FileContentReadContentByUuidRequest request = new FileContentReadContentByUuidRequest();
                request.uuid = Convert.ToWS_String(uuid);

                var req = new RestSharp.RestRequest("/api/FileContentReadContentByUuid", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileContentReadContentByUuidResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Binary data goes through Convert.ToInterface_Binary like every other byte
                    // payload in this class, so the caller receives whatever that helper produces
                    // from the response field.
                    content = Convert.ToInterface_Binary(response.content);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The bytes are never logged, only their count: a 4096-byte result logs
                    // "<Array, Length=4096>".
                    LogMethodParams(MethodParametersType.Response, "content", "<Array, " + (content == null ? "null" : "Length="+content.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a new size and hash for the file content with the given uuid and returns only the
        /// service result; size is a 64-bit value, so contents larger than the Int32 range can be
        /// described.
        /// </summary>
        public Interface.ServiceResult FileContentUpdateByUuid(System.String uuid, System.Int64 size, System.String hash)
        {
            LogMethodHeader("FileContentUpdateByUuid");
            // All three request values are logged, e.g. uuid "u1", size 2048 and hash "h" log as
            // "[u1]", "[2048]" and "[h]".
            LogMethodParams(MethodParametersType.Request, "uuid", "["+uuid+"]", "size", "["+size+"]", "hash", "["+hash+"]");
            Interface.ServiceResult result = null;

            try
            {
                FileContentUpdateByUuidRequest request = new FileContentUpdateByUuidRequest();
                request.uuid = Convert.ToWS_String(uuid);
                request.size = Convert.ToWS_Int64(size);
                request.hash = Convert.ToWS_String(hash);

                var req = new RestSharp.RestRequest("/api/FileContentUpdateByUuid", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileContentUpdateByUuidResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Asks the backend to remove one content version of a file, addressed by the file id
        /// together with a 64-bit version number.
        /// </summary>
        public Interface.ServiceResult FileDestroyContentVersion(System.String id, System.Int64 version)
        {
            LogMethodHeader("FileDestroyContentVersion");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "version", "["+version+"]");
            Interface.ServiceResult result = null;

            try
            {
                FileDestroyContentVersionRequest request = new FileDestroyContentVersionRequest();
                request.id = Convert.ToWS_String(id);
                request.version = Convert.ToWS_Int64(version);

                var req = new RestSharp.RestRequest("/api/FileDestroyContentVersion", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileDestroyContentVersionResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Lists the content versions of the file with the given id and returns them as a converted
        /// ContentVersionInfo array through contentVersionList.
        /// </summary>
        public Interface.ServiceResult FileGetContentVersions(System.String id, out Interface.ContentVersionInfo[] contentVersionList)
        {
            LogMethodHeader("FileGetContentVersions");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult result = null;

            contentVersionList = null;
            try
            {
                FileGetContentVersionsRequest request = new FileGetContentVersionsRequest();
                request.id = Convert.ToWS_String(id);

                var req = new RestSharp.RestRequest("/api/FileGetContentVersions", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileGetContentVersionsResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Runs only after success, so contentVersionList stays null when the backend
                    // reports a failure.
                    contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(response.contentVersionList);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "contentVersionList", "<Array, " + (contentVersionList == null ? "null" : "Length="+contentVersionList.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Requests a read URL for one version of a file; the clientUrl flag is passed to the
        /// backend unchanged and only affects the result on the server side.
        /// </summary>
        public Interface.ServiceResult FileGetIceVaultUrlRead(System.String id, System.Int64 version, System.Boolean clientUrl, out System.String url)
        {
            LogMethodHeader("FileGetIceVaultUrlRead");
            // Booleans log through their ToString form, so clientUrl true appears as "[True]".
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "version", "["+version+"]", "clientUrl", "["+clientUrl+"]");
            Interface.ServiceResult result = null;

            url = null;
            try
            {
                FileGetIceVaultUrlReadRequest request = new FileGetIceVaultUrlReadRequest();
                request.id = Convert.ToWS_String(id);
                request.version = Convert.ToWS_Int64(version);
                request.clientUrl = Convert.ToWS_Boolean(clientUrl);

                var req = new RestSharp.RestRequest("/api/FileGetIceVaultUrlRead", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileGetIceVaultUrlReadResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The url is filled only on success and otherwise keeps the null set before
                    // the try block.
                    url = Convert.ToInterface_String(response.url);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Unlike the byte arrays, the url string is written to the log in full, inside
                    // brackets.
                    LogMethodParams(MethodParametersType.Response, "url", "["+url+"]");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Reads the content of a file by id alone, without the version argument that
        /// FileReadContentPart takes, and returns all bytes through content in one response.
        /// </summary>
        public Interface.ServiceResult FileReadContent(System.String id, out Byte[] content)
        {
            LogMethodHeader("FileReadContent");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");
            Interface.ServiceResult result = null;

            content = null;
            try
            {
                FileReadContentRequest request = new FileReadContentRequest();
                request.id = Convert.ToWS_String(id);

                var req = new RestSharp.RestRequest("/api/FileReadContent", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileReadContentResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    content = Convert.ToInterface_Binary(response.content);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only the byte count is logged, the same as for FileContentReadContentByUuid.
                    LogMethodParams(MethodParametersType.Response, "content", "<Array, " + (content == null ? "null" : "Length="+content.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Reads one slice of a given file version, starting at the 64-bit partOffset and asking
        /// for up to partSize bytes, and returns that slice together with the total content size
        /// reported by the backend.
        /// </summary>
        public Interface.ServiceResult FileReadContentPart(System.String id, System.Int64 version, System.Int64 partOffset, System.Int32 partSize, out System.Int32 totalContentSize, out Byte[] partContent)
        {
            LogMethodHeader("FileReadContentPart");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "version", "["+version+"]", "partOffset", "["+partOffset+"]", "partSize", "["+partSize+"]");
            Interface.ServiceResult result = null;

            // Both outputs get defaults before the try block, so a failed call reports a total
            // size of 0 and a null part.
            totalContentSize = 0;
            partContent = null;
            try
            {
                FileReadContentPartRequest request = new FileReadContentPartRequest();
                request.id = Convert.ToWS_String(id);
                request.version = Convert.ToWS_Int64(version);
                request.partOffset = Convert.ToWS_Int64(partOffset);
                // partOffset is sent as Int64 while partSize and the returned total are Int32, and
                // all of them are copied without range checks.
                request.partSize = Convert.ToWS_Int32(partSize);

                var req = new RestSharp.RestRequest("/api/FileReadContentPart", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileReadContentPartResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    totalContentSize = Convert.ToInterface_Int32(response.totalContentSize);
                    partContent = Convert.ToInterface_Binary(response.partContent);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // A total of 10000 with a 4096-byte part logs "[10000]" and "<Array,
                    // Length=4096>".
                    LogMethodParams(MethodParametersType.Response, "totalContentSize", "["+totalContentSize+"]", "partContent", "<Array, " + (partContent == null ? "null" : "Length="+partContent.Length) + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends the folder id, the uploadId and correlationId that FileWriteContentPartStart
        /// returned, and the number of parts, and returns only the service result.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartComplete(System.String folderId, System.String uploadId, System.String correlationId, System.Int32 partCount)
        {
            LogMethodHeader("FileWriteContentPartComplete");
            LogMethodParams(MethodParametersType.Request, "folderId", "["+folderId+"]", "uploadId", "["+uploadId+"]", "correlationId", "["+correlationId+"]", "partCount", "["+partCount+"]");
            Interface.ServiceResult result = null;

            try
            {
                FileWriteContentPartCompleteRequest request = new FileWriteContentPartCompleteRequest();
                request.folderId = Convert.ToWS_String(folderId);
                request.uploadId = Convert.ToWS_String(uploadId);
                request.correlationId = Convert.ToWS_String(correlationId);
                request.partCount = Convert.ToWS_Int32(partCount);

                var req = new RestSharp.RestRequest("/api/FileWriteContentPartComplete", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileWriteContentPartCompleteResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends one chunk of an upload, identified by the uploadId and correlationId from
        /// FileWriteContentPartStart, with its partNumber, its 64-bit offset and its bytes.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartContinue(System.String folderId, System.String uploadId, System.String correlationId, System.Int32 partNumber, System.Int64 offset, System.Byte[] content)
        {
            LogMethodHeader("FileWriteContentPartContinue");
            // The content is logged by length only, so a 1024-byte chunk logs "<Array,
            // Length=1024>" and a null chunk logs "<Array, null>" without failing the logging.
            LogMethodParams(MethodParametersType.Request, "folderId", "["+folderId+"]", "uploadId", "["+uploadId+"]", "correlationId", "["+correlationId+"]", "partNumber", "["+partNumber+"]", "offset", "["+offset+"]", "content", "<Array, " + (content == null ? "null" : "Length="+content.Length) + ">");
            Interface.ServiceResult result = null;

            try
            {
                FileWriteContentPartContinueRequest request = new FileWriteContentPartContinueRequest();
                request.folderId = Convert.ToWS_String(folderId);
                request.uploadId = Convert.ToWS_String(uploadId);
                request.correlationId = Convert.ToWS_String(correlationId);
                request.partNumber = Convert.ToWS_Int32(partNumber);
                request.offset = Convert.ToWS_Int64(offset);
                // The chunk bytes go through Convert.ToWS_Binary before being serialized into the
                // JSON body together with the other fields.
                request.content = Convert.ToWS_Binary(content);

                var req = new RestSharp.RestRequest("/api/FileWriteContentPartContinue", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileWriteContentPartContinueResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Opens a chunked upload by sending the target folder, the vault name and the expected
        /// file size and hash, and returns the two identifiers the later part calls need.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartStart(System.String folderId, System.String vaultName, System.Int64 fileSize, System.String fileHash, out System.String uploadId, out System.String correlationId)
        {
            LogMethodHeader("FileWriteContentPartStart");
            LogMethodParams(MethodParametersType.Request, "folderId", "["+folderId+"]", "vaultName", "["+vaultName+"]", "fileSize", "["+fileSize+"]", "fileHash", "["+fileHash+"]");
            Interface.ServiceResult result = null;

            // Both identifiers start as null, so a caller that ignores a failed result passes null
            // values into the later Continue and Complete calls.
            uploadId = null;
            correlationId = null;
            try
            {
                FileWriteContentPartStartRequest request = new FileWriteContentPartStartRequest();
                request.folderId = Convert.ToWS_String(folderId);
                request.vaultName = Convert.ToWS_String(vaultName);
                request.fileSize = Convert.ToWS_Int64(fileSize);
                request.fileHash = Convert.ToWS_String(fileHash);

                var req = new RestSharp.RestRequest("/api/FileWriteContentPartStart", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileWriteContentPartStartResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    uploadId = Convert.ToInterface_String(response.uploadId);
                    // Both identifiers are converted in the same success branch, one after the
                    // other.
                    correlationId = Convert.ToInterface_String(response.correlationId);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Both identifiers are logged in full, so the log entries for one upload can
                    // be matched by uploadId and correlationId.
                    LogMethodParams(MethodParametersType.Response, "uploadId", "["+uploadId+"]", "correlationId", "["+correlationId+"]");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends the file id, an uploadId, a description, a file name and the newFileVersion flag,
        /// and returns the resulting ContentVersionInfo.
        /// </summary>
        public Interface.ServiceResult FileWriteVersion(System.String id, System.String uploadId, System.String description, System.String fileName, System.Boolean newFileVersion, out Interface.ContentVersionInfo contentVersionInfo)
        {
            LogMethodHeader("FileWriteVersion");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "uploadId", "["+uploadId+"]", "description", "["+description+"]", "fileName", "["+fileName+"]", "newFileVersion", "["+newFileVersion+"]");
            Interface.ServiceResult result = null;

            contentVersionInfo = null;
            try
            {
                FileWriteVersionRequest request = new FileWriteVersionRequest();
                request.id = Convert.ToWS_String(id);
                request.uploadId = Convert.ToWS_String(uploadId);
                request.description = Convert.ToWS_String(description);
                request.fileName = Convert.ToWS_String(fileName);
                request.newFileVersion = Convert.ToWS_Boolean(newFileVersion);

                var req = new RestSharp.RestRequest("/api/FileWriteVersion", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FileWriteVersionResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The version info is converted only on success and otherwise stays null.
                    contentVersionInfo = Convert.ToInterface_ContentVersionInfo(response.contentVersionInfo);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Logs "<ContentVersionInfo>" or "<ContentVersionInfo, null>" instead of the
                    // object's fields.
                    LogMethodParams(MethodParametersType.Response, "contentVersionInfo", "<ContentVersionInfo" + (contentVersionInfo == null ? ", null" : "") + ">");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Creates a folder under parentId with the given name and description and returns the new
        /// folder's id through id.
        /// </summary>
        public Interface.ServiceResult FolderCreate(System.String parentId, System.String name, System.String description, out System.String id)
        {
            LogMethodHeader("FolderCreate");
            LogMethodParams(MethodParametersType.Request, "parentId", "["+parentId+"]", "name", "["+name+"]", "description", "["+description+"]");
            Interface.ServiceResult result = null;

            id = null;
            try
            {
                FolderCreateRequest request = new FolderCreateRequest();
                request.parentId = Convert.ToWS_String(parentId);
                request.name = Convert.ToWS_String(name);
                request.description = Convert.ToWS_String(description);

                var req = new RestSharp.RestRequest("/api/FolderCreate", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FolderCreateResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The new id is filled only when the backend reports success, so a failed
                    // creation leaves id null.
                    id = Convert.ToInterface_String(response.id);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "id", "["+id+"]");
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a folder id and a key string to /api/FolderCreateKey and returns only the service
        /// result, because the call has no out values.
        /// </summary>
        public Interface.ServiceResult FolderCreateKey(System.String id, System.String key)
        {
            LogMethodHeader("FolderCreateKey");
            // Both values are logged as they are, inside brackets, like every other string
            // argument in this class.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "key", "["+key+"]");
            Interface.ServiceResult result = null;

            try
            {
                FolderCreateKeyRequest request = new FolderCreateKeyRequest();
                request.id = Convert.ToWS_String(id);
                request.key = Convert.ToWS_String(key);

                var req = new RestSharp.RestRequest("/api/FolderCreateKey", RestSharp.Method.POST);
                req.AddJsonBody(request);

                var response = client.ExecuteRequest<FolderCreateKeyResponse>(req);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

    }
}
