/*
 * Forwards studio operations on relation types, reports, repository status and mode, caches,
 * object search, copy and move, model import, keep-alive and SQL view generation from the
 * interface types to a StudioService domain service, and turns the outcome into an
 * Interface.ServiceResult. Every method follows the same sequence: it logs a header and the
 * request parameters, creates a fresh StudioService from ServiceFactory, and attaches the class's
 * RequestInfrastructureProvider handler. It then converts each argument with the Convert helpers,
 * calls the service method of the same name, and converts any out values back. Any exception from
 * creating the service, a conversion or the call is caught, logged and returned as a failed result
 * instead of propagating. Between calls, nothing is kept except the logging, factory, converter
 * and handler members this partial class shares with its other parts.
 */
using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Sends a relation type id and a list of attribute definition ids to the service; the
        /// result reports only success or failure and carries no out data.
        /// </summary>
        public Interface.ServiceResult RelTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            LogMethodHeader(nameof(RelTypeSetAttrDefIndices));
            // Strings are wrapped in brackets and arrays are reduced to their length. A null id
            // logs as "[]", exactly like an empty id, because string concatenation treats null as
            // empty. A null array logs as "<Array, null>" and three ids log as "<Array,
            // Length=3>". Logging happens before anything is checked, so null arguments still go
            // on to the conversion and the service call.
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(attrDefIds), "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString()) + ">");

            // Left unassigned here; the catch block and the success path each assign it before
            // they return.
            Interface.ServiceResult serviceResult;

            try
            {
                // A new service instance is created for every call and is not stored anywhere, so
                // per-call wiring such as the handler below has to be attached again on each call.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                // The handler is subscribed before the arguments are converted and the service is
                // invoked, so it is in place for the whole request; the subscription is not
                // removed because the instance is not reused.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var id_Core = Convert.ToCore_String(id);
                var attrDefIds_Core = Convert.ToCore_Array_String(attrDefIds);
                // If the factory, a conversion or this call throws, control jumps to the catch
                // block and nothing after the call runs.
                service.RelTypeSetAttrDefIndices(id_Core, attrDefIds_Core);
            }
            catch (Exception ex)
            {
                // On the failure path the exception is logged under the method name, wrapped in a
                // failed result and returned at once. The caller never receives the exception
                // itself, and no response-parameter line is logged.
                LogException(nameof(RelTypeSetAttrDefIndices), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            // This line is reached only when the factory, every conversion and the service call
            // completed without throwing. The response log line is empty because this operation
            // returns no values.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult RelTypeSetExtended(string id, bool extended)
        {
            LogMethodHeader(nameof(RelTypeSetExtended));
            // bool.ToString writes the flag as "[True]" or "[False]"; the flag then goes through
            // its own Boolean conversion before it reaches the service.
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(extended), "[" + extended.ToString() + "]");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var id_Core = Convert.ToCore_String(id);
                var extended_Core = Convert.ToCore_Boolean(extended);
                service.RelTypeSetExtended(id_Core, extended_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeSetExtended), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult RelTypeUpdate(Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader(nameof(RelTypeUpdate));
            // Only the presence of the record is logged, as "<RelTypeInfo>" or "<RelTypeInfo,
            // null>", never its field values, so the log does not show which fields were sent.
            LogMethodParams(MethodParametersType.Request, nameof(relTypeInfo), "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // The whole record is converted to the core type in a single step. If that
                // conversion throws, the failure is reported like a service error.
                var relTypeInfo_Core = Convert.ToCore_RelTypeInfo(relTypeInfo);
                service.RelTypeUpdate(relTypeInfo_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeUpdate), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult RelTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType)
        {
            LogMethodHeader(nameof(RelTypeUpdateAttrDef));
            // Five strings are logged in brackets, and the storage type is logged through
            // Enum.ToString. That prints the member name, or the underlying number when a value
            // has no defined name.
            LogMethodParams(MethodParametersType.Request, nameof(id), "[" + id + "]", nameof(attrDefId), "[" + attrDefId + "]", nameof(attrDefName), "[" + attrDefName + "]", nameof(attrDefDisplayName), "[" + attrDefDisplayName + "]", nameof(attrDefDescription), "[" + attrDefDescription + "]", nameof(attrDefStorageType), "[" + attrDefStorageType.ToString() + "]");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var id_Core = Convert.ToCore_String(id);
                var attrDefId_Core = Convert.ToCore_String(attrDefId);
                var attrDefName_Core = Convert.ToCore_String(attrDefName);
                var attrDefDisplayName_Core = Convert.ToCore_String(attrDefDisplayName);
                var attrDefDescription_Core = Convert.ToCore_String(attrDefDescription);
                // The storage type enum is mapped to its core counterpart separately from the
                // strings, and every converted value is passed to the service in the same order as
                // the parameters.
                var attrDefStorageType_Core = Convert.ToCore_AttrStorageType(attrDefStorageType);
                service.RelTypeUpdateAttrDef(id_Core, attrDefId_Core, attrDefName_Core, attrDefDisplayName_Core, attrDefDescription_Core, attrDefStorageType_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(RelTypeUpdateAttrDef), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ReportCreate(string name, Interface.ReportParam[] parameters, out byte[] xmlContent)
        {
            LogMethodHeader(nameof(ReportCreate));
            // The report parameters are logged only by count, so their names and values never
            // appear in the log.
            LogMethodParams(MethodParametersType.Request, nameof(name), "[" + name + "]", nameof(parameters), "<Array, " + (parameters == null ? "null" : "Length=" + parameters.Length.ToString()) + ">");

            Interface.ServiceResult serviceResult;
            // C# requires an out parameter to be assigned on every path, including the early
            // return from the catch block. Because of this assignment, a failed call always leaves
            // xmlContent null.
            xmlContent = null;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var name_Core = Convert.ToCore_String(name);
                var parameters_Core = Convert.ToCore_Array_ReportParam(parameters);
                // The service fills a core-side local variable, and that value is converted only
                // after the service returns, so xmlContent is never set to an unconverted value.
                byte[] xmlContent_Core = null;
                service.ReportCreate(name_Core, parameters_Core, out xmlContent_Core);
                xmlContent = Convert.ToInterface_Array_Byte(xmlContent_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(ReportCreate), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Only the length of the content is logged; for example, 2048 bytes log as "<Array,
            // Length=2048>". A service that returns null yields "<Array, null>" together with a
            // passed result.
            LogMethodParams(MethodParametersType.Response, nameof(xmlContent), "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">");
            return serviceResult;
        }

        public Interface.ServiceResult RepositoryGetStatus(out Interface.RepositoryMode repositoryMode, out DateTime databaseTimestamp, out DateTime runtimeTimestamp, out DateTime modelTimestamp, out DateTime configTimestamp)
        {
            LogMethodHeader(nameof(RepositoryGetStatus));
            // This is an empty request line, because every parameter of this method is an output.
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult;
            // These are the values a caller sees when the call fails before any output is
            // assigned: mode Design and, for each timestamp, default(DateTime), which is
            // DateTime.MinValue.
            repositoryMode = Interface.RepositoryMode.Design;
            databaseTimestamp = default;
            runtimeTimestamp = default;
            modelTimestamp = default;
            configTimestamp = default;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // The core-side locals receive the service's values first, so the caller's out
                // parameters change only once conversion starts.
                RaltaDor.IceNet.Core.Database.RepositoryMode repositoryMode_Core = default;
                DateTime databaseTimestamp_Core = default;
                DateTime runtimeTimestamp_Core = default;
                DateTime modelTimestamp_Core = default;
                DateTime configTimestamp_Core = default;
                service.RepositoryGetStatus(out repositoryMode_Core, out databaseTimestamp_Core, out runtimeTimestamp_Core, out modelTimestamp_Core, out configTimestamp_Core);
                // The five outputs are converted and assigned one at a time. If a later conversion
                // throws, the outputs assigned earlier keep their converted values while the
                // result reports failure.
                repositoryMode = Convert.ToInterface_RepositoryMode(repositoryMode_Core);
                databaseTimestamp = Convert.ToInterface_DateTime(databaseTimestamp_Core);
                runtimeTimestamp = Convert.ToInterface_DateTime(runtimeTimestamp_Core);
                modelTimestamp = Convert.ToInterface_DateTime(modelTimestamp_Core);
                configTimestamp = Convert.ToInterface_DateTime(configTimestamp_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(RepositoryGetStatus), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // DateTime.ToString without a format string uses the current culture, so the logged
            // timestamps follow the host's culture settings.
            LogMethodParams(MethodParametersType.Response, nameof(repositoryMode), "[" + repositoryMode.ToString() + "]", nameof(databaseTimestamp), "[" + databaseTimestamp.ToString() + "]", nameof(runtimeTimestamp), "[" + runtimeTimestamp.ToString() + "]", nameof(modelTimestamp), "[" + modelTimestamp.ToString() + "]", nameof(configTimestamp), "[" + configTimestamp.ToString() + "]");
            return serviceResult;
        }

        public Interface.ServiceResult RepositorySetMode(Interface.RepositoryMode repositoryMode)
        {
            LogMethodHeader(nameof(RepositorySetMode));
            LogMethodParams(MethodParametersType.Request, nameof(repositoryMode), "[" + repositoryMode.ToString() + "]");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // The interface mode is mapped to the core RepositoryMode enum before the call. If
                // the mapping throws, it is reported as a failed result like any service error.
                var repositoryMode_Core = Convert.ToCore_RepositoryMode(repositoryMode);
                service.RepositorySetMode(repositoryMode_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(RepositorySetMode), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ResetCommonCache()
        {
            LogMethodHeader(nameof(ResetCommonCache));
            // This takes no arguments, so it logs an empty request, invokes the service, and
            // reports only success or failure.
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // The service call is the only step inside the try block, so the factory and this
                // call are the only possible sources of a failed result.
                service.ResetCommonCache();
            }
            catch (Exception ex)
            {
                LogException(nameof(ResetCommonCache), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ResetConfigTimestamp()
        {
            LogMethodHeader(nameof(ResetConfigTimestamp));
            // This follows the same parameterless pattern as ResetCommonCache, with an empty
            // request line, one service call and a bare result.
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                service.ResetConfigTimestamp();
            }
            catch (Exception ex)
            {
                LogException(nameof(ResetConfigTimestamp), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult SearchObjects(string folderId, Interface.QueryInfo queryInfo, int maxResults, out Interface.ObjectInfoEx[] searchResult)
        {
            LogMethodHeader(nameof(SearchObjects));
            // The query object is logged only as present or null. The folder id and maxResults are
            // logged as given; for example, maxResults 50 logs as "[50]".
            LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(queryInfo), "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">", nameof(maxResults), "[" + maxResults.ToString() + "]");

            Interface.ServiceResult serviceResult;
            // A failed call leaves searchResult null, so callers must check the result before they
            // use the array.
            searchResult = null;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var folderId_Core = Convert.ToCore_String(folderId);
                var queryInfo_Core = Convert.ToCore_QueryInfo(queryInfo);
                // maxResults is passed through unchanged and nothing here checks its range, so
                // zero or negative values reach the service as given.
                var maxResults_Core = Convert.ToCore_Int32(maxResults);
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] searchResult_Core = null;
                service.SearchObjects(folderId_Core, queryInfo_Core, maxResults_Core, out searchResult_Core);
                // The core ObjectInfoEx array is converted into the interface array only after the
                // service returns. If that conversion throws, searchResult stays null.
                searchResult = Convert.ToInterface_Array_ObjectInfoEx(searchResult_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(SearchObjects), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The search results are logged only by count; for example, 12 hits log as "<Array,
            // Length=12>".
            LogMethodParams(MethodParametersType.Response, nameof(searchResult), "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">");
            return serviceResult;
        }

        public Interface.ServiceResult SearchObjectsEx(string folderId, Interface.QueryInfo queryInfo, int offset, int maxResults, out Interface.ObjectInfoEx[] searchResult, out int totalCount)
        {
            LogMethodHeader(nameof(SearchObjectsEx));
            // offset and maxResults are logged next to each other, so a logged request such as
            // "[20]" and "[10]" shows exactly which values were sent to the service.
            LogMethodParams(MethodParametersType.Request, nameof(folderId), "[" + folderId + "]", nameof(queryInfo), "<QueryInfo" + (queryInfo == null ? ", null" : "") + ">", nameof(offset), "[" + offset.ToString() + "]", nameof(maxResults), "[" + maxResults.ToString() + "]");

            Interface.ServiceResult serviceResult;
            searchResult = null;
            // totalCount starts at 0, and that is the value a failed call returns for it.
            totalCount = 0;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var folderId_Core = Convert.ToCore_String(folderId);
                var queryInfo_Core = Convert.ToCore_QueryInfo(queryInfo);
                // offset and maxResults go through the Int32 conversion without any bounds check,
                // so the service alone decides how out-of-range values are handled.
                var offset_Core = Convert.ToCore_Int32(offset);
                var maxResults_Core = Convert.ToCore_Int32(maxResults);
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] searchResult_Core = null;
                int totalCount_Core = default;
                service.SearchObjectsEx(folderId_Core, queryInfo_Core, offset_Core, maxResults_Core, out searchResult_Core, out totalCount_Core);
                // The array is converted before the count. If the array conversion throws,
                // searchResult stays null and totalCount stays 0.
                searchResult = Convert.ToInterface_Array_ObjectInfoEx(searchResult_Core);
                totalCount = Convert.ToInterface_Int32(totalCount_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(SearchObjectsEx), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The response line logs the length of the returned array and totalCount separately,
            // so a page size can be compared with the overall count in one line.
            LogMethodParams(MethodParametersType.Response, nameof(searchResult), "<Array, " + (searchResult == null ? "null" : "Length=" + searchResult.Length.ToString()) + ">", nameof(totalCount), "[" + totalCount.ToString() + "]");
            return serviceResult;
        }

        public Interface.ServiceResult ServiceCopy(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            LogMethodHeader(nameof(ServiceCopy));
            // Both id lists are logged only by length and the target folder id in brackets; for
            // example, two folders and no objects log as "<Array, Length=2>" and "<Array,
            // Length=0>".
            LogMethodParams(MethodParametersType.Request, nameof(folderIdList), "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">", nameof(objectIdList), "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", nameof(targetFolderId), "[" + targetFolderId + "]");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // Each list is converted as given. Nothing here requires either list to be
                // non-null or non-empty before the service is called.
                var folderIdList_Core = Convert.ToCore_Array_String(folderIdList);
                var objectIdList_Core = Convert.ToCore_Array_String(objectIdList);
                var targetFolderId_Core = Convert.ToCore_String(targetFolderId);
                // Folders, objects and the target go to the service in one call, so there is no
                // per-item result, only a single pass or fail for the whole request.
                service.ServiceCopy(folderIdList_Core, objectIdList_Core, targetFolderId_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(ServiceCopy), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ServiceImportDevelopmentModel()
        {
            LogMethodHeader(nameof(ServiceImportDevelopmentModel));
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // The call takes no arguments, so what is imported depends entirely on the service
                // and the infrastructure it obtains through the handler.
                service.ServiceImportDevelopmentModel();
            }
            catch (Exception ex)
            {
                LogException(nameof(ServiceImportDevelopmentModel), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ServiceKeepAlive()
        {
            LogMethodHeader(nameof(ServiceKeepAlive));
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                // A full service instance is created just for this call. As with every method
                // here, a failure comes back as a failed result rather than an exception, so
                // callers must inspect the result.
                service.ServiceKeepAlive();
            }
            catch (Exception ex)
            {
                LogException(nameof(ServiceKeepAlive), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult ServiceMove(string[] folderIdList, string[] objectIdList, string targetFolderId)
        {
            LogMethodHeader(nameof(ServiceMove));
            // This logs in the same form as ServiceCopy: both lists by length and the target
            // folder id in brackets.
            LogMethodParams(MethodParametersType.Request, nameof(folderIdList), "<Array, " + (folderIdList == null ? "null" : "Length=" + folderIdList.Length.ToString()) + ">", nameof(objectIdList), "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length.ToString()) + ">", nameof(targetFolderId), "[" + targetFolderId + "]");

            Interface.ServiceResult serviceResult;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var folderIdList_Core = Convert.ToCore_Array_String(folderIdList);
                var objectIdList_Core = Convert.ToCore_Array_String(objectIdList);
                var targetFolderId_Core = Convert.ToCore_String(targetFolderId);
                // The request has the same shape as ServiceCopy and passes the same three
                // converted arguments to a different service operation.
                service.ServiceMove(folderIdList_Core, objectIdList_Core, targetFolderId_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(ServiceMove), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }

        public Interface.ServiceResult SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool packagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
        {
            LogMethodHeader(nameof(SqlBridgeGenerateViews));
            // packageNames is logged only by count, the four prefix and server strings in
            // brackets, and packagePrefix as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Request, nameof(packageNames), "<Array, " + (packageNames == null ? "null" : "Length=" + packageNames.Length.ToString()) + ">", nameof(objTypePrefix), "[" + objTypePrefix + "]", nameof(relTypePrefix), "[" + relTypePrefix + "]", nameof(packagePrefix), "[" + packagePrefix.ToString() + "]", nameof(tablePrefix), "[" + tablePrefix + "]", nameof(databaseServer), "[" + databaseServer + "]");

            Interface.ServiceResult serviceResult;
            sqlBridgeViews = null;

            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;
                var packageNames_Core = Convert.ToCore_Array_String(packageNames);
                var objTypePrefix_Core = Convert.ToCore_String(objTypePrefix);
                var relTypePrefix_Core = Convert.ToCore_String(relTypePrefix);
                // The packagePrefix flag gets its own Boolean conversion, while the three other
                // prefixes and the server name go through the string conversion.
                var packagePrefix_Core = Convert.ToCore_Boolean(packagePrefix);
                var tablePrefix_Core = Convert.ToCore_String(tablePrefix);
                var databaseServer_Core = Convert.ToCore_String(databaseServer);
                // The service fills this core-side string, which is converted only after the call
                // returns; on failure sqlBridgeViews remains null.
                System.String sqlBridgeViews_Core = null;
                service.SqlBridgeGenerateViews(packageNames_Core, objTypePrefix_Core, relTypePrefix_Core, packagePrefix_Core, tablePrefix_Core, databaseServer_Core, out sqlBridgeViews_Core);
                sqlBridgeViews = Convert.ToInterface_String(sqlBridgeViews_Core);
            }
            catch (Exception ex)
            {
                LogException(nameof(SqlBridgeGenerateViews), ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Unlike the arrays, the whole generated text is written into the log between
            // brackets, not just its length; a null result logs as "[]".
            LogMethodParams(MethodParametersType.Response, nameof(sqlBridgeViews), "[" + sqlBridgeViews + "]");
            return serviceResult;
        }
    }
}
