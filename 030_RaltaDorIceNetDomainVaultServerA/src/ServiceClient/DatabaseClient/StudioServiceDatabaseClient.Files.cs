/*
 * Forwards each call to a newly created Domain.Development.Service.StudioService and turns its
 * outcome into a ServiceResult, covering development package charts, documentation lists, file
 * contents, file content versions, read URLs and part-wise uploads. Every method follows the same
 * path: it logs the method name and request arguments, converts each input through
 * Convert.ToCore_*, calls the service method of the same name, and converts each out value back
 * through Convert.ToInterface_*. An exception from any of these steps is logged and returned as a
 * failed ServiceResult instead of being thrown. Out values are logged only on success, after the
 * result. The methods share no state between calls except the RequestInfrastructureProvider
 * handler that each one attaches to its own service instance.
 */
using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Returns the charts of one development package as interface-side ObjectInfoEx values; on
        /// failure chartList stays null and the returned result carries the exception.
        /// </summary>
        public ServiceResult DevelopmentPackageGetCharts(string packageName, out ObjectInfoEx[] chartList)
        {
            // The header is logged before anything else so that a later exception or result entry
            // in the log follows the method name it belongs to.
            this.LogMethodHeader("DevelopmentPackageGetCharts");
            // Each argument is logged as a name followed by its value in square brackets; a null
            // packageName concatenates as an empty string, so it shows as "[]", which the log
            // cannot tell apart from an empty name.
            this.LogMethodParams(MethodParametersType.Request, nameof(packageName), "[" + packageName + "]");
            // This initial null is never returned: both the catch branch and the success path
            // assign a result before returning.
            ServiceResult success = null;
            // The out parameter must be assigned on every path, so it is set here before the try;
            // if the service or conversion throws, the caller receives null together with a failed
            // result.
            chartList = null;
            try {
                // A new service instance is created on every call and is not kept in a field, so
                // nothing from one call's service object carries over to the next.
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // The handler is attached before the service method runs so that the service can
                // raise RequestInfrastructureProvider during the call; the instance is discarded
                // afterwards and the subscription is never removed.
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string packageNameArg = Convert.ToCore_String(packageName);
                // declare out arguments
                Domain.Development.Service.ObjectInfoEx[] chartListArg = null;
                // call service
                service.DevelopmentPackageGetCharts(
                    packageNameArg, 
                    out chartListArg);
                // convert out arguments
                chartList = Convert.ToInterface_Array_ObjectInfoEx(chartListArg);
            }
            catch( Exception ex ) {
                // Catching Exception here covers failures in service creation, argument
                // conversion, the service call and out conversion alike, all reported through the
                // same failed result.
                this.LogException("DevelopmentPackageGetCharts", ex);
                // The failed result is built from the exception itself, so the caller learns of
                // the failure through the return value and must check it instead of relying on an
                // exception.
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                // Returning early skips the response-parameter logging below, so a failed call
                // never logs out values, even ones already assigned.
                return success;
            }
            // Reached only when nothing in the try block threw, so a passed result means the
            // service call returned normally.
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Only the array's presence and length are logged, never its items: three charts log
            // as "<Array, Length=3>", and a null array as "<Array, null>".
            this.LogMethodParams(MethodParametersType.Response, nameof(chartList), ("<Array, " + ((chartList == null) ? "null" : "Length=" + chartList.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Lists the available documentation entries; it takes no input, so there is nothing to
        /// convert before the service call.
        /// </summary>
        public ServiceResult DocumentationGetList(out DocumentationInfo[] documentations)
        {
            this.LogMethodHeader("DocumentationGetList");
            // With no arguments the request entry contains only the direction marker, keeping the
            // log layout the same as methods that do take arguments.
            this.LogMethodParams(MethodParametersType.Request);
            ServiceResult success = null;
            documentations = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // declare out arguments
                Domain.Development.Service.DocumentationInfo[] documentationsArg = null;
                // call service
                service.DocumentationGetList(
                    out documentationsArg);
                // convert out arguments
                documentations = Convert.ToInterface_Array_DocumentationInfo(documentationsArg);
            }
            catch( Exception ex ) {
                this.LogException("DocumentationGetList", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // An empty array logs as "<Array, Length=0>", which the log keeps separate from
            // "<Array, null>"; callers should check both cases.
            this.LogMethodParams(MethodParametersType.Response, nameof(documentations), ("<Array, " + ((documentations == null) ? "null" : "Length=" + documentations.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Asks the service to destroy the file content identified by uuid; it has no out values,
        /// so the returned result is the only output.
        /// </summary>
        public ServiceResult FileContentDestroy(string uuid)
        {
            this.LogMethodHeader("FileContentDestroy");
            // The uuid is logged before the service call, so even an attempt that fails leaves a
            // trace of which content it targeted.
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string uuidArg = Convert.ToCore_String(uuid);
                // call service
                service.FileContentDestroy(
                    uuidArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentDestroy", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // The response entry is written with no parameters, marking that the call completed
            // without out values.
            this.LogMethodParams(MethodParametersType.Response);
            return success;
        }

        /// <summary>
        /// Looks up the metadata of one file content by uuid and converts it into the
        /// interface-side FileContentInfo.
        /// </summary>
        public ServiceResult FileContentGetInfoByUuid(string uuid, out FileContentInfo fileContent)
        {
            this.LogMethodHeader("FileContentGetInfoByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            // Stays null when anything throws; on success it holds whatever the conversion returns
            // for the service's value, which can itself be null.
            fileContent = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string uuidArg = Convert.ToCore_String(uuid);
                // declare out arguments
                Domain.Development.Service.FileContentInfo fileContentArg = null;
                // call service
                service.FileContentGetInfoByUuid(
                    uuidArg, 
                    out fileContentArg);
                // convert out arguments
                fileContent = Convert.ToInterface_FileContentInfo(fileContentArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentGetInfoByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // A single object is logged only by type name: "<FileContentInfo>" when present and
            // "<FileContentInfo, null>" when the service returned nothing convertible.
            this.LogMethodParams(MethodParametersType.Response, nameof(fileContent), "<FileContentInfo" + ((fileContent == null) ? ", null" : "") + ">");
            return success;
        }

        /// <summary>
        /// Searches file contents by hash, passing maxResults through to the service as the limit
        /// on how many entries come back.
        /// </summary>
        public ServiceResult FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] fileContents)
        {
            this.LogMethodHeader("FileContentGetListByHash");
            // Both arguments are logged in order; a maxResults of 50 appears as "[50]", and a null
            // hash as "[]".
            this.LogMethodParams(MethodParametersType.Request, nameof(hash), "[" + hash + "]", nameof(maxResults), "[" + maxResults.ToString() + "]");
            ServiceResult success = null;
            fileContents = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string hashArg = Convert.ToCore_String(hash);
                // No range check is made on maxResults in this method, so zero or a negative value
                // reaches the service as given and its handling is decided there.
                int maxResultsArg = Convert.ToCore_Int32(maxResults);
                // declare out arguments
                Domain.Development.Service.FileContentInfo[] fileContentsArg = null;
                // call service
                service.FileContentGetListByHash(
                    hashArg, 
                    maxResultsArg, 
                    out fileContentsArg);
                // convert out arguments
                fileContents = Convert.ToInterface_Array_FileContentInfo(fileContentsArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentGetListByHash", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response, nameof(fileContents), ("<Array, " + ((fileContents == null) ? "null" : "Length=" + fileContents.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Returns where the file content with the given uuid is used, as an array of usage
        /// entries.
        /// </summary>
        public ServiceResult FileContentGetUsagesByUuid(string uuid, out FileContentUsageInfo[] usages)
        {
            this.LogMethodHeader("FileContentGetUsagesByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            usages = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string uuidArg = Convert.ToCore_String(uuid);
                // declare out arguments
                Domain.Development.Service.FileContentUsageInfo[] usagesArg = null;
                // call service
                service.FileContentGetUsagesByUuid(
                    uuidArg, 
                    out usagesArg);
                // convert out arguments
                usages = Convert.ToInterface_Array_FileContentUsageInfo(usagesArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentGetUsagesByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Like the other array results, only the count of usages reaches the log, not their
            // contents.
            this.LogMethodParams(MethodParametersType.Response, nameof(usages), ("<Array, " + ((usages == null) ? "null" : "Length=" + usages.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Reads the whole byte content of a file content addressed by uuid, returning it in one
        /// array.
        /// </summary>
        public ServiceResult FileContentReadContentByUuid(string uuid, out byte[] content)
        {
            this.LogMethodHeader("FileContentReadContentByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            // The byte array is null on failure, so callers must check the result before reading
            // content.
            content = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string uuidArg = Convert.ToCore_String(uuid);
                // declare out arguments
                byte[] contentArg = null;
                // call service
                service.FileContentReadContentByUuid(
                    uuidArg, 
                    out contentArg);
                // convert out arguments
                content = Convert.ToInterface_Array_Byte(contentArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentReadContentByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Only the length of the bytes is logged; a 1024-byte content produces "<Array,
            // Length=1024>", keeping the payload itself out of the log.
            this.LogMethodParams(MethodParametersType.Response, nameof(content), ("<Array, " + ((content == null) ? "null" : "Length=" + content.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Updates the size and hash recorded for a file content; this method does not compare size
        /// and hash with any actual bytes, it only forwards them.
        /// </summary>
        public ServiceResult FileContentUpdateByUuid(string uuid, long size, string hash)
        {
            this.LogMethodHeader("FileContentUpdateByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]", nameof(size), "[" + size.ToString() + "]", nameof(hash), "[" + hash + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string uuidArg = Convert.ToCore_String(uuid);
                // Each converted value is kept in its own local and passed to the service in the
                // same order as the parameters: uuid, size, then hash.
                long sizeArg = Convert.ToCore_Int64(size);
                string hashArg = Convert.ToCore_String(hash);
                // call service
                service.FileContentUpdateByUuid(
                    uuidArg, 
                    sizeArg, 
                    hashArg);
            }
            catch( Exception ex ) {
                this.LogException("FileContentUpdateByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response);
            return success;
        }

        /// <summary>
        /// Destroys one version of a file's content, addressing it by the file id and a numeric
        /// version.
        /// </summary>
        public ServiceResult FileDestroyContentVersion(string id, long version)
        {
            this.LogMethodHeader("FileDestroyContentVersion");
            // The version is logged through ToString, so version 7 appears as "[7]" next to the
            // id.
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string idArg = Convert.ToCore_String(id);
                long versionArg = Convert.ToCore_Int64(version);
                // call service
                service.FileDestroyContentVersion(
                    idArg, 
                    versionArg);
            }
            catch( Exception ex ) {
                this.LogException("FileDestroyContentVersion", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response);
            return success;
        }

        /// <summary>
        /// Lists the content versions of the file with the given id; the array elements are
        /// converted one array at a time by Convert.ToInterface_Array_ContentVersionInfo.
        /// </summary>
        public ServiceResult FileGetContentVersions(string id, out ContentVersionInfo[] contentVersionList)
        {
            this.LogMethodHeader("FileGetContentVersions");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            ServiceResult success = null;
            contentVersionList = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string idArg = Convert.ToCore_String(id);
                // declare out arguments
                Domain.Development.Service.ContentVersionInfo[] contentVersionListArg = null;
                // call service
                service.FileGetContentVersions(
                    idArg, 
                    out contentVersionListArg);
                // convert out arguments
                contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(contentVersionListArg);
            }
            catch( Exception ex ) {
                this.LogException("FileGetContentVersions", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response, nameof(contentVersionList), ("<Array, " + ((contentVersionList == null) ? "null" : "Length=" + contentVersionList.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Obtains a URL for reading a given version of a file; clientUrl is forwarded to the
        /// service as the flag selecting which kind of URL is returned.
        /// </summary>
        public ServiceResult FileGetIceVaultUrlRead(string id, long version, bool clientUrl, out string url)
        {
            this.LogMethodHeader("FileGetIceVaultUrlRead");
            // A bool logs through ToString, so clientUrl true appears as "[True]" and false as
            // "[False]".
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]", nameof(clientUrl), "[" + clientUrl.ToString() + "]");
            ServiceResult success = null;
            url = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string idArg = Convert.ToCore_String(id);
                long versionArg = Convert.ToCore_Int64(version);
                bool clientUrlArg = Convert.ToCore_Boolean(clientUrl);
                // declare out arguments
                string urlArg = null;
                // call service
                service.FileGetIceVaultUrlRead(
                    idArg, 
                    versionArg, 
                    clientUrlArg, 
                    out urlArg);
                // convert out arguments
                url = Convert.ToInterface_String(urlArg);
            }
            catch( Exception ex ) {
                this.LogException("FileGetIceVaultUrlRead", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Unlike array results, the URL string is logged in full, so whatever it contains ends
            // up in the log.
            this.LogMethodParams(MethodParametersType.Response, nameof(url), "[" + url + "]");
            return success;
        }

        /// <summary>
        /// Reads a file's full content by its id in one call; FileReadContentPart below reads a
        /// range of a given version instead.
        /// </summary>
        public ServiceResult FileReadContent(string id, out byte[] content)
        {
            this.LogMethodHeader("FileReadContent");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            ServiceResult success = null;
            content = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string idArg = Convert.ToCore_String(id);
                // declare out arguments
                byte[] contentArg = null;
                // call service
                service.FileReadContent(
                    idArg, 
                    out contentArg);
                // convert out arguments
                content = Convert.ToInterface_Array_Byte(contentArg);
            }
            catch( Exception ex ) {
                this.LogException("FileReadContent", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response, nameof(content), ("<Array, " + ((content == null) ? "null" : "Length=" + content.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Reads part of one version of a file, starting at partOffset and asking for up to
        /// partSize bytes, and also reports the total content size so the caller can work out how
        /// many more parts remain.
        /// </summary>
        public ServiceResult FileReadContentPart(string id, long version, long partOffset, int partSize, out int totalContentSize, out byte[] partContent)
        {
            this.LogMethodHeader("FileReadContentPart");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]", nameof(partOffset), "[" + partOffset.ToString() + "]", nameof(partSize), "[" + partSize.ToString() + "]");
            ServiceResult success = null;
            // The size out value starts at zero, so a failed call reports zero for it alongside a
            // null part.
            totalContentSize = 0;
            partContent = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string idArg = Convert.ToCore_String(id);
                long versionArg = Convert.ToCore_Int64(version);
                long partOffsetArg = Convert.ToCore_Int64(partOffset);
                // The offset is a long while the requested part size and the reported total size
                // are int values.
                int partSizeArg = Convert.ToCore_Int32(partSize);
                // declare out arguments
                int totalContentSizeArg = 0;
                byte[] partContentArg = null;
                // call service
                service.FileReadContentPart(
                    idArg, 
                    versionArg, 
                    partOffsetArg, 
                    partSizeArg, 
                    out totalContentSizeArg, 
                    out partContentArg);
                // convert out arguments
                totalContentSize = Convert.ToInterface_Int32(totalContentSizeArg);
                // The total size is assigned before this conversion runs, so if converting the
                // bytes throws, totalContentSize keeps the service's value even though the result
                // is failed.
                partContent = Convert.ToInterface_Array_Byte(partContentArg);
            }
            catch( Exception ex ) {
                this.LogException("FileReadContentPart", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Both out values are logged: a 4096-byte part of a 10000-byte content logs "[10000]"
            // and "<Array, Length=4096>".
            this.LogMethodParams(MethodParametersType.Response, nameof(totalContentSize), "[" + totalContentSize.ToString() + "]", nameof(partContent), ("<Array, " + ((partContent == null) ? "null" : "Length=" + partContent.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Finishes a part-wise upload into a folder, taking the uploadId and correlationId values
        /// and the number of parts sent.
        /// </summary>
        public ServiceResult FileWriteContentPartComplete(string folderId, string uploadId, string correlationId, int partCount)
        {
            this.LogMethodHeader("FileWriteContentPartComplete");
            // All four arguments are logged, so the log records which upload was completed and
            // with how many parts.
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partCount), "[" + partCount.ToString() + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string folderIdArg = Convert.ToCore_String(folderId);
                string uploadIdArg = Convert.ToCore_String(uploadId);
                string correlationIdArg = Convert.ToCore_String(correlationId);
                // partCount is forwarded as given; this method does not count or check the parts
                // sent earlier.
                int partCountArg = Convert.ToCore_Int32(partCount);
                // call service
                service.FileWriteContentPartComplete(
                    folderIdArg, 
                    uploadIdArg, 
                    correlationIdArg, 
                    partCountArg);
            }
            catch( Exception ex ) {
                this.LogException("FileWriteContentPartComplete", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response);
            return success;
        }

        /// <summary>
        /// Sends one part of a part-wise upload, identified by uploadId and correlationId, with its
        /// part number, its byte offset in the file and its bytes.
        /// </summary>
        public ServiceResult FileWriteContentPartContinue(string folderId, string uploadId, string correlationId, int partNumber, long offset, byte[] content)
        {
            this.LogMethodHeader("FileWriteContentPartContinue");
            // The content is logged only by length, so a 65536-byte part appears as "<Array,
            // Length=65536>" and a missing one as "<Array, null>".
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partNumber), "[" + partNumber.ToString() + "]", nameof(offset), "[" + offset.ToString() + "]", nameof(content), ("<Array, " + ((content == null) ? "null" : "Length=" + content.Length.ToString())) + ">");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string folderIdArg = Convert.ToCore_String(folderId);
                string uploadIdArg = Convert.ToCore_String(uploadId);
                string correlationIdArg = Convert.ToCore_String(correlationId);
                int partNumberArg = Convert.ToCore_Int32(partNumber);
                long offsetArg = Convert.ToCore_Int64(offset);
                // The bytes go through the same kind of conversion as the other inputs before
                // reaching the service.
                byte[] contentArg = Convert.ToCore_Array_Byte(content);
                // call service
                service.FileWriteContentPartContinue(
                    folderIdArg, 
                    uploadIdArg, 
                    correlationIdArg, 
                    partNumberArg, 
                    offsetArg, 
                    contentArg);
            }
            catch( Exception ex ) {
                this.LogException("FileWriteContentPartContinue", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response);
            return success;
        }

        /// <summary>
        /// Begins a part-wise upload of a file of known size and hash into a folder and vault,
        /// returning the uploadId and correlationId that FileWriteContentPartContinue and
        /// FileWriteContentPartComplete take as parameters.
        /// </summary>
        public ServiceResult FileWriteContentPartStart(string folderId, string vaultName, long fileSize, string fileHash, out string uploadId, out string correlationId)
        {
            this.LogMethodHeader("FileWriteContentPartStart");
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(vaultName), "[" + vaultName + "]", nameof(fileSize), "[" + fileSize.ToString() + "]", nameof(fileHash), "[" + fileHash + "]");
            ServiceResult success = null;
            // Both identifiers start as null so that a failed start hands the caller no
            // identifiers to continue with.
            uploadId = null;
            correlationId = null;
            try {
                Domain.Development.Service.StudioService service = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string folderIdArg = Convert.ToCore_String(folderId);
                string vaultNameArg = Convert.ToCore_String(vaultName);
                long fileSizeArg = Convert.ToCore_Int64(fileSize);
                string fileHashArg = Convert.ToCore_String(fileHash);
                // declare out arguments
                string uploadIdArg = null;
                string correlationIdArg = null;
                // call service
                service.FileWriteContentPartStart(
                    folderIdArg, 
                    vaultNameArg, 
                    fileSizeArg, 
                    fileHashArg, 
                    out uploadIdArg, 
                    out correlationIdArg);
                // convert out arguments
                uploadId = Convert.ToInterface_String(uploadIdArg);
                // uploadId is converted and assigned first, so if this conversion throws, uploadId
                // is already set while correlationId stays null and the result is failed.
                correlationId = Convert.ToInterface_String(correlationIdArg);
            }
            catch( Exception ex ) {
                this.LogException("FileWriteContentPartStart", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Both identifiers are logged in full, letting log entries of later part writes and
            // the completion be matched to this start.
            this.LogMethodParams(MethodParametersType.Response, nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]");
            return success;
        }
    }
}
