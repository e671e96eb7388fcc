/*
 * Forwards each admin-tool call about relation types, reports, repository status and mode, caches
 * and object search to a new StudioService instance, translating every argument and result between
 * the interface types and the core types through Convert. Every method follows the same sequence:
 * it logs the method name and request values, gives each out parameter a default, creates the
 * service through ServiceFactory, attaches this client's RequestInfrastructureProvider, converts
 * inputs, calls the service, and converts outputs back. Any exception in that sequence is logged
 * and returned as a failed ServiceResult. Exceptions are not rethrown to the caller. Only a
 * successful call logs a passed result followed by the response values.
 */
using System;

using RaltaDor.IceNet.Sdk.Service;

using BaseService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : 
        RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl,
        RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
        #region Methods

        ///////////////////// GENERATED CODE - DO NOT MODIFY  /////////////////////

        ///////////////////// StudioService implementation /////////////////////

        #region GENERATED CODE - DO NOT MODIFY

        public ServiceResult RelTypeGetInfo(String id, out RelTypeInfo relTypeInfo)
        {
            // Logging comes first and sits outside the try, so the header and request values are
            // recorded even when service creation or conversion later fails.
            LogMethodHeader("RelTypeGetInfo");
            // String concatenation turns a null id into an empty string, so a null id and an empty
            // id both log as "[]".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");                
            ServiceResult serviceResult = null;
            // Out parameters must be assigned before any return, the catch path included, so a
            // caller that receives a failed result always sees null here.
            relTypeInfo = null;
            try
            {
                // A new service instance is created for every call, and nothing is reused from
                // earlier calls through this method.
                BaseService service = ServiceFactory.CreateService<BaseService>();
                // The handler is attached before any conversion or service call, so the service
                // already has it during the call that follows; no matching removal appears, and
                // the instance is left to go out of scope.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);

                // The core result is a separate variable of the core RelTypeInfo type; it is
                // converted to the interface type only after the service returns.
                Development.Service.RelTypeInfo relTypeInfoool;
                // Setting the default is redundant for an out argument but harmless; the service
                // call below overwrites it.
                relTypeInfoool = default(Development.Service.RelTypeInfo);
                // The service returns nothing itself; its result arrives only through the out
                // argument, and success is judged solely by the absence of an exception.
                service.RelTypeGetInfo(idool, out relTypeInfoool);
                // Convert to interface data
                relTypeInfo = Convert.ToInterface_RelTypeInfo(relTypeInfoool);
            }
            catch (Exception ex)
            {
                // The method name is passed explicitly because the logging helpers take it as a
                // string rather than working it out.
                LogException("RelTypeGetInfo", ex);
                // The failed result is built from the exception itself, so its content depends
                // entirely on CreateServiceResultFailed.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                // Returning early skips the passed result and the response logging, and
                // relTypeInfo stays null because it is assigned only as the last step of the try.
                return serviceResult;
            }

            // This point is reached only when every step in the try completed without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only a type marker is logged, never the contents: a null result logs "<RelTypeInfo,
            // null>" and any other result logs "<RelTypeInfo>".
            LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }

        /// <summary>
        /// Same flow as RelTypeGetInfo, but the lookup key is the name, converted with the same
        /// string conversion as an id.
        /// </summary>
        public ServiceResult RelTypeGetInfoByName(String name, out RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeGetInfoByName");
            // As with ids, a null name logs as "[]", the same as an empty name.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");                
            ServiceResult serviceResult = null;
            relTypeInfo = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var nameool = Convert.ToCore_String(name);

                Development.Service.RelTypeInfo relTypeInfoool;
                relTypeInfoool = default(Development.Service.RelTypeInfo);
                service.RelTypeGetInfoByName(nameool, out relTypeInfoool);
                // Convert to interface data
                relTypeInfo = Convert.ToInterface_RelTypeInfo(relTypeInfoool);
            }
            catch (Exception ex)
            {
                LogException("RelTypeGetInfoByName", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");
            return serviceResult;
        }

        /// <summary>
        /// Takes no input, so there is no conversion step before the service call.
        /// </summary>
        public ServiceResult RelTypeGetList(out RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("RelTypeGetList");
            // Called with no name/value pairs, so the request entry records only that the request
            // happened.
            LogMethodParams(MethodParametersType.Request);                
            ServiceResult serviceResult = null;
            relTypeList = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Initialised to null before being passed as an out argument; the service assigns
                // it.
                Development.Service.RelTypeInfo[] relTypeListool = null;
                service.RelTypeGetList(out relTypeListool);
                // Convert to interface data
                relTypeList = Convert.ToInterface_Array_RelTypeInfo(relTypeListool);
            }
            catch (Exception ex)
            {
                LogException("RelTypeGetList", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Arrays are logged by length only: three elements log as "<Array, Length=3>", an
            // empty array as "<Array, Length=0>" and null as "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Has no output values, so success is signalled only by the passed ServiceResult.
        /// </summary>
        public ServiceResult RelTypeMoveTo(String id, String packageId)
        {
            LogMethodHeader("RelTypeMoveTo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                // Both ids are converted before the service is called, so a conversion that throws
                // means the service never runs and the failed result reports the conversion
                // exception.
                var packageIdool = Convert.ToCore_String(packageId);

                service.RelTypeMoveTo(idool, packageIdool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeMoveTo", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Response logging carries no values because this call returns only the result object.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        /// <summary>
        /// Same shape as RelTypeMoveTo, with the second id identifying an attribute definition on
        /// the relation type.
        /// </summary>
        public ServiceResult RelTypeRemoveAttrDef(String id, String attrDefId)
        {
            LogMethodHeader("RelTypeRemoveAttrDef");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                var attrDefIdool = Convert.ToCore_String(attrDefId);

                // No value is returned; whether anything was removed can be seen only from whether
                // an exception was thrown.
                service.RelTypeRemoveAttrDef(idool, attrDefIdool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeRemoveAttrDef", ex);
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
        /// The direction value travels as an interface enumeration and must be converted to its
        /// core counterpart before the call.
        /// </summary>
        public ServiceResult RelTypeRemoveObjType(String id, String objTypeId, Direction direction)
        {
            LogMethodHeader("RelTypeRemoveObjType");
            // Enum values log through their string form inside brackets, so a direction logs as
            // its member name.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]", "direction", "[" + direction + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                var objTypeIdool = Convert.ToCore_String(objTypeId);
                // If the direction does not map to a core value, any resulting exception comes
                // back as a failed result.
                var directionool = Convert.ToCore_Direction(direction);

                service.RelTypeRemoveObjType(idool, objTypeIdool, directionool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeRemoveObjType", ex);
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
        /// The order of the ids in attrDefIds is passed through unchanged.
        /// </summary>
        public ServiceResult RelTypeSetAttrDefIndices(String id, String[] attrDefIds)
        {
            LogMethodHeader("RelTypeSetAttrDefIndices");
            // Only the array length is logged, not the ids, so the request entry shows "<Array,
            // Length=n>" or "<Array, null>".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length) + ">");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                // The whole array is converted in one call; a null array reaches
                // ToCore_Array_String as null.
                var attrDefIdsool = Convert.ToCore_Array_String(attrDefIds);

                service.RelTypeSetAttrDefIndices(idool, attrDefIdsool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeSetAttrDefIndices", ex);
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
        /// Boolean inputs go through ToCore_Boolean like every other value, keeping the conversion
        /// pattern uniform.
        /// </summary>
        public ServiceResult RelTypeSetExtended(String id, Boolean extended)
        {
            LogMethodHeader("RelTypeSetExtended");
            // A Boolean concatenated into a string logs as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "extended", "[" + extended + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                var extendedool = Convert.ToCore_Boolean(extended);

                service.RelTypeSetExtended(idool, extendedool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeSetExtended", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public ServiceResult RelTypeUpdate(RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeUpdate");
            // Only whether the object is null is logged, not its fields.
            LogMethodParams(MethodParametersType.Request, "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                Development.Service.RelTypeInfo relTypeInfoool = Convert.ToCore_RelTypeInfo(relTypeInfo);

                service.RelTypeUpdate(relTypeInfoool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeUpdate", ex);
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
        /// All six values are converted separately, in parameter order, before the single service
        /// call.
        /// </summary>
        public ServiceResult RelTypeUpdateAttrDef(String id, String attrDefId, String attrDefName, String attrDefDisplayName, String attrDefDescription, AttrStorageType attrDefStorageType)
        {
            LogMethodHeader("RelTypeUpdateAttrDef");
            // Each value is logged in brackets, and null strings log as "[]".
            LogMethodParams(MethodParametersType.Request, 
                            "id", "[" + id + "]", 
                            "attrDefId", "[" + attrDefId + "]", 
                            "attrDefName", "[" + attrDefName + "]", 
                            "attrDefDisplayName", "[" + attrDefDisplayName + "]", 
                            "attrDefDescription", "[" + attrDefDescription + "]", 
                            "attrDefStorageType", "[" + attrDefStorageType + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var idool = Convert.ToCore_String(id);
                var attrDefIdool = Convert.ToCore_String(attrDefId);
                var attrDefNameool = Convert.ToCore_String(attrDefName);
                var attrDefDisplayNameool = Convert.ToCore_String(attrDefDisplayName);
                var attrDefDescriptionool = Convert.ToCore_String(attrDefDescription);
                // The storage type is an interface enumeration that needs its own core conversion,
                // unlike the five strings above it.
                var attrDefStorageTypeool = Convert.ToCore_AttrStorageType(attrDefStorageType);

                service.RelTypeUpdateAttrDef(idool, attrDefIdool, attrDefNameool, attrDefDisplayNameool, attrDefDescriptionool, attrDefStorageTypeool);                
            }
            catch (Exception ex)
            {
                LogException("RelTypeUpdateAttrDef", ex);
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
        /// Combines array input and array output: report parameters are converted in, and the
        /// report content comes back as a byte array.
        /// </summary>
        public ServiceResult ReportCreate(String name, ReportParam[] parameters, out byte[] xmlContent)
        {
            LogMethodHeader("ReportCreate");
            // The parameter array is logged by length only, with its elements omitted.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "parameters", "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length) + ">");                
            ServiceResult serviceResult = null;
            // Null is what a caller sees on failure, and it stays null if the byte conversion
            // itself throws.
            xmlContent = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var nameool = Convert.ToCore_String(name);
                // The report parameters are converted as a whole array, and any null input is
                // passed on to ToCore_Array_ReportParam.
                var parametersool = Convert.ToCore_Array_ReportParam(parameters);

                // Plain byte arrays still pass through ToInterface_Array_Byte below instead of
                // being assigned directly, keeping the conversion pattern uniform.
                byte[] xmlContentool = null;
                service.ReportCreate(nameool, parametersool, out xmlContentool);
                // Convert to interface data
                xmlContent = Convert.ToInterface_Array_Byte(xmlContentool);
            }
            catch (Exception ex)
            {
                LogException("ReportCreate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The content is logged only by its byte count, for example "<Array, Length=2048>".
            LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">");
            return serviceResult;
        }

        /// <summary>
        /// Returns five separate values through out parameters, one mode and four timestamps, each
        /// converted on its own.
        /// </summary>
        public ServiceResult RepositoryGetStatus(out RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            LogMethodHeader("RepositoryGetStatus");
            LogMethodParams(MethodParametersType.Request);                
            ServiceResult serviceResult = null;
            // On failure the caller sees RepositoryMode.Design rather than the enum's default
            // value, and every timestamp stays at DateTime.MinValue, the value of
            // default(DateTime).
            repositoryMode = RepositoryMode.Design;
            databaseTimestamp = default(DateTime);
            runtimeTimestamp = default(DateTime);
            modelTimestamp = default(DateTime);
            configTimestamp = default(DateTime);
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The core mode type comes from Core.Database, a different type from the interface
                // RepositoryMode, which is why it is converted below.
                Core.Database.RepositoryMode repositoryModeool;
                repositoryModeool = default(Core.Database.RepositoryMode);
                DateTime databaseTimestampool;
                databaseTimestampool = default(DateTime);
                DateTime runtimeTimestampool;
                runtimeTimestampool = default(DateTime);
                DateTime modelTimestampool;
                modelTimestampool = default(DateTime);
                DateTime configTimestampool;
                configTimestampool = default(DateTime);
                // Every out value is filled by this single call, with no separate calls per
                // timestamp.
                service.RepositoryGetStatus(out repositoryModeool, out databaseTimestampool, out runtimeTimestampool, out modelTimestampool, out configTimestampool);
                // Convert to interface data
                repositoryMode = Convert.ToInterface_RepositoryMode(repositoryModeool);
                // Conversions run in order, so if a later one throws, outputs already assigned
                // keep their converted values, the rest keep their defaults, and the call still
                // reports failure.
                databaseTimestamp = Convert.ToInterface_DateTime(databaseTimestampool);
                runtimeTimestamp = Convert.ToInterface_DateTime(runtimeTimestampool);
                modelTimestamp = Convert.ToInterface_DateTime(modelTimestampool);
                configTimestamp = Convert.ToInterface_DateTime(configTimestampool);
            }
            catch (Exception ex)
            {
                LogException("RepositoryGetStatus", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Timestamps log through DateTime's default string form, so their format follows the
            // current culture.
            LogMethodParams(MethodParametersType.Response, "repositoryMode", "[" + repositoryMode + "]", "databaseTimestamp", "[" + databaseTimestamp + "]", "runtimeTimestamp", "[" + runtimeTimestamp + "]", "modelTimestamp", "[" + modelTimestamp + "]", "configTimestamp", "[" + configTimestamp + "]");
            return serviceResult;
        }

        /// <summary>
        /// The interface mode is converted to the core mode before the service is asked to switch.
        /// </summary>
        public ServiceResult RepositorySetMode(RepositoryMode repositoryMode)
        {
            LogMethodHeader("RepositorySetMode");
            LogMethodParams(MethodParametersType.Request, "repositoryMode", "[" + repositoryMode + "]");                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var repositoryModeool = Convert.ToCore_RepositoryMode(repositoryMode);

                // No confirmation value is returned; a mode switch the service rejects shows up
                // only as a failed result built from its exception.
                service.RepositorySetMode(repositoryModeool);                
            }
            catch (Exception ex)
            {
                LogException("RepositorySetMode", ex);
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
        /// Takes no arguments and returns no data, so the only steps are creating the service,
        /// attaching the handler and forwarding the call.
        /// </summary>
        public ServiceResult ResetCommonCache()
        {
            LogMethodHeader("ResetCommonCache");
            LogMethodParams(MethodParametersType.Request);                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Any exception from the service, including one raised during the reset, becomes a
                // failed result.
                service.ResetCommonCache();                
            }
            catch (Exception ex)
            {
                LogException("ResetCommonCache", ex);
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
        /// Same shape as ResetCommonCache, forwarding a different service operation.
        /// </summary>
        public ServiceResult ResetConfigTimestamp()
        {
            LogMethodHeader("ResetConfigTimestamp");
            LogMethodParams(MethodParametersType.Request);                
            ServiceResult serviceResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                service.ResetConfigTimestamp();                
            }
            catch (Exception ex)
            {
                LogException("ResetConfigTimestamp", ex);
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
        /// Combines string, object and numeric inputs with an array output in one forwarded search.
        /// </summary>
        public ServiceResult SearchObjects(String folderId, QueryInfo queryInfo, Int32 maxResults, out ObjectInfoEx[] searchResult)
        {
            LogMethodHeader("SearchObjects");
            // The query is logged only as "<QueryInfo>" or "<QueryInfo, null>", and maxResults
            // logs as its number in brackets.
            LogMethodParams(MethodParametersType.Request, "folderId", "[" + folderId + "]", "queryInfo", "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">", "maxResults", "[" + maxResults + "]");                
            ServiceResult serviceResult = null;
            // Null is what the caller sees if anything fails, the result conversion included.
            searchResult = null;
            try
            {
                BaseService service = ServiceFactory.CreateService<BaseService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Convert to core data                
                var folderIdool = Convert.ToCore_String(folderId);
                // The query object is converted as a whole by ToCore_QueryInfo, and a null query
                // is passed to it as is.
                Development.Service.QueryInfo queryInfoool = Convert.ToCore_QueryInfo(queryInfo);
                // maxResults is not checked here, so zero or a negative number goes to the service
                // unchanged and the service decides how to treat it.
                var maxResultsool = Convert.ToCore_Int32(maxResults);

                Development.Service.ObjectInfoEx[] searchResultool = null;
                // Results come back through the out argument, and the result count is whatever the
                // service returns, since no limit is applied here.
                service.SearchObjects(folderIdool, queryInfoool, maxResultsool, out searchResultool);
                // Convert to interface data
                searchResult = Convert.ToInterface_Array_ObjectInfoEx(searchResultool);
            }
            catch (Exception ex)
            {
                LogException("SearchObjects", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the number of results is logged, for example "<Array, Length=25>", or "<Array,
            // null>" if the converted array is null.
            LogMethodParams(MethodParametersType.Response, "searchResult", "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length) + ">");
            return serviceResult;
        }

        #endregion

        #endregion
    }
}
