/*
 * Exposes the studio's chart, documentation and file-content operations as ServiceResult-returning
 * wrappers around a domain StudioService, one method per operation. Every method follows the same
 * path. It logs the method name and request arguments, gets a domain service from ServiceFactory
 * and hooks this client's RequestInfrastructureProvider handler to it. It then converts each
 * argument with a Convert.ToCore_* call, invokes the matching domain method and converts each
 * result back with a Convert.ToInterface_* call. Any exception from those steps is logged and
 * turned into a failed result; otherwise a passed result is built and the response values are
 * logged in summary form. These methods store nothing between calls, so multi-step flows such as a
 * part-wise upload depend on the caller passing back identifiers that earlier calls returned.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Looks up the charts of a development package by name and returns them as interface
        /// ObjectInfoEx items; chartList carries data only when the returned result is a passed
        /// one.
        /// </summary>
        public Interface.ServiceResult DevelopmentPackageGetCharts(string packageName, out Interface.ObjectInfoEx[] chartList)
        {
            LogMethodHeader(nameof(DevelopmentPackageGetCharts));
            // String arguments are logged wrapped in brackets; because concatenating null gives an
            // empty string, a null and an empty packageName both log as [] and cannot be told
            // apart in the log.
            LogMethodParams(MethodParametersType.Request, nameof(packageName), "[" + packageName + "]");
            Interface.ServiceResult serviceResult = null;
            // An out parameter must be assigned on every return path, so it is cleared before the
            // try; if anything inside the try throws before the final assignment, the caller
            // receives null alongside the failed result.
            chartList = null;
            try
            {
                // The domain service is obtained from ServiceFactory on every call and is not kept
                // in a field here.
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // The handler is attached before the domain call, so if the service raises
                // RequestInfrastructureProvider during that call this client's handler is already
                // subscribed; the subscription is not removed afterwards.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_packageName = Convert.ToCore_String(packageName);
                Domain.Development.Service.ObjectInfoEx[] core_chartList = null;
                service.DevelopmentPackageGetCharts(core_packageName, out core_chartList);
                // The mapping back to interface types runs inside the try, so an exception while
                // converting the domain array also becomes a failed result instead of escaping the
                // method.
                chartList = Convert.ToInterface_Array_ObjectInfoEx(core_chartList);
            }
            catch (Exception ex)
            {
                LogException(nameof(DevelopmentPackageGetCharts), ex);
                // The failed result is built from the caught exception and returned at once, so
                // the response-parameter logging further down is skipped for every failure.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // Success is decided only by the absence of an exception; no value returned by the
            // domain call is inspected.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Arrays are logged as a summary, not item by item: a three-element result logs
            // <Array, Length=3> and a null one <Array, null>.
            LogMethodParams(MethodParametersType.Response, nameof(chartList), "<Array, " + (chartList == null ? "null" : "Length=" + chartList.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Returns the documentation list without any filtering argument, logging only the count of
        /// items it returns.
        /// </summary>
        public Interface.ServiceResult DocumentationGetList(out Interface.DocumentationInfo[] documentations)
        {
            LogMethodHeader(nameof(DocumentationGetList));
            // With no arguments, the request log entry carries just the
            // MethodParametersType.Request marker.
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            documentations = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                Domain.Development.Service.DocumentationInfo[] core_documentations = null;
                service.DocumentationGetList(out core_documentations);
                documentations = Convert.ToInterface_Array_DocumentationInfo(core_documentations);
            }
            catch (Exception ex)
            {
                LogException(nameof(DocumentationGetList), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // An empty list and a null list log differently here, as Length=0 and null
            // respectively.
            LogMethodParams(MethodParametersType.Response, nameof(documentations), "<Array, " + (documentations == null ? "null" : "Length=" + documentations.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Destroys the file-content record identified by uuid; with no out values, the caller
        /// learns the outcome only from the returned ServiceResult.
        /// </summary>
        public Interface.ServiceResult FileContentDestroy(string uuid)
        {
            LogMethodHeader(nameof(FileContentDestroy));
            LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_uuid = Convert.ToCore_String(uuid);
                service.FileContentDestroy(core_uuid);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentDestroy), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A response entry without values is still written, so each successful call logs both
            // a request and a response entry even when there is nothing to return.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Fetches the metadata record of one file content by uuid and maps it to the interface
        /// FileContentInfo type.
        /// </summary>
        public Interface.ServiceResult FileContentGetInfoByUuid(string uuid, out Interface.FileContentInfo fileContent)
        {
            LogMethodHeader(nameof(FileContentGetInfoByUuid));
            LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            Interface.ServiceResult serviceResult = null;
            fileContent = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_uuid = Convert.ToCore_String(uuid);
                Domain.Development.Service.FileContentInfo core_fileContent = null;
                service.FileContentGetInfoByUuid(core_uuid, out core_fileContent);
                fileContent = Convert.ToInterface_FileContentInfo(core_fileContent);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentGetInfoByUuid), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A single object is logged by type name only, as <FileContentInfo> when present and
            // <FileContentInfo, null> when the lookup returned nothing, so its field values never
            // reach the log.
            LogMethodParams(MethodParametersType.Response, nameof(fileContent), "<FileContentInfo" + (fileContent == null ? ", null" : "") + ">");
            return serviceResult;
        }

        /// <summary>
        /// Looks up file-content records by hash and passes maxResults through to the domain call;
        /// no range check is done here, so zero or a negative value reaches the domain service as
        /// given.
        /// </summary>
        public Interface.ServiceResult FileContentGetListByHash(string hash, int maxResults, out Interface.FileContentInfo[] fileContents)
        {
            LogMethodHeader(nameof(FileContentGetListByHash));
            // Both arguments are logged; an int logs as its decimal text, so maxResults = 50
            // appears as [50].
            LogMethodParams(MethodParametersType.Request, nameof(hash), "[" + hash + "]", nameof(maxResults), "[" + maxResults + "]");
            Interface.ServiceResult serviceResult = null;
            fileContents = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_hash = Convert.ToCore_String(hash);
                int core_maxResults = Convert.ToCore_Int32(maxResults);
                Domain.Development.Service.FileContentInfo[] core_fileContents = null;
                service.FileContentGetListByHash(core_hash, core_maxResults, out core_fileContents);
                fileContents = Convert.ToInterface_Array_FileContentInfo(core_fileContents);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentGetListByHash), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(fileContents), "<Array, " + (fileContents == null ? "null" : "Length=" + fileContents.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Lists the usages of the file content identified by uuid, returned as interface
        /// FileContentUsageInfo items with only their count logged.
        /// </summary>
        public Interface.ServiceResult FileContentGetUsagesByUuid(string uuid, out Interface.FileContentUsageInfo[] usages)
        {
            LogMethodHeader(nameof(FileContentGetUsagesByUuid));
            LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            Interface.ServiceResult serviceResult = null;
            usages = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_uuid = Convert.ToCore_String(uuid);
                Domain.Development.Service.FileContentUsageInfo[] core_usages = null;
                service.FileContentGetUsagesByUuid(core_uuid, out core_usages);
                usages = Convert.ToInterface_Array_FileContentUsageInfo(core_usages);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentGetUsagesByUuid), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(usages), "<Array, " + (usages == null ? "null" : "Length=" + usages.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Reads the stored bytes of a file content addressed by uuid and returns them in one
        /// array, so the whole content is held in memory at once.
        /// </summary>
        public Interface.ServiceResult FileContentReadContentByUuid(string uuid, out Byte[] content)
        {
            LogMethodHeader(nameof(FileContentReadContentByUuid));
            LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            Interface.ServiceResult serviceResult = null;
            content = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_uuid = Convert.ToCore_String(uuid);
                byte[] core_content = null;
                service.FileContentReadContentByUuid(core_uuid, out core_content);
                content = Convert.ToInterface_Array_Byte(core_content);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentReadContentByUuid), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the byte count is logged, never the bytes: a 2048-byte result logs <Array,
            // Length=2048>.
            LogMethodParams(MethodParametersType.Response, nameof(content), "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Forwards a new size and hash for the file content with the given uuid; neither value is
        /// checked here, so a negative size or a hash that does not fit the size reaches the domain
        /// service unchanged.
        /// </summary>
        public Interface.ServiceResult FileContentUpdateByUuid(string uuid, long size, string hash)
        {
            LogMethodHeader(nameof(FileContentUpdateByUuid));
            // Long values log as decimal text, so size 1048576 appears as [1048576]; the hash is
            // logged in full.
            LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]", nameof(size), "[" + size + "]", nameof(hash), "[" + hash + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_uuid = Convert.ToCore_String(uuid);
                long core_size = Convert.ToCore_Int64(size);
                string core_hash = Convert.ToCore_String(hash);
                service.FileContentUpdateByUuid(core_uuid, core_size, core_hash);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileContentUpdateByUuid), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Destroys one content version of the file identified by id, selected by the version
        /// number; the version is forwarded as a long with no range check here.
        /// </summary>
        public Interface.ServiceResult FileDestroyContentVersion(string id, long version)
        {
            LogMethodHeader(nameof(FileDestroyContentVersion));
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                long core_version = Convert.ToCore_Int64(version);
                service.FileDestroyContentVersion(core_id, core_version);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileDestroyContentVersion), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Returns the content versions of the file with the given id as interface
        /// ContentVersionInfo items, logging only their count.
        /// </summary>
        public Interface.ServiceResult FileGetContentVersions(string id, out Interface.ContentVersionInfo[] contentVersionList)
        {
            LogMethodHeader(nameof(FileGetContentVersions));
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            contentVersionList = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                Domain.Development.Service.ContentVersionInfo[] core_contentVersionList = null;
                service.FileGetContentVersions(core_id, out core_contentVersionList);
                contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(core_contentVersionList);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileGetContentVersions), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(contentVersionList), "<Array, " + (contentVersionList == null ? "null" : "Length=" + contentVersionList.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Asks the domain service for a read URL for one version of a file; clientUrl is passed
        /// through as a flag, and the URL that comes back is returned after conversion without
        /// further change.
        /// </summary>
        public Interface.ServiceResult FileGetIceVaultUrlRead(string id, long version, bool clientUrl, out String url)
        {
            LogMethodHeader(nameof(FileGetIceVaultUrlRead));
            // Booleans log through their default text, so clientUrl = true appears as [True].
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version + "]", nameof(clientUrl), "[" + clientUrl + "]");
            Interface.ServiceResult serviceResult = null;
            url = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                long core_version = Convert.ToCore_Int64(version);
                bool core_clientUrl = Convert.ToCore_Boolean(clientUrl);
                string core_url = null;
                service.FileGetIceVaultUrlRead(core_id, core_version, core_clientUrl, out core_url);
                url = Convert.ToInterface_String(core_url);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileGetIceVaultUrlRead), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Unlike the byte and array outputs, the URL is logged in full, so everything it
            // contains ends up in the log.
            LogMethodParams(MethodParametersType.Response, nameof(url), "[" + url + "]");
            return serviceResult;
        }

        /// <summary>
        /// Reads the content of the file with the given id into a single byte array; it takes no
        /// version argument, so which version is read is left to the domain service.
        /// </summary>
        public Interface.ServiceResult FileReadContent(string id, out Byte[] content)
        {
            LogMethodHeader(nameof(FileReadContent));
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            Interface.ServiceResult serviceResult = null;
            content = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                byte[] core_content = null;
                service.FileReadContent(core_id, out core_content);
                content = Convert.ToInterface_Array_Byte(core_content);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileReadContent), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(content), "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Reads a slice of one file version starting at partOffset with length partSize; a caller
        /// stepping partOffset by partSize against a reported total of 10000 with partSize 4096
        /// would request offsets 0, 4096 and 8192, the last covering 1808 bytes.
        /// </summary>
        public Interface.ServiceResult FileReadContentPart(string id, long version, long partOffset, int partSize, out Int32 totalContentSize, out Byte[] partContent)
        {
            LogMethodHeader(nameof(FileReadContentPart));
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version + "]", nameof(partOffset), "[" + partOffset + "]", nameof(partSize), "[" + partSize + "]");
            Interface.ServiceResult serviceResult = null;
            // totalContentSize is an int, so its cleared value is 0 rather than null; a 0
            // alongside a failed result therefore does not mean the content is empty.
            totalContentSize = 0;
            partContent = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                long core_version = Convert.ToCore_Int64(version);
                long core_partOffset = Convert.ToCore_Int64(partOffset);
                // partOffset is a long but partSize and totalContentSize are ints, so one part and
                // the reported total are bounded by Int32.MaxValue while the offset is not.
                int core_partSize = Convert.ToCore_Int32(partSize);
                int core_totalContentSize = 0;
                byte[] core_partContent = null;
                service.FileReadContentPart(core_id, core_version, core_partOffset, core_partSize, out core_totalContentSize, out core_partContent);
                // The two outputs are assigned one after the other; if converting partContent
                // throws, totalContentSize already holds its converted value when the failed
                // result is returned, while partContent stays null.
                totalContentSize = Convert.ToInterface_Int32(core_totalContentSize);
                partContent = Convert.ToInterface_Array_Byte(core_partContent);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileReadContentPart), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(totalContentSize), "[" + totalContentSize + "]", nameof(partContent), "<Array, " + (partContent == null ? "null" : "Length=" + partContent.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Ends a part-wise upload named by folderId, uploadId and correlationId, passing the
        /// number of parts sent; partCount is forwarded unchecked, so keeping it equal to the parts
        /// actually sent is up to the caller.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartComplete(string folderId, string uploadId, string correlationId, int partCount)
        {
            LogMethodHeader(nameof(FileWriteContentPartComplete));
            LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partCount), "[" + partCount + "]");
            Interface.ServiceResult serviceResult = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_folderId = Convert.ToCore_String(folderId);
                string core_uploadId = Convert.ToCore_String(uploadId);
                string core_correlationId = Convert.ToCore_String(correlationId);
                int core_partCount = Convert.ToCore_Int32(partCount);
                service.FileWriteContentPartComplete(core_folderId, core_uploadId, core_correlationId, core_partCount);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileWriteContentPartComplete), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Sends one part of an upload, the bytes in content with their partNumber and byte offset,
        /// tied to the upload by folderId, uploadId and correlationId; nothing here tracks which
        /// parts have arrived, so order, gaps and repeats are left to the domain service.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartContinue(string folderId, string uploadId, string correlationId, int partNumber, long offset, byte[] content)
        {
            LogMethodHeader(nameof(FileWriteContentPartContinue));
            // The content array is summarised by length in the request log, so a 4096-byte part
            // logs as <Array, Length=4096> and a null part as <Array, null>.
            LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partNumber), "[" + partNumber + "]", nameof(offset), "[" + offset + "]", nameof(content), "<Array, " + (content == null ? "null" : "Length=" + content.Length) + ">");
            Interface.ServiceResult serviceResult = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_folderId = Convert.ToCore_String(folderId);
                string core_uploadId = Convert.ToCore_String(uploadId);
                string core_correlationId = Convert.ToCore_String(correlationId);
                int core_partNumber = Convert.ToCore_Int32(partNumber);
                long core_offset = Convert.ToCore_Int64(offset);
                byte[] core_content = Convert.ToCore_Array_Byte(content);
                service.FileWriteContentPartContinue(core_folderId, core_uploadId, core_correlationId, core_partNumber, core_offset, core_content);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileWriteContentPartContinue), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Opens a part-wise upload into folderId and vaultName for a file of fileSize bytes with
        /// hash fileHash, returning the uploadId and correlationId that the continue and complete
        /// calls take; the caller must keep both, since these methods store neither.
        /// </summary>
        public Interface.ServiceResult FileWriteContentPartStart(string folderId, string vaultName, long fileSize, string fileHash, out String uploadId, out String correlationId)
        {
            LogMethodHeader(nameof(FileWriteContentPartStart));
            LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(vaultName), "[" + vaultName + "]", nameof(fileSize), "[" + fileSize + "]", nameof(fileHash), "[" + fileHash + "]");
            Interface.ServiceResult serviceResult = null;
            uploadId = null;
            correlationId = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_folderId = Convert.ToCore_String(folderId);
                string core_vaultName = Convert.ToCore_String(vaultName);
                long core_fileSize = Convert.ToCore_Int64(fileSize);
                string core_fileHash = Convert.ToCore_String(fileHash);
                string core_uploadId = null;
                string core_correlationId = null;
                service.FileWriteContentPartStart(core_folderId, core_vaultName, core_fileSize, core_fileHash, out core_uploadId, out core_correlationId);
                uploadId = Convert.ToInterface_String(core_uploadId);
                // Both identifiers are assigned only after the domain call returns; if converting
                // correlationId throws, uploadId already holds a value when the failed result is
                // returned.
                correlationId = Convert.ToInterface_String(core_correlationId);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileWriteContentPartStart), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]");
            return serviceResult;
        }

        /// <summary>
        /// Records a file version for the file id from the upload named by uploadId, with
        /// description and fileName, and returns the resulting ContentVersionInfo; newFileVersion
        /// is forwarded as a flag whose effect is decided by the domain service.
        /// </summary>
        public Interface.ServiceResult FileWriteVersion(string id, string uploadId, string description, string fileName, bool newFileVersion, out Interface.ContentVersionInfo contentVersionInfo)
        {
            LogMethodHeader(nameof(FileWriteVersion));
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(uploadId), "[" + uploadId + "]", nameof(description), "[" + description + "]", nameof(fileName), "[" + fileName + "]", nameof(newFileVersion), "[" + newFileVersion + "]");
            Interface.ServiceResult serviceResult = null;
            contentVersionInfo = null;
            try
            {
                Domain.Development.Service.StudioService service = ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                string core_id = Convert.ToCore_String(id);
                string core_uploadId = Convert.ToCore_String(uploadId);
                string core_description = Convert.ToCore_String(description);
                string core_fileName = Convert.ToCore_String(fileName);
                bool core_newFileVersion = Convert.ToCore_Boolean(newFileVersion);
                // The initial value uses default(...) instead of null; for a reference type the
                // two are the same, matching how the other methods clear their domain outputs.
                Domain.Development.Service.ContentVersionInfo core_contentVersionInfo = default(Domain.Development.Service.ContentVersionInfo);
                service.FileWriteVersion(core_id, core_uploadId, core_description, core_fileName, core_newFileVersion, out core_contentVersionInfo);
                contentVersionInfo = Convert.ToInterface_ContentVersionInfo(core_contentVersionInfo);
            }
            catch (Exception ex)
            {
                LogException(nameof(FileWriteVersion), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // As with other single objects, only the type name and whether it is null are logged,
            // so no version details reach the log.
            LogMethodParams(MethodParametersType.Response, nameof(contentVersionInfo), "<ContentVersionInfo" + (contentVersionInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }
    }
}
