/*
 * Translates admin-tool requests into calls on a newly created StudioService instance. The
 * requests cover copying and moving folder contents, importing a development model, keep-alive,
 * SQL bridge view generation, and creating, reading, updating and deleting vaults. Every public
 * method follows the same sequence: log the method header and request parameters, create the
 * service through ServiceFactory, attach this client's RequestInfrastructureProvider handler,
 * convert interface-side arguments to core types with Convert, invoke the matching service method,
 * convert any out values back, and wrap the outcome in a ServiceResult. Any exception raised in
 * those steps is caught, logged and returned as a failed result instead of propagating, so callers
 * must inspect the ServiceResult. Response parameters are logged only on success. The only state
 * shared between calls is the static logger and the static IceNetApplication properties read by
 * the nested provider.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using StudioServices = RaltaDor.IceNet.Domain.Development.Service.StudioService;

#pragma warning disable CS1591

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
        #region IStudioService Members

        /// <summary>
        /// Copies the given folders and objects into targetFolderId by forwarding them to
        /// StudioService.ServiceCopy, returning nothing but the ServiceResult. No validation
        /// happens here: null arrays or a null target are logged and then handed to Convert and the
        /// service as they are.
        /// </summary>
        public ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            // The header is written first so every log block for a call starts with the method
            // name, even when the service call fails afterwards.
            LogMethodHeader("ServiceCopy");
            // The array alternates parameter names and formatted values. Arrays are logged only by
            // length, so three folder ids read <Array, Length=3> and a null array reads <Array,
            // null>. Strings are bracketed, and because concatenating null yields an empty string,
            // a null and an empty targetFolderId both log as [].
            LogMethodParams(MethodParametersType.Request, new string[] {
                "folderIdList",				"<Array, " + ((folderIdList == null) ? ("null") : ("Length=" + folderIdList.Length.ToString())) + ">",
                "objectIdList",				"<Array, " + ((objectIdList == null) ? ("null") : ("Length=" + objectIdList.Length.ToString())) + ">",
                "targetFolderId",			"[" + targetFolderId + "]"});

            // Stays null until one of the two exits assigns it; the catch path and the success
            // path each build their own result.
            ServiceResult serviceResult = null;
            // The try covers service creation, event subscription, argument conversion and the
            // call itself, so a failure in any of them becomes a failed result.
            try
            {
                // A new service instance is created on every call and none is cached on this
                // client, so the subscription below is made afresh each time and never accumulates
                // on a shared instance.
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                // The handler must be attached before the service method runs; if the service
                // raised RequestInfrastructureProvider during the call with no subscriber, this
                // client's handler would not be consulted.
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String[] p_folderIdList = Convert.ToCore_Array_String(folderIdList);
                // Conversions run inside the try, so an exception thrown while converting an
                // argument is reported as a failed result just like a service error.
                System.String[] p_objectIdList = Convert.ToCore_Array_String(objectIdList);
                System.String p_targetFolderId = Convert.ToCore_String(targetFolderId);

                /* Service */
                sm.ServiceCopy(p_folderIdList, p_objectIdList, p_targetFolderId);

            }
            catch (Exception ex)
            {
                // The exception is logged under the method name before the result is built, so the
                // log holds it even if creating the failed result itself throws.
                LogException("ServiceCopy", ex);
                // Builds the failed result from the caught exception; the exception is not
                // rethrown, so it never reaches the caller as an exception.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                // Returning here skips the response logging below, so a failed call's log ends
                // with the result entry.
                return serviceResult;
            }
            // Reached only when the try block completed without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // ServiceCopy has no out values, but the response entry is still written with an empty
            // list, so every success path in this class logs a response block.
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Calls StudioService.ServiceImportDevelopmentModel with no arguments; with nothing to
        /// convert, the try holds only service creation, handler subscription and the call.
        /// </summary>
        public ServiceResult ServiceImportDevelopmentModel()
        {
            LogMethodHeader("ServiceImportDevelopmentModel");
            // An empty request list is still logged so this call produces the same request entry
            // as methods that take parameters.
            LogMethodParams(MethodParametersType.Request, new string[] {
            });

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Service */
                sm.ServiceImportDevelopmentModel();

            }
            catch (Exception ex)
            {
                // A failure here, including one from ServiceFactory.CreateService, is returned as
                // a failed result rather than thrown.
                LogException("ServiceImportDevelopmentModel", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Forwards a parameterless keep-alive call to StudioService.ServiceKeepAlive and reports
        /// success when it returns without throwing; this client keeps no state between keep-alive
        /// calls.
        /// </summary>
        public ServiceResult ServiceKeepAlive()
        {
            LogMethodHeader("ServiceKeepAlive");
            LogMethodParams(MethodParametersType.Request, new string[] {
            });

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Service */
                sm.ServiceKeepAlive();

            }
            catch (Exception ex)
            {
                LogException("ServiceKeepAlive", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // A passed result here only means ServiceKeepAlive returned normally; it carries no
            // data back.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Same flow as ServiceCopy but forwards to StudioService.ServiceMove; the two differ only
        /// in the service call and the method name written to the log, so any change to the logging
        /// or conversion in one has a counterpart in the other.
        /// </summary>
        public ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            LogMethodHeader("ServiceMove");
            // Both id arrays are logged by length only, so the ids being moved never appear in the
            // log; targetFolderId is logged in full inside brackets.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "folderIdList",				"<Array, " + ((folderIdList == null) ? ("null") : ("Length=" + folderIdList.Length.ToString())) + ">",
                "objectIdList",				"<Array, " + ((objectIdList == null) ? ("null") : ("Length=" + objectIdList.Length.ToString())) + ">",
                "targetFolderId",			"[" + targetFolderId + "]"});

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String[] p_folderIdList = Convert.ToCore_Array_String(folderIdList);
                System.String[] p_objectIdList = Convert.ToCore_Array_String(objectIdList);
                System.String p_targetFolderId = Convert.ToCore_String(targetFolderId);

                /* Service */
                sm.ServiceMove(p_folderIdList, p_objectIdList, p_targetFolderId);

            }
            catch (Exception ex)
            {
                // Logged under ServiceMove so move failures are distinguishable from copy failures
                // in the log.
                LogException("ServiceMove", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Generates SQL bridge view text for the listed packages and returns it through
        /// sqlBridgeViews. The type prefixes, the packagePrefix flag, the table prefix and the
        /// database server name are converted and handed to StudioService.SqlBridgeGenerateViews;
        /// how they shape the output is decided by the service.
        /// </summary>
        public ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
        {
            LogMethodHeader("SqlBridgeGenerateViews");
            // packagePrefix is a bool, so its entry reads [True] or [False]; a null prefix string
            // logs as [] exactly like an empty one.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "packageNames",				"<Array, " + ((packageNames == null) ? ("null") : ("Length=" + packageNames.Length.ToString())) + ">",
                "objTypePrefix",			"[" + objTypePrefix + "]",
                "relTypePrefix",			"[" + relTypePrefix + "]",
                "packagePrefix",			"[" + packagePrefix.ToString() + "]",
                "tablePrefix",				"[" + tablePrefix + "]",
                "databaseServer",			"[" + databaseServer + "]"});

            ServiceResult serviceResult = null;
            // Assigned before the try because C# requires every out parameter to be set on all
            // return paths, including the early return in the catch block; a failed call therefore
            // hands the caller null.
            sqlBridgeViews = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String[] p_packageNames = Convert.ToCore_Array_String(packageNames);
                System.String p_objTypePrefix = Convert.ToCore_String(objTypePrefix);
                System.String p_relTypePrefix = Convert.ToCore_String(relTypePrefix);
                System.Boolean p_packagePrefix = Convert.ToCore_Boolean(packagePrefix);
                System.String p_tablePrefix = Convert.ToCore_String(tablePrefix);
                System.String p_databaseServer = Convert.ToCore_String(databaseServer);
                
                /* Prepare Out-parameters that are enteties */
                System.String p_sqlBridgeViews = null;
                
                /* Service */
                sm.SqlBridgeGenerateViews(p_packageNames, p_objTypePrefix, p_relTypePrefix, p_packagePrefix, p_tablePrefix, p_databaseServer, out p_sqlBridgeViews);

                /* Convert Out-parameters from Core data structures to interface data structures */
                sqlBridgeViews = Convert.ToInterface_String(p_sqlBridgeViews);

            }
            catch (Exception ex)
            {
                LogException("SqlBridgeGenerateViews", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Unlike the array parameters, the generated view text is logged in full between
            // brackets, so the whole output string lands in the log on success.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "sqlBridgeViews",			"[" + sqlBridgeViews + "]"});
            return serviceResult;
        }
        /// <summary>
        /// Creates a vault from a name, display name, description and vault type, and returns the
        /// new vault's id through the out parameter. The parameter's VaultType is mapped to the
        /// Development.Service VaultType by Convert.ToCore_VaultType before the call.
        /// </summary>
        public ServiceResult VaultCreate(string name, string displayName, string description, VaultType vaultType, out string id)
        {
            LogMethodHeader("VaultCreate");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "name",						"[" + name + "]",
                "displayName",				"[" + displayName + "]",
                "description",				"[" + description + "]",
                "vaultType",				"[" + vaultType.ToString() + "]"});

            ServiceResult serviceResult = null;
            // Set to null up front so the catch path returns null; id is only assigned after both
            // the service call and the back-conversion succeed.
            id = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_name = Convert.ToCore_String(name);
                System.String p_displayName = Convert.ToCore_String(displayName);
                System.String p_description = Convert.ToCore_String(description);
                RaltaDor.IceNet.Domain.Development.Service.VaultType p_vaultType = Convert.ToCore_VaultType(vaultType);
                
                /* Prepare Out-parameters that are enteties */
                System.String p_id = null;
                
                /* Service */
                sm.VaultCreate(p_name, p_displayName, p_description, p_vaultType, out p_id);

                /* Convert Out-parameters from Core data structures to interface data structures */
                id = Convert.ToInterface_String(p_id);

            }
            catch (Exception ex)
            {
                LogException("VaultCreate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The new id is logged on success, so the log links this creation to later calls that
            // take the same id.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "id",						"[" + id + "]"});
            return serviceResult;
        }
        /// <summary>
        /// Deletes the vault with the given id through StudioService.VaultDelete. No existence
        /// check is made here; if the service throws for an unknown id, the caller receives a
        /// failed result.
        /// </summary>
        public ServiceResult VaultDelete(string id)
        {
            LogMethodHeader("VaultDelete");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id",						"[" + id + "]"});

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_id = Convert.ToCore_String(id);

                /* Service */
                sm.VaultDelete(p_id);

            }
            catch (Exception ex)
            {
                LogException("VaultDelete", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // A passed result only means VaultDelete returned without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Returns file content entries for the named vault by passing vaultName and
        /// fileContentUuidPrefix to the service. The service's list of Development.Service
        /// FileContentInfo items is converted to the interface FileContentInfo type.
        /// </summary>
        public ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix, out List<FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "vaultName",				"[" + vaultName + "]",
                "fileContentUuidPrefix",	"[" + fileContentUuidPrefix + "]"});

            ServiceResult serviceResult = null;
            // Null on the failure path, so callers must check the ServiceResult before using the
            // list: null is also what they get when the call fails.
            fileContentInventory = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_vaultName = Convert.ToCore_String(vaultName);
                System.String p_fileContentUuidPrefix = Convert.ToCore_String(fileContentUuidPrefix);
                
                /* Prepare Out-parameters that are enteties */
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> p_fileContentInventory = null;
                
                /* Service */
                sm.VaultGetFileContentInventory(p_vaultName, p_fileContentUuidPrefix, out p_fileContentInventory);

                /* Convert Out-parameters from Core data structures to interface data structures */
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(p_fileContentInventory);

            }
            catch (Exception ex)
            {
                LogException("VaultGetFileContentInventory", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The list is logged by count only: 250 entries log as <List, Count=250>, and a null
            // list logs as <List, null>.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "fileContentInventory",		"<List, " + ((fileContentInventory == null) ? ("null") : ("Count=" + fileContentInventory.Count.ToString())) + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Variant of VaultGetFileContentInventory taking fileContentUuidGreaterThan, an
        /// unreferencedOnly flag and maxResults instead of a prefix. All four inputs are converted
        /// and forwarded to StudioService.VaultGetFileContentInventory2, and the result comes back
        /// through the same ToInterface_List_FileContentInfo conversion.
        /// </summary>
        public ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults, out List<FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory2");
            // maxResults is logged as a plain integer, so 0 or a negative value is recorded as
            // given; this method makes no range check before forwarding it.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "vaultName",				"[" + vaultName + "]",
                "fileContentUuidGreaterThan",	"[" + fileContentUuidGreaterThan + "]",
                "unreferencedOnly",			"[" + unreferencedOnly.ToString() + "]",
                "maxResults",				"[" + maxResults.ToString() + "]"});

            ServiceResult serviceResult = null;
            fileContentInventory = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_vaultName = Convert.ToCore_String(vaultName);
                System.String p_fileContentUuidGreaterThan = Convert.ToCore_String(fileContentUuidGreaterThan);
                System.Boolean p_unreferencedOnly = Convert.ToCore_Boolean(unreferencedOnly);
                System.Int32 p_maxResults = Convert.ToCore_Int32(maxResults);
                
                /* Prepare Out-parameters that are enteties */
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> p_fileContentInventory = null;
                
                /* Service */
                sm.VaultGetFileContentInventory2(p_vaultName, p_fileContentUuidGreaterThan, p_unreferencedOnly, p_maxResults, out p_fileContentInventory);

                /* Convert Out-parameters from Core data structures to interface data structures */
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(p_fileContentInventory);

            }
            catch (Exception ex)
            {
                // As in the other methods, the out list stays null when this path is taken.
                LogException("VaultGetFileContentInventory2", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] {
                "fileContentInventory",		"<List, " + ((fileContentInventory == null) ? ("null") : ("Count=" + fileContentInventory.Count.ToString())) + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Looks up file contents in the named vault using a FileContentFilterInfo object and a
        /// result cap. The filter is converted as a whole by ToCore_FileContentFilterInfo, and the
        /// result list is converted back like the two inventory methods.
        /// </summary>
        public ServiceResult VaultGetFileContents(string vaultName, FileContentFilterInfo fileContentFilter, int maxResults, out List<FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContents");
            // The filter is not expanded in the log: it reads <FileContentFilterInfo> when present
            // and <FileContentFilterInfo, null> when null, so individual criteria are not
            // recorded.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "vaultName",				"[" + vaultName + "]",
                "fileContentFilter",		"<FileContentFilterInfo" + ((fileContentFilter == null) ? (", null") : "") + ">",
                "maxResults",				"[" + maxResults.ToString() + "]"});

            ServiceResult serviceResult = null;
            fileContentInventory = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_vaultName = Convert.ToCore_String(vaultName);
                // If converting the filter throws, the service is never called and the same catch
                // block returns a failed result.
                RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo p_fileContentFilter = Convert.ToCore_FileContentFilterInfo(fileContentFilter);
                System.Int32 p_maxResults = Convert.ToCore_Int32(maxResults);
                
                /* Prepare Out-parameters that are enteties */
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> p_fileContentInventory = null;
                
                /* Service */
                sm.VaultGetFileContents(p_vaultName, p_fileContentFilter, p_maxResults, out p_fileContentInventory);

                /* Convert Out-parameters from Core data structures to interface data structures */
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(p_fileContentInventory);

            }
            catch (Exception ex)
            {
                LogException("VaultGetFileContents", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] {
                "fileContentInventory",		"<List, " + ((fileContentInventory == null) ? ("null") : ("Count=" + fileContentInventory.Count.ToString())) + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Fetches one vault's details by id and converts the service's Development.Service
        /// VaultInfo back to the interface VaultInfo.
        /// </summary>
        public ServiceResult VaultGetInfo(string id, out VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultGetInfo");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id",						"[" + id + "]"});

            ServiceResult serviceResult = null;
            // The caller gets null on failure even though the core-side variable below starts from
            // default(...) rather than null; only the converted value is ever copied out.
            vaultInfo = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_id = Convert.ToCore_String(id);
                
                /* Prepare Out-parameters that are enteties */
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo p_vaultInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultInfo);
                
                /* Service */
                sm.VaultGetInfo(p_id, out p_vaultInfo);

                /* Convert Out-parameters from Core data structures to interface data structures */
                vaultInfo = Convert.ToInterface_VaultInfo(p_vaultInfo);

            }
            catch (Exception ex)
            {
                LogException("VaultGetInfo", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the presence of vaultInfo is logged, as <VaultInfo> or <VaultInfo, null>; its
            // fields are not written.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "vaultInfo",				"<VaultInfo" + ((vaultInfo == null) ? (", null") : "") + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Lists the vaults the service returns, converting the Development.Service VaultInfo array
        /// to the interface VaultInfo array.
        /// </summary>
        public ServiceResult VaultGetList(out VaultInfo[] vaultList)
        {
            LogMethodHeader("VaultGetList");
            LogMethodParams(MethodParametersType.Request, new string[] {
            });

            ServiceResult serviceResult = null;
            vaultList = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                // With no in-parameters, only the out array is prepared before the call.
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Prepare Out-parameters that are enteties */
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo[] p_vaultList = null;
                
                /* Service */
                sm.VaultGetList(out p_vaultList);

                /* Convert Out-parameters from Core data structures to interface data structures */
                vaultList = Convert.ToInterface_Array_VaultInfo(p_vaultList);

            }
            catch (Exception ex)
            {
                LogException("VaultGetList", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Five vaults log as <Array, Length=5>; a null array reads <Array, null>.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "vaultList",				"<Array, " + ((vaultList == null) ? ("null") : ("Length=" + vaultList.Length.ToString())) + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Reads a vault's parameters by id. Unlike the other vault methods, the core type here is
        /// RaltaDor.IceNet.Core.Database.VaultParameter rather than a Development.Service type, and
        /// ToInterface_Array_VaultParameter maps it back to the interface array.
        /// </summary>
        public ServiceResult VaultGetParameters(string id, out VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultGetParameters");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id",						"[" + id + "]"});

            ServiceResult serviceResult = null;
            // Null until the service call and the conversion both succeed.
            vaultParameters = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_id = Convert.ToCore_String(id);
                
                /* Prepare Out-parameters that are enteties */
                RaltaDor.IceNet.Core.Database.VaultParameter[] p_vaultParameters = null;
                
                /* Service */
                sm.VaultGetParameters(p_id, out p_vaultParameters);

                /* Convert Out-parameters from Core data structures to interface data structures */
                vaultParameters = Convert.ToInterface_Array_VaultParameter(p_vaultParameters);

            }
            catch (Exception ex)
            {
                LogException("VaultGetParameters", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the count of parameters is logged, not their names or values.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "vaultParameters",			"<Array, " + ((vaultParameters == null) ? ("null") : ("Length=" + vaultParameters.Length.ToString())) + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Resolves a vault's protocol information by name rather than by id, converting the
        /// Development.Service VaultProtocolInfo to the interface type.
        /// </summary>
        public ServiceResult VaultGetProtocolInfoByName(string name, out VaultProtocolInfo vaultProtocolInfo)
        {
            LogMethodHeader("VaultGetProtocolInfoByName");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "name",						"[" + name + "]"});

            ServiceResult serviceResult = null;
            // Returned as null when any step in the try fails.
            vaultProtocolInfo = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_name = Convert.ToCore_String(name);
                
                /* Prepare Out-parameters that are enteties */
                RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo p_vaultProtocolInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo);
                
                /* Service */
                sm.VaultGetProtocolInfoByName(p_name, out p_vaultProtocolInfo);

                /* Convert Out-parameters from Core data structures to interface data structures */
                vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(p_vaultProtocolInfo);

            }
            catch (Exception ex)
            {
                LogException("VaultGetProtocolInfoByName", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Logged by presence only, in the same way as VaultInfo.
            LogMethodParams(MethodParametersType.Response, new string[] {
                "vaultProtocolInfo",		"<VaultProtocolInfo" + ((vaultProtocolInfo == null) ? (", null") : "") + ">"});
            return serviceResult;
        }
        /// <summary>
        /// Writes a vault's parameters; the interface VaultParameter array is converted to the
        /// Core.Database VaultParameter array, the reverse of the conversion in VaultGetParameters.
        /// </summary>
        public ServiceResult VaultSetParameters(string id, VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultSetParameters");
            // Only the array length is logged, so the log shows how many parameters were sent but
            // not what they were.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id",						"[" + id + "]",
                "vaultParameters",			"<Array, " + ((vaultParameters == null) ? ("null") : ("Length=" + vaultParameters.Length.ToString())) + ">"});

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                System.String p_id = Convert.ToCore_String(id);
                // A null or unconvertible array is not rejected here; if the converter or the
                // service throws, the catch block returns a failed result.
                RaltaDor.IceNet.Core.Database.VaultParameter[] p_vaultParameters = Convert.ToCore_Array_VaultParameter(vaultParameters);

                /* Service */
                sm.VaultSetParameters(p_id, p_vaultParameters);

            }
            catch (Exception ex)
            {
                LogException("VaultSetParameters", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // Nothing is read back after the write, so a passed result is the only confirmation
            // the caller gets.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        /// <summary>
        /// Sends a VaultInfo to StudioService.VaultUpdate after converting it to the
        /// Development.Service VaultInfo; a null vaultInfo is logged as &lt;VaultInfo, null&gt; and
        /// still passed to the converter.
        /// </summary>
        public ServiceResult VaultUpdate(VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultUpdate");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "vaultInfo",				"<VaultInfo" + ((vaultInfo == null) ? (", null") : "") + ">"});

            ServiceResult serviceResult = null;
            try
            {
                StudioServices sm = ServiceFactory.CreateService<StudioServices>();
                sm.RequestInfrastructureProvider += RequestInfrastructureProvider;
                
                /* Convert In-parameters from interface data structures to Core data structures */
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo p_vaultInfo = Convert.ToCore_VaultInfo(vaultInfo);

                /* Service */
                sm.VaultUpdate(p_vaultInfo);

            }
            catch (Exception ex)
            {
                LogException("VaultUpdate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }
            // Reached only if both the conversion and VaultUpdate completed without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, new string[] { });
            return serviceResult;
        }
        #endregion

		/// <summary>
		/// Static readonly, so it is created once when the type is initialized, shared by every
		/// instance of this partial class, and never reassigned.
		/// </summary>
		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");
		
        /// <summary>
        /// Implements IInfrastructureProvider by reading IceNetApplication's static properties on
        /// each access. It therefore reports the user name and repository current at the time of
        /// the read rather than values captured at construction, and holds no state of its own.
        /// </summary>
        private class InfrastructureProvider : IInfrastructureProvider
        {
            public string IceNetUserName { get { return IceNetApplication.IceNetUserName; } }
            /// <summary>
            /// Returned directly from IceNetApplication.Repository; this provider neither creates
            /// nor disposes the repository, so its lifetime stays with IceNetApplication.
            /// </summary>
            public RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository { get { return IceNetApplication.Repository; } }
        }
    }
}
