/*
 * Adapts each party, ping and policy request into a call on the domain studio service and reports
 * the outcome as a passed or failed ServiceResult instead of an exception. Every method follows
 * the same path: log the method name and request arguments, get a domain service from
 * ServiceFactory, subscribe this client's RequestInfrastructureProvider handler, convert the
 * arguments to core types, call the domain method, and convert any out values back to interface
 * types. Any exception thrown inside that sequence is logged and turned into a failed result. Out
 * parameters are reset first, so a failed call returns null or zero in them. Response values are
 * logged only on success.
 */
using System;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {
        #region Party

        /// <summary>
        /// Lists parties for a role and party id; the domain array is converted to interface
        /// PartyInfo objects, and on failure the caller gets a failed result with partyInfo left
        /// null.
        /// </summary>
        public Interface.ServiceResult PartyGetList(Interface.PartyRole queryRole, string partyId, out Interface.PartyInfo[] partyInfo)
        {
            // The header and the request parameters are logged before the try block, so they are
            // recorded even when service creation or conversion fails.
            LogMethodHeader("PartyGetList");
            // Parameters are logged as name/value pairs, with values in square brackets; because
            // C# concatenation treats null as empty, a null partyId is logged as "[]" and a blank
            // one looks the same.
            LogMethodParams(MethodParametersType.Request, "queryRole", "[" + queryRole.ToString() + "]", "partyId", "[" + partyId + "]");

            // Stays null until one of the two exits assigns a passed or failed result; no path
            // returns it unset.
            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            // The out parameter must be assigned before the catch block can return, and doing it
            // here guarantees callers see null rather than a partial value when any step fails.
            partyInfo = null;
            // Service creation, handler subscription, argument conversion, the domain call and
            // result conversion all sit in this try block, so a failure at any of them becomes a
            // failed result rather than an exception.
            try
            {
                // The service is requested from the factory on every call; nothing in this class
                // holds a domain service between calls.
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                // The handler is subscribed before any domain method runs, so an event raised by
                // the service during the call reaches this client.
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                // Interface types never reach the domain service directly; each argument goes
                // through a Convert helper first, and an exception from a converter is handled
                // like one from the service.
                var queryRole_CoreType = Convert.ToCore_PartyRole(queryRole);
                var partyId_CoreType = Convert.ToCore_String(partyId);
                RaltaDor.IceNet.Domain.Development.Service.PartyInfo[] partyInfo_CoreType;
                // The core array arrives through an out parameter and is only converted back after
                // the call returns, so a throwing call leaves partyInfo null.
                studioService.PartyGetList(queryRole_CoreType, partyId_CoreType, out partyInfo_CoreType);
                // This is the last step in the try block; if it throws, the catch still returns a
                // failed result and partyInfo keeps whatever the assignment left, which is its
                // earlier null.
                partyInfo = Convert.ToInterface_Array_PartyInfo(partyInfo_CoreType);

            }
            catch (Exception ex)
            {
                // The exception is logged under the same method name used in the header, so the
                // failure lines can be matched to their request in the log.
                LogException("PartyGetList", ex);
                // The failed result is built from the caught exception, which is how details of
                // the failure reach the caller.
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                // Returning here skips the passed result and the Response parameter log, so only
                // successful calls log their out values.
                return serviceResult;
            }

            // Execution reaches this point only when every step in the try block finished without
            // throwing.
            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Arrays are summarised rather than dumped: a list of 3 parties logs "<Array,
            // Length=3>" and a null array logs "<Array, null>", so the null check has to come
            // before Length is read.
            LogMethodParams(MethodParametersType.Response, "partyInfo", "<Array, " + (partyInfo == null ? "null" : "Length=" + partyInfo.Length.ToString()) + ">");
            return serviceResult;
        }


        /// <summary>
        /// Asks the domain service to include one party in another; the first id is the including
        /// party and the second the included one, and the argument order is passed through
        /// unchanged.
        /// </summary>
        public Interface.ServiceResult PartyInclude(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyInclude");
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                // Both ids go through the same string converter, in the same order as the
                // parameters, before the domain call.
                var includingPartyId_CoreType = Convert.ToCore_String(includingPartyId);
                var includedPartyId_CoreType = Convert.ToCore_String(includedPartyId);
                // There is no return value, so success means only that the domain call returned
                // without throwing.
                studioService.PartyInclude(includingPartyId_CoreType, includedPartyId_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PartyInclude", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A Response entry with no values is still logged, so every successful call ends with
            // a Response line even when it has no outputs.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Reverses PartyInclude by passing the same pair of ids to the domain remove call; it has
        /// the same logging and failure handling as the include method.
        /// </summary>
        public Interface.ServiceResult PartyRemove(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyRemove");
            LogMethodParams(MethodParametersType.Request, "includingPartyId", "[" + includingPartyId + "]", "includedPartyId", "[" + includedPartyId + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var includingPartyId_CoreType = Convert.ToCore_String(includingPartyId);
                var includedPartyId_CoreType = Convert.ToCore_String(includedPartyId);
                // Any error the domain service reports by throwing, for example for an unknown
                // pair, comes back as a failed result and not as an exception.
                studioService.PartyRemove(includingPartyId_CoreType, includedPartyId_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PartyRemove", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Sends one interface PartyInfo to the domain update after converting the whole object
        /// with ToCore_PartyInfo.
        /// </summary>
        public Interface.ServiceResult PartyUpdate(Interface.PartyInfo partyInfo)
        {
            LogMethodHeader("PartyUpdate");
            // Objects are logged as a marker rather than by content: a non-null value logs
            // "<PartyInfo>" and a null one "<PartyInfo, null>", so the log never shows field
            // values.
            LogMethodParams(MethodParametersType.Request, "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                // A null partyInfo is passed to the converter as it is; what it returns for null
                // is up to Convert, and any exception it throws becomes a failed result.
                var partyInfo_CoreType = Convert.ToCore_PartyInfo(partyInfo);
                studioService.PartyUpdate(partyInfo_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PartyUpdate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }
        #endregion

        #region Ping

        /// <summary>
        /// Runs the same factory, handler and failure path with no arguments, so a passed result
        /// shows that the domain service could be created and its Ping returned.
        /// </summary>
        public Interface.ServiceResult Ping()
        {
            LogMethodHeader("Ping");
            LogMethodParams(MethodParametersType.Request);

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                // Any exception from service creation or from Ping itself turns into a failed
                // result, so this checks more than network reachability.
                studioService.Ping();

            }
            catch (Exception ex)
            {
                LogException("Ping", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // As with the other void operations, success logs an empty Response entry.
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }
        #endregion

        #region Policy

        /// <summary>
        /// Links an object to a policy by id; PolicyRemoveObject takes the same two ids in the same
        /// order and undoes it.
        /// </summary>
        public Interface.ServiceResult PolicyAddObject(string policyId, string objectId)
        {
            LogMethodHeader("PolicyAddObject");
            LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]", "objectId", "[" + objectId + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var policyId_CoreType = Convert.ToCore_String(policyId);
                var objectId_CoreType = Convert.ToCore_String(objectId);
                // The policy id is passed first and the object id second, matching the parameter
                // order of the domain method.
                studioService.PolicyAddObject(policyId_CoreType, objectId_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyAddObject", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Creates a policy class from a name, display name and description and returns the new id
        /// the domain service assigns.
        /// </summary>
        public Interface.ServiceResult PolicyClassCreate(string name, string displayName, string description, out string id)
        {
            LogMethodHeader("PolicyClassCreate");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            // id is set to null before the try block, so a failed create never hands back an id
            // the caller might use.
            id = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var name_CoreType = Convert.ToCore_String(name);
                var displayName_CoreType = Convert.ToCore_String(displayName);
                var description_CoreType = Convert.ToCore_String(description);
                System.String id_CoreType;
                // The new id exists only after this call returns, so id stays null if creation
                // throws.
                studioService.PolicyClassCreate(name_CoreType, displayName_CoreType, description_CoreType, out id_CoreType);
                // The core string goes through ToInterface_String in the same way as other
                // outputs, which keeps all conversions in Convert.
                id = Convert.ToInterface_String(id_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassCreate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // On success the new id is logged in brackets; an id of "pc1" would appear as "[pc1]".
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return serviceResult;
        }


        /// <summary>
        /// Deletes a policy class by id; only the id conversion and the domain call run inside the
        /// try block.
        /// </summary>
        public Interface.ServiceResult PolicyClassDestroy(string id)
        {
            LogMethodHeader("PolicyClassDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // Whether policies in this class are affected is decided by the domain service;
                // this method only forwards the id.
                studioService.PolicyClassDestroy(id_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassDestroy", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Looks up one policy class by id and returns it converted to the interface
        /// PolicyClassInfo.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetById(string id, out Interface.PolicyClassInfo policyClass)
        {
            LogMethodHeader("PolicyClassGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            // Reset here so that the not-found case and the failure case both leave the caller
            // with at most a null policyClass.
            policyClass = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // The local is given a default value before the out call, and the domain call then
                // assigns it.
                RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo policyClass_CoreType = default(RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo);
                studioService.PolicyClassGetById(id_CoreType, out policyClass_CoreType);
                // If the domain service returns null for a missing id, the result depends on how
                // ToInterface_PolicyClassInfo handles null, and the Response log below records
                // whether it came back null.
                policyClass = Convert.ToInterface_PolicyClassInfo(policyClass_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassGetById", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Logs "<PolicyClassInfo>" when a class came back and "<PolicyClassInfo, null>" when
            // it did not, which is the only hint in the log of a lookup that found nothing.
            LogMethodParams(MethodParametersType.Response, "policyClass", "<PolicyClassInfo" + (policyClass == null ? ", null" : "") + ">");
            return serviceResult;
        }


        /// <summary>
        /// Takes no input and returns every policy class the domain service lists, converted
        /// element by element through the array converter.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetList(out Interface.PolicyClassInfo[] policyClassList)
        {
            LogMethodHeader("PolicyClassGetList");
            LogMethodParams(MethodParametersType.Request);

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            // The list starts as null, so callers must check for null as well as for an empty
            // array.
            policyClassList = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                RaltaDor.IceNet.Domain.Development.Service.PolicyClassInfo[] policyClassList_CoreType;
                studioService.PolicyClassGetList(out policyClassList_CoreType);
                // The array converter receives whatever the domain call returned, including a null
                // array.
                policyClassList = Convert.ToInterface_Array_PolicyClassInfo(policyClassList_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassGetList", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // Logs only the count, for example "<Array, Length=0>" for an empty list, which is
            // different from "<Array, null>".
            LogMethodParams(MethodParametersType.Response, "policyClassList", "<Array, " + (policyClassList == null ? "null" : "Length=" + policyClassList.Length.ToString()) + ">");
            return serviceResult;
        }


        /// <summary>
        /// Returns the policies that belong to one policy class id, converted from core PolicyInfo
        /// into the same interface type that PolicyGetList returns.
        /// </summary>
        public Interface.ServiceResult PolicyClassGetPolicies(string id, out Interface.PolicyInfo[] policyList)
        {
            LogMethodHeader("PolicyClassGetPolicies");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            policyList = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policyList_CoreType;
                // The class id is the only input; how the domain service treats an unknown id is
                // shown to the caller only through the result or the returned array.
                studioService.PolicyClassGetPolicies(id_CoreType, out policyList_CoreType);
                policyList = Convert.ToInterface_Array_PolicyInfo(policyList_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassGetPolicies", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length.ToString()) + ">");
            return serviceResult;
        }


        /// <summary>
        /// Updates the policy class with the given id using the values in policyClassUpdate; the id
        /// and the object are converted separately.
        /// </summary>
        public Interface.ServiceResult PolicyClassUpdate(string id, Interface.PolicyClassInfo policyClassUpdate)
        {
            LogMethodHeader("PolicyClassUpdate");
            // Both inputs are logged in one call: the id in brackets and the object as a
            // PolicyClassInfo marker with a null flag.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "policyClassUpdate", "<PolicyClassInfo" + (policyClassUpdate == null ? ", null" : "") + ">");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // The update object is converted after the id, so a converter failure here still
                // comes after the id was converted, and both lead to a failed result.
                var policyClassUpdate_CoreType = Convert.ToCore_PolicyClassInfo(policyClassUpdate);
                studioService.PolicyClassUpdate(id_CoreType, policyClassUpdate_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyClassUpdate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Creates a policy inside the policy class named by policyClassId and returns the new
        /// policy id; unlike PolicyClassCreate there is no display name.
        /// </summary>
        public Interface.ServiceResult PolicyCreate(string name, string description, string policyClassId, out string id)
        {
            LogMethodHeader("PolicyCreate");
            LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "description", "[" + description + "]", "policyClassId", "[" + policyClassId + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            id = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var name_CoreType = Convert.ToCore_String(name);
                var description_CoreType = Convert.ToCore_String(description);
                var policyClassId_CoreType = Convert.ToCore_String(policyClassId);
                System.String id_CoreType;
                // The class id is the third argument, after name and description; swapping these
                // strings would still compile, since all three are strings.
                studioService.PolicyCreate(name_CoreType, description_CoreType, policyClassId_CoreType, out id_CoreType);
                id = Convert.ToInterface_String(id_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyCreate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A successful create logs the new id in brackets, the same way as PolicyClassCreate.
            LogMethodParams(MethodParametersType.Response, "id", "[" + id + "]");
            return serviceResult;
        }


        /// <summary>
        /// Deletes one policy by id through the same single-argument path as PolicyClassDestroy.
        /// </summary>
        public Interface.ServiceResult PolicyDestroy(string id)
        {
            LogMethodHeader("PolicyDestroy");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                studioService.PolicyDestroy(id_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyDestroy", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Looks up one policy by id and returns it as an interface PolicyInfo, or null in policy
        /// when the call fails.
        /// </summary>
        public Interface.ServiceResult PolicyGetById(string id, out Interface.PolicyInfo policy)
        {
            LogMethodHeader("PolicyGetById");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            policy = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // As in PolicyClassGetById, the local gets a default value and the out call then
                // replaces it.
                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo policy_CoreType = default(RaltaDor.IceNet.Domain.Development.Service.PolicyInfo);
                studioService.PolicyGetById(id_CoreType, out policy_CoreType);
                policy = Convert.ToInterface_PolicyInfo(policy_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyGetById", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // A null policy after a passed result shows up as "<PolicyInfo, null>", which tells it
            // apart in the log from a failed lookup that logs no Response.
            LogMethodParams(MethodParametersType.Response, "policy", "<PolicyInfo" + (policy == null ? ", null" : "") + ">");
            return serviceResult;
        }


        /// <summary>
        /// Returns all policies with no filter; PolicyClassGetPolicies is the filtered version for
        /// one class.
        /// </summary>
        public Interface.ServiceResult PolicyGetList(out Interface.PolicyInfo[] policyList)
        {
            LogMethodHeader("PolicyGetList");
            LogMethodParams(MethodParametersType.Request);

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            policyList = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policyList_CoreType;
                studioService.PolicyGetList(out policyList_CoreType);
                // Uses the same array converter as PolicyClassGetPolicies, so both methods give
                // callers the same element type.
                policyList = Convert.ToInterface_Array_PolicyInfo(policyList_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyGetList", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response, "policyList", "<Array, " + (policyList == null ? "null" : "Length=" + policyList.Length.ToString()) + ">");
            return serviceResult;
        }


        /// <summary>
        /// Returns up to maxCount objects linked to a policy, together with a separate totalCount;
        /// both values come from one domain call.
        /// </summary>
        public Interface.ServiceResult PolicyGetObjects(string id, int maxCount, out Interface.ObjectInfoEx[] objectList, out int totalCount)
        {
            LogMethodHeader("PolicyGetObjects");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "maxCount", "[" + maxCount.ToString() + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            objectList = null;
            // totalCount has to be assigned before the catch can return; 0 is what a caller sees
            // after any failure.
            totalCount = 0;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // maxCount is passed through a converter like the strings; this code neither
                // checks nor clamps its range, so zero or negative values go to the domain service
                // unchanged.
                var maxCount_CoreType = Convert.ToCore_Int32(maxCount);
                RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx[] objectList_CoreType;
                System.Int32 totalCount_CoreType;
                // Both outputs come from this single call, so the list and the count cannot come
                // from separate queries.
                studioService.PolicyGetObjects(id_CoreType, maxCount_CoreType, out objectList_CoreType, out totalCount_CoreType);
                objectList = Convert.ToInterface_Array_ObjectInfoEx(objectList_CoreType);
                // The count is converted after the list, so if the list conversion throws,
                // totalCount stays 0.
                totalCount = Convert.ToInterface_Int32(totalCount_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyGetObjects", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            // The length of the list and totalCount are logged next to each other; a 2-element
            // list with totalCount 7 logs "<Array, Length=2>" and "[7]".
            LogMethodParams(MethodParametersType.Response, "objectList", "<Array, " + (objectList == null ? "null" : "Length=" + objectList.Length.ToString()) + ">", "totalCount", "[" + totalCount.ToString() + "]");
            return serviceResult;
        }


        /// <summary>
        /// Unlinks an object from a policy using the same policy-then-object id order as
        /// PolicyAddObject.
        /// </summary>
        public Interface.ServiceResult PolicyRemoveObject(string policyId, string objectId)
        {
            LogMethodHeader("PolicyRemoveObject");
            LogMethodParams(MethodParametersType.Request, "policyId", "[" + policyId + "]", "objectId", "[" + objectId + "]");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var policyId_CoreType = Convert.ToCore_String(policyId);
                var objectId_CoreType = Convert.ToCore_String(objectId);
                studioService.PolicyRemoveObject(policyId_CoreType, objectId_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyRemoveObject", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            return serviceResult;
        }


        /// <summary>
        /// Updates the policy with the given id from policyUpdate, in the same shape as
        /// PolicyClassUpdate but with the PolicyInfo converter.
        /// </summary>
        public Interface.ServiceResult PolicyUpdate(string id, Interface.PolicyInfo policyUpdate)
        {
            LogMethodHeader("PolicyUpdate");
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "policyUpdate", "<PolicyInfo" + (policyUpdate == null ? ", null" : "") + ">");

            RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ServiceResult serviceResult = null;
            try
            {
                var studioService = RaltaDor.IceNet.Sdk.Service.ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                studioService.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(this.RequestInfrastructureProvider);

                var id_CoreType = Convert.ToCore_String(id);
                // The whole update object is converted, so the fields sent to the domain service
                // are whichever ones ToCore_PolicyInfo maps.
                var policyUpdate_CoreType = Convert.ToCore_PolicyInfo(policyUpdate);
                studioService.PolicyUpdate(id_CoreType, policyUpdate_CoreType);

            }
            catch (Exception ex)
            {
                LogException("PolicyUpdate", ex);
                serviceResult = CreateServiceResultFailed(ex);
                LogServiceResult(serviceResult);
                return serviceResult;
            }

            serviceResult = CreateServiceResultPassed();
            LogServiceResult(serviceResult);
            LogMethodParams(MethodParametersType.Response);
            // Like every method here, it returns a ServiceResult on both paths, so callers check
            // the result and not a try/catch.
            return serviceResult;
        }
        #endregion
    }
}
