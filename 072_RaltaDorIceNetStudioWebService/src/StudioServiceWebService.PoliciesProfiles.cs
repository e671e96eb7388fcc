/*
 * Exposes policy-class, policy and profile operations as SOAP web methods, plus an authenticated
 * Pong call, by forwarding each call to a fresh core StudioService instance. Every method runs the
 * same sequence: log the header and request values, seed every out value, authenticate and refresh
 * the ticket, build the service and subscribe this web service's two provider handlers, convert
 * web-facing values into core values, call the matching core method, and convert any outputs back.
 * Any exception in that sequence is logged and returned as a failed ServiceResult. A passed result
 * is built, and the response values logged, only after the whole sequence succeeds.
 */
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
using System;
using System.Web.Services;
using System.Xml.Serialization;
namespace RaltaDor.IceNet.Studio.Web.Service
{
    public partial class StudioServiceWebService : TicketBasedWebService
    {
        /// <summary>
        /// Returns one policy class through the out value and a ServiceResult saying whether the
        /// lookup and its conversion succeeded.
        /// </summary>
        [WebMethod(Description = "Retrieves a policy class by ID.")]
        public ServiceResult PolicyClassGetById([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("PolicyClass")] out PolicyClassInfo policyClass, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            // Header and request logging run before the try block, so they happen even when
            // authentication later fails; the id is wrapped in brackets, so a null id is logged as
            // "[]" because string concatenation treats null as empty.
            LogMethodHeader("PolicyClassGetById");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]");

            // The result is only set from inside the catch block or after it, so this null is
            // never returned.
            ServiceResult result = null;
            // Echoing the incoming ticket first means a caller still gets a usable ticket value
            // back when the call fails before a refreshed ticket is written; out values must also
            // be assigned on every path before returning.
            authTicketUpdate = authTicket;
            policyClass = null;

            try
            {
                // Authentication comes first in the try block, so if it throws, no service is
                // created and no core method runs; the catch turns that exception into a failed
                // result.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                // A new service object is created for each web call, so the provider subscriptions
                // below are attached only to this instance and shared with no other request.
                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                // Both handlers are subscribed before any core call, so any provider request the
                // service raises during that call reaches this web service's handlers.
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The id passes through the Convert helpers so that web-facing and core values
                // stay separate types; the core object is seeded with its default before being
                // passed as an out argument.
                string coreid = Convert.ToCore_String(id); RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo corepolicyClass; corepolicyClass = default(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo);
                service.PolicyClassGetById(coreid, out corepolicyClass);
                // The web-facing object is assigned only after the core call returns, so on an
                // exception the caller receives the null seeded above.
                policyClass = Convert.ToWS_PolicyClassInfo(corepolicyClass);
            }
            catch (Exception ex)
            {
                // The method name is passed as text so the logged exception can be matched to the
                // header logged at the start of this call.
                LogException("PolicyClassGetById", ex);
                // The exception is packed into the returned result rather than rethrown, so SOAP
                // clients see failures through the ServiceResult rather than as a SOAP fault
                // raised by this method.
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            // Reaching this line means every step in the try block finished without throwing.
            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Only the shape of the object is logged, not its contents: "<PolicyClassInfo>" when
            // one was returned, "<PolicyClassInfo, null>" when the conversion produced null.
            LogMethodParams(MethodParametersType.Response
                                , "policyClass", "<PolicyClassInfo" + (policyClass == null ? ", null" : "") + ">");

            return result;
        }
        /// <summary>
        /// Returns every policy class as an array, along with the refreshed ticket; it takes no
        /// selection input beyond the ticket.
        /// </summary>
        [WebMethod(Description = "Retrieves a list of all policy classes.")]
        public ServiceResult PolicyClassGetList([XmlElement("AuthTicket")] string authTicket, [XmlElement("PolicyClassList")] out PolicyClassInfo[] policyClassList, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyClassGetList");
            // With no request values to record, this call logs only the request marker.
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Stays null on failure, so a client cannot tell an empty list from a failed call by
            // the array alone and must check the ServiceResult.
            policyClassList = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] corepolicyClassList = null;
                service.PolicyClassGetList(out corepolicyClassList);
                // The whole core array is converted in one call; the web-facing array is what gets
                // counted in the response log below.
                policyClassList = Convert.ToWS_Array_PolicyClassInfo(corepolicyClassList);
            }
            catch (Exception ex)
            {
                LogException("PolicyClassGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // For a list of three classes this logs "<Array, Length=3>"; a null list logs "<Array,
            // null>", and the null check keeps Length from being read on null.
            LogMethodParams(MethodParametersType.Response
                                , "policyClassList", "<Array, " + (policyClassList == null ? "null" : "Length=" + policyClassList.Length.ToString()) + ">");

            return result;
        }
        /// <summary>
        /// Returns the policies belonging to one policy class, identified by the class id.
        /// </summary>
        [WebMethod(Description = "Retrieves policies of a policy class.")]
        public ServiceResult PolicyClassGetPolicies([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("PolicyList")] out PolicyInfo[] policyList, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyClassGetPolicies");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            policyList = null;

            try
            {
                // The same ticket check guards every method here, including reads, so no operation
                // is reachable without authenticating first.
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The class id is converted to its core form before the core lookup, in the same
                // way as the single-item lookups.
                string coreid = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] corepolicyList = null;
                service.PolicyClassGetPolicies(coreid, out corepolicyList);
                // The policy array is converted with the same helper that PolicyGetList uses, so
                // both methods return policies in the same web-facing form.
                policyList = Convert.ToWS_Array_PolicyInfo(corepolicyList);
            }
            catch (Exception ex)
            {
                LogException("PolicyClassGetPolicies", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                , "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length.ToString()) + ">");

            return result;
        }
        /// <summary>
        /// Sends changed policy-class data to the core service; nothing comes back to the caller
        /// except the result and the refreshed ticket.
        /// </summary>
        [WebMethod(Description = "Updates a policy class.")]
        public ServiceResult PolicyClassUpdate([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("PolicyClassUpdate")] PolicyClassInfo policyClassUpdate, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyClassUpdate");
            // The incoming object is logged only as present or null, in the same
            // "<PolicyClassInfo>" or "<PolicyClassInfo, null>" form used for responses.
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]"
                                , "policyClassUpdate", "<PolicyClassInfo" + (policyClassUpdate == null ? ", null" : "") + ">"
                                );

            ServiceResult result = null;
            // No out value besides the ticket exists here, so this is the only value seeded before
            // the try block.
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreid = Convert.ToCore_String(id);
                // The update object is converted before the core call, so any exception from the
                // conversion is reported as a failed result without the core update being
                // attempted.
                RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo corepolicyClassUpdate = Convert.ToCore_PolicyClassInfo(policyClassUpdate);
                service.PolicyClassUpdate(coreid, corepolicyClassUpdate);
            }
            catch (Exception ex)
            {
                LogException("PolicyClassUpdate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The response marker is still logged with no values, so the request and response
            // entries for this call stay paired in the log.
            LogMethodParams(MethodParametersType.Response
                                );

            return result;
        }

        /// <summary>
        /// Creates a policy inside an existing policy class and returns the new policy's id.
        /// </summary>
        [WebMethod(Description = "Creates a policy.")]
        public ServiceResult PolicyCreate([XmlElement("AuthTicket")] string authTicket, [XmlElement("Name")] string name, [XmlElement("Description")] string description, [XmlElement("PolicyClassId")] string policyClassId, [XmlElement("Id")] out string id, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyCreate");
            // Name, description and class id are each logged in brackets, so an empty value shows
            // as "[]" and stays visible in the log.
            LogMethodParams(MethodParametersType.Request
                                , "name", "[" + name + "]"
                                , "description", "[" + description + "]"
                                , "policyClassId", "[" + policyClassId + "]"
                                );

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Seeded to null so that a failed create returns no id; a client should read the id
            // only after a passed result.
            id = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string corename = Convert.ToCore_String(name);
                string coredescription = Convert.ToCore_String(description);
                string corepolicyClassId = Convert.ToCore_String(policyClassId);
                string coreid = null;
                // The three inputs are converted one by one and passed in the same order the core
                // method takes them: name, description, then class id.
                service.PolicyCreate(corename, coredescription, corepolicyClassId, out coreid);
                // The id created by the core service is converted back to its web-facing form
                // before it is returned.
                id = Convert.ToWS_String(coreid);
            }
            catch (Exception ex)
            {
                LogException("PolicyCreate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The new id is logged in brackets, for example "[42]" if the core service returned
            // 42.
            LogMethodParams(MethodParametersType.Response
                                , "id", "[" + id + "]"
                                );

            return result;
        }
        /// <summary>
        /// Removes the policy with the given id; the only outputs are the result and the refreshed
        /// ticket.
        /// </summary>
        [WebMethod(Description = "Destroys a policy.")]
        public ServiceResult PolicyDestroy([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyDestroy");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreid = Convert.ToCore_String(id);
                // Any exception from the core destroy, such as an id the core service rejects, is
                // reported through the catch block as a failed result.
                service.PolicyDestroy(coreid);
            }
            catch (Exception ex)
            {
                LogException("PolicyDestroy", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                );

            return result;
        }
        /// <summary>
        /// Returns one policy by id, in the same way PolicyClassGetById returns one policy class.
        /// </summary>
        [WebMethod(Description = "Retrieves a policy by ID.")]
        public ServiceResult PolicyGetById([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("Policy")] out PolicyInfo policy, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyGetById");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]");

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            policy = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The core policy is seeded with its default before the out call, in the same
                // pattern used for the policy-class lookup.
                string coreid = Convert.ToCore_String(id); RaltaDor.IceNet.Domain.Development.Service.PolicyInfo corepolicy; corepolicy = default(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo);
                service.PolicyGetById(coreid, out corepolicy);
                policy = Convert.ToWS_PolicyInfo(corepolicy);
            }
            catch (Exception ex)
            {
                LogException("PolicyGetById", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                , "policy", "<PolicyInfo" + (policy == null ? ", null" : "") + ">");

            return result;
        }
        /// <summary>
        /// Returns every policy, with no filter by class; PolicyClassGetPolicies is the per-class
        /// variant.
        /// </summary>
        [WebMethod(Description = "Retrieves a list of all policies.")]
        public ServiceResult PolicyGetList([XmlElement("AuthTicket")] string authTicket, [XmlElement("PolicyList")] out PolicyInfo[] policyList, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            policyList = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] corepolicyList = null;
                service.PolicyGetList(out corepolicyList);
                // Uses the same array conversion as PolicyClassGetPolicies, so both calls hand
                // back policies in one format.
                policyList = Convert.ToWS_Array_PolicyInfo(corepolicyList);
            }
            catch (Exception ex)
            {
                LogException("PolicyGetList", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                , "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length.ToString()) + ">");

            return result;
        }
        /// <summary>
        /// Returns objects assigned to a policy, capped by maxCount, together with a total count
        /// supplied separately by the core service.
        /// </summary>
        [WebMethod(Description = "Retrieves objects in a policy.")]
        public ServiceResult PolicyGetObjects([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("MaxCount")] int maxCount, [XmlElement("ObjectList")] out ObjectInfoEx[] objectList, [XmlElement("TotalCount")] out int totalCount, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyGetObjects");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]"
                                , "maxCount", string.Format("[{0}]", maxCount)
                                );

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            objectList = null;
            // totalCount is seeded to zero because an int out value cannot be left unassigned; a
            // failed call therefore reports zero objects.
            totalCount = 0;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreid = Convert.ToCore_String(id);
                // The count goes through the same Convert layer as the strings, keeping every core
                // argument converted in one place.
                int coremaxCount = Convert.ToCore_Int32(maxCount);
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] coreobjectList = null;
                int coretotalCount = 0;
                // The core method fills both the list and the total, so the array length and
                // totalCount can differ: a request with maxCount 10 may return ten objects while
                // totalCount reports a larger number.
                service.PolicyGetObjects(coreid, coremaxCount, out coreobjectList, out coretotalCount);
                objectList = Convert.ToWS_Array_ObjectInfoEx(coreobjectList);
                // Outputs are assigned one after another, so if this conversion threw, objectList
                // would already hold the converted array when the failed result is returned.
                totalCount = Convert.ToWS_Int32(coretotalCount);
            }
            catch (Exception ex)
            {
                LogException("PolicyGetObjects", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // Logs both outputs, for example "<Array, Length=10>" together with "[57]" for the
            // total.
            LogMethodParams(MethodParametersType.Response
                                , "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">"
                                , "totalCount", string.Format("[{0}]", totalCount)
                                );

            return result;
        }
        /// <summary>
        /// Detaches one object from one policy; both ids are required inputs and nothing beyond the
        /// result and ticket is returned.
        /// </summary>
        [WebMethod(Description = "Removes an object from a policy if it is assigned to the policy.")]
        public ServiceResult PolicyRemoveObject([XmlElement("AuthTicket")] string authTicket, [XmlElement("PolicyId")] string policyId, [XmlElement("ObjectId")] string objectId, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyRemoveObject");
            LogMethodParams(MethodParametersType.Request
                                , "policyId", "[" + policyId + "]"
                                , "objectId", "[" + objectId + "]"
                                );

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string corepolicyId = Convert.ToCore_String(policyId);
                string coreobjectId = Convert.ToCore_String(objectId);
                // Policy id comes before object id here, matching the order in which they were
                // converted and logged.
                service.PolicyRemoveObject(corepolicyId, coreobjectId);
            }
            catch (Exception ex)
            {
                LogException("PolicyRemoveObject", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                );

            return result;
        }
        /// <summary>
        /// Sends changed policy data for the given id to the core service.
        /// </summary>
        [WebMethod(Description = "Updates a policy.")]
        public ServiceResult PolicyUpdate([XmlElement("AuthTicket")] string authTicket, [XmlElement("Id")] string id, [XmlElement("PolicyUpdate")] PolicyInfo policyUpdate, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("PolicyUpdate");
            LogMethodParams(MethodParametersType.Request
                                , "id", "[" + id + "]"
                                , "policyUpdate", "<PolicyInfo" + (policyUpdate == null ? ", null" : "") + ">"
                                );

            ServiceResult result = null;
            authTicketUpdate = authTicket;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string coreid = Convert.ToCore_String(id);
                // The update object is converted before the core update runs, so a conversion
                // exception leaves the core service untouched and is returned as a failed result.
                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo corepolicyUpdate = Convert.ToCore_PolicyInfo(policyUpdate);
                service.PolicyUpdate(coreid, corepolicyUpdate);
            }
            catch (Exception ex)
            {
                LogException("PolicyUpdate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            LogMethodParams(MethodParametersType.Response
                                );

            return result;
        }

        /// <summary>
        /// Carries no description, yet still requires a valid ticket and still builds and wires up
        /// a service before returning the core reply text.
        /// </summary>
        [WebMethod]
        public ServiceResult Pong([XmlElement("AuthTicket")] string authTicket, [XmlElement("Message")] out string message, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("Pong");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // The message stays null on failure, so a null message together with a failed result
            // means the call never reached the core reply.
            message = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // Unlike the other methods, the reply is a plain string returned directly by the
                // core method, so no conversion step is applied.
                message = service.Pong();
            }
            catch (Exception ex)
            {
                LogException("Pong", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The reply text is logged in brackets, so an empty reply shows as "[]".
            LogMethodParams(MethodParametersType.Response
                                , "message", "[" + message + "]"
                                );

            return result;
        }

        /// <summary>
        /// Creates a profile from a name and description and returns the new profile's id; unlike
        /// PolicyCreate, it takes no class id.
        /// </summary>
        [WebMethod(Description = "Creates a profile.")]
        public ServiceResult ProfileCreate([XmlElement("AuthTicket")] string authTicket, [XmlElement("Name")] string name, [XmlElement("Description")] string description, [XmlElement("Id")] out string id, [XmlElement("AuthTicketUpdate")] out string authTicketUpdate)
        {
            LogMethodHeader("ProfileCreate");
            LogMethodParams(MethodParametersType.Request
                                , "name", "[" + name + "]"
                                , "description", "[" + description + "]"
                                );

            ServiceResult result = null;
            authTicketUpdate = authTicket;
            // Null until the core create succeeds and its id has been converted.
            id = null;

            try
            {
                AuthenticateUserAndUpdateTicket(authTicket, out authTicketUpdate);

                StudioService service = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<StudioService>();
                service.RequestAuthorizationProvider += RequestAuthorizationProvider;
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                string corename = Convert.ToCore_String(name);
                string coredescription = Convert.ToCore_String(description);
                string coreid = null;
                // The id is returned through an out argument of the core method rather than as its
                // return value, in the same pattern as PolicyCreate.
                service.ProfileCreate(corename, coredescription, out coreid);
                id = Convert.ToWS_String(coreid);
            }
            catch (Exception ex)
            {
                LogException("ProfileCreate", ex);
                result = CreateServiceResultFailed(ex);
                LogServiceResult(result);
                return result;
            }

            result = CreateServiceResultPassed();
            LogServiceResult(result);
            // The new profile id is logged in brackets only after a passed result has been built
            // and logged.
            LogMethodParams(MethodParametersType.Response
                                , "id", "[" + id + "]"
                                );

            return result;
        }
    }
}
