/*
 * Exposes Studio operations for folders, GUI synchronisation, number ranges and object attribute
 * definitions as calls that return a ServiceResult and never throw. Every method follows the same
 * sequence. It logs a header and the request parameters, obtains a StudioService from
 * ServiceFactory and attaches this client's RequestInfrastructureProvider handler. It then
 * converts each argument from the Interface types to the domain types, calls the matching service
 * method and converts any outputs back. Any exception is logged and turned into a failed result;
 * otherwise a passed result is logged together with a summary of the outputs. The alias below
 * binds StudioService to the domain class, and the Interface. prefix marks the interface-layer
 * types that share names with domain types such as FolderInfoEx and RelationshipInfo.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RaltaDor.IceNet.Sdk.Service;
using StudioService = RaltaDor.IceNet.Domain.Development.Service.StudioService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Moves the folder id under parentFolderId through the domain service and reports only
        /// success or failure, because the service call returns nothing.
        /// </summary>
        public Interface.ServiceResult FolderMoveTo(string id, string parentFolderId)
        {
            LogMethodHeader("FolderMoveTo");
            // The string array is read as alternating name and value pairs. Values are wrapped in
            // brackets, and since C# concatenation treats null as empty, a null id and an empty id
            // both log as "[]", while "f1" logs as "[f1]".
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "parentFolderId", "[" + parentFolderId + "]" });

            // Stays null until one of the two exits assigns a passed or failed result.
            Interface.ServiceResult result = null;
            try
            {
                // The handler is attached before any conversion or service call, so it is already
                // in place for the whole call. The subscription is made on the instance obtained
                // here and on no other.
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Arguments cross from the interface layer to the domain layer only through
                // Convert, and the converted values, not the originals, are what the service
                // receives.
                string studioService_id = Convert.ToCore_String(id);
                string studioService_parentFolderId = Convert.ToCore_String(parentFolderId);
                service.FolderMoveTo(studioService_id, studioService_parentFolderId);
            }
            catch (System.Exception exc)
            {
                // This single catch covers factory, conversion and service failures alike, so
                // every error reaches the caller as a failed ServiceResult built from the
                // exception, never as a thrown exception.
                LogException("FolderMoveTo", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                // This early return skips the response-parameter log, so the log of a failed call
                // ends with the service result entry.
                return result;
            }
            // This point is reached only when the service call and any output conversions
            // completed without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logged with no values because this method produces nothing beyond the result.
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Sends an edited folder description to the service after converting it from the interface
        /// FolderInfoEx to the domain FolderInfoEx of the same name.
        /// </summary>
        public Interface.ServiceResult FolderUpdate(Interface.FolderInfoEx folderInfo)
        {
            LogMethodHeader("FolderUpdate");
            // Only the presence of the object is logged, never its fields: a non-null argument
            // logs "<FolderInfoEx>" and a null one logs "<FolderInfoEx, null>".
            LogMethodParams(MethodParametersType.Request, new string[] { "folderInfo", "<FolderInfoEx" + (folderInfo == null ? ", null" : "") + ">" });

            Interface.ServiceResult result = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Whether a null folderInfo is rejected is decided by the converter or the
                // service, not here. If either throws, the catch below turns that into a failed
                // result.
                RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx studioService_folderInfo = Convert.ToCore_FolderInfoEx(folderInfo);
                service.FolderUpdate(studioService_folderInfo);
            }
            catch (System.Exception exc)
            {
                LogException("FolderUpdate", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Asks the service for relationship data matching the given object and relationship ids,
        /// then returns the domain results converted to interface RelationshipInfo objects through
        /// the out parameter.
        /// </summary>
        public Interface.ServiceResult GuiServiceGetRelationships(string[] objectIdList, string[] relationshipIdList, out Interface.RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceGetRelationships");
            // Arrays are summarised by length only, so ids never reach the log. For example, three
            // object ids and a null relationship list log as "<Array, Length=3>" and "<Array,
            // null>".
            LogMethodParams(MethodParametersType.Request, new string[] { "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length) + ">" });

            Interface.ServiceResult result = null;
            // C# requires every out parameter to be assigned on every path, including the failure
            // return. Setting it before the try means a caller that sees a failed result gets null
            // here.
            relationshipList = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string[] studioService_objectIdList = Convert.ToCore_Array_String(objectIdList);
                string[] studioService_relationshipIdList = Convert.ToCore_Array_String(relationshipIdList);
                // A separate domain-typed local receives the service output, because the out
                // parameter has the interface type and cannot take the domain array directly.
                RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] studioService_relationshipList = null;
                service.GuiServiceGetRelationships(studioService_objectIdList, studioService_relationshipIdList, out studioService_relationshipList);
                // The interface-typed output is assigned only after the service call returns, so a
                // throw inside the service leaves relationshipList null.
                relationshipList = Convert.ToInterface_Array_RelationshipInfo(studioService_relationshipList);
            }
            catch (System.Exception exc)
            {
                LogException("GuiServiceGetRelationships", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The success log reports how many relationships came back, for example "<Array,
            // Length=0>" for an empty answer, and distinguishes that from a null array.
            LogMethodParams(MethodParametersType.Response, new string[] { "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Passes the object and relationship ids the GUI currently holds and receives four
        /// outputs: deleted object ids, deleted relationship ids, object details and relationship
        /// details. Each output is converted back to its interface type.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncData(string[] guiObjectList, string[] guiRelationshipList, out string[] deletedObjectList, out string[] deletedRelationshipList, out Interface.ObjectInfoEx[] objectList, out Interface.RelationshipInfo[] relationshipList)
        {
            LogMethodHeader("GuiServiceSyncData");
            LogMethodParams(MethodParametersType.Request, new string[] { "guiObjectList", "<Array, " + (guiObjectList == null ? "null" : "Length=" + guiObjectList.Length) + ">", "guiRelationshipList", "<Array, " + (guiRelationshipList == null ? "null" : "Length=" + guiRelationshipList.Length) + ">" });

            // All four outputs start as null so that the failure return still satisfies the
            // out-parameter rule.
            Interface.ServiceResult result = null;
            deletedObjectList = null;
            deletedRelationshipList = null;
            objectList = null;
            relationshipList = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string[] studioService_guiObjectList = Convert.ToCore_Array_String(guiObjectList);
                string[] studioService_guiRelationshipList = Convert.ToCore_Array_String(guiRelationshipList);
                string[] studioService_deletedObjectList = null;
                string[] studioService_deletedRelationshipList = null;
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] studioService_objectList = null;
                RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] studioService_relationshipList = null;
                // The service fills the four domain locals, and they are converted one at a time
                // in the lines that follow.
                service.GuiServiceSyncData(studioService_guiObjectList, studioService_guiRelationshipList, out studioService_deletedObjectList, out studioService_deletedRelationshipList, out studioService_objectList, out studioService_relationshipList);
                // The conversions run in this order, so if a later one throws, the outputs already
                // assigned keep their values even though a failed result is returned. Callers
                // should therefore decide on the result first and treat the outputs as meaningful
                // only when it passed.
                deletedObjectList = Convert.ToInterface_Array_String(studioService_deletedObjectList);
                deletedRelationshipList = Convert.ToInterface_Array_String(studioService_deletedRelationshipList);
                objectList = Convert.ToInterface_Array_ObjectInfoEx(studioService_objectList);
                relationshipList = Convert.ToInterface_Array_RelationshipInfo(studioService_relationshipList);
            }
            catch (System.Exception exc)
            {
                LogException("GuiServiceSyncData", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new string[] { "deletedObjectList", "<Array, " + (deletedObjectList == null ? "null" : "Length=" + deletedObjectList.Length) + ">", "deletedRelationshipList", "<Array, " + (deletedRelationshipList == null ? "null" : "Length=" + deletedRelationshipList.Length) + ">", "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length) + ">", "relationshipList", "<Array, " + (relationshipList == null ? "null" : "Length=" + relationshipList.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Synchronises model metadata. It sends the object type, relationship type and package
        /// names the GUI knows, plus a sync mode, and receives three lists of deleted names and two
        /// lists of type details.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, Interface.SyncMode syncMode, out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out Interface.ObjTypeDetails[] objectTypeList, out Interface.RelTypeDetails[] relationshipTypeList)
        {
            LogMethodHeader("GuiServiceSyncModel");
            // The enum is logged through its ToString, so the member name appears in brackets; an
            // undefined numeric value would appear as its number instead.
            LogMethodParams(MethodParametersType.Request, new string[] { "guiObjectTypeNameList", "<Array, " + (guiObjectTypeNameList == null ? "null" : "Length=" + guiObjectTypeNameList.Length) + ">", "guiRelationshipTypeNameList", "<Array, " + (guiRelationshipTypeNameList == null ? "null" : "Length=" + guiRelationshipTypeNameList.Length) + ">", "guiPackageNameList", "<Array, " + (guiPackageNameList == null ? "null" : "Length=" + guiPackageNameList.Length) + ">", "syncMode", "[" + syncMode + "]" });

            Interface.ServiceResult result = null;
            // Five outputs are cleared up front so that the failure return still satisfies the
            // out-parameter rule, as in the other methods.
            deletedObjectTypeNameList = null;
            deletedRelationshipTypeNameList = null;
            deletedPackageNameList = null;
            objectTypeList = null;
            relationshipTypeList = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string[] studioService_guiObjectTypeNameList = Convert.ToCore_Array_String(guiObjectTypeNameList);
                string[] studioService_guiRelationshipTypeNameList = Convert.ToCore_Array_String(guiRelationshipTypeNameList);
                string[] studioService_guiPackageNameList = Convert.ToCore_Array_String(guiPackageNameList);
                // SyncMode exists in both layers, so the enum is converted like every other
                // argument rather than cast.
                RaltaDor.IceNet.Domain.Development.Service.SyncMode studioService_syncMode = Convert.ToCore_SyncMode(syncMode);
                string[] studioService_deletedObjectTypeNameList = null;
                string[] studioService_deletedRelationshipTypeNameList = null;
                string[] studioService_deletedPackageNameList = null;
                RaltaDor.IceNet.Domain.Development.Service.ObjTypeDetails[] studioService_objectTypeList = null;
                RaltaDor.IceNet.Domain.Development.Service.RelTypeDetails[] studioService_relationshipTypeList = null;
                // The call takes four inputs and fills five outputs, and each domain local is
                // paired by position with the public out parameter of the matching name.
                service.GuiServiceSyncModel(studioService_guiObjectTypeNameList, studioService_guiRelationshipTypeNameList, studioService_guiPackageNameList, studioService_syncMode, out studioService_deletedObjectTypeNameList, out studioService_deletedRelationshipTypeNameList, out studioService_deletedPackageNameList, out studioService_objectTypeList, out studioService_relationshipTypeList);
                // As in GuiServiceSyncData, an exception in a later conversion leaves the earlier
                // outputs assigned while a failed result is returned.
                deletedObjectTypeNameList = Convert.ToInterface_Array_String(studioService_deletedObjectTypeNameList);
                deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(studioService_deletedRelationshipTypeNameList);
                deletedPackageNameList = Convert.ToInterface_Array_String(studioService_deletedPackageNameList);
                objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(studioService_objectTypeList);
                relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(studioService_relationshipTypeList);
            }
            catch (System.Exception exc)
            {
                LogException("GuiServiceSyncModel", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Every output is logged by length or as null, giving a compact record of how much the
            // sync changed without listing any names.
            LogMethodParams(MethodParametersType.Response, new string[] { "deletedObjectTypeNameList", "<Array, " + (deletedObjectTypeNameList == null ? "null" : "Length=" + deletedObjectTypeNameList.Length) + ">", "deletedRelationshipTypeNameList", "<Array, " + (deletedRelationshipTypeNameList == null ? "null" : "Length=" + deletedRelationshipTypeNameList.Length) + ">", "deletedPackageNameList", "<Array, " + (deletedPackageNameList == null ? "null" : "Length=" + deletedPackageNameList.Length) + ">", "objectTypeList", "<Array, " + (objectTypeList == null ? "null" : "Length=" + objectTypeList.Length) + ">", "relationshipTypeList", "<Array, " + (relationshipTypeList == null ? "null" : "Length=" + relationshipTypeList.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Sends object and relationship ids and receives the ids reported as deleted. It converts
        /// no detail records, so only string arrays cross back.
        /// </summary>
        public Interface.ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList, out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
        {
            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
            LogMethodParams(MethodParametersType.Request, new string[] { "objectIdList", "<Array, " + (objectIdList == null ? "null" : "Length=" + objectIdList.Length) + ">", "relationshipIdList", "<Array, " + (relationshipIdList == null ? "null" : "Length=" + relationshipIdList.Length) + ">" });

            Interface.ServiceResult result = null;
            deletedObjectIdList = null;
            deletedRelationshipIdList = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string[] studioService_objectIdList = Convert.ToCore_Array_String(objectIdList);
                string[] studioService_relationshipIdList = Convert.ToCore_Array_String(relationshipIdList);
                string[] studioService_deletedObjectIdList = null;
                string[] studioService_deletedRelationshipIdList = null;
                // The arrays pass through ToCore_Array_String and ToInterface_Array_String even
                // though both layers use string[], keeping the conversion path the same as for
                // typed values.
                service.GuiServiceSyncObjectsAndRelationships(studioService_objectIdList, studioService_relationshipIdList, out studioService_deletedObjectIdList, out studioService_deletedRelationshipIdList);
                deletedObjectIdList = Convert.ToInterface_Array_String(studioService_deletedObjectIdList);
                deletedRelationshipIdList = Convert.ToInterface_Array_String(studioService_deletedRelationshipIdList);
            }
            catch (System.Exception exc)
            {
                LogException("GuiServiceSyncObjectsAndRelationships", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs how many deletions came back, for example "<Array, Length=2>" and "<Array,
            // null>".
            LogMethodParams(MethodParametersType.Response, new string[] { "deletedObjectIdList", "<Array, " + (deletedObjectIdList == null ? "null" : "Length=" + deletedObjectIdList.Length) + ">", "deletedRelationshipIdList", "<Array, " + (deletedRelationshipIdList == null ? "null" : "Length=" + deletedRelationshipIdList.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Creates a number range from a name, display name, description and a minimum and maximum
        /// value, and returns the new range's id through the out parameter.
        /// </summary>
        public Interface.ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue, out string id)
        {
            LogMethodHeader("NumberRangeCreate");
            // The numeric bounds are logged through long.ToString, so minValue 1 and maxValue 999
            // appear as "[1]" and "[999]".
            LogMethodParams(MethodParametersType.Request, new string[] { "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "minValue", "[" + minValue + "]", "maxValue", "[" + maxValue + "]" });

            Interface.ServiceResult result = null;
            // On failure the caller receives a null id, because it is assigned before the try.
            id = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_name = Convert.ToCore_String(name);
                string studioService_displayName = Convert.ToCore_String(displayName);
                string studioService_description = Convert.ToCore_String(description);
                // This method does not compare minValue with maxValue; the outcome is whatever the
                // service does with them, and an exception from it becomes a failed result.
                long studioService_minValue = Convert.ToCore_Int64(minValue);
                long studioService_maxValue = Convert.ToCore_Int64(maxValue);
                string studioService_id = null;
                service.NumberRangeCreate(studioService_name, studioService_displayName, studioService_description, studioService_minValue, studioService_maxValue, out studioService_id);
                // The id exists only after the service call returns, so on any earlier exception
                // the caller still sees null.
                id = Convert.ToInterface_String(studioService_id);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeCreate", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Unlike the array outputs, the new id is logged in full, for example "[nr-7]".
            LogMethodParams(MethodParametersType.Response, new string[] { "id", "[" + id + "]" });
            return result;
        }

        /// <summary>
        /// Deletes the number range with the given id. Nothing is returned beyond the result, and
        /// no existence check is made before calling the service.
        /// </summary>
        public Interface.ServiceResult NumberRangeDelete(string id)
        {
            LogMethodHeader("NumberRangeDelete");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

            Interface.ServiceResult result = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_id = Convert.ToCore_String(id);
                // Any refusal by the service, whatever its cause, arrives as an exception and is
                // reported only through the failed result.
                service.NumberRangeDelete(studioService_id);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeDelete", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Loads one number range by id and returns it converted to the interface NumberRangeInfo.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetInfo(string id, out Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeGetInfo");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

            Interface.ServiceResult result = null;
            numberRangeInfo = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_id = Convert.ToCore_String(id);
                // The local is set to the type's default before the call. The out argument must be
                // assigned by the service call in any case, so this value is never read.
                RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo studioService_numberRangeInfo = default(RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo);
                service.NumberRangeGetInfo(studioService_id, out studioService_numberRangeInfo);
                // The public out parameter stays null unless both the service call and this
                // conversion succeed.
                numberRangeInfo = Convert.ToInterface_NumberRangeInfo(studioService_numberRangeInfo);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeGetInfo", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only presence is logged: "<NumberRangeInfo>" or "<NumberRangeInfo, null>".
            LogMethodParams(MethodParametersType.Response, new string[] { "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">" });
            return result;
        }

        /// <summary>
        /// Lists every number range the service returns, converted element by element to interface
        /// NumberRangeInfo.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetList(out Interface.NumberRangeInfo[] numberRangeList)
        {
            LogMethodHeader("NumberRangeGetList");
            // The request entry is logged without parameters because the method takes no input.
            LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult result = null;
            numberRangeList = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo[] studioService_numberRangeList = null;
                // The service alone decides which ranges are included. This method applies no
                // filter or ordering of its own.
                service.NumberRangeGetList(out studioService_numberRangeList);
                numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(studioService_numberRangeList);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeGetList", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new string[] { "numberRangeList", "<Array, " + (numberRangeList == null ? "null" : "Length=" + numberRangeList.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Requests the next block of blockSize values from the range id and returns a single long
        /// value from the service.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize, out long value)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]", "blockSize", "[" + blockSize + "]" });

            Interface.ServiceResult result = null;
            // Zero is the value a caller sees on failure. It cannot be told apart from a real zero
            // without checking the result.
            value = 0;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_id = Convert.ToCore_String(id);
                int studioService_blockSize = Convert.ToCore_Int32(blockSize);
                long studioService_value = 0;
                // blockSize is forwarded as given, including zero or negative values. Any check on
                // it belongs to the service, and its exception becomes a failed result.
                service.NumberRangeGetNextValueBlock(studioService_id, studioService_blockSize, out studioService_value);
                value = Convert.ToInterface_Int64(studioService_value);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeGetNextValueBlock", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The returned value is logged in full, for example blockSize 10 and value 500 appear
            // as "[10]" in the request and "[500]" in the response.
            LogMethodParams(MethodParametersType.Response, new string[] { "value", "[" + value + "]" });
            return result;
        }

        /// <summary>
        /// Requests one preview value per range id in ids and returns them as a long array.
        /// </summary>
        public Interface.ServiceResult NumberRangeGetNextValuePreviews(string[] ids, out long[] previewValues)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");
            LogMethodParams(MethodParametersType.Request, new string[] { "ids", "<Array, " + (ids == null ? "null" : "Length=" + ids.Length) + ">" });

            Interface.ServiceResult result = null;
            previewValues = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The id order and the output order are linked only by the service, which this
                // wrapper does not check. The log likewise records only the two array lengths.
                string[] studioService_ids = Convert.ToCore_Array_String(ids);
                long[] studioService_previewValues = null;
                service.NumberRangeGetNextValuePreviews(studioService_ids, out studioService_previewValues);
                // Converted with the Int64 array converter; on failure the caller keeps the null
                // set above.
                previewValues = Convert.ToInterface_Array_Int64(studioService_previewValues);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeGetNextValuePreviews", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response, new string[] { "previewValues", "<Array, " + (previewValues == null ? "null" : "Length=" + previewValues.Length) + ">" });
            return result;
        }

        /// <summary>
        /// Resets the number range with the given id through the service and reports only success
        /// or failure.
        /// </summary>
        public Interface.ServiceResult NumberRangeReset(string id)
        {
            LogMethodHeader("NumberRangeReset");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

            Interface.ServiceResult result = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_id = Convert.ToCore_String(id);
                // The reset's effect on later values is entirely the service's; this wrapper
                // neither reads nor caches range state.
                service.NumberRangeReset(studioService_id);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeReset", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Sends a modified number range description, converted from the interface type to the
        /// domain type, to the service.
        /// </summary>
        public Interface.ServiceResult NumberRangeUpdate(Interface.NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeUpdate");
            LogMethodParams(MethodParametersType.Request, new string[] { "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">" });

            Interface.ServiceResult result = null;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // A null numberRangeInfo is passed to the converter unchecked, and any resulting
                // exception becomes a failed result.
                RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo studioService_numberRangeInfo = Convert.ToCore_NumberRangeInfo(numberRangeInfo);
                service.NumberRangeUpdate(studioService_numberRangeInfo);
            }
            catch (System.Exception exc)
            {
                LogException("NumberRangeUpdate", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response);
            return result;
        }

        /// <summary>
        /// Reads whether the object attribute definition with the given id is indexed.
        /// </summary>
        public Interface.ServiceResult ObjAttrDefGetIndexed(string id, out bool indexed)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request, new string[] { "id", "[" + id + "]" });

            Interface.ServiceResult result = null;
            // False is also the value returned on failure, so a failed call looks like "not
            // indexed" unless the result is checked first.
            indexed = false;
            try
            {
                StudioService service = ServiceFactory.CreateService<StudioService>();
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string studioService_id = Convert.ToCore_String(id);
                bool studioService_indexed = false;
                service.ObjAttrDefGetIndexed(studioService_id, out studioService_indexed);
                // Even a plain bool goes through a converter, keeping every value crossing the
                // layer boundary on the same Convert path.
                indexed = Convert.ToInterface_Boolean(studioService_indexed);
            }
            catch (System.Exception exc)
            {
                LogException("ObjAttrDefGetIndexed", exc);
                result = CreateServiceResultFailed(exc);
                LogServiceResult(result);
                return result;
            }
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The flag is logged through bool.ToString, so it appears as "[True]" or "[False]".
            LogMethodParams(MethodParametersType.Response, new string[] { "indexed", "[" + indexed + "]" });
            return result;
        }
    }
}
