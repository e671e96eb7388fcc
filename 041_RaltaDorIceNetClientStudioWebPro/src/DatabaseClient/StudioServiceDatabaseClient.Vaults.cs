/*
 * Exposes vault operations of the studio web proxy by passing each call to the core StudioService
 * and turning the outcome into a ServiceResult. Every public method takes the same path. It logs
 * the method name and request values, gets a StudioService from ServiceFactory and attaches this
 * client's RequestInfrastructureProvider handler. It converts each argument with Convert.ToCore_*,
 * calls the matching core method and converts outputs back with Convert.ToInterface_*. Any
 * exception on that path is logged and returned as a failed result instead of being thrown, and
 * out values stay null. The nested Convert class holds static field-by-field mappers between
 * interface and domain types, with array mappers built on the element mappers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Development;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Client.Studio;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;
using IDatabaseRepository = RaltaDor.IceNet.Core.Database.IDatabaseRepository;
// Additional usings for service
using System.Linq;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioServiceImpl, RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioService
    {
        /// <summary>
        /// Static, so one logger created from LoggingUtils with the "svc.sb" name is shared by
        /// every instance of this partial class, whichever partial file uses it.
        /// </summary>
        protected static readonly RaltaDor.IceNet.Core.Runtime.ILogger s_pLog = LoggingUtils.GetLogger("svc.sb");

        /// <summary>
        /// Creates a vault through the core service and returns its new id through the out
        /// parameter. The returned ServiceResult, not an exception, tells the caller whether it
        /// worked.
        /// </summary>
        public Interface.ServiceResult VaultCreate(string name, string displayName, string description, Interface.VaultType vaultType, out string id)
        {
            LogMethodHeader("VaultCreate");
            // Each value is wrapped in brackets. C# string concatenation treats null as empty, so
            // a null name and an empty name both log as "[]".
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "vaultType", "[" + vaultType.ToString() + "]");
            Interface.ServiceResult result = null;
            // The out parameter must be assigned before the catch block's early return. The caller
            // therefore sees id as null whenever the result is a failure.
            id = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                // The handler is attached before any core call. If the core service raises
                // RequestInfrastructureProvider while the vault is created, this client's handler
                // receives it.
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // Argument conversion sits inside the try. A converter that throws, for example on
                // an unmapped VaultType, produces a failed result like a core error does.
                String core_name = Convert.ToCore_String(name);
                String core_displayName = Convert.ToCore_String(displayName);
                String core_description = Convert.ToCore_String(description);
                RaltaDor.IceNet.Domain.Development.Service.VaultType core_vaultType = Convert.ToCore_VaultType(vaultType);
                String core_id = null;
                // The core method fills core_id through its own out parameter. Only after it
                // returns normally is the value converted and copied into id.
                pService.VaultCreate(core_name, core_displayName, core_description, core_vaultType, out core_id);
                id = Convert.ToInterface_String(core_id);
            }
            catch (Exception ex)
            {
                LogException("VaultCreate", ex);
                // On failure the method returns here, so the success result and the response
                // parameters are never logged for that call.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only when every conversion and the core call completed without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Response values are logged after the result, so the log shows the outcome before the
            // returned id.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return result;
        }

        /// <summary>
        /// Deletes the vault with the given id. Only the id is converted. Nothing comes back except
        /// the ServiceResult.
        /// </summary>
        public Interface.ServiceResult VaultDelete(string id)
        {
            LogMethodHeader("VaultDelete");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_id = Convert.ToCore_String(id);
                // Any exception from the core delete, including one for an unknown id if the core
                // throws, becomes a failed result in the catch below.
                pService.VaultDelete(core_id);
            }
            catch (Exception ex)
            {
                LogException("VaultDelete", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Called with no name/value pairs because the method has no outputs. The log still
            // marks where the response phase ends.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Lists file contents of a vault whose UUIDs are filtered by the given prefix string. Both
        /// strings are passed to the core unchanged apart from conversion.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContentInventory(string vaultName, string fileContentUuidPrefix, out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory");
            LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidPrefix", "[" + fileContentUuidPrefix + "]");
            Interface.ServiceResult result = null;
            // Set to null first so the out parameter has a value when the catch returns early.
            fileContentInventory = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_vaultName = Convert.ToCore_String(vaultName);
                String core_fileContentUuidPrefix = Convert.ToCore_String(fileContentUuidPrefix);
                // Starts as null and is replaced by whatever list the core method assigns through
                // its out parameter.
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> core_fileContentInventory = null;
                pService.VaultGetFileContentInventory(core_vaultName, core_fileContentUuidPrefix, out core_fileContentInventory);
                // The core list is mapped to interface FileContentInfo objects. How a null core
                // list is handled depends on ToInterface_List_FileContentInfo.
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(core_fileContentInventory);
            }
            catch (Exception ex)
            {
                LogException("VaultGetFileContentInventory", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Lists are logged by size only, never by content. Three items log as "<List,
            // Count=3>" and a null list logs as "<List, null>".
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Same shape as VaultGetFileContentInventory, but it takes a lower-bound UUID string, an
        /// unreferencedOnly flag and a maxResults count. All of them are converted and handed to
        /// the core VaultGetFileContentInventory2.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContentInventory2(string vaultName, string fileContentUuidGreaterThan, bool unreferencedOnly, int maxResults, out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContentInventory2");
            // The bool and int are logged through ToString. maxResults of 50 with unreferencedOnly
            // true log as "[50]" and "[True]".
            LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentUuidGreaterThan", "[" + fileContentUuidGreaterThan + "]", "unreferencedOnly", "[" + unreferencedOnly.ToString() + "]", "maxResults", "[" + maxResults.ToString() + "]");
            Interface.ServiceResult result = null;
            fileContentInventory = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_vaultName = Convert.ToCore_String(vaultName);
                String core_fileContentUuidGreaterThan = Convert.ToCore_String(fileContentUuidGreaterThan);
                // Value types go through the Convert helpers like the strings do, so every
                // argument crosses the interface boundary in one way.
                Boolean core_unreferencedOnly = Convert.ToCore_Boolean(unreferencedOnly);
                Int32 core_maxResults = Convert.ToCore_Int32(maxResults);
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> core_fileContentInventory = null;
                pService.VaultGetFileContentInventory2(core_vaultName, core_fileContentUuidGreaterThan, core_unreferencedOnly, core_maxResults, out core_fileContentInventory);
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(core_fileContentInventory);
            }
            catch (Exception ex)
            {
                LogException("VaultGetFileContentInventory2", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Fetches file contents of a vault that match a filter object, limited by maxResults. The
        /// filter is converted as a whole with ToCore_FileContentFilterInfo.
        /// </summary>
        public Interface.ServiceResult VaultGetFileContents(string vaultName, Interface.FileContentFilterInfo fileContentFilter, int maxResults, out List<Interface.FileContentInfo> fileContentInventory)
        {
            LogMethodHeader("VaultGetFileContents");
            // The filter object is logged only as present or absent: "<FileContentFilterInfo>" or
            // "<FileContentFilterInfo, null>". None of its fields appear in the log.
            LogMethodParams(MethodParametersType.Request, "vaultName", "[" + vaultName + "]", "fileContentFilter", "<FileContentFilterInfo" + (fileContentFilter == null ? ", null" : "") + ">", "maxResults", "[" + maxResults.ToString() + "]");
            Interface.ServiceResult result = null;
            fileContentInventory = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_vaultName = Convert.ToCore_String(vaultName);
                // Converted inside the try. If ToCore_FileContentFilterInfo throws on a null
                // filter, the caller gets a failed result, not an exception.
                RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo core_fileContentFilter = Convert.ToCore_FileContentFilterInfo(fileContentFilter);
                Int32 core_maxResults = Convert.ToCore_Int32(maxResults);
                List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> core_fileContentInventory = null;
                pService.VaultGetFileContents(core_vaultName, core_fileContentFilter, core_maxResults, out core_fileContentInventory);
                fileContentInventory = Convert.ToInterface_List_FileContentInfo(core_fileContentInventory);
            }
            catch (Exception ex)
            {
                LogException("VaultGetFileContents", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "fileContentInventory", "<List, " + (fileContentInventory == null ? "null" : "Count=" + fileContentInventory.Count.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Reads one vault's details by id and returns them converted to the interface VaultInfo.
        /// </summary>
        public Interface.ServiceResult VaultGetInfo(string id, out Interface.VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            vaultInfo = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_id = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo core_vaultInfo;
                // The default value is replaced when the core method assigns its out parameter.
                // Only a completed call reaches the conversion below.
                core_vaultInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultInfo);
                pService.VaultGetInfo(core_id, out core_vaultInfo);
                vaultInfo = Convert.ToInterface_VaultInfo(core_vaultInfo);
            }
            catch (Exception ex)
            {
                LogException("VaultGetInfo", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Like other objects, the vault info is logged only as present or null, so its fields
            // never reach the log.
            LogMethodParams(MethodParametersType.Response, "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Returns all vaults the core service lists, as an interface array. It takes no input, so
        /// the request log carries no values.
        /// </summary>
        public Interface.ServiceResult VaultGetList(out Interface.VaultInfo[] vaultList)
        {
            LogMethodHeader("VaultGetList");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult result = null;
            vaultList = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo[] core_vaultList = null;
                pService.VaultGetList(out core_vaultList);
                // The whole core array is converted in one call. The resulting length is what the
                // response log reports.
                vaultList = Convert.ToInterface_Array_VaultInfo(core_vaultList);
            }
            catch (Exception ex)
            {
                LogException("VaultGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Arrays are logged by length. Four vaults give "<Array, Length=4>" and null gives
            // "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "vaultList", "<Array, " + (vaultList == null ? "null" : "Length=" + vaultList.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Reads the parameter set of the vault with the given id. The core returns them as the
        /// database-layer VaultParameter type.
        /// </summary>
        public Interface.ServiceResult VaultGetParameters(string id, out Interface.VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultGetParameters");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            vaultParameters = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_id = Convert.ToCore_String(id);
                // Unlike the other vault types, parameters use
                // RaltaDor.IceNet.Core.Database.VaultParameter. The matching Convert methods map
                // that database type.
                RaltaDor.IceNet.Core.Database.VaultParameter[] core_vaultParameters = null;
                pService.VaultGetParameters(core_id, out core_vaultParameters);
                vaultParameters = Convert.ToInterface_Array_VaultParameter(core_vaultParameters);
            }
            catch (Exception ex)
            {
                LogException("VaultGetParameters", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length.ToString()) + ">");
            return result;
        }

        /// <summary>
        /// Looks up vault protocol information by name rather than by id and returns it as an
        /// interface VaultProtocolInfo.
        /// </summary>
        public Interface.ServiceResult VaultGetProtocolInfoByName(string name, out Interface.VaultProtocolInfo vaultProtocolInfo)
        {
            LogMethodHeader("VaultGetProtocolInfoByName");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
            Interface.ServiceResult result = null;
            vaultProtocolInfo = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_name = Convert.ToCore_String(name);
                RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo core_vaultProtocolInfo;
                // Overwritten by the core call's out parameter before it is converted, in the same
                // way as VaultGetInfo.
                core_vaultProtocolInfo = default(RaltaDor.IceNet.Domain.Development.Service.VaultProtocolInfo);
                pService.VaultGetProtocolInfoByName(core_name, out core_vaultProtocolInfo);
                vaultProtocolInfo = Convert.ToInterface_VaultProtocolInfo(core_vaultProtocolInfo);
            }
            catch (Exception ex)
            {
                LogException("VaultGetProtocolInfoByName", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, "vaultProtocolInfo", "<VaultProtocolInfo" + (vaultProtocolInfo == null ? ", null" : "") + ">");
            return result;
        }

        /// <summary>
        /// Writes a new parameter array for the vault with the given id. The whole array is
        /// converted before the core call.
        /// </summary>
        public Interface.ServiceResult VaultSetParameters(string id, Interface.VaultParameter[] vaultParameters)
        {
            LogMethodHeader("VaultSetParameters");
            // The incoming array is logged only by length, so parameter names and values never
            // appear in the log.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "vaultParameters", "<Array, " + (vaultParameters == null ? "null" : "Length=" + vaultParameters.Length.ToString()) + ">");
            Interface.ServiceResult result = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                String core_id = Convert.ToCore_String(id);
                // The array conversion happens before the core call. If it throws, the core
                // VaultSetParameters is not called.
                RaltaDor.IceNet.Core.Database.VaultParameter[] core_vaultParameters = Convert.ToCore_Array_VaultParameter(vaultParameters);
                pService.VaultSetParameters(core_id, core_vaultParameters);
            }
            catch (Exception ex)
            {
                LogException("VaultSetParameters", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Sends a complete VaultInfo to the core service for update. Which vault changes is
        /// decided by the converted object's contents, since no separate id is passed.
        /// </summary>
        public Interface.ServiceResult VaultUpdate(Interface.VaultInfo vaultInfo)
        {
            LogMethodHeader("VaultUpdate");
            LogMethodParams(MethodParametersType.Request, "vaultInfo", "<VaultInfo" + (vaultInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult result = null;
            try
            {
                StudioService pService = ServiceFactory.CreateService<StudioService>();
                pService.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);
                // The whole object is mapped with ToCore_VaultInfo. A null vaultInfo is logged as
                // null above and then handled, or thrown on, by that converter.
                RaltaDor.IceNet.Domain.Development.Service.VaultInfo core_vaultInfo = Convert.ToCore_VaultInfo(vaultInfo);
                pService.VaultUpdate(core_vaultInfo);
            }
            catch (Exception ex)
            {
                LogException("VaultUpdate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Implements IInfrastructureProvider by passing each member through to the static
        /// IceNetApplication. The object itself holds no state.
        /// </summary>
        private class InfrastructureProvider : IInfrastructureProvider
        {
            public string IceNetUserName
            {
                // Read from IceNetApplication on every access and never cached, so a change to the
                // application's user name is seen at the next read.
                get { return IceNetApplication.IceNetUserName; }
            }

            public IDatabaseRepository Repository
            {
                // Like the user name, it returns whatever repository IceNetApplication holds at
                // the moment of the call.
                get { return IceNetApplication.Repository; }
            }
        }

        internal static partial class Convert
        {
            /// <summary>
            /// A private shortcut to IceNetApplication.Repository for converters in this partial
            /// class. It is read fresh on each use.
            /// </summary>
            private static IDatabaseRepository Repository
            {
                get { return IceNetApplication.Repository; }
            }

            /// <summary>
            /// Builds a new domain AnnotationInfo by converting each field of the interface object.
            /// It reads input.Id directly, so a null input throws NullReferenceException. Target is
            /// converted through ToCore_AnnotationTargetInfo, which also dereferences its input, so
            /// a null Target throws too.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo ToCore_AnnotationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo()
                {
                    Id = ToCore_String(input.Id), 
                    Name = ToCore_String(input.Name), 
                    Description = ToCore_String(input.Description), 
                    ObjTypeId = ToCore_String(input.ObjTypeId), 
                    ObjTypeName = ToCore_String(input.ObjTypeName), 
                    ObjTypeDisplayName = ToCore_String(input.ObjTypeDisplayName), 
                    Target = ToCore_AnnotationTargetInfo(input.Target), 
                    PackageId = ToCore_String(input.PackageId), 
                    PackageName = ToCore_String(input.PackageName), 
                    PackageDisplayName = ToCore_String(input.PackageDisplayName)
                };
            }

            /// <summary>
            /// The mirror of ToCore_AnnotationInfo. It copies the same fields in the other
            /// direction, so a domain-to-interface-to-domain round trip keeps every listed field.
            /// Null input or a null Target throws in the same way.
            /// </summary>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo ToInterface_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo input)
            {
                return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo()
                {
                    Id = ToInterface_String(input.Id), 
                    Name = ToInterface_String(input.Name), 
                    Description = ToInterface_String(input.Description), 
                    ObjTypeId = ToInterface_String(input.ObjTypeId), 
                    ObjTypeName = ToInterface_String(input.ObjTypeName), 
                    ObjTypeDisplayName = ToInterface_String(input.ObjTypeDisplayName), 
                    Target = ToInterface_AnnotationTargetInfo(input.Target), 
                    PackageId = ToInterface_String(input.PackageId), 
                    PackageName = ToInterface_String(input.PackageName), 
                    PackageDisplayName = ToInterface_String(input.PackageDisplayName)
                };
            }

            /// <summary>
            /// A null array becomes an empty array, never null, so callers can iterate the result
            /// without a null check. A null element is still passed to ToCore_AnnotationInfo and
            /// throws there.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] ToCore_Array_AnnotationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo[] input)
            {
                if (input == null)
                    return new RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[0];
                List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo>();
                for (int index = 0; index < input.Length; index++)
                {
                    result.Add(ToCore_AnnotationInfo(input[index]));
                }
                // Elements are added in index order, so output position matches input position.
                // Three inputs give three outputs in the same order.
                return result.ToArray();
            }

            /// <summary>
            /// The reverse of ToCore_Array_AnnotationInfo, with the same rules. Null input gives an
            /// empty array and null elements throw in the element converter.
            /// </summary>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo[] ToInterface_Array_AnnotationInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationInfo[] input)
            {
                if (input == null)
                    return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo[0];
                List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo> result = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationInfo>();
                for (int index = 0; index < input.Length; index++)
                {
                    result.Add(ToInterface_AnnotationInfo(input[index]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Copies the four filter flags, the two id strings, the target package string and the
            /// target type array. The flags and their matching values are mapped separately, so a
            /// flag and its value can disagree. It dereferences input, so null throws.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions ToCore_AnnotationSearchOptions(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationSearchOptions input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions()
                {
                    FilterByAnnotationType = ToCore_Boolean(input.FilterByAnnotationType), 
                    FilterByContainerPackage = ToCore_Boolean(input.FilterByContainerPackage), 
                    FilterByAnnotationTargetType = ToCore_Boolean(input.FilterByAnnotationTargetType), 
                    FilterByTargetItemPackage = ToCore_Boolean(input.FilterByTargetItemPackage), 
                    AnnotationTypeId = ToCore_String(input.AnnotationTypeId), 
                    ContainerPackageId = ToCore_String(input.ContainerPackageId), 
                    TargetTypes = ToCore_Array_AnnotationTargetType(input.TargetTypes), 
                    TargetItemPackage = ToCore_String(input.TargetItemPackage)
                };
            }

            /// <summary>
            /// The reverse of ToCore_AnnotationSearchOptions. TargetTypes goes through the array
            /// converter for interface target types.
            /// </summary>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationSearchOptions ToInterface_AnnotationSearchOptions(RaltaDor.IceNet.Domain.Development.Service.AnnotationSearchOptions input)
            {
                return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationSearchOptions()
                {
                    FilterByAnnotationType = ToInterface_Boolean(input.FilterByAnnotationType), 
                    FilterByContainerPackage = ToInterface_Boolean(input.FilterByContainerPackage), 
                    FilterByAnnotationTargetType = ToInterface_Boolean(input.FilterByAnnotationTargetType), 
                    FilterByTargetItemPackage = ToInterface_Boolean(input.FilterByTargetItemPackage), 
                    AnnotationTypeId = ToInterface_String(input.AnnotationTypeId), 
                    ContainerPackageId = ToInterface_String(input.ContainerPackageId), 
                    TargetTypes = ToInterface_Array_AnnotationTargetType(input.TargetTypes), 
                    TargetItemPackage = ToInterface_String(input.TargetItemPackage)
                };
            }

            /// <summary>
            /// Maps the target type through ToCore_AnnotationTargetType. An unmapped type value
            /// therefore raises ArgumentException, and so does any AnnotationInfo that contains
            /// this target.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo ToCore_AnnotationTargetInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo input)
            {
                return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo()
                {
                    TargetType = ToCore_AnnotationTargetType(input.TargetType), 
                    Id = ToCore_String(input.Id), 
                    Name = ToCore_String(input.Name)
                };
            }

            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo ToInterface_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo input)
            {
                return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo()
                {
                    TargetType = ToInterface_AnnotationTargetType(input.TargetType), 
                    Id = ToInterface_String(input.Id), 
                    Name = ToInterface_String(input.Name)
                };
            }

            /// <summary>
            /// Follows the same rule as the other array converters. A null input array yields a
            /// zero-length array and the element order is kept.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] ToCore_Array_AnnotationTargetInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo[] input)
            {
                if (input == null)
                    return new RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[0];
                List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo> result = new List<RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo>();
                for (int index = 0; index < input.Length; index++)
                {
                    result.Add(ToCore_AnnotationTargetInfo(input[index]));
                }
                return result.ToArray();
            }

            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo[] ToInterface_Array_AnnotationTargetInfo(RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetInfo[] input)
            {
                if (input == null)
                    return new RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo[0];
                List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo> result = new List<RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetInfo>();
                for (int index = 0; index < input.Length; index++)
                {
                    result.Add(ToInterface_AnnotationTargetInfo(input[index]));
                }
                return result.ToArray();
            }

            /// <summary>
            /// Maps the six named interface target types one to one onto the domain enum by
            /// comparing names, not numbers. For example, Interface RelType returns Domain RelType.
            /// Any other value, such as an undefined integer cast to the enum, throws
            /// ArgumentException naming "input". A new enum member needs its own branch here.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType ToCore_AnnotationTargetType(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType input)
            {
                // The chain is checked in order and the first match returns. Because each member
                // is compared once, the order of the branches does not change the result.
                if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.Package)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.Package;
                else if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.AttrType)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.AttrType;
                else if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.ObjType)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjType;
                else if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.RelType)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelType;
                else if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.ObjAttrDef)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.ObjAttrDef;
                else if (input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.AnnotationTargetType.RelAttrDef)
                    return RaltaDor.IceNet.Domain.Development.Service.AnnotationTargetType.RelAttrDef;
                else
                    throw new ArgumentException("Unexpected value!", "input");
            }
        }
    }
}
