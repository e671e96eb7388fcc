using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    /// <summary>
    /// AdminTool WebService-Client.
    /// </summary>
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        #region Interface IStudioServiceImpl

        /// <summary>
        /// Add a new authorization.
        /// </summary>
        /// <param name="authItemType">Type of a authorized item.</param>
        /// <param name="id">The item id.</param>
        /// <param name="partyId">The PartyId for whom the authorization is valid.</param>
        /// <param name="authLevel">The assigned AuthLevel.</param>
        /// <param name="propagateToSubItems">Specify if the authorization should be spread on subordinated items.</param>
        public ServiceResult AuthAdd(AuthorizedItemType authItemType, String id, String partyId, Int32 authLevel, Boolean propagateToSubItems)
        {
            // The header and request values are logged before the try block, so they are written
            // even when the call later fails. Each value is wrapped in brackets, and a null id or
            // partyId concatenates as an empty string, giving "[]" in the log.
            LogMethodHeader("AuthAdd");
            // Example: with authLevel 3 and propagateToSubItems true, the request entry holds
            // authLevel "[3]" and propagateToSubItems "[True]", because Boolean.ToString yields
            // "True".
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "authLevel", "[" + authLevel.ToString() + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            // Starts as null. The success path and the catch block both assign it before the
            // return, so whichever path runs decides what the caller receives.
            ServiceResult returnResult = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType auth_ws_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                // Each argument passes through a Convert.ToWS_ helper even where the interface and
                // proxy types are the same, as with String, Int32 and Boolean here.
                // AuthorizedItemType is the one that changes type, from the interface enum to the
                // enum in the Proxy namespace.
                String auth_ws_id = Convert.ToWS_String(id);
                String auth_ws_partyId = Convert.ToWS_String(partyId);
                Int32 auth_ws_authLevel = Convert.ToWS_Int32(authLevel);
                Boolean auth_ws_propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The ticket field is both sent and used as the out target. After the call
                // returns, m_authenticationTicket holds the ticket the service handed back, and
                // the next method called on this instance sends that one.
                ws_returnResult = m_pProxy.AuthAdd(m_authenticationTicket
                    , auth_ws_authItemType, auth_ws_id, auth_ws_partyId, auth_ws_authLevel, auth_ws_propagateToSubItems
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success) { }

                // CreateServiceResult turns the proxy result into the interface ServiceResult. An
                // unsuccessful proxy result still takes this path rather than the catch block,
                // which is why it is logged with FailedServiceResultType.Service and not
                // Technical.
                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                // AuthAdd has no output values, so on success only an empty response entry is
                // logged.
                if (returnResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception exc)
            {
                // Reached by any exception from conversion, the proxy call, result mapping or
                // logging inside the try block. The caller then gets a failed ServiceResult
                // instead of the exception.
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Send an AuthApplyToSubstructure request.
        /// </summary>
        /// <param name="authItemType">Type of the authorized item.</param>
        /// <param name="id">The item id.</param>
        public ServiceResult AuthApplyToSubstructure(AuthorizedItemType authItemType, String id)
        {
            // Same sequence as AuthAdd, but only the item type and id are sent. No party or level
            // is involved, and no output values come back.
            LogMethodHeader("AuthApplyToSubstructure");
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

            ServiceResult returnResult = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType auth_ws_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                String auth_ws_id = Convert.ToWS_String(id);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The proxy receives the converted item type and id between the incoming ticket
                // and the out ticket. The field is overwritten by the returned ticket just as in
                // every other method here.
                ws_returnResult = m_pProxy.AuthApplyToSubstructure(m_authenticationTicket, auth_ws_authItemType, auth_ws_id, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success) { }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                // On success the response entry is empty, since nothing besides the result is
                // returned.
                if (returnResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Retrieve the possible AuthLevel list.
        /// </summary>
        /// <param name="authLevelList">The returned AuthLevel list containing all possible levels.</param>
        public ServiceResult AuthGetLevels(out AuthLevelInfo[] authLevelList)
        {
            // Takes no input besides the ticket, so the request entry lists no parameters.
            LogMethodHeader("AuthGetLevels");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult returnResult = null;
            // An out parameter must be assigned on every path, including the one through the catch
            // block, so it starts as null. A caller therefore sees null whenever the call failed
            // for either reason.
            authLevelList = null;
            try
            {
                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthLevelInfo[] ws_authLevelList = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // ws_authLevelList is filled by the proxy through its out argument; its initial
                // null only satisfies the declaration before the call.
                ws_returnResult = m_pProxy.AuthGetLevels(m_authenticationTicket, out ws_authLevelList, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // The proxy array is converted only when the service reported success. After a
                    // service failure authLevelList stays null, whatever the proxy put into
                    // ws_authLevelList.
                    authLevelList = Convert.ToInterface_Array_AuthLevelInfo(ws_authLevelList);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Only the array length is logged, not its entries. Example: five levels
                    // produce "<Array, Length=5>", and a null result from the conversion produces
                    // "<Array, null>".
                    LogMethodParams(MethodParametersType.Response, "authLevelList", "<Array, " + (authLevelList == null ? "null" : "Length=" + authLevelList.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Create a full list of available authorized item for the authenticated Customer or User.
        /// </summary>
        /// <param name="authItemType">Type of the authorized item.</param>
        /// <param name="id">The item id.</param>
        /// <param name="authList">The AuthInfo item array.</param>
        public ServiceResult AuthGetList(AuthorizedItemType authItemType, String id, out AuthAssignmentInfo[] authList)
        {
            // Works like AuthGetLevels, but it first sends an item type and id that select which
            // assignments are listed.
            LogMethodHeader("AuthGetList");
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

            ServiceResult returnResult = null;
            // Set to null up front so that both a service failure and an exception leave the
            // caller with null rather than a stale array.
            authList = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType auth_ws_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                String auth_ws_id = Convert.ToWS_String(id);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthAssignmentInfo[] ws_authList = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // Both out arguments come back from one proxy call: ws_authList carries the
                // assignments and m_authenticationTicket receives the replacement ticket.
                ws_returnResult = m_pProxy.AuthGetList(m_authenticationTicket, auth_ws_authItemType, auth_ws_id, out ws_authList, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // The conversion runs only on success, so a failed call never hands back a
                    // partly mapped array.
                    authList = Convert.ToInterface_Array_AuthAssignmentInfo(ws_authList);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Logs the count alone. An empty but non-null array is logged as "<Array,
                    // Length=0>", which tells it apart from "<Array, null>".
                    LogMethodParams(MethodParametersType.Response, "authList", "<Array, " + (authList == null ? "null" : "Length=" + authList.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Remove an existing authorization.
        /// </summary>
        /// <param name="authItemType">Type of the authorized item.</param>
        /// <param name="id">The item id.</param>
        /// <param name="partyId">The PartyId for whom the authorization is applied.</param>
        /// <param name="propagateToSubItems">Specify if the authorization has been spreaded onto suboridinated items.</param>
        public ServiceResult AuthRemove(AuthorizedItemType authItemType, String id, String partyId, Boolean propagateToSubItems)
        {
            // Mirrors AuthAdd without an authLevel argument: the removal is identified by item
            // type, id, party and the propagate flag.
            LogMethodHeader("AuthRemove");
            // The request entry lists four pairs; as elsewhere, a null id or partyId is logged as
            // "[]".
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

            ServiceResult returnResult = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.AuthorizedItemType auth_ws_authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
                String auth_ws_id = Convert.ToWS_String(id);
                String auth_ws_partyId = Convert.ToWS_String(partyId);
                Boolean auth_ws_propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The argument order here must match the proxy signature: item type, id, party id,
                // then the Boolean flag, between the two ticket arguments.
                ws_returnResult = m_pProxy.AuthRemove(m_authenticationTicket
                    , auth_ws_authItemType, auth_ws_id, auth_ws_partyId, auth_ws_propagateToSubItems
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success) { }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Generate a HTML documentation from given Markuptexts and returns the ZIP as byte array.<br/>
        /// The documentation is the product of combination of Markuptexts from all MainCharts which
        /// are in the state at creation date.<br/>
        /// Don't use this method for long running operations because it has an async limitation of 60 seconds at the moment.
        /// Generation may take longer.<br/>
        /// Use Async-versions instead:<br/>
        /// DevelopmentDocumentationGenerateStart,DevelopmentDocumentationGenerateFinished,DevelopmentDocumentationGenerateGetResult.
        /// </summary>
        /// <param name="documentationId">The 'documentationId' of the documentation to generate.</param>
        /// <param name="htmlZipContent">The zipped HTML- documentation content as byte array.</param>
        public ServiceResult DevelopmentDocumentationGenerate(String documentationId, out Byte[] htmlZipContent)
        {
            // Synchronous generation: one proxy call both produces and returns the zipped content,
            // unlike the Start and GetResult pair further down.
            LogMethodHeader("DevelopmentDocumentationGenerate");
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");

            ServiceResult returnResult = null;
            // Null until a successful call supplies content, so every failure path returns null
            // for htmlZipContent.
            htmlZipContent = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_documentationId = Convert.ToWS_String(documentationId);

                /*
                 * Send request
                 */
                Byte[] ws_htmlZipContent = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The whole zip arrives in ws_htmlZipContent in this single call; no job id is
                // involved.
                ws_returnResult = m_pProxy.DevelopmentDocumentationGenerate(m_authenticationTicket
                    , auth_ws_documentationId
                    , out ws_htmlZipContent
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // The byte array is passed through Convert.ToInterface_Array_Byte even though
                    // both sides use Byte[], keeping the same mapping step as the other output
                    // values.
                    htmlZipContent = Convert.ToInterface_Array_Byte(ws_htmlZipContent);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Only the size of the zip is logged. Example: a 2048-byte archive is logged
                    // as "<Array, Length=2048>".
                    LogMethodParams(MethodParametersType.Response, "htmlZipContent", "<Array, " + (htmlZipContent == null ? "null" : "Length=" + htmlZipContent.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Gets the DevelopmentDocumentationGenerate result.
        /// </summary>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="finished">if set to <c>true</c> the job has been finished.</param>
        /// <param name="success">if set to <c>true</c> the generation was successfully. Only if "finished" is true.</param>
        /// <param name="errorMessage">The error message. Only if "success" is false.</param>
        /// <param name="zipContent">Content of the zip file. Only if "finished" and "success" are true.</param>
        public ServiceResult DevelopmentDocumentationGenerateGetResult(String jobId, out Boolean finished, out Boolean success, out String errorMessage, out Byte[] zipContent)
        {
            // Second step of the asynchronous generation. jobId should be the value returned by
            // DevelopmentDocumentationGenerateStart; nothing in this method checks that.
            LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
            LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

            ServiceResult returnResult = null;
            // All four out values get defaults first, so a failed call reads as not finished, not
            // successful, no message and no content.
            finished = false;
            success = false;
            errorMessage = null;
            zipContent = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_jobId = Convert.ToWS_String(jobId);

                /*
                 * Send request
                 */
                Boolean ws_finished = false;
                Boolean ws_success = false;
                String ws_errorMessage = null;
                Byte[] ws_zipContent = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // One proxy call yields four separate out values plus the new ticket. They are
                // held in ws_ locals and copied out only after the Success check.
                ws_returnResult = m_pProxy.DevelopmentDocumentationGenerateGetResult(m_authenticationTicket
                    , auth_ws_jobId
                    , out ws_finished
                    , out ws_success
                    , out ws_errorMessage
                    , out ws_zipContent
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // The four values are copied together, only on success. finished and success
                    // remain false after any failure, so a failed call cannot be read as a
                    // finished job.
                    finished = Convert.ToInterface_Boolean(ws_finished);
                    success = Convert.ToInterface_Boolean(ws_success);
                    errorMessage = Convert.ToInterface_String(ws_errorMessage);
                    zipContent = Convert.ToInterface_Array_Byte(ws_zipContent);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // errorMessage is logged in full inside brackets, so a null message appears as
                    // "[]"; zipContent is logged by length only.
                    LogMethodParams(MethodParametersType.Response, "finished", "[" + finished.ToString() + "]", "success", "[" + success.ToString() + "]", "errorMessage", "[" + errorMessage + "]", "zipContent", "<Array, " + (zipContent == null ? "null" : "Length=" + zipContent.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// This method starts the asynchronous generation of a HTML Documentation from given markup texts.
        /// You can check if the HTML generation is finished with the method DevelopmentDocumentationGenerateFinished.
        /// Finally you call <see cref="DevelopmentDocumentationGenerateGetResult"/> to retrieve the HTML as zip - file as byte array.
        /// </summary>
        /// <param name="documentationId">The 'documentationId' of the documentation to generate.</param>
        /// <param name="documentationFormat">The documentation format.</param>
        /// <param name="jobId">The id of the async job.</param>
        public ServiceResult DevelopmentDocumentationGenerateStart(String documentationId, DocumentionFormat documentationFormat, out String jobId)
        {
            // First step of the asynchronous generation: it sends the documentation id and format
            // and yields a jobId for DevelopmentDocumentationGenerateGetResult.
            LogMethodHeader("DevelopmentDocumentationGenerateStart");
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "documentationFormat", "[" + documentationFormat.ToString() + "]");

            ServiceResult returnResult = null;
            // jobId stays null on any failure, so a caller must check the result before passing
            // jobId to DevelopmentDocumentationGenerateGetResult.
            jobId = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_documentationId = Convert.ToWS_String(documentationId);
                // documentationFormat is the only argument here that changes type, from the
                // interface DocumentionFormat enum to the Proxy enum of the same name.
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.DocumentionFormat auth_ws_documentationFormat = Convert.ToWS_DocumentionFormat(documentationFormat);

                /*
                 * Send request
                 */
                String ws_jobId = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The documentation id and format are sent together; the job id comes back through
                // ws_jobId and the ticket through the field.
                ws_returnResult = m_pProxy.DevelopmentDocumentationGenerateStart(m_authenticationTicket
                    , auth_ws_documentationId, auth_ws_documentationFormat
                    , out ws_jobId
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Copied only when the service reported success; otherwise the earlier null
                    // stands.
                    jobId = Convert.ToInterface_String(ws_jobId);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // The job id is logged in full, so it can be matched with the later GetResult
                    // request entry, which logs the same value.
                    LogMethodParams(MethodParametersType.Response, "jobId", "[" + jobId + "]");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Generate a XML documentation from given Markuptexts and returns the ZIP as byte array.<br/>
        /// The documentation is the product of combination of Markuptexts from all MainCharts which are on last version.<br/>
        /// ATTENTION: MainCharts which are not on last version are ignored.
        /// </summary>
        /// <param name="documentationId">The 'documentationId' of the documentation to generate.</param>
        /// <param name="xmlZipContent">The zipped XML-documentation content as byte array.</param>
        public ServiceResult DevelopmentDocumentationGenerateXml(String documentationId, out Byte[] xmlZipContent)
        {
            // Same shape as DevelopmentDocumentationGenerate with the XML zip as output. It takes
            // no format argument and does not go through the Start and GetResult pair.
            LogMethodHeader("DevelopmentDocumentationGenerateXml");
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");

            ServiceResult returnResult = null;
            // Null until a successful call, so both failure paths leave the caller with null.
            xmlZipContent = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_documentationId = Convert.ToWS_String(documentationId);

                /*
                 * Send request
                 */
                Byte[] ws_xmlZipContent = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The entire XML zip is returned by this one proxy call.
                ws_returnResult = m_pProxy.DevelopmentDocumentationGenerateXml(m_authenticationTicket, auth_ws_documentationId, out ws_xmlZipContent, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Converted only on success; a failed service result leaves xmlZipContent
                    // null.
                    xmlZipContent = Convert.ToInterface_Array_Byte(ws_xmlZipContent);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Logs the length of the zip, never its bytes.
                    LogMethodParams(MethodParametersType.Response, "xmlZipContent", "<Array, " + (xmlZipContent == null ? "null" : "Length=" + xmlZipContent.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Return the markup text of a given chart or an attribute/method/event/port from substructure.
        /// </summary>
        /// <param name="documentationId">The documentation id.</param>
        /// <param name="itemType">The documentable item type.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="markupText">The requested markup text.</param>
        public ServiceResult DevelopmentMarkupTextGet(String documentationId, DocumentableItemType itemType, String itemId, out String markupText)
        {
            // Reads one markup text, identified by three values: the documentation, the kind of
            // documentable item, and the item id.
            LogMethodHeader("DevelopmentMarkupTextGet");
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]");

            ServiceResult returnResult = null;
            // Null on every failure path, so a null markupText after a successful result can only
            // come from the proxy value or its conversion.
            markupText = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_documentationId = Convert.ToWS_String(documentationId);
                // DocumentableItemType is converted from the interface enum to the Proxy enum; the
                // two ids pass through Convert.ToWS_String.
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.DocumentableItemType auth_ws_itemType = Convert.ToWS_DocumentableItemType(itemType);
                String auth_ws_itemId = Convert.ToWS_String(itemId);

                /*
                 * Send request
                 */
                String ws_markupText = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                ws_returnResult = m_pProxy.DevelopmentMarkupTextGet(m_authenticationTicket
                    , auth_ws_documentationId, auth_ws_itemType, auth_ws_itemId
                    , out ws_markupText
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // The text is copied only when the service reported success.
                    markupText = Convert.ToInterface_String(ws_markupText);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Unlike the array outputs, the whole markup text is written to the log, so a
                    // long text yields a long response entry.
                    LogMethodParams(MethodParametersType.Response, "markupText", "[" + markupText + "]");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Save a markup text for a given chart or an attribute/method/event/port from substructure into a documentation.<br/>
        /// A new markup text will be inserted,an existing one will be updated.
        /// </summary>
        /// <param name="documentationId">The 'documentationId' of the documentation.</param>
        /// <param name="itemType">Type of the documentable item.</param>
        /// <param name="itemId">The item id of the item to save the markup for.</param>
        /// <param name="markupText">The markup text to save.</param>
        public ServiceResult DevelopmentMarkupTextSave(String documentationId, DocumentableItemType itemType, String itemId, String markupText)
        {
            // Counterpart of DevelopmentMarkupTextGet: it sends the same three identifying values
            // plus the text to store.
            LogMethodHeader("DevelopmentMarkupTextSave");
            // The full markup text is part of the request entry and is logged before the call is
            // attempted, even if the call then fails.
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]", "markupText", "[" + markupText + "]");

            ServiceResult returnResult = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_documentationId = Convert.ToWS_String(documentationId);
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.DocumentableItemType auth_ws_itemType = Convert.ToWS_DocumentableItemType(itemType);
                String auth_ws_itemId = Convert.ToWS_String(itemId);
                // The text is converted like the ids, through Convert.ToWS_String.
                String auth_ws_markupText = Convert.ToWS_String(markupText);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // Only the ticket comes back besides the result, so on success nothing else is
                // copied.
                ws_returnResult = m_pProxy.DevelopmentMarkupTextSave(m_authenticationTicket
                    , auth_ws_documentationId, auth_ws_itemType, auth_ws_itemId, auth_ws_markupText
                    , out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success) { }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Gets the MainCharts of a given package.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="chartList">The list of MainCharts in the package.</param>
        public ServiceResult DevelopmentPackageGetCharts(String packageName, out ObjectInfoEx[] chartList)
        {
            // Looks up charts by package name and returns them as an ObjectInfoEx array.
            LogMethodHeader("DevelopmentPackageGetCharts");
            LogMethodParams(MethodParametersType.Request, "packageName", "[" + packageName + "]");

            ServiceResult returnResult = null;
            // Null on failure, so callers must check the result before reading chartList.
            chartList = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_packageName = Convert.ToWS_String(packageName);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ObjectInfoEx[] ws_chartList = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The package name is the only converted argument; the chart array and the new
                // ticket are the two out values.
                ws_returnResult = m_pProxy.DevelopmentPackageGetCharts(m_authenticationTicket, auth_ws_packageName, out ws_chartList, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Mapped through Convert.ToInterface_Array_ObjectInfoEx only when the service
                    // reported success.
                    chartList = Convert.ToInterface_Array_ObjectInfoEx(ws_chartList);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Logs the chart count only. Example: a package with four charts is logged as
                    // "<Array, Length=4>".
                    LogMethodParams(MethodParametersType.Response, "chartList", "<Array, " + (chartList == null ? "null" : "Length=" + chartList.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Gives a list of accessible DocumentationInfo items.
        /// </summary>
        /// <param name="documentations">The documentations.</param>
        public ServiceResult DocumentationGetList(out DocumentationInfo[] documentations)
        {
            // Needs no input besides the ticket; the list returned depends on what the service
            // grants for that ticket.
            LogMethodHeader("DocumentationGetList");
            LogMethodParams(MethodParametersType.Request);

            ServiceResult returnResult = null;
            // Null by default, so a failure never hands back an earlier array.
            documentations = null;
            try
            {
                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.DocumentationInfo[] ws_documentations = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The single proxy call returns the documentation list and the replacement ticket.
                ws_returnResult = m_pProxy.DocumentationGetList(m_authenticationTicket, out ws_documentations, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Converted only on success, through
                    // Convert.ToInterface_Array_DocumentationInfo.
                    documentations = Convert.ToInterface_Array_DocumentationInfo(ws_documentations);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Logs the count, for example "<Array, Length=0>" when the service returns an
                    // empty list.
                    LogMethodParams(MethodParametersType.Response, "documentations", "<Array, " + (documentations == null ? "null" : "Length=" + documentations.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Sends a uuid to the proxy's FileContentDestroy and returns only the mapped result. The
        /// same logging and ticket handling as the other methods applies.
        /// </summary>
        public ServiceResult FileContentDestroy(String uuid)
        {
            LogMethodHeader("FileContentDestroy");
            // The uuid is logged before the call, so it appears even when the request fails.
            LogMethodParams(MethodParametersType.Request, "uuid", "[" + uuid + "]");

            ServiceResult returnResult = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_uuid = Convert.ToWS_String(uuid);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // Only the uuid and the ticket are sent; the ticket field is overwritten by the
                // returned one.
                ws_returnResult = m_pProxy.FileContentDestroy(m_authenticationTicket, auth_ws_uuid, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success) { }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Nothing besides the result is returned, so the response entry is empty.
                    LogMethodParams(MethodParametersType.Response);
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Fetches one FileContentInfo for a uuid. The caller receives a single object, not an
        /// array.
        /// </summary>
        public ServiceResult FileContentGetInfoByUuid(String uuid, out FileContentInfo fileContent)
        {
            LogMethodHeader("FileContentGetInfoByUuid");
            LogMethodParams(MethodParametersType.Request, "uuid", "[" + uuid + "]");

            ServiceResult returnResult = null;
            // Starts as null so that every failure path assigns the out parameter.
            fileContent = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_uuid = Convert.ToWS_String(uuid);

                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.FileContentInfo ws_fileContent = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // ws_fileContent is filled by the proxy, and its conversion below runs only on
                // success.
                ws_returnResult = m_pProxy.FileContentGetInfoByUuid(m_authenticationTicket, auth_ws_uuid, out ws_fileContent, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Mapped through Convert.ToInterface_FileContentInfo; a failed service result
                    // leaves fileContent null.
                    fileContent = Convert.ToInterface_FileContentInfo(ws_fileContent);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // The object is logged by its type alone. Example: a returned object logs
                    // "<FileContentInfo>", and a null one logs "<FileContentInfo, null>".
                    LogMethodParams(MethodParametersType.Response, "fileContent", "<FileContentInfo" + (fileContent == null ? ", null" : "") + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        /// <summary>
        /// Looks up file contents by hash, passing maxResults to the service, and returns them as
        /// an array.
        /// </summary>
        public ServiceResult FileContentGetListByHash(String hash, Int32 maxResults, out FileContentInfo[] fileContents)
        {
            LogMethodHeader("FileContentGetListByHash");
            // Both the hash and maxResults are logged in brackets; for example, maxResults 10
            // appears as "[10]".
            LogMethodParams(MethodParametersType.Request, "hash","[" + hash + "]", "maxResults", "[" + maxResults.ToString() + "]");

            ServiceResult returnResult = null;
            fileContents = null;
            try
            {
                /*
                 * Convert params to WS
                 */
                String auth_ws_hash = Convert.ToWS_String(hash);
                // maxResults is not range-checked here. Zero or a negative number is converted and
                // sent to the service as given.
                Int32 auth_ws_maxResults = Convert.ToWS_Int32(maxResults);


                /*
                 * Send request
                 */
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.FileContentInfo[] ws_fileContents = null;
                RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy.ServiceResult ws_returnResult;
                // The hash and limit are sent together; the matching entries come back in
                // ws_fileContents.
                ws_returnResult = m_pProxy.FileContentGetListByHash(m_authenticationTicket, auth_ws_hash, auth_ws_maxResults, out ws_fileContents, out m_authenticationTicket);

                /*
                 * Output params
                 */
                if (ws_returnResult.Success)
                {
                    // Converted only on success, so a failure leaves fileContents null.
                    fileContents = Convert.ToInterface_Array_FileContentInfo(ws_fileContents);
                }

                returnResult = CreateServiceResult(ws_returnResult);
                LogServiceResult(returnResult, FailedServiceResultType.Service);

                if (returnResult.Success)
                {
                    // Logs the count of matches. Example: three entries returned under a
                    // maxResults of 10 are logged as "<Array, Length=3>".
                    LogMethodParams(MethodParametersType.Response, "fileContents", "<Array, " + (fileContents == null ? "null" : "Length=" + fileContents.Length.ToString()) + ">");
                }
            }
            catch (Exception exc)
            {
                returnResult = CreateServiceResultFailed(exc);
                LogServiceResult(returnResult, FailedServiceResultType.Technical);
            }
            return returnResult;
        }

        #endregion
    }
}
