 /*
  * Forwards object-type and package operations to the web service proxy m_pProxy, translating each
  * argument into the proxy's StudioWebService types with the Convert helpers and translating
  * replies back into interface types. Every call sends m_authenticationTicket and receives its
  * replacement into the same field, so all methods share one ticket and each call uses whatever
  * the previous reply handed back. Each method logs a header and its request arguments, then the
  * service result, and logs response values only on success. Failures come back as a ServiceResult
  * rather than as an exception. Results reported by the service are logged as Service failures,
  * while any exception caught during conversion, the proxy call or result creation becomes a
  * failed result logged as Technical.
  */
 using System;
 using System.Net;
 using ICSharpCode.SharpZipLib.Zip;
 using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

 namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
 {
     public partial class StudioServiceWebServiceClient : IStudioServiceImpl, IStudioService
     {
         #region Methods

         /// <summary>
         /// Looks up an object type by name. objTypeInfo is filled from the reply only when the
         /// service reports success, so callers see null when the lookup fails or throws. The
         /// returned ServiceResult, not the out value, tells which of these cases happened.
         /// </summary>
         public ServiceResult ObjTypeGetInfoByName(
             string name
             ,out ObjTypeInfo objTypeInfo
             )
         {
             // Header and request logging sit before the try block, so an exception thrown by the
             // logger here is not turned into a failed ServiceResult and reaches the caller
             // directly.
             LogMethodHeader("ObjTypeGetInfoByName");
             // Strings are logged inside square brackets, and String.Format renders a null
             // argument as empty text, so both a null name and an empty name appear as [].
             LogMethodParams(
                 MethodParametersType.Request
                 ,"name", string.Format("[{0}]", name)
                );

             ServiceResult serviceResult = null;
             // The out parameter must be assigned on every path; setting it here yields null for
             // the service-failure and exception paths without repeating the assignment in each.
             objTypeInfo = null;
            
             try
             {
                 string ws_name = Convert.ToWS_String(name);
                 StudioWebService.ObjTypeInfo ws_objTypeInfo;

                 // The current ticket is passed in, and the reply's ticket is written straight
                 // back into m_authenticationTicket through the out argument, which keeps the
                 // stored ticket in step with the service between calls.
                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeGetInfoByName(
                     m_authenticationTicket
                     ,ws_name
                     ,out ws_objTypeInfo
                     ,out m_authenticationTicket
                     );

                 // Conversion is gated on the proxy's own Success flag, so a failed reply's out
                 // value is never passed to the converter.
                 if (ws_serviceResult.Success)
                 {
                     objTypeInfo = Convert.ToInterface_ObjTypeInfo(ws_objTypeInfo);
                 }

                 // CreateServiceResult maps the proxy result to the interface ServiceResult; its
                 // Success flag, not the proxy's, decides whether the response is logged below.
                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     // Only the presence of the object is logged, never its fields: a found type
                     // logs <ObjTypeInfo> and a missing one logs <ObjTypeInfo, null>.
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"objTypeInfo", string.Format("<ObjTypeInfo{0}>", objTypeInfo == null ?", null" :string.Empty)
                     );
                 }
             }
             catch (Exception ex)
             {
                 // Any exception from conversion, the proxy call, result creation or the response
                 // log lands here and becomes a failed result instead of propagating. The out
                 // value keeps the null set above unless its conversion assignment had already
                 // completed.
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Requests the role list for object type id, passing the direction and inherited flag
         /// through to the service. relTypeList stays null unless the service reports success.
         /// </summary>
         public ServiceResult ObjTypeGetRoles(
              string id
             ,RelDirection relDirection
             ,bool inherited
             ,out RelTypeInfo[] relTypeList
             )
         {
             LogMethodHeader("ObjTypeGetRoles");
             // Enum and bool arguments are logged through ToString, so relDirection appears as its
             // member name in brackets and inherited appears as [True] or [False].
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"relDirection", string.Format("[{0}]", relDirection.ToString())
                 ,"inherited", string.Format("[{0}]", inherited.ToString())
                );

             ServiceResult serviceResult = null;
             relTypeList = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 // The interface enum is mapped to the proxy's own RelDirection type, because the
                 // proxy declares separate StudioWebService types that interface values cannot be
                 // passed as directly.
                 StudioWebService.RelDirection ws_relDirection = Convert.ToWS_RelDirection(relDirection);
                 bool ws_inherited = Convert.ToWS_Boolean(inherited);
                 StudioWebService.RelTypeInfo[] ws_relTypeList;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeGetRoles(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_relDirection
                     ,ws_inherited
                     ,out ws_relTypeList
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     // The whole proxy array is converted in one call. How a null or empty proxy
                     // array is mapped is up to ToInterface_Array_RelTypeInfo, which is why the
                     // response log still checks for null.
                     relTypeList = Convert.ToInterface_Array_RelTypeInfo(ws_relTypeList);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     // Arrays are logged by length only: three roles log <Array, Length=3> and a
                     // null list logs <Array, null>. The null check keeps the log line from
                     // throwing.
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"relTypeList", string.Format("<Array, {0}>", relTypeList == null ? "null" : "Length=" + relTypeList.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Asks the service to move an attribute definition to another object type. Commands like
         /// this have no out data, so success is reported only through the returned ServiceResult
         /// and the response log carries no values.
         /// </summary>
         public ServiceResult ObjTypeMoveAttrDef(
             string attrDefId
             ,string targetObjTypeId
             )
         {
             LogMethodHeader("ObjTypeMoveAttrDef");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"attrDefId", string.Format("[{0}]", attrDefId)
                 ,"targetObjTypeId", string.Format("[{0}]", targetObjTypeId)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_attrDefId = Convert.ToWS_String(attrDefId);
                 string ws_targetObjTypeId = Convert.ToWS_String(targetObjTypeId);

                 // Proxy arguments follow the interface order, with the ticket first and the new
                 // ticket last. Swapping attrDefId and targetObjTypeId would still compile, since
                 // both are strings, but would send the ids in the wrong roles.
                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeMoveAttrDef(
                     m_authenticationTicket
                     ,ws_attrDefId
                     ,ws_targetObjTypeId
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     // Called without name/value pairs, this records only that the command
                     // succeeded.
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Moves object type id into package packageId, with the same ticket, logging and failure
         /// handling as the other commands here.
         /// </summary>
         public ServiceResult ObjTypeMoveTo(
             string id
             ,string packageId
             )
         {
             LogMethodHeader("ObjTypeMoveTo");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"packageId", string.Format("[{0}]", packageId)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 string ws_packageId = Convert.ToWS_String(packageId);

                 // No client-side check of either id is made before the request, so an unknown or
                 // null id shows up only as a failed ServiceResult or as a caught exception.
                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeMoveTo(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_packageId
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Removes an attribute definition from an object type by their two ids. Here the object
         /// type id comes first, unlike ObjTypeMoveAttrDef, where the attribute id leads.
         /// </summary>
         public ServiceResult ObjTypeRemoveAttrDef(
             string id
             ,string attrDefId
             )
         {
             LogMethodHeader("ObjTypeRemoveAttrDef");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"attrDefId", string.Format("[{0}]", attrDefId)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 string ws_attrDefId = Convert.ToWS_String(attrDefId);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeRemoveAttrDef(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_attrDefId
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Removes one supertype link from object type id. Only the returned ServiceResult tells
         /// whether the link existed and was removed.
         /// </summary>
         public ServiceResult ObjTypeRemoveSupertype(
             string id
             ,string supertypeId
             )
         {
             LogMethodHeader("ObjTypeRemoveSupertype");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"supertypeId", string.Format("[{0}]", supertypeId)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 string ws_supertypeId = Convert.ToWS_String(supertypeId);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeRemoveSupertype(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_supertypeId
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Sends a list of attribute definition ids for object type id. The array is converted as
         /// a whole and passed to the service in a single request.
         /// </summary>
         public ServiceResult ObjTypeSetAttrDefIndices(
             string id
             ,string[] attrDefIds
             )
         {
             LogMethodHeader("ObjTypeSetAttrDefIndices");
             // The request log shows only the array length, for example <Array, Length=4> for four
             // ids or <Array, null> when the caller passes null; the ids themselves are not
             // logged.
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"attrDefIds", string.Format("<Array, {0}>", attrDefIds == null ? "null" : "Length=" + attrDefIds.Length)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 // A null array is handed to ToWS_Array_String as it is. Any exception that
                 // converter raises is caught below and returned as a Technical failure.
                 string[] ws_attrDefIds = Convert.ToWS_Array_String(attrDefIds);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeSetAttrDefIndices(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_attrDefIds
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Sets the extended flag of object type id. The bool goes through ToWS_Boolean, so every
         /// argument crosses the same conversion layer before reaching the proxy.
         /// </summary>
         public ServiceResult ObjTypeSetExtended(
             string id
             ,bool extended
             )
         {
             LogMethodHeader("ObjTypeSetExtended");
             // extended is logged as [True] or [False].
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"extended", string.Format("[{0}]", extended.ToString())
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 bool ws_extended = Convert.ToWS_Boolean(extended);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeSetExtended(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_extended
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Sends a complete ObjTypeInfo to the service. The whole object is converted by
         /// ToWS_ObjTypeInfo, so every field that converter maps becomes part of the update
         /// request.
         /// </summary>
         public ServiceResult ObjTypeUpdate(
             ObjTypeInfo objTypeInfo
             )
         {
             LogMethodHeader("ObjTypeUpdate");
             // Only whether objTypeInfo is null is logged, never its contents.
             LogMethodParams(
                 MethodParametersType.Request
                 ,"objTypeInfo", string.Format("<ObjTypeInfo{0}>", objTypeInfo == null ?", null" :string.Empty)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 // Conversion runs inside the try block. If the converter throws, for example on
                 // an input it cannot map, the method returns a Technical failure and the proxy is
                 // never called.
                 StudioWebService.ObjTypeInfo ws_objTypeInfo = Convert.ToWS_ObjTypeInfo(objTypeInfo);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeUpdate(
                     m_authenticationTicket
                     ,ws_objTypeInfo
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Updates the name, display name, description and storage type of an attribute definition
         /// on object type id in one request. All five strings and the enum are converted first and
         /// then sent together.
         /// </summary>
         public ServiceResult ObjTypeUpdateAttrDef(
             string id
             ,string attrDefId
             ,string attrDefName
             ,string attrDefDisplayName
             ,string attrDefDescription
             ,AttrStorageType attrDefStorageType
             )
         {
             LogMethodHeader("ObjTypeUpdateAttrDef");
             // Every text argument is logged in full inside brackets, so long descriptions appear
             // verbatim in the log.
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"attrDefId", string.Format("[{0}]", attrDefId)
                 ,"attrDefName", string.Format("[{0}]", attrDefName)
                 ,"attrDefDisplayName", string.Format("[{0}]", attrDefDisplayName)
                 ,"attrDefDescription", string.Format("[{0}]", attrDefDescription)
                 ,"attrDefStorageType", string.Format("[{0}]", attrDefStorageType.ToString())
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 string ws_attrDefId = Convert.ToWS_String(attrDefId);
                 string ws_attrDefName = Convert.ToWS_String(attrDefName);
                 string ws_attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                 string ws_attrDefDescription = Convert.ToWS_String(attrDefDescription);
                 // The storage type is the only argument that is not a string, and it needs its
                 // own mapping to the proxy enum.
                 StudioWebService.AttrStorageType ws_attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.ObjTypeUpdateAttrDef(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_attrDefId
                     ,ws_attrDefName
                     ,ws_attrDefDisplayName
                     ,ws_attrDefDescription
                     ,ws_attrDefStorageType
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Adds a dependency from package id to package toPackageId. It returns only a
         /// ServiceResult and sets no out values.
         /// </summary>
         public ServiceResult PackageAddDependency(
             string id
             ,string toPackageId
             )
         {
             LogMethodHeader("PackageAddDependency");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                 ,"toPackageId", string.Format("[{0}]", toPackageId)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 string ws_toPackageId = Convert.ToWS_String(toPackageId);

                 // Because the proxy declares the ticket as an out parameter, every normal return
                 // writes a ticket back into the field, whether or not the service reports
                 // success.
                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageAddDependency(
                     m_authenticationTicket
                     ,ws_id
                     ,ws_toPackageId
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Creates a package from name, display name, description and version, and returns the new
         /// package id through id, which stays null unless the service reports success.
         /// </summary>
         public ServiceResult PackageCreate(
             string name
             ,string displayName
             ,string description
             ,string version
             ,out string id
             )
         {
             LogMethodHeader("PackageCreate");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"name", string.Format("[{0}]", name)
                 ,"displayName", string.Format("[{0}]", displayName)
                 ,"description", string.Format("[{0}]", description)
                 ,"version", string.Format("[{0}]", version)
                );

             ServiceResult serviceResult = null;
             id = null;
            
             try
             {
                 string ws_name = Convert.ToWS_String(name);
                 string ws_displayName = Convert.ToWS_String(displayName);
                 string ws_description = Convert.ToWS_String(description);
                 string ws_version = Convert.ToWS_String(version);
                 // ws_id needs no initial value because the proxy call assigns it as an out
                 // argument before it is read.
                 string ws_id;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageCreate(
                     m_authenticationTicket
                     ,ws_name
                     ,ws_displayName
                     ,ws_description
                     ,ws_version
                     ,out ws_id
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     // The new id is converted back only on success, so a failed create leaves id
                     // null rather than exposing whatever the proxy put in ws_id.
                     id = Convert.ToInterface_String(ws_id);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     // Unlike array and object outputs, the new id is logged in full, for example
                     // [abc] for an id of abc.
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"id", string.Format("[{0}]", id)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Destroys package id on the service. Like the other commands, it reports the outcome
         /// only through the returned ServiceResult.
         /// </summary>
         public ServiceResult PackageDestroy(
             string id
             )
         {
             LogMethodHeader("PackageDestroy");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageDestroy(
                     m_authenticationTicket
                     ,ws_id
                     ,out m_authenticationTicket
                     );

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(MethodParametersType.Response);
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Exports package id as XML bytes. xmlContent stays null unless the service reports
         /// success.
         /// </summary>
         public ServiceResult PackageExportXml(
             string id
             ,out byte[] xmlContent
             )
         {
             LogMethodHeader("PackageExportXml");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
             xmlContent = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 byte[] ws_xmlContent;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageExportXml(
                     m_authenticationTicket
                     ,ws_id
                     ,out ws_xmlContent
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     // The byte array passes through ToInterface_Array_Byte like the other arrays,
                     // so the interface value is whatever that converter produces from the proxy's
                     // bytes.
                     xmlContent = Convert.ToInterface_Array_Byte(ws_xmlContent);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     // Only the byte count is logged, for example <Array, Length=2048> for a
                     // 2048-byte export, so the XML itself never appears in the log.
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"xmlContent", string.Format("<Array, {0}>", xmlContent == null ? "null" : "Length=" + xmlContent.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Lists the attribute types of package id. attrTypeList stays null unless the service
         /// reports success.
         /// </summary>
         public ServiceResult PackageGetAttrTypes(
              string id
             ,out AttrTypeInfo[] attrTypeList
             )
         {
             LogMethodHeader("PackageGetAttrTypes");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
             attrTypeList = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 StudioWebService.AttrTypeInfo[] ws_attrTypeList;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetAttrTypes(
                     m_authenticationTicket
                     ,ws_id
                     ,out ws_attrTypeList
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(ws_attrTypeList);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"attrTypeList", string.Format("<Array, {0}>", attrTypeList == null ? "null" : "Length=" + attrTypeList.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Returns the packages that package id depends on. It uses the same PackageInfo array
         /// converter as PackageGetDependentPackages and differs only in the proxy method it calls.
         /// </summary>
         public ServiceResult PackageGetDependencies(
              string id
             ,out PackageInfo[] dependencies
             )
         {
             LogMethodHeader("PackageGetDependencies");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
             dependencies = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 StudioWebService.PackageInfo[] ws_dependencies;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetDependencies(
                     m_authenticationTicket
                     ,ws_id
                     ,out ws_dependencies
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     // On failure, whatever the proxy returned in ws_dependencies is discarded and
                     // dependencies stays null.
                     dependencies = Convert.ToInterface_Array_PackageInfo(ws_dependencies);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"dependencies", string.Format("<Array, {0}>", dependencies == null ? "null" : "Length=" + dependencies.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Returns the packages that depend on package id, the reverse direction of
         /// PackageGetDependencies, with the same out, null and logging rules.
         /// </summary>
         public ServiceResult PackageGetDependentPackages(
              string id
             ,out PackageInfo[] dependentPackages
             )
         {
             LogMethodHeader("PackageGetDependentPackages");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
             dependentPackages = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 StudioWebService.PackageInfo[] ws_dependentPackages;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetDependentPackages(
                     m_authenticationTicket
                     ,ws_id
                     ,out ws_dependentPackages
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     dependentPackages = Convert.ToInterface_Array_PackageInfo(ws_dependentPackages);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"dependentPackages", string.Format("<Array, {0}>", dependentPackages == null ? "null" : "Length=" + dependentPackages.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Looks up one package by id. PackageGetInfoByName does the same lookup by name, and both
         /// log only &lt;PackageInfo&gt; or &lt;PackageInfo, null&gt;.
         /// </summary>
         public ServiceResult PackageGetInfo(
              string id
             ,out PackageInfo packageInfo
             )
         {
             LogMethodHeader("PackageGetInfo");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"id", string.Format("[{0}]", id)
                );

             ServiceResult serviceResult = null;
             packageInfo = null;
            
             try
             {
                 string ws_id = Convert.ToWS_String(id);
                 StudioWebService.PackageInfo ws_packageInfo;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetInfo(
                     m_authenticationTicket
                     ,ws_id
                     ,out ws_packageInfo
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     // If the converter yields null even on success, the response log below shows
                     // <PackageInfo, null> instead of failing.
                     packageInfo = Convert.ToInterface_PackageInfo(ws_packageInfo);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"packageInfo", string.Format("<PackageInfo{0}>", packageInfo == null ?", null" :string.Empty)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Looks up a package by name. packageInfo stays null whenever the service does not report
         /// success.
         /// </summary>
         public ServiceResult PackageGetInfoByName(
             string name
             ,out PackageInfo packageInfo
             )
         {
             LogMethodHeader("PackageGetInfoByName");
             LogMethodParams(
                 MethodParametersType.Request
                 ,"name", string.Format("[{0}]", name)
                );

             ServiceResult serviceResult = null;
             packageInfo = null;
            
             try
             {
                 string ws_name = Convert.ToWS_String(name);
                 StudioWebService.PackageInfo ws_packageInfo;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetInfoByName(
                     m_authenticationTicket
                     ,ws_name
                     ,out ws_packageInfo
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     packageInfo = Convert.ToInterface_PackageInfo(ws_packageInfo);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"packageInfo", string.Format("<PackageInfo{0}>", packageInfo == null ?", null" :string.Empty)
                     );
                 }
             }
             catch (Exception ex)
             {
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }

         /// <summary>
         /// Lists the packages known to the service. The call takes no input arguments, so the
         /// request log call receives no name/value pairs and only the ticket goes to the proxy.
         /// </summary>
         public ServiceResult PackageGetList(
             out PackageInfo[] packageList
             )
         {
             LogMethodHeader("PackageGetList");
             LogMethodParams(MethodParametersType.Request);

             ServiceResult serviceResult = null;
             packageList = null;
            
             try
             {
                 StudioWebService.PackageInfo[] ws_packageList;

                 StudioWebService.ServiceResult ws_serviceResult = m_pProxy.PackageGetList(
                     m_authenticationTicket
                     ,out ws_packageList
                     ,out m_authenticationTicket
                     );

                 if (ws_serviceResult.Success)
                 {
                     packageList = Convert.ToInterface_Array_PackageInfo(ws_packageList);
                 }

                 serviceResult = CreateServiceResult(ws_serviceResult);
                 LogServiceResult(serviceResult, FailedServiceResultType.Service);

                 if (serviceResult.Success)
                 {
                     LogMethodParams(
                         MethodParametersType.Response
                         ,"packageList", string.Format("<Array, {0}>", packageList == null ? "null" : "Length=" + packageList.Length)
                     );
                 }
             }
             catch (Exception ex)
             {
                 // As in every method here, the catch turns the exception into a failed result.
                 // packageList stays null because its assignment comes after the proxy call.
                 serviceResult = CreateServiceResultFailed(ex);
                 LogServiceResult(serviceResult, FailedServiceResultType.Technical);
             }

             return serviceResult;
         }
         #endregion
     }
 }
