/*
 * Forwards the object and object-type operations of the studio service to a web service proxy,
 * with one public method per operation. Every method follows the same path: log the method header
 * and request parameters, convert the inputs with the Convert.ToWS_* helpers, call the matching
 * m_pProxy method, and convert the outputs back with Convert.ToInterface_* only when the proxy
 * result reports success. The proxy result is then wrapped by CreateServiceResult and logged. The
 * m_authenticationTicket field is shared state: each proxy call is given the current ticket and
 * writes the returned ticket back into the same field, so the next call sends whatever the
 * previous one received. An exception raised inside the try block becomes a failed result through
 * CreateServiceResultFailed instead of reaching the caller.
 */
using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Sdk.LongLog;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioServiceImpl, RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.IStudioService
    {
        #region - [Public Functions] -

        #region - [Object group] -

        #region [ObjectExportDataXml]

        /// <summary>
        /// Fetches the XML export of the object with the given id as raw bytes. On success,
        /// xmlContent holds whatever Convert.ToInterface_Array_Byte makes of the proxy array. After
        /// a failure reported by the service, or after an exception, it stays null and the returned
        /// result carries the outcome.
        /// </summary>
        public Interface.ServiceResult ObjectExportDataXml(string id, out byte[] xmlContent)
        {
            // The name passed to LogMethodHeader. Each method declares its own constant, so its
            // log entries can be matched to it.
            const string c_method = "ObjectExportDataXml";

            // Header and request logging run before the try block, so anything they throw is not
            // turned into a failed ServiceResult. The id is logged in brackets: A1 logs as [A1],
            // and a null id logs as [] because concatenating null with a string gives the empty
            // string.
            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            // C# requires every out parameter to be assigned before the method returns. Setting it
            // here, ahead of the try, means the caller sees null on every path that skips the
            // success branch, the catch included.
            xmlContent = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                Byte[] wsXmlContent = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectExportDataXml(m_authenticationTicket, wsId, out wsXmlContent, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Converted only when the service reports success. On a reported failure, the
                    // out value keeps the null set above, whatever the proxy wrote into
                    // wsXmlContent.
                    xmlContent = Convert.ToInterface_Array_Byte(wsXmlContent);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                // FailedServiceResultType.Service marks this as an outcome reported by the web
                // service. The catch below uses the Technical type instead, for exceptions from
                // input conversion, the proxy call or result creation.
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // Only the size is logged, never the bytes. A 2048-byte export logs as <Array,
                // Length=2048>, and a successful call that returns a null array logs as <Array,
                // null>.
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length) + ">");
            }
            catch (Exception e)
            {
                // Any exception thrown in the try, from input conversion through result logging,
                // ends here. It becomes a failed result that is returned to the caller instead of
                // being rethrown.
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectExportDataXml]

        #region [ObjectGetDetails]

        /// <summary>
        /// Reads the detail record of one object by id. objectDetail is filled only when the proxy
        /// result reports success; otherwise it stays null.
        /// </summary>
        public Interface.ServiceResult ObjectGetDetails(string id, out Interface.ObjectDetail objectDetail)
        {
            const string c_method = "ObjectGetDetails";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            objectDetail = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                Proxy.ObjectDetail wsObjectDetail = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetDetails(m_authenticationTicket, wsId, out wsObjectDetail, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Maps the proxy ObjectDetail type to the interface ObjectDetail type. Both
                    // namespaces are imported by the usings above and both have a type of this
                    // name, so the Proxy and Interface prefixes decide which one is meant.
                    objectDetail = Convert.ToInterface_ObjectDetail(wsObjectDetail);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The response log gives only the type. A null detail after a successful call logs
                // as <ObjectDetail, null>; otherwise the entry reads <ObjectDetail>.
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "objectDetail", "<ObjectDetail" + (objectDetail == null ? ", null" : "") + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetDetails]

        #region [ObjectGetInfo]

        /// <summary>
        /// Looks up an object by id and returns its ObjectInfoEx. ObjectGetInfoByKey below does the
        /// same lookup by key and converts its result with the same helper.
        /// </summary>
        public Interface.ServiceResult ObjectGetInfo(string id, out Interface.ObjectInfoEx objectInfo)
        {
            const string c_method = "ObjectGetInfo";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            objectInfo = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                Proxy.ObjectInfoEx wsObjectInfo = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetInfo(m_authenticationTicket, wsId, out wsObjectInfo, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Uses the same Convert.ToInterface_ObjectInfoEx mapping as
                    // ObjectGetInfoByKey, so both lookups return the same interface type to
                    // callers.
                    objectInfo = Convert.ToInterface_ObjectInfoEx(wsObjectInfo);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetInfo]

        #region [ObjectGetInfoByKey]

        /// <summary>
        /// Resolves an object by key instead of id. The input is logged under the name key, not id,
        /// so log entries show which kind of lookup was made.
        /// </summary>
        public Interface.ServiceResult ObjectGetInfoByKey(string key, out Interface.ObjectInfoEx objectInfo)
        {
            const string c_method = "ObjectGetInfoByKey";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "key", "[" + key + "]");

            Interface.ServiceResult retVal = null;
            objectInfo = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsKey = Convert.ToWS_String(key);
                // Output
                Proxy.ObjectInfoEx wsObjectInfo = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetInfoByKey(m_authenticationTicket, wsKey, out wsObjectInfo, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    objectInfo = Convert.ToInterface_ObjectInfoEx(wsObjectInfo);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetInfoByKey]

        #region [ObjectGetKeyList]

        /// <summary>
        /// Returns the key strings the service reports for the object id. keyList stays null unless
        /// the service reports success.
        /// </summary>
        public Interface.ServiceResult ObjectGetKeyList(string id, out string[] keyList)
        {
            const string c_method = "ObjectGetKeyList";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            keyList = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                String[] wsKeyList = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetKeyList(m_authenticationTicket, wsId, out wsKeyList, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // The proxy string array is converted by Convert.ToInterface_Array_String
                    // before it reaches the caller.
                    keyList = Convert.ToInterface_Array_String(wsKeyList);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // A successful call returning three keys logs <Array, Length=3>; the key values
                // themselves are not written.
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length) + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetKeyList]

        #region [ObjectGetLock]

        /// <summary>
        /// Reads the lock state of an object through three separate out values. lockedBy and
        /// lockedOn are passed through as strings; lockedOn is not parsed into a date here.
        /// </summary>
        public Interface.ServiceResult ObjectGetLock(string id, out bool isLocked, out string lockedBy, out string lockedOn)
        {
            const string c_method = "ObjectGetLock";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            // All three outputs get neutral defaults first (not locked, no holder, no time). That
            // is what the caller sees after a reported failure or an exception.
            isLocked = false;
            lockedBy = null;
            lockedOn = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                Boolean wsIsLocked = false;
                // These receive the proxy's string outputs. They start as null, so a proxy that
                // leaves them unset still hands the converters a defined value.
                string wsLockedBy = null;
                string wsLockedOn = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetLock(m_authenticationTicket, wsId, out wsIsLocked, out wsLockedBy, out wsLockedOn, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Each value is converted on its own. On success the caller gets all three
                    // together; on failure, none of them change from the defaults.
                    isLocked = Convert.ToInterface_Boolean(wsIsLocked);
                    lockedBy = Convert.ToInterface_String(wsLockedBy);
                    lockedOn = Convert.ToInterface_String(wsLockedOn);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The flag is printed with ToString, so a locked object logs isLocked as [True]. A
                // null lockedBy or lockedOn prints as [].
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "isLocked", "[" + isLocked.ToString() + "]", "lockedBy", "[" + lockedBy + "]", "lockedOn", "[" + lockedOn + "]");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetLock]

        #region [ObjectGetRelationships]

        /// <summary>
        /// Fetches the relationships of one object, filtered by a relationship type id and a
        /// direction. The result array is null unless the service reports success.
        /// </summary>
        public Interface.ServiceResult ObjectGetRelationships(string id, string relTypeId, Interface.RelDirection relDirection, out Interface.RelationshipInfo[] relationshipInfoList)
        {
            const string c_method = "ObjectGetRelationships";

            LogMethodHeader(c_method);
            // relDirection is logged by its enum member name through ToString, together with the
            // bracketed id and type id.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]");

            Interface.ServiceResult retVal = null;
            relationshipInfoList = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                string wsRelTypeId = Convert.ToWS_String(relTypeId);
                // The proxy has its own RelDirection type, so the interface value is mapped
                // through Convert.ToWS_RelDirection instead of being passed through.
                Proxy.RelDirection wsRelDirection = Convert.ToWS_RelDirection(relDirection);
                // Output
                Proxy.RelationshipInfo[] wsObjectIdList = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetRelationships(m_authenticationTicket, wsId, wsRelTypeId, wsRelDirection,
                                                            out wsObjectIdList, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Despite its name, wsObjectIdList holds proxy RelationshipInfo entries. They
                    // are converted into an Interface.RelationshipInfo array.
                    relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(wsObjectIdList);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "relationshipInfoList", "<Array, " + (relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length) + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetRelationships]

        #region [ObjectGetTableAttrValues]

        /// <summary>
        /// Reads the table-valued attributes of an object as rows of TableAttrValueRowInfo.
        /// ObjectSetTableAttrValues below sends the same row type back to the service.
        /// </summary>
        public Interface.ServiceResult ObjectGetTableAttrValues(string id, out Interface.TableAttrValueRowInfo[] tableAttrValues)
        {
            const string c_method = "ObjectGetTableAttrValues";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;
            tableAttrValues = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Output
                Proxy.TableAttrValueRowInfo[] wsTableAttrValues = null;

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectGetTableAttrValues(m_authenticationTicket, wsId, out wsTableAttrValues, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // Rows are converted with Convert.ToInterface_Array_TableAttrValueRowInfo only
                    // after a reported success; otherwise the caller gets null.
                    tableAttrValues = Convert.ToInterface_Array_TableAttrValueRowInfo(wsTableAttrValues);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length) + ">");
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectGetTableAttrValues]


        #region [ObjectLock]

        /// <summary>
        /// Asks the service to lock the object id. The only output is the ServiceResult.
        /// ObjectGetLock reads lock state and ObjectUnLock is the matching release call.
        /// </summary>
        public Interface.ServiceResult ObjectLock(string id)
        {
            const string c_method = "ObjectLock";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectLock(m_authenticationTicket, wsId, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // Nothing is returned, so on success the response entry is logged with no
                // parameters and only records that the call got through.
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectLock]

        #region [ObjectMoveTo]

        /// <summary>
        /// Moves the object id into the folder folderId. Both strings go through the same
        /// conversion and are passed to the proxy in the order id, folderId, so swapping the
        /// arguments sends a different request.
        /// </summary>
        public Interface.ServiceResult ObjectMoveTo(string id, string folderId)
        {
            const string c_method = "ObjectMoveTo";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "folderId", "[" + folderId + "]");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // The folder id goes through the same string conversion as the object id before
                // the call.
                string wsFolderId = Convert.ToWS_String(folderId);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectMoveTo(m_authenticationTicket, wsId, wsFolderId, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectMoveTo]

        #region [ObjectOrderRelationships]

        /// <summary>
        /// Sends an ordering for an object's relationships of one type and direction.
        /// orderesRelationshipIds is passed as a whole array after conversion. Nothing here
        /// compares it with what ObjectGetRelationships returns.
        /// </summary>
        public Interface.ServiceResult ObjectOrderRelationships(string id, string relTypeId, Interface.RelDirection relDirection, String[] orderesRelationshipIds)
        {
            const string c_method = "ObjectOrderRelationships";

            LogMethodHeader(c_method);
            // The id array is logged by length only; four ids appear as <Array, Length=4>, and a
            // null array as <Array, null>.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]", "orderesRelationshipIds", "<Array, " + (orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length) + ">");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                string wsRelTypeId = Convert.ToWS_String(relTypeId);
                Proxy.RelDirection wsRelDirection = Convert.ToWS_RelDirection(relDirection);
                // The converted array is what reaches the proxy, after the id, type id and
                // direction conversions above.
                string[] wsOrderedIdList = Convert.ToWS_Array_String(orderesRelationshipIds);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectOrderRelationships(m_authenticationTicket, wsId, wsRelTypeId, wsRelDirection, 
                                                        wsOrderedIdList, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectOrderRelationships]

        #region [ObjectSetAttrValues]

        /// <summary>
        /// Writes attribute values for one object. The whole AttrValueInfo array is converted
        /// before the proxy call, so an exception during conversion stops the method before the
        /// service is contacted and comes back as a Technical failure.
        /// </summary>
        public Interface.ServiceResult ObjectSetAttrValues(string id, Interface.AttrValueInfo[] attrValueList)
        {
            const string c_method = "ObjectSetAttrValues";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length) + ">");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // Convert.ToWS_Array_AttrValueInfo turns the interface entries into the proxy's
                // AttrValueInfo array.
                Proxy.AttrValueInfo[] wsAttrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectSetAttrValues(m_authenticationTicket, wsId, wsAttrValueList, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectSetAttrValues]

        #region [ObjectSetTableAttrValues]

        /// <summary>
        /// Writes table-valued attribute rows for one object, using the same row type that
        /// ObjectGetTableAttrValues returns.
        /// </summary>
        public Interface.ServiceResult ObjectSetTableAttrValues(string id, Interface.TableAttrValueRowInfo[] tableAttrValues)
        {
            const string c_method = "ObjectSetTableAttrValues";

            LogMethodHeader(c_method);
            // A null row array logs as <Array, null> and is still passed to
            // Convert.ToWS_Array_TableAttrValueRowInfo. Whatever that converter does with null
            // decides what the proxy receives.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length) + ">");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                Proxy.TableAttrValueRowInfo[] wsTableAttrValues = Convert.ToWS_Array_TableAttrValueRowInfo(tableAttrValues);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectSetTableAttrValues(m_authenticationTicket, wsId, wsTableAttrValues, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectSetTableAttrValues]

        #region [ObjectUnLock]

        /// <summary>
        /// Releases a lock on the object id. It has the same shape as ObjectLock; only the proxy
        /// method called differs.
        /// </summary>
        public Interface.ServiceResult ObjectUnLock(string id)
        {
            const string c_method = "ObjectUnLock";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectUnLock(m_authenticationTicket, wsId, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectUnLock]

        #region [ObjectUpdate]

        /// <summary>
        /// Sends a full ObjectInfoEx to the service. Unlike the other object methods, it takes no
        /// separate id argument, so the object to update is identified only by what objectInfo
        /// contains.
        /// </summary>
        public Interface.ServiceResult ObjectUpdate(Interface.ObjectInfoEx objectInfo)
        {
            const string c_method = "ObjectUpdate";

            LogMethodHeader(c_method);
            // The object itself is not written to the log; the entry shows only whether it was
            // null: <ObjectInfoEx, null> or <ObjectInfoEx>.
            LogMethodParams(MethodParametersType.Request, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                Proxy.ObjectInfoEx wsObjectInfo =Convert.ToWS_ObjectInfoEx(objectInfo);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjectUpdate(m_authenticationTicket, wsObjectInfo, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjectUpdate]

        #endregion - [Object group] -

        #region - [ObjType group] -

        #region [ObjTypeAddSupertype]

        /// <summary>
        /// Adds supertypeId as a supertype of the object type id. Both arguments are plain strings,
        /// so swapping them would compile but send a different request.
        /// </summary>
        public Interface.ServiceResult ObjTypeAddSupertype(string id, string supertypeId)
        {
            const string c_method = "ObjTypeAddSupertype";

            LogMethodHeader(c_method);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "supertypeId", "[" + supertypeId + "]");

            Interface.ServiceResult retVal = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsId = Convert.ToWS_String(id);
                // The supertype id goes through the same string conversion as the type id.
                string wsSupertypeId = Convert.ToWS_String(supertypeId);

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjTypeAddSupertype(m_authenticationTicket, wsId, wsSupertypeId, out m_authenticationTicket);

                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response);
            }
            catch (Exception e)
            {
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjTypeAddSupertype]

        #region [ObjTypeCreate]

        /// <summary>
        /// Creates an object type from a name, display name, description, the _abstract and bulk
        /// flags and a package id. On success it returns the created ObjTypeInfo; otherwise
        /// objTypeInfo stays null.
        /// </summary>
        public Interface.ServiceResult ObjTypeCreate(string name, string displayName, string description, bool _abstract,bool bulk, string packageId,out Interface.ObjTypeInfo objTypeInfo)
        {
            const string c_method = "ObjTypeCreate";

            LogMethodHeader(c_method);
            // Both flags are printed with ToString, so _abstract false and bulk true appear as
            // [False] and [True] next to the bracketed strings.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "_abstract", "[" + _abstract.ToString() + "]", "bulk", "[" + bulk.ToString() + "]", "packageId", "[" + packageId + "]");

            Interface.ServiceResult retVal = null;
            objTypeInfo = null;

            try
            {
                //------------------- Convert call 
                // Input
                string wsName = Convert.ToWS_String(name);
                string wsDisplayName = Convert.ToWS_String(displayName);
                string wsDescription = Convert.ToWS_String(description);
                // wsAbstract goes fourth and wsBulk fifth in the proxy call. Both are Boolean, so
                // swapping them would compile and silently send the flags in the wrong places.
                Boolean wsAbstract = Convert.ToWS_Boolean(_abstract);
                Boolean wsBulk = Convert.ToWS_Boolean(bulk);
                // The package id is the last input and is passed sixth, just before the out
                // parameters.
                string wsPackageId = Convert.ToWS_String(packageId);
                // Output
                Proxy.ObjTypeInfo wsObjTypeInfo = null;                

                //------------------- Web service call
                Proxy.ServiceResult result = m_pProxy.ObjTypeCreate(m_authenticationTicket, wsName, wsDisplayName, wsDescription, wsAbstract,wsBulk,wsPackageId, 
                                                                out wsObjTypeInfo, out m_authenticationTicket);

                //------------------- Convert back
                // Output
                if (result.Success)
                {
                    // The created type is converted to Interface.ObjTypeInfo only after a reported
                    // success.
                    objTypeInfo = Convert.ToInterface_ObjTypeInfo(wsObjTypeInfo);
                }
                // Create backed service result
                retVal = CreateServiceResult(result);
                LogServiceResult(retVal, FailedServiceResultType.Service);

                // The response log shows only whether a type came back: <ObjTypeInfo> normally, or
                // <ObjTypeInfo, null> if the service succeeded without returning one.
                if (retVal.Success)
                    LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
            }
            catch (Exception e)
            {
                // As in the other methods, exceptions from any of the six input conversions, the
                // proxy call or the result handling become a Technical failure here.
                retVal = CreateServiceResultFailed(e);
                LogServiceResult(retVal, FailedServiceResultType.Technical);
            }

            return retVal;
        }
        #endregion [ObjTypeCreate]

        #endregion - [ObjType group] -

        #endregion - [Public Functions] -

    }
}
