/*
 * Exposes party and policy operations of a remote service as synchronous methods that each POST a
 * JSON body to a fixed /api endpoint and return an Interface.ServiceResult. Every method has the
 * same shape. It logs the call name and arguments, then copies the arguments into a wire request
 * object through the Convert.ToWS_* helpers and sends it with the shared client field. It then
 * builds the result from the response's serviceResult, converts any payload back through
 * Convert.ToInterface_* only when that result reports success, and logs the outcome. Exceptions
 * raised inside the try block become failed results logged as technical failures, while failures
 * reported by the service are logged with the service failure type.
 */
using System;
using RestSharp;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
    {
        /// <summary>
        /// Sends the id to /api/PartyDelete and returns only the status; there is no payload, so
        /// success is judged solely by the serviceResult the endpoint sends back.
        /// </summary>
        public Interface.ServiceResult PartyDelete(System.String id)
        {
            LogMethodHeader("PartyDelete");
            // The value is wrapped in brackets for the log, so "p1" is written as [p1]; a null id
            // and an empty id both produce [] because string concatenation treats null as empty.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            // Starts as null, but every path below assigns it: the try path sets it from the
            // response and the catch path sets a failed result, so the method never returns null
            // from here.
            Interface.ServiceResult result = null;

            try
            {
                PartyDeleteRequest request = new PartyDeleteRequest();
                // Arguments pass through Convert.ToWS_String rather than being assigned directly,
                // which keeps the interface-side and wire-side string handling in one place shared
                // by every method.
                request.id = Convert.ToWS_String(id);

                // The path is relative to whatever base address the shared client was set up with;
                // reads and writes alike use POST with a JSON body.
                RestRequest restRequest = new RestRequest("/api/PartyDelete", Method.POST);
                restRequest.AddJsonBody(request);
                // ExecuteRequest sends the request and deserializes the reply into the typed
                // response; if it returns null, the next line throws a NullReferenceException,
                // which the catch below turns into a technical failure.
                PartyDeleteResponse response = client.ExecuteRequest<PartyDeleteResponse>(restRequest);

                // The service's own verdict decides Success here; a reply that arrives intact can
                // still report a failure, and that case stays on the service path rather than the
                // technical one.
                result = CreateServiceResult(response.serviceResult);
                // Called on success and failure alike with the Service type; the Technical type is
                // used only in the catch block, so logs separate remote refusals from transport or
                // conversion errors.
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // With no output values, the response entry is logged without named
                    // parameters, only as a marker that the call completed successfully.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                // Any exception raised after the request logging, whether from conversion, the
                // HTTP exchange, deserialization or result building, ends here. The caller
                // receives a failed result instead of the exception.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Looks up one party by id via /api/PartyGetInfo and hands the converted party back
        /// through the out parameter.
        /// </summary>
        public Interface.ServiceResult PartyGetInfo(System.String id, out Interface.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            // C# requires out parameters to be assigned on every path, and setting it before the
            // try means a caller that gets a failed result, technical or service, sees null rather
            // than stale data.
            partyInfo = null;

            try
            {
                PartyGetInfoRequest request = new PartyGetInfoRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PartyGetInfo", Method.POST);
                restRequest.AddJsonBody(request);
                PartyGetInfoResponse response = client.ExecuteRequest<PartyGetInfoResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                // The payload is converted only on success, so a failed lookup leaves partyInfo
                // null even if the reply carried some partyInfo value.
                if (result.Success)
                {
                    partyInfo = Convert.ToInterface_PartyInfo(response.partyInfo);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only the presence of the object is logged, not its contents: "<PartyInfo>"
                    // for a value and "<PartyInfo, null>" when the service reported success but
                    // converted to null.
                    LogMethodParams(MethodParametersType.Response, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Same flow as PartyGetInfo but keyed by the name, sent to /api/PartyGetInfoByName; a
        /// successful call may still yield a null partyInfo, which the response log marks.
        /// </summary>
        public Interface.ServiceResult PartyGetInfoByName(System.String name, out Interface.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfoByName");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");
            Interface.ServiceResult result = null;
            partyInfo = null;

            try
            {
                PartyGetInfoByNameRequest request = new PartyGetInfoByNameRequest();
                request.name = Convert.ToWS_String(name);

                RestRequest restRequest = new RestRequest("/api/PartyGetInfoByName", Method.POST);
                restRequest.AddJsonBody(request);
                PartyGetInfoByNameResponse response = client.ExecuteRequest<PartyGetInfoByNameResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    partyInfo = Convert.ToInterface_PartyInfo(response.partyInfo);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends a role and a party id to /api/PartyGetList and returns the converted array of
        /// parties; the array stays null unless the service reports success.
        /// </summary>
        public Interface.ServiceResult PartyGetList(Interface.PartyRole queryRole, System.String partyId, out Interface.PartyInfo[] partyInfo)
        {
            LogMethodHeader("PartyGetList");
            // This ToString call and the other request logging run before the try block, so an
            // exception thrown here reaches the caller instead of being turned into a failed
            // result.
            LogMethodParams(MethodParametersType.Request, "queryRole", "[" + queryRole.ToString() + "]"
                , "partyId", "[" + partyId + "]");
            Interface.ServiceResult result = null;
            partyInfo = null;

            try
            {
                PartyGetListRequest request = new PartyGetListRequest();
                // The role goes through its own converter because the wire request uses its own
                // role type rather than the interface's.
                request.queryRole = Convert.ToWS_PartyRole(queryRole);
                request.partyId = Convert.ToWS_String(partyId);

                RestRequest restRequest = new RestRequest("/api/PartyGetList", Method.POST);
                restRequest.AddJsonBody(request);
                PartyGetListResponse response = client.ExecuteRequest<PartyGetListResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The whole array is converted in one call; the response log below reports its
                    // length, or null if the conversion produced no array.
                    partyInfo = Convert.ToInterface_Array_PartyInfo(response.partyInfo);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // For example, a three-element result logs "<Array, Length=3>", and a null
                    // array logs "<Array, null>"; elements themselves are never written to the
                    // log.
                    LogMethodParams(MethodParametersType.Response, "partyInfo", "<Array, " + (partyInfo == null ? "null" : "Length=" + partyInfo.Length) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts a pair of party ids to /api/PartyInclude; both are plain strings, so swapping the
        /// two arguments still compiles but sends a different request.
        /// </summary>
        public Interface.ServiceResult PartyInclude(System.String includingPartyId, System.String includedPartyId)
        {
            LogMethodHeader("PartyInclude");
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]"
                , "includedPartyId", "[" + includedPartyId + "]");
            Interface.ServiceResult result = null;

            try
            {
                PartyIncludeRequest request = new PartyIncludeRequest();
                request.includingPartyId = Convert.ToWS_String(includingPartyId);
                // Each id is converted into its own named field of the request, so the JSON body
                // keeps the including and included roles apart regardless of argument order at the
                // call site.
                request.includedPartyId = Convert.ToWS_String(includedPartyId);

                RestRequest restRequest = new RestRequest("/api/PartyInclude", Method.POST);
                restRequest.AddJsonBody(request);
                PartyIncludeResponse response = client.ExecuteRequest<PartyIncludeResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Takes the same pair of ids as PartyInclude and posts them to /api/PartyRemove; the
        /// argument order carries the same meaning and is just as easy to swap unnoticed.
        /// </summary>
        public Interface.ServiceResult PartyRemove(System.String includingPartyId, System.String includedPartyId)
        {
            LogMethodHeader("PartyRemove");
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]"
                , "includedPartyId", "[" + includedPartyId + "]");
            Interface.ServiceResult result = null;

            try
            {
                PartyRemoveRequest request = new PartyRemoveRequest();
                request.includingPartyId = Convert.ToWS_String(includingPartyId);
                request.includedPartyId = Convert.ToWS_String(includedPartyId);

                RestRequest restRequest = new RestRequest("/api/PartyRemove", Method.POST);
                restRequest.AddJsonBody(request);
                PartyRemoveResponse response = client.ExecuteRequest<PartyRemoveResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends a whole party object to /api/PartyUpdate; the object is converted with
        /// Convert.ToWS_PartyInfo before serialization.
        /// </summary>
        public Interface.ServiceResult PartyUpdate(Interface.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyUpdate");
            // The request log only records whether partyInfo was null, so field values of the
            // update never appear in the log.
            LogMethodParams(MethodParametersType.Request, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
            Interface.ServiceResult result = null;

            try
            {
                PartyUpdateRequest request = new PartyUpdateRequest();
                request.partyInfo = Convert.ToWS_PartyInfo(partyInfo);

                RestRequest restRequest = new RestRequest("/api/PartyUpdate", Method.POST);
                restRequest.AddJsonBody(request);
                PartyUpdateResponse response = client.ExecuteRequest<PartyUpdateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts an empty request object to /api/Ping; a true Success means both the HTTP round
        /// trip and the service's reported result succeeded, and any transport error comes back as
        /// a failed result instead of an exception.
        /// </summary>
        public Interface.ServiceResult Ping()
        {
            LogMethodHeader("Ping");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult result = null;

            try
            {
                // Even with no fields, an instance is serialized as the body, so the endpoint
                // always receives a JSON object rather than an empty request.
                PingRequest request = new PingRequest();

                RestRequest restRequest = new RestRequest("/api/Ping", Method.POST);
                restRequest.AddJsonBody(request);
                PingResponse response = client.ExecuteRequest<PingResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts a policy id and an object id to /api/PolicyAddObject and reports only the outcome;
        /// as with the party pair methods, the two strings can be swapped without a compiler error.
        /// </summary>
        public Interface.ServiceResult PolicyAddObject(System.String policyId, System.String objectId)
        {
            LogMethodHeader("PolicyAddObject");
            LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]"
                , "objectId", "[" + objectId + "]");
            Interface.ServiceResult result = null;

            try
            {
                PolicyAddObjectRequest request = new PolicyAddObjectRequest();
                request.policyId = Convert.ToWS_String(policyId);
                request.objectId = Convert.ToWS_String(objectId);

                RestRequest restRequest = new RestRequest("/api/PolicyAddObject", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyAddObjectResponse response = client.ExecuteRequest<PolicyAddObjectResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends name, display name and description to /api/PolicyClassCreate and returns the id
        /// the service assigns through the out parameter.
        /// </summary>
        public Interface.ServiceResult PolicyClassCreate(System.String name, System.String displayName, System.String description, out System.String id)
        {
            LogMethodHeader("PolicyClassCreate");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]"
                , "displayName", "[" + displayName + "]"
                , "description", "[" + description + "]");
            Interface.ServiceResult result = null;
            // Null until a successful reply arrives, so callers must check the result before using
            // id; a failed create never yields an id.
            id = null;

            try
            {
                PolicyClassCreateRequest request = new PolicyClassCreateRequest();
                request.name = Convert.ToWS_String(name);
                request.displayName = Convert.ToWS_String(displayName);
                request.description = Convert.ToWS_String(description);

                RestRequest restRequest = new RestRequest("/api/PolicyClassCreate", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassCreateResponse response = client.ExecuteRequest<PolicyClassCreateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The returned id is converted back with Convert.ToInterface_String, mirroring
                    // the ToWS_String conversion used on the way out.
                    id = Convert.ToInterface_String(response.id);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The new id is logged in brackets, so an id such as "c7" appears as [c7], and
                    // a null id from a successful reply appears as [].
                    LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts a class id to /api/PolicyClassDestroy and returns only the outcome.
        /// </summary>
        public Interface.ServiceResult PolicyClassDestroy(System.String id)
        {
            LogMethodHeader("PolicyClassDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;

            try
            {
                PolicyClassDestroyRequest request = new PolicyClassDestroyRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PolicyClassDestroy", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassDestroyResponse response = client.ExecuteRequest<PolicyClassDestroyResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Fetches one policy class by id from /api/PolicyClassGetById; policyClass is set only
        /// when the service reports success.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetById(System.String id, out Interface.PolicyClassInfo policyClass)
        {
            LogMethodHeader("PolicyClassGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            policyClass = null;

            try
            {
                PolicyClassGetByIdRequest request = new PolicyClassGetByIdRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PolicyClassGetById", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassGetByIdResponse response = client.ExecuteRequest<PolicyClassGetByIdResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    policyClass = Convert.ToInterface_PolicyClassInfo(response.policyClass);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // As with the party lookups, only whether the object is null is logged, never
                    // its contents.
                    LogMethodParams(MethodParametersType.Response, "policyClass", "<PolicyClassInfo" + (policyClass == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Takes no input: posts an empty request to /api/PolicyClassGetList and returns the
        /// converted array of every entry the service sends back.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetList(out Interface.PolicyClassInfo[] policyClassList)
        {
            LogMethodHeader("PolicyClassGetList");
            LogMethodParams(MethodParametersType.Request);
            Interface.ServiceResult result = null;
            policyClassList = null;

            try
            {
                PolicyClassGetListRequest request = new PolicyClassGetListRequest();

                RestRequest restRequest = new RestRequest("/api/PolicyClassGetList", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassGetListResponse response = client.ExecuteRequest<PolicyClassGetListResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Conversion happens only on success, so a failed call leaves policyClassList
                    // null rather than an empty array.
                    policyClassList = Convert.ToInterface_Array_PolicyClassInfo(response.policyClassList);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "policyClassList", "<Array, " + (policyClassList == null ? "null" : "Length=" + policyClassList.Length) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts a class id to /api/PolicyClassGetPolicies and returns the converted policies the
        /// service lists for it.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetPolicies(System.String id, out Interface.PolicyInfo[] policyList)
        {
            LogMethodHeader("PolicyClassGetPolicies");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            policyList = null;

            try
            {
                PolicyClassGetPoliciesRequest request = new PolicyClassGetPoliciesRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PolicyClassGetPolicies", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassGetPoliciesResponse response = client.ExecuteRequest<PolicyClassGetPoliciesResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    policyList = Convert.ToInterface_Array_PolicyInfo(response.policyList);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length) + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends both the target id and a full class object to /api/PolicyClassUpdate; the id
        /// travels as its own field next to the object rather than being taken from it.
        /// </summary>
        public Interface.ServiceResult PolicyClassUpdate(System.String id, Interface.PolicyClassInfo policyClassUpdate)
        {
            LogMethodHeader("PolicyClassUpdate");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]"
                , "policyClassUpdate", "<PolicyClassInfo" + (policyClassUpdate == null ? ", null" : "") + ">");
            Interface.ServiceResult result = null;

            try
            {
                PolicyClassUpdateRequest request = new PolicyClassUpdateRequest();
                request.id = Convert.ToWS_String(id);
                // The update object is converted with Convert.ToWS_PolicyClassInfo, and a null
                // object is passed to that converter as is.
                request.policyClassUpdate = Convert.ToWS_PolicyClassInfo(policyClassUpdate);

                RestRequest restRequest = new RestRequest("/api/PolicyClassUpdate", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyClassUpdateResponse response = client.ExecuteRequest<PolicyClassUpdateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Sends name, description and a class id to /api/PolicyCreate and returns the id assigned
        /// to the new policy through the out parameter.
        /// </summary>
        public Interface.ServiceResult PolicyCreate(System.String name, System.String description, System.String policyClassId, out System.String id)
        {
            LogMethodHeader("PolicyCreate");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]"
                , "description", "[" + description + "]"
                , "policyClassId", "[" + policyClassId + "]");
            Interface.ServiceResult result = null;
            id = null;

            try
            {
                PolicyCreateRequest request = new PolicyCreateRequest();
                request.name = Convert.ToWS_String(name);
                request.description = Convert.ToWS_String(description);
                // The class id is sent as a plain string field next to the name and description;
                // the client does not check that the class exists before sending.
                request.policyClassId = Convert.ToWS_String(policyClassId);

                RestRequest restRequest = new RestRequest("/api/PolicyCreate", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyCreateResponse response = client.ExecuteRequest<PolicyCreateResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // Set only on success, so id stays null on every failure path, including
                    // exceptions thrown after the request was sent.
                    id = Convert.ToInterface_String(response.id);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Posts a policy id to /api/PolicyDestroy and returns only the outcome; it uses the same
        /// request shape as PolicyClassDestroy but a separate endpoint.
        /// </summary>
        public Interface.ServiceResult PolicyDestroy(System.String id)
        {
            LogMethodHeader("PolicyDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;

            try
            {
                PolicyDestroyRequest request = new PolicyDestroyRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PolicyDestroy", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyDestroyResponse response = client.ExecuteRequest<PolicyDestroyResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

        /// <summary>
        /// Fetches one policy by id from /api/PolicyGetById; like the other lookups, the out value
        /// is null unless the service reports success.
        /// </summary>
        public Interface.ServiceResult PolicyGetById(System.String id, out Interface.PolicyInfo policy)
        {
            LogMethodHeader("PolicyGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            Interface.ServiceResult result = null;
            policy = null;

            try
            {
                PolicyGetByIdRequest request = new PolicyGetByIdRequest();
                request.id = Convert.ToWS_String(id);

                RestRequest restRequest = new RestRequest("/api/PolicyGetById", Method.POST);
                restRequest.AddJsonBody(request);
                PolicyGetByIdResponse response = client.ExecuteRequest<PolicyGetByIdResponse>(restRequest);

                result = CreateServiceResult(response.serviceResult);
                if (result.Success)
                {
                    // The wire policy is converted with Convert.ToInterface_PolicyInfo before
                    // being handed to the caller, so callers never see the wire type.
                    policy = Convert.ToInterface_PolicyInfo(response.policy);
                }
                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Logs "<PolicyInfo>" when a policy came back and "<PolicyInfo, null>" when
                    // the service succeeded without one.
                    LogMethodParams(MethodParametersType.Response, "policy", "<PolicyInfo" + (policy == null ? ", null" : "") + ">");
                }
            }
            catch (Exception ex)
            {
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result, FailedServiceResultType.Technical);
            }
            return result;
        }

    }

}
