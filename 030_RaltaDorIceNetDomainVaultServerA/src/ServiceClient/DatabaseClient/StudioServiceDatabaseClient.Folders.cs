/*
 * Wraps each folder and file-version operation of StudioService behind the
 * Interface.IStudioService contract, so callers get a ServiceResult instead of an exception. Every
 * method follows the same steps. It logs a header and the raw request arguments, builds a fresh
 * StudioService through ServiceFactory, and attaches this class's RequestInfrastructureProvider
 * handler. It then passes each argument through a Convert.ToCore_* call, calls the matching
 * service method, and maps any out values back with Convert.ToInterface_*. Any exception on that
 * path is logged and returned as a failed result. Otherwise the method logs a passed result and a
 * summary of the response values.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    using System;
    using System.Collections.Generic;
    using RaltaDor.IceNet.Domain.Development.Service;
    using RaltaDor.IceNet.Sdk.Service;
    using Interface = ServiceClient.Interface;

    public partial class StudioServiceDatabaseClient : Interface.IStudioServiceImpl, Interface.IStudioService
    {
        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FileWriteVersion(string id, string uploadId, string description, string fileName, bool newFileVersion, out Interface.ContentVersionInfo contentVersionInfo)
        {
            //methode header
            LogMethodHeader("FileWriteVersion");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "uploadId", "[" + uploadId + "]",
                "description", "[" + description + "]",
                "fileName", "[" + fileName + "]",
                "newFileVersion", "[" + newFileVersion.ToString() + "]"
            );

            // Starts as null and is set on each of the two exit paths: the failed result in the
            // catch block or the passed result after it.
            Interface.ServiceResult result = null;

            // The out parameter must be assigned before any return, so it is cleared here. If the
            // service call or its conversion throws, the caller receives the failed result with
            // contentVersionInfo still null.
            contentVersionInfo = null;

            //service method call
            try
            {
                // Each call builds its own service instance and throws it away at the end of the
                // method. This class holds no service object between calls, so two calls share
                // nothing through it.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                // The handler is attached before the service method runs, so it is in place for
                // the whole call. Because the instance is new each time, the handler is subscribed
                // only once per instance.
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The parameters are overwritten with their converted values. The request log
                // above has already recorded what the caller passed, and the values handed to the
                // service are not logged.
                id = Convert.ToCore_String(id);
                uploadId = Convert.ToCore_String(uploadId);
                description = Convert.ToCore_String(description);
                fileName = Convert.ToCore_String(fileName);
                newFileVersion = Convert.ToCore_Boolean(newFileVersion);
                // The service writes a
                // RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo, which is a
                // different type from the Interface one. A local of the service-side type is
                // needed to receive it before conversion.
                RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo contentVersionInfo_X_local1;
                contentVersionInfo_X_local1 = default(RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo);
                // This runs inside the try block, so a throw here or in the conversion below skips
                // the passed path entirely.
                service.FileWriteVersion(id, uploadId, description, fileName, newFileVersion, out contentVersionInfo_X_local1);
                // Maps the service-side object to the Interface type. A throw from this conversion
                // is also caught and reported as a failed result.
                contentVersionInfo = Convert.ToInterface_ContentVersionInfo(contentVersionInfo_X_local1);
            }
            catch (Exception ex)
            {
                // The method name is passed as a literal to tag the log entry. It has to be kept
                // in step with the header name if the method is renamed.
                LogException("FileWriteVersion", ex);
                // Builds the failed result from the caught exception, so the caller sees the
                // failure in the return value instead of a thrown exception.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                // Returning early here means the response parameters are never logged for a failed
                // call.
                return result;
            }
            // Reached only when the service call and every output conversion have finished without
            // throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "contentVersionInfo", "<ContentVersionInfo" + (contentVersionInfo == null ? ", null" : "") + ">"
            );

            // With newFileVersion true and a null description, the request log reads "[True]" and
            // "[]", because bool.ToString gives "True" and concatenating null gives an empty
            // string.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderCreate(string parentId, string name, string description, out string id)
        {
            //methode header
            LogMethodHeader("FolderCreate");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "parentId", "[" + parentId + "]",
                "name", "[" + name + "]",
                "description", "[" + description + "]"
            );

            // Set only by one of the two result factories below, never left null on return.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure anywhere in the try block returns with id null.
            id = null;

            //service method call
            try
            {
                // Each call gets a fresh service instance, as in every method here.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // All three inputs are converted after logging. For example, a parentId of "abc"
                // is logged as "[abc]" before it reaches Convert.ToCore_String.
                parentId = Convert.ToCore_String(parentId);
                name = Convert.ToCore_String(name);
                description = Convert.ToCore_String(description);
                // The service fills this local. It is mapped back through
                // Convert.ToInterface_String, not copied straight into the out parameter.
                string id_X_local1 = null;
                // The new folder's identifier comes only from this call. This wrapper does not
                // check whether the returned value is null or empty.
                service.FolderCreate(parentId, name, description, out id_X_local1);
                id = Convert.ToInterface_String(id_X_local1);
            }
            catch (Exception ex)
            {
                // Any exception, whether from ServiceFactory, the event subscription, a conversion
                // or the service itself, ends up here.
                LogException("FolderCreate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Only reached when the call and the conversion of id both succeeded.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "id", "[" + id + "]"
            );

            // The response log prints the returned id in brackets. A null id from the service
            // shows as "[]".
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderCreateKey(string id, string key)
        {
            //methode header
            LogMethodHeader("FolderCreateKey");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]"
            );

            // This method has no out values, so the only thing the caller learns is pass or fail.
            Interface.ServiceResult result = null;

            //service method call
            try
            {
                // Created anew for this call, like every other method in the class.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Both id and key are converted before the call. Their raw values were logged in
                // brackets above.
                id = Convert.ToCore_String(id);
                key = Convert.ToCore_String(key);
                // Any failure inside the service surfaces as an exception, which the catch block
                // turns into a failed result.
                service.FolderCreateKey(id, key);
            }
            catch (Exception ex)
            {
                // Tags the log entry with this method's name.
                LogException("FolderCreateKey", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only if FolderCreateKey returned without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response
            );

            // The response log above has no name/value pairs and only marks that the call
            // completed.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderDeleteKey(string id, string key)
        {
            //methode header
            LogMethodHeader("FolderDeleteKey");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]"
            );

            // Set on whichever exit path is taken.
            Interface.ServiceResult result = null;

            //service method call
            try
            {
                // A new service per call, so no key state carries over from a FolderCreateKey call
                // made through this class.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Converted in the same order as the service call's parameters.
                id = Convert.ToCore_String(id);
                key = Convert.ToCore_String(key);
                // This class does not check here whether the key exists. Any error from the
                // service comes back as a failed result.
                service.FolderDeleteKey(id, key);
            }
            catch (Exception ex)
            {
                // Logs the exception under this method's name before building the failed result.
                LogException("FolderDeleteKey", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Passed only when FolderDeleteKey completed without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response
            );

            // No response values exist, so the response log is empty apart from its type.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderDestroy(string id)
        {
            //methode header
            LogMethodHeader("FolderDestroy");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            // Holds the single outcome; this method returns nothing else.
            Interface.ServiceResult result = null;

            //service method call
            try
            {
                // Fresh instance for this call.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Only the identifier is passed through Convert.ToCore_String before the call.
                id = Convert.ToCore_String(id);
                // This wrapper adds no confirmation or guard before the call; whatever the service
                // does with the id happens straight away.
                service.FolderDestroy(id);
            }
            catch (Exception ex)
            {
                // A throw from the service is caught, logged and turned into a failed result
                // instead of reaching the caller.
                LogException("FolderDestroy", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only when FolderDestroy returned normally.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response
            );

            // As with the other methods that have no outputs, the response log has no pairs.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderExportDataXml(string id, bool zipped, bool folderStructure, bool fileContent, out byte[] xmlContent, out Dictionary<string, string> exportUuids2Ids)
        {
            //methode header
            LogMethodHeader("FolderExportDataXml");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "zipped", "[" + zipped.ToString() + "]",
                "folderStructure", "[" + folderStructure.ToString() + "]",
                "fileContent", "[" + fileContent.ToString() + "]"
            );

            // Assigned on each exit path below.
            Interface.ServiceResult result = null;

            // Both out values are cleared first. If the byte conversion succeeds and the
            // dictionary conversion then throws, xmlContent stays set while the result reports
            // failure.
            xmlContent = null;
            exportUuids2Ids = null;

            //service method call
            try
            {
                // New service instance for this export call.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The three flags pass through Convert.ToCore_Boolean individually. Their raw
                // values were logged as "[True]" or "[False]".
                id = Convert.ToCore_String(id);
                zipped = Convert.ToCore_Boolean(zipped);
                folderStructure = Convert.ToCore_Boolean(folderStructure);
                fileContent = Convert.ToCore_Boolean(fileContent);
                // Service-side locals receive the two outputs before they are mapped to the
                // caller's out parameters.
                byte[] xmlContent_X_local1 = null;
                Dictionary<string, string> exportUuids2Ids_X_local1 = null;
                // All three flags reach the service in the order they were received.
                service.FolderExportDataXml(id, zipped, folderStructure, fileContent, out xmlContent_X_local1, out exportUuids2Ids_X_local1);
                // Converted first. A failure in the next line leaves this value already assigned.
                xmlContent = Convert.ToInterface_Array_Byte(xmlContent_X_local1);
                // The dictionary is mapped on its own through
                // Convert.ToInterface_Dictionary_String_String.
                exportUuids2Ids = Convert.ToInterface_Dictionary_String_String(exportUuids2Ids_X_local1);
            }
            catch (Exception ex)
            {
                // Failures in either conversion or in the service call itself are handled the same
                // way.
                LogException("FolderExportDataXml", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only after both outputs were converted.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                "exportUuids2Ids", "<Dictionary, " + (exportUuids2Ids == null ? "null" : "Count=" + exportUuids2Ids.Count.ToString()) + ">"
            );

            // The response log shows sizes only. A 2048-byte export with three entries logs
            // "<Array, Length=2048>" and "<Dictionary, Count=3>", and a null array logs "<Array,
            // null>".
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetDetails(string id, out Interface.FolderInfoEx folderInfo, out Interface.FolderInfoEx parentFolderInfo, out Interface.FolderInfoEx[] childFolderList)
        {
            //methode header
            LogMethodHeader("FolderGetDetails");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            // Set on whichever of the two paths is taken.
            Interface.ServiceResult result = null;

            // All three outputs start null. They are assigned one after another below, so a
            // failure in a later conversion can leave earlier ones already set.
            folderInfo = null;
            parentFolderInfo = null;
            childFolderList = null;

            //service method call
            try
            {
                // Fresh service instance for this lookup.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The folder id is the only input.
                id = Convert.ToCore_String(id);
                // Each of the three outputs needs a service-side local of the Development.Service
                // types. default leaves these class-typed locals null until the service writes
                // them.
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_X_local1;
                folderInfo_X_local1 = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx parentFolderInfo_X_local1;
                parentFolderInfo_X_local1 = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] childFolderList_X_local1 = null;
                // One service call fills the folder, its parent and its children at once.
                service.FolderGetDetails(id, out folderInfo_X_local1, out parentFolderInfo_X_local1, out childFolderList_X_local1);
                // Converted in order: folder, then parent, then child array.
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_X_local1);
                parentFolderInfo = Convert.ToInterface_FolderInfoEx(parentFolderInfo_X_local1);
                // The whole array is mapped through one Convert.ToInterface_Array_FolderInfoEx
                // call.
                childFolderList = Convert.ToInterface_Array_FolderInfoEx(childFolderList_X_local1);
            }
            catch (Exception ex)
            {
                // Any exception from the call or the three conversions lands here.
                LogException("FolderGetDetails", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only when all three conversions succeeded.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">",
                "parentFolderInfo", "<FolderInfoEx" + (parentFolderInfo == null ? ", null" : "") + ">",
                "childFolderList", "<Array, " + (childFolderList == null ? "null" : "Length=" + childFolderList.Length.ToString()) + ">"
            );

            // The response log shows presence only, such as "<FolderInfoEx>" or "<FolderInfoEx,
            // null>". The child list is logged by length only, such as "<Array, Length=4>".
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetInfo(string id, out Interface.FolderInfoEx folderInfo)
        {
            //methode header
            LogMethodHeader("FolderGetInfo");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure returns with folderInfo null.
            folderInfo = null;

            //service method call
            try
            {
                // A new instance is used here too.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // Only the id is converted and sent.
                id = Convert.ToCore_String(id);
                // Receives the service-side folder type before it is mapped to the Interface type.
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_X_local1;
                folderInfo_X_local1 = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);
                // Unlike FolderGetDetails, this call returns only the folder itself and no parent
                // or children.
                service.FolderGetInfo(id, out folderInfo_X_local1);
                // A throw from this conversion is caught below like a service error.
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_X_local1);
            }
            catch (Exception ex)
            {
                // Logs the exception under this method's name.
                LogException("FolderGetInfo", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only after the conversion succeeded.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">"
            );

            // A null folderInfo on a passed result is logged as "<FolderInfoEx, null>".
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetInfoByKey(string key, out Interface.FolderInfoEx folderInfo)
        {
            //methode header
            LogMethodHeader("FolderGetInfoByKey");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "key", "[" + key + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first, as in FolderGetInfo.
            folderInfo = null;

            //service method call
            try
            {
                // A fresh service instance for the key lookup.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The lookup takes a key instead of an id. The key is converted the same way as
                // the ids in the other methods.
                key = Convert.ToCore_String(key);
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx folderInfo_X_local1;
                folderInfo_X_local1 = default(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx);
                // The service fills the service-side folder type, which is converted on the next
                // line.
                service.FolderGetInfoByKey(key, out folderInfo_X_local1);
                folderInfo = Convert.ToInterface_FolderInfoEx(folderInfo_X_local1);
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as failed.
                LogException("FolderGetInfoByKey", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only if the lookup and conversion both completed.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">"
            );

            // As in FolderGetInfo, the log shows only whether a folder came back.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetKeyList(string id, out string[] keyList)
        {
            //methode header
            LogMethodHeader("FolderGetKeyList");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure returns with keyList null.
            keyList = null;

            //service method call
            try
            {
                // A new instance for this call.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                id = Convert.ToCore_String(id);
                // The service fills this local. It is then passed through
                // Convert.ToInterface_Array_String, not assigned directly.
                string[] keyList_X_local1 = null;
                service.FolderGetKeyList(id, out keyList_X_local1);
                // Converted inside the try block, so a conversion error also gives a failed
                // result.
                keyList = Convert.ToInterface_Array_String(keyList_X_local1);
            }
            catch (Exception ex)
            {
                // Tags the failure with this method's name.
                LogException("FolderGetKeyList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Passed only after the list was converted.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length.ToString()) + ">"
            );

            // The response log records only the number of keys, for example "<Array, Length=2>",
            // never the keys themselves.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetListByKeyPattern(string keyPattern, out Interface.FolderInfoEx[] folderInfoList)
        {
            //methode header
            LogMethodHeader("FolderGetListByKeyPattern");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "keyPattern", "[" + keyPattern + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure returns with folderInfoList null.
            folderInfoList = null;

            //service method call
            try
            {
                // A new instance for the pattern query.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The pattern is converted like any other string. This wrapper does not parse or
                // validate it.
                keyPattern = Convert.ToCore_String(keyPattern);
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] folderInfoList_X_local1 = null;
                // Returns all matching folders in one array of the service-side type.
                service.FolderGetListByKeyPattern(keyPattern, out folderInfoList_X_local1);
                folderInfoList = Convert.ToInterface_Array_FolderInfoEx(folderInfoList_X_local1);
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as a failed result.
                LogException("FolderGetListByKeyPattern", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only after the array was converted.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "folderInfoList", "<Array, " + (folderInfoList == null ? "null" : "Length=" + folderInfoList.Length.ToString()) + ">"
            );

            // Only the array length is logged.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetObjects(string id, out Interface.ObjectInfoEx[] objectList)
        {
            //methode header
            LogMethodHeader("FolderGetObjects");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure returns with objectList null.
            objectList = null;

            //service method call
            try
            {
                // A new service instance for this call.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                id = Convert.ToCore_String(id);
                // Service-side array local, mapped to the Interface array type below.
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList_X_local1 = null;
                // Unlike FolderGetSomeObjects, no count limit is passed here.
                service.FolderGetObjects(id, out objectList_X_local1);
                objectList = Convert.ToInterface_Array_ObjectInfoEx(objectList_X_local1);
            }
            catch (Exception ex)
            {
                // Failures from the call or the conversion end up here.
                LogException("FolderGetObjects", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only after the object array was converted.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">"
            );

            // Only the number of returned objects is logged.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderGetSomeObjects(string id, int maxCount, out Interface.ObjectInfoEx[] objectList)
        {
            //methode header
            LogMethodHeader("FolderGetSomeObjects");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "maxCount", "[" + maxCount.ToString() + "]"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            // Cleared first so that a failure returns with objectList null.
            objectList = null;

            //service method call
            try
            {
                // A new instance for this bounded query.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                id = Convert.ToCore_String(id);
                // This wrapper does not check the range of maxCount. Zero or a negative value is
                // handed on to the service after conversion.
                maxCount = Convert.ToCore_Int32(maxCount);
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList_X_local1 = null;
                // The limit is passed straight to the service, which fills the local array.
                service.FolderGetSomeObjects(id, maxCount, out objectList_X_local1);
                objectList = Convert.ToInterface_Array_ObjectInfoEx(objectList_X_local1);
            }
            catch (Exception ex)
            {
                // Any exception is logged and returned as failed.
                LogException("FolderGetSomeObjects", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only after conversion of the array.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response,
                "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">"
            );

            // The logged length shows how many objects came back, for example "<Array, Length=10>"
            // for a maxCount of 10.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderImportDataXml(string id, string vaultName, bool keysIncluded, byte[] xmlContent, Dictionary<string, string> importUuids2Uuids)
        {
            //methode header
            LogMethodHeader("FolderImportDataXml");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "vaultName", "[" + vaultName + "]",
                "keysIncluded", "[" + keysIncluded.ToString() + "]",
                "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">",
                "importUuids2Uuids", "<Dictionary, " + (importUuids2Uuids == null ? "null" : "Count=" + importUuids2Uuids.Count.ToString()) + ">"
            );

            // Assigned on each exit path; this method has no out values.
            Interface.ServiceResult result = null;

            //service method call
            try
            {
                // A new instance for the import.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // All five inputs are converted, including the byte array and the dictionary. The
                // request log above recorded only their length and count, such as "<Array,
                // Length=512>" and "<Dictionary, Count=0>".
                id = Convert.ToCore_String(id);
                vaultName = Convert.ToCore_String(vaultName);
                keysIncluded = Convert.ToCore_Boolean(keysIncluded);
                xmlContent = Convert.ToCore_Array_Byte(xmlContent);
                // A null dictionary is logged as "<Dictionary, null>" and then passed through
                // Convert.ToCore_Dictionary_String_String like any other value.
                importUuids2Uuids = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);
                // Every input goes into one service call, so the caller gets a single pass or fail
                // for the whole import.
                service.FolderImportDataXml(id, vaultName, keysIncluded, xmlContent, importUuids2Uuids);
            }
            catch (Exception ex)
            {
                // A failure anywhere in the conversions or the import is logged here.
                LogException("FolderImportDataXml", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only when the import call returned normally.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response
            );

            // There are no response values, so the log has no pairs.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////

        public Interface.ServiceResult FolderImportDataXmlContentPartContinue(string id, string uploadId, int sequenceNumber, byte[] content)
        {
            //methode header
            LogMethodHeader("FolderImportDataXmlContentPartContinue");

            //methode request parameters
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "uploadId", "[" + uploadId + "]",
                "sequenceNumber", "[" + sequenceNumber.ToString() + "]",
                "content", "<Array, " + (content == null ? "null" : "Length=" + content.Length.ToString()) + ">"
            );

            // Assigned on each exit path.
            Interface.ServiceResult result = null;

            //service method call
            try
            {
                // A new instance for each part. This class keeps no record of uploadId or
                // sequenceNumber between calls, so it does not check that parts arrive in order.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

                // The four inputs are converted in parameter order. sequenceNumber goes through
                // Convert.ToCore_Int32 with no range check here.
                id = Convert.ToCore_String(id);
                uploadId = Convert.ToCore_String(uploadId);
                sequenceNumber = Convert.ToCore_Int32(sequenceNumber);
                // The content array was logged by length only, such as "<Array, Length=65536>".
                content = Convert.ToCore_Array_Byte(content);
                // Each part is sent in its own service call, and the failure of one part is
                // reported only for that call.
                service.FolderImportDataXmlContentPartContinue(id, uploadId, sequenceNumber, content);
            }
            catch (Exception ex)
            {
                // Logs the failed part's exception under this method's name.
                LogException("FolderImportDataXmlContentPartContinue", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }
            // Reached only when this part was accepted without an exception.
            result = CreateServiceResultPassed();
            LogServiceResult(result);

            //methode response parameters
            LogMethodParams(MethodParametersType.Response
            );

            // No response values exist, so only the empty response log precedes this return.
            return result;
        }

        //////////////////////////////////////////////
        //////////////////////////////////////////////
    }
}
