    /*
     * Sends object and object-type operations of the studio service to a REST server, one POST per
     * call, each to its own /api path. Every method follows the same path. It logs the call name
     * and its inputs, copies the inputs into a request object through the Convert helpers, and
     * sends it as a JSON body through the shared client. It then turns the reply's status into an
     * Interface.ServiceResult, copies any reply data into out parameters only when that result
     * reports success, and logs the outcome. Exceptions raised inside the try block, from request
     * building through reply conversion, come back as a failed result, so callers check the
     * returned result rather than catching exceptions.
     */
    using System;

    using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

    namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
    {
        public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
        {
            #region Method ObjectSetTableAttrValues

                /// <summary>
                /// Sends a batch of table attribute rows for the object with the given id and
                /// returns only a status, with no data handed back.
                /// </summary>
                public Interface.ServiceResult ObjectSetTableAttrValues(String id, Interface.TableAttrValueRowInfo[] tableAttrValues)
                {
                    // Logging runs before the try block, so an exception thrown by LogMethodHeader
                    // or LogMethodParams would reach the caller instead of becoming a failed
                    // result.
                    LogMethodHeader("ObjectSetTableAttrValues");
                    // Scalars are logged inside brackets and arrays only by size. A null id
                    // becomes "[]" through string concatenation, the same text an empty id gives.
                    // Three rows log as "<Array, Length=3>", and a null array logs as "<Array,
                    // null>".
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString()) + ">");

                    // Starts null and is reassigned on both paths: by the reply status in the try
                    // block, or by the exception result in the catch.
                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjectSetTableAttrValuesRequest request = new ObjectSetTableAttrValuesRequest();
                        // The id is handed to its Convert helper as it is, with no local check for
                        // null or empty; the row array is converted as a whole by its own helper
                        // on the next line.
                        request.id = Convert.ToWS_String(id);
                        request.tableAttrValues = Convert.ToWS_Array_TableAttrValueRowInfo(tableAttrValues);

                        // Every operation in this class is a POST with a JSON body, including the
                        // Get calls further down, so inputs never travel in the query string.
                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjectSetTableAttrValues", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        // ExecuteRequest sends the request and returns the reply typed as this
                        // operation's response class; any exception it throws lands in the catch
                        // below and becomes a Technical failure.
                        ObjectSetTableAttrValuesResponse response = client.ExecuteRequest<ObjectSetTableAttrValuesResponse>(restRequest);

                        // The reply's own status object decides the outcome. If response were
                        // null, reading response.serviceResult would throw a
                        // NullReferenceException and the call would end as a Technical failure.
                        serviceResult = CreateServiceResult(response.serviceResult);
                        // Success is read before logging, and the Response entry is written only
                        // when the server reported success, so a failed call leaves a Service
                        // failure entry but no Response entry.
                        bool Success = serviceResult.Success;
                        // Service marks a failure reported by the server in its reply; Technical,
                        // used in the catch, marks an exception. Both kinds go through the same
                        // log call.
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        // Replaces whatever result the try block had set. Even if the server
                        // reported success, a later exception in that block turns the returned
                        // result into a failure.
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjectUnLock

                /// <summary>
                /// Asks the server to unlock the object with the given id. Like the other
                /// status-only calls it has no out parameter, so the returned result is the whole
                /// answer.
                /// </summary>
                public Interface.ServiceResult ObjectUnLock(String id)
                {
                    LogMethodHeader("ObjectUnLock");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjectUnLockRequest request = new ObjectUnLockRequest();
                        request.id = Convert.ToWS_String(id);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjectUnLock", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        // The reply type belongs to this operation alone, but only its
                        // serviceResult is read here.
                        ObjectUnLockResponse response = client.ExecuteRequest<ObjectUnLockResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // Called with no name-value pairs because this operation hands back
                            // nothing beyond its status.
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjectUpdate

                /// <summary>
                /// Sends a full object description for update. Unlike the id-based calls it takes
                /// one composite argument, and the log shows only its type name, never its
                /// contents.
                /// </summary>
                public Interface.ServiceResult ObjectUpdate(Interface.ObjectInfoEx objectInfo)
                {
                    LogMethodHeader("ObjectUpdate");
                    // A non-null argument logs as "<ObjectInfoEx>" and a null one as
                    // "<ObjectInfoEx, null>", so field values stay out of the log.
                    LogMethodParams(MethodParametersType.Request,
                                    "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjectUpdateRequest request = new ObjectUpdateRequest();
                        // A null objectInfo is still passed to the converter. Whatever that helper
                        // yields for null is what gets sent, and any exception it throws ends in
                        // the catch as a Technical failure.
                        request.objectInfo = Convert.ToWS_ObjectInfoEx(objectInfo);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjectUpdate", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        // As in the other status-only calls, the reply is read only for its
                        // serviceResult.
                        ObjectUpdateResponse response = client.ExecuteRequest<ObjectUpdateResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeAddSupertype

                /// <summary>
                /// Links the object type id to the supertype supertypeId. Both ids are sent as
                /// given, with no local check that they differ or are non-empty.
                /// </summary>
                public Interface.ServiceResult ObjTypeAddSupertype(String id, String supertypeId)
                {
                    LogMethodHeader("ObjTypeAddSupertype");
                    // The ids are passed as name-value pairs in parameter order, so id "A" and
                    // supertypeId "B" are logged as "id", "[A]", "supertypeId", "[B]".
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "supertypeId", "[" + supertypeId + "]");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjTypeAddSupertypeRequest request = new ObjTypeAddSupertypeRequest();
                        request.id = Convert.ToWS_String(id);
                        request.supertypeId = Convert.ToWS_String(supertypeId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeAddSupertype", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeAddSupertypeResponse response = client.ExecuteRequest<ObjTypeAddSupertypeResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeCreate

                /// <summary>
                /// Creates an object type from the given name, texts, flags and package, and hands
                /// back its description through objTypeInfo.
                /// </summary>
                public Interface.ServiceResult ObjTypeCreate(String name, String displayName, String description, Boolean _abstract, Boolean bulk, String packageId, out Interface.ObjTypeInfo objTypeInfo)
                {
                    LogMethodHeader("ObjTypeCreate");
                    // Boolean.ToString gives "True" or "False", so an abstract, non-bulk type logs
                    // "_abstract", "[True]" and "bulk", "[False]".
                    LogMethodParams(MethodParametersType.Request,
                                    "name", "[" + name + "]",
                                    "displayName", "[" + displayName + "]",
                                    "description", "[" + description + "]",
                                    "_abstract", "[" + _abstract.ToString() + "]",
                                    "bulk", "[" + bulk.ToString() + "]",
                                    "packageId", "[" + packageId + "]");

                    Interface.ServiceResult serviceResult = null;
                    // C# requires out parameters to be assigned before any return, including the
                    // one after the catch. Setting null here means a failed or throwing call hands
                    // back null.
                    objTypeInfo = null;

                    try
                    {
                        ObjTypeCreateRequest request = new ObjTypeCreateRequest();
                        request.name = Convert.ToWS_String(name);
                        request.displayName = Convert.ToWS_String(displayName);
                        request.description = Convert.ToWS_String(description);
                        // The flags go through their own Boolean converter rather than being
                        // assigned directly, like every other request field.
                        request._abstract = Convert.ToWS_Boolean(_abstract);
                        request.bulk = Convert.ToWS_Boolean(bulk);
                        request.packageId = Convert.ToWS_String(packageId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeCreate", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeCreateResponse response = client.ExecuteRequest<ObjTypeCreateResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        // The reply's objTypeInfo is converted only after a successful status, so
                        // a failure reply never exposes whatever that field held.
                        if (serviceResult.Success)
                        {
                            objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // Shows whether the description came back: "<ObjTypeInfo>" when set,
                            // and "<ObjTypeInfo, null>" when the conversion yielded null even
                            // though the status was success.
                            LogMethodParams(MethodParametersType.Response,
                                            "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeCreateAnnotation

                /// <summary>
                /// Creates an annotation of the given annotation type on a target chosen by
                /// targetType and targetId, and returns the created annotation through
                /// createdAnnotation.
                /// </summary>
                public Interface.ServiceResult ObjTypeCreateAnnotation(String annotationTypeId, Interface.AnnotationTargetType targetType, String targetId, String name, String description, String packageId, out Interface.AnnotationInfo createdAnnotation)
                {
                    LogMethodHeader("ObjTypeCreateAnnotation");
                    // Enum values log through ToString, which gives the member name for a defined
                    // value and the bare number otherwise, so a value cast from 99 with no
                    // matching member would log as "[99]".
                    LogMethodParams(MethodParametersType.Request,
                                    "annotationTypeId", "[" + annotationTypeId + "]",
                                    "targetType", "[" + targetType.ToString() + "]",
                                    "targetId", "[" + targetId + "]",
                                    "name", "[" + name + "]",
                                    "description", "[" + description + "]",
                                    "packageId", "[" + packageId + "]");

                    Interface.ServiceResult serviceResult = null;
                    // Cleared before the try so the out parameter is assigned on every exit; it
                    // stays null unless the server reports success.
                    createdAnnotation = null;

                    try
                    {
                        ObjTypeCreateAnnotationRequest request = new ObjTypeCreateAnnotationRequest();
                        request.annotationTypeId = Convert.ToWS_String(annotationTypeId);
                        // The target kind goes through its own enum converter, so the mapping
                        // between the interface enum and the request's form lives in that helper,
                        // not here.
                        request.targetType = Convert.ToWS_AnnotationTargetType(targetType);
                        request.targetId = Convert.ToWS_String(targetId);
                        request.name = Convert.ToWS_String(name);
                        request.description = Convert.ToWS_String(description);
                        request.packageId = Convert.ToWS_String(packageId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeCreateAnnotation", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeCreateAnnotationResponse response = client.ExecuteRequest<ObjTypeCreateAnnotationResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // Converted only inside the success branch; on a failure status the
                            // reply's annotation field is never read.
                            createdAnnotation = Convert.ToInterface_AnnotationInfo(response.createdAnnotation);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response,
                                            "createdAnnotation", "<AnnotationInfo" + (createdAnnotation == null ? ", null" : "") + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeCreateAttrDef

                /// <summary>
                /// Adds an attribute definition to the object type id, built from name, display
                /// name, description, storage kind and attribute type, and returns the new
                /// definition's id as a string.
                /// </summary>
                public Interface.ServiceResult ObjTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, Interface.AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId)
                {
                    LogMethodHeader("ObjTypeCreateAttrDef");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "attrDefName", "[" + attrDefName + "]",
                                    "attrDefDisplayName", "[" + attrDefDisplayName + "]",
                                    "attrDefDescription", "[" + attrDefDescription + "]",
                                    "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]",
                                    "attrTypeId", "[" + attrTypeId + "]");

                    Interface.ServiceResult serviceResult = null;
                    // Stays null unless the server reports success, so a null attrDefId after
                    // return means no id was delivered, whatever the reason.
                    attrDefId = null;

                    try
                    {
                        ObjTypeCreateAttrDefRequest request = new ObjTypeCreateAttrDefRequest();
                        request.id = Convert.ToWS_String(id);
                        request.attrDefName = Convert.ToWS_String(attrDefName);
                        request.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                        request.attrDefDescription = Convert.ToWS_String(attrDefDescription);
                        // The storage kind is the only enum in this request and is mapped by its
                        // own converter; the attribute type is sent as a plain id string.
                        request.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
                        request.attrTypeId = Convert.ToWS_String(attrTypeId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeCreateAttrDef", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeCreateAttrDefResponse response = client.ExecuteRequest<ObjTypeCreateAttrDefResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // The returned id passes through its Convert helper like every other
                            // reply field and is never copied straight from the response.
                            attrDefId = Convert.ToInterface_String(response.attrDefId);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // The new id is logged in brackets; a null id after a successful
                            // status logs as "[]".
                            LogMethodParams(MethodParametersType.Response,
                                            "attrDefId", "[" + attrDefId + "]");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeDestroy

                /// <summary>
                /// Asks the server to destroy the object type with the given id; the result's
                /// status is the only feedback.
                /// </summary>
                public Interface.ServiceResult ObjTypeDestroy(String id)
                {
                    LogMethodHeader("ObjTypeDestroy");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjTypeDestroyRequest request = new ObjTypeDestroyRequest();
                        request.id = Convert.ToWS_String(id);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeDestroy", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        // Only the status is read from the reply; nothing else is returned to the
                        // caller.
                        ObjTypeDestroyResponse response = client.ExecuteRequest<ObjTypeDestroyResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetConnectableObjTypes

                /// <summary>
                /// Asks for the relationship types through which the object type id can connect in
                /// the given relDirection, and returns them as an array.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetConnectableObjTypes(String id, Interface.RelDirection relDirection, out Interface.RelTypeInfo[] relTypeList)
                {
                    LogMethodHeader("ObjTypeGetConnectableObjTypes");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "relDirection", "[" + relDirection.ToString() + "]");

                    Interface.ServiceResult serviceResult = null;
                    // On failure the list stays null. Because the Response entry is written only
                    // on success, "<Array, Length=0>" there always comes from a successful reply.
                    relTypeList = null;

                    try
                    {
                        ObjTypeGetConnectableObjTypesRequest request = new ObjTypeGetConnectableObjTypesRequest();
                        request.id = Convert.ToWS_String(id);
                        // The direction goes through its enum converter before it is sent; it is
                        // logged above by its interface name, not its request form.
                        request.relDirection = Convert.ToWS_RelDirection(relDirection);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetConnectableObjTypes", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetConnectableObjTypesResponse response = client.ExecuteRequest<ObjTypeGetConnectableObjTypesResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // The whole array is converted in one call; if that throws,
                            // relTypeList stays null and the result becomes a Technical failure.
                            relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response,
                                            "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetDetails

                /// <summary>
                /// Fetches an object type together with its supertypes, subtypes and attribute
                /// definitions. The inherited flag is sent to the server unchanged, and its effect
                /// is decided there.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetDetails(String id, Boolean inherited, out Interface.ObjTypeInfo objTypeInfo, out Interface.ObjTypeInfo[] supertypesList, out Interface.ObjTypeInfo[] subtypesList, out Interface.AttrDefInfo[] attrDefList)
                {
                    LogMethodHeader("ObjTypeGetDetails");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "inherited", "[" + inherited.ToString() + "]");

                    Interface.ServiceResult serviceResult = null;
                    // All four outputs are cleared up front so every exit, including the catch
                    // path, leaves them assigned as C# requires for out parameters.
                    objTypeInfo = null;
                    supertypesList = null;
                    subtypesList = null;
                    attrDefList = null;

                    try
                    {
                        ObjTypeGetDetailsRequest request = new ObjTypeGetDetailsRequest();
                        request.id = Convert.ToWS_String(id);
                        request.inherited = Convert.ToWS_Boolean(inherited);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetDetails", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetDetailsResponse response = client.ExecuteRequest<ObjTypeGetDetailsResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        // The four outputs are converted in order. If the third conversion throws,
                        // objTypeInfo and supertypesList keep their converted values, subtypesList
                        // and attrDefList stay null, and the result is a failure. The outputs can
                        // be relied on only when Success is true.
                        if (serviceResult.Success)
                        {
                            objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                            supertypesList = Convert.ToInterface_Array_ObjTypeInfo(response.supertypesList);
                            subtypesList = Convert.ToInterface_Array_ObjTypeInfo(response.subtypesList);
                            attrDefList = Convert.ToInterface_Array_AttrDefInfo(response.attrDefList);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // Each array logs only its size. A type with 2 supertypes, a null
                            // subtypes array and 5 attribute definitions logs "<Array, Length=2>",
                            // "<Array, null>" and "<Array, Length=5>".
                            LogMethodParams(MethodParametersType.Response,
                                            "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">",
                                            "supertypesList", "<Array, " + (supertypesList == null ? "null" : "Length=" + supertypesList.Length.ToString()) + ">",
                                            "subtypesList", "<Array, " + (subtypesList == null ? "null" : "Length=" + subtypesList.Length.ToString()) + ">",
                                            "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetExtended

                /// <summary>
                /// Asks whether the object type id is extended and returns the answer through
                /// extended.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetExtended(String id, out Boolean extended)
                {
                    LogMethodHeader("ObjTypeGetExtended");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]");

                    Interface.ServiceResult serviceResult = null;
                    // A bool cannot be null, and false is also what every failed or throwing call
                    // returns, so a false value means something only when the returned result
                    // reports success.
                    extended = false;

                    try
                    {
                        ObjTypeGetExtendedRequest request = new ObjTypeGetExtendedRequest();
                        request.id = Convert.ToWS_String(id);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetExtended", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetExtendedResponse response = client.ExecuteRequest<ObjTypeGetExtendedResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // Read from the reply only after a successful status, through the
                            // Boolean converter.
                            extended = Convert.ToInterface_Boolean(response.extended);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // Logged as "[True]" or "[False]" through Boolean.ToString, and only
                            // on success.
                            LogMethodParams(MethodParametersType.Response,
                                            "extended", "[" + extended.ToString() + "]");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetInfo

                /// <summary>
                /// Looks up one object type by its id and returns its description.
                /// ObjTypeGetInfoByName sends a name instead, to a separate route.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetInfo(String id, out Interface.ObjTypeInfo objTypeInfo)
                {
                    LogMethodHeader("ObjTypeGetInfo");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]");

                    Interface.ServiceResult serviceResult = null;
                    objTypeInfo = null;

                    try
                    {
                        ObjTypeGetInfoRequest request = new ObjTypeGetInfoRequest();
                        request.id = Convert.ToWS_String(id);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetInfo", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetInfoResponse response = client.ExecuteRequest<ObjTypeGetInfoResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // Left null when the server reports failure, so callers cannot tell an
                            // unknown id from a transport failure by objTypeInfo alone; the
                            // returned result tells them apart.
                            objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response,
                                            "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetInfoByName

                /// <summary>
                /// Follows the same flow as ObjTypeGetInfo, but the request carries the type's name
                /// instead of its id and posts to its own route.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetInfoByName(String name, out Interface.ObjTypeInfo objTypeInfo)
                {
                    LogMethodHeader("ObjTypeGetInfoByName");
                    LogMethodParams(MethodParametersType.Request,
                                    "name", "[" + name + "]");

                    Interface.ServiceResult serviceResult = null;
                    objTypeInfo = null;

                    try
                    {
                        ObjTypeGetInfoByNameRequest request = new ObjTypeGetInfoByNameRequest();
                        request.name = Convert.ToWS_String(name);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetInfoByName", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetInfoByNameResponse response = client.ExecuteRequest<ObjTypeGetInfoByNameResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // Filled only on a successful status; on failure it keeps the null set
                            // before the try.
                            objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response,
                                            "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeGetRoles

                /// <summary>
                /// Returns the relationship types the object type id takes part in for the given
                /// relDirection, passes inherited on to the server, and fills relTypeList only on
                /// success.
                /// </summary>
                public Interface.ServiceResult ObjTypeGetRoles(String id, Interface.RelDirection relDirection, Boolean inherited, out Interface.RelTypeInfo[] relTypeList)
                {
                    LogMethodHeader("ObjTypeGetRoles");
                    // All three inputs are logged, the enum by name and the flag as "True" or
                    // "False", so a call can be matched to its request in the log.
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "relDirection", "[" + relDirection.ToString() + "]",
                                    "inherited", "[" + inherited.ToString() + "]");

                    Interface.ServiceResult serviceResult = null;
                    relTypeList = null;

                    try
                    {
                        ObjTypeGetRolesRequest request = new ObjTypeGetRolesRequest();
                        request.id = Convert.ToWS_String(id);
                        request.relDirection = Convert.ToWS_RelDirection(relDirection);
                        request.inherited = Convert.ToWS_Boolean(inherited);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeGetRoles", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeGetRolesResponse response = client.ExecuteRequest<ObjTypeGetRolesResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        if (serviceResult.Success)
                        {
                            // Converted as a whole after the status check; an exception here
                            // leaves relTypeList null and turns the result into a Technical
                            // failure.
                            relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                        }
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response,
                                            "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeMoveAttrDef

                /// <summary>
                /// Moves the attribute definition attrDefId to the object type targetObjTypeId and
                /// returns nothing beyond the status.
                /// </summary>
                public Interface.ServiceResult ObjTypeMoveAttrDef(String attrDefId, String targetObjTypeId)
                {
                    LogMethodHeader("ObjTypeMoveAttrDef");
                    LogMethodParams(MethodParametersType.Request,
                                    "attrDefId", "[" + attrDefId + "]",
                                    "targetObjTypeId", "[" + targetObjTypeId + "]");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjTypeMoveAttrDefRequest request = new ObjTypeMoveAttrDefRequest();
                        request.attrDefId = Convert.ToWS_String(attrDefId);
                        // The target type id goes in its own request field, separate from the
                        // definition's id, so swapping the two arguments would send the ids in the
                        // wrong roles.
                        request.targetObjTypeId = Convert.ToWS_String(targetObjTypeId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeMoveAttrDef", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeMoveAttrDefResponse response = client.ExecuteRequest<ObjTypeMoveAttrDefResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion

            #region Method ObjTypeMoveTo

                /// <summary>
                /// Moves the object type id into the package packageId and reports only a status.
                /// </summary>
                public Interface.ServiceResult ObjTypeMoveTo(String id, String packageId)
                {
                    LogMethodHeader("ObjTypeMoveTo");
                    LogMethodParams(MethodParametersType.Request,
                                    "id", "[" + id + "]",
                                    "packageId", "[" + packageId + "]");

                    Interface.ServiceResult serviceResult = null;

                    try
                    {
                        ObjTypeMoveToRequest request = new ObjTypeMoveToRequest();
                        request.id = Convert.ToWS_String(id);
                        request.packageId = Convert.ToWS_String(packageId);

                        RestSharp.RestRequest restRequest = new RestSharp.RestRequest("/api/ObjTypeMoveTo", RestSharp.Method.POST);
                        restRequest.AddJsonBody(request);
                        ObjTypeMoveToResponse response = client.ExecuteRequest<ObjTypeMoveToResponse>(restRequest);

                        serviceResult = CreateServiceResult(response.serviceResult);
                        bool Success = serviceResult.Success;
                        LogServiceResult(serviceResult, FailedServiceResultType.Service);

                        if (Success)
                        {
                            // No output values exist to log, so the success entry carries only the
                            // method's completion.
                            LogMethodParams(MethodParametersType.Response);
                        }
                    }
                    catch (Exception e)
                    {
                        serviceResult = CreateServiceResultFailed(e);
                        LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                    }

                    return serviceResult;
                }

            #endregion
        }
    }
