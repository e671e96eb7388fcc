/*
 * Forwards object-type and package administration calls to a REST service, with one wrapper method
 * per remote operation. Every method follows the same sequence. It logs the call, sets any out
 * parameter to its default, and builds a request body by mapping each argument through
 * Convert.ToWS_*. It then POSTs that body as JSON to an /api/<MethodName> route through the shared
 * client field and maps the response's serviceResult into an Interface.ServiceResult. Only on
 * success does it map payload values back through Convert.ToInterface_*. Exceptions raised inside
 * each try block come back as a failed result rather than propagating, so callers must check
 * Success before trusting any out value.
 */
using System;
using RestSharp;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
  public partial class StudioServiceRestServiceClient : IStudioServiceImpl
  {
    #region Methods
    /// <summary>
    /// Reads the extended flag of the object type identified by id. Because the out value stays
    /// false unless the call succeeds, false alone cannot tell "not extended" apart from failure;
    /// the returned result decides which.
    /// </summary>
    public Interface.ServiceResult ObjTypeGetExtended(string id, out bool extended)
    {
      // Header and request logging run before the try block, so anything thrown here is not turned
      // into a failed result by the catch below.
      LogMethodHeader("ObjTypeGetExtended");
      // Values are wrapped in brackets so their bounds are visible in the log; id "abc" logs as
      // "[abc]", while null and an empty string both concatenate to "[]".
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]");
      Interface.ServiceResult result = null;
    // The out parameter is assigned before the try so it has a defined value on every path,
    // including when the catch runs.
    extended = false;
      try
      {
        // The request DTO carries only wire-side types; each field is filled through a
        // Convert.ToWS_* mapping rather than assigned directly.
        var requestBody = new ObjTypeGetExtendedRequest();
        requestBody.id = Convert.ToWS_String(id);
        // The route matches the method name and uses POST even for a read, so all arguments travel
        // in the JSON body rather than the query string.
        var request = new RestRequest("/api/ObjTypeGetExtended", Method.POST);
        request.AddJsonBody(requestBody);
        // The call is typed with the matching response DTO, whose serviceResult field carries the
        // server's status alongside any payload fields.
        var response = client.ExecuteRequest<ObjTypeGetExtendedResponse>(request);
        // The Success flag of the mapped result gates both reading the payload and logging the
        // response values below.
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          // This runs only after a successful status. If the mapping throws, extended is never
          // assigned and keeps its default false.
          extended = Convert.ToInterface_Boolean(response.extended);
        }
        // Logged as a Service failure type: the server answered, possibly with a failure of its
        // own, which the log keeps apart from Technical failures raised in the catch.
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "extended", "["+(extended).ToString()+"]");
      }
      catch(Exception ex)
      {
        // Transport, deserialization and mapping errors all land here. Because the result is
        // replaced, an exception thrown after an out value was already set, for example during
        // logging, still yields a failed result with that out value filled.
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Fetches the descriptive info of one object type by id; objTypeInfo stays null unless the
    /// service reports success.
    /// </summary>
    public Interface.ServiceResult ObjTypeGetInfo(string id, out Interface.ObjTypeInfo objTypeInfo)
    {
      LogMethodHeader("ObjTypeGetInfo");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]");
      Interface.ServiceResult result = null;
    objTypeInfo = null;
      try
      {
        var requestBody = new ObjTypeGetInfoRequest();
        requestBody.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/ObjTypeGetInfo", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeGetInfoResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          // The mapping may still yield null on success, which is why the response log below tests
          // for null instead of assuming a value.
          objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        // Only presence is logged, never contents: "<ObjTypeInfo>" for a value, "<ObjTypeInfo,
        // null>" for none.
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "objTypeInfo", "<ObjTypeInfo"+(objTypeInfo==null ? ", null" : "")+">");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Same lookup as ObjTypeGetInfo, but keyed by name through its own endpoint; the out value
    /// follows the same null-until-success rule.
    /// </summary>
    public Interface.ServiceResult ObjTypeGetInfoByName(string name, out Interface.ObjTypeInfo objTypeInfo)
    {
      LogMethodHeader("ObjTypeGetInfoByName");
      LogMethodParams(MethodParametersType.Request,
      "name", "["+name+"]");
      Interface.ServiceResult result = null;
    objTypeInfo = null;
      try
      {
        var requestBody = new ObjTypeGetInfoByNameRequest();
        requestBody.name = Convert.ToWS_String(name);
        var request = new RestRequest("/api/ObjTypeGetInfoByName", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeGetInfoByNameResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          objTypeInfo = Convert.ToInterface_ObjTypeInfo(response.objTypeInfo);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "objTypeInfo", "<ObjTypeInfo"+(objTypeInfo==null ? ", null" : "")+">");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Lists relationship types for an object type, filtered by direction and by whether inherited
    /// entries are included; relTypeList stays null on failure.
    /// </summary>
    public Interface.ServiceResult ObjTypeGetRoles(string id, Interface.RelDirection relDirection, bool inherited, out Interface.RelTypeInfo[] relTypeList)
    {
      LogMethodHeader("ObjTypeGetRoles");
      // Enum and bool values log through ToString, so inherited true logs as "[True]" and
      // relDirection as its member name in brackets.
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "relDirection", "["+relDirection.ToString()+"]", "inherited", "["+inherited.ToString()+"]");
      Interface.ServiceResult result = null;
    relTypeList = null;
      try
      {
        var requestBody = new ObjTypeGetRolesRequest();
        requestBody.id = Convert.ToWS_String(id);
        // Value-type arguments get their own wire mappings, ToWS_RelDirection and ToWS_Boolean,
        // just as strings go through ToWS_String.
        requestBody.relDirection = Convert.ToWS_RelDirection(relDirection);
        requestBody.inherited = Convert.ToWS_Boolean(inherited);
        var request = new RestRequest("/api/ObjTypeGetRoles", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeGetRolesResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          // The array is mapped as a whole; its length is whatever the service returned, and it
          // may be null.
          relTypeList = Convert.ToInterface_Array_RelTypeInfo(response.relTypeList);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        // Arrays are logged by length only: three entries give "<Array, Length=3>" and a null
        // array gives "<Array, null>".
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "relTypeList", "<Array, "+(relTypeList==null ? "null" : "Length="+relTypeList.Length.ToString())+">");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// A command with no out values, so the returned result is the caller's only signal; it sends
    /// the attribute definition id and the target object type id.
    /// </summary>
    public Interface.ServiceResult ObjTypeMoveAttrDef(string attrDefId, string targetObjTypeId)
    {
      LogMethodHeader("ObjTypeMoveAttrDef");
      LogMethodParams(MethodParametersType.Request,
      "attrDefId", "["+attrDefId+"]", "targetObjTypeId", "["+targetObjTypeId+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeMoveAttrDefRequest();
        requestBody.attrDefId = Convert.ToWS_String(attrDefId);
        requestBody.targetObjTypeId = Convert.ToWS_String(targetObjTypeId);
        var request = new RestRequest("/api/ObjTypeMoveAttrDef", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeMoveAttrDefResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        // No payload to copy on success, so this branch has nothing to do; only the status
        // matters.
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        // Called with no name/value pairs, so the response entry records success with no values.
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends an object type id and a package id to the move endpoint; as with the other commands,
    /// only the status comes back.
    /// </summary>
    public Interface.ServiceResult ObjTypeMoveTo(string id, string packageId)
    {
      LogMethodHeader("ObjTypeMoveTo");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "packageId", "["+packageId+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeMoveToRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.packageId = Convert.ToWS_String(packageId);
        var request = new RestRequest("/api/ObjTypeMoveTo", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeMoveToResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends an object type id with the attribute definition id to remove; no values are returned.
    /// </summary>
    public Interface.ServiceResult ObjTypeRemoveAttrDef(string id, string attrDefId)
    {
      LogMethodHeader("ObjTypeRemoveAttrDef");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "attrDefId", "["+attrDefId+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeRemoveAttrDefRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.attrDefId = Convert.ToWS_String(attrDefId);
        var request = new RestRequest("/api/ObjTypeRemoveAttrDef", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeRemoveAttrDefResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends an object type id with the supertype id to detach; the status is the only output.
    /// </summary>
    public Interface.ServiceResult ObjTypeRemoveSupertype(string id, string supertypeId)
    {
      LogMethodHeader("ObjTypeRemoveSupertype");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "supertypeId", "["+supertypeId+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeRemoveSupertypeRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.supertypeId = Convert.ToWS_String(supertypeId);
        var request = new RestRequest("/api/ObjTypeRemoveSupertype", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeRemoveSupertypeResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends the attribute definition ids as one array through ToWS_Array_String, keeping the order
    /// the caller supplied.
    /// </summary>
    public Interface.ServiceResult ObjTypeSetAttrDefIndices(string id, string[] attrDefIds)
    {
      LogMethodHeader("ObjTypeSetAttrDefIndices");
      // The null test comes before .Length, so a null array logs as "<Array, null>" instead of
      // throwing outside the try; two ids log as "<Array, Length=2>".
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "attrDefIds", "<Array, "+(attrDefIds==null ? "null" : "Length="+attrDefIds.Length.ToString())+">");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeSetAttrDefIndicesRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.attrDefIds = Convert.ToWS_Array_String(attrDefIds);
        var request = new RestRequest("/api/ObjTypeSetAttrDefIndices", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeSetAttrDefIndicesResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Write counterpart of ObjTypeGetExtended: the flag goes out through ToWS_Boolean and nothing
    /// comes back but the status.
    /// </summary>
    public Interface.ServiceResult ObjTypeSetExtended(string id, bool extended)
    {
      LogMethodHeader("ObjTypeSetExtended");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "extended", "["+extended.ToString()+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeSetExtendedRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.extended = Convert.ToWS_Boolean(extended);
        var request = new RestRequest("/api/ObjTypeSetExtended", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeSetExtendedResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends a complete object type description in one call; a null argument is still logged and
    /// then handed to ToWS_ObjTypeInfo unchanged.
    /// </summary>
    public Interface.ServiceResult ObjTypeUpdate(Interface.ObjTypeInfo objTypeInfo)
    {
      LogMethodHeader("ObjTypeUpdate");
      // The conditional avoids dereferencing a null objTypeInfo while logging; only presence is
      // recorded.
      LogMethodParams(MethodParametersType.Request,
      "objTypeInfo", "<ObjTypeInfo"+(objTypeInfo==null ? ", null" : "")+">");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeUpdateRequest();
        requestBody.objTypeInfo = Convert.ToWS_ObjTypeInfo(objTypeInfo);
        var request = new RestRequest("/api/ObjTypeUpdate", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeUpdateResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Updates one attribute definition of an object type. The four strings each map separately
    /// through ToWS_String, and the storage type maps through ToWS_AttrStorageType.
    /// </summary>
    public Interface.ServiceResult ObjTypeUpdateAttrDef(string id, string attrDefId, string attrDefName, string attrDefDisplayName, string attrDefDescription, Interface.AttrStorageType attrDefStorageType)
    {
      LogMethodHeader("ObjTypeUpdateAttrDef");
      // Every string argument, including the free-text description, is written to the log verbatim
      // in brackets, so long values make long log lines.
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "attrDefId", "["+attrDefId+"]", "attrDefName", "["+attrDefName+"]", "attrDefDisplayName", "["+attrDefDisplayName+"]", "attrDefDescription", "["+attrDefDescription+"]", "attrDefStorageType", "["+attrDefStorageType.ToString()+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new ObjTypeUpdateAttrDefRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.attrDefId = Convert.ToWS_String(attrDefId);
        requestBody.attrDefName = Convert.ToWS_String(attrDefName);
        requestBody.attrDefDisplayName = Convert.ToWS_String(attrDefDisplayName);
        requestBody.attrDefDescription = Convert.ToWS_String(attrDefDescription);
        requestBody.attrDefStorageType = Convert.ToWS_AttrStorageType(attrDefStorageType);
        var request = new RestRequest("/api/ObjTypeUpdateAttrDef", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<ObjTypeUpdateAttrDefResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends a package id and the package id it should depend on; the status is the only output.
    /// </summary>
    public Interface.ServiceResult PackageAddDependency(string id, string toPackageId)
    {
      LogMethodHeader("PackageAddDependency");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]", "toPackageId", "["+toPackageId+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new PackageAddDependencyRequest();
        requestBody.id = Convert.ToWS_String(id);
        requestBody.toPackageId = Convert.ToWS_String(toPackageId);
        var request = new RestRequest("/api/PackageAddDependency", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<PackageAddDependencyResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Creates a package from name, display name, description and version. The new id comes from
    /// the server, and id stays null unless creation succeeds.
    /// </summary>
    public Interface.ServiceResult PackageCreate(string name, string displayName, string description, string version, out string id)
    {
      LogMethodHeader("PackageCreate");
      LogMethodParams(MethodParametersType.Request,
      "name", "["+name+"]", "displayName", "["+displayName+"]", "description", "["+description+"]", "version", "["+version+"]");
      Interface.ServiceResult result = null;
    id = null;
      try
      {
        var requestBody = new PackageCreateRequest();
        requestBody.name = Convert.ToWS_String(name);
        requestBody.displayName = Convert.ToWS_String(displayName);
        requestBody.description = Convert.ToWS_String(description);
        requestBody.version = Convert.ToWS_String(version);
        var request = new RestRequest("/api/PackageCreate", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<PackageCreateResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          // The id is read from the response only here, after a successful status, through
          // ToInterface_String.
          id = Convert.ToInterface_String(response.id);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        // The new id is logged in brackets, so a null id on success would appear as "[]".
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "id", "["+id+"]");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Sends only the package id; the status is the sole output.
    /// </summary>
    public Interface.ServiceResult PackageDestroy(string id)
    {
      LogMethodHeader("PackageDestroy");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]");
      Interface.ServiceResult result = null;
      try
      {
        var requestBody = new PackageDestroyRequest();
        requestBody.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/PackageDestroy", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<PackageDestroyResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response);
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Returns the exported package as raw bytes rather than a string, mapped through
    /// ToInterface_Binary; xmlContent stays null on failure.
    /// </summary>
    public Interface.ServiceResult PackageExportXml(string id, out byte[] xmlContent)
    {
      LogMethodHeader("PackageExportXml");
      LogMethodParams(MethodParametersType.Request,
      "id", "["+id+"]");
      Interface.ServiceResult result = null;
    xmlContent = null;
      try
      {
        var requestBody = new PackageExportXmlRequest();
        requestBody.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/PackageExportXml", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<PackageExportXmlResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          xmlContent = Convert.ToInterface_Binary(response.xmlContent);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        // Only the byte count is logged, never the content: 2048 bytes log as "<Array,
        // Length=2048>".
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "xmlContent", "<Array, "+(xmlContent==null ? "null" : "Length="+xmlContent.Length.ToString())+">");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }

    /// <summary>
    /// Fetches the annotation entries of one package as an array, which stays null unless the
    /// service reports success.
    /// </summary>
    public Interface.ServiceResult PackageGetAnnotationObjects(string packageId, out Interface.AnnotationInfo[] annotations)
    {
      LogMethodHeader("PackageGetAnnotationObjects");
      LogMethodParams(MethodParametersType.Request,
      "packageId", "["+packageId+"]");
      Interface.ServiceResult result = null;
    annotations = null;
      try
      {
        var requestBody = new PackageGetAnnotationObjectsRequest();
        requestBody.packageId = Convert.ToWS_String(packageId);
        var request = new RestRequest("/api/PackageGetAnnotationObjects", Method.POST);
        request.AddJsonBody(requestBody);
        var response = client.ExecuteRequest<PackageGetAnnotationObjectsResponse>(request);
        result = CreateServiceResult(response.serviceResult);
        if (result.Success)
        {
          // As with relTypeList, the array is mapped whole and may be empty or null; the log below
          // covers both cases.
          annotations = Convert.ToInterface_Array_AnnotationInfo(response.annotations);
        }
        LogServiceResult(result, FailedServiceResultType.Service);
        if (result.Success)
          LogMethodParams(MethodParametersType.Response,
          "annotations", "<Array, "+(annotations==null ? "null" : "Length="+annotations.Length.ToString())+">");
      }
      catch(Exception ex)
      {
        result = CreateServiceResultFailed(ex);
        LogServiceResult(result, FailedServiceResultType.Technical);
      }
      return result;
    }
    #endregion
  }
}
