/*
 * Forwards party, profile and qualification administration requests to a web service proxy and
 * turns its answers back into interface-level results. Each method follows the same path: log the
 * call and its arguments, convert each argument with the Convert helpers, call m_pProxy with the
 * current m_authenticationTicket, convert any output only when the service reports success, wrap
 * the answer with CreateServiceResult, and log it. The ticket field is shared state: every proxy
 * call receives it and writes the returned ticket back into it, so each call uses whatever ticket
 * the previous call returned. Exceptions never escape a method; they become failed results and are
 * logged as technical failures.
 */
using System;
using WS = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        #region IStudioService Members

        /// <summary>
        /// Changes a party's password through the service, passing the noPassword flag along
        /// unchanged; there is no output value, so only the result comes back. The password is
        /// masked as &lt;*******&gt; in the request log, while id and noPassword are written in
        /// brackets, so a call for id "P1" logs id as [P1]. On any exception the caller gets the
        /// result of CreateServiceResultFailed instead of a thrown exception.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyChangePwd(string id, string password, bool noPassword)
        {
            LogMethodHeader("PartyChangePwd");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]",
                            "password", "<*******>",
                            "noPassword", "[" + noPassword.ToString() + "]");

            // Assigned on both the try path and the catch path, so every way out of the method
            // sets it before the return.
            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askid = Convert.ToWS_String(id);
                // Each argument goes through its own conversion helper; an exception thrown by any
                // of them skips the proxy call and is reported through the catch block.
                String askpassword = Convert.ToWS_String(password);
                Boolean asknoPassword = Convert.ToWS_Boolean(noPassword);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyChangePwd(m_authenticationTicket, askid, askpassword, asknoPassword, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // By the time this runs, the call above has returned normally, so
                // m_authenticationTicket already holds the ticket from the out argument, whatever
                // Success says.
                result = CreateServiceResult(wsResult);

                // Logged as a Service-type outcome, which separates a result the service itself
                // reported from the Technical type used in the catch block for exceptions.
                LogServiceResult(result, FailedServiceResultType.Service);
                // Response parameters are logged only on success; this operation has no output
                // values, so the response entry carries no name/value pairs.
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                // Any exception from the conversions, the proxy call, the result mapping or the
                // logging inside the try ends here, so a failure reaches the caller as a failed
                // result rather than as an exception.
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Creates a party and returns its new identifier through id. The seven inputs are
        /// converted one by one, the proxy fills ansid, and id receives the converted value only
        /// when the service reports success; on a service failure or an exception id stays null.
        /// The password is masked in the log, and every other argument is written in brackets, with
        /// partyType and the two flags logged through ToString.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyCreate(string name, PartyType partyType, string description, string password, bool noPassword, string externalId, bool isInactive, out string id)
        {
            LogMethodHeader("PartyCreate");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]",
                            "partyType", "[" + partyType.ToString() + "]",
                            "description", "[" + description + "]",
                            "password", "<*******>",
                            "noPassword", "[" + noPassword.ToString() + "]",
                            "externalId", "[" + externalId + "]",
                            "isInactive", "[" + isInactive.ToString() + "]");

            ServiceResult result = null;
            // An out parameter must be assigned before any return, including the one after the
            // catch block; setting id to null first means both the service-failure path and the
            // exception path hand back null.
            id = null;
            try
            {
                // convert interface to web service params
                String askname = Convert.ToWS_String(name);
                WS.PartyType askpartyType = Convert.ToWS_PartyType(partyType);
                String askdescription = Convert.ToWS_String(description);
                String askpassword = Convert.ToWS_String(password);
                Boolean asknoPassword = Convert.ToWS_Boolean(noPassword);
                String askexternalId = Convert.ToWS_String(externalId);
                Boolean askisInactive = Convert.ToWS_Boolean(isInactive);

                // Receives the raw identifier from the proxy; it is left unconverted and unused
                // when the service reports failure.
                String ansid = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyCreate(m_authenticationTicket, askname, askpartyType, askdescription, askpassword, asknoPassword, askexternalId, askisInactive, out ansid, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    // Only reached when Success is true, so on a failed call id keeps the null
                    // assigned before the try.
                    id = Convert.ToInterface_String(ansid);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // The new id is logged in brackets, so an id of 42 appears as [42].
                    LogMethodParams(MethodParametersType.Response,
                                    "id", "[" + id + "]");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                // If the exception is thrown after id was assigned, for example inside
                // CreateServiceResult or the logging calls, id keeps that value even though the
                // returned result is a failure.
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Deletes the party with the given id; the call sends only id and the ticket and has no
        /// output beyond the result. As with the other methods, the ticket field is replaced by the
        /// ticket the service returns, and failures arrive as a failed result rather than an
        /// exception.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyDelete(string id)
        {
            LogMethodHeader("PartyDelete");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askid = Convert.ToWS_String(id);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyDelete(m_authenticationTicket, askid, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // No output value depends on Success here, so the proxy result is mapped directly.
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Looks up one party by id and returns its details in partyInfo. The proxy fills a
        /// proxy-side PartyInfo, which is converted to the interface type only when the service
        /// reports success; otherwise partyInfo stays at the null set before the try.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyGetInfo(string id, out PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfo");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult result = null;
            partyInfo = null;
            try
            {
                // convert interface to web service params
                String askid = Convert.ToWS_String(id);

                // Proxy-side holder for the answer; only its converted form is handed to the
                // caller.
                WS.PartyInfo ansPartyInfo = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyGetInfo(m_authenticationTicket, askid, out ansPartyInfo, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    partyInfo = Convert.ToInterface_PartyInfo(ansPartyInfo);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Only presence is logged, not the party's fields: a converted party logs
                    // <PartyInfo> and a null one logs <PartyInfo, null>, which covers a null that
                    // comes back even though the call succeeded.
                    LogMethodParams(MethodParametersType.Response,
                                    "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Same flow as PartyGetInfo, but the party is looked up by name instead of id; the name is
        /// logged in brackets, and partyInfo remains null unless the service reports success.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyGetInfoByName(string name, out PartyInfo partyInfo)
        {
            LogMethodHeader("PartyGetInfoByName");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]");

            ServiceResult result = null;
            partyInfo = null;
            try
            {
                // convert interface to web service params
                String askname = Convert.ToWS_String(name);

                WS.PartyInfo ansPartyInfo = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyGetInfoByName(m_authenticationTicket, askname, out ansPartyInfo, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    // Conversion happens only on success, so a failed lookup leaves partyInfo at
                    // the null assigned before the try.
                    partyInfo = Convert.ToInterface_PartyInfo(ansPartyInfo);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                                    "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Passes queryRole and partyId to the service's list operation and returns the parties it
        /// answers with as an interface array. The role is converted with ToWS_PartyRole, the whole
        /// array is converted with ToInterface_Array_PartyInfo only on success, and the response
        /// log records only the array length.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyGetList(PartyRole queryRole, string partyId, out PartyInfo[] partyInfo)
        {
            LogMethodHeader("PartyGetList");
            LogMethodParams(MethodParametersType.Request,
                            "queryRole", "[" + queryRole.ToString() + "]",
                            "partyId", "[" + partyId + "]");

            ServiceResult result = null;
            partyInfo = null;
            try
            {
                // convert interface to web service params
                WS.PartyRole askqueryRole = Convert.ToWS_PartyRole(queryRole);
                String askpartyId = Convert.ToWS_String(partyId);

                // Stays null if the proxy does not fill it; that null reaches the conversion
                // helper only when Success is true.
                WS.PartyInfo[] ansPartyInfoList = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyGetList(m_authenticationTicket, askqueryRole, askpartyId, out ansPartyInfoList, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    partyInfo = Convert.ToInterface_Array_PartyInfo(ansPartyInfoList);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Logs only the length: three entries give <Array, Length=3>, an empty array
                    // gives <Array, Length=0>, and a null array gives <Array, null>, so an empty
                    // result and a missing one stay distinguishable in the log.
                    LogMethodParams(MethodParametersType.Response,
                                    "partyInfo", "<Array, " + (partyInfo == null ? "null" : "Length=" + partyInfo.Length.ToString()) + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a pair of party ids to the service's include operation, the first as the including
        /// party and the second as the included one; swapping the arguments swaps which party is
        /// sent in which role. There is no output value.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyInclude(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyInclude");
            LogMethodParams(MethodParametersType.Request,
                            "includingPartyId", "[" + includingPartyId + "]",
                            "includedPartyId", "[" + includedPartyId + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askincludingPartyId = Convert.ToWS_String(includingPartyId);
                // Both ids go through the same string conversion and are passed to the proxy in
                // the order they arrive.
                String askincludedPartyId = Convert.ToWS_String(includedPartyId);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyInclude(m_authenticationTicket, askincludingPartyId, askincludedPartyId, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Counterpart to PartyInclude, with the same two-id signature and argument order, sent to
        /// the service's remove operation; only the result comes back.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyRemove(string includingPartyId, string includedPartyId)
        {
            LogMethodHeader("PartyRemove");
            LogMethodParams(MethodParametersType.Request,
                            "includingPartyId", "[" + includingPartyId + "]",
                            "includedPartyId", "[" + includedPartyId + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askincludingPartyId = Convert.ToWS_String(includingPartyId);
                String askincludedPartyId = Convert.ToWS_String(includedPartyId);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyRemove(m_authenticationTicket, askincludingPartyId, askincludedPartyId, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // Mapped the same way as every other call; the returned ticket is already stored
                // in the field.
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a whole PartyInfo to the service's update operation. The request log records only
        /// whether partyInfo was null, so a null argument is logged as &lt;PartyInfo, null&gt; and
        /// still goes on to ToWS_PartyInfo and the proxy; what happens next surfaces either as a
        /// service failure or, if something throws, as a technical failure.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult PartyUpdate(PartyInfo partyInfo)
        {
            LogMethodHeader("PartyUpdate");
            LogMethodParams(MethodParametersType.Request,
                            "partyInfo", "<PartyInfo" + (partyInfo == null ? ", null" : "") + ">");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                WS.PartyInfo askpartyInfo = Convert.ToWS_PartyInfo(partyInfo);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.PartyUpdate(m_authenticationTicket, askpartyInfo, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // There is no output to convert, so the ticket exchange and the mapped result are
                // the only effects of the call.
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Calls the service with nothing but the ticket, so it checks whether the proxy call
        /// completes and, like every other call, replaces m_authenticationTicket with the ticket
        /// the service returns.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult Ping()
        {
            LogMethodHeader("Ping");
            // The request entry has no name/value pairs because the ticket is never logged.
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            try
            {
                // call web service
                WS.ServiceResult wsResult = m_pProxy.Ping(m_authenticationTicket, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // A proxy call that throws skips this line and is reported through the catch block
                // as Technical rather than as a Service failure.
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Creates a profile from a name and a description and returns its new id, following the
        /// same pattern as PartyCreate: id starts null, is set only when the service reports
        /// success, and is logged in brackets in the response entry.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult ProfileCreate(string name, string description, out string id)
        {
            LogMethodHeader("ProfileCreate");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]",
                            "description", "[" + description + "]");

            ServiceResult result = null;
            id = null;
            try
            {
                // convert interface to web service params
                String askname = Convert.ToWS_String(name);
                String askdescription = Convert.ToWS_String(description);

                String ansid = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.ProfileCreate(m_authenticationTicket, askname, askdescription, out ansid, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    // On failure this is skipped and id keeps the null assigned before the try.
                    id = Convert.ToInterface_String(ansid);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                                    "id", "[" + id + "]");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a profile id to the service's destroy operation; only the result comes back.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult ProfileDestroy(string id)
        {
            LogMethodHeader("ProfileDestroy");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askid = Convert.ToWS_String(id);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.ProfileDestroy(m_authenticationTicket, askid, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Fetches the profile list with no input besides the ticket, so the request log entry has
        /// no name/value pairs. The array is converted only on success and is logged by length
        /// only.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult ProfileGetList(out ProfileInfo[] profileList)
        {
            LogMethodHeader("ProfileGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            profileList = null;
            try
            {
                // Filled by the proxy; left unconverted if the service reports failure, so
                // profileList stays null.
                WS.ProfileInfo[] ansprofileList = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.ProfileGetList(m_authenticationTicket, out ansprofileList, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    profileList = Convert.ToInterface_Array_ProfileInfo(ansprofileList);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // An empty list logs <Array, Length=0>, while a failed call writes no response
                    // entry at all.
                    LogMethodParams(MethodParametersType.Response,
                                    "profileList", "<Array, " + (profileList == null ? "null" : "Length=" + profileList.Length.ToString()) + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Same shape as PartyUpdate, for a ProfileInfo: the log shows only whether the object was
        /// null, and the object is converted with ToWS_ProfileInfo before it is sent.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult ProfileUpdate(ProfileInfo profileInfo)
        {
            LogMethodHeader("ProfileUpdate");
            LogMethodParams(MethodParametersType.Request,
                            "profileInfo", "<ProfileInfo" + (profileInfo == null ? ", null" : "") + ">");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                WS.ProfileInfo askprofileInfo = Convert.ToWS_ProfileInfo(profileInfo);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.ProfileUpdate(m_authenticationTicket, askprofileInfo, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Creates a qualification with a name, a display name and a description and returns its
        /// id; all three strings are logged in brackets and converted with the same string helper,
        /// and id stays null unless the service reports success.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult QualificationCreate(string name, string displayName, string description, out string id)
        {
            LogMethodHeader("QualificationCreate");
            LogMethodParams(MethodParametersType.Request,
                            "name", "[" + name + "]",
                            "displayName", "[" + displayName + "]",
                            "description", "[" + description + "]");

            ServiceResult result = null;
            id = null;
            try
            {
                // convert interface to web service params
                String askname = Convert.ToWS_String(name);
                String askdisplayName = Convert.ToWS_String(displayName);
                String askdescription = Convert.ToWS_String(description);

                String ansid = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.QualificationCreate(m_authenticationTicket, askname, askdisplayName, askdescription, out ansid, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    // Skipped when the service reports failure, so the caller can test id for null
                    // or check the result.
                    id = Convert.ToInterface_String(ansid);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response,
                                    "id", "[" + id + "]");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Sends a qualification id to the service's destroy operation; there is no output value.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult QualificationDestroy(string id)
        {
            LogMethodHeader("QualificationDestroy");
            LogMethodParams(MethodParametersType.Request,
                            "id", "[" + id + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askid = Convert.ToWS_String(id);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.QualificationDestroy(m_authenticationTicket, askid, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Requests the qualification assignments for one item, given as an AuthorizedItemType and
        /// an id, and returns them as an array. The item type is converted with
        /// ToWS_AuthorizedItemType, and both its enum name and the id are written to the request
        /// log in brackets, so an id of 7 appears as [7].
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult QualificationGetAssignments(AuthorizedItemType authItemType, string id, out QualificationAssignmentInfo[] qualificationEntryList)
        {
            LogMethodHeader("QualificationGetAssignments");
            LogMethodParams(MethodParametersType.Request,
                            "authItemType", "[" + authItemType.ToString() + "]",
                            "id", "[" + id + "]");

            ServiceResult result = null;
            qualificationEntryList = null;
            try
            {
                // convert interface to web service params
                WS.AuthorizedItemType askauthItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                String askid = Convert.ToWS_String(id);

                WS.QualificationAssignmentInfo[] ansqualificationEntryList = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.QualificationGetAssignments(m_authenticationTicket, askauthItemType, askid, out ansqualificationEntryList, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    // Converted only on success; on failure qualificationEntryList keeps the null
                    // set before the try.
                    qualificationEntryList = Convert.ToInterface_Array_QualificationAssignmentInfo(ansqualificationEntryList);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // Logged by length only, like the other list calls, so the log never shows
                    // which assignments came back.
                    LogMethodParams(MethodParametersType.Response,
                                    "qualificationEntryList", "<Array, " + (qualificationEntryList == null ? "null" : "Length=" + qualificationEntryList.Length.ToString()) + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Fetches the qualification list with only the ticket as input and returns it as an
        /// interface array; the array is converted only when the service reports success.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult QualificationGetList(out QualificationInfo[] qualificationList)
        {
            LogMethodHeader("QualificationGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult result = null;
            qualificationList = null;
            try
            {
                WS.QualificationInfo[] ansqualificationList = null;
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.QualificationGetList(m_authenticationTicket, out ansqualificationList, out m_authenticationTicket);

                // convert retval from web service proxy
                if (wsResult.Success)
                {
                    qualificationList = Convert.ToInterface_Array_QualificationInfo(ansqualificationList);
                }
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    // With two qualifications the entry reads <Array, Length=2>; a null conversion
                    // result reads <Array, null>.
                    LogMethodParams(MethodParametersType.Response,
                                    "qualificationList", "<Array, " + (qualificationList == null ? "null" : "Length=" + qualificationList.Length.ToString()) + ">");
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        /// <summary>
        /// Removes an assignment described by a qualification name, an item type and id, a party
        /// name and a propagateToSubItems flag; all five values are logged in brackets and
        /// converted before the call. The flag is passed through as a Boolean, so whether the
        /// removal reaches sub-items is decided by the service, not here. No output value comes
        /// back.
        /// </summary>
        public RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult QualificationRemoveAssignment(string qualificationName, AuthorizedItemType authItemType, string id, string partyName, bool propagateToSubItems)
        {
            LogMethodHeader("QualificationRemoveAssignment");
            LogMethodParams(MethodParametersType.Request,
                            "qualificationName", "[" + qualificationName + "]",
                            "authItemType", "[" + authItemType.ToString() + "]",
                            "id", "[" + id + "]",
                            "partyName", "[" + partyName + "]",
                            "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            ServiceResult result = null;
            try
            {
                // convert interface to web service params
                String askqualificationName = Convert.ToWS_String(qualificationName);
                WS.AuthorizedItemType askauthItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                String askid = Convert.ToWS_String(id);
                String askpartyName = Convert.ToWS_String(partyName);
                Boolean askpropagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
                
                // call web service
                WS.ServiceResult wsResult = m_pProxy.QualificationRemoveAssignment(m_authenticationTicket, askqualificationName, askauthItemType, askid, askpartyName, askpropagateToSubItems, out m_authenticationTicket);

                // convert retval from web service proxy
                System.Boolean wsSuccess = wsResult.Success;
                // Because every call reads and then overwrites the same ticket field, a caller
                // issuing several operations on one client must run them one after another;
                // overlapping calls would send and overwrite the same ticket.
                result = CreateServiceResult(wsResult);

                LogServiceResult(result, FailedServiceResultType.Service);
                if (result.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (System.Exception ex)
            {
                // create 'failed' retval 
                result = CreateServiceResultFailed(ex);

                // Exceptions from any of the five conversions or from the proxy call all end up
                // here as a Technical failure.
                LogServiceResult(result, FailedServiceResultType.Technical);
            }

            return result;
        }

        #endregion
    }
}
