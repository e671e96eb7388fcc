/*
 * Exposes the studio's service and vault operations as HTTP POST actions, each on its own api
 * route. Each action takes a JSON request body, passes it to a StudioService call and wraps the
 * outcome in a response body. Every action follows one path: log the header and the request
 * fields, reject a null body, authenticate and update the ticket, get a StudioService from
 * ServiceFactory and register providers on it, convert the web request fields to core types, call
 * the service, and convert any out values back to web types. Any exception on that path, including
 * the null-body rejection, is caught, logged and turned into a failed ServiceResult. So the caller
 * always receives a response object whose serviceResult tells a pass from a failure. The result
 * and response fields are logged after the try/catch, so they are logged on both outcomes.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;
using Newtonsoft.Json;

namespace RaltaDor.IceNet.Studio.Web.Api
{
    public partial class StudioServiceController : IceNetApiController
    {
        #region Service Methods

        #region ServiceImportDevelopmentModel
        /// <summary>
        /// Calls the parameterless ServiceImportDevelopmentModel. No request fields are read, but
        /// the body must still be present: a null body fails the call before authentication is
        /// attempted.
        /// </summary>
        [HttpPost()]
        [Route("api/serviceImportDevelopmentModel")]
        public ServiceImportDevelopmentModelResponse serviceImportDevelopmentModel([FromBody()] ServiceImportDevelopmentModelRequest content)
        {
            // The header is written before the null check, so even a rejected request leaves a log
            // entry naming the method.
            LogMethodHeader("ServiceImportDevelopmentModel");
            // There are no request fields to list, so only the request marker is logged. A missing
            // body is only logged as an error here; the call fails when the try block throws for
            // it below.
            if (content != null) LogMethodParams(MethodParametersType.Request); else LogMessage(@"ERROR: Request parameters for method [ServiceImportDevelopmentModel] could not be retrieved.");
            // Starts as null and is set on every path: to passed at the end of the try block, or
            // to failed in the catch block.
            ServiceResult serviceResult = null;
            // Created before the try block so that a response object exists to return even when
            // the call fails.
            ServiceImportDevelopmentModelResponse response = new ServiceImportDevelopmentModelResponse();

            // Everything that can fail sits inside this block, so no exception leaves the action;
            // failures reach the caller only through serviceResult.
            try
            {
                // Throwing here instead of returning early sends a null body through the same
                // catch, logging and failed-result path as any other error, with the code
                // CommonParameterValueIsNull.
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [ServiceImportDevelopmentModel] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"ServiceImportDevelopmentModel");
                // Runs before the service is created, so if it throws, no service object is made,
                // no service method runs and the caller gets a failed result.
                AuthenticateUserAndUpdateTicket();

                // The service is created inside each action and kept only in this local variable.
                // RegisterProviders must run on it before any of its service methods is called.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                service.ServiceImportDevelopmentModel();

                // Reached only when the service call returned without throwing.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                // The exception is logged with the method name before it is wrapped, because the
                // failed result built next is all the caller receives.
                LogException("ServiceImportDevelopmentModel", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // Runs after the try/catch, so both passed and failed outcomes are logged.
            LogServiceResult(serviceResult);
            // Only the response marker is logged here, because this response has no data fields;
            // the result itself was logged on the line above.
            LogMethodParams(MethodParametersType.Response);
            // The result is attached last, so on failure the response returns with its other
            // fields as they were when the exception was thrown.
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region ServiceKeepAlive
        /// <summary>
        /// Same shape as the import action: no request fields are read, but a body is still
        /// required, and the parameterless ServiceKeepAlive call comes after authentication.
        /// </summary>
        [HttpPost()]
        [Route("api/serviceKeepAlive")]
        public ServiceKeepAliveResponse serviceKeepAlive([FromBody()] ServiceKeepAliveRequest content)
        {
            LogMethodHeader("ServiceKeepAlive");
            // A null body is only logged here; the throw inside the try block is what turns it
            // into a failed result.
            if (content != null) LogMethodParams(MethodParametersType.Request); else LogMessage(@"ERROR: Request parameters for method [ServiceKeepAlive] could not be retrieved.");
            ServiceResult serviceResult = null;
            ServiceKeepAliveResponse response = new ServiceKeepAliveResponse();

            try
            {
                // A missing body fails the call here, before authentication, so a null-body
                // request never reaches the ticket update.
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [ServiceKeepAlive] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"ServiceKeepAlive");
                // Runs before ServiceKeepAlive, so a failure here skips the service call and is
                // reported as a failed result.
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                service.ServiceKeepAlive();

                // Passed means ServiceKeepAlive returned normally; this action sends back no other
                // data.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("ServiceKeepAlive", ex);
                // Any exception from authentication, service creation, provider registration or
                // the service call ends up here.
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            // The result is logged whether it passed or failed.
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region ServiceMove
        /// <summary>
        /// Passes two id arrays and a target folder id to ServiceMove. The service gives no out
        /// value, so the response carries only the result.
        /// </summary>
        [HttpPost()]
        [Route("api/serviceMove")]
        public ServiceMoveResponse serviceMove([FromBody()] ServiceMoveRequest content)
        {
            LogMethodHeader("ServiceMove");
            // Arrays are logged by length, not content: three folder ids log as <Array, Length=3>
            // and a null list as <Array, null>. The target id is logged in brackets, and since a
            // null string concatenates as empty, a null id logs as [].
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "folderIdList", "<Array, " + (content.folderIdList == null ? "null" : ("Length=" + content.folderIdList.Length)) + ">",
                                                "objectIdList", "<Array, " + (content.objectIdList == null ? "null" : ("Length=" + content.objectIdList.Length)) + ">",
                                                "targetFolderId", "[" + (content.targetFolderId) + "]"); else LogMessage(@"ERROR: Request parameters for method [ServiceMove] could not be retrieved.");
            ServiceResult serviceResult = null;
            ServiceMoveResponse response = new ServiceMoveResponse();

            try
            {
                // The body is only read after this check, so the property accesses below cannot
                // meet a null request object.
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [ServiceMove] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"ServiceMove");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string[] folderIdList = Convert_ToCore_Array_String(content.folderIdList);
                // Each list is converted on its own, so either may be null or empty independently
                // of the other; how ServiceMove handles that is up to the service.
                string[] objectIdList = Convert_ToCore_Array_String(content.objectIdList);
                string targetFolderId = Convert_ToCore_String(content.targetFolderId);
                // The arguments must follow ServiceMove's parameter order of folders, objects,
                // target. The two arrays share a type, so swapping them would still compile.
                service.ServiceMove(folderIdList, objectIdList, targetFolderId);

                // Set only after all three conversions and the service call succeed.
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                // A conversion failure and a service failure land here alike and are reported in
                // the same way.
                LogException("ServiceMove", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region SqlBridgeGenerateViews
        /// <summary>
        /// Passes package names and naming options to the service and returns the view text it
        /// produces through its out parameter in sqlBridgeViews.
        /// </summary>
        [HttpPost()]
        [Route("api/sqlBridgeGenerateViews")]
        public SqlBridgeGenerateViewsResponse sqlBridgeGenerateViews([FromBody()] SqlBridgeGenerateViewsRequest content)
        {
            LogMethodHeader("SqlBridgeGenerateViews");
            // Only the package list is logged by length. The prefixes, the flag and the server are
            // logged as they are, in brackets: a tablePrefix of T_ logs as [T_].
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "packageNames", "<Array, " + (content.packageNames == null ? "null" : ("Length=" + content.packageNames.Length)) + ">",
                                                "objTypePrefix", "[" + (content.objTypePrefix) + "]",
                                                "relTypePrefix", "[" + (content.relTypePrefix) + "]",
                                                "packagePrefix", "[" + (content.packagePrefix) + "]",
                                                "tablePrefix", "[" + (content.tablePrefix) + "]",
                                                "databaseServer", "[" + (content.databaseServer) + "]"); else LogMessage(@"ERROR: Request parameters for method [SqlBridgeGenerateViews] could not be retrieved.");
            ServiceResult serviceResult = null;
            SqlBridgeGenerateViewsResponse response = new SqlBridgeGenerateViewsResponse();
            // Cleared before the try block so that a failed call returns null in sqlBridgeViews.
            // The field is assigned only after the service call returns.
            response.sqlBridgeViews = null;
            try
            {
                // A null body throws before any field is read, so the logging above is the only
                // place that reads the body without this guard.
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [SqlBridgeGenerateViews] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"SqlBridgeGenerateViews");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string[] packageNames = Convert_ToCore_Array_String(content.packageNames);
                // The two type prefixes are plain strings, converted the same way, and are told
                // apart only by their position in the call below.
                string objTypePrefix = Convert_ToCore_String(content.objTypePrefix);
                string relTypePrefix = Convert_ToCore_String(content.relTypePrefix);
                // packagePrefix is the only non-string, non-array input; it is converted to a core
                // bool before the call.
                bool packagePrefix = Convert_ToCore_Boolean(content.packagePrefix);
                string tablePrefix = Convert_ToCore_String(content.tablePrefix);
                string databaseServer = Convert_ToCore_String(content.databaseServer);
                // Left unassigned because the out parameter of SqlBridgeGenerateViews must assign
                // it before the call returns.
                string sqlBridgeViews;
                // Argument order matters: four of the six inputs are plain strings, so swapping
                // two of them would compile and pass the wrong value.
                service.SqlBridgeGenerateViews(packageNames, objTypePrefix, relTypePrefix, packagePrefix, tablePrefix, databaseServer, out sqlBridgeViews);
                // Converted back to the web type only after the call succeeds; if the service
                // throws, this line is skipped and the field stays null.
                response.sqlBridgeViews = Convert_ToWS_String(sqlBridgeViews);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("SqlBridgeGenerateViews", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The whole generated text is written to the log in brackets; after a failure it logs
            // as [].
            LogMethodParams(MethodParametersType.Response, "sqlBridgeViews", "[" + (response.sqlBridgeViews) + "]");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultCreate
        /// <summary>
        /// Passes name, display name, description and vault type to VaultCreate and returns the id
        /// that the service reports through its out parameter.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultCreate")]
        public VaultCreateResponse vaultCreate([FromBody()] VaultCreateRequest content)
        {
            LogMethodHeader("VaultCreate");
            // All four fields are logged in brackets. The vault type is concatenated as is, so it
            // logs in whatever form its web type has.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "name", "[" + (content.name) + "]",
                                                "displayName", "[" + (content.displayName) + "]",
                                                "description", "[" + (content.description) + "]",
                                                "vaultType", "[" + (content.vaultType) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultCreate] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultCreateResponse response = new VaultCreateResponse();
            // Preset to null so that a failure anywhere before the assignment below returns no id.
            response.id = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultCreate] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultCreate");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string name = Convert_ToCore_String(content.name);
                string displayName = Convert_ToCore_String(content.displayName);
                string description = Convert_ToCore_String(content.description);
                // The vault type is the only field that needs a domain-type converter. If that
                // conversion throws, the call fails before VaultCreate runs.
                RaltaDor.IceNet.Domain.Development.Service.VaultType vaultType = Convert_ToCore_VaultType(content.vaultType);
                string id;
                // name, displayName and description are all strings passed by position, so their
                // order must match VaultCreate's parameters.
                service.VaultCreate(name, displayName, description, vaultType, out id);
                // Assigned only after VaultCreate returns, so a returned id always belongs to a
                // passed result.
                response.id = Convert_ToWS_String(id);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultCreate", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // The id is logged even on failure, where it shows as [].
            LogMethodParams(MethodParametersType.Response, "id", "[" + (response.id) + "]");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultDelete
        /// <summary>
        /// Passes one vault id to VaultDelete; apart from the result, nothing comes back.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultDelete")]
        public VaultDeleteResponse vaultDelete([FromBody()] VaultDeleteRequest content)
        {
            LogMethodHeader("VaultDelete");
            // The id is logged in brackets before any check, so a null id in a present body logs
            // as [].
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "id", "[" + (content.id) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultDelete] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultDeleteResponse response = new VaultDeleteResponse();

            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultDelete] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultDelete");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string id = Convert_ToCore_String(content.id);
                // A single string argument; nothing is returned, so the response carries only the
                // result.
                service.VaultDelete(id);

                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultDelete", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetFileContentInventory
        /// <summary>
        /// Passes a vault name and a uuid prefix string to the service and returns the list it
        /// gives through its out parameter, converted to web FileContentInfo items.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetFileContentInventory")]
        public VaultGetFileContentInventoryResponse vaultGetFileContentInventory([FromBody()] VaultGetFileContentInventoryRequest content)
        {
            LogMethodHeader("VaultGetFileContentInventory");
            // Both inputs are logged in brackets; an empty prefix and a null prefix both log as
            // [].
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "vaultName", "[" + (content.vaultName) + "]",
                                                "fileContentUuidPrefix", "[" + (content.fileContentUuidPrefix) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetFileContentInventory] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetFileContentInventoryResponse response = new VaultGetFileContentInventoryResponse();
            // Preset to null so that a failed call returns no list rather than part of one.
            response.fileContentInventory = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetFileContentInventory] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetFileContentInventory");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string vaultName = Convert_ToCore_String(content.vaultName);
                string fileContentUuidPrefix = Convert_ToCore_String(content.fileContentUuidPrefix);
                // Declared unassigned; the out parameter of VaultGetFileContentInventory fills it.
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory;
                service.VaultGetFileContentInventory(vaultName, fileContentUuidPrefix, out fileContentInventory);
                // The domain list is converted element type by element type into the web list;
                // this runs only after the service call returns.
                response.fileContentInventory = Convert_ToWS_List_FileContentInfo(fileContentInventory);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetFileContentInventory", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logged by count only: five items log as <List, Count=5>, and a failure leaves the
            // field null, so it logs as <List, null>.
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (response.fileContentInventory == null ? "null" : ("Count=" + response.fileContentInventory.Count)) + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetFileContentInventory2
        /// <summary>
        /// Takes a uuid lower-bound string, an unreferenced-only flag and a result cap instead of a
        /// prefix. The list is returned and logged the same way as in the first inventory action.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetFileContentInventory2")]
        public VaultGetFileContentInventory2Response vaultGetFileContentInventory2([FromBody()] VaultGetFileContentInventory2Request content)
        {
            LogMethodHeader("VaultGetFileContentInventory2");
            // The flag and cap are logged as they are, so a cap of 100 logs as [100].
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "vaultName", "[" + (content.vaultName) + "]",
                                                "fileContentUuidGreaterThan", "[" + (content.fileContentUuidGreaterThan) + "]",
                                                "unreferencedOnly", "[" + (content.unreferencedOnly) + "]",
                                                "maxResults", "[" + (content.maxResults) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetFileContentInventory2] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetFileContentInventory2Response response = new VaultGetFileContentInventory2Response();
            // Preset to null so that a failed call returns no list.
            response.fileContentInventory = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetFileContentInventory2] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetFileContentInventory2");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string vaultName = Convert_ToCore_String(content.vaultName);
                string fileContentUuidGreaterThan = Convert_ToCore_String(content.fileContentUuidGreaterThan);
                // The flag and the cap are converted from their web values. How a zero or negative
                // cap is treated is left to VaultGetFileContentInventory2.
                bool unreferencedOnly = Convert_ToCore_Boolean(content.unreferencedOnly);
                int maxResults = Convert_ToCore_Int32(content.maxResults);
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory;
                // The arguments follow the service's parameter order: name, lower bound, flag,
                // cap, then the out list.
                service.VaultGetFileContentInventory2(vaultName, fileContentUuidGreaterThan, unreferencedOnly, maxResults, out fileContentInventory);
                // Uses the same converter as the other inventory actions, so all of them return
                // list items of the same web type.
                response.fileContentInventory = Convert_ToWS_List_FileContentInfo(fileContentInventory);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetFileContentInventory2", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logged by count only, as <List, Count=n> or <List, null>.
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (response.fileContentInventory == null ? "null" : ("Count=" + response.fileContentInventory.Count)) + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetFileContents
        /// <summary>
        /// Passes a vault name, a filter object and a result cap to VaultGetFileContents, and
        /// returns the list it gives as fileContentInventory.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetFileContents")]
        public VaultGetFileContentsResponse vaultGetFileContents([FromBody()] VaultGetFileContentsRequest content)
        {
            LogMethodHeader("VaultGetFileContents");
            // The filter is not expanded in the log: it shows as <FileContentFilterInfo>, or as
            // <FileContentFilterInfo, null> when it is absent.
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "vaultName", "[" + (content.vaultName) + "]",
                                                "fileContentFilter", "<FileContentFilterInfo" + (content.fileContentFilter == null ? ", null" : "") +">",
                                                "maxResults", "[" + (content.maxResults) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetFileContents] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetFileContentsResponse response = new VaultGetFileContentsResponse();
            // Preset to null so that a failed call returns no list.
            response.fileContentInventory = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetFileContents] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetFileContents");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string vaultName = Convert_ToCore_String(content.vaultName);
                // The whole filter is converted as one object; a null filter is passed to the
                // converter as it is.
                RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo fileContentFilter = Convert_ToCore_FileContentFilterInfo(content.fileContentFilter);
                int maxResults = Convert_ToCore_Int32(content.maxResults);
                System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> fileContentInventory;
                // Fills the same response field name, fileContentInventory, as the inventory
                // actions, so clients read all three lists the same way.
                service.VaultGetFileContents(vaultName, fileContentFilter, maxResults, out fileContentInventory);
                response.fileContentInventory = Convert_ToWS_List_FileContentInfo(fileContentInventory);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetFileContents", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logged by count only, as in the inventory actions.
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (response.fileContentInventory == null ? "null" : ("Count=" + response.fileContentInventory.Count)) + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetInfo
        /// <summary>
        /// Passes a vault id to VaultGetInfo and returns the single VaultInfo it reports, converted
        /// to the web type.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetInfo")]
        public VaultGetInfoResponse vaultGetInfo([FromBody()] VaultGetInfoRequest content)
        {
            LogMethodHeader("VaultGetInfo");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "id", "[" + (content.id) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetInfo] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetInfoResponse response = new VaultGetInfoResponse();
            // Preset to null so that a failed call returns no vault info.
            response.vaultInfo = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetInfo] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetInfo");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string id = Convert_ToCore_String(content.id);
                // Set to its type's default before the call; the out parameter still has to assign
                // it.
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo vaultInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultInfo);
                service.VaultGetInfo(id, out vaultInfo);
                // Converted only after the service call returns normally.
                response.vaultInfo = Convert_ToWS_VaultInfo(vaultInfo);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetInfo", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs presence only: <VaultInfo> when the field is set, and <VaultInfo, null> when it
            // is null.
            LogMethodParams(MethodParametersType.Response, "vaultInfo", "<VaultInfo" + (response.vaultInfo == null ? ", null" : "") + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetList
        /// <summary>
        /// Reads no request fields but still needs a body, and returns the vault array that
        /// VaultGetList reports.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetList")]
        public VaultGetListResponse vaultGetList([FromBody()] VaultGetListRequest content)
        {
            LogMethodHeader("VaultGetList");
            // With no request fields, only the marker is logged, as in the parameterless service
            // actions.
            if (content != null) LogMethodParams(MethodParametersType.Request); else LogMessage(@"ERROR: Request parameters for method [VaultGetList] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetListResponse response = new VaultGetListResponse();
            // Preset to null so that a failed call returns no array.
            response.vaultList = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetList] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetList");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo[] vaultList = null;
                // The out parameter is the service's only argument.
                service.VaultGetList(out vaultList);
                // The array is converted to web VaultInfo items only after the call succeeds.
                response.vaultList = Convert_ToWS_Array_VaultInfo(vaultList);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetList", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logged by length: four vaults log as <Array, Length=4>, and a failure as <Array,
            // null>.
            LogMethodParams(MethodParametersType.Response, "vaultList", "<Array, " + (response.vaultList == null ? "null" : ("Length=" + response.vaultList.Length)) + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetParameters
        /// <summary>
        /// Passes a vault id to VaultGetParameters and returns the parameter array it reports. The
        /// element type is taken from the Core.Database namespace, not from the development service
        /// namespace used by the other vault types.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetParameters")]
        public VaultGetParametersResponse vaultGetParameters([FromBody()] VaultGetParametersRequest content)
        {
            LogMethodHeader("VaultGetParameters");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "id", "[" + (content.id) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetParameters] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetParametersResponse response = new VaultGetParametersResponse();
            // Preset to null so that a failed call returns no parameters.
            response.vaultParameters = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetParameters] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetParameters");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string id = Convert_ToCore_String(content.id);
                RaltaDor.IceNet.Core.Database.VaultParameter[] vaultParameters = null;
                // Only the id goes in; the parameter array comes back through the out parameter.
                service.VaultGetParameters(id, out vaultParameters);
                // Converted element by element into web VaultParameter items after the call
                // succeeds.
                response.vaultParameters = Convert_ToWS_Array_VaultParameter(vaultParameters);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetParameters", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logged by length only, so the parameter values never reach the log here.
            LogMethodParams(MethodParametersType.Response, "vaultParameters", "<Array, " + (response.vaultParameters == null ? "null" : ("Length=" + response.vaultParameters.Length)) + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #region VaultGetProtocolInfoByName
        /// <summary>
        /// Looks up protocol info by a name string rather than an id, and returns it as a single
        /// converted object.
        /// </summary>
        [HttpPost()]
        [Route("api/vaultGetProtocolInfoByName")]
        public VaultGetProtocolInfoByNameResponse vaultGetProtocolInfoByName([FromBody()] VaultGetProtocolInfoByNameRequest content)
        {
            LogMethodHeader("VaultGetProtocolInfoByName");
            if (content != null) LogMethodParams(MethodParametersType.Request,
                                                "name", "[" + (content.name) + "]"); else LogMessage(@"ERROR: Request parameters for method [VaultGetProtocolInfoByName] could not be retrieved.");
            ServiceResult serviceResult = null;
            VaultGetProtocolInfoByNameResponse response = new VaultGetProtocolInfoByNameResponse();
            // Preset to null so that a failed call returns no protocol info.
            response.vaultProtocolInfo = null;
            try
            {
                if (content == null) throw new IceNetServiceException(@"Request parameters for method [VaultGetProtocolInfoByName] could not be retrieved.", IceNetExceptionCode.CommonParameterValueIsNull, @"VaultGetProtocolInfoByName");
                AuthenticateUserAndUpdateTicket();

                StudioService service = ServiceFactory.CreateService<StudioService>();
                RegisterProviders(service);

                //Pass arguments
                string name = Convert_ToCore_String(content.name);
                RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo vaultProtocolInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo);
                // The name is the only input; the protocol info is returned through the out
                // parameter.
                service.VaultGetProtocolInfoByName(name, out vaultProtocolInfo);
                // Converted to the web type only after the service call returns normally.
                response.vaultProtocolInfo = Convert_ToWS_VaultProtocolInfo(vaultProtocolInfo);
                serviceResult = ServiceResultBuilder.CreateServiceResultPassed();
            }
            catch (System.Exception ex)
            {
                LogException("VaultGetProtocolInfoByName", ex);
                serviceResult = ServiceResultBuilder.CreateServiceResultFailed(ex);
            }

            LogServiceResult(serviceResult);
            // Logs presence only: <VaultProtocolInfo>, or <VaultProtocolInfo, null> when the field
            // is null.
            LogMethodParams(MethodParametersType.Response, "vaultProtocolInfo", "<VaultProtocolInfo" + (response.vaultProtocolInfo == null ? ", null" : "") + ">");
            response.serviceResult = serviceResult;
            return response;
        }
        #endregion

        #endregion

    }
}
