using System;

using RestSharp;

using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
   public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
	{
		/// <summary>
		/// This is the single REST client that every call in this class goes through.
		/// ExecuteRequest returns the deserialized response body for the given type.
		/// </summary>
#if CLIENT_REPEAT // repeat of the field in StudioServiceRestServiceClient.cs (the one built)
		private IceNetRestClient client;
#endif

      /// <summary>
      /// Every method in this class follows the same shape. It logs the request, resets the out
      /// values, posts a JSON body to "/api/&lt;MethodName&gt;", maps the response and then logs
      /// the result. Any exception is caught and returned as a failed result, so callers must check
      /// Success rather than rely on try/catch.
      /// </summary>
      public Interface.ServiceResult PolicyGetList(
         out Interface.PolicyInfo[] policyList)
      {
         this.LogMethodHeader(nameof (PolicyGetList));
         this.LogMethodParams(MethodParametersType.Request);
         Interface.ServiceResult serviceResult = null;
         // The out value is cleared before the try so that it is defined on every path. If the
         // server reports a failure or an exception is caught, the caller gets null.
         policyList = null;
         try
         {
            PolicyGetListRequest o = new PolicyGetListRequest();
            RestRequest restRequest = new RestRequest("/api/PolicyGetList", Method.POST);
            restRequest.AddJsonBody(o);
            PolicyGetListResponse response = this.client.ExecuteRequest<PolicyGetListResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            // Output is converted only when the server reports success, so a failed result never
            // carries a partial list.
            if (serviceResult.Success)
               policyList = Convert.ToInterface_Array_PolicyInfo(response.policyList);
            // The result is logged before the response values. A failed call therefore logs only
            // its Service failure and never a response line.
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
            {
               // Arrays are logged by length only, never by content. For example, 12 policies log
               // as "<Array, Length=12>", and a null list logs as "<Array, null>".
               this.LogMethodParams(MethodParametersType.Response, nameof (policyList), "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length.ToString()) + ">");
            }
         }
         catch (Exception ex)
         {
            // This catches everything thrown by the request build, the HTTP call, deserialization
            // or the conversion. That includes a null response, because reading
            // response.serviceResult then throws. Such failures are logged as Technical, to keep
            // them apart from failures the server itself reported.
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult PolicyGetObjects(
         string id,
         int maxCount,
         out Interface.ObjectInfoEx[] objectList,
         out int totalCount)
      {
         this.LogMethodHeader(nameof (PolicyGetObjects));
         // Strings are wrapped in brackets so that leading or trailing spaces show in the log. A
         // null and an empty id both print as "[]", so the log cannot tell them apart.
         this.LogMethodParams(MethodParametersType.Request, nameof (id), "[" + id + "]", nameof (maxCount), "[" + maxCount.ToString() + "]");
         Interface.ServiceResult serviceResult = null;
         // Both outputs are reset up front. On any failure objectList is null and totalCount is 0,
         // never stale values from the caller.
         objectList = null;
         totalCount = 0;
         try
         {
            PolicyGetObjectsRequest o = new PolicyGetObjectsRequest();
            o.id = Convert.ToWS_String(id);
            // maxCount is passed through unchanged. This client does no range check, so zero or
            // negative values reach the server as given.
            o.maxCount = Convert.ToWS_Int32(maxCount);
            RestRequest restRequest = new RestRequest("/api/PolicyGetObjects", Method.POST);
            restRequest.AddJsonBody(o);
            PolicyGetObjectsResponse response = this.client.ExecuteRequest<PolicyGetObjectsResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            // Both outputs are set together and only on success, so totalCount is never non-zero
            // while objectList is still null from a failure.
            if (serviceResult.Success)
            {
               objectList = Convert.ToInterface_Array_ObjectInfoEx(response.objectList);
               // totalCount is taken from the server separately from the list. Callers should read
               // it rather than objectList.Length when they need the full count.
               totalCount = Convert.ToInterface_Int32(response.totalCount);
            }
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
            {
               this.LogMethodParams(MethodParametersType.Response, nameof (objectList), "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">", nameof (totalCount), "[" + totalCount.ToString() + "]");
            }
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult PolicyRemoveObject(string policyId, string objectId)
      {
         this.LogMethodHeader(nameof (PolicyRemoveObject));
         this.LogMethodParams(MethodParametersType.Request, nameof (policyId), "[" + policyId + "]", nameof (objectId), "[" + objectId + "]");
         Interface.ServiceResult serviceResult = null;
         try
         {
            PolicyRemoveObjectRequest o = new PolicyRemoveObjectRequest();
            o.policyId = Convert.ToWS_String(policyId);
            o.objectId = Convert.ToWS_String(objectId);
            RestRequest restRequest = new RestRequest("/api/PolicyRemoveObject", Method.POST);
            restRequest.AddJsonBody(o);
            PolicyRemoveObjectResponse response = this.client.ExecuteRequest<PolicyRemoveObjectResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult PolicyUpdate(string id, Interface.PolicyInfo policyUpdate)
      {
         this.LogMethodHeader(nameof (PolicyUpdate));
         // The policy object itself is not logged, only its type and whether it is null. A null
         // policyUpdate is still sent, so the server decides how to treat it.
         this.LogMethodParams(MethodParametersType.Request, nameof (id), "[" + id + "]", nameof (policyUpdate), "<PolicyInfo" + (policyUpdate == null ? ", null" : "") + ">");
         Interface.ServiceResult serviceResult = null;
         try
         {
            PolicyUpdateRequest o = new PolicyUpdateRequest();
            o.id = Convert.ToWS_String(id);
            // The id and the update body travel as separate fields. The id in the request is the
            // one that selects the policy.
            o.policyUpdate = Convert.ToWS_PolicyInfo(policyUpdate);
            RestRequest restRequest = new RestRequest("/api/PolicyUpdate", Method.POST);
            restRequest.AddJsonBody(o);
            PolicyUpdateResponse response = this.client.ExecuteRequest<PolicyUpdateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      /// <summary>
      /// Pong is a connectivity check. It sends an empty request and returns the server's message,
      /// which is set only when the call succeeds.
      /// </summary>
      public Interface.ServiceResult Pong(out string message)
      {
         this.LogMethodHeader(nameof (Pong));
         this.LogMethodParams(MethodParametersType.Request);
         Interface.ServiceResult serviceResult = null;
         message = null;
         try
         {
            PongRequest o = new PongRequest();
            // Requests with no fields are still sent as POST with a JSON body, the same as every
            // other endpoint, so the server sees one request shape.
            RestRequest restRequest = new RestRequest("/api/Pong", Method.POST);
            restRequest.AddJsonBody(o);
            PongResponse response = this.client.ExecuteRequest<PongResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               message = response.message;
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response, nameof (message), "[" + message + "]");
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult ProfileCreate(
         string name,
         string description,
         out string id)
      {
         this.LogMethodHeader(nameof (ProfileCreate));
         this.LogMethodParams(MethodParametersType.Request, nameof (name), "[" + name + "]", nameof (description), "[" + description + "]");
         Interface.ServiceResult serviceResult = null;
         // The id is set only when the create succeeds. A null id after return means nothing is
         // known to have been created.
         id = null;
         try
         {
            ProfileCreateRequest o = new ProfileCreateRequest();
            o.name = Convert.ToWS_String(name);
            o.description = Convert.ToWS_String(description);
            RestRequest restRequest = new RestRequest("/api/ProfileCreate", Method.POST);
            restRequest.AddJsonBody(o);
            ProfileCreateResponse response = this.client.ExecuteRequest<ProfileCreateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               id = Convert.ToInterface_String(response.id);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response, nameof (id), "[" + id + "]");
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult ProfileDestroy(string id)
      {
         this.LogMethodHeader(nameof (ProfileDestroy));
         // Destroy is identified by id alone, and nothing on this side checks it before the
         // request is sent.
         this.LogMethodParams(MethodParametersType.Request, nameof (id), "[" + id + "]");
         Interface.ServiceResult serviceResult = null;
         try
         {
            ProfileDestroyRequest o = new ProfileDestroyRequest();
            o.id = Convert.ToWS_String(id);
            RestRequest restRequest = new RestRequest("/api/ProfileDestroy", Method.POST);
            restRequest.AddJsonBody(o);
            ProfileDestroyResponse response = this.client.ExecuteRequest<ProfileDestroyResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            // Calls with no outputs still log an empty Response entry on success. This keeps the
            // log with one request line and one response line for each successful call.
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult ProfileGetList(out Interface.ProfileInfo[] profileList)
      {
         this.LogMethodHeader(nameof (ProfileGetList));
         this.LogMethodParams(MethodParametersType.Request);
         Interface.ServiceResult serviceResult = null;
         profileList = null;
         try
         {
            ProfileGetListRequest o = new ProfileGetListRequest();
            RestRequest restRequest = new RestRequest("/api/ProfileGetList", Method.POST);
            restRequest.AddJsonBody(o);
            ProfileGetListResponse response = this.client.ExecuteRequest<ProfileGetListResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               profileList = Convert.ToInterface_Array_ProfileInfo(response.profileList);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
            {
               this.LogMethodParams(MethodParametersType.Response, nameof (profileList), "<Array, " + (profileList == null ? "null" : "Length=" + profileList.Length.ToString()) + ">");
            }
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult ProfileUpdate(Interface.ProfileInfo profileInfo)
      {
         this.LogMethodHeader(nameof (ProfileUpdate));
         // As with the other update calls, only the presence of the object is logged. The object's
         // own id, held inside ProfileInfo, is what selects the record on the server.
         this.LogMethodParams(MethodParametersType.Request, nameof (profileInfo), "<ProfileInfo" + (profileInfo == null ? ", null" : "") + ">");
         Interface.ServiceResult serviceResult = null;
         try
         {
            ProfileUpdateRequest o = new ProfileUpdateRequest();
            o.profileInfo = Convert.ToWS_ProfileInfo(profileInfo);
            RestRequest restRequest = new RestRequest("/api/ProfileUpdate", Method.POST);
            restRequest.AddJsonBody(o);
            ProfileUpdateResponse response = this.client.ExecuteRequest<ProfileUpdateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationCreate(
         string name,
         string displayName,
         string description,
         out string id)
      {
         this.LogMethodHeader(nameof (QualificationCreate));
         // All three text fields are logged in full, so anything placed in description ends up in
         // the log.
         this.LogMethodParams(MethodParametersType.Request, nameof (name), "[" + name + "]", nameof (displayName), "[" + displayName + "]", nameof (description), "[" + description + "]");
         Interface.ServiceResult serviceResult = null;
         id = null;
         try
         {
            QualificationCreateRequest o = new QualificationCreateRequest();
            o.name = Convert.ToWS_String(name);
            o.displayName = Convert.ToWS_String(displayName);
            o.description = Convert.ToWS_String(description);
            RestRequest restRequest = new RestRequest("/api/QualificationCreate", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationCreateResponse response = this.client.ExecuteRequest<QualificationCreateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               id = Convert.ToInterface_String(response.id);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response, nameof (id), "[" + id + "]");
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationDestroy(string id)
      {
         this.LogMethodHeader(nameof (QualificationDestroy));
         this.LogMethodParams(MethodParametersType.Request, nameof (id), "[" + id + "]");
         Interface.ServiceResult serviceResult = null;
         try
         {
            QualificationDestroyRequest o = new QualificationDestroyRequest();
            o.id = Convert.ToWS_String(id);
            RestRequest restRequest = new RestRequest("/api/QualificationDestroy", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationDestroyResponse response = this.client.ExecuteRequest<QualificationDestroyResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationGetAssignments(
         Interface.AuthorizedItemType authItemType,
         string id,
         out Interface.QualificationAssignmentInfo[] qualificationEntryList)
      {
         this.LogMethodHeader(nameof (QualificationGetAssignments));
         // The item type is logged by its enum name. The value is converted to the wire type
         // before sending, so both enums must stay in step.
         this.LogMethodParams(MethodParametersType.Request, nameof (authItemType), "[" + authItemType.ToString() + "]", nameof (id), "[" + id + "]");
         Interface.ServiceResult serviceResult = null;
         qualificationEntryList = null;
         try
         {
            QualificationGetAssignmentsRequest o = new QualificationGetAssignmentsRequest();
            // authItemType and id together name the item whose assignments are listed. The id
            // alone does not say which kind of item is meant.
            o.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
            o.id = Convert.ToWS_String(id);
            RestRequest restRequest = new RestRequest("/api/QualificationGetAssignments", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationGetAssignmentsResponse response = this.client.ExecuteRequest<QualificationGetAssignmentsResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               qualificationEntryList = Convert.ToInterface_Array_QualificationAssignmentInfo(response.qualificationEntryList);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
            {
               this.LogMethodParams(MethodParametersType.Response, nameof (qualificationEntryList), "<Array, " + (qualificationEntryList == null ? "null" : "Length=" + qualificationEntryList.Length.ToString()) + ">");
            }
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationGetList(
         out Interface.QualificationInfo[] qualificationList)
      {
         this.LogMethodHeader(nameof (QualificationGetList));
         this.LogMethodParams(MethodParametersType.Request);
         Interface.ServiceResult serviceResult = null;
         qualificationList = null;
         try
         {
            QualificationGetListRequest o = new QualificationGetListRequest();
            RestRequest restRequest = new RestRequest("/api/QualificationGetList", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationGetListResponse response = this.client.ExecuteRequest<QualificationGetListResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               qualificationList = Convert.ToInterface_Array_QualificationInfo(response.qualificationList);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
            {
               this.LogMethodParams(MethodParametersType.Response, nameof (qualificationList), "<Array, " + (qualificationList == null ? "null" : "Length=" + qualificationList.Length.ToString()) + ">");
            }
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationRemoveAssignment(
         string qualificationName,
         Interface.AuthorizedItemType authItemType,
         string id,
         string partyName,
         bool propagateToSubItems)
      {
         this.LogMethodHeader(nameof (QualificationRemoveAssignment));
         // Remove and set take the same five arguments. The assignment is named by qualification
         // name, item type, item id and party name, not by an assignment id.
         this.LogMethodParams(MethodParametersType.Request, nameof (qualificationName), "[" + qualificationName + "]", nameof (authItemType), "[" + authItemType.ToString() + "]", nameof (id), "[" + id + "]", nameof (partyName), "[" + partyName + "]", nameof (propagateToSubItems), "[" + propagateToSubItems.ToString() + "]");
         Interface.ServiceResult serviceResult = null;
         try
         {
            QualificationRemoveAssignmentRequest o = new QualificationRemoveAssignmentRequest();
            // Qualifications are referenced here by name, while QualificationDestroy takes an id,
            // so callers must pass the right one.
            o.qualificationName = Convert.ToWS_String(qualificationName);
            o.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
            o.id = Convert.ToWS_String(id);
            o.partyName = Convert.ToWS_String(partyName);
            // propagateToSubItems is sent as given. Whether sub-items are affected is decided by
            // the server.
            o.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
            RestRequest restRequest = new RestRequest("/api/QualificationRemoveAssignment", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationRemoveAssignmentResponse response = this.client.ExecuteRequest<QualificationRemoveAssignmentResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationSetAssignment(
         string qualificationName,
         Interface.AuthorizedItemType authItemType,
         string id,
         string partyName,
         bool propagateToSubItems)
      {
         this.LogMethodHeader(nameof (QualificationSetAssignment));
         this.LogMethodParams(MethodParametersType.Request, nameof (qualificationName), "[" + qualificationName + "]", nameof (authItemType), "[" + authItemType.ToString() + "]", nameof (id), "[" + id + "]", nameof (partyName), "[" + partyName + "]", nameof (propagateToSubItems), "[" + propagateToSubItems.ToString() + "]");
         Interface.ServiceResult serviceResult = null;
         try
         {
            QualificationSetAssignmentRequest o = new QualificationSetAssignmentRequest();
            o.qualificationName = Convert.ToWS_String(qualificationName);
            o.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
            o.id = Convert.ToWS_String(id);
            o.partyName = Convert.ToWS_String(partyName);
            // This flag is sent the same way as in QualificationRemoveAssignment.
            o.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
            RestRequest restRequest = new RestRequest("/api/QualificationSetAssignment", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationSetAssignmentResponse response = this.client.ExecuteRequest<QualificationSetAssignmentResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult QualificationUpdate(
         Interface.QualificationInfo qualificationInfo)
      {
         this.LogMethodHeader(nameof (QualificationUpdate));
         this.LogMethodParams(MethodParametersType.Request, nameof (qualificationInfo), "<QualificationInfo" + (qualificationInfo == null ? ", null" : "") + ">");
         Interface.ServiceResult serviceResult = null;
         try
         {
            QualificationUpdateRequest o = new QualificationUpdateRequest();
            // The whole QualificationInfo is sent as the update. Which record changes is decided
            // by the data inside it.
            o.qualificationInfo = Convert.ToWS_QualificationInfo(qualificationInfo);
            RestRequest restRequest = new RestRequest("/api/QualificationUpdate", Method.POST);
            restRequest.AddJsonBody(o);
            QualificationUpdateResponse response = this.client.ExecuteRequest<QualificationUpdateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response);
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }

      public Interface.ServiceResult RelationshipCreate(
         string relTypeId,
         string objectFromId,
         string objectToId,
         out Interface.RelationshipInfo relationshipInfo)
      {
         this.LogMethodHeader(nameof (RelationshipCreate));
         this.LogMethodParams(MethodParametersType.Request, nameof (relTypeId), "[" + relTypeId + "]", nameof (objectFromId), "[" + objectFromId + "]", nameof (objectToId), "[" + objectToId + "]");
         Interface.ServiceResult serviceResult = null;
         // relationshipInfo stays null unless the server reports success.
         relationshipInfo = null;
         try
         {
            RelationshipCreateRequest o = new RelationshipCreateRequest();
            // The order of the from and to ids matters, because the relationship is created from
            // objectFromId to objectToId.
            o.relTypeId = Convert.ToWS_String(relTypeId);
            o.objectFromId = Convert.ToWS_String(objectFromId);
            o.objectToId = Convert.ToWS_String(objectToId);
            RestRequest restRequest = new RestRequest("/api/RelationshipCreate", Method.POST);
            restRequest.AddJsonBody(o);
            RelationshipCreateResponse response = this.client.ExecuteRequest<RelationshipCreateResponse>(restRequest);
            serviceResult = this.CreateServiceResult(response.serviceResult);
            if (serviceResult.Success)
               relationshipInfo = Convert.ToInterface_RelationshipInfo(response.relationshipInfo);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Service);
            if (serviceResult.Success)
               this.LogMethodParams(MethodParametersType.Response, nameof (relationshipInfo), "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
         }
         catch (Exception ex)
         {
            serviceResult = this.CreateServiceResultFailed(ex);
            this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
         }
         return serviceResult;
      }
   }
}
