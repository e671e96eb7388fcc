/*
 * Forwards each studio-service operation in this part of the class to the web-service proxy
 * m_pProxy, translating arguments between the interface-layer types and the Proxy types. Every
 * method follows the same sequence. It logs the method name and a request summary, presets any out
 * parameters, and converts inputs with the Convert helpers. It then calls the proxy with
 * m_authenticationTicket, converts outputs only when the proxy reports success, wraps the result
 * with CreateServiceResult and logs it. The field m_authenticationTicket is shared state: each
 * call sends the current ticket and overwrites the field with the one the proxy returns, so each
 * later call uses the newest ticket. Exceptions raised inside the try blocks do not reach the
 * caller; they become a failed ServiceResult logged as a technical failure.
 */
using System;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Sends three name lists and a sync mode and receives five arrays: names of deleted object
        /// types, relationship types and packages, plus detail records for object and relationship
        /// types. The arrays are filled only when the proxy reports success, so callers must check
        /// the returned ServiceResult before reading them.
        /// </summary>
        public ServiceResult GuiServiceSyncModel(string[] guiObjectTypeNameList, string[] guiRelationshipTypeNameList, string[] guiPackageNameList, SyncMode syncMode,
            out string[] deletedObjectTypeNameList, out string[] deletedRelationshipTypeNameList, out string[] deletedPackageNameList, out ObjTypeDetails[] objectTypeList, out RelTypeDetails[] relationshipTypeList)
        {
            LogMethodHeader("GuiServiceSyncModel");
            // Arrays are logged by length only: a list of three names appears as <Array, Length=3>
            // and a null list as <Array, null>, so the null test must stay in front of .Length.
            // This request logging runs before the try block, so an exception thrown here is not
            // turned into a failed result.
            LogMethodParams(MethodParametersType.Request,
                "guiObjectTypeNameList", "<Array, " + ((guiObjectTypeNameList == null) ? "null" : "Length=" + guiObjectTypeNameList.Length.ToString()) + ">",
                "guiRelationshipTypeNameList", "<Array, " + ((guiRelationshipTypeNameList == null) ? "null" : "Length=" + guiRelationshipTypeNameList.Length.ToString()) + ">",
                "guiPackageNameList", "<Array, " + ((guiPackageNameList == null) ? "null" : "Length=" + guiPackageNameList.Length.ToString()) + ">",
                "syncMode", "[" + syncMode.ToString() + "]");

            ServiceResult serviceResult = null;

            // C# requires every out parameter to be set on every return path, including the catch,
            // so they are preset before the try. After an exception, any output not yet converted
            // is still null.
            deletedObjectTypeNameList = null;
            deletedRelationshipTypeNameList = null;
            deletedPackageNameList = null;
            objectTypeList = null;
            relationshipTypeList = null;

            try
            {
                // Inputs are converted one by one into the types the proxy expects. The _WS locals
                // hold the proxy-side values, and the output locals are declared unassigned
                // because the proxy call fills them through out.
                string[] guiObjectTypeNameList_WS = Convert.ToWS_Array_String(guiObjectTypeNameList);
                string[] guiRelationshipTypeNameList_WS = Convert.ToWS_Array_String(guiRelationshipTypeNameList);
                string[] guiPackageNameList_WS = Convert.ToWS_Array_String(guiPackageNameList);
                // SyncMode has an interface-side type and a Proxy-side type; ToWS_SyncMode maps
                // the caller's value to the one sent on the wire.
                Proxy.SyncMode syncMode_WS = Convert.ToWS_SyncMode(syncMode);
                string[] deletedObjectTypeNameList_WS;
                string[] deletedRelationshipTypeNameList_WS;
                string[] deletedPackageNameList_WS;
                Proxy.ObjTypeDetails[] objectTypeList_WS;
                Proxy.RelTypeDetails[] relationshipTypeList_WS;
                // The current ticket goes in as the first argument and the field itself is the
                // last out argument, so the proxy replaces m_authenticationTicket with the ticket
                // it returns. The next call on this object sends that new value.
                Proxy.ServiceResult serviceResult_WS = m_pProxy.GuiServiceSyncModel(m_authenticationTicket, guiObjectTypeNameList_WS, guiRelationshipTypeNameList_WS, guiPackageNameList_WS, syncMode_WS,
                    out deletedObjectTypeNameList_WS, out deletedRelationshipTypeNameList_WS, out deletedPackageNameList_WS, out objectTypeList_WS, out relationshipTypeList_WS,
                    out m_authenticationTicket);
                // Outputs are converted only on a successful proxy result. Otherwise whatever the
                // proxy returned is dropped, and the out parameters keep their null presets.
                if (serviceResult_WS.Success)
                {
                    deletedObjectTypeNameList = Convert.ToInterface_Array_String(deletedObjectTypeNameList_WS);
                    deletedRelationshipTypeNameList = Convert.ToInterface_Array_String(deletedRelationshipTypeNameList_WS);
                    deletedPackageNameList = Convert.ToInterface_Array_String(deletedPackageNameList_WS);
                    objectTypeList = Convert.ToInterface_Array_ObjTypeDetails(objectTypeList_WS);
                    relationshipTypeList = Convert.ToInterface_Array_RelTypeDetails(relationshipTypeList_WS);
                }

                // CreateServiceResult turns the proxy result into the interface ServiceResult. It
                // is logged with the Service failure type, as opposed to the Technical type used
                // in the catch block.
                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // The response is logged from the converted interface values, and only on success,
                // so a failed call leaves no response entry.
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "deletedObjectTypeNameList", "<Array, " + ((deletedObjectTypeNameList == null) ? "null" : "Length=" + deletedObjectTypeNameList.Length.ToString()) + ">",
                        "deletedRelationshipTypeNameList", "<Array, " + ((deletedRelationshipTypeNameList == null) ? "null" : "Length=" + deletedRelationshipTypeNameList.Length.ToString()) + ">",
                        "deletedPackageNameList", "<Array, " + ((deletedPackageNameList == null) ? "null" : "Length=" + deletedPackageNameList.Length.ToString()) + ">",
                        "objectTypeList", "<Array, " + ((objectTypeList == null) ? "null" : "Length=" + objectTypeList.Length.ToString()) + ">",
                        "relationshipTypeList", "<Array, " + ((relationshipTypeList == null) ? "null" : "Length=" + relationshipTypeList.Length.ToString()) + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                // Any exception from conversion, the proxy call or result handling becomes a
                // failed ServiceResult logged as Technical, so the method returns instead of
                // throwing. Outputs already assigned before the exception keep their values; the
                // rest stay null.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends lists of object ids and relationship ids and gets back two id lists reported as
        /// deleted. Both stay null unless the proxy succeeds, and a null input list is logged as
        /// &lt;Array, null&gt; and still sent.
        /// </summary>
        public ServiceResult GuiServiceSyncObjectsAndRelationships(string[] objectIdList, string[] relationshipIdList,
            out string[] deletedObjectIdList, out string[] deletedRelationshipIdList)
        {
            LogMethodHeader("GuiServiceSyncObjectsAndRelationships");
            LogMethodParams(MethodParametersType.Request,
                "objectIdList", "<Array, " + ((objectIdList == null) ? "null" : "Length=" + objectIdList.Length.ToString()) + ">",
                "relationshipIdList", "<Array, " + ((relationshipIdList == null) ? "null" : "Length=" + relationshipIdList.Length.ToString()) + ">");

            ServiceResult serviceResult = null;

            deletedObjectIdList = null;
            deletedRelationshipIdList = null;

            try
            {
                // Only the two id arrays go out. The two deleted-id arrays come back through out
                // and are converted back only after a successful call.
                string[] objectIdList_WS = Convert.ToWS_Array_String(objectIdList);
                string[] relationshipIdList_WS = Convert.ToWS_Array_String(relationshipIdList);
                string[] deletedObjectIdList_WS;
                string[] deletedRelationshipIdList_WS;
                // As in each proxy call in this file, the ticket field is both sent and
                // overwritten, so this call uses the ticket left by the previous call on the same
                // instance.
                Proxy.ServiceResult serviceResult_WS = m_pProxy.GuiServiceSyncObjectsAndRelationships(m_authenticationTicket, objectIdList_WS, relationshipIdList_WS,
                    out deletedObjectIdList_WS, out deletedRelationshipIdList_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    deletedObjectIdList = Convert.ToInterface_Array_String(deletedObjectIdList_WS);
                    deletedRelationshipIdList = Convert.ToInterface_Array_String(deletedRelationshipIdList_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "deletedObjectIdList", "<Array, " + ((deletedObjectIdList == null) ? "null" : "Length=" + deletedObjectIdList.Length.ToString()) + ">",
                        "deletedRelationshipIdList", "<Array, " + ((deletedRelationshipIdList == null) ? "null" : "Length=" + deletedRelationshipIdList.Length.ToString()) + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Passes a name, display name, description and a minValue/maxValue pair to the proxy and
        /// returns the id it assigns. The id is null unless the proxy succeeds. The bounds are not
        /// compared here, so any ordering of them reaches the server as given.
        /// </summary>
        public ServiceResult NumberRangeCreate(string name, string displayName, string description, long minValue, long maxValue,
            out string id)
        {
            LogMethodHeader("NumberRangeCreate");
            // Strings are logged inside brackets. Because C# concatenation treats null as empty, a
            // null name shows as [], the same as an empty one. A minValue of 1 and maxValue of 999
            // log as [1] and [999].
            LogMethodParams(MethodParametersType.Request,
                "name", "[" + name + "]",
                "displayName", "[" + displayName + "]",
                "description", "[" + description + "]",
                "minValue", "[" + minValue.ToString() + "]",
                "maxValue", "[" + maxValue.ToString() + "]");

            ServiceResult serviceResult = null;

            id = null;

            try
            {
                string name_WS = Convert.ToWS_String(name);
                string displayName_WS = Convert.ToWS_String(displayName);
                string description_WS = Convert.ToWS_String(description);
                // The long bounds go through ToWS_Int64 like every other argument, so each
                // parameter has exactly one conversion step before the proxy call.
                long minValue_WS = Convert.ToWS_Int64(minValue);
                long maxValue_WS = Convert.ToWS_Int64(maxValue);
                string id_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeCreate(m_authenticationTicket, name_WS, displayName_WS, description_WS, minValue_WS, maxValue_WS,
                    out id_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    // The id is converted back only here, inside the success branch; a failed
                    // result leaves it null.
                    id = Convert.ToInterface_String(id_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // The new id is the only response value and is logged in brackets, e.g. [abc]
                    // for a returned id abc.
                    LogMethodParams(MethodParametersType.Response,
                        "id", "[" + id + "]");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends one range id to the proxy's NumberRangeDelete. The only things that come back are
        /// the ServiceResult and the refreshed ticket.
        /// </summary>
        public ServiceResult NumberRangeDelete(string id)
        {
            LogMethodHeader("NumberRangeDelete");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeDelete(m_authenticationTicket, id_WS,
                    out m_authenticationTicket);
                // The call returns nothing besides the result and the ticket, so there is nothing
                // to convert on success.
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Called with no name/value pairs, this records a successful response that
                    // carries no values.
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Reads one number range by id into numberRangeInfo. The record stays null unless the
        /// proxy succeeds, and also when the conversion itself yields null.
        /// </summary>
        public ServiceResult NumberRangeGetInfo(string id,
            out NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeGetInfo");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            numberRangeInfo = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                Proxy.NumberRangeInfo numberRangeInfo_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeGetInfo(m_authenticationTicket, id_WS,
                    out numberRangeInfo_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    numberRangeInfo = Convert.ToInterface_NumberRangeInfo(numberRangeInfo_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Records are not logged field by field. The log shows <NumberRangeInfo> when
                    // a record came back and <NumberRangeInfo, null> when it did not.
                    LogMethodParams(MethodParametersType.Response,
                        "numberRangeInfo", "<NumberRangeInfo" + ((numberRangeInfo == null) ? ", null" : "") + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Takes no input besides the ticket and returns the number ranges the proxy lists as an
        /// array. The array is null unless the proxy succeeds.
        /// </summary>
        public ServiceResult NumberRangeGetList(out NumberRangeInfo[] numberRangeList)
        {
            LogMethodHeader("NumberRangeGetList");
            // The request is logged with no parameters because only the ticket is sent; no method
            // in this file writes the ticket to the log.
            LogMethodParams(MethodParametersType.Request);

            ServiceResult serviceResult = null;

            numberRangeList = null;

            try
            {
                Proxy.NumberRangeInfo[] numberRangeList_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeGetList(m_authenticationTicket,
                    out numberRangeList_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    // The whole proxy array is converted in one call; its length is what the
                    // response log reports.
                    numberRangeList = Convert.ToInterface_Array_NumberRangeInfo(numberRangeList_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "numberRangeList", "<Array, " + ((numberRangeList == null) ? "null" : "Length=" + numberRangeList.Length.ToString()) + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends a range id and a blockSize and receives a single long in value. The value is
        /// preset to 0, which is also a possible number, so callers must rely on the ServiceResult
        /// to tell a failed call from a returned 0.
        /// </summary>
        public ServiceResult NumberRangeGetNextValueBlock(string id, int blockSize,
            out long value)
        {
            LogMethodHeader("NumberRangeGetNextValueBlock");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "blockSize", "[" + blockSize.ToString() + "]");

            ServiceResult serviceResult = null;

            // Unlike the reference-type outputs elsewhere, a long cannot be null, so 0 is the
            // preset.
            value = 0;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                // blockSize is an int while the returned value is a long. The block size is not
                // checked here, so zero or negative sizes reach the server as given.
                int blockSize_WS = Convert.ToWS_Int32(blockSize);
                long value_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeGetNextValueBlock(m_authenticationTicket, id_WS, blockSize_WS,
                    out value_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    value = Convert.ToInterface_Int64(value_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Unlike array and record outputs, the number itself is logged; a returned
                    // 1000 appears as [1000].
                    LogMethodParams(MethodParametersType.Response,
                        "value", "[" + value.ToString() + "]");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends several range ids in one call and gets back one long array. previewValues is null
        /// unless the proxy succeeds, and nothing here checks its length against the number of ids.
        /// </summary>
        public ServiceResult NumberRangeGetNextValuePreviews(string[] ids,
            out long[] previewValues)
        {
            LogMethodHeader("NumberRangeGetNextValuePreviews");
            LogMethodParams(MethodParametersType.Request,
                "ids", "<Array, " + ((ids == null) ? "null" : "Length=" + ids.Length.ToString()) + ">");

            ServiceResult serviceResult = null;

            previewValues = null;

            try
            {
                string[] ids_WS = Convert.ToWS_Array_String(ids);
                long[] previewValues_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeGetNextValuePreviews(m_authenticationTicket, ids_WS,
                    out previewValues_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    // The preview array is converted as a whole with ToInterface_Array_Int64, in
                    // the order the proxy returned it.
                    previewValues = Convert.ToInterface_Array_Int64(previewValues_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                        "previewValues", "<Array, " + ((previewValues == null) ? "null" : "Length=" + previewValues.Length.ToString()) + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends one range id to the proxy's NumberRangeReset. Only the ServiceResult and the
        /// refreshed ticket come back.
        /// </summary>
        public ServiceResult NumberRangeReset(string id)
        {
            LogMethodHeader("NumberRangeReset");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeReset(m_authenticationTicket, id_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends a whole NumberRangeInfo record to the proxy's NumberRangeUpdate. A null record is
        /// logged as &lt;NumberRangeInfo, null&gt; and still passed to ToWS_NumberRangeInfo.
        /// </summary>
        public ServiceResult NumberRangeUpdate(NumberRangeInfo numberRangeInfo)
        {
            LogMethodHeader("NumberRangeUpdate");
            LogMethodParams(MethodParametersType.Request,
                "numberRangeInfo", "<NumberRangeInfo" + ((numberRangeInfo == null) ? ", null" : "") + ">");

            ServiceResult serviceResult = null;

            try
            {
                // The record is converted as a whole into the Proxy type; its fields are not
                // logged or inspected here.
                Proxy.NumberRangeInfo numberRangeInfo_WS = Convert.ToWS_NumberRangeInfo(numberRangeInfo);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.NumberRangeUpdate(m_authenticationTicket, numberRangeInfo_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Reads the indexed flag for the given id. The flag is preset to false, so false alone
        /// does not tell a failed call from an unindexed one; check the ServiceResult first.
        /// </summary>
        public ServiceResult ObjAttrDefGetIndexed(string id,
            out bool indexed)
        {
            LogMethodHeader("ObjAttrDefGetIndexed");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            indexed = false;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                bool indexed_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjAttrDefGetIndexed(m_authenticationTicket, id_WS,
                    out indexed_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    // The flag is converted back only inside the success branch; on failure the
                    // false preset is what the caller sees.
                    indexed = Convert.ToInterface_Boolean(indexed_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // The flag is logged through bool.ToString, so it appears as [True] or
                    // [False].
                    LogMethodParams(MethodParametersType.Response,
                        "indexed", "[" + indexed.ToString() + "]");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends an id and a flag to the proxy's ObjAttrDefSetIndexed and returns only the
        /// ServiceResult. A caller that needs the stored value can read it back with
        /// ObjAttrDefGetIndexed.
        /// </summary>
        public ServiceResult ObjAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader("ObjAttrDefSetIndexed");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "indexed", "[" + indexed.ToString() + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                // Even a bool goes through its own conversion helper, ToWS_Boolean, before the
                // call.
                bool indexed_WS = Convert.ToWS_Boolean(indexed);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjAttrDefSetIndexed(m_authenticationTicket, id_WS, indexed_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Passes an object id and an object type id to the proxy's ObjectChangeObjType. Neither id
        /// is checked here, and no data comes back besides the result and the ticket.
        /// </summary>
        public ServiceResult ObjectChangeObjType(string id, string objTypeId)
        {
            LogMethodHeader("ObjectChangeObjType");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "objTypeId", "[" + objTypeId + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                string objTypeId_WS = Convert.ToWS_String(objTypeId);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjectChangeObjType(m_authenticationTicket, id_WS, objTypeId_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Passes a folder id, name, description and type id to the proxy's ObjectCreate and
        /// returns the ObjectInfoEx it gives back. objectInfo is null unless the proxy succeeds.
        /// </summary>
        public ServiceResult ObjectCreate(string folderId, string name, string description, string objTypeId,
            out ObjectInfoEx objectInfo)
        {
            LogMethodHeader("ObjectCreate");
            LogMethodParams(MethodParametersType.Request,
                "folderId", "[" + folderId + "]",
                "name", "[" + name + "]",
                "description", "[" + description + "]",
                "objTypeId", "[" + objTypeId + "]");

            ServiceResult serviceResult = null;

            objectInfo = null;

            try
            {
                // All four inputs are strings converted one at a time; a null string is logged as
                // [] and still passed to ToWS_String.
                string folderId_WS = Convert.ToWS_String(folderId);
                string name_WS = Convert.ToWS_String(name);
                string description_WS = Convert.ToWS_String(description);
                string objTypeId_WS = Convert.ToWS_String(objTypeId);
                Proxy.ObjectInfoEx objectInfo_WS;
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjectCreate(m_authenticationTicket, folderId_WS, name_WS, description_WS, objTypeId_WS,
                    out objectInfo_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                    // The returned record is converted into the interface ObjectInfoEx only here,
                    // on success.
                    objectInfo = Convert.ToInterface_ObjectInfoEx(objectInfo_WS);
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // As with other records, only presence is logged: <ObjectInfoEx> or
                    // <ObjectInfoEx, null>.
                    LogMethodParams(MethodParametersType.Response,
                        "objectInfo", "<ObjectInfoEx" + ((objectInfo == null) ? ", null" : "") + ">");
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Sends an object id and a key string to the proxy's ObjectCreateKey. The key is written
        /// to the request log in brackets like any other string argument.
        /// </summary>
        public ServiceResult ObjectCreateKey(string id, string key)
        {
            LogMethodHeader("ObjectCreateKey");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                string key_WS = Convert.ToWS_String(key);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjectCreateKey(m_authenticationTicket, id_WS, key_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Takes the same id and key arguments as ObjectCreateKey and calls the proxy's
        /// ObjectDeleteKey. Only the result and the refreshed ticket come back.
        /// </summary>
        public ServiceResult ObjectDeleteKey(string id, string key)
        {
            LogMethodHeader("ObjectDeleteKey");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]",
                "key", "[" + key + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                string key_WS = Convert.ToWS_String(key);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjectDeleteKey(m_authenticationTicket, id_WS, key_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }

        /// <summary>
        /// Calls the proxy's ObjectDestroy with one id. As with the other methods without outputs,
        /// a success is logged as a response with no values.
        /// </summary>
        public ServiceResult ObjectDestroy(string id)
        {
            LogMethodHeader("ObjectDestroy");
            LogMethodParams(MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult serviceResult = null;

            try
            {
                string id_WS = Convert.ToWS_String(id);
                Proxy.ServiceResult serviceResult_WS = m_pProxy.ObjectDestroy(m_authenticationTicket, id_WS,
                    out m_authenticationTicket);
                if (serviceResult_WS.Success)
                {
                }

                serviceResult = CreateServiceResult(serviceResult_WS);
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }

                return serviceResult;
            }
            catch (Exception ex)
            {
                // An exception here, including one from the proxy call, ends in a failed
                // ServiceResult and a Technical log entry rather than a thrown exception.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);

                return serviceResult;
            }
        }
    }
}
