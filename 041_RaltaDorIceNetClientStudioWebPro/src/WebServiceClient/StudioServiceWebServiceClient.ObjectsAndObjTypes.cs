/*
 * Wraps the Studio web-service proxy calls that read and change objects and object types,
 * converting interface-side arguments into the proxy's StudioWS types and converting replies back.
 * Every public method follows the same path: log a header and the request arguments, reset its out
 * arguments, convert inputs through Convert, call m_pProxy with the current authentication ticket,
 * convert outputs only when the service reports success, then build and log a ServiceResult. The
 * ticket in m_authenticationTicket is shared state: each call sends it and receives the
 * replacement through the proxy's last out argument, written straight back into the same field. So
 * each call uses whatever ticket the previous call on this instance left there. Exceptions raised
 * inside the try blocks are returned as a failed ServiceResult logged as a technical failure
 * instead of reaching the caller.
 */
using System;
using System.Net;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

using StudioWS = RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
    {
        // ObjectGetRelationships
        public ServiceResult ObjectGetRelationships(string id, string relTypeId, RelDirection relDirection, out RelationshipInfo[] relationshipInfoList)
        {
            // Reads the relationships of object id for relTypeId in relDirection. Request values
            // are logged inside brackets, so id "A1" logs as "[A1]", and a null id logs as "[]"
            // because concatenating null in C# yields an empty string.
            LogMethodHeader("ObjectGetRelationships");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "relTypeId", "[" + relTypeId + "]",
                "relDirection", "[" + relDirection.ToString() + "]");

            // Outputs are assigned before the try so that every return path, including the one
            // through the catch block, leaves them defined, as C# requires for out arguments.
            ServiceResult pResult = null;
            relationshipInfoList = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                String sRelTypeId = Convert.ToWS_String(relTypeId);
                // The interface RelDirection and StudioWS.RelDirection are separate types, so the
                // enum goes through Convert rather than being passed directly.
                StudioWS.RelDirection sRelDirection = Convert.ToWS_RelDirection(relDirection);
                
                StudioWS.RelationshipInfo[] sRelationshipInfoList = null;

                // The current ticket goes in and the proxy's returned ticket is written back into
                // m_authenticationTicket, so the next call on this instance sends the new one.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectGetRelationships(m_authenticationTicket, sId, sRelTypeId, sRelDirection, out sRelationshipInfoList, out m_authenticationTicket);
                // The reply array is converted only on a successful service result; otherwise
                // relationshipInfoList keeps the null set above.
                if (sResult.Success)
                {
                    relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(sRelationshipInfoList);
                }

                // A failure reported by the service itself is logged with type Service, which
                // separates it from the Technical type used for exceptions below.
                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                // Only the element count is logged, not the contents: five relationships log as
                // "<Array, Length=5>" and a null array as "<Array, null>".
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response,
                        "relationshipInfoList", "<Array, " + (relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length) + ">");
                }
            }
            catch (Exception e)
            {
                // Any exception thrown by a conversion, the proxy call or the logging inside the
                // try ends up here and is turned into a failed result, so the method returns a
                // ServiceResult instead of throwing.
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectGetTableAttrValues
        public ServiceResult ObjectGetTableAttrValues(string id, out TableAttrValueRowInfo[] tableAttrValues)
        {
            // Reads the table attribute rows of one object, following the same reset, call,
            // convert-on-success and log sequence as ObjectGetRelationships.
            LogMethodHeader("ObjectGetTableAttrValues");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;
            tableAttrValues = null;

            try
            {
                String sId = Convert.ToWS_String(id);

                StudioWS.TableAttrValueRowInfo[] sTableAttrValues = null;

                // Same ticket exchange as every other call here: the field is both sent and
                // overwritten by the reply.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectGetTableAttrValues(m_authenticationTicket, sId, out sTableAttrValues, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // The rows are converted from StudioWS.TableAttrValueRowInfo only on success,
                    // so a failed lookup leaves tableAttrValues null.
                    tableAttrValues = Convert.ToInterface_Array_TableAttrValueRowInfo(sTableAttrValues);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response,
                        "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length) + ">");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectLock
        public ServiceResult ObjectLock(string id)
        {
            // Sends a lock request for one object; no data comes back, so the caller learns the
            // outcome only from the returned ServiceResult.
            LogMethodHeader("ObjectLock");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);

                // This class keeps no record of which ids it locked, so matching each ObjectLock
                // with an ObjectUnLock is up to the caller.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectLock(m_authenticationTicket, sId, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // With no reply values, the response log carries only the Response marker.
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectMoveTo
        public ServiceResult ObjectMoveTo(string id, string folderId)
        {
            // Moves object id into folderId; nothing is returned beyond the result.
            LogMethodHeader("ObjectMoveTo");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "folderId", "[" + folderId + "]");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                // Both ids are converted before the proxy is called, so an exception from either
                // conversion skips the call entirely and goes straight to the catch block.
                String sFolderId = Convert.ToWS_String(folderId);

                // The ticket is refreshed from the reply even though the operation itself returns
                // no data.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectMoveTo(m_authenticationTicket, sId, sFolderId, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectOrderRelationships
        public ServiceResult ObjectOrderRelationships(string id, string relTypeId, RelDirection relDirection, string[] orderesRelationshipIds)
        {
            // Sends a list of relationship ids for object id, relTypeId and relDirection; the
            // array is logged only by its length, for example "<Array, Length=3>" for three ids.
            LogMethodHeader("ObjectOrderRelationships");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "relTypeId", "[" + relTypeId + "]",
                "relDirection", "[" + relDirection.ToString() + "]",
                "orderesRelationshipIds", "<Array, " + (orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length) + ">");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                String sRelTypeId = Convert.ToWS_String(relTypeId);
                StudioWS.RelDirection sRelDirection = Convert.ToWS_RelDirection(relDirection);
                // The array is converted along with the scalar arguments, all before the single
                // proxy call.
                String[] sOrderesRelationshipIds = Convert.ToWS_Array_String(orderesRelationshipIds);

                // Four converted arguments go out with the ticket; the reply carries only the
                // result and the new ticket.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectOrderRelationships(m_authenticationTicket, sId, sRelTypeId, sRelDirection, sOrderesRelationshipIds, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectSetAttrValues
        public ServiceResult ObjectSetAttrValues(string id, AttrValueInfo[] attrValueList)
        {
            // Writes attribute values to one object; attrValueList is logged by length only, and a
            // null list logs as "<Array, null>".
            LogMethodHeader("ObjectSetAttrValues");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length) + ">");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                // The array is converted to StudioWS.AttrValueInfo before sending, since the proxy
                // accepts only its own types.
                StudioWS.AttrValueInfo[] sAttrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);

                // No values come back from this write, so the ServiceResult built below is the
                // only outcome the caller sees.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectSetAttrValues(m_authenticationTicket, sId, sAttrValueList, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectSetTableAttrValues
        public ServiceResult ObjectSetTableAttrValues(string id, TableAttrValueRowInfo[] tableAttrValues)
        {
            // Write counterpart of ObjectGetTableAttrValues: the same TableAttrValueRowInfo type
            // goes the other way, through ToWS_Array_TableAttrValueRowInfo instead of the
            // ToInterface conversion.
            LogMethodHeader("ObjectSetTableAttrValues");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length) + ">");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                StudioWS.TableAttrValueRowInfo[] sTableAttrValues = Convert.ToWS_Array_TableAttrValueRowInfo(tableAttrValues);

                // The reply carries only the result and the new ticket, which replaces the field
                // as in the other calls.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectSetTableAttrValues(m_authenticationTicket, sId, sTableAttrValues, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectUnLock
        public ServiceResult ObjectUnLock(string id)
        {
            // Sends the unlock request for one object; like ObjectLock it returns only a
            // ServiceResult.
            LogMethodHeader("ObjectUnLock");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);

                // Uses and replaces the same ticket field as ObjectLock, so a lock and its unlock
                // travel with different tickets when other calls run in between.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectUnLock(m_authenticationTicket, sId, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjectUpdate
        public ServiceResult ObjectUpdate(ObjectInfoEx objectInfo)
        {
            // Sends a whole ObjectInfoEx in one argument; the log shows only whether it was null,
            // as "<ObjectInfoEx>" or "<ObjectInfoEx, null>", never its fields.
            LogMethodHeader("ObjectUpdate");
            LogMethodParams(
                MethodParametersType.Request,
                "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");

            ServiceResult pResult = null;

            try
            {
                // No separate id is passed; the converted object is the only payload besides the
                // ticket.
                StudioWS.ObjectInfoEx sObjectInfo = Convert.ToWS_ObjectInfoEx(objectInfo);

                // A failure here is reported through the returned result only, since the method
                // has no out arguments to reset.
                StudioWS.ServiceResult sResult = m_pProxy.ObjectUpdate(m_authenticationTicket, sObjectInfo, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeAddSupertype
        public ServiceResult ObjTypeAddSupertype(string id, string supertypeId)
        {
            // Adds supertypeId as a supertype of object type id; both ids are logged and converted
            // separately.
            LogMethodHeader("ObjTypeAddSupertype");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "supertypeId", "[" + supertypeId + "]");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                String sSupertypeId = Convert.ToWS_String(supertypeId);

                // The reply holds only the result and the refreshed ticket.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeAddSupertype(m_authenticationTicket, sId, sSupertypeId, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeCreate
        public ServiceResult ObjTypeCreate(string name, string displayName, string description, bool _abstract, bool bulk, string packageId, out ObjTypeInfo objTypeInfo)
        {
            // Creates an object type and returns its info. Booleans are logged through
            // bool.ToString, so _abstract true and bulk false log as "[True]" and "[False]".
            LogMethodHeader("ObjTypeCreate");
            LogMethodParams(
                MethodParametersType.Request,
                "name", "[" + name + "]",
                "displayName", "[" + displayName + "]",
                "description", "[" + description + "]",
                "_abstract", "[" + _abstract.ToString() + "]",
                "bulk", "[" + bulk.ToString() + "]",
                "packageId", "[" + packageId + "]");

            ServiceResult pResult = null;
            // objTypeInfo starts null so a failed or throwing create returns a null output
            // alongside the failed result.
            objTypeInfo = null;

            try
            {
                String sName = Convert.ToWS_String(name);
                String sDisplayName = Convert.ToWS_String(displayName);
                String sDescription = Convert.ToWS_String(description);
                // The two flags go through Convert like every other argument, keeping the
                // conversion pattern uniform even for bool.
                bool sAbstract = Convert.ToWS_Boolean(_abstract);
                bool sBulk = Convert.ToWS_Boolean(bulk);
                String sPackageId = Convert.ToWS_String(packageId);

                StudioWS.ObjTypeInfo sObjTypeInfo = null;

                // All six converted inputs plus the ticket go in one call; the new type comes back
                // in sObjTypeInfo.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeCreate(m_authenticationTicket, sName, sDisplayName, sDescription, sAbstract, sBulk, sPackageId, out sObjTypeInfo, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // Converted back to the interface ObjTypeInfo only on success.
                    objTypeInfo = Convert.ToInterface_ObjTypeInfo(sObjTypeInfo);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // The created type is logged only as present or null, not by its contents.
                    LogMethodParams(
                        MethodParametersType.Response,
                        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeCreateAttrDef
        public ServiceResult ObjTypeCreateAttrDef(string id, string attrDefName, string attrDefDisplayName, string attrDefDescription, AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
        {
            // Adds an attribute definition to object type id and returns the new definition's id.
            // The storage type is logged through enum ToString, which prints the member name
            // inside brackets.
            LogMethodHeader("ObjTypeCreateAttrDef");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "attrDefName", "[" + attrDefName + "]",
                "attrDefDisplayName", "[" + attrDefDisplayName + "]",
                "attrDefDescription", "[" + attrDefDescription + "]",
                "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]",
                "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult pResult = null;
            // attrDefId is null unless the service succeeds, so a null id together with a failed
            // result marks a create that did not happen.
            attrDefId = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                String sAttrDefName = Convert.ToWS_String(attrDefName);
                String sAttrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                String sAttrDefDescription = Convert.ToWS_String(attrDefDescription);
                // The storage type enum is mapped to its StudioWS counterpart, like RelDirection
                // in the relationship methods.
                StudioWS.AttrStorageType sAttrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
                String sAttrTypeId = Convert.ToWS_String(attrTypeId);

                String sAttrDefId = null;

                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeCreateAttrDef(m_authenticationTicket, sId, sAttrDefName, sAttrDefDisplayName, sAttrDefDescription, sAttrDefStorageType, sAttrTypeId, out sAttrDefId, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // The returned id string passes through ToInterface_String rather than being
                    // assigned directly, keeping every reply value on the same conversion path.
                    attrDefId = Convert.ToInterface_String(sAttrDefId);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // Unlike arrays and objects, the new id is logged in full inside brackets.
                    LogMethodParams(
                        MethodParametersType.Response,
                        "attrDefId", "[" + attrDefId + "]");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeDestroy
        public ServiceResult ObjTypeDestroy(string id)
        {
            // Removes object type id; only the result and the refreshed ticket come back.
            LogMethodHeader("ObjTypeDestroy");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;

            try
            {
                String sId = Convert.ToWS_String(id);

                // The ticket is exchanged here exactly as in the read calls.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeDestroy(m_authenticationTicket, sId, out m_authenticationTicket);
                if (sResult.Success)
                {
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response
                    );
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }
        
        // ObjTypeGetConnectableObjTypes
        public ServiceResult ObjTypeGetConnectableObjTypes(string id, RelDirection relDirection, out RelTypeInfo[] relTypeList)
        {
            // Lists relationship types reachable from object type id in relDirection; the reply is
            // a RelTypeInfo array.
            LogMethodHeader("ObjTypeGetConnectableObjTypes");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "relDirection", "[" + relDirection.ToString() + "]");

            ServiceResult pResult = null;
            relTypeList = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                StudioWS.RelDirection sRelDirection = Convert.ToWS_RelDirection(relDirection);
                
                StudioWS.RelTypeInfo[] sRelTypeList = null;

                // The array comes back through sRelTypeList and replaces relTypeList only when the
                // service reports success.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeGetConnectableObjTypes(m_authenticationTicket, sId, sRelDirection, out sRelTypeList, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // On failure relTypeList stays null, and no response line is logged because
                    // the check below fails too.
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(sRelTypeList);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    LogMethodParams(
                        MethodParametersType.Response,
                        "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length) + ">");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeGetDetails
        public ServiceResult ObjTypeGetDetails(string id, bool inherited, out ObjTypeInfo objTypeInfo, out ObjTypeInfo[] supertypesList, out ObjTypeInfo[] subtypesList, out AttrDefInfo[] attrDefList)
        {
            // Fetches an object type's info together with its supertypes, subtypes and attribute
            // definitions in one call; inherited is passed through to the service.
            LogMethodHeader("ObjTypeGetDetails");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]",
                "inherited", "[" + inherited.ToString() + "]");

            ServiceResult pResult = null;
            // All four outputs are reset up front so none carries a stale value on a failed or
            // throwing call.
            objTypeInfo = null;
            supertypesList = null;
            subtypesList = null;
            attrDefList = null;

            try
            {
                String sId = Convert.ToWS_String(id);
                bool sInherited = Convert.ToWS_Boolean(inherited);

                StudioWS.ObjTypeInfo sObjTypeInfo = null;
                StudioWS.ObjTypeInfo[] sSupertypesList = null;
                StudioWS.ObjTypeInfo[] sSubtypesList = null;
                StudioWS.AttrDefInfo[] sAttrDefList = null;

                // One round trip fills four reply values plus the new ticket.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeGetDetails(m_authenticationTicket, sId, sInherited, out sObjTypeInfo, out sSupertypesList, out sSubtypesList, out sAttrDefList, out m_authenticationTicket);
                // Outputs are assigned one after another; if a later conversion throws, the
                // earlier outputs stay assigned while the catch returns a failed result, so the
                // returned result, not the nullness of the outputs, tells whether the call
                // succeeded.
                if (sResult.Success)
                {
                    objTypeInfo = Convert.ToInterface_ObjTypeInfo(sObjTypeInfo);
                    supertypesList = Convert.ToInterface_Array_ObjTypeInfo(sSupertypesList);
                    subtypesList = Convert.ToInterface_Array_ObjTypeInfo(sSubtypesList);
                    attrDefList = Convert.ToInterface_Array_AttrDefInfo(sAttrDefList);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // Each output is logged as present, null or a length, for example "<Array,
                    // Length=2>" for two supertypes.
                    LogMethodParams(
                        MethodParametersType.Response,
                        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">",
                        "supertypesList", "<Array, " + (supertypesList == null ? "null" : "Length=" + supertypesList.Length)+ ">",
                        "subtypesList", "<Array, " + (subtypesList == null ? "null" : "Length=" + subtypesList.Length) + ">",
                        "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length) + ">");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeGetExtended
        public ServiceResult ObjTypeGetExtended(string id, out bool extended)
        {
            // Asks whether object type id is extended and returns the answer in a bool out
            // argument.
            LogMethodHeader("ObjTypeGetExtended");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;
            // extended defaults to false, so any failure yields false, the same value as a genuine
            // "not extended" answer; callers must check the result to tell them apart.
            extended = false;

            try
            {
                String sId = Convert.ToWS_String(id);

                bool sExtended = false;

                // sExtended starts false and is only read after a successful reply.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeGetExtended(m_authenticationTicket, sId, out sExtended, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // The flag is copied through ToInterface_Boolean only on success.
                    extended = Convert.ToInterface_Boolean(sExtended);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // The reply flag is logged as "[True]" or "[False]".
                    LogMethodParams(
                        MethodParametersType.Response,
                        "extended", "[" + extended.ToString() + "]");
                }
            }
            catch (Exception e)
            {
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }

        // ObjTypeGetInfo
        public ServiceResult ObjTypeGetInfo(string id, out ObjTypeInfo objTypeInfo)
        {
            // Reads the info of one object type, with the same output handling as ObjTypeCreate
            // but without creating anything.
            LogMethodHeader("ObjTypeGetInfo");
            LogMethodParams(
                MethodParametersType.Request,
                "id", "[" + id + "]");

            ServiceResult pResult = null;
            // objTypeInfo is null on every failure path, including exceptions.
            objTypeInfo = null;

            try
            {
                String sId = Convert.ToWS_String(id);

                StudioWS.ObjTypeInfo sObjTypeInfo = null;

                // The ticket is sent and replaced in the same call that returns the type info.
                StudioWS.ServiceResult sResult = m_pProxy.ObjTypeGetInfo(m_authenticationTicket, sId, out sObjTypeInfo, out m_authenticationTicket);
                if (sResult.Success)
                {
                    // Converted to the interface type only when the service reports success.
                    objTypeInfo = Convert.ToInterface_ObjTypeInfo(sObjTypeInfo);
                }

                pResult = CreateServiceResult(sResult);
                LogServiceResult(pResult, FailedServiceResultType.Service);
                if (pResult.Success)
                {
                    // Logged only as present or null, matching the other single-object replies.
                    LogMethodParams(
                        MethodParametersType.Response,
                        "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception e)
            {
                // As elsewhere, the exception becomes a failed ServiceResult logged as Technical,
                // and objTypeInfo keeps its earlier null.
                pResult = CreateServiceResultFailed(e);
                LogServiceResult(pResult, FailedServiceResultType.Technical);
            }

            return pResult;
        }
    }
}
