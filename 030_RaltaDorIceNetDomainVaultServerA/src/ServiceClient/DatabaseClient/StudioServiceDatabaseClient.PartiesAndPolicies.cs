/*
 * Forwards the admin tool's party, policy-class, policy and ping requests to a newly created
 * StudioService. Values are translated between interface types and service types, and the outcome
 * of the service work is reported as a ServiceResult, so its exceptions do not reach the caller.
 * Each method follows the same order: log the header and request parameters, create the service
 * through the factory and attach RequestInfrastructureProvider, convert inputs with the ToCore_
 * helpers, call the matching service operation, convert any out value with a ToInterface_ helper,
 * then build a passed result. One catch per method logs any exception from that work and returns a
 * failed result early, so response parameters are logged only on success. Out parameters are
 * cleared before the try, so a failed result always comes with null out values.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    using System;
    using CS = RaltaDor.IceNet.Domain.Development.Service;
    using FK = RaltaDor.IceNet.Sdk.Service;
    using IF = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

    public partial class StudioServiceDatabaseClient : IF.IStudioServiceImpl
    {
        #region - Methods

        /// <summary>
        /// Calls the service's PartyDelete with the converted id. Success means only that nothing
        /// threw, because no return value of the call is examined.
        /// </summary>
        public IF.ServiceResult PartyDelete(string id)
        {
            LogMethodHeader("PartyDelete");
            // String concatenation turns a null id into empty brackets, so "abc" logs as [abc]
            // while both null and an empty string log as [].
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            // Stays null until one of the two exit paths below assigns it, and both paths log the
            // result before returning it.
            IF.ServiceResult serviceResult = null;

            try
            {
                // A new service instance is created on every call and kept only in this local, so
                // no service object is shared between the methods of this class.
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                // Subscribing before the operation is invoked means this client's
                // RequestInfrastructureProvider handler is already in place for anything the
                // service raises during that call.
                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The id goes through the ToCore_String helper instead of being passed directly,
                // the same conversion path every string input in this class takes.
                var xid = Convert.ToCore_String(id);

                service.PartyDelete(xid);
            }
            catch (Exception e)
            {
                // Every exception from factory creation, subscription, conversion or the service
                // call lands here and is logged under the method's name.
                LogException("PartyDelete", e);
                // The exception becomes a failed result, so callers must inspect the returned
                // ServiceResult rather than expect an exception.
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                // Returning here skips the response-parameter log below, so a failed call writes
                // only the exception and the result.
                return serviceResult;
            }

            // Reaching this line means every step inside the try finished without throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // No out values exist here, so the response log is written with no name/value pairs.
            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Looks up one party by id and hands it back through partyInfo after converting it to the
        /// interface type.
        /// </summary>
        public IF.ServiceResult PartyGetInfo(string id, out IF.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfo");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            // An out parameter must be assigned on every path, and this null is what the caller
            // receives if the catch returns.
            partyInfo = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                // Receives the service-side party record through the out argument of the call
                // below.
                CS.PartyInfo xpartyInfo = default;
                service.PartyGetInfo(xid, out xpartyInfo);
                // Conversion happens only after the service call returns, so a throw in either the
                // call or the conversion leaves partyInfo at null.
                partyInfo = Convert.ToInterface_PartyInfo(xpartyInfo);

            }
            catch (Exception e)
            {
                LogException("PartyGetInfo", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Only whether partyInfo is null is logged, not its contents: a record logs as
            // <PartyInfo> and a null as <PartyInfo, null>. A passed result can therefore still
            // carry a null partyInfo if the service or conversion produced one.
            LogMethodParams(MethodParametersType.Response, "partyInfo", "<PartyInfo" + ((partyInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        /// <summary>
        /// Same flow as PartyGetInfo, but the lookup key is the party's name and the service's name
        /// lookup is called.
        /// </summary>
        public IF.ServiceResult PartyGetInfoByName(string name, out IF.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfoByName");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]");

            IF.ServiceResult serviceResult = null;

            // Cleared first, so a failed lookup by name hands back null just as the id lookup
            // does.
            partyInfo = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xname = Convert.ToCore_String(name);

                CS.PartyInfo xpartyInfo = default;
                service.PartyGetInfoByName(xname, out xpartyInfo);
                // The result is converted with the same ToInterface_PartyInfo helper used for the
                // id lookup, so both lookups return the same interface type.
                partyInfo = Convert.ToInterface_PartyInfo(xpartyInfo);

            }
            catch (Exception e)
            {
                LogException("PartyGetInfoByName", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response, "partyInfo", "<PartyInfo" + ((partyInfo == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        /// <summary>
        /// Queries the service for a list of parties using a role and a party id, then converts the
        /// returned array back as a whole.
        /// </summary>
        public IF.ServiceResult PartyGetList(IF.PartyRole queryRole, string partyId, out IF.PartyInfo[] partyInfo)
        {
            LogMethodHeader("PartyGetList");
            // queryRole is turned into text with ToString here, before the try block, so this step
            // is outside the exception handling that covers the service work.
            LogMethodParams(MethodParametersType.Request, "queryRole", "[" + queryRole.ToString() + "]", "partyId", "[" + partyId + "]");

            IF.ServiceResult serviceResult = null;

            partyInfo = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The role uses its own ToCore_PartyRole helper, separate from the string helper
                // applied to partyId.
                var xqueryRole = Convert.ToCore_PartyRole(queryRole);

                var xpartyId = Convert.ToCore_String(partyId);

                CS.PartyInfo[] xpartyInfo = default;
                service.PartyGetList(xqueryRole, xpartyId, out xpartyInfo);
                // The whole array is converted in one call, so the caller receives either the
                // converted array or, if anything threw, null.
                partyInfo = Convert.ToInterface_Array_PartyInfo(xpartyInfo);

            }
            catch (Exception e)
            {
                LogException("PartyGetList", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Logs only the array's size: three parties log as <Array, Length=3>, an empty array
            // as <Array, Length=0>, and a null array as <Array, null>.
            LogMethodParams(MethodParametersType.Response, "partyInfo", "<Array, " + ((partyInfo == null) ? "null" : "Length=" + partyInfo.Length.ToString()) + ">");

            return serviceResult;
        }

        /// <summary>
        /// Passes two party ids to the service's PartyInclude, the including party first and the
        /// included party second, keeping that order when handing them on.
        /// </summary>
        public IF.ServiceResult PartyInclude(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyInclude");
            // Both ids are logged on one line in the same order as the call, each in brackets.
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xincludingPartyId = Convert.ToCore_String(includingPartyId);

                var xincludedPartyId = Convert.ToCore_String(includedPartyId);

                // The service receives the converted ids positionally, so swapping the two
                // arguments would reverse which party includes which.
                service.PartyInclude(xincludingPartyId, xincludedPartyId);
            }
            catch (Exception e)
            {
                LogException("PartyInclude", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Counterpart of PartyInclude that calls the service's PartyRemove with the same
        /// including/included pair in the same order.
        /// </summary>
        public IF.ServiceResult PartyRemove(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyRemove");
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xincludingPartyId = Convert.ToCore_String(includingPartyId);

                var xincludedPartyId = Convert.ToCore_String(includedPartyId);

                // No out value comes back, so success is judged only by the absence of an
                // exception.
                service.PartyRemove(xincludingPartyId, xincludedPartyId);
            }
            catch (Exception e)
            {
                LogException("PartyRemove", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Sends a whole party record to the service; nothing comes back to the caller beyond the
        /// result.
        /// </summary>
        public IF.ServiceResult PartyUpdate(IF.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyUpdate");
            // As in the response logs, only the null state of the incoming record is written, as
            // <PartyInfo> or <PartyInfo, null>.
            LogMethodParams(MethodParametersType.Request, "partyInfo", "<PartyInfo" + ((partyInfo == null) ? ", null" : "") + ">");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // A null partyInfo is not rejected here; it goes to the conversion helper, and any
                // exception it or the service raises becomes a failed result.
                var xpartyInfo = Convert.ToCore_PartyInfo(partyInfo);

                service.PartyUpdate(xpartyInfo);
            }
            catch (Exception e)
            {
                LogException("PartyUpdate", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Runs the full path of creating the service, attaching the handler and calling one
        /// argument-less operation, so a passed result shows that this sequence completed without
        /// an exception.
        /// </summary>
        public IF.ServiceResult Ping()
        {
            LogMethodHeader("Ping");
            // With no inputs, the request log is written with no name/value pairs.
            LogMethodParams(MethodParametersType.Request);

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                // The only service call; there is nothing to convert in either direction.
                service.Ping();
            }
            catch (Exception e)
            {
                LogException("Ping", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Calls the service's PolicyAddObject with a policy id and an object id, each converted
        /// with the string helper first.
        /// </summary>
        public IF.ServiceResult PolicyAddObject(string policyId, string objectId)
        {
            LogMethodHeader("PolicyAddObject");
            LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]", "objectId", "[" + objectId + "]");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xpolicyId = Convert.ToCore_String(policyId);

                var xobjectId = Convert.ToCore_String(objectId);

                // Arguments go in the order policy id, then object id, matching the parameters of
                // this method.
                service.PolicyAddObject(xpolicyId, xobjectId);
            }
            catch (Exception e)
            {
                LogException("PolicyAddObject", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Creates a policy class from a name, a display name and a description, and returns the id
        /// the service produces through its out argument.
        /// </summary>
        public IF.ServiceResult PolicyClassCreate(string name, string displayName, string description, out string id)
        {
            LogMethodHeader("PolicyClassCreate");
            // All three inputs are logged in brackets on one line, so a null or empty value shows
            // as [].
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]");

            IF.ServiceResult serviceResult = null;

            // Null until the service supplies an id; a failed result leaves it null.
            id = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xname = Convert.ToCore_String(name);

                var xdisplayName = Convert.ToCore_String(displayName);

                var xdescription = Convert.ToCore_String(description);

                string xid = default;
                // The three converted strings are passed in the same order as this method's
                // parameters.
                service.PolicyClassCreate(xname, xdisplayName, xdescription, out xid);
                // The new id is converted back with ToInterface_String, the reverse direction of
                // the helper used for inputs.
                id = Convert.ToInterface_String(xid);
            }
            catch (Exception e)
            {
                LogException("PolicyClassCreate", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // The new id is logged only on success; a failed call gets no response line.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");

            return serviceResult;
        }

        /// <summary>
        /// Calls the service's PolicyClassDestroy with the converted id; no out value is produced.
        /// </summary>
        public IF.ServiceResult PolicyClassDestroy(string id)
        {
            LogMethodHeader("PolicyClassDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                service.PolicyClassDestroy(xid);
            }
            catch (Exception e)
            {
                LogException("PolicyClassDestroy", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Retrieves one policy class by id and converts it to the interface type for the caller.
        /// </summary>
        public IF.ServiceResult PolicyClassGetById(string id, out IF.PolicyClassInfo policyClass)
        {
            LogMethodHeader("PolicyClassGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            policyClass = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                CS.PolicyClassInfo xpolicyClass = default;
                service.PolicyClassGetById(xid, out xpolicyClass);
                // Assigned only after the service call returns, so any exception leaves
                // policyClass null.
                policyClass = Convert.ToInterface_PolicyClassInfo(xpolicyClass);
            }
            catch (Exception e)
            {
                LogException("PolicyClassGetById", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Logs <PolicyClassInfo> for a returned record and <PolicyClassInfo, null> when none
            // came back, without its contents.
            LogMethodParams(MethodParametersType.Response, "policyClass", "<PolicyClassInfo" + ((policyClass == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        /// <summary>
        /// Takes no input and retrieves the policy class list from the service, converting the
        /// array as a whole.
        /// </summary>
        public IF.ServiceResult PolicyClassGetList(out IF.PolicyClassInfo[] policyClassList)
        {
            LogMethodHeader("PolicyClassGetList");
            LogMethodParams(MethodParametersType.Request);

            IF.ServiceResult serviceResult = null;

            policyClassList = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                CS.PolicyClassInfo[] xpolicyClassList = default;
                service.PolicyClassGetList(out xpolicyClassList);
                // A throw from either the call or the array conversion leaves policyClassList
                // null.
                policyClassList = Convert.ToInterface_Array_PolicyClassInfo(xpolicyClassList);
            }
            catch (Exception e)
            {
                LogException("PolicyClassGetList", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Two classes would log as <Array, Length=2>; a null list logs as <Array, null>.
            LogMethodParams(MethodParametersType.Response, "policyClassList", "<Array, " + ((policyClassList == null) ? "null" : "Length=" + policyClassList.Length.ToString()) + ">");

            return serviceResult;
        }

        /// <summary>
        /// Asks the service for the policies of the policy class with the given id and returns them
        /// as an interface array.
        /// </summary>
        public IF.ServiceResult PolicyClassGetPolicies(string id, out IF.PolicyInfo[] policyList)
        {
            LogMethodHeader("PolicyClassGetPolicies");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            policyList = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                // Initialised with null rather than default; for an array reference the two are
                // the same value.
                CS.PolicyInfo[] xpolicyList = null;
                service.PolicyClassGetPolicies(xid, out xpolicyList);
                policyList = Convert.ToInterface_Array_PolicyInfo(xpolicyList);
            }
            catch (Exception e)
            {
                LogException("PolicyClassGetPolicies", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Same size-only logging as the other list methods, so individual policies never
            // appear in the log.
            LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + ((policyList == null) ? "null" : "Length=" + policyList.Length.ToString()) + ">");

            return serviceResult;
        }

        /// <summary>
        /// Sends an updated policy class record for the given id; the id and the record are
        /// converted separately and passed together.
        /// </summary>
        public IF.ServiceResult PolicyClassUpdate(string id, IF.PolicyClassInfo policyClassUpdate)
        {
            LogMethodHeader("PolicyClassUpdate");
            // The id is logged in brackets and the record only by its null state, so null id and
            // null record log as [] and <PolicyClassInfo, null>.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "policyClassUpdate", "<PolicyClassInfo" + ((policyClassUpdate == null) ? ", null" : "") + ">");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                CS.PolicyClassInfo xpolicyClassUpdate;
                // If this conversion throws, the service is never called and the catch returns a
                // failed result.
                xpolicyClassUpdate = Convert.ToCore_PolicyClassInfo(policyClassUpdate);
                service.PolicyClassUpdate(xid, xpolicyClassUpdate);
            }
            catch (Exception e)
            {
                LogException("PolicyClassUpdate", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Creates a policy under the policy class whose id is given and returns the new policy's
        /// id through the out parameter.
        /// </summary>
        public IF.ServiceResult PolicyCreate(string name, string description, string policyClassId, out string id)
        {
            LogMethodHeader("PolicyCreate");
            // Inputs are logged in call order: name, description, then policy class id.
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "description", "[" + description + "]", "policyClassId", "[" + policyClassId + "]");

            IF.ServiceResult serviceResult = null;

            id = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xname = Convert.ToCore_String(name);

                var xdescription = Convert.ToCore_String(description);

                var xpolicyClassId = Convert.ToCore_String(policyClassId);

                string xid = default;
                // The class id is the third argument, after name and description, matching this
                // method's parameter order.
                service.PolicyCreate(xname, xdescription, xpolicyClassId, out xid);
                id = Convert.ToInterface_String(xid);
            }
            catch (Exception e)
            {
                LogException("PolicyCreate", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // The returned id is logged in brackets; a null id from the service would log as [].
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");

            return serviceResult;
        }

        /// <summary>
        /// Calls the service's PolicyDestroy with the converted id; success means only that no
        /// exception was raised.
        /// </summary>
        public IF.ServiceResult PolicyDestroy(string id)
        {
            LogMethodHeader("PolicyDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                service.PolicyDestroy(xid);
            }
            catch (Exception e)
            {
                LogException("PolicyDestroy", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            LogMethodParams(MethodParametersType.Response);

            return serviceResult;
        }

        /// <summary>
        /// Retrieves one policy by id, converts it to the interface type and hands it back through
        /// policy.
        /// </summary>
        public IF.ServiceResult PolicyGetById(string id, out IF.PolicyInfo policy)
        {
            LogMethodHeader("PolicyGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            IF.ServiceResult serviceResult = null;

            policy = null;

            try
            {
                var service = FK.ServiceFactory.CreateService<CS.StudioService>();

                service.RequestInfrastructureProvider += RequestInfrastructureProvider;

                var xid = Convert.ToCore_String(id);

                CS.PolicyInfo xpolicy = default;
                service.PolicyGetById(xid, out xpolicy);
                // Conversion runs only after the service call returns, so any failure leaves
                // policy null.
                policy = Convert.ToInterface_PolicyInfo(xpolicy);

            }
            catch (Exception e)
            {
                LogException("PolicyGetById", e);
                serviceResult = CreateServiceResultFailed(e);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);

            // Logs <PolicyInfo> or <PolicyInfo, null> depending on whether a record came back,
            // never its fields.
            LogMethodParams(MethodParametersType.Response, "policy", "<PolicyInfo" + ((policy == null) ? ", null" : "") + ">");

            return serviceResult;
        }

        #endregion

    }
}
