/*
 * Wraps a generated web-service proxy for file content, file and folder operations behind the
 * IStudioServiceImpl contract, and every method follows the same sequence. A method logs its name
 * and request arguments, converts each argument with a ToWS_ helper, calls the matching m_pProxy
 * operation, and converts outputs with a ToInterface_ helper only when the proxy result reports
 * success. The proxy result is then mapped to the interface ServiceResult and logged, and on
 * success the response values are logged in short form. Every proxy call sends
 * m_authenticationTicket and writes the ticket returned by the service back into that same field,
 * so each call sends the ticket left by the call before it. Exceptions are caught and returned as
 * a failed ServiceResult instead of being thrown to the caller.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        #region .: FileContent Service :.


        /// <summary>
        /// Method returns file content usages
        /// </summary>
        /// <param name="uuid">FileContent UUID</param>
        /// <param name="usages">FileContent usage info container</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileContentGetUsagesByUuid(
            string uuid, out FileContentUsageInfo[] usages)
        {
            // The method name and arguments are logged before the try block, so the request is
            // recorded even when a later conversion or the proxy call throws.
            LogMethodHeader("FileContentGetUsagesByUuid");
            // String concatenation turns a null uuid into "[]", so a null uuid and an empty uuid
            // produce the same log text.
            LogMethodParams(MethodParametersType.Request,
                "uuid", "[" + uuid + "]"
            );

            // Both the try path and the catch path assign this before the single return, so the
            // method never returns null from here.
            ServiceResult rtValue = null;
            // An out parameter must be assigned on every path; presetting it means a service
            // failure or an exception leaves the caller with null rather than a partly filled
            // array.
            usages = null;

            try
            {
                // Each argument is converted into the proxy's representation before the call, and
                // each output is converted back with a ToInterface_ helper afterwards.
                String uuid_String = Convert.ToWS_String(uuid);
                Proxy.FileContentUsageInfo[] usages_Array_FileContentUsageInfo = null;

                // The ticket field is both sent and overwritten through the out argument, so after
                // this call m_authenticationTicket holds the ticket the service returned and the
                // next call on this instance sends that value.
                Proxy.ServiceResult retValue = m_pProxy.FileContentGetUsagesByUuid(m_authenticationTicket,uuid_String, out usages_Array_FileContentUsageInfo, out m_authenticationTicket);
                // The proxy array is converted only when the service reports success, so on a
                // service-level failure usages stays null whatever the proxy put in its own out
                // array.
                if (retValue.Success)
                {
                  usages = Convert.ToInterface_Array_FileContentUsageInfo(usages_Array_FileContentUsageInfo);
                }
                // The proxy result is mapped for every outcome, success or not; callers see only
                // this mapped ServiceResult, never the proxy object.
                rtValue = CreateServiceResult(retValue);



                // This outcome is logged under the service category, keeping it apart from the
                // technical category that the catch block uses for exceptions.
                LogServiceResult(rtValue, FailedServiceResultType.Service);
                // Response values are logged only on success, and the array is logged by length
                // alone: three usages appear as "<Array, Length=3>", a null array as "<Array,
                // null>".
                if (rtValue.Success)
                {
                  LogMethodParams(MethodParametersType.Response,
                    "usages", "<Array, " + (usages == null ? "null" : "Length=" + usages.Length) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // An exception from a converter, the proxy call or the logging above lands here
                // and becomes a failed result, so callers must check the returned ServiceResult
                // rather than catch exceptions.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            // On any failure path usages is still the null assigned before the try block.
            return rtValue;
        }

        /// <summary>
        /// Method returns file content
        /// </summary>
        /// <param name="uuid">FileContent UUID</param>
        /// <param name="content">FileContent content container</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileContentReadContentByUuid(
            String uuid, out byte[] content)
        {
            // Follows the same log, convert, call and map sequence as the usage lookup, returning
            // the whole content as one byte array.
            LogMethodHeader("FileContentReadContentByUuid");
            LogMethodParams(MethodParametersType.Request,
                "uuid", "[" + uuid + "]"
            );

            ServiceResult rtValue = null;
            // Remains null unless the service reports success, so callers should test the returned
            // result before reading content.
            content = null;

            try
            {
                String uuid_String = Convert.ToWS_String(uuid);
                Byte[] content_Array_Byte = null;

                // The full content arrives in a single response; FileReadContentPart exists for
                // reading a version piece by piece.
                Proxy.ServiceResult retValue = m_pProxy.FileContentReadContentByUuid(m_authenticationTicket,uuid_String, out content_Array_Byte, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // Converted only on success; after a service failure content stays null.
                  content = Convert.ToInterface_Array_Byte(content_Array_Byte);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Only the byte count is logged, never the bytes, so a 2,048-byte content
                  // appears as "<Array, Length=2048>".
                  LogMethodParams(MethodParametersType.Response,
                    "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // After an exception content is still null and the failure is reported only
                // through the returned result.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method updates file content metadata
        /// </summary>
        /// <param name="uuid">File content UUID</param>
        /// <param name="size">Updated content size</param>
        /// <param name="hash">Updated content hash</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileContentUpdateByUuid(
            String uuid, Int64 size, String hash)
        {
            // Sends a new size and hash for the content identified by uuid; apart from the result
            // and the refreshed ticket nothing is returned.
            LogMethodHeader("FileContentUpdateByUuid");
            // size is logged in decimal, e.g. "[1048576]"; a null hash logs as "[]".
            LogMethodParams(MethodParametersType.Request,
                "uuid", "[" + uuid + "]",
                "size", "[" + size + "]",
                "hash", "[" + hash + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String uuid_String = Convert.ToWS_String(uuid);
                // size goes through the Int64 converter unchanged in width, so the full 64-bit
                // range reaches the proxy.
                Int64 size_Int64 = Convert.ToWS_Int64(size);
                String hash_String = Convert.ToWS_String(hash);

                // As with every call here, the returned ticket replaces m_authenticationTicket.
                Proxy.ServiceResult retValue = m_pProxy.FileContentUpdateByUuid(m_authenticationTicket,uuid_String, size_Int64, hash_String, out m_authenticationTicket);
                bool res = retValue.Success;
                // size and hash are passed on with no local check, so whether a value such as a
                // negative size is accepted is decided by the service and shows up only in this
                // result.
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // With no outputs, the success log call is made with no name and value pairs.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }
        #endregion

        #region .: File Service :.

        /// <summary>
        /// Destroy file content version (only for file administrator)
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="version">File item content version</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileDestroyContentVersion(
            String id, Int64 version)
        {
            // Targets one content version of a file item, addressed by the item id plus the
            // version number.
            LogMethodHeader("FileDestroyContentVersion");
            // Both id and version are logged, so a removal request can be traced to the exact
            // version even if it fails.
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "version", "[" + version + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Int64 version_Int64 = Convert.ToWS_Int64(version);

                // The administrator restriction in the summary is not checked in this client; a
                // refusal from the service comes back only through retValue.
                Proxy.ServiceResult retValue = m_pProxy.FileDestroyContentVersion(m_authenticationTicket,id_String, version_Int64, out m_authenticationTicket);
                bool res = retValue.Success;
                // The mapped result is the only outcome of this call; no local state other than
                // the ticket changes.
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success, with no response values to show.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // A transport or conversion exception becomes a failed result here, so the caller
                // cannot tell from an exception whether the version was removed.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method returns file item all content versions
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="contentVersionList">Content version information list</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileGetContentVersions(
            String id, out ContentVersionInfo[] contentVersionList)
        {
            // Lists every stored content version of one file item by its id.
            LogMethodHeader("FileGetContentVersions");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            ServiceResult rtValue = null;
            // Null until a successful response, which lets callers tell a failed call from an
            // empty version list only through the result code.
            contentVersionList = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Proxy.ContentVersionInfo[] contentVersionList_Array_ContentVersionInfo = null;

                // The proxy fills its own array type, which is converted below only on success.
                Proxy.ServiceResult retValue = m_pProxy.FileGetContentVersions(m_authenticationTicket,id_String, out contentVersionList_Array_ContentVersionInfo, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // The ToInterface_ converter builds the interface array from the proxy array; on
                  // failure this line is skipped and contentVersionList stays null.
                  contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(contentVersionList_Array_ContentVersionInfo);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Only the count is logged, e.g. "<Array, Length=5>" for five versions, or
                  // "<Array, null>" if the service returned no array.
                  LogMethodParams(MethodParametersType.Response,
                    "contentVersionList", "<Array, " + (contentVersionList == null ? "null" : "Length=" + contentVersionList.Length) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // On an exception the list stays null and the failure category is technical.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Get File IceVault Url (read)
        /// </summary>
        /// <param name="id">File Id</param>
        /// <param name="version">File item content version</param>
        /// <param name="clientUrl">True - for client, False - for server</param>
        /// <param name="url">IceVault read url</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileGetIceVaultUrlRead(
            String id, Int64 version, Boolean clientUrl, out String url)
        {
            // Requests a read URL for one content version of a file; clientUrl selects the client
            // or the server form, as the summary describes.
            LogMethodHeader("FileGetIceVaultUrlRead");
            // Booleans log as "[True]" or "[False]", so a trace shows which URL form was
            // requested.
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "version", "[" + version + "]",
                "clientUrl", "[" + clientUrl + "]"
            );

            ServiceResult rtValue = null;
            // Stays null unless the service reports success.
            url = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Int64 version_Int64 = Convert.ToWS_Int64(version);
                // The flag is converted like the other arguments before being passed to the proxy.
                Boolean clientUrl_Boolean = Convert.ToWS_Boolean(clientUrl);
                String url_String = null;

                // The URL comes back through its own out argument, separate from the refreshed
                // ticket.
                Proxy.ServiceResult retValue = m_pProxy.FileGetIceVaultUrlRead(m_authenticationTicket,id_String, version_Int64, clientUrl_Boolean, out url_String, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // The string is converted only on success; a failed call leaves url null.
                  url = Convert.ToInterface_String(url_String);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Unlike the arrays elsewhere in this class, the URL is written in full to the
                  // response log.
                  LogMethodParams(MethodParametersType.Response,
                    "url", "[" + url + "]"
                );
                }
            }
            catch (Exception e)
            {
                // Any exception leaves url null and is reported through the returned result.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method reads file content
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="content">File content</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileReadContent(
            String id, out byte[] content)
        {
            // Reads the content of a file item in one call; the request carries only the id, with
            // no version argument.
            LogMethodHeader("FileReadContent");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            ServiceResult rtValue = null;
            // Null unless the service reports success.
            content = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Byte[] content_Array_Byte = null;

                // The whole content is returned as one byte array in a single response.
                Proxy.ServiceResult retValue = m_pProxy.FileReadContent(m_authenticationTicket,id_String, out content_Array_Byte, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // Converted only on success, so a failed read leaves content null.
                  content = Convert.ToInterface_Array_Byte(content_Array_Byte);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logs the size of the returned content, not its bytes.
                  LogMethodParams(MethodParametersType.Response,
                    "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves content null and becomes a failed result.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method reads file content chunk
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="version">File item content version</param>
        /// <param name="partOffset">Start content chunk file position</param>
        /// <param name="partSize">Content chunk size</param>
        /// <param name="totalContentSize">Total content size</param>
        /// <param name="partContent">Chunk content</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileReadContentPart(
            String id, Int64 version,
            Int64 partOffset, Int32 partSize,
            out int totalContentSize, out byte[] partContent)
        {
            // Reads one slice of one content version, so a caller can fetch a large content over
            // several calls by moving partOffset forward.
            LogMethodHeader("FileReadContentPart");
            // partOffset is 64-bit while partSize and the returned totalContentSize are 32-bit;
            // all four request values are logged.
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "version", "[" + version + "]",
                "partOffset", "[" + partOffset + "]",
                "partSize", "[" + partSize + "]"
            );

            ServiceResult rtValue = null;
            // Preset to 0 so that any failure reports a zero total instead of a stale value.
            totalContentSize = 0;
            // Null unless the service reports success.
            partContent = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Int64 version_Int64 = Convert.ToWS_Int64(version);
                Int64 partOffset_Int64 = Convert.ToWS_Int64(partOffset);
                // partSize passes through the Int32 converter and partOffset through the Int64
                // one, keeping the proxy's widths.
                Int32 partSize_Int32 = Convert.ToWS_Int32(partSize);
                // Local receivers for the proxy's out values; they are copied to the caller's out
                // parameters only on success.
                Int32 totalContentSize_Int32 = 0;
                Byte[] partContent_Array_Byte = null;

                // One call returns both the slice and the total size, so a caller learns the total
                // from the first read. With a total of 10,000 and a partSize of 4,096, a caller
                // would request offsets 0, 4,096 and 8,192.
                Proxy.ServiceResult retValue = m_pProxy.FileReadContentPart(m_authenticationTicket,id_String, version_Int64, partOffset_Int64, partSize_Int32, out totalContentSize_Int32, out partContent_Array_Byte, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // Both outputs are set together only on success; on failure totalContentSize
                  // stays 0 and partContent stays null.
                  totalContentSize = Convert.ToInterface_Int32(totalContentSize_Int32);
                  partContent = Convert.ToInterface_Array_Byte(partContent_Array_Byte);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logs the total size and the slice length, e.g. "[10000]" and "<Array,
                  // Length=4096>".
                  LogMethodParams(MethodParametersType.Response,
                    "totalContentSize", "[" + totalContentSize + "]",
                    "partContent", "<Array, " + (partContent == null ? "null" : "Length=" + partContent.Length) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves both outputs at their preset values, 0 and null.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method completing writing to file content chunk
        /// </summary>
        /// <param name="folderId">Folder Id, where files saved</param>
        /// <param name="uploadId">Upload id</param>
        /// <param name="correlationId">Upload correlation id</param>
        /// <param name="partCount">Chunks count</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileWriteContentPartComplete(
            String folderId, String uploadId,
            String correlationId, Int32 partCount)
        {
            // Closes a chunked upload: uploadId and correlationId have the same names as the
            // values FileWriteContentPartStart returns, and partCount is the number of chunks
            // sent, 3 after three chunks.
            LogMethodHeader("FileWriteContentPartComplete");
            // All four identifying values are logged, so a failed completion can be matched with
            // its start and continue entries.
            LogMethodParams(MethodParametersType.Request,
                "folderId", "[" + folderId + "]",
                "uploadId", "[" + uploadId + "]",
                "correlationId", "[" + correlationId + "]",
                "partCount", "[" + partCount + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String folderId_String = Convert.ToWS_String(folderId);
                String uploadId_String = Convert.ToWS_String(uploadId);
                String correlationId_String = Convert.ToWS_String(correlationId);
                // partCount is converted as a 32-bit value.
                Int32 partCount_Int32 = Convert.ToWS_Int32(partCount);

                // Nothing but the result and the refreshed ticket comes back from this call.
                Proxy.ServiceResult retValue = m_pProxy.FileWriteContentPartComplete(m_authenticationTicket,folderId_String, uploadId_String, correlationId_String, partCount_Int32, out m_authenticationTicket);
                bool res = retValue.Success;
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success, with no values to show.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // An exception here gives the caller no sign of whether the service finished the
                // upload; the result reports only a technical failure.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method continue writing to file content chunk
        /// </summary>
        /// <param name="folderId">Folder Id, where files saved</param>
        /// <param name="uploadId">Upload id</param>
        /// <param name="correlationId">Upload correlation id</param>
        /// <param name="partNumber">Current chunk number</param>
        /// <param name="offset">Current chunk offset in stream</param>
        /// <param name="content">Content</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileWriteContentPartContinue(
            String folderId, String uploadId,
            String correlationId, Int32 partNumber,
            Int64 offset, byte[] content)
        {
            // Sends one chunk of an upload, identified by the upload and correlation ids together
            // with the chunk number and its offset in the stream.
            LogMethodHeader("FileWriteContentPartContinue");
            // The chunk is logged by length, e.g. "<Array, Length=65536>", or "<Array, null>" for
            // a null chunk. The bytes are never logged.
            LogMethodParams(MethodParametersType.Request,
                "folderId", "[" + folderId + "]",
                "uploadId", "[" + uploadId + "]",
                "correlationId", "[" + correlationId + "]",
                "partNumber", "[" + partNumber + "]",
                "offset", "[" + offset + "]",
                "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">"
            );

            ServiceResult rtValue = null;

            try
            {
                String folderId_String = Convert.ToWS_String(folderId);
                String uploadId_String = Convert.ToWS_String(uploadId);
                String correlationId_String = Convert.ToWS_String(correlationId);
                // With 65,536-byte chunks, the first three chunks would carry offsets 0, 65,536
                // and 131,072; the offset goes through the Int64 converter below.
                Int32 partNumber_Int32 = Convert.ToWS_Int32(partNumber);
                Int64 offset_Int64 = Convert.ToWS_Int64(offset);
                // Unlike the other methods, this one also converts a byte array on the way in,
                // through ToWS_Array_Byte.
                Byte[] content_Array_Byte = Convert.ToWS_Array_Byte(content);

                // No data comes back for a chunk; success is known only from retValue.
                Proxy.ServiceResult retValue = m_pProxy.FileWriteContentPartContinue(m_authenticationTicket,folderId_String, uploadId_String, correlationId_String, partNumber_Int32, offset_Int64, content_Array_Byte, out m_authenticationTicket);
                bool res = retValue.Success;
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success, with no response values.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // An exception here leaves the caller unsure whether the chunk was stored; only
                // the failed result is returned.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method starts writing to file content chunk
        /// </summary>
        /// <param name="folderId">Folder Id, where files saved</param>
        /// <param name="vaultName">Vault Key, user vault</param>
        /// <param name="fileSize">File size</param>
        /// <param name="fileHash">File hash</param>
        /// <param name="uploadId">Upload identifier</param>
        /// <param name="correlationId">Upload correlation id</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileWriteContentPartStart(
            String folderId, String vaultName,
            Int64 fileSize, String fileHash,
            out string uploadId, out string correlationId)
        {
            // Opens a chunked upload into a folder of the named vault, declaring the total size
            // and hash first; the service answers with the two identifiers used by the later
            // upload calls.
            LogMethodHeader("FileWriteContentPartStart");
            // fileSize is logged in decimal and a null fileHash or vaultName logs as "[]".
            LogMethodParams(MethodParametersType.Request,
                "folderId", "[" + folderId + "]",
                "vaultName", "[" + vaultName + "]",
                "fileSize", "[" + fileSize + "]",
                "fileHash", "[" + fileHash + "]"
            );

            ServiceResult rtValue = null;
            // Both identifiers are preset to null so that a failed start hands back no
            // identifiers.
            uploadId = null;
            correlationId = null;

            try
            {
                String folderId_String = Convert.ToWS_String(folderId);
                String vaultName_String = Convert.ToWS_String(vaultName);
                Int64 fileSize_Int64 = Convert.ToWS_Int64(fileSize);
                String fileHash_String = Convert.ToWS_String(fileHash);
                // Local receivers for the identifiers the proxy returns.
                String uploadId_String = null;
                String correlationId_String = null;

                // The identifiers and the new ticket all come back through out arguments of this
                // single call.
                Proxy.ServiceResult retValue = m_pProxy.FileWriteContentPartStart(m_authenticationTicket,folderId_String, vaultName_String, fileSize_Int64, fileHash_String, out uploadId_String, out correlationId_String, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // Both identifiers are converted together, only on success; after a failure both
                  // remain null.
                  uploadId = Convert.ToInterface_String(uploadId_String);
                  correlationId = Convert.ToInterface_String(correlationId_String);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Both identifiers are logged in full, which ties this entry to the later
                  // continue and complete entries.
                  LogMethodParams(MethodParametersType.Response,
                    "uploadId", "[" + uploadId + "]",
                    "correlationId", "[" + correlationId + "]"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves both identifiers null.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method writes file version
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="uploadId">Upload identifier</param>
        /// <param name="description">New version description, can be empty</param>
        /// <param name="fileName">New file name, can be empty</param>
        /// <param name="newFileVersion">New file version or not</param>
        /// <param name="contentVersionInfo">New file version information</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FileWriteVersion(
            String id, String uploadId,
            String description, String fileName,
            Boolean newFileVersion, out ContentVersionInfo contentVersionInfo)
        {
            // Turns an upload, named by uploadId, into a content version of file item id;
            // newFileVersion selects, as the summary says, whether a new version is made.
            LogMethodHeader("FileWriteVersion");
            // description and fileName may be empty, per the summary; a null in either logs as
            // "[]", the same as an empty string.
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "uploadId", "[" + uploadId + "]",
                "description", "[" + description + "]",
                "fileName", "[" + fileName + "]",
                "newFileVersion", "[" + newFileVersion + "]"
            );

            ServiceResult rtValue = null;
            // Null unless the service reports success.
            contentVersionInfo = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                String uploadId_String = Convert.ToWS_String(uploadId);
                String description_String = Convert.ToWS_String(description);
                String fileName_String = Convert.ToWS_String(fileName);
                // The flag is converted and passed through; its effect is decided by the service.
                Boolean newFileVersion_Boolean = Convert.ToWS_Boolean(newFileVersion);
                Proxy.ContentVersionInfo contentVersionInfo_ContentVersionInfo = null;

                // The created version's information comes back through the proxy's own
                // ContentVersionInfo type.
                Proxy.ServiceResult retValue = m_pProxy.FileWriteVersion(m_authenticationTicket,id_String, uploadId_String, description_String, fileName_String, newFileVersion_Boolean, out contentVersionInfo_ContentVersionInfo, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // Converted to the interface type only on success.
                  contentVersionInfo = Convert.ToInterface_ContentVersionInfo(contentVersionInfo_ContentVersionInfo);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Only the presence of the returned object is logged: "<ContentVersionInfo>" or
                  // "<ContentVersionInfo, null>", never its fields.
                  LogMethodParams(MethodParametersType.Response,
                    "contentVersionInfo", contentVersionInfo == null ? "<ContentVersionInfo, null>" : "<ContentVersionInfo>"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves contentVersionInfo null.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }
        #endregion

        #region .: Folder Service :.

        /// <summary>
        /// Create file folder
        /// </summary>
        /// <param name="parentId">Parent file folder ID</param>
        /// <param name="name">File folder name</param>
        /// <param name="description">File folder description</param>
        /// <param name="id">New created file folder ID</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FolderCreate(
            String parentId, String name, String description, out String id)
        {
            // Creates a folder under parentId and returns the id the service gives the new folder.
            LogMethodHeader("FolderCreate");
            // parentId, name and description are logged; a null parentId logs as "[]".
            LogMethodParams(MethodParametersType.Request,
                "parentId", "[" + parentId + "]",
                "name", "[" + name + "]",
                "description", "[" + description + "]"
            );

            ServiceResult rtValue = null;
            // Null unless creation succeeds, so a null id after the call means no folder id was
            // returned.
            id = null;

            try
            {
                String parentId_String = Convert.ToWS_String(parentId);
                String name_String = Convert.ToWS_String(name);
                String description_String = Convert.ToWS_String(description);
                String id_String = null;

                // The new id arrives through an out argument alongside the refreshed ticket.
                Proxy.ServiceResult retValue = m_pProxy.FolderCreate(m_authenticationTicket,parentId_String, name_String, description_String, out id_String, out m_authenticationTicket);
                if (retValue.Success)
                {
                  // The id is converted only on success.
                  id = Convert.ToInterface_String(id_String);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // The new id is logged in full on success.
                  LogMethodParams(MethodParametersType.Response,
                    "id", "[" + id + "]"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves id null.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method creates folder key, only for folder administrators
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="key">File item key</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FolderCreateKey(
            String id, String key)
        {
            // Adds key to the folder identified by id; the summary limits this to folder
            // administrators, which only the service can enforce.
            LogMethodHeader("FolderCreateKey");
            // The key value itself is written into the request log.
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                String key_String = Convert.ToWS_String(key);

                // Nothing but the result and the refreshed ticket is returned.
                Proxy.ServiceResult retValue = m_pProxy.FolderCreateKey(m_authenticationTicket,id_String, key_String, out m_authenticationTicket);
                bool res = retValue.Success;
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success, with no response values.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method removes folder key, only for folder administrators
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <param name="key">Key to remove</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FolderDeleteKey(
            String id, String key)
        {
            // Mirror of FolderCreateKey with the same arguments, removing key from folder id.
            LogMethodHeader("FolderDeleteKey");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                String key_String = Convert.ToWS_String(key);

                // Whether a key that is not present counts as success is decided by the service;
                // this method only passes its answer on.
                Proxy.ServiceResult retValue = m_pProxy.FolderDeleteKey(m_authenticationTicket,id_String, key_String, out m_authenticationTicket);
                bool res = retValue.Success;
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success, with no response values.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Destroy file folder. Only administrators can do it.
        /// </summary>
        /// <param name="id">File item ID</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FolderDestroy(
            String id)
        {
            // The folder id is the only argument; the administrator restriction in the summary is
            // applied by the service, not here.
            LogMethodHeader("FolderDestroy");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            ServiceResult rtValue = null;

            try
            {
                String id_String = Convert.ToWS_String(id);

                // No data is returned beyond the result and the refreshed ticket.
                Proxy.ServiceResult retValue = m_pProxy.FolderDestroy(m_authenticationTicket,id_String, out m_authenticationTicket);
                bool res = retValue.Success;
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // Logged only after success.
                  LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception e)
            {
                // An exception leaves the caller unsure whether the folder was removed; only a
                // failed result is returned.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }

        /// <summary>
        /// Method exports folder struct as xml file located in zipped or not zipped
        /// </summary>
        /// <param name="id">File folder ID</param>
        /// <param name="zipped">Zipped or not</param>
        /// <param name="folderStructure">Include folder hierarchy struct or not</param>
        /// <param name="fileContent">Include file content or not</param>
        /// <param name="xmlContent">Folder export Xml (zipped or not)</param>
        /// <param name="exportUuids2Ids">Dictionary where exported in xml uuids mapped to current exist server Ids</param>
        /// <returns>
        /// <para>ServiceResultCode.Success - success</para>
        /// <para>ServiceResultCode.Failure - service error, or general error</para>
        /// <para>ServiceResultCode.FailureException - technical exception</para>
        /// <para>ServiceResultCode.FailureAuth - Authentication failure</para>
        /// </returns>
        public ServiceResult FolderExportDataXml(
            String id, bool zipped, bool folderStructure, bool fileContent,
            out byte[] xmlContent, out Dictionary<String,String> exportUuids2Ids)
        {
            // The three flags pass straight to the service and choose zipping, whether the folder
            // hierarchy is included and whether file content is included.
            LogMethodHeader("FolderExportDataXml");
            // All four request values are logged, booleans as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "zipped", "[" + zipped + "]",
                "folderStructure", "[" + folderStructure + "]",
                "fileContent", "[" + fileContent + "]"
            );

            ServiceResult rtValue = null;
            xmlContent = null;
            // Both outputs are preset to null so that any failure returns neither the export nor
            // the map.
            exportUuids2Ids = null;

            try
            {
                String id_String = Convert.ToWS_String(id);
                Boolean zipped_Boolean = Convert.ToWS_Boolean(zipped);
                Boolean folderStructure_Boolean = Convert.ToWS_Boolean(folderStructure);
                Boolean fileContent_Boolean = Convert.ToWS_Boolean(fileContent);
                Byte[] xmlContent_Array_Byte = null;
                // The uuid-to-id map arrives as an array of proxy key-value pairs and becomes a
                // Dictionary only after conversion.
                Proxy.KeyValuePair_String_String[] exportUuids2Ids_KeyValuePair_String_String = null;

                // The export bytes and the map come back together in one response.
                Proxy.ServiceResult retValue = m_pProxy.FolderExportDataXml(m_authenticationTicket,id_String, zipped_Boolean, folderStructure_Boolean, fileContent_Boolean, out xmlContent_Array_Byte, out exportUuids2Ids_KeyValuePair_String_String, out m_authenticationTicket);
                if (retValue.Success)
                {
                  xmlContent = Convert.ToInterface_Array_Byte(xmlContent_Array_Byte);
                  // Both outputs are converted together, only on success.
                  exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(exportUuids2Ids_KeyValuePair_String_String);
                }
                rtValue = CreateServiceResult(retValue);



                LogServiceResult(rtValue, FailedServiceResultType.Service);
                if (rtValue.Success)
                {
                  // The export is logged by byte length and the map by entry count, e.g. "<Array,
                  // Length=40960>" and "<Dictionary, Count=12>".
                  LogMethodParams(MethodParametersType.Response,
                    "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">",
                    "exportUuids2Ids", "<Dictionary, " + (exportUuids2Ids == null ? "null" : "Count=" + exportUuids2Ids.Count) + ">"
                );
                }
            }
            catch (Exception e)
            {
                // An exception leaves both outputs null and is reported as a technical failure.
                rtValue = CreateServiceResultFailed(e);
                LogServiceResult(rtValue, FailedServiceResultType.Technical);
            }
            return rtValue;
        }
        #endregion
    }
}
