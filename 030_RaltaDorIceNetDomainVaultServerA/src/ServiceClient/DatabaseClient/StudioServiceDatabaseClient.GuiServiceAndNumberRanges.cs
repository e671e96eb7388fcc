/*
 * Forwards calls named for folder import, folder move and update, GUI sync and number ranges to a
 * StudioService proxy, and reports each outcome as a ServiceResult instead of throwing. Every
 * method follows one sequence: log its name and request parameters, set any out parameters to null
 * or zero, create a fresh proxy from ServiceFactory and attach this client's
 * RequestInfrastructureProvider, convert any arguments with Convert.ToCore_*, call the proxy
 * method of the same name, and convert any out values back with Convert.ToInterface_*. Any
 * exception inside that block is logged and turned into a failed result that returns at once, so
 * response parameters are logged only on success. No proxy is kept between calls; what the methods
 * share is the logging helpers, the converter and the infrastructure provider.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Service;
using CoreApi = RaltaDor.IceNet.Domain.Development.Service;
using InterfaceApi = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

using RaltaDor.IceNet.Domain.Development.Service;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Returns passed when the proxy call finishes without throwing; the proxy method has no
        /// out values here, so the result carries nothing from the service beyond success or the
        /// caught exception.
        /// </summary>
        public ServiceResult FolderImportDataXmlContentPartFinish(string id, string vaultName, bool keysIncluded, string uploadId, int numberOfParts, Dictionary<string, string> importUuids2Uuids)
        {
            #region method header logging.

            LogMethodHeader("FolderImportDataXmlContentPartFinish");
            // Each string is wrapped in brackets for the log, and C# concatenation turns null into
            // an empty string, so a null id logs as [] just like an empty one; the dictionary is
            // logged only by size, e.g. three entries give <Dictionary, Count=3>, never its keys
            // or values.
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"),
                "vaultName", ("[" + vaultName + "]"),
                "keysIncluded", ("[" + keysIncluded.ToString() + "]"),
                "uploadId", ("[" + uploadId + "]"),
                "numberOfParts", ("[" + numberOfParts.ToString() + "]"),
                "importUuids2Uuids", ((importUuids2Uuids == null ? "<Dictionary, null>" : ("<Dictionary, Count=" + importUuids2Uuids.Count.ToString() + ">"))));

            #endregion

            // Stays null until either the catch block or the success path assigns it; no path
            // returns it unassigned.
            ServiceResult retval = null;

            // The try starts before the proxy is created, so a failure in
            // ServiceFactory.CreateService or in any Convert call becomes a failed ServiceResult
            // rather than escaping to the caller, while the logging above sits outside this
            // protection.
            try
            {
                // A new proxy is made for each call, so nothing set on a proxy carries over
                // between methods or calls.
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                // This client's RequestInfrastructureProvider is attached before the proxy method
                // runs so it is in place for that call, and only on this fresh proxy.
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);
                string c_vaultName = Convert.ToCore_String(vaultName);
                bool c_keysIncluded = Convert.ToCore_Boolean(keysIncluded);
                string c_uploadId = Convert.ToCore_String(uploadId);
                // numberOfParts is converted and passed as given; zero or negative counts are not
                // rejected in this method.
                int c_numberOfParts = Convert.ToCore_Int32(numberOfParts);
                // The converter is called even when the dictionary is null, since the null check
                // above only shapes the log text.
                Dictionary<string, string> c_importUuids2Uuids = Convert.ToCore_Dictionary_String_String(importUuids2Uuids);

                #endregion

                proxy.FolderImportDataXmlContentPartFinish(c_id
                    , c_vaultName
                    , c_keysIncluded
                    , c_uploadId
                    , c_numberOfParts
                    , c_importUuids2Uuids);
            }
            catch (Exception e)
            {
                // Catching Exception covers proxy creation, conversion and the service call alike;
                // the method name is passed explicitly because each method logs under its own
                // name.
                LogException("FolderImportDataXmlContentPartFinish", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                // Returning here skips the response-parameter log, so a failed call leaves only
                // the exception and the failed result in the log.
                return retval;
            }

            // Reached only when nothing threw; passed carries no data from the service itself,
            // only that the call returned.
            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            // Logs the response marker with no values because this method has no out parameters.
            LogMethodParams(MethodParametersType.Response);
            return retval;
        }

        /// <summary>
        /// Gets an upload id string from the service through the proxy's out parameter; uploadId is
        /// null on failure and can also be null on success if the converted value is null, so
        /// callers check the result first.
        /// </summary>
        public ServiceResult FolderImportDataXmlContentPartStart(string id, out string uploadId)
        {
            #region method header logging.

            LogMethodHeader("FolderImportDataXmlContentPartStart");
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"));

            #endregion

            ServiceResult retval = null;
            // An out parameter must be assigned before every return, including the early return in
            // the catch block, so it is set to null up front.
            uploadId = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);
                // Receives the proxy's out value; the proxy call must assign it, so this initial
                // null never reaches the conversion below.
                string c_uploadId = null;

                #endregion

                proxy.FolderImportDataXmlContentPartStart(c_id, out c_uploadId);

                // Converted only after the proxy call returns, so if the call throws, uploadId
                // keeps the null set above.
                uploadId = Convert.ToInterface_String(c_uploadId);
            }
            catch (Exception e)
            {
                LogException("FolderImportDataXmlContentPartStart", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            // On success the upload id is logged in brackets, e.g. an id abc logs as [abc].
            LogMethodParams(MethodParametersType.Response,
                "uploadId", ("[" + uploadId + "]"));
            return retval;
        }

        /// <summary>
        /// Sends two string ids to the proxy, id first and parentFolderId second; because both are
        /// strings, swapping them in the proxy call would still compile, so their order must be
        /// kept as the proxy signature expects.
        /// </summary>
        public ServiceResult FolderMoveTo(string id, string parentFolderId)
        {
            #region method header logging.

            LogMethodHeader("FolderMoveTo");
            // Both ids are logged before anything else runs, so the log shows the request even if
            // proxy creation fails.
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"),
                "parentFolderId", ("[" + parentFolderId + "]"));

            #endregion

            ServiceResult retval = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);
                string c_parentFolderId = Convert.ToCore_String(parentFolderId);

                #endregion

                proxy.FolderMoveTo(c_id
                    , c_parentFolderId);
            }
            catch (Exception e)
            {
                LogException("FolderMoveTo", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response);
            return retval;
        }

        /// <summary>
        /// The one method here whose input is a structured object; it is converted from
        /// InterfaceApi.FolderInfoEx to CoreApi.FolderInfoEx before the call.
        /// </summary>
        public ServiceResult FolderUpdate(InterfaceApi.FolderInfoEx folderInfo)
        {
            #region method header logging.

            LogMethodHeader("FolderUpdate");
            // Only null or not-null is logged for the folder info, none of its fields.
            LogMethodParams(MethodParametersType.Request, 
                "folderInfo", (folderInfo == null ? "<FolderInfoEx, null>" : "<FolderInfoEx>"));

            #endregion

            ServiceResult retval = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                // A null folderInfo is handed to the converter as is; any exception raised there
                // lands in the catch below.
                CoreApi.FolderInfoEx c_folderInfo = Convert.ToCore_FolderInfoEx(folderInfo);

                #endregion

                // The converted object is the only argument, and the service returns nothing
                // through this call.
                proxy.FolderUpdate(c_folderInfo);
            }
            catch (Exception e)
            {
                LogException("FolderUpdate", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response);
            return retval;
        }

        /// <summary>
        /// Sends two id arrays and receives a CoreApi.RelationshipInfo array, which is converted to
        /// the InterfaceApi type after the call.
        /// </summary>
        public ServiceResult GuiServiceGetRelationships(string[] objectIdList, string[] relationshipIdList, out InterfaceApi.RelationshipInfo[] relationshipList)
        {
            #region method header logging.

            LogMethodHeader("GuiServiceGetRelationships");
            // Arrays are logged by length only, e.g. five object ids log as <Array, Length=5>, and
            // a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Request, 
                "objectIdList", ((objectIdList == null ? "<Array, null>" : "<Array, Length=" + objectIdList.Length.ToString() + ">")),
                "relationshipIdList", ((relationshipIdList == null ? "<Array, null>" : "<Array, Length=" + relationshipIdList.Length.ToString() + ">")));

            #endregion

            ServiceResult retval = null;
            // Null default needed for the early return in the catch block.
            relationshipList = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                // Each input array is converted separately; a null array still reaches the
                // converter, since the null check above only shapes log text.
                string[] c_objectIdList = Convert.ToCore_Array_String(objectIdList);
                string[] c_relationshipIdList = Convert.ToCore_Array_String(relationshipIdList);
                CoreApi.RelationshipInfo[] c_relationshipList = null;

                #endregion

                proxy.GuiServiceGetRelationships(c_objectIdList
                    , c_relationshipIdList
                    , out c_relationshipList);

                // Runs only after the proxy call returns; the response log below reads the
                // converted array.
                relationshipList = Convert.ToInterface_Array_RelationshipInfo(c_relationshipList);
            }
            catch (Exception e)
            {
                LogException("GuiServiceGetRelationships", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "relationshipList", ((relationshipList == null ? "<Array, null>" : "<Array, Length=" + relationshipList.Length.ToString() + ">")));
            return retval;
        }

        /// <summary>
        /// Takes the GUI's object and relationship lists and returns four arrays; all four out
        /// parameters start as null and are filled one by one after the proxy call.
        /// </summary>
        public ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList, out string[] deletedObjectList, out string[] deletedRelationshipList, out InterfaceApi.ObjectInfoEx[] objectList, out InterfaceApi.RelationshipInfo[] relationshipList)
        {
            #region method header logging.

            LogMethodHeader("GuiServiceSyncData");
            LogMethodParams(MethodParametersType.Request, 
                "guiObjectList", ((guiObjectList == null ? "<Array, null>" : "<Array, Length=" + guiObjectList.Length.ToString() + ">")),
                "guiRelationshipList", ((guiRelationshipList == null ? "<Array, null>" : "<Array, Length=" + guiRelationshipList.Length.ToString() + ">")));

            #endregion

            ServiceResult retval = null;
            // All four outputs are set to null before the try so that every exit, success or
            // failure, leaves them assigned as C# requires.
            deletedObjectList = null;
            deletedRelationshipList = null;
            objectList = null;
            relationshipList = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string[] c_guiObjectList = Convert.ToCore_Array_String(guiObjectList);
                string[] c_guiRelationshipList = Convert.ToCore_Array_String(guiRelationshipList);
                // Locals passed by out, so the single proxy call fills all four together.
                string[] c_deletedObjectList = null;
                string[] c_deletedRelationshipList = null;
                CoreApi.ObjectInfoEx[] c_objectList = null;
                CoreApi.RelationshipInfo[] c_relationshipList = null;

                #endregion

                proxy.GuiServiceSyncData(c_guiObjectList
                    , c_guiRelationshipList
                    , out c_deletedObjectList
                    , out c_deletedRelationshipList
                    , out c_objectList
                    , out c_relationshipList);

                // The four conversions run one after another; if a later one throws, earlier out
                // parameters already hold converted arrays while the method still returns a failed
                // result, so callers should not use any output after a failure.
                deletedObjectList = Convert.ToInterface_Array_String(c_deletedObjectList);
                deletedRelationshipList = Convert.ToInterface_Array_String(c_deletedRelationshipList);
                objectList = Convert.ToInterface_Array_ObjectInfoEx(c_objectList);
                relationshipList = Convert.ToInterface_Array_RelationshipInfo(c_relationshipList);
            }
            catch (Exception e)
            {
                LogException("GuiServiceSyncData", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            // Each output is logged by length, e.g. two deleted objects and no deleted
            // relationships give <Array, Length=2> and <Array, Length=0>, which the log keeps
            // apart from <Array, null>.
            LogMethodParams(MethodParametersType.Response,
                "deletedObjectList", ((deletedObjectList == null ? "<Array, null>" : "<Array, Length=" + deletedObjectList.Length.ToString() + ">")),
                "deletedRelationshipList", ((deletedRelationshipList == null ? "<Array, null>" : "<Array, Length=" + deletedRelationshipList.Length.ToString() + ">")),
                "objectList", ((objectList == null ? "<Array, null>" : "<Array, Length=" + objectList.Length.ToString() + ">")),
                "relationshipList", ((relationshipList == null ? "<Array, null>" : "<Array, Length=" + relationshipList.Length.ToString() + ">")));
            return retval;
        }

        /// <summary>
        /// Same shape as GuiServiceSyncData but for type and package names, with a SyncMode
        /// argument and five outputs: three string arrays named for deleted items and two arrays of
        /// type details.
        /// </summary>
        public ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, InterfaceApi.SyncMode syncMode, out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out InterfaceApi.ObjTypeDetails[] objectTypeList, out InterfaceApi.RelTypeDetails[] relationshipTypeList)
        {
            #region method header logging.

            LogMethodHeader("GuiServiceSyncModel");
            // syncMode is logged through its ToString text in brackets.
            LogMethodParams(MethodParametersType.Request, 
                "guiObjectTypeNameList", ((guiObjectTypeNameList == null ? "<Array, null>" : "<Array, Length=" + guiObjectTypeNameList.Length.ToString() + ">")),
                "guiRelationshipTypeNameList", ((guiRelationshipTypeNameList == null ? "<Array, null>" : "<Array, Length=" + guiRelationshipTypeNameList.Length.ToString() + ">")),
                "guiPackageNameList", ((guiPackageNameList == null ? "<Array, null>" : "<Array, Length=" + guiPackageNameList.Length.ToString() + ">")),
                "syncMode", ("[" + syncMode.ToString() + "]"));

            #endregion

            ServiceResult retval = null;
            // Five out parameters are nulled up front so the early return in the catch block
            // leaves each one assigned.
            deletedObjectTypeNameList = null;
            deletedRelationshipTypeNameList = null;
            deletedPackageNameList = null;
            objectTypeList = null;
            relationshipTypeList = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string[] c_guiObjectTypeNameList = Convert.ToCore_Array_String(guiObjectTypeNameList);
                string[] c_guiRelationshipTypeNameList = Convert.ToCore_Array_String(guiRelationshipTypeNameList);
                string[] c_guiPackageNameList = Convert.ToCore_Array_String(guiPackageNameList);
                // SyncMode exists in both InterfaceApi and CoreApi, so it is converted like the
                // arrays rather than passed through.
                CoreApi.SyncMode c_syncMode = Convert.ToCore_SyncMode(syncMode);
                string[] c_deletedObjectTypeNameList = null;
                string[] c_deletedRelationshipTypeNameList = null;
                string[] c_deletedPackageNameList = null;
                CoreApi.ObjTypeDetails[] c_objectTypeList = null;
                CoreApi.RelTypeDetails[] c_relationshipTypeList = null;

                #endregion

                // Argument order must match the proxy signature: the three input arrays, then the
                // mode, then the five outputs; the three input name arrays share a type, so a swap
                // would compile.
                proxy.GuiServiceSyncModel(c_guiObjectTypeNameList
                    , c_guiRelationshipTypeNameList
                    , c_guiPackageNameList
                    , c_syncMode
                    , out c_deletedObjectTypeNameList
                    , out c_deletedRelationshipTypeNameList
                    , out c_deletedPackageNameList
                    , out c_objectTypeList
                    , out c_relationshipTypeList);

                // Converted in the order the out parameters are declared; a throw partway leaves
                // the earlier ones set, as in GuiServiceSyncData.
                deletedObjectTypeNameList = Convert.ToInterface_Array_String(c_deletedObjectTypeNameList);
                deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(c_deletedRelationshipTypeNameList);
                deletedPackageNameList = Convert.ToInterface_Array_String(c_deletedPackageNameList);
                objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(c_objectTypeList);
                relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(c_relationshipTypeList);
            }
            catch (Exception e)
            {
                LogException("GuiServiceSyncModel", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "deletedObjectTypeNameList", ((deletedObjectTypeNameList == null ? "<Array, null>" : "<Array, Length=" + deletedObjectTypeNameList.Length.ToString() + ">")),
                "deletedRelationshipTypeNameList", ((deletedRelationshipTypeNameList == null ? "<Array, null>" : "<Array, Length=" + deletedRelationshipTypeNameList.Length.ToString() + ">")),
                "deletedPackageNameList", ((deletedPackageNameList == null ? "<Array, null>" : "<Array, Length=" + deletedPackageNameList.Length.ToString() + ">")),
                "objectTypeList", ((objectTypeList == null ? "<Array, null>" : "<Array, Length=" + objectTypeList.Length.ToString() + ">")),
                "relationshipTypeList", ((relationshipTypeList == null ? "<Array, null>" : "<Array, Length=" + relationshipTypeList.Length.ToString() + ">")));
            return retval;
        }

        /// <summary>
        /// Sends object and relationship id lists and gets back only two string arrays, with no
        /// object or relationship details, unlike GuiServiceSyncData.
        /// </summary>
        public ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList, out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
        {
            #region method header logging.

            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
            LogMethodParams(MethodParametersType.Request, 
                "objectIdList", ((objectIdList == null ? "<Array, null>" : "<Array, Length=" + objectIdList.Length.ToString() + ">")),
                "relationshipIdList", ((relationshipIdList == null ? "<Array, null>" : "<Array, Length=" + relationshipIdList.Length.ToString() + ">")));

            #endregion

            ServiceResult retval = null;
            // Both outputs start as null so the catch path returns them assigned.
            deletedObjectIdList = null;
            deletedRelationshipIdList = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string[] c_objectIdList = Convert.ToCore_Array_String(objectIdList);
                string[] c_relationshipIdList = Convert.ToCore_Array_String(relationshipIdList);
                string[] c_deletedObjectIdList = null;
                string[] c_deletedRelationshipIdList = null;

                #endregion

                proxy.GuiServiceSyncObjectsAndRelationships(c_objectIdList
                    , c_relationshipIdList
                    , out c_deletedObjectIdList
                    , out c_deletedRelationshipIdList);

                // If this conversion succeeds and the next one throws, deletedObjectIdList is set
                // while the result is failed.
                deletedObjectIdList = Convert.ToInterface_Array_String(c_deletedObjectIdList);
                deletedRelationshipIdList = Convert.ToInterface_Array_String(c_deletedRelationshipIdList);
            }
            catch (Exception e)
            {
                LogException("GuiServiceSyncObjectsAndRelationships", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "deletedObjectIdList", ((deletedObjectIdList == null ? "<Array, null>" : "<Array, Length=" + deletedObjectIdList.Length.ToString() + ">")),
                "deletedRelationshipIdList", ((deletedRelationshipIdList == null ? "<Array, null>" : "<Array, Length=" + deletedRelationshipIdList.Length.ToString() + ">")));
            return retval;
        }

        /// <summary>
        /// Sends name, display name, description and the two long bounds, and returns an id string
        /// through the out parameter; the values go to the service as given, as this method
        /// compares neither bound with the other.
        /// </summary>
        public ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeCreate");
            // Bounds are logged with long.ToString, so minValue 1 and maxValue 999999 log as [1]
            // and [999999].
            LogMethodParams(MethodParametersType.Request, 
                "name", ("[" + name + "]"),
                "displayName", ("[" + displayName + "]"),
                "description", ("[" + description + "]"),
                "minValue", ("[" + minValue.ToString() + "]"),
                "maxValue", ("[" + maxValue.ToString() + "]"));

            #endregion

            ServiceResult retval = null;
            // id stays null on any failure, since it is reassigned only after a successful proxy
            // call.
            id = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_name = Convert.ToCore_String(name);
                string c_displayName = Convert.ToCore_String(displayName);
                string c_description = Convert.ToCore_String(description);
                // Both bounds stay 64-bit through ToCore_Int64, so this method does no narrowing.
                long c_minValue = Convert.ToCore_Int64(minValue);
                long c_maxValue = Convert.ToCore_Int64(maxValue);
                string c_id = null;

                #endregion

                proxy.NumberRangeCreate(c_name
                    , c_displayName
                    , c_description
                    , c_minValue
                    , c_maxValue
                    , out c_id);

                // The out id is converted after the proxy call; a throw in that call leaves id at
                // null.
                id = Convert.ToInterface_String(c_id);
            }
            catch (Exception e)
            {
                LogException("NumberRangeCreate", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "id", ("[" + id + "]"));
            return retval;
        }

        /// <summary>
        /// Forwards a single id; success means only that the proxy call did not throw.
        /// </summary>
        public ServiceResult NumberRangeDelete(string id)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeDelete");
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"));

            #endregion

            ServiceResult retval = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);

                #endregion

                proxy.NumberRangeDelete(c_id);
            }
            catch (Exception e)
            {
                LogException("NumberRangeDelete", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response);
            return retval;
        }

        /// <summary>
        /// Fetches one NumberRangeInfo by id through the proxy's out parameter and converts it to
        /// the InterfaceApi NumberRangeInfo type.
        /// </summary>
        public ServiceResult NumberRangeGetInfo(string id, out InterfaceApi.NumberRangeInfo numberRangeInfo)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeGetInfo");
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"));

            #endregion

            ServiceResult retval = null;
            numberRangeInfo = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);
                // default(...) initializes the out local whatever kind of type
                // CoreApi.NumberRangeInfo is; the proxy call overwrites it.
                CoreApi.NumberRangeInfo c_numberRangeInfo = default(CoreApi.NumberRangeInfo);

                #endregion

                proxy.NumberRangeGetInfo(c_id, out c_numberRangeInfo);

                // Conversion runs only after the proxy returns, so on a throw numberRangeInfo
                // keeps its null.
                numberRangeInfo = Convert.ToInterface_NumberRangeInfo(c_numberRangeInfo);
            }
            catch (Exception e)
            {
                LogException("NumberRangeGetInfo", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            // Only null or not-null is logged, not the fields of the returned info.
            LogMethodParams(MethodParametersType.Response,
                "numberRangeInfo", (numberRangeInfo == null ? "<NumberRangeInfo, null>" : "<NumberRangeInfo>"));
            return retval;
        }

        /// <summary>
        /// Takes no input and returns the service's list as one converted array.
        /// </summary>
        public ServiceResult NumberRangeGetList(out InterfaceApi.NumberRangeInfo[] numberRangeList)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeGetList");
            // Called with no name/value pairs because there are no request parameters.
            LogMethodParams(MethodParametersType.Request);

            #endregion

            ServiceResult retval = null;
            numberRangeList = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                CoreApi.NumberRangeInfo[] c_numberRangeList = null;

                #endregion

                proxy.NumberRangeGetList(out c_numberRangeList);

                // Conversion runs only after the list call returns; a throw leaves numberRangeList
                // null.
                numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(c_numberRangeList);
            }
            catch (Exception e)
            {
                LogException("NumberRangeGetList", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "numberRangeList", ((numberRangeList == null ? "<Array, null>" : "<Array, Length=" + numberRangeList.Length.ToString() + ">")));
            return retval;
        }

        /// <summary>
        /// Sends an id and an int blockSize and receives one long through value.
        /// </summary>
        public ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeGetNextValueBlock");
            LogMethodParams(MethodParametersType.Request, 
                "id", ("[" + id + "]"),
                "blockSize", ("[" + blockSize.ToString() + "]"));

            #endregion

            ServiceResult retval = null;
            // value starts at 0L and stays 0 on failure, which cannot be told apart from a
            // returned 0, so the ServiceResult must be checked first.
            value = 0L;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                string c_id = Convert.ToCore_String(id);
                // blockSize is not range-checked here, so zero or negative sizes reach the service
                // as the converter returns them.
                int c_blockSize = Convert.ToCore_Int32(blockSize);
                long c_value = 0L;

                #endregion

                proxy.NumberRangeGetNextValueBlock(c_id
                    , c_blockSize
                    , out c_value);

                // Converted after the call, so a throw in the proxy call leaves value at 0.
                value = Convert.ToInterface_Int64(c_value);
            }
            catch (Exception e)
            {
                LogException("NumberRangeGetNextValueBlock", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "value", ("[" + value.ToString() + "]"));
            return retval;
        }

        /// <summary>
        /// Sends an array of ids and receives an array of long values; this method does not check
        /// that the two arrays have the same length or line up by index.
        /// </summary>
        public ServiceResult NumberRangeGetNextValuePreviews(string[] ids, out long[] previewValues)
        {
            #region method header logging.

            LogMethodHeader("NumberRangeGetNextValuePreviews");
            LogMethodParams(MethodParametersType.Request, 
                "ids", ((ids == null ? "<Array, null>" : "<Array, Length=" + ids.Length.ToString() + ">")));

            #endregion

            ServiceResult retval = null;
            previewValues = null;

            try
            {
                StudioService proxy = ServiceFactory.CreateService<StudioService>();
                proxy.RequestInfrastructureProvider += RequestInfrastructureProvider;

                #region Type convertions.

                // A null ids array still reaches the converter; the request log above shows it as
                // <Array, null>.
                string[] c_ids = Convert.ToCore_Array_String(ids);
                long[] c_previewValues = null;

                #endregion

                proxy.NumberRangeGetNextValuePreviews(c_ids, out c_previewValues);

                // The response log below tells a null previewValues apart from an empty one by
                // printing <Array, null> versus <Array, Length=0>.
                previewValues = Convert.ToInterface_Array_Int64(c_previewValues);
            }
            catch (Exception e)
            {
                LogException("NumberRangeGetNextValuePreviews", e);

                retval = CreateServiceResultFailed(e);
                LogServiceResult(retval);
                return retval;
            }

            retval = CreateServiceResultPassed();
            LogServiceResult(retval);

            LogMethodParams(MethodParametersType.Response,
                "previewValues", ((previewValues == null ? "<Array, null>" : "<Array, Length=" + previewValues.Length.ToString() + ">")));
            return retval;
        }

    } // StudioServiceDatabaseClient
} // RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
