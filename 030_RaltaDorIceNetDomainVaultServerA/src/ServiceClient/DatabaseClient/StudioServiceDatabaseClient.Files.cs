using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Lists the charts of the named development package. The package name is passed through as
        /// given, even when it is null or empty; any check is left to the service.
        /// </summary>
        public ServiceResult DevelopmentPackageGetCharts(string packageName, out ObjectInfoEx[] chartList)
        {
            this.LogMethodHeader("DevelopmentPackageGetCharts");
            this.LogMethodParams(MethodParametersType.Request, nameof(packageName), "[" + packageName + "]");
            ServiceResult success = null;
            // The out value is cleared before the try. A caller that gets a failed result
            // therefore sees null, never a half-converted list.
            chartList = null;
            try {
                // A new service instance is created on every call and none is kept between calls.
                // Because of this, the handler added on the next line never piles up on a shared
                // object.
                Domain.Development.Service.StudioService service_6193E8EF2D034B3CB98BD57E14270792 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                // The client's infrastructure provider is passed on to the new service. Without it
                // the service would be called with no request context from this client.
                service_6193E8EF2D034B3CB98BD57E14270792.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_4E82ED4F4C1140E6823C8C1BE8EB557A = Convert.ToCore_String(packageName);
                // declare out arguments
                Domain.Development.Service.ObjectInfoEx[] iceNetArg_FE56FC69FB0047DBB8D03AB732ACF788 = null;
                // call service
                service_6193E8EF2D034B3CB98BD57E14270792.DevelopmentPackageGetCharts(
                    iceNetArg_4E82ED4F4C1140E6823C8C1BE8EB557A, 
                    out iceNetArg_FE56FC69FB0047DBB8D03AB732ACF788);
                // convert out arguments
                chartList = Convert.ToInterface_Array_ObjectInfoEx(iceNetArg_FE56FC69FB0047DBB8D03AB732ACF788);
            }
            catch( Exception ex ) {
                // Every exception is caught here, including one thrown while converting the
                // arguments or the out values. The caller receives a failed ServiceResult and
                // nothing is rethrown. The response parameters are not logged on this path.
                this.LogException("DevelopmentPackageGetCharts", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            // This point is reached only when the call and every conversion completed. So a passed
            // result always comes with out values that were fully converted.
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Only the length of the array goes to the log, never its items. A null result logs as
            // "<Array, null>", so it can be told apart from an empty list, which logs as
            // "Length=0".
            this.LogMethodParams(MethodParametersType.Response, nameof(chartList), ("<Array, " + ((chartList == null) ? "null" : "Length=" + chartList.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Lists all documentation entries. The method takes no input, so the request log records
        /// only the header.
        /// </summary>
        public ServiceResult DocumentationGetList(out DocumentationInfo[] documentations)
        {
            this.LogMethodHeader("DocumentationGetList");
            this.LogMethodParams(MethodParametersType.Request);
            ServiceResult success = null;
            // Cleared first so that a failure leaves the caller with null.
            documentations = null;
            try {
                Domain.Development.Service.StudioService service_7013DAF913EC492CACC7392D3D9501DB = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_7013DAF913EC492CACC7392D3D9501DB.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // declare out arguments
                Domain.Development.Service.DocumentationInfo[] iceNetArg_46BE7C661E6342439898691FC764B2AE = null;
                // call service
                service_7013DAF913EC492CACC7392D3D9501DB.DocumentationGetList(
                    out iceNetArg_46BE7C661E6342439898691FC764B2AE);
                // convert out arguments
                documentations = Convert.ToInterface_Array_DocumentationInfo(iceNetArg_46BE7C661E6342439898691FC764B2AE);
            }
            catch( Exception ex ) {
                this.LogException("DocumentationGetList", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response, nameof(documentations), ("<Array, " + ((documentations == null) ? "null" : "Length=" + documentations.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Deletes the stored file content with the given uuid. This call has no out values, so on
        /// success only an empty response is logged.
        /// </summary>
        public ServiceResult FileContentDestroy(string uuid)
        {
            this.LogMethodHeader("FileContentDestroy");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service_D32F4E1D53D3406FAB97C4C7728D6EED = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_D32F4E1D53D3406FAB97C4C7728D6EED.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_B0289E9D5C5C4DD296543468D31F3066 = Convert.ToCore_String(uuid);
                // call service
                service_D32F4E1D53D3406FAB97C4C7728D6EED.FileContentDestroy(
                    iceNetArg_B0289E9D5C5C4DD296543468D31F3066);
            }
            catch( Exception ex ) {
                this.LogException("FileContentDestroy", ex);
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
        /// Reads the description of one file content, found by its uuid.
        /// </summary>
        public ServiceResult FileContentGetInfoByUuid(string uuid, out FileContentInfo fileContent)
        {
            this.LogMethodHeader("FileContentGetInfoByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            fileContent = null;
            try {
                Domain.Development.Service.StudioService service_7B4009ABC15E4BC7A63D996B9D9FBA59 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_7B4009ABC15E4BC7A63D996B9D9FBA59.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_850FAE9E485F46C6A3B301AA0DDA5BAE = Convert.ToCore_String(uuid);
                // declare out arguments
                Domain.Development.Service.FileContentInfo iceNetArg_F200FDDD719C4D63ADB9D3EAD9D6BDA0 = null;
                // call service
                service_7B4009ABC15E4BC7A63D996B9D9FBA59.FileContentGetInfoByUuid(
                    iceNetArg_850FAE9E485F46C6A3B301AA0DDA5BAE, 
                    out iceNetArg_F200FDDD719C4D63ADB9D3EAD9D6BDA0);
                // convert out arguments
                fileContent = Convert.ToInterface_FileContentInfo(iceNetArg_F200FDDD719C4D63ADB9D3EAD9D6BDA0);
            }
            catch( Exception ex ) {
                this.LogException("FileContentGetInfoByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // A single object is logged by its type name only. A null result is marked ", null",
            // so a miss can be seen in the log.
            this.LogMethodParams(MethodParametersType.Response, nameof(fileContent), "<FileContentInfo" + ((fileContent == null) ? ", null" : "") + ">");
            return success;
        }

        /// <summary>
        /// Finds file contents that have the given hash. maxResults is passed to the service
        /// without any range check, so its handling of zero or negative values decides the result.
        /// </summary>
        public ServiceResult FileContentGetListByHash(string hash, int maxResults, out FileContentInfo[] fileContents)
        {
            this.LogMethodHeader("FileContentGetListByHash");
            this.LogMethodParams(MethodParametersType.Request, nameof(hash), "[" + hash + "]", nameof(maxResults), "[" + maxResults.ToString() + "]");
            ServiceResult success = null;
            fileContents = null;
            try {
                Domain.Development.Service.StudioService service_652AE161FD9B41619C1CC4EC1CC05B34 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_652AE161FD9B41619C1CC4EC1CC05B34.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_5D00F40FD76A466CA29D4EDFC8C1F09C = Convert.ToCore_String(hash);
                int iceNetArg_06605A9D3D3B416CB67C21BDDA659BA7 = Convert.ToCore_Int32(maxResults);
                // declare out arguments
                Domain.Development.Service.FileContentInfo[] iceNetArg_0598C771A2FB45F69B6748707117B612 = null;
                // call service
                service_652AE161FD9B41619C1CC4EC1CC05B34.FileContentGetListByHash(
                    iceNetArg_5D00F40FD76A466CA29D4EDFC8C1F09C, 
                    iceNetArg_06605A9D3D3B416CB67C21BDDA659BA7, 
                    out iceNetArg_0598C771A2FB45F69B6748707117B612);
                // convert out arguments
                fileContents = Convert.ToInterface_Array_FileContentInfo(iceNetArg_0598C771A2FB45F69B6748707117B612);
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
        /// Lists the places where the file content with the given uuid is used.
        /// </summary>
        public ServiceResult FileContentGetUsagesByUuid(string uuid, out FileContentUsageInfo[] usages)
        {
            this.LogMethodHeader("FileContentGetUsagesByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            usages = null;
            try {
                Domain.Development.Service.StudioService service_E8B7E7B0A91243A993DDD277F13962E0 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_E8B7E7B0A91243A993DDD277F13962E0.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_6327E1CA9BE7410F912989D38B58F1AA = Convert.ToCore_String(uuid);
                // declare out arguments
                Domain.Development.Service.FileContentUsageInfo[] iceNetArg_C74EB84B1D4143269F78A98F3086C237 = null;
                // call service
                service_E8B7E7B0A91243A993DDD277F13962E0.FileContentGetUsagesByUuid(
                    iceNetArg_6327E1CA9BE7410F912989D38B58F1AA, 
                    out iceNetArg_C74EB84B1D4143269F78A98F3086C237);
                // convert out arguments
                usages = Convert.ToInterface_Array_FileContentUsageInfo(iceNetArg_C74EB84B1D4143269F78A98F3086C237);
            }
            catch( Exception ex ) {
                this.LogException("FileContentGetUsagesByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            this.LogMethodParams(MethodParametersType.Response, nameof(usages), ("<Array, " + ((usages == null) ? "null" : "Length=" + usages.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Reads the whole content of a file content into memory as one array. For large content,
        /// FileReadContentPart reads the same kind of data in parts.
        /// </summary>
        public ServiceResult FileContentReadContentByUuid(string uuid, out byte[] content)
        {
            this.LogMethodHeader("FileContentReadContentByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]");
            ServiceResult success = null;
            content = null;
            try {
                Domain.Development.Service.StudioService service_5060E1724C7740438384ED45A7E6F4DE = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_5060E1724C7740438384ED45A7E6F4DE.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_00B9B3FBE4C84B2BB71C3A168BF103CE = Convert.ToCore_String(uuid);
                // declare out arguments
                byte[] iceNetArg_91A8D6CD08E541F980695F002DA78778 = null;
                // call service
                service_5060E1724C7740438384ED45A7E6F4DE.FileContentReadContentByUuid(
                    iceNetArg_00B9B3FBE4C84B2BB71C3A168BF103CE, 
                    out iceNetArg_91A8D6CD08E541F980695F002DA78778);
                // convert out arguments
                content = Convert.ToInterface_Array_Byte(iceNetArg_91A8D6CD08E541F980695F002DA78778);
            }
            catch( Exception ex ) {
                this.LogException("FileContentReadContentByUuid", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // The log records only the byte count, so file bytes never reach the log.
            this.LogMethodParams(MethodParametersType.Response, nameof(content), ("<Array, " + ((content == null) ? "null" : "Length=" + content.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Sets the stored size and hash of a file content. size is a long, so contents over 2 GB
        /// can be described here.
        /// </summary>
        public ServiceResult FileContentUpdateByUuid(string uuid, long size, string hash)
        {
            this.LogMethodHeader("FileContentUpdateByUuid");
            this.LogMethodParams(MethodParametersType.Request, nameof(uuid), "[" + uuid + "]", nameof(size), "[" + size.ToString() + "]", nameof(hash), "[" + hash + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service_D0FB5E640BF8463C9EC6BBA2A4381590 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_D0FB5E640BF8463C9EC6BBA2A4381590.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_85E5F24B31FD41358B00C811AB49C3FA = Convert.ToCore_String(uuid);
                long iceNetArg_F4834B29C7A84979ADC2940BA25BFBFA = Convert.ToCore_Int64(size);
                string iceNetArg_9E22831C9ED247CBA8A06A8D089D82CE = Convert.ToCore_String(hash);
                // call service
                service_D0FB5E640BF8463C9EC6BBA2A4381590.FileContentUpdateByUuid(
                    iceNetArg_85E5F24B31FD41358B00C811AB49C3FA, 
                    iceNetArg_F4834B29C7A84979ADC2940BA25BFBFA, 
                    iceNetArg_9E22831C9ED247CBA8A06A8D089D82CE);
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
        /// Deletes one stored version of a file. The file id and the version number together select
        /// what is deleted.
        /// </summary>
        public ServiceResult FileDestroyContentVersion(string id, long version)
        {
            this.LogMethodHeader("FileDestroyContentVersion");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service_55D04C466B624600A7B1D5C8ED23C032 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_55D04C466B624600A7B1D5C8ED23C032.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_A425BCF4E2354C14803759C9FE71CF13 = Convert.ToCore_String(id);
                long iceNetArg_8717DA14F0AE43DA959A76F4CDAC15F0 = Convert.ToCore_Int64(version);
                // call service
                service_55D04C466B624600A7B1D5C8ED23C032.FileDestroyContentVersion(
                    iceNetArg_A425BCF4E2354C14803759C9FE71CF13, 
                    iceNetArg_8717DA14F0AE43DA959A76F4CDAC15F0);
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
        /// Lists the stored content versions of a file. A version number from this list can be
        /// passed to FileDestroyContentVersion, FileGetIceVaultUrlRead or FileReadContentPart.
        /// </summary>
        public ServiceResult FileGetContentVersions(string id, out ContentVersionInfo[] contentVersionList)
        {
            this.LogMethodHeader("FileGetContentVersions");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            ServiceResult success = null;
            contentVersionList = null;
            try {
                Domain.Development.Service.StudioService service_61FD9210FC90481E98E81B50948E754A = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_61FD9210FC90481E98E81B50948E754A.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_8CB92F4FBB2049F0B27A22EA887A37B0 = Convert.ToCore_String(id);
                // declare out arguments
                Domain.Development.Service.ContentVersionInfo[] iceNetArg_3841CD3B2EE544B3B777593E4B2FEC6D = null;
                // call service
                service_61FD9210FC90481E98E81B50948E754A.FileGetContentVersions(
                    iceNetArg_8CB92F4FBB2049F0B27A22EA887A37B0, 
                    out iceNetArg_3841CD3B2EE544B3B777593E4B2FEC6D);
                // convert out arguments
                contentVersionList = Convert.ToInterface_Array_ContentVersionInfo(iceNetArg_3841CD3B2EE544B3B777593E4B2FEC6D);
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
        /// Asks the service for a URL from which the given version of a file can be read. clientUrl
        /// is passed on as given, and the service chooses which URL to return based on it.
        /// </summary>
        public ServiceResult FileGetIceVaultUrlRead(string id, long version, bool clientUrl, out string url)
        {
            this.LogMethodHeader("FileGetIceVaultUrlRead");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]", nameof(clientUrl), "[" + clientUrl.ToString() + "]");
            ServiceResult success = null;
            url = null;
            try {
                Domain.Development.Service.StudioService service_DFA97B853DA34B1BAEF017300EF01AC9 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_DFA97B853DA34B1BAEF017300EF01AC9.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_0E61D15C98F34A008A910F42D19298A4 = Convert.ToCore_String(id);
                long iceNetArg_793BFA712E504B17A13D46BCE2F52754 = Convert.ToCore_Int64(version);
                bool iceNetArg_F67CCA063A6D44E8833E2B2D402BA806 = Convert.ToCore_Boolean(clientUrl);
                // declare out arguments
                string iceNetArg_370B556A1B99470F85B5AE10E24BBC82 = null;
                // call service
                service_DFA97B853DA34B1BAEF017300EF01AC9.FileGetIceVaultUrlRead(
                    iceNetArg_0E61D15C98F34A008A910F42D19298A4, 
                    iceNetArg_793BFA712E504B17A13D46BCE2F52754, 
                    iceNetArg_F67CCA063A6D44E8833E2B2D402BA806, 
                    out iceNetArg_370B556A1B99470F85B5AE10E24BBC82);
                // convert out arguments
                url = Convert.ToInterface_String(iceNetArg_370B556A1B99470F85B5AE10E24BBC82);
            }
            catch( Exception ex ) {
                this.LogException("FileGetIceVaultUrlRead", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Unlike the other out values, the returned URL is written to the log in full.
            this.LogMethodParams(MethodParametersType.Response, nameof(url), "[" + url + "]");
            return success;
        }

        /// <summary>
        /// Reads the whole content of a file in one call. It takes no version argument, unlike
        /// FileReadContentPart.
        /// </summary>
        public ServiceResult FileReadContent(string id, out byte[] content)
        {
            this.LogMethodHeader("FileReadContent");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]");
            ServiceResult success = null;
            content = null;
            try {
                Domain.Development.Service.StudioService service_80B629F6BF0A4BB2B487B82A571AC2B0 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_80B629F6BF0A4BB2B487B82A571AC2B0.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_7CCC4BA22B9743E0909982134CE08867 = Convert.ToCore_String(id);
                // declare out arguments
                byte[] iceNetArg_32F69CB9BC1B4DAD8BEC710A25F47B79 = null;
                // call service
                service_80B629F6BF0A4BB2B487B82A571AC2B0.FileReadContent(
                    iceNetArg_7CCC4BA22B9743E0909982134CE08867, 
                    out iceNetArg_32F69CB9BC1B4DAD8BEC710A25F47B79);
                // convert out arguments
                content = Convert.ToInterface_Array_Byte(iceNetArg_32F69CB9BC1B4DAD8BEC710A25F47B79);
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
        /// Reads one part of a file version, starting at partOffset and asking for partSize bytes.
        /// A caller reads the whole file by moving the offset forward by the length of each part.
        /// For example, with a total of 10000 bytes and a partSize of 4096, the offsets are 0, 4096
        /// and 8192, and the last part is expected to hold 1808 bytes. totalContentSize is an int
        /// while the offset is a long.
        /// </summary>
        public ServiceResult FileReadContentPart(string id, long version, long partOffset, int partSize, out int totalContentSize, out byte[] partContent)
        {
            this.LogMethodHeader("FileReadContentPart");
            this.LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(version), "[" + version.ToString() + "]", nameof(partOffset), "[" + partOffset.ToString() + "]", nameof(partSize), "[" + partSize.ToString() + "]");
            ServiceResult success = null;
            // Both out values are reset first. After a failure the caller sees a total of 0 and a
            // null part, not values left from an earlier call.
            totalContentSize = 0;
            partContent = null;
            try {
                Domain.Development.Service.StudioService service_243F5DBD59E248C49DF639277133384F = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_243F5DBD59E248C49DF639277133384F.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_5FAAB7F02E1B4F5A857B44E98AD65923 = Convert.ToCore_String(id);
                long iceNetArg_C321BB633A644CB18F9C5B4E67C136FA = Convert.ToCore_Int64(version);
                long iceNetArg_26D4A408EC0445B8BC7660844CC881D9 = Convert.ToCore_Int64(partOffset);
                int iceNetArg_337951A83421401BB570E896BC9B29F9 = Convert.ToCore_Int32(partSize);
                // declare out arguments
                int iceNetArg_65B6ED09C9F541649F7DB716FF668EF8 = 0;
                byte[] iceNetArg_4A4D29B2B054475586F049DC6C706CAE = null;
                // call service
                service_243F5DBD59E248C49DF639277133384F.FileReadContentPart(
                    iceNetArg_5FAAB7F02E1B4F5A857B44E98AD65923, 
                    iceNetArg_C321BB633A644CB18F9C5B4E67C136FA, 
                    iceNetArg_26D4A408EC0445B8BC7660844CC881D9, 
                    iceNetArg_337951A83421401BB570E896BC9B29F9, 
                    out iceNetArg_65B6ED09C9F541649F7DB716FF668EF8, 
                    out iceNetArg_4A4D29B2B054475586F049DC6C706CAE);
                // convert out arguments
                totalContentSize = Convert.ToInterface_Int32(iceNetArg_65B6ED09C9F541649F7DB716FF668EF8);
                partContent = Convert.ToInterface_Array_Byte(iceNetArg_4A4D29B2B054475586F049DC6C706CAE);
            }
            catch( Exception ex ) {
                this.LogException("FileReadContentPart", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // The total size is logged as a number and the part by its length only.
            this.LogMethodParams(MethodParametersType.Response, nameof(totalContentSize), "[" + totalContentSize.ToString() + "]", nameof(partContent), ("<Array, " + ((partContent == null) ? "null" : "Length=" + partContent.Length.ToString())) + ">");
            return success;
        }

        /// <summary>
        /// Ends a write in parts. partCount is the number of parts sent through
        /// FileWriteContentPartContinue, and it is passed to the service without any check here.
        /// </summary>
        public ServiceResult FileWriteContentPartComplete(string folderId, string uploadId, string correlationId, int partCount)
        {
            this.LogMethodHeader("FileWriteContentPartComplete");
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partCount), "[" + partCount.ToString() + "]");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service_B1A8EFF1C4124AE7A37E470E27C2DE2F = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_B1A8EFF1C4124AE7A37E470E27C2DE2F.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_1EFCAD69A89B43D2A589B4BE70AA37E8 = Convert.ToCore_String(folderId);
                string iceNetArg_37271ED4D50F45BCB99679CABA1C4A45 = Convert.ToCore_String(uploadId);
                string iceNetArg_1E159419BCD24C2D827763B85EDBB144 = Convert.ToCore_String(correlationId);
                int iceNetArg_F6B297D9173D403CB419E34B5D4F10C0 = Convert.ToCore_Int32(partCount);
                // call service
                service_B1A8EFF1C4124AE7A37E470E27C2DE2F.FileWriteContentPartComplete(
                    iceNetArg_1EFCAD69A89B43D2A589B4BE70AA37E8, 
                    iceNetArg_37271ED4D50F45BCB99679CABA1C4A45, 
                    iceNetArg_1E159419BCD24C2D827763B85EDBB144, 
                    iceNetArg_F6B297D9173D403CB419E34B5D4F10C0);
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
        /// Sends one part of a write started by FileWriteContentPartStart. partNumber and offset
        /// mark where the part belongs. The part is passed to the service without any check of its
        /// length or of the order of the parts.
        /// </summary>
        public ServiceResult FileWriteContentPartContinue(string folderId, string uploadId, string correlationId, int partNumber, long offset, byte[] content)
        {
            this.LogMethodHeader("FileWriteContentPartContinue");
            // The content is logged by its length only, so the bytes being written never reach the
            // log.
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]", nameof(partNumber), "[" + partNumber.ToString() + "]", nameof(offset), "[" + offset.ToString() + "]", nameof(content), ("<Array, " + ((content == null) ? "null" : "Length=" + content.Length.ToString())) + ">");
            ServiceResult success = null;
            try {
                Domain.Development.Service.StudioService service_2920FD7CC3D740C38C304C679DECEB3D = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_2920FD7CC3D740C38C304C679DECEB3D.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_F372F5D040F84BB48DD09E2EA4BC96C2 = Convert.ToCore_String(folderId);
                string iceNetArg_70710AFA88CD4B1C91CBF614EC78B444 = Convert.ToCore_String(uploadId);
                string iceNetArg_ADA199286E3F43579A7198CFD3E4D0F1 = Convert.ToCore_String(correlationId);
                int iceNetArg_6B2909F729D948DE8D31ACB6EEB6C624 = Convert.ToCore_Int32(partNumber);
                long iceNetArg_B654C74E67D144EBB0700816F8B7B740 = Convert.ToCore_Int64(offset);
                byte[] iceNetArg_376505C0CC844C2D884CC5CFBCD6E7D0 = Convert.ToCore_Array_Byte(content);
                // call service
                service_2920FD7CC3D740C38C304C679DECEB3D.FileWriteContentPartContinue(
                    iceNetArg_F372F5D040F84BB48DD09E2EA4BC96C2, 
                    iceNetArg_70710AFA88CD4B1C91CBF614EC78B444, 
                    iceNetArg_ADA199286E3F43579A7198CFD3E4D0F1, 
                    iceNetArg_6B2909F729D948DE8D31ACB6EEB6C624, 
                    iceNetArg_B654C74E67D144EBB0700816F8B7B740, 
                    iceNetArg_376505C0CC844C2D884CC5CFBCD6E7D0);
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
        /// Starts a write of a file in parts. The uploadId and correlationId returned here are the
        /// values that FileWriteContentPartContinue and FileWriteContentPartComplete take, together
        /// with the same folderId.
        /// </summary>
        public ServiceResult FileWriteContentPartStart(string folderId, string vaultName, long fileSize, string fileHash, out string uploadId, out string correlationId)
        {
            this.LogMethodHeader("FileWriteContentPartStart");
            this.LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(vaultName), "[" + vaultName + "]", nameof(fileSize), "[" + fileSize.ToString() + "]", nameof(fileHash), "[" + fileHash + "]");
            ServiceResult success = null;
            // Both ids are cleared first, so a failed start leaves the caller with no ids to
            // continue with.
            uploadId = null;
            correlationId = null;
            try {
                Domain.Development.Service.StudioService service_2FF56138433E4C6C849898C0B16F32E2 = Sdk.Service.ServiceFactory.CreateService<Domain.Development.Service.StudioService>();
                service_2FF56138433E4C6C849898C0B16F32E2.RequestInfrastructureProvider += this.RequestInfrastructureProvider;
                // convert input arguments
                string iceNetArg_3C17160596F847AE8C312F244BE6FF3B = Convert.ToCore_String(folderId);
                string iceNetArg_F14D631337AD42A3B0399CD861779167 = Convert.ToCore_String(vaultName);
                long iceNetArg_253B550F5BE34428B93D8EFF74ACE847 = Convert.ToCore_Int64(fileSize);
                string iceNetArg_B759073C49194296B6245190F3372FAE = Convert.ToCore_String(fileHash);
                // declare out arguments
                string iceNetArg_4F4BC3C0B6EC46F197D83D777B0B3695 = null;
                string iceNetArg_35991044072C450A8B12861A28F05817 = null;
                // call service
                service_2FF56138433E4C6C849898C0B16F32E2.FileWriteContentPartStart(
                    iceNetArg_3C17160596F847AE8C312F244BE6FF3B, 
                    iceNetArg_F14D631337AD42A3B0399CD861779167, 
                    iceNetArg_253B550F5BE34428B93D8EFF74ACE847, 
                    iceNetArg_B759073C49194296B6245190F3372FAE, 
                    out iceNetArg_4F4BC3C0B6EC46F197D83D777B0B3695, 
                    out iceNetArg_35991044072C450A8B12861A28F05817);
                // convert out arguments
                uploadId = Convert.ToInterface_String(iceNetArg_4F4BC3C0B6EC46F197D83D777B0B3695);
                correlationId = Convert.ToInterface_String(iceNetArg_35991044072C450A8B12861A28F05817);
            }
            catch( Exception ex ) {
                this.LogException("FileWriteContentPartStart", ex);
                success = this.CreateServiceResultFailed(ex);
                this.LogServiceResult(success);
                return success;
            }
            success = this.CreateServiceResultPassed();
            this.LogServiceResult(success);
            // Both ids are written to the log so that the calls of one write can be matched up in
            // it.
            this.LogMethodParams(MethodParametersType.Response, nameof(uploadId), "[" + uploadId + "]", nameof(correlationId), "[" + correlationId + "]");
            return success;
        }
    }
}
