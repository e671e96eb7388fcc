/*
 * Client-side wrappers that forward party, policy, policy class, profile and ping calls to a REST
 * service, one POST per method. Every method runs the same sequence. It logs the method name and
 * request arguments, copies the arguments into a request message through Convert, and posts it as
 * a JSON body to /api/ plus the method name via the shared client field. It then wraps the reply's
 * serviceResult with CreateServiceResult and copies any out values only when that result reports
 * Success. Any exception inside that sequence becomes a failed result from
 * CreateServiceResultFailed and is logged as Technical, while unsuccessful replies are logged as
 * Service. Callers must check Success before trusting out values, which otherwise keep their null
 * or zero defaults.
 */
using System;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
    public partial class StudioServiceRestServiceClient: IStudioServiceImpl, IStudioService
    {
        #region Methods

        /// <summary>
        /// Sends includingPartyId and includedPartyId, in that order, to /api/PartyRemove and
        /// returns only the ServiceResult. Swapping the two arguments sends a different pair to the
        /// service, so their order matters.
        /// </summary>
        public Interface.ServiceResult PartyRemove(string includingPartyId, string includedPartyId)
        {
            // The header and request logging sit outside the try block. An exception thrown while
            // logging therefore reaches the caller instead of becoming a failed ServiceResult.
            this.LogMethodHeader("PartyRemove");
            // String arguments are wrapped in brackets so empty values stay visible in the log. C#
            // concatenation turns null into an empty string, so a null includingPartyId logs as []
            // just like an empty one.
            this.LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");

            // Starts as null and is assigned on every path that returns normally: from the service
            // reply inside the try, or from the exception inside the catch.
            Interface.ServiceResult serviceResult = null;

            try {
                // The bare block after this line only groups the field assignments. requestMessage
                // is declared outside it and stays in scope for the POST below.
                PartyRemoveRequest requestMessage = new PartyRemoveRequest();
                {
                    requestMessage.includingPartyId = Convert.ToWS_String(includingPartyId);
                    requestMessage.includedPartyId = Convert.ToWS_String(includedPartyId);
                }

                // The route is the method name under /api. Every call in this class uses POST with
                // a JSON body, including read-only ones such as the GetById and GetList calls.
                var request = new RestSharp.RestRequest("/api/PartyRemove", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                // ExecuteRequest is generic over the expected response message type. If it
                // returned null, reading serviceResult below would throw a NullReferenceException,
                // and the catch would turn it into a Technical failure.
                PartyRemoveResponse responseMessage = client.ExecuteRequest<PartyRemoveResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                // This path is reached only when no exception was raised, so an unsuccessful
                // result is logged as a Service failure. That separates it from the Technical
                // failures logged in the catch.
                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                // Response parameters are logged only on success. This call has no out values, so
                // it logs just the Response marker.
                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                // Any exception from building the message, sending it or reading the reply ends up
                // here. That includes one from serviceResult.Success if CreateServiceResult
                // returned null.
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            // The caller receives either the service's own result or the failure built from the
            // exception. Nothing thrown inside the try body propagates past this method.
            return serviceResult;
        }

        /// <summary>
        /// Converts a whole PartyInfo with Convert.ToWS_PartyInfo and posts it to /api/PartyUpdate;
        /// the result carries no out values.
        /// </summary>
        public Interface.ServiceResult PartyUpdate(Interface.PartyInfo partyInfo)
        {
            this.LogMethodHeader("PartyUpdate");
            // Complex arguments are not dumped. The log shows <PartyInfo> for an object and
            // <PartyInfo, null> when partyInfo is null, so field values never appear in the log.
            this.LogMethodParams(MethodParametersType.Request, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

            Interface.ServiceResult serviceResult = null;

            try {
                PartyUpdateRequest requestMessage = new PartyUpdateRequest();
                {
                    // A null partyInfo is handed to the converter as is. Any exception the
                    // converter throws is caught below and reported as a Technical failure.
                    requestMessage.partyInfo = Convert.ToWS_PartyInfo(partyInfo);
                }

                var request = new RestSharp.RestRequest("/api/PartyUpdate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PartyUpdateResponse responseMessage = client.ExecuteRequest<PartyUpdateResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sends an empty PingRequest to /api/Ping and returns only the service's result. It runs
        /// the same logging, request and error path as the other calls, without any arguments.
        /// </summary>
        public Interface.ServiceResult Ping()
        {
            this.LogMethodHeader("Ping");
            // Called with no name and value pairs, so only the Request marker is logged.
            this.LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult = null;

            try {
                // No fields are set, but the empty message is still serialized and posted as the
                // JSON body.
                PingRequest requestMessage = new PingRequest();

                var request = new RestSharp.RestRequest("/api/Ping", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PingResponse responseMessage = client.ExecuteRequest<PingResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Posts a policy id and an object id to /api/PolicyAddObject. PolicyRemoveObject further
        /// down posts the same pair of fields to its own route.
        /// </summary>
        public Interface.ServiceResult PolicyAddObject(string policyId, string objectId)
        {
            this.LogMethodHeader("PolicyAddObject");
            this.LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]", "objectId", "[" + objectId + "]");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyAddObjectRequest requestMessage = new PolicyAddObjectRequest();
                {
                    // Each id passes through Convert.ToWS_String rather than being assigned
                    // directly, the same as every other string field sent by this class.
                    requestMessage.policyId = Convert.ToWS_String(policyId);
                    requestMessage.objectId = Convert.ToWS_String(objectId);
                }

                var request = new RestSharp.RestRequest("/api/PolicyAddObject", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyAddObjectResponse responseMessage = client.ExecuteRequest<PolicyAddObjectResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Creates a policy class from name, display name and description. The new id comes back
        /// through the out parameter, but only when the service reports success.
        /// </summary>
        public Interface.ServiceResult PolicyClassCreate(string name, string displayName, string description, out string id)
        {
            this.LogMethodHeader("PolicyClassCreate");
            this.LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]");

            Interface.ServiceResult serviceResult = null;
            // C# requires the out parameter to be assigned on every return path, so it is set
            // before the try. On any failure, Service or Technical, the caller sees null.
            id = null;

            try {
                PolicyClassCreateRequest requestMessage = new PolicyClassCreateRequest();
                {
                    requestMessage.name = Convert.ToWS_String(name);
                    requestMessage.displayName = Convert.ToWS_String(displayName);
                    requestMessage.description = Convert.ToWS_String(description);
                }

                var request = new RestSharp.RestRequest("/api/PolicyClassCreate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassCreateResponse responseMessage = client.ExecuteRequest<PolicyClassCreateResponse>(request);
                {
                    // ReturnValues{ServiceResult, id}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // The id is copied only after Success is known. A failed reply never fills id,
                    // even if the response message carries one.
                    if (serviceResult.Success) { id = Convert.ToInterface_String(responseMessage.id); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // On success the new id is logged in brackets. For example, an id abc logs as
                    // [abc], and a null id from a successful reply logs as [].
                    this.LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Posts a single id to /api/PolicyClassDestroy; success or failure is reported only
        /// through the returned ServiceResult.
        /// </summary>
        public Interface.ServiceResult PolicyClassDestroy(string id)
        {
            this.LogMethodHeader("PolicyClassDestroy");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyClassDestroyRequest requestMessage = new PolicyClassDestroyRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                }

                var request = new RestSharp.RestRequest("/api/PolicyClassDestroy", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassDestroyResponse responseMessage = client.ExecuteRequest<PolicyClassDestroyResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Fetches one policy class by id and returns it through policyClass. The value is
        /// converted by Convert.ToInterface_PolicyClassInfo only when the reply is successful.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetById(string id, out Interface.PolicyClassInfo policyClass)
        {
            this.LogMethodHeader("PolicyClassGetById");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult serviceResult = null;
            // Preset to null so that a failed result, or an exception caught below, leaves no
            // object for the caller to mistake for a lookup result.
            policyClass = null;

            try {
                PolicyClassGetByIdRequest requestMessage = new PolicyClassGetByIdRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                }

                var request = new RestSharp.RestRequest("/api/PolicyClassGetById", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassGetByIdResponse responseMessage = client.ExecuteRequest<PolicyClassGetByIdResponse>(request);
                {
                    // ReturnValues{ServiceResult, policyClass}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // The conversion runs only in the success branch. An error reply's policyClass
                    // field is never converted or returned.
                    if (serviceResult.Success) { policyClass = Convert.ToInterface_PolicyClassInfo(responseMessage.policyClass); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // The null check covers a successful reply whose converted value is null,
                    // which would log as <PolicyClassInfo, null>. Success alone does not guarantee
                    // a non-null policyClass in this code.
                    this.LogMethodParams(MethodParametersType.Response, "policyClass", "<PolicyClassInfo" + (policyClass == null ? ", null" : "") + ">");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Takes no arguments and returns the policy classes from the reply as an array through
        /// policyClassList.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetList(out Interface.PolicyClassInfo[] policyClassList)
        {
            this.LogMethodHeader("PolicyClassGetList");
            this.LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult = null;
            policyClassList = null;

            try {
                // An empty request message, as in Ping. The list request sets no filter or paging
                // fields here.
                PolicyClassGetListRequest requestMessage = new PolicyClassGetListRequest();

                var request = new RestSharp.RestRequest("/api/PolicyClassGetList", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassGetListResponse responseMessage = client.ExecuteRequest<PolicyClassGetListResponse>(request);
                {
                    // ReturnValues{ServiceResult, policyClassList}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // The whole array is converted at once by
                    // Convert.ToInterface_Array_PolicyClassInfo, and only on success.
                    if (serviceResult.Success) { policyClassList = Convert.ToInterface_Array_PolicyClassInfo(responseMessage.policyClassList); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // Only the array length is logged: three entries log as <Array, Length=3>, an
                    // empty array as <Array, Length=0>, and a null array as <Array, null>. Empty
                    // and missing results therefore stay distinguishable in the log.
                    this.LogMethodParams(MethodParametersType.Response, "policyClassList", "<Array, " + (policyClassList == null ? "null" : "Length=" + policyClassList.Length) + ">");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sends a policy class id and returns the policies from the reply through policyList,
        /// using the same array conversion and logging as PolicyGetList.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetPolicies(string id, out Interface.PolicyInfo[] policyList)
        {
            this.LogMethodHeader("PolicyClassGetPolicies");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult serviceResult = null;
            // Preset to null, so a failed call hands back null rather than an empty array. Callers
            // that index into the list must check Success first.
            policyList = null;

            try {
                PolicyClassGetPoliciesRequest requestMessage = new PolicyClassGetPoliciesRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                }

                var request = new RestSharp.RestRequest("/api/PolicyClassGetPolicies", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassGetPoliciesResponse responseMessage = client.ExecuteRequest<PolicyClassGetPoliciesResponse>(request);
                {
                    // ReturnValues{ServiceResult, policyList}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Filled only on success, from the reply's policyList field, via
                    // Convert.ToInterface_Array_PolicyInfo.
                    if (serviceResult.Success) { policyList = Convert.ToInterface_Array_PolicyInfo(responseMessage.policyList); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length) + ">");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sends the id separately from the PolicyClassInfo payload. The id argument, not anything
        /// inside policyClassUpdate, fills the request's id field.
        /// </summary>
        public Interface.ServiceResult PolicyClassUpdate(string id, Interface.PolicyClassInfo policyClassUpdate)
        {
            this.LogMethodHeader("PolicyClassUpdate");
            // Logs the id in brackets and the payload only as <PolicyClassInfo> or
            // <PolicyClassInfo, null>, never its contents.
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "policyClassUpdate", "<PolicyClassInfo" + (policyClassUpdate == null ? ", null" : "") + ">");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyClassUpdateRequest requestMessage = new PolicyClassUpdateRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                    // A null policyClassUpdate is still passed to Convert.ToWS_PolicyClassInfo.
                    // What the service receives for it depends on that converter.
                    requestMessage.policyClassUpdate = Convert.ToWS_PolicyClassInfo(policyClassUpdate);
                }

                var request = new RestSharp.RestRequest("/api/PolicyClassUpdate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyClassUpdateResponse responseMessage = client.ExecuteRequest<PolicyClassUpdateResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Follows the same create pattern as PolicyClassCreate, but sends policyClassId alongside
        /// name and description. It returns the new id through the out parameter on success.
        /// </summary>
        public Interface.ServiceResult PolicyCreate(string name, string description, string policyClassId, out string id)
        {
            this.LogMethodHeader("PolicyCreate");
            this.LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "description", "[" + description + "]", "policyClassId", "[" + policyClassId + "]");

            Interface.ServiceResult serviceResult = null;
            // Assigned before the try, so the id stays null on every failure path, including one
            // where the POST itself throws.
            id = null;

            try {
                PolicyCreateRequest requestMessage = new PolicyCreateRequest();
                {
                    requestMessage.name = Convert.ToWS_String(name);
                    requestMessage.description = Convert.ToWS_String(description);
                    requestMessage.policyClassId = Convert.ToWS_String(policyClassId);
                }

                var request = new RestSharp.RestRequest("/api/PolicyCreate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyCreateResponse responseMessage = client.ExecuteRequest<PolicyCreateResponse>(request);
                {
                    // ReturnValues{ServiceResult, id}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Converted with Convert.ToInterface_String only on success; a failed reply
                    // leaves id null.
                    if (serviceResult.Success) { id = Convert.ToInterface_String(responseMessage.id); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // The new id is logged in brackets only when the call succeeded, so failed
                    // creates never log an id.
                    this.LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Posts a single id to /api/PolicyDestroy and returns only the ServiceResult, like
        /// PolicyClassDestroy.
        /// </summary>
        public Interface.ServiceResult PolicyDestroy(string id)
        {
            this.LogMethodHeader("PolicyDestroy");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyDestroyRequest requestMessage = new PolicyDestroyRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                }

                var request = new RestSharp.RestRequest("/api/PolicyDestroy", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyDestroyResponse responseMessage = client.ExecuteRequest<PolicyDestroyResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Fetches one policy by id and returns it through policy, converted by
        /// Convert.ToInterface_PolicyInfo on success.
        /// </summary>
        public Interface.ServiceResult PolicyGetById(string id, out Interface.PolicyInfo policy)
        {
            this.LogMethodHeader("PolicyGetById");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            Interface.ServiceResult serviceResult = null;
            // Preset to null so that every failure, Service or Technical, hands back null.
            policy = null;

            try {
                PolicyGetByIdRequest requestMessage = new PolicyGetByIdRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                }

                var request = new RestSharp.RestRequest("/api/PolicyGetById", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyGetByIdResponse responseMessage = client.ExecuteRequest<PolicyGetByIdResponse>(request);
                {
                    // ReturnValues{ServiceResult, policy}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Conversion happens only after Success is confirmed; an error reply's policy
                    // field is ignored.
                    if (serviceResult.Success) { policy = Convert.ToInterface_PolicyInfo(responseMessage.policy); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // As with PolicyClassGetById, a successful reply can still log <PolicyInfo,
                    // null> if the converted value is null.
                    this.LogMethodParams(MethodParametersType.Response, "policy", "<PolicyInfo" + (policy == null ? ", null" : "") + ">");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Returns the policies from the reply as an array through policyList. No filter argument
        /// is sent, unlike PolicyClassGetPolicies.
        /// </summary>
        public Interface.ServiceResult PolicyGetList(out Interface.PolicyInfo[] policyList)
        {
            this.LogMethodHeader("PolicyGetList");
            this.LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult = null;
            policyList = null;

            try {
                // An empty request message is posted as the JSON body.
                PolicyGetListRequest requestMessage = new PolicyGetListRequest();

                var request = new RestSharp.RestRequest("/api/PolicyGetList", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyGetListResponse responseMessage = client.ExecuteRequest<PolicyGetListResponse>(request);
                {
                    // ReturnValues{ServiceResult, policyList}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Uses the same Convert.ToInterface_Array_PolicyInfo conversion as
                    // PolicyClassGetPolicies, so both calls hand back the same element type.
                    if (serviceResult.Success) { policyList = Convert.ToInterface_Array_PolicyInfo(responseMessage.policyList); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length) + ">");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// The only call here with a numeric argument and two out values. It sends an id and
        /// maxCount and receives objectList together with totalCount.
        /// </summary>
        public Interface.ServiceResult PolicyGetObjects(string id, int maxCount, out Interface.ObjectInfoEx[] objectList, out int totalCount)
        {
            this.LogMethodHeader("PolicyGetObjects");
            // maxCount is logged in brackets like the strings, so a value of 50 logs as [50].
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "maxCount", "[" + maxCount + "]");

            Interface.ServiceResult serviceResult = null;
            objectList = null;
            // totalCount defaults to 0, the same value a successful reply could carry. A 0 alone
            // does not tell a failure from an empty result, so check Success first.
            totalCount = 0;

            try {
                PolicyGetObjectsRequest requestMessage = new PolicyGetObjectsRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                    // maxCount goes through Convert.ToWS_Int32. No range check happens in this
                    // method, so zero or negative values are handed to the converter as given.
                    requestMessage.maxCount = Convert.ToWS_Int32(maxCount);
                }

                var request = new RestSharp.RestRequest("/api/PolicyGetObjects", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyGetObjectsResponse responseMessage = client.ExecuteRequest<PolicyGetObjectsResponse>(request);
                {
                    // ReturnValues{ServiceResult, objectList, totalCount}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Both out values are set in the same success branch. On success they both
                    // come from this reply; on failure both keep their defaults of null and 0.
                    if (serviceResult.Success) { objectList = Convert.ToInterface_Array_ObjectInfoEx(responseMessage.objectList); totalCount = Convert.ToInterface_Int32(responseMessage.totalCount); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // Logs the array length next to totalCount, for example <Array, Length=10>
                    // with [250]. The log thus shows whether the returned list is shorter than the
                    // reported total.
                    this.LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length) + ">", "totalCount", "[" + totalCount + "]");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Posts the same policyId and objectId pair as PolicyAddObject, but to
        /// /api/PolicyRemoveObject, and returns only the ServiceResult.
        /// </summary>
        public Interface.ServiceResult PolicyRemoveObject(string policyId, string objectId)
        {
            this.LogMethodHeader("PolicyRemoveObject");
            this.LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]", "objectId", "[" + objectId + "]");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyRemoveObjectRequest requestMessage = new PolicyRemoveObjectRequest();
                {
                    requestMessage.policyId = Convert.ToWS_String(policyId);
                    requestMessage.objectId = Convert.ToWS_String(objectId);
                }

                var request = new RestSharp.RestRequest("/api/PolicyRemoveObject", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyRemoveObjectResponse responseMessage = client.ExecuteRequest<PolicyRemoveObjectResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Like PolicyClassUpdate, sends the id separately from the PolicyInfo payload and returns
        /// only the ServiceResult.
        /// </summary>
        public Interface.ServiceResult PolicyUpdate(string id, Interface.PolicyInfo policyUpdate)
        {
            this.LogMethodHeader("PolicyUpdate");
            this.LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "policyUpdate", "<PolicyInfo" + (policyUpdate == null ? ", null" : "") + ">");

            Interface.ServiceResult serviceResult = null;

            try {
                PolicyUpdateRequest requestMessage = new PolicyUpdateRequest();
                {
                    requestMessage.id = Convert.ToWS_String(id);
                    // policyUpdate is converted with Convert.ToWS_PolicyInfo, the same converter
                    // family used for PartyInfo and PolicyClassInfo payloads.
                    requestMessage.policyUpdate = Convert.ToWS_PolicyInfo(policyUpdate);
                }

                var request = new RestSharp.RestRequest("/api/PolicyUpdate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PolicyUpdateResponse responseMessage = client.ExecuteRequest<PolicyUpdateResponse>(request);
                {
                    // ReturnValues{ServiceResult}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    this.LogMethodParams(MethodParametersType.Response);
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Sends an empty PongRequest and returns a message string from the reply alongside the
        /// result.
        /// </summary>
        public Interface.ServiceResult Pong(out string message)
        {
            this.LogMethodHeader("Pong");
            this.LogMethodParams(MethodParametersType.Request);

            Interface.ServiceResult serviceResult = null;
            // Preset to null so that the caller sees null on every failure path.
            message = null;

            try {
                PongRequest requestMessage = new PongRequest();

                var request = new RestSharp.RestRequest("/api/Pong", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                PongResponse responseMessage = client.ExecuteRequest<PongResponse>(request);
                {
                    // ReturnValues{ServiceResult, message}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // Unlike the id fields, message is copied straight from the reply without
                    // passing through Convert.ToInterface_String.
                    if (serviceResult.Success) { message = responseMessage.message; }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // The message is logged in brackets on success. An empty or null message logs
                    // as [], so the two look alike in the log.
                    this.LogMethodParams(MethodParametersType.Response, "message", "[" + message + "]");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        /// <summary>
        /// Creates a profile from name and description, with the same create pattern as
        /// PolicyCreate minus the class id, and returns its id on success.
        /// </summary>
        public Interface.ServiceResult ProfileCreate(string name, string description, out string id)
        {
            this.LogMethodHeader("ProfileCreate");
            this.LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "description", "[" + description + "]");

            Interface.ServiceResult serviceResult = null;
            // The out id is preset to null so that failed creates, including thrown exceptions,
            // never return a value.
            id = null;

            try {
                ProfileCreateRequest requestMessage = new ProfileCreateRequest();
                {
                    requestMessage.name = Convert.ToWS_String(name);
                    requestMessage.description = Convert.ToWS_String(description);
                }

                var request = new RestSharp.RestRequest("/api/ProfileCreate", RestSharp.Method.POST);
                request.AddJsonBody(requestMessage);
                ProfileCreateResponse responseMessage = client.ExecuteRequest<ProfileCreateResponse>(request);
                {
                    // ReturnValues{ServiceResult, id}
                    serviceResult = CreateServiceResult(responseMessage.serviceResult);
                    // The id is converted only after the reply reports Success, as in the other
                    // create calls.
                    if (serviceResult.Success) { id = Convert.ToInterface_String(responseMessage.id); }
                }

                this.LogServiceResult(serviceResult, FailedServiceResultType.Service);

                if (serviceResult.Success) {
                    // Only successful creates log the new id, so a log without a bracketed id
                    // after ProfileCreate means the call failed.
                    this.LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
                }
            }
            catch(Exception exception) {
                serviceResult = CreateServiceResultFailed(exception);
                this.LogServiceResult(serviceResult, FailedServiceResultType.Technical);
            }

            return serviceResult;
        }

        #endregion
    }
}
