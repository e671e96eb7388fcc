/*
 * Wraps each studio service operation for profiles, qualifications, relationships and relationship
 * attribute definitions as a synchronous REST call. Every method takes the same path. It logs the
 * method name and its arguments, then copies the arguments into an operation-specific request
 * object through Convert. It POSTs that object as JSON to "/api/<OperationName>" via
 * client.ExecuteRequest and turns the response's serviceResult into an Interface.ServiceResult. On
 * success it converts any returned data into out parameters. Failures reported by the server come
 * back in the result and are logged as Service, and an exception raised inside the try becomes a
 * failed result logged as Technical.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
  public partial class StudioServiceRestServiceClient : IStudioServiceImpl
  {
    /// <summary>
    /// Deletes the profile with the given id on the server. The caller gets back only the
    /// ServiceResult.
    /// </summary>
    public Interface.ServiceResult ProfileDestroy(string id)
    {
      // Header and request logging run before the try, so an exception thrown by them is not
      // caught here and reaches the caller.
      LogMethodHeader("ProfileDestroy");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      // Stays null until either the response is mapped or the catch builds a failed result, so
      // every path through the try/catch assigns it before the return.
      Interface.ServiceResult ret = null;
      try
      {
        // The request object is built and converted inside the try, so an exception from a
        // conversion is reported as a Technical failure instead of escaping.
        ProfileDestroyRequest req= new ProfileDestroyRequest();
        req.id = Convert.ToWS_String(id);
        // Every operation uses POST with the operation name as the path, even reads and deletes,
        // and the arguments travel only in the JSON body.
        var request = new RestRequest("/api/ProfileDestroy", Method.POST);
        // AddJsonBody serializes req into the request body, so the request type's field names
        // define the JSON the endpoint receives.
        request.AddJsonBody(req);
        // If this call returns null, reading res.serviceResult throws a NullReferenceException,
        // which the catch below turns into a Technical failure.
        ProfileDestroyResponse res = client.ExecuteRequest<ProfileDestroyResponse>(request);
        // Success is decided by the serviceResult the server sends back. A call that completes can
        // still yield a failed result here, and that is logged as a Service failure rather than a
        // Technical one.
        ret = CreateServiceResult(res.serviceResult);
        // Both branches log the result with the Service type. Only a success also writes the
        // response parameter line, which here lists no values because the operation returns none.
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        // Replaces any result already assigned in the try. An exception thrown after a successful
        // call, for example while logging, still makes the method report failure.
        ret = CreateServiceResultFailed(ex);
        // Technical marks exceptions caught here, as opposed to failures the server reports inside
        // serviceResult.
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Fetches all profiles. The list comes back through profileList and is set only when the
    /// server reports success.
    /// </summary>
    public Interface.ServiceResult ProfileGetList(out Interface.ProfileInfo[] profileList)
    {
      LogMethodHeader("ProfileGetList");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request);


      Interface.ServiceResult ret = null;
      // An out parameter must be assigned before any return, including the one after the catch, so
      // it is cleared first. On failure or exception the caller receives null.
      profileList = null;
      try
      {
        // No fields are set on this request, but it is still serialized and sent as the body like
        // every other call.
        ProfileGetListRequest req= new ProfileGetListRequest();
        var request = new RestRequest("/api/ProfileGetList", Method.POST);
        request.AddJsonBody(req);
        ProfileGetListResponse res = client.ExecuteRequest<ProfileGetListResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        // Conversion happens before the logging block below so the logged length describes the
        // converted array. If the conversion throws, profileList stays null and the catch reports
        // a Technical failure.
        if(ret.Success)
        {
          profileList = Convert.ToInterface_Array_ProfileInfo(res.profileList);
        }
        // The response log shows only the array size, such as "<Array, Length=3>" for three
        // profiles or "<Array, null>" if the converted value is null, never the entries
        // themselves.
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "profileList", (profileList == null) ? "<Array, null>" : "<Array, Length=" + profileList.Length.ToString() + ">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Sends a changed profile to the server. Only the presence of profileInfo is logged, as
    /// "&lt;ProfileInfo&gt;" or "&lt;ProfileInfo, null&gt;", not its contents.
    /// </summary>
    public Interface.ServiceResult ProfileUpdate(Interface.ProfileInfo profileInfo)
    {
      LogMethodHeader("ProfileUpdate");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "profileInfo", "<ProfileInfo"+((profileInfo==null)?", null":"")+">");


      Interface.ServiceResult ret = null;
      try
      {
        ProfileUpdateRequest req= new ProfileUpdateRequest();
        // A null profileInfo is handed to Convert.ToWS_ProfileInfo as is. Whatever that returns or
        // throws decides between a server call and a Technical failure.
        req.profileInfo = Convert.ToWS_ProfileInfo(profileInfo);
        var request = new RestRequest("/api/ProfileUpdate", Method.POST);
        request.AddJsonBody(req);
        ProfileUpdateResponse res = client.ExecuteRequest<ProfileUpdateResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Creates a qualification from name, displayName and description and returns the new id
    /// through the out parameter.
    /// </summary>
    public Interface.ServiceResult QualificationCreate(string name, string displayName, string description, out string id)
    {
      // Strings are logged inside brackets so empty and null values stay visible. A name of "abc"
      // logs as "[abc]", and both an empty and a null name log as "[]" because concatenating null
      // yields an empty string.
      LogMethodHeader("QualificationCreate");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "name", "["+name+"]", "displayName", "["+displayName+"]", "description", "["+description+"]");


      Interface.ServiceResult ret = null;
      // Cleared first so a failed or aborted call returns a null id. C# does not allow an out
      // parameter to be left unassigned.
      id = null;
      try
      {
        QualificationCreateRequest req= new QualificationCreateRequest();
        req.name = Convert.ToWS_String(name);
        req.displayName = Convert.ToWS_String(displayName);
        req.description = Convert.ToWS_String(description);
        var request = new RestRequest("/api/QualificationCreate", Method.POST);
        request.AddJsonBody(req);
        QualificationCreateResponse res = client.ExecuteRequest<QualificationCreateResponse>(request);
        // The id is read only after this result is known, so a failed service result never exposes
        // an id.
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Taken from the response only on success. On a service failure any id in the response
          // is ignored and the caller sees null.
          id = Convert.ToInterface_String(res.id);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "id", "["+id+"]");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Deletes the qualification with the given id. It has the same structure as ProfileDestroy,
    /// and only the endpoint and request type differ.
    /// </summary>
    public Interface.ServiceResult QualificationDestroy(string id)
    {
      LogMethodHeader("QualificationDestroy");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      try
      {
        QualificationDestroyRequest req= new QualificationDestroyRequest();
        // The id is passed through Convert.ToWS_String like every string argument in this class,
        // so string mapping rules live in one place.
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/QualificationDestroy", Method.POST);
        request.AddJsonBody(req);
        QualificationDestroyResponse res = client.ExecuteRequest<QualificationDestroyResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Reads the qualification assignments of one item, selected by the pair authItemType and id,
    /// into qualificationEntryList.
    /// </summary>
    public Interface.ServiceResult QualificationGetAssignments(Interface.AuthorizedItemType authItemType, string id, out Interface.QualificationAssignmentInfo[] qualificationEntryList)
    {
      // authItemType is logged through ToString, so the enum member name appears in brackets next
      // to the id.
      LogMethodHeader("QualificationGetAssignments");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      qualificationEntryList = null;
      try
      {
        QualificationGetAssignmentsRequest req= new QualificationGetAssignmentsRequest();
        // The interface enum is mapped to the request's own enum type through Convert rather than
        // sent directly.
        req.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/QualificationGetAssignments", Method.POST);
        request.AddJsonBody(req);
        QualificationGetAssignmentsResponse res = client.ExecuteRequest<QualificationGetAssignmentsResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Set only on success, and before the logging below, so the logged length reflects the
          // converted array. A conversion exception leaves the list null.
          qualificationEntryList = Convert.ToInterface_Array_QualificationAssignmentInfo(res.qualificationEntryList);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "qualificationEntryList", (qualificationEntryList == null) ? "<Array, null>" : "<Array, Length=" + qualificationEntryList.Length.ToString() + ">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Fetches all qualifications. It has the same shape as ProfileGetList, with a request that
    /// carries no fields.
    /// </summary>
    public Interface.ServiceResult QualificationGetList(out Interface.QualificationInfo[] qualificationList)
    {
      LogMethodHeader("QualificationGetList");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request);


      Interface.ServiceResult ret = null;
      qualificationList = null;
      try
      {
        QualificationGetListRequest req= new QualificationGetListRequest();
        var request = new RestRequest("/api/QualificationGetList", Method.POST);
        request.AddJsonBody(req);
        QualificationGetListResponse res = client.ExecuteRequest<QualificationGetListResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Assigned only on success. On any other outcome qualificationList keeps the null it was
          // given before the try.
          qualificationList = Convert.ToInterface_Array_QualificationInfo(res.qualificationList);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "qualificationList", (qualificationList == null) ? "<Array, null>" : "<Array, Length=" + qualificationList.Length.ToString() + ">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Sends the qualification name, the item type and id, the party name and the
    /// propagateToSubItems flag to the remove endpoint. Only a ServiceResult comes back.
    /// </summary>
    public Interface.ServiceResult QualificationRemoveAssignment(string qualificationName, Interface.AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
    {
      LogMethodHeader("QualificationRemoveAssignment");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "qualificationName", "["+qualificationName+"]", "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]", "partyName", "["+partyName+"]", "propagateToSubItems", "["+propagateToSubItems.ToString()+"]");


      Interface.ServiceResult ret = null;
      try
      {
        QualificationRemoveAssignmentRequest req= new QualificationRemoveAssignmentRequest();
        req.qualificationName = Convert.ToWS_String(qualificationName);
        req.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
        req.id = Convert.ToWS_String(id);
        req.partyName = Convert.ToWS_String(partyName);
        // The flag is converted with Convert.ToWS_Boolean like the other fields. The request only
        // carries it, and the server acts on it.
        req.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
        var request = new RestRequest("/api/QualificationRemoveAssignment", Method.POST);
        request.AddJsonBody(req);
        QualificationRemoveAssignmentResponse res = client.ExecuteRequest<QualificationRemoveAssignmentResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Takes the same five arguments as QualificationRemoveAssignment and posts them to the set
    /// endpoint instead. Keep the two request mappings in step when either one changes.
    /// </summary>
    public Interface.ServiceResult QualificationSetAssignment(string qualificationName, Interface.AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
    {
      LogMethodHeader("QualificationSetAssignment");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "qualificationName", "["+qualificationName+"]", "authItemType", "["+authItemType.ToString()+"]", "id", "["+id+"]", "partyName", "["+partyName+"]", "propagateToSubItems", "["+propagateToSubItems.ToString()+"]");


      Interface.ServiceResult ret = null;
      try
      {
        QualificationSetAssignmentRequest req= new QualificationSetAssignmentRequest();
        req.qualificationName = Convert.ToWS_String(qualificationName);
        req.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
        req.id = Convert.ToWS_String(id);
        req.partyName = Convert.ToWS_String(partyName);
        req.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
        var request = new RestRequest("/api/QualificationSetAssignment", Method.POST);
        request.AddJsonBody(req);
        QualificationSetAssignmentResponse res = client.ExecuteRequest<QualificationSetAssignmentResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Sends a changed qualification. Like ProfileUpdate, it logs only whether qualificationInfo is
    /// null.
    /// </summary>
    public Interface.ServiceResult QualificationUpdate(Interface.QualificationInfo qualificationInfo)
    {
      LogMethodHeader("QualificationUpdate");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "qualificationInfo", "<QualificationInfo"+((qualificationInfo==null)?", null":"")+">");


      Interface.ServiceResult ret = null;
      try
      {
        QualificationUpdateRequest req= new QualificationUpdateRequest();
        req.qualificationInfo = Convert.ToWS_QualificationInfo(qualificationInfo);
        var request = new RestRequest("/api/QualificationUpdate", Method.POST);
        request.AddJsonBody(req);
        QualificationUpdateResponse res = client.ExecuteRequest<QualificationUpdateResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Creates a relationship of type relTypeId from objectFromId to objectToId and returns the
    /// created record through relationshipInfo.
    /// </summary>
    public Interface.ServiceResult RelationshipCreate(string relTypeId, string objectFromId, string objectToId, out Interface.RelationshipInfo relationshipInfo)
    {
      LogMethodHeader("RelationshipCreate");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "relTypeId", "["+relTypeId+"]", "objectFromId", "["+objectFromId+"]", "objectToId", "["+objectToId+"]");


      Interface.ServiceResult ret = null;
      // Cleared before the try so a failure or exception leaves the caller with null instead of a
      // stale object.
      relationshipInfo = null;
      try
      {
        RelationshipCreateRequest req= new RelationshipCreateRequest();
        req.relTypeId = Convert.ToWS_String(relTypeId);
        req.objectFromId = Convert.ToWS_String(objectFromId);
        req.objectToId = Convert.ToWS_String(objectToId);
        var request = new RestRequest("/api/RelationshipCreate", Method.POST);
        request.AddJsonBody(req);
        RelationshipCreateResponse res = client.ExecuteRequest<RelationshipCreateResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Converted only on success. The response log then records "<RelationshipInfo>", or
          // "<RelationshipInfo, null>" if the conversion gave null.
          relationshipInfo = Convert.ToInterface_RelationshipInfo(res.relationshipInfo);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo"+((relationshipInfo==null)?", null":"")+">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Deletes the relationship with the given id, following the same pattern as the other Destroy
    /// methods.
    /// </summary>
    public Interface.ServiceResult RelationshipDestroy(string id)
    {
      LogMethodHeader("RelationshipDestroy");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      try
      {
        RelationshipDestroyRequest req= new RelationshipDestroyRequest();
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/RelationshipDestroy", Method.POST);
        request.AddJsonBody(req);
        RelationshipDestroyResponse res = client.ExecuteRequest<RelationshipDestroyResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Reads the attribute values of the relationship with the given id into attrValueList.
    /// </summary>
    public Interface.ServiceResult RelationshipGetAttrValues(string id, out Interface.AttrValueInfo[] attrValueList)
    {
      LogMethodHeader("RelationshipGetAttrValues");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      attrValueList = null;
      try
      {
        RelationshipGetAttrValuesRequest req= new RelationshipGetAttrValuesRequest();
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/RelationshipGetAttrValues", Method.POST);
        request.AddJsonBody(req);
        RelationshipGetAttrValuesResponse res = client.ExecuteRequest<RelationshipGetAttrValuesResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Assigned only on success and before logging. The log then shows the array length, for
          // example "<Array, Length=0>" for a relationship whose converted list is empty.
          attrValueList = Convert.ToInterface_Array_AttrValueInfo(res.attrValueList);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "attrValueList", (attrValueList == null) ? "<Array, null>" : "<Array, Length=" + attrValueList.Length.ToString() + ">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Reads a single relationship. relationshipInfo stays null unless the server reports success
    /// and the conversion completes.
    /// </summary>
    public Interface.ServiceResult RelationshipGetInfo(string id, out Interface.RelationshipInfo relationshipInfo)
    {
      LogMethodHeader("RelationshipGetInfo");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      relationshipInfo = null;
      try
      {
        RelationshipGetInfoRequest req= new RelationshipGetInfoRequest();
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/RelationshipGetInfo", Method.POST);
        request.AddJsonBody(req);
        RelationshipGetInfoResponse res = client.ExecuteRequest<RelationshipGetInfoResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          relationshipInfo = Convert.ToInterface_RelationshipInfo(res.relationshipInfo);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "relationshipInfo", "<RelationshipInfo"+((relationshipInfo==null)?", null":"")+">");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Writes attribute values for a relationship. The request log shows the id and only the length
    /// of attrValueList, not the values.
    /// </summary>
    public Interface.ServiceResult RelationshipSetAttrValues(string id, Interface.AttrValueInfo[] attrValueList)
    {
      LogMethodHeader("RelationshipSetAttrValues");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]", "attrValueList", (attrValueList == null) ? "<Array, null>" : "<Array, Length=" + attrValueList.Length.ToString() + ">");


      Interface.ServiceResult ret = null;
      try
      {
        RelationshipSetAttrValuesRequest req= new RelationshipSetAttrValuesRequest();
        req.id = Convert.ToWS_String(id);
        // The whole array is converted in one call, and a null array is handed to Convert as is.
        req.attrValueList = Convert.ToWS_Array_AttrValueInfo(attrValueList);
        var request = new RestRequest("/api/RelationshipSetAttrValues", Method.POST);
        request.AddJsonBody(req);
        RelationshipSetAttrValuesResponse res = client.ExecuteRequest<RelationshipSetAttrValuesResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Sends a changed relationship. Only a null check of relationshipInfo appears in the log.
    /// </summary>
    public Interface.ServiceResult RelationshipUpdate(Interface.RelationshipInfo relationshipInfo)
    {
      LogMethodHeader("RelationshipUpdate");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "relationshipInfo", "<RelationshipInfo"+((relationshipInfo==null)?", null":"")+">");


      Interface.ServiceResult ret = null;
      try
      {
        RelationshipUpdateRequest req= new RelationshipUpdateRequest();
        req.relationshipInfo = Convert.ToWS_RelationshipInfo(relationshipInfo);
        var request = new RestRequest("/api/RelationshipUpdate", Method.POST);
        request.AddJsonBody(req);
        RelationshipUpdateResponse res = client.ExecuteRequest<RelationshipUpdateResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Asks the server to change the attribute type of the relationship attribute definition
    /// relAttrDefId to attrTypeId. Nothing is returned beyond the ServiceResult.
    /// </summary>
    public Interface.ServiceResult RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
    {
      LogMethodHeader("RelAttrDefChangeAttrType");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "relAttrDefId", "["+relAttrDefId+"]", "attrTypeId", "["+attrTypeId+"]");


      Interface.ServiceResult ret = null;
      try
      {
        RelAttrDefChangeAttrTypeRequest req= new RelAttrDefChangeAttrTypeRequest();
        req.relAttrDefId = Convert.ToWS_String(relAttrDefId);
        req.attrTypeId = Convert.ToWS_String(attrTypeId);
        var request = new RestRequest("/api/RelAttrDefChangeAttrType", Method.POST);
        request.AddJsonBody(req);
        RelAttrDefChangeAttrTypeResponse res = client.ExecuteRequest<RelAttrDefChangeAttrTypeResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response);
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
    /// <summary>
    /// Reads whether the relationship attribute definition with the given id is indexed.
    /// </summary>
    public Interface.ServiceResult RelAttrDefGetIndexed(string id, out bool indexed)
    {
      LogMethodHeader("RelAttrDefGetIndexed");
      // Methodenparameter Log
      LogMethodParams(MethodParametersType.Request, "id", "["+id+"]");


      Interface.ServiceResult ret = null;
      // Defaults to false, so after a failure indexed reads false just as it would for a
      // non-indexed definition. Check the returned Success before relying on the value.
      indexed = false;
      try
      {
        RelAttrDefGetIndexedRequest req= new RelAttrDefGetIndexedRequest();
        req.id = Convert.ToWS_String(id);
        var request = new RestRequest("/api/RelAttrDefGetIndexed", Method.POST);
        request.AddJsonBody(req);
        RelAttrDefGetIndexedResponse res = client.ExecuteRequest<RelAttrDefGetIndexedResponse>(request);
        ret = CreateServiceResult(res.serviceResult);
        if(ret.Success)
        {
          // Converted from the response only on success. The log then shows "[True]" or "[False]",
          // the output of bool.ToString.
          indexed = Convert.ToInterface_Boolean(res.indexed);
        }
        if(ret.Success)
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
          // Log Methodenparameter "Response"
          LogMethodParams(MethodParametersType.Response, "indexed", "["+indexed.ToString()+"]");
        }
        else
        {
          LogServiceResult(ret, FailedServiceResultType.Service);
        }
      }
      catch(Exception ex) 
      {
        ret = CreateServiceResultFailed(ex);
        LogServiceResult(ret,FailedServiceResultType.Technical);
      }
      return ret;
    }
  }
}
