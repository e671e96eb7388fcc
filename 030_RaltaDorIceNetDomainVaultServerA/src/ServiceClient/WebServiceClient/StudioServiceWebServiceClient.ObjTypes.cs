/*
 * Each public method wraps one object-type or package operation of the studio service, and all of
 * them follow the same steps. Each logs its name and request arguments, sets its out values to
 * defaults, converts every argument from the interface types to the WS proxy types, and calls the
 * matching m_pProxy method; the proxy's outputs are converted back only when the service reports
 * success. Every proxy call takes the current m_authenticationTicket and writes the ticket it
 * hands back into that same field, so the ticket is state shared by all methods of this class, and
 * each call uses whatever ticket the previous call returned. A result the service reports is
 * wrapped by CreateServiceResult and logged under the Service category. An exception raised inside
 * the try becomes a failed result from CreateServiceResultFailed, logged as Technical, so callers
 * get a ServiceResult rather than that exception.
 */
using System;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using WS = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
    {
        #region Public methods of IStudioService

        /*******************************************************************
        * Method name : ObjTypeCreateAttrDef								*
        *******************************************************************/
        public ServiceResult ObjTypeCreateAttrDef(string id, string attrDefName, string attrDefDisplayName, string attrDefDescription, AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
        {
            // Adds an attribute definition to the object type given by id and returns the new
            // definition's identifier through attrDefId. The header and request arguments are
            // logged before any conversion, so they appear even when a later step throws.
            LogMethodHeader  ("ObjTypeCreateAttrDef");
            // String arguments are logged inside brackets; a null string concatenates as empty, so
            // a null id logs as [] just like an empty one. The storage type enum is logged by its
            // ToString name.
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]", "attrTypeId", "[" + attrTypeId + "]");

            ServiceResult   serviceResult       = null;
            // Out values get their defaults before the try block, so attrDefId is null on every
            // failure path, including when a conversion or the proxy throws.
            attrDefId                               = null;
            try
            {
                // Convert here is not System.Convert, which has no ToWS_ members; these calls map
                // each interface-side value to the form the WS proxy expects, and the storage type
                // is mapped from the interface enum to WS.AttrStorageType.
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_attrDefName         = Convert.ToWS_String( attrDefName);

                string                              web_attrDefDisplayName  = Convert.ToWS_String( attrDefDisplayName);

                string                              web_attrDefDescription  = Convert.ToWS_String( attrDefDescription);

                WS.AttrStorageType                  web_attrDefStorageType  = Convert.ToWS_AttrStorageType( attrDefStorageType);

                string                              web_attrTypeId          = Convert.ToWS_String( attrTypeId);

                // Receives the proxy's out value; it reaches the caller only through the success
                // check below.
                string                              web_attrDefId           = null;
                {
                    // The ticket is passed in and also bound as an out argument, so the ticket the
                    // proxy returns overwrites m_authenticationTicket for all later calls on this
                    // client. The surrounding braces only limit the scope of tmp_serviceResult.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeCreateAttrDef( m_authenticationTicket, web_id , web_attrDefName , web_attrDefDisplayName , web_attrDefDescription , web_attrDefStorageType , web_attrTypeId ,  out web_attrDefId , out  m_authenticationTicket);
                    
                    // The new id is converted only when the service reports success; on a
                    // service-reported failure attrDefId stays null.
                    if (tmp_serviceResult.Success == true)
                    {
                        attrDefId                       = Convert.ToInterface_String( web_attrDefId);
                    }

                    // Wraps the proxy's result into the interface ServiceResult that the caller
                    // receives.
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                // Logged under the Service category, which marks a failure reported by the service
                // itself, as opposed to the Technical category used in the catch block.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // Response values are logged only after success, so a failed call leaves no
                    // response entry in the log.
                    LogMethodParams(MethodParametersType.Response, "attrDefId", "[" + attrDefId + "]");
                }
            }
            catch (Exception ex)
            {
                // Any exception from conversion, the proxy call or the result logging replaces
                // whatever result was built so far with a failed one, so the method returns a
                // result instead of throwing.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            // Every path reaches this return with a non-null result: either the wrapped service
            // result or the failed one built in the catch.
            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeDestroy										*
        *******************************************************************/
        public ServiceResult ObjTypeDestroy(string id)
        {
            // Destroys the object type given by id. It has no out values, so only the result and
            // the refreshed ticket come back.
            LogMethodHeader  ("ObjTypeDestroy");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);
                {
                    // Apart from the result, the only output is the ticket, which the proxy writes
                    // straight back into m_authenticationTicket.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeDestroy( m_authenticationTicket, web_id ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // With no response values this logs an empty response entry, which still marks
                    // in the log the point where the call succeeded.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                // The caller sees the same ServiceResult type for thrown and for reported
                // failures; only the log category tells them apart.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetConnectableObjTypes						*
        *******************************************************************/
        public ServiceResult ObjTypeGetConnectableObjTypes(string id, RelDirection relDirection, out RelTypeInfo[] relTypeList)
        {
            // Fetches an array of relation-type infos for the object type id and the direction
            // relDirection, converting each side between interface and proxy types.
            LogMethodHeader  ("ObjTypeGetConnectableObjTypes");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "relDirection", "[" + relDirection.ToString() + "]");

            ServiceResult   serviceResult       = null;
            // relTypeList starts null and stays null unless the service reports success.
            relTypeList                             = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                // The interface direction enum is mapped to WS.RelDirection before the call.
                WS.RelDirection                     web_relDirection        = Convert.ToWS_RelDirection( relDirection);

                WS.RelTypeInfo[]                    web_relTypeList         = null;
                {
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetConnectableObjTypes( m_authenticationTicket, web_id , web_relDirection ,  out web_relTypeList , out  m_authenticationTicket);
                    
                    if (tmp_serviceResult.Success == true)
                    {
                        // The proxy array is converted as a whole; the response log below accepts
                        // a null array, so no null check is made here.
                        relTypeList                       = Convert.ToInterface_Array_RelTypeInfo( web_relTypeList);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // Only the array length is logged, never its entries: three entries log as
                    // <Array, Length=3>, and a null array logs as <Array, null>.
                    LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetDetails									*
        *******************************************************************/
        public ServiceResult ObjTypeGetDetails(string id, bool inherited, out ObjTypeInfo objTypeInfo, out ObjTypeInfo[] supertypesList, out ObjTypeInfo[] subtypesList, out AttrDefInfo[] attrDefList)
        {
            // Returns four results for the object type id in one round trip: its own info, its
            // supertypes, its subtypes and its attribute definitions. The inherited flag is
            // converted and passed on to the service.
            LogMethodHeader  ("ObjTypeGetDetails");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "inherited", "[" + inherited.ToString() + "]");

            ServiceResult   serviceResult       = null;
            // All four outputs start null, so a failure leaves every one of them null together,
            // never a partial mix.
            objTypeInfo                          = null;

            supertypesList                           = null;

            subtypesList                             = null;

            attrDefList                              = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                // Even the bool goes through a conversion call, keeping every argument on the same
                // mapping path.
                bool                                web_inherited           = Convert.ToWS_Boolean( inherited);

                WS.ObjTypeInfo                      web_objTypeInfo         = null;

                WS.ObjTypeInfo[]                    web_supertypesList      = null;

                WS.ObjTypeInfo[]                    web_subtypesList        = null;

                WS.AttrDefInfo[]                    web_attrDefList         = null;
                {
                    // One proxy call fills all four out values and the ticket at once.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetDetails( m_authenticationTicket, web_id , web_inherited ,  out web_objTypeInfo , out  web_supertypesList , out  web_subtypesList , out  web_attrDefList , out  m_authenticationTicket);
                    
                    // The four outputs are converted together and only on success; supertypes and
                    // subtypes use the same array converter.
                    if (tmp_serviceResult.Success == true)
                    {
                        objTypeInfo                       = Convert.ToInterface_ObjTypeInfo( web_objTypeInfo);

                        supertypesList                    = Convert.ToInterface_Array_ObjTypeInfo( web_supertypesList);

                        subtypesList                      = Convert.ToInterface_Array_ObjTypeInfo( web_subtypesList);

                        attrDefList                       = Convert.ToInterface_Array_AttrDefInfo( web_attrDefList);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // Each output is logged by shape only: the single info as <ObjTypeInfo> or
                    // <ObjTypeInfo, null>, and each array by its length, so an empty supertype
                    // array and two subtypes log as <Array, Length=0> and <Array, Length=2>.
                    LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">", "supertypesList", "<Array, " + (supertypesList == null ? "null" : "Length=" + supertypesList.Length.ToString()) + ">", "subtypesList", "<Array, " + (subtypesList == null ? "null" : "Length=" + subtypesList.Length.ToString()) + ">", "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetExtended									*
        *******************************************************************/
        public ServiceResult ObjTypeGetExtended(string id, out bool extended)
        {
            // Reads the extended flag of the object type id.
            LogMethodHeader  ("ObjTypeGetExtended");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]");

            ServiceResult   serviceResult       = null;
            // extended defaults to false, so on failure the caller gets false, the same value as a
            // genuine false answer; only the returned result tells the two cases apart.
            extended                             = false;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                bool                                web_extended            = false;
                {
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetExtended( m_authenticationTicket, web_id ,  out web_extended , out  m_authenticationTicket);
                    
                    if (tmp_serviceResult.Success == true)
                    {
                        // The bool is converted back only on success, leaving the false default in
                        // place otherwise.
                        extended                          = Convert.ToInterface_Boolean( web_extended);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // The flag is logged by value as [True] or [False], the strings bool.ToString
                    // gives.
                    LogMethodParams(MethodParametersType.Response, "extended", "[" + extended.ToString() + "]");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetInfo										*
        *******************************************************************/
        public ServiceResult ObjTypeGetInfo(string id, out ObjTypeInfo objTypeInfo)
        {
            // Looks up a single object type by its id and returns its info.
            LogMethodHeader  ("ObjTypeGetInfo");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]");

            ServiceResult   serviceResult       = null;
            objTypeInfo                          = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                WS.ObjTypeInfo                      web_objTypeInfo         = null;
                {
                    // Besides the ticket there is one out value, so the flow matches
                    // ObjTypeGetInfoByName except for the key sent.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetInfo( m_authenticationTicket, web_id ,  out web_objTypeInfo , out  m_authenticationTicket);
                    
                    if (tmp_serviceResult.Success == true)
                    {
                        objTypeInfo                       = Convert.ToInterface_ObjTypeInfo( web_objTypeInfo);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // The info object itself is not logged, only whether it came back null.
                    LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetInfoByName								*
        *******************************************************************/
        public ServiceResult ObjTypeGetInfoByName(string name, out ObjTypeInfo objTypeInfo)
        {
            // Same lookup as ObjTypeGetInfo, but keyed by name instead of id; the name is
            // converted like any other string argument before it is sent.
            LogMethodHeader  ("ObjTypeGetInfoByName");
            LogMethodParams  (MethodParametersType.Request,	 "name", "[" + name + "]");

            ServiceResult   serviceResult       = null;
            objTypeInfo                          = null;
            try
            {
                string                              web_name                = Convert.ToWS_String( name);

                WS.ObjTypeInfo                      web_objTypeInfo         = null;
                {
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetInfoByName( m_authenticationTicket, web_name ,  out web_objTypeInfo , out  m_authenticationTicket);
                    
                    if (tmp_serviceResult.Success == true)
                    {
                        // If the converted info is null, the response log below records it as
                        // <ObjTypeInfo, null> while the result still reports success.
                        objTypeInfo                       = Convert.ToInterface_ObjTypeInfo( web_objTypeInfo);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeGetRoles									*
        *******************************************************************/
        public ServiceResult ObjTypeGetRoles(string id, RelDirection relDirection, bool inherited, out RelTypeInfo[] relTypeList)
        {
            // Fetches relation-type infos for the object type id by direction and passes the
            // inherited flag along; it differs from ObjTypeGetConnectableObjTypes in the proxy
            // method called and in that extra flag.
            LogMethodHeader  ("ObjTypeGetRoles");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "relDirection", "[" + relDirection.ToString() + "]", "inherited", "[" + inherited.ToString() + "]");

            ServiceResult   serviceResult       = null;
            relTypeList                             = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                WS.RelDirection                     web_relDirection        = Convert.ToWS_RelDirection( relDirection);

                bool                                web_inherited           = Convert.ToWS_Boolean( inherited);

                WS.RelTypeInfo[]                    web_relTypeList         = null;
                {
                    // Arguments go to the proxy in the order ticket, id, direction, inherited,
                    // which the proxy signature fixes.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeGetRoles( m_authenticationTicket, web_id , web_relDirection , web_inherited ,  out web_relTypeList , out  m_authenticationTicket);
                    
                    if (tmp_serviceResult.Success == true)
                    {
                        relTypeList                       = Convert.ToInterface_Array_RelTypeInfo( web_relTypeList);
                    }

                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    // Logged the same way as in ObjTypeGetConnectableObjTypes, by array length
                    // only.
                    LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeMoveAttrDef									*
        *******************************************************************/
        public ServiceResult ObjTypeMoveAttrDef(string attrDefId, string targetObjTypeId)
        {
            // Moves the attribute definition attrDefId to the object type targetObjTypeId. No id
            // of the current owner is sent; the proxy receives only the definition and the target.
            LogMethodHeader  ("ObjTypeMoveAttrDef");
            LogMethodParams  (MethodParametersType.Request,	 "attrDefId", "[" + attrDefId + "]", "targetObjTypeId", "[" + targetObjTypeId + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_attrDefId           = Convert.ToWS_String( attrDefId);

                string                              web_targetObjTypeId     = Convert.ToWS_String( targetObjTypeId);
                {
                    // Both ids travel as converted strings; besides the result, only the ticket
                    // comes back.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeMoveAttrDef( m_authenticationTicket, web_attrDefId , web_targetObjTypeId ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeMoveTo										*
        *******************************************************************/
        public ServiceResult ObjTypeMoveTo(string id, string packageId)
        {
            // Moves the object type id into the package packageId and returns only the result.
            LogMethodHeader  ("ObjTypeMoveTo");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "packageId", "[" + packageId + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_packageId           = Convert.ToWS_String( packageId);
                {
                    // The order id, then packageId, follows the proxy signature; swapping the two
                    // strings would still compile and send a different request.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeMoveTo( m_authenticationTicket, web_id , web_packageId ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeRemoveAttrDef								*
        *******************************************************************/
        public ServiceResult ObjTypeRemoveAttrDef(string id, string attrDefId)
        {
            // Removes the attribute definition attrDefId from the object type id; unlike
            // ObjTypeMoveAttrDef, both the owning type and the definition are sent.
            LogMethodHeader  ("ObjTypeRemoveAttrDef");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_attrDefId           = Convert.ToWS_String( attrDefId);
                {
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeRemoveAttrDef( m_authenticationTicket, web_id , web_attrDefId ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeRemoveSupertype								*
        *******************************************************************/
        public ServiceResult ObjTypeRemoveSupertype(string id, string supertypeId)
        {
            // Removes supertypeId from the supertypes of the object type id.
            LogMethodHeader  ("ObjTypeRemoveSupertype");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "supertypeId", "[" + supertypeId + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_supertypeId         = Convert.ToWS_String( supertypeId);
                {
                    // id is the type being changed and supertypeId the one taken from it; both are
                    // plain strings, so the compiler cannot catch them being swapped.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeRemoveSupertype( m_authenticationTicket, web_id , web_supertypeId ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeSetAttrDefIndices							*
        *******************************************************************/
        public ServiceResult ObjTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            // Sends the attribute definition ids for the object type id as one array, converted as
            // a whole with ToWS_Array_String.
            LogMethodHeader  ("ObjTypeSetAttrDefIndices");
            // The request log guards against a null array and records only its length, so four ids
            // log as <Array, Length=4>; without that check a null attrDefIds would throw here,
            // before the try block, and leave the method as an exception.
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString()) + ">");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string[]                            web_attrDefIds          = Convert.ToWS_Array_String( attrDefIds);
                {
                    // The service receives the whole array in a single call; nothing is sent per
                    // element.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeSetAttrDefIndices( m_authenticationTicket, web_id , web_attrDefIds ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeSetExtended									*
        *******************************************************************/
        public ServiceResult ObjTypeSetExtended(string id, bool extended)
        {
            // Writes the extended flag of the object type id, the value that ObjTypeGetExtended
            // reads.
            LogMethodHeader  ("ObjTypeSetExtended");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "extended", "[" + extended.ToString() + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                bool                                web_extended            = Convert.ToWS_Boolean( extended);
                {
                    // Only the result and the ticket come back; the caller has to call
                    // ObjTypeGetExtended to see the stored flag.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeSetExtended( m_authenticationTicket, web_id , web_extended ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeUpdate										*
        *******************************************************************/
        public ServiceResult ObjTypeUpdate(ObjTypeInfo objTypeInfo)
        {
            // Sends a whole ObjTypeInfo back to the service; the request log records only whether
            // it is null, not its fields.
            LogMethodHeader  ("ObjTypeUpdate");
            LogMethodParams  (MethodParametersType.Request,	 "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");

            ServiceResult   serviceResult       = null;
            try
            {
                // The entire info object is mapped to WS.ObjTypeInfo, the reverse of the
                // ToInterface_ObjTypeInfo conversion the getters use. This conversion sits inside
                // the try, so if it throws the caller gets a failed result instead of the
                // exception.
                WS.ObjTypeInfo                      web_objTypeInfo         = Convert.ToWS_ObjTypeInfo( objTypeInfo);
                {
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeUpdate( m_authenticationTicket, web_objTypeInfo ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : ObjTypeUpdateAttrDef								*
        *******************************************************************/
        public ServiceResult ObjTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, AttrStorageType attrDefStorageType)
        {
            // Rewrites name, display name, description and storage type of the attribute
            // definition attrDefId on the object type id. Unlike ObjTypeCreateAttrDef it sends no
            // attrTypeId and returns no new id.
            LogMethodHeader  ("ObjTypeUpdateAttrDef");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "attrDefId", "[" + attrDefId + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_attrDefId           = Convert.ToWS_String( attrDefId);

                string                              web_attrDefName         = Convert.ToWS_String( attrDefName);

                string                              web_attrDefDisplayName  = Convert.ToWS_String( attrDefDisplayName);

                string                              web_attrDefDescription  = Convert.ToWS_String( attrDefDescription);

                WS.AttrStorageType                  web_attrDefStorageType  = Convert.ToWS_AttrStorageType( attrDefStorageType);
                {
                    // Six converted arguments follow the ticket in the proxy's parameter order;
                    // four of them are strings, so matching this order against the proxy signature
                    // is what keeps them from being swapped unnoticed.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.ObjTypeUpdateAttrDef( m_authenticationTicket, web_id , web_attrDefId , web_attrDefName , web_attrDefDisplayName , web_attrDefDescription , web_attrDefStorageType ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return (serviceResult);
        }

        /*******************************************************************
        * Method name : PackageAddDependency								*
        *******************************************************************/
        public ServiceResult PackageAddDependency(string id, string toPackageId)
        {
            // Adds a dependency from the package id to the package toPackageId, following the same
            // call pattern as the object-type methods.
            LogMethodHeader  ("PackageAddDependency");
            LogMethodParams  (MethodParametersType.Request,	 "id", "[" + id + "]", "toPackageId", "[" + toPackageId + "]");

            ServiceResult   serviceResult       = null;
            try
            {
                string                              web_id                  = Convert.ToWS_String( id);

                string                              web_toPackageId         = Convert.ToWS_String( toPackageId);
                {
                    // The direction of the dependency follows argument order: id first,
                    // toPackageId second.
                    WS.ServiceResult                tmp_serviceResult       = m_pProxy.PackageAddDependency( m_authenticationTicket, web_id , web_toPackageId ,  out m_authenticationTicket);
                    
                    serviceResult                       = CreateServiceResult(tmp_serviceResult);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if(serviceResult.Success ==  true)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            // As in every method here, the caller must inspect Success on the returned result,
            // because no outcome of the service call is signalled by an exception.
            return (serviceResult);
        }

        #endregion
    }
}
