/*
 * Client-side calls for relation types and their attribute definitions, each sending one request
 * to a REST endpoint and returning a ServiceResult. Every method follows the same path: it logs
 * the method name and request arguments, copies the arguments into a request object through
 * Convert.ToWS_* helpers, and POSTs it as JSON to "/api/" plus its own method name. It then builds
 * a ServiceResult from the response's serviceResult and converts out values back with
 * Convert.ToInterface_* only when that result reports success. Any exception inside the try block
 * becomes a failed result logged as a technical failure instead of reaching the caller. The
 * methods share the client field and the logging helpers, and none of them writes state that
 * another call reads.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioServiceImpl, RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioService
    {
        #region IStudioServiceImpl Members
        /// <summary>
        /// Fetches one relation attribute definition by id. The ServiceResult is the only status
        /// signal: relAttrDefInfo stays null whenever the result is not successful, so callers must
        /// check result.Success before reading it.
        /// </summary>
        public Interface.ServiceResult RelAttrDefGetInfo(string relAttrDefId, out Interface.RelAttrDefInfo relAttrDefInfo)
        {
            // The header is logged before anything can fail, so even a call that throws right away
            // leaves its method name in the log.
            LogMethodHeader("RelAttrDefGetInfo");
            // The array alternates name and value entries. Each value is wrapped in brackets, and
            // C# string concatenation turns null into an empty string, so both a null and an empty
            // id log as "[]", while "a1" logs as "[a1]".
            LogMethodParams(MethodParametersType.Request, new string[] {
                "relAttrDefId", "[" + relAttrDefId + "]"
            });
            
            // Both the result and the out value are assigned before the try block. C# requires
            // every out parameter to be assigned on all paths, including the catch path, and this
            // also makes a failed call hand back null.
            Interface.ServiceResult result = null;
            relAttrDefInfo = null;
            try
            {
                RelAttrDefGetInfoRequest request = new RelAttrDefGetInfoRequest();
                // Each interface-side argument goes through its matching Convert.ToWS_* helper
                // before it is placed on the request object sent over the wire.
                request.relAttrDefId = Convert.ToWS_String(relAttrDefId);
                // Every endpoint in this class is called with POST and a JSON body, reads
                // included. The path is "/api/" followed by the method name, so renaming a method
                // here does not change the endpoint it calls.
                var rsRequest = new RestSharp.RestRequest("/api/RelAttrDefGetInfo", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                // Whatever ExecuteRequest throws is handled by the catch below. A null response
                // would also end there, because reading response.serviceResult on null raises a
                // NullReferenceException.
                RelAttrDefGetInfoResponse response = client.ExecuteRequest<RelAttrDefGetInfoResponse>(rsRequest);

                // A result built from the service's own status can still be a failure. That case
                // differs from the catch path, which covers exceptions on the client side.
                result = CreateServiceResult(response.serviceResult);
                // Response payloads are converted only on success. On failure the service's
                // payload is ignored, and the out value keeps the null set above.
                if(result.Success)
                {
                    relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(response.relAttrDefInfo);
                }

                // FailedServiceResultType.Service marks a failure reported by the remote service.
                // The catch block uses Technical instead, which lets the log tell the two kinds
                // apart.
                LogServiceResult(result, FailedServiceResultType.Service);
                // Response values are logged only on success. An object is logged as a type marker
                // rather than its contents: "<RelAttrDefInfo>" when present, "<RelAttrDefInfo,
                // null>" when the converter returned null.
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "relAttrDefInfo", "<RelAttrDefInfo" + (relAttrDefInfo == null ? ", null" : "") + ">"
                });
            }
            catch (System.Exception e)
            {
                // Any exception in the try block, whether from conversion, the request, or
                // logging, is turned into a failed ServiceResult, so this method never throws to
                // its caller from within it.
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            // At this point result is never null, because either the try block or the catch block
            // has assigned it.
            return result;
        }

        /// <summary>
        /// Turns indexing on or off for a relation attribute definition. There are no out values,
        /// so the returned ServiceResult is the whole outcome.
        /// </summary>
        public Interface.ServiceResult RelAttrDefSetIndexed(string id, bool indexed)
        {
            LogMethodHeader("RelAttrDefSetIndexed");
            // A bool logs through ToString, so indexed = true appears as "[True]" and false as
            // "[False]".
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "indexed", "[" + indexed.ToString() + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelAttrDefSetIndexedRequest request = new RelAttrDefSetIndexedRequest();
                request.id = Convert.ToWS_String(id);
                // The bool goes through Convert.ToWS_Boolean like every other argument, keeping
                // one conversion path from interface types to request fields.
                request.indexed = Convert.ToWS_Boolean(indexed);
                var rsRequest = new RestSharp.RestRequest("/api/RelAttrDefSetIndexed", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelAttrDefSetIndexedResponse response = client.ExecuteRequest<RelAttrDefSetIndexedResponse>(rsRequest);

                // With no payload to copy back, the result built here is the only thing taken from
                // the response.
                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                // For calls with no outputs, the success-only response log is made with an empty
                // array, which keeps the same call sequence as methods that return values.
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Attaches an object type to a relation type on the side given by direction. Its
        /// counterpart RelTypeRemoveObjType takes the same three arguments.
        /// </summary>
        public Interface.ServiceResult RelTypeAddObjType(string id, string objTypeId, Interface.Direction direction)
        {
            LogMethodHeader("RelTypeAddObjType");
            // The enum argument logs through ToString, which yields the member name rather than
            // its numeric value.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "objTypeId", "[" + objTypeId + "]",
                "direction", "[" + direction.ToString() + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeAddObjTypeRequest request = new RelTypeAddObjTypeRequest();
                request.id = Convert.ToWS_String(id);
                request.objTypeId = Convert.ToWS_String(objTypeId);
                // The direction enum is mapped to its wire form before sending; nothing is checked
                // here on the client side.
                request.direction = Convert.ToWS_Direction(direction);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeAddObjType", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeAddObjTypeResponse response = client.ExecuteRequest<RelTypeAddObjTypeResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Creates a relation type from ten inputs, including separate descriptions, cardinalities
        /// and ordering flags for the from and to ends, and returns the new id through the out
        /// parameter.
        /// </summary>
        public Interface.ServiceResult RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Interface.Cardinality cardinalityFrom, Interface.Cardinality cardinalityTo, bool orderedFrom, bool orderedTo, string packageName, out string id)
        {
            LogMethodHeader("RelTypeCreate");
            // All ten inputs are logged, one name and value pair each, in the same order as the
            // method's parameters.
            LogMethodParams(MethodParametersType.Request, new string[] {
                "name", "[" + name + "]",
                "displayName", "[" + displayName + "]",
                "description", "[" + description + "]",
                "descriptionFrom", "[" + descriptionFrom + "]",
                "descriptionTo", "[" + descriptionTo + "]",
                "cardinalityFrom", "[" + cardinalityFrom.ToString() + "]",
                "cardinalityTo", "[" + cardinalityTo.ToString() + "]",
                "orderedFrom", "[" + orderedFrom.ToString() + "]",
                "orderedTo", "[" + orderedTo.ToString() + "]",
                "packageName", "[" + packageName + "]"
            });
            
            Interface.ServiceResult result = null;
            // id starts as null and changes only on success, so a null id after the call means no
            // type was reported as created.
            id = null;
            try
            {
                RelTypeCreateRequest request = new RelTypeCreateRequest();
                request.name = Convert.ToWS_String(name);
                request.displayName = Convert.ToWS_String(displayName);
                request.description = Convert.ToWS_String(description);
                request.descriptionFrom = Convert.ToWS_String(descriptionFrom);
                request.descriptionTo = Convert.ToWS_String(descriptionTo);
                // The from and to cardinalities are converted separately, so the two ends of the
                // relation can differ.
                request.cardinalityFrom = Convert.ToWS_Cardinality(cardinalityFrom);
                request.cardinalityTo = Convert.ToWS_Cardinality(cardinalityTo);
                request.orderedFrom = Convert.ToWS_Boolean(orderedFrom);
                request.orderedTo = Convert.ToWS_Boolean(orderedTo);
                request.packageName = Convert.ToWS_String(packageName);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeCreate", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeCreateResponse response = client.ExecuteRequest<RelTypeCreateResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // The new id is read from the response only when the service reports success.
                    id = Convert.ToInterface_String(response.id);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                // A successful response without an id would log as "[]", since a null string
                // concatenates as empty.
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "id", "[" + id + "]"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Adds an attribute definition to relation type id and returns the new definition's id.
        /// The definition's name, display name, description, storage type and attribute type id are
        /// all sent in one request.
        /// </summary>
        public Interface.ServiceResult RelTypeCreateAttrDef(string id, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
        {
            LogMethodHeader("RelTypeCreateAttrDef");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "attrDefName", "[" + attrDefName + "]",
                "attrDefDisplayName", "[" + attrDefDisplayName + "]",
                "attrDefDescription", "[" + attrDefDescription + "]",
                "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]",
                "attrTypeId", "[" + attrTypeId + "]"
            });
            
            Interface.ServiceResult result = null;
            // attrDefId is cleared up front, so a failure never leaves a value from an earlier
            // call in the caller's variable.
            attrDefId = null;
            try
            {
                RelTypeCreateAttrDefRequest request = new RelTypeCreateAttrDefRequest();
                request.id = Convert.ToWS_String(id);
                request.attrDefName = Convert.ToWS_String(attrDefName);
                request.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
                request.attrDefDescription = Convert.ToWS_String(attrDefDescription);
                // The storage type enum needs its own converter; the other five arguments are
                // strings.
                request.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
                request.attrTypeId = Convert.ToWS_String(attrTypeId);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeCreateAttrDef", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeCreateAttrDefResponse response = client.ExecuteRequest<RelTypeCreateAttrDefResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // As with RelTypeCreate, the new id is copied back only on success.
                    attrDefId = Convert.ToInterface_String(response.attrDefId);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "attrDefId", "[" + attrDefId + "]"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Deletes relation type id. The client passes the id through unchanged and leaves every
        /// rule about what may be deleted to the service's result.
        /// </summary>
        public Interface.ServiceResult RelTypeDestroy(string id)
        {
            LogMethodHeader("RelTypeDestroy");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeDestroyRequest request = new RelTypeDestroyRequest();
                request.id = Convert.ToWS_String(id);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeDestroy", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                // The response carries only a serviceResult for this call, so the typed response
                // object is read for nothing else.
                RelTypeDestroyResponse response = client.ExecuteRequest<RelTypeDestroyResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Lists the attribute definitions of relation type id as an array of RelAttrDefInfo. The
        /// array is null after any failure.
        /// </summary>
        public Interface.ServiceResult RelTypeGetAttrDefs(string id, out Interface.RelAttrDefInfo[] attrDefList)
        {
            LogMethodHeader("RelTypeGetAttrDefs");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]"
            });
            
            Interface.ServiceResult result = null;
            attrDefList = null;
            try
            {
                RelTypeGetAttrDefsRequest request = new RelTypeGetAttrDefsRequest();
                request.id = Convert.ToWS_String(id);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetAttrDefs", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetAttrDefsResponse response = client.ExecuteRequest<RelTypeGetAttrDefsResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // The whole array goes through a single array converter rather than a
                    // per-element loop here.
                    attrDefList = Convert.ToInterface_Array_RelAttrDefInfo(response.attrDefList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                // Arrays are logged by length only, never by content. Four definitions log as
                // "<Array, Length=4>", and a null array from the converter logs as "<Array,
                // null>".
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Asks the service for relation types compatible with a pair of object types, sending both
        /// ids in one request, and returns the matching RelTypeInfo array.
        /// </summary>
        public Interface.ServiceResult RelTypeGetCompatibleList(string objTypeFromId, string objTypeToId, out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("RelTypeGetCompatibleList");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "objTypeFromId", "[" + objTypeFromId + "]",
                "objTypeToId", "[" + objTypeToId + "]"
            });
            
            Interface.ServiceResult result = null;
            relTypeList = null;
            try
            {
                RelTypeGetCompatibleListRequest request = new RelTypeGetCompatibleListRequest();
                // The from and to ids go into separate request fields, so swapping the arguments
                // changes the query that is sent.
                request.objTypeFromId = Convert.ToWS_String(objTypeFromId);
                request.objTypeToId = Convert.ToWS_String(objTypeToId);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetCompatibleList", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetCompatibleListResponse response = client.ExecuteRequest<RelTypeGetCompatibleListResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // The list uses the same array converter as RelTypeGetList, so both return the
                    // same RelTypeInfo shape.
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Reads the extended flag of relation type id through a bool out parameter.
        /// </summary>
        public Interface.ServiceResult RelTypeGetExtended(string id, out bool extended)
        {
            LogMethodHeader("RelTypeGetExtended");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]"
            });
            
            Interface.ServiceResult result = null;
            // A bool out value can't be null, so failure is signaled only by the result. A false
            // flag after a failed call is just this default and does not come from the service.
            extended = false;
            try
            {
                RelTypeGetExtendedRequest request = new RelTypeGetExtendedRequest();
                request.id = Convert.ToWS_String(id);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetExtended", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetExtendedResponse response = client.ExecuteRequest<RelTypeGetExtendedResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // The wire value is converted back to a plain bool only on success.
                    extended = Convert.ToInterface_Boolean(response.extended);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                // The flag logs through ToString, for example "[True]" after a successful read of
                // an extended type.
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "extended", "[" + extended.ToString() + "]"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Looks up a relation type by id. RelTypeGetInfoByName below returns the same RelTypeInfo
        /// shape but selects the type by name.
        /// </summary>
        public Interface.ServiceResult RelTypeGetInfo(string id, out Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeGetInfo");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]"
            });
            
            Interface.ServiceResult result = null;
            relTypeInfo = null;
            try
            {
                RelTypeGetInfoRequest request = new RelTypeGetInfoRequest();
                request.id = Convert.ToWS_String(id);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetInfo", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetInfoResponse response = client.ExecuteRequest<RelTypeGetInfoResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    // The single-object converter used here is also used by RelTypeGetInfoByName,
                    // so both lookups return the same interface type.
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(response.relTypeInfo);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Looks up a relation type by name instead of id. The method is otherwise identical to
        /// RelTypeGetInfo, with relTypeInfo null after any failure.
        /// </summary>
        public Interface.ServiceResult RelTypeGetInfoByName(string name, out Interface.RelTypeInfo relTypeInfo)
        {
            LogMethodHeader("RelTypeGetInfoByName");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "name", "[" + name + "]"
            });
            
            Interface.ServiceResult result = null;
            relTypeInfo = null;
            try
            {
                RelTypeGetInfoByNameRequest request = new RelTypeGetInfoByNameRequest();
                // The name is sent as given, with no trimming or case change on the client side.
                request.name = Convert.ToWS_String(name);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetInfoByName", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetInfoByNameResponse response = client.ExecuteRequest<RelTypeGetInfoByNameResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    relTypeInfo = Convert.ToInterface_RelTypeInfo(response.relTypeInfo);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "relTypeInfo", "<RelTypeInfo" + (relTypeInfo == null ? ", null" : "") + ">"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Returns all relation types the service reports, with no filter arguments.
        /// </summary>
        public Interface.ServiceResult RelTypeGetList(out Interface.RelTypeInfo[] relTypeList)
        {
            LogMethodHeader("RelTypeGetList");
            // With no inputs, the request log gets an empty array but still runs, so every call
            // records a request entry.
            LogMethodParams(MethodParametersType.Request, new string[] {
            });
            
            Interface.ServiceResult result = null;
            relTypeList = null;
            try
            {
                // The request object has no fields set, yet it is still sent as a JSON body like
                // every other call.
                RelTypeGetListRequest request = new RelTypeGetListRequest();
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeGetList", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeGetListResponse response = client.ExecuteRequest<RelTypeGetListResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                if(result.Success)
                {
                    relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
                }

                LogServiceResult(result, FailedServiceResultType.Service);
                // As with the other list calls, only the length is logged. An empty list logs as
                // "<Array, Length=0>", which can be told apart from "<Array, null>".
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">"
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Moves relation type id into the package packageId. RelTypeCreate, by contrast, takes a
        /// package name.
        /// </summary>
        public Interface.ServiceResult RelTypeMoveTo(string id, string packageId)
        {
            LogMethodHeader("RelTypeMoveTo");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "packageId", "[" + packageId + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeMoveToRequest request = new RelTypeMoveToRequest();
                request.id = Convert.ToWS_String(id);
                // The target package is sent by id, which differs from the packageName string used
                // at creation.
                request.packageId = Convert.ToWS_String(packageId);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeMoveTo", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeMoveToResponse response = client.ExecuteRequest<RelTypeMoveToResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Removes attribute definition attrDefId from relation type id. It is the reverse of
        /// RelTypeCreateAttrDef, which returns such an id.
        /// </summary>
        public Interface.ServiceResult RelTypeRemoveAttrDef(string id, string attrDefId)
        {
            LogMethodHeader("RelTypeRemoveAttrDef");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "attrDefId", "[" + attrDefId + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeRemoveAttrDefRequest request = new RelTypeRemoveAttrDefRequest();
                request.id = Convert.ToWS_String(id);
                // Both ids are sent as plain strings, and the request does not say whether the
                // definition must belong to the given type.
                request.attrDefId = Convert.ToWS_String(attrDefId);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeRemoveAttrDef", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeRemoveAttrDefResponse response = client.ExecuteRequest<RelTypeRemoveAttrDefResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Detaches an object type from a relation type on the given side, using the same arguments
        /// as RelTypeAddObjType.
        /// </summary>
        public Interface.ServiceResult RelTypeRemoveObjType(string id, string objTypeId, Interface.Direction direction)
        {
            LogMethodHeader("RelTypeRemoveObjType");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "objTypeId", "[" + objTypeId + "]",
                "direction", "[" + direction.ToString() + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeRemoveObjTypeRequest request = new RelTypeRemoveObjTypeRequest();
                request.id = Convert.ToWS_String(id);
                request.objTypeId = Convert.ToWS_String(objTypeId);
                // The direction is converted with the same helper as in RelTypeAddObjType, so the
                // add and remove calls send matching wire values.
                request.direction = Convert.ToWS_Direction(direction);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeRemoveObjType", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeRemoveObjTypeResponse response = client.ExecuteRequest<RelTypeRemoveObjTypeResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends an array of attribute definition ids for relation type id to the service in one
        /// request.
        /// </summary>
        public Interface.ServiceResult RelTypeSetAttrDefIndices(string id, string[] attrDefIds)
        {
            LogMethodHeader("RelTypeSetAttrDefIndices");
            // The id array is logged by length only. A null array logs as "<Array, null>", and
            // three ids log as "<Array, Length=3>".
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "attrDefIds", "<Array, " + (attrDefIds == null ? "null" : "Length=" + attrDefIds.Length.ToString()) + ">"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeSetAttrDefIndicesRequest request = new RelTypeSetAttrDefIndicesRequest();
                request.id = Convert.ToWS_String(id);
                // The whole array goes through one array converter, which keeps the order of the
                // ids as given.
                request.attrDefIds = Convert.ToWS_Array_String(attrDefIds);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeSetAttrDefIndices", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeSetAttrDefIndicesResponse response = client.ExecuteRequest<RelTypeSetAttrDefIndicesResponse>(rsRequest);

                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sets the extended flag of relation type id, which RelTypeGetExtended reads back.
        /// </summary>
        public Interface.ServiceResult RelTypeSetExtended(string id, bool extended)
        {
            LogMethodHeader("RelTypeSetExtended");
            LogMethodParams(MethodParametersType.Request, new string[] {
                "id", "[" + id + "]",
                "extended", "[" + extended.ToString() + "]"
            });
            
            Interface.ServiceResult result = null;
            try
            {
                RelTypeSetExtendedRequest request = new RelTypeSetExtendedRequest();
                request.id = Convert.ToWS_String(id);
                // The flag is converted through the same bool helper that RelAttrDefSetIndexed
                // uses.
                request.extended = Convert.ToWS_Boolean(extended);
                var rsRequest = new RestSharp.RestRequest("/api/RelTypeSetExtended", RestSharp.Method.POST);
                rsRequest.AddJsonBody(request);
                RelTypeSetExtendedResponse response = client.ExecuteRequest<RelTypeSetExtendedResponse>(rsRequest);

                // Only the service's status comes back, so the caller must call RelTypeGetExtended
                // to see the stored value.
                result = CreateServiceResult(response.serviceResult);
                

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success) LogMethodParams(MethodParametersType.Response, new string[] {
                
                });
            }
            catch (System.Exception e)
            {
                result = CreateServiceResultFailed(e);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }
        #endregion
    }
}
