/*
 * Maps calls on the interface types to JSON POST requests and maps the replies back, one method
 * per remote operation under the fixed path "/api/" plus the method name. Every method runs the
 * same steps in the same order. It logs its name and request arguments, then builds a request
 * object through Convert. RestSharp sends that request through the shared client field, and the
 * reply's serviceResult is mapped with CreateServiceResult. Out values are converted only when
 * that result reports success, the result is logged as a service outcome, and returned values are
 * logged after that. An exception inside the try block becomes a failed result logged as technical
 * and is returned rather than thrown, so callers learn of every failure through Success alone.
 */
using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    /// <summary>
    /// REST-ServiceClient für Interface StudioService.
    /// <para>Die Studio-API regelt den Zugriff auf die Administrationsfunktionalität.</para>
    /// <para> &#10;Benötigte Modul-Berechtigungen:&#10;</para>
    /// <para> &#10;Sofern für eine Methode eine &lt;i&gt;restrict...-Rolle zum Schutz Vertraulicher Informationen&lt;/i&gt; existiert, muss diese ebenfalls in der Rollenzuordnung des Benutzers als allowed angegeben sein. &#10;</para>
    /// </summary>
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
            #region ObjectGetTableAttrValues
            /// <summary>
            /// Posts the id to /api/ObjectGetTableAttrValues and returns the rows through
            /// tableAttrValues. The rows are converted back to the interface type only when the
            /// mapped result reports success. In every other case, including a caught exception,
            /// tableAttrValues stays null.
            /// </summary>
            public Interface.ServiceResult ObjectGetTableAttrValues(String id, out Interface.TableAttrValueRowInfo[] tableAttrValues)
            {
                // The header and the request arguments are logged before the try block, so they
                // reach the log even when building or sending the request fails later.
                LogMethodHeader("ObjectGetTableAttrValues");
                // Strings are logged between brackets: an id of "7" logs as "[7]", and a null id
                // logs as "[]" because C# string concatenation treats null as empty. A null id and
                // an empty id therefore look the same in the log.
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]");

                Interface.ServiceResult serviceResult=null;
                // C# requires every out parameter to be assigned on each path out of the method,
                // including the one through the catch block. Setting it to null here covers that
                // path and gives callers a defined value when the call fails.
                tableAttrValues=null;
                
                try
                {
                    //Request bauen
                    ObjectGetTableAttrValuesRequest request=new ObjectGetTableAttrValuesRequest();
                    request.id=Convert.ToWS_String(id);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectGetTableAttrValues", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    // Any exception from sending or deserializing is handled by the catch block
                    // below. If ExecuteRequest returns null, reading response.serviceResult on the
                    // next line throws NullReferenceException, and that also ends as a technical
                    // failure.
                    ObjectGetTableAttrValuesResponse response = client.ExecuteRequest<ObjectGetTableAttrValuesResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The conversion runs before the result is logged. If it throws, the catch
                        // block replaces the server's successful result with a failed technical
                        // one, and the caller gets that failure instead.
                        tableAttrValues=Convert.ToInterface_Array_TableAttrValueRowInfo(response.tableAttrValues);
                    }
                    // Service marks an outcome reported by the server, whether success or failure.
                    // The catch block logs with Technical instead, for exceptions raised on the
                    // client side while building, sending or converting.
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        // Only the shape of the returned array is logged, never its contents: null
                        // logs as "<Array, null>", and twelve rows log as "<Array, Length=12>".
                        LogMethodParams(MethodParametersType.Response,
                            "tableAttrValues", "<Array, " + (ReferenceEquals(tableAttrValues,null)?"null":"Length=" + tableAttrValues.Length.ToString()) + ">");
                    }
                }
                catch (Exception e)
                {
                    // The exception is wrapped into a failed result instead of being rethrown. The
                    // method therefore always ends at the return below, whether the remote call
                    // worked or not.
                    serviceResult = CreateServiceResultFailed(e);
                    LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                }
                return serviceResult;
            }
            #endregion
            #region ObjectLock
            /// <summary>
            /// Posts the id to /api/ObjectLock. The server sends back nothing but its service
            /// result, and ObjectUnLock below follows the same pattern against /api/ObjectUnLock.
            /// </summary>
            public Interface.ServiceResult ObjectLock(String id)
            {
                LogMethodHeader("ObjectLock");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectLockRequest request=new ObjectLockRequest();
                    request.id=Convert.ToWS_String(id);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectLock", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectLockResponse response = client.ExecuteRequest<ObjectLockResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        // Called with the type argument alone, so the log records that a
                        // successful response arrived but has no values to list.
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
            #region ObjectMoveTo
            /// <summary>
            /// Sends both ids together in one request to /api/ObjectMoveTo. Neither id is checked
            /// here, so null or empty values go to the server in whatever form Convert.ToWS_String
            /// gives them.
            /// </summary>
            public Interface.ServiceResult ObjectMoveTo(String id, String folderId)
            {
                LogMethodHeader("ObjectMoveTo");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "folderId", "[" + folderId + "]");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectMoveToRequest request=new ObjectMoveToRequest();
                    request.id=Convert.ToWS_String(id);
                    request.folderId=Convert.ToWS_String(folderId);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectMoveTo", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectMoveToResponse response = client.ExecuteRequest<ObjectMoveToResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjectOrderRelationships
            /// <summary>
            /// Posts the object id, relationship type id, direction and an array of relationship
            /// ids to /api/ObjectOrderRelationships. The array is passed to
            /// Convert.ToWS_Array_String exactly as received, and nothing here sorts it, checks it
            /// for duplicates or rejects an empty array.
            /// </summary>
            public Interface.ServiceResult ObjectOrderRelationships(String id, String relTypeId, Interface.RelDirection relDirection, String[] orderesRelationshipIds)
            {
                LogMethodHeader("ObjectOrderRelationships");
                // relDirection.ToString() logs the enum member's name. A value that is not a
                // defined member logs as its number. The id array is logged only as null or by its
                // length.
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "relTypeId", "[" + relTypeId + "]",
                    "relDirection",  "[" + relDirection.ToString() + "]",
                    "orderesRelationshipIds", "<Array, " + (ReferenceEquals(orderesRelationshipIds,null)?"null":"Length=" + orderesRelationshipIds.Length.ToString()) + ">");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectOrderRelationshipsRequest request=new ObjectOrderRelationshipsRequest();
                    request.id=Convert.ToWS_String(id);
                    request.relTypeId=Convert.ToWS_String(relTypeId);
                    // The direction is mapped through Convert.ToWS_RelDirection instead of being
                    // cast, so the interface enum and the request enum are kept apart by that
                    // converter.
                    request.relDirection=Convert.ToWS_RelDirection(relDirection);
                    request.orderesRelationshipIds=Convert.ToWS_Array_String(orderesRelationshipIds);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectOrderRelationships", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectOrderRelationshipsResponse response = client.ExecuteRequest<ObjectOrderRelationshipsResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjectSetAttrValues
            /// <summary>
            /// Posts the id and a list of attribute values to /api/ObjectSetAttrValues. Only the
            /// length of the list is logged, and a null list is logged as "&lt;Array, null&gt;" and
            /// still handed to the converter.
            /// </summary>
            public Interface.ServiceResult ObjectSetAttrValues(String id, Interface.AttrValueInfo[] attrValueList)
            {
                LogMethodHeader("ObjectSetAttrValues");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "attrValueList", "<Array, " + (ReferenceEquals(attrValueList,null)?"null":"Length=" + attrValueList.Length.ToString()) + ">");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectSetAttrValuesRequest request=new ObjectSetAttrValuesRequest();
                    request.id=Convert.ToWS_String(id);
                    // The array is converted as a whole by Convert.ToWS_Array_AttrValueInfo. An
                    // exception thrown inside that converter aborts the call before anything is
                    // sent, and the caller receives a technical failure.
                    request.attrValueList=Convert.ToWS_Array_AttrValueInfo(attrValueList);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectSetAttrValues", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectSetAttrValuesResponse response = client.ExecuteRequest<ObjectSetAttrValuesResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjectSetTableAttrValues
            /// <summary>
            /// Posts rows of the same Interface.TableAttrValueRowInfo type that
            /// ObjectGetTableAttrValues returns, so rows read there can be passed straight back
            /// here. Only a success or failure result comes back.
            /// </summary>
            public Interface.ServiceResult ObjectSetTableAttrValues(String id, Interface.TableAttrValueRowInfo[] tableAttrValues)
            {
                LogMethodHeader("ObjectSetTableAttrValues");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "tableAttrValues", "<Array, " + (ReferenceEquals(tableAttrValues,null)?"null":"Length=" + tableAttrValues.Length.ToString()) + ">");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectSetTableAttrValuesRequest request=new ObjectSetTableAttrValuesRequest();
                    request.id=Convert.ToWS_String(id);
                    // The rows are converted before the REST request is created. A conversion
                    // error therefore means no request is sent at all.
                    request.tableAttrValues=Convert.ToWS_Array_TableAttrValueRowInfo(tableAttrValues);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectSetTableAttrValues", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectSetTableAttrValuesResponse response = client.ExecuteRequest<ObjectSetTableAttrValuesResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjectUnLock
            /// <summary>
            /// Posts the id to /api/ObjectUnLock, mirroring ObjectLock, with no values returned
            /// besides the service result.
            /// </summary>
            public Interface.ServiceResult ObjectUnLock(String id)
            {
                LogMethodHeader("ObjectUnLock");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectUnLockRequest request=new ObjectUnLockRequest();
                    request.id=Convert.ToWS_String(id);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectUnLock", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectUnLockResponse response = client.ExecuteRequest<ObjectUnLockResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjectUpdate
            /// <summary>
            /// Sends a complete ObjectInfoEx to /api/ObjectUpdate. Unlike the other object methods
            /// it takes no separate id, so whatever identifies the object travels inside
            /// objectInfo.
            /// </summary>
            public Interface.ServiceResult ObjectUpdate(Interface.ObjectInfoEx objectInfo)
            {
                LogMethodHeader("ObjectUpdate");
                // The object is logged only as a type marker: "<ObjectInfoEx>" when present and
                // "<ObjectInfoEx, null>" when null. None of its fields reach the log.
                LogMethodParams(MethodParametersType.Request,
                    "objectInfo", "<ObjectInfoEx" + (ReferenceEquals(objectInfo,null)?", null":"") + ">");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjectUpdateRequest request=new ObjectUpdateRequest();
                    // The whole object is mapped by a single call to Convert.ToWS_ObjectInfoEx. A
                    // null argument is passed to that converter unchanged, and no check is made
                    // here first.
                    request.objectInfo=Convert.ToWS_ObjectInfoEx(objectInfo);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjectUpdate", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjectUpdateResponse response = client.ExecuteRequest<ObjectUpdateResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjTypeAddSupertype
            /// <summary>
            /// Posts the type id and the supertype id to /api/ObjTypeAddSupertype, returning only
            /// the service result. Nothing here compares the two ids or checks whether the
            /// supertype is already linked.
            /// </summary>
            public Interface.ServiceResult ObjTypeAddSupertype(String id, String supertypeId)
            {
                LogMethodHeader("ObjTypeAddSupertype");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "supertypeId", "[" + supertypeId + "]");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjTypeAddSupertypeRequest request=new ObjTypeAddSupertypeRequest();
                    request.id=Convert.ToWS_String(id);
                    request.supertypeId=Convert.ToWS_String(supertypeId);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeAddSupertype", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeAddSupertypeResponse response = client.ExecuteRequest<ObjTypeAddSupertypeResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjTypeCreate
            /// <summary>
            /// Creates a type from name, display name, description, two flags and a package id, and
            /// returns the created type through objTypeInfo. That value is set only when the result
            /// reports success. The parameter is named _abstract because abstract is a reserved C#
            /// keyword.
            /// </summary>
            public Interface.ServiceResult ObjTypeCreate(String name, String displayName, String description, Boolean _abstract, Boolean bulk, String packageId, out Interface.ObjTypeInfo objTypeInfo)
            {
                LogMethodHeader("ObjTypeCreate");
                // Boolean.ToString() logs "True" or "False", so a call with _abstract false and
                // bulk true logs "[False]" and "[True]".
                LogMethodParams(MethodParametersType.Request,
                    "name", "[" + name + "]",
                    "displayName", "[" + displayName + "]",
                    "description", "[" + description + "]",
                    "_abstract",  "[" + _abstract.ToString() + "]",
                    "bulk",  "[" + bulk.ToString() + "]",
                    "packageId", "[" + packageId + "]");

                Interface.ServiceResult serviceResult=null;
                objTypeInfo=null;
                
                try
                {
                    //Request bauen
                    ObjTypeCreateRequest request=new ObjTypeCreateRequest();
                    request.name=Convert.ToWS_String(name);
                    request.displayName=Convert.ToWS_String(displayName);
                    request.description=Convert.ToWS_String(description);
                    // Both flags pass through Convert.ToWS_Boolean in the same way as the strings
                    // pass through their converter, so every request field is set through Convert.
                    request._abstract=Convert.ToWS_Boolean(_abstract);
                    request.bulk=Convert.ToWS_Boolean(bulk);
                    request.packageId=Convert.ToWS_String(packageId);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeCreate", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeCreateResponse response = client.ExecuteRequest<ObjTypeCreateResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The created type is converted only on success. If the server reports
                        // success but the conversion yields null, the response log shows
                        // "<ObjTypeInfo, null>".
                        objTypeInfo=Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                    }
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        LogMethodParams(MethodParametersType.Response,
                            "objTypeInfo", "<ObjTypeInfo" + (ReferenceEquals(objTypeInfo,null)?", null":"") + ">");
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
            #region ObjTypeCreateAnnotation
            /// <summary>
            /// Posts an annotation type id, a target type and target id, a name, a description and
            /// a package id to /api/ObjTypeCreateAnnotation. The created annotation is returned
            /// through createdAnnotation, which stays null unless the result reports success.
            /// </summary>
            public Interface.ServiceResult ObjTypeCreateAnnotation(String annotationTypeId, Interface.AnnotationTargetType targetType, String targetId, String name, String description, String packageId, out Interface.AnnotationInfo createdAnnotation)
            {
                LogMethodHeader("ObjTypeCreateAnnotation");
                LogMethodParams(MethodParametersType.Request,
                    "annotationTypeId", "[" + annotationTypeId + "]",
                    "targetType",  "[" + targetType.ToString() + "]",
                    "targetId", "[" + targetId + "]",
                    "name", "[" + name + "]",
                    "description", "[" + description + "]",
                    "packageId", "[" + packageId + "]");

                Interface.ServiceResult serviceResult=null;
                createdAnnotation=null;
                
                try
                {
                    //Request bauen
                    ObjTypeCreateAnnotationRequest request=new ObjTypeCreateAnnotationRequest();
                    request.annotationTypeId=Convert.ToWS_String(annotationTypeId);
                    // The target type enum is mapped through Convert.ToWS_AnnotationTargetType,
                    // while targetId is sent as a separate string field next to it.
                    request.targetType=Convert.ToWS_AnnotationTargetType(targetType);
                    request.targetId=Convert.ToWS_String(targetId);
                    request.name=Convert.ToWS_String(name);
                    request.description=Convert.ToWS_String(description);
                    request.packageId=Convert.ToWS_String(packageId);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeCreateAnnotation", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeCreateAnnotationResponse response = client.ExecuteRequest<ObjTypeCreateAnnotationResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The annotation comes back as a request-side object and is turned into
                        // the interface type here. An exception during that conversion replaces
                        // the server's success with a technical failure.
                        createdAnnotation=Convert.ToInterface_AnnotationInfo(response.createdAnnotation);
                    }
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        LogMethodParams(MethodParametersType.Response,
                            "createdAnnotation", "<AnnotationInfo" + (ReferenceEquals(createdAnnotation,null)?", null":"") + ">");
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
            #region ObjTypeCreateAttrDef
            /// <summary>
            /// Adds an attribute definition to the type with the given id and returns only the new
            /// definition's id as a string. The definition's name, display name, description,
            /// storage type and attribute type id are all sent in one request.
            /// </summary>
            public Interface.ServiceResult ObjTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, Interface.AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId)
            {
                LogMethodHeader("ObjTypeCreateAttrDef");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "attrDefName", "[" + attrDefName + "]",
                    "attrDefDisplayName", "[" + attrDefDisplayName + "]",
                    "attrDefDescription", "[" + attrDefDescription + "]",
                    "attrDefStorageType",  "[" + attrDefStorageType.ToString() + "]",
                    "attrTypeId", "[" + attrTypeId + "]");

                Interface.ServiceResult serviceResult=null;
                attrDefId=null;
                
                try
                {
                    //Request bauen
                    ObjTypeCreateAttrDefRequest request=new ObjTypeCreateAttrDefRequest();
                    request.id=Convert.ToWS_String(id);
                    request.attrDefName=Convert.ToWS_String(attrDefName);
                    request.attrDefDisplayName=Convert.ToWS_String(attrDefDisplayName);
                    request.attrDefDescription=Convert.ToWS_String(attrDefDescription);
                    // The storage type enum is converted through Convert.ToWS_AttrStorageType.
                    // When it is logged above, it appears as the enum member's name.
                    request.attrDefStorageType=Convert.ToWS_AttrStorageType(attrDefStorageType);
                    request.attrTypeId=Convert.ToWS_String(attrTypeId);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeCreateAttrDef", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeCreateAttrDefResponse response = client.ExecuteRequest<ObjTypeCreateAttrDefResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The id is converted only on success, so a failed call leaves attrDefId
                        // null.
                        attrDefId=Convert.ToInterface_String(response.attrDefId);
                    }
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        // The new id is logged in brackets: "[abc]" for a returned id, and "[]"
                        // when the conversion produced null or an empty string.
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
            #region ObjTypeDestroy
            /// <summary>
            /// Posts the id to /api/ObjTypeDestroy. Only the service result comes back, and no
            /// object or count is returned to the caller.
            /// </summary>
            public Interface.ServiceResult ObjTypeDestroy(String id)
            {
                LogMethodHeader("ObjTypeDestroy");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]");

                Interface.ServiceResult serviceResult=null;
                
                try
                {
                    //Request bauen
                    ObjTypeDestroyRequest request=new ObjTypeDestroyRequest();
                    request.id=Convert.ToWS_String(id);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeDestroy", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeDestroyResponse response = client.ExecuteRequest<ObjTypeDestroyResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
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
            #region ObjTypeGetConnectableObjTypes
            /// <summary>
            /// Posts a type id and a direction to /api/ObjTypeGetConnectableObjTypes and returns an
            /// array of Interface.RelTypeInfo through relTypeList. That array stays null unless the
            /// result reports success.
            /// </summary>
            public Interface.ServiceResult ObjTypeGetConnectableObjTypes(String id, Interface.RelDirection relDirection, out Interface.RelTypeInfo[] relTypeList)
            {
                LogMethodHeader("ObjTypeGetConnectableObjTypes");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "relDirection",  "[" + relDirection.ToString() + "]");

                Interface.ServiceResult serviceResult=null;
                relTypeList=null;
                
                try
                {
                    //Request bauen
                    ObjTypeGetConnectableObjTypesRequest request=new ObjTypeGetConnectableObjTypesRequest();
                    request.id=Convert.ToWS_String(id);
                    request.relDirection=Convert.ToWS_RelDirection(relDirection);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeGetConnectableObjTypes", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeGetConnectableObjTypesResponse response = client.ExecuteRequest<ObjTypeGetConnectableObjTypesResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The conversion happens before logging, so an exception here gives a
                        // technical failure and leaves relTypeList null.
                        relTypeList=Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                    }
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        LogMethodParams(MethodParametersType.Response,
                            "relTypeList", "<Array, " + (ReferenceEquals(relTypeList,null)?"null":"Length=" + relTypeList.Length.ToString()) + ">");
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
            #region ObjTypeGetDetails
            /// <summary>
            /// Fetches one type together with its supertypes, its subtypes and its attribute
            /// definitions in a single request. The inherited flag is sent to the server as given.
            /// All four out values are reset at the start and filled only after a successful
            /// result.
            /// </summary>
            public Interface.ServiceResult ObjTypeGetDetails(String id, Boolean inherited, out Interface.ObjTypeInfo objTypeInfo, out Interface.ObjTypeInfo[] supertypesList, out Interface.ObjTypeInfo[] subtypesList, out Interface.AttrDefInfo[] attrDefList)
            {
                LogMethodHeader("ObjTypeGetDetails");
                LogMethodParams(MethodParametersType.Request,
                    "id", "[" + id + "]",
                    "inherited",  "[" + inherited.ToString() + "]");

                Interface.ServiceResult serviceResult=null;
                // All four out parameters must be assigned before the try block, because an
                // exception can leave the method through the catch block with any of them not yet
                // set.
                objTypeInfo=null;
                supertypesList=null;
                subtypesList=null;
                attrDefList=null;
                
                try
                {
                    //Request bauen
                    ObjTypeGetDetailsRequest request=new ObjTypeGetDetailsRequest();
                    request.id=Convert.ToWS_String(id);
                    request.inherited=Convert.ToWS_Boolean(inherited);
                                
                    //Request senden
                    var restRequest = new RestSharp.RestRequest("/api/ObjTypeGetDetails", RestSharp.Method.POST);
                    restRequest.AddJsonBody(request);
                    ObjTypeGetDetailsResponse response = client.ExecuteRequest<ObjTypeGetDetailsResponse>(restRequest);
                    serviceResult = CreateServiceResult(response.serviceResult);
                    if (serviceResult.Success)
                    {
                        // The four conversions run one after another. If a later one throws, for
                        // example the conversion for attrDefList, the earlier out values already
                        // hold converted data while the returned result is a technical failure.
                        // Callers should therefore read the out values only when Success is true.
                        objTypeInfo=Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
                        supertypesList=Convert.ToInterface_Array_ObjTypeInfo(response.supertypesList);
                        subtypesList=Convert.ToInterface_Array_ObjTypeInfo(response.subtypesList);
                        attrDefList=Convert.ToInterface_Array_AttrDefInfo(response.attrDefList);
                    }
                    LogServiceResult(serviceResult, FailedServiceResultType.Service);
                    if (serviceResult.Success)
                    {
                        // The single type is logged as a null marker and each of the three arrays
                        // by its length, so the log shows what came back without listing any
                        // contents.
                        LogMethodParams(MethodParametersType.Response,
                            "objTypeInfo", "<ObjTypeInfo" + (ReferenceEquals(objTypeInfo,null)?", null":"") + ">",
                            "supertypesList", "<Array, " + (ReferenceEquals(supertypesList,null)?"null":"Length=" + supertypesList.Length.ToString()) + ">",
                            "subtypesList", "<Array, " + (ReferenceEquals(subtypesList,null)?"null":"Length=" + subtypesList.Length.ToString()) + ">",
                            "attrDefList", "<Array, " + (ReferenceEquals(attrDefList,null)?"null":"Length=" + attrDefList.Length.ToString()) + ">");
                    }
                }
                catch (Exception e)
                {
                    // Any exception from building, sending or converting ends here. The out values
                    // keep whatever had been assigned before the exception.
                    serviceResult = CreateServiceResultFailed(e);
                    LogServiceResult(serviceResult, FailedServiceResultType.Technical);
                }
                return serviceResult;
            }
            #endregion
    }
}
