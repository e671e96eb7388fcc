/*
 * Wraps object type and package operations of the studio service as synchronous REST calls that
 * return a ServiceResult instead of throwing. Every method follows the same path. It logs the
 * method name and the request arguments, copies the arguments into a request object for that
 * operation through the Convert.ToWS_* helpers, and POSTs that object as JSON through the shared
 * client to "/api/" plus the method name. It then maps the response's serviceResult through
 * CreateServiceResult, and fills out values through Convert.ToInterface_* only when that result
 * reports success. An exception inside the call becomes a failed result and is logged as
 * technical, while a failure reported by the server is logged as a service failure.
 */
using System;
using System.Net;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Sends an object type id and an attribute definition id to the remove endpoint. The
        /// operation has no out values, so the returned ServiceResult is the only outcome the
        /// caller gets, and it is never null once the try or the catch has run.
        /// </summary>
        public Interface.ServiceResult ObjTypeRemoveAttrDef(String id, String attrDefId)
        {
            // The header and the request argument log run before the try block, so an exception
            // raised while logging them reaches the caller instead of becoming a failed result.
            LogMethodHeader("ObjTypeRemoveAttrDef");
            // Strings are wrapped in brackets so leading or trailing blanks stay visible.
            // Concatenating null in C# yields an empty string, so a null id and an empty id both
            // log as "[]".
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "attrDefId", "["+attrDefId+"]"
                );
            // Starts as null and is assigned in the try or in the catch, so the value returned
            // below is always a result built by CreateServiceResult or CreateServiceResultFailed.
            Interface.ServiceResult serviceResult = null;
            try
            {
                // AddJsonBody serializes this object's field names, so the fields must keep the
                // names the endpoint expects.
                ObjTypeRemoveAttrDefRequest request = new ObjTypeRemoveAttrDefRequest();
request.id = Convert.ToWS_String(id);
request.attrDefId = Convert.ToWS_String(attrDefId);

                // The route is "/api/" followed by the exact method name. Every operation here
                // uses POST, including the ones that only read data.
                var baseReq = new RestRequest("/api/ObjTypeRemoveAttrDef", Method.POST);
                baseReq.AddJsonBody(request);
                // If ExecuteRequest returns null, reading response.serviceResult throws a
                // NullReferenceException, and the catch below reports it as a technical failure.
                ObjTypeRemoveAttrDefResponse response = client.ExecuteRequest<ObjTypeRemoveAttrDefResponse>(baseReq);

                // The server's result is converted before anything else is read, because its
                // Success flag decides both what is logged and, in the methods with out values,
                // whether those values are filled.
                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

                // The Service kind marks a failure reported by the server, as opposed to the
                // Technical kind used in the catch for exceptions.
                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                // Response logging happens only on success. With no out values here, it logs the
                // response kind without named parameters.
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                // Catches any exception from building, sending, deserializing or converting, so no
                // exception escapes from the body of the try.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Follows the same call pattern as ObjTypeRemoveAttrDef, posting the object type id and
        /// the supertype id to its own endpoint. The ServiceResult is the only output.
        /// </summary>
        public Interface.ServiceResult ObjTypeRemoveSupertype(String id, String supertypeId)
        {
            LogMethodHeader("ObjTypeRemoveSupertype");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "supertypeId", "["+supertypeId+"]"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                ObjTypeRemoveSupertypeRequest request = new ObjTypeRemoveSupertypeRequest();
request.id = Convert.ToWS_String(id);
request.supertypeId = Convert.ToWS_String(supertypeId);

                var baseReq = new RestRequest("/api/ObjTypeRemoveSupertype", Method.POST);
                baseReq.AddJsonBody(request);
                ObjTypeRemoveSupertypeResponse response = client.ExecuteRequest<ObjTypeRemoveSupertypeResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Sends an object type id together with an array of attribute definition ids. The request
        /// log shows only the array's size: three ids log as "&lt;Array, Length=3&gt;", an empty
        /// array as "&lt;Array, Length=0&gt;" and a null array as "&lt;Array, null&gt;".
        /// </summary>
        public Interface.ServiceResult ObjTypeSetAttrDefIndices(String id, String[] attrDefIds)
        {
            LogMethodHeader("ObjTypeSetAttrDefIndices");
            // The null check comes before reading Length, so a null array is logged rather than
            // throwing outside the try, where it would reach the caller.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "attrDefIds", "<Array, "+((attrDefIds == null)?"null":"Length="+attrDefIds.Length.ToString())+">"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                ObjTypeSetAttrDefIndicesRequest request = new ObjTypeSetAttrDefIndicesRequest();
request.id = Convert.ToWS_String(id);
// The whole array goes through one converter, Convert.ToWS_Array_String, rather than element by
// element through ToWS_String.
request.attrDefIds = Convert.ToWS_Array_String(attrDefIds);

                var baseReq = new RestRequest("/api/ObjTypeSetAttrDefIndices", Method.POST);
                baseReq.AddJsonBody(request);
                ObjTypeSetAttrDefIndicesResponse response = client.ExecuteRequest<ObjTypeSetAttrDefIndicesResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Sends an object type id and the extended flag. The flag is logged through
        /// Boolean.ToString, so true appears as "[True]" and false as "[False]".
        /// </summary>
        public Interface.ServiceResult ObjTypeSetExtended(String id, Boolean extended)
        {
            LogMethodHeader("ObjTypeSetExtended");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "extended", "["+extended.ToString()+"]"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                ObjTypeSetExtendedRequest request = new ObjTypeSetExtendedRequest();
request.id = Convert.ToWS_String(id);
// Boolean is a value type, so unlike the string arguments this one can never be null when it
// reaches Convert.ToWS_Boolean.
request.extended = Convert.ToWS_Boolean(extended);

                var baseReq = new RestRequest("/api/ObjTypeSetExtended", Method.POST);
                baseReq.AddJsonBody(request);
                ObjTypeSetExtendedResponse response = client.ExecuteRequest<ObjTypeSetExtendedResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Sends one whole ObjTypeInfo instead of separate fields. Only its presence is logged: a
        /// null argument logs "&lt;ObjTypeInfo, null&gt;" and any other value logs
        /// "&lt;ObjTypeInfo&gt;", so none of its contents appear in the log.
        /// </summary>
        public Interface.ServiceResult ObjTypeUpdate(Interface.ObjTypeInfo objTypeInfo)
        {
            LogMethodHeader("ObjTypeUpdate");
            LogMethodParams(MethodParametersType.Request, "objTypeInfo", "<ObjTypeInfo"+((objTypeInfo == null)?", null":"")+">"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                ObjTypeUpdateRequest request = new ObjTypeUpdateRequest();
// The object is mapped in a single Convert.ToWS_ObjTypeInfo call, so a field added to the
// interface type reaches the server only if that converter copies it.
request.objTypeInfo = Convert.ToWS_ObjTypeInfo(objTypeInfo);

                var baseReq = new RestRequest("/api/ObjTypeUpdate", Method.POST);
                baseReq.AddJsonBody(request);
                ObjTypeUpdateResponse response = client.ExecuteRequest<ObjTypeUpdateResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Sends the object type id, the attribute definition id, three descriptive strings and a
        /// storage type. Every string is logged in brackets, so a long description is written to
        /// the log in full.
        /// </summary>
        public Interface.ServiceResult ObjTypeUpdateAttrDef(String id, String attrDefId, String attrDefName, String attrDefDisplayName, String attrDefDescription, Interface.AttrStorageType attrDefStorageType)
        {
            LogMethodHeader("ObjTypeUpdateAttrDef");
            // Enum.ToString prints the member name of attrDefStorageType, or the bare number when
            // the value matches no defined member.
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "attrDefId", "["+attrDefId+"]"
                , "attrDefName", "["+attrDefName+"]"
                , "attrDefDisplayName", "["+attrDefDisplayName+"]"
                , "attrDefDescription", "["+attrDefDescription+"]"
                , "attrDefStorageType", "["+attrDefStorageType.ToString()+"]"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                ObjTypeUpdateAttrDefRequest request = new ObjTypeUpdateAttrDefRequest();
request.id = Convert.ToWS_String(id);
request.attrDefId = Convert.ToWS_String(attrDefId);
request.attrDefName = Convert.ToWS_String(attrDefName);
request.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
request.attrDefDescription = Convert.ToWS_String(attrDefDescription);
// The interface enum is mapped to the wire type through its own converter, so a new enum member
// needs a matching case there to travel correctly.
request.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);

                var baseReq = new RestRequest("/api/ObjTypeUpdateAttrDef", Method.POST);
                baseReq.AddJsonBody(request);
                ObjTypeUpdateAttrDefResponse response = client.ExecuteRequest<ObjTypeUpdateAttrDefResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Posts a package id and the id of another package to the add dependency endpoint. It has
        /// no out values, so only the ServiceResult says whether the server accepted the link.
        /// </summary>
        public Interface.ServiceResult PackageAddDependency(String id, String toPackageId)
        {
            LogMethodHeader("PackageAddDependency");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                , "toPackageId", "["+toPackageId+"]"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                PackageAddDependencyRequest request = new PackageAddDependencyRequest();
request.id = Convert.ToWS_String(id);
request.toPackageId = Convert.ToWS_String(toPackageId);

                var baseReq = new RestRequest("/api/PackageAddDependency", Method.POST);
                baseReq.AddJsonBody(request);
                PackageAddDependencyResponse response = client.ExecuteRequest<PackageAddDependencyResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Sends name, displayName, description and version for a new package. This is the only
        /// method here whose out value is a single string: the id read from the response.
        /// </summary>
        public Interface.ServiceResult PackageCreate(String name, String displayName, String description, String version, out String id)
        {
            LogMethodHeader("PackageCreate");
            LogMethodParams(MethodParametersType.Request, "name", "["+name+"]"
                , "displayName", "["+displayName+"]"
                , "description", "["+description+"]"
                , "version", "["+version+"]"
                );
            Interface.ServiceResult serviceResult = null;
            // Assigning null before the try satisfies C#'s rule that an out parameter is set on
            // every path, including the catch. It also gives the caller null after any failure.
            id = null;
            try
            {
                PackageCreateRequest request = new PackageCreateRequest();
request.name = Convert.ToWS_String(name);
request.displayName = Convert.ToWS_String(displayName);
request.description = Convert.ToWS_String(description);
request.version = Convert.ToWS_String(version);

                var baseReq = new RestRequest("/api/PackageCreate", Method.POST);
                baseReq.AddJsonBody(request);
                PackageCreateResponse response = client.ExecuteRequest<PackageCreateResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                // The response's id is read only when the server reports success. On failure the
                // caller gets null even if the response carried an id.
                if (success)
                {
                    id = Convert.ToInterface_String(response.id);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // The id is logged after conversion, so the log shows the value the caller
                    // actually receives, for example "[" + id + "]".
                    LogMethodParams(MethodParametersType.Response, "id", "["+id+"]"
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
        /// Posts a single package id to the destroy endpoint. Its only output is the ServiceResult,
        /// and success is logged with no named response values.
        /// </summary>
        public Interface.ServiceResult PackageDestroy(String id)
        {
            LogMethodHeader("PackageDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            try
            {
                PackageDestroyRequest request = new PackageDestroyRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageDestroy", Method.POST);
                baseReq.AddJsonBody(request);
                PackageDestroyResponse response = client.ExecuteRequest<PackageDestroyResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;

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
        /// Returns the export as a Byte[] rather than a string, so the caller gets the content in
        /// binary form through the out parameter.
        /// </summary>
        public Interface.ServiceResult PackageExportXml(String id, out Byte[] xmlContent)
        {
            LogMethodHeader("PackageExportXml");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            // Reset before the try so that a failed or thrown call leaves the caller with null
            // rather than a partial array.
            xmlContent = null;
            try
            {
                PackageExportXmlRequest request = new PackageExportXmlRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageExportXml", Method.POST);
                baseReq.AddJsonBody(request);
                PackageExportXmlResponse response = client.ExecuteRequest<PackageExportXmlResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // Convert.ToInterface_Binary maps the response field to a Byte[]. Only its
                    // length is logged: a 2048 byte export logs "<Array, Length=2048>", so the
                    // content itself is never written to the log.
                    xmlContent = Convert.ToInterface_Binary(response.xmlContent);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "xmlContent", "<Array, "+((xmlContent == null)?"null":"Length="+xmlContent.Length.ToString())+">"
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
        /// Unlike the other package methods here, this one names its argument and request field
        /// packageId instead of id, so the JSON body carries "packageId".
        /// </summary>
        public Interface.ServiceResult PackageGetAnnotationObjects(String packageId, out Interface.AnnotationInfo[] annotations)
        {
            LogMethodHeader("PackageGetAnnotationObjects");
            LogMethodParams(MethodParametersType.Request, "packageId", "["+packageId+"]"
                );
            Interface.ServiceResult serviceResult = null;
            annotations = null;
            try
            {
                PackageGetAnnotationObjectsRequest request = new PackageGetAnnotationObjectsRequest();
request.packageId = Convert.ToWS_String(packageId);

                var baseReq = new RestRequest("/api/PackageGetAnnotationObjects", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetAnnotationObjectsResponse response = client.ExecuteRequest<PackageGetAnnotationObjectsResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // The whole annotation array is converted in one call, and only after the
                    // server reports success.
                    annotations = Convert.ToInterface_Array_AnnotationInfo(response.annotations);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "annotations", "<Array, "+((annotations == null)?"null":"Length="+annotations.Length.ToString())+">"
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
        /// Fetches the attribute types for one package id as an AttrTypeInfo array. The out value
        /// stays null unless the server reports success.
        /// </summary>
        public Interface.ServiceResult PackageGetAttrTypes(String id, out Interface.AttrTypeInfo[] attrTypeList)
        {
            LogMethodHeader("PackageGetAttrTypes");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            attrTypeList = null;
            try
            {
                PackageGetAttrTypesRequest request = new PackageGetAttrTypesRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageGetAttrTypes", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetAttrTypesResponse response = client.ExecuteRequest<PackageGetAttrTypesResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    attrTypeList = Convert.ToInterface_Array_AttrTypeInfo(response.attrTypeList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // The log tells a null array from an empty one: null logs "<Array, null>" and
                    // an empty array "<Array, Length=0>", which helps when a successful call
                    // returns nothing.
                    LogMethodParams(MethodParametersType.Response, "attrTypeList", "<Array, "+((attrTypeList == null)?"null":"Length="+attrTypeList.Length.ToString())+">"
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
        /// Returns a PackageInfo array read from the response's dependencies field for the given
        /// package id.
        /// </summary>
        public Interface.ServiceResult PackageGetDependencies(String id, out Interface.PackageInfo[] dependencies)
        {
            LogMethodHeader("PackageGetDependencies");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            dependencies = null;
            try
            {
                PackageGetDependenciesRequest request = new PackageGetDependenciesRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageGetDependencies", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetDependenciesResponse response = client.ExecuteRequest<PackageGetDependenciesResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // Uses the same converter as PackageGetDependentPackages and PackageGetList,
                    // so a change to Convert.ToInterface_Array_PackageInfo affects all three.
                    dependencies = Convert.ToInterface_Array_PackageInfo(response.dependencies);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "dependencies", "<Array, "+((dependencies == null)?"null":"Length="+dependencies.Length.ToString())+">"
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
        /// Has the same shape as PackageGetDependencies but posts to a different endpoint and reads
        /// the dependentPackages field. The two calls differ only in route and response field.
        /// </summary>
        public Interface.ServiceResult PackageGetDependentPackages(String id, out Interface.PackageInfo[] dependentPackages)
        {
            LogMethodHeader("PackageGetDependentPackages");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            dependentPackages = null;
            try
            {
                PackageGetDependentPackagesRequest request = new PackageGetDependentPackagesRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageGetDependentPackages", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetDependentPackagesResponse response = client.ExecuteRequest<PackageGetDependentPackagesResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    dependentPackages = Convert.ToInterface_Array_PackageInfo(response.dependentPackages);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "dependentPackages", "<Array, "+((dependentPackages == null)?"null":"Length="+dependentPackages.Length.ToString())+">"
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
        /// Looks up one package by id and returns it as a single PackageInfo rather than an array.
        /// </summary>
        public Interface.ServiceResult PackageGetInfo(String id, out Interface.PackageInfo packageInfo)
        {
            LogMethodHeader("PackageGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            packageInfo = null;
            try
            {
                PackageGetInfoRequest request = new PackageGetInfoRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageGetInfo", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetInfoResponse response = client.ExecuteRequest<PackageGetInfoResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // The package is converted only on success, so a failure reported by the
                    // server leaves packageInfo null as it was reset above.
                    packageInfo = Convert.ToInterface_PackageInfo(response.packageInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    // Only presence is logged: a null value logs "<PackageInfo, null>" and any
                    // other value "<PackageInfo>".
                    LogMethodParams(MethodParametersType.Response, "packageInfo", "<PackageInfo"+((packageInfo == null)?", null":"")+">"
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
        /// Same as PackageGetInfo, except the lookup key is the package name, sent in the request's
        /// name field to the by-name endpoint.
        /// </summary>
        public Interface.ServiceResult PackageGetInfoByName(String name, out Interface.PackageInfo packageInfo)
        {
            LogMethodHeader("PackageGetInfoByName");
            LogMethodParams(MethodParametersType.Request, "name", "["+name+"]"
                );
            Interface.ServiceResult serviceResult = null;
            packageInfo = null;
            try
            {
                PackageGetInfoByNameRequest request = new PackageGetInfoByNameRequest();
request.name = Convert.ToWS_String(name);

                var baseReq = new RestRequest("/api/PackageGetInfoByName", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetInfoByNameResponse response = client.ExecuteRequest<PackageGetInfoByNameResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    packageInfo = Convert.ToInterface_PackageInfo(response.packageInfo);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "packageInfo", "<PackageInfo"+((packageInfo == null)?", null":"")+">"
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
        /// Lists packages without any input argument. It still builds and posts a request object,
        /// so the POST body is the JSON of a request with no fields set.
        /// </summary>
        public Interface.ServiceResult PackageGetList(out Interface.PackageInfo[] packageList)
        {
            LogMethodHeader("PackageGetList");
            // With only the kind passed, the request is logged without named arguments.
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult serviceResult = null;
            packageList = null;
            try
            {
                PackageGetListRequest request = new PackageGetListRequest();

                var baseReq = new RestRequest("/api/PackageGetList", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetListResponse response = client.ExecuteRequest<PackageGetListResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // The list is converted only on success, so the caller can tell a failed call
                    // from an empty list only through the returned ServiceResult.
                    packageList = Convert.ToInterface_Array_PackageInfo(response.packageList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "packageList", "<Array, "+((packageList == null)?"null":"Length="+packageList.Length.ToString())+">"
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
        /// Fetches the object types of one package as an ObjTypeInfo array, following the same
        /// success-gated conversion and length logging as the other list calls.
        /// </summary>
        public Interface.ServiceResult PackageGetObjTypes(String id, out Interface.ObjTypeInfo[] objTypeList)
        {
            LogMethodHeader("PackageGetObjTypes");
            LogMethodParams(MethodParametersType.Request, "id", "["+id+"]"
                );
            Interface.ServiceResult serviceResult = null;
            objTypeList = null;
            try
            {
                PackageGetObjTypesRequest request = new PackageGetObjTypesRequest();
request.id = Convert.ToWS_String(id);

                var baseReq = new RestRequest("/api/PackageGetObjTypes", Method.POST);
                baseReq.AddJsonBody(request);
                PackageGetObjTypesResponse response = client.ExecuteRequest<PackageGetObjTypesResponse>(baseReq);

                serviceResult = CreateServiceResult(response.serviceResult);
                bool success = serviceResult.Success;
                if (success)
                {
                    // Convert.ToInterface_Array_ObjTypeInfo maps the response's objTypeList field
                    // to the interface type. It runs only when success is true.
                    objTypeList = Convert.ToInterface_Array_ObjTypeInfo(response.objTypeList);
                }

                LogServiceResult(serviceResult, FailedServiceResultType.Service);
                if (serviceResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "objTypeList", "<Array, "+((objTypeList == null)?"null":"Length="+objTypeList.Length.ToString())+">"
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

    }
}
